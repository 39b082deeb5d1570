/*
 * Fades the checkpoint's colour back toward the colour it started with, closing 0.5% of the gap
 * each physics step. While isCheck is set, it is drawn larger and spun by rotVec.
 */
using UnityEngine;

public class CheckScript : MonoBehaviour {
	
	public Color checkColor=Color.white;
	private Color targetColor=Color.white;
	
	public bool isCheck=false;
	public Vector3 rotVec;

	// Use this for initialization
	void Start () {
	
		targetColor=checkColor;
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		checkColor.r-=(checkColor.r - targetColor.r)*0.005f;
		checkColor.g-=(checkColor.g - targetColor.g)*0.005f;
		checkColor.b-=(checkColor.b - targetColor.b)*0.005f;
		
		renderer.material.color=checkColor;
		
		if(isCheck){
			transform.localScale=new Vector3(0.5f,0.5f,0.5f);
			
			transform.Rotate(rotVec);
		}
		else{
			transform.localScale=new Vector3(0.35f,0.35f,0.35f);
		}
		
	}
}
