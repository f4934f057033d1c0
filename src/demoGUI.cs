/*
 * Immediate-mode GUI that lists the explosions prefabs as buttons in two columns, each spawning
 * its prefab at (0, 2, 0).
 */
using UnityEngine;

public class demoGUI : MonoBehaviour {
	
	public GameObject[] explosions;
	
	void OnGUI(){
		// Integer division sends the extra item right: 5 prefabs give 2 on the left, 3 on the
		// right.
		for (int i=0; i<explosions.Length/2; i++) {
			GUI.color= new Color (1f,0.75f,0.5f);	
			if(GUI.Button(new Rect(10f,10+i*30,100,20), explosions[i].name))
				Instantiate(explosions[i], new Vector3(0,2,0), Quaternion.identity);
		}
		
		int m=0;
		for (int i=explosions.Length/2; i<explosions.Length; i++) {
			GUI.color= new Color (1f,0.75f,0.5f);	
			if(GUI.Button(new Rect(Screen.width-120,10+m*30,100,20), explosions[i].name))
				Instantiate(explosions[i], new Vector3(0,2,0), Quaternion.identity);
			m++;
		}
	}
}
