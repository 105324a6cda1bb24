/*
 * Converts SVG-style XML attributes, inline styles and CSS rules into PDF drawing objects: pens
 * and brushes, RGB colors, axial and radial shading patterns, images with soft masks,
 * transformation matrices, lengths with units, and the center form of elliptical arcs. References
 * written as url(#name) or #name are resolved by climbing from the referring node's parent through
 * each ancestor, looking at direct children and at children of defs elements, and matching the
 * colPath attribute. TestProcess is the main composite path: it reads each stroke and fill
 * property through DisconnectIcon. Plain color values go to PrintToolbar, and url() values go
 * through FindFunction, GeneratePane, ExtractOutline or ConnectToolbox, and finally
 * DisconnectControl. All methods are static and share no fields. Some lookups write attributes
 * back onto the definition nodes they find, so a definition used by several referrers carries the
 * values of whichever one touched it last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using System.IO;
using MivaFen.PdfFunctions;

namespace MivaFen.Win
{
    /// <summary>
    /// Static helpers that work only from the XmlNode tree passed in. Every reference lookup uses
    /// the same matching key, the colPath attribute, and takes the nearest match, searching outward
    /// from the referrer. The methods fall into four groups: reference resolution, value parsing
    /// (lengths, colors, transforms, style strings), paint construction (gradients, pens, brushes,
    /// images), and arc geometry.
    /// </summary>
    internal class TeltanexLayout
    {
        /// <summary>
        /// Resolves the reference held in attributeName, read directly from node's attributes and
        /// not inherited. The target is any element inside a defs child of an ancestor, whatever
        /// its tag. Node's id and transform are then copied onto that element, so the definition
        /// takes the referrer's identity and placement. Returns null when the attribute is missing
        /// or nothing matches. The copy changes the shared definition node itself, so two referrers
        /// of one definition overwrite each other's id and transform.
        /// </summary>
        internal static XmlNode CleanFunction(XmlNode node, XmlName attributeName)
        {
            XmlNode referencedNode = null;
            // Candidates are identified by their colPath attribute, not by id. The other lookup
            // methods in this class match on this same attribute name.
            XmlName keyName = new XmlName("colPath");
            string reference = null;
            if (node.Attributes.TryGetValue(attributeName, out reference))
            {
                // Substring(4, Length - 5) drops the four characters of "url(" and one trailing
                // character, so url(#clip1) becomes #clip1. The closing parenthesis is assumed to
                // be the last character: url(#ab without it becomes #a.
                if (reference.StartsWith("url("))
                {
                    reference = reference.Substring(4, reference.Length - 5);
                }
                // A bare fragment reference such as #clip1 and the unwrapped url form both reduce
                // to clip1. A value without a leading # is compared as written.
                if (reference.StartsWith("#"))
                {
                    reference = reference.Substring(1);
                }

                // The search starts at the parent, not at node itself, so definitions nested
                // inside the referring element are not found. Each pass scans one ancestor's
                // children and then climbs one level.
                XmlNode ancestor = node.ParentNode;
                while (ancestor != null)
                {
                    for (int index = 0; index < ancestor.ChildNodes.Count; index++)
                    {
                        // Only defs children of the ancestor are searched in this method. An
                        // element with a matching key that sits directly under the ancestor is not
                        // considered.
                        if (ancestor.ChildNodes[index].Name.Value == "defs")
                        {
                            XmlNode defs = ancestor.ChildNodes[index];
                            for (int defIndex = 0; defIndex < defs.ChildNodes.Count; defIndex++)
                            {
                                string key = null;
                                // Any element inside defs qualifies, whatever its tag. The break
                                // below leaves only the defs loop, so the scan of this ancestor's
                                // children continues. If a later defs sibling also holds a
                                // matching key, that element replaces the earlier match.
                                bool hasKey = defs.ChildNodes[defIndex].Attributes.TryGetValue(keyName, out key);
                                if (key == reference)
                                {
                                    referencedNode = defs.ChildNodes[defIndex];
                                    break;
                                }
                            }
                        }
                    }
                    // Climbing stops at the first ancestor whose defs produced a match. Otherwise
                    // the loop moves on to the next ancestor until ParentNode is null above the
                    // root.
                    if (referencedNode != null)
                    {
                        break;
                    }
                    ancestor = ancestor.ParentNode;
                }
            }
            XmlName idName = new XmlName("id");
            // id and transform are copied only when a definition was found and the referrer
            // carries them. A missing attribute on the referrer leaves the definition's own value
            // in place, possibly one written earlier by another referrer.
            if (referencedNode != null && node.Attributes.ContainsKey(idName))
            {
                referencedNode.Attributes[idName] = node.Attributes[idName];
            }
            XmlName transformName = new XmlName("transform");
            if (referencedNode != null && node.Attributes.ContainsKey(transformName))
            {
                referencedNode.Attributes[transformName] = node.Attributes[transformName];
            }

            return referencedNode;
        }
        /// <summary>
        /// Finds the element named elementName whose colPath equals the reference in attributeName.
        /// Unlike CleanFunction, the reference comes from DisconnectIcon, so it can be inherited
        /// from an ancestor or come from an inline style or CSS rule. Candidates are accepted both
        /// as direct children of each ancestor and inside that ancestor's defs. CheckPath calls it
        /// with mask/mask to locate an image's mask. Returns null for an empty reference or no
        /// match, and the tree is not modified.
        /// </summary>
        internal static XmlNode GenerateActivity(XmlNode node, XmlName attributeName, string elementName)
        {
            XmlNode referencedNode = null;
            XmlName keyName = new XmlName("colPath");
            // DisconnectIcon returns an empty string rather than null when nothing is found, so
            // the IsNullOrEmpty test below covers the absent case.
            string reference = DisconnectIcon(node, attributeName);
            if (!string.IsNullOrEmpty(reference))
            {
                if (reference.StartsWith("url("))
                {
                    reference = reference.Substring(4, reference.Length - 5);
                }
                if (reference.StartsWith("#"))
                {
                    reference = reference.Substring(1);
                }
                // The climb starts at the parent, as in the other lookups, so a matching element
                // nested inside node itself is never found.
                XmlNode ancestor = node.ParentNode;
                while (ancestor != null)
                {
                    for (int index = 0; index < ancestor.ChildNodes.Count; index++)
                    {
                        // A direct child must have both the requested tag and a matching key. This
                        // break ends the child scan at once, and the check after the loop then
                        // ends the climb, so a direct child found at an earlier index wins over
                        // any later defs.
                        if (ancestor.ChildNodes[index].Name.Value == elementName)
                        {
                            string key = null;
                            ancestor.ChildNodes[index].Attributes.TryGetValue(keyName, out key);
                            if (key == reference)
                            {
                                referencedNode = ancestor.ChildNodes[index];
                                break;
                            }
                        }
                        if (ancestor.ChildNodes[index].Name.Value == "defs")
                        {
                            XmlNode defs = ancestor.ChildNodes[index];
                            // Inside defs, the tag and the key must both match. The break here
                            // leaves only the defs loop, so the remaining children of the same
                            // ancestor are still scanned and a later match replaces this one.
                            for (int defIndex = 0; defIndex < defs.ChildNodes.Count; defIndex++)
                            {
                                string defKey = null;
                                // The key is read before the tag is tested. Only its value is used
                                // afterwards; the boolean TryGetValue result is not consulted.
                                bool hasKey = defs.ChildNodes[defIndex].Attributes.TryGetValue(keyName, out defKey);
                                if (defs.ChildNodes[defIndex].Name.Value == elementName)
                                {
                                    if (defKey == reference)
                                    {
                                        referencedNode = defs.ChildNodes[defIndex];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (referencedNode != null)
                    {
                        break;
                    }
                    ancestor = ancestor.ParentNode;
                }

            }

            return referencedNode;
        }
        /// <summary>
        /// Same two-level search as GenerateActivity, fixed to elements named colPath. The
        /// reference is read straight from node's own attributes, so nothing is inherited from
        /// ancestors, styles or CSS. Returns the nearest match outward from the parent, or null,
        /// and leaves the tree unchanged.
        /// </summary>
        internal static XmlNode HideConnection(XmlNode node, XmlName attributeName)
        {
            XmlNode referencedNode = null;
            XmlName keyName = new XmlName("colPath");
            string reference = null;
            if (node.Attributes.TryGetValue(attributeName, out reference))
            {
                if (reference.StartsWith("url("))
                {
                    reference = reference.Substring(4, reference.Length - 5);
                }
                if (reference.StartsWith("#"))
                {
                    reference = reference.Substring(1);
                }

                XmlNode ancestor = node.ParentNode;
                while (ancestor != null)
                {
                    // Each child of the current ancestor is checked in two ways: as a colPath
                    // element itself, and as a defs element whose children are colPath candidates.
                    for (int index = 0; index < ancestor.ChildNodes.Count; index++)
                    {
                        // A direct colPath child with a matching key ends the child scan, and the
                        // check after the loop then ends the climb.
                        if (ancestor.ChildNodes[index].Name.Value == "colPath")
                        {
                            string key = null;
                            bool hasKey = ancestor.ChildNodes[index].Attributes.TryGetValue(keyName, out key);
                            if (key == reference)
                            {
                                referencedNode = ancestor.ChildNodes[index];
                                break;
                            }
                        }
                        if (ancestor.ChildNodes[index].Name.Value == "defs")
                        {
                            XmlNode defs = ancestor.ChildNodes[index];
                            for (int defIndex = 0; defIndex < defs.ChildNodes.Count; defIndex++)
                            {
                                string defKey = null;
                                bool hasDefKey = defs.ChildNodes[defIndex].Attributes.TryGetValue(keyName, out defKey);
                                // Within defs only colPath elements count. Any other tag carrying
                                // the same key is skipped, even if its colPath value matches.
                                if (defs.ChildNodes[defIndex].Name.Value == "colPath")
                                {
                                    if (defKey == reference)
                                    {
                                        referencedNode = defs.ChildNodes[defIndex];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // A match at any ancestor stops the climb, so a closer definition shadows one
                    // with the same key further up the tree.
                    if (referencedNode != null)
                    {
                        break;
                    }
                    ancestor = ancestor.ParentNode;
                }
            }

            return referencedNode;
        }
        /// <summary>
        /// Reads an opacity-like number through DisconnectIcon, so the value may be inherited or
        /// come from a style or CSS rule. A trailing % divides by 100: 50% gives 0.5, and 0.25
        /// stays 0.25. Missing or unparsable text yields 1. The result is not clamped, so 150%
        /// returns 1.5 and -1 returns -1.
        /// </summary>
        internal static double CloseView(XmlNode node, XmlName attributeName)
        {
            double opacity = 1;

            string text = DisconnectIcon(node, attributeName);
            if (!string.IsNullOrEmpty(text))
            {
                double divisor = 1;
                // Percent is recognised only as the very last character. For 50 % the number text
                // becomes "50 ", and NumberStyles.Float tolerates the trailing space. For "50% "
                // the % is not last, so parsing fails and the result is 1.
                if (text.EndsWith("%"))
                {
                    divisor = 100;
                    text = text.Substring(0, text.Length - 1);
                }
                // Invariant culture keeps the decimal point fixed whatever the machine's locale,
                // so 0.5 parses the same everywhere. NumberStyles.Float also accepts exponent
                // forms such as 5e-1.
                if (!double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out opacity))
                {
                    opacity = 1;
                }
                else
                {
                    // divisor is 1 unless a % was stripped, so plain numbers pass through
                    // unchanged.
                    opacity /= divisor;
                }
            }

            return opacity;
        }
        /// <summary>
        /// Builds a PDF image from attributeName on node, read directly and not inherited. The
        /// value may be a base64 data URI or a file path; url(...) values are ignored. When an
        /// image results, the method also looks for a mask element through node's mask property. If
        /// that mask's first child is an image that loads as 8-bit, single-channel data, it is
        /// attached as a soft mask. Returns null when the source is missing, of an unsupported
        /// type, or not found on disk.
        /// </summary>
        internal static PdfImage CheckPath(XmlNode node, XmlName attributeName, string basePath)
        {
            PdfImage image = null;
            string source = null;
            if (node.Attributes.TryGetValue(attributeName, out source))
            {
                // For data URIs, everything before the first comma is the header (such as
                // data:image/png;base64) and everything after it is the payload. A value with no
                // comma leaves image null.
                if (source.StartsWith("data:image/"))
                {
                    int commaIndex = source.IndexOf(',');
                    if (commaIndex != -1)
                    {
                        string header = source.Substring(0, commaIndex);
                        string data = source.Substring(commaIndex + 1);
                        // Only base64 payloads are decoded, so a header without base64 leaves
                        // image null. A malformed payload makes Convert.FromBase64String throw
                        // FormatException, and nothing in this method catches it.
                        if (header.IndexOf("base64") != -1)
                        {
                            System.IO.MemoryStream dataStream = new System.IO.MemoryStream(System.Convert.FromBase64String(data));
                            // The type tests search the whole header case-sensitively. png builds
                            // a PdfPngImage, jpeg or jpg builds a PdfJpegImage, and any other type
                            // leaves image null. The decoded bytes are handed to the image object
                            // inside a MemoryStream that this method does not dispose.
                            if (header.IndexOf("image/png") != -1)
                            {
                                image = new PdfPngImage(dataStream);
                            }
                            if (header.IndexOf("image/jpeg") != -1 || header.IndexOf("image/jpg") != -1)
                            {
                                image = new PdfJpegImage(dataStream);
                            }
                        }
                    }
                }
                else if (!source.StartsWith("url("))
                {
                    // basePath is joined by plain string concatenation, so it must already end
                    // with a directory separator: images/ plus a.png gives images/a.png. A base
                    // without the trailing separator fuses the two names. With a null basePath the
                    // path is used as given, relative to the current directory.
                    if (basePath != null)
                    {
                        source = basePath + source;
                    }
                    // A missing file yields null without an error. Otherwise the whole file is
                    // read into memory before the extension is examined.
                    if (System.IO.File.Exists(source))
                    {
                        System.IO.MemoryStream fileStream = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(source));
                        // The extension test is case-sensitive. A file ending in .PNG or .JPG is
                        // read into memory but produces no image, and the method then returns
                        // null.
                        if (source.EndsWith(".png"))
                        {
                            image = new PdfPngImage(fileStream);
                        }
                        if (source.EndsWith(".jpeg") || source.EndsWith(".jpg"))
                        {
                            image = new PdfJpegImage(fileStream);
                        }
                    }
                }
            }

            // Mask handling runs for data URIs and files alike, and only once an image exists, so
            // a failed load never triggers the mask lookup.
            if (image != null)
            {
                // The mask reference is resolved through GenerateActivity. It may therefore be
                // inherited from an ancestor's mask property or style, and it must point at an
                // element named mask, either directly under an ancestor or inside a defs.
                XmlNode maskNode = GenerateActivity(node, new XmlName("mask"), "mask");
                if (maskNode != null)
                {
                    if (maskNode.ChildNodes.Count > 0)
                    {
                        // Only the mask's first child is examined, and only when it is an image
                        // element. Masks built from shapes or gradients are skipped, and the image
                        // keeps no mask.
                        if (maskNode.ChildNodes[0].Name.Value == "image")
                        {
                            // Recursive call with the same attribute name and base path, so the
                            // mask image's source is read from the same attribute as the main
                            // image's. The recursion also runs the mask lookup for the mask image
                            // itself. It ends when an image has no resolvable mask, or its mask
                            // has no image child.
                            PdfImage maskImage = CheckPath(maskNode.ChildNodes[0], attributeName, basePath);
                            if (maskImage != null)
                            {
                                // A soft mask is attached only for 8 bits per component and
                                // exactly one color component. Any other mask image is loaded and
                                // then dropped, and image.Mask is left as the image constructor
                                // set it.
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
        /// Resolves a gradient reference to an element named colPath or radialGradient, checking
        /// direct children and defs of each ancestor, nearest first. If the found element has an
        /// xlink:href, the chain is followed recursively to its base. The referrer's geometry and
        /// unit attributes are copied onto that base, and the base is returned, so the stops the
        /// caller reads are the base's. Returns null when nothing matches or when an xlink:href
        /// cannot be resolved.
        /// </summary>
        internal static XmlNode GeneratePane(XmlNode node, XmlName attributeName)
        {
            XmlNode gradientNode = null;
            XmlName keyName = new XmlName("colPath");
            string reference = null;
            if (node.Attributes.TryGetValue(attributeName, out reference))
            {
                if (reference.StartsWith("url("))
                {
                    reference = reference.Substring(4, reference.Length - 5);
                }
                if (reference.StartsWith("#"))
                {
                    reference = reference.Substring(1);
                }

                XmlNode ancestor = node.ParentNode;
                while (ancestor != null)
                {
                    for (int index = 0; index < ancestor.ChildNodes.Count; index++)
                    {
                        // Both tag names are accepted here. FindFunction later picks the shading
                        // type according to which of the two was found.
                        if (ancestor.ChildNodes[index].Name.Value == "colPath" || ancestor.ChildNodes[index].Name.Value == "radialGradient")
                        {
                            string key = null;
                            bool hasKey = ancestor.ChildNodes[index].Attributes.TryGetValue(keyName, out key);
                            if (key == reference)
                            {
                                gradientNode = ancestor.ChildNodes[index];
                                break;
                            }
                        }
                        // The same two tags are accepted inside defs. A match there ends only the
                        // defs loop, and remaining children of the ancestor may still replace it.
                        if (ancestor.ChildNodes[index].Name.Value == "defs")
                        {
                            XmlNode defs = ancestor.ChildNodes[index];
                            for (int defIndex = 0; defIndex < defs.ChildNodes.Count; defIndex++)
                            {
                                string defKey = null;
                                bool hasDefKey = defs.ChildNodes[defIndex].Attributes.TryGetValue(keyName, out defKey);
                                if (defs.ChildNodes[defIndex].Name.Value == "colPath" || defs.ChildNodes[defIndex].Name.Value == "radialGradient")
                                {
                                    if (defKey == reference)
                                    {
                                        gradientNode = defs.ChildNodes[defIndex];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Stops at the nearest ancestor with a match, so a local gradient shadows an
                    // outer one that has the same key.
                    if (gradientNode != null)
                    {
                        break;
                    }
                    ancestor = ancestor.ParentNode;
                }
            }

            if (gradientNode != null)
            {
                // xlink:href is looked up as one qualified name. The recursive call strips url(
                // and # from its value just as it does for attributeName.
                XmlName hrefName = new XmlName("xlink:href");
                if (gradientNode.Attributes.ContainsKey(hrefName))
                {
                    // Recursion resolves chains. If A references B and B references C, the result
                    // is C: B's geometry is copied onto C first, then A's, so the outermost
                    // referrer's values win for every attribute it sets.
                    XmlNode baseNode = GeneratePane(gradientNode, hrefName);
                    if (baseNode != null)
                    {
                        // Only these geometry and unit attributes are copied. Stops and all other
                        // attributes stay as the base defines them. The copy writes into the base
                        // element itself, so the change persists for every later lookup that
                        // reaches that base.
                        RemoveFunction(gradientNode, baseNode, new string[] { "gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy" });
                    }
                    // This is assigned even when baseNode is null. An unresolved xlink:href
                    // therefore makes the whole lookup return null instead of falling back to the
                    // referring gradient and its own stops.
                    gradientNode = baseNode;
                }
            }

            return gradientNode;
        }
        /// <summary>
        /// Copies each listed attribute that is present on source onto target, overwriting target's
        /// value. Names absent from source leave target untouched, and source is not modified.
        /// Example: source x1=0.2 and target x1=0, y1=0.5 leave target with x1=0.2 and y1=0.5.
        /// </summary>
        private static void RemoveFunction(XmlNode source, XmlNode target, string[] attributeNames)
        {
            for (int index = 0; index < attributeNames.Length; index++)
            {
                XmlName name = new XmlName(attributeNames[index]);
                if (source.Attributes.ContainsKey(name))
                {
                    target.Attributes[name] = source.Attributes[name];
                }
            }
        }
        /// <summary>
        /// Turns a url() paint reference into a shading-pattern color sized to bounds. Elements
        /// named colPath become axial shadings through ExtractOutline, and radialGradient elements
        /// become radial shadings through ConnectToolbox. defaultColor comes back unchanged when
        /// the reference does not resolve or the resolved element has no children. TestProcess
        /// passes null, so an unresolved paint means no pen or brush.
        /// </summary>
        internal static PdfColor FindFunction(XmlNode node, XmlName attributeName, PdfVisualRectangle bounds, PdfColor defaultColor)
        {
            PdfColor color = defaultColor;
            XmlNode gradientNode = GeneratePane(node, attributeName);
            // The child-count check protects DisconnectControl, which indexes the first and last
            // stop and would throw on an empty list.
            if (gradientNode != null && gradientNode.ChildNodes.Count > 0)
            {
                // The two tag tests are independent, but an element has only one name, so at most
                // one of them assigns color.
                if (gradientNode.Name.Value == "colPath")
                {
                    color = ExtractOutline(gradientNode, bounds);
                }
                if (gradientNode.Name.Value == "radialGradient")
                {
                    color = ConnectToolbox(gradientNode, bounds);
                }
            }
            return color;
        }

        /// <summary>
        /// Builds an axial shading from x1, y1, x2 and y2. Missing values default to 0, 0, 1, 1,
        /// and percentages are divided by 100, so x2=50% becomes 0.5. With gradientUnits absent or
        /// set to objectBoundingBox, the values are fractions of bounds: for Left 10 and Width 200,
        /// x1 0 and x2 0.5 map to 10 and 110. Any other gradientUnits value uses the numbers as
        /// absolute coordinates, with percentages still divided by 100.
        /// </summary>
        private static PdfColor ExtractOutline(XmlNode node, PdfVisualRectangle bounds)
        {
            bool isPercent;
            // isPercent is reassigned by each call, so the division on each line uses the flag
            // from that line's own parse.
            double startX = UpdateBitmap(node, new XmlName("x1"), 0, out isPercent) / (isPercent ? 100 : 1);
            double startY = UpdateBitmap(node, new XmlName("y1"), 0, out isPercent) / (isPercent ? 100 : 1);
            double endX = UpdateBitmap(node, new XmlName("x2"), 1, out isPercent) / (isPercent ? 100 : 1);
            double endY = UpdateBitmap(node, new XmlName("y2"), 1, out isPercent) / (isPercent ? 100 : 1);

            string units = "objectBoundingBox";
            // The default is reassigned whenever the attribute is missing, so the comparison below
            // never depends on what TryGetValue leaves in units.
            if (!node.Attributes.TryGetValue(new XmlName("gradientUnits"), out units))
            {
                units = "objectBoundingBox";
            }

            // Only the exact string objectBoundingBox triggers mapping. userSpaceOnUse and any
            // other spelling are both treated as absolute coordinates.
            if (units == "objectBoundingBox")
            {
                // With all defaults the axis runs from (Left, Top) to (Left + Width, Top +
                // Height), the bounding box's diagonal.
                startX = bounds.Left + bounds.Width * startX;
                startY = bounds.Top + bounds.Height * startY;
                endX = bounds.Left + bounds.Width * endX;
                endY = bounds.Top + bounds.Height * endY;
            }

            // The stops are read from node, which after GeneratePane is the base element at the
            // end of any xlink:href chain.
            PdfFunction function = DisconnectControl(node);

            // Both ends are extended, so the first and last stop colors continue past the axis
            // endpoints instead of leaving that area unpainted. The shading uses the RGB color
            // space, which matches the PdfRgbColor values that PrintToolbar produces for stop
            // colors.
            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
            {
                ExtendStart = true,
                ExtendEnd = true,
                ColorSpace = PdfRgbColorSpace.Instance,
                Function = function,
                StartPoint = new PdfPoint(startX, startY),
                EndPoint = new PdfPoint(endX, endY)
            })));
        }
        /// <summary>
        /// Builds a radial shading from cx, cy, r, fx and fy. Defaults are 0, 0 and 0.5, and fx, fy
        /// fall back to the already-parsed cx and cy. The overload used here ignores the percent
        /// flag, so 50% reads as 50, not 0.5. In objectBoundingBox units with bounds at Left 0, Top
        /// 0, Width 200, Height 100, and cx 0.5, cy 0.5, r 0.5, the center is (100, 50) and the
        /// radius is 100.
        /// </summary>
        private static PdfColor ConnectToolbox(XmlNode node, PdfVisualRectangle bounds)
        {
            double centerX = UpdateBitmap(node, new XmlName("cx"), 0);
            double centerY = UpdateBitmap(node, new XmlName("cy"), 0);
            double radius = UpdateBitmap(node, new XmlName("r"), 0.5);
            // The focus defaults are the raw cx and cy values, taken before any bounding-box
            // mapping, so focus and center are both mapped the same way below.
            double focusX = UpdateBitmap(node, new XmlName("fx"), centerX);
            double focusY = UpdateBitmap(node, new XmlName("fy"), centerY);

            string units = "objectBoundingBox";
            // As in ExtractOutline, a missing gradientUnits restores the objectBoundingBox default
            // explicitly.
            if (!node.Attributes.TryGetValue(new XmlName("gradientUnits"), out units))
            {
                units = "objectBoundingBox";
            }

            if (units == "objectBoundingBox")
            {
                centerX = bounds.Left + bounds.Width * centerX;
                centerY = bounds.Top + bounds.Height * centerY;
                // The radius scales by Width only, so a non-square bounding box gives a circle
                // sized to the width rather than an ellipse.
                radius = bounds.Width * radius;
                focusX = bounds.Left + bounds.Width * focusX;
                focusY = bounds.Top + bounds.Height * focusY;
            }

            PdfFunction function = DisconnectControl(node);

            // The start circle sits at the focal point with radius 0, and the end circle sits at
            // the center with radius r. Color 0 therefore appears at the focus and color 1 on the
            // outer circle, and extending both ends repeats those colors beyond them.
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
            })));
        }

        /// <summary>
        /// Converts node's children into a PDF function that maps 0..1 to a color. Every child
        /// counts as a stop regardless of tag: offset (percent divided by 100, default 0) and
        /// stop-color (default black, read directly without inheritance). Offsets are used in
        /// document order, with no sorting or clamping. The list is padded to start at 0 and end at
        /// 1. The result is either one linear exponential function or a stitching function made of
        /// linear segments. node must have at least one child, which FindFunction checks.
        /// </summary>
        private static PdfFunction DisconnectControl(XmlNode node)
        {
            PdfFunction function = null;

            // offsets and colors are parallel lists and stay the same length through every insert
            // and add below.
            List<double> offsets = new List<double>();
            List<PdfColor> colors = new List<PdfColor>();

            for (int index = 0; index < node.ChildNodes.Count; index++)
            {
                XmlNode stop = node.ChildNodes[index];
                bool isPercent;
                double offset = UpdateBitmap(stop, new XmlName("offset"), 0, out isPercent);
                if (isPercent)
                {
                    offset /= 100;
                }
                offsets.Add(offset);
                // DisableEditor reads the attribute directly, so a stop-color set only in a style
                // or CSS rule is not seen, and that stop falls back to black.
                PdfColor stopColor = DisableEditor(stop, new XmlName("stop-color"), PdfRgbColor.Black);
                colors.Add(stopColor);
            }

            // Padding repeats the edge color. Stops at 0.2 red and 0.7 blue become offsets 0, 0.2,
            // 0.7, 1 with colors red, red, blue, blue, so the span before the first stop is solid
            // red.
            if (offsets[0] > 0)
            {
                offsets.Insert(0, 0);
                colors.Insert(0, colors[0]);
            }
            // This test runs after the front insert. A single stop at 0.5 becomes 0, 0.5, 1 with
            // the same color three times, while a single stop at 0 becomes just 0, 1.
            if (offsets[offsets.Count - 1] < 1)
            {
                offsets.Add(1);
                colors.Add(colors[colors.Count - 1]);
            }
            
            // Exactly two offsets means a single span from 0 to 1. One exponential function with
            // Exponent 1 interpolates linearly from C0 to C1 over the whole domain.
            if (offsets.Count == 2)
            {
                PdfExponentialFunction exponential = new PdfExponentialFunction();
                exponential.Exponent = 1;
                exponential.Domain = new double[] {0, 1};
                // C0 and C1 are whatever DisposeAddin yields for each stop color, the function's
                // output at inputs 0 and 1.
                exponential.C0 = colors[0].DisposeAddin;
                exponential.C1 = colors[1].DisposeAddin;
                function = exponential;
            }
            else
            {
                // Otherwise there is one linear segment per adjacent pair of colors, each with its
                // own 0..1 domain: n offsets give n - 1 segments.
                PdfStitchingFunction stitching = new PdfStitchingFunction();
                stitching.Domain = new double[] { 0, 1 };

                List<double> encode = new List<double>();
                for (int segmentIndex = 0; segmentIndex < colors.Count - 1; segmentIndex++)
                {
                    PdfExponentialFunction segment = new PdfExponentialFunction();
                    segment.Exponent = 1;
                    segment.Domain = new double[] { 0, 1 };
                    segment.C0 = colors[segmentIndex].DisposeAddin;
                    segment.C1 = colors[segmentIndex + 1].DisposeAddin;

                    stitching.Functions.Add(segment);
                    // Each segment's input is encoded as 0..1, so within its sub-interval a
                    // segment runs its full ramp from its first color to its second.
                    encode.Add(0);
                    encode.Add(1);
                }
                stitching.Encode = encode.ToArray();

                // Bounds receives only the interior offsets. The padded list 0, 0.2, 0.7, 1 yields
                // Bounds 0.2, 0.7, which with Domain 0..1 splits the range into three
                // sub-intervals, one per segment. The last element is removed first, so index 0
                // still refers to the first offset when it is removed.
                offsets.RemoveAt(offsets.Count - 1);
                offsets.RemoveAt(0);
                stitching.Bounds = offsets.ToArray();

                function = stitching;
            }

            return function;
        }
        /// <summary>
        /// Builds the pen and brush for one node. Every property is read through DisconnectIcon, so
        /// values are inherited from ancestors and from inline styles and CSS. A missing stroke
        /// means no pen, while a missing fill means a black brush. A url() value on either becomes
        /// a shading pattern through FindFunction, and an unresolved url() leaves that side null.
        /// bounds is used only for mapping gradients.
        /// </summary>
        internal static void TestProcess(XmlNode node, XmlName strokeName, XmlName fillName, PdfVisualRectangle bounds, out PdfPen pen, out PdfBrush brush)
        {
            PdfColor strokeColor = null;
            string strokeValue = DisconnectIcon(node, strokeName);
            // DisconnectIcon never returns null, so StartsWith always has a string to test. An
            // empty stroke reaches PrintToolbar with a null default and yields no stroke color.
            if (strokeValue.StartsWith("url("))
            {
                strokeColor = FindFunction(node, strokeName, bounds, null);
            }
            else
            {
                strokeColor = PrintToolbar(strokeValue, null);
            }
            string widthValue = DisconnectIcon(node, new XmlName("stroke-width"));
            double width = 1;
            // The width goes through ProcessTeltanex, so units are converted: 2mm gives about
            // 5.67, and 0.1in gives 7.2. An unparsable value returns the default of 1. A width of
            // exactly 0 suppresses the pen below.
            if (widthValue.Length > 0)
            {
                width = ProcessTeltanex(widthValue, width);
            }
            string capValue = DisconnectIcon(node, new XmlName("stroke-linecap"));
            PdfLineCap cap = PdfLineCap.Flat;
            if (capValue.Length > 0)
            {
                // butt and any unrecognised keyword keep the Flat default passed in; only round
                // and square change the cap.
                cap = ExitStub(capValue, cap);
            }
            string joinValue = DisconnectIcon(node, new XmlName("stroke-linejoin"));
            PdfLineJoin join = PdfLineJoin.Miter;
            if (joinValue.Length > 0)
            {
                // miter and any unrecognised keyword keep the Miter default passed in; only round
                // and bevel change the join.
                join = ViewFunction(joinValue, join);
            }
            string dashOffsetValue = DisconnectIcon(node, new XmlName("stroke-dashoffset"));
            double dashOffset = 0;
            if (dashOffsetValue.Length > 0)
            {
                // No unit suffix is stripped here, so 2px fails to parse. double.TryParse then
                // leaves dashOffset at 0, which is also the value when the property is absent.
                bool parsedOffset = double.TryParse(dashOffsetValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dashOffset);
            }
            string dashValue = DisconnectIcon(node, new XmlName("stroke-dasharray"));
            double[] dashPattern = null;
            if (dashValue.Length > 0)
            {
                List<double> dashList = new List<double>(8);
                // Splitting on both comma and space turns "5, 3" into 5, an empty part, and 3.
                // Empty and unparsable parts are dropped, leaving 5 and 3. Units are not stripped,
                // so 5px is dropped too. If nothing parses, the pattern is an empty array rather
                // than null.
                string[] dashParts = dashValue.Split(new char[] { ',', ' ' });
                double dashEntry = 0;
                for (int index = 0; index < dashParts.Length; index++)
                {
                    bool parsed = double.TryParse(dashParts[index], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dashEntry);
                    if (parsed)
                    {
                        dashList.Add(dashEntry);
                    }
                }
                dashPattern = dashList.ToArray();
            }

            // Black is both the starting value and the PrintToolbar default, so an absent or empty
            // fill paints black. Only fill none or an unresolved url() yields null.
            PdfColor fillColor = PdfRgbColor.Black;
            string fillValue = DisconnectIcon(node, fillName);
            if (fillValue.StartsWith("url("))
            {
                fillColor = FindFunction(node, fillName, bounds, null);
            }
            else
            {
                fillColor = PrintToolbar(fillValue, PdfRgbColor.Black);
            }
            string opacityValue = DisconnectIcon(node, new XmlName("fill-opacity"));
            double opacity = 1;
            if (opacityValue.Length > 0)
            {
                // fill-opacity is parsed without percent handling, and an unparsable value counts
                // as 1.
                if (!double.TryParse(opacityValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out opacity))
                {
                    opacity = 1;
                }
            }
            // Only an exact 0 affects the outcome, by removing the brush. Other opacity values
            // leave the fill color as it is.
            if (opacity == 0)
            {
                fillColor = null;
            }

            // Pattern colors need the pattern variants of brush and pen, chosen by the color space
            // type. The PdfPatternColor produced by FindFunction is cast back for those
            // constructors. A null fill gives no brush.
            brush = fillColor != null ? fillColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillColor) : new PdfPatternBrush(fillColor as PdfPatternColor) : null;
            // No pen is created when the stroke color is null or the width is exactly 0. Negative
            // widths still produce a pen.
            pen = strokeColor != null && width != 0 ? strokeColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(strokeColor, width) : new PdfPatternPen(strokeColor as PdfPatternColor, width) : null;

            // Cap, join and dash settings are applied only when a pen exists. dashPattern stays
            // null when stroke-dasharray is absent.
            if (pen != null)
            {
                pen.LineCap = cap;
                pen.LineJoin = join;
                pen.DashOffset = dashOffset;
                pen.DashPattern = dashPattern;
            }
        }

        /// <summary>
        /// Maps a stroke-linecap keyword to a PdfLineCap. The switch is exact and case-sensitive.
        /// butt returns the caller's default unchanged, and so does any unknown keyword, so passing
        /// Flat makes butt map to Flat. round and square select their matching members.
        /// </summary>
        internal static PdfLineCap ExitStub(string value, PdfLineCap defaultCap)
        {
            switch (value)
            {
                case "butt":
                    {
                        break;
                    }
                case "round":
                    {
                        defaultCap = PdfLineCap.Round;
                        break;
                    }
                case "square":
                    {
                        defaultCap = PdfLineCap.Square;
                        break;
                    }
            }

            return defaultCap;
        }
        /// <summary>
        /// Maps a stroke-linejoin keyword to a PdfLineJoin with the same pattern as ExitStub. miter
        /// and unknown or differently cased keywords return the caller's default, and round and
        /// bevel select their matching members.
        /// </summary>
        internal static PdfLineJoin ViewFunction(string value, PdfLineJoin defaultJoin)
        {
            switch (value)
            {
                case "miter":
                    {
                        break;
                    }
                case "round":
                    {
                        defaultJoin = PdfLineJoin.Round;
                        break;
                    }
                case "bevel":
                    {
                        defaultJoin = PdfLineJoin.Bevel;
                        break;
                    }
            }

            return defaultJoin;
        }
        /// <summary>
        /// Overload that discards the percent flag, so 50% returns 50. Callers that need fractions
        /// use the three-argument form and divide by 100 themselves.
        /// </summary>
        internal static double ProcessTeltanex(string value, double defaultValue)
        {
            bool isPercent;
            return ProcessTeltanex(value, defaultValue, out isPercent);
        }
        /// <summary>
        /// Parses a length with an optional unit suffix. After trimming, a trailing % is stripped
        /// and flagged but not divided. Then one unit suffix is stripped along with its factor: in
        /// is 72, cm and mm keep 72 per inch, and px, pt and pc are 1. Examples: 2in gives 144,
        /// 10mm about 28.35, 12.5 stays 12.5, and 50% gives 50 with isPercent true. An unrecognised
        /// suffix such as em makes parsing fail, and defaultValue is returned.
        /// </summary>
        internal static double ProcessTeltanex(string value, double defaultValue, out bool isPercent)
        {
            isPercent = false;
            double number = defaultValue;
            double factor = 1;
            value = value.Trim();
            // The % test runs before the unit tests, so a % value with no unit goes straight to
            // parsing with factor 1.
            if (value.EndsWith("%"))
            {
                factor = 1;
                isPercent = true;
                value = value.Substring(0, value.Length - 1);
            }
            // The suffix tests are case-sensitive and only one suffix is stripped: 2CM fails to
            // parse and returns the default.
            if (value.EndsWith("cm"))
            {
                factor = 28.346456692913385d;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("mm"))
            {
                factor = 2.834645669291339d;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("in"))
            {
                factor = 72;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("px"))
            {
                factor = 1;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("pt") || value.EndsWith("pc"))
            {
                factor = 1;
                value = value.Substring(0, value.Length - 2);
            }

            // Failure returns defaultValue as given, without the unit factor. PrintOutline passes
            // NaN so that failed entries can be told apart.
            bool parsed = double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number);

            return parsed ? number * factor : defaultValue;
        }
        /// <summary>
        /// Wrapper that discards isPercent, for callers that treat percentages as plain numbers, as
        /// ConnectToolbox does.
        /// </summary>
        internal static double UpdateBitmap(XmlNode node, XmlName attributeName, double defaultValue)
        {
            bool isPercent = false;
            return UpdateBitmap(node, attributeName, defaultValue, out isPercent);
        }
        /// <summary>
        /// Reads the attribute directly from node, without inheritance, styles or CSS, and parses
        /// it with ProcessTeltanex. A missing attribute returns defaultValue with isPercent false.
        /// A present but unparsable one also returns defaultValue, and its % flag still reflects
        /// the text.
        /// </summary>
        internal static double UpdateBitmap(XmlNode node, XmlName attributeName, double defaultValue, out bool isPercent)
        {
            isPercent = false;
            double number = defaultValue;
            string text = null;
            if (node.Attributes.TryGetValue(attributeName, out text))
            {
                number = ProcessTeltanex(text, defaultValue, out isPercent);
            }

            return number;
        }
        /// <summary>
        /// Parses a list of lengths separated by spaces or semicolons. Each entry goes through
        /// ProcessTeltanex with NaN as the fallback, so bad or empty entries become NaN instead of
        /// being dropped: "1 2  3" yields 1, 2, NaN, 3 because the double space leaves an empty
        /// part. Commas are not separators, so "1,2" is a single entry and becomes NaN. A missing
        /// attribute returns the defaultValues array itself.
        /// </summary>
        internal static double[] PrintOutline(XmlNode node, XmlName attributeName, double[] defaultValues)
        {
            double[] values = defaultValues;
            string text = null;
            if (node.Attributes.TryGetValue(attributeName, out text))
            {
                string[] parts = text.Split(new char[] { ' ', ';' });
                // The result length equals the part count, empty parts included, so positions in
                // the output match positions in the text.
                values = new double[parts.Length];
                for (int index = 0; index < parts.Length; index++)
                {
                    values[index] = ProcessTeltanex(parts[index], double.NaN);
                }
            }

            return values;
        }
        /// <summary>
        /// Reads a color directly from node's attribute and parses it with PrintToolbar. A missing
        /// or empty attribute returns defaultColor, and none returns null.
        /// </summary>
        internal static PdfColor DisableEditor(XmlNode node, XmlName attributeName, PdfColor defaultColor)
        {
            PdfColor color = defaultColor;
            string text = null;
            if (node.Attributes.TryGetValue(attributeName, out text))
            {
                color = PrintToolbar(text, color);
            }

            return color;
        }
        /// <summary>
        /// Parses a color string into an RGB color. After trimming: none gives null and an empty
        /// string gives defaultColor. Accepted forms are #rgb and #rrggbb hex, rgb(r, g, b) with
        /// integer parts, and the CSS and SVG color keywords in exact lowercase. Anything else,
        /// including uppercase keywords and rgb forms without exactly three parts, returns
        /// defaultColor. Callers rely on null meaning no paint: TestProcess turns it into a missing
        /// pen or brush.
        /// </summary>
        internal static PdfColor PrintToolbar(string value, PdfColor defaultColor)
        {
            PdfColor color = defaultColor;
            value = value.Trim();
            // none is the only input that produces null. It overrides defaultColor, so even a
            // caller passing black gets null back.
            bool isNone = value == "none";
            if (isNone)
            {
                color = null;
            }
            else if (value != "")
            {
                if (value.StartsWith("#"))
                {
                    int red = 0;
                    int green = 0;
                    int blue = 0;
                    // Only a length of exactly 7 selects two hex digits per channel; every other
                    // length uses one. #f80 reads 15, 8 and 0. A value shorter than four
                    // characters makes Substring throw ArgumentOutOfRangeException. Hex text that
                    // fails to parse leaves that channel at 0.
                    int digits = value.Length == 7 ? 2 : 1;
                    bool parsedRed = int.TryParse(value.Substring(1, digits), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out red);
                    bool parsedGreen = int.TryParse(value.Substring(1 + digits, digits), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out green);
                    bool parsedBlue = int.TryParse(value.Substring(1 + 2 * digits, digits), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out blue);
                    // Single-digit channels are widened by repeating the digit, n * 16 + n, so 8
                    // becomes 136 and f becomes 255, matching #ff8800 for #f80.
                    if (digits == 1)
                    {
                        red = red * 16 + red;
                        green = green * 16 + green;
                        blue = blue * 16 + blue;
                    }
                    // Both hex paths give values between 0 and 255, so the byte casts keep them
                    // intact.
                    color = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
                }
                else if (value.StartsWith("rgb"))
                {
                    // rgb(...) is handled by dropping the first three characters and all
                    // parentheses: rgb(255, 128, 0) becomes "255, 128, 0", which splits into three
                    // parts whose surrounding spaces NumberStyles.Integer tolerates.
                    // rgba(1,2,3,0.5) also starts with rgb but leaves four parts, so defaultColor
                    // is kept.
                    value = value.Substring(3);
                    value = value.Replace("(", "");
                    value = value.Replace(")", "");
                    string[] components = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (components.Length == 3)
                    {
                        int red = 0;
                        int green = 0;
                        int blue = 0;
                        // Percent or decimal components fail TryParse and read as 0. Integers
                        // outside 0..255 are cast to byte with no range check.
                        bool parsedRed = int.TryParse(components[0], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out red);
                        bool parsedGreen = int.TryParse(components[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out green);
                        bool parsedBlue = int.TryParse(components[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out blue);
                        color = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
                    }
                }
                else if (value == "aliceblue")
                {
                    // From here on, each branch compares the trimmed value with one keyword,
                    // exactly and case-sensitively. The depth of nesting has no effect on the
                    // result, because at most one keyword can match.
                    color = new PdfRgbColor(240, 248, 255);
                }
                else
                {
                    // A separate local or a direct comparison makes no difference to which branch
                    // runs; each keyword test is a plain string equality.
                    bool isAntiqueWhite = value == "antiquewhite";
                    if (isAntiqueWhite)
                    {
                        color = new PdfRgbColor(250, 235, 215);
                    }
                    else
                    {
                        string aquaCandidate = value;
                        if (aquaCandidate == "aqua")
                        {
                            color = new PdfRgbColor(0, 255, 255);
                        }
                        else if (value == "aquamarine")
                        {
                            color = new PdfRgbColor(127, 255, 212);
                        }
                        else
                        {
                            bool isAzure = value == "azure";
                            if (isAzure)
                            {
                                color = new PdfRgbColor(240, 255, 255);
                            }
                            else if (value == "beige")
                            {
                                color = new PdfRgbColor(245, 245, 220);
                            }
                            else
                            {
                                string bisqueCandidate = value;
                                if (bisqueCandidate == "bisque")
                                {
                                    color = new PdfRgbColor(255, 228, 196);
                                }
                                else
                                {
                                    bool isBlack = value == "black";
                                    if (isBlack)
                                    {
                                        color = new PdfRgbColor(0, 0, 0);
                                    }
                                    else
                                    {
                                        string blanchedAlmondCandidate = value;
                                        if (blanchedAlmondCandidate == "blanchedalmond")
                                        {
                                            color = new PdfRgbColor(255, 235, 205);
                                        }
                                        else if (value == "blue")
                                        {
                                            color = new PdfRgbColor(0, 0, 255);
                                        }
                                        else if (value == "blueviolet")
                                        {
                                            color = new PdfRgbColor(138, 43, 226);
                                        }
                                        else
                                        {
                                            string brownCandidate = value;
                                            if (brownCandidate == "brown")
                                            {
                                                color = new PdfRgbColor(165, 42, 42);
                                            }
                                            else
                                            {
                                                bool isBurlywood = value == "burlywood";
                                                if (isBurlywood)
                                                {
                                                    color = new PdfRgbColor(222, 184, 135);
                                                }
                                                else
                                                {
                                                    string cadetBlueCandidate = value;
                                                    if (cadetBlueCandidate == "cadetblue")
                                                    {
                                                        color = new PdfRgbColor(95, 158, 160);
                                                    }
                                                    else if (value == "chartreuse")
                                                    {
                                                        color = new PdfRgbColor(127, 255, 0);
                                                    }
                                                    else
                                                    {
                                                        string chocolateCandidate = value;
                                                        if (chocolateCandidate == "chocolate")
                                                        {
                                                            color = new PdfRgbColor(210, 105, 30);
                                                        }
                                                        else
                                                        {
                                                            bool isCoral = value == "coral";
                                                            if (isCoral)
                                                            {
                                                                color = new PdfRgbColor(255, 127, 80);
                                                            }
                                                            else if (value == "cornflowerblue")
                                                            {
                                                                color = new PdfRgbColor(100, 149, 237);
                                                            }
                                                            else
                                                            {
                                                                string cornsilkCandidate = value;
                                                                if (cornsilkCandidate == "cornsilk")
                                                                {
                                                                    color = new PdfRgbColor(255, 248, 220);
                                                                }
                                                                else if (value == "crimson")
                                                                {
                                                                    color = new PdfRgbColor(220, 20, 60);
                                                                }
                                                                else
                                                                {
                                                                    bool isCyan = value == "cyan";
                                                                    if (isCyan)
                                                                    {
                                                                        color = new PdfRgbColor(0, 255, 255);
                                                                    }
                                                                    else
                                                                    {
                                                                        string darkBlueCandidate = value;
                                                                        if (darkBlueCandidate == "darkblue")
                                                                        {
                                                                            color = new PdfRgbColor(0, 0, 139);
                                                                        }
                                                                        else 
                                                                        {
                                                                            bool isDarkCyan = value == "darkcyan";
                                                                            if (isDarkCyan)
                                                                            {
                                                                                color = new PdfRgbColor(0, 139, 139);
                                                                            }
                                                                            else
                                                                            {
                                                                                string darkGoldenrodCandidate = value;
                                                                                if (darkGoldenrodCandidate == "darkgoldenrod")
                                                                                {
                                                                                    color = new PdfRgbColor(184, 134, 11);
                                                                                }
                                                                                else
                                                                                {
                                                                                    bool isDarkGray = value == "darkgray";
                                                                                    if (isDarkGray)
                                                                                    {
                                                                                        color = new PdfRgbColor(169, 169, 169);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        string darkGreenCandidate = value;
                                                                                        if (darkGreenCandidate == "darkgreen")
                                                                                        {
                                                                                            color = new PdfRgbColor(0, 100, 0);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Both the gray and grey spellings of each gray
                                                                                            // keyword are listed, with identical values.
                                                                                            bool isDarkGrey = value == "darkgrey";
                                                                                            if (isDarkGrey)
                                                                                            {
                                                                                                color = new PdfRgbColor(169, 169, 169);
                                                                                            }
                                                                                            else if (value == "darkkhaki")
                                                                                            {
                                                                                                color = new PdfRgbColor(189, 183, 107);
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                string darkMagentaCandidate = value;
                                                                                                if (darkMagentaCandidate == "darkmagenta")
                                                                                                {
                                                                                                    color = new PdfRgbColor(139, 0, 139);
                                                                                                }
                                                                                                else if (value == "darkolivegreen")
                                                                                                {
                                                                                                    color = new PdfRgbColor(85, 107, 47);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    string darkOrangeCandidate = value;
                                                                                                    if (darkOrangeCandidate == "darkorange")
                                                                                                    {
                                                                                                        color = new PdfRgbColor(255, 140, 0);
                                                                                                    }
                                                                                                    else if (value == "darkorchid")
                                                                                                    {
                                                                                                        color = new PdfRgbColor(153, 50, 204);
                                                                                                    }
                                                                                                    else if (value == "darkred")
                                                                                                    {
                                                                                                        color = new PdfRgbColor(139, 0, 0);
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        string darkSalmonCandidate = value;
                                                                                                        if (darkSalmonCandidate == "darksalmon")
                                                                                                        {
                                                                                                            color = new PdfRgbColor(233, 150, 122);
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            bool isDarkSeaGreen = value == "darkseagreen";
                                                                                                            if (isDarkSeaGreen)
                                                                                                            {
                                                                                                                color = new PdfRgbColor(143, 188, 143);
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                string darkSlateBlueCandidate = value;
                                                                                                                if (darkSlateBlueCandidate == "darkslateblue")
                                                                                                                {
                                                                                                                    color = new PdfRgbColor(72, 61, 139);
                                                                                                                }
                                                                                                                else if (value == "darkslategray")
                                                                                                                {
                                                                                                                    color = new PdfRgbColor(47, 79, 79);
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    string darkSlateGreyCandidate = value;
                                                                                                                    if (darkSlateGreyCandidate == "darkslategrey")
                                                                                                                    {
                                                                                                                        color = new PdfRgbColor(47, 79, 79);
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        bool isDarkTurquoise = value == "darkturquoise";
                                                                                                                        if (isDarkTurquoise)
                                                                                                                        {
                                                                                                                            color = new PdfRgbColor(0, 206, 209);
                                                                                                                        }
                                                                                                                        else if (value == "darkviolet")
                                                                                                                        {
                                                                                                                            color = new PdfRgbColor(148, 0, 211);
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            bool isDeepPink = value == "deeppink";
                                                                                                                            if (isDeepPink)
                                                                                                                            {
                                                                                                                                color = new PdfRgbColor(255, 20, 147);
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                string deepSkyBlueCandidate = value;
                                                                                                                                if (deepSkyBlueCandidate == "deepskyblue")
                                                                                                                                {
                                                                                                                                    color = new PdfRgbColor(0, 191, 255);
                                                                                                                                }
                                                                                                                                else
                                                                                                                                {
                                                                                                                                    bool isDimGray = value == "dimgray";
                                                                                                                                    if (isDimGray)
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(105, 105, 105);
                                                                                                                                    }
                                                                                                                                    else if (value == "dimgrey")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(105, 105, 105);
                                                                                                                                    }
                                                                                                                                    else if (value == "dodgerblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(30, 144, 255);
                                                                                                                                    }
                                                                                                                                    else if (value == "firebrick")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(178, 34, 34);
                                                                                                                                    }
                                                                                                                                    else if (value == "floralwhite")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 250, 240);
                                                                                                                                    }
                                                                                                                                    else if (value == "forestgreen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(34, 139, 34);
                                                                                                                                    }
                                                                                                                                    else if (value == "fuchsia")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 0, 255);
                                                                                                                                    }
                                                                                                                                    else if (value == "gainsboro")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(220, 220, 220);
                                                                                                                                    }
                                                                                                                                    else if (value == "ghostwhite")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(248, 248, 255);
                                                                                                                                    }
                                                                                                                                    else if (value == "gold")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 215, 0);
                                                                                                                                    }
                                                                                                                                    else if (value == "goldenrod")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(218, 165, 32);
                                                                                                                                    }
                                                                                                                                    else if (value == "gray")
                                                                                                                                    {
                                                                                                                                        // gray and grey give the same triple, like the other
                                                                                                                                        // paired spellings in this chain.
                                                                                                                                        color = new PdfRgbColor(128, 128, 128);
                                                                                                                                    }
                                                                                                                                    else if (value == "green")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(0, 128, 0);
                                                                                                                                    }
                                                                                                                                    else if (value == "greenyellow")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(173, 255, 47);
                                                                                                                                    }
                                                                                                                                    else if (value == "grey")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(128, 128, 128);
                                                                                                                                    }
                                                                                                                                    else if (value == "honeydew")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(240, 255, 240);
                                                                                                                                    }
                                                                                                                                    else if (value == "hotpink")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 105, 180);
                                                                                                                                    }
                                                                                                                                    else if (value == "indianred")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(205, 92, 92);
                                                                                                                                    }
                                                                                                                                    else if (value == "indigo")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(75, 0, 130);
                                                                                                                                    }
                                                                                                                                    else if (value == "ivory")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 255, 240);
                                                                                                                                    }
                                                                                                                                    else if (value == "khaki")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(240, 230, 140);
                                                                                                                                    }
                                                                                                                                    else if (value == "lavender")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(230, 230, 250);
                                                                                                                                    }
                                                                                                                                    else if (value == "lavenderblush")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 240, 245);
                                                                                                                                    }
                                                                                                                                    else if (value == "lawngreen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(124, 252, 000);
                                                                                                                                    }
                                                                                                                                    else if (value == "lemonchiffon")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 250, 205);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(173, 216, 230);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightcoral")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(240, 128, 128);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightcyan")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(224, 255, 255);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightgoldenrodyellow")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(250, 250, 210);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightgray")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(211, 211, 211);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightgreen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(144, 238, 144);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightgrey")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(211, 211, 211);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightpink")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 182, 193);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightsalmon")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 160, 122);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightseagreen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(32, 178, 170);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightskyblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(135, 206, 250);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightslategray")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(119, 136, 153);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightslategrey")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(119, 136, 153);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightsteelblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(176, 196, 222);
                                                                                                                                    }
                                                                                                                                    else if (value == "lightyellow")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 255, 224);
                                                                                                                                    }
                                                                                                                                    else if (value == "lime")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(0, 255, 000);
                                                                                                                                    }
                                                                                                                                    else if (value == "limegreen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(50, 205, 050);
                                                                                                                                    }
                                                                                                                                    else if (value == "linen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(250, 240, 230);
                                                                                                                                    }
                                                                                                                                    else if (value == "magenta")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 0, 255);
                                                                                                                                    }
                                                                                                                                    else if (value == "maroon")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(128, 0, 0);
                                                                                                                                    }
                                                                                                                                    else if (value == "mediumaquamarine")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(102, 205, 170);
                                                                                                                                    }
                                                                                                                                    else if (value == "mediumblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(0, 0, 205);
                                                                                                                                    }
                                                                                                                                    else if (value == "mediumorchid")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(186, 85, 211);
                                                                                                                                    }
                                                                                                                                    else if (value == "mediumpurple")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(147, 112, 219);
                                                                                                                                    }
                                                                                                                                    else if (value == "mediumseagreen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(60, 179, 113);
                                                                                                                                    }
                                                                                                                                    else if (value == "mediumslateblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(123, 104, 238);
                                                                                                                                    }
                                                                                                                                    else if (value == "mediumspringgreen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(0, 250, 154);
                                                                                                                                    }
                                                                                                                                    else if (value == "mediumturquoise")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(72, 209, 204);
                                                                                                                                    }
                                                                                                                                    else if (value == "mediumvioletred")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(199, 21, 133);
                                                                                                                                    }
                                                                                                                                    else if (value == "midnightblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(25, 25, 112);
                                                                                                                                    }
                                                                                                                                    else if (value == "mintcream")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(245, 255, 250);
                                                                                                                                    }
                                                                                                                                    else if (value == "mistyrose")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 228, 225);
                                                                                                                                    }
                                                                                                                                    else if (value == "moccasin")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 228, 181);
                                                                                                                                    }
                                                                                                                                    else if (value == "navajowhite")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 222, 173);
                                                                                                                                    }
                                                                                                                                    else if (value == "navy")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(0, 0, 128);
                                                                                                                                    }
                                                                                                                                    else if (value == "oldlace")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(253, 245, 230);
                                                                                                                                    }
                                                                                                                                    else if (value == "olive")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(128, 128, 0);
                                                                                                                                    }
                                                                                                                                    else if (value == "olivedrab")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(107, 142, 035);
                                                                                                                                    }
                                                                                                                                    else if (value == "orange")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 165, 0);
                                                                                                                                    }
                                                                                                                                    else if (value == "orangered")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 69, 0);
                                                                                                                                    }
                                                                                                                                    else if (value == "orchid")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(218, 112, 214);
                                                                                                                                    }
                                                                                                                                    else if (value == "palegoldenrod")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(238, 232, 170);
                                                                                                                                    }
                                                                                                                                    else if (value == "palegreen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(152, 251, 152);
                                                                                                                                    }
                                                                                                                                    else if (value == "paleturquoise")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(175, 238, 238);
                                                                                                                                    }
                                                                                                                                    else if (value == "palevioletred")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(219, 112, 147);
                                                                                                                                    }
                                                                                                                                    else if (value == "papayawhip")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 239, 213);
                                                                                                                                    }
                                                                                                                                    else if (value == "peachpuff")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 218, 185);
                                                                                                                                    }
                                                                                                                                    else if (value == "peru")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(205, 133, 63);
                                                                                                                                    }
                                                                                                                                    else if (value == "pink")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 192, 203);
                                                                                                                                    }
                                                                                                                                    else if (value == "plum")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(221, 160, 221);
                                                                                                                                    }
                                                                                                                                    else if (value == "powderblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(176, 224, 230);
                                                                                                                                    }
                                                                                                                                    else if (value == "purple")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(128, 0, 128);
                                                                                                                                    }
                                                                                                                                    else if (value == "red")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 0, 0);
                                                                                                                                    }
                                                                                                                                    else if (value == "rosybrown")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(188, 143, 143);
                                                                                                                                    }
                                                                                                                                    else if (value == "royalblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(65, 105, 225);
                                                                                                                                    }
                                                                                                                                    else if (value == "saddlebrown")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(139, 69, 19);
                                                                                                                                    }
                                                                                                                                    else if (value == "salmon")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(250, 128, 114);
                                                                                                                                    }
                                                                                                                                    else if (value == "sandybrown")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(244, 164, 96);
                                                                                                                                    }
                                                                                                                                    else if (value == "seagreen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(46, 139, 87);
                                                                                                                                    }
                                                                                                                                    else if (value == "seashell")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 245, 238);
                                                                                                                                    }
                                                                                                                                    else if (value == "sienna")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(160, 82, 45);
                                                                                                                                    }
                                                                                                                                    else if (value == "silver")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(192, 192, 192);
                                                                                                                                    }
                                                                                                                                    else if (value == "skyblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(135, 206, 235);
                                                                                                                                    }
                                                                                                                                    else if (value == "slateblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(106, 90, 205);
                                                                                                                                    }
                                                                                                                                    else if (value == "slategray")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(112, 128, 144);
                                                                                                                                    }
                                                                                                                                    else if (value == "slategrey")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(112, 128, 144);
                                                                                                                                    }
                                                                                                                                    else if (value == "snow")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 250, 250);
                                                                                                                                    }
                                                                                                                                    else if (value == "springgreen")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(0, 255, 127);
                                                                                                                                    }
                                                                                                                                    else if (value == "steelblue")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(70, 130, 180);
                                                                                                                                    }
                                                                                                                                    else if (value == "tan")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(210, 180, 140);
                                                                                                                                    }
                                                                                                                                    else if (value == "teal")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(0, 128, 128);
                                                                                                                                    }
                                                                                                                                    else if (value == "thistle")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(216, 191, 216);
                                                                                                                                    }
                                                                                                                                    else if (value == "tomato")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 99, 71);
                                                                                                                                    }
                                                                                                                                    else if (value == "turquoise")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(64, 224, 208);
                                                                                                                                    }
                                                                                                                                    else if (value == "violet")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(238, 130, 238);
                                                                                                                                    }
                                                                                                                                    else if (value == "wheat")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(245, 222, 179);
                                                                                                                                    }
                                                                                                                                    else if (value == "white")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 255, 255);
                                                                                                                                    }
                                                                                                                                    else if (value == "whitesmoke")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(245, 245, 245);
                                                                                                                                    }
                                                                                                                                    else if (value == "yellow")
                                                                                                                                    {
                                                                                                                                        color = new PdfRgbColor(255, 255, 0);
                                                                                                                                    }
                                                                                                                                    else if (value == "yellowgreen")
                                                                                                                                    {
                                                                                                                                        // This is the last keyword test. A value that
                                                                                                                                        // matches none of the tests above leaves color at
                                                                                                                                        // defaultColor.
                                                                                                                                        color = new PdfRgbColor(154, 205, 050);
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return color;
        }
        /// <summary>
        /// Parses an inline style string of "name: value" declarations separated by semicolons into
        /// a dictionary. Names and values are trimmed, empty declarations such as the one after a
        /// trailing semicolon are skipped, and a repeated name keeps its last value. "fill: red;
        /// stroke:blue;" yields fill→red and stroke→blue. A declaration without a colon makes
        /// pair[1] throw IndexOutOfRangeException, and a value containing a colon keeps only the
        /// text before that colon.
        /// </summary>
        internal static Dictionary<string, string> DisposeAddin(string style)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            string[] declarations = style.Split(new char[] { ';' });
            string key = "";
            for (int index = 0; index < declarations.Length; index++)
            {
                // Splitting on every colon means pair[1] is only the text between the first and
                // second colons; anything after a second colon is lost.
                string[] pair = declarations[index].Split(new char[] { ':' });
                key = pair[0].Trim();
                if (key != "")
                {
                    properties[key] = pair[1].Trim();
                }
            }
            return properties;
        }
        /// <summary>
        /// Parses an SVG transform list into a PdfMatrix. translate, rotate, scale and matrix
        /// operations are applied in written order through the matrix's own methods. Returns null
        /// when the attribute is absent, which callers can tell apart from the identity matrix
        /// returned for an empty or unrecognised list. Unhandled names such as skewX are skipped
        /// along with their arguments.
        /// </summary>
        internal static PdfMatrix ResolveSelection(XmlNode node, XmlName attributeName)
        {
            PdfMatrix matrix = null;

            string transform = null;
            if (node.Attributes.TryGetValue(attributeName, out transform))
            {
                matrix = new PdfMatrix();

                // Splitting on both parentheses gives alternating names and argument lists:
                // "translate(10,20) rotate(45)" becomes translate, "10,20", " rotate", "45".
                // Trimming each name removes the separator left between operations. Empty
                // parentheses leave no argument part, which shifts the name/argument pairing for
                // everything after them.
                string[] parts = transform.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                // The bound Length - 1 guarantees that parts[index + 1] exists, so a trailing name
                // without arguments is ignored.
                for (int index = 0; index < parts.Length - 1; index += 2)
                {
                    string operation = parts[index].Trim();
                    if (operation == "translate")
                    {
                        string[] arguments = parts[index + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // translate goes through ProcessTeltanex, so units are converted: 10mm
                        // translates by about 28.35. ty defaults to 0 when only one argument is
                        // given.
                        double translateX = ProcessTeltanex(arguments[0], 0);
                        double translateY = 0;
                        if (arguments.Length > 1)
                        {
                            translateY = ProcessTeltanex(arguments[1], 0);
                        }
                        matrix.Translate(translateX, translateY);
                    }
                    else if (operation == "rotate")
                    {
                        string[] arguments = parts[index + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double angle = 0;
                        // Only the angle is used, so the optional center arguments in rotate(a cx
                        // cy) are ignored. An unparsable angle rotates by 0.
                        bool parsedAngle = double.TryParse(arguments[0].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out angle);
                        matrix.Rotate(angle);
                    }
                    else if (operation == "scale")
                    {
                        string[] arguments = parts[index + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double scaleX = 1;
                        bool parsedScaleX = double.TryParse(arguments[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out scaleX);
                        // A single argument scales uniformly: scale(2) gives 2, 2. An unparsable
                        // sx becomes 0 through TryParse, and scaleY copies it.
                        double scaleY = scaleX;
                        if (arguments.Length > 1)
                        {
                            scaleY = 1;
                            bool parsedScaleY = double.TryParse(arguments[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out scaleY);
                        }
                        matrix.Scale(scaleX, scaleY);
                    }
                    else if (operation == "matrix")
                    {
                        string[] arguments = parts[index + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                        // matrix(a b c d e f) needs all six arguments, and fewer make the indexing
                        // throw IndexOutOfRangeException. a and d use plain TryParse, so a failed
                        // parse gives 0 rather than the initial 1. The other four go through
                        // ProcessTeltanex, so matrix(1 0 0 1 10mm 0) offsets by about 28.35.
                        double m11 = 1;
                        double.TryParse(arguments[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m11);
                        double m12 = ProcessTeltanex(arguments[1], 0);
                        double m21 = ProcessTeltanex(arguments[2], 0);
                        double m22 = 1;
                        double.TryParse(arguments[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m22);
                        double offsetX = ProcessTeltanex(arguments[4], 0);
                        double offsetY = ProcessTeltanex(arguments[5], 0);

                        // The parsed matrix is multiplied into the running matrix, so it combines
                        // with any operations written before it in the same list.
                        matrix.Multiply(new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY));

                    }
                }
            }

            return matrix;
        }
        /// <summary>
        /// Returns the effective value of one presentation property for node, checking node and
        /// then each ancestor until some level supplies it. Within one level, precedence is inline
        /// style, then the attribute, then a CSS rule for the node's class, then a CSS rule for its
        /// tag name. Returns an empty string, never null, when no level supplies the property, so
        /// callers can test Length or StartsWith directly.
        /// </summary>
        internal static string DisconnectIcon(XmlNode node, XmlName attributeName)
        {
            string value = "";

            Dictionary<string, string> properties = new Dictionary<string, string>();
            XmlName className = new XmlName("class");

            // The walk runs from node towards the root. properties collects entries from every
            // level visited, but the requested name first appears at the level that supplies it,
            // and the loop breaks there.
            for (XmlNode current = node; current != null; current = current.ParentNode)
            {
                if (current.Attributes.TryGetValue(attributeName, out value))
                {
                    // The attribute is stored first so that a style entry with the same name on
                    // this level can overwrite it.
                    properties[attributeName.Value] = value;
                }

                if (current.Style != null)
                {
                    foreach (var styleEntry in current.Style)
                    {
                        // Other style keys are added only if no closer level set them. The
                        // requested property always takes the style value, which gives inline
                        // style priority over the attribute on the same level.
                        if (!properties.ContainsKey(styleEntry.Key) || styleEntry.Key == attributeName.Value)
                        {
                            properties[styleEntry.Key] = styleEntry.Value;
                        }
                    }
                }

                // Document.Css is keyed by selector text. CSS entries never overwrite a key
                // already set, so attribute and style beat CSS, and the class rule, checked first,
                // beats the tag rule.
                if (current.Document.Css != null)
                {
                    string cssClass = null;
                    if (current.Attributes.TryGetValue(className, out cssClass))
                    {
                        // The whole class attribute is used as one selector, so class "a b" looks
                        // up the key ".a b", not ".a" and ".b" separately.
                        if (current.Document.Css.ContainsKey("." + cssClass))
                        {
                            foreach (var cssEntry in current.Document.Css["." + cssClass])
                            {
                                if (!properties.ContainsKey(cssEntry.Key))
                                {
                                    properties[cssEntry.Key] = cssEntry.Value;
                                }
                            }
                        }
                    }

                    if (current.Document.Css.ContainsKey(current.Name.Value))
                    {
                        foreach (var cssEntry in current.Document.Css[current.Name.Value])
                        {
                            if (!properties.ContainsKey(cssEntry.Key))
                            {
                                properties[cssEntry.Key] = cssEntry.Value;
                            }
                        }
                    }
                }

                // The break stops the walk at the nearest level that supplied the property. When
                // the lookup fails, Dictionary.TryGetValue sets value to null, which is replaced
                // by an empty string after the loop.
                if (properties.TryGetValue(attributeName.Value, out value))
                {
                    break;
                }
            }

            // value is null only after a failed lookup at the last level. A null node skips the
            // loop entirely and returns the initial empty string.
            if(value == null)
            {
                value = "";
            }

            return value;

        }

        /// <summary>
        /// Converts an SVG elliptical arc from endpoint form to center form. Returns six numbers: x
        /// radius, y radius, center x, center y, start angle and sweep angle, with both angles in
        /// degrees. Example: start (0,0), end (2,0), radii 1 and 1, rotation 0, largeArc false,
        /// sweep true gives 1, 1, 1, 0, 180, 180. That is a half circle around (1,0), starting at
        /// 180 degrees and sweeping +180.
        /// </summary>
        internal static double[] ListMethod(PdfPoint start, PdfPoint end, double radiusX, double radiusY, double rotation, bool largeArc, bool sweep)
        {
            double[] result = new double[6];

            double startX = start.X;
            double startY = start.Y;
            double endX = end.X;
            double endY = end.Y;

            // Half the chord vector, start minus end. In the example it is (-1, 0).
            double halfDeltaX = (startX - endX) / 2;
            double halfDeltaY = (startY - endY) / 2;
            // rotation is in degrees and is converted to radians for Math.Cos and Math.Sin.
            double angle = rotation * Math.PI / 180;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);

            // Rotating by minus the x-axis rotation expresses the half chord in the ellipse's own
            // axes. With rotation 0, (-1, 0) is unchanged.
            double rotatedX = cos * halfDeltaX + sin * halfDeltaY;
            double rotatedY = -sin * halfDeltaX + cos * halfDeltaY;

            // Negative radii are taken by magnitude. Zero radii reach the divisions below
            // unchecked, and the outputs are then not finite numbers.
            radiusX = Math.Abs(radiusX);
            radiusY = Math.Abs(radiusY);
            double radiusXSquared = radiusX * radiusX;
            double radiusYSquared = radiusY * radiusY;
            double rotatedXSquared = rotatedX * rotatedX;
            double rotatedYSquared = rotatedY * rotatedY;

            // lambda above 1 means the ellipse is too small to reach both endpoints, so both radii
            // grow by sqrt(lambda), keeping their ratio. In the example with radii 0.5 and 0.5,
            // lambda is 4 and the radii become 1 and 1.
            double lambda = rotatedXSquared / radiusXSquared + rotatedYSquared / radiusYSquared;
            if (lambda > 1)
            {
                radiusX = Math.Sqrt(lambda) * radiusX;
                radiusY = Math.Sqrt(lambda) * radiusY;
                radiusXSquared = radiusX * radiusX;
                radiusYSquared = radiusY * radiusY;
            }
            // The center lies on one side of the chord or the other. Equal largeArc and sweep
            // flags select the negative root. In the example the flags differ, so the sign is +1.
            double sign = largeArc == sweep ? -1 : 1;
            // This is the radicand for the center offset. After the radius correction it can come
            // out slightly below zero through rounding, so it is clamped to 0. In the example the
            // numerator is 1 - 0 - 1 = 0, so the center falls on the chord midpoint.
            double factor = (radiusXSquared * radiusYSquared - radiusXSquared * rotatedYSquared - radiusYSquared * rotatedXSquared) / (radiusXSquared * rotatedYSquared + radiusYSquared * rotatedXSquared);
            factor = factor < 0 ? 0 : factor;
            double coefficient = sign * Math.Sqrt(factor);
            // The center offset is perpendicular to the rotated half chord, scaled by the radius
            // ratio.
            double rotatedCenterX = coefficient * (radiusX * rotatedY / radiusY);
            double rotatedCenterY = coefficient * (-(radiusY * rotatedX / radiusX));

            double midX = (startX + endX) / 2;
            double midY = (startY + endY) / 2;
            // The center offset is rotated back to page axes and added to the chord midpoint. In
            // the example, offset (0,0) plus midpoint (1,0) gives center (1,0).
            double centerX = midX + (cos * rotatedCenterX - sin * rotatedCenterY);
            double centerY = midY + (sin * rotatedCenterX + cos * rotatedCenterY);


            // u runs from the rotated center to the start point and v to the end point, in the
            // rotated frame and not divided by the radii. In the example u = (-1, 0) and v = (1,
            // 0).
            double ux = rotatedX - rotatedCenterX;
            double uy = rotatedY - rotatedCenterY;
            double vx = -rotatedX - rotatedCenterX;
            double vy = -rotatedY - rotatedCenterY;

            double length = Math.Sqrt(ux * ux + uy * uy);
            double dot = ux;
            // The start angle is the angle of u from the positive x axis. acos gives 0..180
            // degrees, and the sign of uy extends the range to -180..180. In the example acos(-1)
            // is 180 and the sign is +.
            double startAngle = (uy < 0 ? -1D : 1D) * Math.Acos(dot / length);
            startAngle = startAngle * 180 / Math.PI;

            length = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
            dot = ux * vx + uy * vy;
            // The sweep is the angle between u and v, signed by their cross product. In the
            // example the dot product is -1 over a length of 1, giving 180, and a cross product of
            // 0 gives the + sign.
            double sweepAngle = (ux * vy - uy * vx < 0 ? -1D : 1D) * Math.Acos(dot / length);
            sweepAngle = sweepAngle * 180 / Math.PI;

            // The sweep direction is forced to agree with the sweep flag. A false flag with a
            // positive angle subtracts 360, and a true flag with a negative angle adds 360, so 90
            // with sweep false becomes -270.
            if (!sweep && sweepAngle > 0)
            {
                sweepAngle -= 360;
            }
            else if (sweep && sweepAngle < 0)
            {
                sweepAngle += 360;
            }
            // The C# remainder keeps the sign of the dividend, so both angles stay within
            // -360..360, and a sweep of exactly 360 becomes 0.
            sweepAngle %= 360;
            startAngle %= 360;

            // The output layout is fixed: indexes 0 and 1 hold the possibly enlarged radii, 2 and
            // 3 the center, and 4 and 5 the start and sweep angles in degrees.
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
