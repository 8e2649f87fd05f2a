/*
 * Plays its audio source, first lowering pitch by up to half of maxPitchOffset when randomizePitch
 * is set.
 */
using UnityEngine;

public class OneShot_Overlap : OneShot_Basic {
	public override void Play(){
		if(randomizePitch){
			f_off = Random.value/2;//generate a random value between 0 and .5
			audioSource.pitch = 1 + (f_off - .5f) * maxPitchOffset;
		}
		audioSource.Play();		
	}
}
