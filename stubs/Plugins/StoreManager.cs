// Stand-in for the Java billing plugin that BillingFacade reaches through the Android bridge.
using System.Collections;
using UnityEngine;

namespace AndroidPlugins
{
	public static class StoreManager
	{
		// Set only by a test: purchases then answer paid.
		public static bool answerPaid = false;

		public static void Init(string key)
		{
		}

		// Requests: 1 buys the product, 2 restores purchases, 4 sets the non-consumable list.
		// Results come back on a later frame to the object named, as the plugin sends them.
		public static int Request(int request, string product, string objectName)
		{
			System.Console.WriteLine("Billing: request " + request + " " + product);
			if (request == 1)
				Answer(objectName, answerPaid ? "OnPurchaseSuccess" : "OnPurchaseFailed", product);
			else if (request == 2)
				Answer(objectName, "OnRestorePurchasesSuccess", null);
			return 0;
		}

		public static void StopBillingService()
		{
		}

		static void Answer(string objectName, string method, string arg)
		{
			GameObject obj = GameObject.Find(objectName);
			if (obj != null)
				obj.GetComponent<MonoBehaviour>().StartCoroutine(Send(obj, method, arg));
		}

		static IEnumerator Send(GameObject obj, string method, string arg)
		{
			yield return null;
			if (arg == null)
				obj.SendMessage(method);
			else
				obj.SendMessage(method, arg);
		}
	}
}
