// Stand-in for the AWS SDK for Unity: Mobile Analytics. Sessions and events are held and
// logged here; nothing is sent anywhere.
using System.Collections.Generic;
using System.Linq;
using Amazon.Runtime;
using UnityEngine;

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
    public class MobileAnalyticsManager
    {
        private static readonly Dictionary<string, MobileAnalyticsManager> _instances = new Dictionary<string, MobileAnalyticsManager>();
        private readonly List<CustomEvent> _events = new List<CustomEvent>();
        private readonly string _appId;
        private bool _sessionActive = true;

        private MobileAnalyticsManager(string appId)
        {
            _appId = appId;
        }

        /// <summary>
        /// One manager per app id; the first call starts its session.
        /// </summary>
        public static MobileAnalyticsManager GetOrCreateInstance(string appId, AWSCredentials credentials, RegionEndpoint region)
        {
            // Credentials and region are ignored in this stub.
            MobileAnalyticsManager manager;
            if (!_instances.TryGetValue(appId, out manager))
                _instances[appId] = manager = new MobileAnalyticsManager(appId);
            return manager;
        }

        public void ResumeSession()
        {
            _sessionActive = true;
        }

        public void PauseSession()
        {
            _sessionActive = false;
        }

        public void RecordEvent(CustomEvent customEvent)
        {
            // Events only stay in this list and the log here; the SDK's manager submits them to
            // the Mobile Analytics service.
            _events.Add(customEvent);
            Debug.Log(string.Format("Analytics event for {0}{1}: {2}", _appId, _sessionActive ? string.Empty : " (session paused)", customEvent));
        }
    }

    public class CustomEvent
    {
        private readonly Dictionary<string, string> _attributes = new Dictionary<string, string>();
        private readonly Dictionary<string, double> _metrics = new Dictionary<string, double>();

        public CustomEvent(string eventType)
        {
            EventType = eventType;
        }

        public string EventType { get; private set; }

        public void AddAttribute(string attributeName, string attributeValue)
        {
            _attributes[attributeName] = attributeValue;
        }

        public void AddMetric(string metricName, double metricValue)
        {
            _metrics[metricName] = metricValue;
        }

        public override string ToString()
        {
            return string.Format("{0} {{{1}}}", EventType, string.Join(", ",
                Describe(_attributes).Concat(Describe(_metrics))));
        }

        private static IEnumerable<string> Describe<T>(Dictionary<string, T> values)
        {
            foreach (var pair in values)
                yield return pair.Key + "=" + pair.Value;
        }
    }

    /// <summary>
    /// A purchase; its fields are written into the event's attributes and metrics.
    /// </summary>
    public class MonetizationEvent : CustomEvent
    {
        public MonetizationEvent() : base("_monetization.purchase")
        {
        }

        public double? Quantity { set { AddMetric("_quantity", value ?? 0); } }

        public double? ItemPrice { set { AddMetric("_item_price", value ?? 0); } }

        public string ProductId { set { AddAttribute("_product_id", value); } }

        public string ItemPriceFormatted { set { AddAttribute("_item_price_formatted", value); } }

        public string Store { set { AddAttribute("_store", value); } }

        public string TransactionId { set { AddAttribute("_transaction_id", value); } }

        public string Currency { set { AddAttribute("_currency", value); } }
    }
}
