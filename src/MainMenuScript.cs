/*
 * Runs the title screen. A demo level loads additively behind a fader, the camera loops through
 * four fixed shots, and a click fades to full before loading the game scene.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {
	
	private float fadeAlpha=1f;
	private string gameState="FADEIN";
	private string nextLevel="demo5A";
	public Texture2D faderImg;
	
	private int camLoc;
	private int camTime;
	
	
	// Use this for initialization
	void Start () {
		
		transform.eulerAngles=new Vector3(-20,45,0);
		transform.position = new Vector3(10,10,-4);
		
		
		Application.LoadLevelAdditive(nextLevel);
	
	}
	
	void OnGUI(){
		
		Color guiColor = GUI.color;
		guiColor.a=fadeAlpha;
		GUI.color = guiColor;
		
		// The fader is drawn only while alpha is above zero, oversized by 20 pixels on each side
		// so no edge shows.
		if(fadeAlpha>0){
			Rect theRect = new Rect(-20,-20,Screen.width+40,Screen.height+40);
			GUI.DrawTexture(theRect,faderImg);
		}
		
	}
	
	private bool allowGameStart=false;
	
	void FixedUpdate () {
		
		if(gameState=="FADEOUT"){
			fadeAlpha+=0.03f;
			if(fadeAlpha>=1){
				switchNow();
				gameState="FADEIN";
			}
		}
		else if(gameState=="FADEIN"){
			fadeAlpha-=0.03f;
			// Alpha starts at 1 and drops 0.03 per step, so the menu takes input after 34 steps.
			if(fadeAlpha<0){
				gameState="MENU";
			}
		}
		else if(gameState=="MENU"){
			// A click counts only after the button has been seen released, so a press held from
			// before the menu appeared does not start the game.
			if(Input.GetButton("LeftClick")){
				if(allowGameStart){
					allowGameStart=false;
					gameState="GAMESTART";
				}
			}
			else{
				allowGameStart=true;
			}
		}
		else if(gameState=="GAMESTART"){
			fadeAlpha+=0.03f;
			if(fadeAlpha>=1){
				Application.LoadLevel("GameScene");
			}
		}
		
		
		
		camTime++;
		
		// Each shot drifts 0.01 per step and lasts 601 steps before cutting to the next. The
		// checks are separate ifs, so the new shot also moves once in the step it is set.
		if(camLoc==0){
			transform.position+=new Vector3(-0.01f,0,0);
			if(camTime>600){
				camTime=0;
				camLoc=1;
				transform.position = new Vector3(80.1f,59.5f,-0.7f);
				transform.eulerAngles=new Vector3(0,247.6f,0);
			}
		}
		if(camLoc==1){
			transform.position+=new Vector3(0,-0.01f,0);
			if(camTime>600){
				camTime=0;
				camLoc=2;
				
				transform.eulerAngles=new Vector3(60,135,0);
				transform.position = new Vector3(21.5f,113.4f,-2.5f);
			}
		}
		
		if(camLoc==2){
			transform.position+=new Vector3(-0.01f,0,0);
			if(camTime>600){
				camTime=0;
				camLoc=3;
				transform.eulerAngles=new Vector3(0,120,0);
				transform.position = new Vector3(-6.4f,22,-4);
			}
		}
		
		if(camLoc==3){
			transform.position+=new Vector3(0,0.01f,0);
			if(camTime>600){
				camTime=0;
				camLoc=0;
				transform.eulerAngles=new Vector3(-20,45,0);
				transform.position = new Vector3(10,10,-4);
			}
		}
		
	}
	
	/// <summary>
	/// Replaces the demo by destroying LevelRoot and loading nextLevel additively again.
	/// </summary>
	void switchNow(){
		
		GameObject levelRoot = GameObject.Find("LevelRoot");
		
		Destroy(levelRoot);
		
		Application.LoadLevelAdditive(nextLevel);
		
		
	}
}
