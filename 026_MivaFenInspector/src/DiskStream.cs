namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window host backed by a <see cref="ActivatorType"/> node.
	/// </summary>
	public class DiskStream : FunctionSite {
		public DiskStream(ActivatorType node) : base(node) {
		}
	}
}
