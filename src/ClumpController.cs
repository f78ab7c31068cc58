/*
 * Obstacle removed for good as soon as the car touches it.
 */
using UnityEngine;

public class ClumpController : MonoBehaviour
{
	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag.Equals("Car"))
		{
			Destroy(gameObject);
		}
	}
}
