using MivaFen.Graphics.Text;

namespace MivaFen.Inspector {
	/// <summary>
	///  Represents a window host that wraps a <see cref="NodeProvider"/> node and its panes.
	/// </summary>
	public class FunctionSite
	{
		protected NodeProvider lineAvailable;
		bool selected;
		DirectoryOptions panes;
		public FunctionSite(NodeProvider node) {
			this.lineAvailable = node;
			// The pane wrappers are built from the node's current children when the host is
			// constructed.
			this.panes = new DirectoryOptions(this);
		}
		/// <summary>
		/// Gets a <see cref="NodeProvider"/> object that represents the window element in a frame.
		/// </summary>
		public NodeProvider RemoveProcess {
			get { 
				return lineAvailable;
			}
			internal set {
				// Replacing the node rebuilds all pane wrappers. Wrappers taken from ExitAssistant
				// before that are no longer in this host's collection.
				if (this.lineAvailable != value) {
					this.lineAvailable = value;
					this.panes = new DirectoryOptions(this);
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates whether the window is selected.
		/// </summary>
		internal bool DisposeMethod
		{
			get
			{
				return selected;
			}
			set
			{
				selected = value;
			}
		}

		/// <summary>
		/// Gets the window panes of this host.
		/// </summary>
		public DirectoryOptions ExitAssistant
		{
			get
			{
				return panes;
			}
		}

		/// <summary>
		/// Gets the <see cref="ResourceType"/> of the node.
		/// </summary>
		public ResourceType EditSymbol
		{
			get { return lineAvailable.ChangeDomain; }

		}

		/// <summary>
		/// Gets or sets the <see cref="PdfTextDirection"/> of the node.
		/// </summary>
		public PdfTextDirection AttachNetwork
		{
			get 
			{ 
				return lineAvailable.CleanComponent;
			}
			set
			{
				lineAvailable.CleanComponent = value;
			}
		}

		/// <summary>
		/// Gets or sets the key of the node.
		/// </summary>
		public string ReduceDialog {
			get {
				return lineAvailable.ClearResource;
			}
			set { 
				lineAvailable.ClearResource = value;
			}
		}	
		/// <summary>
		/// Gets or sets the content of the node and notifies the panes of the change.
		/// </summary>
		public object JoinEmulator {
			get { 
				return lineAvailable.ResolveImage;
			}
			set {
				lineAvailable.ResolveImage = value;
				// Every pane of this host is notified after the content changes.
				DisposeGroup(DockingPaneTree.rootUri, null);	
			}
		}

		/// <summary>
		/// Gets or sets an object associated with the node.
		/// </summary>
		public object CopyLine {
			get { 
				return lineAvailable.SelectIcon;
			}
			set {
				lineAvailable.SelectIcon = value;
			}
		}
		/// <summary>
		/// Gets or sets a custom window caption.
		/// </summary>
		public string ReplaceTextFile {
			get { 
				return lineAvailable.OrderComponent;
			}
			set {
				lineAvailable.OrderComponent = value;
			}
		}

		/// <summary>
		/// Gets or sets the formatted window caption.
		/// </summary>
		/// <seealso cref="ReplaceTextFile"/>
		public string HidePartition {
			get { 
				return lineAvailable.SaveDevice;
			}
			set {
				lineAvailable.SaveDevice = value;
			}
		}
		/// <summary>
		/// Gets or sets the first flag of the node.
		/// </summary>
		public bool DetachStore {
			get { 
				return lineAvailable.ExtractStub;
			}
			set {
				lineAvailable.ExtractStub = value;
			}
		}

		/// <summary>
		/// Gets or sets the second flag of the node.
		/// </summary>
		public bool PublishReference {
			get { 
				return lineAvailable.AttachCommand;
			}
			set {
				lineAvailable.AttachCommand = value;
			}
		}
		/// <summary>
		/// Gets or sets the third flag of the node.
		/// </summary>
		public bool ProcessMenu {
			get { 
				return lineAvailable.FormatTeltanex;
			}
			set {
				lineAvailable.FormatTeltanex = value;
			}
		}
		/// <summary>
		/// Gets or sets the first <see cref="ConnectionType"/> of the node.
		/// </summary>
		public ConnectionType SelectMenuItem {
			get { 
				return lineAvailable.LoadCommand;
			}
			set {
				lineAvailable.LoadCommand = value;
			}
		}

		/// <summary>
		/// Gets or sets the second <see cref="ConnectionType"/> of the node.
		/// </summary>
		public ConnectionType DisableAssistant {
			get { 
				return lineAvailable.IncreaseDockingPane;
			}
			set {
				lineAvailable.IncreaseDockingPane = value;
			}
		}
		/// <summary>
		/// Gets or sets the third <see cref="ConnectionType"/> of the node.
		/// </summary>
		public ConnectionType AddAssembly {
			get { 
				return lineAvailable.CheckAddin;
			}
			set {
				lineAvailable.CheckAddin = value;
			}
		}
		/// <summary>
		/// Gets or sets the fourth <see cref="ConnectionType"/> of the node.
		/// </summary>
		public ConnectionType CopyMethod {
			get { 
				return lineAvailable.NavigateAssembly;
			}
			set {
				lineAvailable.NavigateAssembly = value;
			}
		}

		internal void DisposeGroup(DockingPaneTree change, object argument) {
			// Goes through each pane and passes the change to it.
			for (int index = 0; index < panes.Count; index++) {
				panes[index].PublishPane(change, argument);
			}
		}

		internal static FunctionSite SaveAspect(NodeProvider node) {
			FunctionSite pageBase;
			// The wrapper type is picked from the node's kind. Unknown kinds get a plain
			// FunctionSite.
			switch (node.ChangeDomain) {
				case ResourceType.lineAvailable:
					pageBase = new ActivatorTree((object)node as MemoryInfo);
					break;
				case ResourceType.activeMessage:
					pageBase = new DialogSet((object)node as NetworkStream);
					break;
				case ResourceType.lastPropStore:
					pageBase = new ContextHelper((object)node as PluginTable);
					break;
				case ResourceType.childVariable:
					pageBase = new Teltanex((object)node as BookmarkResolver);
					break;
				case ResourceType.messageCollection:
					pageBase = new ToolboxLayout((object)node as PartitionOptions);
					break;
				case ResourceType.managerInitialized:
					pageBase = new AssistantQueue((object)node as Stub);
					break;
				case ResourceType.activeManager:
					pageBase = new DiskStream((object)node as ActivatorType);
					break;
				default:
					pageBase = new FunctionSite(node);
					break;
			}
			return pageBase;
		}
	}

	/// <summary>
	/// Represents a collection of window hosts in a container.
	/// </summary>
	public class PaneCollection : System.Collections.ObjectModel.Collection<FunctionSite> {
		TeltanexEventArgs owner;
		PackageStream nodes;
		internal PaneCollection(TeltanexEventArgs owner, PackageStream nodes, VectorEventArgs registry) {
			this.owner = owner;
			this.nodes = nodes;
			// base.InsertItem skips the overridden insert, because the nodes are already in the
			// owner's tree. Each pane is then registered.
			for (int index = 0; index < nodes.Count; index++) {
				FunctionSite host = FunctionSite.SaveAspect(nodes[index]);
				base.InsertItem(index, host);
				for (int elementIndex = 0; elementIndex < host.ExitAssistant.Count; elementIndex++) {
					registry.AttachDrive(host.ExitAssistant[elementIndex]);
				}
			}
		}

		/// <summary>
		/// Inserts a window host at the specified position in the collection.
		/// </summary>
		protected override void InsertItem(int index, FunctionSite item) {
			if (item == null) {
				throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15828));
			}
			base.InsertItem(index, item);

			// Capped so that inserting past the end of the node list appends there instead of
			// throwing.
			if (index > owner.RemoveProcess.UnregisterTreeNode.Count) {
				index = owner.RemoveProcess.UnregisterTreeNode.Count;
			}
			owner.RemoveProcess.UnregisterTreeNode.Insert(index, item.RemoveProcess);

			// Looks the node up again by its key. The panes are announced only if that lookup
			// returns this same node.
			NodeProvider hostNode = owner.RemoveProcess.UnregisterTreeNode[item.RemoveProcess.ClearResource];
			if ((object)hostNode == (object)item.RemoveProcess) {
				item.RemoveProcess = hostNode;
				for (int elementIndex = 0; elementIndex < item.ExitAssistant.Count; elementIndex++) {
					if (owner.DisposeMethod.AttachDrive(item.ExitAssistant[elementIndex])) {
						if (owner.ToggleDatabase != null) {
							System.Collections.Generic.Dictionary<ContextInvoker, int> dictionary = new System.Collections.Generic.Dictionary<ContextInvoker, int>();
							dictionary.Add((ContextInvoker)item.ExitAssistant[elementIndex], index);
							owner.ToggleDatabase.AddAssembly(new FunctionService(DockingPaneTree.activeManager, dictionary, owner, owner.ToggleDatabase.JoinEmulator.IndexOf(owner)), null);
						}
					}
				}
			}

			// Each pane is added to the owner's set only once. A host that is selected first puts
			// its panes into that state.
			for (int elementIndex = 0; elementIndex < item.ExitAssistant.Count; elementIndex++) {
				if (!owner.DisposeMethod.Contains((ContextInvoker)item.ExitAssistant[elementIndex])) {
					if (item.DisposeMethod) {
						item.ExitAssistant[elementIndex].OpenQueue.AttachReference(true);
					}
					owner.DisposeMethod.Add((ContextInvoker)item.ExitAssistant[elementIndex]);
				}
			}
		}

		/// <summary>
		/// Removes the element at the specified index of the <see cref="PaneCollection"/>.
		/// </summary>
		protected override void RemoveItem(int index) {
			FunctionSite host = this[index];
			// The node at the same index is removed, so host order and node order must stay
			// aligned.
			base.RemoveItem(index);
			owner.RemoveProcess.UnregisterTreeNode.RemoveAt(index);
			owner.DisposeMethod.ReplaceComponent(host.ExitAssistant);
		}

		/// <summary>
		/// Removes all elements from the <see cref="PaneCollection"/>.
		/// </summary>
		protected override void ClearItems() {
			System.Collections.Generic.List<VectorDictionary> list = new System.Collections.Generic.List<VectorDictionary>();
			// With no owner, nothing is cleared.
			if (owner != null) {
				for (int hostIndex = 0; hostIndex < this.Count; hostIndex++) {
					for (int elementIndex = 0; elementIndex < this[hostIndex].ExitAssistant.Count; elementIndex++) {
						// Only panes linked to this owner are passed on for removal from its set.
						if ((object)this.Items[hostIndex].ExitAssistant[elementIndex].TestOutline == (object)owner) {
							list.Add(this.Items[hostIndex].ExitAssistant[elementIndex]);
						}
					}
				}
				base.ClearItems();
				owner.RemoveProcess.UnregisterTreeNode.Clear();
				owner.DisposeMethod.ReplaceComponent(list);
			}
		}
	}
}
