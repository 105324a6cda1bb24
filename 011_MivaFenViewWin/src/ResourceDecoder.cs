/*
 * Turns an embedded resource stream into plain bytes according to a flag byte in its header: DES
 * decryption, deflate decompression, both, or neither. DecodeCore does the work in shared static
 * MemoryStream buffers, so DecodeLocked wraps it in a lock. Decode falls back to an unlocked call
 * when locking raises HostProtectionException. The result comes from ToArray, which copies, so
 * callers never hold the shared buffers.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace MivaFen.View.Win;

internal class ResourceDecoder
{
    private static readonly object syncRoot;

    private static readonly int decryptBufferCapacity;

    private static readonly int inflateBufferCapacity;

    private static readonly MemoryStream decryptBuffer;

    private static readonly MemoryStream inflateBuffer;

    private static readonly byte reserved;

    static ResourceDecoder()
    {
        decryptBuffer = null;
        inflateBuffer = null;
        decryptBufferCapacity = int.MaxValue;
        inflateBufferCapacity = int.MinValue;
        decryptBuffer = new MemoryStream(0);
        inflateBuffer = new MemoryStream(0);
        syncRoot = new object();
    }

    /// <summary>
    /// Returns the part of the full name before the first comma, or the whole name when there is no
    /// comma.
    /// </summary>
    private static string GetAssemblyShortName(Assembly assembly)
    {
        string text = assembly.FullName;
        int index;
        if ((index = text.IndexOf(',')) >= 0)
        {
            text = text.Substring(0, index);
        }
        return text;
    }

    /// <summary>
    /// Parses the 16 hex digits after PublicKeyToken= into a long, then reverses the little-endian
    /// bytes so they follow the text order: 0102030405060708 becomes bytes 01 to 08. A null token
    /// or any parse failure returns null.
    /// </summary>
    private static byte[] GetPublicKeyToken(Assembly assembly)
    {
        try
        {
            string text = assembly.FullName;
            int index = text.IndexOf("PublicKeyToken=");
            if (index < 0)
            {
                index = text.IndexOf("publickeytoken=");
            }
            if (index < 0)
            {
                return null;
            }
            index += 15;
            if (text[index] == 'n' || text[index] == 'N')
            {
                return null;
            }
            string tokenText = text.Substring(index, 16);
            long token = long.Parse(tokenText, NumberStyles.HexNumber);
            byte[] bytes = BitConverter.GetBytes(token);
            Array.Reverse(bytes);
            return bytes;
        }
        catch
        {
        }
        return null;
    }

    internal static byte[] DecodeLocked(Stream input)
    {
        byte[] result;
        lock (syncRoot)
        {
            result = DecodeCore(97L, input);
        }
        return result;
    }

    internal static byte[] Decode(long seed, Stream input)
    {
        try
        {
            return DecodeLocked(input);
        }
        catch (HostProtectionException)
        {
            return DecodeCore(97L, input);
        }
    }

    internal static byte[] DecodeCore(long seed, Stream input)
    {
        Stream source = input;
        MemoryStream output = null;
        // Skips three header bytes before the flag byte.
        for (int i = 1; i < 4; i++)
        {
            input.ReadByte();
        }
        ushort flags = (ushort)input.ReadByte();
        // Flags are tested on the complemented byte, so a feature is on when its stored bit is
        // clear. A stored 0xF5 complements to 0x0A, which sets both 2 and 8, so the data is
        // decrypted and then inflated.
        flags = (ushort)(~flags);
        if ((flags & 2u) != 0)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] iv = new byte[8];
            // The header then holds an 8-byte IV followed by an 8-byte key. When the key bytes are
            // all zero, the assembly's public key token is used instead.
            input.Read(iv, 0, 8);
            des.IV = iv;
            byte[] key = new byte[8];
            input.Read(key, 0, 8);
            bool keyIsEmpty = true;
            foreach (byte b in key)
            {
                if (b != 0)
                {
                    keyIsEmpty = false;
                    break;
                }
            }
            if (keyIsEmpty)
            {
                key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
            }
            des.Key = key;
            if (decryptBuffer == null)
            {
                if (decryptBufferCapacity == int.MaxValue)
                {
                    decryptBuffer.Capacity = (int)input.Length;
                }
                else
                {
                    decryptBuffer.Capacity = decryptBufferCapacity;
                }
            }
            decryptBuffer.Position = 0L;
            ICryptoTransform decryptor = des.CreateDecryptor();
            int blockSize = decryptor.InputBlockSize;
            byte[] outputBlock = new byte[decryptor.OutputBlockSize];
            byte[] inputBlock = new byte[decryptor.InputBlockSize];
            int position;
            // Whole blocks are decrypted while at least one more byte follows them; the last 1 to
            // 8 bytes go to TransformFinalBlock, which also strips padding. With ciphertext from
            // position 20 to length 44, the blocks at 20 and 28 go through the loop and the block
            // at 36 is final.
            for (position = (int)input.Position; position + blockSize < input.Length; position += blockSize)
            {
                input.Read(inputBlock, 0, blockSize);
                int count = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
                decryptBuffer.Write(outputBlock, 0, count);
            }
            input.Read(inputBlock, 0, (int)(input.Length - (long)position));
            byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - (long)position));
            decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
            // If inflation is also flagged, it reads the decrypted bytes rather than the raw
            // input.
            source = decryptBuffer;
            source.Position = 0L;
            output = decryptBuffer;
        }
        if ((flags & 8u) != 0)
        {
            if (inflateBuffer == null)
            {
                if (inflateBufferCapacity == int.MinValue)
                {
                    inflateBuffer.Capacity = (int)source.Length * 2;
                }
                else
                {
                    inflateBuffer.Capacity = inflateBufferCapacity;
                }
            }
            inflateBuffer.Position = 0L;
            // DeflateStream expects raw deflate data with no zlib header.
            DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
            int bufferSize = 1000;
            byte[] buffer = new byte[bufferSize];
            int read;
            // The loop ends at the first read that returns fewer than 1000 bytes.
            do
            {
                read = deflateStream.Read(buffer, 0, bufferSize);
                if (read > 0)
                {
                    inflateBuffer.Write(buffer, 0, read);
                }
            }
            while (read >= bufferSize);
            output = inflateBuffer;
        }
        if (output != null)
        {
            return output.ToArray();
        }
        // With neither flag set, the rest of the input after the header is returned unchanged.
        byte[] remaining = new byte[input.Length - input.Position];
        input.Read(remaining, 0, remaining.Length);
        return remaining;
    }
}
