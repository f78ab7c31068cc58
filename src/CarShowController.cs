using UnityEngine;

public class CarShowController : MonoBehaviour
{
	/// <summary>
	/// Starts at 5 and cycles 0..19. The second half mirrors the first, so rotation cancels each
	/// cycle.
	/// </summary>
	private int count;

	// Use this for initialization
	void Start ()
	{
		count = 5;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(count < 10)
		{
			transform.Rotate(0f, 0f, Mathf.Sin(count) / 2);
		}
		else
		{
			transform.Rotate(0f, 0f, -Mathf.Sin(count - 10) / 2);
		}

		count = (count + 1) % 20;
	}
}
