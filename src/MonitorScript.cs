/*
 * Shows how many of its buttons are pressed as "n / total", and sets activated with the green
 * texture only when all of them are pressed; otherwise the texture is red. An empty array reads "0
 * / 0" and counts as activated.
 */
using UnityEngine;

public class MonitorScript : MonoBehaviour {
	
	public GameObject[] buttons;
	private TextMesh monitorText;
	
	public bool activated;
	
	
	public Texture2D texRed;
	public Texture2D texGreen;
	
	private Renderer planeRenderer;
	
	// Use this for initialization
	void Start () {
	
		monitorText = (TextMesh)transform.Find("MonitorText").gameObject.GetComponent("TextMesh");
		planeRenderer = (Renderer)transform.Find("MonitorPlane").gameObject.GetComponent("Renderer");
		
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
		
		monitorText.text=pressedCount.ToString()+" / "+buttons.Length.ToString();
		
		
		if(pressedCount==buttons.Length){
			
			activated = true;
			// The texture is swapped only when it differs from the one already set, not on every
			// step.
			if(planeRenderer.material.GetTexture("_MainTex")!=texGreen){
				
				planeRenderer.material.SetTexture("_MainTex",texGreen);
				
			}
			
		}
		else{
			activated = false;
			if(planeRenderer.material.GetTexture("_MainTex")!=texRed){
				
				planeRenderer.material.SetTexture("_MainTex",texRed);
				
			}
			
		}
		
	}
}
