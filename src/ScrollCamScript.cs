/*
 * Holds the camera offset PlayerControl reads on entering a layer-21 trigger.
 */
using UnityEngine;

public class ScrollCamScript : MonoBehaviour 
{
	public Vector3 ScrollOffset;
}
