using UnityEngine;

/// <summary>
/// The placeholders that stand in for the game's art: car and track-piece prefabs (empty objects with the
/// scripts and named parts the code looks up). They hold no game rule.
/// </summary>
public static partial class Placeholders
{
	// Pieces larger than the 120 units at which the player's car takes its next waypoint (IACar).
	public const float CurveRadius = 200f, StraightLength = 400f;
	static readonly float[] lanes = { -6f, -2f, 2f, 6f };

	/// <summary>The car prefabs, index = car model (MainScript.Equipamentos[0], IdCar - 1), 19 of them.</summary>
	public static GameObject[] Cars()
	{
		GameObject[] cars = new GameObject[19];
		for (int i = 0; i < cars.Length; i++)
		{
			GameObject root = new GameObject("car" + i.ToString("00"));
			root.AddComponent<Rigidbody>().mass = 320;
			root.AddComponent<AudioSource>();
			Car car = root.AddComponent<Car>();
			car.osr = new AnimationCurve(new Keyframe(0, 1), new Keyframe(5, 1));
			car.wayfolow = true;
			car.peel = Scenes.Add<AudioSource>("peel", root);
			car.antena = Scenes.Add<MeshRenderer>("anteninha", root).gameObject;
			Scenes.Add<Rigidbody>("joint2", car.antena);
			WheelCollider[] wheels = new WheelCollider[4];
			for (int w = 0; w < 4; w++)
			{
				wheels[w] = Scenes.Add<WheelCollider>("roda" + (w + 1), root);
				wheels[w].transform.localPosition = new Vector3(w % 2 == 0 ? -1 : 1, 0, w < 2 ? 1.5f : -1.5f);
				Alinhamentoderoda alinha = wheels[w].gameObject.AddComponent<Alinhamentoderoda>();
				alinha.CorrespondingCollider = wheels[w];
				alinha.FlipWeel = w % 2 == 0;
				RodaChoose choose = Scenes.Add<RodaChoose>("malha", wheels[w].gameObject);
				choose.gameObject.AddComponent<MeshRenderer>();
				alinha.Malha = choose.pneu = choose.gameObject;
				choose.frontal = w < 2;
				choose.pneus = new Material[6];
				choose.rodas = new GameObject[6];
				for (int k = 0; k < 6; k++)
				{
					choose.pneus[k] = new Material("pneu" + k);
					choose.rodas[k] = Scenes.Add<MeshRenderer>("aro" + k, choose.gameObject).gameObject;
				}
			}
			car.w1 = wheels[0];
			car.w2 = wheels[1];
			car.w3 = wheels[2];
			car.w4 = wheels[3];
			root.AddComponent<Skidwheed>();
			IACar ia = root.AddComponent<IACar>();
			ia.Waypoints = new GameObject[4];
			ia.IdealLap = new int[100];
			ia.Currentsector = new int[5];
			ia.CurrentsectorAcell = new int[5];
			ia.IdealSectorTimes = new float[20];
			root.AddComponent<OficialTimer>();
			cars[i] = Engine.Prefab(root);
		}
		return cars;
	}

	/// <summary>The track-piece prefabs 0..12: straights go forward, curves turn, 10 is the start/finish.</summary>
	public static GameObject[] Pieces()
	{
		GameObject[] pieces = new GameObject[13];
		for (int i = 0; i < pieces.Length; i++)
		{
			GameObject piece = new GameObject("peca" + i);
			piece.AddComponent<MeshRenderer>().material = new Material("pista_RC");
			// 1, 3, 5 turn right and 2, 4, 6 turn left by 90 degrees; the others go straight on.
			int turn = i >= 1 && i <= 6 ? (i % 2 == 1 ? 1 : -1) : 0;
			Transform exit = Scenes.Obj("locator1", piece).transform;
			Place(exit, turn, 0f, 1f);
			for (int lane = 0; lane < 4; lane++)
			{
				nextWay u = Scenes.Add<nextWay>("W" + (lane + 1) + "u", piece);
				Place(u.transform, turn, lanes[lane], 1f);
				u.finish = i == 10;
				if (turn == 0) continue;
				nextWay p = Scenes.Add<nextWay>("W" + (lane + 1) + "p", piece);
				Place(p.transform, turn, lanes[lane], 0.5f);
				p.Proximo = u.gameObject;
			}
			if (i == 10) Scenes.Obj("joint2", piece);
			pieces[i] = Engine.Prefab(piece);
		}
		return pieces;
	}

	// Puts a point of the piece at the given part of its length, on the lane that far right of its centre line.
	static void Place(Transform t, int turn, float lane, float part)
	{
		if (turn == 0)
		{
			t.localPosition = new Vector3(lane, 0, StraightLength * part);
			return;
		}
		float angle = 90f * part * Mathf.Deg2Rad, radius = CurveRadius - turn * lane;
		t.localPosition = new Vector3(turn * CurveRadius - turn * radius * (float)System.Math.Cos(angle), 0, radius * (float)System.Math.Sin(angle));
		t.localRotation = Quaternion.Euler(0, turn * 90f * part, 0);
	}

	/// <summary>The official track designs, index = track index of MainScript.cenasGameplay, in TrackLoad's Pistas form.</summary>
	public static string[] Designs()
	{
		// Each closes on itself: it starts at the start line heading forward and its last piece, the start/finish 10,
		// ends there again.
		return new string[] {
			"0|1|3|7|8|5|1|10",
			"0|1|3|2|5|7|1|8|3|10",
			"0|1|3|7|8|9|5|1|11|10",
			"0|7|1|8|3|5|2|9|11|1|3|10",
			"0|1|7|8|3|9|5|2|1|11|3|10",
			"0|1|7|3|8|9|5|2|1|3|11|10",
			"0|1|7|3|8|9|11|12|5|1|0|2|3|10",
			"0|1|3|7|8|2|9|5|1|11|12|3|0|10",
			"0|1|3|2|7|5|4|1|3|8|9|11|5|10",
			"0|7|1|8|3|9|11|12|0|7|5|8|1|9|11|10",
			"0|7|8|1|3|9|2|5|11|12|0|1|3|4|5|10",
			"0|1|3|5|7|1|2|4|8|6|9|11|3|5|1|10",
			"0|7|1|2|3|8|5|9|11|1|4|12|3|6|5|1|0|10",
			"0|1|7|2|3|8|5|9|11|12|0|1|7|8|9|3|11|10",
			"0|1|2|3|7|8|5|9|4|1|3|11|12|6|5|0|1|10",
			"0|2|1|7|3|8|9|11|5|12|0|1|4|7|8|3|9|5|11|10",
			"0|7|8|1|9|11|12|3|0|7|8|5|1|2|4|3|6|5|1|10",
			"0|7|1|2|8|3|4|5|9|1|11|12|0|7|3|8|9|6|11|5|1|10" };
	}
}
