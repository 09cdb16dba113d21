/*
 * Wraps native store and device calls behind a lazily created singleton with a small polled state
 * machine. BuyFeature only records the feature id and sets REQUEST_FEATURE. The native purchase is
 * started, and its result later read, inside GetTransactionState, so callers must keep polling it.
 * ShStore's visibility state can block a purchase before any native call is made.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class StoreManager
{
	private enum SMErrorCode
	{
		NO_ERROR = 0,
		ERROR_NOT_AUTHORIZED = 1,
		ERROR_TRANSACTION_FAILED = 2
	}

	public enum SMStoreStates
	{
		INITIAL = 0,
		REQUEST_FEATURE = 1,
		CHECKING_RETURN_FROM_STORE = 2,
		TRANSACTION_FINISHED_OK = 3,
		TRANSACTION_FINISHED_NOK = 4,
		TRANSACTION_FINISHED_NOT_AUTHORIZED = 5,
		TRANSACTION_FINISHED_FAILED = 6
	}

	private enum SMStates
	{
		INITIAL = 0,
		PROCESSING = 1,
		PROCESSED = 2
	}

	private static StoreManager _instance;

	private SMStoreStates transactionState;

	private string _featureId;

	[DllImport("__Internal")]
	private static extern void _BuyFeature(string featureId);

	[DllImport("__Internal")]
	private static extern int _GetManagerState();

	[DllImport("__Internal")]
	private static extern int _GetErrorCode();

	[DllImport("__Internal")]
	private static extern void _ReviewApp(string aAppID);

	[DllImport("__Internal")]
	private static extern string _GetMacAddress();

	[DllImport("__Internal")]
	private static extern void _ResolveIP(string domain);

	private StoreManager()
	{
		transactionState = SMStoreStates.INITIAL;
	}

	/// <summary>
	/// Moves to CHECKING_RETURN_FROM_STORE right after the native call, so the next poll reads the
	/// result instead of buying again.
	/// </summary>
	private void RequestFeature()
	{
		_BuyFeature(_featureId);
		transactionState = SMStoreStates.CHECKING_RETURN_FROM_STORE;
	}

	private void CheckingReturnFromAppleStore()
	{
		// Only native manager state 2 means a result is ready. Any other state leaves
		// CHECKING_RETURN_FROM_STORE in place, so polling continues.
		int num = _GetManagerState();
		if (num == 2)
		{
			int num2 = _GetErrorCode();
			// Error codes 0, 1 and 2 map to finished OK, not authorized and failed; any other code
			// leaves the state unchanged and polling goes on.
			switch (num2)
			{
			case 0:
				transactionState = SMStoreStates.TRANSACTION_FINISHED_OK;
				break;
			case 1:
				transactionState = SMStoreStates.TRANSACTION_FINISHED_NOT_AUTHORIZED;
				break;
			case 2:
				transactionState = SMStoreStates.TRANSACTION_FINISHED_FAILED;
				break;
			}
		}
	}

	public string GetDebugState()
	{
		switch (transactionState)
		{
		case SMStoreStates.INITIAL:
			return "INITIAL";
		case SMStoreStates.REQUEST_FEATURE:
			return "REQUEST_FEATURE";
		case SMStoreStates.CHECKING_RETURN_FROM_STORE:
			return "CHECKING_RETURN_FROM_STORE";
		case SMStoreStates.TRANSACTION_FINISHED_OK:
			return "TRANSACTION_FINISHED_OK";
		case SMStoreStates.TRANSACTION_FINISHED_NOK:
			return "TRANSACTION_FINISHED_NOK";
		case SMStoreStates.TRANSACTION_FINISHED_NOT_AUTHORIZED:
			return "TRANSACTION_FINISHED_NOT_AUTHORIZED";
		case SMStoreStates.TRANSACTION_FINISHED_FAILED:
			return "TRANSACTION_FINISHED_FAILED";
		default:
			return "ERROR";
		}
	}

	public static StoreManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new StoreManager();
		}
		return _instance;
	}

	public void BuyFeature(string featureId)
	{
		// Resetting first makes a blocked request report INITIAL rather than the last
		// transaction's final state; polling in INITIAL does nothing.
		transactionState = SMStoreStates.INITIAL;
		if (ShStore.Visibility != ShStore.State.Visible && ShStore.Visibility != ShStore.State.Unknown)
		{
			return;
		}
		_featureId = featureId;
		transactionState = SMStoreStates.REQUEST_FEATURE;
	}

	public SMStoreStates GetTransactionState()
	{
		switch (transactionState)
		{
		case SMStoreStates.REQUEST_FEATURE:
			RequestFeature();
			break;
		case SMStoreStates.CHECKING_RETURN_FROM_STORE:
			CheckingReturnFromAppleStore();
			break;
		}
		return transactionState;
	}

	public static void ReviewApp(string appID)
	{
		_ReviewApp(appID);
	}

	/// <summary>
	/// Inside the editor the native import is not called.
	/// </summary>
	public static string GetMacAddressIOS()
	{
		if (UnityEngine.Application.isEditor)
		{
			return "UnityEditor";
		}
		return _GetMacAddress();
	}

	public static void ResolveIP(string aDomain)
	{
		// Inside the editor the request is skipped.
		if (!UnityEngine.Application.isEditor)
		{
			_ResolveIP(aDomain);
		}
	}
}
