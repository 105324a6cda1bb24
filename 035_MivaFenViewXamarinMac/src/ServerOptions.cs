/*
 * Loads a byte table from an embedded resource once, in the static constructor, and reads
 * length-prefixed UTF-16 strings from it by byte offset. The resource name is stored
 * base64-encoded, and OpenAssembly strips a header and may invert every byte first.
 */
using System;
using System.Reflection;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;

namespace MivaFen.View.Xamarin.Mac
{
    internal class ServerOptions
    {
        internal static byte[] referencedString;

        static ServerOptions()
        {
            if (referencedString == null)
            {
                string decoded_name = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
                decoded_name = Encoding.UTF8.GetString(Convert.FromBase64String(decoded_name), 0, Convert.FromBase64String(decoded_name).Length);
                referencedString = DeviceContext.OpenAssembly(97L, Assembly.GetExecutingAssembly().GetManifestResourceStream(decoded_name));
            }
        }

        /// <summary>
        /// The top bits of the first byte pick the prefix size: a clear high bit gives a one-byte
        /// length up to 127, 10 a 14-bit length in two bytes, and 11 a 30-bit length in four bytes;
        /// 0x81 0x02 means 258.
        /// </summary>
        internal static string UncheckRegistry(int index)
        {
            int length = 0;

            if ((referencedString[index] & 0x80) == 0)
            {
                length = referencedString[index];
                index++;
            }
            else if ((referencedString[index] & 0x40) == 0)
            {
                length = (referencedString[index] & ~0x80) << 8;
                length |= referencedString[index + 1];
                index += 2;
            }
            else
            {
                length = (referencedString[index] & ~0xC0) << 0x18;
                length |= referencedString[index + 1] << 0x10;
                length |= referencedString[index + 2] << 8;
                length |= referencedString[index + 3];
                index += 4;
            }

            // The length counts bytes, so 258 bytes decode to 129 characters; zero gives an empty
            // string.
            if (length < 1)
            {
                return string.Empty;
            }

            string returnValue = Encoding.Unicode.GetString(referencedString, index, length);
            return returnValue;
        }
    }

    internal class DeviceContext
    {
        /// <summary>
        /// Skips three bytes, then inverts every remaining byte when bit 0x20 is clear in the
        /// fourth; the stream must be seekable, because Length and Position are read.
        /// </summary>
        internal static byte[] OpenAssembly(long seed, Stream stream)
        {
            int skip = 0;
            for (skip = 1; skip < 4; skip++)
            {
                int ignore = stream.ReadByte();
            }

            ushort flags;
            flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            byte[] encoded = new byte[stream.Length - stream.Position];
            stream.Read(encoded, 0, encoded.Length);

            if ((flags & 0x20) != 0)
            {
                for (int i = 0; i < encoded.Length; i++)
                {
                    encoded[i] = (byte)~encoded[i];
                }
            }

            return encoded;
        }
    }
}
