/*
 * Drives a 2D car through the motor of the first WheelJoint2D on this object, but only while
 * GameController.playing is set and GameController.dead is not. Each physics step takes the input
 * from a held press on a collider tagged Gas or Brake, or from the Horizontal axis otherwise, and
 * moves motorSpeed within its clamp range with a slope term. It then writes the motor back and
 * publishes a gauge value to GameController.rotation. Update keeps fakeWheel on the rear wheel and
 * spins it in proportion to motor speed.
 */
using UnityEngine;

public class WheelJointCarMovement : MonoBehaviour
{
    private WheelJoint2D[] wheelJoints;
    public Transform centerOfMass;
    private JointMotor2D motorBack;
    private float dir;
    private float torqueDir;
    public Transform rearWheel;
    public Transform fakeWheel;
    private float slope;
    private bool isPressing;
    public ParticleSystem soil;
    // Speed
    private float maxFwdSpeed = -2000f;
    private float maxBwdSpeed = 1000f;
    // Acceleration
    private float accelerationRate = 500f;
    private float decelerationRate = -400f;
    // Gravity
    private float gravity = 9.81f;

    void Start()
    {
        rigidbody2D.centerOfMass = centerOfMass.transform.localPosition;
        wheelJoints = gameObject.GetComponents<WheelJoint2D>();
        // JointMotor2D is a struct, so this is a copy. Changes reach the joint only when it is
        // assigned back in FixedUpdate.
        motorBack = wheelJoints[0].motor;
    }
    
    void FixedUpdate()
    {
        if (!GameController.playing || GameController.dead)
        {
            return;
        }

        // Maps 0..360 to -180..180; for example, 350 becomes -10.
        slope = transform.localEulerAngles.z;

        if (slope >= 180f)
        {
            slope -= 360f;
        }

        if (Input.GetMouseButton(0))
        {
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // Index of the last hit, or -1 when nothing is under the pointer.
            int l = hits.Length - 1;

            if (l >= 0 && hits[l].collider != null && hits[l].collider.tag == "Gas")
            {
                fakeWheel.transform.Rotate(Vector3.back * 20f);
                torqueDir = 1;

                if (centerOfMass.gameObject.GetComponentInParent<Rigidbody2D>().velocity.x < 5 && Mathf.Abs(slope) < 50)
                {
                    soil.transform.position = rearWheel.position + new Vector3(0.2f, 0, 0);
                    soil.Play();
                }
            }
            else if (l >= 0 && hits[l].collider != null && hits[l].collider.tag == "Brake")
            {
                fakeWheel.transform.Rotate(Vector3.back * -10f);
                torqueDir = -1f;
            }
            else
            {
                torqueDir = Input.GetAxis("Horizontal");
            }
        }
        else 
        {
            torqueDir = Input.GetAxis("Horizontal");
        }

        // RigidBody torque movement
        if (torqueDir != 0)
        {
            rigidbody2D.AddTorque(0 * torqueDir);
        }
        else
        {
            rigidbody2D.AddTorque(0);
        }
        
        dir = torqueDir;

        if (dir != 0)
        {
            // On flat ground with a 0.02 s step, Gas lowers speed by 500*0.02=10 per step,
            // reaching -2000 after 200 steps. On a +10 degree slope, 9.81*sin(10)*80 is about 136,
            // cutting the effective rate to about 364.
            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - (dir * accelerationRate - gravity * Mathf.Sin(slope * Mathf.PI / 180) * 80) * Time.deltaTime, maxFwdSpeed, maxBwdSpeed);
        }
        
        // With no input, forward speed eases toward 0 at about 400 per second and is clamped at 0,
        // while backward speed is zeroed at once. At rest on a -40 degree slope, 400-504 is
        // negative, so the car starts rolling forward.
        if ((dir == 0 && motorBack.motorSpeed < 0) || (dir == 0 && motorBack.motorSpeed == 0 && slope < 0f))
        {
            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - (decelerationRate - gravity * Mathf.Sin(slope * Mathf.PI / 180) * 80) * Time.deltaTime, maxFwdSpeed, 0);
        }
        else if ((dir == 0 && motorBack.motorSpeed > 0) || (dir == 0 && motorBack.motorSpeed == 0))
        {
            motorBack.motorSpeed = 0;
        }
        
        wheelJoints[0].motor = motorBack;
        // Gauge value of 0 at rest and 270 at -2000. For example, -1000 gives 135, and backward
        // speeds give negative values.
        GameController.rotation = (motorBack.motorSpeed / maxFwdSpeed) * 270;
    }

    void Update()
    {
        fakeWheel.transform.position = rearWheel.transform.position;
        // Full forward speed spins the sprite 20 degrees per frame.
        fakeWheel.transform.Rotate(Vector3.back * motorBack.motorSpeed / maxFwdSpeed * 20f);
    }
}
