/*
 * Signs the player in and starts fetching their profile. Initialize adds a hook object and asks
 * the page for a token. The reply sets isInitialized from whether the token is non-empty; on
 * success it also creates a profile object, subscribes to it and starts a full download.
 * Initialized is raised either way after that, and every finished profile part is passed on
 * through ProfileDataDownloaded.
 */
using UnityEngine;
using System;

public class FacebookManager : MonoBehaviour
{	
	[HideInInspector]
	public bool isInitialized = false;
	[HideInInspector]
	public FacebookProfile facebookProfile;
	public string facebookApplicationRootUrl;

	private static FacebookManager instance;

	public event FacebookProfile.ProfileDataDownloadedEventHandler ProfileDataDownloaded;

	public event InitializedEventHandler Initialized;

	public delegate void InitializedEventHandler(bool success);

	/// <summary>
	/// Instance points at the most recently constructed manager and is null until one exists.
	/// </summary>
	public FacebookManager()
	{
		instance = this;
	}

	public static FacebookManager Instance
	{
		get
		{
			return instance;
		}
	}

	private void Start()
	{
		DontDestroyOnLoad(this);
	}
	
	public void Initialize()
	{
		GameObject hookObject = new GameObject("FacebookHook");
		BrowserHook hook = hookObject.AddComponent<BrowserHook>();
		
		hook.ReceivedAccessToken += new EventHandler(hook_ReceivedAccessToken);
		
		hook.RequestAccessToken();
	}

	void hook_ReceivedAccessToken (object sender, EventArgs e)
	{
		BrowserHook hook = (BrowserHook)sender;
				
		isInitialized = !string.IsNullOrEmpty(hook.accessToken);
		
		if(isInitialized)
		{
			GameObject profileObject = new GameObject("LocalFacebookProfile");
			
			facebookProfile = profileObject.AddComponent<FacebookProfile>();
			
			facebookProfile.DataDownloaded += new FacebookProfile.ProfileDataDownloadedEventHandler(profile_DataDownloaded);
			
			facebookProfile.StartDataDownload(hook.accessToken, DownloadOptions.AllData);
		}
			
		OnInitialized(isInitialized);
	}

	void profile_DataDownloaded (FacebookProfile profile)
	{
		if(this.ProfileDataDownloaded != null)
		{
			ProfileDataDownloaded(this.facebookProfile);
		}
	}

	private void OnInitialized(bool success)
	{
		if(Initialized != null)
		{
			Initialized(success);
		}
	}
}
