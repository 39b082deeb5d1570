using UnityEngine;

public class ButtonScript : MonoBehaviour {

	public string buttonID="";
	public bool pressed = false;
	private Color buttonColor;
	private Color targetColor;
	
	private GameObject theButton;
	
	public GameObject[] unpressArray;
	
	
	private MasterScript masterScript;
	
	// Use this for initialization
	void Start () {
		
		theButton = transform.Find("buttonTop").gameObject;
		
		GameObject scriptObj = GameObject.Find("MasterObj");
		masterScript = (MasterScript)scriptObj.GetComponent(typeof(MasterScript));
		
		// The colour starts at the colour of the current state, with nothing to ease.
		if(pressed){
			targetColor=Color.green;
		}
		else{
			targetColor=Color.red;
		}
		buttonColor=targetColor;
		
	}
	
	/// <summary>
	/// Presses this button, reports it, and unpresses each button in unpressArray.
	/// </summary>
	public void Press(){
		
		pressed=true;
		targetColor=Color.green;
		masterScript.ButtonChange(buttonID,true);
		
		for(int i=0;i<unpressArray.Length;i++){
			ButtonScript bScript = (ButtonScript)unpressArray[i].GetComponent("ButtonScript");
			bScript.UnPress();
		}
		
	}
	
	public void UnPress(){
		
		pressed=false;
		targetColor=Color.red;
		masterScript.ButtonChange(buttonID,false);
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		// The colour moves 5% of the remaining gap toward the target each fixed step, an
		// exponential ease.
		buttonColor-=(buttonColor - targetColor)*0.05f;
	
		theButton.renderer.material.color=buttonColor;
		
		
	}
	
}
