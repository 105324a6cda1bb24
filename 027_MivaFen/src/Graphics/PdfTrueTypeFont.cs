/*
 * Turns a TrueType or OpenType font into PDF output. The font comes either from an existing PDF
 * font dictionary or from a file, stream or system Font that is parsed into an OtfFont. The file,
 * stream and Font constructors build a parser table list from OtfParser.handlerID plus the feature
 * set and parse the font. InitializeFont then generates the PDF dictionary from that OtfFont, and
 * LoadFontMetrics reads widths and descriptor metrics back out of it. Text methods take one of
 * three routes: the ExitActivity layout delegates to PdfFont, a loaded OtfFont yields two-byte
 * glyph indexes, and otherwise the encoding maps characters. Drawn glyphs are registered with the
 * OtfFont and recorded in the descendant font's W array, and AllocateCondition can attach a parsed
 * font to one built from a dictionary alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents embedded TrueType font.
	/// </summary>
	public class PdfTrueTypeFont : PdfFont
	{
		/// <summary>
		/// Null when the font was built from a dictionary without loading its font file; most text
		/// and width methods branch on this to choose glyph-index output over encoding output.
		/// </summary>
		protected OtfFont otfFont = null;

		/// <summary>
		/// Feature set passed to every glyph lookup (ResolveToolbox, JoinBookmark,
		/// PublishMenuItem); the constructors replace it with the caller's features or a fresh
		/// empty set.
		/// </summary>
		internal PdfTrueTypeFontFeatures firstNode = new PdfTrueTypeFontFeatures();

		/// <summary>
		/// Filled by LoadWidths as a flat list read three entries at a time; GetCharWidth consults
		/// it only when otfFont is null.
		/// </summary>
		private ushort[] widths = null; // (code1 code2 width) *
		/// <summary>
		/// When true, CleanSolution also hands the source text to otfFont.UpdateNetwork besides the
		/// glyph indexes.
		/// </summary>
		protected bool enableTextCopy = false;
		bool fontSubset = false;
		/// <summary>
		/// Returned by Name; set from otfFont.Enable when a font file is parsed, otherwise from the
		/// dictionary.
		/// </summary>
		string baseFontName = null;


		/// <summary>
		/// Initialize new instance of PdfTrueTypeFont class.
		/// </summary>
		/// <param name="fontDictionary">PDF object that represents font.</param>
		/// <param name="loadFontFile">Determines whether embedded font file is loaded.</param>
		internal PdfTrueTypeFont(PdfCosDictionary fontDictionary, bool loadFontFile)
		{
			// cosFont must be set first because every lookup below, and LoadFontMetrics at the
			// end, reads from CosFont.
			cosFont = fontDictionary;

			PdfCosDictionary fontDescriptor = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor != null)
			{
				PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;

				//******load font
				if (fontFile2 != null && loadFontFile)
				{
					// Parses the embedded font file from offset 0 with no extra table list, unlike
					// the stream constructors which pass handlerID plus feature tables.
					OtfStreamParser otfstreamParser = new OtfStreamParser(fontFile2.DecodedStream, 0, null);

					otfFont = otfstreamParser.LoadFont();
					baseFontName = otfFont.Enable;
				}
				else
				{
					// Without a parsed font file the name comes from a dictionary entry with its
					// first character removed, and anything up to and including the marker found
					// below is stripped off.
					baseFontName = fontDictionary.ViewCommand(ClientSettings.CloneDirectory(68775), ClientSettings.CloneDirectory(131)).Substring(1);
					//remove subset prefix
					int index = baseFontName.IndexOf(ClientSettings.CloneDirectory(25386));
					if (index != -1)
						baseFontName = baseFontName.Substring(index + 1);
				}
			}

			// Encoding may be given either directly as a name or as a dictionary whose
			// BaseEncoding entry holds the name; if neither is present an empty name is passed on.
			PdfCosName encoding = fontDictionary[PdfNames.Encoding] as PdfCosName;
			if (encoding == null)
			{
				PdfCosDictionary encodingDict = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDict != null)
				{
					encoding = encodingDict[PdfNames.BaseEncoding] as PdfCosName;
				}
			}
			string baseEncodingName = encoding != null ? encoding.Value : "";

			this.encoding = PdfEncoding.HideTeltanex(baseEncodingName);

			// Text copy is switched on regardless of how the font was found, so CleanSolution will
			// pass text to otfFont.UpdateNetwork whenever otfFont exists.
			enableTextCopy = true;

			// Runs last because it reads the widths and the font descriptor from the dictionary
			// assigned above.
			LoadFontMetrics();
		}


		/// <summary>
		/// Initialize new instance of PdfTrueTypeFont class.
		/// </summary>
		/// <param name="fontPath">Path to true type font.</param>
		/// <param name="fontIndex">Index of the font in the font file.</param>
		/// <param name="size">Font size in points.</param>
		internal PdfTrueTypeFont(string fontPath, int fontIndex, double size, bool firstOption, bool secondOption, PdfTrueTypeFontFeatures features)
		{
			// The finally block disposes the stream whether or not loading throws, so
			// LoadFromStream must finish reading the font before it returns.
			FileStream fontStream = new FileStream(fontPath, FileMode.Open, FileAccess.Read, FileShare.Read);

			try
			{
				LoadFromStream(fontStream, fontIndex, size, firstOption, secondOption, features);
			}
			finally
			{				
				if (fontStream != null)
				{
					((IDisposable)fontStream).Dispose();
				}
			}
		}


		/// <summary>
		/// Initialize new instance of PdfTrueTypeFont class.
		/// </summary>
		/// <param name="fontStream">Stream containing true type font.</param>
		/// <param name="fontIndex">Index of the font in the font stream.</param>
		/// <param name="size">Font size in points.</param>
		internal PdfTrueTypeFont(Stream fontStream, int fontIndex, double size, bool firstOption, bool secondOption, PdfTrueTypeFontFeatures features)
		{
			// The caller keeps ownership of the stream; unlike the path-based constructor, it is
			// not disposed here.
			LoadFromStream(fontStream, fontIndex, size, firstOption, secondOption, features);
		}


		/// <summary>
		/// Takes the parsed font, dictionary, metrics and encoding from the source but starts with
		/// an empty feature set; baseFontName and widths are not taken over.
		/// </summary>
		internal PdfTrueTypeFont(PdfTrueTypeFont source)
		{
			this.Size = source.Size;

			otfFont = source.ResolveAspect;
			cosFont = source.CosFont;
			fontMetrics = source.fontMetrics;
			encoding = source.CopyTreeNode;

			enableTextCopy = source.enableTextCopy;
			this.fontSubset = source.fontSubset;

			firstNode = new PdfTrueTypeFontFeatures();
		}


		/// <summary>
		/// Initialize new instance of PdfTrueTypeFont class.
		/// </summary>
		/// <param name="font">System font.</param>
		internal PdfTrueTypeFont(Font font, bool firstOption)
			: this(font, firstOption, false, null)
		{
		}


		/// <summary>
		/// Same table-building and parse sequence as LoadFromStream, but the font data comes from a
		/// system Font through OtfGdiParser.
		/// </summary>
		internal PdfTrueTypeFont(Font font, bool firstOption, bool secondOption, PdfTrueTypeFontFeatures features)
		{
			// Size is taken in points from the system Font, so later width math (width * Size /
			// 1000) yields points.
			this.Size = font.SizeInPoints;

			int[] tables = OtfParser.handlerID;

			//set features
			if (features == null)
				features = new PdfTrueTypeFontFeatures();
			this.firstNode = features;
			int[] addTables = features.DisposeMethod();
			if (addTables.Length != 0)
			{
				// A new array is built so the shared static OtfParser.handlerID array is not
				// written to; e.g. 10 base tables and 2 feature tables give a 12-entry list with
				// the feature tables last.
				int[] allTables = new int[tables.Length + addTables.Length];
				Array.Copy(tables, allTables, tables.Length);
				Array.Copy(addTables, 0, allTables, tables.Length, addTables.Length);

				tables = allTables;
			}

			OtfGdiParser otfGdiParser = new OtfGdiParser(font, tables);
			otfFont = otfGdiParser.SelectTreeNode(features, secondOption);

			// secondOption is also passed to SelectTreeNode above, so both the parse and the
			// generated dictionary see the same flag.
			InitializeFont(firstOption, secondOption);
		}
       

		internal OtfFont ResolveAspect
		{
			get
			{
				return otfFont;
			}
			set
			{
				otfFont = value;
			}
		}


		internal override bool ListBuilder
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets or sets weight of the font.
		/// </summary>
		public override bool Bold
		{
			get
			{
				return bold;
			}
			set
			{
				bold = value;
				// Rewrites the BaseFont name in the dictionary on every change, so the PDF name
				// follows the current bold and italic flags.
				UpdateStyleName();
			}
		}

		/// <summary>
		/// Gets or sets style of the font. If italic is equal to true font style is made italic.
		/// </summary>
		public override bool Italic
		{
			get
			{
				return italic;
			}
			set
			{
				italic = value;
				UpdateStyleName();
			}
		}

		/// <summary>
		/// Enable of disable font subset. By default set to <c>false</c>.
		/// </summary>
		public bool EnableFontSubset
		{
			get
			{
				return fontSubset;
			}
			set
			{
				fontSubset = value;
				// Requires a parsed otfFont; the flag is pushed to it and ConnectIcon then adds or
				// removes the name prefix to match.
				otfFont.ResolveAspect = fontSubset;
				ConnectIcon(fontSubset);
			}
		}


		internal override double DisableDevice
		{
			get
			{
				// Fallback used when neither descriptor key yields a non-negative value.
				double height = 750;

				PdfCosDictionary fontDescriptor = null;
				// ExitActivity selects where the descriptor lives: directly in the font dictionary
				// when true, inside the first DescendantFonts entry when false.
				if (ExitActivity)
				{
					fontDescriptor = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
				}
				else
				{
					fontDescriptor = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)
						[PdfNames.FontDescriptor] as PdfCosDictionary;
				}

				// Reads the same descriptor key that LoadFontMetrics stores as height, and falls
				// back to the key it stores as descent; -1 is the marker for a missing entry.
				height = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66263), -1);

				if (height < 0)
				{
					height = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66312), -1);

					if (height < 0)
					{
						height = 750;
					}
				}

				// Converts from 1000-unit glyph space to points; e.g. Size 12 with a value of 750
				// gives 9.
				return Size * height / 1000;
			}
		}


		internal override double NavigateLine
		{
			get
			{
				double lineHeight = Size;

				// Ascent plus the magnitude of descent; e.g. 905 and -212 give 1117.
				double emWidth = this.fontMetrics.Ascent + Math.Abs(this.fontMetrics.Descent);

				// Only fonts taller than 1000 units stretch the line; with 1117 and Size 10 the
				// line height is 11.17, while a font of 950 units keeps the line height at Size.
				if (emWidth > 1000)
				{
					lineHeight = emWidth / 1000 * Size;
				}

				return lineHeight;
			}
		}

		internal override bool ExitActivity
		{
			get
			{
				// Compares a dictionary entry against a fixed name; the result decides between the
				// top-level and descendant-font layouts used throughout this class.
				return this.CosFont.ViewCommand(ClientSettings.CloneDirectory(439), "") == ClientSettings.CloneDirectory(20767);
			}
		}

		internal int CloseDockingPane
		{
			get
			{
				// Needs a parsed otfFont; reads the em size from its head table.
				return this.otfFont.HeadTable.UnitsPerEm;
			}
		}

		public string Name
		{
			get
			{
				return this.baseFontName;
			}
		}


		private void LoadFromStream(Stream fontStream, int fontIndex, double size, bool firstOption,
            bool secondOption, PdfTrueTypeFontFeatures features)
		{
			//******load font
			this.Size = size;

			//set features
			if (features == null)
				features = new PdfTrueTypeFontFeatures();
			this.firstNode = features;
			// Tables are assembled the same way as in the Font constructor: base handler list
			// first, feature tables appended into a fresh array.
			int[] tables = OtfParser.handlerID;
			int[] addTables = this.firstNode.DisposeMethod();
			if (addTables.Length != 0)
			{
				int[] allTables = new int[tables.Length + addTables.Length];
				Array.Copy(tables, allTables, tables.Length);
				Array.Copy(addTables, 0, allTables, tables.Length, addTables.Length);

				tables = allTables;
			}

			OtfStreamParser otfStreamParser =
				new OtfStreamParser(fontStream, fontIndex, tables);

			otfFont = otfStreamParser.SelectTreeNode(this.firstNode, secondOption);

			// Must follow SelectTreeNode because InitializeFont reads otfFont.Enable and calls
			// otfFont.ResolveQueue.
			InitializeFont(firstOption, secondOption);
		}


		// Common constructor logic
		private void InitializeFont(bool firstOption, bool secondOption)
		{
			// Fonts built from a file, stream or system Font start with subsetting and text copy
			// switched on.
			fontSubset = true;
			enableTextCopy = true;
			this.encoding = DatabaseSerializer.AttachConfig;
			baseFontName = otfFont.Enable;

			//******writes font file to font descriptor **********
			cosFont = otfFont.ResolveQueue(firstOption, secondOption);
			LoadFontMetrics();
		}

		private void UpdateStyleName()
		{
			string baseFont = cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			// Everything from the last comma on is treated as an old style suffix and dropped
			// before a new one is appended; clearing both flags leaves the name with no suffix.
			int index = baseFont.LastIndexOf(',');
			if (index != -1)
			{
				baseFont = baseFont.Substring(0, index);
			}

			if (bold || italic)
			{
				// One shared separator is added before the bold and italic parts, so bold plus
				// italic adds three pieces in the order separator, bold, italic.
				baseFont = baseFont + ClientSettings.CloneDirectory(68680);
				if (bold)
				{
					baseFont = baseFont + ClientSettings.CloneDirectory(68683);
				}
				if (italic)
				{
					baseFont = baseFont + ClientSettings.CloneDirectory(68692);
				}
			}

			// Update base font
			this.cosFont[PdfNames.BaseFont] = new PdfCosName(baseFont);

			// Update font descriptor (if top-level)
			PdfCosDictionary fontDescriptor =
				this.cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

			// If null, try DescendantFonts (Type0)
			if (fontDescriptor == null)
			{
				// The descendant BaseFont is only updated when there is no top-level descriptor,
				// which is the case this branch handles.
				PdfCosArray descendantFonts = this.cosFont[PdfNames.DescendantFonts] as PdfCosArray;
				if (descendantFonts != null && descendantFonts.Length > 0)
				{
					PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
					descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
					fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
				}
			}

			if (fontDescriptor != null)
			{
				fontDescriptor[PdfNames.FontName] = new PdfCosName(baseFont);
			}
		}


		private void LoadFontMetrics()
		{
			// Widths are loaded first and independently of the descriptor, so a font without a
			// descriptor still gets its width table.
			LoadWidths();

			PdfCosDictionary fontDescriptor = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			// When there is no top-level descriptor, the first DescendantFonts entry is tried
			// instead.
			if (fontDescriptor == null)
			{
				// Type0
				PdfCosArray descendantFonts = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
				if (descendantFonts != null)
				{
					PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
					if (descendantFont != null)
					{
						fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
					}
				}
			}

			// If no descriptor is found anywhere, fontMetrics keeps whatever value it already had.
			if (fontDescriptor != null)
			{
				string fontName = ComponentTable.DisconnectFile(fontDescriptor.ViewCommand(ClientSettings.CloneDirectory(66244), ClientSettings.CloneDirectory(131)).Substring(1));

				PdfCosArray fontBbox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;
				if (fontBbox == null)
				{
					// A missing bounding box is replaced by four zeros so the metrics constructor
					// still receives a four-value box.
					fontBbox = new PdfCosArray(new double[4]);
				}

				// Every metric defaults to 0 when its descriptor entry is absent.
				double height = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66263), 0);
				double cascdavgemsize = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66278), 0);
				double cascdunitsperem = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66295), 0);
				double descent = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66312), 0);
				double capHeight = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66333), 0);
				double strikeoutsize = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66350), 0);
				double strikeoutposition = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66363), 0);
				double underlineposition = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66376), 0);
				double underlinesize = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66395), 0);

				this.fontMetrics = new PdfFontMetrics(fontName, height, cascdavgemsize, cascdunitsperem,
					  descent, capHeight, strikeoutsize, strikeoutposition, underlineposition,
					  underlinesize, fontBbox.UnregisterSymbol());
			}
		}


		private void LoadWidths()
		{
			// Collects flat triples of first code, last code and width; every branch below appends
			// whole triples.
			List<ushort> nodes = new List<ushort>();

			// New simple font
			PdfCosArray widthsArray = this.CosFont[PdfNames.Widths] as PdfCosArray;
			PdfCosArray wArray = null;
			PdfCosNumber defaultWidth = null;

			// With no top-level Widths array, the W array and DW number of the first descendant
			// font are read instead.
			if (widthsArray == null)
			{
				PdfCosArray descendantFonts = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;

				if (descendantFonts != null)
				{
					PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
					if (descendantFont != null)
					{
						wArray = descendantFont[PdfNames.W] as PdfCosArray;
						defaultWidth = descendantFont[PdfNames.DW] as PdfCosNumber;
					}
				}
			}

			if (widthsArray != null)
			{
				//simple font
				int charCode = this.CosFont.ChangeConnection(ClientSettings.CloneDirectory(68705), 0);
				for (int index = 0; index < widthsArray.Length; index++)
				{
					double width = widthsArray.GetElementAsNumber(index);

					nodes.Add((ushort)charCode);
					nodes.Add((ushort)charCode);
					// Cast to ushort drops any fractional part of the width.
					nodes.Add((ushort)width);

					charCode++;
				}
			}
			else if (wArray != null)
			{
				//CID font
				for (int index = 0; index < wArray.Length; )
				{
					ushort firstCode = (ushort)wArray.GetElementAsNumber(index);
					// The element after a start code is either an array of widths for consecutive
					// codes or an end code followed by one shared width.
					PdfCosArray glyphWidths = wArray[index + 1] as PdfCosArray;
					if (glyphWidths != null)
					{
						// Array form
						int count = glyphWidths.Length;
						// Array form: e.g. 5 [100 200] becomes (5,5,100) and (6,6,200), then the
						// index moves past the code and the array.
						for (ushort offset = 0; offset < count; offset++)
						{
							ushort width = (ushort)glyphWidths.GetElementAsNumber(offset);
							nodes.Add((ushort)(firstCode + offset));
							nodes.Add((ushort)(firstCode + offset));
							nodes.Add(width);
						}

						index += 2; // Skip width array
					}
					else
					{
						// Range form
						ushort lastCode = (ushort)wArray.GetElementAsNumber(index + 1);
						ushort width = (ushort)wArray.GetElementAsNumber(index + 2);
						nodes.Add(firstCode);
						nodes.Add(lastCode);
						nodes.Add(width);

						index += 3;
					}
				}
			}
			else if (defaultWidth != null)
			{
				// Add default width as a range
				nodes.Add(0);
				nodes.Add(ushort.MaxValue);
				nodes.Add((ushort)defaultWidth.Value);
			}

			// An empty array results when the dictionary has none of these entries, so
			// GetCharWidth will fall back to 1000 for every code.
			this.widths = nodes.ToArray();
		}


		internal PdfTrueTypeFont AllocateCondition()
		{
			PdfTrueTypeFont font = this;
			// Tries the embedded font file first, then a stream that OtfParser.DeleteNode supplies
			// for EnableToolbox; a successful load is stored on this instance as well.
			if (otfFont == null)
			{
				//****load otfFont

				PdfCosDictionary fontDescriptor = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

				if (fontDescriptor != null)
				{
					PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;

					//******load font
					if (fontFile2 != null)
					{
						OtfStreamParser otfstreamParser = new OtfStreamParser(fontFile2.DecodedStream, 0, null);

						otfFont = otfstreamParser.LoadFont();
					}
					else
					{
						Stream fontFileStream = OtfParser.DeleteNode(EnableToolbox, 0);

						if (fontFileStream != null)
						{
							OtfStreamParser otfstreamParser = new OtfStreamParser(fontFileStream);

							otfFont = otfstreamParser.LoadFont();
							fontFileStream = null;
						}
					}
				}
			}

			// When a font was parsed, returns a new font instead of this one; otherwise this
			// instance is returned unchanged.
			if (otfFont != null)
			{
				// The new font is built without loading the font file because the parsed otfFont
				// is attached directly on the next line.
				font = new PdfTrueTypeFont(this.CosFont, false);
				font.otfFont = otfFont;

				// The dictionary is regenerated from the parsed font with both options set, and
				// metrics are reloaded from it, replacing the ones the constructor read from the
				// old dictionary.
				font.cosFont = otfFont.ResolveQueue(true, true);

				font.Size = this.Size;

				font.LoadFontMetrics();
			}

			return font;
		}


		internal override double NavigatePage(string text)
		{
			if (ListBuilder)
			{
				double length = 0.0;

				if (text != null)
				{
					if (text.Length == 1)
					{
						length = GetCharWidth(text[0]);
					}
					else
					{
						int glyph1Index = otfFont.ResolveToolbox(text[0], this.firstNode);
						length = otfFont.DisconnectToolbar(glyph1Index);

						for (int index = 1; index < text.Length; index++)
						{
							int glyph2Index = otfFont.ResolveToolbox(text[index], this.firstNode);
							int position = otfFont.DisconnectToolbar(glyph2Index);
							length += position;

							short instance = otfFont.AllocateCondition(glyph1Index, glyph2Index);
							length += instance;

							glyph1Index = glyph2Index;
						}
					}
				}

				double extraWidth = 0.0;
				if (this.Bold)
				{
					// Extra width for bold italic text
					if (this.Italic)
					extraWidth = (Size / 10) * 0.39;
				}
				return (length * Size / 1000) + (extraWidth);
			}
			else
			{
				return base.NavigatePage(text);
			}
		}


		/// <summary>
		/// Converts text to PDF internal array of bytes based on codepage
		/// of font encoding or for OpenType font based on glyph indexes.
		/// </summary>
		/// <param name="text">Text to convert.</param>
		/// <returns>Returns PDF internal array of bytes.</returns>
		public override byte[] EncodeString(string text)
		{
			// Only null is rejected; an empty string yields an empty byte array on every route.
			if (text == null)
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(68726));
			}

			byte[] bytes = null;

			if (ExitActivity)
			{
				// The ExitActivity layout preprocesses the text and encodes it with the shared
				// AttachConfig encoding rather than this font's encoding.
				text = IncreasePackage(text);

                bytes = DatabaseSerializer.AttachConfig.DisableDevice(text);
			}
			else if (this.otfFont != null)
			{
				// Two bytes per character holding the glyph index high byte first; e.g. glyph
				// 0x0123 gives 0x01, 0x23.
				bytes = new byte[text.Length * 2];
				for (int index = 0; index < text.Length; index++)
				{
					int glyphIndex = otfFont.ResolveToolbox(text[index], this.firstNode);
					// A negative glyph index, meaning no glyph was found, leaves both bytes at
					// zero.
					if (glyphIndex >= 0)
					{
						bytes[2 * index] = (byte)((glyphIndex >> 8) & 0xFF);
						bytes[2 * index + 1] = (byte)(glyphIndex & 0xFF);
					}
				}
			}
			else
			{
				// Only when no parsed font exists does the font's own encoding map the characters.
				bytes = this.encoding.DisableDevice(text);
			}

			return bytes;
		}


		internal override byte[] CloneReference(PdfEncoding fontEncoding,
			string text, double[] positions, bool useOption)
		{
			byte[] fontBytes = null;

			if (ExitActivity)
			{
				return base.CloneReference(this.encoding, text, positions, useOption);
			}

			StringBuilder drawingCommands = new StringBuilder(ClientSettings.CloneDirectory(26196));

			if (this.otfFont != null)
			{
				// Characters are turned into code values and then mapped to glyph indexes with the
				// current features; the output count can differ from the character count.
				int[] glyphIndexes = ControlContext.Register(text);

				int[] indexzToDraw = otfFont.JoinBookmark(glyphIndexes, this.firstNode);

				if (positions == null || positions.Length == 0)
				{
					// Draw all glyphs as usual
					for (int index = 0; index < indexzToDraw.Length; index++)
					{
						// Without positions every glyph with a non-negative index is written as
						// two bytes, high byte first.
						if (indexzToDraw[index] >= 0)
							drawingCommands.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(66414),
								(indexzToDraw[index] >> 8) & 0xFF, indexzToDraw[index] & 0xFF);
					}
				}
				else
				{
					// Positions are absolute; the first entry only sets the start, and later
					// entries produce adjustments relative to where the previous glyph ends.
					double glyphPosition = positions[0];
					for (int index = 0; index < indexzToDraw.Length; index++)
					{
						// Glyphs beyond the end of positions get no adjustment and follow on with
						// their natural spacing.
						if (index > 0 && index < positions.Length)
						{
							// Previous glyph width in the same units as positions; e.g. Size 10
							// and width 500 give 5.
							double prevGlyphWidth = this.Size * this.SortTemplate(indexzToDraw[index - 1]) / 1000;
							double glyphOffset = positions[index];
							// A NaN position means the glyph sits where it would naturally fall,
							// so no adjustment is written but the running position still advances.
							if (double.IsNaN(glyphOffset))
							{
								glyphOffset = glyphPosition + prevGlyphWidth;
							}
							else
							{
								drawingCommands.Append(ClientSettings.CloneDirectory(26199));
								// Gap beyond the natural position converted back to 1000-unit
								// glyph space and negated; e.g. position 0, previous width 5,
								// offset 7 and Size 10 give -(7 - 0 - 5) * 1000 / 10 = -200.
								double delta = -(glyphOffset - glyphPosition - prevGlyphWidth) * 1000 / this.Size;

								drawingCommands.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(66443), delta);
								drawingCommands.Append(ClientSettings.CloneDirectory(26196));
							}
							// Tracking the last position, not the sum of widths, keeps each later
							// offset measured against the previous glyph's placement.
							glyphPosition = glyphOffset;
						}

						int glyphIndex = indexzToDraw[index];
						drawingCommands.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(66414),
							(glyphIndex >> 8) & 0xFF, glyphIndex & 0xFF);
					}
				}
			}
			else
			{
				// Without a parsed font the encoded bytes are written one at a time with a
				// single-byte format.
				fontBytes = this.encoding.DisableDevice(text);

				for (int index = 0; index < fontBytes.Length; index++)
				{
					drawingCommands.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(68735), fontBytes[index]);
				}
			}

			drawingCommands.Append(ClientSettings.CloneDirectory(26199));

			// The command text is finally encoded with the shared AttachConfig encoding, not this
			// font's encoding.
			fontBytes = DatabaseSerializer.AttachConfig.DisableDevice(drawingCommands.ToString());

			return fontBytes;
		}


		internal override byte[] TestAction(string text, double width, bool kerning)
		{
			byte[] bytes = null;

			if (ExitActivity)
			{
				// The ExitActivity layout uses the base implementation and ignores the kerning
				// request.
				bytes = base.TestAction(text, width, false);
			}
			else
			{
				// calculate word space
				int spaceCount = 0;
				for (int index = 0; index < text.Length; index++)
				{
					if (text[index] == ' ')
						spaceCount++;
				}

				string spaceIncrement = "";

				if (spaceCount > 0)
				{
					// Spreads the leftover width evenly over the spaces in glyph units; e.g. width
					// 100, natural length 80, 4 spaces and Size 10 give 1000 * 20 / 4 / 10 = 500.
					double wordMaxLength = 1000 * (width - this.NavigatePage(text)) / spaceCount / this.Size;

					spaceIncrement = String.Format(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(66466), wordMaxLength);
				}

				// get glyph indexes and offsets
				StringBuilder offsetString = new StringBuilder(ClientSettings.CloneDirectory(26196));

				// The kerning path needs at least two characters; a single character goes through
				// the plain loop below.
				if (kerning && text.Length > 1)
				{
					// get glyph indexes
					int index_1 = otfFont.ResolveToolbox(text[0], this.firstNode);
					offsetString.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(66414),
						(index_1 >> 8) & 0xFF, index_1 & 0xFF);
					int index_2;

					for (int index = 1; index < text.Length; index++)
					{
						// get glyph indexes
						index_2 = otfFont.ResolveToolbox(text[index], this.firstNode);
						// The pair value between the previous and current glyph is written
						// negated, and nothing is written when it is zero.
						short instance = this.otfFont.AllocateCondition(index_1, index_2);

						if (instance != 0)
						{
							offsetString.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(68750), -instance);
						}

						// add space increment
						if (text[index] == ' ')
						{
							offsetString.Append(spaceIncrement);
						}

						offsetString.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(66414), (index_2 >> 8) & 0xFF, index_2 & 0xFF);

						index_1 = index_2;
					}
				}
				else
				{
					int index;

					// get glyph indexes
					for (index = 0; index < text.Length; index++)
					{
						// add space increment
						if (text[index] == ' ')
						{
							offsetString.Append(spaceIncrement);
						}

						int glyphIndex = otfFont.ResolveToolbox(text[index], this.firstNode);
						// Unlike the kerning path, a missing glyph (-1) is written as glyph 0
						// here.
						if (glyphIndex == -1)
							glyphIndex = 0;
						offsetString.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(66414),
							(glyphIndex >> 8) & 0xFF, glyphIndex & 0xFF);
					}
				}

				offsetString.Append(ClientSettings.CloneDirectory(26199));

				bytes = DatabaseSerializer.AttachConfig.DisableDevice(offsetString.ToString());
			}

			return bytes;
		}


		internal void CleanDockingPane(int glyphIndex)
        {
            // Registers the glyph with the parsed font first; in the descendant layout it is then
            // also given a width in the W array.
            this.otfFont.UpdateNetwork(glyphIndex);

            if (!this.ExitActivity)
            {
                // Assumes the descendant layout: DescendantFonts must exist with a dictionary
                // holding a W array at index 0.
                PdfCosArray wArray = ((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.W] as PdfCosArray;
                this.UpdateWidthsForGlyph(glyphIndex, wArray);
            }
        }


		internal void ResolveEmulator(int[] glyphIndexes)
		{
			// Same as CleanDockingPane for many glyphs, reading the W array once and checking each
			// glyph against it.
			this.otfFont.UpdateNetwork(glyphIndexes);

			if (!this.ExitActivity)
			{
				PdfCosArray wArray = ((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.W] as PdfCosArray;
				for (int index = 0; index < glyphIndexes.Length; index++)
				{
					this.UpdateWidthsForGlyph(glyphIndexes[index], wArray);
				}
			}
		}


		/// <summary>
		/// Appends a width to the W array only when no existing entry covers the glyph, so repeated
		/// calls for the same glyph add nothing more.
		/// </summary>
		protected void UpdateWidthsForGlyph(int glyphIndex, PdfCosArray wArray)
		{
			bool widthFound = false;

			// Negative glyph indexes are skipped without touching the array.
			if (glyphIndex >= 0)
			{
				// Check if the glyph already has a width assigned
				int index = 0;
				while (index < wArray.Length)
				{
					double highIndex = wArray.GetElementAsNumber(index);
					// A number after the start code marks the range form (start, end, width); an
					// array marks the array form (start, [widths]).
					PdfCosNumber lowIndex = (wArray.DisconnectToolbar(index + 1) as PdfCosNumber);
					if (lowIndex != null)
					{
						// Range form
						double number = lowIndex.Value;
						// Range form example: entries 20 30 400 cover glyphs 20 to 30, so glyph 25
						// is found.
						if (highIndex <= glyphIndex && glyphIndex <= number)
						{
							widthFound = true;

							break; // break the loop, font width already assigned
						}

						// Together with the increment at the loop end this moves three elements
						// past start, end and width.
						index += 2; // Next pairs of index ranges & glyph widths
					}
					else
					{
						// get the Array
						PdfCosArray widthArray = (wArray[index + 1] as PdfCosArray);
						if (widthArray != null)
						{
							// Array form
							if (highIndex <= glyphIndex)
							{
								// Array form example: 10 [500 600 700] covers glyphs 10, 11 and
								// 12, so glyph 12 is found and glyph 13 is not.
								if (glyphIndex < highIndex + widthArray.Length)
								{
									widthFound = true;

									break; // break the loop, font width already assigned
								}
							}
							// Together with the increment at the loop end this moves two elements
							// past the start code and its array.
							index++;    // Next width Array
						}
					}

					index++;    // Next Glyph/index
				}

				if (!widthFound)
				{
					// Add the width of the glyph
					double width = this.otfFont.DisconnectToolbar(glyphIndex);
					PdfCosArray newWWMap = new PdfCosArray(new double[] { width });

					wArray.Add(new PdfCosNumber(glyphIndex));
					wArray.Add(newWWMap);
				}
			}
		}


		internal override void CleanSolution(string text)
		{
			// Does nothing without a parsed font, so encoding-based fonts have no subset to
			// update.
			if (this.otfFont != null)
			{
				int[] glyphIndexes = ControlContext.Register(text);

				int[] indexzToDraw = otfFont.JoinBookmark(glyphIndexes, this.firstNode);

				// Registers the glyphs the text will be drawn with, after feature substitution,
				// matching what CloneReference emits.
				this.ResolveEmulator(indexzToDraw);

				// update Widths for subsetted otf font
				if (enableTextCopy)
				{
					otfFont.UpdateNetwork(text, this.firstNode);
				}
			}
		}


		internal ushort SortTemplate(int glyphIndex)
		{
			ushort glyphWidth = 0;

			if (this.otfFont != null)
			{
				// Result is cast to ushort and is 0 when no parsed font exists.
				glyphWidth = (ushort)otfFont.DisconnectToolbar(glyphIndex);
			}

			return glyphWidth;
		}


		internal int ConnectSymbol(int[] glyphIndexes)
		{
			int stringWidth = 0;

			for (int index = 0; index < glyphIndexes.Length; index++)
			{
				// Sum in glyph units; e.g. widths 500 and 250 give 750, which a caller scales by
				// Size / 1000.
				stringWidth += this.SortTemplate(glyphIndexes[index]);
			}

			return stringWidth;
		}

		internal void ConnectIcon(bool subset)
		{
			string fontName = cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			// A '+' in the name marks an existing subset prefix; both branches drop the first
			// character of the stored name and add back the same leading piece.
			int index = fontName.IndexOf('+');

			if (subset)
			{
				//CHANGE FONT NAME TO SUSBET
				if (index < 0)
					fontName = ClientSettings.CloneDirectory(131) + otfFont.ViewCommand() + fontName.Substring(1);
			}
			else
			{
				//REMOVE SUBSET PREFIX FROM FONT NAME
				if (index >= 0)
					fontName = ClientSettings.CloneDirectory(131) + fontName.Substring(index + 1);
			}

			SetFontName(new PdfCosName(fontName));
		}


		private void SetFontName(PdfCosName fontName)
		{
			PdfCosDictionary fontDictionary = cosFont;

			// The name is written to the top-level BaseFont, to the first descendant font if there
			// is one, and to that dictionary's descriptor FontName.
			fontDictionary[PdfNames.BaseFont] = fontName;

			PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

			if (descendantFonts != null)
			{
				fontDictionary = descendantFonts[0] as PdfCosDictionary;

				fontDictionary[PdfNames.BaseFont] = fontName;
			}

			// After the switch above, the descriptor is taken from the descendant font when one
			// exists, otherwise from the top-level dictionary.
			PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor != null)
			{
				fontDescriptor[PdfNames.FontName] = fontName;
			}
		}


		/// <summary>
		/// Gets number of points per em square. (PDF space u).
		/// </summary>
		/// <param name="glyph">Glyph index.</param>
		/// <returns>Number of points per em square.</returns>
		public int GetGlyphEmWidth(int glyph)
		{
			int glyphEmWidth  = 0;

			if (this.otfFont != null)
			{
				// Returns 0 without a parsed font; otherwise the value comes from
				// otfFont.HideQueue for the given glyph.
				glyphEmWidth = this.otfFont.HideQueue(glyph);
			}

			return glyphEmWidth;
		}


		/// <summary>
		/// Updates subset of chars fot font. This allows to reduce size of output PDF document.
		/// </summary>
		/// <param name="chars">Chars to update.</param>
		public void UpdateCharsSubset(char[] chars)
		{
			string s = new string(chars);

			// Goes through CleanSolution, so characters are mapped with the current features and
			// the call has no effect without a parsed font.
			this.CleanSolution(s);
		}


		/// <summary>
		/// Updates subset of glyphs for font. This allows to reduce size of output PDF document.
		/// </summary>
		/// <param name="glyphs">Glyph indexes to update.</param>
		public void UpdateGlyphsSubset(int[] glyphs)
		{
			// Unlike UpdateCharsSubset there is no otfFont check here, so a parsed font is
			// required.
			this.ResolveEmulator(glyphs);
		}


		/// <summary>
		/// Returns width of the char and saves new witdh to the PDF font dictionary object.
		/// </summary>
		/// <param name="charCode">Char code which position need to be calculated.</param>
		/// <returns>width of the char.</returns>
		public override double GetCharWidth(char charCode)
		{
			double width = 0;

			if (this.otfFont != null)
			{
				// With a parsed font the width comes straight from the glyph, and the width table
				// is not consulted.
				int glyphIndex = this.otfFont.ResolveToolbox(charCode, this.firstNode);
				width = this.otfFont.DisconnectToolbar(glyphIndex);
			}
			else
			{
				if (this.widths != null)
				{
					// Scans the triples in order and takes the first range containing the code;
					// e.g. with (32,32,278) a space gives 278.
					for (int index = 0; index < this.widths.Length; index += 3)
					{
						if (charCode >= this.widths[index] && charCode <= this.widths[index + 1])
						{
							width = this.widths[index + 2];
							break;
						}
					}
				}
				// A code with no matching range, or a stored width of zero, falls back to 1000.
				if (width == 0)
				{
					width = 1000;
				}
			}

			return width;
		}

		/// <summary>
		/// Returns glyph outline of glyph with provided codePont in current font.
		/// </summary>
		/// <param name="codePoint">Code point of the glyph.</param>
		/// <returns>Returns glyph outline.</returns>
		public PdfPath GetGlyphOutline(int codePoint)
		{
			PdfPath path = null;
			// Maps a full code point rather than a char, so values above 0xFFFF can be looked up;
			// a result of -1 returns a null path.
			int glyphIndex = this.otfFont.PublishMenuItem(codePoint, this.firstNode);

			if (glyphIndex != -1)
			{
				path = this.otfFont.DeleteMethod(glyphIndex);
			}

			return path;
		}
	}
}
