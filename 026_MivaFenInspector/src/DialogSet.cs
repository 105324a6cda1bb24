namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window host backed by a <see cref="NetworkStream"/> node.
	/// </summary>
	public class DialogSet : FunctionSite {
		public DialogSet(NetworkStream node) : base(node) {
		}
		/// <summary>
		/// Gets the <see cref="NetworkStream"/> node of this host.
		/// </summary>
		public NetworkStream RebuildAddin {
			get { 
				// The node passed to the constructor is a NetworkStream, so this cast holds unless
				// RemoveProcess replaces the node with another type.
				return (NetworkStream)(object)lineAvailable;
			}
		}
		/// <summary>
		/// Gets or sets the flag of the underlying node and notifies the panes of the change.
		/// </summary>
		public bool ReplaceComponent {
			get { 
				return RebuildAddin.RemoveGroup;
			}
			set {
				RebuildAddin.RemoveGroup = value;
				// Every pane of this host is told about the change.
				DisposeGroup(DockingPaneTree.rootUri, null);	
			}
		}
	}
}
