/*
 * Picks and builds a font object for a font stream or a name, maps character codes to glyph
 * indices through one chosen Unicode encoding record, and caches glyph objects by code.
 * ExtractLine is the entry point. It probes the stream with the StoreResolver and FileSerializer
 * checks and rewinds to the saved position after each probe; when no probe matches, it falls back
 * on tests of the name and flags. RemoveNetwork or the CopyResource setter puts a record into
 * keywordsMap, which ProcessDomain and ProcessOptions read; while it is null every lookup returns
 * 0. CloneEditor fills windowCollection lazily through ClearReference.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	internal partial class MethodManager
	{
		/// <summary>
		/// Holds the last value handed to CloneEditor, exposed through EnablePlugin; every call
		/// replaces it, whether or not the glyph was already cached.
		/// </summary>
		private FileEventArgs urlID;

		protected SolutionTable wrapperLength;

		private int addressLength;

		private int propStoreHeader;

		private int parentUri;

		private int generatorCount;

		private int categoryHeader;

		private string lockSet;

		private string currentUserData;

		private int pathInstance;

		protected OtfEncodingRecordTable keywordsMap;

		protected string[] activeVariable;

		protected BoundingBox previousHandler;

		protected ushort keywordsLength;

		protected short captionPosition;

		protected short syncObjectHeader;

		protected short timerPosition;

		protected short propStore;

		protected short firstContainer;

		protected short lockCollection;

		protected short managerHandle;

		/// <summary>
		/// Glyph cache keyed by the code passed to CloneEditor, filled the first time each code is
		/// requested.
		/// </summary>
		private Dictionary<int, GlyphDefinition> windowCollection;

		internal FileEventArgs EnablePlugin => urlID;

		internal SolutionTable BuildCondition => wrapperLength;

		internal int UncheckBuilder
		{
			get
			{
				return addressLength;
			}
			set
			{
				addressLength = value;
			}
		}

		internal int CleanNode
		{
			get
			{
				return propStoreHeader;
			}
			set
			{
				propStoreHeader = value;
			}
		}

		internal int BuildSelection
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

		internal int JoinEmulator
		{
			get
			{
				return generatorCount;
			}
			set
			{
				generatorCount = value;
			}
		}

		internal int ProcessMethod
		{
			get
			{
				return categoryHeader;
			}
			set
			{
				categoryHeader = value;
			}
		}

		internal string SearchConnection
		{
			get
			{
				return lockSet;
			}
			set
			{
				lockSet = value;
			}
		}

		internal string ExitComponent
		{
			get
			{
				return currentUserData;
			}
			set
			{
				currentUserData = value;
			}
		}

		internal int OpenFile
		{
			get
			{
				return pathInstance;
			}
			set
			{
				pathInstance = value;
			}
		}

		internal virtual OtfEncodingRecordTable CopyResource
		{
			get
			{
				return keywordsMap;
			}
			set
			{
				keywordsMap = value;
			}
		}

		internal virtual string[] SplitEditor
		{
			get
			{
				return activeVariable;
			}
			set
			{
				activeVariable = value;
			}
		}

		internal BoundingBox ChangeTextFile
		{
			get
			{
				return previousHandler;
			}
			set
			{
				previousHandler = value;
			}
		}

		internal ushort RebuildMemory
		{
			get
			{
				return keywordsLength;
			}
			set
			{
				keywordsLength = value;
			}
		}

		internal short JoinIcon
		{
			get
			{
				return captionPosition;
			}
			set
			{
				captionPosition = value;
			}
		}

		internal short ResolveToolbox
		{
			get
			{
				return syncObjectHeader;
			}
			set
			{
				syncObjectHeader = value;
			}
		}

		internal short CheckReference
		{
			get
			{
				return timerPosition;
			}
			set
			{
				timerPosition = value;
			}
		}

		internal short PublishConfig
		{
			get
			{
				return propStore;
			}
			set
			{
				propStore = value;
			}
		}

		internal short ClearSelection
		{
			get
			{
				return firstContainer;
			}
			set
			{
				firstContainer = value;
			}
		}

		internal short ListCondition
		{
			get
			{
				return lockCollection;
			}
			set
			{
				lockCollection = value;
			}
		}

		internal short AllocateStore
		{
			get
			{
				return managerHandle;
			}
			set
			{
				managerHandle = value;
			}
		}

		internal MethodManager()
		{
			windowCollection = new Dictionary<int, GlyphDefinition>();
		}

		/// <summary>
		/// Factory. With a stream, the type is chosen by content probes first and then by comparing
		/// idDisposed with fixed names. Without a stream, it is chosen by idDisposed, firstCategory
		/// and the two flags. It returns null only on the StoreResolver path, when no extra data
		/// comes back and the table looked up by tag is missing or invalid.
		/// </summary>
		internal static MethodManager ExtractLine(Stream namesToken, string idDisposed, string firstCategory, int idList, bool nextVariable, bool previousReason)
		{
			MethodManager methodManager = null;
			if (namesToken != null)
			{
				// Saved so each probe below can be undone, letting every reader start where the
				// caller left the stream.
				long position = namesToken.Position;
				if (StoreResolver.ShowComponent(namesToken))
				{
					namesToken.Position = position;
					StoreResolver storeResolver = new StoreResolver();
					// A non-null result is separate font data: it is parsed as its own
					// DeploymentManager from a fresh MemoryStream, and the StoreResolver is
					// dropped.
					byte[] fontData = storeResolver.TestCondition(namesToken, idList);
					if (fontData == null)
					{
						// With no extra data, the StoreResolver is kept only if this table is
						// present and valid.
						OtfTable fontTable = storeResolver.DetachFunction.GetFontTable(1819239265);
						if (fontTable != null && fontTable.IsValid)
						{
							methodManager = storeResolver;
						}
					}
					else
					{
						MemoryStream stream = new MemoryStream(fontData);
						DeploymentManager deploymentManager = new DeploymentManager();
						deploymentManager.TestCondition(stream, noCffCharset: true);
						methodManager = deploymentManager;
					}
				}
				else
				{
					namesToken.Position = position;
					if (FileSerializer.ExitTeltanex(namesToken))
					{
						namesToken.Position = position;
						FileSerializer fileSerializer = new FileSerializer();
						fileSerializer.TestCondition(namesToken);
						methodManager = fileSerializer;
					}
					else if (idDisposed == MemoryHelper.CheckCondition(39980) || idDisposed == MemoryHelper.CheckCondition(40009) || idDisposed == MemoryHelper.CheckCondition(40024))
					{
						namesToken.Position = position;
						DeploymentManager deploymentManager2 = new DeploymentManager();
						deploymentManager2.TestCondition(namesToken, noCffCharset: true);
						methodManager = deploymentManager2;
					}
					else if (idDisposed == MemoryHelper.CheckCondition(40043))
					{
						namesToken.Position = position;
						FileSerializer fileSerializer2 = new FileSerializer();
						fileSerializer2.TestCondition(namesToken);
						methodManager = fileSerializer2;
					}
					else
					{
						// No format matched, so the font is built from firstCategory alone and the
						// stream is not read again.
						SolutionCollection solutionCollection = new SolutionCollection();
						solutionCollection.TestCondition(firstCategory);
						methodManager = solutionCollection;
					}
				}
			}
			else if (idDisposed == MemoryHelper.CheckCondition(1027))
			{
				methodManager = new GroupInvoker();
			}
			else if (PartitionCollection.EnableDockingPane(firstCategory) && !nextVariable && idDisposed != MemoryHelper.CheckCondition(1008) && previousReason)
			{
				PartitionCollection partitionCollection = new PartitionCollection();
				partitionCollection.TestCondition(firstCategory);
				methodManager = partitionCollection;
			}
			else
			{
				SolutionCollection solutionCollection2 = new SolutionCollection();
				solutionCollection2.TestCondition(firstCategory);
				// FormatSymbol may return a DeploymentManager that replaces the collection; when
				// it returns null, the collection itself is returned.
				DeploymentManager deploymentManager3 = solutionCollection2.FormatSymbol();
				if (deploymentManager3 != null)
				{
					methodManager = deploymentManager3;
				}
				else
				{
					methodManager = solutionCollection2;
				}
			}
			return methodManager;
		}

		/// <summary>
		/// The base version returns 0 for every name.
		/// </summary>
		internal virtual int AllocateEmulator(string namesToken)
		{
			return 0;
		}

		/// <summary>
		/// Returns 0 when no form of the code is found. Example: code 65 tries 65, then 61505 (65 +
		/// 61440). Code 8943 also tries 8230 if both earlier lookups gave 0.
		/// </summary>
		internal int ProcessOptions(int namesToken)
		{
			int glyphIndex = ProcessDomain(namesToken);
			if (glyphIndex == 0)
			{
				glyphIndex = ProcessDomain(61440 + namesToken);
			}
			if (glyphIndex == 0 && namesToken == 8943)
			{
				glyphIndex = ProcessDomain(8230);
			}
			return glyphIndex;
		}

		/// <summary>
		/// Looks the code up in keywordsMap after casting it to ushort. A missing entry gives 0,
		/// except that 150 and 151 fall back to the entries for 8211 and 8212.
		/// </summary>
		internal virtual int ProcessDomain(int namesToken)
		{
			int result = 0;
			if (keywordsMap != null)
			{
				if (keywordsMap.EncodingMap.ContainsKey((ushort)namesToken))
				{
					result = keywordsMap.EncodingMap[(ushort)namesToken];
				}
				else if (namesToken == 150)
				{
					if (keywordsMap.EncodingMap.ContainsKey(8211))
					{
						result = keywordsMap.EncodingMap[8211];
					}
				}
				else if (namesToken == 151 && keywordsMap.EncodingMap.ContainsKey(8212))
				{
					result = keywordsMap.EncodingMap[8212];
				}
			}
			return result;
		}

		/// <summary>
		/// Each code's glyph is built at most once, through ClearReference. Later calls return the
		/// cached object even when firstCategory differs, so the value passed on the first call is
		/// the one that shaped the cached glyph.
		/// </summary>
		internal GlyphDefinition CloneEditor(int namesToken, FileEventArgs idDisposed, double firstCategory)
		{
			urlID = idDisposed;
			if (windowCollection.ContainsKey(namesToken))
			{
				return windowCollection[namesToken];
			}
			GlyphDefinition glyphDefinition = ClearReference(namesToken, firstCategory);
			windowCollection[namesToken] = glyphDefinition;
			return glyphDefinition;
		}

		/// <summary>
		/// The base version returns -1 for every code.
		/// </summary>
		internal virtual int EditServer(int namesToken)
		{
			return -1;
		}

		/// <summary>
		/// Walks DeployConnection from last to first, so when several records match, the highest
		/// index wins. The first pass wants a non-empty Unicode record with platform 3/encoding 10
		/// or platform 0/encoding 4; the second pass accepts any non-empty Unicode record. If
		/// neither pass matches, keywordsMap keeps its previous value.
		/// </summary>
		internal void RemoveNetwork()
		{
			if (DeployConnection == null)
			{
				return;
			}
			for (int index = DeployConnection.Length - 1; index >= 0; index--)
			{
				if (DeployConnection[index] != null && DeployConnection[index].Encoding == PdfFontEncoding.Unicode && ((DeployConnection[index].PlatformID == 3 && DeployConnection[index].EncodingID == 10) || (DeployConnection[index].PlatformID == 0 && DeployConnection[index].EncodingID == 4)) && DeployConnection[index].EncodingMap.Count > 0)
				{
					keywordsMap = DeployConnection[index];
					return;
				}
			}
			for (int index2 = DeployConnection.Length - 1; index2 >= 0; index2--)
			{
				if (DeployConnection[index2] != null && DeployConnection[index2].Encoding == PdfFontEncoding.Unicode && DeployConnection[index2].EncodingMap.Count > 0)
				{
					keywordsMap = DeployConnection[index2];
					return;
				}
			}
		}
	}
}
