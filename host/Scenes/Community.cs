using UnityEngine;

public static partial class Scenes
{
	/// <summary>The shared circuits: lists of four a screen, a circuit's details, download, rate and race.</summary>
	static void SelectionPistasPlayers()
	{
		PistasPlayers p = Add<PistasPlayers>("PistasPlayers");
		p.shareTrackManager = Add<ShareTrackManager>("ShareTrackManager");
		p.panelManager = Panels("Panels", null, "PistasMenu", "PistaPanel", "RATE_Star", "CONFIRMATION", "LOADING", "ERROR", "Download_First");
		GameObject menu = Child(p.panelManager.gameObject, "PistasMenu");
		GameObject detail = Child(p.panelManager.gameObject, "PistaPanel");
		p.Rated = Child(p.panelManager.gameObject, "RATE_Star");
		// The message dialog is shown by moving it in front, apart from the panels.
		p.confirmation = Obj("Confirmation");
		Add<Camera>("Main Camera").tag = "MainCamera";
		p.PistasCamera = Add<Camera>("PistasCamera");
		p.PistaDetalheCam = Add<Camera>("PistaDetalheCam");
		p.cameraLuz = Add<Light>("Luz");
		p.CopyScale = Obj("CopyScale");
		p.marcador = Obj("Marcador");
		p.newest_Pos = Obj("NewestPos");
		p.topRated_Pos = Obj("TopRatedPos");

		// Rows of the list and the stars of the rows, the details and the rating (an enabled renderer covers a star).
		p.pistaPanel = new GameObject[4];
		p.trackname = new SpriteText[4];
		p.username = new SpriteText[4];
		MeshRenderer[][] stars = new MeshRenderer[6][];
		for (int i = 0; i < 6; i++)
		{
			GameObject holder = i < 4 ? Obj("Pista" + i, menu) : Obj("Estrelas", i == 4 ? detail : p.Rated);
			stars[i] = new MeshRenderer[5];
			for (int s = 0; s < 5; s++) stars[i][s] = Add<MeshRenderer>("Estrela" + s, holder);
			if (i >= 4) continue;
			p.pistaPanel[i] = holder;
			p.trackname[i] = Text("Nome", holder);
			p.username[i] = Text("Autor", holder);
		}
		p.estrelasTrack1 = stars[0];
		p.estrelasTrack2 = stars[1];
		p.estrelasTrack3 = stars[2];
		p.estrelasTrack4 = stars[3];
		p.estrelaAtual = stars[4];
		p.estrelaRender = stars[5];
		// The previews of the four rows and of the circuit in details.
		ListaPecas lista = Add<ListaPecas>("ListaPecas");
		lista.pecas = Placeholders.Pieces();
		p.pistas = new MontaPista[4];
		for (int i = 0; i < 5; i++)
		{
			MontaPista preview = Add<MontaPista>(i < 4 ? "Preview" + i : "PreviewAtual");
			preview.pecas = lista;
			preview.pecascolocadas = new GameObject[100];
			preview.largadapivo = Obj("Largada", preview.gameObject).transform;
			preview.centro = Obj("Centro" + i).transform;
			if (i < 4) p.pistas[i] = preview; else p.pistaAtual = preview;
		}

		p.trackselecionada = Text("NomePista", detail);
		p.createdname = Text("Autor", detail);
		p.bestLap = Text("MelhorVolta", detail);
		p.downloaded = Text("Downloads", detail);
		p.RACE = Add<UIButton>("Race", detail).gameObject;
		p.FeedBackRateTrack = Text("FeedBackRate", p.Rated);
		p.FeedBackText = Text("FeedBack", p.confirmation);
		// Buttons whose state the script sets stay out of the panels, which show their whole subtree.
		p.Download = Add<UIButton>("Download").gameObject;
		p.Delete = Add<UIButton>("Delete").gameObject;
		p.RATE_Btn = Add<UIButton>("Rate").gameObject;
		p.prev = Add<UIButton>("Prev").gameObject;
		p.next = Add<UIButton>("Next").gameObject;
		foreach (GameObject b in new GameObject[] { p.RACE, p.Download, p.Delete, p.RATE_Btn, p.prev, p.next })
			b.GetComponent<UIButton>().Text = b.name.ToUpper();
		p.Download.SetActiveRecursively(false);
		p.Delete.SetActiveRecursively(false);
		p.RATE_Btn.SetActiveRecursively(false);
	}

	/// <summary>The downloaded circuits, one at a time: preview, best lap, race, edit, details and browse.</summary>
	static void TrackselectionDownloaded()
	{
		DownloadedTrackLoad d = Add<DownloadedTrackLoad>("DownloadedTrackLoad");
		d.panelManager = Panels("Panels", null, "TRACKS", "EMPTY WARN");
		GameObject tracks = Child(d.panelManager.gameObject, "TRACKS");
		d.Titulo = Text("Titulo", tracks);
		d.bestTime = Text("BestTime", tracks);
		d.botaoRace = Add<UIButton>("Race", tracks).gameObject;
		d.botaoBrowse = Add<UIButton>("Browse", tracks).gameObject;
		d.setaNext = Add<UIButton>("Next").gameObject;
		d.setaPrev = Add<UIButton>("Prev").gameObject;
		foreach (GameObject b in new GameObject[] { d.botaoRace, d.botaoBrowse, d.setaNext, d.setaPrev })
			b.GetComponent<UIButton>().Text = b.name.ToUpper();
		d.copyScale = Obj("CopyScale");
		d.moedas = new GameObject[] { Obj("Moeda", Obj("Moedas")) };
		d.pistavec = new int[0];
		d.pecas = Placeholders.Pieces();
		d.pecascolocadas = new GameObject[100];
		d.largadapivo = Obj("Largada").transform;
		d.centro = Obj("Centro").transform;
		d.detailsManager = Add<ShareTrackManager>("ShareTrackManager");
	}
}
