using System;
using Boo.Lang.Runtime;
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
		// Sound goes through the hitting object's root AudioSource, if it has one.
		this.aud = (UnityEngine.AudioSource)((UnityEngine.Component)((UnityEngine.Component)coll).transform.root).gameObject.GetComponent("AudioSource");
		// The destroyed flag stops a second trigger in the same frame from breaking it twice.
		if (!this.destroyed)
		{
			if (this.aud)
			{
				this.aud.PlayOneShot(this.hitSound);
			}
			UnityEngine.GameObject original = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Misc/GreenParts");
			UnityEngine.Object.Instantiate((UnityEngine.Object)original, ((UnityEngine.Component)coll).transform.position + new UnityEngine.Vector3(0, -1, 0), UnityEngine.Quaternion.identity);
			UnityEngine.GameObject original2 = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Particles/GreenSparksPart");
			UnityEngine.Object.Instantiate((UnityEngine.Object)original2, ((UnityEngine.Component)coll).transform.position + new UnityEngine.Vector3(0, -2, 0), UnityEngine.Quaternion.identity);
			((UnityEngine.Component)this).transform.position = UnityEngine.Vector3.zero;
			((UnityEngine.Component)((UnityEngine.Component)coll).transform.root).SendMessage("BreakableDamage", (object)10, UnityEngine.SendMessageOptions.DontRequireReceiver);
			this.destroyed = true;
			UnityEngine.Object.Destroy((UnityEngine.Object)((UnityEngine.Component)this).gameObject);
		}
	}
}
