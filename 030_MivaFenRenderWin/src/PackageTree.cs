namespace MivaFen.Render.Win
{
    /// <summary>
    /// Base filter kernel: BuildMenu is the radius and ConnectStream gives the weight at distance
    /// x. The radius stays 0 unless a subclass sets it.
    /// </summary>
    internal class PackageTree
    {
        protected double activeManager;

        internal double BuildMenu
        {
            get
            {
                return this.activeManager;
            }
        }

        internal virtual double ConnectStream(double activeManager)
        {
            return activeManager;
        }
    }
}
