using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public bool canDrag;

    void Update()
    {
        // Turns about the vertical axis by the mouse's horizontal movement while the left button is held.
        if (canDrag && Input.GetMouseButton(0))
        {
            transform.localEulerAngles += new Vector3(0, Input.GetAxis("Mouse X"), 0);
        }
    }
}
