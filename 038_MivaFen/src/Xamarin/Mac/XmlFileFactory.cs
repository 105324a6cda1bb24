/*
 * Reads three 32-bit fields at offset + 8, + 12 and + 16 of a tag body and can write them back as
 * three 4-byte groups. The static helpers convert between doubles and values scaled by 0x10000.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
  internal class XmlFileFactory : FormResolver
  {
    internal long rootData;
    internal long managerCache;
    internal long pathInitialized;

    protected internal XmlFileFactory(int tagType, byte[] data, int offset, int length) : base(tagType, data, offset, length)
    {
      this.rootData = MenuSet.PublishPage(data, offset + 8);
      this.managerCache = MenuSet.PublishPage(data, offset + 12);
      this.pathInitialized = MenuSet.PublishPage(data, offset + 16);
    }

    internal static long InsertDatabase(double value)
    {
      // Rounds to the nearest integer. For example, 1.5 gives floor(98304 + 0.5) = 98304
      // (0x18000).
      return (long)System.Math.Floor(value * 0x10000 + 0.5d);
    }

    internal static double DetachAssistant(long value)
    {
      // Inverse of InsertDatabase, so 98304 gives back 1.5.
      return value / (double)0x10000;
    }

    internal virtual void UnregisterAddin(System.IO.Stream stream)
    {
      // Each field is converted by MenuSet.TestToolbox. Only the first 4 bytes of each result are
      // written, in rootData, managerCache, pathInitialized order.
      byte[] xBytes = MenuSet.TestToolbox(this.rootData);
      byte[] yBytes = MenuSet.TestToolbox(this.managerCache);
      byte[] zBytes = MenuSet.TestToolbox(this.pathInitialized);
      stream.Write(xBytes, 0, 4);
      stream.Write(yBytes, 0, 4);
      stream.Write(zBytes, 0, 4);
    }
  }
}
