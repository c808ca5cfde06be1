/*
 * Sends game events to Amazon Mobile Analytics. A PaymentEvent becomes a MonetizationEvent and any
 * other event becomes a named CustomEvent. Int64 and Double parameters become metrics and all
 * others become string attributes. Device, attribution, social, config and player context is then
 * appended, and the event is recorded through AmazonMobileAnalytics.Instance.AnalyticsManager.
 * Keys and names are cut to 50 characters and values to 200, and an empty value is sent as
 * "Empty".
 */
namespace ParkingMania2.GameAnalytics
{
	using System;
	using Amazon.MobileAnalytics.MobileAnalyticsManager;
	using ParkingMania2.Economy;
	using ParkingMania2.Economy.Config;
	using ParkingMania2.Economy.Existing;
	using ParkingMania2.Economy.Items;
	using UnityEngine;

	public class AmazonAnalyticsPlatform : AbstractAnalyticsPlatform
	{
		public AmazonAnalyticsPlatform()
		{
			
		}

		/// <summary>
		/// The 40-parameter cap applies only to the event's own parameters. The context attributes
		/// and metrics added afterwards are not counted.
		/// </summary>
		public override int AttributesLimit
		{
			get
			{
				return 40;
			}
		}

		public override int KeyCharactersLimit
		{
			get
			{
				return 50;
			}
		}

		public override int EventNameCharactersLimit
		{
			get
			{
				return 50;
			}
		}

		public override int ValueCharactersLimit
		{
			get
			{
				return 200;
			}
		}

		protected override void SendEventInner(AnalyticEvent analyticEvent)
		{
			CustomEvent customEvent;
			if (analyticEvent is PaymentEvent)
			{
				// The MonetizationEvent is created without a name, so EventName is not sent for
				// payments.
				customEvent = new MonetizationEvent();
			}
			else
			{
				customEvent = new CustomEvent(ProcessName(analyticEvent.EventName));
			}

			foreach (var analyticParameter in GetAnalyticParameters(analyticEvent))
			{
				switch (analyticParameter.ParameterType)
				{
					case AnalyticParameterType.Int64:
						// Int64 values are sent as double metrics, so 7 becomes 7.0.
						customEvent.AddMetric(ProcessKey(analyticParameter.Key), (double)analyticParameter.IntegerValue);
						break;
					case AnalyticParameterType.Double:
						customEvent.AddMetric(ProcessKey(analyticParameter.Key), analyticParameter.DoubleValue);
						break;
					default:
						// Boolean and String parameters are sent as text, so true becomes "True".
						// A null value goes through ProcessValue(object), then the empty string,
						// and is sent as "Empty".
						customEvent.AddAttribute(ProcessKey(analyticParameter.Key), ProcessValue(analyticParameter.FormattedValue).ToString());
						break;
				}
			}

			customEvent.AddAttribute(ProcessKey("DeviceId"), ProcessValue(PlayerMetaInfo.DeviceIdCached));
			customEvent.AddAttribute(ProcessKey("DeviceName"), ProcessValue(PlayerMetaInfo.DeviceNameCached));

			customEvent.AddAttribute(ProcessKey("AFMediaSource"), ProcessValue(AppsFlyerTrackerCallbacks.AfMediaSourceAndCampaign));

			if (UnityEngine.Social.localUser.authenticated)
			{
				customEvent.AddAttribute(ProcessKey("SocialId"), ProcessValue(AmazonMobileAnalytics.AuthenticatedSocialLocalUserId));
				customEvent.AddAttribute(ProcessKey("SocialUserName"), ProcessValue(AmazonMobileAnalytics.AuthenticatedSocialLocalUserName));
			}

			// A missing AppsFlyer id becomes the empty string, which ProcessValue then sends as
			// "Empty".
			customEvent.AddAttribute(ProcessKey("AppsflyerId"), ProcessValue(AppsFlyer.getAppsFlyerId() ?? string.Empty));

			if (ConfigHelper.LastSuccessConfig != null)
			{
				customEvent.AddAttribute(ProcessKey("ConfigName"), ProcessValue(ConfigHelper.LastSuccessConfig.ConfigInfo.ConfigName));
			}

			if (EntityContainer.Instance != null)
			{
				// Player metrics are added only when a "Player" model exists.
				var player = EntityContainer.Instance.GetModelById<Player>("Player");
				if (player != null)
				{
					customEvent.AddAttribute(ProcessKey("UserUniqueId"), ProcessValue(player.UserId));
					customEvent.AddMetric(ProcessKey("SaveVersion"), player.SaveVersion);
					customEvent.AddMetric(ProcessKey("GameTime"), player.TotalGameTime);
					// Totals add what was spent to what is held. For example, 30 crystals spent
					// and 20 held gives 50.
					customEvent.AddMetric(ProcessKey("TotalCrystals"), player.TotalCrystalsSpent + player.Inventory.CountOf(ItemType.Crystal));
					customEvent.AddMetric(ProcessKey("TotalMoney"), player.TotalMoneySpent + player.Inventory.CountOf(ItemType.Money));
					customEvent.AddMetric(ProcessKey("RealMoneySpent"), (float)player.RealMoneySpent);
					customEvent.AddMetric(ProcessKey("Cards"), player.CardsGranted);
					customEvent.AddMetric(ProcessKey("SessionNumber"), player.SessionNumber);
					customEvent.AddMetric(ProcessKey("SessionTime"), player.SessionTime);
					customEvent.AddMetric(ProcessKey("PlayerMoney"), player.Inventory.CountOf(ItemType.Money));
					customEvent.AddMetric(ProcessKey("PlayerCrystal"), player.Inventory.CountOf(ItemType.Crystal));
				}
			}

			if (customEvent is MonetizationEvent && analyticEvent is PaymentEvent)
			{
				var mEvent = (MonetizationEvent)customEvent;
				var pEvent = (PaymentEvent)analyticEvent;
				// Each payment is recorded as one unit. The decimal price is converted to double.
				mEvent.Quantity = 1;
				mEvent.ItemPrice = Decimal.ToDouble(pEvent.Money);
				mEvent.ProductId = pEvent.ProductId;
				mEvent.ItemPriceFormatted = pEvent.LocalizedPriceString;
				mEvent.Store = pEvent.Store;
				mEvent.TransactionId = pEvent.TransactionId;
				mEvent.Currency = pEvent.Currency;
				// This branch does not check the manager for null. If it is missing, the exception
				// is caught and logged by SendEvent.
				AmazonMobileAnalytics.Instance.AnalyticsManager.RecordEvent(mEvent);
			}
			else if (AmazonMobileAnalytics.Instance != null && AmazonMobileAnalytics.Instance.AnalyticsManager != null)
			{
				// Custom events are skipped when the analytics manager has not been created.
				AmazonMobileAnalytics.Instance.AnalyticsManager.RecordEvent(customEvent);
			}
		}

		/// <summary>
		/// Truncates through the base method, then replaces an empty result with "Empty".
		/// </summary>
		public override string ProcessValue(string value)
		{
			var processedValue = base.ProcessValue(value);
			return !string.IsNullOrEmpty(processedValue) ? processedValue : "Empty";
		}
	}
}
