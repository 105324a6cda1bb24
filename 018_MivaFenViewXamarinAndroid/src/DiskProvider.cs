/*
 * Loads a block of string data from an assembly manifest resource once, when ResourceStrings is
 * first used, and returns strings from it by byte offset. The static constructor decodes the
 * resource name from Base64, opens that resource stream and passes it to
 * ResourceDataReader.ReadData. ReadData skips a short header, checks one flag byte and may invert
 * every payload byte. GetString then reads a variable-length prefix at the offset and decodes the
 * bytes after it as UTF-16.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

using Android.Content;
using Android.Graphics;
using Android.Util;

namespace MivaFen.View.Xamarin.Android
{
    internal class ResourceStrings
    {
        internal static byte[] data = null;

        static ResourceStrings()
        {
            if (data == null)
            {
                string encodedResourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                byte[] bytes = Convert.FromBase64String(encodedResourceName);
                encodedResourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                Stream rs = Assembly.GetExecutingAssembly().GetManifestResourceStream(encodedResourceName);
                data = ResourceDataReader.ReadData(97, rs);
            }
        }

        internal static string GetString(int offset)
        {
            int length = 0;

            // The top bits of the first byte choose the prefix size. 0x05 is a one-byte prefix for
            // 5 bytes of text. 0x81 0x02 is a two-byte prefix for (0x01 << 8) | 0x02 = 258 bytes.
            // With both top bits set, four bytes hold a 30-bit length.
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset += 1;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = ((data[offset] & ~0x80) << 8);
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((data[offset] & ~0xC0) << 24);
                length |= (data[offset + 1] << 16);
                length |= (data[offset + 2] << 8);
                length |= data[offset + 3];
                offset += 4;
            }

            if (length < 1)
                return string.Empty;

            // The length counts bytes, not characters, so 258 bytes give 129 UTF-16 code units.
            string str1 = Encoding.Unicode.GetString(data, offset, length);
            return str1;
        }
    }

    internal class ResourceDataReader
    {
        internal static byte[] ReadData(long key, Stream stream)
        {
            for (int index = 1; index < 4; index++)
                stream.ReadByte();

            // The first three bytes are skipped and the fourth is inverted. Bit 5 (value 32) of
            // the result is therefore set exactly when it was clear in the stored byte, and only
            // then is the payload inverted.
            ushort num1 = (ushort)stream.ReadByte();
            num1 = (ushort)~num1;

            // Length minus Position needs a seekable stream; the buffer takes everything after the
            // four header bytes.
            byte[] numArray = new byte[stream.Length - stream.Position];
            int num2 = stream.Read(numArray, 0, numArray.Length);

            if ((num1 & 32) != 0)
            {
                for (int i = 0; i < numArray.Length; ++i)
                    numArray[i] = (byte)~(numArray[i]);
            }

            return numArray;
        }
    }
}
