/*
 * Enum with varietySymbol members 0 to 3, then meterMaxServer as 4 and meterMaxServer_next as 5.
 */
namespace MivaFen.Mono
{
	internal enum DomainCollection
	{
		varietySymbol_high,
		varietySymbol_low,
		varietySymbol_normal,
		varietySymbol_lowest,
		meterMaxServer,
		meterMaxServer_next,
	}
}
