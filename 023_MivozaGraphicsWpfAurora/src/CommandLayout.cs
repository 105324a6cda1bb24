/*
 * Keeps a byte table read once from an embedded resource and returns strings stored in it, each a
 * length prefix followed by UTF-16 text. Other classes pass fixed offsets into it to get exception
 * messages.
 */
using System;
using System.Reflection;
using System.Security;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class CommandLayout
    {
        #region Internal Static Fields

        /// <summary>
        /// Filled by the static constructor before any lookup; every offset passed to SearchPackage
        /// indexes this table.
        /// </summary>
        internal static readonly byte[] urlPosition;

        #endregion

        #region Static Constructors

        static CommandLayout()
        {
            if (CommandLayout.urlPosition == null)
            {
                string assemblyName = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                // The resource name is kept Base64-encoded and is decoded to UTF-8 text before the
                // lookup.
                byte[] data = Convert.FromBase64String(assemblyName);
                assemblyName = Encoding.UTF8.GetString(data, 0, data.Length);

                System.IO.Stream assemblyData = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyName);
                CommandLayout.urlPosition = ServerDesigner.DisableDevice(97L, assemblyData);
            }
        }

        #endregion

        #region Internal Methods

        internal static string SearchPackage(int offset)
        {
            int stringLength = 0;

            // A first byte with the top bit clear is a one-byte length from 0 to 127, so 0x0A
            // means ten bytes follow.
            if ((CommandLayout.urlPosition[offset] & 0x80) == 0)
            {
                stringLength = (CommandLayout.urlPosition[offset]);
                offset += 1;
            }
            else if ((CommandLayout.urlPosition[offset] & 0x40) == 0)
            {
                // The bit pattern 10 at the top gives a 14-bit length over two bytes, so 0x81 0x02
                // yields 258. Otherwise the low six bits start a 30-bit length over four bytes.
                stringLength = ((CommandLayout.urlPosition[offset] & ~0x80) << 8);
                stringLength |= CommandLayout.urlPosition[offset + 1];
                offset += 2;
            }
            else
            {
                stringLength = ((CommandLayout.urlPosition[offset] & ~0xC0) << 24);
                stringLength |= (CommandLayout.urlPosition[offset + 1] << 16);
                stringLength |= (CommandLayout.urlPosition[offset + 2] << 8);
                stringLength |= (CommandLayout.urlPosition[offset + 3]);
                offset += 4;
            }

            if (stringLength < 1)
                return string.Empty;

            // The length counts bytes, not characters, so ten bytes decode to five UTF-16
            // characters; the result is interned.
            string value = Encoding.Unicode.GetString(CommandLayout.urlPosition, offset, stringLength);

            return string.Intern(value);
        }

        #endregion
    }
}
