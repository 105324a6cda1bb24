/*
 * Loads a byte table once, from an embedded resource read through WindowQueue, and reads
 * length-prefixed UTF-16 strings from it by offset. The static constructor runs before the first
 * QuoteMethod call, so the table is ready by then.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal class ServerAttribute
    {
        static ServerAttribute()
        {
            if (ServerAttribute.compressedSignatures == null)
            {
                // The resource name is stored Base64-encoded and decoded as UTF-8 before the
                // lookup.
                string resource = @"WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
                byte[] decodedBytes = Convert.FromBase64String(resource);
                resource = Encoding.UTF8.GetString(decodedBytes, 0, decodedBytes.Length);

                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
                ServerAttribute.compressedSignatures = WindowQueue.ReduceDomain((long)97, stream);
            }
        }

        internal static string QuoteMethod(int index)
        {
            int length = 0;

            // The top bits of the first byte choose the prefix size: 0 means one byte holding a
            // length of 0 to 127; 10 means two bytes carrying 14 bits; 11 means four bytes
            // carrying 30 bits, big-endian in each case.
            if ((ServerAttribute.compressedSignatures[index] & 0x80) == 0)
            {
                length = ServerAttribute.compressedSignatures[index];
                index++;
            }
            else if ((ServerAttribute.compressedSignatures[index] & 0x40) == 0)
            {
                length = (ServerAttribute.compressedSignatures[index] & ~0x80) << 8;
                length |= ServerAttribute.compressedSignatures[index + 1];
                index += 2;
            }
            else
            {
                length = (ServerAttribute.compressedSignatures[index] & ~0xC0) << 24;
                length |= ServerAttribute.compressedSignatures[index + 1] << 16;
                length |= ServerAttribute.compressedSignatures[index + 2] << 8;
                length |= ServerAttribute.compressedSignatures[index + 3];
                index += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            // length counts bytes, not characters, so a prefix of 10 yields five UTF-16
            // characters.
            string signature = Encoding.Unicode.GetString(ServerAttribute.compressedSignatures, index, length);
            return signature;
        }

        internal static byte[] compressedSignatures;
    }
}
