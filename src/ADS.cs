using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads in both scenes, on the object that also holds the music AudioSource and the
/// ToastMessageScript: an interstitial every few clicks before a scene change, and the rewarded
/// video whose reward goes to the scene it is shown in.
/// </summary>
public class ADS : MonoBehaviour
{
    /// <summary>
    /// Clicks since the last interstitial; the screens add one per click.
    /// </summary>
    public static int countADS;

    [SerializeField]
    private int clicksForInterstitial = 10;
    [SerializeField]
    private string gameId = "1234567";

    private const string InterstitialPlacement = "video";
    private const string RewardedPlacement = "rewardedVideo";

    private void Start()
    {
        Advertisement.Initialize(gameId, false);
    }

    /// <summary>
    /// The scene is loaded whether or not an interstitial was shown.
    /// </summary>
    public void ShowInterstitialAndLoadScene(string scene)
    {
        if (countADS >= clicksForInterstitial && Advertisement.IsReady(InterstitialPlacement))
        {
            Advertisement.Show(InterstitialPlacement);
            AnalHelper.SendAdsEvent(AnalHelper.AdsType.INTERSTITIAL_UNITY);
            countADS = 0;
        }

        FindObjectOfType<LoadSceneAsinc>().LoadScene(scene);
    }

    public void ShowVideoAds()
    {
        if (Advertisement.IsReady(RewardedPlacement))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(RewardedPlacement, options);
        }
        else
        {
            GetComponent<ToastMessageScript>().showToastOnUiThread(Localizator.GetTextValue("connecting_no_load"));
        }
    }

    /// <summary>
    /// Only a finished video is rewarded: the run continues in the Running scene, the chosen hero
    /// or location opens on the start screen.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            RunningManager runningManager = FindObjectOfType<RunningManager>();
            if (runningManager != null)
            {
                AnalHelper.SendAdsEvent(AnalHelper.AdsType.REWARDED_UNITY, "CONTINUE_RUN", false);
                runningManager.ADSHandlerFinished();
            }
            else
            {
                FindObjectOfType<StartScreenManager>().OpenForADS_CallBack();
            }
        }
    }
}
