/*
 * Waits for the static flag raised after a target-car spin, then spawns an explosion and removes
 * this object three seconds later.
 */
using UnityEngine;

public class DestroyThritySecondCar : MonoBehaviour {
	public GameObject explosion;
	public static bool destroyCheck = false;
	public static int hitCount;
	// Update is called once per frame
	void Update () {
		if (destroyCheck) {
			Invoke ("InstantiateExplosion",3.0f);

				Destroy(this.gameObject,3.0f);
	
			// Cleared at once, so only the first instance to run Update that frame reacts to each
			// raise.
			destroyCheck=false;
		}
	}

	void InstantiateExplosion()
	{
		Instantiate (explosion, this.gameObject.transform.position, Quaternion.identity);
	}
}
