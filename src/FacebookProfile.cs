/*
 * Downloads one user's profile parts and posts to their wall. StartDataDownload records the token,
 * the target user ("me" by default) and the manager's root URL, then starts one coroutine per
 * chosen part, each fetching a Graph API address through HttpGet.aspx under that root. Every
 * coroutine sets its done flag and raises DataDownloaded whether or not it succeeded, so listeners
 * hear once per part and must check the flags. PostToWall sends form data straight to the feed and
 * reports through a callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

public class FacebookProfile : MonoBehaviour
{
	[HideInInspector]
	public string accessToken;
	private string webRootUrl;
	/// <summary>
	/// Graph node targeted by every request, either "me" or an explicit ID; PostToWall uses it too,
	/// so StartDataDownload must run first.
	/// </summary>
	private string facebookUserId;
	private DownloadOptions downloadOptions;

	public event ProfileDataDownloadedEventHandler DataDownloaded;

	public delegate void ProfileDataDownloadedEventHandler(FacebookProfile localProfile);

	public bool SmallPicDownloaded {get; set;}

	public bool LargePicDownloaded {get; set;}

	public bool BasicInfoDownloaded {get; set;}

	public bool FriendsDownloaded {get; set;}
	
	public string AccessToken
	{
		get
		{
			return accessToken;
		}
	}
	
	public long FacebookId {get; set;}
	
	public Texture2D LargeProfilePicture {get; set;}
	
	public Texture2D SmallProfilePicture {get; set;}
	
	public string FirstName {get; set;}
	
	public string LastName {get; set;}
	
	public List<FacebookFriend> Friends {get; set;}
	
	/// <summary>
	/// Holds only the latest failure text; later failures overwrite it, and success never clears
	/// it.
	/// </summary>
	public string ErrorMessage {get; set;}
	
	private void Start()
	{
		DontDestroyOnLoad(this);
	}
	
	public void StartDataDownload(string accessToken, DownloadOptions options)
	{
		this.StartDataDownload(accessToken, "me", options);
	}
	
	public void StartDataDownload(string accessToken, string facebookUserId, DownloadOptions options)
	{
		this.downloadOptions = options;
		this.accessToken = accessToken;
		// Read from the manager singleton, so a FacebookManager must exist before any download.
		this.webRootUrl = FacebookManager.Instance.facebookApplicationRootUrl;
		this.facebookUserId = facebookUserId.ToString();
				
		// The trailing slash lets the page name be appended: a root of "app" becomes "app/", and
		// requests go to "app/HttpGet.aspx".
		if(!webRootUrl.EndsWith("/"))
		{
			webRootUrl += "/";
		}
		
		this.DownloadData();
	}

	private void DownloadData()
	{	
		// The requests start together and finish in any order. An exception while starting them is
		// kept in ErrorMessage and skips the remaining parts, whose flags then stay false.
		try
		{
			if(downloadOptions.downloadLargePicture)
			{
				// The whole Graph address is escaped, so its own query string travels as the
				// single uri value.
				string get = "https://graph.facebook.com/" + this.facebookUserId + "/picture?type=large&access_token=" + this.accessToken;
				
				WWW www = new WWW(webRootUrl + "HttpGet.aspx?uri=" + Uri.EscapeDataString(get));
				
				StartCoroutine(WaitForLargeProfilePictureDownload(www));
			}
			
			if(downloadOptions.downloadSmallPicture)
			{
				string get = "https://graph.facebook.com/" + this.facebookUserId + "/picture?type=square&access_token=" + this.accessToken;
				
				WWW www = new WWW(webRootUrl + "HttpGet.aspx?uri=" + Uri.EscapeDataString(get));
				
				StartCoroutine(WaitForSmallProfilePictureDownload(www));
			}
			
			if(downloadOptions.downloadBasicInfo)
			{
				string get = "https://graph.facebook.com/" + this.facebookUserId + "?access_token=" + this.accessToken;
				
				WWW www = new WWW(webRootUrl + "HttpGet.aspx?uri=" + Uri.EscapeDataString(get));
				
				StartCoroutine(WaitForProfileInfoDownload(www));
			}
			
			if(downloadOptions.downloadFriends)
			{
				string get = "https://graph.facebook.com/" + this.facebookUserId + "/friends?access_token=" + this.accessToken;
			
				WWW www = new WWW(webRootUrl + "HttpGet.aspx?uri=" + Uri.EscapeDataString(get));
			
				StartCoroutine(WaitForFriendsDataDownload(www));
			}
		}
		catch(Exception ex)
		{
			this.ErrorMessage = ex.ToString();
		}
	}

	/// <summary>
	/// Stores the texture on success and keeps it across scene loads. The finally block marks the
	/// part done on error too, so LargePicDownloaded means finished, not succeeded; the
	/// small-picture coroutine below works the same way.
	/// </summary>
	IEnumerator WaitForLargeProfilePictureDownload(WWW www)
	{
		try
		{
			yield return www;
			
			if(www.error == null)
			{
				this.LargeProfilePicture = www.texture;
				DontDestroyOnLoad(LargeProfilePicture);
			}
			else
			{
				this.ErrorMessage = www.error;
			}
		}
		finally
		{
			this.LargePicDownloaded = true;
			
			this.OnDataDownloaded();
		}
	}
	
	IEnumerator WaitForSmallProfilePictureDownload(WWW www)
	{
		try
		{
			yield return www;
			
			if(www.error == null)
			{
				this.SmallProfilePicture = www.texture;
				DontDestroyOnLoad(SmallProfilePicture);
			}
			else
			{
				this.ErrorMessage = www.error;
			}
		}
		finally
		{
			this.SmallPicDownloaded = true;
			
			this.OnDataDownloaded();
		}
	}
	
	IEnumerator WaitForProfileInfoDownload(WWW www)
	{
		try
		{
			yield return www;
			
			if(www.error == null)
			{
				JsonData profile = JsonMapper.ToObject(www.text);
				
				// The id arrives as JSON text and is converted to a 64-bit number, e.g. "1234"
				// becomes 1234.
				this.FacebookId = Convert.ToInt64(profile["id"].ToString());
				
				this.FirstName = profile["first_name"].ToString();
				
				this.LastName = profile["last_name"].ToString();
			}
			else
			{
				this.ErrorMessage = www.error;
			}
		}
		finally
		{
			this.BasicInfoDownloaded = true;
			
			this.OnDataDownloaded();
		}
	}
	
	IEnumerator WaitForFriendsDataDownload(WWW www)
	{
		try
		{
			yield return www;
			
			if(www.error == null)
			{
				this.Friends = new List<FacebookFriend>();
				
				JsonData data = JsonMapper.ToObject(www.text);
				
				// Each top-level array of the reply is read as entries with id and name;
				// {"data": [{"id": "5", "name": "A"}], "paging": {...}} gives one friend with ID "5".
				foreach(DictionaryEntry entry in (IDictionary)data)
				{
					JsonData array = (JsonData)entry.Value;
					
					if(!array.IsArray)
					{
						continue;
					}
					
					for(int i = 0; i < array.Count; i++)
					{
						FacebookFriend friend = new FacebookFriend(){FacebookId = array[i]["id"].ToString(), Name = array[i]["name"].ToString()};
						
						Friends.Add(friend);
					}
				}
			}
			else
			{
				this.ErrorMessage = www.error;
			}
		}
		finally
		{
			this.FriendsDownloaded = true;
			
			this.OnDataDownloaded();
		}
	}

	/// <summary>
	/// Raised once per finished part without saying which; listeners compare the four flags with
	/// the options they asked for.
	/// </summary>
	private void OnDataDownloaded()
	{
		if(this.DataDownloaded != null)
		{
			DataDownloaded(this);
		}
	}

	IEnumerator WaitForWebRequest(WWW www)
	{
		yield return www;
	}
	
	/// <summary>
	/// Posts directly to the Graph feed rather than through the relay page; giving WWW a body makes
	/// the request a POST. The callback receives null on success or the error text.
	/// </summary>
	public void PostToWall(WallPost post, PostToWallCallback callback)
	{		
		string feedUrl = string.Format("https://graph.facebook.com/{0}/feed", this.facebookUserId);
		
		StringBuilder formString = this.BuildWallPostFormString(post);
		
		WWW www = new WWW(feedUrl, System.Text.Encoding.Default.GetBytes(formString.ToString()));
		
		StartCoroutine(WaitForWallPostResponse(www, callback));
	}
	
	IEnumerator WaitForWallPostResponse(WWW www, PostToWallCallback callback)
	{
		yield return www;
		
		if(www.error != null)
		{
			callback(www.error);
		}
		else
		{					
			callback(null);
		}
	}
	
	public delegate void PostToWallCallback(string error);
	
	/// <summary>
	/// Builds the form body field by field, each value escaped as form data; a text left unset goes
	/// as an empty value.
	/// </summary>
	private StringBuilder BuildWallPostFormString(WallPost post)
	{
		StringBuilder sb = new StringBuilder();
		
		sb.AppendFormat("access_token={0}", FormValue(accessToken));
		
		sb.AppendFormat("&message={0}", FormValue(post.Message));
		
		sb.AppendFormat("&link={0}", Uri.EscapeDataString(post.LinkUrl));
		
		sb.AppendFormat("&picture={0}", Uri.EscapeDataString(post.PictureUrl));
		
		sb.AppendFormat("&name={0}", FormValue(post.Name));
		
		sb.AppendFormat("&caption={0}", FormValue(post.Caption));
		
		sb.AppendFormat("&description={0}", FormValue(post.Description));
		
		AppendPrivacySettings(post, sb);
		
		AppendActions(post, sb);
		
		return sb;
	}
	
	private static string FormValue(string value)
	{
		return Uri.EscapeDataString(value ?? string.Empty);
	}
		
	/// <summary>
	/// Privacy is a small JSON object, URI-escaped: Custom with CustomPrivacy Self gives {"value":
	/// "CUSTOM", "friends": "SELF"}, while Everyone gives {"value": "EVERYONE"}.
	/// </summary>
	private static void AppendPrivacySettings(WallPost post, StringBuilder sb)
	{
		if(post.Privacy == WallPostPrivacy.Custom)
		{
			sb.AppendFormat("&privacy={0}", Uri.EscapeDataString(
					@"{""value"": ""CUSTOM"", ""friends"": """ + CustomPrivacyEnumToString(post.CustomPrivacy) + @"""}"));
		}
		else
		{
			sb.AppendFormat("&privacy={0}", Uri.EscapeDataString(@"{""value"": """ + PrivacyEnumToString(post.Privacy) + @"""}"));
		}
	}
	
	/// <summary>
	/// Maps a privacy level to its wire name; an unmapped value yields an empty string, giving
	/// "value": "", and the audience mapping below behaves the same way.
	/// </summary>
	private static string PrivacyEnumToString(WallPostPrivacy privacy)
	{
		switch(privacy)
		{
		case WallPostPrivacy.AllFriends:
			return "ALL_FRIENDS";
		case WallPostPrivacy.Custom:
			return "CUSTOM";
		case WallPostPrivacy.Everyone:
			return "EVERYONE";
		case WallPostPrivacy.FriendsOfFriends:
			return "FRIENDS_OF_FRIENDS";
		case WallPostPrivacy.NetworksFriends:
			return "NETWORKS_FRIENDS";
		default:
			return string.Empty;
		}
	}
	
	private static string CustomPrivacyEnumToString(CustomWallPostPrivacy privacy)
	{
		switch(privacy)
		{
		case CustomWallPostPrivacy.AllFriends:
			return "ALL_FRIENDS";
		case CustomWallPostPrivacy.Everyone:
			return "EVERYONE";
		case CustomWallPostPrivacy.FriendsOfFriends:
			return "FRIENDS_OF_FRIENDS";
		case CustomWallPostPrivacy.NetworksFriends:
			return "NETWORKS_FRIENDS";
		case CustomWallPostPrivacy.NoFriends:
			return "NO_FRIENDS";
		case CustomWallPostPrivacy.Self:
			return "SELF";
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Appends actions only when an action is set, as one JSON object built from its name and link,
	/// each a JSON string with its quotes and backslashes escaped.
	/// </summary>
	private void AppendActions(WallPost post, StringBuilder sb)
	{
		if(post.Action != null)
		{
			string actions = "{\"name\": \"" + JsonText(post.Action.Name) + "\", \"link\": \"" + JsonText(post.Action.LinkUrl) + "\"}";		
			
			sb.AppendFormat("&actions={0}", Uri.EscapeDataString(actions));
		}
	}	
	
	private static string JsonText(string value)
	{
		return (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
	}
}
