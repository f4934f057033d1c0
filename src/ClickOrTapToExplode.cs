using UnityEngine;

public class ClickOrTapToExplode : MonoBehaviour {
	public GameObject explosion;
	// Set when a limb breaks this building.
	public bool startExplosionCheck = false;

	// Update is called once per frame
	void Update () {
		if (startExplosionCheck) {
			startExplosionCheck = false;
			Instantiate (explosion, this.gameObject.transform.position, Quaternion.identity);
			Destroy (this.gameObject, 0f);
		}
	}
}
