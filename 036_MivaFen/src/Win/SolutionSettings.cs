/*
 * Declares a contract of bodiless members: parameterless methods returning byte, short, int, long
 * or double, void methods taking one value, and two read-only int properties, all of which an
 * implementing type must supply.
 */
using System.Collections.Concurrent;

namespace MivaFen.Win
{
    /// <summary>
    /// Win cross platform compilation helper interface.
    /// </summary>
    internal interface SolutionSettings
    {
        byte DetachActivator();

        byte SelectBookmark();

        short DeleteSolution();

        int DisposeOptions();

        int FindActivator();

        long ExitProject();

        long DisposePage();

        double ExtractXmlFile();

        double ViewConnection();

        int OrderActivator(int activeManager);

        void NavigateOutline(int activeManager);

        void ResolveTextFile(int activeManager);

        void AttachForm(int activeManager);

        void BatchBuildServer(long activeManager);

        void CopyLine(double activeManager);

        void LoadActivity(double activeManager);

        void QuoteTextFile();

        void ChangeDeployment();

        int PublishPath();

        void SelectDockingPane(int activeManager);

        byte SortIcon();

        /// <summary>
        /// Takes a byte array and two ints. The interface attaches no checks, so handling of null
        /// or out-of-range values is left to each implementation.
        /// </summary>
        void SortPartition(byte[] activeManager, int dataPosition, int nextFilter);

        void ReduceAspect(byte activeManager);

        /// <summary>
        /// Declared get-only, so code that holds only this interface cannot assign it.
        /// </summary>
        int CheckDevice { get; }

        int SaveDomain { get; }
    }
}
