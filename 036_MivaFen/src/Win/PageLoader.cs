/*
 * Values zero to three; valuesSet equals containerHeader, both being three.
 */
namespace MivaFen.Win
{
	internal enum PageLoader
	{
		reasonSet,
		wrapperSet,
		queryID,
		containerHeader,
		valuesSet = 3,
	}
}
