namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window pane backed by a <see cref="PaneEventArgs"/> node.
	/// </summary>
	public class SolutionLoader : VectorDictionary {
		public SolutionLoader(PaneEventArgs node) : base(node) {
		}
		/// <summary>
		/// Gets a <see cref="PaneEventArgs"/> object that represents the node of this pane.
		/// </summary>
		protected PaneEventArgs FreeView {
			get { 
				// Gives null if the node is not a PaneEventArgs. Callers of the accessors below
				// would then throw.
				return (object)childVariable as PaneEventArgs;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SelectionConverter"/> of the pane.
		/// </summary>
		public SelectionConverter RemoveGroup {
			get { 
				return FreeView.UncheckAction;
			}
			set {
				FreeView.UncheckAction = value;
				// Setting this always notifies, even when the value has not changed.
				PublishPane(DockingPaneTree.rootUri, (object)null);	
			}
		}
		/// <summary>
		/// Gets or sets the text of the pane.
		/// </summary>
		public string ShowConnection {
			get { 
				return FreeView.GenerateBuilder;
			}
			set {
				// Unlike the other setters, this one does not notify the pane.
				FreeView.GenerateBuilder = value;
			}
		}
		/// <summary>
		/// Gets or sets the flag of the pane; a change notifies the pane.
		/// </summary>
		public virtual bool DisposeGroup {
			get { 
				return FreeView.ReduceOptions;
			}
			set {
				// Notifies only when the value actually changes, which avoids redundant redraws.
				if (FreeView.ReduceOptions != value) { 
					FreeView.ReduceOptions = value;
					PublishPane(DockingPaneTree.rootUri, (object)null);	
				}
			}
		}
		/// <summary>
		/// Gets or sets the first <see cref="ContextSettings"/> of the pane.
		/// </summary>
		public ContextSettings SelectProcess {
			get { 
				return FreeView.NavigateActivity;
			}
			set {
				FreeView.NavigateActivity = value;
				PublishPane(DockingPaneTree.rootUri, (object)null);	
			}
		}
		/// <summary>
		/// Gets or sets the second <see cref="ContextSettings"/> of the pane.
		/// </summary>
		public ContextSettings DetachVector {
			get { 
				return FreeView.PublishNode;
			}
			set {
				FreeView.PublishNode = value;
				PublishPane(DockingPaneTree.rootUri, (object)null);	
			}
		}
	}
}
