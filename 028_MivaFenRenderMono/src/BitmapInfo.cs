/*
 * Chooses and loads a font object from a stream, or from a name string when no stream is given,
 * then maps character codes to glyph indices and caches built glyphs. CheckPath runs several
 * format checks on the stream, rewinding between them, and returns one of several loader objects
 * assigned to BitmapInfo, or null. ToggleMethod picks the encoding table kept in activeTimer from
 * CloseNode. QuoteReference and ClonePane look codes up in that table and return 0 when no table
 * is set or the code is missing. RebuildProcess builds glyph definitions and caches them per code
 * in captionMap.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings; using System; using System.Collections; using System.Collections.Generic; using System.Linq; using System.Text;

namespace MivaFen.Render.Mono
{
	internal partial class BitmapInfo
	{
		PartitionToken lineInitialized;
		protected DockingPaneType managerToken;
		int categoryEnabled;
		int activeId;
		int idDisposed;
		int lastPropStore;
		int dataHandle;
		string rootHandler;
		string reasonHeader;
		int reasonPosition;

		protected OtfEncodingRecordTable activeTimer;
		protected string[] colorDisposed;
		protected BoundingBox manager;
		protected UInt16 messageID;
		protected Int16 lastReason;
		protected Int16 activeSession;
		protected Int16 keywordsInstance;
		protected Int16 versionEnabled;
		protected Int16 lineCount;
		protected Int16 valuesEnabled;
		protected Int16 activeFilter;

		/// <summary>
		/// Cache of glyph definitions keyed by the code passed to RebuildProcess; the constructor
		/// creates it.
		/// </summary>
		Dictionary<int, GlyphDefinition> captionMap;

		internal BitmapInfo ()
		{
			captionMap = new Dictionary<int, GlyphDefinition>();
		}

		/// <summary>
		/// Returns the value most recently passed to RebuildProcess.
		/// </summary>
		internal PartitionToken ConnectDomain
		{
			get
			{
				return (lineInitialized);
			}
		}

		internal DockingPaneType ListPane
		{
			get
			{
				return (managerToken);
			}
		}

		internal int EditServer
		{
			get
			{
				return (categoryEnabled);
			}

			set
			{
				categoryEnabled = value;
			}
		}

		internal int FreeFunction
		{
			get
			{
				return (activeId);
			}

			set
			{
				activeId = value;
			}
		}

		internal int SaveMenu
		{
			get
			{
				return (idDisposed);
			}

			set
			{
				idDisposed = value;
			}
		}

		internal int OpenForm
		{
			get
			{
				return (lastPropStore);
			}

			set
			{
				lastPropStore = value;
			}
		}

		internal int ResolveEditor
		{
			get
			{
				return (dataHandle);
			}

			set
			{
				dataHandle = value;
			}
		}

		internal string RemoveClient
		{
			get
			{
				return (rootHandler);
			}

			set
			{
				rootHandler = value;
			}
		}

		internal string ViewAddin
		{
			get
			{
				return (reasonHeader);
			}

			set
			{
				reasonHeader = value;
			}
		}

		internal int TestReference
		{
			get
			{
				return (reasonPosition);
			}

			set
			{
				reasonPosition = value;
			}
		}

		/// <summary>
		/// The encoding table that QuoteReference reads. ToggleMethod picks it from CloseNode, or
		/// callers can set it directly through this property.
		/// </summary>
		internal virtual OtfEncodingRecordTable GenerateClient
		{
			get
			{
				return (activeTimer);
			}

			set
			{
				activeTimer = value;
			}
		}

		internal virtual string[] CleanDockingPane
		{
			get
			{
				return (colorDisposed);
			}

			set
			{
				colorDisposed = value;
			}
		}

		internal BoundingBox FindTemplate
		{
			get
			{
				return (manager);
			}

			set
			{
				manager = value;
			}
		}

		internal UInt16 ExitPlugin
		{
			get
			{
				return (messageID);
			}

			set
			{
				messageID = value;
			}
		}

		internal Int16 QuoteResource
		{
			get
			{
				return (lastReason);
			}

			set
			{
				lastReason = value;
			}
		}

		internal Int16 CopyIcon
		{
			get
			{
				return (activeSession);
			}

			set
			{
				activeSession = value;
			}
		}

		internal Int16 UncheckTeltanex
		{
			get
			{
				return (keywordsInstance);
			}

			set
			{
				keywordsInstance = value;
			}
		}

		internal Int16 BuildControl
		{
			get
			{
				return (versionEnabled);
			}

			set
			{
				versionEnabled = value;
			}
		}

		internal Int16 QuoteDisk
		{
			get
			{
				return (lineCount);
			}

			set
			{
				lineCount = value;
			}
		}

		internal Int16 DisposeDomain
		{
			get
			{
				return (valuesEnabled);
			}

			set
			{
				valuesEnabled = value;
			}
		}

		internal Int16 FreeDirectory
		{
			get
			{
				return (activeFilter);
			}

			set
			{
				activeFilter = value;
			}
		}

		/// <summary>
		/// Chooses a loader by checking the stream's content, or, with no stream, by the type
		/// string and the name in wrapperHandle. It returns the loaded object or null.
		/// </summary>
		internal static BitmapInfo CheckPath(Stream dataEnabled , string wrapperDisposed , string wrapperHandle , int wrapperList , bool address , bool previousOutput )
		{
			BitmapInfo retVal = null;

			if (dataEnabled != null)
			{
				// Each check reads from the stream, so the starting position is saved and restored
				// before every later read or load.
				long position = dataEnabled.Position;
				if (WindowLayout.OrderDatabase(dataEnabled))
				{
					dataEnabled.Position = position;
					WindowLayout ch = new WindowLayout();
					// A non-null byte array means the data is reloaded from memory through
					// QueueSerializer. A null array means WindowLayout keeps the font itself.
					byte[] bs = ch.AddNetwork(dataEnabled , wrapperList);
					if (bs == null)
					{
						// WindowLayout is returned only if this table is present and valid;
						// otherwise retVal stays null.
						OtfTable GSUB = ch.NavigateFile.GetFontTable(1819239265);
						if (GSUB != null)
						{
							if (GSUB.IsValid)
							{
								retVal = ch;
							}
						}
					}
					else
					{
						MemoryStream ms = new MemoryStream(bs);
						QueueSerializer trTT = new QueueSerializer();
						trTT.AddNetwork(ms , true);
						retVal = trTT;
					}
				}
				else
				{
					dataEnabled.Position = position;
					if (FunctionFactory.DisconnectActivator(dataEnabled))
					{
						dataEnabled.Position = position;
						FunctionFactory cff = new FunctionFactory();
						cff.AddNetwork(dataEnabled);
						retVal = cff;
					}
					else
					{
						// No check matched, so the type string decides. Three values load the
						// stream with QueueSerializer and one loads it with FunctionFactory. Any
						// other value ignores the stream and loads from wrapperHandle.
						if ((wrapperDisposed == VectorProvider.FreeRegistry(40039)) || (wrapperDisposed == VectorProvider.FreeRegistry(40068)) || (wrapperDisposed == VectorProvider.FreeRegistry(40083)))
						{
							dataEnabled.Position = position;
							QueueSerializer trTT = new QueueSerializer();
							trTT.AddNetwork(dataEnabled , true);
							retVal = trTT;
						}
						else
						{
							if (wrapperDisposed == VectorProvider.FreeRegistry(40102))
							{
								dataEnabled.Position = position;
								FunctionFactory cff = new FunctionFactory();
								cff.AddNetwork(dataEnabled);
								retVal = cff;
							}
							else
							{
								OutlineManager fd = new OutlineManager();
								fd.AddNetwork(wrapperHandle);
								retVal = fd;
							}
						}
					}
				}
			}
			else
			{
				// Without a stream, this type value yields a new CommandDictionary with nothing
				// loaded into it.
				if (wrapperDisposed == VectorProvider.FreeRegistry(1027))
				{
					retVal = new CommandDictionary();
				}
				else
				{
					bool isAFM = PaneSettings.DisableFile(wrapperHandle);
					// PaneSettings is used only when all four conditions hold: the name passes its
					// check, address is false, the type differs from the excluded value, and
					// previousOutput is true.
					if ((isAFM && address == false) &&
						(wrapperDisposed != VectorProvider.FreeRegistry(1008)) &&
						previousOutput)
					{
						PaneSettings fa = new PaneSettings();
						fa.AddNetwork(wrapperHandle);
						retVal = fa;
					}
					else
					{
						OutlineManager fd = new OutlineManager();
						fd.AddNetwork(wrapperHandle);
						// The outline loader can return a QueueSerializer; when it is non-null, it
						// replaces the loader as the result.
						QueueSerializer trTT = fd.RegisterClient();
						if (trTT != null)
						{
							retVal = trTT;
						}
						else
						{
							retVal = fd;
						}
					}
				}
			}

			return (retVal);
		}

		/// <summary>
		/// The base version ignores the name and returns 0.
		/// </summary>
		internal virtual Int32 CloseDeployment(string dataEnabled)
		{
			return (0);
		}

		/// <summary>
		/// Tries the code as given, then (for codes below 4096) offset by 61440 (0xF000), where symbol fonts place their
		/// codes; e.g. 65 retries as 61505. Code 8943 finally falls back to 8230.
		/// </summary>
		internal Int32 ClonePane(Int32 dataEnabled)
		{
			Int32 retVal = QuoteReference(dataEnabled);

			if ((retVal == 0) && (dataEnabled < 4096))
			{
				retVal = QuoteReference(61440 + dataEnabled);
			}

			// This fallback runs only after the direct lookup, and the offset lookup where it
			// applied, both returned 0.
			if ((retVal == 0) && (dataEnabled == 8943))
			{
				retVal = QuoteReference(8230);
			}

			return (retVal);
		}

		/// <summary>
		/// Returns the glyph index mapped to the code, so 0 serves as not found. It is 0 when no
		/// table is selected or the code is unmapped.
		/// </summary>
		internal virtual Int32 QuoteReference(Int32 dataEnabled)
		{
			Int32 retVal = 0;

			if (activeTimer != null)
			{
				// The code is cast to UInt16, so larger values wrap; for example, 65601 is looked
				// up as 65.
				if (activeTimer.EncodingMap.ContainsKey((UInt16)dataEnabled))
				{
					retVal = activeTimer.EncodingMap[(UInt16)dataEnabled];
				}
				else
				{
					// When unmapped, code 150 is retried as 8211 and code 151 as 8212.
					if (dataEnabled == 150)
					{
						if (activeTimer.EncodingMap.ContainsKey(8211))
						{
							retVal = activeTimer.EncodingMap[8211];
						}
					}
					else
					{
						if (dataEnabled == 151)
						{
							if (activeTimer.EncodingMap.ContainsKey(8212))
							{
								retVal = activeTimer.EncodingMap[8212];
							}
						}
					}
				}
			}

			return (retVal);
		}

		/// <summary>
		/// Stores wrapperDisposed for ConnectDomain on every call, including cache hits. It then
		/// returns the cached glyph for the code, or builds one with RebuildWindow.
		/// </summary>
		internal GlyphDefinition RebuildProcess(Int32 dataEnabled , PartitionToken wrapperDisposed , double wrapperHandle , ExtensibleGraphicPath wrapperList )
		{
			lineInitialized = wrapperDisposed;

			if (captionMap.ContainsKey(dataEnabled))
			{
				return (captionMap[dataEnabled]);
			}
			else
			{
				// The cache key is the code alone, so wrapperHandle and wrapperList only affect
				// the first build for a code. Whatever RebuildWindow returns, null included, is
				// stored and returned on later calls.
				GlyphDefinition gd = RebuildWindow(dataEnabled , wrapperHandle , wrapperList);
				captionMap[dataEnabled] = gd;
				return (gd);
			}
		}

		/// <summary>
		/// The base version returns -1 for every code.
		/// </summary>
		internal virtual Int32 SaveMemory(Int32 dataEnabled)
		{
			return (-1);
		}

		/// <summary>
		/// Selects activeTimer from CloseNode in two passes, each scanning from the last entry to
		/// the first. If nothing qualifies, or CloseNode is null, activeTimer keeps its previous
		/// value.
		/// </summary>
		internal void ToggleMethod()
		{
			if (CloseNode != null)
			{
				for (int i = (CloseNode.Length - 1); i >= 0; i--)
				{
					if (CloseNode[i] != null)
					{
						if (CloseNode[i].Encoding == PdfFontEncoding.Unicode)
						{
							// First pass: only Unicode tables whose platform/encoding pair is 3/10
							// or 0/4 and whose map is non-empty.
							if (((CloseNode[i].PlatformID == 3) && (CloseNode[i].EncodingID == 10)) || ((CloseNode[i].PlatformID == 0) && (CloseNode[i].EncodingID == 4)))
							{
								if (CloseNode[i].EncodingMap.Count > 0)
								{
									activeTimer = CloseNode[i];
									return;
								}
							}
						}
					}
				}

				// Second pass, reached only when the first found nothing: the last Unicode table
				// with a non-empty map.
				for (int i = (CloseNode.Length - 1); i >= 0; i--)
				{
					if (CloseNode[i] != null)
					{
						if (CloseNode[i].Encoding == PdfFontEncoding.Unicode)
						{
							if (CloseNode[i].EncodingMap.Count > 0)
							{
								activeTimer = CloseNode[i];
								return;
							}
						}
					}
				}
			}
		}
	}
}
