namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window pane backed by a <see cref="StubStack"/> node.
	/// </summary>
	public class MenuCollection : VectorDictionary {
		public MenuCollection(StubStack node) : base(node) {
		}
	}
}
