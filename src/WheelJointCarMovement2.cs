/*
 * Car controller with the widest speed range of the three variants. Gas, Brake or the Horizontal
 * axis drive the first WheelJoint2D's motor between -2500 forward and 1500 backward, with a slope
 * term, but only while the game is playing and the car is not dead. FixedUpdate copies the motor,
 * changes it and assigns it back, then publishes GameController.rotation. Update keeps fakeWheel
 * on the rear wheel and spins it with speed.
 */
using UnityEngine;

public class WheelJointCarMovement2 : MonoBehaviour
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
    private float maxFwdSpeed = -2500f;
    private float maxBwdSpeed = 1500f;
    // Acceleration
    private float accelerationRate = 1200f;
    private float decelerationRate = -1000f;
    // Gravity
    private float gravity = 9.81f;

    void Start()
    {
        rigidbody2D.centerOfMass = centerOfMass.transform.localPosition;
        wheelJoints = gameObject.GetComponents<WheelJoint2D>();
        // This is a struct copy; the joint sees changes only when it is assigned back.
        motorBack = wheelJoints[0].motor;
    }
    
    void FixedUpdate()
    {
        if (!GameController.playing || GameController.dead)
        {
            return;
        }

        slope = transform.localEulerAngles.z;

        if (slope >= 180f)
        {
            slope -= 360f;
        }

        if (Input.GetMouseButton(0))
        {
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            int l = hits.Length - 1;

            // Only the last entry returned by RaycastAll decides between Gas and Brake.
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
            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - (dir * accelerationRate - gravity * Mathf.Sin(slope * Mathf.PI / 180) * 80) * Time.deltaTime, maxFwdSpeed, maxBwdSpeed);
        }
        
        // Coasting decays forward speed at 1000 per second, clamped at 0. At rest on a steep
        // downhill, such as -60 degrees where 9.81*sin(60)*80 is about 680, the decay still wins,
        // so the car stays stopped.
        if ((dir == 0 && motorBack.motorSpeed < 0) || (dir == 0 && motorBack.motorSpeed == 0 && slope < 0f))
        {
            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - (decelerationRate - gravity * Mathf.Sin(slope * Mathf.PI / 180) * 80) * Time.deltaTime, maxFwdSpeed, 0);
        }
        else if ((dir == 0 && motorBack.motorSpeed > 0) || (dir == 0 && motorBack.motorSpeed == 0))
        {
            motorBack.motorSpeed = 0;
        }
        
        wheelJoints[0].motor = motorBack;
        // Scaled by -2500 here, so the gauge reaches 270 only at this car's full speed; -1250
        // gives 135.
        GameController.rotation = (motorBack.motorSpeed / maxFwdSpeed) * 270;
    }

    void Update()
    {
        fakeWheel.transform.position = rearWheel.transform.position;
        // At -2500 the sprite turns 20 degrees per frame.
        fakeWheel.transform.Rotate(Vector3.back * motorBack.motorSpeed / maxFwdSpeed * 20f);
    }
}
