/*
 * An internal enumeration of four members valued explicitly from 2 to 5. Its default value, 0,
 * matches no named member.
 */
namespace MivaFen.Wpf
{
	internal enum MethodSerializer
	{
		urlList = 2,
		colorHeader = 3,
		propStoreAvailable = 4,
		nodeCount = 5,
	}
}
