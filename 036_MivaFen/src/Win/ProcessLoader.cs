/*
 * Three members taking the default values 0, 1 and 2 as declared.
 */
namespace MivaFen.Win
{
	internal enum ProcessLoader
	{
		lastFont,
		lastPath,
		wrapperCount,
	}
}
