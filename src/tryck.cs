using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Invokes the load button once on the tenth frame, and the play button on every frame while Z is
/// held.
/// </summary>
public class tryck : MonoBehaviour {
    int x;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        // x keeps counting after 10, so the load click fires only once.
        x++;
        if (x==10){
            Button someButton = GameObject.Find("loadbutton").GetComponent<Button>();
            someButton.onClick.Invoke();
        }
		if (Input.GetKey(KeyCode.Z)){
			// The click repeats every frame the key stays down, not just once per press.
			Button someButton = GameObject.Find("playbutton").GetComponent<Button>();
			someButton.onClick.Invoke();
		}
    }
}
