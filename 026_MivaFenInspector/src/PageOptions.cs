namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window pane backed by a <see cref="CommandOptions"/> node.
	/// </summary>
	public class PageOptions : VectorDictionary {
		public PageOptions(CommandOptions node) : base(node) {
		}
	}
}
