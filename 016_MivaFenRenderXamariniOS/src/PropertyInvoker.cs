/*
 * Declares three internal enums with five, three and four members; each numbers its members from
 * zero in order, and all three share the same leading member names.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    // ReSharper disable InconsistentNaming
    internal enum MemoryOptions
    {
        activeValues,
        urlDisposed,
        keywordsMap,
        versionSet,
        valuesLength
    }

    internal enum ConditionContext
    {
        activeValues,
        urlDisposed,
        keywordsMap
    }

    internal enum AssemblyInvoker
    {
        activeValues,
        urlDisposed,
        keywordsMap,
        versionSet
    }
    // ReSharper restore InconsistentNaming
}
