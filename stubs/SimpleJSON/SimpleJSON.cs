// Stand-in for the SimpleJSON library: only its namespace is used (FriendsPopup.cs has
// `using SimpleJSON;` and no SimpleJSON type); this class just makes the namespace exist.
namespace SimpleJSON
{
	internal static class Namespace
	{
	}
}
