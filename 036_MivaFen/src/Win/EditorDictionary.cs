/*
 * Four named values, numbered zero through three by declaration order.
 */
namespace MivaFen.Win
{
	internal enum EditorDictionary
	{
		reasonSet,
		wrapperSet,
		queryID,
		containerHeader,
	}
}
