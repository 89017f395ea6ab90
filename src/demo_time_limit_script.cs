/*
 * Shows the cursor and keeps the back button invisible and unclickable for the first 500 frames,
 * then reveals it. Clicks either open the full-version store page or load scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class demo_time_limit_script : MonoBehaviour {

	private GameObject backbutton; 
	private int i; 
	
	void Start () {
		Cursor.visible = true;
		backbutton = GameObject.Find("backbutton");
		backbutton.GetComponent<CanvasGroup>().alpha=0;
		backbutton.GetComponent<Button>().interactable = false;
		i=0;
	}
	
	void Update () {
		i++;
		if (i>=500){
			backbutton.GetComponent<CanvasGroup>().alpha=1;
			backbutton.GetComponent<Button>().interactable = true;
		}
	}

	public void ClickButton(string buttonID){

		if (buttonID=="getthefullversion"){
			Application.OpenURL("http://store.example/full-version");
		}
		
		if (buttonID=="back"){
			SceneManager.LoadScene(0); // till titelscenen
		}
		
	}
	
}
