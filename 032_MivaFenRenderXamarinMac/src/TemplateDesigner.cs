/*
 * Serves strings from a byte table that is read once from an embedded resource. The static
 * constructor builds the table. AllocateStore then treats its argument as a byte offset into the
 * table, reads a length prefix there and returns the bytes that follow as UTF-16 text. Other
 * classes hold only these offsets, so the table's layout must match them.
 */
using System;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Provides strings stored in an embedded resource.
    /// </summary>
    internal class TemplateDesigner
    {
        /// <summary>
        /// The decoded resource data.
        /// </summary>
        internal static byte[] firstFilter;

        /// <summary>
        /// Loads the resource data.
        /// </summary>
        static TemplateDesigner()
        {
            // The static constructor runs once, before the first member access, so the table is
            // ready before any AllocateStore call.
            if (firstFilter == null)
            {
                byte[] data;
                System.IO.Stream resourceStream;
                string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uTWFjJA==";

                // The manifest resource name is kept as Base64 and turned back into text through
                // UTF-8 before the lookup.
                data = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(data, 0, data.Length);

                resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // SplitToolbox skips three bytes and reads a flag byte. It returns the rest of the
                // stream, inverting every byte when the flag byte has bit 0x20 clear.
                firstFilter = ReferenceScope.SplitToolbox(97, resourceStream);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateDesigner"/> class.
        /// </summary>
        public TemplateDesigner()
        {
        }

        /// <summary>
        /// Fetches the string
        /// </summary>
        /// <param name="index">The Index.</param>
        /// <returns></returns>
        internal static string AllocateStore(int index)
        {
            int length;

            length = 0;

            // The prefix is one byte (0–127) when bit 7 is clear. With top bits 10 it is two bytes
            // holding a 14-bit length, and with top bits 11 it is four bytes holding a 30-bit
            // length. For example, 0x81 0x02 gives (0x01 << 8) | 0x02 = 258.
            if ((TemplateDesigner.firstFilter[index] & 0x80) == 0)
            {
                length = TemplateDesigner.firstFilter[index];
                index++;
            }
            else if ((TemplateDesigner.firstFilter[index] & 0x40) == 0)
            {
                length |= (TemplateDesigner.firstFilter[index] & ~0x80) << 8;
                length |= TemplateDesigner.firstFilter[index + 1];
                index += 2;
            }
            else
            {
                length |= (TemplateDesigner.firstFilter[index] & ~0xC0) << 24;
                length |= TemplateDesigner.firstFilter[index + 1] << 16;
                length |= TemplateDesigner.firstFilter[index + 2] << 8;
                length |= TemplateDesigner.firstFilter[index + 3];
                index += 4;
            }

            // A zero length returns an empty string without reading any text bytes.
            if (length < 1)
                return string.Empty;

            string text;
            // The length counts bytes, not characters, so each UTF-16 character uses two.
            text = System.Text.Encoding.Unicode.GetString(TemplateDesigner.firstFilter, index, length);

            return text;
        }
    }
}
