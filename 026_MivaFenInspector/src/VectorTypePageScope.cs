/*
 * Decodes the strings stored in the assembly. The static constructor loads one resource through
 * DomainServicePageScope into a shared byte table. PrintDrive then reads a length-prefixed UTF-16
 * string at a given offset, as EditorOptions.ToString does with offset 76.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
    internal class VectorTypePageScope
    {
        static VectorTypePageScope()
        {
            if (reasonMap == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuSW5zcGVjdG9yJA==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                reasonMap = DomainServicePageScope.ReduceStub(97L, resourceStream);
            }
        }

        /// <summary>
        /// Uses the same 1-, 2- or 4-byte length prefix as AssemblyTypePageScope.DisposeView, and
        /// the length counts bytes, not characters. Example: 0x04 followed by 48 00 69 00 gives
        /// "Hi". A zero length returns the empty string. Results are interned, so repeated calls
        /// return the same string instance.
        /// </summary>
        internal static string PrintDrive(int reasonMap)
        {
            int propStoreAvailable = 0;

            if ((VectorTypePageScope.reasonMap[reasonMap] & 0x80) == 0)
            {
                propStoreAvailable = VectorTypePageScope.reasonMap[reasonMap];
                reasonMap += 1;
            }
            else if ((VectorTypePageScope.reasonMap[reasonMap] & 0x40) == 0)
            {
                propStoreAvailable = (VectorTypePageScope.reasonMap[reasonMap] & ~0x80) << 8;
                propStoreAvailable |= VectorTypePageScope.reasonMap[reasonMap + 1];
                reasonMap += 2;
            }
            else
            {
                propStoreAvailable = (VectorTypePageScope.reasonMap[reasonMap] & ~0xC0) << 24;
                propStoreAvailable |= VectorTypePageScope.reasonMap[reasonMap + 1] << 16;
                propStoreAvailable |= VectorTypePageScope.reasonMap[reasonMap + 2] << 8;
                propStoreAvailable |= VectorTypePageScope.reasonMap[reasonMap + 3];
                reasonMap += 4;
            }

            if (propStoreAvailable < 1)
                return string.Empty;

            string previousId = System.Text.Encoding.Unicode.GetString(VectorTypePageScope.reasonMap, reasonMap, propStoreAvailable);
            return string.Intern(previousId);
        }

        internal static readonly byte[] reasonMap;
    }
}
