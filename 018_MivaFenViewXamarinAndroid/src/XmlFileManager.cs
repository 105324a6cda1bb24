/*
 * Loads a table of strings once, in the static constructor, from an embedded resource and hands
 * them out by byte offset. The resource name is decoded from a Base64 constant as UTF-8, and its
 * stream is run through IconSerializer.ListPath. DetachAction reads a length-prefixed UTF-16
 * string at an offset, as ResourceEditor.ToString does.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    class XmlFileManager
    {
        #region private fields

        /// <summary>
        /// Decoded table; DetachAction indexes it directly, so each offset must point at a length
        /// prefix.
        /// </summary>
        internal static byte[] lastNode;

        #endregion

        #region private methods

        static XmlFileManager()
        {
            if (lastNode == null)
            {
                const string chunks = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";

                byte[] byteArray = System.Convert.FromBase64String(chunks);
                string textA = Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);


                Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(textA);

                lastNode = IconSerializer.ListPath(int.Parse("97"), manifestResourceStream);
            }
        }

        #endregion

        #region internal methods

        internal static string DetachAction(int lastNode)
        {
            int length = 0;

            // Top bit clear: a one-byte length from 0 to 127.
            if ((XmlFileManager.lastNode[lastNode] & 0x80) == 0)
            {
                length = XmlFileManager.lastNode[lastNode];
                lastNode++;
            }
            else if ((XmlFileManager.lastNode[lastNode] & 0x40) == 0)
            {
                // Top bits 10: a 14-bit length over two bytes, e.g. 0x81 0x04 gives 260.
                length = (XmlFileManager.lastNode[lastNode] & ~0x80) << 8;
                length |= XmlFileManager.lastNode[lastNode + 1];
                lastNode += 2;
            }
            else
            {
                // Both top bits set: a 30-bit length over four bytes.
                length = (XmlFileManager.lastNode[lastNode] & ~0xC0) << 24;
                length |= XmlFileManager.lastNode[lastNode + 1] << 16;
                length |= XmlFileManager.lastNode[lastNode + 2] << 8;
                length |= XmlFileManager.lastNode[lastNode + 3];
                lastNode += 4;
            }

            // A zero length returns an empty string without reading text.
            if (length < 1)
            {
                return String.Empty;
            }

            // The length counts bytes, so 260 bytes give 130 UTF-16 characters.
            string text = Encoding.Unicode.GetString(XmlFileManager.lastNode, lastNode, length);

            return text;
        }

        #endregion

    } //End of class XmlFileManager

} //End of namespace MivaFen.View.Xamarin.Android
