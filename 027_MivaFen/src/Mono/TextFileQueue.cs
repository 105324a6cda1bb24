/*
 * Converts attributes of an SVG-style XmlNode tree into PDF drawing objects: RGB and gradient
 * pattern colors, pens and brushes, images with optional soft masks, transformation matrices and
 * centre-form arc parameters. Depending on the helper, property values come either from
 * HideResource, which climbs from a node through its ancestors and merges direct attributes,
 * inline style and document CSS, or from the node's own attributes alone. References written as
 * url(#id) are stripped to the id and matched against children and defs children of each ancestor,
 * nearest ancestor first. FreeTemplate is the widest path: it resolves stroke and fill through
 * QuoteMethod for plain colors, or through IncreaseLine, DisconnectConnection and JoinStub for
 * gradients, and sizes them to the caller's bounds. All helpers are static and keep no state of
 * their own, but the reference resolvers copy attributes onto the elements they find, so a result
 * can depend on earlier calls.
 */
namespace MivaFen.Mono
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using MivaFen.Core.Xml;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;

    /// <summary>
    /// The class holds no state: every helper is static and the public constructor creates an empty
    /// instance, so calls can come in any order and share nothing but the XmlNode tree they read
    /// and, in a few places, write.
    /// </summary>
    internal class TextFileQueue
    {
       //--------------------------------------------------
        public TextFileQueue()
        {
        }

        //--------------------------------------------------
        internal static XmlNode DisableToolbox(XmlNode node, XmlName attributeName)
        {
            // Resolves the node's reference attribute to an element inside a defs child of some
            // ancestor, then copies the node's mask and y attributes onto that element. The
            // attribute is read from the node itself only, with no cascade through styles or
            // ancestors. The result is null when the attribute is missing or nothing matches, and
            // the element name of the match is not checked.
            XmlNode parent = null;

            XmlName idName = new XmlName("id");
            string targetValue = null;
            if (node.Attributes.TryGetValue(attributeName, out targetValue))
            {
                // Strips the url( wrapper by keeping everything from the fifth character up to the
                // last one: "url(#clip1)" becomes "#clip1", and then "clip1" after the # test
                // below. The closing parenthesis is assumed to be the final character.
                if (targetValue.StartsWith("url("))
                {
                    targetValue = targetValue.Substring(4, targetValue.Length - 5);
                }
                if (targetValue.StartsWith("#"))
                {
                    targetValue = targetValue.Substring(1);
                }
                // The search starts at the parent, not at the node, and climbs one ancestor per
                // round; the nearest ancestor holding a match wins, and the climb stops at the
                // first round that finds one.
                XmlNode parent2 = node.ParentNode;
                while (parent2 != null)
                {
                    for (int i = 0; i < parent2.ChildNodes.Count; i++)
                    {
                        // Only elements one level inside a defs child are compared here, not
                        // elements directly under the ancestor. The break below leaves only the
                        // inner loop, so if a later defs child of the same ancestor also matches,
                        // its element replaces the earlier one.
                        if (parent2.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defs = parent2.ChildNodes[i];
                            for (int j = 0; j < defs.ChildNodes.Count; j++)
                            {
                                string currentValue = null;
                                // Elements without an id leave currentValue null, so they never
                                // match a non-null target.
                                bool b = defs.ChildNodes[j].Attributes.TryGetValue(idName, out currentValue);
                                if (currentValue == targetValue)
                                {
                                    parent = defs.ChildNodes[j];
                                    break;
                                }
                            }
                        }
                    }
                    if (parent != null)
                    {
                        break;
                    }

                    parent2 = parent2.ParentNode;
                }
            }

            // These writes change the found element in the shared tree, so every later use of it
            // sees the copied mask and y values, including uses from other referencing nodes.
            XmlName maskName = new XmlName("mask");
            if (parent != null && node.Attributes.ContainsKey(maskName))
            {
                parent.Attributes[maskName] = node.Attributes[maskName];
            }

            XmlName yName = new XmlName("y");
            if (parent != null && node.Attributes.ContainsKey(yName))
            {
                parent.Attributes[yName] = node.Attributes[yName];
            }
            return parent;
        }

        /// <summary>
        /// Finds the element named elementName whose id matches the reference in attributeName,
        /// using the cascaded value from HideResource, so the reference may come from a style, a
        /// CSS rule or an ancestor. Candidates are the direct children of each ancestor and the
        /// children of their defs elements, searched from the parent upward. Returns null when the
        /// value is empty or nothing matches; DisableBuilder calls it with "mask" as both the
        /// attribute and the element name.
        /// </summary>
        internal static XmlNode CleanServer(XmlNode node, XmlName attributeName, string elementName)
        {
            XmlNode child = null;

            XmlName idName = new XmlName("id");
            string targetValue = HideResource(node, attributeName);
            // HideResource returns an empty string rather than null when the property is found
            // nowhere, and this test treats that as no reference.
            if (!string.IsNullOrEmpty(targetValue))
            {
                if (targetValue.StartsWith("url("))
                {
                    targetValue = targetValue.Substring(4, targetValue.Length - 5);
                }
                if (targetValue.StartsWith("#"))
                {
                    targetValue = targetValue.Substring(1);
                }

                XmlNode parent = node.ParentNode;
                while (parent != null)
                {
                    for (int i = 0; i < parent.ChildNodes.Count; i++)
                    {
                        // A direct child with the right name and id ends the scan of this ancestor
                        // at once, so it wins over any defs entry that comes after it among the
                        // siblings.
                        if (parent.ChildNodes[i].Name.Value == elementName)
                        {
                            string currentValue = null;
                            bool b = parent.ChildNodes[i].Attributes.TryGetValue(idName, out currentValue);
                            if (currentValue == targetValue)
                            {
                                child = parent.ChildNodes[i];
                                break;
                            }
                        }

                        if (parent.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defs = parent.ChildNodes[i];
                            for (int j = 0; j < defs.ChildNodes.Count; j++)
                            {
                                string currentValue = null;
                                bool b = defs.ChildNodes[j].Attributes.TryGetValue(idName, out currentValue);
                                // The id is read before the name check but only counts for
                                // elements named elementName, so an element of another kind with
                                // the same id is passed over.
                                if (defs.ChildNodes[j].Name.Value == elementName)
                                {
                                    if (currentValue == targetValue)
                                    {
                                        child = defs.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (child != null)
                    {
                        break;
                    }

                    parent = parent.ParentNode;
                }
            }

            return child;
        }

        //--------------------------------------------------
        internal static XmlNode SortActivator(XmlNode node, XmlName attributeName)
        {
            // Runs the same ancestor search as CleanServer, fixed to radialGradient elements, but
            // reads the reference from the node's own attribute without the style cascade. A
            // linearGradient with the matching id is never returned.
            XmlNode child = null;

            XmlName idName = new XmlName("id");
            string targetValue = null;
            if (node.Attributes.TryGetValue(attributeName, out targetValue))
            {
                if (targetValue.StartsWith("url("))
                {
                    targetValue = targetValue.Substring(4, targetValue.Length - 5);
                }
                if (targetValue.StartsWith("#"))
                {
                    targetValue = targetValue.Substring(1);
                }

                XmlNode parent = node.ParentNode;
                while (parent != null)
                {
                    for (int i = 0; i < parent.ChildNodes.Count; i++)
                    {
                        if (parent.ChildNodes[i].Name.Value == "radialGradient")
                        {
                            string currentValue = null;
                            bool b = parent.ChildNodes[i].Attributes.TryGetValue(idName, out currentValue);
                            if (currentValue == targetValue)
                            {
                                child = parent.ChildNodes[i];
                                break;
                            }
                        }

                        if (parent.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defs = parent.ChildNodes[i];
                            for (int j = 0; j < defs.ChildNodes.Count; j++)
                            {
                                string currentValue = null;
                                bool b = defs.ChildNodes[j].Attributes.TryGetValue(idName, out currentValue);
                                if (defs.ChildNodes[j].Name.Value == "radialGradient")
                                {
                                    if (currentValue == targetValue)
                                    {
                                        child = defs.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (child != null)
                    {
                        break;
                    }

                    parent = parent.ParentNode;
                }
            }

            return child;
        }

        //--------------------------------------------------
        internal static double ViewPath(XmlNode node, XmlName attributeName)
        {
            // Reads a cascaded numeric property and returns 1 when it is absent, empty or not a
            // number. A trailing % divides by 100, so "40%" and "0.4" both give 0.4. No unit
            // suffixes are accepted: "2px" fails to parse and yields 1.
            double v = 1;
            string str = HideResource(node, attributeName);
            if (!string.IsNullOrEmpty(str))
            {
                double p = 1;
                if (str.EndsWith("%"))
                {
                    p = 100;
                    str = str.Substring(0, str.Length - 1);
                }
                if (!double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                {
                    // TryParse wrote 0 into v on failure, so the default of 1 is put back here.
                    v = 1;
                }
                else
                {
                    v /= p;
                }
            }
            return v;
        }

        //--------------------------------------------------
        internal static PdfImage DisableBuilder(XmlNode node, XmlName attributeName, string basePath)
        {
            // Loads a PNG or JPEG from the reference in attributeName, either from an inline
            // base64 data URI or from a local file, and returns null for any other form, including
            // references that begin with http:. When an image is loaded, a mask reference on the
            // node may attach a soft mask that is loaded the same way.
            PdfImage image = null;

            XmlName hrefName = new XmlName("id");
            string href = null;
            if (node.Attributes.TryGetValue(attributeName, out href))
            {
                if (href.StartsWith("data:"))
                {
                    // The first comma splits the URI into its header, such as a media type
                    // followed by ;base64, and the payload. Without a comma, or without base64 in
                    // the header, nothing is loaded.
                    int k = href.IndexOf(',');
                    if (k != -1)
                    {
                        string dataURI = href.Substring(0, k);
                        string data = href.Substring(k + 1);

                        if (dataURI.IndexOf("base64") != -1)
                        {
                            // Convert.FromBase64String throws FormatException on a malformed
                            // payload, and nothing here catches it.
                            MemoryStream ms = new MemoryStream(Convert.FromBase64String(data));

                            // The two media checks are separate if statements, so a header naming
                            // both types ends with the JPEG decoder, and a header naming neither
                            // leaves the image null.
                            if (dataURI.IndexOf("image/png") != -1)
                            {
                                image = new PdfPngImage(ms);
                            }

                            if (dataURI.IndexOf("image/jpeg") != -1 || dataURI.IndexOf("image/jpg") != -1)
                            {
                                image = new PdfJpegImage(ms);
                            }
                        }
                    }
                }
                else if (!href.StartsWith("http:"))
                {
                    // basePath is joined by plain string concatenation, so it has to end with a
                    // directory separator: "assets/" plus "logo.png" gives "assets/logo.png",
                    // while "assets" would give "assetslogo.png".
                    if (basePath != null)
                    {
                        href = basePath + href;
                    }

                    if (File.Exists(href))
                    {
                        MemoryStream stream = new MemoryStream(File.ReadAllBytes(href));
                        // The decoder is chosen by the file extension, compared case-sensitively,
                        // so a file named "photo.JPG" can exist on disk and still yield no image.
                        if (href.EndsWith(".png"))
                        {
                            image = new PdfPngImage(stream);
                        }

                        if (href.EndsWith(".jpeg") || href.EndsWith(".jpg"))
                        {
                            image = new PdfJpegImage(stream);
                        }
                    }
                }
            }

            if (image != null)
            {
                // The mask is resolved only after an image exists, so a mask on an image that
                // failed to load costs nothing.
                XmlNode mask = CleanServer(node, new XmlName("mask"), "mask");
                if (mask != null)
                {
                    if (mask.ChildNodes.Count > 0)
                    {
                        // Only the mask element's first child is considered, and it has to be an
                        // image element. The recursive call reads that child's own attributeName,
                        // so the mask image follows the same data URI and file rules.
                        if (mask.ChildNodes[0].Name.Value == "image")
                        {
                            PdfImage maskImage = DisableBuilder(mask.ChildNodes[0], attributeName, basePath);
                            if (maskImage != null)
                            {
                                // The mask is attached only when it decodes to 8 bits per
                                // component with a single color component; any other mask image is
                                // dropped and the main image is returned without a mask.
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

        //--------------------------------------------------
        internal static XmlNode DisconnectConnection(XmlNode node, XmlName attributeName)
        {
            // Resolves a cascaded paint reference to a linearGradient or radialGradient element,
            // searching direct children and defs children of each ancestor. A gradient that points
            // to another through xlink:href is then followed, so the result is the gradient that
            // ends the link chain, with geometry from the referencing gradients merged into it.
            XmlNode pattern = null;

            XmlName idName = new XmlName("id");
            string targetValue = HideResource(node, attributeName);
            if (!string.IsNullOrEmpty(targetValue))
            {
                if (targetValue.StartsWith("url("))
                {
                    targetValue = targetValue.Substring(4, targetValue.Length - 5);
                }
                if (targetValue.StartsWith("#"))
                {
                    targetValue = targetValue.Substring(1);
                }

                XmlNode parent = node.ParentNode;
                while (parent != null)
                {
                    for (int i = 0; i < parent.ChildNodes.Count; i++)
                    {
                        if (parent.ChildNodes[i].Name.Value == "linearGradient" || parent.ChildNodes[i].Name.Value == "radialGradient")
                        {
                            string currentValue = null;
                            bool b = parent.ChildNodes[i].Attributes.TryGetValue(idName, out currentValue);
                            if (currentValue == targetValue)
                            {
                                pattern = parent.ChildNodes[i];
                                break;
                            }
                        }

                        if (parent.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defs = parent.ChildNodes[i];
                            for (int j = 0; j < defs.ChildNodes.Count; j++)
                            {
                                string currentValue = null;
                                bool b = defs.ChildNodes[j].Attributes.TryGetValue(idName, out currentValue);
                                if (defs.ChildNodes[j].Name.Value == "linearGradient" || defs.ChildNodes[j].Name.Value == "radialGradient")
                                {
                                    if (currentValue == targetValue)
                                    {
                                        pattern = defs.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (pattern != null)
                    {
                        break;
                    }

                    parent = parent.ParentNode;
                }
            }

            // When the found gradient links to another, the link is followed recursively, and each
            // step resolves its target relative to the current gradient's own ancestors.
            if (pattern != null)
            {
                XmlName patternSrc = new XmlName("xlink:href");
                if (pattern.Attributes.ContainsKey(patternSrc))
                {
                    XmlNode tmpNode = DisconnectConnection(pattern, patternSrc);
                    // When the target is of the same kind, geometry attributes set on the
                    // referencing gradient overwrite those on the target node. The change is
                    // written into the tree, so the target keeps these values for any later
                    // reader.
                    if (tmpNode != null && tmpNode.Name.Value == pattern.Name.Value)
                    {
                        EnableXmlFile(pattern, tmpNode, new string[] 
                        { 
                            "gradientUnits",
                            "x1",
                            "y1",
                            "x2",
                            "y2",
                            "fx",
                            "fy",
                            "r",
                            "cx",
                            "cy",
                        });
                    }
                    // The link result replaces the found gradient when it is null or of the same
                    // kind, while a target of the other kind leaves the referencing gradient as
                    // the result. A link that cannot be resolved therefore makes the whole lookup
                    // return null. Example: a linearGradient with x1="0.2" that links to a
                    // linearGradient holding the stops returns the linked element, which now
                    // carries x1="0.2".
                    if (tmpNode == null || tmpNode.Name.Value == pattern.Name.Value)
                    {
                        pattern = tmpNode;
                    }
                }
            }
            return pattern;
        }

        /// <summary>
        /// Copies each named attribute from source to target when source has it, overwriting the
        /// target's value; names that source lacks leave the target's own value in place.
        /// </summary>
        static void EnableXmlFile(XmlNode source, XmlNode target, string[] attributeNames)
        {
            for (int i = 0; i < attributeNames.Length; i++)
            {
                XmlName name = new XmlName(attributeNames[i]);
                if (source.Attributes.ContainsKey(name))
                {
                    target.Attributes[name] = source.Attributes[name];
                }
            }
        }

        //--------------------------------------------------
        internal static PdfColor IncreaseLine(XmlNode node, XmlName attributeName, PdfVisualRectangle bounds, PdfColor defaultColor)
        {
            // Turns a gradient reference into a pattern color sized to bounds, dispatching on the
            // element name of the resolved gradient. defaultColor is returned when the reference
            // does not resolve; FreeTemplate passes null, so an unresolved url() paint draws
            // nothing.
            PdfColor color = defaultColor;

            XmlNode pattern = DisconnectConnection(node, attributeName);
            if (pattern != null)
            {
                if (pattern.Name.Value == "linearGradient")
                {
                    color = UncheckQueue(pattern, bounds);
                }
                if (pattern.Name.Value == "radialGradient")
                {
                    color = ResolveSymbol(pattern, bounds);
                }
            }
            return color;
        }

        //--------------------------------------------------
        private static PdfColor UncheckQueue(XmlNode gradient, PdfVisualRectangle bounds)
        {
            // Builds an axial shading for a linear gradient. Missing coordinates default to 0 for
            // x1 and y1 and to 1 for x2 and y2, so the default axis runs diagonally from the
            // top-left corner of the box to the bottom-right corner. Percent values arrive already
            // divided by 100.
            double x1 = ReadGradientCoordinate(gradient, new XmlName("x1"), 0);
            double y1 = ReadGradientCoordinate(gradient, new XmlName("y1"), 0);
            double x2 = ReadGradientCoordinate(gradient, new XmlName("x2"), 1);
            double y2 = ReadGradientCoordinate(gradient, new XmlName("y2"), 1);

            string unitsValue = "objectBoundingBox";
            // TryGetValue always assigns its out argument, which wipes the initial value on a
            // miss, so the default is set again inside the branch.
            if (!gradient.Attributes.TryGetValue(new XmlName("gradientUnits"), out unitsValue))
            {
                unitsValue = "objectBoundingBox";
            }

            // In bounding-box units the values are fractions of the shape's bounds: with Left 10,
            // Top 20, Width 100 and Height 50, x1 = 0 maps to 10, x2 = 1 to 110, y1 = 0 to 20 and
            // y2 = 1 to 70. Any other units value, such as userSpaceOnUse, leaves the coordinates
            // as given.
            if (unitsValue == "objectBoundingBox")
            {
                x1 = bounds.Left + bounds.Width * x1;
                y1 = bounds.Top + bounds.Height * y1;
                x2 = bounds.Left + bounds.Width * x2;
                y2 = bounds.Top + bounds.Height * y2;
            }

            PdfFunction function = JoinStub(gradient);

            // ExtendStart and ExtendEnd are both set, so points before the start or past the end
            // of the axis take the first or last stop color instead of staying unpainted.
            return new PdfPatternColor(
                new PdfPatternColorSpace(
                    new PdfShadingPattern(
                        new PdfAxialShading()
                        {
                            ExtendStart = true,
                            ExtendEnd = true,
                            ColorSpace = new PdfRgbColorSpace(),
                            Function = function,
                            StartPoint = new PdfPoint(x1, y1),
                            EndPoint = new PdfPoint(x2, y2)
                        })));
        }

        //--------------------------------------------------
        private static PdfColor ResolveSymbol(XmlNode gradient, PdfVisualRectangle bounds)
        {
            // Builds a radial shading. The centre and radius default to 0.5, and the focus
            // defaults to the centre's raw value read just above, before any mapping, so the two
            // move together when mapped below.
            double cx = DetachActivator(gradient, new XmlName("cx"), 0.5);
            double cy = DetachActivator(gradient, new XmlName("cy"), 0.5);
            double fx = DetachActivator(gradient, new XmlName("fx"), cx);
            double fy = DetachActivator(gradient, new XmlName("fy"), cy);
            double r = DetachActivator(gradient, new XmlName("r"), 0.5);

            string unitsValue = "objectBoundingBox";
            if (!gradient.Attributes.TryGetValue(new XmlName("gradientUnits"), out unitsValue))
            {
                unitsValue = "objectBoundingBox";
            }

            // The radius is scaled by the width alone: on a box 200 wide and 50 high, r = 0.5
            // becomes 100, and the circle is not squashed to the box's proportions.
            if (unitsValue == "objectBoundingBox")
            {
                fx = bounds.Left + bounds.Width * fx;
                fy = bounds.Top + bounds.Height * fy;
                r = bounds.Width * r;
                cx = bounds.Left + bounds.Width * cx;
                cy = bounds.Top + bounds.Height * cy;
            }

            PdfFunction function = JoinStub(gradient);

            // The shading runs from a zero-radius circle at the centre (cx, cy) to a circle of
            // radius r around the focus (fx, fy); without focus attributes the two points coincide
            // and the colors spread outward in rings.
            return new PdfPatternColor(
                new PdfPatternColorSpace(
                    new PdfShadingPattern(
                        new PdfRadialShading()
                        {
                            ExtendStart = true,
                            ExtendEnd = true,
                            ColorSpace = new PdfRgbColorSpace(),
                            Function = function,
                            StartCircleCenter = new PdfPoint(cx, cy),
                            StartCircleRadius = 0,
                            EndCircleCenter = new PdfPoint(fx, fy),
                            EndCircleRadius = r
                        })));
        }

        //--------------------------------------------------
        private static double ReadGradientCoordinate(XmlNode node, XmlName attributeName, double defaultValue)
        {
            // Turns percent values into fractions: "25%" and "0.25" both give 0.25. Values without
            // %, such as "40", come back as parsed, with unit suffixes converted by CheckEditor.
            bool hasPercent;
            double value = DetachActivator(node, attributeName, defaultValue, out hasPercent);
            return hasPercent ? value / 100 : value;
        }

        //--------------------------------------------------
        private static PdfFunction JoinStub(XmlNode gradient)
        {
            // Converts the gradient's stops into a PDF function over the domain 0 to 1 that yields
            // RGB components for each offset. One pair of colors becomes a single linear
            // exponential function; more pairs become a stitching function with one linear piece
            // for each adjacent pair.
            PdfFunction stitching = null;

            XmlNode stopSource = gradient;
            XmlName linkName = new XmlName("xlink:href");
            // A gradient with no children borrows the stops of the gradient its xlink:href
            // resolves to, after any further links from that gradient have been followed.
            if (gradient.ChildNodes.Count == 0 && gradient.Attributes.ContainsKey(linkName))
            {
                XmlNode linked = DisconnectConnection(gradient, linkName);
                if (linked != null)
                {
                    stopSource = linked;
                }
            }

            List<double> bounds = new List<double>();
            List<PdfColor> ncolors = new List<PdfColor>();
            bool hasPortion = false;
            // Every child is treated as a stop, whatever its element name. Offsets come from each
            // child's own attribute with percent values turned into fractions, and stop-color
            // defaults to black when missing.
            for (int i = 0; i < stopSource.ChildNodes.Count; i++)
            {
                XmlNode stop = stopSource.ChildNodes[i];
                double offset = DetachActivator(stop, new XmlName("offset"), 0, out hasPortion);
                if (hasPortion)
                {
                    offset = offset / 100;
                }
                bounds.Add(offset);
                PdfColor color = ProcessDrive(stop, new XmlName("stop-color"), PdfRgbColor.Black);
                ncolors.Add(color);
            }

            // The padding reads bounds[0], so the stop source has to have at least one child. A
            // first stop after 0 gets a copy at offset 0 with its own color, so the start of the
            // range is covered.
            if (bounds[0] > 0)
            {
                bounds.Insert(0, 0);
                ncolors.Insert(0, ncolors[0]);
            }

            // Likewise, a last stop before 1 is copied to offset 1. Example: stops at 0.2 (red)
            // and 0.6 (blue) become offsets [0, 0.2, 0.6, 1] with colors [red, red, blue, blue].
            if (bounds[bounds.Count - 1] < 1)
            {
                bounds.Add(1);
                ncolors.Add(ncolors[ncolors.Count - 1]);
            }

            // Exactly two entries come from two stops at 0 and 1, or from a single stop at 0 or at
            // 1 after padding. Exponent 1 makes the function a straight linear blend from C0 to
            // C1.
            if (bounds.Count == 2)
            {
                PdfExponentialFunction exp = new PdfExponentialFunction();
                exp.Exponent = 1;
                exp.Domain = new double[] { 0, 1 };
                exp.C0 = ncolors[0].DeleteContext;
                exp.C1 = ncolors[1].DeleteContext;
                stitching = exp;
            }
            else
            {
                // For the example above, the stitching function gets three linear pieces (red to
                // red, red to blue, blue to blue). Encode is [0, 1, 0, 1, 0, 1], so each piece
                // runs over its whole own domain, and Bounds is [0.2, 0.6] once the outer 0 and 1
                // are removed below.
                PdfStitchingFunction stitch = new PdfStitchingFunction();
                stitch.Domain = new double[] { 0, 1 };

                List<double> encode = new List<double>();
                for (int i = 0; i < ncolors.Count - 1; i++)
                {
                    PdfExponentialFunction exp = new PdfExponentialFunction();
                    exp.Exponent = 1;
                    exp.Domain = new double[] { 0, 1 };
                    exp.C0 = ncolors[i].DeleteContext;
                    exp.C1 = ncolors[i + 1].DeleteContext;

                    stitch.Functions.Add(exp);

                    encode.Add(0);
                    encode.Add(1);
                }
                stitch.Encode = encode.ToArray();

                // A stitching function's Bounds holds only the interior break points, one fewer
                // than its pieces, so the padded 0 and 1 are dropped.
                bounds.RemoveAt(bounds.Count - 1);
                bounds.RemoveAt(0);
                stitch.Bounds = bounds.ToArray();
                stitching = stitch;
            }

            return stitching;
        }

        //--------------------------------------------------
        internal static void FreeTemplate(XmlNode node, XmlName strokeName, XmlName fillName, PdfVisualRectangle bounds, out PdfPen pen, out PdfBrush brush)
        {
            // Resolves the cascaded stroke and fill of a node into a pen and a brush for the given
            // bounds, and either may come back null, meaning nothing is drawn. Stroke and fill
            // each follow one of three paths: a url() reference becomes a gradient pattern, "none"
            // becomes null, and anything else is parsed as a color. Width, cap, join and dash
            // settings are applied only when a pen is made.
            PdfColor strokeColor = null;
            string stroke = HideResource(node, strokeName);
            // HideResource yields "" for an absent stroke, and QuoteMethod maps that to the null
            // default, so by default a node has no pen.
            if (stroke.StartsWith("url("))
            {
                strokeColor = IncreaseLine(node, strokeName, bounds, null);
            }
            else
            {
                strokeColor = QuoteMethod(stroke, null);
            }

            string strokeLineWidth = HideResource(node, new XmlName("stroke-width"));
            double strokeWidth = 1;
            if (strokeLineWidth.Length > 0)
            {
                // An unparseable width becomes 0, which suppresses the pen below just as an
                // explicit stroke-width of 0 does. Units are converted, so "0.5in" gives 36.
                strokeWidth = CheckEditor(strokeLineWidth, strokeWidth);
            }

            string strokeLineCap = HideResource(node, new XmlName("stroke-linecap"));
            PdfLineCap lineCap = PdfLineCap.Flat;
            if (strokeLineCap.Length > 0)
            {
                lineCap = FreeEmulator(strokeLineCap, lineCap);
            }

            string strokeLineJoin = HideResource(node, new XmlName("stroke-linejoin"));
            PdfLineJoin joinStyle = PdfLineJoin.Miter;
            if (strokeLineJoin.Length > 0)
            {
                joinStyle = UnregisterPackage(strokeLineJoin, joinStyle);
            }

            string strokeDashOffset = HideResource(node, new XmlName("stroke-dashoffset"));
            double dashOffset = 0;
            if (strokeDashOffset.Length > 0)
            {
                // TryParse sets dashOffset to 0 when the text is not a plain number.
                bool b = double.TryParse(strokeDashOffset, NumberStyles.Float, CultureInfo.InvariantCulture, out dashOffset);
            }

            string strokeLineDash = HideResource(node, new XmlName("stroke-dasharray"));
            double[] dashPattern = null;
            if (strokeLineDash.Length > 0)
            {
                List<double> parts = new List<double>(8);
                // Splitting on both comma and space leaves empty pieces for input such as "5, 3",
                // giving ["5", "", "3"]; the empty ones fail TryParse and are skipped, so the
                // pattern is [5, 3]. Values with units also fail and are skipped.
                string[] floats = strokeLineDash.Split(new char[] { ',', ' ' });
                double d = 0;
                for (int i = 0; i < floats.Length; i++)
                {
                    if (double.TryParse(floats[i], NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    {
                        parts.Add(d);
                    }
                }
                dashPattern = parts.ToArray();
            }

            // Unlike stroke, fill defaults to black, so a node with no fill anywhere in its
            // cascade is painted black; only "none" or an unresolved url() reference removes the
            // brush.
            PdfColor fillColor = PdfRgbColor.Black;
            string fill = HideResource(node, fillName);
            if (fill.StartsWith("url("))
            {
                fillColor = IncreaseLine(node, fillName, bounds, null);
            }
            else
            {
                fillColor = QuoteMethod(fill, PdfRgbColor.Black);
            }

            string fillOpacity = HideResource(node, new XmlName("fill-opacity"));
            double fillAlpha = 1.0;
            if (fillOpacity.Length > 0)
            {
                if (!double.TryParse(fillOpacity, NumberStyles.Float, CultureInfo.InvariantCulture, out fillAlpha))
                {
                    fillAlpha = 1.0;
                }
            }

            // An opacity of exactly 0 removes the brush entirely, and a value that fails to parse
            // counts as 1.
            if (fillAlpha == 0)
            {
                fillColor = null;
            }

            // A pattern color space means the color came from a gradient, so the pattern variants
            // of brush and pen are built through the PdfPatternColor cast, while plain RGB colors
            // use the ordinary ones.
            brush = fillColor != null ? (fillColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillColor) : new PdfPatternBrush(fillColor as PdfPatternColor)) : null;
            // No pen is made when the stroke resolved to null or the width is 0, and the cap, join
            // and dash settings are applied only to a pen that exists.
            pen = strokeColor != null && strokeWidth != 0 ? (strokeColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(strokeColor, strokeWidth) : new PdfPatternPen(strokeColor as PdfPatternColor, strokeWidth)) : null;
            if (pen != null)
            {
                pen.LineCap = lineCap;
                pen.LineJoin = joinStyle;
                pen.DashOffset = dashOffset;
                pen.DashPattern = dashPattern;
            }
        }

        //--------------------------------------------------
        internal static PdfLineCap FreeEmulator(string value, PdfLineCap lineCap)
        {
            // Maps a stroke-linecap keyword to a cap style. "butt" and any unrecognised word
            // return the lineCap passed in unchanged, which FreeTemplate supplies as Flat;
            // matching is exact and case-sensitive.
            if (value == "butt") ;
            else if (value == "round")
            {
                lineCap = PdfLineCap.Round;
            }
            else if (value == "square")
            {
                lineCap = PdfLineCap.Square;
            }
            return lineCap;
        }

        //--------------------------------------------------
        internal static PdfLineJoin UnregisterPackage(string value, PdfLineJoin lineJoin)
        {
            // Maps stroke-linejoin keywords the same way: "miter" and unknown words return the
            // join passed in, which FreeTemplate supplies as Miter.
            if (value == "miter") ;
            else if (value == "round")
            {
                lineJoin = PdfLineJoin.Round;
            }
            else if (value == "bevel")
            {
                lineJoin = PdfLineJoin.Bevel;
            }
            return lineJoin;
        }

        //--------------------------------------------------
        internal static double CheckEditor(string value, double defaultValue)
        {
            // Forwards to the three-argument overload with 0 and drops the percent flag, so a
            // trailing % is stripped without scaling: "50%" returns 50.
            bool b;
            return CheckEditor(value, 0, out b);
        }

        internal static double CheckEditor(string value, double defaultValue, out bool hasPercent)
        {
            // Parses a length with an optional % and unit suffix into a number in the unit where
            // one inch is 72. The % is stripped first and reported through hasPercent, leaving the
            // caller to decide how to scale it. TryParse always assigns result, so an unparseable
            // number yields 0 whatever the default.
            hasPercent = false;

            double result = defaultValue;
            double multiply = 1;

            value = value.Trim();

            if (value.EndsWith("%"))
            {
                multiply = 1;
                hasPercent = true;
                value = value.Substring(0, value.Length - 1);
            }

            // Unit factors: "2in" gives 144, and "1cm" and "10mm" each give about 28.35; px, pt
            // and pc keep the number as written. Suffixes are matched case-sensitively, and an
            // unknown one such as "em" leaves text that fails to parse.
            if (value.EndsWith("cm"))
            {
                multiply = 28.346456692913385;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("mm"))
            {
                multiply = 2.834645669291339;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("in"))
            {
                multiply = 72;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("px"))
            {
                multiply = 1;
                value = value.Substring(0, value.Length - 2);
            }
            else if (value.EndsWith("pt") || value.EndsWith("pc"))
            {
                multiply = 1;
                value = value.Substring(0, value.Length - 2);
            }

            // NumberStyles.Float with the invariant culture accepts a leading sign, a decimal
            // point, an exponent and surrounding whitespace but no thousands separators, so
            // "1.5e2" parses to 150 while "1,5" fails.
            bool b = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);

            return result * multiply;
        }

        //--------------------------------------------------
        internal static double DetachActivator(XmlNode node, XmlName attributeName, double defaultValue)
        {
            bool b;
            return DetachActivator(node, attributeName, defaultValue, out b);
        }

        internal static double DetachActivator(XmlNode node, XmlName attributeName, double defaultValue, out bool hasPercent)
        {
            // Reads the node's own attribute only, with no style cascade. defaultValue is
            // returned, with hasPercent false, only when the attribute is missing; a value that is
            // present but unparseable yields 0 through CheckEditor.
            hasPercent = false;
            double result = defaultValue;
            string targetValue = null;
            if (node.Attributes.TryGetValue(attributeName, out targetValue))
            {
                result = CheckEditor(targetValue, defaultValue, out hasPercent);
            }
            return result;
        }

        //--------------------------------------------------
        internal static double[] OrderFunction(XmlNode node, XmlName attributeName, double[] defaultValue)
        {
            // Parses a list of lengths separated by spaces or semicolons, converting each through
            // CheckEditor. Empty pieces from doubled separators keep their slot and become 0, so
            // "1  2" gives [1, 0, 2]. When the attribute is missing, the caller's defaultValue
            // array itself is returned.
            double[] farray = defaultValue;
            string currentValue = null;
            if (node.Attributes.TryGetValue(attributeName, out currentValue))
            {
                string[] floats = currentValue.Split(new char[] { ' ', ';' });
                farray = new double[floats.Length];
                for (int i = 0; i < floats.Length; i++)
                {
                    farray[i] = CheckEditor(floats[i], double.NaN);
                }
            }
            return farray;
        }

        //--------------------------------------------------
        internal static PdfColor ProcessDrive(XmlNode node, XmlName attributeName, PdfColor defaultColor)
        {
            // Reads a color from the node's own attribute, without the cascade, and returns
            // defaultColor when it is missing and null for "none".
            PdfColor color = defaultColor;
            string currentValue = null;
            if (node.Attributes.TryGetValue(attributeName, out currentValue))
            {
                color = QuoteMethod(currentValue, color);
            }
            return color;
        }

        //--------------------------------------------------
        internal static PdfColor QuoteMethod(string value, PdfColor defaultColor)
        {
            // Parses a color keyword, a # hex value or an rgb() triple into an RGB color after
            // trimming. An empty value returns defaultColor, "none" returns null, and an
            // unrecognised value also falls through to defaultColor.
            PdfColor color = defaultColor;

            value = value.Trim();

            if (value == "none")
            {
                color = null;
            }
            else if (value == "")
            {
                // Nothing
            }
            else if (value.StartsWith("#"))
            {
                // Only a length of exactly 7 selects two digits per channel, and every other
                // length reads one digit each, so "#FF8000" gives (255, 128, 0) and "#F74" gives
                // (255, 119, 68). A value shorter than four characters makes Substring throw.
                int cValue = 0;

                int cStep = 0;
                int mStep = 0;
                int yStep = 0;

                // Two long characters for color channel
                // #red-green-blue
                // #FF-F7-F4
                if (value.Length == 7)
                {
                    cStep = 2;
                }
                // One short characters for color channel
                // #red-green-blue
                // #F-7-4
                // #FF-77-44
                else
                {
                    cStep = 1;
                }

                // A digit group that is not hex leaves that channel at 0, since TryParse assigns 0
                // on failure.
                bool b = int.TryParse(value.Substring(1, cStep), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out cValue);

                bool m = int.TryParse(value.Substring(1 + cStep, cStep), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out mStep);

                bool y = int.TryParse(value.Substring(1 + 2 * cStep, cStep), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out yStep);

                if (cStep == 1)
                {
                    // One char repeated
                    cValue = cValue * 16 + cValue;
                    mStep = mStep * 16 + mStep;
                    yStep = yStep * 16 + yStep;
                }

                color = new PdfRgbColor((byte)cValue, (byte)mStep, (byte)yStep);
            }
            else if (value.StartsWith("rgb"))
            {
                // With "rgb" and all parentheses removed, "rgb(255, 128, 0)" becomes "255, 128,
                // 0"; NumberStyles.Integer allows the spaces around each part. Exactly three parts
                // are required, and any other count keeps the default color.
                value = value.Substring(3);
                value = value.Replace("(", "");
                value = value.Replace(")", "");

                string[] parts = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (parts.Length == 3)
                {
                    int r = 0;
                    int g = 0;
                    int b = 0;
                    bool rb = int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out r);
                    bool gb = int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out g);
                    bool bb = int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out b);
                    // Each channel is cast to byte, which keeps only the low 8 bits: 256 becomes 0
                    // and -1 becomes 255. Percent parts such as "50%" fail to parse and become 0.
                    color = new PdfRgbColor((byte)r, (byte)g, (byte)b);
                }
            }
            // Color Values
            else if (value == "aliceblue") // aliceblue
            {
                color = new PdfRgbColor(240, 248, 255);
            }
            else if (value == "antiquewhite") // antiquewhite
            {
                color = new PdfRgbColor(250, 235, 215);
            }
            else if (value == "aqua") // aqua
            {
                color = new PdfRgbColor(0, 255, 255);
            }
            else if (value == "aquamarine") // aquamarine
            {
                color = new PdfRgbColor(127, 255, 212);
            }
            else if (value == "azure") // azure
            {
                color = new PdfRgbColor(240, 255, 255);
            }
            else if (value == "beige") // beige
            {
                color = new PdfRgbColor(245, 245, 220);
            }
            else if (value == "bisque") // bisque
            {
                color = new PdfRgbColor(255, 228, 196);
            }
            else if (value == "black") // black
            {
                color = new PdfRgbColor(0, 0, 0);
            }
            else if (value == "blanchedalmond") // blanchedalmond
            {
                color = new PdfRgbColor(255, 235, 205);
            }
            else if (value == "blue") // blue
            {
                color = new PdfRgbColor(0, 0, 255);
            }
            else if (value == "blueviolet") // blueviolet
            {
                color = new PdfRgbColor(138, 43, 226);
            }
            else if (value == "brown") // brown
            {
                color = new PdfRgbColor(165, 42, 42);
            }
            else if (value == "burlywood") // burlywood
            {
                color = new PdfRgbColor(222, 184, 135);
            }
            else if (value == "cadetblue") // cadetblue
            {
                color = new PdfRgbColor(95, 158, 160);
            }
            else if (value == "chartreuse") // chartreuse
            {
                color = new PdfRgbColor(127, 255, 0);
            }
            else if (value == "chocolate") // chocolate
            {
                color = new PdfRgbColor(210, 105, 30);
            }
            else if (value == "coral") // coral
            {
                color = new PdfRgbColor(255, 127, 80);
            }
            else if (value == "cornflowerblue") // cornflowerblue
            {
                color = new PdfRgbColor(100, 149, 237);
            }
            else if (value == "cornsilk") // cornsilk
            {
                color = new PdfRgbColor(255, 248, 220);
            }
            else if (value == "crimson") // crimson
            {
                color = new PdfRgbColor(220, 20, 60);
            }
            else if (value == "cyan") // cyan
            {
                color = new PdfRgbColor(0, 255, 255);
            }
            else if (value == "darkblue") // darkblue
            {
                color = new PdfRgbColor(0, 0, 139);
            }
            else if (value == "darkcyan") // darkcyan
            {
                color = new PdfRgbColor(0, 139, 139);
            }
            else if (value == "darkgoldenrod") // darkgoldenrod
            {
                color = new PdfRgbColor(184, 134, 11);
            }
            else if (value == "darkgray") // darkgray
            {
                color = new PdfRgbColor(169, 169, 169);
            }
            else if (value == "darkgreen") // darkgreen
            {
                color = new PdfRgbColor(0, 100, 0);
            }
            else if (value == "darkgrey") // darkgrey
            {
                color = new PdfRgbColor(169, 169, 169);
            }
            else if (value == "darkkhaki") // darkkhaki
            {
                color = new PdfRgbColor(189, 183, 107);
            }
            else if (value == "darkmagenta") // darkmagenta
            {
                color = new PdfRgbColor(139, 0, 139);
            }
            else if (value == "darkolivegreen") // darkolivegreen
            {
                color = new PdfRgbColor(85, 107, 47);
            }
            else if (value == "darkorange") // darkorange
            {
                color = new PdfRgbColor(255, 140, 0);
            }
            else if (value == "darkorchid") // darkorchid
            {
                color = new PdfRgbColor(153, 50, 204);
            }
            else if (value == "darkred") // darkred
            {
                color = new PdfRgbColor(139, 0, 0);
            }
            else if (value == "darksalmon") // darksalmon
            {
                color = new PdfRgbColor(233, 150, 122);
            }
            else if (value == "darkseagreen") // darkseagreen
            {
                color = new PdfRgbColor(143, 188, 143);
            }
            else if (value == "darkslateblue") // darkslateblue
            {
                color = new PdfRgbColor(72, 61, 139);
            }
            else if (value == "darkslategray") // darkslategray
            {
                color = new PdfRgbColor(47, 79, 79);
            }
            else if (value == "darkslategrey") // darkslategrey
            {
                color = new PdfRgbColor(47, 79, 79);
            }
            else if (value == "darkturquoise") // darkturquoise
            {
                color = new PdfRgbColor(0, 206, 209);
            }
            else if (value == "darkviolet") // darkviolet
            {
                color = new PdfRgbColor(148, 0, 211);
            }
            else if (value == "deeppink") // deeppink
            {
                color = new PdfRgbColor(255, 20, 147);
            }
            else if (value == "deepskyblue") // deepskyblue
            {
                color = new PdfRgbColor(0, 191, 255);
            }
            else if (value == "dimgray") // dimgray
            {
                color = new PdfRgbColor(105, 105, 105);
            }
            else if (value == "dimgrey") // dimgrey
            {
                color = new PdfRgbColor(105, 105, 105);
            }
            else if (value == "dodgerblue") // dodgerblue
            {
                color = new PdfRgbColor(30, 144, 255);
            }
            else if (value == "firebrick") // firebrick
            {
                color = new PdfRgbColor(178, 34, 34);
            }
            else if (value == "floralwhite") // floralwhite
            {
                color = new PdfRgbColor(255, 250, 240);
            }
            else if (value == "forestgreen") // forestgreen
            {
                color = new PdfRgbColor(34, 139, 34);
            }
            else if (value == "fuchsia") // fuchsia
            {
                color = new PdfRgbColor(255, 0, 255);
            }
            else if (value == "gainsboro") // gainsboro
            {
                color = new PdfRgbColor(220, 220, 220);
            }
            else if (value == "ghostwhite") // ghostwhite
            {
                color = new PdfRgbColor(248, 248, 255);
            }
            else if (value == "gold") // gold
            {
                color = new PdfRgbColor(255, 215, 0);
            }
            else if (value == "goldenrod") // goldenrod
            {
                color = new PdfRgbColor(218, 165, 32);
            }
            else if (value == "gray") // gray
            {
                color = new PdfRgbColor(128, 128, 128);
            }
            else if (value == "green") // green
            {
                color = new PdfRgbColor(0, 128, 0);
            }
            else if (value == "greenyellow") // greenyellow
            {
                color = new PdfRgbColor(173, 255, 47);
            }
            else if (value == "grey") // grey
            {
                color = new PdfRgbColor(128, 128, 128);
            }
            else if (value == "honeydew") // honeydew
            {
                color = new PdfRgbColor(240, 255, 240);
            }
            else if (value == "hotpink") // hotpink
            {
                color = new PdfRgbColor(255, 105, 180);
            }
            else if (value == "indianred") // indianred
            {
                color = new PdfRgbColor(205, 92, 92);
            }
            else if (value == "indigo") // indigo
            {
                color = new PdfRgbColor(75, 0, 130);
            }
            else if (value == "ivory") // ivory
            {
                color = new PdfRgbColor(255, 255, 240);
            }
            else if (value == "khaki") // khaki
            {
                color = new PdfRgbColor(240, 230, 140);
            }
            else if (value == "lavender") // lavender
            {
                color = new PdfRgbColor(230, 230, 250);
            }
            else if (value == "lavenderblush") // lavenderblush
            {
                color = new PdfRgbColor(255, 240, 245);
            }
            else if (value == "lawngreen") // lawngreen
            {
                color = new PdfRgbColor(124, 252, 0);
            }
            else if (value == "lemonchiffon") // lemonchiffon
            {
                color = new PdfRgbColor(255, 250, 205);
            }
            else if (value == "lightblue") // lightblue
            {
                color = new PdfRgbColor(173, 216, 230);
            }
            else if (value == "lightcoral") // lightcoral
            {
                color = new PdfRgbColor(240, 128, 128);
            }
            else if (value == "lightcyan") // lightcyan
            {
                color = new PdfRgbColor(224, 255, 255);
            }
            else if (value == "lightgoldenrodyellow") // lightgoldenrodyellow
            {
                color = new PdfRgbColor(250, 250, 210);
            }
            else if (value == "lightgray") // lightgray
            {
                color = new PdfRgbColor(211, 211, 211);
            }
            else if (value == "lightgreen") // lightgreen
            {
                color = new PdfRgbColor(144, 238, 144);
            }
            else if (value == "lightgrey") // lightgrey
            {
                color = new PdfRgbColor(211, 211, 211);
            }
            else if (value == "lightpink") // lightpink
            {
                color = new PdfRgbColor(255, 182, 193);
            }
            else if (value == "lightsalmon") // lightsalmon
            {
                color = new PdfRgbColor(255, 160, 122);
            }
            else if (value == "lightseagreen") // lightseagreen
            {
                color = new PdfRgbColor(32, 178, 170);
            }
            else if (value == "lightskyblue") // lightskyblue
            {
                color = new PdfRgbColor(135, 206, 250);
            }
            else if (value == "lightslategray") // lightslategray
            {
                color = new PdfRgbColor(119, 136, 153);
            }
            else if (value == "lightslategrey") // lightslategrey
            {
                color = new PdfRgbColor(119, 136, 153);
            }
            else if (value == "lightsteelblue") // lightsteelblue
            {
                color = new PdfRgbColor(176, 196, 222);
            }
            else if (value == "lightyellow") // lightyellow
            {
                color = new PdfRgbColor(255, 255, 224);
            }
            else if (value == "lime") // lime
            {
                color = new PdfRgbColor(0, 255, 0);
            }
            else if (value == "limegreen") // limegreen
            {
                color = new PdfRgbColor(50, 205, 50);
            }
            else if (value == "linen") // linen
            {
                color = new PdfRgbColor(250, 240, 230);
            }
            else if (value == "magenta") // magenta
            {
                color = new PdfRgbColor(255, 0, 255);
            }
            else if (value == "maroon") // maroon
            {
                color = new PdfRgbColor(128, 0, 0);
            }
            else if (value == "mediumaquamarine") // mediumaquamarine
            {
                color = new PdfRgbColor(102, 205, 170);
            }
            else if (value == "mediumblue") // mediumblue
            {
                color = new PdfRgbColor(0, 0, 205);
            }
            else if (value == "mediumorchid") // mediumorchid
            {
                color = new PdfRgbColor(186, 85, 211);
            }
            else if (value == "mediumpurple") // mediumpurple
            {
                color = new PdfRgbColor(147, 112, 219);
            }
            else if (value == "mediumseagreen") // mediumseagreen
            {
                color = new PdfRgbColor(60, 179, 113);
            }
            else if (value == "mediumslateblue") // mediumslateblue
            {
                color = new PdfRgbColor(123, 104, 238);
            }
            else if (value == "mediumspringgreen") // mediumspringgreen
            {
                color = new PdfRgbColor(0, 250, 154);
            }
            else if (value == "mediumturquoise") // mediumturquoise
            {
                color = new PdfRgbColor(72, 209, 204);
            }
            else if (value == "mediumvioletred") // mediumvioletred
            {
                color = new PdfRgbColor(199, 21, 133);
            }
            else if (value == "midnightblue") // midnightblue
            {
                color = new PdfRgbColor(25, 25, 112);
            }
            else if (value == "mintcream") // mintcream
            {
                color = new PdfRgbColor(245, 255, 250);
            }
            else if (value == "mistyrose") // mistyrose
            {
                color = new PdfRgbColor(255, 228, 225);
            }
            else if (value == "moccasin") // moccasin
            {
                color = new PdfRgbColor(255, 228, 181);
            }
            else if (value == "navajowhite") // navajowhite
            {
                color = new PdfRgbColor(255, 222, 173);
            }
            else if (value == "navy") // navy
            {
                color = new PdfRgbColor(0, 0, 128);
            }
            else if (value == "oldlace") // oldlace
            {
                color = new PdfRgbColor(253, 245, 230);
            }
            else if (value == "olive") // olive
            {
                color = new PdfRgbColor(128, 128, 0);
            }
            else if (value == "olivedrab") // olivedrab
            {
                color = new PdfRgbColor(107, 142, 35);
            }
            else if (value == "orange") // orange
            {
                color = new PdfRgbColor(255, 165, 0);
            }
            else if (value == "orangered") // orangered
            {
                color = new PdfRgbColor(255, 69, 0);
            }
            else if (value == "orchid") // orchid
            {
                color = new PdfRgbColor(218, 112, 214);
            }
            else if (value == "palegoldenrod") // palegoldenrod
            {
                color = new PdfRgbColor(238, 232, 170);
            }
            else if (value == "palegreen") // palegreen
            {
                color = new PdfRgbColor(152, 251, 152);
            }
            else if (value == "paleturquoise") // paleturquoise
            {
                color = new PdfRgbColor(175, 238, 238);
            }
            else if (value == "palevioletred") // palevioletred
            {
                color = new PdfRgbColor(219, 112, 147);
            }
            else if (value == "papayawhip") // papayawhip
            {
                color = new PdfRgbColor(255, 239, 213);
            }
            else if (value == "peachpuff") // peachpuff
            {
                color = new PdfRgbColor(255, 218, 185);
            }
            else if (value == "peru") // peru
            {
                color = new PdfRgbColor(205, 133, 63);
            }
            else if (value == "pink") // pink
            {
                color = new PdfRgbColor(255, 192, 203);
            }
            else if (value == "plum") // plum
            {
                color = new PdfRgbColor(221, 160, 221);
            }
            else if (value == "powderblue") // powderblue
            {
                color = new PdfRgbColor(176, 224, 230);
            }
            else if (value == "purple") // purple
            {
                color = new PdfRgbColor(128, 0, 128);
            }
            else if (value == "red") // red
            {
                color = new PdfRgbColor(255, 0, 0);
            }
            else if (value == "rosybrown") // rosybrown
            {
                color = new PdfRgbColor(188, 143, 143);
            }
            else if (value == "royalblue") // royalblue
            {
                color = new PdfRgbColor(65, 105, 225);
            }
            else if (value == "saddlebrown") // saddlebrown
            {
                color = new PdfRgbColor(139, 69, 19);
            }
            else if (value == "salmon") // salmon
            {
                color = new PdfRgbColor(250, 128, 114);
            }
            else if (value == "sandybrown") // sandybrown
            {
                color = new PdfRgbColor(244, 164, 96);
            }
            else if (value == "seagreen") // seagreen
            {
                color = new PdfRgbColor(46, 139, 87);
            }
            else if (value == "seashell") // seashell
            {
                color = new PdfRgbColor(255, 245, 238);
            }
            else if (value == "sienna") // sienna
            {
                color = new PdfRgbColor(160, 82, 45);
            }
            else if (value == "silver") // silver
            {
                color = new PdfRgbColor(192, 192, 192);
            }
            else if (value == "skyblue") // skyblue
            {
                color = new PdfRgbColor(135, 206, 235);
            }
            else if (value == "slateblue") // slateblue
            {
                color = new PdfRgbColor(106, 90, 205);
            }
            else if (value == "slategray") // slategray
            {
                color = new PdfRgbColor(112, 128, 144);
            }
            else if (value == "slategrey") // slategrey
            {
                color = new PdfRgbColor(112, 128, 144);
            }
            else if (value == "snow") // snow
            {
                color = new PdfRgbColor(255, 250, 250);
            }
            else if (value == "springgreen") // springgreen
            {
                color = new PdfRgbColor(0, 255, 127);
            }
            else if (value == "steelblue") // steelblue
            {
                color = new PdfRgbColor(70, 130, 180);
            }
            else if (value == "tan") // tan
            {
                color = new PdfRgbColor(210, 180, 140);
            }
            else if (value == "teal") // teal
            {
                color = new PdfRgbColor(0, 128, 128);
            }
            else if (value == "thistle") // thistle
            {
                color = new PdfRgbColor(216, 191, 216);
            }
            else if (value == "tomato") // tomato
            {
                color = new PdfRgbColor(255, 99, 71);
            }
            else if (value == "turquoise") // turquoise
            {
                color = new PdfRgbColor(64, 224, 208);
            }
            else if (value == "violet") // violet
            {
                color = new PdfRgbColor(238, 130, 238);
            }
            else if (value == "wheat") // wheat
            {
                color = new PdfRgbColor(245, 222, 179);
            }
            else if (value == "white") // white
            {
                color = new PdfRgbColor(255, 255, 255);
            }
            else if (value == "whitesmoke") // whitesmoke
            {
                color = new PdfRgbColor(245, 245, 245);
            }
            else if (value == "yellow") // yellow
            {
                color = new PdfRgbColor(255, 255, 0);
            }
            else if (value == "yellowgreen") // yellowgreen
            {
                color = new PdfRgbColor(154, 205, 50);
            }
            // Keyword matching is exact after trimming, so "Red" or "RED" falls through and
            // returns defaultColor.
            return color;
        }

        //--------------------------------------------------
        internal static Dictionary<string, string> SearchView(string style)
        {
            // Parses style text such as "fill: red; stroke:blue" into a name-to-value map with
            // both sides trimmed, giving {fill: red, stroke: blue}. Empty items, such as the one
            // after a trailing semicolon, are skipped, and a later duplicate name replaces the
            // earlier value.
            Dictionary<string, string> values = new Dictionary<string, string>();

            string[] items = style.Split(new char[] { ';' });
            string name = "";
            for (int i = 0; i < items.Length; i++)
            {
                // Every nonblank item has to contain a colon, since item[1] is read
                // unconditionally; a value holding a second colon keeps only the text before it.
                string[] item = items[i].Split(new char[] { ':' });
                name = item[0].Trim();
                if (name != "")
                {
                    values[name] = item[1].Trim();
                }
            }

            return values;
        }

        //--------------------------------------------------
        internal static PdfMatrix CheckStore(XmlNode node, XmlName attributeName)
        {
            // Builds a matrix from a transform list such as "translate(10,20) scale(2)". Splitting
            // on parentheses gives alternating names and argument texts: ["translate", "10,20", "
            // scale", "2"]. Each recognised function is applied in list order to one PdfMatrix,
            // and unrecognised names are skipped. Returns null when the attribute is absent.
            PdfMatrix matrix = null;

            string matrixValue = null;
            if (node.Attributes.TryGetValue(attributeName, out matrixValue))
            {
                matrix = new PdfMatrix();
                string[] matrixItems = matrixValue.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

                // The loop steps two entries at a time and stops before a trailing name that has
                // no argument text.
                for (int matrixItemsIndex = 0; matrixItemsIndex < matrixItems.Length - 1; matrixItemsIndex += 2)
                {
                    string matrixFunction = matrixItems[matrixItemsIndex].Trim();
                    if (matrixFunction == "scale")
                    {
                        string[] parts = matrixItems[matrixItemsIndex + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                        double sx = 1;
                        bool success = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out sx);

                        // A single scale argument applies to both axes, so "scale(2)" is a uniform
                        // scale of 2.
                        double sy = sx;
                        if (parts.Length > 1)
                        {
                            sy = 1;
                            success = double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out sy);
                        }

                        matrix.Scale(sx, sy);
                    }
                    else if (matrixFunction == "rotate")
                    {
                        string[] parts = matrixItems[matrixItemsIndex + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                        double angle = 0;
                        double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out angle);

                        matrix.Rotate(angle);
                    }
                    else if (matrixFunction == "translate")
                    {
                        string[] parts = matrixItems[matrixItemsIndex + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                        // Translation parts go through CheckEditor, so units are converted
                        // ("translate(1in, 0)" moves by 72) and unparseable parts become 0.
                        double dx = CheckEditor(parts[0], 0);
                        double dy = 0;
                        if (parts.Length > 1)
                        {
                            dy = CheckEditor(parts[1], 0);
                        }

                        matrix.Translate(dx, dy);
                    }
                    else if (matrixFunction == "matrix")
                    {
                        // matrix() needs six numbers, and fewer parts make the index reads throw.
                        // The first and fourth are parsed as plain numbers and the other four
                        // through CheckEditor, and the result is combined with the matrix built so
                        // far through Multiply.
                        string[] parts = matrixItems[matrixItemsIndex + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                        double m11 = 1;
                        bool success = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out m11);
                        double m12 = CheckEditor(parts[1], 0);
                        double m21 = CheckEditor(parts[2], 0);
                        double m22 = 1;
                        success = double.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out m22);
                        double m31 = CheckEditor(parts[4], 0);
                        double m32 = CheckEditor(parts[5], 0);

                        matrix.Multiply(new PdfMatrix(m11, m12, m21, m22, m31, m32));
                    }
                }
            }

            return matrix;
        }

        //--------------------------------------------------
        internal static string HideResource(XmlNode node, XmlName attributeName)
        {
            // Looks up a presentation property the way a style cascade does, starting at the node
            // and climbing ancestors until some level supplies it. On each level the direct
            // attribute comes first, then the inline Style entries, then the document CSS rule for
            // ".class", then the rule for the element name. Returns "" when no level has the
            // property, never null.
            string stringValue = "";
            Dictionary<string, string> styles = new Dictionary<string, string>();

            XmlName classAttribute = new XmlName("class");

            XmlNode currentNode = node;
            while (currentNode != null)
            {
                // The attribute is written unconditionally and first, so it outranks the other
                // sources on this level, which only add keys not already present.
                if (currentNode.Attributes.TryGetValue(attributeName, out stringValue))
                {
                    styles[attributeName.Value] = stringValue;
                }

                // styles also collects unrelated properties from each level, but only the
                // requested key is read, and the climb stops as soon as it appears, so a nearer
                // level always wins. Example: for a rect with class x under a g with style
                // "fill:blue", where the rule .x sets only stroke and no element rules exist, fill
                // comes back as "blue" from the g.
                if (currentNode.Style != null)
                {
                    foreach (KeyValuePair<string, string> iKVP in currentNode.Style)
                    {
                        if (!styles.ContainsKey(iKVP.Key))
                        {
                            styles[iKVP.Key] = iKVP.Value;
                        }
                    }
                }

                if (currentNode.Document.Css != null)
                {
                    string cssClassName = null;
                    // The whole class attribute is used as one selector, prefixed with a dot.
                    if (currentNode.Attributes.TryGetValue(classAttribute, out cssClassName))
                    {
                        if (currentNode.Document.Css.ContainsKey("." + cssClassName))
                        {
                            foreach (KeyValuePair<string, string> iKVP in currentNode.Document.Css["." + cssClassName])
                            {
                                if (!styles.ContainsKey(iKVP.Key))
                                {
                                    styles[iKVP.Key] = iKVP.Value;
                                }
                            }
                        }
                    }

                    if (currentNode.Document.Css.ContainsKey(currentNode.Name.Value))
                    {
                        foreach (KeyValuePair<string, string> iKVP in currentNode.Document.Css[currentNode.Name.Value])
                        {
                            if (!styles.ContainsKey(iKVP.Key))
                            {
                                styles[iKVP.Key] = iKVP.Value;
                            }
                        }
                    }
                }

                // TryGetValue sets stringValue to null on a miss, which is why the end of the
                // method turns null into "".
                if (styles.TryGetValue(attributeName.Value, out stringValue))
                {
                    break;
                }

                currentNode = currentNode.ParentNode;
            }
            if (stringValue == null)
            {
                stringValue = "";
            }
            return stringValue;
        }

        //--------------------------------------------------
        internal static double[] DeployTextFile(PdfPoint startPoint, PdfPoint endPoint, double rx, double ry, double angle, bool largeArc, bool sweep)
        {
            // Converts an elliptical arc given by its endpoints, radii, x-axis rotation in degrees
            // and the large-arc and sweep flags into centre form. Returns six numbers: the radii
            // actually used, the centre x and y, and the start and sweep angles in degrees.
            // Example: from (0,0) to (2,0) with radii 1, rotation 0, largeArc false and sweep true
            // gives [1, 1, 1, 0, 180, 180], a half circle centred at (1,0) starting at 180
            // degrees.
            double[] angles = new double[6];

            // (x1, y1) & (x2, y2)
            double x1 = startPoint.X;
            double y1 = startPoint.Y;
            double x2 = endPoint.X;
            double y2 = endPoint.Y;

            double dx2 = (x1 - x2) / 2.0;
            double dy2 = (y1 - y2) / 2.0;
            // http://www.w3.org/TR/SVG/implnote.html#ArcConversionEndpointToCenter

            double phi = angle * Math.PI / 180d;
            double cosphi = Math.Cos(phi);
            double sinphi = Math.Sin(phi);
            // The half-difference of the endpoints is rotated by minus the angle into the frame
            // where the ellipse axes lie along x and y, so x1_ and y1_ are the start point in that
            // frame, measured from the chord midpoint.
            double x1_ = cosphi * dx2 + sinphi * dy2;
            double y1_ = -sinphi * dx2 + cosphi * dy2;

            // Negative radii are treated as their absolute values.
            rx = Math.Abs(rx);
            ry = Math.Abs(ry);

            double rx2 = rx * rx;
            double ry2 = ry * ry;
            double x1_2 = x1_ * x1_;
            double y1_2 = y1_ * y1_;
            double lambdaSq = x1_2 / rx2 + y1_2 / ry2;

            // A lambdaSq above 1 means the ellipse is too small to pass through both points, so
            // both radii are scaled by its root until it just fits: from (0,0) to (4,0) with radii
            // 1, lambdaSq is 4 and the radii become 2. The centre then falls on the chord
            // midpoint.
            if (lambdaSq > 1)
            {
                rx = Math.Sqrt(lambdaSq) * rx;
                ry = Math.Sqrt(lambdaSq) * ry;

                rx2 = rx * rx;
                ry2 = ry * ry;
            }

            int cpSign;

            // Of the two centres that fit, the sign picks the one giving the requested arc, and it
            // is positive when exactly one of largeArc and sweep is set.
            if (largeArc != sweep)
            {
                cpSign = 1;


            }
            else
            {
                cpSign = -1;
            }

            double s = cpSign; // +- 1.0
            double rad = (rx2 * ry2 - rx2 * y1_2 - ry2 * x1_2)
                        / (rx2 * y1_2 + ry2 * x1_2);

            // Clamping at 0 absorbs tiny negative results from rounding when the radii were just
            // scaled to fit, which would otherwise make Math.Sqrt return NaN.
            rad = rad < 0 ? 0 : rad;

            double root = s * Math.Sqrt(rad);

            double cx_ = root * (rx * y1_ / ry);
            double cy_ = root * -(ry * x1_ / rx);

            // cx, cy big values can be wrong, but doesn't matter for
            // angles calculating.
            double centerX = (x1 + x2) / 2.0;
            double centerY = (y1 + y2) / 2.0;
            // The centre found in the rotated frame is rotated back by the angle and shifted to
            // the chord midpoint.
            double cx = centerX + (cosphi * cx_ - sinphi * cy_);
            double cy = centerY + (sinphi * cx_ + cosphi * cy_);

            // u runs from the centre to the start point and v from the centre to the end point,
            // both in the rotated frame.
            double ux = x1_ - cx_;
            double uy = y1_ - cy_;
            double vx = -x1_ - cx_;
            double vy = -y1_ - cy_;
            double n;
            double p;

            n = Math.Sqrt((ux * ux + uy * uy));
            p = ux;
            // Acos gives 0 to 180 degrees, and the sign of uy extends that to a full turn, so a
            // start vector with negative uy gets a negative angle.
            double startAngle = (uy < 0 ? -1.0 : 1.0) * Math.Acos(p / n);
            startAngle = startAngle * 180.0 / Math.PI;

            n = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
            p = ux * vx + uy * vy;
            // The sign of the cross product of u and v gives the turning direction of the sweep.
            double sweepAngle = (ux * vy - uy * vx < 0 ? -1.0 : 1.0) * Math.Acos(p / n);
            sweepAngle = sweepAngle * 180.0 / Math.PI;

            // The sweep is made to match the flag by moving it a full turn: negative when sweep is
            // false, positive when it is true. Both angles are then reduced with %, which keeps
            // the sign, so they stay between -360 and 360.
            if (!sweep && sweepAngle > 0)
            {
                sweepAngle -= 360;
            }

            if (sweep && sweepAngle < 0)
            {
                sweepAngle += 360;
            }

            sweepAngle %= 360;
            startAngle %= 360;

            // The layout is rx, ry, cx, cy, start angle, sweep angle, and the returned radii may
            // be the enlarged ones from above.
            angles[0] = rx;
            angles[1] = ry;
            angles[2] = cx;
            angles[3] = cy;
            angles[4] = startAngle;
            angles[5] = sweepAngle;

            return angles;
        }
    }
}
