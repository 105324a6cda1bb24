namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window pane backed by a <see cref="MemoryTable"/> node.
	/// </summary>
	public class TextFile : VectorDictionary {
		public TextFile(MemoryTable node) : base(node) {
		}
	}
}
