/*
 * Scrolls this renderer's main texture leftward along U at scrollSpeed units per second of game
 * time.
 */
using UnityEngine;
 
 public class ChangeOffsets : MonoBehaviour 
 {
	public  float scrollSpeed = 0.5f;
	private Renderer rend;
 
	void Start ()
	{
		rend = GetComponent<Renderer>();
	}

	void Update ()
	{
		float offset = Time.time * scrollSpeed;
		rend.material.SetTextureOffset ("_MainTex", new Vector2(-offset,0));
	}
 }
