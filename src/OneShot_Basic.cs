using UnityEngine;

// This class is for one-time sounds. It needs to override the play and stop methods
// and define the sound's behavior. Also takes a pitch randomization on request.
public class OneShot_Basic : AudioSourceWrapper {
	// members
	protected bool randomizePitch;
	protected float maxPitchOffset; // expressed as + or - %
	
	// temp
	protected float f_off;
	
	// methods
	public override void Play() {
    	if(!audioSource.isPlaying) {
    		if(randomizePitch) {
	    		f_off = Random.value;
	    		audioSource.pitch = 1.0f + ((Random.value - 0.5f) * maxPitchOffset);
	    	}
	    	
	    	PlayIt();
    	}
    }
    
    public override void Stop() {
    	StopIt();
    }
    
    public void Setup(float vol, string bus, string clipPath){
    	this.randomizePitch = false;
    	this.maxPitchOffset = 0.0f;
    	
    	base.Setup(vol, bus, clipPath);
    }
    
    public void Setup(float vol, string bus, string clipPath, bool rPitch, float mpOffset){
		this.randomizePitch = rPitch;
		this.maxPitchOffset = mpOffset;
    	
    	base.Setup(vol, bus, clipPath);
    }
        
}
