/*
 * Turns SVG-style XML attributes, inline styles and document CSS into PDF drawing objects: pens
 * and brushes, colors, axial and radial gradient shadings, images with optional soft masks,
 * transform matrices and elliptical-arc geometry. Most paint requests start in CloneTextFile,
 * which gets each property through ListBuilder's inherited lookup and then either parses a color
 * with ExitActivity or resolves a url(#id) gradient through DisposeMethod, ListPage and
 * DeleteNode. Referenced elements are found by climbing the ancestors of the referencing node and
 * checking their direct children and their defs children. The class keeps no state of its own, but
 * BatchBuildTeltanex and ListPage write attributes into the referenced nodes, so those changes
 * stay in the shared XML tree.
 */
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using System.IO;
using System.Collections.Generic;
namespace MivaFen.Mono
{
    /// <summary>
    /// Holds only internal static helpers and no fields, so every method works only from its
    /// arguments and the XML tree it is given.
    /// </summary>
    internal class NetworkFactory
    {
        /// <summary>
        /// Resolves a reference attribute such as mask="url(#m1)" to an element with that id,
        /// searching only inside defs elements of the ancestors. The element's type is never
        /// checked. The reference is read straight from the node's own attributes, so values
        /// inherited from ancestors or set through CSS are not seen here.
        /// </summary>
        internal
        static XmlNode BatchBuildTeltanex(XmlNode syncObjectHandle, XmlName firstNode)
        {
            XmlNode brand = null;
            XmlName nestedValue = new XmlName("id");
            string xmlName = null;
            // When the attribute is missing, no search runs and brand stays null.
            if (syncObjectHandle.Attributes.TryGetValue(firstNode, out xmlName))
            {
                // Strips the url( wrapper: for "url(#m1)" the length is 8, so Substring(4, 3)
                // gives "#m1". This assumes the closing parenthesis is the last character.
                if (xmlName.StartsWith("url("))
                {
                    xmlName = xmlName.Substring(4, xmlName.Length - 5);
                }
                // A leading # is dropped so the id can be compared with the id attribute of
                // candidates: "#m1" becomes "m1". Bare ids without # are accepted as they are.
                if (xmlName.StartsWith("#"))
                {
                    xmlName = xmlName.Substring(1);
                }
                // The search starts at the parent, not at the node, and climbs one level at a
                // time, so a defs block at the nearest ancestor is tried before ones higher up.
                XmlNode node = syncObjectHandle.ParentNode;
                while (node != null)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        if (node.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defNode = node.ChildNodes[i];
                            for (int j = 0; j < defNode.ChildNodes.Count; j++)
                            {
                                string id = null;
                                // Children without an id get null from TryGetValue, and null never
                                // equals a stripped reference string, so they are skipped.
                                defNode.ChildNodes[j].Attributes.TryGetValue(nestedValue, out id);
                                if (id == xmlName)
                                {
                                    brand = defNode.ChildNodes[j];
                                    // This break leaves only the loop over defs children. The scan
                                    // of this level's other children goes on, so a later defs
                                    // block at the same level with the same id replaces the match.
                                    break;
                                }
                            }
                        }
                    }

                    // Climbing stops at the first ancestor level that produced a match. Higher
                    // levels are not examined.
                    if (brand != null)
                    {
                        break;
                    }

                    node = node.ParentNode;
                }
            }
            XmlName maskName = new XmlName("mask");
            // The referencing node's mask attribute is written into the found element itself. That
            // change stays in the tree and is seen by every other node that refers to the same
            // element.
            if (brand != null && syncObjectHandle.Attributes.ContainsKey(maskName))
            {
                brand.Attributes[maskName] = syncObjectHandle.Attributes[maskName];
            }
            XmlName refX = new XmlName("refX");
            if (syncObjectHandle.Attributes.ContainsKey(refX))
            {
                brand.Attributes[refX] = syncObjectHandle.Attributes[refX];
            }
            return brand;
        }
        /// <summary>
        /// Finds the element named nodeInstance whose id matches the reference in the firstNode
        /// property, for example the mask element for mask="url(#m)". The value comes from
        /// ListBuilder, so it may be inherited from an ancestor or come from inline style or CSS.
        /// Matches are accepted both as direct children of an ancestor and inside that ancestor's
        /// defs elements. The result is null when the property is empty or nothing matches.
        /// </summary>
        internal
        static XmlNode CloneDirectory(XmlNode syncObjectHandle, XmlName firstNode, string nodeInstance)
        {
            XmlNode brand = null;
            XmlName nestedValue = new XmlName("id");
            // ListBuilder returns "" rather than null when the property is found nowhere, which is
            // why emptiness is tested here.
            string xmlName = ListBuilder(syncObjectHandle, firstNode);
            if (!string.IsNullOrEmpty(xmlName))
            {
                if (xmlName.StartsWith("url("))
                {
                    xmlName = xmlName.Substring(4, xmlName.Length - 5);
                }
                if (xmlName.StartsWith("#"))
                {
                    xmlName = xmlName.Substring(1);
                }
                for (XmlNode node = syncObjectHandle.ParentNode; node
                    != null; node = node.ParentNode)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        // Direct children of the current ancestor must have the requested element
                        // name and the matching id.
                        if (node.ChildNodes[i].Name.Value
                            == nodeInstance)
                        {
                            string id = null;
                            node.ChildNodes[i].Attributes.TryGetValue(nestedValue, out id);
                            if (id == xmlName)
                            {
                                brand = node.ChildNodes[i];
                                break;
                            }
                        }
                        // Inside defs the id is read before the name is checked. Only children
                        // whose name equals nodeInstance can match.
                        if (node.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defNode = node.ChildNodes[i];
                            for (int j = 0; j < defNode.ChildNodes.Count; j++)
                            {
                                string id = null;
                                defNode.ChildNodes[j]
                                    .Attributes.TryGetValue(
                                    nestedValue, out id);
                                if (defNode.ChildNodes[j].Name.Value
                                    == nodeInstance)
                                {
                                    if (id == xmlName)
                                    {
                                        brand = defNode.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Ends the upward walk as soon as one ancestor level yields a match, so the
                    // nearest definition wins.
                    if (brand != null)
                    {
                        break;
                    }
                }
            }
            return brand;
        }
        /// <summary>
        /// Works like ListPage but accepts only linearGradient elements and does not follow
        /// xlink:href chains. The reference is read from the node's own attribute, not through
        /// ListBuilder, so inherited and CSS values are ignored. It returns null when the attribute
        /// is absent or no linear gradient with that id is found among an ancestor's children or
        /// defs children.
        /// </summary>
        internal
        static XmlNode Register(XmlNode syncObjectHandle,
            XmlName firstNode)
        {
            XmlNode brand = null;
            XmlName nestedValue = new XmlName("id");
            string xmlName = null;
            if (syncObjectHandle.Attributes.TryGetValue(firstNode, out xmlName))
            {
                if (xmlName.StartsWith("url("))
                {
                    xmlName = xmlName.Substring(4, xmlName.Length - 5);
                }
                if (xmlName.StartsWith("#"))
                {
                    xmlName = xmlName.Substring(1);
                }
                XmlNode node = syncObjectHandle.ParentNode;
                while (node != null)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        // A linearGradient that is a direct child of an ancestor is accepted
                        // without having to sit inside defs.
                        if (node.ChildNodes[i].Name.Value == "linearGradient")
                        {
                            string id = null;
                            node.ChildNodes[i].Attributes.TryGetValue(nestedValue, out id);
                            if (id == xmlName)
                            {
                                brand = node.ChildNodes[i];
                                break;
                            }
                        }
                        if (node.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defNode = node.ChildNodes[i];
                            for (int j = 0; j < defNode.ChildNodes.Count; j++)
                            {
                                string id = null;
                                defNode.ChildNodes[j].Attributes.TryGetValue(nestedValue, out id);
                                if (defNode.ChildNodes[j].Name.Value == "linearGradient")
                                {
                                    if (id == xmlName)
                                    {
                                        brand = defNode.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (brand != null)
                    {
                        break;
                    }

                    node = node.ParentNode;
                }
            }
            return brand;
        }
        /// <summary>
        /// Reads a factor such as an opacity, accepting a plain number or a percentage, with 1 as
        /// the result whenever the property is missing or not a number. For example "40%" gives 40
        /// / 100 = 0.4, "0.4" gives 0.4, and "abc" gives 1. The value goes through ListBuilder, so
        /// it can be inherited or come from CSS.
        /// </summary>
        internal static double DeployDatabase(XmlNode syncObjectHandle, XmlName firstNode)
        {
            double useTimer = 1;
            string xmlName = ListBuilder(syncObjectHandle, firstNode);
            if (!string.IsNullOrEmpty(xmlName))
            {
                double fakeValue = 1;
                // A trailing % selects a divisor of 100 and is removed before parsing, because
                // double.TryParse would reject the % sign.
                if (xmlName.EndsWith("%"))
                {
                    fakeValue = 100;
                    xmlName = xmlName.Substring(0, xmlName.Length - 1);
                }
                // Invariant culture keeps "0.5" parsing as one half whatever the thread culture
                // is. On failure TryParse sets useTimer to 0, so the default of 1 has to be
                // restored.
                if (!double.TryParse(xmlName, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out useTimer))
                {
                    useTimer = 1;
                }
                else
                {
                    useTimer /= fakeValue;
                }
            }
            return useTimer;
        }
        /// <summary>
        /// Loads the image referenced by the firstNode attribute, either from an inline data URI or
        /// from a file, as a PNG or JPEG PDF image. It then attaches a soft mask when a mask
        /// element holds a suitable image. nodeInstance is a folder prefix for file paths, or null
        /// to use the path as given. The result is null for unsupported formats, missing files,
        /// fragment references or a path outside the folder.
        /// </summary>
        internal static PdfImage AddOutline(XmlNode syncObjectHandle, XmlName firstNode, string nodeInstance)
        {
            PdfImage caret = null;
            XmlName nestedValue = new XmlName("id");
            string xmlName = null;
            if (syncObjectHandle.Attributes.TryGetValue(firstNode, out xmlName))
            {
                // For "data:image/png;base64,iVBOR..." the part before the first comma,
                // "data:image/png;base64", is the header and everything after it is the payload.
                if (xmlName.StartsWith("data:"))
                {
                    int pos = xmlName.IndexOf(',');
                    if (pos != -1)
                    {
                        string header = xmlName.Substring(0, pos);
                        string imageData = xmlName.Substring(pos + 1);
                        // Only base64 payloads are decoded, and other encodings leave the result
                        // null. Convert.FromBase64String throws FormatException on malformed
                        // input, and nothing here catches it.
                        if (header.IndexOf("base64") != -1)
                        {
                            System.IO.MemoryStream ms = new System.IO.MemoryStream(System.Convert.FromBase64String(imageData));
                            if (header.IndexOf("image/png") != -1)
                            {
                                caret = new PdfPngImage(ms);
                            }
                            // This is not an else branch, so the image type depends only on which
                            // MIME substrings the header contains. A header naming neither PNG nor
                            // JPEG leaves the result null even though the bytes were decoded.
                            if (header.IndexOf("image/jpeg") != -1 || header.IndexOf("image/jpg") != -1)
                            {
                                caret = new PdfJpegImage(ms);
                            }
                        }
                    }
                }
                else if (!xmlName.StartsWith("#"))
                {
                    bool inFolder = true;
                    if (nodeInstance != null)
                    {
                        // The folder is joined by plain concatenation with no separator added, so
                        // nodeInstance has to end with a directory separator. IsInsideFolder then
                        // rejects combined paths that leave the folder, for example through "../"
                        // segments.
                        xmlName = nodeInstance + xmlName;
                        inFolder = IsInsideFolder(nodeInstance, xmlName);
                    }
                    // With a null nodeInstance the path is used relative to the process working
                    // directory, and only its existence is checked.
                    if (inFolder && System.IO.File.Exists(xmlName))
                    {
                        System.IO.MemoryStream ms = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(xmlName));
                        // The file type is taken only from a lowercase extension, so "photo.PNG"
                        // or "photo.gif" produces no image even though the bytes were read.
                        if (xmlName.EndsWith(".png"))
                        {
                            caret = new PdfPngImage(ms);
                        }
                        if (xmlName.EndsWith(".jpeg") || xmlName.EndsWith(".jpg"))
                        {
                            caret = new PdfJpegImage(ms);
                        }
                    }
                }
            }
            if (caret != null)
            {
                // The mask reference is resolved only after an image was built. CloneDirectory
                // looks up the mask property, which may be inherited or come from CSS, and finds a
                // mask element with that id.
                XmlNode brand = CloneDirectory(syncObjectHandle, new XmlName("mask"), "mask");
                if (brand != null)
                {
                    if (brand.ChildNodes.Count > 0)
                    {
                        // Only the mask's first child is considered, and only when it is an image
                        // element. Other mask content is ignored.
                        if (brand.ChildNodes[0].Name.Value == "image")
                        {
                            // The mask image is loaded by the same method with the same attribute
                            // name and folder. It follows the same data-URI, file and folder rules
                            // and may look up a mask of its own.
                            PdfImage mask = AddOutline(brand.ChildNodes[0], firstNode, nodeInstance);
                            if (mask != null)
                            {
                                // Only an 8-bit, one-channel image becomes a PdfSoftMask. Any
                                // other mask image is dropped and the picture is returned without
                                // a mask.
                                if (mask.BitsPerComponent == 8)
                                {
                                    if (mask.ColorSpace.ColorComponentCount == 1)
                                    {
                                        caret.Mask = new PdfSoftMask(mask);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return caret;
        }
        /// <summary>
        /// Resolves a gradient reference to a linearGradient or radialGradient element and follows
        /// xlink:href chains to the gradient that holds the stops. Each referring gradient's
        /// geometry attributes are copied onto the gradient it points to. The result is null when
        /// the reference is missing, when no matching gradient is found, or when an href in the
        /// chain cannot be resolved.
        /// </summary>
        internal
        static XmlNode ListPage(XmlNode syncObjectHandle, XmlName firstNode)
        {
            XmlNode brand = null;
            XmlName nestedValue = new XmlName("id");
            string xmlName = null;
            if (syncObjectHandle.Attributes.TryGetValue(firstNode, out xmlName))
            {
                if (xmlName.StartsWith("url("))
                {
                    xmlName = xmlName.Substring(4, xmlName.Length - 5);
                }
                if (xmlName.StartsWith("#"))
                {
                    xmlName = xmlName.Substring(1);
                }
                for (XmlNode node = syncObjectHandle.ParentNode; node != null; node = node.ParentNode)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        // Both gradient types are accepted as direct children of an ancestor as
                        // well as inside defs, and the last match within the nearest matching
                        // level wins.
                        if (node.ChildNodes[i].Name.Value == "linearGradient" || node.ChildNodes[i].Name.Value == "radialGradient")
                        {
                            string id = null;
                            node.ChildNodes[i].Attributes.TryGetValue(nestedValue, out id);
                            if (id == xmlName)
                            {
                                brand = node.ChildNodes[i];
                                break;
                            }
                        }
                        if (node.ChildNodes[i].Name.Value == "defs")
                        {
                            XmlNode defNode = node.ChildNodes[i];
                            for (int j = 0; j < defNode.ChildNodes.Count; j++)
                            {
                                string id = null;
                                defNode.ChildNodes[j]
                                    .Attributes.TryGetValue(
                                    nestedValue, out id);
                                if (defNode.ChildNodes[j].Name.Value == "linearGradient" || defNode.ChildNodes[j].Name.Value == "radialGradient")
                                {
                                    if (id == xmlName)
                                    {
                                        brand = defNode.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (brand != null)
                    {
                        break;
                    }
                }
            }
            // For a chain where g1 has xlink:href="#g2", the recursive call resolves g2 (and, in
            // turn, whatever g2 points to) by searching from g1's parent upward. The final
            // gradient of the chain is returned.
            if (brand != null)
            {
                XmlName reference = new XmlName("xlink:href");
                if (brand.Attributes.ContainsKey(reference))
                {
                    XmlNode newNode = ListPage(brand, reference);
                    if (newNode != null)
                    {
                        // The listed geometry attributes of the referring gradient overwrite those
                        // on the target. This writes into the target node in the tree, so every
                        // later user of that target sees the copied values.
                        DisconnectFile(brand, newNode, new string[] { "gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy" });
                    }
                    // The target replaces the referring gradient even when it is null, so an
                    // unresolvable href makes the whole lookup return null.
                    brand = newNode;
                }
            }
            return brand;
        }
        /// <summary>
        /// Tells whether path, once made absolute, lies inside folder. AddOutline relies on it to
        /// keep file reads within the given folder.
        /// </summary>
        private
        static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                // An empty or null folder means the current directory. GetFullPath makes both
                // paths absolute and resolves "." and ".." segments before they are compared.
                string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                // Adding a trailing separator makes the prefix test match whole directory names.
                // Without it, root "/data/img" would accept "/data/img2/x.png", but "/data/img/"
                // does not.
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                string full = Path.GetFullPath(path);
                // Where the separator is a backslash, paths are compared ignoring case. Elsewhere
                // the comparison is ordinal and case-sensitive.
                System.StringComparison comparison = Path.DirectorySeparatorChar == '\\' ? System.StringComparison.OrdinalIgnoreCase : System.StringComparison.Ordinal;
                return full.StartsWith(root, comparison);
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Copies each named attribute that syncObjectHandle has onto firstNode and overwrites what
        /// is there. Names that syncObjectHandle lacks leave firstNode's value untouched. For
        /// example, with the gradient list, x1 set only on the source replaces x1 on the target
        /// while y1 on the target stays.
        /// </summary>
        private
        static void DisconnectFile(XmlNode syncObjectHandle, XmlNode firstNode, string[] nodeInstance)
        {
            for (int i = 0; i < nodeInstance.Length; i++)
            {
                XmlName value = new XmlName(nodeInstance[i]);
                if (syncObjectHandle.Attributes.ContainsKey(value))
                {
                    firstNode.Attributes[value] = syncObjectHandle.Attributes[value];
                }
            }
        }
        /// <summary>
        /// Turns a url(#id) paint reference into a PDF pattern color. A linear gradient becomes an
        /// axial shading and a radial gradient becomes a radial shading, both sized to the bounding
        /// rectangle nodeInstance. handlerID is returned unchanged when the reference does not
        /// resolve to either kind of gradient.
        /// </summary>
        internal
        static PdfColor DisposeMethod(XmlNode syncObjectHandle,
            XmlName firstNode, PdfVisualRectangle nodeInstance,
            PdfColor handlerID)
        {
            PdfColor sportsId = handlerID;
            XmlNode brand = ListPage(syncObjectHandle, firstNode);
            if (brand != null)
            {
                if (brand.Name.Value == "linearGradient")
                {
                    sportsId = SelectTreeNode(brand, nodeInstance);
                }
                if (brand.Name.Value == "radialGradient")
                {
                    sportsId = UncheckNode(brand, nodeInstance);
                }
            }
            return sportsId;
        }
        /// <summary>
        /// Builds the axial shading for a linear gradient. Missing x1 and y1 count as 0 and missing
        /// x2 and y2 count as 1, in units of the bounding box unless gradientUnits says otherwise.
        /// The color function comes from the stop children via DeleteNode.
        /// </summary>
        private
        static PdfColor SelectTreeNode(XmlNode syncObjectHandle,
            PdfVisualRectangle firstNode)
        {
            bool percentX1, percentY1, percentX2, percentY2;
            double tabGroup = FindPlugin(syncObjectHandle,
                new XmlName("x1"), 0, out percentX1);
            double sortBy = FindPlugin(syncObjectHandle,
                new XmlName("y1"), 0, out percentY1);
            double displayName = FindPlugin(syncObjectHandle,
                new XmlName("x2"), 1, out percentX2);
            double disconnectPort = FindPlugin(syncObjectHandle,
                new XmlName("y2"), 1, out percentY2);
            // UncheckGroup only flags percentages and does not scale them, so the division happens
            // here: "25%" becomes 0.25.
            if (percentX1) tabGroup /= 100;
            if (percentY1) sortBy /= 100;
            if (percentX2) displayName /= 100;
            if (percentY2) disconnectPort /= 100;
            string inputStream = "objectBoundingBox";
            // TryGetValue sets the out value to null when the attribute is absent, so the default
            // unit has to be assigned again.
            if (!syncObjectHandle.Attributes.TryGetValue(
                new XmlName("gradientUnits"), out inputStream))
            {
                inputStream = "objectBoundingBox";
            }
            // Bounding-box units are fractions of the rectangle. With Left 10 and Width 200, x1
            // 0.25 maps to 10 + 200 × 0.25 = 60. Any other gradientUnits value, such as
            // userSpaceOnUse, leaves the coordinates as read.
            if (inputStream == "objectBoundingBox")
            {
                tabGroup = firstNode.Left + firstNode.Width * tabGroup;
                sortBy = firstNode.Top + firstNode.Height * sortBy;
                displayName = firstNode.Left + firstNode.Width * displayName;
                disconnectPort = firstNode.Top + firstNode.Height * disconnectPort;
            }
            PdfFunctions.PdfFunction mathBlock = DeleteNode(
                syncObjectHandle);
            // ExtendStart and ExtendEnd carry the end colors beyond the two points, so the area
            // outside the gradient line is painted with the first and last stop colors.
            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
            {
                ExtendStart
                = true,
                ExtendEnd = true,
                ColorSpace = PdfRgbColorSpace.Instance,
                Function
                = mathBlock,
                StartPoint = new PdfPoint(tabGroup, sortBy),
                EndPoint
                = new PdfPoint(displayName, disconnectPort)
            })));
        }
        /// <summary>
        /// Builds the radial shading for a radialGradient. The end circle is centered on cx and cy
        /// with radius r, and a zero-radius start circle sits on the focal point fx and fy. Missing
        /// values default to cx 0, cy 0, r 0.5, fx 1 and fy 1.
        /// </summary>
        private
        static PdfColor UncheckNode(XmlNode syncObjectHandle,
            PdfVisualRectangle firstNode)
        {
            double tabGroup = FindPlugin(syncObjectHandle,
                new XmlName("cx"), 0);
            double sortBy = FindPlugin(syncObjectHandle,
                new XmlName("cy"), 0);
            double displayName = FindPlugin(syncObjectHandle,
                new XmlName("r"), 0.5);
            double disconnectPort = FindPlugin(syncObjectHandle,
                new XmlName("fx"), 1);
            double userIndex = FindPlugin(syncObjectHandle,
                new XmlName("fy"), 1);
            string inputStream = "objectBoundingBox";
            if (!syncObjectHandle.Attributes.TryGetValue(
                new XmlName("gradientUnits"), out inputStream))
            {
                inputStream = "objectBoundingBox";
            }
            // In bounding-box units the radius is scaled by the width only. With Width 200 and
            // Height 100, r 0.5 gives a radius of 100, so the circle is not stretched to the box's
            // aspect ratio.
            if (inputStream == "objectBoundingBox")
            {
                tabGroup = firstNode.Left + firstNode.Width * tabGroup;
                sortBy = firstNode.Top + firstNode.Height * sortBy;
                displayName = firstNode.Width * displayName;
                disconnectPort = firstNode.Left + firstNode.Width * disconnectPort;
                userIndex = firstNode.Top + firstNode.Height * userIndex;
            }
            PdfFunctions.PdfFunction mathBlock = DeleteNode(
                syncObjectHandle);
            // The shading runs from a point (radius 0) at the focus out to the full circle, and
            // both extends fill the area outside with the end colors.
            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
            {
                ExtendStart
                = true,
                ExtendEnd = true,
                ColorSpace = PdfRgbColorSpace.Instance,
                Function
                = mathBlock,
                StartCircleCenter = new PdfPoint(disconnectPort, userIndex),
                StartCircleRadius = 0,
                EndCircleCenter = new PdfPoint(tabGroup, sortBy),
                EndCircleRadius
                = displayName
            })));
        }
        /// <summary>
        /// Builds the PDF color function over the domain 0 to 1 from the gradient's child stops.
        /// One linear segment is used when there are exactly two positions after padding, and a
        /// stitching function of linear segments otherwise. Each child's offset attribute gives its
        /// position and its stop-color attribute gives its color, which is black when absent. Both
        /// are read from the child's own attributes only, not from style or CSS.
        /// </summary>
        private
        static PdfFunctions.PdfFunction DeleteNode(XmlNode syncObjectHandle)
        {
            PdfFunctions.PdfFunction archiveEntry = null;
            List<double> sccNodes = new List<double>();
            List<PdfColor> schemaValue = new List<PdfColor>();
            bool changesHandler = false;
            for (int i = 0; i < syncObjectHandle.ChildNodes.Count; i++)
            {
                // Every child counts as a stop, whatever its element name. A child without offset
                // is placed at 0.
                XmlNode foundNode = syncObjectHandle.ChildNodes[i];
                double toDelete = FindPlugin(foundNode,
                    new XmlName("offset"), 0, out changesHandler);
                if (changesHandler)
                {
                    toDelete /= 100;
                }
                sccNodes.Add(toDelete);
                PdfColor solutionContentNode = NavigateLine(
                    foundNode, new XmlName("stop-color"),
                    PdfRgbColor.Black);
                schemaValue.Add(solutionContentNode);
            }
            // The function has to cover 0 to 1, so a first stop after 0 is repeated at 0 and a
            // last stop before 1 is repeated at 1. Offsets [0.2, 0.7] with colors [A, B] become
            // [0, 0.2, 0.7, 1] with [A, A, B, B].
            if (sccNodes[0] > 0)
            {
                sccNodes.Insert(0, 0);
                schemaValue.Insert(0, schemaValue[0]);
            }
            if (sccNodes[sccNodes.Count - 1] < 1)
            {
                sccNodes.Add(1);
                schemaValue.Add(schemaValue[schemaValue.Count - 1]);
            }
            // Two positions mean a single interpolation from the first to the second color.
            // Exponent 1 makes the blend linear.
            if (sccNodes.Count == 2)
            {
                PdfFunctions.PdfExponentialFunction psFunction = new PdfFunctions.PdfExponentialFunction();
                psFunction.Exponent = 1;
                psFunction.Domain = new double[] { 0, 1 };
                psFunction.C0 = schemaValue[0].Value;
                psFunction.C1 = schemaValue[1].Value;
                archiveEntry = psFunction;
            }
            else
            {
                // Each consecutive pair of colors gets its own linear segment. For [0, 0.2, 0.7,
                // 1] that is three segments: A to A, A to B and B to B.
                PdfFunctions.PdfStitchingFunction reflectionFunction = new PdfFunctions.PdfStitchingFunction();
                reflectionFunction.Domain = new double[] { 0, 1 };
                List<double> Convert = new List<double>();
                for (int i = 0; i < schemaValue.Count - 1; i++)
                {
                    PdfFunctions.PdfExponentialFunction exponentialFunction = new PdfFunctions.PdfExponentialFunction();
                    exponentialFunction.Exponent = 1;
                    exponentialFunction.Domain = new double[] { 0, 1 };
                    exponentialFunction.C0 = schemaValue[i].Value;
                    exponentialFunction.C1 = schemaValue[i + 1].Value;
                    reflectionFunction.Functions.Add(exponentialFunction);
                    // Each segment's part of the input is mapped onto 0 to 1 in order, giving
                    // Encode [0, 1, 0, 1, 0, 1] for three segments.
                    Convert.Add(0);
                    Convert.Add(1);
                }
                reflectionFunction.Encode = Convert.ToArray();
                // Bounds are the inner boundaries only. With the outer 0 and 1 removed, [0, 0.2,
                // 0.7, 1] leaves [0.2, 0.7], one fewer than the number of segments.
                sccNodes.RemoveAt(sccNodes.Count - 1);
                sccNodes.RemoveAt(0);
                reflectionFunction.Bounds = sccNodes.ToArray();
                archiveEntry = reflectionFunction;
            }
            return archiveEntry;
        }
        /// <summary>
        /// Produces the stroke pen and fill brush for an element. firstNode names the stroke
        /// property, nodeInstance the fill property, and handlerID is the bounding box used for
        /// gradient paints. Every property goes through ListBuilder, so inherited values and CSS
        /// apply. A missing stroke gives no pen, and a missing fill gives a black brush. nodeID or
        /// lastCaption is null when the stroke or fill is "none", when the stroke width is 0, or
        /// when fill-opacity is 0.
        /// </summary>
        internal
        static void CloneTextFile(XmlNode syncObjectHandle,
            XmlName firstNode, XmlName nodeInstance,
            PdfVisualRectangle handlerID, out PdfPen nodeID,
            out PdfBrush lastCaption)
        {
            PdfColor intuitiveOption = null;
            // ListBuilder never returns null, so StartsWith is safe. Any value that is not a
            // url(#...) reference goes to the color parser with a null default, which means an
            // absent or unknown stroke draws nothing.
            string xmlName = ListBuilder(syncObjectHandle, firstNode);
            if (xmlName.StartsWith("url(#"))
            {
                intuitiveOption = DisposeMethod(syncObjectHandle, firstNode, handlerID, null);
            }
            else
            {
                intuitiveOption = ExitActivity(xmlName, null);
            }
            // Stroke widths accept unit suffixes through UncheckGroup, for example "2mm" gives
            // about 5.67 points. Without the property the width is 1.
            string optionalModule = ListBuilder(syncObjectHandle, new XmlName("stroke-width"));
            double hashValue = 1;
            if (optionalModule.Length > 0)
            {
                hashValue = UncheckGroup(optionalModule, hashValue);
            }
            // Line cap and line join keep the PDF defaults Flat and Miter unless one of the
            // strings the converters recognize is given.
            string lambdaValues = ListBuilder(syncObjectHandle, new XmlName("stroke-linecap"));
            PdfLineCap detailsFunction = PdfLineCap.Flat;
            if (lambdaValues.Length > 0)
            {
                detailsFunction = ReplaceGroup(lambdaValues,
                    detailsFunction);
            }
            string interactiveComponents = ListBuilder(syncObjectHandle, new XmlName("stroke-linejoin"));
            PdfLineJoin privateMoment = PdfLineJoin.Miter;
            if (interactiveComponents.Length > 0)
            {
                privateMoment = ResolveActivity(
                    interactiveComponents, privateMoment);
            }
            // A dash offset that fails to parse leaves 0, because TryParse assigns 0 on failure.
            string mainLayout = ListBuilder(syncObjectHandle, new XmlName("stroke-dashoffset"));
            double nodeCollection = 0;
            if (mainLayout.Length > 0)
            {
                double.TryParse(mainLayout, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out nodeCollection);
            }
            // Dash lists may use commas, spaces or both. "5, 3" splits into "5", "" and "3", and
            // the empty piece fails to parse and is skipped, giving [5, 3].
            string menuNames = ListBuilder(syncObjectHandle, new XmlName("stroke-dasharray"));
            double[] actionList = null;
            if (menuNames.Length > 0)
            {
                List<double> listNodes = new List<double>(8);
                string[] dashArray = menuNames.Split(new
                    char[] { ',', ' ' });
                double cursorBehind = 0;
                for (int i = 0; i < dashArray.Length; i++)
                {
                    if (double.TryParse(dashArray[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out cursorBehind))
                    {
                        listNodes.Add(cursorBehind);
                    }
                }
                actionList = listNodes.ToArray();
            }
            // Unlike the stroke, the fill falls back to black, both when the property is absent
            // and when the color text is not recognized.
            PdfColor containerColor = PdfRgbColor.Black;
            xmlName = ListBuilder(syncObjectHandle, nodeInstance);
            if (xmlName.StartsWith("url(#"))
            {
                containerColor = DisposeMethod(syncObjectHandle, nodeInstance, handlerID, null);
            }
            else
            {
                containerColor = ExitActivity(xmlName, PdfRgbColor.Black);
            }
            // Only fill-opacity 0 has an effect in this method: it removes the brush entirely.
            // Other values parse but do not change the brush.
            string valuesHandling = ListBuilder(syncObjectHandle, new XmlName("fill-opacity"));
            double rowWidth = 1;
            if (valuesHandling.Length > 0)
            {
                if (!double.TryParse(valuesHandling, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out rowWidth))
                {
                    rowWidth = 1;
                }
            }
            if (rowWidth == 0)
            {
                containerColor = null;
            }
            // Gradient fills arrive as pattern colors and need a PdfPatternBrush. Every other
            // color space uses a plain PdfBrush.
            lastCaption = containerColor != null ? containerColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(containerColor) : new PdfPatternBrush(containerColor as PdfPatternColor) : null;
            // A stroke width of 0 means no pen at all, and pattern colors get a PdfPatternPen. The
            // cap, join and dash settings are applied only when a pen exists.
            nodeID = intuitiveOption != null && hashValue != 0 ? intuitiveOption.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(intuitiveOption, hashValue) : new PdfPatternPen(intuitiveOption as PdfPatternColor, hashValue) : null;
            if (nodeID != null)
            {
                nodeID.LineCap = detailsFunction;
                nodeID.LineJoin = privateMoment;
                nodeID.DashOffset = nodeCollection;
                nodeID.DashPattern = actionList;
            }
        }
        /// <summary>
        /// Maps a stroke-linecap keyword to a PDF line cap. "round" and "pq" are recognized, and
        /// any other text returns the caller's default unchanged.
        /// </summary>
        internal static PdfLineCap ReplaceGroup(string syncObjectHandle, PdfLineCap firstNode)
        {
            switch (syncObjectHandle)
            {
                case "round":
                    firstNode = PdfLineCap.Round;
                    break;
                case "pq":
                    firstNode = PdfLineCap.Square;
                    break;
            }
            return firstNode;
        }
        /// <summary>
        /// Maps a stroke-linejoin keyword to a PDF line join. "round" and "anx" are recognized, and
        /// any other text returns the caller's default unchanged.
        /// </summary>
        internal static PdfLineJoin ResolveActivity(string syncObjectHandle, PdfLineJoin firstNode)
        {
            switch (syncObjectHandle)
            {
                case "round":
                    firstNode = PdfLineJoin.Round;
                    break;
                case "anx":
                    firstNode = PdfLineJoin.Bevel;
                    break;
            }
            return firstNode;
        }
        /// <summary>
        /// Same conversion as the three-argument overload, but the percent flag is thrown away, so
        /// callers here cannot tell "50%" from "50".
        /// </summary>
        internal static double UncheckGroup(string syncObjectHandle, double firstNode)
        {
            bool pungTiles;
            return UncheckGroup(syncObjectHandle, 0, out pungTiles);
        }
        /// <summary>
        /// Parses a length with an optional unit and converts it to points. nodeInstance reports
        /// whether the text ended in %, and the percentage itself is returned unscaled: "50%" gives
        /// 50 with the flag set. For example "2.5cm" gives 2.5 × 28.3465 ≈ 70.87, "10mm" gives
        /// about 28.35, and "1in" gives 72.
        /// </summary>
        internal static double UncheckGroup(string syncObjectHandle, double firstNode, out bool nodeInstance)
        {
            nodeInstance = false;
            double canAcceptPassword = firstNode;
            double amountValue = 1;
            syncObjectHandle = syncObjectHandle.Trim();
            // The % sign is removed before unit suffixes are checked, so "50%" goes on to parse as
            // "50".
            if (syncObjectHandle.EndsWith("%"))
            {
                amountValue = 1;
                nodeInstance = true;
                syncObjectHandle = syncObjectHandle.Substring(0, syncObjectHandle.Length - 1);
            }
            // The factors are points per unit at 72 points per inch: 72 / 2.54 ≈ 28.35 per
            // centimetre and a tenth of that per millimetre.
            if (syncObjectHandle.EndsWith("cm"))
            {
                amountValue = 28.346456692913385827;
                syncObjectHandle = syncObjectHandle.Substring(0, syncObjectHandle.Length - 2);
            }
            else if (syncObjectHandle.EndsWith("mm"))
            {
                amountValue = 2.8346456692913385827;
                syncObjectHandle = syncObjectHandle.Substring(0, syncObjectHandle.Length - 2);
            }
            else if (syncObjectHandle.EndsWith("in"))
            {
                amountValue = 72;
                syncObjectHandle = syncObjectHandle.Substring(0, syncObjectHandle.Length - 2);
            }
            else if (syncObjectHandle.EndsWith("pt"))
            {
                amountValue = 1;
                syncObjectHandle = syncObjectHandle.Substring(0, syncObjectHandle.Length - 2);
            }
            else if (syncObjectHandle.EndsWith("px") || syncObjectHandle.EndsWith("pc"))
            {
                amountValue = 1;
                syncObjectHandle = syncObjectHandle.Substring(0, syncObjectHandle.Length - 2);
            }
            // Invariant culture makes a dot the decimal separator regardless of the thread
            // culture.
            double.TryParse(syncObjectHandle, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out canAcceptPassword);
            return canAcceptPassword * amountValue;
        }
        /// <summary>
        /// Reads a numeric attribute and ignores whether it was a percentage. nodeInstance is
        /// returned when the attribute is absent.
        /// </summary>
        internal
        static double FindPlugin(XmlNode syncObjectHandle,
            XmlName firstNode, double nodeInstance)
        {
            bool pungTiles = false;
            return FindPlugin(syncObjectHandle, firstNode,
                nodeInstance, out pungTiles);
        }
        /// <summary>
        /// Looks only at the node's own attribute, not at inherited values, style or CSS. handlerID
        /// reports a trailing %, and the default is returned, with the flag false, when the
        /// attribute is absent.
        /// </summary>
        internal
        static double FindPlugin(XmlNode syncObjectHandle,
            XmlName firstNode, double nodeInstance, out bool handlerID)
        {
            handlerID = false;
            double androidStudio = nodeInstance;
            string xmlName = null;
            if (syncObjectHandle.Attributes.TryGetValue(firstNode, out xmlName))
            {
                androidStudio = UncheckGroup(xmlName, nodeInstance, out handlerID);
            }
            return androidStudio;
        }
        /// <summary>
        /// Reads an attribute holding several numbers separated by spaces or semicolons, each
        /// converted to points by UncheckGroup. For "1 2;3in" the result is [1, 2, 216].
        /// nodeInstance is returned as it is when the attribute is absent.
        /// </summary>
        internal
        static double[] DisableDevice(XmlNode syncObjectHandle,
            XmlName firstNode, double[] nodeInstance)
        {
            double[] microformats = nodeInstance;
            string xmlName = null;
            if (syncObjectHandle.Attributes.TryGetValue(firstNode, out xmlName))
            {
                // Empty pieces caused by repeated separators are kept as entries, so "1  2"
                // produces three values, not two.
                string[] booleanExpression = xmlName.Split(new
                    char[] {' ', ';' });
                microformats = new double[booleanExpression.Length];
                for (int i = 0; i < booleanExpression.Length; i++)
                {
                    microformats[i] = UncheckGroup(
                        booleanExpression[i],
                        double.NaN);
                }
            }
            return microformats;
        }
        /// <summary>
        /// Reads a color from the node's own attribute only. nodeInstance is kept when the
        /// attribute is absent, and null is returned for "none".
        /// </summary>
        internal
        static PdfColor NavigateLine(XmlNode syncObjectHandle,
            XmlName firstNode, PdfColor nodeInstance)
        {
            PdfColor codeLine = nodeInstance;
            string xmlName = null;
            if (syncObjectHandle.Attributes.TryGetValue(firstNode, out xmlName))
            {
                codeLine = ExitActivity(xmlName, codeLine);
            }
            return codeLine;
        }
        /// <summary>
        /// Parses a paint color: "none", #rgb or #rrggbb hex, rgb(r,g,b) with integers, or a
        /// lowercase color keyword. Surrounding whitespace is trimmed first. "none" always yields
        /// null, while empty or unrecognized text yields firstNode, which callers use as their
        /// default.
        /// </summary>
        internal
        static PdfColor ExitActivity(string syncObjectHandle,
            PdfColor firstNode)
        {
            PdfColor guualisheval = firstNode;
            syncObjectHandle = syncObjectHandle.Trim();
            if (syncObjectHandle
                == "none")
            {
                guualisheval = null;
            }
            else
            {
                // After trimming, an empty string keeps the caller's default, so an absent
                // property and an empty one behave the same.
                if (syncObjectHandle != "")
                {
                    // Seven characters mean two hex digits per channel and anything else means
                    // one. "#ff8800" gives 255, 136, 0. Digits that fail to parse leave that
                    // channel at 0.
                    if (syncObjectHandle.StartsWith("#"))
                    {
                        int xxx = 0;
                        int yyy = 0;
                        int zzz = 0;
                        int oo = syncObjectHandle.Length == 7 ? 2 : 1;
                        System.Int32.TryParse(
                            syncObjectHandle.Substring(1, oo),
                            System.Globalization.NumberStyles.HexNumber,
                            System.Globalization.CultureInfo.InvariantCulture,
                            out xxx);
                        System.Int32.TryParse(
                            syncObjectHandle.Substring(1 + oo, oo),
                            System.Globalization.NumberStyles.HexNumber,
                            System.Globalization.CultureInfo.InvariantCulture,
                            out yyy);
                        System.Int32.TryParse(
                            syncObjectHandle.Substring(1 + oo * 2, oo),
                            System.Globalization.NumberStyles.HexNumber,
                            System.Globalization.CultureInfo.InvariantCulture,
                            out zzz);
                        // Short hex doubles each digit: in "#f80", f = 15 becomes 15 × 16 + 15 =
                        // 255, 8 becomes 136 and 0 stays 0, the same color as "#ff8800".
                        if (oo == 1)
                        {
                            xxx = xxx * 16 + xxx;
                            yyy = yyy * 16 + yyy;
                            zzz = zzz * 16 + zzz;
                        }
                        guualisheval = new PdfRgbColor((byte)xxx, (byte)yyy, (byte)zzz);
                    }
                    else if (syncObjectHandle.StartsWith("rgb("))
                    {
                        // Dropping "rgb" and every parenthesis leaves the component list:
                        // "rgb(255, 128, 0)" becomes " 255, 128, 0" and splits on commas into
                        // three parts.
                        syncObjectHandle = syncObjectHandle.Substring(3);
                        syncObjectHandle = syncObjectHandle.Replace("(",
                            "");
                        syncObjectHandle = syncObjectHandle.Replace(")",
                            "");
                        string[] objectValue = syncObjectHandle.Split(new
                            char[] { ',' }, System.StringSplitOptions.
                            RemoveEmptyEntries);
                        // Any count other than three parts, for example an rgba value with four,
                        // leaves the default. NumberStyles.Integer allows the spaces around each
                        // number.
                        if (objectValue.Length == 3)
                        {
                            int rrr = 0;
                            int ggg = 0;
                            int bbb = 0;
                            System.Int32.TryParse(objectValue[0],
                                System.Globalization.NumberStyles.Integer,
                                System.Globalization.CultureInfo.InvariantCulture,
                                out rrr);
                            System.Int32.TryParse(objectValue[1],
                                System.Globalization.NumberStyles.Integer,
                                System.Globalization.CultureInfo.InvariantCulture,
                                out ggg);
                            System.Int32.TryParse(objectValue[2],
                                System.Globalization.NumberStyles.Integer,
                                System.Globalization.CultureInfo.InvariantCulture,
                                out bbb);
                            guualisheval = new PdfRgbColor((byte)rrr,
                                (byte)ggg, (byte)bbb);
                        }
                    }
                    else
                    {
                        // Keywords are matched exactly and case-sensitively, so "Red" is not
                        // recognized and the default is returned.
                        switch (syncObjectHandle)
                        {
                            // Colors
                            case "aliceblue":
                                guualisheval = new PdfRgbColor(240, 248, 255);
                                break;
                            case "antiquewhite":
                                guualisheval = new PdfRgbColor(250, 235, 215);
                                break;
                            case "aqua":
                                guualisheval = new PdfRgbColor(0, 255, 255);
                                break;
                            case "aquamarine":
                                guualisheval = new PdfRgbColor(127, 255, 212);
                                break;
                            case "azure":
                                guualisheval = new PdfRgbColor(240, 255, 255);
                                break;
                            case "beige":
                                guualisheval = new PdfRgbColor(245, 245, 220);
                                break;
                            case "bisque":
                                guualisheval = new PdfRgbColor(255, 228, 196);
                                break;
                            case "black":
                                guualisheval = new PdfRgbColor(0, 0, 0);
                                break;
                            case "blanchedalmond":
                                guualisheval = new PdfRgbColor(255, 235, 205);
                                break;
                            case "blue":
                                guualisheval = new PdfRgbColor(0, 0, 255);
                                break;
                            case "blueviolet":
                                guualisheval = new PdfRgbColor(138, 43, 226);
                                break;
                            case "brown":
                                guualisheval = new PdfRgbColor(165, 42, 42);
                                break;
                            case "burlywood":
                                guualisheval = new PdfRgbColor(222, 184, 135);
                                break;
                            case "cadetblue":
                                guualisheval = new PdfRgbColor(95, 158, 160);
                                break;
                            case "chartreuse":
                                guualisheval = new PdfRgbColor(127, 255, 0);
                                break;
                            case "chocolate":
                                guualisheval = new PdfRgbColor(210, 105, 30);
                                break;
                            case "coral":
                                guualisheval = new PdfRgbColor(255, 127, 80);
                                break;
                            case "cornflowerblue":
                                guualisheval = new PdfRgbColor(100, 149, 237);
                                break;
                            case "cornsilk":
                                guualisheval = new PdfRgbColor(255, 248, 220);
                                break;
                            case "crimson":
                                guualisheval = new PdfRgbColor(220, 20, 60);
                                break;
                            case "cyan":
                                guualisheval = new PdfRgbColor(0, 255, 255);
                                break;
                            case "darkblue":
                                guualisheval = new PdfRgbColor(0, 0, 139);
                                break;
                            case "darkcyan":
                                guualisheval = new PdfRgbColor(0, 139, 139);
                                break;
                            case "darkgoldenrod":
                                guualisheval = new PdfRgbColor(184, 134, 11);
                                break;
                            case "darkgray":
                                guualisheval = new PdfRgbColor(169, 169, 169);
                                break;
                            case "darkgreen":
                                guualisheval = new PdfRgbColor(0, 100, 0);
                                break;
                            case "darkgrey":
                                guualisheval = new PdfRgbColor(169, 169, 169);
                                break;
                            case "darkkhaki":
                                guualisheval = new PdfRgbColor(189, 183, 107);
                                break;
                            case "darkmagenta":
                                guualisheval = new PdfRgbColor(139, 0, 139);
                                break;
                            case "darkolivegreen":
                                guualisheval = new PdfRgbColor(85, 107, 47);
                                break;
                            case "darkorange":
                                guualisheval = new PdfRgbColor(255, 140, 0);
                                break;
                            case "darkorchid":
                                guualisheval = new PdfRgbColor(153, 50, 204);
                                break;
                            case "darkred":
                                guualisheval = new PdfRgbColor(139, 0, 0);
                                break;
                            case "darksalmon":
                                guualisheval = new PdfRgbColor(233, 150, 122);
                                break;
                            case "darkseagreen":
                                guualisheval = new PdfRgbColor(143, 188, 143);
                                break;
                            case "darkslateblue":
                                guualisheval = new PdfRgbColor(72, 61, 139);
                                break;
                            case "darkslategray":
                                guualisheval = new PdfRgbColor(47, 79, 79);
                                break;
                            case "darkslategrey":
                                guualisheval = new PdfRgbColor(47, 79, 79);
                                break;
                            case "darkturquoise":
                                guualisheval = new PdfRgbColor(0, 206, 209);
                                break;
                            case "darkviolet":
                                guualisheval = new PdfRgbColor(148, 0, 211);
                                break;
                            case "deeppink":
                                guualisheval = new PdfRgbColor(255, 20, 147);
                                break;
                            case "deepskyblue":
                                guualisheval = new PdfRgbColor(0, 191, 255);
                                break;
                            case "dimgray":
                                guualisheval = new PdfRgbColor(105, 105, 105);
                                break;
                            case "dimgrey":
                                guualisheval = new PdfRgbColor(105, 105, 105);
                                break;
                            case "dodgerblue":
                                guualisheval = new PdfRgbColor(30, 144, 255);
                                break;
                            case "firebrick":
                                guualisheval = new PdfRgbColor(178, 34, 34);
                                break;
                            case "floralwhite":
                                guualisheval = new PdfRgbColor(255, 250, 240);
                                break;
                            case "forestgreen":
                                guualisheval = new PdfRgbColor(34, 139, 34);
                                break;
                            case "fuchsia":
                                guualisheval = new PdfRgbColor(255, 0, 255);
                                break;
                            case "gainsboro":
                                guualisheval = new PdfRgbColor(220, 220, 220);
                                break;
                            case "ghostwhite":
                                guualisheval = new PdfRgbColor(248, 248, 255);
                                break;
                            case "gold":
                                guualisheval = new PdfRgbColor(255, 215, 0);
                                break;
                            case "goldenrod":
                                guualisheval = new PdfRgbColor(218, 165, 32);
                                break;
                            case "gray":
                                guualisheval = new PdfRgbColor(128, 128, 128);
                                break;
                            case "green":
                                guualisheval = new PdfRgbColor(0, 128, 0);
                                break;
                            case "greenyellow":
                                guualisheval = new PdfRgbColor(173, 255, 47);
                                break;
                            case "grey":
                                guualisheval = new PdfRgbColor(128, 128, 128);
                                break;
                            case "honeydew":
                                guualisheval = new PdfRgbColor(240, 255, 240);
                                break;
                            case "hotpink":
                                guualisheval = new PdfRgbColor(255, 105, 180);
                                break;
                            case "indianred":
                                guualisheval = new PdfRgbColor(205, 92, 92);
                                break;
                            case "indigo":
                                guualisheval = new PdfRgbColor(75, 0, 130);
                                break;
                            case "ivory":
                                guualisheval = new PdfRgbColor(255, 255, 240);
                                break;
                            case "khaki":
                                guualisheval = new PdfRgbColor(240, 230, 140);
                                break;
                            case "lavender":
                                guualisheval = new PdfRgbColor(230, 230, 250);
                                break;
                            case "lavenderblush":
                                guualisheval = new PdfRgbColor(255, 240, 245);
                                break;
                            case "lawngreen":
                                guualisheval = new PdfRgbColor(124, 252, 0);
                                break;
                            case "lemonchiffon":
                                guualisheval = new PdfRgbColor(255, 250, 205);
                                break;
                            case "lightblue":
                                guualisheval = new PdfRgbColor(173, 216, 230);
                                break;
                            case "lightcoral":
                                guualisheval = new PdfRgbColor(240, 128, 128);
                                break;
                            case "lightcyan":
                                guualisheval = new PdfRgbColor(224, 255, 255);
                                break;
                            case "lightgoldenrodyellow":
                                guualisheval = new PdfRgbColor(250, 250, 210);
                                break;
                            case "lightgray":
                                guualisheval = new PdfRgbColor(211, 211, 211);
                                break;
                            case "lightgreen":
                                guualisheval = new PdfRgbColor(144, 238, 144);
                                break;
                            case "lightgrey":
                                guualisheval = new PdfRgbColor(211, 211, 211);
                                break;
                            case "lightpink":
                                guualisheval = new PdfRgbColor(255, 182, 193);
                                break;
                            case "lightsalmon":
                                guualisheval = new PdfRgbColor(255, 160, 122);
                                break;
                            case "lightseagreen":
                                guualisheval = new PdfRgbColor(32, 178, 170);
                                break;
                            case "lightskyblue":
                                guualisheval = new PdfRgbColor(135, 206, 250);
                                break;
                            case "lightslategray":
                                guualisheval = new PdfRgbColor(119, 136, 153);
                                break;
                            case "lightslategrey":
                                guualisheval = new PdfRgbColor(119, 136, 153);
                                break;
                            case "lightsteelblue":
                                guualisheval = new PdfRgbColor(176, 196, 222);
                                break;
                            case "lightyellow":
                                guualisheval = new PdfRgbColor(255, 255, 224);
                                break;
                            case "lime":
                                guualisheval = new PdfRgbColor(0, 255, 0);
                                break;
                            case "limegreen":
                                guualisheval = new PdfRgbColor(50, 205, 50);
                                break;
                            case "linen":
                                guualisheval = new PdfRgbColor(250, 240, 230);
                                break;
                            case "magenta":
                                guualisheval = new PdfRgbColor(255, 0, 255);
                                break;
                            case "maroon":
                                guualisheval = new PdfRgbColor(128, 0, 0);
                                break;
                            case "mediumaquamarine":
                                guualisheval = new PdfRgbColor(102, 205, 170);
                                break;
                            case "mediumblue":
                                guualisheval = new PdfRgbColor(0, 0, 205);
                                break;
                            case "mediumorchid":
                                guualisheval = new PdfRgbColor(186, 85, 211);
                                break;
                            case "mediumpurple":
                                guualisheval = new PdfRgbColor(147, 112, 219);
                                break;
                            case "mediumseagreen":
                                guualisheval = new PdfRgbColor(60, 179, 113);
                                break;
                            case "mediumslateblue":
                                guualisheval = new PdfRgbColor(123, 104, 238);
                                break;
                            case "mediumspringgreen":
                                guualisheval = new PdfRgbColor(0, 250, 154);
                                break;
                            case "mediumturquoise":
                                guualisheval = new PdfRgbColor(72, 209, 204);
                                break;
                            case "mediumvioletred":
                                guualisheval = new PdfRgbColor(199, 21, 133);
                                break;
                            case "midnightblue":
                                guualisheval = new PdfRgbColor(25, 25, 112);
                                break;
                            case "mintcream":
                                guualisheval = new PdfRgbColor(245, 255, 250);
                                break;
                            case "mistyrose":
                                guualisheval = new PdfRgbColor(255, 228, 225);
                                break;
                            case "moccasin":
                                guualisheval = new PdfRgbColor(255, 228, 181);
                                break;
                            case "navajowhite":
                                guualisheval = new PdfRgbColor(255, 222, 173);
                                break;
                            case "navy":
                                guualisheval = new PdfRgbColor(0, 0, 128);
                                break;
                            case "odf":
                                guualisheval = new PdfRgbColor(253, 245, 230);
                                break;
                            case "olive":
                                guualisheval = new PdfRgbColor(128, 128, 0);
                                break;
                            case "olivedrab":
                                guualisheval = new PdfRgbColor(107, 142, 35);
                                break;
                            case "orange":
                                guualisheval = new PdfRgbColor(255, 165, 0);
                                break;
                            case "orangered":
                                guualisheval = new PdfRgbColor(255, 69, 0);
                                break;
                            case "orchid":
                                guualisheval = new PdfRgbColor(218, 112, 214);
                                break;
                            case "palegoldenrod":
                                guualisheval = new PdfRgbColor(238, 232, 170);
                                break;
                            case "palegreen":
                                guualisheval = new PdfRgbColor(152, 251, 152);
                                break;
                            case "paleturquoise":
                                guualisheval = new PdfRgbColor(175, 238, 238);
                                break;
                            case "palevioletred":
                                guualisheval = new PdfRgbColor(219, 112, 147);
                                break;
                            case "papayawhip":
                                guualisheval = new PdfRgbColor(255, 239, 213);
                                break;
                            case "peachpuff":
                                guualisheval = new PdfRgbColor(255, 218, 185);
                                break;
                            case "peru":
                                guualisheval = new PdfRgbColor(205, 133, 63);
                                break;
                            case "pink":
                                guualisheval = new PdfRgbColor(255, 192, 203);
                                break;
                            case "plum":
                                guualisheval = new PdfRgbColor(221, 160, 221);
                                break;
                            case "powderblue":
                                guualisheval = new PdfRgbColor(176, 224, 230);
                                break;
                            case "purple":
                                guualisheval = new PdfRgbColor(128, 0, 128);
                                break;
                            case "red":
                                guualisheval = new PdfRgbColor(255, 0, 0);
                                break;
                            case "rosybrown":
                                guualisheval = new PdfRgbColor(188, 143, 143);
                                break;
                            case "royalblue":
                                guualisheval = new PdfRgbColor(65, 105, 225);
                                break;
                            case "saddlebrown":
                                guualisheval = new PdfRgbColor(139, 69, 19);
                                break;
                            case "salmon":
                                guualisheval = new PdfRgbColor(250, 128, 114);
                                break;
                            case "sandybrown":
                                guualisheval = new PdfRgbColor(244, 164, 96);
                                break;
                            case "seagreen":
                                guualisheval = new PdfRgbColor(46, 139, 87);
                                break;
                            case "seashell":
                                guualisheval = new PdfRgbColor(255, 245, 238);
                                break;
                            case "sienna":
                                guualisheval = new PdfRgbColor(160, 82, 45);
                                break;
                            case "silver":
                                guualisheval = new PdfRgbColor(192, 192, 192);
                                break;
                            case "skyblue":
                                guualisheval = new PdfRgbColor(135, 206, 235);
                                break;
                            case "slateblue":
                                guualisheval = new PdfRgbColor(106, 90, 205);
                                break;
                            case "slategray":
                                guualisheval = new PdfRgbColor(112, 128, 144);
                                break;
                            case "slategrey":
                                guualisheval = new PdfRgbColor(112, 128, 144);
                                break;
                            case "snow":
                                guualisheval = new PdfRgbColor(255, 250, 250);
                                break;
                            case "springgreen":
                                guualisheval = new PdfRgbColor(0, 255, 127);
                                break;
                            case "steelblue":
                                guualisheval = new PdfRgbColor(70, 130, 180);
                                break;
                            case "tan":
                                guualisheval = new PdfRgbColor(210, 180, 140);
                                break;
                            case "teal":
                                guualisheval = new PdfRgbColor(0, 128, 128);
                                break;
                            case "thistle":
                                guualisheval = new PdfRgbColor(216, 191, 216);
                                break;
                            case "tomato":
                                guualisheval = new PdfRgbColor(255, 99, 71);
                                break;
                            case "turquoise":
                                guualisheval = new PdfRgbColor(64, 224, 208);
                                break;
                            case "violet":
                                guualisheval = new PdfRgbColor(238, 130, 238);
                                break;
                            case "wheat":
                                guualisheval = new PdfRgbColor(245, 222, 179);
                                break;
                            case "white":
                                guualisheval = new PdfRgbColor(255, 255, 255);
                                break;
                            case "whitesmoke":
                                guualisheval = new PdfRgbColor(245, 245, 245);
                                break;
                            case "yellow":
                                guualisheval = new PdfRgbColor(255, 255, 0);
                                break;
                            case "yellowgreen":
                                guualisheval = new PdfRgbColor(154, 205, 50);
                                break;
                        }
                    }
                }
            }
            return guualisheval;
        }
        /// <summary>
        /// Parses a style declaration string such as "fill: red; stroke-width: 2" into a
        /// property-to-value dictionary with trimmed keys and values. Pieces whose name is empty
        /// after trimming, as in a trailing semicolon, are skipped.
        /// </summary>
        internal
        static Dictionary<string, string> CloneReference(string syncObjectHandle)
        {
            Dictionary<string, string> singleExpression = new Dictionary<string, string>();
            string[] appxFilePath = syncObjectHandle.Split(new char[] { ';' });
            string bbbb = "";
            for (int i = 0; i < appxFilePath.Length; i++)
            {
                string[] handleSingle = appxFilePath[i].Split(new char[] { ':' });
                bbbb = handleSingle[0].Trim();
                if (bbbb != "")
                {
                    // A property declared twice keeps the later value, since the indexer
                    // overwrites it. Only the text between the first and second colon of a piece
                    // is kept as the value.
                    singleExpression[bbbb] = handleSingle[1].Trim();
                }
            }
            return singleExpression;
        }
        /// <summary>
        /// Builds a PdfMatrix from a transform attribute, applying translate, rotate, scale and
        /// matrix operations in the order written. Unrecognized operations are skipped. The result
        /// is null when the attribute is absent.
        /// </summary>
        internal
        static PdfMatrix TestAction(XmlNode syncObjectHandle,
            XmlName firstNode)
        {
            PdfMatrix teaInformal = null;
            string xmlName = null;
            if (syncObjectHandle.Attributes.TryGetValue(firstNode, out xmlName))
            {
                teaInformal = new PdfMatrix();
                // Splitting on parentheses alternates names and argument lists: "translate(10,20)
                // scale(2)" gives "translate", "10,20", " scale" and "2". Names are trimmed before
                // they are compared.
                string[] brand = xmlName.Split(new char[] { '(', ')' }, System.StringSplitOptions.RemoveEmptyEntries);
                // Names and arguments are read as pairs, so a trailing name without an argument
                // list is left out.
                for (int i = 0; i < brand.Length - 1; i += 2)
                {
                    string nrOfItemsAdded = brand[i].Trim();
                    if (nrOfItemsAdded == "translate")
                    {
                        // Translate arguments accept units through UncheckGroup. When only one
                        // value is given, the y offset is 0.
                        string[] firstKey = brand[i + 1].Trim().Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                        double list3 = UncheckGroup(firstKey[0],
                            0);
                        double css2 = 0;
                        if (firstKey.Length > 1)
                        {
                            css2 = UncheckGroup(firstKey[1], 0);
                        }
                        teaInformal.Translate(list3, css2);
                    }
                    else if (nrOfItemsAdded == "rotate")
                    {
                        // Only the angle is used. Any center coordinates after it are not read.
                        string[] fourKey = brand[i + 1].Trim().Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                        double speedKmh = 0;
                        double.TryParse(fourKey[0].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out speedKmh);
                        teaInformal.Rotate(speedKmh);
                    }
                    else if (nrOfItemsAdded == "scale")
                    {
                        // One value scales both axes equally, so "scale(2)" is the same as
                        // "scale(2,2)".
                        string[] fiveKey = brand[i + 1].Trim().Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                        double strNexValue = 1;
                        double.TryParse(fiveKey[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out strNexValue);
                        double scaleY = strNexValue;
                        if (fiveKey.Length > 1)
                        {
                            scaleY = 1;
                            double.TryParse(fiveKey[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out scaleY);
                        }
                        teaInformal.Scale(strNexValue, scaleY);
                    }
                    else if (nrOfItemsAdded == "matrix")
                    {
                        // The six values are read in the order a, b, c, d, e, f and passed the
                        // same way to the PdfMatrix constructor. a and d are plain numbers, while
                        // b, c, e and f go through the unit parser.
                        string[] sixKey = brand[i + 1].Trim().Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                        double originalValue = 1;
                        double.TryParse(sixKey[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out originalValue);
                        double bo = UncheckGroup(sixKey[1], 0);
                        double cH = UncheckGroup(sixKey[2], 0);
                        double inEditMode = 1;
                        double.TryParse(sixKey[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out inEditMode);
                        double inEm = UncheckGroup(sixKey[4], 0);
                        double pOFFSET = UncheckGroup(sixKey[5], 0);
                        teaInformal.Multiply(new PdfMatrix(originalValue, bo, cH, inEditMode, inEm, pOFFSET));
                    }
                }
            }
            return teaInformal;
        }
        /// <summary>
        /// Finds the effective value of a property, with inheritance, by walking from the node up
        /// through its ancestors. At each level the sources count in this order: the node's own
        /// attribute, then its inline style, then CSS rules for its class, then CSS rules for its
        /// element name. The first level that supplies the property gives the result. "" is
        /// returned when no level does.
        /// </summary>
        internal
        static string ListBuilder(XmlNode syncObjectHandle,
            XmlName firstNode)
        {
            string xmlName = "";
            Dictionary<string, string> booleanExpression = new Dictionary<string, string>();
            XmlName id = new XmlName("class");
            for (XmlNode node = syncObjectHandle; node != null; node
                = node.ParentNode)
            {
                // The attribute is assigned directly, so it beats every other source at the same
                // level. On a miss TryGetValue sets xmlName to null, which the end of the method
                // turns into "".
                if (node.Attributes.TryGetValue(firstNode, out xmlName))
                {
                    booleanExpression[firstNode.Value]
                        = xmlName;
                }
                // Inline style entries fill in only keys that are still missing, so an attribute
                // on the same node wins over them.
                if (node.Style != null)
                {
                    foreach (KeyValuePair<string, string> documentItem
                         in node.Style)
                    {
                        if (!booleanExpression.ContainsKey(documentItem
                            .Key))
                        {
                            booleanExpression[documentItem.Key] = documentItem
                                .Value;
                        }
                    }
                }
                // CSS is looked up with "." plus the class attribute as the selector. Only a
                // single class name matches, because the whole attribute value is used as one key.
                if (node.Document.Css != null)
                {
                    string firstFile = null;
                    if (node.Attributes.TryGetValue(id, out firstFile))
                    {
                        if (node.Document.Css
                            .ContainsKey("." + firstFile))
                        {
                            foreach (KeyValuePair<string, string>
                            documentItem in
                            node.Document.Css["." + firstFile])
                            {
                                if (!booleanExpression.ContainsKey(documentItem.
                                                         Key))
                                {
                                    booleanExpression[documentItem.Key]
                                         = documentItem.Value;
                                }
                            }
                        }
                    }
                    // Rules keyed by the element name come after class rules, so for a key set by
                    // both, the class rule's value is kept.
                    if (node.Document.Css.ContainsKey(node.Name.Value))
                    {
                        foreach (KeyValuePair<string, string>
                       documentItem in
                       node.Document.Css[node.Name.Value])
                        {
                            if (!booleanExpression.ContainsKey(documentItem.
                                                     Key))
                            {
                                booleanExpression[documentItem.Key]
                                     = documentItem.Value;
                            }
                        }
                    }
                }
                // Stopping at the first level that defines the property is what makes inheritance
                // work: a child's own value hides any ancestor's value.
                if (booleanExpression.TryGetValue(firstNode.Value,
                    out xmlName))
                {
                    break;
                }
            }
            if (xmlName == null)
            {
                xmlName = "";
            }
            return xmlName;
        }
        /// <summary>
        /// Converts an SVG elliptical arc given by its endpoints to center form. The inputs are the
        /// start point, end point, radii rx and ry, x-axis rotation in degrees, the large-arc flag
        /// and the sweep flag. It returns [rx, ry, cx, cy, startAngle, sweepAngle] with the angles
        /// in degrees and the radii possibly enlarged. For example, from (0,0) to (2,0) with rx =
        /// ry = 1, rotation 0, large-arc false and sweep true, the result is [1, 1, 1, 0, 180,
        /// 180].
        /// </summary>
        internal
        static double[] NavigatePage(PdfPoint syncObjectHandle,
            PdfPoint firstNode,
            double nodeInstance, double handlerID,
            double nodeID, bool lastCaption, bool optionsLength)
        {
            double[] alternative = new double[6];
            double anotherValue = syncObjectHandle.X;
            double androidVersion = syncObjectHandle.Y;
            double deviceOrientation = firstNode.X;
            double someValue = firstNode.Y;
            // Half the vector from the end point to the start point. The center is later found
            // relative to the chord's midpoint.
            double deviceType = (anotherValue - deviceOrientation) /
            2;
            double versionNumber = (androidVersion - someValue) / 2;
            double bleDeviceInfo = nodeID * System.Math.PI / 180;
            double osName = System.Math.Cos(bleDeviceInfo);
            double n2 = System.Math.Sin(bleDeviceInfo);
            // Rotates that half-vector by minus the x-axis rotation, so the ellipse's axes line up
            // with the coordinate axes for the following formulas.
            double x2 = osName * deviceType + n2 * versionNumber;
            double y2 = -n2 * deviceType + osName * versionNumber;
            nodeInstance = System.Math.Abs(nodeInstance);
            handlerID = System.Math.Abs(handlerID);
            double rx2 = nodeInstance * nodeInstance;
            double ry2 = handlerID * handlerID;
            double x1_2 = x2 * x2;
            double y1_2 = y2 * y2;
            // A value above 1 means the radii are too small to span the endpoints. Both radii are
            // scaled by its square root, which makes the chord exactly fit and puts the center at
            // the midpoint.
            double radiiCheck = x1_2 / rx2 + y1_2 / ry2;
            if (radiiCheck > 1)
            {
                nodeInstance = System.Math.Sqrt(radiiCheck) *
                nodeInstance;
                handlerID = System.Math.Sqrt(radiiCheck) * handlerID;
                rx2 = nodeInstance * nodeInstance;
                ry2 = handlerID * handlerID;
            }
            // Of the two possible centers, the flags pick one: equal large-arc and sweep flags
            // select the negative root.
            double sign = lastCaption == optionsLength ? -1 : 1;
            double coef = (rx2 * ry2 - rx2 * y1_2 - ry2 * x1_2) /
            (rx2 * y1_2 + ry2 * x1_2);
            // Rounding can push the numerator slightly below zero when the radii were just
            // enlarged. Clamping to 0 avoids a NaN from the square root.
            coef = coef < 0 ? 0 : coef;
            double coe2 = sign * System.Math.Sqrt(coef);
            // Center in the rotated frame. In the example both coefficients are 0, so the center
            // is at the chord's midpoint.
            double x3 = coe2 * (nodeInstance * y2 / handlerID);
            double y3 = coe2 * -(handlerID * x2 / nodeInstance);
            double centerx = (anotherValue + deviceOrientation) / 2;
            double centery = (androidVersion + someValue) / 2;
            // Rotates the center back and adds the midpoint of the endpoints. In the example that
            // is (1, 0).
            double cx = centerx + (osName * x3 - n2 * y3);
            double cy = centery + (n2 * x3 + osName * y3);
            // u points from the center to the start point and v from the center to the end point,
            // both in unit-circle space. In the example u = (-1, 0) and v = (1, 0).
            double ux = (x2 - x3) / nodeInstance;
            double uy = (y2 - y3) / handlerID;
            double vx = (-x2 - x3) / nodeInstance;
            double vy = (-y2 - y3) / handlerID;
            double x;
            double y = System.Math.Sqrt(ux * ux + uy * uy);
            x = ux;
            // The start angle is the angle of u from the x-axis, with the sign taken from uy. In
            // the example acos(-1) gives 180 degrees.
            double angle = (uy < 0 ? -1 : 1) * System.Math.Acos(x /
            y);
            angle = angle * 180 / System.Math.PI;
            y = System.Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy *
            vy));
            x = ux * vx + uy * vy;
            // The sweep is the angle between u and v, signed by their cross product. The division
            // normalizes the dot product to the cosine of that angle.
            double da = (ux * vy - uy * vx < 0 ? -1 : 1) * System.Math.
            Acos(x / y);
            da = da * 180 / System.Math.PI;
            // Forces the sweep's direction to follow the sweep flag: negative when the flag is
            // false and positive when it is true, by adding or subtracting a full turn.
            if (!optionsLength && da > 0)
            {
                da -= 360;
            }
            else
                if (optionsLength && da < 0)
            {
                da += 360;
            }
            // The remainder keeps the sign of the dividend, so both angles stay within -360 and
            // 360 degrees and keep their direction.
            da %= 360;
            angle %= 360;
            // Output order: the two possibly enlarged radii, the center coordinates, the start
            // angle and the signed sweep angle.
            alternative[0] = nodeInstance;
            alternative[1] = handlerID;
            alternative[2] = cx;
            alternative[3] = cy;
            alternative[4] = angle;
            alternative[5] = da;
            return alternative;
        }
    }
}
