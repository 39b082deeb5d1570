/*
 * Rotates by rotVec each physics step; with additiveRot, rotVec grows by its starting value each
 * step, so the spin speeds up.
 */
using UnityEngine;

public class SpinScript : MonoBehaviour 
{
	public Vector3 rotVec = new Vector3(0,0,0);
	Vector3 addRot = new Vector3(0,0,0);
	public bool additiveRot;

	// Use this for initialization
	void Start () 
	{
		addRot = rotVec;
	}
	
	void FixedUpdate() 
	{
		transform.Rotate(rotVec);
		if (additiveRot)
		{
			rotVec += addRot;
		}
	}
}
