/*
 * Reads an eight-byte glyph metrics record of height, width, horizontal and vertical bearings, and
 * advances, exposing each through a read-only property. AssemblyAttribute loads it with a length
 * of zero, so no bounds check runs there. The constructor sets the same tag value used by
 * AddinScope.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class PartitionResolver : OtfTable
  {
    private byte height;
    private byte width;
    private sbyte horiBearingX;
    private sbyte horiBearingY;
    private byte horiAdvance;
    private sbyte vertBearingX;
    private sbyte vertBearingY;
    private byte vertAdvance;

    internal PartitionResolver()
    {
      this.tag = 1128418371;
    }

    internal byte DisposeStore
    {
      get
      {
        return this.height;
      }
    }

    internal byte CloseDrive
    {
      get
      {
        return this.width;
      }
    }

    internal sbyte ViewSolution
    {
      get
      {
        return this.horiBearingX;
      }
    }

    internal sbyte ViewActivator
    {
      get
      {
        return this.horiBearingY;
      }
    }

    internal byte CloneProcess
    {
      get
      {
        return this.horiAdvance;
      }
    }

    internal sbyte BatchBuildStore
    {
      get
      {
        return this.vertBearingX;
      }
    }

    internal sbyte UncheckDisk
    {
      get
      {
        return this.vertBearingY;
      }
    }

    internal byte EnableControl
    {
      get
      {
        return this.vertAdvance;
      }
    }

    internal static PartitionResolver LoadGroup(Stream stream, uint length)
    {
      long startPosition = stream.Position;
      PartitionResolver partitionResolver = new PartitionResolver();
      if (length > 0U)
        partitionResolver.IsValid = startPosition + (long) length <= stream.Length;
      // The eight reads run in a fixed order that must match the byte layout; swapping two lines
      // would swap the fields they fill.
      partitionResolver.height = OtfTable.SearchDrive(stream, ref partitionResolver.isValid);
      partitionResolver.width = OtfTable.SearchDrive(stream, ref partitionResolver.isValid);
      // Bearings are cast to sbyte so they can be negative, so a stored 255 reads as -1. Height,
      // width and both advances stay unsigned, from 0 to 255.
      partitionResolver.horiBearingX = (sbyte) OtfTable.SearchDrive(stream, ref partitionResolver.isValid);
      partitionResolver.horiBearingY = (sbyte) OtfTable.SearchDrive(stream, ref partitionResolver.isValid);
      partitionResolver.horiAdvance = OtfTable.SearchDrive(stream, ref partitionResolver.isValid);
      partitionResolver.vertBearingX = (sbyte) OtfTable.SearchDrive(stream, ref partitionResolver.isValid);
      partitionResolver.vertBearingY = (sbyte) OtfTable.SearchDrive(stream, ref partitionResolver.isValid);
      partitionResolver.vertAdvance = OtfTable.SearchDrive(stream, ref partitionResolver.isValid);
      return partitionResolver;
    }
  }
}
