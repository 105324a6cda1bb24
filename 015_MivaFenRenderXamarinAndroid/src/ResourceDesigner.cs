/*
 * Base font type that maps character codes to glyph indices, caches built glyph outlines, and
 * creates the right font object for a given source. CleanAspect probes the stream, or without one
 * the requested type and name, and returns one of several font kinds. ClearNode picks the encoding
 * table that FreeConfig and HideDialog then use. PrintCommand returns glyph definitions from the
 * cache or builds them through AddView.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents a font whose glyphs are built as paths for rendering.
	/// </summary>
	internal partial class ResourceDesigner
	{
		protected SolutionService propStoreDisposed;
		protected OtfEncodingRecordTable captionCache;
		protected string[] parentFilter;
		protected BoundingBox windowPosition;
		protected ushort activeFont;
		protected short parentHandler;
		protected short currentQuery;
		protected short fontSet;
		protected short querySet;
		protected short userDataCount;
		protected short previousSyncObject;
		protected short addressEnabled;

		/// <summary>
		/// Filled by PrintCommand and keyed by glyph index only.
		/// </summary>
		private Dictionary<int, GlyphDefinition> glyphCache;

		internal ResourceDesigner()
		{
			this.glyphCache = new Dictionary<int, GlyphDefinition>();
		}

		internal ContextStream FindStub { get; private set; }

		internal SolutionService DisableDirectory
		{
			get { return this.propStoreDisposed; }
		}

		internal int CloseVector { get; set; }
		internal int GenerateAddin { get; set; }
		internal int DetachActivator { get; set; }
		internal int IncreaseDomain { get; set; }
		internal int EditConnection { get; set; }
		internal string NavigateView { get; set; }
		internal string HideCondition { get; set; }
		internal int ListBitmap { get; set; }

		internal virtual OtfEncodingRecordTable OrderForm
		{
			get { return this.captionCache; }
			set { this.captionCache = value; }
		}

		internal virtual string[] BatchBuildComponent
		{
			get { return this.parentFilter; }
			set { this.parentFilter = value; }
		}

		internal BoundingBox FreeAction
		{
			get { return this.windowPosition; }
			set { this.windowPosition = value; }
		}

		internal ushort HideRegistry
		{
			get { return this.activeFont; }
			set { this.activeFont = value; }
		}

		internal short InsertProject
		{
			get { return this.parentHandler; }
			set { this.parentHandler = value; }
		}

		internal short ViewView
		{
			get { return this.currentQuery; }
			set { this.currentQuery = value; }
		}

		internal short SearchLine
		{
			get { return this.fontSet; }
			set { this.fontSet = value; }
		}

		internal short ReplaceCondition
		{
			get { return this.querySet; }
			set { this.querySet = value; }
		}

		internal short PrintFunction
		{
			get { return this.userDataCount; }
			set { this.userDataCount = value; }
		}

		internal short NavigateAssistant
		{
			get { return this.previousSyncObject; }
			set { this.previousSyncObject = value; }
		}

		internal short ClearTextFile
		{
			get { return this.addressEnabled; }
			set { this.addressEnabled = value; }
		}

		/// <summary>
		/// The stream position is saved and restored before each probe and load, since the probes
		/// read from it. The result can be null, when an outline font load yields no data and the
		/// table fetched with the given number is missing or invalid.
		/// </summary>
		internal static ResourceDesigner CleanAspect(Stream stream, string fontType, string fontName, int fontIndex, bool skipStandardFont, bool useStandardFont)
		{
			ResourceDesigner font = null;
			if (stream != null)
			{
				long position = stream.Position;

				if (OutlineType.PrintProcess(stream))
				{
					stream.Position = position;
					OutlineType outlineFont = new OutlineType();
					// Non-null data is loaded again as a FileFactory from memory; null data keeps
					// this outline font only if the table check below passes.
					byte[] data = outlineFont.FreeAddin(stream, fontIndex);

					if (data == null)
					{
						OtfTable locaTable = outlineFont.ListActivity.GetFontTable(1819239265);

						if (locaTable != null)
						{
							if (locaTable.IsValid == true)
							{
								font = outlineFont;
							}
						}
					}
					else
					{
						MemoryStream dataStream = new MemoryStream(data);
						FileFactory dataFont = new FileFactory();
						dataFont.FreeAddin(dataStream, true);
						font = dataFont;
					}
				}
				else
				{
					stream.Position = position;

					// Probe order is ReferenceStream detection, then fontType Otf, Ttf or Ttc,
					// then Type 1; any other type loads by fontName and ignores the stream.
					if (ReferenceStream.DisconnectNode(stream))
					{
						stream.Position = position;
						ReferenceStream referenceFont = new ReferenceStream();
						referenceFont.FreeAddin(stream);
						font = referenceFont;
					}
					else if (fontType == "Otf" || fontType == "Ttf" || fontType == "Ttc")
					{
						stream.Position = position;
						FileFactory fileFont = new FileFactory();
						fileFont.FreeAddin(stream, true);
						font = fileFont;
					}
					else if (fontType == "Type 1")
					{
						stream.Position = position;
						ReferenceStream type1Font = new ReferenceStream();
						type1Font.FreeAddin(stream);
						font = type1Font;
					}
					else
					{
						BookmarkResolver namedFont = new BookmarkResolver();
						namedFont.FreeAddin(fontName);
						font = namedFont;
					}
				}
			}
			else if (fontType == "NotDef")
			{
				font = new ToolbarManager();
			}
			else if (ConnectionFactory.SearchAddin(fontName) == true && skipStandardFont == false && fontType != "Symbol" && useStandardFont == true)
			{
				// Chosen only when the name is recognised, skipStandardFont is false, the type is
				// not Symbol and useStandardFont is true.
				ConnectionFactory standardFont = new ConnectionFactory();
				standardFont.FreeAddin(fontName);
				font = standardFont;
			}
			else
			{
				BookmarkResolver namedFont = new BookmarkResolver();
				namedFont.FreeAddin(fontName);
				// The FileFactory from ConnectStore is returned when not null; otherwise the
				// name-based font itself is.
				FileFactory fileFont = namedFont.ConnectStore();

				if (fileFont != null)
				{
					font = fileFont;
				}
				else
				{
					font = namedFont;
				}
			}

			return font;
		}

		internal virtual int RegisterDialog(string glyphName)
		{
			return 0;
		}

		internal int HideDialog(int charCode)
		{
			// Tries the code, then the code plus 0xF000 (0x41 becomes 0xF041), then for 0x22EF
			// only the code 0x2026; 0 means no glyph was found.
			int i = this.FreeConfig(charCode);

			if (i == 0)
			{
				i = this.FreeConfig(0xF000 + charCode);
			}

			if (i == 0 && charCode == 0x22EF)
			{
				i = this.FreeConfig(0x2026);
			}

			return i;
		}

		internal virtual int FreeConfig(int charCode)
		{
			// The cast to ushort keeps only the low 16 bits, so 0x10041 is looked up as 0x0041.
			// Codes 0x96 and 0x97 fall back to 0x2013 and 0x2014, and a miss or a null table
			// returns 0.
			int i = 0;

			if (this.captionCache != null)
			{
				if (this.captionCache.EncodingMap.ContainsKey((ushort)charCode))
				{
					i = this.captionCache.EncodingMap[(ushort)charCode];
				}
				else
				{
					if (charCode == 0x96)
					{
						if (this.captionCache.EncodingMap.ContainsKey(0x2013))
						{
							i = this.captionCache.EncodingMap[0x2013];
						}
					}
					else if (charCode == 0x97)
					{
						if (this.captionCache.EncodingMap.ContainsKey(0x2014))
						{
							i = this.captionCache.EncodingMap[0x2014];
						}
					}
				}
			}

			return i;
		}

		internal GlyphDefinition PrintCommand(int glyphIndex, ContextStream context, double width, ExtensibleGraphicPath path)
		{
			this.FindStub = context;

			// The key is glyphIndex alone, so width and path matter only on the first request for
			// a glyph; later calls return that same definition.
			if (this.glyphCache.ContainsKey(glyphIndex))
			{
				return this.glyphCache[glyphIndex];
			}
			else
			{
				GlyphDefinition glyph = this.AddView(glyphIndex, width, path);
				this.glyphCache[glyphIndex] = glyph;
				return glyph;
			}
		}

		internal virtual int HideAspect(int code)
		{
			return -1;
		}

		internal void ClearNode()
		{
			// captionCache changes only when a match exists. The first pass scans from the end for
			// a non-empty AdobeCustom table with platform 3 and encoding 10, or platform 0 and
			// encoding 4. Because && binds tighter than ||, each pair is tested together. The
			// second pass takes the last non-empty AdobeCustom table of any platform.
			if (this.FreePath != null)
			{
				for (int i = this.FreePath.Length - 1; i >= 0; i--)
				{
					if (this.FreePath[i] != null && this.FreePath[i].Encoding == PdfFontEncoding.AdobeCustom)
					{
						if (this.FreePath[i].PlatformID == 3 && this.FreePath[i].EncodingID == 10 ||
							this.FreePath[i].PlatformID == 0 && this.FreePath[i].EncodingID == 4)
						{
							if (this.FreePath[i].EncodingMap.Count > 0)
							{
								this.captionCache = this.FreePath[i];
								return;
							}
						}
					}
				}

				for (int i = this.FreePath.Length - 1; i >= 0; i--)
				{
					if (this.FreePath[i] != null)
					{
						if (this.FreePath[i].Encoding == PdfFontEncoding.AdobeCustom)
						{
							if (this.FreePath[i].EncodingMap.Count > 0)
							{
								this.captionCache = this.FreePath[i];
								return;
							}
						}
					}
				}
			}
		}
	}
}
