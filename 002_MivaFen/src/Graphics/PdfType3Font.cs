/*
 * Builds a font dictionary for a Type 3 font covering codes 0 to 255 with all widths zero. The
 * encoding names each code by two lowercase hex digits. The glyph collection stores drawing
 * streams in CharProcs under those same names. Widths, FirstChar, LastChar and FontMatrix are read
 * back from the dictionary on each access, and GetCharWidth combines them.
 */
namespace MivaFen.Graphics
{
	using System;
	using Core;
	using Core.Cos;
	public class PdfType3Font : PdfFont
	{
		public PdfType3Font() : this("Unknown")
		{ }
		public PdfType3Font(string name)
		{
			// A null name throws NullReferenceException from Trim; an empty or whitespace-only
			// name becomes "Unknown".
			if (string.IsNullOrEmpty(name.Trim()))
			{
				name = "Unknown";
			}
			FontDictionary = new PdfCosDictionaryContainer();
			FontDictionary[PdfNames.Name] = new PdfCosName("/" + name);
			FontDictionary[PdfNames.Type] = PdfNames.Font;
			FontDictionary[PdfNames.Subtype] = PdfNames.Type3;
			FontDictionary[PdfNames.FirstChar] = new PdfCosNumber(0);
			FontDictionary[PdfNames.LastChar] = new PdfCosNumber(byte.MaxValue);
			// There is one zero width for each of the 256 codes, indexed from FirstChar 0.
			FontDictionary[PdfNames.Widths] = new PdfCosArray(new double[256]);
			FontBBox = new PdfStandardRectangle(0, 0, 0, 0);
			// The identity matrix is stored until a caller sets another one.
			FontMatrix = new PdfMatrix(1, 0, 0, 1, 0, 0);
			FontDictionary[PdfNames.Encoding] = CreateEncoding();
			FontDictionary[PdfNames.CharProcs] = new PdfCosDictionaryContainer();
			// The collection must be created after CharProcs exists, because its constructor reads
			// that entry.
			glyphs = new PdfType3GlyphCollection(this);
		}
		PdfType3GlyphCollection glyphs;
		public PdfType3GlyphCollection Glyphs
		{
			get { return glyphs; }
		}
		public byte FirstChar
		{
			// Both bounds fall back to the full 0-255 range when the key is missing.
			get { return (byte)FontDictionary.GetKeyValueAsInteger(PdfNames.FirstChar, 0); }
			set { FontDictionary[PdfNames.FirstChar] = new PdfCosNumber(value); }
		}
		public byte LastChar
		{
			get { return (byte)FontDictionary.GetKeyValueAsInteger(PdfNames.LastChar, byte.MaxValue); }
			set { FontDictionary[PdfNames.LastChar] = new PdfCosNumber(value); }
		}
		public double[] Widths
		{
			get
			{
				// The result is null if the entry is missing or is not an array.
				double[] result = null;
				var widths = FontDictionary[PdfNames.Widths] as PdfCosArray;
				if (widths != null)
				{
					result = widths.ToDoubleArray();
				}
				return result;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Widths");
				}
				FontDictionary[PdfNames.Widths] = new PdfCosArray(value);
			}
		}
		public PdfStandardRectangle FontBBox
		{
			get
			{
				PdfStandardRectangle result = null;
				var fontBBox = FontDictionary[PdfNames.FontBBox] as PdfCosArray;
				if (fontBBox != null)
				{
					// Fewer than four entries yields null rather than a partial rectangle.
					if (fontBBox.Length >= 4)
					{
						result = new PdfStandardRectangle(fontBBox);
					}
				}
				return result;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("FontBBox");
				}
				FontDictionary[PdfNames.FontBBox] = value.Array;
			}
		}
		public PdfMatrix FontMatrix
		{
			get
			{
				PdfMatrix result = null;
				var fontMatrix = FontDictionary[PdfNames.FontMatrix] as PdfCosArray;
				if (fontMatrix != null)
				{
					// Fewer than six entries yields null, and GetCharWidth would then throw on the
					// null matrix.
					if (fontMatrix.Length >= 6)
					{
						result = new PdfMatrix(fontMatrix.ToDoubleArray());
					}
				}
				return result;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("FontMatrix");
				}
				// The matrix is stored in the order M11 M12 M21 M22 TX TY, and the getter rebuilds
				// it from that order.
				FontDictionary[PdfNames.FontMatrix] = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
			}
		}
		private PdfCosDictionaryContainer CreateEncoding()
		{
			var encodingDictionary = new PdfCosDictionaryContainer();
			encodingDictionary[PdfNames.Type] = PdfNames.Encoding;
			var differences = new PdfCosArray();
			// The leading 0 makes the following names start at code 0, so code 10 maps to /0a and
			// code 255 to /ff.
			differences.Add(new PdfCosNumber(0));
			for (int i = 0; i < 256; i++)
			{
				var glyphName = i.ToString("x02");
				differences.Add(new PdfCosName("/" + glyphName));
			}
			encodingDictionary[PdfNames.Differences] = differences;
			return encodingDictionary;
		}
		internal override bool IsSimpleFont
		{
			get { return true; }
		}
		internal override byte[] EncodeText(string text, bool encodingCustomized)
		{
			// The escaped text becomes a parenthesised literal string, and the whole thing,
			// parentheses included, is encoded as WinAnsi bytes.
			text = "(" + EscapeText(text) + ")";
			return NetCore.WinAnsiEncoding.Instance.GetBytes(text);
		}
		internal override double CapHeight
		{
			// Cap height and line height both equal the font size.
			get { return Size; }
		}
		internal override double LineHeight
		{
			get { return Size; }
		}
		internal override double GetCharWidth(char chararacter)
		{
			double width = 0;
			// The character is narrowed to a byte and offset by FirstChar; with FirstChar 32, 'A'
			// (65) gives index 33.
			var charIndex = (int)((byte)chararacter) - FirstChar;
			if ((byte)chararacter >= FirstChar && (byte)chararacter <= LastChar)
			{
				var widths = Widths;
				// A Widths array shorter than the code range gives width 0 for codes past its end,
				// as do codes outside FirstChar to LastChar.
				if (charIndex < widths.Length)
				{
					width = widths[charIndex];
				}
			}
			var matrix = FontMatrix.GetTransformedLineWidth();
			// The width is scaled by the X of the transformed matrix and by 1000; a width of 500
			// with an X of 0.001 gives 500.
			return width * matrix.X * 1000;
		}
	}
}
