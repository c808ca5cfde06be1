/*
 * HUD money bar for jobs. It adds a luxury bonus and money progress, both with an immediate flag,
 * plus spent and required money.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IPlayerHudJobMoneyBarView : IPlayerHudMoneyBarView, IAbstractPlayerHudItemBarView, IItemContainerBarView, IView
		{
				void SetBonusForLuxury(long bonusForLuxury, bool immediate);

				void SetMoneyProgress(float moneyProgress, bool immediate);

				void SetSpentMoney(long quantity);

				void SetRequiredMoney(long quantity);
		}
}
