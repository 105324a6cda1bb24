namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window pane backed by a <see cref="OutlineInfo"/> node.
	/// </summary>
	public class QueueContext : VectorDictionary {
		public QueueContext(OutlineInfo node) : base(node) {
		}
	}
}
