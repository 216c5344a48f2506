/*
 * Breaks this object the first time a trigger collider enters it: plays a break sound through the
 * entering object's root AudioSource if it has one, spawns debris and spark prefabs below the
 * contact point, sends BreakableDamage with 10 to that root and destroys itself.
 */
using System;
[Serializable]
public class Breakable : UnityEngine.MonoBehaviour
{
	public bool destroyed;
	public UnityEngine.AudioClip hitSound;
	public UnityEngine.AudioSource aud;
	public virtual void  Start()
	{
		this.hitSound = (UnityEngine.AudioClip)UnityEngine.Resources.Load("Sounds/Misc/Break");
	}
	public virtual void  Update()
	{
	}
	public virtual void  OnTriggerEnter(UnityEngine.Collider coll)
	{
		this.aud = (UnityEngine.AudioSource)coll.transform.root.gameObject.GetComponent("AudioSource");
		// Destroy takes effect only at the end of the frame, so this flag stops a second trigger
		// in the same frame from repeating the effects and the damage.
		if (!this.destroyed)
		{
			if (this.aud)
			{
				this.aud.PlayOneShot(this.hitSound);
			}
			UnityEngine.GameObject original = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Misc/GreenParts");
			UnityEngine.Object.Instantiate(original, coll.transform.position + new UnityEngine.Vector3(0, -1, 0), UnityEngine.Quaternion.identity);
			UnityEngine.GameObject original2 = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Particles/GreenSparksPart");
			UnityEngine.Object.Instantiate(original2, coll.transform.position + new UnityEngine.Vector3(0, -2, 0), UnityEngine.Quaternion.identity);
			this.transform.position = UnityEngine.Vector3.zero;
			coll.transform.root.SendMessage("BreakableDamage", 10, UnityEngine.SendMessageOptions.DontRequireReceiver);
			this.destroyed = true;
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
}
