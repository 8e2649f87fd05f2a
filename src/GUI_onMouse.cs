/*
 * Pause-menu button handler whose GameObject name picks the action: resume runs on mouse release,
 * exit and settings on mouse press.
 */
using UnityEngine;

public class GUI_onMouse : MonoBehaviour {
	private AudioController ac;
	private LauncherController lc;
	public batSingleplay batScript;

	// Use this for initialization
	void Start () {
		ac = AudioController.Instance;
		lc = GameObject.Find("new launcher").GetComponent<LauncherController>();
	}
	
	private void OnMouseUp () {
		if (gameObject.name == "gui_resume") {
			print ("resume");
			ac.handlePause();

			// Sets time back to normal speed so gameplay runs again.
			Time.timeScale = 1f;
		}
	}

	private void OnMouseDown () {
		if (gameObject.name == "gui_exit") {
			batScript.gameOver = true;
			batScript.exitGame = true;
			Time.timeScale = 1f;
			ac.currentContext = SoundContext.LOADMENU;
			lc.ResetShotClock();
			// Restarts the shot clock countdown from 10 seconds for the next game.
			lc.secondsToGo = 10;
			ac.gameIsPaused = false;

		}
		if (gameObject.name == "gui_settings") {
			ac.currentContext = SoundContext.SETTINGS_FROM_GAME;
				batScript.inputManager.settingsMenuOn = true;
		}
	}
}
