/*
 * Sends one custom analytics event named gameOver, filled with this run's figures read from the
 * player movement component through the GameManager singleton; Start and Update do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Franticlytics : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SendData()
    {
        // deaths is always 1, so summing it over events counts game overs; this must run before
        // LoadLevel zeroes the per-run counters.
        Analytics.CustomEvent("gameOver", new Dictionary<string, object>
        {
            { "score", GameManager.instance.playerMovement.score },
            { "deaths", 1 },
            { "seedsFired", GameManager.instance.playerMovement.shotsFired },
            { "seedsCollected", GameManager.instance.playerMovement.seedsCollected },
            { "birdsKilled", GameManager.instance.playerMovement.birdsKilledPerSession },
            { "secondWindHeight", GameManager.instance.playerMovement.secondWindHeight },
            { "killedBy", GameManager.instance.playerMovement.killedBy },
            { "secondWindAds", GameManager.instance.playerMovement.secondWindAdsViewed },
            { "gameOverAds", GameManager.instance.playerMovement.gameOverAdsViewed }
        });
    }
}
