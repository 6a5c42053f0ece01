/*
 * Times each run with a single persistent instance and keeps the best time in PlayerPrefs under
 * "best_time". MainMenu calls Reset to mark the start, and Goal calls Stop after the last level.
 * Every static method uses the instance, so one must have run Awake first.
 */
using UnityEngine;

// Score Controller class is the one that handles the scores.
public class ScoreController : MonoBehaviour {
	static ScoreController instance;

	float stopTime = 0;
	float startTime = 0;
	float lastTime = 0;
	/// <summary>
	/// 2000 seconds stands in for no best time yet, so any real run beats it.
	/// </summary>
	float bestTime = 2000;

	void Awake(){
		if (instance == null || instance == this){
			DontDestroyOnLoad(this.gameObject);
			instance = this;

			// Loads the stored best, falling back to 2000 when none is saved.
			bestTime = PlayerPrefs.GetFloat("best_time", 2000);
		} else {
			Destroy(gameObject);
        }
    }
	// Update is called once per frame
	void Update () {
	}

	public static void ResetBestTime(){
		PlayerPrefs.SetFloat("best_time", 2000);
		instance.bestTime = 2000;
    }

	public static void Reset(){
		instance.startTime = Time.time;
	}
	public static void Stop(){
		instance.stopTime = Time.time;
		// A new best is kept and saved only when it is strictly lower.
		instance.lastTime = instance.stopTime - instance.startTime;
		if (instance.lastTime < instance.bestTime){
			instance.bestTime = instance.lastTime;
			PlayerPrefs.SetFloat("best_time", instance.bestTime);
        }
	}

	public static float GetBestTime(){
		return instance.bestTime;
    }

	public static float GetLastTime(){
		return instance.lastTime;
	}
}
