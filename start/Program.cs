// The start: registers the scenes with their builders, loads scene 0 and reads console commands, one a line, running a frame after each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Register();
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Do(line);
	}

	static bool registered;

	/// <summary>Registers the scenes in build order and loads scene 0.</summary>
	public static void Register()
	{
		if (!registered)
		{
			registered = true;
			Engine.AddScene("Splash", Scenes.SplashScene);
			Engine.AddScene("Main", Scenes.MainScene);
			Engine.AddScene("GamePlay", Scenes.GamePlayScene);
			Engine.AddScene("Leaderboard", () => { });
		}
		Application.LoadLevel(0);
		Engine.Step();
	}

	public static void Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		if (words[0] == "wait")
		{
			float.TryParse(words.Length > 1 ? words[1] : "", System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds);
			float end = Time.time + seconds;
			for (int n = 0; Time.time < end && n < 1000000 && !Engine.quitRequested; n++) Engine.Step();
			return;
		}
		if (words[0] == "show")
		{
			Show(words.Length > 1 ? string.Join(" ", words.Skip(1)) : null);
			return;
		}
		if (words[0] != "key") Call(words);
		else if (words.Length > 1 && Enum.TryParse(words[1], out KeyCode key)) Engine.PressKey(key);
		else Console.WriteLine("keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))));
		Engine.Step();
	}

	/// <summary>
	/// Calls a public method on the object of that name (active first), its components in order and then the
	/// GameObject itself; with no such object, a public static method of the class of that name. With no method
	/// of that name, a public field of that name is set to the argument.
	/// </summary>
	static void Call(string[] words)
	{
		for (int i = words.Length - 1; i >= 1; i--)
		{
			string objectName = string.Join(" ", words.Take(i)), method = words[i];
			string[] rest = words.Skip(i + 1).ToArray();
			GameObject go = GameObject.Find(objectName) ?? Engine.Scene().FirstOrDefault(g => g.name == objectName);
			object[] targets = go != null ? go.GetComponents<Component>().Cast<object>().Concat(new[] { go }).ToArray()
				: i == 1 ? new object[] { FindType(objectName) }.Where(t => t != null).ToArray() : new object[0];
			foreach (object target in targets)
			{
				Type type = target as Type ?? target.GetType();
				BindingFlags flags = BindingFlags.Public | (target is Type ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
				object[] args = null;
				MethodInfo m = type.GetMethods(flags).FirstOrDefault(x => x.Name == method && (args = Arguments(x.GetParameters(), rest)) != null);
				if (m == null)
				{
					FieldInfo field = type.GetField(method, flags);
					if (field == null || rest.Length == 0 || (args = Arguments(new[] { field.FieldType }, rest)) == null) continue;
					field.SetValue(target is Type ? null : target, args[0]);
					return;
				}
				object result = Engine.Run(() => m.Invoke(target is Type ? null : target, args));
				if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
				else if (result != null) Console.WriteLine(result);
				return;
			}
		}
		Console.WriteLine("no such object and method: " + string.Join(" ", words));
	}

	/// <summary>The words converted to the method's parameters, those left over at their defaults; null when they do not fit.</summary>
	static object[] Arguments(ParameterInfo[] ps, string[] rest)
	{
		if (ps.Count(p => !p.IsOptional) > rest.Length || (rest.Length > 0 && ps.Length == 0)) return null;
		object[] args = Arguments(ps.Select(p => p.ParameterType).ToArray(), rest);
		return args?.Select((a, k) => k < rest.Length ? a : ps[k].DefaultValue).ToArray();
	}

	/// <summary>
	/// The words converted to the types in order, the last type taking the rest of the line, a Vector3 typed as
	/// x,y,z; null when they do not fit.
	/// </summary>
	static object[] Arguments(Type[] types, string[] rest)
	{
		var culture = System.Globalization.CultureInfo.InvariantCulture;
		try
		{
			return types.Select((t, k) =>
			{
				if (k >= rest.Length) return null;
				string word = k == types.Length - 1 ? string.Join(" ", rest.Skip(k)) : rest[k];
				if (t != typeof(Vector3)) return Convert.ChangeType(word, t, culture);
				float[] xyz = word.Split(',').Select(x => float.Parse(x, culture)).ToArray();
				return xyz.Length == 3 ? new Vector3(xyz[0], xyz[1], xyz[2]) : throw new FormatException();
			}).ToArray();
		}
		catch (FormatException) { return null; }
		catch (InvalidCastException) { return null; }
	}

	static Type FindType(string name)
	{
		return new[] { typeof(GameController).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name);
	}

	static string Path(Transform t) { return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name; }

	static bool Visible(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
			if (group != null && group.alpha == 0) return false;
		}
		return true;
	}

	static IEnumerable<Transform> Tree(Transform t)
	{
		return new[] { t }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Tree(t.GetChild(i))));
	}

	/// <summary>Prints the open menus and popups, and every Text a person would see, under the object or in the scene.</summary>
	static void Show(string under)
	{
		GameObject top = under == null ? null : GameObject.Find(under);
		if (under != null && top == null) Console.WriteLine("no such object: " + under);
		var all = (under != null ? new[] { top }.Where(g => g != null) : Engine.Scene().Where(g => g.transform.parent == null))
			.SelectMany(g => Tree(g.transform)).Where(t => t.gameObject.activeInHierarchy && Visible(t)).ToList();
		foreach (Transform t in all)
		{
			CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
			if (group != null && group.alpha > 0) Console.WriteLine("open: " + Path(t));
			if (t.gameObject.GetComponent<PopUp>() != null) Console.WriteLine("popup: " + Path(t));
		}
		foreach (Transform t in all)
		{
			Text text = t.gameObject.GetComponent<Text>();
			if (text != null && text.enabled && text.alpha > 0 && !string.IsNullOrEmpty(text.text)) Console.WriteLine(Path(t) + ": " + text.text.Replace("\n", " "));
		}
	}
}
