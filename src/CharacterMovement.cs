/*
 * Walks the character sideways toward a point given to moveTo, setting the Rigidbody2D x velocity
 * every frame, flipping the sprite and feeding the animator's Speed. When x is within 0.1 of the
 * target or a wall is hit, it stops and calls the stored callback. Horizontal travel is added to
 * totalDistance every frame and submitted every 10 seconds by a coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

public class CharacterMovement : MonoBehaviour {
	public float maxSpeed = 10f;

	private Animator anim;
	private Vector3 dest;
	private bool moving;
	private Action<Vector3> completeAction;
	private bool hasCollision;
	private int lastDir;
	private float lastFrameX;

	void Awake() {
		interval.check();
		anim = transform.GetChild(0).GetComponent<Animator>();
		anim.SetBool("Ground", true);
	}

	void Start () {
		// A config value replaces the inspector speed, with 5 as the fallback.
		maxSpeed = Singleton<GameConfig>.instance.Get<float>("playerMaxSpeed", 5f);
		lastFrameX = transform.position.x;
		totalDistance = UserData.instance.totalRunDistance;
		StartCoroutine("submitDistance", 10f);
	}

	/// <summary>
	/// Only stores the target and callback; Update does the walking, and a new call replaces both.
	/// </summary>
	public void moveTo(Vector3 dest, Action<Vector3> callback) {
		this.dest = dest;
		this.completeAction = callback;
		moving = true;
	}

	bool facingRight = true;

	/// <summary>
	/// Clear when a ray from a toward b, extended 0.5 past b, hits nothing on the Ground or
	/// Obstacle layers.
	/// </summary>
	public bool isClearForCharacter(Vector3 a, Vector3 b) {
		Vector2 start = new Vector2(a.x, a.y);
		Vector2 dest = new Vector2(b.x, b.y);

		int groundLayer = 1 << LayerMask.NameToLayer("Ground");
		int obstacleLayer = 1 << LayerMask.NameToLayer("Obstacle");
		int layerMask = groundLayer | obstacleLayer;

		RaycastHit2D[] hits = Physics2D.RaycastAll(start, (dest - start).normalized, (dest - start).magnitude + 0.5f, layerMask);
		return hits == null || hits.Length == 0;
	}

	IntervalCheck interval = new IntervalCheck(0.25f);
	public float totalDistance;

	IEnumerator submitDistance(float submitInterval) {
		while(true) {
			yield return new WaitForSeconds(submitInterval);
			Singleton<PlayroomAchievements>.instance.SubmitRunDistance(totalDistance);	
		}
	}

	void Update () {
		if(moving) {
			Vector3 direction = (dest - transform.position).normalized;
			if(hasCollision) {
				// After a wall hit, still heading the same way with the path blocked ends the walk
				// at once; otherwise the flag is cleared and walking resumes.
				if(lastDir == Mathf.Sign(direction.x) && !isClearForCharacter(transform.position, dest)) {
					pathCompleted();
					return;
				} else {
					hasCollision = false;
				}
			}

			Move(Mathf.Sign(direction.x));
			// A squared x gap below 0.01 means within 0.1 units; y is ignored.
			if(Math.Pow(transform.position.x - dest.x, 2) < 0.01f) {
				pathCompleted();
			}
		}

		// Counted whether or not a walk is active, so any change in x adds to the total.
		totalDistance += Mathf.Abs(transform.position.x - lastFrameX);
		lastFrameX = transform.position.x;
	}

	void pathCompleted() {
		moving = false;
		anim.SetFloat("Speed", 0);
		rigidbody2D.velocity = Vector2.zero;
		if(completeAction != null) {
			completeAction(dest);
		}
	}

	void Move(float move) {
		if(interval.check()) {
			Singleton<AudioManager>.instance.playSound("footstepNew2", 0.2f);
		}
		anim.SetFloat("Speed", Mathf.Abs(move));
		// Only x is driven; y velocity is kept so gravity still acts.
		rigidbody2D.velocity = new Vector2(move * maxSpeed, rigidbody2D.velocity.y);

		if(move > 0 && !facingRight) {
			Flip();
		} 
		else if(move < 0 && facingRight)
		{
			Flip();
		}
		
		lastDir = (int)move;
	}
	
	void Flip() {
		facingRight = !facingRight;
		
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		
		transform.localScale = scale;
	}

	void OnCollisionEnter2D(Collision2D coll) {
	    // A wall ends the walk and still calls back with dest, which the controller treats as a
	    // failed arrival.
	    if(coll.gameObject.tag == "Wall") {
	    	hasCollision = true;
	        pathCompleted();
	    }
	}
    
	void OnCollisionExit2D(Collision2D coll) {
		if(coll.gameObject.tag == "Wall") {
			hasCollision = false;
		}
	}
}
