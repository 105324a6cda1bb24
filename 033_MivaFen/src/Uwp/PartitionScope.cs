/*
 * Turns SVG markup, held as an XmlNode tree, into PDF drawing objects: colours, pens, brushes,
 * gradient patterns, embedded images, transform matrices and the centre form of elliptical arcs.
 * Every member is static and the class keeps no state between calls. Property values come either
 * straight from a node's attributes or through ShowStub, which walks from the node up through its
 * ancestors and checks attributes, inline style and document CSS on each. References written as
 * url(#id) or #id are resolved by searching the ancestors' children and their defs elements for a
 * matching id. JoinTextFile builds a pen and brush by combining ShowStub, ReplaceAspect (which
 * goes through JoinComponent, LoadRegistry or EditContext, then DisableToolbox),
 * BatchBuildComponent and ExitTextFile. SplitResource and JoinComponent write attributes onto the
 * definition nodes they resolve, so later lookups of the same node in the same tree see those
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core.Xml;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    /// <summary>
    /// A static helper class; callers use its internal static methods directly and never need an
    /// instance.
    /// </summary>
    internal class PartitionScope
    {
        /// <summary>
        /// The constructor does nothing because no method reads or writes instance state.
        /// </summary>
        public PartitionScope()
        {
        }

        /// <summary>
        /// SplitResource
        /// </summary>
        internal static XmlNode SplitResource(XmlNode nameMap, XmlName currentHandler)
        {
            // Resolves a reference held in the node's own attribute (style and ancestors are not
            // consulted) to an element of any name inside a defs child of an ancestor. It then
            // copies the referencing node's mask and transform onto that element. The result is
            // null when the attribute is missing or no id matches.
            XmlNode node = null;

            string val = null;
            // TryGetValue reads only this node's attribute, so a reference set through style, CSS
            // or an ancestor is not seen here.
            if (nameMap.Attributes.TryGetValue(currentHandler, out val))
            {
                // if the value is defined as a reference
                // read the actual ID.
                if (val.StartsWith("url("))
                {
                    // Removes the leading "url(" and one trailing character, so the value has to
                    // end with ")": "url(#grad)" has length 10, and Substring(4, 5) gives "#grad".
                    val = val.Substring(4, val.Length - 5);
                }
                if (val.StartsWith("#"))
                {
                    // After this step "url(#x)", "#x" and a bare "x" all compare equal to an
                    // element whose id is "x".
                    val = val.Substring(1);
                }

                // find the ID
                for (XmlNode lpNode = nameMap.ParentNode; lpNode != null; lpNode = lpNode.ParentNode)
                {
                    // The search begins at the nearest ancestor and goes outward. Within each
                    // ancestor, only children named defs are opened; a matching element that sits
                    // directly under the ancestor is not considered.
                    for (int iLPIndex = 0; iLPIndex < lpNode.ChildNodes.Count; iLPIndex++)
                    {
                        if (lpNode.ChildNodes[iLPIndex].Name.Value == "defs")
                        {
                            XmlNode defNode = lpNode.ChildNodes[iLPIndex];
                            for (int iDefIndex = 0; iDefIndex < defNode.ChildNodes.Count; iDefIndex++)
                            {
                                string id = null;
                                // An element without an id leaves id null, and null never equals
                                // val because val came from a present attribute.
                                defNode.ChildNodes[iDefIndex].Attributes.TryGetValue(new XmlName("id"), out id);
                                if (id == val)
                                {
                                    node = defNode.ChildNodes[iDefIndex];
                                    // This break leaves only the defs loop. Later defs children of
                                    // the same ancestor are still scanned, and a duplicate id in
                                    // one of them replaces node.
                                    break;
                                }
                            }
                        }
                    }
                    // The ancestor walk stops at the first level that produced a match, so a
                    // definition closer to the referencing node hides one with the same id further
                    // out.
                    if (node != null)
                    {
                        break;
                    }
                }
            }

            // copy the mask and transform
            XmlName maskName = new XmlName("mask");
            if (node != null && nameMap.Attributes.ContainsKey(maskName))
            {
                // This writes into the shared definition node instead of a copy. Anything that
                // reaches the same definition later sees the mask value from the most recent
                // caller.
                node.Attributes[maskName] = nameMap.Attributes[maskName];
            }
            XmlName transformName = new XmlName("transform");
            if (node != null && nameMap.Attributes.ContainsKey(transformName))
            {
                // The transform is copied the same way, replacing any transform the definition
                // itself carried.
                node.Attributes[transformName] = nameMap.Attributes[transformName];
            }

            // Null when the attribute is absent, the id matched nothing, or the search reached the
            // root; in those cases no attributes are copied.
            return node;
        }

        /// <summary>
        /// DisconnectActivity
        /// </summary>
        internal static XmlNode DisconnectActivity(XmlNode nameMap, XmlName currentHandler, string containerInstance)
        {
            // Resolves a reference found through ShowStub, so inherited, inline-style and CSS
            // values count. The target must be an element named containerInstance, sitting either
            // directly under an ancestor or inside one of its defs children. CheckNode uses it
            // with "mask".
            XmlNode node = null;

            // ShowStub returns "" rather than null when nothing defines the property, so the
            // IsNullOrEmpty test covers both the missing and the empty case.
            string val = ShowStub(nameMap, currentHandler);
            if (!string.IsNullOrEmpty(val))
            {
                // if the value is defined as a reference
                // read the actual ID.
                if (val.StartsWith("url("))
                {
                    val = val.Substring(4, val.Length - 5);
                }
                if (val.StartsWith("#"))
                {
                    val = val.Substring(1);
                }

                // find the ID
                for (XmlNode lpNode = nameMap.ParentNode; lpNode != null; lpNode = lpNode.ParentNode)
                {
                    for (int iLPIndex = 0; iLPIndex < lpNode.ChildNodes.Count; iLPIndex++)
                    {
                        // Direct children of the ancestor are tested first, by element name and
                        // then by id.
                        if (lpNode.ChildNodes[iLPIndex].Name.Value == containerInstance)
                        {
                            string id = null;
                            lpNode.ChildNodes[iLPIndex].Attributes.TryGetValue(new XmlName("id"), out id);
                            if (id == val)
                            {
                                node = lpNode.ChildNodes[iLPIndex];
                                // This break ends the scan of this ancestor's children entirely. A
                                // match found earlier inside a defs child of the same ancestor is
                                // replaced by this direct child.
                                break;
                            }
                        }

                        if (lpNode.ChildNodes[iLPIndex].Name.Value == "defs")
                        {
                            XmlNode defNode = lpNode.ChildNodes[iLPIndex];
                            for (int iDefIndex = 0; iDefIndex < defNode.ChildNodes.Count; iDefIndex++)
                            {
                                string id = null;
                                defNode.ChildNodes[iDefIndex].Attributes.TryGetValue(new XmlName("id"), out id);
                                // The id is read before the element name is compared. An element
                                // with the right id but a different name is skipped, and the scan
                                // continues.
                                if (defNode.ChildNodes[iDefIndex].Name.Value == containerInstance)
                                {
                                    if (id == val)
                                    {
                                        node = defNode.ChildNodes[iDefIndex];
                                        // Leaves only the defs loop, so a later sibling of the
                                        // same ancestor that matches can still replace node.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (node != null)
                    {
                        break;
                    }
                }
            }

            // Unlike SplitResource, nothing is copied onto the found element; it is returned as it
            // stands in the tree.
            return node;
        }

        /// <summary>
        /// ShowDirectory
        /// </summary>
        internal static XmlNode ShowDirectory(XmlNode nameMap, XmlName currentHandler)
        {
            // Resolves a clip reference read from the node's own attribute to a clipPath element.
            // It searches, from the nearest ancestor outward, the ancestor's direct children and
            // the children of its defs elements.
            XmlNode node = null;

            string val = null;
            if (nameMap.Attributes.TryGetValue(currentHandler, out val))
            {
                // if the value is defined as a reference
                // read the actual ID.
                if (val.StartsWith("url("))
                {
                    val = val.Substring(4, val.Length - 5);
                }
                if (val.StartsWith("#"))
                {
                    val = val.Substring(1);
                }

                // find the ID
                for (XmlNode lpNode = nameMap.ParentNode; lpNode != null; lpNode = lpNode.ParentNode)
                {
                    for (int iLPIndex = 0; iLPIndex < lpNode.ChildNodes.Count; iLPIndex++)
                    {
                        // A clipPath placed directly under an ancestor matches here and ends the
                        // scan of that ancestor.
                        if (lpNode.ChildNodes[iLPIndex].Name.Value == "clipPath")
                        {
                            string id = null;
                            lpNode.ChildNodes[iLPIndex].Attributes.TryGetValue(new XmlName("id"), out id);
                            if (id == val)
                            {
                                node = lpNode.ChildNodes[iLPIndex];
                                break;
                            }
                        }

                        if (lpNode.ChildNodes[iLPIndex].Name.Value == "defs")
                        {
                            XmlNode defNode = lpNode.ChildNodes[iLPIndex];
                            for (int iDefIndex = 0; iDefIndex < defNode.ChildNodes.Count; iDefIndex++)
                            {
                                string id = null;
                                defNode.ChildNodes[iDefIndex].Attributes.TryGetValue(new XmlName("id"), out id);
                                // Inside defs, only clipPath elements qualify. A same-id element
                                // of another kind is skipped, and a later direct-child match in
                                // the same ancestor can still replace this one.
                                if (defNode.ChildNodes[iDefIndex].Name.Value == "clipPath")
                                {
                                    if (id == val)
                                    {
                                        node = defNode.ChildNodes[iDefIndex];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (node != null)
                    {
                        break;
                    }
                }
            }

            // Null when the attribute is missing or no clipPath carries the id.
            return node;
        }

        /// <summary>
        /// CleanSymbol
        /// </summary>
        internal static double CleanSymbol(XmlNode nameMap, XmlName currentHandler)
        {
            // Reads a fractional number such as an opacity through ShowStub, defaulting to 1.0.
            // "50%" becomes 50 / 100 = 0.5, "0.3" stays 0.3, and "150%" becomes 1.5 because the
            // result is not clamped.
            double val = 1.0;
            string strValue = ShowStub(nameMap, currentHandler);
            if (!string.IsNullOrEmpty(strValue))
            {
                double mod = 1.0;
                // A trailing percent sign is removed and the divisor set to 100, so the number is
                // parsed without the sign.
                if (strValue.EndsWith("%"))
                {
                    mod = 100.0;
                    strValue = strValue.Substring(0, strValue.Length - 1);
                }

                // The invariant culture makes "0.5" parse the same way on every machine locale.
                // Text that does not parse gives 1.0, not 0.
                if (!double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                {
                    val = 1.0;
                }
                else
                {
                    val = val / mod;
                }
            }
            return val;
        }

        /// <summary>
        /// CheckNode
        /// </summary>
        internal static PdfImage CheckNode(XmlNode nameMap, XmlName currentHandler, string containerInstance)
        {
            // Builds a PDF image only from an embedded data URI in the given attribute. A plain
            // file or web link, a missing attribute, or an unsupported type gives null, and then
            // no mask is looked up.
            PdfImage image = null;

            string link = null;
            if (nameMap.Attributes.TryGetValue(currentHandler, out link))
            {
                // check if it's an embeded image
                if (link.StartsWith("data"))
                {
                    // The header is split from the payload at the first comma. For
                    // "data:image/png;base64,AAAA", control is "data:image/png;base64" and content
                    // is "AAAA".
                    int index = link.IndexOf(',');
                    if (index != -1)
                    {
                        string control = link.Substring(0, index);
                        string content = link.Substring(index + 1);

                        // Only base64 payloads are decoded; any other encoding leaves image null.
                        if (control.IndexOf("base64") != -1)
                        {
                            // Convert.FromBase64String throws FormatException on malformed base64,
                            // and this method does not catch it. The stream is handed to the image
                            // constructor and not disposed here.
                            MemoryStream stream = new MemoryStream(Convert.FromBase64String(content));
                            // The type tests are case-sensitive substring searches on the header,
                            // so "image/PNG" or "image/gif" leave image null.
                            if (control.IndexOf("image/png") != -1)
                            {
                                image = new PdfPngImage(stream);
                            }
                            if (control.IndexOf("image/jpg") != -1 || control.IndexOf("image/jpeg") != -1)
                            {
                                // Tested after PNG, so a header naming both types would end up as
                                // a JPEG image.
                                image = new PdfJpegImage(stream);
                            }
                        }
                    }
                }
            }

            if (image != null)
            {
                // apply the mask
                XmlNode maskNode = DisconnectActivity(nameMap, new XmlName("mask"), "mask");
                if (maskNode != null)
                {
                    // apply the first mask node
                    if (maskNode.ChildNodes.Count > 0)
                    {
                        // Only the mask element's first child is used, and only when that child is
                        // an image element.
                        if (maskNode.ChildNodes[0].Name.Value == "image")
                        {
                            // The recursive call reads the same attribute from the mask's image,
                            // so the mask must be an embedded PNG or JPEG as well. That call also
                            // goes through this mask lookup for the mask image itself.
                            PdfImage maskImage = CheckNode(maskNode.ChildNodes[0], currentHandler, containerInstance);
                            if (maskImage != null)
                            {
                                // Only an 8-bit, single-component (grey) image becomes a soft
                                // mask. Any other mask image is dropped, and the picture is
                                // returned unmasked.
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
        /// JoinComponent
        /// </summary>
        internal static XmlNode JoinComponent(XmlNode nameMap, XmlName currentHandler)
        {
            // Resolves a paint reference through ShowStub to a linearGradient or radialGradient
            // element, then follows its xlink:href chain. The result is the last gradient in the
            // chain, whose children supply the stops.
            XmlNode node = null;

            string val = ShowStub(nameMap, currentHandler);
            if (!string.IsNullOrEmpty(val))
            {
                // if the value is defined as a reference
                // read the actual ID.
                if (val.StartsWith("url("))
                {
                    val = val.Substring(4, val.Length - 5);
                }
                if (val.StartsWith("#"))
                {
                    val = val.Substring(1);
                }

                // find the ID
                for (XmlNode lpNode = nameMap.ParentNode; lpNode != null; lpNode = lpNode.ParentNode)
                {
                    for (int iLPIndex = 0; iLPIndex < lpNode.ChildNodes.Count; iLPIndex++)
                    {
                        // Gradients placed directly under an ancestor are matched here; a match
                        // ends the scan of that ancestor.
                        if (lpNode.ChildNodes[iLPIndex].Name.Value == "linearGradient" || lpNode.ChildNodes[iLPIndex].Name.Value == "radialGradient")
                        {
                            string id = null;
                            lpNode.ChildNodes[iLPIndex].Attributes.TryGetValue(new XmlName("id"), out id);
                            if (id == val)
                            {
                                node = lpNode.ChildNodes[iLPIndex];
                                break;
                            }
                        }

                        if (lpNode.ChildNodes[iLPIndex].Name.Value == "defs")
                        {
                            XmlNode defNode = lpNode.ChildNodes[iLPIndex];
                            for (int iDefIndex = 0; iDefIndex < defNode.ChildNodes.Count; iDefIndex++)
                            {
                                string id = null;
                                defNode.ChildNodes[iDefIndex].Attributes.TryGetValue(new XmlName("id"), out id);
                                // Inside defs, only the two gradient element names qualify,
                                // whatever other elements share the id.
                                if (defNode.ChildNodes[iDefIndex].Name.Value == "linearGradient" || defNode.ChildNodes[iDefIndex].Name.Value == "radialGradient")
                                {
                                    if (id == val)
                                    {
                                        node = defNode.ChildNodes[iDefIndex];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (node != null)
                    {
                        break;
                    }
                }
            }

            if (node != null)
            {
                // A gradient can take its stops from another gradient through xlink:href; only
                // then does the chain need following.
                XmlName hregName = new XmlName("xlink:href");
                if (node.Attributes.ContainsKey(hregName))
                {
                    // The recursion resolves the referenced gradient and any further href it
                    // carries. ShowStub finds the attribute on node itself, because ContainsKey
                    // has just confirmed it is there.
                    XmlNode refNode = JoinComponent(node, hregName);
                    if (refNode != null)
                    {
                        // The referencing gradient's geometry and units overwrite those of the
                        // referenced one, so local values win. If A has x1="0.2" and href="#B",
                        // and B holds the stops, the result is B carrying x1 = 0.2. This changes B
                        // in the shared tree.
                        RebuildResource(node, refNode, new string[] { "gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy" });
                    }
                    // node is replaced even when refNode is null, so an href that does not resolve
                    // makes the whole lookup return null.
                    node = refNode;
                }
            }

            return node;
        }

        /// <summary>
        /// RebuildResource
        /// </summary>
        private static void RebuildResource(XmlNode nameMap, XmlNode currentHandler, string[] containerInstance)
        {
            // Copies each listed attribute that exists on nameMap onto currentHandler, overwriting
            // any value already there. Listed names missing from nameMap leave the target's value
            // unchanged.
            for (int attrIndex = 0; attrIndex < containerInstance.Length; attrIndex++)
            {
                XmlName attrName = new XmlName(containerInstance[attrIndex]);
                if (nameMap.Attributes.ContainsKey(attrName))
                {
                    currentHandler.Attributes[attrName] = nameMap.Attributes[attrName];
                }
            }
        }

        /// <summary>
        /// ReplaceAspect
        /// </summary>
        internal static PdfColor ReplaceAspect(XmlNode nameMap, XmlName currentHandler, PdfVisualRectangle containerInstance, PdfColor pathMap)
        {
            // Turns a url() paint reference into a shading-pattern colour, or returns pathMap when
            // the reference does not resolve or the gradient has no child nodes.
            PdfColor brushColor = pathMap;

            XmlNode node = JoinComponent(nameMap, currentHandler);
            // The child check is needed because DisableToolbox reads bounds[0], which exists only
            // if at least one stop was collected.
            if (node != null && node.ChildNodes.Count > 0)
            {
                // JoinComponent matches only the two gradient element names, so every non-null
                // node reaching this point is one of these two.
                if (node.Name.Value == "linearGradient")
                {
                    brushColor = LoadRegistry(node, containerInstance);
                }
                if (node.Name.Value == "radialGradient")
                {
                    brushColor = EditContext(node, containerInstance);
                }
            }

            return brushColor;
        }

        /// <summary>
        /// ReadGradientValue
        /// </summary>
        private static double ReadGradientValue(XmlNode nameMap, XmlName currentHandler, double containerInstance)
        {
            // Reads a gradient coordinate: "50%" becomes 50 / 100 = 0.5, and "0.5" stays 0.5. A
            // missing attribute returns the default unchanged.
            bool percentValue;
            double value = PrintDrive(nameMap, currentHandler, containerInstance, out percentValue);
            return percentValue ? value / 100.0 : value;
        }

        /// <summary>
        /// LoadRegistry
        /// </summary>
        private static PdfColor LoadRegistry(XmlNode nameMap, PdfVisualRectangle currentHandler)
        {
            // The defaults x1 = 0, y1 = 0, x2 = 1, y2 = 0 give a horizontal axis running left to
            // right across the box.
            double x1 = ReadGradientValue(nameMap, new XmlName("x1"), 0.0);
            double y1 = ReadGradientValue(nameMap, new XmlName("y1"), 0.0);
            double x2 = ReadGradientValue(nameMap, new XmlName("x2"), 1.0);
            double y2 = ReadGradientValue(nameMap, new XmlName("y2"), 0.0);

            string units = "objectBoundingBox";
            // A failed TryGetValue sets units to null, so the default has to be assigned again
            // afterwards.
            if (!nameMap.Attributes.TryGetValue(new XmlName("gradientUnits"), out units))
            {
                units = "objectBoundingBox";
            }
            // map the rectangle
            if (units == "objectBoundingBox")
            {
                // In bounding-box units the fractions are mapped onto the rectangle. With Left 10,
                // Top 20, Width 200 and Height 100, x1 = 0 gives 10, x2 = 1 gives 210, and both y
                // values give 20. Any other units value leaves the numbers as read.
                x1 = currentHandler.Left + currentHandler.Width * x1;
                y1 = currentHandler.Top + currentHandler.Height * y1;
                x2 = currentHandler.Left + currentHandler.Width * x2;
                y2 = currentHandler.Top + currentHandler.Height * y2;
            }

            // The stop colours become the shading function over the parameter range 0 to 1.
            PdfFunction function = DisableToolbox(nameMap);

            // With both extends on, the end colours continue past the axis ends. The RGB colour
            // space matches the stop colours DisableToolbox builds from BatchBuildComponent.
            PdfColor axialPattern = new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
            {
                ExtendStart = true,
                ExtendEnd = true,
                ColorSpace = new PdfRgbColorSpace(),
                Function = function,
                StartPoint = new PdfPoint(x1, y1),
                EndPoint = new PdfPoint(x2, y2)
            })));

            return axialPattern;
        }

        /// <summary>
        /// EditContext
        /// </summary>
        private static PdfColor EditContext(XmlNode nameMap, PdfVisualRectangle currentHandler)
        {
            // The centre and radius default to 0.5, which is the middle of the box with a radius
            // of half its size in bounding-box units.
            double cx = PrintDrive(nameMap, new XmlName("cx"), 0.5);
            double cy = PrintDrive(nameMap, new XmlName("cy"), 0.5);
            double r = PrintDrive(nameMap, new XmlName("r"), 0.5);

            // These are read after cx and cy, so a missing focal point defaults to the centre that
            // was just read.
            double fx = PrintDrive(nameMap, new XmlName("fx"), cx);
            double fy = PrintDrive(nameMap, new XmlName("fy"), cy);

            string units = "objectBoundingBox";
            if (!nameMap.Attributes.TryGetValue(new XmlName("gradientUnits"), out units))
            {
                units = "objectBoundingBox";
            }
            if (units == "objectBoundingBox")
            {
                // With Left 0, Top 0, Width 100 and Height 50, the defaults give cx = 50, cy = 25
                // and r = 50, because the radius is multiplied by the width alone.
                cx = currentHandler.Left + currentHandler.Width * cx;
                cy = currentHandler.Top + currentHandler.Height * cy;
                r = currentHandler.Width * r;

                fx = currentHandler.Left + currentHandler.Width * fx;
                fy = currentHandler.Top + currentHandler.Height * fy;
            }

            PdfFunction function = DisableToolbox(nameMap);

            // The shading runs from a zero-radius circle at the focal point out to a circle of
            // radius r at the centre, and both extends are on.
            PdfColor radialPattern = new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
            {
                ExtendStart = true,
                ExtendEnd = true,
                ColorSpace = new PdfRgbColorSpace(),
                Function = function,
                StartCircleCenter = new PdfPoint(fx, fy),
                StartCircleRadius = 0.0,
                EndCircleCenter = new PdfPoint(cx, cy),
                EndCircleRadius = r
            })));

            return radialPattern;
        }

        /// <summary>
        /// DisableToolbox
        /// </summary>
        private static PdfFunction DisableToolbox(XmlNode nameMap)
        {
            // Builds the PDF function that maps a parameter from 0 to 1 onto the gradient's stop
            // colours. Every child node is treated as a stop.
            PdfFunction function = null;

            List<double> bounds = new List<double>();
            List<PdfColor> colors = new List<PdfColor>();

            bool offsetPercent = false;
            // Children are not filtered by element name, so any child of the gradient adds an
            // offset and a colour.
            for (int iStop = 0; iStop < nameMap.ChildNodes.Count; iStop++)
            {
                XmlNode stopNode = nameMap.ChildNodes[iStop];

                // offsetPercent is set again by every call, so one stop's percent sign does not
                // carry over to the next stop.
                double offset = PrintDrive(stopNode, new XmlName("offset"), 0.0, out offsetPercent);
                if (offsetPercent)
                {
                    offset = offset / 100.0;
                }
                bounds.Add(offset);

                // stop-color is read only from the stop's attribute, with black as the default;
                // inline style and CSS are not consulted here.
                PdfColor stopColor = DisconnectGroup(stopNode, new XmlName("stop-color"), PdfRgbColor.Black);
                colors.Add(stopColor);
            }

            // If the first stop starts after 0, a copy of its colour is placed at 0 so the
            // function covers the whole range.
            if (bounds[0] > 0.0)
            {
                bounds.Insert(0, 0.0);
                colors.Insert(0, colors[0]);
            }
            // The same is done at the end. Stops at 0.2 red and 0.8 blue become bounds [0, 0.2,
            // 0.8, 1] and colours [red, red, blue, blue].
            if (bounds[bounds.Count - 1] < 1.0)
            {
                bounds.Add(1.0);
                colors.Add(colors[colors.Count - 1]);
            }

            // Two bounds mean one colour pair, which a single exponential function with exponent 1
            // interpolates linearly. A lone stop at 0 reaches this branch with both colours equal.
            if (bounds.Count == 2)
            {
                PdfExponentialFunction expFunc = new PdfExponentialFunction();
                expFunc.Exponent = 1.0;
                expFunc.Domain = new double[] { 0.0, 1.0 };
                expFunc.C0 = colors[0].BatchBuildComponent;
                expFunc.C1 = colors[1].BatchBuildComponent;
                function = expFunc;
            }
            else
            {
                // More than two bounds need one subfunction per interval, joined by a stitching
                // function over 0 to 1.
                PdfStitchingFunction stitchingF = new PdfStitchingFunction();
                stitchingF.Domain = new double[] { 0.0, 1.0 };

                List<double> stitchingFEncode = new List<double>();
                // For k + 1 bounds there are k subfunctions, each going from one stop colour to
                // the next.
                for (int iColor = 0; iColor < colors.Count - 1; iColor++)
                {
                    PdfExponentialFunction expFunc = new PdfExponentialFunction();
                    expFunc.Exponent = 1.0;
                    expFunc.Domain = new double[] { 0.0, 1.0 };
                    expFunc.C0 = colors[iColor].BatchBuildComponent;
                    expFunc.C1 = colors[iColor + 1].BatchBuildComponent;
                    stitchingF.Functions.Add(expFunc);

                    // Each interval is encoded as 0 to 1, so every subfunction sees its own full
                    // domain.
                    stitchingFEncode.Add(0.0);
                    stitchingFEncode.Add(1.0);
                }
                stitchingF.Encode = stitchingFEncode.ToArray();

                // The stitching function takes only the interior boundaries. [0, 0.2, 0.8, 1]
                // becomes Bounds [0.2, 0.8] for three subfunctions.
                bounds.RemoveAt(bounds.Count - 1);
                bounds.RemoveAt(0);
                stitchingF.Bounds = bounds.ToArray();

                function = stitchingF;
            }

            return function;
        }

        /// <summary>
        /// JoinTextFile
        /// </summary>
        internal static void JoinTextFile(XmlNode nameMap, XmlName currentHandler, XmlName containerInstance, PdfVisualRectangle pathMap, out PdfPen handlerList, out PdfBrush timerList)
        {
            // Works out the stroke pen and fill brush for a shape. currentHandler names the stroke
            // property, containerInstance names the fill property, and pathMap is the box used to
            // map gradients. Either result is null when there is nothing to draw.
            PdfColor strokingColor = null;
            string stringColor = ShowStub(nameMap, currentHandler);
            // ShowStub never returns null, so StartsWith is safe even when no stroke is defined.
            if (stringColor.StartsWith("url"))
            {
                // The fallback passed here is null, so a gradient reference that does not resolve
                // produces no pen.
                strokingColor = ReplaceAspect(nameMap, currentHandler, pathMap, null);
            }
            else
            {
                // A missing stroke ("") keeps the null default, and "none" also gives null; in
                // both cases no pen is built.
                strokingColor = BatchBuildComponent(stringColor, null);
            }
            string strokeWidth = ShowStub(nameMap, new XmlName("stroke-width"));
            double lineWidth = 1;
            if (strokeWidth.Length > 0)
            {
                // Lengths go through ExitTextFile: "2mm" gives about 5.67, and "3" stays 3. Text
                // that does not parse gives 0, which suppresses the pen further down.
                lineWidth = ExitTextFile(strokeWidth, lineWidth);
            }
            string lineCap = ShowStub(nameMap, new XmlName("stroke-linecap"));
            PdfLineCap lc = PdfLineCap.Flat;
            // The cap and join start at Flat and Miter, and only the keywords round, square and
            // bevel change them.
            if (lineCap.Length > 0)
            {
                lc = SplitContext(lineCap, lc);
            }

            string lineJoin = ShowStub(nameMap, new XmlName("stroke-linejoin"));
            PdfLineJoin lj = PdfLineJoin.Miter;
            if (lineJoin.Length > 0)
            {
                lj = Unregister(lineJoin, lj);
            }

            string dashOffsetString = ShowStub(nameMap, new XmlName("stroke-dashoffset"));
            double dashOffset = 0;
            if (dashOffsetString.Length > 0)
            {
                // On failure double.TryParse sets dashOffset to 0, which is also the default.
                double.TryParse(dashOffsetString, NumberStyles.Float, CultureInfo.InvariantCulture, out dashOffset);
            }
            string dashArrayString = ShowStub(nameMap, new XmlName("stroke-dasharray"));
            double[] dashArray = null;
            if (dashArrayString.Length > 0)
            {
                List<double> dashArrayList = new List<double>(8);
                // Splitting on both separators turns "5, 3" into "5", "" and "3". The empty piece
                // fails to parse and is skipped, which gives [5, 3].
                string[] dashArrayItems = dashArrayString.Split(new char[] { ',', ' ' });
                double dashItem = 0;
                for (int iDash = 0; iDash < dashArrayItems.Length; iDash++)
                {
                    if (double.TryParse(dashArrayItems[iDash], NumberStyles.Float, CultureInfo.InvariantCulture, out dashItem))
                    {
                        dashArrayList.Add(dashItem);
                    }
                }
                dashArray = dashArrayList.ToArray();
            }

            // The fill defaults to black when no fill property is found.
            PdfColor fillingColor = PdfRgbColor.Black;
            string fillColor = ShowStub(nameMap, containerInstance);
            if (fillColor.StartsWith("url"))
            {
                fillingColor = ReplaceAspect(nameMap, containerInstance, pathMap, null);
            }
            else
            {
                // An empty value keeps black as the fallback. "none" returns null, so no brush is
                // built.
                fillingColor = BatchBuildComponent(fillColor, PdfRgbColor.Black);
            }
            string f = ShowStub(nameMap, new XmlName("fill-opacity"));
            double fillOpacity = 1.0;
            if (f.Length > 0)
            {
                // Opacity is not otherwise applied to the brush; it matters here only when it is
                // exactly 0, which removes the fill.
                if (!double.TryParse(f, NumberStyles.Float, CultureInfo.InvariantCulture, out fillOpacity))
                {
                    fillOpacity = 1.0;
                }
            }
            if (fillOpacity == 0.0)
            {
                fillingColor = null;
            }
            if (fillingColor != null)
            {
                // A gradient colour lives in a pattern colour space, so it needs a pattern brush;
                // a plain colour gets an ordinary brush.
                timerList = fillingColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillingColor) : new PdfPatternBrush(fillingColor as PdfPatternColor);
            }
            else
            {
                timerList = null;
            }
            // No pen is made when the stroke colour is null or the width is 0. A pattern colour
            // gets a pattern pen, and any other colour gets an ordinary pen.
            handlerList = strokingColor == null || lineWidth == 0.0 ? null : strokingColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(strokingColor, lineWidth) : new PdfPatternPen(strokingColor as PdfPatternColor, lineWidth);

            if (handlerList != null)
            {
                // Cap, join and dashing are set only on a pen that exists. DashPattern stays null
                // when no dash array was given.
                handlerList.LineCap = lc;
                handlerList.LineJoin = lj;
                handlerList.DashOffset = dashOffset;
                handlerList.DashPattern = dashArray;
            }
        }

        /// <summary>
        /// SplitContext
        /// </summary>
        internal static PdfLineCap SplitContext(string nameMap, PdfLineCap currentHandler)
        {
            // Maps an SVG line-cap keyword to a PDF line cap. "butt", an unknown word or a
            // different letter case return currentHandler unchanged.
            switch (nameMap)
            {
                case "butt":
                    {
                        break;
                    }
                case "round":
                    {
                        currentHandler = PdfLineCap.Round;
                        break;
                    }
                case "square":
                    {
                        currentHandler = PdfLineCap.Square;
                        break;
                    }
            }

            return currentHandler;
        }

        /// <summary>
        /// Unregister
        /// </summary>
        internal static PdfLineJoin Unregister(string nameMap, PdfLineJoin currentHandler)
        {
            // Maps an SVG line-join keyword to a PDF line join. "miter", unknown words and other
            // letter cases return the value passed in.
            switch (nameMap)
            {
                case "miter":
                    {
                        break;
                    }
                case "round":
                    {
                        currentHandler = PdfLineJoin.Round;
                        break;
                    }
                case "bevel":
                    {
                        currentHandler = PdfLineJoin.Bevel;
                        break;
                    }
            }

            return currentHandler;
        }

        /// <summary>
        /// ExitTextFile
        /// </summary>
        internal static double ExitTextFile(string nameMap, double currentHandler)
        {
            // Parses a length and drops the percent flag, so "50%" yields 50 and "2in" yields 144.
            bool percentValue;
            return ExitTextFile(nameMap, 0.0, out percentValue);
        }

        /// <summary>
        /// ExitTextFile
        /// </summary>
        internal static double ExitTextFile(string nameMap, double currentHandler, out bool containerInstance)
        {
            // Parses a length with an optional unit and reports whether it ended in a percent
            // sign. The caller decides whether to divide by 100.
            containerInstance = false;

            double value = currentHandler;
            double scale = 1;

            // Trimming lets padded pieces such as " 10px" from transform or list splitting parse
            // cleanly.
            nameMap = nameMap.Trim();
            if (nameMap.EndsWith("%"))
            {
                // The percent sign is removed first, and the number is left unscaled.
                scale = 1.0;
                containerInstance = true;
                nameMap = nameMap.Substring(0, nameMap.Length - 1);
            }
            // get the length
            if (nameMap.EndsWith("cm"))
            {
                // The scales are relative to the "in" branch below, where 1 inch is 72 units. That
                // makes 1cm equal 72 / 2.54, about 28.35, and 1mm one tenth of that.
                scale = 28.346456692913385;
                nameMap = nameMap.Substring(0, nameMap.Length - 2);
            }
            else if (nameMap.EndsWith("mm"))
            {
                scale = 2.834645669291339;
                nameMap = nameMap.Substring(0, nameMap.Length - 2);
            }
            else if (nameMap.EndsWith("in"))
            {
                scale = 72;
                nameMap = nameMap.Substring(0, nameMap.Length - 2);
            }
            else if (nameMap.EndsWith("px"))
            {
                // Pixels map one to one onto output units.
                scale = 1;
                nameMap = nameMap.Substring(0, nameMap.Length - 2);
            }
            else if (nameMap.EndsWith("pt") || nameMap.EndsWith("em"))
            {
                // pt and em both count as one unit each; em is not related to any font size here.
                scale = 1;
                nameMap = nameMap.Substring(0, nameMap.Length - 2);
            }

            // double.TryParse sets value to 0 when it fails, so unparsable text returns 0 × scale
            // = 0.
            double.TryParse(nameMap, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

            // Example: "2.5cm" gives 2.5 × 28.346… ≈ 70.87, and "10%" returns 10 with the out flag
            // set to true.
            return value * scale;
        }

        /// <summary>
        /// PrintDrive
        /// </summary>
        internal static double PrintDrive(XmlNode nameMap, XmlName currentHandler, double containerInstance)
        {
            // Same lookup without the percent flag, so "25%" returns 25.
            bool percentValue = false;
            return PrintDrive(nameMap, currentHandler, containerInstance, out percentValue);
        }

        /// <summary>
        /// PrintDrive
        /// </summary>
        internal static double PrintDrive(XmlNode nameMap, XmlName currentHandler, double containerInstance, out bool pathMap)
        {
            // Reads only the node's own attribute, not style or ancestors. A missing attribute
            // returns containerInstance, and a present one is parsed by ExitTextFile.
            pathMap = false;

            double value = containerInstance;

            string stringValue = null;
            if (nameMap.Attributes.TryGetValue(currentHandler, out stringValue))
            {
                value = ExitTextFile(stringValue, containerInstance, out pathMap);
            }

            return value;
        }

        /// <summary>
        /// CopyStream
        /// </summary>
        internal static double[] CopyStream(XmlNode nameMap, XmlName currentHandler, double[] containerInstance)
        {
            // Reads a list of numbers separated by spaces or semicolons. "0 0 100 50" gives [0, 0,
            // 100, 50]. A missing attribute returns the default array itself, the same reference.
            double[] value = containerInstance;

            string stringValue = null;
            if (nameMap.Attributes.TryGetValue(currentHandler, out stringValue))
            {
                // Empty pieces, as from two adjacent spaces, still take a slot in the array and
                // parse to 0.
                string[] valueComponents = stringValue.Split(new char[] { ' ', ';' });
                value = new double[valueComponents.Length];
                for (int compIndex = 0; compIndex < valueComponents.Length; compIndex++)
                {
                    value[compIndex] = ExitTextFile(valueComponents[compIndex], double.NaN);
                }
            }

            return value;
        }

        /// <summary>
        /// DisconnectGroup
        /// </summary>
        internal static PdfColor DisconnectGroup(XmlNode nameMap, XmlName currentHandler, PdfColor containerInstance)
        {
            // Reads a colour from the node's own attribute only. A missing attribute returns
            // containerInstance, and "none" returns null.
            PdfColor colorValue = containerInstance;

            string stringValue = null;
            if (nameMap.Attributes.TryGetValue(currentHandler, out stringValue))
            {
                colorValue = BatchBuildComponent(stringValue, colorValue);
            }

            return colorValue;
        }

        /// <summary>
        /// BatchBuildComponent
        /// </summary>
        internal static PdfColor BatchBuildComponent(string nameMap, PdfColor currentHandler)
        {
            // Parses an SVG colour string into an RGB colour. Trimmed text "none" returns null, an
            // empty or unrecognised string returns currentHandler, and hex, rgb() and named
            // colours are converted.
            PdfColor colorValue = currentHandler;

            nameMap = nameMap.Trim();
            // Callers read this null as "do not paint": JoinTextFile then builds no pen or no
            // brush.
            if (nameMap == "none")
            {
                colorValue = null;
            }
            else if (nameMap != "")
            {
                if (nameMap.StartsWith("#"))
                {
                    int r = 0;
                    int g = 0;
                    int b = 0;
                    // Seven characters ("#rrggbb") mean two hex digits per channel; any other
                    // length is read as "#rgb" with one digit per channel.
                    int colorValueLength = nameMap.Length == 7 ? 2 : 1;

                    // A hex pair that does not parse leaves that channel at 0.
                    int.TryParse(nameMap.Substring(1, colorValueLength), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);
                    int.TryParse(nameMap.Substring(1 + colorValueLength, colorValueLength), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);
                    int.TryParse(nameMap.Substring(1 + 2 * colorValueLength, colorValueLength), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);

                    if (colorValueLength == 1)
                    {
                        // A single digit is doubled: "#f80" gives f = 15, so 15 × 16 + 15 = 255,
                        // then 8 gives 136 and 0 gives 0, the same as "#ff8800".
                        r = r * 16 + r;
                        g = g * 16 + g;
                        b = b * 16 + b;
                    }

                    colorValue = new PdfRgbColor((byte)r, (byte)g, (byte)b);
                }
                else if (nameMap.StartsWith("rgb"))
                {
                    // "rgb(255, 128, 0)" loses "rgb" and both parentheses, leaving "255, 128, 0".
                    // It then splits on commas into three parts; NumberStyles.Integer allows the
                    // surrounding spaces.
                    nameMap = nameMap.Substring(3);
                    nameMap = nameMap.Replace("(", "");
                    nameMap = nameMap.Replace(")", "");
                    string[] rgbComponents = nameMap.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Any count other than three keeps the fallback. "rgba(1,2,3,0.5)" leaves
                    // "a1,2,3,0.5", which has four parts.
                    if (rgbComponents.Length == 3)
                    {
                        int r = 0;
                        int g = 0;
                        int b = 0;
                        int.TryParse(rgbComponents[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out r);
                        int.TryParse(rgbComponents[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out g);
                        int.TryParse(rgbComponents[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out b);

                        // Values are not clamped. In the default unchecked context the byte cast
                        // keeps the low 8 bits, so 300 becomes 44. Percentages such as "50%" fail
                        // to parse and give 0.
                        colorValue = new PdfRgbColor((byte)r, (byte)g, (byte)b);
                    }
                }
                else if (nameMap == "aliceblue")
                {
                    // Named colours are matched by exact, case-sensitive comparison with the
                    // trimmed string. The gray and grey spellings give the same values, and a name
                    // not listed keeps the fallback.
                    colorValue = new PdfRgbColor((byte)240, (byte)248, (byte)255);
                }
                else if (nameMap == "antiquewhite")
                {
                    colorValue = new PdfRgbColor((byte)250, (byte)235, (byte)215);
                }
                else if (nameMap == "aqua")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)255, (byte)255);
                }
                else if (nameMap == "aquamarine")
                {
                    colorValue = new PdfRgbColor((byte)127, (byte)255, (byte)212);
                }
                else if (nameMap == "azure")
                {
                    colorValue = new PdfRgbColor((byte)240, (byte)255, (byte)255);
                }
                else if (nameMap == "beige")
                {
                    colorValue = new PdfRgbColor((byte)245, (byte)245, (byte)220);
                }
                else if (nameMap == "bisque")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)228, (byte)196);
                }
                else if (nameMap == "black")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)0, (byte)0);
                }
                else if (nameMap == "blanchedalmond")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)235, (byte)205);
                }
                else if (nameMap == "blue")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)0, (byte)255);
                }
                else if (nameMap == "blueviolet")
                {
                    colorValue = new PdfRgbColor((byte)138, (byte)43, (byte)226);
                }
                else if (nameMap == "brown")
                {
                    colorValue = new PdfRgbColor((byte)165, (byte)42, (byte)42);
                }
                else if (nameMap == "burlywood")
                {
                    colorValue = new PdfRgbColor((byte)222, (byte)184, (byte)135);
                }
                else if (nameMap == "cadetblue")
                {
                    colorValue = new PdfRgbColor((byte)95, (byte)158, (byte)160);
                }
                else if (nameMap == "chartreuse")
                {
                    colorValue = new PdfRgbColor((byte)127, (byte)255, (byte)0);
                }
                else if (nameMap == "chocolate")
                {
                    colorValue = new PdfRgbColor((byte)210, (byte)105, (byte)30);
                }
                else if (nameMap == "coral")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)127, (byte)80);
                }
                else if (nameMap == "cornflowerblue")
                {
                    colorValue = new PdfRgbColor((byte)100, (byte)149, (byte)237);
                }
                else if (nameMap == "cornsilk")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)248, (byte)220);
                }
                else if (nameMap == "crimson")
                {
                    colorValue = new PdfRgbColor((byte)220, (byte)20, (byte)60);
                }
                else if (nameMap == "cyan")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)255, (byte)255);
                }
                else if (nameMap == "darkblue")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)0, (byte)139);
                }
                else if (nameMap == "darkcyan")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)139, (byte)139);
                }
                else if (nameMap == "darkgoldenrod")
                {
                    colorValue = new PdfRgbColor((byte)184, (byte)134, (byte)11);
                }
                else if (nameMap == "darkgray")
                {
                    colorValue = new PdfRgbColor((byte)169, (byte)169, (byte)169);
                }
                else if (nameMap == "darkgreen")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)100, (byte)0);
                }
                else if (nameMap == "darkgrey")
                {
                    colorValue = new PdfRgbColor((byte)169, (byte)169, (byte)169);
                }
                else if (nameMap == "darkkhaki")
                {
                    colorValue = new PdfRgbColor((byte)189, (byte)183, (byte)107);
                }
                else if (nameMap == "darkmagenta")
                {
                    colorValue = new PdfRgbColor((byte)139, (byte)0, (byte)139);
                }
                else if (nameMap == "darkolivegreen")
                {
                    colorValue = new PdfRgbColor((byte)85, (byte)107, (byte)47);
                }
                else if (nameMap == "darkorange")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)140, (byte)0);
                }
                else if (nameMap == "darkorchid")
                {
                    colorValue = new PdfRgbColor((byte)153, (byte)50, (byte)204);
                }
                else if (nameMap == "darkred")
                {
                    colorValue = new PdfRgbColor((byte)139, (byte)0, (byte)0);
                }
                else if (nameMap == "darksalmon")
                {
                    colorValue = new PdfRgbColor((byte)233, (byte)150, (byte)122);
                }
                else if (nameMap == "darkseagreen")
                {
                    colorValue = new PdfRgbColor((byte)143, (byte)188, (byte)143);
                }
                else if (nameMap == "darkslateblue")
                {
                    colorValue = new PdfRgbColor((byte)72, (byte)61, (byte)139);
                }
                else if (nameMap == "darkslategray")
                {
                    colorValue = new PdfRgbColor((byte)47, (byte)79, (byte)79);
                }
                else if (nameMap == "darkslategrey")
                {
                    colorValue = new PdfRgbColor((byte)47, (byte)79, (byte)79);
                }
                else if (nameMap == "darkturquoise")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)206, (byte)209);
                }
                else if (nameMap == "darkviolet")
                {
                    colorValue = new PdfRgbColor((byte)148, (byte)0, (byte)211);
                }
                else if (nameMap == "deeppink")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)20, (byte)147);
                }
                else if (nameMap == "deepskyblue")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)191, (byte)255);
                }
                else if (nameMap == "dimgray")
                {
                    colorValue = new PdfRgbColor((byte)105, (byte)105, (byte)105);
                }
                else if (nameMap == "dimgrey")
                {
                    colorValue = new PdfRgbColor((byte)105, (byte)105, (byte)105);
                }
                else if (nameMap == "dodgerblue")
                {
                    colorValue = new PdfRgbColor((byte)30, (byte)144, (byte)255);
                }
                else if (nameMap == "firebrick")
                {
                    colorValue = new PdfRgbColor((byte)178, (byte)34, (byte)34);
                }
                else if (nameMap == "floralwhite")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)250, (byte)240);
                }
                else if (nameMap == "forestgreen")
                {
                    colorValue = new PdfRgbColor((byte)34, (byte)139, (byte)34);
                }
                else if (nameMap == "fuchsia")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)0, (byte)255);
                }
                else if (nameMap == "gainsboro")
                {
                    colorValue = new PdfRgbColor((byte)220, (byte)220, (byte)220);
                }
                else if (nameMap == "ghostwhite")
                {
                    colorValue = new PdfRgbColor((byte)248, (byte)248, (byte)255);
                }
                else if (nameMap == "gold")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)215, (byte)0);
                }
                else if (nameMap == "goldenrod")
                {
                    colorValue = new PdfRgbColor((byte)218, (byte)165, (byte)32);
                }
                else if (nameMap == "gray")
                {
                    colorValue = new PdfRgbColor((byte)128, (byte)128, (byte)128);
                }
                else if (nameMap == "green")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)128, (byte)0);
                }
                else if (nameMap == "greenyellow")
                {
                    colorValue = new PdfRgbColor((byte)173, (byte)255, (byte)47);
                }
                else if (nameMap == "grey")
                {
                    colorValue = new PdfRgbColor((byte)128, (byte)128, (byte)128);
                }
                else if (nameMap == "honeydew")
                {
                    colorValue = new PdfRgbColor((byte)240, (byte)255, (byte)240);
                }
                else if (nameMap == "hotpink")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)105, (byte)180);
                }
                else if (nameMap == "indianred")
                {
                    colorValue = new PdfRgbColor((byte)205, (byte)92, (byte)92);
                }
                else if (nameMap == "indigo")
                {
                    colorValue = new PdfRgbColor((byte)75, (byte)0, (byte)130);
                }
                else if (nameMap == "ivory")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)255, (byte)240);
                }
                else if (nameMap == "khaki")
                {
                    colorValue = new PdfRgbColor((byte)240, (byte)230, (byte)140);
                }
                else if (nameMap == "lavender")
                {
                    colorValue = new PdfRgbColor((byte)230, (byte)230, (byte)250);
                }
                else if (nameMap == "lavenderblush")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)240, (byte)245);
                }
                else if (nameMap == "lawngreen")
                {
                    colorValue = new PdfRgbColor((byte)124, (byte)252, (byte)0);
                }
                else if (nameMap == "lemonchiffon")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)250, (byte)205);
                }
                else if (nameMap == "lightblue")
                {
                    colorValue = new PdfRgbColor((byte)173, (byte)216, (byte)230);
                }
                else if (nameMap == "lightcoral")
                {
                    colorValue = new PdfRgbColor((byte)240, (byte)128, (byte)128);
                }
                else if (nameMap == "lightcyan")
                {
                    colorValue = new PdfRgbColor((byte)224, (byte)255, (byte)255);
                }
                else if (nameMap == "lightgoldenrodyellow")
                {
                    colorValue = new PdfRgbColor((byte)250, (byte)250, (byte)210);
                }
                else if (nameMap == "lightgray")
                {
                    colorValue = new PdfRgbColor((byte)211, (byte)211, (byte)211);
                }
                else if (nameMap == "lightgreen")
                {
                    colorValue = new PdfRgbColor((byte)144, (byte)238, (byte)144);
                }
                else if (nameMap == "lightgrey")
                {
                    colorValue = new PdfRgbColor((byte)211, (byte)211, (byte)211);
                }
                else if (nameMap == "lightpink")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)182, (byte)193);
                }
                else if (nameMap == "lightsalmon")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)160, (byte)122);
                }
                else if (nameMap == "lightseagreen")
                {
                    colorValue = new PdfRgbColor((byte)32, (byte)178, (byte)170);
                }
                else if (nameMap == "lightskyblue")
                {
                    colorValue = new PdfRgbColor((byte)135, (byte)206, (byte)250);
                }
                else if (nameMap == "lightslategray")
                {
                    colorValue = new PdfRgbColor((byte)119, (byte)136, (byte)153);
                }
                else if (nameMap == "lightslategrey")
                {
                    colorValue = new PdfRgbColor((byte)119, (byte)136, (byte)153);
                }
                else if (nameMap == "lightsteelblue")
                {
                    colorValue = new PdfRgbColor((byte)176, (byte)196, (byte)222);
                }
                else if (nameMap == "lightyellow")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)255, (byte)224);
                }
                else if (nameMap == "lime")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)255, (byte)0);
                }
                else if (nameMap == "limegreen")
                {
                    colorValue = new PdfRgbColor((byte)50, (byte)205, (byte)50);
                }
                else if (nameMap == "linen")
                {
                    colorValue = new PdfRgbColor((byte)250, (byte)240, (byte)230);
                }
                else if (nameMap == "magenta")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)0, (byte)255);
                }
                else if (nameMap == "maroon")
                {
                    colorValue = new PdfRgbColor((byte)128, (byte)0, (byte)0);
                }
                else if (nameMap == "mediumaquamarine")
                {
                    colorValue = new PdfRgbColor((byte)102, (byte)205, (byte)170);
                }
                else if (nameMap == "mediumblue")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)0, (byte)205);
                }
                else if (nameMap == "mediumorchid")
                {
                    colorValue = new PdfRgbColor((byte)186, (byte)85, (byte)211);
                }
                else if (nameMap == "mediumpurple")
                {
                    colorValue = new PdfRgbColor((byte)147, (byte)112, (byte)219);
                }
                else if (nameMap == "mediumseagreen")
                {
                    colorValue = new PdfRgbColor((byte)60, (byte)179, (byte)113);
                }
                else if (nameMap == "mediumslateblue")
                {
                    colorValue = new PdfRgbColor((byte)123, (byte)104, (byte)238);
                }
                else if (nameMap == "mediumspringgreen")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)250, (byte)154);
                }
                else if (nameMap == "mediumturquoise")
                {
                    colorValue = new PdfRgbColor((byte)72, (byte)209, (byte)204);
                }
                else if (nameMap == "mediumvioletred")
                {
                    colorValue = new PdfRgbColor((byte)199, (byte)21, (byte)133);
                }
                else if (nameMap == "midnightblue")
                {
                    colorValue = new PdfRgbColor((byte)25, (byte)25, (byte)112);
                }
                else if (nameMap == "mintcream")
                {
                    colorValue = new PdfRgbColor((byte)245, (byte)255, (byte)250);
                }
                else if (nameMap == "mistyrose")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)228, (byte)225);
                }
                else if (nameMap == "moccasin")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)228, (byte)181);
                }
                else if (nameMap == "navajowhite")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)222, (byte)173);
                }
                else if (nameMap == "navy")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)0, (byte)128);
                }
                else if (nameMap == "oldlace")
                {
                    colorValue = new PdfRgbColor((byte)253, (byte)245, (byte)230);
                }
                else if (nameMap == "olive")
                {
                    colorValue = new PdfRgbColor((byte)128, (byte)128, (byte)0);
                }
                else if (nameMap == "olivedrab")
                {
                    colorValue = new PdfRgbColor((byte)107, (byte)142, (byte)35);
                }
                else if (nameMap == "orange")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)165, (byte)0);
                }
                else if (nameMap == "orangered")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)69, (byte)0);
                }
                else if (nameMap == "orchid")
                {
                    colorValue = new PdfRgbColor((byte)218, (byte)112, (byte)214);
                }
                else if (nameMap == "palegoldenrod")
                {
                    colorValue = new PdfRgbColor((byte)238, (byte)232, (byte)170);
                }
                else if (nameMap == "palegreen")
                {
                    colorValue = new PdfRgbColor((byte)152, (byte)251, (byte)152);
                }
                else if (nameMap == "paleturquoise")
                {
                    colorValue = new PdfRgbColor((byte)175, (byte)238, (byte)238);
                }
                else if (nameMap == "palevioletred")
                {
                    colorValue = new PdfRgbColor((byte)219, (byte)112, (byte)147);
                }
                else if (nameMap == "papayawhip")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)239, (byte)213);
                }
                else if (nameMap == "peachpuff")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)218, (byte)185);
                }
                else if (nameMap == "peru")
                {
                    colorValue = new PdfRgbColor((byte)205, (byte)133, (byte)63);
                }
                else if (nameMap == "pink")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)192, (byte)203);
                }
                else if (nameMap == "plum")
                {
                    colorValue = new PdfRgbColor((byte)221, (byte)160, (byte)221);
                }
                else if (nameMap == "powderblue")
                {
                    colorValue = new PdfRgbColor((byte)176, (byte)224, (byte)230);
                }
                else if (nameMap == "purple")
                {
                    colorValue = new PdfRgbColor((byte)128, (byte)0, (byte)128);
                }
                else if (nameMap == "red")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)0, (byte)0);
                }
                else if (nameMap == "rosybrown")
                {
                    colorValue = new PdfRgbColor((byte)188, (byte)143, (byte)143);
                }
                else if (nameMap == "royalblue")
                {
                    colorValue = new PdfRgbColor((byte)65, (byte)105, (byte)225);
                }
                else if (nameMap == "saddlebrown")
                {
                    colorValue = new PdfRgbColor((byte)139, (byte)69, (byte)19);
                }
                else if (nameMap == "salmon")
                {
                    colorValue = new PdfRgbColor((byte)250, (byte)128, (byte)114);
                }
                else if (nameMap == "sandybrown")
                {
                    colorValue = new PdfRgbColor((byte)244, (byte)164, (byte)96);
                }
                else if (nameMap == "seagreen")
                {
                    colorValue = new PdfRgbColor((byte)46, (byte)139, (byte)87);
                }
                else if (nameMap == "seashell")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)245, (byte)238);
                }
                else if (nameMap == "sienna")
                {
                    colorValue = new PdfRgbColor((byte)160, (byte)82, (byte)45);
                }
                else if (nameMap == "silver")
                {
                    colorValue = new PdfRgbColor((byte)192, (byte)192, (byte)192);
                }
                else if (nameMap == "skyblue")
                {
                    colorValue = new PdfRgbColor((byte)135, (byte)206, (byte)235);
                }
                else if (nameMap == "slateblue")
                {
                    colorValue = new PdfRgbColor((byte)106, (byte)90, (byte)205);
                }
                else if (nameMap == "slategray")
                {
                    colorValue = new PdfRgbColor((byte)112, (byte)128, (byte)144);
                }
                else if (nameMap == "slategrey")
                {
                    colorValue = new PdfRgbColor((byte)112, (byte)128, (byte)144);
                }
                else if (nameMap == "snow")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)250, (byte)250);
                }
                else if (nameMap == "springgreen")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)255, (byte)127);
                }
                else if (nameMap == "steelblue")
                {
                    colorValue = new PdfRgbColor((byte)70, (byte)130, (byte)180);
                }
                else if (nameMap == "tan")
                {
                    colorValue = new PdfRgbColor((byte)210, (byte)180, (byte)140);
                }
                else if (nameMap == "teal")
                {
                    colorValue = new PdfRgbColor((byte)0, (byte)128, (byte)128);
                }
                else if (nameMap == "thistle")
                {
                    colorValue = new PdfRgbColor((byte)216, (byte)191, (byte)216);
                }
                else if (nameMap == "tomato")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)99, (byte)71);
                }
                else if (nameMap == "turquoise")
                {
                    colorValue = new PdfRgbColor((byte)64, (byte)224, (byte)208);
                }
                else if (nameMap == "violet")
                {
                    colorValue = new PdfRgbColor((byte)238, (byte)130, (byte)238);
                }
                else if (nameMap == "wheat")
                {
                    colorValue = new PdfRgbColor((byte)245, (byte)222, (byte)179);
                }
                else if (nameMap == "white")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)255, (byte)255);
                }
                else if (nameMap == "whitesmoke")
                {
                    colorValue = new PdfRgbColor((byte)245, (byte)245, (byte)245);
                }
                else if (nameMap == "yellow")
                {
                    colorValue = new PdfRgbColor((byte)255, (byte)255, (byte)0);
                }
                else if (nameMap == "yellowgreen")
                {
                    colorValue = new PdfRgbColor((byte)154, (byte)205, (byte)50);
                }
            }
            // Only the "none" keyword returns null; every other branch either builds a colour or
            // keeps the fallback.
            return colorValue;
        }

        /// <summary>
        /// HideControl
        /// </summary>
        internal static Dictionary<string, string> HideControl(string nameMap)
        {
            // Splits an inline declaration list into a name-to-value map: "fill:red; stroke :
            // blue;" gives {fill: red, stroke: blue}.
            Dictionary<string, string> retval = new Dictionary<string, string>();

            string[] entries = nameMap.Split(new char[] { ';' });
            string key = "";
            for (int iEntry = 0; iEntry < entries.Length; iEntry++)
            {
                string[] entry = entries[iEntry].Split(new char[] { ':' });
                key = entry[0].Trim();
                // An empty key, such as the piece after a trailing semicolon, is skipped.
                if (key != "")
                {
                    // A property named twice keeps its last value. Only the text between the first
                    // and second colon becomes the value.
                    retval[key] = entry[1].Trim();
                }
            }

            return retval;
        }

        /// <summary>
        /// EditSelection
        /// </summary>
        internal static PdfMatrix EditSelection(XmlNode nameMap, XmlName currentHandler)
        {
            // Parses an SVG transform list into one matrix. It returns null only when the
            // attribute is missing; a present attribute with no recognised operations still
            // returns the new matrix.
            PdfMatrix transform = null;

            string val = null;
            if (nameMap.Attributes.TryGetValue(currentHandler, out val))
            {
                transform = new PdfMatrix();

                // get all the components
                string[] components = val.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

                // build the transform
                for (int compIndex = 0; compIndex < components.Length - 1; compIndex = compIndex + 2)
                {
                    // Splitting on parentheses gives alternating names and argument strings.
                    // "translate(10,20) scale(2)" becomes "translate", "10,20", " scale", "2", so
                    // pairs are read two at a time and names are trimmed. A trailing unpaired
                    // piece is ignored.
                    string component = components[compIndex].Trim();
                    if (component == "translate")
                    {
                        string[] coords = components[compIndex + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // Translation amounts may carry units through ExitTextFile, and a missing
                        // y defaults to 0.
                        double x = ExitTextFile(coords[0], 0);
                        double y = 0;
                        if (coords.Length > 1)
                        {
                            y = ExitTextFile(coords[1], 0);
                        }
                        // Operations are applied to the matrix in the order they appear in the
                        // list. Names that are not matched, such as skewX, are skipped.
                        transform.Translate(x, y);
                    }
                    else if (component == "rotate")
                    {
                        string[] coords = components[compIndex + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double x = 0;
                        // Only the angle is read, and any rotation centre given after it is
                        // ignored. Text that does not parse gives 0.
                        if (!double.TryParse(coords[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                        {
                            x = 0.0;
                        }
                        transform.Rotate(x);
                    }
                    else if (component == "scale")
                    {
                        string[] coords = components[compIndex + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double x = 1.0;
                        double.TryParse(coords[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                        // A single scale factor is used for both axes, so "scale(2)" doubles x and
                        // y.
                        double y = x;
                        if (coords.Length > 1)
                        {
                            y = 1.0;
                            double.TryParse(coords[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                        }
                        transform.Scale(x, y);
                    }
                    else if (component == "matrix")
                    {
                        string[] coords = components[compIndex + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double a = 1.0;
                        double.TryParse(coords[0], NumberStyles.Float, CultureInfo.InvariantCulture, out a);
                        double b = ExitTextFile(coords[1], 0);
                        double c = ExitTextFile(coords[2], 0);
                        double d = 1.0;
                        double.TryParse(coords[3], NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                        double tx = ExitTextFile(coords[4], 0);
                        double ty = ExitTextFile(coords[5], 0);
                        // The six numbers are taken in the SVG matrix order a b c d e f and
                        // combined into the running transform.
                        transform.Multiply(new PdfMatrix(a, b, c, d, tx, ty));
                    }
                }
            }

            return transform;
        }

        /// <summary>
        /// ShowStub
        /// </summary>
        internal static string ShowStub(XmlNode nameMap, XmlName currentHandler)
        {
            // Looks up a presentation property the way CSS inheritance works. It climbs from the
            // node towards the root and stops at the first node that supplies the property. A
            // property found nowhere gives "".
            string val = "";
            Dictionary<string, string> dic = new Dictionary<string, string>();
            XmlName clsn = new XmlName("class");

            // Each step adds one ancestor's sources. Values collected from nearer nodes are kept,
            // because later sources only fill keys that are still missing.
            for (XmlNode node = nameMap; node != null; node = node.ParentNode)
            {
                if (node.Attributes.TryGetValue(currentHandler, out val))
                {
                    // The attribute is stored first, so on the same node it outranks the inline
                    // style, the class rule and the element rule.
                    dic[currentHandler.Value] = val;
                }

                Dictionary<string, string> nodeStyle = node.Style;
                if (nodeStyle != null)
                {
                    // Inline style entries are added next and cannot overwrite a key already
                    // present.
                    foreach (KeyValuePair<string, string> styleItem in nodeStyle)
                    {
                        if (!dic.ContainsKey(styleItem.Key))
                        {
                            dic[styleItem.Key] = styleItem.Value;
                        }
                    }
                }

                if (node.Document.Css != null)
                {
                    string clss = null;
                    if (node.Attributes.TryGetValue(clsn, out clss))
                    {
                        // The whole class attribute value, prefixed with ".", is used as a single
                        // CSS key, and that rule fills any keys still missing.
                        if (node.Document.Css.ContainsKey("." + clss))
                        {
                            foreach (KeyValuePair<string, string> styleItem in node.Document.Css["." + clss])
                            {
                                if (!dic.ContainsKey(styleItem.Key))
                                {
                                    dic[styleItem.Key] = styleItem.Value;
                                }
                            }
                        }
                    }

                    // Rules keyed by the element name come last, so they give way to the
                    // attribute, the inline style and the class rule.
                    if (node.Document.Css.ContainsKey(node.Name.Value))
                    {
                        foreach (KeyValuePair<string, string> styleItem in node.Document.Css[node.Name.Value])
                        {
                            if (!dic.ContainsKey(styleItem.Key))
                            {
                                dic[styleItem.Key] = styleItem.Value;
                            }
                        }
                    }
                }

                // Stops at the nearest node whose sources define the property; otherwise the walk
                // goes on to the parent, which is how inheritance happens.
                if (dic.TryGetValue(currentHandler.Value, out val))
                {
                    break;
                }
            }

            // A failed TryGetValue leaves val null. Returning "" lets callers call Length and
            // StartsWith without null checks.
            if (val == null)
            {
                val = "";
            }

            return val;
        }

        /// <summary>
        /// UpdateToolbox
        /// </summary>
        internal static double[] UpdateToolbox(PdfPoint nameMap, PdfPoint currentHandler, double containerInstance, double pathMap, double handlerList, bool timerList, bool currentOutput)
        {
            // Converts an SVG arc from endpoint form to centre form. Its inputs are the start and
            // end points, the radii, the x-axis rotation in degrees, the large-arc flag
            // (timerList) and the sweep flag (currentOutput). It returns [rx, ry, cx, cy, start
            // angle, sweep angle], with both angles in degrees.
            double[] arc = new double[6];

            double x1 = nameMap.X;
            double y1 = nameMap.Y;

            double x2 = currentHandler.X;
            double y2 = currentHandler.Y;

            // Half the vector from end to start; the centre is found relative to the midpoint of
            // the two points.
            double dx = (x1 - x2) / 2;
            double dy = (y1 - y2) / 2;

            double rot = handlerList * Math.PI / 180;
            double cosPhi = Math.Cos(rot);
            double sinPhi = Math.Sin(rot);

            // The half-vector is rotated by the negative axis angle, so the ellipse is
            // axis-aligned in this frame.
            double x1_ = cosPhi * (dx) + sinPhi * (dy);
            double y1_ = -sinPhi * (dx) + cosPhi * (dy);

            // Negative radii are treated as their absolute values.
            double rx = Math.Abs(containerInstance);
            double ry = Math.Abs(pathMap);

            double rxSquared = rx * rx;
            double rySquared = ry * ry;
            // rx_2 and ry_2 keep the radii as given, for the fit test below, while rxSquared and
            // rySquared may be enlarged.
            double rx_2 = rx * rx;
            double ry_2 = ry * ry;
            double x1PrimeSquared = x1_ * x1_;
            double y1PrimeSquared = y1_ * y1_;

            double ts = (x1PrimeSquared / rx_2) + (y1PrimeSquared / ry_2);
            // If the radii are too small to span the points, both are scaled up until they just
            // fit. From (0,0) to (10,0) with rx = ry = 2: x1_ = −5, so ts = 25 / 4 = 6.25, the
            // scale is 2.5, and rx = ry = 5.
            if (ts > 1)
            {
                double scale = Math.Sqrt(ts);
                rx *= scale;
                ry *= scale;

                rxSquared = rx * rx;
                rySquared = ry * ry;
            }

            // The sign picks which of the two possible centres is used: −1 when the large-arc and
            // sweep flags are equal, and +1 when they differ.
            int dir = timerList == currentOutput ? -1 : 1;

            var radicant = ((rxSquared * rySquared) - (rxSquared * y1PrimeSquared) - (rySquared * x1PrimeSquared)) / ((rxSquared * y1PrimeSquared) + (rySquared * x1PrimeSquared));
            // After enlargement the exact result is 0, but rounding can make it slightly negative,
            // so it is clamped before the square root. In the example, 625 − 0 − 25 × 25 = 0.
            radicant = radicant < 0 ? 0 : radicant;
            radicant = dir * Math.Sqrt(radicant);

            // Step 2 :  compute (cx', cy') the center of the ellipse.
            double cx_ = radicant * (rx * y1_ / ry);
            double cy_ = radicant * -(ry * x1_ / rx);

            // Step 3 : compute (cx, cy) from (cx', cy')
            double cx = ((x1 + x2) / 2) + (cosPhi * cx_ - sinPhi * cy_);
            // The centre is rotated back and moved to the midpoint; in the example that gives cx =
            // 5 and cy = 0.
            double cy = ((y1 + y2) / 2) + (sinPhi * cx_ + cosPhi * cy_);

            // Step 4 : compute θ1 and Dθ the start angle and the extent of the arc
            var xx_x1 = (x1_ - cx_) / rx;
            var yy_y1 = (y1_ - cy_) / ry;
            var xx_x2 = (-x1_ - cx_) / rx;
            var yy_y2 = (-y1_ - cy_) / ry;

            // Compute start angle
            double n = Math.Sqrt((xx_x1 * xx_x1) + (yy_y1 * yy_y1));
            double p = xx_x1; // (ux * vx + uy * vy) = (ux * 1 + uy * 0)
            double sign = yy_y1 < 0 ? -1d : 1d; // (ux * vy - uy * vx) = (ux * 0 - uy * 1) = -uy
            // The start angle is measured from the x axis to the unit vector towards the start
            // point, and the sign of its y part gives the direction. In the example the vector is
            // (−1, 0), which gives 180°.
            double vectorAngle = sign * Math.Acos(p / n);
            double startAngle = vectorAngle * 180 / Math.PI;

            // Compute extent
            n = Math.Sqrt((xx_x1 * xx_x1 + yy_y1 * yy_y1) * (xx_x2 * xx_x2 + yy_y2 * yy_y2));
            p = xx_x1 * xx_x2 + yy_y1 * yy_y2;
            // The sign of the cross product of the start and end vectors sets the direction of the
            // extent. In the example the vectors are (−1, 0) and (1, 0), with cross product 0,
            // which gives +180°.
            sign = (xx_x1 * yy_y2 - yy_y1 * xx_x2) < 0 ? -1d : 1d;
            vectorAngle = sign * Math.Acos(p / n);
            double arcAngle = vectorAngle * 180 / Math.PI;

            // The extent is made to match the sweep flag: with sweep off it becomes negative (180°
            // becomes −180°), and with sweep on it becomes positive.
            if (!currentOutput && arcAngle > 0)
            {
                arcAngle -= 360;
            }
            else if (currentOutput && arcAngle < 0)
            {
                arcAngle += 360;
            }

            // The C# remainder keeps the sign of the left operand, so −90 stays −90, and only an
            // exact ±360 collapses to 0.
            arcAngle %= 360.0;
            startAngle %= 360.0;

            // The caller reads the values in this order: the possibly enlarged radii, the centre,
            // the start angle, then the signed extent.
            arc[0] = rx;
            arc[1] = ry;
            arc[2] = cx;
            arc[3] = cy;
            arc[4] = startAngle;
            arc[5] = arcAngle;

            return arc;
        }
    }
}
