/*
 * Enum in which variantSourcePayment_alias is set to 4, equal to variantSourcePayment_node.
 */
namespace MivaFen.Mono {
	internal enum AssistantLoader {
		varietySymbol_high,
		varietySymbol_low,
		varietySymbol_normal,
		varietySymbol_lowest,
		variantSourcePayment_node,
		variantSourcePayment_alias = 4,
	}
}
