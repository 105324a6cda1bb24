/*
 * Reads a count-prefixed list from a stream. SavePane reads a 16-bit count, and then that many
 * ServerAttribute entries are parsed by ServerAttribute.ResolveToolbar.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;


namespace MivaFen.Mono
{
    internal class ClientScope: OtfTable
    {
        #region Constructors

        public ClientScope()
        {

        }
        #endregion

        #region Internal static methods

        internal static ServerAttribute[] ResolveToolbar(Stream dataEnabled)
        {
            ServerAttribute[] subtables = null;

            bool contentParsed = true;
            // This is recorded before the count is read, so every entry receives the same starting
            // position rather than one that has moved on.
            uint currentPosition = (uint)dataEnabled.Position;

            ushort lookupSubtableCount = SavePane(dataEnabled, ref contentParsed);

            // A count of zero gives an empty array, not null.
            subtables = new ServerAttribute[lookupSubtableCount];

            for (ushort i = 0; i < lookupSubtableCount; i++)
            {
                subtables[i] = ServerAttribute.ResolveToolbar(dataEnabled, currentPosition);
            }

            return subtables;
        }

        #endregion
    }
}
