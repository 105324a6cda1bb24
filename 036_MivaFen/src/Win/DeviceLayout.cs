/*
 * Three named values, numbered zero through two by declaration order.
 */
namespace MivaFen.Win
{
	internal enum DeviceLayout
	{
		reasonSet,
		wrapperSet,
		queryID,
	}
}
