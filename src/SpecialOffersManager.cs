/*
 * Fetches special offers with the same request-then-poll pattern as the track manager:
 * RequestSpecialOffer stores platform, version, store and game, sets REQUEST and raises
 * onChangedState, and Update raises it again once IsDone is true. Unlike the track manager,
 * CreateSubmit posts on the first call that finds _submit null, because there is no screenshot
 * step.
 */
using UnityEngine;

public class SpecialOffersManager : ServerManager
{
	public delegate void ChangedEventHandler(ServerManager.SMStates state, MessageJSON message);
	public static event SpecialOffersManager.ChangedEventHandler onChangedState;
	public static string FIELD_PLATFORM = "platform";
	public static string FIELD_VERSION = "version";
	public static string FIELD_STORE = "store";
	public static string FIELD_GAME = "game";
	
	private const string REQUEST_SPECIAL_OFFER_URL = "http://www.game-server.example/games/htr/special_offers/special_offers.php";

	private bool _sendingRequest;
	private string _platform;
	private string _version;
	private string _store;
	private string _game;
	
	public override void CreateSubmit()
	{
		if (_submit == null)
		{
			_submit = new WWWManager(_url, false);
			
			string hash = HTRUtils.Md5Sum(HTRUtils.GetRandomCoseno());	
			_submit.AddField(ParseJSON.FIELD_HASH, hash);
			
			_submit.AddField(ParseJSON.FIELD_IDENTIFIER, MenuStore.GetUniqueID()); 
			
			if (_platform != null)
				_submit.AddField(FIELD_PLATFORM, _platform);
			if (_version != null)
				_submit.AddField(FIELD_VERSION, _version);
			if (_store != null)
				_submit.AddField(FIELD_STORE, _store);
			// Added even when _game is null, unlike the other optional fields.
			_submit.AddField(ParseJSON.FIELD_GAME_NAME, _game);

			_startTime = Time.realtimeSinceStartup;
			_submit.Submit();
		}
		
	}

	public override void CleanFields()
	{
		// Clears only platform and version, but RequestSpecialOffer overwrites store and game each
		// time.
		_platform = null;
		_version = null;
		_sendingRequest = false;
	}
	
	public void RequestSpecialOffer(string platform, string version, string store, string game)
	{
		CleanAllFields();
		_json = new RequestSpecialOfferParseJSON();
		_platform = platform;
		_version = version;
		_store = store;
		_game = game;
		_url = REQUEST_SPECIAL_OFFER_URL;
		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (SpecialOffersManager.onChangedState != null)
		{
			SpecialOffersManager.onChangedState(transactionState, _message);	
		}
	}
	
	public void Update()
	{
		if (_sendingRequest && IsDone())
		{
			_sendingRequest = false;
			if (SpecialOffersManager.onChangedState != null)
			{
				SpecialOffersManager.onChangedState(transactionState, _message);
			}
		}
	}
}
