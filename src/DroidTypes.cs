/*
 * Plain serializable records describing each droid and each upgrade, filled in the inspector and
 * read by DroidSelection.
 */
using UnityEngine;

[System.Serializable]
public class DroidType {
	public string droidName;
	public string droidDescription;
	public Mesh mesh;
	public Texture2D texture;
	public float droidPrice;
}

[System.Serializable]
public class UpgradeType {
	public string upgradeName;
	public string upgradeKey;
	public Vector2[] upgradePrices;
	public Rect scaleRect;
	public Transform scaleTransform;
}
