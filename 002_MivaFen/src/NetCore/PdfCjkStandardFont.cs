/*
 * Provides the built-in CJK fonts: a face index picks rows of CjkFontTables, and those rows become
 * a Type0 font dictionary with a single CIDFontType2 descendant, whose font descriptor
 * ReadFontMetrics then reads back. The face must be set before CreateCosFont runs, and
 * ReadFontMetrics needs the dictionary that call installs, so the constructors and FontFamilyName
 * keep that order; the constructor taking an existing dictionary only reads metrics. Text is
 * measured at a fixed 500 or 1000 units per character and encoded as big-endian two-byte hex
 * strings, one per UTF-16 code unit.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.NetCore;

internal class PdfCjkStandardFont : PdfFont
{
	/// <summary>
	/// Index into CjkFontTables.FontNames; divided by 4 it selects the row of the per-face tables.
	/// </summary>
	private CjkStandardFontFace family;

	internal PdfCjkStandardFont(PdfStandardFontFace standardFontName, double size)
	{
		int fontFace = (int)standardFontName;
		this.family = (CjkStandardFontFace)(fontFace - 100);
		base.Size = size;
		base.FontDictionary = CreateCosFont();
		ReadFontMetrics();
	}

	internal PdfCjkStandardFont(CjkStandardFontFace family, double size)
	{
		this.family = family;
		base.Size = size;
		base.FontDictionary = CreateCosFont();
		ReadFontMetrics();
	}

	internal PdfCjkStandardFont(PdfCosDictionary cosFont)
	{
		base.FontDictionary = cosFont;
		ReadFontMetrics();
	}

	internal CjkStandardFontFace FontFamilyName
	{
		get
		{
			return family;
		}
		set
		{
			// The dictionary and metrics are rebuilt only when the face actually changes, and a
			// new face replaces both.
			if (value != family)
			{
				family = value;
				base.FontDictionary = CreateCosFont();
				ReadFontMetrics();
			}
		}
	}

	internal override double CapHeight
	{
		get
		{
			// Example: face 5 ("/HeiseiMin-W3,Bold") uses row 1, whose CapHeight is 718, so at
			// Size 12 this returns 12 × 718 / 1000 = 8.616.
			int num = (int)family / 4;
			return base.Size * CjkFontTables.Metrics[num][4] / 1000.0;
		}
	}

	internal override double LineHeight => base.Size;

	internal override bool IsSimpleFont => false;

	internal override double GetCharWidth(char charCode)
	{
		return GetCharWidthInternal(charCode);
	}

	internal double GetCharWidthInternal(char charCode)
	{
		// Widths are in thousandths of the font size: characters below U+0100 count as half width
		// (500) and all others as full width (1000).
		if (charCode < '\u0100')
		{
			return 500.0;
		}
		return 1000.0;
	}

	/// <summary>
	/// Measures character by character and may break inside a word: the loop stops at the first
	/// character that would overflow or at the first CR or LF, with num3 tracking the last space
	/// seen and num4 the line break.
	/// </summary>
	protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
	{
		int length = text.Length;
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = -1;
		double num5 = 0.0;
		int result = 0;
		char[] anyOf = new char[3] { ' ', '\r', '\n' };
		while (num < length)
		{
			num2 = num;
			if (text[num] == ' ')
			{
				num3 = num;
			}
			if (text[num] == '\r' || text[num] == '\n')
			{
				num4 = num;
				break;
			}
			double num6 = GetCharWidth(text[num]) * base.Size / 1000.0;
			if (num5 + num6 > width)
			{
				break;
			}
			num5 += num6;
			num++;
		}
		// A line break that stopped the loop is included in the count. If at least one character
		// fits, that count is returned, and if all fit, the full length. If not even the first
		// character fits, the result runs through the first space, CR or LF (inclusive) or to the
		// end of the text, so each call consumes something. Example: Size 10, width 12, "ab中"
		// gives 5 + 5 = 10, then 10 + 10 = 20 > 12, so 2.
		if (num4 == num)
		{
			result = num4 + 1;
		}
		else if ((num2 == num && num > 0) || num == length)
		{
			result = num;
		}
		else if (num2 == 0)
		{
			if (num3 == 0)
			{
				int num7 = text.IndexOfAny(anyOf, num3);
				result = ((num7 != -1) ? (num7 + 1) : text.Length);
			}
			else
			{
				result = num3 + 1;
			}
		}
		else
		{
			result = num2 + 1;
		}
		return result;
	}

	/// <summary>
	/// Wraps the text in angle brackets and writes each UTF-16 code unit as four hex digits, high
	/// byte first, so "A" becomes "&lt;0041&gt;".
	/// </summary>
	internal override byte[] EncodeText(string syncObjectToken, bool optionsList = false)
	{
		StringBuilder stringBuilder = new StringBuilder("<");
		for (int i = 0; i < syncObjectToken.Length; i++)
		{
			int num = syncObjectToken[i];
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (num >> 8) & 0xFF, num & 0xFF);
		}
		stringBuilder.Append(">");
		return WinAnsiEncoding.Instance.GetBytes(stringBuilder.ToString());
	}

	/// <summary>
	/// Uses the same spacing formula as the base class, but for each space it closes the hex
	/// string, writes the negated adjustment and reopens before the space's own code. Example: with
	/// a 500 adjustment, "a b" becomes "&lt;0061&gt;-500&lt;00200062&gt;".
	/// </summary>
	internal override byte[] EncodeJustifiedText(string syncObjectToken, double optionsList, bool lockToken = false)
	{
		int num = 0;
		for (int i = 0; i < syncObjectToken.Length; i++)
		{
			if (syncObjectToken[i] == ' ')
			{
				num++;
			}
		}
		string text = "";
		if (num > 0)
		{
			double num2 = 1000.0 * (optionsList - CalculateTextWidth(syncObjectToken)) / (double)num / base.Size;
			text = string.Format(CultureInfo.InvariantCulture, ">{0:0.######}<", -num2);
		}
		StringBuilder stringBuilder = new StringBuilder("<");
		for (int j = 0; j < syncObjectToken.Length; j++)
		{
			if (syncObjectToken[j] == ' ')
			{
				stringBuilder.Append(text);
			}
			int num3 = syncObjectToken[j];
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (num3 >> 8) & 0xFF, num3 & 0xFF);
		}
		stringBuilder.Append(">");
		return WinAnsiEncoding.Instance.GetBytes(stringBuilder.ToString());
	}

	/// <summary>
	/// Builds the descriptor from face row num2 and the full name from index num, then the
	/// CIDSystemInfo, then the CIDFontType2 descendant with raw /W and /DW 1000, wrapped in an
	/// array under the Type0 font with the CMap /Encoding.
	/// </summary>
	private PdfCosDictionaryContainer CreateCosFont()
	{
		int num = (int)family;
		int num2 = num / 4;
		PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
		pdfCosDictionary[PdfNames.Panose] = new PdfCosString(CjkFontTables.CidSystemInfo[num2][3]);
		PdfCosDictionaryContainer obj = new PdfCosDictionaryContainer
		{
			[PdfNames.Type] = PdfNames.FontDescriptor,
			[PdfNames.FontName] = new PdfCosName(CjkFontTables.FontNames[num]),
			[PdfNames.Flags] = new PdfCosNumber((double)CjkFontTables.Flags[num2]),
			[PdfNames.FontBBox] = new PdfCosRawString(CjkFontTables.BoundingBoxes[num2]),
			[PdfNames.ItalicAngle] = new PdfCosNumber(CjkFontTables.Metrics[num2][0]),
			[PdfNames.Ascent] = new PdfCosNumber(CjkFontTables.Metrics[num2][1]),
			[PdfNames.Descent] = new PdfCosNumber(CjkFontTables.Metrics[num2][2]),
			[PdfNames.Leading] = new PdfCosNumber(CjkFontTables.Metrics[num2][3]),
			[PdfNames.CapHeight] = new PdfCosNumber(CjkFontTables.Metrics[num2][4]),
			[PdfNames.XHeight] = new PdfCosNumber(CjkFontTables.Metrics[num2][5]),
			[PdfNames.StemV] = new PdfCosNumber(CjkFontTables.Metrics[num2][6]),
			[PdfNames.StemH] = new PdfCosNumber(CjkFontTables.Metrics[num2][7]),
			[PdfNames.AvgWidth] = new PdfCosNumber(CjkFontTables.Metrics[num2][8]),
			[PdfNames.MaxWidth] = new PdfCosNumber(CjkFontTables.Metrics[num2][9]),
			[PdfNames.MissingWidth] = new PdfCosNumber(CjkFontTables.Metrics[num2][10]),
			[PdfNames.Style] = pdfCosDictionary
		};
		PdfCosDictionary pdfCosDictionary2 = new PdfCosDictionary();
		pdfCosDictionary2[PdfNames.Registry] = new PdfCosString(CjkFontTables.CidSystemInfo[num2][0]);
		pdfCosDictionary2[PdfNames.Ordering] = new PdfCosString(CjkFontTables.CidSystemInfo[num2][1]);
		pdfCosDictionary2[PdfNames.Supplement] = new PdfCosRawString(CjkFontTables.CidSystemInfo[num2][2]);
		PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer();
		pdfCosDictionaryContainer[PdfNames.Type] = PdfNames.Font;
		pdfCosDictionaryContainer[PdfNames.Subtype] = PdfNames.CIDFontType2;
		pdfCosDictionaryContainer[PdfNames.BaseFont] = new PdfCosName(CjkFontTables.FontNames[num]);
		pdfCosDictionaryContainer[PdfNames.CIDSystemInfo] = pdfCosDictionary2;
		pdfCosDictionaryContainer[PdfNames.FontDescriptor] = obj;
		pdfCosDictionaryContainer[PdfNames.W] = new PdfCosRawString(CjkFontTables.Widths[num2]);
		pdfCosDictionaryContainer[PdfNames.DW] = new PdfCosNumber(1000.0);
		PdfCosArray pdfCosArray = new PdfCosArray();
		pdfCosArray.Add(pdfCosDictionaryContainer);
		PdfCosDictionaryContainer result = new PdfCosDictionaryContainer
		{
			[PdfNames.Type] = PdfNames.Font,
			[PdfNames.Subtype] = PdfNames.Type0,
			[PdfNames.Encoding] = new PdfCosName(CjkFontTables.EncodingNames[num2]),
			[PdfNames.BaseFont] = new PdfCosName(CjkFontTables.FontNames[num])
		};
		// The descendant and the Type0 font carry the same /BaseFont from FontNames, which is what
		// LoadFont matches to recreate this class from a parsed dictionary.
		result[PdfNames.DescendantFonts] = pdfCosArray;
		return result;
	}

	/// <summary>
	/// Expects /DescendantFonts with a first dictionary that holds a /FontDescriptor; the /FontName
	/// is taken without its leading slash and decoded, and a missing name gives an empty string.
	/// </summary>
	private void ReadFontMetrics()
	{
		PdfCosDictionary pdfCosDictionary = (base.FontDictionary[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary;
		PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
		string fontName = PdfSyntaxHelper.DecodeName(pdfCosDictionary2.GetKeyValueAsString("/FontName", "/").Substring(1));
		PdfCosArray fontBBox = pdfCosDictionary2[PdfNames.FontBBox] as PdfCosArray;
		// A descriptor parsed from a file may hold a real array, while one built by CreateCosFont
		// holds a raw string. The string is used only when it splits into exactly four parts, and
		// a part that fails to parse becomes 0 because TryParse sets value to 0 on failure.
		if (fontBBox == null)
		{
			PdfCosRawString obj = pdfCosDictionary2[PdfNames.FontBBox] as PdfCosRawString;
			if (obj != null)
			{
				string[] array = obj.Value.Split(new char[3] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
				if (array.Length == 4)
				{
					fontBBox = new PdfCosArray();
					double value = 0.0;
					for (int i = 0; i < array.Length; i++)
					{
						bool flag = double.TryParse(array[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
						fontBBox.Add(new PdfCosNumber(value));
					}
				}
			}
		}
		if (fontBBox == null)
		{
			// Without a usable box, 0 0 1000 1000 is assumed; the numeric keys read below default
			// to 0 when absent.
			fontBBox = new PdfCosArray(new double[4] { 0.0, 0.0, 1000.0, 1000.0 });
		}
		double ascent = pdfCosDictionary2.GetKeyValueAsNumber("/Ascent", 0.0);
		double descent = pdfCosDictionary2.GetKeyValueAsNumber("/Descent", 0.0);
		double leading = pdfCosDictionary2.GetKeyValueAsNumber("/Leading", 0.0);
		double capHeight = pdfCosDictionary2.GetKeyValueAsNumber("/CapHeight", 0.0);
		double xHeight = pdfCosDictionary2.GetKeyValueAsNumber("/XHeight", 0.0);
		double stemV = pdfCosDictionary2.GetKeyValueAsNumber("/StemV", 0.0);
		double stemH = pdfCosDictionary2.GetKeyValueAsNumber("/StemH", 0.0);
		double avgWidth = pdfCosDictionary2.GetKeyValueAsNumber("/AvgWidth", 0.0);
		double maxWidth = pdfCosDictionary2.GetKeyValueAsNumber("/MaxWidth", 0.0);
		base.fontMetrics = new PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBBox.ToDoubleArray());
	}
}
