/*
 * Loads a decoded byte table from an embedded resource once, in the static constructor, and reads
 * values from it at offsets the caller gives. Fixed-width numbers are read through BitConverter,
 * and length-prefixed byte runs are copied into a caller's array. Other classes pass fixed offsets
 * into these readers, so the table's layout must match those offsets.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
    internal class AssemblyTypePageScope
    {
        /// <summary>
        /// Runs before any reader is used. The resource name is kept as Base64 and turned back into
        /// UTF-8 text before the lookup, and the resource stream goes to the shared decoder.
        /// </summary>
        static AssemblyTypePageScope()
        {
            if (reasonMap == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuSW5zcGVjdG9yJQ==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                reasonMap = DomainServicePageScope.ReduceStub(97L, resourceStream);
            }
        }

        /// <summary>
        /// Each reader takes a byte offset into the table and reads in the platform's byte order.
        /// BitConverter throws if the value would run past the end of the table.
        /// </summary>
        internal static int ToggleSolution(int reasonMap) { return BitConverter.ToInt32(AssemblyTypePageScope.reasonMap, reasonMap); }
        internal static long OpenResource(int reasonMap) { return BitConverter.ToInt64(AssemblyTypePageScope.reasonMap, reasonMap); }
        internal static float DeploySelection(int reasonMap) { return BitConverter.ToSingle(AssemblyTypePageScope.reasonMap, reasonMap); }
        internal static double OrderVector(int reasonMap) { return BitConverter.ToDouble(AssemblyTypePageScope.reasonMap, reasonMap); }


        /// <summary>
        /// Reads a big-endian length at childGenerator that is 1, 2 or 4 bytes long, chosen by the
        /// top two bits of the first byte, then copies that many following bytes into the start of
        /// the given array. Example: 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258, with the data
        /// starting two bytes later.
        /// </summary>
        internal static void DisposeView(Array reasonMap, int childGenerator)
        {
            int propStoreAvailable = 0;

            if ((AssemblyTypePageScope.reasonMap[childGenerator] & 0x80) == 0)
            {
                propStoreAvailable = AssemblyTypePageScope.reasonMap[childGenerator];
                childGenerator += 1;
            }
            else if ((AssemblyTypePageScope.reasonMap[childGenerator] & 0x40) == 0)
            {
                propStoreAvailable = (AssemblyTypePageScope.reasonMap[childGenerator] & ~0x80) << 8;
                propStoreAvailable |= AssemblyTypePageScope.reasonMap[childGenerator + 1];
                childGenerator += 2;
            }
            else
            {
                // Both top bits are set here, so masking with ~0xC0 keeps the low six bits as the
                // top of a 30-bit length.
                propStoreAvailable = (AssemblyTypePageScope.reasonMap[childGenerator] & ~0xC0) << 24;
                propStoreAvailable |= AssemblyTypePageScope.reasonMap[childGenerator + 1] << 16;
                propStoreAvailable |= AssemblyTypePageScope.reasonMap[childGenerator + 2] << 8;
                propStoreAvailable |= AssemblyTypePageScope.reasonMap[childGenerator + 3];
                childGenerator += 4;
            }

            // A zero length leaves the target array untouched.
            if (propStoreAvailable < 1)
                return;

            Buffer.BlockCopy(AssemblyTypePageScope.reasonMap, childGenerator, reasonMap, 0, propStoreAvailable);
        }

        internal static readonly byte[] reasonMap;
        internal readonly int childGenerator;
    }
}
