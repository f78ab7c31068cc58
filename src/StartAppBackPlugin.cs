using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

	void Start() {
		StartApp.StartAppWrapper.loadAd();		
	}

	void Update ()
	{
		// Quits only when onBackPressed returns false for this object's name.
		if( Input.GetKeyUp(KeyCode.Escape) &&
		    !StartApp.StartAppWrapper.onBackPressed(this.gameObject.name) )
		{
			exit();
		}
	}
		
	void exit() // a method is not actually needed:
	{             // Application.Quit() can be called directly
		
		Application.Quit();
		
	}
}
