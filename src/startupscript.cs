/*
 * Keeps the editor scene's look and each saved level's metadata in step. Awake picks the Steam
 * Workshop level database and hooks the save-time metadata event, so every save records the editor
 * version number and the current sky index under "Version" and "Skybox". UI buttons call
 * ClickButton, which routes the six sky IDs to Setskybox and the exit ID to scene 0. Setskybox
 * stores the index that the next save writes, swaps the skybox material, fog, directional light
 * and ambient colour, then re-renders a reflection probe if one exists.
 */
using System;
using UnityEngine;
using LE_LevelEditor.Extensions;
using LE_LevelEditor.Events;

public class startupscript : MonoBehaviour
{
    /// <summary>
    /// Written as a string under the "Version" metadata key on every save; the shown code never
    /// assigns it, so it keeps whatever value the scene gives this public field.
    /// </summary>
    public int editorversionsnummer;
    /// <summary>
    /// Material for sky index 1; skybox2 to skybox6 match indices 2 to 6 in Setskybox.
    /// </summary>
    public Material skybox1;
    public Material skybox2;
    public Material skybox3;
    public Material skybox4;
    public Material skybox5;
    public Material skybox6;
	/// <summary>
	/// Index of the last requested sky; reset to 0 in Awake, so a level saved before any sky button
	/// is pressed records "0".
	/// </summary>
	public int skyboxnummer;
    public int refuse;

    void Awake()
    {
        // choose desired interfaces extension method before starting any load/save action
        LE_ExtensionInterface.FileSelectionInstance.LevelDB = new LE_LevelEditor.Extensions.LE_LevelDatabase_SteamWorkshop();
        // Subscribing here means every save after scene start passes through
        // This_OnCollectMetaDataBeforeSave.
        LE_EventInterface.OnCollectMetaDataBeforeSave += This_OnCollectMetaDataBeforeSave;
		skyboxnummer = 0;
	}
	
    void This_OnCollectMetaDataBeforeSave( object p_sender, LE_CollectMetaDataEvent p_args )
    {		
        // Each key is updated in place when the metadata already holds it and added otherwise, so
        // repeated saves keep one entry per key.
        if ( p_args.LevelMetaData.ContainsKey( "Version" ) )
        {
            p_args.LevelMetaData[ "Version" ] = editorversionsnummer.ToString();
        }
        else
        {
            p_args.LevelMetaData.Add( "Version", editorversionsnummer.ToString() );
        }
		
		// Stores the index, not the material, e.g. after Setskybox(3) the entry is "3".
		if ( p_args.LevelMetaData.ContainsKey( "Skybox" ) )
        {
            p_args.LevelMetaData[ "Skybox" ] = skyboxnummer.ToString();
        }
        else
        {
            p_args.LevelMetaData.Add( "Skybox", skyboxnummer.ToString() );
        }
		
    }
	
	/// <summary>
	/// A number outside 1 to 6 only updates skyboxnummer and re-renders the probe, leaving sky, fog
	/// and light as they were. Each branch looks up the scene object named "Directional light" and
	/// needs it to exist with a Light component.
	/// </summary>
	public void Setskybox(int nummer){
		skyboxnummer=nummer;
		
		if(nummer==1){
			RenderSettings.skybox = skybox1;
			// Colours are written as 0-255 channels divided by 255, e.g. 65f/255f is about 0.255
			// in Unity's 0-1 range.
			RenderSettings.fogColor= new Color(65f/255f, 95f/255f, 121f/255f);
			RenderSettings.fogDensity = 0.0045f;
			GameObject directional_light = GameObject.Find("Directional light");
			directional_light.transform.position = new Vector3(2092.0f , 2921.0f , -7000.0f);
			directional_light.transform.eulerAngles = new Vector3(22.0f , 344.0f, 169.0f);
			directional_light.GetComponent<Light>().color=new Color(255f/255f, 252f/255f, 247f/255f);
			directional_light.GetComponent<Light>().intensity=1.2f;
			RenderSettings.ambientSkyColor=new Color(0.3f,0.3f,0.3f);
		}
		if(nummer==2){
			RenderSettings.skybox = skybox2;
			RenderSettings.fogColor= new Color(100f/255f, 118f/255f, 131f/255f);
			RenderSettings.fogDensity = 0.0045f;
			GameObject directional_light = GameObject.Find("Directional light");
			directional_light.transform.position = new Vector3(4500.0f , 11070.0f , 15210.0f);
			directional_light.transform.eulerAngles = new Vector3(36.0f , 557.0f, 335.0f);
			directional_light.GetComponent<Light>().color=new Color(255f/255f, 252f/255f, 247f/255f);
			directional_light.GetComponent<Light>().intensity=1f;
			RenderSettings.ambientSkyColor=new Color(0.33f,0.33f,0.33f);
		}
		if(nummer==3){
			RenderSettings.skybox = skybox3;
			RenderSettings.fogColor= new Color(55f/255f, 60f/255f, 62f/255f);
			RenderSettings.fogDensity = 0.0045f;
			GameObject directional_light = GameObject.Find("Directional light");
			directional_light.transform.position = new Vector3(11400.0f , 697.0f , -5380.0f);
			directional_light.transform.eulerAngles = new Vector3(9.0f , 295.0f, 143.0f);
			directional_light.GetComponent<Light>().color=new Color(255f/255f, 240f/255f, 190f/255f);
			directional_light.GetComponent<Light>().intensity=1f;
			RenderSettings.ambientSkyColor=new Color(0.22f,0.24f,0.26f);
		}
		if(nummer==4){
			RenderSettings.skybox = skybox4;
			RenderSettings.fogColor= new Color(101f/255f, 106f/255f, 99f/255f);
			RenderSettings.fogDensity = 0.0045f;
			GameObject directional_light = GameObject.Find("Directional light");
			directional_light.transform.position = new Vector3(1829.0f , 4633.0f , 6620.0f);
			directional_light.transform.eulerAngles = new Vector3(146.0f , 14.0f, -6.0f);
			directional_light.GetComponent<Light>().color=new Color(255f/255f, 255f/255f, 255f/255f);
			directional_light.GetComponent<Light>().intensity=1f;
			RenderSettings.ambientSkyColor=new Color(0.33f,0.33f,0.33f);
		}
		if(nummer==5){
			RenderSettings.skybox = skybox5;
			RenderSettings.fogColor= new Color(5f/255f, 6f/255f, 8f/255f);
			RenderSettings.fogDensity = 0.0045f;
			GameObject directional_light = GameObject.Find("Directional light");
			directional_light.transform.position = new Vector3(136.0f , 5227.0f , 3638.0f);
			directional_light.transform.eulerAngles = new Vector3(56.0f , -179.0f, -184.0f);
			directional_light.GetComponent<Light>().color=new Color(50f/255f, 53f/255f, 60f/255f);
			directional_light.GetComponent<Light>().intensity=1f;
			RenderSettings.ambientSkyColor=new Color(15f/255f, 20f/255f, 30f/255f);
		}
		if(nummer==6){
			RenderSettings.skybox = skybox6;
			RenderSettings.fogColor= new Color(112f/255f, 146f/255f, 174f/255f);
			// Preset 6 is the only one with a lower fog density, 0.003 instead of 0.0045, and it
			// also has the weakest light at 0.65.
			RenderSettings.fogDensity = 0.003f;
			GameObject directional_light = GameObject.Find("Directional light");
			directional_light.transform.position = new Vector3(574.0f , 9240.0f , 1336.0f);
			directional_light.transform.eulerAngles = new Vector3(76.0f , 182.0f, 178.0f);
			directional_light.GetComponent<Light>().color=new Color(255f/255f, 250f/255f, 245f/255f);
			directional_light.GetComponent<Light>().intensity= 0.65f;
			RenderSettings.ambientSkyColor=new Color(0.6f,0.6f,0.6f);
		}	
		
		// The probe is re-rendered after the sky and light change so its reflections pick up the
		// new lighting; the call is skipped when no object named "Reflection Proben" is found.
		GameObject reflprobe = GameObject.Find("Reflection Proben");
    		if(reflprobe){
				ReflectionProbe probe = reflprobe.GetComponent<ReflectionProbe>();
				probe.RenderProbe();
			}

		
	}

	/// <summary>
	/// Button IDs are matched exactly and an unknown ID does nothing; each sky ID passes the same
	/// number to Setskybox.
	/// </summary>
	public void ClickButton (string buttonID){
		if(buttonID=="skybox1"){
			Setskybox(1);
		}
		if(buttonID=="skybox2"){
			Setskybox(2);
		}
		if(buttonID=="skybox3"){
			Setskybox(3);
		}
		if(buttonID=="skybox4"){
			Setskybox(4);
		}
		if(buttonID=="skybox5"){
			Setskybox(5);
		}
		if(buttonID=="skybox6"){
			Setskybox(6);
		}
		if(buttonID=="exittomainmenu"){
			// Loads the scene at build index 0, leaving this editor scene.
			UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		}
	}
	
	
	
    // Use this for initialization
    void Start ()
    {
    }
    // Update is called once per frame
    void Update ()
    {

    }
}
