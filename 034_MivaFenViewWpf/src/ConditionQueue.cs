/*
 * Loads a byte table from an embedded manifest resource once, in the static constructor, and
 * returns length-prefixed UTF-16 strings from it by byte offset, interning each result. The
 * resource name is decoded from a Base64 literal at run time, and the stream passes through
 * MemorySerializer before use.
 */
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class ConditionQueue
    {
        internal static readonly byte[] activeCancel;

        static ConditionQueue()
        {
            if (ConditionQueue.activeCancel == null)
            {
                string resourceBase64 = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
                byte[] b = System.Convert.FromBase64String(resourceBase64);
                resourceBase64 = Encoding.UTF8.GetString(b, 0, b.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceBase64);
                ConditionQueue.activeCancel = MemorySerializer.FormatResource(97, stream);
            }
        }

        /// <summary>
        /// The prefix byte picks the length size: top bit clear gives a one-byte length up to 127;
        /// top bits 10 give a 14-bit length over two bytes; top bits 11 give a 30-bit length over
        /// four. The length counts bytes, so prefix 0x81 0x04 means 260 bytes, or 130 characters. A
        /// zero length returns an empty string.
        /// </summary>
        internal static string RebuildConfig(int offset)
        {
            int sourceLengthBytes = 0;
            if ((ConditionQueue.activeCancel[offset] & 0x80) == 0)
            {
                sourceLengthBytes = ConditionQueue.activeCancel[offset];
                offset += 1;
            }
            else if ((ConditionQueue.activeCancel[offset] & 0x40) == 0)
            {
                sourceLengthBytes = ((ConditionQueue.activeCancel[offset] & (~0x80)) << 8);
                sourceLengthBytes |= ConditionQueue.activeCancel[offset + 1];
                offset += 2;
            }
            else
            {
                sourceLengthBytes = ((ConditionQueue.activeCancel[offset] & (~0xC0)) << 24);
                sourceLengthBytes |= ((ConditionQueue.activeCancel[offset + 1]) << 16);
                sourceLengthBytes |= ((ConditionQueue.activeCancel[offset + 2]) << 8);
                sourceLengthBytes |= ConditionQueue.activeCancel[offset + 3];
                offset += 4;
            }
            if (sourceLengthBytes < 1)
                return string.Empty;
            string result = Encoding.Unicode.GetString(ConditionQueue.activeCancel, offset, sourceLengthBytes);
            return string.Intern(result);
        }
    }
}
