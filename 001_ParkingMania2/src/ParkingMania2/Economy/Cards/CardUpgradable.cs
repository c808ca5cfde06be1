using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Config;

namespace ParkingMania2.Economy.Cards
{
	/// <summary>
	/// Level progress bought with cards. Levels[i] is the step from level i to level i + 1: its
	/// RequiredCards are the cards that step takes. CurrentLevelIndex runs from 0 (nothing
	/// reached) to MaxLevel (= Levels.Count). Cards collected count toward the next level; Upgrade
	/// uses up the cards of the step it takes. PotentialLevelIndex is the level the collected cards
	/// would allow.
	/// </summary>
	[fsObject]
	public class CardUpgradable<T> : ICardUpgradable<T> where T : IUpgradeLevel
	{
		public int _currentLevelIndex;
		public int _potentialLevelIndex;
		public int _cardsCollected;

		public CardUpgradable()
		{
			Levels = new List<T>();
		}

		[fsIgnore]
		public List<T> Levels { get; set; }

		public event Action<int> LevelChanged;
		public event Action<int, int> PotentialLevelChanged;
		public event Action<int> CardsCollectedChanged;

		public int CurrentLevelIndex
		{
			get { return _currentLevelIndex; }
			set
			{
				if (_currentLevelIndex != value)
				{
					_currentLevelIndex = value;
					UpdatePotentialLevelIndex();
					if (LevelChanged != null)
						LevelChanged(_currentLevelIndex);
				}
			}
		}

		public int MaxLevel
		{
			get { return Levels.Count; }
		}

		public bool IsMaxLevel
		{
			get { return CurrentLevelIndex >= MaxLevel; }
		}

		public int PotentialLevelIndex
		{
			get { return _potentialLevelIndex; }
			set
			{
				if (_potentialLevelIndex != value)
				{
					var oldLevelIndex = _potentialLevelIndex;
					_potentialLevelIndex = value;
					if (PotentialLevelChanged != null)
						PotentialLevelChanged(_potentialLevelIndex, oldLevelIndex);
				}
			}
		}

		public int CardsCollected
		{
			get { return _cardsCollected; }
		}

		/// <summary>
		/// The last level reached (Levels[CurrentLevelIndex - 1]); default before level 1.
		/// </summary>
		public T CurrentLevel
		{
			get { return GetLevel(CurrentLevelIndex - 1); }
		}

		/// <summary>
		/// The level before NextLevel, i.e. the level reached.
		/// </summary>
		public T PreviousLevel
		{
			get { return GetLevel(CurrentLevelIndex - 1); }
		}

		/// <summary>
		/// The step to take next; default at the max level.
		/// </summary>
		public T NextLevel
		{
			get { return GetLevel(CurrentLevelIndex); }
		}

		public T LastLevel
		{
			get { return GetLevel(Levels.Count - 1); }
		}

		public int RequiredToNextLevel
		{
			get { return IsMaxLevel ? 0 : NextLevel.RequiredCards; }
		}

		/// <summary>
		/// Cards collected since the last level was reached.
		/// </summary>
		public int CollectedAfterLastLevel
		{
			get { return _cardsCollected; }
		}

		public int CollectedToNextLevel
		{
			get { return Math.Min(CollectedAfterLastLevel, RequiredToNextLevel); }
		}

		public int RemainToNextLevel
		{
			get { return Math.Max(0, RequiredToNextLevel - CollectedAfterLastLevel); }
		}

		/// <summary>
		/// Cards still missing to reach the max level.
		/// </summary>
		public int CardsRemain
		{
			get { return Math.Max(0, Levels.Skip(CurrentLevelIndex).Sum(l => l.RequiredCards) - CollectedAfterLastLevel); }
		}

		public bool CanUpgrade
		{
			get { return !IsMaxLevel && CollectedAfterLastLevel >= RequiredToNextLevel; }
		}

		public void AddCards(int count)
		{
			_cardsCollected += count;
			UpdatePotentialLevelIndex();
			if (CardsCollectedChanged != null)
				CardsCollectedChanged(_cardsCollected);
		}

		/// <summary>
		/// Raises the level by one, using up the cards of that step (as many as there are);
		/// callers check CanUpgrade and pay the requirements first.
		/// </summary>
		public void Upgrade()
		{
			if (IsMaxLevel)
				return;

			_cardsCollected = Math.Max(0, _cardsCollected - RequiredToNextLevel);
			CurrentLevelIndex++;
		}

		/// <summary>
		/// Index of the first level that takes cards: the levels below it are reached for free.
		/// </summary>
		public int GetFirstLevelZeroFreeIndex()
		{
			int index = Levels.FindIndex(l => l.RequiredCards != 0);
			return index < 0 ? Levels.Count : index;
		}

		public int GetFirstRequiredCardToNextLevelZeroFree()
		{
			return GetFirstLevelZeroFreeIndex();
		}

		/// <summary>
		/// Called after new Levels are set: folds each level into the next and keeps the indices
		/// inside the new levels.
		/// </summary>
		public void ApplyConfig(IConfig config)
		{
			for (int i = 1; i < Levels.Count; i++)
			{
				Levels[i].Accumulate(Levels[i - 1]);
			}
			_currentLevelIndex = Math.Min(_currentLevelIndex, MaxLevel);
			UpdatePotentialLevelIndex();
		}

		private T GetLevel(int index)
		{
			return index >= 0 && index < Levels.Count ? Levels[index] : default(T);
		}

		private void UpdatePotentialLevelIndex()
		{
			int level = CurrentLevelIndex;
			int cards = CollectedAfterLastLevel;
			while (level < MaxLevel && cards >= Levels[level].RequiredCards)
			{
				cards -= Levels[level].RequiredCards;
				level++;
			}
			PotentialLevelIndex = level;
		}
	}
}
