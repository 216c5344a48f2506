/*
 * Bursts its children apart: each is detached, pushed outward and destroyed after a second, then
 * this object is destroyed.
 */
using System;
[Serializable]
public class PlayerParticles : UnityEngine.MonoBehaviour
{
	public virtual void  Start()
	{
		int i;
		// Counts down because detaching a child shifts the indices of the children after it.
		for (i = this.transform.childCount - 1; i >= 0; i -= 1)
		{
			UnityEngine.Transform child = this.transform.GetChild(i);
			child.parent = null;
			child.rigidbody.AddForce((child.position - this.transform.position) * 20, UnityEngine.ForceMode.Impulse);
			UnityEngine.Object.Destroy(child.gameObject, 1);
		}
		UnityEngine.Object.Destroy(this.gameObject);
	}
	public virtual void  Update()
	{
	}
}
