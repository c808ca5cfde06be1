// The host: does Unity's part for the game and no more. It registers what each scene holds, starts the
// boot scene and runs the player loop frame by frame. Standard input does what Unity's input does:
// "click NAME" clicks the active button of that name, "frames N" runs N frames, "quit" ends.
// The game's log is printed by the engine stand-in's Debug.
using System;
using System.Linq;
using ParkingMania2;
using ParkingMania2.City;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.UGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	public static class Program
	{
		public const string BootScene = "Boot";

		public static void RegisterScenes()
		{
			SceneManager.RegisterSceneBuilder(BootScene, () => new GameObject("SceneLoader").AddComponent<SceneLoader>());
			SceneManager.RegisterSceneBuilder("UI_Manager", () =>
			{
				new GameObject("EventSystem").AddComponent<EventSystem>();
				new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
				new GameObject("GameEngine").AddComponent<GameEngine>();
				new GameObject("WorldContainer").AddComponent<WorldContainer>();
				new GameObject("UGUIRoot").AddComponent<UGUIRoot>();
			});
			SceneManager.RegisterSceneBuilder("BoxCity", () => new GameObject("StaticsRoot").AddComponent<StaticsRoot>());
		}

		public static bool Click(string name)
		{
			var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.isActiveAndEnabled);
			if (button == null)
			{
				Console.WriteLine("no active button named " + name);
				return false;
			}
			button.OnPointerClick(new PointerEventData(EventSystem.current));
			return true;
		}

		public static void Main(string[] args)
		{
			RegisterScenes();
			SceneManager.LoadScene(BootScene);
			PlayerLoop.RunFrames(60);
			string line;
			while (!Application.IsQuitRequested && (line = Console.ReadLine()) != null)
			{
				var parts = line.Trim().Split(new[] { ' ' }, 2);
				switch (parts[0])
				{
					case "click":
						if (parts.Length > 1 && Click(parts[1].Trim()))
							PlayerLoop.RunFrames(30);
						break;
					case "frames":
						PlayerLoop.RunFrames(parts.Length > 1 ? int.Parse(parts[1]) : 1);
						break;
					case "quit":
						return;
					case "":
						break;
					default:
						Console.WriteLine("commands: click NAME, frames N, quit");
						break;
				}
			}
		}
	}
}
