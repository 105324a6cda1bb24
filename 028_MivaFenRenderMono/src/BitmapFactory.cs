using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Class defines font parser.
	/// </summary>
	internal class BitmapFactory
	{
		/// <summary>
		/// Initializes a new class instance.
		/// </summary>
		internal BitmapFactory()
		{
			// This holds the per-instance glyph cache that RenderBitmap fills, keyed by character
			// code.
			this.fonts = new Dictionary<int, GlyphDefinition>();
		}

		/// <summary>
		/// Gets device.
		/// </summary>
		internal PathResolver Device
		{
			get { return this.pattern; }
		}

		/// <summary>
		/// Gets font descriptor.
		/// </summary>
		internal ActivatorType FontDescriptor
		{
			get { return this.descriptor; }
		}

		/// <summary>
		/// Gets or sets font size.
		/// </summary>
		internal int FontSize
		{
			get { return this.size; }
			set { this.size = value; }
		}

		/// <summary>
		/// Gets or sets text position.
		/// </summary>
		internal int TextPosition
		{
			get { return this.position; }
			set { this.position = value; }
		}

		/// <summary>
		/// Gets or sets text rendering mode.
		/// </summary>
		internal int TextRenderingMode
		{
			get { return this.renderingMode; }
			set { this.renderingMode = value; }
		}

		/// <summary>
		/// Gets or sets horizontal text scaling.
		/// </summary>
		internal int HorizontalScaling
		{
			get { return this.scaling; }
			set { this.scaling = value; }
		}

		/// <summary>
		/// Gets or sets text advance.
		/// </summary>
		internal int TextAdvance
		{
			get { return this.advance; }
			set { this.advance = value; }
		}

		/// <summary>
		/// Gets or sets character spacing.
		/// </summary>
		internal string CharacterSpacing
		{
			get { return this.characterSpacing; }
			set { this.characterSpacing = value; }
		}

		/// <summary>
		/// Gets or sets word spacing.
		/// </summary>
		internal string WordSpacing
		{
			get { return this.wordSpacing; }
			set { this.wordSpacing = value; }
		}

		/// <summary>
		/// Gets or sets text leading.
		/// </summary>
		internal int TextLeading
		{
			get { return this.leading; }
			set { this.leading = value; }
		}

		/// <summary>
		/// Gets OTF encoding.
		/// </summary>
		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] EncodingTables
		{
			get { return null; }
		}
		
		/// <summary>
		/// Gets or sets OTF encoding.
		/// </summary>
		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable OtfEncoding
		{
			get { return this.otfEncoding; }
			set { this.otfEncoding = value; }
		}

		/// <summary>
		/// Gets or sets navigation bar.
		/// </summary>
		internal virtual string[] NavigationBar
		{
			get { return this.navigationBar; }
			set { this.navigationBar = value; }
		}

		/// <summary>
		/// Gets or sets canvas bounding box.
		/// </summary>
		internal MivaFen.Rendering.Core.BoundingBox CanvasBoundingBox
		{
			get { return this.canvasBoundingBox; }
			set { this.canvasBoundingBox = value; }
		}

		/// <summary>
		/// Gets or sets glyph index.
		/// </summary>
		internal ushort GlyphIndex
		{
			get { return this.glyphIndex; }
			set { this.glyphIndex = value; }
		}

		/// <summary>
		/// Gets or sets horizontal advance.
		/// </summary>
		internal short HorizontalAdvance
		{
			get { return this.horizontalAdvance; }
			set { this.horizontalAdvance = value; }
		}

		/// <summary>
		/// Gets or sets left side bearing.
		/// </summary>
		internal short LeftSideBearing
		{
			get { return this.leftSideBearing; }
			set { this.leftSideBearing = value; }
		}

		/// <summary>
		/// Gets or sets code.
		/// </summary>
		internal short Code
		{
			get { return this.code; }
			set { this.code = value; }
		}

		/// <summary>
		/// Gets or sets left part.
		/// </summary>
		internal short LeftPart
		{
			get { return this.leftPart; }
			set { this.leftPart = value; }
		}

		/// <summary>
		/// Gets or sets right part.
		/// </summary>
		internal short RightPart
		{
			get { return this.rightPart; }
			set { this.rightPart = value; }
		}

		/// <summary>
		/// Gets or sets start location.
		/// </summary>
		internal short StartLocation
		{
			get { return this.startLocation; }
			set { this.startLocation = value; }
		}

		/// <summary>
		/// Gets or sets end location.
		/// </summary>
		internal short EndLocation
		{
			get { return this.endLocation; }
			set { this.endLocation = value; }
		}

		/// <summary>
		/// Creates font instance.
		/// </summary>
		/// <param name="stream">The font data.</param>
		/// <param name="format">Font data format e.g., type42, type1 ...</param>
		/// <param name="fontName">Font name.</param>
		/// <param name="glyphMode">Rendered glyph type.</param>
		/// <param name="preferTTF">Prefer TFF font format.</param>
		/// <param name="preferOTF">Prefer OTF font format.</param>
		internal static BitmapFactory CreateFontInstance(Stream stream, string format, string fontName, int glyphMode, bool preferTTF, bool preferOTF)
		{
			BitmapFactory result = null;
			if (stream != null)
			{
				// Every detection probe reads from the stream, so the starting position is saved
				// and restored before each parser runs. Without this, a parser would start partway
				// into the data.
				long streamPosition = stream.Position;
				if (AssemblyConverter.LoadClient(stream))
				{
					stream.Position = streamPosition;
					AssemblyConverter factory = new AssemblyConverter();
					byte[] cffData = factory.ClearProcess(stream, glyphMode);
					// Null compact data means the font is parsed directly. It is only accepted
					// when the table with this tag exists and reports itself valid. Otherwise the
					// result stays null.
					if (cffData == null)
					{
						OtfTable otfTable = factory.JoinSolution.GetFontTable(1819239265);
						if (otfTable != null)
						{
							if (otfTable.IsValid)
							{
								result = factory;
							}
						}
					}
					else
					{
						// Non-null data is the extracted compact font, which is handed to a
						// separate parser through a memory stream.
						MemoryStream ms = new MemoryStream(cffData);
						FileStream cffFactory = new FileStream();
						cffFactory.ClearProcess(ms, true);
						result = cffFactory;
					}
				}
				else
				{
					stream.Position = streamPosition;
					if (PackageFactory.PrintEmulator(stream))
					{
						stream.Position = streamPosition;
						PackageFactory cffFactory = new PackageFactory();
						cffFactory.ClearProcess(stream);
						result = cffFactory;
					}
					else if (format == ConfigConverter.ProcessDrive(39980) || (format == ConfigConverter.ProcessDrive(40009) || format == ConfigConverter.ProcessDrive(40024)))
					{
						stream.Position = streamPosition;
						FileStream factory = new FileStream();
						factory.ClearProcess(stream, true);
						result = factory;
					}
					else if (format == ConfigConverter.ProcessDrive(40043))
					{
						stream.Position = streamPosition;
						PackageFactory factory = new PackageFactory();
						factory.ClearProcess(stream);
						result = factory;
					}
					else
					{
						// When no known signature or format matches, the embedded bytes are
						// ignored and the font is resolved by name instead. This path does not
						// restore the stream position.
						ReferenceQueue factory = new ReferenceQueue();
						factory.ClearProcess(fontName);
						result = factory;
					}
				}
			}
			else if (format == ConfigConverter.ProcessDrive(1027))
			{
				result = new CommandToken();
			}
			else if ((SymbolCollection.ConnectFunction(fontName) && !preferTTF && format != ConfigConverter.ProcessDrive(1008)) && preferOTF)
			{
				SymbolCollection factory = new SymbolCollection();
				factory.ClearProcess(fontName);
				result = factory;
			}
			else
			{
				ReferenceQueue factory = new ReferenceQueue();
				factory.ClearProcess(fontName);
				// A TrueType parser found for the name takes precedence. The name-based factory is
				// returned only when no such parser exists.
				FileStream ttfFactory = factory.SearchDeployment();
				if (ttfFactory != null)
				{
					result = ttfFactory;
				}
				else
				{
					result = factory;
				}
			}
			// Null is returned only from the embedded path, when the parsed font lacks a valid
			// table.
			return result;
		}

		/// <summary>
		/// Retrieves horizontal advance value for the specified glyph index.
		/// </summary>
		/// <param name="glyphIndex">Glyph index.</param>
		internal virtual int GetHorizontalAdvance(string glyphIndex)
		{
			// The base implementation reports zero advance for every glyph.
			return 0;
		}

		/// <summary>
		/// Maps character code into glyph index.
		/// </summary>
		/// <param name="charCode">Character code.</param>
		internal int GetGlyphIndex(int charCode)
		{
			int result = this.HandleCharacter(charCode);
			// A zero result means no mapping was found, so the retry below adds 61440 to the code,
			// e.g. 65 becomes 61505, for fonts whose table keys their glyphs at that offset.
			if (result == 0 && charCode < 4096)
			{
				result = this.HandleCharacter(61440 + charCode);
			}
			// The 8943 to 8230 fallback runs only when both earlier lookups found nothing, so a
			// font that maps 8943 itself keeps its own glyph.
			if (result == 0 && charCode == 8943)
			{
				result = this.HandleCharacter(8230);
			}
			return result;
		}

		/// <summary>
		/// Maps character code into glyph index.
		/// </summary>
		/// <param name="charCode">Character code.</param>
		internal virtual int HandleCharacter(int charCode)
		{
			int result = 0;
			if (this.otfEncoding != null)
			{
				// Codes are cast to ushort before lookup, so any code above 65535 wraps around and
				// can match an unrelated entry instead of missing.
				if (this.otfEncoding.EncodingMap.ContainsKey((ushort) charCode))
				{
					result = this.otfEncoding.EncodingMap[(ushort) charCode];
				}
				else if (charCode == 150)
				{
					// Map unicode 8211 to ANSI 150 character code
					if (this.otfEncoding.EncodingMap.ContainsKey(8211))
					{
						result = this.otfEncoding.EncodingMap[8211];
					}
				}
				else if (charCode == 151)
				{
					// Map unicode 8212 to ANSI 151 character code
					if (this.otfEncoding.EncodingMap.ContainsKey(8212))
					{
						result = this.otfEncoding.EncodingMap[8212];
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gets glyph object.
		/// </summary>
		/// <param name="charCode">Character code.</param>
		/// <param name="gsType">Graphics state type.</param>
		/// <param name="fontScale">Font scale.</param>
		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition RenderBitmap(int charCode, PathResolver gsType, double fontScale)
		{
			// The device is updated on every call, including cache hits, so Device always reflects
			// the most recent call.
			this.pattern = gsType;
			// The cache is keyed only by character code. Later calls with a different fontScale
			// return the glyph built at the first scale.
			if (this.fonts.ContainsKey(charCode))
			{
				return this.fonts[charCode];
			}
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = this.ProduceBitmap(charCode, fontScale);
			// Null results are cached as well, so a missing glyph is not rebuilt on each call.
			this.fonts[charCode] = glyph;
			return glyph;
		}

		/// <summary>
		/// Gets glyph object.
		/// </summary>
		/// <param name="charCode">Character code.</param>
		/// <param name="fontScale">The character size.</param>
		protected virtual MivaFen.Rendering.Core.Fonts.GlyphDefinition ProduceBitmap(int charCode, double fontScale)
		{
			// The base class produces no glyph. Format-specific subclasses override this.
			return null;
		}

		/// <summary>
		/// Gets ASCII or ANSI code for the specified character code.
		/// </summary>
		/// <param name="charCode">Character code.</param>
		internal virtual int ProduceCharacter(int charCode)
		{
			// -1 signals that no ASCII or ANSI code is available.
			return -1;
		}

		/// <summary>
		/// Determines default otfEncoding.
		/// </summary>
		internal void HandleOtfEncoding()
		{
			if (this.EncodingTables != null)
			{
				for (int i = this.EncodingTables.Length - 1; i >= 0; i--)
				{
					if (this.EncodingTables[i] != null)
					{
						if (this.EncodingTables[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode)
						{
							// The first pass prefers Unicode tables with platform 3 / encoding 10
							// or platform 0 / encoding 4, the full-range cmap forms. Walking
							// backwards means the last qualifying table in the array wins.
							if (this.EncodingTables[i].PlatformID == 3 && this.EncodingTables[i].EncodingID == 10 || this.EncodingTables[i].PlatformID == 0 && this.EncodingTables[i].EncodingID == 4)
							{
								// An empty map is skipped so a present but unusable table cannot
								// shadow a later fallback.
								if (this.EncodingTables[i].EncodingMap.Count > 0)
								{
									this.otfEncoding = this.EncodingTables[i];
									return;
								}
							}
						}
					}
				}

				// This second pass accepts any non-empty Unicode table. If neither pass matches,
				// otfEncoding keeps whatever value it already had.
				for (int i = this.EncodingTables.Length - 1; i >= 0; i--)
				{
					if (this.EncodingTables[i] != null)
					{
						if (this.EncodingTables[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode)
						{
							if (this.EncodingTables[i].EncodingMap.Count > 0)
							{
								this.otfEncoding = this.EncodingTables[i];
								return;
							}
						}
					}
				}
			}
		}

		private PathResolver pattern;
		protected ActivatorType descriptor;
		private int size;
		private int position;
		private int renderingMode;
		private int scaling;
		private int advance;
		private string characterSpacing;
		private string wordSpacing;
		private int leading;
		protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable otfEncoding;
		protected string[] navigationBar;
		protected MivaFen.Rendering.Core.BoundingBox canvasBoundingBox;
		protected ushort glyphIndex;
		protected short horizontalAdvance;
		protected short leftSideBearing;
		protected short code;
		protected short leftPart;
		protected short rightPart;
		protected short startLocation;
		protected short endLocation;
		private Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition> fonts;

	}
}
