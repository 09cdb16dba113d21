// Stand-in for the game's track-sharing web server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

// Keeps the shared tracks in memory and answers with {"status":"OK", ...} JSON, which the game's
// Request*ParseJSON classes read. Run: dotnet run --project stubs/GameServer -- PORT (0 picks a free port).
public class GameServer
{
	public class Track
	{
		public int Id;
		public string Name;
		public string CreatedBy;
		public string Content;
		public string BestLap = "0";
		public int Version = 1;
		public int Downloads;
		public bool Participating;
		public List<int> Ratings = new List<int>();

		public int RatingAverage { get { return Ratings.Count == 0 ? 0 : (int)Math.Round(Ratings.Average()); } }
	}

	public int Port { get; private set; }
	public List<Track> Tracks = new List<Track>();
	// The scene_item of every statistics post, in order.
	public List<string> Statistics = new List<string>();

	HttpListener listener;
	Thread thread;
	int nextId = 1;

	public static void Main(string[] args)
	{
		GameServer server = Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		Console.WriteLine("Serving on http://127.0.0.1:" + server.Port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public static GameServer Start(int port)
	{
		GameServer server = new GameServer();
		server.Port = port != 0 ? port : FreePort();
		server.listener = new HttpListener();
		server.listener.Prefixes.Add("http://127.0.0.1:" + server.Port + "/");
		server.listener.Start();
		server.thread = new Thread(server.Serve) { IsBackground = true };
		server.thread.Start();
		return server;
	}

	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public void Stop()
	{
		listener.Close();
		thread.Join();
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return; // stopped
			}
			string path = context.Request.Url.AbsolutePath;
			Dictionary<string, List<string>> form = ReadForm(context.Request);
			object reply;
			lock (this)
				reply = Answer(path.Substring(path.LastIndexOf('/') + 1), form);
			byte[] body = reply == null ? new byte[0] : new UTF8Encoding(false).GetBytes(JsonSerializer.Serialize(reply));
			context.Response.StatusCode = reply == null ? 404 : 200;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	// The form is urlencoded, and the game escaped each value once more before adding it (space as '+'),
	// so values are decoded twice.
	static Dictionary<string, List<string>> ReadForm(HttpListenerRequest request)
	{
		Dictionary<string, List<string>> form = new Dictionary<string, List<string>>();
		string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
			string value = eq < 0 ? "" : WebUtility.UrlDecode(WebUtility.UrlDecode(pair.Substring(eq + 1)));
			if (!form.ContainsKey(key))
				form[key] = new List<string>();
			form[key].Add(value);
		}
		return form;
	}

	object Answer(string route, Dictionary<string, List<string>> form)
	{
		Func<string, string> field = name => form.ContainsKey(name) ? form[name][0] : null;
		Track track;
		switch (route)
		{
		case "add_track.php":
			track = field("action") == "1" ? Find(field("id")) : null;
			if (track == null)
			{
				track = new Track { Id = nextId++ };
				Tracks.Add(track);
			}
			else
				track.Version++;
			track.Name = field("name");
			track.CreatedBy = field("createdBy") ?? "";
			track.Content = field("content");
			track.BestLap = field("score") ?? track.BestLap;
			track.Participating = field("participating") == "1";
			return new { status = "OK", id = track.Id.ToString(), trackVersion = track.Version };
		case "list_track.php":
		case "list_track_to_contest.php":
			IEnumerable<Track> tracks = route == "list_track.php" ? Tracks : Tracks.Where(t => t.Participating);
			tracks = field("type") == "TOP_RATED"
				? tracks.OrderByDescending(t => t.RatingAverage).ThenByDescending(t => t.Id)
				: tracks.OrderByDescending(t => t.Id);
			return List(tracks.ToList(), ToInt(field("viewPage")), ToInt(field("nextPage")));
		case "share_track_contest_lists.php":
			return List(new List<Track>(), ToInt(field("viewPage")), 0);
		case "get_track.php":
			track = Find(field("id"));
			return track == null ? Error() : List(new List<Track> { track }, 1, 0);
		case "download_track.php":
			track = Find(field("id"));
			if (track == null)
				return Error();
			track.Downloads++;
			return Ok();
		case "rate_track.php":
			track = Find(field("id"));
			if (track == null)
				return Error();
			track.Ratings.Add(ToInt(field("rate")));
			return Ok();
		case "check_update_track.php":
			// Each item is "<id>-<version the game holds>"; the tracks changed since are returned.
			List<Track> updated = new List<Track>();
			foreach (string item in form.ContainsKey("trackVersion[]") ? form["trackVersion[]"] : new List<string>())
			{
				string[] idVersion = item.Split('-');
				track = Find(idVersion[0]);
				if (track != null && track.Version > ToInt(idVersion[idVersion.Length - 1]))
					updated.Add(track);
			}
			return List(updated, updated.Count, 0);
		case "statistics.php":
			Statistics.Add(field("scene_item"));
			return Ok();
		case "share_track_contest_rules.php":
		case "share_track_contest_check_track.php":
		case "special_offers.php":
			return Ok();
		}
		return null;
	}

	Track Find(string id)
	{
		return Tracks.FirstOrDefault(t => t.Id.ToString() == id);
	}

	static int ToInt(string text)
	{
		int value;
		int.TryParse(text, out value);
		return value;
	}

	static object Ok()
	{
		return new { status = "OK" };
	}

	static object Error()
	{
		return new { status = "ERROR" };
	}

	// viewPage is the page size and nextPage the 0-based page index.
	static object List(List<Track> tracks, int pageSize, int page)
	{
		pageSize = Math.Max(1, pageSize);
		return new
		{
			status = "OK",
			numPages = ((tracks.Count + pageSize - 1) / pageSize).ToString(),
			totalTracks = tracks.Count.ToString(),
			listTracks = tracks.Skip(page * pageSize).Take(pageSize).Select(t => new
			{
				idUserTrack = t.Id.ToString(),
				name = t.Name,
				createdBy = t.CreatedBy,
				content = t.Content,
				downloaded = t.Downloads.ToString(),
				ratingAverage = t.RatingAverage.ToString(),
				trackVersion = t.Version.ToString(),
				bestLap = t.BestLap,
				country = "",
				trackWinner = "0"
			})
		};
	}
}
