/*
 * Wraps the Java StoreManager class as a lazily created singleton. getInstance builds it and runs
 * Init once. The buy, non-consumable list and restore methods each call StoreManager's Request
 * with their own request code, a string payload and the name BillingFacadeObject.
 */
using UnityEngine;

public class BillingFacade : System.IDisposable
{
	private static BillingFacade instance = null;
	private AndroidJavaClass cls_StoreManager = null;	
	
	public BillingFacade ()
	{
	}
	
	
	static string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	public static BillingFacade getInstance ()
	{
		if (instance == null) {
			instance = new BillingFacade ();
			instance.Init ();
		}
		return instance;
	}
	
	public void Init ()
	{
		AndroidJNI.AttachCurrentThread ();
		cls_StoreManager = null;
		cls_StoreManager = new AndroidJavaClass ("com.qubyte.plugins.android_billing.StoreManager");	
		cls_StoreManager.CallStatic ("Init",key);		
	}
					
	
	
	public bool buy (string id)
	{
		// Only allow the request if conneted to the internet
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			int r = cls_StoreManager.CallStatic<int> ("Request",1,id, "BillingFacadeObject");
			// A zero result from Request counts as accepted; any other value, or having no
			// internet connection, gives false.
			return r == 0 ? true : false;
		} else {
			return false;
		}
	}

	public void setNonConsumableList (string aList)
	{
		int r = cls_StoreManager.CallStatic<int> ("Request",4,aList, "BillingFacadeObject");
	}
	
	public void requestRestorePurchases ()
	{
		int r = cls_StoreManager.CallStatic<int> ("Request",2,System.String.Empty, "BillingFacadeObject");	
	}
	public void Dispose ()
	{
		cls_StoreManager.CallStatic("StopBillingService"); // destroy service 
		cls_StoreManager.Dispose();
		// Clearing the singleton makes the next getInstance call build and initialize a new one.
		instance = null;
	}				
}
