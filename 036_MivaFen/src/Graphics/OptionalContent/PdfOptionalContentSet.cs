namespace MivaFen.Graphics.OptionalContent
{
using MivaFen.Core;
using MivaFen.Core.Cos;

/// <summary>
/// Represents a optional content set.
/// </summary>
public class PdfOptionalContentSet :
PdfOptionalContentBase
{
private PdfOptionalContentGroupCollection list;

/// <summary>
/// Initializes a new instance of the <see cref="PdfOptionalContentSet"/> class.
/// </summary>
public PdfOptionalContentSet()
{
this.cosOc[PdfNames.Type] = PdfNames.OCMD;
var ocgs = new PdfCosArray();
this.cosOc[PdfNames.OCGs] = ocgs;
this.list = new PdfOptionalContentGroupCollection(ocgs);
}

/// <summary>
/// Initializes a new instance of the <see cref="PdfOptionalContentSet"/> class.
/// </summary>
/// <param name="oc">The optional content properties dictionary.</param>
internal PdfOptionalContentSet(PdfCosDictionary oc)
{
this.cosOc = oc;
// The OCGs entry may hold a single group dictionary instead of an array.
var wrapper = oc[PdfNames.OCGs] as PdfCosArray;
if (wrapper == null)
{
wrapper = new PdfCosArray();
// Normalizes a lone group into a one-element array so the collection always wraps an array.
var uniqueOcg = oc[PdfNames.OCGs] as PdfCosDictionary;
if (uniqueOcg != null)
{
wrapper.Add(uniqueOcg);
}

// Writes the new array back so later edits through the collection reach the dictionary.
oc[PdfNames.OCGs] = wrapper;
}

this.list = new PdfOptionalContentGroupCollection(wrapper);
// Both objects come from an existing document and are marked not to be quoted when written.
oc.QuoteDeployment = false;
wrapper.QuoteDeployment = false;
}

/// <summary>
/// Gets the optional content groups collection.
/// </summary>
public PdfOptionalContentGroupCollection OptionalContentGroups
{
get { return this.list; }
}

/// <summary>
/// Gets or sets the visibility policy for content belonging to this optional content membership dictionary.
/// </summary>
public PdfOptionalContentVisibilityPolicy VisibilityPolicy
{
get
{
// A missing or unrecognized P value reads as AnyOn, so AnyOn is also the default.
PdfOptionalContentVisibilityPolicy policy = PdfOptionalContentVisibilityPolicy.AnyOn;
string value = this.cosOc.GetKeyValueAsString(PdfNames.P, "AnyOn");
switch (value)
{
case "AllOn":
policy = PdfOptionalContentVisibilityPolicy.AllOn;
break;
case "AllOff":
policy = PdfOptionalContentVisibilityPolicy.AllOff;
break;
case "AnyOff":
policy = PdfOptionalContentVisibilityPolicy.AnyOff;
break;
}

return policy;
}

set
{
// Values outside the four enum members leave the existing P entry unchanged.
switch (value)
{
case PdfOptionalContentVisibilityPolicy.AllOn:
this.cosOc[PdfNames.P] = PdfNames.AllOn;
break;
case PdfOptionalContentVisibilityPolicy.AnyOn:
this.cosOc[PdfNames.P] = PdfNames.AnyOn;
break;
case PdfOptionalContentVisibilityPolicy.AllOff:
this.cosOc[PdfNames.P] = PdfNames.AllOff;
break;
case PdfOptionalContentVisibilityPolicy.AnyOff:
this.cosOc[PdfNames.P] = PdfNames.AnyOff;
break;
}
}
}
}
}
