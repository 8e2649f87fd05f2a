/*
 * Main menu screen. Update scales the layout from a 1280×1024 reference, eases the global fade,
 * keeps the menu music playing and toggles the hover sound. FixedUpdate turns the fade-in on after
 * a delay, and OnGUI draws everything tinted by the fade and loads a new level on a click.
 * Choosing a button changes the audio context, which stops both the music restarts and the hover
 * sound on later frames.
 */
using System;
using UnityEngine;

public class start : MonoBehaviour
{
	private AudioController ac;
	
	public Texture2D home_screen_background;
	
	public Texture2D home_screen_logo;
	
	
	public Texture2D play_game_button;
	public Texture2D create_game_button;
	public Texture2D howto_button;
	public Texture2D settings_button;
	public Texture2D credits_button;
	
	public Texture2D play_game_buttonH;
	public Texture2D create_game_buttonH;
	public Texture2D howto_buttonH;
	public Texture2D settings_buttonH;
	public Texture2D credits_buttonH;

	

	public GUISkin introSkin;
	
	public float f_alpha_global;
	
	public bool b_fade_in;
	
	public bool b_fade_out;
	
	private int l_intro_delay_counter;
	private int l_intro_fade_duration_counter;
	public int l_intro_delay = 1;
	
	private float widthMultiplyer;
	private float heightMultiplyer;
				
	private Rect play_Rect;
	private Rect create_Rect;
	private Rect settings_Rect;
	private Rect credits_Rect;
	
	void Start()
	{
		ac = AudioController.Instance;
		ac.currentContext = SoundContext.MAINMENU;
		// When the key is absent, every saved preference is wiped and the key is written, so the
		// wipe happens only while the key is missing.
		if(PlayerPrefs.HasKey("betaBuild") == false)
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("betaBuild","0.8");
		}
	}
	
	void Update()
	{
		widthMultiplyer = (float)Screen.width / 1280f;
		heightMultiplyer = (float)Screen.height / 1024f;
		
		// The buttons share x = 760 and sit 128 reference pixels apart. On a 640×512 screen both
		// factors are 0.5, so the first button lands at (380, 227.5).
		play_Rect = new Rect(760*widthMultiplyer,455*heightMultiplyer,play_game_button.width*widthMultiplyer,play_game_button.height*heightMultiplyer);
		create_Rect = new Rect(760*widthMultiplyer,583*heightMultiplyer,create_game_button.width*widthMultiplyer,create_game_button.height*heightMultiplyer);
		settings_Rect = new Rect(760*widthMultiplyer,711*heightMultiplyer,settings_button.width*widthMultiplyer,settings_button.height*heightMultiplyer);
		credits_Rect = new Rect(760*widthMultiplyer,839*heightMultiplyer,credits_button.width*widthMultiplyer,credits_button.height*heightMultiplyer);

		
		if(b_fade_in)
		{
			// Lerp closes a deltaTime fraction of the remaining gap to 1 each frame, so the fade
			// eases in.
			f_alpha_global = Mathf.Lerp(f_alpha_global,1f, Time.deltaTime);
			
			if(f_alpha_global > 1.0f)
			{
				b_fade_in = false;	
			}
		}
		
		if(b_fade_out)
		{
			f_alpha_global = Mathf.Lerp(f_alpha_global,0f, Time.deltaTime);
			
			if(f_alpha_global < 0.01f)
			{
				b_fade_out = false;	
			}
				
	
		}
		
		if(ac.audioIsReady && ac.currentContext == SoundContext.MAINMENU)
		{
			ac.spotMusic["mainMenu_bg"].Play();	
		}
		
		checkHoverForSound();
	}
	
	
	void FixedUpdate()
	{
		l_intro_delay_counter++;

		
		// Counted in fixed steps, so the fade-in begins after l_intro_delay*30 physics ticks, not
		// seconds.
		if(l_intro_delay_counter > l_intro_delay*30)
		{
			b_fade_in = true;
		}
	
	
		
	}
	

	void OnGUI()
	{
		
		// All four channels use the fade value, so the whole menu fades up from black and
		// transparent.
		GUI.color = new Color(f_alpha_global,f_alpha_global,f_alpha_global,f_alpha_global);
		GUI.skin = introSkin;
		

		
		
		GUI.DrawTexture(new Rect(0, 0, (float)Screen.width, (float)Screen.height), home_screen_background);
		GUI.DrawTexture(new Rect(288*widthMultiplyer, 216*heightMultiplyer, home_screen_logo.width*widthMultiplyer, home_screen_logo.height*heightMultiplyer), home_screen_logo);
		
		// The shared skin's button textures are swapped before each button, so each assignment
		// must stay paired with the button call that follows it.
		introSkin.button.hover.background = play_game_buttonH;
		introSkin.button.normal.background = play_game_button;
		if(GUI.Button(play_Rect, string.Empty))
		{
			playSelectedSound(SoundContext.LOADMENU);
			Application.LoadLevel("singlePlay 1");
		}
		introSkin.button.hover.background = howto_buttonH;
		introSkin.button.normal.background = howto_button;
		
		// This button shows the how-to textures and opens the tutorial.
		if(GUI.Button(create_Rect, string.Empty))
		{
			playSelectedSound(SoundContext.TUTORIAL);
			Application.LoadLevel("tutorial");
		}
		introSkin.button.hover.background = settings_buttonH;
		introSkin.button.normal.background = settings_button;
		if(GUI.Button(settings_Rect, string.Empty))
		{
			playSelectedSound(SoundContext.SETTINGS);
			Application.LoadLevel("config");
		}
		introSkin.button.hover.background = credits_buttonH;
		introSkin.button.normal.background = credits_button;
		if(GUI.Button(credits_Rect, string.Empty))
		{
			playSelectedSound(SoundContext.CREDITS);
			Application.LoadLevel("credits");
		}
		
		
	}
	
	//We need to check the position of the mouse on screen to see what rect
	//it is going to interact with.  If nothing is at that rect spot, stop the hover sound
	
	private void checkHoverForSound()
	{
		// Input measures y from the bottom and GUI from the top, so y is flipped before the GUI
		// matrix is undone.
		var hitVect = GUI.matrix.inverse.MultiplyPoint3x4(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 1));

		if((ac.currentContext == SoundContext.MAINMENU) &&
			(play_Rect.Contains(hitVect) || create_Rect.Contains(hitVect) || settings_Rect.Contains(hitVect) || credits_Rect.Contains(hitVect)))
		{
			ac.sfx["menu_hover"].Play();	
		}
		else
		{
			ac.sfx["menu_hover"].Stop();	
		}
	}
	
	private void playSelectedSound(SoundContext sc)
	{
		// Leaving the main menu context stops Update from replaying the music and makes the hover
		// check silence its sound. The music then fades out over 10s.
		ac.currentContext = sc;
		ac.sfx["menu_select"].Play();
		ac.mixer.Fade(FadeType.FADEOUT, ac.spotMusic["mainMenu_bg"], 10f);
		
	}
	
	
}
