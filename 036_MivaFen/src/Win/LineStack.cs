/*
 * Enumeration of three members taking the implicit values 0, 1 and 2.
 */
namespace MivaFen.Win
{
	internal enum LineStack
	{
		lastFont,
		lastPath,
		wrapperCount,
	}
}
