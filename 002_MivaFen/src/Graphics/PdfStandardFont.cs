/*
 * Wraps one of the standard PDF fonts, or a CJK face handed to PdfCjkStandardFont, and keeps its
 * face, font dictionary, encoding and metrics in step. The integer value of fontFace is the index
 * into the StandardFontMetrics tables, and values of 100 or more route every member to the inner
 * CJK font. Every face change goes through CreateCosFont, which rebuilds the dictionary, picks the
 * encoding and refreshes the metrics. The Bold and Italic setters only choose the sibling face and
 * assign FontFace. For standard faces, width, cap height and text bytes come from the tables and
 * from WinAnsi encoding.
 */
using System;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a font based on one of the 14 standard PDF fonts. These fonts do not need to be embedded.
	/// Standard fonts could have Latin characters encoding as well as Symbol and ZapfDingbats encoding.
	/// </summary>
	public class PdfStandardFont : PdfFont
	{
		/// <summary>
		/// Non-null only while the face value is 100 or more; every width, metric and encoding
		/// member branches on it.
		/// </summary>
		private PdfCjkStandardFont innerFont;
		/// <summary>
		/// Used as an integer index into the StandardFontMetrics arrays, and as the threshold for
		/// the CJK path.
		/// </summary>
		private PdfStandardFontFace fontFace;

		/// <summary>
		/// Keeps the given dictionary as is instead of building one; a BaseFont outside the
		/// fourteen names leaves fontFace at the enum's default value.
		/// </summary>
		internal PdfStandardFont(PdfCosDictionary fontDictionary)
		{
			FontDictionary = fontDictionary;

			string baseFont = fontDictionary.GetKeyValueAsString("/BaseFont", null);

			if (baseFont == "/Helvetica")
			{
				fontFace = PdfStandardFontFace.Helvetica;
			}
			else if (baseFont == "/Helvetica-Bold")
			{
				fontFace = PdfStandardFontFace.HelveticaBold;
			}
			else if (baseFont == "/Helvetica-Oblique")
			{
				fontFace = PdfStandardFontFace.HelveticaItalic;
			}
			else if (baseFont == "/Helvetica-BoldOblique")
			{
				fontFace = PdfStandardFontFace.HelveticaBoldItalic;
			}
			else if (baseFont == "/Times-Roman")
			{
				fontFace = PdfStandardFontFace.TimesRoman;
			}
			else if (baseFont == "/Times-Bold")
			{
				fontFace = PdfStandardFontFace.TimesRomanBold;
			}
			else if (baseFont == "/Times-Italic")
			{
				fontFace = PdfStandardFontFace.TimesRomanItalic;
			}
			else if (baseFont == "/Times-BoldItalic")
			{
				fontFace = PdfStandardFontFace.TimesRomanBoldItalic;
			}
			else if (baseFont == "/Courier")
			{
				fontFace = PdfStandardFontFace.Courier;
			}
			else if (baseFont == "/Courier-Bold")
			{
				fontFace = PdfStandardFontFace.CourierBold;
			}
			else if (baseFont == "/Courier-Oblique")
			{
				fontFace = PdfStandardFontFace.CourierItalic;
			}
			else if (baseFont == "/Courier-BoldOblique")
			{
				fontFace = PdfStandardFontFace.CourierBoldItalic;
			}
			else if (baseFont == "/Symbol")
			{
				fontFace = PdfStandardFontFace.Symbol;
			}
			else if (baseFont == "/ZapfDingbats")
			{
				fontFace = PdfStandardFontFace.ZapfDingbats;
			}

			// innerFont is still null here, so the metrics come from the standard tables for the
			// chosen face.
			InitializeMetrics();
		}

		/// <summary>
		/// Creates new standard font with default settings.
		/// The default font is Helvetica 10.
		/// </summary>
		public PdfStandardFont()
			: this(PdfStandardFontFace.Helvetica, 10)
		{
		}

		/// <summary>
		/// Creates new standard font with specified face and size.
		/// </summary>
		/// <param name="fontFace">Standard font face.</param>
		/// <param name="size">Font size.</param>
		public PdfStandardFont(PdfStandardFontFace fontFace, double size)
		{
			// Size is set before CreateCosFont because the CJK path passes it to
			// PdfCjkStandardFont.
			Size = size;
			this.fontFace = fontFace;
			Underline = false;
			Strikethrough = false;
			FontDictionary = CreateCosFont();
		}

		/// <summary>
		/// Creates new standard font based on other font.
		/// </summary>
		/// <param name="font">Other font.</param>
		public PdfStandardFont(PdfStandardFont font)
		{
			Size = font.Size;
			fontFace = font.FontFace;
			// fontFace is copied first, so these setters find the face already matching the other
			// font's flags and do not switch it; CreateCosFont then builds a dictionary of this
			// instance's own.
			Italic = font.Italic;
			Bold = font.Bold;
			Underline = font.Underline;
			Strikethrough = font.Strikethrough;
			FontDictionary = CreateCosFont();
		}

		/// <summary>
		/// Gets or sets the face.
		/// </summary>
		public PdfStandardFontFace FontFace
		{
			get
			{
				return fontFace;
			}
			set
			{
				// The dictionary, encoding and metrics are rebuilt only when the face actually
				// changes.
				if (fontFace != value)
				{
					fontFace = value;
					FontDictionary = CreateCosFont();
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating text is bold.
		/// </summary>
		public override bool Bold
		{
			get
			{
				// A face reports bold unless it is one of the listed regular or italic faces,
				// Symbol or ZapfDingbats.
				bool isBold = true;
				switch (fontFace)
				{
					case PdfStandardFontFace.Helvetica:
					case PdfStandardFontFace.HelveticaItalic:
					case PdfStandardFontFace.TimesRoman:
					case PdfStandardFontFace.TimesRomanItalic:
					case PdfStandardFontFace.Courier:
					case PdfStandardFontFace.CourierItalic:
					case PdfStandardFontFace.Symbol:
					case PdfStandardFontFace.ZapfDingbats:
						isBold = false;
						break;
				}
				return isBold;
			}
			set
			{
				base.Bold = value;

				// The setter keeps the italic state and swaps only the weight, for example
				// HelveticaItalic with true becomes HelveticaBoldItalic, and HelveticaBold with
				// false becomes Helvetica.
				var newFace = fontFace;
				switch (fontFace)
				{
					case PdfStandardFontFace.Helvetica:
						if (value)
						{
							newFace = PdfStandardFontFace.HelveticaBold;
						}
						break;
					case PdfStandardFontFace.HelveticaBold:
						if (!value)
						{
							newFace = PdfStandardFontFace.Helvetica;
						}
						break;
					case PdfStandardFontFace.HelveticaItalic:
						if (value)
						{
							newFace = PdfStandardFontFace.HelveticaBoldItalic;
						}
						break;
					case PdfStandardFontFace.HelveticaBoldItalic:
						if (!value)
						{
							newFace = PdfStandardFontFace.HelveticaItalic;
						}
						break;

					case PdfStandardFontFace.Courier:
						if (value)
						{
							newFace = PdfStandardFontFace.CourierBold;
						}
						break;
					case PdfStandardFontFace.CourierBold:
						if (!value)
						{
							newFace = PdfStandardFontFace.Courier;
						}
						break;
					case PdfStandardFontFace.CourierItalic:
						if (value)
						{
							newFace = PdfStandardFontFace.CourierBoldItalic;
						}
						break;
					case PdfStandardFontFace.CourierBoldItalic:
						if (!value)
						{
							newFace = PdfStandardFontFace.CourierItalic;
						}
						break;

					case PdfStandardFontFace.TimesRoman:
						if (value)
						{
							newFace = PdfStandardFontFace.TimesRomanBold;
						}
						break;
					case PdfStandardFontFace.TimesRomanBold:
						if (!value)
						{
							newFace = PdfStandardFontFace.TimesRoman;
						}
						break;
					case PdfStandardFontFace.TimesRomanItalic:
						if (value)
						{
							newFace = PdfStandardFontFace.TimesRomanBoldItalic;
						}
						break;
					case PdfStandardFontFace.TimesRomanBoldItalic:
						if (!value)
						{
							newFace = PdfStandardFontFace.TimesRomanItalic;
						}
						break;
					case PdfStandardFontFace.Symbol:
					case PdfStandardFontFace.ZapfDingbats:
						newFace = fontFace;
						break;
				}

				// Assigning through FontFace rather than the field makes CreateCosFont run again.
				if (newFace != fontFace)
				{
					FontFace = newFace;
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating text is italic.
		/// </summary>
		public override bool Italic
		{
			get
			{
				// A face reports italic unless it is one of the listed upright faces, Symbol or
				// ZapfDingbats.
				bool isItalic = true;
				switch (fontFace)
				{
					case PdfStandardFontFace.Helvetica:
					case PdfStandardFontFace.HelveticaBold:
					case PdfStandardFontFace.TimesRoman:
					case PdfStandardFontFace.TimesRomanBold:
					case PdfStandardFontFace.Courier:
					case PdfStandardFontFace.CourierBold:
					case PdfStandardFontFace.Symbol:
					case PdfStandardFontFace.ZapfDingbats:
						isItalic = false;
						break;
				}
				return isItalic;
			}
			set
			{
				base.Italic = value;

				var newFace = fontFace;
				// The setter keeps the weight and swaps only the slant, for example CourierBold
				// with true becomes CourierBoldItalic.
				switch (fontFace)
				{
					case PdfStandardFontFace.Helvetica:
						if (value)
						{
							newFace = PdfStandardFontFace.HelveticaItalic;
						}
						break;
					case PdfStandardFontFace.HelveticaBold:
						if (value)
						{
							newFace = PdfStandardFontFace.HelveticaBoldItalic;
						}
						break;
					case PdfStandardFontFace.HelveticaItalic:
						if (!value)
						{
							newFace = PdfStandardFontFace.Helvetica;
						}
						break;
					case PdfStandardFontFace.HelveticaBoldItalic:
						if (!value)
						{
							newFace = PdfStandardFontFace.HelveticaBold;
						}
						break;

					case PdfStandardFontFace.Courier:
						if (value)
						{
							newFace = PdfStandardFontFace.CourierItalic;
						}
						break;
					case PdfStandardFontFace.CourierBold:
						if (value)
						{
							newFace = PdfStandardFontFace.CourierBoldItalic;
						}
						break;
					case PdfStandardFontFace.CourierItalic:
						if (!value)
						{
							newFace = PdfStandardFontFace.Courier;
						}
						break;
					case PdfStandardFontFace.CourierBoldItalic:
						if (!value)
						{
							newFace = PdfStandardFontFace.CourierBold;
						}
						break;

					case PdfStandardFontFace.TimesRoman:
						if (value)
						{
							newFace = PdfStandardFontFace.TimesRomanItalic;
						}
						break;
					case PdfStandardFontFace.TimesRomanBold:
						if (value)
						{
							newFace = PdfStandardFontFace.TimesRomanBoldItalic;
						}
						break;
					case PdfStandardFontFace.TimesRomanItalic:
						if (!value)
						{
							newFace = PdfStandardFontFace.TimesRoman;
						}
						break;
					case PdfStandardFontFace.TimesRomanBoldItalic:
						if (!value)
						{
							newFace = PdfStandardFontFace.TimesRomanBold;
						}
						break;
					case PdfStandardFontFace.Symbol:
					case PdfStandardFontFace.ZapfDingbats:
						newFace = fontFace;
						break;
				}

				if (newFace != fontFace)
				{
					FontFace = newFace;
				}
			}
		}

		/// <summary>
		/// Standard faces look the width up by the character's single WinAnsi byte, for example 'A'
		/// encodes to 65, so the result is Widths[face][65] in thousandths of an em.
		/// </summary>
		internal override double GetCharWidth(char character)
		{
			if (innerFont == null)
			{
				byte[] encodedBytes = WinAnsiEncoding.Instance.GetBytes(character.ToString());
				return StandardFontMetrics.Widths[(int)fontFace][encodedBytes[0]];
			}
			return innerFont.GetCharWidthInternal(character);
		}

		internal override double CapHeight
		{
			get
			{
				if (innerFont == null)
				{
					// The table value is in thousandths of an em, so size 10 with a cap height of
					// 700 gives 7.
					return this.Size * StandardFontMetrics.CapHeight[(int)fontFace] / 1000;
				}
				return innerFont.CapHeight;
			}
		}

		internal override double LineHeight
		{
			get
			{
				if (innerFont == null)
				{
					// For standard faces the line height is simply the font size, with no added
					// leading.
					return Size;
				}
				return innerFont.LineHeight;
			}
		}

		internal override bool IsSimpleFont
		{
			get
			{
				if (innerFont == null)
				{
					return true;
				}
				else
				{
					return innerFont.IsSimpleFont;
				}
			}
		}

		private PdfCosDictionaryContainer CreateCosFont()
		{
			PdfCosDictionaryContainer fontDictionary = null;
			int faceIndex = (int)fontFace;
			// Values below 100 produce a Type1 dictionary that names the face; larger values
			// delegate to the CJK font.
			if (faceIndex < 100)
			{
				innerFont = null;
				fontDictionary = new PdfCosDictionaryContainer();
				fontDictionary[PdfNames.Type] = PdfNames.Font;
				fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
				// Faces 12 to 99 get no /Encoding entry, so the font's built-in encoding applies.
				if (faceIndex < 12)
				{
					fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				}
				fontDictionary[PdfNames.BaseFont] = new PdfCosName(StandardFontMetrics.BaseFontNames[faceIndex]);
				// The encoding set here must match the encoding EncodeText uses for the same path.
				encoding = new WinAnsiEncoding();
			}
			else
			{
				// The CJK font is built from the current Size, which is why the constructors set
				// Size before building the dictionary.
				innerFont = new PdfCjkStandardFont(fontFace, Size);
				fontDictionary = innerFont.FontDictionary as PdfCosDictionaryContainer;
				encoding = new PdfUnicodeEncoding();
			}
			// This runs after innerFont is assigned, because InitializeMetrics chooses its source
			// from innerFont.
			InitializeMetrics();
			return fontDictionary;
		}

		private void InitializeMetrics()
		{
			if (innerFont == null)
			{
				int faceIndex = (int)fontFace;
				// Drops the first character, the leading slash of the table's name form.
				string name = StandardFontMetrics.BaseFontNames[faceIndex].Substring(1);
				double[] boundingBox = StandardFontMetrics.FontBBox[faceIndex];
				double ascent = StandardFontMetrics.Ascent[faceIndex];
				double descent = StandardFontMetrics.Descent[faceIndex];
				// Leading, stems and maximum width are not in the tables and are stored as 0.
				double leading = 0;
				double capHeight = StandardFontMetrics.CapHeight[faceIndex];
				double xHeight = StandardFontMetrics.XHeight[faceIndex];
				double stemV = 0;
				double stemH = 0;
				double averageWidth = StandardFontMetrics.AverageWidth[faceIndex];
				double maxWidth = 0;
				fontMetrics = new PdfFontMetrics(name, ascent, descent, leading, capHeight, xHeight,
					stemV, stemH, averageWidth, maxWidth, boundingBox);
			}
			else
			{
				// CJK faces take their metrics directly from the inner font.
				fontMetrics = innerFont.Metrics;
			}
		}

		internal override byte[] EncodeText(string text, bool option)
		{
			if (innerFont == null)
			{
				// The escaped text is wrapped in parentheses to form a PDF literal string, and the
				// whole string is then encoded as WinAnsi bytes.
				text = "(" + EscapeText(text) + ")";
				return WinAnsiEncoding.Instance.GetBytes(text);
			}

			// The option flag only matters to the CJK encoder; the standard path ignores it.
			return innerFont.EncodeText(text, option);
		}
	}
}
