/*
 * Acts as the common base for font drivers. The static DetachContext factory picks and loads a
 * concrete driver, either by sniffing the stream or, when there is no stream, by comparing the
 * type string and checking the path. After loading, CloneEmulator copies one Unicode encoding
 * table from DetachReference into HideDisk. JoinFunction and HideMenu then use that table to map
 * character codes to glyph indices, where 0 means not found. UnregisterMenuItem caches glyph
 * definitions per code and builds missing ones through the overridable SaveTemplate.
 * DetachReference and SaveTemplate throw in this base class, so those paths work only on a driver
 * that overrides them.
 */
#pragma warning disable 1591, 3021, 1574
namespace SeldaZo
{
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;

	/// <summary>
	/// Common object for all engines.
	/// </summary>
	internal class AddinScope
	{
		#region Properties

		/// <summary>
		/// Font.
		/// </summary>
		internal GroupEditor AttachStream { get { return this.uriHeader; } }
		private GroupEditor uriHeader;

		internal DriveEditor DeployMenuItem { get { return this.messageEnabled; } }
		protected DriveEditor messageEnabled;

		internal int FreeRegistry { get { return this.handlerPosition; } set { this.handlerPosition = value; } }
		private int handlerPosition;

		internal int ReplaceClient { get { return this.syncObjectList; } set { this.syncObjectList = value; } }
		private int syncObjectList;

		internal int AddReference { get { return this.firstId; } set { this.firstId = value; } }
		private int firstId;

		internal int CheckDockingPane { get { return this.nameMap; } set { this.nameMap = value; } }
		private int nameMap;

		internal int HideDrive { get { return this.currentNode; } set { this.currentNode = value; } }
		private int currentNode;

		internal string BuildDeployment { get { return this.versionEnabled; } set { this.versionEnabled = value; } }
		private string versionEnabled;

		internal string ConnectPage { get { return this.variableSet; } set { this.variableSet = value; } }
		private string variableSet;

		internal int DisconnectTextFile { get { return this.activeCaption; } set { this.activeCaption = value; } }
		private int activeCaption;

		/// <summary>
		/// Throws in this base class, so CloneEmulator works only on a driver that overrides this
		/// property.
		/// </summary>
		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DetachReference { get { throw new System.NotSupportedException(); } }

		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable HideDisk
		{
			get { return this.variableCache; }
			set { this.variableCache = value; }
		}
		/// <summary>
		/// Stays null until CloneEmulator or the HideDisk setter assigns it; while it is null,
		/// JoinFunction returns 0 for every code.
		/// </summary>
		protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable variableCache;

		internal virtual string[] DeploySelection
		{
			get { return this.namesLength; }
			set { this.namesLength = value; }
		}
		protected string[] namesLength;

		internal MivaFen.Rendering.Core.BoundingBox SortContext { get { return this.queryEnabled; } set { this.queryEnabled = value; } }
		protected MivaFen.Rendering.Core.BoundingBox queryEnabled;

		internal ushort DisconnectToolbar { get { return this.outputHandle; } set { this.outputHandle = value; } }
		protected ushort outputHandle;

		internal short UnregisterView { get { return this.nextLog; } set { this.nextLog = value; } }
		protected short nextLog;

		internal short FindControl { get { return this.reasonToken; } set { this.reasonToken = value; } }
		protected short reasonToken;

		internal short TestCommand { get { return this.timerHandle; } set { this.timerHandle = value; } }
		protected short timerHandle;

		internal short UnregisterActivator { get { return this.firstVersion; } set { this.firstVersion = value; } }
		protected short firstVersion;

		internal short ExitEmulator { get { return this.nameEnabled; } set { this.nameEnabled = value; } }
		protected short nameEnabled;

		internal short AddDirectory { get { return this.messagePosition; } set { this.messagePosition = value; } }
		protected short messagePosition;

		internal short ShowDirectory { get { return this.lineCollection; } set { this.lineCollection = value; } }
		protected short lineCollection;

		#endregion

		#region Methods

		/// <summary>
		/// Returns null when a stream passes the TrueType probe but yields no data and its loca
		/// table is missing or invalid. The two bools matter only when logPosition is null.
		/// </summary>
		internal static AddinScope DetachContext(System.IO.Stream logPosition, string managerInitialized, string pathHeader, int firstWindow, bool lockMap, bool generatorDisposed)
		{
			AddinScope fontDriver = null;

			if (logPosition != null)
			{
				// Each probe reads from the stream, so this position is restored before every
				// parse that follows.
				long streamPosition = logPosition.Position;

				if (DockingPaneTable.PrintTextFile(logPosition)) // TT font
				{
					logPosition.Position = streamPosition;
					DockingPaneTable driver = new DockingPaneTable();
					// A null result means the stream held only tables; the loca check below
					// decides whether this driver is kept.
					byte[] infoBytes = driver.GenerateXmlFile(logPosition, firstWindow);
					if (infoBytes == null) // detect corrupted fonts which check out as font files (contains only tables).
					{
						MivaFen.Graphics.Fonts.Otf.OtfTable loca = driver.ClearOutline.GetFontTable(0x6C6F6361/*"loca"*/);
						if (loca != null)
						{
							// If loca is absent or invalid, fontDriver stays null and the caller
							// receives null.
							if (loca.IsValid)
							{
								fontDriver = driver;
							}
						}
					}
					else
					{
						// When bytes come back, they are parsed again from memory by an
						// ActionDesigner. That driver is returned, and the DockingPaneTable is
						// dropped.
						System.IO.MemoryStream infoStream = new System.IO.MemoryStream(infoBytes);
						ActionDesigner cffDriver = new ActionDesigner();
						cffDriver.GenerateXmlFile(infoStream, true);
						fontDriver = cffDriver;
					}
				}
				else
				{
					logPosition.Position = streamPosition;
					if (MethodCollection.DisableForm(logPosition)) // FON font
					{
						logPosition.Position = streamPosition;
						MethodCollection fontDriver_Fon = new MethodCollection();
						fontDriver_Fon.GenerateXmlFile(logPosition);
						fontDriver = fontDriver_Fon;
					}
					else if (managerInitialized == DomainResolver.SearchEditor(42818) || managerInitialized == DomainResolver.SearchEditor(42847) || managerInitialized == DomainResolver.SearchEditor(42862))
					{
						// These three type strings skip sniffing and load an ActionDesigner
						// straight from the stream at its saved position.
						logPosition.Position = streamPosition;
						ActionDesigner cffDriver = new ActionDesigner();
						cffDriver.GenerateXmlFile(logPosition, true);
						fontDriver = cffDriver;
					}
					else if (managerInitialized == DomainResolver.SearchEditor(42881))
					{
						logPosition.Position = streamPosition;
						MethodCollection fontDriver_Fon = new MethodCollection();
						fontDriver_Fon.GenerateXmlFile(logPosition);
						fontDriver = fontDriver_Fon;
					}
					else
					{
						// When no probe or type string matches, the font is loaded from
						// pathHeader, not from the stream.
						NetworkToken fontDriver_Ps = new NetworkToken();
						fontDriver_Ps.GenerateXmlFile(pathHeader);

						fontDriver = fontDriver_Ps;
					}
				}
			}
			else
			{
				if (managerInitialized == DomainResolver.SearchEditor(3225)) // skip file testing, dummy driver.
				{
					fontDriver = new DockingPaneDesigner();
				}
				else if (ControlProvider.ToggleRegistry(pathHeader) && !lockMap && managerInitialized != DomainResolver.SearchEditor(3206) && generatorDisposed)
				{
					// Reached only when ToggleRegistry accepts the path, lockMap is false,
					// generatorDisposed is true and the type string differs from the excluded one.
					ControlProvider fontDriver_Truetype = new ControlProvider();
					fontDriver_Truetype.GenerateXmlFile(pathHeader);
					fontDriver = fontDriver_Truetype;
				}
				else // check if PS font by name.
				{
					NetworkToken fontDriver_Ps = new NetworkToken();
					fontDriver_Ps.GenerateXmlFile(pathHeader);

					// A non-null result replaces the NetworkToken driver, which is otherwise
					// returned unchanged.
					ActionDesigner cffDataDriver = fontDriver_Ps.GenerateDatabase();
					if (cffDataDriver != null) // PS-CFF font
					{
						fontDriver = cffDataDriver;
					}
					else
					{
						fontDriver = fontDriver_Ps;
					}
				}
			}

			return fontDriver;
		}

		/// <summary>
		/// Base version returns 0 for any input; derived drivers may override it.
		/// </summary>
		internal virtual int CopyTextFile(string logPosition)
		{
			return 0;
		}

		/// <summary>
		/// Tries the code as given, then with 0xF000 added, then one special replacement; 0 is
		/// returned only if all of these miss.
		/// </summary>
		internal int HideMenu(int logPosition)
		{
			int glyphIndex = this.JoinFunction(logPosition);

			if (glyphIndex == 0)
			{
				// For example, code 0x41 that is absent is retried as 0xF041.
				glyphIndex = this.JoinFunction(0xf000 + logPosition);
			}

			// Only code 8943 gets a third attempt, using 8230 instead.
			if (glyphIndex == 0 && logPosition == 8943)
			{
				glyphIndex = this.JoinFunction(8230);
			}

			return glyphIndex;
		}

		internal virtual int JoinFunction(int logPosition)
		{
			int glyphIndex = 0;

			if (this.variableCache != null)
			{
				// The cast keeps only the low 16 bits, so 0x10041 is looked up as 0x41.
				if (this.variableCache.EncodingMap.ContainsKey((ushort)logPosition))
				{
					glyphIndex = this.variableCache.EncodingMap[(ushort)logPosition];
				}
				else
				{
					// Codes 150 and 151 fall back to 0x2013 and 0x2014 only when their own entries
					// are missing.
					if (logPosition == 150)
					{
						if (this.variableCache.EncodingMap.ContainsKey(0x2013))
						{
							glyphIndex = this.variableCache.EncodingMap[0x2013];
						}
					}
					else if (logPosition == 151)
					{
						if (this.variableCache.EncodingMap.ContainsKey(0x2014))
						{
							glyphIndex = this.variableCache.EncodingMap[0x2014];
						}
					}
				}
			}

			return glyphIndex;
		}
    
		/// <summary>
		/// Maps a character code to its built GlyphDefinition; it is created in the constructor and
		/// never cleared here.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, GlyphDefinition> propStoreAvailable;

		internal GlyphDefinition UnregisterMenuItem(int logPosition, GroupEditor managerInitialized, double pathHeader, ExtensibleGraphicPath firstWindow)
		{
			// Assigned on every call, including cache hits, so AttachStream always reflects the
			// latest caller's value.
			this.uriHeader = managerInitialized;

			// The key is the code alone, so a later call with a different double or path gets the
			// definition built by the first call.
			if (this.propStoreAvailable.ContainsKey(logPosition))
			{
				return this.propStoreAvailable[logPosition];
			}

			GlyphDefinition gd = this.SaveTemplate(logPosition, pathHeader, firstWindow);
			this.propStoreAvailable[logPosition] = gd;
			return gd;
		}

		protected virtual GlyphDefinition SaveTemplate(int logPosition, double managerInitialized, ExtensibleGraphicPath pathHeader)
		{
			// The base class cannot build glyphs; UnregisterMenuItem relies on a derived override
			// for every cache miss.
			throw new System.NotSupportedException();
		}

		internal AddinScope()
		{
			// Must exist before UnregisterMenuItem runs, which indexes it without a null check.
			this.propStoreAvailable = new System.Collections.Generic.Dictionary<int, GlyphDefinition>();
		}

		internal virtual int LoadNetwork(int logPosition)
		{
			// -1 is the base result for every input.
			return -1;
		}

		internal void CloneEmulator()
		{
			// The first pass scans from the last entry backwards, so among several qualifying
			// tables the later one wins. It accepts only Unicode tables with platform 3 and
			// encoding 10, or platform 0 and encoding 4, that have at least one mapping.
			if (this.DetachReference != null)
			{
				for (int i = this.DetachReference.Length - 1; i >= 0; i--)
				{
					if (this.DetachReference[i] != null)
					{
						if (this.DetachReference[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode)
						{
							if ((this.DetachReference[i].PlatformID == 3 && this.DetachReference[i].EncodingID == 10) || (this.DetachReference[i].PlatformID == 0 && this.DetachReference[i].EncodingID == 4))
							{
								if (this.DetachReference[i].EncodingMap.Count > 0)
								{
									this.variableCache = this.DetachReference[i];
									return;
								}
							}
						}
					}
				}

				// The second pass accepts any non-empty Unicode table. If neither pass matches,
				// variableCache keeps its previous value.
				for (int i = this.DetachReference.Length - 1; i >= 0; i--)
				{
					if (this.DetachReference[i] != null)
					{
						if (this.DetachReference[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode)
						{
							if (this.DetachReference[i].EncodingMap.Count > 0)
							{
								this.variableCache = this.DetachReference[i];
								return;
							}
						}
					}
				}
			}
		}

		#endregion
	}
}
#pragma warning restore 1591
