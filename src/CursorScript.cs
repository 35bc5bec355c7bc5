/*
 * Runs the tutorial cursor: each click or Space press lowers the static tutorialCounter, which
 * TutorialScript also reads. The cursor pulses while waiting and shrinks away at zero, when the
 * character's walk speed is set and a timed return to the menu begins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CursorScript : MonoBehaviour {

	/// <summary>
	/// Static, so it survives scene loads; Start and OnLevelWasLoaded reset it to 4 presses.
	/// </summary>
	public static int tutorialCounter = 4;


	public float scalePulse;
	public float dampedPulse;
	public GameObject temmie;
	float dampVelocity = 1f;

	// Use this for initialization
	void Start () {

		scalePulse = 5f;
		tutorialCounter = 4;
	}

	void OnLevelWasLoaded () {

		scalePulse = 5f;

		tutorialCounter = 4;

	}

	// Update is called once per frame
	void Update () {

		if (tutorialCounter == 0) {
			// Shrinks 0.1 per frame, then pins at zero so the scale never goes negative.
			if (transform.localScale.x > 0) {
				transform.localScale = new Vector3 (transform.localScale.x - 0.1f, transform.localScale.y - 0.1f, transform.localScale.z - 0.1f);

			} else {
				transform.localScale = new Vector3 (0f, 0f, 0f);

			}
		}



		if (Input.GetMouseButtonDown (0) && tutorialCounter > 0 || Input.GetKeyDown(KeyCode.Space) && tutorialCounter > 0)
        {
			tutorialCounter -= 1;
			if (tutorialCounter == 0) {
				temmie.GetComponent<TemMoveScript> ().walkSpeed = 0.2f;

				StartCoroutine (BackToMenu ());
			}
        }


		if (Input.GetMouseButton (0) && tutorialCounter > 0 || Input.GetKey(KeyCode.Space) && tutorialCounter > 0)
		{
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		}
		else if (tutorialCounter > 0)
        {
			transform.localScale = new Vector3(dampedPulse, transform.localScale.y, transform.localScale.z);
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x, transform.localScale.x);

            // The target swings between 1 and about 1.33, e.g. Time.time 0.6 gives 1.2; SmoothDamp
            // eases toward it, and the result is applied on the next frame above.
            scalePulse = 1f + Mathf.PingPong(Time.time, 1f) / 3f;
            dampedPulse = Mathf.SmoothDamp(transform.localScale.x, scalePulse, ref dampVelocity, 1f);
          

        }
	


	}

	IEnumerator BackToMenu () {
		yield return new WaitForSeconds (2f);
		GameObject.Find ("GUI").GetComponent<GuiScript> ().BeginFade (1);
		// Waits for about half the fade: at speed 2, alpha goes from 0 to 1 in 0.5 seconds.
		yield return new WaitForSeconds (0.25f);
     	SceneManager.LoadScene("Menu");


	}

}
