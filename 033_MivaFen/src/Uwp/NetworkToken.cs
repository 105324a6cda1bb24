/*
 * Converts SVG attribute, style and CSS values into PDF drawing objects: RGB and gradient pattern
 * colors, pens and brushes, images with optional soft masks, transform matrices, lengths in
 * points, and center-form arc parameters. All members are static helpers that work on an XmlNode
 * tree. Reference lookups turn url(#id) values into elements by searching each ancestor's children
 * and defs blocks for a matching id. CleanServer resolves a property through attributes, inline
 * style and document CSS up the parent chain. ClearStub ties most of this together: url values go
 * through RegisterView, HideRegistry and RemoveProject to gradient shadings, other values through
 * UncheckAssembly to RGB colors, and lengths through BatchBuildDrive. ConnectDatabase and
 * HideRegistry write attributes from the referencing node into the definition they find, so those
 * shared definition nodes keep values from earlier calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core.Xml;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Holds no fields, so its static members share no state apart from the attributes that some
    /// lookups write into the XML nodes themselves.
    /// </summary>
    internal class NetworkToken
    {
        /// <summary>
        /// Resolves the reference in the node's own lastData attribute to an element of any name
        /// inside a defs block. Styles and CSS are not consulted. It returns null when the
        /// attribute is missing or no id matches.
        /// </summary>
        internal static XmlNode ConnectDatabase(XmlNode versionID, XmlName lastData)
        {
            XmlNode result = null;
            XmlName oversized = new XmlName("id");

            string s = null;
            if (versionID.Attributes.TryGetValue(lastData, out s))
            {
                // For url(#a1), which has length 8, Substring(4, 3) drops the four leading
                // characters and the closing parenthesis, leaving #a1. The value has to end in ')'
                // for this cut to land on the right characters.
                if (s.StartsWith("url("))
                {
                    s = s.Substring(4, s.Length - 5);
                }

                // A leading # is removed next, so url(#a1), #a1 and a1 all end up as the id a1.
                if (s.StartsWith("#"))
                {
                    s = s.Substring(1);
                }

                // The walk begins at the parent, so a defs element that is a direct child of
                // versionID itself is never searched.
                for (XmlNode parentNode = versionID.ParentNode; parentNode != null; parentNode = parentNode.ParentNode)
                {
                    for (int i = 0; i < parentNode.ChildNodes.Count; i++)
                    {
                        // Only children named defs are searched here. Unlike UnregisterClient and
                        // EnableClient, this method does not find a matching element placed
                        // directly under an ancestor.
                        if (parentNode.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defines = parentNode.ChildNodes[i];
                            for (int j = 0; j < defines.ChildNodes.Count; j++)
                            {
                                string tempID = null;
                                bool tryagain = defines.ChildNodes[j].Attributes.TryGetValue(oversized, out tempID);
                                // An element without an id leaves tempID null, which never equals
                                // s, since s has already been used for StartsWith and so is not
                                // null.
                                if (tempID == s)
                                {
                                    result = defines.ChildNodes[j];
                                    // This break only leaves the defs loop, and the scan of this
                                    // ancestor's children goes on. A later defs sibling holding a
                                    // matching id therefore replaces the earlier match.
                                    break;
                                }
                            }
                        }
                    }

                    // Stopping here lets the nearest ancestor with a match win over any matches
                    // higher up the tree.
                    if (result != null)
                    {
                        break;
                    }
                }
            }

            // The referencing node's mask and transform attributes are written into the found
            // definition node itself. The shared definition keeps them after this call, so later
            // lookups of the same id see the values of whichever node wrote last.
            XmlName maxCacheSize = new XmlName("mask");
            if (result != null && versionID.Attributes.ContainsKey(maxCacheSize))
            {
                result.Attributes[maxCacheSize] = versionID.Attributes[maxCacheSize];
            }

            XmlName maxAge = new XmlName("transform");
            if (result != null && versionID.Attributes.ContainsKey(maxAge))
            {
                result.Attributes[maxAge] = versionID.Attributes[maxAge];
            }

            return result;
        }

        /// <summary>
        /// Resolves a url(#id) reference to an element whose name equals colorInitialized. Unlike
        /// ConnectDatabase and EnableClient, it reads the reference through CleanServer, so the
        /// value can come from an ancestor attribute, an inline style or a CSS rule. An empty
        /// result returns null without searching.
        /// </summary>
        internal static XmlNode UnregisterClient(XmlNode versionID, XmlName lastData, string colorInitialized)
        {
            XmlNode result = null;
            XmlName oversized = new XmlName("id");

            string s = CleanServer(versionID, lastData);
            if (string.IsNullOrEmpty(s) == false)
            {
                if (s.StartsWith("url("))
                {
                    s = s.Substring(4, s.Length - 5);
                }

                if (s.StartsWith("#"))
                {
                    s = s.Substring(1);
                }

                // For each ancestor from the parent upward, it checks both direct children with
                // the wanted element name and elements of that name inside defs children.
                for (XmlNode node = versionID.ParentNode; node != null; node = node.ParentNode)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        if (node.ChildNodes[i].Name.Value == colorInitialized)
                        {
                            string id = null;
                            node.ChildNodes[i].Attributes.TryGetValue(oversized, out id);

                            if (id == s)
                            {
                                result = node.ChildNodes[i];
                                // A direct-child match ends the scan of this ancestor's children.
                                // A match inside defs only ends the defs loop, so a later direct
                                // child or defs block with the same id can still replace it.
                                break;
                            }
                        }

                        if (node.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defines = node.ChildNodes[i];
                            for (int j = 0; j < defines.ChildNodes.Count; j++)
                            {
                                string tempID = null;
                                bool tryagain = defines.ChildNodes[j].Attributes.TryGetValue(oversized, out tempID);

                                // Both the element name and the id must match. An element with the
                                // right id but another name is skipped.
                                if (defines.ChildNodes[j].Name.Value == colorInitialized && tempID == s)
                                {
                                    result = defines.ChildNodes[j];
                                    break;
                                }
                            }
                        }
                    }

                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Does the same search as UnregisterClient with the element name fixed to clipPath. The
        /// reference is read from the node's own attribute only, so values set through styles, CSS
        /// or ancestors are not seen.
        /// </summary>
        internal static XmlNode EnableClient(XmlNode versionID, XmlName lastData)
        {
            XmlNode result = null;
            XmlName oversized = new XmlName("id");
            string s = null;

            if (versionID.Attributes.TryGetValue(lastData, out s))
            {
                if (s.StartsWith("url("))
                {
                    s = s.Substring(4, s.Length - 5);
                }

                if (s.StartsWith("#"))
                {
                    s = s.Substring(1);
                }

                // Direct clipPath children of each ancestor are checked as well as clipPaths
                // inside defs. The nearest ancestor with a match ends the walk.
                for (XmlNode node = versionID.ParentNode; node != null; node = node.ParentNode)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        if (node.ChildNodes[i].Name.Value == "clipPath")
                        {
                            string id = null;
                            node.ChildNodes[i].Attributes.TryGetValue(oversized, out id);

                            if (id == s)
                            {
                                result = node.ChildNodes[i];
                                break;
                            }
                        }

                        if (node.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defines = node.ChildNodes[i];
                            for (int j = 0; j < defines.ChildNodes.Count; j++)
                            {
                                string tempID = null;
                                bool tryagain = defines.ChildNodes[j].Attributes.TryGetValue(oversized, out tempID);

                                if (defines.ChildNodes[j].Name.Value == "clipPath" && tempID == s)
                                {
                                    result = defines.ChildNodes[j];
                                    break;
                                }
                            }
                        }
                    }

                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads a cascaded numeric value as a fraction and returns 1 when the value is absent or
        /// does not parse. A trailing % divides by 100: 50% gives 0.5, 0.5 stays 0.5, and abc gives
        /// 1.
        /// </summary>
        internal static double ToggleView(XmlNode versionID, XmlName lastData)
        {
            double result = 1;
            string value = CleanServer(versionID, lastData);
            // An empty string, which CleanServer also returns when no level sets the property,
            // keeps the default of 1.
            if (string.IsNullOrEmpty(value) == false)
            {
                double factor = 1;
                if (value.EndsWith("%"))
                {
                    factor = 100;
                    value = value.Substring(0, value.Length - 1);
                }

                // On failure TryParse leaves result at 0, so result has to be set back to 1 here.
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) == false)
                {
                    result = 1;
                }
                else
                {
                    result = result / factor;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds an image from an inline data URI in the node's own lastData attribute, with an
        /// optional soft mask, and returns null for anything else. Each top-level call starts a
        /// fresh visited set, which the mask recursion uses to stop.
        /// </summary>
        internal static PdfImage CloseConnection(XmlNode versionID, XmlName lastData, string colorInitialized)
        {
            return CloseConnection(versionID, lastData, colorInitialized, new HashSet<XmlNode>());
        }

        private static PdfImage CloseConnection(XmlNode versionID, XmlName lastData, string colorInitialized, HashSet<XmlNode> visited)
        {
            PdfImage result = null;

            string uri = null;

            if (versionID.Attributes.TryGetValue(lastData, out uri))
            {
                // Only values starting with data are decoded, so any other reference gives null.
                // The text before the first comma holds the media type and encoding, and the text
                // after it is the payload.
                if (uri.StartsWith("data"))
                {
                    int index = uri.IndexOf(',');
                    if (index != -1)
                    {
                        string metadata = uri.Substring(0, index);
                        string dataToParse = uri.Substring(index + 1);
                        // A payload that is not marked base64 gives null. Invalid base64 text
                        // makes Convert.FromBase64String throw a FormatException.
                        if (metadata.IndexOf("base64") != -1)
                        {
                            // The whole decoded payload is held in a memory stream, and only the
                            // media type text decides which decoder receives it.
                            MemoryStream data = new MemoryStream(Convert.FromBase64String(dataToParse));
                            // The media type is matched by substring: image/png selects the PNG
                            // decoder, and image/jpg or image/jpeg selects the JPEG one. Any other
                            // type leaves result null.
                            if (metadata.IndexOf("image/png") != -1)
                            {
                                result = new PdfPngImage(data);
                            }

                            if (metadata.IndexOf("image/jpg") != -1 || metadata.IndexOf("image/jpeg") != -1)
                            {
                                result = new PdfJpegImage(data);
                            }
                        }
                    }
                }
            }

            // A mask is looked up only once an image exists. It is found through the cascaded mask
            // property and must be an element named mask.
            if (result != null)
            {
                XmlNode mask = UnregisterClient(versionID, new XmlName("mask"), "mask");
                // visited.Add returns false for a mask already seen in this call chain. This stops
                // a mask whose image refers back to the same mask from recursing without end.
                if (mask != null && visited.Add(mask))
                {
                    if (mask.ChildNodes.Count > 0)
                    {
                        // Only the mask's first child is used, and only when it is an image. The
                        // recursive call decodes it with the same attribute name and may pick up a
                        // further mask of its own.
                        if (mask.ChildNodes[0].Name.Value == "image")
                        {
                            PdfImage maskImage = CloseConnection(mask.ChildNodes[0], lastData, colorInitialized, visited);
                            if (maskImage != null)
                            {
                                // The decoded mask becomes a soft mask only when it has 8 bits per
                                // component and one color component. Any other mask is dropped,
                                // and the image is returned without a mask.
                                if (maskImage.BitsPerComponent == 8)
                                {
                                    if (maskImage.ColorSpace.ColorComponentCount == 1)
                                    {
                                        result.Mask = new PdfSoftMask(maskImage);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves a gradient reference and follows its xlink:href chain, returning the gradient
        /// at the end of the chain. The visited set created here lasts for the whole chain.
        /// </summary>
        internal static XmlNode HideRegistry(XmlNode versionID, XmlName lastData)
        {
            return HideRegistry(versionID, lastData, new HashSet<XmlNode>());
        }

        /// <summary>
        /// Searches ancestors from the parent upward for a linearGradient or radialGradient whose
        /// id matches the node's own lastData attribute. The gradient may be a direct child or sit
        /// inside defs.
        /// </summary>
        private static XmlNode HideRegistry(XmlNode versionID, XmlName lastData, HashSet<XmlNode> visited)
        {
            XmlNode result = null;
            XmlName oversized = new XmlName("id");
            string s = null;
            if (versionID.Attributes.TryGetValue(lastData, out s))
            {
                if (s.StartsWith("url("))
                {
                    s = s.Substring(4, s.Length - 5);
                }

                if (s.StartsWith("#"))
                {
                    s = s.Substring(1);
                }

                for (XmlNode node = versionID.ParentNode; node != null; node = node.ParentNode)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        if (node.ChildNodes[i].Name.Value == "linearGradient" || node.ChildNodes[i].Name.Value == "radialGradient")
                        {
                            string id = null;
                            node.ChildNodes[i].Attributes.TryGetValue(oversized, out id);

                            if (id == s)
                            {
                                result = node.ChildNodes[i];
                                break;
                            }
                        }

                        if (node.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defines = node.ChildNodes[i];
                            for (int j = 0; j < defines.ChildNodes.Count; j++)
                            {
                                string tempID = null;
                                defines.ChildNodes[j].Attributes.TryGetValue(oversized, out tempID);

                                // Elements inside defs that are not gradients are skipped, even
                                // when their id matches.
                                if (defines.ChildNodes[j].Name.Value != "linearGradient" && defines.ChildNodes[j].Name.Value != "radialGradient")
                                {
                                    continue;
                                }

                                if (tempID == s)
                                {
                                    result = defines.ChildNodes[j];
                                    break;
                                }
                            }
                        }
                    }

                    if (result != null)
                    {
                        break;
                    }
                }
            }

            // visited.Add is false for a gradient already met on this chain. A cycle of href
            // references therefore ends by returning that gradient as found, without following its
            // href again.
            if (result != null && visited.Add(result))
            {
                XmlName href = new XmlName("xlink:href");
                if (result.Attributes.ContainsKey(href))
                {
                    // The template is found with the same search, starting from the current
                    // gradient's parent. Recursion goes on until it reaches a gradient without
                    // xlink:href.
                    XmlNode template = HideRegistry(result, href, visited);
                    if (template != null)
                    {
                        // The referencing gradient's geometry attributes are written over the
                        // template's, inside the template node itself. With A href B href C, B's
                        // values are copied into C first and A's afterwards, so values nearer the
                        // start of the chain win.
                        RebuildActivity(result, template, new string[] { "gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy" });
                    }

                    // The result is replaced by the template even when the template is null, so an
                    // href that does not resolve makes the whole lookup return null. Color stops
                    // come from the end of the chain, because RemoveProject reads the returned
                    // node's children.
                    result = template;
                }
            }

            return result;
        }

        /// <summary>
        /// Copies each listed attribute present on versionID into lastData, overwriting any value
        /// already there. Attributes missing on versionID leave lastData as it was.
        /// </summary>
        private static void RebuildActivity(XmlNode versionID, XmlNode lastData, string[] colorInitialized)
        {
            for (int i = 0; i < colorInitialized.Length; i++)
            {
                XmlName attName = new XmlName(colorInitialized[i]);
                if (versionID.Attributes.ContainsKey(attName))
                {
                    lastData.Attributes[attName] = versionID.Attributes[attName];
                }
            }
        }

        /// <summary>
        /// Turns a gradient reference into a pattern color sized to the box colorInitialized. If no
        /// gradient is found, or the element is neither kind, the fallback reasonHeader is
        /// returned. ClearStub passes null as the fallback, so a url that does not resolve yields
        /// no pen or brush.
        /// </summary>
        internal static PdfColor RegisterView(XmlNode versionID, XmlName lastData, PdfVisualRectangle colorInitialized, PdfColor reasonHeader)
        {
            PdfColor result = reasonHeader;

            XmlNode gradient = HideRegistry(versionID, lastData);
            if (gradient != null)
            {
                if (gradient.Name.Value == "linearGradient")
                {
                    result = ExtractResource(gradient, colorInitialized);
                }

                if (gradient.Name.Value == "radialGradient")
                {
                    result = Allocate(gradient, colorInitialized);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds an axial shading from a linear gradient, using the box lastData to place the end
        /// points.
        /// </summary>
        private static PdfColor ExtractResource(XmlNode versionID, PdfVisualRectangle lastData)
        {
            // Missing coordinates default to 0, 0 for the start and 1, 1 for the end. In
            // bounding-box units that runs from (Left, Top) to (Left + Width, Top + Height).
            double x1 = UnregisterStub(versionID, new XmlName("x1"), 0);
            double y1 = UnregisterStub(versionID, new XmlName("y1"), 0);

            double x2 = UnregisterStub(versionID, new XmlName("x2"), 1);
            double y2 = UnregisterStub(versionID, new XmlName("y2"), 1);

            string kind = "objectBoundingBox";
            // The out parameter overwrites the initializer even when the attribute is missing, so
            // the default has to be set again.
            if (versionID.Attributes.TryGetValue(new XmlName("gradientUnits"), out kind) == false)
            {
                kind = "objectBoundingBox";
            }

            // In bounding-box units each coordinate is a fraction of the box. With Left = 10,
            // Width = 200 and x1 = 0.25, x1 becomes 10 + 200 * 0.25 = 60. Any other gradientUnits
            // value keeps the coordinates as parsed.
            if (kind == "objectBoundingBox")
            {
                x1 = lastData.Left + lastData.Width * x1;
                y1 = lastData.Top + lastData.Height * y1;

                x2 = lastData.Left + lastData.Width * x2;
                y2 = lastData.Top + lastData.Height * y2;
            }

            PdfFunctions.PdfFunction function = RemoveProject(versionID);

            // Both ends are extended, so areas before the start point and past the end point take
            // the first and last colors. The color space is always RGB.
            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
            {
                ExtendStart = true,
                ExtendEnd = true,
                ColorSpace = PdfRgbColorSpace.Instance,
                Function = function,
                StartPoint = new PdfPoint(x1, y1),
                EndPoint = new PdfPoint(x2, y2)
            })));
        }

        /// <summary>
        /// Builds a radial shading from a radial gradient. The start circle has radius 0 at the
        /// focal point fx, fy, and the end circle has radius r at cx, cy.
        /// </summary>
        private static PdfColor Allocate(XmlNode versionID, PdfVisualRectangle lastData)
        {
            // When attributes are missing, cx and cy default to 0, r to 0.5, and fx and fy to 1.
            // The focal point does not default to the center.
            double cx = UnregisterStub(versionID, new XmlName("cx"), 0);
            double cy = UnregisterStub(versionID, new XmlName("cy"), 0);

            double r = UnregisterStub(versionID, new XmlName("r"), 0.5F);

            double fx = UnregisterStub(versionID, new XmlName("fx"), 1);
            double fy = UnregisterStub(versionID, new XmlName("fy"), 1);

            string kind = "objectBoundingBox";
            if (versionID.Attributes.TryGetValue(new XmlName("gradientUnits"), out kind) == false)
            {
                kind = "objectBoundingBox";
            }

            if (kind == "objectBoundingBox")
            {
                cx = lastData.Left + lastData.Width * cx;
                cy = lastData.Top + lastData.Height * cy;

                // The radius is a pure length, scaled by width only. For example, r = 0.5 with
                // Left = 10 and Width = 200 gives 100.
                r = lastData.Width * r;

                // The focal point is mapped like the center: fx = 0.5 with Left = 10 and Width =
                // 200 gives 110.
                fx = lastData.Left + lastData.Width * fx;
                fy = lastData.Top + lastData.Height * fy;
            }

            PdfFunctions.PdfFunction function = RemoveProject(versionID);

            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
            {
                ExtendStart = true,
                ExtendEnd = true,
                ColorSpace = PdfRgbColorSpace.Instance,
                Function = function,
                StartCircleCenter = new PdfPoint(fx, fy),
                StartCircleRadius = 0,
                EndCircleCenter = new PdfPoint(cx, cy),
                EndCircleRadius = r
            })));
        }

        /// <summary>
        /// Turns the gradient's children into a shading function over the domain 0 to 1. Every
        /// child is treated as a stop, whatever its name.
        /// </summary>
        private static PdfFunctions.PdfFunction RemoveProject(XmlNode versionID)
        {
            PdfFunctions.PdfFunction function = null;

            List<double> offsets = new List<double>();
            List<PdfColor> colors = new List<PdfColor>();
            bool isPercent = false;

            for (int i = 0; i < versionID.ChildNodes.Count; i++)
            {
                XmlNode stopNode = versionID.ChildNodes[i];
                // Offsets and stop colors are read only from each child's own attributes, not from
                // styles. A percentage is divided by 100, so 40% and 0.4 both give 0.4.
                double offset = UnregisterStub(stopNode, new XmlName("offset"), 0, out isPercent);
                if (isPercent)
                {
                    offset = offset / 100;
                }

                offsets.Add(offset);

                // A stop without a stop-color attribute is black.
                PdfColor color = SortImage(stopNode, new XmlName("stop-color"), PdfRgbColor.Black);
                colors.Add(color);
            }

            // The lists are padded so that they cover 0 to 1, and each added end entry repeats the
            // first or last color. Offsets 0.2 and 0.7 become 0, 0.2, 0.7, 1. With no children,
            // offsets[0] throws ArgumentOutOfRangeException.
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

            // Exactly two entries become one linear exponential function from C0 to C1. A single
            // stop at 0, padded to 0 and 1, is one such case.
            if (offsets.Count == 2)
            {
                PdfFunctions.PdfExponentialFunction shadingFunction = new PdfFunctions.PdfExponentialFunction();
                shadingFunction.Exponent = 1;
                shadingFunction.Domain = new double[] { 0, 1 };
                shadingFunction.C0 = colors[0].RebuildAssembly;
                shadingFunction.C1 = colors[1].RebuildAssembly;
                function = shadingFunction;
            }
            else
            {
                // Otherwise one linear sub-function for each neighbouring pair of colors is
                // stitched together, and each is encoded to run from 0 to 1 over its own interval.
                PdfFunctions.PdfStitchingFunction shadingFunction = new PdfFunctions.PdfStitchingFunction();

                shadingFunction.Domain = new double[] { 0, 1 };

                List<double> encode = new List<double>();

                for (int i = 0; i < colors.Count - 1; i++)
                {
                    PdfFunctions.PdfExponentialFunction exponentialFunction = new PdfFunctions.PdfExponentialFunction();
                    exponentialFunction.Exponent = 1;
                    exponentialFunction.Domain = new double[] { 0, 1 };
                    exponentialFunction.C0 = colors[i].RebuildAssembly;
                    exponentialFunction.C1 = colors[i + 1].RebuildAssembly;
                    shadingFunction.Functions.Add(exponentialFunction);

                    encode.Add(0.0F);
                    encode.Add(1.0F);
                }


                shadingFunction.Encode = encode.ToArray();

                // Dropping the outer 0 and 1 leaves the interior offsets as bounds. For 0, 0.2,
                // 0.7, 1 that gives three sub-functions, bounds 0.2 and 0.7, and encode 0, 1, 0,
                // 1, 0, 1. Offsets are not sorted or clamped here, so they reach the bounds in
                // document order.
                offsets.RemoveAt(offsets.Count - 1);
                offsets.RemoveAt(0);

                shadingFunction.Bounds = offsets.ToArray();

                function = shadingFunction;
            }

            return function;
        }

        /// <summary>
        /// Builds the pen and brush for a node from its cascaded stroke and fill properties.
        /// lastData names the stroke property, colorInitialized names the fill property, and
        /// reasonHeader is the box used to size gradients. Either output is null when that part is
        /// not painted.
        /// </summary>
        internal static void ClearStub(XmlNode versionID, XmlName lastData, XmlName colorInitialized, PdfVisualRectangle reasonHeader, out PdfPen currentData, out PdfBrush pathInstance)
        {
            PdfColor edgeOffset = null;

            string strokecolorValue = CleanServer(versionID, lastData);
            // A url value is resolved as a gradient with no fallback. Any other text is parsed as
            // a color whose default is null, so a node with no stroke value at all gets no pen.
            if (strokecolorValue.StartsWith("url"))
            {
                edgeOffset = RegisterView(versionID, lastData, reasonHeader, null);
            }
            else
            {
                edgeOffset = UncheckAssembly(strokecolorValue, null);
            }

            string strokeLineWidthValue = CleanServer(versionID, new XmlName("stroke-width"));
            double lineWidth = 1;
            // BatchBuildDrive converts units to points, so 2mm gives about 5.67. A width that does
            // not parse comes back as 0, which removes the pen below.
            if (strokeLineWidthValue.Length > 0)
            {
                lineWidth = BatchBuildDrive(strokeLineWidthValue, lineWidth);
            }

            string strokeLineCapValue = CleanServer(versionID, new XmlName("stroke-linecap"));

            // The defaults are a Flat cap and a Miter join, and unknown keywords keep them.
            PdfLineCap lineCap = PdfLineCap.Flat;
            if (strokeLineCapValue.Length > 0)
            {
                lineCap = SelectBitmap(strokeLineCapValue, lineCap);
            }

            string strokeLineJoinValue = CleanServer(versionID, new XmlName("stroke-linejoin"));

            PdfLineJoin lineJoin = PdfLineJoin.Miter;
            if (strokeLineJoinValue.Length > 0)
            {
                lineJoin = SelectLine(strokeLineJoinValue, lineJoin);
            }

            string dashOffsetValue = CleanServer(versionID, new XmlName("stroke-dashoffset"));

            double dashOffset = 0;
            if (dashOffsetValue.Length > 0)
            {
                // A failed parse leaves TryParse's 0, which is the same as having no offset.
                double.TryParse(dashOffsetValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dashOffset);
            }

            string strokeDashArrayValue = CleanServer(versionID, new XmlName("stroke-dasharray"));

            double[] dashPatternFactors = null;
            if (strokeDashArrayValue.Length > 0)
            {
                List<double> dashPatternList = new List<double>(8);
                // The list is split on commas and spaces, and pieces that do not parse are
                // dropped, such as the empty piece in "5, 3" or a value with a unit like 5px. So
                // "5, 3" gives 5 and 3.
                string[] components = strokeDashArrayValue.Split(',', ' ');
                double dpv = 0;
                for (int i = 0; i < components.Length; i++)
                {
                    if (double.TryParse(components[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dpv))
                    {
                        dashPatternList.Add(dpv);
                    }
                }

                dashPatternFactors = dashPatternList.ToArray();
            }

            // Unlike stroke, fill defaults to black. An empty cascaded value gets the black
            // default back from UncheckAssembly, and only none gives null.
            PdfColor fillcolor = PdfRgbColor.Black;

            string fillcolorValue = CleanServer(versionID, colorInitialized);
            if (fillcolorValue.StartsWith("url"))
            {
                fillcolor = RegisterView(versionID, colorInitialized, reasonHeader, null);
            }
            else
            {
                fillcolor = UncheckAssembly(fillcolorValue, PdfRgbColor.Black);
            }

            string fillOpacityValue = CleanServer(versionID, new XmlName("fill-opacity"));

            double fillOpacity = 1;
            if (fillOpacityValue.Length > 0)
            {
                if (double.TryParse(fillOpacityValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fillOpacity) == false)
                {
                    fillOpacity = 1;
                }
            }

            // Only an opacity of exactly 0 changes the result here, by removing the brush. Other
            // opacity values are not applied to the color in this method.
            if (fillOpacity == 0)
            {
                fillcolor = null;
            }

            // Pattern colors, which come from gradients, need pattern brushes and pattern pens.
            // All other colors use the plain kinds.
            pathInstance = fillcolor != null ? (fillcolor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillcolor) : new PdfPatternBrush(fillcolor as PdfPatternColor)) : null;
            currentData = null;
            // A zero width removes the pen, even when a stroke color is set.
            if (edgeOffset != null && lineWidth != 0)
            {
                currentData = edgeOffset.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(edgeOffset, lineWidth) : new PdfPatternPen(edgeOffset as PdfPatternColor, lineWidth);
            }

            // Cap, join and dash settings are applied only when a pen exists. When no dash list
            // was given, the dash pattern is set to null.
            if (currentData != null)
            {
                currentData.LineCap = lineCap;
                currentData.LineJoin = lineJoin;

                currentData.DashOffset = dashOffset;
                currentData.DashPattern = dashPatternFactors;
            }
        }

        /// <summary>
        /// Maps an exact, case-sensitive line-cap keyword to a cap. butt and unknown keywords
        /// return the supplied default unchanged, which ClearStub sets to Flat.
        /// </summary>
        internal static PdfLineCap SelectBitmap(string versionID, PdfLineCap lastData)
        {
            switch (versionID)
            {
                case "butt":
                {
                    break;
                }
                case "round":
                {
                    lastData = PdfLineCap.Round;
                    break;
                }
                case "square":
                {
                    lastData = PdfLineCap.Square;
                    break;
                }
            }
            return lastData;
        }

        /// <summary>
        /// Maps a line-join keyword the same way. miter and unknown keywords return the supplied
        /// default.
        /// </summary>
        internal static PdfLineJoin SelectLine(string versionID, PdfLineJoin lastData)
        {
            switch (versionID)
            {
                case "miter":
                {
                    break;
                }
                case "round":
                {
                    lastData = PdfLineJoin.Round;
                    break;
                }
                case "bevel":
                {
                    lastData = PdfLineJoin.Bevel;
                    break;
                }
            }
            return lastData;
        }

        /// <summary>
        /// Drops the percent flag. It passes 0 as the default, and in the three-argument form a
        /// failed parse yields 0 anyway, so unparsable text gives 0 here whatever lastData holds.
        /// </summary>
        internal static double BatchBuildDrive(string versionID, double lastData)
        {
            bool _;
            return BatchBuildDrive(versionID, 0, out _);
        }

        /// <summary>
        /// Parses a length and returns it in points, setting colorInitialized when the text ends in
        /// %. A percent value keeps its number: 50% returns 50 with the flag set, and callers such
        /// as RemoveProject divide by 100 themselves.
        /// </summary>
        internal static double BatchBuildDrive(string versionID, double lastData, out bool colorInitialized)
        {
            colorInitialized = false;

            double result = lastData;
            double factor = 1;

            // Surrounding spaces are trimmed first, so " 12px " is read as 12.
            versionID = versionID.Trim();

            if (versionID.EndsWith("%"))
            {
                factor = 1;
                colorInitialized = true;
                versionID = versionID.Substring(0, versionID.Length - 1);
            }

            // At most one unit suffix is removed, after any %. cm and mm use 72 / 2.54 points per
            // centimetre, in uses 72, and px, pt and em count as 1, so 2.54cm gives 72 and 3em
            // gives 3. An unknown suffix such as ex stays in the text, and the parse then fails.
            if (versionID.EndsWith("cm"))
            {
                factor = 28.346456692913385;
                versionID = versionID.Substring(0, versionID.Length - 2);
            }
            else if (versionID.EndsWith("mm"))
            {
                factor = 2.834645669291339;
                versionID = versionID.Substring(0, versionID.Length - 2);
            }
            else if (versionID.EndsWith("in"))
            {
                factor = 72F;
                versionID = versionID.Substring(0, versionID.Length - 2);
            }
            else if (versionID.EndsWith("px"))
            {
                factor = 1F;
                versionID = versionID.Substring(0, versionID.Length - 2);
            }
            else if (versionID.EndsWith("pt") || versionID.EndsWith("em"))
            {
                factor = 1;
                versionID = versionID.Substring(0, versionID.Length - 2);
            }

            // TryParse replaces result, so on failure the return value is 0 times the factor,
            // which is 0.
            bool _ = double.TryParse(versionID, NumberStyles.Float, CultureInfo.InvariantCulture, out result);

            return result * factor;
        }

        /// <summary>
        /// Reads a length attribute directly from the node, not from styles, and discards the
        /// percent flag.
        /// </summary>
        internal static double UnregisterStub(XmlNode versionID, XmlName lastData, double colorInitialized)
        {
            bool _;
            return UnregisterStub(versionID, lastData, colorInitialized, out _);
        }

        /// <summary>
        /// Returns the default only when the attribute is absent. A value that is present but does
        /// not parse gives 0 from BatchBuildDrive. reasonHeader reports whether the value ended in
        /// %.
        /// </summary>
        internal static double UnregisterStub(XmlNode versionID, XmlName lastData, double colorInitialized, out bool reasonHeader)
        {
            reasonHeader = false;

            double result = colorInitialized;

            string value = null;
            if (versionID.Attributes.TryGetValue(lastData, out value))
            {
                result = BatchBuildDrive(value, colorInitialized, out reasonHeader);
            }

            return result;
        }

        /// <summary>
        /// Parses a list of lengths from the node's own attribute, split on spaces and semicolons.
        /// When the attribute is absent it returns the supplied array itself.
        /// </summary>
        internal static double[] ReduceComponent(XmlNode versionID, XmlName lastData, double[] colorInitialized)
        {
            double[] coordinates = colorInitialized;

            string value = null;
            if (versionID.Attributes.TryGetValue(lastData, out value))
            {
                string[] strCoords = value.Split(' ', ';');
                coordinates = new double[strCoords.Length];
                for (int i = 0; i < strCoords.Length; i++)
                {
                    // Each piece is converted with its unit, so "1cm 2" gives 28.35 and 2. The
                    // empty piece between two adjacent spaces parses as 0 and still takes a slot.
                    coordinates[i] = BatchBuildDrive(strCoords[i], double.NaN);
                }
            }

            return coordinates;
        }

        /// <summary>
        /// Parses a color from the node's own attribute. A missing attribute, or an empty or
        /// unknown value, returns the default, and none returns null.
        /// </summary>
        internal static PdfColor SortImage(XmlNode versionID, XmlName lastData, PdfColor colorInitialized)
        {
            PdfColor result = colorInitialized;

            string value = null;
            if (versionID.Attributes.TryGetValue(lastData, out value))
            {
                result = UncheckAssembly(value, result);
            }

            return result;
        }

        /// <summary>
        /// Parses a color keyword, a hex form or an rgb() form into an RGB color after trimming.
        /// none gives null, and an empty or unrecognized value returns lastData, so the caller's
        /// default decides what a missing value means.
        /// </summary>
        internal static PdfColor UncheckAssembly(string versionID, PdfColor lastData)
        {
            PdfColor result = lastData;
            versionID = versionID.Trim();

            if (versionID == "none")
            {
                result = null;
            }
            else if (versionID == "")
            {
            }
            else if (versionID.StartsWith("#"))
            {
                int r = 0, g = 0, b = 0;

                // Exactly seven characters means two hex digits per channel, and any other length
                // reads one digit per channel. Text shorter than four characters makes Substring
                // throw ArgumentOutOfRangeException.
                int length = versionID.Length == 7 ? 2 : 1;

                bool _r = int.TryParse(versionID.Substring(1, length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);
                bool _g = int.TryParse(versionID.Substring(1 + length, length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);
                bool _b = int.TryParse(versionID.Substring(1 + 2 * length, length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);
                // A single digit is doubled into a full byte: in #abc, a = 10 gives 10 * 16 + 10 =
                // 170, so #abc equals #aabbcc. A digit that fails to parse leaves its channel at
                // 0.
                if (length == 1)
                {
                    r = (r * 16) + r;
                    g = (g * 16) + g;
                    b = (b * 16) + b;
                }

                result = new PdfRgbColor((byte)r, (byte)g, (byte)b);
            }
            else if (versionID.StartsWith("rgb"))
            {
                // Removing rgb and the parentheses leaves the comma list, so rgb(255, 0, 10)
                // becomes 255, 0, 10 with the spaces kept, which int.TryParse accepts. rgba(...)
                // leaves an extra a and four parts, so it returns the default.
                versionID = versionID.Substring(3);
                versionID = versionID.Replace("(", "");
                versionID = versionID.Replace(")", "");

                string[] rgb = versionID.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // Only exactly three parts are used. A percentage or any other unparsable part
                // becomes 0, and each value is cast to byte, so only values from 0 to 255 keep
                // their meaning.
                if (rgb.Length == 3)
                {
                    int r = 0, g = 0, b = 0;
                    int.TryParse(rgb[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out r);
                    bool _g = int.TryParse(rgb[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out g);
                    int.TryParse(rgb[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out b);
                    result = new PdfRgbColor((byte)r, (byte)g, (byte)b);
                }
            }
            else if (versionID == "aliceblue")
            {
                // From here on, named color keywords are matched by exact, case-sensitive
                // comparison, so Red or RED falls through and returns the default.
                result = new PdfRgbColor(0xF0, 0xF8, 0xFF);
            }
            else if (versionID == "antiquewhite")
            {
                result = new PdfRgbColor(0xFA, 0xEB, 0xD7);
            }
            else if (versionID == "aqua")
            {
                result = new PdfRgbColor(0x00, 0xFF, 0xFF);
            }
            else if (versionID == "aquamarine")
            {
                result = new PdfRgbColor(0x7F, 0xFF, 0xD4);
            }
            else if (versionID == "azure")
            {
                result = new PdfRgbColor(0xF0, 0xFF, 0xFF);
            }
            else if (versionID == "beige")
            {
                result = new PdfRgbColor(0xF5, 0xF5, 0xDC);
            }
            else if (versionID == "bisque")
            {
                result = new PdfRgbColor(0xFF, 0xE4, 0xC4);
            }
            else if (versionID == "black")
            {
                result = new PdfRgbColor(0x00, 0x00, 0x00);
            }
            else if (versionID == "blanchedalmond")
            {
                result = new PdfRgbColor(0xFF, 0xEB, 0xCD);
            }
            else if (versionID == "blue")
            {
                result = new PdfRgbColor(0x00, 0x00, 0xFF);
            }
            else if (versionID == "blueviolet")
            {
                result = new PdfRgbColor(0x8A, 0x2B, 0xE2);
            }
            else if (versionID == "brown")
            {
                result = new PdfRgbColor(0xA5, 0x2A, 0x2A);
            }
            else if (versionID == "burlywood")
            {
                result = new PdfRgbColor(0xDE, 0xB8, 0x87);
            }
            else if (versionID == "cadetblue")
            {
                result = new PdfRgbColor(0x5F, 0x9E, 0xA0);
            }
            else if (versionID == "chartreuse")
            {
                result = new PdfRgbColor(0x7F, 0xFF, 0x00);
            }
            else if (versionID == "chocolate")
            {
                result = new PdfRgbColor(0xD2, 0x69, 0x1E);
            }
            else if (versionID == "coral")
            {
                result = new PdfRgbColor(0xFF, 0x7F, 0x50);
            }
            else if (versionID == "cornflowerblue")
            {
                result = new PdfRgbColor(0x64, 0x95, 0xED);
            }
            else if (versionID == "cornsilk")
            {
                result = new PdfRgbColor(0xFF, 0xF8, 0xDC);
            }
            else if (versionID == "crimson")
            {
                result = new PdfRgbColor(0xDC, 0x14, 0x3C);
            }
            else if (versionID == "cyan")
            {
                result = new PdfRgbColor(0x00, 0xFF, 0xFF);
            }
            else if (versionID == "darkblue")
            {
                result = new PdfRgbColor(0x00, 0x00, 0x8B);
            }
            else if (versionID == "darkcyan")
            {
                result = new PdfRgbColor(0x00, 0x8B, 0x8B);
            }
            else if (versionID == "darkgoldenrod")
            {
                result = new PdfRgbColor(0xB8, 0x86, 0x0B);
            }
            else if (versionID == "darkgray")
            {
                result = new PdfRgbColor(0xA9, 0xA9, 0xA9);
            }
            else if (versionID == "darkgreen")
            {
                result = new PdfRgbColor(0x00, 0x64, 0x00);
            }
            else if (versionID == "darkgrey")
            {
                result = new PdfRgbColor(0xA9, 0xA9, 0xA9);
            }
            else if (versionID == "darkkhaki")
            {
                result = new PdfRgbColor(0xBD, 0xB7, 0x6B);
            }
            else if (versionID == "darkmagenta")
            {
                result = new PdfRgbColor(0x8B, 0x00, 0x8B);
            }
            else if (versionID == "darkolivegreen")
            {
                result = new PdfRgbColor(0x55, 0x6B, 0x2F);
            }
            else if (versionID == "darkorange")
            {
                result = new PdfRgbColor(0xFF, 0x8C, 0x00);
            }
            else if (versionID == "darkorchid")
            {
                result = new PdfRgbColor(0x99, 0x32, 0xCC);
            }
            else if (versionID == "darkred")
            {
                result = new PdfRgbColor(0x8B, 0x00, 0x00);
            }
            else if (versionID == "darksalmon")
            {
                result = new PdfRgbColor(0xE9, 0x96, 0x7A);
            }
            else if (versionID == "darkseagreen")
            {
                result = new PdfRgbColor(0x8F, 0xBC, 0x8F);
            }
            else if (versionID == "darkslateblue")
            {
                result = new PdfRgbColor(0x48, 0x3D, 0x8B);
            }
            else if (versionID == "darkslategray")
            {
                result = new PdfRgbColor(0x2F, 0x4F, 0x4F);
            }
            else if (versionID == "darkslategrey")
            {
                result = new PdfRgbColor(0x2F, 0x4F, 0x4F);
            }
            else if (versionID == "darkturquoise")
            {
                result = new PdfRgbColor(0x00, 0xCE, 0xD1);
            }
            else if (versionID == "darkviolet")
            {
                result = new PdfRgbColor(0x94, 0x00, 0xD3);
            }
            else if (versionID == "deeppink")
            {
                result = new PdfRgbColor(0xFF, 0x14, 0x93);
            }
            else if (versionID == "deepskyblue")
            {
                result = new PdfRgbColor(0x00, 0xBF, 0xFF);
            }
            else if (versionID == "dimgray")
            {
                result = new PdfRgbColor(0x69, 0x69, 0x69);
            }
            else if (versionID == "dimgrey")
            {
                result = new PdfRgbColor(0x69, 0x69, 0x69);
            }
            else if (versionID == "dodgerblue")
            {
                result = new PdfRgbColor(0x1E, 0x90, 0xFF);
            }
            else if (versionID == "firebrick")
            {
                result = new PdfRgbColor(0xB2, 0x22, 0x22);
            }
            else if (versionID == "floralwhite")
            {
                result = new PdfRgbColor(0xFF, 0xFA, 0xF0);
            }
            else if (versionID == "forestgreen")
            {
                result = new PdfRgbColor(0x22, 0x8B, 0x22);
            }
            else if (versionID == "fuchsia")
            {
                result = new PdfRgbColor(0xFF, 0x00, 0xFF);
            }
            else if (versionID == "gainsboro")
            {
                result = new PdfRgbColor(0xDC, 0xDC, 0xDC);
            }
            else if (versionID == "ghostwhite")
            {
                result = new PdfRgbColor(0xF8, 0xF8, 0xFF);
            }
            else if (versionID == "gold")
            {
                result = new PdfRgbColor(0xFF, 0xD7, 0x00);
            }
            else if (versionID == "goldenrod")
            {
                result = new PdfRgbColor(0xDA, 0xA5, 0x20);
            }
            else if (versionID == "gray")
            {
                result = new PdfRgbColor(0x80, 0x80, 0x80);
            }
            else if (versionID == "green")
            {
                result = new PdfRgbColor(0x00, 0x80, 0x00);
            }
            else if (versionID == "greenyellow")
            {
                result = new PdfRgbColor(0xAD, 0xFF, 0x2F);
            }
            else if (versionID == "grey")
            {
                result = new PdfRgbColor(0x80, 0x80, 0x80);
            }
            else if (versionID == "honeydew")
            {
                result = new PdfRgbColor(0xF0, 0xFF, 0xF0);
            }
            else if (versionID == "hotpink")
            {
                result = new PdfRgbColor(0xFF, 0x69, 0xB4);
            }
            else if (versionID == "indianred")
            {
                result = new PdfRgbColor(0xCD, 0x5C, 0x5C);
            }
            else if (versionID == "indigo")
            {
                result = new PdfRgbColor(0x4B, 0x00, 0x82);
            }
            else if (versionID == "ivory")
            {
                result = new PdfRgbColor(0xFF, 0xFF, 0xF0);
            }
            else if (versionID == "khaki")
            {
                result = new PdfRgbColor(0xF0, 0xE6, 0x8C);
            }
            else if (versionID == "lavender")
            {
                result = new PdfRgbColor(0xE6, 0xE6, 0xFA);
            }
            else if (versionID == "lavenderblush")
            {
                result = new PdfRgbColor(0xFF, 0xF0, 0xF5);
            }
            else if (versionID == "lawngreen")
            {
                result = new PdfRgbColor(0x7C, 0xFC, 0x00);
            }
            else if (versionID == "lemonchiffon")
            {
                result = new PdfRgbColor(0xFF, 0xFA, 0xCD);
            }
            else if (versionID == "lightblue")
            {
                result = new PdfRgbColor(0xAD, 0xD8, 0xE6);
            }
            else if (versionID == "lightcoral")
            {
                result = new PdfRgbColor(0xF0, 0x80, 0x80);
            }
            else if (versionID == "lightcyan")
            {
                result = new PdfRgbColor(0xE0, 0xFF, 0xFF);
            }
            else if (versionID == "lightgoldenrodyellow")
            {
                result = new PdfRgbColor(0xFA, 0xFA, 0xD2);
            }
            else if (versionID == "lightgray")
            {
                result = new PdfRgbColor(0xD3, 0xD3, 0xD3);
            }
            else if (versionID == "lightgreen")
            {
                result = new PdfRgbColor(0x90, 0xEE, 0x90);
            }
            else if (versionID == "lightgrey")
            {
                result = new PdfRgbColor(0xD3, 0xD3, 0xD3);
            }
            else if (versionID == "lightpink")
            {
                result = new PdfRgbColor(0xFF, 0xB6, 0xC1);
            }
            else if (versionID == "lightsalmon")
            {
                result = new PdfRgbColor(0xFF, 0xA0, 0x7A);
            }
            else if (versionID == "lightseagreen")
            {
                result = new PdfRgbColor(0x20, 0xB2, 0xAA);
            }
            else if (versionID == "lightskyblue")
            {
                result = new PdfRgbColor(0x87, 0xCE, 0xFA);
            }
            else if (versionID == "lightslategray")
            {
                result = new PdfRgbColor(0x77, 0x88, 0x99);
            }
            else if (versionID == "lightslategrey")
            {
                result = new PdfRgbColor(0x77, 0x88, 0x99);
            }
            else if (versionID == "lightsteelblue")
            {
                result = new PdfRgbColor(0xB0, 0xC4, 0xDE);
            }
            else if (versionID == "lightyellow")
            {
                result = new PdfRgbColor(0xFF, 0xFF, 0xE0);
            }
            else if (versionID == "lime")
            {
                result = new PdfRgbColor(0x00, 0xFF, 0x00);
            }
            else if (versionID == "limegreen")
            {
                result = new PdfRgbColor(0x32, 0xCD, 0x32);
            }
            else if (versionID == "linen")
            {
                result = new PdfRgbColor(0xFA, 0xF0, 0xE6);
            }
            else if (versionID == "magenta")
            {
                result = new PdfRgbColor(0xFF, 0x00, 0xFF);
            }
            else if (versionID == "maroon")
            {
                result = new PdfRgbColor(0x80, 0x00, 0x00);
            }
            else if (versionID == "mediumaquamarine")
            {
                result = new PdfRgbColor(0x66, 0xCD, 0xAA);
            }
            else if (versionID == "mediumblue")
            {
                result = new PdfRgbColor(0x00, 0x00, 0xCD);
            }
            else if (versionID == "mediumorchid")
            {
                result = new PdfRgbColor(0xBA, 0x55, 0xD3);
            }
            else if (versionID == "mediumpurple")
            {
                result = new PdfRgbColor(0x93, 0x70, 0xDB);
            }
            else if (versionID == "mediumseagreen")
            {
                result = new PdfRgbColor(0x3C, 0xB3, 0x71);
            }
            else if (versionID == "mediumslateblue")
            {
                result = new PdfRgbColor(0x7B, 0x68, 0xEE);
            }
            else if (versionID == "mediumspringgreen")
            {
                result = new PdfRgbColor(0x00, 0xFA, 0x9A);
            }
            else if (versionID == "mediumturquoise")
            {
                result = new PdfRgbColor(0x48, 0xD1, 0xCC);
            }
            else if (versionID == "mediumvioletred")
            {
                result = new PdfRgbColor(0xC7, 0x15, 0x85);
            }
            else if (versionID == "midnightblue")
            {
                result = new PdfRgbColor(0x19, 0x19, 0x70);
            }
            else if (versionID == "mintcream")
            {
                result = new PdfRgbColor(0xF5, 0xFF, 0xFA);
            }
            else if (versionID == "mistyrose")
            {
                result = new PdfRgbColor(0xFF, 0xE4, 0xE1);
            }
            else if (versionID == "moccasin")
            {
                result = new PdfRgbColor(0xFF, 0xE4, 0xB5);
            }
            else if (versionID == "navajowhite")
            {
                result = new PdfRgbColor(0xFF, 0xDE, 0xAD);
            }
            else if (versionID == "navy")
            {
                result = new PdfRgbColor(0x00, 0x00, 0x80);
            }
            else if (versionID == "oldlace")
            {
                result = new PdfRgbColor(0xFD, 0xF5, 0xE6);
            }
            else if (versionID == "olive")
            {
                result = new PdfRgbColor(0x80, 0x80, 0x00);
            }
            else if (versionID == "olivedrab")
            {
                result = new PdfRgbColor(0x6B, 0x8E, 0x23);
            }
            else if (versionID == "orange")
            {
                result = new PdfRgbColor(0xFF, 0xA5, 0x00);
            }
            else if (versionID == "orangered")
            {
                result = new PdfRgbColor(0xFF, 0x45, 0x00);
            }
            else if (versionID == "orchid")
            {
                result = new PdfRgbColor(0xDA, 0x70, 0xD6);
            }
            else if (versionID == "palegoldenrod")
            {
                result = new PdfRgbColor(0xEE, 0xE8, 0xAA);
            }
            else if (versionID == "palegreen")
            {
                result = new PdfRgbColor(0x98, 0xFB, 0x98);
            }
            else if (versionID == "paleturquoise")
            {
                result = new PdfRgbColor(0xAF, 0xEE, 0xEE);
            }
            else if (versionID == "palevioletred")
            {
                result = new PdfRgbColor(0xDB, 0x70, 0x93);
            }
            else if (versionID == "papayawhip")
            {
                result = new PdfRgbColor(0xFF, 0xEF, 0xD5);
            }
            else if (versionID == "peachpuff")
            {
                result = new PdfRgbColor(0xFF, 0xDA, 0xB9);
            }
            else if (versionID == "peru")
            {
                result = new PdfRgbColor(0xCD, 0x85, 0x3F);
            }
            else if (versionID == "pink")
            {
                result = new PdfRgbColor(0xFF, 0xC0, 0xCB);
            }
            else if (versionID == "plum")
            {
                result = new PdfRgbColor(0xDD, 0xA0, 0xDD);
            }
            else if (versionID == "powderblue")
            {
                result = new PdfRgbColor(0xB0, 0xE0, 0xE6);
            }
            else if (versionID == "purple")
            {
                result = new PdfRgbColor(0x80, 0x00, 0x80);
            }
            else if (versionID == "red")
            {
                result = new PdfRgbColor(0xFF, 0x00, 0x00);
            }
            else if (versionID == "rosybrown")
            {
                result = new PdfRgbColor(0xBC, 0x8F, 0x8F);
            }
            else if (versionID == "royalblue")
            {
                result = new PdfRgbColor(0x41, 0x69, 0xE1);
            }
            else if (versionID == "saddlebrown")
            {
                result = new PdfRgbColor(0x8B, 0x45, 0x13);
            }
            else if (versionID == "salmon")
            {
                result = new PdfRgbColor(0xFA, 0x80, 0x72);
            }
            else if (versionID == "sandybrown")
            {
                result = new PdfRgbColor(0xF4, 0xA4, 0x60);
            }
            else if (versionID == "seagreen")
            {
                result = new PdfRgbColor(0x2E, 0x8B, 0x57);
            }
            else if (versionID == "seashell")
            {
                result = new PdfRgbColor(0xFF, 0xF5, 0xEE);
            }
            else if (versionID == "sienna")
            {
                result = new PdfRgbColor(0xA0, 0x52, 0x2D);
            }
            else if (versionID == "silver")
            {
                result = new PdfRgbColor(0xC0, 0xC0, 0xC0);
            }
            else if (versionID == "skyblue")
            {
                result = new PdfRgbColor(0x87, 0xCE, 0xEB);
            }
            else if (versionID == "slateblue")
            {
                result = new PdfRgbColor(0x6A, 0x5A, 0xCD);
            }
            else if (versionID == "slategray")
            {
                result = new PdfRgbColor(0x70, 0x80, 0x90);
            }
            else if (versionID == "slategrey")
            {
                result = new PdfRgbColor(0x70, 0x80, 0x90);
            }
            else if (versionID == "snow")
            {
                result = new PdfRgbColor(0xFF, 0xFA, 0xFA);
            }
            else if (versionID == "springgreen")
            {
                result = new PdfRgbColor(0x00, 0xFF, 0x7F);
            }
            else if (versionID == "steelblue")
            {
                result = new PdfRgbColor(0x46, 0x82, 0xB4);
            }
            else if (versionID == "tan")
            {
                result = new PdfRgbColor(0xD2, 0xB4, 0x8C);
            }
            else if (versionID == "teal")
            {
                result = new PdfRgbColor(0x00, 0x80, 0x80);
            }
            else if (versionID == "thistle")
            {
                result = new PdfRgbColor(0xD8, 0xBF, 0xD8);
            }
            else if (versionID == "tomato")
            {
                result = new PdfRgbColor(0xFF, 0x63, 0x47);
            }
            else if (versionID == "turquoise")
            {
                result = new PdfRgbColor(0x40, 0xE0, 0xD0);
            }
            else if (versionID == "violet")
            {
                result = new PdfRgbColor(0xEE, 0x82, 0xEE);
            }
            else if (versionID == "wheat")
            {
                result = new PdfRgbColor(0xF5, 0xDE, 0xB3);
            }
            else if (versionID == "white")
            {
                result = new PdfRgbColor(0xFF, 0xFF, 0xFF);
            }
            else if (versionID == "whitesmoke")
            {
                result = new PdfRgbColor(0xF5, 0xF5, 0xF5);
            }
            else if (versionID == "yellow")
            {
                result = new PdfRgbColor(0xFF, 0xFF, 0x00);
            }
            else if (versionID == "yellowgreen")
            {
                result = new PdfRgbColor(0x9A, 0xCD, 0x32);
            }

            // An unmatched keyword leaves result at the default set at the top.
            return result;
        }

        /// <summary>
        /// Splits a declaration list such as "fill: red; stroke:blue;" into trimmed name and value
        /// pairs, here fill = red and stroke = blue.
        /// </summary>
        internal static Dictionary<string, string> RebuildAssembly(string versionID)
        {
            Dictionary<string, string> declarations = new Dictionary<string, string>();

            string[] decs = versionID.Split(';');
            string key = "";
            for (int i = 0; i < decs.Length; i++)
            {
                string[] dec = decs[i].Split(':');
                key = dec[0].Trim();
                // Empty keys, such as the one after a trailing semicolon, are skipped, and a
                // repeated name keeps its last value. Only the text after the first colon, up to
                // any second colon, becomes the value. A non-empty piece with no colon makes
                // dec[1] throw IndexOutOfRangeException.
                if (key != "")
                {
                    declarations[key] = dec[1].Trim();
                }
            }

            return declarations;
        }

        /// <summary>
        /// Parses a transform list from the node's own attribute into a matrix and returns null
        /// when the attribute is absent. Each recognized operation is applied to the same matrix in
        /// the order written.
        /// </summary>
        internal static PdfMatrix ShowPlugin(XmlNode versionID, XmlName lastData)
        {
            PdfMatrix result = null;

            string s = null;
            if (versionID.Attributes.TryGetValue(lastData, out s))
            {
                result = new PdfMatrix();
                // Splitting on both parentheses and dropping empty pieces makes names and argument
                // lists alternate: "translate(10,20) scale(2)" gives translate, 10,20, scale, 2.
                // Names are trimmed, and unrecognized ones such as skewX are skipped together with
                // their arguments.
                string[] str = s.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < str.Length - 1; i += 2)
                {
                    string transform = str[i].Trim();
                    if (transform == "translate")
                    {
                        string[] str2 = str[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                        // Translation values pass through BatchBuildDrive, so units are accepted,
                        // and a missing y defaults to 0.
                        double e = BatchBuildDrive(str2[0], 0);
                        double f = 0;
                        if (str2.Length > 1)
                        {
                            f = BatchBuildDrive(str2[1], 0);
                        }

                        result.Translate(e, f);
                    }
                    else if (transform == "rotate")
                    {
                        // Only the angle is used, and any center coordinates after it are ignored.
                        string[] str2 = str[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double a = 0;
                        bool _ = double.TryParse(str2[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out a);

                        result.Rotate(a);
                    }
                    else if (transform == "scale")
                    {
                        string[] str2 = str[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double a = 1;
                        bool _ = double.TryParse(str2[0], NumberStyles.Float, CultureInfo.InvariantCulture, out a);

                        // A single scale value applies to both axes, so scale(2) gives 2 and 2.
                        double b = a;
                        if (str2.Length > 1)
                        {
                            b = 1;
                            bool __ = double.TryParse(str2[1], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
                        }

                        result.Scale(a, b);
                    }
                    else if (transform == "matrix")
                    {
                        // Six values are required; fewer make the str2 index throw
                        // IndexOutOfRangeException. They are passed to PdfMatrix in the order
                        // written.
                        string[] str2 = str[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                        // m11 and m21 are parsed as plain numbers, while m12, m13, m22 and m23 go
                        // through BatchBuildDrive, which also accepts unit suffixes.
                        double m11 = 1;
                        bool _ = double.TryParse(str2[0], NumberStyles.Float, CultureInfo.InvariantCulture, out m11);

                        double m12 = BatchBuildDrive(str2[1], 0);
                        double m13 = BatchBuildDrive(str2[2], 0);

                        double m21 = 1;
                        _ = double.TryParse(str2[3], NumberStyles.Float, CultureInfo.InvariantCulture, out m21);

                        double m22 = BatchBuildDrive(str2[4], 0);
                        double m23 = BatchBuildDrive(str2[5], 0);

                        result.Multiply(new PdfMatrix(m11, m12, m13, m21, m22, m23));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the effective value of a property by walking from the node up to the root. It
        /// returns an empty string when no level defines the property.
        /// </summary>
        internal static string CleanServer(XmlNode versionID, XmlName lastData)
        {
            string result = "";
            Dictionary<string, string> declarations = new Dictionary<string, string>();

            XmlName classAttName = new XmlName("class");

            // At each level the sources are merged into declarations in priority order, and later
            // sources only fill gaps: the attribute itself, then inline Style entries, then a rule
            // for .class, then a rule for the element name. Entries found at a lower level are
            // never overwritten higher up.
            for (XmlNode currentNode = versionID; currentNode != null; currentNode = currentNode.ParentNode)
            {
                // A miss sets result to null through the out parameter, and the null check after
                // the loop turns that into an empty string.
                if (currentNode.Attributes.TryGetValue(lastData, out result))
                {
                    declarations[lastData.Value] = result;
                }

                if (currentNode.Style != null)
                {
                    foreach (KeyValuePair<string, string> kvp in currentNode.Style)
                    {
                        if (declarations.ContainsKey(kvp.Key) == false)
                        {
                            declarations[kvp.Key] = kvp.Value;
                        }
                    }
                }

                if (currentNode.Document.Css != null)
                {
                    string className = null;
                    if (currentNode.Attributes.TryGetValue(classAttName, out className))
                    {
                        // The whole class attribute is used as one key, so class="a b" looks up
                        // ".a b" rather than the two separate rules.
                        if (currentNode.Document.Css.ContainsKey("." + className))
                        {
                            foreach (KeyValuePair<string, string> kvp in currentNode.Document.Css["." + className])
                            {
                                if (declarations.ContainsKey(kvp.Key) == false)
                                {
                                    declarations[kvp.Key] = kvp.Value;
                                }
                            }
                        }
                    }

                    if (currentNode.Document.Css.ContainsKey(currentNode.Name.Value))
                    {
                        foreach (KeyValuePair<string, string> kvp in currentNode.Document.Css[currentNode.Name.Value])
                        {
                            if (declarations.ContainsKey(kvp.Key) == false)
                            {
                                declarations[kvp.Key] = kvp.Value;
                            }
                        }
                    }
                }

                // The walk stops at the first level that supplies the property, so a nearer node
                // wins. In <g style="fill:red"><rect fill="blue"/></g> the rect's fill is blue.
                // For a rect of class c under <g fill="green">, with a CSS rule .c setting fill to
                // red, the result is red, because the rect's own level is checked first.
                if (declarations.TryGetValue(lastData.Value, out result))
                {
                    break;
                }
            }

            if (result == null)
            {
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Converts an elliptical arc given by its end points into center form, returning rx, ry,
        /// center x, center y, start angle and sweep angle, with angles in degrees. currentData is
        /// the x-axis rotation in degrees. pathInstance and firstOptions are the two arc flags, and
        /// firstOptions sets the sweep direction.
        /// </summary>
        internal static double[] BuildAction(PdfPoint versionID, PdfPoint lastData, double colorInitialized, double reasonHeader, double currentData, bool pathInstance, bool firstOptions)
        {
            double[] result = new double[6];

            double x1 = versionID.X;
            double y1 = versionID.Y;

            double x2 = lastData.X;
            double y2 = lastData.Y;

            // The half difference of the end points, rotated by -psi, places the start point in
            // the ellipse's own axes as (x1p, y1p), with the midpoint at the origin.
            double dx2 = (x1 - x2) / 2.0;
            double dy2 = (y1 - y2) / 2.0;

            double psi = currentData * Math.PI / 180.0F;
            double cosPsi = Math.Cos(psi);
            double sinPsi = Math.Sin(psi);

            double x1p = cosPsi * dx2 + sinPsi * dy2;
            double y1p = -sinPsi * dx2 + cosPsi * dy2;

            // Negative radii are treated as their absolute values. A zero radius divides by zero
            // below, so the outputs are not finite.
            colorInitialized = Math.Abs(colorInitialized);
            reasonHeader = Math.Abs(reasonHeader);

            double rx2 = colorInitialized * colorInitialized;
            double ry2 = reasonHeader * reasonHeader;

            double x1p2 = x1p * x1p;
            double y1p2 = y1p * y1p;

            // A lambda above 1 means the radii are too small to reach both end points, so both are
            // scaled up by sqrt(lambda). For example, radii 1 and 1 from (0,0) to (4,0) give x1p =
            // -2 and lambda = 4, so the radii become 2 and 2.
            double lambda = (x1p2 / rx2) + (y1p2 / ry2);

            if (lambda > 1)
            {
                colorInitialized = Math.Sqrt(lambda) * colorInitialized;
                reasonHeader = Math.Sqrt(lambda) * reasonHeader;

                rx2 = colorInitialized * colorInitialized;
                ry2 = reasonHeader * reasonHeader;
            }

            // Of the two ellipses through the points, sign chooses which side the center lies on:
            // -1 when the two flags are equal, 1 otherwise.
            double sign = (pathInstance == firstOptions) ? -1 : 1;

            double num = (rx2 * ry2) - (rx2 * y1p2) - (ry2 * x1p2);

            // Coincident end points make x1p and y1p zero, so den is 0 and the outputs below are
            // not finite.
            double den = (rx2 * y1p2) + (ry2 * x1p2);

            double ratio = num / den;

            // Rounding can leave num slightly below zero once the radii have been scaled to just
            // fit, and clamping to 0 keeps Math.Sqrt from returning NaN. In the example num = 16 -
            // 0 - 4 * 4 = 0, so the center is the midpoint (2, 0).
            ratio = ratio < 0 ? 0 : ratio;

            double coef = sign * Math.Sqrt(ratio);

            double cxp = coef * ((colorInitialized * y1p) / reasonHeader);
            double cyp = coef * (-(reasonHeader * x1p) / colorInitialized);

            // The center found in the rotated frame is rotated back by psi and moved to the
            // midpoint of the end points.
            double cx = ((x1 + x2) / 2.0) + (cosPsi * cxp - sinPsi * cyp);
            double cy = ((y1 + y2) / 2.0) + (sinPsi * cxp + cosPsi * cyp);

            double X1p = (x1p - cxp) / colorInitialized;
            double Y1p = (y1p - cyp) / reasonHeader;
            double X2p = (-x1p - cxp) / colorInitialized;
            double Y2p = (-y1p - cyp) / reasonHeader;

            double norm, pMod, dotprod;

            // The start angle is the direction of the start point seen from the center, measured
            // on the unit circle and given the sign of Y1p. In the example X1p = -1 and Y1p = 0,
            // so the start angle is 180 degrees.
            pMod = Math.Sqrt((X1p * X1p) + (Y1p * Y1p));
            dotprod = X1p;
            double bueta = (Y1p < 0 ? -1.0 : 1) * Math.Acos(dotprod / pMod);
            bueta = bueta * 180.0F / Math.PI;

            // The sweep is the angle between the start and end vectors, with the sign of their
            // cross product. In the example X2p = 1, the two vectors point in opposite directions,
            // and the sweep is 180.
            pMod = Math.Sqrt(((X1p * X1p) + (Y1p * Y1p)) * ((X2p * X2p) + (Y2p * Y2p)));
            dotprod = (X1p * X2p) + (Y1p * Y2p);
            double deltaBueta = ((X1p * Y2p) - (Y1p * X2p) < 0 ? -1.0 : 1) * Math.Acos(dotprod / pMod);
            deltaBueta = deltaBueta * 180.0F / Math.PI;

            // The direction flag forces the sign of the sweep. When it is false, a positive sweep
            // becomes negative by subtracting 360; when it is true, a negative sweep becomes
            // positive. The example gives -180 with firstOptions false and 180 with it true.
            if (firstOptions == false && deltaBueta > 0)
            {
                deltaBueta -= 360;
            }
            else if (firstOptions == true && deltaBueta < 0)
            {
                deltaBueta += 360;
            }

            // In C# the result of % keeps the sign of the dividend, so -450 % 360 is -90 and a
            // negative sweep stays negative.
            deltaBueta = deltaBueta % 360;
            bueta = bueta % 360;

            result[0] = colorInitialized;
            result[1] = reasonHeader;
            result[2] = cx;
            result[3] = cy;
            result[4] = bueta;
            result[5] = deltaBueta;

            return result;
        }
    }
}
