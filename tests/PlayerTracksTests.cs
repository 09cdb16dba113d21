/*
 * Tests seed player circuits with the base's Save, load the player track selection scene and read
 * the listed names from TrackLoadPlayer.PistasListInfo. One race is run by stepping frames until
 * the victory panel shows. Older saves held as name_track and name_record keys are converted to
 * name_trackInfo when the scene loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The player's own tracks: listing the saved circuits, racing one to its records, and the rules it rests on.</summary>
public class PlayerTracksTests : GameTest
{
	/// <summary>
	/// A design saved as closed, so it appears in the list.
	/// </summary>
	const string Closed = "1|3|0|1|3|10";

	string Show() { return Run("show").Replace("\r", ""); }

	string[] Listed()
	{
		return ((TrackLoadPlayer)Object.FindObjectOfType(typeof(TrackLoadPlayer))).PistasListInfo.Select(t => t.TrackName).ToArray();
	}

	[Fact]
	public void SavedClosedTrackIsRacedToItsRecords()
	{
		Save("Loop", Closed, true);
		// A total time no race beats: the race's worse time must leave it; the best lap has no record yet.
		PlayerPrefs.SetFloat("Loop_recordTime", 1f);
		Load("TrackselectionPlayer");
		Run("send TrackLoadPlayer run");
		Frames(2);
		Assert.Equal("PistaPlayer", Application.loadedLevelName);
		// Up to 300 checks, each after ten frames, before the victory panel must be showing.
		for (int i = 0; i < 300 && !Show().Contains("panels PanelManager: TELA VITORIA 01"); i++) Frames(10);
		Assert.Contains("panels PanelManager: TELA VITORIA 01", Show());
		Assert.True(PlayerPrefs.HasKey("Loop_recordBest"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("Loop_recordTime"));
		Assert.Equal(0u, MainScript.getGrana()); // no prize on a player's track
		Run("send HUDController Quit");
		Frames(2);
		// The stored total time of 1 is shown in the list as 0:01:00.
		Assert.Contains("TRACKS/TotalTime: 0:01:00\n", Show());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ARaceWithNoTrackChosenStartsWithoutError()
	{
		Load("PistaPlayer");
		Frames(2);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OnlyClosedTracksAreListedNewestFirst()
	{
		// A track that is only open is never listed, so the scene shows NO TRACKS.
		Save("Open", "0|3", false);
		Load("TrackselectionPlayer");
		Assert.Contains("panels Panels: NO TRACKS\n", Show() + "\n");
		Assert.Empty(Engine.errors);
		Save("First", Closed, true);
		Save("Second", Closed, true);
		Load("TrackselectionPlayer");
		// Second was saved last, so it is listed first, and the last entry has no Next.
		Assert.Equal(new[] { "Second", "First" }, Listed());
		Assert.Contains("TRACKS/Titulo: Second\n", Show());
		Run("send TrackLoadPlayer next");
		Frames(1);
		string screen = Show() + "\n";
		Assert.Contains("TRACKS/Titulo: First\n", screen);
		Assert.DoesNotContain("TRACKS/Next:", screen);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OldTrackAndRecordPairIsConvertedOnce()
	{
		PlayerPrefsX.SetIntArray("Old_track", PlayerPrefsX.ConvertStringtoIntArray(Closed));
		PlayerPrefs.SetFloat("Old_record", 42.5f);
		PlayerPrefsX.SetIntArray("OldOpen_track", 0, 3);
		PlayerPrefsX.SetStringArray("pistaNomes", "Old", "OldOpen");
		Load("TrackselectionPlayer");
		Assert.Equal(new[] { "Old" }, Listed());
		// Each old key is removed once converted, including those of the open track.
		foreach (string key in new[] { "Old_track", "Old_record", "OldOpen_track" }) Assert.False(PlayerPrefs.HasKey(key), key);
		CustomTrackInfo info = new CustomTrackInfo(PlayerPrefsX.GetStringArray("Old_trackInfo"));
		Assert.True(info.IsClosed);
		Assert.Equal(Closed, info.TrackDesign);
		// The old record becomes the best lap of the converted info.
		Assert.Equal(42.5f, info.BestLap);
		Assert.False(new CustomTrackInfo(PlayerPrefsX.GetStringArray("OldOpen_trackInfo")).IsClosed);
		// A second load lists the same single track, since no old keys are left to convert.
		Load("TrackselectionPlayer");
		Assert.Equal(new[] { "Old" }, Listed());
	}
}
