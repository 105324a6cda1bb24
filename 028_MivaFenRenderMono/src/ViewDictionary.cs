/*
 * Holds two ushort tables and two bounds; CopyNetwork returns the reasonDisposed entry for a code
 * up to rootFont, otherwise 0.
 */
namespace MivaFen.Render.Mono
{
    internal class ViewDictionary
    {
        internal uint nameDisposed;

        internal ushort[] filterAvailable;

        internal ushort[] reasonDisposed;

        internal uint rootFont;

        internal ushort CopyNetwork(ushort code)
        {
            ushort result = 0;
            if (code <= rootFont)
            {
                result = reasonDisposed[code];
            }
            return result;
        }
    }
}
