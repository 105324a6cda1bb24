/*
 * Loads a byte table once from an embedded resource and reads length-prefixed UTF-16 strings from
 * it. The static constructor opens the resource, whose name is stored in Base64, and keeps what
 * SolutionTree.PublishEditor returns; UnregisterTextFile then decodes the string at a given
 * offset.
 */
using System;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
    internal class OutlineScope
    {
        internal static byte[] activeContainer;

        static OutlineScope()
        {
            if (activeContainer == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";
                byte[] resourceNameBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);

                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                activeContainer = SolutionTree.PublishEditor(97, resourceStream);
            }
        }
        internal static string UnregisterTextFile(int offset)
        {
            int length = 0;

            // High bit clear means a one-byte length from 0 to 127.
            if ((OutlineScope.activeContainer[offset] & 0x80) == 0)
            {
                length = OutlineScope.activeContainer[offset++];
            }
            else
            {
                // Prefix bits 10 give a two-byte, 14-bit big-endian length, e.g. 0x81 0x02 yields
                // 258; prefix 11 gives a four-byte, 30-bit length.
                if ((OutlineScope.activeContainer[offset] & 0x40) == 0)
                {
                    length |= (OutlineScope.activeContainer[offset++] & ~0x80) << 8;
                    length |= OutlineScope.activeContainer[offset++];
                }
                else
                {
                    length |= (OutlineScope.activeContainer[offset++] & ~0xC0) << 24;
                    length |= OutlineScope.activeContainer[offset++] << 16;
                    length |= OutlineScope.activeContainer[offset++] << 8;
                    length |= OutlineScope.activeContainer[offset++];
                }
            }

            if (length < 1) return string.Empty;
            
            // The length counts bytes, not characters, so 258 bytes decode to 129 UTF-16
            // little-endian characters.
            string text = System.Text.Encoding.Unicode.GetString(OutlineScope.activeContainer, offset, length);

            return text;
        }
    }
}
