/*
 * Turns mouse clicks into walking routes for the player character that can cross floors. A click
 * on a collider in touchMask calls MoveTo, which raises MoveStart, clears the speech bubble and
 * has buildPath fill a queue of waypoints: door and stair points for each floor crossed, then the
 * clicked point. gotoNextPoint hands one waypoint at a time to CharacterMovement with pathComplete
 * as the arrival callback. pathComplete checks height, interacts with the waypoint's surface and
 * then calls gotoNextPoint again, so the queue drains one step per arrival until MoveComplete
 * fires. Camera state switches input on and off through canMove.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CharacterController : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so the last controller to wake is the one other code reaches.
	/// </summary>
	public static CharacterController instance;

	public LayerMask interactiveMask;
	public LayerMask touchMask;
	public Transform groundCheck;
	public bool onStairs;
	public int currentFloor = 1;
	public bool canMove = true;
	public string activeObject;
	public GameObject bubble;
	public BubbleWindow messageBubble;

	public event System.Action MoveStart;
	public event System.Action MoveComplete;

	float originalHeight = 1.2f;
	/// <summary>
	/// Half of originalHeight plus the height of the AddHeightObject found at the last arrival,
	/// e.g. 0.6 with none, or 0.6 + 0.5 = 1.1 with a 0.5-high object.
	/// </summary>
	float height {
		get {
			float value = originalHeight/2;
			if(heightObject != null) {
				value += heightObject.height;
			}
			return value;
		}
	}

	CharacterMovement movement;
	AddHeightObject heightObject;

	void Awake() {
		instance = this;
		Application.targetFrameRate = 2000;
		movement = GetComponent<CharacterMovement>();
	}

	void Start () {
		// Floor colliders on the FloorTouch layer must be named with the floor number before an
		// "F". For example, "3F" sets currentFloor to 3; a name without "F" makes Substring throw.
		int maskLayer = 1 << LayerMask.NameToLayer("FloorTouch");
		Collider2D coll = Physics2D.OverlapCircle(transform.position, 0.2f, maskLayer);
		if(coll != null) {
			string name = coll.name;
			currentFloor = int.Parse(name.Substring(0, name.IndexOf("F")));
		}

		// A BubbleWindow must exist in the scene, or the next line throws.
		messageBubble = FindObjectOfType<BubbleWindow>();
		messageBubble.Target = this.transform;
	}

	/// <summary>
	/// Waypoints still to walk; currentWaypoint is the one being walked and is null when idle.
	/// </summary>
	Queue<Waypoint> path = new Queue<Waypoint>();
	Waypoint currentWaypoint;

	void Update() {
		if(!canMove) return;

		if(Input.GetMouseButtonDown(0) && TouchCollider.inFreePoint(Input.mousePosition)) {
			// A click is taken only when idle or when the current walk is a plain "Player" walk,
			// so a walk carrying another active object is not cut short.
			if(currentWaypoint == null || activeObject == "Player") {
				Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Collider2D collider = Physics2D.OverlapPoint(point);
				// Clicks are ignored while the character is on stairs.
				if(collider != null && isInMaskLayer(collider) && !onStairs) {
					MoveTo(point, collider.gameObject);
				}
			}
		}
	}

	void OnEnable () {
		Singleton <ZoomObjectContainer>.instance.OnObjectZoomed += objZoomed;
		Singleton <ZoomObjectContainer>.instance.OnObjectDestroyed += ZoomedObjDestroyed;
	}

	void ZoomedObjDestroyed (GameObject obj)
	{
	}

	void objZoomed (GameObject obj)
	{
		messageBubble.showTextNow(string.Empty, 0);
	}

	public bool isInMaskLayer(Collider2D collider) {
		// Turns the layer index into its bit, e.g. layer 9 gives 512, and tests that bit in
		// touchMask.
		int mask = 1 << collider.gameObject.layer;
		return (touchMask.value & mask) > 0;
	}

	public void buildPath(Vector3 point, GameObject surface, string activeObject) {
		path.Clear();
		this.activeObject = activeObject;
		int maskLayer = 1 << LayerMask.NameToLayer("FloorTouch");
		// With no floor collider within 0.1 of the point, the queue stays empty, and MoveTo's
		// gotoNextPoint goes straight to completion.
		Collider2D coll = Physics2D.OverlapCircle(point, 0.1f, maskLayer);
		if(coll == null) return;

		// A door on another floor is swapped for the floor collider, so the final waypoint does
		// not interact with that door.
		if(surface.GetComponent<Door>() != null && surface.GetComponent<Door>().floor != currentFloor) {
			surface = coll.gameObject;
		}

		// Only the first character is parsed, so floor numbers must be single digits, e.g. "2F"
		// gives 2.
		int floor = int.Parse("" + coll.name[0]);
		int deltaFloor = Mathf.Abs(floor - currentFloor);
		// dir is +1 going up and -1 going down; with deltaFloor 0 no doors are added.
		int dir = (int)Mathf.Sign(floor - currentFloor);

		if(deltaFloor > 0) {
			Door[] doorsWay = FindObjectsOfType<Door>();
			// Keeps doors facing dir that are on the current floor or beyond it in that direction,
			// and sorts them nearest first. One door is taken per floor crossed: from floor 1 to
			// floor 3, the first two doors in floor order are used.
			doorsWay = (from obj in doorsWay where obj.direction == dir && ((int)Mathf.Sign(obj.floor - currentFloor) == dir || obj.floor == currentFloor) select obj).ToArray();
			doorsWay = (dir > 0 ? from obj in doorsWay orderby obj.floor select obj : 
								from obj in doorsWay orderby obj.floor descending select obj).ToArray();
			
			for(int i = 0; i < doorsWay.Length && i < deltaFloor; i++) {
				// When the stair belongs to this door, the stair point (Player_Up) is walked
				// before the door; otherwise the door comes first, then the stair point
				// (Player_Down).
				if(doorsWay[i].stair != null && doorsWay[i].stair.door == doorsWay[i]) {
					path.Enqueue(new Waypoint(doorsWay[i].stair.point.position, doorsWay[i].floor, "Player_Up", doorsWay[i].stair.gameObject));
					path.Enqueue(new Waypoint(doorsWay[i].transform.position, doorsWay[i].floor, "Player", doorsWay[i].gameObject));
				} else {
					path.Enqueue(new Waypoint(doorsWay[i].transform.position, doorsWay[i].floor, "Player", doorsWay[i].gameObject));
					if(doorsWay[i].stair != null) {
						path.Enqueue(new Waypoint(doorsWay[i].stair.point.position, doorsWay[i].floor, "Player_Down", doorsWay[i].stair.gameObject));
					}
				}
			}
		}

		// The clicked point is always the last waypoint and carries the caller's activeObject.
		path.Enqueue(new Waypoint(point, floor, activeObject, surface));
	}

	public void MoveTo(Vector3 position, GameObject surface, string activeObject = "Player") {
		if(MoveStart != null) {
			MoveStart();
		}
		messageBubble.showTextNow(string.Empty, 0f);
		buildPath(position, surface, activeObject);
		gotoNextPoint();
	}

	void gotoNextPoint() {
		if(path.Count > 0) {
			Waypoint waypoint = path.Dequeue();
			currentWaypoint = waypoint;
			movement.moveTo(waypoint.point, pathComplete);
		} else {
			currentWaypoint = null;
			CameraZoomOnTouch zoom = Camera.main.GetComponent<CameraZoomOnTouch>();
			// At the end of the path, the camera is released to FREE only if no object is zoomed.
			if(zoom.state != CameraState.FREE && Singleton<ZoomObjectContainer>.instance.zoomedObject == null) {
				zoom.state = CameraState.FREE;
			}

			if(MoveComplete != null) {
				MoveComplete();
			}
		}
	}

	public void pathComplete(Vector3 dest) {
		// An arrival more than 1 unit off in x, as when a wall stops the walk, drops the rest of
		// the path without calling gotoNextPoint, so MoveComplete does not fire.
		if(Mathf.Abs(transform.position.x - dest.x) > 1.0f || currentWaypoint == null) {
			currentWaypoint = null;
			path.Clear();
			return;
		}

		float radius = 1f;
		// Rescans near groundCheck; if several AddHeightObjects overlap, the last one found wins.
		Collider2D[] colliders = Physics2D.OverlapCircleAll(groundCheck.position, radius, interactiveMask);
		heightObject = null;
		for(int i = 0; i < colliders.Length; i++) {
			if(colliders[i].GetComponent<AddHeightObject>() != null) { 
				heightObject = colliders[i].GetComponent<AddHeightObject>();
			}
		}

		var io = currentWaypoint.surface.GetComponent<InteractiveObject>();
		if(io != null) {
			// When the object's bottom is more than 0.6 above the feet, this branch runs. Without
			// a height object, height is also 0.6, so only the TooHight message can follow and
			// heightObject is never null below. For example, a bottom 1.0 up is too high alone but
			// is reachable from a 0.5-high object (1.1).
			if(!io.ignoreHeight && io.bottom.y - transform.position.y > originalHeight/2) {
				if(io.bottom.y - transform.position.y > height) {
					messageBubble.showTextNow(Localization.Get("TooHight"), 2f);
				} else {
					// Climbs onto the height object: it rises by the object's height, lines up on
					// its x and turns its collision on before interacting.
					transform.Translate(transform.up*heightObject.height);
					transform.SetPositionX(heightObject.transform.position.x);
					heightObject.EnableCollision();
					if(!io.InteractWith(currentWaypoint.activeObject)) {
						messageBubble.showTextNow(io.defaultMessage, 2f);
					}
				}
			} else if(!io.InteractWith(currentWaypoint.activeObject)) {
				messageBubble.showTextNow(io.defaultMessage, 2f);
			}
		}
		
		// The walk continues to the next waypoint even after a too-high message.
		gotoNextPoint();
	}

	public void OnCameraStateChanged(CameraState state) {
		if(state != CameraState.FREE) {
			canMove = false;
		} else {
			canMove = true;
		}
	}

	void OnCollisionExit2D(Collision2D col) {
		// Leaving a height object turns its collision back off, pairing with EnableCollision
		// above.
		if(col.gameObject.GetComponent<AddHeightObject>() != null) {
			col.gameObject.GetComponent<AddHeightObject>().DisableCollision();
		}
	}
}

/// <summary>
/// One step of a route: where to stop, which floor it is on, what to interact with, and the
/// active-object string sent to InteractWith on arrival.
/// </summary>
class Waypoint {
	public Vector3 point;
	public int floor;
	public string activeObject;
	public GameObject surface;

	public Waypoint(Vector3 point, int floor, string activeObject, GameObject surface) {
		this.point = point ;
		this.floor = floor;
		this.activeObject = activeObject;
		this.surface = surface;
	}
}
