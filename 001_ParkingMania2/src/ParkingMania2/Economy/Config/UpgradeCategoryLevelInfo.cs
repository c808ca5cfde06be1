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
    /// <summary>
    /// Per-car upgrade category row. Cards, cost and luxury stay as formulas for the expression
    /// evaluator.
    /// </summary>
    [fsObject]
    public struct UpgradeCategoryLevelInfo
    {
        public string car_id;
        public string levels_count;
        public string cards_expr;
        public string cost_expr;
        public string luxury_expr;
#pragma warning disable
        public string CarId { get { return this.car_id; } }

        public int LevelsCount
        {
            get { return ParseHelper.ParseInt(this.levels_count); }
        }

        public string CardsExpression { get { return this.cards_expr; } }
        public string CostExpression { get { return this.cost_expr; } }
        public string LuxuryExpression { get { return this.luxury_expr; } }
#pragma warning restore
    }
}
