/*
 * Turns marked child objects of a vehicle model into wheel entries: each child named like
 * "wheel_<tokens>" is renamed, moved under a per-wheel container inside a new "Wheels" object and
 * described by a Wheel record whose flags come from its tokens. GenerateWheels returns the new
 * root and passes the records out, and ApplyModifier maps single tokens to flags.
 */
using ParkingMania2.Vehicles.VehiclesPhysics;
using System;
using System.Collections.Generic;
using UnityEngine;
using Wheel = ParkingMania2.Vehicles.VehiclesPhysics.BasicVehiclePhysics.Wheel;

namespace ParkingMania2
{
    public static class VehicleHelper
    {
        private const char WordSeparator = '_';
        public const string WheelWord = "wheel";
        private const string WheelFolderName = "Wheels";
        private const string WheelSubFolderName = "Transform";
        private const string RotateWheelWord = "right";
        private const string SteeringWheelWord = "steering";
        private const string EngineWheelWord = "engine";

        public static GameObject GenerateWheels(out Wheel[] wheels, GameObject objectsRoot)
        {
            var list = new List<Wheel>(4);
            var root = new GameObject(WheelFolderName);
            for (var i = 0; i < objectsRoot.transform.childCount; i++)
            {
                var child = objectsRoot.transform.GetChild(i);
                // Children are chosen by a case-sensitive "wheel" prefix plus at least one
                // underscore, and all others stay where they are.
                if (!child.name.StartsWith(WheelWord) || !child.name.Contains(WordSeparator.ToString()))
                    continue;

                var wheelModifiers = child.name.Split(WordSeparator);
                if (wheelModifiers.Length < 2)
                    continue;

                // The first token is dropped and the rest are joined without separators, so
                // "wheel_fl_steering" becomes "flsteering", which also names its container.
                child.name = string.Empty;
                for (int j = 1; j < wheelModifiers.Length; j++)
                {
                    child.name += wheelModifiers[j];
                }

                var position = child.localPosition;
                var wheelTransform = HelperFunctions.FindOrCreate(root, child.name);
                wheelTransform.transform.localPosition = position;
                wheelTransform.transform.localRotation = Quaternion.identity;
                var subContainer = HelperFunctions.FindOrCreate(wheelTransform, WheelSubFolderName);
                child.parent = subContainer.transform;
                child.localPosition = Vector3.zero;

                var wheelData = new Wheel
                {
                    WheelTransform = wheelTransform.transform,
                    WheelVisual = child.GetComponent<Renderer>()
                };

                for (int j = 1; j < wheelModifiers.Length; j++)
                {
                    // Every token after the first is tried as a modifier, and unknown ones, such
                    // as position tags, are ignored.
                    ApplyModifier(child.gameObject, wheelModifiers[j], wheelData);
                }

                list.Add(wheelData);
                // Moving the child shifted the later siblings down one index, so the loop revisits
                // the same i.
                i--;
            }

            wheels = list.ToArray();
            return root;
        }

        private static bool ApplyModifier(GameObject obj, string modifier, Wheel wheel)
        {
            // Tokens match exactly and case-sensitively: "steering" and "engine" set their flags
            // and return true, while anything else leaves the Wheel unchanged and returns false.
            switch (modifier)
            {
                case SteeringWheelWord:
                    wheel.IsSteeringWheel = true;
                    break;
                case EngineWheelWord:
                    wheel.IsEngineWheel = true;
                    break;
                default:
                    return false;
            }

            return true;
        }

        private static void Swap<T>(IList<T> array, int first, int second)
        {
            var temp = array[first];
            array[first] = array[second];
            array[second] = temp;
        }
    }
}
