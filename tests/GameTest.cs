using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with empty prefs and loads scene 0 through the start's scenes; the engine's state is shared.
/// </summary>
public abstract class GameTest
{
	static GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
	}

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		Engine.quitRequested = false;
		GamePlayController.isOver = false;
		Animal.Alert = false;
		Program.Register();
	}

	protected static void Do(params string[] lines) { foreach (string line in lines) Program.Do(line); }

	protected static void ToMain() { Do("wait 0.5"); }

	/// <summary>From the main menu through the season, the series, the gun store and PlayGame into the level.</summary>
	protected static void ToLevel(string season, string series)
	{
		ToMain();
		Do("UIManager SelectSeason " + season, "UIManager Draw " + series, "UIManager EquipAction", "GunStore BuyGun", "UIManager PlayGame", "wait 0.1");
	}

	protected static GameController GC { get { return Find<GameController>(); } }

	/// <summary>The menus and task panels whose CanvasGroup is open.</summary>
	protected static string[] Open()
	{
		return GC.Menues.Concat(GC.Tasks).Where(m => m.GetComponent<CanvasGroup>().alpha == 1 && m.transform.parent.GetComponent<CanvasGroup>()?.alpha != 0)
			.Select(m => m.name).ToArray();
	}

	protected static GameObject Named(string name) { return Engine.Scene().FirstOrDefault(g => g.name == name); }

	/// <summary>What the game prints while the commands run.</summary>
	protected static string Output(params string[] lines)
	{
		TextWriter before = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { Do(lines); }
		finally { Console.SetOut(before); }
		return writer.ToString();
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	protected static string Text(string path)
	{
		string[] names = path.Split('/');
		Transform t = GameObject.Find(names[0]).transform;
		foreach (string name in names.Skip(1))
			t = Enumerable.Range(0, t.childCount).Select(t.GetChild).First(c => c.gameObject.name == name);
		return t.gameObject.GetComponent<Text>().text;
	}

	protected static PopUp Popup(string name) { return Named(name)?.GetComponent<PopUp>(); }
}
