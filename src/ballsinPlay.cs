/*
 * Rebuilds the status label every frame from the map name, ball count and build string.
 */
using UnityEngine;

public class ballsinPlay : MonoBehaviour {
	public batSingleplay batscript;
	private string mapname;
	public string strBuild = string.Empty;
	
	// Update is called once per frame
	void Update () {
		if (batscript.lvl2load != string.Empty){
			mapname = batscript.lvl2load;
		}
		// When both are set, the first map list entry wins over lvl2load.
		if (batscript.mapList.Count > 0){
			mapname = batscript.mapList[0];
		}
		guiText.text = mapname + " - " + batscript.balloonlist.Count.ToString() + " balls in play " + " - Current build: " + strBuild;
	}
}
