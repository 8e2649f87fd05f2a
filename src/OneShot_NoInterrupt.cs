using UnityEngine;

public class OneShot_NoInterrupt : OneShot_Basic {
	// This should be a heavily overlapping sound that will play through interuptions.
	// example: gameOver sound
	
	// methods
	public override void Stop() {
		return;
    }
}
