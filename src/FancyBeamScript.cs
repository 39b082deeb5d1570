/*
 * Scrolls the beam's two texture layers each physics step, the first down by 0.01 and the second
 * sideways by 0.005, then writes both arrays back to the mesh.
 */
using UnityEngine;

public class FancyBeamScript : MonoBehaviour {

	
	private Mesh meshy;
	private Vector2[] uvArray;
	private Vector2[] uvArray2;
	// Use this for initialization
	void Start () {
		
		MeshFilter meshFilter = (MeshFilter)GetComponent("MeshFilter");
		meshy = meshFilter.mesh;
		uvArray=meshy.uv;
		uvArray2=meshy.uv2;

		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		for(int i=0;i<uvArray.Length;i++){
			uvArray[i].y-=0.01f;
			
			uvArray2[i].x+=0.005f;
		}
		
		
		meshy.uv=uvArray;
		meshy.uv2=uvArray2;
		
	}
}
