/*
 * Draws a full-screen fade texture and handles scene changes behind it. alpha starts at 1 and
 * fadeDir at -1, so each scene opens dark and fades in. BeginFade(1) reverses the direction, and
 * the coroutines wait 0.25 seconds into that fade-out before loading Menu, Tutorial, Game or
 * TemShop. dead is set from TemInteractScript when the player dies.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuiScript : MonoBehaviour
{


	public bool dead;
    #region Variables
    public Texture2D FadeTexture;
    private float fadeSpeed = 2f;
    private int drawDepth = -1000;

    private float alpha = 1f;
    private int fadeDir = -1;
   
    
    #endregion

    //Initiate fade and return fadeSpeed for other functions that use coroutines
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeSpeed;
    }

    //At the start of each new level, the game will fade in
    void OnLevelWasLoaded()
    {
        BeginFade(-1);
    }

    
    void OnGUI()
    {
        // Alpha moves by fadeSpeed per second, e.g. 2 * 0.02 s = 0.04 per call, then clamps to the
        // range 0 to 1.
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        // A depth of -1000 puts this texture in front of OnGUI drawing that uses a higher depth.
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);

		
    }

    void Start()
    {
		
        BeginFade(-1);
    }

    

	void Update()
    {
		if (dead) {
		StartCoroutine (Die());
		}
    }


	IEnumerator Die () {
		// Gives the death animation 1.25 seconds before the fade-out starts.
		yield return new WaitForSeconds (1.25f);
		BeginFade (1);
		yield return new WaitForSeconds (0.25f);
		SceneManager.LoadScene ("Menu");

	}

	public void ClickTutorial () {
		StartCoroutine (LoadTutorial ());
	}


	IEnumerator LoadTutorial () {
		BeginFade (1);
		yield return new WaitForSeconds (0.25f);
		SceneManager.LoadScene ("Tutorial");
	}
	 
	public void BackToMenu () {
		StartCoroutine (LoadMenu ());
	}


	IEnumerator LoadMenu () {
		BeginFade (1);
		yield return new WaitForSeconds (0.25f);
		SceneManager.LoadScene ("Menu");
	}


	public void ClickStart () {
		StartCoroutine (LoadMain ());
	}

	IEnumerator LoadMain () {
		BeginFade (1);
		yield return new WaitForSeconds (0.25f);
		SceneManager.LoadScene ("Game");
	}

	public void ClickShop () {
		StartCoroutine (LoadShop ());
	}

	IEnumerator LoadShop () {
		BeginFade (1);
		yield return new WaitForSeconds (0.25f);
		SceneManager.LoadScene ("TemShop");
	}

   }
