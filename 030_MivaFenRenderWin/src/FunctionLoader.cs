/*
 * Base type for font loaders, with virtual members whose defaults subclasses replace. ToggleMenu
 * probes a stream, or a string argument when no stream is given, and returns the matching
 * subclass. Character codes become glyph indices through RebuildProcess, which reads the cmap
 * subtable that CheckOptions picks into currentContainer. BuildNode adds fallback codes when
 * RebuildProcess misses. ClearResource caches glyph definitions per code and stores its
 * DomainScope in CheckStore before calling SearchMethod, so overrides can read it.
 */
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	internal class FunctionLoader
	{
		// 'loca' table tag
		private const int LocaTableTag = 0x6C6F6361;

		private DomainScope queryLength;
		protected AssemblyList lineCache;
		private int dataLength;
		private int messageEnabled;
		private int windowLength;
		private int uriAvailable;
		private int outputMap;
		private string activeOptions;
		private string parentValues;
		private int keywordsCollection;
		/// <summary>
		/// Subtable read by RebuildProcess; while it is null, because neither CheckOptions nor
		/// LoadEmulator has set it, every base lookup yields 0.
		/// </summary>
		protected OtfEncodingRecordTable currentContainer;
		protected string[] urlMap;
		protected BoundingBox captionList;
		protected ushort cancelHandle;
		protected short categoryHandle;
		protected short queryHeader;
		protected short previousHandler;
		protected short firstWindow;
		protected short nextWindow;
		protected short lineLength;
		protected short currentLock;
		/// <summary>
		/// Glyph cache filled by ClearResource. It is keyed by the int code only and also stores
		/// null results, so a failed build is not retried.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, GlyphDefinition> currentWindow;

		internal FunctionLoader()
		{
			this.currentWindow = new System.Collections.Generic.Dictionary<int, GlyphDefinition>();
		}

		internal DomainScope CheckStore
		{
			get
			{
				return this.queryLength;
			}
		}

		internal AssemblyList SplitStore
		{
			get
			{
				return this.lineCache;
			}
		}

		internal int AddVector
		{
			get
			{
				return this.dataLength;
			}
			set
			{
				this.dataLength = value;
			}
		}

		internal int NavigateRegistry
		{
			get
			{
				return this.messageEnabled;
			}
			set
			{
				this.messageEnabled = value;
			}
		}

		internal int NavigateDeployment
		{
			get
			{
				return this.windowLength;
			}
			set
			{
				this.windowLength = value;
			}
		}

		internal int NavigateDockingPane
		{
			get
			{
				return this.uriAvailable;
			}
			set
			{
				this.uriAvailable = value;
			}
		}

		internal int CloneAssembly
		{
			get
			{
				return this.outputMap;
			}
			set
			{
				this.outputMap = value;
			}
		}

		internal string ClonePath
		{
			get
			{
				return this.activeOptions;
			}
			set
			{
				this.activeOptions = value;
			}
		}

		internal string ViewAspect
		{
			get
			{
				return this.parentValues;
			}
			set
			{
				this.parentValues = value;
			}
		}

		internal int SortNetwork
		{
			get
			{
				return this.keywordsCollection;
			}
			set
			{
				this.keywordsCollection = value;
			}
		}

		internal virtual OtfEncodingRecordTable[] PrintAssembly
		{
			get
			{
				return null;
			}
		}

		internal virtual OtfEncodingRecordTable LoadEmulator
		{
			get
			{
				return this.currentContainer;
			}
			set
			{
				this.currentContainer = value;
			}
		}

		internal virtual string[] JoinBuilder
		{
			get
			{
				return this.urlMap;
			}
			set
			{
				this.urlMap = value;
			}
		}

		internal BoundingBox ShowServer
		{
			get
			{
				return this.captionList;
			}
			set
			{
				this.captionList = value;
			}
		}

		internal ushort ExtractAspect
		{
			get
			{
				return this.cancelHandle;
			}
			set
			{
				this.cancelHandle = value;
			}
		}

		internal short ReduceQueue
		{
			get
			{
				return this.categoryHandle;
			}
			set
			{
				this.categoryHandle = value;
			}
		}

		internal short BuildDialog
		{
			get
			{
				return this.queryHeader;
			}
			set
			{
				this.queryHeader = value;
			}
		}

		internal short ShowMenuItem
		{
			get
			{
				return this.previousHandler;
			}
			set
			{
				this.previousHandler = value;
			}
		}

		internal short ClearFunction
		{
			get
			{
				return this.firstWindow;
			}
			set
			{
				this.firstWindow = value;
			}
		}

		internal short EnableDevice
		{
			get
			{
				return this.nextWindow;
			}
			set
			{
				this.nextWindow = value;
			}
		}

		internal short SearchResource
		{
			get
			{
				return this.lineLength;
			}
			set
			{
				this.lineLength = value;
			}
		}

		internal short DeployCommand
		{
			get
			{
				return this.currentLock;
			}
			set
			{
				this.currentLock = value;
			}
		}

		/// <summary>
		/// Returns null only when the stream branch finds a GroupScope font whose loader returns no
		/// bytes and whose loca table is missing or invalid; every other branch returns an object.
		/// </summary>
		internal static FunctionLoader ToggleMenu(Stream nextPropStore, string currentNames, string firstLock, int sessionCache, bool userDataCache, bool propStoreAvailable)
		{
			FunctionLoader structure = null;
			if (nextPropStore != null)
			{
				// Each probe may move the stream, so the start position is restored before any
				// loader reads it.
				long position = nextPropStore.Position;

				if (GroupScope.SelectIcon(nextPropStore))
				{
					nextPropStore.Position = position;

					GroupScope cff = new GroupScope();

					byte[] fontBytes = cff.UpdateMemory(nextPropStore, sessionCache);

					// A null byte array means the GroupScope keeps the font itself, and it is
					// accepted only with a valid loca table; otherwise the returned bytes are
					// reloaded as a LineCollection.
					if (fontBytes == null)
					{
						OtfTable loca = cff.BatchBuildProcess.GetFontTable(LocaTableTag);

						if (loca != null)
						{
							if (loca.IsValid)
							{
								structure = cff;
							}
						}
					}
					else
					{
						var ms = new MemoryStream(fontBytes);

						LineCollection tf = new LineCollection();
						tf.UpdateMemory(ms, true);

						structure = tf;
					}
				}
				else
				{
					nextPropStore.Position = position;

					if (TeltanexService.DisposeTreeNode(nextPropStore))
					{
						nextPropStore.Position = position;

						TeltanexService type2Font = new TeltanexService();
						type2Font.UpdateMemory(nextPropStore);

						structure = type2Font;
					}
					else if (currentNames == IconProvider.ShowSelection(40943) || currentNames == IconProvider.ShowSelection(40972) || currentNames == IconProvider.ShowSelection(40987))
					{
						nextPropStore.Position = position;

						LineCollection tf = new LineCollection();
						tf.UpdateMemory(nextPropStore, true);

						structure = tf;
					}
					else if (currentNames == IconProvider.ShowSelection(41006))
					{
						nextPropStore.Position = position;

						TeltanexService type2Font = new TeltanexService();
						type2Font.UpdateMemory(nextPropStore);

						structure = type2Font;
					}
					else
					{
						// No format matched the stream, so the font is loaded from firstLock and
						// the stream is not used.
						var truType = new DockingPaneEventArgs();

						truType.UpdateMemory(firstLock);

						structure = truType;
					}
				}
			}
			else
			{
				if (currentNames == IconProvider.ShowSelection(28597))
				{
					structure = new DomainResolver();
				}
				else if (AssistantInvoker.AddOutline(firstLock) && !userDataCache && currentNames != IconProvider.ShowSelection(28578) && propStoreAvailable)
				{
					// Chosen only when AddOutline accepts firstLock, userDataCache is false,
					// propStoreAvailable is true and currentNames differs from the 28578
					// selection.
					AssistantInvoker type1Font = new AssistantInvoker();
					type1Font.UpdateMemory(firstLock);

					structure = type1Font;
				}
				else
				{
					DockingPaneEventArgs truType = new DockingPaneEventArgs();

					truType.UpdateMemory(firstLock);

					// Prefers a LineCollection over the CFF table when one exists, and falls back
					// to the GroupScope-based loader otherwise.
					LineCollection tf = truType.LoadDialog();

					if (tf != null)
					{
						structure = tf;
					}
					else
					{
						structure = truType;
					}
				}
			}

			return structure;
		}

		internal virtual int UnregisterAction(string nextPropStore)
		{
			return 0;
		}

		/// <summary>
		/// Tries the code itself, then the code plus 61440 (0xF000), then, for 8943 (U+22EF) only,
		/// 8230 (U+2026). For example, 65 missing from the map is retried as 61505. Returns 0 when
		/// every attempt misses.
		/// </summary>
		internal int BuildNode(int nextPropStore)
		{
			int code = this.RebuildProcess(nextPropStore);

			if (code == 0)
			{
				code = this.RebuildProcess(61440 + nextPropStore);
			}

			if (code == 0 && nextPropStore == 8943)
			{
				code = this.RebuildProcess(8230);
			}

			return code;
		}

		internal virtual int RebuildProcess(int nextPropStore)
		{
			int index = 0;

			if (this.currentContainer != null)
			{
				// The ushort cast keeps only the low 16 bits, so 65601 looks up entry 65.
				if (this.currentContainer.EncodingMap.ContainsKey((ushort)nextPropStore))
				{
					index = this.currentContainer.EncodingMap[(ushort)nextPropStore];
				}
				else if (nextPropStore == 150)
				{
					if (this.currentContainer.EncodingMap.ContainsKey(8211))
					{
						index = this.currentContainer.EncodingMap[8211];
					}
				}
				else if (nextPropStore == 151)
				{
					if (this.currentContainer.EncodingMap.ContainsKey(8212))
					{
						index = this.currentContainer.EncodingMap[8212];
					}
				}
			}

			return index;
		}

		/// <summary>
		/// CheckStore is set before the cache check so that SearchMethod overrides can read it.
		/// firstLock reaches SearchMethod only on the first request for a code; later calls return
		/// the cached entry whatever value they pass.
		/// </summary>
		internal GlyphDefinition ClearResource(int nextPropStore, DomainScope currentNames, double firstLock)
		{
			this.queryLength = currentNames;
			if (this.currentWindow.ContainsKey(nextPropStore))
			{
				return this.currentWindow[nextPropStore];
			}

			GlyphDefinition d = this.SearchMethod(nextPropStore, firstLock);
			this.currentWindow[nextPropStore] = d;

			return d;
		}

		protected virtual GlyphDefinition SearchMethod(int nextPropStore, double currentNames)
		{
			return null;
		}

		/// <summary>
		/// Default for loaders without this mapping; DockingPaneEventArgs forwards the call to its
		/// GroupScope.
		/// </summary>
		internal virtual int AttachNode(int nextPropStore)
		{
			return -1;
		}

		/// <summary>
		/// Leaves currentContainer unchanged if PrintAssembly is null or holds no non-empty Unicode
		/// subtable. The first pass wants platform 3 encoding 10 or platform 0 encoding 4, the
		/// full-repertoire Unicode cmaps in OpenType. The second pass takes any non-empty Unicode
		/// subtable.
		/// </summary>
		internal void CheckOptions()
		{
			if (this.PrintAssembly != null)
			{
				// Scans from the end, so the last matching entry in the array wins.
				for (int i = this.PrintAssembly.Length - 1; i >= 0; i--)
				{
					if (this.PrintAssembly[i] != null)
					{
						if (this.PrintAssembly[i].Encoding == PdfFontEncoding.Unicode)
						{
							if ((this.PrintAssembly[i].PlatformID == 3 && this.PrintAssembly[i].EncodingID == 10) || (this.PrintAssembly[i].PlatformID == 0 && this.PrintAssembly[i].EncodingID == 4))
							{
								if (this.PrintAssembly[i].EncodingMap.Count > 0)
								{
									this.currentContainer = this.PrintAssembly[i];
									return;
								}
							}
						}
					}
				}

				for (int i = this.PrintAssembly.Length - 1; i >= 0; i--)
				{
					if (this.PrintAssembly[i] != null)
					{
						if (this.PrintAssembly[i].Encoding == PdfFontEncoding.Unicode)
						{
							if (this.PrintAssembly[i].EncodingMap.Count > 0)
							{
								this.currentContainer = this.PrintAssembly[i];
								return;
							}
						}
					}
				}
			}
		}
	}
}
