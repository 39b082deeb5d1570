/*
 * Steps the mesh's texture coordinates: every third physics step all x values shift by 0.25. On
 * every fourth such shift y also moves by 0.25, and the counter then resets.
 */
using UnityEngine;

public class ShockUVScript : MonoBehaviour 
{
	Mesh meshy;
	Vector2[] uvArray;
	int frameOffset = 0;
	int yChangeTimer = 0;

	void Start () 
	{
		MeshFilter thisFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshy = thisFilter.mesh;
		uvArray = meshy.uv;
	}
	
	void FixedUpdate () 
	{
		frameOffset -= 1;
		if (frameOffset < 1)
		{
			frameOffset += 3;
			yChangeTimer += 1;
			
			for (int i = 0; i < uvArray.Length; i++)
			{
				uvArray[i].x = uvArray[i].x+0.25f;
				if (yChangeTimer == 4)
				{
					uvArray[i].y = uvArray[i].y+0.25f;
				}
			}
			meshy.uv = uvArray;
			if (yChangeTimer == 4)
			{
				yChangeTimer = 0;
			}
		}
	}
}
