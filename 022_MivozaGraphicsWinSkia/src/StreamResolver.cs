/*
 * Loads an embedded resource stream when the type is first used, passes it with a fixed code to
 * TeltanexInvoker.SaveNode, and keeps the returned bytes in a static array. DeployAspect then
 * reads a length-prefixed UTF-16 string from that array at a given offset and returns it interned.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Skia
{
    internal class StreamResolver
    {
        static StreamResolver()
        {
            const string encodedNamedPackage = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
            byte[] rawPackageName = Convert.FromBase64String(encodedNamedPackage);
            string packageName = Encoding.UTF8.GetString(rawPackageName, 0, rawPackageName.Length);

            // The resource name comes from the text decoded above. GetManifestResourceStream
            // returns null if no resource has that name.
            Stream validationStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(packageName);

            versionAvailable = TeltanexInvoker.SaveNode(0x61, validationStream);
        }

        internal static readonly byte[] versionAvailable;

        internal static string DeployAspect(int versionAvailable)
        {
            int len = 0;

            // High bit clear means a one-byte length of 0 to 127; for example, byte 0x0A gives len
            // 10.
            if ((StreamResolver.versionAvailable[versionAvailable] & 0x80) == 0)
            {
                len = StreamResolver.versionAvailable[versionAvailable];
                versionAvailable += 1;
            }
            else if ((StreamResolver.versionAvailable[versionAvailable] & 0x40) == 0)
            {
                // Bits 10 give a 14-bit big-endian length over two bytes; for example, 0x81 0x02
                // gives (0x01 << 8) | 0x02 = 258.
                len = (StreamResolver.versionAvailable[versionAvailable] & ~0xC0) << 8;
                len |= StreamResolver.versionAvailable[versionAvailable + 1];
                versionAvailable += 2;
            }
            else
            {
                // Bits 11 give a 30-bit big-endian length over four bytes.
                len = (StreamResolver.versionAvailable[versionAvailable] & ~0xC0) << 24;
                len |= StreamResolver.versionAvailable[versionAvailable + 1] << 16;
                len |= StreamResolver.versionAvailable[versionAvailable + 2] << 8;
                len |= StreamResolver.versionAvailable[versionAvailable + 3];
                versionAvailable += 4;
            }

            // A zero length returns an empty string without reading any text bytes.
            if (len < 1)
            {
                return string.Empty;
            }

            // len counts bytes, not characters; UTF-16 uses two bytes per character, so len 10
            // yields 5 characters.
            string resProcessor = Encoding.Unicode.GetString(StreamResolver.versionAvailable, versionAvailable, len);
            return string.Intern(resProcessor);
        }
    }
}
