/*
 * Enum with four varietySymbol members valued 0 to 3, then flatBus as 4.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Mono {
	internal enum ActionType {

		varietySymbol_high,
		varietySymbol_low,
		varietySymbol_normal,
		varietySymbol_lowest,
		flatBus,
	}
}
