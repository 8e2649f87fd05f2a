using UnityEngine;
using System.Collections;

public class Music_Basic : AudioSourceWrapper {
	protected int trackStart;
	protected int loopStart;
	protected int loopEnd;
	
	protected float numberOfLoops;
	
	protected int loopCounter;
	
	public bool iAmPlaying;
	
	private AudioController ac;
	
	private void Start() {
		ac = AudioController.Instance;
	}
	
	public override void Play() {
    	if(!iAmPlaying) {
    		iAmPlaying = true;
    		
			loopCounter = 0;
			
			StartCoroutine("LoopItGood");
		}
    }
    
    public override void Stop() {
    	StopCoroutine("LoopItGood");
    	
    	iAmPlaying = false;
    	
    	StopIt();
    }
    
    public override void Pause() {
    	iAmPlaying = false;
    	
    	base.Pause();
    }
    
    
    public void Resume() {
    	iAmPlaying = true;
    	
    	PlayIt();
    }
    
    private IEnumerator LoopItGood(){
    	// Loop until told otherwise, or play a specific number of times.
		while((numberOfLoops == 0 || loopCounter < numberOfLoops)  && iAmPlaying){
			
			float nextEvent;
		
			if(loopCounter == 0){
				// The intro might be different length than the loop
				nextEvent = (float)(loopEnd - trackStart) / (float)ClipSR;
				
				// start playing the track.
				TimeInSamples = trackStart;
				
				PlayIt();
			}
			else{
				// We might restart the beginning of the loop at a different time.
				nextEvent = (float)(loopEnd - loopStart) / (float)ClipSR;
				
				// jump to the loopStart in time (in samples)
				TimeInSamples = loopStart;
			}
			
			loopCounter++;
			
			// wait to loop onto the clip
			yield return new WaitForSeconds(nextEvent);
		}
		
		if(ac){
			ac.pause_sync();
		}

	}
    
    public void Setup(float vol, string bus, string clipPath){
		iAmPlaying = false;
		
		// simple sound gets unlimited loops
        Loop = true; 

        base.Setup(vol, bus, clipPath);
    }
    
    public void Setup(float vol, string bus, string clipPath, int numLoops, int tStart, int lStart, int lEnd){
		iAmPlaying = false;
    	
    	numberOfLoops = numLoops;
		
		trackStart = tStart;
		loopStart = lStart;
		loopEnd = lEnd;
		
		base.Setup(vol, bus, clipPath);
    }
}
