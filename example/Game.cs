/*
 * Registers one builder per level name in Engine.levels, then lets Engine.Start build the first
 * level, with steps reset to zero. Each builder makes its scene through the small helpers below,
 * which place and scale objects and fit them with a quad mesh, a box collider or a skinned
 * renderer. Run then drives play: it turns one typed line into held input, advances the engine
 * that many steps and adds them to steps. Start must come before Run, since every later level load
 * looks its builder up in the dictionary filled there.
 */
using System;
using UnityEngine;

// The scenes that the scripts load by name, with blank placeholder art and the inspector's settings.
public static class Game
{
	/// <summary>
	/// Steps run since the last Start; Program prints it after each successful line.
	/// </summary>
	public static int steps;

	public static void Start(string firstScene)
	{
		// The indexer overwrites a name already present, so calling Start a second time does not
		// fail on duplicate keys.
		Engine.levels["MainMenu"] = MainMenu;
		Engine.levels["demo5A"] = Demo;
		Engine.levels["GameScene"] = GameScene;
		Engine.levels["level!"] = FirstLevel;
		Engine.levels["level2"] = SecondLevel;
		// The finish scene is a single object carrying FinishScript, built inline.
		Engine.levels["FinishScene"] = () => Obj("Finish", null, 0, 0, 0).AddComponent<FinishScript>();
		steps = 0;
		// Builds the first level at once but runs no step, so no script's Start runs until the
		// first Run.
		Engine.Start(firstScene);
	}

	// "120, Horizontal=1, Jump": the steps, then what is held during them.
	public static bool Run(string line)
	{
		string[] parts = line.Split(',');
		int count;
		// A first field that is not an integer, such as an empty line, returns false before the
		// input is cleared or any step runs.
		if (!int.TryParse(parts[0], out count)) return false;
		// Input is cleared on each line, so nothing stays held past the steps of the line that
		// named it.
		Input.axes.Clear();
		Input.buttons.Clear();
		for (int i = 1; i < parts.Length; i++)
		{
			// For " Horizontal=1" the trimmed split gives ["Horizontal", "1"] and sets that axis
			// to 1; " Jump" gives ["Jump"] and holds that button; an empty part, as after a
			// trailing comma, is skipped.
			string[] held = parts[i].Trim().Split('=');
			if (held.Length == 2) Input.axes[held[0].Trim()] = float.Parse(held[1]);
			else if (held[0] != "") Input.buttons.Add(held[0]);
		}
		// For "120, Horizontal=1, Jump" the engine steps 120 times with that input, and steps
		// grows by 120.
		for (int i = 0; i < count; i++) Engine.Step();
		steps += count;
		return true;
	}

	static GameObject Obj(string name, GameObject parent, float x, float y, float z, float size = 1)
	{
		GameObject o = new GameObject(name);
		// The parent is set while the new object is still at the origin with unit scale, then the
		// position is set in world coordinates, so x, y and z place even a child in the world;
		// size becomes the local scale and so multiplies the parent's scale.
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.position = new Vector3(x, y, z);
		o.transform.localScale = new Vector3(size, size, size);
		return o;
	}

	/// <summary>
	/// Each call builds a new unit square in the XY plane, centred on the origin, as triangles
	/// (0,1,2) and (0,2,3) with the same corner UVs in both sets, so no two quads share a mesh.
	/// </summary>
	static Mesh QuadMesh()
	{
		Mesh m = new Mesh();
		m.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
		m.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		m.uv = m.uv2 = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		return m;
	}

	static GameObject Quad(GameObject o)
	{
		o.AddComponent<MeshFilter>().sharedMesh = QuadMesh();
		o.AddComponent<MeshRenderer>();
		return o;
	}

	static GameObject Box(GameObject o, bool trigger)
	{
		// The collider is a box taken from the object's world position and scale, not from its
		// mesh; a trigger reports overlaps and is passed over by raycasts.
		o.AddComponent<Collider>().isTrigger = trigger;
		return o;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static Texture2D Tex(string name) { return new Texture2D(1, 1) { name = name }; }

	static GameObject Skinned(GameObject o)
	{
		o.AddComponent<SkinnedMeshRenderer>().sharedMesh = QuadMesh();
		return o;
	}

	static void MainMenu()
	{
		Obj("Main Camera", null, 0, 0, 0).AddComponent<MainMenuScript>().faderImg = Tex("fader");
	}

	static void Floor(GameObject root)
	{
		// Turned a quarter about up, as imported level meshes are, so the shadow does not ride on it.
		GameObject floor = Box(Quad(Obj("Floor", root, 0, -0.5f, 0)), false);
		// At y -0.5 with height 1 the box spans y -1 to 0, so the floor's top is at y 0; the turn
		// leaves the box as it is, since boxes ignore rotation and the x and z scales match.
		floor.transform.localScale = new Vector3(40, 1, 40);
		floor.transform.eulerAngles = new Vector3(0, 90, 0);
	}

	static void Demo()
	{
		GameObject root = Obj("LevelRoot", null, 0, 0, 0);
		Floor(root);
		Quad(Obj("Spinner", root, 0, 2, 0)).AddComponent<SpinScript>().rotVec = new Vector3(0, 1, 0);
	}

	static void GameScene()
	{
		MasterScript master = Obj("MasterObj", null, 0, 0, 0).AddComponent<MasterScript>();
		master.faderImg = Tex("fader");
		master.checkpointNormal = Vector3.up;

		// Program finds this object by the name Player after each line to print its position, and
		// GameObject.Find returns the first object of that name.
		GameObject player = Box(Obj("Player", null, 0, 1, 0), false);
		// Physics.Raycast tests this box only for masks with bit 9 set, that is 512.
		player.layer = 9;
		player.AddComponent<AudioSource>();
		PlayerControl control = player.AddComponent<PlayerControl>();
		control.hasControl = true;
		control.jumpSound = Clip("jump");
		control.landSound = Clip("land");
		control.stepSound = Clip("step");
		control.buttonSound = Clip("button");
		control.checkpointSound = Clip("checkpoint");
		control.failSound = Clip("fail");
		control.whiteTex = Tex("white");
		control.playerTex = Tex("player");

		Obj("PlayerBase", null, 0, 0, 0);
		GameObject model = Obj("PlayerModel", null, 0, 0, 0);
		model.AddComponent<Animation>();
		model.AddComponent<AudioSource>();
		Skinned(Obj("Maria", Obj("Armature.002", model, 0, 0, 0), 0, 0, 0));
		Obj("sarah_outfitB01", null, 0, 0, 0).AddComponent<Animation>();
		Obj("RoboSarahModel", null, 0, 0, 0).AddComponent<Animation>();
		Skinned(Obj("RoboSarah", null, 0, 0, 0));
		Skinned(Obj("MariaOTFTB", null, 0, 0, 0));
		Obj("Main Camera", null, 0, 2, -6).AddComponent<CamScriptB>();
		Obj("Main Camera Real", null, 0, 2, -6);
		Obj("SuperMeter", null, 0, 0, 0).AddComponent<MeshRenderer>();
		Obj("SuperPartsLeft", null, 0, 0, 0).AddComponent<ParticleEmitter>();
		Obj("SuperPartsRight", null, 0, 0, 0).AddComponent<ParticleEmitter>();
		Quad(Obj("ShadowPlane", null, 0, 0, 0));
		Obj("hudCam2", null, 0, 0, 0);
		Obj("ShowFallDirection", null, 0, 0, 0).AddComponent<ArrowScript>();
		GameObject trail = Obj("Trail", null, 0, 0, 0);
		trail.AddComponent<TrailRenderer>();
		trail.AddComponent<EmitterControl>();
	}

	static GameObject Button(GameObject root, string id, float x)
	{
		// The box sits at y 0.25 with height 0.5, spanning y 0 to 0.5; overlaps use strict
		// comparisons, so merely touching the floor's top at y 0 is no overlap.
		GameObject button = Box(Obj("Button" + id, root, x, 0.25f, 0), true);
		button.transform.localScale = new Vector3(1, 0.5f, 1);
		button.tag = "button";
		ButtonScript script = button.AddComponent<ButtonScript>();
		script.buttonID = id;
		// Each button starts with an empty unpressArray; FirstLevel then gives A one holding B.
		script.unpressArray = new GameObject[0];
		// The button top is placed at world y 0.5, the top face of the button's box.
		Quad(Obj("buttonTop", button, x, 0.5f, 0));
		return button;
	}

	static void Portal(GameObject root, float x, string targetLevel)
	{
		// The trigger box is one unit on each side around (x, 0.5, 0), so it spans y 0 to 1 above
		// the floor.
		PortalScript portal = Box(Quad(Obj("Portal", root, x, 0.5f, 0)), true).AddComponent<PortalScript>();
		portal.targetLevel = targetLevel;
		portal.newNormal = Vector3.up;
	}

	// The player starts at the middle; B lies to the left (-x), then the scroll-camera zone; A to the right, then
	// the portal; the checkpoint ahead (+z); the shock behind (-z), live while A is pressed, then the doors and the
	// monitor; the laser and the effects further ahead.
	static void FirstLevel()
	{
		GameObject root = Obj("LevelRoot", null, 0, 0, 0);
		Floor(root);
		GameObject a = Button(root, "A", 2), b = Button(root, "B", -2);
		a.GetComponent<ButtonScript>().unpressArray = new[] { b };

		// Door and DoorFrame share the world point (0, 1, -8), because Obj takes world coordinates
		// for children too.
		GameObject door = Box(Obj("Door", Obj("DoorFrame", root, 0, 1, -8), 0, 1, -8), false);
		door.AddComponent<AudioSource>();
		DoorScript doorScript = door.AddComponent<DoorScript>();
		doorScript.buttons = new[] { a, b };
		doorScript.doorOpen = Clip("doorOpen");
		doorScript.doorClose = Clip("doorClose");
		Quad(Obj("progress", door, 0, 2, -8));

		GameObject monitor = Obj("Monitor", root, -4, 1, -8);
		MonitorScript monitorScript = monitor.AddComponent<MonitorScript>();
		monitorScript.buttons = new[] { a, b };
		monitorScript.texRed = Tex("red");
		monitorScript.texGreen = Tex("green");
		Obj("MonitorText", monitor, -4, 1, -8).AddComponent<TextMesh>();
		Quad(Obj("MonitorPlane", monitor, -4, 1, -8));
		GameObject gate = Obj("Gate", root, -6, 1, -8);
		gate.AddComponent<Animation>();
		gate.AddComponent<AudioSource>();
		DoorScriptImproved gateScript = gate.AddComponent<DoorScriptImproved>();
		// The gate is handed the monitor object itself, not its MonitorScript.
		gateScript.monitor = monitor;
		gateScript.openDelay = 20;
		gateScript.ringTex1 = Tex("ringClosed");
		gateScript.ringTex2 = Tex("ringOpen");
		gateScript.doorOpen = Clip("gateOpen");
		gateScript.doorClose = Clip("gateClose");
		// Both rings start with ringTex1; each renderer has its own Material, so one ring's
		// texture can change without the other's.
		foreach (string part in new[] { "A", "B" })
			Quad(Obj("DoorRing" + part, Obj("DoorPart" + part, gate, -6, 1, -8), -6, 1, -8)).renderer.material.SetTexture("_MainTex", gateScript.ringTex1);

		Box(Quad(Obj("Checkpoint", root, 0, 0.5f, 3)), true).AddComponent<CheckScript>().rotVec = new Vector3(0, 3, 0);
		GameObject shock = Box(Quad(Obj("Shock", root, 0, 0.5f, -3)), true);
		// The shock is tied to button A, the one whose unpressArray holds B.
		shock.AddComponent<ShockScript>().buttonThing = a;
		shock.AddComponent<ShockUVScript>();

		GameObject laser = Obj("Laser", root, 6, 2, 6);
		laser.AddComponent<LineRenderer>();
		LazerScript lazer = laser.AddComponent<LazerScript>();
		lazer.unpressArray = new GameObject[0];
		lazer.endPos = new Vector3(0, 0, 4);
		lazer.endRot = new Vector3(0, 90, 0);
		lazer.cycleTime = 100;
		lazer.startDelay = 20;
		lazer.waitA = 10;
		lazer.waitB = 10;
		lazer.pingpong = true;

		// At y 0.01 the conveyor quad lies just above the floor's top at y 0.
		Quad(Obj("Conveyor", root, -6, 0.01f, 6)).AddComponent<ConveyorScript>();
		Quad(Obj("Beam", root, -3, 2, 6)).AddComponent<FancyBeamScript>();
		Quad(Obj("Spinner", root, 3, 2, 6)).AddComponent<SpinScript>().rotVec = new Vector3(0, 2, 0);
		Quad(Obj("Pulse", root, 0, 2, 6)).AddComponent<PulseScript>();
		// Merged holds an empty MeshFilter and the combining script, with PartA and PartB as quad
		// children at world (10, 1, 10) and (12, 1, 10).
		GameObject merged = Obj("Merged", root, 0, 0, 0);
		merged.AddComponent<MeshFilter>();
		merged.AddComponent<MeshRenderer>();
		merged.AddComponent<CombierScripty>();
		Quad(Obj("PartA", merged, 10, 1, 10));
		Quad(Obj("PartB", merged, 12, 1, 10));

		// Size 2 makes a box from x -6 to -4, y -0.5 to 1.5 and z -1 to 1, left of button B's box
		// at x -2.5 to -1.5.
		GameObject zone = Box(Obj("ScrollZone", root, -5, 0.5f, 0, 2), true);
		zone.layer = 21;
		zone.AddComponent<ScrollCamScript>().ScrollOffset = new Vector3(0, 2, -6);
		// The portal's box spans x 7.5 to 8.5, past button A at x 1.5 to 2.5.
		Portal(root, 8, "level2");
	}

	static void SecondLevel()
	{
		GameObject root = Obj("LevelRoot", null, 0, 0, 0);
		Floor(root);
		Portal(root, 3, "FINISH");
	}
}
