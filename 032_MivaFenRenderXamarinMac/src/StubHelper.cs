/*
 * Mutable rectangle record. managerMap and logCache are set from x and y, and optionsSet and
 * versionHeader from width and height, alongside three StubHelper links. The methods set position
 * and size together or separately, or grow the size by deltas.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class StubHelper
    {
        internal int managerMap;
        internal int logCache;
        internal int optionsSet;
        internal int versionHeader;
        internal StubHelper logPosition;
        /// <summary>
        /// Forward link that StreamToken follows and reuses when handing out rectangles.
        /// </summary>
        internal StubHelper variableCollection;
        internal StubHelper node;

        internal StubHelper(int x, int y, int width, int height)
        {
            this.managerMap = x;
            this.logCache = y;
            this.versionHeader = height;
            this.optionsSet = width;
        }

        internal void SplitAddin(int x, int y, int width, int height)
        {
            this.managerMap = x;
            this.logCache = y;
            this.versionHeader = height;
            this.optionsSet = width;
        }

        internal void ChangeTextFile(int x, int y)
        {
            this.managerMap = x;
            this.logCache = y;
        }

        internal void SplitStub(int width, int height)
        {
            this.versionHeader = height;
            this.optionsSet = width;
        }

        /// <summary>
        /// Adds the deltas without clamping, so width 10 with a delta of -12 becomes -2.
        /// </summary>
        internal void CopySolution(int widthDelta, int heightDelta)
        {
            this.versionHeader += heightDelta;
            this.optionsSet += widthDelta;
        }
    }
}
