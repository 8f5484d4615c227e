/*
 * Restarts traffic as it leaves this trigger: when a trafic-tagged collider exits, its splineMove
 * is resumed and every WheelRotation in it and its children is enabled. When a stopz-tagged
 * collider exits, this object's parent has its Z angle zeroed. Entry only logs the tag.
 */
using SWS;
using UnityEngine;

public class ForTrigger : MonoBehaviour
{
    void Start()
    {

    }
    
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "trafic")
        {     
            print("Tag of other is = " + other.gameObject.tag);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "trafic")
        {
            Debug.Log("exit");
            // The exiting object must have a splineMove on the same object as its collider.
            other.GetComponent<splineMove>().Resume();

            foreach (var item in other.GetComponentsInChildren<WheelRotation>())
            {
                item.enabled = true;
            }
        }
        if (other.gameObject.tag == "stopz")
        {
            // X and Y of the parent are kept, so only the roll is cleared.
            gameObject.transform.parent.localEulerAngles = new Vector3(gameObject.transform.parent.localEulerAngles.x, gameObject.transform.parent.localEulerAngles.y, 0);
        }

    }


}
