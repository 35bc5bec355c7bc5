using UnityEngine;

public class StageScript : MonoBehaviour {

	public GameObject deleter;

	// Use this for initialization
	void Start () {
		// Every stage needs an object named "Deleterx" in the scene; without it, Update throws.
		deleter = GameObject.Find ("Deleterx"); 

	}
	
	// Update is called once per frame
	void Update () {

		// A stage is removed once it scrolls left of the deleter.
		if (transform.position.x <= deleter.transform.position.x)  {
			Destroy (gameObject);
		}

	
	}
}
