using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class kontrollscript_buttons : MonoBehaviour {

	public Sprite[] bild = new Sprite[5];

	public string[] joystick_spak_namn = new string[] {"lefthoriz", "leftvert", "righthoriz", "rightvert" };
	private string[] buttontext = new string[] {"yaw", "thr", "roll", "pit"};
	private int spaknummer = -1;
	/// <summary>
	/// Indexed by axis number 1..20; slot 0 is unused apart from the direct-pick path.
	/// </summary>
	private int[] already_used = new int[21];

	private int paus = 0;

	float[] oldxpos = new float[21];
	float[] grundxpos = new float[21];
	float[] dx = new float[21];

	float xpos;
	float xpos_max;
	float objekt_xpos_max;
	int objekt_max_axisnummer;
	bool inverterat;
	int objekt_xpos_invertera;


	int wait_a_while = 0;

	// Use this for initialization
	void Start () {
		GameObject.Find("Textlinje 1").transform.localPosition = new Vector3(-270, -162, 0);
		GameObject.Find("Textlinje 2").transform.localPosition = new Vector3(-270, -250, 0);
		GameObject.Find("Textlinje 3").transform.localPosition = new Vector3(-270, -206, 0);
	}
	
	// Update is called once per frame
	void Update () {

		// senaste axelvärden
		wait_a_while++;
		// Waiting 19 frames lets the input read settle before resting positions are taken as the
		// centre.
		if (wait_a_while == 19){ // spara grundpositionerna efter 19 bildrutor
			for (int i = 20; i>=1; i--){ // alla axlar
				string joy_button_id = "joyaxis0" + i.ToString(); // axelnummer 1-20
				xpos = Input.GetAxis(joy_button_id);
				grundxpos[i] = xpos; // spara positionen som grundpositionen.
				oldxpos[i] = xpos;
			}
		}

		// flytta knapparna efter axlarnas värden
		if (wait_a_while > 19){
			for (int i = 20; i>=1; i--){ // alla axlar/sticka som finns.

				string joy_button_id = "joyaxis0" + i.ToString(); // axelnummer 1-20
				xpos = Input.GetAxis(joy_button_id);

				float kolladx = oldxpos[i]-xpos; if (kolladx<0){kolladx=-kolladx;}
				// Changes under 0.01 count as noise; jumps of 0.95 or more are ignored as glitches
				// rather than stick movement.
				if (kolladx > 0.01 && kolladx < 0.95){ 
					dx[i] += kolladx;
				}
				oldxpos[i] = xpos;


				string buttonname = "Button "+i.ToString();
				GameObject.Find(buttonname).transform.localPosition = new Vector3(-280+i*26, -200f+xpos*40f, 0); 

				// lys upp knappen när axeln rörs (utom den senast valda)
				if (i != objekt_max_axisnummer){
					if ((xpos > 0.9 || xpos < -0.9) && dx[i]>0.2){
						GameObject.Find(buttonname).transform.FindChild("Text").GetComponent<Text>().color = new Color32(222, 222, 222, 255);
					}else{
						GameObject.Find(buttonname).transform.FindChild("Text").GetComponent<Text>().color = new Color32(111, 111, 111, 255);
					}
				}
			}
		}

		if (paus > 0){
			paus--;
			// Leaves the scene on the next-to-last frame of the pause, about 60 frames after the
			// fourth stick is set.
			if (paus==1){
				SceneManager.LoadScene(3); // hem till inställningarna
			}
			return;
		}
	}
	
	public void ClickButton(string buttonID){

		if (paus > 0){
			return;
		}

		if (buttonID=="cancel"){
			SceneManager.LoadScene(3); // hem till inställningarna
			return;
		}

		// Already hidden when an earlier press on this stick saved nothing.
		if (spaknummer == 0 && GameObject.Find("Button_cancel")){
			GameObject.Find("Button_cancel").SetActive(false);
		}
		// bild must hold at least five sprites, one for the intro and one per stick.
		GameObject.Find("Image").GetComponent<Image>().sprite = bild[spaknummer+1];
		
		objekt_max_axisnummer = 0;
		// The first press only leaves the intro screen and restarts the 19-frame wait, so the
		// centre positions are taken anew.
		if (spaknummer == -1){ // första starten
			spaknummer = 0;
			wait_a_while = 0;
			return; // vi vill inte göra något mer, spelaren ska få tid att förstå och läsa vad som står på skärmen
		}

		if (buttonID.Equals("ok")){

			// hitta axeln som har rört på sig MEST sedan grundpositionen.
			// en axel som redan används får inte väljas igen.
				
				xpos_max = 0;
				for (int i = 20; i>=1; i--){ // alla axlar/sticka som finns.
					
					// An axis already given to a stick is skipped, so each stick gets its own
					// axis.
					if (already_used[i] != 1){ // tillåter inte, om sticken redan används.

						string joy_button_id = "joyaxis0" + i.ToString(); // axelnummer 1-20  // x
						xpos = Input.GetAxis(joy_button_id);
						float grundx = grundxpos[i];
						
						inverterat = false;
						// An axis pushed below its centre is mirrored so that "moved the most" is
						// measured in one direction, and it is marked inverted.
						if (xpos < grundxpos[i]){ // spegelvänt eller inverterat spak
							xpos = -xpos;
							grundx = -grundx;
							inverterat = true;
						}
						
						// An axis counts only if it moved more than 0.2 since the last press,
						// which keeps still axes resting off-centre from winning.
						if (xpos >= xpos_max && dx[i] > 0.2){ // jämför
							xpos_max = xpos; // bästa och senaste värdet (mest axeländring)
							objekt_max_axisnummer = i; // vilken Axisnummer det är.
							
							if (inverterat == true){
								objekt_xpos_invertera = 1; //spegelvänt eller inverterat spak
							}else{
								objekt_xpos_invertera = 0;
							}
							objekt_xpos_max = xpos_max-grundx; // koppla in hur mycket det var från center
						}
						
						// Movement is reset after each press so the next stick must be moved anew.
						dx[i] = 0;// nollställ rörelsen
					}
				}
			}
		if (!buttonID.Equals("ok")){
			// direktval av en axelknapp:
			// A name that is not a number gives axis 0, an unused slot that is not saved.
			int.TryParse(buttonID, out objekt_max_axisnummer);

			string joy_button_id = "joyaxis0" + objekt_max_axisnummer;
			xpos = Input.GetAxis(joy_button_id);
			float grundx = grundxpos[objekt_max_axisnummer]; // grundvärde (centervärde)

			inverterat = false;
			if (xpos < grundxpos[objekt_max_axisnummer]){ // spegelvänt eller inverterat spak
				xpos = -xpos;
				grundx = -grundx;
				inverterat = true;
			}

			if (inverterat == true){
				objekt_xpos_invertera = 1; //spegelvänt eller inverterat spak
			}else{
				objekt_xpos_invertera = 0;
			}

			xpos_max = xpos; // bästa och senaste värdet (mest axeländring)
			objekt_xpos_max = xpos_max-grundx; // koppla in hur mycket det var från center

		}
		// No axis moved since the last press (or no axis named): nothing is saved for this stick.
		if (objekt_max_axisnummer == 0){
			return;
		}

			already_used[objekt_max_axisnummer] = 1; // används
				
			// spara resultatet i Nyckel_Värde-lagringar
				PlayerPrefs.SetInt(joystick_spak_namn[spaknummer], objekt_max_axisnummer);
				PlayerPrefs.SetInt(joystick_spak_namn[spaknummer]+"_invertera", objekt_xpos_invertera);


			// skalfaktor för axeln
				int koll = (int)(objekt_xpos_max*100);
				// Scale is range from centre in percent with a floor of 20, so a 0.5 swing gives
				// 50 and smaller swings still give 20.
				if (koll <= 20){ // minst 20%
					koll = 20;
				}
				PlayerPrefs.SetInt(joystick_spak_namn[spaknummer]+"_multiplicera", koll);
				float factor = koll/100.0f;

				// trim så att axelns grundposition hamnar på 0
				int trim = -(int)(grundxpos[objekt_max_axisnummer]*100.0f / factor);

				// The yaw stick gets its sign flipped because the trim screen negates yaw once
				// more than the other axes.
				if (spaknummer == 0){
					trim = -trim;
				}

				if (objekt_xpos_invertera == 1){
					trim = -trim;
				}

				PlayerPrefs.SetInt(joystick_spak_namn[spaknummer]+"_trim", trim);

			// lys upp den valda axelns knapp
				string buttonname = "Button "+objekt_max_axisnummer.ToString();
				GameObject.Find(buttonname).transform.FindChild("Text").GetComponent<Text>().color = new Color32(55, 155, 55, 255);

				GameObject.Find(buttonname).transform.FindChild("Text").GetComponent<Text>().text = buttontext[spaknummer];

		//nästa spak man ska sätta på...
			spaknummer++;

			// After four sticks OK is hidden and a 60-frame pause leads back to the settings
			// scene.
			if (spaknummer >= 4){
				GameObject.Find("Button_ok").SetActive(false);
				paus = 60; // vänta innan man kommer tillbaka till inställningarna
			}

	}
}
