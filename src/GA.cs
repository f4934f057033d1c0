using UnityEngine;

public class GA : MonoBehaviour {

	public GoogleAnalyticsV3 ga;

	// Use this for initialization
	void Start () {
		// Logs the MainMenu screen view once, when this object starts.
		ga.LogEvent ("MyScene","Shown","MainMenu",1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
