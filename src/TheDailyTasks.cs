/*
 * On start, waits up to timeOut seconds for a web request and gives up silently if it takes
 * longer. It then gets the current time from BaiduTimeGetter and compares it with the time last
 * saved in PlayerPrefs. If more than three minutes have passed, it picks a new random task code
 * and saves the new time.
 */
using UnityEngine;
using System.Collections;
using System;

public class TheDailyTasks : MonoBehaviour
{
	//任务数
	public int TaskNumber;
	public float timeOut = 3.0f;

	IEnumerator Start()
	{
		WWW www = new WWW("http://www.baidu.com");
		float preTime = Time.time;
		while(! www.isDone)
		{
			if((Time.time - preTime) > timeOut)
				yield break;
			yield return null;
		}
		DateTime dt = GetComponent<BaiduTimeGetter>().BaiduTime();
		//从本地提取出保存的时间
		string TimeStr = PlayerPrefs.GetString("TaskTimeStr","1970-1-1 0:0:0");
		DateTime savedTime = Convert.ToDateTime(TimeStr);
		//计划每次保存的时间+最少三分钟 得到limittime
		DateTime limitMin = savedTime.AddMinutes(3);
		//超过未保存时间的最小时间
		if(dt > limitMin)
		{
			// Random.Range with ints excludes the upper bound, so the saved code is between 0 and
			// TaskNumber minus one.
			Createtask();
			//定义变量为年月日时分秒
			string nowDT = dt.ToString();

			//保存现有的数据,下次取出进行对比
			PlayerPrefs.SetString("TaskTimeStr", nowDT);

		}
	}

	void Update ()
	{
	}

	public void Createtask()
	{
		int taskCode = UnityEngine.Random.Range(0,TaskNumber);

		PlayerPrefs.SetInt("taskCode", taskCode);
	}
}
