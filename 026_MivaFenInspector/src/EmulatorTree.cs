namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window pane backed by a <see cref="TemplateSet"/> node.
	/// </summary>
	public class EmulatorTree : VectorDictionary {
		public EmulatorTree(TemplateSet node) : base(node) {
		}
	}
}
