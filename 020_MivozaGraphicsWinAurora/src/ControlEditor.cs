#if !MIVOZA_UWP
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Win.Aurora
{
  internal class ControlEditor
  {
    private static readonly object syncRoot;
    private static readonly int decryptCapacity = Int32.MaxValue;
    private static readonly int inflateCapacity = Int32.MinValue;
    private static readonly MemoryStream decryptBuffer = null;
    private static readonly MemoryStream inflateBuffer = null;
    private static readonly byte reserved;

    static ControlEditor()
    {
      decryptBuffer = new MemoryStream(0);
      inflateBuffer = new MemoryStream(0);
      syncRoot = new object();
    }

    private static string GetAssemblyName(Assembly assembly)
    {
      string assemblyFullName = assembly.FullName;
      int assemblyNameLength = assemblyFullName.IndexOf(',');
      if (assemblyNameLength >= 0)
      {
        assemblyFullName = assemblyFullName.Substring(0, assemblyNameLength);
      }
      return assemblyFullName;
    }

    private static byte[] GetPublicKeyToken(Assembly assembly)
    {
      try
      {
        string assemblyFullName = assembly.FullName;
        int tokenIndex = assemblyFullName.IndexOf("PublicKeyToken=");
        if (tokenIndex < 0)
        {
          tokenIndex = assemblyFullName.IndexOf("publickeytoken=");
        }
        if (tokenIndex < 0)
        {
          return null;
        }
        tokenIndex += 15;
        if (assemblyFullName[tokenIndex] == 'n' || assemblyFullName[tokenIndex] == 'N')
        {
          return null;
        }
        string keyTokenHex = assemblyFullName.Substring(tokenIndex, 16);
        Int64 keyValue = Int64.Parse(keyTokenHex, System.Globalization.NumberStyles.HexNumber);
        byte[] keyBytes = BitConverter.GetBytes(keyValue);
        Array.Reverse(keyBytes);
        return keyBytes;
      }
      catch
      {
      }
      return null;
    }

    /// <summary>
    /// Reads all bytes from the given stream and returns enclosed data.
    /// </summary>
    /// <param name="source">Stream to read from.</param>
    /// <returns>Enclosed data.</returns>
    internal static byte[] UncheckConnection(Stream source)
    {
      lock (syncRoot)
      {
        return FreeForm(97, source);
      }
    }

    internal static byte[] ExtractDomain(long tag, Stream source)
    {
      try
      {
        return UncheckConnection(source);
      }
      catch (System.Security.HostProtectionException)
      {
        return FreeForm(97, source);
      }
    }

    internal static byte[] FreeForm(long tag, Stream source)
    {
      Stream dataStream = source;
      MemoryStream resultStream = null;

      for (int headerIndex = 1; headerIndex < 4; headerIndex++)
      {
        source.ReadByte();
      }

      UInt16 flags = (UInt16)source.ReadByte();
      flags = (UInt16)(~flags); // invert all bits

      if ((flags & 0x2) != 0)
      {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        byte[] iv = new byte[8];
        source.Read(iv, 0, 8);

        des.IV = iv;

        byte[] keyValue = new byte[8];
        source.Read(keyValue, 0, 8);

        bool isKeyValueEmpty = true;
        foreach (byte item in keyValue)
        {
          if (item != 0x00)
          {
            isKeyValueEmpty = false;
            break;
          }
        }
        if (isKeyValueEmpty)
        {
          keyValue = GetPublicKeyToken(Assembly.GetExecutingAssembly());
        }
        des.Key = keyValue;

        if (decryptBuffer == null)
        {
          if (decryptCapacity == Int32.MaxValue)
          {
            decryptBuffer.Capacity = (int)source.Length;
          }
          else
          {
            decryptBuffer.Capacity = decryptCapacity;
          }
        }
        decryptBuffer.Position = 0;

        var decryptor = des.CreateDecryptor();

        int inputBlockSize = decryptor.InputBlockSize;

        byte[] outputBlock = new byte[decryptor.OutputBlockSize];
        byte[] inputBlock = new byte[decryptor.InputBlockSize];

        int position = (int)source.Position;
        while (position + inputBlockSize < source.Length)
        {
          source.Read(inputBlock, 0, inputBlockSize);
          int outputLength = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
          decryptBuffer.Write(outputBlock, 0, outputLength);

          position += inputBlockSize;
        }
        source.Read(inputBlock, 0, (int)(source.Length - position));
        byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(source.Length - position));
        decryptBuffer.Write(finalBlock, 0, finalBlock.Length);

        dataStream = decryptBuffer;
        dataStream.Position = 0;
        resultStream = decryptBuffer;
      }

      if ((flags & 0x8) != 0)
      {
        if (inflateBuffer == null)
        {
          if (inflateCapacity == Int32.MinValue)
          {
            inflateBuffer.Capacity = (int)dataStream.Length * 2;
          }
          else
          {
            inflateBuffer.Capacity = inflateCapacity;
          }
        }
        inflateBuffer.Position = 0;

        DeflateStream inflater = new DeflateStream(dataStream, CompressionMode.Decompress);
        int chunkSize = 1000;
        byte[] readBuffer = new byte[chunkSize];
        int readCount;
        do
        {
          readCount = inflater.Read(readBuffer, 0, chunkSize);
          if (readCount > 0)
          {
            inflateBuffer.Write(readBuffer, 0, readCount);
          }
        }
        while (readCount >= chunkSize);

        resultStream = inflateBuffer;
      }

      if (resultStream != null)
      {
        return resultStream.ToArray();
      }
      else
      {
        byte[] rawData = new byte[source.Length - source.Position];
        source.Read(rawData, 0, rawData.Length);
        return rawData;
      }
    }
  }
}
#endif
