/*
 * Holds version constants and a byte table loaded once from an embedded resource. The resource
 * name is Base64-decoded from a literal and its bytes pass through ResourceDecoder. GetString then
 * reads a length-prefixed UTF-16 string at a given byte offset into that table.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia {
	internal class VersionInfo
    {
		const string BaseVersion = "14" + ".0" + ".0";
        internal const string AssemblyVersion = BaseVersion + ".0";
        internal const string ProductVersion = BaseVersion;
    }

	internal class StringTable
    {
        /// <summary>
        /// The static constructor fills Data before any static member is first used, so GetString
        /// can index the table without checking it.
        /// </summary>
        static StringTable()
        {
            if (Data == null)
            {
                string fileName = @"WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                var data = System.Convert.FromBase64String(fileName);
                fileName = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                System.IO.Stream resourceStream =
                    System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName);

                Data = ResourceDecoder.Decode(97L, resourceStream);
            }
        }

		internal static byte[] Data;

        internal static string GetString(int offset)
        {
            int length = 0;

            // A one-byte prefix has its high bit clear and is the length itself, so 0x05 gives 5.
            if((StringTable.Data[offset] & 0x80) == 0)
            {
                length = StringTable.Data[offset];
                offset++;
            }
            else if((StringTable.Data[offset] & 0x40) == 0)
            {
                // Top bits 10 mean a two-byte big-endian prefix with the flag bit removed, so 0x81
                // 0x02 gives (0x01 << 8) | 0x02 = 258.
                length = (StringTable.Data[offset] & ~0x80) << 8;
                length |= StringTable.Data[offset + 1];
                offset += 2;
            }
            else
            {
                // Top bits 11 mean a four-byte big-endian prefix with both flag bits masked off.
                length = (StringTable.Data[offset] & ~0xc0) << 24;
                length |= StringTable.Data[offset + 1] << 16;
                length |= StringTable.Data[offset + 2] << 8;
                length |= StringTable.Data[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            // The length counts bytes rather than characters, so a length of 10 yields five UTF-16
            // characters.
            string text = System.Text.Encoding.Unicode.GetString(StringTable.Data, offset, length);

            return text;
        }
    }
}
