/*
 * Same control scheme as WheelJointCarMovement, with twice the acceleration and braking.
 * FixedUpdate reads Gas, Brake or the Horizontal axis while the game is playing, moves the first
 * joint's motorSpeed between -2000 forward and 1000 backward with a slope term, and writes the
 * motor and the gauge value back. Update draws fakeWheel 0.1 units to the right of the rear wheel
 * and spins it up to 30 degrees per frame.
 */
using UnityEngine;

public class WheelJointCarMovement1 : MonoBehaviour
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
    private float accelerationRate = 1000f;
    private float decelerationRate = -800f;
    // Gravity
    private float gravity = 9.81f;

    void Start()
    {
        rigidbody2D.centerOfMass = centerOfMass.transform.localPosition;
        wheelJoints = gameObject.GetComponents<WheelJoint2D>();
        // This is a struct copy, written back to the joint at the end of each FixedUpdate.
        motorBack = wheelJoints[0].motor;
    }
    
    void FixedUpdate()
    {
        if (!GameController.playing || GameController.dead)
        {
            return;
        }

        slope = transform.localEulerAngles.z;

        // Brings the angle into -180..180 so that sin and the abs(slope) < 50 test see a signed
        // tilt.
        if (slope >= 180f)
        {
            slope -= 360f;
        }

        if (Input.GetMouseButton(0))
        {
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            int l = hits.Length - 1;

            if (l >= 0 && hits[l].collider != null && hits[l].collider.tag == "Gas")
            {
                fakeWheel.transform.Rotate(Vector3.back * 20f);
                torqueDir = 1;

                if (centerOfMass.gameObject.GetComponentInParent<Rigidbody2D>().velocity.x < 5 && Mathf.Abs(slope) < 50)
                {
                    soil.transform.position = rearWheel.position + new Vector3(0.2f, 0, 0);
                    // Logs the signed tilt each step the soil effect is played.
                    Debug.Log(slope.ToString());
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
        
        // Coasting decays forward speed at 800 per second on flat ground, without passing 0, and
        // drops any backward speed to 0 at once.
        if ((dir == 0 && motorBack.motorSpeed < 0) || (dir == 0 && motorBack.motorSpeed == 0 && slope < 0f))
        {
            motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - (decelerationRate - gravity * Mathf.Sin(slope * Mathf.PI / 180) * 80) * Time.deltaTime, maxFwdSpeed, 0);
        }
        else if ((dir == 0 && motorBack.motorSpeed > 0) || (dir == 0 && motorBack.motorSpeed == 0))
        {
            motorBack.motorSpeed = 0;
        }
        
        wheelJoints[0].motor = motorBack;
        // 0 at rest and 270 at full forward speed; for example, -500 gives 67.5.
        GameController.rotation = (motorBack.motorSpeed / maxFwdSpeed) * 270;
    }

    void Update()
    {
        fakeWheel.transform.position = rearWheel.transform.position + Vector3.right * 0.1f;
        // At -2000 the sprite turns 30 degrees per frame, set 0.1 units right of the wheel.
        fakeWheel.transform.Rotate(Vector3.back * motorBack.motorSpeed / maxFwdSpeed * 30f);
    }
}
