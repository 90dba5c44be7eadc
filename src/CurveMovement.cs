/*
 * Moves target along points sampled by Utils.curve from the start, dest and controll transforms.
 * In edit mode, Update only resamples the points for preview. In play mode, play() resamples and
 * puts target on the first point; Update then steps it with MoveTowards, raising OnMove every
 * frame and OnMoveComplete after the last point.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CurveMovement : MonoBehaviour {
	[Range(0.05f, 1f)]
	public float smoothness = 0.2f;
	public float speed;
	public Transform target;

	public bool playInStart;

	public event Action <Vector3> OnMove;
	public event Action OnMoveComplete;

	public Transform dest;
	public Transform start;
	public Transform controll;

	public bool gizmos;

	public List<Vector3> points;
	private bool movementEnabled;

	/// <summary>
	/// Index of the point target is heading for.
	/// </summary>
	int waypoint;

	void Start () {
		if(playInStart && Application.isPlaying) {
			play();
		}
	}
	
	void Update () {
		if(!Application.isPlaying) {
			points = Utils.curve(start.position, dest.position, controll.position, smoothness);
		} else {
		if(!movementEnabled) return;

		target.position = Vector3.MoveTowards(target.position, points[waypoint], speed*Time.deltaTime);

		if(OnMove != null) {
			OnMove(target.position);
		}

		if(Utils.V3Equal(target.position, points[waypoint])) {
			// Moves to the next point only once V3Equal reports target has reached the current
			// one.
			if(waypoint + 1 < points.Count) {
				++waypoint;
			}
			else {
				Debug.Log("Move complete");
				movementEnabled = false;
				if(OnMoveComplete != null) {
					OnMoveComplete();
				}
			}
		}
		}

		// Runs in both modes, drawing the sampled path in green and the control lines in red.
		if(gizmos) {
			for(int i = 0; i < points.Count - 1; i++) {
				Debug.DrawLine(points[i], points[i+1], Color.green);
			}
			Debug.DrawLine(start.position, controll.position, Color.red);
			Debug.DrawLine(dest.position, controll.position, Color.red);
		}
	}

	public void play(Transform obj) {
		target = obj;
		play();
	}

	public void play() {
		if(target == null) {
			Debug.LogError("Target transform is null");
			return;
		}

		points = Utils.curve(start.position, dest.position, controll.position, smoothness);
		waypoint = 0;
		movementEnabled = true;
		// Puts target on the first sampled point so the move starts from the curve's beginning.
		target.position = points[waypoint];
	}
}
