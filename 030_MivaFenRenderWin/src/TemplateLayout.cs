/*
 * Base type for loaded font data. A static factory picks a concrete subtype from a stream or from
 * names and loads it. Instances then map character codes to glyph indices, and glyph indices to
 * cached glyph definitions. DeleteProcess picks which record in ProcessClient becomes the active
 * encoding, stored in variableInitialized. EnableDatabase and RebuildContext look codes up through
 * that record, so lookups give 0 until a record is picked or assigned through ChangeStub.
 * DisableTextFile builds glyphs on demand and keeps them per instance.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Rendering.Core.Fonts;
using System.IO;
using MivaFen.Render.Win;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal partial class TemplateLayout
	{
		#region Fields
        
		private AssemblyResolver managerCount;
		protected SymbolLoader optionsSet;
		protected EncodingRecord variableInitialized;
		/// <summary>
		/// Glyph cache keyed by glyph index; only DisableTextFile writes to it.
		/// </summary>
		private Dictionary<Int32, GlyphDefinition> windowCount;
		protected String [ ] reason;
		protected BoundingBox pathInitialized;
		
		protected UInt16 propStoreSet;
		private Int32 lastHandler;
		
		protected Int16 reasonInstance;
		protected Int16 sessionHandle;
		protected Int16 childName;
		protected Int16 nameLength;
		protected Int16 handlerDisposed;
		protected Int16 handlerEnabled;
		protected Int16 filterList;
		
		private Int32 wrapperCollection;
		private Int32 userDataEnabled;
		private Int32 lastCaption;
		private Int32 categoryInitialized;
		private String logInitialized;
		private String namesCollection;
		private Int32 nodeMap;

		#endregion
		#region Constructors

		internal TemplateLayout()
		{
            // The cache is created here so DisableTextFile can use it on any instance without a
            // null check.
            windowCount = new Dictionary<Int32, GlyphDefinition>();
		}

		#endregion
		#region Properties

		internal AssemblyResolver DisconnectTemplate
		{
			get
			{ return this.managerCount; }
		}

		internal SymbolLoader AllocateAspect
		{
			get
			{ return this.optionsSet; }
		}

		/// <summary>
		/// Active encoding record read by EnableDatabase and set by DeleteProcess; while it is null
		/// every code lookup returns 0.
		/// </summary>
		internal virtual EncodingRecord ChangeStub
		{
			get { return this.variableInitialized; }
			set { this.variableInitialized = value; }
		}

		internal Int32 ClearVector
		{
			get { return this.lastHandler; }
			set { this.lastHandler = value; }
		}

		internal virtual String [ ] SaveCondition
		{
			get
			{ return this.reason; }
			set { this.reason = value; }
		}

		internal BoundingBox Uncheck
		{
			get
			{ return this.pathInitialized; }
			set { this.pathInitialized = value; }
		}

		internal UInt16 AllocateWindow
		{
			get { return this.propStoreSet; }
			set { this.propStoreSet = value; }
		}

		internal Int16 ConnectToolbar
		{
			get { return this.reasonInstance; }
			set { this.reasonInstance = value; }
		}

		internal Int16 TestComponent
		{
			get { return this.sessionHandle; }
			set { this.sessionHandle = value; }
		}

		internal Int16 CheckFunction
		{
			get { return this.childName; }
			set { this.childName = value; }
		}

		internal Int16 QuoteServer
		{
			get { return this.nameLength; }
			set { this.nameLength = value; }
		}

		internal Int16 BatchBuildDomain
		{
			get { return this.handlerDisposed; }
			set { this.handlerDisposed = value; }
		}

		internal Int16 GenerateImage
		{
			get { return this.handlerEnabled; }
			set { this.handlerEnabled = value; }
		}

		internal Int16 CloneNetwork
		{
			get { return this.filterList; }
			set { this.filterList = value; }
		}

		internal Int32 OrderPane
		{
			get { return this.wrapperCollection; }
			set { this.wrapperCollection = value; }
		}

		internal Int32 DeleteNode
		{
			get { return this.userDataEnabled; }
			set { this.userDataEnabled = value; }
		}

		internal Int32 RegisterAspect
		{
			get { return this.lastCaption; }
			set { this.lastCaption = value; }
		}

		internal Int32 SearchToolbar
		{
			get { return this.categoryInitialized; }
			set { this.categoryInitialized = value; }
		}

		internal String SaveBuilder
		{
			get { return this.logInitialized; }
			set { this.logInitialized = value; }
		}

		internal String AllocateFunction
		{
			get { return this.namesCollection; }
			set { this.namesCollection = value; }
		}

		internal Int32 BatchBuildDockingPane
		{
			get { return this.nodeMap; }
			set { this.nodeMap = value; }
		}

		#endregion
		#region Methods

		#region Static
        
		/// <summary>
		/// Returns a freshly loaded subtype chosen in order. With a stream, it first tries the XML
		/// check, then the SymbolEditor check, then a match on colorAvailable, and finally a
		/// StreamTable built from childUserData. Without a stream it chooses from colorAvailable,
		/// childUserData and the two flags. Every branch assigns a new instance, so the result is
		/// never null.
		/// </summary>
		internal static TemplateLayout ClearActivity(Stream keywordsEnabled, String colorAvailable, String childUserData, Int32 outputEnabled, Boolean generatorInstance, Boolean childManager)
		{
			TemplateLayout layout = null;

			if (keywordsEnabled != null)
			{
				// Probes and loaders may read from the stream. The start is saved so the position
				// can be restored before every probe and load, and each one sees the same bytes.
				Int64 startPosition = keywordsEnabled.Position;
                
				if (XmlFileStack.FormatAssistant(keywordsEnabled))
				{
					keywordsEnabled.Position = startPosition;
					XmlFileStack xmlStack = new XmlFileStack();
					// When RegisterStore returns null, the XML stack itself is the layout.
					// Otherwise the returned bytes are wrapped in a MemoryStream and loaded by a
					// ProjectEditor instead.
					Byte [ ] data = xmlStack.RegisterStore(keywordsEnabled, outputEnabled);
                    
					if (data == null)
						layout = xmlStack;
					else
					{
						MemoryStream dataStream = new MemoryStream(data);
						ProjectEditor dataEditor = new ProjectEditor();
						dataEditor.RegisterStore(dataStream, true);
						layout = dataEditor;
					}
				}
				else
				{
					keywordsEnabled.Position = startPosition;

					if (SymbolEditor.NavigateDialog(keywordsEnabled))
					{
						keywordsEnabled.Position = startPosition;
						SymbolEditor symbolEditor = new SymbolEditor();
						symbolEditor.RegisterStore(keywordsEnabled);
						layout = symbolEditor;
					}
					else if (colorAvailable == TeltanexHelper.InsertSolution(12554) || colorAvailable == TeltanexHelper.InsertSolution(12583))
					{
						keywordsEnabled.Position = startPosition;
						ProjectEditor projectEditor = new ProjectEditor();
						projectEditor.RegisterStore(keywordsEnabled, true);
						layout = projectEditor;
					}
					else if (colorAvailable == TeltanexHelper.InsertSolution(12598))
					{
						keywordsEnabled.Position = startPosition;
						SymbolEditor typedSymbolEditor = new SymbolEditor();
						typedSymbolEditor.RegisterStore(keywordsEnabled);
						layout = typedSymbolEditor;
					}
					else
					{
						// This fallback ignores the stream and loads from childUserData alone.
						StreamTable streamTable = new StreamTable();
						streamTable.RegisterStore(childUserData);
						layout = streamTable;
					}
				}
			}
			else if (colorAvailable == TeltanexHelper.InsertSolution(1204))
				layout = new ProjectQueue();
			else if (PackageTree.ListSolution(childUserData) && !generatorInstance && colorAvailable != TeltanexHelper.InsertSolution(1185) && childManager)
			{
				PackageTree packageTree = new PackageTree();
				packageTree.RegisterStore(childUserData);
				layout = packageTree;
			}
			else
			{
				StreamTable fallbackTable = new StreamTable();
				fallbackTable.RegisterStore(childUserData);
				layout = fallbackTable;
			}

			return layout;
		}

		#endregion
		#region Public
        
		/// <summary>
		/// The base version returns 0 for every string.
		/// </summary>
		internal virtual Int32 ToggleFunction(String keywordsEnabled)
		{ return 0; }

		/// <summary>
		/// Tries up to three lookups and treats 0 as unresolved. For code 65 it looks up 65, then
		/// 61505 if that gave 0. Only for code 8943, if both gave 0, it also tries 8230.
		/// </summary>
		internal Int32 RebuildContext(Int32 keywordsEnabled)
		{
			Int32 glyphIndex = EnableDatabase(keywordsEnabled);
            
			if (glyphIndex == 0)
				glyphIndex = EnableDatabase(61440 + keywordsEnabled);

			if (glyphIndex == 0 && keywordsEnabled == 8943)
				glyphIndex = EnableDatabase(8230);
            
			return glyphIndex;
		}

		/// <summary>
		/// The code is cast to UInt16 before the lookup, so only its low 16 bits select the map
		/// entry. A missing record and a missing key both return 0.
		/// </summary>
		internal virtual Int32 EnableDatabase(Int32 keywordsEnabled)
		{ return (this.variableInitialized != null && this.variableInitialized.EncodingMap.ContainsKey((UInt16) keywordsEnabled)) ? this.variableInitialized.EncodingMap[(UInt16) keywordsEnabled] : 0; }

		/// <summary>
		/// The resolver is stored on every call, even on a cache hit. A glyph index is built with
		/// ReplaceGroup only the first time and served from windowCount afterwards.
		/// </summary>
		internal GlyphDefinition DisableTextFile(Int32 keywordsEnabled, AssemblyResolver colorAvailable)
		{
			this.managerCount = colorAvailable;
            
			if (windowCount.ContainsKey(keywordsEnabled))
				return windowCount[keywordsEnabled];
            
			GlyphDefinition glyph = ReplaceGroup(keywordsEnabled);
			windowCount [ keywordsEnabled ] = glyph;
			return glyph;
		}

		#endregion
		#region Private
        
		/// <summary>
		/// Two passes, each walking backwards, so the last qualifying record wins. The first pass
		/// accepts only Unicode records with a non-empty map and platform/encoding pair (3,10) or
		/// (0,4). The second accepts any Unicode record with a non-empty map. If nothing qualifies,
		/// or ProcessClient is null, the active record is left unchanged.
		/// </summary>
		internal void DeleteProcess()
		{
			if (this.ProcessClient != null)
			{
				for (Int32 index = (this.ProcessClient.Length - 1); index >= 0; index--)
				{
					if (this.ProcessClient[index] != null && this.ProcessClient[index].Encoding == PdfFontEncoding.Unicode)
					{
						// && binds tighter than ||, so this reads as (PlatformID 3 and EncodingID
						// 10) or (PlatformID 0 and EncodingID 4).
						if (this.ProcessClient[index].PlatformID == 3 && this.ProcessClient[index].EncodingID == 10 || this.ProcessClient[index].PlatformID == 0 && this.ProcessClient[index].EncodingID == 4)
						{
							if (this.ProcessClient[index].EncodingMap.Count > 0)
							{
								this.variableInitialized = this.ProcessClient[index];
								return;
							}
						}
					}
				}
                
				// Runs only when the first pass found no record, because a match there returns
				// early.
				for (Int32 fallbackIndex = (this.ProcessClient.Length - 1); fallbackIndex >= 0; fallbackIndex--)
				{
					if (this.ProcessClient[fallbackIndex] != null)
					{
						if (this.ProcessClient[fallbackIndex].Encoding == PdfFontEncoding.Unicode)
						{
							if (this.ProcessClient[fallbackIndex].EncodingMap.Count > 0)
							{
								this.variableInitialized = this.ProcessClient[fallbackIndex];
								return;
							}
						}
					}
				}
			}
		}

		#endregion

		#endregion
	}
}
