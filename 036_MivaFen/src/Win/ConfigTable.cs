/*
 * Two named values: reasonSet is zero and wrapperSet is one.
 */
namespace MivaFen.Win
{
	internal enum ConfigTable
	{
		reasonSet,
		wrapperSet,
	}
}
