using System;
using UnityEngine;
using UnityEngine.Assertions.Must;
using Random = UnityEngine.Random;

public class PlatformGeneratorScript : MonoBehaviour {

    //The stages that we may choose from
    public GameObject[] stages;

    //The width of each corresponding stage (so we know where to put the next one)
    //Dont forget to set all variables in editor
    public float[] width;

    //The point after which we spawn the next stage
    public Transform generationPoint;

    private float lastWidth;

    //The horizontal distance between the stages
    public float distance;

    private int rng;
    private int lastRNG;

    // Use this for initialization
    void Start () {
        // The first stage is assumed to be 11 units wide.
        lastWidth = 11;
	}
	
	// Update is called once per frame
	void Update () {
	
        // The generator steps ahead by the width of the last stage plus the gap each time the
        // generation point passes it. For example, 11 + distance 2 moves it 13 units.
        if (transform.position.x < generationPoint.position.x)
        {
            //Set the position to the last one and add the distance
			transform.position = new Vector3 (transform.position.x + lastWidth + distance, transform.position.y, transform.position.z);

            //Generate a new random number that differs from the last one, unless there is only one stage
            while (rng == lastRNG && stages.Length > 1)
            {
                rng = Random.Range(0, stages.Length);
            }
            for (int i = 0; i <= stages.Length - 1; i++)
            {
                if (i == rng)
                {
                    // width[i] must match stages[i]; the next step uses the width of the stage
                    // just placed.
                    lastWidth = width[i];
					Instantiate (stages [i], transform.position, Quaternion.identity);

                }
            }
			lastRNG = rng;

        }







    }
}
