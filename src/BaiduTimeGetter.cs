/*
 * Turns the window.baidu_time(...) call on a web page, which holds a 13-digit millisecond count,
 * into a DateTime by adding its whole seconds to 1970-01-01 0:00. One overload downloads the page
 * itself, and the other parses text that was already fetched.
 */
using UnityEngine;
using System;
using System.Net;
using System.Text.RegularExpressions;

public class BaiduTimeGetter : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public DateTime BaiduTime()
    {
        string wwwText;
        using (WebClient wc = new WebClient())
        {
            wwwText = wc.DownloadString("http://open.baidu.com/special/time/");
        }

        Match ma = Regex.Match(wwwText, @"window.baidu_time\(([0-9]{13})\);");

        // Skipping the 18 characters of window.baidu_time( and the trailing ); leaves only the
        // digits, so 1500000000123 becomes 1500000000 seconds. With no match, Value is empty and
        // Substring throws.
        string time = ma.Value.Substring(18);
        time = time.Substring(0, time.Length - 2);

        long longTime = Convert.ToInt64(time) / 1000;

        DateTime ctTime = Convert.ToDateTime("1970-1-1 0:0:0");
        ctTime = ctTime.AddSeconds(longTime);

        return ctTime;
    }

    public DateTime BaiduTime(string wwwText)
    {
        Match ma = Regex.Match(wwwText, @"window.baidu_time\(([0-9]{13})\);");

        string time = ma.Value.Substring(18);
        time = time.Substring(0, time.Length - 2);

        long longTime = Convert.ToInt64(time) / 1000;

        DateTime ctTime = Convert.ToDateTime("1970-1-1 0:0:0");
        ctTime = ctTime.AddSeconds(longTime);

        return ctTime;
    }

    [ContextMenu("Log Baidu Time")]
    public void Log()
    {
        DateTime dt = BaiduTime();
        Debug.Log(dt.ToString());
    }
}
