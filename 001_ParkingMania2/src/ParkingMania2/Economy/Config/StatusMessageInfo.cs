using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Missions.Generation;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Economy.Store;
using UnityEngine;

namespace ParkingMania2.Economy.Config
{
    [fsObject]
    public struct StatusMessageInfo
    {
        public string message_kind;
        public string level;
        public string message_type;

        public StatusMessageKind MessageKind
        {
            // Unknown or empty kinds map to None.
            get { return ParseHelper.ParseEnumValue(this.message_kind, StatusMessageKind.None); }
        }

        public float Level
        {
            get { return ParseHelper.ParseFloat(this.level); }
        }

        public string MessageType
        {
            get { return this.message_type; }
        }
    }
}
