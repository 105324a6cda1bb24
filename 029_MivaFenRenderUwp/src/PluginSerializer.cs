/*
 * Base type for the font objects the renderer works with. SaveCondition inspects a stream or,
 * without one, the subtype and name strings, and returns one of several derived loaders. Instances
 * carry metrics and names in plain properties. They map character codes to glyph indices through
 * the encoding table held in namesCount, which HideDirectory or DeployEditor sets; until then
 * lookups return 0. ExtractAddin builds glyph definitions on demand and caches them per code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal partial class PluginSerializer
	{
		/// <summary>
		/// Set on every ExtractAddin call, cache hits included, so ChangeMethod reflects the most
		/// recent caller.
		/// </summary>
		private ConditionTree currentNames;

		protected NetworkResolver wrapperEnabled;

		private int propStoreToken;

		private int managerCache;

		private int firstSession;

		private int timerAvailable;

		private int syncObjectHandle;

		private string versionEnabled;

		private string firstAddress;

		private int dataPosition;

		/// <summary>
		/// The encoding table used by DetachPage; null means every code lookup yields 0.
		/// </summary>
		protected OtfEncodingRecordTable namesCount;

		protected string[] categoryCache;

		protected BoundingBox handlerMap;

		protected ushort outputAvailable;

		protected short nextSyncObject;

		protected short messageHandle;

		protected short uriHandle;

		protected short addressEnabled;

		protected short activeOutput;

		protected short propStoreEnabled;

		protected short queryList;

		/// <summary>
		/// Glyph cache keyed only by character code, filled by ExtractAddin.
		/// </summary>
		private Dictionary<int, GlyphDefinition> versionMap;

		internal ConditionTree ChangeMethod => currentNames;

		internal NetworkResolver CloseEditor => wrapperEnabled;

		internal int DisablePartition
		{
			get
			{
				return propStoreToken;
			}
			set
			{
				propStoreToken = value;
			}
		}

		internal int FormatEmulator
		{
			get
			{
				return managerCache;
			}
			set
			{
				managerCache = value;
			}
		}

		internal int ExitAddin
		{
			get
			{
				return firstSession;
			}
			set
			{
				firstSession = value;
			}
		}

		internal int DisableMenuItem
		{
			get
			{
				return timerAvailable;
			}
			set
			{
				timerAvailable = value;
			}
		}

		internal int PrintSelection
		{
			get
			{
				return syncObjectHandle;
			}
			set
			{
				syncObjectHandle = value;
			}
		}

		internal string ClearQueue
		{
			get
			{
				return versionEnabled;
			}
			set
			{
				versionEnabled = value;
			}
		}

		internal string IncreaseAssistant
		{
			get
			{
				return firstAddress;
			}
			set
			{
				firstAddress = value;
			}
		}

		internal int ReducePane
		{
			get
			{
				return dataPosition;
			}
			set
			{
				dataPosition = value;
			}
		}

		internal virtual OtfEncodingRecordTable DeployEditor
		{
			get
			{
				return namesCount;
			}
			set
			{
				namesCount = value;
			}
		}

		internal virtual string[] OrderDialog
		{
			get
			{
				return categoryCache;
			}
			set
			{
				categoryCache = value;
			}
		}

		internal BoundingBox CheckBitmap
		{
			get
			{
				return handlerMap;
			}
			set
			{
				handlerMap = value;
			}
		}

		internal ushort ViewToolbox
		{
			get
			{
				return outputAvailable;
			}
			set
			{
				outputAvailable = value;
			}
		}

		internal short BuildImage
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

		internal short ExtractCondition
		{
			get
			{
				return messageHandle;
			}
			set
			{
				messageHandle = value;
			}
		}

		internal short CloneToolbox
		{
			get
			{
				return uriHandle;
			}
			set
			{
				uriHandle = value;
			}
		}

		internal short DetachProcess
		{
			get
			{
				return addressEnabled;
			}
			set
			{
				addressEnabled = value;
			}
		}

		internal short RemoveFile
		{
			get
			{
				return activeOutput;
			}
			set
			{
				activeOutput = value;
			}
		}

		internal short CleanAspect
		{
			get
			{
				return propStoreEnabled;
			}
			set
			{
				propStoreEnabled = value;
			}
		}

		internal short SplitResource
		{
			get
			{
				return queryList;
			}
			set
			{
				queryList = value;
			}
		}

		internal PluginSerializer()
		{
			versionMap = new Dictionary<int, GlyphDefinition>();
		}

		/// <summary>
		/// Picks a loader: with a stream, the content is probed first and firstId decides only when
		/// probes fail; without a stream, firstId, query and the two flags decide. windowEnabled is
		/// passed only to the TextFileStack parse. The result may be null.
		/// </summary>
		internal static PluginSerializer SaveCondition(Stream childSession, string firstId, string query, int windowEnabled, bool activeTimer, bool activeGenerator)
		{
			PluginSerializer pluginSerializer = null;
			if ((object)childSession != null)
			{
				// Each probe reads from the stream, so the start position is restored before every
				// probe and parse.
				long position = childSession.Position;
				if (TextFileStack.CloseTeltanex(childSession))
				{
					childSession.Position = position;
					TextFileStack textFileStack = new TextFileStack();
					// A non-null buffer is reparsed as a CommandTable. On null the TextFileStack
					// itself is kept only if the table with that tag exists and is valid;
					// otherwise the method returns null.
					byte[] array = textFileStack.FreeAction(childSession, windowEnabled);
					if (array == null)
					{
						OtfTable fontTable = textFileStack.UnregisterStore.GetFontTable(1819239265);
						if ((object)fontTable != null && fontTable.IsValid)
						{
							pluginSerializer = textFileStack;
						}
					}
					else
					{
						MemoryStream childSession2 = new MemoryStream(array);
						CommandTable commandTable = new CommandTable();
						commandTable.FreeAction(childSession2, validate: true);
						pluginSerializer = commandTable;
					}
				}
				else
				{
					// ContextLoader's content probe takes precedence over the subtype names
					// checked next.
					childSession.Position = position;
					if (ContextLoader.ExitAspect(childSession))
					{
						childSession.Position = position;
						ContextLoader contextLoader = new ContextLoader();
						contextLoader.FreeAction(childSession);
						pluginSerializer = contextLoader;
					}
					else if (firstId == "/CIDFontType0C" || firstId == "/Type1C" || firstId == "/OpenType")
					{
						childSession.Position = position;
						CommandTable commandTable2 = new CommandTable();
						commandTable2.FreeAction(childSession, validate: true);
						pluginSerializer = commandTable2;
					}
					else if (firstId == "/CIDFontType0")
					{
						childSession.Position = position;
						ContextLoader contextLoader2 = new ContextLoader();
						contextLoader2.FreeAction(childSession);
						pluginSerializer = contextLoader2;
					}
					else
					{
						// Reached when no probe or subtype matches; this loader is built from
						// query alone and ignores the stream.
						DeviceHelper deviceHelper = new DeviceHelper();
						deviceHelper.FreeAction(query);
						pluginSerializer = deviceHelper;
					}
				}
			}
			else if (firstId == "/Type3")
			{
				// A Type3 subtype gets an empty VectorStack with nothing loaded.
				pluginSerializer = new VectorStack();
			}
			else if (DirectoryTree.FreeConnection(query) && !activeTimer && firstId != "/TrueType" && activeGenerator)
			{
				// Chosen only when query passes FreeConnection, activeTimer is false,
				// activeGenerator is true and the subtype is not TrueType.
				DirectoryTree directoryTree = new DirectoryTree();
				directoryTree.FreeAction(query);
				pluginSerializer = directoryTree;
			}
			else
			{
				DeviceHelper deviceHelper2 = new DeviceHelper();
				deviceHelper2.FreeAction(query);
				// When the helper yields a CommandTable, that table is returned in place of the
				// helper.
				CommandTable commandTable3 = deviceHelper2.TestDatabase();
				if (commandTable3 != null)
				{
					pluginSerializer = commandTable3;
				}
				else
				{
					pluginSerializer = deviceHelper2;
				}
			}
			return pluginSerializer;
		}

		/// <summary>
		/// The base returns 0 for every name.
		/// </summary>
		internal virtual int DisconnectCommand(string childSession)
		{
			return 0;
		}

		/// <summary>
		/// Tries the code as given, then retries. Example: code 65 missing gives a second lookup of
		/// 61440 + 65 = 61505.
		/// </summary>
		internal int ListTextFile(int childSession)
		{
			// Codes at or above 4096 skip that retry, and 8943 is retried as 8230 only after the
			// earlier attempts return 0.
			int num = DetachPage(childSession);
			if (num == 0 && childSession < 4096)
			{
				num = DetachPage(61440 + childSession);
			}
			if (num == 0 && childSession == 8943)
			{
				num = DetachPage(8230);
			}
			return num;
		}

		/// <summary>
		/// Returns 0 when no encoding table has been chosen or the code is absent.
		/// </summary>
		internal virtual int DetachPage(int childSession)
		{
			int result = 0;
			if ((object)namesCount != null)
			{
				// A direct hit wins. Only missing codes 150 and 151 are retried as 8211 and 8212,
				// and a missing fallback still yields 0.
				if (namesCount.EncodingMap.ContainsKey(childSession))
				{
					result = namesCount.EncodingMap[childSession];
				}
				else if (childSession == 150)
				{
					if (namesCount.EncodingMap.ContainsKey(8211))
					{
						result = namesCount.EncodingMap[8211];
					}
				}
				else if (childSession == 151)
				{
					if (namesCount.EncodingMap.ContainsKey(8212))
					{
						result = namesCount.EncodingMap[8212];
					}
				}
			}
			return result;
		}

		internal GlyphDefinition ExtractAddin(int childSession, ConditionTree firstId, double query, ExtensibleGraphicPath windowEnabled)
		{
			// query and windowEnabled shape the glyph only on the first request for a code; later
			// calls return the cached entry whatever they pass.
			currentNames = firstId;
			if (versionMap.ContainsKey(childSession))
			{
				return versionMap[childSession];
			}
			// The result is cached even when it is null, so a failed build is not retried.
			GlyphDefinition glyphDefinition = DisposePartition(childSession, query, windowEnabled);
			versionMap[childSession] = glyphDefinition;
			return glyphDefinition;
		}

		/// <summary>
		/// The base returns -1 for every code.
		/// </summary>
		internal virtual int ExtractQueue(int childSession)
		{
			return -1;
		}

		/// <summary>
		/// Scans tables from last to first and prefers a Unicode table with platform 3,
		/// encoding 10 or platform 0, encoding 4. The first non-empty match wins.
		/// </summary>
		internal void HideDirectory()
		{
			// With no SearchQueue, namesCount is left untouched.
			if (SearchQueue != null)
			{
				int i;
				// Scanning backward gives later entries priority over earlier ones of the same
				// kind.
				for (i = SearchQueue.Length - 1; i >= 0; i--)
				{
					if (SearchQueue[i] != null)
					{
						if (SearchQueue[i].Encoding != Encodings.PdfFontEncoding.Unicode)
						{
							continue;
						}
						if (SearchQueue[i].PlatformID == 3 && SearchQueue[i].EncodingID == 10)
						{
							if (SearchQueue[i].EncodingMap.Count > 0)
							{
								namesCount = SearchQueue[i];
								return;
							}
						}
						else
						{
							// A preferred table with an empty map does not end the scan. For
							// example, with entries [(3,1) non-empty, (0,4) empty], both Unicode,
							// this pass finds nothing and the fallback loop picks index 0.
							if (SearchQueue[i].PlatformID != 0 || SearchQueue[i].EncodingID != 4)
							{
								continue;
							}
							if (SearchQueue[i].EncodingMap.Count > 0)
							{
								namesCount = SearchQueue[i];
								return;
							}
						}
					}
				}
				// If no preferred table has entries, the last non-empty Unicode table
				// is used. If none qualifies, namesCount keeps its earlier value.
				for (i = SearchQueue.Length - 1; i >= 0; i--)
				{
					// The loop stops at the first match from the end, so only the highest-indexed
					// qualifying table is taken.
					if (SearchQueue[i] != null && SearchQueue[i].Encoding == Encodings.PdfFontEncoding.Unicode && SearchQueue[i].EncodingMap.Count > 0)
					{
						namesCount = SearchQueue[i];
						break;
					}
				}
			}
		}
	}
}
