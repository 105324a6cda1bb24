/*
 * Turns SVG-style XML nodes into PDF drawing objects. It resolves "url(#id)" and "#id" references
 * to defs, gradient, path and mask elements by climbing ancestors. It reads inherited presentation
 * values from attributes, Style dictionaries and document CSS, then converts them into numbers,
 * colors, pens, brushes, shading patterns, inline images, transformation matrices and
 * elliptical-arc parameters. All methods are static and the class has no fields, but
 * FormatTemplate and DeleteNetwork write attributes into referenced nodes, so the XML tree itself
 * is shared, mutable state. The main path runs DisposeMenuItem → ResolveMenu/ResolveConnection,
 * and for gradients InsertNetwork → DeleteNetwork → SearchDeployment or ClonePackage →
 * DisconnectPartition.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Provides members for handling image sources.
    /// </summary>
    internal class BitmapScope
    {
        // Constructors

        #region public BitmapScope()
        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapScope"/> class.
        /// </summary>
        public BitmapScope()
        {
        }
        #endregion

        // Methods

        #region internal static XmlNode FormatTemplate(XmlNode previousFilter, XmlName firstValues)
        /// <summary>
        /// Gets node.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The node name.</param>
        /// <returns>The specified node.</returns>
        internal static Core.Xml.XmlNode FormatTemplate(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues)
        {
            // set return value to default
            Core.Xml.XmlNode filter = null;
            // FormatTemplate reads the reference only from the node's own attribute, with no
            // inheritance, style or CSS. It strips the "url(#…)" wrapper and a leading "#", then
            // looks for a defs child, under each ancestor from the parent upward, whose own child
            // has a matching id. The node it finds is changed in place: mask and gradientUnits
            // from the referencing node are copied onto it, so later users of that shared
            // definition see those values too. It returns null when the attribute is absent or no
            // id matches.
            Core.Xml.XmlName id = new Core.Xml.XmlName("id");

            // value is filled only when the attribute exists. Without it, the whole search is
            // skipped and filter stays null.
            string value = null;

            // test node has attributes and resource value
            if (previousFilter.Attributes.TryGetValue(firstValues, out value))
            {
                // test for url syntax
                if (value.StartsWith("url(#"))
                {
                    // Drops the four-character "url(" prefix and the final character. For
                    // "url(#grad1)" (length 11), Substring(4, 6) gives "#grad1". The closing ")"
                    // is expected to be the last character of the text.
                    value = value.Substring(4, value.Length - 5);
                }
                // This runs after the url strip and also for a plain "#grad1", so both forms end
                // as "grad1". A bare id without "#" passes through unchanged.
                if (value.StartsWith("#"))
                {
                    // Removes only the single leading "#".
                    value = value.Substring(1);
                }

                // loop through each ancestor node of defs node
                for (Core.Xml.XmlNode currentNode = previousFilter.ParentNode; currentNode != null; currentNode = currentNode.ParentNode)
                {
                    // loop each child node of current node
                    for (int nodeCounter = 0; nodeCounter < currentNode.ChildNodes.Count; nodeCounter++)
                    {
                        // found defs node
                        if (currentNode.ChildNodes[nodeCounter].Name.Value == "defs")
                        {
                            // loop each child node
                            Core.Xml.XmlNode defsNode = currentNode.ChildNodes[nodeCounter];
                            // Only the direct children of a defs element are candidates. An
                            // element with the right id placed anywhere else is not found by this
                            // method.
                            for (int defCounter = 0; defCounter < defsNode.ChildNodes.Count; defCounter++)
                            {
                                string idAttribute = null;
                                // Only idAttribute decides the match. It must equal value exactly,
                                // with case, and value is never null at this point.
                                bool lockAhandleFound = defsNode.ChildNodes[defCounter].Attributes.TryGetValue(id, out idAttribute);

                                // test for matched fragment id
                                if (idAttribute == value)
                                {
                                    // found
                                    filter = defsNode.ChildNodes[defCounter];
                                    // Leaves only the defs loop. The nodeCounter loop keeps
                                    // scanning this ancestor's other children, so if a later defs
                                    // sibling holds the same id, that later child replaces filter.
                                    break;
                                }
                            }
                        }
                    }
                    // Checked after all children of the current ancestor are scanned. A match
                    // under a nearer ancestor stops the climb before farther ones are examined, so
                    // nearer definitions win.
                    if (filter != null)
                    {
                        // Without this break the climb would continue to the root and could
                        // replace filter with a farther definition.
                        break;
                    }
                }
            }

            // override
            Core.Xml.XmlName transformAttributeName = new Core.Xml.XmlName("mask");
            // Copies the referencing node's mask onto the found definition, overwriting any mask
            // it had. A referencing node without mask leaves the definition as it was.
            if (filter != null && previousFilter.Attributes.ContainsKey(transformAttributeName))
            {
                filter.Attributes[transformAttributeName] = previousFilter.Attributes[transformAttributeName];
            }

            // override
            Core.Xml.XmlName unitAttributeName = new Core.Xml.XmlName("gradientUnits");
            // Same copy for gradientUnits. A referencing node with gradientUnits="userSpaceOnUse"
            // makes the shared definition carry that value for every later reference as well.
            if (filter != null && previousFilter.Attributes.ContainsKey(unitAttributeName))
            {
                filter.Attributes[unitAttributeName] = previousFilter.Attributes[unitAttributeName];
            }

            // return fetched node or null
            return filter;
        }
        #endregion

        #region internal static XmlNode AttachToolbar(XmlNode previousFilter, XmlName firstValues, string lockHandle)
        /// <summary>
        /// Gets node.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The node name.</param>
        /// <param name="lockHandle">The node type name.</param>
        /// <returns>The specified node.</returns>
        internal static Core.Xml.XmlNode AttachToolbar(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues, string lockHandle)
        {
            // set return value to default
            Core.Xml.XmlNode filter = null;
            // AttachToolbar works like FormatTemplate with two differences. The reference comes
            // from ResolveMenu, so it may be inherited from an ancestor or set in style or CSS. A
            // candidate must also have the element name lockHandle, either as a direct child of an
            // ancestor or inside a defs child. FreePane calls it with "mask" to find mask
            // elements. It never changes the found node and returns null when there is no
            // reference or no match.
            Core.Xml.XmlName id = new Core.Xml.XmlName("id");

            // ResolveMenu gives "" rather than null when nothing supplies the property. The
            // emptiness test on the next line is what skips the search.
            string value = ResolveMenu(previousFilter, firstValues);
            // An empty reference leaves filter null and ends the method straight away.
            if (!string.IsNullOrEmpty(value))
            {
                // test for url syntax
                if (value.StartsWith("url(#"))
                {
                    // Same normalization as in FormatTemplate: "url(#m1)" becomes "#m1".
                    value = value.Substring(4, value.Length - 5);
                }
                if (value.StartsWith("#"))
                {
                    // "#m1" becomes "m1". Ids are compared as exact, case-sensitive text.
                    value = value.Substring(1);
                }

                // loop through each ancestor node of defs node
                for (Core.Xml.XmlNode currentNode = previousFilter.ParentNode; currentNode != null; currentNode = currentNode.ParentNode)
                {
                    // loop each child node of current node
                    for (int nodeCounter = 0; nodeCounter < currentNode.ChildNodes.Count; nodeCounter++)
                    {
                        // Direct children of each ancestor are tested first. Siblings of the node,
                        // and siblings of its ancestors, can therefore be targets without a defs
                        // wrapper, as long as their element name is lockHandle.
                        if (currentNode.ChildNodes[nodeCounter].Name.Value == lockHandle)
                        {
                            string idAttribute = null;
                            // A child without an id never equals the non-empty value, so unnamed
                            // elements of the right type are passed over.
                            bool lockAhandleFound = currentNode.ChildNodes[nodeCounter].Attributes.TryGetValue(id, out idAttribute);

                            // test for matched fragment id
                            if (idAttribute == value)
                            {
                                // found
                                filter = currentNode.ChildNodes[nodeCounter];
                                // Leaves the nodeCounter loop at once, so among direct children of
                                // one ancestor the first match in document order wins.
                                break;
                            }
                        }

                        // found defs node
                        if (currentNode.ChildNodes[nodeCounter].Name.Value == "defs")
                        {
                            // loop each child node
                            Core.Xml.XmlNode defsNode = currentNode.ChildNodes[nodeCounter];
                            // Children of a defs are searched in document order. A defs that comes
                            // before a matching direct sibling is therefore searched before that
                            // sibling is reached.
                            for (int defCounter = 0; defCounter < defsNode.ChildNodes.Count; defCounter++)
                            {
                                string idAttribute = null;
                                bool lockAhandleFound = defsNode.ChildNodes[defCounter].Attributes.TryGetValue(id, out idAttribute);

                                // The element name must equal lockHandle exactly. A matching id on
                                // an element of another type is ignored.
                                if (defsNode.ChildNodes[defCounter].Name.Value == lockHandle)
                                {
                                    // test for matched fragment id
                                    if (idAttribute == value)
                                    {
                                        // found
                                        filter = defsNode.ChildNodes[defCounter];
                                        // Leaves only the defs loop. Scanning of the ancestor's
                                        // remaining children continues, and a later match under
                                        // the same ancestor can still replace filter.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Once this ancestor produced a match, the climb ends. Otherwise it moves to
                    // the grandparent and on up to the root, where ParentNode is null.
                    if (filter != null)
                    {
                        break;
                    }
                }
            }

            // return fetched node or null
            return filter;
        }
        #endregion

        #region internal static XmlNode IncreaseTreeNode(XmlNode previousFilter, XmlName firstValues)
        /// <summary>
        /// Gets node.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The node name.</param>
        /// <returns>The specified node.</returns>
        internal static Core.Xml.XmlNode IncreaseTreeNode(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues)
        {
            // set return value to default
            Core.Xml.XmlNode filter = null;
            // IncreaseTreeNode runs the same two-level search as AttachToolbar with the element
            // name fixed to "path". Like FormatTemplate, it reads the reference only from the
            // node's own attribute, so an inherited or CSS value is not followed. The found path
            // node is returned unchanged, or null when nothing matches.
            Core.Xml.XmlName id = new Core.Xml.XmlName("id");

            // Stays null when the attribute is missing; then the search is skipped and null is
            // returned.
            string value = null;

            // test node has attributes and resource value
            if (previousFilter.Attributes.TryGetValue(firstValues, out value))
            {
                // test for url syntax
                if (value.StartsWith("url(#"))
                {
                    // "url(#p1)" → "#p1".
                    value = value.Substring(4, value.Length - 5);
                }
                if (value.StartsWith("#"))
                {
                    // "#p1" → "p1". A bare "p1" is left as is.
                    value = value.Substring(1);
                }

                // loop through each ancestor node of defs node
                for (Core.Xml.XmlNode currentNode = previousFilter.ParentNode; currentNode != null; currentNode = currentNode.ParentNode)
                {
                    // loop each child node of current node
                    for (int nodeCounter = 0; nodeCounter < currentNode.ChildNodes.Count; nodeCounter++)
                    {
                        // A path that is a direct child of an ancestor is accepted before defs
                        // elements at the same level are examined.
                        if (currentNode.ChildNodes[nodeCounter].Name.Value == "path")
                        {
                            string idAttribute = null;
                            bool lockAhandleFound = currentNode.ChildNodes[nodeCounter].Attributes.TryGetValue(id, out idAttribute);

                            // test for matched fragment id
                            if (idAttribute == value)
                            {
                                // found
                                filter = currentNode.ChildNodes[nodeCounter];
                                // Stops scanning this ancestor's children at the first direct
                                // match.
                                break;
                            }
                        }

                        // found defs node
                        if (currentNode.ChildNodes[nodeCounter].Name.Value == "defs")
                        {
                            // loop each child node
                            Core.Xml.XmlNode defsNode = currentNode.ChildNodes[nodeCounter];
                            for (int defCounter = 0; defCounter < defsNode.ChildNodes.Count; defCounter++)
                            {
                                string idAttribute = null;
                                bool lockAhandleFound = defsNode.ChildNodes[defCounter].Attributes.TryGetValue(id, out idAttribute);

                                // Name and id are tested in one condition here, with the same
                                // effect as the nested test in AttachToolbar.
                                if (defsNode.ChildNodes[defCounter].Name.Value == "path" && idAttribute == value)
                                {
                                    // found
                                    filter = defsNode.ChildNodes[defCounter];
                                    // Leaves only the defs loop, so a later matching path under
                                    // the same ancestor can replace this one.
                                    break;
                                }
                            }
                        }
                    }
                    // The nearest ancestor with any match ends the climb.
                    if (filter != null)
                    {
                        break;
                    }
                }
            }

            // return fetched node or null
            return filter;
        }
        #endregion

        #region internal static double UnregisterConfig(XmlNode previousFilter, XmlName firstValues)
        /// <summary>
        /// Gets the opacity value.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The attribute name.</param>
        /// <returns>The opacity value.</returns>
        internal static double UnregisterConfig(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues)
        {
            // default value is 1 - opaque
            double result = 1;

            // UnregisterConfig gets the opacity text through ResolveMenu, so an opacity set on an
            // ancestor, in style or in CSS applies here. The text is parsed with the invariant
            // culture, and a trailing "%" divides by 100: "50%" → 50 / 100 = 0.5, and "0.25" →
            // 0.25 / 1 = 0.25. Missing, empty or unparsable text gives 1.
            string value = ResolveMenu(previousFilter, firstValues);
            // ResolveMenu returns "" for an unset property, so this test leaves the default of 1
            // in place.
            if (!string.IsNullOrEmpty(value))
            {
                // default number factor is 1.0
                double factor = 1;

                // test for percentage notation
                if (value.EndsWith("%"))
                {
                    // percentage is specified
                    factor = 100;

                    // removed percent character because it will be converted to double
                    value = value.Substring(0, value.Length - 1);
                }

                // convert it, note that the type of value string is InvariantCulture based
                if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
                {
                    // default value is 1 - opaque
                    result = 1;
                }
                else
                {
                    // divide result to factor
                    result /= factor;
                }
            }

            // return extracted value or default
            return result;
        }
        #endregion

        #region internal static PdfImage FreePane(XmlNode previousFilter, XmlName firstValues, string lockHandle)
        /// <summary>
        /// Gets image.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The attribute name.</param>
        /// <param name="lockHandle">The node type name.</param>
        /// <returns>The specified image.</returns>
        internal static Graphics.PdfImage FreePane(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues, string lockHandle)
        {
            // set return value to default
            Graphics.PdfImage image = null;
            // FreePane decodes only inline images. The attribute named firstValues must hold a
            // "data:image/…" URI whose header contains ";base64". A PNG header gives PdfPngImage;
            // "image/jpeg" or "image/jpg" gives PdfJpegImage. Any other source, including external
            // file references, yields null. A decoded image can then get a soft mask taken from a
            // referenced mask element.
            Core.Xml.XmlName maskAttributeName = new Core.Xml.XmlName("mask");

            // extract image source
            string value = null;
            // Read straight from the node, not through ResolveMenu, so an image source is never
            // inherited from an ancestor or taken from CSS.
            if (previousFilter.Attributes.TryGetValue(firstValues, out value))
            {
                // handle embedd image source
                if (value.StartsWith("data:image/"))
                {
                    // The first comma separates header from payload: "data:image/png;base64,…"
                    // splits into "data:image/png;base64" and the base64 text. Without a comma
                    // nothing is decoded.
                    int tokenIndex = value.IndexOf(',');

                    // found header and data separator
                    if (tokenIndex != -1)
                    {
                        // The header keeps the "data:" prefix. The MIME tests below search inside
                        // it rather than comparing the whole text.
                        string headerPart = value.Substring(0, tokenIndex);
                        // Everything after the first comma is treated as the payload, including
                        // any further commas.
                        string dataPart = value.Substring(tokenIndex + 1);

                        // image should be base64 encoded
                        if (headerPart.IndexOf(";base64") != -1)
                        {
                            // Convert.FromBase64String throws FormatException for a malformed
                            // payload, and nothing here catches it. The stream is handed to the
                            // image class that is chosen.
                            System.IO.Stream stream = new System.IO.MemoryStream(Convert.FromBase64String(dataPart));

                            // test image is supported
                            if (headerPart.IndexOf("image/png") != -1)
                            {
                                // supports png image
                                image = new Graphics.PdfPngImage(stream);
                            }
                            // This is a separate if, not else-if; the header text alone decides
                            // the class. If neither MIME type appears, the image stays null even
                            // though the payload was decoded.
                            if (headerPart.IndexOf("image/jpeg") != -1 || headerPart.IndexOf("image/jpg") != -1)
                            {
                                // support jpg image
                                image = new Graphics.PdfJpegImage(stream);
                            }
                        }
                    }
                }
            }

            // Masks are looked up only for an image that decoded.
            if (image != null)
            {
                // does svg image has mask attribute set?
                Core.Xml.XmlNode maskNode = AttachToolbar(previousFilter, maskAttributeName, "mask");
                // AttachToolbar resolves the node's mask reference, which may be inherited or come
                // from style or CSS, to an element named "mask".
                if (maskNode != null)
                {
                    // test mask node has child node
                    if (maskNode.ChildNodes.Count > 0)
                    {
                        // test child node is image node
                        if (maskNode.ChildNodes[0].Name.Value == "image")
                        {
                            // try to alpha converter
                            Graphics.PdfImage alphaConverter = FreePane(maskNode.ChildNodes[0], firstValues, lockHandle);
                            // The mask's first child is decoded with the same attribute name by
                            // calling this method again. It must therefore also be an inline
                            // base64 PNG or JPEG, and it can get its own mask the same way.
                            if (alphaConverter != null)
                            {
                                // Only 8-bit components are accepted for the alpha channel.
                                if (alphaConverter.BitsPerComponent == 8)
                                {
                                    // A single color component means a one-channel image. That
                                    // image becomes the soft mask; any other image is dropped and
                                    // the base image is returned without a mask.
                                    if (alphaConverter.ColorSpace.ColorComponentCount == 1)
                                    {
                                        // use the image as alpha channel
                                        image.Mask = new Graphics.PdfSoftMask(alphaConverter);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The result is null, an image without a mask, or an image with Mask set.
            return image;
        }
        #endregion

        #region internal static Core.Xml.XmlNode DeleteNetwork(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues)
        /// <summary>
        /// Gets node.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The node name.</param>
        /// <returns>The specified node.</returns>
        internal static Core.Xml.XmlNode DeleteNetwork(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues)
        {
            // The public entry starts the recursion with an empty visited set. Cycle detection is
            // limited to one top-level lookup and does not carry over between calls.
            return DeleteNetwork(previousFilter, firstValues, new HashSet<Core.Xml.XmlNode>());
        }

        /// <summary>
        /// Gets node, following fallback references only to nodes not visited yet.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The node name.</param>
        /// <param name="visitedNodes">The gradient nodes already resolved.</param>
        /// <returns>The specified node.</returns>
        private static Core.Xml.XmlNode DeleteNetwork(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues, HashSet<Core.Xml.XmlNode> visitedNodes)
        {
            // set return value to default
            Core.Xml.XmlNode filter = null;
            // DeleteNetwork finds a radialGradient or linearGradient whose id matches the node's
            // own attribute. It looks at direct children of each ancestor and inside defs
            // children, nearest ancestor first. If the found gradient has a fallback-ref, the
            // gradient it refers to is resolved the same way and returned instead, after the
            // referring gradient's geometry attributes are copied onto it. visitedNodes ends the
            // recursion when a chain loops back on itself.
            Core.Xml.XmlName id = new Core.Xml.XmlName("id");

            // Stays null when the node lacks the attribute, which skips the search and the
            // fallback handling.
            string value = null;

            // test node has attributes and resource value
            if (previousFilter.Attributes.TryGetValue(firstValues, out value))
            {
                // test for url syntax
                if (value.StartsWith("url(#"))
                {
                    // "url(#g1)" → "#g1".
                    value = value.Substring(4, value.Length - 5);
                }
                if (value.StartsWith("#"))
                {
                    // "#g1" → "g1".
                    value = value.Substring(1);
                }

                // loop through each ancestor node of defs node
                for (Core.Xml.XmlNode currentNode = previousFilter.ParentNode; currentNode != null; currentNode = currentNode.ParentNode)
                {
                    // loop each child node of current node
                    for (int nodeCounter = 0; nodeCounter < currentNode.ChildNodes.Count; nodeCounter++)
                    {
                        // Both gradient kinds are accepted. InsertNetwork later chooses the
                        // builder by the element name of the returned node.
                        if (currentNode.ChildNodes[nodeCounter].Name.Value == "radialGradient" || currentNode.ChildNodes[nodeCounter].Name.Value == "linearGradient")
                        {
                            string idAttribute = null;
                            // A gradient without an id cannot match, since value is not null here.
                            bool lockAhandleFound = currentNode.ChildNodes[nodeCounter].Attributes.TryGetValue(id, out idAttribute);

                            // test for matched fragment id
                            if (idAttribute == value)
                            {
                                // found
                                filter = currentNode.ChildNodes[nodeCounter];
                                // The first direct gradient child with the id ends the scan of
                                // this ancestor.
                                break;
                            }
                        }

                        // found defs node
                        if (currentNode.ChildNodes[nodeCounter].Name.Value == "defs")
                        {
                            // loop each child node
                            Core.Xml.XmlNode defsNode = currentNode.ChildNodes[nodeCounter];
                            for (int defCounter = 0; defCounter < defsNode.ChildNodes.Count; defCounter++)
                            {
                                string idAttribute = null;
                                // The id is fetched before the name is checked, but only gradient
                                // elements can produce a match.
                                bool lockAhandleFound = defsNode.ChildNodes[defCounter].Attributes.TryGetValue(id, out idAttribute);

                                // Other elements inside defs, such as paths or masks with the same
                                // id, are ignored.
                                if (defsNode.ChildNodes[defCounter].Name.Value == "radialGradient" || defsNode.ChildNodes[defCounter].Name.Value == "linearGradient")
                                {
                                    // test for matched fragment id
                                    if (idAttribute == value)
                                    {
                                        // found
                                        filter = defsNode.ChildNodes[defCounter];
                                        // Leaves only the defs loop. A later matching gradient
                                        // under the same ancestor can still replace filter.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The nearest ancestor with a match ends the climb.
                    if (filter != null)
                    {
                        break;
                    }
                }
            }

            // HashSet.Add returns false for a gradient already resolved in this chain, so a chain
            // that loops returns that gradient without following its fallback-ref again. Example:
            // A refers to B and B back to A. The third lookup finds A, Add fails, A is returned
            // there, and both outer levels then return A too.
            if (filter != null && visitedNodes.Add(filter))
            {
                // The fallback-ref value is looked up with the same method, using this attribute
                // as the reference, so it may be written as "url(#id)" or "#id".
                Core.Xml.XmlName fixationAttributeName = new Core.Xml.XmlName("fallback-ref");
                // A gradient without fallback-ref is returned as found.
                if (filter.Attributes.ContainsKey(fixationAttributeName))
                {
                    // The gradient itself becomes the starting node, so the fallback target is
                    // searched among the gradient's own ancestors and their defs.
                    Core.Xml.XmlNode fixationFilter = DeleteNetwork(filter, fixationAttributeName, visitedNodes);
                    // A missing target means no attributes are copied.
                    if (fixationFilter != null)
                    {
                        // Copies geometry and units from the referring gradient onto the target,
                        // overwriting the target's values in place. Inner recursion levels copy
                        // first and outer levels last. In a chain A → B → C, values set on A
                        // therefore override those from B on the returned C. Names the source
                        // lacks are not touched.
                        ToggleBuilder(filter, fixationFilter, new[]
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
                                                                  "cy"
                                                              });
                    }
                    // The fallback result replaces the found gradient, so the returned node comes
                    // from the end of the chain, and so do the stops DisconnectPartition reads
                    // from it. When the fallback target cannot be found, this assignment makes the
                    // result null.
                    filter = fixationFilter;
                }
            }

            // return fetched node or null
            return filter;
        }
        #endregion

        #region private static void ToggleBuilder(XmlNode previousFilter, XmlNode firstValues, string[] lockHandle)
        /// <summary>
        /// Handles toggle attribute.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The node name.</param>
        /// <param name="lockHandle">The node names.</param>
        private static void ToggleBuilder(Core.Xml.XmlNode previousFilter, Core.Xml.XmlNode firstValues, string[] lockHandle)
        {
            // ToggleBuilder copies each listed attribute from previousFilter, the source, to
            // firstValues, the target. A name present on the source overwrites the target's value;
            // a name the source lacks leaves the target as it was. Order in lockHandle does not
            // matter, since each name is copied on its own.
            for (int counter = 0; counter < lockHandle.Length; counter++)
            {
                // A new XmlName is built for each name, for both the lookup and the write.
                Core.Xml.XmlName name = new Core.Xml.XmlName(lockHandle[counter]);
                // Only attributes the source actually has are copied.
                if (previousFilter.Attributes.ContainsKey(name))
                {
                    firstValues.Attributes[name] = previousFilter.Attributes[name];
                }
            }
        }
        #endregion

        #region internal static PdfColor InsertNetwork(XmlNode previousFilter, XmlName firstValues, PdfVisualRectangle lockHandle, PdfColor nextPath)
        /// <summary>
        /// Gets node.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The node name.</param>
        /// <param name="lockHandle">The rectangle.</param>
        /// <param name="nextPath">The default color.</param>
        /// <returns>The specified color.</returns>
        internal static Graphics.PdfColor InsertNetwork(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues, Graphics.PdfVisualRectangle lockHandle, Graphics.PdfColor nextPath)
        {
            // default value always returned if gradient node does not exists
            Graphics.PdfColor result = nextPath;

            // always return default value or defined node
            Core.Xml.XmlNode gradientNode = DeleteNetwork(previousFilter, firstValues);
            // InsertNetwork returns nextPath unless a gradient resolves. A radialGradient node
            // goes to SearchDeployment and a linearGradient node to ClonePackage, with lockHandle
            // as the rectangle that objectBoundingBox values are mapped into. DisposeMenuItem
            // passes null as the default, so a reference to a missing gradient yields no color at
            // all.
            if (gradientNode != null)
            {
                // DeleteNetwork returns only these two element names, so at most one of the two
                // branches runs.
                if (gradientNode.Name.Value == "radialGradient")
                {
                    // The result is a pattern color built from the gradient's geometry and stops.
                    result = SearchDeployment(gradientNode, lockHandle);
                }
                if (gradientNode.Name.Value == "linearGradient")
                {
                    // Replaces the default in the same way for the other gradient name.
                    result = ClonePackage(gradientNode, lockHandle);
                }
            }

            // return value
            return result;
        }
        #endregion

        #region private static PdfColor SearchDeployment(XmlNode previousFilter, PdfVisualRectangle firstValues)
        /// <summary>
        /// Fills the rectangle with linear gradient.
        /// </summary>
        /// <param name="previousFilter">The gradient description.</param>
        /// <param name="firstValues">The rectangle.</param>
        private static Graphics.PdfColor SearchDeployment(Core.Xml.XmlNode previousFilter, Graphics.PdfVisualRectangle firstValues)
        {
            // linear gradient
            double x1 = SplitVector(previousFilter, new Core.Xml.XmlName("x1"), 0);
            // SearchDeployment builds an axial shading from x1, y1, x2 and y2, read with
            // SplitVector; the defaults run from (0, 0) to (1, 1). With objectBoundingBox units
            // the values are fractions of the rectangle. For Left 10, Top 20, Width 200 and Height
            // 100, the defaults become (10, 20) → (210, 120). With any other unit text the numbers
            // are used as given.
            double y1 = SplitVector(previousFilter, new Core.Xml.XmlName("y1"), 0);
            double x2 = SplitVector(previousFilter, new Core.Xml.XmlName("x2"), 1);
            // The defaults are used only when an attribute is missing on the gradient itself.
            // Values copied from a referring gradient by FormatTemplate or DeleteNetwork count as
            // present.
            double y2 = SplitVector(previousFilter, new Core.Xml.XmlName("y2"), 1);

            string unitType = "objectBoundingBox";
            // An out argument is always assigned by the callee, so the preset text cannot survive
            // a failed lookup. The next line puts it back.
            if (!previousFilter.Attributes.TryGetValue(new Core.Xml.XmlName("gradientUnits"), out unitType))
            {
                unitType = "objectBoundingBox";
            }

            // Only the exact text "objectBoundingBox" triggers the mapping. "userSpaceOnUse" and
            // any other text keep the raw values.
            if (unitType == "objectBoundingBox")
            {
                // x values scale with Width and are offset by Left.
                x1 = (firstValues.Left) + (firstValues.Width) * x1;
                // y values scale with Height and are offset by Top.
                y1 = (firstValues.Top) + (firstValues.Height) * y1;
                x2 = (firstValues.Left) + (firstValues.Width) * x2;
                y2 = (firstValues.Top) + (firstValues.Height) * y2;
            }

            // create pattern color
            PdfFunctions.PdfFunction function = DisconnectPartition(previousFilter);

            // Both ends extend, so points before the start or past the end take the end colors
            // instead of staying unpainted. The shading is wrapped as pattern → pattern color
            // space → pattern color. DisposeMenuItem recognizes the result by its Pattern color
            // space type and makes a pattern pen or brush from it.
            return new Graphics.PdfPatternColor(new Graphics.PdfPatternColorSpace(new Graphics.PdfShadingPattern(new Graphics.PdfAxialShading() { ExtendStart = true, ExtendEnd = true, ColorSpace = Graphics.PdfRgbColorSpace.Instance, Function = function, StartPoint = new Graphics.PdfPoint(x1, y1), EndPoint = new Graphics.PdfPoint(x2, y2) })));
        }
        #endregion

        #region private static PdfColor ClonePackage(XmlNode previousFilter, PdfVisualRectangle firstValues)
        /// <summary>
        /// Fills the rectangle with radial gradient.
        /// </summary>
        /// <param name="previousFilter">The gradient description.</param>
        /// <param name="firstValues">The rectangle.</param>
        private static Graphics.PdfColor ClonePackage(Core.Xml.XmlNode previousFilter, Graphics.PdfVisualRectangle firstValues)
        {
            // radial gradient
            double x1 = SplitVector(previousFilter, new Core.Xml.XmlName("fx"), 0);
            // ClonePackage builds a radial shading. The start circle has radius 0 at (cx, cy),
            // default (1, 1); the end circle has radius r, default 0.5, at (fx, fy), default (0,
            // 0). The function's parameter runs from 0 at the start circle to 1 at the end circle,
            // so stop offset 0 sits at (cx, cy).
            double y1 = SplitVector(previousFilter, new Core.Xml.XmlName("fy"), 0);
            // r is read with the same SplitVector rules as the coordinates.
            double r = SplitVector(previousFilter, new Core.Xml.XmlName("r"), 0.5);
            double x2 = SplitVector(previousFilter, new Core.Xml.XmlName("cx"), 1);
            double y2 = SplitVector(previousFilter, new Core.Xml.XmlName("cy"), 1);

            string unitType = "objectBoundingBox";
            // The out argument is always overwritten, which is why the next line restores the
            // default when the attribute is missing.
            if (!previousFilter.Attributes.TryGetValue(new Core.Xml.XmlName("gradientUnits"), out unitType))
            {
                unitType = "objectBoundingBox";
            }

            // Only the exact text "objectBoundingBox" maps the values into the rectangle.
            if (unitType == "objectBoundingBox")
            {
                x1 = (firstValues.Left) + (firstValues.Width) * x1;
                y1 = (firstValues.Top) + (firstValues.Height) * y1;
                // r is scaled by Width and offset by Left, the same formula used for x
                // coordinates.
                r = (firstValues.Left) + (firstValues.Width) * r;
                x2 = (firstValues.Left) + (firstValues.Width) * x2;
                // cy maps with Top and Height like the other y values.
                y2 = (firstValues.Top) + (firstValues.Height) * y2;
            }

            // The stops are read from the gradient node after any fallback chain has been
            // resolved.
            PdfFunctions.PdfFunction function = DisconnectPartition(previousFilter);

            // create pattern color
            return new Graphics.PdfPatternColor(new Graphics.PdfPatternColorSpace(new Graphics.PdfShadingPattern(new Graphics.PdfRadialShading() { ExtendStart = true, ExtendEnd = true, ColorSpace = Graphics.PdfRgbColorSpace.Instance, Function = function, StartCircleCenter = new Graphics.PdfPoint(x2, y2), StartCircleRadius = 0, EndCircleCenter = new Graphics.PdfPoint(x1, y1), EndCircleRadius = r })));
        }
        #endregion

        #region private static PdfFunction DisconnectPartition(XmlNode previousFilter)
        /// <summary>
        /// Creates a function object.
        /// </summary>
        /// <param name="previousFilter">The gradient description.</param>
        /// <returns>The function object.</returns>
        private static PdfFunctions.PdfFunction DisconnectPartition(Core.Xml.XmlNode previousFilter)
        {
            // return value
            PdfFunctions.PdfFunction function = null;

            // create function
            List<double> boundary = new List<double>();
            // DisconnectPartition turns the gradient's child nodes into a PDF function on the
            // domain 0..1. Each child gives an offset and a stop-color, and the lists are padded
            // so they start at 0 and end at 1. Two entries then give one linear exponential
            // function; more give a stitching function made of linear pieces. Every child is read
            // as a stop whatever its name, and the node needs at least one child, since
            // boundary[0] is read without a check.
            List<Graphics.PdfColor> colors = new List<Graphics.PdfColor>();

            // create multi segments function
            bool percentageNotations = false;
            // Stops are used in document order, without sorting.
            for (int counter = 0; counter < previousFilter.ChildNodes.Count; counter++)
            {
                // Each child is read directly, so offset and stop-color must be on the stop's own
                // attributes.
                Core.Xml.XmlNode node = previousFilter.ChildNodes[counter];

                // get offset
                double offset = SplitVector(node, new Core.Xml.XmlName("offset"), 0, out percentageNotations);
                // SplitVector resets the percent flag on each call, so one stop's "%" does not
                // carry over to the next. "50%" gives 50 / 100 = 0.5, and "0.5" stays 0.5.
                if (percentageNotations)
                {
                    offset = offset / 100.0;
                }
                // A stop without an offset contributes 0.
                boundary.Add(offset);

                // get color
                Graphics.PdfColor color = OrderServer(node, new Core.Xml.XmlName("stop-color"), Graphics.PdfRgbColor.Black);
                // Missing or unrecognized color text gives black, the default passed here.
                colors.Add(color);
            }

            // make boundary from 0..1 and duplicate end color
            if (boundary[0] > 0)
            {
                // A first offset above 0 is padded: stops 0.2 red and 0.8 blue make boundary [0,
                // 0.2, 0.8, 1].
                boundary.Insert(0, 0);
                // Repeating the first color keeps the area before the first stop a solid color. In
                // the example, colors become [red, red, blue, blue].
                colors.Insert(0, colors[0]);
            }
            // A last offset below 1 gets a closing entry at 1.
            if (boundary[boundary.Count - 1] < 1)
            {
                boundary.Add(1);
                // Repeating the last color keeps the area after the last stop solid.
                colors.Add(colors[colors.Count - 1]);
            }

            // Exactly two entries remain for one stop at offset 0 or 1, or for stops exactly at 0
            // and 1. A single stop at 0 becomes [0, 1] with its color repeated.
            if (boundary.Count == 2)
            {
                // Exponent 1 makes the change linear, from C0 at 0 to C1 at 1. C0 and C1 take the
                // ChangeMenu value of the two colors.
                function = new PdfFunctions.PdfExponentialFunction() { Exponent = 1, Domain = new double[] { 0, 1 }, C0 = colors[0].ChangeMenu, C1 = colors[1].ChangeMenu };
            }
            else
            {
                // create single segment function
                PdfFunctions.PdfStitchingFunction stichingFunction = new PdfFunctions.PdfStitchingFunction();

                // set boundary
                stichingFunction.Domain = new double[] { 0, 1 };
                // Collects the Encode pairs, one pair per piece.
                List<double> endcode = new List<double>();
                // One piece per adjacent pair of entries: four entries give three pieces.
                for (int counter = 0; counter < colors.Count - 1; counter++)
                {
                    PdfFunctions.PdfExponentialFunction colorFunction = new PdfFunctions.PdfExponentialFunction();

                    // set boundary
                    colorFunction.Exponent = 1;
                    // Each piece works on 0..1. The [0, 1] Encode pair maps that piece's
                    // sub-interval of the stitching domain onto this range.
                    colorFunction.Domain = new double[] { 0, 1 };

                    // setup colours
                    colorFunction.C0 = colors[counter].ChangeMenu;
                    // Piece i blends from color i to color i + 1, so adjacent pieces meet at the
                    // same color at each boundary.
                    colorFunction.C1 = colors[counter + 1].ChangeMenu;

                    // add single segment function
                    stichingFunction.Functions.Add(colorFunction);

                    endcode.Add(0);
                    // Two values per piece, so three pieces give Encode [0, 1, 0, 1, 0, 1].
                    endcode.Add(1);
                }

                // set encode
                stichingFunction.Encode = endcode.ToArray();

                // set bounds
                boundary.RemoveAt(boundary.Count - 1);
                // Bounds hold only the interior boundaries, one fewer than the pieces. After both
                // removals, [0, 0.2, 0.8, 1] becomes [0.2, 0.8].
                boundary.RemoveAt(0);
                // These bounds split 0..1 into [0, 0.2], [0.2, 0.8] and [0.8, 1] for the three
                // pieces.
                stichingFunction.Bounds = boundary.ToArray();

                function = stichingFunction;
            }

            // Always a function object; the two branches cover every count of two or more.
            return function;
        }
        #endregion

        #region internal static void DisposeMenuItem(XmlNode previousFilter, XmlName firstValues, XmlName lockHandle, PdfVisualRectangle nextPath, out PdfPen childManager, out PdfBrush variableDisposed)
        /// <summary>
        /// Gets the stroke and fill property values.
        /// </summary>
        /// <param name="previousFilter">The node to process.</param>
        /// <param name="firstValues">The stroke property name.</param>
        /// <param name="lockHandle">The fill property name.</param>
        /// <param name="nextPath">The rectangle.</param>
        /// <param name="childManager">The stroke property value.</param>
        /// <param name="variableDisposed">The fill property value.</param>
        internal static void DisposeMenuItem(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues, Core.Xml.XmlName lockHandle, Graphics.PdfVisualRectangle nextPath, out Graphics.PdfPen childManager, out Graphics.PdfBrush variableDisposed)
        {
            // set return value to default
            Graphics.PdfColor strokeColor = null;

            // extract/create stroke object
            string strokeValue = ResolveMenu(previousFilter, firstValues);

            // test for url syntax
            if (strokeValue.StartsWith("url(#"))
            {
                // extracts stroke from various gradient types: linear, radial
                strokeColor = InsertNetwork(previousFilter, firstValues, nextPath, null);
            }
            else
            {
                // DisposeMenuItem builds the pen and brush for one node. Stroke and fill text come
                // from ResolveMenu, so they may be inherited or set in style or CSS. A "url(#"
                // value becomes a gradient pattern; other text goes to ResolveConnection. For
                // stroke the default is null, so missing text, empty text and "none" all give no
                // pen.
                strokeColor = ResolveConnection(strokeValue, null);
            }

            // fetch stroke width attribute
            string strokeWidthValue = ResolveMenu(previousFilter, new Core.Xml.XmlName("stroke-width"));
            // Stroke width is 1 when absent. Otherwise InsertResource parses it, unit suffixes
            // included; "1.5" gives 1.5.
            double factor = 1;
            // ResolveMenu returns "" for an unset property, so Length is 0 and the default stays.
            if (strokeWidthValue.Length > 0)
            {
                // default stroke width is unit size
                factor = InsertResource(strokeWidthValue, factor);
            }

            // fetch stroke line cap attribute
            string strokeLineCapValue = ResolveMenu(previousFilter, new Core.Xml.XmlName("stroke-linecap"));
            // Flat stays for "butt" and for any text ProcessBookmark does not recognize.
            Graphics.PdfLineCap strokeLineCap = Graphics.PdfLineCap.Flat;
            if (strokeLineCapValue.Length > 0)
            {
                // default stroke line cap style is butt
                strokeLineCap = ProcessBookmark(strokeLineCapValue, strokeLineCap);
            }

            // fetch stroke line join attribute
            string strokeLineJoinValue = ResolveMenu(previousFilter, new Core.Xml.XmlName("stroke-linejoin"));
            // Miter stays for "miter", "initial" and any unrecognized text.
            Graphics.PdfLineJoin strokeLineJoin = Graphics.PdfLineJoin.Miter;
            if (strokeLineJoinValue.Length > 0)
            {
                // default stroke line join style is miter
                strokeLineJoin = PublishIcon(strokeLineJoinValue, strokeLineJoin);
            }

            // extract dash offset
            string strokeDashOffsetValue = ResolveMenu(previousFilter, new Core.Xml.XmlName("stroke-dashoffset"));
            // The dash phase is 0 when stroke-dashoffset is absent.
            double strokeDashPhase = 0;
            // The offset is parsed as a plain invariant-culture number, with no unit handling.
            if (strokeDashOffsetValue.Length > 0)
            {
                // ignores the result, but  value contains the converted offset
                double.TryParse(strokeDashOffsetValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out strokeDashPhase);
            }

            // extract dash pattern
            string strokeDashArrayValue = ResolveMenu(previousFilter, new Core.Xml.XmlName("stroke-dasharray"));
            // null when no dasharray is set, which tells the pen that no dash pattern applies.
            double[] strokeDashPattern = null;
            if (strokeDashArrayValue.Length > 0)
            {
                List<double> pattern = new List<double>(8);
                // Separators may be commas, spaces or both. "5, 3" splits into "5", "" and "3";
                // the empty piece fails to parse and is skipped, giving [5, 3].
                string[] array = strokeDashArrayValue.Split(new[] { ',', ' ' });
                double value = 0;
                for (int counter = 0; counter < array.Length; counter++)
                {
                    // Each token is parsed on its own with plain invariant-culture rules. Tokens
                    // that do not parse, such as "5px", are left out without affecting the others.
                    if (double.TryParse(array[counter], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                    {
                        pattern.Add(value);
                    }
                }
                // If every token fails to parse, the result is an empty array rather than null.
                strokeDashPattern = pattern.ToArray();
            }
            // create return value
            if (strokeColor != null && factor != 0)
            {
                // Gradient colors carry a Pattern color space and need PdfPatternPen; any other
                // color space gets a plain PdfPen. The width becomes the pen's line width.
                childManager = (strokeColor.ColorSpace.Type != Graphics.PdfColorSpaceType.Pattern) ? new Graphics.PdfPen(strokeColor, factor) : new Graphics.PdfPatternPen(strokeColor as Graphics.PdfPatternColor, factor);
                // The pen was just created, so the settings below are always applied on this
                // branch.
                if (childManager != null)
                {
                    // Cap, join and dash settings travel with the pen, so a caller needs only the
                    // returned object.
                    childManager.LineCap = strokeLineCap;
                    childManager.LineJoin = strokeLineJoin;
                    childManager.DashOffset = strokeDashPhase;
                    // null leaves the pen without a dash pattern; an array, even an empty one, is
                    // passed on as parsed.
                    childManager.DashPattern = strokeDashPattern;
                }
            }
            else
            {
                // No stroke color, or a stroke width of 0, means the caller gets no pen.
                childManager = null;
            }

            // Fill defaults to black, so a node with no fill anywhere in its ancestry or CSS is
            // still painted.
            Graphics.PdfColor fillColor = Graphics.PdfRgbColor.Black;

            // extract/create fill object
            string fillValue = ResolveMenu(previousFilter, lockHandle);

            // test for url syntax
            if (fillValue.StartsWith("url(#"))
            {
                // always return default value or defined node
                fillColor = InsertNetwork(previousFilter, lockHandle, nextPath, null);
            }
            else
            {
                // Empty text keeps black and "none" gives null, which suppresses the brush. Named,
                // hex and rgb() colors replace black, and unrecognized text keeps it.
                fillColor = ResolveConnection(fillValue, Graphics.PdfRgbColor.Black);
            }

            // add opacity value for fill color
            string fillOpacityValue = ResolveMenu(previousFilter, new Core.Xml.XmlName("fill-opacity"));
            // fill-opacity is resolved through ResolveMenu as well, so it can be inherited.
            if (fillOpacityValue.Length > 0)
            {
                // Starts at 1, so fill is kept unless parsing yields exactly 0.
                double opacity = 1;
                // get opacity
                if (!double.TryParse(fillOpacityValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out opacity))
                {
                    // Unparsable text counts as 1 and keeps the fill.
                    opacity = 1;
                }

                // check opacity to skip fill color
                if (opacity == 0)
                {
                    // skip fill
                    fillColor = null;
                }
            }

            // A null fill gives no brush. A Pattern color space gives PdfPatternBrush, and any
            // other color gives PdfBrush.
            variableDisposed = (fillColor != null) ? (fillColor.ColorSpace.Type != Graphics.PdfColorSpaceType.Pattern) ? new Graphics.PdfBrush(fillColor) : new Graphics.PdfPatternBrush(fillColor as Graphics.PdfPatternColor) : null;
        }
        #endregion

        #region internal static PdfLineCap ProcessBookmark(string previousFilter, PdfLineCap firstValues)
        /// <summary>
        /// Converts to line cap style.
        /// </summary>
        /// <param name="previousFilter">The text value.</param>
        /// <param name="firstValues">The default value, if conversion failed.</param>
        /// <returns>The line cap style value.</returns>
        internal static Graphics.PdfLineCap ProcessBookmark(string previousFilter, Graphics.PdfLineCap firstValues)
        {
            // ProcessBookmark maps exact, case-sensitive text. "round" and "square" change the
            // cap; any other text, "butt" included, returns the default the caller passed. A null
            // string matches no case label and also returns the default.
            switch (previousFilter)
            {
                // round
                case "round":
                {
                    // "round" sets PdfLineCap.Round.
                    firstValues = Graphics.PdfLineCap.Round;
                    break;
                }
                // square
                case "square":
                {
                    // "square" sets PdfLineCap.Square.
                    firstValues = Graphics.PdfLineCap.Square;
                    break;
                }
            }
            // Holds either the mapped cap or the untouched default.
            return firstValues;
        }
        #endregion

        #region internal static PdfLineJoin PublishIcon(string previousFilter, PdfLineJoin firstValues)
        /// <summary>
        /// Converts a text value to line join style.
        /// </summary>
        /// <param name="previousFilter">The text value.</param>
        /// <param name="firstValues">The default value, if conversion failed.</param>
        internal static Graphics.PdfLineJoin PublishIcon(string previousFilter, Graphics.PdfLineJoin firstValues)
        {
            // PublishIcon maps exact, case-sensitive text to a line join. "round" and "bevel"
            // change it. "miter" and "initial" reach an empty case and keep the default, just like
            // unknown text.
            switch (previousFilter)
            {
                // miter
                case "miter":
                // Sharing the empty body with "miter" means "initial" returns whatever default the
                // caller passed, which is Miter in DisposeMenuItem.
                case "initial":
                {
                        // do nothing
                        break;
                    }
                // round
                case "round":
                {
                    // "round" sets PdfLineJoin.Round.
                    firstValues = Graphics.PdfLineJoin.Round;
                    break;
                }
                // bevel
                case "bevel":
                {
                    // "bevel" sets PdfLineJoin.Bevel.
                    firstValues = Graphics.PdfLineJoin.Bevel;
                    break;
                }
            }
            // Holds either the mapped join or the untouched default.
            return firstValues;
        }
        #endregion

        #region internal static double InsertResource(string previousFilter, double firstValues)
        /// <summary>
        /// Return numeric value of a numeric text.
        /// </summary>
        /// <param name="previousFilter">The numeric text.</param>
        /// <param name="firstValues">The default value, if conversion failed.</param>
        /// <returns>The value.</returns>
        internal static double InsertResource(string previousFilter, double firstValues)
        {
            // Delegates to the three-argument overload and drops the percent flag through the
            // discard.
            return InsertResource(previousFilter, 0, out _);
        }
        #endregion
        
        #region internal static double InsertResource(string previousFilter, double firstValues, out bool lockHandle)
        /// <summary>
        /// Return numeric value of a numeric text.
        /// </summary>
        /// <param name="previousFilter">The numeric text.</param>
        /// <param name="firstValues">The default value, if conversion failed.</param>
        /// <param name="lockHandle">Returns true if value is specified in percentage.</param>
        /// <returns>The value.</returns>
        internal static double InsertResource(string previousFilter, double firstValues, out bool lockHandle)
        {
            // InsertResource trims the text, strips a trailing "%" and sets lockHandle, then
            // strips at most one two-letter unit suffix and multiplies the parsed number by that
            // suffix's factor. Examples: "10%" → 10 with lockHandle true; "2cm" → 2 ×
            // 2.834645669291339 ≈ 5.669; "1in" → 28.346456692913385; "3pt" → 216; "4mm" → 4; plain
            // "12" → 12. Callers such as DisconnectPartition divide by 100 themselves when
            // lockHandle is true.
            lockHandle = false;

            // result is passed as TryParse's out argument below, which always writes it.
            double result = firstValues;

            // 1 when no suffix matches, so plain numbers come back unscaled.
            double factor = 1;

            // trim ocasional white spaces
            previousFilter = previousFilter.Trim();

            // get last character that can indicate
            if (previousFilter.EndsWith("%"))
            {
                // The percent sign does not scale the number; only the flag tells the caller.
                factor = 1;

                lockHandle = true;

                // Removing "%" first lets the unit tests below see the number's own ending.
                previousFilter = previousFilter.Substring(0, previousFilter.Length - 1);
            }
            // The suffixes form an else-if chain tested in this order, so only one suffix is
            // removed.
            if (previousFilter.EndsWith("in"))
            {
                // inch

                factor = 28.346456692913385;

                // "1in" → "1", later multiplied by 28.346456692913385.
                previousFilter = previousFilter.Substring(0, previousFilter.Length - 2);
            }
            else if (previousFilter.EndsWith("cm"))
            {
                // centimeter

                factor = 2.834645669291339;

                // "2cm" → "2", later multiplied by 2.834645669291339.
                previousFilter = previousFilter.Substring(0, previousFilter.Length - 2);
            }
            else if (previousFilter.EndsWith("pt"))
            {
                // point

                factor = 72;

                // "3pt" → "3", later multiplied by 72.
                previousFilter = previousFilter.Substring(0, previousFilter.Length - 2);
            }
            else if (previousFilter.EndsWith("pc"))
            {
                // pica 
                // 12 pt

                factor = 1;

                // "pc" is stripped and the number is kept as written.
                previousFilter = previousFilter.Substring(0, previousFilter.Length - 2);
            }
            else if (previousFilter.EndsWith("mm") || previousFilter.EndsWith("em"))
            {
                // em
                // millimeter 

                factor = 1;

                // "mm" and "em" are stripped and the number is kept as written: "4mm" → 4.
                previousFilter = previousFilter.Substring(0, previousFilter.Length - 2);
            }

            // NumberStyles.Float with the invariant culture makes "." the only decimal separator
            // and accepts signs and exponents: "1e2" reads as 100.
            double.TryParse(previousFilter, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result);

            // The factor is applied only after parsing, so "2cm" ends as 2 × 2.834645669291339.
            return result * factor;
        }
        #endregion

        #region internal static double SplitVector(XmlNode previousFilter, XmlName firstValues, double lockHandle)
        /// <summary>
        /// Return numeric value of a numeric text.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The attribute.</param>
        /// <param name="lockHandle">The value, if conversion failed.</param>
        /// <returns>The value.</returns>
        internal static double SplitVector(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues, double lockHandle)
        {
            // Holds the flag the four-argument overload must write; it is then dropped.
            bool percentageNotations = false;
            // Same lookup and conversion as the overload below, without reporting percentages.
            return SplitVector(previousFilter, firstValues, lockHandle, out percentageNotations);
        }
        #endregion
        
        #region internal static double SplitVector(XmlNode previousFilter, XmlName firstValues, double lockHandle, out bool nextPath)
        /// <summary>
        /// Return numeric value of a numeric text.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The attribute.</param>
        /// <param name="lockHandle">The value, if conversion failed.</param>
        /// <param name="nextPath">Returns true if value is specified as percentage.</param>
        /// <returns>The value.</returns>
        internal static double SplitVector(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues, double lockHandle, out bool nextPath)
        {
            // SplitVector reads the attribute from the node itself only, with no inheritance,
            // style or CSS. When the attribute is absent it returns lockHandle unchanged and
            // reports no percentage. Present text goes through InsertResource, so units and "%"
            // behave as described there.
            nextPath = false;
            // The default survives only when the attribute is missing.
            double result = lockHandle;

            string value = null;
            if (previousFilter.Attributes.TryGetValue(firstValues, out value))
            {
                // InsertResource writes nextPath too, so "40%" returns 40 with nextPath true.
                result = InsertResource(value, lockHandle, out nextPath);
            }

            return result;
        }
        #endregion

        #region internal static double[] OrderBuilder(XmlNode previousFilter, XmlName firstValues, double[] lockHandle)
        /// <summary>
        /// Converts a text separated by whitespace to an array of double values.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The attribute.</param>
        /// <param name="lockHandle">The value, if conversion failed.</param>
        /// <returns>An array of double values.</returns>
        internal static double[] OrderBuilder(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues, double[] lockHandle)
        {
            // return default
            double[] values = lockHandle;

            // OrderBuilder returns the default array itself, not a copy, when the attribute is
            // absent. Present text is split on spaces and semicolons and each token is converted
            // with InsertResource, so units apply per token. The result length equals the token
            // count; repeated separators create empty tokens that still take a slot, so "1  2"
            // gives three entries.
            string value = null;
            if (previousFilter.Attributes.TryGetValue(firstValues, out value))
            {
                // No empty-entry removal, so a trailing separator also adds a slot.
                string[] array = value.Split(new[] { ' ', ';' });

                // create array of double values
                values = new double[array.Length];

                for (int counter = 0; counter < array.Length; counter++)
                {
                    // Each token is trimmed and unit-converted on its own, so "1cm 2" gives
                    // 2.834645669291339 and 2.
                    values[counter] = InsertResource(array[counter], double.NaN);
                }
            }

            // Either a fresh array sized to the tokens or the caller's default.
            return values;
        }
        #endregion

        #region internal static PdfColor OrderServer(XmlNode previousFilter, XmlName firstValues, PdfColor lockHandle)
        /// <summary>
        /// Extracts and creates a color object.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The attribute.</param>
        /// <param name="lockHandle">The default color value.</param>
        /// <returns>The color object.</returns>
        internal static Graphics.PdfColor OrderServer(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues, Graphics.PdfColor lockHandle)
        {
            // OrderServer reads the color text from the node's own attribute only. If it is
            // absent, the default is returned.
            Graphics.PdfColor result = lockHandle;
            string value = null;
            if (previousFilter.Attributes.TryGetValue(firstValues, out value))
            {
                // The default goes to ResolveConnection too, so "" and unknown names keep it,
                // while "none" gives null.
                result = ResolveConnection(value, result);
            }
            // Can be null when the text was "none" or the default passed in was null.
            return result;
        }
        #endregion

        #region internal static PdfColor ResolveConnection(string previousFilter, PdfColor firstValues)
        /// <summary>
        /// Extracts and creates a color object.
        /// </summary>
        /// <param name="previousFilter">The text color description.</param>
        /// <param name="firstValues">The default color value.</param>
        /// <returns>The color object.</returns>
        internal static Graphics.PdfColor ResolveConnection(string previousFilter, Graphics.PdfColor firstValues)
        {
            // default value
            Graphics.PdfColor result = firstValues;

            // ResolveConnection trims the text and dispatches on it. "none" → null; "" → the
            // default; "#…" → hex; "rgb(…" → decimal channels; anything else → the named-color
            // table, where unknown names return the default. Matching is case-sensitive, so "Red"
            // and "RGB(0,0,0)" fall back to the default.
            previousFilter = previousFilter.Trim();
            switch (previousFilter)
            {
                // "none" overrides the default with null, which callers read as "paint nothing".
                case "none":
                    {
                        // default value is null
                        result = null;
                        break;
                    }
                // Empty text, including text that was only whitespace before trimming, keeps the
                // caller's default.
                case "":
                    {
                        // default value is firstValues
                        break;
                    }
                // Covers hex, rgb() and named colors.
                default:
                    {
                        // hex number in RGB color or function
                        if (previousFilter.StartsWith("#"))
                        {
                            // hexadecimal value "#FF0000" or hex short value "#FF0"
                            int r = 0, g = 0, b = 0;

                            // Exactly seven characters ("#RRGGBB") means two hex digits per
                            // channel. Any other length is read as one digit per channel, from
                            // positions 1 to 3, so the text must have at least four characters.
                            int hexDigits = (previousFilter.Length == 7) ? 2 : 1;

                            // A channel that fails hex parsing ends as 0, because TryParse always
                            // assigns its out value.
                            bool convertedColor = int.TryParse(previousFilter.Substring(1, hexDigits), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out r);
                            bool convertedColor2 = int.TryParse(previousFilter.Substring(1 + hexDigits, hexDigits), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out g);
                            bool convertedColor3 = int.TryParse(previousFilter.Substring(1 + 2 * hexDigits, hexDigits), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out b);

                            // Short form doubles each digit to fill the byte.
                            if (hexDigits == 1)
                            {
                                // "#F80" → 0xF × 16 + 0xF = 255, 0x8 × 16 + 0x8 = 136, 0 → (255,
                                // 136, 0).
                                r = (r * 0x10) + r;
                                g = (g * 0x10) + g;
                                b = (b * 0x10) + b;
                            }

                            // The channel values become an RGB color through byte casts.
                            result = new Graphics.PdfRgbColor((byte)r, (byte)g, (byte)b);
                        }
                        // test for rgb(255, 0, 0) color description
                        else if (previousFilter.StartsWith("rgb("))
                        {
                            // 0..255,0..255,0..255
                            previousFilter = previousFilter.Substring(3);
                            // Substring(3) removed "rgb", and these two calls delete every
                            // parenthesis: "rgb(255, 0, 0)" → "(255, 0, 0)" → "255, 0, 0".
                            previousFilter = previousFilter.Replace("(", "");
                            previousFilter = previousFilter.Replace(")", "");

                            // Split on commas, dropping empty entries. A form with only spaces,
                            // such as "rgb(255 0 0)", gives one component, so the color stays at
                            // the default.
                            string[] components = previousFilter.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // Exactly three components are needed; "rgb(1,2)" or four values keep
                            // the default.
                            if (components.Length == 3)
                            {
                                int red = 0, green = 0, blue = 0;
                                // NumberStyles.Integer accepts the spaces the split leaves, such
                                // as " 0". A percentage like "50%" does not parse, so that channel
                                // becomes 0.
                                bool convertedColor = int.TryParse(components[0], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out red);
                                bool convertedColor2 = int.TryParse(components[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out green);
                                bool convertedColor3 = int.TryParse(components[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out blue);

                                // The parsed integers are cast to byte as they are, with no range
                                // check before the cast.
                                result = new Graphics.PdfRgbColor((byte)red, (byte)green, (byte)blue);
                            }
                        }
                        else
                        {
                            // Extended set of named colors
                            switch (previousFilter)
                            {
                                // Names must match exactly in lowercase; each entry sets fixed RGB
                                // channel values. A name missing from this table leaves result at
                                // the caller's default.
                                case "aliceblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF0, (byte)0xF8, (byte)0xFF);
                                        break;
                                    }
                                case "antiquewhite":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFA, (byte)0xEB, (byte)0xD7);
                                        break;
                                    }
                                case "aqua":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0xFF, (byte)0xFF);
                                        break;
                                    }
                                case "aquamarine":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x7F, (byte)0xFF, (byte)0xD4);
                                        break;
                                    }
                                case "azure":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF0, (byte)0xFF, (byte)0xFF);
                                        break;
                                    }
                                case "beige":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF5, (byte)0xF5, (byte)0xDC);
                                        break;
                                    }
                                case "bisque":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xE4, (byte)0xC4);
                                        break;
                                    }
                                case "black":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0x00, (byte)0x00);
                                        break;
                                    }
                                case "blanchedalmond":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xEB, (byte)0xCD);
                                        break;
                                    }
                                case "blue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0x00, (byte)0xFF);
                                        break;
                                    }
                                case "blueviolet":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x8A, (byte)0x2B, (byte)0xE2);
                                        break;
                                    }
                                case "brown":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xA5, (byte)0x2A, (byte)0x2A);
                                        break;
                                    }
                                case "burlywood":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xDE, (byte)0xB8, (byte)0x87);
                                        break;
                                    }
                                case "cadetblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x5F, (byte)0x9E, (byte)0xA0);
                                        break;
                                    }
                                case "chartreuse":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x7F, (byte)0xFF, (byte)0x00);
                                        break;
                                    }
                                case "chocolate":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xD2, (byte)0x69, (byte)0x1E);
                                        break;
                                    }
                                case "coral":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0x7F, (byte)0x50);
                                        break;
                                    }
                                case "cornflowerblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x64, (byte)0x95, (byte)0xED);
                                        break;
                                    }
                                case "cornsilk":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xF8, (byte)0xDC);
                                        break;
                                    }
                                case "crimson":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xDC, (byte)0x14, (byte)0x3C);
                                        break;
                                    }
                                case "cyan":
                                    {
                                        // Same channel values as "aqua".
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0xFF, (byte)0xFF);
                                        break;
                                    }
                                case "darkblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0x00, (byte)0x8B);
                                        break;
                                    }
                                case "darkcyan":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0x8B, (byte)0x8B);
                                        break;
                                    }
                                case "darkgoldenrod":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xB8, (byte)0x86, (byte)0x0B);
                                        break;
                                    }
                                case "darkgray":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xA9, (byte)0xA9, (byte)0xA9);
                                        break;
                                    }
                                case "darkgreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0x64, (byte)0x00);
                                        break;
                                    }
                                // Same values as "darkgray"; both spellings are listed.
                                case "darkgrey":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xA9, (byte)0xA9, (byte)0xA9);
                                        break;
                                    }
                                case "darkkhaki":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xBD, (byte)0xB7, (byte)0x6B);
                                        break;
                                    }
                                case "darkmagenta":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x8B, (byte)0x00, (byte)0x8B);
                                        break;
                                    }
                                case "darkolivegreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x55, (byte)0x6B, (byte)0x2F);
                                        break;
                                    }
                                case "darkorange":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0x8C, (byte)0x00);
                                        break;
                                    }
                                case "darkorchid":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x99, (byte)0x32, (byte)0xCC);
                                        break;
                                    }
                                case "darkred":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x8B, (byte)0x00, (byte)0x00);
                                        break;
                                    }
                                case "darksalmon":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xE9, (byte)0x96, (byte)0x7A);
                                        break;
                                    }
                                case "darkseagreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x8F, (byte)0xBC, (byte)0x8F);
                                        break;
                                    }
                                case "darkslateblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x48, (byte)0x3D, (byte)0x8B);
                                        break;
                                    }
                                case "darkslategray":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x2F, (byte)0x4F, (byte)0x4F);
                                        break;
                                    }
                                case "darkslategrey":
                                    {
                                        // Same values as "darkslategray".
                                        result = new Graphics.PdfRgbColor((byte)0x2F, (byte)0x4F, (byte)0x4F);
                                        break;
                                    }
                                case "darkturquoise":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0xCE, (byte)0xD1);
                                        break;
                                    }
                                case "darkviolet":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x94, (byte)0x00, (byte)0xD3);
                                        break;
                                    }
                                case "deeppink":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0x14, (byte)0x93);
                                        break;
                                    }
                                case "deepskyblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0xBF, (byte)0xFF);
                                        break;
                                    }
                                case "dimgray":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x69, (byte)0x69, (byte)0x69);
                                        break;
                                    }
                                case "dimgrey":
                                    {
                                        // Same values as "dimgray".
                                        result = new Graphics.PdfRgbColor((byte)0x69, (byte)0x69, (byte)0x69);
                                        break;
                                    }
                                case "dodgerblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x1E, (byte)0x90, (byte)0xFF);
                                        break;
                                    }
                                case "firebrick":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xB2, (byte)0x22, (byte)0x22);
                                        break;
                                    }
                                case "floralwhite":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xFA, (byte)0xF0);
                                        break;
                                    }
                                case "forestgreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x22, (byte)0x8B, (byte)0x22);
                                        break;
                                    }
                                case "fuchsia":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0x00, (byte)0xFF);
                                        break;
                                    }
                                case "gainsboro":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xDC, (byte)0xDC, (byte)0xDC);
                                        break;
                                    }
                                case "ghostwhite":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF8, (byte)0xF8, (byte)0xFF);
                                        break;
                                    }
                                case "gold":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xD7, (byte)0x00);
                                        break;
                                    }
                                case "goldenrod":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xDA, (byte)0xA5, (byte)0x20);
                                        break;
                                    }
                                case "gray":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x80, (byte)0x80, (byte)0x80);
                                        break;
                                    }
                                case "green":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0x80, (byte)0x00);
                                        break;
                                    }
                                case "greenyellow":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xAD, (byte)0xFF, (byte)0x2F);
                                        break;
                                    }
                                case "grey":
                                    {
                                        // Same values as "gray".
                                        result = new Graphics.PdfRgbColor((byte)0x80, (byte)0x80, (byte)0x80);
                                        break;
                                    }
                                case "honeydew":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF0, (byte)0xFF, (byte)0xF0);
                                        break;
                                    }
                                case "hotpink":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0x69, (byte)0xB4);
                                        break;
                                    }
                                case "indianred":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xCD, (byte)0x5C, (byte)0x5C);
                                        break;
                                    }
                                case "indigo":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x4B, (byte)0x00, (byte)0x82);
                                        break;
                                    }
                                case "ivory":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xFF, (byte)0xF0);
                                        break;
                                    }
                                case "khaki":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF0, (byte)0xE6, (byte)0x8C);
                                        break;
                                    }
                                case "lavender":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xE6, (byte)0xE6, (byte)0xFA);
                                        break;
                                    }
                                case "lavenderblush":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xF0, (byte)0xF5);
                                        break;
                                    }
                                case "lawngreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x7C, (byte)0xFC, (byte)0x00);
                                        break;
                                    }
                                case "lemonchiffon":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xFA, (byte)0xCD);
                                        break;
                                    }
                                case "lightblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xAD, (byte)0xD8, (byte)0xE6);
                                        break;
                                    }
                                case "lightcoral":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF0, (byte)0x80, (byte)0x80);
                                        break;
                                    }
                                case "lightcyan":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xE0, (byte)0xFF, (byte)0xFF);
                                        break;
                                    }
                                case "lightgoldenrodyellow":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFA, (byte)0xFA, (byte)0xD2);
                                        break;
                                    }
                                case "lightgray":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xD3, (byte)0xD3, (byte)0xD3);
                                        break;
                                    }
                                case "lightgreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x90, (byte)0xEE, (byte)0x90);
                                        break;
                                    }
                                case "lightgrey":
                                    {
                                        // Same values as "lightgray".
                                        result = new Graphics.PdfRgbColor((byte)0xD3, (byte)0xD3, (byte)0xD3);
                                        break;
                                    }
                                case "lightpink":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xB6, (byte)0xC1);
                                        break;
                                    }
                                case "lightsalmon":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xA0, (byte)0x7A);
                                        break;
                                    }
                                case "lightseagreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x20, (byte)0xB2, (byte)0xAA);
                                        break;
                                    }
                                case "lightskyblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x87, (byte)0xCE, (byte)0xFA);
                                        break;
                                    }
                                case "lightslategray":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x77, (byte)0x88, (byte)0x99);
                                        break;
                                    }
                                case "lightslategrey":
                                    {
                                        // Same values as "lightslategray".
                                        result = new Graphics.PdfRgbColor((byte)0x77, (byte)0x88, (byte)0x99);
                                        break;
                                    }
                                case "lightsteelblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xB0, (byte)0xC4, (byte)0xDE);
                                        break;
                                    }
                                case "lightyellow":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xFF, (byte)0xE0);
                                        break;
                                    }
                                case "lime":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0xFF, (byte)0x00);
                                        break;
                                    }
                                case "limegreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x32, (byte)0xCD, (byte)0x32);
                                        break;
                                    }
                                case "linen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFA, (byte)0xF0, (byte)0xE6);
                                        break;
                                    }
                                case "magenta":
                                    {
                                        // Same values as "fuchsia".
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0x00, (byte)0xFF);
                                        break;
                                    }
                                case "maroon":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x80, (byte)0x00, (byte)0x00);
                                        break;
                                    }
                                case "mediumaquamarine":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x66, (byte)0xCD, (byte)0xAA);
                                        break;
                                    }
                                case "mediumblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0x00, (byte)0xCD);
                                        break;
                                    }
                                case "mediumorchid":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xBA, (byte)0x55, (byte)0xD3);
                                        break;
                                    }
                                case "mediumpurple":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x93, (byte)0x70, (byte)0xDB);
                                        break;
                                    }
                                case "mediumseagreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x3C, (byte)0xB3, (byte)0x71);
                                        break;
                                    }
                                case "mediumslateblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x7B, (byte)0x68, (byte)0xEE);
                                        break;
                                    }
                                case "mediumspringgreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0xFA, (byte)0x9A);
                                        break;
                                    }
                                case "mediumturquoise":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x48, (byte)0xD1, (byte)0xCC);
                                        break;
                                    }
                                case "mediumvioletred":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xC7, (byte)0x15, (byte)0x85);
                                        break;
                                    }
                                case "midnightblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x19, (byte)0x19, (byte)0x70);
                                        break;
                                    }
                                case "mintcream":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF5, (byte)0xFF, (byte)0xFA);
                                        break;
                                    }
                                case "mistyrose":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xE4, (byte)0xE1);
                                        break;
                                    }
                                case "moccasin":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xE4, (byte)0xB5);
                                        break;
                                    }
                                case "navajowhite":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xDE, (byte)0xAD);
                                        break;
                                    }
                                case "navy":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0x00, (byte)0x80);
                                        break;
                                    }
                                case "oldlace":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFD, (byte)0xF5, (byte)0xE6);
                                        break;
                                    }
                                case "olive":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x80, (byte)0x80, (byte)0x00);
                                        break;
                                    }
                                case "olivedrab":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x6B, (byte)0x8E, (byte)0x23);
                                        break;
                                    }
                                case "orange":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xA5, (byte)0x00);
                                        break;
                                    }
                                case "orangered":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0x45, (byte)0x00);
                                        break;
                                    }
                                case "orchid":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xDA, (byte)0x70, (byte)0xD6);
                                        break;
                                    }
                                case "palegoldenrod":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xEE, (byte)0xE8, (byte)0xAA);
                                        break;
                                    }
                                case "palegreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x98, (byte)0xFB, (byte)0x98);
                                        break;
                                    }
                                case "paleturquoise":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xAF, (byte)0xEE, (byte)0xEE);
                                        break;
                                    }
                                case "palevioletred":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xDB, (byte)0x70, (byte)0x93);
                                        break;
                                    }
                                case "papayawhip":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xEF, (byte)0xD5);
                                        break;
                                    }
                                case "peachpuff":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xDA, (byte)0xB9);
                                        break;
                                    }
                                case "peru":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xCD, (byte)0x85, (byte)0x3F);
                                        break;
                                    }
                                case "pink":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xC0, (byte)0xCB);
                                        break;
                                    }
                                case "plum":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xDD, (byte)0xA0, (byte)0xDD);
                                        break;
                                    }
                                case "powderblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xB0, (byte)0xE0, (byte)0xE6);
                                        break;
                                    }
                                case "purple":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x80, (byte)0x00, (byte)0x80);
                                        break;
                                    }
                                case "red":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0x00, (byte)0x00);
                                        break;
                                    }
                                case "rosybrown":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xBC, (byte)0x8F, (byte)0x8F);
                                        break;
                                    }
                                case "royalblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x41, (byte)0x69, (byte)0xE1);
                                        break;
                                    }
                                case "saddlebrown":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x8B, (byte)0x45, (byte)0x13);
                                        break;
                                    }
                                case "salmon":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFA, (byte)0x80, (byte)0x72);
                                        break;
                                    }
                                case "sandybrown":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF4, (byte)0xA4, (byte)0x60);
                                        break;
                                    }
                                case "seagreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x2E, (byte)0x8B, (byte)0x57);
                                        break;
                                    }
                                case "seashell":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xF5, (byte)0xEE);
                                        break;
                                    }
                                case "sienna":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xA0, (byte)0x52, (byte)0x2D);
                                        break;
                                    }
                                case "silver":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xC0, (byte)0xC0, (byte)0xC0);
                                        break;
                                    }
                                case "skyblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x87, (byte)0xCE, (byte)0xEB);
                                        break;
                                    }
                                case "slateblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x6A, (byte)0x5A, (byte)0xCD);
                                        break;
                                    }
                                case "slategray":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x70, (byte)0x80, (byte)0x90);
                                        break;
                                    }
                                case "slategrey":
                                    {
                                        // Same values as "slategray".
                                        result = new Graphics.PdfRgbColor((byte)0x70, (byte)0x80, (byte)0x90);
                                        break;
                                    }
                                case "snow":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xFA, (byte)0xFA);
                                        break;
                                    }
                                case "springgreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0xFF, (byte)0x7F);
                                        break;
                                    }
                                case "steelblue":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x46, (byte)0x82, (byte)0xB4);
                                        break;
                                    }
                                case "tan":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xD2, (byte)0xB4, (byte)0x8C);
                                        break;
                                    }
                                case "teal":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x00, (byte)0x80, (byte)0x80);
                                        break;
                                    }
                                case "thistle":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xD8, (byte)0xBF, (byte)0xD8);
                                        break;
                                    }
                                case "tomato":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0x63, (byte)0x47);
                                        break;
                                    }
                                case "turquoise":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x40, (byte)0xE0, (byte)0xD0);
                                        break;
                                    }
                                case "violet":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xEE, (byte)0x82, (byte)0xEE);
                                        break;
                                    }
                                case "wheat":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF5, (byte)0xDE, (byte)0xB3);
                                        break;
                                    }
                                case "white":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xFF, (byte)0xFF);
                                        break;
                                    }
                                case "whitesmoke":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xF5, (byte)0xF5, (byte)0xF5);
                                        break;
                                    }
                                case "yellow":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0xFF, (byte)0xFF, (byte)0x00);
                                        break;
                                    }
                                case "yellowgreen":
                                    {
                                        result = new Graphics.PdfRgbColor((byte)0x9A, (byte)0xCD, (byte)0x32);
                                        break;
                                    }
                            }
                        }

                        // Leaves the outer switch with whatever the chosen branch set. An unknown
                        // name, or an rgb() form without three components, keeps the default.
                        break;
                    }
            }

            // null only for "none" or when the default passed in was null.
            return result;
        }
        #endregion

        // Methods

        #region internal static Dictionary<string, string> UpdatePath(string previousFilter)
        /// <summary>
        /// Creates a dictionary object with style values.
        /// </summary>
        /// <param name="previousFilter">The text to convert.</param>
        /// <returns>The dictionary object.</returns>
        internal static Dictionary<string, string> UpdatePath(string previousFilter)
        {
            // UpdatePath turns "name: value; name: value" text into a dictionary. Entries are
            // split on ";" and then on ":"; names and values are trimmed, empty names (such as
            // after a trailing ";") are skipped, and a repeated name keeps its last value. Each
            // non-empty entry must contain a colon, since componenets[1] is read without a check.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // "fill: red; stroke: blue;" gives "fill: red", " stroke: blue" and "".
            string[] array = previousFilter.Split(new[] { ';' });
            string name = "";
            for (int counter = 0; counter < array.Length; counter++)
            {
                // Only the part between the first and second colon becomes the value.
                string[] componenets = array[counter].Split(new[] { ':' });
                name = componenets[0].Trim();
                // Skips the empty piece after a trailing ";" and whitespace-only entries.
                if (name != "")
                {
                    // The indexer replaces earlier values, so "fill:red;fill:blue" keeps "blue".
                    dictionary[name] = componenets[1].Trim();
                }
            }
            // A new dictionary on every call; an empty input gives an empty dictionary.
            return dictionary;
        }
        #endregion

        #region internal static PdfMatrix ChangeDrive(XmlNode previousFilter, XmlName firstValues)
        /// <summary>
        /// Extracts transform and creates a matrix object.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The attribute name.</param>
        /// <returns>The matrix object.</returns>
        internal static Graphics.PdfMatrix ChangeDrive(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues)
        {
            // default value always null, because identity matrix is not specified and basic pdf content stream allows to omit cm operator with identity matrix.
            Graphics.PdfMatrix matrix = null;

            // ChangeDrive returns null when the attribute is absent. Otherwise it creates a
            // PdfMatrix and applies each recognized operation in the order written. Splitting on
            // parentheses gives alternating command and argument items: "translate(50) rotate(30)"
            // → "translate", "50", " rotate", "30". Unknown commands such as skewX still consume
            // their argument item but change nothing.
            string value = null;
            if (previousFilter.Attributes.TryGetValue(firstValues, out value))
            {
                // create normalized transform
                // (transform)="translate(50) rotate(30)"
                matrix = new Graphics.PdfMatrix();

                // Empty items are removed, so "a()b" style gaps do not shift the command/argument
                // pairing.
                string[] array = value.Split(new[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                // Steps by two and stops before a trailing item that has no argument after it.
                for (int counter = 0; counter < array.Length - 1; counter += 2)
                {
                    // Trimming removes the spaces between one ")" and the next command name.
                    string command = array[counter].Trim();

                    switch (command)
                    {
                        case "translate":
                            {
                                // translate(<tx> [<ty>])
                                string[] values = array[counter + 1].Trim().Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                                // translate arguments go through InsertResource, so unit suffixes
                                // apply.
                                double x = InsertResource(values[0], 0);
                                double y = 0;
                                if (values.Length > 1)
                                {
                                    // Without a second value ty stays 0: "translate(50)" → (50,
                                    // 0).
                                    y = InsertResource(values[1], 0);
                                }

                                // Applied to the accumulated matrix, in the written order.
                                matrix.Translate(x, y);
                                break;
                            }
                        case "rotate":
                            {
                                // rotate(<rotate-angle>)
                                string[] values = array[counter + 1].Trim().Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                                // The angle is passed to Rotate as written, with no unit handling.
                                double angle = 0;

                                // convert it, note that the type of values[0] string is InvariantCulture based
                                double.TryParse(values[0].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out angle);

                                // Only the first value is used; any extra values in the argument
                                // list are ignored.
                                matrix.Rotate(angle);
                                break;
                            }
                        case "scale":
                            {
                                // scale(<sx> [<sy>])
                                string[] values = array[counter + 1].Trim().Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                                // sx is overwritten by TryParse below.
                                double sx = 1;
                                double.TryParse(values[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sx);
                                // A single scale value applies to both axes: "scale(2)" → (2, 2).
                                double sy = sx;
                                if (values.Length > 1)
                                {
                                    // sy is overwritten by the TryParse call on the next line.
                                    sy = 1;
                                    double.TryParse(values[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sy);
                                }

                                // Non-uniform scales such as "scale(2 3)" give (2, 3).
                                matrix.Scale(sx, sy);
                                break;
                            }
                        case "matrix":
                            {
                                // The SVG value "matrix(a b c d e f)" maps to the PDF matrix [a b c d e f].
                                string[] values = array[counter + 1].Trim().Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                                // All six values are read without a length check, so matrix() must
                                // list six numbers.
                                double a = 1;
                                double.TryParse(values[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out a);
                                // b, c, e and f go through InsertResource and accept unit
                                // suffixes, while a and d use plain parsing.
                                double b = InsertResource(values[1], 0);
                                double c = InsertResource(values[2], 0);
                                double d = 1;
                                double.TryParse(values[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d);
                                double e = InsertResource(values[4], 0);
                                double f = InsertResource(values[5], 0);

                                // Combined with the accumulated matrix in written order, like the
                                // other operations.
                                matrix.Multiply(new Graphics.PdfMatrix(a, b, c, d, e, f));
                                break;
                            }
                    }
                }
            }

            // null, or the combined matrix when the attribute was present.
            return matrix;
        }
        #endregion
        
        #region internal static string ResolveMenu(XmlNode previousFilter, XmlName firstValues)
        /// <summary>
        /// Gets node.
        /// </summary>
        /// <param name="previousFilter">The node.</param>
        /// <param name="firstValues">The node name.</param>
        /// <returns>The specified node.</returns>
        internal static string ResolveMenu(Core.Xml.XmlNode previousFilter, Core.Xml.XmlName firstValues)
        {
            // set return value to default
            string value = "";
            // ResolveMenu looks up a presentation property, starting at the node and climbing to
            // the root. At each node the sources, highest precedence first, are the attribute
            // itself, the node's Style dictionary, the CSS rule for "." plus the whole class text,
            // and the CSS rule for the element name. The first node that supplies the property
            // ends the climb. The result is "" rather than null when nothing is found, which
            // callers such as DisposeMenuItem rely on when they call StartsWith or Length.
            Dictionary<string, string> properties = new Dictionary<string, string>();
            // Built once and reused for every ancestor's class lookup.
            Core.Xml.XmlName className = new Core.Xml.XmlName("class");

            // loop through each ancestor node of node
            for (Core.Xml.XmlNode currentNode = previousFilter; currentNode != null; currentNode = currentNode.ParentNode)
            {
                // fetch property value
                if (currentNode.Attributes.TryGetValue(firstValues, out value))
                {
                    // test property has value
                    properties[firstValues.Value] = value;
                }

                // fetch property from style attribute
                Dictionary<string, string> dictionary = currentNode.Style;
                // Nodes whose Style is null contribute nothing from this source.
                if (dictionary != null)
                {
                    // All style entries are collected, not just the requested one; only
                    // firstValues.Value is read at the end of each step.
                    foreach (KeyValuePair<string, string> pair in dictionary)
                    {
                        // test property has value
                        if (!properties.ContainsKey(pair.Key))
                        {
                            // ContainsKey keeps a value already taken from a higher-precedence
                            // source, such as the node's own attribute, from being replaced.
                            properties[pair.Key] = pair.Value;
                        }
                    }
                }

                // test document is valid and has css properties
                if (currentNode.Document.Css != null)
                {
                    // fetch class selector
                    string classValue = null;
                    // class="a b" is looked up as ".a b", so a rule matches only when the whole
                    // class text equals its selector name.
                    if (currentNode.Attributes.TryGetValue(className, out classValue))
                    {
                        // test class property is defined
                        if (currentNode.Document.Css.ContainsKey("." + classValue))
                        {
                            // override property value
                            foreach (KeyValuePair<string, string> pair in currentNode.Document.Css["." + classValue])
                            {
                                // test property has value
                                if (!properties.ContainsKey(pair.Key))
                                {
                                    // Class rules rank below the attribute and style, but above
                                    // element rules.
                                    properties[pair.Key] = pair.Value;
                                }
                            }
                        }
                    }

                    // fetch css value
                    if (currentNode.Document.Css.ContainsKey(currentNode.Name.Value))
                    {
                        // override property value
                        foreach (KeyValuePair<string, string> pair in currentNode.Document.Css[currentNode.Name.Value])
                        {
                            // test property has value
                            if (!properties.ContainsKey(pair.Key))
                            {
                                // Element rules, keyed by the plain element name such as "path",
                                // have the lowest precedence.
                                properties[pair.Key] = pair.Value;
                            }
                        }
                    }
                }

                // test attribure has value
                if (properties.TryGetValue(firstValues.Value, out value))
                {
                    // found attribute
                    break;
                }
            }

            // test if value is not initialized
            if (value == null)
            {
                // value is empty
                value = "";
            }

            // Never null: either the first value found or "".
            return value;
        }
        #endregion

        #region internal static double[] ChangeMenu(PdfPoint previousFilter, PdfPoint firstValues, double lockHandle, double nextPath, double childManager, bool variableDisposed, bool urlPosition)
        /// <summary>
        /// Converts the endpoint specified in current point CP and end point EP parameters into an matrix and vector values.
        /// </summary>
        /// <param name="previousFilter">The start point (x,y). Where x and y specified as numbers.</param>
        /// <param name="firstValues">The end point (x,y). Where x and y specified as numbers.</param>
        /// <param name="lockHandle">The radius in x dimension. Where rx specified as number.</param>
        /// <param name="nextPath">The radius in y dimension. Where ry specified as number.</param>
        /// <param name="childManager">The x-axis-rotation. Where x-axis-rotation is the rotation of the ellipse in degree.</param>
        /// <param name="variableDisposed">The large-arc-flag. Where the value specified as either 0 or 1.</param>
        /// <param name="urlPosition">The sweep-flag. Where the value specified as either 0 or 1.</param>
        /// <returns>An array of double numbers indicating parameters. The first and second elements indicate radius. The thrird and fourth elements indicate the X and Y coordinates of center point.  The fifth elements indicates angle of arc in radians and the sixth element indicates angle extend. </returns>
        internal static double[] ChangeMenu(Graphics.PdfPoint previousFilter, Graphics.PdfPoint firstValues, double lockHandle, double nextPath, double childManager, bool variableDisposed, bool urlPosition)
        {
            // ChangeMenu turns an SVG elliptical arc from endpoint form (start, end, radii, x-axis
            // rotation in degrees, large-arc and sweep flags) into center form. It returns [rx,
            // ry, cx, cy, start angle, sweep angle], with radii enlarged if needed and both angles
            // in degrees. Worked example: from (0,0) to (2,0) with rx = ry = 1, rotation 0,
            // large-arc false and sweep true gives [1, 1, 1, 0, 180, 180].
            double[] array = new double[6];

            double x1 = previousFilter.X;
            double y1 = previousFilter.Y;
            double x2 = firstValues.X;
            // The endpoints are used as plain numbers; nothing here depends on earlier path state.
            double y2 = firstValues.Y;

            // Copied from http://www.w3.org/TR/svg-implnote/#ArcParameterizationAlternatives
            double dx2 = (x1 - x2) / 2;
            // Half the chord vector; in the example dx2 = −1 and dy2 = 0.
            double dy2 = (y1 - y2) / 2;
            // The x-axis rotation arrives in degrees and is converted to radians for Math.Cos and
            // Math.Sin.
            double phi = childManager * Math.PI / 180d;
            double cosphi = Math.Cos(phi);
            double sinphi = Math.Sin(phi);

            double x1p = (cosphi * dx2 + sinphi * dy2);
            // Rotating by −phi expresses the start point in the ellipse's own axes, relative to
            // the chord midpoint; the example gives (−1, 0).
            double y1p = (-sinphi * dx2 + cosphi * dy2);

            // Step compute (cx, cy)
            lockHandle = Math.Abs(lockHandle);
            // Radii are used as absolute values, so negative input behaves like positive.
            nextPath = Math.Abs(nextPath);
            double rx2 = lockHandle * lockHandle;
            double ry2 = nextPath * nextPath;
            double x1p2 = x1p * x1p;
            double y1p2 = y1p * y1p;
            // Measures whether the radii can reach both endpoints. A value of 1 means the chord
            // just fits, as in the example: (−1)²/1 + 0 = 1.
            double leftFrame = (x1p2 / rx2) + (y1p2 / ry2);

            // Radii too small for the chord are scaled up by √leftFrame until the ellipse just
            // fits. From (0,0) to (4,0) with radius 1, leftFrame = 4 and both radii become 2.
            if (leftFrame > 1)
            {
                // Equation (A16)
                lockHandle = Math.Sqrt(leftFrame) * lockHandle;
                // Both radii scale by the same factor, which keeps the ellipse's aspect ratio.
                nextPath = Math.Sqrt(leftFrame) * nextPath;

                // Update value
                rx2 = lockHandle * lockHandle;
                // The squares must be recomputed, or the radicand below would use the old radii.
                ry2 = nextPath * nextPath;
            }

            // Equation (A14)
            double childCommitState = (variableDisposed == urlPosition) ? (-1) : (1);

            // Equation (A17)
            double leftSafearea = ((rx2 * ry2) - rx2 * y1p2 - ry2 * x1p2) / (rx2 * y1p2 + ry2 * x1p2);
            // Rounding can push the radicand slightly below 0 when the radii were just enlarged;
            // clamping to 0 keeps Math.Sqrt from returning NaN. In the example the radicand is 0,
            // which puts the center on the chord. The sign taken from the two flags (−1 when they
            // are equal, +1 otherwise) selects one of the two possible centers.
            leftSafearea = (leftSafearea < 0) ? (0) : (leftSafearea);

            // Equation (A15)
            double radical = childCommitState * Math.Sqrt(leftSafearea);

            // Step compute .. equation (F.6.5.2)
            double cxp = radical * (lockHandle * y1p / nextPath);
            // The center in the rotated frame. In the example both parts are 0, since the radical
            // is 0.
            double cyp = radical * -(nextPath * x1p / lockHandle);

            // Step transform back Equation (F.6.6.1)
            double cx = (x1 + x2) / 2;
            // The chord midpoint, (1, 0) in the example.
            double cy = (y1 + y2) / 2;

            double cxm = cx + (cosphi * cxp - sinphi * cyp);
            // Rotating back by +phi and adding the midpoint gives the real center, (1, 0) in the
            // example.
            double cym = cy + (sinphi * cxp + cosphi * cyp);

            // Step compute .. equation (F.6.5.4)
            double ux = (x1p - cxp);
            // u points from the center to the start point in the rotated frame; the example gives
            // u = (−1, 0).
            double uy = (y1p - cyp);
            double vx = (-x1p - cxp);
            // v points from the center to the end point; the example gives v = (1, 0).
            double vy = (-y1p - cyp);

            // Step compute the angle start theta
            double cosTheta1 = 0;

            // Equation (F.6.5.4)
            double n = Math.Sqrt(ux * ux + uy * uy);
            // The cosine of u's angle against the x-axis is ux divided by u's length n.
            cosTheta1 = ux;
            // The sign follows uy, which gives the full range −180..180. In the example uy = 0
            // gives +acos(−1) = π.
            double startAngle = ((uy < 0) ? (-1) : (1)) * Math.Acos(cosTheta1 / n);
            // Converted to degrees: π → 180.
            startAngle = startAngle * 180 / Math.PI;

            // Step compute the angle sweep delta
            double cosDeltaTheta = 0;

            // Equation (F.6.5.5)
            n = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
            // The dot product of u and v; −1 in the example.
            cosDeltaTheta = ux * vx + uy * vy;
            // The sign of the cross product sets the sweep direction; in the example it is 0, so
            // the sweep is positive.
            double cosDeltaTheta2 = ((ux * vy - uy * vx) < 0) ? (-1) : (1);
            // Unsigned angle between u and v, then signed; acos(−1 / 1) = π in the example.
            double sweepAngle = cosDeltaTheta2 * Math.Acos(cosDeltaTheta / n);
            // Converted to degrees: π → 180.
            sweepAngle = sweepAngle * 180 / Math.PI;

            // A false sweep flag forces a negative sweep: a computed 90 becomes −270.
            if (!urlPosition && sweepAngle > 0)
            {
                sweepAngle -= 360;
            }
            else if (urlPosition && sweepAngle < 0)
            {
                // A true sweep flag forces a positive sweep: a computed −90 becomes 270.
                sweepAngle += 360;
            }

            // C# % keeps the sign of the dividend, so both angles stay within (−360, 360).
            sweepAngle = sweepAngle % 360;
            startAngle = startAngle % 360;

            // total length = 6
            array[0] = lockHandle;
            // The possibly enlarged radii are returned, not the caller's originals.
            array[1] = nextPath;
            array[2] = cxm;
            // The center comes back in the original coordinates.
            array[3] = cym;
            array[4] = startAngle;
            // Start angle and sweep angle are both in degrees.
            array[5] = sweepAngle;

            // Always six elements in this order.
            return array;
        }
        #endregion
    }
}
