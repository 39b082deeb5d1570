/*
 * Scrolls this mesh's texture. Start copies the uv array, and each physics step adds 0.005 to y
 * and 0.0005 to x and writes it back. PlayerControl reads the public fields when the player
 * touches the portal.
 */
using UnityEngine;

public class PortalScript : MonoBehaviour 
{
	public string targetLevel;
	public Vector3 targetPos;
	public Vector3 playerRotation;
	public string buttonActivate;
	public Vector3 newNormal;
	Mesh meshy;
	Vector2[] uvArray;
	// Use this for initialization
	void Start () 
	{
		MeshFilter thisFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshy = thisFilter.mesh;
		uvArray = meshy.uv;
	}
	
	void FixedUpdate()
	{
		for (int i = 0; i < uvArray.Length; i++)
		{
			uvArray[i].y = uvArray[i].y+0.005f;
			uvArray[i].x = uvArray[i].x+0.0005f;
		}
		meshy.uv = uvArray;
	}
}
