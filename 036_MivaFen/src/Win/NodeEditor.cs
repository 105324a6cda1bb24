/*
 * Turns a resource stream into a byte array. It skips a short header, reads a flags byte, and then
 * optionally DES-decrypts and/or inflates the rest according to that byte. Both steps write into
 * static MemoryStream buffers that are reused across calls, so SelectDisk holds a shared lock
 * around the work. FindComponent calls ReduceGroup directly, without the lock, when SelectDisk
 * throws HostProtectionException. Results are copied out with ToArray.
 */
using System;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.IO;
using System.IO.Compression;

namespace MivaFen.Win
{
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
  internal class NodeEditor
  {
    private static readonly object syncRoot;
    private static readonly int decryptCapacity;
    private static readonly int inflateCapacity;
    private static readonly System.IO.MemoryStream decryptBuffer = null;
    private static readonly System.IO.MemoryStream inflateBuffer = null;

    static NodeEditor()
    {
      NodeEditor.decryptCapacity = int.MaxValue;
      NodeEditor.inflateCapacity = int.MinValue;
      NodeEditor.decryptBuffer = new MemoryStream(0);
      NodeEditor.inflateBuffer = new MemoryStream(0);
      NodeEditor.syncRoot = new object();
    }

    /// <summary>
    /// Parses the 16 hex digits after "PublicKeyToken=" in the assembly's full name into 8 bytes.
    /// It returns null when the token is missing, when it reads "null", or when parsing fails. The
    /// reversal puts the bytes back in written order on little-endian machines, so
    /// "0102030405060708" gives 01 02 … 08.
    /// </summary>
    private static byte[] GetPublicKeyToken(Assembly assembly)
    {
      try
      {
        string fullName = assembly.FullName;
        int index = fullName.IndexOf("PublicKeyToken=");

        if(index < 0)
        {
          index = fullName.IndexOf("publickeytoken=");
        }

        if(index < 0)
        {
          return null;
        }

        // 15 is the length of "PublicKeyToken=", so index moves onto the first hex digit.
        index += 15;

        // An assembly without a strong name shows "PublicKeyToken=null", which is caught by its
        // first letter.
        if(fullName[index] == 'n' || fullName[index] == 'N')
        {
          return null;
        }

        string hex = fullName.Substring(index, 16);
        long token = long.Parse(hex, NumberStyles.HexNumber);
        byte[] tokenBytes = BitConverter.GetBytes(token);
        Array.Reverse(tokenBytes);
        return tokenBytes;
      }
      catch
      {
        return null;
      }
    }

    internal static byte[] SelectDisk(Stream input)
    {
      object gate;
      Monitor.Enter(gate = NodeEditor.syncRoot);

      try
      {
        return NodeEditor.ReduceGroup(97L, input);
      }
      finally
      {
        Monitor.Exit(gate);
      }
    }

    internal static byte[] FindComponent(long tag, Stream input)
    {
      try
      {
        return NodeEditor.SelectDisk(input);
      }
      catch(HostProtectionException)
      {
        return NodeEditor.ReduceGroup(97L, input);
      }
    }

    internal static byte[] ReduceGroup(long tag, Stream input)
    {
      Stream source = input;
      MemoryStream output = null;
      int index;

      // Index runs 1 to 3, so three header bytes are read and ignored.
      for(index = 1; index < 4; index++)
      {
        int header = input.ReadByte();
      }

      // The fourth byte holds the flags inverted. After the 16-bit complement, 0x02 selects
      // decryption and 0x08 selects inflation. A stored 0xF5 becomes 0xFF0A, so both steps run. At
      // end of stream ReadByte gives -1, which becomes 0xFFFF and then 0, so neither step runs.
      ushort flags = (ushort) input.ReadByte();
      flags = (ushort) (~flags);

      if((flags & 2) != 0)
      {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        // The next 8 bytes are the IV and the 8 after them the key. A key made only of zero bytes
        // is replaced with the assembly's public key token.
        byte[] iv = new byte[8];
        input.Read(iv, 0, 8);
        des.IV = iv;
        byte[] key = new byte[8];
        int keyLength = input.Read(key, 0, 8);
        bool keyIsEmpty = true;
        byte[] keyBytes = key;

        for(int i = 0; i < keyBytes.Length; i++)
        {
          byte b = keyBytes[i];

          if(b != 0)
          {
            keyIsEmpty = false;
            break;
          }
        }

        if(keyIsEmpty)
        {
          key = NodeEditor.GetPublicKeyToken(Assembly.GetExecutingAssembly());
        }

        des.Key = key;

        if(NodeEditor.decryptBuffer == null)
        {
          if(NodeEditor.decryptCapacity == 2147483647)
          {
            NodeEditor.decryptBuffer.Capacity = (int) input.Length;
          }
          else
          {
            NodeEditor.decryptBuffer.Capacity = NodeEditor.decryptCapacity;
          }
        }

        // Rewinds the shared buffer so this call writes from its start.
        NodeEditor.decryptBuffer.Position = 0L;
        int lastRead;

        using(ICryptoTransform cryptoTransform = des.CreateDecryptor())
        {
          int inputBlockSize = cryptoTransform.InputBlockSize;
          int outputBlockSize = cryptoTransform.OutputBlockSize;
          byte[] outputBlock = new byte[cryptoTransform.OutputBlockSize];
          byte[] inputBlock = new byte[cryptoTransform.InputBlockSize];
          int position = (int) input.Position;

          // Whole blocks are decrypted while more than one block remains, and the rest goes to
          // TransformFinalBlock, which handles the padding. For a 44-byte stream starting at
          // position 20 with 8-byte blocks, blocks at 20 and 28 are transformed and the last 8
          // bytes, from 36, are finalized.
          while(position + inputBlockSize < input.Length)
          {
            int read = input.Read(inputBlock, 0, inputBlockSize);
            int written = cryptoTransform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
            NodeEditor.decryptBuffer.Write(outputBlock, 0, written);
            position += inputBlockSize;
          }

          lastRead = input.Read(inputBlock, 0, (int) (input.Length - (long) position));
          byte[] finalBlock = cryptoTransform.TransformFinalBlock(inputBlock, 0, (int) (input.Length - (long) position));
          NodeEditor.decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
        }

        // The decrypted data becomes both the input for inflation and the result if no inflation
        // follows.
        source = NodeEditor.decryptBuffer;
        source.Position = 0L;
        output = NodeEditor.decryptBuffer;
      }

      if((flags & 8) != 0)
      {
        if(NodeEditor.inflateBuffer == null)
        {
          if(NodeEditor.inflateCapacity == -2147483648)
          {
            NodeEditor.inflateBuffer.Capacity = (int) source.Length * 2;
          }
          else
          {
            NodeEditor.inflateBuffer.Capacity = NodeEditor.inflateCapacity;
          }
        }

        NodeEditor.inflateBuffer.Position = 0L;
        // Source is either the decrypted buffer or, without encryption, the input just after the
        // flags byte.
        DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
        int bufferSize = 1000;
        byte[] buffer = new byte[bufferSize];
        int count;

        // Reading stops at the first read shorter than 1000 bytes, which includes a final partial
        // chunk or a 0 at the end.
        do
        {
          count = deflateStream.Read(buffer, 0, bufferSize);

          if(count > 0)
          {
            NodeEditor.inflateBuffer.Write(buffer, 0, count);

          }
        }
        while(count >= bufferSize);

        output = NodeEditor.inflateBuffer;
      }

      // Output is set only when at least one step ran, and ToArray gives the caller its own copy
      // of the shared buffer.
      if(output != null)
      {
        return output.ToArray();
      }

      byte[] data;
      int dataRead;
      // With neither step flagged, the remaining input after the four header bytes is returned as
      // read.
      data = new byte[input.Length - input.Position];
      dataRead = input.Read(data, 0, data.Length);
      return data;
    }
  }
}
