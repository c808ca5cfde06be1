namespace ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu
{
	using Economy.Visualization.Views.Missions.MissionMenu;

	/// <summary>
	/// Абстрактный базовый класс презентера модели <seealso cref="IEntity"/> для представления <seealso cref="IAbstractMissionsMenuButtonView"/>.
	/// Реализует интерфейс <seealso cref="IAbstractMissionsMenuButtonPresenter"/>.
	/// Работа с внутренним представлением.
	/// </summary>
	public abstract class AbstractMissionsMenuButtonPresenter<T, U> : AbstractPresenter<T, U>, IAbstractMissionsMenuButtonPresenter where T : IEntity where U : IAbstractMissionsMenuButtonView
	{
		/// <summary>
		/// Subclasses supply the selection state, the notification state and the click handling.
		/// </summary>
		protected AbstractMissionsMenuButtonPresenter(U view) : base(view) { }

		/// <inheritdoc/>
		protected override void UpdateViewCache(T model) { }

		/// <inheritdoc/>
		protected override void SetViewFields(T model)
		{
			_view.SetIsSelected(GetIsSelected());
			// The notification's active flag and its count are sent together in one call.
			_view.SetNotificationContent(GetNotificationActive(), GetNotificationCount());
		}

		/// <summary>
		/// Получить состояние выбора.
		/// </summary>
		/// <returns>Состояние выбора.</returns>
		protected abstract bool GetIsSelected();

		/// <summary>
		/// Получить активность уведомления о количестве (выбранной) миссии пака миссий.
		/// </summary>
		/// <returns>Активность уведомления о количестве (выбранной) миссии пака миссий.</returns>
		protected abstract bool GetNotificationActive();

		/// <summary>
		/// Получить количество выополнения (выбранной) миссии пака миссий.
		/// </summary>
		/// <returns>Количество выополнения (выбранной) миссии пака миссий.</returns>
		protected abstract ulong GetNotificationCount();

		/// <inheritdoc/>
		protected override void SubscribeEvents(T model, U view)
		{
			base.SubscribeEvents(model, view);
			_view.ButtonClicked += OnSelectButtonClicked;
		}

		/// <inheritdoc/>
		protected override void UnsubscribeEvents(T model, U view)
		{
			// Unsubscribes before the base call, mirroring SubscribeEvents, where the base call
			// comes first.
			_view.ButtonClicked -= OnSelectButtonClicked;
			base.UnsubscribeEvents(model, view);
		}

		/// <summary>
		/// Обработчик события нажатия на кнопку.
		/// </summary>
		protected abstract void OnSelectButtonClicked();
	}
}
