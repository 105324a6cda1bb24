namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window host backed by a <see cref="MemoryInfo"/> node.
	/// </summary>
	public class ActivatorTree : FunctionSite {
		public ActivatorTree(MemoryInfo node) : base(node) {
		}
	}
}
