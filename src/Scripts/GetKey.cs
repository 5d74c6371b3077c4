using UnityEngine;

public class GetKey : MonoBehaviour
{
    int up = 0;
    int factor = 1;
    
    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        // The object's name becomes the inventory key that Unlock matches against a door's tag.
        PlayerState.AddItem(gameObject.name);
        Destroy(gameObject);
    }
}
