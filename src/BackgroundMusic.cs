/*
 * Keeps one music object alive across scene loads. The first instance persists and any later copy
 * destroys itself.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {
	public static BackgroundMusic bgMusic;
	
	void Awake(){
		if (bgMusic == null || bgMusic == this){
			bgMusic = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
