/*
 * Moves its object each frame so that the selected car stays at a fixed point in the camera view.
 * The car's index comes from the CAR PlayerPrefs key, read once in Start.
 */
using UnityEngine;

public class SmoothFollow2D : MonoBehaviour
{

	#region variable

	private int carId;
	private Vector3 velocity = Vector3.zero;
	public Transform[] target = new Transform[4];

	#endregion

	// Use this for initialization
	void Start ()
	{
		carId = PlayerPrefs.GetInt ("CAR");
	}

	// Update is called once per frame
	void Update ()
	{
		if (target [carId]) {

			Vector3 point = camera.WorldToViewportPoint (target [carId].position); 
			// delta is the world offset between the target and the viewport point (0.2, 0.5),
			// which places the car 20% in from the left edge and centered vertically.
			Vector3 delta = target [carId].position - camera.ViewportToWorldPoint (new Vector3 (0.2f, 0.5f, point.z));
			Vector3 destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp (transform.position, destination, ref velocity, 0f);
		}
	}



}
