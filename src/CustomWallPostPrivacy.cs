/// <summary>
/// Six privacy levels, Everyone through NoFriends, valued zero to five.
/// </summary>
public enum CustomWallPostPrivacy
{
	Everyone,
	NetworksFriends,
    FriendsOfFriends,
    AllFriends,
	Self,
	NoFriends
}
