/*
 * Loads an embedded resource once, passes it through ProjectLayout.OrderCondition into a byte
 * table, then reads length-prefixed UTF-16 strings from that table by offset.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.IO;
    using System.Reflection;

    internal class RegistryManager
    {
        internal static readonly byte[] filterInstance;

        static RegistryManager()
        {
            if (filterInstance == null)
            {
                string fileName = "WGZpbml1bS5QZGYuUmVuZGVyLldpbiQ=";
                // The resource name is kept Base64-encoded and decoded as UTF-8 before lookup.
                byte[] bytes = Convert.FromBase64String(fileName);
                fileName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream st = Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName);
                filterInstance = ProjectLayout.OrderCondition(97, st);
            }
        }

        public RegistryManager()
        {
        }

        internal static string OrderActivator(int offset)
        {
            int length = 0;

            // A clear top bit means one prefix byte holds the length, 0 to 127.
            if ((RegistryManager.filterInstance[offset] & 0x80) == 0)
            {
                length = RegistryManager.filterInstance[offset];
                offset++;
            }
            else if ((RegistryManager.filterInstance[offset] & 0x40) == 0)
            {
                // Top bits 10 give a two-byte length; e.g. 0x81 0x02 yields 258.
                length = (RegistryManager.filterInstance[offset] & ~0x80) << 8;
                length |= RegistryManager.filterInstance[offset + 1];
                offset += 2;
            }
            else
            {
                // Top bits 11 give a four-byte big-endian length, with the flag bits masked off.
                length = (RegistryManager.filterInstance[offset] & ~0xc0) << 24;
                length |= RegistryManager.filterInstance[offset + 1] << 16;
                length |= RegistryManager.filterInstance[offset + 2] << 8;
                length |= RegistryManager.filterInstance[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            // Length counts bytes, so 258 bytes decode to 129 UTF-16 characters.
            string s = System.Text.Encoding.Unicode.GetString(RegistryManager.filterInstance, offset, length);
            // Interning returns one shared instance for equal strings.
            return string.Intern(s);
        }
    }
}
