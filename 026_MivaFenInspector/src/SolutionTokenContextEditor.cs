using System.Threading;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Thin lock wrapper; every SaveLine must be followed by a RebuildAddin on the same thread, as
    /// Monitor requires.
    /// </summary>
    internal class SolutionTokenContextEditor
    {
        private readonly object syncRoot = new object();

        public static SolutionTokenContextEditor lineAvailable()
        {
            return new SolutionTokenContextEditor();
        }

        public void NavigateXmlFile()
        {
        }

        public void SaveLine()
        {
            Monitor.Enter(syncRoot);
        }

        public void RebuildAddin()
        {
            Monitor.Exit(syncRoot);
        }
    }
}
