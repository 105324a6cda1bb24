namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window host backed by a <see cref="BookmarkResolver"/> node.
	/// </summary>
	public class Teltanex : FunctionSite {
		public Teltanex(BookmarkResolver node) : base(node) {
		}
		/// <summary>
		/// Gets the <see cref="BookmarkResolver"/> node of this host.
		/// </summary>
		public BookmarkResolver AttachDrive {
			get { 
				// Only as valid as the node type the constructor was given.
				return (BookmarkResolver)(object)lineAvailable;
			}
		}
		/// <summary>
		/// Gets or sets the first display flag of the <see cref="BookmarkResolver"/> node.
		/// </summary>
		public bool ToggleDatabase {
			get { 
				return AttachDrive.ShowConnection;
			}
			set {
				// This is written straight to the node, and no pane is notified.
				AttachDrive.ShowConnection = value;
			}
		}
		/// <summary>
		/// Gets or sets the second display flag of the <see cref="BookmarkResolver"/> node.
		/// </summary>
		public bool EditConfig {
			get { 
				return AttachDrive.SelectProcess;
			}
			set {
				AttachDrive.SelectProcess = value;
			}
		}
	}
}
