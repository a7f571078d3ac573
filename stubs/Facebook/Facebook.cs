// Plain stand-in for the Facebook SDK (FB, FBResult in the global namespace; Facebook.FacebookDelegate): FB.Feed records
// the post in FB.Posts and answers the callback on the next frame, as a network reply comes, with a result carrying the
// new post's id.
using System.Collections.Generic;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public FBResult(string text) { Text = text; }
	public string Text { get; private set; }
}

public static class FB
{
	public class Post { public string toId, link, linkName, linkCaption, linkDescription, picture; }

	public static readonly List<Post> Posts = new List<Post>();

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties,
		Facebook.FacebookDelegate callback)
	{
		Posts.Add(new Post { toId = toId, link = link, linkName = linkName, linkCaption = linkCaption, linkDescription = linkDescription, picture = picture });
		string answer = "{\"id\":\"" + (NorriLix.Cloud.SocialState.UserId ?? "me") + "_" + Posts.Count + "\"}";
		if (callback != null)
			UnityEngine.Engine.Later(() => callback(new FBResult(answer)));
	}
}
