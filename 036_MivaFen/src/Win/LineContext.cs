/*
 * Six named values, numbered zero through five by declaration order.
 */
namespace MivaFen.Win
{
	internal enum LineContext
	{
		reasonSet,
		wrapperSet,
		queryID,
		containerHeader,
		valuesSet,
		dataPosition,
	}
}
