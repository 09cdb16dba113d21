/*
 * Sends track-sharing requests to a web server and reports their progress through a static event.
 * Each public Request method resets the fields, picks a response parser in _json and a URL, stores
 * its arguments, sets transactionState to REQUEST and raises onChangedState. CreateSubmit builds
 * one WWWManager form from the non-null fields and posts it, either at once or, when a screenshot
 * is wanted, on a later call after ScreenShotPNG has attached the image and set _readyToSend.
 * Update polls IsDone each frame while _sendingRequest is set and raises onChangedState a second
 * time with the final state and message.
 */
using UnityEngine;
using System;
using System.Collections;

public class ShareTrackManager : ServerManager
{
	public delegate void ChangedEventHandler(ServerManager.SMStates state, MessageJSON message);
	/// <summary>
	/// Static, so every subscriber hears every instance; per request it fires once with REQUEST
	/// from the Request method and once more from Update when the connection is done.
	/// </summary>
	public static event ShareTrackManager.ChangedEventHandler onChangedState;
	
	/// <summary>
	/// Form keys; CreateSubmit adds each one only when its backing field is non-null.
	/// </summary>
	public static string FIELD_NAME = "name";
	public static string FIELD_COUNTRY = "country";
	public static string FIELD_CONTENT = "content";
	public static string FIELD_ACTION = "action";
	public static string FIELD_FILE_UPLOAD = "fileUpload";
	public static string FIELD_CREATED_BY = "createdBy";
	public static string FIELD_PLATFORM = "platform";
	public static string FIELD_VERSION = "version";
	public static string FIELD_LIST_TYPE = "type";
	public static string FIELD_VIEW_PAGE = "viewPage";
	public static string FIELD_NEXT_PAGE = "nextPage";
	public static string FIELD_RATE = "rate";
	public static string FIELD_STORE = "store";
	/// <summary>
	/// Added once per array entry; the [] suffix lets a PHP endpoint read the repeated values as an
	/// array.
	/// </summary>
	public static string FIELD_TRACK_VERSION = "trackVersion[]";
	public static string FIELD_EMAIL = "email";
	public static string FIELD_PARTICIPATING = "participating";
	public static string FIELD_CONTEST = "contest";
	public static string FIELD_SCORE = "score";
	
	/// <summary>
	/// Sent as its integer value under FIELD_ACTION, so SAVE goes out as 0, UPDATE as 1 and DELETE
	/// as 2.
	/// </summary>
	public enum Action
	{
		SAVE = 0,
		UPDATE = 1,
		DELETE = 2
	}
	
	private const string REQUEST_SHARE_TRACK_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks/add_track.php";
	private const string REQUEST_LIST_TRACK_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks/list_track.php";
	private const string REQUEST_RATE_TRACK_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks/rate_track.php";
	private const string REQUEST_LIST_TRACK_TO_CONTEST_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks//list_track_to_contest.php";
	private const string REQUEST_DOWNLOAD_TRACK_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks/download_track.php";
	private const string REQUEST_GET_USER_TRACK_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks/get_track.php";
	private const string REQUEST_GET_TRACK_IMAGE_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks/upload/";
	private const string REQUEST_CHECK_UPDATE_TRACK_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks/check_update_track.php";
	private const string REQUEST_SHARE_TRACK_CONTEST_RULES_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks/share_track_contest_rules.php";
	private const string REQUEST_SHARE_TRACK_CONTEST_LIST_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks/share_track_contest_lists.php";
	private const string REQUEST_SHARE_CONTEST_CHECK_TRACK_URL = "http://www.game-server.example/games/rc_mini_racing/user_tracks/share_track_contest_check_track.php";
	/// <summary>
	/// Target size of the uploaded screenshot, passed to ResizeTexture whatever the screen size.
	/// </summary>
	public const int SCREENSHOT_WIDTH = 257;
	public const int SCREENSHOT_HEIGHT = 161;
	
	private ShareTrackManager.Action _userAction;
	/// <summary>
	/// Set by each Request method and cleared in Update once IsDone is true, so the completion
	/// event fires only once per request.
	/// </summary>
	private bool _sendingRequest;
	private string _content;
	private string _id;
	private string _name;
	private string _createdBy;
	private string _platform;
	private string _version;
	private string _viewPage;
	private string _nextPage;
	private string _orderTracksBy;
	private string _rate;
	/// <summary>
	/// When true, CreateSubmit defers sending until ScreenShotPNG has added the PNG and set
	/// _readyToSend.
	/// </summary>
	private bool _screenshot;
	private bool _readyToSend;
	private string[] _idTrackVersion;
	private string _store;
	private string _email;
	private string _participating;
	private string _isContest;
	private string _score;
	
	/// <summary>
	/// Scales tex to width by height with bilinear sampling when algo is 1; any other algo returns
	/// a blank new texture. It reads from a copy that it destroys, while tex and the returned
	/// texture stay owned by the caller.
	/// </summary>
	private Texture2D ResizeTexture(Texture2D tex, int width, int height, int algo)
    {
		Texture2D res = new Texture2D(width, height);
		Texture2D tex2 = (Texture2D) UnityEngine.Object.Instantiate(tex, Vector3.zero, Quaternion.identity);

		switch (algo)
        {
		case 0:
			Debug.Log("not implemented");
			break;
		case 1:
			Color col1 = new Color();
			Color col2 = new Color();
			Color col3 = new Color();
			Color col4 = new Color();
			
			// Source pixels per target pixel; for a 1920x1080 screen to 257x161, ratioX is about
			// 7.47 and ratioY about 6.71.
			float ratioX = ((float)tex2.width) / width;
			float ratioY = ((float)tex2.height) / height;
			
			for (int x = 0; x < width; x++) {
				for (int y = 0; y < height; y++) {
					int p1i = (int) Mathf.Floor(x * ratioX);
					int p2i = (int) Mathf.Floor(y * ratioY);
					// The right and upper neighbours are clamped to the last column or row, so
					// sampling never reads past the source edge.
					int p3i = p1i + 1;
					if (p3i >= tex2.width) { p3i = p1i; }
					
					int p4i = p2i + 1;
					if (p4i >= tex2.height) { p4i = p2i; }
					
					// Fractional offsets act as weights: x = 10 gives 74.7, so p1i = 74, x1 = 0.7,
					// and col2 counts 70 percent against 30 for col1.
					float x1  = x * ratioX - p1i;
					float y1  = y * ratioY - p2i;
					float x2 = (1.0f - x1);
					float y2 = (1.0f - y1);
					
					col1 = tex2.GetPixel(p1i, p2i);
					col2 = tex2.GetPixel(p3i, p2i);
					col3 = tex2.GetPixel(p1i, p4i);
					col4 = tex2.GetPixel(p3i, p4i);
					
					//RGB of Pixel
					float ii_b = x2 * col1.b + x1 * col2.b;
					float ij_b = x2 * col3.b + x1 * col4.b;
					float b = y2 * ii_b + y1 * ij_b;
					
					float ii_g = x2 * col1.g + x1 * col2.g;
					float ij_g = x2 * col3.g + x1 * col4.g;
					float g = y2 * ii_g + y1 * ij_g;
					
					float ii_r = x2 * col1.r + x1 * col2.r;
					float ij_r = x2 * col3.r + x1 * col4.r;
					float r = y2 * ii_r + y1 * ij_r;
					
					// The three-argument Color sets alpha to 1, so any source transparency is
					// dropped.
					res.SetPixel(x, y, new Color(r , g , b));
				}
			}
			
			res.Apply();
			break;
		default:
			Debug.Log("not implemented");
			break;
		}
		
		// Only the working copy is destroyed here; the caller must destroy res.
		UnityEngine.Object.Destroy(tex2);
		return res;
	}

	/// <summary>
	/// Coroutine that captures the screen for the share upload. It raises the pivot camera, stops
	/// the track rotating, waits for the frame to finish, grabs and shrinks the pixels, adds them
	/// to _submit as a PNG, then restores camera and rotation and marks the request ready. _submit
	/// must already exist, which holds because only CreateSubmit starts it, after creating the
	/// form.
	/// </summary>
	private IEnumerator ScreenShotPNG(string imgName)
	{
		GameObject pivot = GameObject.Find("pivot");
		Camera camera3D = null;
		if(pivot != null)
		{
			// Assumes the pivot object has a first child carrying a Camera; with no children
			// GetChild throws.
			camera3D = pivot.transform.GetChild(0).GetComponent<Camera>();
			camera3D.depth = 1f;
		}

		GameObject semente = GameObject.Find("semente");
		TrackLoadPlayer script = null; 
		if(semente != null)
		{
			script = semente.GetComponent<TrackLoadPlayer>();
			if(script != null)
			{
				script.setTrackRotating(false);
			}
		}

		// ReadPixels needs the frame fully rendered, so the capture waits until end of frame.
		yield return new WaitForEndOfFrame();
	 	
	 	int width = Screen.width;
	    int height = Screen.height;		
	    Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
	    tex.ReadPixels(new Rect(0, 0, width, height), 0, 0 );
	    tex.Apply();

		// Screen-sized RGB24 texture shrunk to 257x161 with the bilinear path.
		Texture2D tmp = ResizeTexture(tex, SCREENSHOT_WIDTH, SCREENSHOT_HEIGHT, 1);

		byte[] bytes = tmp.EncodeToPNG();
		UnityEngine.Object.Destroy(tex);
		UnityEngine.Object.Destroy(tmp);
		_submit.AddBinaryField(FIELD_FILE_UPLOAD, bytes, imgName + ".png", "image/png");
		if(camera3D != null)
		{
			camera3D.depth = -100f;
		}
		
		if(script != null)
		{
			script.setTrackRotating(true);
		}
		_readyToSend = true;
	}

	/// <summary>
	/// Runs in two phases. The first call, while _submit is null, builds the form and either marks
	/// it ready or starts the screenshot coroutine; any call that finds _readyToSend true then
	/// submits and clears the flag. With a screenshot the first call sends nothing, so CreateSubmit
	/// must be called again after the coroutine finishes.
	/// </summary>
	public override void CreateSubmit()
	{
		if (_submit == null)
		{
			_submit = new WWWManager(_url, false);
			
			string hash = HTRUtils.Md5Sum(HTRUtils.GetRandomCoseno());	
			_submit.AddField(ParseJSON.FIELD_HASH, hash);
			
			string uniqueID = MenuStore.GetUniqueID();
			_submit.AddField(ParseJSON.FIELD_IDENTIFIER, uniqueID); 
         		// Always added, so requests other than RequestShareTrack send whatever action
         		// value _userAction currently holds.
         		_submit.AddField(FIELD_ACTION, (int) _userAction);
			
			if (_id != null)
				_submit.AddField(ParseJSON.FIELD_ID, _id);
			if (_content != null)
				_submit.AddField(FIELD_CONTENT, _content);
			if (_name != null)
				_submit.AddField(FIELD_NAME, _name);
			if (_createdBy != null)
				_submit.AddField(FIELD_CREATED_BY, _createdBy);
			if (_platform != null)
				_submit.AddField(FIELD_PLATFORM, _platform);
			if (_version != null)
				_submit.AddField(FIELD_VERSION, _version);
			if (_orderTracksBy != null)
				_submit.AddField(FIELD_LIST_TYPE, _orderTracksBy);
			if (_nextPage != null)
				_submit.AddField(FIELD_NEXT_PAGE, _nextPage);
			if (_viewPage != null)
				_submit.AddField(FIELD_VIEW_PAGE, _viewPage);
			if (_rate != null)
				_submit.AddField(FIELD_RATE, _rate);
			if (_store != null)
				_submit.AddField(FIELD_STORE, _store);
			if(_email != null)
				_submit.AddField(FIELD_EMAIL, _email);
			if(_score != null)
				_submit.AddField(FIELD_SCORE, _score);
			if(_participating != null)
				_submit.AddField(FIELD_PARTICIPATING, _participating);
			if(_isContest != null)
				_submit.AddField(FIELD_CONTEST, _isContest);
			if(_idTrackVersion != null)
			{
				for(int i = 0; i < _idTrackVersion.Length; i++)
				{
					 _submit.AddField(FIELD_TRACK_VERSION, _idTrackVersion[i]);
				}
			}
			
			if (_screenshot) 
			{
				// The image file is named from the unique ID and track name, for example
				// ID_name.png.
				StartCoroutine(ScreenShotPNG(uniqueID + "_" + _name));
			} 
			else 
			{
				_readyToSend = true;
			}
		}
		if (_submit != null && _readyToSend)
		{
			_startTime = Time.realtimeSinceStartup;
			_submit.Submit();
			// Cleared so that later calls with the same _submit do not post again.
			_readyToSend = false;
		}
	}
	
	public override bool IsReadyToSend()
	{
		return _readyToSend;
	}
	
	/// <summary>
	/// Sets the action back to SAVE and nulls every optional field, so the next form omits them.
	/// </summary>
	public override void CleanFields()
	{
		_userAction = ShareTrackManager.Action.SAVE;
		_content = null;
		_name = null;
		_createdBy = null;
		_platform = null;
		_version = null;
		_id = null;
		_orderTracksBy = null;
		_viewPage = null;
		_nextPage = null;
		_rate = null;
		_screenshot = false;
		_readyToSend = false;
		_idTrackVersion = null;
		_store = null;
		_sendingRequest = false;
		_email = null;
		_participating = null;
		_isContest = null;
		_score = null;
	}
	
	/// <summary>
	/// Saves, updates or deletes a shared track; it is the only request that can attach a
	/// screenshot, chosen by the screenshot argument.
	/// </summary>
	public void RequestShareTrack(ShareTrackManager.Action action, string trackID, string createdBy, string trackName, string track, string score, string platform, string version, string store, bool screenshot, string participating)
	{
		CleanAllFields();
		_json = new RequestShareTrackParseJSON();
		_id = trackID;
		_name = trackName;
		_content = track;
		_score = score;
		_userAction = action;
		_createdBy = createdBy;
		_platform = platform;
		_version = version;
		_store = store;
		_screenshot = screenshot;
		_participating = participating;
		
		_url = REQUEST_SHARE_TRACK_URL;

		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}
	
	/// <summary>
	/// Lists shared tracks one page at a time, in the order given by orderBy, which is sent under
	/// the type key.
	/// </summary>
	public void RequestListTrack(string viewPage, string nextPage, string orderBy, string platform, string version)
	{
		CleanAllFields();
		_json = new RequestListTrackParseJSON();
		_nextPage = nextPage;
		_viewPage = viewPage;
		_orderTracksBy = orderBy;
		_platform = platform;
		_version = version;
		
		_url = REQUEST_LIST_TRACK_URL;
		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}
	
	/// <summary>
	/// Same as RequestListTrack, plus the participating value, aimed at the contest list endpoint.
	/// </summary>
	public void RequestListTrackToContest(string viewPage, string nextPage, string orderBy, string participating, string platform, string version)
	{
		CleanAllFields();
		_json = new RequestListTrackParseJSON();
		_nextPage = nextPage;
		_viewPage = viewPage;
		_orderTracksBy = orderBy;
		_platform = platform;
		_version = version;
		_participating = participating;
		
		_url = REQUEST_LIST_TRACK_TO_CONTEST_URL;
		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}

	/// <summary>
	/// Paged listing for the contest endpoint with no ordering key.
	/// </summary>
	public void RequestListTrackQualifiers(string viewPage, string nextPage, string platform, string version)
	{
		CleanAllFields();
		_json = new RequestListTrackParseJSON();
		_nextPage = nextPage;
		_viewPage = viewPage;
		_platform = platform;
		_version = version;
		
		_url = REQUEST_SHARE_TRACK_CONTEST_LIST_URL;
		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}

	/// <summary>
	/// Sends a rating for one track; contest is passed under the contest key.
	/// </summary>
	public void RequestRateTrack(string trackID, string rate, string platform, string version, string contest)
	{
		CleanAllFields();
		_json = new RequestShareTrackParseJSON();
		_id = trackID;
		_rate = rate;
		_platform = platform;
		_version = version;
		_isContest = contest;
		
		_url = REQUEST_RATE_TRACK_URL;
		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}
	
	public void RequestDownloadTrack(string trackID, string platform, string version, string contest)
	{
		CleanAllFields();
		_json = new RequestShareTrackParseJSON();
		_id = trackID;
		_platform = platform;
		_version = version;
		_isContest = contest;
		
		_url = REQUEST_DOWNLOAD_TRACK_URL;
		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}

	public void RequestGetUserTrack(string trackID, string platform, string version)
	{
		CleanAllFields();
		_json = new RequestListTrackParseJSON();
		_id = trackID;
		_platform = platform;
		_version = version;
		
		_url = REQUEST_GET_USER_TRACK_URL;
		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}

	/// <summary>
	/// The image name is appended straight to the upload path, and only the hash, identifier and
	/// action go in the form.
	/// </summary>
	public void RequestGetTrackImage(string trackImageName)
	{
		CleanAllFields();
		_json = new RequestTrackImageParseJSON();
		
		_url = REQUEST_GET_TRACK_IMAGE_URL + trackImageName;

		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}

	/// <summary>
	/// Sends each entry of idTrackWithVersion as a separate trackVersion[] value.
	/// </summary>
	public void RequestCheckTrackVersions(string[] idTrackWithVersion, string platform, string version)
	{
		CleanAllFields();
		_json = new RequestListTrackParseJSON();
		_platform = platform;
		_version = version;
		_idTrackVersion = idTrackWithVersion;
		
		_url = REQUEST_CHECK_UPDATE_TRACK_URL;
		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}
	
	public void RequestShareTrackContestRules(string email, string platform, string version)
	{
		CleanAllFields();
		_json = new RequestShareTrackContestRulesJSON();
		_platform = platform;
		_version = version;
		_email = email;
		
		_url = REQUEST_SHARE_TRACK_CONTEST_RULES_URL;
		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}
	
	public void RequestCheckTrackContest(string platform, string version)
	{
		CleanAllFields();
		_json = new RequestCheckTrackContestParseJSON();
		_platform = platform;
		_version = version;
		
		_url = REQUEST_SHARE_CONTEST_CHECK_TRACK_URL;
		transactionState = ServerManager.SMStates.REQUEST;
		_sendingRequest = true;
		if (ShareTrackManager.onChangedState != null)
		{
			ShareTrackManager.onChangedState(transactionState, _message);	
		}
	}

	/// <summary>
	/// Unity calls this each frame; the completion event needs it running, because nothing else
	/// clears _sendingRequest after a request.
	/// </summary>
	public void Update()
	{
		if (_sendingRequest && IsDone())
		{
			_sendingRequest = false;
			if (ShareTrackManager.onChangedState != null)
			{
				ShareTrackManager.onChangedState(transactionState, _message);
			}
		}
	}
}
