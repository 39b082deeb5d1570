/*
 * With a linked button, activated becomes !inverted while it is pressed and inverted otherwise.
 * The renderer shows only while activated, and PlayerControl kills on touching an activated shock.
 */
using UnityEngine;

public class ShockScript : MonoBehaviour 
{
	public GameObject buttonThing;
	ButtonScript buttonScript;
	public bool inverted;
	public bool activated = true;

	void Start () 
	{
		if (buttonThing != null)
		{
			buttonScript = buttonThing.GetComponent<ButtonScript> ();
		}
	}
	

	void FixedUpdate () 
	{
		if (buttonThing != null)
		{
			if (buttonScript.pressed)
			{
				activated = !inverted;
			}
			else
			{
				activated = inverted;
			}
		}
		
		if (activated)
		{
			gameObject.renderer.enabled = true;
		}
		else
		{
			gameObject.renderer.enabled = false;
		}
	}
}
