using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Missions.Daily;
using ParkingMania2.Economy.Missions.Generation;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Economy.Store;
using ParkingMania2.Engine;
using ParkingMania2.Engine.IAP;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace ParkingMania2.Economy.Config
{
	[Serializable]
	public class Config : IConfig
	{
		public int HashCode;
		public DateTime LoadingDate;
		public ConfigInfo[] system;
	    public ConfigurationInfo[] configurations;
        public ItemInfo[] items;
        public PlayerLevelInfo[] player_levels;
        public MissionInfo[] missions;
        public CarInfo[] cars;
        public CarUpgradeInfo[] car_upgrades;
        public ParkingPlaceInfo[] parking_places;
		public CoinInfo[] coins;
		public AreaInfo[] areas;
		public Dictionary<string, string>[] zone_distances;
        public GlobalVariables[] global_variables;
        public StatusMessageInfo[] status_messages;
        public SlotInfo[] slots;
        public CarLevelInfo[] car_levels;
        public UpgradeCategoryLevelInfo[] car_upgrade_levels;
        public PurchaseInfo[] purchases;
        public SuitcaseInfo[] suitcases;
        public CarComponentParameterInfo[] car_component_parameters;
        public CardGeneratorInfo[] card_generator;

	    public MissionPackInfo[] mission_pack_infos = new MissionPackInfo[0];

		private readonly IEntityContainer _entityContainer;

		public Config()
		{
			_entityContainer = EntityContainer.Instance;
		}

		public Config(IEntityContainer entityContainer)
		{
			_entityContainer = entityContainer;
		}

		public Dictionary<ItemType, IItem> GetItems()
		{
			var items = new Dictionary<ItemType, IItem>(ItemComparer.Instance);
			foreach (var itemInfo in this.items)
			{
				var type = itemInfo.ItemType;
				if ((int) type == 0)
				{
					continue;
				}
				switch (type)
				{
					case ItemType.RepairSmall:
					case ItemType.RepairMiddle:
					case ItemType.RepairLarge:
						items[type] = new RepairCardItem(type, itemInfo.ItemKind, itemInfo.ItemLevel, itemInfo.Capacity, itemInfo.HumanCapacity);
						break;
					default:
						items[type] = new Item(type, itemInfo.ItemKind, itemInfo.ItemLevel, itemInfo.Capacity, itemInfo.HumanCapacity);
						break;
				}
			}
			return items;
		}
        private ParserContext _parserContext = new ParserContext();

        public Dictionary<ItemType, ulong> GetItemCosts()
		{
			var costs = new Dictionary<ItemType, ulong>(ItemComparer.Instance);
			foreach (var itemInfo in items)
			{
				var type = itemInfo.ItemType;
				if ((int) type == 0)
				{
					continue;
				}
				costs[type] = itemInfo.Cost;
			}
			return costs;
		}

		private Dictionary<string, Circle2g> _missionAreas = null;

		public Dictionary<string, Circle2g> MissionAreas
		{
			get { 
                return _missionAreas ?? (_missionAreas = this.GetMissionAreas());
			}
		}

		public Dictionary<string, Circle2g> GetMissionAreas()
		{
			return areas.ToDictionary(a => a.AreaId, a => a.CreateCircle());
		}

		public ConfigInfo ConfigInfo
		{
			get { return system.FirstOrDefault(); }
		}

		public GlobalVariables GlobalVariables
		{
			get { return global_variables.FirstOrDefault(); }
		}

		private Dictionary<SuitcaseType, SuitcaseInfo> _suitcaseInfos = null;

		public Dictionary<SuitcaseType, SuitcaseInfo> SuitcaseInfos
		{
			get { return _suitcaseInfos ?? (_suitcaseInfos = suitcases.Where(s => s.ConfigurationId == 0).GroupBy(v => v.SuitcaseType).ToDictionary(v => v.Key, v => v.Last())); }
		}

	    public SuitcaseInfo GetSuitcaseInfoById(int configurationId)
	    {
	        return suitcases.FirstOrDefault(i => i.ConfigurationId == configurationId);
	    }

        public void Update(ItemManager manager)
		{
			ItemManager.SetItems(GetItems());
			ItemManager.SetItemCosts(GetItemCosts());
		}

		public void Update(CardGenerator cardGeneragor)
		{
		    var allCardProbabilities = new Dictionary<CardType, float>();
		    if (JsonSerializer.TryDeserialize(GlobalVariables.AllCardProbabilities, ref allCardProbabilities))
		    {
		        CardGenerator.SetAllCardProbabilities(allCardProbabilities);
		        allCardProbabilities.Clear();
            }
            if (JsonSerializer.TryDeserialize(GlobalVariables.ResourceCardProbabilities, ref allCardProbabilities))
            {
                CardGenerator.SetResourceCardProbabilities(allCardProbabilities);
            }

            CardGenerator.SetUpgradeListProbabilities(GlobalVariables.UpgradeListProbabilities);

            CardGenerator.VehicleProbabilityFactor = card_generator[0].VehicleProbabilityFactor;
            CardGenerator.VehicleProbabilityRandomFactor = card_generator[0].VehicleProbabilityRandomFactor;
            CardGenerator.VehicleCountFactor = card_generator[0].VehicleCountFactor;
            CardGenerator.VehicleCardCountFactor = card_generator[0].VehicleCardCountFactor;
            CardGenerator.VehicleZeroCardCountFactor = card_generator[0].VehicleZeroCardCountFactor;
            CardGenerator.VisualCardCountFactor = card_generator[0].VisualCardCountFactor;
        }

		public void Update(MissionLogic.Campaign.Campaign campaign)
		{
			var oldMissions = campaign.Missions.ToList();
			campaign.Missions.Clear();

		    foreach (var missionInfo in missions)
			{
				var oldMission = _entityContainer.GetModelById<IMission>(missionInfo.MissionId);
			    var mission = missionInfo.CreateMission(oldMission == null ? 0 : oldMission.CompleteCount);

			    if (mission == null)
			    {
			        continue;
			    }

                if (mission is IConfigurable)
			    {
			        (mission as IConfigurable).ApplyConfig(this);
			    }

                if (mission is BaseCampaignMission)
                {
                    (mission as BaseCampaignMission).MissionInfo.IndexInGroupTag = -1;

                    if (oldMission is BaseCampaignMission)
                    {
                        (mission as BaseCampaignMission).CoinTaken = (oldMission as BaseCampaignMission).CoinTaken;
                        (mission as BaseCampaignMission).WorldObjects = (oldMission as BaseCampaignMission).WorldObjects;
                    }
                }

                if (oldMission is AbstractMission)
                {
                    mission.IsShowed = (oldMission as AbstractMission)._isShowed;
                }

                if (oldMission != null)
			    {
			        mission.CompleteCount = oldMission.CompleteCount;
			        mission.AttemptCount = oldMission.AttemptCount;
			        mission.FinishedTime = oldMission.FinishedTime;
			        mission.LastFinishedTime = oldMission.LastFinishedTime;
			        mission.BestTime = oldMission.BestTime;
			        mission.TimeSinceParentMissionOffset = oldMission.TimeSinceParentMissionOffset;
			    }

				mission.Register(_entityContainer);
				campaign.Missions.Add(mission);
			}

		    foreach (var group in campaign.Missions.GroupBy(m => m.ConfigMissionInfo.Value.Tag))
		    {
		        var list = group.ToList();
		        IMission parentMission = null;

		        foreach (var iMission in list)
		        {
		            if (iMission is BaseCampaignMission)
		            {
		                (iMission as BaseCampaignMission).MissionInfo.IndexInGroupTag = list.IndexOf(iMission);
		                (iMission as BaseCampaignMission).MissionInfo.SequenceTotalCountWithTag = list.Count;
		            }
		            iMission.ParentMission = parentMission;
		            parentMission = iMission;
		        }
		    }

		    for (int i = 0; i < campaign.Missions.Count; i++)
		    {
		        UpdateAward(campaign.Missions[i] as BaseCampaignMission);
		    }

			foreach (var oldMission in oldMissions)
			{
				oldMission.Uninitialize();
				oldMission.Unregister(_entityContainer);
			}

			campaign.MissionPacks.ForEach(p =>
			{
				p.Uninitialize();
				p.Unregister(_entityContainer);
			});

		    campaign.MissionPacks = campaign.Missions.GroupBy(m => m.ConfigMissionInfo.Value.Tag).Select(t =>
		    {
                var pack = new MissionPack();
                pack.Id = t.Key;
                pack.Missions = t.ToList();
                pack.VehicleKind = t.Select(m => m.VehicleKind).Aggregate((a, b) => (a & b));
		        pack.MissionPackInfo = mission_pack_infos.FirstOrDefault(info => t.Key.Equals(info.MissionPackTag));
                return pack;
            }).Cast<IMissionPack>().ToList();

            campaign.MissionPacks.ForEach(p => p.Register(_entityContainer));
		}

	    public void UpdateAward(BaseCampaignMission mission, bool andInitialize = false)
	    {
            if (mission == null)
	        {
	            return;
	        }

	        var missionInfo = missions.Where(t => mission.Id.Equals(t.MissionId)).FirstOrDefault();

	        var experienceExpression = string.IsNullOrEmpty(missionInfo.ExperienceExpression)
	            ? GlobalVariables.MissionExperienceExpression
	            : missionInfo.ExperienceExpression;

	        var moneyExpression = string.IsNullOrEmpty(missionInfo.MoneyExpression)
	            ? GlobalVariables.MissionMoneyExpression
	            : missionInfo.MoneyExpression;

	        var requiredLuxury = mission.GetRequiredLuxury();
	        var parentMission = EntityContainer.Instance.GetModelById<IMission>(mission.MissionInfo.ParentMissionId) as BaseCampaignMission;
	        var baseMission = parentMission ?? mission;
	        var baseRequiredLuxury = baseMission.GetRequiredLuxury();

            _parserContext.AddConstant(MissionCompleteCountKey, mission.CompleteCount);
            _parserContext.AddConstant(MissionLuxuryKey, requiredLuxury);
            _parserContext.AddConstant(BaseMissionLuxuryKey, baseRequiredLuxury);
            _parserContext.AddConstant(MissionLevelKey, mission.GetRequiredLevel());
            _parserContext.AddConstant(BaseMissionLevelKey, baseMission.GetRequiredLevel());
            _parserContext.AddConstant(MissionPackIndexKey, mission.MissionInfo.IndexInGroupTag);

            IAward suitcaseAward = missionInfo.SuitcaseType.Equals(SuitcaseType.Store)
                ? (IAward)new StoreSuitcasePurchaseAward(AwardType.MissionPackAward, MissionPack.DefaultCampaignStoreSuitcaseAwardId)
                : new SuitcaseAward(AwardType.MissionAward, missionInfo.SuitcaseType, missionInfo.VehicleKind, missionInfo.SuitcaseConfigurationId);

	        var exp = ExpressionParser.ParseArithmetic(experienceExpression, _parserContext).Evaluate();
	        var money = ExpressionParser.ParseArithmetic(moneyExpression, _parserContext).Evaluate();


	        if (mission.IsFinished)
	        {
                suitcaseAward = new SuitcaseAward(AwardType.MissionAward, SuitcaseType.DailyMission, missionInfo.VehicleKind, missionInfo.SuitcaseConfigurationId);
	        }

	        ItemsAward expAward = exp > 0 ? new LuxuryItemsAward(new ItemsAward(new List<ItemQuantity>
            {
                ItemQuantityFabric.GetItemQuantity<ItemQuantity>(ItemType.Experience, (long)exp)
            }), false) : null;

	        ItemsAward moneyAward = money > 0 ? new LuxuryItemsAward(new ItemsAward(new List<ItemQuantity>
            {
                ItemQuantityFabric.GetItemQuantity<ItemQuantity>(ItemType.Money, (long)money)
            }), false) : null;

            expAward = !(exp > 0) ? null : new RoundedItemsAward(AwardType.MissionAward, expAward);
            moneyAward = !(money > 0) ? null : new RoundedItemsAward(AwardType.MissionAward, moneyAward);

            var award = new ComplexAward(AwardType.MissionAward, new List<IAward>
            {
                moneyAward,
                expAward,
                suitcaseAward
            });

	        var oldMissionAward = mission.MissionAward;
	        var oldExtraAward = mission.ExtraAward;

	        mission.MissionAward = award;
            mission.MissionAward.Register(_entityContainer);

	        var unlockedAwards = missionInfo.UnlockObjectIds.Select(id => _entityContainer.GetEntityById(id))
                .Where(p => p != null)
	            .Select(p => p.Model as ILockable)
                .Select(p => (IAward)new UnlockObjectAward(p))
	            .ToList();

	        if (unlockedAwards.Count > 0 && mission.IsFinished)
	        {
	            unlockedAwards.ForEach(award1 => award1.ApplyAward());
	        }

	        mission.ExtraAward = new ComplexAward(AwardType.MissionAward, unlockedAwards, true);
            mission.ExtraAward.Register(_entityContainer);

            if (oldMissionAward != null)
	        {
	            oldMissionAward.Uninitialize();
                oldMissionAward.Unregister(_entityContainer);
	        }

	        if (oldExtraAward != null)
	        {
	            oldExtraAward.Uninitialize();
	            oldExtraAward.Unregister(_entityContainer);
	        }

	        if (andInitialize)
	        {
	            mission.MissionAward.Initialize();
	            mission.ExtraAward.Initialize();
	            mission.Change();
	        }
	    }

	    public void Update(AbstractMission mission)
		{
			var missionInfo = missions.Where(t => mission.Id.Equals(t.MissionId)).FirstOrDefault();
			
			mission.MissionTag = missionInfo.Tag ?? string.Empty;
			mission.ConfigMissionInfo = missionInfo;
			mission.StartConditionExpression = missionInfo.StartCondition;
            
			if (mission.IsFinished)
			{
				if (mission.CompleteCount == 0)
				{
					mission.CompleteCount = 1;
				}
                if (mission.LastFinishedTime < mission.FinishedTime)
                {
                    mission.LastFinishedTime = mission.FinishedTime;
                }
			}

		    mission.UpdateTimeSinceParentMissionFinished();
		}

	    public void Update(BaseCampaignMission mission)
	    {
	        var missionInfo = missions.Where(t => mission.Id.Equals(t.MissionId)).FirstOrDefault();
	        mission.MissionInfo = new MissionLogic.Campaign.MissionInfo(missionInfo.RequiredCarId, mission.Id, mission.Id, missionInfo.VehicleKind, null,
	            missionInfo.Tag);

	        mission.CampaignMissionType = CampaignMissionType.None;
	        mission.StartPosition = missionInfo.Position;
	        mission.StartRotation = missionInfo.YAngle;
	    }

		public void Update(Player player)
		{
			player.Upgradable.Levels = player_levels.Select(l => new UpgradeLevel((int) l.Experience)).Cast<IUpgradeLevel>().ToList();
			player.MoneyLimit = player_levels.FirstOrDefault(info => info.PlayerLevel == player.GetLevel()).MoneyLimit;

			if(player.GetLevel() == 0)
			{
                while (player.Upgradable.CanUpgrade)
                {
                    player.UpdateLevel(this);
                }
			}

		    UpdateTutorials(player);

			player.Garage.ApplyConfig(this);
			player.City.ApplyConfig(this);
            player.GameStore.ApplyConfig(this);
            player.Campaign.ApplyConfig(this);

		    player.CalculateBonusForLuxury();

            player.FortuneWheel.Period = GlobalVariables.FortuneWheelPeriod;
            player.FortuneWheel.MaxAvailableCount = (int)GlobalVariables.FortuneWheelMaxCount;
            player.FortuneWheel.AvailableCount = Math.Max(0, player.FortuneWheel.AvailableCount);
            if (player.FortuneWheel.MaxAvailableCount > 0)
            {
                player.FortuneWheel.AvailableCount = Math.Min(player.FortuneWheel.MaxAvailableCount, player.FortuneWheel.AvailableCount);
            }

            player.PlayerDataInfo.RateMeExpression = GlobalVariables.RateMeExpr;
            player.PlayerDataInfo.InterstitialAdExpression = GlobalVariables.InterstitialAdExpression;
        }

	    public static void UpdateTutorials(Player player)
	    {
	        foreach (TutorialType tutorialType in Enum.GetValues(typeof(TutorialType)))
	        {
                Tutorial tutorial;
                player.Tutorials.TryGetValue(tutorialType, out tutorial);
	            bool isCompleted = tutorial != null && tutorial.IsCompleted;
	            bool isSuitcaseAlreadyGifted = tutorial is ITutorialWithSuitcase && (tutorial as ITutorialWithSuitcase).IsSuitcaseAlreadyGifted;

	            switch (tutorialType)
	            {
	                case TutorialType.CarsTutorial:
	                    if (!(tutorial is CarsTutorial))
	                    {
                            player.Tutorials[tutorialType] = new CarsTutorial(tutorialType, isCompleted);
	                    }
	                    break;
	                case TutorialType.RepairTutorial:
                        if (!(tutorial is RepairTutorial))
                        {
	                        player.Tutorials[tutorialType] = new RepairTutorial(tutorialType, isCompleted);
                        }
	                    break;
	                case TutorialType.VehicleLevelUpTutorial:
                        if (!(tutorial is VehicleLevelUpTutorial))
                        {
	                        player.Tutorials[tutorialType] = new VehicleLevelUpTutorial(tutorialType, isCompleted);
                        }
                        break;
	                case TutorialType.VehicleComponentLevelUpTutorial:
                        if (!(tutorial is VehicleComponentLevelUpTutorial))
                        {
	                        player.Tutorials[tutorialType] = new VehicleComponentLevelUpTutorial(tutorialType, isCompleted);
                        }
                        break;
	                case TutorialType.CustomizeColorTutorial:
                        if (!(tutorial is CustomizeColorTutorial))
                        {
	                        player.Tutorials[tutorialType] = new CustomizeColorTutorial(tutorialType, isCompleted);
                        }
                        break;
	                case TutorialType.CustomizeUpgradeTutorial:
                        if (!(tutorial is CustomizeUpgradeTutorial))
                        {
	                        player.Tutorials[tutorialType] = new CustomizeUpgradeTutorial(tutorialType, isCompleted);
                        }
	                    break;
	                case TutorialType.CloudTutorial:
                        if (!(tutorial is CloudTutorial))
                        {
	                        player.Tutorials[tutorialType] = new CloudTutorial(tutorialType, isCompleted);
                        }
                        break;
	                case TutorialType.MapTutorial:
                        if (!(tutorial is MapTutorial))
                        {
	                        player.Tutorials[tutorialType] = new MapTutorial(tutorialType, isCompleted);
                        }
                        break;
	                case TutorialType.BuyVehicleTutorial:
                        if (!(tutorial is BuyVehicleTutorial))
                        {
	                        player.Tutorials[tutorialType] = new BuyVehicleTutorial(tutorialType, isCompleted);
                        }
                        break;
	                case TutorialType.UpgradeVehicleTutorial:
                        if (!(tutorial is UpgradeVehicleTutorial))
                        {
	                        player.Tutorials[tutorialType] = new UpgradeVehicleTutorial(tutorialType, isCompleted);
                        }
                        break;
	                case TutorialType.VehicleBrokenTutorial:
                        if (!(tutorial is VehicleBrokenTutorial))
                        {
	                        player.Tutorials[tutorialType] = new VehicleBrokenTutorial(tutorialType, isCompleted);
                        }
                        break;
                    default:
	                    player.Tutorials[tutorialType] = new TutorialStub(tutorialType, isCompleted);
	                    break;
	            }

	            if (isSuitcaseAlreadyGifted && player.Tutorials[tutorialType] is ITutorialWithSuitcase)
	            {
	                (player.Tutorials[tutorialType] as ITutorialWithSuitcase).IsSuitcaseAlreadyGifted = isSuitcaseAlreadyGifted;
	            }
	        }
	    }

	    public void Update(DailyMissionItemCounter dailyMissionItemCounter)
		{
            if (dailyMissionItemCounter.VehicleKind == VehicleKind.Universal && dailyMissionItemCounter.RequiredItemType == ItemType.Star)
			{
                dailyMissionItemCounter.RequiredCount = GlobalVariables.ExplorationMaxStarCount;
			}
		}

		private void UpdateParkingPlaces(City city)
		{
			var oldPlaces = city.ParkingPlaces.ToList();
			city.ParkingPlaces.Clear();
			var newPlaces = new List<ParkingPlace>();

			foreach (var placeInfo in parking_places)
			{
				if (string.IsNullOrEmpty(placeInfo.ParkingPlaceId))
				{
					continue;
				}
				ParkingPlace place;
				if (!_entityContainer.TryGetModelById(placeInfo.ParkingPlaceId, out place))
				{
					place = placeInfo.CreateParkingPlace();
					if (place == null)
					{
						continue;
					}
					place.Register(_entityContainer);
				}
				newPlaces.Add(place);
				oldPlaces.Remove(place);
			}
			city.ParkingPlaces = newPlaces;
			foreach (var place in city.ParkingPlaces)
			{
				place.ApplyConfig(this);
			}
			foreach (var oldPlace in oldPlaces)
			{
				oldPlace.Uninitialize();
				oldPlace.Unregister(_entityContainer);
			}
		}

		public void Update(City city)
		{
			city.GlobalVariables = GlobalVariables;
			UpdateParkingPlaces(city);

            AbstractMissionSlot.ParkingDistances = GameEngine.ResourcePersistanceService.Load<Dictionary<KeyValuePair<string, string>, float>>("parking_distances");

            city.WorldObjectExpireTimeLimit = GlobalVariables.WorldObjectExpireTime;
			foreach (var itemWorldObject in city.ItemQuantityObjects)
			{
				itemWorldObject.DetachTimeLimit = city.WorldObjectExpireTimeLimit;
			}

			foreach (var cityState in city.States.Values)
			{
				cityState.ApplyConfig(this);
			}
		}

		public void Update(CityState state)
		{
			state.MissionSlots.Clear();
			
			foreach (var slotInfo in slots)
			{
				if (string.IsNullOrEmpty(slotInfo.SlotId) || (slotInfo.VehicleKind & state.VehicleKind) == 0)
				{
					continue;
				}
				state.MissionSlots.Add(slotInfo.CreateSlot());
			}
			foreach (var missionSlot in state.MissionSlots)
			{
				missionSlot.ApplyConfig(this);
			}
		}

		public void Update(AwardWorldHolder awardWorldHolder)
		{
			if (coins.Any(c => c.CoinId.Equals(awardWorldHolder.Id)))
			{
				CoinInfo coinInfo = coins.First(c => c.CoinId.Equals(awardWorldHolder.Id));
				awardWorldHolder.Position = coinInfo.Position;
			}
		}

		public void Update(AbstractMissionSlot slot)
		{
			if (!slots.Any(i => i.SlotId.Equals(slot.Id)))
			{
				return;
			}
			SlotInfo slotInfo = slots.First(i => i.SlotId.Equals(slot.Id));
			City city = PlayerManager.Instance.Player.City;

			if (float.IsNaN(slot.LifeTime))
			{
				slot.UpdateDelay();
				slot.LifeTime = slot.Delay - slotInfo.Offset;
			}

			slot.Offset = slotInfo.Offset;
			slot.MinDelay = slotInfo.MinDelay;
			slot.MaxDelay = slotInfo.MaxDelay;
			slot.MissionExpireTime = slotInfo.MissionExpireTime;
			slot.MoneyExpression = slotInfo.MoneyExpression;
			slot.TimeLimitExpression = slotInfo.TimeLimitExpression;
			slot.ExperienceExpression = slotInfo.ExperienceExpression;
			slot.SuitcaseConfigurationId = slotInfo.SuitcaseConfigurationId;
			slot.RequiredPlayerLevel = slotInfo.PlayerLevel;

			slot.StartParkings = slotInfo.StartParkingsIds.Select(id => city.ParkingPlaces.FirstOrDefault(p => id.Equals(p.Id)))
				.Where(p => p != null).ToList();

			slot.DestinationParkings = slotInfo.DestinationParkingsIds.Select(id => city.ParkingPlaces.FirstOrDefault(p => id.Equals(p.Id)))
				.Where(p => p != null).ToList();

            slot.SlotInfo = slotInfo;
		}

		public void Update(PickupMissionSlot slot)
		{
			Update((AbstractMissionSlot) slot);
			
			if (!slots.Any(i => i.SlotId.Equals(slot.Id)))
			{
				return;
			}
			SlotInfo slotInfo = slots.First(i => i.SlotId.Equals(slot.Id));
			slot.MinCargoCount = slotInfo.MinCargoCount;
			slot.MaxCargoCount = slotInfo.MaxCargoCount;
		}

		public void Update(TaxiMissionSlot slot)
		{
			Update((AbstractMissionSlot)slot);
		}

		public void Update(PizzaMissionSlot slot)
		{
			Update((AbstractMissionSlot) slot);
			
			if (!slots.Any(i => i.SlotId.Equals(slot.Id)))
			{
				return;
			}
			SlotInfo slotInfo = slots.First(i => i.SlotId.Equals(slot.Id));
			slot.MinDeliveryRadiusSqr = slotInfo.MinDeliveryRadiusSqr;
			slot.MaxClientCount = slotInfo.MaxClientCount;
			slot.PizzaBonus = slotInfo.PizzaBonus;
			slot.PizzaSellPrice = slotInfo.PizzaSellPrice;
		}

		public void Update(GarbageMissionSlot slot)
		{
			Update((AbstractMissionSlot) slot);
			
			if (!slots.Any(i => i.SlotId.Equals(slot.Id)))
			{
				return;
			}
			SlotInfo slotInfo = slots.First(i => i.SlotId.Equals(slot.Id));
			slot.RequiredCountExpression = slotInfo.min_cargo_count;
		}

		public void Update(ParkingPlace place)
		{
			ParkingPlaceInfo placeInfo = parking_places.FirstOrDefault(p => p.ParkingPlaceId.Equals(place.Id));
			place.CargoShift = placeInfo.CargoShift;
			place.CargoLength = placeInfo.CargoLength;
			place.CargoWidth = placeInfo.CargoWidth;
			place.SetPosition(placeInfo.Position, placeInfo.Angle);
		}

		public void Update(Garage garage)
		{
			List<VehicleSaleInfo> oldVehicles = garage.VehiclesSaleInfos.ToList();
			garage.VehiclesSaleInfos.Clear();
			foreach (CarInfo carInfo in cars)
			{
				if (string.IsNullOrEmpty(carInfo.CarId))
				{
					continue;
				}
				VehicleSaleInfo vehicleInfo = _entityContainer.GetModelById<VehicleSaleInfo>(carInfo.CarId);
				if (vehicleInfo == null)
				{
					vehicleInfo = carInfo.CreateSaleInfo();
					vehicleInfo.Register(_entityContainer);
				}
				garage.VehiclesSaleInfos.Add(vehicleInfo);
				oldVehicles.Remove(vehicleInfo);
			}
			foreach (VehicleSaleInfo vehicleSaleInfo in garage.VehiclesSaleInfos)
			{
				(vehicleSaleInfo as IConfigurable).ApplyConfig(this);
			}
			if (garage.SelectedVehicleInfo == null || oldVehicles.Contains(garage.SelectedVehicleInfo))
			{
				if (garage.VehiclesSaleInfos.Count > 0)
				{
					garage.SelectedVehicleInfo = garage.VehiclesSaleInfos[0];
					garage.SelectedVehicleInfo.IsSelected = true;
					garage.SelectedVehicleInfo.IsShowed = true;
                    garage.SelectedVehicleInfo.IsNew = false;
                }
			}
			foreach (VehicleSaleInfo vehicleInfo in oldVehicles)
			{
				vehicleInfo.Uninitialize();
				vehicleInfo.Unregister(_entityContainer);
			}
		}

		public static string GetUpgradeCategoryId(VehicleSaleInfo vehicle, UpgradeType upgradeType)
		{
			return string.Format("{0}_category_{1}", vehicle.Id, upgradeType);
		}

		public static string GetVehicleComponentId(VehicleSaleInfo vehicle, VehicleComponentType componentType)
		{
			return string.Format("{0}_component_{1}", vehicle.Id, componentType);
		}

		public static string GetVehicleUpgradeColorId(VehicleSkin skin, int index)
		{
			return string.Format("{0}_color_{1}", skin.Id, index);
		}

		public void Update(VehicleSaleInfo vehicleInfo)
		{
			var carInfo = cars.FirstOrDefault(v => vehicleInfo.Id.Equals(v.CarId));
			
			if (carInfo != null && !string.IsNullOrEmpty(carInfo.CarId))
			{
				vehicleInfo.CarInfo = carInfo;
				vehicleInfo.CardPurchase.ApplyConfig(this);
				vehicleInfo.VehicleKind = carInfo.VehicleKind;
			    vehicleInfo.StoreVehicleParams = new VehicleParameters(carInfo.Mass, carInfo.MaxSpeed, carInfo.EnginePower,
			        carInfo.MaxSteerAngle, carInfo.WheelSpringDistance, carInfo.WheelSpringForce, carInfo.WheelSpringDamper,
			        carInfo.BreakingForce, carInfo.Capacity, carInfo.HumanCapacity, carInfo.GasolinePerKilometer, carInfo.Luxury,
			        carInfo.Efficiency, carInfo.Accelerate, carInfo.Durability);

			    vehicleInfo.RepairGemsExpression = carInfo.RepairGemsCostExpression;
			    vehicleInfo.ProbabilityExpression = carInfo.ProbabilityExpression;
			    vehicleInfo.HealthRestoreTimeExpression = carInfo.HealthRestoreTimeExpression;

				UpdateVehicleComponents(vehicleInfo);
				UpdateVehicleUpgradeCategories(vehicleInfo);
                
				var levelInfos = car_levels
					.Where(c => c.CarId == vehicleInfo.Id)
					.OrderBy(c => c.Level)
					.ToList();
				vehicleInfo.Upgradable.Levels = levelInfos.Select(c =>
					new VehicleSaleInfoLevel(c.Cards, c.StarCount, c.Luxury, c.CreateConversionRule())).ToList();
				vehicleInfo.Upgradable.ApplyConfig(this);
				vehicleInfo.OnCardsCollectedChanged(0);
				vehicleInfo.UpgradeWhileAvailable();
				foreach (VehicleUpgradeCategory category in vehicleInfo.UpgrageCategories)
				{
					category.ApplyConfig(this);
					if (category.UnlockLevel <= vehicleInfo.Upgradable.CurrentLevelIndex)
					{
						category.Unlock();
					}
				}
			    var skinCategory = vehicleInfo.UpgrageCategories.FirstOrDefault(u => u.UpgradeType == UpgradeType.Skin);
                if (skinCategory != null)
			    {
			        vehicleInfo.UpgrageCategories.Remove(skinCategory);
			        vehicleInfo.UpgrageCategories.Insert(0, skinCategory);
			    }
				foreach (VehicleComponent component in vehicleInfo.Components)
				{
					component.ApplyConfig(this);
					if (component.UnlockLevel <= vehicleInfo.Upgradable.CurrentLevelIndex)
					{
						component.Unlock();
						if (vehicleInfo.Upgradable.CurrentLevelIndex <= vehicleInfo.Upgradable.GetFirstLevelZeroFreeIndex())
						{
							component.IsShowed = true;
						}
					}

					if (!component.IsLocked && component.UnlockLevel > vehicleInfo.Upgradable.CurrentLevelIndex)
					{
						vehicleInfo.Upgradable.CurrentLevelIndex = component.UnlockLevel;
					}
				}

			    vehicleInfo.Components = vehicleInfo.Components.OrderBy(c => c.UnlockLevel*100 + (int) c.ComponentType).ToList();
			}
		}

		private void UpdateVehicleComponents(VehicleSaleInfo vehicleInfo)
		{
			var componentTypes = car_levels
				.Where(c => string.Equals(c.CarId, vehicleInfo.Id))
				.OrderBy(c => c.Level)
				.SelectMany(u => u.ComponentTypes)
				.Distinct().ToList();
			var oldComponents = vehicleInfo.Components.Where(u => !componentTypes.Contains(u.ComponentType)).ToList();
			vehicleInfo.Components.RemoveAll(u => oldComponents.Contains(u));
			foreach (VehicleComponent component in oldComponents)
			{
				component.Uninitialize();
				component.Unregister(_entityContainer);
			}
			foreach (VehicleComponentType componentType in componentTypes)
			{
				if (vehicleInfo.Components.All(c => c.ComponentType != componentType))
				{
					var component = new VehicleComponent(vehicleInfo.Id, componentType)
					{
						Id = GetVehicleComponentId(vehicleInfo, componentType)
					};
					component.Register(EntityContainer.Instance);

					vehicleInfo.Components.Add(component);
				}
			}
		}

		private void UpdateVehicleUpgradeCategories(VehicleSaleInfo vehicleInfo)
		{
			List<CarUpgradeInfo> upgradesInfos = car_upgrades.Where(info => info.CarId == vehicleInfo.Id).ToList();
			List<UpgradeType> upgradeTypes = upgradesInfos.Select(u => u.UpgradeType).Distinct().ToList();
			List<VehicleUpgradeCategory> oldCategories =
				vehicleInfo.UpgrageCategories.Where(u => !upgradeTypes.Contains(u.UpgradeType)).ToList();
			vehicleInfo.UpgrageCategories.RemoveAll(u => oldCategories.Contains(u));
			foreach (VehicleUpgradeCategory category in oldCategories)
			{
				category.Uninitialize();
				category.Unregister(_entityContainer);
			}
			foreach (UpgradeType upgradeType in upgradeTypes)
			{
				if (vehicleInfo.UpgrageCategories.All(c => c.UpgradeType != upgradeType))
				{
					var category = new VehicleUpgradeCategory(vehicleInfo.Id, upgradeType)
					{
						Id = GetUpgradeCategoryId(vehicleInfo, upgradeType)
					};
					category.Register(EntityContainer.Instance);

					vehicleInfo.UpgrageCategories.Add(category);
				}
			}
		}

        public int GetUpgradeCardCount(CarUpgradeInfo upgradeInfo)
		{
			var configCarInfo = cars.FirstOrDefault(c => c.CarId.Equals(upgradeInfo.CarId));
			var configVehicleLevelInfo = car_levels.FirstOrDefault(v => 
                configCarInfo.CarId.Equals(v.CarId) && v.UpgradeTypes.Contains(upgradeInfo.UpgradeType));
            var index = Math.Max(0, cars.Where(info => !((info.VehicleKind & configCarInfo.VehicleKind) == 0)).OrderBy(info => info.Luxury).ToList().FindIndex(
		        info => upgradeInfo.CarId.Equals(info.CarId))
		    );

            _parserContext.AddConstant(UpgradeVehicleLuxuryKey, configCarInfo.Luxury); 
		    _parserContext.AddConstant(UpgradeLevelKey, upgradeInfo.Level);
            _parserContext.AddConstant(VehicleLevelUpgradeUnlockKey,  configVehicleLevelInfo.Level); 
            _parserContext.AddConstant(VehicleIndexKey,  index);

            string cardsExpression = !string.IsNullOrEmpty(upgradeInfo.CardsExpression) ? upgradeInfo.CardsExpression : GlobalVariables.UpgradeCardsExpression;
		    return (int)ExpressionParser.ParseArithmetic(cardsExpression,_parserContext).Evaluate();
		}

	    private const string MissionCompleteCountKey = "mission_complete_count";
	    private const string MissionLuxuryKey = "mission_luxury";
	    private const string BaseMissionLuxuryKey = "base_luxury";
	    private const string MissionLevelKey = "mission_level";
	    private const string BaseMissionLevelKey = "base_level";
	    private const string MissionPackIndexKey = "mission_pack_index";

	    private const string UpgradeVehicleLuxuryKey = "vehicle_luxury";
	    private const string VehicleLevelUpgradeUnlockKey = "vehicle_level_upgrade_unlock";
	    private const string UpgradeLevelKey = "upgrade_level";
	    private const string VehicleIndexKey = "vehicle_index";

        public const string baseCardPurchaseId = "card_purchase_base";

        public void Update(VehicleComponent component)
		{
			var configCarInfo = cars.FirstOrDefault(v => component.CarId.Equals(v.CarId));
		    var index = Math.Max(0, cars.Where(info => !((info.VehicleKind & configCarInfo.VehicleKind) == 0)).OrderBy(info => info.Luxury).ToList().FindIndex(
                info => component.CarId.Equals(info.CarId))
                );

			var configVehicleLevelInfo = car_levels
				.FirstOrDefault(v => component.CarId.Equals(v.CarId)
				                     && v.ComponentTypes.Contains(component.ComponentType));

            _parserContext.AddConstant(VehicleLevelUpgradeUnlockKey, component.UnlockLevel);
            _parserContext.AddConstant(UpgradeVehicleLuxuryKey, cars.First(c => string.Equals(c.CarId, component.CarId)).Luxury);

            _parserContext.AddConstant("base_mass", configCarInfo.Mass);
            _parserContext.AddConstant("base_max_speed", cars.Select(info => info.MaxSpeed).Max());
            _parserContext.AddConstant("base_engine_power", cars.Select(info => info.EnginePower).Max());
            _parserContext.AddConstant("base_max_steer_angle", cars.Select(info => info.MaxSteerAngle).Max());
            _parserContext.AddConstant("base_breaking_force", cars.Select(info => info.BreakingForce).Max());
            _parserContext.AddConstant("base_durability", cars.Select(info => info.Durability).Max());            
            _parserContext.AddConstant(VehicleLevelUpgradeUnlockKey, configVehicleLevelInfo.Level); 
            _parserContext.AddConstant(UpgradeVehicleLuxuryKey, configCarInfo.Luxury); 
            _parserContext.AddConstant(VehicleIndexKey, index); 

            var vehicleUpgradeLevels = car_upgrade_levels.First(info => string.Equals(info.CarId, component.CarId));
		    var configUpgradeLevelInfo = car_component_parameters.First(info => info.ComponentType == component.ComponentType);

            var levels = Enumerable.Range(0, vehicleUpgradeLevels.LevelsCount).Select(l =>
            {
                _parserContext.AddConstant(UpgradeLevelKey, l);
                var cardsCount = (int) ExpressionParser.ParseArithmetic(vehicleUpgradeLevels.CardsExpression, _parserContext).Evaluate();
                var cost = (long) ExpressionParser.ParseArithmetic(vehicleUpgradeLevels.CostExpression, _parserContext).Evaluate();

                var levelParams = new VehicleParameters
                {
                    Luxury = (long)ExpressionParser.ParseArithmetic(vehicleUpgradeLevels.LuxuryExpression, _parserContext).Evaluate(),
                    Mass = ExpressionParser.ParseArithmetic(configUpgradeLevelInfo.MassExpression, _parserContext).Evaluate(),
                    MaxSpeed = ExpressionParser.ParseArithmetic(configUpgradeLevelInfo.MaxSpeedExpression, _parserContext).Evaluate(),
                    EnginePower = ExpressionParser.ParseArithmetic(configUpgradeLevelInfo.EnginePowerExpression, _parserContext).Evaluate(),
                    MaxSteerAngle = ExpressionParser.ParseArithmetic(configUpgradeLevelInfo.MaxSteerAngleExpression, _parserContext).Evaluate(),
                    BreakingForce = ExpressionParser.ParseArithmetic(configUpgradeLevelInfo.BreakingForceExpression, _parserContext).Evaluate(),
                    Durability = ExpressionParser.ParseArithmetic(configUpgradeLevelInfo.DurabilityExpression, _parserContext).Evaluate()
                };

                return new UpgradeCategoryLevel(cardsCount, levelParams,
                    new ConversionRule(new List<ItemQuantity> { new ItemQuantity(ItemType.Money, cost) }));
            }).ToList();


            component.Upgradable.Levels = levels;
			component.Upgradable.ApplyConfig(this);

			if (car_levels.Any(l => l.CarId == component.CarId && l.ComponentTypes.Contains(component.ComponentType)))
			{
				component.UnlockLevel = car_levels.First(l => l.CarId == component.CarId && l.ComponentTypes.Contains(component.ComponentType)).Level;
			}
		}

		public void Update(VehicleUpgradeCategory upgradeCategory)
		{
			List<CarUpgradeInfo> upgradesInfos = car_upgrades
				.Where(info => info.CarId == upgradeCategory.CarId && info.UpgradeType == upgradeCategory.UpgradeType).ToList();
			List<VehicleUpgrade> oldUpgrades = upgradeCategory.Upgrades
				.Where(u => upgradesInfos.All(info => info.CarUpgradeId != u.Id)).ToList();
			upgradeCategory.Upgrades.RemoveAll(u => oldUpgrades.Contains(u));
			foreach (VehicleUpgrade upgrade in oldUpgrades)
			{
				upgrade.Uninitialize();
				upgrade.Unregister(_entityContainer);
			}
			foreach (var upgradeInfo in upgradesInfos)
			{
				if (upgradeCategory.Upgrades.All(c => c.Id != upgradeInfo.CarUpgradeId))
				{
					var upgrade = upgradeInfo.CreateVehicleUpgrade();
					upgrade.Register(EntityContainer.Instance);

					upgradeCategory.Upgrades.Add(upgrade);
				}
			}
			upgradeCategory.Upgrades = upgradeCategory.Upgrades.OrderBy(u => u.Level).ToList();

			if (car_levels.Any(l => l.CarId == upgradeCategory.CarId && l.UpgradeTypes.Contains(upgradeCategory.UpgradeType)))
			{
				upgradeCategory.UnlockLevel = car_levels.First(l => l.CarId == upgradeCategory.CarId && l.UpgradeTypes.Contains(upgradeCategory.UpgradeType)).Level;
			}
			foreach (VehicleUpgrade upgrade in upgradeCategory.Upgrades)
			{
				upgrade.ApplyConfig(this);
			}
		}

		public void Update(VehicleUpgrade vehicleUpgrade)
		{
			var configInfo = car_upgrades.FirstOrDefault(v => vehicleUpgrade.Id.Equals(v.CarUpgradeId));
			var configCarInfo = cars.FirstOrDefault(v => vehicleUpgrade.CarId.Equals(v.CarId));
			var configVehicleLevelInfo = car_levels.FirstOrDefault(v => vehicleUpgrade.CarId.Equals(v.CarId)
			                                                            && v.UpgradeTypes.Contains(configInfo.UpgradeType));
		    var index = Math.Max(0, cars.Where(info => !((info.VehicleKind & configCarInfo.VehicleKind) == 0)).OrderBy(info => info.Luxury).ToList().FindIndex(
                info => vehicleUpgrade.CarId.Equals(info.CarId))
                );

			if (configInfo != null && 
                !string.IsNullOrEmpty(configInfo.CarUpgradeId) && 
                configCarInfo != null)
			{
                var luxuryExpression = string.IsNullOrEmpty(configInfo.LuxuryExpression)
                    ? GlobalVariables.UpgradeLuxuryExpression
                    : configInfo.LuxuryExpression;

                _parserContext.AddConstant(UpgradeVehicleLuxuryKey, configCarInfo.Luxury); 
				_parserContext.AddConstant(UpgradeLevelKey, configInfo.Level); 
				_parserContext.AddConstant(VehicleLevelUpgradeUnlockKey, configVehicleLevelInfo.Level); 
                _parserContext.AddConstant(VehicleIndexKey, index);
				var luxury = (long)ExpressionParser.ParseArithmetic(luxuryExpression, _parserContext).Evaluate();
                luxury = 0L;
				vehicleUpgrade.UpgradeType = configInfo.UpgradeType;
				vehicleUpgrade.Level = configInfo.Level;
				vehicleUpgrade.ResourcePath = configInfo.UpgradeResourcePath;
			    vehicleUpgrade.UpgradeParams = new VehicleParameters(configInfo.Mass, configInfo.MaxSpeed, configInfo.EnginePower,
			        configInfo.MaxSteerAngle, configInfo.WheelSpringDistance, configInfo.WheelSpringForce, configInfo.WheelSpringDamper,
			        configInfo.BreakingForce, configInfo.Capacity, configInfo.HumanCapacity, configInfo.GasolinePerKilometer, luxury, 
			        configInfo.Efficiency, configInfo.Accelerate, configInfo.Durability);
			}
		}

		public void Update(VehicleSkin vehicleSkin)
		{
			Update((VehicleUpgrade)vehicleSkin);
			
			var configInfo = car_upgrades.FirstOrDefault(v => vehicleSkin.Id.Equals(v.CarUpgradeId));
			while (vehicleSkin.Colors.Count < configInfo.ColorsCount)
			{
				int colorCount = vehicleSkin.Colors.Count;
				var color = new VehicleUpgradeColor(colorCount)
				{
					Id = GetVehicleUpgradeColorId(vehicleSkin, colorCount)
				};
				color.Register(EntityContainer.Instance);
				vehicleSkin.Colors.Add(color);
			}
			while (vehicleSkin.Colors.Count > configInfo.ColorsCount)
			{
				var color = vehicleSkin.Colors.Last();
				color.Unregister(EntityContainer.Instance);
				vehicleSkin.Colors.Remove(color);
			}
            vehicleSkin.Colors.ForEach(s => s.VehicleSkin = vehicleSkin);
		}

		public void Update(GameStore gameStore)
		{
			gameStore.IAPPurchases = UpdateAndApply(gameStore.IAPPurchases, purchases.Where(p => p.PurchaseType == PurchaseType.IAP),
				(e, c) => e.Id == c.PurchaseId, p => (ItemsIAPGamePurchase) p.CreatePurchase());
			gameStore.SuitcasePurchases = UpdateAndApply(gameStore.SuitcasePurchases, purchases.Where(p => p.PurchaseType == PurchaseType.Suitcase),
                (e, c) => e.Id == c.PurchaseId, p => (SuitcasePurchase) p.CreatePurchase());
			gameStore.MoneyPurchases = UpdateAndApply(gameStore.MoneyPurchases, purchases.Where(p => p.PurchaseType == PurchaseType.Money),
                (e, c) => e.Id == c.PurchaseId, p => (MoneyPurchase) p.CreatePurchase());
			ApplyConfig(gameStore.CardPurchases);
		}

		public void Update(GamePurchase purchase)
		{
			if (purchases.Any(p => p.PurchaseId.Equals(purchase.Id)))
			{
				PurchaseInfo purchaseInfo = purchases.First(p => p.PurchaseId.Equals(purchase.Id));
				purchase.SpendingExpression = purchaseInfo.SpendingExpression;
				purchase.IncomingExpression = purchaseInfo.IncomingExpression;
			}
		}

		public void Update(GamePurchaseForItems purchase)
		{
			Update((GamePurchase)purchase);
		}

		public void Update(ItemsIAPGamePurchase purchase)
		{
			Update((GamePurchase)purchase);
			
			Product product = IAPManager.Instance.Products.FirstOrDefault(p => purchase.Id.Equals(p.definition.storeSpecificId));
		    var meta = product != null ? product.metadata :
		        TestStore.Products.ContainsKey(purchase.Id) ? TestStore.Products[purchase.Id] : null;
			if (meta != null)
			{
				purchase.Title = meta.localizedTitle;
				purchase.Description = meta.localizedDescription;
				purchase.Price = meta.localizedPriceString;
			}
		}

		public void Update(SuitcasePurchase purchase)
		{
			Update((GamePurchaseForItems)purchase);
			
			if (purchases.Any(p => p.PurchaseId.Equals(purchase.Id)))
			{
				PurchaseInfo purchaseInfo = purchases.First(p => p.PurchaseId.Equals(purchase.Id));
				purchase.MinDistinctCountExpression = purchaseInfo.MinDistinctCountExpression;
				purchase.MaxDistinctCountExpression = purchaseInfo.MaxDistinctCountExpression;
				purchase.MoneyExpression = purchaseInfo.MoneyExpression;
			    purchase.RepairCardCountExpression = purchaseInfo.RepairCardCountExpression;
			    purchase.RepairCardType = purchaseInfo.RepairCardType;
			}
		}

		public void Update(MoneyPurchase purchase)
		{
			Update((GamePurchaseForItems)purchase);
		}

		public void Update(CardPurchase purchase)
		{
			long cost = 1L;
			string name = "card_purchase_";
			if (purchase.Card is VehicleCard)
			{
				VehicleSaleInfo vehicle = (purchase.Card as VehicleCard).Vehicle;
				cost = cars.Where(i => i.CarId.Equals(vehicle.Id)).Select(i => (!vehicle.IsPurchased) ? i.Cost : (long)Math.Ceiling(Math.Sqrt(Math.Sqrt(i.Cost)))).FirstOrDefault();
				name += vehicle.Id;
			}
			else if (purchase.Card is VehicleUpgradeCard)
			{
				VehicleComponent upgradeCategory = (purchase.Card as VehicleUpgradeCard).UpgradeCategory;
				var configUpgradeInfo = car_upgrades.Where(u => u.CarId.Equals(upgradeCategory.CarId)
				                                                && (int) u.UpgradeType == (int) upgradeCategory.ComponentType)
					.Select(u => u.CostExpression)
					.FirstOrDefault(c => !string.IsNullOrEmpty(c));

                if (string.IsNullOrEmpty(configUpgradeInfo))
                {
                    configUpgradeInfo = GlobalVariables.UpgradeCostExpression;
                }
                
                _parserContext.AddConstant(UpgradeVehicleLuxuryKey, upgradeCategory.Vehicle.StoreVehicleParams.Luxury); 
                cost = (long)ExpressionParser.ParseArithmetic(configUpgradeInfo, _parserContext).Evaluate();

                name += upgradeCategory.Id;
			}
		    cost = Math.Max(cost, 1L);

            purchase.InitialCost = cost;
            purchase.SpendingExpression = cost.ToString();
            purchase.Name = name;

			if (purchases.Any(p => baseCardPurchaseId.Equals(p.PurchaseId)))
			{
				purchase.SpendingExpression = purchases.First(p => baseCardPurchaseId.Equals(p.PurchaseId)).SpendingExpression;
			}
		}

		public void Update(ConversionRule sourceRule, ConversionRule configRule)
		{
			sourceRule.ItemsForConversion = UpdateAndApply(sourceRule.ItemsForConversion, configRule.ItemsForConversion, 
                (f, s) => f.ItemType == s.ItemType, s=>s, (f, s) => f.Quantity = s.Quantity);
			sourceRule.ResultItems = UpdateAndApply(sourceRule.ResultItems, configRule.ResultItems, 
                (f, s) => f.ItemType == s.ItemType, s=>s, (f, s) => f.Quantity = s.Quantity);
		}

		public List<T> UpdateAndApply<T, U>(List<T> source, IEnumerable<U> config, Func<T, U, bool> compare, Func<U, T> create) where T : IEntity
		{
            return UpdateAndApply(source, config, compare, create, (t, u) => { });
		}

		public List<T> UpdateAndApply<T, U>(List<T> source, IEnumerable<U> config, Func<T, U, bool> compare, Func<U, T> create, Action<T, U> afterCreate) where T : IEntity
		{
			List<T> result = UpdateList(source, config, compare, create, afterCreate);
			ApplyConfig(result);
			return result;
		}

		public void ApplyConfig<T>(List<T> source) where T : IEntity
		{
			foreach (T entity in source)
			{
                if (entity is IConfigurable)
				{
					((IConfigurable) entity).ApplyConfig(this);
				}
			}
		}

		public List<T> UpdateList<T, U>(List<T> source, IEnumerable<U> config, Func<T, U, bool> compare, Func<U, T> create) where T : IEntity
		{
            return UpdateList(source, config, compare, create, (t, u) => { });
		}

		public List<T> UpdateList<T, U>(List<T> source, IEnumerable<U> config, Func<T, U, bool> compare, Func<U, T> create, Action<T, U> afterCreate) where T : IEntity
		{
			var oldEntities = source.Where(s => config.All(c => !compare(s, c))).ToList();
			source.RemoveAll(s => oldEntities.Contains(s));
			foreach (var oldEntity in oldEntities)
			{
				oldEntity.Uninitialize();
				oldEntity.Unregister(_entityContainer);
			}
			foreach (var configInfo in config)
			{
				if (source.All(s => !compare(s, configInfo)))
				{
					var entity = create(configInfo);
					entity.Register(EntityContainer.Instance);

					source.Add(entity);

					afterCreate(entity, configInfo);
				}
			}
			return source;
		}
	}
}
