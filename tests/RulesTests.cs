/*
 * Checks the save and formatting rules that the game's helper classes keep. The coin balance is
 * stored as a signed int pref but read back as unsigned. Race times convert between seconds and
 * text. Track designs and custom track records are written to PlayerPrefs and read back. The race
 * scenes are stepped through in order. Tests that read saved values first call Load on a scene, so
 * the game reads them as it would at startup.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the project's restored classes carry.</summary>
public class RulesTests : GameTest
{
	[Fact]
	public void CoinsAboveIntMaxSurviveTheIntSave()
	{
		// 3000000000 is above int.MaxValue (2147483647), so the unchecked cast stores a negative
		// bit pattern, and loading Menu must turn it back into the unsigned 3000000000.
		PlayerPrefs.SetInt("grana", unchecked((int)3000000000u));
		Load("Menu");
		Assert.Equal(3000000000u, MainScript.getGrana());
		MainScript.addToGrana(500);
		// 3000000500 wraps to a negative int again, so the second load shows that the write path
		// also survives the wrap.
		PlayerPrefs.SetInt("grana", (int)MainScript.getGrana());
		Load("Menu");
		Assert.Equal(3000000500u, MainScript.getGrana());
	}

	[Fact]
	public void FmtTimeAndGetFromFmtTimeAreInverses()
	{
		// The format is minutes, seconds and hundredths: 75.456 seconds gives 1 minute, 15 seconds
		// and 45 hundredths, and the extra 0.006 is dropped.
		Assert.Equal("1:15:45", HTRUtils.FmtTime(75.456f));
		Assert.Equal("0:05:07", HTRUtils.FmtTime(5.07f));
		// Parsing loses anything finer than hundredths, so formatted strings are compared rather
		// than floats. The values 0.01 and 3599.99 test the two ends of the range.
		foreach (float t in new float[] { 0f, 0.01f, 59.99f, 60f, 75.45f, 3599.99f })
			Assert.Equal(HTRUtils.FmtTime(t), HTRUtils.FmtTime(HTRUtils.GetFromFmtTime(HTRUtils.FmtTime(t))));
		// A precision of three decimals allows for float rounding in the parse.
		Assert.Equal(75.45f, HTRUtils.GetFromFmtTime("1:15:45"), 3);
	}

	[Fact]
	public void TrackDesignRoundTripsThroughPlayerPrefsX()
	{
		int[] design = { 10, 0, 3, 3, 7, 3, 3, 10 };
		string text = HTRUtils.IntArrayToString(design);
		Assert.Equal("10|0|3|3|7|3|3|10", text);
		Assert.Equal(design, PlayerPrefsX.ConvertStringtoIntArray(text));
		PlayerPrefsX.SetIntArray("design", design);
		Assert.Equal(design, PlayerPrefsX.GetIntArray("design"));
		// An empty array joins to an empty string, with no separator.
		Assert.Equal("", HTRUtils.IntArrayToString(new int[0]));
	}

	[Fact]
	public void GetIndexAndGetNextWalkTheRaceScenes()
	{
		for (int i = 0; i < MainScript.cenasGameplay.Length; i++)
			Assert.Equal(i, MainScript.getIndex(MainScript.cenasGameplay[i]));
		Assert.Equal(MainScript.cenasGameplay[1], MainScript.getNext(MainScript.cenasGameplay[0]));
		// A scene not in the race list gives -1.
		Assert.Equal(-1, MainScript.getIndex("Garage"));
		// After the last race scene the sequence goes back to Menu.
		Assert.Equal("Menu", MainScript.getNext(MainScript.cenasGameplay[MainScript.cenasGameplay.Length - 1]));
		Assert.True(MainScript.Colocacoes.Length >= 12 + 9 && MainScript.TotalTempos.Length >= MainScript.MelhoresTempos.Length);
	}

	[Fact]
	public void CustomTrackInfoRoundTripsThroughItsStringArray()
	{
		CustomTrackInfo info = new CustomTrackInfo();
		info.TrackID = 42;
		info.IsClosed = true;
		info.TrackDesign = "10|0|3|3|10";
		info.TrackName = "My Track";
		info.BestLap = 41.5f;
		info.TrackVersion = 3;
		PlayerPrefsX.SetStringArray("My Track_trackInfo", info.ToStringArray());
		CustomTrackInfo back = new CustomTrackInfo(PlayerPrefsX.GetStringArray("My Track_trackInfo"));
		Assert.Equal(42, back.TrackID);
		Assert.True(back.IsClosed);
		// IsShared is never set, so it must come back false.
		Assert.False(back.IsShared);
		Assert.Equal("10|0|3|3|10", back.TrackDesign);
		Assert.Equal("My Track", back.TrackName);
		Assert.Equal(41.5f, back.BestLap);
		Assert.Equal(3, back.TrackVersion);
		// Username is never set on info, so the record carries MainScript.PlayerName.
		Assert.Equal(MainScript.PlayerName, back.Username);
	}
}
