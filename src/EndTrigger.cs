/*
 * When a Player- or truck-tagged collider enters this trigger, its Rigidbody is made kinematic and
 * stops responding to physics. One second later, GameManager shows the level-complete screen.
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player"||other.gameObject.tag== "truck")
        {
          
            // The entering object itself must carry a Rigidbody, because GetComponent is called on
            // the collider's object.
            other.GetComponent<Rigidbody>().isKinematic = true;
            Invoke("levelPass", 1f);
        }
    }
    public void levelPass()
    {
        GameManager.instance.showlevelComplete();
    }
  
}
