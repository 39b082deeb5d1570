/*
 * Tests the game end to end by loading a scene with Game.Start, then feeding it input lines
 * through Game.Run and checking the objects and printed lines that result. Play is the only way
 * input reaches the game, and it collects everything written to the console, so sound and level
 * events can be checked as text. The helpers below find objects by name and read their position,
 * components or private fields. Each test begins with Game.Start, directly or through Land, so no
 * test relies on the world another test left behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in holds one world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test goes through the start's scenes, the engine loop and typed input.
public class GameTests
{
	// Runs the lines as the start does and returns what was printed: sounds, levels and the scripts' own lines.
	static string Play(params string[] lines)
	{
		// Console.Out is swapped for a buffer so every Console write made while the lines run
		// lands in the returned string.
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			// Each line is handed to Game.Run in the order given. A line is a number, optionally
			// followed by named inputs such as "Horizontal=1" or "LeftClick".
			foreach (string line in lines) Game.Run(line);
		}
		finally
		{
			// The console is restored in finally, so a throwing Game.Run does not leave later
			// tests writing into a dead buffer.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// The game scene with the player landed on the first level.
	static void Land()
	{
		Game.Start("GameScene");
		// Several tests assume this exact run of 20 before their own input, so changing it shifts
		// every position they check.
		Play("20");
	}

	/// <summary>
	/// Find yields null for an unknown name, so a renamed object fails here with a null dereference
	/// rather than a clear assertion.
	/// </summary>
	static T Script<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static Vector3 Position(string name) { return GameObject.Find(name).transform.position; }
	/// <summary>
	/// Only non-public instance fields are searched, and GetField returns null when none matches,
	/// so a misspelt name throws on GetValue.
	/// </summary>
	static object Field(object script, string name) { return script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script); }
	/// <summary>
	/// Splitting yields one more piece than there are matches; for example, "a x a" split on "a"
	/// gives three pieces, so the count is 2.
	/// </summary>
	static int Count(string text, string part) { return text.Split(part).Length - 1; }

	[Fact]
	public void MenuPansAndStartsTheGameOnAClickSeenReleasedFirst()
	{
		Game.Start("MainMenu");
		// The click is sent in the same line as the long run, and the menu must still be loaded
		// after it, with the camera panned to its end point.
		Play("602, LeftClick");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("LevelRoot"));
		Assert.True(Position("Main Camera") == new Vector3(80.1f, 59.48f, -0.7f));
		// After a single further step, the same click starts the game scene.
		Play("1", "40, LeftClick");
		Assert.Equal("GameScene", Application.loadedLevelName);
	}

	[Fact]
	public void FirstLevelLoadsAtStartAndPlacesPlayerCameraAndBase()
	{
		Game.Start("GameScene");
		// One step is enough for the first level to be placed under the camera.
		Play("1");
		Assert.NotNull(GameObject.Find("Checkpoint"));
		Assert.True(Position("Main Camera") == new Vector3(0.001f, 1, 0.001f));
		Assert.True((Position("Player") - Position("Main Camera")).magnitude < 0.05f);
		// The player base must face straight up once placed.
		Assert.True(GameObject.Find("PlayerBase").transform.forward == Vector3.up);
	}

	[Fact]
	public void PortalsLeadToTheSecondLevelAndThenToTheFinish()
	{
		Land();
		// Walking into the portal takes control away while the next level loads, and control comes
		// back on the second level, whose portal points at FINISH.
		Play("80, Horizontal=1", "40");
		Assert.False(Script<PlayerControl>("Player").hasControl);
		Play("40");
		Assert.Equal("FINISH", Script<PortalScript>("Portal").targetLevel);
		Assert.True(Script<PlayerControl>("Player").hasControl);
		// The output of this last walk is kept to check the finish scene's printed line.
		string output = Play("30, Horizontal=1", "80");
		Assert.Equal("FinishScene", Application.loadedLevelName);
		Assert.False(Screen.lockCursor);
		Assert.Null(GameObject.Find("MasterObj"));
		Assert.Contains("going!", output);
	}

	[Fact]
	public void DeathRestoresTheButtonsOfTheLastCheckpoint()
	{
		Land();
		// Pressing ButtonB, then ButtonA, then reaching the checkpoint; the checkpoint stores
		// which buttons were pressed at that moment.
		string output = Play("20, Horizontal=-1", "20, Horizontal=1", "30, Vertical=1");
		Assert.Contains("sound: checkpoint on Player", output);
		Assert.Equal("white", Script<SkinnedMeshRenderer>("Maria").material.GetTexture("_MainTex").name);
		// ButtonA is pressed after the checkpoint, then the walk ends in a death, so the restore
		// must put back B alone.
		output = Play("30, Vertical=-1", "20, Horizontal=1", "20, Horizontal=-1", "30, Vertical=-1", "80");
		Assert.Equal("player", Script<SkinnedMeshRenderer>("Maria").material.GetTexture("_MainTex").name);
		Assert.Contains("sound: fail on Player", output);
		Assert.Contains("level: level!", output);
		Assert.True(Script<ButtonScript>("ButtonB").pressed);
		Assert.False(Script<ButtonScript>("ButtonA").pressed);
		// The player is set back exactly at the checkpoint's spot.
		Assert.True(Position("Player") == new Vector3(0.001f, 0.5f, 3.001f));
	}

	[Fact]
	public void APressEasesTheColourAndUnpressesTheOthers()
	{
		Land();
		Play("20, Horizontal=-1");
		Assert.True(Script<ButtonScript>("ButtonB").pressed);
		// Pressing ButtonA must release ButtonB, and its colour is checked partway through the
		// ease rather than at either end.
		string output = Play("40, Horizontal=1");
		Assert.Contains("sound: button on Player", output);
		Assert.False(Script<ButtonScript>("ButtonB").pressed);
		Color top = GameObject.Find("ButtonA").transform.Find("buttonTop").gameObject.renderer.material.color;
		Assert.InRange(top.g, 0.1f, 0.9f);
		Assert.InRange(top.r, 0.1f, 0.9f);
	}

	[Fact]
	public void DoorShowsThePressedShareAndOpensWithAllButtons()
	{
		Land();
		// With one of two buttons pressed, the progress bar sits near half its width and the door
		// has not moved.
		Play("20, Horizontal=1", "20");
		Transform door = GameObject.Find("Door").transform;
		Assert.InRange(door.Find("progress").localScale.x, 0.48f, 0.52f);
		Assert.Equal(0, door.localPosition.y);
		string output = Play("40, Horizontal=-1", "60");
		Assert.True(door.localPosition.y > 5);
		Assert.Equal(1, Count(output, "sound: doorOpen on Door"));
		// UnPress is called directly, without input, to check that the door closes when a button
		// drops out.
		Script<ButtonScript>("ButtonB").UnPress();
		output = Play("40");
		Assert.Equal(0, door.localPosition.y);
		Assert.Equal(1, Count(output, "sound: doorClose on Door"));
	}

	[Fact]
	public void MonitorCountsThePressedButtonsAndOpensTheGateAfterItsDelay()
	{
		Land();
		// The monitor shows pressed over total as "1 / 2" and stays red until every button is
		// pressed.
		Play("20, Horizontal=1", "1");
		Assert.Equal("1 / 2", Script<TextMesh>("MonitorText").text);
		Assert.Equal("red", Script<Renderer>("MonitorPlane").material.GetTexture("_MainTex").name);
		Play("40, Horizontal=-1");
		Assert.True(Script<MonitorScript>("Monitor").activated);
		Assert.Equal("green", Script<Renderer>("MonitorPlane").material.GetTexture("_MainTex").name);
		Assert.False(Script<Animation>("Gate").IsPlaying("open"));
		// The gate opens only after a further run of 15, not at the moment the monitor turns
		// green.
		string output = Play("15");
		Assert.True(Script<Animation>("Gate").IsPlaying("open"));
		Assert.Equal("ringOpen", Script<Renderer>("DoorRingB").material.GetTexture("_MainTex").name);
		Assert.Contains("sound: gateOpen on Gate", output);
	}

	[Fact]
	public void AShockKillsOnlyWhileItsButtonMakesItActive()
	{
		Land();
		// The first UV is kept to show that the shock's texture scrolls even while it is harmless.
		Vector2[] frames = Script<MeshFilter>("Shock").mesh.uv;
		string output = Play("30, Vertical=-1");
		Assert.False(Script<Renderer>("Shock").enabled);
		Assert.True(Script<PlayerControl>("Player").hasControl);
		Assert.NotEqual(frames[0].x, Script<MeshFilter>("Shock").mesh.uv[0].x);
		// Both buttons are pressed in between, which makes the shock visible and deadly.
		output += Play("30, Vertical=1", "20, Horizontal=1", "20, Horizontal=-1");
		Assert.DoesNotContain("sound: fail", output);
		Assert.True(Script<Renderer>("Shock").enabled);
		output = Play("30, Vertical=-1");
		Assert.False(Script<PlayerControl>("Player").hasControl);
		Assert.Contains("sound: fail on Player", output);
	}

	[Fact]
	public void LaserWaitsMovesToItsEndAndComesBack()
	{
		Game.Start("GameScene");
		// At 21 the laser is still at its start, waiting before it moves.
		Play("21");
		Assert.True(Position("Laser") == new Vector3(6, 2, 6));
		Play("100");
		Assert.True(Position("Laser") == new Vector3(6, 2, 10));
		// At its end point the laser is also turned to face sideways.
		Assert.True(GameObject.Find("Laser").transform.eulerAngles == new Vector3(0, 90, 0));
		Play("50");
		Assert.True(Position("Laser").z > 6 && Position("Laser").z < 10);
		Play("60");
		Assert.True(Position("Laser") == new Vector3(6, 2, 6));
	}

	[Fact]
	public void WalkingMovesThePlayerAndPlaysRunWithSteps()
	{
		Land();
		// Thirty steps of full left input move the player about three units.
		string output = Play("30, Horizontal=-1");
		Assert.InRange(Position("Player").x, -3.01f, -2.99f);
		Assert.True(Script<Animation>("PlayerModel").IsPlaying("run"));
		Assert.Contains("sound: step on PlayerModel", output);
	}

	[Fact]
	public void AJumpRisesAndLandsWhileTheShadowLiesOnTheFloor()
	{
		Land();
		// A second jump while in the air rises higher and raises the pitch, while the shadow stays
		// at floor height.
		string output = Play("1, Jump", "10", "1, Jump", "5");
		Assert.True(Position("Player").y > 2);
		Assert.True(Position("ShadowPlane") == new Vector3(0.001f, 0.05f, 0.001f));
		Assert.Equal(2, Count(output, "sound: jump on Player"));
		Assert.Equal(1.5f, Script<AudioSource>("Player").pitch);
		output = Play("80");
		// The xUnit overload rounds both values to 3 decimal places before comparing.
		Assert.Equal(0.5f, Position("Player").y, 3);
		Assert.Contains("sound: land on Player", output);
	}

	[Fact]
	public void AScrollCameraZoneIsSetOnEntryAndClearedOnExit()
	{
		Land();
		// Entering the zone sets the camera offset; walking on out of it clears it.
		Play("40, Horizontal=-1");
		PlayerControl player = Script<PlayerControl>("Player");
		Assert.True(player.scrollCam);
		Assert.True(player.scrollOffsetVector == new Vector3(0, 2, -6));
		Play("40, Horizontal=-1");
		Assert.False(player.scrollCam);
	}

	[Fact]
	public void CameraGathersLookInputInvertedBySettingsAndNotWhilePaused()
	{
		Land();
		CamScriptB cam = Script<CamScriptB>("Main Camera");
		Play("10, Mouse X=0.5");
		// Mouse input lands in the y part and resets the mouse timer, while the stick timer keeps
		// growing.
		Assert.Equal(725f, ((Vector3)Field(cam, "mouseInput")).y, 3);
		Assert.Equal(0f, (float)Field(cam, "timeSinceMouse"));
		Assert.Equal(0.6f, (float)Field(cam, "timeSinceStick"), 3);
		Script<PlayerControl>("Player").invertCamX = true;
		Play("10, Mouse X=0.5");
		// With invertCamX set, the same mouse input reads 0 after the step.
		Assert.Equal(0, ((Vector3)Field(cam, "mouseInput")).y, 3);
		Script<PlayerControl>("Player").paused = true;
		// While paused, no look input is gathered.
		Play("10, Mouse X=0.5");
		Assert.Equal(0, ((Vector3)Field(cam, "mouseInput")).y, 3);
		cam.CamShake(2);
		Assert.Equal(2f, (float)Field(cam, "camShakeStrength"));
	}

	[Fact]
	public void EffectsTurnSpinPulseScrollAndFollowThePlayer()
	{
		Game.Start("GameScene");
		// The particle count is set before the first step so the trail picks it up.
		Script<PlayerControl>("Player").particleNum = 10;
		Play("11");
		Assert.True(GameObject.Find("Spinner").transform.eulerAngles == new Vector3(0, 20, 0));
		Assert.True(GameObject.Find("Pulse").transform.localScale == new Vector3(1.25f, 1.25f, 1.25f));
		Assert.Equal(0.05f, Script<MeshFilter>("Conveyor").mesh.uv[0].y, 4);
		Assert.Equal(-0.1f, Script<MeshFilter>("Beam").mesh.uv[0].y, 4);
		Assert.Equal(0.05f, Script<MeshFilter>("Beam").mesh.uv2[0].x, 4);
		Assert.Equal(0.05f, Script<MeshFilter>("Portal").mesh.uv[0].y, 4);
		Assert.True(GameObject.Find("Checkpoint").transform.localScale == new Vector3(0.35f, 0.35f, 0.35f));
		// Reaching the checkpoint grows it to its full scale, and the pulse object is gone by the
		// end.
		Play("10", "30, Vertical=1", "60");
		Assert.Null(GameObject.Find("Pulse"));
		Assert.True(Script<CheckScript>("Checkpoint").isCheck);
		Assert.True(GameObject.Find("Checkpoint").transform.localScale == new Vector3(0.5f, 0.5f, 0.5f));
		Assert.True(GameObject.Find("ShowFallDirection").transform.forward.y < -0.99f);
		Assert.InRange(Script<TrailRenderer>("Trail").time, 1.9f, 2.1f);
	}

	[Fact]
	public void ChildMeshesAreMergedIntoTheParentsMesh()
	{
		Game.Start("GameScene");
		// Two steps are needed before the merged mesh is built.
		Play("2");
		Vector3[] vertices = Script<MeshFilter>("Merged").mesh.vertices;
		// Two child quads merge into eight vertices. The highest triangle index is 7, which shows
		// the second child's indices were offset past the first.
		Assert.Equal(8, vertices.Length);
		Assert.Contains(new Vector3(9.5f, 0.5f, 10), vertices);
		Assert.Contains(new Vector3(12.5f, 1.5f, 10), vertices);
		Assert.Equal(7, Script<MeshFilter>("Merged").mesh.triangles.Max());
		Assert.False(Script<Renderer>("PartA").enabled);
		Assert.True(Script<Renderer>("Merged").enabled);
	}
}
