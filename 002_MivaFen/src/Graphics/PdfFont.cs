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
	protected string label;

	private double lockToken;

	protected PdfEncoding encoding;

	protected PdfFontMetrics fontMetrics;

	private PdfCosDictionary timerSet;

	private double wrapperToken;

	private bool windowToken;

	private bool sessionCollection;

	private bool nodeToken;

	private bool previousColor;

	private double valuesInstance;

	private PdfTextRenderingMode optionsList = PdfTextRenderingMode.Default;

	public PdfTextRenderingMode TextRenderingMode
	{
		get
		{
			return optionsList;
		}
		set
		{
			optionsList = value;
		}
	}

	public double CharacterSpacing
	{
		get
		{
			return lockToken;
		}
		set
		{
			lockToken = value;
		}
	}

	internal PdfEncoding UncheckToolbar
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

	internal PdfCosDictionary IncreaseIcon
	{
		get
		{
			return timerSet;
		}
		set
		{
			timerSet = value;
		}
	}

	internal virtual bool SortMethod => false;

	internal string SplitPane
	{
		get
		{
			string text = DisposeStore;
			int num = text.IndexOf("+");
			if (num >= 0)
			{
				text = "/" + text.Substring(num + 1);
			}
			return text;
		}
	}

	internal string DisposeStore => timerSet.GetKeyValueAsString("/BaseFont", "");

	internal abstract double DisposeGroup { get; }

	internal abstract double OrderDockingPane { get; }

	internal PdfFont()
	{
		Guid guid = Guid.NewGuid();
		byte[] array = guid.ToByteArray();
		int num = 0;
		for (int i = 0; i < array.Length; i++)
		{
			num += array[i] * (1 << 15 - i);
		}
		Random random = new Random(Environment.TickCount + num);
		int num2 = random.Next(26) + 65;
		int num3 = random.Next(26) + 65;
		int num4 = random.Next(26) + 65;
		int num5 = random.Next(26) + 65;
		int num6 = random.Next(26) + 65;
		int num7 = random.Next(26) + 65;
		label = string.Format(CultureInfo.InvariantCulture, "/{0}{1}{2}{3}{4}{5}+", (char)num2, (char)num3, (char)num4, (char)num5, (char)num6, (char)num7);
		lockToken = 0.0;
	}

	public virtual byte[] EncodeString(string text)
	{
		if (text == null)
		{
			throw new ArgumentNullException("text");
		}
		byte[] array = EnableForm(text);
		byte[] array2 = new byte[array.Length - 2];
		Array.Copy(array, 1, array2, 0, array2.Length);
		return array2;
	}

	internal abstract bool ExtractSymbol { get; }

	internal abstract byte[] EnableForm(string syncObjectToken, bool optionsList = false);

	internal virtual byte[] BuildCondition(string syncObjectToken, double optionsList, bool lockToken = false)
	{
		int num = 0;
		double num2 = 0.0;
		for (int i = 0; i < syncObjectToken.Length; i++)
		{
			if (syncObjectToken[i] == ' ')
			{
				num++;
			}
		}
		double textWidth = UnregisterNode(syncObjectToken);
		syncObjectToken = FindDirectory(syncObjectToken);
		if (num > 0)
		{
			num2 = 1000.0 * (optionsList - textWidth) / (double)num / Size;
			string text = string.Format(CultureInfo.InvariantCulture, "){0:0.######}( ", -num2);
			syncObjectToken = syncObjectToken.Replace(" ", text);
		}
		syncObjectToken = "(" + syncObjectToken + ")";
		return NetCore.WinAnsiEncoding.Instance.GetBytes(syncObjectToken);
	}

	internal virtual string FindDirectory(string syncObjectToken)
	{
		StringBuilder stringBuilder = new StringBuilder(syncObjectToken);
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

	internal virtual void GenerateStore(string syncObjectToken)
	{
	}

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
			double num6 = UnregisterNode(text3);
			if (flag && num4 + num6 > width && !flag2)
			{
				break;
			}
			num4 += num6;
			num += num2;
			if (flag && flag2)
			{
				flag2 = false;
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
						num8 = UnregisterNode(text3.Substring(num, 1));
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
			return wrapperToken;
		}
		set
		{
			wrapperToken = value;
		}
	}

	public virtual bool Bold
	{
		get
		{
			return windowToken;
		}
		set
		{
			windowToken = value;
		}
	}

	public virtual bool Italic
	{
		get
		{
			return sessionCollection;
		}
		set
		{
			sessionCollection = value;
		}
	}

	public bool Underline
	{
		get
		{
			return nodeToken;
		}
		set
		{
			nodeToken = value;
		}
	}

	public bool Strikethrough
	{
		get
		{
			return previousColor;
		}
		set
		{
			previousColor = value;
		}
	}

	public double StrikethroughOffset
	{
		get
		{
			return valuesInstance;
		}
		set
		{
			valuesInstance = value;
		}
	}

	internal virtual double UnregisterNode(string syncObjectToken)
	{
		double num = 0.0;
		double num2 = 0.0;
		if (syncObjectToken != null)
		{
			num2 = CharacterSpacing * (double)(syncObjectToken.Length - 1);
			for (int i = 0; i < syncObjectToken.Length; i++)
			{
				num += ConnectQueue(syncObjectToken[i]);
			}
		}
		double num3 = 0.0;
		if (Bold && Italic)
		{
			num3 = Size / 10.0 * 0.39;
		}
		return num * Size / 1000.0 + num3 + num2;
	}

	internal abstract double ConnectQueue(char syncObjectToken);

	internal static PdfFont SearchSolution(PdfCosDictionary syncObjectToken)
	{
		PdfFont result = null;
		string value = syncObjectToken.GetKeyValueAsString("/Subtype", "");
		string value2 = syncObjectToken.GetKeyValueAsString("/BaseFont", "");
		if ("/Type1" == value)
		{
			if (!(syncObjectToken[PdfNames.FontDescriptor] is PdfCosDictionary))
			{
				result = new PdfStandardFont(syncObjectToken);
				if (syncObjectToken[PdfNames.Encoding] == null)
				{
					syncObjectToken[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				}
			}
			else if (Array.IndexOf<string>(StandardFontMetrics.BaseFontNames, value2) != -1 && syncObjectToken[PdfNames.Widths] == null)
			{
				result = new PdfStandardFont(syncObjectToken);
			}
			else
			{
				result = new PdfType1Font(syncObjectToken);
			}
		}
		else if ("/TrueType" == value)
		{
			result = new PdfTrueTypeFont(syncObjectToken, false);
		}
		else if ("/Type0" == value)
		{
			if (Array.IndexOf<string>(CjkFontTables.FontNames, value2) >= 0)
			{
				result = new PdfCjkStandardFont(syncObjectToken);
			}
			else
			{
				PdfCosArray pdfCosArray = syncObjectToken.GetKeyValueAsArray("/DescendantFonts", null);
				if (pdfCosArray != null)
				{
					value = (pdfCosArray[0] as PdfCosDictionary).GetKeyValueAsString("/Subtype", "");
					if ("/CIDFontType2" == value)
					{
						result = new PdfTrueTypeFont(syncObjectToken, false);
					}
					else
					{
						// No copy holds the class for CFF (CIDFontType0) descendants; the Type0
						// dictionary (encoding CMap, widths, ToUnicode) reads the same way.
						result = new PdfTrueTypeFont(syncObjectToken, false);
					}
				}
			}
		}
		return result;
	}
}
