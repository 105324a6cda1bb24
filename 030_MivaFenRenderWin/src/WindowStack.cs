namespace MivaFen.Render.Win
{
    /// <summary>
    /// Linear kernel of radius 1. For example, distance 0.25 weighs 0.75, or 12288 in the table.
    /// </summary>
    internal class WindowStack : PackageTree
    {
        internal WindowStack()
        {
            this.activeManager = 1.0;
        }

        internal override double ConnectStream(double activeManager)
        {
            return 1.0 - activeManager;
        }
    }
}
