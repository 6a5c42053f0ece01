/*
 * Kills the player on trigger contact, then reloads the current scene two seconds later. Hazards
 * on the Level_Left or Level_Right layer only kill while the player is on that same layer. Hazards
 * on any other layer always kill.
 */
using UnityEngine;

public class Death : MonoBehaviour {

	float deathLevelTime;

	Player player;
	// Use this for initialization
	void Awake () {
		// -1 means no death has happened yet, so Update does not reload.
		deathLevelTime = -1;
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}

	void OnTriggerEnter(Collider col){
		if (col.transform.tag == "Player"){
			// Only the player's currently active side can kill, which matches the layer the player
			// moves and collides on.
			if (gameObject.layer == LayerMask.NameToLayer("Level_Left") || gameObject.layer == LayerMask.NameToLayer("Level_Right")){
				if (player.currentLayer == gameObject.layer){
					Debug.Log("Game over");
					DoDeath();
				}
			} else {
				DoDeath();
			}

		}
	}

	void DoDeath(){
		deathLevelTime = Time.time;
		player.audio.clip = player.deathSound;
		player.audio.Play();
		player.EndGame();
	}
	
	// Update is called once per frame
	void Update () {
		// The two-second delay gives the death sound time to play before the scene is reloaded.
		if (deathLevelTime != -1 && deathLevelTime + 2 < Time.time){
			Application.LoadLevel(Application.loadedLevel);

		}
	}
}
