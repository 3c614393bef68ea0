// The start's scene side: builds each scene's objects when the game loads the scene, as the Unity
// editor had laid them out. The root is named after the scene and carries its scene class; every
// object that a component's field points to is a child named after the field, array elements are
// children `0`, `1`, ... of a child named after the array; Inspector.txt holds the inspector's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneBuilder
{
	static readonly Dictionary<string, Type> SceneTypes = new Dictionary<string, Type>
	{
		{ "Base", typeof(SceneBase) }, { "Main", typeof(SceneMain) }, { "Prologue", typeof(ScenePrologue) },
		{ "Room", typeof(SceneRoom) }, { "Talk", typeof(SceneTalk) }, { "Contest", typeof(SceneContent) },
		{ "PowerOff", typeof(ScenePowerOff) }, { "Ending", typeof(SceneEnding) }, { "Epilogue", typeof(SceneEpilogue) },
		{ "Album", typeof(SceneAlbum) },
	};

	static List<string[]> _table;

	/// <summary>The inspector table, one rule a line: `verb Type.field|path args`.</summary>
	static List<string[]> Table
	{
		get
		{
			if (_table == null)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Inspector.txt");
				_table = File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
					.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToList();
			}
			return _table;
		}
	}

	public static GameObject Build(string sceneName)
	{
		return Build(sceneName, SceneTypes[sceneName]);
	}

	/// <summary>Builds an object tree named NAME around a component of TYPE; active on return.</summary>
	static GameObject Build(string name, Type type)
	{
		var root = new GameObject(name);
		root.SetActive(false);
		var built = new List<Component>();
		Fill(root.AddComponent(type), new List<Type>(), built);
		foreach (string[] rule in Table.Where(r => r[0] == "add" && r[1].Split('/')[0] == name))
			Add(root, rule, built);
		foreach (Component component in built)
			Apply(component);
		foreach (string[] rule in Table.Where(r => r[0] == "hidetype"))
			foreach (Component component in built.Where(c => c.transform != root.transform && FindType(rule[1]).IsInstanceOfType(c)))
				component.gameObject.SetActive(false);
		foreach (string[] rule in Table.Where(r => r[1].Split('/')[0] == name))
		{
			Transform at = rule[1].Contains('/') ? root.transform.Find(rule[1].Split('/', 2)[1]) : root.transform;
			if (rule[0] == "rename")
				at.name = rule[2];
			else if (rule[0] == "setat")
			{
				// `setat Scene/path Type.field VALUE`: one object's value
				string[] key = rule[2].Split('.');
				Component component = at.GetComponent(FindType(key[0]));
				FieldInfo field = component.GetType().GetField(key[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				PropertyInfo property = component.GetType().GetProperty(key[1]);
				if (field != null)
					field.SetValue(component, Value(string.Join(" ", rule.Skip(3)), field.FieldType));
				else
					property.SetValue(component, Value(string.Join(" ", rule.Skip(3)), property.PropertyType));
			}
		}
		root.SetActive(true);
		return root;
	}

	/// <summary>Prefabs that the game loads or copies but no scene holds.</summary>
	public static void RegisterPrefabs()
	{
		foreach (string[] rule in Table.Where(r => r[0] == "prefab"))
		{
			GameObject prefab = Build(Path.GetFileName(rule[1]), FindType(rule[2]));
			prefab.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(prefab);
			EngineHost.RegisterPrefab(rule[1], prefab);
		}
	}

	static Type FindType(string name)
	{
		return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
	}

	static bool IsGame(Type type)
	{
		return type.Assembly == typeof(SceneBase).Assembly;
	}

	/// <summary>The fields the inspector shows: public ones and [SerializeField] ones, of the game's own classes.</summary>
	static IEnumerable<FieldInfo> Fields(Type type)
	{
		for (Type t = type; t != null && IsGame(t); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsDefined(typeof(HideInInspector)))
					yield return f;
	}

	static bool IsObject(Type type)
	{
		return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
	}

	static string Key(FieldInfo field)
	{
		return field.DeclaringType.Name + "." + field.Name;
	}

	static string[] Rule(string verb, string key)
	{
		return Table.FirstOrDefault(r => r[0] == verb && r[1] == key);
	}

	/// <summary>Gives each of the component's object fields an object of its own, built the same way.</summary>
	static void Fill(Component component, List<Type> path, List<Component> built)
	{
		built.Add(component);
		if (path.Count > 8)
			return;
		path.Add(component.GetType());
		foreach (FieldInfo field in Fields(component.GetType()))
		{
			Type type = field.FieldType;
			string key = Key(field);
			if (Rule("link", key) != null)
				continue;
			if (type.IsArray && IsObject(type.GetElementType()))
			{
				string[] length = Rule("len", key);
				int count = length == null ? 0 : int.Parse(length[2]);
				var holder = Child(component.transform, field.Name);
				Array array = Array.CreateInstance(type.GetElementType(), count);
				for (int i = 0; i < count; i++)
					array.SetValue(Make(holder, i.ToString(), type.GetElementType(), path, built), i);
				field.SetValue(component, array);
			}
			else if (IsObject(type) && !typeof(BCScene).IsAssignableFrom(type) && !path.Contains(type))
			{
				field.SetValue(component, Make(component.transform, field.Name, type, path, built));
			}
			else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !IsObject(type) && !type.IsAbstract)
			{
				field.SetValue(component, Resources.Load(field.Name, type));
			}
		}
		path.RemoveAt(path.Count - 1);
	}

	static Transform Child(Transform parent, string name)
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent, false);
		return child.transform;
	}

	static object Make(Transform parent, string name, Type type, List<Type> path, List<Component> built)
	{
		Transform child = Child(parent, name);
		if (type == typeof(GameObject))
			return child.gameObject;
		Component component = child.gameObject.AddComponent(type);
		if (IsGame(type))
			Fill(component, path, built);
		return component;
	}

	/// <summary>`add Scene/path Type [Type ...]`: an object that no field names, with its components.</summary>
	static void Add(GameObject root, string[] rule, List<Component> built)
	{
		string[] parts = rule[1].Split('/');
		Transform parent = root.transform;
		for (int i = 1; i < parts.Length; i++)
			parent = parent.Find(parts[i]) ?? Child(parent, parts[i]);
		foreach (string typeName in rule.Skip(2))
		{
			Type type = FindType(typeName);
			Component component = parent.GetComponent(type) ?? parent.gameObject.AddComponent(type);
			if (IsGame(type))
				Fill(component, new List<Type>(), built);
			else
				built.Add(component);
		}
	}

	/// <summary>The inspector's values for one built component: links, extra components, hidden objects, values.</summary>
	static void Apply(Component component)
	{
		foreach (FieldInfo field in Fields(component.GetType()))
		{
			string key = Key(field);
			object value = field.GetValue(component);
			foreach (string[] rule in Table.Where(r => r[1] == key))
			{
				switch (rule[0])
				{
					case "link":
						// points to an object elsewhere: a path from the scene root (its first part is the root's name)
						Transform target = FindPath(component.transform, rule[2]);
						field.SetValue(component, field.FieldType == typeof(GameObject) ? (object)target.gameObject : target.GetComponent(field.FieldType));
						break;
					case "comp":
						foreach (string name in rule.Skip(2))
							foreach (GameObject go in Objects(value))
								if (go.GetComponent(FindType(name)) == null)
									go.AddComponent(FindType(name));
						break;
					case "hide":
						foreach (GameObject go in Objects(value))
							go.SetActive(false);
						break;
					case "set":
						field.SetValue(component, Value(string.Join(" ", rule.Skip(2)), field.FieldType));
						break;
					case "disable":
						// the field's behaviour starts disabled
						((Behaviour)value).enabled = false;
						break;
					case "under":
						// `under KEY FIELD`: the field's object sits inside the object of FIELD of the same component
						Transform box = Objects(component.GetType().GetField(rule[2]).GetValue(component)).First().transform;
						foreach (GameObject go in Objects(value))
							go.transform.SetParent(box, false);
						break;
					case "names":
						// array elements named as the code reads them
						GameObject[] items = Objects(value).ToArray();
						for (int i = 0; i < items.Length && i + 2 < rule.Length; i++)
							items[i].name = rule[i + 2];
						break;
				}
			}
		}
	}

	static object Value(string text, Type type)
	{
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static IEnumerable<GameObject> Objects(object value)
	{
		if (value is GameObject go)
			yield return go;
		else if (value is Component c)
			yield return c.gameObject;
		else if (value is IEnumerable list)
			foreach (object item in list)
				foreach (GameObject g in Objects(item))
					yield return g;
	}

	static Transform FindPath(Transform from, string path)
	{
		Transform root = from;
		while (root.parent != null)
			root = root.parent;
		return root.Find(path.Split('/', 2)[1]);
	}
}
