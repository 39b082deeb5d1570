/*
 * Each physics step turns the arrow to face away from the player's worldUp and adds a one-degree
 * roll about its z axis. It then keeps only 10% of that change from the previous rotation, so the
 * arrow swings there smoothly.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour {
	
	private PlayerControl playerScript;

	// Use this for initialization
	void Start () {
	
		GameObject player=GameObject.Find("Player");
		
		if(player!=null){
			playerScript=(PlayerControl)player.GetComponent("PlayerControl");
		}
		
		
	
	}
	
	
	
	
	// Update is called once per frame
	void FixedUpdate () {
	
		
		Quaternion theRot = transform.rotation;
		
		if(playerScript!=null){
			transform.LookAt(transform.position - playerScript.worldUp);
		}
		transform.Rotate(0,0,1);
		
		transform.rotation=Quaternion.Slerp(theRot,transform.rotation,0.1f);
		
		
	}
}
