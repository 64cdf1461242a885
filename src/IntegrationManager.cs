/*
 * Passes ad and analytics requests to Unity Ads and Unity Analytics through one instance, which is
 * searched for until one is found. A rewarded video watched to the end adds 100 cash through the
 * menu's GameController; a skipped or failed one gives nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

/// <summary>
/// The game's hand-over to its ad and analytics services.
/// </summary>
public class IntegrationManager : MonoBehaviour
{
    private static IntegrationManager _instance;

    public static IntegrationManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<IntegrationManager>();
            }
            return _instance;
        }
    }
    public void UpdateAnalytics(string screen)
    {
        Analytics.CustomEvent(screen);
    }
    public void SettingsGamePanel()
    {
        Advertisement.Show();
    }
    public void ShowRewardedVideo()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = OnRewardedVideo });
    }
    void OnRewardedVideo(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            FindObjectOfType<GameController>().UpdateCash(100);
        }
    }
}
