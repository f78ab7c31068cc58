/*
 * Marks the level finished and plays a sound whenever the car touches it.
 */
using UnityEngine;

public class FinishChecker : MonoBehaviour
{
	public AudioSource finishSound;

	void OnCollisionEnter2D(Collision2D col)
	{
		// Nothing stops repeated car contacts from replaying the sound.
		if(col.gameObject.tag.Equals("Car"))
		{
			GameController.finish = true;
			finishSound.Play();
		}
	}

}
