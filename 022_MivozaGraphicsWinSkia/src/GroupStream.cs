/*
 * Loads one embedded resource when the type is initialized, runs it through
 * MethodLayout.ReduceProcess, and keeps the resulting byte table for the rest of the process.
 * OrderCondition then reads length-prefixed UTF-16 strings out of that table by byte offset, so
 * every call depends on the static constructor having succeeded.
 */
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Runtime;
using System.Security;
using System.IO;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.IO.Compression;
using System;
using Microsoft.Win32;
namespace Mivoza.Graphics.Win.Skia {
internal class GroupStream {
    internal static readonly byte[] outputAvailable;
    static GroupStream() {
        if (outputAvailable == null) {
            string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
            // The resource name is stored as Base64 and turned back into UTF-8 text before the
            // manifest lookup.
            byte[] nameBytes = System.Convert.FromBase64String(resourceName);
            resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
            System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            outputAvailable = MethodLayout.ReduceProcess(97, resourceStream);
        }
    }
    internal static string OrderCondition(int offset) {
        int length = 0;
        // The top bits of the first byte set the prefix width. A clear top bit gives a 1-byte
        // length, so 0x0A means 10 bytes. Bits 10 give a 14-bit big-endian length over 2 bytes, so
        // 0x81 0x10 gives 272. Bits 11 give a 30-bit length over 4 bytes.
        if ((GroupStream.outputAvailable[offset] & 0x80) == 0) {
            length = GroupStream.outputAvailable[offset];
            offset++;
        }
        else if ((GroupStream.outputAvailable[offset] & 0x40) == 0) {
            length = (GroupStream.outputAvailable[offset] & ~0x80) << 8;
            length |= GroupStream.outputAvailable[offset + 1];
            offset += 2;
        }
        else {
            length = (GroupStream.outputAvailable[offset] & ~0xc0) << 24;
            length |= GroupStream.outputAvailable[offset + 1] << 16;
            length |= GroupStream.outputAvailable[offset + 2] << 8;
            length |= GroupStream.outputAvailable[offset + 3];
            offset += 4;
        }
        // The length counts bytes, not characters, and a zero length returns an empty string
        // without reading the table.
        if (length < 1) return string.Empty;
        string text = System.Text.Encoding.Unicode.GetString(GroupStream.outputAvailable, offset, length);
        // Interning lets repeated lookups of equal text share one string instance.
        return string.Intern(text);
    }
}
}
