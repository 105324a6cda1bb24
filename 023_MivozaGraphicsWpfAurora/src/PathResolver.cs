using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.IO.Compression;

namespace Mivoza.Graphics.Wpf.Aurora
{
  /// <summary>
  /// Decrypts and decompresses embedded data streams in memory.
  /// </summary>
  internal class PathResolver
  {
    // Buffers for the decrypted and the decompressed data.
    private static readonly MemoryStream decryptedBuffer = new MemoryStream(0);
    private static readonly MemoryStream decompressedBuffer = new MemoryStream(0);

    // Prevent concurrent resolves.
    private static readonly Object resolveLock = new Object();

    // Gets the public key token of an assembly.
    private static byte[] DisconnectPage(Assembly assembly)
    {
      // Any parse failure, such as fewer than 16 characters after the marker, yields null instead
      // of an exception.
      try
      {
        // Get public key token from fully qualified name.
        string fullName = assembly.FullName;

        int index = fullName.IndexOf("PublicKeyToken=");

        if (index < 0)
        {
          index = fullName.IndexOf("publickeytoken=");
        }

        if (index < 0)
        {
          return null;
        }

        // 15 is the length of "PublicKeyToken=", so index now points at the first token character.
        index = index + 15;

        if (fullName[index] == 'n' || fullName[index] == 'N')
        {
          // Assembly is not signed and thus had no PublicKeyToken.
          return null;
        }

        string tokenText = fullName.Substring(index, 16);

        long token = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
        byte[] tokenBytes = BitConverter.GetBytes(token);

        // BitConverter follows machine byte order, so on little-endian hosts this restores the
        // order the hex text lists.
        Array.Reverse(tokenBytes);

        return tokenBytes;
      }
      catch
      {
      }

      return null;
    }

    /// <summary>
    /// Both output buffers are shared static streams, so calls are serialized. The array returned
    /// by ToArray is a copy, so it stays valid after the lock is released.
    /// </summary>
    internal static byte[] AllocateStub(Stream source)
    {
      byte[] result;

      // We use a lock mechanism to prevent multiple resolves in parallel (which are not supported).
      lock (PathResolver.resolveLock)
      {
        result = QuoteMethod(97, source);
      }

      return result;
    }

    internal static byte[] UncheckPlugin(long value, Stream source)
    {
      try
      {
        return AllocateStub(source);
      }
      catch (HostProtectionException)
      {
        return QuoteMethod(97, source);
      }
    }

    /// <summary>
    /// Header: three ignored bytes, then one settings byte stored inverted. When encrypted, an
    /// 8-byte IV and an 8-byte key come before the ciphertext. Decryption runs before inflation,
    /// and inflation reads the decrypted output.
    /// </summary>
    internal static byte[] QuoteMethod(long value, Stream source)
    {
      Stream data = source;
      MemoryStream result = null;

      // Skip the first three bytes.
      for (int i = 1; i < 4; i++)
      {
        int skipped = source.ReadByte();
      }

      // Read the inverted settings byte:
      // value 2: Is the data encrypted?
      // value 8: Is the data compressed?
      ushort settings = (ushort)source.ReadByte();

      // A stored 0xFF, or end of stream (-1), leaves both flags clear.
      settings = (ushort)~settings;

      if ((settings & 2) != 0)
      {
        // Decrypt rest of the data.
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        byte[] iv = new byte[8];

        int ivRead = source.Read(iv, 0, 8);

        des.IV = iv;

        byte[] key = new byte[8];

        int keyRead = source.Read(key, 0, 8);

        bool isEmptyKey = true;

        // Checking for null tokens (= just zeros) is enough.
        foreach (byte keyByte in key)
        {
          if (keyByte != 0)
          {
            isEmptyKey = false;
            break;
          }
        }

        if (isEmptyKey)
        {
          // Use the public key token of this assembly as key.
          key = DisconnectPage(Assembly.GetExecutingAssembly());
        }

        des.Key = key;

        // Write stream. (Reset it first.)
        decryptedBuffer.SetLength(0);

        // Create a decryptor to perform the stream transform.
        ICryptoTransform decryptor = des.CreateDecryptor();

        // The input and output block size is 64bits = 8bytes.
        int inputBlockSize = decryptor.InputBlockSize;

        int outputBlockSize = decryptor.OutputBlockSize;

        byte[] outputBlock = new byte[decryptor.OutputBlockSize];

        byte[] inputBlock = new byte[decryptor.InputBlockSize];

        int position = (int)source.Position;

        // Decrypt all blocks but the last one.
        while (position + inputBlockSize < source.Length)
        {
          int blockRead = source.Read(inputBlock, 0, inputBlockSize);
          int written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
          decryptedBuffer.Write(outputBlock, 0, written);
          position = position + inputBlockSize;
        }

        int lastRead = source.Read(inputBlock, 0, (int)(source.Length - position));

        // Handle the last block.
        byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(source.Length - position));
        decryptedBuffer.Write(finalBlock, 0, finalBlock.Length);

        // Use decrypted stream.
        data = decryptedBuffer;
        // Rewinds so the inflater reads the plaintext from the start.
        data.Position = 0;
        result = decryptedBuffer;
      }

      if ((settings & 8) != 0)
      {
        // Write stream. (Reset it first.)
        decompressedBuffer.SetLength(0);
        DeflateStream inflater = new DeflateStream(data, CompressionMode.Decompress);
        int bufferSize = 1000;
        byte[] buffer = new byte[bufferSize];
        int read;
        do
        {
          read = inflater.Read(buffer, 0, bufferSize);
          if (read > 0)
          {
            decompressedBuffer.Write(buffer, 0, read);
          }
        }
        while (read > 0);
        result = decompressedBuffer;
      }

      if (result != null)
        return result.ToArray();

      // With neither flag set, the bytes after the header are returned unchanged.
      byte[] rawData = new byte[source.Length - source.Position];
      int rawRead = source.Read(rawData, 0, rawData.Length);

      return rawData;
    }
  }
}
