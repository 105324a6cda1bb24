/*
 * Parses a tag body of three 32-bit fields. The third field gives a byte count that includes one
 * extra byte, and the count - 1 bytes that follow the header are copied.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
  internal class FileType : FormResolver
  {
    internal byte[] childAddress;
    internal int currentCategory;
    internal int firstManager;
    internal int urlHandle;

    protected internal FileType(int tagType, byte[] data, int offset, int length) : base(tagType, data, offset, length)
    {
      this.urlHandle = MenuSet.PublishPage(data, offset);
      offset += 4;
      this.currentCategory = MenuSet.PublishPage(data, offset);
      offset += 4;
      this.firstManager = MenuSet.PublishPage(data, offset);
      offset += 4;
      // Rejects a count whose bytes would run past the end of data. A count of 1 yields an empty
      // array.
      if (this.firstManager - 1 > data.Length - offset)
      {
        throw new IndexOutOfRangeException();
      }
      this.childAddress = new byte[this.firstManager - 1];
      System.Array.Copy(data, offset, this.childAddress, 0, this.firstManager - 1);
    }
  }
}
