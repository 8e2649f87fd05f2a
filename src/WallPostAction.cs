/// <summary>
/// Name and link of the single extra action on a wall post.
/// </summary>
public class WallPostAction
{
	public string Name {get; set;}
	
	public string LinkUrl {get; set;}
}
