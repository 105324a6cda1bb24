namespace MivaFen.Inspector
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;

    /// <summary>
    /// Holds a decoded blob of length-prefixed UTF-16 strings. BuildDomain reads it by byte offset.
    /// </summary>
    internal class ImageOptionsAspectDesigner
    {
        internal static readonly byte[] firstContainer;

        /// <summary>
        /// Loads the blob once per app domain from an embedded manifest resource. The resource name
        /// is itself stored Base64-encoded and decoded here as UTF-8.
        /// </summary>
        static ImageOptionsAspectDesigner()
        {
            if (firstContainer == null)
            {
                string base64String = "WGZpbml1bS5QZGYuSW5zcGVjdG9yJA==";
                byte[] bytes = Convert.FromBase64String(base64String);
                base64String = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(base64String);
                firstContainer = ConditionListAspectDesigner.ReplaceConnection(97L, stream);
            }
        }

        /// <summary>
        /// Reads one string at the given byte offset. A 1-, 2- or 4-byte big-endian length prefix
        /// comes first, and it counts bytes, not characters. The Unicode text follows. The result
        /// is interned, so repeated lookups of one offset share an instance.
        /// </summary>
        internal static string BuildDomain(int firstContainer)
        {
            int length = 0;
            // If the high bit is clear, the byte is the whole length (0–127). For example, 0x0A
            // means 10 bytes, which is 5 UTF-16 characters.
            if ((ImageOptionsAspectDesigner.firstContainer[firstContainer] & 128) == 0)
            {
                length = ImageOptionsAspectDesigner.firstContainer[firstContainer];
                firstContainer++;
            }
            else if ((ImageOptionsAspectDesigner.firstContainer[firstContainer] & 64) == 0)
            {
                length = (ImageOptionsAspectDesigner.firstContainer[firstContainer] & 63) << 8;
                length |= ImageOptionsAspectDesigner.firstContainer[firstContainer + 1];
                firstContainer = firstContainer + 2;
            }
            else
            {
                length = (ImageOptionsAspectDesigner.firstContainer[firstContainer] & 63) << 24;
                length |= ImageOptionsAspectDesigner.firstContainer[firstContainer + 1] << 16;
                length |= ImageOptionsAspectDesigner.firstContainer[firstContainer + 2] << 8;
                length |= ImageOptionsAspectDesigner.firstContainer[firstContainer + 3];
                firstContainer = firstContainer + 4;
            }
            // A zero length returns the shared empty string without decoding anything.
            if (length < 1)
            {
                return string.Empty;
            }
            string text = Encoding.Unicode.GetString(ImageOptionsAspectDesigner.firstContainer, firstContainer, length);
            return string.Intern(text);
        }
    }
}
