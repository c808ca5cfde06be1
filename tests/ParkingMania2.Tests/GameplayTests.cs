using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using ParkingMania2.City;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.MissionLogic.Objects;
using ParkingMania2.Navigation;
using ParkingMania2.Settings;
using ParkingMania2.Traffic;
using ParkingMania2.UGUI.Widgets.Control;
using ParkingMania2.UGUI.Widgets.Control.Throttle;
using ParkingMania2.UGUI.Widgets.Control.Wheel;
using ParkingMania2.Vehicles;
using ParkingMania2.Vehicles.VehiclesPhysics;
using ParkingMania2.Waypoints;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace ParkingMania2.Tests
{
    // Driving, parking, traffic and route finding on the engine stand-in. It simulates no
    // physics, so what counts is what the game hands to the vehicle physics.
    public class GameplayTests
    {
        static GameplayTests()
        {
            GameStart.NewDataFolder("gameplay");
            GameStart.BuildScreenMachine();
            WorldContainer.LoadSettings();
        }

        // Waypoints as a scene holds them: children of the root, numbered from 0, with the links
        // listed on the root.
        private static WaypointsRoot BuildWaypoints(Vector3[] positions, int[,] links, bool twoWay)
        {
            var root = new GameObject("Waypoints").AddComponent<WaypointsRoot>();
            var waypoints = new Waypoint[positions.Length];
            for (var i = 0; i < positions.Length; i++)
            {
                var go = new GameObject("Waypoint_" + i);
                go.transform.SetParent(root.transform, false);
                waypoints[i] = go.AddComponent<Waypoint>();
                waypoints[i].Num = i;
                waypoints[i].Position = positions[i];
            }
            for (var i = 0; i < links.GetLength(0); i++)
                root.Links.Add(new WaypointLink(waypoints[links[i, 0]], waypoints[links[i, 1]], twoWay));
            return root;
        }

        private static Vehicle BuildCar(Vector3 position, Quaternion rotation)
        {
            var car = new GameObject("Car");
            car.transform.SetPositionAndRotation(position, rotation);
            car.AddComponent<Rigidbody>();
            var physics = car.AddComponent<WheelVehiclePhysicsWP7>();
            physics.Length = 4f;
            physics.Width = 2f;
            physics.Height = 1.5f;
            physics.LocalBounds = new Bounds(new Vector3(0f, 0.75f, 0f), new Vector3(2f, 1.5f, 4f));
            physics.BodyRenderer = car.AddComponent<MeshRenderer>();
            return car.AddComponent<Vehicle>();
        }

        private static void Cleanup(params GameObject[] objects)
        {
            foreach (var go in objects)
                UnityEngine.Object.Destroy(go);
            PlayerLoop.RunFrame();
        }

        // Two ways from waypoint 0 to waypoint 2: over 1 (20 long) or over 3 and 4 (60 long).
        // The finder takes the short one; with the graph cut in two there is no route.
        [Fact]
        public void PathFinderTakesShortestRouteAndNoneOverACut()
        {
            var positions = new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(20, 0, 0), new Vector3(0, 0, 20), new Vector3(20, 0, 20) };
            var start = new Vector3(1, 0, -1);
            var finish = new Vector3(19, 0, -1);

            var whole = BuildWaypoints(positions, new[,] { { 0, 1 }, { 1, 2 }, { 0, 3 }, { 3, 4 }, { 4, 2 } }, true);
            var finder = new GameObject("PathFinder").AddComponent<PathFinder>();
            finder.InitHelper(whole);
            // InitHelper fills the distance table in the background.
            Thread.Sleep(300);
            IWaypoint[] previous;
            var path = finder.FindPathBetweenParkings(start, finish, out previous);
            Assert.Equal(new[] { 0, 1, 2 }, path.Where(w => w is Waypoint).Select(w => w.Num));
            Assert.Equal(start, path.First().Position);
            Assert.Equal(finish, path.Last().Position);
            Assert.InRange(finder.GetPlayerDistance(start, finish), 20f, 24f);

            var cut = BuildWaypoints(positions, new[,] { { 0, 1 }, { 0, 3 }, { 4, 2 } }, true);
            var cutFinder = new GameObject("CutPathFinder").AddComponent<PathFinder>();
            cutFinder.InitHelper(cut);
            Thread.Sleep(300);
            var cutPath = cutFinder.FindPathBetweenParkings(start, finish, out previous);
            Assert.DoesNotContain(cutPath, w => w.Num == 0);
            Assert.True(float.IsPositiveInfinity(cutFinder.GetPlayerDistance(start, finish)));

            Cleanup(whole.gameObject, finder.gameObject, cut.gameObject, cutFinder.gameObject);
        }

        // A location with a one-way loop of traffic waypoints and a traffic light. The AI steers
        // its car onto the first link, and brakes once the light ahead shows red.
        [Fact]
        public void TrafficAISteersToItsLinkAndBrakesForRed()
        {
            // The location's traffic manager follows the player's missions.
            Assert.NotNull(PlayerManager.Instance.Player);
            if (GameEngine.Instance == null)
            {
                SceneManager.RegisterSceneBuilder("GameplayTests_Engine", () => new GameObject("GameEngine").AddComponent<GameEngine>());
                SceneManager.LoadSceneAsync("GameplayTests_Engine", LoadSceneMode.Additive);
                PlayerLoop.RunFrame();
            }
            var location = GameEngine.GetLocationByName("BoxCity");
            for (var i = 0; i < location.Chunks.Length; i++)
            {
                var index = i;
                SceneManager.RegisterSceneBuilder(location.Chunks[i].path, () =>
                    new GameObject("Chunk" + index).AddComponent<MapChunk>().ArrayIndex = index);
            }
            GameObject city = null;
            TrafficLight light = null;
            SceneManager.RegisterSceneBuilder("GameplayTests_Traffic", () =>
            {
                city = new GameObject("GameplayCity");
                var statics = city.AddComponent<StaticsRoot>();
                foreach (var type in new[] { typeof(DynamicMapLoader), typeof(TrafficManager) })
                    new GameObject(type.Name).AddComponent(type).transform.SetParent(city.transform, false);
                var navigation = new GameObject("NavigationSystem");
                navigation.AddComponent<PathFinder>();
                navigation.transform.SetParent(city.transform, false);
                var loop = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 40), new Vector3(40, 0, 40), new Vector3(40, 0, 0) };
                var waypoints = BuildWaypoints(loop, new[,] { { 0, 1 }, { 1, 2 }, { 2, 3 }, { 3, 0 } }, false);
                waypoints.transform.SetParent(city.transform, false);
                // What the location scene's serialized references would hold: one network serves
                // both navigation and traffic here.
                foreach (var field in new[] { Tuple.Create("_navigationSystem", (object)navigation.AddComponent<NavigationSystem>()),
                    Tuple.Create("_trafficWaypointsRoot", (object)waypoints), Tuple.Create("_navigaionWaypointsRoot", (object)waypoints) })
                    typeof(StaticsRoot).GetField(field.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(statics, field.Item2);
                light = new GameObject("TrafficLight").AddComponent<TrafficLight>();
                light.transform.SetParent(city.transform, false);
            });
            SceneManager.LoadSceneAsync("GameplayTests_Traffic", LoadSceneMode.Additive);
            PlayerLoop.RunFrames(5);
            Assert.NotNull(GameEngine.Instance.NavigationSystem);
            var firstLink = GameEngine.Instance.LocationStaticRoot.TrafficWaypointsRoot.Links[0];

            // Facing east at the start of a link that runs north: the link is to the car's left.
            var vehicle = BuildCar(Vector3.zero, Quaternion.Euler(0, 90, 0));
            var physics = vehicle.VehiclePhysics;
            physics.Rigidbody.velocity = vehicle.transform.forward * 1f;
            var ai = new GameObject("AI").AddComponent<TrafficAI>();
            ai.ControlledVehicle = vehicle;
            ai.Way = new TrafficWay(new TrafficLinksGrid.SpawnPoint { link = firstLink, time = 0 });
            PlayerLoop.RunFrames(30);
            Assert.True(physics.GetSteer() < 0f, "steer " + physics.GetSteer());

            // Now heading along the link at 7.2 km/h, toward a red light.
            vehicle.transform.rotation = Quaternion.identity;
            physics.Rigidbody.velocity = new Vector3(0, 0, 2f);
            PlayerLoop.RunFrames(10);
            Assert.True(physics.GetAcceleration() >= 0f, "acceleration " + physics.GetAcceleration());
            light.State = TrafficLight.TrafficLightState.Red;
            vehicle.transform.Find("prediction").gameObject.SendMessage("OnTriggerEnter", light.TrafficLightCollider);
            PlayerLoop.RunFrames(5);
            var braking = physics.GetAcceleration();
            Assert.True(braking < 0f, "acceleration " + braking);

            light.State = TrafficLight.TrafficLightState.Green;
            PlayerLoop.RunFrames(10);
            Assert.True(physics.GetAcceleration() > braking);

            Cleanup(ai.gameObject, vehicle.gameObject, city);
        }

        // The HUD's wheel slider and throttle pedal, as the settings select them, reach the
        // player's vehicle physics.
        [Fact]
        public void WidgetsSteerAndThrottleReachTheVehiclePhysics()
        {
            HUDControlWidget hud = null;
            WheelSliderWidget wheel = null;
            ThrottleAutoWidget throttle = null;
            SceneManager.RegisterSceneBuilder("GameplayTests_Hud", () =>
            {
                if (WorldContainer.Instance == null)
                    new GameObject("WorldContainer").AddComponent<WorldContainer>();
                hud = new GameObject("HUDControl", typeof(RectTransform)).AddComponent<HUDControlWidget>();
                foreach (var part in new[]
                {
                    Tuple.Create("_wheelRotate", typeof(WheelRotateWidget)), Tuple.Create("_wheelSlider", typeof(WheelSliderWidget)),
                    Tuple.Create("_wheelAccelerometer", typeof(WheelAccelerometerWidget)), Tuple.Create("_throttleAuto", typeof(ThrottleAutoWidget)),
                    Tuple.Create("_throttleManual", typeof(ThrottleManualWidget)), Tuple.Create("_throttleForwardBackwardWidget", typeof(ThrottleForwardBackwardWidget))
                })
                {
                    var go = new GameObject(part.Item1, typeof(RectTransform));
                    go.transform.SetParent(hud.transform, false);
                    // What the scene's serialized references would hold.
                    typeof(HUDControlWidget).GetField(part.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hud, go.AddComponent(part.Item2));
                }
                // The forward/backward throttle's two button layouts, each a slider between two
                // buttons.
                var forwardBackward = hud.GetComponentInChildren<ThrottleForwardBackwardWidget>();
                foreach (var layout in new[] { "_compactButtonsWidget", "_fullButtonsWidget" })
                {
                    var buttons = new GameObject(layout, typeof(RectTransform));
                    buttons.transform.SetParent(forwardBackward.transform, false);
                    Func<string, GameObject> part = name =>
                    {
                        var go = new GameObject(name, typeof(RectTransform));
                        go.transform.SetParent(buttons.transform, false);
                        return go;
                    };
                    typeof(ThrottleForwardBackwardWidget).GetField(layout, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(forwardBackward,
                        new ThrottleForwardBackwardWidget.ThrottleForwardBackwardButtonsWidget
                        {
                            RectTransform = (RectTransform)buttons.transform,
                            BackwardButton = part("Backward").AddComponent<Button>(),
                            Slider = part("Slider").AddComponent<Slider>(),
                            ForwardButton = part("Forward").AddComponent<Button>()
                        });
                }
                wheel = hud.GetComponentInChildren<WheelSliderWidget>();
                throttle = hud.GetComponentInChildren<ThrottleAutoWidget>();
            });
            SceneManager.LoadSceneAsync("GameplayTests_Hud", LoadSceneMode.Additive);
            PlayerLoop.RunFrames(2);

            var vehicle = BuildCar(Vector3.zero, Quaternion.identity);
            WorldContainer.Instance.SetPlayerVehicle(vehicle);
            hud.SetWheelControl(EnumControlTypeControlWheel.Slider);
            hud.SetThrottleControl(EnumControlTypeControlThrottle.Auto);

            var physics = vehicle.VehiclePhysics;
            wheel.GetComponentInChildren<Slider>().value = 1f;
            Assert.Equal(1f, physics.GetSteer());
            wheel.GetComponentInChildren<Slider>().value = 0f;
            Assert.Equal(-1f, physics.GetSteer());
            throttle.GetComponentInChildren<Slider>().value = 1f;
            Assert.Equal(1f, physics.GetAcceleration());
            throttle.GetComponentInChildren<Slider>().value = 0.33f;
            Assert.Equal(0f, physics.GetAcceleration());

            WorldContainer.Instance.SetPlayerVehicle(null);
            Cleanup(hud.gameObject, vehicle.gameObject);
        }

        // A car standing in a bay is parked there; moved out beside it, it is not.
        [Fact]
        public void VehicleInsideBayIsParkedOutsideIsNot()
        {
            var bay = new GameObject("Bay").AddComponent<ParkingObject>();
            bay.transform.position = new Vector3(10, 0, 10);
            var vehicle = BuildCar(new Vector3(10, 0, 10), Quaternion.identity);
            var extents = new Vector2(1f, 1f);

            Assert.Equal(ParkingState.Parked, bay.IsParked(vehicle.VehiclePhysics, extents, false));
            vehicle.transform.position = new Vector3(14, 0, 10);
            Assert.Equal(ParkingState.NotInside, bay.IsParked(vehicle.VehiclePhysics, extents, false));
            vehicle.transform.position = new Vector3(10, 0, 10);
            vehicle.VehiclePhysics.Rigidbody.velocity = new Vector3(0, 0, 2f);
            Assert.Equal(ParkingState.OutOfMaximumParkingSpeed, bay.IsParked(vehicle.VehiclePhysics, extents, false));

            Cleanup(bay.gameObject, vehicle.gameObject);
        }
    }
}
