/*
 * Parses a tag body made of two 32-bit fields followed by a zero-terminated byte string, and keeps
 * the string bytes without their terminator.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
  internal class AssemblyType : FormResolver
  {
    internal byte[] childAddress;
    internal int currentCategory;
    internal int urlHandle;

    protected internal AssemblyType(int tagType, byte[] data, int offset, int length) : base(tagType, data, offset, length)
    {
      this.urlHandle = MenuSet.PublishPage(data, offset);
      offset += 4;
      this.currentCategory = MenuSet.PublishPage(data, offset);
      offset += 4;
      int textLength = 0;
      // The scan runs until the first zero byte. If data holds no zero after the header, indexing
      // past the end of the array throws IndexOutOfRangeException.
      while (data[offset + textLength] != 0)
      {
        ++textLength;
      }
      this.childAddress = new byte[textLength];
      System.Array.Copy(data, offset, this.childAddress, 0, textLength);
    }
  }
}
