/*
 * Shows the rounded player score on nine digit wheels. Update starts a roll only when the score
 * has changed and all nine wheels have finished the previous roll. updateScoreCounter pads the
 * score, stores its digits in myInts and rolls each wheel forward 36 degrees per digit. Each
 * finished tween calls addCounter, and scoreCounter reaching 9 again unlocks the next roll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreWheelController : MonoBehaviour {
	
	AudioController ac;
	
	public int lastScore;
	public int newScore;
	
	public List<GameObject> wheels = new List<GameObject>();
	
	public score ourScore;
	public batSingleplay batScript;
	
	/// <summary>
	/// Starts at 9 so the first change is accepted; it is set to 0 while the wheels roll.
	/// </summary>
	private int scoreCounter = 9;
	
	public List<int> myInts = new List<int>();
	private int[] wheelAngleXold = new int[9];
	
	// Use this for initialization
	void Start () {
		// Initialize old display values
		for (int i = 0; i < 9; i++){
			myInts.Add(0);
			wheelAngleXold[i] = 0;
		}
		
		// Get the audio script
		ac = AudioController.Instance;
		updateScoreCounter ();
	}
	
	// Update is called once per frame
	void Update () {
		if (scoreCounter == 9 && batScript.endLevel){
		}
		if (Mathf.RoundToInt(ourScore.playerScore) != newScore && scoreCounter == 9){
			newScore = Mathf.RoundToInt(ourScore.playerScore);
			updateScoreCounter ();
		}
		
	}
	
	// Set the ints and wheels to new values
	private void updateScoreCounter () {
		string myNewScore = newScore.ToString();
		
		while (myNewScore.Length < 9){
			myNewScore = "0" + myNewScore;
		}
		
		char[] scoreChars = myNewScore.ToCharArray();
		
		// Digits are stored from index 8 down, so myInts[0] is the units digit: 120 pads to
		// "000000120", and myInts[0..2] become 0, 2, 1.
		int i = 8;
		foreach(char c in scoreChars){
			string myString = c.ToString();
			myInts[i] = int.Parse(myString);
			i--;
		}
		
		scoreCounter = 0;
		for (int i2 = 0; i2 < 9; i2++){
			// Find the angle
			int wheelAngleX = myInts[i2] * 36;
			
			// Find the difference to move from the old to the new angle
			int amountToIncrement = wheelAngleX - wheelAngleXold[i2];
			// Wheels only roll forward: going from digit 7 (252) to 3 (108) gives -144, which
			// wraps to 216.
			if (amountToIncrement < 0){
				amountToIncrement += 360;
			}
			
			// Update old angle to new angle
			wheelAngleXold[i2]= wheelAngleX;
			
			// Smoothly rotate to new angle
			Hashtable args = new Hashtable();
			// RotateAdd turns by the difference, so wheelAngleXold must match what each wheel
			// shows.
			args.Add("x", amountToIncrement);
			args.Add("y", 0);
			args.Add("z", 0);
			args.Add("time", 2.0f);
			args.Add("oncompletetarget", this.gameObject);
			args.Add("oncomplete", "addCounter");
			args.Add("easetype", "bounce");
			iTween.RotateAdd(wheels[i2].gameObject, args);
		}
		
		// Play a sound if updating from a non-zero score
		if (newScore != 0){
			ac.sfx["score_update"].Play();
		}
	}
	private void addCounter (){
		scoreCounter ++;
	}
}
