/*
 * Unpacks a byte payload from a stream. The payload has three ignored bytes and an inverted flags
 * byte, then data that is optionally DES-decrypted and then optionally Deflate-decompressed, and
 * it comes back as a new array. Two static MemoryStreams are shared as scratch space and emptied
 * at each use. ExtractFunction therefore runs the decode under a lock. OpenCondition retries
 * without the lock if taking it raises HostProtectionException.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Globalization;

namespace Mivoza.Graphics.Wpf.Aurora;

internal class ProjectSettings
{
    static ProjectSettings()
    {
        decryptBuffer = null;

        decompressBuffer = null;

        decryptCapacity = int.MaxValue;

        decompressCapacity = int.MinValue;

        decryptBuffer = new MemoryStream(0);
        decompressBuffer = new MemoryStream(0);

        syncRoot = new object();
    }

    public ProjectSettings()
    {
    }

    /// <summary>
    /// Takes the 16 hex digits after "PublicKeyToken=" in the assembly's full name and turns them
    /// into 8 bytes. Returns null when there is no token, when the token is "null" or when parsing
    /// fails.
    /// </summary>
    private static byte[] GetPublicKeyToken(Assembly assembly)
    {
        try
        {
            string fullName = assembly.FullName;
            int index = fullName.IndexOf("PublicKeyToken=");
            if (index < 0)
                index = fullName.IndexOf("publickeytoken=");
            if (index < 0)
                // PublicKeyToken was not found, assembly should be unsigned
                return null;
            // 15 is the length of "PublicKeyToken=", so index lands on the token's first
            // character; an 'n' there means the token is "null".
            index += 15;
            if (fullName[index] == 'n' || fullName[index] == 'N')
                return null;
            string tokenText = fullName.Substring(index, 16);
            long token = long.Parse(tokenText, NumberStyles.HexNumber);
            byte[] tokenBytes = BitConverter.GetBytes(token);
            // BitConverter gives the low byte first on a little-endian machine, so reversing puts
            // the bytes back in the text's order: "0011223344556677" becomes 00 11 22 33 44 55 66
            // 77.
            Array.Reverse(tokenBytes);
            return tokenBytes;
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Serializes use of the shared decryptBuffer and decompressBuffer.
    /// </summary>
    private static readonly object syncRoot;

    internal static byte[] ExtractFunction(Stream stream)
    {
        byte[] result;
        lock (syncRoot)
            result = AllocateDialog(97L, stream);
        return result;
    }

    internal static byte[] OpenCondition(long key, Stream stream)
    {
        try
        {
            return ExtractFunction(stream);
        }
        catch (HostProtectionException)
        {
            return AllocateDialog(97L, stream);
        }
    }

    private static readonly int decryptCapacity;

    private static readonly int decompressCapacity;

    /// <summary>
    /// Shared between calls and reset at each use; callers get a copy through ToArray, never the
    /// buffer itself.
    /// </summary>
    private static readonly MemoryStream decryptBuffer;

    private static readonly MemoryStream decompressBuffer;

    /// <summary>
    /// Expected layout: 3 ignored bytes and a flags byte. When encrypted, an 8-byte IV and an
    /// 8-byte key follow, and the rest of the stream is ciphertext.
    /// </summary>
    internal static byte[] AllocateDialog(long key, Stream stream)
    {
        Stream source = stream;

        MemoryStream result = null;

        // Skip the reserved data.
        // 3 byte reserved section.
        for (int index = 1; index < 4; index++)
            stream.ReadByte();

        // Read the flags byte.
        ushort flags = (ushort)stream.ReadByte();

        // Flags are stored inverted.
        flags = (ushort)~flags;

        // Example: a stored byte 0xF5 becomes 0xFF0A after inversion, which sets bits 2 and 8, so
        // the data is decrypted and then decompressed. At end of stream ReadByte gives -1, which
        // becomes 0 after inversion, so neither step runs.
        if ((flags & 2) != 0)
        {
            // Data is encrypted
            var des = new DESCryptoServiceProvider();

            // Read and set the IV
            var iv = new byte[8];
            stream.Read(iv, 0, 8);
            des.IV = iv;

            //
            // Grab the key
            //
            var keyBytes = new byte[8];
            stream.Read(keyBytes, 0, 8);

            // Check for zero key
            bool isZeroKey = true;
            foreach (byte keyByte in keyBytes)
            {
                if (keyByte != 0)
                {
                    isZeroKey = false;
                    break;
                }
            }

            if (isZeroKey)
                // We have a zero key.  Use the assembly's public key token.
                keyBytes = GetPublicKeyToken(Assembly.GetExecutingAssembly());

            des.Key = keyBytes;

            if (decryptBuffer == null)
            {
                if (decryptCapacity == int.MaxValue)
                    // Default to the length of the stream
                    decryptBuffer.Capacity = (int)stream.Length;
                else
                    decryptBuffer.Capacity = decryptCapacity;
            }

            // Emptied before use so that output from an earlier call does not remain in front of
            // this one's.
            decryptBuffer.Position = 0L;
            decryptBuffer.SetLength(0L);

            // Decrypt the data
            {
                ICryptoTransform decryptor = des.CreateDecryptor();
                int inputBlockSize = decryptor.InputBlockSize;
                var output = new byte[decryptor.OutputBlockSize];
                var input = new byte[decryptor.InputBlockSize];
                int position = (int) stream.Position;
                // The strict comparison keeps the last block, full or partial, for
                // TransformFinalBlock. With 24 bytes left and 8-byte blocks, two blocks go through
                // TransformBlock and the third through the final call.
                while (position + inputBlockSize < stream.Length)
                {
                    stream.Read(input, 0, inputBlockSize);
                    var written = decryptor.TransformBlock(input, 0, inputBlockSize, output, 0);
                    // Writes the returned count and not the block size, because the decryptor may
                    // emit fewer bytes than it took in.
                    decryptBuffer.Write(output, 0, written);
                    position += inputBlockSize;
                }

                stream.Read(input, 0, (int) (stream.Length - position));
                byte[] finalBlock = decryptor.TransformFinalBlock(input, 0, (int) (stream.Length - position));
                decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // The decrypted bytes, rewound to the start, become the input for the
                // decompression step.
                source = decryptBuffer;
                source.Position = 0L;
                result = decryptBuffer;
            }
        }

        // source is either the rewound decryptBuffer or the original stream, just past the flags
        // byte.
        if ((flags & 8) != 0)
        {
            // decompress
            if (decompressBuffer == null)
            {
                if (decompressCapacity == int.MinValue)
                    // Use a default guess
                    decompressBuffer.Capacity = (int) source.Length*2;
                else
                    decompressBuffer.Capacity = decompressCapacity;
            }

            decompressBuffer.Position = 0L;
            decompressBuffer.SetLength(0L);
            var inflater = new DeflateStream(source, CompressionMode.Decompress);
            int bufferSize = 1000;
            var buffer = new byte[bufferSize];
            int read;
            // Reads in 1000-byte chunks and stops after the first read that returns fewer than
            // 1000 bytes.
            do
            {
                read = inflater.Read(buffer, 0, bufferSize);
                if (read > 0)
                    decompressBuffer.Write(buffer, 0, read);
            } while (read >= bufferSize);

            // When both flags are set, the decompressed output replaces the decrypted output as
            // the result.
            result = decompressBuffer;
        }

        // ToArray copies the shared buffer, so the next call can reset it without changing arrays
        // already returned.
        if (result != null)
            return result.ToArray();
        else
            // The stream was not encrypted or compressed.
        {
            // With neither flag set, everything after the 4 header bytes is returned as it is.
            var remaining = new byte[stream.Length - stream.Position];
            stream.Read(remaining, 0, remaining.Length);
            return remaining;
        }
    }
}
