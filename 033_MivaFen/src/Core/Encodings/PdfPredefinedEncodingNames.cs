/*
 * Holds the names of predefined encodings and CMaps as string constants. Each value keeps the
 * leading slash of a PDF name, so it can be compared directly with name values.
 */
namespace MivaFen.Core.Encodings
{
	/// <summary>
	/// Names of predefined encodings and CMaps.
	/// </summary>
	internal static class PdfPredefinedEncodingNames
	{
		/// <summary>
		/// The slash counts toward the length, so InsertCommand finds this 11-character value by
		/// its length and the 'H' at index 10.
		/// </summary>
		internal const string IdentityH = "/Identity-H";

		internal const string IdentityV = "/Identity-V";

		internal const string UniCNS_UCS2_H = "/UniCNS-UCS2-H";

		internal const string UniGB_UTF16_H = "/UniGB-UTF16-H";

		internal const string UniJIS_UCS2_H = "/UniJIS-UCS2-H";

		internal const string UniKS_UTF16_H = "/UniKS-UTF16-H";

		internal const string UniCNS_UTF16_H = "/UniCNS-UTF16-H";

		internal const string UniJIS_UTF16_H = "/UniJIS-UTF16-H";

		internal const string UniKS_UCS2_H = "/UniKS-UCS2-H";

		internal const string UniGB_UCS2_H = "/UniGB-UCS2-H";

		internal const string WinAnsiEncoding = "/WinAnsiEncoding";

		internal const string MacRomanEncoding = "/MacRomanEncoding";

		/// <summary>
		/// NetworkInvoker assigns this value to its inherited name field.
		/// </summary>
		internal const string WinAnsiExtEncoding = "/WinAnsiExtEncoding";
	}
}
