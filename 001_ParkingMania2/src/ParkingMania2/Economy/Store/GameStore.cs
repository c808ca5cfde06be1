/*
 * Keeps the store's four purchase lists and passes on what happens to them. Register, Initialize
 * and their inverses go through all four lists via AllPurchases, so every purchase joins the
 * container and gets the store's handlers together with the store. UpdateTime is called with
 * elapsed time. It replaces the card offers once the period counted from _lastCommandGenerateTime
 * has run out, and it reports the seconds left on every call. A purchase's completion, and an IAP
 * purchase's failure, are raised again from the store's own events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Engine.IAP;

namespace ParkingMania2.Economy.Store
{
	/// <summary>
	/// The store: card offers (regenerated every StoreCardUpdatePeriodExpression seconds),
	/// real-money packs, suitcases and money packs. Passes on the completion of any purchase.
	/// </summary>
	[fsObject]
	public class GameStore : AbstractEntity, IShowable, IConfigurable, ITimeDependent
	{
		/// <summary>
		/// Null until the first generation. While it is null, GenerationCardPurchasesTimeRemain
		/// reports zero, so the first UpdateTime after initialization generates offers at once.
		/// </summary>
		public DateTime? _lastCommandGenerateTime;
		/// <summary>
		/// Backing field of IsShowed; writing it directly raises no IsShowedChanged.
		/// </summary>
		public bool _IsShowed;

		public GameStore()
		{
			CardPurchases = new List<CardPurchase>();
			IAPPurchases = new List<ItemsIAPGamePurchase>();
			SuitcasePurchases = new List<SuitcasePurchase>();
			MoneyPurchases = new List<MoneyPurchase>();
		}

		/// <summary>
		/// Unlike the other three lists, this one has no fsIgnore mark. In this class it is only
		/// ever replaced as a whole, by GenerateCardPurchases.
		/// </summary>
		public List<CardPurchase> CardPurchases { get; set; }

		[fsIgnore]
		public List<ItemsIAPGamePurchase> IAPPurchases { get; set; }

		[fsIgnore]
		public List<SuitcasePurchase> SuitcasePurchases { get; set; }

		[fsIgnore]
		public List<MoneyPurchase> MoneyPurchases { get; set; }

		public event Action<bool> IsShowedChanged;
		public event Action<IGamePurchase> PurchaseCompleted;
		public event Action<IGamePurchase, PurchaseResult> PurchaseIAPFailed;
		public event Action<List<CardPurchase>> CardPurchasesChanged;
		public event Action<float> GenerationCardPurchasesTimeRemainChange;

		/// <summary>
		/// Raises IsShowedChanged only on a real change. GenerateCardPurchases resets it to false
		/// with every new set of offers.
		/// </summary>
		public bool IsShowed
		{
			get { return _IsShowed; }
			set
			{
				if (_IsShowed != value)
				{
					_IsShowed = value;
					if (IsShowedChanged != null)
						IsShowedChanged(value);
				}
			}
		}

		/// <summary>
		/// Seconds until the card offers are generated again.
		/// </summary>
		public float GenerationCardPurchasesTimeRemain
		{
			// The period expression is parsed and evaluated on every read, so a changed
			// StoreCardUpdatePeriodExpression takes effect at once. With a period of 3600 and 3000
			// seconds elapsed it returns 600; after 4000 seconds it returns 0 rather than -400.
			get
			{
				if (_lastCommandGenerateTime == null)
					return 0f;

				var period = ExpressionParser.ParseArithmetic(PlayerManager.Instance.Player.City.GlobalVariables.StoreCardUpdatePeriodExpression).Evaluate();
				return Math.Max(0f, period - (float) (DateTime.UtcNow - _lastCommandGenerateTime.Value).TotalSeconds);
			}
		}

		private IEnumerable<GamePurchase> AllPurchases
		{
			get
			{
				// Copies the four lists into one new list, so callers loop over a snapshot and
				// never see a list change mid-loop.
				return CardPurchases.Cast<GamePurchase>().Concat(IAPPurchases.Cast<GamePurchase>())
					.Concat(SuitcasePurchases.Cast<GamePurchase>()).Concat(MoneyPurchases.Cast<GamePurchase>()).ToList();
			}
		}

		public void ApplyConfig(IConfig config)
		{
			config.Update(this);
		}

		/// <summary>
		/// Does nothing until _initialized is set and the player has a card generator. The
		/// remaining time is read again after a possible regeneration, so on the tick that
		/// regenerates, listeners get the full new period.
		/// </summary>
		public void UpdateTime(float deltaTime)
		{
			var player = PlayerManager.Instance.Player;
			if (!_initialized || player.CardGenerator == null)
				return;

			if (GenerationCardPurchasesTimeRemain <= 0f)
				GenerateCardPurchases(player.CardGenerator.GenerateStoreCardList());

			if (GenerationCardPurchasesTimeRemainChange != null)
				GenerationCardPurchasesTimeRemainChange(GenerationCardPurchasesTimeRemain);
		}

		/// <summary>
		/// Old offers are detached in the reverse order of attaching: handlers removed, then
		/// uninitialized, then unregistered from the entity container.
		/// </summary>
		protected void GenerateCardPurchases(List<Cards.ICard> cards)
		{
			var container = EntityContainer.Instance;
			foreach (var purchase in CardPurchases)
			{
				Unsubscribe(purchase);
				purchase.Uninitialize();
				purchase.Unregister(container);
			}

			// Each new offer is registered, configured from the last successful config when one
			// exists, initialized, and only then subscribed.
			CardPurchases = cards.Select(card => new CardPurchase(card)).ToList();
			foreach (var purchase in CardPurchases)
			{
				purchase.Register(container);
				if (ConfigHelper.LastSuccessConfig != null)
					purchase.ApplyConfig(ConfigHelper.LastSuccessConfig);
				purchase.Initialize();
				Subscribe(purchase);
			}

			// Restarts the countdown; without this, GenerationCardPurchasesTimeRemain would stay
			// at zero and UpdateTime would regenerate on every tick.
			_lastCommandGenerateTime = DateTime.UtcNow;
			IsShowed = false;
			if (CardPurchasesChanged != null)
				CardPurchasesChanged(CardPurchases);
		}

		/// <summary>
		/// Purchases register after the store and unregister before it, the two methods mirroring
		/// each other.
		/// </summary>
		public override void Register(IEntityContainer container)
		{
			base.Register(container);
			foreach (var purchase in AllPurchases)
			{
				purchase.Register(container);
			}
		}

		public override void Unregister(IEntityContainer container)
		{
			foreach (var purchase in AllPurchases)
			{
				purchase.Unregister(container);
			}
			base.Unregister(container);
		}

		/// <summary>
		/// Purchases are initialized and subscribed only if base initialization succeeds; on false
		/// they are left untouched.
		/// </summary>
		public override bool Initialize()
		{
			if (!base.Initialize())
				return false;

			foreach (var purchase in AllPurchases)
			{
				purchase.Initialize();
				Subscribe(purchase);
			}
			return true;
		}

		/// <summary>
		/// Handlers come off before each purchase is uninitialized, and only if the base
		/// uninitialize succeeded.
		/// </summary>
		public override bool Uninitialize()
		{
			if (!base.Uninitialize())
				return false;

			foreach (var purchase in AllPurchases)
			{
				Unsubscribe(purchase);
				purchase.Uninitialize();
			}
			return true;
		}

		/// <summary>
		/// Only IAP purchases can fail, so only their PurchaseFailed is hooked. Unsubscribe mirrors
		/// this exactly, so no handler is left on a replaced offer.
		/// </summary>
		private void Subscribe(GamePurchase purchase)
		{
			purchase.PurchaseCompleted += OnPurchaseCompleted;
			var iapPurchase = purchase as IAPGamePurchase;
			if (iapPurchase != null)
				iapPurchase.PurchaseFailed += OnPurchaseIAPFailed;
		}

		private void Unsubscribe(GamePurchase purchase)
		{
			purchase.PurchaseCompleted -= OnPurchaseCompleted;
			var iapPurchase = purchase as IAPGamePurchase;
			if (iapPurchase != null)
				iapPurchase.PurchaseFailed -= OnPurchaseIAPFailed;
		}

		/// <summary>
		/// Listeners subscribe once to the store instead of to each purchase, including card offers
		/// that are replaced later.
		/// </summary>
		private void OnPurchaseCompleted(IGamePurchase purchase)
		{
			if (PurchaseCompleted != null)
				PurchaseCompleted(purchase);
		}

		private void OnPurchaseIAPFailed(IGamePurchase purchase, PurchaseResult result)
		{
			if (PurchaseIAPFailed != null)
				PurchaseIAPFailed(purchase, result);
		}
	}
}
