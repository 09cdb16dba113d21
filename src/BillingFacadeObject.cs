using UnityEngine;
using System.Collections.Generic;

public class BillingFacadeObject:MonoBehaviour
{
	public static string id;	
	public enum Estado {IDLE,PROCESSANDO,SUCESSO,FALHA,CANCELADO};
	public static Estado status;
	private static bool notConected;

	public static string s = "-";
	public static string s2 = "--";
	/// <summary>
	/// Lists the of purchased items in-game.
	/// </summary>
	public static List<string> purchasedList = new List<string>();
	
	/// <summary>
	/// List of items which the user requested for refund through Google Play Store
	/// </summary>
	public static List<string> refundedList = new List<string>();
	
	public void OnPurchaseSuccess(string itemID)
	{
		status = Estado.SUCESSO;
		// Duplicates are kept if the same item succeeds more than once.
		purchasedList.Add(itemID);
	}
	
	public void OnPurchaseFailed(string itemID)
	{
		status = Estado.FALHA;		
	}
	public void OnPurchaseCancelled (string itemID)
	{
		status = Estado.CANCELADO;
	}
	public void OnRefund (string itemID)
	{
		Debug.Log("item refunded: " + itemID);
		refundedList.Add(itemID);
	}
	public void OnRestorePurchasesSuccess ()
	{		
		status = Estado.SUCESSO;
		// Both restore outcomes notify the menu, so the pending restore request always ends.
		MenuStore_Android.SetRestorePurchasesRequestFinished();
	}
	
	public void OnRestorePurchasesFailed (string error)
	{
		status = Estado.FALHA;
		MenuStore_Android.SetRestorePurchasesRequestFinished();
	}
	
	private bool shouldDispose = true;
	public void Start ()
	{
		//Check if the facade object already exists. If yes, skip initialization and keep the service alive.
		if (GameObject.Find ("BillingFacadeObject") != null) {
			this.shouldDispose = false;
			return;			
		}
		status = Estado.IDLE;
		gameObject.name = "BillingFacadeObject";
		BillingFacade.getInstance ();		
		// Keeps this receiver alive across scene loads.
		DontDestroyOnLoad (this);
	}
	
	void OnDestroy ()
	{
		if (shouldDispose) {			
			BillingFacade.getInstance ().Dispose ();
		}
	}	
}
