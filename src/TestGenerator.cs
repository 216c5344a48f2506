/*
 * Builds a 5 by 5 grid of square on-screen cells at start. Start allocates cellArray, then
 * GeneratePlayField places each tile. FillCell randomly colours each tile blue or red and returns
 * its Cell record.
 */
using System;

[Serializable]
public class Cell
{
	public UnityEngine.Texture2D cellTexture;
	public bool type;
	public int cellValue;
	public string cellAction;
	public UnityEngine.Rect cellPosition;
	
	public Cell(UnityEngine.Texture2D tex, bool multiply, int value, string action, UnityEngine.Rect pos)
	{
		cellTexture = tex;
		type = multiply;
		cellValue = value;
		cellAction = action;
		cellPosition = pos;
	}
}

[Serializable]
public class TestGenerator : UnityEngine.MonoBehaviour
{

	public UnityEngine.Texture2D redTexture;
	public UnityEngine.Texture2D blueTexture;
	public UnityEngine.GameObject cellTest;
	public int cellsToGenerate;
	public Cell[,] cellArray ;


	public virtual void Start ()
	{
		cellArray = new Cell[5, 5];
		GeneratePlayField ();
	}
	
	public virtual void  Update ()
	{
	}
	
	public virtual void  GeneratePlayField ()
	{
		float cellSpacing = 5;
		int cellCount = 5;
		// Width minus six gaps, split five ways: 530 pixels gives (530-30)/5 = 100.
		float tSize = (UnityEngine.Screen.width - cellSpacing * (cellCount + 1)) / cellCount;
		for (int p = 0; p < cellCount; p++) {
			// Rows step by tile plus gap; row 2 with 100-pixel tiles sits at 5+210=215.
			float yPos = cellSpacing + (tSize * p + cellSpacing * p);
			for (int i = 0; i < cellCount; i++) {
				float xPos = cellSpacing + (tSize * i + cellSpacing * i);
				UnityEngine.GameObject gCell = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(cellTest, new UnityEngine.Vector3(0, 0, 100), UnityEngine.Quaternion.identity);
				UnityEngine.Rect rct = new UnityEngine.Rect(xPos, yPos, tSize, tSize);
				gCell.guiTexture.pixelInset = rct;
				cellArray[p,i] = FillCell(gCell, rct);
			}
		}
	}
	
	public virtual Cell FillCell (UnityEngine.GameObject instance, UnityEngine.Rect rectangle)
	{
		UnityEngine.Texture2D tex = null;
		bool multiply;
		int coinVal = 0;
		string coinAction = null;
		// The integer Range excludes its upper bound, so this yields 0 or 1.
		int coinIndexer = UnityEngine.Random.Range(0, 2);
		if (coinIndexer == 0) {
			tex = blueTexture;
			multiply = false;
			// Blue cells get 0 to 998; red cells keep value 0 and action "Multiply".
			coinVal = UnityEngine.Random.Range(0, 999);
		} else {
			tex = redTexture;
			multiply = true;
			coinAction = "Multiply";
		}
		instance.guiTexture.texture = tex;
		return new Cell(tex, multiply, coinVal, coinAction, rectangle);
	}
	
	public virtual void  Main ()
	{
	}
}
