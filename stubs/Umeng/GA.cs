// Stand-in for Umeng's game analytics GA (the Umeng SDK is not available here).
namespace Umeng
{
	public class GA : Analytics
	{
		// Where a payment came from.
		public enum PaySource { Source10 = 10 }

		public static void StartLevel(string level) { UmengLog.Add("GA.StartLevel", level); }
		public static void FinishLevel(string level) { UmengLog.Add("GA.FinishLevel", level); }
		public static void Pay(double cash, PaySource source, double coin) { UmengLog.Add("GA.Pay", cash, source, coin); }
	}
}
