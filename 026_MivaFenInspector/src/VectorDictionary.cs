namespace MivaFen.Inspector {
	/// <summary>
	/// Provides a base class for window panes host.
	/// </summary>
	public class VectorDictionary : ContextInvoker {
		FunctionSite site;		
		internal VectorDictionary(PaneConverter node) : base(node) {
			// Every pane sets this flag when it is constructed.
			lockMap = true;
		}
		
		/// <summary>
		/// Gets a <see cref="PaneConverter"/> object that represents the node of this pane.
		/// </summary>
		public PaneConverter CloneMenuItem {
			get { 
				return (object)childVariable as PaneConverter;
			}
		}

		/// <summary>
		/// Gets a <see cref="FunctionSite"/> object that represents the parent window.
		/// </summary>
		public FunctionSite DetachRegistry {
			get { 
				return this.site;
			}
			internal set  {
				this.site = value;
			}
		}
		/// <summary>
		/// Gets or sets the first <see cref="MenuType"/> of the pane and notifies the pane of the change.
		/// </summary>
		public MenuType ResolveNetwork {
			get { 
				return CloneMenuItem.HidePath;
			}
			set {
				CloneMenuItem.HidePath = value;
				PublishPane(DockingPaneTree.rootUri, (object)null);	
			}
		}

		/// <summary>
		/// Gets or sets the second <see cref="MenuType"/> of the pane and notifies the pane of the change.
		/// </summary>
		public MenuType ViewVector {
			get { 
				return CloneMenuItem.SaveMenu;
			}
			set {
				CloneMenuItem.SaveMenu = value;
				PublishPane(DockingPaneTree.rootUri, (object)null);	
			}
		}

		/// <summary>
		/// Gets or sets a numeric value of the pane and notifies the pane of the change.
		/// </summary>
		public double LoadReference {
			get { 
				return CloneMenuItem.AllocateBookmark;
			}
			set {
				CloneMenuItem.AllocateBookmark = value;
				PublishPane(DockingPaneTree.rootUri, (object)null);	
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="BookmarkEditor"/> of the pane.
		/// </summary>
		public BookmarkEditor QuoteComponent {
			get { 
				return CloneMenuItem.ProcessImage;
			}
			set {
				CloneMenuItem.ProcessImage = value;
				PublishPane(DockingPaneTree.rootUri, (object)null);	
			}
		}
		/// <summary>
		/// Gets or sets an array of numeric values of the pane.
		/// </summary>
		public double[] ChangeDomain {
			get { 
				return CloneMenuItem.FindProcess;
			}
			set {
				CloneMenuItem.FindProcess = value;
				PublishPane(DockingPaneTree.rootUri, (object)null);	
			}
		}
		internal static VectorDictionary CleanComponent(FunctionSite site, PaneConverter node) {
			VectorDictionary pane;
			// The pane wrapper type is picked from the kind of the node's parent. Unknown kinds
			// get a plain VectorDictionary.
			switch (node.RegisterMenuItem.ChangeDomain) {
				case ResourceType.lineAvailable:
					pane = new MenuCollection((object)node as StubStack);
					break;
				case ResourceType.activeMessage:
					pane = new Connection((object)node as DeploymentContext);
					break;
				case ResourceType.lastPropStore:
					pane = new TextFile((object)node as MemoryTable);
					break;
				case ResourceType.childVariable:
					pane = new BitmapLoader((object)node as NodeLoader);
					break;
				case ResourceType.messageCollection:
					pane = new QueueContext((object)node as OutlineInfo);
					break;
				case ResourceType.managerInitialized:
					pane = new PageOptions((object)node as CommandOptions);
					break;
				case ResourceType.activeManager:
					pane = new EmulatorTree((object)node as TemplateSet);
					break;
				default:
					pane = new VectorDictionary(node);
					break;
			}
			// The parent host is set directly, because the wrapper constructors do not take it.
			pane.site = site;
			return pane;
		}
	}

	/// <summary>
	/// Represents a collection of window panes.
	/// </summary>
	public class DirectoryOptions : System.Collections.ObjectModel.Collection<VectorDictionary> {
		FunctionSite site;
		internal DirectoryOptions(FunctionSite site) {
			this.site = site;
			// Builds one wrapper per child node, in the same order, without changing the node
			// list.
			for (int index = 0; index < site.RemoveProcess.QuoteComponent.Count; index++) {
				base.InsertItem(index, VectorDictionary.CleanComponent(site, site.RemoveProcess.QuoteComponent[index]));
			}
		}
		/// <summary>
		/// Inserts an window element at the specified position in the collection.
		/// </summary>
		protected override void InsertItem(int index, VectorDictionary item) {
			if (item == null) {
				throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15828));
			}
			base.InsertItem(index, item);
			// The child node is inserted at the same index, so wrapper and node order stay aligned.
			site.RemoveProcess.QuoteComponent.Insert(index, item.CloneMenuItem);
		}
		/// <summary>
		/// Removes the element at the specified index of the <see cref="DirectoryOptions"/>.
		/// </summary>
		protected override void RemoveItem(int index) {
			base.RemoveItem(index);
			// The child node at the same index is removed as well, so wrapper and node order must
			// stay aligned.
			site.RemoveProcess.QuoteComponent.RemoveAt(index);
		}
		/// <summary>
		/// Removes all elements from the <see cref="DirectoryOptions"/>.
		/// </summary>
		protected override void ClearItems() {
			base.ClearItems();
			// Clearing the wrappers also clears all child nodes of the host.
			site.RemoveProcess.QuoteComponent.Clear();
		}
		public void NavigateXmlFile(System.Collections.Generic.IEnumerable<FunctionSite> sites) {
		}
	}

}
