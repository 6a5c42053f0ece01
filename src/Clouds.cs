using UnityEngine;

public class Clouds : MonoBehaviour {
	public bool right = false;
	private float movespeed = 0.001f;
	// Use this for initialization
	void Start () {
		if (right){
			// Clouds marked right get a negative step, so they drift the other way.
			movespeed *= -1;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The step is per frame rather than scaled by deltaTime, so drift speed follows the frame
		// rate.
		this.transform.Translate(movespeed, 0, 0);
	}
}
