/*
 * Enum with four varietySymbol members valued 0 to 3, then destroyActivator as 4.
 */
namespace MivaFen.Mono
{
	internal enum DiskHelper
	{
		varietySymbol_high,
		varietySymbol_low,
		varietySymbol_normal,
		varietySymbol_lowest,
		destroyActivator,
	}
}
