/*
 * Turns a stream that starts with a small header into a byte array, first DES-decrypting and then
 * Deflate-inflating the payload as flag bits in the header require. ReduceProcess is the entry
 * point. It calls CleanActivator, which runs the work under a lock because UncheckFunction writes
 * into two static MemoryStreams shared by all callers. If the host throws HostProtectionException,
 * ReduceProcess retries without the lock. ViewImage supplies a key taken from the executing
 * assembly's public key token when the header's key bytes are all zero.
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
internal class MethodLayout {
    private static readonly Object syncRoot;
    /// <summary>
    /// These buffers are reused across calls: each use rewinds Position to 0 before writing, and
    /// ToArray copies the contents out.
    /// </summary>
    private static readonly System.IO.MemoryStream decryptBuffer, inflateBuffer;
    static MethodLayout() {
        decryptBuffer = new System.IO.MemoryStream(0);
        inflateBuffer = new System.IO.MemoryStream(0);
        syncRoot = new Object();
    }
    /// <summary>
    /// Reads the 16 hex digits after "PublicKeyToken=" in the assembly's full name and parses them
    /// as a long. It reverses that value's bytes, so on a little-endian machine they come out in
    /// the order the hex digits are written. It returns null when there is no token, when the token
    /// is null, or when parsing fails.
    /// </summary>
    private static byte[] ViewImage(System.Reflection.Assembly assembly) {
        try {
            string fullName = assembly.FullName;
            int index = fullName.IndexOf("PublicKeyToken=");
            if (index < 0) index = fullName.IndexOf("publickeytoken=");
            if (index < 0) {
                return null;
            }
            index += 15;
            // A value starting with n is the text "null", which an assembly without a strong name
            // reports.
            if (fullName[index] == 'n' || fullName[index] == 'N') return null;
            string tokenText = fullName.Substring(index, 16);
            long token = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
            byte[] tokenBytes = System.BitConverter.GetBytes(token);
            System.Array.Reverse(tokenBytes);
            return tokenBytes;
        }
        catch {
        }
        return null;
    }
    internal static byte[] CleanActivator(System.IO.Stream stream) {
        byte[] result;
        lock(MethodLayout.syncRoot) {
            result = UncheckFunction(97, stream);
        }
        return result;
    }
    internal static byte[] ReduceProcess(long seed, System.IO.Stream stream) {
        try {
            return CleanActivator(stream);
        }
        catch (System.Security.HostProtectionException) {
            return UncheckFunction(97, stream);
        }
    }
    internal static byte[] UncheckFunction(long seed, System.IO.Stream stream) {
        System.IO.Stream source = stream;
        System.IO.MemoryStream result = null;
        // The first three header bytes are read and discarded, and the fourth is the flag byte.
        for (int skip = 1; skip < 4; skip++) {
            stream.ReadByte();
        }
        ushort flags = (ushort) stream.ReadByte();
        // The flags are stored inverted. A header byte of 0xF5 becomes 0xFF0A, which sets both
        // 0x02 (decrypt) and 0x08 (inflate).
        flags = (ushort) ~flags;
        if ((flags & 0x02) != 0) {
            System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
            byte[] iv = new byte[8];
            stream.Read(iv, 0, 8);
            des.IV = iv;
            byte[] key = new byte[8];
            stream.Read(key, 0, 8);
            bool keyIsEmpty = true;
            foreach(byte value in key) {
                if (value != 0) {
                    keyIsEmpty = false;
                    break;
                }
            }
            // An all-zero key in the header means the key comes from the assembly's public key
            // token instead.
            if (keyIsEmpty) key = ViewImage(System.Reflection.Assembly.GetExecutingAssembly());
            des.Key = key;
            decryptBuffer.Position = 0;
            System.Security.Cryptography.ICryptoTransform decryptor = des.CreateDecryptor();
            int blockSize = decryptor.InputBlockSize;
            byte[] outputBlock = new byte[decryptor.OutputBlockSize];
            byte[] inputBlock = new byte[decryptor.InputBlockSize];
            int position = (int) stream.Position;
            // Take 8-byte DES blocks, with ciphertext starting at byte 20 of a 44-byte stream. The
            // loop handles positions 20 and 28 and stops at 36, leaving the last 8 bytes for
            // TransformFinalBlock, which handles the padding.
            for (; (position + blockSize) < stream.Length; position += blockSize) {
                stream.Read(inputBlock, 0, blockSize);
                int written = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
                decryptBuffer.Write(outputBlock, 0, written);
            }
            stream.Read(inputBlock, 0, (int)(stream.Length - position));
            byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
            decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
            // When decryption ran, inflation below reads from the decrypted buffer; otherwise it
            // reads straight from the input stream.
            source = decryptBuffer;
            source.Position = 0;
            result = decryptBuffer;
        }
        if ((flags & 0x08) != 0) {
            inflateBuffer.Position = 0;
            System.IO.Compression.DeflateStream inflater = new System.IO.Compression.DeflateStream(source, System.IO.Compression.CompressionMode.Decompress);
            int chunkSize = 1000;
            byte[] chunk = new byte[chunkSize];
            int read;
            do {
                read = inflater.Read(chunk, 0, chunkSize);
                if (read > 0) inflateBuffer.Write(chunk, 0, read);
            }
            while (read > 0);
            result = inflateBuffer;
        }
        // If neither flag was set, the rest of the stream after the header is returned unchanged.
        if (result != null) return result.ToArray();
        byte[] remaining = new byte[stream.Length - stream.Position];
        stream.Read(remaining, 0, remaining.Length);
        return remaining;
    }
}
}
