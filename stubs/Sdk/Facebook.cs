// Stand-in for the Facebook SDK for Unity (FB, FBResult, delegates, Facebook.MiniJSON): a service nobody is signed in to.
namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate(FBResult result);

	public class FBResult
	{
		public FBResult(string text, string error) { Text = text; Error = error; }
		public string Text { get; private set; }
		public string Error { get; private set; }
	}

	public static class FB
	{
		const string NotSignedIn = "not signed in";

		public static bool IsLoggedIn { get { return false; } }
		public static string AccessToken { get { return ""; } }
		public static string UserId { get { return ""; } }

		public static void Init(InitDelegate onInitComplete)
		{
			if (onInitComplete != null) onInitComplete();
		}

		public static void Login(string scope = "", FacebookDelegate callback = null)
		{
			if (callback != null) callback(new FBResult("", NotSignedIn));
		}

		public static void Logout() { }

		public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
			string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
			System.Collections.Generic.Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
		{
			if (callback != null) callback(new FBResult("", NotSignedIn));
		}
	}
}

namespace Facebook.MiniJSON
{
	// Named by the game's `using Facebook.MiniJSON;` only; none of its members is called.
	public static class Json { }
}
