/*
 * Ties the trail's length to the player's particle count, and fades its tint in while superMode is
 * on.
 */
using UnityEngine;

public class EmitterControl : MonoBehaviour {

	private PlayerControl playerScript;
	
	private TrailRenderer trail;
	
	private float particleNum;
	// Use this for initialization
	void Start () {
		
		GameObject player = GameObject.Find("Player");
		
		playerScript = (PlayerControl)player.GetComponent("PlayerControl");
		
		trail = (TrailRenderer)GetComponent("TrailRenderer");
		
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		// This eases 10% per step toward half the player's count; with a count of 10 it settles at
		// 5, which gives a trail time of 2.
		particleNum -= (particleNum - (playerScript.particleNum*0.5f))*0.1f;
		
		trail.time = particleNum*0.4f;
		
		Color theCol=trail.material.GetColor("_TintColor");
		
		if(playerScript.superMode){
			// Alpha eases toward 0.4 in superMode and toward 0 otherwise, 10% of the gap each
			// step.
			theCol.a=theCol.a - (theCol.a - 0.4f)*0.1f;
		}
		else{
			
			theCol.a=theCol.a - (theCol.a - 0f)*0.1f;
		}
		
		trail.material.SetColor("_TintColor",theCol);
	
	}
}
