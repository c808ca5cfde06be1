/*
 * Resolves named Unity layers to layer indices once, when the class is first used, and combines
 * them into bit masks for raycasts, collisions and culling. Each mask sets one bit per included
 * layer, so a mask field depends on the index fields it reads. C# runs static field initializers
 * in textual order, so every mask is declared after the indices it uses.
 */
using UnityEngine;

namespace ParkingMania2
{
    public static class Layers
    {
        /// <summary>
        /// LayerMask.NameToLayer returns the index a layer name has in the project's layer
        /// settings, or -1 when no layer has that name.
        /// </summary>
        public static readonly int LayerDefault = LayerMask.NameToLayer("Default");
        public static readonly int LayerUI = LayerMask.NameToLayer("UI");

        public static readonly int LayerWaypoints = LayerMask.NameToLayer("Waypoints");
        public static readonly int LayerReflectiveObjects = LayerMask.NameToLayer("ReflectiveObjects");
        public static readonly int LayerNGui = LayerMask.NameToLayer("nGui");
        public static readonly int LayerNotCastShadow = LayerMask.NameToLayer("NotCastShadow");
        public static readonly int LayerUI3DWorldRoad = LayerMask.NameToLayer("UI3DWorldRoad");
        public static readonly int LayerVehicles = LayerMask.NameToLayer("Vehicles");
        public static readonly int LayerPlayer = LayerMask.NameToLayer("Player");
        public static readonly int LayerGround = LayerMask.NameToLayer("Ground");
        public static readonly int LayerTriggers = LayerMask.NameToLayer("Triggers");
        public static readonly int LayerTrafficVehicles = LayerMask.NameToLayer("TrafficVehicles");
        public static readonly int LayerNightLights = LayerMask.NameToLayer("NightLights");

        public static readonly int LayerTrafficGhosts = LayerMask.NameToLayer("TrafficGhosts");

        public static readonly int LayerPreview = LayerMask.NameToLayer("Preview");
        public static readonly int LayerCharacter = LayerMask.NameToLayer("Character");
        public static readonly int LayerRagdoll = LayerMask.NameToLayer("Ragdoll");
        
        /// <summary>
        /// Clears only the Triggers bit and keeps every other bit set. For example, if Triggers is
        /// layer 8, this is ~(1 &lt;&lt; 8), so a query with this mask hits every layer except 8.
        /// It must stay below LayerTriggers, or it would read an unset 0 and exclude the Default
        /// layer instead.
        /// </summary>
        public static readonly int LayerMaskNotTriggers = ~(1 << LayerTriggers);
        public static readonly int LayerMaskNotGround;
        public static readonly int LayerMaskNotGroundAndNotIgnoreRaycast;
        public static readonly int LayerMaskDefault = (1 << LayerDefault);
        /// <summary>
        /// ORs one bit per layer. With Default at 0 and Ground at, say, 9, the result is 1 | 512 =
        /// 513.
        /// </summary>
        public static readonly int LayerMaskGroundOrDefault = (1 << LayerDefault) | (1 << LayerGround);
        public static readonly int LayerMaskGroundOrDefaultOrVehicleOrRagdoll = (1 << LayerDefault) | (1 << LayerGround) | (1 << LayerVehicles) | (1 << LayerRagdoll);
        public static readonly int LayerMaskGroundOrDefaultOrTrafficVehicleOrRagdoll = (1 << LayerDefault) | (1 << LayerGround) | (1 << LayerTrafficVehicles) | (1 << LayerRagdoll);
        public static readonly int LayerMaskVehiclesOrTriggers;
        /// <summary>
        /// No index field exists for WorldMap, so its name is resolved inline here.
        /// </summary>
        public static readonly int LayerMaskWorldMap = 1 << LayerMask.NameToLayer("WorldMap");
        public static readonly int LayerMaskGroundOrDefaultOrVehicleOrTrafficOrCharacterOrRagdoll = (1 << LayerDefault) | (1 << LayerGround) | (1 << LayerVehicles) | (1 << LayerTrafficVehicles) | (1 << LayerCharacter) | (1 << LayerRagdoll);
        public static readonly int LayerMaskNightLights = (1 << LayerNightLights);
        public static readonly int LayerMaskVehicles = (1 << LayerVehicles);
    }
}
