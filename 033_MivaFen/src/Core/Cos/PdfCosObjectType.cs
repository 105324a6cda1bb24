/*
 * Lists COS object kinds; Bool is implicitly 8 and Null is set to 10, so no member has the value
 * 9.
 */
namespace MivaFen.Core.Cos
{
	public enum PdfCosObjectType
	{
		IndirectReference,
		CosContainer,
		Cos,
		Dictionary,
		Array,
		Number,
		String,
		Name,
		Bool,		
		Null = 10
	}
}
