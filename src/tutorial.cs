/*
 * Shows the how-to-play screen: background, logo and button images, plus a window whose ten text
 * lines scroll up into place starting two seconds after start. Update rescales the layout, steps
 * the alpha fades and handles escape. OnGUI draws the screen and a BACK button. Both exits switch
 * the sound context to the main menu, play a sound, fade out the menu music and load the start
 * scene.
 */
using UnityEngine;
using LitJson;

public class tutorial : MonoBehaviour
{
	private AudioController ac;
	
	public	Texture2D	home_screen_background, home_screen_logo, credwindow_background, howto_button;
	public	GUISkin		introSkin;
	public	float		f_alpha_global;
	public bool			b_fade_in, b_fade_out;
	private int			l_intro_delay_counter, l_intro_fade_duration_counter;
	public	int			l_intro_delay=1;
	
	float widthMultiplyer, heightMultiplyer;
	
	private float[] scrollFloat = new float[10];
	
	public string[] tutStrings;
	
	private Rect credits_Rect;
	private float waiter;
	
	// Use this for initialization
	void Start ()
	{
		ac = AudioController.Instance;
		
		for (int i=0;i<10;i++)
		{
			// Line i starts 610*(i+1) down, from 610 for the first to 6100 for the tenth, so every
			// line begins below the 810-tall window at base size.
			scrollFloat[i] = 610*(i+1);
		}
		
		waiter = Time.time;
	}

	// Update is called once per frame
	void Update ()
	{
		// Ratios to a 1280 by 1024 layout. At 1920 by 1080, width scales by 1.5 and height by
		// about 1.05.
		widthMultiplyer = Screen.width/1280f;
		heightMultiplyer = Screen.height/1024f;
		
		credits_Rect = new Rect (60*widthMultiplyer,105*heightMultiplyer, 650*widthMultiplyer, 810*heightMultiplyer);
		
		if (b_fade_in)
		{
			f_alpha_global = Mathf.Lerp(f_alpha_global, 1f, Time.deltaTime);
			
			if (f_alpha_global>1.0f)
			{
				b_fade_in = false;
			}
		}
		
		if (b_fade_out)
		{
			f_alpha_global = Mathf.Lerp(f_alpha_global, 0f, Time.deltaTime);	
			
			if (f_alpha_global<0.01f)
			{
				b_fade_out = false;
			}
		}
		
		if (Input.GetKeyDown("escape"))
		{			
			ac.currentContext = SoundContext.MAINMENU;
			
			ac.sfx["loadMenu_startBack"].Play();
			
			ac.mixer.Fade(FadeType.FADEOUT,ac.spotMusic["loadingMenu_bg"],10);
			
			Application.LoadLevel("start");
		}
		
		if(ac.currentContext == SoundContext.TUTORIAL)
		{
			ac.spotMusic["loadingMenu_bg"].Play();
        }
		
		if (waiter+2.0f<Time.time)
		{
			for (int i=0;i<10;i++)
			{
				if (scrollFloat[i]>(75+(i*60)))
				{
					scrollFloat[i] -= 400*Time.deltaTime;
				}
			}
		}
	}
	
	void OnGUI()
	{		
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),home_screen_background);
		
		GUI.DrawTexture (new Rect(745*widthMultiplyer,216*heightMultiplyer,home_screen_logo.width*widthMultiplyer,home_screen_logo.height*heightMultiplyer),home_screen_logo);
		GUI.DrawTexture (new Rect(745*widthMultiplyer,316*heightMultiplyer,howto_button.width*widthMultiplyer,howto_button.height*heightMultiplyer),howto_button);
		
		// Update rebuilds this rect every frame, so any change that GUI.Window returns is
		// overwritten.
		credits_Rect = GUI.Window (0, credits_Rect, credits_win, "");
	
		
		GUI.skin = introSkin;
		
		if(GUI.Button(new Rect(1150*widthMultiplyer,980*heightMultiplyer,100*widthMultiplyer,20*heightMultiplyer),"BACK"))
		{
			ac.currentContext = SoundContext.MAINMENU;
			
			ac.sfx["loadMenu_startBack"].Play();
			
			ac.mixer.Fade(FadeType.FADEOUT,ac.spotMusic["loadingMenu_bg"],10);
			
			Application.LoadLevel("start");
		}
	}
	
	void credits_win(int windowID)
	{
		GUI.skin = introSkin;
		
		GUI.DrawTexture (new Rect(0,0,credits_Rect.width,credits_Rect.height),credwindow_background);
		
		GUI.Label (new Rect(10,25,credits_Rect.width,20), "How To Play - in 9 Steps:");
		
		for (int i=0;i<10;i++)
		{
			// tutStrings must hold at least ten entries. Y comes from scrollFloat in window
			// coordinates, unscaled.
			GUI.Label (new Rect(10,scrollFloat[i],credits_Rect.width,60), tutStrings[i]);
		}
	}
}
