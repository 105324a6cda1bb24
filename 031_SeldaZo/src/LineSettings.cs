/*
 * Holds per-font settings and glyph lookup data for the renderer, and decides which LineSettings
 * subclass should load a font. Load either probes a stream, restoring its position after each
 * probe, or uses the rendering mode and glyph_id when there is no stream, and returns the chosen
 * subclass or null. UpdateCMap then selects a Unicode cmap subtable. GlyphId16 and GlyphWidth use
 * that subtable to turn character codes into glyph ids, where 0 means not found. AddGlyph caches
 * GlyphDefinition objects by glyph id and records the most recent render context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	internal partial class LineSettings
	{
		private StoreFactory myRenderContext;
		protected LineManager myGraphicsState;
		private int objId;
		private int version;
		private int objNum;
		private int genNum;
		private int eventType;
		private string type;
		private string version_1;
		private int wnState;
		/// <summary>
		/// The active encoding table, set through System_Render_Cmap or by UpdateCMap; while it is
		/// null, every GlyphId16 lookup returns 0.
		/// </summary>
		protected OtfEncodingRecordTable cmap;
		protected string[] glyphNames;
		protected BoundingBox bbox;
		protected ushort flags;
		protected short procset;
		protected short guideline;
		protected short kerning;
		protected short outline;
		protected short listFont;
		protected short glyphTable;
		protected short windowsFont;
		protected short user_Interface;
		/// <summary>
		/// Cache of built glyphs keyed by glyph id, filled only by AddGlyph; it is created in the
		/// constructor, so it is never null.
		/// </summary>
		private Dictionary<int, GlyphDefinition> glyphDictionary;
		internal LineSettings()
		{
			this.glyphDictionary = new Dictionary<int, GlyphDefinition>();
		}
		internal StoreFactory System_Render_Context
		{
			get
			{
				return this.myRenderContext;
			}
		}
		internal LineManager System_Render_GraphicsState
		{
			get
			{
				return this.myGraphicsState;
			}
		}
		internal int IdObject
		{
			get
			{
				return this.objId;
			}
			set
			{
				this.objId = value;
			}
		}
		internal int System_Render_Version
		{
			get
			{
				return this.version;
			}
			set
			{
				this.version = value;
			}
		}
		internal int System_Render_Objnum
		{
			get
			{
				return this.objNum;
			}
			set
			{
				this.objNum = value;
			}
		}
		internal int System_Render_Gennum
		{
			get
			{
				return this.genNum;
			}
			set
			{
				this.genNum = value;
			}
		}
		internal int Event
		{
			get
			{
				return this.eventType;
			}
			set
			{
				this.eventType = value;
			}
		}
		internal string System_Render_Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}
		internal string System_Render_Version_1
		{
			get
			{
				return this.version_1;
			}
			set
			{
				this.version_1 = value;
			}
		}
		internal int System_Render_WnState
		{
			get
			{
				return this.wnState;
			}
			set
			{
				this.wnState = value;
			}
		}
		internal virtual OtfEncodingRecordTable System_Render_Cmap
		{
			get
			{
				return this.cmap;
			}
			set
			{
				this.cmap = value;
			}
		}
		internal virtual string[] System_Render_GlyphNames
		{
			get
			{
				return this.glyphNames;
			}
			set
			{
				this.glyphNames = value;
			}
		}
		internal BoundingBox System_Render_BBox
		{
			get
			{
				return this.bbox;
			}
			set
			{
				this.bbox = value;
			}
		}
		internal ushort System_Render_Flags
		{
			get
			{
				return this.flags;
			}
			set
			{
				this.flags = value;
			}
		}
		internal short System_Render_Procset
		{
			get
			{
				return this.procset;
			}
			set
			{
				this.procset = value;
			}
		}
		internal short System_Render_Guideline
		{
			get
			{
				return this.guideline;
			}
			set
			{
				this.guideline = value;
			}
		}
		internal short System_Render_Kerning
		{
			get
			{
				return this.kerning;
			}
			set
			{
				this.kerning = value;
			}
		}
		internal short System_Render_Outline
		{
			get
			{
				return this.outline;
			}
			set
			{
				this.outline = value;
			}
		}
		internal short System_Render_ListFont
		{
			get
			{
				return this.listFont;
			}
			set
			{
				this.listFont = value;
			}
		}
		internal short System_Render_GlyphTable
		{
			get
			{
				return this.glyphTable;
			}
			set
			{
				this.glyphTable = value;
			}
		}
		internal short System_Render_WindowsFont
		{
			get
			{
				return this.windowsFont;
			}
			set
			{
				this.windowsFont = value;
			}
		}
		internal short System_Render_User_Interface
		{
			get
			{
				return this.user_Interface;
			}
			set
			{
				this.user_Interface = value;
			}
		}
		/// <summary>
		/// Returns a LineSettings subclass, or null. With a stream, the probes choose the type and
		/// renderingMode is a fallback; without one, renderingMode, glyph_id and the two flags
		/// decide.
		/// </summary>
		internal static LineSettings Load(Stream stream, string renderingMode, string glyph_id, int attempts, bool ignoreFontError, bool recalculate)
		{
			LineSettings result = null;
			if (stream != null)
			{
				// Each probe below may advance the stream, so the start position is saved and
				// restored before any parser reads from it.
				long position = stream.Position;
				if (ActivatorType.DeleteWindow(stream))
				{
					stream.Position = position;
					ActivatorType activatorType = new ActivatorType();
					// A null array means no converted data came back. The ActivatorType itself is
					// then kept only if the font table with this tag exists and is valid;
					// otherwise result stays null.
					byte[] array = activatorType.ReplaceDomain(stream, attempts);
					bool flag = false;
					if (array == null)
					{
						OtfTable fontTable = activatorType.NavigateComponent.GetFontTable(1819239265);
						if (fontTable != null && fontTable.IsValid)
						{
							flag = true;
						}
					}
					if (flag)
					{
						result = activatorType;
					}
					else if (array != null)
					{
						// The returned bytes are parsed again as a QueueScope from memory, passing
						// the same true flag as the direct QueueScope branch below.
						MemoryStream stream2 = new MemoryStream(array);
						QueueScope queueScope = new QueueScope();
						queueScope.ReplaceDomain(stream2, true);
						result = queueScope;
					}
				}
				else
				{
					stream.Position = position;
					if (AssistantSerializer.AttachBookmark(stream))
					{
						stream.Position = position;
						AssistantSerializer assistantSerializer = new AssistantSerializer();
						assistantSerializer.ReplaceDomain(stream);
						result = assistantSerializer;
					}
					else if (renderingMode == NodeResolver.TestPartition(42818) || renderingMode == NodeResolver.TestPartition(42847) || renderingMode == NodeResolver.TestPartition(42862))
					{
						stream.Position = position;
						QueueScope queueScope2 = new QueueScope();
						queueScope2.ReplaceDomain(stream, true);
						result = queueScope2;
					}
					else if (renderingMode == NodeResolver.TestPartition(42881))
					{
						stream.Position = position;
						AssistantSerializer assistantSerializer2 = new AssistantSerializer();
						assistantSerializer2.ReplaceDomain(stream);
						result = assistantSerializer2;
					}
					else
					{
						// Any other mode ignores the stream contents and builds DomainSettings
						// from glyph_id alone.
						DomainSettings domainSettings = new DomainSettings();
						domainSettings.ReplaceDomain(glyph_id);
						result = domainSettings;
					}
				}
			}
			else if (renderingMode == NodeResolver.TestPartition(3225))
			{
				result = new MenuManager();
			}
			else if ((IconConverter.ClearAddin(glyph_id) && !ignoreFontError && renderingMode != NodeResolver.TestPartition(3206)) && recalculate)
			{
				IconConverter iconConverter = new IconConverter();
				iconConverter.ReplaceDomain(glyph_id);
				result = iconConverter;
			}
			else
			{
				DomainSettings domainSettings2 = new DomainSettings();
				domainSettings2.ReplaceDomain(glyph_id);
				// If QuoteConfig yields a QueueScope, it replaces the DomainSettings; if it
				// returns null, the DomainSettings is returned.
				QueueScope queueScope3 = domainSettings2.QuoteConfig();
				if (queueScope3 != null)
				{
					result = queueScope3;
				}
				else
				{
					result = domainSettings2;
				}
			}
			return result;
		}
		/// <summary>
		/// The base version always returns 0, meaning no glyph; subclasses may override it.
		/// </summary>
		internal virtual int GlyphId(string unicode)
		{
			return 0;
		}
		/// <summary>
		/// Returns a glyph id, not a width. It tries the code as given, then the code plus 61440
		/// (for example 65 becomes 61505), then, for 8943 only, 8230. The result is 0 if every
		/// lookup misses.
		/// </summary>
		internal int GlyphWidth(int unicode)
		{
			int num = this.GlyphId16(unicode);
			if (num == 0)
			{
				num = this.GlyphId16(61440 + unicode);
			}
			if (num == 0 && unicode == 8943)
			{
				num = this.GlyphId16(8230);
			}
			return num;
		}
		/// <summary>
		/// The key lookup uses only the low 16 bits, so 65601 looks up 65. The 150 to 8211 and 151
		/// to 8212 fallbacks compare the uncast value and run only when the direct key is missing.
		/// </summary>
		internal virtual int GlyphId16(int unicode)
		{
			int result = 0;
			if (this.cmap != null)
			{
				if (this.cmap.EncodingMap.ContainsKey((int)((ushort)unicode)))
				{
					result = this.cmap.EncodingMap[(int)((ushort)unicode)];
				}
				else if (unicode == 150)
				{
					if (this.cmap.EncodingMap.ContainsKey(8211))
					{
						result = this.cmap.EncodingMap[8211];
					}
				}
				else if (unicode == 151 && this.cmap.EncodingMap.ContainsKey(8212))
				{
					result = this.cmap.EncodingMap[8212];
				}
			}
			return result;
		}
		/// <summary>
		/// The render context is stored before the cache check, so even a cache hit updates
		/// System_Render_Context. A hit returns the earlier definition even if size or path differ,
		/// so the first size used for a glyph id is the one kept.
		/// </summary>
		internal GlyphDefinition AddGlyph(int glyphId, StoreFactory renderContext, double size, ExtensibleGraphicPath path)
		{
			this.myRenderContext = renderContext;
			if (this.glyphDictionary.ContainsKey(glyphId))
			{
				return this.glyphDictionary[glyphId];
			}
			GlyphDefinition glyphDefinition = this.ToGlyphDefinition(glyphId, size, path);
			this.glyphDictionary[glyphId] = glyphDefinition;
			return glyphDefinition;
		}
		/// <summary>
		/// The base version always returns -1; subclasses may override it.
		/// </summary>
		internal virtual int GlyphRenderModes(int glyphId)
		{
			return -1;
		}
		/// <summary>
		/// Chooses the cmap from System_Render_Cmaps in two passes, each scanning from the last
		/// entry to the first. If no entry qualifies, or the array is null, cmap keeps its previous
		/// value.
		/// </summary>
		internal void UpdateCMap()
		{
			if (this.System_Render_Cmaps != null)
			{
				// The first pass takes a non-null Unicode table with platform 3 and encoding 10,
				// or platform 0 and encoding 4, and a non-empty map; in OpenType these pairs are
				// the full-repertoire Unicode subtables.
				for (int i = this.System_Render_Cmaps.Length - 1; i >= 0; i--)
				{
					if (this.System_Render_Cmaps[i] != null && this.System_Render_Cmaps[i].Encoding == PdfFontEncoding.Unicode && ((this.System_Render_Cmaps[i].PlatformID == 3 && this.System_Render_Cmaps[i].EncodingID == 10) || (this.System_Render_Cmaps[i].PlatformID == 0 && this.System_Render_Cmaps[i].EncodingID == 4)) && this.System_Render_Cmaps[i].EncodingMap.Count > 0)
					{
						this.cmap = this.System_Render_Cmaps[i];
						return;
					}
				}
				// The second pass accepts any non-null Unicode table with a non-empty map,
				// whatever its platform and encoding.
				for (int j = this.System_Render_Cmaps.Length - 1; j >= 0; j--)
				{
					if (this.System_Render_Cmaps[j] != null && this.System_Render_Cmaps[j].Encoding == PdfFontEncoding.Unicode && this.System_Render_Cmaps[j].EncodingMap.Count > 0)
					{
						this.cmap = this.System_Render_Cmaps[j];
						return;
					}
				}
			}
		}
	}
}
