/// <summary>
/// One post for a user's wall: the text fields, the link and picture, who may see it and an optional
/// extra action. FacebookProfile.PostToWall turns it into the feed's form fields.
/// </summary>
public class WallPost
{
	public string Message {get; set;}
	
	public string Caption {get; set;}
	
	public string Description {get; set;}
	
	public string PictureUrl {get; set;}
	
	public string LinkUrl {get; set;}
	
	public string Name {get; set;}
	
	public WallPostPrivacy Privacy {get; set;}
	
	/// <summary>
	/// Read only when Privacy is Custom.
	/// </summary>
	public CustomWallPostPrivacy CustomPrivacy {get; set;}
	
	public WallPostAction Action {get; set;}
}
