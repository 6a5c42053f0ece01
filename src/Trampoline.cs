using UnityEngine;

public class Trampoline : MonoBehaviour {

	int startLayer;

	public float heightAmount = 20;
	public float widthAmount = 10;

	public int rowNumber;	
	public int colNumber;	 
	public int colCount = 5;
	public int rowCount = 1;
	public int totalCells = 5;
	public int fps = 30;
	
	Vector2 offset;

	float AnimStartTime = 0;

	bool isAnimating = false;
    // Use this for initialization
    void Start()
    {
		startLayer = gameObject.layer;
		// Moving it to layer 0 keeps the player's raycasts from standing on it, while startLayer
		// still gates the trigger.
		gameObject.layer = 0; // make the player fall straight down
		isAnimating = false;
    }
	void OnTriggerEnter(Collider col){
        if (col.transform.tag == "Player")
        {
			Player pl = col.transform.GetComponent<Player>();
			// Reacts only when the player is on the trampoline's own half.
			if (pl.currentLayer == startLayer){
				// we need to apply jump code 

				if (Mathf.RoundToInt(transform.localEulerAngles.y) == 180){
					// up facing trampoline
					pl.DoTrampoline(heightAmount, widthAmount, transform.up);
				} else {
					// left-right facing trampoline
					pl.DoTrampoline(heightAmount, widthAmount, -transform.right);
				}

				audio.Play();
				
				AnimStartTime = Time.time;
				isAnimating = true;
			}
        }
	}
	
	// Update is called once per frame
	void Update () {
		if (isAnimating){
			SetSpriteAnimation(colCount,rowCount,rowNumber,colNumber,totalCells,fps);
		}
	}
	
	void SetSpriteAnimation(int colCount ,int rowCount ,int rowNumber ,int colNumber,int totalCells,int fps){
		// Calculate index
		int index = (int)((Time.time - AnimStartTime) * fps);
		// Repeat when exhausting all cells
		index = index % totalCells;

		// Size of every cell
		float size = 1.0f / colCount;
		var scale = new Vector2 (size, 1.0f / rowCount);
		
		// split into horizontal and vertical index
		int col = index % colCount;
		int row = index / colCount;
		
		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		var offset = new Vector2 ((col + colNumber) * scale.x,(1 - scale.y) - (row + rowNumber)* scale.y);
		
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", scale);

        // Plays once; for example, at 30 fps with 5 cells it stops on the last cell after about
        // 0.13 s.
        if (index == totalCells - 1)
        {
            isAnimating = false;
        }
	}
}
