/*
 * Unity runs Start as a coroutine, adding SceneName additively after WaitTime seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAddLoader : MonoBehaviour {

    public string SceneName = "main_additive";
    public float WaitTime = 1f;

    // Use this for initialization
    IEnumerator Start () {

        yield return new WaitForSeconds(WaitTime);

        var loading = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive);
        loading.priority = 0;
        // Lets the scene activate once loading finishes.
        loading.allowSceneActivation = true;
    }
}
