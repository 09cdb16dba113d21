/*
 * Each test points the game's server host names at a local GameServer through the GAME_HOST_MAP
 * environment variable. It then drives scenes with host commands and runs frames until the
 * server's reply has had its effect. Every state that ShareTrackManager reports is added to a list
 * and its message is kept, so tests can check the last outcome or count the replies. Server tracks
 * are seeded with Shared and earlier downloads with the base's Downloaded, and results are read
 * back from the server's track list and from PlayerPrefs. Dispose unhooks the listener, stops the
 * server and clears the mapping before the base resets the engine and deletes the prefs file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Community tracks through the server stand-in: share, browse and download, rate, update, and the rules they rest on.</summary>
public class CommunityTests : GameTest, IDisposable
{
	/// <summary>
	/// Tests compare this design only as text, after it has gone to the server and come back or
	/// been stored in prefs.
	/// </summary>
	const string Design = "10|0|3|3|10";
	/// <summary>
	/// A field initializer, so the server is running before the constructor maps the host names to
	/// its Port; each test instance gets its own server.
	/// </summary>
	readonly GameServer server = GameServer.Start(0);
	/// <summary>
	/// Holds every reported state in arrival order; tests wait on the last entry, or compare the
	/// count to show that no reply came.
	/// </summary>
	readonly List<ServerManager.SMStates> states = new List<ServerManager.SMStates>();
	/// <summary>
	/// Holds the message of the latest reported state, read after a list request to inspect the
	/// returned tracks.
	/// </summary>
	MessageJSON reply;

	public CommunityTests()
	{
		// Both host names go to the same local port, so share, list and statistics requests all
		// reach this one server.
		Map(server.Port);
		// The event is static, so the handler must be removed in Dispose or it would keep writing
		// into a finished test's list.
		ShareTrackManager.onChangedState += Record;
	}

	/// <summary>
	/// The class lists IDisposable again, so this explicit method runs on disposal; it ends by
	/// calling the base's Dispose, which resets the engine and deletes the prefs file after the
	/// server has stopped.
	/// </summary>
	void IDisposable.Dispose()
	{
		ShareTrackManager.onChangedState -= Record;
		server.Stop();
		Environment.SetEnvironmentVariable("GAME_HOST_MAP", null);
		Dispose();
	}

	void Record(ServerManager.SMStates state, MessageJSON message)
	{
		states.Add(state);
		reply = message;
	}

	static void Map(int port)
	{
		Environment.SetEnvironmentVariable("GAME_HOST_MAP", "www.game-server.example=127.0.0.1:" + port + ",www.stats-server.example=127.0.0.1:" + port);
	}

	// Runs frames while real time passes, until the server's answer has done its work.
	void Until(Func<bool> done)
	{
		// The limit is 10 seconds of real time, and a failure prints the current screen dump; the
		// short sleep gives the server thread time to answer between frames.
		Stopwatch clock = Stopwatch.StartNew();
		while (!done())
		{
			Assert.True(clock.ElapsedMilliseconds < 10000, "no answer in time:\n" + Show());
			Thread.Sleep(5);
			Frames(1);
		}
	}

	/// <summary>
	/// Carriage returns are removed and a newline is appended, so checks can match whole lines
	/// ending in "\n", including the last line.
	/// </summary>
	string Show() { return Run("show").Replace("\r", "") + "\n"; }

	/// <summary>
	/// The trailing newline in the match keeps a longer panel name that starts with the same text
	/// from counting.
	/// </summary>
	void UntilPanel(string panel) { Until(() => Show().Contains("panels Panels: " + panel + "\n")); }

	GameServer.Track Shared(string name, string design)
	{
		// Ids follow insertion order from 1, so the nth track has Id n and sits at index n-1,
		// which is why Tracks[3] and trackInfo_4 both mean Track 4 below.
		GameServer.Track track = new GameServer.Track { Id = server.Tracks.Count + 1, Name = name, CreatedBy = "Ann", Content = design };
		server.Tracks.Add(track);
		return track;
	}

	static CustomTrackInfo Info(string key) { return new CustomTrackInfo(PlayerPrefsX.GetStringArray(key)); }

	static PistasPlayers Browser() { return (PistasPlayers)UnityEngine.Object.FindObjectOfType(typeof(PistasPlayers)); }

	[Fact]
	public void ShareSendsTheCircuitAndAContestShareAfterAnEditUpdatesIt()
	{
		// A closed player track, named in pistaNomes, which is the list the selection scene reads.
		PlayerPrefsX.SetStringArray("Loop_trackInfo", new CustomTrackInfo { TrackName = "Loop", TrackDesign = Design, IsClosed = true, IsPlayer = true }.ToStringArray());
		PlayerPrefsX.SetStringArray("pistaNomes", "Loop");
		Load("TrackselectionPlayer");
		Run("send TrackLoadPlayer Share");
		Run("text PlayerName Ann");
		Run("send TrackLoadPlayer SharingTrack");
		UntilPanel("TRACK_SHARED");
		GameServer.Track shared = Assert.Single(server.Tracks);
		// A first share creates version 1 on the server, not entered in the contest.
		Assert.Equal(new object[] { "Loop", "Ann", Design, 1, false }, new object[] { shared.Name, shared.CreatedBy, shared.Content, shared.Version, shared.Participating });
		// The id and version the server assigned are written back into the local track info.
		Assert.Equal(new object[] { 1, 1, true }, new object[] { Info("Loop_trackInfo").TrackID, Info("Loop_trackInfo").TrackVersion, Info("Loop_trackInfo").IsShared });

		// The edit keeps TrackID 1, so the contest share below updates server track 1 instead of
		// adding a second one.
		CustomTrackInfo edited = Info("Loop_trackInfo");
		edited.TrackDesign = "10|0|3|3|3|10";
		edited.IsShared = false;
		PlayerPrefsX.SetStringArray("Loop_trackInfo", edited.ToStringArray());
		Load("TrackselectionPlayer");
		Run("send TrackLoadPlayer ShowRulesShareTrackPromotion");
		Run("text Email not-an-address");
		Run("send TrackLoadPlayer ShareTrackContestRules");
		// A malformed email brings up MESSAGE at once, with no frame run, and the server version
		// stays at 1 until the valid attempt.
		Assert.Contains("panels Panels: MESSAGE\n", Show());
		Run("send TrackLoadPlayer ShowRulesShareTrackPromotion");
		Run("text Email ann@mail.example");
		Run("send TrackLoadPlayer ShareTrackContestRules");
		// The update raises the server version to 2, and the panel follows once the reply has been
		// handled.
		Until(() => shared.Version == 2);
		UntilPanel("TRACK_SHARED");
		Assert.Single(server.Tracks);
		Assert.Equal(new object[] { "10|0|3|3|3|10", true }, new object[] { shared.Content, shared.Participating });
		Assert.Equal(2, Info("Loop_trackInfo").TrackVersion);
		Assert.Equal("ann@mail.example", PlayerPrefs.GetString(MainScript.KEY_PLAYER_EMAIL));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BrowsePagesFourAScreenFetchesTheNextServerPageAndDownloads()
	{
		// With 41 tracks at four a screen, screen 0 shows Tracks 41 to 38 (newest first) and
		// screen 10 shows only Track 1.
		for (int i = 1; i <= 41; i++) Shared("Track " + i, Design);
		Load("SelectionPistasPlayers");
		UntilPanel("PistasMenu");
		Assert.Contains("Pista0/Nome: Track 41\n", Show());
		Assert.Contains("Pista3/Nome: Track 38\n", Show());
		// Ten Next presses reach screen 10, whose single entry has no Next button; Prev goes back
		// to screen 9, which starts at Track 5.
		for (int i = 0; i < 10; i++) Run("send PistasPlayers Next");
		UntilPanel("PistasMenu");
		Assert.Contains("Pista0/Nome: Track 1\n", Show());
		Assert.DoesNotContain("Pista1/Nome:", Show());
		Assert.DoesNotContain("button Next:", Show());
		Run("send PistasPlayers Prev");
		UntilPanel("PistasMenu");
		Assert.Contains("Pista0/Nome: Track 5\n", Show());
		// panel1 opens the second entry of the shown screen, Track 4.
		Run("send PistasPlayers panel4");
		Run("send PistasPlayers panel1");
		Assert.Contains("PistaPanel/NomePista: Track 4\n", Show());
		Assert.Contains("button Download: DOWNLOAD\n", Show());
		Run("send PistasPlayers Downloaded");
		// Tracks[3] is Id 4; the local copy is stored under trackInfo_4 and its id as a string in
		// pistaNomes_downloaded.
		Until(() => server.Tracks[3].Downloads == 1);
		// The statistics are read under the server lock because its thread writes them.
		Until(() => { lock (server) return server.Statistics.Contains("CustomTrack_Download"); });
		Assert.Equal(new[] { "4" }, PlayerPrefsX.GetStringArray("pistaNomes_downloaded"));
		Assert.Equal(new object[] { "Track 4", Design, true }, new object[] { Info("trackInfo_4").TrackName, Info("trackInfo_4").TrackDesign, Info("trackInfo_4").IsShared });
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void RatingADownloadedCircuitChangesItsAverageAndRunRacesIt()
	{
		// A single rating of 2 leaves two stars of the first slot disabled.
		Shared("Loop", Design).Ratings.Add(2);
		Load("SelectionPistasPlayers");
		UntilPanel("PistasMenu");
		Assert.Equal(2, Browser().estrelasTrack1.Count(star => !star.enabled));
		Run("send PistasPlayers panel0");
		Run("send PistasPlayers Downloaded");
		Until(() => server.Tracks[0].Downloads == 1);
		Run("send PistasPlayers ConfirmOK");
		Run("send PistasPlayers Rate");
		Run("send PistasPlayers RateAction");
		// A rating of 4 next to the earlier 2 gives an average of (2 + 4) / 2 = 3, and the user's
		// own rating is kept under the track id.
		Run("send PistasPlayers estrela4");
		Run("send PistasPlayers RatedOK");
		Until(() => server.Tracks[0].Ratings.Count == 2);
		Assert.Equal(3, server.Tracks[0].RatingAverage);
		Assert.Equal("4", PlayerPrefs.GetString("trackInfo_UserRate_1"));
		Assert.Empty(Engine.errors);
		Run("send PistasPlayers run");
		// Sixty frames give the race scene time to load.
		Frames(60);
		Assert.Equal("PistaPlayer", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DownloadedCircuitsPageAndEditOpensACopy()
	{
		Downloaded(1, "Loop", 1, Design);
		Downloaded(2, "Square", 1, "0|1|3|7|8|5|1|10");
		Load("TrackselectionDownloaded");
		Assert.Contains("TRACKS/Titulo: Loop\n", Show());
		Run("send DownloadedTrackLoad next");
		Assert.Contains("TRACKS/Titulo: Square\n", Show());
		Assert.DoesNotContain("button Next:", Show());
		// Loop's two start pieces left one joint at the origin, and the rebuild took it away.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Transform)), t => ((Transform)t).name == "joint2" && ((Transform)t).parent == null);
		Run("send DownloadedTrackLoad Edit");
		Frames(3);
		Assert.Equal("Editor", Application.loadedLevelName);
		CustomTrackInfo copy = Info("Square_trackInfo");
		Assert.Equal(new object[] { -1, true, false, "0|1|3|7|8|5|1|10" }, new object[] { copy.TrackID, copy.IsPlayer, copy.IsShared, copy.TrackDesign });
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SaveAndLoadKeepToTheShownCircuit()
	{
		Downloaded(1, "Loop", 1, Design);
		Downloaded(2, "Square", 1, "0|1|3|7|8|5|1|10");
		Load("TrackselectionDownloaded");
		Run("send DownloadedTrackLoad next");
		Frames(1);
		DownloadedTrackLoad load = (DownloadedTrackLoad)UnityEngine.Object.FindObjectOfType(typeof(DownloadedTrackLoad));
		// GravaPista and CarregaPista are flags that act on the next frame; saving writes only the
		// shown circuit (Square), never Loop.
		load.GravaPista = true;
		Frames(1);
		Assert.Equal(new object[] { false, "0|1|3|7|8|5|1|10" }, new object[] { PlayerPrefs.HasKey("Loop"), string.Join("|", PlayerPrefsX.GetIntArray("Square")) });
		// Overwriting the saved array and loading shows that pistavec is read back from the prefs
		// key.
		PlayerPrefsX.SetIntArray("Square", 0, 1, 3, 10);
		load.CarregaPista = true;
		Frames(1);
		Assert.Equal(new[] { 0, 1, 3, 10 }, load.pistavec);
	}

	[Fact]
	public void TheMenuCountsTheNewerVersionsAndAppliesThem()
	{
		GameServer.Track track = Shared("Loop", Design);
		Downloaded(1, "Loop", 1, Design);
		// The server now has version 2, while the local copy stays at version 1.
		track.Version = 2;
		track.Content = "10|0|3|3|3|10";
		Load("Menu");
		// The menu's version check stores the newer version under a _tmp key; applying the update
		// moves it into trackInfo_1 and deletes the _tmp key.
		Until(() => PlayerPrefs.HasKey("trackInfo_1_tmp"));
		Run("send PanelManager BringIn TELA_CUSTOM_TRACKS");
		Assert.Contains("UpdateLabel: 1 UPDATE\n", Show());
		Run("send MenuInicial UpdatingCommunityTracks");
		Assert.Contains("UpdateLabel: UPDATE\n", Show());
		Assert.False(PlayerPrefs.HasKey("trackInfo_1_tmp"));
		Assert.Equal(new object[] { 2, "10|0|3|3|3|10" }, new object[] { Info("trackInfo_1").TrackVersion, Info("trackInfo_1").TrackDesign });
	}

	[Fact]
	public void ValuesEscapedTwiceComeBackAsTyped()
	{
		// Quotes, percent, plus, ampersand, slash, question mark, equals and a non-ASCII letter
		// must all survive the request and the list reply unchanged.
		string name = "Ann's 100% + \"Loop\" & co/?=é";
		ShareTrackManager manager = Scenes.Add<ShareTrackManager>("ShareTrackManager");
		manager.RequestShareTrack(ShareTrackManager.Action.SAVE, "-1", "Bob & Co", name, Design, null, MainScript.PLATFORM, MainScript.VERSION, MainScript.STORE, false, "0");
		// The wait ends when the manager reports any state after REQUEST; the list reply's message
		// is then read from reply.
		Until(() => states.Last() != ServerManager.SMStates.REQUEST);
		manager.RequestListTrack("40", "0", PistasPlayers.LIST_NEWEST, MainScript.PLATFORM, MainScript.VERSION);
		Until(() => states.Last() != ServerManager.SMStates.REQUEST);
		TrackInfo listed = (TrackInfo)((ListTrackMessageJSON)reply).listTracks[0];
		Assert.Equal(new[] { name, "Bob & Co", Design }, new[] { listed.name, listed.createdBy, listed.content });
	}

	[Fact]
	public void AFailedAndATimedOutRequestBringTheErrorIn()
	{
		// Nothing listens on this port, so the request fails and ends as FAILED.
		Map(GameServer.FreePort());
		Load("SelectionPistasPlayers");
		UntilPanel("ERROR");
		Assert.Equal(ServerManager.SMStates.TRANSACTION_FINISHED_FAILED, states.Last());

		// This listener is started but never reads or replies, so the request can only end by
		// TIMEOUT.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		Map(((IPEndPoint)silent.LocalEndpoint).Port);
		// TIMEOUT is static; the base constructor reruns the static initializers, so later tests
		// start with the default again.
		ServerManager.TIMEOUT = 0.3f;
		Load("SelectionPistasPlayers");
		UntilPanel("ERROR");
		Assert.Equal(ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT, states.Last());
		silent.Stop();
	}

	[Fact]
	public void TheVersionCheckKeepsOnlyNewerVersionsOfDownloadedCircuits()
	{
		// Track ids 1 and 2 follow the order of Shared; the id-version pairs below match the local
		// copies, and only Old is newer on the server (3 against 1).
		Shared("Old", "10|0|3|3|3|10").Version = 3;
		Shared("Current", Design).Version = 2;
		Downloaded(1, "Old", 1, Design);
		Downloaded(2, "Current", 2, Design);
		ShareTrackManager manager = Scenes.Add<ShareTrackManager>("ShareTrackManager");
		manager.RequestCheckTrackVersions(new[] { "1-1", "2-2" }, MainScript.PLATFORM, MainScript.VERSION);
		Until(() => states.Last() != ServerManager.SMStates.REQUEST);
		// The newer version goes only to the _tmp key, while the kept copy stays at version 1
		// until it is applied.
		Assert.Equal(new object[] { 3, "10|0|3|3|3|10", 1 }, new object[] { Info("trackInfo_1_tmp").TrackVersion, Info("trackInfo_1_tmp").TrackDesign, Info("trackInfo_1").TrackVersion });
		Assert.False(PlayerPrefs.HasKey("trackInfo_2_tmp"));
	}

	[Fact]
	public void RatingIsRefusedForACircuitNotDownloaded()
	{
		Shared("Loop", Design);
		Load("SelectionPistasPlayers");
		UntilPanel("PistasMenu");
		Run("send PistasPlayers panel0");
		// The count before Rate is kept, so the check after ten frames shows that no request was
		// answered.
		int replies = states.Count;
		Run("send PistasPlayers Rate");
		Assert.Contains("Confirmation/FeedBack: PLEASE DOWNLOAD THE /n TRACK FIRST\n", Show());
		Assert.DoesNotContain("FeedBackRate: hate it", Show());
		Frames(10);
		Assert.Equal(replies, states.Count);
	}
}
