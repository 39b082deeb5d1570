using UnityEngine;

public class FinishScript : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
		// The cursor is released on entering this scene so the player can use the pointer again
		// after gameplay.
		Screen.lockCursor=false;
	
	}

}
