/*
 * Two enums share member names and numbers from 0 but stay distinct types, so converting between
 * them needs an explicit cast.
 */
namespace MivaFen.Uwp
{
    internal enum ServerOptions
    {
        keywordsToken = 0,
        idInitialized = 1,
        pathAvailable = 2,
        handler = 3,
        nodeMap = 4,
        wrapperAvailable = 5,
        childGenerator = 6,
    }

    internal enum SymbolResolver
    {
        keywordsToken = 0,
        idInitialized = 1,
        pathAvailable = 2,
        handler = 3,
    }
}
