/*
 * Each frame, shows the inputManager's input string at index controll_int as this object's GUI
 * text.
 */
using UnityEngine;

public class arrowAnim : MonoBehaviour {
	
	public int controll_int;
	public configMenu inputManager;
	
	
	// Use this for initialization
	void Start () {
	}
	
	
	void Update () {
		guiText.text = inputManager.inputString[controll_int];
	}
}
