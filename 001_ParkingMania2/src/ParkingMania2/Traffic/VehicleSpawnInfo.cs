/*
 * Holds each spawned traffic vehicle's record and each prefab's skin usage, which TrafficManager
 * uses to avoid two live vehicles sharing one prefab skin.
 */
using System.Collections.Generic;
using ParkingMania2.PrefabManagement;
using ParkingMania2.Vehicles;
using ParkingMania2.Vehicles.Upgrades;
using UnityEngine;

namespace ParkingMania2.Traffic
{
  public class VehicleSpawnInfo
  {
    public IVehicle Vehicle;
    public VehicleSpawnStatus Status;
    public string VehicleName;
    public int SkinId;

    public VehicleSpawnInfo(IVehicle vehicle)
      : this(vehicle, VehicleSpawnStatus.New)
    {
    }

    public VehicleSpawnInfo(IVehicle vehicle, VehicleSpawnStatus status)
    {
      Status = status;
      Vehicle = vehicle;
    }
  }

  public class VehiclePrefabInfo
  {
    public VehicleResourceLink Vehicle;
    public string VehicleName;
    public int SkinCount;
    public int AvailableSkinCount;
    public List<int> UsedSkins = new List<int>();

    public VehiclePrefabInfo(VehicleResourceLink vehicle)
    {
      Vehicle = vehicle;
      VehicleName = vehicle.transform.name;
      SkinCount = vehicle.GetComponents<SkinUpgrade>().Length;
      // At least 1, so a skinless prefab still allows one live instance.
      AvailableSkinCount = Mathf.Max(1, SkinCount);
    }

    /// <summary>
    /// AddSkin and RemoveSkin are paired per spawned vehicle; Remove drops only the first matching
    /// id.
    /// </summary>
    public void AddSkin(int id)
    {
      AvailableSkinCount--;
      UsedSkins.Add(id);
    }

    public void RemoveSkin(int id)
    {
      AvailableSkinCount++;
      UsedSkins.Remove(id);
    }
  }
}
