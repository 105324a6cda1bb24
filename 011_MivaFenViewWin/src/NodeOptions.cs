/*
 * Builds a string table once, at type initialisation, by reading an embedded manifest resource and
 * passing it through PathProvider.AllocateDirectory into pData. AllocateConnection then reads one
 * length-prefixed UTF-16 string at a given byte offset in that table.
 */
namespace MivaFen.View.Win
{
    internal class NodeOptions
    {

        #region Methods

        internal static readonly byte[] pData;

        static NodeOptions()
        {
            if (pData == null)
            {
                // The resource name is kept as Base64 of its UTF-8 bytes and is decoded before the
                // lookup.
                string lstrName = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
                byte[] lbinName = System.Convert.FromBase64String(lstrName);
                lstrName = System.Text.Encoding.UTF8.GetString(lbinName, 0, lbinName.Length);
                System.IO.Stream pStream;
                pStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(lstrName);
                pData = PathProvider.AllocateDirectory(97L, pStream);
            }
        }

        internal static string AllocateConnection(int addressStream)
        {
            int lstrLen = 0;
            // The length prefix has a variable width. With the top bit clear, one byte holds
            // 0–127. With the top bits 10, two bytes hold 14 bits. With 11, four bytes hold 30
            // bits. For example, 0x81 0x04 gives (0x01 << 8) | 0x04 = 260.
            if ((pData[addressStream] & 128) == 0)
            {
                lstrLen = pData[addressStream];
                addressStream++;
            }
            else if ((pData[addressStream] & 64) == 0)
            {
                lstrLen = (pData[addressStream] & ~128) << 8;
                lstrLen |= pData[addressStream + 1];
                addressStream += 2;
            }
            else
            {
                lstrLen = (pData[addressStream] & ~192) << 24;
                lstrLen |= pData[addressStream + 1] << 16;
                lstrLen |= pData[addressStream + 2] << 8;
                lstrLen |= pData[addressStream + 3];
                addressStream += 4;
            }

            // The length counts bytes, not characters: 260 bytes decode to 130 UTF-16 characters.
            // A zero length returns an empty string.
            if (lstrLen < 1)
            {
                return string.Empty;
            }

            System.Text.Encoding enc = System.Text.Encoding.Unicode;
            string lstrText = enc.GetString(pData, addressStream, lstrLen);
            // Interning makes repeated lookups of the same offset share one string instance.
            return string.Intern(lstrText);
        }

        #endregion
    }
}
