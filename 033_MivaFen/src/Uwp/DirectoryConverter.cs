/*
 * Parses two kinds of adjustment subtables from a font stream, each in two formats.
 * ContextAttribute.DetachImage and PluginLoader.DetachImage read the leading format word, step
 * back two bytes and pass the stream to a format-specific reader; they return null when the format
 * is neither 1 nor 2 or cannot be read. The format-2 readers, AssemblyContext.DisableTeltanex and
 * DockingPaneSet.DisableTeltanex, note where the subtable starts and read the header and the
 * inline records in order. They then seek to each non-zero offset, measured from that start, to
 * parse the coverage and class tables. The parsed coverage is stored in namePosition, and
 * ExtractView and PrintPage query it later.
 */
using System;
using System.IO;
namespace MivaFen.Uwp
{
using MivaFen.Graphics.Fonts.Otf;
internal class DirectoryConverter
{
/// <summary>
/// Values 1 and 2 are the format numbers that the DetachImage dispatchers below compare against the
/// leading format word.
/// </summary>
internal const ushort parentLine = 1;
internal const ushort childLock = 2;
internal const ushort currentUrl = 3;
internal const ushort filterSet = 4;
internal const ushort nextName = 5;
internal const ushort nextReason = 6;
internal const ushort optionsCache = 7;
internal const ushort managerCollection = 8;
internal const ushort lineID = 9;
public DirectoryConverter()
: base()
{
}
}
/// <summary>
/// Base for the pair-adjustment subtables: holds the format word, two value formats that are passed
/// to every record reader, and the parsed coverage.
/// </summary>
internal class ContextAttribute : PartitionInfo
{
protected ushort optionsInstance;
protected short keywordsEnabled;
protected short valuesCache;
protected ConnectionCollection namePosition;
public ContextAttribute()
: base()
{
}
internal ushort ViewAssembly
{
get
{
return this.optionsInstance;
}
set
{
this.optionsInstance = value;
}
}

internal static ContextAttribute DetachImage(Stream parentLine)
{
    long start = parentLine.Position;
    ContextAttribute result = null;
    bool valid = true;
    // The flag is passed by reference so the read can report failure, and nothing is dispatched
    // unless it stays true.
    ushort format = QuoteDrive(parentLine, ref valid);
    if (valid)
    {

        // Steps back over the format word so the chosen reader starts at the subtable's first
        // byte; the format-2 reader rereads the format and takes its offsets relative to that
        // position.
        long position = parentLine.Seek(-2, System.IO.SeekOrigin.Current);

        // Any other format value leaves result null.
        switch (format)
        {

            case DirectoryConverter.parentLine:
                result = DeviceLoader.CloseFile(parentLine);
                break;

            case DirectoryConverter.childLock:
                result = AssemblyContext.DisableTeltanex(parentLine);
                break;
        }
    }

    return result;
}
/// <summary>
/// Delegates to the coverage table, which a format reader sets only when the coverage offset was
/// non-zero.
/// </summary>
internal override bool ExtractView(int parentLine)
{
    return this.namePosition.ExtractView(parentLine);
}
/// <summary>
/// Returns the coverage table's CopyFile result for the glyph; RegistryConverter.OpenConfig treats
/// such a result as an index where a negative value means not covered.
/// </summary>
internal int PrintPage(int parentLine)
{
    return this.namePosition.CopyFile(parentLine);
}

}
internal class AssemblyContext : ContextAttribute
{
private PartitionLayout activeVariable;
private PartitionLayout dataCache;
private RegistryEditor[][] fontDisposed;
internal AssemblyContext()
: base()
{
}
internal PartitionLayout ConnectCommand
{
get
{
return this.activeVariable;
}
}
internal PartitionLayout ExitAssistant
{
get
{
return this.dataCache;
}
}
internal RegistryEditor[][] CleanTeltanex
{
get
{
return this.fontDisposed;
}
}

/// <summary>
/// Expects the stream at the subtable start, with the format word not yet read, which is where
/// ContextAttribute.DetachImage leaves it.
/// </summary>
internal static AssemblyContext DisableTeltanex(Stream parentLine)
{
    long start = parentLine.Position;
    AssemblyContext result = new AssemblyContext();
    // Header order is fixed: format, coverage offset, two value formats, two class-table offsets,
    // then the row and column counts of the record matrix.
    result.optionsInstance = QuoteDrive(parentLine, ref result.isValid);
    ushort coverageOffset = QuoteDrive(parentLine, ref result.isValid);
    result.keywordsEnabled = FreeQueue(parentLine, ref result.isValid);
    result.valuesCache = FreeQueue(parentLine, ref result.isValid);
    ushort firstClassOffset = QuoteDrive(parentLine, ref result.isValid);
    ushort secondClassOffset = QuoteDrive(parentLine, ref result.isValid);
    ushort rowCount = QuoteDrive(parentLine, ref result.isValid);
    ushort columnCount = QuoteDrive(parentLine, ref result.isValid);
    // The matrix lies inline right after the header and is read before any seek, so nothing may
    // move the stream in between; 3 rows by 4 columns means 12 records read back to back.
    result.fontDisposed = new RegistryEditor[rowCount][];

    for (int row = 0; row < rowCount; row++)
    {

        result.fontDisposed[row] = new RegistryEditor[columnCount];

        for (int column = 0; column < columnCount; column++)
        {

            // Every record is read with the same pair of value formats taken from the header.
            result.fontDisposed[row][column] = RegistryEditor.DetachImage(parentLine, false, result.keywordsEnabled, result.valuesCache);
        }
    }

    if (coverageOffset > 0)
    {

        // Offsets count from start, the position of the format word: start 100 with offset 32
        // seeks to 132. A zero offset leaves the field null.
        long position = parentLine.Seek(start + coverageOffset, SeekOrigin.Begin);
        result.namePosition = ConnectionCollection.DetachImage(parentLine);
    }

    // Both class tables follow the same start-relative, zero-means-absent rule and are exposed
    // through ConnectCommand and ExitAssistant.
    if (firstClassOffset > 0)
    {

        long position = parentLine.Seek(start + firstClassOffset, System.IO.SeekOrigin.Begin);
        result.activeVariable = PartitionLayout.DetachImage(parentLine);
    }

    if (secondClassOffset > 0)
    {

        long position = parentLine.Seek(start + secondClassOffset, System.IO.SeekOrigin.Begin);
        result.dataCache = PartitionLayout.DetachImage(parentLine);
    }

    return result;
}

public override string ToString()
{
    return "Pair adjustment lookup - format 2";
}

}
/// <summary>
/// Base for the single-adjustment subtables: holds the format, one value format and the coverage.
/// </summary>
internal class PluginLoader : PartitionInfo
{
protected short optionsInstance;
protected short keywordsSet;
protected ConnectionCollection namePosition;
public PluginLoader()
: base()
{
}
internal short ViewAssembly
{
get
{
return this.optionsInstance;
}
set
{
this.optionsInstance = value;
}
}
internal short DeleteDeployment
{
get
{
return this.keywordsSet;
}
}
internal ConnectionCollection SortStream
{
get
{
return this.namePosition;
}
}

internal static PluginLoader DetachImage(Stream parentLine)
{
    long start = parentLine.Position;
    PluginLoader result = null;
    bool valid = true;
    ushort format = QuoteDrive(parentLine, ref valid);
    if (valid)
    {

        // Rewinds in the same way as ContextAttribute.DetachImage, so the chosen reader sees the
        // format word again.
        long position = parentLine.Seek(-2, System.IO.SeekOrigin.Current);

        switch (format)
        {

            case DirectoryConverter.parentLine:
                result = PathDictionary.CloseFile(parentLine);
                break;

            case DirectoryConverter.childLock:
                result = DockingPaneSet.DisableTeltanex(parentLine);
                break;
        }
    }

    return result;
}
internal override bool ExtractView(int parentLine)
{
    return this.namePosition.ExtractView(parentLine);
}

}
internal class DockingPaneSet : PluginLoader
{
private DatabaseCollection[] lastKeywords;
internal DockingPaneSet()
: base()
{
}
internal DatabaseCollection[] BuildProcess
{
get
{
return this.lastKeywords;
}
}

/// <summary>
/// Reads format, coverage offset, value format and record count, then that many inline records, all
/// parsed with the one value format, and finally the coverage at start plus its offset.
/// </summary>
internal static DockingPaneSet DisableTeltanex(Stream parentLine)
{
    long start = parentLine.Position;
    DockingPaneSet result = new DockingPaneSet();
    // Here the format word is stored as a signed short, unlike the unsigned field in
    // ContextAttribute.
    result.optionsInstance = FreeQueue(parentLine, ref result.isValid);
    ushort coverageOffset = QuoteDrive(parentLine, ref result.isValid);
    result.keywordsSet = FreeQueue(parentLine, ref result.isValid);
    ushort valueCount = QuoteDrive(parentLine, ref result.isValid);
    result.lastKeywords = new DatabaseCollection[valueCount];

    for (int index = 0; index < valueCount; index++)
    {

        result.lastKeywords[index] = DatabaseCollection.ConnectOptions(parentLine, result.keywordsSet);
    }

    // Skipped when the offset is zero, which leaves SortStream null.
    if (coverageOffset > 0)
    {

        long position = parentLine.Seek(start + coverageOffset, SeekOrigin.Begin);
        result.namePosition = ConnectionCollection.DetachImage(parentLine);
    }

    return result;
}

public override string ToString()
{
    return "Single adjustment lookup - format 2";
}

}
}
