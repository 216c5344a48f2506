/*
 * On each new collision, sends a FallDamage of 10 to the other object's root, ignoring roots
 * without a receiver.
 */
using UnityEngine;

[System.Serializable]
public class SimpleCollision:MonoBehaviour{
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  OnCollisionEnter ( Collision coll  ){
		coll.transform.root.SendMessage("FallDamage",10,SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void  Main (){
	}
}
