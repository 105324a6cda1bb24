// MivaFen.Graphics.PdfFont
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Text;
using MivaFen.NetCore;

namespace MivaFen.Graphics;

public abstract class PdfFont
{
	/// <summary>
	/// Random tag of a slash, six uppercase letters and a plus, built in the constructor, in the
	/// same "prefix+" form that TrimmedBaseFont strips from /BaseFont names.
	/// </summary>
	protected string label;

	private double characterSpacing;

	protected PdfEncoding encoding;

	protected PdfFontMetrics fontMetrics;

	/// <summary>
	/// Dictionary the font reads from; BaseFont and TrimmedBaseFont read /BaseFont from it, so it
	/// must be set before either is used.
	/// </summary>
	private PdfCosDictionary fontDictionary;

	private double size;

	private bool bold;

	private bool italic;

	private bool underline;

	private bool strikethrough;

	private double strikethroughOffset;

	private PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.Default;

	public PdfTextRenderingMode TextRenderingMode
	{
		get
		{
			return textRenderingMode;
		}
		set
		{
			textRenderingMode = value;
		}
	}

	public double CharacterSpacing
	{
		get
		{
			return characterSpacing;
		}
		set
		{
			characterSpacing = value;
		}
	}

	internal PdfEncoding Encoding
	{
		get
		{
			return encoding;
		}
		set
		{
			encoding = value;
		}
	}

	public PdfFontMetrics Metrics => fontMetrics;

	internal PdfCosDictionary FontDictionary
	{
		get
		{
			return fontDictionary;
		}
		set
		{
			fontDictionary = value;
		}
	}

	internal virtual bool UsesKerning => false;

	/// <summary>
	/// Drops everything up to and including the first plus sign and puts a slash back, so
	/// "/ABCDEF+Arial" becomes "/Arial"; a name without a plus is returned as is, and a missing
	/// /BaseFont gives an empty string.
	/// </summary>
	internal string TrimmedBaseFont
	{
		get
		{
			string text = BaseFont;
			int num = text.IndexOf("+");
			if (num >= 0)
			{
				text = "/" + text.Substring(num + 1);
			}
			return text;
		}
	}

	internal string BaseFont => fontDictionary.GetKeyValueAsString("/BaseFont", "");

	internal abstract double CapHeight { get; }

	internal abstract double LineHeight { get; }

	internal PdfFont()
	{
		// The seed is the tick count plus the Guid's 16 bytes weighted by 2^15 down to 2^0 (at
		// most 255 × 65535), so fonts created within the same tick are unlikely to share a seed.
		Guid guid = Guid.NewGuid();
		byte[] array = guid.ToByteArray();
		int num = 0;
		for (int i = 0; i < array.Length; i++)
		{
			num += array[i] * (1 << 15 - i);
		}
		Random random = new Random(Environment.TickCount + num);
		// Next(26) + 65 yields 65 to 90, an uppercase ASCII letter.
		int num2 = random.Next(26) + 65;
		int num3 = random.Next(26) + 65;
		int num4 = random.Next(26) + 65;
		int num5 = random.Next(26) + 65;
		int num6 = random.Next(26) + 65;
		int num7 = random.Next(26) + 65;
		label = string.Format(CultureInfo.InvariantCulture, "/{0}{1}{2}{3}{4}{5}+", (char)num2, (char)num3, (char)num4, (char)num5, (char)num6, (char)num7);
		characterSpacing = 0.0;
	}

	public virtual byte[] EncodeString(string text)
	{
		if (text == null)
		{
			throw new ArgumentNullException("text");
		}
		// EncodeText returns the encoded string with its opening and closing delimiter bytes;
		// copying from index 1 for Length - 2 bytes strips both.
		byte[] array = EncodeText(text);
		byte[] array2 = new byte[array.Length - 2];
		Array.Copy(array, 1, array2, 0, array2.Length);
		return array2;
	}

	internal abstract bool IsSimpleFont { get; }

	internal abstract byte[] EncodeText(string text, bool useKerning = false);

	internal virtual byte[] EncodeJustifiedText(string text, double width, bool useKerning = false)
	{
		// Counts the spaces, then spreads the missing width evenly over them as text-space
		// adjustments in thousandths of an em; the width is measured before escaping, so added
		// backslashes do not count.
		int num = 0;
		double num2 = 0.0;
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == ' ')
			{
				num++;
			}
		}
		double textWidth = CalculateTextWidth(text);
		text = EscapeText(text);
		if (num > 0)
		{
			// Example: width 100, measured width 90, two spaces and Size 10 give 1000 × 10 / 2 /
			// 10 = 500, and each space becomes ")-500( ", which closes the segment, inserts -500
			// (a negative value widens the gap) and reopens with the space kept.
			num2 = 1000.0 * (width - textWidth) / (double)num / Size;
			string spaceAdjustment = string.Format(CultureInfo.InvariantCulture, "){0:0.######}( ", -num2);
			text = text.Replace(" ", spaceAdjustment);
		}
		text = "(" + text + ")";
		return NetCore.WinAnsiEncoding.Instance.GetBytes(text);
	}

	internal virtual string EscapeText(string text)
	{
		// Backslashes are doubled first so the backslashes added by the later replacements are not
		// doubled again; parentheses are escaped so they cannot end the literal string early.
		StringBuilder stringBuilder = new StringBuilder(text);
		stringBuilder.Replace("\\", "\\\\");
		stringBuilder.Replace("\n", "\\n");
		stringBuilder.Replace("\r", "\\r");
		stringBuilder.Replace("\t", "\\t");
		stringBuilder.Replace("\b", "\\b");
		stringBuilder.Replace("\f", "\\f");
		stringBuilder.Replace("(", "\\(");
		stringBuilder.Replace(")", "\\)");
		return stringBuilder.ToString();
	}

	internal virtual void CollectText(string text)
	{
	}

	/// <summary>
	/// Returns how many characters fit on one line of the given width, breaking only between words:
	/// the text is cut into tokens that are a word, one space, or one line break (CR, LF or CR LF),
	/// and token widths are summed until a word would overflow.
	/// </summary>
	protected internal virtual int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		double num4 = 0.0;
		char[] separator = new char[1] { ' ' };
		char[] anyOf = new char[3] { ' ', '\r', '\n' };
		bool flag = false;
		bool flag2 = true;
		string text2;
		// For justified text, leading spaces are removed before measuring and their count (num3)
		// is added back to the result, so they are consumed but take no width.
		if (slo.HorizontalAlign == PdfStringHorizontalAlign.Justified)
		{
			text2 = text.TrimStart(separator);
			num3 = text.Length - text2.Length;
		}
		else
		{
			text2 = text;
		}
		while (true)
		{
			int num5 = text2.IndexOfAny(anyOf);
			string text3;
			if (num5 >= 0)
			{
				if (num5 == 0)
				{
					num2 = 1;
					if (text2[0] == '\r' && text2.Length > 1 && text2[1] == '\n')
					{
						num2 = 2;
					}
					flag = false;
				}
				else
				{
					num2 = num5;
					flag = true;
				}
				text3 = text2.Substring(0, num2);
				text2 = text2.Substring(num2);
			}
			else
			{
				text3 = text2;
				num2 = text3.Length;
				text2 = "";
				flag = true;
			}
			double num6 = CalculateTextWidth(text3);
			// flag marks a word token and flag2 means no word has been placed yet; an overflowing
			// word ends the line unless it is the first, so each line takes at least one word, and
			// spaces are added even past the width.
			if (flag && num4 + num6 > width && !flag2)
			{
				break;
			}
			num4 += num6;
			num += num2;
			if (flag && flag2)
			{
				flag2 = false;
				// A first word wider than the line: without ForceLongWordsWrap the count is
				// returned negated to signal it does not fit; with it, the count becomes how many
				// of the word's characters fit, measured one at a time.
				if (num6 > width)
				{
					if (!slo.ForceLongWordsWrap)
					{
						num = -num;
						break;
					}
					double num7 = 0.0;
					double num8 = 0.0;
					num = 0;
					num = 0;
					while (num < text3.Length)
					{
						num8 = CalculateTextWidth(text3.Substring(num, 1));
						if (num7 + num8 > width)
						{
							break;
						}
						num7 += num8;
						num++;
					}
					break;
				}
			}
			// Stops after a line-break token, which is included in the count, or at the end of the
			// text. Example: for "ab cd" where "ab " fits but "cd" does not, it takes "ab" and "
			// ", stops at "cd" and returns 3.
			if ((text3 != "" && (text3[0] == '\r' || text3[0] == '\n')) || text2 == "")
			{
				break;
			}
		}
		return num + num3;
	}

	public double Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
		}
	}

	public virtual bool Bold
	{
		get
		{
			return bold;
		}
		set
		{
			bold = value;
		}
	}

	public virtual bool Italic
	{
		get
		{
			return italic;
		}
		set
		{
			italic = value;
		}
	}

	public bool Underline
	{
		get
		{
			return underline;
		}
		set
		{
			underline = value;
		}
	}

	public bool Strikethrough
	{
		get
		{
			return strikethrough;
		}
		set
		{
			strikethrough = value;
		}
	}

	public double StrikethroughOffset
	{
		get
		{
			return strikethroughOffset;
		}
		set
		{
			strikethroughOffset = value;
		}
	}

	/// <summary>
	/// Sums GetCharWidth values (thousandths of the font size), scales them by Size / 1000, adds
	/// CharacterSpacing for each of the Length - 1 gaps, and adds Size × 0.039 for bold italic.
	/// Example: two 500-unit glyphs at Size 10 with spacing 1 give 1000 × 10 / 1000 + 1 = 11.
	/// </summary>
	internal virtual double CalculateTextWidth(string text)
	{
		double num = 0.0;
		double num2 = 0.0;
		if (text != null)
		{
			num2 = CharacterSpacing * (double)(text.Length - 1);
			for (int i = 0; i < text.Length; i++)
			{
				num += GetCharWidth(text[i]);
			}
		}
		double num3 = 0.0;
		if (Bold && Italic)
		{
			num3 = Size / 10.0 * 0.39;
		}
		return num * Size / 1000.0 + num3 + num2;
	}

	internal abstract double GetCharWidth(char c);

	/// <summary>
	/// Chooses the wrapper class from /Subtype and /BaseFont. Type1 with no /FontDescriptor
	/// dictionary, or with a name from the standard base-font list and no /Widths, becomes a
	/// standard font, and other Type1 fonts become PdfType1Font. Any other subtype, or a Type0 font
	/// that has no /DescendantFonts and is not a named CJK font, returns null.
	/// </summary>
	internal static PdfFont LoadFont(PdfCosDictionary fontDictionary)
	{
		PdfFont result = null;
		string value = fontDictionary.GetKeyValueAsString("/Subtype", "");
		string value2 = fontDictionary.GetKeyValueAsString("/BaseFont", "");
		if ("/Type1" == value)
		{
			if (!(fontDictionary[PdfNames.FontDescriptor] is PdfCosDictionary))
			{
				result = new PdfStandardFont(fontDictionary);
				if (fontDictionary[PdfNames.Encoding] == null)
				{
					fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				}
			}
			else if (Array.IndexOf<string>(StandardFontMetrics.BaseFontNames, value2) != -1 && fontDictionary[PdfNames.Widths] == null)
			{
				result = new PdfStandardFont(fontDictionary);
			}
			else
			{
				result = new PdfType1Font(fontDictionary);
			}
		}
		else if ("/TrueType" == value)
		{
			result = new PdfTrueTypeFont(fontDictionary, false);
		}
		else if ("/Type0" == value)
		{
			// A Type0 font whose /BaseFont is one of the CJK names in CjkFontTables becomes
			// PdfCjkStandardFont, which reads its metrics through /DescendantFonts.
			if (Array.IndexOf<string>(CjkFontTables.FontNames, value2) >= 0)
			{
				result = new PdfCjkStandardFont(fontDictionary);
			}
			else
			{
				PdfCosArray pdfCosArray = fontDictionary.GetKeyValueAsArray("/DescendantFonts", null);
				if (pdfCosArray != null)
				{
					value = (pdfCosArray[0] as PdfCosDictionary).GetKeyValueAsString("/Subtype", "");
					if ("/CIDFontType2" == value)
					{
						result = new PdfTrueTypeFont(fontDictionary, false);
					}
					else
					{
						// No copy holds the class for CFF (CIDFontType0) descendants; the Type0
						// dictionary (encoding CMap, widths, ToUnicode) reads the same way.
						result = new PdfTrueTypeFont(fontDictionary, false);
					}
				}
			}
		}
		return result;
	}
}
