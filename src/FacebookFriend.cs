/// <summary>
/// One friend-list entry; the ID is kept as text.
/// </summary>
public class FacebookFriend
{
	public string Name {get; set;}
	
	public string FacebookId {get; set;}
}
