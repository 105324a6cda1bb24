/*
 * Turns a stream with a small header into a byte array, optionally DES-decrypting its body and
 * then deflate-decompressing the result. TestProcess writes into two static MemoryStreams that
 * every call shares, so ConnectToolbox holds a lock around it. DisconnectControl calls the locked
 * path and, if that throws HostProtectionException, repeats the decode without the lock.
 * GetPublicKeyToken supplies the DES key from the executing assembly when the key bytes in the
 * stream are all zero.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;

namespace MivaFen.View.Win
{
  internal class DeploymentList
  {
    /// <summary>
    /// Lock object for ConnectToolbox; the static buffers below are reused by each TestProcess
    /// call, so calls through that path run one at a time.
    /// </summary>
    private static readonly object syncRoot;
    private static readonly int decryptCapacity;
    private static readonly int inflateCapacity;
    private static readonly MemoryStream decryptBuffer = null;
    private static readonly MemoryStream inflateBuffer = null;
    private static readonly byte reserved;

    static DeploymentList()
    {
      decryptCapacity = int.MaxValue;
      inflateCapacity = int.MinValue;
      // Both buffers start empty and grow as TestProcess writes; each call rewinds them rather
      // than creating new ones.
      decryptBuffer = new MemoryStream(0);
      inflateBuffer = new MemoryStream(0);
      syncRoot = new object();
    }

    /// <summary>
    /// Returns the text of FullName before the first comma, so "Lib, Culture=neutral" gives "Lib";
    /// a name with no comma comes back whole.
    /// </summary>
    private static string GetAssemblyName(Assembly assembly)
    {
      string name = assembly.FullName;
      int index = name.IndexOf(',');
      if (index >= 0)
      {
        name = name.Substring(0, index);
      }

      return name;
    }

    /// <summary>
    /// Reads the 16 hex digits after PublicKeyToken= in FullName and returns them as 8 bytes in
    /// written order; no marker, a token starting with n or N (as in null), or any exception such
    /// as a short or non-hex token yields null.
    /// </summary>
    private static byte[] GetPublicKeyToken(Assembly assembly)
    {
      try
      {
        string token = assembly.FullName;
        int tokenIndex = token.IndexOf("PublicKeyToken=");
        if (tokenIndex < 0)
        {
          tokenIndex = token.IndexOf("publickeytoken=");
        }

        if (tokenIndex < 0)
        {
          return null;
        }

        // 15 is the length of the marker, so tokenIndex now points at the first token character.
        tokenIndex += 15;
        if (token[tokenIndex] == 'n' || token[tokenIndex] == 'N')
        {
          return null;
        }

        string value = token.Substring(tokenIndex, 16);
        long lower = long.Parse(value, System.Globalization.NumberStyles.HexNumber);
        // BitConverter uses machine byte order; on a little-endian machine the reverse puts the
        // most significant byte first, so digits 0A1B... become bytes 0x0A, 0x1B, ...
        byte[] array = BitConverter.GetBytes(lower);
        Array.Reverse(array);
        return array;
      }
      catch
      {
      }

      return null;
    }

    internal static byte[] ConnectToolbox(Stream stream)
    {
      lock (syncRoot)
      {
        return TestProcess(97, stream);
      }
    }

    internal static byte[] DisconnectControl(long id, Stream stream)
    {
      try
      {
        return ConnectToolbox(stream);
      }
      catch (System.Security.HostProtectionException)
      {
        return TestProcess(97, stream);
      }
    }

    /// <summary>
    /// Header as read here: three ignored bytes, then a flag byte whose bits are inverted before
    /// testing. Bit 0x02 selects DES decryption with an 8-byte IV and an 8-byte key read next; bit
    /// 0x08 selects deflate decompression of the decrypted data, or of the raw rest of the stream
    /// when no decryption ran.
    /// </summary>
    internal static byte[] TestProcess(long id, Stream stream)
    {
      Stream source = stream;
      MemoryStream temp_stream = null;
      int i;
      for (i = 1; i < 4; i++)
      {
        int _dummy_ = stream.ReadByte();
      }

      // Example: a flag byte of 0xF5 inverts to 0x0A in its low byte, so both 0x02 and 0x08 are
      // set. At end of stream ReadByte gives -1, which becomes 0xFFFF and inverts to 0, so neither
      // step runs.
      ushort flags = (ushort)stream.ReadByte();
      flags = (ushort)(~flags);
      if ((flags & 0x02) != 0)
      {
        int _dummy_;
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        byte[] iv = new byte[8];
        _dummy_ = stream.Read(iv, 0, 8);
        des.IV = iv;
        byte[] key = new byte[8];
        _dummy_ = stream.Read(key, 0, 8);
        bool emptyKey = true;
        foreach (byte b in key)
        {
          if (b != 0)
          {
            emptyKey = false;
            break;
          }
        }

        // When every key byte read from the stream is zero, the key comes from the executing
        // assembly's public key token instead.
        if (emptyKey)
        {
          key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
        }

        des.Key = key;
        if (decryptBuffer == null)
        {
          if (decryptCapacity == int.MaxValue)
          {
            decryptBuffer.Capacity = (int)stream.Length;
          }
          else
          {
            decryptBuffer.Capacity = decryptCapacity;
          }
        }

        decryptBuffer.Position = 0;
        ICryptoTransform xform = des.CreateDecryptor();
        int inBlockSize = xform.InputBlockSize;
        int outBlockSize = xform.OutputBlockSize;
        byte[] outbuf = new byte[xform.OutputBlockSize];
        byte[] inbuf = new byte[xform.InputBlockSize];
        // Full blocks are decrypted only while at least one more byte would remain after them, so
        // the final call always gets between 1 and one block of input. Example with 8-byte blocks,
        // length 44 and position 20: the loop handles 20 and 28, and the last 8 bytes from 36 go
        // to TransformFinalBlock.
        int pos = (int)stream.Position;
        int length;
        for (; pos + inBlockSize < stream.Length; pos += inBlockSize)
        {
          _dummy_ = stream.Read(inbuf, 0, inBlockSize);
          length = xform.TransformBlock(inbuf, 0, inBlockSize, outbuf, 0);
          // Only the returned count is written, because the decryptor may emit less than a full
          // block per call.
          decryptBuffer.Write(outbuf, 0, length);
        }

        _dummy_ = stream.Read(inbuf, 0, (int)(stream.Length - pos));
        byte[] finalbuf = xform.TransformFinalBlock(inbuf, 0, (int)(stream.Length - pos));
        decryptBuffer.Write(finalbuf, 0, finalbuf.Length);
        // Later steps read the decrypted copy from its start.
        source = decryptBuffer;
        source.Position = 0;
        temp_stream = decryptBuffer;
      }

      if ((flags & 0x08) != 0)
      {
        if (inflateBuffer == null)
        {
          if (inflateCapacity == int.MinValue)
          {
            inflateBuffer.Capacity = (int)source.Length * 2;
          }
          else
          {
            inflateBuffer.Capacity = inflateCapacity;
          }
        }

        inflateBuffer.Position = 0;
        // source is either the decrypted buffer or the original stream positioned just after the
        // header.
        System.IO.Compression.DeflateStream zipStream = new System.IO.Compression.DeflateStream(source, System.IO.Compression.CompressionMode.Decompress);
        int size = 1000;
        byte[] buffer = new byte[size];
        int count;
        // The loop continues only while each read fills the whole 1000-byte chunk and stops after
        // the first shorter read.
        do
        {
          count = zipStream.Read(buffer, 0, size);
          if (count > 0)
          {
            inflateBuffer.Write(buffer, 0, count);
          }
        }
        while (count >= size);

        temp_stream = inflateBuffer;
      }

      // temp_stream is set when either step ran; ToArray returns the whole length of that buffer.
      if (temp_stream != null)
      {
        return temp_stream.ToArray();
      }

      // With neither flag set, the bytes after the header are returned unchanged.
      byte[] data = new byte[stream.Length - stream.Position];
      stream.Read(data, 0, data.Length);
      return data;
    }
  }
}
