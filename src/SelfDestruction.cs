/*
 * Destroys its GameObject time seconds after Start, ten by default.
 */
using System;
[Serializable]
public class SelfDestruction : UnityEngine.MonoBehaviour
{
	public float time = 10;
	public virtual void  Start()
	{
		UnityEngine.Object.Destroy(this.gameObject, this.time);
	}
	public virtual void  Update()
	{
	}
}
