/*
 * Base type for loaded fonts, with a factory that picks a concrete subtype from a stream probe or
 * a name. It keeps one selected encoding table, chosen by DisconnectMenu from the tables the
 * subtype exposes. LoadMemory and TestRegistry use that table to map a character code to a glyph
 * index. EnableImage caches the glyphs that the overridable ShowBookmark builds.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;


namespace MivaFen.Render.Mono
{
	class MenuStack
	{
		EditorSettings queryList;
		protected DockingPaneLayout urlInitialized;

		/// <summary>
		/// Glyph cache keyed only by code and filled by EnableImage; nothing here clears it.
		/// </summary>
		Dictionary<int,GlyphDefinition> windowDisposed;
		int rootHandler;
		int sessionLength;
		int nextLock;
		int timerHandle;
		int outputHandle;
		string nameCount;
		string uriInstance;
		int lastLog;
		protected OtfEncodingRecordTable managerAvailable;
		protected string[] cancelHeader;
		protected BoundingBox activeCategory;
		protected ushort timerInstance;
		protected short filterList;
		protected short activeReason;
		protected short wrapperSet;
		protected short lockList;
		protected short firstContainer;
		protected short parentUri;
		protected short queryCollection;

		internal MenuStack()
		{
			windowDisposed = new Dictionary<int,GlyphDefinition>();
		}

		internal EditorSettings ExitResource
		{
			get { return queryList; }
		}

		internal DockingPaneLayout NavigateAssistant
		{
			get { return urlInitialized; }
		}

		internal int QuoteFunction
		{
			get { return rootHandler; }
			set { rootHandler = value; }
		}

		internal int InsertVector
		{
			get { return sessionLength; }
			set { sessionLength = value; }
		}

		internal int DeployServer
		{
			get { return nextLock; }
			set { nextLock = value; }
		}

		internal int AllocateConnection
		{
			get { return timerHandle; }
			set { timerHandle = value; }
		}	

		internal int ReduceCondition
		{
			get { return outputHandle; }
			set { outputHandle = value; }
		}

		internal string QuoteMemory
		{
			get { return nameCount; }
			set { nameCount = value; }
		}

		internal string BatchBuildFile
		{
			get { return uriInstance; }
			set { uriInstance = value; }
		}

		internal int DisableIcon
		{
			get { return lastLog; }
			set { lastLog = value; }
		}

		/// <summary>
		/// The base getter throws, so DisconnectMenu works only on subtypes that override this.
		/// </summary>
		internal virtual OtfEncodingRecordTable[] ConnectClient
		{ 
			get { throw new NotSupportedException(); }
		}

		internal virtual OtfEncodingRecordTable FindBookmark
		{ 
			get { return managerAvailable; }
			set { managerAvailable = value; }
		}
	
		internal virtual string[] SplitMenu
		{ 
			get { return cancelHeader; }
			set { cancelHeader = value; }
		}

		internal BoundingBox ListOptions
		{
			get { return activeCategory; }
			set { activeCategory = value; }
		}

		internal ushort RegisterDrive
		{
			get { return timerInstance; }
			set { timerInstance = value; }
		}

		internal short SplitBuilder
		{
			get { return filterList; }
			set { filterList = value; }
		}

		internal short UncheckView
		{
			get { return activeReason; }
			set { activeReason = value; }
		}

		internal short ProcessActivity
		{
			get { return wrapperSet; }
			set { wrapperSet = value; }
		}

		internal short RegisterPath
		{
			get { return lockList; }
			set { lockList = value; }
		}

		internal short FormatDrive
		{
			get { return firstContainer; }
			set { firstContainer = value; }
		}

		internal short OpenDevice
		{
			get { return parentUri; }
			set { parentUri = value; }
		}

		internal short ClearIcon
		{
			get { return queryCollection; }
			set { queryCollection = value; }
		}

		/// <summary>
		/// Returns null when the stub path yields neither a buffer nor a valid table. The stream is
		/// rewound to its start before each parse, because CopyNode and ReplaceDatabase read from
		/// it. nextWrapper and queryHandle only matter when no stream is given.
		/// </summary>
		internal static MenuStack ToggleTextFile(System.IO.Stream rootPath, string captionCollection, string addressHeader, int lockHandle, bool nextWrapper, bool queryHandle)
		{
			MenuStack editor = null;

			if (rootPath != null)
			{
				long startPosition = rootPath.Position;

				if (StubContext.CopyNode(rootPath))
				{
					rootPath.Position = startPosition;
					StubContext stubContext = new StubContext();
					byte[] buffer = stubContext.SaveAspect(rootPath, lockHandle);
					if (buffer == null)
					{
						// 'loca' table tag
						OtfTable table = stubContext.DisableConfig.GetFontTable(1819239265);
						if (table != null)
						{
							if (table.IsValid)
							{
								editor = stubContext;
							}
						}
					}
					else
					{
						 // A non-null buffer from the stub is parsed again from memory as a
						 // ToolboxToken.
						 MemoryStream ms = new MemoryStream(buffer);
						ToolboxToken font = new ToolboxToken();
						font.SaveAspect(ms, true);
						editor = font;

					}
				}
				else
				{
					rootPath.Position = startPosition;
					if (AddinStream.ReplaceDatabase(rootPath))
					{
						rootPath.Position = startPosition;
						AddinStream font = new AddinStream();
						font.SaveAspect(rootPath);
						editor = font;
					}
					else if (captionCollection == PartitionStream.FindBuilder(40039)|| captionCollection == PartitionStream.FindBuilder(40068)|| captionCollection == PartitionStream.FindBuilder(40083))
					{
						rootPath.Position = startPosition;
						ToolboxToken font = new ToolboxToken();
						font.SaveAspect(rootPath, true);
						editor = font;
					}
					else if (captionCollection == PartitionStream.FindBuilder(40102))
					{
						rootPath.Position = startPosition;
						AddinStream font = new AddinStream();
						font.SaveAspect(rootPath);
						editor = font;
					}
					else
					{
						// The stream is not used here; the font is loaded from addressHeader
						// instead.
						NetworkLoader font = new NetworkLoader();
						font.SaveAspect(addressHeader);
						editor = font;
					}
				}
			}
			else
			{
				if (captionCollection == PartitionStream.FindBuilder(1027))
				{
					editor = new RegistryResolver();
				}
				else if ((TeltanexType.OrderOptions(addressHeader) && !nextWrapper &&  captionCollection != PartitionStream.FindBuilder(1008)) && queryHandle)
				{
					TeltanexType font = new TeltanexType();
					font.SaveAspect(addressHeader);
					editor = font;
				}
				else
				{
					NetworkLoader font = new NetworkLoader();
					font.SaveAspect(addressHeader);
					// Prefers the parsed result from SaveOptions and keeps the NetworkLoader only
					// when that is null.
					ToolboxToken opentype = font.SaveOptions();
					if (opentype != null)
					{
						editor = opentype;
					}
					else
					{
						editor = font;
					}
				}
			}

			return editor;
		}

		internal virtual int ChangeNode(string rootPath)
		{
			return 0;
		}

		/// <summary>
		/// Falls back to the code plus 61440, so 65 retries as 61505. Only code 8943 gets the
		/// further retry with 8230. Zero means no glyph was found.
		/// </summary>
		internal int TestRegistry(int rootPath)
		{
			int characterIndex = LoadMemory(rootPath);

			if (characterIndex == 0)
			{
				characterIndex = LoadMemory(61440 + rootPath);
			}

			if (characterIndex == 0 && rootPath == 8943)
			{
				characterIndex = LoadMemory(8230);
			}

			return characterIndex;
		}

		/// <summary>
		/// The code is cast to ushort, so only its low 16 bits are looked up. Codes 150 and 151
		/// fall back to 8211 and 8212 only when they have no entry of their own. With no table
		/// selected the result is 0.
		/// </summary>
		internal virtual int LoadMemory(int rootPath)
		{
			int characterIndex = 0;

			if (managerAvailable != null)
			{
				if (managerAvailable.EncodingMap.ContainsKey((ushort)rootPath))
				{
					characterIndex = managerAvailable.EncodingMap[(ushort)rootPath];
				}
				else if (rootPath == 150)
				{
					if (managerAvailable.EncodingMap.ContainsKey(8211))
					{
						characterIndex = managerAvailable.EncodingMap[8211];
					}
				}
				else if (rootPath == 151)
				{
					if (managerAvailable.EncodingMap.ContainsKey(8212))
					{
						characterIndex = managerAvailable.EncodingMap[8212];
					}
				}
			}

			return characterIndex;
		}

		/// <summary>
		/// captionCollection is stored on every call, including cache hits. Because the key is
		/// rootPath alone, later calls with another addressHeader or lockHandle get the first
		/// cached glyph.
		/// </summary>
		internal GlyphDefinition EnableImage(int rootPath, EditorSettings captionCollection, double addressHeader, ExtensibleGraphicPath lockHandle)
		{
			queryList = captionCollection;

			if (windowDisposed.ContainsKey(rootPath))
			{
				return windowDisposed[rootPath];
			}

			GlyphDefinition glyph = ShowBookmark(rootPath, addressHeader, lockHandle);
			windowDisposed[rootPath] = glyph;
			return glyph;
		}

		/// <summary>
		/// Subtypes override this; EnableImage calls it once per new code.
		/// </summary>
		protected virtual GlyphDefinition ShowBookmark(int rootPath, double captionCollection, ExtensibleGraphicPath addressHeader)
		{
			throw new NotSupportedException();
		}

		internal virtual int CheckWindow(int rootPath)
		{
			return -1;
		}

		/// <summary>
		/// Both passes walk backward, so the last qualifying table wins. The first pass takes only
		/// non-empty Unicode tables with platform and encoding (3,10) or (0,4), the OpenType cmap
		/// full-repertoire subtables. The second takes any non-empty Unicode table. If neither
		/// finds one, managerAvailable keeps its current value.
		/// </summary>
		internal void DisconnectMenu()
		{
			if (ConnectClient != null)
			{
				for (int i = ConnectClient.Length - 1; i >= 0; i--)
				{
					OtfEncodingRecordTable table = ConnectClient[i];

					if (table != null)
					{
						if (table.Encoding == PdfFontEncoding.Unicode)
						{
							if ((table.PlatformID == 3 && table.EncodingID == 10) || (table.PlatformID == 0 && table.EncodingID == 4))
							{
								if (table.EncodingMap.Count > 0)
								{
									managerAvailable = table;
									return;
								}
							}
						}
					}
				}

				for (int i = ConnectClient.Length - 1; i >= 0; i--)
				{
					OtfEncodingRecordTable table = ConnectClient[i];
					if (table != null)
					{
						if (table.Encoding == PdfFontEncoding.Unicode)
						{
							if (table.EncodingMap.Count > 0)
							{
								managerAvailable = table;
								return;
							}
						}
					}
				}
			}
		}
	}
}
