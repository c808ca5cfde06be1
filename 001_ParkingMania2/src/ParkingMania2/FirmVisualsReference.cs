/*
 * Shows one Resources prefab as a child of this object: either a locked model or a model for the
 * current level. UpdateVisual picks the path and starts a coroutine that loads it asynchronously.
 * A flag makes overlapping loads run one after another.
 */
using UnityEngine;

namespace ParkingMania2
{
    public class FirmVisualsReference : MonoBehaviour
    {
        [SerializeField]
        private string _lockedModel;
        [SerializeField]
        private string[] _levelModels;

        private GameObject _visualInstance;

        public bool IsEmpty
        {
            get
            {
                // True if any path is missing: the locked path, the level array, an empty array,
                // or any blank entry.
                bool result = false;
                result |= string.IsNullOrEmpty(_lockedModel);
                
                result |= _levelModels == null;
                if (_levelModels == null)
                    return result;
                result |= _levelModels.Length == 0;
                for (int i = 0; i < _levelModels.Length; i++)
                {
                    result |= string.IsNullOrEmpty(_levelModels[i]);
                }

                return result;
            }
        }

        private void Awake()
        {
            UpdateVisual(true, 0);
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
            // Clearing the cached state makes the next UpdateVisual load again, and clearing
            // _loading keeps a stopped load from blocking later ones.
            _loading = false;
            _level = null;
            _locked = null;
            if (_visualInstance != null)
                Destroy(_visualInstance);
            StopAllCoroutines();
        }

        System.Collections.IEnumerator SetVisual(string visualPrefabPath)
        {
            // Waits for any load already in progress.
            while (_loading)
                yield return null;

            _loading = true;
            if (_visualInstance != null)
            {
                // The old model is removed before loading, so an empty path leaves no model.
                Destroy(_visualInstance);
            }

            if (string.IsNullOrEmpty(visualPrefabPath))
            {
                _loading = false;
                yield break;
            }

            ResourceRequest request = Resources.LoadAsync<GameObject>(visualPrefabPath);
            yield return request;
            _visualInstance = Instantiate((GameObject)request.asset);
            _visualInstance.transform.SetParent(transform, false);
            _loading = false;

            yield return null;
        }

        private bool _loading = false;

        private bool? _locked = null;
        private int? _level = null;

        public void UpdateVisual(bool locked, int level)
        {
            // Repeated calls with the same state do nothing.
            if (_locked == locked && _level == level)
                return;

            _locked = locked;
            _level = level;

            if (locked)
            {
                StartCoroutine(SetVisual(_lockedModel));
            }
            else
            {
                // With no level models, the current visual is kept.
                if (_levelModels != null && _levelModels.Length > 0)
                {
                    // Levels past the end use the last model and negative levels the first: with 3
                    // models, level 7 uses index 2.
                    int modelIndex = Mathf.Clamp(level, 0, _levelModels.Length - 1);
                    StartCoroutine(SetVisual(_levelModels[modelIndex]));
                }
            }
        }
    }
}
