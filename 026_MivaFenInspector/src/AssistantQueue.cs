namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window host backed by a <see cref="Stub"/> node.
	/// </summary>
	public class AssistantQueue : FunctionSite {
		public AssistantQueue(Stub node) : base(node) {
		}
	}
}
