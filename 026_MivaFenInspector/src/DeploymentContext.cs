namespace MivaFen.Inspector
{
    public class DeploymentContext : MivaFen.Inspector.PaneEventArgs
    {
        /// <summary>Initializes a new instance of the DeploymentContext class.</summary>
        public DeploymentContext() : base()
        {
        }

        /// <summary>
        /// Internal, so only this assembly can pass these values; both go straight to the base.
        /// </summary>
        internal DeploymentContext(MivaFen.Inspector.AddinHelper lineAvailable, bool managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }
    }
}
