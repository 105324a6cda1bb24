/*
 * Estimates the width of a string from fixed per-character advance values and builds a formatted
 * string of per-character entries. Both methods scale by the constant 0.000488 and the font size.
 * Both tables cover the same 28 characters. Any other character makes the Dictionary indexer throw
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MivaFen.Mono
{
	internal class FormResolver
	{
		internal const double parentUserData = 0.000488;

		/// <summary>
		/// Advance value per character; ToggleView sums these values.
		/// </summary>
		protected static Dictionary<char, int> urlEnabled = new Dictionary<char, int>
		{
			{ 'I', 36 },
			{ 'f', 84 },
			{ 'j', 84 },
			{ 'l', 36 },
			{ 't', 84 },
			{ '!', 36 },
			{ '(', 84 },
			{ ')', 84 },
			{ ',', 36 },
			{ '.', 36 },
			{ '/', 84 },
			{ ':', 36 },
			{ ';', 36 },
			{ '[', 84 },
			{ ']', 84 },
			{ '{', 84 },
			{ '|', 24 },
			{ '}', 84 },
			{ '·', 36 },
			{ 'r', 156 },
			{ 'J', 86 },
			{ '-', 168 },
			{ '\'', 48 },
			{ '’', 48 },
			{ '\\', 100 },
			{ '`', 72 },
			{ '\u2010', 168 },
			{ '\u2011', 168 }
		};

		/// <summary>
		/// Per-character text that EnableBookmark emits before each advance value.
		/// </summary>
		protected static Dictionary<char, string> categoryHeader = new Dictionary<char, string>
		{
			{ 'I', "ClI" },
			{ 'J', "CuJ" },
			{ 'f', "ClL CrR" },
			{ 'j', "ClL CrR" },
			{ 'l', "ClL" },
			{ 't', "ClL CrR" },
			{ '!', "ClL" },
			{ '(', "ClL CrR" },
			{ ')', "ClL CrR" },
			{ ',', "ClL" },
			{ '.', "ClL" },
			{ '/', "ClL CrR" },
			{ ':', "ClL" },
			{ ';', "ClL" },
			{ '[', "ClL CrR" },
			{ ']', "ClL CrR" },
			{ '{', "ClL CrR" },
			{ '|', "ClL" },
			{ '}', "ClL CrR" },
			{ '·', "ClL" },
			{ 'r', "ClL CrR" },
			{ '-', "CmL CmR" },
			{ '\'', "ClL" },
			{ '’', "ClL CrR" },
			{ '\\', "CtL CtR" },
			{ '`', "ClL CrR" },
			{ '‐', "CmL CmR" },
			{ '‑', "CmL CmR" }
		};

		internal virtual double FindStore => 0.0;

		/// <summary>
		/// Emits a header made from format patterns fetched through SymbolSerializer.PrintGroup,
		/// holding the scale constant and fontSize. Then, for each character, it emits its
		/// categoryHeader entry, the suffix and its advance, separated by the same fetched piece.
		/// </summary>
		internal string EnableBookmark(string text, double fontSize, string suffix)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, SymbolSerializer.PrintGroup(89439), FormResolver.parentUserData);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, SymbolSerializer.PrintGroup(89514), fontSize);
			for (int i = 0; i < text.Length; i++)
			{
				stringBuilder.Append(FormResolver.categoryHeader[text[i]] + SymbolSerializer.PrintGroup(24777));
				stringBuilder.Append(suffix + SymbolSerializer.PrintGroup(24777));
				stringBuilder.AppendFormat(CultureInfo.InvariantCulture, SymbolSerializer.PrintGroup(89553), FormResolver.urlEnabled[text[i]]);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Gets the width by summing the advance of each character and then scaling the sum once.
		/// An empty string gives 0.
		/// </summary>
		internal double ToggleView(string text, double fontSize)
		{
			double num = 0.0;
			for (int i = 0; i < text.Length; i++)
			{
				num += FormResolver.urlEnabled[text[i]];
			}
			// For "Il" the sum is 36 + 36 = 72, and at font size 10 the result is 72 × 10 ×
			// 0.000488 = 0.35136.
			return num * fontSize * FormResolver.parentUserData;
		}
	}
}
