using UnityEngine;
using System.Collections;

// This class loops a clip for a certain amount of loops, or infinitely.
public class Loop_Basic : AudioSourceWrapper {
	// members
	protected float loopLength; // Not same as clip length.
	protected float numberOfLoops; // 0 means infinite.
	protected int loopCounter; // updated during runtime
	
	protected bool iAmPlaying;
    
    // methods
    public override void Play() {
    	if(!iAmPlaying) {
    		iAmPlaying = true;
	    	if(numberOfLoops == 0) {// Play infinite - setup()'s responsibility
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
    	StopIt();
    }
    
    protected IEnumerator LoopItGood(){
    	// We play again after each interval of loopLength
		while(loopCounter < numberOfLoops && iAmPlaying){
			loopCounter = loopCounter + 1;

			PlayIt();

			yield return new WaitForSeconds(loopLength);
		}
	}
    
    public void Setup(float vol, string bus, string clipPath){
    	iAmPlaying = false;
    	
    	// simple sound gets unlimited loops
    	Loop = true;
    	
    	base.Setup(vol, bus, clipPath);
    }
    
    public void Setup(float vol, string bus, string clipPath, int numLoops, float lLength){
    	iAmPlaying = false;
    	
    	numberOfLoops = numLoops;
		
    	if(numLoops == 0){
    		Loop = true;
    	}
    	else{
		loopLength = lLength;		
    	}
    	
    	base.Setup(vol, bus, clipPath);
    }
    
    public void Setup(float vol, string bus, string clipPath, int numLoops, float lLength, bool dontDestroy){
    	iAmPlaying = false;
    	
    	// simple sound gets unlimited loops
    	if(numLoops == 0) {
	    	numberOfLoops = numLoops;

    		Loop = true;
    	}
    	else {
	    	numberOfLoops = numLoops;

			loopLength = lLength;
		}
    	
    	Setup(vol, bus, clipPath, dontDestroy);
    }

}
