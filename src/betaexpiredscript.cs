using UnityEngine;

public class betaexpiredscript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetKeyDown(KeyCode.F12) == true){
			// Wipes every stored setting, including axis mapping, scale and trim, so they fall
			// back to their defaults on next read.
			PlayerPrefs.DeleteAll();
		}

		if (Input.GetKeyDown("escape")){
			Application.Quit();
		}

	}
}
