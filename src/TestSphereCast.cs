/*
 * Each frame, turns this object white when a sphere at its position overlaps no collider and red
 * otherwise.
 */
using System;
[Serializable]
public class TestSphereCast : UnityEngine.MonoBehaviour
{
	public float collisionRadius;
	public TestSphereCast()
	{
		collisionRadius = 0.5f;
	}
	public virtual void  Start()
	{
	}
	public virtual void  Update()
	{
		// Half the X scale, so the sphere follows the object's size.
		this.collisionRadius = this.transform.localScale.x * 0.5f;
		if (this.PositionIsFree())
		{
			this.gameObject.renderer.material.color = UnityEngine.Color.white;
		}else
		{
			this.gameObject.renderer.material.color = UnityEngine.Color.red;
		}
	}
	public virtual bool PositionIsFree()
	{
		// Inverting 512 checks every layer but the one marked by that bit.
		int layerMask = 512;
		layerMask = ~layerMask;
		return !UnityEngine.Physics.CheckSphere(this.transform.position, this.collisionRadius, layerMask);
	}
}
