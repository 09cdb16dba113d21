/*
 * Drives a browsing screen for shared custom tracks fetched from a server: it requests lists of 40
 * tracks at a time in newest or top-rated order, shows them four per page with star ratings and
 * previews, and opens a detail panel where a track can be downloaded, deleted, rated or raced.
 * Server replies arrive through the ShareTrackManager.onChangedState event, and
 * MessageSharingTrack handles them by filling the static trackinfo cache and redrawing the list.
 * Paging keeps curPag as the absolute index of the first track shown and pagcontrol as the server
 * page, so curPag % 40 picks slots inside the cache. Downloads, deletions and the player's own
 * ratings are kept in PlayerPrefs under keys built from the track ID, and static flags carry the
 * entry and return route between scenes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PistasPlayers : MonoBehaviour
{
	public UIPanelManager panelManager;
	
	public bool checkentrada	= true;
	public GameObject Rated;
	public GameObject confirmation;
	public GameObject CopyScale;
	public Camera PistasCamera;
	public Camera PistaDetalheCam;
	public Light cameraLuz;
	
	/// <summary>
	/// Rating picked in the star popup by estrela1..estrela5 and sent by RatedOK; it starts at 1,
	/// so sending without picking rates one star.
	/// </summary>
	private int         ratedserver 			= 1;
	private int         currentpista;
	public SpriteText[] comentarios;
	public MeshRenderer[] estrelasTrack1;
	public MeshRenderer[] estrelasTrack2;
	public MeshRenderer[] estrelasTrack3;
	public MeshRenderer[] estrelasTrack4;
	public MeshRenderer[] estrelaAtual;
	private int estrelaratedvalue;
	public MeshRenderer[] estrelaRender;
	//the rate value from interface of player
	private int rateStarServer;
	
	public bool ratedsend = false;
	public bool        ratingTrack = false;
	
	public SpriteText[] trackname;
	public SpriteText[] username;
	/// <summary>
	/// Best lap of each visible list slot, copied in FillPistasMenu so FillPanelDetails can format
	/// the one that was clicked.
	/// </summary>
	private float[] BestLaps = new float[6];
	
	/// <summary>
	/// Server ID of the track in the detail panel. It builds the PlayerPrefs keys
	/// trackInfo_&lt;id&gt; and trackInfo_UserRate_&lt;id&gt; and is the ID sent on download and
	/// rate requests.
	/// </summary>
	private int TrackAtualID;
	
	public GameObject[]	pistaPanel;
	private int prevPag;
	/// <summary>
	/// Absolute index of the first track on the current page, counted in tracks, not pages: it
	/// moves by pistasPorPag, so page 3 has curPag 8.
	/// </summary>
	private int curPag;
	private int totalPag;
	private int pistasAvailable;
	private int totalPistas;
	
	public SpriteText createdname;
	public SpriteText bestLap;
	public SpriteText downloaded;
	public SpriteText trackselecionada;
	
	public GameObject Download;
	public GameObject Delete;
	public GameObject RACE;
	public GameObject RATE_Btn;
	public SpriteText FeedBackText;
	public SpriteText FeedBackRateTrack;
	
	public GameObject[]       PivoPistas;
	
	public bool       carregaInfoPistas;
	public MontaPista[]	pistas;
	public GameObject[]       pistaLayer;
	public MontaPista 		pistaAtual;
	public GameObject 		pivoPistaAtual;
	public Transform centro;
	
	public bool details;
	/// <summary>
	/// These static flags are set before this scene loads and survive it, so they tell Start
	/// whether to open straight into one track's details and tell Back which scene to return to.
	/// </summary>
	public static bool detailplayer		= false;
	public static bool detailshared		= false;
	
	public static bool DetailsPista		= false;
	public static bool returnToPlayerTracks	= false;
	public static bool returnToDownloadedTracks	= false;
	
	public static string LIST_TOP_RATED = "TOP_RATED";
	public static string LIST_NEWEST = "NEWEST";
	
	private string searchMode = LIST_NEWEST;
	
	/// <summary>
	/// One server page of tracks. Its length (40) is sent as the page size, and each reply
	/// overwrites it from slot 0, so only the first pistasAvailable slots hold current data.
	/// </summary>
	private static CustomTrackInfo[] trackinfo = new CustomTrackInfo[40];
	public bool requestTrack = true;
	public ShareTrackManager shareTrackManager;
	
	public GameObject newest_Pos;
	public GameObject topRated_Pos;
	public GameObject marcador;
	
	public GameObject prev;
	public GameObject next;
	
	/// <summary>
	/// Server page index currently loaded; pagcontrol and curPag are saved into the prev fields
	/// before each request so ErrorOK can restore them if the request fails.
	/// </summary>
	private int pagcontrol = 0;
	private int prevPagControl = 0;

	private int pistasPorPag = 4;
	
	
	/// <summary>
	/// Layer 14 in the detail camera's mask is switched together with the light, so the selected
	/// track is drawn and lit brightly only while its details are open.
	/// </summary>
	private void ShowMainTrack(bool show)
	{
		if (show)
		{
			PistaDetalheCam.cullingMask |= (1 << 14);

			cameraLuz.intensity = 1.8f;
		}
		else
		{
			PistaDetalheCam.cullingMask &= ~(1 << 14);

			cameraLuz.intensity = 0.6f;
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static event from calling this
	/// component after it is disabled or destroyed.
	/// </summary>
	void OnEnable()
    {
		ShareTrackManager.onChangedState += MessageSharingTrack;
    }

    void OnDisable()
    {
		ShareTrackManager.onChangedState -= MessageSharingTrack;
    }
	
	void Start()
	{
		panelManager.BringIn("PistasMenu");

		ShowMainTrack(false);
		
		marcador.transform.position = newest_Pos.transform.position;
		
		// Each slot gets a fresh object so MessageSharingTrack can assign fields into it without
		// null checks.
		for (int count = 0; count < trackinfo.Length; count++)
		{
			trackinfo[count] = new CustomTrackInfo();
		}
		
		TrackAtualID = 0;
		// With DetailsPista already set by another scene, a single user track is requested and the
		// detail panel is shown; its reply goes through MessageSharingTrack, which then opens slot
		// 0 in the detail panel.
		if (!DetailsPista)
		{
			shareTrackManager.RequestListTrack(trackinfo.Length.ToString(), pagcontrol.ToString(), LIST_NEWEST, MainScript.PLATFORM, MainScript.VERSION);
			Newest();
			pistasAvailable = 0;
		}
		else 
		{
			shareTrackManager.RequestGetUserTrack(DownloadedTrackLoad.PistaAtualID.ToString(), MainScript.PLATFORM, MainScript.VERSION);
			returnToPlayerTracks = detailplayer;
			panelManager.BringIn("PistaPanel");
			ShowMainTrack(true);
		}
		
		// The list camera stays off until a reply arrives and SetCameraCullingPistas turns it back
		// on.
		PistasCamera.enabled = false;
		
		prev.SetActiveRecursively(false);
		next.SetActiveRecursively(true);
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(panelManager.CurrentPanel.name=="PistaPanel")
			{
				// Popups count as open when they sit at this exact local position; RateCancel
				// hides the rate popup by moving it to z -500. Escape therefore closes the
				// confirmation first, then the rate popup, and only then the detail panel.
				if(confirmation.transform.localPosition == new Vector3(0,-100,-106))
				{
					ConfirmOK();
				}
				else if(Rated.transform.localPosition == new Vector3(0,-100,-106))
				{
					RateCancel();
				}
				else
				{
					BackDetail();
				}
			}
			else if(panelManager.CurrentPanel.name=="PistasMenu")
			{
				Back();
			}
		}
		
		//roda a pista
		if(centro)
		{
			// Scaling by Time.deltaTime makes the turn speed independent of frame rate: 0.2 per
			// second in the angle unit RotateAroundLocal takes.
			centro.transform.RotateAroundLocal(Vector3.up, Time.deltaTime/5f);
		}
	}
	
	private void RateAction()
	{
		panelManager.BringIn("RATE_Star");
		
		// The player's previous rating is stored as a string by RatedOK, so it is parsed back
		// here; with no saved rating the stars show the zero state.
		if (PlayerPrefs.HasKey("trackInfo_UserRate_" + TrackAtualID))
		{
			rateStarServer = int.Parse(PlayerPrefs.GetString("trackInfo_UserRate_" + TrackAtualID));
		}
		else
		{
			rateStarServer = 0;
		}
		
			CallEstrela(estrelaRender,rateStarServer);
	}
	
	private void TopRated()
	{
		searchMode = LIST_TOP_RATED;
		
		// The current position is saved before resetting to page 0 so ErrorOK can go back to it if
		// this request fails.
		prevPagControl = pagcontrol;
		prevPag = curPag;
		pagcontrol = 0;
		curPag = 0;
		shareTrackManager.RequestListTrack(trackinfo.Length.ToString(), "0", searchMode, MainScript.PLATFORM, MainScript.VERSION);
		print("TopRated");
		RequestedWarn();

		marcador.transform.position = topRated_Pos.transform.position;
	}
	
	private void Downloaded()
	{
		
		Download.transform.localScale = CopyScale.transform.localScale;
		// Local state is updated right after sending the request, without waiting for the server
		// reply.
		shareTrackManager.RequestDownloadTrack(TrackAtualID.ToString(), MainScript.PLATFORM, MainScript.VERSION, "0");
		FeedBackText.Text = "DOWNLOAD DONE!";
		confirmation.transform.localPosition = new Vector3(0,-100,-106);
		// The cache slot is found as curPag % 40 plus the slot clicked; for curPag 44 and slot 2
		// that is slot 6.
		PlayerPrefsX.SetStringArray("trackInfo_" + TrackAtualID.ToString(), trackinfo[(curPag % trackinfo.Length) + currentpista].ToStringArray());
		
		String[] pistasDownlArr = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", String.Empty, 0);
		String[] newPistasDownlArr = new String[pistasDownlArr.Length +1];
			
		// The ID is appended to the downloaded list without checking whether it is already there;
		// DeleteTrack later removes every matching entry.
		Array.Copy(pistasDownlArr, newPistasDownlArr, pistasDownlArr.Length);
		newPistasDownlArr[pistasDownlArr.Length] = trackinfo[(curPag % trackinfo.Length) + currentpista].TrackID.ToString();
		
		PlayerPrefsX.SetStringArray("pistaNomes_downloaded", newPistasDownlArr);
		
		FeedBackText.Text = "DOWNLOAD DONE!";
		panelManager.BringIn("CONFIRMATION");
		Delete.SetActiveRecursively(true);
		RATE_Btn.SetActiveRecursively(true);
		Download.SetActiveRecursively(false);
		SendStatistics.send("CustomTrack_Download");
	}
	
	private void Newest()
	{
		searchMode = LIST_NEWEST;
		
		prevPagControl = pagcontrol;
		prevPag = curPag;
		pagcontrol = 0;
		curPag = 0;
		shareTrackManager.RequestListTrack(trackinfo.Length.ToString(), "0", searchMode, MainScript.PLATFORM, MainScript.VERSION);
		RequestedWarn();

		marcador.transform.position = newest_Pos.transform.position;
	}
	
	private void Rate()
	{
		// Rating is allowed only once a trackInfo_<id> key exists, that is after Downloaded;
		// estrela1 then preselects one star.
		if (PlayerPrefs.HasKey("trackInfo_" + TrackAtualID.ToString()))
		{
			estrela1();
		}
		else
		{
			//Se a pista for do player, falar que não pode rate a pista
			if (detailplayer)
			{
				FeedBackText.Text = "CAN'T RATE YOUR OWN /n TRACK";
			}
			else
			{
				FeedBackText.Text = "PLEASE DOWNLOAD THE /n TRACK FIRST";
			}
			confirmation.transform.localPosition = new Vector3(0,-100,-106);
		}
	}
	
	private void run()
	{
		// The Download button is only active while the track is not saved, so its state decides
		// whether the track can be raced.
		if (Download.active)
		{
			panelManager.BringIn("Download_First");
		}
		else
		{
			CustomTrackInfo currentTrackInfo = null;
			
			
			// Downloaded tracks are stored under trackInfo_<id>; the player's own tracks are
			// looked up by name under <TrackName>_trackInfo.
			if (PlayerPrefs.HasKey("trackInfo_" + TrackAtualID))
			{
				currentTrackInfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_" + TrackAtualID));
			}
			else if (PlayerPrefs.HasKey(trackinfo[(curPag % trackinfo.Length) + currentpista].TrackName + "_trackInfo"))
			{
				currentTrackInfo = new CustomTrackInfo( PlayerPrefsX.GetStringArray(trackinfo[(curPag % trackinfo.Length) + currentpista].TrackName + "_trackInfo") );
			}
			
			if (currentTrackInfo != null)
			{
				MainScript.playerTrackName = currentTrackInfo.TrackName;
				// The track design is handed to the race scene through static fields before it is
				// loaded.
				TrackEdPlayer.pistavecRunServerTrack = PlayerPrefsX.ConvertStringtoIntArray(currentTrackInfo.TrackDesign);
				TrackEdPlayer.trackInfoRunServerTrack = currentTrackInfo;
				
				MainScript.isCustomTrack = true;
				MainScript.isContestTrack = false;
				MainScript.isServerTrack = true;
				HUDController.backToScene = "TrackselectionDownloaded";
				LoadingScript.LoadNextLevel("PistaPlayer");
			}
			else
			{
				FeedBackText.Text = "PLEASE DOWNLOAD THE /n TRACK FIRST";
				confirmation.transform.localPosition = new Vector3(0,-100,-106);
			}
		}
	}
	
	private void RatedOK()
	{
		ratedsend = true;
		panelManager.BringIn("PistaPanel");
		
		SendStatistics.send("CustomTrack_Rate");
		
		// The rating is sent to the server and also saved locally, so RateAction can show it again
		// when the popup is reopened.
		rateStarServer = ratedserver;
		
		shareTrackManager.RequestRateTrack(TrackAtualID.ToString(), ratedserver.ToString(), MainScript.PLATFORM, MainScript.VERSION, "0");
		PlayerPrefs.SetString("trackInfo_UserRate_" + TrackAtualID.ToString(), ratedserver.ToString());
		FeedBackRateTrack.Text = "";
	}
	
	private void RateCancel()
	{
		Rated.transform.localPosition = new Vector3(0,-100,-500);
	}
	
	private void CallEstrela(MeshRenderer[] estrela,int number)
	{
		// Values outside 0..5 match no case, so the stars and the feedback text keep their
		// previous state.
		switch (number) 
		{
		case 0: 		Estrela0(estrela); 			break;
		case 1: 		Estrela1(estrela);			break;
		case 2: 		Estrela2(estrela);			break;
		case 3: 		Estrela3(estrela);			break;
		case 4: 		Estrela4(estrela);			break;
		case 5: 		Estrela5(estrela);			break;
		}
		
	}
	
	private void SameRateStars(MeshRenderer[] toThis, MeshRenderer[] fromThis)
	{
		// Exactly five renderers are copied, so both arrays must hold at least five.
		for (int i = 0; i < 5; i++)
		{
			toThis[i].enabled = fromThis[i].enabled;
		}
	}

	private void Estrela0(MeshRenderer[] estrelasRender)
	{
		// For every rating n in this group of methods, renderers 0..n-1 are disabled and the rest
		// enabled: rating 3 leaves only renderers 3 and 4 on.
		estrelasRender[0].enabled = true;
		estrelasRender[1].enabled = true;
		estrelasRender[2].enabled = true;
		estrelasRender[3].enabled = true;
		estrelasRender[4].enabled = true;
		
		FeedBackRateTrack.Text = "";
	}
	
	private void Estrela1(MeshRenderer[] estrelasRender)
	{
		estrelasRender[0].enabled = false;
		estrelasRender[1].enabled = true;
		estrelasRender[2].enabled = true;
		estrelasRender[3].enabled = true;
		estrelasRender[4].enabled = true;

		FeedBackRateTrack.Text = "hate it";
	}
	
	private void Estrela2(MeshRenderer[] estrelasRender)
	{
		estrelasRender[0].enabled = false;
		estrelasRender[1].enabled = false;
		estrelasRender[2].enabled = true;
		estrelasRender[3].enabled = true;
		estrelasRender[4].enabled = true;
		
		FeedBackRateTrack.Text = "dont like it";
	}
	
	private void Estrela3(MeshRenderer[] estrelasRender)
	{
		estrelasRender[0].enabled = false;
		estrelasRender[1].enabled = false;
		estrelasRender[2].enabled = false;
		estrelasRender[3].enabled = true;
		estrelasRender[4].enabled = true;
		
		FeedBackRateTrack.Text = "it's ok";
	}
	
	private void Estrela4(MeshRenderer[] estrelasRender)
	{
		estrelasRender[0].enabled = false;
		estrelasRender[1].enabled = false;
		estrelasRender[2].enabled = false;
		estrelasRender[3].enabled = false;
		estrelasRender[4].enabled = true;
		
		FeedBackRateTrack.Text = "it's good";
	}
	
	private void Estrela5(MeshRenderer[] estrelasRender)
	{
		estrelasRender[0].enabled = false;
		estrelasRender[1].enabled = false;
		estrelasRender[2].enabled = false;
		estrelasRender[3].enabled = false;
		estrelasRender[4].enabled = false;
		
		FeedBackRateTrack.Text = "it's great";
	}
	
	private MeshRenderer[] GetEstrelasTrack(int idx)
	{
		if (idx == 0)
		{
			return estrelasTrack1;
		}
		else if (idx == 1)
		{
			return estrelasTrack2;
		}
		else if (idx == 2)
		{
			return estrelasTrack3;
		}
		else if (idx == 3)
		{
			return estrelasTrack4;
		}
		else if (idx > 3 || idx < 0)
		{
			print ("ERRO EM INDEX, index = " + idx);
		}
		// Indexes outside 0..3 return null; both callers keep idx below pistasPorPag, so panel4
		// and panel5 never get here.
		return null;
	}
	
	private void estrela1()
	{
		// Unlike the Estrela1..Estrela5 helpers, these lower-case versions always draw on
		// estrelaRender and also record the chosen rating for RatedOK.
		estrelaRender[0].enabled = false;
		estrelaRender[1].enabled = true;
		estrelaRender[2].enabled = true;
		estrelaRender[3].enabled = true;
		estrelaRender[4].enabled = true;
		
		FeedBackRateTrack.Text = "hate it";
		ratedserver = 1;
		rateStarServer = ratedserver;
	}
	
	private void estrela2()
	{
		estrelaRender[0].enabled = false;
		estrelaRender[1].enabled = false;
		estrelaRender[2].enabled = true;
		estrelaRender[3].enabled = true;
		estrelaRender[4].enabled = true;
		
		FeedBackRateTrack.Text = "dont like it";
		ratedserver = 2;
		rateStarServer = ratedserver;
	}
	
	private void estrela3()
	{
		estrelaRender[0].enabled = false;
		estrelaRender[1].enabled = false;
		estrelaRender[2].enabled = false;
		estrelaRender[3].enabled = true;
		estrelaRender[4].enabled = true;
		
		FeedBackRateTrack.Text = "it's ok";
		ratedserver = 3;
		rateStarServer = ratedserver;
	}
	
	private void estrela4()
	{
		estrelaRender[0].enabled = false;
		estrelaRender[1].enabled = false;
		estrelaRender[2].enabled = false;
		estrelaRender[3].enabled = false;
		estrelaRender[4].enabled = true;
		
		FeedBackRateTrack.Text = "it's good";
		ratedserver = 4;
		rateStarServer = ratedserver;
	}
	
	private void estrela5()
	{
		estrelaRender[0].enabled = false;
		estrelaRender[1].enabled = false;
		estrelaRender[2].enabled = false;
		estrelaRender[3].enabled = false;
		estrelaRender[4].enabled = false;
		
		FeedBackRateTrack.Text = "it's great";
		ratedserver = 5;
		rateStarServer = ratedserver;
	}
	
	private void Next()
	{
		prevPagControl = pagcontrol;
		prevPag = curPag;
		// Example: from curPag 36, Next gives 40, and 40 % 40 == 0 means the cache is used up, so
		// the next server page is requested and FillPistasMenu runs when the reply arrives.
		curPag += pistasPorPag;
		
		//Pedir mais pistas
		if ((curPag % trackinfo.Length) == 0)
		{
			pagcontrol += 1;
			shareTrackManager.RequestListTrack(trackinfo.Length.ToString(), pagcontrol.ToString(), searchMode, MainScript.PLATFORM, MainScript.VERSION);
			RequestedWarn();
		}
		else
		{
			FillPistasMenu();
		}
	}
	
	private void Prev()
	{
		prevPagControl = pagcontrol;
		prevPag = curPag;
		curPag -= pistasPorPag;
		
		//Pedir menos pistas
		if ((curPag % trackinfo.Length) == (trackinfo.Length - pistasPorPag))
		{
			pagcontrol -= 1;
			shareTrackManager.RequestListTrack(trackinfo.Length.ToString(), pagcontrol.ToString(), searchMode, MainScript.PLATFORM, MainScript.VERSION);
			RequestedWarn();
		}
		else
		{
			FillPistasMenu();
		}
	}
	
	private void panel0()
	{
		FillPanelDetails(0);
		
		ShowMainTrack(true);
	}
	
	private void panel1()
	{
		FillPanelDetails(1);
		
		ShowMainTrack(true);
	}
	
	private void panel2()
	{
		FillPanelDetails(2);

		ShowMainTrack(true);
	}
    void panel3()
	{
		FillPanelDetails(3);

		ShowMainTrack(true);
	}
	
	private void panel4()
	{
		FillPanelDetails(4);
		
		ShowMainTrack(true);
	}
	
	private void panel5()
	{
		FillPanelDetails(5);

		ShowMainTrack(true);
	}
	
	private void FillPanelDetails(int idx)
	{
		// Slots beyond the page's rows or the tracks received are ignored, so empty panels do
		// nothing when pressed.
		if (idx < pistasPorPag && idx < pistasAvailable)
		{
			currentpista = idx;
			
			SameRateStars(estrelaAtual, GetEstrelasTrack(idx));
			
			// The detail preview copies the design of the clicked list preview and sets geraPista
			// so it is rebuilt.
			pistaAtual.pistaTracado = pistas[idx].pistaTracado;
			pistaAtual.geraPista = true;
			
			downloaded.Text = trackinfo[(curPag % trackinfo.Length) + idx].TotalDownloads;
			
			createdname.Text = username[idx].Text;
			trackselecionada.Text = trackname[idx].Text;
			
			bestLap.Text = HTRUtils.FmtTime(BestLaps[idx]).ToString();
			
			TrackAtualID = trackinfo[(curPag % trackinfo.Length) + idx].TrackID;
			
			panelManager.BringIn("PistaPanel");
			DetailsPista = true;
			
			PistasCamera.enabled = false;
			
			// The player's own tracks offer no download, delete or rate buttons, and their saved
			// info is keyed by name instead of by ID.
			if(detailplayer)
			{
				Delete.SetActiveRecursively(false);
				RATE_Btn.SetActiveRecursively(false);
				Download.SetActiveRecursively(false);
				
				CustomTrackInfo currentDownloadedTrackInfo = new CustomTrackInfo( PlayerPrefsX.GetStringArray(trackinfo[(curPag % trackinfo.Length) + idx].TrackName + "_trackInfo") );
				
				//Se o bestlap gravado for maior que o que veio do server atualiza o bestlap da pista
				if (currentDownloadedTrackInfo.BestLap > trackinfo[(curPag % trackinfo.Length) + idx].BestLap)
				{
					currentDownloadedTrackInfo.BestLap = trackinfo[(curPag % trackinfo.Length) + idx].BestLap;
					PlayerPrefsX.SetStringArray(currentDownloadedTrackInfo.TrackName + "_trackInfo", currentDownloadedTrackInfo.ToStringArray());
				}
			}
			else if (PlayerPrefs.HasKey("trackInfo_" + trackinfo[(curPag % trackinfo.Length) + idx].TrackID.ToString()))
			{
				Delete.SetActiveRecursively(true);
				RATE_Btn.SetActiveRecursively(true);
				Download.SetActiveRecursively(false);
				
				CustomTrackInfo currentDownloadedTrackInfo = new CustomTrackInfo( PlayerPrefsX.GetStringArray("trackInfo_" + trackinfo[(curPag % trackinfo.Length) + idx].TrackID.ToString()) );
				
				//Se o bestlap gravado for maior que o que veio do server atualiza o bestlap da pista
				if (currentDownloadedTrackInfo.BestLap > trackinfo[(curPag % trackinfo.Length) + idx].BestLap)
				{
					currentDownloadedTrackInfo.BestLap = trackinfo[(curPag % trackinfo.Length) + idx].BestLap;
					PlayerPrefsX.SetStringArray("trackInfo_" + currentDownloadedTrackInfo.TrackID, currentDownloadedTrackInfo.ToStringArray());
				}
			}
			else
			{
				Delete.SetActiveRecursively(false);
				RATE_Btn.SetActiveRecursively(false);
				Download.SetActiveRecursively(true);
			}
		}
	}
	
	private void FillPistasMenu()
	{
		// Maps the absolute page position to the cache: curPag 48 reads slots 8 to 11.
		int pistaIdx = curPag % trackinfo.Length;
		
		for (int i = 0; i < pistasPorPag; i++)
		{
			if ((pistaIdx + i) < pistasAvailable)
			{
				
				CallEstrela(GetEstrelasTrack(i), trackinfo[pistaIdx + i].RateAverage);
				
				pistas[i].pistaTracado = trackinfo[pistaIdx + i].TrackDesign;
				pistas[i].geraPista = true;
				trackname[i].Text = trackinfo[pistaIdx + i].TrackName;
				username[i].Text = trackinfo[pistaIdx + i].Username;
				BestLaps[i] = trackinfo[pistaIdx + i].BestLap;
				pistaPanel[i].SetActiveRecursively(true);
				pistas[i].gameObject.SetActiveRecursively(true);
			}
			else
			{
				pistaPanel[i].SetActiveRecursively(false);
				pistas[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		// Example: 10 tracks give lastPage 3, so Next is hidden on the page with curPag 8, because
		// 8 / 4 == 2 == lastPage - 1.
		int lastPage = Mathf.CeilToInt((totalPistas / (float)pistasPorPag));
		//Pager
		prev.SetActiveRecursively(curPag != 0);
		next.SetActiveRecursively((curPag / pistasPorPag) != (lastPage - 1));
	}
	
	private void Back()
	{
		string[] pistasDownlArr = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", String.Empty, 0);
				
		// Exit route: back to the player's track list when it was entered from there, to the main
		// menu when nothing is downloaded, otherwise to the downloaded-tracks list.
		if(returnToPlayerTracks && !returnToDownloadedTracks)
		{
			LoadingScript.LoadNextLevel("TrackselectionPlayer");
		}
		else if (pistasDownlArr.Length == 0)
		{
			MenuInicial.PainelInicial = "TELA_CUSTOM_TRACKS";
			LoadingScript.LoadNextLevel("Menu");
		}
		else
		{
			returnToDownloadedTracks = false;
			LoadingScript.LoadNextLevel("TrackselectionDownloaded");	
		}
	}
	
	private void ConfirmOK()
	{
		// Closing the confirmation redraws the detail panel for the same slot, so the buttons
		// match the state after a download or delete.
		FillPanelDetails(currentpista);
	}
	
	private void DeleteTrack()
	{
		Delete.transform.localScale = CopyScale.transform.localScale;
		FeedBackText.Text = "DELETED WITH SUCCESS.";
		confirmation.transform.localPosition = new Vector3(0,-100,-106);
		
		String trackIDdeletada = String.Empty;
		
		PlayerPrefs.DeleteKey("trackInfo_" + TrackAtualID.ToString());
		trackIDdeletada = TrackAtualID.ToString();
		
		String[] pistasDownlArr = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", String.Empty, 0);
		System.Collections.Generic.List<String> newPistasDownlList = new System.Collections.Generic.List<String>();
		
		for (int i = 0; i < pistasDownlArr.Length; i++)
		{
			if (pistasDownlArr[i] != trackIDdeletada)
			{
				newPistasDownlList.Add(pistasDownlArr[i]);
			}
		}
		
		// When the last downloaded ID is removed, the key itself is deleted rather than storing an
		// empty array.
		if (newPistasDownlList.Count == 0)
		{
			PlayerPrefs.DeleteKey("pistaNomes_downloaded");
		}
		else
		{
			PlayerPrefsX.SetStringArray("pistaNomes_downloaded", newPistasDownlList.ToArray());
		}
		
		if (PlayerPrefs.HasKey("trackInfo_UserRate_" + TrackAtualID))
		{
			PlayerPrefs.DeleteKey("trackInfo_UserRate_" + TrackAtualID);
		}
		
		Delete.SetActiveRecursively(false);
		RATE_Btn.SetActiveRecursively(false);
		Download.SetActiveRecursively(true);
	}
		
	public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message)
    {
		// Failed and timed-out requests show the error panel; ErrorOK then decides where to go.
		if (state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED || state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT)
        {
			panelManager.BringIn("ERROR");
        }
		
		if (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK && message is ListTrackMessageJSON)
		{
			if (DetailsPista == true)
			{
				panelManager.BringIn("PistaPanel");
			}
			else
			{
				panelManager.BringIn("PistasMenu");
			}
			// The list camera is turned on after a short delay, once the panel change has started.
			Invoke("SetCameraCullingPistas", 0.2f);
			
			ListTrackMessageJSON listTrackMessage = (ListTrackMessageJSON)message;
			
			int.TryParse(listTrackMessage.numPages, out totalPag);
			int.TryParse(listTrackMessage.totalTracks, out totalPistas);
			
			// totalPag parsed from numPages is overwritten at once by totalPistas / 4, rounded
			// down: 10 tracks give 2.
			totalPag		= totalPistas / pistasPorPag;
			
			pistasAvailable = listTrackMessage.listTracks.Count;
			
			for (int i=0; i < pistasAvailable; i++)
			{
				TrackInfo trak = (TrackInfo)listTrackMessage.listTracks[i];
				
				trackinfo[i].TrackName		= trak.name;
				trackinfo[i].Username		= trak.createdBy;
				// int.Parse throws on fields that are not numeric, which stops filling the cache
				// partway through the reply.
				trackinfo[i].TrackID		= int.Parse(trak.idUserTrack);
				
				trackinfo[i].TotalDownloads	= (trak.downloaded);
				trackinfo[i].TrackDesign	= trak.content;
				trackinfo[i].RateAverage	= int.Parse(trak.ratingAverage);
				trackinfo[i].TrackVersion	= int.Parse(trak.trackVersion);
				
				// Formatting and parsing back rounds the best lap to the precision that FmtTime
				// shows.
				string trackBestLap = HTRUtils.FmtTime(trak.bestLap);
				trackinfo[i].BestLap		= HTRUtils.GetFromFmtTime(trackBestLap);
				
				trackinfo[i].IsPlayer		= false;
				trackinfo[i].IsShared		= true;
				trackinfo[i].IsClosed		= true;
			}
			
			
			if (DetailsPista == true)
			{
				FillPistasMenu();
				// In detail mode the first track received is opened directly in the detail panel.
				FillPanelDetails(0);
			}
			else
			{
				FillPistasMenu();
			}
		}
    }

	private void BackDetail()
	{
		DetailsPista = false;
		
		// When details were opened from another scene, closing them either leaves the scene or
		// loads the newest list, because no list for this screen has been fetched yet.
		if (detailshared == true || detailplayer == true)
		{
			ShowMainTrack(false);
			detailplayer = false;
			detailshared = false;
			
			if (returnToPlayerTracks)
			{
				Back();
			}
			else if (returnToDownloadedTracks)
			{
				returnToDownloadedTracks = false;
				Back();
			}
			else
			{
				Newest();
			}
		}
		else
		{
			ShowMainTrack(false);
			panelManager.BringIn("PistasMenu");
			Invoke("SetCameraCullingPistas", 0.2f);
		}
	}
	
	private void RequestedWarn()
	{
		panelManager.BringIn("LOADING");
		PistasCamera.enabled = false;
	}
	
	private void ErrorOK()
	{
		// In detail mode a failed request leaves the scene through Back; otherwise the list stays,
		// and the page position saved before the request is restored unless nothing was ever
		// loaded.
		if(DetailsPista || returnToDownloadedTracks)
		{
			panelManager.BringIn("PistaPanel");
			PistasCamera.cullingMask = 1;
			PistasCamera.depth = Camera.main.depth - 1;
			Back();
		}	
		else
		{
			if (pistasAvailable == 0)
			{
				Back();
				return;
			}
			else{
				panelManager.BringIn("PistasMenu");
				
				PistasCamera.depth = Camera.main.depth + 1;

				pagcontrol = prevPagControl;
				curPag = prevPag;
			}
		}
		
		SetCameraCullingPistas();
	}
	

	private void SetCameraCullingPistas()
	{
		// The list camera is shown only while the track list, not a track's details, is on screen.
		if (DetailsPista)
		{
			PistasCamera.enabled = false;
		}
		else
		{
			PistasCamera.enabled = true;
		}
	}
}
