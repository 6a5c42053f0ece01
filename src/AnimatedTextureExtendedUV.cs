/*
 * Scrolls a sprite-sheet texture on this object's material, showing one cell per frame of
 * animation. Each Update turns the elapsed game time into a cell index and sets the "_MainTex"
 * offset and scale to that cell.
 */
using UnityEngine;

public class AnimatedTextureExtendedUV : MonoBehaviour {
	public int rowNumber;	//Zero Indexed
	public int colNumber;	//Zero Indexed
	public int colCount = 4;
	public int rowCount = 4;
	public int totalCells = 4;
	public int fps = 10;
	
	Vector2 offset;

	
	void Update () {
		SetSpriteAnimation(colCount,rowCount,rowNumber,colNumber,totalCells,fps);
	}
	
	/// <summary>
	/// With 4 columns, 4 rows, fps 10 and zero rowNumber and colNumber, Time.time 0.35 gives index
	/// 3, so col 3 and row 0, scale (0.25, 0.25) and offset (0.75, 0.75). totalCells and colCount
	/// must be nonzero.
	/// </summary>
	void SetSpriteAnimation(int colCount ,int rowCount ,int rowNumber ,int colNumber,int totalCells,int fps){
		int index = (int)(Time.time * fps);
		index = index % totalCells;

		float size = 1.0f / colCount;
		var scale = new Vector2 (size, 1.0f / rowCount);
		int col = index % colCount;
		int row = index / colCount;
		// V is flipped so that row 0 is the top strip of the sheet.
		var offset = new Vector2 ((col + colNumber) * scale.x,(1 - scale.y) - (row + rowNumber)* scale.y);
	
		this.renderer.material.SetTextureOffset ("_MainTex", offset);
		this.renderer.material.SetTextureScale("_MainTex", scale);
	}
}
