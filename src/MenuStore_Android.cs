using UnityEngine;

/// <summary>
/// Google Play side of the store. The billing plugin answers on BillingFacadeObject, and
/// CheckTransaction, polled every frame by MenuStore, credits the item or shows the error.
/// </summary>
public class MenuStore_Android : MonoBehaviour
{
	public MenuStore store;

	private MenuStore.ItemToBuy itemToBuy;
	private bool checkTransaction = false;
	private bool checkRestore = false;

	private static bool restoreFinished = false;
	private static int restoredItems = 0;

	/// <summary>
	/// False when the pack has no store product or the request could not start (no internet).
	/// </summary>
	public bool BuyCoinPack(int packID)
	{
		string packName = MenuStore.GetPackName(packID);
		if (packName == null)
		{
			return false;
		}
		SendStatistics.send("TryBuy_" + packName);
		BillingFacadeObject.status = BillingFacadeObject.Estado.PROCESSANDO;
		if (!BillingFacade.getInstance().buy(packName))
		{
			BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
			return false;
		}
		itemToBuy = (MenuStore.ItemToBuy)packID;
		checkTransaction = true;
		return true;
	}

	public void CheckTransaction()
	{
		if (checkTransaction)
		{
			if (BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO)
			{
				MenuStore.TransactionError = false;
				store.ProcessItemBought(itemToBuy);
			}
			else if (BillingFacadeObject.status == BillingFacadeObject.Estado.FALHA || BillingFacadeObject.status == BillingFacadeObject.Estado.CANCELADO)
			{
				MenuStore.TransactionError = true;
				store.earnedMessage.Text = "AN ERROR OCCURED\nWHILE PROCESSING\nYOUR PURCHASE.";
			}
			else
			{
				return;
			}
			checkTransaction = false;
			BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
			store.panelManager.BringIn("EARNED COINS");
		}
		else if (checkRestore && restoreFinished)
		{
			if (BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO)
			{
				MenuStore.TransactionError = false;
				// Only the special cars are restored; coin packs are consumed when bought.
				foreach (string id in BillingFacadeObject.purchasedList)
				{
					int item = (int)MenuStore.GetItemIDByName(id);
					if (item >= 10 && item <= 13 && store.ProcessItemBought((MenuStore.ItemToBuy)item))
					{
						restoredItems++;
					}
				}
				if (restoredItems == 0)
				{
					store.earnedMessage.Text = "THERE ARE NO\nPURCHASES TO RESTORE.";
				}
			}
			else
			{
				MenuStore.TransactionError = true;
				store.earnedMessage.Text = "AN ERROR OCCURED\nWHILE RESTORING\nYOUR PURCHASES.";
			}
			checkRestore = false;
			BillingFacadeObject.purchasedList.Clear();
			BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
			store.panelManager.BringIn("EARNED COINS");
		}
	}

	/// <summary>
	/// The plugin reports every owned item through OnPurchaseSuccess and then the end of the restore.
	/// </summary>
	public void restorePurchases()
	{
		BillingFacadeObject.purchasedList.Clear();
		BillingFacadeObject.status = BillingFacadeObject.Estado.PROCESSANDO;
		restoreFinished = false;
		restoredItems = 0;
		checkRestore = true;
		BillingFacade.getInstance().requestRestorePurchases();
	}

	public static void SetRestorePurchasesRequestFinished()
	{
		restoreFinished = true;
	}

	public static bool HadAnyPurchasesRestored()
	{
		return restoredItems > 0;
	}
}
