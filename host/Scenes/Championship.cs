/*
 * Builds the championship scenes: the three track-selection screens, the official races, the race
 * on the player's circuit and the win screen. Trackselection and Race take their circuits from
 * Placeholders.Designs. Both race builders place the start/finish piece through StartLine and
 * share RaceObjects for everything besides the circuit. Race lays its circuit during the build,
 * while PistaPlayer leaves it to TrackEdPlayer.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each level takes six consecutive designs of the eighteen: Novice 0–5, Advanced 6–11 and Pro
	/// 12–17.
	/// </summary>
	static void TrackselectionNovice() { Trackselection(0); }

	static void TrackselectionAdvanced() { Trackselection(6); }

	static void TrackselectionPro() { Trackselection(12); }

	/// <summary>A track-selection scene: TrackLoad with the level's six official designs, its labels and buttons, and VoltarMenu.</summary>
	static void Trackselection(int offset)
	{
		UIPanelManager panels = Panels("PanelManager", null, "TRACK SELECTION");
		GameObject panel = Child(panels.gameObject, "TRACK SELECTION");
		Add<VoltarMenu>("VoltarMenu").panelmanager = panels;
		TrackLoad load = Add<TrackLoad>("TrackLoad");
		load.dificuldadeindexajust = offset;
		load.Pistas = new string[6];
		// For Pro, offset 12 copies designs 12 to 17 into Pistas 0 to 5. The same offset goes to
		// dificuldadeindexajust.
		System.Array.Copy(Placeholders.Designs(), offset, load.Pistas, 0, 6);
		load.pecas = Placeholders.Pieces();
		// The design array starts empty, and thirty slots are given for placed pieces.
		load.pistavec = new int[0];
		load.pecascolocadas = new GameObject[30];
		load.GeraPista = true;
		load.Paidetodos = Obj("Paidetodos");
		load.largadapivo = Obj("LargadaPivo").transform;
		load.centro = Obj("Centro").transform;
		load.number = Text("Number", panel);
		load.bestTime = Text("BestTime", panel);
		load.totalTime = Text("TotalTime", panel);
		load.seletordepistas = Add<UISlider>("SeletorDePistas", panel);
		load.Prev = Add<UIButton>("Prev", panel).gameObject;
		load.Next = Add<UIButton>("Next", panel).gameObject;
		load.Run = Add<UIButton>("Run", panel).gameObject;
		load.Prev.GetComponent<UIButton>().Text = "PREV";
		load.Next.GetComponent<UIButton>().Text = "NEXT";
		load.Run.GetComponent<UIButton>().Text = "RUN";
		load.Locked = Text("Locked", panel, "LOCKED").gameObject;
		// The camera sits 500 units above the origin, where LargadaPivo and Centro are created.
		Add<Camera>("Main Camera").transform.position = new Vector3(0f, 500f, 0f);
	}

	/// <summary>An official race: TrackEd lays the circuit of the design as the editor did when the scene was made.</summary>
	static void Race(int index)
	{
		TrackEd track = Add<TrackEd>("TrackEd");
		// The design string becomes the piece index array, and pecascolocadas gets exactly one
		// slot per piece in it.
		track.pistavec = PlayerPrefsX.ConvertStringtoIntArray(Placeholders.Designs()[index]);
		track.pecas = Placeholders.Pieces();
		track.pecascolocadas = new GameObject[track.pistavec.Length];
		track.Paidetodos = Obj("Paidetodos");
		GameObject largada = StartLine(track.pecas);
		track.largada = largada.transform;
		// These are the four lane waypoints W1u to W4u of the start/finish copy.
		track.wayprimeiro1 = Child(largada, "W1u");
		track.wayprimeiro2 = Child(largada, "W2u");
		track.wayprimeiro3 = Child(largada, "W3u");
		track.wayprimeiro4 = Child(largada, "W4u");
		track.GeraPista = true;
		// Update is invoked once here, after GeraPista is set, so the circuit is laid while the
		// scene is built rather than on a later frame.
		track.SendMessage("Update");
		// The scene's name from cenasGameplay serves as the leaderboard identifier.
		RaceObjects(largada).LeaderboardID = MainScript.cenasGameplay[index];
	}

	/// <summary>The race on the player's circuit: TrackEdPlayer lays the saved design of MainScript.playerTrackName in its Start.</summary>
	static void PistaPlayer()
	{
		TrackEdPlayer track = Add<TrackEdPlayer>("TrackEdPlayer");
		track.pistavec = new int[0];
		track.pecas = Placeholders.Pieces();
		// No design is given here, and up to 100 pieces fit.
		track.pecascolocadas = new GameObject[100];
		track.Paidetodos = Obj("Paidetodos");
		GameObject largada = StartLine(track.pecas);
		track.largada = largada.transform;
		track.wayprimeiro1 = Child(largada, "W1u");
		track.wayprimeiro2 = Child(largada, "W2u");
		track.wayprimeiro3 = Child(largada, "W3u");
		track.wayprimeiro4 = Child(largada, "W4u");
		RaceObjects(largada).trackEdPlayer = track;
	}

	// The start/finish piece whose exit, the start line, is at the origin where the circuit starts and closes.
	static GameObject StartLine(GameObject[] pecas)
	{
		// Piece 10 is a straight whose exit is 400 units ahead on its z axis. Placing it at z -400
		// puts that exit on z 0, with its W1u..W4u waypoints at x -6, -2, 2 and 6.
		GameObject largada = (GameObject)Object.Instantiate(pecas[10], new Vector3(0f, 0f, -Placeholders.StraightLength), Quaternion.identity);
		largada.name = "largada";
		return largada;
	}

	/// <summary>What every race scene holds besides its circuit: grid, cars, timers, HUD, cameras and audio.</summary>
	static HUDController RaceObjects(GameObject largada)
	{
		Instanciador inst = Add<Instanciador>("Instanciador");
		PositionControl position = inst.gameObject.AddComponent<PositionControl>();
		inst.carros = Placeholders.Cars();
		inst.posicoes = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			inst.posicoes[i] = Obj("posicao" + (i + 1));
			// Grid slots alternate left and right, 10 units apart: (-3, 2, -10), (3, 2, -20), (-3,
			// 2, -30) and (3, 2, -40), all behind the start line at z 0.
			inst.posicoes[i].transform.position = new Vector3(i % 2 == 0 ? -3f : 3f, 2f, -10f - 10f * i);
		}
		// Both arrays hold four entries, one per grid slot, and start empty.
		inst.ingamecars = new GameObject[4];
		inst.OficialT = new OficialTimer[4];
		inst.Waypoints = new GameObject[] { Child(largada, "W1u"), Child(largada, "W2u"), Child(largada, "W3u"), Child(largada, "W4u") };
		inst.PlayerWay = Add<clickmove>("PlayerWay").gameObject;
		inst.Beep = Add<AudioSource>("Beep");
		inst.playercar = 3;
		inst.passby = 5;
		inst.Cam = Add<FolowCar>("FolowCar");
		Add<Skidmarks>("Skidmarks");
		NetworkRecords records = Add<NetworkRecords>("NetworkRecords");

		Camera cam = Add<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.gameObject.AddComponent<AudioListener>();
		SmoothFollow follow = cam.gameObject.AddComponent<SmoothFollow>();
		// The main camera follows the FolowCar object rather than a car directly.
		follow.target = inst.Cam.transform;
		follow.CamerasConfig = new Vector3[] { Vector3.zero, new Vector3(10f, 5f, 3f), new Vector3(20f, 10f, 3f) };

		HUDController hud = Add<HUDController>("HUDController");
		inst.HUD = hud;
		hud.camscript = inst.Cam;
		hud.networkRecords = records;
		hud.manager = Panels("PanelManager", null, "PAI DO HUD", "TELA PAUSE", "TELA VITORIA 01");
		GameObject painel = Child(hud.manager.gameObject, "PAI DO HUD");
		hud.velocimeterdigi = Add<UISlider>("Velocimetro", painel);
		hud.Lap = Text("Lap", painel);
		hud.Position = Text("Position", painel);
		hud.BestLap = Text("BestLap", painel);
		hud.CurrLap = Text("CurrLap", painel);
		hud.botao = Add<UIButton>("Control", painel);
		hud.zeemotebutton = Obj("ZeemoteButton", painel);
		GameObject pausa = Child(hud.manager.gameObject, "TELA PAUSE");
		// Each pause button shows its name upper-cased, for example "UNPAUSE".
		foreach (string b in new string[] { "UnPause", "Restart", "Quit" }) Add<UIButton>(b, pausa).Text = b.ToUpper();
		GameObject vitoria = Child(hud.manager.gameObject, "TELA VITORIA 01");
		hud.colocacao = Text("Colocacao", vitoria);
		hud.Money = Text("Money", vitoria);
		hud.posicoes = new SpriteText[4];
		hud.btimes = new SpriteText[4];
		hud.ttimes = new SpriteText[4];
		for (int i = 0; i < 4; i++)
		{
			hud.posicoes[i] = Text("Posicao" + (i + 1), vitoria);
			hud.btimes[i] = Text("MelhorVolta" + (i + 1), vitoria);
			hud.ttimes[i] = Text("TempoTotal" + (i + 1), vitoria);
		}
		hud.NextPista = Add<UIButton>("NextPista", vitoria).gameObject;
		hud.NextPista.GetComponent<UIButton>().Text = "NEXT";
		TelaWin win = Add<TelaWin>("TelaWin", vitoria);
		win.gameObject.AddComponent<UIButton>().Text = "CONTINUE";
		// Trophies, loser sign and victory music stand outside the panels: only the HUD shows them.
		hud.trofeu = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			hud.trofeu[i] = Obj("Trofeu" + (i + 1));
			Add<AudioSource>("Music", hud.trofeu[i]);
		}
		hud.trofeuAnimacao = new GameObject[] { Obj("TrofeuAnimacao") };
		hud.loser = Obj("Loser");
		hud.musicaVitoria = Obj("Music");
		win.som = hud.musicaVitoria.AddComponent<AudioSource>();
		// The victory music object starts inactive, and its AudioSource is also TelaWin's som.
		hud.musicaVitoria.active = false;

		ControleAudio audio = Add<ControleAudio>("ControleAudio");
		audio.musicas = new AudioSource[] { Add<AudioSource>("MusicaCorrida") };
		// One AudioSource serves as both Instanciador's Beep and ControleAudio's only effect.
		audio.efeitos = new AudioSource[] { inst.Beep };
		return hud;
	}

	/// <summary>The scene after the first championship win: Winscript's menu and mail buttons.</summary>
	static void Win()
	{
		Add<Winscript>("Winscript");
		Add<Camera>("Main Camera");
	}
}
