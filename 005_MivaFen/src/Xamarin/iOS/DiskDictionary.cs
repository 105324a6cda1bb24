/*
 * Reads one record of up to four signed 16-bit values and four unsigned offsets from a stream,
 * with bits of a format mask deciding which ones are present. ReplaceRegistry reads from the
 * current stream position and keeps the mask, and the four signed values are exposed through
 * read-only properties. Any field whose bit is clear is not read and stays 0.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Core.Encryption;
using System.Diagnostics.CodeAnalysis;

using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
  /// <summary>DiskDictionary holds a set of placement and advance values, and device table offsets, read according to a format mask.</summary>
  /// <seealso cref="T:MivaFen.Graphics.Fonts.Otf.OtfTable"/>
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Scope = "type", Target = "~T:MivaFen.Xamarin.iOS.DiskDictionary")]
  internal class DiskDictionary : OtfTable
  {
    #region fields

    /// <summary>
    /// Kept as given and returned by ExitComponent; a clear bit means the matching field was not
    /// read and is 0.
    /// </summary>
    private short valueFormat;

    private short xPlacement;
    private short yPlacement;
    private short xAdvance;
    private short yAdvance;

    private ushort xPlacementDeviceOffset;
    private ushort yPlacementDeviceOffset;
    private ushort xAdvanceDeviceOffset;
    private ushort yAdvanceDeviceOffset;

    #endregion fields

    #region Constructor

    /// <summary>Initializes a new instance of the MivaFen.Xamarin.iOS.DiskDictionary class.</summary>
    public DiskDictionary()
    {
    }

    #endregion Constructor

    #region constants

    /// <summary>
    /// Single-bit masks tested against the format; each selects one field, from the lowest bit (1)
    /// for xPlacement to the highest (128) for yAdvanceDeviceOffset, and bits above 128 select
    /// nothing.
    /// </summary>
    internal const short nameLength = 1;
    internal const short colorPosition = 2;
    internal const short rootId = 4;
    internal const short managerAvailable = 8;
    internal const short nameCollection = 16;
    internal const short filterToken = 32;
    internal const short fontAvailable = 64;
    internal const short querySet = 128;

    #endregion constants

    #region Properties

    internal short ExitComponent
    {
      get
      {
        return this.valueFormat;
      }
    }

    internal short RebuildDeployment
    {
      get
      {
        return this.xPlacement;
      }
    }

    internal short ViewLine
    {
      get
      {
        return this.yPlacement;
      }
    }

    internal short ReduceIcon
    {
      get
      {
        return this.xAdvance;
      }
    }

    internal short FindSelection
    {
      get
      {
        return this.yAdvance;
      }
    }
    
    #endregion Properties

    #region Methods

    /// <summary>
    /// Reads only what the mask asks for, in bit order from low to high, so the values in the
    /// stream must follow that order; for example format 5 (bits 1 and 4) reads two shorts,
    /// xPlacement then xAdvance, and leaves the other six fields at 0.
    /// </summary>
    internal static DiskDictionary ReplaceRegistry(Stream stream, Int16 format)
    {
      DiskDictionary record = new DiskDictionary();

      record.valueFormat = format;

      if ((format & nameLength) == nameLength)
      {
        record.xPlacement = OtfTable.ClearResource(stream, ref record.isValid);
      }

      if ((format & colorPosition) == colorPosition)
      {
        record.yPlacement = OtfTable.ClearResource(stream, ref record.isValid);
      }

      if ((format & rootId) == rootId)
      {
        record.xAdvance = OtfTable.ClearResource(stream, ref record.isValid);
      }

      if ((format & managerAvailable) == managerAvailable)
      {
        record.yAdvance = OtfTable.ClearResource(stream, ref record.isValid);
      }

      // From here on the values are unsigned offsets rather than signed amounts, read with
      // ProcessEditor instead of ClearResource.
      if ((format & nameCollection) == nameCollection)
      {
        record.xPlacementDeviceOffset = OtfTable.ProcessEditor(stream, ref record.isValid);
      }

      if ((format & filterToken) == filterToken)
      {
        record.yPlacementDeviceOffset = OtfTable.ProcessEditor(stream, ref record.isValid);
      }

      if ((format & fontAvailable) == fontAvailable)
      {
        record.xAdvanceDeviceOffset = OtfTable.ProcessEditor(stream, ref record.isValid);
      }

      if ((format & querySet) == querySet)
      {
        record.yAdvanceDeviceOffset = OtfTable.ProcessEditor(stream, ref record.isValid);
      }

      return record;
    }

    #endregion Methods
  }
}
