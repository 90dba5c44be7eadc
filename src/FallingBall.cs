/*
 * Draggable ball meant to be dropped into a pipe. On drag end it looks under itself for a collider
 * named "truba"; if that collider has a PipeForBalls in state 0, the ball moves to the pipe's
 * start point, marks the pipe 1 for red or 2 for black, and gains a Rigidbody2D so it falls.
 * Otherwise it goes back to where the drag began. Landing on "Ground" removes its dragging and
 * physics and reports the pipe to the parent FallingBallsPuzzle.
 */
using UnityEngine;

public class FallingBall : MonoBehaviour {

    public string color;
    private Vector3 startPos;
    private Collider2D pipe;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDragStart() {
         startPos = transform.position;
    }

    void OnDragEnd() {
        Collider2D[] colliders = Physics2D.OverlapPointAll(transform.position);

        for(int i= 0; i < colliders.Length; i++) {
            if (colliders[i].name == "truba") {
                pipe = colliders[i];
                break;
            }
        }

        if (pipe != null && pipe.GetComponent<PipeForBalls>() != null && pipe.GetComponent<PipeForBalls>().state == 0) {
            transform.position = pipe.GetComponent<PipeForBalls>().startPos.position;
            // A ball of any other color still moves into the pipe but leaves its state at 0.
            if (color == "red") {
                pipe.GetComponent<PipeForBalls>().state =1;
            } else if (color == "black") {
                pipe.GetComponent<PipeForBalls>().state = 2;
            }
            if (GetComponent<Rigidbody2D>() == null) {
                gameObject.AddComponent<Rigidbody2D>();
            }
        } else {
            transform.position = startPos;
        }
    }

    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.name == "Ground") {
            Destroy(GetComponent<Drag>());
            Destroy(rigidbody2D);
            GetComponentInParent<FallingBallsPuzzle>().onBallFalled(pipe);
        }
    }
}
