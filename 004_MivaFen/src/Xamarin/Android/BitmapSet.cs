/*
 * Holds the header and record array of a font table whose tag constant is marked 'DSIG', filled by
 * the static Read factory. Read remembers the stream position where the table starts and reads one
 * 32-bit and two 16-bit header values. It then reads as many records as the count field gives,
 * passing that start position to each record read.
 */
using System;
using System.IO;




using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android;

#pragma warning disable 3021,1591

/// <summary>
/// BitmapSet
/// </summary>
internal class BitmapSet : OtfTable
{
    #region Fields

    uint xVersion;
    ushort xNumRecs;
    ushort xExtraDataSize;
    ToolboxSite[] xRecords;

    #endregion

    #region Public/Protected/Internal Methods

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    internal BitmapSet()
    {
        tag = 0x44534947; // 'DSIG'
    }

    #endregion
    
    #endregion

    #region Public/Protected/Internal Properties

    /// <summary>
    /// Version
    /// </summary>
    internal uint Version
    {
        get {return this.xVersion;}
        set { this.xVersion = value; }
    }

	/// <summary>
    /// NumRecs
    /// </summary>
    internal ushort NumRecs
    {
        get {return this.xNumRecs;}
        set { this.xNumRecs = value; }
    }

	/// <summary>
    /// ExtraDataSize
    /// </summary>
    internal ushort ExtraDataSize
    {
        get {return this.xExtraDataSize;}
        set { this.xExtraDataSize = value; }
    }

    /// <summary>
    /// Records
    /// </summary>
    internal ToolboxSite[] Records
    {
        get {return this.xRecords;}
        set { this.xRecords = value; }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// BitmapSet.Read
    /// </summary>
    /// <param name="stream">stream</param>
    /// <param name="offset">offset</param>
    /// <returns></returns>
    internal static BitmapSet Read(Stream stream, uint offset)
    {
        BitmapSet table = new BitmapSet();

        if (offset > 0)
        {
            // IsValid is false when the offset, counted from the current position, points past the
            // end of the stream; an offset of 0 leaves the flag untouched.
            table.IsValid = (stream.Position + offset) <= stream.Length;
        }

        // Taken before the header is read, so every record read receives the table's starting
        // position rather than the current one.
        long tablePosition = stream.Position;

        // The validity flag is passed by reference so each helper call can update it. The calls
        // run in header field order.
        table.xVersion = OtfTable.HideTemplate(stream, ref table.isValid);
        table.xNumRecs = OtfTable.CopyOutline(stream, ref table.isValid);
        table.xExtraDataSize = OtfTable.CopyOutline(stream, ref table.isValid);

        // A count of zero gives an empty array. The count is a ushort, so at most 65535 records
        // are read.
        table.xRecords = new ToolboxSite[table.xNumRecs];

        for (int i = 0; i < table.xNumRecs; i++)
        {
            table.xRecords[i] = ToolboxSite.ResolveCommand(stream, 0, tablePosition);
        }

        return table;
    }

    #endregion
}
