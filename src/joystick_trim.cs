/*
 * Calibration screen for the four stick axes. It loads each stick's axis number, invert flag,
 * scale and trim from PlayerPrefs. Each frame it maps the raw axes through these settings and
 * shows the result as two on-screen circles and as the quad model's rotation and height. Scale and
 * trim are read back from sliders every frame. OK saves scale, trim and inversion and returns to
 * scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class joystick_trim : MonoBehaviour {
	
	private GameObject quad;
	
	/// <summary>
	/// Input axis names are "joyaxis0" plus the stored axis number, for example 4 gives
	/// "joyaxis04"; this is the same naming the axis-assignment screen uses.
	/// </summary>
	string lefthoriz;
	string leftvert;
	string righthoriz;
	string rightvert;

	int lefthoriz_inverse;
	int leftvert_inverse;
	int righthoriz_inverse;
	int rightvert_inverse;

	/// <summary>
	/// A scale is a percentage that divides the raw axis, so 100 leaves it unchanged.
	/// </summary>
	int lefthoriz_mul;
	int leftvert_mul;
	int righthoriz_mul;
	int rightvert_mul;

	/// <summary>
	/// A trim is in hundredths and is added after scaling and inversion.
	/// </summary>
	int lefthoriz_trim;
	int leftvert_trim;
	int righthoriz_trim;
	int rightvert_trim;

	private string[] joystick_spak_namn = new string[] {"lefthoriz", "leftvert", "righthoriz", "rightvert" };

	/// <summary>
	/// Loads the saved scale (default 100) and trim (default 0) into the fields and sliders; the
	/// invert flags are left as they are.
	/// </summary>
	void initsliders(){

		lefthoriz_mul = PlayerPrefs.GetInt(joystick_spak_namn[0]+"_multiplicera", 100);
		leftvert_mul = PlayerPrefs.GetInt(joystick_spak_namn[1]+"_multiplicera", 100);
		righthoriz_mul = PlayerPrefs.GetInt(joystick_spak_namn[2]+"_multiplicera", 100);
		rightvert_mul = PlayerPrefs.GetInt(joystick_spak_namn[3]+"_multiplicera", 100);

		GameObject.Find("lefthorizontalscale").GetComponent<Slider>().value = lefthoriz_mul;
		GameObject.Find("leftverticalscale").GetComponent<Slider>().value = leftvert_mul;
		GameObject.Find("righthorizontalscale").GetComponent<Slider>().value = righthoriz_mul;
		GameObject.Find("rightverticalscale").GetComponent<Slider>().value = rightvert_mul;
			
		lefthoriz_trim = PlayerPrefs.GetInt(joystick_spak_namn[0]+"_trim", 0);
		leftvert_trim = PlayerPrefs.GetInt(joystick_spak_namn[1]+"_trim", 0);
		righthoriz_trim = PlayerPrefs.GetInt(joystick_spak_namn[2]+"_trim", 0);
		rightvert_trim = PlayerPrefs.GetInt(joystick_spak_namn[3]+"_trim", 0);

		GameObject.Find("lefthorizontaltrim").GetComponent<Slider>().value = lefthoriz_trim;
		GameObject.Find("leftverticaltrim").GetComponent<Slider>().value = leftvert_trim;
		GameObject.Find("righthorizontaltrim").GetComponent<Slider>().value = righthoriz_trim;
		GameObject.Find("rightverticaltrim").GetComponent<Slider>().value = rightvert_trim;



	}

	int i;
	// Use this for initialization
	void Start () {

		// When nothing is saved, the sticks default to axes 1, 2, 4 and 5, and inversion defaults
		// to on.
		i = PlayerPrefs.GetInt(joystick_spak_namn[0], 1);
		lefthoriz = "joyaxis0"+i.ToString();
		i = PlayerPrefs.GetInt(joystick_spak_namn[1], 2);
		leftvert = "joyaxis0"+i.ToString();
		i = PlayerPrefs.GetInt(joystick_spak_namn[2], 4);
		righthoriz = "joyaxis0"+i.ToString();
		i = PlayerPrefs.GetInt(joystick_spak_namn[3], 5);
		rightvert = "joyaxis0"+i.ToString();

		lefthoriz_inverse = PlayerPrefs.GetInt(joystick_spak_namn[0]+"_invertera", 1);
		leftvert_inverse = PlayerPrefs.GetInt(joystick_spak_namn[1]+"_invertera", 1);
		righthoriz_inverse = PlayerPrefs.GetInt(joystick_spak_namn[2]+"_invertera", 1);
		rightvert_inverse = PlayerPrefs.GetInt(joystick_spak_namn[3]+"_invertera", 1);


		initsliders();

		quad = GameObject.Find("qav250");
	}

	float throttle; float yaw; float pitch; float aileron;
	void Update () {

		// Each output is raw / (scale/100), negated if inverted, plus trim/100; for example, raw
		// 0.5 with scale 50 gives 1.0, inversion makes it -1.0, and trim 10 gives -0.9.
		throttle = Input.GetAxis(leftvert) / ((float)leftvert_mul/100);
		if (leftvert_inverse==1){
			throttle = -throttle;
		}
		throttle += (float)leftvert_trim/100;

		// Yaw is negated once before the invert check, so with inversion on it keeps the raw
		// axis's sign.
		yaw = -Input.GetAxis(lefthoriz) / ((float)lefthoriz_mul/100);
		if (lefthoriz_inverse==1){
			yaw = -yaw;
		}
		yaw += (float)lefthoriz_trim/100;

		pitch = Input.GetAxis(rightvert) / ((float)rightvert_mul/100);
		if (rightvert_inverse==1){
			pitch = -pitch;
		}
		pitch += (float)rightvert_trim/100;

		aileron = Input.GetAxis(righthoriz) / ((float)righthoriz_mul/100);
		if (righthoriz_inverse==1){
			aileron = -aileron;
		}
		aileron += (float)righthoriz_trim/100;

		// One unit of output moves a circle 225 units from its centre at x = ±340, y = 40; the
		// right circle uses -aileron.
		Vector3 leftcircle_position = new Vector3(yaw*225-340, throttle*225+40, 0);
		Vector3 rightcircle_position = new Vector3(-aileron*225+340, pitch*225+40, 0);
		GameObject.Find("leftcircle").GetComponent<Image>().transform.localPosition = leftcircle_position;
		GameObject.Find("rightcircle").GetComponent<Image>().transform.localPosition = rightcircle_position;

		// justera LÄNKARNAS INSTÄLLNINGAR:
		lefthoriz_mul = (int)(GameObject.Find("lefthorizontalscale").GetComponent<Slider>().value);
		leftvert_mul = (int)(GameObject.Find("leftverticalscale").GetComponent<Slider>().value);
		righthoriz_mul = (int)(GameObject.Find("righthorizontalscale").GetComponent<Slider>().value);
		rightvert_mul = (int)(GameObject.Find("rightverticalscale").GetComponent<Slider>().value);

		lefthoriz_trim = (int)(GameObject.Find("lefthorizontaltrim").GetComponent<Slider>().value);
		leftvert_trim = (int)(GameObject.Find("leftverticaltrim").GetComponent<Slider>().value);
		righthoriz_trim = (int)(GameObject.Find("righthorizontaltrim").GetComponent<Slider>().value);
		rightvert_trim = (int)(GameObject.Find("rightverticaltrim").GetComponent<Slider>().value);

		// One unit of output tilts the model by 90 degrees, and throttle raises or lowers it by
		// its value.
		quad.transform.rotation = Quaternion.Euler(pitch*90, yaw*90, aileron*90);
		quad.transform.position = new Vector3(497, 334.4f+throttle, -358);

	}

	public void ClickButton(string buttonID){


		if (buttonID=="OK"){

			PlayerPrefs.SetInt(joystick_spak_namn[0]+"_multiplicera", lefthoriz_mul);
			PlayerPrefs.SetInt(joystick_spak_namn[1]+"_multiplicera", leftvert_mul);
			PlayerPrefs.SetInt(joystick_spak_namn[2]+"_multiplicera", righthoriz_mul);
			PlayerPrefs.SetInt(joystick_spak_namn[3]+"_multiplicera", rightvert_mul);

			PlayerPrefs.SetInt(joystick_spak_namn[0]+"_trim", lefthoriz_trim);
			PlayerPrefs.SetInt(joystick_spak_namn[1]+"_trim", leftvert_trim);
			PlayerPrefs.SetInt(joystick_spak_namn[2]+"_trim", righthoriz_trim);
			PlayerPrefs.SetInt(joystick_spak_namn[3]+"_trim", rightvert_trim);

			PlayerPrefs.SetInt(joystick_spak_namn[0]+"_invertera", lefthoriz_inverse);
			PlayerPrefs.SetInt(joystick_spak_namn[1]+"_invertera", leftvert_inverse);
			PlayerPrefs.SetInt(joystick_spak_namn[2]+"_invertera", righthoriz_inverse);
			PlayerPrefs.SetInt(joystick_spak_namn[3]+"_invertera", rightvert_inverse);

			PlayerPrefs.Save();

			SceneManager.LoadScene(0);
			return;

		}

		// Reset returns scale and trim to the last saved values and discards slider moves made
		// since then.
		if (buttonID=="reset"){
			initsliders();
		}

		/////// ändra trim beroende på invertering......

		if (buttonID=="lefthoriz_inverse"){
			// Flipping inversion and negating trim together negate the whole output. Writing the
			// trim back to its slider keeps the next Update from reading the old value.
			lefthoriz_inverse = 1-lefthoriz_inverse;
			lefthoriz_trim = -lefthoriz_trim;
			GameObject.Find("lefthorizontaltrim").GetComponent<Slider>().value = lefthoriz_trim;
		}
		if (buttonID=="leftvert_inverse"){
			leftvert_inverse = 1-leftvert_inverse;
			leftvert_trim = -leftvert_trim;
			GameObject.Find("leftverticaltrim").GetComponent<Slider>().value = leftvert_trim;
		}
		if (buttonID=="righthoriz_inverse"){
			righthoriz_inverse = 1-righthoriz_inverse;
			righthoriz_trim = -righthoriz_trim;
			GameObject.Find("righthorizontaltrim").GetComponent<Slider>().value = righthoriz_trim;
		}
		if (buttonID=="rightvert_inverse"){
			rightvert_inverse = 1-rightvert_inverse;
			rightvert_trim = -rightvert_trim;
			GameObject.Find("rightverticaltrim").GetComponent<Slider>().value = rightvert_trim;
		}

	}
}
