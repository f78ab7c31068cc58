/*
 * Ends the run when the attached body touches the ground, playing the death sound once.
 */
using UnityEngine;

public class DieChecker : MonoBehaviour
{
	public AudioSource deadSound;

	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag.Equals("Ground"))
		{
			// Guard keeps later ground contacts from replaying the sound.
			if(!GameController.dead)
			{
				GameController.dead = true;
				deadSound.Play();
			}
		}
	}
}
