/*
 * Loads a second byte table once per type from another embedded resource, the same way
 * IconConverterContextEditor does, and reads typed constants out of it by byte offset. Numbers
 * come straight from BitConverter at the given offset, in the machine's byte order. ToggleDatabase
 * copies a length-prefixed run of raw bytes into a caller's array. FreeBlock reads its split
 * thresholds through SaveLine.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Inspector
{
    internal class PaneManagerContextEditor
    {
        internal readonly int managerInitialized;
        internal static readonly byte[] lineAvailable;

        static PaneManagerContextEditor()
        {
            if (lineAvailable == null)
            {
                var resourceName = "WGZpbml1bS5QZGYuSW5zcGVjdG9yJQ==";
                var nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                lineAvailable = DeviceInvokerContextEditor.DisposeMethod(97, stream);
            }
        }

        /// <summary>
        /// Offsets are byte positions, not indexes of ints, so SaveLine(456) and SaveLine(460) read
        /// adjacent 4-byte values.
        /// </summary>
        internal static int SaveLine(int offset)
        {
            return BitConverter.ToInt32(PaneManagerContextEditor.lineAvailable, offset);
        }

        internal static long RebuildAddin(int offset)
        {
            return BitConverter.ToInt64(PaneManagerContextEditor.lineAvailable, offset);
        }

        internal static float ReplaceComponent(int offset)
        {
            return BitConverter.ToSingle(PaneManagerContextEditor.lineAvailable, offset);
        }

        internal static double AttachDrive(int offset)
        {
            return BitConverter.ToDouble(PaneManagerContextEditor.lineAvailable, offset);
        }

        /// <summary>
        /// Uses the same length prefix as NavigateXmlFile, but here the length counts the bytes
        /// copied into destination from index 0. Destination must therefore be a primitive array
        /// holding at least that many bytes; for example, a prefix of 0x08 exactly fills an int[2].
        /// </summary>
        internal static void ToggleDatabase(Array destination, int offset)
        {
            var length = 0;
            if ((PaneManagerContextEditor.lineAvailable[offset] & 128) == 0)
            {
                length = PaneManagerContextEditor.lineAvailable[offset];
                offset += 1;
            }
            else if ((PaneManagerContextEditor.lineAvailable[offset] & 64) == 0)
            {
                length = (PaneManagerContextEditor.lineAvailable[offset] & ~128) << 8;
                length |= PaneManagerContextEditor.lineAvailable[offset + 1];
                offset += 2;
            }
            else
            {
                length = (PaneManagerContextEditor.lineAvailable[offset] & ~192) << 24;
                length |= PaneManagerContextEditor.lineAvailable[offset + 1] << 16;
                length |= PaneManagerContextEditor.lineAvailable[offset + 2] << 8;
                length |= PaneManagerContextEditor.lineAvailable[offset + 3];
                offset += 4;
            }

            // A zero length leaves destination untouched.
            if (length < 1) return;
            Buffer.BlockCopy(PaneManagerContextEditor.lineAvailable, offset, destination, 0, length);
        }
    }
}
