namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window host backed by a <see cref="PluginTable"/> node.
	/// </summary>
	public class ContextHelper : FunctionSite {
		public ContextHelper(PluginTable node) : base(node) {
		}
	}
}
