/*
 * On its first trigger contact, sends Heal 30 or AddNitro 40 to the collider's root object and
 * spawns the optional particle. It then parks itself at the origin and marks itself taken.
 */
using UnityEngine;

public class PowerUps : MonoBehaviour {
	
	public GameObject coinParticle;
	public bool taken = false;
	public powerupType type = powerupType.standardHealth;
	
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}
	
	public void OnTriggerEnter (Collider player) {
		if (!taken) {
			if (type == powerupType.standardHealth) {
				player.transform.root.SendMessage("Heal", 30, SendMessageOptions.DontRequireReceiver);
			} else if (type == powerupType.standardNitro) {
				player.transform.root.SendMessage("AddNitro", 40, SendMessageOptions.DontRequireReceiver);
			} 
			// Other powerup types send no message but are still consumed.
			if (coinParticle) {
				Instantiate(coinParticle, transform.position, Quaternion.identity);
			} 
			transform.position = Vector3.zero;
			taken = true;
		}
	}
}
