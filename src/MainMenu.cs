/*
 * Shows the best and last run times, blinks its renderer and waits for a key. R clears the best
 * time, and any other key starts at scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainMenu : MonoBehaviour {
	float blinkTimer = 0.5f;
	float lastToggle = 0;

	public Text best;
	public Text last;
	// Use this for initialization
	void Start () {
		// Rounds to two decimals: 12.3456 becomes 1234.56, rounds to 1235, then 12.35.
		best.text = "Best run: " + Mathf.Round(ScoreController.GetBestTime() * 100)/100 + " seconds";
		last.text = "Last run: " + Mathf.Round(ScoreController.GetLastTime() * 100)/100 + " seconds";
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.R)){
			ScoreController.ResetBestTime();
			best.text = "Best run: " + Mathf.Round(ScoreController.GetBestTime() * 100)/100 + " seconds";
		}
		else if (Input.anyKeyDown){
			// Resets the level counter so DoChangeLevel continues from scene 1.
			Goal.level = 1;
			Application.LoadLevel(1);			
		}

		if (lastToggle + blinkTimer < Time.time){
			ToggleStartScreen();
		}

	}

	/// <summary>
	/// Runs every half second. The blink also restarts the run timer, so the timer's start stays
	/// within about half a second of leaving the menu.
	/// </summary>
	void ToggleStartScreen(){
		lastToggle = Time.time;
		this.renderer.enabled = !this.renderer.enabled;
		ScoreController.Reset();
	}
}
