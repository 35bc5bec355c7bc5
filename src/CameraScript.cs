using UnityEngine;

public class CameraScript : MonoBehaviour {

	public GameObject temmie;
		

	public float safeFrameTop;
	public float safeFrameBottom;

	public Camera cam;
	public float yTarget;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		

		// The camera stays put until the character passes x = 1, then follows 6 units ahead of it.
		if (temmie.transform.position.x > 1f) {
			transform.position = new Vector3(temmie.transform.position.x + 6f, transform.position.y, transform.position.z);
		}


	}
}
