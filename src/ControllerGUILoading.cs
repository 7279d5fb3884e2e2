/*
 * Shows the loading screen and eases its progress bar toward the progress reported through
 * LOADING_PROGRESS.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerGUILoading : MonoBehaviour
{
    [SerializeField]
    private GameObject
        screenLoading;

    [SerializeField]
    private Image
        imageLoadingProgress;

    /// <summary>
    /// Set only in Awake, so the ad fires at most once for each lifetime of this object, not once
    /// for each loading screen.
    /// </summary>
    bool adShown;
    bool loadingCompleted;

    float loadingProgress;
    public float minProgressAtStart = 0.15f;
    public float speedProgress = 5f;

    void Awake()
    {
        Subscribe();

        adShown = false;
    }

    void OnDestroy()
    {
        Unsubscribe();
    }

    void Subscribe()
    {
        Messenger.AddListener("SET_UP_LOADING_SCREEN", OnSetUpLoadingScreen);
        Messenger<float>.AddListener("LOADING_PROGRESS", OnLoadingProgress);
    }

    void Unsubscribe()
    {
        Messenger.RemoveListener("SET_UP_LOADING_SCREEN", OnSetUpLoadingScreen);
        Messenger<float>.RemoveListener("LOADING_PROGRESS", OnLoadingProgress);
    }

    void OnSetUpLoadingScreen()
    {
        screenLoading.SetActive(true);
        imageLoadingProgress.fillAmount = 0.0f;
        loadingCompleted = false;
    }

    void Update()
    {
        if (loadingProgress < minProgressAtStart)
        {
            loadingProgress = minProgressAtStart;
        }
        // Closes a share of the remaining gap each frame. At 60 fps with speed 5, that is about 8%
        // of the gap per frame. The factor is capped at 1 so a long frame cannot overshoot.
        imageLoadingProgress.fillAmount = Mathf.Lerp(imageLoadingProgress.fillAmount, loadingProgress, Mathf.Min(Time.deltaTime * speedProgress, 1f));

        if (!adShown && imageLoadingProgress.fillAmount > 0.5f)
        {
            adShown = true;
            Managers.Instance.Ads.ShowAdvertisement(0f);
        }

        // Once the fill passes 0.97 it snaps to full, and LOADING_COMPLETED is broadcast once for
        // each loading screen set up.
        if (!loadingCompleted && imageLoadingProgress.fillAmount > 0.97f)
        {
            loadingCompleted = true;
            imageLoadingProgress.fillAmount = 1.0f;
            Messenger.Broadcast("LOADING_COMPLETED", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    void OnLoadingProgress(float fillPercentage)
    {
        // Reported progress is scaled so 0.9 fills the bar. For example, 0.45 maps to 0.5.
        loadingProgress = fillPercentage / 0.9f;
    }
}
