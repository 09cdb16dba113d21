/*
 * Turns one typed line into an action on the running scene and returns the reply as a string.
 * Execute splits the line into words and dispatches on the first word. Find looks controls up
 * among active objects by name, and Num parses numbers with the invariant culture. Any exception
 * comes back as an "error:" reply, so the input loop keeps running.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The typed commands of the start program. Each works a control as the user would: EZ GUI buttons call a
/// script method by name (send), sliders, text fields and lists take a value, the keys, buttons, axes and
/// touches go to the engine's input.
/// </summary>
public static class Commands
{
	public static string Execute(string line)
	{
		// Empty entries are dropped, so words may be separated by runs of spaces. Where free text
		// is taken, the words are joined again with single spaces, so "text Name  a  b" sets "a
		// b".
		string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		try
		{
			switch (w[0])
			{
				case "frames":
					int n = w.Length > 1 ? int.Parse(w[1]) : 1;
					// N defaults to 1. The loop stops early once a frame requests quitting, so
					// "frames 100" can run fewer frames.
					for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame();
					return "scene " + Application.loadedLevelName + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture);
				case "send":
					GameObject target = Find(w[1]);
					// Checking first gives a clear reply when no script on the object declares the
					// method. The words after the method become one string argument: "send Car
					// Boost 2 3" passes "2 3", and with no extra words the argument is null.
					if (!Array.Exists(target.GetComponents<MonoBehaviour>(), m => HasMethod(m.GetType(), w[2])))
						return "error: no script on " + w[1] + " has " + w[2];
					target.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null, SendMessageOptions.RequireReceiver);
					return "sent " + w[2] + " to " + w[1];
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
					return "key " + w[1];
				case "button":
					Input.PressButton(w[1]);
					return "button " + w[1];
				case "axis":
					Input.SetAxis(w[1], Num(w[2]));
					return "axis " + w[1] + " " + w[2];
				case "touch":
					// Six or more words make a drag from the first point to the second, with the
					// sixth word parsed as an integer. Fewer words make a touch at one point. The
					// reply names only the first point in both cases.
					if (w.Length > 5) Input.Drag(new Vector2(Num(w[1]), Num(w[2])), new Vector2(Num(w[3]), Num(w[4])), int.Parse(w[5]));
					else Input.Touch(new Vector2(Num(w[1]), Num(w[2])));
					return "touch " + w[1] + " " + w[2];
				case "slider":
					Find(w[1]).GetComponent<UISlider>().Value = Num(w[2]);
					return "slider " + w[1] + " " + w[2];
				case "text":
					string text = w.Length > 2 ? string.Join(" ", w, 2, w.Length - 2) : "";
					GameObject field = Find(w[1]);
					// A text field takes the text when the object has one; otherwise the object
					// must carry a SpriteText.
					if (field.GetComponent<UITextField>() != null) field.GetComponent<UITextField>().Text = text;
					else field.GetComponent<SpriteText>().Text = text;
					return "text " + w[1] + " = " + text;
				case "select":
					Find(w[1]).GetComponent<UIScrollList>().SetSelectedItem(int.Parse(w[2]));
					return "selected " + w[2] + " in " + w[1];
				case "panel":
					UIPanelManager manager = Find(w[1]).GetComponent<UIPanelManager>();
					// Any word but "back" moves forward. The reply reads the current panel after
					// the move.
					if (w[2] == "back") manager.MoveBack(); else manager.MoveForward();
					return "panel " + manager.CurrentPanel.name;
				case "show": return Show();
				case "objects": return Objects();
				case "prefs": return Prefs();
				case "quit":
					Engine.quitRequested = true;
					return "bye";
				default: return "error: unknown command " + w[0];
			}
		}
		catch (Exception e)
		{
			// A command given too few words indexes past the end of w, which is reported as
			// "missing argument". Failed parses and lookups report their own message.
			return "error: " + (e is IndexOutOfRangeException ? "missing argument" : e.Message);
		}
	}

	static bool HasMethod(Type type, string name)
	{
		// Walks from the script's class up to, but not including, MonoBehaviour. Only methods the
		// project's classes declare, of any visibility, can match.
		for (; type != typeof(MonoBehaviour); type = type.BaseType)
			if (Array.Exists(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), mi => mi.Name == name))
				return true;
		return false;
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		// GameObject.Find sees only active objects, and Execute turns this exception into its
		// error reply.
		if (go == null) throw new ArgumentException("no active object " + name);
		return go;
	}

	static string Path(Component c)
	{
		string path = c.name;
		// Prefixes each ancestor's name, giving a root-first path such as "PanelManager/TELA
		// PAUSE/Quit".
		for (Transform t = c.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	/// <summary>The screen: the scene, each panel manager's current panel and the text of every active control.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (UIPanelManager m in Object.FindObjectsOfType(typeof(UIPanelManager)))
			sb.Append("panels " + Path(m) + ": " + (m.CurrentPanel ? m.CurrentPanel.name : "(none)") + "\n");
		foreach (SpriteText t in Object.FindObjectsOfType(typeof(SpriteText)))
			sb.Append("text " + Path(t) + ": " + t.Text + "\n");
		foreach (UIButton b in Object.FindObjectsOfType(typeof(UIButton)))
			sb.Append("button " + Path(b) + ": " + b.Text + "\n");
		foreach (UISlider s in Object.FindObjectsOfType(typeof(UISlider)))
			sb.Append("slider " + Path(s) + ": " + s.Value.ToString(CultureInfo.InvariantCulture) + "\n");
		// TrimEnd drops the last newline. A scene with none of these controls yields only the
		// scene line.
		return sb.ToString().TrimEnd();
	}

	/// <summary>The active objects that carry scripts, by the name send takes.</summary>
	public static string Objects()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
		{
			List<string> scripts = new List<string>();
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) scripts.Add(m.GetType().Name);
			if (scripts.Count > 0) sb.Append(go.name + ": " + string.Join(", ", scripts) + "\n");
		}
		return sb.ToString().TrimEnd();
	}

	public static string Prefs()
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in PlayerPrefs.All())
			sb.Append(pair.Key + " = " + pair.Value.Replace("\n", "\\n") + "\n");
		return sb.ToString().TrimEnd();
	}
}
