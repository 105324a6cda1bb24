/*
 * Turns attributes of parsed markup nodes into drawing objects for a PDF graphics layer: lengths
 * with unit suffixes, colours, gradient shadings, pens and brushes, transform matrices, embedded
 * or file images, and elliptical arcs in centre form. Most property reads go through
 * ResolveConfig, which walks from a node up through its ancestors and consults each level's
 * attribute, inline style and document CSS rules. The reference finders (AttachEditor, JoinLine,
 * SortTeltanex, InsertOutline) strip the wrapper from a reference value and search ancestors and
 * their definitions containers for a node whose id matches. ProcessResource and PublishDatabase
 * build on these finders to produce pattern colours, pens and brushes, while DisconnectView and
 * IncreaseControl do the low-level text parsing. AttachEditor and InsertOutline write attributes
 * onto the nodes they find, so the shared tree changes as a side effect of lookups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace MivaFen.Win
{
/// <summary>
/// Every member is static and works only on the nodes, strings and files passed in; the only state
/// written is attributes on found nodes.
/// </summary>
internal class MenuItemFactory
{
/// <summary>
/// Reads the reference straight from the node's own attribute, with no inheritance or styles. It
/// strips an optional four-character prefix plus the final character, then an optional
/// one-character prefix. It then searches each ancestor, nearest first, but only inside its
/// definitions containers, for a child whose id equals the result, whatever that child's element
/// name. When a target is found, two attributes present on the node are copied onto it. Returns
/// null when the attribute is missing or nothing matches.
/// </summary>
internal static XmlNode AttachEditor(XmlNode node, XmlName referenceName)
{
XmlNode target = null;
// Candidates are matched on this attribute; a candidate without it gets a null id, which never
// equals the string reference.
XmlName idName = new XmlName(ProcessAttribute.JoinLine(84959));
string reference = null;

if (node.Attributes.TryGetValue(referenceName, out reference))
{
if (reference.StartsWith(ProcessAttribute.JoinLine(84964)))
{
// Keeps the text between the four-character prefix and the last character; a ten-character value
// becomes its characters 4 through 8.
reference = reference.Substring(4, reference.Length - 5);
}
if (reference.StartsWith(ProcessAttribute.JoinLine(69312)))
{
// Drops a one-character leading marker so the remaining text compares directly with raw id values.
reference = reference.Substring(1);
}
XmlNode ancestor = node.ParentNode;

// The search starts at the parent, so a definition nearer the node wins over one higher up, and
// the node's own children are never searched.
while (ancestor != null)
{
for (int i = 0; i < ancestor.ChildNodes.Count; i++)
{
if (ancestor.ChildNodes[i].Name.Value == ProcessAttribute.JoinLine(83963))
{
XmlNode definitions = ancestor.ChildNodes[i];

for (int j = 0; j < definitions.ChildNodes.Count; j++)
{
string id = null;

definitions.ChildNodes[j].Attributes.TryGetValue(idName, out id);

// String == is ordinal and case-sensitive, so ids must match exactly.
if (id == reference)
{
target = definitions.ChildNodes[j];
// This break leaves only the inner loop; scanning continues through the ancestor's other children,
// so a match in a later definitions container at the same level replaces an earlier one.
break;
}
}
}
}
// Climbing stops at the first ancestor level that produced any match.
if (target != null)
{
break;
}
ancestor = ancestor.ParentNode;
}
}
XmlName copiedName = new XmlName(ProcessAttribute.JoinLine(84973));

// Copies only when a target exists and the node carries the attribute, overwriting the target's
// own value in the shared tree.
if (target != null && node.Attributes.ContainsKey(copiedName))
{
target.Attributes[copiedName] = node.Attributes[copiedName];
}
XmlName otherCopiedName = new XmlName(ProcessAttribute.JoinLine(84098));

if (target != null && node.Attributes.ContainsKey(otherCopiedName))
{
target.Attributes[otherCopiedName] = node.Attributes[otherCopiedName];
}
return target;
}
/// <summary>
/// Like AttachEditor, but the reference comes from ResolveConfig, so it can be inherited from an
/// ancestor or supplied by style or CSS. Candidates must also carry the given element name. At each
/// ancestor both its direct children and the children of its definitions containers are checked,
/// and nothing is copied onto the target.
/// </summary>
internal static XmlNode JoinLine(XmlNode node, XmlName referenceName, string elementName)
{
XmlNode target = null;
XmlName idName = new XmlName(ProcessAttribute.JoinLine(84959));
// ResolveConfig returns an empty string rather than null when nothing is found, which the test
// below treats as having no reference.
string reference = ResolveConfig(node, referenceName);

if (!string.IsNullOrEmpty(reference))
{
if (reference.StartsWith(ProcessAttribute.JoinLine(84964)))
{
reference = reference.Substring(4, reference.Length - 5);
}
if (reference.StartsWith(ProcessAttribute.JoinLine(69312)))
{
reference = reference.Substring(1);
}
XmlNode ancestor = node.ParentNode;
while (ancestor != null)
{
for (int i = 0; i < ancestor.ChildNodes.Count; i++)
{
if (ancestor.ChildNodes[i].Name.Value == elementName)
{
string id = null;

ancestor.ChildNodes[i].Attributes.TryGetValue(idName, out id);

if (id == reference)
{
target = ancestor.ChildNodes[i];
// This break ends the whole child scan of this ancestor, whereas the break inside a definitions
// container below only ends that container's scan.
break;
}
}
if (ancestor.ChildNodes[i].Name.Value == ProcessAttribute.JoinLine(83963))
{
XmlNode definitions = ancestor.ChildNodes[i];

for (int j = 0; j < definitions.ChildNodes.Count; j++)
{
string childId = null;

definitions.ChildNodes[j].Attributes.TryGetValue(idName, out childId);

if (definitions.ChildNodes[j].Name.Value == elementName)
{
if (childId == reference)
{
target = definitions.ChildNodes[j];
break;
}
}
}
}
}
if (target != null)
{
break;
}
ancestor = ancestor.ParentNode;
}
}
return target;
}
/// <summary>
/// Same search as JoinLine with the element name fixed to JoinLine(83972), except that the
/// reference is read only from the node's own attribute, so it is never inherited or taken from
/// styles.
/// </summary>
internal static XmlNode SortTeltanex(XmlNode node, XmlName referenceName)
{
XmlNode target = null;
XmlName idName = new XmlName(ProcessAttribute.JoinLine(84959));
string reference = null;

if (node.Attributes.TryGetValue(referenceName, out reference))
{
if (reference.StartsWith(ProcessAttribute.JoinLine(84964)))
{
reference = reference.Substring(4, reference.Length - 5);
}
if (reference.StartsWith(ProcessAttribute.JoinLine(69312)))
{
reference = reference.Substring(1);
}
XmlNode ancestor = node.ParentNode;

while (ancestor != null)
{
for (int i = 0; i < ancestor.ChildNodes.Count; i++)
{
if (ancestor.ChildNodes[i].Name.Value == ProcessAttribute.JoinLine(83972))
{
string id = null;

ancestor.ChildNodes[i].Attributes.TryGetValue(idName, out id);

if (id == reference)
{
target = ancestor.ChildNodes[i];
break;
}
}
if (ancestor.ChildNodes[i].Name.Value == ProcessAttribute.JoinLine(83963))
{
XmlNode definitions = ancestor.ChildNodes[i];

for (int j = 0; j < definitions.ChildNodes.Count; j++)
{
string childId = null;

definitions.ChildNodes[j].Attributes.TryGetValue(idName, out childId);

if (definitions.ChildNodes[j].Name.Value == ProcessAttribute.JoinLine(83972))
{
if (childId == reference)
{
target = definitions.ChildNodes[j];
break;
}
}
}
}
}
if (target != null)
{
break;
}
ancestor = ancestor.ParentNode;
}
}
return target;
}
/// <summary>
/// Reads a number through ResolveConfig and returns 1 when the property is absent, empty or
/// unparsable. A one-character suffix divides the number by 100: '50' with that suffix gives 0.5,
/// plain '0.3' gives 0.3, and 'abc' gives 1.
/// </summary>
internal static double CloneStore(XmlNode node, XmlName attributeName)
{
double value = 1;

string text = ResolveConfig(node, attributeName);

if (!string.IsNullOrEmpty(text))
{
double divisor = 1;

if (text.EndsWith(ProcessAttribute.JoinLine(84982)))
{
divisor = 100;
text = text.Substring(0, text.Length - 1);
}
if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
{
// TryParse writes 0 into value on failure, so the default of 1 is restored explicitly.
value = 1;
}
else
{
value /= divisor;
}
}
return value;
}
/// <summary>
/// Builds a PDF image from a source attribute read directly from the node. Text with one prefix is
/// split at its first comma into a header and data. If the header contains a marker, the data is
/// base64-decoded and further header markers choose PNG or JPEG decoding. Any other text, unless it
/// starts with a second excluded prefix, is a file path joined to basePath, and the file's ending
/// chooses the decoder. Returns null when no decoder was chosen or the file does not exist.
/// </summary>
internal static PdfImage SearchQueue(XmlNode node, XmlName sourceName, string basePath)
{
PdfImage image = null;
string source = null;

if (node.Attributes.TryGetValue(sourceName, out source))
{
if (source.StartsWith(ProcessAttribute.JoinLine(84985)))
{
int comma = source.IndexOf(',');

if (comma != -1)
{
string header = source.Substring(0, comma);
string data = source.Substring(comma + 1);

if (header.IndexOf(ProcessAttribute.JoinLine(84994)) != -1)
{
// Convert.FromBase64String throws FormatException on malformed data, and nothing here catches it,
// so the exception reaches the caller.
MemoryStream stream = new MemoryStream(Convert.FromBase64String(data));

if (header.IndexOf(ProcessAttribute.JoinLine(85007)) != -1)
{
image = new PdfPngImage(stream);
}
// Tested after the PNG check, so a header matching both markers ends with the JPEG decoder.
if (header.IndexOf(ProcessAttribute.JoinLine(85026)) != -1 || header.IndexOf(ProcessAttribute.JoinLine(85045)) != -1)
{
image = new PdfJpegImage(stream);
}
}
}
}
else if (!source.StartsWith(ProcessAttribute.JoinLine(85066)))
{
if (basePath != null)
{
// Plain concatenation with no separator added, so basePath must already end with whatever
// separator the path needs.
source = basePath + source;
}
if (File.Exists(source))
{
MemoryStream fileStream = new MemoryStream(File.ReadAllBytes(source));

// EndsWith(string) is case-sensitive, so a file whose ending differs only in case gets no decoder
// and the method returns null.
if (source.EndsWith(ProcessAttribute.JoinLine(85075)))
{
image = new PdfPngImage(fileStream);
}
if (source.EndsWith(ProcessAttribute.JoinLine(85084)) || source.EndsWith(ProcessAttribute.JoinLine(85093)))
{
image = new PdfJpegImage(fileStream);
}
}
}
}
if (image != null)
{
// The mask node is found through an inheritable attribute named JoinLine(84973), and it must have
// an element name of that same text.
XmlNode maskNode = JoinLine(node, new XmlName(ProcessAttribute.JoinLine(84973)), ProcessAttribute.JoinLine(84973));

if (maskNode != null)
{
if (maskNode.ChildNodes.Count > 0)
{
if (maskNode.ChildNodes[0].Name.Value == ProcessAttribute.JoinLine(75839))
{
// The mask's first child is loaded recursively with the same source attribute and base path, so it
// may itself come from data or a file.
PdfImage maskImage = SearchQueue(maskNode.ChildNodes[0], sourceName, basePath);
if (maskImage != null)
{
// Only an 8-bit, single-component image becomes a soft mask; any other mask image is ignored and
// the main image is returned unmasked.
if (maskImage.BitsPerComponent == 8)
{
if (maskImage.ColorSpace.ColorComponentCount == 1)
{
image.Mask = new PdfSoftMask(maskImage);
}
}
}
}
}
}
}
return image;
}
/// <summary>
/// Finds the gradient node a reference points to. The reference is resolved through ResolveConfig,
/// and candidates are elements named JoinLine(85104) or JoinLine(85133), found as direct children
/// of ancestors or inside their definitions containers. If the found node has its own link
/// attribute, the linked node is resolved recursively and returned instead of the found one.
/// </summary>
internal static XmlNode InsertOutline(XmlNode node, XmlName referenceName)
{
XmlNode target = null;
XmlName idName = new XmlName(ProcessAttribute.JoinLine(84959));
string reference = ResolveConfig(node, referenceName);

if (!string.IsNullOrEmpty(reference))
{
if (reference.StartsWith(ProcessAttribute.JoinLine(84964)))
{
reference = reference.Substring(4, reference.Length - 5);
}
if (reference.StartsWith(ProcessAttribute.JoinLine(69312)))
{
reference = reference.Substring(1);
}
XmlNode ancestor = node.ParentNode;

while (ancestor != null)
{
for (int i = 0; i < ancestor.ChildNodes.Count; i++)
{
if (ancestor.ChildNodes[i].Name.Value == ProcessAttribute.JoinLine(85104) || ancestor.ChildNodes[i].Name.Value == ProcessAttribute.JoinLine(85133))
{
string id = null;

ancestor.ChildNodes[i].Attributes.TryGetValue(idName, out id);

if (id == reference)
{
target = ancestor.ChildNodes[i];
break;
}
}
if (ancestor.ChildNodes[i].Name.Value == ProcessAttribute.JoinLine(83963))
{
XmlNode definitions = ancestor.ChildNodes[i];

for (int j = 0; j < definitions.ChildNodes.Count; j++)
{
string childId = null;

definitions.ChildNodes[j].Attributes.TryGetValue(idName, out childId);

if (definitions.ChildNodes[j].Name.Value == ProcessAttribute.JoinLine(85104) || definitions.ChildNodes[j].Name.Value == ProcessAttribute.JoinLine(85133))
{
if (childId == reference)
{
target = definitions.ChildNodes[j];
break;
}
}
}
}
}
if (target != null)
{
break;
}
ancestor = ancestor.ParentNode;
}
}
if (target != null)
{
XmlName linkName = new XmlName(ProcessAttribute.JoinLine(83996));

if (target.Attributes.ContainsKey(linkName))
{
// Follows chains of links deepest first: in a chain X to Y to Z, the attributes of Y are copied
// onto Z first and those of X last, so the nearest gradient's values win.
XmlNode linked = InsertOutline(target, linkName);
if (linked != null)
{
// These ten names are exactly the attributes DetachPane and ReplaceEmulator read. The referring
// node's geometry therefore overrides the linked node's, while the linked node's children still
// serve as the stops. The copies are written into the linked node itself.
IncreaseStream(target, linked, new string[]
{
ProcessAttribute.JoinLine(85162),
ProcessAttribute.JoinLine(84408),
ProcessAttribute.JoinLine(84413),
ProcessAttribute.JoinLine(84418),
ProcessAttribute.JoinLine(84423),
ProcessAttribute.JoinLine(84395),
ProcessAttribute.JoinLine(84400),
ProcessAttribute.JoinLine(84405),
ProcessAttribute.JoinLine(85189),
ProcessAttribute.JoinLine(85194)
});
}
// Assigned even when linked is null, so a link that resolves to nothing makes the whole lookup
// return null, and ProcessResource then falls back to its default colour.
target = linked;
}
}
return target;
}
/// <summary>
/// Like DisconnectClient, but turns a percent-flagged value into a fraction: '25' with the percent
/// marker gives 0.25, while unflagged values, including unit-scaled ones, pass through unchanged.
/// </summary>
private static double ReadFraction(XmlNode node, XmlName attributeName, double defaultValue)
{
bool isPercent = false;
double value = DisconnectClient(node, attributeName, defaultValue, out isPercent);
return isPercent ? value / 100 : value;
}
/// <summary>
/// Copies each listed attribute that exists on source onto destination, overwriting it; names
/// missing on source leave destination untouched.
/// </summary>
private static void IncreaseStream(XmlNode source, XmlNode destination, string[] attributeNames)
{
for (int i = 0; i < attributeNames.Length; i++)
{
XmlName name = new XmlName(attributeNames[i]);

if (source.Attributes.ContainsKey(name))
{
destination.Attributes[name] = source.Attributes[name];
}
}
}
/// <summary>
/// Resolves the referenced gradient and builds a pattern colour from it: axial shading for
/// JoinLine(85104) elements, radial for JoinLine(85133). The child-count check guarantees
/// ReplaceMenuItem sees at least one stop. A missing gradient, or one with no children, returns
/// defaultColor.
/// </summary>
internal static PdfColor ProcessResource(XmlNode node, XmlName attributeName, PdfVisualRectangle bounds, PdfColor defaultColor)
{
PdfColor color = defaultColor;
XmlNode gradient = InsertOutline(node, attributeName);

if (gradient != null && gradient.ChildNodes.Count > 0)
{
if (gradient.Name.Value == ProcessAttribute.JoinLine(85104))
{
color = DetachPane(gradient, bounds);
}
if (gradient.Name.Value == ProcessAttribute.JoinLine(85133))
{
color = ReplaceEmulator(gradient, bounds);
}
}
return color;
}
/// <summary>
/// Builds an axial shading between two points whose defaults, (0,0) to (1,0), run across the full
/// width. Unless the units attribute holds something other than JoinLine(85199), the coordinates
/// are fractions of bounds: with Left 10 and Width 200, x2 = 1 becomes 210 and x1 = 0.25 becomes
/// 60. Both ends extend, so the end colours continue past the two points.
/// </summary>
private static PdfColor DetachPane(XmlNode gradient, PdfVisualRectangle bounds)
{
double x1 = ReadFraction(gradient, new XmlName(ProcessAttribute.JoinLine(84408)), 0);
double y1 = ReadFraction(gradient, new XmlName(ProcessAttribute.JoinLine(84413)), 0);
double x2 = ReadFraction(gradient, new XmlName(ProcessAttribute.JoinLine(84418)), 1);
double y2 = ReadFraction(gradient, new XmlName(ProcessAttribute.JoinLine(84423)), 0);
string units = ProcessAttribute.JoinLine(85199);

// TryGetValue overwrites units through its out argument even on a miss, so the default is assigned
// again afterwards.
if (!gradient.Attributes.TryGetValue(new XmlName(ProcessAttribute.JoinLine(85162)), out units))
{
units = ProcessAttribute.JoinLine(85199);
}
if (units == ProcessAttribute.JoinLine(85199))
{
x1 = bounds.Left + bounds.Width * x1;
y1 = bounds.Top + bounds.Height * y1;
x2 = bounds.Left + bounds.Width * x2;
y2 = bounds.Top + bounds.Height * y2;
}
PdfFunction function = ReplaceMenuItem(gradient);

return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
{
ExtendStart = true,
ExtendEnd = true,
ColorSpace = PdfRgbColorSpace.Instance,
Function = function,
StartPoint = new PdfPoint(x1, y1),
EndPoint = new PdfPoint(x2, y2)
}
)));
}
/// <summary>
/// Builds a radial shading from a zero-radius circle at the focus to a circle of the given radius
/// at the centre. Centre and radius default to 0.5, and the focus defaults to the centre. With the
/// default units and bounds Left 0, Top 0, Width 100, Height 50, the defaults give centre (50, 25)
/// and radius 50, because the radius is scaled by the width only.
/// </summary>
private static PdfColor ReplaceEmulator(XmlNode gradient, PdfVisualRectangle bounds)
{
double centerX = DisconnectClient(gradient, new XmlName(ProcessAttribute.JoinLine(84395)), 0.5);
double centerY = DisconnectClient(gradient, new XmlName(ProcessAttribute.JoinLine(84400)), 0.5);
double radius = DisconnectClient(gradient, new XmlName(ProcessAttribute.JoinLine(84405)), 0.5);
double focusX = DisconnectClient(gradient, new XmlName(ProcessAttribute.JoinLine(85189)), centerX);
double focusY = DisconnectClient(gradient, new XmlName(ProcessAttribute.JoinLine(85194)), centerY);
string units = ProcessAttribute.JoinLine(85199);

if (!gradient.Attributes.TryGetValue(new XmlName(ProcessAttribute.JoinLine(85162)), out units))
{
units = ProcessAttribute.JoinLine(85199);
}
if (units == ProcessAttribute.JoinLine(85199))
{
centerX = bounds.Left + bounds.Width * centerX;
centerY = bounds.Top + bounds.Height * centerY;
radius = bounds.Width * radius;
focusX = bounds.Left + bounds.Width * focusX;
focusY = bounds.Top + bounds.Height * focusY;
}
PdfFunction function = ReplaceMenuItem(gradient);

return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
{
ExtendStart = true,
ExtendEnd = true,
ColorSpace = PdfRgbColorSpace.Instance,
Function = function,
StartCircleCenter = new PdfPoint(focusX, focusY),
StartCircleRadius = 0,
EndCircleCenter = new PdfPoint(centerX, centerY),
EndCircleRadius = radius
}
)));
}
/// <summary>
/// Turns the gradient's children into a PDF function over 0..1. Every child is treated as a stop,
/// in document order with no sorting; a missing offset counts as 0 and an unresolved colour as
/// black. The first and last stops are repeated at 0 and 1 when they fall short. Two offsets then
/// give one linear exponential function, and more give a stitching function of linear segments.
/// Example: stops at 0.2 and 0.8 become offsets [0, 0.2, 0.8, 1], three segments, Encode
/// [0,1,0,1,0,1] and Bounds [0.2, 0.8].
/// </summary>
private static PdfFunction ReplaceMenuItem(XmlNode gradient)
{
PdfFunction function = null;
List<double> offsets = new List<double>();

List<PdfColor> colors = new List<PdfColor>();
bool isPercent = false;

for (int i = 0; i < gradient.ChildNodes.Count; i++)
{
XmlNode stop = gradient.ChildNodes[i];

double offset = DisconnectClient(stop, new XmlName(ProcessAttribute.JoinLine(85234)), 0, out isPercent);

if (isPercent)
{
offset /= 100;
}
offsets.Add(offset);

// The colour goes through ResolveConfig, so it can come from the stop's style, its CSS rules or an
// ancestor.
PdfColor stopColor = IncreaseControl(ResolveConfig(stop, new XmlName(ProcessAttribute.JoinLine(85247))), PdfRgbColor.Black);

colors.Add(stopColor);
}
// offsets is non-empty because ProcessResource only reaches here for gradients with at least one
// child; a single stop at 0.5 becomes [0, 0.5, 1] with its colour on both sides.
if (offsets[0] > 0)
{
offsets.Insert(0, 0);
colors.Insert(0, colors[0]);
}
if (offsets[offsets.Count - 1] < 1)
{
offsets.Add(1);
colors.Add(colors[colors.Count - 1]);
}
// Exactly two offsets, as from stops at 0 and 1 or a single stop at 0, need only one linear
// interpolation from C0 to C1.
if (offsets.Count == 2)
{
PdfExponentialFunction exponential = new PdfExponentialFunction();
exponential.Exponent = 1;
exponential.Domain = new double[]
{
0,
1
};
exponential.C0 = colors[0].OrderOptions;
exponential.C1 = colors[1].OrderOptions;
function = exponential;
}
else
{
PdfStitchingFunction stitching = new PdfStitchingFunction();
stitching.Domain = new double[]
{
0,
1
};
List<double> encode = new List<double>();

for (int j = 0; j < colors.Count - 1; j++)
{
PdfExponentialFunction segment = new PdfExponentialFunction();
segment.Exponent = 1;
segment.Domain = new double[]
{
0,
1
};
segment.C0 = colors[j].OrderOptions;
segment.C1 = colors[j + 1].OrderOptions;
stitching.Functions.Add(segment);
encode.Add(0);
encode.Add(1);
}
stitching.Encode = encode.ToArray();
// Bounds holds only the interior breakpoints, so the first and last offsets are removed: n colours
// give n-1 segments and n-2 bounds.
offsets.RemoveAt(offsets.Count - 1);
offsets.RemoveAt(0);
stitching.Bounds = offsets.ToArray();
function = stitching;
}
return function;
}
/// <summary>
/// Derives a node's stroke pen and fill brush from inherited style properties. Stroke and fill text
/// starting with JoinLine(85268) is treated as a gradient reference, and anything else as a colour.
/// A missing stroke yields no pen, while a missing fill defaults to black. Pattern colours get
/// pattern pens and brushes, and plain colours get ordinary ones.
/// </summary>
internal static void PublishDatabase(XmlNode node, XmlName strokeName, XmlName fillName, PdfVisualRectangle bounds, out PdfPen pen, out PdfBrush brush)
{
PdfColor strokeColor = null;
string strokeText = ResolveConfig(node, strokeName);

// ResolveConfig never returns null, so StartsWith and the Length checks below need no null test.
if (strokeText.StartsWith(ProcessAttribute.JoinLine(85268)))
{
// A null default means an unresolved gradient reference leaves strokeColor null, so no pen is
// made.
strokeColor = ProcessResource(node, strokeName, bounds, null);
}
else
{
strokeColor = IncreaseControl(strokeText, null);
}
string widthText = ResolveConfig(node, new XmlName(ProcessAttribute.JoinLine(85275)));

double width = 1;

if (widthText.Length > 0)
{
// DisconnectView accepts unit suffixes; unparsable width text yields 0, and a zero width
// suppresses the pen.
width = DisconnectView(widthText, width);
}
string capText = ResolveConfig(node, new XmlName(ProcessAttribute.JoinLine(85300)));

PdfLineCap cap = PdfLineCap.Flat;

if (capText.Length > 0)
{
cap = SaveTreeNode(capText, cap);
}
string joinText = ResolveConfig(node, new XmlName(ProcessAttribute.JoinLine(85329)));

PdfLineJoin join = PdfLineJoin.Miter;

if (joinText.Length > 0)
{
join = ShowStore(joinText, join);
}
string dashOffsetText = ResolveConfig(node, new XmlName(ProcessAttribute.JoinLine(85360)));

double dashOffset = 0;

if (dashOffsetText.Length > 0)
{
// On failure TryParse writes 0 into dashOffset, which matches its default.
double.TryParse(dashOffsetText, NumberStyles.Float, CultureInfo.InvariantCulture, out dashOffset);
}
string dashArrayText = ResolveConfig(node, new XmlName(ProcessAttribute.JoinLine(85395)));

double[] dashPattern = null;

if (dashArrayText.Length > 0)
{
List<double> dashValues = new List<double>(8);

// Splitting on both commas and spaces leaves empty entries for ', ' sequences; these fail TryParse
// and are skipped, so '5, 3' gives [5, 3]. If every entry fails, the pattern is an empty array,
// not null.
string[] parts = dashArrayText.Split(new char[]
{
',',
' '
});

double dashValue = 0;

for (int i = 0; i < parts.Length; i++)
{
if (double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashValue))
{
dashValues.Add(dashValue);
}
}
dashPattern = dashValues.ToArray();
}
PdfColor fillColor = PdfRgbColor.Black;

string fillText = ResolveConfig(node, fillName);

if (fillText.StartsWith(ProcessAttribute.JoinLine(85268)))
{
fillColor = ProcessResource(node, fillName, bounds, null);
}
else
{
// Text equal to JoinLine(84175) makes IncreaseControl return null, so no brush is built.
fillColor = IncreaseControl(fillText, PdfRgbColor.Black);
}
string opacityText = ResolveConfig(node, new XmlName(ProcessAttribute.JoinLine(84457)));

double opacity = 1;

if (opacityText.Length > 0)
{
if (!double.TryParse(opacityText, NumberStyles.Float, CultureInfo.InvariantCulture, out opacity))
{
opacity = 1;
}
}
// Opacity only decides whether the fill is dropped: exactly 0 removes the brush, and any other
// value, including unparsable text reset to 1, leaves the fill and the stroke as they are.
if (opacity == 0)
{
fillColor = null;
}
// The as-cast yields the PdfPatternColor that ProcessResource builds for gradient references;
// plain colours take the PdfBrush branch.
brush = fillColor != null ? fillColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillColor) : new PdfPatternBrush(fillColor as PdfPatternColor) : null;

pen = strokeColor != null && width != 0 ? strokeColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(strokeColor, width) : new PdfPatternPen(strokeColor as PdfPatternColor, width) : null;

// Cap, join and dash values are computed in every case but applied only when a pen exists.
if (pen != null)
{
pen.LineCap = cap;
pen.LineJoin = join;
pen.DashOffset = dashOffset;
pen.DashPattern = dashPattern;
}
}
/// <summary>
/// Maps cap text to a PdfLineCap with exact, case-sensitive comparisons. JoinLine(85428) or any
/// unknown text returns the passed-in cap unchanged. The same JoinLine(85437) text also selects the
/// round join in ShowStore.
/// </summary>
internal static PdfLineCap SaveTreeNode(string value, PdfLineCap cap)
{
if (value != ProcessAttribute.JoinLine(85428))
{
if (value == ProcessAttribute.JoinLine(85437))
{
cap = PdfLineCap.Round;
}
else if (value == ProcessAttribute.JoinLine(85448))
{
cap = PdfLineCap.Square;
}
}
return cap;
}
/// <summary>
/// Same scheme as SaveTreeNode for joins; text differing only in case from a keyword keeps the
/// passed-in join.
/// </summary>
internal static PdfLineJoin ShowStore(string value, PdfLineJoin join)
{
if (value != ProcessAttribute.JoinLine(85461))
{
if (value == ProcessAttribute.JoinLine(85437))
{
join = PdfLineJoin.Round;
}
else if (value == ProcessAttribute.JoinLine(85472))
{
join = PdfLineJoin.Bevel;
}
}
return join;
}
/// <summary>
/// Delegates to the three-argument overload and discards the percent flag, so a percent-marked
/// value comes back unscaled: '50' with that marker returns 50.
/// </summary>
internal static double DisconnectView(string text, double defaultValue)
{
bool isPercent = false;

return DisconnectView(text, 0, out isPercent);
}
/// <summary>
/// Trims the text, strips a trailing percent marker (setting isPercent and leaving the scale at 1),
/// then strips at most one two-character unit suffix and multiplies the parsed number by that
/// suffix's factor. Examples: '3' with the JoinLine(85493) suffix gives 216, '10' with
/// JoinLine(85483) gives about 283.46, and '50' with the percent marker gives 50 with isPercent
/// true. Unparsable text gives 0, because TryParse writes 0 into value on failure and replaces
/// defaultValue.
/// </summary>
internal static double DisconnectView(string text, double defaultValue, out bool isPercent)
{
isPercent = false;

double value = defaultValue;

double factor = 1;

text = text.Trim();

if (text.EndsWith(ProcessAttribute.JoinLine(84982)))
{
factor = 1;

isPercent = true;

text = text.Substring(0, text.Length - 1);
}
// The suffix tests form one else-if chain, so only the first matching suffix is removed; the last
// two branches strip their suffix without scaling.
if (text.EndsWith(ProcessAttribute.JoinLine(85483)))
{
factor = 28.346456692913385;
text = text.Substring(0, text.Length - 2);
}
else if (text.EndsWith(ProcessAttribute.JoinLine(85488)))
{
factor = 2.834645669291339;
text = text.Substring(0, text.Length - 2);
}
else if (text.EndsWith(ProcessAttribute.JoinLine(85493)))
{
factor = 72;
text = text.Substring(0, text.Length - 2);
}
else if (text.EndsWith(ProcessAttribute.JoinLine(85498)))
{
factor = 1;
text = text.Substring(0, text.Length - 2);
}
else if (text.EndsWith(ProcessAttribute.JoinLine(85503)) || text.EndsWith(ProcessAttribute.JoinLine(85508)))
{
factor = 1;
text = text.Substring(0, text.Length - 2);
}
double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

return value * factor;
}
/// <summary>
/// Reads only the node's own attribute, with no inheritance or styles, and returns defaultValue
/// untouched when it is missing; a present attribute goes through DisconnectView, so unit suffixes
/// apply.
/// </summary>
internal static double DisconnectClient(XmlNode node, XmlName attributeName, double defaultValue)
{
bool isPercent = false;
return DisconnectClient(node, attributeName, defaultValue, out isPercent);
}
internal static double DisconnectClient(XmlNode node, XmlName attributeName, double defaultValue, out bool isPercent)
{
isPercent = false;
double value = defaultValue;
string text = null;
if (node.Attributes.TryGetValue(attributeName, out text))
{
value = DisconnectView(text, defaultValue, out isPercent);
}
return value;
}
/// <summary>
/// Splits the attribute on spaces and semicolons without dropping empty entries, and each entry
/// goes through the two-argument DisconnectView, which turns empty or unparsable text into 0.
/// Example: '1  2' with two spaces gives [1, 0, 2]. A missing attribute returns the defaultValues
/// array itself, not a copy.
/// </summary>
internal static double[] ExtractConfig(XmlNode node, XmlName attributeName, double[] defaultValues)
{
double[] values = defaultValues;
string text = null;
if (node.Attributes.TryGetValue(attributeName, out text))
{
string[] parts = text.Split(new char[]
{
' ',
';'
});
values = new double[parts.Length];

for (int i = 0; i < parts.Length; i++)
{
values[i] = DisconnectView(parts[i], double.NaN);
}
}
return values;
}
/// <summary>
/// Parses a colour from the node's own attribute only: a missing attribute returns defaultColor,
/// and JoinLine(84175) text returns null.
/// </summary>
internal static PdfColor NavigateMemory(XmlNode node, XmlName attributeName, PdfColor defaultColor)
{
PdfColor color = defaultColor;
string text = null;
if (node.Attributes.TryGetValue(attributeName, out text))
{
color = IncreaseControl(text, color);
}
return color;
}
/// <summary>
/// Trims the text, then returns null for JoinLine(84175) text and defaultColor for empty text.
/// Otherwise it tries hex notation, then a functional three-integer form, then exact named colours;
/// text matching none of these returns defaultColor.
/// </summary>
internal static PdfColor IncreaseControl(string text, PdfColor defaultColor)
{
PdfColor color = defaultColor;
text = text.Trim();
if (text == ProcessAttribute.JoinLine(84175))
{
color = null;
}
else if (text != "")
{
if (text.StartsWith(ProcessAttribute.JoinLine(69312)))
{
int red = 0;
int green = 0;
int blue = 0;
// Exactly seven characters means two hex digits per channel; any other length is read as one digit
// per channel, so the marker plus 'f80' gives 255, 136, 0 after the doubling below.
int digits = text.Length == 7 ? 2 : 1;

// A channel that is not valid hex stays 0, because TryParse writes 0 on failure.
int.TryParse(text.Substring(1, digits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red);

int.TryParse(text.Substring(1 + digits, digits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green);

int.TryParse(text.Substring(1 + 2 * digits, digits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue);

if (digits == 1)
{
// Repeats a single hex digit into both nibbles: digit 8 gives 8 * 16 + 8 = 136.
red = red * 16 + red;
green = green * 16 + green;
blue = blue * 16 + blue;
}
color = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
}
else if (text.StartsWith(ProcessAttribute.JoinLine(85513)))
{
// Drops the three-character prefix and removes every occurrence of two further strings, leaving
// comma-separated integers; any count other than three leaves defaultColor.
text = text.Substring(3);
text = text.Replace(ProcessAttribute.JoinLine(33931), "");
text = text.Replace(ProcessAttribute.JoinLine(33934), "");
string[] components = text.Split(new char[]
{
','
}, StringSplitOptions.RemoveEmptyEntries);

if (components.Length == 3)
{
int red = 0;
int green = 0;
int blue = 0;

int.TryParse(components[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out red);

int.TryParse(components[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out green);

int.TryParse(components[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out blue);

color = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
}
}
else if (text == ProcessAttribute.JoinLine(85520))
{
// From here on, each exact, case-sensitive name maps to a fixed RGB triple. Some different names
// give the same triple, and a name matching none keeps defaultColor.
color = new PdfRgbColor(240, 248, 255);
}
else if (text == ProcessAttribute.JoinLine(85539))
{
color = new PdfRgbColor(250, 235, 215);
}
else if (text == ProcessAttribute.JoinLine(85564))
{
color = new PdfRgbColor(0, 255, 255);
}
else if (text == ProcessAttribute.JoinLine(85573))
{
color = new PdfRgbColor(127, 255, 212);
}
else if (text == ProcessAttribute.JoinLine(85594))
{
color = new PdfRgbColor(240, 255, 255);
}
else if (text == ProcessAttribute.JoinLine(85605))
{
color = new PdfRgbColor(245, 245, 220);
}
else if (text == ProcessAttribute.JoinLine(85616))
{
color = new PdfRgbColor(255, 228, 196);
}
else if (text == ProcessAttribute.JoinLine(85629))
{
color = new PdfRgbColor(0, 0, 0);
}
else if (text == ProcessAttribute.JoinLine(85640))
{
color = new PdfRgbColor(255, 235, 205);
}
else if (text == ProcessAttribute.JoinLine(85669))
{
color = new PdfRgbColor(0, 0, 255);
}
else if (text == ProcessAttribute.JoinLine(85678))
{
color = new PdfRgbColor(138, 43, 226);
}
else if (text == ProcessAttribute.JoinLine(85699))
{
color = new PdfRgbColor(165, 42, 42);
}
else if (text == ProcessAttribute.JoinLine(85710))
{
color = new PdfRgbColor(222, 184, 135);
}
else if (text == ProcessAttribute.JoinLine(85729))
{
color = new PdfRgbColor(95, 158, 160);
}
else if (text == ProcessAttribute.JoinLine(85748))
{
color = new PdfRgbColor(127, 255, 0);
}
else if (text == ProcessAttribute.JoinLine(85769))
{
color = new PdfRgbColor(210, 105, 30);
}
else if (text == ProcessAttribute.JoinLine(85788))
{
color = new PdfRgbColor(255, 127, 80);
}
else if (text == ProcessAttribute.JoinLine(85799))
{
color = new PdfRgbColor(100, 149, 237);
}
else if (text == ProcessAttribute.JoinLine(85828))
{
color = new PdfRgbColor(255, 248, 220);
}
else if (text == ProcessAttribute.JoinLine(85845))
{
color = new PdfRgbColor(220, 20, 60);
}
else if (text == ProcessAttribute.JoinLine(85860))
{
color = new PdfRgbColor(0, 255, 255);
}
else if (text == ProcessAttribute.JoinLine(85869))
{
color = new PdfRgbColor(0, 0, 139);
}
else if (text == ProcessAttribute.JoinLine(85886))
{
color = new PdfRgbColor(0, 139, 139);
}
else if (text == ProcessAttribute.JoinLine(85903))
{
color = new PdfRgbColor(184, 134, 11);
}
else if (text == ProcessAttribute.JoinLine(85930))
{
color = new PdfRgbColor(169, 169, 169);
}
else if (text == ProcessAttribute.JoinLine(85947))
{
color = new PdfRgbColor(0, 100, 0);
}
else if (text == ProcessAttribute.JoinLine(85966))
{
color = new PdfRgbColor(169, 169, 169);
}
else if (text == ProcessAttribute.JoinLine(85983))
{
color = new PdfRgbColor(189, 183, 107);
}
else if (text == ProcessAttribute.JoinLine(86002))
{
color = new PdfRgbColor(139, 0, 139);
}
else if (text == ProcessAttribute.JoinLine(86025))
{
color = new PdfRgbColor(85, 107, 47);
}
else if (text == ProcessAttribute.JoinLine(86054))
{
color = new PdfRgbColor(255, 140, 0);
}
else if (text == ProcessAttribute.JoinLine(86075))
{
color = new PdfRgbColor(153, 50, 204);
}
else if (text == ProcessAttribute.JoinLine(86096))
{
color = new PdfRgbColor(139, 0, 0);
}
else if (text == ProcessAttribute.JoinLine(86111))
{
color = new PdfRgbColor(233, 150, 122);
}
else if (text == ProcessAttribute.JoinLine(86132))
{
color = new PdfRgbColor(143, 188, 143);
}
else if (text == ProcessAttribute.JoinLine(86157))
{
color = new PdfRgbColor(72, 61, 139);
}
else if (text == ProcessAttribute.JoinLine(86184))
{
color = new PdfRgbColor(47, 79, 79);
}
else if (text == ProcessAttribute.JoinLine(86211))
{
color = new PdfRgbColor(47, 79, 79);
}
else if (text == ProcessAttribute.JoinLine(86238))
{
color = new PdfRgbColor(0, 206, 209);
}
else if (text == ProcessAttribute.JoinLine(86265))
{
color = new PdfRgbColor(148, 0, 211);
}
else if (text == ProcessAttribute.JoinLine(86286))
{
color = new PdfRgbColor(255, 20, 147);
}
else if (text == ProcessAttribute.JoinLine(86303))
{
color = new PdfRgbColor(0, 191, 255);
}
else if (text == ProcessAttribute.JoinLine(86326))
{
color = new PdfRgbColor(105, 105, 105);
}
else if (text == ProcessAttribute.JoinLine(86341))
{
color = new PdfRgbColor(105, 105, 105);
}
else if (text == ProcessAttribute.JoinLine(86356))
{
color = new PdfRgbColor(30, 144, 255);
}
else if (text == ProcessAttribute.JoinLine(86377))
{
color = new PdfRgbColor(178, 34, 34);
}
else if (text == ProcessAttribute.JoinLine(86396))
{
color = new PdfRgbColor(255, 250, 240);
}
else if (text == ProcessAttribute.JoinLine(86419))
{
color = new PdfRgbColor(34, 139, 34);
}
else if (text == ProcessAttribute.JoinLine(86442))
{
color = new PdfRgbColor(255, 0, 255);
}
else if (text == ProcessAttribute.JoinLine(86457))
{
color = new PdfRgbColor(220, 220, 220);
}
else if (text == ProcessAttribute.JoinLine(86476))
{
color = new PdfRgbColor(248, 248, 255);
}
else if (text == ProcessAttribute.JoinLine(86497))
{
color = new PdfRgbColor(255, 215, 0);
}
else if (text == ProcessAttribute.JoinLine(86506))
{
color = new PdfRgbColor(218, 165, 32);
}
else if (text == ProcessAttribute.JoinLine(86525))
{
color = new PdfRgbColor(128, 128, 128);
}
else if (text == ProcessAttribute.JoinLine(86534))
{
color = new PdfRgbColor(0, 128, 0);
}
else if (text == ProcessAttribute.JoinLine(86545))
{
color = new PdfRgbColor(173, 255, 47);
}
else if (text == ProcessAttribute.JoinLine(86568))
{
color = new PdfRgbColor(128, 128, 128);
}
else if (text == ProcessAttribute.JoinLine(86577))
{
color = new PdfRgbColor(240, 255, 240);
}
else if (text == ProcessAttribute.JoinLine(86594))
{
color = new PdfRgbColor(255, 105, 180);
}
else if (text == ProcessAttribute.JoinLine(86609))
{
color = new PdfRgbColor(205, 92, 92);
}
else if (text == ProcessAttribute.JoinLine(86628))
{
color = new PdfRgbColor(75, 0, 130);
}
else if (text == ProcessAttribute.JoinLine(86641))
{
color = new PdfRgbColor(255, 255, 240);
}
else if (text == ProcessAttribute.JoinLine(86652))
{
color = new PdfRgbColor(240, 230, 140);
}
else if (text == ProcessAttribute.JoinLine(86663))
{
color = new PdfRgbColor(230, 230, 250);
}
else if (text == ProcessAttribute.JoinLine(86680))
{
color = new PdfRgbColor(255, 240, 245);
}
else if (text == ProcessAttribute.JoinLine(86707))
{
color = new PdfRgbColor(124, 252, 0);
}
else if (text == ProcessAttribute.JoinLine(86726))
{
color = new PdfRgbColor(255, 250, 205);
}
else if (text == ProcessAttribute.JoinLine(86751))
{
color = new PdfRgbColor(173, 216, 230);
}
else if (text == ProcessAttribute.JoinLine(86770))
{
color = new PdfRgbColor(240, 128, 128);
}
else if (text == ProcessAttribute.JoinLine(86791))
{
color = new PdfRgbColor(224, 255, 255);
}
else if (text == ProcessAttribute.JoinLine(86810))
{
color = new PdfRgbColor(250, 250, 210);
}
else if (text == ProcessAttribute.JoinLine(86851))
{
color = new PdfRgbColor(211, 211, 211);
}
else if (text == ProcessAttribute.JoinLine(86870))
{
color = new PdfRgbColor(144, 238, 144);
}
else if (text == ProcessAttribute.JoinLine(86891))
{
color = new PdfRgbColor(211, 211, 211);
}
else if (text == ProcessAttribute.JoinLine(86910))
{
color = new PdfRgbColor(255, 182, 193);
}
else if (text == ProcessAttribute.JoinLine(86929))
{
color = new PdfRgbColor(255, 160, 122);
}
else if (text == ProcessAttribute.JoinLine(86952))
{
color = new PdfRgbColor(32, 178, 170);
}
else if (text == ProcessAttribute.JoinLine(86979))
{
color = new PdfRgbColor(135, 206, 250);
}
else if (text == ProcessAttribute.JoinLine(87004))
{
color = new PdfRgbColor(119, 136, 153);
}
else if (text == ProcessAttribute.JoinLine(87033))
{
color = new PdfRgbColor(119, 136, 153);
}
else if (text == ProcessAttribute.JoinLine(87062))
{
color = new PdfRgbColor(176, 196, 222);
}
else if (text == ProcessAttribute.JoinLine(87091))
{
color = new PdfRgbColor(255, 255, 224);
}
else if (text == ProcessAttribute.JoinLine(87114))
{
color = new PdfRgbColor(0, 255, 0);
}
else if (text == ProcessAttribute.JoinLine(87123))
{
color = new PdfRgbColor(50, 205, 50);
}
else if (text == ProcessAttribute.JoinLine(87142))
{
color = new PdfRgbColor(250, 240, 230);
}
else if (text == ProcessAttribute.JoinLine(87153))
{
color = new PdfRgbColor(255, 0, 255);
}
else if (text == ProcessAttribute.JoinLine(87168))
{
color = new PdfRgbColor(128, 0, 0);
}
else if (text == ProcessAttribute.JoinLine(87181))
{
color = new PdfRgbColor(102, 205, 170);
}
else if (text == ProcessAttribute.JoinLine(87214))
{
color = new PdfRgbColor(0, 0, 205);
}
else if (text == ProcessAttribute.JoinLine(87235))
{
color = new PdfRgbColor(186, 85, 211);
}
else if (text == ProcessAttribute.JoinLine(87260))
{
color = new PdfRgbColor(147, 112, 219);
}
else if (text == ProcessAttribute.JoinLine(87285))
{
color = new PdfRgbColor(60, 179, 113);
}
else if (text == ProcessAttribute.JoinLine(87314))
{
color = new PdfRgbColor(123, 104, 238);
}
else if (text == ProcessAttribute.JoinLine(87345))
{
color = new PdfRgbColor(0, 250, 154);
}
else if (text == ProcessAttribute.JoinLine(87380))
{
color = new PdfRgbColor(72, 209, 204);
}
else if (text == ProcessAttribute.JoinLine(87411))
{
color = new PdfRgbColor(199, 21, 133);
}
else if (text == ProcessAttribute.JoinLine(87442))
{
color = new PdfRgbColor(25, 25, 112);
}
else if (text == ProcessAttribute.JoinLine(87467))
{
color = new PdfRgbColor(245, 255, 250);
}
else if (text == ProcessAttribute.JoinLine(87486))
{
color = new PdfRgbColor(255, 228, 225);
}
else if (text == ProcessAttribute.JoinLine(87505))
{
color = new PdfRgbColor(255, 228, 181);
}
else if (text == ProcessAttribute.JoinLine(87522))
{
color = new PdfRgbColor(255, 222, 173);
}
else if (text == ProcessAttribute.JoinLine(87545))
{
color = new PdfRgbColor(0, 0, 128);
}
else if (text == ProcessAttribute.JoinLine(87554))
{
color = new PdfRgbColor(253, 245, 230);
}
else if (text == ProcessAttribute.JoinLine(87569))
{
color = new PdfRgbColor(128, 128, 0);
}
else if (text == ProcessAttribute.JoinLine(87580))
{
color = new PdfRgbColor(107, 142, 35);
}
else if (text == ProcessAttribute.JoinLine(87599))
{
color = new PdfRgbColor(255, 165, 0);
}
else if (text == ProcessAttribute.JoinLine(87612))
{
color = new PdfRgbColor(255, 69, 0);
}
else if (text == ProcessAttribute.JoinLine(87631))
{
color = new PdfRgbColor(218, 112, 214);
}
else if (text == ProcessAttribute.JoinLine(87644))
{
color = new PdfRgbColor(238, 232, 170);
}
else if (text == ProcessAttribute.JoinLine(87671))
{
color = new PdfRgbColor(152, 251, 152);
}
else if (text == ProcessAttribute.JoinLine(87690))
{
color = new PdfRgbColor(175, 238, 238);
}
else if (text == ProcessAttribute.JoinLine(87717))
{
color = new PdfRgbColor(219, 112, 147);
}
else if (text == ProcessAttribute.JoinLine(87744))
{
color = new PdfRgbColor(255, 239, 213);
}
else if (text == ProcessAttribute.JoinLine(87765))
{
color = new PdfRgbColor(255, 218, 185);
}
else if (text == ProcessAttribute.JoinLine(87784))
{
color = new PdfRgbColor(205, 133, 63);
}
else if (text == ProcessAttribute.JoinLine(87793))
{
color = new PdfRgbColor(255, 192, 203);
}
else if (text == ProcessAttribute.JoinLine(87802))
{
color = new PdfRgbColor(221, 160, 221);
}
else if (text == ProcessAttribute.JoinLine(87811))
{
color = new PdfRgbColor(176, 224, 230);
}
else if (text == ProcessAttribute.JoinLine(87832))
{
color = new PdfRgbColor(128, 0, 128);
}
else if (text == ProcessAttribute.JoinLine(87845))
{
color = new PdfRgbColor(255, 0, 0);
}
else if (text == ProcessAttribute.JoinLine(87852))
{
color = new PdfRgbColor(188, 143, 143);
}
else if (text == ProcessAttribute.JoinLine(87871))
{
color = new PdfRgbColor(65, 105, 225);
}
else if (text == ProcessAttribute.JoinLine(87890))
{
color = new PdfRgbColor(139, 69, 19);
}
else if (text == ProcessAttribute.JoinLine(87913))
{
color = new PdfRgbColor(250, 128, 114);
}
else if (text == ProcessAttribute.JoinLine(87926))
{
color = new PdfRgbColor(244, 164, 96);
}
else if (text == ProcessAttribute.JoinLine(87947))
{
color = new PdfRgbColor(46, 139, 87);
}
else if (text == ProcessAttribute.JoinLine(87964))
{
color = new PdfRgbColor(255, 245, 238);
}
else if (text == ProcessAttribute.JoinLine(87981))
{
color = new PdfRgbColor(160, 82, 45);
}
else if (text == ProcessAttribute.JoinLine(87994))
{
color = new PdfRgbColor(192, 192, 192);
}
else if (text == ProcessAttribute.JoinLine(88007))
{
color = new PdfRgbColor(135, 206, 235);
}
else if (text == ProcessAttribute.JoinLine(88022))
{
color = new PdfRgbColor(106, 90, 205);
}
else if (text == ProcessAttribute.JoinLine(88041))
{
color = new PdfRgbColor(112, 128, 144);
}
else if (text == ProcessAttribute.JoinLine(88060))
{
color = new PdfRgbColor(112, 128, 144);
}
else if (text == ProcessAttribute.JoinLine(88079))
{
color = new PdfRgbColor(255, 250, 250);
}
else if (text == ProcessAttribute.JoinLine(88088))
{
color = new PdfRgbColor(0, 255, 127);
}
else if (text == ProcessAttribute.JoinLine(88111))
{
color = new PdfRgbColor(70, 130, 180);
}
else if (text == ProcessAttribute.JoinLine(88130))
{
color = new PdfRgbColor(210, 180, 140);
}
else if (text == ProcessAttribute.JoinLine(88137))
{
color = new PdfRgbColor(0, 128, 128);
}
else if (text == ProcessAttribute.JoinLine(88146))
{
color = new PdfRgbColor(216, 191, 216);
}
else if (text == ProcessAttribute.JoinLine(88161))
{
color = new PdfRgbColor(255, 99, 71);
}
else if (text == ProcessAttribute.JoinLine(88174))
{
color = new PdfRgbColor(64, 224, 208);
}
else if (text == ProcessAttribute.JoinLine(88193))
{
color = new PdfRgbColor(238, 130, 238);
}
else if (text == ProcessAttribute.JoinLine(88206))
{
color = new PdfRgbColor(245, 222, 179);
}
else if (text == ProcessAttribute.JoinLine(88217))
{
color = new PdfRgbColor(255, 255, 255);
}
else if (text == ProcessAttribute.JoinLine(88228))
{
color = new PdfRgbColor(245, 245, 245);
}
else if (text == ProcessAttribute.JoinLine(88249))
{
color = new PdfRgbColor(255, 255, 0);
}
else if (text == ProcessAttribute.JoinLine(88262))
{
color = new PdfRgbColor(154, 205, 50);
}
}
return color;
}
/// <summary>
/// Parses an inline style string: declarations are split on ';' and then on ':', with both sides
/// trimmed. Empty declarations, such as the one after a trailing ';', are skipped, and a repeated
/// key keeps its last value. Every non-empty declaration must contain ':', since pair[1] is read
/// unconditionally. Example: 'a: 1; b:2;' gives a = '1' and b = '2'.
/// </summary>
internal static Dictionary<string, string> OrderOptions(string style)
{
Dictionary<string, string> properties = new Dictionary<string, string>();

string[] declarations = style.Split(new char[]
{
';'
});

string key = "";

for (int i = 0; i < declarations.Length; i++)
{
string[] pair = declarations[i].Split(new char[]
{
':'
});

key = pair[0].Trim();

if (key != "")
{
properties[key] = pair[1].Trim();
}
}
return properties;
}
/// <summary>
/// Builds a matrix from a transform list and returns null only when the attribute is missing.
/// Splitting on '(' and ')' with empty entries removed makes parts alternate between names and
/// argument text: 'p(1 2) q(3)' gives ['p', '1 2', ' q', '3']. Operations are applied to the matrix
/// in written order, and names matching none of the four branches are skipped along with their
/// arguments.
/// </summary>
internal static PdfMatrix ListFile(XmlNode node, XmlName attributeName)
{
PdfMatrix matrix = null;
string text = null;

if (node.Attributes.TryGetValue(attributeName, out text))
{
matrix = new PdfMatrix();

string[] parts = text.Split(new char[]
{
'(',
')'
}, StringSplitOptions.RemoveEmptyEntries);

for (int i = 0; i < parts.Length - 1; i += 2)
{
string operation = parts[i].Trim();

if (operation == ProcessAttribute.JoinLine(88285))
{
string[] arguments = parts[i + 1].Trim().Split(new char[]
{
' ',
','
}, StringSplitOptions.RemoveEmptyEntries);

// Uses DisconnectView, so the offsets accept unit suffixes; a single argument translates along x
// only.
double translateX = DisconnectView(arguments[0], 0);

double translateY = 0;

if (arguments.Length > 1)
{
translateY = DisconnectView(arguments[1], 0);
}
matrix.Translate(translateX, translateY);
}
else if (operation == ProcessAttribute.JoinLine(88304))
{
string[] arguments = parts[i + 1].Trim().Split(new char[]
{
' ',
','
}, StringSplitOptions.RemoveEmptyEntries);

double angle = 0;

// The angle is a plain number with no unit handling; unparsable text leaves 0.
double.TryParse(arguments[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out angle);

matrix.Rotate(angle);
}
else if (operation == ProcessAttribute.JoinLine(88317))
{
string[] arguments = parts[i + 1].Trim().Split(new char[]
{
' ',
','
}, StringSplitOptions.RemoveEmptyEntries);

double scaleX = 1;

double.TryParse(arguments[0], NumberStyles.Float, CultureInfo.InvariantCulture, out scaleX);

// One argument scales both axes equally; with a second argument, y is set separately, and an
// unparsable second value gives 0 because TryParse writes 0 on failure.
double scaleY = scaleX;

if (arguments.Length > 1)
{
scaleY = 1;

double.TryParse(arguments[1], NumberStyles.Float, CultureInfo.InvariantCulture, out scaleY);
}
matrix.Scale(scaleX, scaleY);
}
else if (operation == ProcessAttribute.JoinLine(88328))
{
string[] arguments = parts[i + 1].Trim().Split(new char[]
{
' ',
','
}, StringSplitOptions.RemoveEmptyEntries);

// The six arguments are read in order as m11, m12, m21, m22 and the two offsets; the two scale
// entries are plain numbers, while the other four go through DisconnectView.
double m11 = 1;

double.TryParse(arguments[0], NumberStyles.Float, CultureInfo.InvariantCulture, out m11);

double m12 = DisconnectView(arguments[1], 0);

double m21 = DisconnectView(arguments[2], 0);

double m22 = 1;

double.TryParse(arguments[3], NumberStyles.Float, CultureInfo.InvariantCulture, out m22);

double offsetX = DisconnectView(arguments[4], 0);

double offsetY = DisconnectView(arguments[5], 0);

matrix.Multiply(new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY));
}
}
}
return matrix;
}
/// <summary>
/// Looks up a presentation property with inheritance, starting at node and climbing through its
/// parents. Each level offers its attribute named name, then its inline Style entries, then the CSS
/// rule keyed by JoinLine(25428) plus its class attribute, then the rule keyed by its element name.
/// Each later source only fills keys still unset, and the walk stops at the first level where
/// name.Value has been supplied. The result is never null: a property found nowhere returns an
/// empty string.
/// </summary>
internal static string ResolveConfig(XmlNode node, XmlName name)
{
string value = "";

// properties carries over between levels, but only name.Value decides the loop, and that key is
// always absent when a new level starts, since finding it ends the walk.
Dictionary<string, string> properties = new Dictionary<string, string>();

XmlName classAttributeName = new XmlName(ProcessAttribute.JoinLine(88341));

XmlNode current = node;

while (current != null)
{
if (current.Attributes.TryGetValue(name, out value))
{
properties[name.Value] = value;
}

Dictionary<string, string> style = current.Style;

if (style != null)
{
foreach (KeyValuePair<string, string> pair in style)
{
if (!properties.ContainsKey(pair.Key))
{
properties[pair.Key] = pair.Value;
}
}
}

if (current.Document.Css != null)
{
string className = null;

if (current.Attributes.TryGetValue(classAttributeName, out className))
{
if (current.Document.Css.ContainsKey(ProcessAttribute.JoinLine(25428) + className))
{
foreach (KeyValuePair<string, string> pair in current.Document.Css[ProcessAttribute.JoinLine(25428) + className])
{
if (!properties.ContainsKey(pair.Key))
{
properties[pair.Key] = pair.Value;
}
}
}
}

// The element-name rule is consulted after the class rule, so a class rule takes precedence at the
// same level.
if (current.Document.Css.ContainsKey(current.Name.Value))
{
foreach (KeyValuePair<string, string> pair in current.Document.Css[current.Name.Value])
{
if (!properties.ContainsKey(pair.Key))
{
properties[pair.Key] = pair.Value;
}
}
}
}
// On a miss TryGetValue sets value to null, which the check after the loop turns back into an
// empty string.
if (properties.TryGetValue(name.Value, out value))
{
break;
}

current = current.ParentNode;
}
if (value == null)
{
value = "";
}
return value;
}
/// <summary>
/// Converts an elliptical arc, given by its end points, radii, x-axis rotation in degrees and two
/// flags, into centre form. Returns [radiusX, radiusY, centreX, centreY, startAngle, sweepAngle],
/// with angles in degrees. Example: from (0,0) to (2,0) with both radii 1, no rotation and
/// positiveSweep true gives [1, 1, 1, 0, 180, 180]; with positiveSweep false the sweep becomes
/// -180.
/// </summary>
internal static double[] FormatDisk(PdfPoint startPoint, PdfPoint endPoint, double radiusX, double radiusY, double axisRotation, bool largeArc, bool positiveSweep)
{
double[] result = new double[6];

double startX = startPoint.X;

double startY = startPoint.Y;

double endX = endPoint.X;

double endY = endPoint.Y;

// Half the chord, rotated by minus the axis angle, puts the problem into the ellipse's own frame,
// so the centre can be solved as if the ellipse were axis-aligned.
double halfDx = (startX - endX) / 2;

double halfDy = (startY - endY) / 2;

double angle = axisRotation * Math.PI / 180;

double cos = Math.Cos(angle);

double sin = Math.Sin(angle);

double rotatedX = cos * halfDx + sin * halfDy;

double rotatedY = -sin * halfDx + cos * halfDy;

// Negative radii are treated as their magnitudes, so callers may pass them signed.
radiusX = Math.Abs(radiusX);

radiusY = Math.Abs(radiusY);

double radiusX2 = radiusX * radiusX;

double radiusY2 = radiusY * radiusY;

double rotatedX2 = rotatedX * rotatedX;

double rotatedY2 = rotatedY * rotatedY;

// lambda above 1 means the two points cannot both lie on an ellipse with these radii. Scaling both
// radii by sqrt(lambda) makes them just large enough: radii 1 for points 4 apart give lambda 4 and
// radii 2.
double lambda = rotatedX2 / radiusX2 + rotatedY2 / radiusY2;

if (lambda > 1)
{
radiusX = Math.Sqrt(lambda) * radiusX;
radiusY = Math.Sqrt(lambda) * radiusY;
radiusX2 = radiusX * radiusX;
radiusY2 = radiusY * radiusY;
}
// Equal flags take the negative root, which puts the centre on the opposite side of the chord from
// the one unequal flags choose.
double sign = largeArc == positiveSweep ? -1 : 1;

double square = (radiusX2 * radiusY2 - radiusX2 * rotatedY2 - radiusY2 * rotatedX2) / (radiusX2 * rotatedY2 + radiusY2 * rotatedX2);

// After the radii are enlarged, the exact value is 0, and rounding can leave a tiny negative
// number, which is clamped before the square root.
square = square < 0 ? 0 : square;

double coefficient = sign * Math.Sqrt(square);

double centerXp = coefficient * (radiusX * rotatedY / radiusY);

double centerYp = coefficient * -(radiusY * rotatedX / radiusX);

double middleX = (startX + endX) / 2;

double middleY = (startY + endY) / 2;

// The centre found in the rotated frame is rotated back and shifted to the chord midpoint.
double centerX = middleX + (cos * centerXp - sin * centerYp);

double centerY = middleY + (sin * centerXp + cos * centerYp);

double ux = rotatedX - centerXp;

double uy = rotatedY - centerYp;

double vx = -rotatedX - centerXp;

double vy = -rotatedY - centerYp;

double length = Math.Sqrt(ux * ux + uy * uy);

// The start angle is measured from the positive x axis, so the dot product with (1, 0) reduces to
// ux, and the sign of uy picks the half-plane.
double dot = ux;

double startAngle = (uy < 0 ? -1 : 1) * Math.Acos(dot / length);

startAngle = startAngle * 180 / Math.PI;

length = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));

dot = ux * vx + uy * vy;

// The sign of the cross product gives the natural sweep direction; the flag checks below then
// force the requested direction by adding or removing a full turn.
double sweepAngle = (ux * vy - uy * vx < 0 ? -1 : 1) * Math.Acos(dot / length);

sweepAngle = sweepAngle * 180 / Math.PI;

if (!positiveSweep && sweepAngle > 0)
{
sweepAngle -= 360;
}
else if (positiveSweep && sweepAngle < 0)
{
sweepAngle += 360;
}
// C# % keeps the sign of the left operand, so a negative sweep stays negative, and a full-turn
// sweep of plus or minus 360 collapses to 0.
sweepAngle %= 360;

startAngle %= 360;

// The returned radii are the possibly enlarged ones, so a caller drawing the arc must use these
// rather than its inputs.
result[0] = radiusX;

result[1] = radiusY;

result[2] = centerX;

result[3] = centerY;

result[4] = startAngle;

result[5] = sweepAngle;

return result;
}
}
}
