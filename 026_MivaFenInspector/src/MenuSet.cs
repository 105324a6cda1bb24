/*
 * Parses a two-level table. The header holds two 16-bit values, an index count, a value count and
 * a value offset. The index array follows directly after the header, and the value array sits at
 * the offset from the record start. ReduceTreeNode looks up a value by taking a base from the
 * index array and adding a step supplied by the caller.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class MenuSet : ViewCollection
    {
        private ushort cancelSet;
        private ushort activeLog;
        private uint[] variableCache;
        private ushort[] variableHandle;
        
        internal MenuSet()
        {
            this.dataLength = PaneManagerContextEditor.SaveLine(1626094);
        }

        internal uint[] BatchBuildMethod
        {
            get
            {
                return this.variableCache;
            }
        }

        internal static MenuSet QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            long activeMessage = lineAvailable.Position;
            MenuSet content = new MenuSet();

            if (managerInitialized > PaneManagerContextEditor.SaveLine(1626082))
            {
                content.BatchBuild = ((activeMessage + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626086);
            }

            content.cancelSet = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            content.activeLog = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            ushort childLog = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            // Both arrays are sized from their counts before any data is read, and either may be
            // empty.
            content.variableHandle = new ushort[childLog];
            ushort variableCount = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            content.variableCache = new uint[variableCount];
            uint childVariable = ViewCollection.ReplaceTreeNode(lineAvailable, ref content.uriToken);
            // The index array is read directly after the header, before the seek.
            ViewCollection.ReplaceVector(lineAvailable, content.variableHandle, ref content.uriToken);
            // The offset is relative to the record start captured at entry.
            long currentProperty = lineAvailable.Seek(activeMessage + childVariable, (SeekOrigin)PaneManagerContextEditor.SaveLine(1626090));
            ViewCollection.CleanAssembly(lineAvailable, content.variableCache, ref content.uriToken);
            return content;
        }

        internal uint ReduceTreeNode(int lineAvailable, int managerInitialized)
        {
            // Example: variableHandle[2] = 5 and managerInitialized = 3 select variableCache[8].
            // An index outside either array, or a negative sum, throws IndexOutOfRangeException.
            int previousPropStore = this.variableHandle[lineAvailable] + managerInitialized;
            return this.variableCache[previousPropStore];
        }
    }
}
