/*
 * Base for server requests that are polled through IsDone. A subclass's CreateSubmit sets _submit
 * and _json, and IsDone turns the finished download into a parsed _message or a timeout.
 * CleanAllFields clears the shared fields and restarts the clock.
 */
using UnityEngine;

public abstract class ServerManager : MonoBehaviour
{
	public enum SMStates
	{
		REQUEST = 0,
		TRANSACTION_FINISHED_OK = 1,
		TRANSACTION_FINISHED_FAILED = 2,
		TRANSACTION_FINISHED_TIMEOUT = 3
	}
	
	public static float TIMEOUT = 30f;
	
	protected SMStates transactionState;
	protected WWWManager _submit;
	protected string _url;
	protected float _startTime;
	protected ParseJSON _json;
	protected MessageJSON _message;
	
	public virtual void CreateSubmit()
	{
	}
	
	public virtual bool IsReadyToSend()
	{
		return false;
	}
	
	public virtual void CleanFields()
	{
	}
	
	public void CleanAllFields()
	{
		_submit = null;
		_url = null;
		_json = null;
		_message = null;
		_startTime = Time.realtimeSinceStartup;
		CleanFields();
	}
	
	public bool IsDone()
	{
		// Once the state leaves REQUEST, later calls return false, so a finished request is
		// reported only once.
		if (transactionState != SMStates.REQUEST)
			return false;
		
		// Builds and sends the request; once it is sent the subclasses' CreateSubmit does nothing.
		CreateSubmit();
		if (_submit != null && _submit.IsDone())
		{
			// A download error leaves _message null, which gives TRANSACTION_FINISHED_FAILED.
			if (string.IsNullOrEmpty(_submit.GetErrorMsg()))
				_message = _json.Parse(_submit.GetContent());
			
			if (_message != null)
				transactionState = SMStates.TRANSACTION_FINISHED_OK;
			else
				transactionState = SMStates.TRANSACTION_FINISHED_FAILED;
			return true;
		}
		// The 30 seconds are counted from _startTime, which CleanAllFields sets.
		if (Time.realtimeSinceStartup - _startTime > TIMEOUT)
		{
			transactionState = SMStates.TRANSACTION_FINISHED_TIMEOUT;
			return true;
		}
		return false;
	}
}
