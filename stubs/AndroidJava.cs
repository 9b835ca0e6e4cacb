// Stand-in for the phone's Java side: the activity that the scripts reach through AndroidJavaClass, with its
// carrier billing. The billing answers unpaid; only tests set it to paid. It never sends PayMoney.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static bool paid;

		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)new AndroidJavaObject();
		}

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("activity: " + methodName + " " + string.Join(" ", args));
			if (methodName == "exitGame")
			{
				Application.Quit();
			}
			else if (methodName == "UnityPay")
			{
				string state = AndroidJavaObject.paid ? "1" : "2";
				Console.WriteLine("billing answers SDKPayCB " + state);
				GameObject.Find("PlatformConnectManager").SendMessage("SDKPayCB", state);
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
