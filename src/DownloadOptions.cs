/// <summary>
/// Flags that choose which profile parts FacebookProfile fetches; each preset returns a fresh
/// instance, so changing one never alters another.
/// </summary>
public class DownloadOptions
{
	public bool downloadLargePicture;
	
	public bool downloadSmallPicture;
	
	public bool downloadFriends;
	
	public bool downloadBasicInfo;
	
	/// <summary>
	/// Every flag is set here, covering both picture sizes, basic info and friends; FacebookManager
	/// uses this preset for the signed-in player.
	/// </summary>
	public static DownloadOptions AllData
	{
		get
		{
			return new DownloadOptions(){downloadBasicInfo = true, downloadFriends = true, downloadLargePicture = true, downloadSmallPicture = true};
		}
	}
	
	public static DownloadOptions NameAndLargePicture
	{
		get
		{
			return new DownloadOptions(){downloadBasicInfo = true, downloadLargePicture = true};
		}
	}
	
	public static DownloadOptions NameAndSmallPicture
	{
		get
		{
			return new DownloadOptions(){downloadBasicInfo = true, downloadSmallPicture = true};
		}
	}
	
	public static DownloadOptions NameAndPictures
	{
		get
		{
			return new DownloadOptions(){downloadBasicInfo = true, downloadLargePicture = true, downloadSmallPicture = true};
		}
	}
}
