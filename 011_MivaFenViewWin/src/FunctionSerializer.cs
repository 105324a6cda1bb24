/*
 * Reads a payload stream with a four-byte header and returns its body as bytes. Flag bits in the
 * header decide whether the body is DES-decrypted, then deflate-decompressed. Both steps build
 * their output in two static MemoryStreams shared by all callers, so SelectDisk wraps ReduceGroup
 * in a lock; ReduceGroup itself takes none. When neither step runs, the rest of the stream is
 * returned unchanged.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.View.Win
{
  internal class FunctionSerializer
  {
    private static readonly object syncRoot = new object();
    private static readonly int decryptCapacity;
    private static readonly int inflateCapacity;
    private static readonly MemoryStream decryptBuffer;
    private static readonly MemoryStream inflateBuffer;
    private static readonly byte reserved;

    static FunctionSerializer()
    {
      MemoryStream memoryStream1 = (MemoryStream) null;
      MemoryStream memoryStream2 = (MemoryStream) null;
      FunctionSerializer.decryptCapacity = int.MaxValue;
      FunctionSerializer.inflateCapacity = int.MinValue;
      memoryStream1 = new MemoryStream(0);
      memoryStream2 = new MemoryStream(0);
      FunctionSerializer.decryptBuffer = memoryStream1;
      FunctionSerializer.inflateBuffer = memoryStream2;
    }

    /// <summary>
    /// Returns the simple name, the part of FullName before the first comma.
    /// </summary>
    private static string GetAssemblyName(Assembly assembly)
    {
      string fullName = assembly.FullName;
      int num = fullName.IndexOf(',');
      if (num >= 0)
        fullName = fullName.Substring(0, num);
      return fullName;
    }

    /// <summary>
    /// Finds "PublicKeyToken=" in either listed casing and returns null if it is absent or the
    /// value starts with n or N. Otherwise it parses 16 hex digits into a long. BitConverter yields
    /// the bytes lowest first on little-endian machines, and Reverse restores the written order, so
    /// "0123456789abcdef" gives 01 23 45 67 89 ab cd ef. Any parse failure returns null.
    /// </summary>
    private static byte[] GetPublicKeyToken(Assembly assembly)
    {
      try
      {
        string fullName = assembly.FullName;
        int num = fullName.IndexOf("PublicKeyToken=");
        if (num < 0)
          num = fullName.IndexOf("publickeytoken=");
        if (num < 0 || fullName[num + 15] == 'n' || fullName[num + 15] == 'N')
          return (byte[]) null;
        byte[] bytes = BitConverter.GetBytes(long.Parse(fullName.Substring(num + 15, 16), System.Globalization.NumberStyles.HexNumber));
        Array.Reverse((Array) bytes);
        return bytes;
      }
      catch
      {
      }
      return (byte[]) null;
    }

    /// <summary>
    /// The lock keeps concurrent calls from overwriting the shared buffers.
    /// </summary>
    internal static byte[] SelectDisk(Stream input)
    {
      lock (FunctionSerializer.syncRoot)
        return FunctionSerializer.ReduceGroup(97L, input);
    }

    /// <summary>
    /// If the locked path throws HostProtectionException, the same decoding is attempted again
    /// without the lock.
    /// </summary>
    internal static byte[] FindComponent(long id, Stream input)
    {
      try
      {
        return FunctionSerializer.SelectDisk(input);
      }
      catch (System.Security.HostProtectionException)
      {
        return FunctionSerializer.ReduceGroup(97L, input);
      }
    }

    /// <summary>
    /// Skips three header bytes and complements the fourth to get the flags. Value 2 selects DES
    /// and value 8 selects deflate. For example, a fourth byte of 0xF5 gives ~0xF5 &amp; 0xFF =
    /// 0x0A, so both steps run.
    /// </summary>
    internal static byte[] ReduceGroup(long id, Stream input)
    {
      Stream stream1 = input;
      MemoryStream memoryStream = (MemoryStream) null;
      for (int index = 1; index < 4; ++index)
        input.ReadByte();
      ushort flags = (ushort) (~input.ReadByte() & (int) byte.MaxValue);
      if (((int) flags & 2) != 0)
      {
        DESCryptoServiceProvider cryptoServiceProvider = new DESCryptoServiceProvider();
        // An 8-byte IV and then an 8-byte key follow the header.
        byte[] iv = new byte[8];
        int num2 = input.Read(iv, 0, 8);
        cryptoServiceProvider.IV = iv;
        byte[] key = new byte[8];
        int num3 = input.Read(key, 0, 8);
        bool flag = true;
        foreach (byte num4 in key)
        {
          if ((int) num4 != 0)
          {
            flag = false;
            break;
          }
        }
        // When every key byte read is zero, the key comes from the executing assembly's public key
        // token.
        if (flag)
          key = FunctionSerializer.GetPublicKeyToken(Assembly.GetExecutingAssembly());
        cryptoServiceProvider.Key = key;
        if (FunctionSerializer.decryptBuffer == null)
        {
          if (FunctionSerializer.decryptCapacity == int.MaxValue)
            FunctionSerializer.decryptBuffer.Capacity = (int) input.Length;
          else
            FunctionSerializer.decryptBuffer.Capacity = FunctionSerializer.decryptCapacity;
        }
        // Empties the shared buffer before reuse.
        FunctionSerializer.decryptBuffer.SetLength(0L);
        FunctionSerializer.decryptBuffer.Position = 0L;
        int length1;
        using (ICryptoTransform decryptor = cryptoServiceProvider.CreateDecryptor())
        {
          int inputBlockSize = decryptor.InputBlockSize;
          int outputBlockSize = decryptor.OutputBlockSize;
          byte[] outputBuffer = new byte[decryptor.OutputBlockSize];
          byte[] inputBuffer = new byte[decryptor.InputBlockSize];
          int position = (int) input.Position;
          // Whole blocks are fed while more than one block remains, leaving the last one for
          // TransformFinalBlock. With 8-byte blocks and 24 bytes left, two go through
          // TransformBlock and the last 8 through the final call.
          while ((long) (position + inputBlockSize) < input.Length)
          {
            int num5 = input.Read(inputBuffer, 0, inputBlockSize);
            int num6 = decryptor.TransformBlock(inputBuffer, 0, inputBlockSize, outputBuffer, 0);
            FunctionSerializer.decryptBuffer.Write(outputBuffer, 0, num6);
            position += inputBlockSize;
          }
          length1 = input.Read(inputBuffer, 0, (int) (input.Length - (long) position));
          byte[] finalBlock = decryptor.TransformFinalBlock(inputBuffer, 0, (int) (input.Length - (long) position));
          FunctionSerializer.decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
          // Decrypted data becomes the source for the decompression step.
          stream1 = (Stream) FunctionSerializer.decryptBuffer;
          stream1.Position = 0L;
          memoryStream = FunctionSerializer.decryptBuffer;
        }
      }
      int length2;
      Stream stream2 = stream1;
      // Decompression reads the decrypted buffer if decryption ran, otherwise the input from its
      // current position.
      if (((int) flags & 8) != 0)
      {
        if (FunctionSerializer.inflateBuffer == null)
        {
          if (FunctionSerializer.inflateCapacity == int.MinValue)
            FunctionSerializer.inflateBuffer.Capacity = (int) stream2.Length * 2;
          else
            FunctionSerializer.inflateBuffer.Capacity = FunctionSerializer.inflateCapacity;
        }
        FunctionSerializer.inflateBuffer.SetLength(0L);
        FunctionSerializer.inflateBuffer.Position = 0L;
        DeflateStream deflateStream = new DeflateStream(stream2, CompressionMode.Decompress);
        int length3 = 1000;
        byte[] buffer = new byte[length3];
        int count;
        do
        {
          count = deflateStream.Read(buffer, 0, length3);
          if (count > 0)
            FunctionSerializer.inflateBuffer.Write(buffer, 0, count);
        }
        while (count >= length3);
        memoryStream = FunctionSerializer.inflateBuffer;
      }
      // ToArray copies the bytes out, so callers never hold the shared buffer.
      if (memoryStream != null)
        return memoryStream.ToArray();
      byte[] remaining = new byte[(int) (input.Length - input.Position)];
      length2 = input.Read(remaining, 0, remaining.Length);
      return remaining;
    }
  }
}
