/*
 * When a trafic-tagged object enters or leaves this trigger, its local rotation is replaced by the
 * X angle of this object's parent, this object's own Y angle and zero roll. This clears its Z tilt
 * on both events.
 */
using SWS;
using UnityEngine;

public class ForStopZRotation : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "trafic")
        {
       
            print("enter in cubbbbbbbbbbbbbbbbbbbbbbbbbbb");

            // For example, a parent X of 10 and an own Y of 90 give the other object (10, 90, 0),
            // whatever angles it had before.
            other.gameObject.transform.localEulerAngles = new Vector3(gameObject.transform.parent.localEulerAngles.x,   gameObject.transform.localEulerAngles.y, 0 );

        }
    }
    public void OnTriggerExit(Collider other)
    {
       if (other.gameObject.tag == "trafic")
        {
            print("exit from cube");

            other.gameObject.transform.localEulerAngles = new Vector3(gameObject.transform.parent.localEulerAngles.x, gameObject.transform.localEulerAngles.y, 0);



        }
    }
}
