/*
 * Builds the main menu and logo scenes by creating objects and wiring their fields to one another.
 * In Menu, the panel manager is created first and is shared by MenuInicial, fakeChild,
 * FacebookLike and ZeemoteEzGUI. The options, controls, custom tracks, credits and connection
 * panels are then looked up under it by names that appear in the list given to Panels. Logo links
 * TempoLogo and FadeLogo to each other.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The main menu: MenuInicial with its panels, the display car's turntable, audio, rating, like and pad screens.</summary>
	static void Menu()
	{
		MenuInicial menu = Add<MenuInicial>("MenuInicial");
		UIPanelManager panels = Panels("PanelManager", null, "TELA_titulo", "TELA_MENU", "TELA_PLAY", "TELA_CHAMPIONSHIP", "TELA_EDITOR",
			"TELA_CUSTOM_TRACKS", "UPDATE CUSTOM TRACKS", "TELA_OPTIONS", "TELA_CONTROLES", "TELA_CONECTZEE", "TELA_HOW TO PLAY", "CREDITS",
			"TELA_AVISO_RESETGAME", "TELA_SAIR", "TELA_RATING", "FACEBOOK");
		menu.panelmanager = panels;
		// Both audio sources sit on the MenuInicial object, and further down they become
		// ControleAudio's only music and effect sources.
		menu.MusicaMenu = Add<AudioSource>("MusicaMenu", menu.gameObject);
		menu.Fxefect = Add<AudioSource>("FxEfeito", menu.gameObject);
		GameObject options = Child(panels.gameObject, "TELA_OPTIONS");
		menu.Musica = Add<UISlider>("Musica", options);
		menu.FX = Add<UISlider>("FX", options);
		// Both sliders start at full, the same value as the volumefx and volumemusic defaults in
		// MainScript.
		menu.Musica.Value = menu.FX.Value = 1f;
		menu.botao = Text("ControleLed", Child(panels.gameObject, "TELA_CONTROLES"));
		GameObject update = Obj("BotaoUpdate", Child(panels.gameObject, "TELA_CUSTOM_TRACKS"));
		menu.updateLabel = Text("UpdateLabel", update);
		menu.updateLockedBtn = Obj("UpdateLocked", update);
		menu.credits = Obj("Creditos", Child(panels.gameObject, "CREDITS")).transform;
		// The credits and the hidden car's parent both start at the same point, 20 units below the
		// origin.
		menu.credits.position = new Vector3(0f, -20f, 0f);
		menu.CarroPlayer = Obj("CarroPlayer");
		menu.carrosplayers = Placeholders.Cars();
		menu.updateShareTrackManager = Add<ShareTrackManager>("ShareTrackManager");

		// fakeChild gets the display car as filho, plus a hidden and a visible parent, and the
		// same panel manager the menu uses.
		fakeChild fake = Add<fakeChild>("fakeChild");
		fake.filho = menu.CarroPlayer.transform;
		fake.pai = Obj("CarroEscondido").transform;
		fake.pai.position = new Vector3(0f, -20f, 0f);
		fake.NovoPai = Obj("CarroVisivel").transform;
		fake.manager = panels;

		ControleAudio audio = Add<ControleAudio>("ControleAudio");
		audio.musicas = new AudioSource[] { menu.MusicaMenu };
		audio.efeitos = new AudioSource[] { menu.Fxefect };

		Add<RateGame>("RateGame");
		FacebookLike like = Add<FacebookLike>("FacebookLike");
		like.Face = Add<UIButton>("BotaoFacebook", like.gameObject).gameObject;
		// The button is looked up again from the stored GameObject to set its label.
		like.Face.GetComponent<UIButton>().Text = "LIKE";
		like.moedasDadas = 500;
		like.Manager = panels;

		ZeemoteEzGUI zeemote = Add<ZeemoteEzGUI>("ZeemoteEzGUI", Child(panels.gameObject, "TELA_CONECTZEE"));
		zeemote.Connection = Text("Connection", zeemote.gameObject, "connect");
		zeemote.Zeemote = Text("ZeemoteNome", zeemote.gameObject);
		zeemote.Manager = panels;
	}

	/// <summary>The logo scene: the logo's material fades in once TempoLogo has counted five seconds.</summary>
	static void Logo()
	{
		TempoLogo tempo = Add<TempoLogo>("TempoLogo");
		tempo.Cam = Add<Camera>("Main Camera");
		FadeLogo fade = Add<FadeLogo>("logoRc");
		fade.gameObject.AddComponent<MeshRenderer>().material = new Material("logo");
		fade.TempoLogo = tempo;
		// The two logo components reference each other, so each can reach the other.
		tempo.logoRc = fade.gameObject;
	}
}
