/*
 * Four named values, numbered zero through three by declaration order.
 */
namespace MivaFen.Win
{
	internal enum FunctionToken
	{
		reasonSet,
		wrapperSet,
		queryID,
		containerHeader,
	}
}
