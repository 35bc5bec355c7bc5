/*
 * Shows a rewarded video ad on request and pays coins when it finishes. Update shows or hides the
 * button based on both ad readiness and the saved "AdsReady" count, which TemInteractScript.Die
 * can raise after a run. ShowAd spends one of those credits, and HandleShowResult adds coinReward
 * to the saved "Coins" only for a finished ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdScript : MonoBehaviour {


	public int coinReward;

    bool adReady;
	public Button adButton;

	void Update () {

        if (Advertisement.IsReady("rewardedVideoZone") && PlayerPrefs.GetInt("AdsReady") > 0)
        {
        	adButton.gameObject.SetActive(true);

        }

		if (!Advertisement.IsReady("rewardedVideoZone") || PlayerPrefs.GetInt("AdsReady") == 0)
        {
            adButton.gameObject.SetActive(false);

        }





	}



	public void ShowAd()
    {

        // Check if UnityAds ready before calling Show method:
        if (Advertisement.IsReady("rewardedVideoZone") && PlayerPrefs.GetInt("AdsReady") > 0)
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideoZone", options);
            // The credit is taken when the ad starts, not when it finishes, so a skipped or failed
            // ad still uses one up.
            PlayerPrefs.SetInt("AdsReady", PlayerPrefs.GetInt("AdsReady") - 1);
        }
    }


    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
				PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + coinReward);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
