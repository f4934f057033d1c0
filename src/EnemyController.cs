using UnityEngine;

public class EnemyController : MonoBehaviour {
	// Set by the tutorial's turn.
	public static bool level3Check = false;
}
