/*
 * Turns attributes of a parsed XML drawing tree into PDF drawing objects: colors, pens and
 * brushes, gradient shadings, images with soft masks, transformation matrices, unit-converted
 * lengths and elliptical-arc geometry. The reference lookups strip a url(#...) or #... wrapper
 * from an attribute value. They then walk from the node's parent up to the root, checking each
 * ancestor's children and the children of its "definitions" elements for a matching id.
 * AddFunction is the shared style resolver: it merges inline style, the attribute itself, and
 * class and element CSS rules, climbing ancestors until the property is found. ResolveStore ties
 * these together, resolving stroke and fill to plain colors or, for url values, to gradient
 * shadings whose color functions come from stop elements. Some lookups write attributes into the
 * referenced node, so resolving a reference mutates the shared tree.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace MivaFen.Win
{
    /// <summary>
    /// Holds only static helpers and no fields, so calls need no set-up order. The exceptions are
    /// the attribute copies JoinMemory and TogglePage make into shared nodes, which later calls
    /// then see.
    /// </summary>
    class DeploymentQueue
    {
        /// <summary>
        /// Joins elements in node and ancestor document
        /// </summary>
        /// <param name="node">Node for join</param>
        /// <param name="join">Attribute name for join</param>
        /// <returns>Documents node</returns>
        internal static XmlNode JoinMemory(XmlNode node, XmlName join)
        {
            // Stays null unless a child of some ancestor's "definitions" element carries the
            // referenced id. Null is returned when the attribute is missing or nothing matches.
            XmlNode liJoinNode = null;

            XmlName xmlNameId = new XmlName("id");
            string id = null;

            // A missing join attribute skips the search entirely, so the method returns null
            // without touching any node.
            if (node.Attributes.TryGetValue(join, out id))
            {
                // Unwraps a functional reference: "url(#clip1)" becomes "#clip1" by dropping the
                // four leading characters and the final one, taken to be the closing parenthesis.
                if (id.StartsWith("url("))
                {
                    id = id.Substring(4, id.Length - 5);
                }

                // Drops the fragment marker so "#clip1" becomes "clip1". A bare "clip1" passes
                // both checks unchanged and is matched as is.
                if (id.StartsWith("#"))
                {
                    id = id.Substring(1);
                }

                //iterate up the tree to find the ancestor document
                for (XmlNode currentAncestorNode = node.ParentNode; currentAncestorNode != null; currentAncestorNode = currentAncestorNode.ParentNode)
                {
                    //iterate collection of child elements
                    for (int i = 0; i < currentAncestorNode.ChildNodes.Count; i++)
                    {
                        // Only children of a "definitions" element are searched here, unlike
                        // UpdateGroup and JoinSymbol, which also test the ancestor's direct
                        // children. The element name of the match is not checked, only its id.
                        if (currentAncestorNode.ChildNodes[i].Name.Value == "definitions")
                        {
                            XmlNode definitionsNode = currentAncestorNode.ChildNodes[i];

                            for (int j = 0; j < definitionsNode.ChildNodes.Count; j++)
                            {
                                string childId = null;
                                // A child without an id leaves childId null and so does not match
                                // the reference text.
                                definitionsNode.ChildNodes[j].Attributes.TryGetValue(xmlNameId, out childId);

                                if (childId == id)
                                {
                                    liJoinNode = definitionsNode.ChildNodes[j];
                                    // Ends only the scan of this definitions element. The outer
                                    // loop keeps checking the ancestor's remaining children, so a
                                    // match in a later definitions element under the same ancestor
                                    // takes its place.
                                    break;
                                }
                            }
                        }
                    }

                    // Stops climbing at the nearest ancestor that yielded a match, so a closer
                    // definition shadows one with the same id higher up.
                    if (liJoinNode != null)
                    {
                        break;
                    }
                }
            }

            //copy attributes

            XmlName attributeName = new XmlName("mask");

            // Copies the referencing node's "mask" value onto the found node, overwriting any
            // value it had. The definition is shared, so every later user of it sees the copied
            // value.
            if (liJoinNode != null && node.Attributes.ContainsKey(attributeName))
            {
                liJoinNode.Attributes[attributeName] = node.Attributes[attributeName];
            }

            // The same one-way copy is repeated for "stop-color". Both copies are skipped when no
            // node was found.
            attributeName = new XmlName("stop-color");

            if (liJoinNode != null && node.Attributes.ContainsKey(attributeName))
            {
                liJoinNode.Attributes[attributeName] = node.Attributes[attributeName];
            }

            return liJoinNode;
        }

        /// <summary>
        /// Updates elements in node and ancestor document
        /// </summary>
        /// <param name="node">Node for update</param>
        /// <param name="xmlName">Attribute name for get id</param>
        /// <param name="groupName">Element name for get update node</param>
        /// <returns>Documents node</returns>
        internal static XmlNode UpdateGroup(XmlNode node, XmlName xmlName, string groupName)
        {
            // Stays null when the property resolves to nothing or when no element named groupName
            // carries the id.
            XmlNode liResultNode = null;

            XmlName xmlNameId = new XmlName("id");
            // Unlike JoinMemory, the reference is read through AddFunction. It can therefore come
            // from inline style, a class or element CSS rule or an ancestor, not only from the
            // node's own attribute. An unset property comes back as "" and skips the search.
            string id = AddFunction(node, xmlName);

            if (!string.IsNullOrEmpty(id))
            {
                if (id.StartsWith("url("))
                {
                    id = id.Substring(4, id.Length - 5);
                }

                if (id.StartsWith("#"))
                {
                    id = id.Substring(1);
                }

                // The search starts at the parent, so the node itself and its own children are
                // never candidates.
                XmlNode currentAncestorNode = node.ParentNode;

                while (currentAncestorNode != null)
                {
                    for (int i = 0; i < currentAncestorNode.ChildNodes.Count; i++)
                    {
                        // Direct children of the ancestor are tested first, by element name and
                        // then by id.
                        if (currentAncestorNode.ChildNodes[i].Name.Value == groupName)
                        {
                            string foundId = null;
                            currentAncestorNode.ChildNodes[i].Attributes.TryGetValue(xmlNameId, out foundId);

                            if (foundId == id)
                            {
                                liResultNode = currentAncestorNode.ChildNodes[i];
                                // Leaves the child loop at the first direct match, so no later
                                // child of this ancestor is examined.
                                break;
                            }
                        }

                        // A "definitions" child is searched one level deep, and both the element
                        // name and the id must match.
                        if (currentAncestorNode.ChildNodes[i].Name.Value == "definitions")
                        {
                            XmlNode defsNode = currentAncestorNode.ChildNodes[i];

                            for (int j = 0; j < defsNode.ChildNodes.Count; j++)
                            {
                                string foundId = null;
                                bool idFound = defsNode.ChildNodes[j].Attributes.TryGetValue(xmlNameId, out foundId);

                                if (defsNode.ChildNodes[j].Name.Value == groupName)
                                {
                                    if (foundId == id)
                                    {
                                        liResultNode = defsNode.ChildNodes[j];
                                        // Ends only this definitions scan. The loop over the
                                        // ancestor's children continues, so a later matching child
                                        // of the same ancestor replaces the result.
                                        break;
                                    }
                                }
                            }

                        }
                    }

                    // Climbing stops at the first ancestor that produced a match. Otherwise the
                    // search moves one level up until the root's parent, null, is reached.
                    if (liResultNode != null)
                    {
                        break;
                    }

                    currentAncestorNode = currentAncestorNode.ParentNode;
                }
            }

            return liResultNode;
        }

        /// <summary>
        /// Finds the document element that is referred to in an attribute value.
        /// </summary>
        /// <param name="node">Node in which to search</param>
        /// <param name="attributeName">Attribute name to check </param>
        /// <returns>Xml Node</returns>
        internal static XmlNode JoinSymbol(XmlNode node, XmlName attributeName)
        {
            // Null unless some ancestor has a matching "symbol" element, either as a direct child
            // or inside one of its "definitions" children.
            XmlNode liResultNode = null;

            XmlName xmlNameId = new XmlName("id");
            string id = null;

            //find id
            if (node.Attributes.TryGetValue(attributeName, out id))
            {
                // Same unwrapping as the other lookups: "url(#s)" becomes "#s" and then "s".
                if (id.StartsWith("url("))
                {
                    id = id.Substring(4, id.Length - 5);
                }

                if (id.StartsWith("#"))
                {
                    id = id.Substring(1);
                }

                //iterate up the tree
                for (XmlNode currentAncestorNode = node.ParentNode; currentAncestorNode != null; currentAncestorNode = currentAncestorNode.ParentNode)
                {
                    //check current node
                    for (int i = 0; i < currentAncestorNode.ChildNodes.Count; i++)
                    {
                        // Direct children count only when they are "symbol" elements, so other
                        // elements that share the id are ignored.
                        if (currentAncestorNode.ChildNodes[i].Name.Value == "symbol")
                        {
                            string attributeValue = null;
                            currentAncestorNode.ChildNodes[i].Attributes.TryGetValue(xmlNameId, out attributeValue);

                            if (attributeValue == id)
                            {
                                liResultNode = currentAncestorNode.ChildNodes[i];
                                // Exits the child loop at the first direct symbol match.
                                break;
                            }
                        }

                        // Children of a definitions element are checked only when they are
                        // themselves symbol elements.
                        if (currentAncestorNode.ChildNodes[i].Name.Value == "definitions")
                        {

                            XmlNode DefsNode = currentAncestorNode.ChildNodes[i];

                            for (int j = 0; j < DefsNode.ChildNodes.Count; j++)
                            {
                                string attributeValue = null;
                                DefsNode.ChildNodes[j].Attributes.TryGetValue(xmlNameId, out attributeValue);

                                if (DefsNode.ChildNodes[j].Name.Value == "symbol")
                                {
                                    if (attributeValue == id)
                                    {
                                        liResultNode = DefsNode.ChildNodes[j];
                                        // Stops this definitions scan only. The outer loop can
                                        // still replace the match with a later child of the same
                                        // ancestor.
                                        break;
                                    }
                                }
                            }

                        }
                    }

                    //break if found
                    if (liResultNode != null)
                    {
                        // The nearest ancestor with a match wins. No attributes are copied here,
                        // unlike JoinMemory and TogglePage.
                        break;
                    }
                }
            }

            return liResultNode;
        }

        /// <summary>
        /// Calculates opacity from node defined
        /// </summary>
        /// <param name="node">Node from style</param>
        /// <param name="xmlName">Attribute of style</param>
        /// <returns>Opacity value</returns>
        internal static double CheckStub(XmlNode node, XmlName xmlName)
        {
            // Full opacity is the result whenever the property is absent, empty or unparsable.
            double opacity = 1d;
            // Resolved through AddFunction, so opacity set on an ancestor, in inline style or by a
            // CSS rule applies here too.
            string strOpacity = AddFunction(node, xmlName);

            if (!string.IsNullOrEmpty(strOpacity))
            {
                // Divider that turns a percentage into a fraction: "50%" gives 50 / 100 = 0.5,
                // while "0.5" is divided by 1.
                double dDivider1 = 1d;
                if (strOpacity.EndsWith("%"))
                {
                    dDivider1 = 100d;
                    strOpacity = strOpacity.Substring(0, strOpacity.Length - 1);
                }

                // Invariant culture makes "0.5" parse the same on every machine locale. A failed
                // parse such as "abc" resets the value to 1, because TryParse writes 0 on failure.
                if (!double.TryParse(strOpacity, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out opacity))
                {
                    opacity = 1d;
                }
                else
                {
                    // No clamping is applied, so "150%" yields 1.5 and a negative value stays
                    // negative.
                    opacity /= dDivider1;
                }
            }

            return opacity;
        }

        /// <summary>
        /// Registers image from node
        /// </summary>
        /// <param name="node">Node for registration</param>
        /// <param name="xmlName">Attribute of node</param>
        /// <param name="baseUri">Base path of image</param>
        /// <returns>Returns Pdf image</returns>
        internal static PdfImage UnregisterDirectory(XmlNode node, XmlName xmlName, string baseUri)
        {
            PdfImage image = null;

            XmlName xmlNameId = new XmlName("id");
            string id = null;

            // The attribute is read directly from the node, not through AddFunction, so it is
            // never inherited from ancestors or CSS.
            if (node.Attributes.TryGetValue(xmlName, out id))
            {
                //inline image
                if (id.StartsWith("data:image"))
                {
                    // A data URI such as "data:image/png;base64,<payload>" splits at the first
                    // comma: the header names the type and encoding, and the rest is the payload.
                    // Without a comma nothing is decoded.
                    int commaIndex = id.IndexOf(',');
                    if (commaIndex != -1)
                    {
                        string inlineImgDef = id.Substring(0, commaIndex);
                        string inlineImgData = id.Substring(commaIndex + 1);

                        // Only base64 payloads are decoded; any other encoding leaves image null.
                        if (inlineImgDef.IndexOf("base64") != -1)
                        {
                            // Convert.FromBase64String throws FormatException on a malformed
                            // payload, and this method has no handler, so the exception reaches
                            // the caller.
                            byte[] imageBytes = System.Convert.FromBase64String(inlineImgData);

                            System.IO.MemoryStream imageStream = new System.IO.MemoryStream(imageBytes);

                            // The type is found by substring search in the header, so "image/png"
                            // anywhere before the comma selects the PNG decoder.
                            if (inlineImgDef.IndexOf("image/png") != -1)
                            {
                                image = new PdfPngImage(imageStream);
                            }

                            // Both "image/jpeg" and "image/jpg" select the JPEG decoder. Any other
                            // type leaves image null even though the payload was decoded.
                            if (inlineImgDef.IndexOf("image/jpeg") != -1 || inlineImgDef.IndexOf("image/jpg") != -1)
                            {
                                image = new PdfJpegImage(imageStream);
                            }
                        }

                    }
                }
                else if (id.StartsWith("http://"))
                {
                    //do nothing
                }
                else //external image
                {
                    // A non-null base path is joined by plain string concatenation, so it must end
                    // with a separator for "logo.png" to land inside it, as in "C:\art\" +
                    // "logo.png".
                    if (baseUri != null)
                    {
                        id = baseUri + id;
                    }

                    // The file is read only if it exists. When a base path is given, its resolved
                    // full path must also lie under the base folder as decided by IsInsideFolder.
                    // With a null base path, any existing path is accepted.
                    if (System.IO.File.Exists(id) && (baseUri == null || IsInsideFolder(baseUri, id)))
                    {
                        // The whole file is read into memory before decoding.
                        System.IO.MemoryStream imageStream = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(id));

                        // The decoder is chosen by a case-sensitive extension check, so
                        // "photo.PNG" or "photo.JPG" produce no image.
                        if (id.EndsWith(".png"))
                        {
                            image = new PdfPngImage(imageStream);
                        }

                        if (id.EndsWith(".jpg") || id.EndsWith(".jpeg"))
                        {
                            image = new PdfJpegImage(imageStream);
                        }
                    }
                }
            }

            // Soft-mask handling runs only once a base image exists.
            if (image != null)
            {
                // Finds the element named by the node's "mask" property among "mask" elements of
                // ancestors and their definitions. The property may be inherited or come from CSS,
                // because UpdateGroup reads it through AddFunction.
                XmlNode maskNode = UpdateGroup(node, new XmlName("mask"), "mask");

                if (maskNode != null)
                {
                    if (maskNode.ChildNodes.Count > 0)
                    {
                        // Only a mask whose first child is an "image" element is used; any other
                        // mask content is ignored.
                        if (maskNode.ChildNodes[0].Name.Value == "image")
                        {
                            // The recursive call decodes the mask image with the same attribute
                            // name and base path. It also applies this mask lookup to the mask
                            // image itself.
                            PdfImage maskImage = UnregisterDirectory(maskNode.ChildNodes[0], xmlName, baseUri);

                            if (maskImage != null)
                            {
                                // The mask becomes a soft mask only if it is an 8-bit
                                // single-component image. A color mask or one with another bit
                                // depth is dropped, and the base image is returned unmasked.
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
        /// Checks that the resolved path lies within the folder of the base path
        /// </summary>
        private static bool IsInsideFolder(string baseUri, string path)
        {
            // Any exception from path resolution, such as one caused by invalid characters, makes
            // the method return false. The image is then skipped instead of the exception reaching
            // the caller.
            try
            {
                char sep = System.IO.Path.DirectorySeparatorChar;
                // An empty base path stands for the current working directory.
                string root = System.IO.Path.GetFullPath(baseUri.Length == 0 ? "." : baseUri);
                // The last character decides whether the base path names a folder; an empty base
                // path is treated as ending in a separator.
                char last = baseUri.Length == 0 ? sep : baseUri[baseUri.Length - 1];

                // A base path without a trailing separator, such as "C:\art\page.svg", is taken as
                // a file, and its directory "C:\art" becomes the root.
                if (last != sep && last != System.IO.Path.AltDirectorySeparatorChar)
                {
                    string dir = System.IO.Path.GetDirectoryName(root);
                    if (dir != null)
                    {
                        root = dir;
                    }
                }

                // A trailing separator is forced so that a root of "C:\art" does not also accept
                // "C:\artwork\x.png" in the prefix test below.
                if (!root.EndsWith(sep.ToString()))
                {
                    root += sep;
                }

                // Resolving the full path collapses ".." segments, so "C:\art\..\secret.png"
                // becomes "C:\secret.png" and fails the prefix test.
                string full = System.IO.Path.GetFullPath(path);
                // The prefix comparison ignores case, so "C:\ART\x.png" counts as inside
                // "C:\art\".
                return full.StartsWith(root, System.StringComparison.OrdinalIgnoreCase);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Updates linear in node and parent node
        /// </summary>
        /// <param name="node">Node for update</param>
        /// <param name="xmlName">Name which presents the attribute name of node for search</param>
        /// <returns>Documents node</returns>
        internal static XmlNode TogglePage(XmlNode node, XmlName xmlName)
        {
            // Null unless a radialGradient or linearGradient with the referenced id is found on
            // the way up. When that gradient has an href, the result is whatever the href resolves
            // to instead.
            XmlNode liResultNode = null;

            XmlName xmlNameId = new XmlName("id");
            string id = null;

            // Read directly from the node's attribute, so neither inline style nor inheritance
            // applies here.
            if (node.Attributes.TryGetValue(xmlName, out id))
            {
                if (id.StartsWith("url("))
                {
                    id = id.Substring(4, id.Length - 5);
                }

                if (id.StartsWith("#"))
                {
                    id = id.Substring(1);
                }

                XmlNode currentAncestorNode = node.ParentNode;

                while (currentAncestorNode != null)
                {
                    for (int i = 0; i < currentAncestorNode.ChildNodes.Count; i++)
                    {
                        // Either gradient kind matches, so callers such as EditMethod check the
                        // element name of the result themselves.
                        if (currentAncestorNode.ChildNodes[i].Name.Value == "radialGradient" || currentAncestorNode.ChildNodes[i].Name.Value == "linearGradient")
                        {
                            string foundId = null;
                            currentAncestorNode.ChildNodes[i].Attributes.TryGetValue(xmlNameId, out foundId);

                            if (foundId == id)
                            {
                                liResultNode = currentAncestorNode.ChildNodes[i];
                                // Exits the child loop at the first direct match, leaving the
                                // ancestor's later children unexamined.
                                break;
                            }
                        }

                        if (currentAncestorNode.ChildNodes[i].Name.Value == "definitions")
                        {
                            XmlNode defsNode = currentAncestorNode.ChildNodes[i];

                            for (int j = 0; j < defsNode.ChildNodes.Count; j++)
                            {
                                string foundId = null;
                                bool idFound = defsNode.ChildNodes[j].Attributes.TryGetValue(xmlNameId, out foundId);

                                // Inside a definitions element only gradient children are
                                // considered, and the id must match as well.
                                if (defsNode.ChildNodes[j].Name.Value == "radialGradient" || defsNode.ChildNodes[j].Name.Value == "linearGradient")
                                {
                                    if (foundId == id)
                                    {
                                        liResultNode = defsNode.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The nearest ancestor with a match wins; otherwise the search climbs one more
                    // level.
                    if (liResultNode != null)
                    {
                        break;
                    }

                    currentAncestorNode = currentAncestorNode.ParentNode;
                }
            }

            if (liResultNode != null)
            {
                // A gradient may take its stops and settings from another gradient named in its
                // "href" attribute, which is followed here.
                XmlName xmlNameUrl = new XmlName("href");

                if (liResultNode.Attributes.ContainsKey(xmlNameUrl))
                {
                    // The recursive call searches from the found gradient's parent and itself
                    // follows any further href. A chain A to B to C therefore ends at C, the first
                    // gradient without an href.
                    XmlNode referencedNode = TogglePage(liResultNode, xmlNameUrl);

                    if (referencedNode != null)
                    {
                        // Geometry attributes set on the referring gradient are copied onto the
                        // referenced one, overwriting its values, while its stops are kept. The
                        // referenced node is shared, so the change is visible to every later user
                        // of it.
                        JoinSelection(liResultNode, referencedNode, new string[] { "gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "fx", "fy", "r" });
                    }

                    // The referenced gradient replaces the found one, so its stops are used. If
                    // the href cannot be resolved, the result becomes null even though the first
                    // gradient was found.
                    liResultNode = referencedNode;
                }
            }

            return liResultNode;
        }

        /// <summary>
        /// Join some given elements in the given node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="refNode"></param>
        /// <param name="attributes"></param>
        static void JoinSelection(XmlNode node, XmlNode refNode, string[] attributes)
        {
            // Copies each listed attribute present on node onto refNode, overwriting. Names absent
            // from node leave refNode's value untouched.
            for (int i = 0; i < attributes.Length; i++)
            {
                XmlName xmlName = new XmlName(attributes[i]);

                if (node.Attributes.ContainsKey(xmlName))
                {
                    refNode.Attributes[xmlName] = node.Attributes[xmlName];
                }
            }
        }

        /// <summary>
        /// Creates a pattern color from node
        /// </summary>
        /// <param name="node">Node with refer</param>
        /// <param name="attribute">Attribute name</param>
        /// <param name="contnet">Content rectangle</param>
        /// <param name="fallBackColor">Color if refer not found</param>
        /// <returns></returns>
        internal static PdfColor EditMethod(XmlNode node, XmlName attribute, PdfVisualRectangle contnet, PdfColor fallBackColor)
        {
            // Starts as the fallback, which stays the result if no gradient is found, if the
            // gradient has no children or if its name is neither gradient kind.
            PdfColor pdfColor = fallBackColor;

            // TogglePage has already followed any href chain and merged the geometry attributes
            // into the gradient returned.
            XmlNode node1 = TogglePage(node, attribute);

            // A gradient without children is skipped, because BuildReference reads at least one
            // stop.
            if (node1 != null && node1.ChildNodes.Count > 0)
            {
                if (node1.Name.Value == "linearGradient")
                {
                    pdfColor = ConnectGroup(node1, contnet);
                }

                if (node1.Name.Value == "radialGradient")
                {
                    pdfColor = DisposeDrive(node1, contnet);
                }
            }

            return pdfColor;
        }

        /// <summary>
        /// Creates a linear pattern brush from a gradient definition
        /// </summary>
        /// <param name="node">Gradient definition</param>
        /// <param name="bounds">Page rectangle</param>
        /// <returns>Linear pattern brush</returns>
        private static PdfColor ConnectGroup(XmlNode node, PdfVisualRectangle bounds)
        {
            // The defaults give a horizontal gradient running from (0,0) to (1,0) in bounding-box
            // units.
            double x1 = IncreaseXmlFile(node, new XmlName("x1"), 0);
            double y1 = IncreaseXmlFile(node, new XmlName("y1"), 0);
            double x2 = IncreaseXmlFile(node, new XmlName("x2"), 1);
            double y2 = IncreaseXmlFile(node, new XmlName("y2"), 0);

            string type = "objectBoundingBox";

            // When gradientUnits is absent, TryGetValue leaves type null, so the default is
            // restored explicitly.
            if (!node.Attributes.TryGetValue(new XmlName("gradientUnits"), out type))
            {
                type = "objectBoundingBox";
            }

            // In objectBoundingBox units the points are fractions of the bounds: with Left 10 and
            // Width 200, x2 = 1 maps to 10 + 200 * 1 = 210. Any other unit value keeps the raw
            // coordinates.
            if (type == "objectBoundingBox")
            {
                x1 = bounds.Left + (bounds.Width * x1);
                y1 = bounds.Top + (bounds.Height * y1);
                x2 = bounds.Left + (bounds.Width * x2);
                y2 = bounds.Top + (bounds.Height * y2);
            }

            // Stops are read from the gradient's children to build the color function.
            PdfFunction function = BuildReference(node);

            // Both ends are extended, so the first and last stop colors continue past the start
            // and end points. Colors are interpreted in an RGB color space.
            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading { ExtendStart = true, ExtendEnd = true, ColorSpace = new PdfRgbColorSpace(), Function = function, StartPoint = new PdfPoint(x1, y1), EndPoint = new PdfPoint(x2, y2) })));
        }

        /// <summary>
        /// Creates a radial pattern brush from a gradient definition
        /// </summary>
        /// <param name="node">The gradient definition</param>
        /// <param name="bounds">Page size</param>
        /// <returns>Radial pattern brush</returns>
        private static PdfColor DisposeDrive(XmlNode node, PdfVisualRectangle bounds)
        {
            // The defaults center the circle in the box, with a radius of half the box width.
            double cx = IncreaseXmlFile(node, new XmlName("cx"), 0.5);
            double cy = IncreaseXmlFile(node, new XmlName("cy"), 0.5);
            double r = IncreaseXmlFile(node, new XmlName("r"), 0.5);
            // The focal point defaults to the center values just read, before unit conversion, so
            // both are converted together below.
            double fx = IncreaseXmlFile(node, new XmlName("fx"), cx);
            double fy = IncreaseXmlFile(node, new XmlName("fy"), cy);

            string type = "objectBoundingBox";

            if (!node.Attributes.TryGetValue(new XmlName("gradientUnits"), out type))
            {
                type = "objectBoundingBox";
            }

            // Bounding-box fractions are mapped onto the bounds. With Left 0, Top 0, Width 100,
            // Height 50 and the defaults, the center becomes (50, 25) and r becomes 100 * 0.5 =
            // 50.
            if (type == "objectBoundingBox")
            {
                cx = bounds.Left + (bounds.Width * cx);
                cy = bounds.Top + (bounds.Height * cy);
                // The radius is scaled by the width only, so the shading stays circular even when
                // the box is not square.
                r = bounds.Width * r;
                fx = bounds.Left + (bounds.Width * fx);
                fy = bounds.Top + (bounds.Height * fy);
            }

            PdfFunction function = BuildReference(node);

            // The shading runs from a zero-radius circle at the focal point to the full circle at
            // the center, with both ends extended.
            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading { ExtendStart = true, ExtendEnd = true, ColorSpace = new PdfRgbColorSpace(), Function = function, StartCircleCenter = new PdfPoint(fx, fy), StartCircleRadius = 0,  EndCircleCenter = new PdfPoint(cx, cy), EndCircleRadius = r })));
        }

        /// <summary>
        /// Creates a gradient function from stop elements
        /// </summary>
        /// <param name="node">Node with stop elements</param>
        /// <returns>Color function</returns>
        private static PdfFunction BuildReference(XmlNode node)
        {
            // Returns one linear blend when there are two effective stops, and otherwise a
            // stitching function with one linear piece per adjacent pair of stops.
            PdfFunction function = null;

            // bounds holds the stop offsets and stopColors the color at each offset; the two lists
            // stay index-aligned through every insert and add below.
            List<double> bounds = new List<double>();
            List<PdfColor> stopColors = new List<PdfColor>();

            bool isPercent = false;

            //create lists for PdfStitchingFunction

            for (int i = 0; i < node.ChildNodes.Count; i++)
            {

                // Every child is treated as a stop, whatever its element name.
                XmlNode stopNode = node.ChildNodes[i];

                //bounds

                double offset = IncreaseXmlFile(stopNode, new XmlName("offset"), 0, out isPercent);

                // CheckWindow strips a trailing "%" and sets the flag, so "40%" becomes 40 / 100 =
                // 0.4, while a plain "0.4" stays as is.
                if (isPercent)
                {
                    offset /= 100;
                }

                // Offsets are used in document order; they are not sorted or clamped.
                bounds.Add(offset);

                //colors

                PdfColor stopColor = TestToolbar(stopNode, new XmlName("stop-color"), PdfRgbColor.Black);

                // A stop without stop-color becomes black. stop-color is read from the stop's own
                // attribute, not through AddFunction.
                stopColors.Add(stopColor);
            }

            //corrections of bounds

            if (bounds[0] > 0)
            {
                // If the first stop starts after 0, a copy of its color is pinned at offset 0 so
                // the function covers the whole domain. Stops at 0.2 and 1 become 0, 0.2 and 1,
                // with the first color repeated.
                bounds.Insert(0, 0);
                stopColors.Insert(0, stopColors[0]);
            }

            if (bounds[bounds.Count - 1] < 1)
            {
                // Likewise the last color is repeated at offset 1 when the last stop ends before
                // it. A single stop at 0.5 thus becomes offsets 0, 0.5 and 1.
                bounds.Add(1);
                stopColors.Add(stopColors[stopColors.Count - 1]);
            }

            //create function
            if (bounds.Count == 2)
            {
                // Two offsets give one linear blend from the first color to the second over 0..1.
                // Each color's UncheckTextFile value supplies the end components.
                function = new PdfExponentialFunction { Exponent = 1, Domain = new double[] { 0, 1 }, C0 = stopColors[0].UncheckTextFile, C1 = stopColors[1].UncheckTextFile };
            }
            else
            {
                // Three or more offsets become a stitching function, in which each sub-function
                // blends one stop color into the next.
                PdfStitchingFunction stictingFunction = new PdfStitchingFunction();
                stictingFunction.Domain = new double[] { 0, 1 };
                List<double> encode = new List<double>();

                for (int i = 0; i < stopColors.Count - 1; i++)
                {
                    stictingFunction.Functions.Add(new PdfExponentialFunction { Exponent = 1, Domain = new double[] { 0, 1 }, C0 = stopColors[i].UncheckTextFile, C1 = stopColors[i + 1].UncheckTextFile });
                    // An encode pair of 0 and 1 maps each subinterval onto the full 0..1 domain of
                    // its sub-function.
                    encode.Add(0);
                    encode.Add(1);
                }

                stictingFunction.Encode = encode.ToArray();

                // The stitching Bounds hold only the interior break points, so the first and last
                // offsets are removed. Offsets 0, 0.3, 0.7 and 1 leave Bounds of 0.3 and 0.7 for
                // three sub-functions.
                bounds.RemoveAt(bounds.Count - 1);
                bounds.RemoveAt(0);

                stictingFunction.Bounds = bounds.ToArray();
                function = stictingFunction;
            }

            return function;
        }

        /// <summary>
        /// Creates the pen and the brush from the stroke and fill attributes of the node
        /// </summary>
        internal static void ResolveStore(XmlNode node, XmlName attributeName, XmlName attributeFill, PdfVisualRectangle contextRect, out PdfPen pen, out PdfBrush brush)
        {
            // The stroke stays null unless a color is resolved, and a null stroke produces no pen.
            PdfColor strokeColor = null;

            // AddFunction returns "" when unset, and RegisterOutline maps "" to the null
            // alternate, so an unset stroke means no pen.
            string stroke = AddFunction(node, attributeName);
            // A url(...) value refers to a gradient; if no usable gradient is found, the null
            // fallback again means no pen.
            if (stroke.StartsWith("url"))
            {
                strokeColor = EditMethod(node, attributeName, contextRect, null);
            }
            else
            {
                strokeColor = RegisterOutline(stroke, null);
            }

            // Width defaults to 1 when stroke-width is unset.
            string strokeWidth = AddFunction(node, new XmlName("stroke-width"));
            double lineWidth = 1;

            if (strokeWidth.Length > 0)
            {
                // CheckWindow converts units, so "2mm" gives 2 * 2.8346, about 5.67. An unparsable
                // width gives 0, and a zero width suppresses the pen below.
                lineWidth = CheckWindow(strokeWidth, lineWidth);
            }

            string strokeLinecap = AddFunction(node, new XmlName("stroke-linecap"));
            // Flat caps and miter joins are the defaults, and PrintFile and ListAssembly keep them
            // for unknown keywords.
            PdfLineCap lineCap = PdfLineCap.Flat;

            if (strokeLinecap.Length > 0)
            {
                lineCap = PrintFile(strokeLinecap, lineCap);
            }

            string strokeLinejoin = AddFunction(node, new XmlName("stroke-linejoin"));
            PdfLineJoin lineJoin = PdfLineJoin.Miter;

            if (strokeLinejoin.Length > 0)
            {
                lineJoin = ListAssembly(strokeLinejoin, lineJoin);
            }

            string strokeDashOffset = AddFunction(node, new XmlName("stroke-dashoffset"));
            double dashOffset = 0;

            if (strokeDashOffset.Length > 0)
            {
                // An unparsable offset leaves dashOffset at 0, because TryParse writes 0 on
                // failure.
                double.TryParse(strokeDashOffset, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dashOffset);
            }

            string strokeDashArray = AddFunction(node, new XmlName("stroke-dasharray"));
            double[] dashPattern = null;

            if (strokeDashArray.Length > 0)
            {
                List<double> dashes = new List<double>(8);
                // Commas, spaces or both may separate values. The empty entries that ", " produces
                // fail to parse and are skipped, so "5, 3" gives 5 and 3. Values are plain numbers
                // without unit conversion.
                string[] vs = strokeDashArray.Split(new char[] { ',', ' ' });
                double val = 0;

                for (int i = 0; i < vs.Length; i++)
                {
                    if (double.TryParse(vs[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val))
                    {
                        dashes.Add(val);
                    }
                }

                // A dasharray with no parsable numbers, such as "none", yields an empty array
                // rather than null.
                dashPattern = dashes.ToArray();
            }

            // Unlike the stroke, an unset fill paints black.
            PdfColor brushColor = PdfRgbColor.Black;
            string fill = AddFunction(node, attributeFill);
            if (fill.StartsWith("url"))
            {
                // An unresolvable url fill gets a null fallback, so nothing is filled rather than
                // black.
                brushColor = EditMethod(node, attributeFill, contextRect, null);
            }
            else
            {
                // "none" gives null and so no brush; an empty value keeps black.
                brushColor = RegisterOutline(fill, PdfRgbColor.Black);
            }

            // fill-opacity is parsed as a plain number with no percent handling, and an unparsable
            // value counts as opaque.
            string fillOpacity = AddFunction(node, new XmlName("fill-opacity"));
            double opacityBrush = 1;

            if (fillOpacity.Length > 0)
            {
                if (!double.TryParse(fillOpacity, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out opacityBrush))
                {
                    opacityBrush = 1;
                }
            }

            // Only an exact zero drops the brush.
            if (opacityBrush == 0)
            {
                brushColor = null;
            }

            // Gradient colors live in a pattern color space and need the pattern brush type;
            // ordinary colors use the plain brush.
            brush = brushColor != null ? (brushColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(brushColor) : new PdfPatternBrush(brushColor as PdfPatternColor)) : null;
            // A pen is made only for a non-null stroke color with a nonzero width, using the
            // pattern pen for gradient strokes.
            pen = strokeColor != null && lineWidth != 0 ? (strokeColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(strokeColor, lineWidth) : new PdfPatternPen(strokeColor as PdfPatternColor, lineWidth)) : null;

            if (pen != null)
            {
                // Cap, join and dash settings are applied only when a pen exists.
                pen.LineCap = lineCap;
                pen.LineJoin = lineJoin;
                pen.DashOffset = dashOffset;
                pen.DashPattern = dashPattern;
            }
        }

        /// <summary>
        /// Returns line cap value
        /// </summary>
        internal static PdfLineCap PrintFile(string attribute, PdfLineCap lineCap)
        {
            // Only "round" and "square" change the cap; any other text returns the caller's
            // default unchanged. Matching is case-sensitive.
            switch (attribute)
            {
                case "round": lineCap = PdfLineCap.Round; break;
                case "square": lineCap = PdfLineCap.Square; break;
            }

            return lineCap;
        }

        /// <summary>
        /// Returns line join value
        /// </summary>
        internal static PdfLineJoin ListAssembly(string attribute, PdfLineJoin lineJoin)
        {
            // Only "round" and "bevel" change the join; any other text, including "miter", returns
            // the caller's default. Matching is case-sensitive.
            switch (attribute)
            {
                case "round": lineJoin = PdfLineJoin.Round; break;
                case "bevel": lineJoin = PdfLineJoin.Bevel; break;
            }

            return lineJoin;
        }

        /// <summary>
        /// Calculates pixels value from text
        /// </summary>
        /// <param name="value">Text value for convertion</param>
        /// <returns>Length in pixels</returns>
        internal static double CheckWindow(string value, double dAlternate)
        {
            bool bHasMeasurement;
            // Delegates to the three-argument overload with 0 as the fallback and discards the
            // percentage flag, so "50%" returns 50.
            return CheckWindow(value, 0, out bHasMeasurement);
        }

        /// <summary>
        /// Calculates pixels value from text
        /// </summary>
        /// <param name="value">Text value for convertion</param>
        /// <param name="alternateValue">Alternate Value</param>
        /// <param name="hasMeasurement">out has measurement</param>
        /// <returns>Length in pixels</returns>
        internal static double CheckWindow(string value, double alternateValue, out bool hasMeasurement)
        {
            // The result is the parsed number times a unit factor that expresses the length in
            // points, at 72 points to the inch.
            hasMeasurement = false;
            double length = alternateValue;
            double factor = 1;

            // Surrounding whitespace is removed before the suffix checks, so " 12pt " reads as 12.
            value = value.Trim();

            //Percent
            if (value.EndsWith("%"))
            {
                // A percent sign only sets the flag and is stripped; the number is returned
                // unscaled, so "25%" yields 25. Callers such as BuildReference divide by 100
                // themselves.
                factor = 1;
                hasMeasurement = true;
                value = value.Substring(0, value.Length - 1);
            }

            //Centimeters
            if (value.EndsWith("cm"))
            {
                // Centimeters: 72 / 2.54 = 28.3465 points per centimeter, so "2cm" gives about
                // 56.69.
                factor = 28.346456692913385;
                value = value.Substring(0, value.Length - 2);
            }
            //Millimeters
            else if (value.EndsWith("mm"))
            {
                // Millimeters use a tenth of the centimeter factor, so "10mm" gives about 28.35.
                factor = 2.834645669291339;
                value = value.Substring(0, value.Length - 2);
            }
            //Points
            else if (value.EndsWith("pt"))
            {
                // Points and pixels both use a factor of 1, so "12px" and "12pt" give the same 12.
                factor = 1;
                value = value.Substring(0, value.Length - 2);
            }
            //Pixels
            else if (value.EndsWith("px"))
            {
                factor = 1;
                value = value.Substring(0, value.Length - 2);
            }
            //Inches
            else if (value.EndsWith("in"))
            {
                // Inches are 72 points each, so "0.5in" gives 36.
                factor = 72;
                value = value.Substring(0, value.Length - 2);
            }
            //Picas
            else if (value.EndsWith("pc"))
            {
                // Picas are 12 points each, so "2pc" gives 24.
                factor = 12;
                value = value.Substring(0, value.Length - 2);
            }

            // Suffix checks are case-sensitive and strip at most one unit. A value that still
            // fails to parse, such as "3em" or "12PX", leaves length at 0, so the method returns
            // 0.
            double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out length);

            return length * factor;
        }

        /// <summary>
        /// Gets the value of the specified attribute converted to pixels
        /// </summary>
        /// <param name="node">The node from which to read attribute value</param>
        /// <param name="attribute">The attribute with double value</param>
        /// <param name="alternateValue">The alternative value if the attribute is empty or does not exist</param>
        /// <returns>The value of the specified attribute converted to pixels</returns>
        internal static double IncreaseXmlFile(XmlNode node, XmlName attribute, double alternateValue)
        {
            bool isPercent = false;
            // Same as the four-argument overload, with the percentage flag discarded.
            return IncreaseXmlFile(node, attribute, alternateValue, out isPercent);
        }

        /// <summary>
        /// Gets the value of the specified attribute converted to pixels
        /// </summary>
        /// <param name="node">The node from which to read attribute value</param>
        /// <param name="attribute">The attribute with double value</param>
        /// <param name="alternateValue">The alternative value if the attribute is empty or does not exist</param>
        /// <returns>The value of the specified attribute converted to pixels</returns>
        internal static double IncreaseXmlFile(XmlNode node, XmlName attribute, double alternateValue, out bool hasPercent)
        {
            // alternateValue is returned only when the attribute is absent. A present attribute is
            // always converted by CheckWindow, so one that does not parse yields 0.
            hasPercent = false;
            double value = alternateValue;

            string text = null;
            // Read straight from the node, so values are not inherited from ancestors or CSS.
            if (node.Attributes.TryGetValue(attribute, out text))
            {
                value = CheckWindow(text, alternateValue, out hasPercent);
            }

            return value;
        }

        /// <summary>
        /// Gets the value of the specified attribute(array of doubles) converted to pixels
        /// </summary>
        /// <param name="node">The node from which to read attribute value</param>
        /// <param name="attribute">The attribute with array of double values</param>
        /// <param name="alternateValue">The alternative value if the attribute is empty or does not exist</param>
        /// <returns>The value of the specified attribute converted to pixels</returns>
        internal static double[] RebuildPackage(XmlNode node, XmlName attribute, double[] alternateValue)
        {
            // Returned unchanged, possibly null, when the attribute is missing.
            double[] value = alternateValue;

            string text = null;
            if (node.Attributes.TryGetValue(attribute, out text))
            {
                // Splits on spaces and semicolons only, so "1,2" stays a single entry that fails
                // to parse and gives 0.
                string[] dashes = text.Split(new char[] { ' ', ';' });
                value = new double[dashes.Length];

                for (int i = 0; i < dashes.Length; i++)
                {
                    // Each entry is unit-converted; empty entries produced by doubled spaces
                    // become 0.
                    value[i] = CheckWindow(dashes[i], double.NaN);
                }

            }

            return value;
        }

        /// <summary>
        /// Gets the color of the specified attribute
        /// </summary>
        internal static PdfColor TestToolbar(XmlNode node, XmlName attribute, PdfColor alternateColor)
        {
            // The alternate survives only when the attribute is missing. A present value goes
            // through RegisterOutline, where "none" yields null and an unknown keyword keeps the
            // alternate.
            PdfColor color = alternateColor;

            string strColor = null;
            if (node.Attributes.TryGetValue(attribute, out strColor))
            {
                color = RegisterOutline(strColor, color);
            }

            return color;
        }

        /// <summary>
        /// Calculates RGB color from color expression
        /// </summary>
        internal static PdfColor RegisterOutline(string expression, PdfColor alternate)
        {
            // Unrecognized expressions fall through every branch and return the alternate, which
            // may itself be null.
            PdfColor color = alternate;

            // Keywords are matched exactly after trimming, so "Red" or "RED" are not recognized.
            expression = expression.Trim();

            //if attribute set to none
            if (expression == "none")
            {
                // "none" gives null whatever the alternate is, which ResolveStore reads as no
                // paint.
                color = null;
            }
            //if attribute not set or set to empty string
            else if (expression == "")
            {
                //do nothing
            }
            //Checks RGB hex
            else if (expression.StartsWith("#"))
            {
                int iRed = 0, iGreen = 0, iBlue = 0;
                // Six hex digits are read two per channel and any other length one per channel:
                // "#ff8000" gives 255, 128 and 0, and "#f80" gives 15, 8 and 0 before expansion.
                int iStep = expression.Length == 7 ? 2 : 1;

                // A digit pair that fails to parse, as in "#zz0000", leaves that channel at 0.
                int.TryParse(expression.Substring(1, iStep), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out iRed);
                int.TryParse(expression.Substring(1 + iStep, iStep), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out iGreen);
                int.TryParse(expression.Substring(1 + 2 * iStep, iStep), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out iBlue);

                if (iStep == 1)
                {
                    // The short form is expanded by repeating the digit: 15 * 16 + 15 = 255 and 8
                    // * 16 + 8 = 136, so "#f80" equals "#ff8800".
                    iRed = iRed * 16 + iRed;
                    iGreen = iGreen * 16 + iGreen;
                    iBlue = iBlue * 16 + iBlue;
                }

                color = new PdfRgbColor((byte)iRed, (byte)iGreen, (byte)iBlue);
            }
            //Checks RGB triplet
            else if (expression.StartsWith("rgb"))
            {
                // Drops the "rgb" prefix and the parentheses, so "rgb(255, 0, 128)" becomes "255,
                // 0, 128".
                expression = expression.Substring(3);
                expression = expression.Replace("(", "");
                expression = expression.Replace(")", "");

                // Only exactly three comma-separated parts produce a color; any other count keeps
                // the alternate.
                string[] parts = expression.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

                if (parts.Length == 3)
                {
                    int red = 0, green = 0, blue = 0;

                    // NumberStyles.Integer allows the surrounding spaces, while a percentage or
                    // decimal part fails to parse and gives 0 for that channel.
                    int.TryParse(parts[0], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out red);
                    int.TryParse(parts[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out green);
                    int.TryParse(parts[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out blue);

                    // Casting to byte keeps the low eight bits, so 256 becomes 0 and -1 becomes
                    // 255.
                    color = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
                }
            }
            //SVG color names

            //Alice blue
            else if (expression == "aliceblue")
            {
                // The branches from here on map color keywords to fixed RGB triples. Synonyms such
                // as gray and grey, or aqua and cyan, yield the same triple.
                color = new PdfRgbColor(240, 248, 255);
            }
            //antique white
            else if (expression == "antiquewhite")
            {
                color = new PdfRgbColor(250, 235, 215);
            }
            //aqua
            else if (expression == "aqua")
            {
                color = new PdfRgbColor(0, 255, 255);
            }
            //aquamarine
            else if (expression == "aquamarine")
            {
                color = new PdfRgbColor(127, 255, 212);
            }
            //azure
            else if (expression == "azure")
            {
                color = new PdfRgbColor(240, 255, 255);
            }
            //beige
            else if (expression == "beige")
            {
                color = new PdfRgbColor(245, 245, 220);
            }
            //bisque
            else if (expression == "bisque")
            {
                color = new PdfRgbColor(255, 228, 196);
            }
            //black
            else if (expression == "black")
            {
                color = new PdfRgbColor(0, 0, 0);
            }
            //blanched almond
            else if (expression == "blanchedalmond")
            {
                color = new PdfRgbColor(255, 235, 205);
            }
            //blue
            else if (expression == "blue")
            {
                color = new PdfRgbColor(0, 0, 255);
            }
            //blue violet
            else if (expression == "blueviolet")
            {
                color = new PdfRgbColor(138, 43, 226);
            }
            //brown
            else if (expression == "brown")
            {
                color = new PdfRgbColor(165, 42, 42);
            }
            //burlywood
            else if (expression == "burlywood")
            {
                color = new PdfRgbColor(222, 184, 135);
            }
            //cadet blue
            else if (expression == "cadetblue")
            {
                color = new PdfRgbColor(95, 158, 160);
            }
            //chartreuse
            else if (expression == "chartreuse")
            {
                color = new PdfRgbColor(127, 255, 0);
            }
            //chocolate
            else if (expression == "chocolate")
            {
                color = new PdfRgbColor(210, 105, 30);
            }
            //coral
            else if (expression == "coral")
            {
                color = new PdfRgbColor(255, 127, 80);
            }
            //cornflower blue
            else if (expression == "cornflowerblue")
            {
                color = new PdfRgbColor(100, 149, 237);
            }
            //cornsilk
            else if (expression == "cornsilk")
            {
                color = new PdfRgbColor(255, 248, 220);
            }
            //crimson
            else if (expression == "crimson")
            {
                color = new PdfRgbColor(220, 20, 60);
            }
            //cyan
            else if (expression == "cyan")
            {
                color = new PdfRgbColor(0, 255, 255);
            }
            //dark blue
            else if (expression == "darkblue")
            {
                color = new PdfRgbColor(0, 0, 139);
            }
            //dark cyan
            else if (expression == "darkcyan")
            {
                color = new PdfRgbColor(0, 139, 139);
            }
            //dark goldenrod
            else if (expression == "darkgoldenrod")
            {
                color = new PdfRgbColor(184, 134, 11);
            }
            //dark gray
            else if (expression == "darkgray")
            {
                color = new PdfRgbColor(169, 169, 169);
            }
            //dark green
            else if (expression == "darkgreen")
            {
                color = new PdfRgbColor(0, 100, 0);
            }
            //dark grey
            else if (expression == "darkgrey")
            {
                color = new PdfRgbColor(169, 169, 169);
            }
            //dark khaki
            else if (expression == "darkkhaki")
            {
                color = new PdfRgbColor(189, 183, 107);
            }
            //dark magenta
            else if (expression == "darkmagenta")
            {
                color = new PdfRgbColor(139, 0, 139);
            }
            //dark olive green
            else if (expression == "darkolivegreen")
            {
                color = new PdfRgbColor(85, 107, 47);
            }
            //dark orange
            else if (expression == "darkorange")
            {
                color = new PdfRgbColor(255, 140, 0);
            }
            //dark orchid
            else if (expression == "darkorchid")
            {
                color = new PdfRgbColor(153, 50, 204);
            }
            //dark red
            else if (expression == "darkred")
            {
                color = new PdfRgbColor(139, 0, 0);
            }
            //dark salmon
            else if (expression == "darksalmon")
            {
                color = new PdfRgbColor(233, 150, 122);
            }
            //dark sea green
            else if (expression == "darkseagreen")
            {
                color = new PdfRgbColor(143, 188, 143);
            }
            //dark slate blue
            else if (expression == "darkslateblue")
            {
                color = new PdfRgbColor(72, 61, 139);
            }
            //dark slate gray
            else if (expression == "darkslategray")
            {
                color = new PdfRgbColor(47, 79, 79);
            }
            //dark slate grey
            else if (expression == "darkslategrey")
            {
                color = new PdfRgbColor(47, 79, 79);
            }
            //dark turquoise
            else if (expression == "darkturquoise")
            {
                color = new PdfRgbColor(0, 206, 209);
            }
            //dark violet
            else if (expression == "darkviolet")
            {
                color = new PdfRgbColor(148, 0, 211);
            }
            //deep pink
            else if (expression == "deeppink")
            {
                color = new PdfRgbColor(255, 20, 147);
            }
            //deep sky blue
            else if (expression == "deepskyblue")
            {
                color = new PdfRgbColor(0, 191, 255);
            }
            //dim gray
            else if (expression == "dimgray")
            {
                color = new PdfRgbColor(105, 105, 105);
            }
            //dim grey
            else if (expression == "dimgrey")
            {
                color = new PdfRgbColor(105, 105, 105);
            }
            //dodger blue
            else if (expression == "dodgerblue")
            {
                color = new PdfRgbColor(30, 144, 255);
            }
            //firebrick
            else if (expression == "firebrick")
            {
                color = new PdfRgbColor(178, 34, 34);
            }
            //floral white
            else if (expression == "floralwhite")
            {
                color = new PdfRgbColor(255, 250, 240);
            }
            //forest green
            else if (expression == "forestgreen")
            {
                color = new PdfRgbColor(34, 139, 34);
            }
            //fuchsia
            else if (expression == "fuchsia")
            {
                color = new PdfRgbColor(255, 0, 255);
            }
            //gainsboro
            else if (expression == "gainsboro")
            {
                color = new PdfRgbColor(220, 220, 220);
            }
            //ghost white
            else if (expression == "ghostwhite")
            {
                color = new PdfRgbColor(248, 248, 255);
            }
            //gold
            else if (expression == "gold")
            {
                color = new PdfRgbColor(255, 215, 0);
            }
            //goldenrod
            else if (expression == "goldenrod")
            {
                color = new PdfRgbColor(218, 165, 32);
            }
            //gray
            else if (expression == "gray")
            {
                color = new PdfRgbColor(128, 128, 128);
            }
            //green
            else if (expression == "green")
            {
                color = new PdfRgbColor(0, 128, 0);
            }
            //green yellow
            else if (expression == "greenyellow")
            {
                color = new PdfRgbColor(173, 255, 47);
            }
            //grey
            else if (expression == "grey")
            {
                color = new PdfRgbColor(128, 128, 128);
            }
            //honeydew
            else if (expression == "honeydew")
            {
                color = new PdfRgbColor(240, 255, 240);
            }
            //hot pink
            else if (expression == "hotpink")
            {
                color = new PdfRgbColor(255, 105, 180);
            }
            //indian red
            else if (expression == "indianred")
            {
                color = new PdfRgbColor(205, 92, 92);
            }
            //indigo
            else if (expression == "indigo")
            {
                color = new PdfRgbColor(75, 0, 130);
            }
            //ivory
            else if (expression == "ivory")
            {
                color = new PdfRgbColor(255, 255, 240);
            }
            //khaki
            else if (expression == "khaki")
            {
                color = new PdfRgbColor(240, 230, 140);
            }
            //lavender
            else if (expression == "lavender")
            {
                color = new PdfRgbColor(230, 230, 250);
            }
            //lavender blush
            else if (expression == "lavenderblush")
            {
                color = new PdfRgbColor(255, 240, 245);
            }
            //lawn green
            else if (expression == "lawngreen")
            {
                color = new PdfRgbColor(124, 252, 0);
            }
            //lemon chiffon
            else if (expression == "lemonchiffon")
            {
                color = new PdfRgbColor(255, 250, 205);
            }
            //light blue
            else if (expression == "lightblue")
            {
                color = new PdfRgbColor(173, 216, 230);
            }
            //light coral
            else if (expression == "lightcoral")
            {
                color = new PdfRgbColor(240, 128, 128);
            }
            //light cyan
            else if (expression == "lightcyan")
            {
                color = new PdfRgbColor(224, 255, 255);
            }
            //light goldenrod yellow
            else if (expression == "lightgoldenrodyellow")
            {
                color = new PdfRgbColor(250, 250, 210);
            }
            //light gray
            else if (expression == "lightgray")
            {
                color = new PdfRgbColor(211, 211, 211);
            }
            //light green
            else if (expression == "lightgreen")
            {
                color = new PdfRgbColor(144, 238, 144);
            }
            //light grey
            else if (expression == "lightgrey")
            {
                color = new PdfRgbColor(211, 211, 211);
            }
            //light pink
            else if (expression == "lightpink")
            {
                color = new PdfRgbColor(255, 182, 193);
            }
            //light salmon
            else if (expression == "lightsalmon")
            {
                color = new PdfRgbColor(255, 160, 122);
            }
            //light sea green
            else if (expression == "lightseagreen")
            {
                color = new PdfRgbColor(32, 178, 170);
            }
            //light sky blue
            else if (expression == "lightskyblue")
            {
                color = new PdfRgbColor(135, 206, 250);
            }
            //light slate gray
            else if (expression == "lightslategray")
            {
                color = new PdfRgbColor(119, 136, 153);
            }
            //light slate grey
            else if (expression == "lightslategrey")
            {
                color = new PdfRgbColor(119, 136, 153);
            }
            //light steel blue
            else if (expression == "lightsteelblue")
            {
                color = new PdfRgbColor(176, 196, 222);
            }
            //light yellow
            else if (expression == "lightyellow")
            {
                color = new PdfRgbColor(255, 255, 224);
            }
            //lime
            else if (expression == "lime")
            {
                color = new PdfRgbColor(0, 255, 0);
            }
            //lime green
            else if (expression == "limegreen")
            {
                color = new PdfRgbColor(50, 205, 50);
            }
            //linen
            else if (expression == "linen")
            {
                color = new PdfRgbColor(250, 240, 230);
            }
            //magenta
            else if (expression == "magenta")
            {
                color = new PdfRgbColor(255, 0, 255);
            }
            //maroon
            else if (expression == "maroon")
            {
                color = new PdfRgbColor(128, 0, 0);
            }
            //medium aquamarine
            else if (expression == "mediumaquamarine")
            {
                color = new PdfRgbColor(102, 205, 170);
            }
            //medium blue
            else if (expression == "mediumblue")
            {
                color = new PdfRgbColor(0, 0, 205);
            }
            //medium orchid
            else if (expression == "mediumorchid")
            {
                color = new PdfRgbColor(186, 85, 211);
            }
            //medium purple
            else if (expression == "mediumpurple")
            {
                color = new PdfRgbColor(147, 112, 219);
            }
            //medium sea green
            else if (expression == "mediumseagreen")
            {
                color = new PdfRgbColor(60, 179, 113);
            }
            //medium slate blue
            else if (expression == "mediumslateblue")
            {
                color = new PdfRgbColor(123, 104, 238);
            }
            //medium spring green
            else if (expression == "mediumspringgreen")
            {
                color = new PdfRgbColor(0, 250, 154);
            }
            //medium turquoise
            else if (expression == "mediumturquoise")
            {
                color = new PdfRgbColor(72, 209, 204);
            }
            //medium violet red
            else if (expression == "mediumvioletred")
            {
                color = new PdfRgbColor(199, 21, 133);
            }
            //midnight blue
            else if (expression == "midnightblue")
            {
                color = new PdfRgbColor(25, 25, 112);
            }
            //mint cream
            else if (expression == "mintcream")
            {
                color = new PdfRgbColor(245, 255, 250);
            }
            //misty rose
            else if (expression == "mistyrose")
            {
                color = new PdfRgbColor(255, 228, 225);
            }
            //moccasin
            else if (expression == "moccasin")
            {
                color = new PdfRgbColor(255, 228, 181);
            }
            //navajo white
            else if (expression == "navajowhite")
            {
                color = new PdfRgbColor(255, 222, 173);
            }
            //navy
            else if (expression == "navy")
            {
                color = new PdfRgbColor(0, 0, 128);
            }
            //old lace
            else if (expression == "oldlace")
            {
                color = new PdfRgbColor(253, 245, 230);
            }
            //olive
            else if (expression == "olive")
            {
                color = new PdfRgbColor(128, 128, 0);
            }
            //olive drab
            else if (expression == "olivedrab")
            {
                color = new PdfRgbColor(107, 142, 35);
            }
            //orange
            else if (expression == "orange")
            {
                color = new PdfRgbColor(255, 165, 0);
            }
            //orange red
            else if (expression == "orangered")
            {
                color = new PdfRgbColor(255, 69, 0);
            }
            //orchid
            else if (expression == "orchid")
            {
                color = new PdfRgbColor(218, 112, 214);
            }
            //pale goldenrod
            else if (expression == "palegoldenrod")
            {
                color = new PdfRgbColor(238, 232, 170);
            }
            //pale green
            else if (expression == "palegreen")
            {
                color = new PdfRgbColor(152, 251, 152);
            }
            //pale turquoise
            else if (expression == "paleturquoise")
            {
                color = new PdfRgbColor(175, 238, 238);
            }
            //pale violet red
            else if (expression == "palevioletred")
            {
                color = new PdfRgbColor(219, 112, 147);
            }
            //papaya whip
            else if (expression == "papayawhip")
            {
                color = new PdfRgbColor(255, 239, 213);
            }
            //peach puff
            else if (expression == "peachpuff")
            {
                color = new PdfRgbColor(255, 218, 185);
            }
            //peru
            else if (expression == "peru")
            {
                color = new PdfRgbColor(205, 133, 63);
            }
            //pink
            else if (expression == "pink")
            {
                color = new PdfRgbColor(255, 192, 203);
            }
            //plum
            else if (expression == "plum")
            {
                color = new PdfRgbColor(221, 160, 221);
            }
            //powder blue
            else if (expression == "powderblue")
            {
                color = new PdfRgbColor(176, 224, 230);
            }
            //purple
            else if (expression == "purple")
            {
                color = new PdfRgbColor(128, 0, 128);
            }
            //red
            else if (expression == "red")
            {
                color = new PdfRgbColor(255, 0, 0);
            }
            //rosy brown
            else if (expression == "rosybrown")
            {
                color = new PdfRgbColor(188, 143, 143);
            }
            //royal blue
            else if (expression == "royalblue")
            {
                color = new PdfRgbColor(65, 105, 225);
            }
            //saddlebrown
            else if (expression == "saddlebrown")
            {
                color = new PdfRgbColor(139, 69, 19);
            }
            //salmon
            else if (expression == "salmon")
            {
                color = new PdfRgbColor(250, 128, 114);
            }
            //sandy brown
            else if (expression == "sandybrown")
            {
                color = new PdfRgbColor(244, 164, 96);
            }
            //sea green
            else if (expression == "seagreen")
            {
                color = new PdfRgbColor(46, 139, 87);
            }
            //seashell
            else if (expression == "seashell")
            {
                color = new PdfRgbColor(255, 245, 238);
            }
            //sienna
            else if (expression == "sienna")
            {
                color = new PdfRgbColor(160, 82, 45);
            }
            //silver
            else if (expression == "silver")
            {
                color = new PdfRgbColor(192, 192, 192);
            }
            //sky blue
            else if (expression == "skyblue")
            {
                color = new PdfRgbColor(135, 206, 235);
            }
            //slate blue
            else if (expression == "slateblue")
            {
                color = new PdfRgbColor(106, 90, 205);
            }
            //slate gray
            else if (expression == "slategray")
            {
                color = new PdfRgbColor(112, 128, 144);
            }
            //slate grey
            else if (expression == "slategrey")
            {
                color = new PdfRgbColor(112, 128, 144);
            }
            //snow
            else if (expression == "snow")
            {
                color = new PdfRgbColor(255, 250, 250);
            }
            //spring green
            else if (expression == "springgreen")
            {
                color = new PdfRgbColor(0, 255, 127);
            }
            //steel blue
            else if (expression == "steelblue")
            {
                color = new PdfRgbColor(70, 130, 180);
            }
            //tan
            else if (expression == "tan")
            {
                color = new PdfRgbColor(210, 180, 140);
            }
            //teal
            else if (expression == "teal")
            {
                color = new PdfRgbColor(0, 128, 128);
            }
            //thistle
            else if (expression == "thistle")
            {
                color = new PdfRgbColor(216, 191, 216);
            }
            //tomato
            else if (expression == "tomato")
            {
                color = new PdfRgbColor(255, 99, 71);
            }
            //turquoise
            else if (expression == "turquoise")
            {
                color = new PdfRgbColor(64, 224, 208);
            }
            //violet
            else if (expression == "violet")
            {
                color = new PdfRgbColor(238, 130, 238);
            }
            //wheat
            else if (expression == "wheat")
            {
                color = new PdfRgbColor(245, 222, 179);
            }
            //white
            else if (expression == "white")
            {
                color = new PdfRgbColor(255, 255, 255);
            }
            //white smoke
            else if (expression == "whitesmoke")
            {
                color = new PdfRgbColor(245, 245, 245);
            }
            //yellow
            else if (expression == "yellow")
            {
                color = new PdfRgbColor(255, 255, 0);
            }
            //yellow green
            else if (expression == "yellowgreen")
            {
                color = new PdfRgbColor(154, 205, 50);
            }

            // The result is a new PdfRgbColor, null for "none", or the caller's alternate.
            return color;
        }

        /// <summary>
        /// Parses value to dictionary
        /// </summary>
        /// <param name="value">css selector</param>
        /// <returns>parsed selector in dictionary</returns>
        internal static System.Collections.Generic.Dictionary<string, string> UncheckTextFile(string value)
        {
            // Parses a declaration list such as "fill: red; stroke-width: 2" into the entries fill
            // = red and stroke-width = 2.
            System.Collections.Generic.Dictionary<string, string> style = new System.Collections.Generic.Dictionary<string, string>();
            // A trailing semicolon yields an empty declaration, which the empty-key check skips.
            string[] declarations = value.Split(new char[] { ';' });
            string key = "";
            for (int i = 0; i < declarations.Length; i++)
            {
                // A value containing a colon is cut at it, so "a:b:c" stores "b" under "a".
                string[] pair = declarations[i].Split(new char[] { ':' });
                key = pair[0].Trim();
                if (key != "")
                {
                    // A later duplicate overwrites an earlier one, so the last declaration of a
                    // property wins.
                    style[key] = pair[1].Trim();
                }
            }
            return style;
        }

        /// <summary>
        /// Creates transformation matrix from node
        /// </summary>
        /// <param name="node">Node template</param>
        /// <param name="attribute">Attribute with value</param>
        /// <returns>Created transformation matrix</returns>
        internal static PdfMatrix JoinActivator(XmlNode node, XmlName attribute)
        {
            // Null when the attribute is missing; otherwise a fresh PdfMatrix to which each
            // recognized operation is applied.
            PdfMatrix matrix = null;

            string val = null;
            if (node.Attributes.TryGetValue(attribute, out val))
            {
                matrix = new PdfMatrix();

                // Splitting on parentheses yields alternating name and argument tokens:
                // "translate(10,20) scale(2)" gives "translate", "10,20", " scale" and "2", and
                // the names are trimmed below.
                string[] funcs = val.Split(new char[] { '(', ')' }, System.StringSplitOptions.RemoveEmptyEntries);

                // The loop steps in pairs, so a trailing name without an argument token is
                // ignored.
                for (int i = 0; i < funcs.Length - 1; i += 2)
                {
                    string func = funcs[i].Trim();

                    if (func == "translate")
                    {
                        string[] vals = funcs[i + 1].Trim().Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);

                        // Translation values go through unit conversion, so "1in" moves 72 points.
                        double dX = CheckWindow(vals[0], 0);
                        double dY = 0;

                        // A single translate value moves along x only.
                        if (vals.Length > 1)
                        {
                            dY = CheckWindow(vals[1], 0);
                        }

                        matrix.Translate(dX, dY);
                    }
                    else if (func == "rotate")
                    {
                        string[] vals = funcs[i + 1].Trim().Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);

                        double dAngle = 0;

                        // Only the first argument, the angle, is read and passed to Rotate.
                        double.TryParse(vals[0].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dAngle);

                        matrix.Rotate(dAngle);
                    }
                    else if (func == "scale")
                    {
                        string[] vals = funcs[i + 1].Trim().Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);

                        double xScale = 1;
                        double.TryParse(vals[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out xScale);

                        // A single scale factor applies to both axes, so "scale(2)" doubles x and
                        // y.
                        double yScale = xScale;

                        if (vals.Length > 1)
                        {
                            // A second factor is parsed on its own; if it fails to parse it
                            // becomes 0, because TryParse writes 0 on failure.
                            yScale = 1;
                            double.TryParse(vals[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out yScale);
                        }

                        matrix.Scale(xScale, yScale);

                    }
                    else if (func == "matrix")
                    {
                        string[] vals = funcs[i + 1].Trim().Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);

                        double a = 1;
                        // The six values are taken in a, b, c, d, e, f order. a and d are plain
                        // numbers, while b, c, e and f go through unit conversion.
                        double.TryParse(vals[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out a);

                        double b = CheckWindow(vals[1], 0);
                        double c = CheckWindow(vals[2], 0);

                        double d = 1;
                        double.TryParse(vals[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d);

                        double e = CheckWindow(vals[4], 0);
                        double f = CheckWindow(vals[5], 0);

                        // Operations are applied in the order they appear in the attribute, each
                        // through the PdfMatrix method for its kind.
                        matrix.Multiply(new PdfMatrix(a, b, c, d, e, f));
                    }

                }

            }

            return matrix;
        }

        /// <summary>
        /// Gets value of the attribute from the given node and it's ancestors
        /// </summary>
        internal static string AddFunction(XmlNode node, XmlName xmlName)
        {
            // Starts empty so a property that is found nowhere yields "", never null.
            string value = "";

            // css collects properties by precedence: a key is only added while absent, so the
            // first source to set it wins.
            Dictionary<string, string> css = new Dictionary<string, string>();

            XmlName xmlNameClass = new XmlName("class");

            //iterate up the tree to style attribute
            for (XmlNode currentNode = node; currentNode != null; currentNode = currentNode.ParentNode)
            {
                //look in node style
                Dictionary<string, string> nodeStyle = currentNode.Style;
                // At each level the node's inline style is consulted first and so takes
                // precedence.
                if (nodeStyle != null)
                {
                    foreach (KeyValuePair<string, string> item in nodeStyle)
                    {
                        // Properties already set by a closer node or a higher-ranking source are
                        // kept.
                        if (!(css.ContainsKey(item.Key)))
                        {
                            css[item.Key] = item.Value;
                        }
                    }
                }

                //look in node attribute
                if (!css.ContainsKey(xmlName.Value) && currentNode.Attributes.TryGetValue(xmlName, out value))
                {
                    // The attribute counts only when no style has already supplied the property,
                    // so style="fill:blue" beats fill="red" on the same node.
                    css[xmlName.Value] = value;
                }

                // CSS rules are consulted only when the document has a stylesheet.
                if (currentNode.Document.Css != null)
                {

                    //Class selector
                    string className = null;

                    // The class rule is looked up as "." plus the whole class attribute, so
                    // class="a b" is looked up as ".a b".
                    if (currentNode.Attributes.TryGetValue(xmlNameClass, out className))
                    {
                        if (currentNode.Document.Css.ContainsKey("." + className))
                        {
                            foreach (KeyValuePair<string, string> item in currentNode.Document.Css["." + className])
                            {
                                if (!(css.ContainsKey(item.Key)))
                                {
                                    css[item.Key] = item.Value;
                                }
                            }
                        }
                    }


                    //Element selector
                    if (currentNode.Document.Css.ContainsKey(currentNode.Name.Value))
                    {
                        // Element-name rules rank below the node's own style, its attribute and
                        // its class rule.
                        foreach (KeyValuePair<string, string> item in currentNode.Document.Css[currentNode.Name.Value])
                        {
                            if (!(css.ContainsKey(item.Key)))
                            {
                                css[item.Key] = item.Value;
                            }
                        }
                    }
                }

                //get from cache
                if (css.TryGetValue(xmlName.Value, out value))
                {
                    // Stops at the first node where the property is known. Otherwise the walk
                    // moves to the parent, so a property not set locally is taken from the nearest
                    // ancestor that sets it.
                    break;
                }
            }

            // When the walk reaches the root without a match, the failed lookups leave value null,
            // so it is reset to "". Callers use StartsWith and Length on the result without null
            // checks.
            if (value == null)
            {
                value = "";
            }

            return value;
        }

        /// <summary>
        /// Calculates circle from arc
        /// </summary>
        /// <param name="startPoint">current point in Pdf coordinate system</param>
        /// <param name="endPoint">end point in Pdf coordinate system</param>
        /// <param name="rx">X-axis elepse radius</param>
        /// <param name="ry">Y-axis elepsr radius</param>
        /// <param name="xAxisRotation">Aspect X-axis</param>
        /// <param name="isLarge">isLargeArc flag</param>
        /// <param name="isCw">Drawing direction</param>
        /// <returns>return stRadiuses[0] - rx, stRadiuses[1] - ry, [2] - cx, [3] - cy, [4] - angle, [5] - sweepAngle</returns>
        internal static double[] OrderReference(PdfPoint startPoint, PdfPoint endPoint, double rx, double ry, double xAxisRotation, bool isLarge, bool isCw)
        {
            // Converts an arc given by its end points, radii, x-axis rotation and large-arc and
            // direction flags into center form. It returns the possibly enlarged radii, the
            // center, and the start and sweep angles in degrees.
            double[] returnedValues = new double[6];

            //Station point
            double x = startPoint.X;
            double y = startPoint.Y;

            //End point			
            double x2 = endPoint.X;
            double y2 = endPoint.Y;

            //mid point distance
            double dx = (x - x2) / 2;
            // Half the chord vector; with start (0,0) and end (10,0) it is (-5, 0).
            double dy = (y - y2) / 2;

            //angle between X axis and X aspect
            double a = xAxisRotation * System.Math.PI / 180;

            //Other stuff
            double cosA = System.Math.Cos(a);
            double sinA = System.Math.Sin(a);

            //Cooordinates transformation
            double cdx = cosA * dx + sinA * dy;
            // Rotates the half-chord by the negative x-axis rotation so the ellipse axes line up
            // with the coordinate axes.
            double cdy = -sinA * dx + cosA * dy;

            //to a positive number
            rx = System.Math.Abs(rx);
            // Negative radii are used by magnitude.
            ry = System.Math.Abs(ry);

            //correcting the ellipse parameters, if points are not in range
            double rX2 = rx * rx;
            double rY2 = ry * ry;
            double cdx2 = cdx * cdx;
            double cdy2 = cdy * cdy;

            // A value above 1 means the ellipse is too small to reach both points. With rx = ry =
            // 2 and a half-chord of 5, it is 25 / 4 = 6.25, so both radii are scaled by 2.5 to 5.
            double criterionValue = cdx2 / rX2 + cdy2 / rY2;

            if (criterionValue > 1)
            {
                rx = System.Math.Sqrt(criterionValue) * rx;
                ry = System.Math.Sqrt(criterionValue) * ry;
                rX2 = rx * rx;
                rY2 = ry * ry;
            }


            // The sign picks which of the two possible centers is used, based on the large-arc and
            // direction flags.
            double sign = (isLarge == isCw) ? -1 : 1;

            //define centre
            double numerator = rX2 * rY2 - rX2 * cdy2 - rY2 * cdx2;
            // Rounding can leave the numerator slightly negative after the radius correction, so
            // it is clamped to 0 to keep Sqrt from returning NaN.
            numerator = numerator < 0 ? 0 : numerator;
            double denominator = rX2 * cdy2 + rY2 * cdx2;

            // In the example above the numerator is 0 after scaling, so coeff is 0 and the center
            // falls on the chord midpoint (5, 0).
            double coeff = sign * System.Math.Sqrt(numerator / denominator);

            // These give the center in the rotated frame, relative to the chord midpoint.
            double cxTemp = coeff * (rx * cdy / ry);
            double cyTemp = coeff * (-(ry * cdx / rx));

            //midpoint connecting two points
            double m_x = (x + x2) / 2;
            double m_y = (y + y2) / 2;

            //center
            double cx = m_x + (cosA * cxTemp - sinA * cyTemp);
            // Rotating back by the x-axis rotation and shifting by the midpoint gives the center
            // in the input coordinates.
            double cy = m_y + (sinA * cxTemp + cosA * cyTemp);

            //calculate equations of radii
            double xA1, yA1, xA2, yA2, ang1, ang2;
            // Vectors from the center to the start point (A1) and to the end point (A2), in the
            // rotated frame; in the example they are (-5, 0) and (5, 0).
            xA1 = (cdx - cxTemp);
            yA1 = (cdy - cyTemp);
            xA2 = (-cdx - cxTemp);
            yA2 = (-cdy - cyTemp);

            //Start angle
            double n = System.Math.Sqrt(xA1 * xA1 + yA1 * yA1);
            double l = xA1;

            // Acos gives 0 to 180 degrees, and the sign of the y component extends this to a
            // signed start angle; (-5, 0) gives 180.
            ang1 = ((yA1 < 0 ? -1 : 1) * System.Math.Acos(l / n));

            //in degrees
            ang1 = ang1 * 180 / System.Math.PI;

            //sweep angle
            n = System.Math.Sqrt((xA1 * xA1 + yA1 * yA1) * (xA2 * xA2 + yA2 * yA2));
            l = xA1 * xA2 + yA1 * yA2;

            // The cross-product sign sets the turning direction and the dot product the size of
            // the sweep. For (-5, 0) and (5, 0) the dot product is -25, and Acos(-1) gives 180
            // degrees.
            ang2 = ((xA1 * yA2 - yA1 * xA2 < 0 ? -1 : 1) * System.Math.Acos(l / n));

            //in degrees
            ang2 = ang2 * 180 / System.Math.PI;

            // Forces the sweep negative for counter-clockwise arcs and positive for clockwise
            // ones: a sweep of 90 with isCw false becomes -270, and -90 with isCw true becomes
            // 270.
            if (!isCw && ang2 > 0) ang2 -= 360;
            else if (isCw && ang2 < 0) ang2 += 360;

            // The remainder keeps the sign of its operand, so a negative sweep stays negative.
            ang2 %= 360;
            ang1 %= 360;

            // Output order is rx, ry, cx, cy, start angle, sweep angle.
            returnedValues[0] = rx;
            returnedValues[1] = ry;
            returnedValues[2] = cx;
            returnedValues[3] = cy;
            returnedValues[4] = ang1;
            returnedValues[5] = ang2;

            return returnedValues;
        }
    }
}
