/*
 * Maps a character code to a glyph id through the ibn15530 table.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class DirectoryLayout
    {
        internal uint ibn5100;
        internal ushort[] ibn19172;
        internal ushort[] ibn15530;
        internal uint lastChar;
    
        public DirectoryLayout()
        {
        }

        /// <summary>
        /// Codes above lastChar return 0; codes in range read the table directly.
        /// </summary>
        internal ushort IncreaseControl(ushort code)
        {
            ushort gid = 0;
            if (code <= lastChar)
            {
                gid = ibn15530[code];
            }
            return gid;
        }
    }
}
