/*
 * Runs a contest track browser: it asks a share-track service for pages of qualifying tracks,
 * copies each reply into a shared buffer of track records, shows them four per screen and opens a
 * detail view for one. Start, Refresh, Qualifiers, Next and Prev send list requests, and replies
 * come back through MessageSharingTrack, which is subscribed only while the component is enabled.
 * That handler fills the buffer, may shuffle its first slots, then shows either the list or the
 * winning track. The detail view reads the same buffer by index to download, delete, rate or run a
 * track, keeping local copies in PlayerPrefs under keys built from the track id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ContestPistasPlayers : MonoBehaviour
{

    public UIPanelManager panelManager;
    public GameObject Rated;
    public GameObject confirmation;
    public SpriteText loadingText;
    public Camera PistasCamera;
    public Camera PistaDetalheCam;
    /// <summary>
    /// Buffer index of the track in the detail view; FillPanelDetails sets it and Downloaded, run
    /// and ConfirmOK reuse it.
    /// </summary>
    private int currentpista = 0;
    /// <summary>
    /// Star count sent by RatedOK, from 1 to 5; each estrela method sets it and Rate resets it to 1
    /// through estrela1.
    /// </summary>
    private int ratedserver = 1;
    public SpriteText[] comentarios;
    public UISlider[] estrela;
    public UISlider estrelaAtual;
    public UISlider[] estrelacomment;
    public GameObject[] estrelaRated;
    private int estrelaratedvalue;
    public MeshRenderer[] estrelaRender;
    public bool ratedsend = false;
    public SpriteText[] trackname;
    public SpriteText[] username;
    /// <summary>
    /// Server id of the detail track; it builds the "trackInfo_" PlayerPrefs key and is sent with
    /// download and rate requests.
    /// </summary>
    private int TrackAtualID = 0;
    public GameObject[] pistaPanel;
    public SpriteText createdname;
    public SpriteText bestLap;
    public SpriteText downloaded;
    public SpriteText country;
    public SpriteText trackselecionada;
    public UIScrollList CommentScroll;
    public UITextField Comment;
    public SpriteText CommentText;
    public GameObject Download;
    public GameObject Delete;
    public SpriteText FeedBackText;
    public GameObject[] PivoPistas;
    private float[] BestLaps = new float[6];
    public bool checkentrada = true;
    public bool requestTrack = true;
    public bool carregaInfoPistas = false;
    /// <summary>
    /// Tracks per screen; with the 12-slot buffer, one server page holds three screens.
    /// </summary>
    private int pistasPorPag = 4;
    public MontaPista[] pistas;
    public GameObject[] pistaLayer;
    public MontaPista pistaAtual;
    public GameObject pivoPistaAtual;
    public bool details = false;
    public static bool DetailsPista = false;
    public static bool detailplayer = false;
    public static bool detailshared = false;

    public static bool returnToPlayerTracks = false;
    public static bool returnToDownloadedTracks = false;
    /// <summary>
    /// Static buffer of 12 entries, three screens of four, shared by all instances. Its length is also
    /// the page size requested from the server, so a reply with more tracks than this would index past
    /// its end.
    /// </summary>
    private static CustomTrackInfo[] trackinfo = new CustomTrackInfo[12];
    /// <summary>
    /// Buffer index of the entry flagged as winner in the last reply, or -1 if none;
    /// RandomTrackInfo keeps it on the same entry through its swaps.
    /// </summary>
    int indexWinner = -1;
    public static bool isShowWinner = false;

    public ShareTrackManager shareTrackManager;
    /// <summary>
    /// Number of the server page now in the buffer, sent as the page argument of list requests.
    /// </summary>
    int pagcontrol;
    /// <summary>
    /// With prevPag, the position before the last page change, restored by ErrorOK when a request
    /// fails.
    /// </summary>
    int prevPagControl;
    int totalPag;
    /// <summary>
    /// Entries filled by the last reply; buffer slots from this index on hold older data and are
    /// never shown.
    /// </summary>
    int pistasAvailable;
    int prevPag;
    /// <summary>
    /// Index of the first track on the current screen, counted across all server pages; it moves in
    /// steps of pistasPorPag.
    /// </summary>
    int curPag;
    /// <summary>
    /// Total track count reported by the server; FillPistasMenu uses it to hide the next button on
    /// the last screen.
    /// </summary>
    int totalPistas;

    public GameObject prev;
    public GameObject next;

    public SpriteText winnerTxt;
    public SpriteText qualifiersTxt;
    public UIButton btnQualifiers;
    public UIButton btnBack;
    public UIButton labelAwards;
    
    /// <summary>
    /// True until the list has been shown once; while true, leaving the detail view exits to the
    /// main menu instead of returning to the list.
    /// </summary>
    bool isFirstAccess;
    private void OnEnable()
    {
        // The event is static, so OnDisable removes this handler again to stop replies reaching a
        // disabled component.
        ShareTrackManager.onChangedState += MessageSharingTrack;
    }

    private void OnDisable()
    {
        ShareTrackManager.onChangedState -= MessageSharingTrack;
    }

    // Use this for initialization
    void Start()
    {
        isFirstAccess = true;
        // The buffer is static, so each start replaces its entries with fresh defaults;
        // MessageSharingTrack writes into these objects and needs them to exist before the first
        // reply.
        for (int i = 0; i < trackinfo.Length; i++)
        {
            trackinfo[i] = new CustomTrackInfo();
        }
        TrackAtualID = 0;
        pistasAvailable = 0;
        PistasCamera.enabled = false;
        prev.SetActiveRecursively(false);
        next.SetActiveRecursively(true);
        Refresh();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes whichever popup is open, found by comparing its exact shown position,
            // or else leaves the current view; a change to that shown position must be matched
            // here.
            if (panelManager.CurrentPanel.name == "PistaPanel")
            {
                if (confirmation.transform.localPosition == new Vector3(0f, -100f, -106f))
                {
                    ConfirmOK();
                }
                else if (Rated.transform.localPosition == new Vector3(0f, -100f, -106f))
                {
                    RateCancel();
                }
                else
                {
                    BackDetail();
                }
            }
            else if (panelManager.CurrentPanel.name == "PistasMenu")
            {
                Back();
            }

        }

    }

    void Winner()
    {
        // Shows the detail of the last reply's winner over a redrawn list.
        qualifiersTxt.SetColor(Color.white);

        panelManager.BringIn("PistaPanel");
        FillPistasMenu();

        FillPanelDetails(indexWinner);
    }

    void Downloaded()
    {

        // After requesting the download, the buffer entry is stored under its id key and the id is
        // appended to the downloaded list; Rate, run and FillPanelDetails look for that stored
        // entry.
        shareTrackManager.RequestDownloadTrack(TrackAtualID.ToString(), MainScript.PLATFORM, MainScript.VERSION, "1");            

        PistaDetalheCam.cullingMask = 512;
        FeedBackText.Text = "DOWNLOAD DONE!";
        confirmation.transform.localPosition = new Vector3(0f, -100f, -106f);

        PlayerPrefsX.SetStringArray("trackInfo_" + TrackAtualID.ToString(), trackinfo[currentpista].ToStringArray());

        string[] pistasDownlArr = PlayerPrefsX.GetStringArray("pistaNomes_downloaded");
        // The list grows by one through a copy; the id is appended even if it is already there.
        var newPistasDownlArr = new string[pistasDownlArr.Length + 1];
        Array.Copy(pistasDownlArr, newPistasDownlArr, pistasDownlArr.Length);
        newPistasDownlArr[pistasDownlArr.Length] = trackinfo[currentpista].TrackID.ToString();
        PlayerPrefsX.SetStringArray("pistaNomes_downloaded", newPistasDownlArr);
        SendStatistics.send("CustomTrack_Download");
    }

    void Qualifiers()
    {
        // Saves the paging position for ErrorOK, returns to the first screen of the first server
        // page and requests it again.
        prevPagControl = pagcontrol;
        prevPag = curPag;
        pagcontrol = 0;
        curPag = 0;
        isShowWinner = false;

        Refresh();
    }

    void Refresh()
    {
        qualifiersTxt.SetColor(Color.green);
        winnerTxt.SetColor(Color.white);

        // Asks the server for the first page of up to trackinfo.Length tracks.
        shareTrackManager.RequestListTrackQualifiers(trackinfo.Length.ToString(), "0", MainScript.PLATFORM, MainScript.VERSION);

        // Shows the loading panel until the reply's handler replaces it.
        RequestedWarn();
    }

    void Rate()
    {
        // Rating needs a copy stored under the id key, which Downloaded writes; without one, the
        // message shown depends on detailplayer.
        if (PlayerPrefs.HasKey("trackInfo_" + TrackAtualID.ToString()))
        {
            PistaDetalheCam.cullingMask = 512;
            Rated.transform.localPosition = new Vector3(0f, -100f, -106f);
            // Each opening of the rating popup starts at one star.
            estrela1();
        }
        else
        {
            PistaDetalheCam.cullingMask = 512;
            if (detailplayer)
                FeedBackText.Text = "CAN'T RATE YOUR OWN TRACK";
            else
                FeedBackText.Text = "PLEASE DOWNLOAD THE TRACK FIRST";

            confirmation.transform.localPosition = new Vector3(0f, -100f, -106f);
        }
    }

    void run()
    {
        CustomTrackInfo info = null;
        // Looks first for a copy under the id key, then for one stored under the track name; the
        // level loads only when one is found.
        if (PlayerPrefs.HasKey("trackInfo_" + TrackAtualID))
        {
            info = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_" + TrackAtualID));
        }
        else if (PlayerPrefs.HasKey(trackinfo[currentpista].TrackName + "_trackInfo"))
            info = new CustomTrackInfo(PlayerPrefsX.GetStringArray(trackinfo[currentpista].TrackName + "_trackInfo"));

        if (info != null)
        {
            TrackEditor.Pistanome = info.TrackName;
            MainScript.isCustomTrack = true;
            MainScript.isContestTrack = true;
            LoadingScript.LoadNextLevel("PistaPlayer");
        }
        else
        {
            PistaDetalheCam.cullingMask = 512;
            FeedBackText.Text = "PLEASE DOWNLOAD THE TRACK FIRST";
            confirmation.transform.localPosition = new Vector3(0f, -100f, -106f);
        }
    }


    void RatedOK()
    {
        // Restores the detail camera mask and hides the popup before sending ratedserver.
        ratedsend = true;
        PistaDetalheCam.cullingMask = 513;
        Rated.transform.localPosition = new Vector3(0f, -100f, -500f);

        SendStatistics.send("CustomTrack_Rate");
        shareTrackManager.RequestRateTrack(TrackAtualID.ToString(), ratedserver.ToString(), MainScript.PLATFORM, MainScript.VERSION, "1");
    }

    void RateCancel()
    {
        PistaDetalheCam.cullingMask = 513;
        Rated.transform.localPosition = new Vector3(0f, -100f, -500f);
    }

    void Comments()
    {
        CommentScroll.ClearList(true);
    }

    void estrela1()
    {
        // Renderer 0 is never changed here; estrelaN enables renderers 1 to N-1 and disables the
        // rest, then sets ratedserver to N.
        estrelaRender[1].enabled = false;
        estrelaRender[2].enabled = false;
        estrelaRender[3].enabled = false;
        estrelaRender[4].enabled = false;
        ratedserver = 1;
    }

    void estrela2()
    {
        estrelaRender[1].enabled = true;
        estrelaRender[2].enabled = false;
        estrelaRender[3].enabled = false;
        estrelaRender[4].enabled = false;
        ratedserver = 2;
    }

    void estrela3()
    {
        estrelaRender[1].enabled = true;
        estrelaRender[2].enabled = true;
        estrelaRender[3].enabled = false;
        estrelaRender[4].enabled = false;
        ratedserver = 3;
    }

    void estrela4()
    {
        estrelaRender[1].enabled = true;
        estrelaRender[2].enabled = true;
        estrelaRender[3].enabled = true;
        estrelaRender[4].enabled = false;
        ratedserver = 4;
    }

    void estrela5()
    {
        estrelaRender[1].enabled = true;
        estrelaRender[2].enabled = true;
        estrelaRender[3].enabled = true;
        estrelaRender[4].enabled = true;
        ratedserver = 5;
    }

    void SendComment()
    {

    }

    void Next()
    {
        // The old position is saved first so ErrorOK can restore it if the request fails.
        prevPagControl = pagcontrol;
        prevPag = curPag;

        // From curPag 8 the step gives 12, which is 0 modulo 12, so page pagcontrol + 1 is
        // requested; from 4 it gives 8 and only the screen is redrawn.
        curPag += pistasPorPag;
        // Past the loaded page the next one is requested; its reply fills the list.
        if (curPag % trackinfo.Length == 0)
        {
            pagcontrol += 1;
            shareTrackManager.RequestListTrackQualifiers(trackinfo.Length.ToString(), pagcontrol.ToString(), MainScript.PLATFORM, MainScript.VERSION);
            RequestedWarn();
        }
        else
            FillPistasMenu();
    }
    void Prev()
    {
        prevPagControl = pagcontrol;
        prevPag = curPag;

        curPag -= pistasPorPag;
        // Stepping back from a page's first screen lands on the previous page's last: from 12 the
        // step gives 8, and 8 % 12 equals 12 - 4, so the previous page is requested and its reply
        // is drawn from slot 8. FillPistasMenu hides prev at curPag 0.
        if (curPag % trackinfo.Length == trackinfo.Length - pistasPorPag)
        {
            pagcontrol -= 1;
            shareTrackManager.RequestListTrackQualifiers(trackinfo.Length.ToString(), pagcontrol.ToString(), MainScript.PLATFORM, MainScript.VERSION);
            RequestedWarn();
        }
        else
            FillPistasMenu();
    }

    void panel0()
    {
        // Screen slot n maps to buffer index curPag % 12 + n; FillPanelDetails ignores indexes at
        // or past pistasAvailable.
        FillPanelDetails(curPag % trackinfo.Length);
    }

    void panel1()
    {
        FillPanelDetails(curPag % trackinfo.Length + 1);
    }

    void panel2()
    {
        FillPanelDetails(curPag % trackinfo.Length + 2);
    }

    void panel3()
    {
        FillPanelDetails(curPag % trackinfo.Length + 3);
    }

    void panel4()
    {
        FillPanelDetails(curPag % trackinfo.Length + 4);
    }

    void panel5()
    {
        FillPanelDetails(curPag % trackinfo.Length + 5);
    }

    void FillPanelDetails(int idx)
    {
        if (!isFirstAccess)
            btnQualifiers.gameObject.SetActiveRecursively(false);
        // Indexes past the last reply's entries do nothing, leaving the current view as it is.
        if (idx < pistasAvailable)
        {

            currentpista = idx;
            // Ratings are whole numbers out of five and the slider takes a fraction, so 3 becomes
            // 0.6.
            estrelaAtual.Value = trackinfo[idx].RateAverage/5f;
            pistaAtual.pistaTracado = trackinfo[idx].TrackDesign;
            pistaAtual.geraPista = true;

            // The start position follows half the design string's length: 80 characters give 40,
            // below 50, the first position; 200 give 100, the second; 300 or more keep the
            // previous start position.
            if (pistaAtual.pistaTracado.Length / 2 < 50)
            {
                pistaAtual.startPos = new Vector3(-31536f, 657.8f, -1617f);
            }
            else if (pistaAtual.pistaTracado.Length / 2 < 150)
            {
                pistaAtual.startPos = new Vector3(-31667.63f, 467.4843f, -1268.573f);
            }



            downloaded.Text = trackinfo[idx].TotalDownloads;
            createdname.Text = trackinfo[idx].Username;
            trackselecionada.Text = trackinfo[idx].TrackName;
            bestLap.Text = HTRUtils.FmtTime(trackinfo[idx].BestLap).ToString();
            country.Text = trackinfo[idx].GetPlayerCountryFormatado();
            // Later download, rate, delete and run calls use this id.
            TrackAtualID = trackinfo[idx].TrackID;

            if (trackinfo[idx].TrackWinner == 1)
            {
                labelAwards.gameObject.SetActiveRecursively(true);
            }
            else
            {
                labelAwards.gameObject.SetActiveRecursively(false);
            }


            panelManager.BringIn("PistaPanel");
            DetailsPista = true;
            PistasCamera.enabled = false;
            PistaDetalheCam.cullingMask = 513;

            // Own tracks get neither button; a track stored under its id key gets Delete, any
            // other gets Download, placing the applicable button at z 0 and the other at z -600.
            if (detailplayer)
            {
                Delete.transform.localPosition = new Vector3(82f, -33f, -600f);
                Download.transform.localPosition = new Vector3(82f, -33f, -600f);

                CustomTrackInfo info = new CustomTrackInfo(PlayerPrefsX.GetStringArray(trackinfo[idx].TrackName + "_trackInfo"));
                // In both stored cases a local best lap slower than the server's is replaced by
                // the server value and the stored copy is rewritten.
                if (info.BestLap > trackinfo[idx].BestLap)
                {
                    info.BestLap = trackinfo[idx].BestLap;
                    PlayerPrefsX.SetStringArray(info.TrackName + "_trackInfo", info.ToStringArray());
                }
            }
            else if (PlayerPrefs.HasKey("trackInfo_" + trackinfo[idx].TrackID.ToString()))
            {
                Delete.transform.localPosition = new Vector3(82f, -33f, 0f);
                Download.transform.localPosition = new Vector3(82f, -33f, -600f);

                CustomTrackInfo info = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_" + trackinfo[idx].TrackID.ToString()));
                if (info.BestLap > trackinfo[idx].BestLap)
                {
                    info.BestLap = trackinfo[idx].BestLap;
                    PlayerPrefsX.SetStringArray("trackInfo_" + info.TrackID, info.ToStringArray());
                }
            }
            else
            {
                Delete.transform.localPosition = new Vector3(82f, -33f, -600f);
                Download.transform.localPosition = new Vector3(82f, -33f, 0f);
            }
        }

    }

    void FillPistasMenu()
    {
        // The modulo gives the start index inside the loaded page. With 12 slots, curPag 12 starts
        // at index 0 of the second page.
        int idxOffset = curPag % trackinfo.Length;
        // Each of the four slots shows an entry or, past pistasAvailable, is moved far away and
        // deactivated; an entry flagged as winner gets the same treatment, so the winner never
        // shows in the list.
        for (int i = 0; i < pistasPorPag; i++)
        {
            if (idxOffset + i < pistasAvailable)
            {
                pistaPanel[i].SetActiveRecursively(true);
                estrela[i].Value = trackinfo[idxOffset + i].RateAverage/5f;
                pistas[i].pistaTracado = trackinfo[idxOffset + i].TrackDesign;
                trackname[i].Text = trackinfo[idxOffset + i].TrackName;
                username[i].Text = trackinfo[idxOffset + i].Username;
                BestLaps[i] = trackinfo[idxOffset + i].BestLap;

                if (trackinfo[idxOffset + i].TrackWinner == 1)
                {
                    pistaLayer[i].transform.position = new Vector3(10f, 10000f, 0f);
                    pistaPanel[i].SetActiveRecursively(false);
                }
                else
                {
                    // Only shown tracks get their preview built.
                    pistas[i].geraPista = true;
                }
            }
            else
            {
                pistaLayer[i].transform.position = new Vector3(10f, 10000f, 0f);
                pistaPanel[i].SetActiveRecursively(false);
            }
        }

        // With 10 tracks totalPags is 3, so next is hidden when curPag is 8, as 8 / 4 equals 2.
        int totalPags = Mathf.CeilToInt((float)totalPistas / pistasPorPag);

        prev.SetActiveRecursively(curPag != 0);
        next.SetActiveRecursively(curPag / pistasPorPag != totalPags - 1);


    }

    void Back()
    {
        // Leaves the whole browser by loading the main menu level.
        LoadingScript.LoadNextLevel("Menu");
    }


    void ConfirmOK()
    {
        // Closes the message popup and redraws the detail, so the buttons reflect a download or
        // delete just done.
        PistaDetalheCam.cullingMask = 513;
        confirmation.transform.localPosition = new Vector3(0f, -100f, -500f);
        FillPanelDetails(currentpista);
    }

    void DeleteTrack()
    {
        // Removes the copy under the id key and every occurrence of the id from the downloaded
        // list; an emptied list is deleted rather than saved empty.
        PistaDetalheCam.cullingMask = 512;
        FeedBackText.Text = "DELETED WITH SUCCESS.";
        confirmation.transform.localPosition = new Vector3(0f, -100f, -106f);


        string trackIDdeletada = string.Empty;

        PlayerPrefs.DeleteKey("trackInfo_" + TrackAtualID.ToString());
        trackIDdeletada = TrackAtualID.ToString();

        string[] pistasDownlArr = PlayerPrefsX.GetStringArray("pistaNomes_downloaded");
        List<string> pistaNomesList = new List<string>();
        for (int i = 0; i < pistasDownlArr.Length; i++)
        {
            if (pistasDownlArr[i] != trackIDdeletada)
            {
                pistaNomesList.Add(pistasDownlArr[i]);
            }
        }

        if (pistaNomesList.Count == 0)
        {
            PlayerPrefs.DeleteKey("pistaNomes_downloaded");
        }
        else
        {
            PlayerPrefsX.SetStringArray("pistaNomes_downloaded", pistaNomesList.ToArray());
        }
    }

    /**
     * Used when we want to fill the track info to display in the UI.
     **/
    public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message)
    {
        if (state == ServerManager.SMStates.REQUEST)
        {

        }
        else if (state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED || state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT)
        {      
            // Any failed or timed-out call shows the error panel.
            panelManager.BringIn("ERROR");          
        }
        else if (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK && message is ListTrackMessageJSON)
        {

            Invoke("SetCameraCullingPistas", 0.2f);

            ListTrackMessageJSON retMessage = ((ListTrackMessageJSON)message);

            // totalPag is parsed, then replaced by totalPistas / 4 in whole numbers, so 10 tracks
            // give 2.
            int.TryParse(retMessage.numPages, out totalPag);
            int.TryParse(retMessage.totalTracks, out totalPistas);

            totalPag = totalPistas / pistasPorPag;
            // The objects in the buffer are overwritten in place; a non-numeric id, rating,
            // version or winner field makes int.Parse throw partway through.
            pistasAvailable = retMessage.listTracks.Count;
            indexWinner = -1;

            for (int i = 0; i < pistasAvailable; i++)
            {
                TrackInfo trackInfo = (TrackInfo)retMessage.listTracks[i];

                trackinfo[i].TrackName = trackInfo.name;
                trackinfo[i].Username = trackInfo.createdBy;
                trackinfo[i].TrackID = int.Parse(trackInfo.idUserTrack);
                trackinfo[i].TotalDownloads = trackInfo.downloaded;
                trackinfo[i].TrackDesign = trackInfo.content;
                trackinfo[i].RateAverage = int.Parse(trackInfo.ratingAverage);
                trackinfo[i].TrackVersion = int.Parse(trackInfo.trackVersion);
                trackinfo[i].PlayerCountry = trackInfo.country;
                trackinfo[i].TrackWinner = int.Parse(trackInfo.trackWinner);

                if (trackinfo[i].TrackWinner == 1)
                {
                    // If several entries are flagged, the last one is kept.
                    indexWinner = i;
                }


                string bestLapStr = HTRUtils.FmtTime(trackInfo.bestLap);
                trackinfo[i].BestLap = HTRUtils.GetFromFmtTime(bestLapStr);
                // Every entry from this reply is marked shared, closed and part of a contest.
                trackinfo[i].IsPlayer = false;
                trackinfo[i].IsShared = true;
                trackinfo[i].IsClosed = true;
                trackinfo[i].TrackContest = 1;
            }

            // Shuffling needs at least four entries, more than pistasPorPag - 1 = 3.
            if (pistasAvailable > pistasPorPag - 1)
            {
                RandomTrackInfo();
            }

            // With a winner and isShowWinner set, the detail opens on the winner; otherwise the
            // list is shown and isFirstAccess ends.
            if (indexWinner >= 0 && isShowWinner)
            {
                panelManager.BringIn("PistaPanel");
                FillPistasMenu();

                FillPanelDetails(indexWinner);
            }
            else
            {
                isFirstAccess = false;
                panelManager.BringIn("PistasMenu");

                FillPistasMenu();
                Invoke("SetCameraCullingPistas", 0.2f);
            }

        }
    }

    void BackDetail()
    {
        DetailsPista = false;
        // Until the list has been shown once there is nothing to return to, so the scene is left.
        if (isFirstAccess)
            Back();
        else
        {
            qualifiersTxt.SetColor(Color.green);
            panelManager.BringIn("PistasMenu");
            Invoke("SetCameraCullingPistas", 0.2f);
        }
    }

    void QualifiersList()
    {
        // Clearing isFirstAccess first makes BackDetail open the list instead of leaving the
        // scene.
        isFirstAccess = false;
        BackDetail();        
    }

    private void RequestedWarn()
    {
        // The list camera stays off until SetCameraCullingPistas runs after the reply.
        panelManager.BringIn("LOADING");
        PistaDetalheCam.cullingMask = 512;
        PistasCamera.enabled = false;        
    }

    void ErrorOK()
    {
        // From the detail view, or when returning to downloaded tracks, the scene is left; from
        // the list, an empty buffer also leaves, otherwise the buffer still holds the previous
        // page and the paging values saved before the failed request are restored.
        if (DetailsPista || returnToDownloadedTracks)
        {
            Back();
        }
        else
        {
            if (pistasAvailable == 0)
            {                
                Back();
                return;
            }
            else
            {
                panelManager.BringIn("PistasMenu");
                pagcontrol = prevPagControl;
                curPag = prevPag;
            }
        }
        SetCameraCullingPistas();
    }

    // if we are on the PistasAwardsPanel or the PistasMenu panel, call this function after a delayed call to ensure
    // that we are on the right panel. This is necessary because the "SetCameraCulling" method needs the cameras
    // from that panel to be visible.
    void SetCameraCullingPistas()
    {
        if (DetailsPista)
        {
            PistaDetalheCam.cullingMask = 513;
            PistasCamera.enabled = false;
        }
        else
        {
            PistaDetalheCam.cullingMask = 512;
            PistasCamera.enabled = true;
        }
    }

    /**
     * Randomizes the trackinfo array.
     **/
    void RandomTrackInfo()
    {
        // Only the first pistasPorPag - 1 slots are shuffled, and only when more tracks are loaded.
        // Each receives an entry whose id was not among the original first three.
        int trackInfoCount = pistasPorPag - 1;
        // Ids, not slots, are remembered, because the swaps below move entries between slots.
        int[] trackIDS = new int[trackInfoCount];
        for (int i = 0; i < trackInfoCount; i++)
        {
            trackIDS[i] = trackinfo[i].TrackID;
        }
        for (int i = 0; i < trackInfoCount; i++)
        {
            // The loop repeats until it draws an entry whose id is outside trackIDS, so at least
            // one loaded entry must have such an id for it to end.
            int randIdx = -1;
            int j = 0;
            do
            {
                // Random.Range with ints excludes the maximum, so every loaded track can be picked.
                randIdx = UnityEngine.Random.Range(0, pistasAvailable);
                for (j = 0; j < trackIDS.Length; j++)
                {
                    if (trackIDS[j] == trackinfo[randIdx].TrackID)
                        break;
                }
            } while (j < trackIDS.Length);

            // Swapping keeps every loaded entry in the buffer exactly once.
            CustomTrackInfo tmp = trackinfo[i];
            trackinfo[i] = trackinfo[randIdx];
            trackinfo[randIdx] = tmp;
            // The winner's index follows its entry through the swap.
            if (indexWinner == i)
                indexWinner = randIdx;
            else if (indexWinner == randIdx)
                indexWinner = i;
        }
    }

}
