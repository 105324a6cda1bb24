/*
 * Turns the attribute and style values of an XML node tree into objects of the MivaFen PDF
 * graphics layer: colors, pens and brushes, gradient shadings, embedded images, transformation
 * matrices, lengths and elliptical arc geometry. Most value reads go through EditVector, which
 * resolves a property by walking up the tree and merging each node's attributes, inline style and
 * document CSS rules. NavigateNode builds on it to produce a pen and a brush, using SplitLine for
 * plain colors and LoadDialog for gradient references. Reference attributes are resolved by
 * several lookups that unwrap an id and search the children of each ancestor, including children
 * of container elements; the gradient lookup also follows link chains with a visited set. Some
 * lookups write attributes onto the node they find, so the XML tree is modified as a side effect.
 * Every member is static and the class has no fields.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
 /// <summary>
 /// Holds only static helpers and no fields, so every call re-reads the XML tree and repeated
 /// lookups of the same attribute repeat the full ancestor walk.
 /// </summary>
 internal class ConditionList
    {
        /// <summary>
        /// Resolves the id held in attributeName of node to an element stored inside a container
        /// child (name token 84358) of some ancestor, matching on the id attribute alone and
        /// ignoring the element's own name. The nearest ancestor that yields a match wins. When a
        /// node is found, two attributes present on the referring node (tokens 85333 and 84490) are
        /// copied onto it, overwriting its own values, so the found node is changed in place for
        /// every later user. Returns null when the attribute is missing or nothing matches.
        /// </summary>
        internal static XmlNode PrintTeltanex(XmlNode node, XmlName attributeName)
        {
            XmlNode referenceNode = null;
            // Name of the id attribute compared against the reference; every lookup in this class
            // uses the same token for it.
            XmlName idName = new XmlName(PaneToken.SplitClient(85319));
            string id = null;
            // The raw attribute is read directly, not through EditVector, so style, CSS and
            // inherited values are not considered here.
            if (node.Attributes.TryGetValue(attributeName, out id))
            {
                // A value starting with this token is unwrapped by dropping its first four
                // characters and its last one; a 12-character value keeps characters 4 to 10,
                // seven in all.
                if (id.StartsWith(PaneToken.SplitClient(85324)))
                    id = id.Substring(4, id.Length - 5);

                // After unwrapping, the first character is dropped when the value starts with this
                // token, so the rest can be compared directly with id attributes.
                if (id.StartsWith(PaneToken.SplitClient(66248)))
                    id = id.Substring(1);

                // find the node
                for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                {
                    // The walk starts at the direct parent, so node itself is never searched; at
                    // each ancestor only its direct children are inspected.
                    for (int i = 0; i < parent.ChildNodes.Count; ++i)
                    {
                        // Only children named by the container token are searched; their own
                        // children are the candidates.
                        if (parent.ChildNodes[i].Name.Value == PaneToken.SplitClient(84358))
                        {
                            XmlNode slibrary = parent.ChildNodes[i];
                            for (int li = 0; li < slibrary.ChildNodes.Count; li++)
                            {
                                string lid = null;
                                // A candidate without an id leaves lid null, so it can only match
                                // when id itself is null.
                                slibrary.ChildNodes[li].Attributes.TryGetValue(idName, out lid);
                                if (lid == id)
                                {
                                    referenceNode = slibrary.ChildNodes[li];
                                    // This break ends only the scan of the current container; the
                                    // loop over the ancestor's other children keeps running, so a
                                    // later container under the same ancestor with a matching
                                    // child replaces the result.
                                    break;
                                }
                            }
                        }
                    }
                    // Stops the outward walk at the first ancestor that produced a match, so
                    // nearer definitions take precedence over ones higher in the tree.
                    if (referenceNode != null)
                        break;
                }
            }

            // Both copies below need a found node; an attribute missing on the referring node
            // leaves the found node's value untouched.
            XmlName lpaddingElementMarginName = new XmlName(PaneToken.SplitClient(85333));
            if (referenceNode != null && node.Attributes.ContainsKey(lpaddingElementMarginName))
                referenceNode.Attributes[lpaddingElementMarginName] = node.Attributes[lpaddingElementMarginName];

            // Same overwrite for the second attribute; because the found node is shared, when
            // several nodes reference it the values of the last caller remain.
            XmlName lstyleName = new XmlName(PaneToken.SplitClient(84490));
            if (referenceNode != null && node.Attributes.ContainsKey(lstyleName))
                referenceNode.Attributes[lstyleName] = node.Attributes[lstyleName];

            // Null when the attribute is absent or no ancestor holds a matching definition.
            return referenceNode;
        }

        /// <summary>
        /// Like PrintTeltanex, but the id comes from EditVector, so it may be supplied by inline
        /// style, CSS rules or an ancestor, and a candidate must also carry the element name given
        /// by elementName. Candidates are looked for both as direct children of each ancestor and
        /// inside container children (token 84358). Nothing is copied onto the result. An empty or
        /// missing id returns null without any search.
        /// </summary>
        internal static XmlNode SplitClient(XmlNode node, XmlName attributeName, string elementName)
        {
            XmlNode referenceNode = null;
            XmlName idName = new XmlName(PaneToken.SplitClient(85319));
            // EditVector returns an empty string rather than null when the property is found
            // nowhere, which the IsNullOrEmpty test turns into an immediate null result.
            string id = EditVector(node, attributeName);
            if (!string.IsNullOrEmpty(id))
            {
                // Same unwrapping as PrintTeltanex: four leading and one trailing character are
                // dropped, then one prefix character.
                if (id.StartsWith(PaneToken.SplitClient(85324)))
                    id = id.Substring(4, id.Length - 5);

                if (id.StartsWith(PaneToken.SplitClient(66248)))
                    id = id.Substring(1);

                // find the node
                for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                {
                    for (int i = 0; i < parent.ChildNodes.Count; ++i)
                    {
                        // Direct-child match: the element must have the requested name and the
                        // same id.
                        if (parent.ChildNodes[i].Name.Value == elementName)
                        {
                            string lid = null;
                            parent.ChildNodes[i].Attributes.TryGetValue(idName, out lid);
                            if (lid == id)
                            {
                                referenceNode = parent.ChildNodes[i];
                                // Leaves the loop over this ancestor's children, so the container
                                // check below is skipped for this child and no later child can
                                // replace the result.
                                break;
                            }
                        }


                        // Container children are searched one level deep; containers nested inside
                        // a container are not descended into.
                        if (parent.ChildNodes[i].Name.Value == PaneToken.SplitClient(84358))
                        {
                            XmlNode slibrary = parent.ChildNodes[i];
                            for (int li = 0; li < slibrary.ChildNodes.Count; li++)
                            {
                                string lid = null;
                                // The id is read before the name test, but only elements with the
                                // requested name are compared.
                                slibrary.ChildNodes[li].Attributes.TryGetValue(idName, out lid);
                                if (slibrary.ChildNodes[li].Name.Value == elementName)
                                {
                                    if (lid == id)
                                    {
                                        referenceNode = slibrary.ChildNodes[li];
                                        // Exits only the container scan; later children of the
                                        // same ancestor are still checked and can overwrite the
                                        // match.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The first ancestor with any match ends the search.
                    if (referenceNode != null)
                        break;
                }
            }

            return referenceNode;
        }

        /// <summary>
        /// Same two-place search as SplitClient with the element name fixed to token 84367, but the
        /// id is read straight from the node's own attribute instead of through EditVector, so
        /// styles and inherited values are ignored. Returns null when the attribute is missing or
        /// no element matches.
        /// </summary>
        internal static XmlNode UncheckTemplate(XmlNode node, XmlName attributeName)
        {
            XmlNode referenceNode = null;
            XmlName idName = new XmlName(PaneToken.SplitClient(85319));
            string id = null;
            if (node.Attributes.TryGetValue(attributeName, out id))
            {
                // Identical unwrapping to the other lookups; all four must unwrap the same way, or
                // an id written in one form would stop matching in another.
                if (id.StartsWith(PaneToken.SplitClient(85324)))
                    id = id.Substring(4, id.Length - 5);

                if (id.StartsWith(PaneToken.SplitClient(66248)))
                    id = id.Substring(1);

                // find the node
                for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                {
                    for (int i = 0; i < parent.ChildNodes.Count; ++i)
                    {
                        if (parent.ChildNodes[i].Name.Value == PaneToken.SplitClient(84367))
                        {
                            string lid = null;
                            parent.ChildNodes[i].Attributes.TryGetValue(idName, out lid);
                            // Match on id among direct children that carry the fixed element name.
                            if (lid == id)
                            {
                                referenceNode = parent.ChildNodes[i];
                                break;
                            }
                        }


                        if (parent.ChildNodes[i].Name.Value == PaneToken.SplitClient(84358))
                        {
                            XmlNode slibrary = parent.ChildNodes[i];
                            for (int li = 0; li < slibrary.ChildNodes.Count; li++)
                            {
                                string lid = null;
                                slibrary.ChildNodes[li].Attributes.TryGetValue(idName, out lid);
                                if (slibrary.ChildNodes[li].Name.Value == PaneToken.SplitClient(84367))
                                {
                                    if (lid == id)
                                    {
                                        referenceNode = slibrary.ChildNodes[li];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (referenceNode != null)
                        break;
                }
            }

            return referenceNode;
        }

        /// <summary>
        /// Reads a fractional value through EditVector, so inherited and styled values count. A
        /// value ending with the suffix token 85342, the same suffix NavigateEditor treats as a
        /// percentage, is divided by 100: 50 with that suffix gives 0.5, while a plain 0.5 is
        /// returned as is. A missing, empty or unparsable value yields 1. No clamping is applied,
        /// so 150 with the suffix gives 1.5.
        /// </summary>
        internal static double AttachServer(XmlNode node, XmlName attributeName)
        {
            double referenceNode = 1;
            string lvalue = EditVector(node, attributeName);
            if (!string.IsNullOrEmpty(lvalue))
            {
                double ldivisor = 1;
                if (lvalue.EndsWith(PaneToken.SplitClient(85342)))
                {
                    ldivisor = 100;
                    lvalue = lvalue.Substring(0, lvalue.Length - 1);
                }

                // On failure TryParse writes 0 into referenceNode, so the explicit reset to 1 is
                // what keeps the fallback; the division runs only after a successful parse.
                if (!double.TryParse(lvalue, NumberStyles.Float, CultureInfo.InvariantCulture, out referenceNode))
                    referenceNode = 1;
                else
                    referenceNode /= ldivisor;
            }

            return referenceNode;
        }

        /// <summary>
        /// Decodes an image embedded inline in the attribute value and, when an associated mask
        /// element is found, attaches a soft mask decoded the same way. Returns null for a missing
        /// attribute, a value without the expected leading token or without a comma, or a header
        /// naming neither supported format. elementName is only passed on to the recursive call.
        /// </summary>
        internal static PdfImage EnableToolbar(XmlNode node, XmlName attributeName, string elementName)
        {
            PdfImage referenceImage = null;

            string lvalue = null;
            // The raw attribute is used; the image value is not resolved through styles or
            // ancestors.
            if (node.Attributes.TryGetValue(attributeName, out lvalue))
            {
                if (lvalue.StartsWith(PaneToken.SplitClient(85345)))
                {
                    // The first comma separates the header from the payload; any later commas stay
                    // in the payload.
                    int li = lvalue.IndexOf(',');
                    if (li != -1)
                    {
                        string ls = lvalue.Substring(0, li);
                        string lf = lvalue.Substring(li + 1);
                        // Only a header containing this token leads to decoding; the payload is
                        // then read as Base64, and Convert.FromBase64String throws FormatException
                        // on invalid text, which this method does not catch.
                        if (ls.IndexOf(PaneToken.SplitClient(85354)) != -1)
                        {
                            // One stream serves whichever image type is chosen below.
                            MemoryStream lms = new MemoryStream(Convert.FromBase64String(lf));
                            if (ls.IndexOf(PaneToken.SplitClient(85367)) != -1)
                                referenceImage = new PdfPngImage(lms);

                            // Tested after the PNG test without else, so when the header matches
                            // both, this later assignment decides the image type.
                            if (ls.IndexOf(PaneToken.SplitClient(85386)) != -1 ||
                                ls.IndexOf(PaneToken.SplitClient(85405)) != -1)
                                referenceImage = new PdfJpegImage(lms);

                        }
                    }
                }
            }


            // The mask is looked for only once a base image exists.
            if (referenceImage != null)
            {
                // Finds the mask element through the cascaded attribute with token 85333, matching
                // elements whose name is the same token, wherever SplitClient searches.
                XmlNode smarker = SplitClient(node, new XmlName(PaneToken.SplitClient(85333)), PaneToken.SplitClient(85333));
                if (smarker != null)
                {
                    if (smarker.ChildNodes.Count > 0)
                    {
                        // Only the first child of the mask element is used, and only when its name
                        // matches token 71110; other mask contents are ignored.
                        if (smarker.ChildNodes[0].Name.Value == PaneToken.SplitClient(71110))
                        {
                            // Recursive call on that child with the same attribute name, so the
                            // mask image is decoded from the same attribute on the child, and a
                            // mask reference on the child is followed in turn.
                            PdfImage pl_smask = EnableToolbar(smarker.ChildNodes[0], attributeName, elementName);
                            // A soft mask is attached only for an 8-bit image with a single color
                            // component; any other mask is dropped and the base image is returned
                            // without one.
                            if (pl_smask != null && pl_smask.BitsPerComponent == 8)
                            {
                                if (pl_smask.ColorSpace.ColorComponentCount == 1)
                                    referenceImage.Mask = new PdfSoftMask(pl_smask);
                            }
                        }
                    }
                }
            }


            return referenceImage;
        }

        /// <summary>
        /// Entry point that starts the link-following lookup with an empty visited set, so each
        /// top-level call tracks cycles on its own.
        /// </summary>
        internal static XmlNode DisposeDialog(XmlNode node, XmlName attributeName)
        {
            return DisposeDialog(node, attributeName, new HashSet<XmlNode>());
        }

        /// <summary>
        /// Finds the gradient referenced by attributeName: a direct child of an ancestor, or a
        /// child of a container (token 84358) under it, whose name is one of the two gradient
        /// tokens and whose id matches. If that element carries the link attribute (token 84391),
        /// the linked gradient is resolved recursively and a fixed list of attributes present on
        /// the referring gradient is copied onto it, so the referring element's settings override
        /// the linked one's while the linked one's children are used. The visited set keeps a chain
        /// of links from looping.
        /// </summary>
        private static XmlNode DisposeDialog(XmlNode node, XmlName attributeName, HashSet<XmlNode> visited)
        {
            XmlNode referenceNode = null;
            XmlName idName = new XmlName(PaneToken.SplitClient(85319));
            string id = null;
            if (node.Attributes.TryGetValue(attributeName, out id))
            {
                // Same unwrapping as the other lookups.
                if (id.StartsWith(PaneToken.SplitClient(85324)))
                    id = id.Substring(4, id.Length - 5);

                if (id.StartsWith(PaneToken.SplitClient(66248)))
                    id = id.Substring(1);

                // find the node
                for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                {
                    for (int i = 0; i < parent.ChildNodes.Count; ++i)
                    {
                        // Direct-child match on either gradient element name plus the id.
                        if (parent.ChildNodes[i].Name.Value == PaneToken.SplitClient(85435) || // linearGradient
                            parent.ChildNodes[i].Name.Value == PaneToken.SplitClient(85464))    // radialGradient
                        {
                            string lid = null;
                            parent.ChildNodes[i].Attributes.TryGetValue(idName, out lid);
                            if (lid == id)
                            {
                                referenceNode = parent.ChildNodes[i];
                                break;
                            }
                        }


                        // Container search, one level deep, under the same ancestor.
                        if (parent.ChildNodes[i].Name.Value == PaneToken.SplitClient(84358))
                        {
                            XmlNode slibrary = parent.ChildNodes[i];
                            for (int li = 0; li < slibrary.ChildNodes.Count; li++)
                            {
                                string lid = null;
                                slibrary.ChildNodes[li].Attributes.TryGetValue(idName, out lid);
                                if (slibrary.ChildNodes[li].Name.Value == PaneToken.SplitClient(85435) || // linearGradient
                                    slibrary.ChildNodes[li].Name.Value == PaneToken.SplitClient(85464))    // radialGradient
                                {
                                    if (lid == id)
                                    {
                                        referenceNode = slibrary.ChildNodes[li];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (referenceNode != null)
                        break;
                }
            }

            if (referenceNode != null)
            {
                // resolve gradient - xlink:href
                XmlName lxlinkName = new XmlName(PaneToken.SplitClient(84391));
                // visited.Add returns false for a node already on the chain, so a cycle ends at
                // the repeated node, which is then returned with its link left unfollowed.
                if (referenceNode.Attributes.ContainsKey(lxlinkName) && visited.Add(referenceNode))
                {
                    // The recursion reads the link attribute of the found gradient, so the search
                    // for the next hop starts from that gradient's parent, not from the original
                    // node.
                    XmlNode lReferenceNode = DisposeDialog(referenceNode, lxlinkName, visited);
                    // Copying goes from referenceNode onto lReferenceNode, writing into the linked
                    // element itself; a linked gradient shared by several referrers keeps whatever
                    // the last resolution wrote.
                    if (lReferenceNode != null)
                        BatchBuildAction(referenceNode, lReferenceNode, new string[] { PaneToken.SplitClient(85493), PaneToken.SplitClient(84797), PaneToken.SplitClient(84802), PaneToken.SplitClient(84807), PaneToken.SplitClient(84812), PaneToken.SplitClient(84784), PaneToken.SplitClient(84789), PaneToken.SplitClient(84794), PaneToken.SplitClient(85520), PaneToken.SplitClient(85525) });
                    // The result becomes the end of the chain; if the link could not be resolved
                    // this is null, and the whole lookup returns null even though a first gradient
                    // was found.
                    referenceNode = lReferenceNode;
                }
            }


            return referenceNode;
        }

        /// <summary>
        /// Copies each named attribute that source has onto target, overwriting target's value;
        /// names absent on source leave target untouched, and an empty name list does nothing.
        /// </summary>
        private static void BatchBuildAction(XmlNode source, XmlNode target, string[] attributeNames)
        {
            for (int i = 0; i < attributeNames.Length; i++)
            {
                XmlName lname = new XmlName(attributeNames[i]);
                if (source.Attributes.ContainsKey(lname))
                    target.Attributes[lname] = source.Attributes[lname];
            }
        }

        /// <summary>
        /// Resolves attributeName to a gradient and turns it into a pattern color sized to bounds.
        /// If no gradient is found, or the found element's name matches neither gradient token,
        /// defaultColor is returned; NavigateNode passes null for it.
        /// </summary>
        internal static PdfColor LoadDialog(XmlNode node, XmlName attributeName, PdfVisualRectangle bounds, PdfColor defaultColor)
        {
            PdfColor referenceColor = defaultColor;
            // The lookup may write attributes onto linked gradients as a side effect.
            XmlNode lgradient = DisposeDialog(node, attributeName);
            if (lgradient != null)
            {
                // Both name tests run, but an element has one name, so at most one of them
                // applies.
                if (lgradient.Name.Value == PaneToken.SplitClient(85435)) // linearGradient
                    referenceColor = FindClient(lgradient, bounds);

                if (lgradient.Name.Value == PaneToken.SplitClient(85464)) // radialGradient
                    referenceColor = OpenAddin(lgradient, bounds);
            }


            return referenceColor;
        }

        /// <summary>
        /// Builds an axial shading between two points read from the gradient, with coordinates
        /// defaulting to 0, 0, 1, 1. When the units attribute (token 85493) is missing or equals
        /// token 85530, the values are taken as fractions of bounds: with Left 10, Top 20, Width
        /// 100 and Height 50 the default end point (1, 1) becomes (110, 70). Any other units value
        /// leaves the numbers as given. Both ends extend beyond the points and the color function
        /// comes from EnableForm.
        /// </summary>
        private static PdfColor FindClient(XmlNode gradient, PdfVisualRectangle bounds)
        {
            double referenceX1 = NavigateAction(gradient, new XmlName(PaneToken.SplitClient(84797)), 0);
            double referenceY1 = NavigateAction(gradient, new XmlName(PaneToken.SplitClient(84802)), 0);
            double referenceX2 = NavigateAction(gradient, new XmlName(PaneToken.SplitClient(84807)), 1);
            double referenceY2 = NavigateAction(gradient, new XmlName(PaneToken.SplitClient(84812)), 1);
            string lunits = PaneToken.SplitClient(85530);
            // TryGetValue sets lunits to null when the attribute is absent, so the initial
            // assignment does not survive a miss; this line restores the default.
            if (!gradient.Attributes.TryGetValue(new XmlName(PaneToken.SplitClient(85493)), out lunits))
                lunits = PaneToken.SplitClient(85530);

            if (lunits == PaneToken.SplitClient(85530))
            {
                referenceX1 = bounds.Left + bounds.Width * referenceX1;
                referenceY1 = bounds.Top + bounds.Height * referenceY1;
                referenceX2 = bounds.Left + bounds.Width * referenceX2;
                referenceY2 = bounds.Top + bounds.Height * referenceY2;
            }

            // Stops are read from the gradient passed in, which after link resolution is the end
            // of the chain.
            PdfFunction lfunction = EnableForm(gradient);
            // The shading is wrapped in a pattern, a pattern color space and a pattern color, in
            // that order; NavigateNode recognises the result by its Pattern color-space type.
            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
            {
                ExtendStart = true,
                ExtendEnd = true,
                ColorSpace = PdfRgbColorSpace.Instance,
                Function = lfunction,
                StartPoint = new PdfPoint(referenceX1, referenceY1),
                EndPoint = new PdfPoint(referenceX2, referenceY2)
            })));
        }

        /// <summary>
        /// The centre defaults to 0.5 and the focal point to the centre. In bounding-box units, cx
        /// and fx are mapped with Left/Width, cy and fy with Top/Height, and r is scaled by Width.
        /// For example, r = 0.5 on Left 10, Width 100 gives 50.
        /// </summary>
        private static PdfColor OpenAddin(XmlNode gradient, PdfVisualRectangle bounds)
        {
            // Centre and radius default to 0.5; fx and fy default to the raw cx and cy before
            // mapping, so a missing focal point lands exactly on the mapped centre.
            double referenceCx = NavigateAction(gradient, new XmlName(PaneToken.SplitClient(84784)), 0.5);
            double referenceCy = NavigateAction(gradient, new XmlName(PaneToken.SplitClient(84789)), 0.5);
            double referenceR = NavigateAction(gradient, new XmlName(PaneToken.SplitClient(84794)), 0.5);
            double referenceFx = NavigateAction(gradient, new XmlName(PaneToken.SplitClient(85520)), referenceCx);
            double referenceFy = NavigateAction(gradient, new XmlName(PaneToken.SplitClient(85525)), referenceCy);

            string lunits = PaneToken.SplitClient(85530);
            // Same null restore as in FindClient: a missing units attribute means bounding-box
            // units.
            if (!gradient.Attributes.TryGetValue(new XmlName(PaneToken.SplitClient(85493)), out lunits))
                lunits = PaneToken.SplitClient(85530);

            if (lunits == PaneToken.SplitClient(85530))
            {
                referenceCx = bounds.Left + bounds.Width * referenceCx;
                referenceCy = bounds.Top + bounds.Height * referenceCy;
                referenceR = bounds.Width * referenceR;
                referenceFx = bounds.Left + bounds.Width * referenceFx;
                referenceFy = bounds.Top + bounds.Height * referenceFy;
            }


            PdfFunction lfunction = EnableForm(gradient);
            // The start circle sits at the focal point with radius 0 and the end circle at the
            // centre with the scaled radius, so the colors spread outward from the focal point.
            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
            {
                ExtendStart = true,
                ExtendEnd = true,
                ColorSpace = PdfRgbColorSpace.Instance,
                Function = lfunction,
                StartCircleCenter = new PdfPoint(referenceFx, referenceFy),
                StartCircleRadius = 0,
                EndCircleCenter = new PdfPoint(referenceCx, referenceCy),
                EndCircleRadius = referenceR
            })));
        }

        /// <summary>
        /// Turns the gradient's children into a PDF function over the domain 0 to 1 that maps a
        /// position to an RGB color. Every child node is treated as a stop, whatever its name.
        /// Offsets come from token 85565, default 0 with percentages divided by 100, and colors
        /// from token 85578, default black. The list is padded to start at 0 and end at 1; exactly
        /// two entries give one linear function, more give a stitching function. A gradient with no
        /// children makes lbounds[0] throw ArgumentOutOfRangeException, and offsets are neither
        /// sorted nor clamped.
        /// </summary>
        private static PdfFunction EnableForm(XmlNode gradient)
        {
            PdfFunction referenceFunction = null;

            // Parallel lists: lbounds[i] is the offset and lColors[i] the color of the same stop,
            // and every insert or add below touches both to keep them aligned.
            List<double> lbounds = new List<double>();
            List<PdfColor> lColors = new List<PdfColor>();
            bool lisPercent = false;
            for (int i = 0; i < gradient.ChildNodes.Count; i++)
            {
                XmlNode stop = gradient.ChildNodes[i];
                // The offset goes through NavigateEditor, so unit suffixes scale it too; the
                // isPercent flag is rewritten on every call.
                double offset = NavigateAction(stop, new XmlName(PaneToken.SplitClient(85565)), 0.0, out lisPercent);
                if (lisPercent)
                {
                    offset /= 100;
                }
                lbounds.Add(offset);
                // A stop without the color attribute, or with an unknown color name, is black; the
                // keyword that makes SplitLine return null adds a null entry.
                PdfColor stopColor = DetachQueue(stop, new XmlName(PaneToken.SplitClient(85578)), PdfRgbColor.Black);
                lColors.Add(stopColor);
            }

            // Padding before the first stop repeats its color, so the area before it is flat;
            // offsets 0.2 and 0.7 become 0, 0.2, 0.7 after this step and 0, 0.2, 0.7, 1 after the
            // next.
            if (lbounds[0] > 0.0)
            {
                    lbounds.Insert(0, 0.0);
                    lColors.Insert(0, lColors[0]);
            }

            // Padding after the last stop repeats the last color.
            if (lbounds[lbounds.Count - 1] < 1.0)
            {
                lbounds.Add(1.0);
                lColors.Add(lColors[lColors.Count - 1]);
            }

            // Exactly two entries, such as stops at 0 and 1 or a single stop at 0, need no
            // stitching: one function with exponent 1 interpolates linearly from C0 to C1. A
            // single stop at 0.5 gives three entries of the same color instead.
            if (lbounds.Count == 2)
            {
                PdfExponentialFunction lfunction = new PdfExponentialFunction();
                lfunction.Exponent = 1;
                lfunction.Domain = new double[] { 0, 1 };
                lfunction.C0 = lColors[0].ShowBitmap;
                lfunction.C1 = lColors[1].ShowBitmap;
                referenceFunction = lfunction;
            }
            else
            {
                // stitching
                PdfStitchingFunction lstitching = new PdfStitchingFunction();
                // The stitching function covers the same domain, 0 to 1, as its parts.
                lstitching.Domain = new double[] { 0, 1 };
                List<double> lEncode = new List<double>();

                // One sub-function per adjacent pair of entries: for 0, 0.2, 0.7, 1 there are
                // three, running from the first color to itself, from the first to the second, and
                // from the second to itself.
                for (int i = 0; i < lColors.Count - 1; i++)
                {
                    PdfExponentialFunction lfunction = new PdfExponentialFunction();
                    lfunction.Exponent = 1;
                    lfunction.Domain = new double[] { 0, 1 };
                    lfunction.C0 = lColors[i].ShowBitmap;
                    lfunction.C1 = lColors[i + 1].ShowBitmap;

                    lstitching.Functions.Add(lfunction);

                    // encode pairs
                    lEncode.Add(0);
                    // Each sub-function maps its interval onto 0 to 1, so Encode holds two numbers
                    // per sub-function, six for the example above.
                    lEncode.Add(1);
                }

                lstitching.Encode = lEncode.ToArray();
                // Stitching bounds list only the interior break points, one fewer than the number
                // of sub-functions; the example keeps 0.2 and 0.7.
                lbounds.RemoveAt(lbounds.Count - 1);
                lbounds.RemoveAt(0);
                lstitching.Bounds = lbounds.ToArray();
                referenceFunction = lstitching;
            }

            return (referenceFunction);
        }


        /// <summary>
        /// Builds the pen and brush for a node from cascaded values read with EditVector, using
        /// strokeName and fillName for the paint and fixed tokens for width, cap, join, dash
        /// offset, dash array and fill opacity. Either output is null when nothing should be drawn:
        /// the brush when the fill resolves to no color or its opacity is 0, the pen when the
        /// stroke has no color or a width of 0.
        /// </summary>
        internal static void NavigateNode(XmlNode node, XmlName strokeName, XmlName fillName, PdfVisualRectangle bounds, out PdfPen pen, out PdfBrush brush)
        {
            PdfColor lstroke = null;
            string lfillStrokeString = EditVector(node, strokeName);
            // A stroke value starting with token 85599 is a gradient reference resolved against
            // bounds; otherwise it is parsed as a color with a null default, so an absent stroke
            // yields no pen.
            if (lfillStrokeString.StartsWith(PaneToken.SplitClient(85599)))
                lstroke = LoadDialog(node, strokeName, bounds, null);
            else
                lstroke = SplitLine(lfillStrokeString, null);


            // Width defaults to 1 when absent; a present value is converted with NavigateEditor,
            // so unit suffixes scale it and an unparsable value gives 0, which later suppresses
            // the pen.
            string lstrokeWidthString = EditVector(node, new XmlName(PaneToken.SplitClient(85606)));
            double lstrokeWidth = 1;
            if (lstrokeWidthString.Length > 0)
                lstrokeWidth = NavigateEditor(lstrokeWidthString, lstrokeWidth);

            string lstrokeLineCapString = EditVector(node, new XmlName(PaneToken.SplitClient(85631)));
            // Unrecognised cap and join keywords keep these defaults.
            PdfLineCap lstrokeLineCap = PdfLineCap.Flat;
            if (lstrokeLineCapString.Length > 0)
                lstrokeLineCap = CheckActivator(lstrokeLineCapString, lstrokeLineCap);

            string lstrokeLineJoinString = EditVector(node, new XmlName(PaneToken.SplitClient(85660)));
            PdfLineJoin lstrokeLineJoin = PdfLineJoin.Miter;
            if (lstrokeLineJoinString.Length > 0)
                lstrokeLineJoin = ReduceMenu(lstrokeLineJoinString, lstrokeLineJoin);

            string ldashOffsetString = EditVector(node, new XmlName(PaneToken.SplitClient(85691)));
            double ldashOffset = 0;
            if (ldashOffsetString.Length > 0)
                double.TryParse(ldashOffsetString, NumberStyles.Float, CultureInfo.InvariantCulture, out ldashOffset);

            string ldashArrayString = EditVector(node, new XmlName(PaneToken.SplitClient(85726)));
            double[] ldashArray = null;
            if (ldashArrayString.Length > 0)
            {
                List<double> lvalues = new List<double>(8);
                // Commas and spaces both separate dash lengths; empty pieces from a comma followed
                // by a space fail to parse and are skipped, so a value of 5, 3 gives the array 5,
                // 3. A value with no parsable numbers gives an empty array rather than null.
                string[] lchunks = ldashArrayString.Split(new char[] { ',', ' ' });
                double lvalue = 0;
                for (int i = 0; i < lchunks.Length; i++)
                {
                    if (double.TryParse(lchunks[i], NumberStyles.Float, CultureInfo.InvariantCulture, out lvalue))
                        lvalues.Add(lvalue);
                }
                ldashArray = lvalues.ToArray();
            }

            // fill
            PdfColor lfill = PdfRgbColor.Black;
            // Unlike the stroke, the fill falls back to black when the value is absent or empty.
            string lfillString = EditVector(node, fillName);
            // A gradient fill that cannot be resolved returns the null default, so the shape gets
            // no brush.
            if (lfillString.StartsWith(PaneToken.SplitClient(85599)))
                lfill = LoadDialog(node, fillName, bounds, null);
            else
                lfill = SplitLine(lfillString, PdfRgbColor.Black);

            string lfillOpacityString = EditVector(node, new XmlName(PaneToken.SplitClient(84846)));
            double lfillOpacity = 1;
            if (lfillOpacityString.Length > 0)
            {
                // Unparsable opacity counts as fully opaque.
                if(!double.TryParse(lfillOpacityString, NumberStyles.Float, CultureInfo.InvariantCulture, out lfillOpacity))
                    lfillOpacity = 1;
            }

            // Only an exact 0 changes the output here, by dropping the fill; other opacity values
            // do not reach the brush.
            if (lfillOpacity == 0)
                lfill = null;

            // Pattern colors, as made by LoadDialog, need the pattern brush type; every other
            // color space gets a plain brush.
            brush = lfill != null ? 
                (lfill.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(lfill) :
                new PdfPatternBrush(lfill as PdfPatternColor)) : null;

            // Same split for the pen, which also carries the width.
            pen = (lstroke != null && lstrokeWidth != 0) ? (lstroke.ColorSpace.Type != PdfColorSpaceType.Pattern ? 
                new PdfPen(lstroke, lstrokeWidth) : new PdfPatternPen(lstroke as PdfPatternColor, lstrokeWidth)) : null;
            // Cap, join and dash settings are applied only to a pen that exists; DashPattern stays
            // null when no dash array was given.
            if (pen != null)
            {
                pen.LineCap = lstrokeLineCap;
                pen.LineJoin = lstrokeLineJoin;
                pen.DashOffset = ldashOffset;
                pen.DashPattern = ldashArray;
            }
        }

        /// <summary>
        /// Maps a cap keyword to a PdfLineCap: token 85768 gives Round, token 85779 gives Square,
        /// anything else returns defaultValue unchanged. Comparison is exact and case-sensitive.
        /// </summary>
        internal static PdfLineCap CheckActivator(string value, PdfLineCap defaultValue)
        {
            if (value == PaneToken.SplitClient(85768))
                defaultValue = PdfLineCap.Round;
            else if (value == PaneToken.SplitClient(85779))
                defaultValue = PdfLineCap.Square;

            return defaultValue;
        }

        /// <summary>
        /// Same pattern for joins: token 85768, shared with the cap keyword, gives Round, token
        /// 85803 gives Bevel, and anything else returns defaultValue.
        /// </summary>
        internal static PdfLineJoin ReduceMenu(string value, PdfLineJoin defaultValue)
        {
            if (value == PaneToken.SplitClient(85768))
                defaultValue = PdfLineJoin.Round;
            else if (value == PaneToken.SplitClient(85803))
                defaultValue = PdfLineJoin.Bevel;

            return defaultValue;
        }

        /// <summary>
        /// Convenience overload that discards the percent flag; an unparsable string yields 0.
        /// </summary>
        internal static double NavigateEditor(string value, double defaultValue)
        {
            bool lIsPercent;
            return NavigateEditor(value, 0, out lIsPercent);
        }

        /// <summary>
        /// Converts a length string to points: the value is trimmed, one unit suffix is cut off and
        /// the number is multiplied by that unit's factor. Every unit suffix is assumed to be two
        /// characters long, since two are always cut. A percent suffix only sets isPercent and
        /// removes one character, leaving the number unscaled, so 50 with it returns 50. With the
        /// centimetre suffix 2.5 gives about 70.87. On a parse failure TryParse writes 0, so the
        /// result is 0.
        /// </summary>
        internal static double NavigateEditor(string value, double defaultValue, out bool isPercent)
        {
            isPercent = false;
            double referenceValue = defaultValue;
            double lunits = 1.0;
            value = value.Trim();
            // Percent
            if (value.EndsWith(PaneToken.SplitClient(85342)))
            {
                // Percent is checked first and outside the unit chain below, so the flag is set
                // and the last character removed before any unit test.
                lunits = 1.0;
                isPercent = true;
                value = value.Substring(0, value.Length - 1);
            }

            // Centimeter
            if (value.EndsWith(PaneToken.SplitClient(81769)))
            {
                // Points per centimetre, 72 divided by 2.54.
                lunits = 28.346456692913385826771653543307;
                value = value.Substring(0, value.Length - 2);
            }

            // Millimeter
            else if (value.EndsWith(PaneToken.SplitClient(85814)))
            {
                // Points per millimetre, a tenth of the centimetre factor.
                lunits = 2.8346456692913385826771653543307;
                value = value.Substring(0, value.Length - 2);
            }

            // Inch
            else if (value.EndsWith(PaneToken.SplitClient(85819)))
            {
                // 72 points per inch.
                lunits = 72;
                value = value.Substring(0, value.Length - 2);
            }

            // Pixel
            else if (value.EndsWith(PaneToken.SplitClient(85824)))
            {
                // Pixels are taken as one point each.
                lunits = 1;
                value = value.Substring(0, value.Length - 2);
            }

            // Point
            else if (value.EndsWith(PaneToken.SplitClient(85829)) ||
                value.EndsWith(PaneToken.SplitClient(85834)))
            {
                lunits = 1;
                value = value.Substring(0, value.Length - 2);
            }
            // Parsed with the invariant culture, so a comma decimal separator fails and gives 0,
            // while a leading sign and an exponent are accepted.
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out referenceValue);
            return referenceValue * lunits;
        }

        /// <summary>
        /// Overload for callers that do not need to know whether the value was a percentage.
        /// </summary>
        internal static double NavigateAction(XmlNode node, XmlName attributeName, double defaultValue)
        {
            bool isPercent = false;
            return NavigateAction(node, attributeName, defaultValue, out isPercent);
        }

        /// <summary>
        /// Reads the node's own attribute, without the cascade, and converts it with
        /// NavigateEditor; a missing attribute returns defaultValue with isPercent false, while a
        /// present but unparsable one returns 0.
        /// </summary>
        internal static double NavigateAction(XmlNode node, XmlName attributeName, double defaultValue, out bool isPercent)
        {
            isPercent = false;
            double referenceValue = defaultValue;
            string lvalue = null;
            if (node.Attributes.TryGetValue(attributeName, out lvalue))
                referenceValue = NavigateEditor(lvalue, defaultValue, out isPercent);

            return referenceValue;
        }

        /// <summary>
        /// Parses a list of lengths separated by spaces or semicolons into an array with one entry
        /// per piece, each converted by NavigateEditor. Empty pieces from repeated separators are
        /// kept and become 0, so 1, two spaces, then 2 gives 1, 0, 2. A missing attribute returns
        /// defaultValue itself, the same array instance.
        /// </summary>
        internal static double[] ResolveReference(XmlNode node, XmlName attributeName, double[] defaultValue)
        {
            double[] referenceObject = defaultValue;

            string lvalue = null;
            if (node.Attributes.TryGetValue(attributeName, out lvalue))
            {
                string[] tparts = lvalue.Split(new char[] { ' ', ';' });
                referenceObject = new double[tparts.Length];
                for (int i = 0; i < tparts.Length; i++)
                {
                    referenceObject[i] = NavigateEditor(tparts[i], double.NaN);
                }
            }

            return referenceObject;
        }

        /// <summary>
        /// Reads the node's own attribute, without the cascade, and parses it as a color; an absent
        /// attribute returns defaultColor, and a present value follows SplitLine's rules, including
        /// the keyword that yields null.
        /// </summary>
        internal static PdfColor DetachQueue(XmlNode node, XmlName attributeName, PdfColor defaultColor)
        {
            PdfColor referenceColor = defaultColor;
            string lvalue = null;
            if (node.Attributes.TryGetValue(attributeName, out lvalue))
                referenceColor = SplitLine(lvalue, referenceColor);

            return referenceColor;
        }

        /// <summary>
        /// Parses a color string after trimming: token 84567 yields null, an empty string yields
        /// defaultColor, a value starting with token 66248 is read as hexadecimal digits, a value
        /// starting with token 85839 as three comma-separated decimal components, and otherwise the
        /// value is compared exactly and case-sensitively against a list of named colors. A name
        /// not in the list returns defaultColor.
        /// </summary>
        internal static PdfColor SplitLine(string value, PdfColor defaultColor)
        {
            PdfColor referenceColor = defaultColor;
            value = value.Trim();
            if (value == PaneToken.SplitClient(84567))
                referenceColor = null;
            else if (value != "")
            {
                if (value.StartsWith(PaneToken.SplitClient(66248)))
                {
                    int lr = 0;
                    int lg = 0;
                    int lb = 0;

                    // Length 7 means two digits per channel after the one-character prefix; every
                    // other length reads one digit per channel. A value shorter than four
                    // characters makes Substring throw ArgumentOutOfRangeException, and extra
                    // characters on lengths 5, 6 or more than 7 are ignored.
                    int lhex = value.Length == 7 ? 2 : 1; // short or long hex form

                    // A digit group that fails to parse leaves its channel at 0. Example: the
                    // prefix followed by ff8000 gives 255, 128, 0.
                    bool successr = int.TryParse(value.Substring(1, lhex), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out lr);
                    bool successg = int.TryParse(value.Substring(1 + lhex, lhex), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out lg);
                    bool successb = int.TryParse(value.Substring(1 + 2 * lhex, lhex), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out lb);

                    // The short form repeats each digit: f becomes 15 * 16 + 15 = 255 and 8
                    // becomes 136, so the prefix followed by f80 gives 255, 136, 0.
                    if (lhex == 1)
                    {
                        lr = lr * 16 + lr;
                        lg = lg * 16 + lg;
                        lb = lb * 16 + lb;
                    }

                    referenceColor = new PdfRgbColor((byte)lr, (byte)lg, (byte)lb);
                }
                else if (value.StartsWith(PaneToken.SplitClient(85839))) // rgb
                {
                    // Drops the first three characters, then removes every occurrence of the two
                    // tokens below before splitting on commas.
                    value = value.Substring(3);
                    value = value.Replace(PaneToken.SplitClient(30663), "");
                    value = value.Replace(PaneToken.SplitClient(30666), "");

                    string[] lparts = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Exactly three non-empty parts are needed; any other count keeps
                    // defaultColor.
                    if (lparts.Length == 3)
                    {
                        int lr;
                        int lg;
                        int lb;
                        // Only integers are accepted, with surrounding spaces allowed by
                        // NumberStyles.Integer; a part that fails, such as one with a decimal
                        // point, becomes 0. The byte casts run unchecked by default, so 300 turns
                        // into 44 and -1 into 255.
                        bool successr = int.TryParse(lparts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out lr);
                        bool successg = int.TryParse(lparts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out lg);
                        bool successb = int.TryParse(lparts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out lb);
                        referenceColor = new PdfRgbColor((byte)lr, (byte)lg, (byte)lb);
                    }
                }
                else if (value == PaneToken.SplitClient(85846)) referenceColor = new PdfRgbColor(240, 248, 255);
                else if (value == PaneToken.SplitClient(85865)) referenceColor = new PdfRgbColor(250, 235, 215);
                else if (value == PaneToken.SplitClient(85890)) referenceColor = new PdfRgbColor(0, 255, 255);
                else if (value == PaneToken.SplitClient(85899)) referenceColor = new PdfRgbColor(127, 255, 212);
                else if (value == PaneToken.SplitClient(85920)) referenceColor = new PdfRgbColor(240, 255, 255);
                else if (value == PaneToken.SplitClient(85931)) referenceColor = new PdfRgbColor(245, 245, 220);
                else if (value == PaneToken.SplitClient(85942)) referenceColor = new PdfRgbColor(255, 228, 196);
                else if (value == PaneToken.SplitClient(85955)) referenceColor = new PdfRgbColor(0, 0, 0);
                else if (value == PaneToken.SplitClient(85966)) referenceColor = new PdfRgbColor(255, 235, 205);
                else if (value == PaneToken.SplitClient(85995)) referenceColor = new PdfRgbColor(0, 0, 255);
                else if (value == PaneToken.SplitClient(86004)) referenceColor = new PdfRgbColor(138, 43, 226);
                else if (value == PaneToken.SplitClient(86025)) referenceColor = new PdfRgbColor(165, 42, 42);
                else if (value == PaneToken.SplitClient(86036)) referenceColor = new PdfRgbColor(222, 184, 135);
                else if (value == PaneToken.SplitClient(86055)) referenceColor = new PdfRgbColor(95, 158, 160);
                else if (value == PaneToken.SplitClient(86074)) referenceColor = new PdfRgbColor(127, 255, 0);
                else if (value == PaneToken.SplitClient(86095)) referenceColor = new PdfRgbColor(210, 105, 30);
                else if (value == PaneToken.SplitClient(86114)) referenceColor = new PdfRgbColor(255, 127, 80);
                else if (value == PaneToken.SplitClient(86125)) referenceColor = new PdfRgbColor(100, 149, 237);
                else if (value == PaneToken.SplitClient(86154)) referenceColor = new PdfRgbColor(255, 248, 220);
                else if (value == PaneToken.SplitClient(86171)) referenceColor = new PdfRgbColor(220, 20, 60);
                else if (value == PaneToken.SplitClient(86186)) referenceColor = new PdfRgbColor(0, 255, 255);
                else if (value == PaneToken.SplitClient(86195)) referenceColor = new PdfRgbColor(0, 0, 139);
                else if (value == PaneToken.SplitClient(86212)) referenceColor = new PdfRgbColor(0, 139, 139);
                else if (value == PaneToken.SplitClient(86229)) referenceColor = new PdfRgbColor(184, 134, 11);
                else if (value == PaneToken.SplitClient(86256)) referenceColor = new PdfRgbColor(169, 169, 169);
                else if (value == PaneToken.SplitClient(86273)) referenceColor = new PdfRgbColor(0, 100, 0);
                else if (value == PaneToken.SplitClient(86292)) referenceColor = new PdfRgbColor(169, 169, 169);
                else if (value == PaneToken.SplitClient(86309)) referenceColor = new PdfRgbColor(189, 183, 107);
                else if (value == PaneToken.SplitClient(86328)) referenceColor = new PdfRgbColor(139, 0, 139);
                else if (value == PaneToken.SplitClient(86351)) referenceColor = new PdfRgbColor(85, 107, 47);
                else if (value == PaneToken.SplitClient(86380)) referenceColor = new PdfRgbColor(255, 140, 0);
                else if (value == PaneToken.SplitClient(86401)) referenceColor = new PdfRgbColor(153, 50, 204);
                else if (value == PaneToken.SplitClient(86422)) referenceColor = new PdfRgbColor(139, 0, 0);
                else if (value == PaneToken.SplitClient(86437)) referenceColor = new PdfRgbColor(233, 150, 122);
                else if (value == PaneToken.SplitClient(86458)) referenceColor = new PdfRgbColor(143, 188, 143);
                else if (value == PaneToken.SplitClient(86483)) referenceColor = new PdfRgbColor(72, 61, 139);
                else if (value == PaneToken.SplitClient(86510)) referenceColor = new PdfRgbColor(47, 79, 79);
                else if (value == PaneToken.SplitClient(86537)) referenceColor = new PdfRgbColor(47, 79, 79);
                else if (value == PaneToken.SplitClient(86564)) referenceColor = new PdfRgbColor(0, 206, 209);
                else if (value == PaneToken.SplitClient(86591)) referenceColor = new PdfRgbColor(148, 0, 211);
                else if (value == PaneToken.SplitClient(86612)) referenceColor = new PdfRgbColor(255, 20, 147);
                else if (value == PaneToken.SplitClient(86629)) referenceColor = new PdfRgbColor(0, 191, 255);
                else if (value == PaneToken.SplitClient(86652)) referenceColor = new PdfRgbColor(105, 105, 105);
                else if (value == PaneToken.SplitClient(86667)) referenceColor = new PdfRgbColor(105, 105, 105);
                else if (value == PaneToken.SplitClient(86682)) referenceColor = new PdfRgbColor(30, 144, 255);
                else if (value == PaneToken.SplitClient(86703)) referenceColor = new PdfRgbColor(178, 34, 34);
                else if (value == PaneToken.SplitClient(86722)) referenceColor = new PdfRgbColor(255, 250, 240);
                else if (value == PaneToken.SplitClient(86745)) referenceColor = new PdfRgbColor(34, 139, 34);
                else if (value == PaneToken.SplitClient(86768)) referenceColor = new PdfRgbColor(255, 0, 255);
                else if (value == PaneToken.SplitClient(86783)) referenceColor = new PdfRgbColor(220, 220, 220);
                else if (value == PaneToken.SplitClient(86802)) referenceColor = new PdfRgbColor(248, 248, 255);
                else if (value == PaneToken.SplitClient(86823)) referenceColor = new PdfRgbColor(255, 215, 0);
                else if (value == PaneToken.SplitClient(86832)) referenceColor = new PdfRgbColor(218, 165, 32);
                else if (value == PaneToken.SplitClient(86851)) referenceColor = new PdfRgbColor(128, 128, 128);
                else if (value == PaneToken.SplitClient(86860)) referenceColor = new PdfRgbColor(0, 128, 0);
                else if (value == PaneToken.SplitClient(86871)) referenceColor = new PdfRgbColor(173, 255, 47);
                else if (value == PaneToken.SplitClient(86894)) referenceColor = new PdfRgbColor(128, 128, 128);
                else if (value == PaneToken.SplitClient(86903)) referenceColor = new PdfRgbColor(240, 255, 240);
                else if (value == PaneToken.SplitClient(86920)) referenceColor = new PdfRgbColor(255, 105, 180);
                else if (value == PaneToken.SplitClient(86935)) referenceColor = new PdfRgbColor(205, 92, 92);
                else if (value == PaneToken.SplitClient(86954)) referenceColor = new PdfRgbColor(75, 0, 130);
                else if (value == PaneToken.SplitClient(86967)) referenceColor = new PdfRgbColor(255, 255, 240);
                else if (value == PaneToken.SplitClient(86978)) referenceColor = new PdfRgbColor(240, 230, 140);
                else if (value == PaneToken.SplitClient(86989)) referenceColor = new PdfRgbColor(230, 230, 250);
                else if (value == PaneToken.SplitClient(87006)) referenceColor = new PdfRgbColor(255, 240, 245);
                else if (value == PaneToken.SplitClient(87033)) referenceColor = new PdfRgbColor(124, 252, 0);
                else if (value == PaneToken.SplitClient(87052)) referenceColor = new PdfRgbColor(255, 250, 205);
                else if (value == PaneToken.SplitClient(87077)) referenceColor = new PdfRgbColor(173, 216, 230);
                else if (value == PaneToken.SplitClient(87096)) referenceColor = new PdfRgbColor(240, 128, 128);
                else if (value == PaneToken.SplitClient(87117)) referenceColor = new PdfRgbColor(224, 255, 255);
                else if (value == PaneToken.SplitClient(87136)) referenceColor = new PdfRgbColor(250, 250, 210);
                else if (value == PaneToken.SplitClient(87177)) referenceColor = new PdfRgbColor(211, 211, 211);
                else if (value == PaneToken.SplitClient(87196)) referenceColor = new PdfRgbColor(144, 238, 144);
                else if (value == PaneToken.SplitClient(87217)) referenceColor = new PdfRgbColor(211, 211, 211);
                else if (value == PaneToken.SplitClient(87236)) referenceColor = new PdfRgbColor(255, 182, 193);
                else if (value == PaneToken.SplitClient(87255)) referenceColor = new PdfRgbColor(255, 160, 122);
                else if (value == PaneToken.SplitClient(87278)) referenceColor = new PdfRgbColor(32, 178, 170);
                else if (value == PaneToken.SplitClient(87305)) referenceColor = new PdfRgbColor(135, 206, 250);
                else if (value == PaneToken.SplitClient(87330)) referenceColor = new PdfRgbColor(119, 136, 153);
                else if (value == PaneToken.SplitClient(87359)) referenceColor = new PdfRgbColor(119, 136, 153);
                else if (value == PaneToken.SplitClient(87388)) referenceColor = new PdfRgbColor(176, 196, 222);
                else if (value == PaneToken.SplitClient(87417)) referenceColor = new PdfRgbColor(255, 255, 224);
                else if (value == PaneToken.SplitClient(87440)) referenceColor = new PdfRgbColor(0, 255, 0);
                else if (value == PaneToken.SplitClient(87449)) referenceColor = new PdfRgbColor(50, 205, 50);
                else if (value == PaneToken.SplitClient(87468)) referenceColor = new PdfRgbColor(250, 240, 230);
                else if (value == PaneToken.SplitClient(87479)) referenceColor = new PdfRgbColor(255, 0, 255);
                else if (value == PaneToken.SplitClient(87494)) referenceColor = new PdfRgbColor(128, 0, 0);
                else if (value == PaneToken.SplitClient(87507)) referenceColor = new PdfRgbColor(102, 205, 170);
                else if (value == PaneToken.SplitClient(87540)) referenceColor = new PdfRgbColor(0, 0, 205);
                else if (value == PaneToken.SplitClient(87561)) referenceColor = new PdfRgbColor(186, 85, 211);
                else if (value == PaneToken.SplitClient(87586)) referenceColor = new PdfRgbColor(147, 112, 219);
                else if (value == PaneToken.SplitClient(87611)) referenceColor = new PdfRgbColor(60, 179, 113);
                else if (value == PaneToken.SplitClient(87640)) referenceColor = new PdfRgbColor(123, 104, 238);
                else if (value == PaneToken.SplitClient(87671)) referenceColor = new PdfRgbColor(0, 250, 154);
                else if (value == PaneToken.SplitClient(87706)) referenceColor = new PdfRgbColor(72, 209, 204);
                else if (value == PaneToken.SplitClient(87737)) referenceColor = new PdfRgbColor(199, 21, 133);
                else if (value == PaneToken.SplitClient(87768)) referenceColor = new PdfRgbColor(25, 25, 112);
                else if (value == PaneToken.SplitClient(87793)) referenceColor = new PdfRgbColor(245, 255, 250);
                else if (value == PaneToken.SplitClient(87812)) referenceColor = new PdfRgbColor(255, 228, 225);
                else if (value == PaneToken.SplitClient(87831)) referenceColor = new PdfRgbColor(255, 228, 181);
                else if (value == PaneToken.SplitClient(87848)) referenceColor = new PdfRgbColor(255, 222, 173);
                else if (value == PaneToken.SplitClient(87871)) referenceColor = new PdfRgbColor(0, 0, 128);
                else if (value == PaneToken.SplitClient(87880)) referenceColor = new PdfRgbColor(253, 245, 230);
                else if (value == PaneToken.SplitClient(87895)) referenceColor = new PdfRgbColor(128, 128, 0);
                else if (value == PaneToken.SplitClient(87906)) referenceColor = new PdfRgbColor(107, 142, 35);
                else if (value == PaneToken.SplitClient(87925)) referenceColor = new PdfRgbColor(255, 165, 0);
                else if (value == PaneToken.SplitClient(87938)) referenceColor = new PdfRgbColor(255, 69, 0);
                else if (value == PaneToken.SplitClient(87957)) referenceColor = new PdfRgbColor(218, 112, 214);
                else if (value == PaneToken.SplitClient(87970)) referenceColor = new PdfRgbColor(238, 232, 170);
                else if (value == PaneToken.SplitClient(87997)) referenceColor = new PdfRgbColor(152, 251, 152);
                else if (value == PaneToken.SplitClient(88016)) referenceColor = new PdfRgbColor(175, 238, 238);
                else if (value == PaneToken.SplitClient(88043)) referenceColor = new PdfRgbColor(219, 112, 147);
                else if (value == PaneToken.SplitClient(88070)) referenceColor = new PdfRgbColor(255, 239, 213);
                else if (value == PaneToken.SplitClient(88091)) referenceColor = new PdfRgbColor(255, 218, 185);
                else if (value == PaneToken.SplitClient(88110)) referenceColor = new PdfRgbColor(205, 133, 63);
                else if (value == PaneToken.SplitClient(88119)) referenceColor = new PdfRgbColor(255, 192, 203);
                else if (value == PaneToken.SplitClient(88128)) referenceColor = new PdfRgbColor(221, 160, 221);
                else if (value == PaneToken.SplitClient(88137)) referenceColor = new PdfRgbColor(176, 224, 230);
                else if (value == PaneToken.SplitClient(88158)) referenceColor = new PdfRgbColor(128, 0, 128);
                else if (value == PaneToken.SplitClient(88171)) referenceColor = new PdfRgbColor(255, 0, 0);
                else if (value == PaneToken.SplitClient(88178)) referenceColor = new PdfRgbColor(188, 143, 143);
                else if (value == PaneToken.SplitClient(88197)) referenceColor = new PdfRgbColor(65, 105, 225);
                else if (value == PaneToken.SplitClient(88216)) referenceColor = new PdfRgbColor(139, 69, 19);
                else if (value == PaneToken.SplitClient(88239)) referenceColor = new PdfRgbColor(250, 128, 114);
                else if (value == PaneToken.SplitClient(88252)) referenceColor = new PdfRgbColor(244, 164, 96);
                else if (value == PaneToken.SplitClient(88273)) referenceColor = new PdfRgbColor(46, 139, 87);
                else if (value == PaneToken.SplitClient(88290)) referenceColor = new PdfRgbColor(255, 245, 238);
                else if (value == PaneToken.SplitClient(88307)) referenceColor = new PdfRgbColor(160, 82, 45);
                else if (value == PaneToken.SplitClient(88320)) referenceColor = new PdfRgbColor(192, 192, 192);
                else if (value == PaneToken.SplitClient(88333)) referenceColor = new PdfRgbColor(135, 206, 235);
                else if (value == PaneToken.SplitClient(88348)) referenceColor = new PdfRgbColor(106, 90, 205);
                else if (value == PaneToken.SplitClient(88367)) referenceColor = new PdfRgbColor(112, 128, 144);
                else if (value == PaneToken.SplitClient(88386)) referenceColor = new PdfRgbColor(112, 128, 144);
                else if (value == PaneToken.SplitClient(88405)) referenceColor = new PdfRgbColor(255, 250, 250);
                else if (value == PaneToken.SplitClient(88414)) referenceColor = new PdfRgbColor(0, 255, 127);
                else if (value == PaneToken.SplitClient(88437)) referenceColor = new PdfRgbColor(70, 130, 180);
                else if (value == PaneToken.SplitClient(88456)) referenceColor = new PdfRgbColor(210, 180, 140);
                else if (value == PaneToken.SplitClient(88463)) referenceColor = new PdfRgbColor(0, 128, 128);
                else if (value == PaneToken.SplitClient(88472)) referenceColor = new PdfRgbColor(216, 191, 216);
                else if (value == PaneToken.SplitClient(88487)) referenceColor = new PdfRgbColor(255, 99, 71);
                else if (value == PaneToken.SplitClient(88500)) referenceColor = new PdfRgbColor(64, 224, 208);
                else if (value == PaneToken.SplitClient(88519)) referenceColor = new PdfRgbColor(238, 130, 238);
                else if (value == PaneToken.SplitClient(88532)) referenceColor = new PdfRgbColor(245, 222, 179);
                else if (value == PaneToken.SplitClient(88543)) referenceColor = new PdfRgbColor(255, 255, 255);
                else if (value == PaneToken.SplitClient(88554)) referenceColor = new PdfRgbColor(245, 245, 245);
                else if (value == PaneToken.SplitClient(88575)) referenceColor = new PdfRgbColor(255, 255, 0);
                else if (value == PaneToken.SplitClient(88588)) referenceColor = new PdfRgbColor(154, 205, 50);
            }

            // A value matching none of the branches, or an rgb form with the wrong part count,
            // falls through with defaultColor.
            return referenceColor;
        }


        /// <summary>
        /// Splits an inline style string into name/value pairs: entries are separated by
        /// semicolons, name and value by a colon, and both are trimmed. Entries with an empty name,
        /// such as the one after a trailing semicolon, are skipped, and a repeated name keeps its
        /// last value. A value containing a further colon keeps only the text before it, and a
        /// non-empty entry without any colon makes lparts[1] throw IndexOutOfRangeException.
        /// </summary>
        internal static Dictionary<string, string> BatchBuildReference(string style)
        {
            Dictionary<string, string> referenceSplitOptions = new Dictionary<string, string>();
            string[] ltokens = style.Split(new char[] { ';' });
            string lrule = "";
            for (int i = 0; i < ltokens.Length; i++)
            {
                string[] lparts = ltokens[i].Split(new char[] { ':' });
                lrule = lparts[0].Trim();
                if (lrule != "")
                    referenceSplitOptions[lrule] = lparts[1].Trim();
            }

            return referenceSplitOptions;
        }

        /// <summary>
        /// Parses a transform list from the node's own attribute into a PdfMatrix, applying each
        /// recognised operation to the same matrix in the order written. Returns null when the
        /// attribute is missing, and a fresh PdfMatrix when it is present but holds nothing
        /// recognised.
        /// </summary>
        internal static PdfMatrix EnableAction(XmlNode node, XmlName attributeName)
        {
            PdfMatrix referenceTransform = null;
            string ltransformString = null;
            if (node.Attributes.TryGetValue(attributeName, out ltransformString))
            {
                referenceTransform = new PdfMatrix();
                // Splitting on both parentheses and dropping empty pieces makes names and argument
                // lists alternate: two operations give four pieces, name, arguments, name,
                // arguments. Empty parentheses vanish from the result and shift this pairing.
                string[] ltransforms = ltransformString.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                // Stepping by two and stopping before the last piece means a trailing name without
                // arguments is ignored.
                for (int i = 0; i < ltransforms.Length - 1; i += 2)
                {
                    // Trim removes the spaces between one closing parenthesis and the next name;
                    // names are then compared exactly.
                    string ltransform = ltransforms[i].Trim();
                    if (ltransform == PaneToken.SplitClient(88611))
                    {
                        string[] lvalues = ltransforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // Translation offsets go through NavigateEditor, so unit suffixes are
                        // honoured, and a missing second value leaves ty at 0. An argument list of
                        // only separators leaves lvalues empty, and lvalues[0] then throws.
                        double ltx = NavigateEditor(lvalues[0], 0);
                        double lty = 0;
                        if (lvalues.Length > 1)
                            lty = NavigateEditor(lvalues[1], 0);

                        // Applied to the running matrix, so each operation is combined with those
                        // before it.
                        referenceTransform.Translate(ltx, lty);
                    }
                    else if (ltransform == PaneToken.SplitClient(88630))
                    {
                        string[] lvalues = ltransforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double langle = 0;
                        // Only the first number is used and any further values are ignored; an
                        // unparsable angle counts as 0.
                        double.TryParse(lvalues[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out langle);
                        referenceTransform.Rotate(langle);
                    }
                    else if (ltransform == PaneToken.SplitClient(88643))
                    {
                        string[] lvalues = ltransforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // TryParse writes 0 on failure; with one value, sy copies sx so the
                        // scaling is uniform.
                        double lsx = 1;
                        double.TryParse(lvalues[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lsx);
                        double lsy = lsx;
                        if (lvalues.Length > 1)
                        {
                            lsy = 1;
                            double.TryParse(lvalues[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lsy);
                        }
                        referenceTransform.Scale(lsx, lsy);
                    }
                    else if (ltransform == PaneToken.SplitClient(88654))
                    {
                        // The matrix form needs six values, read in order a, b, c, d, tx, ty;
                        // fewer make lvalues throw IndexOutOfRangeException. a and d are parsed as
                        // plain numbers, while b, c, tx and ty go through NavigateEditor.
                        string[] lvalues = ltransforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double la = 1;
                        double.TryParse(lvalues[0], NumberStyles.Float, CultureInfo.InvariantCulture, out la);
                        double lb = NavigateEditor(lvalues[1], 0);
                        double lc = NavigateEditor(lvalues[2], 0);
                        double ld = 1;
                        double.TryParse(lvalues[3], NumberStyles.Float, CultureInfo.InvariantCulture, out ld);
                        double ltx = NavigateEditor(lvalues[4], 0);
                        double lty = NavigateEditor(lvalues[5], 0);
                        // Multiply combines the explicit matrix with the running one, like the
                        // other operations.
                        referenceTransform.Multiply(new PdfMatrix(la, lb, lc, ld, ltx, lty));
                    }
                }
            }

            return referenceTransform;
        }

        /// <summary>
        /// Resolves a property for node the way inherited styling does and returns it as a string,
        /// never null. Starting at node and moving through each ancestor, it merges into one
        /// dictionary the XML attribute, then inline style entries, then the CSS rule for the
        /// node's class, then the CSS rule for its element name, each later source adding only keys
        /// not yet present. The walk stops at the first level where the requested key is known, so
        /// a nearer node beats an ancestor, and within one node the attribute beats style, which
        /// beats class rules, which beat element rules.
        /// </summary>
        internal static string EditVector(XmlNode node, XmlName attributeName)
        {
            string referenceString = "";

            // Shared across levels, so keys gathered from a lower node are never replaced by an
            // ancestor's; only the requested key is ever read back.
            Dictionary<string, string> lattributes = new Dictionary<string, string>();

            // Name of the attribute whose value selects a class rule in the document's CSS table.
            XmlName lclassRuleName = new XmlName(PaneToken.SplitClient(88667));
            // Starts at node itself, unlike the reference lookups, which start at the parent.
            for (XmlNode n = node; n != null; n = n.ParentNode)
            {
                // XML attribute
                if (n.Attributes.TryGetValue(attributeName, out referenceString))
                    lattributes[attributeName.Value] = referenceString;

                // style
                Dictionary<string, string> lstyle = n.Style;
                // Style may be null for a node without inline style, which simply skips this
                // source.
                if (lstyle != null)
                {
                    foreach (KeyValuePair<string, string> item in lstyle)
                    {
                        if (!lattributes.ContainsKey(item.Key))
                            lattributes[item.Key] = item.Value;
                    }
                }

                // CSS is consulted at each level through the node's document; without a CSS table
                // only attributes and inline style count.
                if (n.Document.Css != null)
                {
                    // class attribute
                    string lclassAttribute = null;
                    if (n.Attributes.TryGetValue(lclassRuleName, out lclassAttribute))
                    {
                        // Class rules are keyed by token 24617 followed by the class attribute's
                        // whole value, so a value naming several classes is looked up as a single
                        // key.
                        if (n.Document.Css.ContainsKey(PaneToken.SplitClient(24617) + lclassAttribute))
                        {
                            foreach (KeyValuePair<string, string> item in n.Document.Css[PaneToken.SplitClient(24617) + lclassAttribute])
                            {
                                if (!lattributes.ContainsKey(item.Key))
                                    lattributes[item.Key] = item.Value;
                            }
                        }
                    }

                    // css
                    if (n.Document.Css.ContainsKey(n.Name.Value))
                    {
                        // Element rules are keyed by the bare element name.
                        foreach (KeyValuePair<string, string> item in n.Document.Css[n.Name.Value])
                        {
                            if (!lattributes.ContainsKey(item.Key))
                                lattributes[item.Key] = item.Value;
                        }
                    }
                }

                // On a miss this lookup also sets referenceString to null, which is why the null
                // check after the loop is needed.
                if (lattributes.TryGetValue(attributeName.Value, out referenceString))
                    break;
            }

            // Callers need a non-null result; NavigateNode, for example, calls StartsWith and
            // Length on it directly.
            if (referenceString == null)
                referenceString = "";

            return referenceString;
        }

        /// <summary>
        /// Converts an elliptical arc given by its end points, radii, x-axis rotation in degrees
        /// and the large-arc and sweep flags into centre form. The result holds, in order, the
        /// possibly enlarged radii, the centre x and y, the start angle and the sweep angle, both
        /// in degrees. Example: from (0, 0) to (2, 0) with radii 1, no rotation, large-arc false
        /// and sweep true gives radii 1 and 1, centre (1, 0), start 180 and sweep 180. Coincident
        /// end points or a zero radius cause division by zero and NaN in the result.
        /// </summary>
        internal static double[] ShowBitmap(PdfPoint startPoint, PdfPoint endPoint, double radiusX, double radiusY, double rotation, bool largeArcFlag, bool sweepFlag)
        {
            double[] result = new double[6];

            double x1 = startPoint.X;
            double y1 = startPoint.Y;
            double x2 = endPoint.X;
            double y2 = endPoint.Y;

            // Half the chord, from end to start; it is rotated into the ellipse's own axes next,
            // so the later formulas can treat the ellipse as unrotated.
            double dx = (x1 - x2) / 2;
            double dy = (y1 - y2) / 2;

            // Rotation arrives in degrees and is converted to radians for Math.Cos and Math.Sin.
            double phi = rotation * Math.PI / 180.0;
            double cos = Math.Cos(phi);
            double sin = Math.Sin(phi);

            // Rotation by minus phi; in the example dx is -1 and dy 0, so x1p1 is -1 and y1p1 is
            // 0.
            double x1p1 = cos * dx + sin * dy;
            double y1p1 = -sin * dx + cos * dy;

            // scale Parameters

            radiusX = Math.Abs(radiusX);
            radiusY = Math.Abs(radiusY);

            double aSquared = radiusX * radiusX;
            double bSquared = radiusY * radiusY;

            double x1p1Squared = x1p1 * x1p1;
            double y1p1Squared = y1p1 * y1p1;

            // tempX above 1 means the radii are too small to reach both points; scaling both by
            // its square root puts the points exactly on the enlarged ellipse. Radii 1 for points
            // 4 apart on the x axis give tempX 4 and radii 2.
            double tempX = x1p1Squared / aSquared + y1p1Squared / bSquared;

            if (tempX > 1)
            {
                radiusX = Math.Sqrt(tempX) * radiusX;
                radiusY = Math.Sqrt(tempX) * radiusY;

                aSquared = radiusX * radiusX;
                bSquared = radiusY * radiusY;
            }


            // center Parameters

            double signal = largeArcFlag == sweepFlag ? -1.0 : 1.0;
            // Radicand of the centre offset, with signal choosing the root so that equal flags
            // take the negative one. In the example the numerator is 1 - 0 - 1 = 0, so the centre
            // is the chord midpoint.
            double temp = (aSquared * bSquared - aSquared * y1p1Squared - bSquared * x1p1Squared) /
            (aSquared * y1p1Squared + bSquared * x1p1Squared);
            // Rounding can push the numerator slightly below 0 when the radii were just enlarged;
            // clamping keeps Math.Sqrt from returning NaN.
            temp = temp < 0 ? 0 : temp;

            double amplitude = signal * Math.Sqrt(temp);
            // Centre in the rotated frame; it is rotated back by phi and moved to the chord
            // midpoint below.
            double xcp1 = amplitude * (radiusX * y1p1 / radiusY);
            double ycp1 = amplitude * -(radiusY * x1p1 / radiusX);

            // Chord midpoint in user space, (1, 0) in the example.
            double cpx = (x1 + x2) / 2;
            double cpy = (y1 + y2) / 2;

            double cx = cpx + (cos * xcp1 - sin * ycp1);
            double cy = cpy + (sin * xcp1 + cos * ycp1);

            // angle Parameters

            double ux = x1p1 - xcp1;
            double uy = y1p1 - ycp1;
            // u points from the centre to the start and v from the centre to the end, both in the
            // rotated frame.
            double vx = -x1p1 - xcp1;
            double vy = -y1p1 - ycp1;

            double p, n;
            n = Math.Sqrt(ux * ux + uy * uy);
            p = ux;
            // Angle of u against the x axis: Math.Acos gives 0 to 180 and the sign of uy chooses
            // the half, so the range is -180 to 180; in the example u is (-1, 0), giving 180.
            double startAngle = ((uy < 0) ? -1.0 : 1.0) * Math.Acos(p / n);
            startAngle *= 180.0 / Math.PI;

            n = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
            p = ux * vx + uy * vy;
            // Angle from u to v, signed by their cross product; in the example the cross product
            // is 0, so the sign is positive and the angle is 180.
            double sweepAngle = (ux * vy - uy * vx < 0 ? -1.0 : 1.0) * Math.Acos(p / n);
            sweepAngle *= 180.0 / Math.PI;

            // Makes the sweep direction agree with the flag: with the sweep flag false a positive
            // 90 becomes -270, with it true a negative 90 becomes 270.
            if (!sweepFlag && sweepAngle > 0)
                sweepAngle -= 360.0;
            else if (sweepFlag && sweepAngle < 0)
                sweepAngle += 360.0;

            // The C# remainder keeps the sign, so these only fold values of 360 or more in
            // magnitude, turning a sweep of exactly 360 into 0.
            sweepAngle %= 360.0;
            startAngle %= 360.0;

            result[0] = radiusX;
            result[1] = radiusY;
            result[2] = cx;
            result[3] = cy;
            result[4] = startAngle;
            result[5] = sweepAngle;
            return result;
        }
    }
}
