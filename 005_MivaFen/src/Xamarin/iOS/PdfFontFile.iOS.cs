/*
 * Lays out and measures text from per-character glyph name and width tables. The tables are static
 * and shared by every instance and subclass. Both must contain each character before FormatGlyphs
 * or MeasureText runs, because a missing character makes the dictionary lookup throw
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class TemplateLayout
	{
		#region Constants

		/// <summary>
		/// Converts table widths to size units: widths 1000 + 1000 at size 10 give 2000 × 10 ×
		/// 0.000488 = 9.76.
		/// </summary>
		internal const double WidthScale = 0.000488;

		#endregion

		#region Variables

		protected static Dictionary<char, int> glyphWidths;
		protected static Dictionary<char, string> glyphNames;

        #endregion

        #region Constructors

        public TemplateLayout()
		{
		}

		#endregion

		#region Public Properties

		internal virtual double Adjustment
		{
			get
			{
				return 0;
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Writes a header with the scale and font size, then for each character its glyph name,
		/// the suffix and its table width, with every value formatted in the invariant culture.
		/// </summary>
		internal string FormatGlyphs(string text, double fontSize, string suffix)
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(89840), TemplateLayout.WidthScale);
			sb.AppendFormat(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(89915), fontSize);

			for (int i = 0; i < text.Length; i++)
			{
				sb.Append(TemplateLayout.glyphNames[text[i]] + SelectionResolver.NavigateProcess(25235));
				sb.Append(suffix + SelectionResolver.NavigateProcess(25235));

				sb.AppendFormat(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(89954), TemplateLayout.glyphWidths[text[i]]);
			}

			return sb.ToString();
		}

		internal double MeasureText(string text, double fontSize)
		{
			double totalWidth = 0;

			for (int i = 0; i < text.Length; i++)
			{
				totalWidth += TemplateLayout.glyphWidths[text[i]];
			}

			return totalWidth * fontSize * TemplateLayout.WidthScale;
		}

		#endregion
	}
}
