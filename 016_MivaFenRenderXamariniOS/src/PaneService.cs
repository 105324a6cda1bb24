/*
 * Chooses and builds a font parser for a stream or a font name, then turns character codes into
 * glyph indices and caches glyph definitions. ListPartition probes the stream's format, rewinding
 * between probes, and returns one of several PaneService subclasses; with no stream it decides by
 * name and path instead. LoadDirectory picks a Unicode encoding record into nextLog, which
 * SavePane and CleanVector then read to map codes to glyph indices. FindDialog builds glyph
 * definitions through DisconnectForm and keeps them by code, so repeated requests return the
 * stored object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class PaneService
	{
		private QueueEventArgs cancelHandle;

		private int activeManager;

		private int previousSession;

		private int previousNames;

		private int lineCollection;

		private int propStoreCollection;

		private string previousPath;

		private string addressInitialized;

		private int currentHandler;

		/// <summary>
		/// Encoding record read by every lookup in SavePane; while it is null, each lookup yields
		/// 0.
		/// </summary>
		protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable nextLog;

		protected string[] timerHeader;

		protected MivaFen.Rendering.Core.BoundingBox currentVariable;

		protected ushort versionCount;

		protected short rootCancel;

		protected short nextContainer;

		protected short childLine;

		protected short reasonPosition;

		protected short currentData;

		protected short nextSyncObject;

		protected short nameHandle;

		protected StubList urlEnabled;

		/// <summary>
		/// Glyph definitions already built by FindDialog, keyed by the code passed to it.
		/// </summary>
		private Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition> syncObjectDisposed;

		/// <summary>
		/// Holds the last QueueEventArgs passed to FindDialog, including calls answered from the
		/// cache.
		/// </summary>
		internal QueueEventArgs SelectNetwork
		{
			get
			{
				return cancelHandle;
			}
		}

		internal int BatchBuildVector
		{
			get
			{
				return activeManager;
			}
			set
			{
				activeManager = value;
			}
		}

		internal int SearchDrive
		{
			get
			{
				return previousSession;
			}
			set
			{
				previousSession = value;
			}
		}

		internal int OrderPage
		{
			get
			{
				return previousNames;
			}
			set
			{
				previousNames = value;
			}
		}

		internal int GenerateMethod
		{
			get
			{
				return lineCollection;
			}
			set
			{
				lineCollection = value;
			}
		}

		internal int SelectTemplate
		{
			get
			{
				return propStoreCollection;
			}
			set
			{
				propStoreCollection = value;
			}
		}

		internal string DisposePlugin
		{
			get
			{
				return previousPath;
			}
			set
			{
				previousPath = value;
			}
		}

		internal string SaveTeltanex
		{
			get
			{
				return addressInitialized;
			}
			set
			{
				addressInitialized = value;
			}
		}

		internal int EditResource
		{
			get
			{
				return currentHandler;
			}
			set
			{
				currentHandler = value;
			}
		}

		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable ShowDomain
		{
			get
			{
				return nextLog;
			}
			set
			{
				nextLog = value;
			}
		}

		internal virtual string[] ResolveSymbol
		{
			get
			{
				return timerHeader;
			}
			set
			{
				timerHeader = value;
			}
		}

		internal MivaFen.Rendering.Core.BoundingBox SortServer
		{
			get
			{
				return currentVariable;
			}
			set
			{
				currentVariable = value;
			}
		}

		internal ushort ProcessOutline
		{
			get
			{
				return versionCount;
			}
			set
			{
				versionCount = value;
			}
		}

		internal short SelectNode
		{
			get
			{
				return rootCancel;
			}
			set
			{
				rootCancel = value;
			}
		}

		internal short TestDatabase
		{
			get
			{
				return nextContainer;
			}
			set
			{
				nextContainer = value;
			}
		}

		internal short DisableRegistry
		{
			get
			{
				return childLine;
			}
			set
			{
				childLine = value;
			}
		}

		internal short CleanCondition
		{
			get
			{
				return reasonPosition;
			}
			set
			{
				reasonPosition = value;
			}
		}

		internal short FormatContext
		{
			get
			{
				return currentData;
			}
			set
			{
				currentData = value;
			}
		}

		internal short FormatReference
		{
			get
			{
				return nextSyncObject;
			}
			set
			{
				nextSyncObject = value;
			}
		}

		internal short TestDomain
		{
			get
			{
				return nameHandle;
			}
			set
			{
				nameHandle = value;
			}
		}

		internal StubList DisposeActivity
		{
			get
			{
				return urlEnabled;
			}
		}

		internal PaneService()
		{
			syncObjectDisposed = new Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition>();
		}

		/// <summary>
		/// Returns null only when ResourceLoader.ReplaceXmlFile accepts the stream, PrintTextFile
		/// yields no bytes and font table 1819239265 is missing or invalid; every other branch
		/// returns a new parser. With a stream, the name is consulted only after both format probes
		/// fail.
		/// </summary>
		internal static PaneService ListPartition(Stream wrapperMap, string rootLog, string nextPath, int windowPosition, bool managerPosition, bool nextCaption)
		{
			PaneService result = null;
			if (wrapperMap != null)
			{
				// Saved so the stream can be rewound to this point before each probe and before
				// each parser reads it.
				long position = wrapperMap.Position;
				if (ResourceLoader.ReplaceXmlFile(wrapperMap))
				{
					wrapperMap.Position = position;
					ResourceLoader paneService = new ResourceLoader();
					// With no bytes returned, the loader itself becomes the result if its table
					// checks out; otherwise the returned bytes are parsed by a fresh
					// ActionEventArgs through a MemoryStream.
					byte[] array = paneService.PrintTextFile(wrapperMap, windowPosition);
					if (array == null)
					{
						OtfTable fontTable = paneService.CleanNetwork.GetFontTable(1819239265);
						if (fontTable != null && fontTable.IsValid)
						{
							result = paneService;
						}
					}
					else
					{
						MemoryStream wrapperMap2 = new MemoryStream(array);
						ActionEventArgs memoryStreamTTF = new ActionEventArgs();
						memoryStreamTTF.PrintTextFile(wrapperMap2, true);
						result = memoryStreamTTF;
					}
				}
				else
				{
					wrapperMap.Position = position;
					// Second probe; when ServerTable recognises the stream it parses it, otherwise
					// the name picks the parser.
					if (ServerTable.BatchBuildServer(wrapperMap))
					{
						wrapperMap.Position = position;
						ServerTable cffFontParser = new ServerTable();
						cffFontParser.PrintTextFile(wrapperMap);
						result = cffFontParser;
					}
					else if (rootLog == SymbolLoader.DisableDevice(41855) || rootLog == SymbolLoader.DisableDevice(41884) || rootLog == SymbolLoader.DisableDevice(41899))
					{
						wrapperMap.Position = position;
						ActionEventArgs memoryStreamOTF = new ActionEventArgs();
						memoryStreamOTF.PrintTextFile(wrapperMap, true);
						result = memoryStreamOTF;
					}
					else if (rootLog == SymbolLoader.DisableDevice(41918))
					{
						wrapperMap.Position = position;
						ServerTable cffFontParser2 = new ServerTable();
						cffFontParser2.PrintTextFile(wrapperMap);
						result = cffFontParser2;
					}
					else
					{
						// In this fallback the stream is not used; ClientContext is loaded from
						// nextPath alone.
						ClientContext standardFontParser = new ClientContext();
						standardFontParser.PrintTextFile(nextPath);
						result = standardFontParser;
					}
				}
			}
			else if (rootLog == SymbolLoader.DisableDevice(3225))
			{
				result = new NetworkResolver();
			}
			else if (QueueService.ListSymbol(nextPath) && !managerPosition && rootLog != SymbolLoader.DisableDevice(3206) && nextCaption)
			{
				QueueService networkConnection = new QueueService();
				networkConnection.PrintTextFile(nextPath);
				result = networkConnection;
			}
			else
			{
				ClientContext standardFontParser2 = new ClientContext();
				standardFontParser2.PrintTextFile(nextPath);
				// JoinDeployment may yield an ActionEventArgs parser; when it returns null, the
				// ClientContext itself is returned.
				ActionEventArgs standardFontParser3 = standardFontParser2.JoinDeployment();
				if (standardFontParser3 != null)
				{
					result = standardFontParser3;
				}
				else
				{
					result = standardFontParser2;
				}
			}
			return result;
		}

		/// <summary>
		/// Base version returns 0; subclasses may override it.
		/// </summary>
		internal virtual int NavigateConnection(string wrapperMap)
		{
			return 0;
		}

		/// <summary>
		/// Tries up to three lookups and keeps the first nonzero index: the code itself, then 61440
		/// plus the code for codes under 4096 (65 becomes 61505), then 8230 in place of 8943. Codes
		/// of 4096 and above skip the second step, and 0 comes back when all fail.
		/// </summary>
		internal int CleanVector(int wrapperMap)
		{
			int glyphIndex = SavePane(wrapperMap);
			if (glyphIndex == 0 && wrapperMap < 4096)
			{
				glyphIndex = SavePane(61440 + wrapperMap);
			}
			if (glyphIndex == 0)
			{
				switch (wrapperMap)
				{
				case 8943:
					glyphIndex = SavePane(8230);
					break;
				}
			}
			return glyphIndex;
		}

		internal virtual int SavePane(int wrapperMap)
		{
			// Returns 0 when there is no table or no match. Codes above 0xFFFF are looked up as
			// given, so 0x1F600 is looked up as 0x1F600.
			int result = 0;
			if (nextLog != null)
			{
				// An exact match wins; otherwise only codes 150 and 151 get a second try, as 8211
				// and 8212, each used only if that code is in the map.
				if (nextLog.EncodingMap.ContainsKey(wrapperMap))
				{
					result = nextLog.EncodingMap[wrapperMap];
				}
				else if (wrapperMap == 150)
				{
					if (nextLog.EncodingMap.ContainsKey(8211))
					{
						result = nextLog.EncodingMap[8211];
					}
				}
				else if (wrapperMap == 151 && nextLog.EncodingMap.ContainsKey(8212))
				{
					result = nextLog.EncodingMap[8212];
				}
			}
			return result;
		}

		/// <summary>
		/// On a repeated code the stored definition is returned, so nextPath and windowPosition
		/// shape only the first build for each code.
		/// </summary>
		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition FindDialog(int wrapperMap, QueueEventArgs rootLog, double nextPath, MivaFen.Rendering.Core.ExtensibleGraphicPath windowPosition)
		{
			// Assigned before the cache check, so SelectNetwork reflects this call even on a cache
			// hit.
			cancelHandle = rootLog;
			if (syncObjectDisposed.ContainsKey(wrapperMap))
			{
				return syncObjectDisposed[wrapperMap];
			}
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyphDefinition = DisconnectForm(wrapperMap, nextPath, windowPosition);
			// Stored under the requested code so the next call with the same code skips
			// DisconnectForm.
			syncObjectDisposed[wrapperMap] = glyphDefinition;
			return glyphDefinition;
		}

		/// <summary>
		/// Base version returns -1; overriding types supply their own value.
		/// </summary>
		internal virtual int LoadClient(int wrapperMap)
		{
			return -1;
		}

		/// <summary>
		/// Sets nextLog from the SelectComponent records, scanning from the last record down so
		/// later records win. The first pass wants a Unicode record with platform 3 encoding 10 or
		/// platform 0 encoding 4 and a non-empty map; the second accepts any Unicode record with a
		/// non-empty map. If SelectComponent is null or nothing qualifies, nextLog keeps its
		/// previous value.
		/// </summary>
		internal void LoadDirectory()
		{
			if (SelectComponent != null)
			{
				int num = SelectComponent.Length - 1;
				while (num >= 0)
				{
					if (SelectComponent[num] != null && SelectComponent[num].Encoding == PdfFontEncoding.Unicode && (SelectComponent[num].PlatformID == 3 && SelectComponent[num].EncodingID == 10 || (SelectComponent[num].PlatformID == 0 && SelectComponent[num].EncodingID == 4)) && SelectComponent[num].EncodingMap.Count > 0)
					{
						nextLog = SelectComponent[num];
						return;
					}
					num--;
				}
				// Reached only when the first pass found nothing, because a match there returns at
				// once.
				for (int num2 = SelectComponent.Length - 1; num2 >= 0; num2--)
				{
					if (SelectComponent[num2] != null && SelectComponent[num2].Encoding == PdfFontEncoding.Unicode && SelectComponent[num2].EncodingMap.Count > 0)
					{
						nextLog = SelectComponent[num2];
						break;
					}
				}
			}
		}
	}
}
