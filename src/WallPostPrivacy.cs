/// <summary>
/// Five wall post privacy choices; Custom is second, so its value is one.
/// </summary>
public enum WallPostPrivacy
{
	Everyone,
    Custom,
    AllFriends,
    NetworksFriends,
    FriendsOfFriends
}
