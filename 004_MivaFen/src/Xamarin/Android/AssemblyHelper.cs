/*
 * Turns SVG-style XML attributes into PDF drawing objects: colors, linear and radial gradients,
 * pens and brushes, embedded images with soft masks, lengths, transform matrices and
 * elliptical-arc geometry. Lookups that follow a '#id' reference start at the referring node's
 * parent and climb toward the root, checking each ancestor's children (and the children of any
 * defs element among them), and stop at the nearest ancestor that yields a match. CleanMethod
 * resolves a property through attributes, inline style and document CSS, inheriting from
 * ancestors, and is what TestAction uses before it turns values into colors via SplitXmlFile or
 * gradients via PrintDockingPane and ChangePage. The class holds no state of its own, but
 * ConnectForm and ChangePage write attributes onto the nodes they find, so those edits stay in the
 * shared XML tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Xml;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{

    #pragma warning disable CS1591  // Missing XML comment

    /// <summary>
    /// Stateless collection of static helpers; every method takes the XML node to read from, and
    /// results depend only on that node, its ancestors and the document's CSS table.
    /// </summary>
    internal class AssemblyHelper
    {
    
        /// <summary>
        /// Finds the element whose id matches the reference held in attribute name1001, searching
        /// only inside defs children of each ancestor, nearest ancestor first. Returns null when
        /// the attribute is missing or nothing matches.
        /// </summary>
        internal static XmlNode ConnectForm(
        XmlNode node1001,// node
        XmlName name1001 // attribute name
        )
        {
            XmlNode nodeResult = null;
            XmlName nameID = new XmlName("id");
            string idValue = null;
            // The attribute is read directly from this node, not inherited, so a reference set
            // only on an ancestor is not followed here.
            if (node1001.Attributes.TryGetValue(name1001, out idValue))
            {
                if(idValue.StartsWith("url('#"))
                {
                    idValue = idValue.Substring(4, idValue.Length - 5);
                }
                // Dropping a leading '#' lets '#clip1' match an element whose id attribute is
                // 'clip1'.
                if(idValue.StartsWith("#"))
                {
                    idValue = idValue.Substring(1);
                }
                // Starting at the parent and climbing means a defs block closer to the referring
                // node wins over one nearer the root.
                for (XmlNode node = node1001.ParentNode; node != null; node = node.ParentNode)
                {
                    for (int i1 = 0; i1 < node.ChildNodes.Count; i1++)
                    {
                        if (node.ChildNodes[i1].Name.Value == "defs")
                        {
                            XmlNode node2 = node.ChildNodes[i1];
                            // This break ends only the scan of the current defs block; later defs
                            // siblings under the same ancestor are still scanned and a later match
                            // with the same id replaces the earlier one.
                            for (int i2 = 0; i2 < node2.ChildNodes.Count; i2++)
                            {
                                string idValue2 = null;
                                node2.ChildNodes[i2].Attributes.TryGetValue(nameID, out idValue2);
                                if (idValue2 == idValue)
                                {
                                    nodeResult = node2.ChildNodes[i2];
                                    break;
                                }
                            }
                        }
                    }
                    // Once any ancestor level produced a match the climb stops, so outer ancestors
                    // are never consulted.
                    if (nodeResult != null)
                    {
                        break;
                    }
                }
            }
            XmlName nameMask = new XmlName("mask");
            // The mask and spreadMethod of the referring node are copied onto the found element,
            // overwriting its own; because the found node is shared in the tree, every later
            // lookup of it sees the copied values.
            if (nodeResult != null && node1001.Attributes.ContainsKey(nameMask))
            {
                nodeResult.Attributes[nameMask] = node1001.Attributes[nameMask];
            }
            XmlName spreadMethod = new XmlName("spreadMethod");
            if (nodeResult != null && node1001.Attributes.ContainsKey(spreadMethod))
            {
                nodeResult.Attributes[spreadMethod] = node1001.Attributes[spreadMethod];
            }
            return nodeResult;
        }

        /// <summary>
        /// Like ConnectForm, but the reference is resolved with CleanMethod, so it may come from
        /// inline style, CSS or an ancestor, and a match must also have the element name
        /// String1001. Elements may sit directly under an ancestor or inside a defs child.
        /// ConnectServer uses it with name "mask".
        /// </summary>
        internal static XmlNode ShowDomain(
        XmlNode node1001,// node
        XmlName name1001,  // attribute name
        string String1001  // name
        )
        {
            XmlNode nodeResult = null;
            XmlName nameID = new XmlName("id");
            // CleanMethod returns an empty string, not null, for an unset property, which the
            // IsNullOrEmpty check turns into a null result.
            string idValue = CleanMethod(node1001, name1001);
            if (!string.IsNullOrEmpty(idValue))
            {
                if(idValue.StartsWith("url('#"))
                {
                    idValue = idValue.Substring(4, idValue.Length - 5);
                }
                if(idValue.StartsWith("#"))
                {
                    idValue = idValue.Substring(1);
                }
                for (XmlNode node = node1001.ParentNode; node != null; node = node.ParentNode)
                {
                    for (int i1 = 0; i1 < node.ChildNodes.Count; i1++)
                    {
                        // A direct child with the wanted name and id ends the scan of this
                        // ancestor at once.
                        if (node.ChildNodes[i1].Name.Value == String1001)
                        {
                            string idValue2 = null;
                            node.ChildNodes[i1].Attributes.TryGetValue(nameID, out idValue2);
                            if (idValue2 == idValue)
                            {
                                nodeResult = node.ChildNodes[i1];
                                break;
                            }
                        }
                        // Inside defs the name and id must both match; the break leaves only the
                        // inner loop, so a later sibling of this ancestor can still replace the
                        // match.
                        if (node.ChildNodes[i1].Name.Value == "defs")
                        {
                            XmlNode node2 = node.ChildNodes[i1];
                            for (int i2 = 0; i2 < node2.ChildNodes.Count; i2++)
                            {
                                string idValue2 = null;
                                node2.ChildNodes[i2].Attributes.TryGetValue(nameID, out idValue2);
                                if (node2.ChildNodes[i2].Name.Value == String1001)
                                {
                                    if (idValue2 == idValue)
                                    {
                                        nodeResult = node2.ChildNodes[i2];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (nodeResult != null)
                    {
                        break;
                    }
                }
            }
            return nodeResult;
        }
        
        /// <summary>
        /// Resolves a reference from attribute name1001 to a 'symbol' element, either a direct
        /// child of an ancestor or inside a defs child, nearest ancestor first. The attribute is
        /// read directly from the node; a missing attribute or no match returns null.
        /// </summary>
        internal static XmlNode JoinImage(
        XmlNode node1001, // node
        XmlName name1001  // attribute name
        )
        {
            XmlNode nodeResult = null;
            XmlName nameID = new XmlName("id");
            string idValue = null;
            if (node1001.Attributes.TryGetValue(name1001, out idValue))
            {
                if (idValue.StartsWith("url('#"))
                {
                    idValue = idValue.Substring(4, idValue.Length - 5);
                }
                if (idValue.StartsWith("#"))
                {
                    idValue = idValue.Substring(1);
                }
                // Same climb as the other id lookups: the first ancestor level that yields a
                // symbol with the id ends the search.
                for (XmlNode node = node1001.ParentNode; node != null; node = node.ParentNode)
                {
                    for (int i1 = 0; i1 < node.ChildNodes.Count; i1++)
                    {
                        if (node.ChildNodes[i1].Name.Value == "symbol")
                        {
                            string idValue2 = null;
                            node.ChildNodes[i1].Attributes.TryGetValue(nameID, out idValue2);
                            if (idValue2 == idValue)
                            {
                                nodeResult = node.ChildNodes[i1];
                                break;
                            }
                        }
                        if (node.ChildNodes[i1].Name.Value == "defs")
                        {
                            XmlNode node2 = node.ChildNodes[i1];
                            for (int i2 = 0; i2 < node2.ChildNodes.Count; i2++)
                            {
                                string idValue2 = null;
                                node2.ChildNodes[i2].Attributes.TryGetValue(nameID, out idValue2);
                                if (node2.ChildNodes[i2].Name.Value == "symbol")
                                {
                                    if (idValue2 == idValue)
                                    {
                                        nodeResult = node2.ChildNodes[i2];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (nodeResult != null)
                    {
                        break;
                    }
                }
            }
            return nodeResult;
        }

        /// <summary>
        /// Reads a numeric property that may be inherited or styled, such as an opacity, and
        /// returns 1 when it is absent or empty. A trailing '%' divides by 100: "40%" gives 0.4 and
        /// "0.4" gives 0.4.
        /// </summary>
        internal static double ReduceOutline(
        XmlNode node1001, // node
        XmlName name1001  // attribute name
        )
        {
            double dblResult = 1;                         
            string sValue = CleanMethod(node1001, name1001);
            if (!string.IsNullOrEmpty(sValue))
            {
                double dblDiv = 1;
                if (sValue.EndsWith("%"))
                {
                    dblDiv = 100;
                    sValue = sValue.Substring(0, sValue.Length - 1);
                }

                // Invariant culture keeps '.' as the decimal separator whatever the device locale;
                // text that does not parse, such as "half", falls back to 1.
                if (!double.TryParse(sValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dblResult))
                {
                    dblResult = 1;
                }
                else
                {
                    dblResult /= dblDiv;
                }
                
            }
            return dblResult;
        }
        
        /// <summary>
        /// Public entry that starts a fresh visited set for mask recursion, so each top-level call
        /// can follow every mask once.
        /// </summary>
        internal static PdfImage ConnectServer(
        XmlNode node1001, // node
        XmlName name1001,  // attribute name
        string String1001
        )
        {
            return ConnectServer(node1001, name1001, String1001, new HashSet<XmlNode>());
        }

        /// <summary>
        /// Decodes an inline data URI from attribute name1001 into a PNG or JPEG image and, if the
        /// node references a mask whose first child is itself such an image, attaches it as a soft
        /// mask. Returns null for non-data references, non-base64 payloads or other image types.
        /// </summary>
        private static PdfImage ConnectServer(
        XmlNode node1001, // node
        XmlName name1001,  // attribute name
        string String1001,
        HashSet<XmlNode> visitedMasks
        )
        {
            PdfImage imageResult = null;

            string sValueHref = null;
            if (node1001.Attributes.TryGetValue(name1001, out sValueHref))
            {
                if (sValueHref.StartsWith("data:image/"))
                {
                    // The comma separates the media-type header from the payload, e.g.
                    // "data:image/png;base64,iVBOR..." splits into "data:image/png;base64" and
                    // "iVBOR...".
                    int indexSplit = sValueHref.IndexOf(',');
                    if (indexSplit != -1)
                    {
                        string sType = sValueHref.Substring(0, indexSplit);
                        string sValue = sValueHref.Substring(indexSplit + 1);

                        // Only base64 payloads are decoded; Convert.FromBase64String throws
                        // FormatException if the payload is not valid base64.
                        if (sType.IndexOf(";base64") != -1)
                        {

                            byte[] buffer = Convert.FromBase64String(sValue);
                            MemoryStream stream = new MemoryStream(buffer);

                            if (sType.IndexOf("data:image/png") != -1)
                            {
                                imageResult = new PdfPngImage(stream);
                            }

                            // Both the jpeg and jpg spellings select the JPEG decoder; any other
                            // type leaves imageResult null, which also skips mask handling below.
                            if ((sType.IndexOf("data:image/jpeg") != -1) || (sType.IndexOf("data:image/jpg") != -1))
                            {
                                imageResult = new PdfJpegImage(stream);
                            }

                        }
                    }
                }
            }
            if (imageResult != null)
            {
                // The mask reference is resolved through CleanMethod, so a mask set on an ancestor
                // group also applies to this image.
                XmlNode node1 = ShowDomain(node1001, new XmlName("mask"), "mask");
                // HashSet.Add returns false for a mask already seen, which stops a mask whose
                // image points back to the same mask from recursing forever.
                if (node1 != null && visitedMasks.Add(node1))
                {
                    if (node1.ChildNodes.Count > 0)
                    {
                        // Only the mask's first child is considered, and only when it is an image
                        // element; other mask contents are ignored.
                        if (node1.ChildNodes[0].Name.Value == "image")
                        {
                            PdfImage imageMask = ConnectServer(node1.ChildNodes[0], name1001, String1001, visitedMasks);
                            if (imageMask != null)
                            {
                                // A soft mask is attached only for an 8-bit, single-component
                                // (grayscale) mask image; any other decoded mask is dropped and
                                // the image is returned unmasked.
                                if (imageMask.BitsPerComponent == 8)
                                {
                                    if (imageMask.ColorSpace.ColorComponentCount == 1)
                                    {
                                        imageResult.Mask = new PdfSoftMask(imageMask);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return imageResult;
        }

        /// <summary>
        /// Public entry that starts a fresh visited set so href chains between gradients are
        /// followed with cycle protection.
        /// </summary>
        internal static XmlNode ChangePage(
        XmlNode node1001,// node
        XmlName name1001 // attribute name
        )
        {
            return ChangePage(node1001, name1001, new HashSet<XmlNode>());
        }

        /// <summary>
        /// Resolves a paint reference to a linearGradient or radialGradient element, then follows
        /// that gradient's href to the gradient it inherits from. The result is the last gradient
        /// in the chain, carrying the geometry attributes copied down from the referring gradients.
        /// Returns null when the attribute is missing, nothing matches, or a gradient repeats.
        /// </summary>
        private static XmlNode ChangePage(
        XmlNode node1001,// node
        XmlName name1001, // attribute name
        HashSet<XmlNode> visitedGradients
        )
        {
            XmlNode nodeResult = null;
            XmlName nameID = new XmlName("id");
            string idValue = null;
            if (node1001.Attributes.TryGetValue(name1001, out idValue))
            {
                if (idValue.StartsWith("url('#"))
                {
                    idValue = idValue.Substring(4, idValue.Length - 5);
                }
                if (idValue.StartsWith("#"))
                {
                    idValue = idValue.Substring(1);
                }
                // Gradients may sit directly under an ancestor or inside defs; the nearest
                // ancestor with a match wins.
                for (XmlNode node = node1001.ParentNode; node != null; node = node.ParentNode)
                {
                    for (int i1 = 0; i1 < node.ChildNodes.Count; i1++)
                    {
                        if ((node.ChildNodes[i1].Name.Value == "linearGradient") || (node.ChildNodes[i1].Name.Value == "radialGradient"))
                        {
                            string idValue2 = null;
                            node.ChildNodes[i1].Attributes.TryGetValue(nameID, out idValue2);
                            if (idValue2 == idValue)
                            {
                                nodeResult = node.ChildNodes[i1];
                                break;
                            }
                        }
                        if (node.ChildNodes[i1].Name.Value == "defs")
                        {
                            XmlNode node2 = node.ChildNodes[i1];
                            for (int i2 = 0; i2 < node2.ChildNodes.Count; i2++)
                            {
                                string idValue2 = null;
                                node2.ChildNodes[i2].Attributes.TryGetValue(nameID, out idValue2);
                                if ((node2.ChildNodes[i2].Name.Value == "linearGradient") || (node2.ChildNodes[i2].Name.Value == "radialGradient"))
                                {
                                    if (idValue2 == idValue)
                                    {
                                        nodeResult = node2.ChildNodes[i2];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (nodeResult != null)
                    {
                        break;
                    }
                }
            }
            if (nodeResult != null)
            {
                // A gradient reached twice in one chain, e.g. A href B and B href A, makes the
                // whole lookup return null instead of looping.
                if (!visitedGradients.Add(nodeResult))
                {
                    return null;
                }
                // A plain "href" name is used both as the attribute to test and as the reference
                // to follow.
                XmlName xlinkHref = new XmlName("href");
                if (nodeResult.Attributes.ContainsKey(xlinkHref))
                {
                    XmlNode node = ChangePage(nodeResult, xlinkHref, visitedGradients);
                    if (node != null)
                    {
                        // Geometry set on the referring gradient overrides the one it links to: if
                        // A has x1="0.2" and href to B, B's x1 becomes 0.2 and B, which holds the
                        // stops, is returned.
                        EditComponent(nodeResult, node, new string[] { "gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy" });
                    }
                    // When the href cannot be resolved the result becomes null, so a gradient
                    // whose link is broken yields no paint rather than its own attributes.
                    nodeResult = node;
                }
            }

            return nodeResult;
        }

        /// <summary>
        /// Copies each named attribute present on node1001 onto node2, overwriting node2's value;
        /// names absent on the source leave the target's value untouched.
        /// </summary>
        private static void EditComponent(
        XmlNode node1001, // source
        XmlNode node2, // target
        string[] StringArray2
        )
        {
            for (int i1 = 0; i1 < StringArray2.Length; i1++)
            {
                XmlName name2 = new XmlName(StringArray2[i1]);
                if (node1001.Attributes.ContainsKey(name2))
                {
                    node2.Attributes[name2] = node1001.Attributes[name2];
                }
            }
        }

        /// <summary>
        /// Turns a paint reference into a PDF pattern color, choosing axial or radial shading by
        /// the resolved element name. RectangleF2 is the shape's bounds used for objectBoundingBox
        /// units.
        /// </summary>
        internal static PdfColor PrintDockingPane(
        XmlNode node1001,
        XmlName name1001,
        PdfVisualRectangle RectangleF2,
        PdfColor
        ColorDefault2
        )
        {
            // The default is returned when no gradient resolves or the element is of neither
            // gradient kind; TestAction passes null so that an unresolved reference paints
            // nothing.
            PdfColor colorResult = ColorDefault2;

            XmlNode node = ChangePage(node1001, name1001);
            if (node != null)
            {
                if (node.Name.Value == "linearGradient")
                {
                    colorResult = UpdateQueue(node, RectangleF2);
                }

                if (node.Name.Value == "radialGradient")
                {
                    colorResult = FindCommand(node, RectangleF2);
                }

            }

            return colorResult;
        }

        /// <summary>
        /// Builds an axial-shading pattern color from a linearGradient. Coordinates default to
        /// (0,0) and (1,1) when their attributes are missing, and are read directly from the
        /// gradient node.
        /// </summary>
        private static PdfColor UpdateQueue(
        XmlNode node1001,
        PdfVisualRectangle RectangleF2
        )
        {
            double dblX1 = DisconnectCommand(node1001, new XmlName("x1"), 0);
            double dblY1 = DisconnectCommand(node1001, new XmlName("y1"), 0);
            double dblX2 = DisconnectCommand(node1001, new XmlName("x2"), 1);
            double dblY2 = DisconnectCommand(node1001, new XmlName("y2"), 1);

            // A missing gradientUnits attribute is treated as objectBoundingBox, so fractions are
            // mapped into the shape's rectangle.
            string sValue = "objectBoundingBox";
            if (!node1001.Attributes.TryGetValue(new XmlName("gradientUnits"), out sValue))
            {
                sValue = "objectBoundingBox";
            }
            // Fractions are scaled into the rectangle: with Left=10 and Width=200, x1=0.25 becomes
            // 10 + 200 * 0.25 = 60; any other units value leaves coordinates as given.
            if (sValue == "objectBoundingBox")
            {
                dblX1 = RectangleF2.Left + RectangleF2.Width * dblX1;
                dblY1 = RectangleF2.Top + RectangleF2.Height * dblY1;
                dblX2 = RectangleF2.Left + RectangleF2.Width * dblX2;
                dblY2 = RectangleF2.Top + RectangleF2.Height * dblY2;
            }

            // The color function is built from the gradient's children, which are the stops.
            PdfFunctions.PdfFunction functionAxial = PrintImage(node1001);
            
            PdfAxialShading shadingAxial1 = new PdfAxialShading();
            // Extending both ends paints the first and last stop colors beyond the axis endpoints
            // instead of leaving those areas unpainted.
            shadingAxial1.ExtendStart = true;
            shadingAxial1.ExtendEnd = true;
            shadingAxial1.ColorSpace = PdfRgbColorSpace.Instance;
            shadingAxial1.Function = functionAxial;
            shadingAxial1.StartPoint = new PdfPoint(dblX1, dblY1);
            shadingAxial1.EndPoint = new PdfPoint(dblX2, dblY2);

            // The shading is wrapped as pattern, then pattern color space, then pattern color, so
            // TestAction can tell it apart by its Pattern color-space type.
            PdfShadingPattern patternShading1 = new PdfShadingPattern(shadingAxial1);
            PdfPatternColorSpace patternSpace1 = new PdfPatternColorSpace(patternShading1);

            PdfPatternColor colorResult = new PdfPatternColor(patternSpace1);

            return colorResult;
        }

        /// <summary>
        /// Builds a radial-shading pattern color from a radialGradient: a zero-radius start circle
        /// at (fx, fy) blending out to a circle of radius r at (cx, cy). Defaults are cx=0, cy=0,
        /// r=0.5, fx=1, fy=1 when attributes are missing.
        /// </summary>
        private static PdfColor FindCommand(
        XmlNode node1001,
        PdfVisualRectangle RectangleF2
        )
        {
            double dblCX = DisconnectCommand(node1001, new XmlName("cx"), 0);
            double dblCY = DisconnectCommand(node1001, new XmlName("cy"), 0);
            double dblR = DisconnectCommand(node1001, new XmlName("r"), 0.5);
            double dblFX = DisconnectCommand(node1001, new XmlName("fx"), 1);
            double dblFY = DisconnectCommand(node1001, new XmlName("fy"), 1);

            // As in UpdateQueue, absence of gradientUnits means objectBoundingBox, and in that
            // case the values are rescaled against the rectangle before use.
            string sValue = "objectBoundingBox";
            if (!node1001.Attributes.TryGetValue(new XmlName("gradientUnits"), out sValue))
            {
                sValue = "objectBoundingBox";
            }
            if (sValue == "objectBoundingBox")
            {
                dblCX = RectangleF2.Left + RectangleF2.Left * dblCX;
                dblCY = RectangleF2.Top + RectangleF2.Top * dblCY;
                dblR = RectangleF2.Left + RectangleF2.Width * dblR;
                dblFX = RectangleF2.Top + RectangleF2.Height * dblFX;
            }

            PdfFunctions.PdfFunction functionAxial = PrintImage(node1001);
            
            PdfRadialShading shadingRadial = new PdfRadialShading();
            shadingRadial.ExtendStart = true;
            shadingRadial.ExtendEnd = true;
            shadingRadial.ColorSpace = PdfRgbColorSpace.Instance;
            shadingRadial.Function = functionAxial;
            // The start circle has radius 0 at the focal point, so colors spread outward from that
            // point toward the end circle.
            shadingRadial.StartCircleCenter = new PdfPoint(dblFX, dblFY);
            shadingRadial.StartCircleRadius = 0;
            shadingRadial.EndCircleCenter = new PdfPoint(dblCX, dblCY);
            shadingRadial.EndCircleRadius = dblR;

            PdfShadingPattern patternShading = new PdfShadingPattern(shadingRadial);
            PdfPatternColorSpace patternSpace = new PdfPatternColorSpace(patternShading);

            PdfPatternColor colorResult = new PdfPatternColor(patternSpace);
  
            return colorResult;
        }

        /// <summary>
        /// Builds the PDF color function from a gradient's child nodes, one stop per child, by
        /// linear interpolation between neighbouring stop colors over the domain 0..1. At least one
        /// child is required; with none, reading arrayOffset[0] throws ArgumentOutOfRangeException.
        /// </summary>
        private static PdfFunctions.PdfFunction PrintImage(
            XmlNode grad1001
            )
        {
            PdfFunctions.PdfFunction functionResult = null;
            List<double> arrayOffset = new List<double>();
            List<PdfColor> arrayColor = new List<PdfColor>();

            bool hasPct = false;

            // Every child node is treated as a stop, whatever its name, and offsets are used in
            // document order without sorting.
            for (int i1 = 0; i1 < grad1001.ChildNodes.Count; i1++)
            {
                XmlNode child = grad1001.ChildNodes[i1];
                // DisconnectCommand reports a trailing '%' through hasPct and returns the bare
                // number, so "50%" gives 50, then 0.5 after the division below; a missing offset
                // counts as 0.
                double dblOffset = DisconnectCommand(child, new XmlName("offset"), 0, out hasPct);
                if(hasPct)
                {
                    dblOffset = dblOffset / 100;
                }
                arrayOffset.Add(dblOffset);

                // A missing stop-color gives black.
                PdfColor color1 = CloneDomain(child, new XmlName("stop-color"), PdfRgbColor.Black);
                arrayColor.Add(color1);
            }

            // Padding at 0 and 1 repeats the end colors so the function covers the whole domain;
            // e.g. stops 0.3 red and 0.7 blue become offsets [0, 0.3, 0.7, 1] with colors [red,
            // red, blue, blue].
            if (arrayOffset[0] > 0)
            {
                arrayOffset.Insert(0, 0);
                arrayColor.Insert(0, arrayColor[0]);
            }

            if (arrayOffset[arrayOffset.Count - 1] < 1)
            {
                arrayOffset.Add(1);
                arrayColor.Add(arrayColor[arrayColor.Count - 1]);
            }

            // Exactly two offsets need only one linear (exponent 1) function from C0 to C1; a
            // single stop at 0 also ends up here after padding, giving a constant color.
            if (arrayOffset.Count == 2)
            {
                PdfFunctions.PdfExponentialFunction functionResult1 = new PdfFunctions.PdfExponentialFunction();
                functionResult1.Exponent = 1;
                functionResult1.Domain = new double[] { 0, 1 };
                functionResult1.C0 = arrayColor[0].ColorSpaceComponents;
                functionResult1.C1 = arrayColor[1].ColorSpaceComponents;
                functionResult = functionResult1;
            }
            else
            {
                // With more offsets, a stitching function joins one linear sub-function per
                // adjacent pair of stops.
                PdfFunctions.PdfStitchingFunction functionResult1 = new PdfFunctions.PdfStitchingFunction();
                functionResult1.Domain = new double[] { 0, 1 };

                // Each sub-function is encoded over 0..1, so the stitched segment between two
                // bounds maps fully from one stop color to the next.
                List<double> arrayEncode = new List<double>();
                for (int i1 = 0; i1 < arrayColor.Count - 1; i1++)
                {
                    PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction();
                    func.Exponent = 1;
                    func.Domain = new double[] { 0, 1 };
                    func.C0 = arrayColor[i1].ColorSpaceComponents;
                    func.C1 = arrayColor[i1 + 1].ColorSpaceComponents;
                    functionResult1.Functions.Add(func);
                    arrayEncode.Add(0);
                    arrayEncode.Add(1);
                }
                functionResult1.Encode = arrayEncode.ToArray();
                // Bounds are the interior break points only: [0, 0.3, 0.7, 1] yields Bounds [0.3,
                // 0.7] for three sub-functions and Encode [0,1,0,1,0,1].
                arrayOffset.RemoveAt(arrayOffset.Count - 1);
                arrayOffset.RemoveAt(0);
                functionResult1.Bounds = arrayOffset.ToArray();
                functionResult = functionResult1;
            }
            return functionResult;
        }

        /// <summary>
        /// Produces the pen and brush for a shape from its stroke property name1001 and fill
        /// property name2, each resolved through CleanMethod. Either output is null when that part
        /// is not painted; RectangleF3 is the shape's bounds for gradient mapping.
        /// </summary>
        internal static void TestAction(
        XmlNode node1001,
        XmlName name1001,
        XmlName name2,
        PdfVisualRectangle RectangleF3,
        out PdfPen penOut4, // penStyle
        out PdfBrush brushOut5 // brushStyle
        )
        {
            PdfColor colorBorderAxial = null;
            string sStroke = CleanMethod(node1001, name1001);
            // A url(#...) value is resolved as a gradient; a failed resolution gives null, which
            // means no pen.
            if (sStroke.StartsWith("url(#"))
            {
                colorBorderAxial = PrintDockingPane(node1001, name1001, RectangleF3, null);
            }
            else
            {
                // The default passed is null, so an absent stroke (empty string) or "none" leaves
                // no pen, unlike fill below which defaults to black.
                colorBorderAxial = AssemblyHelper.SplitXmlFile(sStroke, null);
            }

            string sStrokeWidth = CleanMethod(node1001, new XmlName("stroke-width"));

            // Width defaults to 1 when unset; a width of 0 suppresses the pen further down.
            double dblStrokeWidth = 1;
            if (sStrokeWidth.Length > 0)
            {
                dblStrokeWidth = AssemblyHelper.RebuildIcon(sStrokeWidth, dblStrokeWidth);
            }

            string sStrokeLineCap = CleanMethod(node1001, new XmlName("stroke-linecap"));
            // Line cap and join start at Flat and Miter; values FindDisk and OpenPackage do not
            // recognise keep these.
            PdfLineCap lineCap = PdfLineCap.Flat;
            if (sStrokeLineCap.Length > 0)
            {
                lineCap = AssemblyHelper.FindDisk(sStrokeLineCap, lineCap);
            }

            string sStrokeLineJoin = CleanMethod(node1001, new XmlName("stroke-linejoin"));
            PdfLineJoin lineJoin = PdfLineJoin.Miter;
            if (sStrokeLineJoin.Length > 0)
            {
                lineJoin = AssemblyHelper.OpenPackage(sStrokeLineJoin, lineJoin); ;
            }

            // An unparseable dash offset leaves 0, which double.TryParse writes on failure and
            // which matches the default here.
            string sStrokeDashOffset = CleanMethod(node1001, new XmlName("stroke-dashoffset"));
            double dblDashOffset = 0;
            if (sStrokeDashOffset.Length > 0)
            {
                double.TryParse(sStrokeDashOffset, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture,out dblDashOffset);
            }

            string sStrokeDashArray = CleanMethod(node1001, new XmlName("stroke-dasharray"));
            double[] dashArray = null;
            if (sStrokeDashArray.Length > 0)
            {
                List<double> list1 = new List<double>(8);
                // Splitting on both comma and space yields empty pieces for "5, 3", namely "5", ""
                // and "3"; TryParse rejects the empty one, giving the dash array [5, 3].
                string[] sDashArray = sStrokeDashArray.Split(new char[] { ',',' '});
                double dblDashArray = 0;

                for (int i1 = 0; i1 < sDashArray.Length; i1++)
                {
                    if (double.TryParse(sDashArray[i1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dblDashArray))
                    {
                        list1.Add(dblDashArray);
                    }
                }

                dashArray = list1.ToArray();
            }

            PdfColor color = PdfRgbColor.Black;

            string sFill = CleanMethod(node1001, name2);
            if (sFill.StartsWith("url(#"))
            {
                color = PrintDockingPane(node1001, name2, RectangleF3, null);
            }
            else
            {
                // Fill falls back to black when unset or unrecognised, while "none" gives null and
                // so no brush.
                color = AssemblyHelper.SplitXmlFile(sFill, PdfRgbColor.Black);
            }

            // Fill opacity is read here only to detect full transparency; any nonzero value, or
            // one that does not parse (reset to 1), leaves the fill in place.
            string sFillOpacity = CleanMethod(node1001, new XmlName("fill-opacity"));
            double opacity = 1;

            if (sFillOpacity.Length > 0)
            {
                if (!double.TryParse(sFillOpacity, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out opacity))
                {
                    opacity = 1;
                }
            }

            // Only an opacity of exactly 0 removes the brush; 0.5 is not applied to the color in
            // this method.
            if (opacity == 0)
            {
                color = null;
            }

            // Pattern colors from gradients need the pattern-aware brush; plain RGB colors use an
            // ordinary brush.
            brushOut5 = color == null ? null : color.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(color) : new PdfPatternBrush(color as PdfPatternColor);
            // The pen is null if there is no stroke color or the width is 0; gradients again use
            // the pattern variant.
            penOut4 = colorBorderAxial == null || dblStrokeWidth == 0 ? null : colorBorderAxial.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(colorBorderAxial, dblStrokeWidth) : new PdfPatternPen(colorBorderAxial as PdfPatternColor, dblStrokeWidth);

            // Cap, join and dashes are applied only when a pen exists, so they are ignored for
            // unstroked shapes.
            if (penOut4 != null)
            {
                penOut4.LineCap = lineCap;
                penOut4.LineJoin = lineJoin;
                penOut4.DashOffset = dblDashOffset;
                penOut4.DashPattern = dashArray;
            }

        }

        /// <summary>
        /// Maps "round" and "square" to PDF line caps; any other text, including "butt", returns
        /// the caller's default unchanged. Matching is case-sensitive.
        /// </summary>
        internal static PdfLineCap FindDisk(string sValue, PdfLineCap lineCap)
        {
            if (sValue == "round")
            {
                lineCap = PdfLineCap.Round;
            }

            if (sValue == "square")
            {
                lineCap = PdfLineCap.Square;
            }

            return lineCap;
        }

        /// <summary>
        /// Maps "round" and "bevel" to PDF line joins; any other text, including "miter", returns
        /// the given default. Matching is case-sensitive.
        /// </summary>
        internal static PdfLineJoin OpenPackage(
            string sValue, 
            PdfLineJoin lineJoin
            )
        {
            if (sValue == "round")
            {
                lineJoin = PdfLineJoin.Round;
            }

            if (sValue == "bevel")
            {
                lineJoin = PdfLineJoin.Bevel;
            }
            return lineJoin;
        }
        
        /// <summary>
        /// Convenience overload that discards whether the value was a percentage.
        /// </summary>
        internal static double RebuildIcon(
        string sValue1001, // "200px"
        double ValueDefault2  // defaultValue
        )
        {
            bool relative3;
            return RebuildIcon(sValue1001, ValueDefault2, out relative3);
        }

        /// <summary>
        /// Parses a length like "200px" into a number, reporting a trailing '%' through
        /// relativeOut3. Percent values are not divided: "50%" returns 50 with relativeOut3 true,
        /// and the caller decides what 50 is relative to.
        /// </summary>
        internal static double RebuildIcon(
        string sValue1001, // "200px"
        double ValueDefault2, // defaultValue
        out bool relativeOut3
        )
        {
            relativeOut3 = false;

            double dblResult4 = ValueDefault2;
            double dblMul = 1;

            // Trimming first lets suffix checks see " 12px " as ending in "px".
            sValue1001 = sValue1001.Trim();

            // The percent sign is stripped before unit suffixes are tested, so a value such as
            // "5px%" would lose both.
            if (sValue1001.EndsWith("%"))
            {
                dblMul = 1;
                relativeOut3 = true;
                sValue1001 = sValue1001.Substring(0, sValue1001.Length - 1);
            }

            // Only one unit suffix is removed and its multiplier applied: "2cm" gives 2 *
            // 2.834645669291339, about 5.67, while "mm", "px" and "pk" keep the number unchanged
            // and a bare number has multiplier 1.
            if (sValue1001.EndsWith("in"))
            {
                dblMul = 28.346456692913385;
                sValue1001 = sValue1001.Substring(0, sValue1001.Length - 2);
            }
            else if (sValue1001.EndsWith("cm"))
            {
                dblMul = 2.834645669291339;
                sValue1001 = sValue1001.Substring(0, sValue1001.Length - 2);
            }
            else if (sValue1001.EndsWith("pt"))
            {
                dblMul = 72;
                sValue1001 = sValue1001.Substring(0, sValue1001.Length - 2);
            }
            else if (sValue1001.EndsWith("mm"))
            {
                dblMul = 1;
                sValue1001 = sValue1001.Substring(0, sValue1001.Length - 2);
            }
            else if (sValue1001.EndsWith("px") || sValue1001.EndsWith("pk"))
            {
                dblMul = 1;
                sValue1001 = sValue1001.Substring(0, sValue1001.Length - 2);
            }

            // Parsing uses the invariant culture so "1.5" keeps its decimal point on any device
            // locale.
            double.TryParse(sValue1001, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dblResult4);

            return dblResult4 * dblMul;
        }
        
        /// <summary>
        /// Convenience overload for callers that do not need the percentage flag.
        /// </summary>
        internal static double DisconnectCommand(
        XmlNode node1001,
        XmlName name1001,
        double DoubleDefault2
        )
        {
            bool bRelative_ = false;
            return DisconnectCommand(node1001, name1001, DoubleDefault2, out bRelative_);
        }

        /// <summary>
        /// Reads a length attribute directly from the node (no inheritance or CSS) and parses it
        /// with RebuildIcon; a missing attribute gives the default with the flag false.
        /// </summary>
        internal static double DisconnectCommand(
        XmlNode node1001,
        XmlName name1001,
        double DoubleDefault2,
        out bool relativeOut3
        )
        {
            relativeOut3 = false;
            double dblResult4 = DoubleDefault2;
            string sValue = null;
            if (node1001.Attributes.TryGetValue(name1001, out sValue))
            {
                dblResult4 = RebuildIcon(sValue, DoubleDefault2, out relativeOut3);
            }
            return dblResult4;
        }

        /// <summary>
        /// Parses a list attribute such as "0 0 100 50" into numbers, splitting on spaces and
        /// semicolons and parsing each piece with RebuildIcon. The default array is returned
        /// unchanged, not copied, when the attribute is absent.
        /// </summary>
        internal static double[] RemoveServer(
        XmlNode node1001,
        XmlName name1001,
        double[] DoubleArrayDefault2
        )
        {
            double[] array4 = DoubleArrayDefault2;
            string sValue = null;
            if (node1001.Attributes.TryGetValue(name1001, out sValue))
            {
                // The result has one element per piece, so the array length follows the separators
                // in the text.
                string[] sArray = sValue.Split(new char[] { ' ', ';' });
                array4 = new double[sArray.Length];
                for (int i1 = 0; i1 < sArray.Length; i1++)
                {
                    array4[i1] = RebuildIcon(sArray[i1], double.NaN);
                }
            }
            return array4;
        }

        /// <summary>
        /// Reads a color attribute directly from the node, without inheritance or CSS, and parses
        /// it with SplitXmlFile; a missing attribute gives the default.
        /// </summary>
        internal static PdfColor CloneDomain(
        XmlNode node1001,
        XmlName name1001,
        PdfColor colorDefault2
        )
        {
            PdfColor colorResult = colorDefault2;
            string sValue = null;
            if (node1001.Attributes.TryGetValue(name1001, out sValue))
            {
                colorResult = SplitXmlFile(sValue, colorResult);
            }
            return colorResult;
        }

        /// <summary>
        /// Parses a color in "#rgb", "#rrggbb", "rgb(r,g,b)" or named form into an RGB color.
        /// "none" gives null and an empty value gives the default; text matching none of the forms,
        /// including names in different case, also keeps the default.
        /// </summary>
        internal static PdfColor SplitXmlFile(
        string sValue1001,
        PdfColor colorDefault2
        )
        {
            PdfColor colorResult = colorDefault2;
            sValue1001 = sValue1001.Trim();
            
            if (sValue1001 == "none")
            {
               colorResult = null;
            }
            else if (sValue1001 != "")
            {
                if (sValue1001.StartsWith("#"))
                {
                    int iR_ = 0;
                    int iG_ = 0;
                    int iB_ = 0;
                    // A seven-character value uses two hex digits per channel; any other length
                    // after '#' is read one digit per channel, so the short form needs exactly
                    // three digits.
                    int n2 = sValue1001.Length == 7 ? 2 : 1;
                    bool bParsedR_ = int.TryParse(sValue1001.Substring(1, n2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out iR_);
                    bool bParsedG_ = int.TryParse(sValue1001.Substring(1 + n2, n2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out iG_);
                    bool bParsedB_ = int.TryParse(sValue1001.Substring(1 + 2 * n2, n2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out iB_);

                    // Short-form digits are doubled by value: "#f80" gives f=15 to 15*16+15=255, 8
                    // to 136 and 0 to 0.
                    if (n2 == 1)
                    {
                        iR_ = (iR_ * 16) + iR_;
                        iG_ = (iG_ * 16) + iG_;
                        iB_ = (iB_ * 16) + iB_;
                    }
                   

                    colorResult = new PdfRgbColor((byte)iR_, (byte)iG_, (byte)iB_);

                }
                else if (sValue1001.StartsWith("rgb"))
                {
                    // Removing "rgb" and both parentheses leaves "255, 0, 0"; NumberStyles.Integer
                    // accepts the leading spaces left after splitting on commas.
                    sValue1001 = sValue1001.Substring(3);
                    sValue1001 = sValue1001.Replace("(", "");
                    sValue1001 = sValue1001.Replace(")", "");
                    string[] sRgb = sValue1001.Split(new char[] { ',' },StringSplitOptions.RemoveEmptyEntries);
                    // Only exactly three comma parts are accepted; other counts keep the default
                    // color, and a part that fails to parse, such as a percentage, gives 0 for
                    // that channel.
                    if (sRgb.Length == 3)
                    {
                        int iR_ = 0;
                        int iG_ = 0;
                        int iB_ = 0;
                        bool bParsedR_ = int.TryParse(sRgb[0], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out iR_);
                        bool bParsedG_ = int.TryParse(sRgb[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out iG_);
                        bool bParsedB_ = int.TryParse(sRgb[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out iB_);

                        colorResult = new PdfRgbColor((byte)iR_, (byte)iG_, (byte)iB_);
                    }
                }
                else
                {
                    // Named colors are matched case-sensitively against lowercase names; duplicate
                    // spellings like gray and grey map to the same values.
                    switch (sValue1001)
                    {
                        case "aliceblue":
                             colorResult = new PdfRgbColor(240, 248, 255);
                            break;
                        case "antiquewhite":
                             colorResult = new PdfRgbColor(250, 235, 215);
                            break;
                        case "aqua":
                             colorResult = new PdfRgbColor(0, 255, 255);
                            break;
                        case "aquamarine":
                             colorResult = new PdfRgbColor(127, 255, 212);
                            break;
                        case "azure":
                             colorResult = new PdfRgbColor(240, 255, 255);
                            break;
                        case "beige":
                             colorResult = new PdfRgbColor(245, 245, 220);
                            break;
                        case "bisque":
                             colorResult = new PdfRgbColor(255, 228, 196);
                            break;
                        case "black":
                             colorResult = new PdfRgbColor(0, 0, 0);
                            break;
                        case "blanchedalmond":
                             colorResult = new PdfRgbColor(255, 235, 205);
                            break;
                        case "blue":
                             colorResult = new PdfRgbColor(0, 0, 255);
                            break;
                        case "blueviolet":
                             colorResult = new PdfRgbColor(138, 43, 226);
                            break;
                        case "brown":
                             colorResult = new PdfRgbColor(165, 42, 42);
                            break;
                        case "burlywood":
                             colorResult = new PdfRgbColor(222, 184, 135);
                            break;
                        case "cadetblue":
                             colorResult = new PdfRgbColor(95, 158, 160);
                            break;
                        case "chartreuse":
                             colorResult = new PdfRgbColor(127, 255, 0);
                            break;
                        case "chocolate":
                             colorResult = new PdfRgbColor(210, 105, 30);
                            break;
                        case "coral":
                             colorResult = new PdfRgbColor(255, 127, 80);
                            break;
                        case "cornflowerblue":
                             colorResult = new PdfRgbColor(100, 149, 237);
                            break;
                        case "cornsilk":
                             colorResult = new PdfRgbColor(255, 248, 220);
                            break;
                        case "crimson":
                             colorResult = new PdfRgbColor(220, 20, 60);
                            break;
                        case "cyan":
                             colorResult = new PdfRgbColor(0, 255, 255);
                            break;
                        case "darkblue":
                             colorResult = new PdfRgbColor(0, 0, 139);
                            break;
                        case "darkcyan":
                             colorResult = new PdfRgbColor(0, 139, 139);
                            break;
                        case "darkgoldenrod":
                             colorResult = new PdfRgbColor(184, 134, 11);
                            break;
                        case "darkgray":
                             colorResult = new PdfRgbColor(169, 169, 169);
                            break;
                        case "darkgreen":
                             colorResult = new PdfRgbColor(0, 100, 0);
                            break;
                        case "darkgrey":
                             colorResult = new PdfRgbColor(169, 169, 169);
                            break;
                        case "darkkhaki":
                             colorResult = new PdfRgbColor(189, 183, 107);
                            break;
                        case "darkmagenta":
                             colorResult = new PdfRgbColor(139, 0, 139);
                            break;
                        case "darkolivegreen":
                             colorResult = new PdfRgbColor(85, 107, 47);
                            break;
                        case "darkorange":
                             colorResult = new PdfRgbColor(255, 140, 0);
                            break;
                        case "darkorchid":
                             colorResult = new PdfRgbColor(153, 50, 204);
                            break;
                        case "darkred":
                             colorResult = new PdfRgbColor(139, 0, 0);
                            break;
                        case "darksalmon":
                             colorResult = new PdfRgbColor(233, 150, 122);
                            break;
                        case "darkseagreen":
                             colorResult = new PdfRgbColor(143, 188, 143);
                            break;
                        case "darkslateblue":
                             colorResult = new PdfRgbColor(72, 61, 139);
                            break;
                        case "darkslategray":
                             colorResult = new PdfRgbColor(47, 79, 79);
                            break;
                        case "darkslategrey":
                             colorResult = new PdfRgbColor(47, 79, 79);
                            break;
                        case "darkturquoise":
                             colorResult = new PdfRgbColor(0, 206, 209);
                            break;
                        case "darkviolet":
                             colorResult = new PdfRgbColor(148, 0, 211);
                            break;
                        case "deeppink":
                             colorResult = new PdfRgbColor(255, 20, 147);
                            break;
                        case "deepskyblue":
                             colorResult = new PdfRgbColor(0, 191, 255);
                            break;
                        case "dimgray":
                             colorResult = new PdfRgbColor(105, 105, 105);
                            break;
                        case "dimgrey":
                             colorResult = new PdfRgbColor(105, 105, 105);
                            break;
                        case "dodgerblue":
                             colorResult = new PdfRgbColor(30, 144, 255);
                            break;
                        case "firebrick":
                             colorResult = new PdfRgbColor(178, 34, 34);
                            break;
                        case "floralwhite":
                             colorResult = new PdfRgbColor(255, 250, 240);
                            break;
                        case "forestgreen":
                             colorResult = new PdfRgbColor(34, 139, 34);
                            break;
                        case "fuchsia":
                             colorResult = new PdfRgbColor(255, 0, 255);
                            break;
                        case "gainsboro":
                             colorResult = new PdfRgbColor(220, 220, 220);
                            break;
                        case "ghostwhite":
                             colorResult = new PdfRgbColor(248, 248, 255);
                            break;
                        case "gold":
                             colorResult = new PdfRgbColor(255, 215, 0);
                            break;
                        case "goldenrod":
                             colorResult = new PdfRgbColor(218, 165, 32);
                            break;
                        case "gray":
                             colorResult = new PdfRgbColor(128, 128, 128);
                            break;
                        case "green":
                             colorResult = new PdfRgbColor(0, 128, 0);
                            break;
                        case "greenyellow":
                             colorResult = new PdfRgbColor(173, 255, 47);
                            break;
                        case "grey":
                             colorResult = new PdfRgbColor(128, 128, 128);
                            break;
                        case "honeydew":
                             colorResult = new PdfRgbColor(240, 255, 240);
                            break;
                        case "hotpink":
                             colorResult = new PdfRgbColor(255, 105, 180);
                            break;
                        case "indianred":
                             colorResult = new PdfRgbColor(205, 92, 92);
                            break;
                        case "indigo":
                             colorResult = new PdfRgbColor(75, 0, 130);
                            break;
                        case "ivory":
                             colorResult = new PdfRgbColor(255, 255, 240);
                            break;
                        case "khaki":
                             colorResult = new PdfRgbColor(240, 230, 140);
                            break;
                        case "lavender":
                             colorResult = new PdfRgbColor(230, 230, 250);
                            break;
                        case "lavenderblush":
                             colorResult = new PdfRgbColor(255, 240, 245);
                            break;
                        case "lawngreen":
                             colorResult = new PdfRgbColor(124, 252, 0);
                            break;
                        case "lemonchiffon":
                             colorResult = new PdfRgbColor(255, 250, 205);
                            break;
                        case "lightblue":
                             colorResult = new PdfRgbColor(173, 216, 230);
                            break;
                        case "lightcoral":
                             colorResult = new PdfRgbColor(240, 128, 128);
                            break;
                        case "lightcyan":
                             colorResult = new PdfRgbColor(224, 255, 255);
                            break;
                        case "lightgoldenrodyellow":
                             colorResult = new PdfRgbColor(250, 250, 210);
                            break;
                        case "lightgray":
                             colorResult = new PdfRgbColor(211, 211, 211);
                            break;
                        case "lightgreen":
                             colorResult = new PdfRgbColor(144, 238, 144);
                            break;
                        case "lightgrey":
                             colorResult = new PdfRgbColor(211, 211, 211);
                            break;
                        case "lightpink":
                             colorResult = new PdfRgbColor(255, 182, 193);
                            break;
                        case "lightsalmon":
                             colorResult = new PdfRgbColor(255, 160, 122);
                            break;
                        case "lightseagreen":
                             colorResult = new PdfRgbColor(32, 178, 170);
                            break;
                        case "lightskyblue":
                             colorResult = new PdfRgbColor(135, 206, 250);
                            break;
                        case "lightslategray":
                             colorResult = new PdfRgbColor(119, 136, 153);
                            break;
                        case "lightslategrey":
                             colorResult = new PdfRgbColor(119, 136, 153);
                            break;
                        case "lightsteelblue":
                             colorResult = new PdfRgbColor(176, 196, 222);
                            break;
                        case "lightyellow":
                             colorResult = new PdfRgbColor(255, 255, 224);
                            break;
                        case "lime":
                             colorResult = new PdfRgbColor(0, 255, 0);
                            break;
                        case "limegreen":
                             colorResult = new PdfRgbColor(50, 205, 50);
                            break;
                        case "linen":
                             colorResult = new PdfRgbColor(250, 240, 230);
                            break;
                        case "magenta":
                             colorResult = new PdfRgbColor(255, 0, 255);
                            break;
                        case "maroon":
                             colorResult = new PdfRgbColor(128, 0, 0);
                            break;
                        case "mediumaquamarine":
                             colorResult = new PdfRgbColor(102, 205, 170);
                            break;
                        case "mediumblue":
                             colorResult = new PdfRgbColor(0, 0, 205);
                            break;
                        case "mediumorchid":
                             colorResult = new PdfRgbColor(186, 85, 211);
                            break;
                        case "mediumpurple":
                             colorResult = new PdfRgbColor(147, 112, 219);
                            break;
                        case "mediumseagreen":
                             colorResult = new PdfRgbColor(60, 179, 113);
                            break;
                        case "mediumslateblue":
                             colorResult = new PdfRgbColor(123, 104, 238);
                            break;
                        case "mediumspringgreen":
                             colorResult = new PdfRgbColor(0, 250, 154);
                            break;
                        case "mediumturquoise":
                             colorResult = new PdfRgbColor(72, 209, 204);
                            break;
                        case "mediumvioletred":
                             colorResult = new PdfRgbColor(199, 21, 133);
                            break;
                        case "midnightblue":
                             colorResult = new PdfRgbColor(25, 25, 112);
                            break;
                        case "mintcream":
                             colorResult = new PdfRgbColor(245, 255, 250);
                            break;
                        case "mistyrose":
                             colorResult = new PdfRgbColor(255, 228, 225);
                            break;
                        case "moccasin":
                             colorResult = new PdfRgbColor(255, 228, 181);
                            break;
                        case "navajowhite":
                             colorResult = new PdfRgbColor(255, 222, 173);
                            break;
                        case "navy":
                             colorResult = new PdfRgbColor(0, 0, 128);
                            break;
                        case "oldlace":
                             colorResult = new PdfRgbColor(253, 245, 230);
                            break;
                        case "olive":
                             colorResult = new PdfRgbColor(128, 128, 0);
                            break;
                        case "olivedrab":
                             colorResult = new PdfRgbColor(107, 142, 35);
                            break;
                        case "orange":
                             colorResult = new PdfRgbColor(255, 165, 0);
                            break;
                        case "orangered":
                             colorResult = new PdfRgbColor(255, 69, 0);
                            break;
                        case "orchid":
                             colorResult = new PdfRgbColor(218, 112, 214);
                            break;
                        case "palegoldenrod":
                             colorResult = new PdfRgbColor(238, 232, 170);
                            break;
                        case "palegreen":
                             colorResult = new PdfRgbColor(152, 251, 152);
                            break;
                        case "paleturquoise":
                             colorResult = new PdfRgbColor(175, 238, 238);
                            break;
                        case "palevioletred":
                             colorResult = new PdfRgbColor(219, 112, 147);
                            break;
                        case "papayawhip":
                             colorResult = new PdfRgbColor(255, 239, 213);
                            break;
                        case "peachpuff":
                             colorResult = new PdfRgbColor(255, 218, 185);
                            break;
                        case "peru":
                             colorResult = new PdfRgbColor(205, 133, 63);
                            break;
                        case "pink":
                             colorResult = new PdfRgbColor(255, 192, 203);
                            break;
                        case "plum":
                             colorResult = new PdfRgbColor(221, 160, 221);
                            break;
                        case "powderblue":
                             colorResult = new PdfRgbColor(176, 224, 230);
                            break;
                        case "purple":
                             colorResult = new PdfRgbColor(128, 0, 128);
                            break;
                        case "red":
                             colorResult = new PdfRgbColor(255, 0, 0);
                            break;
                        case "rosybrown":
                             colorResult = new PdfRgbColor(188, 143, 143);
                            break;
                        case "royalblue":
                             colorResult = new PdfRgbColor(65, 105, 225);
                            break;
                        case "saddlebrown":
                             colorResult = new PdfRgbColor(139, 69, 19);
                            break;
                        case "salmon":
                             colorResult = new PdfRgbColor(250, 128, 114);
                            break;
                        case "sandybrown":
                             colorResult = new PdfRgbColor(244, 164, 96);
                            break;
                        case "seagreen":
                             colorResult = new PdfRgbColor(46, 139, 87);
                            break;
                        case "seashell":
                             colorResult = new PdfRgbColor(255, 245, 238);
                            break;
                        case "sienna":
                             colorResult = new PdfRgbColor(160, 82, 45);
                            break;
                        case "silver":
                             colorResult = new PdfRgbColor(192, 192, 192);
                            break;
                        case "skyblue":
                             colorResult = new PdfRgbColor(135, 206, 235);
                            break;
                        case "slateblue":
                             colorResult = new PdfRgbColor(106, 90, 205);
                            break;
                        case "slategray":
                             colorResult = new PdfRgbColor(112, 128, 144);
                            break;
                        case "slategrey":
                             colorResult = new PdfRgbColor(112, 128, 144);
                            break;
                        case "snow":
                             colorResult = new PdfRgbColor(255, 250, 250);
                            break;
                        case "springgreen":
                             colorResult = new PdfRgbColor(0, 255, 127);
                            break;
                        case "steelblue":
                             colorResult = new PdfRgbColor(70, 130, 180);
                            break;
                        case "tan":
                             colorResult = new PdfRgbColor(210, 180, 140);
                            break;
                        case "teal":
                             colorResult = new PdfRgbColor(0, 128, 128);
                            break;
                        case "thistle":
                             colorResult = new PdfRgbColor(216, 191, 216);
                            break;
                        case "tomato":
                             colorResult = new PdfRgbColor(255, 99, 71);
                            break;
                        case "turquoise":
                             colorResult = new PdfRgbColor(64, 224, 208);
                            break;
                        case "violet":
                             colorResult = new PdfRgbColor(238, 130, 238);
                            break;
                        case "wheat":
                             colorResult = new PdfRgbColor(245, 222, 179);
                            break;
                        case "white":
                             colorResult = new PdfRgbColor(255, 255, 255);
                            break;
                        case "whitesmoke":
                             colorResult = new PdfRgbColor(245, 245, 245);
                            break;
                        case "yellow":
                             colorResult = new PdfRgbColor(255, 255, 0);
                            break;
                        case "yellowgreen":
                             colorResult = new PdfRgbColor(154, 205, 50);
                            break;
                    }

                }
            }
            return colorResult;
        }

        /// <summary>
        /// Splits an inline style string like "fill:red; stroke:blue;" into a property-to-value map
        /// with trimmed keys and values. A later duplicate property overwrites an earlier one, and
        /// blank segments such as the one after a trailing ';' are skipped.
        /// </summary>
        internal static Dictionary<string, string> UncheckPane(
            string sStyle1001
            )
        {
            Dictionary<string, string> styleResult = new Dictionary<string, string>();

            string[] prop_values = sStyle1001.Split(new char[] { ';' });
            string prop = "";
            for (int iPair = 0; iPair < prop_values.Length; iPair++)
            {
                string[] prop_value = prop_values[iPair].Split(new char[] { ':' });
                prop = prop_value[0].Trim();
                if (prop != "")
                {
                    // Each nonblank segment must contain a ':' since the value is read from the
                    // second part of the split.
                    styleResult[prop] = prop_value[1].Trim();
                }
            }

            return styleResult;
        }

        /// <summary>
        /// Builds a PDF matrix from a transform list such as "translate(10,20) rotate(45)",
        /// applying each recognised operation in the order written. Returns null when the attribute
        /// is absent, and an identity-started matrix otherwise.
        /// </summary>
        internal static PdfMatrix SortResource(
        XmlNode node1001,
        XmlName name1001
        )
        {
            PdfMatrix matrixResult = null;
            string sValue = null;
            if (node1001.Attributes.TryGetValue(name1001, out sValue))
            {
                matrixResult = new PdfMatrix();
                // Splitting on both parentheses with empty entries removed alternates names and
                // arguments: "translate(10,20) rotate(45)" becomes "translate", "10,20", "
                // rotate", "45", which the loop below reads in pairs.
                string[] paramArray = sValue.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

                // Stepping by two keeps each name with its argument; unrecognised names such as
                // skewX are skipped silently.
                for (int i1 = 0; i1 < paramArray.Length - 1; i1 += 2)
                {
                    string paramName = paramArray[i1].Trim();

                    if (paramName == "translate")
                    {
                        // Arguments may be separated by spaces, commas or both; a missing y in
                        // translate defaults to 0.
                        string[] paramValue = paramArray[i1 + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double dblX = RebuildIcon(paramValue[0], 0);
                        double dblY = 0;
                        if (paramValue.Length > 1)
                        {
                            dblY = RebuildIcon(paramValue[1], 0);
                        }
                        matrixResult.Translate(dblX, dblY);
                    }
                    else if (paramName == "rotate")
                    {
                        string[] paramValue = paramArray[i1 + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double dblRotate = 0;
                        double.TryParse(paramValue[0].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dblRotate);
                        // Only the angle is used; any rotation-centre arguments after it are
                        // ignored.
                        matrixResult.Rotate(dblRotate);
                    }
                    else if (paramName == "scale")
                    {
                        string[] paramValue = paramArray[i1 + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double dblX = 1;
                        double.TryParse(paramValue[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dblX);
                        // A single scale value scales both axes equally: "scale(2)" gives (2, 2).
                        double dblY = dblX;
                        if (paramValue.Length > 1)
                        {
                            dblY = 1;
                            double.TryParse(paramValue[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dblY);
                        }
                        matrixResult.Scale(dblX, dblY);
                    }
                    else if (paramName == "matrix")
                    {
                        // matrix(...) must supply six values; a and d are parsed as plain numbers
                        // while b, c, e and f go through RebuildIcon and may carry units.
                        string[] paramValue = paramArray[i1 + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double dblA = 1;
                        double.TryParse(paramValue[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dblA);
                        double dblB = RebuildIcon(paramValue[1], 0);
                        double dblC = RebuildIcon(paramValue[2], 0);
                        double dblD = 1;
                        double.TryParse(paramValue[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dblD);
                        double dblE = RebuildIcon(paramValue[4], 0);
                        double dblF = RebuildIcon(paramValue[5], 0);

                        matrixResult.Multiply(new PdfMatrix(dblA, dblB, dblC, dblD, dblE, dblF));
                    }                    
                }
            }
            return matrixResult;
        }
        
        /// <summary>
        /// Resolves a presentation property for a node by checking, at each level from the node up
        /// to the root, its own attribute, then inline style, then CSS for its class, then CSS for
        /// its element name. The nearest level that defines the property wins, and an unset
        /// property returns an empty string rather than null.
        /// </summary>
        internal static string CleanMethod(
            XmlNode node1001,
            XmlName name1001
            )
        {
            string sValue = "";
            Dictionary<string, string> attrMap = new Dictionary<string, string>();
            XmlName nameClass = new XmlName("class");

            for (XmlNode node = node1001; node != null; node = node.ParentNode)
            {
                // A direct attribute overwrites the map entry, so at any one level it takes
                // precedence over style and CSS values for the same name.
                if (node.Attributes.TryGetValue(name1001, out sValue))
                {
                    attrMap[name1001.Value] = sValue;
                }

                if (node.Style != null)
                {
                    // Style and CSS entries are added only if the key is still free, which keeps
                    // the earlier, higher-priority source.
                    foreach (KeyValuePair<string, string> entryMap in node.Style)
                    {
                        if (!attrMap.ContainsKey(entryMap.Key))
                        {
                            attrMap[entryMap.Key] = entryMap.Value;
                        }
                    }
                }

                if(node.Document.Css != null)
                {
                    string sClasses = null;
                    if (node.Attributes.TryGetValue(nameClass, out sClasses))
                    {
                        Dictionary<string, string> cssStyle;
                        // The whole class attribute is looked up as one selector: class="a b"
                        // matches only a CSS key ".a b", not ".a" or ".b".
                        if (node.Document.Css.ContainsKey("." + sClasses))
                        {
                            cssStyle = node.Document.Css["." + sClasses];
                            foreach (KeyValuePair<string, string> entryMap in cssStyle)
                            {
                                if (!attrMap.ContainsKey(entryMap.Key))
                                {
                                    attrMap[entryMap.Key] = entryMap.Value;
                                }
                            }
                        }
                    }

                    // Element-name CSS rules, e.g. a "rect" entry, have the lowest priority at
                    // each level.
                    if (node.Document.Css.ContainsKey(node.Name.Value))
                    {
                        Dictionary<string, string> cssStyle;
                        cssStyle = node.Document.Css[node.Name.Value];
                        foreach (KeyValuePair<string, string> entryMap in cssStyle)
                        {
                            if (!attrMap.ContainsKey(entryMap.Key))
                            {
                                attrMap[entryMap.Key] = entryMap.Value;
                            }
                        }
                    }
                }

                // Stopping at the first level that defines the property gives inheritance: a fill
                // on a parent group applies unless the child sets its own.
                if (attrMap.TryGetValue(name1001.Value, out sValue))
                {
                    break;
                }
            }

            // TryGetValue leaves null when the search ends without a match, so this normalises
            // that case to an empty string.
            if (sValue == null)
            {
                sValue = "";
            }
            return sValue;
        }
     
        /// <summary>
        /// Converts an SVG elliptical arc from endpoint form to center form, returning [rx, ry, cx,
        /// cy, start angle, sweep extent] with angles in degrees. Example: (0,0) to (2,0) with
        /// rx=ry=1, no rotation, small arc, sweep set gives [1, 1, 1, 0, 180, 180].
        /// </summary>
        internal static double[] ReduceIcon(
            PdfPoint pt1,   // Start x1,y1
            PdfPoint pt2,   // end x2,y2
            double dblRx, // radius x
            double dblRy, // radius y
            double dblRotate,  // x-axis-rotation
            bool bLargeArc, // largeArcFlag
            bool bSweep  // SweepFlag
        )
        {
            double[] array4 = new double[6];

            double x1 = pt1.X;
            double y1 = pt1.Y;
            double x2 = pt2.X;
            double y2 = pt2.Y;

            // Step 1 : Compute (x1', y1')
            double dx2 = (x1 - x2) / 2.0;
            // Half the chord, rotated by minus the x-axis rotation, gives the start point in the
            // ellipse's own frame; in the example it is (-1, 0).
            double dy2 = (y1 - y2) / 2.0;
            double angleRotate = dblRotate * Math.PI / 180;
            double cosPhi = Math.Cos(angleRotate);
            double sinPhi = Math.Sin(angleRotate);
            double x1_ = cosPhi * dx2 + sinPhi * dy2;
            double y1_ = -sinPhi * dx2 + cosPhi * dy2;

            // Ensure radii are large enough
            dblRx = Math.Abs(dblRx);
            dblRy = Math.Abs(dblRy);
            double rx2 = dblRx * dblRx;
            double ry2 = dblRy * dblRy;
            double x1_2 = x1_ * x1_;
            double y1_2 = y1_ * y1_;
            // A value above 1 means the radii cannot reach both endpoints, so both are scaled by
            // its square root until the ellipse just fits; in the example it is exactly 1 and the
            // radii stay.
            double radiiCheck = x1_2 / rx2 + y1_2 / ry2;

            if (radiiCheck > 1)
            {
                dblRx = Math.Sqrt(radiiCheck) * dblRx;
                dblRy = Math.Sqrt(radiiCheck) * dblRy;
                rx2 = dblRx * dblRx;
                ry2 = dblRy * dblRy;
            }

            // Of the two possible centres, the flags pick one: equal large-arc and sweep flags
            // take the negative root.
            int signs = (bLargeArc == bSweep) ? -1 : 1;
            double sq = ((rx2 * ry2) - (rx2 * y1_2) - (ry2 * x1_2)) / ((rx2 * y1_2) + (ry2 * x1_2));
            // Clamping at 0 absorbs small negative results from rounding when the radii were just
            // enlarged to fit.
            sq = sq < 0 ? 0 : sq;
            double coef = signs * Math.Sqrt(sq);
            double cx1_ = coef * ((dblRx * y1_) / dblRy);
            double cy1_ = coef * -((dblRy * x1_) / dblRx);

            // Step 2 : Compute (cx, cy) from (cx1_,cy1_)
            double sx2 = (x1 + x2) / 2.0;
            double sy2 = (y1 + y2) / 2.0;
            // The centre found in the rotated frame is rotated back and shifted to the chord
            // midpoint; in the example coef is 0, so the centre is the midpoint (1, 0).
            double cx = sx2 + (cosPhi * cx1_ - sinPhi * cy1_);
            double cy = sy2 + (sinPhi * cx1_ + cosPhi * cy1_);

            // Step 3 : Compute Startangle & Angle Extent
            double ux = x1_ - cx1_;
            double uy = y1_ - cy1_;
            double vx = -x1_ - cx1_;
            double vy = -y1_ - cy1_;
            double cosAngle;
            double dist;

            // Compute the angle start
            dist = Math.Sqrt(ux * ux + uy * uy);
            cosAngle = ux;

            signs = (uy < 0) ? -1 : 1;
            // The start angle is the direction of vector u, with the sign of uy selecting the
            // lower half-plane; u=(-1,0) gives 180 degrees.
            double angleStart = signs * Math.Acos(cosAngle / dist);

            // Convert from radians to degrees
            angleStart = angleStart * 180 / Math.PI;
            dist = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
            cosAngle = ux * vx + uy * vy;
            signs = (ux * vy - uy * vx < 0) ? -1 : 1;
            // The extent is the angle between u and v, signed by their cross product; u=(-1,0) and
            // v=(1,0) give 180 degrees.
            double angleExtent = signs * Math.Acos(cosAngle / dist);

            // Convert from radians to degrees
            angleExtent = angleExtent * 180 / Math.PI;
            // The extent is forced to match the sweep flag: negative (counter-clockwise in the
            // math sense) when sweep is false, positive when it is true.
            if (!bSweep && angleExtent > 0)
            {
                angleExtent -= 360;
            }
            else if (bSweep && angleExtent < 0)
            {
                angleExtent += 360;
            }
            angleExtent %= 360;
            angleStart %= 360;
            // Radii are returned after any enlargement, so callers draw with the fitted values,
            // not the ones passed in.
            array4[0] = dblRx;
            array4[1] = dblRy;
            array4[2] = cx;
            array4[3] = cy;
            array4[4] = angleStart;
            array4[5] = angleExtent;
            return array4;
        }
    }

    #pragma warning restore CS1591  // Missing XML comment
}  
