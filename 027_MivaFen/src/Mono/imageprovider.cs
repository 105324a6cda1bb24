/*
 * Reads a header of version, record count and flags, then loads that many AddinConverter records,
 * each given the header's starting position as a base. All four values also have setters, so a
 * caller can build or change the table without reading it.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class ImageProvider : OtfTable
  {
    private uint version;
    private ushort signatureCount;
    private ushort flags;
    private AddinConverter[] signatureRecords;

    internal ImageProvider()
    {
      this.tag = 1146308935;
    }

    internal uint TestLine
    {
      get
      {
        return this.version;
      }
      set
      {
        this.version = value;
      }
    }

    internal ushort SplitAspect
    {
      get
      {
        return this.signatureCount;
      }
      set
      {
        this.signatureCount = value;
      }
    }

    internal ushort TestDialog
    {
      get
      {
        return this.flags;
      }
      set
      {
        this.flags = value;
      }
    }

    internal AddinConverter[] UnregisterConfig
    {
      get
      {
        return this.signatureRecords;
      }
      set
      {
        this.signatureRecords = value;
      }
    }

    internal static ImageProvider LoadGroup(Stream stream, uint length)
    {
      ImageProvider imageProvider = new ImageProvider();
      if (length > 0U)
        imageProvider.IsValid = stream.Position + (long) length <= stream.Length;
      // Captured after the length check but before any read, so it marks where the version begins;
      // every record receives this same value.
      long position = stream.Position;
      imageProvider.version = OtfTable.CloneVector(stream, ref imageProvider.isValid);
      imageProvider.signatureCount = OtfTable.ExitBitmap(stream, ref imageProvider.isValid);
      imageProvider.flags = OtfTable.ExitBitmap(stream, ref imageProvider.isValid);
      // The array length comes straight from the stored count, so a count of zero gives an empty
      // array and no record reads.
      imageProvider.signatureRecords = new AddinConverter[(int) imageProvider.signatureCount];
      for (int index = 0; index < (int) imageProvider.signatureCount; ++index)
        imageProvider.signatureRecords[index] = AddinConverter.LoadGroup(stream, 0, position);
      return imageProvider;
    }
  }
}
