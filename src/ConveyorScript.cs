using UnityEngine;

public class ConveyorScript : MonoBehaviour {
	
	private Mesh meshy;
	public float theSpeed=0.1f;
	public float uvSpeed=0.005f;

	private Vector2[] uvs;
	
	// Use this for initialization
	void Start () {
		
		meshy = ((MeshFilter)GetComponent("MeshFilter")).mesh;
		
		// The uv array is a copy, so the edited copy must be written back each step.
		uvs = meshy.uv;
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		for(int i=0;i<uvs.Length;i++){
			// V coordinates grow without limit; the texture must wrap for the scroll to keep
			// looking right.
			uvs[i].y+=uvSpeed;
		}
		
		meshy.uv = uvs;
		
		
		
	}
}
