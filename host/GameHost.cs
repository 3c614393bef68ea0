// The start's command side: loads `Base`, runs frames and turns typed commands into touches, then
// prints what the screen shows. The host program and the tests drive the game through this class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameHost
{
	public void Start()
	{
		EngineHost.Reset();
		EngineHost.SceneBuilder = SceneBuilder.Build;
		SceneBuilder.RegisterPrefabs();
		SceneManager.LoadScene("Base", LoadSceneMode.Single);
		EngineHost.Step();
	}

	/// <summary>Runs one command and the frame after it; returns what it prints.</summary>
	public string Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		string output = "";
		switch (words[0])
		{
			case "wait":
				EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "tap":
				output = Tap(words[1], words[2], words.Length > 3 ? words[3] : null);
				break;
			case "type":
				output = Type(words[1], string.Join(" ", words.Skip(2)));
				break;
			case "set":
				output = Set(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "back":
				EngineHost.PressBack();
				break;
			case "pause":
				EngineHost.Pause();
				break;
			case "resume":
				EngineHost.Resume();
				break;
			case "show":
				return Show();
			case "tree":
				return Tree(words.Length > 1 ? words[1] : null);
			case "quit":
				EngineHost.Quit();
				return "";
			default:
				return "unknown command: " + words[0];
		}
		EngineHost.Step();
		return output;
	}

	/// <summary>The object at PATH: the first part is a scene root's name, the rest a path below it; a name that several
	/// children share is told apart as NAME#2, NAME#3, ...</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		foreach (GameObject root in Roots().Where(r => r.name == parts[0]))
		{
			Transform at = root.transform;
			for (int i = 1; i < parts.Length && at != null; i++)
			{
				string[] name = parts[i].Split('#');
				int nth = name.Length > 1 ? int.Parse(name[1]) : 1;
				at = Enumerable.Range(0, at.childCount).Select(at.GetChild).Where(c => c.name == name[0]).Skip(nth - 1).FirstOrDefault();
			}
			if (at != null)
				return at.gameObject;
		}
		return null;
	}

	static IEnumerable<GameObject> Roots()
	{
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			Scene scene = SceneManager.GetSceneAt(i);
			if (scene.isLoaded)
				foreach (GameObject root in scene.GetRootGameObjects())
					yield return root;
		}
	}

	string Tap(string path, string method, string arg)
	{
		GameObject target = Find(path);
		if (target == null || !target.activeInHierarchy)
			return "refused: " + path + " is not shown";
		UIButton button = target.GetComponent<UIButton>();
		if (button != null && !button.enabled)
			return "refused: " + path + " is disabled";
		// the touch reaches the tapped object, or the nearest parent that has the method (an item's button)
		for (Transform receiver = target.transform; receiver != null; receiver = receiver.parent)
		{
			MethodInfo handler = receiver.GetComponents<MonoBehaviour>()
				.SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				.FirstOrDefault(m => m.Name == method);
			if (handler == null)
				continue;
			ParameterInfo parameter = handler.GetParameters().FirstOrDefault();
			if (parameter != null && parameter.ParameterType == typeof(GameObject))
				receiver.gameObject.SendMessage(method, target);
			else if (arg != null)
				receiver.gameObject.SendMessage(method, int.Parse(arg));
			else
				receiver.gameObject.SendMessage(method);
			return "";
		}
		return "refused: nothing at " + path + " answers " + method;
	}

	string Type(string path, string text)
	{
		GameObject target = Find(path);
		if (target == null)
			return "refused: no " + path;
		UIInput input = target.GetComponent<UIInput>();
		if (input != null)
			input.value = text;
		else
			target.GetComponent<UILabel>().text = text;
		return "";
	}

	string Set(string path, float value)
	{
		GameObject target = Find(path);
		UIProgressBar bar = target == null ? null : target.GetComponent<UIProgressBar>();
		if (bar == null)
			return "refused: no slider at " + path;
		bar.value = value;
		return "";
	}

	string Show()
	{
		var text = new StringBuilder();
		var scenes = SceneStack();
		text.AppendLine("scene: " + (scenes.Count > 0 ? scenes[scenes.Count - 1] : ""));
		text.AppendLine("stack: " + string.Join(" > ", scenes));
		text.AppendLine("layers: " + string.Join(", ", OpenLayers()));
		foreach (GameObject root in Roots())
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
				if (!string.IsNullOrEmpty(label.text))
					text.AppendLine("label " + PathOf(label.transform) + ": " + label.text.Replace("\n", "\\n"));
		foreach (string report in EngineHost.TakeReports())
			text.AppendLine(report);
		return text.ToString().TrimEnd();
	}

	/// <summary>The scenes from the bottom (Base) to the one on top.</summary>
	public static List<string> SceneStack()
	{
		return Roots().Where(r => r.GetComponent<BCScene>() != null && r.activeSelf).Select(r => r.name).ToList();
	}

	/// <summary>The names of the open layers of the top scene and of Base, top first.</summary>
	public static List<string> OpenLayers()
	{
		var names = new List<string>();
		foreach (GameObject root in Roots().Reverse())
		{
			BCScene scene = root.GetComponent<BCScene>();
			if (scene == null || !root.activeSelf)
				continue;
			foreach (BCLayer layer in LayersOf(scene).Reverse())
				names.Add(layer.name);
		}
		return names;
	}

	/// <summary>The scene's open layers, bottom first (BCScene keeps them in a private list).</summary>
	static IEnumerable<BCLayer> LayersOf(BCScene scene)
	{
		return (List<BCLayer>)typeof(BCScene).GetField("_layers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene);
	}

	static string PathOf(Transform transform)
	{
		string path = null;
		for (Transform t = transform; t != null; t = t.parent)
			path = NameOf(t) + (path == null ? "" : "/" + path);
		return path;
	}

	/// <summary>The object's name, with #N where earlier siblings share it (as Find reads it).</summary>
	static string NameOf(Transform t)
	{
		if (t.parent == null)
			return t.name;
		int nth = 1;
		for (int i = 0; t.parent.GetChild(i) != t; i++)
			if (t.parent.GetChild(i).name == t.name)
				nth++;
		return nth == 1 ? t.name : t.name + "#" + nth;
	}

	string Tree(string path)
	{
		var text = new StringBuilder();
		IEnumerable<GameObject> tops = path == null ? Roots() : new[] { Find(path) }.Where(g => g != null);
		foreach (GameObject top in tops)
			Tree(top.transform, 0, text);
		return text.ToString().TrimEnd();
	}

	static void Tree(Transform transform, int depth, StringBuilder text)
	{
		if (!transform.gameObject.activeSelf)
			return;
		var types = transform.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
		text.Append(' ', depth * 2).Append(transform.name).Append(" [").Append(string.Join(", ", types)).AppendLine("]");
		for (int i = 0; i < transform.childCount; i++)
			Tree(transform.GetChild(i), depth + 1, text);
	}
}
