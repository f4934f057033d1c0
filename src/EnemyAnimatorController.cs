using UnityEngine;

/// <summary>
/// The robot's attack states: the attacks set the flags and the Animator plays them. The jump breaks
/// the ground while it lasts.
/// </summary>
public class EnemyAnimatorController : MonoBehaviour {
	public static bool leftHandHitStateCheck = false;
	public static bool rightHandHitStateCheck = false;
	public static bool jumpStateCheck = false;
	public static bool frontKickHitStateCheck = false;
	public static bool groundDestructionCheck = false;
	public static bool headButtCheck = false;
	Animator animator;

	void Awake () {
		animator = GetComponent<Animator> ();
	}

	// Update is called once per frame
	void Update () {
		animator.SetBool (Animator.StringToHash ("leftHandHit"), leftHandHitStateCheck);
		animator.SetBool (Animator.StringToHash ("rightHandHit"), rightHandHitStateCheck);
		animator.SetBool (Animator.StringToHash ("jump"), jumpStateCheck);
		animator.SetBool (Animator.StringToHash ("frontKickHit"), frontKickHitStateCheck);
		groundDestructionCheck = jumpStateCheck;
	}
}
