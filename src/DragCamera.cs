/*
 * Switches camera dragging on or off. Start waits until the end of one frame, then falls back to
 * the CameraMove on "Camera-4-Orbit" when cm is unassigned, and disables this script if none is
 * found. EnableDrag(bool) sets cm.canDrag, while the parameterless methods toggle a CameraMove on
 * this object instead.
 */
using UnityEngine;
using System.Collections;

public class DragCamera : MonoBehaviour
{
	public CameraMove  cm ; 
	IEnumerator Start ()
	{
		yield return new WaitForEndOfFrame ();
		
		if (!cm && GameObject.Find ("Camera-4-Orbit")) {
			cm = GameObject.Find ("Camera-4-Orbit").GetComponent<CameraMove> () ; 
		}
		if (!cm) {
			enabled = false ; 
		}
	}

	public void EnableDrag ( bool state )
	{
		if (state) {
			cm.canDrag = true  ; 
		} else {
			cm.canDrag = false   ; 
		}
	}  
    public void EnableDrag()
    {
        print("enable");
        gameObject.GetComponent<CameraMove>().enabled = true;
    }
    public void DisableDrag()
    {
        print("disable");
        gameObject.GetComponent<CameraMove>().enabled = false;
    }
}
