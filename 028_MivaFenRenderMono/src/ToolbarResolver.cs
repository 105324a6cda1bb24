/*
 * Declares a five-member enum with implicit values from 0 through 4.
 */
namespace MivaFen.Render.Mono
{
    internal enum ToolbarResolver
    {
        activeUserData,
        generatorHandle,
        filterList,
        optionsToken,
        uriMap
    }
}
