/*
 * Builds a serializable snapshot of a player's save from two sources: device details cached once
 * from Unity's SystemInfo, and counters copied from the Player. Initialize must run before
 * BuildMetaInfo, because the cached statics start as null and are copied as they stand.
 */
using System;
using FullSerializer;
using ParkingMania2.Economy.Items;
using UnityEngine;


namespace ParkingMania2.Economy.Existing
{
    [fsObject]
    public class PlayerMetaInfo
    {
        public static string DeviceIdCached;
        public static string DeviceNameCached;
        public static string DeviceModelCached;
        public static string DeviceTypeCached;
        /// <summary>
        /// Because of fsIgnore it is not stored, and each new instance starts as Local.
        /// </summary>
        [fsIgnore]
        public         PlayerMetaInfoType
            MetaInfoType = PlayerMetaInfoType.Local;
        public int      SaveVersion;
        public string   DeviceId;
        public string   DeviceName;
        public string   DeviceModel;
        public string   DeviceType;
        public DateTime SaveTime;

        public string PlayerUniqueId;
        public string SocialLocalUserName;

        public long Money;
        public long Crystal;
        public long Cards;
        public long SessionNumber;
        public long TotalMoneySpent;
        public long TotalCrystalsSpent;
        public decimal RealMoneySpent;
        public double TotalGameTime;

        public PlayerMetaInfo()
        {

        }

        public static void Initialize()
        {
            DeviceIdCached = SystemInfo.deviceUniqueIdentifier;
            DeviceNameCached = SystemInfo.deviceName;
            DeviceModelCached = SystemInfo.deviceModel;
            DeviceTypeCached = SystemInfo.deviceType.ToString();
        }

        public static PlayerMetaInfo BuildMetaInfo(Player player)
        {
            var metaInfo = new PlayerMetaInfo();
            metaInfo.SaveVersion = player.SaveVersion;
            metaInfo.DeviceId = DeviceIdCached;
            metaInfo.DeviceModel = DeviceModelCached;
            metaInfo.DeviceName = DeviceNameCached;
            metaInfo.DeviceType = DeviceTypeCached;
            // A player who has never saved gets DateTime.MinValue here rather than a missing
            // value.
            metaInfo.SaveTime = player.LastSaveTime.HasValue ? player.LastSaveTime.Value : DateTime.MinValue;
            metaInfo.PlayerUniqueId = player.UserId;
            metaInfo.SocialLocalUserName = player.SocialLocalUserName;
            // Money and Crystal are current inventory counts, whereas the spent fields are copied
            // from the player's own counters.
            metaInfo.Money = player.Inventory.CountOf(ItemType.Money);
            metaInfo.Crystal = player.Inventory.CountOf(ItemType.Crystal);
            // Cards comes from CardsGranted, not from an inventory count.
            metaInfo.Cards = player.CardsGranted;
            metaInfo.SessionNumber = player.SessionNumber;
            metaInfo.TotalMoneySpent = player.TotalMoneySpent;
            metaInfo.TotalCrystalsSpent = player.TotalCrystalsSpent;
            metaInfo.RealMoneySpent = player.RealMoneySpent;
            metaInfo.TotalGameTime = player.TotalGameTime;
            return metaInfo;

        }
    }
}
