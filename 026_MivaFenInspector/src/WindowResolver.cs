/*
 * Serializes the resource of the current TextFileStack into DirectoryContext streams, and
 * subclasses hook into the pass. ReplaceTextFile pushes a stream, hands the joined SaveMenu data
 * to a DiskAttribute, then pops the stream and stores it back into the resource.
 * ReduceDialog(stub) writes kept items to the top stream, and for some item kinds it runs a nested
 * ReplaceTextFile with activeManager temporarily swapped.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Inspector {
	public class WindowResolver {

		#region Protected members
		protected TextFileStack activeManager;
		protected byte[] addressAvailable= new byte[PaneManagerContextEditor.SaveLine(22889)];
		protected bool lockMap = PaneManagerContextEditor.SaveLine(22893) != (0);
		protected List<PartitionInfo> rootUri;
		/// <summary>
		/// Holds one stream per active ReplaceTextFile; nested passes push and pop their own, so
		/// the Peek in ReduceDialog reaches the innermost one.
		/// </summary>
		protected Stack<DirectoryContext> currentName = new Stack<DirectoryContext>();
		#endregion

		#region Public properties
		public TextFileStack FreeView {
			get {
				return activeManager;
			}
			internal set {
				activeManager = value;
			}
		}

		public bool RemoveGroup {
			get {
				return this.lockMap;
			}
			set {
				this.lockMap = value;
			}
		}
		#endregion

		#region Internal call methods

		/// <summary>
		/// FreeView must be set first, as ActionCollection does, since activeManager is
		/// dereferenced at once.
		/// </summary>
		internal virtual void ReplaceTextFile() {
			this.currentName.Push(new DirectoryContext());
			this.rootUri = new List<PartitionInfo>();
			this.HidePartition();
			SolutionList CSSRules = this.activeManager.ClearResource[SelectionLoader.pathPosition] as SolutionList;
			if (CSSRules == null) {
				CSSRules = new SolutionList();
				CSSRules.ExtractOutline(this.FreeView.ClearResource);
			}
			if (CSSRules != null) {
				DiskAttribute revConfHrefs = new DiskAttribute(this.activeManager, this, this.addressAvailable);
				revConfHrefs.SaveMenu = this.activeManager;
				DirectoryContext ruleHrefs;
				ruleHrefs = new DirectoryContext();
				// Each WindowType's SaveMenu is written with a trailing separator byte and other
				// entries are skipped; the buffer is rewound before DiskAttribute reads it.
				for (int rICounter =
				PaneManagerContextEditor.SaveLine(22821); rICounter < CSSRules.OpenQueue; rICounter += PaneManagerContextEditor.SaveLine(22829)) {
					WindowType element;
					element = CSSRules[rICounter] as WindowType;
					if (element != null) {
						ruleHrefs.QuoteComponent(element.SaveMenu);
						ruleHrefs.WriteByte((byte)PaneManagerContextEditor.SaveLine(22825));
					}
				}
				ruleHrefs.Position = PaneManagerContextEditor.SaveLine(22833);
				revConfHrefs.AllocateBookmark(ruleHrefs,PaneManagerContextEditor.SaveLine(22837)!=(0), PaneManagerContextEditor.SaveLine(22841)!=(0));
				revConfHrefs.UncheckDirectory();
			}
			DirectoryContext stream =
			this.currentName.Pop();
			DriveLoader stubType = null;
			// Streams above a length limit go through StubService.DisposeMethod and are tagged
			// activeOutput under queryHandle, the same pairing BitmapTree.ExitToolbar uses;
			// shorter streams keep a null tag.
			if (stream.Length > PaneManagerContextEditor.SaveLine(22845)) {
				stream = StubService.DisposeMethod(stream);
				stubType = SelectionLoader.activeOutput;
			}
			PaneInvoker panel =
			this.activeManager as PaneInvoker;
			// A PaneInvoker gets a fresh WindowType under pathPosition, replacing any SolutionList
			// there, before ViewPane is called; other resources take the stream directly.
			if (panel != null) {
				WindowType configNode = new WindowType();
				configNode[SelectionLoader.queryHandle] = stubType;
				configNode.RemoveImage = stream;
				this.activeManager.ClearResource[SelectionLoader.pathPosition]=
				configNode;
				panel.ViewPane(PaneManagerContextEditor.SaveLine(22849));
			} else {
				(this.activeManager.ClearResource as WindowType).RemoveImage = stream;
				this.activeManager.ClearResource[SelectionLoader.queryHandle] =
				stubType;
			}
			this.JoinEmulator();
		}

		internal virtual void ReduceDialog(PartitionInfo stub) {
			stub.SelectMenu = this.activeManager;
			this.ReduceDialog(stub, this.rootUri);
			
			DirectoryContext revConfHrefs =
			this.currentName.Peek();
			for(int i =
			PaneManagerContextEditor.SaveLine(22853); i < this.rootUri.Count; i +=
			PaneManagerContextEditor.SaveLine(22861)) {
				this.rootUri[i].
				ProcessControl(revConfHrefs);
				revConfHrefs.
				WriteByte((byte)PaneManagerContextEditor.SaveLine(22857));
			}

			StreamProvider valueRef =
			stub as StreamProvider;
			// For a non-StreamProvider the test is a fixed flag; otherwise recursion needs rootUri
			// to hold more than a set count. activeManager is swapped for the nested pass and
			// restored after it.
			if (valueRef == null ? PaneManagerContextEditor.SaveLine(22869) != (0) : this.rootUri.Count > PaneManagerContextEditor.SaveLine(22865)) {
				this.rootUri.Clear();
				TextFileStack context =
				this.activeManager;
				this.activeManager = valueRef.GenerateBuilder;
				this.
				ReplaceTextFile();
				this.activeManager = context;
			}
			PackageScope definitionRef =
			stub as PackageScope;
			// The && operator binds tighter than ?:, so when definitionRef is non-null and its
			// rootUri index differs from the constant, the test is AllocateBookmark != null;
			// otherwise it is a fixed flag.
			if (definitionRef != null && this.rootUri.IndexOf(definitionRef) != PaneManagerContextEditor.SaveLine(22873) ? definitionRef.AllocateBookmark != null : PaneManagerContextEditor.SaveLine(22877) != (0)) {
				AddinHelper defNode =
				this.activeManager.AddAspect(definitionRef.AllocateBookmark);
				DeviceType refTheme=
				MenuItemTree.ReplaceComponent(defNode)as DeviceType;
				if (refTheme != null) {
					this.rootUri.Clear();
					TextFileStack context =
					this.activeManager;
					this.activeManager =
					refTheme.EditConfig;
					this.
					ReplaceTextFile();
					this.activeManager=
					context;
				}
			}
			ClientProvider attrib=
			stub as ClientProvider;
			if (attrib!=
			null &&
			this.rootUri.IndexOf(attrib)!=
			PaneManagerContextEditor.SaveLine(22881)
			?
			attrib.AllocateBookmark != null
			:
			PaneManagerContextEditor.SaveLine(22885)!=(0)) {
				AddinHelper attNode =
				this.activeManager.
				AddAspect(attrib
				.AllocateBookmark);
				MenuItemTree tp =
				MenuItemTree.ReplaceComponent(attNode);
				DeviceType model =
				tp as DeviceType;
				// A DeviceType recurses like the PackageScope case, while a PathQueue goes to the
				// CopyLine hook instead.
				if (model != null) {
					this.rootUri.Clear();
					TextFileStack ct =
					this.activeManager;
					this.activeManager =
					model.
					EditConfig;
					this.
					ReplaceTextFile();
					this.activeManager =
					ct;
				} else {
					PathQueue model2 =
					tp as PathQueue;
					if (model2 != null)
					{
						this.
						CopyLine(model2
						.AttachDrive);
					}
				}
			}
			// The nested ReplaceTextFile gives rootUri a new list, so this clears whichever list
			// is current.
			this.rootUri.Clear();
		}

		#endregion

		#region Protected virtual methods

		/// <summary>
		/// By default every item is kept; ConfigInfo overrides this to filter, replace or drop
		/// items.
		/// </summary>
		protected virtual void ReduceDialog(PartitionInfo panerNode, List<PartitionInfo> ledgeIndex) {
			ledgeIndex.Add(panerNode);
		}

		protected virtual void CopyLine(AspectCollection nodeSet) {
		}

		protected virtual void HidePartition() {
		}

		protected virtual void JoinEmulator() {
		}

		#endregion

	}
}
