/*
 * Reads two 16-bit reserved words, a 32-bit signature length, and then that many signature bytes.
 * Each value can also be set through a property. The stored length is honoured only as far as the
 * stream allows.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class NetworkProvider : OtfTable
  {
    private ushort reserved1;
    private ushort reserved2;
    private uint signatureLength;
    private byte[] signature;

    internal NetworkProvider()
    {
    }

    internal ushort BatchBuildOutline
    {
      get
      {
        return this.reserved1;
      }
      set
      {
        this.reserved1 = value;
      }
    }

    internal ushort ChangeDirectory
    {
      get
      {
        return this.reserved2;
      }
      set
      {
        this.reserved2 = value;
      }
    }

    internal uint GenerateTreeNode
    {
      get
      {
        return this.signatureLength;
      }
      set
      {
        this.signatureLength = value;
      }
    }

    internal byte[] AllocateTextFile
    {
      get
      {
        return this.signature;
      }
      set
      {
        this.signature = value;
      }
    }

    internal static NetworkProvider LoadGroup(Stream stream, int length)
    {
      NetworkProvider networkProvider = new NetworkProvider();
      // Unlike the other loaders here, the length is a signed int, so any value at or below zero
      // skips the bounds check.
      if (length > 0)
        networkProvider.IsValid = stream.Position + (long) length <= stream.Length;
      networkProvider.reserved1 = OtfTable.ExitBitmap(stream, ref networkProvider.isValid);
      networkProvider.reserved2 = OtfTable.ExitBitmap(stream, ref networkProvider.isValid);
      networkProvider.signatureLength = OtfTable.CloneVector(stream, ref networkProvider.isValid);
      long available = stream.Length - stream.Position;
      if (available < 0L)
        available = 0L;
      long signatureSize = (long) networkProvider.signatureLength;
      // If the stored length exceeds the bytes left, the array shrinks to fit and the table is
      // marked invalid: 6 bytes left and a length of 20 give a 6-byte array.
      if (signatureSize > available)
      {
        networkProvider.isValid = false;
        signatureSize = available;
      }
      networkProvider.signature = new byte[(int) signatureSize];
      OtfTable.DisconnectDirectory(stream, networkProvider.signature, ref networkProvider.isValid);
      return networkProvider;
    }
  }
}
