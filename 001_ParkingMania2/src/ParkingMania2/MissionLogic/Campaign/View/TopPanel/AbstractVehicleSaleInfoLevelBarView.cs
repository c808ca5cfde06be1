/*
 * Base view for the vehicle level bar. The level and component labels are each shown as
 * "current/max" built from two cached fields, and every setter rewrites its label, so either half
 * can be set first. The progress fill and the upgrade badge are written directly, and the tooltip
 * tutorial target comes from the base view.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
	/// <summary>
	/// Vehicle level bar: the star level out of the maximum, the cards still needed, the upgraded
	/// component levels out of all of them as a fill, and a badge with the possible upgrades.
	/// </summary>
	public abstract class AbstractVehicleSaleInfoLevelBarView : AbstractView, IAbstractVehicleSaleInfoLevelBarView
	{
		[SerializeField]
		protected Text _levelLabel;

		[SerializeField]
		protected Text _remainCardsLabel;

		[SerializeField]
		protected Text _upgradeComponentLabel;

		[SerializeField]
		protected Image _levelProgressImage;

		[SerializeField]
		protected GameObject _upgradePossibleBadge;

		[SerializeField]
		protected Text _upgradePossibleCountLabel;

		/// <summary>
		/// Cached so each setter can rebuild its label with the other half: setting current 2 after
		/// max 5 shows "2/5".
		/// </summary>
		private int _currentLevel;
		private int _maxLevel;
		private int _currentUpgradeComponentCount;
		private int _maxUpgradeComponentCount;

		public ITooltipTutorialTarget GetVehicleLevelBarTooltipTutorialTarget()
		{
			return GetTooltipTutorialTarget();
		}

		public void SetCurrentLevel(int level)
		{
			_currentLevel = level;
			_levelLabel.text = string.Format("{0}/{1}", _currentLevel, _maxLevel);
		}

		public void SetMaxLevel(int level)
		{
			_maxLevel = level;
			_levelLabel.text = string.Format("{0}/{1}", _currentLevel, _maxLevel);
		}

		/// <summary>
		/// Virtual so a subclass can show the remaining cards differently.
		/// </summary>
		public virtual void SetRemainCardsToNextLevel(int count)
		{
			_remainCardsLabel.text = count.ToString();
		}

		public void SetCurrentUpgradeComponentCount(int count, bool immediate)
		{
			_currentUpgradeComponentCount = count;
			_upgradeComponentLabel.text = string.Format("{0}/{1}", _currentUpgradeComponentCount, _maxUpgradeComponentCount);
		}

		public void SetMaxUpgradeComponentCount(int count)
		{
			_maxUpgradeComponentCount = count;
			_upgradeComponentLabel.text = string.Format("{0}/{1}", _currentUpgradeComponentCount, _maxUpgradeComponentCount);
		}

		public void SetLevelProgress(float levelProgress, bool immediate)
		{
			// Image.fillAmount works in the range 0 to 1, so levelProgress is a fraction: 0.5
			// fills half the bar.
			_levelProgressImage.fillAmount = levelProgress;
		}

		public void SetUpgradePossibleUpgradeActive(bool active, ulong count)
		{
			// The count text is written even when the badge is hidden.
			_upgradePossibleBadge.SetActive(active);
			_upgradePossibleCountLabel.text = count.ToString();
		}
	}
}
