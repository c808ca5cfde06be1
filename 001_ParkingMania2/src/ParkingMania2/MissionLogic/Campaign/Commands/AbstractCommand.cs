/*
 * The base for commands that cache whether they can run and announce changes to that state.
 * Subclasses supply the action, the event subscriptions and the check. The base subscribes lazily
 * on the first CanExecute, Execute or CheckCanExecute, caches the result, and raises
 * CanExecuteChanged only when new data differs from the cached data. A null Action marks the
 * command as empty or disposed, and every public member then returns at once, with CanExecute
 * returning null.
 */
using System;
using UniRx;

namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public abstract class AbstractCommand : ICommand
	{
		protected Action Action;
		protected CommandResult _canExecute;
		protected bool _subscribed = false;

		public event Action<CommandResult> CanExecuteChanged;

		protected AbstractCommand()
		{
		}

		protected AbstractCommand(Action action)
		{
			Action = action;
		}

		protected abstract void SubscribeEvents();
		protected abstract void UnsubscribeEvents();
		protected abstract ICommandData InternalCanExecute();

		public CommandResult CanExecute()
		{
			if (Action == null)
				return null;

			if (_subscribed == false)
			{
				_subscribed = true;
				SubscribeEvents();
			}

			// The result is computed here only once; later updates come from subclasses calling
			// CheckCanExecute in their event handlers.
			if (_canExecute == null)
			{
				CheckCanExecute();
			}

			return _canExecute;
		}

		public void Execute(bool instantExecute = true)
		{
			if (Action == null)
				return;

			if (_subscribed == false)
			{
				_subscribed = true;
				SubscribeEvents();
			}

			if (instantExecute)
			{
				Action();
			}
			else
			{
				// Deferred runs go through the UniRx main-thread scheduler and check Action again,
				// because Dispose may clear it before the scheduled call runs.
				Scheduler.MainThread.Schedule(() =>
				{
					if (Action != null)
					{
						Action();
					}
				});
			}
		}

		protected void SetCanExecute(ICommandData value)
		{
			if (Action == null)
				return;

			// The comparison uses the data's Equals, so a new object with the same status and
			// values neither replaces the cache nor raises the event.
			if (_canExecute == null || !value.Equals(_canExecute.CommandData))
			{
				_canExecute = CreateResult(value);
				OnCanExecuteChanged(_canExecute);
			}
		}

		protected CommandResult CreateResult(ICommandData data)
		{
			return new CommandResult(this, data);
		}

		protected void CheckCanExecute()
		{
			if (Action == null)
				return;

			if (_subscribed == false)
			{
				_subscribed = true;
				SubscribeEvents();
			}

			SetCanExecute(InternalCanExecute());
		}

		protected virtual void OnCanExecuteChanged(CommandResult canExecute)
		{
			if (CanExecuteChanged != null)
			{
				CanExecuteChanged.Invoke(canExecute);
			}
		}

		/// <summary>
		/// After this the command is inert, and a second call returns at once.
		/// </summary>
		public virtual void Dispose()
		{
			if (Action == null)
				return;

			if (_subscribed)
			{
				_subscribed = false;
				UnsubscribeEvents();
			}
			_canExecute = null;
			Action = null;
		}
	}
}
