/*
 * Stores two PaneConverter references passed to the constructor. SaveOptions returns the first and
 * BuildProcess the second.
 */
namespace MivaFen.Win
{
    internal sealed class MethodSite
    {
        private PaneConverter nodeDisposed;
        private PaneConverter rootVariable;

        internal MethodSite(PaneConverter nodeDisposed, PaneConverter rootVariable)
        {
            this.nodeDisposed = nodeDisposed;
            this.rootVariable = rootVariable;
        }

        internal PaneConverter SaveOptions()
        {
            return nodeDisposed;
        }

        internal PaneConverter BuildProcess()
        {
            return rootVariable;
        }
    }
}
