/*
 * Holds a table header: a type word, a flag word, a count followed by that many offsets, and an
 * optional trailing value that is present only when the nextName flag is set. OpenSymbol fills an
 * instance the caller has already created, reading the fields from the stream in that order.
 * EnableLine merges the flags and the optional value into one int.
 */
using System.IO;
namespace MivaFen.Uwp
{
using MivaFen.Graphics.Fonts.Otf;
internal class ResourceInfo : OtfTable
{
protected ushort timerDisposed;
protected TemplateDictionary firstManager;
protected ushort versionToken;
protected ushort[] previousNames;
protected ushort containerEnabled;
internal ResourceInfo()
: base()
{
}
internal ushort ListBuilder
{
get
{
return this.timerDisposed;
}
set
{
this.timerDisposed = value;
}
}
internal TemplateDictionary ChangeContext
{
get
{
return this.firstManager;
}
set
{
this.firstManager = value;
}
}
internal ushort FindFunction
{
get
{
return this.versionToken;
}
set
{
this.versionToken = value;
}
}
internal ushort[] ChangePane
{
get
{
return this.previousNames;
}
set
{
this.previousNames = value;
}
}
internal ushort ReplaceMenu
{
get
{
return this.containerEnabled;
}
set
{
this.containerEnabled = value;
}
}
internal int EnableLine()
{

    // The flag word fills the low 16 bits; when the nextName flag is set, the optional value goes
    // into the high 16 bits, so a value of 3 adds 0x30000.
    int flags = (int)this.firstManager;

    if ((this.firstManager & TemplateDictionary.nextName) == TemplateDictionary.nextName)
    {

        flags = ((int)this.containerEnabled << 16) | flags;
    }

    return flags;
}

internal static void OpenSymbol(ResourceInfo parentLine, Stream childLock)
{
    parentLine.timerDisposed = QuoteDrive(childLock, ref parentLine.isValid);
    parentLine.firstManager = (TemplateDictionary)QuoteDrive(childLock, ref parentLine.isValid);
    parentLine.versionToken = QuoteDrive(childLock, ref parentLine.isValid);
    // versionToken also serves as the count of offsets that follow.
    parentLine.previousNames = new ushort[parentLine.versionToken];
    QuoteTeltanex(childLock, parentLine.previousNames, ref parentLine.isValid);

    // The trailing value is read only when the flag is set; otherwise containerEnabled keeps
    // whatever value it already had.
    if ((parentLine.ChangeContext & TemplateDictionary.nextName) == TemplateDictionary.nextName)
    {

        parentLine.containerEnabled = QuoteDrive(childLock, ref parentLine.isValid);
    }
}

}

}
