/*
 * Picks and holds a font object for rendering, then turns character codes into glyph indices and
 * glyph definitions. DeletePartition probes a stream with several format checks and the PDF font
 * subtype, and returns one of several font classes as a SymbolFactory. With no stream, it picks a
 * font by name. Lookups go through encodingTable, which RebuildToolbox or the ProcessControl
 * setter must set first; until then DeleteDrive returns 0. ShowRegistry builds a glyph once per
 * code through InsertConnection and caches it for the life of the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal partial class SymbolFactory
	{
		/// <summary>
		/// Each instance starts with its own empty glyph cache, so glyphs are never shared between
		/// fonts.
		/// </summary>
		internal SymbolFactory()
		{
			this.glyphCache = new Dictionary<int, GlyphDefinition>();
		}

		internal ProjectQueue ShowDevice
		{
			get
			{
				return this.showDevice;
			}
		}

		internal OutlineSerializer ExitReference
		{
			get
			{
				return this.exitReference;
			}
		}

		internal int OrderContext
		{
			set
			{
				this.orderContext = value;
			}
			get
			{
				return this.orderContext;
			}
		}

		internal int CopyDatabase
		{
			set
			{
				this.copyDatabase = value;
			}
			get
			{
				return this.copyDatabase;
			}
		}

		internal int FreeMenuItem
		{
			set
			{
				this.freeMenuItem = value;
			}
			get
			{
				return this.freeMenuItem;
			}
		}

		internal int EnableAssistant
		{
			set
			{
				this.enableAssistant = value;
			}
			get
			{
				return this.enableAssistant;
			}
		}

		internal int CleanForm
		{
			set
			{
				this.cleanForm = value;
			}
			get
			{
				return this.cleanForm;
			}
		}

		internal string EnableContext
		{
			set
			{
				this.enableContext = value;
			}
			get
			{
				return this.enableContext;
			}
		}

		internal string ConnectTreeNode
		{
			set
			{
				this.connectTreeNode = value;
			}
			get
			{
				return this.connectTreeNode;
			}
		}

		internal int ReduceDatabase
		{
			set
			{
				this.reduceDatabase = value;
			}
			get
			{
				return this.reduceDatabase;
			}
		}

		/// <summary>
		/// Virtual, so a subclass can supply its own encoding table. DeleteDrive and RebuildToolbox
		/// use the field directly and bypass any override.
		/// </summary>
		internal virtual OtfEncodingRecordTable ProcessControl
		{
			set
			{
				this.encodingTable = value;
			}
			get
			{
				return this.encodingTable;
			}
		}

		internal virtual string[] JoinActivator
		{
			set
			{
				this.glyphNames = value;
			}
			get
			{
				return this.glyphNames;
			}
		}

		internal BoundingBox ToggleAssembly
		{
			set
			{
				this.boundingBox = value;
			}
			get
			{
				return this.boundingBox;
			}
		}

		internal ushort ReplaceBookmark
		{
			set
			{
				this.replaceBookmark = value;
			}
			get
			{
				return this.replaceBookmark;
			}
		}

		internal short GenerateTemplate
		{
			set
			{
				this.generateTemplate = value;
			}
			get
			{
				return this.generateTemplate;
			}
		}

		internal short FormatIcon
		{
			set
			{
				this.formatIcon = value;
			}
			get
			{
				return this.formatIcon;
			}
		}

		internal short ReduceReference
		{
			set
			{
				this.reduceReference = value;
			}
			get
			{
				return this.reduceReference;
			}
		}

		internal short EditTextFile
		{
			set
			{
				this.editTextFile = value;
			}
			get
			{
				return this.editTextFile;
			}
		}

		internal short ConnectAction
		{
			set
			{
				this.connectAction = value;
			}
			get
			{
				return this.connectAction;
			}
		}

		internal short ShowToolbox
		{
			set
			{
				this.showToolbox = value;
			}
			get
			{
				return this.showToolbox;
			}
		}

		internal short ViewPlugin
		{
			set
			{
				this.viewPlugin = value;
			}
			get
			{
				return this.viewPlugin;
			}
		}

		/// <summary>
		/// Returns null when a stream is given but the TeltanexToken path finds the table missing
		/// or invalid. With a null stream the result is never null.
		/// </summary>
		internal static SymbolFactory DeletePartition(Stream stream, string subtype, string fontName, int fontFlags, bool mitigateSymbolicCmapIssue, bool fMacRomanEncodingFixed)
		{
			SymbolFactory result = null;
			if (stream != null)
			{
				// Each format probe can move the stream, so the start position is saved and
				// restored before every probe and parse.
				long position = stream.Position;
				if (TeltanexToken.UncheckQueue(stream))
				{
					stream.Position = position;
					TeltanexToken teltanexToken = new TeltanexToken();
					// A null array means the font is kept as a TeltanexToken, but only if the
					// table with this tag exists and reports IsValid. Otherwise the result stays
					// null.
					byte[] array = teltanexToken.ClearOutline(stream, fontFlags);
					if (array == null)
					{
						OtfTable fontTable = teltanexToken.AddActivator.GetFontTable(1819239265);
						if (fontTable != null)
						{
							if (fontTable.IsValid)
							{
								result = teltanexToken;
							}
						}
					}
					else
					{
						// Non-null bytes are parsed again from memory as a ResourceSettings, and
						// the TeltanexToken is dropped.
						MemoryStream stream2 = new MemoryStream(array);

						var cffFontFile = new ResourceSettings();
						cffFontFile.ClearOutline(stream2, true);
						result = cffFontFile;
					}

				}
				else
				{
					stream.Position = position;
					if (FunctionSettings.FreeSolution(stream))
					{
						stream.Position = position;
						FunctionSettings type1Font = new FunctionSettings();
						type1Font.ClearOutline(stream);
						result = type1Font;
					}
					else if (subtype == "/CIDFontType0C" || subtype == "/Type1C" || subtype == "/OpenType")
					{
						stream.Position = position;
						var cffFontFile = new ResourceSettings();
						cffFontFile.ClearOutline(stream, true);
						{
							result = cffFontFile;
						}
					}
					else if (subtype == "/CIDFontType0")
					{
						stream.Position = position;
						FunctionSettings type1Font = new FunctionSettings();
						type1Font.ClearOutline(stream);
						result = type1Font;
					}
					else
					{
						// An unknown subtype ignores the stream and loads the font by fontName
						// only.
						var trueTypeFont = new ActivatorSettings();
						trueTypeFont.ClearOutline(fontName);
						result = trueTypeFont;
					}
				}
			}
			else if (subtype == "/Type3")
			{
				result = new DatabaseStream();
			}
			else if (DeviceEditor.ProcessEmulator(fontName) && !mitigateSymbolicCmapIssue && subtype != "/TrueType" && fMacRomanEncodingFixed)
			{
				var std14Font = new DeviceEditor();
				std14Font.ClearOutline(fontName);
				result = std14Font;
			}
			else
			{
				var trueTypeFont = new ActivatorSettings();
				trueTypeFont.ClearOutline(fontName);
				// A non-null substitute from EnableControl is preferred over the ActivatorSettings
				// that produced it.
				ResourceSettings substituteFontFile = trueTypeFont.EnableControl();
				if (substituteFontFile != null)
				{
					result = substituteFontFile;
				}
				else
				{
					result = trueTypeFont;
				}
			}

			return result;
		}

		/// <summary>
		/// Default for fonts with no tag lookup; subclasses may override.
		/// </summary>
		internal virtual int ReplaceEmulator(string otvTag)
		{
			return 0;
		}

		/// <summary>
		/// Example: 65 is not mapped, and 65 &lt; 4096, so 61440 + 65 = 61505 is tried. The offset
		/// retry applies only to codes below 4096.
		/// </summary>
		internal int PublishProcess(int unicodeChar)
		{
			int num = this.DeleteDrive(unicodeChar);
			if (num == 0 && unicodeChar < 4096)
			{
				num = this.DeleteDrive(61440 + unicodeChar);
			}

			if (num == 0)
			{
				// Only 8943 gets this last fallback, to 8230, and only after both earlier lookups
				// returned 0.
				if (unicodeChar == 8943)
				{
					num = this.DeleteDrive(8230);
				}
			}
			return num;
		}

		/// <summary>
		/// Returns 0 when there is no encoding table or no mapping. Codes 150 and 151 fall back to
		/// 8211 and 8212.
		/// </summary>
		internal virtual int DeleteDrive(int unicode)
		{
			// 0 doubles as "not found", so a mapping whose value is 0 cannot be told apart from a
			// missing one.
			int result = 0;
			if (this.encodingTable != null)
			{
				if (this.encodingTable.EncodingMap.ContainsKey(unicode))
				{
					result = this.encodingTable.EncodingMap[unicode];
				}
				else if (unicode == 150)
				{
					if (this.encodingTable.EncodingMap.ContainsKey(8211))
					{
						result = this.encodingTable.EncodingMap[8211];
					}
				}
				else if (unicode == 151)
				{
					if (this.encodingTable.EncodingMap.ContainsKey(8212))
					{
						result = this.encodingTable.EncodingMap[8212];
					}
				}
			}
			return result;
		}

		internal GlyphDefinition ShowRegistry(int unicode, ProjectQueue charSet, double weight, ExtensibleGraphicPath italic)
		{
			// Set on every call, including cache hits, so ShowDevice always reflects the latest
			// caller.
			this.showDevice = charSet;
			// The cache key is the code alone. A later call with a different weight or italic gets
			// the glyph built for the first call.
			if (this.glyphCache.ContainsKey(unicode))
			{
				return this.glyphCache[unicode];
			}

			GlyphDefinition glyphDefinition = this.InsertConnection(unicode, weight, italic);
			this.glyphCache[unicode] = glyphDefinition;
			return glyphDefinition;
		}

		/// <summary>
		/// Default of -1 for fonts that cannot map a glyph index back; subclasses may override.
		/// </summary>
		internal virtual int ResolveAction(int glyphIndex)
		{
			return -1;
		}

		/// <summary>
		/// Scans UpdateEditor from last to first in two passes. If no record qualifies,
		/// encodingTable is left as it was.
		/// </summary>
		internal void RebuildToolbox()
		{
			if (this.UpdateEditor != null)
			{
				for (int i = this.UpdateEditor.Length - 1; i >= 0; i--)
				{
					if (this.UpdateEditor[i] != null)
					{
						if (this.UpdateEditor[i].Encoding == PdfFontEncoding.Unicode)
						{
							// First pass: a Unicode-encoded record counts only with platform 3 and
							// encoding 10, or platform 0 and encoding 4.
							if (this.UpdateEditor[i].PlatformID != 3 || this.UpdateEditor[i].EncodingID != 10)
							{
								if (this.UpdateEditor[i].PlatformID != 0)
								{
									continue;
								}

								if (this.UpdateEditor[i].EncodingID != 4)
								{
									continue;
								}
							}

							// An empty map never wins, even when its IDs match.
							if (this.UpdateEditor[i].EncodingMap.Count > 0)
							{
								this.encodingTable = this.UpdateEditor[i];
								return;
							}
						}
					}
				}
				// Second pass: accepts any Unicode-encoded record with a non-empty map, whatever
				// its platform and encoding IDs.
				for (int j = this.UpdateEditor.Length - 1; j >= 0; j--)
				{
					if (this.UpdateEditor[j] != null)
					{
						if (this.UpdateEditor[j].Encoding == PdfFontEncoding.Unicode)
						{
							if (this.UpdateEditor[j].EncodingMap.Count > 0)
							{
								this.encodingTable = this.UpdateEditor[j];
								return;
							}
						}
					}
				}
			}
		}

		private ProjectQueue showDevice;

		protected OutlineSerializer exitReference;

		private int orderContext;

		private int copyDatabase;

		private int freeMenuItem;

		private int enableAssistant;

		private int cleanForm;

		private string enableContext;

		private string connectTreeNode;

		private int reduceDatabase;

		/// <summary>
		/// Read by DeleteDrive for every code lookup. It is null until assigned.
		/// </summary>
		protected OtfEncodingRecordTable encodingTable;

		protected string[] glyphNames;

		protected BoundingBox boundingBox;

		protected ushort replaceBookmark;

		protected short generateTemplate;

		protected short formatIcon;

		protected short reduceReference;

		protected short editTextFile;

		protected short connectAction;

		protected short showToolbox;

		protected short viewPlugin;

		/// <summary>
		/// Keyed by character code and filled only by ShowRegistry.
		/// </summary>
		private Dictionary<int, GlyphDefinition> glyphCache;
	}
}
