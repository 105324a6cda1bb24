/*
 * Picks and builds a font object for a font resource, then answers lookups on it: character to
 * glyph, glyph name, width and glyph outline. ViewForm is the entry point. It inspects the stream,
 * or the subtype string when there is no stream, and returns one of several subclasses, each
 * filled by its own TestForm. Subclasses override the virtual hooks, whose base versions return
 * null, 0 or -1. Metric fields are protected so a loader can fill them directly, and CloseServer
 * must run once encoding records exist so that ProcessIcon has a table to read.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Services;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

using OtfTables = MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Uwp
{
	internal class DriveContext
	{
		private OptionsTree parentOutput;

		protected ToolbarEventArgs currentId;

		private int versionHeader;

		private int windowCache;

		private int previousSession;

		private int nextUri;

		private int queryInstance;

		private string firstGenerator;

		private string parentLock;

		private int versionSet;

		protected OtfTables.OtfEncodingRecordTable idPosition;

		protected string[] valuesInstance;

		protected BoundingBox parentUri;

		protected ushort outputDisposed;

		protected short colorInstance;

		protected short lockToken;

		protected short generatorDisposed;

		protected short containerHandle;

		protected short activeSession;

		protected short variableCollection;

		protected short activeOptions;

		/// <summary>
		/// Per-glyph cache filled by PrintTeltanex. Null results from SortTextFile are stored too,
		/// so a failed build is not retried.
		/// </summary>
		private Dictionary<int, GlyphDefinition> propStoreMap;

		internal DriveContext()
		{
			propStoreMap = new Dictionary<int, GlyphDefinition>();
		}

		internal OptionsTree TestAspect => parentOutput;

		internal ToolbarEventArgs BuildFunction => currentId;

		internal int FindBitmap
		{
			get
			{
				return versionHeader;
			}
			set
			{
				versionHeader = value;
			}
		}

		internal int BuildSelection
		{
			get
			{
				return windowCache;
			}
			set
			{
				windowCache = value;
			}
		}

		internal int DeleteMethod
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

		internal int CopyResource
		{
			get
			{
				return nextUri;
			}
			set
			{
				nextUri = value;
			}
		}

		internal int GenerateQueue
		{
			get
			{
				return queryInstance;
			}
			set
			{
				queryInstance = value;
			}
		}

		internal string ReduceLine
		{
			get
			{
				return firstGenerator;
			}
			set
			{
				firstGenerator = value;
			}
		}

		internal string RemoveDomain
		{
			get
			{
				return parentLock;
			}
			set
			{
				parentLock = value;
			}
		}

		internal int InsertPackage
		{
			get
			{
				return versionSet;
			}
			set
			{
				versionSet = value;
			}
		}

		/// <summary>
		/// The base has no encoding records, so CloseServer returns at once unless a subclass
		/// overrides this.
		/// </summary>
		internal virtual OtfTables.OtfEncodingRecordTable[] DisposeDockingPane => null;

		internal virtual OtfTables.OtfEncodingRecordTable SplitForm
		{
			get
			{
				return idPosition;
			}
			set
			{
				idPosition = value;
			}
		}

		internal virtual string[] AddActivator
		{
			get
			{
				return valuesInstance;
			}
			set
			{
				valuesInstance = value;
			}
		}

		internal BoundingBox DisableToolbox
		{
			get
			{
				return parentUri;
			}
			set
			{
				parentUri = value;
			}
		}

		internal ushort DeployDisk
		{
			get
			{
				return outputDisposed;
			}
			set
			{
				outputDisposed = value;
			}
		}

		internal short ListEditor
		{
			get
			{
				return colorInstance;
			}
			set
			{
				colorInstance = value;
			}
		}

		internal short LoadDomain
		{
			get
			{
				return lockToken;
			}
			set
			{
				lockToken = value;
			}
		}

		internal short ShowAssembly
		{
			get
			{
				return generatorDisposed;
			}
			set
			{
				generatorDisposed = value;
			}
		}

		internal short UpdateView
		{
			get
			{
				return containerHandle;
			}
			set
			{
				containerHandle = value;
			}
		}

		internal short ReduceDomain
		{
			get
			{
				return activeSession;
			}
			set
			{
				activeSession = value;
			}
		}

		internal short ConnectAspect
		{
			get
			{
				return variableCollection;
			}
			set
			{
				variableCollection = value;
			}
		}

		internal short SaveResource
		{
			get
			{
				return activeOptions;
			}
			set
			{
				activeOptions = value;
			}
		}

		/// <summary>
		/// Chooses the concrete font type. With a stream, a recognised header leads to
		/// TreeNodeManager parsing; otherwise a PluginCollection header check and then the subtype
		/// string decide. Without a stream, the code tries a Type3 subtype, then the ConditionInfo
		/// check, then the ActivityEventArgs fallback, in that order. Returns null when the header
		/// is recognised but there is neither CFF data nor a valid table of the checked tag.
		/// </summary>
		internal static DriveContext ViewForm(Stream previousKeywords, string timerHandle, string handlerLength, int nextCategory, bool queryID, bool activeHandler)
		{
			DriveContext result = null;
			if (previousKeywords != null)
			{
				// Each probe reads bytes, so the start position is saved here and restored before
				// every parser runs.
				long position = previousKeywords.Position;
				if (TreeNodeManager.ReplaceDomain(previousKeywords))
				{
					previousKeywords.Position = position;
					TreeNodeManager treeNodeManager = new TreeNodeManager();
					byte[] array = treeNodeManager.TestForm(previousKeywords, nextCategory);
					// A null array means the parsed font had no table of the tag TestForm returns.
					// The font is then kept only if the table checked next exists and reports
					// itself valid.
					if (array == null)
					{
						OtfTables.OtfTable fontTable = treeNodeManager.DisableDialog.GetFontTable(1819239265);
						if (fontTable != null)
						{
							if (fontTable.IsValid)
							{
								result = treeNodeManager;
							}
						}
					}
					else
					{
						// The returned bytes are parsed on their own as a SymbolList, and the
						// TreeNodeManager that extracted them is dropped.
						MemoryStream ioStream = new MemoryStream(array);
						SymbolList symbolList = new SymbolList();
						symbolList.TestForm(ioStream, true);
						result = symbolList;
					}
				}
				else
				{
					previousKeywords.Position = position;
					// A passing PluginCollection header check takes priority over the subtype
					// string.
					if (PluginCollection.CopyStore(previousKeywords))
					{
						previousKeywords.Position = position;
						PluginCollection collection = new PluginCollection();
						collection.TestForm(previousKeywords);
						result = collection;
					}
					else if (timerHandle == "/CIDFontType0C" || timerHandle == "/Type1C" || timerHandle == "/OpenType")
					{
						previousKeywords.Position = position;
						SymbolList symbolList2 = new SymbolList();
						symbolList2.TestForm(previousKeywords, true);
						result = symbolList2;
					}
					else if (timerHandle == "/CIDFontType0")
					{
						previousKeywords.Position = position;
						PluginCollection pluginCollection = new PluginCollection();
						pluginCollection.TestForm(previousKeywords);
						result = pluginCollection;
					}
					else
					{
						// A stream that matches nothing is ignored, and the object is built from
						// handlerLength alone.
						ActivityEventArgs activityEventArgs = new ActivityEventArgs();
						activityEventArgs.TestForm(handlerLength);
						result = activityEventArgs;
					}
				}
			}
			else if (timerHandle == "/Type3")
			{
				result = new MethodAttribute();
			}
			else if (ConditionInfo.JoinDirectory(handlerLength) && !queryID && timerHandle != "/TrueType" && activeHandler)
			{
				ConditionInfo conditionInfo = new ConditionInfo();
				conditionInfo.TestForm(handlerLength);
				result = conditionInfo;
			}
			else
			{
				ActivityEventArgs activityEventArgs2 = new ActivityEventArgs();
				activityEventArgs2.TestForm(handlerLength);
				// If the ActivityEventArgs can produce a SymbolList, that replaces it as the
				// result.
				SymbolList symbolList3 = activityEventArgs2.IncreaseDeployment();
				if (symbolList3 != null)
				{
					result = symbolList3;
				}
				else
				{
					result = activityEventArgs2;
				}
			}
			return result;
		}

		internal virtual int SelectNetwork(string previousKeywords)
		{
			return 0;
		}

		/// <summary>
		/// Maps a character code to a glyph index with fallbacks. A miss on a code below 4096
		/// retries at 61440 plus the code, so 65 is retried as 61505. A miss on 8943 retries as
		/// 8230. A result of 0 means no glyph.
		/// </summary>
		internal int ExtractMethod(int previousKeywords)
		{
			int num = ProcessIcon(previousKeywords);
			if (num == 0 && previousKeywords < 4096)
			{
				num = ProcessIcon(61440 + previousKeywords);
			}
			if (num == 0 && previousKeywords == 8943)
			{
				num = ProcessIcon(8230);
			}
			return num;
		}

		/// <summary>
		/// Looks the code up in the selected encoding table. With no table selected, every lookup
		/// yields 0.
		/// </summary>
		internal virtual int ProcessIcon(int previousKeywords)
		{
			int result = 0;
			if (idPosition != null)
			{
				if (idPosition.EncodingMap.ContainsKey(previousKeywords))
				{
					result = idPosition.EncodingMap[previousKeywords];
				}
				else if (previousKeywords == 150)
				{
					if (idPosition.EncodingMap.ContainsKey(8211))
					{
						result = idPosition.EncodingMap[8211];
					}
				}
				else if (previousKeywords == 151 && idPosition.EncodingMap.ContainsKey(8212))
				{
					result = idPosition.EncodingMap[8212];
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the cached glyph for the key or builds it through SortTextFile. timerHandle is
		/// stored before the cache check because SortTextFile reads it back through TestAspect. On
		/// a cache hit handlerLength is ignored, so the first call's value fixes the glyph.
		/// </summary>
		internal GlyphDefinition PrintTeltanex(int previousKeywords, OptionsTree timerHandle, double handlerLength)
		{
			parentOutput = timerHandle;
			if (propStoreMap.ContainsKey(previousKeywords))
			{
				return propStoreMap[previousKeywords];
			}
			GlyphDefinition glyphDefinition = SortTextFile(previousKeywords, handlerLength);
			propStoreMap[previousKeywords] = glyphDefinition;
			return glyphDefinition;
		}

		protected virtual GlyphDefinition SortTextFile(int previousKeywords, double timerHandle)
		{
			return null;
		}

		internal virtual int ViewAspect(int previousKeywords)
		{
			return -1;
		}

		/// <summary>
		/// Selects the encoding table that ProcessIcon uses. Both passes scan from the end, so the
		/// last qualifying record wins. If nothing qualifies, idPosition keeps its previous value.
		/// </summary>
		internal void CloseServer()
		{
			if (DisposeDockingPane == null)
			{
				return;
			}
			// First pass: Unicode records with one of two specific platform and encoding ID pairs
			// and a non-empty map.
			for (int num = DisposeDockingPane.Length - 1; num >= 0; num--)
			{
				if (DisposeDockingPane[num] != null && DisposeDockingPane[num].Encoding == Core.Encodings.PdfFontEncoding.Unicode && ((DisposeDockingPane[num].PlatformID == 3 && DisposeDockingPane[num].EncodingID == 10) || (DisposeDockingPane[num].PlatformID == 0 && DisposeDockingPane[num].EncodingID == 4)) && DisposeDockingPane[num].EncodingMap.Count > 0)
				{
					idPosition = DisposeDockingPane[num];
					return;
				}
			}
			// Second pass: any Unicode record with a non-empty map.
			for (int num2 = DisposeDockingPane.Length - 1; num2 >= 0; num2--)
			{
				if (DisposeDockingPane[num2] != null && DisposeDockingPane[num2].Encoding == Core.Encodings.PdfFontEncoding.Unicode && DisposeDockingPane[num2].EncodingMap.Count > 0)
				{
					idPosition = DisposeDockingPane[num2];
					return;
				}
			}
		}
	}
}
