/*
 * Grows the object by 0.025 per axis each physics step and destroys it after 15 steps.
 */
using UnityEngine;

public class PulseScript : MonoBehaviour 
{
	int life = 15;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void FixedUpdate () 
	{
		transform.localScale += new Vector3(0.025f, 0.025f, 0.025f);
		life -= 1;
		if (life < 1)
		{
			Destroy(gameObject);
		}
	}
}
