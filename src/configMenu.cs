using UnityEngine;

public class configMenu : MonoBehaviour {
	public string[] inputString;
	public bool[] isInput;
	public bool[] isInputDown;
	public bool menuOn;
	public bool settingsMenuOn;
}
