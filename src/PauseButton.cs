using System;
[Serializable]
public class PauseButton : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	public LevelGenerator levelGen;
	public virtual void  Start()
	{
		this.levelGen = (LevelGenerator)((UnityEngine.Component)((UnityEngine.Component)this).transform.root).gameObject.GetComponent("LevelGenerator");
	}
	public virtual void  Update()
	{
	}
	/// <summary>
	/// Relies on the root object having a SwitchPause receiver; SendMessage with default options
	/// logs an error if none exists.
	/// </summary>
	public virtual void  OnMouseDown()
	{
		((UnityEngine.Component)((UnityEngine.Component)this).transform.root).SendMessage("SwitchPause");
	}
}
