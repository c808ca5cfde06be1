using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Missions
{
    /// <summary>
    /// Премиальная миссия "Зачистка территорий"
    /// Получателем может быть любой бак во всех без исключения парковках.
    /// Игрок, находится в игре, так как нужно потаскать баки из разных парковок. И это "премиальное" задание, только игрокам, которые прокачались хоть чуть-чуть
    /// </summary>
    [fsObject]
    public class GarbageMission : AbstractFreerideMission
    {
        /// <summary>
        /// Marked fsIgnore, so FullSerializer skips it. A deserialized mission starts counting from
        /// 0.
        /// </summary>
        [fsIgnore] private long _deliveredItemCount;

        /// <summary>
        /// This is true only while PutItemsToDestination runs. It keeps IsVisibleDestination true
        /// while the garbage leaves the vehicle.
        /// </summary>
        private bool _parking;

        /// <summary>
        /// Событие изменения кол-ва доставленных предметов
        /// </summary>
        public event Action<GarbageMission, long> DeliveredItemCountChanged;

        /// <summary>
        /// Leaves RequiredItemCount at 0. It must be set to a nonzero value before
        /// PutItemsToDestination, which divides by it.
        /// </summary>
        public GarbageMission()
        {
        }

        /// <summary>
        /// Конструктов миссии
        /// </summary>
        /// <param name="requiredItemCount">Кол-во предметов, которого нужно передать</param>
        /// <param name="difficulty">Класс сложности</param>
        /// <param name="start">Парковка старта</param>
        /// <param name="award">Награда</param>
        /// <param name="timeLimit">Ограничение по времени</param>
        /// <param name="damageLimit">Ограничение по повреждениям</param>
        /// <param name="expireTimeLimit">Время устаревания</param>
        public GarbageMission(long requiredItemCount, Difficulty difficulty, ParkingPlace start,
            Award.IAward award, float timeLimit, float damageLimit, float expireTimeLimit)
            : base(difficulty, start, award, timeLimit, damageLimit, expireTimeLimit)
        {
            RequiredItemCount = requiredItemCount;
        }

        /// <summary>
        /// Запрашиваемый вид транспорта для миссии.
        /// Для создания текущей миссии тип автомобиля запрашивается из существующего автомобиля игрока.
        /// А для показа миссии в комплекте поставщика, необходимо знать тип абстрактного автомобиля.
        /// </summary>
        public override VehicleKind VehicleKind => VehicleKind.Pickup;

        public override FreerideMissionType FreerideMissionType => FreerideMissionType.Garbage;

        /// <summary>
        /// Текущее кол-во предметов в транспорте для доставки
        /// </summary>
        public long DeliveredItemCount
        {
            get { return _deliveredItemCount; }
            set
            {
                // Assigning the current value raises no event, so listeners see only real changes.
                if (_deliveredItemCount == value) return;
                _deliveredItemCount = value;
                if (DeliveredItemCountChanged != null) DeliveredItemCountChanged(this, _deliveredItemCount);
            }
        }

        /// <summary>
        /// Требуемое кол-во предметов для доставки
        /// </summary>
        [fsIgnore]
        public long RequiredItemCount { get; set; }

        /// <summary>
        /// Конечная точка миссии
        /// </summary>
        public override ParkingPlace Destination
        {
            // The finish is the start parking, so bins are brought back to where the mission
            // began.
            get { return StartPlace; }
        }

        /// <summary>
        /// Позиция в мира, которую нужно подсветить в игре
        /// </summary>
        public override Vector3g? TargetPosition
        {
            get
            {
                // Before activation the start is highlighted. After that the finish is highlighted
                // only while Vehicle.GoodsCapacity is positive; otherwise nothing is highlighted.
                if (!IsActive)
                    return StartPlace != null ? StartPlace.Position : (Vector3g?) null;
                if (Vehicle != null && Vehicle.GoodsCapacity > 0)
                    return Destination != null ? Destination.Position : (Vector3g?) null;
                return null;
            }
        }

        /// <summary>
        /// Возьмите сгусток предметов в багажник автомобиля.
        /// Если предмет не помещается в автомобиль, метод вернет false и ничего не добавит.
        /// </summary>
        /// <param name="item">Экземпляр предмета</param>
        /// <returns>True - предмет поместился; иначе - false</returns>
        public bool PutItemToVehicle(ItemQuantityWorldObject item)
        {
            var city = PlayerManager.Instance.Player.City;

            // Nothing is moved when there is no vehicle or it cannot take this quantity.
            if (Vehicle != null && Vehicle.CanAdd(item.ItemQuantity))
            {
                // The object is detached from its current holder before it is attached to the
                // vehicle.
                city.DetachItemQuantityWorldObject(item, true);
                city.AttachItemQuantityWorldObject(item, Vehicle, true);
                return true;
            }
            Change(); //удобный способ отпистать об изменении.
            return false;
        }

        /// <summary>
        /// Передайте сгусток предметов в конечную точку, игрок получает опыт и деньги
        /// пропорционально переданному кол-ву.
        /// </summary>
        /// <param name="itemsEnumerable">Перечисляемый набор предметов для передачи</param>
        /// <returns>True - передача данных успешна, иначе - false</returns>
        public bool PutItemsToDestination(IEnumerable<ItemQuantityWorldObject> itemsEnumerable)
        {
            // Stays true until the end of the method, so the finish remains visible while the load
            // is emptied.
            _parking = true;
            var player = PlayerManager.Instance.Player;
            var items = itemsEnumerable.ToList();
            //чтобы был эффект одновременной анимации. Просто нам нужно отпустить все мусоры Attach.
            //после отпускания, переходим к фазе Detach, постройка анимации "задить" в бак
            foreach (var item in items)
            {
                // Every item is attached to the finish in this pass before any is removed in the
                // next one. Self-attach is turned off so items are not picked up again in between.
                item.CanBeAttachedSelf = false;
                player.City.DetachItemQuantityWorldObject(item, true);
                player.City.AttachItemQuantityWorldObject(item, Destination, true);
            }
            City city = player.City;
            foreach (var item in items)
            {
                city.DetachItemQuantityWorldObject(item, true);
                city.RemoveItemQuantityWorldObject(item);
            }
            // This counts world objects, not their summed ItemQuantity; each object counts as one
            // delivered item.
            var count = items.Count();
            OnVehicleItemAttached(null); //обновляем цели навигации после сдачи мусора.
            // Raises DeliveredItemCountChanged, which makes the finish command re-check whether it
            // can run.
            DeliveredItemCount += count;
            // Pays a share of the base award: count*base/RequiredItemCount in long arithmetic,
            // multiplying first. With base 150 and 4 required, one bin pays 37, so four single
            // deliveries pay 148, not 150. A RequiredItemCount of 0 throws DivideByZeroException.
            var expQty = MissionAward.GetBaseExperienceAwardQuantity();
            if (expQty > 0)
            {
                Award.ItemsAward award = new Award.ItemsAward(Award.AwardType.Mission, player.Inventory,
                    new List<ItemQuantity> {new ItemQuantity(ItemType.Experience, count*expQty/RequiredItemCount)}, false);
                // The plain award is wrapped by the luxury award, which is then wrapped by the
                // rounded award; only the outermost wrapper is added.
                award = new Award.LuxuryItemsAward(award, false);
                award = new Award.RoundedItemsAward(award, false);
                player.AddAward(award);
            }
            // Same proportional rule as experience. For example, base 1000 with 3 required and 2
            // bins delivered gives 2*1000/3 = 666.
            var moneyQty = MissionAward.GetBaseMoneyAwardQuantity();
            if (moneyQty > 0)
            {
                Award.ItemsAward award = new Award.ItemsAward(Award.AwardType.Mission, player.Inventory,
                    new List<ItemQuantity> {new ItemQuantity(ItemType.Money, count*moneyQty/RequiredItemCount)}, false);
                award = new Award.LuxuryItemsAward(award, false);
                award = new Award.RoundedItemsAward(award, false);
                player.AddAward(award);
            }
            _parking = false;
            Change();
            // Always reports success; this method never returns false.
            return true;
        }

        /// <summary>
        /// Внутри метода проинициализируется ссылка на игрока
        /// И будет выставлено свойство мира TargetPosition
        /// Переопределяемый метод
        /// </summary>
        /// <param name="selectedVehicleSaleInfo">Выбранный автомобиль</param>
        /// <param name="currentTime">Текущее время</param>
        protected override void Start(VehicleSaleInfo selectedVehicleSaleInfo, float currentTime)
        {
            // Vehicle is read only after base.Start. Attach and detach both route to the same
            // handler, so navigation targets refresh after every change to the load.
            base.Start(selectedVehicleSaleInfo, currentTime);
            if (Vehicle != null)
            {
                Vehicle.ItemAttached += OnVehicleItemAttached;
                Vehicle.ItemDettached += OnVehicleItemAttached;
            }
            // Sets the first navigation targets before any vehicle event has fired.
            OnVehicleItemAttached(null);
        }

        /// <summary>
        /// Закончить миссию, забрать награду, снять выделение с точки финиша
        /// </summary>
        /// <param name="completed">True - вызов из команды финиша</param>
        public override void Finish(bool completed)
        {
            ClearAward();
            // Removes the handlers added in Start, which assumes Vehicle is still the same
            // instance.
            if (Vehicle != null)
            {
                Vehicle.ItemAttached -= OnVehicleItemAttached;
                Vehicle.ItemDettached -= OnVehicleItemAttached;
            }
            base.Finish(completed);
        }

        /// <summary>
        /// Нужно ли отображать старт?
        /// </summary>
        /// <returns></returns>
        public bool IsVisibleStartPlace()
        {
            // The start also stays visible when the only blocker is a shortage of items.
            return CanStart().IsOk() || CanStart().CommandData.CommandStatus == CommandStatus.NotEnoughItems;
        }

        /// <summary>
        /// Нужно ли отображать финиш?
        /// </summary>
        /// <returns></returns>
        public bool IsVisibleDestination()
        {
            // && binds tighter than ||. The finish is visible while active and either a delivery
            // is in progress or the vehicle holds garbage.
            return IsActive && (_parking || Vehicle != null && Vehicle.Inventory.CountOf(ItemType.Garbage) > 0);
        }

        protected override void OnSelect()
        {
            base.OnSelect();

            // While the mission is selected, every garbage object in the city may attach itself;
            // Change() lets each object's listeners refresh.
            var barrels =
                PlayerManager.Instance.Player.City.ItemQuantityObjects.Where(i => i.ItemQuantity.ItemType == ItemType.Garbage);
            foreach (var item in barrels)
            {
                item.CanBeAttachedSelf = true;
                item.Change();
            }
        }

        protected override void OnDeselect()
        {
            // Reverses OnSelect, in mirror order, before base.OnDeselect runs.
            var barrels =
                PlayerManager.Instance.Player.City.ItemQuantityObjects.Where(i => i.ItemQuantity.ItemType == ItemType.Garbage);
            foreach (var item in barrels)
            {
                item.CanBeAttachedSelf = false;
                item.Change();
            }

            base.OnDeselect();
        }

        /// <summary>
        /// The argument is ignored, so callers pass null to force a refresh. Nothing happens unless
        /// the mission is in progress with a vehicle.
        /// </summary>
        private void OnVehicleItemAttached(ItemQuantityWorldObject item)
        {
            if (MissionState == MissionState.InProgress && Vehicle != null)
            {
                var city = PlayerManager.Instance.Player.City;
                //Кол-во мусора у игрока
                var vehicleItemCount = Vehicle.Inventory.CountOf(ItemType.Garbage);
                //Текущий приблизительный объем мусора в баке
                long vehicleItemSize = (long) ItemManager.GetItem(ItemType.Garbage).Capacity*vehicleItemCount;
                //или мы можем сдать меньше, чем лежит в машине,
                //или не можем весь мусор поместить в машину - подсвечиваем финиш
                if ((DeliveredItemCount < RequiredItemCount && DeliveredItemCount + vehicleItemCount >= RequiredItemCount) ||
                    vehicleItemSize >= (long) Vehicle.GoodsMaxCapacity)
                {
                    // The finish is highlighted when this load covers the rest of the requirement
                    // (required 5, delivered 3, carrying 2) or the vehicle is full by the
                    // estimate. Once the requirement is met, only the fullness test applies.
                    city.PossibleNavigationTarget = TargetPosition;
                }
                //подсвечиваем баки у которых можно подобрать
                else
                {
                    // Otherwise every garbage object not yet attached becomes a target.
                    city.PossibleNavigationTargets =
                        city.ItemQuantityObjects.Where(
                                i => !i.IsAttached && i.ItemQuantity.ItemType == ItemType.Garbage)
                            .Select(i => i.Position)
                            .ToList();
                }
                // Lets the finish refresh, since its visibility depends on the load.
                Destination.Change();
            }
        }

        protected override ICommand CreateFinishCommand()
        {
            return new GarbageMissionFinishCommand(this);
        }

        protected override ICommand CreateFailCommand()
        {
            return new GarbageMissionFailCommand(this);
        }

        /// <summary>
        /// Команда завершения миссии
        /// </summary>
        protected class GarbageMissionFinishCommand : MissionFinishCommand
        {
            public GarbageMissionFinishCommand(GarbageMission mission) : base(mission)
            {
            }

            protected override void SubscribeEvents()
            {
                base.SubscribeEvents();
                // The start place is also the destination, so items attached there re-check
                // finishing, as does every change to the delivered count.
                var mission = (GarbageMission) _mission;
                mission.StartPlace.ItemAttached += OnStartPlaceItemAttached;
                mission.DeliveredItemCountChanged += MissionOnDeliveredItemCountChanged;
            }

            protected override void UnsubscribeEvents()
            {
                var mission = (GarbageMission) _mission;
                mission.StartPlace.ItemAttached -= OnStartPlaceItemAttached;
                mission.DeliveredItemCountChanged -= MissionOnDeliveredItemCountChanged;
                // Base handlers are removed last, the reverse of SubscribeEvents.
                base.UnsubscribeEvents();
            }

            protected override ICommandData InternalCanExecute()
            {
                var mission = (GarbageMission) _mission;
                var state = base.InternalCanExecute();
                // Normal finish: the base checks pass and the required count is reached.
                if (state.IsOk() && mission.DeliveredItemCount >= mission.RequiredItemCount)
                {
                    return state;
                }
                // On time-out or cancellation the failing state is returned when short. Otherwise
                // Ok is returned, so a mission that reached the count still finishes.
                if (state.CommandStatus == CommandStatus.OutOfTimeLimit ||
                    mission.MissionState == MissionState.Canceled)
                {
                    return mission.DeliveredItemCount < mission.RequiredItemCount
                        ? state
                        : CommandData.Ok;
                }
                // Any other case blocks finishing.
                return CommandData.GetData(CommandStatus.Error);
            }

            private void MissionOnDeliveredItemCountChanged(GarbageMission garbageMission, long l)
            {
                CheckCanExecute();
            }

            private void OnStartPlaceItemAttached(ItemQuantityWorldObject obj)
            {
                CheckCanExecute();
            }
        }

        protected class GarbageMissionFailCommand : MissionFailCommand
        {
            public GarbageMissionFailCommand(GarbageMission mission) : base(mission)
            {
            }

            protected override ICommandData InternalCanExecute()
            {
                var mission = (GarbageMission) _mission;
                // A mission that has reached the required count never fails.
                if (mission.DeliveredItemCount >= mission.RequiredItemCount)
                    return FailCommandData.Ok;
                return base.InternalCanExecute();
            }
        }
    }
}
