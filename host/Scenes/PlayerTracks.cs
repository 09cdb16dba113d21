/*
 * Builds the scene for the player's saved circuits. It creates one panel manager holding the
 * track, contest and sharing message panels. A TrackLoadPlayer receives the piece prefabs, the
 * start and centre anchors, the texts and buttons of the TRACKS panel, and its own
 * ShareTrackManager. A VoltarMenu is tied to the same panels.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The player's own saved circuits: preview, records, race, edit and share.</summary>
	static void TrackselectionPlayer()
	{
		UIPanelManager panels = Panels("Panels", null, "TRACKS", "NO TRACKS", "NO_CONTEST", "MESSAGE_AGREEMENT_CONTEST", "MESSAGE",
			"WAITING FOR SERVER RESPONSE", "TRACK_SHARED", "SHARE_TRACK_ERROR");
		GameObject tracks = Child(panels.gameObject, "TRACKS");
		TrackLoadPlayer load = Add<TrackLoadPlayer>("TrackLoadPlayer");
		load.GeraPista = true;
		// It starts with an empty track vector and room for 100 placed pieces.
		load.pistavec = new int[0];
		load.pecas = Placeholders.Pieces();
		load.pecascolocadas = new GameObject[100];
		load.largadapivo = Obj("Largada").transform;
		load.centro = Obj("Centro").transform;
		load.Titulo = Text("Titulo", tracks);
		load.bestTime = Text("BestTime", tracks);
		load.totalTime = Text("TotalTime", tracks);
		load.Prev = Add<UIButton>("Prev", tracks).gameObject;
		load.Next = Add<UIButton>("Next", tracks).gameObject;
		load.shareTrack = Add<UIButton>("ShareTrack", tracks).gameObject;
		load.trackShared = Add<UIButton>("TrackShared", tracks).gameObject;
		// Inactive buttons are included, so Prev, Next, ShareTrack and TrackShared are labelled
		// with their upper-case names; Run and Edit are added after this loop, so they get their
		// text directly.
		foreach (UIButton b in tracks.GetComponentsInChildren<UIButton>(true)) b.Text = b.name.ToUpper();
		Add<UIButton>("Run", tracks).Text = "RUN";
		Add<UIButton>("Edit", tracks).Text = "EDIT";
		load.txtPlayerName = Text("PlayerName", Child(panels.gameObject, "NO_CONTEST"));
		load.txtEmail = Text("Email", Child(panels.gameObject, "MESSAGE_AGREEMENT_CONTEST"));
		load.panelManager = panels;
		load.manager = Add<ShareTrackManager>("ShareTrackManager");
		Add<VoltarMenu>("VoltarMenu").panelmanager = panels;
	}
}
