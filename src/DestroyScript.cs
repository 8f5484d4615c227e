/*
 * Destroys this object three seconds after any Player-tagged collider enters its trigger.
 */
using UnityEngine;

public class DestroyScript : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            print("Yes Tag is Mapppppp");
           Destroy(gameObject, 3.0f);
        }

    }
}
