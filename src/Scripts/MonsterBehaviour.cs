using UnityEngine;

public class MonsterBehaviour : MonoBehaviour
{
    Transform tf;
    GameObject go;
    bool shake;

    // Start is called before the first frame update
    void Start()
    {
        tf = GetComponent<Transform>();
        go = GameObject.Find("player");
    }

    // Update is called once per frame
    void Update()
    {
        tf.LookAt(go.transform.position);
        // LookAt resets rotation every frame, so this Rotate only adds a small per-frame tilt.
        transform.Rotate(new Vector3(15, 30, 45) * Time.deltaTime);
        // Moves at most 100 units per second toward the object named "player".
        tf.position = Vector3.MoveTowards(tf.position, go.transform.position, 100 * Time.deltaTime);
    }
}
