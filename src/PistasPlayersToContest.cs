/*
 * Runs a browser for player-made tracks fetched from a server. It has a list view of four tracks
 * per page and a detail view where one track can be downloaded, deleted, rated or launched.
 * Requests go out through ShareTrackManager. Replies come back through its onChangedState event to
 * MessageSharingTrack, which copies each listed track into the static 40-slot trackinfo cache and
 * redraws the panels. Paging moves curPag through that cache four tracks at a time and asks the
 * server for another 40-track page only when a cache boundary is crossed. Downloaded tracks are
 * remembered through PlayerPrefsX, which stores each array as one separator-joined PlayerPrefs
 * string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class PistasPlayersToContest : MonoBehaviour {


    public UIPanelManager panelManager;
    public GameObject Rated;

    public GameObject confirmation;
    public SpriteText loadingText;
    public Camera PistasCamera;
    public Camera PistaDetalheCam;

    /// <summary>
    /// Panel index, not cache index, of the track in the detail view; adding it to curPag %
    /// trackinfo.Length gives its trackinfo slot.
    /// </summary>
    private int currentpista;

    public SpriteText[] comentarios;
    public UISlider[] estrela;
    public UISlider estrelaAtual;
    public UISlider[] estrelacomment;
    public GameObject[] estrelaRated;
    private int estrelaratedvalue;
    public MeshRenderer[] estrelaRender;
    public bool ratedsend;
    public SpriteText[] trackname;
    public SpriteText[] username;

    /// <summary>
    /// Server ID of the track in the detail view, set by FillPanelDetails. It is the suffix of the
    /// trackInfo_ keys and is sent with download and rate requests.
    /// </summary>
    int TrackAtualID = 0;

    /// <summary>
    /// Static, so a value set before this scene loads is still read by Start. When true, Start
    /// fetches a single track and opens it in the detail view instead of loading the newest list.
    /// </summary>
    public static bool DetailsPista = false;
    public static bool returnToPlayerTracks = false;
    public static bool returnToDownloadedTracks = false;

    /// <summary>
    /// Shared cache of one server page. Its Length (40) is also the page size sent in every list
    /// request, so changing it changes both the cache and the request.
    /// </summary>
    private static CustomTrackInfo[] trackinfo = new CustomTrackInfo[40];
    public static string LIST_TOP_RATED = "TOP_RATED";
    public static string LIST_NEWEST = "NEWEST";

    public GameObject[] pistaPanel;
    public SpriteText createdname;
    public SpriteText bestLap;
    public SpriteText downloaded;
    public SpriteText trackselecionada;
    public SpriteText pistaIDTxt;


    public UIScrollList CommentScroll;
    public GameObject commentmodel;
    public UITextField Comment;
    public SpriteText CommentText;
    public GameObject Download;
    public GameObject Delete;
    public SpriteText FeedBackText;
    public GameObject[] PivoPistas;
    public bool carregaInfoPistas = false;
    public MontaPista[] pistas;
    public GameObject[] pistaLayer;
    public MontaPista pistaAtual;
    public GameObject pivoPistaAtual;
    public bool details = false;
    public static bool detailplayer = false;
    public static bool detailshared = false;
    public ShareTrackManager shareTrackManager;
    /// <summary>
    /// Star count chosen in the rating popup (1 to 5) and sent by RatedOK; estrela1 resets it to 1
    /// whenever Rate opens the popup.
    /// </summary>
    private int ratedserver = 1;
    // pagination
    private int pagcontrol = 0;
    /// <summary>
    /// prevPagControl and prevPag hold the paging state from before the last request, so ErrorOK
    /// can put it back if that request fails.
    /// </summary>
    private int prevPagControl = 0;
    private int totalPag = 0;
    /// <summary>
    /// Number of tracks in the current cache page, taken from the reply's list count. It stays 0
    /// until a reply arrives.
    /// </summary>
    private int pistasAvailable = 0;
    private int prevPag = 0;
    /// <summary>
    /// Index of the first shown track across the whole result set, stepping by pistasPorPag; curPag
    /// % 40 is its slot in trackinfo.
    /// </summary>
    private int curPag = 0;
    /// <summary>
    /// Total track count from the reply, used to decide when the next button disappears.
    /// </summary>
    private int totalPistas = 0;


    private int pistasPorPag = 4;
    public GameObject prev;
    public GameObject next;
    public SpriteText topRatedTxt;
    public SpriteText newestTxt;


    /// <summary>
    /// Best lap per menu panel, copied by FillPistasMenu and formatted later by FillPanelDetails.
    /// </summary>
    private float[] BestLaps = new float[6];

    public bool checkentrada = true;

    // requests
    public bool requestTrack = true;
    /// <summary>
    /// Ordering sent with every page request, so Next and Prev stay in whichever ordering TopRated
    /// or Newest last chose.
    /// </summary>
    private String searchMode = LIST_NEWEST;


    /// <summary>
    /// Subscribes while enabled and unsubscribes in OnDisable, so a disabled or destroyed menu
    /// stops receiving replies through the static event.
    /// </summary>
    private void OnEnable() {
        ShareTrackManager.onChangedState += MessageSharingTrack;
    }


    private void OnDisable() {
        ShareTrackManager.onChangedState -= MessageSharingTrack;
    }


    private void Start() {

        // Every slot must exist before any reply arrives, because MessageSharingTrack only
        // overwrites fields of existing objects.
        for (int i = 0; i < trackinfo.Length; i++) {
            trackinfo[i] = new CustomTrackInfo();
        }
        TrackAtualID = 0;

        if (!DetailsPista) {
            Newest();
            // Reset right after the request so FillPanelDetails and ErrorOK treat the list as
            // empty until MessageSharingTrack fills it.
            pistasAvailable = 0;
           

        } else {
            // Detail entry: the track ID comes from DownloadedTrackLoad. Copying detailplayer into
            // returnToPlayerTracks lets Back return to the player's own track list.
            String serverTrackId = DownloadedTrackLoad.PistaAtualID.ToString();

            shareTrackManager.RequestGetUserTrack(serverTrackId, MainScript.PLATFORM , MainScript.VERSION);
            returnToPlayerTracks = detailplayer;
        }
        // The list camera stays off until SetCameraCullingPistas runs after a reply; prev starts
        // hidden because curPag is 0.
        PistasCamera.enabled = false;
        prev.SetActiveRecursively(false);
        next.SetActiveRecursively(true);


    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (panelManager.CurrentPanel.name == "PistaPanel") {
                // A popup counts as open only when it sits exactly at (0, -100, -106), where the
                // popup-opening methods place it; closing moves it to z -500. Escape closes the
                // confirmation popup before the rating popup, and with neither open it leaves the
                // detail view.
                if (confirmation.transform.localPosition == new Vector3(0f, -100f, -106f)) {
                    ConfirmOK();
                } else {
                    if (Rated.transform.localPosition == new Vector3(0f, -100f, -106f)) {
                        RateCancel();
                    } else {
                        BackDetail();
                    }
                }
            } else if (panelManager.CurrentPanel.name == "PistasMenu") {
                Back();
            }
        }
    }
    /// <summary>
    /// Switches to the top-rated ordering and restarts from server page 0. The old paging state is
    /// saved first so ErrorOK can restore it, and the text colours mark the active ordering.
    /// </summary>
    private void TopRated() {
        searchMode = LIST_TOP_RATED;
        prevPagControl = pagcontrol;
        prevPag = curPag;

        pagcontrol = 0;
        curPag = 0;
        // Arguments in order: page size (40), server page number, ordering, a constant "1",
        // platform and version.
        shareTrackManager.RequestListTrackToContest(trackinfo.Length.ToString(), "0", searchMode, "1", MainScript.PLATFORM, MainScript.VERSION);
        RequestedWarn();

        topRatedTxt.SetColor(Color.green);
        newestTxt.SetColor(Color.white);


    }
    /// <summary>
    /// Sends the download request and shows the success popup at once, without waiting for the
    /// reply. The detail camera mask drops from 513 to 512, removing layer 0 while the popup is up.
    /// </summary>
    private void Downloaded() {
        shareTrackManager.RequestDownloadTrack(TrackAtualID.ToString(), MainScript.PLATFORM, MainScript.VERSION, "0");

        PistaDetalheCam.cullingMask = 512;
        FeedBackText.Text = "DOWNLOAD DONE!";
        confirmation.transform.localPosition = new Vector3(0f, -100f, -106f);

        // Saves the cached entry under trackInfo_<id>. Rate, run and FillPanelDetails test that
        // key to decide whether the track is downloaded.
        PlayerPrefsX.SetStringArray( "trackInfo_" + TrackAtualID.ToString(), trackinfo[(curPag % trackinfo.Length) + currentpista].ToStringArray());
        //agora preciso inserir a pista nos arquivos de pistas baixadas
        String[] pistasDownlArr = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
        // Appends the ID by copying into an array one element longer. It does not check for an
        // existing entry, so a second download lists the ID twice; DeleteTrack removes every copy.
        String[] newPistasDownlArr = new String[pistasDownlArr.Length + 1];
        System.Array.Copy(pistasDownlArr, newPistasDownlArr, pistasDownlArr.Length);
        newPistasDownlArr[pistasDownlArr.Length] = trackinfo[(curPag % trackinfo.Length) + currentpista].TrackID.ToString();
        PlayerPrefsX.SetStringArray("pistaNomes_downloaded", newPistasDownlArr);

        SendStatistics.send("CustomTrack_Download");
    }
    /// <summary>
    /// Same as TopRated but with the newest ordering; Start and BackDetail use it to load the first
    /// page.
    /// </summary>
    private void Newest() {
        searchMode = LIST_NEWEST;
        prevPagControl = pagcontrol;
        prevPag = curPag;

        pagcontrol = 0;
        curPag = 0;
        shareTrackManager.RequestListTrackToContest(trackinfo.Length.ToString(), "0", searchMode, "1", MainScript.PLATFORM, MainScript.VERSION);
        RequestedWarn();

        newestTxt.SetColor(Color.green);
        topRatedTxt.SetColor(Color.white);
    }
    /// <summary>
    /// Rating is allowed only when a trackInfo_&lt;id&gt; record exists. detailplayer only changes
    /// the wording of the refusal.
    /// </summary>
    private void Rate() {
        if (PlayerPrefs.HasKey("trackInfo_" + TrackAtualID.ToString())) {
            PistaDetalheCam.cullingMask = 512;
            Rated.transform.localPosition = new Vector3(0f, -100f, -106f);
            // Opening the popup resets the stars to one lit and ratedserver to 1.
            estrela1();
        } else {
            PistaDetalheCam.cullingMask = 512;
            if (detailplayer) {
                FeedBackText.Text = "CAN'T RATE YOUR OWN TRACK";
            } else {
                FeedBackText.Text = "PLEASE DOWNLOAD THE TRACK FIRST";
            }
            confirmation.transform.localPosition = new Vector3(0f, -100f, -106f);
        }
    }
    /// <summary>
    /// Looks for a local record first under trackInfo_&lt;id&gt;, then under
    /// &lt;TrackName&gt;_trackInfo. The found name goes to TrackEditor.Pistanome before the
    /// PistaPlayer scene loads. If neither key exists, the download prompt is shown instead.
    /// </summary>
    private void run() {
        CustomTrackInfo info = null;
        if (PlayerPrefs.HasKey("trackInfo_" + TrackAtualID)) {
            info = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_" + TrackAtualID));
        } else if (PlayerPrefs.HasKey(trackinfo[(curPag % trackinfo.Length) + currentpista].TrackName + "_trackInfo")) {
            info = new CustomTrackInfo(PlayerPrefsX.GetStringArray(trackinfo[(curPag % trackinfo.Length) + currentpista].TrackName + "_trackInfo"));
        }
        if (info != null) {

            TrackEditor.Pistanome = info.TrackName;
            MainScript.isCustomTrack = true;
            MainScript.isContestTrack = false;
            LoadingScript.LoadNextLevel("PistaPlayer");
        } else {
            PistaDetalheCam.cullingMask = 512;
            FeedBackText.Text = "PLEASE DOWNLOAD THE TRACK FIRST";
            confirmation.transform.localPosition = new Vector3(0f, -100f, -106f);
        }
    }
    private void RatedOK() {
        ratedsend = true;
        PistaDetalheCam.cullingMask = 513;
        Rated.transform.localPosition = new Vector3(0f, -100f, -500f);
        SendStatistics.send("CustomTrack_Rate");
        // A failed or timed-out reply to this request still reaches MessageSharingTrack, which
        // brings in the ERROR panel.
        shareTrackManager.RequestRateTrack(TrackAtualID.ToString(), ratedserver.ToString(), MainScript.PLATFORM, MainScript.VERSION, "0");
    }
    private void RateCancel() {
        PistaDetalheCam.cullingMask = 513;
        Rated.transform.localPosition = new Vector3(0f, -100f, -500f);
    }
    private void Comments() {
        // Rebuilds the scroll list with five copies of commentmodel; nothing here fills in their
        // text.
        CommentScroll.ClearList(true);
        CommentScroll.CreateItem(commentmodel);
        CommentScroll.CreateItem(commentmodel);
        CommentScroll.CreateItem(commentmodel);
        CommentScroll.CreateItem(commentmodel);
        CommentScroll.CreateItem(commentmodel);

    }
    /// <summary>
    /// Each star handler estrelaN lights renderers 1 to N-1 and sets ratedserver to N. Renderer 0
    /// is never changed, so it stands for the first star.
    /// </summary>
    private void estrela1() {
        estrelaRender[1].enabled = false;
        estrelaRender[2].enabled = false;
        estrelaRender[3].enabled = false;
        estrelaRender[4].enabled = false;
        ratedserver = 1;
    }
    private void estrela2() {
        estrelaRender[1].enabled = true;
        estrelaRender[2].enabled = false;
        estrelaRender[3].enabled = false;
        estrelaRender[4].enabled = false;
        ratedserver = 2;
    }
    private void estrela3() {
        estrelaRender[1].enabled = true;
        estrelaRender[2].enabled = true;
        estrelaRender[3].enabled = false;
        estrelaRender[4].enabled = false;
        ratedserver = 3;
    }
    private void estrela4() {
        estrelaRender[1].enabled = true;
        estrelaRender[2].enabled = true;
        estrelaRender[3].enabled = true;
        estrelaRender[4].enabled = false;
        ratedserver = 4;
    }
    private void estrela5() {

        estrelaRender[1].enabled = true;
        estrelaRender[2].enabled = true;
        estrelaRender[3].enabled = true;
        estrelaRender[4].enabled = true;
        ratedserver = 5;
    }
    private void SendComment() {
        print("send comment");
    }
    /// <summary>
    /// Example: curPag 36 becomes 40, and 40 % 40 == 0, so server page pagcontrol+1 is requested
    /// and its reply refills trackinfo from slot 0. By contrast, curPag 8 becomes 12 and the panels
    /// are simply redrawn from the cache.
    /// </summary>
    private void Next() {
        prevPagControl = pagcontrol;
        prevPag = curPag;
        curPag = curPag + pistasPorPag;
        if (((curPag) % (trackinfo.Length)) == 0) {
            pagcontrol = pagcontrol + 1;
            shareTrackManager.RequestListTrackToContest(trackinfo.Length.ToString(), pagcontrol.ToString(), searchMode, "1", MainScript.PLATFORM, MainScript.VERSION);
            RequestedWarn();
        } else {
            FillPistasMenu();
        }
    }
    /// <summary>
    /// Mirror of Next. Example: curPag 40 becomes 36, and 36 % 40 == 36 == 40 - 4, so the previous
    /// server page is requested and its last four slots are shown. FillPistasMenu hides prev at
    /// curPag 0.
    /// </summary>
    private void Prev() {
        prevPagControl = pagcontrol;
        prevPag = curPag;
        curPag = curPag - pistasPorPag;
        if (((curPag) % (trackinfo.Length)) == (trackinfo.Length) - pistasPorPag) {
            pagcontrol = pagcontrol - 1;
            shareTrackManager.RequestListTrackToContest(trackinfo.Length.ToString(), pagcontrol.ToString(), searchMode, "1", MainScript.PLATFORM, MainScript.VERSION);
            RequestedWarn();
        } else {
            FillPistasMenu();
        }
    }

    /// <summary>
    /// UI callbacks, one per panel, each passing its fixed index to FillPanelDetails.
    /// </summary>
    void panel0() {
        FillPanelDetails(0);
    }


    void panel1() {
        FillPanelDetails(1);
    }

    void panel2() {
        FillPanelDetails(2);
    }

    void panel3() {
        FillPanelDetails(3);
    }

    void panel4() {
        FillPanelDetails(4);
    }

    void panel5() {
        FillPanelDetails(5);
    }

    /// <summary>
    /// Copies menu panel idx into the detail view. Stars, design, names and best lap are read from
    /// that panel's fields, so FillPistasMenu must have filled the panel first. The ID and download
    /// count come from trackinfo[curPag % 40 + idx].
    /// </summary>
    void FillPanelDetails(int idx) {
        if (idx < pistasAvailable) {
            currentpista = idx;
            estrelaAtual.Value = estrela[idx].Value;
            pistaAtual.pistaTracado = pistas[idx].pistaTracado;
            pistaAtual.geraPista = true;
            // The start position is picked by half the design string's length. 80 characters give 40
            // (< 50), 200 give 100 (< 150); at 300 or more the previous startPos stays.
            if (pistaAtual.pistaTracado.Length / 2 < 50) {
                pistaAtual.startPos = new Vector3(-31536f, 657.8f, -1617f);
            } else if (pistaAtual.pistaTracado.Length / 2 < 150) {
                pistaAtual.startPos = new Vector3(-31667.63f, 467.4843f, -1268.573f);
            }
            downloaded.Text = trackinfo[(curPag % trackinfo.Length) + idx].TotalDownloads;
            createdname.Text = username[idx].Text;
            trackselecionada.Text = trackname[idx].Text;
            bestLap.Text = HTRUtils.FmtTime(BestLaps[idx]).ToString();
            TrackAtualID = trackinfo[(curPag % trackinfo.Length) + idx].TrackID;
            panelManager.BringIn("PistaPanel");
            pistaIDTxt.Text = "ID " + TrackAtualID;
            // Sets detail mode so later replies, ErrorOK and SetCameraCullingPistas keep the
            // detail view.
            DetailsPista = true;
            PistasCamera.enabled = false;


            PistaDetalheCam.cullingMask = 513;


            // z 0 shows a button and z -600 moves it out. Own tracks show neither button,
            // downloaded tracks show Delete, and all others show Download.
            if (detailplayer) {
                Delete.transform.localPosition = new Vector3(82f, -33f, -600f);
                Download.transform.localPosition = new Vector3(82f, -33f, -600f);
                // Own track: the local record under <TrackName>_trackInfo takes the server best
                // lap when it is lower. For example, local 65.2 and server 63.9 store 63.9.
                CustomTrackInfo info = new CustomTrackInfo(PlayerPrefsX.GetStringArray(trackinfo[(curPag % trackinfo.Length) + idx].TrackName + "_trackInfo"));
                if (info.BestLap > trackinfo[(curPag % trackinfo.Length) + idx].BestLap) {
                    info.BestLap = trackinfo[(curPag % trackinfo.Length) + idx].BestLap;
                    PlayerPrefsX.SetStringArray(info.TrackName + "_trackInfo", info.ToStringArray());
                }
            } else {
                if (PlayerPrefs.HasKey("trackInfo_" + trackinfo[(curPag % trackinfo.Length) + idx].TrackID.ToString())) {
                    Delete.transform.localPosition = new Vector3(82f, -33f, 0f);
                    Download.transform.localPosition = new Vector3(82f, -33f, -600f);
                    // Downloaded track: the same best-lap update, applied to the trackInfo_<id>
                    // record.
                    CustomTrackInfo info = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_" + trackinfo[(curPag % trackinfo.Length) + idx].TrackID.ToString()));
                    if (info.BestLap > trackinfo[(curPag % trackinfo.Length) + idx].BestLap) {
                        info.BestLap = trackinfo[(curPag % trackinfo.Length) + idx].BestLap;
                        PlayerPrefsX.SetStringArray("trackInfo_" + info.TrackID, info.ToStringArray());
                    }
                } else {
                    Delete.transform.localPosition = new Vector3(82f, -33f, -600f);
                    Download.transform.localPosition = new Vector3(82f, -33f, 0f);
                }
            }
        }
    }

    void FillPistasMenu() {

        // Example: with idxOffset 8 and pistasAvailable 10, panels 0 and 1 show slots 8 and 9,
        // while panels 2 and 3 are hidden and their track layers moved far up.
        int idxOffset = curPag % (trackinfo.Length);
       

        for (int i = 0; i < pistasPorPag; i++) {
            
            if ((idxOffset + i) < pistasAvailable) {
                pistaPanel[i].SetActiveRecursively(true);
                // RateAverage is a whole star count; dividing by 5 gives a fraction, e.g. 3 gives
                // 0.6.
                estrela[i].Value = (float)trackinfo[idxOffset + i].RateAverage / 5;
                pistas[i].pistaTracado = trackinfo[idxOffset + i].TrackDesign;
                pistas[i].geraPista = true;
                trackname[i].Text = trackinfo[idxOffset + i].TrackName;
                username[i].Text = trackinfo[idxOffset + i].Username;
                BestLaps[i] = trackinfo[idxOffset + i].BestLap;
            } else {
                pistaLayer[i].transform.position = new Vector3(10f, 10000f, 0f);
                pistaPanel[i].SetActiveRecursively(false);
            }
          
             
        }

        // pagination
        int totalPages = Mathf.CeilToInt((float) totalPistas / pistasPorPag);
        // Example: totalPistas 10 gives totalPages 3, and at curPag 8, 8 / 4 == 2 == totalPages -
        // 1, so next is hidden. With totalPistas 0, totalPages is 0 and next stays visible.
        prev.SetActiveRecursively(curPag != 0);
        next.SetActiveRecursively((curPag / pistasPorPag) != (totalPages - 1));
    }

    void Back() {
        // Picks the scene to return to. It goes to the player's tracks when entered from there and
        // not from downloads, to the main menu when no downloaded-ID list is stored, and otherwise
        // to the downloaded list, clearing that flag.
        String[] downloadN = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
        if (returnToPlayerTracks && !returnToDownloadedTracks) {
            LoadingScript.LoadNextLevel("TrackselectionPlayer");
        } else if (downloadN.Length == 0) {
            LoadingScript.LoadNextLevel("Menu");
        } else { 

            returnToDownloadedTracks = false;
            LoadingScript.LoadNextLevel("TrackselectionDownloaded");
        }



    }


    /// <summary>
    /// Closes the popup and redraws the detail view, so the Download and Delete buttons reflect a
    /// download or delete just made.
    /// </summary>
    private void ConfirmOK() {
        PistaDetalheCam.cullingMask = 513;
        confirmation.transform.localPosition = new Vector3(0f, -100f, -500f);
        FillPanelDetails(currentpista);
    }
    /// <summary>
    /// Removes the local record and every copy of its ID from the downloaded list. The list key is
    /// deleted once it is empty, so Back then finds no downloads and goes to the menu.
    /// </summary>
    private void DeleteTrack() {
        PistaDetalheCam.cullingMask = 512;
        FeedBackText.Text = "DELETED WITH SUCCESS.";
        confirmation.transform.localPosition = new Vector3(0f, -100f, -106f);

        String trackIDdeletada = String.Empty;
        PlayerPrefs.DeleteKey("trackInfo_" + TrackAtualID.ToString());
        trackIDdeletada = TrackAtualID.ToString();
        String[] pistasDownlArr = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
        List<String> newPistasDownlList = new List<string>();
        for (int i = 0; i < pistasDownlArr.Length; i++) {
            if (pistasDownlArr[i] != trackIDdeletada) {
                newPistasDownlList.Add(pistasDownlArr[i]);
            }
        }
        if (newPistasDownlList.Count == 0) {
            PlayerPrefs.DeleteKey("pistaNomes_downloaded");
        } else {
            PlayerPrefsX.SetStringArray("pistaNomes_downloaded", newPistasDownlList.ToArray());
        }
    }


    /// <summary>
    /// Handles every ShareTrackManager state change. A failure or timeout from any request brings
    /// in ERROR, whose OK button runs ErrorOK; only a successful list reply changes data.
    /// </summary>
    public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message) {

        if (state == ServerManager.SMStates.REQUEST) {
        }

        // tratamento para caso message = Timeout ou Falha - mostrar mensagem de erro
        if (state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED || state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT) {
            panelManager.BringIn("ERROR");
        }
        if (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK && message is ListTrackMessageJSON) {

            if (DetailsPista) {
                panelManager.BringIn("PistaPanel");
            } else {
                panelManager.BringIn("PistasMenu");
            }

            // Invoke finds the method by its name, so renaming SetCameraCullingPistas means
            // updating this string.
            Invoke("SetCameraCullingPistas", 0.2f);

            ListTrackMessageJSON msgList = (ListTrackMessageJSON)message;
            int.TryParse(msgList.numPages, out totalPag);
            int.TryParse(msgList.totalTracks, out totalPistas);
            totalPag = totalPistas / pistasPorPag;
            // Slots beyond the reply's count keep older data. pistasAvailable is what stops
            // FillPistasMenu from showing them.
            pistasAvailable = msgList.listTracks.Count;

            // The loop expects no more than 40 tracks, the page size requested. int.Parse throws
            // on a non-numeric ID, rating or version, leaving earlier slots already overwritten.
            for (int i = 0; i < pistasAvailable; i++) {
                TrackInfo track = (TrackInfo)msgList.listTracks[i];
                trackinfo[i].TrackName = track.name;
                trackinfo[i].Username = track.createdBy;
                trackinfo[i].TrackID = int.Parse(track.idUserTrack);
                trackinfo[i].TotalDownloads = track.downloaded;
                trackinfo[i].TrackDesign = track.content;
                trackinfo[i].RateAverage = int.Parse(track.ratingAverage);
                trackinfo[i].TrackVersion = int.Parse(track.trackVersion);
                // Goes through FmtTime and back, so the stored best lap is whatever GetFromFmtTime
                // reads from the formatted text.
                String bestLapStr = HTRUtils.FmtTime(track.bestLap);
                trackinfo[i].BestLap = HTRUtils.GetFromFmtTime(bestLapStr);
                trackinfo[i].IsPlayer = false;
                trackinfo[i].IsShared = true;
                trackinfo[i].IsClosed = true;
            }
            // In detail mode the first entry opens straight away, after FillPistasMenu fills the
            // panel fields it reads.
            if (DetailsPista) {
                FillPistasMenu();
                FillPanelDetails(0);
            } else {
                FillPistasMenu();
            }
        }
        String stateMsg = "SMStates = " + state;
        if (message is ListTrackMessageJSON) {
        } else {
            stateMsg += "; message = " + (message != null ? message.ToString() : string.Empty);
        }
    }

    void BackDetail() {
        // Leaving a detail view opened from another scene clears its flags and either returns to
        // that scene or reloads the newest list. A detail view opened from this menu just returns
        // to the list panel.
        DetailsPista = false;
        if (detailshared || detailplayer) {
            detailplayer = false;
            detailshared = false;
            if (returnToPlayerTracks) {
                Back();
            } else if (returnToDownloadedTracks) {
                Back();
            } else {
                Newest();
            }
        } else {
            panelManager.BringIn("PistasMenu");
            Invoke("SetCameraCullingPistas", 0.2f);
        }
    }

    void RequestedWarn() {
        // Shows LOADING and hides both track views until a reply or an error arrives.
        panelManager.BringIn("LOADING");
        PistaDetalheCam.cullingMask = 512;
        PistasCamera.enabled = false;
    }

    /// <summary>
    /// A failure in detail mode or after entry from downloads leaves via Back, and so does an empty
    /// list. Otherwise the menu comes back with curPag and pagcontrol restored, so they match the
    /// cache still in trackinfo.
    /// </summary>
    void ErrorOK() {
        if (DetailsPista || returnToDownloadedTracks) {
            Back();
        } else {
            if (pistasAvailable == 0) {
                Back();
                return;
            }
            panelManager.BringIn("PistasMenu");
            pagcontrol = prevPagControl;
            curPag = prevPag;
        }

        SetCameraCullingPistas();
    }

    void SetCameraCullingPistas() {
        // Detail mode uses detail camera mask 513 with the list camera off; list mode uses 512
        // with the list camera on.
        if (DetailsPista) {
            PistaDetalheCam.cullingMask = 513;
            PistasCamera.enabled = false;
        } else {
            PistaDetalheCam.cullingMask = 512;
            PistasCamera.enabled = true;
        }
    }


}

///<summary>
/// Extends the class "PlayerPrefs" (http://unity3d.com/support/documentation/ScriptReference/PlayerPrefs.html) to make the following possible:
/// setting/getting Vector3 (Vector3)
/// setting/getting arrays (bool[], int[], float[], String[])
/// as string.</summary>
///


public static class PlayerPrefsX {

    /// <summary>Set a Vector3 value for the preference with the key.</summary>
    public static bool SetVector3(string key, Vector3 vector) {
        // Stored as a three-element float array, so it uses the same format as SetFloatArray.
        return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }
    /// <summary>Get the Vector3 value of the preference with the key.</summary>
    public static Vector3 GetVector3(string key) {
        float[] tempArray = GetFloatArray(key);
        // A missing key gives an empty array, so the result is Vector3.zero.
        if (tempArray.Length < 3) { return Vector3.zero; }
        return new Vector3(tempArray[0], tempArray[1], tempArray[2]);
    }


    /// <summary>Set a Vector3-Array value for the preference with the key.</summary>
    public static bool SetVector3Array(string key, params Vector3[] V3Array) {
        // An empty array writes nothing and returns false, leaving any earlier value under the
        // key; each Set method here does the same.
        if (V3Array.Length == 0) { return false; }
        StringBuilder sbBuffer = new StringBuilder();
        // Each element is written as "(x, y, z)" in full precision with a '.' decimal point, the
        // form parseVector3 reads back.
        for (int i = 0; i < V3Array.Length - 1; i++) { sbBuffer.AppendFormat(CultureInfo.InvariantCulture, "({0:R}, {1:R}, {2:R})", V3Array[i].x, V3Array[i].y, V3Array[i].z).Append("|"); }
        sbBuffer.AppendFormat(CultureInfo.InvariantCulture, "({0:R}, {1:R}, {2:R})", V3Array[V3Array.Length - 1].x, V3Array[V3Array.Length - 1].y, V3Array[V3Array.Length - 1].z);
        // Any exception from PlayerPrefs.SetString is caught and reported as false.
        try { PlayerPrefs.SetString(key, sbBuffer.ToString()); }
        catch (Exception e) { e.ToString(); return false; }
        return true;
    }
    /// <summary>Get the Vector3-Array value of the preference with the key.</summary>
    public static Vector3[] GetVector3Array(string key) {
        if (PlayerPrefs.HasKey(key)) {
            // Splits on '|'. Each piece must be a parenthesised triple, because parseVector3
            // strips its first and last characters.
            string[] sArray = PlayerPrefs.GetString(key).Split("|"[0]);
            Vector3[] result = new Vector3[sArray.Length];
            for (int i = 0; i < sArray.Length; i++) { result[i] = parseVector3(sArray[i]); }
            return result;
        }
        return new Vector3[0];
    }


    /// <summary>Set a boolean-array value for the preference with the key.</summary>
    public static bool SetBoolArray(string key, params Boolean[] boolArray) {
        if (boolArray.Length == 0) { return false; }
        StringBuilder sbBuffer = new StringBuilder();
        // bool.ToString writes True or False, which Convert.ToBoolean reads back.
        for (int i = 0; i < boolArray.Length - 1; i++) { sbBuffer.Append(boolArray[i]).Append("|"); }
        sbBuffer.Append(boolArray[boolArray.Length - 1]);
        try { PlayerPrefs.SetString(key, sbBuffer.ToString()); }
        catch (Exception e) { e.ToString(); return false; }
        return true;
    }
    /// <summary>Get the boolean-array value of the preference with the key.</summary>
    public static bool[] GetBoolArray(string key) {
        if (PlayerPrefs.HasKey(key)) {
            string[] sArray = PlayerPrefs.GetString(key).Split("|"[0]);
            bool[] result = new bool[sArray.Length];
            for (int i = 0; i < sArray.Length; i++)
                result[i] = Convert.ToBoolean(sArray[i]);
            return result;
        }
        return new bool[0];
    }
    /// <summary>Get a boolean-array with a default value if the preference with the key doesn't exist.</summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize) {
        if (PlayerPrefs.HasKey(key)) {
            return GetBoolArray(key);
        }
        bool[] defaultArray = new bool[defaultSize];
        for (int i = 0; i < defaultSize; i++) {
            defaultArray[i] = defaultValue;
        }
        return defaultArray;
    }


    /// <summary>Set a int-array value for the preference with the key.</summary>
    public static bool SetIntArray(string key, params int[] intArray) {
        if (intArray.Length == 0) { return false; }
        StringBuilder sbBuffer = new StringBuilder();
        // Written with the current culture and parsed with Convert.ToInt32, which also uses it.
        for (int i = 0; i < intArray.Length - 1; i++) { sbBuffer.Append(intArray[i]).Append("|"); }
        sbBuffer.Append(intArray[intArray.Length - 1]);
        try { PlayerPrefs.SetString(key, sbBuffer.ToString()); }
        catch (Exception e) { e.ToString(); return false; }
        return true;
    }
    /// <summary>Get the int-array value of the preference with the key.</summary>
    public static int[] GetIntArray(string key) {
        if (PlayerPrefs.HasKey(key)) {
            string[] sArray = PlayerPrefs.GetString(key).Split("|"[0]);
            int[] result = new int[sArray.Length];
            for (int i = 0; i < sArray.Length; i++)
                result[i] = Convert.ToInt32(sArray[i]);
            return result;
        }
        return new int[0];
    }
    /// <summary>Get the int-array value from string.</summary>
    public static int[] ConvertStringtoIntArray(string pipes) {
        // Parses a '|'-joined string not read from PlayerPrefs. An empty string gives one empty
        // piece, and Convert.ToInt32 throws on it.
        string[] sArray = pipes.Split("|"[0]);
        int[] result = new int[sArray.Length];
        for (int i = 0; i < sArray.Length; i++)
            result[i] = Convert.ToInt32(sArray[i]);
        return result;
    }
    /// <summary>Get a int-array with a default value if the preference with the key doesn't exist.</summary>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize) {
        if (PlayerPrefs.HasKey(key)) {
            return GetIntArray(key);
        }
        int[] defaultArray = new int[defaultSize];
        for (int i = 0; i < defaultSize; i++) {
            defaultArray[i] = defaultValue;
        }
        return defaultArray;
    }


    /// <summary>Set a float-array value for the preference with the key.</summary>
    public static bool SetFloatArray(string key, params float[] floatArray) {
        if (floatArray.Length == 0) { return false; }
        StringBuilder sbBuffer = new StringBuilder();
        // Append and Convert.ToSingle both use the current culture, so values round-trip only
        // under the same culture. For example, 1.5 is written as 1,5 under a comma-decimal
        // culture.
        for (int i = 0; i < floatArray.Length - 1; i++) { sbBuffer.Append(floatArray[i]).Append("|"); }
        sbBuffer.Append(floatArray[floatArray.Length - 1]);
        try { PlayerPrefs.SetString(key, sbBuffer.ToString()); }
        catch (Exception e) { e.ToString(); return false; }
        return true;
    }
    /// <summary>Get the float-array value of the preference with the key.</summary>
    public static float[] GetFloatArray(string key) {
        if (PlayerPrefs.HasKey(key)) {
            string[] sArray = PlayerPrefs.GetString(key).Split("|"[0]);
            float[] result = new float[sArray.Length];
            for (int i = 0; i < sArray.Length; i++)
                result[i] = Convert.ToSingle(sArray[i]);
            return result;
        }
        return new float[0];
    }
    /// <summary>Get a float-array with a default value if the preference with the key doesn't exist.</summary>
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize) {
        if (PlayerPrefs.HasKey(key)) {
            return GetFloatArray(key);
        }
        float[] defaultArray = new float[defaultSize];
        for (int i = 0; i < defaultSize; i++) {
            defaultArray[i] = defaultValue;
        }
        return defaultArray;
    }


    /// <summary>Set a string-array value for the preference with the key.</summary>
    public static bool SetStringArray(string key, Char separator, params String[] stringArray) {
        if (stringArray.Length == 0) { return false; }
        // An element that contains the separator reads back as several elements.
        try { PlayerPrefs.SetString(key, String.Join(separator.ToString(), stringArray)); }
        catch (Exception e) { e.ToString(); return false; }
        return true;
    }
    /// <summary>Set a string-array value for the preference with the key. The '\n' char is used as separator.</summary>
    public static bool SetStringArray(string key, params String[] stringArray) {
        // Uses a newline separator, the form the menu uses for its trackInfo_ and
        // pistaNomes_downloaded keys.
        if (!SetStringArray(key, "\n"[0], stringArray)) { return false; }
        return true;
    }
    /// <summary>Get the string-Array value of the preference with the key.</summary>
    public static string[] GetStringArray(string key, Char separator) {
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetString(key).Split(separator);
        }
        return new string[0];
    }
    /// <summary>Get the string-Array value of the preference with the key. '\n' is expected as separator.</summary>
    public static string[] GetStringArray(string key) {
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetString(key).Split("\n"[0]);
        }
        return new string[0];
    }
    /// <summary>Get a string-array with a default value if the preference with the key doesn't exist.</summary>
    public static string[] GetStringArray(string key, Char separator, string defaultValue, int defaultSize) {
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetString(key).Split(separator);
        } else {
            // With defaultSize 0, as the menu calls it, a missing key yields an empty array.
            string[] defaultArray = new string[defaultSize];
            for (int i = 0; i < defaultSize; i++) {
                defaultArray[i] = defaultValue;
            }
            return defaultArray;
        }
    }
    /// <summary>Get a string-array with a default value if the preference with the key doesn't exist.</summary>
    public static string[] GetStringArray(string key, string defaultValue, int defaultSize) {
        return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
    }

    // Supporting functions
    static Vector3 parseVector3(string sourceString) {
        // Drops the first and last characters, the parentheses SetVector3Array writes, then splits
        // on commas; float.Parse accepts the space after each comma.
        string tmp = sourceString.Substring(1, sourceString.Length - 2);
        Vector3 result;
        string[] temp = tmp.Split(","[0]);
        result.x = float.Parse(temp[0], CultureInfo.InvariantCulture);
        result.y = float.Parse(temp[1], CultureInfo.InvariantCulture);
        result.z = float.Parse(temp[2], CultureInfo.InvariantCulture);
        return result;
    }
}
