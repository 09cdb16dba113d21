/*
 * Drives a coin-pack purchase on the device and runs the store's address check. BuyCoinPack starts
 * a purchase through the shared StoreManager and arms checkTransaction. CheckTransaction must then
 * be called every frame, since it counts down with Time.deltaTime, and it polls the manager until
 * the transaction ends or the timeout runs out before showing the result panel. RefreshQuick walks
 * ShStore's check list on start and on resume, and ReceiveList stores each reply in ShStore and
 * reruns its comparison.
 */
using System.Collections;
using UnityEngine;

public class MenuStore_ios : MonoBehaviour
{
	public MenuStore store;

	private MenuStore.ItemToBuy itemToBuy;

	private bool checkTransaction;

	private StoreManager manager;

	private float timeout;

	private bool errorProblemItunes;

	private float timerToShowErrorMessage;

	private bool _goNext;

	private bool _canRefresh = true;

	private void Start()
	{
		checkTransaction = false;
		manager = StoreManager.GetInstance();
		errorProblemItunes = false;
		timerToShowErrorMessage = 0f;
		StartCoroutine(RefreshQuick());
	}

	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			StartCoroutine(RefreshQuick());
		}
	}

	public void CheckTransaction()
	{
		if (!checkTransaction)
		{
			return;
		}
		if (Application.isEditor)
		{
			print("Transacao finalizada com sucesso");
			store.ProcessItemBought(itemToBuy);
			errorProblemItunes = false;
			checkTransaction = false;
			return;
		}
		// Each GetTransactionState call also advances the manager's state machine, so this test
		// itself moves it from REQUEST_FEATURE to CHECKING_RETURN_FROM_STORE and then to a final
		// state.
		if (manager.GetTransactionState() == StoreManager.SMStoreStates.TRANSACTION_FINISHED_OK || manager.GetTransactionState() == StoreManager.SMStoreStates.TRANSACTION_FINISHED_NOK || manager.GetTransactionState() == StoreManager.SMStoreStates.TRANSACTION_FINISHED_NOT_AUTHORIZED || manager.GetTransactionState() == StoreManager.SMStoreStates.TRANSACTION_FINISHED_FAILED)
		{
			if (manager.GetTransactionState() == StoreManager.SMStoreStates.TRANSACTION_FINISHED_OK)
			{
				errorProblemItunes = false;
				store.ProcessItemBought(itemToBuy);
			}
			else
			{
				errorProblemItunes = true;
				timerToShowErrorMessage = 0f;
				store.earnedMessage.Text = "AN ERROR OCCURED\nWHILE PROCESSING\nYOUR PURCHASE.";
			}
			checkTransaction = false;
			store.panelManager.BringIn("EARNED COINS");
		}
		else
		{
			// The timeout only counts down while ShStore reports Invisible or Looking; in the
			// Visible or Unknown state the wait has no limit.
			if (ShStore.Visibility != ShStore.State.Invisible && ShStore.Visibility != ShStore.State.Looking)
			{
				return;
			}
			timeout -= Time.deltaTime;
			if (!(timeout < 0f))
			{
				return;
			}
			if (manager.GetTransactionState() != StoreManager.SMStoreStates.TRANSACTION_FINISHED_FAILED)
			{
				errorProblemItunes = true;
				timerToShowErrorMessage = 0f;
			}
			store.earnedMessage.Text = "AN ERROR OCCURED\nWHILE PROCESSING\nYOUR PURCHASE.";
			store.panelManager.BringIn("EARNED COINS");
			checkTransaction = false;
		}
	}

	public bool BuyCoinPack(int packID)
	{
		string empty = string.Empty;
		empty = MenuStore.GetPackName(packID);
		if (empty == null)
		{
			return false;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			SendStatistics.send("TryBuy_" + empty);
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				// The timeout is six seconds scaled by timeScale; for example, at timeScale 0.5
				// the countdown starts at 3.
				timeout = 6f * Time.timeScale;
				manager.BuyFeature(empty);
			}
			else
			{
				return false;
			}
		}
		// Outside the iPhone player no store request is made and only the pack is recorded; in the
		// editor, CheckTransaction then grants it directly.
		itemToBuy = (MenuStore.ItemToBuy)packID;
		checkTransaction = true;
		return true;
	}

	public void ReceiveList(string response)
	{
		if (response.StartsWith("fail"))
		{
			string[] array = response.Split('|');
			ShStore.SetMyRectList(array[1], null);
			ShStore.Visibility = ShStore.State.Unknown;
		}
		else
		{
			string[] array2 = response.Split('|');
			System.Collections.Generic.List<ShStore.RectInt> list = new System.Collections.Generic.List<ShStore.RectInt>();
			for (int i = 1; i < array2.Length; i++)
			{
				string[] array3 = array2[i].Split('.');
				if (!string.IsNullOrEmpty(array2[i]) && array3.Length == 4)
				{
					list.Add(new ShStore.RectInt(int.Parse(array3[0]), int.Parse(array3[1]), int.Parse(array3[2]), int.Parse(array3[3])));
				}
			}
			ShStore.SetMyRectList(array2[0], list.ToArray());
			ShStore.CompareLists(true);
			_goNext = true;
		}
	}

	private IEnumerator RefreshQuick()
	{
		// A null list means there is nothing to check, and _canRefresh is left as it is.
		string[] domains = ShStore.GetCheckList();
		if (domains == null)
		{
			yield break;
		}
		_canRefresh = false;
		for (int i = 0; i < domains.Length; i++)
		{
			_goNext = false;
			StoreManager.ResolveIP(domains[i]);
			// Waits one frame between requests without waiting for their replies.
			yield return null;
		}
		ShStore.CompareLists(true);
		_canRefresh = true;
	}
}
