/*
 * Enum with four varietySymbol members valued 0 to 3, then damageDisposal as 4.
 */
namespace MivaFen.Mono {
	internal enum BuilderSerializer {
		varietySymbol_high,
		varietySymbol_low,
		varietySymbol_normal,
		varietySymbol_lowest,
		damageDisposal,
	}
}
