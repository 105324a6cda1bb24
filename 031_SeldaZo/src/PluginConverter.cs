/*
 * Reads length-prefixed UTF-16 strings by offset from a byte table loaded once from an embedded
 * resource. The static constructor fills the shared table before any lookup, and BatchBuildDisk
 * reads a variable-width length at the given offset, then decodes that many bytes after it.
 */
using System;
using System.IO;

namespace SeldaZo
{
    internal class PluginConverter
    {
        internal static readonly byte[] nextPath;

        static PluginConverter()
        {
            if (nextPath == null)
            {
                String resourceName;
                Byte[] nameBytes;
                resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLldwZiQ=";
                nameBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream(resourceName);
                // The table comes from the resource stream through ServerType.RebuildGroup, with
                // 97 as its first argument.
                nextPath = ServerType.RebuildGroup(97L, resourceStream);
            }
        }

        static internal String BatchBuildDisk(Int32 nextPath)
        {
            Int32 start = 0;
            // A clear high bit means a one-byte length of 0 to 127, a top-bit pattern of 10 means
            // two bytes holding 14 bits, and 11 means four bytes holding 30 bits.
            if ((PluginConverter.nextPath[nextPath] & 0x80) == 0) {
                start = PluginConverter.nextPath[nextPath];
                nextPath++;
            }
            else if ((PluginConverter.nextPath[nextPath] & 0x40) == 0) {
                // For example, bytes 0x81 0x02 give (0x01 << 8) | 0x02 = 258 bytes, which decode
                // to 129 characters.
                start  =  (PluginConverter.nextPath[nextPath] & ~0x80) << 8;
                start |=  PluginConverter.nextPath[nextPath + 1];
                nextPath += 2;
            }
            else {
                start  =  (PluginConverter.nextPath[nextPath] & ~0xC0) << 24;
                start |=  PluginConverter.nextPath[nextPath + 1] << 16;
                start |=  PluginConverter.nextPath[nextPath + 2] << 8;
                start |=  PluginConverter.nextPath[nextPath + 3];
                nextPath += 4;
            }
            // A zero length returns the empty string without decoding anything.
            if (start < 1)
            {
                return String.Empty;
            }
            String text;
            text =  System.Text.Encoding.Unicode.GetString(PluginConverter.nextPath, nextPath, start);
            // Interning makes repeated lookups of equal text return one shared string instance.
            return  String.Intern(text);
        }
    }
}
