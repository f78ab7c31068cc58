using UnityEngine;

public class FakeController : MonoBehaviour
{
	public GameObject r;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Copies only r's world position each frame; rotation and scale stay its own.
		transform.position = r.transform.position;
	}
}
