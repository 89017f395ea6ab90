using UnityEngine;

public class camera_lookat : MonoBehaviour {
	
	private Transform target;
	
	void Update () {

		// om "ghost" playing är igång, kolla på den
		int counter = GameObject.Find("qav250_ghost").GetComponent<ghostscript>().counter;
		// Follow the ghost only once playback has advanced past its first frame; otherwise look at
		// the player's drone.
		if (GameObject.Find("qav250_ghost").GetComponent<ghostscript>().ghostmode.Equals("playing") && counter>0){
			target = GameObject.Find("qav250_ghost").transform;
		}else{
			target = GameObject.Find("qav250").transform;
		}

		transform.LookAt(target);

		// autozoom/tunnelseende - kameran zoomar in/ut beroende på avståndet till målet
		if (PlayerPrefs.GetInt("autozoom", 1)==1){
			float distance = Vector3.Distance(transform.position, target.transform.position);
			if (distance<=90 && distance>=1){
				// Field of view narrows with distance: 1 gives 59.5 degrees, 90 gives 15; outside
				// 1..90 the last value is kept.
				GetComponent<Camera>().fieldOfView = 60-distance*0.5f;
			}
		}else{
			GetComponent<Camera>().fieldOfView = 40; // inzoomad
		}

	}
}
