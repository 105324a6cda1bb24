/*
 * Loads one embedded manifest resource into m_data in the static constructor and serves strings
 * out of it. GetString takes a byte offset, reads a variable-length prefix giving a byte count,
 * and decodes that many bytes as UTF-16.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
    internal class StringTable
    {
        #region Internal Fields

        internal static byte[] m_data;

        #endregion Internal Fields

        #region Static Constructors

        static StringTable()
        {
            if (m_data == null)
            {
                // The manifest resource name is kept Base64-encoded and turned back into UTF-8
                // text before lookup.
                string name = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
                var bytes = System.Convert.FromBase64String(name);
                name = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                m_data = ResourceDecoder.ReadData(97, stream);
            }
        }

        #endregion Static Constructors

        #region Internal Methods

        /// <summary>
        /// The prefix top bits choose its size: 0xxxxxxx is a one-byte length up to 127; 10xxxxxx
        /// takes 14 bits over two bytes; 11xxxxxx takes 30 bits over four bytes. Example: 0x81 0x04
        /// gives (1&lt;&lt;8)|4 = 260 bytes, which is 130 UTF-16 characters, starting two bytes
        /// later.
        /// </summary>
        internal static string GetString(int id)
        {
            int ref_id = 0;
            if ((m_data[id] & (1 << 7)) == 0)
            {

                ref_id = m_data[id];
                id++;
            }
            else if ((m_data[id] & (1 << 6)) == 0)
            {
                ref_id = (m_data[id] & ~(1 << 7)) << 8;
                ref_id |= m_data[id + 1];
                id += 2;
            }
            else
            {
                ref_id = (m_data[id] & ~(3 << 6)) << 24;
                ref_id |= m_data[id + 1] << 16;
                ref_id |= m_data[id + 2] << 8;
                ref_id |= m_data[id + 3];
                id += 4;
            }

            // A zero length yields an empty string without touching the following bytes.
            if (ref_id < 1)
            {
                return string.Empty;
            }

            string s = System.Text.Encoding.Unicode.GetString(m_data, id, ref_id);
            return s;
        }

        #endregion Internal Methods
    }
}
