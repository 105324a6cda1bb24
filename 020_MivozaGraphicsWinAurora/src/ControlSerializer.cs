/*
 * Loads a byte table once from an embedded resource and returns strings stored in it by offset.
 * The static constructor fills the table before any call to ConnectStream, which reads a
 * variable-length byte count at the offset and decodes the bytes after it as UTF-16 text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class ControlSerializer
    {
        #region Constructors

        static ControlSerializer()
        {
            if (ControlSerializer.activeManager == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";

                byte[] resourceNameBytes = Convert.FromBase64String(resourceName);

                resourceName = Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);

                // The resource name comes from the Base64 text above, decoded as UTF-8. The stream
                // and the constant are then passed to ConditionResolver.ClearAssembly, whose
                // result becomes the table.
                Stream assemblyStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                ControlSerializer.activeManager = ConditionResolver.ClearAssembly(97L, assemblyStream);
            }
        }

        #endregion Constructors

        #region Static Methods

        internal static string ConnectStream(int position)
        {
            int length = 0;

            // If the high bit is clear, one byte holds a count of 0 to 127. If the top bits are
            // 10, two bytes hold a 14-bit count, so 0x81 0x02 gives 258. Otherwise four bytes hold
            // a 30-bit count.
            if ((ControlSerializer.activeManager[position] & 0x80) == 0)
            {
                length = ControlSerializer.activeManager[position];
                position += 1;
            }

            else if ((ControlSerializer.activeManager[position] & 0x40) == 0)
            {
                length = (ControlSerializer.activeManager[position] & (~0x80)) << 8;
                length |= ControlSerializer.activeManager[position + 1];

                position += 2;
            }

            else
            {
                length = (ControlSerializer.activeManager[position] & (~0xc0)) << 24;
                length |= ControlSerializer.activeManager[position + 1] << 16;
                length |= ControlSerializer.activeManager[position + 2] << 8;
                length |= ControlSerializer.activeManager[position + 3];

                position += 4;
            }

            // The count is in bytes, so 258 yields 129 characters. A zero count returns an empty
            // string.
            if (length < 1)
            {
                return string.Empty;
            }

            string value = Encoding.Unicode.GetString(ControlSerializer.activeManager, position, length);

            // Interning lets repeated reads of one entry share a single string instance.
            return string.Intern(value);
        }

        #endregion Static Methods

        #region Static Fields

        internal static readonly byte[] activeManager;

        #endregion Static Fields
    }
}
