using UnityEngine;

public class ButtonScript : MonoBehaviour {

	public string buttonID="";
	public bool pressed = false;
	private Color buttonColor;
	private Color targetColor;
	
	private GameObject theButton;
	
	public GameObject[] unpressArray;
	
	
	private MasterScript masterScript;
	
	// Update is called once per frame
	void FixedUpdate () {
		
		// The colour moves 5% of the remaining gap toward the target each fixed step, an
		// exponential ease.
		buttonColor-=(buttonColor - targetColor)*0.05f;
	
		theButton.renderer.material.color=buttonColor;
		
		
	}
	
}
