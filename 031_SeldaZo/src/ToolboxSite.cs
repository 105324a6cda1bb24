/*
 * Enumeration of four members with values 0 to 3, so generatorID is 3.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
    internal enum ToolboxSite
    {
        lastPropStore = 0,
        userDataSet,
        nextFilter,
        generatorID
    }
}
