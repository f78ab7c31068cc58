/*
 * Keeps a single persistent music player across scenes. It plays music in scenes indexed 0 to 2
 * and pauses it in any later scene.
 */
using UnityEngine;
using UnityEngine.UI;
using StartApp;

public class SoundController : MonoBehaviour {

	#region variable
	
	public AudioSource music;

	#endregion

	#region Singleton
	private static SoundController instance = null;
	public static SoundController Instance 
	{
		get { return instance; }
	}
	
	void Awake()
	{
		// A second copy created when a scene reloads destroys itself, so only the first instance
		// survives.
		if (instance != null && instance != this) 
		{
			Destroy(this.gameObject);
			return;
		} 
		else 
		{
			instance = this;
		}
		DontDestroyOnLoad(this.gameObject);
	}
	#endregion

	// Update is called once per frame
	void Update () 
	{
		// Scenes above index 2 pause the music, and it resumes when a lower scene loads.
		if (Application.loadedLevel > 2)
			music.Pause ();
		else			
		if (!music.isPlaying)
			music.Play ();
	}
}
