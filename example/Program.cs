using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game: builds the main scene, runs frames and passes typed input to it.
/// Input: `click <object path>` sends OnClick to that object, `tap <object path>` taps the screen where that
/// object is seen, `wait <seconds>` runs frames, `quit` saves and ends.
/// </summary>
public static class Program
{
	/// <summary>
	/// The battle screen's tap catcher: a tap on the screen that meets no button reaches it.
	/// </summary>
	const string SCREEN_PATH = "UI Root/InGame/ScreenClick";

	public static int Main ()
	{
		Scene.Build ();
		EngineLoop.RunFrame (0.05f);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			switch (words [0]) {
			case "click":
				GameObject go = words.Length > 1 ? GameObject.Find (words [1]) : null;
				if (go == null || !go.activeInHierarchy) {
					Console.WriteLine ("No active object at " + (words.Length > 1 ? words [1] : "(no path)"));
					break;
				}
				Console.WriteLine ("> click " + words [1]);
				go.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
				EngineLoop.RunFrame (0.05f);
				break;
			case "tap":
				GameObject target = words.Length > 1 ? GameObject.Find (words [1]) : null;
				GameObject screenGO = GameObject.Find (SCREEN_PATH);
				if (target == null || screenGO == null || !screenGO.activeInHierarchy) {
					Console.WriteLine ("No active object at " + (target == null ? (words.Length > 1 ? words [1] : "(no path)") : SCREEN_PATH));
					break;
				}
				Collider collider = target.GetComponent<Collider> ();
				Input.mousePosition = Camera.main.WorldToScreenPoint (collider != null ? collider.bounds.center : target.transform.position);
				Console.WriteLine ("> tap " + words [1]);
				UICamera.Notify (screenGO, "OnClick", null);
				EngineLoop.RunFrame (0.05f);
				break;
			case "wait":
				float seconds;
				if (words.Length < 2 || !float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
					Console.WriteLine ("Usage: wait <seconds>");
					break;
				}
				EngineLoop.Run (seconds);
				PrintWorld ();
				break;
			case "quit":
				PlayerPrefs.Save ();
				return 0;
			default:
				Console.WriteLine ("Unknown command: " + words [0] + " (click <object path>, tap <object path>, wait <seconds>, quit)");
				break;
			}
		}
		PlayerPrefs.Save ();
		return 0;
	}

	private static string _lastWorld;

	/// <summary>
	/// Prints the current world and its built map whenever they changed.
	/// </summary>
	private static void PrintWorld ()
	{
		WorldController worldController = WorldManager.currentWorldController;
		Transform landHolderTF = MapGeneratorController.landHolderTF;
		// A static map is built from its prefab, outside the generated land.
		StaticMap staticMap = UnityEngine.Object.FindObjectOfType<StaticMap> ();
		string world = worldController == null ? "No world" : string.Format ("{0} world, {1}map {2} built: {3} blocks",
			worldController.worldType, staticMap != null ? "static " : "", worldController.mapId,
			staticMap != null ? staticMap.width * staticMap.length : landHolderTF != null ? landHolderTF.childCount : 0);
		if (world != _lastWorld)
			Console.WriteLine (world);
		_lastWorld = world;
	}
}
