/*
 * Central audio component that plays music tracks back to back, one-shot collision and named
 * sounds through a shared AudioSource, engine and tire-skid audio, and random ambient sounds
 * during play. Awake builds lookup maps from the inspector arrays and subscribes to settings
 * loading, game status changes and the game event queue, and OnDestroy unsubscribes. Settings
 * changes reach the SoundEnabled and MusicEnabled properties, which enable sources or start and
 * stop music. Zone-change events choose which ZoneSound set Update draws ambient sounds from, and
 * each sound type's chance is shaped by the in-game hour.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.Settings;
using UnityEngine;

namespace ParkingMania2.Engine
{
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// Awake copies each entry into MaterialCollisionSoundsMap; if two entries share a
        /// material, the later one wins.
        /// </summary>
        [System.Serializable]
        public class CollisionMaterialSound
        {
            public PhysicMaterial Material;
            public AudioClip[] Sounds;
        }

        /// <summary>
        /// Matched by exact ZoneName against the Zone of a ZoneChangedEvent.
        /// </summary>
        [System.Serializable]
        public class ZoneSound
        {
            public string ZoneName;
            public SoundTypeProbability[] Sounds;
        }

        [System.Serializable]
        public class SoundTypeProbability
        {
            public SoundTypeEnum Type;
            /// <summary>
            /// Per-zone weight that is multiplied into the per-frame ambient chance in Update.
            /// </summary>
            [Range(0, 1)]
            public float Probability = 1;
        }

        [System.Serializable]
        public class SoundType
        {
            public SoundTypeEnum Type;
            /// <summary>
            /// Times are hours on a 0 to 24 clock; the chance rises from MinActivityProbability at
            /// MinActivityTime to MaxActivityProbability at MaxActivityTime, then falls back over
            /// the rest of the day.
            /// </summary>
            [Range(0, 24)]
            public float MinActivityTime = 0;
            [Range(0, 1)]
            public float MinActivityProbability = 0;
            [Range(0, 24)]
            public float MaxActivityTime = 12;
            [Range(0, 1)]
            public float MaxActivityProbability = 1;
            [Range(0, 1)]
            public float VolumeMultiplier = 1;
            public AudioClip[] Sounds;

            /// <summary>
            /// Example with Min at 6h (0.2) and Max at 18h (1.0): at 12h, tdMin 6 is less than
            /// tdMax 18, giving Lerp(0.2, 1, 6/12) = 0.6; at 21h, tdMax is 3, giving Lerp(1, 0.2,
            /// 3/12) = 0.8.
            /// </summary>
            public float CurrentTimeProbability
            {
                get
                {
                    var ct = GameEngine.Instance.EnvironmentManager.CurrentGameTime;
                    var tdMinMax = GetTimeDelta(MinActivityTime, MaxActivityTime);
                    var tdMin = GetTimeDelta(MinActivityTime, ct);
                    var tdMax = GetTimeDelta(MaxActivityTime, ct);

                    if (tdMin < tdMax)
                        return Mathf.Lerp(MinActivityProbability, MaxActivityProbability, tdMin / tdMinMax);
                    return Mathf.Lerp(MaxActivityProbability, MinActivityProbability, tdMax / (24 - tdMinMax));
                }
            }

            /// <summary>
            /// Hours going forward from t1 to t2, wrapping at 24; for example (18, 12) gives 18 and
            /// (6, 12) gives 6.
            /// </summary>
            private float GetTimeDelta(float t1, float t2)
            {
                var d = t2 - t1;
                if (d < 0)
                    d += 24;
                return d;
            }
        }

        public enum SoundTypeEnum
        {
            None,
            Birds,
            Dogs,
            Traffic,
        }
			
        public AudioClip[] MusicTracks;
        public CollisionMaterialSound[] CollisionSounds;
        public AudioClip[] DefaultCollisionSounds;
        public AudioClip[] ManOuchSounds;
        public AudioClip[] Sounds;
        public ZoneSound[] ZoneSounds;
        public ZoneSound DefaultZoneSounds;
        public SoundType[] SoundTypes;
        public AudioSource MusicSource;
        public AudioSource EngineSource;
        public AudioSource AudioSource;
        public AudioSource SkidAudio;
        public AudioSource[] AmbientSources;
			
        /// <summary>
        /// Scales every ambient play chance computed in Update.
        /// </summary>
        public float SoundChanceMultiplier = 1;

        private Dictionary<PhysicMaterial, List<AudioClip>> MaterialCollisionSoundsMap = new Dictionary<PhysicMaterial, List<AudioClip>>();
        private Dictionary<string, AudioClip> SoundsMap = new Dictionary<string, AudioClip>();
        private Dictionary<string, ZoneSound> _zoneSoundsMap = new Dictionary<string, ZoneSound>();
        private bool _musicEnabled = true;
        private bool _soundEnabled = true;
        private float _defaultSkidAudioVolume = 1f;
        private ZoneSound _currentZoneSound;
        /// <summary>
        /// The last clip index played per material and for the default list (-1 meaning none yet),
        /// used to avoid playing the same clip twice in a row.
        /// </summary>
        private Dictionary<PhysicMaterial, int> _currentRandomCollisionSoundIndexMaterialMap = new Dictionary<PhysicMaterial, int>();
        private int _currentDefaultCollisionSoundIndex = -1;
        /// <summary>
        /// -1 until the first track is chosen, so the first pick is never shifted.
        /// </summary>
        private int _playingMusicIndex = -1;
        private bool _muteGameSound;
        /// <summary>
        /// Non-null while settings change handlers are attached; OnDestroy checks it before
        /// detaching them.
        /// </summary>
        private GameSettings _currentSettings;

        public float TimeBetweenSounds = 1;
        /// <summary>
        /// Per sound name, the earliest Time.realtimeSinceStartup at which PlayBufferedSound may
        /// play it again.
        /// </summary>
        private Dictionary<string, float> _nextPossibleTime = new Dictionary<string, float>();

        public bool MusicEnabled
        {
            get { return _musicEnabled; }
            set
            {
                if(_musicEnabled == value)
                    return;
                _musicEnabled = value;
                // Music is started or stopped here only in the main menu; elsewhere only the flag
                // changes, and GameInfoOnGameStatusChanged acts on it at the next status change.
                if (GameInfo.CurrentState.GameStatus == GameStatus.MainMenu)
                {
                    if (_musicEnabled)
                        PlayMusic();
                    else
                        StopMusic();
                }
            }
        }

        public bool SoundEnabled
        {
            get { return _soundEnabled; }
            set
            {
                // There is no same-value guard, so setting true again re-enables all sources and
                // may restart engine audio.
                EngineSource.enabled = value;
                AudioSource.enabled = value;
                SkidAudio.enabled = value;
                for(var i=0; i<AmbientSources.Length; i++)
                    AmbientSources[i].enabled = value;
                _soundEnabled = value;
                // Engine audio resumes only in game and only when an engine clip is already
                // assigned.
                if (_soundEnabled && GameInfo.IsInGame && EngineSource.clip != null)
                    EngineSource.Play();
            }
        }

        private void Awake()
        {
			// Seeds Unity's global Random from clock ticks, which affects every user of
			// UnityEngine.Random; the modulo keeps the value within int range.
			Random.InitState((int) (System.DateTime.Now.Ticks % int.MaxValue));
            foreach(var cms in CollisionSounds)
                MaterialCollisionSoundsMap[cms.Material] = new List<AudioClip>(cms.Sounds);
            foreach(var zs in ZoneSounds)
                _zoneSoundsMap[zs.ZoneName] = zs;
			// Null entries are skipped; clips are keyed by their name, so PlaySound needs the
			// clip's exact name, and with duplicate names the last one wins.
			var validSoundsClips = Sounds.Where(clip => clip != null);
            foreach(var s in validSoundsClips)
                SoundsMap[s.name] = s;

            _currentZoneSound = DefaultZoneSounds;

            PlayerManager.SettingsLoaded += PlayerManagerOnSettingsLoaded;
            GameInfo.GameStatusChanged += GameInfoOnGameStatusChanged;
            Events.GameEventSystem.Instance.EventQueue.GameEventAdded += OnGameEventAdded;
            // The inspector volume becomes the target that PlayTiresSkidSound fades back toward.
            _defaultSkidAudioVolume = SkidAudio.volume;
        }

        private void Start()
        {
            // Music starts here whatever the current game status is.
            PlayMusic();
        }

        private void OnDestroy()
        {
            Events.GameEventSystem.Instance.EventQueue.GameEventAdded -= OnGameEventAdded;
            if (_currentSettings != null)
            {
                PlayerManager.Settings.SoundEnabledChanged -= OnSoundEnabledChanged;
                PlayerManager.Settings.MusicEnabledChanged -= OnMusicEnabledChanged;
                _currentSettings = null;
            }
            GameInfo.GameStatusChanged -= GameInfoOnGameStatusChanged;
            PlayerManager.SettingsLoaded -= PlayerManagerOnSettingsLoaded;
        }

        private void Update()
        {
            if(!SoundEnabled)
                return;

            // The first idle ambient source is used; if every source is busy, no ambient sound can
            // start this frame.
            var availableAmbientSourceIndex = -1;
            for (var i = 0; i < AmbientSources.Length; i++)
            {
                if (AmbientSources[i].isPlaying) 
                    continue;

                availableAmbientSourceIndex = i;
                break;
            }

            // Ambient sounds start only in the Game status, never in pause or menus.
            if (availableAmbientSourceIndex < 0 || GameInfo.CurrentState.GameStatus != GameStatus.Game)
                return;

            // Zone entries are tried in order, and the first to win its roll plays and ends the
            // loop, so at most one ambient sound starts per frame.
            for (var i=0; i<_currentZoneSound.Sounds.Length; i++)
            {
                var soundTypeIndex = -1;
                int sourceIndex;
                // Linear search for the first SoundTypes entry with a matching type; zone entries
                // with no matching configuration are skipped.
                for (sourceIndex = 0; sourceIndex < SoundTypes.Length; sourceIndex++)
                {
                    if (SoundTypes[sourceIndex].Type == _currentZoneSound.Sounds[i].Type)
                    {
                        soundTypeIndex = sourceIndex;
                        break;
                    }
                }

                if (soundTypeIndex < 0)
                    continue;

                //The probability to play sound is equal to: 
                //soundTypeProbability(60%) * timeProbability(0-100% depending on time) * game managerMultiplier * timeInterval                
                var playProb = _currentZoneSound.Sounds[i].Probability * SoundTypes[soundTypeIndex].CurrentTimeProbability * SoundChanceMultiplier * Time.deltaTime;
                // Multiplying by deltaTime makes the chance a rate per second: probability 0.6,
                // time probability 0.5, multiplier 1 and deltaTime 0.02 give 0.006 per frame,
                // about 0.3 per second.
                if (playProb > Random.value)
                {
                    var clipIndex = Random.Range(0, SoundTypes[soundTypeIndex].Sounds.Length);
                    AmbientSources[availableAmbientSourceIndex].clip = SoundTypes[soundTypeIndex].Sounds[clipIndex];
                    // Random pitch of 0.9 to 1.1 and volume of 0.2 to 0.6 times the type's
                    // multiplier make repeated clips sound different.
                    AmbientSources[availableAmbientSourceIndex].pitch = Random.Range(0.9f, 1.1f);
                    AmbientSources[availableAmbientSourceIndex].volume = Random.Range(0.2f, 0.6f) * SoundTypes[soundTypeIndex].VolumeMultiplier;
                    AmbientSources[availableAmbientSourceIndex].Play();
                    break;
                }
            }
        }

        public bool MuteGameSound
        {
            get { return _muteGameSound; }
            set
            {
                if(_muteGameSound == value)
                    return;
                // Only ambient sources are muted; engine, skid and one-shot sounds stay audible.
                for (var i = 0; i < AmbientSources.Length; i++)
                    AmbientSources[i].mute = value;
                _muteGameSound = value;
            }
        }

        public float EnginePitch
        {
            get { return EngineSource.pitch; }
            set { EngineSource.pitch = value; }
        }

        public void PlayCollisionSound(PhysicMaterial physMaterial, float volume)
        {
            if(!SoundEnabled)
                return;

            List<AudioClip> sounds;
            // A null material, or one with no mapping, falls back to DefaultCollisionSounds.
            if (physMaterial != null && MaterialCollisionSoundsMap.TryGetValue(physMaterial, out sounds))
            {
                //get new random index
                var newRandomIndex = Random.Range(0, sounds.Count);
				//this solution was applied in order to play sound with different sound clips.
                //It checks array of clips and chooses new random one.
                if (physMaterial.name == "Metal") {
                    // A material named exactly "Metal" plays at one third of the requested volume.
                    volume *= 0.333f;
                }
                
								// If the roll repeats this material's previous index, the next
								// index is used instead; with 4 clips and a previous index of 3, a
								// roll of 3 plays clip 0, while a single clip always plays index
								// 0.
								_currentRandomCollisionSoundIndexMaterialMap[physMaterial] = _currentRandomCollisionSoundIndexMaterialMap.ContainsKey(physMaterial) && _currentRandomCollisionSoundIndexMaterialMap[physMaterial] == newRandomIndex
                    ? (_currentRandomCollisionSoundIndexMaterialMap[physMaterial] + 1) % sounds.Count
                    : newRandomIndex;
                AudioSource.PlayOneShot(sounds[_currentRandomCollisionSoundIndexMaterialMap[physMaterial]], volume);
            }
            else
            {
                var newRandomIndex = Random.Range(0, DefaultCollisionSounds.Length);
                
				// Same no-repeat rule for the default list, with -1 meaning nothing has been
				// played yet.
				_currentDefaultCollisionSoundIndex = _currentDefaultCollisionSoundIndex != -1 && _currentDefaultCollisionSoundIndex == newRandomIndex
                    ? (_currentDefaultCollisionSoundIndex + 1) % DefaultCollisionSounds.Length
                    : newRandomIndex;
                AudioSource.PlayOneShot(DefaultCollisionSounds[_currentDefaultCollisionSoundIndex], volume);
            }
        }

        public void PlayClickSound(float volume = 1f)
        {
            // Plays only if Sounds contains a clip named "Click".
            PlaySound("Click", volume);
        }

        public void PlaySound(string soundName, float volume = 1f)
        {
            if(!SoundEnabled)
                return;

            AudioClip clip;
            // An unknown name plays nothing and raises no error.
            if (SoundsMap.TryGetValue(soundName, out clip))
            {
                AudioSource.PlayOneShot(clip, volume);
            }
        }

        public void PlayBufferedSound(string soundName, float volume = 1f, float? timeAfter = null)
        {
            if(!SoundEnabled)
                return;

            // Example with TimeBetweenSounds at 1: a sound played at realtime 10.0 blocks further
            // requests for the same name until after 11.0.
            if (timeAfter == null)
                timeAfter = TimeBetweenSounds;
            
            AudioClip clip;
            if (SoundsMap.TryGetValue(soundName, out clip))
            {
                var nextPossibleTime = 0f;
                // A missing key leaves 0, so the first request for a name always plays.
                _nextPossibleTime.TryGetValue(soundName, out nextPossibleTime);
                if(nextPossibleTime < Time.realtimeSinceStartup)
                {
                    AudioSource.PlayOneShot(clip, volume);
                    _nextPossibleTime[soundName] = Time.realtimeSinceStartup + timeAfter.Value;
                }
            }
        }
			
        private void PlayMusic(float delay = 0f)
        {
            if (!MusicEnabled)
                return;

            var newRandomIndex = Random.Range(0, MusicTracks.Length);
            // Same no-repeat rule as collisions, so consecutive tracks differ when there is more
            // than one track.
            _playingMusicIndex = _playingMusicIndex != -1 && _playingMusicIndex == newRandomIndex
                ? (_playingMusicIndex + 1) % MusicTracks.Length
                : newRandomIndex;
            MusicSource.clip = MusicTracks[_playingMusicIndex];
            // Converts the delay in seconds into samples at the clip's own rate; a
            // 44100-sample-per-second clip with delay 5 gives 220500.
            MusicSource.Play((ulong) (MusicSource.clip.samples / MusicSource.clip.length * delay));
            // Schedules the next random track at clip length plus delay, so the chain goes on
            // until StopMusic stops coroutines.
            StartCoroutine(PlayNextTrack(MusicTracks[_playingMusicIndex].length + delay));
        }

        private void StopMusic()
        {
            MusicSource.clip = null;
            MusicSource.Stop();
            // Cancels the pending PlayNextTrack; it also stops any other coroutine running on this
            // component.
            StopAllCoroutines();
        }

        public void PlayTiresSkidSound()
        {
            if (!SkidAudio.isPlaying && SoundEnabled)
                SkidAudio.Play();

            // Each call closes 2% of the gap to the default volume; starting at 0 toward 1, the
            // volume goes 0.02, then 0.0396.
            SkidAudio.volume = Mathf.Lerp(SkidAudio.volume, _defaultSkidAudioVolume, 0.02f);
        }

        public void StopTiresSkidSound()
        {
            // Volume drops to 0 so the next skid fades in again, and Pause is used rather than
            // Stop.
            SkidAudio.volume = 0f;
            SkidAudio.Pause();
        }

        private IEnumerator PlayNextTrack(float delay)
        {
            yield return HelperFunctions.WaitForRealSeconds(delay);
            PlayMusic();
        }

        private void CheckZoneChangedEvent()
        {
            var eventSystem = Events.GameEventSystem.Instance;
            // Runs on every event added to the queue, whatever its type; a zone with no entry in
            // the map falls back to DefaultZoneSounds.
            var zoneChangedEvent = eventSystem.EventQueue.PopEvent<ZoneChangedEvent>();
            if (zoneChangedEvent == null) 
                return;
            ZoneSound zoneSounds;
            if (_zoneSoundsMap.TryGetValue(zoneChangedEvent.Zone, out zoneSounds))
            {
                _currentZoneSound = zoneSounds;
            }
            else
            {
                _currentZoneSound = DefaultZoneSounds;
            }
        }

        private void OnGameEventAdded(IGameEvent gameEvent)
        {
            CheckZoneChangedEvent();
        }

        private void PlayerManagerOnSettingsLoaded(GameSettings gameSettings, GameSettings oldSettings)
        {
            // New values are applied at once, then the handlers move from the old settings object
            // to the new one so only the current settings drive this component.
            OnSoundEnabledChanged(gameSettings.SoundEnabled);
            OnMusicEnabledChanged(gameSettings.MusicEnabled);
            if (oldSettings != null)
            {
                oldSettings.SoundEnabledChanged -= OnSoundEnabledChanged;
                oldSettings.MusicEnabledChanged -= OnMusicEnabledChanged;
            }
            _currentSettings = gameSettings;
            if (gameSettings != null)
            {
                gameSettings.SoundEnabledChanged += OnSoundEnabledChanged;
                gameSettings.MusicEnabledChanged += OnMusicEnabledChanged;
            }
        }

        private void GameInfoOnGameStatusChanged(GameStatus gameStatus, GameStatus prevStatus)
        {
            // Game and GamePause unmute ambient sound; any other status stops ambient playback and
            // mutes it.
            if (gameStatus == GameStatus.Game || gameStatus == GameStatus.GamePause)
                MuteGameSound = false;
            else
            {
                for (int i = 0; i < AmbientSources.Length; i++)
                    AmbientSources[i].Stop();
                MuteGameSound = true;
            }

            if (gameStatus == GameStatus.MainMenu)
                PlayMusic(prevStatus != default(GameStatus) && prevStatus != GameStatus.MainMenu ? 5 : 0);
            else
            {
                // Any non-menu status stops music and the pending next-track chain.
                StopMusic();
            }
        }

        private void OnSoundEnabledChanged(bool value)
        {
            SoundEnabled = value;
        }

        private void OnMusicEnabledChanged(bool value)
        {
            MusicEnabled = value;
        }
    }
}
