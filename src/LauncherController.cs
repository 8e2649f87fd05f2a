/*
 * Runs a launcher's shot-clock display. Start resets the gems and gives the hub a half turn
 * (iTween's 0.5 turns means 180°). Blink sets the remaining seconds and, unless a countdown is
 * running, starts DoBlink to flicker three gem groups and Beep to play a tick each second. The
 * loops end only once secondsToGo reaches zero or below through a later Blink call. When DoBlink
 * ends, ResetShotClock turns every gem off and clears isRunning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LauncherController : MonoBehaviour {
	
	public 	GameObject	launcherStandardFace;
	public 	GameObject	launcherBreakoutFace;
	public 	GameObject	launcherBase;
	public	GameObject	launcherHub;
	
	public 	int			secondsToGo = 10;
	
	public List<GameObject>	gemA;
	public List<GameObject>	gemB;
	public List<GameObject>	gemC;
	
	public 	Texture		gemOff;
	public 	Texture		gemOn;
	
	public Color		gemColorA;
	public Color		gemColorB;
	public Color		gemColorC;
	
	public bool isRunning;
	
	AudioController 	ac;
	
	void Start () {	
		
		ac = AudioController.Instance;
		
		ResetShotClock();
		
		Hashtable ht = new Hashtable();
		ht.Add("x", 0.5f);
		ht.Add("islocal", true);
		ht.Add("time", 1.0f);
		ht.Add("easetype", "easeInOutSine");
		iTween.RotateBy(launcherHub, ht);
	}
	
	public void AnimatedPreviewHUB () {
		Hashtable ht = new Hashtable();
		// One full turn about local x over 2 s with spring easing.
		ht.Add("x", 1f);
		ht.Add("islocal", true);
		ht.Add("time", 2.0f);
		ht.Add("easetype", "spring");
		iTween.RotateBy(launcherHub, ht);
	}
	
	public void Blink (int seconds) {
		secondsToGo = seconds;
		// While running, a call only updates secondsToGo, and the coroutines already running pick
		// up the new value.
		if (!isRunning) {
			StartCoroutine("DoBlink");
			StartCoroutine("Beep");
		}
	}
	
	IEnumerator DoBlink () {
		isRunning = true;
		while (secondsToGo > 0) {
			// Group A flickers from 3 s, B from 2 s and C from 1 s. A tick turns off gems on, but
			// turns lit gems off only above a threshold, so A stays lit from 2 s and B from 1 s.
			if (secondsToGo < 4) {
				foreach (GameObject go in gemA) {
					if (go.renderer.material.mainTexture == gemOff){
						go.renderer.material.mainTexture = gemOn;
					} else {
						if (secondsToGo > 2) {
							go.renderer.material.mainTexture = gemOff;
						}
					}
				}
			} 
			
			if (secondsToGo < 3) {
				foreach (GameObject go in gemB) {	
					if (go.renderer.material.mainTexture == gemOff){
						go.renderer.material.mainTexture = gemOn;
					} else {
						if (secondsToGo > 1) {
							go.renderer.material.mainTexture = gemOff;
						}
					}
				}
			}
			
			if (secondsToGo < 2) {
				foreach (GameObject go in gemC) {
					if (go.renderer.material.mainTexture == gemOff){
						go.renderer.material.mainTexture = gemOn;
					} else {
						if (secondsToGo > 0) {
							go.renderer.material.mainTexture = gemOff;
						}
					}
				}
			}
			// A random 0.02–0.08 s tick gives the flicker its uneven rhythm.
			yield return new WaitForSeconds(Random.Range(0.02f, 0.08f));
		}
		ResetShotClock();
	}
	
	
	IEnumerator Beep () {
		// Waits while secondsToGo is above 3, then runs while it is 0–3. The tick plays at 3, 2
		// and 1, and the auto-fire sound at 0.
		while (secondsToGo > 3) yield return null;
		while (secondsToGo > -1 && secondsToGo < 4) {
			if (secondsToGo == 0) {
				ac.sfx["launcher_autoFire"].Play();
			} else {
				ac.sfx["launcher_shotClock"].Play();
			}
			yield return new WaitForSeconds(1f);
		}
	}
	
	public void ResetShotClock () {
		// Cleared first, so the next Blink can start both coroutines again.
		isRunning = false;
		
		foreach (GameObject go in gemA) {
					go.renderer.material.mainTexture = gemOff;
					go.renderer.material.color = gemColorA;
				}
		foreach (GameObject go in gemB) {
				go.renderer.material.mainTexture = gemOff;
				go.renderer.material.color = gemColorB;
				}
		foreach (GameObject go in gemC) {
				go.renderer.material.mainTexture = gemOff;
				go.renderer.material.color = gemColorC;
				}
		
		StopCoroutine("DoBlink");
		StopCoroutine("Beep");
	}
}
