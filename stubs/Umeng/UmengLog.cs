// Stand-in for the Umeng SDK's native side (the Umeng SDK is not available here): what was sent to it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Umeng
{
	public static class UmengLog
	{
		// Every call made to Analytics, GA and Social, in order, as "Class.Method(arg, arg...)".
		public static readonly List<string> sent = new List<string>();

		internal static void Add(string call, params object[] args)
		{
			sent.Add(call + "(" + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}
	}
}
