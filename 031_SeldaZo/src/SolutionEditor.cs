/*
 * Base type for font data. The static ShowContext inspects a stream or name strings and returns
 * one of several subclasses, each of which fills an encoding table and glyph data. Code lookups go
 * from LoadForm to HideDevice through the encoding map held in AddDomain, and DisposeStub picks
 * that map from the tables a subclass exposes through NavigateStub. EditDevice returns glyphs,
 * caching them per id and leaving the actual build to a subclass's DisposeConfig. The many Int16
 * and int properties are plain storage set by subclasses or callers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core.Fonts;
using System.IO;

namespace SeldaZo
{
	internal class SolutionEditor
	{
		private XmlFileQueue categoryLength;
		protected TeltanexProvider outputToken = null;
		private int previousVersion;
		private int parentWrapper;
		private int addressMap;
		private int windowHeader;
		private int wrapperLength;
		private string lockCount;
		private string previousWrapper;
		private int nodePosition;

		protected OtfEncodingRecordTable nodeList;
		protected string[] lineSet;
		protected BoundingBox syncObjectCount;
		protected UInt16 previousData;
		protected Int16 lockCollection;
		protected Int16 uriHandle;
		protected Int16 keywordsAvailable;
		protected Int16 sessionCount;
		protected Int16 namesHeader;
		protected Int16 rootLock;
		protected Int16 outputInitialized;
		/// <summary>
		/// Per-instance glyph cache filled by EditDevice, keyed by glyph id only.
		/// </summary>
		private Dictionary<int, GlyphDefinition> queryID;

		internal SolutionEditor()
		{
			this.queryID = new Dictionary<int, GlyphDefinition>();
		}

		internal XmlFileQueue ReplaceOptions
		{
			get { return categoryLength; }
		}

		internal TeltanexProvider InsertDockingPane
		{
			get { return outputToken; }
		}

		internal int BuildSolution
		{
			get { return previousVersion; }
			set { previousVersion = value; }
		}

		internal int SplitMenu
		{
			get { return parentWrapper; }
			set { parentWrapper = value; }
		}

		internal int ResolveFunction
		{
			get { return addressMap; }
			set { addressMap = value; }
		}

		internal int TestBitmap
		{
			get { return windowHeader; }
			set { windowHeader = value; }
		}

		internal int NavigateQueue
		{
			get { return wrapperLength; }
			set { wrapperLength = value; }
		}

		internal string SearchCondition
		{
			get { return lockCount; }
			set { lockCount = value; }
		}

		internal string AttachForm
		{
			get { return previousWrapper; }
			set { previousWrapper = value; }
		}

		internal int SelectStub
		{
			get { return nodePosition; }
			set { nodePosition = value; }
		}

		/// <summary>
		/// The base getter throws, so DisposeStub works only on subclasses that override this with
		/// their table list.
		/// </summary>
		internal virtual OtfEncodingRecordTable[] NavigateStub
		{
			get { throw new NotSupportedException(); }
		}

		internal virtual OtfEncodingRecordTable AddDomain
		{
			get { return nodeList; }
			set { nodeList = value; }
		}

		internal virtual string[] ClearCommand
		{
			get { return lineSet; }
			set { lineSet = value; }
		}

		internal BoundingBox CloseSolution
		{
			get { return syncObjectCount; }
			set { syncObjectCount = value; }
		}

		internal UInt16 ConnectLine
		{
			get { return previousData; }
			set { previousData = value; }
		}

		internal Int16 CloneMemory
		{
			get { return lockCollection; }
			set { lockCollection = value; }
		}

		internal Int16 RemoveTeltanex
		{
			get { return uriHandle; }
			set { uriHandle = value; }
		}

		internal Int16 FormatOptions
		{
			get { return keywordsAvailable; }
			set { keywordsAvailable = value; }
		}

		internal Int16 RebuildToolbar
		{
			get { return sessionCount; }
			set { sessionCount = value; }
		}

		internal Int16 ReplacePlugin
		{
			get { return namesHeader; }
			set { namesHeader = value; }
		}

		internal Int16 ExtractAddin
		{
			get { return rootLock; }
			set { rootLock = value; }
		}

		internal Int16 ResolveMemory
		{
			get { return outputInitialized; }
			set { outputInitialized = value; }
		}

		/// <summary>
		/// Chooses the parser. With a stream, the content checks decide, and the stream is rewound
		/// to its starting position before each parse. Without a stream, the two name strings and
		/// the two flags decide. Returns null only when the AspectProvider path returns no bytes
		/// and the table it checks is missing or invalid.
		/// </summary>
		internal static SolutionEditor ShowContext(Stream userDataAvailable, string userDataInitialized, string valuesAvailable, int colorHandle, bool timerDisposed, bool activePath)
		{
			SolutionEditor rootHandler = null;
			if (userDataAvailable != null)
			{
				long urlMap = userDataAvailable.Position;
				if (AspectProvider.CheckComponent(userDataAvailable))
				{
					userDataAvailable.Position = urlMap;
					AspectProvider firstVersion = new AspectProvider();
					// A null result means the stream was read in place. Non-null bytes are parsed
					// again below as a SolutionDesigner from memory.
					byte[] synchronizeClose = firstVersion.ConnectGroup(userDataAvailable, colorHandle);
					if (synchronizeClose == null)
					{
						// The AspectProvider is kept only if this table is present and valid;
						// otherwise rootHandler stays null.
						OtfTable syncObjectID = firstVersion.DetachToolbox.GetFontTable(1819239265);
						if (syncObjectID != null)
						{
							if (syncObjectID.IsValid)
							{
								rootHandler = firstVersion;
							}
						}
					}
					else
					{
						MemoryStream wrapperSet = new MemoryStream(synchronizeClose);
						SolutionDesigner parseSchema = new SolutionDesigner();
						parseSchema.ConnectGroup(wrapperSet, true);
						rootHandler = parseSchema;
					}
				}
				else
				{
					userDataAvailable.Position = urlMap;
					if (ConnectionSet.InsertImage(userDataAvailable))
					{
						userDataAvailable.Position = urlMap;
						ConnectionSet variableInstance = new ConnectionSet();
						variableInstance.ConnectGroup(userDataAvailable);
						rootHandler = variableInstance;
					}
					else if (userDataInitialized == EditorTable.CloneMenu(42818) || userDataInitialized == EditorTable.CloneMenu(42847) || userDataInitialized == EditorTable.CloneMenu(42862))
					{
						userDataAvailable.Position = urlMap;
						SolutionDesigner queryInstance = new SolutionDesigner();
						queryInstance.ConnectGroup(userDataAvailable, true);
						rootHandler = queryInstance;
					}
					else if (userDataInitialized == EditorTable.CloneMenu(42881))
					{
						userDataAvailable.Position = urlMap;
						ConnectionSet urlHandle = new ConnectionSet();
						urlHandle.ConnectGroup(userDataAvailable);
						rootHandler = urlHandle;
					}
					else
					{
						// Neither content check nor name matched, so a NodeInvoker loads from the
						// second string instead of the stream, and the stream position is left
						// where the checks ended.
						NodeInvoker wrapperHandle = new NodeInvoker();
						bool wrapperRegister = wrapperHandle.ConnectGroup(valuesAvailable);
						rootHandler = wrapperHandle;
					}
				}
			}
			else if (userDataInitialized == EditorTable.CloneMenu(3225))
			{
				rootHandler = new ContextInvoker();
			}
			else if (CommanselneNoer.UnregisterBitmap(valuesAvailable) && !timerDisposed && userDataInitialized != EditorTable.CloneMenu(3206) && activePath)
			{
				CommanselneNoer packageProject = new CommanselneNoer();
				packageProject.ConnectGroup(valuesAvailable);
				rootHandler = packageProject;
			}
			else
			{
				NodeInvoker userProject = new NodeInvoker();
				userProject.ConnectGroup(valuesAvailable);
				// If the NodeInvoker can supply a SolutionDesigner, that one is returned in its
				// place.
				SolutionDesigner unregisterForm = userProject.CheckSolution();
				if (unregisterForm != null)
				{
					rootHandler = unregisterForm;
				}
				else
				{
					rootHandler = userProject;
				}
			}

			return rootHandler;
		}

		internal virtual int OrderComponent(string userDataAvailable)
		{
			return 0;
		}

		/// <summary>
		/// Tries the code as given, then offset by 0xF000 (for example 0x41 becomes 0xF041), and
		/// for 8943 alone falls back to 8230. A result of zero means no step found a mapping.
		/// </summary>
		internal int LoadForm(int userDataAvailable)
		{
			int userDataInitialized = HideDevice(userDataAvailable);
			if (userDataInitialized == 0)
			{
				userDataInitialized = HideDevice(0xF000 + userDataAvailable);
			}

			if (userDataInitialized == 0 && userDataAvailable == 8943)
			{
				userDataInitialized = HideDevice(8230);
			}

			return userDataInitialized;
		}

		/// <summary>
		/// Looks the code up in AddDomain's map after truncating it to 16 bits, so 0x10041 is
		/// looked up as 0x0041. When the key is absent, 150 and 151 retry as 8211 and 8212. Returns
		/// 0 when there is no map or no match.
		/// </summary>
		internal virtual int HideDevice(int userDataAvailable)
		{
			int userDataInitialized = 0;
			if (nodeList != null)
			{
				if (nodeList.EncodingMap.ContainsKey((int)(UInt16)userDataAvailable))
				{
					userDataInitialized = nodeList.EncodingMap[(int)(UInt16)userDataAvailable];
				}
				else if (userDataAvailable == 150)
				{
					if (nodeList.EncodingMap.ContainsKey(8211))
					{
						userDataInitialized = nodeList.EncodingMap[8211];
					}
				}
				else if (userDataAvailable == 151)
				{
					if (nodeList.EncodingMap.ContainsKey(8212))
					{
						userDataInitialized = nodeList.EncodingMap[8212];
					}
				}
			}

			return (userDataInitialized);
		}

		/// <summary>
		/// Stores the XmlFileQueue even on a cache hit, then returns the cached glyph or builds one
		/// with DisposeConfig and caches it. The key is the id alone, so a later call with a
		/// different size or path gets the glyph built by the first call.
		/// </summary>
		internal GlyphDefinition EditDevice(int userDataAvailable, XmlFileQueue userDataInitialized, double valuesAvailable, ExtensibleGraphicPath colorHandle)
		{
			categoryLength = userDataInitialized;
			if (queryID.ContainsKey(userDataAvailable))
			{
				return queryID[userDataAvailable];
			}
			GlyphDefinition synchronizeClose = DisposeConfig(userDataAvailable, valuesAvailable, colorHandle);
			queryID[userDataAvailable] = synchronizeClose;
			return synchronizeClose;
		}

		/// <summary>
		/// Subclasses that build glyphs must override this; otherwise EditDevice throws on every
		/// cache miss.
		/// </summary>
		protected virtual GlyphDefinition DisposeConfig(int userDataAvailable, double userDataInitialized, ExtensibleGraphicPath valuesAvailable)
		{
			throw new NotSupportedException();
		}

		internal virtual int ListView(int userDataAvailable)
		{
			return -1;
		}

		/// <summary>
		/// Sets AddDomain from NavigateStub, scanning from the last table back. The first pass
		/// wants a Unicode table with platform 3 and encoding 10, or platform 0 and encoding 4, and
		/// a non-empty map. The second pass takes any non-empty Unicode table. If neither pass
		/// finds one, AddDomain keeps its earlier value.
		/// </summary>
		internal void DisposeStub()
		{
			if (NavigateStub != null)
			{
				for (int userDataAvailable = NavigateStub.Length - 1; userDataAvailable >= 0; userDataAvailable--)
				{
					if (NavigateStub[userDataAvailable] != null)
					{
						if (NavigateStub[userDataAvailable].Encoding == PdfFontEncoding.Unicode)
						{
							if (NavigateStub[userDataAvailable].PlatformID == 3 && NavigateStub[userDataAvailable].EncodingID == 10 || NavigateStub[userDataAvailable].PlatformID == 0 && NavigateStub[userDataAvailable].EncodingID == 4)
							{
								if (NavigateStub[userDataAvailable].EncodingMap.Count > 0)
								{
									nodeList = NavigateStub[userDataAvailable];
									return;
								}
							}
						}
					}
				}
				for (int userDataInitialized = NavigateStub.Length - 1; userDataInitialized >= 0; userDataInitialized--)
				{
					if (NavigateStub[userDataInitialized] != null)
					{
						if (NavigateStub[userDataInitialized].Encoding == PdfFontEncoding.Unicode)
						{
							if (NavigateStub[userDataInitialized].EncodingMap.Count > 0)
							{
								nodeList = NavigateStub[userDataInitialized];
								return;
							}
						}
					}
				}
			}
		}
	}
}
