/*
 * Parses a tag body with a count at offset + 8 followed by that many 16-bit entries. It also
 * supplies the conversions that the table builders use: 0..0xffff maps to 0..1, and AddDomain
 * divides by 256. Builders read entries through EditActivator.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
  internal class ConditionContext : FormResolver
  {
    /// <summary>
    /// Holds one value per entry, each in 0..65535 because of the mask applied when parsing.
    /// </summary>
    internal int[] addressInstance;
    internal int queryHeader;
    internal int currentCategory;
    internal int urlHandle;

    protected internal ConditionContext(int tagType, byte[] data, int offset) : base(tagType, data, offset, offset + 8)
    {
      this.urlHandle = MenuSet.PublishPage(data, offset);
      this.currentCategory = MenuSet.PublishPage(data, offset + 4);
      this.queryHeader = MenuSet.PublishPage(data, offset + 8);
      // Each entry takes 2 bytes after the 12-byte header, so the count must fit in the bytes that
      // remain. A negative or oversized count throws before the array is allocated.
      if (this.queryHeader < 0 || this.queryHeader > (data.Length - offset - 12) / 2)
      {
        throw new IndexOutOfRangeException();
      }
      this.addressInstance = new int[this.queryHeader];
      for (int i = 0; i < this.queryHeader; i++)
      {
        // Masking keeps only the low 16 bits as an unsigned value.
        this.addressInstance[i] = MenuSet.DetachConnection(data, offset + 12 + i * 2) & 0xffff;
      }
    }

    internal static double OrderStub(int value)
    {
      return value / (double)0xffff;
    }

    internal static short LoadDialog(double value)
    {
      // Inverse of OrderStub: it multiplies value by 0xffff and rounds to the nearest integer
      // before the cast.
      return (short)System.Math.Floor(value * 0xffff + 0.5d);
    }

    internal static double AddDomain(int value)
    {
      // For example, 563 (0x0233) gives 563 / 256 = 2.19921875.
      return value / 256.0d;
    }

    internal int EditActivator(int index)
    {
      return this.addressInstance[index];
    }
  }
}
