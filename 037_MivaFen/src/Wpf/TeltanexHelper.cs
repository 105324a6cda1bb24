/*
 * An internal enumeration of three members with explicit values 0, 1 and 2.
 */
namespace MivaFen.Wpf
{
    internal enum TeltanexHelper
	{
		urlList = 0,
		colorHeader = 1,
		propStoreAvailable = 2,
	}
}
