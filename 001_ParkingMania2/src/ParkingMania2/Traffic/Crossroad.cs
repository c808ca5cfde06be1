/*
 * Cycles groups of traffic lights at one junction so that one group at a time goes green, then
 * yellow, then red before the next group in array order gets its turn. Update adds frame time to a
 * single timer only while AutoSwitching is on, and UpdatePath moves the current group on when its
 * phase time runs out. Reset runs on Awake and on status changes and turns every group red,
 * starting again from group 0.
 */
using UnityEngine;

namespace ParkingMania2.Traffic
{
    public class Crossroad : MonoBehaviour
    {
        /// <summary>
        /// One signal group: all of its lights are set together, and its first light is read as the
        /// state of the whole group.
        /// </summary>
        [System.Serializable]
        public class Path
        {
            public float GreenTime;
            public float YellowTime;
            public TrafficLight[] TrafficLights;
        }

        public Path[] Pathes;
        public bool AutoSwitching = true;

        private int _currentPathNum;
        /// <summary>
        /// Time spent in the current phase. A phase change subtracts the phase length instead of
        /// zeroing, so any overshoot carries into the next phase.
        /// </summary>
        private float _time;

        void Awake()
        {
            GameInfo.GameStatusChanged += GameInfoOnGameStatusChanged;
            Reset();
        }

        void OnDestroy()
        {
            GameInfo.GameStatusChanged -= GameInfoOnGameStatusChanged;
        }

        /// <summary>
        /// Also turns AutoSwitching back on, so a caller that switched it off loses that setting on
        /// every reset.
        /// </summary>
        public void Reset()
        {
            AutoSwitching = true;
            _currentPathNum = 0;
            _time = 0;
            for (int i = 0; i < Pathes.Length; i++)
            {
                SetPathTrafficLightsState(i, TrafficLight.TrafficLightState.Red);
            }
        }

        void Update()
        {
            if (AutoSwitching)
            {
                _time += Time.deltaTime;
                UpdatePath();
            }
        }

        private void UpdatePath()
        {
            // A path with no lights has no state to cycle through, so it passes its turn on.
            if (Pathes[_currentPathNum].TrafficLights.Length == 0)
            {
                _currentPathNum++;
                if (_currentPathNum >= Pathes.Length)
                {
                    _currentPathNum = 0;
                }
                return;
            }

            // A red group is the one whose turn has just come, so it turns green at once; after a
            // Reset this happens to group 0 on the first Update.
            if (GetPathTrafficLightsState(_currentPathNum) == TrafficLight.TrafficLightState.Red)
            {
                SetPathTrafficLightsState(_currentPathNum, TrafficLight.TrafficLightState.Green);
            }

            switch (GetPathTrafficLightsState(_currentPathNum))
            {
                case TrafficLight.TrafficLightState.Green:
                    if (_time > Pathes[_currentPathNum].GreenTime)
                    {
                        // Example: GreenTime 10 and _time 10.3 switch to yellow with 0.3 already
                        // counted toward YellowTime.
                        _time -= Pathes[_currentPathNum].GreenTime;
                        SetPathTrafficLightsState(_currentPathNum, TrafficLight.TrafficLightState.Yellow);
                    }
                    break;

                case TrafficLight.TrafficLightState.Yellow:
                    if (_time > Pathes[_currentPathNum].YellowTime)
                    {
                        _time -= Pathes[_currentPathNum].YellowTime;
                        SetPathTrafficLightsState(_currentPathNum, TrafficLight.TrafficLightState.Red);
                        _currentPathNum++;
                        if (_currentPathNum >= Pathes.Length)
                        {
                            _currentPathNum = 0;
                        }
                    }
                    break;

                case TrafficLight.TrafficLightState.Red:
                    SetPathTrafficLightsState(_currentPathNum, TrafficLight.TrafficLightState.Green);
                    break;
            }
        }

        /// <summary>
        /// A group with no lights reports Red.
        /// </summary>
        public TrafficLight.TrafficLightState GetPathTrafficLightsState(int pathNum)
        {

            if (Pathes[pathNum].TrafficLights.Length > 0)
            {
                return Pathes[pathNum].TrafficLights[0].State;
            }
            return TrafficLight.TrafficLightState.Red;

        }

        public void SetPathTrafficLightsState(int pathNum, TrafficLight.TrafficLightState state)
        {
            foreach (TrafficLight trafficLight in Pathes[pathNum].TrafficLights)
            {
                trafficLight.State = state;
            }
        }

        /// <summary>
        /// Any change to a status other than GamePause restarts the cycle, including the change
        /// that leaves a pause.
        /// </summary>
        private void GameInfoOnGameStatusChanged(GameStatus gameStatus, GameStatus prevStatus)
        {
            if(gameStatus!=GameStatus.GamePause)
                Reset();
        }
    }
}
