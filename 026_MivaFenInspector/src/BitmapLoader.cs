namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window pane backed by a <see cref="NodeLoader"/> node.
	/// </summary>
	public class BitmapLoader : VectorDictionary {
		public BitmapLoader(NodeLoader node) : base(node) {
		}
		/// <summary>
		/// Gets a <see cref="NodeLoader"/> object that represents the node of this pane.
		/// </summary>
		public NodeLoader BuildBitmap {
			get { 
				// Gives null if the node is not a NodeLoader.
				return (object)childVariable as NodeLoader;
			}
		}
	}
}
