/*
 * Runs the shop screen. It animates the coin counter toward the saved "Coins" value, and every
 * frame it sets each item toggle from the coin balance and the owned flags in PlayerPrefs. A
 * toggle that is not affordable or is already owned is disabled and shown on. An affordable one is
 * enabled and reset to off, so the Buy methods, which require an enabled toggle that is on,
 * succeed only just after a click turns it on. Each purchase subtracts the price and sets the
 * item's flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//Moved everything to do with this guy from GuiScript
using UnityEngine.UI;

public class ShopGuiScript : MonoBehaviour {


    public Text CoinText;

    public Toggle glassesButton;
    public Toggle topHatButton;
    public Toggle collegButton;



    public int coinDisplay;


    // Use this for initialization
    void Start () {

        coinDisplay = PlayerPrefs.GetInt("Coins");
    }
	
	// Update is called once per frame
	void Update () {

        

        // Make sinking coin value for transition effect in shop
        int coinDifference = PlayerPrefs.GetInt("Coins") - coinDisplay;
        // Steps the display by 5 while it is at least 5 away, then by 1, e.g. a gap of 12 goes +5,
        // +5, +1, +1 over four frames.
        if (coinDifference >= 5)
        {
            coinDisplay += 5;
        }
        if (coinDifference <= -5)
        {
            coinDisplay -= 5;
        }
        if (coinDifference > 0 && coinDifference < 5)
        {
            coinDisplay += 1;
        }
        if (coinDifference < 0 && coinDifference > -5)
        {
            coinDisplay -= 1;
        }

        if (PlayerPrefs.GetInt("Coins") < 100 || PlayerPrefs.GetInt("DealWithItGlasses") == 1)
        {
            glassesButton.enabled = false;
            glassesButton.isOn = true;


        }

        else if (PlayerPrefs.GetInt("Coins") >= 100 || PlayerPrefs.GetInt("DealWithItGlasses") == 0)
        {
            glassesButton.enabled = true;
            glassesButton.isOn = false;

        }


        // The top hat also locks once Colleg is owned.
        if (PlayerPrefs.GetInt("Coins") < 200 || PlayerPrefs.GetInt("TopHat") == 1 || PlayerPrefs.GetInt("Colleg") == 1)
        {

            topHatButton.enabled = false;
            topHatButton.isOn = true;

        }

        else if (PlayerPrefs.GetInt("Coins") >= 200 || PlayerPrefs.GetInt("TopHat") == 0 || PlayerPrefs.GetInt("Colleg") == 0)
        {

            topHatButton.enabled = true;
            topHatButton.isOn = false;
        }



        if (PlayerPrefs.GetInt("Coins") < 1000 ||  PlayerPrefs.GetInt("Colleg") == 1)
        {

            collegButton.enabled = false;
            collegButton.isOn = true;

        }

        else if (PlayerPrefs.GetInt("Coins") >= 1000 || PlayerPrefs.GetInt("Colleg") == 0)
        {

            collegButton.enabled = true;
            collegButton.isOn = false;
        }


        CoinText.text = " " + coinDisplay;
    }



    /// <summary>
    /// The price is checked again at call time, so a balance that dropped since the last Update
    /// cannot go negative.
    /// </summary>
    public void BuyDealWithItGlasses()
    {
       
        if (glassesButton.enabled == true && PlayerPrefs.GetInt("Coins") >= 100 && glassesButton.isOn)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 100);
            PlayerPrefs.SetInt("DealWithItGlasses", 1);

        }
    }

    public void BuyTopHat()
    {

        if (topHatButton.enabled == true && PlayerPrefs.GetInt("Coins") >= 200 && topHatButton.isOn)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 200);
            PlayerPrefs.SetInt("TopHat", 1);

        }
    }

    public void BuyColleg()
    {

        if (collegButton.enabled == true && PlayerPrefs.GetInt("Coins") >= 1000 && collegButton.isOn)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 1000);
            PlayerPrefs.SetInt("Colleg", 1);

        }
    }


}
