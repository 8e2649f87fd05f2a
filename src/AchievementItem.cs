using UnityEngine;

class AchievementItem : Object
{	
	public string strAchievementTitle;	// The title of your achievement
	public string strAchievementText;	// The description of the achievement
	public Texture2D textureAchievementCategory;	// Round 2, Highest Score
	public Texture2D textureAchievementItem;		// Key Icon
	public string status = "not done";				//"not done", "done",	//tells the machinery where we are in the process of displaying achievement
	public int displayForMilliseconds=100;			//time to display the achievement for before fadeout
	public bool visible;							//fade in state
	public Vector2 location;						//vertical placement
	private bool didFadeIn;							//Tells us that we have already faded in. don't need to if false
	private float alpha;							//transparency of the entire object
	private int hasDisplayedForMilliseconds;		///counts down until when we should fade-away
	private float adjust= .01F;						//controls fade in or out. equal to negative after called. negative for fade out, positive for fade in
	
	public void beginFadeOut(){
		adjust = -.01F;
	}
	
	public void beginFadeIn(){
		adjust = .01F;
		if(this.hasDisplayedForMilliseconds > this.displayForMilliseconds){
			didFadeIn = true;
			visible = true;
		}
	}
	
	public void synch()
	{
		//check for fade out done
		if(didFadeIn && alpha <= 0){
			//at this point the fade out is done so we need to kill it
			status = "done";
		}
		//this order is important
		alpha += adjust;
		hasDisplayedForMilliseconds++;
	}
}
