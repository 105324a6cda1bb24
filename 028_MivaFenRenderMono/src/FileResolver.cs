/*
 * Declares a four-member enum whose implicit values run from 0 to 3.
 */
namespace MivaFen.Render.Mono
{
    internal enum FileResolver
    {
        activeUserData,
        generatorHandle,
        filterList,
        optionsToken,
    }
}
