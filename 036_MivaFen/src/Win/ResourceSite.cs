/*
 * Enumeration of three members, implicitly valued 0, 1 and 2.
 */
namespace MivaFen.Win
{
	internal enum ResourceSite
	{
		lastFont,
		lastPath,
		wrapperCount,
	}
}
