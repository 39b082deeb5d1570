/*
 * Moves the player one physics step at a time. FixedUpdate reads the axes and moves sideways
 * unless a ray finds an obstacle. It then applies jump and gravity along worldUp and snaps onto
 * any floor a downward ray finds; DoAnimationStuff then picks a clip for the three character
 * models from yMove, groundTime and the input. Update separately lays a shadow plane on the
 * surface below, along the floorNormal that landing records. Trigger callbacks press buttons,
 * record checkpoints, and hand level changes and deaths to MasterScript, clearing hasControl so
 * movement stops.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour 
{
	public AudioClip jumpSound;
	public AudioClip buttonSound;
	public AudioClip landSound;
	public AudioClip stepSound;
	public AudioClip superSound;
	public AudioClip unsuperSound;
	public AudioClip superStep;
	public AudioClip reorientSound;
	public AudioClip checkpointSound;
	public AudioClip bounceSound;
	public AudioClip rechargeSound;
	public AudioClip failSound;

	public bool paused;
	/// <summary>
	/// Marks which half of the run cycle the next footstep waits for; DoAnimationStuff flips it on
	/// each step sound.
	/// </summary>
	bool leftStep;
	public GameObject pulsePrefab;
	Vector3 conveyorForce;
	MasterScript masterScript;
	GameObject theCam;
	GameObject playerModel;
	GameObject robotModel;
	GameObject playerModelB;
	GameObject playerMesh;
	GameObject playerMeshB;
	GameObject shadowPlane;
	GameObject roboMesh;
	GameObject superMeter;
	GameObject superPartsLeft;
	GameObject superPartsRight;
	ParticleEmitter superPartsLeftEmitter;
	ParticleEmitter superPartsRightEmitter;
	public bool superMode;
	public float particleNum;
	int superTime;
	float playerRadius;
	GameObject currentCheckpoint;
	public bool hasControl;
	bool reinitialise;
	/// <summary>
	/// These three hold amounts per FixedUpdate step, not per second; Start sets them.
	/// </summary>
	float moveSpeed;
	float jumpStrength;
	float gravityStrength;
	Vector3 forcesVector;
	string surface;
	
	Quaternion playerRot;
	float moveAngle;
	/// <summary>
	/// Multiplies the run animation speed; Start sets it to 1.
	/// </summary>
	int dashScale;
	/// <summary>
	/// Holding Jump clears this and releasing sets it, so holding the button gives one jump rather
	/// than one per step.
	/// </summary>
	bool releasedJump;
	Vector3 inputVector;
	Vector3 moveVector;
	bool allowDoubleJump;
	bool allowDoubleJumpForReal;
	/// <summary>
	/// Vertical speed along worldUp in units per physics step; positive rises. A jump sets it,
	/// gravity lowers it each step, and landing zeroes it.
	/// </summary>
	float yMove;
	/// <summary>
	/// Consecutive grounded steps; a jump from the ground needs it above 0, that is, the previous
	/// step landed.
	/// </summary>
	int groundTime;
	/// <summary>
	/// Consecutive airborne steps; above 0 on touchdown, it triggers the landing sound.
	/// </summary>
	int airTime;
	GameObject currentShadowParent;
	GameObject currentFloor;
	bool sophieGrounded;
	/// <summary>
	/// Normal of the last floor landed on; PlaceShadow casts its ray against it.
	/// </summary>
	public Vector3 floorNormal;
	GameObject playerBase;
	bool allowSuper;
	Vector3 slideForces;

	/// <summary>
	/// The direction used as up for gravity, landing and snapping; Start sets it to Vector3.up.
	/// </summary>
	public Vector3 worldUp;


	Mesh meshy;
	Vector2[] uvArray;
	Mesh meshyB;
	Vector2[] uvArrayB;
	Mesh robomeshy;
	Vector2[] robouvArray;
	public bool isRobot;
	CamScriptB camScript;
	public int outfit;
	bool allowCharge;
	bool charging;
	int chargeTime;
	public Texture2D LMTex;
	public Texture2D roboLMTex;
	public Texture2D LMTexA;
	public Texture2D whiteTex;
	public Texture2D playerTex;
	public Texture2D roboTex;
	public Texture2D drainTex;
	bool draining;
	bool allowCostumeChange;
	bool allowPause;
	public Texture2D pauseTex;
	public Texture2D controlTex;
	public bool invertCamX;
	public bool invertCamY;
	public float sensitivity;
	public bool scrollCam;
	public Vector3 scrollOffsetVector;
	
	void Start () 
	{
		// GameObject.Find returns null when no active object has that name, so each lookup here
		// must match a scene object or the member access that follows throws.
		camScript = GameObject.Find("Main Camera").GetComponent<CamScriptB>();
		Screen.lockCursor = true;
		GameObject scriptObj = GameObject.Find("MasterObj");
		masterScript = (MasterScript)scriptObj.GetComponent(typeof(MasterScript));
		superMeter = GameObject.Find("SuperMeter");
		superMeter.renderer.enabled = false;
		superPartsLeft = GameObject.Find("SuperPartsLeft");
		superPartsRight = GameObject.Find("SuperPartsRight");
		superPartsLeftEmitter = (ParticleEmitter)superPartsLeft.GetComponent(typeof(ParticleEmitter));
		superPartsRightEmitter = (ParticleEmitter)superPartsRight.GetComponent(typeof(ParticleEmitter));
		superPartsLeftEmitter.emit = false;
		superPartsRightEmitter.emit = false;
		theCam = GameObject.Find("Main Camera Real");
		playerModel = GameObject.Find("PlayerModel");
		playerModelB = GameObject.Find("sarah_outfitB01");
		robotModel = GameObject.Find("RoboSarahModel");
		playerBase = GameObject.Find("PlayerBase");
		// Walks child names from PlayerModel down to the skinned mesh whose material FlashCheck
		// and FixedUpdate swap.
		playerMesh = playerModel.transform.Find("Armature.002").Find("Maria").gameObject;
		SkinnedMeshRenderer thisRenderer = (SkinnedMeshRenderer)playerMesh.GetComponent(typeof(SkinnedMeshRenderer));
		meshy = thisRenderer.sharedMesh;
		uvArray = meshy.uv2;
		
		roboMesh = GameObject.Find("RoboSarah");
		SkinnedMeshRenderer thisRendererRobo = (SkinnedMeshRenderer)roboMesh.GetComponent(typeof(SkinnedMeshRenderer));
		robomeshy = thisRendererRobo.sharedMesh;
		robouvArray = robomeshy.uv2;
		
		playerMeshB = GameObject.Find("MariaOTFTB");
		SkinnedMeshRenderer thisRendererB = (SkinnedMeshRenderer)playerMeshB.GetComponent(typeof(SkinnedMeshRenderer));
		meshyB = thisRendererB.sharedMesh;
		uvArrayB = meshyB.uv2;
		
		shadowPlane = GameObject.Find("ShadowPlane");
		worldUp = Vector3.up;
		floorNormal = worldUp;
		// Worked jump from these values: jump sets yMove to 0.2, and gravity makes it 0.19 in the
		// same step. It then falls 0.01 per step, so the player rises 0.19 + 0.18 + ... + 0.01 =
		// 1.9 units over 19 steps.
		moveSpeed = 0.1f;
		jumpStrength = 0.2f;
		gravityStrength = 0.01f;
		playerRadius = 0.5f;
		dashScale = 1;
	}
	
	/// <summary>
	/// Physics steps left before the white flash texture is swapped back.
	/// </summary>
	int flashTime;
	
	/// <summary>
	/// The player's mesh shows whiteTex for a short count of steps, then playerTex again.
	/// </summary>
	public void FlashCheck()
	{
		playerMesh.renderer.material.SetTexture("_MainTex", whiteTex);
		// FixedUpdate lowers this by one per step, so the flash lasts 10 steps; calling again
		// restarts the count.
		flashTime = 10;
	}
	
	/// <summary>
	/// Sets the clip and pitch by exact name match, then plays it. A name matching none leaves the
	/// clip and pitch as they were before playing.
	/// </summary>
	void PlaySound (string theSound)
	{
		if (theSound == "jump")
		{
			audio.clip = jumpSound;
			audio.pitch = 1;
		}
		if (theSound == "jump2")
		{
			audio.clip = jumpSound;
			audio.pitch = 1.5f;
		}
		if (theSound == "button")
		{
			audio.clip = buttonSound;
			audio.pitch = 1;
		}
		if (theSound == "land")
		{
			audio.clip = landSound;
			audio.pitch = 1;
		}

		if (theSound == "superOn")
		{
			audio.clip = superSound;
			audio.pitch = 1;
		}
		if (theSound == "superOff")
		{
			audio.clip = unsuperSound;
			audio.pitch = 1;
		}
		if (theSound == "reorient")
		{
			audio.clip = reorientSound;
			audio.pitch = 1;
		}
		if (theSound == "checkpoint")
		{
			audio.clip = checkpointSound;
			audio.pitch = 1;
		}
		if (theSound == "bounce")
		{
			audio.clip = bounceSound;
			audio.pitch = 1;
		}
		if (theSound == "recharge")
		{
			audio.clip = rechargeSound;
			audio.pitch = 1;
		}
		if (theSound == "fail")
		{
			audio.clip = failSound;
			audio.pitch = 1;
		}
		
		// Footsteps play on playerModel's own AudioSource with a random pitch; in super mode a
		// different clip and a narrower pitch range replace them.
		if (theSound == "step")
		{
			playerModel.audio.clip = stepSound;
			playerModel.audio.pitch = Random.Range (0.5f, 1.5f);
			
			if (superMode)
			{
				playerModel.audio.clip = superStep;
				playerModel.audio.pitch = Random.Range (1f, 1.5f);
			}
			playerModel.audio.PlayOneShot(playerModel.audio.clip);
		}
		else
		{
			audio.PlayOneShot(audio.clip);
		}
	}
	
	/// <summary>
	/// Walking across worldUp, jumping, gravity and landing, while the player has control.
	/// </summary>
	void FixedUpdate ()
	{
		// The flash countdown runs even while paused or without control.
		if (flashTime > 0)
		{
			flashTime -= 1;
			if (flashTime < 1)
			{
				playerMesh.renderer.material.SetTexture("_MainTex", playerTex);
			}
		}
		
		if (hasControl && !paused)
		{
			// The ~ inverts the constant, so the rays hit every layer except those whose bits are
			// set in it.
			int playerMask = ~6951424;
			
			// The axes are used as world x and z directly, not turned by the camera or worldUp.
			inputVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
			// Full stick on one axis gives 0.1 units per step; both axes at 1 give a length of
			// about 1.41, so about 0.141 units.
			moveVector = inputVector*moveSpeed;
			RaycastHit moveHit = new RaycastHit();
			// A solid collider within the player's radius of the move stops it.
			if (inputVector.magnitude > 0 && !Physics.Raycast(new Ray(transform.position, moveVector), out moveHit, moveVector.magnitude + playerRadius, playerMask))
			{
				transform.position += moveVector;
			}
			
			// A jump needs the button released since the last one; the second, in the air, is used up.
			if (Input.GetButton("Jump"))
			{
				if (releasedJump)
				{
					releasedJump = false;
					if (groundTime > 0)
					{
						yMove = jumpStrength;
						allowDoubleJump = true;
						PlaySound("jump");
					}
					else if (allowDoubleJump)
					{
						yMove = jumpStrength;
						allowDoubleJump = false;
						PlaySound("jump2");
					}
				}
			}
			else
			{
				releasedJump = true;
			}
			
			// Gravity is applied in the same step as a jump, so yMove after a jump is 0.19, not
			// 0.2.
			yMove -= gravityStrength;
			RaycastHit vertHit = new RaycastHit();
			// The ray reaches as far as this step's fall, so a fast drop cannot pass through the floor.
			if (yMove <= 0 && Physics.Raycast(new Ray(transform.position, -worldUp), out vertHit, playerRadius - yMove, playerMask))
			{
				// Snaps the centre to exactly playerRadius above the hit point, whatever the fall
				// speed was.
				transform.position = vertHit.point + worldUp*playerRadius;
				if (airTime > 0)
				{
					PlaySound("land");
				}
				yMove = 0;
				// Only landing updates floorNormal; in the air it keeps the last floor's value.
				floorNormal = vertHit.normal;
				groundTime += 1;
				airTime = 0;
			}
			else
			{
				// Rising or nothing found below: move freely and count the step as airborne.
				transform.position += worldUp*yMove;
				groundTime = 0;
				airTime += 1;
			}
			
			// Animation is chosen only while the player has control and is not paused.
			DoAnimationStuff();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		PlaceShadow();
	}
	
	/// <summary>
	/// Checks run from top to bottom, each case hiding the ones below. Rising comes first, then
	/// falling, then the grounded cases by input size. All three models get the same clip so that
	/// whichever model is shown stays in step.
	/// </summary>
	void DoAnimationStuff()
	{
		if (yMove > 0)
		{
			// allowDoubleJump is still true after the first jump and false after the air jump,
			// which selects the double clip.
			if (allowDoubleJump)
			{
				playerModel.animation.CrossFade("rise", 0.1f);
				robotModel.animation.CrossFade("rise", 0.1f);
				playerModelB.animation.CrossFade("rise", 0.1f);
			}
			else
			{
				playerModel.animation.Play("double");
				robotModel.animation.Play("double");
				playerModelB.animation.Play("double");
			}
		}
		else
		{
			// Falling plays only once yMove is below -0.04, which takes about five steps after
			// leaving the floor, so short drops keep the current clip.
			if (yMove < gravityStrength*-4)
			{
				playerModel.animation.CrossFade("fall", 0.2f);
				robotModel.animation.CrossFade("fall", 0.2f);
				playerModelB.animation.CrossFade("fall", 0.2f);
			}
			else
			{
				// In the air with yMove between -0.04 and 0, nothing is chosen and the previous
				// clip continues.
				if (groundTime > 0)
				{
					// Stick length from 0 up to 0.5 walks at a fixed 0.6 speed.
					if (inputVector.magnitude > 0 && inputVector.magnitude < 0.5f)
					{
						playerModel.animation.CrossFade("walk", 0.4f);
						playerModel.animation["walk"].speed = 0.6f;
						
						robotModel.animation.CrossFade("walk", 0.4f);
						robotModel.animation["walk"].speed = 0.6f;
						
						playerModelB.animation.CrossFade("walk", 0.4f);
						playerModelB.animation["walk"].speed = 0.6f;
					}
					else
					{
						if (inputVector.magnitude >= 0.5f)
						{
							playerModel.animation.CrossFade("run", 0.4f);
							// The run speed follows the stick length, e.g. full stick with
							// dashScale 1 gives speed 1.
							playerModel.animation["run"].speed = inputVector.magnitude*dashScale;
							
							robotModel.animation.CrossFade("run", 0.4f);
							robotModel.animation["run"].speed = inputVector.magnitude*dashScale;
							
							playerModelB.animation.CrossFade("run", 0.4f);
							playerModelB.animation["run"].speed = inputVector.magnitude*dashScale;
							
							// normalizedTime % 1 is the position within the current loop. A step
							// sounds on entering the first half and again on entering the second
							// half, so two per cycle, timed from playerModel.
							if (leftStep)
							{
								if (playerModel.animation["run"].normalizedTime % 1 > 0 && playerModel.animation["run"].normalizedTime % 1 < 0.5f)
								{
									leftStep = false;
									PlaySound("step");
								}
							}
							else
							{
								if (playerModel.animation["run"].normalizedTime % 1 > 0.5f)
								{
									leftStep = true;
									PlaySound("step");
								}
							}
						}
						else
						{
							// Reached only with zero input; the forces length then chooses skid,
							// otherwise charge or idle.
							if (forcesVector.magnitude > 0.02f)
							{
								playerModel.animation.CrossFade("skid", 0.2f);
								
								robotModel.animation.CrossFade("skid", 0.2f);
								
								playerModelB.animation.CrossFade("skid", 0.2f);
							}
							else
							{
								if (charging)
								{
									playerModel.animation.CrossFade("charge", 0.4f);
									
									robotModel.animation.CrossFade("charge", 0.4f);
									
									playerModelB.animation.CrossFade("charge", 0.4f);
								}
								else
								{
									playerModel.animation.CrossFade("idle", 0.4f);
									
									robotModel.animation.CrossFade("idle", 0.4f);
									
									playerModelB.animation.CrossFade("idle", 0.4f);
								}
							}
						}
					}
				}
			}
		}
	}
	
	void PlaceShadow()
	{
		// Casts up to 50 units from the player against floorNormal, so the shadow follows the tilt
		// of the last floor landed on.
		Ray vertRay = new Ray(transform.position, -floorNormal);
		RaycastHit vertHit = new RaycastHit();
		
		int playerMask = 6951424;
		playerMask = ~playerMask;
		if (Physics.Raycast(vertRay, out vertHit, 50, playerMask))
		{
			// Only hits on these layers move the shadow; hits on other layers leave it where it
			// was.
			if (vertHit.collider.gameObject.layer == 0 || vertHit.collider.gameObject.layer == 14 || vertHit.collider.gameObject.layer == 15 || vertHit.collider.gameObject.layer == 16 || vertHit.collider.gameObject.layer == 18)
			{
				// Raised 0.05 along floorNormal so the plane sits just above the surface.
				shadowPlane.transform.position = vertHit.point + floorNormal*0.05f;
				// LookRotation points local z along the hit normal; the 90-degree turn about x
				// then brings the plane's local up onto that normal.
				shadowPlane.transform.rotation = Quaternion.LookRotation(vertHit.normal, new Vector3(1,0,0));
				shadowPlane.transform.Rotate(new Vector3(90,0,0));
				
				// The parent is chosen only when the hit object changes. The plane is parented
				// only to objects with zero rotation, so it moves with them; otherwise it is left
				// unparented.
				if (vertHit.collider.gameObject != currentShadowParent)
				{
					currentShadowParent = vertHit.collider.gameObject;
					if (currentShadowParent.transform.eulerAngles == new Vector3(0,0,0))
					{
						shadowPlane.transform.parent = currentShadowParent.transform;
					}
					else
					{
						shadowPlane.transform.parent = null;
					}
				}
			}
		}
		else
		{
			// With no hit in range, the plane goes 50 world units straight below the player,
			// regardless of floorNormal.
			shadowPlane.transform.position = new Vector3(transform.position.x, transform.position.y-50, transform.position.z);
		}
		
		
		
		
		
		// Assigning transform.parent keeps world scale, so the plane is detached, set to 0.2 by 1
		// by 0.2, and reattached. The parent's scale then does not change the shadow's size.
		Transform backupParent;
		if (shadowPlane.transform.parent != null)
		{
			backupParent = shadowPlane.transform.parent;
			shadowPlane.transform.parent = null;
			shadowPlane.transform.localScale = new Vector3(0.2f, 1, 0.2f);
			shadowPlane.transform.parent = backupParent;
		}
		else
		{
			shadowPlane.transform.localScale = new Vector3(0.2f, 1, 0.2f);
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{
		// Entering a layer-21 trigger takes its ScrollOffset and turns scrolling on; OnTriggerExit
		// turns it off.
		if (other.gameObject.layer == 21)
		{
			// This local variable hides the camScript field inside this block.
			ScrollCamScript camScript;
			camScript = (ScrollCamScript)other.gameObject.GetComponent(typeof(ScrollCamScript));
			scrollOffsetVector = camScript.ScrollOffset;
			scrollCam = true;
			print ("IN");
		}
		
		// One trigger may carry several scripts; button, checkpoint, portal and shock are each
		// checked in that order.
		ButtonScript buttonScript = (ButtonScript)other.gameObject.GetComponent(typeof(ButtonScript));
		if (buttonScript != null && !buttonScript.pressed)
		{
			buttonScript.Press();
			PlaySound("button");
		}
		
		CheckScript checkScript = (CheckScript)other.gameObject.GetComponent(typeof(CheckScript));
		// Entering the current checkpoint again does nothing, so it is not recorded twice.
		if (checkScript != null && other.gameObject != currentCheckpoint)
		{
			// Only the newest checkpoint is marked as the active one.
			if (currentCheckpoint != null)
			{
				((CheckScript)currentCheckpoint.GetComponent(typeof(CheckScript))).isCheck = false;
			}
			currentCheckpoint = other.gameObject;
			checkScript.isCheck = true;
			// Passes the trigger's position rather than the player's, plus the model's facing,
			// worldUp and the draining flag.
			masterScript.Checkpoint(other.transform.position, playerModel.transform.localEulerAngles, worldUp, draining);
			PlaySound("checkpoint");
		}
		
		PortalScript portalScript = (PortalScript)other.gameObject.GetComponent(typeof(PortalScript));
		if (portalScript != null)
		{
			// Clearing control first stops FixedUpdate from moving the player during the level
			// change.
			hasControl = false;
			masterScript.ChangeLevel(portalScript.targetLevel, portalScript.targetPos, portalScript.playerRotation, portalScript.newNormal);
		}
		
		ShockScript shockScript = (ShockScript)other.gameObject.GetComponent(typeof(ShockScript));
		if (shockScript != null && shockScript.activated)
		{
			// Only an activated shock kills; ShockScript sets that flag.
			hasControl = false;
			PlaySound("fail");
			masterScript.Die();
		}
	}
	
	void OnTriggerExit(Collider other) 
	{
		if (other.gameObject.layer == 21)
		{
			// Only the flag is cleared; scrollOffsetVector keeps the last zone's value.
			scrollCam = false;
			print ("OUT");
		}
	}
}
