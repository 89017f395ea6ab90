/*
 * Records the player quad's pose and three of its audio sources once per frame, and replays them
 * on this ghost object, paced against unscaled time. The ghostmode string drives it as a state
 * machine. "record!" and "play!" are one-frame setup states that become "recording" and "playing".
 * "stop_record_and_play" parks the ghost, silences it, resets both buttons and becomes "stopped".
 * Recording and playback pause while the quad's racingcounter is 1–179 and restart at 181–182.
 * camera_lookat reads ghostmode and counter to decide whether to look at the ghost.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class ghostscript : MonoBehaviour {
	
	public string ghostmode = "stop_record_and_play"; // "stop_record_and_play" | "record!" | "recording" | "play!" | "playing"
	private static int recorded_scene_number = 0;
	/// <summary>
	/// The lists are static, so a take survives a scene reload; all nine grow together and share
	/// one index per frame.
	/// </summary>
	private static List<Vector3> posi = new List<Vector3>();
	private static List<Quaternion> rota = new List<Quaternion>();
	private static List<float> volume0 = new List<float>();
	private static List<float> pitch0 = new List<float>();
	private static List<float> volume1 = new List<float>();
	private static List<float> pitch1 = new List<float>();
	private static List<float> volume3 = new List<float>();
	private static List<float> pitch3 = new List<float>();
	private static List<float> tiden = new List<float>();
	/// <summary>
	/// Next frame to replay, or the number of frames recorded; camera_lookat only targets the ghost
	/// while this is above zero in playing mode.
	/// </summary>
	public int counter = 0;
	private float time_start; 
	private GameObject quad;
	
	void Start () {
		ghostmode = "stop_record_and_play";
		quad = GameObject.Find("qav250");
	}
	
	public void ClickButton(string buttonID){
		if (buttonID == "cleara_ghost"){
			// Clearing replaces the stored scene number, empties every list and drops back to the
			// stop state.
			recorded_scene_number = 666;
			posi.Clear();
			rota.Clear();
			volume0.Clear();
			pitch0.Clear();
			volume1.Clear();
			pitch1.Clear();
			volume3.Clear();
			pitch3.Clear();
			tiden.Clear();
			ghostmode = "stop_record_and_play";
		}
	}
	
	void Update () {
		
		if (ghostmode == "stop_record_and_play"){
			transform.position = new Vector3(0, -1000, 0); // på bottnen av scenen
			
			// Sources 0, 1 and 3 are mirrored, so this object and the quad each need at least four
			// AudioSource components.
			GetComponents<AudioSource>()[0].volume = 0;
			GetComponents<AudioSource>()[0].pitch = 0;
			GetComponents<AudioSource>()[1].volume = 0;
			GetComponents<AudioSource>()[1].pitch = 0;
			GetComponents<AudioSource>()[3].volume = 0;
			GetComponents<AudioSource>()[3].pitch = 0;
			
			//button Record
			GameObject.Find("recordbutton").transform.FindChild("Text").GetComponent<Text>().text = "Record";
			GameObject.Find("recordbutton").GetComponent<Image>().color = new Color(55f/256f, 77f/256f, 99f/256f);
			
			//button Play
			GameObject.Find("playbutton").transform.FindChild("Text").GetComponent<Text>().text = "Play";
			GameObject.Find("playbutton").GetComponent<Image>().color = new Color(55f/256f, 77f/256f, 99f/256f);
			
			// "stopped" matches no branch, so this reset runs once and the ghost then idles until
			// another state is set.
			ghostmode = "stopped";
			counter = 0;
		}
		
		// start recording
		if (ghostmode == "record!"){
			
			posi.Clear(); rota.Clear(); 
			volume0.Clear(); pitch0.Clear(); volume1.Clear(); pitch1.Clear(); volume3.Clear(); pitch3.Clear();
			tiden.Clear();
			
			//button Record
			GameObject.Find("recordbutton").transform.FindChild("Text").GetComponent<Text>().text = "Recording";
			GameObject.Find("recordbutton").GetComponent<Image>().color = new Color(0.66f, 0.11f, 0);
			
			// Kept so that play! can refuse a take recorded on another scene.
			recorded_scene_number = SceneManager.GetActiveScene().buildIndex;
			
			counter = 0;
			time_start = Time.unscaledTime;
			
			ghostmode = "recording";
		}
		
		if (ghostmode == "recording"){
			
			int racingcounter = quad.GetComponent<addforce>().racingcounter;
			if (racingcounter>0 && racingcounter<180){ // starten har gått men räknandet har inte börjat än
				return;
			}
			
			// Restarts the recording, its clock and frame count right after the count-in so it
			// begins at the race start.
			if (racingcounter > 180 && racingcounter<183){
				posi.Clear(); rota.Clear();
				volume0.Clear(); pitch0.Clear(); volume1.Clear(); pitch1.Clear(); volume3.Clear(); pitch3.Clear();
				tiden.Clear();
				time_start = Time.unscaledTime;
				counter = 0;
			}
			
			// en position per bildruta
			posi.Add(quad.GetComponent<Transform>().position);
			rota.Add(quad.GetComponent<Transform>().rotation);
			volume0.Add(quad.GetComponents<AudioSource>()[0].volume);
			pitch0.Add(quad.GetComponents<AudioSource>()[0].pitch);
			volume1.Add(quad.GetComponents<AudioSource>()[1].volume);
			pitch1.Add(quad.GetComponents<AudioSource>()[1].pitch);
			volume3.Add(quad.GetComponents<AudioSource>()[3].volume);
			pitch3.Add(quad.GetComponents<AudioSource>()[3].pitch);
			// Seconds since time_start for each sample; playback compares its own elapsed time
			// against this.
			tiden.Add(Time.unscaledTime - time_start);
			
			counter++;
		}
		
		// start playing
		if (ghostmode == "play!"){
			
			if (recorded_scene_number != SceneManager.GetActiveScene().buildIndex){
				ghostmode = "stop_record_and_play";
				return; // play fungerar bara på den bana som den spelades in på!
			}
			
			//button Play
			GameObject.Find("playbutton").transform.FindChild("Text").GetComponent<Text>().text = "Playing";
			GameObject.Find("playbutton").GetComponent<Image>().color = new Color(0.11f, 0.66f, 0);
			
			counter = 0;
			ghostmode = "playing";
		}
		
		
		if (ghostmode == "playing"){
			
			int racingcounter = quad.GetComponent<addforce>().racingcounter;
			if (racingcounter>0 && racingcounter<180){ // starten har gått men räknandet har inte börjat än
				return;
			}
			
			// Restarts the clock and index at the same racingcounter window that restarted
			// recording, so both line up with the race start.
			if (racingcounter > 180 && racingcounter<183){
				time_start = Time.unscaledTime;
				counter = 0;
			}
			
			int i = counter;
			// On the first playback frame the clock restarts, so sample 0 matches elapsed time
			// zero.
			if (i<=0){
				i=0;
				time_start = Time.unscaledTime;
			}
			
			// sluta spela om man kommer längst bak
			if (i>=posi.Count-1){
				ghostmode = "stop_record_and_play";
				return;
			}
			transform.position = posi[i];
			transform.rotation = rota[i];
			GetComponents<AudioSource>()[0].volume = volume0[i];
			GetComponents<AudioSource>()[0].pitch = pitch0[i];
			GetComponents<AudioSource>()[1].volume = volume1[i];
			GetComponents<AudioSource>()[1].pitch = pitch1[i];
			GetComponents<AudioSource>()[3].volume = volume3[i];
			GetComponents<AudioSource>()[3].pitch = pitch3[i];
			
			// counteranpassning för att matcha rätt position (om filmen körs långsammare måste vi hoppa framåt)
			float diff = Time.unscaledTime-time_start-tiden[i];
			if (diff > 0.040 || diff < -0.040){ // vi vill försöka spela upp i realtid
				// Drift beyond 40 ms moves the index about 40 samples per second of drift; for
				// example, lagging by 0.1 s gives diff 0.1 and skips 4 frames forward.
				counter = counter + (int)(diff*40.0f);
			}
			// These clamps keep the index from going negative or past the list, and the end check
			// above stops playback at the last sample.
			if (counter < 0){
				counter = 0;
			}
			if (counter > posi.Count){
				counter = posi.Count;
			}
		
			counter++; // "nästa bild"
			
		}
		
	}
}
