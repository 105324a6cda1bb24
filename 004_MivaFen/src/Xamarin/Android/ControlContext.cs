/*
 * Resolves references between XML nodes and turns their attribute and style text into PDF drawing
 * objects: colours, gradient pattern colours, pens and brushes, inline images with soft masks,
 * transform matrices and elliptical-arc geometry. EditFunction is the cascading lookup behind
 * OpenNode, OrderMenuItem and AttachDatabase; it collects a value from a node, its ancestors and
 * the document's Css table. The reference lookups then search the ancestors of the referring node
 * for a child whose text-84689 attribute equals the reference. AttachDatabase sends plain colours
 * to SplitTeltanex and gradient references to RebuildToolbar, which resolves the gradient through
 * ExtractDisk and builds an axial or radial shading whose colour function SplitTextFile makes from
 * the node's children. The class holds no fields, but FreeDialog and ExtractDisk write copied
 * attributes onto the nodes they find, so a node's attributes can change from one call to the
 * next.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android {
    /// <summary>
    /// A numbered text in the comments below, such as text 84689, means the string
    /// FunctionResolver.OpenNode returns for that number. Apart from a constructor with an empty
    /// body, every member is a static helper, and none of them stores anything on the class.
    /// </summary>
    internal class ControlContext {
        public ControlContext() {
        }
        /// <summary>
        /// Finds the node that the rootContainer attribute of versionCache refers to. The reference
        /// is compared with the text-84689 attribute of each child of every text-83719 element
        /// among the children of versionCache's ancestors, nearest ancestor first. Returns null
        /// when the attribute is absent or nothing matches. A node that is found is also changed in
        /// place (see the copy step at the end).
        /// </summary>
        internal static Core.Xml.XmlNode FreeDialog(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer) {
            Core.Xml.XmlNode result = null;
            Core.Xml.XmlName idName = new Core.Xml.XmlName(FunctionResolver.OpenNode(84689));
            string reference = null;
            // The attribute is read from versionCache itself only. Unlike OpenNode, nothing is
            // inherited from ancestors or from style rules.
            if (versionCache.Attributes.TryGetValue(rootContainer, out reference)) {
                // When the reference begins with text 84694, Substring(4, Length - 5) drops the
                // first four characters and the last one. For a 10-character value, this keeps the
                // five characters at positions 4 to 8.
                if (reference.StartsWith(FunctionResolver.OpenNode(84694))) {
                    reference = reference.Substring(4, reference.Length - 5);
                }
                // This step runs after the unwrap step, so it also sees the unwrapped text. A
                // single leading character is dropped when the text starts with text 66248.
                if (reference.StartsWith(FunctionResolver.OpenNode(66248))) {
                    reference = reference.Substring(1);
                }
                // The search starts at the parent, not at versionCache, and each pass of the while
                // loop climbs one level.
                Core.Xml.XmlNode parent = versionCache.ParentNode;
                while (parent != null) {
                    for (int i = 0; i < parent.ChildNodes.Count; i++) {
                        // Every child of the current ancestor is scanned, but only children named
                        // text 83719 are searched. They are searched one level deep; their own
                        // grandchildren are not visited.
                        if (parent.ChildNodes[i].Name.Value == FunctionResolver.OpenNode(83719)) {
                            Core.Xml.XmlNode definitions = parent.ChildNodes[i];
                            for (int j = 0; j < definitions.ChildNodes.Count; j++) {
                                string nodeId = null;
                                definitions.ChildNodes[j].Attributes.TryGetValue(idName, out nodeId);
                                // reference is non-null here, because StartsWith has already been
                                // called on it. So a child without the text-84689 attribute, whose
                                // nodeId is left null, can never match.
                                if (nodeId == reference) {
                                    result = definitions.ChildNodes[j];
                                    // This break leaves only the inner loop, and the scan of the
                                    // ancestor's other children goes on. A later matching
                                    // text-83719 group under the same ancestor therefore replaces
                                    // result.
                                    break;
                                }
                            }
                        }
                    }
                    // Climbing stops once any group under this ancestor has matched. Otherwise the
                    // loop moves up until ParentNode is null.
                    if (result != null) {
                        break;
                    }
                    parent = parent.ParentNode;
                }
            }
            // When a node was found, the text-84703 and text-83854 attributes of versionCache are
            // written onto it, overwriting its own values. The found node is shared, so later
            // lookups that reach it see the copied values.
            Core.Xml.XmlName firstCopied = new Core.Xml.XmlName(FunctionResolver.OpenNode(84703));
            if (result != null && versionCache.Attributes.ContainsKey(firstCopied)) {
                result.Attributes[firstCopied] = versionCache.Attributes[firstCopied];
            }
            Core.Xml.XmlName secondCopied = new Core.Xml.XmlName(FunctionResolver.OpenNode(83854));
            if (result != null && versionCache.Attributes.ContainsKey(secondCopied)) {
                result.Attributes[secondCopied] = versionCache.Attributes[secondCopied];
            }

            return result;
        }
        /// <summary>
        /// Resolves a reference as FreeDialog does, with three differences. The reference comes
        /// from EditFunction, so it may be inherited from ancestors or from style rules. The target
        /// must be named containerCache. The target may sit directly under an ancestor as well as
        /// inside a text-83719 group. An empty reference gives null, and nothing is copied onto the
        /// result.
        /// </summary>
        internal static Core.Xml.XmlNode OpenNode(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer, string containerCache) {
            Core.Xml.XmlNode result = null;
            Core.Xml.XmlName idName = new Core.Xml.XmlName(FunctionResolver.OpenNode(84689));
            // EditFunction returns "" rather than null when no value is found, and IsNullOrEmpty
            // treats that as having no reference.
            string reference = EditFunction(versionCache, rootContainer);
            if (!String.IsNullOrEmpty(reference)) {
                // The unwrapping is the same as in FreeDialog. After a text-84694 prefix, four
                // leading characters and one trailing character are dropped; then one leading
                // character is dropped if it is text 66248.
                if (reference.StartsWith(FunctionResolver.OpenNode(84694))) {
                    reference = reference.Substring(4, reference.Length - 5);
                }
                if (reference.StartsWith(FunctionResolver.OpenNode(66248))) {
                    reference = reference.Substring(1);
                }
                // The search begins at the parent of versionCache and climbs toward the root.
                Core.Xml.XmlNode parent = versionCache.ParentNode;
                while (parent != null) {
                    for (int i = 0; i < parent.ChildNodes.Count; i++) {
                        // A direct child with the wanted name and a matching text-84689 value is
                        // taken at once. Its break exits the scan of this ancestor's children.
                        if (parent.ChildNodes[i].Name.Value == containerCache) {
                            string nodeId = null;
                            parent.ChildNodes[i].Attributes.TryGetValue(idName, out nodeId);
                            if (nodeId == reference) {
                                result = parent.ChildNodes[i];
                                break;
                            }
                        }
                        // Groups named text 83719 are searched one level deep, and inside them
                        // both the element name and the text-84689 value must match. This break
                        // leaves only the inner loop, so later children of the same ancestor are
                        // still scanned and a later match replaces result.
                        if (parent.ChildNodes[i].Name.Value == FunctionResolver.OpenNode(83719)) {
                            Core.Xml.XmlNode definitions = parent.ChildNodes[i];
                            for (int j = 0; j < definitions.ChildNodes.Count; j++) {
                                string childId = null;
                                definitions.ChildNodes[j].Attributes.TryGetValue(idName, out childId);
                                if (definitions.ChildNodes[j].Name.Value == containerCache && childId == reference) {
                                    result = definitions.ChildNodes[j];
                                    break;
                                }
                            }
                        }
                    }
                    // The first ancestor that yields any match ends the climb, so a nearer
                    // definition hides one further up.
                    if (result != null) {
                        break;
                    }
                    parent = parent.ParentNode;
                }
            }
            return result;
        }
        /// <summary>
        /// Runs the same search as OpenNode, but the reference is read directly from the
        /// rootContainer attribute of versionCache, with no inheritance. The target name is fixed
        /// to text 83728. Returns null when the attribute is absent or no element matches.
        /// </summary>
        internal static Core.Xml.XmlNode NavigateMenuItem(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer) {
            Core.Xml.XmlNode result = null;
            Core.Xml.XmlName idName = new Core.Xml.XmlName(FunctionResolver.OpenNode(84689));
            string reference = null;
            if (versionCache.Attributes.TryGetValue(rootContainer, out reference)) {
                // The unwrapping here is identical to FreeDialog: the text-84694 form loses four
                // leading characters and one trailing character, then a leading text-66248
                // character is removed.
                if (reference.StartsWith(FunctionResolver.OpenNode(84694))) {
                    reference = reference.Substring(4, reference.Length - 5);
                }
                if (reference.StartsWith(FunctionResolver.OpenNode(66248))) {
                    reference = reference.Substring(1);
                }
                Core.Xml.XmlNode parent = versionCache.ParentNode;
                while (parent != null) {
                    for (int i = 0; i < parent.ChildNodes.Count; i++) {
                        // A direct child named text 83728 with a matching text-84689 value ends
                        // the scan of this ancestor immediately.
                        if (parent.ChildNodes[i].Name.Value == FunctionResolver.OpenNode(83728)) {
                            string nodeId = null;
                            parent.ChildNodes[i].Attributes.TryGetValue(idName, out nodeId);
                            if (nodeId == reference) {
                                result = parent.ChildNodes[i];
                                break;
                            }
                        }
                        // Inside a text-83719 group, both the name and the text-84689 value must
                        // match. This break exits only the inner loop, so a later match under the
                        // same ancestor overwrites result.
                        if (parent.ChildNodes[i].Name.Value == FunctionResolver.OpenNode(83719)) {
                            Core.Xml.XmlNode definitions = parent.ChildNodes[i];
                            for (int j = 0; j < definitions.ChildNodes.Count; j++) {
                                string childId = null;
                                definitions.ChildNodes[j].Attributes.TryGetValue(idName, out childId);
                                if (definitions.ChildNodes[j].Name.Value == FunctionResolver.OpenNode(83728) && childId == reference) {
                                    result = definitions.ChildNodes[j];
                                    break;
                                }
                            }
                        }
                    }
                    if (result != null) {
                        break;
                    }
                    parent = parent.ParentNode;
                }
            }
            return result;
        }
        /// <summary>
        /// Reads a number through EditFunction and returns 1 when none is given or the text does
        /// not parse. A trailing text-84712 character makes the value a fraction of 100. For
        /// example, 50 with that suffix returns 0.5, and a bare 0.5 also returns 0.5.
        /// </summary>
        internal static double OrderMenuItem(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer) {
            double result = 1;
            string value = EditFunction(versionCache, rootContainer);
            // EditFunction returns "" rather than null, so an empty value just keeps the default
            // 1.
            if (value.Length > 0) {
                double divisor = 1;
                // The suffix is taken to be one character long, and Substring removes exactly that
                // one character before parsing.
                if (value.EndsWith(FunctionResolver.OpenNode(84712))) {
                    divisor = 100;
                    value = value.Substring(0, value.Length - 1);
                }
                // The invariant culture fixes '.' as the decimal mark whatever the device locale
                // is. A failed TryParse writes 0 into result, so 1 is set again explicitly.
                if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result)) {
                    result = 1;
                } else {
                    result /= divisor;
                }
            }
            return result;
        }
        /// <summary>
        /// Decodes an image embedded in the rootContainer attribute and attaches a soft mask when
        /// one can be resolved. The value must start with text 84715 and contain a comma. The part
        /// before the first comma is the header, and the rest is Base64 data. Returns null when any
        /// of these checks fails or when the header names no recognised image type.
        /// </summary>
        internal static Graphics.PdfImage QuoteSolution(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer, string containerCache) {
            Graphics.PdfImage image = null;
            string source = null;
            if (versionCache.Attributes.TryGetValue(rootContainer, out source)) {
                if (source.StartsWith(FunctionResolver.OpenNode(84715))) {
                    // IndexOf finds the first comma. A value without a comma is left undecoded,
                    // and the method returns null.
                    int commaIndex = source.IndexOf(',');
                    if (commaIndex != -1) {
                        string header = source.Substring(0, commaIndex);
                        string data = source.Substring(commaIndex + 1);
                        // The data is decoded only when the header contains text 84724. Otherwise
                        // image stays null.
                        if (header.IndexOf(FunctionResolver.OpenNode(84724)) != -1) {
                            // Convert.FromBase64String throws FormatException on malformed data.
                            // Nothing here catches it, so the exception reaches the caller.
                            byte[] bytes = Convert.FromBase64String(data);
                            System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes);
                            // If the header contains text 84737 and also text 84756 or 84775, the
                            // JPEG assignment runs second and wins.
                            if (header.IndexOf(FunctionResolver.OpenNode(84737)) != -1) {
                                image = new Graphics.PdfPngImage(stream);
                            }
                            if (header.IndexOf(FunctionResolver.OpenNode(84756)) != -1 || header.IndexOf(FunctionResolver.OpenNode(84775)) != -1) {
                                image = new Graphics.PdfJpegImage(stream);
                            }
                        }
                    }
                }
            }
            // A mask is looked for only once an image exists. OpenNode reads a text-84703
            // reference through EditFunction, so the reference can be inherited, and resolves it
            // to an element also named text 84703.
            if (image != null) {
                Core.Xml.XmlNode maskNode = OpenNode(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84703)), FunctionResolver.OpenNode(84703));
                if (maskNode != null) {
                    if (maskNode.ChildNodes.Count > 0) {
                        // Only the first child of the mask element is considered, and only if that
                        // child is named text 74136. It is decoded by this same method with the
                        // same attribute name, so a mask image may itself carry a mask.
                        if (maskNode.ChildNodes[0].Name.Value == FunctionResolver.OpenNode(74136)) {
                            Graphics.PdfImage maskImage = QuoteSolution(maskNode.ChildNodes[0], rootContainer, containerCache);
                            if (maskImage != null) {
                                // The mask image becomes a PdfSoftMask only when it has 8 bits per
                                // component and a single colour component. Any other mask image is
                                // dropped, and the main image is returned without a mask.
                                if (maskImage.BitsPerComponent == 8) {
                                    if (maskImage.ColorSpace.ColorComponentCount == 1) {
                                        image.Mask = new Graphics.PdfSoftMask(maskImage);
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
        /// Finds the node that the rootContainer attribute refers to, accepting targets named text
        /// 84805 or text 84834. The target may sit directly under an ancestor or inside a
        /// text-83719 group. If the node found carries a text-83752 attribute, that reference is
        /// followed recursively, and the node at the end of the chain is returned.
        /// </summary>
        internal static Core.Xml.XmlNode ExtractDisk(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer) {
            Core.Xml.XmlNode result = null;
            Core.Xml.XmlName idName = new Core.Xml.XmlName(FunctionResolver.OpenNode(84689));
            string reference = null;
            // The reference is read straight from versionCache, with no inheritance, and is
            // unwrapped as in FreeDialog.
            if (versionCache.Attributes.TryGetValue(rootContainer, out reference)) {
                if (reference.StartsWith(FunctionResolver.OpenNode(84694))) {
                    reference = reference.Substring(4, reference.Length - 5);
                }
                if (reference.StartsWith(FunctionResolver.OpenNode(66248))) {
                    reference = reference.Substring(1);
                }
                Core.Xml.XmlNode parent = versionCache.ParentNode;
                while (parent != null) {
                    for (int i = 0; i < parent.ChildNodes.Count; i++) {
                        // A direct child of either accepted name with a matching text-84689 value
                        // ends the scan of this ancestor.
                        if (parent.ChildNodes[i].Name.Value == FunctionResolver.OpenNode(84805) || parent.ChildNodes[i].Name.Value == FunctionResolver.OpenNode(84834)) {
                            string nodeId = null;
                            parent.ChildNodes[i].Attributes.TryGetValue(idName, out nodeId);
                            if (nodeId == reference) {
                                result = parent.ChildNodes[i];
                                break;
                            }
                        }
                        // Inside text-83719 groups the same two names are accepted. This break
                        // exits only the inner loop, so a later match under the same ancestor
                        // overwrites result.
                        if (parent.ChildNodes[i].Name.Value == FunctionResolver.OpenNode(83719)) {
                            Core.Xml.XmlNode definitions = parent.ChildNodes[i];
                            for (int j = 0; j < definitions.ChildNodes.Count; j++) {
                                string childId = null;
                                definitions.ChildNodes[j].Attributes.TryGetValue(idName, out childId);
                                if (definitions.ChildNodes[j].Name.Value == FunctionResolver.OpenNode(84805) || definitions.ChildNodes[j].Name.Value == FunctionResolver.OpenNode(84834)) {
                                    if (childId == reference) {
                                        result = definitions.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (result != null) {
                        break;
                    }
                    parent = parent.ParentNode;
                }
            }
            // Link following: ExtractDisk is called on the found node with the text-83752
            // attribute, and that call may follow further links. If the inner lookup fails, result
            // becomes null even though the first node was found.
            if (result != null) {
                Core.Xml.XmlName linkName = new Core.Xml.XmlName(FunctionResolver.OpenNode(83752));
                if (result.Attributes.ContainsKey(linkName)) {
                    Core.Xml.XmlNode linked = ExtractDisk(result, linkName);
                    if (linked != null) {
                        // Before the linked node is returned, EnableMenu copies onto it each of
                        // the ten listed attributes that the referring node has, overwriting the
                        // linked node's own values. The names are texts 84863, 84164 to 84179,
                        // 84151 to 84161, 84890 and 84895, the ones NavigateRegistry and
                        // RemoveStream read. For a chain A to B to C, B's values are copied onto C
                        // first and A's afterwards, so A's win.
                        EnableMenu(result, linked, new string[] { FunctionResolver.OpenNode(84863), FunctionResolver.OpenNode(84164), FunctionResolver.OpenNode(84169), FunctionResolver.OpenNode(84174), FunctionResolver.OpenNode(84179), FunctionResolver.OpenNode(84151), FunctionResolver.OpenNode(84156), FunctionResolver.OpenNode(84161), FunctionResolver.OpenNode(84890), FunctionResolver.OpenNode(84895) });
                    }
                    result = linked;
                }
            }
            return result;
        }
        /// <summary>
        /// Copies each named attribute from versionCache onto rootContainer when versionCache has
        /// it. Names missing on the source leave the target's value untouched.
        /// </summary>
        private static void EnableMenu(Core.Xml.XmlNode versionCache, Core.Xml.XmlNode rootContainer, string[] containerCache) {
            for (int i = 0; i < containerCache.Length; i++) {
                Core.Xml.XmlName name = new Core.Xml.XmlName(containerCache[i]);
                if (versionCache.Attributes.ContainsKey(name)) {
                    rootContainer.Attributes[name] = versionCache.Attributes[name];
                }
            }
        }
        /// <summary>
        /// Turns a reference held in attribute rootContainer into a gradient pattern colour for the
        /// area containerCache. cancelEnabled is returned unchanged when the reference does not
        /// resolve.
        /// </summary>
        internal static Graphics.PdfColor RebuildToolbar(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer, Graphics.PdfVisualRectangle containerCache, Graphics.PdfColor cancelEnabled) {
            Graphics.PdfColor color = cancelEnabled;
            Core.Xml.XmlNode gradient = ExtractDisk(versionCache, rootContainer);
            if (gradient != null) {
                // ExtractDisk, including its recursive link step, only returns nodes named text
                // 84805 or text 84834, or null. So these two tests cover every node it can give.
                if (gradient.Name.Value == FunctionResolver.OpenNode(84805)) {
                    color = NavigateRegistry(gradient, containerCache);
                }
                if (gradient.Name.Value == FunctionResolver.OpenNode(84834)) {
                    color = RemoveStream(gradient, containerCache);
                }
            }
            return color;
        }
        /// <summary>
        /// Builds an axial shading. The end points default to 0,0 and 1,0. In bounding-box units
        /// they are scaled into the rectangle; for example, a rectangle at left 10 with width 100
        /// turns x2 = 1 into 110. Extending at both ends paints the end colours beyond the axis.
        /// </summary>
        private static Graphics.PdfColor NavigateRegistry(Core.Xml.XmlNode versionCache, Graphics.PdfVisualRectangle rootContainer) {
            // Each coordinate goes through the three-argument SortContext, so a value with the
            // text-84712 suffix is already divided by 100. For example, 50 with that suffix
            // becomes 0.5.
            double x1 = SortContext(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84164)), 0);
            double y1 = SortContext(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84169)), 0);
            double x2 = SortContext(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84174)), 1);
            double y2 = SortContext(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84179)), 0);
            string units = FunctionResolver.OpenNode(84900);
            // TryGetValue writes null into units on a miss, wiping the initial value. That is why
            // the fallback is assigned again after the call.
            if (!versionCache.Attributes.TryGetValue(new Core.Xml.XmlName(FunctionResolver.OpenNode(84863)), out units)) {
                units = FunctionResolver.OpenNode(84900);
            }
            // Only the text-84900 unit maps coordinates into the rectangle; any other unit value
            // leaves them as given. The y values scale by Height from Top, just as the x values
            // scale by Width from Left.
            if (units == FunctionResolver.OpenNode(84900)) {
                x1 = rootContainer.Left + rootContainer.Width * x1;
                y1 = rootContainer.Top + rootContainer.Height * y1;
                x2 = rootContainer.Left + rootContainer.Width * x2;
                y2 = rootContainer.Top + rootContainer.Height * y2;
            }
            // The colour function is built from the children of this gradient node. After
            // ExtractDisk, that node is the last one in a link chain.
            PdfFunctions.PdfFunction function = SplitTextFile(versionCache);
            Graphics.PdfAxialShading shading = new Graphics.PdfAxialShading();
            shading.ExtendStart = true;
            shading.ExtendEnd = true;
            // The RGB colour space matches the PdfRgbColor values that SplitTeltanex produces for
            // the stops.
            shading.ColorSpace = Graphics.PdfRgbColorSpace.Instance;
            shading.Function = function;
            shading.StartPoint = new Graphics.PdfPoint(x1, y1);
            shading.EndPoint = new Graphics.PdfPoint(x2, y2);
            // The shading is wrapped in three layers: pattern, then pattern colour space, then
            // pattern colour. AttachDatabase recognises the result by its Pattern colour-space
            // type and builds a pattern pen or brush for it.
            Graphics.PdfShadingPattern pattern = new Graphics.PdfShadingPattern(shading);
            Graphics.PdfPatternColorSpace patternColorSpace = new Graphics.PdfPatternColorSpace(pattern);
            Graphics.PdfPatternColor patternColor = new Graphics.PdfPatternColor(patternColorSpace);
            return patternColor;
        }
        /// <summary>
        /// Builds a radial shading. The centre and radius default to 0.5, and the focus defaults to
        /// the centre. With the text-84900 unit, the radius scales by the rectangle's width only.
        /// For example, a 200 by 100 rectangle at 0,0 with all defaults gives centre 100,50 and
        /// radius 100.
        /// </summary>
        private static Graphics.PdfColor RemoveStream(Core.Xml.XmlNode versionCache, Graphics.PdfVisualRectangle rootContainer) {
            double centerX = SortContext(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84151)), 0.5);
            double centerY = SortContext(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84156)), 0.5);
            double radius = SortContext(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84161)), 0.5);
            // The focus defaults use the centre values after percent conversion and before
            // rectangle mapping. So an absent focus lands exactly on the centre in either unit
            // mode.
            double focusX = SortContext(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84890)), centerX);
            double focusY = SortContext(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84895)), centerY);
            string units = FunctionResolver.OpenNode(84900);
            // As in NavigateRegistry, a miss leaves units null, so the default is assigned again.
            if (!versionCache.Attributes.TryGetValue(new Core.Xml.XmlName(FunctionResolver.OpenNode(84863)), out units)) {
                units = FunctionResolver.OpenNode(84900);
            }
            if (units == FunctionResolver.OpenNode(84900)) {
                centerX = rootContainer.Left + rootContainer.Width * centerX;
                centerY = rootContainer.Top + rootContainer.Height * centerY;
                radius = rootContainer.Width * radius;
                focusX = rootContainer.Left + rootContainer.Width * focusX;
                focusY = rootContainer.Top + rootContainer.Height * focusY;
            }
            PdfFunctions.PdfFunction function = SplitTextFile(versionCache);
            Graphics.PdfRadialShading shading = new Graphics.PdfRadialShading();
            shading.ExtendStart = true;
            shading.ExtendEnd = true;
            shading.ColorSpace = Graphics.PdfRgbColorSpace.Instance;
            shading.Function = function;
            // The gradient runs from a zero-radius circle at the focus out to the full circle at
            // the centre, so colour position 0 lies at the focus point.
            shading.StartCircleCenter = new Graphics.PdfPoint(focusX, focusY);
            shading.StartCircleRadius = 0;
            shading.EndCircleCenter = new Graphics.PdfPoint(centerX, centerY);
            shading.EndCircleRadius = radius;
            Graphics.PdfShadingPattern pattern = new Graphics.PdfShadingPattern(shading);
            Graphics.PdfPatternColorSpace patternColorSpace = new Graphics.PdfPatternColorSpace(pattern);
            Graphics.PdfPatternColor patternColor = new Graphics.PdfPatternColor(patternColorSpace);
            return patternColor;
        }
        /// <summary>
        /// Builds the PDF function that maps a position from 0 to 1 to an RGB colour, using the
        /// children of versionCache as stops. Every child counts as a stop, in document order. Each
        /// gives a text-84935 offset (default 0) and a text-84948 colour (default black).
        /// </summary>
        private static PdfFunctions.PdfFunction SplitTextFile(Core.Xml.XmlNode versionCache) {
            PdfFunctions.PdfFunction function = null;
            List<double> offsets = new List<double>();
            List<Graphics.PdfColor> colors = new List<Graphics.PdfColor>();
            bool isPercent = false;
            for (int i = 0; i < versionCache.ChildNodes.Count; i++) {
                Core.Xml.XmlNode stop = versionCache.ChildNodes[i];
                // The four-argument SortContext only reports the percent flag and does not divide,
                // so the division happens here. For example, 40 with the suffix becomes 0.4.
                double offset = SortContext(stop, new Core.Xml.XmlName(FunctionResolver.OpenNode(84935)), 0, out isPercent);
                if (isPercent) {
                    offset = offset / 100;
                }
                offsets.Add(offset);
                Graphics.PdfColor stopColor = AttachAspect(stop, new Core.Xml.XmlName(FunctionResolver.OpenNode(84948)), Graphics.PdfRgbColor.Black);
                colors.Add(stopColor);
            }
            // Reading offsets[0] needs at least one stop child. A first offset above 0 gets a copy
            // of its colour inserted at 0, and a last offset below 1 gets a copy appended at 1, so
            // the function covers the whole 0 to 1 domain.
            if (offsets[0] > 0) {
                offsets.Insert(0, 0);
                colors.Insert(0, colors[0]);
            }
            if (offsets[offsets.Count - 1] < 1) {
                offsets.Add(1);
                colors.Add(colors[colors.Count - 1]);
            }
            // Exactly two offsets after padding means one colour segment, written as a single
            // linear (Exponent 1) interpolation from C0 to C1. A single stop at 0.3 pads to 0,
            // 0.3, 1, so it takes the stitching branch instead.
            if (offsets.Count == 2) {
                PdfFunctions.PdfExponentialFunction exponential = new PdfFunctions.PdfExponentialFunction();
                exponential.Exponent = 1;
                exponential.Domain = new double[] { 0, 1 };
                exponential.C0 = colors[0].RegisterTreeNode;
                exponential.C1 = colors[1].RegisterTreeNode;
                function = exponential;
            } else {
                // Otherwise one linear segment is made for each adjacent pair of colours, and the
                // segments are stitched together. Each segment's Encode pair 0 1 runs it over its
                // whole sub-interval.
                PdfFunctions.PdfStitchingFunction stitching = new PdfFunctions.PdfStitchingFunction();
                stitching.Domain = new double[] { 0, 1 };
                List<double> encode = new List<double>();
                for (int i = 0; i < colors.Count - 1; i++) {
                    PdfFunctions.PdfExponentialFunction segment = new PdfFunctions.PdfExponentialFunction();
                    segment.Exponent = 1;
                    segment.Domain = new double[] { 0, 1 };
                    segment.C0 = colors[i].RegisterTreeNode;
                    segment.C1 = colors[i + 1].RegisterTreeNode;
                    stitching.Functions.Add(segment);
                    encode.Add(0);
                    encode.Add(1);
                }
                stitching.Encode = encode.ToArray();
                // Bounds are the interior offsets only: the outer 0 and 1 are removed, leaving one
                // bound fewer than there are segments. For example, stops at 0.2 and 0.8 pad to 0,
                // 0.2, 0.8, 1, which gives three segments and Bounds 0.2, 0.8.
                offsets.RemoveAt(offsets.Count - 1);
                offsets.RemoveAt(0);
                stitching.Bounds = offsets.ToArray();
                function = stitching;
            }
            return function;
        }
        /// <summary>
        /// Works out the pen and brush used to draw versionCache. Attribute rootContainer gives the
        /// stroke and containerCache the fill. The other stroke settings come from fixed attribute
        /// names, and every value is read through EditFunction, so it can be inherited.
        /// cancelEnabled is the area that gradient coordinates are mapped into. outputList receives
        /// the pen and activeCancel the brush, and either may be null.
        /// </summary>
        internal static void AttachDatabase(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer, Core.Xml.XmlName containerCache, Graphics.PdfVisualRectangle cancelEnabled, out Graphics.PdfPen outputList, out Graphics.PdfBrush activeCancel) {
            Graphics.PdfColor strokeColor = null;
            string strokeValue = EditFunction(versionCache, rootContainer);
            // A value starting with text 84969 is treated as a gradient reference. Anything else
            // is parsed as a colour with null as the default, so an empty stroke value and an
            // unresolved gradient both leave no stroke colour, and therefore no pen.
            if (strokeValue.StartsWith(FunctionResolver.OpenNode(84969))) {
                strokeColor = RebuildToolbar(versionCache, rootContainer, cancelEnabled, null);
            } else {
                strokeColor = SplitTeltanex(strokeValue, null);
            }
            // The width defaults to 1 when nothing is set. A value that is set goes through
            // OpenReference, so unit suffixes apply, and a value that parses to 0 leaves no pen at
            // all.
            string widthValue = EditFunction(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84976)));
            double lineWidth = 1;
            if (widthValue.Length > 0) {
                lineWidth = OpenReference(widthValue, lineWidth);
            }
            // The cap defaults to Flat and the join to Miter. Keywords that ExtractMethod or
            // OpenTreeNode do not recognise keep these defaults.
            string capValue = EditFunction(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(85001)));
            Graphics.PdfLineCap lineCap = Graphics.PdfLineCap.Flat;
            if (capValue.Length > 0) {
                lineCap = ExtractMethod(capValue, lineCap);
            }
            string joinValue = EditFunction(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(85030)));
            Graphics.PdfLineJoin lineJoin = Graphics.PdfLineJoin.Miter;
            if (joinValue.Length > 0) {
                lineJoin = OpenTreeNode(joinValue, lineJoin);
            }
            string dashOffsetValue = EditFunction(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(85061)));
            double dashOffset = 0;
            if (dashOffsetValue.Length > 0) {
                // A failed parse leaves dashOffset at 0, the same as an absent value.
                double.TryParse(dashOffsetValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dashOffset);
            }
            string dashArrayValue = EditFunction(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(85096)));
            double[] dashPattern = null;
            if (dashArrayValue.Length > 0) {
                List<double> dashValues = new List<double>(8);
                // Commas and spaces both separate entries. The empty pieces that a sequence like
                // ", " produces fail to parse and are skipped, so "5, 3" splits into "5", "", "3"
                // and yields 5, 3. No unit suffixes are applied here, and text with no parseable
                // number gives an empty array rather than null.
                string[] dashParts = dashArrayValue.Split(new char[] { ',', ' ' });
                double dashValue = 0;
                for (int i = 0; i < dashParts.Length; i++) {
                    if (double.TryParse(dashParts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dashValue)) {
                        dashValues.Add(dashValue);
                    }
                }
                dashPattern = dashValues.ToArray();
            }
            Graphics.PdfColor fillColor = Graphics.PdfRgbColor.Black;
            string fillValue = EditFunction(versionCache, containerCache);
            // A fill gradient gets null as its default, so an unresolved fill reference leaves no
            // brush instead of a black one.
            if (fillValue.StartsWith(FunctionResolver.OpenNode(84969))) {
                fillColor = RebuildToolbar(versionCache, containerCache, cancelEnabled, null);
            } else {
                fillColor = SplitTeltanex(fillValue, Graphics.PdfRgbColor.Black);
            }
            // The text-84213 value only matters when it parses to exactly 0, which drops the fill.
            // Any other number, or a failed parse that is reset to 1, keeps the fill.
            string fillOpacityValue = EditFunction(versionCache, new Core.Xml.XmlName(FunctionResolver.OpenNode(84213)));
            double fillOpacity = 1;
            if (fillOpacityValue.Length > 0) {
                if (!double.TryParse(fillOpacityValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fillOpacity)) {
                    fillOpacity = 1;
                }
            }
            if (fillOpacity == 0) {
                fillColor = null;
            }
            // Pattern colours from RebuildToolbar need the pattern-aware brush, and every other
            // colour gets the plain PdfBrush. A null colour gives a null brush.
            activeCancel = (fillColor != null)?(fillColor.ColorSpace.Type != Graphics.PdfColorSpaceType.Pattern)?new Graphics.PdfBrush(fillColor):new Graphics.PdfPatternBrush(fillColor as Graphics.PdfPatternColor):null;
            // A pen is made only when there is a stroke colour and a non-zero width. As with the
            // brush, a pattern colour selects PdfPatternPen.
            Graphics.PdfPen pen = (strokeColor != null && lineWidth != 0)?(strokeColor.ColorSpace.Type != Graphics.PdfColorSpaceType.Pattern)?new Graphics.PdfPen(strokeColor, lineWidth):new Graphics.PdfPatternPen(strokeColor as Graphics.PdfPatternColor, lineWidth):null;
            outputList = pen;
            // Cap, join and dash settings are applied only when a pen exists. dashPattern stays
            // null when no dash value was given.
            if (outputList != null) {
                outputList.LineCap = lineCap;
                outputList.LineJoin = lineJoin;
                outputList.DashOffset = dashOffset;
                outputList.DashPattern = dashPattern;
            }
        }
        /// <summary>
        /// Maps a cap keyword to PdfLineCap. Text 85138 gives Round and text 85149 gives Square;
        /// any other text returns rootContainer unchanged.
        /// </summary>
        internal static Graphics.PdfLineCap ExtractMethod(String versionCache, Graphics.PdfLineCap rootContainer) {
            if (versionCache == FunctionResolver.OpenNode(85138)) {
                rootContainer = Graphics.PdfLineCap.Round;
            }
            if (versionCache == FunctionResolver.OpenNode(85149)) {
                rootContainer = Graphics.PdfLineCap.Square;
            }
            return rootContainer;
        }
        /// <summary>
        /// Maps a join keyword to PdfLineJoin. It uses the same text 85138 as ExtractMethod for
        /// Round, and text 85173 gives Bevel; other text keeps rootContainer.
        /// </summary>
        internal static Graphics.PdfLineJoin OpenTreeNode(String versionCache, Graphics.PdfLineJoin rootContainer) {
            if (versionCache == FunctionResolver.OpenNode(85138)) {
                rootContainer = Graphics.PdfLineJoin.Round;
            }
            if (versionCache == FunctionResolver.OpenNode(85173)) {
                rootContainer = Graphics.PdfLineJoin.Bevel;
            }
            return rootContainer;
        }
        /// <summary>
        /// Converts a length and discards the percent flag, so a percent value comes back
        /// undivided. For example, 50 with the text-84712 suffix returns 50.
        /// </summary>
        internal static double OpenReference(String versionCache, double rootContainer) {
            bool isPercent;
            return OpenReference(versionCache, 0, out isPercent);
        }
        /// <summary>
        /// Parses a number with an optional trailing suffix and multiplies it by that suffix's
        /// factor. The one-character text-84712 suffix is stripped first; it only sets
        /// containerCache to true and leaves the factor at 1. Then at most one two-character suffix
        /// is stripped: text 85184 scales by 28.346456692913385, text 85189 by 2.834645669291339,
        /// text 85194 by 72, and texts 85199, 85204 and 85209 by 1.
        /// </summary>
        internal static double OpenReference(String versionCache, double rootContainer, out bool containerCache) {
            containerCache = false;
            double value = rootContainer;
            double factor = 1;
            // Trimming first lets the suffix checks work on values with surrounding whitespace.
            versionCache = versionCache.Trim();
            if (versionCache.EndsWith(FunctionResolver.OpenNode(84712))) {
                factor = 1;
                containerCache = true;
                versionCache = versionCache.Substring(0, versionCache.Length - 1);
            }
            if (versionCache.EndsWith(FunctionResolver.OpenNode(85184))) {
                // For example, 2 with the text-85184 suffix returns about 56.69, and 2 with the
                // text-85194 suffix returns 144.
                factor = 28.346456692913385;
                versionCache = versionCache.Substring(0, versionCache.Length - 2);
            } else {
                if (versionCache.EndsWith(FunctionResolver.OpenNode(85189))) {
                    factor = 2.834645669291339;
                    versionCache = versionCache.Substring(0, versionCache.Length - 2);
                } else {
                    if (versionCache.EndsWith(FunctionResolver.OpenNode(85194))) {
                        factor = 72;
                        versionCache = versionCache.Substring(0, versionCache.Length - 2);
                    } else {
                        if (versionCache.EndsWith(FunctionResolver.OpenNode(85199))) {
                            factor = 1;
                            versionCache = versionCache.Substring(0, versionCache.Length - 2);
                        } else {
                            if (versionCache.EndsWith(FunctionResolver.OpenNode(85204)) || versionCache.EndsWith(FunctionResolver.OpenNode(85209))) {
                                factor = 1;
                                versionCache = versionCache.Substring(0, versionCache.Length - 2);
                            }
                        }
                    }
                }
            }
            // double.TryParse writes 0 on failure, so unparseable text gives 0 whatever the
            // starting value was. The invariant culture makes '.' the decimal mark.
            double.TryParse(versionCache, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
            return value * factor;
        }
        /// <summary>
        /// Reads a numeric attribute and divides values with the text-84712 suffix by 100. For
        /// example, 50 with the suffix gives 0.5, while a plain 50 gives 50. An absent attribute
        /// returns containerCache as it is, without dividing.
        /// </summary>
        internal static double SortContext(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer, double containerCache) {
            bool isPercent;
            double result = SortContext(versionCache, rootContainer, containerCache, out isPercent);
            return isPercent ? result / 100 : result;
        }
        /// <summary>
        /// Reads attribute rootContainer of versionCache only, with no inheritance, and converts it
        /// with OpenReference. cancelEnabled reports the percent suffix and stays false when the
        /// attribute is absent.
        /// </summary>
        internal static double SortContext(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer, double containerCache, out bool cancelEnabled) {
            cancelEnabled = false;
            double result = containerCache;
            string value = null;
            if (versionCache.Attributes.TryGetValue(rootContainer, out value)) {
                result = OpenReference(value, containerCache, out cancelEnabled);
            }
            return result;
        }
        /// <summary>
        /// Parses a list attribute into lengths, with spaces or semicolons as separators. Each
        /// split piece goes through OpenReference, so the array has one entry per piece. An absent
        /// attribute returns the containerCache array itself, not a copy.
        /// </summary>
        internal static double[] SearchView(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer, double[] containerCache) {
            double[] result = containerCache;
            string value = null;
            if (versionCache.Attributes.TryGetValue(rootContainer, out value)) {
                string[] parts = value.Split(new char[] { ' ', ';' });
                result = new double[parts.Length];
                for (int i = 0; i < parts.Length; i++) {
                    result[i] = OpenReference(parts[i], Double.NaN);
                }
            }
            return result;
        }
        /// <summary>
        /// Reads a colour attribute directly from versionCache, with no inheritance, and parses it
        /// with SplitTeltanex. It falls back to containerCache when the attribute is absent.
        /// </summary>
        internal static Graphics.PdfColor AttachAspect(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer, Graphics.PdfColor containerCache) {
            Graphics.PdfColor color = containerCache;
            string value = null;
            if (versionCache.Attributes.TryGetValue(rootContainer, out value)) {
                color = SplitTeltanex(value, color);
            }
            return color;
        }
        /// <summary>
        /// Parses colour text after trimming it. Text 83931 returns null, meaning no colour. A
        /// leading text-66248 introduces hex digits, and a text-85214 prefix introduces three
        /// decimal components. Otherwise the text is compared with a fixed list of names. Text that
        /// matches none of these returns rootContainer.
        /// </summary>
        internal static Graphics.PdfColor SplitTeltanex(String versionCache, Graphics.PdfColor rootContainer) {
            Graphics.PdfColor color = rootContainer;
            versionCache = versionCache.Trim();
            if (versionCache == FunctionResolver.OpenNode(83931)) {
                color = null;
            } else {
                if (versionCache != "") {
                    if (versionCache.StartsWith(FunctionResolver.OpenNode(66248))) {
                        int red = 0, green = 0, blue = 0;
                        // A total length of seven characters means two hex digits per channel; any
                        // other length is read as one digit per channel. A failed hex parse leaves
                        // that channel at 0.
                        int digits = versionCache.Length == 7 ? 2 : 1;
                        int.TryParse(versionCache.Substring(1, digits), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out red);
                        int.TryParse(versionCache.Substring(1 + digits, digits), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out green);
                        int.TryParse(versionCache.Substring(1 + 2 * digits, digits), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out blue);
                        // Single digits are widened by multiplying by 17 (d * 16 + d). For
                        // example, the digits f, 0, 8 become 255, 0, 136.
                        if (digits == 1) {
                            red = red * 16 + red;
                            green = green * 16 + green;
                            blue = blue * 16 + blue;
                        }
                        color = new Graphics.PdfRgbColor((byte)red, (byte)green, (byte)blue);
                    } else {
                        string colorName = versionCache;
                        // Substring(3) drops a three-character prefix. Texts 30663 and 30666 are
                        // then removed everywhere, and the rest is split on commas with empty
                        // pieces dropped.
                        if (colorName.StartsWith(FunctionResolver.OpenNode(85214))) {
                            versionCache = versionCache.Substring(3);
                            versionCache = versionCache.Replace(FunctionResolver.OpenNode(30663), "");
                            versionCache = versionCache.Replace(FunctionResolver.OpenNode(30666), "");
                            string[] components = versionCache.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // Only exactly three components produce a colour; any other count
                            // keeps rootContainer. A component that does not parse as an integer
                            // becomes 0.
                            if (components.Length == 3) {
                                int red = 0, green = 0, blue = 0;
                                int.TryParse(components[0], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out red);
                                int.TryParse(components[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out green);
                                int.TryParse(components[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out blue);
                                color = new Graphics.PdfRgbColor((byte)red, (byte)green, (byte)blue);
                            }
                        } else if (colorName == FunctionResolver.OpenNode(85221)) {
                            color = new Graphics.PdfRgbColor(240, 248, 255);
                        } else if (colorName == FunctionResolver.OpenNode(85240)) {
                            color = new Graphics.PdfRgbColor(250, 235, 215);
                        } else if (colorName == FunctionResolver.OpenNode(85265)) {
                            // Some names share a triple. This branch and the text-85561 branch
                            // both give 0, 255, 255.
                            color = new Graphics.PdfRgbColor(0, 255, 255);
                        } else if (colorName == FunctionResolver.OpenNode(85274)) {
                            color = new Graphics.PdfRgbColor(127, 255, 212);
                        } else if (colorName == FunctionResolver.OpenNode(85295)) {
                            color = new Graphics.PdfRgbColor(240, 255, 255);
                        } else if (colorName == FunctionResolver.OpenNode(85306)) {
                            color = new Graphics.PdfRgbColor(245, 245, 220);
                        } else if (colorName == FunctionResolver.OpenNode(85317)) {
                            color = new Graphics.PdfRgbColor(255, 228, 196);
                        } else if (colorName == FunctionResolver.OpenNode(85330)) {
                            color = new Graphics.PdfRgbColor(0, 0, 0);
                        } else if (colorName == FunctionResolver.OpenNode(85341)) {
                            color = new Graphics.PdfRgbColor(255, 235, 205);
                        } else if (colorName == FunctionResolver.OpenNode(85370)) {
                            color = new Graphics.PdfRgbColor(0, 0, 255);
                        } else if (colorName == FunctionResolver.OpenNode(85379)) {
                            color = new Graphics.PdfRgbColor(138, 43, 226);
                        } else if (colorName == FunctionResolver.OpenNode(85400)) {
                            color = new Graphics.PdfRgbColor(165, 42, 42);
                        } else if (colorName == FunctionResolver.OpenNode(85411)) {
                            color = new Graphics.PdfRgbColor(222, 184, 135);
                        } else if (colorName == FunctionResolver.OpenNode(85430)) {
                            color = new Graphics.PdfRgbColor(95, 158, 160);
                        } else if (colorName == FunctionResolver.OpenNode(85449)) {
                            color = new Graphics.PdfRgbColor(127, 255, 0);
                        } else if (colorName == FunctionResolver.OpenNode(85470)) {
                            color = new Graphics.PdfRgbColor(210, 105, 30);
                        } else if (colorName == FunctionResolver.OpenNode(85489)) {
                            color = new Graphics.PdfRgbColor(255, 127, 80);
                        } else if (colorName == FunctionResolver.OpenNode(85500)) {
                            color = new Graphics.PdfRgbColor(100, 149, 237);
                        } else if (colorName == FunctionResolver.OpenNode(85529)) {
                            color = new Graphics.PdfRgbColor(255, 248, 220);
                        } else if (colorName == FunctionResolver.OpenNode(85546)) {
                            color = new Graphics.PdfRgbColor(220, 20, 60);
                        } else if (colorName == FunctionResolver.OpenNode(85561)) {
                            color = new Graphics.PdfRgbColor(0, 255, 255);
                        } else if (colorName == FunctionResolver.OpenNode(85570)) {
                            color = new Graphics.PdfRgbColor(0, 0, 139);
                        } else if (colorName == FunctionResolver.OpenNode(85587)) {
                            color = new Graphics.PdfRgbColor(0, 139, 139);
                        } else if (colorName == FunctionResolver.OpenNode(85604)) {
                            color = new Graphics.PdfRgbColor(184, 134, 11);
                        } else if (colorName == FunctionResolver.OpenNode(85631)) {
                            // Texts 85631 and 85667 map to the same 169, 169, 169. Several later
                            // pairs repeat a triple in the same way, such as 85885 and 85912, or
                            // 87742 and 87761.
                            color = new Graphics.PdfRgbColor(169, 169, 169);
                        } else if (colorName == FunctionResolver.OpenNode(85648)) {
                            color = new Graphics.PdfRgbColor(0, 100, 0);
                        } else if (colorName == FunctionResolver.OpenNode(85667)) {
                            color = new Graphics.PdfRgbColor(169, 169, 169);
                        } else if (colorName == FunctionResolver.OpenNode(85684)) {
                            color = new Graphics.PdfRgbColor(189, 183, 107);
                        } else if (colorName == FunctionResolver.OpenNode(85703)) {
                            color = new Graphics.PdfRgbColor(139, 0, 139);
                        } else if (colorName == FunctionResolver.OpenNode(85726)) {
                            color = new Graphics.PdfRgbColor(85, 107, 47);
                        } else if (colorName == FunctionResolver.OpenNode(85755)) {
                            color = new Graphics.PdfRgbColor(255, 140, 0);
                        } else if (colorName == FunctionResolver.OpenNode(85776)) {
                            color = new Graphics.PdfRgbColor(153, 50, 204);
                        } else if (colorName == FunctionResolver.OpenNode(85797)) {
                            color = new Graphics.PdfRgbColor(139, 0, 0);
                        } else if (colorName == FunctionResolver.OpenNode(85812)) {
                            color = new Graphics.PdfRgbColor(233, 150, 122);
                        } else if (colorName == FunctionResolver.OpenNode(85833)) {
                            color = new Graphics.PdfRgbColor(143, 188, 143);
                        } else if (colorName == FunctionResolver.OpenNode(85858)) {
                            color = new Graphics.PdfRgbColor(72, 61, 139);
                        } else if (colorName == FunctionResolver.OpenNode(85885)) {
                            color = new Graphics.PdfRgbColor(47, 79, 79);
                        } else if (colorName == FunctionResolver.OpenNode(85912)) {
                            color = new Graphics.PdfRgbColor(47, 79, 79);
                        } else if (colorName == FunctionResolver.OpenNode(85939)) {
                            color = new Graphics.PdfRgbColor(0, 206, 209);
                        } else if (colorName == FunctionResolver.OpenNode(85966)) {
                            color = new Graphics.PdfRgbColor(148, 0, 211);
                        } else if (colorName == FunctionResolver.OpenNode(85987)) {
                            color = new Graphics.PdfRgbColor(255, 20, 147);
                        } else if (colorName == FunctionResolver.OpenNode(86004)) {
                            color = new Graphics.PdfRgbColor(0, 191, 255);
                        } else if (colorName == FunctionResolver.OpenNode(86027)) {
                            color = new Graphics.PdfRgbColor(105, 105, 105);
                        } else if (colorName == FunctionResolver.OpenNode(86042)) {
                            color = new Graphics.PdfRgbColor(105, 105, 105);
                        } else if (colorName == FunctionResolver.OpenNode(86057)) {
                            color = new Graphics.PdfRgbColor(30, 144, 255);
                        } else if (colorName == FunctionResolver.OpenNode(86078)) {
                            color = new Graphics.PdfRgbColor(178, 34, 34);
                        } else if (colorName == FunctionResolver.OpenNode(86097)) {
                            color = new Graphics.PdfRgbColor(255, 250, 240);
                        } else if (colorName == FunctionResolver.OpenNode(86120)) {
                            color = new Graphics.PdfRgbColor(34, 139, 34);
                        } else if (colorName == FunctionResolver.OpenNode(86143)) {
                            color = new Graphics.PdfRgbColor(255, 0, 255);
                        } else if (colorName == FunctionResolver.OpenNode(86158)) {
                            color = new Graphics.PdfRgbColor(220, 220, 220);
                        } else if (colorName == FunctionResolver.OpenNode(86177)) {
                            color = new Graphics.PdfRgbColor(248, 248, 255);
                        } else if (colorName == FunctionResolver.OpenNode(86198)) {
                            color = new Graphics.PdfRgbColor(255, 215, 0);
                        } else if (colorName == FunctionResolver.OpenNode(86207)) {
                            color = new Graphics.PdfRgbColor(218, 165, 32);
                        } else if (colorName == FunctionResolver.OpenNode(86226)) {
                            color = new Graphics.PdfRgbColor(128, 128, 128);
                        } else if (colorName == FunctionResolver.OpenNode(86235)) {
                            color = new Graphics.PdfRgbColor(0, 128, 0);
                        } else if (colorName == FunctionResolver.OpenNode(86246)) {
                            color = new Graphics.PdfRgbColor(173, 255, 47);
                        } else if (colorName == FunctionResolver.OpenNode(86269)) {
                            color = new Graphics.PdfRgbColor(128, 128, 128);
                        } else if (colorName == FunctionResolver.OpenNode(86278)) {
                            color = new Graphics.PdfRgbColor(240, 255, 240);
                        } else if (colorName == FunctionResolver.OpenNode(86295)) {
                            color = new Graphics.PdfRgbColor(255, 105, 180);
                        } else if (colorName == FunctionResolver.OpenNode(86310)) {
                            color = new Graphics.PdfRgbColor(205, 92, 92);
                        } else if (colorName == FunctionResolver.OpenNode(86329)) {
                            color = new Graphics.PdfRgbColor(75, 0, 130);
                        } else if (colorName == FunctionResolver.OpenNode(86342)) {
                            color = new Graphics.PdfRgbColor(255, 255, 240);
                        } else if (colorName == FunctionResolver.OpenNode(86353)) {
                            color = new Graphics.PdfRgbColor(240, 230, 140);
                        } else if (colorName == FunctionResolver.OpenNode(86364)) {
                            color = new Graphics.PdfRgbColor(230, 230, 250);
                        } else if (colorName == FunctionResolver.OpenNode(86381)) {
                            color = new Graphics.PdfRgbColor(255, 240, 245);
                        } else if (colorName == FunctionResolver.OpenNode(86408)) {
                            color = new Graphics.PdfRgbColor(124, 252, 0);
                        } else if (colorName == FunctionResolver.OpenNode(86427)) {
                            color = new Graphics.PdfRgbColor(255, 250, 205);
                        } else if (colorName == FunctionResolver.OpenNode(86452)) {
                            color = new Graphics.PdfRgbColor(173, 216, 230);
                        } else if (colorName == FunctionResolver.OpenNode(86471)) {
                            color = new Graphics.PdfRgbColor(240, 128, 128);
                        } else if (colorName == FunctionResolver.OpenNode(86492)) {
                            color = new Graphics.PdfRgbColor(224, 255, 255);
                        } else if (colorName == FunctionResolver.OpenNode(86511)) {
                            color = new Graphics.PdfRgbColor(250, 250, 210);
                        } else if (colorName == FunctionResolver.OpenNode(86552)) {
                            color = new Graphics.PdfRgbColor(211, 211, 211);
                        } else if (colorName == FunctionResolver.OpenNode(86571)) {
                            color = new Graphics.PdfRgbColor(144, 238, 144);
                        } else if (colorName == FunctionResolver.OpenNode(86592)) {
                            color = new Graphics.PdfRgbColor(211, 211, 211);
                        } else if (colorName == FunctionResolver.OpenNode(86611)) {
                            color = new Graphics.PdfRgbColor(255, 182, 193);
                        } else if (colorName == FunctionResolver.OpenNode(86630)) {
                            color = new Graphics.PdfRgbColor(255, 160, 122);
                        } else if (colorName == FunctionResolver.OpenNode(86653)) {
                            color = new Graphics.PdfRgbColor(32, 178, 170);
                        } else if (colorName == FunctionResolver.OpenNode(86680)) {
                            color = new Graphics.PdfRgbColor(135, 206, 250);
                        } else if (colorName == FunctionResolver.OpenNode(86705)) {
                            color = new Graphics.PdfRgbColor(119, 136, 153);
                        } else if (colorName == FunctionResolver.OpenNode(86734)) {
                            color = new Graphics.PdfRgbColor(119, 136, 153);
                        } else if (colorName == FunctionResolver.OpenNode(86763)) {
                            color = new Graphics.PdfRgbColor(176, 196, 222);
                        } else if (colorName == FunctionResolver.OpenNode(86792)) {
                            color = new Graphics.PdfRgbColor(255, 255, 224);
                        } else if (colorName == FunctionResolver.OpenNode(86815)) {
                            color = new Graphics.PdfRgbColor(0, 255, 0);
                        } else if (colorName == FunctionResolver.OpenNode(86824)) {
                            color = new Graphics.PdfRgbColor(50, 205, 50);
                        } else if (colorName == FunctionResolver.OpenNode(86843)) {
                            color = new Graphics.PdfRgbColor(250, 240, 230);
                        } else if (colorName == FunctionResolver.OpenNode(86854)) {
                            color = new Graphics.PdfRgbColor(255, 0, 255);
                        } else if (colorName == FunctionResolver.OpenNode(86869)) {
                            color = new Graphics.PdfRgbColor(128, 0, 0);
                        } else if (colorName == FunctionResolver.OpenNode(86882)) {
                            color = new Graphics.PdfRgbColor(102, 205, 170);
                        } else if (colorName == FunctionResolver.OpenNode(86915)) {
                            color = new Graphics.PdfRgbColor(0, 0, 205);
                        } else if (colorName == FunctionResolver.OpenNode(86936)) {
                            color = new Graphics.PdfRgbColor(186, 85, 211);
                        } else if (colorName == FunctionResolver.OpenNode(86961)) {
                            color = new Graphics.PdfRgbColor(147, 112, 219);
                        } else if (colorName == FunctionResolver.OpenNode(86986)) {
                            color = new Graphics.PdfRgbColor(60, 179, 113);
                        } else if (colorName == FunctionResolver.OpenNode(87015)) {
                            color = new Graphics.PdfRgbColor(123, 104, 238);
                        } else if (colorName == FunctionResolver.OpenNode(87046)) {
                            color = new Graphics.PdfRgbColor(0, 250, 154);
                        } else if (colorName == FunctionResolver.OpenNode(87081)) {
                            color = new Graphics.PdfRgbColor(72, 209, 204);
                        } else if (colorName == FunctionResolver.OpenNode(87112)) {
                            color = new Graphics.PdfRgbColor(199, 21, 133);
                        } else if (colorName == FunctionResolver.OpenNode(87143)) {
                            color = new Graphics.PdfRgbColor(25, 25, 112);
                        } else if (colorName == FunctionResolver.OpenNode(87168)) {
                            color = new Graphics.PdfRgbColor(245, 255, 250);
                        } else if (colorName == FunctionResolver.OpenNode(87187)) {
                            color = new Graphics.PdfRgbColor(255, 228, 225);
                        } else if (colorName == FunctionResolver.OpenNode(87206)) {
                            color = new Graphics.PdfRgbColor(255, 228, 181);
                        } else if (colorName == FunctionResolver.OpenNode(87223)) {
                            color = new Graphics.PdfRgbColor(255, 222, 173);
                        } else if (colorName == FunctionResolver.OpenNode(87246)) {
                            color = new Graphics.PdfRgbColor(0, 0, 128);
                        } else if (colorName == FunctionResolver.OpenNode(87255)) {
                            color = new Graphics.PdfRgbColor(253, 245, 230);
                        } else if (colorName == FunctionResolver.OpenNode(87270)) {
                            color = new Graphics.PdfRgbColor(128, 128, 0);
                        } else if (colorName == FunctionResolver.OpenNode(87281)) {
                            color = new Graphics.PdfRgbColor(107, 142, 35);
                        } else if (colorName == FunctionResolver.OpenNode(87300)) {
                            color = new Graphics.PdfRgbColor(255, 165, 0);
                        } else if (colorName == FunctionResolver.OpenNode(87313)) {
                            color = new Graphics.PdfRgbColor(255, 69, 0);
                        } else if (colorName == FunctionResolver.OpenNode(87332)) {
                            color = new Graphics.PdfRgbColor(218, 112, 214);
                        } else if (colorName == FunctionResolver.OpenNode(87345)) {
                            color = new Graphics.PdfRgbColor(238, 232, 170);
                        } else if (colorName == FunctionResolver.OpenNode(87372)) {
                            color = new Graphics.PdfRgbColor(152, 251, 152);
                        } else if (colorName == FunctionResolver.OpenNode(87391)) {
                            color = new Graphics.PdfRgbColor(175, 238, 238);
                        } else if (colorName == FunctionResolver.OpenNode(87418)) {
                            color = new Graphics.PdfRgbColor(219, 112, 147);
                        } else if (colorName == FunctionResolver.OpenNode(87445)) {
                            color = new Graphics.PdfRgbColor(255, 239, 213);
                        } else if (colorName == FunctionResolver.OpenNode(87466)) {
                            color = new Graphics.PdfRgbColor(255, 218, 185);
                        } else if (colorName == FunctionResolver.OpenNode(87485)) {
                            color = new Graphics.PdfRgbColor(205, 133, 63);
                        } else if (colorName == FunctionResolver.OpenNode(87494)) {
                            color = new Graphics.PdfRgbColor(255, 192, 203);
                        } else if (colorName == FunctionResolver.OpenNode(87503)) {
                            color = new Graphics.PdfRgbColor(221, 160, 221);
                        } else if (colorName == FunctionResolver.OpenNode(87512)) {
                            color = new Graphics.PdfRgbColor(176, 224, 230);
                        } else if (colorName == FunctionResolver.OpenNode(87533)) {
                            color = new Graphics.PdfRgbColor(128, 0, 128);
                        } else if (colorName == FunctionResolver.OpenNode(87546)) {
                            color = new Graphics.PdfRgbColor(255, 0, 0);
                        } else if (colorName == FunctionResolver.OpenNode(87553)) {
                            color = new Graphics.PdfRgbColor(188, 143, 143);
                        } else if (colorName == FunctionResolver.OpenNode(87572)) {
                            color = new Graphics.PdfRgbColor(65, 105, 225);
                        } else if (colorName == FunctionResolver.OpenNode(87591)) {
                            color = new Graphics.PdfRgbColor(139, 69, 19);
                        } else if (colorName == FunctionResolver.OpenNode(87614)) {
                            color = new Graphics.PdfRgbColor(250, 128, 114);
                        } else if (colorName == FunctionResolver.OpenNode(87627)) {
                            color = new Graphics.PdfRgbColor(244, 164, 96);
                        } else if (colorName == FunctionResolver.OpenNode(87648)) {
                            color = new Graphics.PdfRgbColor(46, 139, 87);
                        } else if (colorName == FunctionResolver.OpenNode(87665)) {
                            color = new Graphics.PdfRgbColor(255, 245, 238);
                        } else if (colorName == FunctionResolver.OpenNode(87682)) {
                            color = new Graphics.PdfRgbColor(160, 82, 45);
                        } else if (colorName == FunctionResolver.OpenNode(87695)) {
                            color = new Graphics.PdfRgbColor(192, 192, 192);
                        } else if (colorName == FunctionResolver.OpenNode(87708)) {
                            color = new Graphics.PdfRgbColor(135, 206, 235);
                        } else if (colorName == FunctionResolver.OpenNode(87723)) {
                            color = new Graphics.PdfRgbColor(106, 90, 205);
                        } else if (colorName == FunctionResolver.OpenNode(87742)) {
                            color = new Graphics.PdfRgbColor(112, 128, 144);
                        } else if (colorName == FunctionResolver.OpenNode(87761)) {
                            color = new Graphics.PdfRgbColor(112, 128, 144);
                        } else if (colorName == FunctionResolver.OpenNode(87780)) {
                            color = new Graphics.PdfRgbColor(255, 250, 250);
                        } else if (colorName == FunctionResolver.OpenNode(87789)) {
                            color = new Graphics.PdfRgbColor(0, 255, 127);
                        } else if (colorName == FunctionResolver.OpenNode(87812)) {
                            color = new Graphics.PdfRgbColor(70, 130, 180);
                        } else if (colorName == FunctionResolver.OpenNode(87831)) {
                            color = new Graphics.PdfRgbColor(210, 180, 140);
                        } else if (colorName == FunctionResolver.OpenNode(87838)) {
                            color = new Graphics.PdfRgbColor(0, 128, 128);
                        } else if (colorName == FunctionResolver.OpenNode(87847)) {
                            color = new Graphics.PdfRgbColor(216, 191, 216);
                        } else if (colorName == FunctionResolver.OpenNode(87862)) {
                            color = new Graphics.PdfRgbColor(255, 99, 71);
                        } else if (colorName == FunctionResolver.OpenNode(87875)) {
                            color = new Graphics.PdfRgbColor(64, 224, 208);
                        } else if (colorName == FunctionResolver.OpenNode(87894)) {
                            color = new Graphics.PdfRgbColor(238, 130, 238);
                        } else if (colorName == FunctionResolver.OpenNode(87907)) {
                            color = new Graphics.PdfRgbColor(245, 222, 179);
                        } else if (colorName == FunctionResolver.OpenNode(87918)) {
                            color = new Graphics.PdfRgbColor(255, 255, 255);
                        } else if (colorName == FunctionResolver.OpenNode(87929)) {
                            color = new Graphics.PdfRgbColor(245, 245, 245);
                        } else if (colorName == FunctionResolver.OpenNode(87950)) {
                            color = new Graphics.PdfRgbColor(255, 255, 0);
                        } else {
                            // The last name is tested inside the final else. Text that matches no
                            // branch leaves color as rootContainer.
                            if (colorName == FunctionResolver.OpenNode(87963)) {
                                color = new Graphics.PdfRgbColor(154, 205, 50);
                            }
                        }
                    }
                }
            }
            return color;
        }
        /// <summary>
        /// Splits a declaration list into a dictionary. Entries are separated by ';' and key from
        /// value by ':', and both key and value are trimmed. Empty keys, such as the one after a
        /// trailing ';', are skipped, and a repeated key keeps its last value: "a: 1; b:2; a:3;"
        /// gives a mapped to 3 and b mapped to 2.
        /// </summary>
        internal static Dictionary<String, String> PrintCommand(String versionCache) {
            Dictionary<String, String> properties = new Dictionary<String, String>();
            string[] declarations = versionCache.Split(';');
            string key = "";
            for (int i = 0; i < declarations.Length; i++) {
                // Each non-empty declaration must contain ':', since pair[1] is read. Anything
                // after a second ':' is dropped, because only pair[1] is kept.
                string[] pair = declarations[i].Split(':');
                key = pair[0].Trim();
                if (key != "") {
                    properties[key] = pair[1].Trim();
                }
            }
            return properties;
        }
        /// <summary>
        /// Builds a matrix from a list of operations, each written as a name followed by arguments
        /// in parentheses. Returns null when the attribute is absent. The operations are applied in
        /// textual order through the matrix's own Translate, Rotate, Scale and Multiply.
        /// </summary>
        internal static Graphics.PdfMatrix SortCommand(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer) {
            Graphics.PdfMatrix matrix = null;
            string transform = null;
            if (versionCache.Attributes.TryGetValue(rootContainer, out transform)) {
                matrix = new Graphics.PdfMatrix();
                // Splitting on '(' and ')' with empty pieces removed makes names and argument
                // lists alternate, so they are read two at a time. A trailing piece without a
                // partner is ignored by the loop bound.
                string[] parts = transform.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < parts.Length - 1; i += 2) {
                    string operation = parts[i].Trim();
                    // Text 87986 takes one or two arguments, both through OpenReference, so unit
                    // suffixes apply. A missing second argument makes ty 0.
                    if (operation == FunctionResolver.OpenNode(87986)) {
                        string[] args = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double tx = OpenReference(args[0], 0);
                        double ty = 0;
                        if (args.Length > 1) {
                            ty = OpenReference(args[1], 0);
                        }
                        matrix.Translate(tx, ty);
                    } else {
                        // Text 88005 takes a plain number as the angle. Extra arguments are
                        // ignored, and a failed parse rotates by 0.
                        if (operation == FunctionResolver.OpenNode(88005)) {
                            string[] args = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                            double angle = 0;
                            double.TryParse(args[0].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out angle);
                            matrix.Rotate(angle);
                        } else {
                            // Text 88018 with one argument scales both axes by it; with two, the
                            // second sets sy. TryParse overwrites the preset 1, so a factor that
                            // does not parse becomes 0.
                            if (operation == FunctionResolver.OpenNode(88018)) {
                                string[] args = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                                double sx = 1;
                                double.TryParse(args[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sx);
                                double sy = sx;
                                if (args.Length > 1) {
                                    sy = 1;
                                    double.TryParse(args[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sy);
                                }
                                matrix.Scale(sx, sy);
                            } else {
                                // Text 88029 needs six arguments, read in order as m11, m12, m21,
                                // m22, offsetX and offsetY, since args[0] to args[5] are indexed
                                // directly. The two diagonal entries are plain numbers, while the
                                // other four go through OpenReference.
                                if (operation == FunctionResolver.OpenNode(88029)) {
                                    string[] args = parts[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    double m11 = 1;
                                    double.TryParse(args[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m11);
                                    double m12 = OpenReference(args[1], 0);
                                    double m21 = OpenReference(args[2], 0);
                                    double m22 = 1;
                                    double.TryParse(args[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m22);
                                    double offsetX = OpenReference(args[4], 0);
                                    double offsetY = OpenReference(args[5], 0);
                                    matrix.Multiply(new Graphics.PdfMatrix(m11, m12, m21, m22, offsetX, offsetY));
                                }
                            }
                        }
                    }
                }
            }
            return matrix;
        }
        /// <summary>
        /// Looks up the effective value of property rootContainer for versionCache, walking up
        /// through ancestors until some node supplies it. Returns "" when no node does. At each
        /// node the sources come in priority order: the node's own attribute, its Style dictionary,
        /// the Css rules for its text-88042 value, then the Css rules for its element name.
        /// </summary>
        internal static string EditFunction(Core.Xml.XmlNode versionCache, Core.Xml.XmlName rootContainer) {
            string value = "";
            Dictionary<string, string> properties = new Dictionary<string, string>();
            Core.Xml.XmlName classAttribute = new Core.Xml.XmlName(FunctionResolver.OpenNode(88042));
            Core.Xml.XmlNode node = versionCache;
            while (node != null) {
                if (node.Attributes.TryGetValue(rootContainer, out value)) {
                    // The attribute is stored by plain assignment, while the later sources only
                    // fill keys that are still missing. So on the same node the attribute wins
                    // over style and Css entries.
                    properties[rootContainer.Value] = value;
                }
                // All style and rule entries are merged, not just the requested one. Only the
                // requested key decides whether the walk stops.
                Dictionary<string, string> style = node.Style;
                if (style != null) {
                    foreach (KeyValuePair<string, string> entry in style) {
                        if (!properties.ContainsKey(entry.Key)) {
                            properties[entry.Key] = entry.Value;
                        }
                    }
                }
                if (node.Document.Css != null) {
                    string className = null;
                    if (node.Attributes.TryGetValue(classAttribute, out className)) {
                        // The Css key is text 23964 followed by the whole text-88042 value. A
                        // value listing several names is therefore looked up as a single key.
                        if (node.Document.Css.ContainsKey(FunctionResolver.OpenNode(23964) + className)) {
                            Dictionary<string, string> classRules = node.Document.Css[FunctionResolver.OpenNode(23964) + className];
                            foreach (KeyValuePair<string, string> entry in classRules) {
                                if (!properties.ContainsKey(entry.Key)) {
                                    properties[entry.Key] = entry.Value;
                                }
                            }
                        }
                    }
                    // Rules keyed by the element name rank lowest on each node, after the inline
                    // style and the class rules.
                    if (node.Document.Css.ContainsKey(node.Name.Value)) {
                        Dictionary<string, string> elementRules = node.Document.Css[node.Name.Value];
                        foreach (KeyValuePair<string, string> entry in elementRules) {
                            if (!properties.ContainsKey(entry.Key)) {
                                properties[entry.Key] = entry.Value;
                            }
                        }
                    }
                }
                // The walk stops as soon as the requested key exists, so the nearest node that
                // supplies it wins over every ancestor.
                if (properties.TryGetValue(rootContainer.Value, out value)) {
                    break;
                }
                node = node.ParentNode;
            }
            // When the walk runs past the root, the last failed TryGetValue has left value null.
            // It is turned into "" so callers can use StartsWith and Length without a null check.
            if (value == null) {
                value = "";
            }
            return value;
        }
        /// <summary>
        /// Converts an elliptical arc given by its end points into centre form. versionCache and
        /// rootContainer are the start and end points, containerCache and cancelEnabled the x and y
        /// radii, and outputList the ellipse rotation in degrees. activeCancel and optionsMap are
        /// flags that choose among the candidate arcs. Returns six values: the radii actually used,
        /// the centre x and y, then the start and sweep angles in degrees.
        /// </summary>
        internal static Double[] RegisterTreeNode(Graphics.PdfPoint versionCache, Graphics.PdfPoint rootContainer, double containerCache, double cancelEnabled, double outputList, bool activeCancel, bool optionsMap) {
            double[] result = new double[6];
            double x1 = versionCache.X;
            double y1 = versionCache.Y;
            double x2 = rootContainer.X;
            double y2 = rootContainer.Y;
            // Half the chord, rotated by minus the ellipse angle, gives the start point relative
            // to the chord midpoint in the ellipse's own axes.
            double halfDx = (x1 - x2) / 2;
            double halfDy = (y1 - y2) / 2;
            // outputList is given in degrees and converted to radians for Cos and Sin.
            double angle = outputList * Math.PI / 180;
            double cosAngle = Math.Cos(angle);
            double sinAngle = Math.Sin(angle);
            double x1Prime = cosAngle * halfDx + sinAngle * halfDy;
            double y1Prime = -sinAngle * halfDx + cosAngle * halfDy;
            // Negative radii are used by their magnitude.
            containerCache = System.Math.Abs(containerCache);
            cancelEnabled = System.Math.Abs(cancelEnabled);
            double rxSquared = containerCache * containerCache;
            double rySquared = cancelEnabled * cancelEnabled;
            double x1PrimeSquared = x1Prime * x1Prime;
            double y1PrimeSquared = y1Prime * y1Prime;
            // A lambda above 1 means the ellipse is too small to reach both points, so both radii
            // are scaled by sqrt(lambda) until it just fits. For example, from 0,0 to 4,0 with
            // radii 1, x1Prime is -2 and lambda is 4, so both radii become 2.
            double lambda = x1PrimeSquared / rxSquared + y1PrimeSquared / rySquared;
            if (lambda > 1) {
                containerCache = System.Math.Sqrt(lambda) * containerCache;
                cancelEnabled = System.Math.Sqrt(lambda) * cancelEnabled;
                rxSquared = containerCache * containerCache;
                rySquared = cancelEnabled * cancelEnabled;
            }
            // The two flags pick one of the two possible centres: the coefficient is negative when
            // activeCancel equals optionsMap.
            double sign = (activeCancel == optionsMap) ? -1 : 1;
            double radicand = (rxSquared * rySquared - rxSquared * y1PrimeSquared - rySquared * x1PrimeSquared) / (rxSquared * y1PrimeSquared + rySquared * x1PrimeSquared);
            // After the radii are scaled to fit, the radicand is exactly 0 in theory, but rounding
            // can push it slightly below. Clamping to 0 keeps Sqrt from returning NaN.
            radicand = (radicand < 0) ? 0 : radicand;
            double coefficient = sign * Math.Sqrt(radicand);
            double cxPrime = coefficient * ((containerCache * y1Prime) / cancelEnabled);
            double cyPrime = coefficient * -((cancelEnabled * x1Prime) / containerCache);
            double midX = (x1 + x2) / 2;
            double midY = (y1 + y2) / 2;
            // The centre, found in the ellipse frame, is rotated back by the ellipse angle and
            // shifted to the chord midpoint.
            double centerX = midX + (cosAngle * cxPrime - sinAngle * cyPrime);
            double centerY = midY + (sinAngle * cxPrime + cosAngle * cyPrime);
            double ux = x1Prime - cxPrime;
            double uy = y1Prime - cyPrime;
            double vx = -x1Prime - cxPrime;
            double vy = -y1Prime - cyPrime;
            double dot;
            // The start angle is the angle of u, the start point relative to the centre in the
            // ellipse frame. It comes from acos of u's x part over its length, with the sign taken
            // from u's y part.
            double length = Math.Sqrt(ux * ux + uy * uy);
            dot = ux;
            sign = (uy < 0) ? -1 : 1;
            double startAngle = sign * Math.Acos(dot / length);
            startAngle = startAngle * 180 / Math.PI;
            // The sweep is the angle between u and v, the end point relative to the centre in the
            // same frame. Its sign comes from the cross product of u and v.
            length = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
            dot = ux * vx + uy * vy;
            sign = ((ux * vy - uy * vx) < 0) ? -1 : 1;
            double sweepAngle = sign * Math.Acos(dot / length);
            sweepAngle = sweepAngle * 180 / Math.PI;
            // optionsMap forces the direction: when false, a positive sweep is made negative, and
            // when true, a negative sweep is made positive. Both angles are then reduced with %,
            // which keeps their sign.
            if ((optionsMap == false) && (sweepAngle > 0)) {
                sweepAngle -= 360;
            } else if ((optionsMap == true) && (sweepAngle < 0)) {
                sweepAngle += 360;
            }
            sweepAngle %= 360;
            startAngle %= 360;
            // For example, from 0,0 to 2,0 with radii 1, angle 0, activeCancel false and
            // optionsMap true: lambda is 1, the radicand is 0 and the centre is 1,0. Then u is
            // -1,0 and v is 1,0, so the result is 1, 1, 1, 0, 180, 180.
            result[0] = containerCache;
            result[1] = cancelEnabled;
            result[2] = centerX;
            result[3] = centerY;
            result[4] = startAngle;
            result[5] = sweepAngle;
            return result;
        }
    }
}
