using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Skia
{
    internal class VectorType
    {
        /// <summary>
        /// Holds the whole decoded table. The static constructor fills it once, and lookups then
        /// read from it by byte offset.
        /// </summary>
        internal static readonly byte[] activeReason;

        static VectorType()
        {
            if (activeReason == null)
            {
                string activeHelper = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
                // The Base64 text gives the name of the manifest resource to open.
                byte[] array = Convert.FromBase64String(activeHelper);
                activeHelper = System.Text.Encoding.UTF8.GetString(array, 0, array.Length);
                Stream binWriter = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(activeHelper);
                activeReason = PluginDesigner.RemoveDrive(97L, binWriter);
            }
        }

        public VectorType()
        {
        }

        /// <summary>
        /// The argument is a byte offset into the table, not an entry number. The prefix sets the
        /// width of the length: if the top bit is clear it takes one byte (0 to 127), if the top
        /// bits are 10 it takes two bytes (14 bits), and if they are 11 it takes four bytes (30
        /// bits).
        /// </summary>
        internal static string SplitClient(int activeReason)
        {
            int length = 0;
            if ((VectorType.activeReason[activeReason] & 0x80) == 0)
            {
                length = VectorType.activeReason[activeReason];
                activeReason++;
            }
            else if ((VectorType.activeReason[activeReason] & 0x40) == 0)
            {
                // For example, bytes 0x81 0x2C give a length of 0x012C, which is 300 bytes or 150
                // UTF-16 characters.
                length = (VectorType.activeReason[activeReason] & ~0x80) << 8;
                length |= VectorType.activeReason[activeReason + 1];
                activeReason += 2;
            }
            else
            {
                length = (VectorType.activeReason[activeReason] & ~0xC0) << 24;
                length |= VectorType.activeReason[activeReason + 1] << 16;
                length |= VectorType.activeReason[activeReason + 2] << 8;
                length |= VectorType.activeReason[activeReason + 3];
                activeReason += 4;
            }

            // A zero length returns early, before anything past the prefix is read.
            if (length < 1)
                return string.Empty;

            string target = Encoding.Unicode.GetString(VectorType.activeReason, activeReason, length);
            // Interning makes repeated lookups of the same entry return one shared instance.
            return string.Intern(target);
        }
    }
}
