/*
 * Represents a loaded font and builds the right kind of it. The static factory
 * DisconnectDockingPane checks the stream or the file name and family, then returns a subtype
 * assignable to Menu. An instance keeps header values such as metrics, bounding box and names, and
 * selects one Unicode encoding record as its character map. It maps character codes to glyph
 * indices with fallbacks and caches glyph definitions by glyph code. NavigateTreeNode, or the
 * FormatActivator setter, must run before lookups, or every character resolves to glyph 0.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;

	internal partial class Menu
	{
		/// <summary>
		/// Overwritten by every ProcessBuilder call, including cache hits, so it holds the mode of
		/// the latest glyph request.
		/// </summary>
		private WindowType fontMode;
		protected DiskSet otfData;
		private int unitsPerEM;
		private int oldFontSearchHashCode;
		private int glyphStart;
		private int glyphEnd;
		private int glyphRecordTableLoaded;
		private String fontName;
		private String fullFontName;
		private int glyphRecordTableLoadStartAbsoluteAddress;

		/// <summary>
		/// Stays null until NavigateTreeNode or FormatActivator assigns it; while null,
		/// UnregisterView returns 0 for every code.
		/// </summary>
		protected OtfEncodingRecordTable mappingTable;
		protected String[] postScriptNameStrings;
		protected BoundingBox fontBBox;

		protected UInt16 lowPpem;
		protected Int16 xMin;
		protected Int16 yMin;
		protected Int16 xMax;
		protected Int16 yMax;
		protected Int16 macStyle;

		protected Int16 code;
        protected Int16 unicodeRanges;

		/// <summary>
		/// Keyed only by glyph code, so the emSize and adornment of the first request for a code
		/// decide the cached definition for all later requests.
		/// </summary>
		private Dictionary<Int32, GlyphDefinition> glyphDictionary;

		internal Menu() : base()
		{
			this.glyphDictionary = new Dictionary<Int32, GlyphDefinition>();
		}

		internal WindowType ProcessMemory
		{
			get
			{
				return this.fontMode;
			}
		}

		internal DiskSet ExitCommand
		{
			get
			{
				return this.otfData;
			}
		}

		internal Int32 ResolveDialog
		{
			get
			{
				return this.unitsPerEM;
			}
			set
			{
				this.unitsPerEM = value;
			}
		}

		internal Int32 EditImage
		{
			get
			{
				return this.oldFontSearchHashCode;
			}
			set
			{
				this.oldFontSearchHashCode = value;
			}
		}

		internal Int32 DisableServer
		{
			get
			{
				return this.glyphStart;
			}
			set
			{
				this.glyphStart = value;
			}
		}

		internal Int32 CopyBookmark
		{
			get
			{
				return this.glyphEnd;
			}
			set
			{
				this.glyphEnd = value;
			}
		}

		internal Int32 ExtractTextFile
		{
			get
			{
				return this.glyphRecordTableLoaded;
			}
			set
			{
				this.glyphRecordTableLoaded = value;
			}
		}

		internal String RemoveStream
		{
			get
			{
				return this.fontName;
			}
			set
			{
				this.fontName = value;
			}
		}

		internal String ReduceEmulator
		{
			get
			{
				return this.fullFontName;
			}
			set
			{
				this.fullFontName = value;
			}
		}

		internal Int32 OrderIcon
		{
			get
			{
				return this.glyphRecordTableLoadStartAbsoluteAddress;
			}
			set
			{
				this.glyphRecordTableLoadStartAbsoluteAddress = value;
			}
		}

		/// <summary>
		/// Returns null only when FunctionQueue.Publish accepts the stream, RemoveActivity yields
		/// no bytes and the location table is missing or invalid; every other branch assigns a
		/// font. With a stream, the stream is probed; without one, the choice rests on
		/// fontFileName, fontFamily, noEmbedding and isSymbolic. The code argument reaches only
		/// FunctionQueue.RemoveActivity.
		/// </summary>
		internal static Menu DisconnectDockingPane(Stream fontStream, String fontFileName, String fontFamily, Int32 code, Boolean noEmbedding, Boolean isSymbolic)
		{
			Menu returnValue = null;

			if (fontStream != null)
			{
				// Save the source stream position (should be 0).
				Int64 originalPosition = fontStream.Position;

				// The position is restored before every parse, so parsing starts where the caller
				// left the stream, whatever the probe consumed.
				if (FunctionQueue.Publish(fontStream))
				{
					// Reset position to allow parsing to be started from the begining.
					fontStream.Position = originalPosition;

					FunctionQueue trueTypeFont = new FunctionQueue();

					// Parse trueType font stream.
					Byte[] tableBytes = trueTypeFont.RemoveActivity(fontStream, code);

					// Non-null bytes are parsed as a separate EditorStack over a MemoryStream, and
					// that font replaces the FunctionQueue result.
					if (tableBytes == null)
					{
						// No wrapped font; keep the font when its 'loca' table is valid.
						OtfTable locationTable = trueTypeFont.ChangeTextFile.GetFontTable(0x6C6F6361);
						if (locationTable != null && locationTable.IsValid)
						{
							returnValue = trueTypeFont;
						}
					}
					else
					{
						MemoryStream memoryStream = new MemoryStream(tableBytes);
						EditorStack openTypeFont = new EditorStack();
						openTypeFont.RemoveActivity(memoryStream, true);
						returnValue = openTypeFont;
					}
				}
				else
				{
					// Reset to original position.
					fontStream.Position = originalPosition;

					// The OptionsDesigner probe wins over the file-name checks. If nothing
					// matches, the stream is ignored and a BookmarkEditor is built from the family
					// name alone.
					if (OptionsDesigner.AllocateConfig(fontStream))
					{
						fontStream.Position = originalPosition;
						OptionsDesigner postscriptFont = new OptionsDesigner();
						postscriptFont.RemoveActivity(fontStream);
						returnValue = postscriptFont;
					}
					else if (fontFileName == StoreLoader.SelectSymbol(41855) || fontFileName == StoreLoader.SelectSymbol(41884) || fontFileName == StoreLoader.SelectSymbol(41899))
					{
						fontStream.Position = originalPosition;
						EditorStack openTypeFont = new EditorStack();
						openTypeFont.RemoveActivity(fontStream, true);
						returnValue = openTypeFont;
					}
					else if (fontFileName == StoreLoader.SelectSymbol(41918))
					{
						fontStream.Position = originalPosition;
						OptionsDesigner postscriptFont = new OptionsDesigner();
						postscriptFont.RemoveActivity(fontStream);
						returnValue = postscriptFont;
					}
					else
					{
						BookmarkEditor systemFont = new BookmarkEditor();
						systemFont.RemoveActivity(fontFamily);
						returnValue = systemFont;
					}
				}
			}
			else if (fontFileName == StoreLoader.SelectSymbol(3469))
			{
				returnValue = new TreeNodeCollection();
			}
			else if (AssistantInfo.GenerateVector(fontFamily) && !noEmbedding && fontFileName != StoreLoader.SelectSymbol(3450) && isSymbolic)
			{
				AssistantInfo symbolFont = new AssistantInfo();
				symbolFont.RemoveActivity(fontFamily);
				returnValue = symbolFont;
			}
			else
			{
				BookmarkEditor systemFont = new BookmarkEditor();
				systemFont.RemoveActivity(fontFamily);
				EditorStack openTypeFont = systemFont.BuildTreeNode();
				// A BookmarkEditor that can produce an EditorStack through BuildTreeNode is
				// replaced by that EditorStack.
				if (openTypeFont != null)
				{
					returnValue = openTypeFont;
				}
				else
				{
					returnValue = systemFont;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Base fonts cannot resolve glyph names and return 0; subtypes may override.
		/// </summary>
		internal virtual Int32 CloseCondition(String glyphName)
		{
			return 0;
		}

		/// <summary>
		/// Example: 0x41 with no direct glyph is retried as 0xF041. 0x22EF is not below 0x1000, so
		/// it skips that retry and tries 0x2026. A result of 0 means no glyph was found.
		/// </summary>
		internal Int32 ResolveDevice(Int32 charCode)
		{
			Int32 glyphIndex = this.UnregisterView(charCode);

			// Symbol fonts map their codes into the private use area.
			if (glyphIndex == 0 && charCode < 0x1000)
			{
				glyphIndex = this.UnregisterView(0xF000 + charCode);
			}

			// Midline horizontal ellipsis falls back to the horizontal ellipsis.
			if (glyphIndex == 0 && charCode == 0x22EF)
			{
				glyphIndex = this.UnregisterView(0x2026);
			}

			return glyphIndex;
		}

		/// <summary>
		/// Codes are cast to UInt16 before lookup, so values above 0xFFFF wrap (0x1F600 looks up
		/// 0xF600). Codes 150 and 151 are redirected to 0x2013 and 0x2014 only when they have no
		/// entry of their own.
		/// </summary>
		internal virtual Int32 UnregisterView(Int32 charCode)
		{
			Int32 glyphIndex = 0;

			if (this.mappingTable != null)
			{
				if (this.mappingTable.EncodingMap.ContainsKey((UInt16)charCode))
				{
					glyphIndex = this.mappingTable.EncodingMap[(UInt16)charCode];
				}
				else if (charCode == 150)
				{
					// En dash.
					if (this.mappingTable.EncodingMap.ContainsKey(0x2013))
					{
						glyphIndex = this.mappingTable.EncodingMap[0x2013];
					}
				}
				else if (charCode == 151)
				{
					// Em dash.
					if (this.mappingTable.EncodingMap.ContainsKey(0x2014))
					{
						glyphIndex = this.mappingTable.EncodingMap[0x2014];
					}
				}
			}

			return glyphIndex;
		}

		/// <summary>
		/// A cache hit returns the stored definition without calling UpdateBuilder; a miss builds
		/// the definition once and stores it under glyphCode.
		/// </summary>
		internal GlyphDefinition ProcessBuilder(Int32 glyphCode, WindowType fontMode, Double emSize, ExtensibleGraphicPath adornment)
		{
			this.fontMode = fontMode;

			GlyphDefinition glyphDefinition;
			if (this.glyphDictionary.TryGetValue(glyphCode, out glyphDefinition))
			{
				return glyphDefinition;
			}

			glyphDefinition = this.UpdateBuilder(glyphCode, emSize, adornment);
			this.glyphDictionary[glyphCode] = glyphDefinition;

			return glyphDefinition;
		}

		/// <summary>
		/// -1 is the base result for every code; subtypes may override.
		/// </summary>
		internal virtual Int32 IncreaseMethod(Int32 charCode)
		{
			return -1;
		}

		/// <summary>
		/// Both passes scan from the last record to the first, so a later matching record wins. If
		/// neither pass matches, mappingTable keeps its previous value.
		/// </summary>
		internal void NavigateTreeNode()
		{
			OtfEncodingRecordTable[] encodingRecords = this.SelectConfig;
			if (encodingRecords == null)
			{
				return;
			}

			// Prefer a full Unicode map (Windows UCS-4 or Unicode full repertoire).
			for (Int32 i = encodingRecords.Length - 1; i >= 0; i--)
			{
				OtfEncodingRecordTable record = encodingRecords[i];
				// Only records with Encoding 2 are considered in either pass.
				if (record != null && record.Encoding == (PdfFontEncoding)2)
				{
					Boolean isFullUnicode = (record.PlatformID == 3 && record.EncodingID == 10) || (record.PlatformID == 0 && record.EncodingID == 4);
					if (isFullUnicode && record.EncodingMap.Count > 0)
					{
						this.mappingTable = record;
						return;
					}
				}
			}

			// Otherwise take any non-empty Unicode map.
			for (Int32 i = encodingRecords.Length - 1; i >= 0; i--)
			{
				OtfEncodingRecordTable record = encodingRecords[i];
				if (record != null && record.Encoding == (PdfFontEncoding)2 && record.EncodingMap.Count > 0)
				{
					this.mappingTable = record;
					return;
				}
			}
		}

		/// <summary>
		/// Assigning here skips the selection in NavigateTreeNode; a null value disables all
		/// character lookups.
		/// </summary>
		internal virtual OtfEncodingRecordTable FormatActivator
		{
			set
			{
				this.mappingTable = value;
			}
			get
			{
				return this.mappingTable;
			}
		}

		internal virtual String[] IncreaseToolbar
		{
			get
			{
				return this.postScriptNameStrings;
			}
			set
			{
				this.postScriptNameStrings = value;
			}
		}

		internal BoundingBox EditToolbox
		{
			get
			{
				return this.fontBBox;
			}
			set
			{
				this.fontBBox = value;
			}
		}

		internal UInt16 DeleteTemplate
		{
			get
			{
				return this.lowPpem;
			}
			set
			{
				this.lowPpem = value;
			}
		}

		internal Int16 GenerateLine
		{
			get
			{
				return this.xMin;
			}
			set
			{
				this.xMin = value;
			}
		}

		internal Int16 QuoteToolbar
		{
			get
			{
				return this.yMin;
			}
			set
			{
				this.yMin = value;
			}
		}

		internal Int16 CopyNetwork
		{
			get
			{
				return this.xMax;
			}
			set
			{
				this.xMax = value;
			}
		}

		internal Int16 PublishResource
		{
			get
			{
				return this.yMax;
			}
			set
			{
				this.yMax = value;
			}
		}

		internal Int16 ReplaceBookmark
		{
			get
			{
				return this.macStyle;
			}
			set
			{
				this.macStyle = value;
			}
		}

		/// <summary>
		/// This Int16 is separate from the Int32 code argument of DisconnectDockingPane, which the
		/// factory does not store on the instance.
		/// </summary>
		internal Int16 IncreaseAddin
		{
			get
			{
				return this.code;
			}
			set
			{
				this.code = value;
			}
		}

		internal Int16 ReplaceDisk
		{
			get
			{
				return this.unicodeRanges;
			}
			set
			{
				this.unicodeRanges = value;
			}
		}

	}
}
