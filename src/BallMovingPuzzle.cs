/*
 * Lets the player flick balls in one of four directions until each one drops into a hole. Dragging
 * from a ball shows a highlight in the snapped direction. Releasing beyond minDragMagnitude throws
 * the ball that way at BallForce. A ball in a hole is deactivated and decrements a counter, and
 * the puzzle completes when the counter reaches zero. Saved state maps the names of still-active
 * balls to their local positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallMovingPuzzle : PuzzleBase {
	public List<GameObject> balls;

	public Transform ball;
	public Transform ballHighlight;
	public float minDragMagnitude = 0.5f;
	
	public float BallForce = 20.0f;
	
	private List<Vector3> startpositions = new List<Vector3>();
	
	private bool dragging;
	
	/// <summary>
	/// Counts balls not yet in a hole. IsComplete is true only at zero.
	/// </summary>
	private int ballsToComplete;
	
	void Awake ()
	{
	    // Start positions are stored in list order so that Restart can pair each one with its ball
	    // by index.
	    foreach(GameObject ball in balls)
			startpositions.Add(ball.transform.localPosition);
		
		ballsToComplete = balls.Count;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(dragging)
		{
			Vector3 press = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 dir = press - ball.position;
		
			// Uses the same threshold as OnDragEnd, so the highlight shows exactly when a release
			// would throw the ball.
			if(dir.magnitude < minDragMagnitude)
			{
				ballHighlight.gameObject.SetActive(false);
				return ;
			}
			
			if(!ballHighlight.gameObject.activeSelf)
				ballHighlight.gameObject.SetActive(true);
			
			Vector2 ndir = clampDirection(dir.normalized);
			// Example: with a ball 1 unit wide and a drag pointing mostly right, the highlight
			// sits 1 unit right of the ball's center.
			ballHighlight.position = ball.position + (Vector3) ndir * ball.GetComponent<SpriteRenderer>().bounds.size.x;
		}
		
		// The A key stops the selected ball and makes it kinematic.
		if(Input.GetKeyDown(KeyCode.A) && ball != null){
			ball.rigidbody2D.velocity = Vector2.zero;
			ball.rigidbody2D.isKinematic = true;
		}
	}
	
	public void OnDragStart()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
		// Only hits on objects whose name starts with "Ball" select a ball. Any other hit leaves
		// nothing selected, so the release does nothing.
		if(hit.collider != null && hit.transform.name.StartsWith("Ball"))
		{
			ball = hit.transform;
			dragging = true;
		}
	}
	
	public void OnDragEnd()
	{
		if(ball != null)
		{
			Vector3 press = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 dir = press - ball.position;

			if(dir.magnitude >= minDragMagnitude)
			{
				Vector2 ndir = clampDirection((press - ball.position).normalized);

				StartCoroutine(throwBall(ball.rigidbody2D, ndir));
				ball.GetComponent<BallPuzzleHelper>().velocity = ndir * BallForce;
			}
		}
		
		dragging = false;
		ball = null;
		ballHighlight.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The body becomes dynamic and its helper is marked waiting for 0.1 seconds before the
	/// velocity is applied.
	/// </summary>
	IEnumerator throwBall(Rigidbody2D ball, Vector2 dir)
	{
		ball.isKinematic = false;
		ball.GetComponent<BallPuzzleHelper>().waiting = true;
		yield return new WaitForSeconds(0.1f);
		ball.GetComponent<BallPuzzleHelper>().waiting = false;

		ball.velocity = dir * BallForce;
	}

	Vector2 clampDirection(Vector2 dir)
	{
		// Snaps to the dominant axis, and a tie goes to vertical. Example: (0.8, -0.6) gives (1,
		// 0), and (0.6, 0.6) gives (0, 1).
		if(Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
		{
			dir = new Vector2(Mathf.Sign(dir.x), 0);
			return dir;
		}
		else
		{
			dir = new Vector2(0, Mathf.Sign(dir.y));
			return dir;
		}
	}
	
	void attachRigidbody(GameObject obj)
	{
		Rigidbody2D rb = obj.AddComponent<Rigidbody2D>();
		rb.gravityScale = 0;
		rb.fixedAngle = true;
		rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
	}

	public void OnBallInHall(GameObject ball, GameObject hall)
	{
		ball.SetActive(false);
		ballsToComplete--;
		
		checkComplete();
	}
	
	/// <summary>
	/// Reactivates every ball at its recorded start position and resets the counter to the full
	/// ball count.
	/// </summary>
	public void Restart()
	{
	    for(int i = 0; i < balls.Count; i++){
			balls[i].SetActive(true);
			balls[i].transform.localPosition = startpositions[i];
		}
		
		ballsToComplete = balls.Count;
	}
	
	public override void init (object data)
	{
		if(data == null)
			return;
		
		// The counter is rebuilt from the saved entries. Each saved name that matches a ball puts
		// it back at its saved position. Every ball without an entry is hidden, as if it were
		// already in a hole.
		ballsToComplete = 0;
		
		List<GameObject> activatedBalls = new List<GameObject>();
		Dictionary<string, Vector3> ballsMap = (Dictionary<string, Vector3>)data;
		foreach(string key in ballsMap.Keys){
		    foreach(GameObject ball in balls){
				if(ball.name == key){
				    ballsToComplete++;
					ball.transform.localPosition = ballsMap[key];
					activatedBalls.Add(ball);
				}
			}
		}
		
		foreach(GameObject ball in balls){
			if(!activatedBalls.Contains(ball)){
				ball.SetActive(false);
			}
		}
	}
	
	public override object getData ()
	{
		Dictionary<string, Vector3> dict = new Dictionary<string, Vector3>();
		foreach(GameObject ball in balls){
			if(ball.activeSelf)
				dict.Add(ball.name, ball.transform.localPosition);
		}
		return dict;
	}
	
	public override bool IsComplete {
		get {
			return ballsToComplete == 0;
		}
	}
}
