/*
 * Reads one ligature entry: the output glyph, then the components after the first, with a stored
 * count that includes the first component. IconToken only defines the ushort constants 1 through
 * 8.
 */
using System.IO;
namespace MivaFen.Uwp
{
using MivaFen.Graphics.Fonts.Otf;
internal class TextFileLayout : OtfTable
{
private int wrapperHandle;
private int[] childData;
public TextFileLayout()
: base()
{
}
internal int OpenPage
{
get
{
return this.wrapperHandle;
}
set
{
this.wrapperHandle = value;
}
}
internal int[] HideFile
{
get
{
return this.childData;
}
set
{
this.childData = value;
}
}

internal static TextFileLayout DetachImage(Stream parentLine)
{
    TextFileLayout result = new TextFileLayout();
    result.wrapperHandle = QuoteDrive(parentLine, ref result.isValid);
    ushort componentCount = QuoteDrive(parentLine, ref result.isValid);
    // A zero count cannot include the first component, so the entry is marked invalid and given no
    // components; RegistryConverter.OpenConfig would then treat it as a match for any covered
    // glyph.
    if (componentCount == 0)
    {
        result.isValid = false;
        result.childData = new int[0];
        return result;
    }
    // A count of 3 reads 2 components, since the first one is the covered glyph itself.
    result.childData = new int[componentCount - 1];
    QuoteTeltanex(parentLine, result.childData, ref result.isValid);
    return result;
}

}
internal class IconToken
{
internal const ushort parentLine = 1;
internal const ushort childLock = 2;
internal const ushort currentUrl = 3;
internal const ushort filterSet = 4;
internal const ushort nextName = 5;
internal const ushort nextReason = 6;
internal const ushort optionsCache = 7;
internal const ushort managerCollection = 8;
public IconToken()
: base()
{
}
}
}
