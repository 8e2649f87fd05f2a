using UnityEngine;

// This class is useful when playing a few synced sounds at the same time.
public class CompositeSoundEffect : MonoBehaviour {
	// members
	public AudioSourceWrapper[] fxArray;
	public bool iAmPlaying;

	// methods
	public void Play(){
		iAmPlaying = true;
		foreach(AudioSourceWrapper asw in fxArray){
			asw.Play();
		}
	}
	
	public void Stop(){
		iAmPlaying = false;
		foreach(AudioSourceWrapper asw in fxArray){
			asw.Stop();
		}
	}
}
