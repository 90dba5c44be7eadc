/*
 * Checks level objects that react to collisions and applied interactives: a ball passing rotating
 * squares, a mouse trap, a fan, a wind-up mouse and a tweened flask lid. Collisions are simulated
 * by sending OnCollisionEnter2D through Hit rather than by letting physics bring the objects
 * together. Frames are run only where a response takes time, such as a rotation, a launch or a
 * tween.
 */
using UnityEngine;
using Xunit;
using static Issue7Helpers;

public class Issue7WorldTests
{
	int done;

	/// <summary>
	/// Adds a box collider child with the given tag. The ball fact tells squares, the edge and the
	/// finish apart only by these tags.
	/// </summary>
	static Collider2D Tagged(Component p, string name, string tag, float x, float y)
	{
		var c = Add<BoxCollider2D>(p, name, x, y);
		c.tag = tag;
		return c;
	}

	[Fact]
	public void MetalBallReportsSquaresEdgeAndFinishAndTheFinishCompletes()
	{
		Scene.Level();
		var p = Root<RotateBallWithHole>();
		// The ball starts at x 0.05, just off the square's x of 0, so the snap to 0 on a catch can
		// be seen.
		p.ball = Add<Rigidbody2D>(p, "ball", 0.05f, 3, typeof(CircleCollider2D));
		p.ball.gameObject.AddComponent<MetalBall>().puzzle = p;
		var square = Tagged(p, "square", "RotatePuzzleSquare", 0, 1).gameObject.AddComponent<RotateOnTouch>();
		// When the square's turn finishes, RotateOnTouch calls releaseBall on the puzzle.
		square.CallWhenFinished = new EventDelegate(p, "releaseBall");
		Tagged(p, "square2", "RotatePuzzleSquare", 1, -1);
		Tagged(p, "edge", "PuzzleEdge", 3, 0);
		Tagged(p, "finish", "Finish", 0, -3);
		p = Scene.Open<RotateBallWithHole>(Show(Seal(p), () => done++));
		Rigidbody2D ball = p.ball;
		ball.velocity = new Vector2(0, -2);
		// square2 has the same tag but no RotateOnTouch, and the ball is expected to stay dynamic
		// after hitting it.
		Hit(ball, p.transform.Find("square2"));
		Assert.False(ball.isKinematic);
		// Hitting the wired square catches the ball: it becomes kinematic with zero velocity and x
		// 0.
		Hit(ball, p.transform.Find("square"));
		Assert.True(ball.isKinematic);
		Assert.Equal(Vector2.zero, ball.velocity);
		Assert.Equal(0, ball.transform.position.x);
		// A tap turns the square to 90 degrees within 70 frames, and the finished turn frees the
		// ball.
		Scene.Tap(p.transform.Find("square"));
		Host.RunFrames(70);
		Assert.Equal(90, p.transform.Find("square").eulerAngles.z, 2);
		Assert.False(ball.isKinematic);
		ball.transform.position = new Vector3(2.5f, 0, 0);
		// The edge puts the ball back at its start, (0.05, 3).
		Hit(ball, p.transform.Find("edge"));
		Assert.Equal(new Vector3(0.05f, 3, 0), ball.transform.position);
		Assert.Equal(0, done);
		// The finish completes the puzzle once and holds the ball kinematic.
		Hit(ball, p.transform.Find("finish"));
		World.NoErrors();
		Assert.Equal(1, done);
		Assert.True(ball.isKinematic);
	}

	[Fact]
	public void TheThrownItemHittingTheTrapFreesTheCheese()
	{
		Scene.Level();
		// The cheese is built inactive so all its component fields are set before any startup
		// runs.
		Scene.ItemPrefab<InteractWith>("cheese");
		GameObject go = new GameObject("cheese");
		go.SetActive(false);
		go.tag = "Interactive";
		go.layer = LayerMask.NameToLayer("Interactive");
		Rigidbody2D cheese = go.AddComponent<Rigidbody2D>();
		cheese.isKinematic = true;
		InteractiveObject io = go.AddComponent<InteractiveObject>();
		io.defaultMessages = new[] { "stuck" };
		var add = go.AddComponent<AddToInventoryLogic>();
		add.objectToAdd = "cheese";
		// Both components start disabled. After the release the messages must read "free" and the
		// cheese must be collectable.
		add.enabled = false;
		var messages = go.AddComponent<ChangeMessagesOnEnable>();
		messages.messages = new[] { "free" };
		messages.enabled = false;
		go.SetActive(true);
		MouseTrap trap = World.Add<MouseTrap>("trap");
		trap.itemForCollison = "apple";
		trap.cheese = cheese;
		trap.force = 100;
		// The apple's name carries the "(Clone)" suffix while itemForCollison is "apple". It is
		// expected to count as the item, but the stone is not.
		GameObject stone = Obj(null, "stone", 0, 2, typeof(CircleCollider2D)), apple = Obj(null, "apple(Clone)", 0, 2, typeof(CircleCollider2D));
		Host.RunFrames(1);
		Hit(trap, stone);
		Assert.False(io.InteractWith());
		Assert.True(cheese.isKinematic);
		Hit(trap, apple);
		Host.RunFrames(1);
		// Destroy takes effect at the end of the frame, so the check comes after one frame has
		// run.
		Assert.True(apple == null && stone != null);
		Assert.False(cheese.isKinematic);
		Assert.True(cheese.velocity.y > 0);
		Assert.Equal(new[] { "free" }, io.defaultMessages);
		Assert.True(io.InteractWith());
		World.NoErrors();
		Assert.NotNull(Singleton<Inventory>.instance.getItemById("cheese"));
	}

	[Fact]
	public void FanInteractivesAllAppliedBlowThePieceAway()
	{
		Scene.Level();
		Mouse_Fan fan = World.Add<Mouse_Fan>("fan");
		// The piece is expected to stay kinematic until both interactives have been applied by
		// "Player". "bone" is refused.
		fan.interactives = new InteractiveObjectLogic[] { Add<ApplyTrigger>(null, "plug"), Add<ApplyTrigger>(null, "switch") };
		fan.puzzlepiece = Add<Rigidbody2D>(null, "piece");
		fan.puzzlepiece.isKinematic = true;
		fan.particle = Add<ParticleSystem>(fan, "wind");
		fan.force = 50;
		Host.RunFrames(1);
		Assert.False(fan.interactives[0].Apply("bone"));
		fan.interactives[0].Apply("Player");
		Host.RunFrames(1);
		Assert.True(fan.puzzlepiece.isKinematic);
		fan.interactives[1].Apply("Player");
		Assert.False(fan.puzzlepiece.isKinematic);
		Assert.True(fan.particle.isPlaying);
		Host.RunFrames(10);
		Assert.True(fan.puzzlepiece.transform.position.x > 0);
		World.NoErrors();
	}

	[Fact]
	public void WindUpMouseLandingPlaysItsSoundAndPushesItOnce()
	{
		Scene.Level();
		// The force is -30. The shelf is not on the Ground layer and gives no sound. The first
		// floor hit pushes the mouse left and flips its x scale.
		var mouse = Add<MechanicalMouseBehaviour>(null, "mouse", 0, 0, typeof(Rigidbody2D));
		mouse.force = -30;
		GameObject shelf = Obj(null, "shelf", 0, -1, typeof(BoxCollider2D)), floor = Obj(null, "floor", 0, -2, typeof(BoxCollider2D));
		floor.layer = LayerMask.NameToLayer("Ground");
		Hit(mouse, shelf);
		Assert.False(Logged("windupmouse"));
		Hit(mouse, floor);
		Vector2 pushed = mouse.rigidbody2D.velocity;
		Assert.True(pushed.x < 0 && Logged("windupmouse"));
		Assert.Equal(-1, mouse.transform.localScale.x);
		// A second landing must leave the velocity unchanged, so the push happens only once.
		Hit(mouse, floor);
		Assert.Equal(pushed, mouse.rigidbody2D.velocity);
		World.NoErrors();
	}

	[Fact]
	public void FlaskTweenEndMakesTheSphereClickable()
	{
		Scene.Level();
		var flask = World.Add<FlaskSpherePuzzle>("flask");
		flask.sphere = Add<CircleCollider2D>(flask, "sphere");
		flask.sphere.enabled = false;
		flask.particle = Add<ParticleSystem>(flask, "sparks");
		flask.salt = At(flask, "salt", 0, 1);
		// The lid tween lasts 0.5 and calls onTweenEnd on the flask when it ends. Only after that
		// is the sphere clickable, with the sparks and salt hidden.
		var tween = Add<CTweenPosition>(flask, "lid");
		tween.duration = 0.5f;
		tween.toPosition = new Vector3(0, 2, 0);
		tween.completeHandler = flask;
		tween.completeAction = "onTweenEnd";
		tween.playForward();
		Host.RunFrames(20);
		Assert.False(flask.sphere.enabled);
		Host.RunFrames(20);
		Assert.True(flask.sphere.enabled);
		Assert.False(flask.particle.gameObject.activeSelf || flask.salt.gameObject.activeSelf);
		World.NoErrors();
	}
}
