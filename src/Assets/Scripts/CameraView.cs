using UnityEngine;

/// <summary>
/// Oscillates offset.y between its starting height and limit while movement input is held.
/// </summary>
public class CameraView : MonoBehaviour
{
    public Transform player;
    public Vector3 offset;
    public float walk;
    public float limit;

    private float init;

    // Start is called before the first frame update
    void Start()
    {
        init = offset.y;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = player.position + offset;
    }

    void FixedUpdate()
    {
        // Flips the bob direction at either end of the band, so the camera oscillates instead of
        // drifting.
        if (offset.y <= init || offset.y >= limit)
        {
            walk *= -1.0f;
        }

        if(Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
        {
            offset.y = offset.y + walk;
        }
    }
}
