/*
 * Exercises the sign-in flow on screen. Start subscribes to both manager events before calling
 * Initialize. On success it posts a sample wall entry visible only to the player, and each
 * finished profile part rewrites debugText with the four done flags. OnGUI draws the parts marked
 * done and always shows debugText, printing any exception instead of failing.
 */
using System;
using UnityEngine;

public class TestScript : MonoBehaviour
{
	public string debugText = "Waiting for Facebook login...";
	
	void Start()
	{
		FacebookManager.Instance.Initialized += new FacebookManager.InitializedEventHandler(Instance_Initialized);
		FacebookManager.Instance.ProfileDataDownloaded += new FacebookProfile.ProfileDataDownloadedEventHandler(Instance_ProfileDataDownloaded);
		
		FacebookManager.Instance.Initialize();
	}

	void Instance_Initialized(bool success)
	{	
		if(success)
		{
			WallPost post = new WallPost();
			
			post.Message = string.Empty;
			post.Caption = "Test Caption";
			post.Description = "This is the post description.";
			post.PictureUrl = "http://www.tutorialsphere.com/images/tutorialThumbs/20090729183827_How-to-Create-a-Vector-Smiley-Icon.jpg";
			post.LinkUrl = "http://www.google.ca";
			post.Name = "The Name";
			post.Privacy = WallPostPrivacy.Custom;
			post.CustomPrivacy = CustomWallPostPrivacy.Self;
			post.Action = new WallPostAction(){Name = "Custom Link", LinkUrl = "http://www.google.ca"};
			
			// Posting here works because StartDataDownload already set the user ID and token
			// before Initialized fired, even though the downloads are still running.
			FacebookManager.Instance.facebookProfile.PostToWall(post, PostToWallCallback);
		}
	}
	
	void PostToWallCallback(string error)
	{
		if(!string.IsNullOrEmpty(error))
		{
			debugText = error;
		}
	}
	
	void Instance_ProfileDataDownloaded(FacebookProfile profile)
	{
		// The order is small, large, info, friends: "TrueFalseTrueFalse" means the small picture
		// and basic info have finished.
		debugText = profile.SmallPicDownloaded.ToString() + profile.LargePicDownloaded.ToString() + profile.BasicInfoDownloaded.ToString() + profile.FriendsDownloaded.ToString();
	}
	
	void OnGUI()
	{	
		try
		{
			if(FacebookManager.Instance.isInitialized)
			{
				// Done flags are set on failure too, so the texture may be null here.
				if(FacebookManager.Instance.facebookProfile.LargePicDownloaded)
				{
					GUI.DrawTexture(new Rect(0, 0, 200, 200), FacebookManager.Instance.facebookProfile.LargeProfilePicture);
				}
			
				if(FacebookManager.Instance.facebookProfile.SmallPicDownloaded)
				{
					GUI.DrawTexture(new Rect(0, 201, 50, 50), FacebookManager.Instance.facebookProfile.SmallProfilePicture);
				}
			
				if(FacebookManager.Instance.facebookProfile.BasicInfoDownloaded)
				{
					GUI.Label(new Rect(10, 280, 100, 20), FacebookManager.Instance.facebookProfile.FirstName + " " + FacebookManager.Instance.facebookProfile.LastName);
				}
				
				if(FacebookManager.Instance.facebookProfile.FriendsDownloaded)
				{
					foreach(FacebookFriend friend in FacebookManager.Instance.facebookProfile.Friends)
					{
					}
				}
			}
		}
		catch(Exception ex)
		{
			GUI.Label(new Rect(10, 420, 500, 100), ex.ToString());
		}
		
		GUI.Label(new Rect(10, 380, 100, 20), debugText);
	}
}
