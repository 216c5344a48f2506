/*
 * Hurts and sparks whatever rests against this surface, sending a ForcedDamage of 10 to its root
 * every quarter second of contact and playing the loaded electricity clip at most once per clip
 * length.
 */
using UnityEngine;

[System.Serializable]
public class HotSurface:MonoBehaviour{
	public float lastHitTime;
	public  float lastSoundTime;
	public AudioClip hitSound;
	public AudioSource aud;
	
	public virtual void  Start (){
		hitSound = (AudioClip)Resources.Load("Sounds/Misc/Electricity");
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  OnCollisionStay ( Collision coll  ){
		aud = (AudioSource)coll.transform.root.gameObject.GetComponent("AudioSource");
		float damageTimer = Time.time-lastHitTime;
		float soundTimer = Time.time-lastSoundTime;
		// One timer serves all contacts, so several objects touching at once share the same
		// quarter-second tick.
		if (damageTimer > 0.25f){
			GameObject sp = (GameObject)Resources.Load("Prefabs/Particles/SparksPart");
			UnityEngine.Object.Instantiate(sp, coll.transform.position,
				Quaternion.identity);
			coll.transform.root.SendMessage("ForcedDamage",10,SendMessageOptions.DontRequireReceiver);
			lastHitTime = Time.time;
			if (soundTimer > hitSound.length){
				if(aud)
				aud.PlayOneShot(hitSound);
				lastSoundTime = Time.time;
			}
			
		}
	}
	
	public virtual void  Main (){
	}
}
