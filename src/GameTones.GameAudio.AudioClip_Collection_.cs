/*
 * Plays one randomly chosen clip from a Resources folder, avoiding the last clip played when the
 * folder holds more than one; Setup must load the folder before Play is called.
 */
using UnityEngine;
using System;
public class AudioClipCollection_Basic : AudioSourceWrapper {
	
	private UnityEngine.Object[] clipColl;
	private int current_clip;
	public bool started;
	
	public void AddClipFolder(string clipFolder){
		clipColl = Resources.LoadAll(clipFolder);
	}
	public override void Play ()
	{
		// started blocks replays until Stop clears it, and Stop does not touch the audio source
		// itself.
		if(!(started)){
		   	int n = current_clip;
			
			while (n == current_clip && clipColl.Length > 1) {
				n = UnityEngine.Random.Range (0, clipColl.Length);
			}
			
			current_clip = n;
			audioSource.clip = (AudioClip)clipColl[current_clip];
			PlayIt();
			started = true;
		}
	}

	public override void Stop ()
	{
		started = false;
	}
	
	public void Setup(float vol, string bus, string clipPath){
		DontDestroyOnLoad(this.gameObject);
        AddClipFolder(clipPath); 
		busLevel = mixer.registerSource(this, bus);
        Volume = vol;
	}
	/// <summary>
	/// Works like the first overload, except that keeping the object across scene loads is
	/// optional.
	/// </summary>
	public void Setup(float vol, string bus, string clipPath,bool dontDestroy){
		if(dontDestroy==true){
			DontDestroyOnLoad(this.gameObject);
		}
        AddClipFolder(clipPath); 
		busLevel = mixer.registerSource(this, bus);
        Volume = vol;
	}
}
