/*
 * Swaps the gas and brake pedal sprites between their idle and pressed objects while the mouse or
 * touch is held on them. Each frame, Update raycasts at the pointer and picks press or release,
 * and the two bool flags keep each swap from repeating on every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using StartApp;

public class MoveController : MonoBehaviour {

	public GameObject gas;
	public GameObject gas1;
	public GameObject brake;
	public GameObject brake1;

	#region variable

	private bool onPressGas;
	private bool onPressBrake;

	#endregion

	// Use this for initialization
	void Start () 
	{
		gas.SetActive (true);
		gas1.SetActive (false);
		brake.SetActive (true);
		brake1.SetActive (false);
		
		//initState
		onPressGas = false;
		onPressBrake = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButton (0)) 
		{
			RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			// Only the last raycast hit is tested. l is -1 when nothing is hit, and the l >= 0
			// checks then fall through to release.
			int l = hit.Length - 1;
			// Sliding off the pedal while still holding releases it.
			if (l >= 0 && hit[l].collider != null && hit[l].collider.tag == "Gas")
			{
				if (!onPressGas)
					DoFirstGas();
			}
			else
				EndGas();

			if (l >= 0 && hit[l].collider != null && hit[l].collider.tag == "Brake")
			{
				if (!onPressBrake)
					DoFirstBrake();
			}
			else 
				EndBrake();
		} 
		else 
		{
			// With no button held, only pedals that are currently pressed get released.
			if (onPressGas)
				EndGas();
			if (onPressBrake)
				EndBrake();
		}
		
	}

	#region func drive

		private void DoFirstGas()
		{
			gas.SetActive (false);
			gas1.SetActive (true);
			onPressGas = true;
		}
		private void EndGas()
		{
			gas.SetActive (true);
			gas1.SetActive (false);
			onPressGas = false;
		}

		private void DoFirstBrake()
		{
			brake.SetActive (false);
			brake1.SetActive (true);
			onPressBrake = true;
		}
		private void EndBrake()
		{
			brake.SetActive (true);
			brake1.SetActive (false);
			onPressBrake = false;
		}
		#endregion
}
