using System;
using System.Text;

using MivaFen.Uwp;

namespace MivaFen.Graphics.Text
{
	/// <summary>
	/// Contains methods for measuring text.
	/// </summary>
	public class PdfTextEngine
	{
		internal PdfTextEngine()
		{ }

		/// <summary>
		/// Measures the size of the specified string when drawn with the specified font.
		/// </summary>
		/// <param name="s">The text to be drawn.</param>
		/// <param name="font">Font that defines the text format.</param>
		/// <returns>Size.</returns>
		public static PdfSize MeasureString(string s, PdfFont font)
		{
			TextRunLayout drawableString = TextRunLayout.Create(s, font, PdfTextDirection.LeftToRight);
			// Width comes from a left-to-right layout that keeps ignorable characters (ignoreChar
			// false). Height is one line's height and does not depend on the text.
			return new PdfSize() { Width = drawableString.GetWidth(null, false), Height = font.RebuildAssembly };
		}

		/// <summary>
		/// Splits the specified text into a collection of PDF text lines based on specified restrictions.
		/// </summary>
		/// <param name="s">The text to be divided into lines.</param>
		/// <param name="font">Font that defines the text format.</param>
		/// <param name="width">Maximum allowed line width.</param>
		/// <returns>Text lines.</returns>
		public static PdfTextLineCollection WrapString(string s, PdfFont font, double width)
		{
			return WrapString(s, font, width, false);
		}

		/// <summary>
		/// Splits the specified text into a collection of PDF text lines based on specified restrictions.
		/// </summary>
		/// <param name="s">The text to be divided into lines.</param>
		/// <param name="font">Font that defines the text format.</param>
		/// <param name="width">Maximum line width allowed.</param>
		/// <param name="forceLongWordsWrap">Force a long words wrap, etc. 'HelloWorld' to 'Hello %newline% World'.</param>
		/// <returns>Text lines.</returns>
		public static PdfTextLineCollection WrapString(string s, PdfFont font, double width, bool forceLongWordsWrap)
		{
			PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
			layoutOptions.Width = width;
			layoutOptions.ForceLongWordsWrap = forceLongWordsWrap;

			return WrapString(s, font, layoutOptions);
		}

		/// <summary>
		/// Splits the specified text into a collection of PDF text lines based on specified restrictions.
		/// </summary>
		/// <param name="s">The text to be divided into lines.</param>
		/// <param name="font">Font that defines the text format.</param>
		/// <param name="stringLayoutOptions">Sting layout options.</param>
		/// <returns>Text lines.</returns>
		public static PdfTextLineCollection WrapString(string s, PdfFont font, PdfStringLayoutOptions stringLayoutOptions)
		{
			if (stringLayoutOptions == null)
			{
				throw new ArgumentNullException("stringLayoutOptions cannot be null.");
			}

			// Create throws when the font is null, and Wrap is done in the direction set in the
			// options.
			return TextRunLayout.Create(s, font, stringLayoutOptions.TextDirection).Wrap(stringLayoutOptions);
		}

		/// <summary>
		/// Gets the height of the specified text as it will appear when assigned the specified width.
		/// </summary>
		/// <param name="s">The text whose height will be returned.</param>
		/// <param name="font">Font that defines the text format.</param>
		/// <param name="width">Maximum allowed text line width.</param>
		/// <returns>Text height.</returns>
		public static double GetStringHeight(string s, PdfFont font, double width)
		{
			return GetStringHeight(s, font, width, false);
		}

		/// <summary>
		/// Gets the height of the specified text as it will appear when assigned the specified width.
		/// </summary>
		/// <param name="s">The text whose height will be returned.</param>
		/// <param name="font">Font that defines the text format.</param>
		/// <param name="width">Maximum line width allowed.</param>
		/// <param name="forceLongWordsWrap">Force a long words wrap, etc. 'HelloWorld' to 'Hello %newline% World'.</param>
		/// <returns>Text height.</returns>
		public static double GetStringHeight(string s, PdfFont font, double width, bool forceLongWordsWrap)
		{
			PdfStringLayoutOptions layoutOptionsO = new PdfStringLayoutOptions();
			layoutOptionsO.Width = width;
			layoutOptionsO.ForceLongWordsWrap = forceLongWordsWrap;

			return GetStringHeight(s, font, layoutOptionsO);
		}

		/// <summary>
		/// Gets the height of the specified text as it will appear when assigned the specified width.
		/// </summary>
		/// <param name="s">The text whose height will be returned.</param>
		/// <param name="font">Font that defines the text format.</param>
		/// <param name="slo">String layout options.</param>
		/// <returns>Text height.</returns>
		public static double GetStringHeight(string s, PdfFont font, PdfStringLayoutOptions slo)
		{
			if (slo == null)
			{
				throw new ArgumentNullException("slo cannot be null.");
			}

			// Only width and ForceLongWordsWrap go on to the wrap, so text direction and the other
			// options in slo do not change the line count here.
			PdfTextLineCollection lines = WrapString(s, font, slo.Width, slo.ForceLongWordsWrap);

			// Height is every line's height plus the spacing between lines, so n lines get n-1
			// gaps. For example, 3 lines at 12 with spacing 2 give 3*12 + 2*2 = 40. An empty
			// collection would give a negative spacing term.
			return lines.Count * font.RebuildAssembly + (lines.Count - 1) * slo.LineSpacingAdjustment;
		}

		/// <summary>
		/// Gets the string that can appear inside the specified size box if the string can't be accommodated - a visible part of the string is returned.
		/// </summary>
		/// <param name="s">The text to be examined.</param>
		/// <param name="font">Font that defines the text format.</param>
		/// <param name="width">Maximum box width.</param>
		/// <param name="height">Maximum box height.</param>
		/// <returns>String to be rendered in a box.</returns>
		public static string GetStringInBox(string s, PdfFont font, double width, double height)
		{
			return GetStringInBox(s, font, width, height, false);
		}

		/// <summary>
		/// Gets the string that can appear inside the specified size box if the string can't be accommodated - a visible part of the string is returned.
		/// </summary>
		/// <param name="s">The text to be examined.</param>
		/// <param name="font">Font that defines the text format.</param>
		/// <param name="width">Maximum box width.</param>
		/// <param name="height">Maximum box height.</param>
		/// <param name="forceLongWordsWrap">Force a long words wrap, etc. 'HelloWorld' to 'Hello %newline% World'.</param>
		/// <returns>String to be rendered in a box.</returns>
		public static string GetStringInBox(string s, PdfFont font, double width, double height, bool forceLongWordsWrap)
		{
			PdfStringLayoutOptions layoutOptionsO = new PdfStringLayoutOptions();
			layoutOptionsO.Width = width;
			layoutOptionsO.Height = height;
			layoutOptionsO.ForceLongWordsWrap = forceLongWordsWrap;

			return GetStringInBox(s, font, layoutOptionsO);
		}

		/// <summary>
		/// Gets the string that can appear inside the specified size box if the string can't be accommodated - a visible part of the string is returned.
		/// </summary>
		/// <param name="s">The text to be examined.</param>
		/// <param name="font">Font that defines the text format.</param>
		/// <param name="slo">String layout options, including the box width and height.</param>
		/// <returns>String to be rendered in a box.</returns>
		public static string GetStringInBox(string s, PdfFont font, PdfStringLayoutOptions slo)
		{
			// slo is not checked for null here, unlike the other overloads, so a null value fails
			// on this line.
			PdfTextLineCollection lines = TextRunLayout.Create(s, font, slo.TextDirection).Wrap(slo);

			int lineCount = 0;

			// Is the whole text visible?
			if(lines.Count * font.RebuildAssembly + (lines.Count - 1) * slo.LineSpacingAdjustment <= slo.Height)
			{
				// Yes, add all text lines.
				lineCount = lines.Count;
			}
			else
			{
				// No, add only those fitted in the height area.
				lineCount = Math.Min((int)((slo.Height + slo.LineSpacingAdjustment) / (font.RebuildAssembly + slo.LineSpacingAdjustment)), lines.Count);
			}

			StringBuilder returnString = new StringBuilder();

			// Lines are joined with nothing between them, so the text of each line has to carry
			// its own spaces or newline items.
			for (int i = 0; i < lineCount; i++)
			{
				returnString.Append(lines[i].Text);
			}

			return returnString.ToString();
		}
	}
}
