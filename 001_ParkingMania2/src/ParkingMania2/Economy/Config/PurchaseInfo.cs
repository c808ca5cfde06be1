/*
 * One row of purchase config, kept as raw strings. PurchaseType and RepairCardType are parsed on
 * each read, and the expression fields pass through as unparsed text. CreatePurchase picks the
 * purchase class from purchase_type and gives it the row's id.
 */
using System;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Store;

namespace ParkingMania2.Economy.Config
{
    [fsObject]
    public struct PurchaseInfo
    {
        public string purchase_id;
        public string purchase_type;
        public string spending_expr;
        public string incoming_expr;
        public string min_distinct_count_expr;
        public string max_distinct_count_expr;
        public string money_expr;
        public string repair_count_expr;
        public string repair_card_type;
#pragma warning disable
        public string PurchaseId { get { return this.purchase_id; } }

        public PurchaseType PurchaseType
        {
            // Suitcase is passed to the parser as the default value.
            get { return ParseHelper.ParseEnumValue(this.purchase_type, PurchaseType.Suitcase); }
        }

        public string SpendingExpression { get { return this.spending_expr; } }
        public string IncomingExpression { get { return this.incoming_expr; } }
        public string MinDistinctCountExpression { get { return this.min_distinct_count_expr; } }
        public string MaxDistinctCountExpression { get { return this.max_distinct_count_expr; } }
        public string MoneyExpression { get { return this.money_expr; } }
        public string RepairCardCountExpression { get { return repair_count_expr; } }
        public ItemType RepairCardType { get { return this.repair_card_type.ParseItemType(); } }
#pragma warning restore
        #region Public methods

        public IGamePurchase CreatePurchase()
        {
            // Suitcase, Money and IAP each get their own class, and any other type is built as a
            // suitcase purchase, just as Suitcase is.
            switch (this.PurchaseType)
            {
                case PurchaseType.Suitcase:
                    return new SuitcasePurchase()
                    {
                        Id = this.PurchaseId,
                        Name = this.PurchaseId
                    };
                case PurchaseType.Money:
                    return new MoneyPurchase()
                    {
                        Id = this.PurchaseId,
                        Name = this.PurchaseId
                    };
                case PurchaseType.IAP:
                    // The IAP name keeps only the part of the id after its last dot. The id
                    // "a.b.pack1" gives "iap_purchase_pack1". Empty parts are dropped, so "a.b."
                    // gives "iap_purchase_b", and an id with no dot is kept whole.
                    return new ItemsIAPGamePurchase()
                    {
                        Id = this.PurchaseId,
                        Name = "iap_purchase_" + this.PurchaseId.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Last()
                    };
                default:
                    return new SuitcasePurchase()
                    {
                        Id = this.PurchaseId,
                        Name = this.PurchaseId
                    };
            }
        }

        /// <summary>
        /// The rule comes back with nothing set; none of the row's expressions feed into it.
        /// </summary>
        public ConversionRule CreateConversionRule()
        {
            return new ConversionRule();
        }

        #endregion
    }
}
