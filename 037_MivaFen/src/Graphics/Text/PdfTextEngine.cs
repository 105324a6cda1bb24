/*
 * Static helpers that measure, wrap and fit strings by building an UnsafeTextData for the text and
 * font and asking it for a width or a line layout. The convenience overloads fill a
 * PdfStringLayoutOptions and hand off to the options overload, so the wrapping rules live in one
 * place. Height comes from line count, font size and LineSpacingAdjustment, with spacing between
 * lines but none after the last line.
 */
using System;
using System.Text;
using System.IO;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Text
{
	public class PdfTextEngine
	{
		internal PdfTextEngine()
		{
		}

		public static PdfSize MeasureString(string s, PdfFont font)
		{
			// Measured left to right with trimmed set to false, so trailing spaces count. The
			// height is just the font size, as for a single line.
			UnsafeTextData unsafeString = UnsafeTextData.Create(s, font, PdfTextDirection.LeftToRight);
			
            PdfSize size = new PdfSize();
            size.Width = unsafeString.MeasureWidth(null, false);
			size.Height = font.Size;

			return size;
		}

		public static PdfTextLineCollection WrapString(string s, PdfFont font, double width)
		{
			return WrapString(s, font, width, false);
		}

		public static PdfTextLineCollection WrapString(string s, PdfFont font, double width, bool forceLongWordsWrap)
		{
			PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
			stringLayoutOptions.Width = width;
			stringLayoutOptions.ForceLongWordsWrap = forceLongWordsWrap;

			return WrapString(s, font, stringLayoutOptions);
		}

		public static PdfTextLineCollection WrapString(string s, PdfFont font, PdfStringLayoutOptions stringLayoutOptions)
		{
			if (stringLayoutOptions == null)
			{
				throw new ArgumentNullException("stringLayoutOptions");
			}

			// The text direction comes from the options, so right-to-left layout is selected here.
			UnsafeTextData unsafeString = UnsafeTextData.Create(s, font, stringLayoutOptions.TextDirection);
			return unsafeString.LayoutLines(stringLayoutOptions);
		}

		public static double GetStringHeight(string s, PdfFont font, double width)
		{
			return GetStringHeight(s, font, width, false);
		}

		public static double GetStringHeight(string s, PdfFont font, double width, bool forceLongWordsWrap)
		{
            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
			stringLayoutOptions.Width = width;
			stringLayoutOptions.ForceLongWordsWrap = forceLongWordsWrap;

			return GetStringHeight(s, font, stringLayoutOptions);
		}

		public static double GetStringHeight(string s, PdfFont font, PdfStringLayoutOptions slo)
		{
			if (slo == null)
			{
				throw new ArgumentNullException("slo");
			}

			// Only Width and ForceLongWordsWrap from slo reach the wrap; other options such as
			// TextDirection take their defaults there. LineSpacingAdjustment is applied
			// afterwards, so 3 lines at size 10 with spacing 2 give 30 + 4 = 34.
			PdfTextLineCollection tlc = WrapString(s, font, slo.Width, slo.ForceLongWordsWrap);

			return (tlc.Count * font.Size) + ((tlc.Count - 1) * slo.LineSpacingAdjustment);
		}

		public static string GetStringInBox(string s, PdfFont font, double width, double height)
		{
			return GetStringInBox(s, font, width, height, false);
		}

		public static string GetStringInBox(string s, PdfFont font, double width, double height, bool forceLongWordsWrap)
		{
			PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
			stringLayoutOptions.Width = width;
			stringLayoutOptions.Height = height;
			stringLayoutOptions.ForceLongWordsWrap = forceLongWordsWrap;

			return GetStringInBox(s, font, stringLayoutOptions);
		}

		public static string GetStringInBox(string s, PdfFont font, PdfStringLayoutOptions slo)
		{
			UnsafeTextData unsafeString = UnsafeTextData.Create(s, font, slo.TextDirection);
			PdfTextLineCollection tlc = unsafeString.LayoutLines(slo);

			int maxLinesCount = 0;

			// This uses the same height formula as GetStringHeight; when the whole layout fits,
			// every line is kept.
			if (((tlc.Count * font.Size) + ((tlc.Count - 1) * slo.LineSpacingAdjustment)) <= slo.Height)
			{
				maxLinesCount = tlc.Count;
			}
			else
			{
				// Each line is counted as font size plus spacing, with no spacing after the last line.
				// Example: height 25, size 10, spacing 2 gives 27 / 12, truncated to 2 lines.
				maxLinesCount = Math.Min((int)((slo.Height + slo.LineSpacingAdjustment) / (font.Size + slo.LineSpacingAdjustment)), tlc.Count);
			}

			var builder = new StringBuilder();

			// Lines are joined with nothing between them, so the result is the fitting lines' text
			// back to back.
			for (int num = 0; num < maxLinesCount; num++)
			{
				builder.Append(tlc[num].Text);
			}
			return builder.ToString();
		}
	}
}
