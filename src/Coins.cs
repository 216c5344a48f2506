using UnityEngine;

/// <summary>
/// Coin pickup; a touch adds 1, 3 or 9 coins by type to the toucher's root object, then the coin is
/// moved to the origin instead of being destroyed.
/// </summary>
public class Coins : MonoBehaviour {
	public GameObject coinParticle;
	public bool taken = false;
	public coinType type = coinType.small;
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}
	
	public void OnTriggerEnter (Collider player) {
		if (taken) {
			return;
		}
		if (type == coinType.small) {
			// DontRequireReceiver means touching objects with no AddCoin handler are ignored
			// without an error.
			player.transform.root.SendMessage("AddCoin", 1, SendMessageOptions.DontRequireReceiver);
		} else if (type == coinType.medium) {
			player.transform.root.SendMessage("AddCoin", 3, SendMessageOptions.DontRequireReceiver);
		} else if (type == coinType.big) {
			player.transform.root.SendMessage("AddCoin", 9, SendMessageOptions.DontRequireReceiver);
		} 
		if (coinParticle) {
			Instantiate(coinParticle, transform.position, Quaternion.identity);
		} 
		// Parked at Vector3.zero; the taken flag stops a collider at the origin from collecting it
		// again.
		transform.position = Vector3.zero;
		taken = true;
	}
}
