// Stand-in for the Java class loader behind Unity's Java bridge: maps Java class names to their C# stand-ins here in stubs/Java.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JavaStandIns
{
    public static class JavaRegistry
    {
        /// <summary>
        /// Only names listed here resolve; any other, even a real Java or Android class, makes Find
        /// throw ClassNotFoundException, unlike on a device.
        /// </summary>
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>
        {
            { "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
            { "com.example.net.sdk.tool.alert.MainActivity", typeof(AlertActivity) },
            { "net.SOLTARIX.mm.UnityEntry", typeof(MMEntry) },
            { "net.SOLTARIX.mm.WXShareActivity", typeof(WXShareActivity) },
            { "net.SOLTARIX.baidu.UnityEntry", typeof(BaiduEntry) },
            { "net.SOLTARIX.huawei.UnityEntry", typeof(HuaweiEntry) },
            { "net.SOLTARIX.iuc.UnityEntry", typeof(IUCEntry) },
            { "net.SOLTARIX.iuc.Unity4399Entry", typeof(Entry4399) },
            { "net.SOLTARIX.anzhi.UnityEntry", typeof(AnzhiEntry) },
            { "net.DCKP.wdj.UnityEntry", typeof(WDJEntry) },
            { "com.sdk.test.offline.SDK360Activity", typeof(SDK360Activity) },
            { "net.talneno.dckp.CmgameActivity", typeof(CmgameActivity) },
            { ".MobileShock", typeof(MobileShock) },
        };

        public static Type Find(string className)
        {
            Type t;
            if (className == null || !classes.TryGetValue(className, out t)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        public static string NameOf(Type t) { return classes.FirstOrDefault(p => p.Value == t).Key ?? t.Name; }
    }
}
