using UnityEngine;

/// <summary>
/// Laser that moves and turns from its placed pose by a relative offset over a cycle.
/// </summary>
public class LazerScript : MonoBehaviour {
	
	
	public GameObject[] unpressArray;
	public bool pingpong = false;
	
	
	public Vector3 endPos;
	public Vector3 endRot;
	public float cycleTime;
	public int waitA=0;
	public int waitB=0;
	public int startDelay=0;
	
	private Vector3 moveSpeed;
	private Vector3 rotSpeed;
	
	private Vector3 startPos;
	private Vector3 startRot;
	
	private int waitCounter=0;
	private int startCount=0;
	
	private bool directionA=true;
	
	
	private LineRenderer lineRenderer;
	private int currentTime=0;
	
	private Color targetColor = new Color(0.5f,0,0);
	
	private bool flickFlock=false;
	private int flickTime=0;
	
	
	
	// Use this for initialization
	void Start () {
		
		// Speeds are per step: the offset divided by cycleTime, so a zero cycleTime gives infinite
		// or NaN speeds.
		moveSpeed=endPos/cycleTime;
		rotSpeed=endRot/cycleTime;
		
		startPos=transform.position;
		startRot=transform.eulerAngles;
		
		// endPos and endRot arrive as offsets and become absolute targets here, so they must be
		// read only after Start.
		endPos=startPos+endPos;
		endRot=startRot+endRot;
		
		lineRenderer = GetComponent<LineRenderer>();
		
		// World space is used so line points stay put when the laser moves.
		lineRenderer.useWorldSpace=true;
	
		renderer.material.SetColor("_Emission", targetColor);
	}
	
	/// <summary>
	/// After startDelay steps the laser moves for cycleTime steps, lands on the end pose and waits
	/// waitA steps; with pingpong it comes back the same way and waits waitB steps, else it starts
	/// again from the placed pose.
	/// </summary>
	void FixedUpdate () {
		
		if(startCount<startDelay){
			startCount++;
		}
		else if(waitCounter>0){
			waitCounter--;
		}
		else{
			currentTime++;
			
			// Each pose is worked out from where this way began, so no error builds up.
			if(directionA){
				transform.position=startPos+moveSpeed*currentTime;
				transform.eulerAngles=startRot+rotSpeed*currentTime;
			}
			else{
				transform.position=endPos-moveSpeed*currentTime;
				transform.eulerAngles=endRot-rotSpeed*currentTime;
			}
			
			if(currentTime>=cycleTime){
				currentTime=0;
				if(directionA){
					transform.position=endPos;
					transform.eulerAngles=endRot;
					waitCounter=waitA;
					directionA=!pingpong;
				}
				else{
					transform.position=startPos;
					transform.eulerAngles=startRot;
					waitCounter=waitB;
					directionA=true;
				}
			}
		}
		
	}
	
}
