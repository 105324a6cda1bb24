/*
 * Loads one byte table from an embedded manifest resource and reads typed values out of it by byte
 * offset. The static constructor turns base64 text into the resource name and passes the stream,
 * with the value 97, to ComponentEventArgsDomainLoader.RegisterResource. The readers use
 * BitConverter in the machine's byte order, and ClearFile copies a length-prefixed block. Offsets
 * are byte positions, not value indexes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Inspector
{
    internal class ConfigSetDomainLoader
    {
#pragma warning disable 649
        /// <summary>
        /// Filled once by the static constructor and shared by every reader in this class.
        /// </summary>
        internal static readonly byte[] logID;

        internal readonly int firstContainer;

        static ConfigSetDomainLoader()
        {
            if (logID == null)
            {
                string name = "WGZpbml1bS5QZGYuSW5zcGVjdG9yJQ==";
                byte[] bytes = Convert.FromBase64String(name);
                name = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                logID = ComponentEventArgsDomainLoader.RegisterResource((long)97, stream);
            }
        }

        /// <summary>
        /// Reads four bytes starting at offset. On a little-endian machine, the bytes 01 00 00 00
        /// read as 1; an offset less than four bytes from the end throws.
        /// </summary>
        internal static int ReplaceFile(int offset)
        {
            return BitConverter.ToInt32(ConfigSetDomainLoader.logID, offset);
        }

        internal static long UnregisterDirectory(int offset)
        {
            return BitConverter.ToInt64(ConfigSetDomainLoader.logID, offset);
        }

        internal static float JoinControl(int offset)
        {
            return BitConverter.ToSingle(ConfigSetDomainLoader.logID, offset);
        }

        internal static double DetachDirectory(int offset)
        {
            return BitConverter.ToDouble(ConfigSetDomainLoader.logID, offset);
        }

        /// <summary>
        /// The length prefix takes 1, 2 or 4 bytes. For example, a first byte of 0x05 gives length
        /// 5 with data at offset+1, and 0x81 0x02 gives (0x01&lt;&lt;8)|0x02 = 258 with data at
        /// offset+2; when both top bits are set, four bytes are read with those bits masked off.
        /// BlockCopy counts bytes, so destination must be a primitive array holding at least length
        /// bytes, and a length of 0 copies nothing.
        /// </summary>
        internal static void ClearFile(Array destination, int offset)
        {
            int length = 0;

            if ((ConfigSetDomainLoader.logID[offset] & 128) == 0)
            {
                length = (int)ConfigSetDomainLoader.logID[offset];
                offset++;
            }
            else if ((ConfigSetDomainLoader.logID[offset] & 64) == 0)
            {
                length = ((int)ConfigSetDomainLoader.logID[offset] & ~128) << 8;
                length |= (int)ConfigSetDomainLoader.logID[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((int)ConfigSetDomainLoader.logID[offset] & ~192) << 24;
                length |= (int)ConfigSetDomainLoader.logID[offset + 1] << 16;
                length |= (int)ConfigSetDomainLoader.logID[offset + 2] << 8;
                length |= (int)ConfigSetDomainLoader.logID[offset + 3];
                offset += 4;
            }
            if (length < 1) return;
            Buffer.BlockCopy((Array)ConfigSetDomainLoader.logID, offset, destination, 0, length);
        }
#pragma warning restore 649
    }
}
