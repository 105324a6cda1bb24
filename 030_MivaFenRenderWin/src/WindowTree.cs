/*
 * WindowTree is the base for font programs: the static OrderSymbol factory probes a font stream,
 * or failing that an extension and an embedded font name, and returns one of several derived types
 * (Assembly, ViewSerializer, ClientOptions, DialogProvider, TextFileToken or MenuService), each of
 * which is assigned to a WindowTree. Character codes become glyph indices through QuoteWindow and
 * OpenNode, which read the active encoding table held in previousContainer. That table must first
 * be chosen by UnregisterAssembly or set through NavigatePage, or every lookup yields 0.
 * ResolveView caches glyph definitions per character code and builds missing ones through
 * BatchBuildComponent. The base versions of BatchBuildComponent, InsertSelection, SplitStream and
 * SortSelection only return fixed values, so derived types override them.
 */
using System.Drawing;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	internal class WindowTree
	{
		#region Fields

		#region Private

		/// <summary>
		/// Font data from the latest ResolveView call, exposed through ExtractAspect; every call
		/// replaces it, including calls answered from the cache.
		/// </summary>
		private TemplateEventArgs activeNode;
		
		/// <summary>
		/// Glyph definitions keyed by character code and filled by ResolveView; a null result from
		/// BatchBuildComponent is stored too, so it is not built again.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition> reasonSet;

		#endregion Private

		#region Protected

		/// <summary>
		/// Only read here, through UnregisterFunction; nothing in this class assigns it.
		/// </summary>
		protected TreeNodeConverter fontDisposed;

		/// <summary>
		/// Active encoding table that OpenNode reads; while it is null, OpenNode returns 0 for
		/// every code.
		/// </summary>
		protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable previousContainer;

		protected string[] optionsInstance;

		protected MivaFen.Rendering.Core.BoundingBox previousSession;


		protected ushort colorHandle;

		protected short currentReason;

		protected short filterInstance;

		protected short pathSet;

		protected short filterLength;

		protected short captionDisposed;

		protected short dataToken;

		protected short captionMap;

		#endregion Protected		

		#region Internal

		private int pathHeader;

		private int currentId;

		private int cancelAvailable;

		private int namesToken;

		private int idHeader;

		private string namesHeader;

		private string firstValues;

		private int lastOutput;

		#endregion Internal

		#endregion Fields

		#region Construction

		internal WindowTree()
		{
			reasonSet = new System.Collections.Generic.Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition>();
		}

		#endregion Construction

		#region Properties

		#region Private

		internal TemplateEventArgs ExtractAspect
		{
			get
			{
				return this.activeNode;
			}
		}

		internal TreeNodeConverter UnregisterFunction
		{
			get
			{
				return this.fontDisposed;
			}
		}

		#endregion Private

		#region Internal

		internal int PublishTemplate
		{
			get
			{
				return this.pathHeader;
			}
			set
			{
				this.pathHeader = value;
			}
		}

		internal int ReduceCommand
		{
			get
			{
				return this.currentId;
			}
			set
			{
				this.currentId = value;
			}
		}

		internal int FormatPane
		{
			get
			{
				return this.cancelAvailable;
			}
			set
			{
				this.cancelAvailable = value;
			}
		}

		internal int FindStream
		{
			get
			{
				return this.namesToken;
			}
			set
			{
				this.namesToken = value;
			}
		}

		internal int FormatOptions
		{
			get
			{
				return this.idHeader;
			}
			set
			{
				this.idHeader = value;
			}
		}

		internal string AddStore
		{
			get
			{
				return this.namesHeader;
			}
			set
			{
				this.namesHeader = value;
			}
		}

		internal string ListComponent
		{
			get
			{
				return this.firstValues;
			}
			set
			{
				this.firstValues = value;
			}
		}

		internal int PublishCondition
		{
			get
			{
				return this.lastOutput;
			}
			set
			{
				this.lastOutput = value;
			}
		}

		#endregion Internal

		#endregion Properties

		#region Methods

		#region Internal

		/// <summary>
		/// Get font encoding table.
		/// </summary>
		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] InsertSelection
		{
			// The base returns null, so UnregisterAssembly leaves the active table unchanged
			// unless a derived type overrides this.
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets or sets active encoding table.
		/// </summary>
		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable NavigatePage
		{
			get
			{
				return this.previousContainer;
			}
			set
			{
				this.previousContainer = value;
			}
		}

		internal virtual string[] DeleteSolution
		{
			get
			{
				return this.optionsInstance;
			}
			set
			{
				this.optionsInstance = value;
			}
		}

		internal MivaFen.Rendering.Core.BoundingBox PrintForm
		{
			get
			{
				return this.previousSession;
			}
			set
			{
				this.previousSession = value;
			}
		}


		internal ushort OpenDockingPane
		{
			get
			{
				return this.colorHandle;
			}
			set
			{
				this.colorHandle = value;
			}
		}

		internal short EnableNode
		{
			get
			{
				return this.currentReason;
			}
			set
			{
				this.currentReason = value;
			}
		}

		internal short SearchNode
		{
			get
			{
				return this.filterInstance;
			}
			set
			{
				this.filterInstance = value;
			}
		}

		internal short DetachDialog
		{
			get
			{
				return this.pathSet;
			}
			set
			{
				this.pathSet = value;
			}
		}

		internal short BatchBuildDisk
		{
			get
			{
				return this.filterLength;
			}
			set
			{
				this.filterLength = value;
			}
		}

		internal short ToggleProcess
		{
			get
			{
				return this.captionDisposed;
			}
			set
			{
				this.captionDisposed = value;
			}
		}

		internal short RegisterOutline
		{
			get
			{
				return this.dataToken;
			}
			set
			{
				this.dataToken = value;
			}
		}

		internal short DetachRegistry
		{
			get
			{
				return this.captionMap;
			}
			set
			{
				this.captionMap = value;
			}
		}

		/// <summary>
		/// Creates the font program instance for the given font data or null.
		/// </summary>
		/// <param name="fontStream">The instance of <see cref="System.IO.Stream"/> that represents a font file.</param>
		/// <param name="fontExtension">The font file extension.</param>
		/// <param name="embeddedFontFile">The font name.</param>
		/// <param name="charCode">Character code.</param>
		/// <param name="isPlatformTrueTypeCMap">True if Trye Type has platform (1,0) encoded table.</param>
		/// <param name="isUnicode">Additional font flag.</param>
		/// <returns>An instance of <see cref="WindowTree"/> class or null.</returns>
		internal static WindowTree OrderSymbol(System.IO.Stream fontStream, string fontExtension, string embeddedFontFile, int charCode, bool isPlatformTrueTypeCMap, bool isUnicode)
		{
			// Stays null only when the stream passes the Assembly check, SplitMemory returns no
			// buffer and the fetched table is missing or invalid; every other branch assigns a
			// result.
			WindowTree tt = null;

			if (fontStream != null)
			{

				// Each format check reads from the stream, so the start position is kept and
				// restored before every further check or parse.
				long fontStreamPos = fontStream.Position;

				if (Assembly.RebuildBuilder(fontStream))
				{
					fontStream.Position = fontStreamPos;

					Assembly ot = new Assembly();

					// A null buffer means the Assembly object is used itself, but only if the
					// table fetched below exists and is valid; a non-null buffer is parsed from
					// memory as a ViewSerializer instead.
					byte[] decodedStreamBuffer = ot.SplitMemory(fontStream, charCode);

					if (decodedStreamBuffer == null)
					{
						OtfTable locaTable = ot.QuoteProject.GetFontTable(1819239265);
						if (locaTable != null)
						{
							if (locaTable.IsValid)
							{
								tt = ot;
							}
						}
					}
					else
					{
						System.IO.MemoryStream ms = new System.IO.MemoryStream(decodedStreamBuffer);
						ViewSerializer cff = new ViewSerializer();
						cff.SplitMemory(ms, true);

						tt = cff;
					}
				}
				else
				{
					fontStream.Position = fontStreamPos;
					if (ClientOptions.ToggleReference(fontStream))
					{
						fontStream.Position = fontStreamPos;
						ClientOptions type1 = new ClientOptions();
						type1.SplitMemory(fontStream);

						tt = type1;
					}
					else if (fontExtension == BuilderDesigner.RebuildEmulator(41002) || fontExtension == BuilderDesigner.RebuildEmulator(41031) || fontExtension == BuilderDesigner.RebuildEmulator(41046))
					{
						fontStream.Position = fontStreamPos;

						ViewSerializer cff = new ViewSerializer();
						cff.SplitMemory(fontStream, true);

						tt = cff;
					}
					else if (fontExtension == BuilderDesigner.RebuildEmulator(41065))
					{
						fontStream.Position = fontStreamPos;
						ClientOptions type1 = new ClientOptions();
						type1.SplitMemory(fontStream);

						tt = type1;
					}
					else
					{
						// Last resort for a stream that matches no check or extension: the font is
						// built from the embedded name and returned whatever SplitMemory reports.
						DialogProvider type3 = new DialogProvider();
						bool type1Decoded = type3.SplitMemory(embeddedFontFile);

						tt = type3;
					}
				}
			}
			else if (fontExtension == BuilderDesigner.RebuildEmulator(28650))
			{
				tt = new TextFileToken();
			}
			else if (MenuService.ConnectComponent(embeddedFontFile) && !isPlatformTrueTypeCMap && fontExtension != BuilderDesigner.RebuildEmulator(28631) && isUnicode)
			{
				MenuService spec = new MenuService();
				spec.SplitMemory(embeddedFontFile);

				tt = spec;
			}
			else
			{
				DialogProvider type3 = new DialogProvider();
				type3.SplitMemory(embeddedFontFile);
				// A DialogProvider that can supply a ViewSerializer is replaced by it; otherwise
				// the DialogProvider itself is returned.
				ViewSerializer cff = type3.DeployConnection();
				if (cff != null)
				{
					tt = cff;
				}
				else
				{
					tt = type3;
				}
			}

			return tt;
		}

		/// <summary>
		/// The base has no text support and returns 0.
		/// </summary>
		internal virtual int SplitStream(string textUTF16)
		{
			return 0;
		}

		/// <summary>
		/// Tries three lookups in order and returns 0 if all fail; for example 0x41 is tried first
		/// as is and then as 0xF041, the offset form the symbol-font comment below refers to.
		/// </summary>
		internal int QuoteWindow(int charCode)
		{
			//find in unicode table for symbol font
			int glypth = this.OpenNode(charCode);
			if (glypth == 0)
			{
				glypth = this.OpenNode(0xF000 + charCode);
			}

			//ellipsis
			if (glypth == 0 && charCode == 0x22EF)
			{
				//seek ellipsis
				glypth = this.OpenNode(0x2026); 
			}

			return glypth;
		}

		/// <summary>
		/// Looks the code up in the active table's map, and 0 means not found. The cast to ushort
		/// keeps only the low 16 bits, so 0x1F600 is looked up as 0xF600.
		/// </summary>
		internal virtual int OpenNode(int charCode)
		{
			int glypth = 0;
			if (this.previousContainer != null)
			{
				if (this.previousContainer.EncodingMap.ContainsKey((ushort)charCode))
				{
					glypth = this.previousContainer.EncodingMap[(ushort)charCode];
				}
				else
				{
					// Codes 150 and 151, en and em dash in Windows-1252, fall back to U+2013 and
					// U+2014 when the font maps only the Unicode forms.
					if (charCode == 150)
					{
						if (this.previousContainer.EncodingMap.ContainsKey(0x2013))
						{
							glypth = this.previousContainer.EncodingMap[0x2013];
						}
					}
					else if (charCode == 151)
					{
						if (this.previousContainer.EncodingMap.ContainsKey(0x2014))
						{
							glypth = this.previousContainer.EncodingMap[0x2014];
						}
					}
				}
			}

			return glypth;
		}

		/// <summary>
		/// Gets <see cref="MivaFen.Rendering.Core.Fonts.GlyphDefinition"/> from cache.
		/// </summary>
		/// <param name="charCode">The character code.</param>
		/// <param name="fontData">The instance of <see cref="TemplateEventArgs"/> class.</param>
		/// <param name="fontSize">Font size.</param>
		/// <param name="graphicPath">The glyph  graphic path.</param>
		/// <returns>The <see cref="MivaFen.Rendering.Core.Fonts.GlyphDefinition"/> class.</returns>
		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition ResolveView(int charCode, TemplateEventArgs fontData, double fontSize, MivaFen.Rendering.Core.ExtensibleGraphicPath graphicPath)
		{
			this.activeNode = fontData;
			// glyph definitions are cached per character code.
			if (this.reasonSet.ContainsKey(charCode))
			{
				return this.reasonSet[charCode];
			}
			else
			{
				MivaFen.Rendering.Core.Fonts.GlyphDefinition glyphDef = this.BatchBuildComponent(charCode, fontSize, graphicPath);
				this.reasonSet[charCode] = glyphDef;
				return glyphDef; 
			}
		}

		/// <summary>
		/// The base builds nothing and returns null, which ResolveView still caches.
		/// </summary>
		protected virtual MivaFen.Rendering.Core.Fonts.GlyphDefinition BatchBuildComponent(int charCode, double fontSize, MivaFen.Rendering.Core.ExtensibleGraphicPath graphicPath)
		{
			return null;
		}

		/// <summary>
		/// The base returns -1 for every code.
		/// </summary>
		internal virtual int SortSelection(int charCode)
		{
			return -1;
		}

		/// <summary>
		/// Finds the Unicode 'cmap' subtable and fonts encoding vector.
		/// </summary>
		internal void UnregisterAssembly()
		{
			// Makes two passes, both from the last table to the first, and stops at the first
			// match. The first pass takes a Unicode table with platform 3 and encoding 10 or
			// platform 0 and encoding 4, whose map is not empty. The second takes any Unicode
			// table with a non-empty map. If neither pass finds one, the previous table stays
			// active.
			if (this.InsertSelection != null)
			{
				for (int i = this.InsertSelection.Length - 1; i >= 0; --i)
				{
					OtfEncodingRecordTable encodingTable = this.InsertSelection[i];
					if (encodingTable != null)
					{
						if (encodingTable.Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode)
						{
							bool supportedTable = (encodingTable.PlatformID == 3 && encodingTable.EncodingID == 10) || (encodingTable.PlatformID == 0 && encodingTable.EncodingID == 4);

							if (supportedTable)
							{
								if (encodingTable.EncodingMap.Count > 0)
								{
									this.previousContainer = encodingTable;
									return;
								}
							}
						}
					}
				}

				// Fallback pass for fonts whose Unicode tables use other platform and encoding
				// pairs.
				for (int i = this.InsertSelection.Length - 1; i >= 0; --i)
				{
					OtfEncodingRecordTable encodingTable = this.InsertSelection[i];
					if (encodingTable != null)
					{
						if (encodingTable.Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode)
						{
							if (encodingTable.EncodingMap.Count > 0)
							{
								this.previousContainer = encodingTable;
								return;
							}
						}
					}
				}
			}
		}

		#endregion Internal

		#endregion Methods
	}
}
