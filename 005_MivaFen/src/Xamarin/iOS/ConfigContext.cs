/*
 * Int enum with four members, valued 0 through 3 in order.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ConfigContext : int
	{
		optionsToken,
		variableHandle,
		nodeSet,
		reasonPosition
	}
}
