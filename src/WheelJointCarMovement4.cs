/*
 * Same car drive as the variant using the first joint, but it drives the second WheelJoint2D with
 * lower limits and rates. Gas and Brake taps or the Horizontal axis set the direction each physics
 * step. Motor speed is accelerated or engine-braked with a slope gravity term, clamped, and
 * written back. Update keeps the wheel visual on the rear wheel and spins it by speed.
 */
using UnityEngine;

public class WheelJointCarMovement4 : MonoBehaviour {

	private WheelJoint2D[] wheelJoints;
	public Transform centerOfMass;
	public Transform rearWheel;
	public Transform fakeWheel;
	public ParticleSystem soil;
	JointMotor2D motorBack;
	float dir;
	float torqueDir;
	float slope;
	bool isPressing=false;
	
	float maxFwdSpeed = -1500.0f;
	float maxBwdSpeed = 1000.0f;
	float accelerationRate = 600.0f;
	float decelerationRate = -500f;
	float gravity = 9.81f;

	// Use this for initialization
	void Start() {
		rigidbody2D.centerOfMass = centerOfMass.transform.localPosition;
		wheelJoints = gameObject.GetComponents<WheelJoint2D>();
		// Start must run before FixedUpdate; it needs at least two joints, and this struct copy is
		// written back each step.
		motorBack = wheelJoints[1].motor;
	}

	void FixedUpdate() {
		if (GameController.playing == false || GameController.dead == true)
			return;
		slope = transform.localEulerAngles.z;
		// Converts the angle to -180..180 so the sine and the 50 degree dust check see signed
		// tilt.
		if(slope >= 180)
			slope -= 360;
		
		if(Input.GetMouseButton(0)){
			RaycastHit2D[] rayColliders = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			
		int lastRayIndex = rayColliders.Length - 1;

		if (lastRayIndex >= 0 &&
		    		rayColliders[lastRayIndex].collider != null &&
		    		rayColliders[lastRayIndex].collider.tag == "Gas"){

				fakeWheel.transform.Rotate(Vector3.back * 20f);
				torqueDir = 1f;
				// Dust plays only while slow, under 5 in x, and not steeply tilted, 0.2 to the
				// right of the rear wheel.
				if (centerOfMass.gameObject.GetComponentInParent<Rigidbody2D>().velocity.x<5f && Mathf.Abs(slope)<50f) {
					soil.transform.position = rearWheel.position + new Vector3(0.2f, 0, 0);
					soil.Play();
				}
			} else if (lastRayIndex >= 0 &&
		    		rayColliders[lastRayIndex].collider != null &&
		    		rayColliders[lastRayIndex].collider.tag == "Brake"){
				fakeWheel.transform.Rotate(Vector3.back * -10f);
				torqueDir = -1f;
			} else
				torqueDir = Input.GetAxis("Horizontal");
		} else
			torqueDir = Input.GetAxis("Horizontal");

		if (torqueDir!=0)
		{
			rigidbody2D.AddTorque(0.0f * torqueDir);
		}
		else {
			rigidbody2D.AddTorque(0.0f);
		}
		
		// gas
		dir = torqueDir;
		if (dir!=0) {
			// With gas on flat ground at dt 0.02, the speed falls by 600*0.02 = 12 per step,
			// toward the -1500 forward limit.
			motorBack.motorSpeed =  Mathf.Clamp ( motorBack.motorSpeed - ( dir * accelerationRate - (gravity*Mathf.Sin(slope*Mathf.PI/180)*80) ) * Time.deltaTime, maxFwdSpeed, maxBwdSpeed);
		}
		
		// engine brake when not pushing gas pedal		
		if (dir==0 && motorBack.motorSpeed<0 || (dir==0 && motorBack.motorSpeed ==0 && slope<0))
			motorBack.motorSpeed = Mathf.Clamp ( motorBack.motorSpeed - (decelerationRate - (gravity*Mathf.Sin(slope*Mathf.PI/180)*80) ) * Time.deltaTime, maxFwdSpeed, 0);
		else if (dir==0 && motorBack.motorSpeed >0 || (dir==0 && motorBack.motorSpeed==0))
			motorBack.motorSpeed = 0;
		
		// apply motor speed to rear wheel
		wheelJoints[1].motor = motorBack;
		// Full forward gives 270; -750 gives 135.
		GameController.rotation = motorBack.motorSpeed/maxFwdSpeed*270;
	}
	
	void Update(){
		fakeWheel.transform.position = rearWheel.transform.position;
		// Rotation per frame scales with speed, up to 20 degrees at full forward.
		fakeWheel.transform.Rotate(Vector3.back * motorBack.motorSpeed/maxFwdSpeed * 20f);
	}

}
