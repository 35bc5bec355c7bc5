using UnityEngine;

public class TutorialScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// The tutorial object slides right at 0.15 per frame until it reaches x = 0. After the
		// last tap it keeps moving with no limit.
		if (CursorScript.tutorialCounter > 0) {
			if (transform.position.x < 0f) {
				transform.position = new Vector3 (transform.position.x + 0.15f, transform.position.y, transform.position.z);
			}
		}

		if (CursorScript.tutorialCounter == 0) {

			transform.position = new Vector3 (transform.position.x + 0.15f, transform.position.y, transform.position.z);

		}
	}
}
