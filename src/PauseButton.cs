/*
 * Sends SwitchPause to the scripts on its root GameObject when this object's collider is clicked,
 * and Unity logs an error if none of them handles it.
 */
using System;
[Serializable]
public class PauseButton : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	public LevelGenerator levelGen;
	public virtual void  Start()
	{
		this.levelGen = (LevelGenerator)this.transform.root.gameObject.GetComponent("LevelGenerator");
	}
	public virtual void  Update()
	{
	}
	public virtual void  OnMouseDown()
	{
		this.transform.root.SendMessage("SwitchPause");
	}
}
