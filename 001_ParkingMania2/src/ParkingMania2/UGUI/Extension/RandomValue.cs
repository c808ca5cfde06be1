using System;
using UnityEngine;

namespace ParkingMania2.UGUI.Extension
{
    #region random value

    [Serializable]
	public class FloatRandomValue : RandomValue<float> 
	{
		/// <summary>
		/// Unity's float Range includes both ends, so min 0 and max 1 can return exactly 1.
		/// </summary>
		protected override float GetRandomRangeValue (float minRangeValue, float maxRangeValue)
		{
            return UnityEngine.Random.Range(minRangeValue, maxRangeValue);
		}
	}

    [Serializable]
    public class IntRandomValue : RandomValue<int>
    {
        /// <summary>
        /// Unity's int Range excludes the max, so min 0 and max 3 returns 0, 1 or 2.
        /// </summary>
        protected override int GetRandomRangeValue(int minRangeValue, int maxRangeValue)
        {
            return UnityEngine.Random.Range(minRangeValue, maxRangeValue);
        }
    }
	
    public abstract class RandomValue<T> where T : struct
	{
        [SerializeField]
        private RandomValueType _randomValueType;

        [SerializeField]
        private T _minRangeValue;

        [SerializeField]
        private T _maxRangeValue;

        [SerializeField]
        private T _constantValue;

        public T Value
        {
            get
            {
                switch (_randomValueType)
                {
                    case RandomValueType.Constant: return _constantValue;
                    // A new number is drawn on every read, so two reads of Value can differ.
                    case RandomValueType.RandomRange: return GetRandomRangeValue(_minRangeValue, _maxRangeValue);
                    // An unknown type value yields default(T), such as 0.
                    default: return default(T);
                }
            }

        }
        
        protected abstract T GetRandomRangeValue(T minRangeValue, T maxRangeValue);
    }

    #endregion
}
