/*
 * Value type holding a vehicle's driving physics and economy stats. Fields are read and written
 * either directly or by VehicleParameterType through GetParameter and SetParameter.
 * GetScaledParameter and GetCeilScaledParameter turn a stat into a display number using the shared
 * static offset and scale tables, which carry fsIgnore so FullSerializer skips them. The + and -
 * operators combine whole stat sets field by field. Because it is a struct, every assignment or
 * return hands out a copy, so changes must be made on the stored variable itself.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.MissionLogic.Campaign;
using UnityEngine;

namespace ParkingMania2.Economy.Existing
{
    /// <summary>
    /// A default instance has every field at zero, which leaves the other operand unchanged under
    /// the + operator.
    /// </summary>
    public struct VehicleParameters
    {
        /// <summary>
        /// Static and shared by every instance. It is empty, so every offset read below is 0.
        /// </summary>
        [fsIgnore]
        public static Dictionary<VehicleParameterType, float> OffsetVehicleParams = new Dictionary<VehicleParameterType, float>
        {
          
        };

        /// <summary>
        /// Display multipliers per stat, for example MaxSpeed 12.5 shows as 125 and EnginePower 250
        /// shows as 2.5.
        /// </summary>
        [fsIgnore]
        public static Dictionary<VehicleParameterType, float> ScaleVehicleParams = new Dictionary<VehicleParameterType, float>
        {
            { VehicleParameterType.Mass, 1 },
            { VehicleParameterType.MaxSpeed, 10 },
            { VehicleParameterType.EnginePower, 0.01f },
            { VehicleParameterType.MaxSteerAngle, 10 },
            { VehicleParameterType.BreakingForce, 100 },
            { VehicleParameterType.Durability, 100 },
            { VehicleParameterType.Luxury, 5 },
        };

        /// <summary>
        /// Arguments map one to one onto fields in declaration order. Most are float, so swapping
        /// two of them still compiles. Capacity and HumanCapacity are ulong; Luxury, Efficiency and
        /// Accelerate are long.
        /// </summary>
        public VehicleParameters(float mass, float maxSpeed, float enginePower, float maxSteerAngle, float wheelSpringDistance, float wheelSpringForce, float wheelSpringDamper, float breakingForce, ulong capacity, ulong humanCapacity, float gasolinePerKilometer, long luxury, long efficiency, long accelerate, float durability)
        {
            Mass = mass;
            MaxSpeed = maxSpeed;
            EnginePower = enginePower;
            MaxSteerAngle = maxSteerAngle;
            WheelSpringDistance = wheelSpringDistance;
            WheelSpringForce = wheelSpringForce;
            WheelSpringDamper = wheelSpringDamper;
            BreakingForce = breakingForce;
            Capacity = capacity;
            HumanCapacity = humanCapacity;
            GasolinePerKilometer = gasolinePerKilometer;
            Luxury = luxury;
            Efficiency = efficiency;
            Accelerate = accelerate;
            Durability = durability;
        }

        /// <summary>
        /// Physics stats. For display, GetScaledParameter multiplies MaxSpeed and MaxSteerAngle by
        /// 10 and BreakingForce by 100, while the wheel spring stats keep scale 1.
        /// </summary>
        public float Mass;
        public float MaxSpeed;
        public float EnginePower;
        public float MaxSteerAngle;
        public float WheelSpringDistance;
        public float WheelSpringForce;
        public float WheelSpringDamper;
        public float BreakingForce;

        /// <summary>
        /// Unsigned counts that cannot hold negative values; GetScaledParameter converts them to
        /// float before use.
        /// </summary>
        public ulong Capacity;
        public ulong HumanCapacity;
        public float GasolinePerKilometer;

        /// <summary>
        /// Luxury, Efficiency and Accelerate are whole-number stats stored as long, and
        /// GetParameter returns them without conversion; Durability is a float and gets truncated
        /// there.
        /// </summary>
        public long Luxury;
        public long Efficiency;
        public long Accelerate;
        public float Durability;

        /// <summary>
        /// Gives display numbers without fractions. With MaxSpeed 12.34, scaling gives 123.4 and
        /// the result is 124. customScaleFactor is applied after the table offset and scale.
        /// </summary>
        public long GetCeilScaledParameter(VehicleParameterType parameterType, float customScaleFactor = 1)
        {
            // Rounds up after scaling. EnginePower 250 gives 2.5, which becomes 3, and with
            // customScaleFactor 2 gives 5. Negative results round toward zero, so -2.5 becomes -2.
            return (long)Math.Ceiling(GetScaledParameter(parameterType) * customScaleFactor);
        }

        public float GetScaledParameter(VehicleParameterType parameterType)
        {
            float scaleFactor;
            // A stat missing from ScaleVehicleParams keeps scale 1, so WheelSpringForce 350 comes
            // back as 350.
            if (!ScaleVehicleParams.TryGetValue(parameterType, out scaleFactor))
                scaleFactor = 1;

            float offset = 0;
            // TryGetValue writes 0 into offset when the key is missing, so with the table empty
            // every stat passes through unshifted. An entry of 5 for MaxSpeed would turn 12.5 into
            // (12.5 - 5) * 10 = 75.
            OffsetVehicleParams.TryGetValue(parameterType, out offset);

            // Each stat is shifted by its offset and then multiplied by its scale. Capacity and
            // HumanCapacity are converted to float here.
            switch (parameterType)
            {
                case VehicleParameterType.Mass:
                    return (Mass - offset) * scaleFactor;
                case VehicleParameterType.MaxSpeed:
                    return (MaxSpeed - offset) * scaleFactor;
                case VehicleParameterType.EnginePower:
                    return (EnginePower - offset) * scaleFactor;
                case VehicleParameterType.MaxSteerAngle:
                    return (MaxSteerAngle - offset) * scaleFactor;
                case VehicleParameterType.WheelSpringDistance:
                    return (WheelSpringDistance - offset) * scaleFactor;
                case VehicleParameterType.WheelSpringForce:
                    return (WheelSpringForce - offset) * scaleFactor;
                case VehicleParameterType.WheelSpringDamper:
                    return (WheelSpringDamper - offset) * scaleFactor;
                case VehicleParameterType.BreakingForce:
                    return (BreakingForce - offset) * scaleFactor;
                case VehicleParameterType.Capacity:
                    // The ulong is converted to float before the subtraction, so counts above
                    // 16777216 may not be exact. Capacity 4 gives 4 because Capacity has no scale
                    // entry.
                    return (Capacity - offset) * scaleFactor;
                case VehicleParameterType.HumanCapacity:
                    return (HumanCapacity - offset) * scaleFactor;
                case VehicleParameterType.GasolinePerKilometer:
                    return (GasolinePerKilometer - offset) * scaleFactor;
                case VehicleParameterType.Luxury:
                    // Luxury is scaled by 5, so Luxury 3 displays as 15.
                    return (Luxury - offset) * scaleFactor;
                case VehicleParameterType.Efficiency:
                    return (Efficiency - offset) * scaleFactor;
                case VehicleParameterType.Accelerate:
                    return (Accelerate - offset) * scaleFactor;
                case VehicleParameterType.Durability:
                    // Durability 0.75, scaled by 100, gives 75.
                    return (Durability - offset) * scaleFactor;
            }

            // Any type not listed in the switch yields 0.
            return 0;
        }

        /// <summary>
        /// Returns the raw, unscaled value. Float stats are truncated toward zero, so 12.9 becomes
        /// 12.
        /// </summary>
        public long GetParameter(VehicleParameterType parameterType)
        {
            // No offset or scale is applied here, unlike GetScaledParameter.
            switch (parameterType)
            {
                case VehicleParameterType.Mass:
                    return (long)Mass;
                case VehicleParameterType.MaxSpeed:
                    return (long)MaxSpeed;
                case VehicleParameterType.EnginePower:
                    return (long)EnginePower;
                case VehicleParameterType.MaxSteerAngle:
                    return (long)MaxSteerAngle;
                case VehicleParameterType.WheelSpringDistance:
                    return (long)WheelSpringDistance;
                case VehicleParameterType.WheelSpringForce:
                    return (long)WheelSpringForce;
                case VehicleParameterType.WheelSpringDamper:
                    return (long)WheelSpringDamper;
                case VehicleParameterType.BreakingForce:
                    return (long)BreakingForce;
                case VehicleParameterType.Capacity:
                    // In an unchecked context, a Capacity above long.MaxValue would come out
                    // negative through this cast.
                    return (long)Capacity;
                case VehicleParameterType.HumanCapacity:
                    return (long)HumanCapacity;
                case VehicleParameterType.GasolinePerKilometer:
                    return (long)GasolinePerKilometer;
                case VehicleParameterType.Luxury:
                    return Luxury;
                case VehicleParameterType.Efficiency:
                    return Efficiency;
                case VehicleParameterType.Accelerate:
                    return Accelerate;
                case VehicleParameterType.Durability:
                    return (long)Durability;
            }

            // Types outside the switch read as 0, just as in GetScaledParameter.
            return 0;
        }

        /// <summary>
        /// Only whole numbers can be stored through this method, and types not listed are ignored.
        /// Because this is a struct, calling it on a copy (for example a value read from a
        /// property) leaves the original unchanged.
        /// </summary>
        public void SetParameter(VehicleParameterType parameterType, long value)
        {
            // A read through GetParameter followed by a write through this method loses fractions:
            // Mass 12.9 is read as 12 and written back as 12.
            switch (parameterType)
            {
                case VehicleParameterType.Mass:
                    // The long converts implicitly to float, so values beyond about 16.7 million
                    // may be stored inexactly; the same holds for every float field below.
                    Mass = value;
                    break;
                case VehicleParameterType.MaxSpeed:
                    MaxSpeed = value;
                    break;
                case VehicleParameterType.EnginePower:
                    EnginePower = value;
                    break;
                case VehicleParameterType.MaxSteerAngle:
                    MaxSteerAngle = value;
                    break;
                case VehicleParameterType.WheelSpringDistance:
                    WheelSpringDistance = value;
                    break;
                case VehicleParameterType.WheelSpringForce:
                    WheelSpringForce = value;
                    break;
                case VehicleParameterType.WheelSpringDamper:
                    WheelSpringDamper = value;
                    break;
                case VehicleParameterType.BreakingForce:
                    BreakingForce = value;
                    break;
                case VehicleParameterType.Capacity:
                    // A long is reinterpreted as ulong here.
                    Capacity = (ulong)value;
                    break;
                case VehicleParameterType.HumanCapacity:
                    // As with Capacity, a negative value such as -1 becomes 18446744073709551615.
                    HumanCapacity = (ulong)value;
                    break;
                case VehicleParameterType.GasolinePerKilometer:
                    GasolinePerKilometer = value;
                    break;
                case VehicleParameterType.Luxury:
                    Luxury = value;
                    break;
                case VehicleParameterType.Efficiency:
                    Efficiency = value;
                    break;
                case VehicleParameterType.Accelerate:
                    Accelerate = value;
                    break;
                case VehicleParameterType.Durability:
                    Durability = value;
                    break;
            }
        }

        /// <summary>
        /// Combines two stat sets field by field, for example a base vehicle plus an upgrade.
        /// </summary>
        public static VehicleParameters operator + (VehicleParameters v1, VehicleParameters v2)
        {
            // Starts from a zeroed struct and sets every field, so adding a default instance
            // returns the other operand unchanged. For example, MaxSpeed 12 plus 0.5 gives 12.5.
            return new VehicleParameters
            {
                Mass = v1.Mass + v2.Mass,
                MaxSpeed = v1.MaxSpeed + v2.MaxSpeed,
                EnginePower = v1.EnginePower + v2.EnginePower,
                MaxSteerAngle = v1.MaxSteerAngle + v2.MaxSteerAngle,
                WheelSpringDistance = v1.WheelSpringDistance + v2.WheelSpringDistance,
                WheelSpringForce = v1.WheelSpringForce + v2.WheelSpringForce,
                WheelSpringDamper = v1.WheelSpringDamper + v2.WheelSpringDamper,
                BreakingForce = v1.BreakingForce + v2.BreakingForce,
                Capacity = v1.Capacity + v2.Capacity,
                HumanCapacity = v1.HumanCapacity + v2.HumanCapacity,
                GasolinePerKilometer = v1.GasolinePerKilometer + v2.GasolinePerKilometer,
                Luxury = v1.Luxury + v2.Luxury,
                Efficiency = v1.Efficiency + v2.Efficiency,
                Accelerate = v1.Accelerate + v2.Accelerate,
                Durability = v1.Durability + v2.Durability
            };
        }

        /// <summary>
        /// Subtracts field by field. The ulong fields use unsigned arithmetic.
        /// </summary>
        public static VehicleParameters operator -(VehicleParameters v1, VehicleParameters v2)
        {
            // For the float and long fields, differences may go negative: Luxury 5 minus 7 gives
            // -2. For those fields (a + b) - b gives back a, up to float rounding.
            return new VehicleParameters
            {
                Mass = v1.Mass - v2.Mass,
                MaxSpeed = v1.MaxSpeed - v2.MaxSpeed,
                EnginePower = v1.EnginePower - v2.EnginePower,
                MaxSteerAngle = v1.MaxSteerAngle - v2.MaxSteerAngle,
                WheelSpringDistance = v1.WheelSpringDistance - v2.WheelSpringDistance,
                WheelSpringForce = v1.WheelSpringForce - v2.WheelSpringForce,
                WheelSpringDamper = v1.WheelSpringDamper - v2.WheelSpringDamper,
                BreakingForce = v1.BreakingForce - v2.BreakingForce,
                Capacity = v1.Capacity - v2.Capacity,
                HumanCapacity = v1.HumanCapacity - v2.HumanCapacity,
                GasolinePerKilometer = v1.GasolinePerKilometer - v2.GasolinePerKilometer,
                Luxury = v1.Luxury - v2.Luxury,
                Efficiency = v1.Efficiency - v2.Efficiency,
                Accelerate = v1.Accelerate - v2.Accelerate,
                Durability = v1.Durability - v2.Durability
            };
        }
    }
}
