/*
 * Chooses and builds a font reader, then maps character codes to glyph numbers and caches the
 * glyph definitions built for them. ShowConnection checks a stream against each reader's static
 * test and rewinds to the saved position before every test and load. Without a stream it picks a
 * reader by name, and whatever it builds is returned typed as this class. BuildMenuItem and
 * RegisterContext look codes up in rootData and return 0 until ToggleFile or the ResolveActivator
 * setter fills it. LoadDeployment caches definitions per code in idList and records the last token
 * it was given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class PluginResolver
	{
		/// <summary>
		/// Overwritten on every LoadDeployment call, cache hit or not, and read back through
		/// OpenIcon.
		/// </summary>
		private ServerToken sessionHandle;

		protected StreamDictionary handlerID;

		private int outputLength;

		private int firstOutput;

		private int userDataDisposed;

		private int nextHandler;

		private int valuesInstance;

		private string captionMap;

		private string dataMap;

		private int nextData;

		protected OtfEncodingRecordTable rootData;

		protected string[] containerList;

		protected BoundingBox currentContainer;

		protected ushort nodeEnabled;

		protected short namesID;

		protected short reasonInstance;

		protected short propStoreEnabled;

		protected short valuesList;

		protected short sessionLength;

		protected short childCategory;

		protected short filterList;

		/// <summary>
		/// Glyph cache keyed by the code passed to LoadDeployment; it stores whatever ReduceConfig
		/// returned, null included, and a stored null still counts as a hit.
		/// </summary>
		private Dictionary<int, GlyphDefinition> idList;

		internal ServerToken OpenIcon => sessionHandle;

		internal StreamDictionary ExitLine => handlerID;

		/// <summary>
		/// The properties below only read and write their backing fields, with no checks;
		/// ResolveActivator and ResolveStub are virtual, so a subclass may change that.
		/// </summary>
		internal int RemoveLine
		{
			get
			{
				return outputLength;
			}
			set
			{
				outputLength = value;
			}
		}

		internal int PublishOutline
		{
			get
			{
				return firstOutput;
			}
			set
			{
				firstOutput = value;
			}
		}

		internal int UnregisterPane
		{
			get
			{
				return userDataDisposed;
			}
			set
			{
				userDataDisposed = value;
			}
		}

		internal int DeployProcess
		{
			get
			{
				return nextHandler;
			}
			set
			{
				nextHandler = value;
			}
		}

		internal int ViewDatabase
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

		internal string PrintComponent
		{
			get
			{
				return captionMap;
			}
			set
			{
				captionMap = value;
			}
		}

		internal string SearchConnection
		{
			get
			{
				return dataMap;
			}
			set
			{
				dataMap = value;
			}
		}

		internal int OrderDisk
		{
			get
			{
				return nextData;
			}
			set
			{
				nextData = value;
			}
		}

		internal virtual OtfEncodingRecordTable ResolveActivator
		{
			get
			{
				return rootData;
			}
			set
			{
				rootData = value;
			}
		}

		internal virtual string[] ResolveStub
		{
			get
			{
				return containerList;
			}
			set
			{
				containerList = value;
			}
		}

		internal BoundingBox ToggleTemplate
		{
			get
			{
				return currentContainer;
			}
			set
			{
				currentContainer = value;
			}
		}

		internal ushort CloseActivator
		{
			get
			{
				return nodeEnabled;
			}
			set
			{
				nodeEnabled = value;
			}
		}

		internal short InsertStream
		{
			get
			{
				return namesID;
			}
			set
			{
				namesID = value;
			}
		}

		internal short CloneDockingPane
		{
			get
			{
				return reasonInstance;
			}
			set
			{
				reasonInstance = value;
			}
		}

		internal short AllocatePage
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

		internal short ExtractCommand
		{
			get
			{
				return valuesList;
			}
			set
			{
				valuesList = value;
			}
		}

		internal short CloseRegistry
		{
			get
			{
				return sessionLength;
			}
			set
			{
				sessionLength = value;
			}
		}

		internal short CleanPage
		{
			get
			{
				return childCategory;
			}
			set
			{
				childCategory = value;
			}
		}

		internal short PublishResource
		{
			get
			{
				return filterList;
			}
			set
			{
				filterList = value;
			}
		}

		internal PluginResolver()
		{
			idList = new Dictionary<int, GlyphDefinition>();
		}

		/// <summary>
		/// Returns null in one case: the stream passes ResourceManager's test, LoadEmulator returns
		/// null, and table 1819239265 is missing or not IsValid. Every other path returns a reader,
		/// and syncObjectCollection is used only by ResourceManager.LoadEmulator.
		/// </summary>
		internal static PluginResolver ShowConnection(Stream dataAvailable, string wrapperEnabled, string timerList, int syncObjectCollection, bool variableCollection, bool queryID)
		{
			PluginResolver pluginResolver = null;
			if (dataAvailable != null)
			{
				// Saved so each test and load starts at the same offset; without the rewinds a
				// later step would start wherever the previous test stopped reading.
				long position = dataAvailable.Position;
				if (ResourceManager.DeploySelection(dataAvailable))
				{
					dataAvailable.Position = position;
					ResourceManager resourceManager = new ResourceManager();
					// A non-null array is read again from memory by a ClientQueue; null keeps the
					// ResourceManager itself, but only if its font table check passes.
					byte[] array = resourceManager.LoadEmulator(dataAvailable, syncObjectCollection);
					if (array == null)
					{
						OtfTable fontTable = resourceManager.DisposeCondition.GetFontTable(1819239265);
						if (fontTable != null && fontTable.IsValid)
						{
							pluginResolver = resourceManager;
						}
					}
					else
					{
						MemoryStream dataAvailable2 = new MemoryStream(array);
						ClientQueue clientQueue = new ClientQueue();
						clientQueue.LoadEmulator(dataAvailable2, wrapperEnabled: true);
						pluginResolver = clientQueue;
					}
				}
				else
				{
					dataAvailable.Position = position;
					// When neither test matches, the name in wrapperEnabled decides: three names
					// go to ClientQueue, one goes to MethodResolver without its test, and any
					// other name falls through.
					if (MethodResolver.DetachTextFile(dataAvailable))
					{
						dataAvailable.Position = position;
						MethodResolver methodResolver = new MethodResolver();
						methodResolver.LoadEmulator(dataAvailable);
						pluginResolver = methodResolver;
					}
					else if (wrapperEnabled == MenuList.InsertForm(41855) || wrapperEnabled == MenuList.InsertForm(41884) || wrapperEnabled == MenuList.InsertForm(41899))
					{
						dataAvailable.Position = position;
						ClientQueue clientQueue2 = new ClientQueue();
						clientQueue2.LoadEmulator(dataAvailable, wrapperEnabled: true);
						pluginResolver = clientQueue2;
					}
					else if (wrapperEnabled == MenuList.InsertForm(41918))
					{
						dataAvailable.Position = position;
						MethodResolver methodResolver2 = new MethodResolver();
						methodResolver2.LoadEmulator(dataAvailable);
						pluginResolver = methodResolver2;
					}
					else
					{
						// This fallback ignores the stream and loads from timerList alone.
						MethodContext methodContext = new MethodContext();
						methodContext.LoadEmulator(timerList);
						pluginResolver = methodContext;
					}
				}
			}
			else if (wrapperEnabled == MenuList.InsertForm(3225))
			{
				// With no stream, this one name yields a DockingPaneAttribute on which nothing is
				// loaded.
				pluginResolver = new DockingPaneAttribute();
			}
			else if (ViewEventArgs.ReduceProject(timerList) && !variableCollection && wrapperEnabled != MenuList.InsertForm(3206) && queryID)
			{
				// Chosen only when timerList passes ViewEventArgs.ReduceProject,
				// variableCollection is false, queryID is true and the name differs from
				// InsertForm(3206).
				ViewEventArgs viewEventArgs = new ViewEventArgs();
				viewEventArgs.LoadEmulator(timerList);
				pluginResolver = viewEventArgs;
			}
			else
			{
				MethodContext methodContext2 = new MethodContext();
				methodContext2.LoadEmulator(timerList);
				// QuoteAssistant may return a ClientQueue built from the loaded data; when it
				// returns null, the MethodContext itself is the result.
				ClientQueue clientQueue3 = methodContext2.QuoteAssistant();
				if (clientQueue3 != null)
				{
					pluginResolver = clientQueue3;
				}
				else
				{
					pluginResolver = methodContext2;
				}
			}
			return pluginResolver;
		}

		/// <summary>
		/// Default for readers that do not override it: 0 for any string.
		/// </summary>
		internal virtual int SearchMethod(string dataAvailable)
		{
			return 0;
		}

		/// <summary>
		/// Looks up a glyph for a character code, trying the code offset by 61440 (0xF000) when the
		/// plain code has no mapping and the offset code stays within 65535, as with code 65 also
		/// trying 61505. Code 8943 falls back to 8230. Returns 0 when nothing matches.
		/// </summary>
		internal int RegisterContext(int dataAvailable)
		{
			int num = BuildMenuItem(dataAvailable);
			// The bound is on 61440 + code, so codes above 4095 skip the offset retry; for example
			// 4095 tries 65535, but 4096 would give 65536 and is not tried.
			if (num == 0 && 61440 + dataAvailable <= 65535)
			{
				num = BuildMenuItem(61440 + dataAvailable);
			}
			if (num == 0 && dataAvailable == 8943)
			{
				num = BuildMenuItem(8230);
			}
			return num;
		}

		/// <summary>
		/// Returns 0 while no table is set. The code is cast to ushort, so 65601 looks up 65. When
		/// the key is missing, 150 retries with 8211 and 151 retries with 8212.
		/// </summary>
		internal virtual int BuildMenuItem(int dataAvailable)
		{
			int result = 0;
			if (rootData != null)
			{
				if (rootData.EncodingMap.ContainsKey((ushort)dataAvailable))
				{
					result = rootData.EncodingMap[(ushort)dataAvailable];
				}
				else if (dataAvailable == 150)
				{
					if (rootData.EncodingMap.ContainsKey(8211))
					{
						result = rootData.EncodingMap[8211];
					}
				}
				else if (dataAvailable == 151 && rootData.EncodingMap.ContainsKey(8212))
				{
					result = rootData.EncodingMap[8212];
				}
			}
			return result;
		}

		/// <summary>
		/// Only the first call for a code builds the definition. Later calls return the cached one,
		/// so their timerList and syncObjectCollection have no effect.
		/// </summary>
		internal GlyphDefinition LoadDeployment(int dataAvailable, ServerToken wrapperEnabled, double timerList, ExtensibleGraphicPath syncObjectCollection)
		{
			// Assigned before the cache check, so OpenIcon returns this call's token even on a
			// cache hit.
			sessionHandle = wrapperEnabled;
			if (idList.ContainsKey(dataAvailable))
			{
				return idList[dataAvailable];
			}
			GlyphDefinition glyphDefinition = ReduceConfig(dataAvailable, timerList, syncObjectCollection);
			idList[dataAvailable] = glyphDefinition;
			return glyphDefinition;
		}

		/// <summary>
		/// Default of -1 for readers that do not override it.
		/// </summary>
		internal virtual int PrintRegistry(int dataAvailable)
		{
			return -1;
		}

		/// <summary>
		/// Picks rootData from NavigateReference in two passes, each scanning from the last entry
		/// to the first, so a later entry wins. The first pass wants a MicrosoftUnicode table with
		/// platform/encoding 3/10 or 0/4 and a non-empty map. The second takes any non-empty
		/// MicrosoftUnicode table. If neither finds one, or NavigateReference is null, rootData
		/// keeps its previous value.
		/// </summary>
		internal void ToggleFile()
		{
			if (NavigateReference != null)
			{
				for (int num = NavigateReference.Length - 1; num >= 0; num--)
				{
					if (NavigateReference[num] != null && NavigateReference[num].Encoding == PdfFontEncoding.MicrosoftUnicode && ((NavigateReference[num].PlatformID == 3 && NavigateReference[num].EncodingID == 10) || (NavigateReference[num].PlatformID == 0 && NavigateReference[num].EncodingID == 4)) && NavigateReference[num].EncodingMap.Count > 0)
					{
						rootData = NavigateReference[num];
						// Returning rather than breaking stops the second pass from replacing the
						// preferred pick.
						return;
					}
				}
				for (int num2 = NavigateReference.Length - 1; num2 >= 0; num2--)
				{
					if (NavigateReference[num2] != null && NavigateReference[num2].Encoding == PdfFontEncoding.MicrosoftUnicode && NavigateReference[num2].EncodingMap.Count > 0)
					{
						rootData = NavigateReference[num2];
						break;
					}
				}
			}
		}
	}
}
