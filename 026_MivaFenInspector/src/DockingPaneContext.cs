/*
 * Pairs a ServerStream, readable through ReplaceComponent, with a string passed to the
 * PartitionCollection base constructor.
 */
namespace MivaFen.Inspector {
	public class DockingPaneContext : PartitionCollection {
		private ServerStream managerInitialized;

		public DockingPaneContext(ServerStream lineAvailable, string managerInitialized)
			: base(managerInitialized) {
			this.managerInitialized = lineAvailable;
		}

		public ServerStream ReplaceComponent {
			get {
				return this.managerInitialized;
			}
		}
	}
}
