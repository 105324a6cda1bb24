/*
 * Converts SVG element data held in an XmlNode tree into PDF drawing objects: colours, axial and
 * radial shadings, pens and brushes, transform matrices, embedded images with soft masks, and
 * centre-form arc parameters. ExtractSelection is the main consumer. It reads stroke and fill text
 * through SelectFile and hands url(...) values to FreeQueue, which resolves the gradient with
 * DeleteNetwork and builds the shading through JoinToolbox or CopyImage, using CheckEmulator for
 * the stop function. Reference lookups strip url( ) and # and then scan the children of each
 * ancestor, nearest first. There are no fields, but JoinTemplate and DeleteNetwork write
 * attributes into the nodes they find, so those changes stay in the tree for later callers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MivaFen.Core.Xml;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    /// <summary>
    /// All members are static and no state is kept between calls, so each result depends only on
    /// the arguments and on the tree they point into.
    /// </summary>
    internal class ConditionList
    {
        /// <summary>
        /// Finds the element whose id matches the reference held in the node's own attributeName
        /// attribute. It looks only among the children of defs elements found under the node's
        /// ancestors, and it accepts any element name. For example, the value "url(#p1)" is matched
        /// against id "p1". It returns null when the attribute is absent or no id matches. Styles
        /// and inheritance are not consulted, because the raw attribute is read directly.
        /// </summary>
        internal static XmlNode JoinTemplate(XmlNode node, XmlName attributeName)
        {
            XmlNode returnValue = null;
            XmlName search = new XmlName("id");
            string hval = null;
            if (node.Attributes.TryGetValue(attributeName, out hval))
            {
                // For "url(#grad1)", which has length 11, Substring(4, 6) keeps "#grad1" by
                // dropping "url(" and the closing parenthesis. The next step removes the "#". A
                // bare "#grad1" or "grad1" passes through this step unchanged.
                if (hval.StartsWith("url("))
                    hval = hval.Substring(4, hval.Length - 5);
                if (hval.StartsWith("#"))
                    hval = hval.Substring(1);

                // The search starts at the parent, so only defs elements that are siblings of the
                // node or of one of its ancestors are seen. A defs element nested deeper inside
                // some other branch is never reached.
                XmlNode parentSvg = node.ParentNode;
                while (parentSvg != null)
                {
                    for (int i = 0; i < parentSvg.ChildNodes.Count; i++)
                    {
                        if (parentSvg.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode pclipPath = parentSvg.ChildNodes[i];
                            for (int j = 0; j < pclipPath.ChildNodes.Count; j++)
                            {
                                string id = null;
                                if (pclipPath.ChildNodes[j].Attributes.TryGetValue(search, out id))
                                {
                                    if (id == hval)
                                    {
                                        returnValue = pclipPath.ChildNodes[j];
                                        // This break leaves only the j loop. The i loop keeps
                                        // scanning the remaining children of this level, so a
                                        // second defs at the same level holding the same id
                                        // replaces the earlier match.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Stops after the first ancestor level that produced a match, so a defs close
                    // to the node takes precedence over one with the same id higher up.
                    if (returnValue != null)
                        break;

                    parentSvg = parentSvg.ParentNode;
                }
            } //end if attribute found

            //transformations, we need to transform them directly we can not use like linearGradient, pattern, radialGradient rendering
            XmlName tName = new XmlName("mask");
            // The referring node's mask and transform are written into the found element itself,
            // not into a copy. Every later reader of that element sees them. A second referrer
            // that carries these attributes overwrites them, and one without them leaves the
            // previous values in place.
            if (returnValue != null && node.Attributes.ContainsKey(tName))
            {
                returnValue.Attributes[tName] = node.Attributes[tName];
            }
            XmlName t2Name = new XmlName("transform");
            if (returnValue != null && node.Attributes.ContainsKey(t2Name))
            {
                returnValue.Attributes[t2Name] = node.Attributes[t2Name];
            }

            return returnValue;
        }

        /// <summary>
        /// Resolves a reference to an element named elementName. Unlike JoinTemplate, it reads the
        /// reference through SelectFile, so the reference may come from an inline style, a CSS rule
        /// or an ancestor. It also matches the element directly among an ancestor's children as
        /// well as inside that ancestor's defs. SaveIcon uses it with "mask" for both the property
        /// and the element name.
        /// </summary>
        internal static XmlNode LoadDrive(XmlNode node, XmlName attributeName, string elementName)
        {
            XmlNode returnValue = null;
            XmlName search = new XmlName("id");

            // SelectFile returns "" rather than null when the property is defined nowhere, so the
            // IsNullOrEmpty test skips the whole search in that case.
            string hval = SelectFile(node, attributeName);
            if (!string.IsNullOrEmpty(hval))
            {
                if (hval.StartsWith("url("))
                    hval = hval.Substring(4, hval.Length - 5);
                if (hval.StartsWith("#"))
                    hval = hval.Substring(1);

                XmlNode parentSvg = node.ParentNode;
                while (parentSvg != null)
                {
                    for (int i = 0; i < parentSvg.ChildNodes.Count; i++)
                    {
                        // A direct child must match both the name and the id. The break inside
                        // leaves the i loop itself, ending the scan of this level at once.
                        if (parentSvg.ChildNodes[i].Name.Value == elementName)
                        {
                            //for single use elements e.g. top of drawing
                            string id = null;
                            if (parentSvg.ChildNodes[i].Attributes.TryGetValue(search, out id))
                            {
                                if (id == hval)
                                {
                                    returnValue = parentSvg.ChildNodes[i];
                                    break;
                                }
                            }
                        }

                        // Inside defs the name must match as well as the id. An element with the
                        // right id but another name is skipped; for example, a clipPath with id
                        // "m1" does not satisfy a mask lookup for "m1". The break further down
                        // leaves only the j loop.
                        if (parentSvg.ChildNodes[i].Name.Value == "defs")
                        {
                            //for multipl use elements e.g. defs element
                            XmlNode pclipPath = parentSvg.ChildNodes[i];
                            for (int j = 0; j < pclipPath.ChildNodes.Count; j++)
                            {
                                string id = null;
                                if (pclipPath.ChildNodes[j].Attributes.TryGetValue(search, out id))
                                {
                                    if (pclipPath.ChildNodes[j].Name.Value == elementName && id == hval)
                                    {
                                        returnValue = pclipPath.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (returnValue != null)
                        break;

                    parentSvg = parentSvg.ParentNode;
                }
            } //end if val not empty

            return returnValue;
        }

        /// <summary>
        /// Performs the same two-place search as LoadDrive with the element name fixed to clipPath.
        /// The reference is read only from the node's own attribute, so a clip reference given
        /// through a style or on a parent is not seen here. It returns null when the attribute is
        /// missing or nothing matches.
        /// </summary>
        internal static XmlNode IncreaseFunction(XmlNode node, XmlName attributeName)
        {
            XmlNode returnValue = null;
            XmlName search = new XmlName("id");

            string hval = null;
            if (node.Attributes.TryGetValue(attributeName, out hval))
            {
                if (hval.StartsWith("url("))
                    hval = hval.Substring(4, hval.Length - 5);
                if (hval.StartsWith("#"))
                    hval = hval.Substring(1);

                XmlNode parentSvg = node.ParentNode;
                while (parentSvg != null)
                {
                    for (int i = 0; i < parentSvg.ChildNodes.Count; i++)
                    {
                        if (parentSvg.ChildNodes[i].Name.Value == "clipPath")
                        {
                            //for single use elements
                            string id = null;
                            if (parentSvg.ChildNodes[i].Attributes.TryGetValue(search, out id))
                            {
                                if (id == hval)
                                {
                                    returnValue = parentSvg.ChildNodes[i];
                                    break;
                                }
                            }
                        }

                        if (parentSvg.ChildNodes[i].Name.Value == "defs")
                        {
                            //for multiple use elements
                            XmlNode pclipPath = parentSvg.ChildNodes[i];
                            for (int j = 0; j < pclipPath.ChildNodes.Count; j++)
                            {
                                string id = null;
                                if (pclipPath.ChildNodes[j].Attributes.TryGetValue(search, out id))
                                {
                                    if (pclipPath.ChildNodes[j].Name.Value == "clipPath" && id == hval)
                                    {
                                        returnValue = pclipPath.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (returnValue != null)
                        break;

                    parentSvg = parentSvg.ParentNode;
                }
            } //end if attribute found

            return returnValue;
        }

        /// <summary>
        /// Reads an opacity-like property through SelectFile, so it may be inherited, and returns
        /// it as a fraction. "0.4" gives 0.4, "40%" gives 40 / 100 = 0.4, a missing value gives 1,
        /// and text that does not parse, such as "half", also gives 1. The result is not clamped,
        /// so "150%" gives 1.5.
        /// </summary>
        internal static double DisconnectProject(XmlNode node, XmlName attributeName)
        {
            double returnValue = 1;
            string opacity = SelectFile(node, attributeName);
            if (!string.IsNullOrEmpty(opacity))
            {
                double cut = 1;
                if (opacity.EndsWith("%"))
                {
                    cut = 100;
                    opacity = opacity.Substring(0, opacity.Length - 1);
                }

                // Invariant culture keeps the dot as the decimal separator whatever the thread's
                // culture is. The percent sign was already removed above, so "40%" reaches this
                // line as "40".
                if (!double.TryParse(opacity, NumberStyles.Float, CultureInfo.InvariantCulture, out returnValue))
                {
                    returnValue = 1;
                }
                else
                {
                    returnValue = returnValue / cut;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Builds a PDF image only from an inline data URI held in the node's own attributeName
        /// attribute. Any other form of reference returns null. The header before the first comma
        /// must contain "base64". A PNG media type gives a PdfPngImage, jpg or jpeg gives a
        /// PdfJpegImage, and any other type leaves the result null.
        /// </summary>
        internal static PdfImage SaveIcon(XmlNode node, XmlName attributeName, string elementName)
        {
            PdfImage returnValue = null;

            XmlName search = new XmlName("id");

            string href = null;
            if (node.Attributes.TryGetValue(attributeName, out href))
            {
                //for base64 encoded data content
                if (href.StartsWith("data"))
                {
                    // Only the first comma separates the header from the payload; the header is
                    // everything up to it and the payload is everything after it.
                    // Convert.FromBase64String throws FormatException on a malformed payload, and
                    // nothing in this method catches it.
                    int start = href.IndexOf(',');
                    if (start != -1)
                    {
                        string mediaType = href.Substring(0, start);
                        string base64content = href.Substring(start + 1);

                        if (mediaType.IndexOf("base64") != -1)
                        {
                            // The decoded bytes are wrapped in a MemoryStream that is passed to
                            // the image constructor of the matching type. If neither type check
                            // passes, the stream is created but no image is built.
                            System.IO.MemoryStream mstream = new System.IO.MemoryStream(Convert.FromBase64String(base64content));
                            if (mediaType.IndexOf("image/png") != -1)
                            {
                                returnValue = new PdfPngImage(mstream);
                            }
                            if (mediaType.IndexOf("image/jpg") != -1 || mediaType.IndexOf("image/jpeg") != -1)
                            {
                                returnValue = new PdfJpegImage(mstream);
                            }
                        }
                    }
                }
            }

            // A mask is looked for only once the base image exists. The mask reference is read
            // through SelectFile inside LoadDrive, so it may be set in a style or on an ancestor,
            // and it must name a mask element.
            if (returnValue != null)
            {
                //finally look for mask
                XmlNode maskNode = LoadDrive(node, new XmlName("mask"), "mask");
                if (maskNode != null)
                {
                    if (maskNode.ChildNodes.Count > 0)
                    {
                        // Only a mask whose first child is an image element is used. That child is
                        // decoded with the same attribute name, so it too must be an inline data
                        // URI. It becomes a soft mask only with 8 bits per component and a single
                        // colour component, for example an 8-bit greyscale PNG. An RGB mask image
                        // is ignored, and the image is returned without a mask.
                        if (maskNode.ChildNodes[0].Name.Value == "image")
                        {
                            PdfImage mask = SaveIcon(maskNode.ChildNodes[0], attributeName, elementName);
                            if (mask != null)
                            {
                                if (mask.BitsPerComponent == 8)
                                {
                                    if (mask.ColorSpace.ColorComponentCount == 1)
                                    {
                                        returnValue.Mask = new PdfSoftMask(mask);
                                    }
                                }
                            }
                        }
                    }
                } //end if mask node not null
            } //end if image not null

            return returnValue;
        }

        /// <summary>
        /// Resolves a paint reference to a linearGradient or radialGradient and follows chains of
        /// xlink:href. Each call starts a fresh visited set, so a chain that loops back on itself
        /// stops instead of recursing forever.
        /// </summary>
        internal static XmlNode DeleteNetwork(XmlNode node, XmlName attributeName)
        {
            return DeleteNetwork(node, attributeName, new HashSet<XmlNode>());
        }

        /// <summary>
        /// The visited set is shared by every level of one recursive chain. A node enters the set
        /// only after it has been found.
        /// </summary>
        private static XmlNode DeleteNetwork(XmlNode node, XmlName attributeName, HashSet<XmlNode> visited)
        {
            XmlNode returnValue = null;
            XmlName search = new XmlName("id");

            string hval = null;
            if (node.Attributes.TryGetValue(attributeName, out hval))
            {
                if (hval.StartsWith("url("))
                    hval = hval.Substring(4, hval.Length - 5);
                if (hval.StartsWith("#"))
                    hval = hval.Substring(1);

                // In a recursive call the node is the referring gradient, so the href target is
                // searched among that gradient's siblings and its ancestors' children, not from
                // the shape that started the lookup.
                XmlNode parentSvg = node.ParentNode;
                while (parentSvg != null)
                {
                    for (int i = 0; i < parentSvg.ChildNodes.Count; i++)
                    {
                        // Gradients are accepted both as direct children of an ancestor and inside
                        // its defs. Any other element with the same id is ignored.
                        if (parentSvg.ChildNodes[i].Name.Value == "linearGradient" || parentSvg.ChildNodes[i].Name.Value == "radialGradient")
                        {
                            //for single use elements
                            string id = null;
                            if (parentSvg.ChildNodes[i].Attributes.TryGetValue(search, out id))
                            {
                                if (id == hval)
                                {
                                    returnValue = parentSvg.ChildNodes[i];
                                    break;
                                }
                            }
                        }

                        if (parentSvg.ChildNodes[i].Name.Value == "defs")
                        {
                            //for multiple use elements
                            XmlNode pclipPath = parentSvg.ChildNodes[i];
                            for (int j = 0; j < pclipPath.ChildNodes.Count; j++)
                            {
                                string id = null;
                                if (pclipPath.ChildNodes[j].Attributes.TryGetValue(search, out id))
                                {
                                    if (pclipPath.ChildNodes[j].Name.Value == "linearGradient" || pclipPath.ChildNodes[j].Name.Value == "radialGradient")
                                    {
                                        if (id == hval)
                                        {
                                            returnValue = pclipPath.ChildNodes[j];
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (returnValue != null)
                        break;

                    parentSvg = parentSvg.ParentNode;
                }
            } //end if attribute found

            // visited.Add returns false for a gradient already met in this chain, for example when
            // A refers to B and B refers back to A. That gradient is then returned as found,
            // without following its href again, which ends the recursion.
            if (returnValue != null && visited.Add(returnValue))
            {
                XmlName hrefName = new XmlName("xlink:href");
                // When the found gradient has its own xlink:href, the referenced gradient is
                // resolved, the referrer's geometry attributes are copied onto it, and the
                // referenced gradient is returned, so its stop children are the ones used. For
                // example, if A has x1="0.2" and an href to "#B", the result is B carrying x1 0.2.
                // If the href resolves to nothing, null is returned even though A itself was
                // found.
                if (returnValue.Attributes.ContainsKey(hrefName))
                {
                    XmlNode hrefNode = DeleteNetwork(returnValue, hrefName, visited);
                    if (hrefNode != null)
                    {
                        NavigateEditor(returnValue, hrefNode, new string[] { "gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy" });
                    }
                    returnValue = hrefNode;
                } //end if ref attribute not null
            }

            return returnValue;
        }

        /// <summary>
        /// Copies each listed attribute that exists on source onto target, overwriting the value
        /// the target already had. Listed attributes missing from source leave the target's own
        /// value untouched. The copy goes into the live node, so it persists in the tree.
        /// </summary>
        private static void NavigateEditor(XmlNode source, XmlNode target, string[] attributeNames)
        {
            for (int i = 0; i < attributeNames.Length; i++)
            {
                XmlName curr = new XmlName(attributeNames[i]);
                if (source.Attributes.ContainsKey(curr))
                {
                    target.Attributes[curr] = source.Attributes[curr];
                }
            } //end for i
        }

        /// <summary>
        /// Resolves a paint reference to a gradient and builds a pattern colour fitted to bounds.
        /// defaultColor is returned only when no gradient is found. When the gradient has no stop
        /// children, the builder returns null, and that null is returned instead of the default.
        /// The reference is read from the node's own attribute through DeleteNetwork.
        /// </summary>
        internal static PdfColor FreeQueue(XmlNode node, XmlName attributeName, PdfVisualRectangle bounds, PdfColor defaultColor)
        {
            PdfColor returnValue = defaultColor;

            XmlNode extRef = DeleteNetwork(node, attributeName);
            if (extRef != null)
            {
                if (extRef.Name.Value == "linearGradient")
                {
                    returnValue = JoinToolbox(extRef, bounds);
                }
                if (extRef.Name.Value == "radialGradient")
                {
                    returnValue = CopyImage(extRef, bounds);
                }
            } //end if valid extRef found

            return returnValue;
        }

        /// <summary>
        /// Builds an axial shading from a linearGradient. Missing x1, y1 and x2 default to 0, 0 and
        /// 1, and y2 defaults to 0, so the default runs horizontally.
        /// </summary>
        private static PdfColor JoinToolbox(XmlNode node, PdfVisualRectangle bounds)
        {
            // The out flags record whether each coordinate was written with a percent sign. They
            // are needed because UncheckNetwork returns "50%" as 50, not as 0.5, so the division
            // by 100 happens below.
            double x1 = QuoteResource(node, new XmlName("x1"), 0, out bool x1Percent);
            double y1 = QuoteResource(node, new XmlName("y1"), 0, out bool y1Percent);
            double x2 = QuoteResource(node, new XmlName("x2"), 1, out bool x2Percent);
            double y2 = QuoteResource(node, new XmlName("y2"), 0, out bool y2Percent);
            string gradientUnits = "objectBoundingBox";
            // TryGetValue writes null into gradientUnits when the attribute is missing, which
            // overwrites the initializer. Without this reassignment, the comparison below would
            // fail and a gradient without gradientUnits would not be mapped to the bounds.
            if (!node.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradientUnits))
            {
                gradientUnits = "objectBoundingBox";
            }

            //update gradient unit type and transform to normalized values in case of objectBoundingBox
            if (gradientUnits == "objectBoundingBox")
            {
                // Bounding-box units map fractions onto the shape's rectangle. With bounds Left
                // 10, Top 20, Width 100, Height 50 and the defaults x1 0, x2 1, the start is (10,
                // 20) and the end is (110, 20). An x1 of "25%" gives 10 + 100 * 0.25 = 35. In any
                // other unit the numbers are used as read.
                x1 = bounds.Left + bounds.Width * (x1Percent ? x1 / 100 : x1);
                y1 = bounds.Top + bounds.Height * (y1Percent ? y1 / 100 : y1);
                x2 = bounds.Left + bounds.Width * (x2Percent ? x2 / 100 : x2);
                y2 = bounds.Top + bounds.Height * (y2Percent ? y2 / 100 : y2);
            }

            // A gradient without stop children yields no function, and the null return here is
            // what FreeQueue passes back instead of its default.
            PdfFunction function = CheckEmulator(node);
            if (function == null)
            {
                return null;
            }
            // The start and end are extended so the first and last colours continue beyond the two
            // end points. The colour space is fixed to RGB, so each function output is read as an
            // RGB triple.
            PdfPatternColor returnValue = new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
            {
                ExtendStart = true,
                ExtendEnd = true,
                ColorSpace = PdfRgbColorSpace.Instance,
                Function = function,
                StartPoint = new PdfPoint(x1, y1),
                EndPoint = new PdfPoint(x2, y2)
            })));
            return returnValue;
        }

        /// <summary>
        /// Builds a radial shading from a radialGradient, with defaults cx 0, cy 0 and r 0.5.
        /// Coordinates go through QuoteResource without percent flags, and the same gradientUnits
        /// fallback as JoinToolbox applies. Like the linear case, it returns null when the gradient
        /// has no stops.
        /// </summary>
        private static PdfColor CopyImage(XmlNode node, PdfVisualRectangle bounds)
        {
            double cx = QuoteResource(node, new XmlName("cx"), 0);
            double cy = QuoteResource(node, new XmlName("cy"), 0);
            double r = QuoteResource(node, new XmlName("r"), 0.5);
            // fx and fy default to the cx and cy just read, so an unset focus coincides with the
            // centre. Both pass through the same bounds formula below, so they remain equal after
            // mapping.
            double fx = QuoteResource(node, new XmlName("fx"), cx);
            double fy = QuoteResource(node, new XmlName("fy"), cy);
            string gradientUnits = "objectBoundingBox";
            if (!node.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradientUnits))
            {
                gradientUnits = "objectBoundingBox";
            }

            //update gradient unit type and transform to normalized values in case of objectBoundingBox
            if (gradientUnits == "objectBoundingBox")
            {
                // With bounds Left 0, Top 0, Width 200, Height 100 and cx 0.5, cy 0.5, r 0.5, the
                // centre becomes (100, 50) and the radius 200 * 0.5 = 100. The radius is scaled by
                // the width alone, whatever the height is.
                cx = bounds.Left + bounds.Width * cx;
                cy = bounds.Top + bounds.Height * cy;
                r = bounds.Width * r;
                fx = bounds.Left + bounds.Width * fx;
                fy = bounds.Top + bounds.Height * fy;
            }

            PdfFunction function = CheckEmulator(node);
            if (function == null)
            {
                return null;
            }
            // The start circle sits at the focus with radius 0 and the end circle at the centre
            // with radius r, so colours spread outward from the focus point to the rim. Both
            // extend flags carry the end colours past the two circles.
            PdfPatternColor returnValue = new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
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
            return returnValue;
        }

        /// <summary>
        /// Builds the colour function for a gradient from its children in document order. Every
        /// child is treated as a stop; its name is not checked. Offsets pass through
        /// UncheckNetwork, and percent values are divided by 100, so "40%" gives 0.4. A missing
        /// offset counts as 0 and a missing stop-color as black. Offsets are neither sorted nor
        /// clamped.
        /// </summary>
        private static PdfFunction CheckEmulator(XmlNode node)
        {
            PdfFunction returnValue = null;
            List<double> dstops = new List<double>();
            List<PdfColor> colorstops = new List<PdfColor>();

            bool isPercent = false;
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode stop = node.ChildNodes[i];
                double offset = QuoteResource(stop, new XmlName("offset"), 0, out isPercent);
                if (isPercent)
                {
                    offset = offset / 100;
                }

                dstops.Add(offset);

                PdfColor stopColor = OrderPage(stop, new XmlName("stop-color"), PdfRgbColor.Black);
                colorstops.Add(stopColor);
            } //end for i

            // A gradient with no stop children has no colours, so no function is built.
            if (dstops.Count == 0)
            {
                return null;
            }
            // Pads the stop list to cover 0 to 1. If the first offset is above 0, its colour is
            // repeated at 0; if the last offset is below 1, its colour is repeated at 1. A single
            // red stop at 0.5 becomes offsets 0, 0.5 and 1, all red. Stops already at 0 and 1 are
            // left unchanged.
            if (dstops[0] > 0)
            {
                dstops.Insert(0, 0);
                colorstops.Insert(0, colorstops[0]);
            }
            if (dstops[dstops.Count - 1] < 1)
            {
                dstops.Add(1);
                colorstops.Add(colorstops[colorstops.Count - 1]);
            }

            // Exactly two stops after padding give a single linear interpolation, with exponent 1,
            // from the first colour to the second over 0 to 1. A lone stop at 0 is padded to
            // offsets 0 and 1 with the same colour, which gives a constant colour function.
            if (dstops.Count == 2)
            {
                PdfExponentialFunction function = new PdfExponentialFunction();
                function.Exponent = 1;
                function.Domain = new double[] { 0, 1 };
                function.C0 = colorstops[0].SearchPlugin;
                function.C1 = colorstops[1].SearchPlugin;
                returnValue = function;
            }
            else
            {
                // With three or more stops, one linear sub-function is built per pair of
                // neighbours, each encoded 0 to 1, and they are stitched at the inner offsets. For
                // example, red at 0.2 and blue at 0.8 are padded to 0, 0.2, 0.8 and 1 with red,
                // red, blue, blue. That gives three sub-functions (red to red, red to blue, blue
                // to blue), Encode [0,1,0,1,0,1] and Bounds [0.2, 0.8].
                PdfStitchingFunction stitchingFunction = new PdfStitchingFunction();
                stitchingFunction.Domain = new double[] { 0, 1 };

                List<double> encode = new List<double>();

                for (int i = 0; i < colorstops.Count - 1; i++)
                {
                    PdfExponentialFunction sub = new PdfExponentialFunction();
                    sub.Exponent = 1;
                    sub.Domain = new double[] { 0, 1 };
                    sub.C0 = colorstops[i].SearchPlugin;
                    sub.C1 = colorstops[i + 1].SearchPlugin;
                    stitchingFunction.Functions.Add(sub);

                    encode.Add(0);
                    encode.Add(1);
                }
                stitchingFunction.Encode = encode.ToArray();

                // Bounds must list only the inner break points, one fewer than the number of
                // sub-functions, so the padded 0 and 1 at either end are removed before the array
                // is built.
                dstops.RemoveAt(dstops.Count - 1);
                dstops.RemoveAt(0);
                stitchingFunction.Bounds = dstops.ToArray();

                returnValue = stitchingFunction;
            }

            return returnValue;
        }

        /// <summary>
        /// Builds the pen and brush for a shape. Every property is resolved through SelectFile, so
        /// it may come from attributes, styles, CSS or ancestors. The pen is null when the stroke
        /// is unset, "none" or an unresolved url, or when the width is 0. The brush is null when
        /// the fill is "none", is an unresolved url, or has fill-opacity exactly 0. An unset fill
        /// defaults to black; an unset stroke draws nothing.
        /// </summary>
        internal static void ExtractSelection(XmlNode node, XmlName strokeName, XmlName fillName, PdfVisualRectangle bounds, out PdfPen pen, out PdfBrush brush)
        {
            PdfColor strokeColor = null;
            string strokeVal = SelectFile(node, strokeName);
            // FreeQueue takes the url from the node's own stroke attribute, not from strokeVal, so
            // the gradient is found only when the url is set directly on this node. Otherwise the
            // stroke colour ends up null and no pen is made.
            if (strokeVal.StartsWith("url"))
            {
                strokeColor = FreeQueue(node, strokeName, bounds, null);
            }
            else
            {
                strokeColor = SearchPlugin(strokeVal, null);
            }

            // The width goes through UncheckNetwork, so units are converted: "2mm" becomes about
            // 5.67 and "1in" becomes 72. An empty value keeps the width at 1.
            string wout = SelectFile(node, new XmlName("stroke-width"));
            double strokeWidth = 1;
            if (wout.Length > 0)
            {
                strokeWidth = UncheckNetwork(wout, strokeWidth);
            }

            string linecapVal = SelectFile(node, new XmlName("stroke-linecap"));
            PdfLineCap lineCap = PdfLineCap.Flat;
            if (linecapVal.Length > 0)
            {
                // "butt" and any unknown or differently cased keyword keep Flat, the default
                // passed in.
                lineCap = DeployAddin(linecapVal, lineCap);
            }

            string linejoinVal = SelectFile(node, new XmlName("stroke-linejoin"));
            PdfLineJoin lineJoin = PdfLineJoin.Miter;
            if (linejoinVal.Length > 0)
            {
                lineJoin = SplitTemplate(linejoinVal, lineJoin);
            }

            string dashOffsetVal = SelectFile(node, new XmlName("stroke-dashoffset"));
            double dashOffset = 0;
            if (dashOffsetVal.Length > 0)
            {
                // If the offset does not parse, TryParse writes 0 into dashOffset, so the dash
                // starts unshifted.
                double.TryParse(dashOffsetVal, NumberStyles.Float, CultureInfo.InvariantCulture, out dashOffset);
            }

            string dasharrayVal = SelectFile(node, new XmlName("stroke-dasharray"));
            double[] dasharray = null;
            if (dasharrayVal.Length > 0)
            {
                List<double> vals = new List<double>(8);
                // Splits on commas and spaces, so "5, 3" yields "5", "" and "3". The empty piece
                // fails TryParse and is dropped, leaving [5, 3]. Units are not converted here, so
                // "5px" is dropped as well. If no piece parses, the result is an empty array
                // rather than null.
                string[] arrVals = dasharrayVal.Split(new char[] { ',', ' ' });
                double opacity = 0;
                for (int i = 0; i < arrVals.Length; i++)
                {
                    if (double.TryParse(arrVals[i], NumberStyles.Float, CultureInfo.InvariantCulture, out opacity))
                    {
                        vals.Add(opacity);
                    }
                }
                dasharray = vals.ToArray();
            }

            PdfColor fillColor = PdfRgbColor.Black;
            string fillVal = SelectFile(node, fillName);
            if (fillVal.StartsWith("url"))
            {
                // As with the stroke, the url is looked up in the node's own fill attribute. When
                // no gradient is found, the fill becomes null and no brush is created.
                fillColor = FreeQueue(node, fillName, bounds, null);
            }
            else
            {
                fillColor = SearchPlugin(fillVal, PdfRgbColor.Black);
            }

            // fill-opacity only decides whether the shape is filled at all. Only a value that
            // parses to exactly 0 removes the brush; any other value, such as 0.5, is not applied
            // to the colour here.
            string opacityVal = SelectFile(node, new XmlName("fill-opacity"));
            double opacityPercentage = 1;
            if (opacityVal.Length > 0)
            {
                if (!double.TryParse(opacityVal, NumberStyles.Float, CultureInfo.InvariantCulture, out opacityPercentage))
                {
                    opacityPercentage = 1;
                }
            }
            if (opacityPercentage == 0)//dont fill if percentage is 0
            {
                fillColor = null;
            }

            // A colour in a pattern colour space is cast to PdfPatternColor and wrapped in a
            // PdfPatternBrush or PdfPatternPen, so gradients built by FreeQueue take that path.
            // Plain colours get an ordinary PdfBrush or PdfPen.
            brush = fillColor != null ? (fillColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillColor) : new PdfPatternBrush(fillColor as PdfPatternColor)) : null;
            pen = (strokeColor != null && strokeWidth != 0) ? (strokeColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(strokeColor, strokeWidth) : new PdfPatternPen(strokeColor as PdfPatternColor, strokeWidth)) : null;
            // Cap, join and dash settings are applied only when a pen exists. When
            // stroke-dasharray is unset, the pen receives a null DashPattern.
            if (pen != null)
            {
                pen.LineCap = lineCap;
                pen.LineJoin = lineJoin;
                pen.DashOffset = dashOffset;
                pen.DashPattern = dasharray;
            }
        }

        /// <summary>
        /// Maps an SVG line-cap keyword to the PDF cap. "butt" and any unrecognised or differently
        /// cased text return defaultValue unchanged, so the result for "butt" depends on the
        /// default passed in, which is Flat in ExtractSelection.
        /// </summary>
        internal static PdfLineCap DeployAddin(string value, PdfLineCap defaultValue)
        {
            switch (value)
            {
                case "butt":
                    break;
                case "round":
                    defaultValue = PdfLineCap.Round;
                    break;
                case "square":
                    defaultValue = PdfLineCap.Square;
                    break;
            } //end switch

            return defaultValue;
        }

        /// <summary>
        /// Maps an SVG line-join keyword to the PDF join. "miter" and any unrecognised or
        /// differently cased text return defaultValue unchanged, which ExtractSelection sets to
        /// Miter.
        /// </summary>
        internal static PdfLineJoin SplitTemplate(string value, PdfLineJoin defaultValue)
        {
            switch (value)
            {
                case "miter":
                    break;
                case "round":
                    defaultValue = PdfLineJoin.Round;
                    break;
                case "bevel":
                    defaultValue = PdfLineJoin.Bevel;
                    break;
            } //end switch

            return defaultValue;
        }

        /// <summary>
        /// Delegates to the three-argument overload and discards the percent flag, so "50%" comes
        /// back as 50 and the caller cannot tell it was a percentage.
        /// </summary>
        internal static double UncheckNetwork(string value, double defaultValue)
        {
            return UncheckNetwork(value, 0, out bool _);
        }

        /// <summary>
        /// Parses a length into a number in the scale where 1in equals 72. The text is trimmed, one
        /// trailing percent sign is removed, and then at most one unit suffix. So "2cm" gives about
        /// 56.69, "3mm" about 8.50, "1in" gives 72, "12px", "12pt" and "12em" each give 12, and
        /// "50%" gives 50 with isPercent set.
        /// </summary>
        internal static double UncheckNetwork(string value, double defaultValue, out bool isPercent)
        {
            isPercent = false;

            double val = defaultValue;

            double multiplier = 1;

            value = value.Trim();
            if (value.EndsWith("%"))
            {
                multiplier = 1;
                isPercent = true;
                value = value.Substring(0, value.Length - 1);
            }
            if (value.EndsWith("cm"))
            {
                multiplier = 28.346456692913385;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("mm"))
            {
                multiplier = 2.834645669291339;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("in"))
            {
                multiplier = 72;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("px"))
            {
                multiplier = 1;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("pt") || value.EndsWith("em"))
            {
                multiplier = 1;
                value = value.Substring(0, value.Length - 2);
            }

            // On failure TryParse writes 0 into val, so text such as "auto" returns 0 whatever
            // defaultValue was. The multiplier is still applied, but 0 times anything stays 0.
            bool parseResult = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
            return val * multiplier;
        }

        /// <summary>
        /// Reads a number from the node's own attribute, without styles or inheritance, for callers
        /// that do not need to know whether it was a percentage.
        /// </summary>
        internal static double QuoteResource(XmlNode node, XmlName attributeName, double defaultValue)
        {
            bool isPercent = false;
            return QuoteResource(node, attributeName, defaultValue, out isPercent);
        }

        /// <summary>
        /// A missing attribute returns defaultValue untouched with isPercent false. A present
        /// attribute is parsed by UncheckNetwork even when it is empty, and in that case the result
        /// is 0.
        /// </summary>
        internal static double QuoteResource(XmlNode node, XmlName attributeName, double defaultValue, out bool isPercent)
        {
            isPercent = false;
            double returnValue = defaultValue;
            string val = null;
            if (node.Attributes.TryGetValue(attributeName, out val))
            {
                returnValue = UncheckNetwork(val, defaultValue, out isPercent);
            }
            return returnValue;
        }

        /// <summary>
        /// Splits the attribute on spaces and semicolons and converts each piece with
        /// UncheckNetwork, so "1 2;3" gives [1, 2, 3]. A double space yields an empty piece, which
        /// becomes 0. When the attribute is absent, the defaultValue array itself is returned, not
        /// a copy.
        /// </summary>
        internal static double[] BatchBuildComponent(XmlNode node, XmlName attributeName, double[] defaultValue)
        {
            double[] result = defaultValue;

            string val = null;
            if (node.Attributes.TryGetValue(attributeName, out val))
            {
                string[] valParts = val.Split(new char[] { ' ', ';' });
                result = new double[valParts.Length];
                for (int i = 0; i < valParts.Length; i++)
                {
                    result[i] = UncheckNetwork(valParts[i], double.NaN);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads a colour from the node's own attribute only. When the attribute is absent,
        /// defaultColor is returned. "none" gives null, and unrecognised text falls back to
        /// defaultColor through SearchPlugin.
        /// </summary>
        internal static PdfColor OrderPage(XmlNode node, XmlName attributeName, PdfColor defaultColor)
        {
            PdfColor returnValue = defaultColor;

            string val = null;
            if (node.Attributes.TryGetValue(attributeName, out val))
            {
                returnValue = SearchPlugin(val, returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Parses colour text after trimming. "none" gives null and an empty string gives
        /// defaultColor. It accepts hex forms starting with "#", rgb(...) with three integers, and
        /// the listed lowercase colour names matched exactly. Anything else, including a name in
        /// capitals, returns defaultColor.
        /// </summary>
        internal static PdfColor SearchPlugin(string value, PdfColor defaultColor)
        {
            PdfColor returnValue = defaultColor;
            value = value.Trim();
            if (value == "none")
            {
                returnValue = null;
            }
            else if (value != "")
            {
                if (value.StartsWith("#"))
                {
                    int r = 0;
                    int g = 0;
                    int b = 0;

                    // Only a seven-character value uses two digits per channel; any other length
                    // reads one digit for each of the first three places after the "#". So
                    // "#ff8000" gives 255, 128, 0. For "#f0a", f = 15 becomes 15 * 16 + 15 = 255,
                    // 0 stays 0, and a = 10 becomes 170, giving 255, 0, 170.
                    int divideFactor = (value.Length == 7 ? 2 : 1);

                    int.TryParse(value.Substring(1, divideFactor), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);
                    int.TryParse(value.Substring(1 + divideFactor, divideFactor), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);
                    int.TryParse(value.Substring(1 + 2 * divideFactor, divideFactor), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);
                    // Multiplying a single digit d by 16 and adding d gives the same value as
                    // writing the digit twice, so 0xA becomes 0xAA, which is 170.
                    if (divideFactor == 1)
                    {
                        r = (r * 16) + r;
                        g = (g * 16) + g;
                        b = (b * 16) + b;
                    }
                    returnValue = new PdfRgbColor((byte)r, (byte)g, (byte)b);
                }
                else if (value.StartsWith("rgb"))
                {
                    // Drops the "rgb" prefix, removes the parentheses and splits on commas while
                    // dropping empty parts. "rgb(10, 20, 30)" yields "10", " 20" and " 30"; the
                    // Integer style allows surrounding whitespace, so the result is 10, 20, 30.
                    // Exactly three parts are required; otherwise defaultColor is kept. A part
                    // that is not an integer becomes 0.
                    value = value.Substring(3);
                    value = value.Replace("(", "");
                    value = value.Replace(")", "");
                    string[] rgb = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (rgb.Length == 3)
                    {
                        int r = 0;
                        int g = 0;
                        int b = 0;
                        int.TryParse(rgb[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out r);
                        int.TryParse(rgb[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out g);
                        int.TryParse(rgb[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out b);

                        returnValue = new PdfRgbColor((byte)r, (byte)g, (byte)b);
                    }
                }
                else if (value == "aliceblue") { returnValue = new PdfRgbColor(240, 248, 255); }
                else if (value == "antiquewhite") { returnValue = new PdfRgbColor(250, 235, 215); }
                else if (value == "aqua") { returnValue = new PdfRgbColor(0, 255, 255); }
                else if (value == "aquamarine") { returnValue = new PdfRgbColor(127, 255, 212); }
                else if (value == "azure") { returnValue = new PdfRgbColor(240, 255, 255); }
                else if (value == "beige") { returnValue = new PdfRgbColor(245, 245, 220); }
                else if (value == "bisque") { returnValue = new PdfRgbColor(255, 228, 196); }
                else if (value == "black") { returnValue = new PdfRgbColor(0, 0, 0); }
                else if (value == "blanchedalmond") { returnValue = new PdfRgbColor(255, 235, 205); }
                else if (value == "blue") { returnValue = new PdfRgbColor(0, 0, 255); }
                else if (value == "blueviolet") { returnValue = new PdfRgbColor(138, 43, 226); }
                else if (value == "brown") { returnValue = new PdfRgbColor(165, 42, 42); }
                else if (value == "burlywood") { returnValue = new PdfRgbColor(222, 184, 135); }
                else if (value == "cadetblue") { returnValue = new PdfRgbColor(95, 158, 160); }
                else if (value == "chartreuse") { returnValue = new PdfRgbColor(127, 255, 0); }
                else if (value == "chocolate") { returnValue = new PdfRgbColor(210, 105, 30); }
                else if (value == "coral") { returnValue = new PdfRgbColor(255, 127, 80); }
                else if (value == "cornflowerblue") { returnValue = new PdfRgbColor(100, 149, 237); }
                else if (value == "cornsilk") { returnValue = new PdfRgbColor(255, 248, 220); }
                else if (value == "crimson") { returnValue = new PdfRgbColor(220, 20, 60); }
                else if (value == "cyan") { returnValue = new PdfRgbColor(0, 255, 255); }
                else if (value == "darkblue") { returnValue = new PdfRgbColor(0, 0, 139); }
                else if (value == "darkcyan") { returnValue = new PdfRgbColor(0, 139, 139); }
                else if (value == "darkgoldenrod") { returnValue = new PdfRgbColor(184, 134, 11); }
                else if (value == "darkgray") { returnValue = new PdfRgbColor(169, 169, 169); }
                else if (value == "darkgreen") { returnValue = new PdfRgbColor(0, 100, 0); }
                else if (value == "darkgrey") { returnValue = new PdfRgbColor(169, 169, 169); }
                else if (value == "darkkhaki") { returnValue = new PdfRgbColor(189, 183, 107); }
                else if (value == "darkmagenta") { returnValue = new PdfRgbColor(139, 0, 139); }
                else if (value == "darkolivegreen") { returnValue = new PdfRgbColor(85, 107, 47); }
                else if (value == "darkorange") { returnValue = new PdfRgbColor(255, 140, 0); }
                else if (value == "darkorchid") { returnValue = new PdfRgbColor(153, 50, 204); }
                else if (value == "darkred") { returnValue = new PdfRgbColor(139, 0, 0); }
                else if (value == "darksalmon") { returnValue = new PdfRgbColor(233, 150, 122); }
                else if (value == "darkseagreen") { returnValue = new PdfRgbColor(143, 188, 143); }
                else if (value == "darkslateblue") { returnValue = new PdfRgbColor(72, 61, 139); }
                else if (value == "darkslategray") { returnValue = new PdfRgbColor(47, 79, 79); }
                else if (value == "darkslategrey") { returnValue = new PdfRgbColor(47, 79, 79); }
                else if (value == "darkturquoise") { returnValue = new PdfRgbColor(0, 206, 209); }
                else if (value == "darkviolet") { returnValue = new PdfRgbColor(148, 0, 211); }
                else if (value == "deeppink") { returnValue = new PdfRgbColor(255, 20, 147); }
                else if (value == "deepskyblue") { returnValue = new PdfRgbColor(0, 191, 255); }
                else if (value == "dimgray") { returnValue = new PdfRgbColor(105, 105, 105); }
                else if (value == "dimgrey") { returnValue = new PdfRgbColor(105, 105, 105); }
                else if (value == "dodgerblue") { returnValue = new PdfRgbColor(30, 144, 255); }
                else if (value == "firebrick") { returnValue = new PdfRgbColor(178, 34, 34); }
                else if (value == "floralwhite") { returnValue = new PdfRgbColor(255, 250, 240); }
                else if (value == "forestgreen") { returnValue = new PdfRgbColor(34, 139, 34); }
                else if (value == "fuchsia") { returnValue = new PdfRgbColor(255, 0, 255); }
                else if (value == "gainsboro") { returnValue = new PdfRgbColor(220, 220, 220); }
                else if (value == "ghostwhite") { returnValue = new PdfRgbColor(248, 248, 255); }
                else if (value == "gold") { returnValue = new PdfRgbColor(255, 215, 0); }
                else if (value == "goldenrod") { returnValue = new PdfRgbColor(218, 165, 32); }
                else if (value == "gray") { returnValue = new PdfRgbColor(128, 128, 128); }
                else if (value == "green") { returnValue = new PdfRgbColor(0, 128, 0); }
                else if (value == "greenyellow") { returnValue = new PdfRgbColor(173, 255, 47); }
                else if (value == "grey") { returnValue = new PdfRgbColor(128, 128, 128); }
                else if (value == "honeydew") { returnValue = new PdfRgbColor(240, 255, 240); }
                else if (value == "hotpink") { returnValue = new PdfRgbColor(255, 105, 180); }
                else if (value == "indianred") { returnValue = new PdfRgbColor(205, 92, 92); }
                else if (value == "indigo") { returnValue = new PdfRgbColor(75, 0, 130); }
                else if (value == "ivory") { returnValue = new PdfRgbColor(255, 255, 240); }
                else if (value == "khaki") { returnValue = new PdfRgbColor(240, 230, 140); }
                else if (value == "lavender") { returnValue = new PdfRgbColor(230, 230, 250); }
                else if (value == "lavenderblush") { returnValue = new PdfRgbColor(255, 240, 245); }
                else if (value == "lawngreen") { returnValue = new PdfRgbColor(124, 252, 0); }
                else if (value == "lemonchiffon") { returnValue = new PdfRgbColor(255, 250, 205); }
                else if (value == "lightblue") { returnValue = new PdfRgbColor(173, 216, 230); }
                else if (value == "lightcoral") { returnValue = new PdfRgbColor(240, 128, 128); }
                else if (value == "lightcyan") { returnValue = new PdfRgbColor(224, 255, 255); }
                else if (value == "lightgoldenrodyellow") { returnValue = new PdfRgbColor(250, 250, 210); }
                else if (value == "lightgray") { returnValue = new PdfRgbColor(211, 211, 211); }
                else if (value == "lightgreen") { returnValue = new PdfRgbColor(144, 238, 144); }
                else if (value == "lightgrey") { returnValue = new PdfRgbColor(211, 211, 211); }
                else if (value == "lightpink") { returnValue = new PdfRgbColor(255, 182, 193); }
                else if (value == "lightsalmon") { returnValue = new PdfRgbColor(255, 160, 122); }
                else if (value == "lightseagreen") { returnValue = new PdfRgbColor(32, 178, 170); }
                else if (value == "lightskyblue") { returnValue = new PdfRgbColor(135, 206, 250); }
                else if (value == "lightslategray") { returnValue = new PdfRgbColor(119, 136, 153); }
                else if (value == "lightslategrey") { returnValue = new PdfRgbColor(119, 136, 153); }
                else if (value == "lightsteelblue") { returnValue = new PdfRgbColor(176, 196, 222); }
                else if (value == "lightyellow") { returnValue = new PdfRgbColor(255, 255, 224); }
                else if (value == "lime") { returnValue = new PdfRgbColor(0, 255, 0); }
                else if (value == "limegreen") { returnValue = new PdfRgbColor(50, 205, 50); }
                else if (value == "linen") { returnValue = new PdfRgbColor(250, 240, 230); }
                else if (value == "magenta") { returnValue = new PdfRgbColor(255, 0, 255); }
                else if (value == "maroon") { returnValue = new PdfRgbColor(128, 0, 0); }
                else if (value == "mediumaquamarine") { returnValue = new PdfRgbColor(102, 205, 170); }
                else if (value == "mediumblue") { returnValue = new PdfRgbColor(0, 0, 205); }
                else if (value == "mediumorchid") { returnValue = new PdfRgbColor(186, 85, 211); }
                else if (value == "mediumpurple") { returnValue = new PdfRgbColor(147, 112, 219); }
                else if (value == "mediumseagreen") { returnValue = new PdfRgbColor(60, 179, 113); }
                else if (value == "mediumslateblue") { returnValue = new PdfRgbColor(123, 104, 238); }
                else if (value == "mediumspringgreen") { returnValue = new PdfRgbColor(0, 250, 154); }
                else if (value == "mediumturquoise") { returnValue = new PdfRgbColor(72, 209, 204); }
                else if (value == "mediumvioletred") { returnValue = new PdfRgbColor(199, 21, 133); }
                else if (value == "midnightblue") { returnValue = new PdfRgbColor(25, 25, 112); }
                else if (value == "mintcream") { returnValue = new PdfRgbColor(245, 255, 250); }
                else if (value == "mistyrose") { returnValue = new PdfRgbColor(255, 228, 225); }
                else if (value == "moccasin") { returnValue = new PdfRgbColor(255, 228, 181); }
                else if (value == "navajowhite") { returnValue = new PdfRgbColor(255, 222, 173); }
                else if (value == "navy") { returnValue = new PdfRgbColor(0, 0, 128); }
                else if (value == "oldlace") { returnValue = new PdfRgbColor(253, 245, 230); }
                else if (value == "olive") { returnValue = new PdfRgbColor(128, 128, 0); }
                else if (value == "olivedrab") { returnValue = new PdfRgbColor(107, 142, 35); }
                else if (value == "orange") { returnValue = new PdfRgbColor(255, 165, 0); }
                else if (value == "orangered") { returnValue = new PdfRgbColor(255, 69, 0); }
                else if (value == "orchid") { returnValue = new PdfRgbColor(218, 112, 214); }
                else if (value == "palegoldenrod") { returnValue = new PdfRgbColor(238, 232, 170); }
                else if (value == "palegreen") { returnValue = new PdfRgbColor(152, 251, 152); }
                else if (value == "paleturquoise") { returnValue = new PdfRgbColor(175, 238, 238); }
                else if (value == "palevioletred") { returnValue = new PdfRgbColor(219, 112, 147); }
                else if (value == "papayawhip") { returnValue = new PdfRgbColor(255, 239, 213); }
                else if (value == "peachpuff") { returnValue = new PdfRgbColor(255, 218, 185); }
                else if (value == "peru") { returnValue = new PdfRgbColor(205, 133, 63); }
                else if (value == "pink") { returnValue = new PdfRgbColor(255, 192, 203); }
                else if (value == "plum") { returnValue = new PdfRgbColor(221, 160, 221); }
                else if (value == "powderblue") { returnValue = new PdfRgbColor(176, 224, 230); }
                else if (value == "purple") { returnValue = new PdfRgbColor(128, 0, 128); }
                else if (value == "red") { returnValue = new PdfRgbColor(255, 0, 0); }
                else if (value == "rosybrown") { returnValue = new PdfRgbColor(188, 143, 143); }
                else if (value == "royalblue") { returnValue = new PdfRgbColor(65, 105, 225); }
                else if (value == "saddlebrown") { returnValue = new PdfRgbColor(139, 69, 19); }
                else if (value == "salmon") { returnValue = new PdfRgbColor(250, 128, 114); }
                else if (value == "sandybrown") { returnValue = new PdfRgbColor(244, 164, 96); }
                else if (value == "seagreen") { returnValue = new PdfRgbColor(46, 139, 87); }
                else if (value == "seashell") { returnValue = new PdfRgbColor(255, 245, 238); }
                else if (value == "sienna") { returnValue = new PdfRgbColor(160, 82, 45); }
                else if (value == "silver") { returnValue = new PdfRgbColor(192, 192, 192); }
                else if (value == "skyblue") { returnValue = new PdfRgbColor(135, 206, 235); }
                else if (value == "slateblue") { returnValue = new PdfRgbColor(106, 90, 205); }
                else if (value == "slategray") { returnValue = new PdfRgbColor(112, 128, 144); }
                else if (value == "slategrey") { returnValue = new PdfRgbColor(112, 128, 144); }
                else if (value == "snow") { returnValue = new PdfRgbColor(255, 250, 250); }
                else if (value == "springgreen") { returnValue = new PdfRgbColor(0, 255, 127); }
                else if (value == "steelblue") { returnValue = new PdfRgbColor(70, 130, 180); }
                else if (value == "tan") { returnValue = new PdfRgbColor(210, 180, 140); }
                else if (value == "teal") { returnValue = new PdfRgbColor(0, 128, 128); }
                else if (value == "thistle") { returnValue = new PdfRgbColor(216, 191, 216); }
                else if (value == "tomato") { returnValue = new PdfRgbColor(255, 99, 71); }
                else if (value == "turquoise") { returnValue = new PdfRgbColor(64, 224, 208); }
                else if (value == "violet") { returnValue = new PdfRgbColor(238, 130, 238); }
                else if (value == "wheat") { returnValue = new PdfRgbColor(245, 222, 179); }
                else if (value == "white") { returnValue = new PdfRgbColor(255, 255, 255); }
                else if (value == "whitesmoke") { returnValue = new PdfRgbColor(245, 245, 245); }
                else if (value == "yellow") { returnValue = new PdfRgbColor(255, 255, 0); }
                else if (value == "yellowgreen") { returnValue = new PdfRgbColor(154, 205, 50); }
            } //end if val not empty

            return returnValue;
        }

        /// <summary>
        /// Parses an inline style declaration into property and value pairs. "fill:red; stroke :
        /// blue;" gives fill → red and stroke → blue. The empty piece after the last semicolon is
        /// skipped because its key is empty, and a later duplicate key overwrites an earlier one.
        /// For a value containing a colon, only the text between the first and second colons is
        /// kept, so "a:b:c" gives a → b.
        /// </summary>
        internal static Dictionary<string, string> BuildActivator(string style)
        {
            Dictionary<string, string> returnValue = new Dictionary<string, string>();
            string[] values = style.Split(new char[] { ';' });

            string key = "";
            for (int i = 0; i < values.Length; i++)
            {
                string[] pair = values[i].Split(new char[] { ':' });
                key = pair[0].Trim();
                if (key != "")
                {
                    returnValue[key] = pair[1].Trim();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Parses a transform list into one PdfMatrix by calling its Translate, Rotate, Scale and
        /// Multiply in the order the functions are written. It returns null when the attribute is
        /// absent. When the attribute is present but names no recognised function, the matrix is
        /// returned as the parameterless constructor made it.
        /// </summary>
        internal static PdfMatrix UpdateFile(XmlNode node, XmlName attributeName)
        {
            PdfMatrix returnValue = null;
            string transformVal = null;
            if (node.Attributes.TryGetValue(attributeName, out transformVal))
            {
                returnValue = new PdfMatrix();
                // Splitting on both parentheses gives alternating names and argument lists:
                // "translate(10,20) scale(2)" gives "translate", "10,20", " scale" and "2", and
                // the empty piece after the last ")" is dropped. Names are trimmed inside the
                // loop. The bound Length - 1 skips a final name that has no argument piece after
                // it.
                string[] parts = transformVal.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < parts.Length - 1; i += 2)//ignore the last part
                {
                    string transformType = parts[i].Trim();
                    if (transformType == "translate")
                    {
                        // tx and ty go through UncheckNetwork, so they may carry units. With a
                        // single argument, as in "translate(5)", ty stays 0.
                        string[] attribs = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double tx = UncheckNetwork(attribs[0], 0);
                        double ty = 0;
                        if (attribs.Length > 1)
                        {
                            ty = UncheckNetwork(attribs[1], 0);
                        }
                        returnValue.Translate(tx, ty);
                    }
                    else if (transformType == "rotate")
                    {
                        string[] attribs = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double angle = 0;
                        // Only the first number is read, as degrees. If it does not parse,
                        // TryParse leaves the angle at 0.
                        double.TryParse(attribs[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out angle);
                        returnValue.Rotate(angle);
                    }
                    else if (transformType == "scale")
                    {
                        string[] attribs = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double sx = 1;
                        double.TryParse(attribs[0], NumberStyles.Float, CultureInfo.InvariantCulture, out sx);
                        // A single argument scales both axes equally: "scale(2)" gives 2, 2, while
                        // "scale(2 3)" gives 2, 3.
                        double sy = sx;
                        if (attribs.Length > 1)
                        {
                            sy = 1;
                            double.TryParse(attribs[1], NumberStyles.Float, CultureInfo.InvariantCulture, out sy);
                        }
                        returnValue.Scale(sx, sy);
                    }
                    else if (transformType == "matrix")
                    {
                        string[] attribs = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // The six arguments of matrix(a b c d e f) map in order to m11, m12, m21,
                        // m22, dx and dy. The values b, c, e and f go through UncheckNetwork and
                        // may carry units; a and d are parsed as plain numbers.
                        double m11 = 1;
                        double.TryParse(attribs[0], NumberStyles.Float, CultureInfo.InvariantCulture, out m11);
                        double m12 = UncheckNetwork(attribs[1], 0);
                        double m21 = UncheckNetwork(attribs[2], 0);
                        double m22 = 1;
                        double.TryParse(attribs[3], NumberStyles.Float, CultureInfo.InvariantCulture, out m22);
                        double dx = UncheckNetwork(attribs[4], 0);
                        double dy = UncheckNetwork(attribs[5], 0);
                        returnValue.Multiply(new PdfMatrix(m11, m12, m21, m22, dx, dy));
                    }
                } //end for i
            } //end if transform not null

            return returnValue;
        }

        /// <summary>
        /// Resolves a presentation property as text by walking from the node up to the root. At
        /// each level it gathers the node's own attribute, its inline Style entries, the
        /// Document.Css rule for "." plus the class value, and then the rule for the element name;
        /// keys already gathered keep their value. The walk stops at the first level where the
        /// property appears, so the nearest definition wins, and "" is returned when none is found.
        /// </summary>
        internal static string SelectFile(XmlNode node, XmlName propertyName)
        {
            string returnValue = "";
            Dictionary<string, string> rules = new Dictionary<string, string>();
            XmlName classAtt = new XmlName("class");
            XmlNode curr = node;
            while (curr != null)
            {
                // A hit is stored under the property name and ends the walk at the check below. On
                // a miss, TryGetValue sets returnValue to null.
                if (curr.Attributes.TryGetValue(propertyName, out returnValue))
                {
                    rules[propertyName.Value] = returnValue;
                }
                if (curr.Style != null)
                {
                    foreach (KeyValuePair<string, string> pair in curr.Style)
                    {
                        // Later sources only fill keys that are not yet present, so within one
                        // level the attribute beats Style, Style beats the class rule and the
                        // class rule beats the element rule. For example, a rect with fill="red"
                        // and style "fill:blue" resolves to "red".
                        if (!rules.ContainsKey(pair.Key))
                        {
                            rules[pair.Key] = pair.Value;
                        }
                    } //end foreach pair
                }
                if (curr.Document.Css != null)
                {
                    string classVal = null;
                    if (curr.Attributes.TryGetValue(classAtt, out classVal))
                    {
                        // The whole class attribute value is used as one selector, so class="a b"
                        // looks up ".a b", not ".a" or ".b".
                        if (curr.Document.Css.ContainsKey("." + classVal))
                        {
                            foreach (KeyValuePair<string, string> pair in curr.Document.Css["." + classVal])
                            {
                                if (!rules.ContainsKey(pair.Key))
                                {
                                    rules[pair.Key] = pair.Value;
                                }
                            } //end foreach pair
                        }
                    }
                    if (curr.Document.Css.ContainsKey(curr.Name.Value))
                    {
                        foreach (KeyValuePair<string, string> pair in curr.Document.Css[curr.Name.Value])
                        {
                            if (!rules.ContainsKey(pair.Key))
                            {
                                rules[pair.Key] = pair.Value;
                            }
                        } //end foreach pair
                    }
                }
                // Entries for other properties gathered at lower levels remain in rules while
                // climbing, but only propertyName is looked up, so they never affect the result.
                // For a rect with style "stroke:blue" inside a g with fill="red", fill is missing
                // at the rect level and is found as "red" at the g level.
                if (rules.TryGetValue(propertyName.Value, out returnValue))
                {
                    break;
                }
                curr = curr.ParentNode;
            } //end while btw 

            // When the walk ends without a match, the last TryGetValue has set null. Turning that
            // into "" lets callers use StartsWith and Length without a null check.
            if (returnValue == null)
            {
                returnValue = "";
            }
            return returnValue;
        }

        /// <summary>
        /// Converts an elliptical arc from endpoint form to centre form. The inputs are the start
        /// and end points, the radii, the x-axis rotation in degrees, and the large-arc and sweep
        /// flags. It returns six numbers: radiusX, radiusY (possibly enlarged), centre x, centre y,
        /// the start angle and the angular extent, both angles in degrees. Negative radii are used
        /// by their absolute value.
        /// </summary>
        internal static double[] DisposeClient(PdfPoint start, PdfPoint end, double radiusX, double radiusY, double rotation, bool largeArc, bool sweep)
        {
            double[] args = new double[6];

            double x1 = start.X;
            double y1 = start.Y;
            double x2 = end.X;
            double y2 = end.Y;
            // Half the chord, rotated by minus the rotation into the ellipse's own axes, gives
            // (x1p, y1p): the start point relative to the chord midpoint, expressed in ellipse
            // coordinates.
            double xp1 = (x1 - x2) / 2;
            double yp1 = (y1 - y2) / 2;
            double fi = rotation * Math.PI / 180.0;
            double cosFi = Math.Cos(fi);
            double sinFi = Math.Sin(fi);
            double x1p = cosFi * xp1 + sinFi * yp1;
            double y1p = -sinFi * xp1 + cosFi * yp1;
            radiusX = Math.Abs(radiusX);
            radiusY = Math.Abs(radiusY);
            double arc2x = radiusX * radiusX;
            double arc2y = radiusY * radiusY;
            double x1p2 = x1p * x1p;
            double y1p2 = y1p * y1p;
            double er = x1p2 / arc2x + y1p2 / arc2y;
            // An er above 1 means the radii are too small to reach both points, so both are scaled
            // by sqrt(er) until the ellipse just spans the chord. For a start of (0,0), an end of
            // (4,0) and radii of 1, x1p is -2, er is 4 and the radii become 2.
            if (er > 1)
            {
                radiusX = Math.Sqrt(er) * radiusX;
                radiusY = Math.Sqrt(er) * radiusY;
                arc2x = radiusX * radiusX;
                arc2y = radiusY * radiusY;
            }

            // Two ellipses fit the points, and this sign picks between their centres: when
            // largeArc equals sweep, the centre lies on the negative side. A slightly negative
            // ratio left by rounding after the enlargement is clamped to 0 so that Sqrt does not
            // produce NaN.
            double cRadiusMul = (largeArc == sweep ? -1 : 1);
            double cMuliplier = (arc2x * arc2y - arc2x * y1p2 - arc2y * x1p2) / (arc2x * y1p2 + arc2y * x1p2);
            cMuliplier = cMuliplier < 0 ? 0 : cMuliplier;
            double cRadius = cRadiusMul * Math.Sqrt(cMuliplier);
            double cxp = cRadius * (radiusX * y1p / radiusY);
            double cyp = cRadius * -(radiusY * x1p / radiusX);
            double cx = (x1 + x2) / 2;
            double cy = (y1 + y2) / 2;
            // The centre offset is rotated back by the rotation and added to the chord midpoint,
            // which gives the centre in the input coordinates.
            double xc = cx + (cosFi * cxp - sinFi * cyp);
            double yc = cy + (sinFi * cxp + cosFi * cyp);

            double ux = x1p - cxp;
            double uy = y1p - cyp;
            double vx = -x1p - cxp;
            double vy = -y1p - cyp;
            double p, n;

            // The start angle is the angle between the x axis and the vector u from the centre to
            // the start point, both in ellipse coordinates. Its sign follows uy, because Acos
            // alone only covers 0 to 180 degrees.
            n = Math.Sqrt(ux * ux + uy * uy);
            p = ux;
            double angleStart = (uy < 0 ? -1.0 : 1.0) * Math.Acos(p / n);
            angleStart = angleStart * 180.0 / Math.PI;

            // The extent is the angle from u to v, the vector to the end point, with its sign
            // taken from their cross product. It is then adjusted so that it is negative when
            // sweep is false and positive when sweep is true.
            n = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
            p = ux * vx + uy * vy;
            double angleExtent = ((ux * vy - uy * vx < 0) ? -1.0 : 1.0) * Math.Acos(p / n);
            angleExtent = angleExtent * 180.0 / Math.PI;
            if (!sweep && angleExtent > 0)
            {
                angleExtent -= 360.0;
            }
            else if (sweep && angleExtent < 0)
            {
                angleExtent += 360.0;
            }
            // The C# % operator keeps the sign of the left operand, so both angles stay strictly
            // between -360 and 360. For a start of (0,0), an end of (2,0), radii 1, rotation 0,
            // largeArc false and sweep true, the centre is (1,0), the start angle is 180 and the
            // extent is 180.
            angleExtent = angleExtent % 360;
            angleStart = angleStart % 360;

            // The output order is fixed and callers index into it: radii first, then the centre,
            // then the start angle and the extent. The example above returns [1, 1, 1, 0, 180,
            // 180].
            args[0] = radiusX;
            args[1] = radiusY;
            args[2] = xc;
            args[3] = yc;
            args[4] = angleStart;
            args[5] = angleExtent;

            return args;
        }
    }
}
