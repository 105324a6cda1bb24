/*
 * Reads four arrays in stream order: a counted array, a second array whose stored count includes
 * one entry absent from the data, a third counted array, and a counted list of two-value records
 * flattened into one int array. The four properties expose the arrays read-only.
 */
using System.IO;
namespace MivaFen.Uwp
{
using MivaFen.Graphics.Fonts.Otf;
internal class ReferenceScope : OtfTable
{
private int[] rootLog;
private ushort rootPropStore;
private int[] firstPropStore;
private int[] activeFont;
private int[] dataHeader;
public ReferenceScope()
: base()
{
}
internal int[] DisableStub
{
get
{
return this.rootLog;
}
}
internal int[] FindNetwork
{
get
{
return this.firstPropStore;
}
}
internal int[] SelectAssistant
{
get
{
return this.activeFont;
}
}
internal int[] ReduceXmlFile
{
get
{
return this.dataHeader;
}
}

internal static ReferenceScope DetachImage(Stream parentLine)
{
    ReferenceScope result = new ReferenceScope();
    ushort firstCount = QuoteDrive(parentLine, ref result.isValid);
    result.rootLog = new int[firstCount];
    QuoteTeltanex(parentLine, result.rootLog, ref result.isValid);
    result.rootPropStore = QuoteDrive(parentLine, ref result.isValid);
    // A second count of zero cannot be reduced by one, so the record is marked invalid and the
    // remaining arrays stay empty; the first array has already been filled by then.
    if (result.rootPropStore == 0)
    {
        result.isValid = false;
        result.firstPropStore = new int[0];
        result.activeFont = new int[0];
        result.dataHeader = new int[0];
        return result;
    }
    // Only the stored count minus one values follow: a count of 3 reads 2.
    result.firstPropStore = new int[result.rootPropStore - 1];
    QuoteTeltanex(parentLine, result.firstPropStore, ref result.isValid);
    ushort thirdCount = QuoteDrive(parentLine, ref result.isValid);
    result.activeFont = new int[thirdCount];
    QuoteTeltanex(parentLine, result.activeFont, ref result.isValid);
    ushort recordCount = QuoteDrive(parentLine, ref result.isValid);
    // Each record holds two values, so 4 records fill 8 ints.
    result.dataHeader = new int[recordCount * 2];
    QuoteTeltanex(parentLine, result.dataHeader, ref result.isValid);
    return result;
}

}

}
