/*
 * Five named values, numbered zero through four by declaration order.
 */
namespace MivaFen.Win
{
	internal enum ConfigDesigner
	{
		reasonSet,
		wrapperSet,
		queryID,
		containerHeader,
		valuesSet,
	}
}
