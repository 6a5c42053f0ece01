/*
 * Ends a level when the player reaches this trigger. It plays a sound, freezes the player and
 * loads the next scene three seconds later.
 */
using UnityEngine;

public class Goal : MonoBehaviour {
	AudioSource audioSrc;

	/// <summary>
	/// Static so the level index survives scene loads. The main menu sets it back to 1.
	/// </summary>
	public static int level = 1;

	Player player;

	float wonLevelTime = -1;
	// Use this for initialization
	void Start () {
		audioSrc = GetComponent<AudioSource>();
		wonLevelTime = -1;
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}
	
	// Update is called once per frame
	void Update () {
		if (wonLevelTime != -1 && wonLevelTime + 3 < Time.time){
			DoChangeLevel();
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.transform.tag == "Player"){
			audioSrc.Play();
			player.EndGame();
			wonLevelTime = Time.time;
        }
    }

    void DoChangeLevel()
    {
		// With levelCount 4, level 3 becomes 4, which equals the count. The index wraps to scene 0
		// and the run timer is stopped.
		if (++level == Application.levelCount){
			level = 0;
			ScoreController.Stop();
		}
		Application.LoadLevel(level);
    }
}
