using System;
[Serializable]
public class PlayerParticles : UnityEngine.MonoBehaviour
{
	public virtual void  Start()
	{
		int i;
		// Iterates backward because unparenting removes the child from the list and shifts
		// indices.
		for (i = ((UnityEngine.Component)this).transform.childCount - 1; i >= 0; i -= 1)
		{
			UnityEngine.Transform child = ((UnityEngine.Component)this).transform.GetChild(i);
			child.parent = null;
			((UnityEngine.Component)child).rigidbody.AddForce((child.position - ((UnityEngine.Component)this).transform.position) * (float)20, UnityEngine.ForceMode.Impulse);
			// Pieces live for one second; the empty parent is removed at once.
			UnityEngine.Object.Destroy((UnityEngine.Object)((UnityEngine.Component)child).gameObject, (float)1);
		}
		UnityEngine.Object.Destroy((UnityEngine.Object)((UnityEngine.Component)this).gameObject);
	}
	public virtual void  Update()
	{
	}
}
