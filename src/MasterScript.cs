/*
 * Keeps one persistent manager that loads levels additively, fades the screen through a FADEOUT
 * and FADEIN state machine, and remembers button states across loads and deaths. Buttons report to
 * ButtonChange, which writes into buttonMemories. Checkpoint and switchNow snapshot that list into
 * buttonMemoriesAtCheckpoint, and Die restores the list from the snapshot. ChangeLevel and Die
 * only set state; the level swap happens in FixedUpdate once the fade is full, and when fade-in
 * ends the stored states are pushed back onto every button tagged "button".
 */
using UnityEngine;
using System.Collections;


public class MasterScript : MonoBehaviour {
	
	/// <summary>
	/// The struct is stored boxed in ArrayLists, so each read is a copy.
	/// </summary>
	private struct buttonMemory
	{
		// Private fields, cannot be accessed outside of this class
		private string buttonID_s;
		private bool pressed_s;
				
		

		public buttonMemory(string buttonID_in,bool pressed_in){
			buttonID_s = buttonID_in;
			pressed_s = pressed_in;
		}
		
		public string buttonID{
			get{
				return buttonID_s;
			}
			set
			{   
				buttonID_s=value;
			}
		}	
		
		public bool pressed{
			get{
				return pressed_s;
			}
			set
			{   
				pressed_s=value;
			}
		}
		
	}
	
	
	
	
	
	private GameObject playerObj;
	private GameObject playerModel;
	private PlayerControl playerScript;
	
	private GameObject mainCam;
	
	public Vector3 nextRotation;
	public Vector3 nextPosition;
	public string nextLevel;
	public Vector3 checkpointNormal;
	
	private float fadeAlpha=0;
	public Texture2D faderImg;
	
	private string gameState="";
	
	public bool playerDrainAtCheck=true;
	
	
	/// <summary>
	/// Sets the state of every entry with this ID, or adds a new entry if none matches.
	/// </summary>
	public void ButtonChange(string buttonName,bool theChange){
		
		bool itsThere=false;
		
		for(int i=0;i<buttonMemories.Count;i++){
			
			if(((buttonMemory)buttonMemories[i]).buttonID==buttonName){
				itsThere=true;
				buttonMemory bMem = (buttonMemory)buttonMemories[i];
				bMem.pressed=theChange;
				// The cast gave a copy, so the changed struct must be stored back or the list
				// keeps the old value.
				buttonMemories[i]=bMem;
				
			}
			
		}
		
		if(!itsThere){
			buttonMemory bMem = new buttonMemory(buttonName,theChange);
			buttonMemories.Add(bMem);
		}		
		
	}
	
	private System.Collections.ArrayList buttonMemories = new System.Collections.ArrayList();
	private System.Collections.ArrayList buttonMemoriesAtCheckpoint = new System.Collections.ArrayList();
	
	void Start () {
		
		Application.targetFrameRate=60;
		
		// The manager and the button memory live on through every level load.
		DontDestroyOnLoad(gameObject);
		
		
		playerObj = GameObject.Find("Player");
		playerModel = GameObject.Find("PlayerModel");
		playerScript = (PlayerControl)playerObj.GetComponent("PlayerControl");
		
		
		mainCam = GameObject.Find("Main Camera");
		
		
		// switchNow is called directly here, so the first level loads without a fade.
		nextLevel = "level!";
		switchNow();
	
	}
	
	
	public void ChangeLevel(string NewLevel,Vector3 NewPos, Vector3 NewRot, Vector3 NewNormal){
		
		nextLevel=NewLevel;
		
		nextPosition=NewPos;
		nextRotation=NewRot;
		checkpointNormal=NewNormal;
		
		
		gameState="FADEOUT";
		
	}
	
	public void Checkpoint(Vector3 NewPos, Vector3 NewRot, Vector3 newNormal,bool playerDrain){
		
		
		
		nextPosition=NewPos;
		nextRotation=NewRot;
		checkpointNormal = newNormal;
		
		// Only the number of remembered buttons is compared, so flipping a button that is already
		// remembered does not trigger the flash.
		if(buttonMemories.Count!=buttonMemoriesAtCheckpoint.Count || playerDrainAtCheck!=playerDrain){
			print ("reflash, stuff changed!");
			playerScript.FlashCheck();
		}
		
		playerDrainAtCheck=playerDrain;
		
		buttonMemoriesAtCheckpoint = new System.Collections.ArrayList();
		
		// Copies each entry into a fresh list, so later presses leave the snapshot untouched.
		for(int i=0;i<buttonMemories.Count;i++){
			buttonMemory bMem = new buttonMemory("blank",false);
			buttonMemory bMem2 = (buttonMemory)buttonMemories[i];
			
			bMem.buttonID=bMem2.buttonID;
			bMem.pressed = bMem2.pressed;
			
			buttonMemoriesAtCheckpoint.Add(bMem);
		}
	
	}
	
	
	
	public void Die(){
		
	
		
		
		gameState="FADEOUT";
		
		
		// Die rebuilds the live list from the snapshot; the fade then reloads the level with those
		// states.
		buttonMemories = new System.Collections.ArrayList();
		
		for(int i=0;i<buttonMemoriesAtCheckpoint.Count;i++){
			buttonMemory bMem = new buttonMemory("blank",false);
			buttonMemory bMem2 = (buttonMemory)buttonMemoriesAtCheckpoint[i];
			
			bMem.buttonID=bMem2.buttonID;
			bMem.pressed = bMem2.pressed;
			
			buttonMemories.Add(bMem);
		}
		
	}
	
	void switchNow(){
		
		GameObject levelRoot = GameObject.Find("LevelRoot");
		
		Destroy(levelRoot);
		
		// "FINISH" leads to a plain LoadLevel, which replaces the scene; the manager survives it
		// and removes itself when fade-in ends.
		if(nextLevel!="FINISH"){
			
			Application.LoadLevelAdditive(nextLevel);
		
			playerObj.transform.position=nextPosition+checkpointNormal+new Vector3(0.001f,0,0.001f);   //fix corner glitch
			playerModel.transform.localEulerAngles=nextRotation;
			
			// The camera is snapped onto the player so it does not sweep across from its old spot.
			mainCam.transform.position=playerObj.transform.position;
			
		
			GameObject playerBase = GameObject.Find("PlayerBase");
			// Turns the base so its forward and up both follow checkpointNormal.
			playerBase.transform.LookAt(playerBase.transform.position+checkpointNormal,checkpointNormal);
		
			// Entering a level is also a checkpoint, so dying restores the states the player
			// arrived with.
			buttonMemoriesAtCheckpoint = new System.Collections.ArrayList();
			
			for(int i=0;i<buttonMemories.Count;i++){
				buttonMemory bMem = new buttonMemory("blank",false);
				buttonMemory bMem2 = (buttonMemory)buttonMemories[i];
				
				bMem.buttonID=bMem2.buttonID;
				bMem.pressed = bMem2.pressed;
				
				buttonMemoriesAtCheckpoint.Add(bMem);
			}
		
		}
		else{
			
			Application.LoadLevel("FinishScene");
			
			
		}
		
		
	}
	
	void OnGUI(){
		
		Color guiColor = GUI.color;
		guiColor.a=fadeAlpha;
		GUI.color = guiColor;
		
		if(fadeAlpha>0){
			Rect theRect = new Rect(-20,-20,Screen.width+40,Screen.height+40);
			GUI.DrawTexture(theRect,faderImg);
		}
		
	}
	
	
	void FixedUpdate () {
	
	
		if(gameState=="FADEOUT"){
			// From 0, alpha reaches 1.02 after 34 steps of 0.03, and switchNow runs at that point.
			fadeAlpha+=0.03f;
			if(fadeAlpha>=1){
				switchNow();
				gameState="FADEIN";
			}
			
		}
	
		else if(gameState=="FADEIN"){
			fadeAlpha-=0.03f;
			if(fadeAlpha<0){
				
				gameState="PLAYING";
				playerScript.hasControl=true;
				
				
				if(Application.loadedLevelName=="FinishScene"){
					
					print ("going!");
					Destroy(gameObject);
				}
				
				
				// Every button in the loaded level takes its remembered state; buttons with no
				// entry are left alone.
				GameObject[] buttons = GameObject.FindGameObjectsWithTag("button");
				
				foreach(GameObject button in buttons){
					
					ButtonScript bScript = (ButtonScript)button.GetComponent("ButtonScript");
					
					for(int i=0;i<buttonMemories.Count;i++){
				
					buttonMemory bMem2 = (buttonMemory)buttonMemories[i];
				
						if(bMem2.buttonID==bScript.buttonID){
							if(bMem2.pressed){
								
								bScript.Press();
								
								}
							else{
								
								bScript.UnPress();
								
							}
							
						}
						
				
					}
					
					
				}
				
				
			}
			
		}
		
	}
	
}
