/*
 * An analytic event is a name plus a mutable list of typed parameters. Every event gets a Boolean
 * "Distribution" parameter set to true when it is constructed. The AddParameter overloads choose
 * the type tag from the C# type of the value and return the event, so calls can be chained.
 * PaymentEvent keeps the purchase details in fields, which the Amazon platform reads, and also
 * appends them as parameters.
 */
namespace ParkingMania2.GameAnalytics
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class AnalyticEvent
	{
		public readonly string EventName;
		public List<AnalyticParameter> Parameters;

		/// <summary>
		/// The params array is copied into a new list.
		/// </summary>
		public AnalyticEvent(string eventName, params AnalyticParameter[] parameters) : this(eventName, parameters.ToList())
		{

		}

		/// <summary>
		/// This constructor keeps the caller's list and appends to it, so the caller's list also
		/// gains "Distribution". A null list throws when that parameter is added.
		/// </summary>
		public AnalyticEvent(string eventName, List<AnalyticParameter> parameters)
		{
			EventName = eventName;
			Parameters = parameters;

			// "Distribution" comes after any given parameters. With a 40-parameter cap and 40
			// given parameters, it is the first one dropped.
			AddParameter("Distribution", true);
		}

		public AnalyticEvent AddParameter(string key, string value)
		{
			return AddParameter(new AnalyticParameter(key, AnalyticParameterType.String, value));
		}

		public AnalyticEvent AddParameter(string key, double value)
		{
			return AddParameter(new AnalyticParameter(key, AnalyticParameterType.Double, value));
		}

		/// <summary>
		/// An int argument binds to this overload rather than the double one, so
		/// AddParameter("Level", 5) is tagged Int64.
		/// </summary>
		public AnalyticEvent AddParameter(string key, long value)
		{
			return AddParameter(new AnalyticParameter(key, AnalyticParameterType.Int64, value));
		}

		public AnalyticEvent AddParameter(string key, bool value)
		{
			return AddParameter(new AnalyticParameter(key, AnalyticParameterType.Boolean, value));
		}

		public AnalyticEvent AddParameter(string key, AnalyticParameterType parameterType, object value)
		{
			return AddParameter(new AnalyticParameter(key, parameterType, value));
		}

		public AnalyticEvent AddParameter(AnalyticParameter parameter)
		{
			Parameters.Add(parameter);
			return this;
		}
	}

	public class PaymentEvent : AnalyticEvent
	{
		public string
			Currency;

		public decimal
			Money;

		public string
			Store;

		public string
			ProductId;

		public string
			TransactionId;

		public string
			Receipt;
		public string
			LocalizedPriceString;


		/// <summary>
		/// Parameter order is the given parameters, then "Distribution", then Currency, Price and
		/// ProductId. Under a parameter cap the payment details are dropped first. Receipt, Store
		/// and TransactionId are kept only as fields.
		/// </summary>
		public PaymentEvent(string eventName, string currency, decimal money, string store, string productId,
			string transactionId, string receipt, string localizedPriceString,
			params AnalyticParameter[] parameters)
			: base(eventName, parameters)
		{
			Currency = currency;
			Money = money;
			Store = store;
			ProductId = productId;
			TransactionId = transactionId;
			Receipt = receipt;
			LocalizedPriceString = localizedPriceString;
			AddParameter("Currency", currency);
			// The decimal amount is sent as a double, so 0.99m becomes 0.99.
			AddParameter("Price", Convert.ToDouble(money));
			AddParameter("ProductId", productId);
		}

		public PaymentEvent(string eventName, string currency, decimal money, string store, string productId,
			string transactionId, string receipt, string localizedPriceString, List<AnalyticParameter> parameters)
			: base(eventName, parameters)
		{
			Currency = currency;
			Money = money;
			Store = store;
			ProductId = productId;
			TransactionId = transactionId;
			Receipt = receipt;
			LocalizedPriceString = localizedPriceString;
			AddParameter("Currency", currency);
			AddParameter("Price", Convert.ToDouble(money));
			AddParameter("ProductId", productId);
		}
	}
}
