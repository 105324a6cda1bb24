using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Character widths and names live in static dictionaries shared by every instance; both must
	/// hold an entry for each character in the text, or a KeyNotFoundException is thrown.
	/// </summary>
	class Emulator
	{
		/// <summary>
		/// Widths are scaled by this factor times the font size; for example, a width of 1000 at
		/// size 10 gives 1000 * 10 * 0.000488 = 4.88 points.
		/// </summary>
		internal const double Point = 0.000488;

		protected static Dictionary<char, int> _widths;
		protected static Dictionary<char, string> _names;

		internal virtual double DefaultWidth
		{
			get
			{
				return 0.0;
			}
		}

		/// <summary>
		/// Emit PDF operators for a string.
		/// </summary>
		/// <param name="text">Text to emit.</param>
		/// <param name="characterSpacing">Character spacing value to set.</param>
		/// <param name="pdfFontResourceName">PDF font resource name.</param>
		/// <returns>PDF operators emitted for the string.</returns>
		internal string EmitText(string text, double characterSpacing, string pdfFontResourceName)
		{
			StringBuilder retVal = new StringBuilder();
			// InvariantCulture keeps a decimal point in the numbers written to the output
			// regardless of the current culture.
			retVal.AppendFormat(CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(89912), Emulator.Point);
			retVal.AppendFormat(CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(89987), characterSpacing);

			// Each character produces its own name, font resource and width entry, so the output
			// grows with the length of the text.
			for (int charIndex = 0; charIndex < text.Length; charIndex++)
			{
				retVal.Append(_names[text[charIndex]] + AssemblyDesigner.ViewDomain(24582));
				retVal.Append(pdfFontResourceName + AssemblyDesigner.ViewDomain(24582));
				retVal.AppendFormat(CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(90026), _widths[text[charIndex]]);
			}
			return retVal.ToString();
		}

		/// <summary>
		/// Calculate length of a string in points for specified font size.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="fontSize">Font size.</param>
		/// <returns>Length of the text in points.</returns>
		internal double CalculateLength(string text, double fontSize)
		{
			double retVal = 0;

			for (int charIndex = 0; charIndex < text.Length; charIndex++)
			{
				retVal += _widths[text[charIndex]];
			}

			// The per-character widths are summed first and scaled only once at the end.
			return retVal * fontSize * Emulator.Point;
		}
	}
}
