/*
 * Settings screen that stretches its background over the whole screen on every GUI pass; Update
 * derives scale factors from a 1280×1024 reference.
 */
using UnityEngine;

public class settingsMenu : MonoBehaviour
{

	public Texture2D home_screen_background;
	
	public GUISkin introSkin;
	public GUISkin introSkin2;
	private float widthMultiplyer;
	private float heightMultiplyer;
	
	void Start()
	{
	}
	
	void Update()
	{
		widthMultiplyer = (float)Screen.width / 1280f;
		heightMultiplyer = (float)Screen.height / 1024f;
	}
	
	void OnGUI()
	{
		GUI.DrawTexture(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), home_screen_background);
	}
}
