/*
 * Runs the credits screen. FixedUpdate counts toward the start of the fade. Update scales the
 * layout to the screen, advances the fade and the scroll, and keeps the menu music going. OnGUI
 * draws everything with one shared alpha, and the credit lines scroll inside a window. Escape or
 * BACK switch the sound context, play a sound, fade the music out and load the start scene.
 */
using UnityEngine;
 
public class credits : MonoBehaviour {
	
	AudioController ac;
	 
	 
	public Texture2D home_screen_background;
	public Texture2D home_screen_logo;
	
	public Texture2D credwindow_background;
	
	public Texture2D bylines;
	
	
	public int l_intro_delay = 1;
	
	public GUISkin introSkin;
	
	public float f_alpha_global;
	public bool b_fade_in;
	public bool b_fade_out;
	 
	private int l_intro_delay_counter =0;
	private int l_intro_fade_duration_counter =0;
	
	private float scrollFloat = 650f;
	
	private float widthMultiplyer;
	private float heightMultiplyer;
	 
	public string[] creditlines;
	
	private Rect credits_Rect;
	
	void Start(){
		ac = AudioController.Instance;
	}
	
	void Update(){
		
		// The layout is authored for 1280x1024. At 1920x1080 these give 1.5 and about 1.055, so
		// the window becomes roughly 90, 111, 975, 854.
		widthMultiplyer = (float) Screen.width / 1280;
		heightMultiplyer = (float) Screen.height / 1024;
		
		credits_Rect = new Rect(60 * widthMultiplyer, 105 * heightMultiplyer, 650 * widthMultiplyer, 810 * heightMultiplyer);
		
		if(b_fade_in){
			// Each frame closes a deltaTime fraction of the remaining gap to 1, so alpha rises
			// quickly and then slows.
			f_alpha_global = Mathf.Lerp( f_alpha_global , 1, Time.deltaTime);
			
			if(f_alpha_global > 1)
				b_fade_in = false;
		}
		 
		if(b_fade_out){
			f_alpha_global = Mathf.Lerp( f_alpha_global , 0, Time.deltaTime);
			if(f_alpha_global < 0.01)
				  b_fade_out = false;		 
		}
		
		if(Input.GetKeyDown("escape")){
			ac.currentContext = SoundContext.MAINMENU;
			ac.sfx["loadMenu_startBack"].Play();
			ac.mixer.Fade(FadeType.FADEOUT, ac.spotMusic["loadingMenu_bg"], 10f);
			Application.LoadLevel("start");
		}
		
		// At 30 units per second the lines travel from 650 to -1000 in 55 seconds, then restart
		// below the window.
		scrollFloat -= 30f*Time.deltaTime;
		
		if(scrollFloat < -1000f){
			scrollFloat = 650f;
		}
		
		// Runs every frame while the context is CREDITS. Escape and BACK set MAINMENU first, which
		// stops these calls.
		if(ac.currentContext == SoundContext.CREDITS)
			ac.spotMusic["loadingMenu_bg"].Play();
	}
	
	void FixedUpdate(){
		
			l_intro_delay_counter++;
		
		// With l_intro_delay at 1, the fade starts on the 31st fixed step.
		if(l_intro_delay_counter > l_intro_delay * 30)
			b_fade_in = true;
	} 
	
	void OnGUI(){
		// The alpha also scales the RGB channels, so the screen darkens as well as turns
		// transparent.
		GUI.color = new Color(f_alpha_global, f_alpha_global, f_alpha_global, f_alpha_global);
		GUI.DrawTexture(new Rect( 0,0,Screen.width, Screen.height ),home_screen_background);
		GUI.DrawTexture(new Rect( 745 * widthMultiplyer,216 * heightMultiplyer, home_screen_logo.width * widthMultiplyer, home_screen_logo.height * heightMultiplyer ),home_screen_logo);
		GUI.DrawTexture(new Rect( 745 * widthMultiplyer,316 * heightMultiplyer, bylines.width * widthMultiplyer, bylines.height * heightMultiplyer),bylines);
		
		// Update rebuilds credits_Rect every frame, so the rect returned here only lasts until the
		// next frame.
		credits_Rect = GUI.Window (0, credits_Rect, credits_win, "");
		 
		GUI.skin = introSkin;
		
		if(GUI.Button (new Rect(1150 * widthMultiplyer, 980 * heightMultiplyer, 100 * widthMultiplyer, 20 * heightMultiplyer), "BACK")){
			ac.currentContext = SoundContext.MAINMENU;
			ac.sfx["loadMenu_startBack"].Play();
			ac.mixer.Fade(FadeType.FADEOUT, ac.spotMusic["loadingMenu_bg"], 10f);
			Application.LoadLevel("start");
		}
		
		 
	}
	
	private void credits_win(int windowID){
		GUI.skin = introSkin;
		GUI.DrawTexture(new Rect(0, 0, credits_Rect.width, credits_Rect.height), credwindow_background);
		 
		for(int i=0;i< creditlines.Length;i++){
			// Label positions are relative to the window, so lines scrolled outside it are
			// clipped.
			GUI.Label (new Rect(10, i*20 + scrollFloat, credits_Rect.width, 20), creditlines[i]);
		}
	}
}
