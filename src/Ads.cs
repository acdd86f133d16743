/*
 * Plays a rewarded video ad and, only when it is watched to the end, grants seeds through the
 * GameManager singleton, shows a reward panel and tells the player component. ShowRewardedAd
 * starts playback, and the Advertisement callback passes the outcome to HandleShowResult; skipped
 * or failed views only log. SecondWindAd and GameOverAd just add one to view counters on the
 * player's movement component.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Ads : MonoBehaviour
{
    public ViewAdDisplay adButton;
    public GameObject rewardPanel;
    public PlayerMovement player;

    public float startTime;
    private float endTime;

    private int seedsToReward;

    public Text rewardAmount;

    // Start is called before the first frame update
    void Start()
    {
        rewardPanel.SetActive(false);
    }

    public void SecondWindAd()
    {
        GameManager.instance.playerMovement.secondWindAdsViewed++;
    }

    public void GameOverAd()
    {
        GameManager.instance.playerMovement.gameOverAdsViewed++;
    }

    public void ShowRewardedAd()
    {
        startTime = Time.time;

        // When the placement is not ready, nothing is shown and HandleShowResult never runs, so
        // the call has no effect beyond recording startTime.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                endTime = Time.time;

                // The reward is fixed: a seed score of 5 becomes 25, and the panel reads x20.
                seedsToReward = 20;

                Debug.Log("reward: " + seedsToReward);
                GameManager.instance.seedScore += seedsToReward;
                GameManager.instance.UpdateSeedScore();
                rewardAmount.text = "x" + seedsToReward;
                rewardPanel.SetActive(true);
                adButton.HideAdButton();
                player.Ad();

                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void HideRewardPanel()
    {
        rewardPanel.SetActive(false);
    }
}
