/*
 * Decodes a string table from an embedded resource once, in the static constructor, and returns
 * strings by byte offset into it. Each entry is a length prefix of one, two or four bytes followed
 * by that many bytes of UTF-16 text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Win;

internal class EncryptedStrings
{
    internal static readonly byte[] Data;

    static EncryptedStrings()
    {
        if (Data == null)
        {
            byte[] nameBytes = Convert.FromBase64String("WGZpbml1bS5QZGYuVmlldy5XaW4k");
            string name = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
            Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
            Data = ResourceDecoder.Decode(97L, resourceStream);
        }
    }

    /// <summary>
    /// The top two bits of the first byte pick the prefix size and are masked out of the length.
    /// For example, 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258 bytes, which is 129 UTF-16
    /// characters. Results are interned.
    /// </summary>
    internal static string Get(int offset)
    {
        int length = 0;
        if ((Data[offset] & 0x80u) == 0)
        {
            length = Data[offset];
            offset++;
        }
        else if ((Data[offset] & 0x40u) == 0)
        {
            length = ((Data[offset] & -129) << 8) | Data[offset + 1];
            offset += 2;
        }
        else
        {
            length = ((Data[offset] & -193) << 24) | (Data[offset + 1] << 16) | (Data[offset + 2] << 8) | Data[offset + 3];
            offset += 4;
        }
        if (length < 1)
        {
            return string.Empty;
        }
        return string.Intern(Encoding.Unicode.GetString(Data, offset, length));
    }
}
