/*
 * Reads a mission's unlock requirements out of its start-condition expression tree. Each public
 * node getter passes the mission's StartCondition and one predicate to FindNodeOrDefault, which
 * asks the tree's FindExpression for a matching node. Each value getter then reads the constant on
 * that comparison's right-hand side. The predicates are static delegate fields shared by all
 * callers. Apart from the vehicle id, which comes from ConfigMissionInfo, every requirement is
 * derived from the tree's shape rather than stored separately.
 */
using System;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.MissionLogic.Campaign {
  public static class AbstractMissionExtension {
    /// <summary>
    /// Returns the comparison whose left side is the luxury vehicle parameter, or null when the
    /// start condition has no such node.
    /// </summary>
    public static BinaryOperatorExpression<ICommandData, IExpression> GetLuxuryNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, LuxuryCondition);
    }

    public static BinaryOperatorExpression<ICommandData, IExpression> GetRequiredLevelNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, LevelCondition);
    }

    public static BinaryOperatorExpression<ICommandData, IExpression> GetTimeSinceParentMissionFinishedNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, TimeSinceParentCondition);
    }

    public static BinaryOperatorExpression<ICommandData, IExpression> GetCompleteMissionCountNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, CompleteMissionCountCondition);
    }

    public static BinaryOperatorExpression<ICommandData, IExpression> GetMoneyTotalCountNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, MoneyTotalCountCondition);
    }

    public static BinaryOperatorExpression<ICommandData, IExpression> GetMoneyTotalSpentCountNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, MoneyTotalSpentCountCondition);
    }

    /// <summary>
    /// Unlike the other node getters, this returns the VehicleIsSelected node itself, and no value
    /// getter reads from it.
    /// </summary>
    public static VehicleIsSelected GetSelectedVehicleNodeExpression(this IMission mission){
      return FindNodeOrDefault<VehicleIsSelected>(mission.StartCondition, SelectedVehicleCondition);
    } 

    public static BinaryOperatorExpression<ICommandData, IExpression> GetVehicleLevelNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, VehicleLevelCondition);
    }

    /// <summary>
    /// The predicate is a closure over the mission, so GetRequiredVehicleId is called again for
    /// every expression the search tests, not once up front. Only an upgrade comparison for the
    /// mission's own required car can match.
    /// </summary>
    public static BinaryOperatorExpression<ICommandData, IExpression> GetVehicleComponentUpgradedNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, 
        expression => VehicleComponentUpgradedCondition.Invoke(expression, mission.GetRequiredVehicleId()));
    }

    public static BinaryOperatorExpression<ICommandData, IExpression> GetSelectedVehicleComponentUpgradedNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, SelectedVehicleComponentUpgradedCondition);
    }

    public static BinaryOperatorExpression<ICommandData, IExpression> GetTotalAnyComponentUpgradedNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, TotalAnyComponentUpgradedCondition);
    }

    public static BinaryOperatorExpression<ICommandData, IExpression> GetTotalLightweightComponentUpgradedNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, TotalLightweightComponentUpgradedCondition);
    }

    public static BinaryOperatorExpression<ICommandData, IExpression> GetTotalPickupComponentUpgradedNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, TotalPickupComponentUpgradedCondition);
    }

    public static BinaryOperatorExpression<ICommandData, IExpression> GetVehicleComponentLevelNodeExpression(this IMission mission){
      return FindNodeOrDefault<BinaryOperatorExpression<ICommandData, IExpression>>(mission.StartCondition, VehicleComponentLevelCondition);
    }
    
    /// <summary>
    /// A mission with no luxury comparison yields 0, which callers cannot tell apart from an
    /// explicit requirement of 0.
    /// </summary>
    public static long GetRequiredLuxury(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetLuxuryNodeExpression());
    }

    public static long GetRequiredLevel(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetRequiredLevelNodeExpression());
    }

    public static long GetRequiredTimeSinceParentMissionFinished(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetTimeSinceParentMissionFinishedNodeExpression());
    }

    public static long GetRequiredCompleteMissionCount(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetCompleteMissionCountNodeExpression());
    }

    public static long GetRequiredTotalMoneyCount(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetMoneyTotalCountNodeExpression());
    }

    public static long GetRequiredTotalMoneySpentCount(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetMoneyTotalSpentCountNodeExpression());
    }

    /// <summary>
    /// ConfigMissionInfo is a nullable value, so this reads RequiredCarId only when it is present
    /// and otherwise returns string.Empty.
    /// </summary>
    public static string GetRequiredVehicleId(this IMission mission){
      return mission.ConfigMissionInfo.HasValue ? mission.ConfigMissionInfo.Value.RequiredCarId : string.Empty;
    }

    public static long GetRequiredVehicleLevel(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetVehicleLevelNodeExpression());
    }

    /// <summary>
    /// Inherits the car filter from GetVehicleComponentUpgradedNodeExpression, so the count is the
    /// constant from the comparison tied to this mission's required car, or 0 if there is none.
    /// </summary>
    public static long GetRequiredVehicleComponentUpgradedCount(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetVehicleComponentUpgradedNodeExpression());
    }

    public static long GetRequiredTotalAnyComponentUpgraded(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetTotalAnyComponentUpgradedNodeExpression());
    }

    public static long GetRequiredTotalPickupComponentUpgraded(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetTotalPickupComponentUpgradedNodeExpression());
    }

    public static long GetRequiredTotalLightweightComponentUpgraded(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetTotalLightweightComponentUpgradedNodeExpression());
    }

    /// <summary>
    /// The node found here may test either one component's level or the maximum component level,
    /// and the constant is returned the same way in both cases. Use GetRequiredVehicleComponentType
    /// to tell them apart.
    /// </summary>
    public static long GetRequiredVehicleCompontnLevel(this IMission mission){
      return GetNodeRightExpressionValueOrDefault<long>(mission.GetVehicleComponentLevelNodeExpression());
    }

    /// <summary>
    /// Classifies the component-level requirement by the type of the left operand: a specific
    /// component's level gives its own type, the max-level form gives Any, and a missing node gives
    /// None.
    /// </summary>
    public static VehicleComponentType GetRequiredVehicleComponentType(this IMission mission){
      var componentLevelNode = mission.GetVehicleComponentLevelNodeExpression();
      if (componentLevelNode != null){
        // Checked before the max-level form. If a type were ever both, it would report the
        // specific component rather than Any.
        if (componentLevelNode.LeftExpression is VehicleComponentLevelSelfExpression leftExpr){
          return leftExpr.VehicleComponentType;
        }

        if (componentLevelNode.LeftExpression is VehicleComponentMaxLevelSelfExpression){
          return VehicleComponentType.Any;
        }
      }

      return VehicleComponentType.None;
    }

    /// <summary>
    /// Finds a node with the given predicate and casts it to T. The cast succeeds because every
    /// predicate here checks that same type before returning true. A predicate that matched a
    /// different node type would make the cast throw instead of returning default.
    /// </summary>
    private static T FindNodeOrDefault<T>(IExpression source, Func<IExpression, bool> condition)
      where T : IExpression {
      // Which node wins when several match is decided by FindExpression, which is outside this
      // file.
      var node = source.FindExpression(condition);
      if (node != null){
        return (T) node;
      }

      return default(T);
    }

    /// <summary>
    /// Reads the constant on the right side of a found comparison. When the node is null it returns
    /// default(T), which is 0 for the long used by every caller; the defaultValue parameter is not
    /// read.
    /// </summary>
    private static T GetNodeRightExpressionValueOrDefault<T>(BinaryOperatorExpression<ICommandData, IExpression> node,
      long defaultValue = 0)
      where T : IComparable<T> {
      if (node != null){
        // The cast assumes the right operand is a SelfExpression<T>. The predicates only admit
        // ConstantSelfExpression<long> there, and every caller passes T = long, so a predicate
        // that loosened that check could make this cast fail at run time.
        return ((SelfExpression<T>) node.RightExpression).Value;
      }

      return default(T);
    }

    /// <summary>
    /// Matches a comparison of the time since the parent mission finished against a long constant.
    /// The operator's kind is never inspected, so the same constant is reported whether the tree
    /// says greater-than, less-than or equal. Unlike the other predicates, this field is public.
    /// </summary>
    public static Func<IExpression, bool> TimeSinceParentCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is TimeSinceFinishParentMissionSelfExpression
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }


      return false;
    };

    /// <summary>
    /// Besides the shared shape checks, this filters on VehicleParamType, so comparisons on other
    /// vehicle parameters in the same tree are passed over. For example, a node comparing the
    /// vehicle's luxury parameter with 5 yields 5, while the same node for another parameter is
    /// never returned here.
    /// </summary>
    private static Func<IExpression, bool> LuxuryCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is VehicleParamSelfExpression vehicleParam
        && vehicleParam.VehicleParamType == VehicleParameterType.Luxury
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }

      return false;
    };

    /// <summary>
    /// Matches a comparison of the player's level against a long constant. GetRequiredLevel reads
    /// that constant.
    /// </summary>
    private static Func<IExpression, bool> LevelCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is PlayerLevelSelfExpression
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }

      return false;
    };

    /// <summary>
    /// Matches a comparison of the player's count of passed missions against a long constant.
    /// </summary>
    private static Func<IExpression, bool> CompleteMissionCountCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is PlayerMissionPassedSelfExpression
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }

      return false;
    };

    /// <summary>
    /// Matches a comparison of the player's total money against a long constant. Its sibling below
    /// does the same for total money spent.
    /// </summary>
    private static Func<IExpression, bool> MoneyTotalCountCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is PlayerTotalMoneySelfExpression
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }

      return false;
    };

    private static Func<IExpression, bool> MoneyTotalSpentCountCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is PlayerTotalMoneySpentSelfExpression
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }

      return false;
    };

    /// <summary>
    /// Accepts any VehicleIsSelected node regardless of its contents or where it sits in the tree.
    /// </summary>
    private static Func<IExpression, bool> SelectedVehicleCondition = expression => {
      if (expression is VehicleIsSelected){
        return true;
      }

      return false;
    };

    /// <summary>
    /// The vehicle "level" requirement is a comparison on the star-count expression.
    /// GetRequiredVehicleLevel therefore returns a star count.
    /// </summary>
    private static Func<IExpression, bool> VehicleLevelCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is VehicleStarCountSelfExpression
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }

      return false;
    };

    /// <summary>
    /// Matches the upgraded-component comparison for the currently selected vehicle. No car id is
    /// checked, unlike the per-car predicate below.
    /// </summary>
    private static Func<IExpression, bool> SelectedVehicleComponentUpgradedCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is SelectedVehicleComponentUpgradedSelfExpression
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }

      return false;
    };

    /// <summary>
    /// Takes the car id as a second argument, so it is wrapped in a one-argument lambda before it
    /// reaches FindNodeOrDefault. Ids match ignoring case, so a required id "Car_A" matches a node
    /// for "car_a".
    /// </summary>
    private static Func<IExpression, string, bool> VehicleComponentUpgradedCondition = (expression, vehicleId) => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is VehicleComponentUpgradedSelfExpression upgradedSelf
        && binaryOperator.RightExpression is ConstantSelfExpression<long>
        && string.Equals(vehicleId, upgradedSelf.VehicleId, StringComparison.OrdinalIgnoreCase)){
        return true;
      }

      return false;
    };

    /// <summary>
    /// Matches a comparison of the total count of any upgraded component against a long constant.
    /// The lightweight and pickup predicates that follow use the same pattern with their own
    /// left-side types.
    /// </summary>
    private static Func<IExpression, bool> TotalAnyComponentUpgradedCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is TotalAnyComponentUpgradedSelfExpression
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }

      return false;
    };

    private static Func<IExpression, bool> TotalLightweightComponentUpgradedCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is TotalLightweightComponentUpgradedSelfExpression
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }

      return false;
    };

    private static Func<IExpression, bool> TotalPickupComponentUpgradedCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>
        && binaryOperator.LeftExpression is TotalPickupComponentUpgradedSelfExpression
        && binaryOperator.RightExpression is ConstantSelfExpression<long>){
        return true;
      }

      return false;
    };

    /// <summary>
    /// Accepts either the per-component level expression or the max-level expression on the left,
    /// so one getter serves both forms of the requirement. The right side must still be a long
    /// constant for the value getter's cast.
    /// </summary>
    private static Func<IExpression, bool> VehicleComponentLevelCondition = expression => {
      if (expression is BinaryOperatorExpression<ICommandData, IExpression> binaryOperator
        && binaryOperator.Operator is CompareCommandDataOperator<IExpression>){
        var leftExpression = binaryOperator.LeftExpression;
        var rightExpression = binaryOperator.RightExpression;
        if ((leftExpression is VehicleComponentMaxLevelSelfExpression ||
             leftExpression is VehicleComponentLevelSelfExpression) &&
            rightExpression is ConstantSelfExpression<long>){
          return true;
        }
      }

      return false;
    };
  }
}
