/*
 * Loads a byte table from an embedded resource through IconInvoker, once in the static
 * constructor, and reads length-prefixed UTF-16 strings from it by offset.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    using System;
    using System.IO;
    using System.Reflection;

    internal class SelectionEditor
    {
        internal static readonly byte[] outputToken;

        static SelectionEditor()
        {
            if (outputToken == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uR2RpJA==";
                byte[] decodedBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(decodedBytes, 0, decodedBytes.Length);

                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                outputToken = IconInvoker.SavePane(97L, stream);
            }
        }

        /// <summary>
        /// Reads a string at byte offset outputToken. The top bits of the first byte choose the
        /// prefix size: 0x05 gives length 5 with a 1-byte prefix, 0x81 0x02 gives (0x01 &lt;&lt; 8)
        /// | 0x02 = 258 with 2 bytes, and 11 in the top bits selects a 4-byte prefix with 30 bits
        /// of length. The length counts bytes, so 258 bytes decode to 129 characters.
        /// </summary>
        internal static string AttachClient(int outputToken)
        {
            int length = 0;

            if ((SelectionEditor.outputToken[outputToken] & 0x80) == 0)
            {
                length = SelectionEditor.outputToken[outputToken];
                ++outputToken;
            }
            else if ((SelectionEditor.outputToken[outputToken] & 0x40) == 0)
            {
                length = (SelectionEditor.outputToken[outputToken] & 0x7f) << 8;
                length |= SelectionEditor.outputToken[outputToken + 1];
                outputToken += 2;
            }
            else
            {
                length = (SelectionEditor.outputToken[outputToken] & 0x3f) << 24;
                length |= SelectionEditor.outputToken[outputToken + 1] << 16;
                length |= SelectionEditor.outputToken[outputToken + 2] << 8;
                length |= SelectionEditor.outputToken[outputToken + 3];
                outputToken += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            string result = System.Text.Encoding.Unicode.GetString(SelectionEditor.outputToken, outputToken, length);

            // Interning makes repeated reads of the same entry return one shared string instance.
            return string.Intern(result);
        }
    }
}
