/*
 * Rebuilds a character-to-integer table from the values PaneScopeAspectDesigner.HideSolution
 * returns for paired offsets.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class DriveContext
    {
        private static void Allocate()
        {
            activeAddress = new System.Collections.Generic.Dictionary<char, int>();
            for (int entryOffset = 1350381; entryOffset <= 1352893; entryOffset += 8)
            {
                // The 8-step loop visits 315 offsets, and a repeated character keeps the value
                // from the later offset.
                activeAddress[(char)PaneScopeAspectDesigner.HideSolution(entryOffset)] = PaneScopeAspectDesigner.HideSolution(entryOffset + 4);
            }
        }
    }
}
