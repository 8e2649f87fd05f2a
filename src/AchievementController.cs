using UnityEngine;
using System.Collections.Generic;

public class AchievementController : MonoBehaviour {
	Texture2D unlockTexture;	// The texture to use when unlocking a round.
	Texture2D highscoreTexture;	// Highscore achieved.
	Texture2D unlockModusTexture;	// Unlocking modus code for a different mode.
	
	//This is a list of achievements obtained that need to be dislayed
	private List<AchievementItem> achievements = new List<AchievementItem>();
	// Use this for initialization
	void Start () {
		//For testing purposes add an achievement to display whenever the game starts.
		
		AchievementItem temp = new AchievementItem();
		
		temp.strAchievementTitle = "Round Unlocked!";
		temp.strAchievementText="You Unlocked Round 3";
		
		AchievementItem temp2 = new AchievementItem();
		
		temp2.strAchievementTitle = "High Score Obtained!";
		temp2.strAchievementText="You Beat Your Old Score of 35032";
		
		achievements.Add(temp);
		achievements.Add(temp2);
		
	}
	
	void FixedUpdate(){
		List<int> removeIndex = new List<int>();	//points to indices to remove after this update.
		
		Debug.Log("FixedUpdate");
		if(achievements.Count > 0){
			
			
			for(int i =0; i < achievements.Count; i++){
				achievements[i].location = new Vector2(0,i*128);
				
				if(achievements[i].visible){
					//fade it away
					achievements[i].beginFadeOut();
				}else{
					//fade it in
					achievements[i].beginFadeIn();
				}
				
				//needs to fade away
				if(achievements[i].status == "done"){
					//only remove at the end.
					removeIndex.Add(i);
				}
				
				//this is called every tick to continually update progress and such
				achievements[i].synch();
			}
			
			for(int i = removeIndex.Count - 1; i >= 0; i--){
				Debug.Log("Removing " + removeIndex[i]);
				achievements.RemoveAt(removeIndex[i]);
			}
		}
	}
	
	void OnGUI () {
		for(int i =0; i < achievements.Count; i++){
			GUI.Label(new Rect(achievements[i].location.x,achievements[i].location.y,300,128),achievements[i].strAchievementTitle);
		}
	}
}
