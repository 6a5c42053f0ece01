/*
 * Moves the player left, right and vertically using raycasts against one active side layer plus
 * Level_Always. The direction keys switch which side layer is current and visible. Update waits
 * one second, then moves and applies gravity each frame until EndGame freezes it. Trampolines call
 * DoTrampoline, which takes over horizontal motion until the player lands.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	public float speed = 0;
	/// <summary>
	/// Downward acceleration in units per second squared.
	/// </summary>
	float gravity = 22;
	public float jumpHeight = 5;
	/// <summary>
	/// Layer index used in every raycast mask. Death and Trampoline compare against it.
	/// </summary>
	public int currentLayer;
	public bool isPlaying = false;

	public Vector3 lookDirection = Vector3.right;

	float startTime;

	bool isJumping = false;
	float jumpAccel = 0;
	float verticalSpeed = 0;		// up is positive; gravity lowers it while in the air

	bool gameOver = false;

	/// <summary>
	/// Filled in Start, so ActivateSprite must not be called before Start.
	/// </summary>
	List<Transform> allSprites;		// storage for all the sprites

	
	// these are the sprites.
	public Transform spriteStandLeft;
	public Transform spriteStandRight;
	public Transform spriteJumpLeft;
	public Transform spriteJumpRight;

	// this is the currently selected sprite.
	public Transform activeSprite;
	int jumpSoundIndex = 0;

	public AudioClip[] jumpsounds;
	public AudioClip deathSound;

	Vector3 override_vector;
	bool stopInput = false;

    /// <summary>
    /// Returns early when the sprite is already shown, so the per-frame call does no work unless
    /// the sprite changes.
    /// </summary>
    public void ActivateSprite(Transform t) {
		if (t == activeSprite){
			return;
		}
		foreach (var item in allSprites){
			item.gameObject.SetActive(false);
		}
		activeSprite = t;
		t.gameObject.SetActive(true);
	}

	// Use this for initialization
	void Start () {

		allSprites = new List<Transform>();
		allSprites.Add(spriteStandLeft);
		allSprites.Add(spriteStandRight);
		allSprites.Add(spriteJumpLeft);
		allSprites.Add(spriteJumpRight);

        // The player starts on the right side, with the left side's renderers hidden.
        SetLayer("Level_Right");
		HideLayer("Level_Left");
		ShowLayer("Level_Right");

		isPlaying = false;
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (gameOver){
			return;
		}

		if (isPlaying){
			MovePlayer();
			CheckCollision();
		}
		else if (startTime + 1 < Time.time){
			isPlaying = true;
		}

		// select the correct sprite

		SelectSprites();

    }

	void SelectSprites(){
		if (isJumping){
			ActivateSprite(lookDirection == Vector3.left ? spriteJumpLeft : spriteJumpRight);
		} else {
			ActivateSprite(lookDirection == Vector3.left ? spriteStandLeft : spriteStandRight);
		}
	}

	/// <summary>
	/// Sets stopInput, which blocks walking and jumping. The player is pushed along override_vector
	/// until CheckCollision finds ground and clears it.
	/// </summary>
	public void DoTrampoline(float jumpAmount_height, float jumpAmount_width, Vector3 direction){
		stopInput = true;
		override_vector = direction * jumpAmount_width;
		verticalSpeed = jumpAmount_height;
	}
	
	void PlayJumpSound()
	{
		// Advances before playing, so with three clips the order is 1, 2, 0, 1. With one clip the
		// index always wraps to 0.
		if (++jumpSoundIndex == jumpsounds.Length)
			jumpSoundIndex = 0;
		audio.clip = jumpsounds[jumpSoundIndex];
		audio.Play();
	}

	// move the player
    void MovePlayer()
    {
		RaycastHit hit;
		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            SetLayer("Level_Left");
            HideLayer("Level_Right");
            ShowLayer("Level_Left");

			lookDirection = Vector3.left;

			// Walking is blocked by anything within 1 unit on the current side layer or on
			// Level_Always.
			if (!Physics.Raycast(new Ray(transform.position, Vector3.left), out hit, 1, 1 << currentLayer | 1 << LayerMask.NameToLayer("Level_Always")) && !stopInput){
				transform.position += Vector3.left * (speed * Time.deltaTime);

			}
        }
		else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            SetLayer("Level_Right");
            HideLayer("Level_Left");
            ShowLayer("Level_Right");
			
			lookDirection = Vector3.right;

			if (!Physics.Raycast(new Ray(transform.position, Vector3.right), out hit, 1, 1 << currentLayer | 1 << LayerMask.NameToLayer("Level_Always")) && !stopInput){
				transform.position += Vector3.right * (speed * Time.deltaTime);
			}
        }

		if (!stopInput && !isJumping){
			if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.UpArrow))
			{
				// A zero vertical speed means the player is standing. This prevents jumping again
				// while still in the air.
				if (verticalSpeed == 0){
					isJumping = true;
					verticalSpeed = jumpHeight;
					PlayJumpSound();
				}
			}
		}

		if (stopInput){
			// we're handling transition on a trampoline
			if (!Physics.Raycast(new Ray(transform.position, override_vector), out hit, 1, 1 << currentLayer | 1 << LayerMask.NameToLayer("Level_Always"))){
				transform.position += override_vector * Time.deltaTime;
			} else {
				// Hitting a wall stops the sideways push, but gravity keeps acting.
				override_vector = Vector3.zero;
			}

		}
	}

	
	
	void SetLayer(string layerName)
	{
		currentLayer = LayerMask.NameToLayer(layerName);
	}
	
    void CheckCollision()
    {
		// collision code
		RaycastHit hit;
		// The ray is cast only when verticalSpeed is zero or below, so its length is always 0.3.
		// Ground checks use only the current side layer. Falling speed is clamped at -10.
		if (verticalSpeed > 0 || Physics.Raycast(new Ray(transform.position, -Vector3.up), out hit, Mathf.Max(0.3f,verticalSpeed), 1 << currentLayer) == false)
		{
			verticalSpeed -= Time.deltaTime * gravity;
			if (verticalSpeed < -10)
				verticalSpeed = -10;
			transform.position += Vector3.up * verticalSpeed * Time.deltaTime;
		}
		else
		{
			// Landing ends the jump and any trampoline override, which re-enables input.
			verticalSpeed = 0;
			isJumping = false;
			stopInput = false;
		}
    }

	/// <summary>
	/// Objects are found by a tag named like the layer. Every renderer under them is toggled,
	/// including in child objects.
	/// </summary>
	void HideLayer(string layer)
    {
        foreach (GameObject tagged in GameObject.FindGameObjectsWithTag(layer))
        {
            foreach (Renderer rend in tagged.GetComponentsInChildren<Renderer>())
                rend.enabled = false;
        }
    }

    void ShowLayer(string layer)
    {
        foreach (GameObject tagged in GameObject.FindGameObjectsWithTag(layer))
        {
            foreach (Renderer rend in tagged.GetComponentsInChildren<Renderer>())
                rend.enabled = true;
        }
    }

	/// <summary>
	/// Update returns at once afterwards, so the player no longer moves or changes sprite.
	/// </summary>
	public void EndGame(){
		gameOver = true;
	}
}
