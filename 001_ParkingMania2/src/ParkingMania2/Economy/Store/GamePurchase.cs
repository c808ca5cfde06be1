using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Config;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;
using System;

namespace ParkingMania2.Economy.Store
{
	/// <summary>
	/// Base for store purchases whose cost and reward are config-supplied arithmetic expressions,
	/// evaluated against a shared ParserContext that subclasses fill through SetParserContext.
	/// Initialize builds the purchase command from CreatePurchaseCommand and relays its
	/// CanExecuteChanged as CanPurchaseChanged; Uninitialize detaches and disposes it. Purchase and
	/// SetParserContext are empty hooks for subclasses, and CompletePurchase raises
	/// PurchaseCompleted.
	/// </summary>
	public abstract class GamePurchase : AbstractEntity, IGamePurchase, IEntity
	{
		protected GamePurchase()
		{
		}

		public event Action<CommandResult> CanPurchaseChanged;

		public event Action<IGamePurchase> PurchaseCompleted;

		[ConfigData]
		public string SpendingExpression { get; set; }

		[ConfigData]
		public string IncomingExpression { get; set; }

		public string Name
		{
			get
			{
				// Falls back to the entity Id when no name has been set.
				return this.name ?? base.Id;
			}
			set
			{
				this.name = value;
			}
		}

		public CommandResult CanPurchase()
		{
			// Before Initialize or after Uninitialize there is no command, so EmptyCommand.Result
			// is returned.
			return (this._purchaseCommand != null) ? this._purchaseCommand.CanExecute() : EmptyCommand.Result;
		}

		protected virtual void CompletePurchase()
		{
			if (this.PurchaseCompleted != null)
			{
				this.PurchaseCompleted(this);
			}
		}

		protected virtual void Purchase()
		{
		}

		protected virtual void SetParserContext()
		{
		}

		public long SpeindingItemCount()
		{
			// An empty or missing expression costs 0 without touching the parser.
			if (string.IsNullOrEmpty(this.SpendingExpression))
			{
				return 0L;
			}
			// Constants are refreshed on every call, so values such as purchases_count reflect the
			// current state.
			this.SetParserContext();
			return (long)ExpressionParser.ParseArithmetic(this.SpendingExpression, this._parserContext).Evaluate();
		}

		public long IncomingItemCount()
		{
			if (string.IsNullOrEmpty(this.IncomingExpression))
			{
				return 0L;
			}
			this.SetParserContext();
			return (long)ExpressionParser.ParseArithmetic(this.IncomingExpression, this._parserContext).Evaluate();
		}

		public override void Register(IEntityContainer container)
		{
			base.Register(container);
		}

		public override void Unregister(IEntityContainer container)
		{
			base.Unregister(container);
		}

		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				return false;
			}
			this.CreateCommands();
			return true;
		}

		public override bool Uninitialize()
		{
			if (!base.Uninitialize())
			{
				return false;
			}
			this.DeleteCommands();
			return true;
		}

		protected void CreateCommands()
		{
			this._purchaseCommand = this.CreatePurchaseCommand();
			this._purchaseCommand.CanExecuteChanged += this.OnPurchaseCommandCanExecuteChanged;
		}

		protected void DeleteCommands()
		{
			// Requires CreateCommands to have run; the handler is detached before Dispose so no
			// further changes are relayed.
			this._purchaseCommand.CanExecuteChanged -= this.OnPurchaseCommandCanExecuteChanged;
			this._purchaseCommand.Dispose();
			this._purchaseCommand = null;
		}

		private void OnPurchaseCommandCanExecuteChanged(CommandResult result)
		{
			if (this.CanPurchaseChanged != null)
			{
				this.CanPurchaseChanged(result);
			}
		}

		public abstract PurchaseType PurchaseType { get; }

		public abstract ICommand CreatePurchaseCommand();

		protected ParserContext _parserContext = new ParserContext();

		protected ICommand _purchaseCommand;

		public string name;

		/// <summary>
		/// Default command: subscribes to nothing and always reports Ok; subclasses layer their
		/// checks on top.
		/// </summary>
		protected class AbstractPurchaseCommand<T> : AbstractCommand where T : GamePurchase
		{
			protected override void SubscribeEvents()
			{
			}

			protected override void UnsubscribeEvents()
			{
			}

			protected override ICommandData InternalCanExecute()
			{
				return CommandData.Ok;
			}

			protected T _gamePurchase;

			protected ParserContext _parserContext;
		}
	}
}
