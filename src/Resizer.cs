/*
 * Keeps the window near a 1.78 width-to-height ratio by resetting the resolution whenever the
 * screen width or height changes, with width taking priority.
 */
using UnityEngine;

public class Resizer : MonoBehaviour {
	
	private int lastWidth;
	private int lastHeight;
	
	float height = 680;
	float width = 1210;
	
	
	void Start () {
		lastWidth = Screen.width;
		lastHeight = Screen.height;
	}
	
	void AspectFixer() {
		
		// Storing the requested size means the next frame sees no change if the window takes this
		// size.
		lastWidth = (int)width;
		lastHeight = (int)height;
		Screen.SetResolution((int)width, (int)height, false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Screen.width != lastWidth) {
			width = Screen.width;
			// For example, a width of 1280 gives a height of 719.1, which AspectFixer truncates to
			// 719.
			height = Screen.width/1.78f;
			AspectFixer();
		}
		else if(Screen.height != lastHeight) {
			height = Screen.height;
			width = Screen.height*1.78f;
			AspectFixer();
		}
		
		Debug.Log("Size: " + Screen.width + "x" + Screen.height);
		
	}
}
