/*
 * Handles trigger hits on this object: on tagged buildings it plays a sound and arms their
 * explosion, and on the tagged target car or civil cars it pushes the car back and up once per
 * armed strike. A hit on the target car also raises the hit count read by CanvasController, spins
 * the car for one second in FixedUpdate, then sets the static flag DestroyThritySecondCar waits
 * for.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollisionWithCars : MonoBehaviour {
	/// <summary>
	/// This check is for car rotate purpose only
	/// </summary>
	bool rotateCheck = false;
	Collider carCollidedWith;
	public GameObject sparksWhenHit;
	public AudioClip buildingSound;
	public AudioClip groundSound;
	AudioSource audioSource;
	/// <summary>
	/// Static one-shot gate; each car hit clears it, so one armed strike pushes at most one car.
	/// </summary>
	public static bool addForceCheck = false;
	void Awake()
	{
		audioSource = gameObject.AddComponent<AudioSource>();

	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "DestBuild" && EnemyAnimatorController.groundDestructionCheck) {
			audioSource.clip = groundSound;
			// Does not restart the ground sound while it plays, unlike the head-butt branch.
			if(!audioSource.isPlaying)
			{
				audioSource.Play ();
			}
			// Clearing headButtCheck here also keeps the branch below from running for the same
			// building in this call.
			EnemyAnimatorController.headButtCheck = false;
			print (other.gameObject.name);
			other.gameObject.GetComponent<ClickOrTapToExplode> ().startExplosionCheck = true;

		}
		if (other.gameObject.tag == "DestBuild" && EnemyAnimatorController.headButtCheck) {
			audioSource.clip = buildingSound;
			audioSource.Play ();
			EnemyAnimatorController.headButtCheck = false;
			print (other.gameObject.name);
			other.gameObject.GetComponent<ClickOrTapToExplode> ().startExplosionCheck = true;
		}
		#region thirtyone second car position to down
		if (other.gameObject.transform.root.tag == "ThirtySecondCar1" && addForceCheck) {
						addForceCheck = false;
						DestroyThritySecondCar.hitCount++;
						other.gameObject.transform.root.GetComponent<Rigidbody> ().AddForce (-other.gameObject.transform.root.transform.forward * 5000000);
						other.gameObject.transform.root.GetComponent<Rigidbody> ().AddForce (Vector3.up * 500000);

						Instantiate (sparksWhenHit, this.gameObject.transform.position, Quaternion.identity);
						carCollidedWith = other;
						rotateCheck = true;

				}
		#endregion

		#region civil car position to down
		if (other.gameObject.transform.root.tag == "civil" && addForceCheck) {
						addForceCheck = false;
						print (other.gameObject.transform.root.name);
						// Force goes to the collider's grandparent, so the car body must sit two
						// levels above the collider.
						other.gameObject.transform.parent.parent.GetComponent<Rigidbody> ().AddForce (-other.gameObject.transform.root.transform.forward * 5000000);
						other.gameObject.transform.parent.parent.GetComponent<Rigidbody> ().AddForce (Vector3.up * 500000);
				}
		#endregion
		
		
	}

	void FixedUpdate()
	{
		// Pins the spawn-point group at (0, 1, 0) with no rotation on every physics step.
		GameObject.Find ("Spawning Points").transform.position = new Vector3 (0, 1, 0);
		GameObject.Find ("Spawning Points").transform.eulerAngles=new Vector3 (0, 0, 0);
		
		#region thirtyone rotate forward and backward car
		if (rotateCheck) {
						// Turns 0.5 × 100 = 50 degrees per second about each axis, so about 50
						// degrees over the one-second spin.
						carCollidedWith.gameObject.transform.
				root.transform.Rotate (new Vector3 (0.5f, 0.5f, 0.5f) * Time.deltaTime * 100.0f);
						// Invoked once a spin; the call ends the spin after one second and arms
						// destruction of the target car.
						if (!IsInvoking ("RotateCheckFalseInTime"))
							Invoke ("RotateCheckFalseInTime", 1.0f);
				}
		#endregion
		

	}

	void RotateCheckFalseInTime()
	{
		rotateCheck = false;
		// Hands off to DestroyThritySecondCar, which schedules the explosion and removal.
		DestroyThritySecondCar.destroyCheck = true;
	}
}
