/*
 * On start, loads the scene named in SceneName asynchronously in the default single mode, which
 * replaces the open scenes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace ParkingMania2
{
    public class SceneLoader : MonoBehaviour
    {
        public string SceneName = "UI_Manager";
        IEnumerator Start()
        {
            yield return SceneManager.LoadSceneAsync(SceneName);
        }
    }
}
