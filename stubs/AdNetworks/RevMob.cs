// Stand-in for the RevMob ads SDK (namespace RevMob). src/ only has `using RevMob;`
// (RevMobOperations, an empty class) and uses none of its types; a namespace exists only through a
// type, so this file holds one empty marker type and nothing else.
namespace RevMob
{
	public static class RevMobStandIn { }
}
