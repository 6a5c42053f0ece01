using UnityEngine;

public class Snowflakes : MonoBehaviour {
	float movespeed = 0.05f;
	float speed = 0.001f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves up by a fixed amount per frame, not scaled by deltaTime.
		this.transform.Translate(0, movespeed, 0);
	}
}
