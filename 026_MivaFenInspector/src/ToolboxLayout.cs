namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window host backed by a <see cref="PartitionOptions"/> node.
	/// </summary>
	public class ToolboxLayout : FunctionSite {
		public ToolboxLayout(PartitionOptions node) : base(node) {
		}
	}
}
