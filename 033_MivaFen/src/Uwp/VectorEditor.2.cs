/*
 * Builds and measures a composite PDF font whose dictionaries come from the SelectionLayout
 * tables, and lays text made of ClientHelper items out into lines. The font writes each character
 * as a two-byte hex code. It turns baseline offsets, or a target width, into number adjustments
 * between hex runs. EmulatorEditor.PrintDrive chooses between a ClientToken and an ActivatorEditor
 * that holds the items. ActivatorEditor walks those items in stored order for LeftToRight, or
 * reversed for any other direction, and fills ResourceDesigner lines such as Builder. A line
 * writes its entries through LineToken, spreads extra width over its PrintDrive entries and
 * finally passes back the negated width it printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	#region Composite Fonts

	/// <summary>
	/// Provides composite fonts.
	/// </summary>
	internal class VectorEventArgs : PdfFont
	{
		#region Fields

		/// <summary>
		/// Index into SelectionLayout.nameMap. Divided by 4, it selects the row of the other
		/// SelectionLayout tables, so four consecutive names share one set of metrics, system info
		/// and widths.
		/// </summary>
		private SolutionDictionary _compositeName;

		#endregion

		#region .ctors

		/// <summary>
		/// Creates CompositeFont instance from a standard font face.
		/// </summary>
		internal VectorEventArgs(PdfStandardFontFace face, double size)
		{
			// The face value is shifted down by 100, so a face value of 104 maps to name 4 and
			// metrics row 1.
			int faceIndex = (int)face;
			_compositeName = (SolutionDictionary)(faceIndex - 100);
			Size = size;
			// The dictionary has to exist before InitializeMetrics runs, because that method reads
			// the font descriptor back out through CosFont.
			cosFont = InitializeDictionary();
			InitializeMetrics();
		}

		/// <summary>
		/// Creates CompositeFont instance.
		/// </summary>
		internal VectorEventArgs(SolutionDictionary name, double size)
		{
			_compositeName = name;
			Size = size;
			cosFont = InitializeDictionary();
			InitializeMetrics();
		}

		/// <summary>
		/// Creates CompositeFont instance.
		/// </summary>
		internal VectorEventArgs(PdfCosDictionary dictionary)
		{
			// Nothing here sets _compositeName, so it keeps its default. The dictionary must
			// already hold DescendantFonts with a FontDescriptor in element 0, or
			// InitializeMetrics throws.
			cosFont = dictionary;
			InitializeMetrics();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Setting a different name rebuilds only the font dictionary. InitializeMetrics is not
		/// called, so fontMetrics keeps its earlier values.
		/// </summary>
		internal SolutionDictionary CompositeName
		{
			get
			{
				return _compositeName;
			}
			set
			{
				if (value != _compositeName)
				{
					_compositeName = value;
					cosFont = InitializeDictionary();
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the character width measured in unscaled text space units.
		/// </summary>
		/// <param name="charCode">The character code.</param>
		/// <returns>Character width measured in unscaled text space units.</returns>
		public override double GetCharWidth(char charCode)
		{
			return EvaluateWidth(charCode);
		}

		/// <summary>
		/// Width in thousandths of the font size: codes below 0x100 get 500 and all others get
		/// 1000, the same as the DW written for the descendant font. At Size 12, 'A' spans 6 units
		/// and 0x4E00 spans 12.
		/// </summary>
		internal double EvaluateWidth(char charCode)
		{
			if (charCode < 0x100)
			{
				return 500;
			}

			return 1000;
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Initializes font dictionary.
		/// </summary>
		/// <returns>The font dictionary.</returns>
		private PdfCosDictionaryContainer InitializeDictionary()
		{
			int index = (int)_compositeName;
			// Names 0 to 3 use row 0, names 4 to 7 use row 1, and so on, while nameMap itself is
			// read with the full index.
			int idx = index / 4; //multiple of 4

			/*-------------------------------------------------------*/
			//build FontDescriptor
			PdfCosDictionary cosStyleDictionary = new PdfCosDictionary();
			// Element 3 of the currentHandler row is the Panose string; elements 0 to 2 feed
			// Registry, Ordering and Supplement below.
			cosStyleDictionary[PdfNames.Panose] = new PdfCosString(SelectionLayout.currentHandler[idx][3]);


			PdfCosDictionaryContainer cosFontDescriptorDictionary = new PdfCosDictionaryContainer();
			cosFontDescriptorDictionary[PdfNames.Type] = PdfNames.FontDescriptor;
			cosFontDescriptorDictionary[PdfNames.FontName] = new PdfCosName(SelectionLayout.nameMap[index]);
			cosFontDescriptorDictionary[PdfNames.Flags] = new PdfCosNumber(SelectionLayout.handlerList[idx]);

			// FontBBox, and W further down, are stored as LineStream values rather than arrays.
			// InitializeMetrics therefore parses the LineStream text when the entry is not a
			// PdfCosArray.
			cosFontDescriptorDictionary[PdfNames.FontBBox] = new LineStream(SelectionLayout.timerList[idx]);

			// Each currentOutput row holds eleven values in this fixed order: italic angle,
			// ascent, descent, leading, cap height, x-height, StemV, StemH, average, maximum and
			// missing width. DisconnectGroup reads element 4 again.
			cosFontDescriptorDictionary[PdfNames.ItalicAngle] = new PdfCosNumber(SelectionLayout.currentOutput[idx][0]);
			cosFontDescriptorDictionary[PdfNames.Ascent] = new PdfCosNumber(SelectionLayout.currentOutput[idx][1]);
			cosFontDescriptorDictionary[PdfNames.Descent] = new PdfCosNumber(SelectionLayout.currentOutput[idx][2]);
			cosFontDescriptorDictionary[PdfNames.Leading] = new PdfCosNumber(SelectionLayout.currentOutput[idx][3]);
			cosFontDescriptorDictionary[PdfNames.CapHeight] = new PdfCosNumber(SelectionLayout.currentOutput[idx][4]);
			cosFontDescriptorDictionary[PdfNames.XHeight] = new PdfCosNumber(SelectionLayout.currentOutput[idx][5]);
			cosFontDescriptorDictionary[PdfNames.StemV] = new PdfCosNumber(SelectionLayout.currentOutput[idx][6]);
			cosFontDescriptorDictionary[PdfNames.StemH] = new PdfCosNumber(SelectionLayout.currentOutput[idx][7]);
			cosFontDescriptorDictionary[PdfNames.AvgWidth] = new PdfCosNumber(SelectionLayout.currentOutput[idx][8]);
			cosFontDescriptorDictionary[PdfNames.MaxWidth] = new PdfCosNumber(SelectionLayout.currentOutput[idx][9]);
			cosFontDescriptorDictionary[PdfNames.MissingWidth] = new PdfCosNumber(SelectionLayout.currentOutput[idx][10]);
			cosFontDescriptorDictionary[PdfNames.Style] = cosStyleDictionary;
			/*-------------------------------------------------------*/

			/*-------------------------------------------------------*/
			//build CIDSystemInfo
			PdfCosDictionary cosCidSystemInfoDictionary = new PdfCosDictionary();
			cosCidSystemInfoDictionary[PdfNames.Registry] = new PdfCosString(SelectionLayout.currentHandler[idx][0]);
			cosCidSystemInfoDictionary[PdfNames.Ordering] = new PdfCosString(SelectionLayout.currentHandler[idx][1]);
			cosCidSystemInfoDictionary[PdfNames.Supplement] = new LineStream(SelectionLayout.currentHandler[idx][2]);
			/*-------------------------------------------------------*/

			PdfCosDictionary cosDescendantDictionary = new PdfCosDictionaryContainer();
			// The descendant is a CIDFontType2 font, and DW 1000 is the width for any CID not
			// covered by W.
			cosDescendantDictionary[PdfNames.Type] = PdfNames.Font;
			cosDescendantDictionary[PdfNames.Subtype] = PdfNames.CIDFontType2;

			cosDescendantDictionary[PdfNames.BaseFont] = new PdfCosName(SelectionLayout.nameMap[index]);
			cosDescendantDictionary[PdfNames.CIDSystemInfo] = cosCidSystemInfoDictionary;
			cosDescendantDictionary[PdfNames.FontDescriptor] = cosFontDescriptorDictionary;

			cosDescendantDictionary[PdfNames.W] = new LineStream(SelectionLayout.pathMap[idx]);
			cosDescendantDictionary[PdfNames.DW] = new PdfCosNumber(1000);

			// The Type0 font takes its encoding name from containerInstance by row and repeats the
			// BaseFont name. Its descendant goes into a one-element DescendantFonts array.
			PdfCosDictionaryContainer cosFontDictionary = new PdfCosDictionaryContainer
			{
				[PdfNames.Type] = PdfNames.Font,
				[PdfNames.Subtype] = PdfNames.Type0,
				[PdfNames.Encoding] = new PdfCosName(SelectionLayout.containerInstance[idx]),
				[PdfNames.BaseFont] = new PdfCosName(SelectionLayout.nameMap[index])
			};

			PdfCosArray cosDescendantFontsArray = new PdfCosArray();
			cosDescendantFontsArray.Add(cosDescendantDictionary);
			cosFontDictionary[PdfNames.DescendantFonts] = cosDescendantFontsArray;
			return cosFontDictionary;
		}

		private void InitializeMetrics()
		{
			// Walks DescendantFonts[0].FontDescriptor with as-casts, so a missing or mistyped step
			// gives null and the next call throws.
			PdfCosDictionary cosFontDescriptorDictionary = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;

			// The first character of the string OrderComponent returns is dropped before
			// RebuildResource is applied.
			string fontName = GroupEditor.RebuildResource(cosFontDescriptorDictionary.OrderComponent("/FontName", "/").Substring(1));
			PdfCosArray fontBBox = cosFontDescriptorDictionary[PdfNames.FontBBox] as PdfCosArray;
			if (fontBBox == null)
			{
				LineStream fontBBoxName = cosFontDescriptorDictionary[PdfNames.FontBBox] as LineStream;
				if (fontBBoxName != null)
				{
					// The text is split on spaces and brackets, so "[0 -200 1000 900]" yields four
					// parts; any other count leaves fontBBox null. A part that fails to parse adds
					// 0, because TryParse sets number to 0 on failure.
					string[] queue = fontBBoxName.GenerateFile.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
					if (queue.Length == 4)
					{
						fontBBox = new PdfCosArray();
						for (int i = 0; i < queue.Length; i++)
						{
							double number;
							bool success = double.TryParse(queue[i], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
							fontBBox.Add(new PdfCosNumber(number));
						}
					}
				}
			}

			// Fallback box 0 0 1000 1000 when no usable FontBBox was found.
			if (fontBBox == null)
			{
				fontBBox = new PdfCosArray(new double[] {
					0, 0,
					1000, 1000
				});
			}

			// ItalicAngle and MissingWidth are written into the descriptor but are not read into
			// the metrics.
			double fontAscent = cosFontDescriptorDictionary.FormatReference("/Ascent", 0);
			double fontDescent = cosFontDescriptorDictionary.FormatReference("/Descent", 0);
			double fontLeading = cosFontDescriptorDictionary.FormatReference("/Leading", 0);
			double fontCapHeight = cosFontDescriptorDictionary.FormatReference("/CapHeight", 0);
			double fontXHeight = cosFontDescriptorDictionary.FormatReference("/XHeight", 0);
			double fontStemV = cosFontDescriptorDictionary.FormatReference("/StemV", 0);
			double fontStemH = cosFontDescriptorDictionary.FormatReference("/StemH", 0);

			double fontWidths = cosFontDescriptorDictionary.FormatReference("/AvgWidth", 0);
			double fontMaxWidths = cosFontDescriptorDictionary.FormatReference("/MaxWidth", 0);
			fontMetrics = new PdfFontMetrics(fontName, fontAscent, fontDescent, fontLeading, fontCapHeight, fontXHeight, fontStemV, fontStemH, fontWidths, fontMaxWidths, fontBBox.RegisterQueue());
		}

		internal override double DisconnectGroup
		{
			get
			{
				int idx = (int)_compositeName / 4; //multiple of 4
				// Scales element 4 of the metrics row, the cap height, by Size: 700 at Size 12
				// gives 8.4. The row comes from _compositeName, not from cosFont.
				return Size * SelectionLayout.currentOutput[idx][4] / 1000;
			}
		}

		internal override double BatchBuildComponent
		{
			get
			{
				return Size;
			}
		}

		internal override bool HideControl
		{
			get
			{
				return false;
			}
		}

		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			// This returns how many characters of text fit in width. A line break ends the count
			// and is included in it. Otherwise the cut is made after the characters that fit, or
			// after the first whitespace when the first character alone overflows.
			int textLen = text.Length;

			int i = 0;
			int lastIndex = 0;
			int whiteSpaceIndex = 0;
			int lineBreakIndex = -1;

			double charWidth;
			double curWidth = 0;
			int len = 0;
			char[] whiteSpace = new char[] { ' ', '\r', '\n' };

			while (i < textLen)
			{
				lastIndex = i;

				if (text[i] == ' ')
					whiteSpaceIndex = i;

				if (text[i] == '\r' || text[i] == '\n')
				{
					lineBreakIndex = i;
					break;
				}

				// Width in text space is the per-thousand width times Size, so at Size 10 a code
				// below 0x100 takes 5.
				charWidth = GetCharWidth(text[i]) * Size / 1000;
				if (curWidth + charWidth > width)
					break;

				curWidth += charWidth;
				i++;
			}

			// lineBreakIndex starts at -1, so this only matches when the loop stopped on a CR or
			// LF. The break is counted, so "ab\ncd" with enough room returns 3.
			if (lineBreakIndex == i)
			{
				len = lineBreakIndex + 1;
			}
			else if ((lastIndex == i && i > 0) || i == textLen) //the char is too wide or end
			{
				// Overflow after at least one fitting character, or all the text fitted. At Size
				// 10 with width 12, "abc" fits 5 + 5, the third character would make 15, so i
				// stops at 2 and 2 is returned. Empty text returns 0 here.
				len = i;
			}
			else if (lastIndex == 0)
			{
				// Reached when the first character alone is wider than width. The text is then cut
				// after the first space, CR or LF, or taken whole if there is none, so at least
				// one character is returned.
				if (whiteSpaceIndex == 0)
				{
					int idx = text.IndexOfAny(whiteSpace, whiteSpaceIndex);
					if (idx == -1)
						len = text.Length;
					else
						len = idx + 1;
				}
				else
				{
					len = whiteSpaceIndex + 1;
				}
			}
			else
			{
				len = lastIndex + 1;
			}

			return len;
		}

		internal override byte[] EditSelection(PdfEncoding encoding, string text, double[] baselineOffsets, bool optimizeWidths)
		{
			byte[] textBytes;
			// Without offsets the whole text becomes one hex string of four hex digits per UTF-16
			// unit, high byte first, so 'A' gives <0041>.
			if (baselineOffsets == null || baselineOffsets.Length == 0)
			{
				StringBuilder textBuilder = new StringBuilder("<");
				for (int i = 0; i < text.Length; i++)
				{
					int charCode = text[i];
					StringBuilder index = textBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", new Object[]
					{
						(charCode >> 8) & 0xFF,
						charCode & 0xFF
					});
				}
				StringBuilder index2 = textBuilder.Append(">");
				textBytes = encoding.DisconnectGroup(textBuilder.ToString());
			}
			else
			{
				StringBuilder textBuilder = new StringBuilder();
				StringBuilder index3 = textBuilder.Append("<");

				// textMinX holds where the previous character started. For each later character,
				// the gap to its offset minus the previous character's nominal width becomes a
				// number between hex runs.
				double textMinX = baselineOffsets[0];
				double textMaxX;
				double charWidth = 0;
				for (int i = 0; i < text.Length; i++)
				{
					// Characters past the end of baselineOffsets get no adjustment and simply run
					// on.
					if (i > 0 && i < baselineOffsets.Length)
					{
						charWidth = Size * GetCharWidth(text[i - 1]) / 1000;
						textMaxX = baselineOffsets[i];
						// NaN means no position is given: the nominal advance is assumed and no
						// number is written.
						if (double.IsNaN(textMaxX))
						{
							textMaxX = textMinX + charWidth;
						}
						else
						{
							StringBuilder index4 = textBuilder.Append(">");
							// Adjustment in thousandths of text space, negated so that a wider gap
							// gives a negative value. At Size 10 with offsets [0, 7] and text
							// "ab", 'a' is 5 wide and the gap is 7, so -(7 - 0 - 5) * 1000 / 10 =
							// -200 and the output is <0061>-200<0062>.
							double posItemId = -(textMaxX - textMinX - charWidth) * 1000 / Size;
							StringBuilder index5 = textBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####}", posItemId);
							StringBuilder index6 = textBuilder.Append("<");
						}
						// Moves the start to the given offset or, after NaN, to the nominal end of
						// the previous character.
						textMinX = textMaxX;
					}

					int charCode = text[i];
					StringBuilder index7 = textBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", new Object[]
					{
						(charCode >> 8) & 0xFF,
						charCode & 0xFF
					});
				}
				StringBuilder index8 = textBuilder.Append(">");

				textBytes = encoding.DisconnectGroup(textBuilder.ToString());
			}
			return textBytes;
		}

		internal override byte[] ShowStub(string text, double textWidth, bool shouldOptimize)
		{
			// Spaces are counted so the difference between textWidth and TestRegistry(text) can be
			// split evenly among them.
			int spaceCount = 0;
			for (int i = 0; i < text.Length; i++)
				if (text[i] == ' ')
					spaceCount++;

			string repeatStr = "";
			if (spaceCount > 0)
			{
				// Example: textWidth 100, TestRegistry 90, two spaces and Size 10 give 1000 * 10 /
				// 2 / 10 = 500, so each space is preceded by >-500<.
				double correction = 1000 * (textWidth - TestRegistry(text)) / spaceCount / Size;
				repeatStr = string.Format(CultureInfo.InvariantCulture, ">-{0:0.######}<", correction);
			}

			StringBuilder textBuilder = new StringBuilder("<");
			for (int i = 0; i < text.Length; i++)
			{
				// The number goes before the space's own hex code. With no spaces, repeatStr stays
				// empty and the output is a single hex run.
				if (text[i] == ' ')
					textBuilder.Append(repeatStr);

				int charCode = text[i];

				textBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (charCode >> 8) & 0xFF, charCode & 0xFF);
			}
			textBuilder.Append(">");

			// Unlike EditSelection, this uses TreeNodeOptions.OpenProcess rather than an encoding
			// passed in.
			return TreeNodeOptions.OpenProcess.DisconnectGroup(textBuilder.ToString());
		}

		#endregion
	}

	#endregion

	#region Text Line Collection Item

	/// <summary>
	/// Line used by ActivatorEditor for LeftToRight text; DisableToolbox produces the next line of
	/// the same kind.
	/// </summary>
	internal class Builder : ResourceDesigner
	{
		internal Builder()
		{
		}

		/// <summary>
		/// Concatenates each entry's DisconnectGroup in stored order, which can differ from arrival
		/// order because of JoinTextFile.
		/// </summary>
		public override string Text
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				for (int i = 0; i < _entries.Count; i++)
				{
					builder.Append(_entries[i].DisconnectGroup);
				}
				return builder.ToString();
			}
		}

		/// <summary>
		/// True when the last entry's ExitTextFile is RegistryType.currentHandler, the same test
		/// LoadRegistry uses to start a new line after a PrintDrive item.
		/// </summary>
		internal override bool LoadRegistry
		{
			get
			{
				if (_entries.Count <= 0)
					return false;
				return _entries[_entries.Count - 1].ExitTextFile == RegistryType.currentHandler;
			}
		}

		internal override ResourceDesigner DisableToolbox()
		{
			return new Builder();
		}

		/// <summary>
		/// BuilderEditorAdvanced items are always appended. Any other item is appended when it
		/// starts a run, and each later item of that run is inserted at the run's first index, so
		/// the run ends up reversed. For example, X, Y, Z and then an advanced A are stored as Z,
		/// Y, X, A.
		/// </summary>
		internal override void JoinTextFile(ClientHelper item)
		{
			if (item.CopyStream == ProcessTab.BuilderEditorAdvanced)
			{
				_entries.Add(item);
			}
			else if (_lastSpaceItem == null || _lastSpaceItem.CopyStream == ProcessTab.BuilderEditorAdvanced)
			{
				_entries.Add(item);
				// Records where the current run began; later items of the run are inserted at this
				// index, which stays fixed until a new run starts.
				_lastSpaceItemIndex = _entries.Count - 1;
			}
			else
			{
				_entries.Insert(_lastSpaceItemIndex, item);
			}
			_lastSpaceItem = item;
		}
	}

	#endregion

	#region Text Line Collection Item Enumerators

	/// <summary>
	/// Base for text runs. It holds text, font and direction, and gives no-op or empty defaults
	/// that ActivatorEditor overrides.
	/// </summary>
	internal class EmulatorEditor
	{
		protected PdfTextDirection _key;
		protected string _text;
		protected PdfFont _font;

		protected EmulatorEditor(string text, PdfFont font)
		{
			_text = text;
			_font = font;

			// LeftToRight by default; ActivatorEditor reads this to choose the line type and the
			// walk order.
			_key = PdfTextDirection.LeftToRight;
		}

		internal PdfTextDirection SplitContext
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
			}
		}

		internal string Unregister
		{
			get
			{
				return _text;
			}
		}

		internal PdfFont ExitTextFile
		{
			get
			{
				return _font;
			}
		}

		internal virtual void CheckNode(char[] flags)
		{
		}

		internal virtual void JoinComponent(char[] flags)
		{
		}

		internal virtual void RebuildResource(ClientHelper item)
		{
		}

		/// <summary>
		/// Passes a null ratio array and true for ignoreLastSpaceItem.
		/// </summary>
		internal double ReplaceAspect()
		{
			return ReplaceAspect(null, true);
		}

		internal virtual double ReplaceAspect(double[] ratio, bool ignoreLastSpaceItem)
		{
			return 0;
		}

		internal virtual PdfTextLineCollection LoadRegistry(PdfStringLayoutOptions slo)
		{
			return null;
		}

		internal virtual PdfTextLine EditContext()
		{
			return null;
		}

		internal virtual bool DisableToolbox(Stream writer, byte[] wordSpacingBytes, byte[] charSpacingBytes, double spacingCorrection)
		{
			return false;
		}

		internal virtual void JoinTextFile(Stream writer, byte[] wordSpacingBytes, byte[] charSpacingBytes, string text, PdfTextRenderingMode textRenderingMode, double characterSpacing, double[] baselineOffsets, double wordSpacing, double spaceCorrection)
		{
		}

		/// <summary>
		/// When ClientHelper.EditSelection accepts the text and font, the EmulatorStream item list
		/// is wrapped in an ActivatorEditor with the given direction. Otherwise a ClientToken gets
		/// the raw text, and the direction is not passed on.
		/// </summary>
		internal static EmulatorEditor PrintDrive(string text, PdfFont font, PdfTextDirection textDirection)
		{
			if (font == null)
				throw new ArgumentNullException("font cannot be null.");

			if (ClientHelper.EditSelection(text, font))
				return new ActivatorEditor(new EmulatorStream(text, font, textDirection).ReplaceAspect(), textDirection);

			return new ClientToken(text, font);
		}
	}

	/// <summary>
	/// Holds a run as a list of ClientHelper items; the base text and font stay "" and null, and
	/// all measuring and writing goes through the items.
	/// </summary>
	internal class ActivatorEditor : EmulatorEditor
	{
		private List<ClientHelper> _items;

		internal ActivatorEditor(List<ClientHelper> items, PdfTextDirection textDirection)
			: base("", null)
		{
			_items = items;
			_key = textDirection;
		}

		internal List<ClientHelper> CopyStream
		{
			get
			{
				return _items;
			}
		}

		internal override void RebuildResource(ClientHelper item)
		{
			_items.Add(item);
		}

		/// <summary>
		/// Drops leading items whose ExitTextFile is nameMap or currentHandler, stopping at the
		/// first other item; an all-matching list ends empty.
		/// </summary>
		internal override void CheckNode(char[] flags)
		{
			while (_items.Count > 0)
			{
				if (_items[0].ExitTextFile != RegistryType.nameMap && _items[0].ExitTextFile != RegistryType.currentHandler)
					break;
				_items.RemoveAt(0);
			}
		}

		/// <summary>
		/// Same trimming as CheckNode, working from the end of the list.
		/// </summary>
		internal override void JoinComponent(char[] flags)
		{
			while (_items.Count > 0)
			{
				if (_items[_items.Count - 1].ExitTextFile != RegistryType.nameMap && _items[_items.Count - 1].ExitTextFile != RegistryType.currentHandler)
					break;
				_items.RemoveAt(_items.Count - 1);
			}
		}

		/// <summary>
		/// Plain sum of each item's DisableToolbox(ignoreLastSpaceItem).
		/// </summary>
		internal override double ReplaceAspect(double[] ratio, bool ignoreLastSpaceItem)
		{
			double width = 0;

			for (int i = 0; i < _items.Count; i++)
			{
				width += _items[i].DisableToolbox(ignoreLastSpaceItem);
			}

			return width;
		}

		/// <summary>
		/// Greedy line breaking against slo.Width. PrintDrive items never cause a wrap and can
		/// drive the remaining width below zero, and one whose ExitTextFile is currentHandler
		/// closes the line. Any other item wraps only if it is wider than what is left and the line
		/// already holds something, so an oversized item on an empty line stays there.
		/// </summary>
		internal override PdfTextLineCollection LoadRegistry(PdfStringLayoutOptions slo)
		{
			List<PdfTextLine> _lines = new List<PdfTextLine>();
			ResourceDesigner lineItem = null;
			ActivityStream editableList = null;
			// LeftToRight uses Builder lines and walks items in order; other directions use
			// ComponentService lines and the reversed TreeNodeContext walk.
			if (_key == PdfTextDirection.LeftToRight)
			{
				lineItem = new Builder();
				editableList = new NodeInvoker(_items);
			}
			else
			{
				lineItem = new ComponentService();
				editableList = new TreeNodeContext(_items);
			}

			_lines.Add(lineItem);

			// Example with width 20 and items 8, 8, 8: two items go on the first line, leaving 4.
			// The third is wider than 4, so it starts a new line with 12 left.
			double width = slo.Width;
			bool lastLineIsEmpty = true;

			ClientHelper scopeItem = null;
			while ((scopeItem = editableList.ShowDirectory()) != null)
			{
				double scopeItemWidth = scopeItem.DisableToolbox(true);

				if (scopeItem.PrintDrive)
				{
					lastLineIsEmpty = false;
					lineItem.JoinTextFile(scopeItem);
					width -= scopeItemWidth;

					// A forced break leaves a fresh empty line, so text ending in such an item
					// yields a trailing empty line in the collection.
					if (scopeItem.ExitTextFile == RegistryType.currentHandler)
					{
						lineItem = lineItem.DisableToolbox();
						_lines.Add(lineItem);
						width = slo.Width;
						lastLineIsEmpty = true;
					}
				}
				else
				{
					// lastLineIsEmpty is not reset on this wrap because the item is added to the
					// new line straight away.
					if (scopeItemWidth > width && !lastLineIsEmpty)
					{
						lineItem = lineItem.DisableToolbox();
						_lines.Add(lineItem);
						width = slo.Width;
					}
					lineItem.JoinTextFile(scopeItem);
					width -= scopeItemWidth;
					lastLineIsEmpty = false;
				}

			}

			return new PdfTextLineCollection(_lines);
		}

		/// <summary>
		/// Puts every item on one line with no width check, still in direction order.
		/// </summary>
		internal override PdfTextLine EditContext()
		{
			ResourceDesigner line = null;
			ActivityStream editableList = null;
			if (_key == PdfTextDirection.LeftToRight)
			{
				line = new Builder();
				editableList = new NodeInvoker(_items);
			}
			else
			{
				line = new ComponentService();
				editableList = new TreeNodeContext(_items);
			}

			ClientHelper scopeItem = null;
			while ((scopeItem = editableList.ShowDirectory()) != null)
			{
				line.JoinTextFile(scopeItem);
			}

			return line;
		}

		/// <summary>
		/// Writes the items in stored order through a plain ResourceDesigner, whose JoinTextFile
		/// only appends. Neither the Builder run reversal nor the TreeNodeContext reversal applies
		/// here, and the result is always false.
		/// </summary>
		internal override bool DisableToolbox(Stream writer, byte[] wordSpacingBytes, byte[] charSpacingBytes, double spacingCorrection)
		{
			ResourceDesigner line = new ResourceDesigner();
			for (int i = 0; i < _items.Count; i++)
			{
				line.JoinTextFile(_items[i]);
			}

			line.EditContext(writer, wordSpacingBytes, charSpacingBytes, spacingCorrection);

			return false;
		}

		/// <summary>
		/// Needs at least one item, since character spacing, horizontal scaling and size all come
		/// from the first item's BatchBuildComponent. The items are written between the
		/// SortReference and ListQueue setup and ViewDeployment, with a spacing correction of 0.
		/// </summary>
		internal override void JoinTextFile(Stream writer, byte[] wordSpacingBytes, byte[] charSpacingBytes, string text, PdfTextRenderingMode textRenderingMode, double characterSpacing, double[] baselineOffsets, double wordSpacing, double spaceCorrection)
		{
			LineToken.SortReference(writer, (int)textRenderingMode, _items[0].BatchBuildComponent.CharacterSpacing, _items[0].BatchBuildComponent.HorizontalScaling, characterSpacing, wordSpacing, spaceCorrection);
			LineToken.ListQueue(writer, text, _items[0].BatchBuildComponent.Size);
			bool ret = DisableToolbox(writer, wordSpacingBytes, charSpacingBytes, 0);
			LineToken.ViewDeployment(writer);
		}

		#region Nested Classes

		/// <summary>
		/// Forward cursor over an item list. ShowDirectory returns the next item, then null from
		/// the end onward.
		/// </summary>
		private class ActivityStream
		{
			protected List<ClientHelper> _items;
			protected int _index;

			internal ActivityStream(List<ClientHelper> items)
			{
				_items = items;
				_index = 0;
			}

			internal virtual ClientHelper ShowDirectory()
			{
				ClientHelper item = null;
				if (_index < _items.Count)
				{
					item = _items[_index++];
				}
				return item;
			}
		}

		/// <summary>
		/// Walks the caller's list as it is.
		/// </summary>
		private class NodeInvoker : ActivityStream
		{
			internal NodeInvoker(List<ClientHelper> items)
				: base(items)
			{
			}
		}

		/// <summary>
		/// Walks a reversed copy, so the caller's list keeps its order; the list reference set by
		/// the base constructor is replaced at once.
		/// </summary>
		private class TreeNodeContext : ActivityStream
		{
			internal TreeNodeContext(List<ClientHelper> items)
				: base(items)
			{
				_items = new List<ClientHelper>();
				_items.AddRange(items);

				_items.Reverse();

				//set proper entire spaces order
				for (int i = 0; i < _items.Count; i++)
				{
					// Each run of consecutive BuilderEditorAdvanced items is reversed back,
					// keeping its original inner order. For example, a, S1, S2, b is reversed to
					// b, S2, S1, a, and fixing the run gives b, S1, S2, a.
					if (_items[i].CopyStream == ProcessTab.BuilderEditorAdvanced)
					{
						int j = i + 1;
						while (j < _items.Count)
						{
							if (_items[j].CopyStream != ProcessTab.BuilderEditorAdvanced)
								break;
							j++;
						}
						int chunkSize = j - i;
						if (chunkSize > 1)
							_items.Reverse(i, chunkSize);
						// Jumps to the run's last item so that the loop's i++ moves past the run.
						i = i + chunkSize - 1;
					}
				}
			}
		}

		#endregion
	}

	#endregion

	#region Render Item Printer

	/// <summary>
	/// Line of ClientHelper entries that measures itself and writes its entries; subclasses decide
	/// the entry order and which line follows.
	/// </summary>
	internal class ResourceDesigner : PdfTextLine
	{
		#region Fields

		protected List<ClientHelper> _entries;
		/// <summary>
		/// Most recent item added through Builder.JoinTextFile, with _lastSpaceItemIndex marking
		/// where its run started (-1 until set).
		/// </summary>
		protected ClientHelper _lastSpaceItem;
		protected int _lastSpaceItemIndex;

		#endregion

		#region .ctors

		internal ResourceDesigner()
			: base(null)
		{
			_entries = new List<ClientHelper>();
			_lastSpaceItem = null;
			_lastSpaceItemIndex = -1;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Full width including trailing PrintDrive entries, each measured with
		/// DisableToolbox(false).
		/// </summary>
		internal override double JoinComponent
		{
			get
			{
				double width = 0;
				for (int i = 0; i < _entries.Count; i++)
					width += _entries[i].DisableToolbox(false);

				return width;
			}
		}

		/// <summary>
		/// True when a PrintDrive entry lies between SplitContext and the last non-PrintDrive
		/// entry; trailing PrintDrive entries do not count, and an empty range gives false.
		/// </summary>
		internal override bool RebuildResource
		{
			get
			{
				int lastItemIndex = Unregister;
				for (int i = SplitContext; i <= lastItemIndex; i++)
				{
					if (_entries[i].PrintDrive)
						return true;
				}
				return false;
			}
		}

		internal virtual int SplitContext
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Index of the last entry whose PrintDrive is false, or -1 when there is none; EditContext
		/// and ReplaceAspect stop here and leave trailing PrintDrive entries out.
		/// </summary>
		internal virtual int Unregister
		{
			get
			{
				int lastItemIndex = _entries.Count - 1;
				while (lastItemIndex >= 0 && _entries[lastItemIndex].PrintDrive)
					lastItemIndex--;
				return lastItemIndex;
			}
		}

		/// <summary>
		/// Like JoinComponent, but leaving out trailing PrintDrive entries.
		/// </summary>
		internal override double ReplaceAspect
		{
			get
			{
				int lastItemIndex = Unregister;
				while (lastItemIndex >= 0 && _entries[lastItemIndex].PrintDrive)
				{
					lastItemIndex--;
				}

				double width = 0;
				for (int i = 0; i <= lastItemIndex; i++)
					width += _entries[i].DisableToolbox(false);

				return width;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The base line has no successor and returns null; Builder returns a new Builder.
		/// </summary>
		internal virtual ResourceDesigner DisableToolbox()
		{
			return null;
		}

		internal virtual void JoinTextFile(ClientHelper item)
		{
			_entries.Add(item);

		}

		internal override void EditContext(Stream writer, byte[] wordSpaceBytes, byte[] charSpaceBytes, double spacingCorrection)
		{
			double spaceCorrection = 0;
			int firstItemIndex = SplitContext;
			int lastItemIndex = Unregister;

			// A positive spacingCorrection is taken as the width to fill. The space left after the
			// entries is spread evenly over the PrintDrive entries, skipping entries whose
			// ExitTextFile is currentHandler. For example, a target of 100 and entries totalling
			// 90, two of them PrintDrive, put 5 after each.
			if (spacingCorrection > 0)
			{
				int spaceCorrectionItemCount = 0;
				double spaceCorrectionWidth = 0;

				for (int i = firstItemIndex; i <= lastItemIndex; i++)
				{
					if (_entries[i].ExitTextFile != RegistryType.currentHandler)
					{
						if (_entries[i].PrintDrive)
							spaceCorrectionItemCount++;

						spaceCorrectionWidth += _entries[i].DisableToolbox(true);
					}
				}

				if (spaceCorrectionItemCount > 0)
				{
					spaceCorrection = (spacingCorrection - spaceCorrectionWidth) / spaceCorrectionItemCount;
					// Once spread, the value is cleared so it is not also passed to every entry.
					// With no PrintDrive entries it passes through unchanged.
					spacingCorrection = 0;
				}
			}

			double printedWidth = 0;
			for (int i = firstItemIndex; i <= lastItemIndex; i++)
			{
				if (_entries[i].ExitTextFile != RegistryType.currentHandler)
				{
					_entries[i].SplitContext(writer, wordSpaceBytes, charSpaceBytes, spacingCorrection);

					printedWidth += _entries[i].DisableToolbox(true);

					// A share of zero or less, when the entries are already as wide as the target,
					// writes no extra move.
					if (_entries[i].PrintDrive && spaceCorrection > 0)
					{
						LineToken.JoinDirectory(writer, spaceCorrection, 0);
						printedWidth += spaceCorrection;
					}
				}
			}

			// JoinDirectory gets the negated total of the widths and extra moves written for this
			// line, offsetting all of them.
			LineToken.JoinDirectory(writer, -printedWidth, 0);
		}

		#endregion
	}

	#endregion
}
