// Stand-in for the ad service: no ad network is reached; each ad shown is printed, and the
// rewarded video is always there and counts as watched to its end.
using System.Collections;
using UnityEngine;

public class ManagerAds : MonoBehaviour, IManager
{
    public bool AvailalbleRewardedVideo
    {
        get { return true; }
    }

    public void Initialize()
    {
    }

    public void ShowAdvertisement(float delay)
    {
        StartCoroutine(ShowAfter(delay));
    }

    private IEnumerator ShowAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        Show("interstitial");
    }

    public void showInterstitial()
    {
        Show("interstitial");
    }

    public void showSkippableVideo()
    {
        Show("skippable video");
    }

    public void showNonSkipableVideo()
    {
        Show("non-skippable video");
    }

    public void ShowRewardedVideo()
    {
        Show("rewarded video");
        Messenger.Broadcast("REWARDED_VIDEO_SHOWN", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void Show(string ad)
    {
        System.Console.WriteLine("[ad] " + ad);
    }
}
