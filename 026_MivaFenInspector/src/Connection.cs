namespace MivaFen.Inspector {
	/// <summary>
	/// Represents a window pane backed by a <see cref="DeploymentContext"/> node.
	/// </summary>
	public class Connection : SolutionLoader {
		public Connection(DeploymentContext node) : base(node) {
		}
		/// <summary>
		/// Gets a <see cref="DeploymentContext"/> object that represents the node of this pane.
		/// </summary>
		public DeploymentContext EditBuilder {
			get { 
				// Gives null if the node is not a DeploymentContext.
				return (object)childVariable as DeploymentContext;
			}
		}
	}
}
