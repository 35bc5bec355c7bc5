using UnityEngine;
using System.Collections;

public class TemMoveScript : MonoBehaviour {
    public float leftRayX; //left object's ray x
    public float rightRayX; //right object's ray x
    public float midRayX; //middle ray
    public float gravity; //speed of gravity
    private float moveDistance; //how far to move object
    private float collisionDistance; //the distance between the object and ground
    public LayerMask groundMask; //ground mask layer
    private bool normalGravity = true; //if not normal then do reversed gravity
    public float walkSpeed; //speed of moving
    private RaycastHit2D checkRayRight; //set var as raycast
    private RaycastHit2D checkRayLeft; //see above
    private RaycastHit2D checkRayMid; //see above
    private float rightDis; //set var as right distance
    private float midDis; //see above
    private float leftDis; //see above
    public bool gradualSpeedChange; //whether change for more gradual
    public float speedChangeValue; //velocity to change speed by
    private bool changeGravity; //if players have tapped yet
    public bool isDead; //if players are dead then they will stop when they die
    private float flipDistance;
    private AudioSource audio;
    public AudioClip jumpSound;
    public GameObject interactObj;

    void Start() {
        audio = GetComponent<AudioSource>(); //set the audio to audio sources
    }

    void Update () {
        transform.position = new Vector3 (transform.position.x + walkSpeed, transform.position.y, transform.position.z); //move the players forward

        //if player is not dead
        if (!isDead) {
            //change speed if gradual change is true
            if (gradualSpeedChange == true) {
                // Adds timeSinceLevelLoad * speedChangeValue / 10000 on every frame, so the
                // increase itself grows over time. At 20 s with speedChangeValue 5, each frame
                // adds 0.01.
                walkSpeed = walkSpeed + Time.timeSinceLevelLoad * speedChangeValue / 10000;
            }

            //if normal move down if not move up
            if (normalGravity == true) {
                // Uses the moveDistance found on the previous frame, so the first frame after a
                // flip still steps by the old value.
                transform.position = new Vector3 (transform.position.x, transform.position.y - moveDistance, transform.position.z);
            } else if (normalGravity == false) {
                transform.position = new Vector3 (transform.position.x, transform.position.y + moveDistance, transform.position.z);
            }

            //if normal then set ray position
            if (normalGravity == true) {
                checkRayRight = Physics2D.Raycast (new Vector2 (transform.position.x + rightRayX, transform.position.y - 0.5f), Vector2.down, 100, groundMask);
                Debug.DrawRay (new Vector3 (transform.position.x + rightRayX, transform.position.y - 0.5f, transform.position.z), Vector3.down, Color.green);
                checkRayLeft = Physics2D.Raycast (new Vector2 (transform.position.x + leftRayX, transform.position.y - 0.5f), Vector2.down, 100, groundMask);
                Debug.DrawRay (new Vector3 (transform.position.x + leftRayX, transform.position.y - 0.5f, transform.position.z), Vector3.down, Color.green);
                checkRayMid = Physics2D.Raycast (new Vector2 (transform.position.x + midRayX, transform.position.y - 0.5f), Vector2.down, 100, groundMask);
                Debug.DrawRay (new Vector3 (transform.position.x + midRayX, transform.position.y - 0.5f, transform.position.z), Vector3.down, Color.green);
            } else if (normalGravity == false) {
                checkRayRight = Physics2D.Raycast (new Vector2 (transform.position.x + rightRayX, transform.position.y + 0.5f), Vector2.up, 100, groundMask);
                Debug.DrawRay (new Vector3 (transform.position.x + rightRayX, transform.position.y + 0.5f, transform.position.z), Vector3.up, Color.green);
                checkRayLeft = Physics2D.Raycast (new Vector2 (transform.position.x + leftRayX, transform.position.y + 0.5f), Vector2.up, 100, groundMask);
                Debug.DrawRay (new Vector3 (transform.position.x + leftRayX, transform.position.y + 0.5f, transform.position.z), Vector3.up, Color.green);
                checkRayMid = Physics2D.Raycast (new Vector2 (transform.position.x + midRayX, transform.position.y + 0.5f), Vector2.up, 100, groundMask);
                Debug.DrawRay (new Vector3 (transform.position.x + midRayX, transform.position.y + 0.5f, transform.position.z), Vector3.up, Color.green);
            }

            //round the ray distance for better results
            rightDis = Mathf.Round (checkRayRight.distance * 2) / 2;
            leftDis = Mathf.Round (checkRayLeft.distance * 2) / 2;
            midDis = Mathf.Round (checkRayMid.distance * 2) / 2;

            //check which ray is shorter
            collisionDistance = Mathf.Min (leftDis, rightDis, midDis);

            //if normal move down with gravity
            if (moveDistance < collisionDistance) {
                moveDistance = Mathf.Min (gravity, collisionDistance);
            }  else {
                moveDistance = collisionDistance;
            }

            //if is able to change gravity then change gravity
            if (changeGravity == true && collisionDistance == 0) {
                StartCoroutine (Flip());
                changeGravity = false;
            }

            //if on space down or mouse down then activate change gravity
            if (Input.GetKeyDown (KeyCode.Space) || Input.GetMouseButtonDown (0)) {
                // Taps left of x = 0 are ignored.
                if (transform.position.x >= 0) {
                    changeGravity = true;
                }
            }
        }

        //if player is dead gradually slow down
        if (isDead) {
            // Decays 5% per frame, so after 20 frames about 36% of the speed is left.
            walkSpeed = walkSpeed * 0.95f;
        }
    }

    //flip the gravity
    IEnumerator Flip() {
        normalGravity = !normalGravity;
        audio.PlayOneShot (jumpSound);//play the jump sound
        // These waits let Update cast the rays in the new direction before collisionDistance is
        // read.
        yield return new WaitForEndOfFrame();//yield return avoiding bug
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // The sprite turns over once the runner is halfway to the new surface. If the distance is
        // 0, it turns over at once.
        flipDistance = collisionDistance / 2;
        while (flipDistance < collisionDistance) {
            yield return null;
        }
        // The x and z scale are forced to 1.
        transform.localScale = new Vector3 (1, transform.localScale.y * -1, 1);
    }
}
