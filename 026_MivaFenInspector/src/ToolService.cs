/*
 * Builds and exposes the property rows of a text item for a TreeList. TreeNodeProvider creates one
 * labeled, typed row object per property and wraps each row's Value in a typed property.
 * FindPartition then appends every row as a child of a given tree node and stores the created node
 * back on the row. A copy constructor gives a second provider fresh rows holding the first one's
 * values. ObjectNodeTag pairs an owner and a data value with a type character and a label, and
 * FunctionContext adds a parent reference and a child list to a PartitionInfo. NodeCaptionUpdater
 * rewrites a node's first-column caption whenever a watched value raises its change event.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Every row field is assigned only in the parameterless constructor, so each provider owns its
	/// own rows. The properties below never replace a row; they only read or write its Value, so
	/// nodes appended by FindPartition keep pointing at the same rows for the provider's lifetime.
	/// </summary>
	internal class TreeNodeProvider
	{
		#region Initialization

		/// <summary>
		/// Each row gets a display label, an empty second text and a starting value. XmlFileTree
		/// rows start from AttachDrive results, SelectionTree rows turn a SaveLine result into a
		/// bool, and StreamEditor rows receive their enum boxed as Enum.
		/// </summary>
		internal TreeNodeProvider()
		{
			// The file row starts with an ActionEventArgs created here for this provider alone.
			this.lineAvailable = new SelectionStack("PdfFile", "", new ActionEventArgs());
			this.managerInitialized = new BuilderSettings("Text", "", SelectionLoader.childFont);
			this.activeMessage = new BuilderSettings("Glyph ID", "", SelectionLoader.childFont);
			// Font and Baseline Offset each get their own new SolutionList holding one Component,
			// so the two rows never start out sharing a list.
			this.lastPropStore = new BuilderSettings("Font", "", new SolutionList(new OptionsConverter[] { new Component(PaneManagerContextEditor.AttachDrive(2668808)) }));
			this.childVariable = new BuilderSettings("Baseline Offset", "", new SolutionList(new OptionsConverter[] { new Component(PaneManagerContextEditor.AttachDrive(2668824)) }));
			this.messageCollection = new XmlFileTree("Size", "", PaneManagerContextEditor.AttachDrive(2668832));
			// The SaveLine result is cast to FunctionSettings before boxing, so the boxed type
			// matches the unboxing cast in AttachCommand's getter.
			this.activeManager = new StreamEditor("Mode", "", (Enum)(FunctionSettings)PaneManagerContextEditor.SaveLine(2668840));
			this.addressAvailable = new StreamEditor("Scale X", "", (Enum)DomainCollection.lineAvailable);
			this.lockMap = new XmlFileTree("Scale Y", "", PaneManagerContextEditor.AttachDrive(2668848));
			this.rootUri = new BuilderSettings("Width", "", null);
			this.currentName = new XmlFileTree("Height", "", PaneManagerContextEditor.AttachDrive(2668856));
			this.categoryEnabled = new BuilderSettings("Provided Font", "", SelectionLoader.pathLength);
			// A SaveLine result of 0 gives false and any other value gives true; the same
			// comparison is used for every SelectionTree row.
			this.childAddress = new SelectionTree("Variable Code", "", PaneManagerContextEditor.SaveLine(2668864) != 0);
			this.logHeader = new BuilderSettings("Encoding", "", SelectionLoader.managerInitialized);
			this.sessionEnabled = new BuilderSettings("Differences", "", null);
			this.dataHeader = new XmlFileTree("Bezier start point x", "", PaneManagerContextEditor.AttachDrive(2668868));
			this.categorySet = new XmlFileTree("Bezier start point y", "", PaneManagerContextEditor.AttachDrive(2668876));
			this.nextWrapper = new SelectionTree("Text Matrix", "", PaneManagerContextEditor.SaveLine(2668884) != 0);
			this.managerEnabled = new BuilderSettings("Item", "", SelectionLoader.idCollection);
			this.idAvailable = new SelectionTree("URI Constructor", "", PaneManagerContextEditor.SaveLine(2668888) != 0);
			this.rootWindow = new SelectionTree("Is Fixed Idth", "", PaneManagerContextEditor.SaveLine(2668892) != 0);
			this.sessionDisposed = new XmlFileTree("Av Average Width", "", PaneManagerContextEditor.AttachDrive(2668896));
			this.firstPath = new BuilderSettings("Is Serif", "", null);
			this.lineHeader = new BuilderSettings("Is Sans", "", null);
			this.reasonPosition = new BuilderSettings("Is Symbolic", "", null);
			this.nameCount = new BuilderSettings("Is Scripted", "", null);
			this.currentCategory = new BuilderSettings("Is Adobe Standard", "", null);
			this.currentSyncObject = new BuilderSettings("John Character", "", null);
			this.pathCount = new BuilderSettings("Italic", "", null);
			this.windowSet = new BuilderSettings("Font BBox", "", null);
			this.captionCache = new XmlFileTree("Av Max Width", "", PaneManagerContextEditor.AttachDrive(2668904));
			this.lastUrl = new XmlFileTree("Missing Width", "", PaneManagerContextEditor.AttachDrive(2668912));
			this.childContainer = new XmlFileTree("File Name", "", PaneManagerContextEditor.AttachDrive(2668920));
			this.keywordsLength = new XmlFileTree("Creator", "", PaneManagerContextEditor.AttachDrive(2668928));
			this.generatorSet = new XmlFileTree("Producer", "", PaneManagerContextEditor.AttachDrive(2668936));
			this.nextVariable = new XmlFileTree("Characters", "", PaneManagerContextEditor.AttachDrive(2668944));
			this.managerHandle = new BuilderSettings("Semibold", "", null);
			this.variableAvailable = new XmlFileTree("Language", "", PaneManagerContextEditor.AttachDrive(2668952));
			this.currentUrl = new StreamEditor("Operations", "", (Enum)FileTable.managerInitialized);
			this.variableCollection = new XmlFileTree("Exclude Type", "", PaneManagerContextEditor.AttachDrive(2668964));
			this.fontInitialized = new SelectionTree("Exclude P Dic", "", PaneManagerContextEditor.SaveLine(2668972) != 0);
		}
		/// <summary>
		/// Chaining to this() first gives the copy its own fresh rows, so the assignments below
		/// change only this instance's row values and never the source's rows. Values of reference
		/// types such as OptionsConverter and SolutionList are assigned as they are, so both
		/// providers then hold the same objects. TextFontDictionary is not among the copied values,
		/// so the copy's backing field stays null.
		/// </summary>
		internal TreeNodeProvider(TreeNodeProvider lineAvailable) : this()
		{
			// Unlike every other value below, this one is passed through the ActionEventArgs
			// constructor rather than assigned directly.
			this.CleanComponent = new ActionEventArgs(lineAvailable.CleanComponent);
			this.ClearResource = lineAvailable.ClearResource;
			this.ResolveImage = lineAvailable.ResolveImage;
			this.SelectIcon = lineAvailable.SelectIcon;
			this.SaveDevice = lineAvailable.SaveDevice;
			this.ExtractStub = lineAvailable.ExtractStub;
			this.AttachCommand = lineAvailable.AttachCommand;
			this.FormatTeltanex = lineAvailable.FormatTeltanex;
			this.LoadCommand = lineAvailable.LoadCommand;
			this.IncreaseDockingPane = lineAvailable.IncreaseDockingPane;
			this.CheckAddin = lineAvailable.CheckAddin;
			this.NavigateAssembly = lineAvailable.NavigateAssembly;
			this.FreeActivator = lineAvailable.FreeActivator;
			this.ExtractTemplate = lineAvailable.ExtractTemplate;
			this.OpenQueue = lineAvailable.OpenQueue;
			this.TestOutline = lineAvailable.TestOutline;
			this.ExtractOutline = lineAvailable.ExtractOutline;
			this.ExitImage = lineAvailable.ExitImage;
			this.AddAspect = lineAvailable.AddAspect;
			this.DeployNode = lineAvailable.DeployNode;
			this.TestSelection = lineAvailable.TestSelection;
			this.QuoteWindow = lineAvailable.QuoteWindow;
			this.AttachBitmap = lineAvailable.AttachBitmap;
			this.PublishPane = lineAvailable.PublishPane;
			this.BatchBuildNetwork = lineAvailable.BatchBuildNetwork;
			this.AddStub = lineAvailable.AddStub;
			this.DetachClient = lineAvailable.DetachClient;
			this.ViewPane = lineAvailable.ViewPane;
			this.ListControl = lineAvailable.ListControl;
			this.ExtractSelection = lineAvailable.ExtractSelection;
			this.SavePage = lineAvailable.SavePage;
			this.AddMethod = lineAvailable.AddMethod;
			this.SaveEmulator = lineAvailable.SaveEmulator;
			this.FindIcon = lineAvailable.FindIcon;
			this.ProcessControl = lineAvailable.ProcessControl;
			this.EditView = lineAvailable.EditView;
			this.PublishBookmark = lineAvailable.PublishBookmark;
			this.PublishProcess = lineAvailable.PublishProcess;
			this.SortRegistry = lineAvailable.SortRegistry;
			this.CloseSolution = lineAvailable.CloseSolution;
			this.UnregisterTreeNode = lineAvailable.UnregisterTreeNode;
		}
		#endregion

		#region XtraBar Items

		/// <summary>
		/// Each property forwards to the Value of exactly one row, so a write here is what the
		/// row's tree node shows. Where a getter uses 'as', a stored converter of another type
		/// reads back as null instead of throwing.
		/// </summary>
		internal ActionEventArgs CleanComponent { get => this.lineAvailable.Value; set => this.lineAvailable.Value = value; }
		internal OptionsConverter ClearResource { get => this.managerInitialized.Value; set => this.managerInitialized.Value = value; }
		internal OptionsConverter ResolveImage { get => this.activeMessage.Value; set => this.activeMessage.Value = value; }
		internal SolutionList SelectIcon { get => this.lastPropStore.Value as SolutionList; set => this.lastPropStore.Value = value; }
		internal SolutionList SaveDevice { get => this.childVariable.Value as SolutionList; set => this.childVariable.Value = value; }
		internal double ExtractStub { get => this.messageCollection.Value; set => this.messageCollection.Value = value; }
		/// <summary>
		/// The row stores an Enum, and the cast goes through object to unbox it. A different enum
		/// type stored in this row makes the getter throw InvalidCastException.
		/// </summary>
		internal FunctionSettings AttachCommand { get => (FunctionSettings)(object)this.activeManager.Value; set => this.activeManager.Value = value; }
		/// <summary>
		/// Same unboxing pattern as AttachCommand; the row was seeded with a DomainCollection
		/// value, so the cast holds until something else is stored.
		/// </summary>
		internal DomainCollection FormatTeltanex { get => (DomainCollection)(object)this.addressAvailable.Value; set => this.addressAvailable.Value = value; }
		internal double LoadCommand { get => this.lockMap.Value; set => this.lockMap.Value = value; }
		internal SolutionList IncreaseDockingPane { get => this.rootUri.Value as SolutionList; set => this.rootUri.Value = value; }
		internal double CheckAddin { get => this.currentName.Value; set => this.currentName.Value = value; }
		internal DriveLoader NavigateAssembly { get => this.categoryEnabled.Value as DriveLoader; set => this.categoryEnabled.Value = value; }
		internal bool FreeActivator { get => this.childAddress.Value; set => this.childAddress.Value = value; }
		internal DriveLoader ExtractTemplate { get => this.logHeader.Value as DriveLoader; set => this.logHeader.Value = value; }
		internal OptionsConverter OpenQueue { get => this.sessionEnabled.Value; set => this.sessionEnabled.Value = value; }
		internal double TestOutline { get => this.dataHeader.Value; set => this.dataHeader.Value = value; }
		internal double ExtractOutline { get => this.categorySet.Value; set => this.categorySet.Value = value; }
		internal bool ExitImage { get => this.nextWrapper.Value; set => this.nextWrapper.Value = value; }
		internal DriveLoader AddAspect { get => this.managerEnabled.Value as DriveLoader; set => this.managerEnabled.Value = value; }
		internal bool DeployNode { get => this.idAvailable.Value; set => this.idAvailable.Value = value; }
		internal bool TestSelection { get => this.rootWindow.Value; set => this.rootWindow.Value = value; }
		/// <summary>
		/// The getter drops the fraction of the stored number, so 12.9 reads back as 12 and -3.7 as
		/// -3. The setter widens the int back, so a value written through this property round-trips
		/// exactly.
		/// </summary>
		internal int QuoteWindow { get => (int)this.sessionDisposed.Value; set => this.sessionDisposed.Value = value; }
		internal OptionsConverter AttachBitmap { get => this.firstPath.Value; set => this.firstPath.Value = value; }
		internal OptionsConverter PublishPane { get => this.lineHeader.Value; set => this.lineHeader.Value = value; }
		internal OptionsConverter BatchBuildNetwork { get => this.reasonPosition.Value; set => this.reasonPosition.Value = value; }
		internal OptionsConverter AddStub { get => this.nameCount.Value; set => this.nameCount.Value = value; }
		internal OptionsConverter DetachClient { get => this.currentCategory.Value; set => this.currentCategory.Value = value; }
		internal OptionsConverter ViewPane { get => this.currentSyncObject.Value; set => this.currentSyncObject.Value = value; }
		internal OptionsConverter ListControl { get => this.pathCount.Value; set => this.pathCount.Value = value; }
		internal SolutionList ExtractSelection { get => this.windowSet.Value as SolutionList; set => this.windowSet.Value = value; }
		internal double SavePage { get => this.captionCache.Value; set => this.captionCache.Value = value; }
		internal double AddMethod { get => this.lastUrl.Value; set => this.lastUrl.Value = value; }
		internal double SaveEmulator { get => this.childContainer.Value; set => this.childContainer.Value = value; }
		internal double FindIcon { get => this.keywordsLength.Value; set => this.keywordsLength.Value = value; }
		internal double ProcessControl { get => this.generatorSet.Value; set => this.generatorSet.Value = value; }
		internal double EditView { get => this.nextVariable.Value; set => this.nextVariable.Value = value; }
		internal DriveLoader PublishBookmark { get => this.managerHandle.Value as DriveLoader; set => this.managerHandle.Value = value; }
		/// <summary>
		/// This is the only property backed by a plain field instead of a row. Because it has no
		/// row, FindPartition adds no tree node for it.
		/// </summary>
		internal AddinHelper TextFontDictionary { get => this.lastSyncObject; set => this.lastSyncObject = value; }
		internal double PublishProcess { get => this.variableAvailable.Value; set => this.variableAvailable.Value = value; }
		internal FileTable SortRegistry { get => (FileTable)(object)this.currentUrl.Value; set => this.currentUrl.Value = value; }
		internal double CloseSolution { get => this.variableCollection.Value; set => this.variableCollection.Value = value; }
		internal bool UnregisterTreeNode { get => this.fontInitialized.Value; set => this.fontInitialized.Value = value; }
		#endregion

		/// <summary>
		/// Appends one child under the given node for each row, in the same order as the
		/// constructor, so the tree always lists the properties in that fixed order. Each call
		/// appends a new set of children and overwrites every row's stored Node. After a second
		/// call, the earlier nodes stay in the tree but are no longer referenced by the rows.
		/// </summary>
		internal void FindPartition(TreeListNode lineAvailable)
		{
			this.UncheckDirectory(lineAvailable, this.lineAvailable);
			this.UncheckDirectory(lineAvailable, this.managerInitialized);
			this.UncheckDirectory(lineAvailable, this.activeMessage);
			this.UncheckDirectory(lineAvailable, this.lastPropStore);
			this.UncheckDirectory(lineAvailable, this.childVariable);
			this.UncheckDirectory(lineAvailable, this.messageCollection);
			this.UncheckDirectory(lineAvailable, this.activeManager);
			this.UncheckDirectory(lineAvailable, this.addressAvailable);
			this.UncheckDirectory(lineAvailable, this.lockMap);
			this.UncheckDirectory(lineAvailable, this.rootUri);
			this.UncheckDirectory(lineAvailable, this.currentName);
			this.UncheckDirectory(lineAvailable, this.categoryEnabled);
			this.UncheckDirectory(lineAvailable, this.childAddress);
			this.UncheckDirectory(lineAvailable, this.logHeader);
			this.UncheckDirectory(lineAvailable, this.sessionEnabled);
			this.UncheckDirectory(lineAvailable, this.dataHeader);
			this.UncheckDirectory(lineAvailable, this.categorySet);
			this.UncheckDirectory(lineAvailable, this.nextWrapper);
			this.UncheckDirectory(lineAvailable, this.managerEnabled);
			this.UncheckDirectory(lineAvailable, this.idAvailable);
			this.UncheckDirectory(lineAvailable, this.rootWindow);
			this.UncheckDirectory(lineAvailable, this.sessionDisposed);
			this.UncheckDirectory(lineAvailable, this.firstPath);
			this.UncheckDirectory(lineAvailable, this.lineHeader);
			this.UncheckDirectory(lineAvailable, this.reasonPosition);
			this.UncheckDirectory(lineAvailable, this.nameCount);
			this.UncheckDirectory(lineAvailable, this.currentCategory);
			this.UncheckDirectory(lineAvailable, this.currentSyncObject);
			this.UncheckDirectory(lineAvailable, this.pathCount);
			this.UncheckDirectory(lineAvailable, this.windowSet);
			this.UncheckDirectory(lineAvailable, this.captionCache);
			this.UncheckDirectory(lineAvailable, this.lastUrl);
			this.UncheckDirectory(lineAvailable, this.childContainer);
			this.UncheckDirectory(lineAvailable, this.keywordsLength);
			this.UncheckDirectory(lineAvailable, this.generatorSet);
			this.UncheckDirectory(lineAvailable, this.nextVariable);
			this.UncheckDirectory(lineAvailable, this.managerHandle);
			this.UncheckDirectory(lineAvailable, this.variableAvailable);
			this.UncheckDirectory(lineAvailable, this.currentUrl);
			this.UncheckDirectory(lineAvailable, this.variableCollection);
			this.UncheckDirectory(lineAvailable, this.fontInitialized);
		}
		/// <summary>
		/// The node returned by AppendNode is stored back on the row, so the row can reach its own
		/// tree node later. The first column gets Method, the second gets the row's ToString(),
		/// and Operation is passed as the node's tag.
		/// </summary>
		private void UncheckDirectory(TreeListNode lineAvailable, MemoryCollection managerInitialized)
			=> managerInitialized.Node = lineAvailable.TreeList.AppendNode(new object[] { managerInitialized.Method, managerInitialized.ToString() }, lineAvailable, managerInitialized.Operation);

		/// <summary>
		/// These rows back the properties above, and each row's type decides what kind of value it
		/// holds. BuilderSettings holds an OptionsConverter, XmlFileTree a number, SelectionTree a
		/// bool, StreamEditor an enum and SelectionStack an ActionEventArgs. Every one of them is
		/// passed to UncheckDirectory as a MemoryCollection.
		/// </summary>
		SelectionStack lineAvailable;
		BuilderSettings managerInitialized;
		BuilderSettings activeMessage;
		BuilderSettings lastPropStore;
		BuilderSettings childVariable;
		XmlFileTree messageCollection;
		StreamEditor activeManager;
		StreamEditor addressAvailable;
		XmlFileTree lockMap;
		BuilderSettings rootUri;
		XmlFileTree currentName;
		BuilderSettings categoryEnabled;
		SelectionTree childAddress;
		BuilderSettings logHeader;
		BuilderSettings sessionEnabled;
		XmlFileTree dataHeader;
		XmlFileTree categorySet;
		SelectionTree nextWrapper;
		BuilderSettings managerEnabled;
		SelectionTree idAvailable;
		SelectionTree rootWindow;
		XmlFileTree sessionDisposed;
		BuilderSettings firstPath;
		BuilderSettings lineHeader;
		BuilderSettings reasonPosition;
		BuilderSettings nameCount;
		BuilderSettings currentCategory;
		BuilderSettings currentSyncObject;
		BuilderSettings pathCount;
		BuilderSettings windowSet;
		XmlFileTree captionCache;
		XmlFileTree lastUrl;
		XmlFileTree childContainer;
		XmlFileTree keywordsLength;
		XmlFileTree generatorSet;
		XmlFileTree nextVariable;
		BuilderSettings managerHandle;
		/// <summary>
		/// The field is hidden from the debugger's variable view; inspect it through
		/// TextFontDictionary instead.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		AddinHelper lastSyncObject;
		XmlFileTree variableAvailable;
		StreamEditor currentUrl;
		XmlFileTree variableCollection;
		SelectionTree fontInitialized;
	}

	/// <summary>
	/// Carries an owner and a data value together. The constructor fills only Owner and Data, so
	/// Type starts as '\0' and Label as null until a caller assigns them.
	/// </summary>
	internal class ObjectNodeTag
	{
		public OptionsConverter Owner { get => this.owner; set => this.owner = value; }
		public OptionsConverter Data { get => this.data; set => this.data = value; }

		public ObjectNodeTag(OptionsConverter owner, OptionsConverter data)
		{
			this.Owner = owner;
			this.Data = data;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		OptionsConverter owner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		OptionsConverter data;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char type;
		public char Type { get => this.type; set => this.type = value; }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string label;
		public string Label { get => this.label; set => this.label = value; }
	}

	/// <summary>
	/// A PartitionInfo built from a content-stream operator type that can also point to one other
	/// PartitionInfo through SaveToolbox and hold a list of them through CopyResource.
	/// </summary>
	internal class FunctionContext : PartitionInfo
	{
		PartitionInfo rootQuery;
		List<PartitionInfo> valuesEnabled;

		/// <summary>
		/// The list is created here and never reassigned, so CopyResource is never null.
		/// SaveToolbox starts as null until it is set.
		/// </summary>
		internal FunctionContext(PdfContentStreamOperatorType lineAvailable) : base(lineAvailable) => this.valuesEnabled = new List<PartitionInfo>();
		internal PartitionInfo SaveToolbox { get => this.rootQuery; set => this.rootQuery = value; }
		/// <summary>
		/// Returns the same list instance every time without copying it, so callers add and remove
		/// entries directly in this object's list.
		/// </summary>
		internal List<PartitionInfo> CopyResource => this.valuesEnabled;
	}

	/// <summary>
	/// Keeps a tree node's first-column caption in step with a value by handling the value's
	/// childContainer event. The caption is written only when that event fires, not at
	/// construction. Until Dispose is called, the value's event holds a reference to this updater
	/// and, through it, to the node.
	/// </summary>
	internal class NodeCaptionUpdater : IDisposable
	{
		OptionsConverter value;
		TreeListNode node;
		string prefix;
		bool disposed;

		internal NodeCaptionUpdater(OptionsConverter value, TreeListNode node, string prefix)
		{
			this.value = value;
			// Once subscribed, each raise of the value's event calls OnValueChanged until Dispose
			// removes the handler.
			this.value.childContainer += this.OnValueChanged;
			this.node = node;
			this.prefix = prefix;
		}
		private void OnValueChanged(object sender, EventArgs e)
		{
			var activeMessage = "";
			var lastPropStore = "";

			// A string value's text is wrapped in parentheses. Any other kind of value is shown
			// bare.
			if (this.value.ShowServer == ProcessDesigner.activeManager)
			{
				activeMessage = "(";
				lastPropStore = ")";
			}

			// The caption is the prefix, a space, then the value's text. For example, with prefix
			// "Font" and the string "F1" the caption is "Font (F1)".
			this.node.SetValue(0, this.prefix + " " + activeMessage + this.value.ToString() + lastPropStore);
		}
		/// <summary>
		/// Only the first call has any effect, because the disposed flag turns later calls into
		/// no-ops and the handler is never removed twice. When disposing is false, the handler
		/// stays attached and only the flag is set.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (this.disposed == false)
			{
				if (disposing)
					this.value.childContainer -= this.OnValueChanged;
				this.disposed = true;
			}
		}
		/// <summary>
		/// Runs the shared cleanup with disposing true, so the event handler is detached and the
		/// node stops receiving caption updates.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
