namespace Mivoza.Graphics.Wpf.Gdi
{
	using System.IO;
	using System.Text;

	internal class StringTable
    {
        internal static readonly byte[] data;

        /// <summary>
        /// The table is loaded once, from a manifest resource run through ResourceDecoder, so it
        /// may be decrypted and inflated before use.
        /// </summary>
        static StringTable()
        {
			if (StringTable.data == null)
			{
				string name = "WGZpbml1bS5HcmFwaGljcy5XcGYuR2RpJA==";
				byte[] encbuff = System.Convert.FromBase64String(name);
				name = System.Text.Encoding.UTF8.GetString(encbuff, 0, encbuff.Length);
				Stream mfs = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
				StringTable.data = ResourceDecoder.Decode(97L, mfs);
			}
        }

	    /// <summary>
	    /// Entries are length-prefixed. The prefix is 1 byte if the top bit is 0 (lengths 0–127), 2
	    /// bytes if the top bits are 10 (14-bit length), and 4 bytes if they are 11 (30-bit
	    /// length). For example, 0x81 0x04 gives 260.
	    /// </summary>
	    internal static string GetString(int offset)
        {
            int length = 0;
            if ((StringTable.data[offset] & 0x80) == 0)
            {
                length = StringTable.data[offset];
                offset++;
            }
            else if ((StringTable.data[offset] & 0x40) == 0)
            {
                length = (StringTable.data[offset] & ~0x80) << 8;
                length |= StringTable.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.data[offset] & ~0xC0) << 24;
                length |= StringTable.data[offset + 1] << 16;
                length |= StringTable.data[offset + 2] << 8;
                length |= StringTable.data[offset + 3];
                offset += 4;
            }

            // A zero length returns an empty string without touching the bytes after the prefix.
            if (length < 1)
            {
                return string.Empty;
            }

            // The length counts bytes of UTF-16, so 260 bytes yields 130 characters. The result is
            // interned so repeated lookups share one instance.
            string str = System.Text.Encoding.Unicode.GetString(StringTable.data, offset, length);
            return string.Intern(str);
        }
	}
}
