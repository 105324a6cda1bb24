/*
 * Plain record of five integer fields with no behaviour of its own.
 */
namespace MivaFen.Mono
{
    internal class ToolbarToken
    {
        internal int activeUserData;

        internal int generatorHandle;

        internal int filterList;

        internal int optionsToken;

        internal int uriMap;
    }
}
