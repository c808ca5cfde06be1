using System;
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Missions.Generation
{
    /// <summary>
    /// Base class for management mission in slots
    /// </summary>
    [fsObject]
    public abstract class AbstractMissionSlot : AbstractEntity, IConfigurable, ILockable
    {
        public const string DistanceKey = "distance";
        public const string SessionTimeKey = "session_time";
        public const string MissionCompleteCountKey = "mission_complete_count";

        /// <summary>
        /// Cмещение по времени относительно игровых часов
        /// </summary>
        public float Offset;

        /// <summary>
        /// Текущая задержка
        /// </summary>
        public float Delay;

        /// <summary>
        /// Минимальная допустимая дистанция
        /// </summary>
        protected const float MIN_DISTANCE = 100.00f;

        /// <summary>
        /// Минимальная задержка
        /// </summary>
        [ConfigData]
        public float MinDelay;

        /// <summary>
        /// Максимальная задержка
        /// </summary>
        [ConfigData]
        public float MaxDelay;

        /// <summary>
        /// Список допустимых начальных парковок
        /// </summary>
        [ConfigData] public List<ParkingPlace> StartParkings;

        /// <summary>
        /// Список допустимых конечных парковок
        /// </summary>
        [ConfigData] public List<ParkingPlace> DestinationParkings;

        /// <summary>
        /// Время устаревания миссии в секундах
        /// </summary>
        [ConfigData] public float MissionExpireTime;

        /// <summary>
        /// Уровень при котором доступна миссия
        /// </summary>
        [ConfigData]
        public int RequiredPlayerLevel;

        /// <summary>
        /// Формула расчета занчения поощерения в деньгах
        /// </summary>
        [ConfigData]
        public string MoneyExpression;

        /// <summary>
        /// Формула расчета занчения поощерения в опыте
        /// </summary>
        [ConfigData]
        public string ExperienceExpression;

        /// <summary>
        /// Формула ограничения времени выполнения миссии
        /// </summary>
        [ConfigData]
        public string TimeLimitExpression;

        /// <summary>
        /// Идентификатор конфигурации чемоданчика
        /// </summary>
        [ConfigData]
        public int SuitcaseConfigurationId;

        /// <summary>
        /// Информация по слоту
        /// </summary>
        [ConfigData]
        public SlotInfo? SlotInfo { get; set; }

        /// <summary>
        /// Экземпляр текущей запущенной миссии
        /// </summary>
        public IMission Mission;

        /// <summary>
        /// Тип фриграйдной миссии
        /// </summary>
        public abstract FreerideMissionType FreerideMissionType { get; }

        /// <summary>
        /// Запрашиваемый вид транспорта для миссии.
        /// Для создания текущей миссии тип автомобиля запрашивается из существующего автомобиля игрока.
        /// А для показа миссии в комплекте поставщика, необходимо знать тип абстрактного автомобиля.
        /// </summary>
        public abstract VehicleKind VehicleKind { get; }

        /// <summary>
        /// Дистанции между парковками
        /// </summary>
        public static Dictionary<KeyValuePair<string, string>, float> ParkingDistances;

        /// <summary>
        /// 625 = 25*25, a 25-unit radius. It is for comparison with squared distances such as
        /// GetDistance(..., true).
        /// </summary>
        protected const float MinimalSqrDistanceToActiveParking = 625f;
        /// <summary>
        /// NaN until assigned. Any &lt;, &gt; or == against NaN is false, so an unset value shows
        /// only through float.IsNaN.
        /// </summary>
        public float LifeTime = float.NaN;
        protected ParserContext _parserContext = new ParserContext();
        /// <summary>
        /// GetParkingsWithMission always returns this same instance; adding to it would change
        /// every later result.
        /// </summary>
        private List<Vector3g> _emptyList = new List<Vector3g>();

        /// <summary>
        /// Получить экземпляр миссии
        /// Вызывается в слоте (колонке, в которой создаются миссии)
        /// </summary>
		/// <param name="suitcaseAward"></param>
		/// <param name="missionCompleteCount"> </param>
        public abstract IMission GenerateMission(Award.IAward suitcaseAward = null, int missionCompleteCount = 0);

        public abstract void ApplyConfig(IConfig config);

        /// <summary>
        /// Ids that match ignoring case give 0 without a lookup. Keys are ordered pairs, so A→B and
        /// B→A are separate entries. ParkingDistances must be assigned before the first call
        /// between different parkings.
        /// </summary>
        public static float GetDistance(ParkingPlace from, ParkingPlace to, bool returnSquared = false)
        {
            if (String.Equals(@from.Id, to.Id, StringComparison.InvariantCultureIgnoreCase))
            {
                return 0f;
            }
            var result = 0.0f;
            if (!ParkingDistances.TryGetValue(new KeyValuePair<string, string>(@from.Id, to.Id), out result))
            {
                // A missing pair falls back to straight-line distance and logs a warning.
                result = Vector3g.Distance(@from.Position, to.Position);
                TorralioLogger.Warn("No distance from: " + @from.Id + " to: " + to.Id + " result: " + result);
            }
            // Squaring happens after the lookup, so 30 becomes 900.
            return returnSquared ? result*result : result;
        }

        public void UpdateDelay()
        {
            // Uniform in [MinDelay, MaxDelay) because NextDouble is in [0,1). With 60 and 120 and
            // a draw of 0.25, the delay is 75.
            Delay = (float) (MinDelay + _random.NextDouble()*(MaxDelay - MinDelay));
        }

        protected List<Vector3g> GetParkingsWithMission()
        {
            return _emptyList;
        }

        protected virtual long GetMissionMoneyAward()
        {
            // Each call parses the expression again. The cast to long truncates toward zero, so
            // 12.9 becomes 12 and -12.9 becomes -12.
            return (long) ExpressionParser.ParseArithmetic(MoneyExpression, _parserContext).Evaluate();
        }

        protected virtual long GetMissionExperienceAward()
        {
            return (long) ExpressionParser.ParseArithmetic(ExperienceExpression, _parserContext).Evaluate();
        }

        protected virtual float GetMissionTimeLimit()
        {
            return ExpressionParser.ParseArithmetic(TimeLimitExpression, _parserContext).Evaluate();
        }

        public override void Register(IEntityContainer container)
        {
        }

        public override void Unregister(IEntityContainer container)
        {
        }

        public override bool Initialize()
        {
            return true;
        }

        public override bool Uninitialize()
        {
            return true;
        }

        public override bool IsInitialized
        {
            get { return true; }
        }

        public bool _isLocked = true;
        public bool IsLocked
        {
            get
            {
                // Locked while the flag is set or the cached level is below RequiredPlayerLevel;
                // Unlock clears only the flag.
                return _isLocked || _cachedPlayerLevel < RequiredPlayerLevel;
            }
        }

        /// <summary>
        /// Starts at 1 until updated, so any slot requiring level 2 or higher reads as locked.
        /// </summary>
        public long _cachedPlayerLevel = 1;
        public event EventHandler Unlocked;

        public bool Unlock()
        {
            // Returns false only when the slot is already unlocked.
            if (!IsLocked)
                return false;

            _isLocked = false;

            // With RequiredPlayerLevel 5 and a cached level of 3, Unlock clears the flag and
            // returns true. It raises no Unlocked, because the level still locks the slot.
            if (!IsLocked && Unlocked != null)
                Unlocked(this, EventArgs.Empty);

            return true;
        }

        /// <summary>
        /// One generator is shared by all slots. System.Random is not thread-safe, so concurrent
        /// calls can corrupt its state.
        /// </summary>
        public static Random _random = new Random();
    }
}
