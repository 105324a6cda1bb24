/*
 * Enumeration of three named integer values, 0 through 2, starting from zero.
 */
namespace MivaFen.Win
{
	internal enum ComponentEventArgs
	{
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2
	}
}
