/*
 * Sends first-time players to the tutorial and starts the game on a key press.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MenuGuiScript : MonoBehaviour {



	// Use this for initialization
	void Start () {
		// A missing key reads as 0, so only the first launch goes to Tutorial.
		if (PlayerPrefs.GetInt ("DidTutorial") == 0) {
			PlayerPrefs.SetInt ("DidTutorial", 1);
			SceneManager.LoadScene ("Tutorial");

		}
	}
	
	// Update is called once per frame
	void Update () {

		// && binds first: Return counts only in Menu, while Space counts anywhere.
		if (SceneManager.GetActiveScene ().name == "Menu" && Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.Space)) {

			StartCoroutine (StartGame ());

		}
	
	}

	IEnumerator StartGame () {
		GameObject.Find ("GUI").GetComponent<GuiScript> ().BeginFade (1);
		yield return new WaitForSeconds (0.25f);
		SceneManager.LoadScene ("Game");
	}

}
