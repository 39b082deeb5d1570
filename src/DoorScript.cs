/*
 * Each physics step counts the pressed buttons and eases the progress bar toward the pressed
 * fraction. The door rises while all buttons are pressed and drops back otherwise, with a sound
 * played once on each change of state.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour {
	
	public GameObject[] buttons;
	
	public AudioClip doorOpen;
	public AudioClip doorClose;
	
	private Transform progressBar;

	public bool opened=false;
	
	// Use this for initialization
	void Start () {
	
		progressBar = transform.Find("progress");
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		int pressedCount=0;
		for(int i=0;i<buttons.Length;i++){
			
			
			ButtonScript bScript = (ButtonScript)buttons[i].GetComponent("ButtonScript");
			
			if(bScript.pressed){
				pressedCount++;
			}
			
		}
		
		if(pressedCount>0){
			// The width moves 20% of the remaining gap each step; with 1 of 4 buttons pressed the
			// target is 0.25.
			progressBar.localScale-=(progressBar.localScale - new Vector3(((pressedCount)/((float)buttons.Length)),1,1))*0.2f;
		}
		else{
			progressBar.localScale-=(progressBar.localScale - new Vector3(0.01f,1,1))*0.2f;
		}
		
		
		// An empty buttons array also matches here, so such a door opens at once.
		if(pressedCount==buttons.Length)
		{
			transform.localPosition-=(transform.localPosition - new Vector3(0,10,0))*0.02f;
			if(opened==false){
				opened=true;
				audio.clip=doorOpen;
				audio.volume=500;
				audio.PlayOneShot(audio.clip);
			}
			
		}
		else{
			if(opened){
				opened=false;
				audio.clip=doorClose;
				audio.volume=500;
				audio.PlayOneShot(audio.clip);
			}
			if(transform.localPosition.y>0){
				// The door falls 0.3 per step and is clamped so it stops at exactly zero.
				transform.localPosition-=new Vector3(0,0.3f,0);
				
				if(transform.localPosition.y<0){
					transform.localPosition=new Vector3(0,0,0);
				}
				
			}
		}
		
		
	}
}
