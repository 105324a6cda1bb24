/*
 * Loads a second byte table from another embedded resource in the same way as
 * ConfigSetDomainLoader, and decodes length-prefixed UTF-16 strings from it by byte offset, such
 * as the default menu captions used by AssemblyStack.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Inspector
{
    internal class TextFileTokenDomainLoader
    {
        internal static readonly byte[] logID;

        static TextFileTokenDomainLoader()
        {
            if (logID == null)
            {
                string name = "WGZpbml1bS5QZGYuSW5zcGVjdG9yJA==";
                byte[] bytes = Convert.FromBase64String(name);
                name = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                logID = ComponentEventArgsDomainLoader.RegisterResource((long)97, stream);
            }
        }

        /// <summary>
        /// Uses the same 1-, 2- or 4-byte length prefix as ConfigSetDomainLoader.ClearFile. The
        /// length counts bytes, so a prefix of 0x08 reads 8 bytes starting at offset+1, which is
        /// four UTF-16 characters. A zero length returns string.Empty, and interning lets repeated
        /// calls share one instance.
        /// </summary>
        internal static string CloneDialog(int offset)
        {
            int length = 0;

            if ((TextFileTokenDomainLoader.logID[offset] & 128) == 0)
            {
                length = (int)TextFileTokenDomainLoader.logID[offset];
                offset++;
            }
            else if ((TextFileTokenDomainLoader.logID[offset] & 64) == 0)
            {
                length = ((int)TextFileTokenDomainLoader.logID[offset] & ~128) << 8;
                length |= (int)TextFileTokenDomainLoader.logID[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((int)TextFileTokenDomainLoader.logID[offset] & ~192) << 24;
                length |= (int)TextFileTokenDomainLoader.logID[offset + 1] << 16;
                length |= (int)TextFileTokenDomainLoader.logID[offset + 2] << 8;
                length |= (int)TextFileTokenDomainLoader.logID[offset + 3];
                offset += 4;
            }
            if (length < 1) return string.Empty;
            string text = Encoding.Unicode.GetString(TextFileTokenDomainLoader.logID, offset, length);
            return string.Intern(text);
        }
    }
}
