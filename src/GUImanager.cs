/*
 * Drives a flight scene's menu bar and keyboard shortcuts: it switches among a ground
 * line-of-sight camera, an FPV camera and a ghost FPV camera, and it cycles the flight mode,
 * rates, race and lap settings and ghost recording and replay. Most settings live in PlayerPrefs,
 * so each toggle writes a key and a Set* method then reads it back to update button labels, colors
 * and cameras. Awake finds the cameras and the ghost object and applies the saved settings. Menu
 * buttons arrive through ClickButton and keys through Update. Static fields carry ground-camera
 * positions, canvas visibility and the ghost-view choice across scene reloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUImanager : MonoBehaviour {
	private Camera cam1;
	private Camera cam2;
	private Camera cam3;
	private Camera selectkamera;
	/// <summary>
	/// Indexed by scene build index, so only scenes 0 to 14 fit; a zero vector means no
	/// ground-camera position has been stored for that scene.
	/// </summary>
	private static Vector3[] los_position = new Vector3[15];
	public GameObject menu;
	bool paus;
	/// <summary>
	/// Counts F12 presses in this scene; the tenth press deletes every PlayerPrefs key.
	/// </summary>
	float prefs_reset;
	/// <summary>
	/// 0 shows the UI canvas and 1 hides it, because the canvas alpha is always set to 1 minus this
	/// value.
	/// </summary>
	public static float canvasalpha = 0.0f;

	int demotid;
	bool demo;
	int democounter;
	int count;
	/// <summary>
	/// True only after the ghost camera was chosen during a replay; toggleplay then opens the next
	/// replay in that camera.
	/// </summary>
	public static bool preferred_ghost_fpv_view;

	/// <summary>
	/// Copy of "aktivkamera" as Setcamera last read it; change_camera and Update decide from this
	/// copy, not from the pref.
	/// </summary>
	private int kamera;

	GameObject ghostquad;

	void Setcamera(){
		// 0=LOS 1=FPV 2=Ghost
		kamera = PlayerPrefs.GetInt ("aktivkamera",0);
		if (kamera == 1) {
			GameObject.Find ("CameraButton").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "FPV view";
			cam1.enabled = false;
			cam2.enabled = true;
			cam3.enabled = false;
			cam1.GetComponent<AudioListener> ().enabled = false;
			cam2.GetComponent<AudioListener> ().enabled = true;
			cam3.GetComponent<AudioListener> ().enabled = false;
			// With groundsound on, FPV view still hears through the ground camera's listener.
			if (PlayerPrefs.GetInt ("groundsound", 0) == 1) {
				cam1.GetComponent<AudioListener> ().enabled = true;
				cam2.GetComponent<AudioListener> ().enabled = false;
				cam3.GetComponent<AudioListener> ().enabled = false;
			}
		}

		if (kamera == 0) {
			GameObject.Find ("CameraButton").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "LOS view";
			cam1.enabled = true;
			cam2.enabled = false;
			cam3.enabled = false;
			cam1.GetComponent<AudioListener> ().enabled = true;
			cam2.GetComponent<AudioListener> ().enabled = false;
			cam3.GetComponent<AudioListener> ().enabled = false;
		} 
		if (kamera == 2) {
			GameObject.Find ("CameraButton").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "Ghost FPV view";
			cam1.enabled = false;
			cam2.enabled = false;
			cam3.enabled = true;
			cam1.GetComponent<AudioListener> ().enabled = false;
			cam2.GetComponent<AudioListener> ().enabled = false;
			cam3.GetComponent<AudioListener> ().enabled = true;
		}
	}	

	void Setbutton(){
		int stabilizeron = PlayerPrefs.GetInt ("stabilizer", 1);
		// 3D mode is forced back to self-leveling, and saved, when keyboardinput is 2 or
		// demoversion is 1, so those setups never stay in mode 2.
		if (stabilizeron == 2 && (PlayerPrefs.GetInt ("keyboardinput", 0) == 2 || PlayerPrefs.GetInt("demoversion")==1)) {
			stabilizeron = 0;
			PlayerPrefs.SetInt ("stabilizer", 0);
		}
		if (stabilizeron == 0) {
			GameObject.Find ("stabilizertoggle").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "Self-Leveling is on";
			GameObject.Find ("stabilizertoggle").GetComponent<UnityEngine.UI.Image> ().color = new Color (0.11f, 0.66f, 0.0f, 1.0f);
			// armed3d on the quad is 1 for self-leveling and acro and 0 only for 3D mode.
			GameObject.Find ("qav250").GetComponent<addforce> ().armed3d = 1;
		}

		if (stabilizeron == 1) {
			GameObject.Find ("stabilizertoggle").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "Acro Mode is on";
			GameObject.Find ("stabilizertoggle").GetComponent<UnityEngine.UI.Image> ().color = new Color (55.0f / 256.0f, 77.0f / 256.0f, 99.0f / 256.0f, 1.0f);
			GameObject.Find ("qav250").GetComponent<addforce> ().armed3d = 1;
		}

		if (stabilizeron == 2) {
			GameObject.Find ("stabilizertoggle").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "3D Mode is on";
			GameObject.Find ("stabilizertoggle").GetComponent<UnityEngine.UI.Image> ().color = new Color (0.66f, 0.11f, 0.0f, 1.0f);
			GameObject.Find ("qav250").GetComponent<addforce> ().armed3d = 0;
		}
	}

	void Setbuttonrates(){
		// Missing key defaults to 1, so high rates are shown until low rates are chosen.
		int ratesoff = PlayerPrefs.GetInt ("rates", 1);
		if (ratesoff == 0) {
			GameObject.Find ("ratestoggle").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "Low rates are on";
			GameObject.Find ("ratestoggle").GetComponent<UnityEngine.UI.Image> ().color = new Color (0.11f, 0.66f, 0.0f, 1.0f);
		} else {
			GameObject.Find ("ratestoggle").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "High rates are on";
			GameObject.Find ("ratestoggle").GetComponent<UnityEngine.UI.Image> ().color = new Color (55.0f / 256.0f, 77.0f / 256.0f, 99.0f / 256.0f, 1.0f);
		}
	}

	void Setbuttonlaps(){
		int laps = PlayerPrefs.GetInt ("laps", 1);
		if (laps == 1) {
			GameObject.Find ("lapsbutton").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "1 lap";
		} else {
			GameObject.Find ("lapsbutton").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = laps + " laps";
		}
	}

	void change_camera(){
		// kamera keeps its old value until Setcamera runs at the end, so only one of these
		// branches matches even though they are not else-ifs. The order is LOS, FPV, then ghost
		// FPV, with ghost skipped when no replay is playing.
		if (kamera == 0) {
			preferred_ghost_fpv_view = false;
			PlayerPrefs.SetInt ("aktivkamera", 1);
		}
		if (kamera == 1 && ghostquad.GetComponent<ghostscript>().ghostmode == "playing") {
			preferred_ghost_fpv_view = true;
			PlayerPrefs.SetInt ("aktivkamera", 2);
		}
		if (kamera == 1 && ghostquad.GetComponent<ghostscript>().ghostmode != "playing") {
			preferred_ghost_fpv_view = false;
			PlayerPrefs.SetInt ("aktivkamera", 0);
		}

		if (kamera >= 2) {
			preferred_ghost_fpv_view = false;
			PlayerPrefs.SetInt ("aktivkamera", 0);
		}
		Setcamera ();
	}

	void set_ground_camera(){
		GameObject quad = GameObject.Find("qav250");

		// Subtracting the unit forward vector puts the camera one unit behind the quad and one
		// unit above it: a quad at (10,2,5) facing +z gives (10,3,4).
		Vector3 tempposition = GameObject.Find ("qav250").transform.forward;
		cam1.transform.position = (quad.GetComponent<Transform> ().position + new Vector3 (0, 1, 0)) - tempposition;
		cam1.transform.rotation = quad.GetComponent<Transform> ().rotation;

		int level_index = SceneManager.GetActiveScene().buildIndex; // Get scene index
		// Stored so Awake and Update can restore this view after the scene reloads.
		los_position[level_index]=cam1.transform.position; // Set and store camera position

		GameObject.Find("Lampa_ljud").GetComponents<AudioSource>() [3].Play(); // Camera switch audio
	}

	void togglestabilizer(){
		int stabilizeron = PlayerPrefs.GetInt ("stabilizer", 1);
		// The value read is never changed here, so one branch runs and the mode cycles 0, 1, 2, 0;
		// Setbutton may then turn 2 into 0.
		if (stabilizeron == 0) {
			PlayerPrefs.SetInt ("stabilizer", 1);
		}
		if (stabilizeron == 1) {
			PlayerPrefs.SetInt ("stabilizer", 2);
		}
		if (stabilizeron == 2) {
			PlayerPrefs.SetInt ("stabilizer", 0);
		}

		Setbutton();
	}

	void togglerates(){
		int ratesoff = PlayerPrefs.GetInt ("rates", 1);
		// Any nonzero value, not just 1, switches to low rates.
		if (ratesoff == 0) {
			PlayerPrefs.SetInt ("rates", 1);
		} else {
			PlayerPrefs.SetInt ("rates", 0);
		}

		Setbuttonrates();
	}

	void togglerace(){
		GameObject quad = GameObject.Find("qav250");
		// A race starts only from race 0 on a track with at least one gate; it saves FPV view and
		// reloads the scene.
		if (PlayerPrefs.GetInt ("race", 0) == 0 && quad.GetComponent<addforce>().numgates>0) {
			PlayerPrefs.SetInt ("race", 1);
			PlayerPrefs.SetInt ("aktivkamera", 1);
			Setcamera ();
			preferred_ghost_fpv_view = false;
			SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		} else {
			// Any other case writes race 3, clears the timer text and hides the five lamps.
			PlayerPrefs.SetInt ("race", 3);
			GameObject.Find ("Timer").GetComponent<UnityEngine.UI.Text> ().text = string.Empty;
			GameObject.Find ("Lampa 1").GetComponent<CanvasGroup> ().alpha = 0.0f;
			GameObject.Find ("Lampa 2").GetComponent<CanvasGroup> ().alpha = 0.0f;
			GameObject.Find ("Lampa 3").GetComponent<CanvasGroup> ().alpha = 0.0f;
			GameObject.Find ("Lampa 4").GetComponent<CanvasGroup> ().alpha = 0.0f;
			GameObject.Find ("Lampa 5").GetComponent<CanvasGroup> ().alpha = 0.0f;
		}
	}

	void togglelaps(){
		int laps = PlayerPrefs.GetInt ("laps", 1);
		// Cycles 1, 3, 5; values of 0 or less go to 3, 2 goes to 5, and 4 matches no branch and
		// stays.
		if (laps <= 1) {
			PlayerPrefs.SetInt ("laps", 3);
		} 
		if (laps == 3 || laps == 2) {
			PlayerPrefs.SetInt ("laps", 5);
		} 
		if (laps >= 5) {
			PlayerPrefs.SetInt ("laps", 1);
		}

		Setbuttonlaps();
	}

	void togglerecord(){ // Toggle record module
		// This method only writes request strings into ghostmode; recording cannot be requested
		// while a replay is playing.
		if (ghostquad.GetComponent<ghostscript> ().ghostmode == "playing") {
			return;
		} else if (ghostquad.GetComponent<ghostscript>().ghostmode == "recording") {
			ghostquad.GetComponent<ghostscript>().ghostmode = "stop_record_and_play";
		} else {
			ghostquad.GetComponent<ghostscript>().ghostmode = "record!";
		}
	}

	void toggleplay(){ // Toggle replay module
		// Replay cannot start while recording, and a playing replay is stopped with the same
		// request string that togglerecord uses.
		if (ghostquad.GetComponent<ghostscript>().ghostmode == "recording") {
			return;
		} else if (ghostquad.GetComponent<ghostscript>().ghostmode == "playing") {
			ghostquad.GetComponent<ghostscript>().ghostmode = "stop_record_and_play";
		} else {
			if (GUImanager.preferred_ghost_fpv_view == true) { // If you have playback option enabled
				PlayerPrefs.SetInt("aktivkamera",2);
				Setcamera(); // Change to playback camera
			}
			ghostquad.GetComponent<ghostscript>().ghostmode = "play!";
		}
	}

	void pausa(){
		paus=!paus;
		if (paus==true) {
			Cursor.visible=true;
			GameObject.Find("Pausbutton").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "Resume";
			// A time scale of 0 freezes scaled time, and the global volume is muted until resume.
			Time.timeScale = 0;
			AudioListener.volume = 0.0f;

		} else {
			GameObject.Find("Pausbutton").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "Pause";
			Time.timeScale = 1;
			// soundvolume is a percentage, so the default 100 restores full volume 1.0.
			AudioListener.volume = (PlayerPrefs.GetInt ("soundvolume", 100) / 100.0f);
		}
	}

	void resetta(){
		// Clearing race to 0 before the reload lets the scene start outside race mode.
		PlayerPrefs.SetInt ("race", 0);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	void quitta(){
		PlayerPrefs.SetInt ("race", 0);
		SceneManager.LoadScene (0);
	}
		
	void Awake () {
		cam1 = GameObject.Find ("CameraGround").GetComponent<Camera> ();
		cam2 = GameObject.Find ("CameraFPV").GetComponent<Camera> ();
		cam3 = GameObject.Find ("CameraFPV_ghost").GetComponent<Camera> ();
		ghostquad = GameObject.Find ("qav250_ghost");
		int terrainsize = PlayerPrefs.GetInt ("terrainsize", 1000);
		// Far clip grows only for terrain larger than 1000: a size of 2000 gives 2100.
		if (terrainsize > 1000) {
			cam1.farClipPlane = (terrainsize + 100);
			cam2.farClipPlane = (terrainsize + 100);
			cam3.farClipPlane = (terrainsize + 100);
		}
		// Resets the time scale in case the previous scene was left paused.
		Time.timeScale = 1;
		AudioListener.volume = (PlayerPrefs.GetInt("soundvolume",100)/100.0f);
		Setcamera ();
		Setbutton ();
		Setbuttonrates ();
		Setbuttonlaps ();
		paus = false;
		GameObject.Find ("Canvas").GetComponent<CanvasGroup> ().alpha = 1.0f - canvasalpha;

		if (PlayerPrefs.GetInt ("demoversion", 0) == 0) {
			demo = false;
		} else {
			demo = true;
		}
		// Scene 6 hides its demo text at once for the full version; in demo mode Update hides it
		// after 500 frames.
		if (SceneManager.GetActiveScene().buildIndex == 6 && demo == false) {
				GameObject.Find ("demotext").SetActive(false);
		}

		if (demo==true) {
			demotid = PlayerPrefs.GetInt("time");
			// In demo mode the record, play and ground-camera buttons are moved 10000 units up,
			// out of view.
			GameObject.Find("recordbutton").transform.position = new Vector3(0.0f,10000.0f,0.0f);
			GameObject.Find("playbutton").transform.position = new Vector3(0.0f,10000.0f,0.0f);
			GameObject.Find("setlosbutton").transform.position = new Vector3(0.0f,10000.0f,0.0f);
		}

		int level_index=SceneManager.GetActiveScene().buildIndex;
		if (los_position[level_index] != new Vector3(0, 0, 0)) {
			cam1.transform.position = los_position[level_index]; // Apply stored position
		}
	}

	/// <summary>
	/// Each matched ID returns at once; "laps" is ignored unless race is 0.
	/// </summary>
	public void ClickButton(string buttonID){ // Calls function from menubar
		if(buttonID=="camera"){
				change_camera();
				return;
		}
		if(buttonID=="setloscamera"){
			set_ground_camera();
			return;
		}
		if(buttonID=="stabtoggle"){
				togglestabilizer();
				return;

		}
		if(buttonID=="rates"){
				togglerates();
				return;
		}
		if(buttonID=="pause"){
				pausa();
				return;
		}
		if(buttonID=="reset"){
			resetta();
			return;
		}
		if(buttonID=="quit"){
				quitta();
				return;
		}
		if(buttonID=="race"){
				togglerace();
				return;

		}
		if(buttonID=="laps" && PlayerPrefs.GetInt ("race", 0) == 0){
				togglelaps();
				return;
		}
			// Events for record and replay buttons
			if (buttonID == "record") {
				togglerecord ();
			}
			if (buttonID == "play") {
				toggleplay ();
			}
	}

	void Update () {

		count += 1;
		// Reapplies the stored ground-camera position during the first five frames and again at
		// frame 69; count keeps rising, so this happens once per scene load.
		if (count <= 5 || count == 69){
			int level_index=SceneManager.GetActiveScene().buildIndex;
			if (los_position[level_index] != new Vector3(0, 0, 0)) {
				cam1.transform.position = los_position[level_index];
			}
		}

		if(demo) {
			democounter +=1;
			if(democounter==500){
				if (SceneManager.GetActiveScene().buildIndex==6) {
					GameObject.Find ("demotext").SetActive(false);
				}
			}
			// demotid holds the "time" pref read in Awake; once whole seconds of Time.time minus
			// it reach 360, race is cleared and scene 4 loads.
			if(((int)Time.time) - demotid>=360){
				PlayerPrefs.SetInt ("race", 0);
				SceneManager.LoadScene (4);
			}
		}
		if(Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown("space")){
			change_camera ();
		}
		// Setting the ground camera by key is blocked in demo mode and when keyboardinput is 2.
		if(Input.GetKeyDown(KeyCode.S)&&demo==false && PlayerPrefs.GetInt("keyboardinput",0)!=2){
			set_ground_camera();
		}
		if(Input.GetKeyDown(KeyCode.R)){
			resetta ();
		}
		if(Input.GetKeyDown("escape")){
			// Escape runs the quit button's own onClick handlers rather than calling quitta
			// directly.
			var toggleBtn = GameObject.Find("Quitbutton").GetComponent<UnityEngine.UI.Button>();
			toggleBtn.onClick.Invoke();
		}
		if(Input.GetKeyDown(KeyCode.L)){
			togglestabilizer ();
		}
		if(Input.GetKeyDown(KeyCode.U)){
			PlayerPrefs.SetInt ("stabilizer", 0);
			Setbutton();
		}
		if(Input.GetKeyDown(KeyCode.I)){
			PlayerPrefs.SetInt ("stabilizer", 1);
			Setbutton();
		}
		if(Input.GetKeyDown(KeyCode.O) && demo==false){
			PlayerPrefs.SetInt ("stabilizer", 2);
			Setbutton();
		}

		if(Input.GetKeyDown(KeyCode.P)){
			pausa ();
		}
		if(Input.GetKeyDown(KeyCode.T)){
			togglerace();
		}
		if (Input.GetKeyDown (KeyCode.F1) && demo==false) { // If F1 is pressed and not in demo mode
			togglerecord ();
		}
		if (Input.GetKeyDown (KeyCode.F2) && demo==false) { // If F2 is pressed and not in demo mode
			toggleplay ();
		}

		if (Input.GetKeyDown (KeyCode.V)) { // Toggle canvas alpha
			// Flips between 0 and 1; the static value keeps the choice through scene reloads.
			canvasalpha = 1.0f - canvasalpha;
			GameObject.Find ("Canvas").GetComponent<CanvasGroup>().alpha = 1.0f - canvasalpha;
		}

		if (Input.GetKeyDown (KeyCode.F12)) {
			prefs_reset += 1;
			if (prefs_reset == 10.0f) {
				PlayerPrefs.DeleteAll ();
			}
		}

		if (Input.GetKeyDown (KeyCode.Alpha1)) { // Select LOS cam (default) if pressed 1
			PlayerPrefs.SetInt ("aktivkamera", 0);
			preferred_ghost_fpv_view = false;
			Setcamera ();
		}
		if (Input.GetKeyDown (KeyCode.Alpha2)) { // Select FPV cam if pressed 2
			PlayerPrefs.SetInt ("aktivkamera", 1);
			preferred_ghost_fpv_view = false;
			Setcamera ();
		}
		// The ghost camera can be chosen only while a replay is playing.
		if (Input.GetKeyDown (KeyCode.Alpha3) && ghostquad.GetComponent<ghostscript>().ghostmode == "playing") { // Select Ghost cam if pressed 3
			PlayerPrefs.SetInt ("aktivkamera", 2);
			preferred_ghost_fpv_view = true;
			Setcamera ();
		}

		// Once a replay stops while the ghost camera is active, the view drops back to FPV.
		if (kamera == 2 && ghostquad.GetComponent<ghostscript>().ghostmode == "stopped") {
			PlayerPrefs.SetInt ("aktivkamera", 1);
			Setcamera ();
		}
	}
}
