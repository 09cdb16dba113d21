/*
 * Tests load the Menu scene against an empty prefs file and read the prefs dump and the screen
 * dump. Restart simulates a new program start by rerunning MainScript's and MenuInicial's static
 * initializers before loading the menu, so values can only come back from saved prefs. The Escape
 * test walks a table of from/to panel pairs, bringing in each from panel, pressing Escape, and
 * checking the panel that follows.
 */
using UnityEngine;
using Xunit;

/// <summary>The main menu: defaults on the first start, settings read back on the next, the Escape table and Reset.</summary>
public class MenuTests : GameTest
{
	string Show() { return Run("show") + "\n"; }

	// A new start of the program: the game's static state as at start, then the menu.
	void Restart()
	{
		RunTypeInitializer(typeof(MainScript));
		RunTypeInitializer(typeof(MenuInicial));
		Load("Menu");
	}

	[Fact]
	public void FirstStartWritesTheDefaultsAndAChangedVolumeComesBackOnTheNextStart()
	{
		Load("Menu");
		Assert.Contains("panels PanelManager: TELA_titulo\n", Show());
		string prefs = Run("prefs") + "\n";
		// The defaults the first start must write, each matched as a whole line.
		foreach (string line in new string[] { "grana = 0", "ControleTipo = 1", "volumefx = 1", "volumemusic = 1", "Nitro = 0", "IALevel = 0.6",
			"Equipamentos = 0|0|0|0|0|0|0|0|0", "Chassi = False|False|False|False|False|False" })
			Assert.Contains(line + "\n", prefs);
		Frames(30);
		// After 30 frames the turntable holds one car and has turned more than 5 degrees.
		Transform turntable = GameObject.Find("CarroPlayer").transform;
		Assert.Equal(1, turntable.childCount);
		Assert.True(turntable.eulerAngles.y > 5f);
		Run("send PanelManager BringIn TELA_OPTIONS");
		Run("slider Musica 0.25");
		Run("send MenuInicial MusicVol");
		// A first entry of 3 makes the next start show car03 on the turntable.
		PlayerPrefsX.SetIntArray("Equipamentos", new int[] { 3, 0, 0, 0, 0, 0, 0, 0, 0 });
		Restart();
		Assert.Equal(0.25f, MainScript.volumemusic);
		Assert.Equal(0.25f, GameObject.Find("MusicaMenu").audio.volume);
		Assert.NotNull(GameObject.Find("CarroPlayer/car03(Clone)"));
		// Loading the menu again in the same run opens TELA_MENU rather than the title.
		Load("Menu");
		Assert.Contains("panels PanelManager: TELA_MENU\n", Show());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ControlTypeIsRestoredAndZeemoteFindsNoPad()
	{
		Load("Menu");
		// Digital input is stored as control type 2 and is restored after a restart.
		Run("send MenuInicial Digitalinput");
		Restart();
		Assert.Equal(2, MainScript.TipoControle);
		Assert.True(MainScript.DigitalInput && MainScript.Relativity && !MainScript.Zeemote);
		Run("send MenuInicial Zeemote");
		Assert.Contains("panels PanelManager: TELA_CONECTZEE\n", Show());
		Run("send ZeemoteEzGUI Control");
		// No pad is found, and going on to connect leads to TELA_CONTROLES; the restart then gives
		// type 3 and opens on the title.
		Assert.Contains("ZeemoteNome: Zeemote Not Found\n", Show());
		Run("send ZeemoteEzGUI ChamaConnecting");
		Assert.Contains("panels PanelManager: TELA_CONTROLES\n", Show());
		Restart();
		Assert.Equal(3, MainScript.TipoControle);
		Assert.True(MainScript.Zeemote && !MainScript.DigitalInput);
		Assert.Contains("panels PanelManager: TELA_titulo\n", Show());
	}

	[Fact]
	public void EscapeMovesBackAsTheMenuTableSaysAndQuitEnds()
	{
		Load("Menu");
		string[] table = { "TELA_OPTIONS", "TELA_MENU", "TELA_PLAY", "TELA_MENU", "TELA_AVISO_RESETGAME", "TELA_OPTIONS",
			"TELA_HOW TO PLAY", "TELA_OPTIONS", "CREDITS", "TELA_OPTIONS", "TELA_CHAMPIONSHIP", "TELA_PLAY", "TELA_EDITOR", "TELA_PLAY",
			"TELA_MENU", "TELA_SAIR", "FACEBOOK", "TELA_MENU", "TELA_titulo", "TELA_titulo" };
		// Even entries are brought in, and the odd entry after each is the panel Escape must
		// leave; the title stays on the title.
		for (int i = 0; i < table.Length; i += 2)
		{
			Run("send PanelManager BringIn " + table[i]);
			Run("key Escape");
			Frames(1);
			Assert.Contains("panels PanelManager: " + table[i + 1] + "\n", Show());
		}
		Run("send MenuInicial Quit");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void TheLogoFadeHoldsWhilePausedAndEndsAfter()
	{
		Load("Logo");
		TempoLogo tempo = (TempoLogo)Object.FindObjectOfType(typeof(TempoLogo));
		while (tempo.tempoLogo < 5.5f) Frames(1);
		Frames(3);
		Material logo = GameObject.Find("logoRc").renderer.material;
		float alpha = logo.color.a;
		Time.timeScale = 0f;
		Frames(3);
		Assert.Equal(alpha, logo.color.a);
		Time.timeScale = 6f;
		Frames(300);
		Assert.True(logo.color.a > 0.99f);
	}

	[Fact]
	public void TheLikeOfferDismissedLastMonthComesBackDaysLater()
	{
		// Going back today's day number plus one lands in the previous month, e.g. on the 10th, 11
		// days back is the day before last month's final day.
		System.DateTime dismissed = System.DateTime.Now.AddDays(-(System.DateTime.Now.Day + 1));
		PlayerPrefs.SetInt("FBLike_Mostrou_Dia", dismissed.Day);
		PlayerPrefs.SetInt("FBLike_Mostrou_Mes", dismissed.Month);
		PlayerPrefs.SetInt("RateStars", 1);
		Load("Menu");
		Run("send PanelManager BringIn TELA_MENU");
		Frames(2);
		Assert.Contains("panels PanelManager: FACEBOOK\n", Show());
	}

	[Fact]
	public void ResetErasesEveryKeyAndTheReloadedMenuWritesTheDefaults()
	{
		PlayerPrefsX.SetBoolArray("Motor", new bool[] { true, true, true, false, false, false });
		Load("Menu");
		Assert.True(MainScript.Motor[2]);
		// Accepting the like offer adds 500 coins; Reset then empties prefs, and two frames later
		// the reloaded menu writes the defaults without the like key and with no motor owned.
		Run("send FacebookLike OkBotao");
		Run("send MenuInicial Digitalinput");
		Assert.Contains("grana = 500\n", Run("prefs") + "\n");
		Run("send MenuInicial Reset");
		Assert.Equal("", Run("prefs"));
		Frames(2);
		string prefs = Run("prefs") + "\n";
		Assert.Contains("grana = 0\n", prefs);
		Assert.Contains("ControleTipo = 1\n", prefs);
		Assert.DoesNotContain("FacebookLike =", prefs);
		Assert.DoesNotContain(true, MainScript.Motor);
		Assert.Contains("panels PanelManager: TELA_MENU\n", Show());
	}
}
