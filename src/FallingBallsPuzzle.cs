/*
 * Puzzle of dropping red and black balls into pipes. Each pipe's state is 0 when empty, 1 after a
 * red ball and 2 after a black ball, and the puzzle completes when the pipe states match
 * targetState by index. When a ball lands, onBallFalled spawns a new ball of the color recorded in
 * that pipe at the remembered start spot, so another ball can be dropped. The saved state is the
 * array of pipe states, which init rebuilds by placing balls at each filled pipe's end point.
 * restart destroys every FallingBall in the scene, spawns one fresh ball of each color and empties
 * all pipes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FallingBallsPuzzle : PuzzleBase {

	public Transform blackBall;

    public Transform RedBall;

    public Transform redPref;

    public Transform blackPref;

    public PipeForBalls[] pipes;

    public int[] targetState;

    /// <summary>
    /// These are the local start positions of the original balls, captured in Start and reused for
    /// every ball spawned later.
    /// </summary>
    private Vector3 RedBallPos;

    private Vector3 blackBallPos;

    private List<Transform> ballClones = new List<Transform>();

    public override bool IsComplete {

        get {
            // Only the first targetState.Length pipes are compared; with target {1, 2}, the first
            // pipe must hold red and the second black.
            for (int i = 0; i < targetState.Length; i++) {
                if (targetState[i] != pipes[i].state) {
                    return false;
                }
            }
            return true;
        }
    }

	// Use this for initialization
	void Start () {
        RedBallPos = RedBall.localPosition;
        blackBallPos = blackBall.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override void init(object data) {
        if (data == null) return;

        int[] states = (int[])data;
        for (int i = 0; i < states.Length; i++) {
            if (states[i] == 1) {
                // The clone is moved to the pipe's endPos converted from the pipe's local space
                // into world space, and its Drag component is destroyed.
                Transform clone = (Transform)Instantiate(redPref, pipes[i].endPos, Quaternion.identity);
                clone.parent = transform;
                clone.position = pipes[i].transform.TransformPoint(pipes[i].endPos);
                ballClones.Add(clone);
                pipes[i].state = states[i];
                Destroy(clone.GetComponent<Drag>());
            }
            if (states[i] == 2) {
                Transform clone = (Transform)Instantiate(blackPref, pipes[i].endPos, Quaternion.identity);
                clone.parent = transform;
                clone.position = pipes[i].transform.TransformPoint(pipes[i].endPos);
                ballClones.Add(clone);
                pipes[i].state = states[i];
                Destroy(clone.GetComponent<Drag>());
            }

        }
    }

    public override object getData() {
        int[] currentStates = new int[pipes.Length];
        for (int i = 0; i < pipes.Length; i++) {
            currentStates[i] = pipes[i].state;
        }

        return currentStates;
    }

    public void onBallFalled(Collider2D pipeCol) {
        PipeForBalls pipe = pipeCol.GetComponent<PipeForBalls>();
        // The color spawned follows the state recorded in the pipe, not the landed ball's own
        // color field, and a pipe still at 0 spawns nothing.
        if (pipe.state == 1) {
            Transform clone = (Transform)Instantiate(redPref, RedBallPos, Quaternion.identity);
            clone.parent = transform;
            clone.localPosition = RedBallPos;
            ballClones.Add(clone);
        } else if (pipe.state == 2) {
            Transform clone = (Transform)Instantiate(blackPref, blackBallPos, Quaternion.identity);
            clone.parent = transform;
            clone.localPosition = blackBallPos;
            ballClones.Add(clone);
        }
        checkComplete();
    }

    public void restart() {
        FallingBall[] fb = FindObjectsOfType<FallingBall>();
        if (fb != null) {
            for (int i= 0; i < fb.Length; i++) {
                Destroy(fb[i].gameObject);
            }
        }
       
        // The new balls come from the prefabs and are placed at the captured local start positions
        // under this object.
        Transform redclone = (Transform)Instantiate(redPref, RedBallPos, Quaternion.identity);
        redclone.parent = transform;
        redclone.localPosition = RedBallPos;

        Transform blackclone = (Transform)Instantiate(blackPref, blackBallPos, Quaternion.identity);
        blackclone.parent = transform;
        blackclone.localPosition = blackBallPos;

        for (int i = 0; i < pipes.Length; i++) {
            pipes[i].state = 0;
        }

        

    }
    

	
}
