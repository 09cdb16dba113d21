/*
 * Each test loads the Editor scene, picks a piece with a Proxima* message and places or removes
 * pieces with Avancar and Voltar. It then checks the design read from TrackEditor.pistavec and the
 * panels in the host's screen dump. Send runs one frame after its messages so frame-driven effects
 * are in place before the next check, while plain Run sends are used where a check must not wait
 * for a frame. Saved circuits are read back from the name_trackInfo prefs key.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The track editor: building, closing and saving a circuit, and the rules it rests on.</summary>
public class EditorTests : GameTest
{
	TrackEditor Editor() { return (TrackEditor)Object.FindObjectOfType(typeof(TrackEditor)); }

	/// <summary>
	/// Only the leading non-negative entries of pistavec count as the design; everything from the
	/// first negative entry on is left out.
	/// </summary>
	string Design() { return string.Join("|", Editor().pistavec.TakeWhile(p => p >= 0)); }

	string Show() { return Run("show").Replace("\r", "") + "\n"; }

	bool CloseShown() { return Show().Contains("BotoesPista/BotaoFechar:"); }

	void Send(string method, int times = 1)
	{
		for (int i = 0; i < times; i++) Run("send TrackEditor " + method);
		Frames(1);
	}

	void SaveAs(string name)
	{
		Send("BringPanelSave");
		Run("text NomePista " + name);
		Send("SaveConfirm");
	}

	CustomTrackInfo Saved(string name) { return new CustomTrackInfo(PlayerPrefsX.GetStringArray(name + "_trackInfo")); }

	[Fact]
	public void CircuitIsBuiltClosedAndSaved()
	{
		Load("Editor");
		Run("send TrackEditor ProximaDir");
		// Four Dir pieces follow one another, and closing appends 10, which gives 3|3|3|3|10.
		Send("Avancar", 4);
		Send("closeTrack");
		Send("BringPanelSave");
		Send("ParaSalvar");
		Run("text NomePista Oval");
		Send("SaveConfirm");
		Assert.Contains("pistaNomes = Oval\n", Run("prefs") + "\n");
		Assert.Equal("3|3|3|3|10", Saved("Oval").TrackDesign);
		Assert.True(Saved("Oval").IsClosed);
		string screen = Show();
		Assert.Contains("panels Paineis: EDITOR\n", screen);
		Assert.Contains("BotoesPista/BotaoTestar: TEST\n", screen);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CloseShowsOnlyWhenTheLastExitFacesTheStartNearIt()
	{
		Load("Editor");
		Run("send TrackEditor ProximaDir");
		// Three Dir pieces do not bring the close button; a fourth does, a straight after it hides
		// the button again, and Voltar removing that straight shows it once more.
		Send("Avancar", 3);
		Assert.False(CloseShown());
		Send("Avancar");
		Assert.True(CloseShown());
		Run("send TrackEditor ProximaReta");
		Send("Avancar");
		Assert.False(CloseShown());
		Send("Voltar");
		Assert.True(CloseShown());
		Send("closeTrack");
		Assert.Equal("3|3|3|3|10", Design());
		Assert.Contains("text ModoTexto: VIEW MODE\n", Show());
	}

	[Fact]
	public void BackFromTheOnlyPieceLeavesTheNextAtTheStart()
	{
		Load("Editor");
		Run("send TrackEditor ProximaReta");
		// Placing a piece, removing it and placing again gives the single piece 0, not two pieces.
		Send("Avancar");
		Send("Voltar");
		Send("Avancar");
		Assert.Equal("0", Design());
	}

	[Fact]
	public void ExistingNameAsksBeforeOverwriteAndAnEmptyNameSavesNothing()
	{
		Load("Editor");
		Run("send TrackEditor ProximaReta");
		Send("Avancar");
		SaveAs("A");
		// Saving under a new name moves on to the FECHA PISTA panel.
		Assert.Contains("panels Paineis: FECHA PISTA\n", Show());
		// With a second piece the design is 0|0; confirming under the existing name A asks to
		// overwrite and leaves the stored design at 0 until OverwriteConfirm.
		Send("Avancar");
		Send("BringPanelSave");
		Send("ParaSalvar");
		Send("SaveConfirm");
		Assert.Contains("panels Paineis: SAVE OVERWRITE\n", Show());
		Assert.Equal("0", Saved("A").TrackDesign);
		Send("OverwriteCancel");
		// Cancelling the overwrite goes back to SAVE with the name kept, so confirming again asks
		// again.
		Assert.Contains("panels Paineis: SAVE\n", Show());
		Assert.Contains("text Paineis/SAVE/NomePista: A\n", Show());
		Send("SaveConfirm");
		Send("OverwriteConfirm");
		Assert.Equal("0|0", Saved("A").TrackDesign);
		// After an overwrite the name list still holds A only once.
		Assert.Equal(new[] { "A" }, PlayerPrefsX.GetStringArray("pistaNomes"));
		Send("BringPanelSave");
		// An empty name keeps the SAVE panel, and no key "_trackInfo" is written.
		Run("text NomePista");
		Send("SaveConfirm");
		Assert.Contains("panels Paineis: SAVE\n", Show());
		Assert.False(PlayerPrefs.HasKey("_trackInfo"));
	}

	[Fact]
	public void SavedDesignLoadsReopensAndTestDrives()
	{
		foreach (string name in new[] { "Old", "New" })
		{
			CustomTrackInfo info = new CustomTrackInfo();
			info.TrackName = name;
			info.TrackDesign = name == "Old" ? "1|1|1|1|10" : "2|2|2|2|10";
			info.IsClosed = true;
			PlayerPrefsX.SetStringArray(name + "_trackInfo", info.ToStringArray());
		}
		PlayerPrefsX.SetStringArray("pistaNomes", "Old", "New");
		// Pistanome chooses which saved circuit the editor opens on load.
		TrackEditor.Pistanome = "New";
		Load("Editor");
		Frames(1);
		Assert.Equal("2|2|2|2|10", Design());
		Assert.Contains("BotoesPista/BotaoReabrir: REOPEN\n", Show());

		Run("send Paineis BringIn LOAD");
		Send("paraLoad");
		string screen = Show();
		// New is listed above Old, so index 1 selects Old.
		Assert.True(screen.IndexOf("ItemPista(Clone): New") < screen.IndexOf("ItemPista(Clone): Old"));
		Run("select ListaPistas 1");
		Send("Load");
		Frames(1);
		Assert.Equal("1|1|1|1|10", Design());
		Assert.Contains("panels Paineis: EDITOR\n", Show());
		Assert.Contains("BotoesPista/BotaoReabrir: REOPEN\n", Show());

		Run("send TestaTrack StartTest");
		Run("touch 400 460");
		Frames(30);
		Car car = (Car)Object.FindObjectOfType(typeof(Car));
		// After 30 frames the car is the player's and moves faster than 1 unit per second.
		Assert.True(car.player && car.rigidbody.velocity.magnitude > 1f);
		Run("send TestaTrack EndTest");
		Frames(1);
		Assert.Null(Object.FindObjectOfType(typeof(Car)));
		Assert.True(Editor().enabled);

		// Reopening drops the closing 10 and returns to build mode, where close is offered again.
		Send("reopenTrack");
		Frames(1);
		Assert.Equal("1|1|1|1", Design());
		Assert.Contains("text ModoTexto: BUILD MODE\n", Show());
		Assert.True(CloseShown());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PieceButtonsCycleTheirVariantsAndModifyModeReplacesInPlace()
	{
		Load("Editor");
		int[] picked = new[] { "Dir", "Dir", "Dir", "Reta", "Reta", "Reta", "Reta", "Reta", "Reta", "Reta", "Esq", "Esq", "Esq", "Esq", "Dir" }
			.Select(kind => { Run("send TrackEditor Proxima" + kind); return Editor().proximapeca; }).ToArray();
		// Reta wraps back to 0 on its seventh press, and Esq back to 2 on its fourth; the last Dir
		// press leaves piece 1 picked.
		Assert.Equal(new[] { 3, 5, 1, 0, 7, 8, 9, 11, 12, 0, 2, 4, 6, 2, 1 }, picked);

		// Two pieces of 1 are placed, and in modify mode the arrow turns green.
		Send("Avancar", 2);
		Send("toggleBuildMode");
		Assert.Contains("text ModoTexto: MODIFY MODE\n", Show());
		Assert.Equal(Color.green, Editor().Seta1.CorPadrao);
		Send("Voltar");
		Run("send TrackEditor ProximaReta");
		Frames(1);
		// In modify mode, Voltar and a new pick replace the first piece in place, giving 0|1; the
		// placed object is renamed to match.
		Assert.Equal("0|1", Design());
		Assert.StartsWith("peca0", Editor().pecascolocadas[0].name);
		// Two more toggles lead back to build mode and its yellow arrow.
		Send("toggleBuildMode", 2);
		Assert.Contains("text ModoTexto: BUILD MODE\n", Show());
		Assert.Equal(Color.yellow, Editor().Seta1.CorPadrao);
	}
}
