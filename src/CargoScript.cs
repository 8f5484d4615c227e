/*
 * When this object collides with something tagged "failed" or "water", it schedules GameManager's
 * level-failed screen and destruction of the Player-tagged object, both two seconds later.
 */
using UnityEngine;

public class CargoScript : MonoBehaviour
{
    public GameObject Player;
    void Start()
    {
        
    }
    void Update()
    {
        Player= GameObject.FindGameObjectWithTag("Player");
    }

    public void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "failed" || other.gameObject.tag=="water")
        {
            print("other .Tag =="+ other.gameObject.tag);
             Invoke("FailedLevel", 2.0f);
            Destroy(Player, 2f);
        }
    }

    public void FailedLevel()
    {
        GameManager.instance.showLevelFailed();
    }
}
