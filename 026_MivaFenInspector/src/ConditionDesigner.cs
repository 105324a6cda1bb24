/*
 * Wraps the keyed entries of AddinHelper dictionaries and SolutionList lists in typed LineLayout
 * subclasses, so callers read and write plain strings, numbers, booleans and objects instead of
 * raw entries. Properties read through ExitAssistant helpers (CleanPackage, AttachConnection,
 * SaveMemory) that take a default for a missing entry. They write wrapper objects: BuilderResolver
 * for text, Component for numbers and StubResolver for booleans, keyed by SelectionLoader
 * constants. Each parameterless constructor starts a new entry and writes a per-type value under
 * userDataPosition, while the dictionary constructors wrap an existing one. ConditionDesigner
 * keeps a typed collection of these wrappers in step with the SolutionList it was built from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Typed collection of LineLayout wrappers kept in step with a backing SolutionList; every
	/// insert, replace, remove and clear on this collection is repeated on that list by the
	/// overrides below.
	/// </summary>
	public class ConditionDesigner : System.Collections.ObjectModel.Collection<LineLayout>
	{
		/// <summary>
		/// Backing list mirrored by this collection and handed out through NavigateXmlFile.
		/// </summary>
		private SolutionList lineAvailable;

		/// <summary>
		/// Starts with an empty collection and a new, empty backing list.
		/// </summary>
		public ConditionDesigner()
		{
			lineAvailable = new SolutionList();
		}

		/// <summary>
		/// Builds wrappers for an existing list without changing it: items go in through
		/// base.InsertItem, which bypasses the overridden InsertItem and its write to the backing
		/// list. A dictionary already in managerInitialized gets its existing wrapper back; any
		/// other gets one from LineLayout.AttachNetwork.
		/// </summary>
		internal ConditionDesigner(SolutionList lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized)
		{
			LineLayout temp = null;
			this.lineAvailable = lineAvailable;

			for (int i = 0; i < lineAvailable.OpenQueue; i++)
			{
				AddinHelper componentParent = lineAvailable[i] as AddinHelper;
				// Entries that are not dictionaries are skipped; each wrapper is appended at the
				// current count.
				if (componentParent != null)
				{
					if(managerInitialized.ContainsKey(componentParent))
					{
						temp = managerInitialized[componentParent];
					}
					else
					{
						temp = LineLayout.AttachNetwork(componentParent, managerInitialized);
					}
					base.InsertItem(this.Count, temp);
				}
			}
		}

		internal SolutionList NavigateXmlFile
		{
			get { return lineAvailable; }
		}

		/// <summary>
		/// Adds the wrapper, then adds its dictionary to the backing list only when AttachBitmap
		/// reports it missing (-1), so a dictionary already in the list is not added twice. The
		/// same index is used for both, e.g. inserting at 2 also places the dictionary at position
		/// 2 of the backing list.
		/// </summary>
		protected override void InsertItem(int index, LineLayout newAction)
		{
			base.InsertItem(index, newAction);

			if(lineAvailable.AttachBitmap(newAction.ExitAssistant) == -1)
			{
				lineAvailable.AddAspect(index, newAction.ExitAssistant);
			}
		}

		/// <summary>
		/// The replaced entry is replaced in the backing list at its own position, or the new one
		/// added when the old one is not there.
		/// </summary>
		protected override void SetItem(int index, LineLayout action)
		{
			// The old wrapper's position must be looked up before base.SetItem runs, because
			// afterwards this[index] returns the new wrapper.
			int arrayIndex = lineAvailable.AttachBitmap(this[index].ExitAssistant);
			base.SetItem(index, action);
			if(arrayIndex == -1)
			{
				lineAvailable.ExtractOutline(action.ExitAssistant);
			}
			else
			{
				lineAvailable[arrayIndex] = action.ExitAssistant;
			}
		}

		protected override void RemoveItem(int index)
		{
			// The removed wrapper is read first so its dictionary can still be passed to
			// QuoteWindow after base.RemoveItem; the backing list is updated by dictionary, not by
			// index.
			LineLayout removedAction = this[index];
			base.RemoveItem(index);
			lineAvailable.QuoteWindow(removedAction.ExitAssistant);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			// DeployNode is the same call OptionsStream makes on a list before refilling it.
			lineAvailable.DeployNode();
		}
	}

	/// <summary>
	/// Wrapper whose setters write into its dictionary while also caching the typed objects for
	/// ReduceDialog and ReplaceTextFile in fields.
	/// </summary>
	public class SymbolInfo : LineLayout
	{
		private NetworkConverter lastPropStore;
		private PackageLayout childVariable;

		public SymbolInfo() : base(PathToken.managerInitialized)
		{
			this.ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.syncObjectAvailable;
		}

		/// <summary>
		/// Wraps an existing dictionary; the cached fields stay null here because nothing rebuilds
		/// them from the dictionary.
		/// </summary>
		internal SymbolInfo(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.managerInitialized, lineAvailable, managerInitialized)
		{
		}

		/// <summary>
		/// Setter stores the converter's EditConfig under parentVariable, or null. JoinEmulator
		/// writes the same key, so whichever setter runs last decides the stored entry, while this
		/// field keeps the converter.
		/// </summary>
		public NetworkConverter ReduceDialog
		{
			get 
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
				if(value != null)
				{
					this.ExitAssistant[SelectionLoader.parentVariable] = value.EditConfig;
				}
				else
					this.ExitAssistant[SelectionLoader.parentVariable] = null;
			}
		}

		/// <summary>
		/// Getter returns -1 when the entry is missing. Setter stores a non-negative value as a
		/// Component holding a double (3 becomes 3.0); any negative value stores null, so it reads
		/// back as -1.
		/// </summary>
		public int JoinEmulator
		{
			get 
			{
				return this.ExitAssistant.AttachConnection(IconConverterContextEditor.NavigateXmlFile(49149), -1);
			}
			set
			{
				if(value >= 0)
				{
					this.ExitAssistant[SelectionLoader.parentVariable] = new Component((double)value);
				}
				else
					this.ExitAssistant[SelectionLoader.parentVariable] = null;
			}
		}

		/// <summary>
		/// Read-only; uses the same NavigateXmlFile argument as JoinEmulator but reads the entry as
		/// text, with "" when it is missing.
		/// </summary>
		public string CopyLine
		{
			get 
			{
				return this.ExitAssistant.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49149), "");
			}
		}

		/// <summary>
		/// Same caching pattern as ReduceDialog, writing the value's BatchBuildQueue under
		/// nextSession.
		/// </summary>
		public PackageLayout ReplaceTextFile
		{
			get
			{
				return childVariable;
			}
			set
			{
				childVariable = value;
				if (childVariable != null)
				{
					this.ExitAssistant[SelectionLoader.nextSession] = childVariable.BatchBuildQueue;
				}
				else
					this.ExitAssistant[SelectionLoader.nextSession] = null;
			}
		}
	}

	/// <summary>
	/// Holds a DockingPaneAttribute built from the outputLength entry, whose concrete type depends
	/// on how that entry is stored.
	/// </summary>
	public class OutlineDictionary : LineLayout
	{
		private DockingPaneAttribute messageCollection;

		public OutlineDictionary() : base(PathToken.activeMessage)
		{
			this.ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.sessionLength;
		}

		internal OutlineDictionary(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.activeMessage, lineAvailable, managerInitialized)
		{
			// A list whose element 0 is a Component becomes a MethodConverter, any other list a
			// TreeNodeDesigner; a BuilderResolver entry is wrapped in a ComponentEditor; any other
			// or missing entry leaves the field null.
			SolutionList tempList = lineAvailable[SelectionLoader.outputLength] as SolutionList;
			if(tempList != null)
			{
				if(tempList[0] is Component)
				{
					messageCollection = new MethodConverter(tempList);
				}
				else
					messageCollection = new TreeNodeDesigner(tempList);
			}
			else
			{
				BuilderResolver method = lineAvailable[SelectionLoader.outputLength] as BuilderResolver;
				if(method != null)
				{
					messageCollection = new ComponentEditor();
					(messageCollection as ComponentEditor).ExitAssistant = method;
				}
			}
		}

		public DockingPaneAttribute HidePartition
		{
			get
			{
				return messageCollection;
			}
			set
			{
				// Assigning the same reference does nothing. A ComponentEditor is written back as
				// its own ExitAssistant resolver, mirroring how the constructor built it; other
				// types are written as EditConfig, and null clears the entry.
				if(messageCollection != value)
				{
					messageCollection = value;
					if(messageCollection == null) 
					{
						this.ExitAssistant[SelectionLoader.outputLength] = null;
					}
					else
					{
						ComponentEditor tempList = messageCollection as ComponentEditor;
						if(tempList != null)
						{
							this.ExitAssistant[SelectionLoader.outputLength] = tempList.ExitAssistant;
						}
						else
							this.ExitAssistant[SelectionLoader.outputLength] = messageCollection.EditConfig;
					}
				}
			}
		}
	}

	/// <summary>
	/// Exposes one text entry and one boolean entry of the dictionary, with no cached state.
	/// </summary>
	public class AspectLayout : LineLayout
	{
		public AspectLayout() : base(PathToken.lastPropStore)
		{
			this.ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.containerSet;
		}

		internal AspectLayout(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.lastPropStore, lineAvailable, managerInitialized)
		{

		}
		
		/// <summary>
		/// Getter gives "" when the entry is missing; setter wraps any value, null included, in a
		/// new BuilderResolver under previousTimer.
		/// </summary>
		public string DetachStore
		{
			get 
			{
				return this.ExitAssistant.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");
			}
			set
			{
				this.ExitAssistant[SelectionLoader.previousTimer] = new BuilderResolver(value);
			}
		}

		/// <summary>
		/// Getter gives false when the entry is missing; setter wraps the value in a StubResolver
		/// under childWrapper.
		/// </summary>
		public bool PublishReference
		{
			get 
			{
				return this.ExitAssistant.SaveMemory(IconConverterContextEditor.NavigateXmlFile(49316), false);
			}
			set
			{
				this.ExitAssistant[SelectionLoader.childWrapper] = new StubResolver(value);
			}
		}
	}

	/// <summary>
	/// Keeps text under timerAvailable as a WindowType whose content comes from a fixed prefix plus
	/// the text, encoded as big-endian UTF-16 and passed through StubService.DisposeMethod.
	/// </summary>
	public class ConnectionType : LineLayout
	{
		public ConnectionType() : base(PathToken.childVariable)
		{
			this.ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.nextId;
		}

		/// <summary>
		/// Convenience constructor that supplies a new, empty wrapper map.
		/// </summary>
		internal ConnectionType(AddinHelper lineAvailable) : this(lineAvailable, new Dictionary<AddinHelper, LineLayout>())
		{

		}

		internal ConnectionType(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.childVariable, lineAvailable, managerInitialized) 
		{
			// An existing WindowType is left unchanged. Otherwise one is built from the text entry
			// and stored, so after construction timerAvailable always holds a WindowType; when the
			// text is "" the stored WindowType has nothing set on it.
			WindowType tempFolder = lineAvailable[SelectionLoader.timerAvailable] as WindowType;
			if(tempFolder == null)
			{
				tempFolder = new WindowType();
				string encLine = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(501956), "");
				if(encLine != "") 
				{
					// The prefix is prepended before encoding; BigEndianUnicode writes two bytes
					// per UTF-16 code unit, so a 3-character combined string gives 6 bytes.
					byte[] encStream = Encoding.BigEndianUnicode.GetBytes(IconConverterContextEditor.NavigateXmlFile(683281) + encLine);
					if(encStream.Length > 0) 
					{
						tempFolder.RemoveImage = StubService.DisposeMethod(new MemoryStream(encStream));
						tempFolder[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
					}
					else
						tempFolder.AllocateBookmark = encStream;
				}
				lineAvailable[SelectionLoader.timerAvailable] = tempFolder;
			}
		}

		public string ProcessMenu
		{
			get 
			{
				// Casts without checks, so it relies on timerAvailable holding a WindowType whose
				// SaveMenu is a DirectoryContext; all of its bytes are turned into a string by
				// AssistantEditor.ReplaceComponent.
				byte[] stream = ((this.ExitAssistant[SelectionLoader.timerAvailable] as WindowType).SaveMenu as DirectoryContext).DetachVector();
				return AssistantEditor.ReplaceComponent(stream, 0, stream.Length);
			}
			set
			{
				// Null is treated as "", so only the prefix is encoded.
				if (value == null) value = "";
				WindowType tempFolder = this.ExitAssistant[SelectionLoader.timerAvailable] as WindowType;
				if(tempFolder == null)
				{
					tempFolder = new WindowType();
					this.ExitAssistant[SelectionLoader.timerAvailable] = tempFolder;
				}

				byte[] encStream = Encoding.BigEndianUnicode.GetBytes(IconConverterContextEditor.NavigateXmlFile(683281) + value);
				// Same encoding as the constructor; when the byte array is empty a plain
				// DirectoryContext gets the (empty) bytes instead of going through DisposeMethod.
				if(encStream.Length > 0)
				{
					tempFolder.RemoveImage = StubService.DisposeMethod(new MemoryStream(encStream));
					tempFolder[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
				}
				else
				{
					tempFolder.RemoveImage = new DirectoryContext();
					tempFolder.RemoveImage.Write(encStream, 0, encStream.Length);
				}
			}
		}
	}

	/// <summary>
	/// Keeps text in nested dictionaries under namesInstance and uriCache, plus one boolean entry.
	/// </summary>
	public class TextFileInvoker : LineLayout
	{
		public TextFileInvoker() : base(PathToken.messageCollection)
		{
			this.ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.rootFilter;
		}

		internal TextFileInvoker(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.messageCollection, lineAvailable, managerInitialized)
		{

		}

		public string SelectMenuItem
		{
			get 
			{
				String result = "";
				// Lookup order is the namesInstance dictionary first; if it is missing or gives
				// "", the uriCache dictionary; if uriCache is not a dictionary, the top-level one.
				// With namesInstance giving "" and uriCache giving "a", the result is "a".
				AddinHelper tracingDict = this.ExitAssistant[SelectionLoader.namesInstance] as AddinHelper;
				if (tracingDict != null) result = tracingDict.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2003), "");
				if (result == "") 
				{
					AddinHelper dict = this.ExitAssistant[SelectionLoader.uriCache] as AddinHelper;
					if (dict != null) result = dict.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2003), "");
					else result = this.ExitAssistant.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2003), "");
				}
				return result;
			}
			set
			{
				// Writes the value into both nested dictionaries, creating each when missing; only
				// a newly created uriCache dictionary also gets categoryHandle set to
				// valuesPosition.
				AddinHelper memoryDict = this.ExitAssistant[SelectionLoader.uriCache] as AddinHelper;
				if (memoryDict == null) 
				{
					memoryDict = new AddinHelper();
					memoryDict[SelectionLoader.categoryHandle] = SelectionLoader.valuesPosition;
					this.ExitAssistant[SelectionLoader.uriCache] = memoryDict;
				}
				memoryDict[SelectionLoader.uriCache] = new BuilderResolver(value);

				AddinHelper tracingDict = this.ExitAssistant[SelectionLoader.namesInstance] as AddinHelper;
				if (tracingDict == null) 
				{
					tracingDict = new AddinHelper();
					this.ExitAssistant[SelectionLoader.namesInstance] = tracingDict;
				}
				tracingDict[SelectionLoader.uriCache] = new BuilderResolver(value);
			}
		}

		public string DisableAssistant
		{
			get 
			{
				string result = "";
				// Reads only from the namesInstance dictionary and gives "" when it is missing;
				// the setter creates that dictionary if needed and writes under addressDisposed.
				AddinHelper tracingDict = this.ExitAssistant[SelectionLoader.namesInstance] as AddinHelper;
				if (tracingDict != null) result = tracingDict.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2455), "");
				return result; 
			}
			set
			{
				AddinHelper tracingDict = this.ExitAssistant[SelectionLoader.namesInstance] as AddinHelper;
				if (tracingDict == null) 
				{
					tracingDict = new AddinHelper();
					this.ExitAssistant[SelectionLoader.namesInstance] = tracingDict;
				}
				tracingDict[SelectionLoader.addressDisposed] = new BuilderResolver(value);
			}
		}

		public bool AddAssembly
		{
			get 
			{
				// Getter gives false when the entry is missing; setter stores a StubResolver under
				// syncObjectSet.
				return this.ExitAssistant.SaveMemory(IconConverterContextEditor.NavigateXmlFile(502546), false);
			}
			set
			{
				this.ExitAssistant[SelectionLoader.syncObjectSet] = new StubResolver(value);
			}
		}
	}

	/// <summary>
	/// Maps between a BuilderLayout value and a text entry in the dictionary.
	/// </summary>
	public class ClientSerializer : LineLayout
	{
		public ClientSerializer() : base(PathToken.activeManager)
		{
			this.ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.colorEnabled;
			// A new action starts with an explicit activeMessage value so the entry exists even before it
			// is set.
			this.CopyMethod = BuilderLayout.activeMessage;
		}

		internal ClientSerializer(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.activeManager, lineAvailable, managerInitialized)
		{

		}

		public BuilderLayout CopyMethod
		{
			get 
			{
				// Any stored value not matching a known name, including a missing one, reads as
				// activeMessage.
				BuilderLayout type = BuilderLayout.activeMessage;
				// The stored text is matched against five strings with ==, which is an exact,
				// case-sensitive ordinal comparison.
				String temp = this.ExitAssistant.CleanPackage(IconConverterContextEditor.NavigateXmlFile(22737), "");

				if ( temp == IconConverterContextEditor.NavigateXmlFile(501080) ) 
				{
					type = BuilderLayout.activeMessage;
				}
				else if ( temp == IconConverterContextEditor.NavigateXmlFile(502018) ) 
				{
					type = BuilderLayout.lastPropStore;
				}
				else if ( temp == IconConverterContextEditor.NavigateXmlFile(502578) ) 
				{
					type = BuilderLayout.lineAvailable;
				}
				else if ( temp == IconConverterContextEditor.NavigateXmlFile(503281) ) 
				{
					type = BuilderLayout.managerInitialized;
				}
				else if ( temp == IconConverterContextEditor.NavigateXmlFile(503300) ) 
				{
					type = BuilderLayout.childVariable;
				}
				return type;
			}
			set
			{
				// Builds text from a prefix plus the enum name from ToString(), e.g.
				// BuilderLayout.childVariable gives prefix + "childVariable", and stores the
				// result of SelectionLoader.CheckClient under parentSyncObject.
				this.ExitAssistant[SelectionLoader.parentSyncObject] = SelectionLoader.CheckClient(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
			}
		}
	}

	/// <summary>
	/// Reads the outputLength entry either as a list, wrapped in a MethodConverter, or as text kept
	/// in a field.
	/// </summary>
	public class ActivityService : LineLayout
	{
		private string activeManager;
		private MethodConverter messageCollection;

		public ActivityService() : base(PathToken.addressAvailable)
		{
			this.ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.firstLine;
		}

		internal ActivityService(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.addressAvailable, lineAvailable, managerInitialized)
		{
			// A list becomes a MethodConverter; a BuilderResolver supplies its AddMethod text to
			// activeManager; any other entry leaves both fields null.
			SolutionList tempList = lineAvailable[SelectionLoader.outputLength] as SolutionList;
			if(tempList != null)
			{
				messageCollection = new MethodConverter(tempList);
			}
			else
			{
				BuilderResolver method = lineAvailable[SelectionLoader.outputLength] as BuilderResolver;
				if(method != null)
				{
					activeManager = method.AddMethod;
				}
			}
		}

		internal string DisposeGroup
		{
			// Set only by the dictionary constructor; the HidePartition setter does not change it.
			get { return activeManager; }
		}

		public MethodConverter HidePartition
		{
			get
			{
				return messageCollection;
			}
			set
			{
				// Same pattern as OutlineDictionary.HidePartition: the same reference is ignored,
				// null clears the entry, otherwise EditConfig is stored.
				if(messageCollection != value)
				{
					messageCollection = value;
					if(messageCollection == null) 
					{
						this.ExitAssistant[SelectionLoader.outputLength] = null;
					}
					else
						this.ExitAssistant[SelectionLoader.outputLength] = messageCollection.EditConfig;
				}
			}
		}

		public string SelectMenuItem
		{
			get 
			{
				String result = "";
				// Inside the uriCache dictionary, fontSet is tried first, then uriCache when it
				// gives ""; without that dictionary, fontSet is read from the top level.
				AddinHelper dict = this.ExitAssistant[SelectionLoader.uriCache] as AddinHelper;
				if(dict != null) 
				{
					result = dict.CleanPackage(SelectionLoader.fontSet, "");                  
					if (result == "") result = dict.CleanPackage(SelectionLoader.uriCache, "");  
				} 
				else
					result = this.ExitAssistant.CleanPackage(SelectionLoader.fontSet, "");
				return result;
			}
			set
			{
				// Stores the same text under both uriCache and fontSet, so the getter finds it at
				// its first lookup.
				AddinHelper memoryDict = this.ExitAssistant[SelectionLoader.uriCache] as AddinHelper;
				if (memoryDict == null) 
				{
					memoryDict = new AddinHelper();
					memoryDict[SelectionLoader.categoryHandle] = SelectionLoader.valuesPosition;
					this.ExitAssistant[SelectionLoader.uriCache] = memoryDict;
				}
				memoryDict[SelectionLoader.uriCache] = new BuilderResolver(value);
				memoryDict[SelectionLoader.fontSet] = new BuilderResolver(value);
			}
		}

		public bool AddAssembly
		{
			get 
			{
				return this.ExitAssistant.SaveMemory(IconConverterContextEditor.NavigateXmlFile(502546), false);
			}
			set
			{
				this.ExitAssistant[SelectionLoader.syncObjectSet] = new StubResolver(value);
			}
		}
	}

	/// <summary>
	/// Internal wrapper built from a dictionary without a wrapper map, carrying a FormResolver
	/// under currentData and a number under urlMap.
	/// </summary>
	internal class ViewSet : LineLayout
	{
		protected FormResolver addressAvailable;

		/// <summary>
		/// Chains to the dictionary constructor with a new AspectStack as the dictionary, then
		/// fills it in; the SaveAspect and ExitToolbar setters run afterwards, so they write into
		/// that AspectStack.
		/// </summary>
		internal ViewSet() : this(new AspectStack())
		{
			this.ExitAssistant[SelectionLoader.categoryHandle] = SelectionLoader.outputSet;
			this.ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.managerID;
			SaveAspect = new FormResolver();
			ExitToolbar = 0; 
			this.ExitAssistant[SelectionLoader.nodeID] = null;
		}

		internal ViewSet(AddinHelper lineAvailable) : base(PathToken.childAddress, lineAvailable)
		{
			// Only an AspectStack entry is wrapped in a FormResolver; otherwise the field stays
			// null.
			AspectStack tempFilterColl = lineAvailable[SelectionLoader.currentData] as AspectStack;
			if(tempFilterColl != null) addressAvailable = new FormResolver(tempFilterColl);
		}

		internal FormResolver SaveAspect
		{
			get
			{
				return addressAvailable;
			}
			set
			{
				addressAvailable = value;
				if (addressAvailable != null)
					this.ExitAssistant[SelectionLoader.currentData] = addressAvailable.SaveLine;
				else
					this.ExitAssistant[SelectionLoader.currentData] = null;
			}
		}

		internal FileSet OrderComponent
		{
			set
			{
				// Write-only; stores the value's BatchBuildQueue under uriCount.
				this.ExitAssistant[SelectionLoader.uriCount] = value.BatchBuildQueue;
			}
		}

		internal int ExitToolbar
		{
			get 
			{
				// Getter gives -1 when the entry is missing; the setter stores any value,
				// negatives included, as a double Component under urlMap.
				return this.ExitAssistant.AttachConnection(IconConverterContextEditor.NavigateXmlFile(97488), -1);
			}
			set
			{
				this.ExitAssistant[SelectionLoader.urlMap] = new Component((double)value);
			}
		}
	}

	/// <summary>
	/// Keeps a List&lt;string&gt; whose contents are mirrored as BuilderResolver entries of a list
	/// under pathInitialized.
	/// </summary>
	public class OptionsStream : LineLayout
	{
		protected System.Collections.Generic.List<string> lockMap;

		public OptionsStream() : base(PathToken.lockMap)
		{
			this.ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.firstFilter;
			lockMap = new System.Collections.Generic.List<string>();
		}
		internal OptionsStream(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.lockMap, lineAvailable, managerInitialized)
		{
			lockMap = new System.Collections.Generic.List<string>();
			SolutionList tempOpenActionList = lineAvailable.UncheckDirectory(IconConverterContextEditor.NavigateXmlFile(501000), null);
			if(tempOpenActionList != null) 
			{
				for(int i = 0; i < tempOpenActionList.OpenQueue; i++) 
				{
					// Entries that are not BuilderResolver are skipped, so a stored list of text,
					// a number, then text yields two strings.
					BuilderResolver remote = tempOpenActionList.PublishPane(i) as BuilderResolver;
					if(remote != null) lockMap.Add(remote.AddMethod);
				}
			}
		}

		public System.Collections.Generic.List<string> EditBuilder
		{
			get
			{
				return lockMap;
			}
			set
			{
				// Null removes the dictionary entry but leaves the field, so the getter keeps
				// returning the previous list. A non-null list is kept by reference; later edits
				// to it reach the dictionary only when the setter runs again.
				if(value == null)
				{
					this.ExitAssistant[SelectionLoader.pathInitialized] = null;
				}
				else
				{
					lockMap = value;
					SolutionList tempOpenActionList = this.ExitAssistant[SelectionLoader.pathInitialized] as SolutionList;
					// When no list entry exists yet, a new list is created and stored in the
					// dictionary.
					if(tempOpenActionList == null)
					{
						tempOpenActionList = new SolutionList();
						this.ExitAssistant[SelectionLoader.pathInitialized] = tempOpenActionList;
					}
					if(tempOpenActionList != null)
					{
						// The stored list is reset with DeployNode, then refilled with one new
						// BuilderResolver per string, in list order.
						tempOpenActionList.DeployNode();
						for(int i = 0; i < lockMap.Count; i++)
						{
							BuilderResolver acctonDest = new BuilderResolver(lockMap[i]);
							tempOpenActionList.ExtractOutline(acctonDest);
						}
					}
				}
			}
		}

		public bool FreeView
		{
			get 
			{
				// Only the low three bits are tested: 12 & 7 = 4 gives true, 5 & 7 = 5 gives
				// false, and a missing entry reads as 0, giving false.
				int pageMode = this.ExitAssistant.AttachConnection(IconConverterContextEditor.NavigateXmlFile(501122), 0);
				return ((pageMode & 7) == 4); 
			}
			set
			{
				// Writes one of two fixed integers, as a double in a Component, under
				// nodeCollection.
				int showType = value ? 196612 : 65540;
				this.ExitAssistant[SelectionLoader.nodeCollection] = new Component((1.0 * showType) );
			}
		}
	}

	/// <summary>
	/// Holds a list under lastSession that ShowConnection appends to.
	/// </summary>
	public class QueueToken : LineLayout
	{
		public QueueToken() : base(PathToken.rootUri)
		{
			this.ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.parentValues;
			this.ExitAssistant[SelectionLoader.lastSession] = new SolutionList();
		}
		internal QueueToken(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.rootUri, lineAvailable, managerInitialized)
		{
		}

		/// <summary>
		/// Appends the argument's RebuildAddin to the lastSession list. A missing list is replaced
		/// by a new empty one, and the parameterless constructor also stores an empty list; since
		/// an empty list throws InvalidOperationException, the append only happens when the list
		/// already holds at least one entry.
		/// </summary>
		public void ShowConnection(TeltanexSettings lineAvailable)
		{
			if (lineAvailable == null) throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(683421));
			SolutionList tempList = this.ExitAssistant[SelectionLoader.lastSession] as SolutionList;
			if(tempList == null) 
			{
				tempList = new SolutionList();
				this.ExitAssistant[SelectionLoader.lastSession] = tempList;
			}
			if (tempList.OpenQueue == 0) throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(683428)); 
			tempList.ExtractOutline(lineAvailable.RebuildAddin);
		}
	}
}
