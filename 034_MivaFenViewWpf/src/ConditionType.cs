/*
 * Defines four condition levels with fixed integer values 0 to 3.
 */
namespace MivaFen.View.Wpf
{
	internal enum ConditionType
	{
		Ok = 0,
		Warning = 1,
		Information = 2,
		Error = 3
	}
}
