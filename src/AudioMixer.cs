using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
// 10.21.12 | 14:51
// AudioMixer should be attached to an in-game object along with
// a listener component.
public class AudioMixer : MonoBehaviour{
	// values used to initialize the mixer when nothing is stored in PlayerPrefs.
	public const float DEFAULT_MASTER_VOLUME = 1.0f;
	public const float DEFAULT_SFX_VOLUME = 0.5f;
	public const float DEFAULT_MUSIC_VOLUME = 0.5f;
	
	// Bus and Source trackers.
	protected Dictionary<string, float> busses;
	protected Dictionary<string, string> masters;
	protected Dictionary<AudioSourceWrapper, string> sources;
	
	private List<string> ignoreMe;
	
	// Returns new bus level and registers any sources.
	public float registerSource(AudioSourceWrapper asw, string bus) {
		sources.Add(asw, bus);
		updateBusSources(bus);
		return asw.BusLevel;
	}
	
	public void removeSource(AudioSourceWrapper asw) {
		sources.Remove(asw);
	}
	
	// Use this method to access specific levels.
	public float getBusLevel(string bus) {
		return busses[bus];
	}
	
	// This method is used to change the level of any given bus. SFX busses will change all registered sources.
	public void setBusLevel(string bus, float lvl) {
		busses[bus] = lvl;
		
		// Apply to sources
		if(sources.ContainsValue(bus)){
			updateBusSources(bus);
		}				
		
		// Update children busses and ignore this returning bus to prevent infinite loop
		if(masters.ContainsValue(bus) && !ignoreMe.Contains(bus)){
			
			foreach(KeyValuePair<string, string> kvp in masters){
				if(kvp.Value == bus){
					setBusLevel(kvp.Key, busses[kvp.Key]);
				}
			}
			ignoreMe.Add(bus);
		}
		ignoreMe.Clear();	
	}
	
	private void updateBusSources(string bus) {
		foreach(KeyValuePair<AudioSourceWrapper, string> kvp in sources){
			if(kvp.Value == bus){
				AudioSourceWrapper asw = kvp.Key;

// pseudo code
//	input.busLevel = 						bus.busLevel					*	masterBus.busLevel		*	main.busLevel	
				asw.BusLevel = busses[bus] * (masters.ContainsKey(bus) && masters[bus] != "main" ? busses[masters[bus]] : 1.0f) * busses["main"];
			}
		}
	}
	
	// set it and forget it
	private void Awake(){
		// Keeps objects on our menu scene alive when leaving scene
		DontDestroyOnLoad(transform.gameObject);
		
		// Initialize our tables
		ignoreMe = new List<string>();
		sources = new Dictionary<AudioSourceWrapper, string>();
		busses = new Dictionary<string, float>();
		masters = new Dictionary<string, string>();
		
		if(PlayerPrefs.HasKey("masterVolume")){
			busses.Add ("main", PlayerPrefs.GetFloat("masterVolume"));
			busses.Add ("sfx", PlayerPrefs.GetFloat("fxVolume"));
			busses.Add ("music", PlayerPrefs.GetFloat("musicVolume"));
		}
		else{
		// Main kid on the block
		busses.Add("main", DEFAULT_MASTER_VOLUME);
		
		// Sub branches
		busses.Add("sfx", DEFAULT_SFX_VOLUME);
		busses.Add("music", DEFAULT_MUSIC_VOLUME);
		}
		
		// Point SFX and Music busses to main
		masters.Add("music", "main");
		masters.Add("sfx", "main");
		
		// FX SUBS
		busses.Add("bat", DEFAULT_SFX_VOLUME);
		busses.Add("menu", DEFAULT_SFX_VOLUME);
		busses.Add("scoring", DEFAULT_SFX_VOLUME);
		busses.Add("board", DEFAULT_SFX_VOLUME);
		busses.Add("balls", DEFAULT_SFX_VOLUME);
		busses.Add("specials", 1.0f);

		// Point FX Subs to SFX
		masters.Add("bat", "sfx");
		masters.Add("menu", "main");
		masters.Add("scoring", "sfx");
		masters.Add("board", "sfx");
		masters.Add("balls", "sfx");
		masters.Add("specials", "sfx");

		// MUSIC SUBS
		busses.Add("spotMusic", DEFAULT_SFX_VOLUME);
		busses.Add("lvlMusic", DEFAULT_SFX_VOLUME);

		// Point Music Subs to Music
		masters.Add("spotMusic", "main");
		masters.Add("lvlMusic", "music");
	}

	// A method for debugging any other place.
	public static void sfx_pp(string msg){
	}

	public void Fade(FadeType ft, AudioSourceWrapper src1, AudioSourceWrapper src2, float fadeTime){
		switch (ft) {
		case FadeType.XFADE_EP:
			StartCoroutine(XFade_EP(src1, src2, fadeTime));
			break;
		case FadeType.FADEOUT:
			StartCoroutine(FadeOut(src1, fadeTime));
			StartCoroutine(FadeOut(src2, fadeTime));
		break;
		default:
			break;
		}
	}

	public void Fade(FadeType ft, AudioSourceWrapper src1, float fadeTime){
		switch (ft) {
		case FadeType.XFADE_EP:
			StartCoroutine(FadeOut(src1, fadeTime));
			break;
		case FadeType.FADEOUT:
			StartCoroutine(FadeOut(src1, fadeTime));
		break;
		default:
			break;
		}
	}

	private IEnumerator XFade_EP(AudioSourceWrapper upSrc, AudioSourceWrapper downSrc, float fadeTime){	
		float fadeScalar = 0.0f;
		while(fadeScalar < 1.0f){
			fadeScalar = fadeScalar + (Time.deltaTime / fadeTime);		

			upSrc.Volume = fadeScalar;
			downSrc.Volume = 1.0f - fadeScalar;

			yield return new WaitForFixedUpdate();
		}
	}

	private IEnumerator FadeOut(AudioSourceWrapper downSrc, float fadeTime){
		float fadeScalar = 1.0f;
		float origVol = downSrc.Volume;
		while(downSrc.Volume > 0.01f){
			fadeScalar = fadeScalar - (Time.deltaTime / fadeTime);
			
			downSrc.Volume = downSrc.Volume * fadeScalar;

			yield return new WaitForFixedUpdate();
		}
		
		downSrc.Volume = 0.0f;
		
		downSrc.Stop();
		
		// This is weird, but it keeps the source from thinking it is still playing.
		// Deleting it didn't seem to work.
		downSrc.Volume = origVol;
	}
}
