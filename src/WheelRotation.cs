using UnityEngine;

public class WheelRotation : MonoBehaviour
{
    // Degrees a second about the wheel's x-axis.
    public float speed = 360f;

    void Update()
    {
        transform.localEulerAngles += new Vector3(speed * Time.deltaTime, 0, 0);
    }
}
