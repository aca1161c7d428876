// The player's input for the start program and the tests: each typed line becomes a button
// press, a mouse action, a key, typing, ticking or dragging a control, waiting, or a look at the
// screen (see README).
using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Commands
{
	/// <summary>Loads the scene list and the first scene, as the start does.</summary>
	public static void Boot(int scene)
	{
		Engine.SetScenes(SceneList.BuildOrder);
		Engine.LoadScene(scene);
		Engine.RunFrame();
	}

	/// <summary>Carries out one typed line; returns false on quit.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		Func<int, float, float> seconds = (i, none) => words.Length > i ? float.Parse(words[i], System.Globalization.CultureInfo.InvariantCulture) : none;
		try
		{
			switch (words[0])
			{
				case "quit": return false;
				case "wait":
					Engine.Wait(seconds(1, 1f));
					return true;
				case "show":
					output.Write(Show());
					return true;
				case "key":
					if (words.Length < 2) break;
					Engine.Hold(words[1], seconds(2, 0f));
					return true;
				case "wheel":
					if (words.Length < 2 || (words[1] != "forward" && words[1] != "backward")) break;
					Engine.Hold((words[1] == "backward" ? "-" : "") + "Mouse ScrollWheel", seconds(2, 0f));
					return true;
				case "click":
				case "hover":
				case "leave":
					if (words.Length < 2) break;
					string name = line.Trim().Substring(words[0].Length).Trim();
					GameObject target = Find(name);
					if (target == null) { output.WriteLine("no object " + name); return true; }
					Engine.SendMouse(target, words[0] == "click" ? "OnMouseDown" : words[0] == "hover" ? "OnMouseEnter" : "OnMouseExit");
					Engine.RunFrame();
					return true;
				case "call":
					if (words.Length < 3) break;
					output.Write(Call(words[1], words[2], words.Length > 3 ? words[3] : null));
					Engine.RunFrame();
					return true;
				case "set":
					if (words.Length < 2) break;
					output.Write(Set(words[1], words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : ""));
					Engine.RunFrame();
					return true;
			}
		}
		catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
		{
			output.WriteLine("bad value: " + line.Trim() + " (" + e.Message + ")");
			return true;
		}
		output.WriteLine("unknown: " + line.Trim());
		return true;
	}

	/// <summary>
	/// The object of that name or path; in battle, "cell X,Y" names the cell at that grid place
	/// (the generated maps' cells all share one name).
	/// </summary>
	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null || !name.StartsWith("cell ") || BattleManager.instance == null || BattleManager.instance.cellsGos == null) return go;
		string[] xy = name.Substring(5).Split(',');
		int x, y;
		CellGo[,] cells = BattleManager.instance.cellsGos;
		if (xy.Length != 2 || !int.TryParse(xy[0], out x) || !int.TryParse(xy[1], out y) || x < 0 || y < 0 || x >= cells.GetLength(0) || y >= cells.GetLength(1) || cells[x, y] == null) return null;
		return cells[x, y].gameObject;
	}

	/// <summary>Presses a button wired to METHOD on the object NAME, passing ARG as the button the handler reads.</summary>
	static string Call(string name, string method, string arg)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) return "no object " + name + "\n";
		foreach (Component c in go.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) continue;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
			{
				Type t = ps[0].ParameterType;
				if (t == typeof(GameObject)) args[0] = GameObject.Find(arg ?? "") ?? new GameObject(arg ?? "");
				else if (typeof(Component).IsAssignableFrom(t)) args[0] = GameObject.Find(arg ?? "")?.GetComponent(t);
				else args[0] = Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return "";
		}
		return "no method " + method + " on " + name + "\n";
	}

	/// <summary>
	/// Types VALUE into the input NAME, ticks (true) or clears (false) the toggle NAME, or moves the
	/// slider NAME to VALUE (0 to 1); then the control's change event runs its handlers.
	/// </summary>
	static string Set(string name, string value)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) return "no object " + name + "\n";
		UIInput input = go.GetComponent<UIInput>();
		UIToggle toggle = go.GetComponent<UIToggle>();
		UISlider slider = go.GetComponent<UISlider>();
		if (input != null) { input.value = value; EventDelegate.Execute(input.onChange); }
		else if (toggle != null) { toggle.value = bool.Parse(value); EventDelegate.Execute(toggle.onChange); }
		else if (slider != null) { slider.value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture); EventDelegate.Execute(slider.onChange); }
		else return "no input, toggle or slider on " + name + "\n";
		return "";
	}

	/// <summary>
	/// The text of every label and input on screen (active in the hierarchy, in view), with its
	/// object path; on the galaxy map, every node in view with its kind and screen place.
	/// </summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (MonoBehaviour widget in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			string text = widget is UILabel ? ((UILabel)widget).text : widget is UIInput ? ((UIInput)widget).value : null;
			if (!widget.enabled || string.IsNullOrEmpty(text) || !InView(widget.transform)) continue;
			sb.Append(PathOf(widget.transform)).Append(": ").Append(text.Replace("\n", " / ")).Append('\n');
		}
		GameManager gm = GameManager.instance;
		Camera cam = Camera.main;
		if (gm == null || cam == null) return sb.ToString();
		foreach (NodeButton node in UnityEngine.Object.FindObjectsOfType<NodeButton>())
		{
			Vector3 p = cam.WorldToScreenPoint(node.transform.position);
			if (!Engine.OnScreen(p) || node.number >= gm.currentNods.Count) continue;
			sb.Append(PathOf(node.transform)).Append(": ").Append(nodeKinds[(int)gm.currentNods[node.number].type])
				.Append(" at ").Append(Mathf.RoundToInt(p.x)).Append(',').Append(Mathf.RoundToInt(p.y));
			sb.Append(node.number == gm.currentPosition ? ", ship here\n" : "\n");
		}
		return sb.ToString();
	}

	/// <summary>What the map shows for each NodType.</summary>
	static readonly string[] nodeKinds = { "plain", "exit", "station", "story", "black hole" };

	/// <summary>
	/// Whether an interface part is in view: NGUI places it in pixels from the screen's centre, and
	/// neither it nor a widget or panel above it is faded out.
	/// </summary>
	static bool InView(Transform t)
	{
		Vector3 p = t.position;
		if (Mathf.Abs(p.x) > Screen.width / 2f || Mathf.Abs(p.y) > Screen.height / 2f) return false;
		for (; t != null; t = t.parent)
		{
			UIWidget widget = t.GetComponent<UIWidget>();
			UIPanel panel = t.GetComponent<UIPanel>();
			if ((widget != null && widget.alpha <= 0f) || (panel != null && panel.alpha <= 0f)) return false;
		}
		return true;
	}

	public static string PathOf(Transform t)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
		return path;
	}
}
