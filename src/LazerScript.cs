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
		
		lineRenderer = (LineRenderer)GetComponent<LineRenderer>();
		
		// World space is used so line points stay put when the laser moves.
		lineRenderer.useWorldSpace=true;
	
		renderer.material.SetColor("_Emission", targetColor);
	}
	
}
