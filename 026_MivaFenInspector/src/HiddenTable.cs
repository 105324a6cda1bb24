// Stand-in: the Inspector reads its numbers, strings and PDF key names through hidden tables kept in
// an embedded resource that is not in the repository. The readers below (and the decoder the present
// readers call) are missing from every file of this part; here each throws NotSupportedException
// saying the table is not shipped. Nothing is decoded and no value is filled in. The second start-up call
// of Main (SymbolStreamContextEditor.DetachStore) goes into the same missing runtime and throws alike.
using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal static class HiddenTable
	{
		internal static NotSupportedException NotShipped()
		{
			return new NotSupportedException("The Inspector's hidden value table is not shipped with this part.");
		}
	}

	/// <summary>Decoder of the hidden tables (missing).</summary>
	internal static class DeviceInvokerContextEditor
	{
		internal static byte[] DisposeMethod(int key, Stream stream)
		{
			throw HiddenTable.NotShipped();
		}
	}

	/// <summary>
	/// Operator texts CommandOptions writes through BookmarkLoader when it places the page picture
	/// (the other writers of this kind read theirs through IconConverterContextEditor): strings of
	/// the hidden table (missing).
	/// </summary>
	internal static class PropertyType
	{
		internal static string AttachDisk { get { throw HiddenTable.NotShipped(); } }

		internal static string PutComment { get { throw HiddenTable.NotShipped(); } }

		internal static string InsertPicture { get { throw HiddenTable.NotShipped(); } }

		internal static string PaintPicture { get { throw HiddenTable.NotShipped(); } }
	}

	/// <summary>
	/// Names the text-markup annotation (StubType) compares, writes and reads: its subtype key and
	/// the four subtype names, the prefix of the name it writes, the graphics-state and content
	/// texts of its appearance, and its two XML attribute names. The sibling annotation classes read
	/// the same kinds of names through IconConverterContextEditor and SelectionLoader: strings of the
	/// hidden table (missing).
	/// </summary>
	internal static class CleanDevice
	{
		internal static string subtype { get { throw HiddenTable.NotShipped(); } }

		internal static string square { get { throw HiddenTable.NotShipped(); } }

		internal static string widget { get { throw HiddenTable.NotShipped(); } }

		internal static string link { get { throw HiddenTable.NotShipped(); } }

		internal static string line { get { throw HiddenTable.NotShipped(); } }

		internal static string annotation { get { throw HiddenTable.NotShipped(); } }
	}

	/// <summary>See CleanDevice: StubType's other hidden names.</summary>
	internal static class Constant
	{
		internal static string Fill { get { throw HiddenTable.NotShipped(); } }

		internal static string BoundingBox { get { throw HiddenTable.NotShipped(); } }

		internal static string color { get { throw HiddenTable.NotShipped(); } }

		internal static string View_Option { get { throw HiddenTable.NotShipped(); } }
	}

	/// <summary>
	/// Key names and the starting count of the bookmark (PathSettings): its setters write the same
	/// entries under SelectionLoader keys. Values of the hidden table (missing).
	/// </summary>
	internal static class Constants
	{
		internal static class Invocations
		{
			internal static int CreateName { get { throw HiddenTable.NotShipped(); } }
		}

		internal static class Strings
		{
			internal static string White { get { throw HiddenTable.NotShipped(); } }

			internal static string Ways { get { throw HiddenTable.NotShipped(); } }

			internal static string SolutionDetermine { get { throw HiddenTable.NotShipped(); } }
		}
	}

	/// <summary>
	/// Names of the ICC-based colour space (EditorManager, SolutionOptions.ViewVector): its family
	/// name and its component-count key, which EditorManager's setter writes under a SelectionLoader
	/// key. Strings of the hidden table (missing).
	/// </summary>
	internal static class InspectConstants
	{
		internal static string ObertIndices { get { throw HiddenTable.NotShipped(); } }

		internal static string ObertCount { get { throw HiddenTable.NotShipped(); } }

		internal static string TransformerHeader { get { throw HiddenTable.NotShipped(); } }
	}

	/// <summary>Start-up call of Main into the missing runtime that reads the hidden tables.</summary>
	internal static class SymbolStreamContextEditor
	{
		internal static void DetachStore()
		{
			throw HiddenTable.NotShipped();
		}
	}

	/// <summary>Reader of numbers from the hidden table (missing).</summary>
	internal static class PaneScopeAspectDesigner
	{
		internal static int HideSolution(int offset)
		{
			throw HiddenTable.NotShipped();
		}

		internal static float Publish(int offset)
		{
			throw HiddenTable.NotShipped();
		}
	}

	/// <summary>
	/// Reader of the texts the font-table classes (Heap.cs, ContextOptions.cs) give from ToString (missing).
	/// Each caller passes one key of DispatcherValues into a string table that is not shipped.
	/// </summary>
	internal static class QuickConverterDevice
	{
		internal static string ToggleMenu(int key)
		{
			throw HiddenTable.NotShipped();
		}
	}

	/// <summary>The keys of that string table; their positions are read from the hidden table (missing).</summary>
	internal static class DispatcherValues
	{
		static DispatcherValues()
		{
			throw HiddenTable.NotShipped();
		}

		internal static readonly int ActiveList;
		internal static readonly int AsOddly;
		internal static readonly int BuildRight;
		internal static readonly int DrivePack;
		internal static readonly int InsertLocate;
		internal static readonly int OfEarly;
		internal static readonly int ReadTheir;
		internal static readonly int StubResource;
	}

	/// <summary>Shared PDF key names, read from the hidden string table (missing).</summary>
	internal static class SelectionLoader
	{
		static SelectionLoader()
		{
			throw HiddenTable.NotShipped();
		}

		/// <summary>A name object for the given text (names compare by text).</summary>
		internal static DriveLoader CheckClient(string key)
		{
			return new DriveLoader(key);
		}

		internal static readonly DriveLoader @lock;
		internal static readonly DriveLoader activeAddress;
		internal static readonly DriveLoader activeCaption;
		internal static readonly DriveLoader activeContainer;
		internal static readonly DriveLoader activeData;
		internal static readonly DriveLoader activeGenerator;
		internal static readonly DriveLoader activeId;
		internal static readonly DriveLoader activeKeywords;
		internal static readonly DriveLoader activeLine;
		internal static readonly DriveLoader activeMessage;
		internal static readonly DriveLoader activeNode;
		internal static readonly DriveLoader activeOutput;
		internal static readonly DriveLoader activePath;
		internal static readonly DriveLoader activePropStore;
		internal static readonly DriveLoader activeSyncObject;
		internal static readonly DriveLoader activeUrl;
		internal static readonly DriveLoader activeUserData;
		internal static readonly DriveLoader activeVersion;
		internal static readonly DriveLoader activeWrapper;
		internal static readonly DriveLoader address;
		internal static readonly DriveLoader addressAvailable;
		internal static readonly DriveLoader addressCollection;
		internal static readonly DriveLoader addressCount;
		internal static readonly DriveLoader addressDisposed;
		internal static readonly DriveLoader addressID;
		internal static readonly DriveLoader addressInstance;
		internal static readonly DriveLoader addressList;
		internal static readonly DriveLoader addressMap;
		internal static readonly DriveLoader addressToken;
		internal static readonly DriveLoader builderIndex;
		internal static readonly DriveLoader cancelCollection;
		internal static readonly DriveLoader cancelEnabled;
		internal static readonly DriveLoader cancelHandle;
		internal static readonly DriveLoader cancelHeader;
		internal static readonly DriveLoader cancelInstance;
		internal static readonly DriveLoader cancelLength;
		internal static readonly DriveLoader cancelList;
		internal static readonly DriveLoader cancelPosition;
		internal static readonly DriveLoader cancelToken;
		internal static readonly DriveLoader captionAvailable;
		internal static readonly DriveLoader captionDisposed;
		internal static readonly DriveLoader captionHandle;
		internal static readonly DriveLoader captionHeader;
		internal static readonly DriveLoader captionID;
		internal static readonly DriveLoader captionInstance;
		internal static readonly DriveLoader captionLength;
		internal static readonly DriveLoader captionList;
		internal static readonly DriveLoader captionMap;
		internal static readonly DriveLoader categoryCollection;
		internal static readonly DriveLoader categoryCount;
		internal static readonly DriveLoader categoryHandle;
		internal static readonly DriveLoader categoryHeader;
		internal static readonly DriveLoader categoryID;
		internal static readonly DriveLoader categoryInitialized;
		internal static readonly DriveLoader categoryInstance;
		internal static readonly DriveLoader categoryList;
		internal static readonly DriveLoader categoryPosition;
		internal static readonly DriveLoader categoryToken;
		internal static readonly DriveLoader checkClient;
		internal static readonly DriveLoader childAddress;
		internal static readonly DriveLoader childCaption;
		internal static readonly DriveLoader childCategory;
		internal static readonly DriveLoader childFont;
		internal static readonly DriveLoader childHandler;
		internal static readonly DriveLoader childLock;
		internal static readonly DriveLoader childLog;
		internal static readonly DriveLoader childNode;
		internal static readonly DriveLoader childOptions;
		internal static readonly DriveLoader childOutput;
		internal static readonly DriveLoader childQuery;
		internal static readonly DriveLoader childSession;
		internal static readonly DriveLoader childSyncObject;
		internal static readonly DriveLoader childTimer;
		internal static readonly DriveLoader childWindow;
		internal static readonly DriveLoader childWrapper;
		internal static readonly DriveLoader colorDisposed;
		internal static readonly DriveLoader colorEnabled;
		internal static readonly DriveLoader colorHeader;
		internal static readonly DriveLoader colorID;
		internal static readonly DriveLoader colorInstance;
		internal static readonly DriveLoader colorSet;
		internal static readonly DriveLoader colorToken;
		internal static readonly DriveLoader containerCollection;
		internal static readonly DriveLoader containerEnabled;
		internal static readonly DriveLoader containerHeader;
		internal static readonly DriveLoader containerInitialized;
		internal static readonly DriveLoader containerLength;
		internal static readonly DriveLoader containerMap;
		internal static readonly DriveLoader containerSet;
		internal static readonly DriveLoader currentAddress;
		internal static readonly DriveLoader currentClient;
		internal static readonly DriveLoader currentData;
		internal static readonly DriveLoader currentFilter;
		internal static readonly DriveLoader currentGenerator;
		internal static readonly DriveLoader currentId;
		internal static readonly DriveLoader currentKeywords;
		internal static readonly DriveLoader currentLog;
		internal static readonly DriveLoader currentName;
		internal static readonly DriveLoader currentNode;
		internal static readonly DriveLoader currentOutput;
		internal static readonly DriveLoader currentQuery;
		internal static readonly DriveLoader currentReason;
		internal static readonly DriveLoader currentSession;
		internal static readonly DriveLoader currentTimer;
		internal static readonly DriveLoader currentValues;
		internal static readonly DriveLoader dataCache;
		internal static readonly DriveLoader dataDisposed;
		internal static readonly DriveLoader dataEnabled;
		internal static readonly DriveLoader dataInstance;
		internal static readonly DriveLoader dataLength;
		internal static readonly DriveLoader filterCache;
		internal static readonly DriveLoader filterCollection;
		internal static readonly DriveLoader filterCount;
		internal static readonly DriveLoader filterDisposed;
		internal static readonly DriveLoader filterEnabled;
		internal static readonly DriveLoader filterHandle;
		internal static readonly DriveLoader filterID;
		internal static readonly DriveLoader filterInstance;
		internal static readonly DriveLoader filterList;
		internal static readonly DriveLoader filterSet;
		internal static readonly DriveLoader firstAddress;
		internal static readonly DriveLoader firstCaption;
		internal static readonly DriveLoader firstCategory;
		internal static readonly DriveLoader firstContainer;
		internal static readonly DriveLoader firstFilter;
		internal static readonly DriveLoader firstHandler;
		internal static readonly DriveLoader firstLine;
		internal static readonly DriveLoader firstLock;
		internal static readonly DriveLoader firstMessage;
		internal static readonly DriveLoader firstName;
		internal static readonly DriveLoader firstPropStore;
		internal static readonly DriveLoader firstQuery;
		internal static readonly DriveLoader firstSession;
		internal static readonly DriveLoader firstUrl;
		internal static readonly DriveLoader firstUserData;
		internal static readonly DriveLoader firstValues;
		internal static readonly DriveLoader firstVariable;
		internal static readonly DriveLoader firstVersion;
		internal static readonly DriveLoader firstWindow;
		internal static readonly DriveLoader fontCache;
		internal static readonly DriveLoader fontCollection;
		internal static readonly DriveLoader fontCount;
		internal static readonly DriveLoader fontDisposed;
		internal static readonly DriveLoader fontEnabled;
		internal static readonly DriveLoader fontHandle;
		internal static readonly DriveLoader fontLength;
		internal static readonly DriveLoader fontMap;
		internal static readonly DriveLoader fontSet;
		internal static readonly DriveLoader fontToken;
		internal static readonly DriveLoader generator;
		internal static readonly DriveLoader generatorCache;
		internal static readonly DriveLoader generatorCount;
		internal static readonly DriveLoader generatorEnabled;
		internal static readonly DriveLoader generatorID;
		internal static readonly DriveLoader generatorLength;
		internal static readonly DriveLoader generatorPosition;
		internal static readonly DriveLoader handlerAvailable;
		internal static readonly DriveLoader handlerCache;
		internal static readonly DriveLoader handlerCollection;
		internal static readonly DriveLoader handlerDisposed;
		internal static readonly DriveLoader handlerLength;
		internal static readonly DriveLoader handlerList;
		internal static readonly DriveLoader idCache;
		internal static readonly DriveLoader idCollection;
		internal static readonly DriveLoader idCount;
		internal static readonly DriveLoader idDisposed;
		internal static readonly DriveLoader idHandle;
		internal static readonly DriveLoader idHeader;
		internal static readonly DriveLoader idInitialized;
		internal static readonly DriveLoader idLength;
		internal static readonly DriveLoader idPosition;
		internal static readonly DriveLoader idSet;
		internal static readonly DriveLoader keywordsAvailable;
		internal static readonly DriveLoader keywordsCache;
		internal static readonly DriveLoader keywordsEnabled;
		internal static readonly DriveLoader keywordsID;
		internal static readonly DriveLoader keywordsList;
		internal static readonly DriveLoader keywordsSet;
		internal static readonly DriveLoader keywordsToken;
		internal static readonly DriveLoader lastAddress;
		internal static readonly DriveLoader lastCaption;
		internal static readonly DriveLoader lastData;
		internal static readonly DriveLoader lastGenerator;
		internal static readonly DriveLoader lastLine;
		internal static readonly DriveLoader lastLog;
		internal static readonly DriveLoader lastMessage;
		internal static readonly DriveLoader lastNode;
		internal static readonly DriveLoader lastOptions;
		internal static readonly DriveLoader lastOutput;
		internal static readonly DriveLoader lastQuery;
		internal static readonly DriveLoader lastSession;
		internal static readonly DriveLoader lastUserData;
		internal static readonly DriveLoader lastVariable;
		internal static readonly DriveLoader lastWindow;
		internal static readonly DriveLoader lineCollection;
		internal static readonly DriveLoader lineSet;
		internal static readonly DriveLoader lineToken;
		internal static readonly DriveLoader localThread;
		internal static readonly DriveLoader lockAvailable;
		internal static readonly DriveLoader lockCache;
		internal static readonly DriveLoader lockCollection;
		internal static readonly DriveLoader lockHandle;
		internal static readonly DriveLoader lockList;
		internal static readonly DriveLoader lockMap;
		internal static readonly DriveLoader lockToken;
		internal static readonly DriveLoader log;
		internal static readonly DriveLoader logAvailable;
		internal static readonly DriveLoader logHandle;
		internal static readonly DriveLoader logHeader;
		internal static readonly DriveLoader logInitialized;
		internal static readonly DriveLoader logInstance;
		internal static readonly DriveLoader logLength;
		internal static readonly DriveLoader logList;
		internal static readonly DriveLoader logMap;
		internal static readonly DriveLoader logPosition;
		internal static readonly DriveLoader logToken;
		internal static readonly DriveLoader manager;
		internal static readonly DriveLoader managerAvailable;
		internal static readonly DriveLoader managerCache;
		internal static readonly DriveLoader managerCollection;
		internal static readonly DriveLoader managerCount;
		internal static readonly DriveLoader managerID;
		internal static readonly DriveLoader managerInitialized;
		internal static readonly DriveLoader managerInstance;
		internal static readonly DriveLoader managerLength;
		internal static readonly DriveLoader managerMap;
		internal static readonly DriveLoader managerPosition;
		internal static readonly DriveLoader messageAvailable;
		internal static readonly DriveLoader messageCount;
		internal static readonly DriveLoader messageEnabled;
		internal static readonly DriveLoader messageHandle;
		internal static readonly DriveLoader messageHeader;
		internal static readonly DriveLoader messageID;
		internal static readonly DriveLoader messageInitialized;
		internal static readonly DriveLoader messageInstance;
		internal static readonly DriveLoader messageList;
		internal static readonly DriveLoader nameDisposed;
		internal static readonly DriveLoader nameInitialized;
		internal static readonly DriveLoader nameInstance;
		internal static readonly DriveLoader nameLength;
		internal static readonly DriveLoader nameMap;
		internal static readonly DriveLoader namePosition;
		internal static readonly DriveLoader nameSet;
		internal static readonly DriveLoader namesCache;
		internal static readonly DriveLoader namesDisposed;
		internal static readonly DriveLoader namesHeader;
		internal static readonly DriveLoader namesID;
		internal static readonly DriveLoader namesInstance;
		internal static readonly DriveLoader namesPosition;
		internal static readonly DriveLoader namesSet;
		internal static readonly DriveLoader namesToken;
		internal static readonly DriveLoader nextCancel;
		internal static readonly DriveLoader nextCategory;
		internal static readonly DriveLoader nextFont;
		internal static readonly DriveLoader nextHandler;
		internal static readonly DriveLoader nextId;
		internal static readonly DriveLoader nextKeywords;
		internal static readonly DriveLoader nextLine;
		internal static readonly DriveLoader nextName;
		internal static readonly DriveLoader nextNode;
		internal static readonly DriveLoader nextPath;
		internal static readonly DriveLoader nextReason;
		internal static readonly DriveLoader nextSession;
		internal static readonly DriveLoader nextTimer;
		internal static readonly DriveLoader nextUrl;
		internal static readonly DriveLoader nextVersion;
		internal static readonly DriveLoader nextWindow;
		internal static readonly DriveLoader node;
		internal static readonly DriveLoader nodeAvailable;
		internal static readonly DriveLoader nodeCollection;
		internal static readonly DriveLoader nodeCount;
		internal static readonly DriveLoader nodeHandle;
		internal static readonly DriveLoader nodeHeader;
		internal static readonly DriveLoader nodeID;
		internal static readonly DriveLoader nodeInitialized;
		internal static readonly DriveLoader nodeLength;
		internal static readonly DriveLoader nodeMap;
		internal static readonly DriveLoader nodeToken;
		internal static readonly DriveLoader optionsConfig;
		internal static readonly DriveLoader optionsCount;
		internal static readonly DriveLoader optionsDisposed;
		internal static readonly DriveLoader optionsHandle;
		internal static readonly DriveLoader optionsHeader;
		internal static readonly DriveLoader optionsInitialized;
		internal static readonly DriveLoader optionsOwner;
		internal static readonly DriveLoader optionsPosition;
		internal static readonly DriveLoader optionsSet;
		internal static readonly DriveLoader optionsToken;
		internal static readonly DriveLoader outputAvailable;
		internal static readonly DriveLoader outputCount;
		internal static readonly DriveLoader outputDisposed;
		internal static readonly DriveLoader outputEnabled;
		internal static readonly DriveLoader outputID;
		internal static readonly DriveLoader outputLength;
		internal static readonly DriveLoader outputList;
		internal static readonly DriveLoader outputSet;
		internal static readonly DriveLoader outputToken;
		internal static readonly DriveLoader parentAddress;
		internal static readonly DriveLoader parentCategory;
		internal static readonly DriveLoader parentColor;
		internal static readonly DriveLoader parentContainer;
		internal static readonly DriveLoader parentFilter;
		internal static readonly DriveLoader parentHandler;
		internal static readonly DriveLoader parentKeywords;
		internal static readonly DriveLoader parentLine;
		internal static readonly DriveLoader parentLock;
		internal static readonly DriveLoader parentMessage;
		internal static readonly DriveLoader parentNames;
		internal static readonly DriveLoader parentOptions;
		internal static readonly DriveLoader parentPath;
		internal static readonly DriveLoader parentPropStore;
		internal static readonly DriveLoader parentQuery;
		internal static readonly DriveLoader parentReason;
		internal static readonly DriveLoader parentSession;
		internal static readonly DriveLoader parentSyncObject;
		internal static readonly DriveLoader parentTimer;
		internal static readonly DriveLoader parentUri;
		internal static readonly DriveLoader parentUserData;
		internal static readonly DriveLoader parentValues;
		internal static readonly DriveLoader parentVariable;
		internal static readonly DriveLoader parentWrapper;
		internal static readonly DriveLoader pathCollection;
		internal static readonly DriveLoader pathID;
		internal static readonly DriveLoader pathInitialized;
		internal static readonly DriveLoader pathInstance;
		internal static readonly DriveLoader pathLength;
		internal static readonly DriveLoader pathList;
		internal static readonly DriveLoader pathMap;
		internal static readonly DriveLoader pathPosition;
		internal static readonly DriveLoader pathToken;
		internal static readonly DriveLoader previousAddress;
		internal static readonly DriveLoader previousCancel;
		internal static readonly DriveLoader previousCaption;
		internal static readonly DriveLoader previousColor;
		internal static readonly DriveLoader previousFilter;
		internal static readonly DriveLoader previousFont;
		internal static readonly DriveLoader previousHandler;
		internal static readonly DriveLoader previousKeywords;
		internal static readonly DriveLoader previousNames;
		internal static readonly DriveLoader previousNode;
		internal static readonly DriveLoader previousOptions;
		internal static readonly DriveLoader previousPath;
		internal static readonly DriveLoader previousPropStore;
		internal static readonly DriveLoader previousSyncObject;
		internal static readonly DriveLoader previousTimer;
		internal static readonly DriveLoader previousUserData;
		internal static readonly DriveLoader previousVariable;
		internal static readonly DriveLoader previousWindow;
		internal static readonly DriveLoader previousWrapper;
		internal static readonly DriveLoader propStoreDisposed;
		internal static readonly DriveLoader propStoreHeader;
		internal static readonly DriveLoader propStoreLength;
		internal static readonly DriveLoader propStoreList;
		internal static readonly DriveLoader propStoreMap;
		internal static readonly DriveLoader propStorePosition;
		internal static readonly DriveLoader publicQuery;
		internal static readonly DriveLoader queryAvailable;
		internal static readonly DriveLoader queryCollection;
		internal static readonly DriveLoader queryEnabled;
		internal static readonly DriveLoader queryHandle;
		internal static readonly DriveLoader queryID;
		internal static readonly DriveLoader queryInitialized;
		internal static readonly DriveLoader queryLength;
		internal static readonly DriveLoader queryList;
		internal static readonly DriveLoader queryMap;
		internal static readonly DriveLoader queryPosition;
		internal static readonly DriveLoader queryToken;
		internal static readonly DriveLoader reasonAvailable;
		internal static readonly DriveLoader reasonCache;
		internal static readonly DriveLoader reasonCollection;
		internal static readonly DriveLoader reasonCount;
		internal static readonly DriveLoader reasonInitialized;
		internal static readonly DriveLoader reasonSet;
		internal static readonly DriveLoader reasonToken;
		internal static readonly DriveLoader rootCategory;
		internal static readonly DriveLoader rootColor;
		internal static readonly DriveLoader rootData;
		internal static readonly DriveLoader rootFilter;
		internal static readonly DriveLoader rootGenerator;
		internal static readonly DriveLoader rootHandler;
		internal static readonly DriveLoader rootId;
		internal static readonly DriveLoader rootLine;
		internal static readonly DriveLoader rootLock;
		internal static readonly DriveLoader rootLog;
		internal static readonly DriveLoader rootNames;
		internal static readonly DriveLoader rootNode;
		internal static readonly DriveLoader rootOutput;
		internal static readonly DriveLoader rootPropStore;
		internal static readonly DriveLoader rootQuery;
		internal static readonly DriveLoader rootUri;
		internal static readonly DriveLoader rootValues;
		internal static readonly DriveLoader rootVersion;
		internal static readonly DriveLoader rootWrapper;
		internal static readonly DriveLoader session;
		internal static readonly DriveLoader sessionHeader;
		internal static readonly DriveLoader sessionInitialized;
		internal static readonly DriveLoader sessionLength;
		internal static readonly DriveLoader sessionPosition;
		internal static readonly DriveLoader sessionSet;
		internal static readonly DriveLoader splitOptions;
		internal static readonly DriveLoader syncObjectAvailable;
		internal static readonly DriveLoader syncObjectCollection;
		internal static readonly DriveLoader syncObjectCount;
		internal static readonly DriveLoader syncObjectEnabled;
		internal static readonly DriveLoader syncObjectHandle;
		internal static readonly DriveLoader syncObjectInitialized;
		internal static readonly DriveLoader syncObjectMap;
		internal static readonly DriveLoader syncObjectSet;
		internal static readonly DriveLoader timer;
		internal static readonly DriveLoader timerAvailable;
		internal static readonly DriveLoader timerCount;
		internal static readonly DriveLoader timerHandle;
		internal static readonly DriveLoader timerHeader;
		internal static readonly DriveLoader timerLength;
		internal static readonly DriveLoader timerMap;
		internal static readonly DriveLoader timerPosition;
		internal static readonly DriveLoader uri;
		internal static readonly DriveLoader uriAvailable;
		internal static readonly DriveLoader uriCache;
		internal static readonly DriveLoader uriCount;
		internal static readonly DriveLoader uriHandle;
		internal static readonly DriveLoader uriHeader;
		internal static readonly DriveLoader uriInstance;
		internal static readonly DriveLoader uriLength;
		internal static readonly DriveLoader uriMap;
		internal static readonly DriveLoader uriPosition;
		internal static readonly DriveLoader uriToken;
		internal static readonly DriveLoader urlAvailable;
		internal static readonly DriveLoader urlCollection;
		internal static readonly DriveLoader urlCount;
		internal static readonly DriveLoader urlDisposed;
		internal static readonly DriveLoader urlEnabled;
		internal static readonly DriveLoader urlLength;
		internal static readonly DriveLoader urlList;
		internal static readonly DriveLoader urlMap;
		internal static readonly DriveLoader urlSet;
		internal static readonly DriveLoader userData;
		internal static readonly DriveLoader userDataCache;
		internal static readonly DriveLoader userDataCount;
		internal static readonly DriveLoader userDataDisposed;
		internal static readonly DriveLoader userDataHeader;
		internal static readonly DriveLoader userDataInitialized;
		internal static readonly DriveLoader userDataMap;
		internal static readonly DriveLoader userDataPosition;
		internal static readonly DriveLoader validHandle;
		internal static readonly DriveLoader valuesAvailable;
		internal static readonly DriveLoader valuesCollection;
		internal static readonly DriveLoader valuesHandle;
		internal static readonly DriveLoader valuesHeader;
		internal static readonly DriveLoader valuesInitialized;
		internal static readonly DriveLoader valuesLength;
		internal static readonly DriveLoader valuesList;
		internal static readonly DriveLoader valuesMap;
		internal static readonly DriveLoader valuesPosition;
		internal static readonly DriveLoader valuesSet;
		internal static readonly DriveLoader variable;
		internal static readonly DriveLoader variableDisposed;
		internal static readonly DriveLoader variableHandle;
		internal static readonly DriveLoader variableID;
		internal static readonly DriveLoader variableInitialized;
		internal static readonly DriveLoader variableInstance;
		internal static readonly DriveLoader variableLength;
		internal static readonly DriveLoader variableList;
		internal static readonly DriveLoader variablePosition;
		internal static readonly DriveLoader variableToken;
		internal static readonly DriveLoader versionCache;
		internal static readonly DriveLoader versionCount;
		internal static readonly DriveLoader versionHeader;
		internal static readonly DriveLoader versionInstance;
		internal static readonly DriveLoader versionLength;
		internal static readonly DriveLoader versionList;
		internal static readonly DriveLoader versionPosition;
		internal static readonly DriveLoader versionSet;
		internal static readonly DriveLoader versionToken;
		internal static readonly DriveLoader windowCache;
		internal static readonly DriveLoader windowCollection;
		internal static readonly DriveLoader windowHandle;
		internal static readonly DriveLoader windowID;
		internal static readonly DriveLoader windowInstance;
		internal static readonly DriveLoader windowLength;
		internal static readonly DriveLoader windowMap;
		internal static readonly DriveLoader windowToken;
		internal static readonly DriveLoader wrapperCollection;
		internal static readonly DriveLoader wrapperCount;
		internal static readonly DriveLoader wrapperHandle;
		internal static readonly DriveLoader wrapperID;
		internal static readonly DriveLoader wrapperInstance;
		internal static readonly DriveLoader wrapperList;
		internal static readonly DriveLoader wrapperMap;
		internal static readonly DriveLoader wrapperPosition;
	}

	/// <summary>
	/// Writers of page content (path, colour, text and image operators) onto a content stream, with the
	/// matrix and range helpers the same class holds. The operator each writer puts out and the numbers
	/// it uses are read from the hidden table (the class is missing from every file of this part), so
	/// each member throws.
	/// </summary>
	internal static class SelectionLayout
	{
		internal static void AddAssembly(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void AddStub(Stream firstContainer, string activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static ActionList[] AttachDrive(ActionList[] firstContainer, ActionList[] activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void BatchBuildNetwork(Stream firstContainer, string activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void BatchBuildNetwork(Stream firstContainer, string activeAddress, AddinHelper userDataDisposed)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void BuildBitmap(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ChangeDomain(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader, double addressMap)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void CheckAddin(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader, double addressMap, double timer, bool managerInstance)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void CloneMenuItem(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void CopyLine(Stream firstContainer, double activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void CopyMethod(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void DeployNode(Stream firstContainer, double activeAddress, double userDataDisposed)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void DetachClient(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void DetachStore(Stream firstContainer, int activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void DetachVector(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void DisableAssistant(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void DisposeGroup(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void EditBuilder(Stream firstContainer, SolutionOptions activeAddress, string userDataDisposed, double[] currentNode, int addressSet, int queryHeader)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ExitImage(Stream firstContainer, byte[] activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ExitImage(Stream firstContainer, byte[] activeAddress, int userDataDisposed)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ExitToolbar(Stream firstContainer, SolutionOptions activeAddress, double[] userDataDisposed, int currentNode, int addressSet)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ExtractStub(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader, double addressMap, double timer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ExtractTemplate(Stream firstContainer, string activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader, double addressMap, double timer, double managerInstance, int lineAvailable, int managerInitialized, bool childVariable)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void FreeView(Stream firstContainer, SolutionOptions activeAddress, double[] userDataDisposed, int currentNode, int addressSet)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void HidePartition(Stream firstContainer, int activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void IncreaseDockingPane(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader, double addressMap, double timer, int managerInstance, bool lineAvailable)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void JoinEmulator(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, int queryHeader)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void LoadCommand(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void LoadReference(Stream firstContainer, double activeAddress, double userDataDisposed)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void NavigateAssembly(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader, double addressMap, double timer, double managerInstance)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void OpenQueue(Stream firstContainer, byte[] activeAddress, string userDataDisposed, double currentNode, int addressSet, double queryHeader, double addressMap, double timer, double managerInstance, double lineAvailable)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void OrderComponent(Stream firstContainer, string activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void OrderPartition(double firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, out double queryHeader, out double addressMap)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ProcessMenu(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader, double addressMap)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void PublishReference(Stream firstContainer, double[] activeAddress, double userDataDisposed)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void QuoteComponent(Stream firstContainer, double activeAddress, double userDataDisposed)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void QuoteWindow(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static double[] ReduceDialog(double firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void RemoveGroup(Stream firstContainer, SolutionOptions activeAddress, string userDataDisposed, double[] currentNode, int addressSet, int queryHeader)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ReplaceTextFile(Stream firstContainer, double activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ResolveImage(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ResolveNetwork(Stream firstContainer, string activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void SaveAspect(Stream firstContainer, string activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void SaveDevice(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader, double addressMap, double timer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static double[] SaveLine(double[] firstContainer, int activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void SelectIcon(Stream firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void SelectMenuItem(Stream firstContainer, string activeAddress)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void SelectProcess(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ShowConnection(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void TestOutline(Stream firstContainer, int activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader, double addressMap)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void TestSelection(Stream firstContainer, string activeAddress, double userDataDisposed)
		{
			throw HiddenTable.NotShipped();
		}

		internal static void ViewVector(Stream firstContainer)
		{
			throw HiddenTable.NotShipped();
		}
	}

	/// <summary>
	/// Character classes (flags per class, the class of a code point, range tests) that the text and name
	/// readers ask about (missing). The class numbers and ranges the callers pass come from the hidden table,
	/// and the table of classes is kept with it, so the members throw.
	/// </summary>
	internal static class PackageTable
	{
		internal static int AttachDrive(int firstContainer)
		{
			throw HiddenTable.NotShipped();
		}

		internal static bool RebuildAddin(int firstContainer, int activeAddress, int userDataDisposed)
		{
			throw HiddenTable.NotShipped();
		}

		internal static bool RebuildAddin(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
		{
			throw HiddenTable.NotShipped();
		}

		internal static bool RebuildAddin(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap)
		{
			throw HiddenTable.NotShipped();
		}

		internal static int ReplaceComponent(int firstContainer)
		{
			throw HiddenTable.NotShipped();
		}
	}
}
