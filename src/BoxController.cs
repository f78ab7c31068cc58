/*
 * Gift box that adds a point when the car touches it, then hides itself at its starting spot until
 * GameController reactivates it.
 */
using UnityEngine;

public class BoxController : MonoBehaviour
{
	public GameObject centerCar;
	private Vector3 v3;

	// Use this for initialization
	void Awake()
	{
		gameObject.SetActive(true);
		v3 = transform.localPosition;
	}
	

	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag.Equals("Car"))
		{
			GameController.score++;
		}

		// Restoring the local position recorded in Awake lets the parent group carry the box
		// forward at its original offset.
		transform.localPosition = v3;
		gameObject.SetActive(false);
	}
}
