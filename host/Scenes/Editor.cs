/*
 * Builds the track editor scene around one TrackEditor. It sets up twelve panels, the piece
 * prefabs, a start line copied from the closing piece's waypoints, the arrow and ball controls,
 * and the save and load screens. A TestaTrack test drive shares the editor's camera and start
 * waypoints; its second camera, player control and HUD start switched off, so the scene opens in
 * editing.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The track editor: TrackEditor with its panels, pieces, start line, ghost, arrow and ball buttons, orbit camera, save and load, and TestaTrack's test drive.</summary>
	static void Editor()
	{
		UIPanelManager panels = Panels("Paineis", null, "EDITOR", "TIPS", "EDITOR SAVE", "SAVE", "SAVE OVERWRITE", "FECHA PISTA", "LOAD",
			"ERROR", "ConfirmaMenu", "ConfirmaLoad", "Referencia", "Referencia2");
		TrackEditor editor = Add<TrackEditor>("TrackEditor");
		editor.manager = panels;
		editor.pecas = Placeholders.Pieces();
		// The design and the placed objects each have room for up to 100 pieces.
		editor.pistavec = new int[100];
		editor.pecascolocadas = new GameObject[100];
		editor.rotatione = Quaternion.identity;
		editor.largadapivo = Obj("LargadaPivo").transform;
		editor.chao = Obj("chao").transform;
		// The ground sits 50 units below the track.
		editor.chao.position = new Vector3(0f, -50f, 0f);
		editor.m1 = new Material("pista_RC");
		editor.m2 = new Material("pista_RC_adicional");
		editor.om1 = new Material("pista_RC_selecionada");
		// There are plain and additional track materials, each with a selected variant.
		editor.om2 = new Material("pista_RC_adicional_selecionada");

		// The start line: a lane waypoint for each of the closing piece's, in the same order, that the first piece continues.
		GameObject largada = Obj("largada");
		editor.largada = largada.transform;
		// Piece 10 is a straight, so it holds only W1u..W4u, and inactive children are searched
		// too. Each copy keeps the original's x and moves to z 0, putting the start line across
		// the origin.
		foreach (nextWay w in editor.pecas[10].GetComponentsInChildren<nextWay>(true)) Add<nextWay>(w.name, largada).transform.position = new Vector3(w.transform.position.x, 0f, 0f);
		editor.wayprimeiro1 = Child(largada, "W1u");
		editor.wayprimeiro2 = Child(largada, "W2u");
		editor.wayprimeiro3 = Child(largada, "W3u");
		editor.wayprimeiro4 = Child(largada, "W4u");

		Camera cam = Add<Camera>("Main Camera");
		cam.gameObject.AddComponent<AudioSource>();
		cam.transform.position = new Vector3(-100f, 700f, 0f);
		// One transform serves as both minhacamera and mainCam, and the same camera is the test
		// drive's cam1.
		editor.minhacamera = editor.mainCam = cam.transform;
		editor.orbitCamScript = cam.gameObject.AddComponent<OrbitCam>();

		// The arrow and ball buttons turn with the next piece; each calls its TrackEditor method.
		editor.controles = Obj("controles");
		MudaCorSetasEditor[] setas = new MudaCorSetasEditor[5];
		UIButton3D[] botoes = new UIButton3D[5];
		string[] nomes = { "BolinhaReta", "BolinhaDir", "BolinhaEsq", "SetaAvancar", "SetaVoltar" };
		for (int i = 0; i < 5; i++)
		{
			setas[i] = Add<MudaCorSetasEditor>(nomes[i], editor.controles);
			setas[i].gameObject.AddComponent<MeshRenderer>().material = new Material("seta");
			botoes[i] = setas[i].gameObject.AddComponent<UIButton3D>();
		}
		// The order of nomes fixes the mapping: indexes 0 to 2 are the Bolinha entries and 3 and 4
		// the Seta entries. Each script and its 3D button share an index.
		editor.Bolinha1 = setas[0]; editor.Bolinha2 = setas[1]; editor.Bolinha3 = setas[2]; editor.Seta1 = setas[3]; editor.Seta2 = setas[4];
		editor.bolinha01 = botoes[0]; editor.bolinha02 = botoes[1]; editor.bolinha03 = botoes[2]; editor.seta01 = botoes[3]; editor.seta02 = botoes[4];

		GameObject hud = Obj("BotoesEditor");
		Add<UIButton>("Modo", hud).Text = "MODE";
		Add<UIButton>("Arquivo", hud).Text = "SAVE/LOAD";
		Add<UIButton>("Menu", hud).Text = "MENU";
		// The mode label has no parent and is also the test drive's hud2.
		editor.modeText = Text("ModoTexto", null);
		GameObject bar = Obj("BotoesPista");
		editor.botaosalvar = Add<UIButton>("BotaoSalvar", bar).gameObject;
		editor.botaoeditar = Add<UIButton>("BotaoFechar", bar).gameObject;
		editor.botaoreabrir = Add<UIButton>("BotaoReabrir", bar).gameObject;
		editor.botaotest = Add<UIButton>("BotaoTestar", bar).gameObject;
		editor.botaosalvar.GetComponent<UIButton>().Text = "SAVE";
		editor.botaoeditar.GetComponent<UIButton>().Text = "CLOSE TRACK";
		editor.botaoreabrir.GetComponent<UIButton>().Text = "REOPEN";
		editor.botaotest.GetComponent<UIButton>().Text = "TEST";

		Text("Dica", Child(panels.gameObject, "TIPS"), "Build your track piece by piece");
		Add<UIButton>("Salvar", Child(panels.gameObject, "EDITOR SAVE")).Text = "SAVE";
		Add<UIButton>("Carregar", Child(panels.gameObject, "EDITOR SAVE")).Text = "LOAD";
		GameObject save = Child(panels.gameObject, "SAVE");
		editor.pistalabel = Text("NomePista", save);
		Add<UIButton>("Confirmar", save).Text = "SAVE";
		Text("Aviso", Child(panels.gameObject, "SAVE OVERWRITE"), "A track with this name exists. Overwrite?");
		Text("Aviso", Child(panels.gameObject, "FECHA PISTA"), "Close the track to race on it");
		Text("Aviso", Child(panels.gameObject, "ERROR"), "A piece is below the ground");
		Text("Aviso", Child(panels.gameObject, "ConfirmaMenu"), "Back to the menu?");
		Text("Aviso", Child(panels.gameObject, "ConfirmaLoad"), "Load this track?");
		GameObject load = Child(panels.gameObject, "LOAD");
		editor.list = Add<UIScrollList>("ListaPistas", load);
		editor.listItem = Engine.Prefab(Add<UIListItem>("ItemPista").gameObject);
		editor.BarraRolagem = Obj("BarraRolagem", load);
		Add<VoltarMenu>("VoltarMenu").panelmanager = panels;

		// The test drive: a car on the start line, its follow camera and speed HUD.
		TestaTrack teste = Add<TestaTrack>("TestaTrack");
		teste.transform.position = new Vector3(0f, 1f, 0f);
		// A whole set of 19 car prefabs is built, and only the first is kept.
		teste.carro = Placeholders.Cars()[0];
		// The test car takes the same four start waypoints as the editor.
		teste.Waypoints = new GameObject[] { editor.wayprimeiro1, editor.wayprimeiro2, editor.wayprimeiro3, editor.wayprimeiro4 };
		teste.script = editor;
		teste.cam1 = cam;
		teste.cam2 = Add<Camera>("CameraTeste");
		teste.camscript = teste.cam2.gameObject.AddComponent<FolowCar>();
		teste.cam2.gameObject.active = false;
		teste.cm = Add<clickmove>("PlayerWay");
		// The second camera and the player control start off.
		teste.cm.enabled = false;
		teste.hud1 = hud;
		teste.hud2 = editor.modeText.gameObject;
		teste.Teste = Obj("Teste");
		Add<UIButton>("BotaoFimTeste", teste.Teste).Text = "END TEST";
		teste.hudcontroller = Add<HUDController>("HUD", teste.Teste);
		teste.hudcontroller.velocimeterdigi = Add<UISlider>("Velocimetro", teste.Teste);
		// The test HUD gets an empty trophy array.
		teste.hudcontroller.trofeu = new GameObject[0];
		// The whole test subtree, with its end button, HUD and speed slider, starts inactive.
		teste.Teste.SetActiveRecursively(false);
	}
}
