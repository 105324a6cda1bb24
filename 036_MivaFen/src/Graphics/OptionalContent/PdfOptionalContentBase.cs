namespace MivaFen.Graphics.OptionalContent
{
using MivaFen.Core.Cos;

/// <summary>
/// Represents a optional content object base.
/// </summary>
public abstract class PdfOptionalContentBase
{
/// <summary>
/// Derived classes replace this dictionary when wrapping one read from a document.
/// </summary>
protected PdfCosDictionary cosOc;

/// <summary>
/// Initializes a new instance of the <see cref="PdfOptionalContentBase"/> class.
/// </summary>
internal PdfOptionalContentBase()
{
this.cosOc = new PdfCosDictionaryContainer();
}

/// <summary>
/// Gets the cos object.
/// </summary>
internal PdfCosDictionary RegisterClient
{
get
{
return this.cosOc;
}
}
}
}
