/*
 * Enumeration of twenty-four members numbered consecutively from 0 to 23. Its first five names and
 * values match ControlInfo and its first four match ToolboxSite. These are still distinct types,
 * so converting between them needs an explicit cast.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.CmsTypes;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal enum ToolbarInvoker
    {
        lastPropStore = 0,
        userDataSet,
        nextFilter,
        generatorID,
        variableLength,
        previousLog,
        categoryAvailable,
        firstUrl,
        sessionEnabled,
        logCollection,
        lineID,
        rootUri,
        childCategory,
        previousVersion,
        currentOptions,
        generatorLength,
        activeVariable,
        currentPropStore,
        urlID,
        parentOptions,
        firstColor,
        filterList,
        idCount,
        containerList
    }
}
