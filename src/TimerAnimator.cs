/*
 * Rotates five dial layers each frame from batScript's timing fields while isRunning, and does
 * nothing while tijd is 0. The mode depends on infinityModus. In normal mode the layers are set to
 * angles taken from tijd and timeShoot. In infinity mode level3 instead spins one full turn per
 * infinityTimer seconds.
 */
using UnityEngine;

public class TimerAnimator : MonoBehaviour {
    public float timeLimit;
    public float currentTime;
    public bool isRunning;
    public GameObject level1;
    public GameObject level2;
    public GameObject level3;
    public GameObject level4;
    public GameObject level5;
    public batSingleplay batScript;

    private int prevTime;
    private float shotclockZ;

    private float timer;

    void Update() {
        currentTime = batScript.tijd;

        if(isRunning) {
            if ((batScript.tijd != 0) && (!batScript.infinityModus)) {
                // The layer turns 6 degrees per second clockwise, so one full turn takes 60
                // seconds.
                level1.transform.Rotate(Vector3.forward * -6 * Time.deltaTime);
                // Each unit of timeShoot is 36 degrees, offset by 45; for example, timeShoot 1
                // gives -81 degrees.
                level2.transform.eulerAngles = new Vector3(level2.transform.eulerAngles.x,
                                      level2.transform.eulerAngles.y,
                                      (batScript.timeShoot * 36 + 45) * -1);
                level3.transform.eulerAngles = new Vector3(level3.transform.eulerAngles.x,
                                      level3.transform.eulerAngles.y,
                                      batScript.tijd * (12/batScript.diff_multiplyer));
                level4.transform.eulerAngles = new Vector3(level4.transform.eulerAngles.x,
                                      level4.transform.eulerAngles.y,
                                      (int)batScript.tijd * (6/batScript.diff_multiplyer) * -1);
                level5.transform.eulerAngles = new Vector3(level5.transform.eulerAngles.x,
                                      level5.transform.eulerAngles.y,
                                      batScript.timeShoot * 36);
            }


            if ((batScript.tijd != 0) && (batScript.infinityModus)) {
                level1.transform.Rotate(Vector3.forward * -6 * Time.deltaTime);
                level2.transform.eulerAngles = new Vector3(level2.transform.eulerAngles.x,
                                      level2.transform.eulerAngles.y,
                                      batScript.tijd * (6/batScript.diff_multiplyer) * -1);
                // For example, infinityTimer 30 gives 12 degrees per second.
                level3.transform.Rotate(-Vector3.forward * (360/batScript.infinityTimer) * Time.deltaTime);
                level4.transform.eulerAngles = new Vector3(level4.transform.eulerAngles.x,
                                      level4.transform.eulerAngles.y,
                                      (int)batScript.tijd * 24 * -1);
                level5.transform.eulerAngles = new Vector3(level5.transform.eulerAngles.x,
                                      level5.transform.eulerAngles.y,
                                      batScript.timeShoot * 36);
            }
    	}
    }

	private void _FixedUpdate () {
    	// Adds the frame time while below timeLimit, so the result can pass timeLimit by up to one
    	// step.
    	if(isRunning && currentTime < timeLimit) {
    		currentTime = currentTime+Time.deltaTime;
    	}	
    }
    
    public void ResetTimer() {
    	// Update copies tijd into currentTime every frame, so this zero lasts only until the next
    	// Update.
    	currentTime = 0;
    }
}
