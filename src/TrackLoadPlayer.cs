/*
 * Lists the player's own closed tracks stored in PlayerPrefs, previews the selected one, and
 * launches, edits or shares it. Start migrates older per-track keys into CustomTrackInfo records
 * and fills PistasListInfo, which numerodapista indexes everywhere else. Preview building uses a
 * flag pattern: next and prev set GeraPista, and Update tears down and rebuilds on the following
 * frame. Sharing runs through ShareTrackManager, whose onChangedState event drives
 * MessageSharingTrack; shareTrackContest lets that handler tell a contest-rules reply from a share
 * reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class TrackLoadPlayer : MonoBehaviour {

	public GameObject Paidetodos;

	public bool GeraPista= false;
	public bool MataPista=false;	
	public int[] pistavec;
	public GameObject[] pecas;	
	public int indextrack=0;
	public GameObject[] pecascolocadas;
	public Quaternion rotatione;
	public Vector3 positione;

    public string[] Pistas;
    string[] pistaNomes ;
	public string Pistanome="Nova1";
	public Transform largadapivo;
	private Transform child;
	Vector3 rotacaoinicial = new Vector3(0,0,0);
	public int numerodapista=0;
    public SpriteText Titulo ;

	public Transform centro;
	public SpriteText number;
	public Vector3 angulo= Vector3.zero;

	public SpriteText bestTime;
    public SpriteText totalTime;
    public GameObject shareTrack;
    public GameObject trackShared;
    public SpriteText txtEmail;
    public SpriteText txtPlayerName;
	public string[] nomes;
    public UISlider seletordepistas;

	public GameObject Prev;
	public GameObject Next;
	
    public List<CustomTrackInfo> PistasListInfo = new List<CustomTrackInfo>();

    public GameObject Run;
    public int dificuldadeindexajust=6;
    bool rotacionarPivot = false;

    public UIPanelManager panelManager;
    public ShareTrackManager manager;

    private static int numberTimesShowMessage;
    public UIBtnChangePanel btnChangePanelMessage;
    public SpriteText MessageRequest;
    /// <summary>
    /// Contest flow across server callbacks: ACCEPTED after the rules request is sent, SUBMITTED
    /// after the share that follows it, and NONE otherwise.
    /// </summary>
    private SMShareTrackContest shareTrackContest;

    public static int peca = 1;

	void Start (){
        // Prefills email and name from saved values, or with placeholders when none are stored.
        if (PlayerPrefs.HasKey(MainScript.KEY_PLAYER_EMAIL))
        {
            txtEmail.Text = PlayerPrefs.GetString(MainScript.KEY_PLAYER_EMAIL);

        }else
        {
            txtEmail.Text = "EMAIL HERE";
        }
        if (PlayerPrefs.HasKey(MainScript.KEY_PLAYER_NAME))
        {
            txtPlayerName.Text = PlayerPrefs.GetString(MainScript.KEY_PLAYER_NAME);

        }
        else
        {
            txtPlayerName.Text = "Player";
        }

        // The list opens on index 0, so there is nothing before it.
        Prev.SetActiveRecursively(false);

        rotacionarPivot = true;
        // The names are walked from the end, so the last saved name becomes index 0 of the list.
        pistaNomes = PlayerPrefsX.GetStringArray("pistaNomes", "", 0);

        for (int i = pistaNomes.Length - 1; i >= 0; i--)
        {
            // Old format: the design is stored under name_track as an int array and the lap under
            // name_record. Both are rewritten as a name_trackInfo string array and the old keys
            // are deleted, so this branch runs once per track.
            if (PlayerPrefs.HasKey(pistaNomes[i] + "_track") == true)
            {
                int[] pistatemp = PlayerPrefsX.GetIntArray(pistaNomes[i] +"_track");
                CustomTrackInfo customtrackinfo = new CustomTrackInfo();
                customtrackinfo.TrackName = pistaNomes[i];
                customtrackinfo.TrackDesign = HTRUtils.IntArrayToString(pistatemp);
                customtrackinfo.BestLap = PlayerPrefs.GetFloat(pistaNomes[i] + "_record");
                customtrackinfo.IsPlayer = true;

                PlayerPrefs.DeleteKey(pistaNomes[i] + "_track");
                PlayerPrefs.DeleteKey(pistaNomes[i] + "_record");

                bool isValid = false;

                if (pistatemp.Length == 0){
                    isValid = true;
                }
                else if (pistatemp[pistatemp.Length - 1] == 10)
                {
                    // A track is marked closed when its last piece is 10, the start piece index
                    // that GeraPistaM handles.
                    customtrackinfo.IsClosed = true;
                }
                PlayerPrefsX.SetStringArray(pistaNomes[i] + "_trackInfo", customtrackinfo.ToStringArray());

                // Open tracks are saved but left out of the list, so they cannot be selected here.
                if (customtrackinfo.IsClosed)
                {
                    PistasListInfo.Add(customtrackinfo);
                }
            } else if (PlayerPrefs.HasKey(pistaNomes[i] + "_trackInfo") == true)
            {
                CustomTrackInfo customtrackinfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray(pistaNomes[i]+"_trackInfo"));
                //formato de salvamento das pistas nomepista_track como int[], nomepista_record como float de tipo de database PlayerPrefs
                if (customtrackinfo.IsClosed)
                {
                    PistasListInfo.Add(customtrackinfo);
                }
            }
        }

        if(PistasListInfo.Count == 1)
        {
            Next.SetActiveRecursively(false);
        }
        // The share buttons reflect track 0, the only index that is valid at this point.
        if (PistasListInfo.Count != 0)
        {
            if (PistasListInfo[numerodapista].IsShared)
            {
                trackShared.gameObject.SetActiveRecursively(true);
                shareTrack.gameObject.SetActiveRecursively(false);
            }
            else
            {
                trackShared.gameObject.SetActiveRecursively(false);
                shareTrack.gameObject.SetActiveRecursively(true);
            }
        }
	}
	
	/// <summary>
	/// Uses the same m:ss:cc formatting as the built-in selector: 61.5 gives t=61, 1 minute, 1
	/// second and 50 hundredths, so "1:01:50".
	/// </summary>
	string formatarTempo(float tempo, float first){
        float segundos = Mathf.Abs(tempo - first);

        int t = Mathf.FloorToInt(segundos);
		
		int clampedMin  	=  t  / 60 ;
		int clampedSec 	=  t % 60 ;
        int clampedCent = Mathf.FloorToInt((segundos - t) * 100);
		
		if (first > 0)
		{
			return ("+"+clampedMin+":"+((clampedSec < 10)? "0"+clampedSec : ""+clampedSec) +":"+((clampedCent < 10)? "0"+clampedCent : ""+clampedCent));
		}
		
		return (clampedMin+":"+((clampedSec < 10)? "0"+clampedSec : ""+clampedSec) +":"+((clampedCent < 10)? "0"+clampedCent : ""+clampedCent));
	}

    /// <summary>
    /// Subscribing here and removing the handler in OnDisable keeps the static event from calling
    /// into a disabled or destroyed instance.
    /// </summary>
    void OnEnable() {
        ShareTrackManager.onChangedState += MessageSharingTrack;
    }
    void OnDisable() {
        ShareTrackManager.onChangedState -= MessageSharingTrack;
    }

    /// <summary>
    /// Saves the typed name, then shares outside the contest: the promotion flag is set to 2 and a
    /// share request is sent, so unless a contest step is pending, the reply is handled as a plain
    /// share.
    /// </summary>
    void SharingTrack()
    {
        PlayerPrefs.SetString(MainScript.KEY_PLAYER_NAME, txtPlayerName.Text);
        MainScript.PlayerName = txtPlayerName.Text;
        DontWantParticipateShareTrackPromotion();
    }
	/// <summary>
	/// Resets the cursor to the start pivot and destroys the pieces at indices whose prefab slot is
	/// set, then the root and the detached start joint. It then recreates an empty root, since
	/// destroyed Unity objects compare equal to null.
	/// </summary>
	void MataPistaF(){
		
		MataPista=false;
		
		positione = largadapivo.transform.position;
		
		transform.rotation= Quaternion.Euler(Vector3.zero);	
		transform.position = largadapivo.transform.position;
		
		for (int i=0; i<pistavec.Length; i++){
				
			if(pecas[pistavec[i]]){
				DestroyImmediate(pecascolocadas[i]);				
			}
			
	  	}
		DestroyImmediate(Paidetodos);
		if(child){ DestroyImmediate(child.gameObject);	}
		
		if(!Paidetodos){
			Paidetodos = new GameObject("Paidetodos");
		}
		
	}
	/// <summary>
	/// Builds the preview of list entry indicedaspistas; Update always calls MataPistaF before
	/// this.
	/// </summary>
	void GeraPistaM(int indicedaspistas)
	{
		GeraPista=false;
		
		float mox = 0;
		float mix = 0;
		float moz = 0;
		float miz = 0;
		
		if(Paidetodos){
			Paidetodos.transform.position = largadapivo.transform.position;	
		}else{
			Paidetodos = new GameObject("Paidetodos");	
		}
		
		// Separa as partes do array da pista		
        if (PistasListInfo[indicedaspistas].TrackDesign == null)
        {
            // A track with no design only resets the cursor; no pieces are placed and the title is
            // left unchanged.
            positione = Vector3.zero;
            rotatione = Quaternion.Euler(Vector3.zero);
            return;
        }
        pistavec = PlayerPrefsX.ConvertStringtoIntArray(PistasListInfo[indicedaspistas].TrackDesign);		
		
		positione = transform.position;
		rotatione = transform.rotation;

		//Instancia as pecas pelo indice do prefab
		for (int i=0; i<pistavec.Length; i++){
			
			if(pecas[pistavec[i]]){
			pecascolocadas[i] = (GameObject)Instantiate(pecas[pistavec[i]], positione , rotatione);
			
			pecascolocadas[i].name = pecascolocadas[i].name + i.ToString();
				//caso seja a peca de largada faz a rotacao
				if(pistavec[i]==10)
				{
					// Any joint2 left from an earlier start piece is destroyed before a new one is
					// detached, so child always refers to the latest one.
					if(child){ DestroyImmediate(child.gameObject);	}
					child = pecascolocadas[i].transform.FindChild("joint2").transform;
					child.transform.parent = null;
					child.position = Vector3.zero;
					child.transform.rotation = Quaternion.Euler(rotacaoinicial);
					positione = pecascolocadas[i].transform.FindChild("locator1").transform.position;
				}
							
				if(pecascolocadas[i].transform.position.x > mox)mox=pecascolocadas[i].transform.position.x;
				if(pecascolocadas[i].transform.position.x < mix)mix=pecascolocadas[i].transform.position.x;
				if(pecascolocadas[i].transform.position.z > moz)moz=pecascolocadas[i].transform.position.z;
				if(pecascolocadas[i].transform.position.z < miz)miz=pecascolocadas[i].transform.position.z;
				
                // locator1 is the attach point for the next piece and carries its rotation.
                if (pecascolocadas[i].transform.Find("locator1") != null)
                {
					positione = pecascolocadas[i].transform.Find("locator1").transform.position;
					angulo = pecascolocadas[i].transform.Find("locator1").transform.rotation.eulerAngles;
					rotatione = Quaternion.Euler(angulo);
				}
				transform.position = positione;
				transform.rotation = rotatione;
				pecascolocadas[i].transform.parent = Paidetodos.transform;
			}
		}
		// Pieces spanning x from -4 to 10 and z from 0 to 6 centre the pivot at (3, 0, 3).
		centro.position = new Vector3((mox+mix)/2,0,(moz+miz)/2 );

        Titulo.Text = PistasListInfo[indicedaspistas].TrackName;
		
	}
	

	
	void Update () {
       
        // atualizar textos
        if (PistasListInfo.Count == 0)
        {
            // The panel name check stops BringIn from being called again every frame; returning
            // here avoids indexing the empty list.
            if (panelManager.CurrentPanel.name != "NO TRACKS")
            {
                panelManager.BringIn("NO TRACKS");
            }
            return;
        }

        // Missing record keys read as 0, which formats as 0:00:00.
        bestTime.Text = formatarTempo(PlayerPrefs.GetFloat(PistasListInfo[numerodapista].TrackName +"_recordBest") ,0);
        totalTime.Text = formatarTempo(PlayerPrefs.GetFloat(PistasListInfo[numerodapista].TrackName + "_recordTime"), 0);



		// Only one action runs per frame: rebuild, teardown, or pivot motion.
		if(GeraPista ) 
		{ 
			MataPistaF(); GeraPistaM(numerodapista); 
		}
		else
		if(MataPista) MataPistaF();
		else
            if (centro)
            {
                // When rotation is off, the pivot snaps to a fixed 45 degree turn about Y instead
                // of holding its last angle.
                if (rotacionarPivot == true)
                {
                    centro.transform.RotateAroundLocal(Vector3.up, Time.deltaTime / 5f);
                }
                else
                {
                    centro.localRotation = Quaternion.AngleAxis(45, Vector3.up);
                }
            }

		
	}
	
	void next()
	{
        // With fewer than two tracks there is nothing to move to, and no rebuild is requested.
        if (PistasListInfo.Count < 2)
        {
            return;
        }
        if (numerodapista + 1 < PistasListInfo.Count)
        {
			numerodapista++;
        }
		
        // Next hides on reaching the last index. Prev becomes available because the index is now
        // at least 1.
        if (numerodapista + 1 == PistasListInfo.Count)
        {   
            Next.SetActiveRecursively(false);
        }
        Prev.SetActiveRecursively(true);
        Titulo.Text = PistasListInfo[numerodapista].TrackName;
        if (PistasListInfo[numerodapista].IsShared)
        {
            trackShared.gameObject.SetActiveRecursively(true);
            shareTrack.gameObject.SetActiveRecursively(false);
        }
        else
        {
            trackShared.gameObject.SetActiveRecursively(false);
            shareTrack.gameObject.SetActiveRecursively(true);
        }

        GeraPista = true;
	}
	
	void prev()
	{
        if (PistasListInfo.Count < 2)
        {
            return;
        }
		if (numerodapista > 0) {
			numerodapista--;
		}
		
        // Prev hides on reaching index 0. Next becomes available because a later track now exists.
        if (numerodapista == 0)
        {
            Prev.SetActiveRecursively(false);
        }
        Next.SetActiveRecursively(true);
        Titulo.Text = PistasListInfo[numerodapista].TrackName;
        if (PistasListInfo[numerodapista].IsShared)
        {
            trackShared.gameObject.SetActiveRecursively(true);
            shareTrack.gameObject.SetActiveRecursively(false);
        }
        else
        {
            trackShared.gameObject.SetActiveRecursively(false);
            shareTrack.gameObject.SetActiveRecursively(true);
        }
		
        GeraPista = true;
	}
	
	void back(){
		Application.LoadLevel("Menu");	
	}
	
	void run()
	{
        MainScript.playerTrackName = Titulo.Text;
        MainScript.isCustomTrack = true;
        MainScript.isContestTrack = false;
        

        // A positive TrackID means the server already has the track, so its id goes to
        // NetworkRecords; otherwise the track plays as local only.
        if (PistasListInfo[numerodapista].TrackID > 0)
        {
            MainScript.isNotServerTrack = false;
            MainScript.isServerTrack = true;
            NetworkRecords.idCustomTrack = PistasListInfo[numerodapista].TrackID +"";
        }
        else
        {
            MainScript.isNotServerTrack = true;
            MainScript.isServerTrack = false;
            NetworkRecords.idCustomTrack = null;
        }
        HUDController.backToScene = "TrackselectionPlayer";
		LoadingScript.LoadNextLevel("PistaPlayer");
	}

    /// <summary>
    /// Returns the rotation flag itself: true exactly when the pivot spins.
    /// </summary>
    public bool isTrackRotating()
    {
        bool isTrackRotatingState = true;
        return rotacionarPivot == isTrackRotatingState;
    }
    public void setTrackRotating(bool state)
    {
        rotacionarPivot = state;
    }
	
	void GoEditor()
	{
        // The editor receives the shown title as its track name only when a track is listed.
        if (Titulo.Text != null && PistasListInfo.Count > 0)
        {
            TrackEditor.Pistanome = Titulo.Text;
        }
		LoadingScript.LoadNextLevel("Editor");
	}

    public void ShareTrackContestRules()
    {
        // A valid email is saved and the rules request is sent with state ACCEPTED, so the reply
        // in MessageSharingTrack triggers the actual share. An invalid email shows the MESSAGE
        // panel instead.
        if (HTRUtils.IsValidEmail(txtEmail.Text))
        {
            UnityEngine.PlayerPrefs.SetString(MainScript.KEY_PLAYER_EMAIL, txtEmail.Text);
            ShareTrackManager.Action actionRequest = ShareTrackManager.Action.SAVE;
            shareTrackContest = SMShareTrackContest.ACCEPTED;
            manager.RequestShareTrackContestRules(txtEmail.Text, MainScript.PLATFORM, MainScript.VERSION);
        }else
        {
            panelManager.BringIn("MESSAGE");
        }
        

    }

    void Share()
    {
        // An already shared track opens its details screen; an unshared one shows NO_CONTEST.
        if (PistasListInfo[numerodapista].IsShared)
        {
            Details();
        }
        else
        {
            panelManager.BringIn("NO_CONTEST");
        }
    }

    public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message)
    {
        // Every state change shows the waiting panel first; later branches replace it with a
        // result panel.
        panelManager.BringIn("WAITING FOR SERVER RESPONSE");
        if (state == ServerManager.SMStates.REQUEST)
        {
            panelManager.BringIn("WAITING FOR SERVER RESPONSE");
        }
        if (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK)
        {
            // First OK after the rules were accepted: save the email, send the share, and move to
            // SUBMITTED, so the next OK is treated as the share result.
            if (shareTrackContest == SMShareTrackContest.ACCEPTED)
            {
                SendStatistics.send("ShareTrackContest_Accepted");
                UnityEngine.PlayerPrefs.SetString(MainScript.KEY_PLAYER_EMAIL, txtEmail.Text);
                ShareTrackAction();
                shareTrackContest = SMShareTrackContest.SUBMITTED;
            }else
            {
                if (shareTrackContest == SMShareTrackContest.SUBMITTED)
                {
                    // The contest share is done: the warning flag becomes 1 and the state returns
                    // to NONE before the common success path.
                    UnityEngine.PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 1);
                    shareTrackContest = SMShareTrackContest.NONE;
                }

                
                panelManager.BringIn("TRACK_SHARED");
                // int.Parse throws if message.id is not an integer string. Otherwise the updated
                // record is persisted under name_trackInfo, so it is still there at the next
                // Start.
                PistasListInfo[numerodapista].TrackID = int.Parse(message.id);
                PistasListInfo[numerodapista].TrackVersion = message.trackVersion;
                PistasListInfo[numerodapista].IsShared = true;
                PlayerPrefsX.SetStringArray(PistasListInfo[numerodapista].TrackName +"_trackInfo", PistasListInfo[numerodapista].ToStringArray());
                SendStatistics.send("CustomTrack_Share");
            }            
        }
        if (state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED || state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT)
        {
            // Any failure or timeout drops the contest flow back to NONE.
            shareTrackContest = SMShareTrackContest.NONE;
            panelManager.BringIn("SHARE_TRACK_ERROR");
        }
        // The buttons are refreshed on every state, including waiting and failure.
        if (PistasListInfo[numerodapista].IsShared)
        {
            trackShared.gameObject.SetActiveRecursively(true);
            shareTrack.gameObject.SetActiveRecursively(false);
        }
        else
        {
            trackShared.gameObject.SetActiveRecursively(false);
            shareTrack.gameObject.SetActiveRecursively(true);
        }
    }

    public void Details()
    {
        // Passes the selection to the details scene through static fields.
        PistasPlayers.DetailsPista = true;
        PistasPlayers.detailplayer = true;
        LoadingScript.LoadNextLevel("SelectionPistasPlayers");
        DownloadedTrackLoad.PistaAtualID = PistasListInfo[numerodapista].TrackID;
    }

    public void ShareTrackAction()
    {
        ShareTrackManager.Action actionRequest = ShareTrackManager.Action.SAVE;
        // A positive TrackID means the track already exists on the server, so it is updated rather
        // than saved as new.
        if (PistasListInfo[numerodapista].TrackID > 0)
        {
            actionRequest = ShareTrackManager.Action.UPDATE;
        }

        // The best lap is read from name_recordBest, defaulting to 0. The record is sent as plain
        // seconds, or null when there is none. The last argument is "1" when an email has been
        // stored, else "0".
        float record = PlayerPrefs.GetFloat(PistasListInfo[numerodapista].TrackName + "_recordBest",  0);
        string bestLap = record > 0 ? formatarTempo(record, 0) : null;
        manager.RequestShareTrack(actionRequest, PistasListInfo[numerodapista].TrackID +"", MainScript.PlayerName, Titulo.Text, PistasListInfo[numerodapista].TrackDesign,
                                               record > 0 ? record+"" : null, MainScript.PLATFORM, MainScript.VERSION, MainScript.STORE, false, PlayerPrefs.HasKey(MainScript.KEY_PLAYER_EMAIL) ? "1" : "0");
    }
    public void DontWantParticipateShareTrackPromotion()
    {
        // Flag 2 records that the contest was declined; MessageSharingTrack writes 1 after a
        // contest share.
        PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 2);
        ShareTrackAction();
    }
    public void ShowRulesShareTrackPromotion()
    {
        panelManager.BringIn("MESSAGE_AGREEMENT_CONTEST");
    }
    private enum SMShareTrackContest
    {
        NONE, ACCEPTED, SUBMITTED
    }
}
