/*
 * Writes a short PDF content stream into the given stream and then rewinds it. It sets a black
 * fill, writes a CMYK stroking color space, and sets a matrix centered on rectArea, rotated 45
 * degrees and shrunk when the area is small. It then emits one text object that writes a stored
 * operator snippet for each character of a fixed string, moving by a per-character offset after
 * each one. The stream must be writable and seekable, because Position is reset to 0 at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Provides functions to convert PDF page to raster image.
	/// </summary>
	public partial class PdfPageRenderer
	{
		internal static void BuildActivity(Stream stream, PdfStandardRectangle rectArea)
		{
			string lines = "/DeviceCMYK CS";
			Dictionary<char, string> pdfDigits = new Dictionary<char, string>();

			pdfDigits['0'] = "9 0 0 17 3 0 d1\n3 1.5 29 15.0625 re\n";
			pdfDigits['1'] = "9 0 0 17 1.5 0 d1\n3 1.5 1.5 15.0625 re\n";
			pdfDigits['2'] = "9 0 0 17 4 0 d1\n3 1.5 28 1.5 3 1.5 22 1.5 3 1.5 1.5 15.8125 re\n";
			pdfDigits['3'] = "9 0 0 17 3 0 d1\n3 1.5 -0.5 1.5 3 1.5 11 1.5 3 1.5 22 1.5 3 1.5 1.5 24.5 re\n";
			pdfDigits['4'] = "9 0 0 17 3 0 d1\n3 1.5 28 1.5 3 1.5 17 1.5 3 1.5 -0.5 1.5 3 1.5 11 1.5 3 1.5 1.5 16.21875 re\n";
			pdfDigits['5'] = "9 0 0 17 2 0 d1\n3 1.5 -1.5 1.5 3 1.5 -0.5 1.5 3 1.5 11 1.5 3 1.5 22 1.5 3 1.5 17 1.5 3 1.5 28 1.5 3 1.5 1.5 17.421874 re\n";
			pdfDigits['6'] = "9 0 0 17 6 0 d1\n3 1.5 -1.5 1.5 3 1.5 -0.5 1.5 3 1.5 11 1.5 3 1.5 17 1.5 3 1.5 28 1.5 3 1.5 1.5 15.46875 re\n";
			pdfDigits['7'] = "9 0 0 17 4 0 d1\n3 1.5 28 1.5 3 1.5 22 1.5 3 1.5 1.5 16.125 re\n";
			pdfDigits['8'] = "9 0 0 17 4 0 d1\n3 1.5 22 1.5 3 1.5 -0.5 1.5 3 1.5 28 1.5 3 1.5 -1.5 1.5 3 1.5 11 1.5 3 1.5 1.5 15.937504 re\n";
			pdfDigits['9'] = "9 0 0 17 5 0 d1\n3 1.5 1.5 1.5 3 1.5 28 1.5 3 1.5 23 1.5 3 1.5 22 1.5 3 1.5 -0.5 1.5 3 1.5 -1.5 1.5 3 1.5 11 1.5 3 1.5 1.5 15.593752 re\n";
			pdfDigits['.'] = "9 0 0 17 9 0 d1\n3 1.5 1.5 1.5 3 1.5 1.5 5.812504 re\n";


			Dictionary<char, double> pdfDigitXOffsets = new Dictionary<char, double>();
			pdfDigitXOffsets['0'] = 14.0625;
			pdfDigitXOffsets['1'] = 3.125;
			pdfDigitXOffsets['2'] = 13.8125;
			pdfDigitXOffsets['3'] = 11.515626;
			pdfDigitXOffsets['4'] = 14.71875;
			pdfDigitXOffsets['5'] = 12.421874;
			pdfDigitXOffsets['6'] = 13.46875;
			pdfDigitXOffsets['7'] = 14.125;
			pdfDigitXOffsets['8'] = 13.937504;
			pdfDigitXOffsets['9'] = 13.593752;
			pdfDigitXOffsets['.'] = 3.812504;


			WriteText(stream, "0 g\n");
			WriteText(stream, "1 0 0 1 0 0 cm\n");

			// The translation puts the origin at the center of rectArea; for LLX 0, URX 612, LLY
			// 0, URY 792 it is (306, 396).
			PdfMatrix mtx = new PdfMatrix(1, 0, 0, 1,
				rectArea.LLX + Math.Abs(rectArea.URX - rectArea.LLX) / 2,
				rectArea.LLY + Math.Abs(rectArea.URY - rectArea.LLY) / 2);

			mtx.Rotate(45);

			// Areas narrower or shorter than the threshold (about 428.57) are scaled by the
			// smaller of the two ratios. For example, width 300 and height 500 give 0.7 and about
			// 1.17, so 0.7 is used; larger areas keep scale 1.
			if (rectArea.Width < 600.0 - 171.4285714 || rectArea.Height < 600.0 - 171.4285714)
			{
				double xScale = rectArea.Width / (600.0 - 171.4285714);
				double yScale = rectArea.Height / (600.0 - 171.4285714);
				mtx.Scale(Math.Min(xScale, yScale), Math.Min(xScale, yScale));

			}
			mtx.Translate(-300, 0);
			// Written with the invariant culture so that decimals always use a period.
			WriteText(stream, String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} cm\n", mtx.M11, mtx.M12, mtx.M21, mtx.M22, mtx.TX, mtx.TY));
			WriteText(stream, lines);
			WriteText(stream, "BT\n");
			// For each character, its snippet is written and then a TD move of its offset plus
			// 1.5; for '1' that is 3.125 + 1.5, written as "4.6250 0 TD".
			for (int i = 0; i < "437.5".Length; i++)
			{
				string item = pdfDigits["437.5"[i]];
				WriteText(stream, item);
				WriteText(stream, String.Format(CultureInfo.InvariantCulture, "{0:F4} 0 TD\n", pdfDigitXOffsets["437.5"[i]] + 1.5));
			}
			WriteText(stream, "ET\n");

			// Rewound so the caller can read the content from the start.
			stream.Position = 0;
		}

		/// <summary>
		/// Writes text.Length bytes of the UTF-8 encoding; for the ASCII text passed here, that is
		/// the whole encoding.
		/// </summary>
		static void WriteText(Stream stream, string text)
		{
			stream.Write(System.Text.Encoding.UTF8.GetBytes(text), 0, text.Length);
		}
	}
}
