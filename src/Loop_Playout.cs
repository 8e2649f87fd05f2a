using UnityEngine;

public class Loop_Playout : Loop_Basic {
	// lets the current sound finish its loop when told to stop.
	
	public override void Play() {
    	if(!iAmPlaying) {
    		iAmPlaying = true;
	    	if(numberOfLoops == 0) {// Play infinite - setup()'s responsibility
				Loop = true;
				
				PlayIt();
			}
			else{// Play a number of times
				loopCounter = 0;
				
				StartCoroutine(LoopItGood());
			}
		}
    }
    
    public override void Stop() {
    	iAmPlaying = false;
    	
    	// this covers both infinite and loop cases
    	Loop = false;
    }
}
