/*
 * Moves and turns a Rigidbody player from keyboard axes and the mouse, and tilts a separate
 * camera. Update turns input into a move vector and summed rotation deltas and reports effort to
 * PlayerState. FixedUpdate applies these through the Rigidbody and camera.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    private Vector3 moveX;
    private Vector3 moveY;
    private Vector3 rotationX;
    private Vector3 rotationY;
    private Vector3 moveDirection;
    private Vector3 rotCam;
    private Vector3 rotPlayer;
    private Rigidbody rb;
    private float speed;
    private float rotationSensitive;


    public Camera cam;
    public float fallDownFactor;

    public float walkFactor;
    public float runFactor;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        walkFactor = 3.3f;
        runFactor = 12.3f;
        rotationSensitive = 2;
    }


    // Update is called once per frame
    void Update()
    {
        MoveControl();
        RotationControl();
        if (rb.velocity.y < 0)
        {
            // Adds fallDownFactor times gravity per second while falling, on top of any gravity
            // the Rigidbody already gets, so falls speed up.
            rb.velocity += Vector3.up * Physics.gravity.y * fallDownFactor * Time.deltaTime;
        }
    }

    void FixedUpdate()
    {
        rb.MovePosition(rb.position + moveDirection);

        rb.MoveRotation(rb.rotation * Quaternion.Euler(rotPlayer));

        
        cam.transform.Rotate(rotCam);

        // Rotation deltas add up across Updates and are cleared only once applied, so mouse motion
        // between physics steps is kept. The move vector is not cleared and repeats until Update
        // recomputes it.
        rotCam = rotPlayer = Vector3.zero;
    }

    void MoveControl()
    {
        // Left and Right
        if (Input.GetAxis("Horizontal") > 0.3f)
        {
            moveX = transform.right;
        }
        else if (Input.GetAxis("Horizontal") < -0.3f)
        {
            moveX = -transform.right;
        }
        else moveX = Vector3.zero;



        // Front and back
        if (Input.GetAxis("Vertical") > 0.3f)
        {
            PlayerState.walkHeartBeat(walkFactor);
            moveY = transform.forward;
            speed = 80f;
        }
        else if (Input.GetAxis("Vertical") < -0.3f)
        {
            PlayerState.walkHeartBeat(walkFactor);
            moveY = -transform.forward;
            speed = 80f;
        }
        else if (Input.GetKey("2"))
        {
            PlayerState.walkHeartBeat(runFactor);
            moveY = transform.forward;
            // The run key is only checked when neither forward nor back is held past 0.3. Running
            // uses speed 200, walking uses 80.
            speed = 200f;
        }
        else
        {
            PlayerState.walkHeartBeat(0);
            moveY = Vector3.zero;
            speed = 80f;
        }

        // Example: forward plus right gives a diagonal of length about 1.41. Times fixedDeltaTime
        // 0.02 and speed 80, that is about 2.26 units per physics step.
        moveDirection = (moveX + moveY) * Time.fixedDeltaTime * speed;
    }

    void RotationControl()
    {
        float rotX = Input.GetAxisRaw("Mouse X");
        float rotY = Input.GetAxisRaw("Mouse Y");

        rotCam += new Vector3(-rotY, 0, 0) * rotationSensitive;

        rotPlayer += new Vector3(0, rotX, 0) * rotationSensitive;
    }

}
