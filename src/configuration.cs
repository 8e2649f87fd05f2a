/*
 * Draws a full-screen background texture under the given GUI skin. At start it finds the object
 * tagged "inputs" and switches on its configMenu, so that menu can take input over this screen.
 */
using UnityEngine;
 
public class configuration : MonoBehaviour {
	 
	public Texture2D home_screen_background;
	
	public int l_intro_delay = 1;
	
	public GUISkin introSkin;
	
	public float f_alpha_global;
	public bool b_fade_in;
	public bool b_fade_out;
	 
	private int l_intro_delay_counter =0;
	private int l_intro_fade_duration_counter =0;
	 
	public configMenu inputManager;

	void Start(){
		GameObject go = GameObject.FindWithTag("inputs");
		
		inputManager = go.GetComponent<configMenu>();
		inputManager.menuOn = true;
	}
	
	void OnGUI(){
		GUI.skin = introSkin;
		GUI.DrawTexture(new Rect( 0,0,Screen.width, Screen.height ),home_screen_background);
	}
	
}
