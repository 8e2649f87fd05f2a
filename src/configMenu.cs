/*
 * The input manager and settings screen, on the object tagged "inputs". Every frame it turns the key
 * bound to each control (inputString, engine key names) into isInput (held) and isInputDown (pressed
 * this frame): 0 and 1 turn the launcher, 2 shoots and proceeds, 3 is turbo, 4 to 7 fire the earth,
 * air, fire and water specials. While menuOn (the config scene) or settingsMenuOn (the pause menu)
 * it shows the settings: a control is rebound to the next key pressed, and the bindings, sensitivities
 * and volumes are saved to PlayerPrefs, where configMenu, batSingleplay, bat and AudioMixer read them.
 */
using System;
using UnityEngine;

public class configMenu : MonoBehaviour
{
	private AudioController ac;
	
	public string[] inputString = new string[] {"LeftArrow", "RightArrow", "Space", "LeftShift", "Alpha1", "Alpha2", "Alpha3", "Alpha4"};
	public bool[] isInput = new bool[8];
	public bool[] isInputDown = new bool[8];
	
	public bool menuOn;
	public bool settingsMenuOn;
	
	private string[] controlNames = new string[] {"Turn left", "Turn right", "Shoot / proceed", "Turbo", "Earth special", "Air special", "Fire special", "Water special"};
	private int waitingForKey = -1;
	
	private float widthMultiplyer;
	private float heightMultiplyer;
	
	void Start()
	{
		ac = AudioController.Instance;
		for(int i = 0; i < inputString.Length; i++)
		{
			inputString[i] = PlayerPrefs.HasKey("inputString" + i) ? PlayerPrefs.GetString("inputString" + i) : inputString[i];
		}
	}
	
	void Update()
	{
		for(int i = 0; i < inputString.Length; i++)
		{
			KeyCode key;
			bool bound = Enum.TryParse(inputString[i], out key) && key != KeyCode.None;
			isInput[i] = bound && Input.GetKey(key);
			isInputDown[i] = bound && Input.GetKeyDown(key);
		}
		
		if(!menuOn && !settingsMenuOn)
		{
			waitingForKey = -1;
			return;
		}
		
		if(ac.audioIsReady)
		{
			ac.spotMusic["configMenu_bg"].Play();
		}
		
		if(waitingForKey > -1)
		{
			foreach(KeyCode key in Enum.GetValues(typeof(KeyCode)))
			{
				if(key != KeyCode.None && Input.GetKeyDown(key))
				{
					inputString[waitingForKey] = key.ToString();
					PlayerPrefs.SetString("inputString" + waitingForKey, inputString[waitingForKey]);
					waitingForKey = -1;
					return;
				}
			}
		}
		else if(menuOn && Input.GetKeyDown(KeyCode.Escape))
		{
			backToStart();
		}
	}
	
	void OnGUI()
	{
		if(!menuOn && !settingsMenuOn)
		{
			return;
		}
		
		widthMultiplyer = Screen.width / 1280f;
		heightMultiplyer = Screen.height / 1024f;
		
		GUI.Label(scaled(440, 200, 400, 30), "SETTINGS");
		
		for(int i = 0; i < inputString.Length; i++)
		{
			GUI.Label(scaled(440, 250 + i*40, 200, 30), controlNames[i]);
			if(GUI.Button(scaled(660, 250 + i*40, 180, 30), waitingForKey == i ? "press a key" : inputString[i]))
			{
				waitingForKey = i;
			}
		}
		
		sensitivitySetting("Launcher", "inputSensitivity", 600);
		sensitivitySetting("Mouse", "m_inputSensitivity", 640);
		volumeSetting("Master", "main", 700);
		volumeSetting("Effects", "sfx", 740);
		volumeSetting("Music", "music", 780);
		
		if(menuOn && GUI.Button(scaled(1150, 980, 100, 20), "BACK"))
		{
			backToStart();
		}
	}
	
	private Rect scaled(float x, float y, float width, float height)
	{
		return new Rect(x*widthMultiplyer, y*heightMultiplyer, width*widthMultiplyer, height*heightMultiplyer);
	}
	
	// Launcher and mouse sensitivity: whole steps from 1 to 10, 2 until one is saved.
	private void sensitivitySetting(string label, string prefKey, float y)
	{
		int sensitivity = PlayerPrefs.HasKey(prefKey) ? PlayerPrefs.GetInt(prefKey) : 2;
		GUI.Label(scaled(440, y, 200, 30), label + " sensitivity: " + sensitivity);
		if(GUI.Button(scaled(660, y, 85, 30), label + " -"))
		{
			PlayerPrefs.SetInt(prefKey, Math.Max(1, sensitivity - 1));
		}
		if(GUI.Button(scaled(755, y, 85, 30), label + " +"))
		{
			PlayerPrefs.SetInt(prefKey, Math.Min(10, sensitivity + 1));
		}
	}
	
	// Master, effects and music volume: tenths from 0 to 1 on the mixer's bus, all three saved together.
	private void volumeSetting(string label, string bus, float y)
	{
		float volume = ac.mixer.getBusLevel(bus);
		GUI.Label(scaled(440, y, 200, 30), label + " volume: " + Mathf.RoundToInt(volume*10));
		float step = 0;
		if(GUI.Button(scaled(660, y, 85, 30), label + " -"))
		{
			step = -0.1f;
		}
		if(GUI.Button(scaled(755, y, 85, 30), label + " +"))
		{
			step = 0.1f;
		}
		if(step != 0)
		{
			ac.mixer.setBusLevel(bus, Mathf.Clamp(Mathf.RoundToInt((volume + step)*10)/10f, 0f, 1f));
			PlayerPrefs.SetFloat("masterVolume", ac.mixer.getBusLevel("main"));
			PlayerPrefs.SetFloat("fxVolume", ac.mixer.getBusLevel("sfx"));
			PlayerPrefs.SetFloat("musicVolume", ac.mixer.getBusLevel("music"));
		}
	}
	
	private void backToStart()
	{
		ac.currentContext = SoundContext.MAINMENU;
		ac.sfx["loadMenu_startBack"].Play();
		ac.mixer.Fade(FadeType.FADEOUT, ac.spotMusic["configMenu_bg"], 10f);
		Application.LoadLevel("start");
	}
}
