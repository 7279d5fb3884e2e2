using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene behind the loading screen: the scene comes in once the screen says
/// LOADING_COMPLETED. It runs on the Managers object, which lasts across the load.
/// </summary>
public static class SceneManagerWithLoading
{
    public static void Load(string scene)
    {
        Messenger.Broadcast("LOADING_STARTED", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger.Broadcast("SET_UP_LOADING_SCREEN", MessengerMode.DONT_REQUIRE_LISTENER);
        Managers.Instance.StartCoroutine(Loading(scene));
    }

    private static IEnumerator Loading(string scene)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(scene);
        operation.allowSceneActivation = false;
        bool completed = false;
        System.Action onCompleted = () => completed = true;
        Messenger.AddListener("LOADING_COMPLETED", onCompleted);
        while (!completed)
        {
            Messenger<float>.Broadcast("LOADING_PROGRESS", operation.progress, MessengerMode.DONT_REQUIRE_LISTENER);
            yield return null;
        }
        Messenger.RemoveListener("LOADING_COMPLETED", onCompleted);
        operation.allowSceneActivation = true;
    }
}
