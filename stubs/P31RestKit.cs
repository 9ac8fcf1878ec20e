// Stand-in for the P31RestKit plug-in: Profile only imports its namespace, which needs a type to exist.
namespace P31RestKit
{
	internal static class RestKitStandIn
	{
	}
}
