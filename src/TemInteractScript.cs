/*
 * Handles the player character's score, pickups and death. Start shows the accessories owned in
 * PlayerPrefs. FixedUpdate updates the score and coin text, counts down inviFrames and checks
 * whether the character is being squeezed between ground. Collisions with spikes or coins are
 * handled in OnTriggerEnter2D. Die, guarded by inviFrames, starts the death sequence and marks
 * TemMoveScript and GuiScript as dead, which leads to the return to the menu; it may also grant an
 * ad credit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TemInteractScript : MonoBehaviour {

  
	public GameObject topHatObj;
	public GameObject glassesObj;
	public GameObject collegObj;



	public bool isDead;
	public GameObject temMoveObj;

	Rigidbody2D rb2d;
	public GameObject mover;

	public Text coinText;
	public GameObject guiObject;
	public Text scoreText;


	AudioSource audio;
	public AudioClip deadSound;
	public AudioClip coinSound;
	public AudioSource BGMSource;
	public float inviFrames;



    public LayerMask groundMask;

    RaycastHit2D checkRayUp;
    RaycastHit2D checkRayDown;
    float checkDistance;



	public float time;
	public int adMax;




	Animator anim;


	// Use this for initialization
	void Start () {

		anim = GetComponent<Animator> ();
		rb2d = GetComponent<Rigidbody2D> ();
		audio = GetComponent<AudioSource> ();
		rb2d.isKinematic = true;



		if (PlayerPrefs.GetInt ("DealWithItGlasses") == 0) {
			glassesObj.SetActive (false);
		} else {
			glassesObj.SetActive (true);
		}

		// The top hat is hidden while Colleg is owned, so only one of the two shows.
		if (PlayerPrefs.GetInt ("TopHat") == 0 || PlayerPrefs.GetInt ("Colleg") == 1) {
			topHatObj.SetActive (false);
		} else {
			topHatObj.SetActive (true);
		}

		if (PlayerPrefs.GetInt ("Colleg") == 0) {
			collegObj.SetActive (false);
		} else {
			collegObj.SetActive (true);
		}

	



	}

	void FixedUpdate() {

        //Score
        if (!isDead && scoreText != null) {
            scoreText.text = "" + Mathf.Floor(Time.timeSinceLevelLoad);
		}

		time = Time.timeSinceLevelLoad;


        //Stuck on the ceiling/floor/block above
        checkRayDown = Physics2D.Raycast(new Vector2(mover.GetComponent<TemMoveScript>().transform.position.x + 0.25f, mover.GetComponent<TemMoveScript>().transform.position.y - 0.3f), Vector2.right, 100, groundMask);
        Debug.DrawRay(new Vector2(mover.GetComponent<TemMoveScript>().transform.position.x + 0.25f, mover.GetComponent<TemMoveScript>().transform.position.y - 0.3f), Vector2.right, Color.red);
        // Two rays to the right, 0.3 above and below the mover's position, detect a gap closing in
        // front of it.
        checkRayUp = Physics2D.Raycast(new Vector2(mover.GetComponent<TemMoveScript>().transform.position.x + 0.25f, mover.GetComponent<TemMoveScript>().transform.position.y + 0.3f), Vector2.right, 100, groundMask);
        Debug.DrawRay(new Vector2(mover.GetComponent<TemMoveScript>().transform.position.x + 0.25f, mover.GetComponent<TemMoveScript>().transform.position.y + 0.3f), Vector2.right, Color.red);

        // A ray that misses reports distance 0, which is why both colliders must be non-null
        // before the 0.5 threshold counts.
        checkDistance = Mathf.Min(checkRayUp.distance, checkRayDown.distance);
        if (checkDistance < 0.5f && checkRayUp.collider != null && checkRayDown.collider != null && !isDead)
        {
            Die();
        }
		// Counted in physics steps, not seconds.
		if (inviFrames > 0) {
			inviFrames -= 1;
		}

        //On death
        if (isDead)
        {
            mover.GetComponent<TemMoveScript>().isDead = true;
            // Spins the body 10 degrees per physics step after death.
            rb2d.rotation += -10f;
        }




        //Coin text not in menu
        if (coinText != null) {
            coinText.text = " " + PlayerPrefs.GetInt("Coins");
		}


	}

	void OnTriggerEnter2D (Collider2D other) {

		if (other.gameObject.CompareTag ("Spike")  && !isDead) {
			Die ();
		}

		if (other.gameObject.CompareTag ("Coin") && !isDead) {
			audio.PlayOneShot (coinSound, 1f);
			other.gameObject.SetActive (false);
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1);
		}

	}

	void Die () {

		// While inviFrames is above zero, hits are ignored.
		if (inviFrames == 0) {

			anim.SetBool ("Dead", true);
			transform.localScale = new Vector3 (-1f * transform.localScale.x, transform.localScale.y, transform.localScale.z);
			// Making the accessory bodies dynamic lets physics move them.
			topHatObj.GetComponent<Rigidbody2D> ().isKinematic = false;
			glassesObj.GetComponent<Rigidbody2D> ().isKinematic = false;
			collegObj.GetComponent<Rigidbody2D> ().isKinematic = false;
			// Only runs of at least 5 seconds earn an ad credit, up to adMax saved credits.
			if (Time.timeSinceLevelLoad >= 5f && PlayerPrefs.GetInt ("AdsReady") < adMax) {
				PlayerPrefs.SetInt ("AdsReady", PlayerPrefs.GetInt ("AdsReady") + 1);
			}
			BGMSource.Stop ();
			audio.PlayOneShot (deadSound, 1f);
			isDead = true;
			guiObject.GetComponent<GuiScript> ().dead = true;
			rb2d.isKinematic = false;
			// Below y = 0 the body gets an upward velocity of 15 before gravity takes over.
			if (mover.GetComponent<TemMoveScript> ().transform.position.y < 0) {
				rb2d.velocity = new Vector2 (rb2d.velocity.x, 15);
			}

			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins"));
			
		}
	}
}
