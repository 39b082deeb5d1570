/*
 * Drives the camera's input. Start caches the player's objects and saves the camera's starting
 * pose as both the real pose and the display pose, along with the player base's axes. While the
 * player is not paused, Update adds right-stick and mouse motion into stickInput and mouseInput,
 * and the invert flags flip the signs. It also times how long each of these has stayed near zero.
 * CamShake only stores the strength it is given.
 */
using UnityEngine;

public class CamScriptB : MonoBehaviour {
	
	private GameObject playerObj;
	private GameObject playerModel;
	private GameObject playerBase;
	private PlayerControl playerScript;
	
	
	
	private GameObject hudCam2;
	
	private GameObject showFallDirArrow;
	
	private float timeSinceMouse=0;
	private float timeSinceStick=0;
	
	
	// Use this for initialization
	
	void Start () {
		
		hudCam2 = GameObject.Find("hudCam2");
		
		showFallDirArrow = GameObject.Find("ShowFallDirection");
	
		playerObj = GameObject.Find("Player");
		playerModel = GameObject.Find("PlayerModel");
		playerBase = GameObject.Find("PlayerBase");
		mariaMesh=GameObject.Find("Maria");
		mariaMeshB=GameObject.Find("MariaOTFTB");
		roboMesh=GameObject.Find("RoboSarah");
		
		playerScript = (PlayerControl)playerObj.GetComponent("PlayerControl");
		
		realCam = GameObject.Find("Main Camera Real");
		
		// Real and display pose start equal, so there is no gap to close on the first frame.
		realPos = transform.position;
		displayPos = realPos;
		
		realRot = transform.rotation;
		displayRot = realRot;
		
		
		
		// The base's axes at start are kept so later frames can be compared against them.
		oldPlayerBaseRight = playerBase.transform.right;
		oldPlayerBaseup = playerBase.transform.up;
		oldPlayerBaseFwd = playerBase.transform.forward;
		
		
	}
	
	public Vector3 realPos;
	public  Quaternion realRot;
	
	private Vector3 displayPos;
	private Quaternion displayRot;
	
	private Vector3 mouseInput;
	private Vector3 stickInput;
	
	private int camHoldCount=0;
	
	private GameObject realCam;
	
	// Update is called once per frame
	void Update () {
		
		
		if(!playerScript.paused){
			
			if(!playerScript.invertCamX){
				
				// Stick rates are 60 per second, scaled by deltaTime so they hold at any frame
				// rate; the mouse axes already give the movement since the last frame, so the
				// mouse takes 145 per unit of it, unscaled.
				stickInput.y+=60*Input.GetAxis("HorizontalB")*Time.deltaTime;
				// While Cam is held, the movement stick also turns the camera, on top of the right
				// stick.
				if(Input.GetButton("Cam")){
					stickInput.y+=60*Input.GetAxis("Horizontal")*Time.deltaTime;
				}
				mouseInput.y+=145*Input.GetAxis("Mouse X");
			}
			else{
				stickInput.y-=60*Input.GetAxis("HorizontalB")*Time.deltaTime;
				if(Input.GetButton("Cam")){
					stickInput.y-=60*Input.GetAxis("Horizontal")*Time.deltaTime;
				}
				mouseInput.y-=145*Input.GetAxis("Mouse X");
			}
			
			
			if(!playerScript.invertCamY){
				stickInput.x+=60*Input.GetAxis("VerticalB")*Time.deltaTime;
				if(Input.GetButton("Cam")){
					// The Vertical axis read while Cam is held is added with the opposite sign to
					// VerticalB, here and in the inverted branch alike.
					stickInput.x-=60*Input.GetAxis("Vertical")*Time.deltaTime;
				}
				mouseInput.x-=145*Input.GetAxis("Mouse Y");
			}
			else{
				stickInput.x-=60*Input.GetAxis("VerticalB")*Time.deltaTime;
				if(Input.GetButton("Cam")){
					stickInput.x+=60*Input.GetAxis("Vertical")*Time.deltaTime;
				}
				mouseInput.x+=145*Input.GetAxis("Mouse Y");
			}
				
				
				
				
			// Each timer grows while its accumulated vector is shorter than 0.01 and drops back to
			// zero otherwise.
			if(mouseInput.magnitude< 0.01f){
				timeSinceMouse+=Time.deltaTime;
			}
			else{
				timeSinceMouse=0;	
			}
			
			if(stickInput.magnitude< 0.01f){
				timeSinceStick+=Time.deltaTime;
			}
			else{
				timeSinceStick=0;				
			}
		
		
		}

	}
	
	private bool firstPersonMode=false;
	private bool allowFPtoggle=true;
	
	private GameObject mariaMesh;
	private GameObject mariaMeshB;
	private GameObject roboMesh;
	
	

	
	private float fallDirRot;
	
	
	private Vector3 theCamNormal;
	private Vector3 oldPlayerBaseRight;
	private Vector3 oldPlayerBaseup;
	private Vector3 oldPlayerBaseFwd;
	
	
	
	private float realCamDist;
	private float camShakeStrength=0;
	public void CamShake(float shakeStrength){
		
		camShakeStrength = shakeStrength;
		
	}

	
}
