// The host: does Unity's part for the game and no more. It registers what each scene holds, starts the
// boot scene and runs the player loop frame by frame. Standard input does what Unity's input does:
// "click NAME" clicks the active button (or toggle) of that name ("click NAME N" the Nth of several, in the order they were made),
// "key NAME [NAME...]" presses keys together (KeyCode names, e.g. Escape: Android's back, or LeftAlt E) for one frame,
// "hold NAME SECONDS" holds a press on the middle of the named object, "frames N" runs N frames, "quit" ends.
// The game's log is printed by the engine stand-in's Debug.
using System;
using System.Linq;
using System.Reflection;
using ParkingMania2;
using ParkingMania2.City;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Effects;
using ParkingMania2.Engine;
using ParkingMania2.Navigation;
using ParkingMania2.Vehicles;
using ParkingMania2.Vehicles.VehiclesPhysics;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Managers;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.UGUI.Windows;
using ParkingMania2.UGUI.World;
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
				var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
				camera.gameObject.AddComponent<CameraEffects>();
				// UGUIRoot wakes first: the other managers subscribe to the screen FSM it builds. It is the canvas: a rect.
				new GameObject("UGUIRoot", typeof(RectTransform)).AddComponent<UGUIRoot>();
				new GameObject("DpiManager").AddComponent<DpiManager>();
				new GameObject("GameEngine").AddComponent<GameEngine>();
				new GameObject("WorldContainer").AddComponent<WorldContainer>();
				// The navigation arrow, drawn in the city and on the map; its materials are assets the scene references.
				var navigationVisualizer = new GameObject("NavigationVisualizer").AddComponent<NavigationVisualizer>();
				foreach (var material in typeof(NavigationVisualizer).GetFields().Where(f => f.FieldType == typeof(Material)))
					material.SetValue(navigationVisualizer, new Material(Shader.Find("Navigation")));
				// The parking indicator, shown over the bay the player's car stands in: its canvas, the canvas's child it places on
				// screen and the filler it fills (whose sprite is art, blank here).
				var indicator = new GameObject("UI_ParkingIndicator").AddComponent<UI_ParkingIndicator>();
				indicator.Canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
				indicator.CanvasChild = (RectTransform)new GameObject("CanvasChild", typeof(RectTransform)).transform;
				indicator.Filler = new GameObject("Filler", typeof(RectTransform)).AddComponent<Image>();
				indicator.Filler.sprite = new Sprite();
				indicator.Canvas.transform.SetParent(indicator.transform, false);
				indicator.CanvasChild.SetParent(indicator.Canvas.transform, false);
				indicator.Filler.transform.SetParent(indicator.CanvasChild, false);
				new GameObject("AmazonMobileAnalytics").AddComponent<AmazonMobileAnalytics>();
				// The map render: the city's map seen from above, drawn into the texture of the map and the minimap. Its road
				// materials are assets the scene references.
				var mapRender = new GameObject("WorldMapRender").AddComponent<WorldMapRender>();
				foreach (var material in new[] { "_roadMaterial", "_road2Material" })
					typeof(WorldMapRender).GetField(material, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapRender, new Material(Shader.Find("Road")));
				// The garage prefab (art, blank on the stand-in) holds the garage camera; it stands here instead.
				new GameObject("CameraGarage").AddComponent<CameraGarage>();
				// The scene's lighting and sound data: a day of four sun slots, one silent track and one silent cry of pain.
				var environment = new GameObject("EnvironmentManager").AddComponent<EnvironmentManager>();
				environment.SunTimes = Enumerable.Range(0, 4).Select(i => new SunParameters { Name = "Sun" + i, Intensity = 1f }).ToArray();
				environment.GarageSunParameters = new SunParameters { Name = "Garage", Intensity = 1f };
				var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
				sound.MusicTracks = new[] { AudioClip.Create("Music", 44100 * 60, 1, 44100, false) };
				sound.ManOuchSounds = new[] { AudioClip.Create("Ouch", 44100, 1, 44100, false) };
				// The cars of the shipped config, one blank car each, to go into the world container's vehicles prefab.
				foreach (var id in new[] { "sedan", "pickup" })
				{
					var car = new GameObject(id);
					car.AddComponent<Rigidbody>();
					var physics = car.AddComponent<WheelVehiclePhysicsWP7>();
					physics.Wheels = new[] { -1f, 1f }.SelectMany(x => new[] { -1.5f, 1.5f }.Select(z =>
					{
						var wheel = new GameObject("Wheel");
						wheel.transform.SetParent(car.transform, false);
						wheel.transform.localPosition = new Vector3(x, 0.35f, z);
						var visual = new GameObject("Visual");
						visual.transform.SetParent(wheel.transform, false);
						visual.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(0.3f, 0.7f, 0.7f)) };
						return new BasicVehiclePhysics.Wheel { WheelTransform = wheel.transform, WheelVisual = visual.AddComponent<MeshRenderer>() };
					})).ToArray();
					car.AddComponent<Vehicle>();
				}
			},
			() =>
			{
				// Windows are saved hidden: the screen FSM shows them.
				foreach (var window in UnityEngine.Object.FindObjectsOfType<AbstractWindow>()) window.gameObject.SetActive(false);
				// The top panel is drawn over the windows: the canvas's last child (the first to get Android's back key).
				UnityEngine.Object.FindObjectOfType<UGUIRoot>().transform.Cast<Transform>().First(t => t.GetComponentInChildren<TopPanelWidget>(true) != null).SetAsLastSibling();
				// The vehicles prefab is an asset, not live in the scene: its cars are only copied.
				var vehicles = (GameObject)typeof(WorldContainer).GetField("_vehiclesPrefab", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(WorldContainer.Instance);
				foreach (var id in new[] { "sedan", "pickup" }) GameObject.Find(id).transform.SetParent(vehicles.transform, false);
			});
			SceneManager.RegisterSceneBuilder("BoxCity", () =>
			{
				var statics = new GameObject("StaticsRoot").AddComponent<StaticsRoot>();
				// The location's systems go with its root when the location is unloaded.
				var navigation = new GameObject("NavigationSystem");
				navigation.transform.SetParent(statics.transform, false);
				navigation.AddComponent<PathFinder>();
				navigation.AddComponent<NavigationSystem>();
				// The city's camera, which follows the player's car, goes with the location (it reads the settings on enable).
				new GameObject("CameraMovement", typeof(Camera)).AddComponent<CameraMovement>().transform.SetParent(statics.transform, false);
			});
			// The location's map chunks (locations.json), each scene holding its chunk root.
			var chunks = new[] { "BoxCity_0_0", "BoxCity_1_0" };
			for (int i = 0; i < chunks.Length; i++)
			{
				int index = i;
				SceneManager.RegisterSceneBuilder(chunks[i], () => new GameObject(chunks[index]).AddComponent<MapChunk>().ArrayIndex = index);
			}
		}

		public static bool Click(string name, int number = 1)
		{
			var button = UnityEngine.Object.FindObjectsOfType<Selectable>().Where(b => b is IPointerClickHandler && b.name == name && b.isActiveAndEnabled).ElementAtOrDefault(number - 1);
			if (button == null)
			{
				Console.WriteLine("no active button named " + name + (number > 1 ? " number " + number : ""));
				return false;
			}
			// As Unity's event system sends a click: an exception of the click's handlers is logged.
			try { ((IPointerClickHandler)button).OnPointerClick(new PointerEventData(EventSystem.current)); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		// As Unity's input module sends a press held in place: pointer down on the middle of the active object of that
		// name that takes a press, pointer up after the given seconds.
		public static bool Hold(string name, float seconds)
		{
			var target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b is IPointerDownHandler && b.name == name && b.isActiveAndEnabled);
			if (target == null)
			{
				Console.WriteLine("no active object named " + name + " to press");
				return false;
			}
			var rect = (RectTransform)target.transform;
			Vector2 middle = rect.TransformPoint(rect.rect.center);
			var press = new PointerEventData(EventSystem.current) { position = middle, pressPosition = middle, clickTime = Time.unscaledTime };
			try { ((IPointerDownHandler)target).OnPointerDown(press); }
			catch (Exception e) { Debug.LogException(e); }
			PlayerLoop.RunFrames(Mathf.CeilToInt(seconds / PlayerLoop.FrameTime));
			try { (target as IPointerUpHandler)?.OnPointerUp(press); }
			catch (Exception e) { Debug.LogException(e); }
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
						var button = parts.Length > 1 ? parts[1].Trim().Split(' ') : new string[0];
						if (button.Length > 0 && Click(button[0], button.Length > 1 ? int.Parse(button[1]) : 1))
							PlayerLoop.RunFrames(30);
						break;
					case "key":
						var keys = parts.Length > 1 ? parts[1].Trim().Split(' ') : new string[0];
						if (keys.Length > 0 && keys.All(k => Enum.TryParse(k, out KeyCode _)))
						{
							Input.PressKey(keys.Select(Enum.Parse<KeyCode>).ToArray());
							PlayerLoop.RunFrames(30);
						}
						else
							Console.WriteLine("no key named " + (parts.Length > 1 ? parts[1] : ""));
						break;
					case "hold":
						var hold = parts.Length > 1 ? parts[1].Trim().Split(' ') : new string[0];
						if (hold.Length > 1 && Hold(hold[0], float.Parse(hold[1], System.Globalization.CultureInfo.InvariantCulture)))
							PlayerLoop.RunFrames(30);
						break;
					case "frames":
						PlayerLoop.RunFrames(parts.Length > 1 ? int.Parse(parts[1]) : 1);
						break;
					case "quit":
						Application.Quit();
						break;
					case "":
						break;
					default:
						Console.WriteLine("commands: click NAME [N], key NAME [NAME...], hold NAME SECONDS, frames N, quit");
						break;
				}
			}
			// The end of input closes the game as a user would: Unity sends OnApplicationQuit, the game saves.
			if (!Application.IsQuitRequested)
				Application.Quit();
		}
	}
}
