namespace ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Economy;
	using Economy.Award;
	using Economy.Core.Fsm;
	using Economy.Existing;
	using Economy.Items;
	using Economy.Missions;
	using Economy.Missions.Daily;
	using Economy.Visualization.Views.Missions.MissionMenu;
	using Economy.Visualization.Views.Windows;
	using Events;
	using MissionLogic.Campaign.Commands;
	using Strings = Algorithms.Strings;

	/// <summary>
	/// Класс, реализующий интерфейс <seealso cref="IMissionPackMissionsMenuPresenter"/>.
	/// Реализация <seealso cref="IEntityPresenter"/> по умолчанию.
	/// </summary>
	public class MissionPackMissionsMenuPresenter : AbstractPresenter<IMissionPack, IMissionPackMissionsMenuView>, IMissionPackMissionsMenuPresenter
	{
		/// <summary>
		/// The cheapest vehicle that a pack in this city requires and that costs more than this
		/// pack's required vehicle. It is null when no such vehicle exists. Its events are
		/// subscribed, and it is swapped out in OnGarageChanged.
		/// </summary>
		private VehicleSaleInfo _nextVehicle;

		/// <summary>
		/// One button view per mission, plus one for the pack itself as the earn button.
		/// </summary>
		private ViewCacheList<IEntity, IAbstractMissionsMenuButtonView> _missionsMenuButtonViews;

		public MissionPackMissionsMenuPresenter(IMissionPackMissionsMenuView view) : base(view) { }

		/// <inheritdoc/>
		protected override void Initialize(IMissionPack model, IMissionPackMissionsMenuView view)
		{
			base.Initialize(model, view);
			// Computed before the button cache is built so that the subscriptions and button-state
			// getters can read it.
			_nextVehicle = GetNextVehicle();
			_missionsMenuButtonViews =
				new ViewCacheList<IEntity, IAbstractMissionsMenuButtonView>(GetMissionsMenuButtonModels, SetViewField, SetMissionsMenuButtonViews, null, GetOrCreateMissionsMenuButtonView);
		}

		/// <inheritdoc/>
		protected override void Uninitialize(IMissionPack model, IMissionPackMissionsMenuView view)
		{
			// Views are destroyed before the cache is dropped. After this, UpdateViewCache and
			// SetViewFields would fail until the presenter is initialized again.
			_missionsMenuButtonViews.DestroyViews();
			_missionsMenuButtonViews = null;
			_nextVehicle = null;
			base.Uninitialize(model, view);
		}

		/// <inheritdoc/>
		protected override void UpdateViewCache(IMissionPack model)
		{
			_missionsMenuButtonViews.UpdateViewsCache();
		}

		/// <inheritdoc/>
		protected override void SetViewFields(IMissionPack model)
		{
			_view.SetMissionRemainTime(GetRemainTimeSinceParentMissionFinished());
			// Earn is always reported as Ok. Only its visibility decides whether it is offered.
			_view.SetCanEarn(CommandData.Ok);
			_view.SetCanSelectNextPack(GetCanSelectNextPackCommandData());
			_view.SetCanStartSelectedMission(GetCanStartSelectedMission());
			_view.SetCanSpeedupSelectedMission(GetCanSpeedupSelectedMission());
			_view.EarnButton.SetActive(GetEarnButtonActive());
			_view.SelectNextPackButton.SetActive(GetSelectNextPackButtonActive());
			_view.StartButton.SetActive(GetStartButtonActive());
			_view.SetSpeedupButtonActive(GetSpeedUpButtonActive());
			// Runs before the selected button is set, because that lookup uses GetView, which only
			// finds views that already exist.
			_missionsMenuButtonViews.SetViews();
			_view.SetSelectedMissionsMenuButtonView(GetSelectedMissionMenuButtonView());
			UpdateViewActive();
		}

		/// <inheritdoc/>
		protected override void SubscribeEvents(IMissionPack model, IMissionPackMissionsMenuView view)
		{
			base.SubscribeEvents(model, view);
			_model.Completed += OnCompleted;
			_model.IsSelectedChanged += OnIsSelectedChanged;
			_model.SelectedMissionChanged += OnSelectedMissionChanged;
			_model.Changed += OnChanged;
			PlayerManager.Instance.Player.Garage.Changed += OnGarageChanged;
			PlayerManager.Instance.Player.City.Changed += OnCityChanged;
			// Only the currently selected mission is subscribed. OnSelectedMissionChanged moves
			// the subscription when the selection changes.
			SubscribeMissionEvents(_model.SelectedMission);
			SubscribeVehicleEvents(_nextVehicle);
			_view.EarnButton.ButtonClicked += OnEarnButtonButtonClicked;
			_view.SelectNextPackButton.ButtonClicked += OnSelectNextPackButtonClicked;
			_view.StartButton.ButtonClicked += OnStartButtonClicked;
			_view.SpeedupButton.ButtonClicked += OnSpeedupButtonClicked;
		}

		/// <inheritdoc/>
		protected override void UnsubscribeEvents(IMissionPack model, IMissionPackMissionsMenuView view)
		{
			_model.Completed -= OnCompleted;
			_model.SelectedMissionChanged -= OnSelectedMissionChanged;
			_model.Changed -= OnChanged;
			_model.IsSelectedChanged -= OnIsSelectedChanged;
			PlayerManager.Instance.Player.Garage.Changed -= OnGarageChanged;
			PlayerManager.Instance.Player.City.Changed -= OnCityChanged;
			// This must be the same mission that was subscribed, so the selection handler has to
			// keep subscriptions in step with SelectedMission.
			UnsubscribeMissionEvents(_model.SelectedMission);
			UnsubscribeVehicleEvents(_nextVehicle);
			_view.EarnButton.ButtonClicked -= OnEarnButtonButtonClicked;
			_view.SelectNextPackButton.ButtonClicked -= OnSelectNextPackButtonClicked;
			_view.StartButton.ButtonClicked -= OnStartButtonClicked;
			_view.SpeedupButton.ButtonClicked -= OnSpeedupButtonClicked;
			base.UnsubscribeEvents(model, view);
		}

		/// <summary>
		/// Обновить активность представления.
		/// </summary>
		protected virtual void UpdateViewActive()
		{
			var cityState = PlayerManager.Instance.Player.City.ActiveState;
			// VehicleKind is compared as bit flags. The menu is shown only if the pack is
			// selected, a city state is active, and the two kinds share at least one bit; for
			// example, 0b0101 & 0b0100 is nonzero.
			_view.SetActive(_model.IsSelected && cityState != null && (_model.VehicleKind & cityState.VehicleKind) != 0);
		}

		/// <summary>
		/// Получить модели представлений кнопок миссий меню миссий.
		/// </summary>
		/// <returns>Модели представлений кнопок миссий меню миссий.</returns>
		protected IEnumerable<IEntity> GetMissionsMenuButtonModels()
		{
			// Missions come first and the pack is added last, so the earn button follows the
			// mission buttons.
			var chrildrenModels = new List<IEntity>(_model.Missions.Cast<IEntity>());
			chrildrenModels.Add(_model);
			return chrildrenModels;
		}

		/// <summary>
		/// Установить представления кнопок миссий меню миссий.
		/// </summary>
		/// <param name="views">Представления кнопок миссий меню миссий.</param>
		protected void SetMissionsMenuButtonViews(IEnumerable<IAbstractMissionsMenuButtonView> views)
		{
			var viewsArray = views as IAbstractMissionsMenuButtonView[] ?? views.ToArray();
			// LINQ Min and Max throw on an empty sequence, so the pack must contain at least one
			// mission.
			var minProgress = _model.Missions.Min(m => AwardUtils.GetAwardWeight(m.MissionAward) + AwardUtils.GetAwardWeight(m.ExtraAward));
			var maxProgress = _model.Missions.Max(m => AwardUtils.GetAwardWeight(m.MissionAward) + AwardUtils.GetAwardWeight(m.ExtraAward));
			foreach (var menuButtonView in viewsArray)
			{
				// The earn button is not a mission button view. It is skipped and gets no weight.
				var missionMenuButtonView = menuButtonView as IMissionMissionsMenuButtonView;
				if (missionMenuButtonView != null)
				{
					var mission = EntityContainer.Instance.GetModelById<IMission>(missionMenuButtonView.Id);
					var weight = AwardUtils.GetAwardWeight(mission.MissionAward) + AwardUtils.GetAwardWeight(mission.ExtraAward);
					// The suitcase mark is set only for SuitcaseAward entries whose type is
					// MissionPackAward.
					var hasSuitcase = mission.MissionAward.GetAwards<SuitcaseAward>().Any(a => a.AwardType == AwardType.MissionPackAward);
					// Scales a mission's total award weight between the pack's extremes: the
					// lowest total maps to 0 and the highest to 1.
					missionMenuButtonView.SetNormalizedAwardWeight(maxProgress > minProgress ? (weight - minProgress) / (maxProgress - minProgress) : 0, hasSuitcase);
				}
			}

			_view.SetMissionsMenuButtonViews(viewsArray);
		}

		/// <summary>
		/// Получить представление кнопки миссии или пака меню миссий для модели <paramref name="model"/>.
		/// </summary>
		/// <param name="model">Представленная модель.</param>
		/// <returns>Представление кнопки миссии или пака меню миссий для модели <paramref name="model"/>.</returns>
		protected virtual IAbstractMissionsMenuButtonView GetOrCreateMissionsMenuButtonView(IEntity model)
		{
			// Any entity that is neither a mission nor a pack gets no button view.
			if (model is IMission)
			{
				return ViewFactory.GetOrCreateView<IEntity, IMissionMissionsMenuButtonView>(model);
			}

			if (model is IMissionPack)
			{
				return ViewFactory.GetOrCreateView<IEntity, IEarnMissionsMenuButtonView>(model);
			}

			return null;
		}

		/// <summary>
		/// Получить представление кнопки выбранной миссии меню миссий. 
		/// </summary>
		/// <returns>Представление кнопки выбранной миссии меню миссий.</returns>
		protected IAbstractMissionsMenuButtonView GetSelectedMissionMenuButtonView()
		{
			var selectedMission = _model.SelectedMission;
			if (selectedMission != null)
			{
				// A selected mission takes priority. If none is selected, a completed pack
				// highlights the earn button; otherwise nothing is highlighted.
				return ViewFactory.GetView<IEntity, IMissionMissionsMenuButtonView>(selectedMission);
			}

			if (_model.IsComplete)
			{
				return ViewFactory.GetView<IEntity, IEarnMissionsMenuButtonView>(_model);
			}

			return null;
		}

		/// <summary>
		/// Подписаться на события миссии <paramref name="mission"/>.
		/// </summary>
		/// <param name="mission">Миссия.</param>
		private void SubscribeMissionEvents(IMission mission)
		{
			if (mission == null)
			{
				return;
			}

			mission.CanStartChanged += OnMissionCanStartChanged;
			mission.CanSpeedupChanged += OnMissionCanSpeedupChanged;
			mission.RemainTimeSinceParentMissionFinishedChanged += OnMissionRemainTimeSinceParentMissionFinishedChanged;
		}

		/// <summary>
		/// Отписаться от событий миссии <paramref name="mission"/>.
		/// </summary>
		/// <param name="mission">Миссия.</param>
		private void UnsubscribeMissionEvents(IMission mission)
		{
			if (mission == null)
			{
				return;
			}

			mission.CanStartChanged -= OnMissionCanStartChanged;
			mission.CanSpeedupChanged -= OnMissionCanSpeedupChanged;
			mission.RemainTimeSinceParentMissionFinishedChanged -= OnMissionRemainTimeSinceParentMissionFinishedChanged;
		}

		/// <summary>
		/// Подписаться на события информации о покупаемом автомобиле <paramref name="vehicleSaleInfo"/>.
		/// </summary>
		/// <param name="vehicleSaleInfo">Информация о покупаемом автомобиле.</param>
		protected virtual void SubscribeVehicleEvents(VehicleSaleInfo vehicleSaleInfo)
		{
			if (vehicleSaleInfo == null)
			{
				return;
			}

			vehicleSaleInfo.CardPurchase.CanPurchaseChanged += OnNextVehicleCardPurchaseCanPurchaseChanged;
			vehicleSaleInfo.Purchased += OnNextVehiclePurchased;
		}

		/// <summary>
		/// Отписаться от событий информации о покупаемом автомобиле <paramref name="vehicleSaleInfo"/>.
		/// </summary>
		/// <param name="vehicleSaleInfo">Информация о покупаемом автомобиле.</param>
		protected virtual void UnsubscribeVehicleEvents(VehicleSaleInfo vehicleSaleInfo)
		{
			if (vehicleSaleInfo == null)
			{
				return;
			}

			vehicleSaleInfo.CardPurchase.CanPurchaseChanged -= OnNextVehicleCardPurchaseCanPurchaseChanged;
			vehicleSaleInfo.Purchased -= OnNextVehiclePurchased;
		}

		/// <summary>
		/// Получить данные о результате проверки доступности покупки (указанного следующим) автомобиля.
		/// </summary>
		/// <returns>Данные о результате проверки доступности покупки (указанного следующим) автомобиля.</returns>
		protected virtual ICommandData GetCanBuyNextVehicleCommandData()
		{
			// With no next vehicle the result is UnknownError, which hides the select-next-pack
			// button.
			if (_nextVehicle != null)
			{
				if (_nextVehicle.IsPurchased)
				{
					// GetSelectNextPackButtonActive treats this status as a success.
					return CommandData.GetData(CommandStatus.VehicleIsAlreadyPurchased);
				}

				return _nextVehicle.CardPurchase.CanPurchase().CommandData;
			}

			return CommandData.GetData(CommandStatus.UnknownError);
		}

		/// <summary>
		/// Получить информацию о покупаемом автомобиле, на котором доступна для выполнения следующая пачка миссий.
		/// </summary>
		/// <returns>Информация о покупаемом автомобиле, на котором доступна для выполнения следующая пачка миссий.</returns>
		protected virtual VehicleSaleInfo GetNextVehicle()
		{
			var player = PlayerManager.Instance.Player;
			var requiredVehicleId = _model.GetRequiredVehicleId();
			var requiredVehicle = player.Garage.GetVehicleById(requiredVehicleId);
			var missionPacks = player.City.GetMissionPacks();
			// Distinct drops vehicles shared by several packs. The current pack's own vehicle is
			// excluded, and OrderBy is stable, so equal costs keep pack order. Example: if this
			// pack needs a vehicle costing 100 and others need 80, 150 and 300, the result is the
			// one costing 150. The result is null if the required vehicle is not in the garage.
			var nextVehicle = missionPacks.Select(p => player.Garage.GetVehicleById(p.GetRequiredVehicleId())).Distinct()
				                                .Where(v => v != null && !ReferenceEquals(v, requiredVehicle)).OrderBy(v => v.CarInfo.Cost)
				                                .FirstOrDefault(v => requiredVehicle != null && requiredVehicle.CarInfo.Cost < v.CarInfo.Cost);
			return nextVehicle;
		}

		/// <summary>
		/// Получить модельный идентификатор следующего автомобиля.
		/// </summary>
		/// <returns>Модельный идентификатор следующего автомобиля.</returns>
		protected virtual string GetNextVehicleId()
		{
			// Matched against each pack's required vehicle id when choosing the next pack.
			return _nextVehicle == null ? string.Empty : _nextVehicle.Id;
		}

		/// <summary>
		/// Получить продолжительность отставания от конца выполнения предшествующей миссии для выбранной миссии.
		/// </summary>
		/// <returns>Продолжительность отставания от конца выполнения предшествующей миссии для выбранной миссии.</returns>
		protected virtual float GetRemainTimeSinceParentMissionFinished()
		{
			if (_model.SelectedMission == null)
			{
				// With no selected mission the view gets infinity rather than zero.
				return float.PositiveInfinity;
			}

			return _model.SelectedMission.RemainTimeSinceParentMissionFinished;
		}

		/// <summary>
		/// Получить данные о результате проверки доступности приобретения следующей пачки миссий.
		/// </summary>
		/// <returns>Данные о результате проверки доступности приобретения следующей пачки миссий.</returns>
		protected virtual ICommandData GetCanSelectNextPackCommandData()
		{
			if (_nextVehicle != null)
			{
				// RequiredOk means the vehicle still has to be bought. OnNextVehiclePurchased
				// refreshes this value after a purchase.
				return _nextVehicle.IsPurchased ? CommandData.Ok : CommandData.GetData(CommandStatus.RequiredOk);
			}

			return CommandData.GetData(CommandStatus.UnknownError);
		}

		/// <summary>
		/// Получить данные о результате проверки доступности старта выполнения выбранной миссии.
		/// </summary>
		/// <returns>Данные о результате проверки доступности старта выполнения выбранной миссии.</returns>
		protected virtual ICommandData GetCanStartSelectedMission()
		{
			var mission = _model.SelectedMission;
			return mission != null ? mission.CanStart().CommandData : CommandData.GetData(CommandStatus.UnknownError);
		}

		/// <summary>
		/// Получить данные о результате проверки доступности ускорения выполнения выбранной миссии.
		/// </summary>
		/// <returns>Данные о результате проверки доступности ускорения выполнения выбранной миссии.</returns>
		protected virtual ICommandData GetCanSpeedupSelectedMission()
		{
			var mission = _model.SelectedMission;
			return mission != null ? mission.CanSpeedup().CommandData : CommandData.GetData(CommandStatus.UnknownError);
		}

		/// <summary>
		/// Получить активность кнопки "Заработать".
		/// </summary>
		/// <returns>Активность кнопки "Заработать".</returns>
		protected virtual bool GetEarnButtonActive()
		{
			// Earn and select-next-pack are never shown together. Both require that no mission is
			// selected.
			return _model.SelectedMission == null && !GetSelectNextPackButtonActive();
		}

		/// <summary>
		/// Получить активность кнопки "Выбрать следующий пак".
		/// </summary>
		/// <returns>Активность кнопки "Выбрать следующий пак".</returns>
		protected virtual bool GetSelectNextPackButtonActive()
		{
			var canBuyNextVehicleCommandData = GetCanBuyNextVehicleCommandData();
			// Shown when the next vehicle can be bought now or is already owned.
			return (_model.SelectedMission == null) && (canBuyNextVehicleCommandData.IsOk() || (canBuyNextVehicleCommandData.CommandStatus == CommandStatus.VehicleIsAlreadyPurchased));
		}

		/// <summary>
		/// Получить активность кнопки "Старт".
		/// </summary>
		/// <returns>Активность кнопки "Старт".</returns>
		protected virtual bool GetStartButtonActive()
		{
			// Start and speed-up are never shown together.
			return _model.SelectedMission != null && !GetSpeedUpButtonActive();
		}

		/// <summary>
		/// Получить активность кнопки "Ускорить".
		/// </summary>
		/// <returns>Активность кнопки "Ускорить".</returns>
		protected virtual bool GetSpeedUpButtonActive()
		{
			// Visibility depends on the runtime type of the returned data, not on its status.
			return _model.SelectedMission != null && GetCanSpeedupSelectedMission() is ItemQuantityCommandData;
		}

		/// <inheritdoc/>
		protected override void OnIsActiveChanged(bool isActive)
		{
			base.OnIsActiveChanged(isActive);
			if (isActive)
			{
				// The scroll position is reset every time the menu becomes active.
				SetViewField(() => _view.ResetMissionPackMenuScroll());
			}
		}

		/// <summary>
		/// Обработчик события изменений.
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="eventArgs">Параметры события.</param>
		protected virtual void OnChanged(object sender, EventArgs eventArgs)
		{
			SetViewFields();
			UpdateViewActive();
		}

		/// <summary>
		/// Обработчик события изменения <seealso cref="IGarage"/> игрока.
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="eventArgs">Параметры события.</param>
		protected virtual void OnGarageChanged(object sender, EventArgs eventArgs)
		{
			var oldVehicle = _nextVehicle;
			var newVehicle = GetNextVehicle();
			// Reference comparison, so recomputing the same vehicle keeps the existing
			// subscriptions. The old vehicle is unsubscribed before the field is replaced, so no
			// handler stays attached to it.
			if (!ReferenceEquals(newVehicle, oldVehicle))
			{
				UnsubscribeVehicleEvents(oldVehicle);
				_nextVehicle = newVehicle;
				SubscribeVehicleEvents(newVehicle);
				SetViewField(() =>
				{
					_view.EarnButton.SetActive(GetEarnButtonActive());
					_view.SelectNextPackButton.SetActive(GetSelectNextPackButtonActive());
				});
			}
		}

		/// <summary>
		/// Обработчик события изменения <seealso cref="ICity"/> игрока.
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="eventArgs">Параметры события.</param>
		protected virtual void OnCityChanged(object sender, EventArgs eventArgs)
		{
			SetViewFields();
			UpdateViewActive();
		}

		/// <summary>
		/// Обработчик события выбранной миссии.
		/// </summary>
		/// <param name="newMission">Новая выбранная миссия.</param>
		/// <param name="oldMission">Старая выбранная миссия.</param>
		protected virtual void OnSelectedMissionChanged(IMission newMission, IMission oldMission)
		{
			// The old mission is released before the new one is subscribed. If both are the same
			// object, it ends up with exactly one handler.
			UnsubscribeMissionEvents(oldMission);
			SubscribeMissionEvents(newMission);
			SetViewField(() =>
			{
				_view.SetMissionRemainTime(GetRemainTimeSinceParentMissionFinished());
				_view.SetCanStartSelectedMission(GetCanStartSelectedMission());
				_view.SetCanSpeedupSelectedMission(GetCanSpeedupSelectedMission());
				_view.EarnButton.SetActive(GetEarnButtonActive());
				_view.SelectNextPackButton.SetActive(GetSelectNextPackButtonActive());
				_view.StartButton.SetActive(GetStartButtonActive());
				_view.SetSpeedupButtonActive(GetSpeedUpButtonActive());
				_view.SetSelectedMissionsMenuButtonView(GetSelectedMissionMenuButtonView());
			});
		}

		/// <summary>
		/// Обработчик события "Завершено".
		/// </summary>
		protected virtual void OnCompleted()
		{
			// MissionSelectedControlEvent is raised only when this pack is the selected one.
			if (_model.IsSelected)
			{
				GameEventSystem.Instance.AddEvent(new MissionSelectedControlEvent());
			}

			// A completed pack falls back to the earn button as its selection, so that button is
			// shown here.
			SetViewField(() =>
			{
				_view.SetSelectedMissionsMenuButtonView(GetSelectedMissionMenuButtonView());
				_view.ShowMissionsMenuButtonView(ViewFactory.GetView<IEntity, IEarnMissionsMenuButtonView>(_model));
			});
		}

		/// <summary>
		/// Обработчик события изменения состояния выбора.
		/// </summary>
		/// <param name="missionPack">Пак миссий.</param>
		/// <param name="isSelected">Состояние выбора.</param>
		protected virtual void OnIsSelectedChanged(IMissionPack missionPack, bool isSelected)
		{
			UpdateViewActive();
		}

		/// <summary>
		/// Обработчик события изменения продолжительности отставания от конца выполнения предшествующей миссии для выбранной миссии.
		/// </summary>
		protected virtual void OnMissionRemainTimeSinceParentMissionFinishedChanged()
		{
			SetViewField(() => _view.SetMissionRemainTime(GetRemainTimeSinceParentMissionFinished()));
		}

		/// <summary>
		/// Обработчик события изменения результата проверки доступности ускорения выполнения выбранной миссии.
		/// </summary>
		/// <param name="commandResult">Результат проверки доступности ускорения выполнения выбранной миссии.</param>
		protected virtual void OnMissionCanSpeedupChanged(CommandResult commandResult)
		{
			// Speed-up availability also changes Start visibility, because Start hides while
			// speed-up is shown.
			SetViewField(() =>
			{
				_view.SetCanStartSelectedMission(GetCanStartSelectedMission());
				_view.StartButton.SetActive(GetStartButtonActive());
				_view.SetSpeedupButtonActive(GetSpeedUpButtonActive());
			});
		}

		/// <summary>
		/// Обработчик события изменения результата проверки доступности старта выполнения выбранной миссии.
		/// </summary>
		/// <param name="commandResult">Результат проверки доступности старта выполнения выбранной миссии.</param>
		protected virtual void OnMissionCanStartChanged(CommandResult commandResult)
		{
			SetViewField(() => _view.SetCanStartSelectedMission(GetCanStartSelectedMission()));
		}

		/// <summary>
		/// Обработчик события изменения результата проверки доступности покупки автомобиля, на котором доступна для выполнения следующая пачка миссий.
		/// </summary>
		/// <param name="commandResult">Результат проверки доступности покупки автомобиля, на котором доступна для выполнения следующая пачка миссий.</param>
		protected virtual void OnNextVehicleCardPurchaseCanPurchaseChanged(CommandResult commandResult)
		{
			SetViewField(() =>
			{
				_view.EarnButton.SetActive(GetEarnButtonActive());
				_view.SelectNextPackButton.SetActive(GetSelectNextPackButtonActive());
			});
		}

		/// <summary>
		/// Обработчик события покупки автомобиля, на котором доступна для выполнения следующая пачка миссий.
		/// </summary>
		protected virtual void OnNextVehiclePurchased(object sender, EventArgs eventArgs)
		{
			SetViewField(() =>
			{
				_view.EarnButton.SetActive(GetEarnButtonActive());
				_view.SelectNextPackButton.SetActive(GetSelectNextPackButtonActive());
				// A purchase turns RequiredOk into Ok, so the select-next-pack data is refreshed
				// here as well.
				_view.SetCanSelectNextPack(GetCanSelectNextPackCommandData());
			});
		}

		/// <summary>
		/// Обработчик события нажатия кнопки "Заработать".
		/// </summary>
		protected virtual void OnEarnButtonButtonClicked()
		{
			if (_nextVehicle != null)
			{
				var commandData = GetCanBuyNextVehicleCommandData();
				// The cast relies on NotEnoughItems data being ItemQuantityCommandData. Only a
				// money shortage sets a job target, equal to the missing Delta. Any other status
				// just starts the job.
				if (commandData.CommandStatus == CommandStatus.NotEnoughItems)
				{
					var itemCommandData = (ItemQuantityCommandData)commandData;
					if (itemCommandData.ItemType == ItemType.Money)
					{
						PlayerManager.Instance.Player.SetJobMoneyCounter(new DailyMissionItemCounter(VehicleKind.Universal, ItemType.Money, itemCommandData.Delta));
					}
				}
			}

			// The job starts whether or not a target was set.
			WorldContainer.Instance.StartJob();
		}

		/// <summary>
		/// Обработчик события нажатия кнопки "Выбрать следующий пак".
		/// </summary>
		protected virtual void OnSelectNextPackButtonClicked()
		{
			var player = PlayerManager.Instance.Player;
			var pauseGameWindowView = ViewFactory.GetView<IEntity, IPauseGameWindowView>(player);
			// Nothing happens unless the pause window view exists.
			if (pauseGameWindowView != null)
			{
				// If several packs need the same vehicle, the first one in GetMissionPacks order
				// is chosen.
				var nextPack = player.City.GetMissionPacks().FirstOrDefault(p => p.GetRequiredVehicleId() == GetNextVehicleId());
				if (nextPack != null)
				{
					// The target is set before branching, so it also applies when the pack is
					// locked.
					pauseGameWindowView.SetAutoMovingTarget(nextPack.MissionPackInfo.Position, false);
					// A locked pack is not selected. The player is offered the vehicle purchase
					// instead.
					if (nextPack.IsLocked)
					{
						if (_nextVehicle != null)
						{
							GameEventSystem.Instance.AddEvent(new ShowConfirmVehiclePurchaseDialogControlEvent(_nextVehicle.CardPurchase));
						}
					}
					else
					{
						IMission mission = null;
						if (!nextPack.IsComplete)
						{
							// Uses the first available mission, falling back to the last one. A
							// completed pack is selected with a null mission.
							mission = nextPack.FirstAvailableMission() ?? nextPack.Missions.LastOrDefault();
						}

						// The pack is selected before the event is raised, so handlers see the new
						// pack.
						PlayerManager.Instance.Player.City.SetSelectedMissionPack(nextPack);
						GameEventSystem.Instance.AddEvent(new MissionSelectedControlEvent(mission));
					}
				}
			}
		}

		/// <summary>
		/// Обработчик события нажатия кнопки "Старт".
		/// </summary>
		protected virtual void OnStartButtonClicked()
		{
			var mission = _model.SelectedMission;
			var requiredVehicleKind = mission.ConfigMissionInfo?.RequiredCarId ?? string.Empty;
			var commandData = mission == null ? CommandData.GetData(CommandStatus.UnknownError) : mission.CanStart().CommandData;
			if (commandData.IsOk())
			{
				// Teleports with the garage's currently selected vehicle.
				GameEventSystem.Instance.AddEvent(new TeleportToMissionControlEvent(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo, mission));
			}
			else
			{
				var compareCommandData = commandData as Strings.CompareCommandData<Strings.IExpression>;
				// Only a failed comparison whose key starts with the required car id followed by
				// "_component_upgraded" offers the garage upgrades dialog. Other failures do
				// nothing.
				if (compareCommandData != null && compareCommandData.Key.StartsWith(requiredVehicleKind + "_component_upgraded"))
				{
					GameEventSystem.Instance.AddEvent(new ShowConfirmGoToGarageUpgradesMissionDialogControlEvent(mission as Economy.Missions.AbstractMission));
				}
			}
		}

		/// <summary>
		/// Обработчик события нажатия кнопки "Ускорить".
		/// </summary>
		protected virtual void OnSpeedupButtonClicked()
		{
			// If the selected mission is not an AbstractMission, the dialog receives null.
			GameEventSystem.Instance.AddEvent(new ShowSpeedupMissionDialogControlEvent(_model.SelectedMission as Economy.Missions.AbstractMission));
		}
	}
}
