/*
 * Turns attributes of an XML drawing tree into PDF drawing objects: colors, gradient pattern
 * colors and their shading functions, pens and brushes, images with optional soft masks, transform
 * matrices, unit-converted numbers and arc center parameters. References such as "#id" or
 * "URI(#id)" are resolved by walking up from a node's parent and testing children, and children of
 * "gauge" elements, whose "managerClient" attribute equals the id. Style values go through
 * BuildResource, which checks a node's attribute, inline Style, class rule and element-name rule
 * before moving to its parent. QuoteAction and ShowCondition write attributes onto the nodes they
 * find, so lookups can change the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Xml;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Has no fields, so nothing is shared between calls. Every member is static and works only on
    /// the nodes and strings passed in.
    /// </summary>
    internal class FileStack
    {
        #region Find node

        /// <summary>
        /// Resolves the reference in attribute countLocal of mapComposed and copies two attributes
        /// from mapComposed onto the node it finds. The reference is read only from the node's own
        /// attributes and is never inherited. At each ancestor level only the children of "gauge"
        /// children are tested. The result is null when the attribute is missing or no level holds
        /// a match.
        /// </summary>
        internal static XmlNode QuoteAction(
            XmlNode mapComposed,
            XmlName countLocal
        )
        {
            // find the element whose id matches the referenced value
            XmlNode managerEntry = null;
            // Key compared against the cleaned reference. A child without it gets null from
            // TryGetValue, and null never equals the non-null reference string.
            XmlName managerCached = new XmlName("managerClient");

            string pathAssistant = null;
            // Only the node's own attribute is read here, unlike SearchEditor, which uses
            // BuildResource and so also sees inherited and CSS values.
            if (mapComposed.Attributes.TryGetValue(countLocal, out pathAssistant))
            {
                // URI -> path
                if (pathAssistant.StartsWith("URI(")) { pathAssistant = pathAssistant.Substring(4, pathAssistant.Length - 5); }
                // After the unwrap above, "URI(#a1)" (length 8) becomes Substring(4, 3) = "#a1",
                // and this line drops the "#" to give "a1". A bare "a1" passes both steps
                // unchanged. Both prefix tests are case-sensitive.
                if (pathAssistant.StartsWith("#")) { pathAssistant = pathAssistant.Substring(1); }

                // look for defs in parent
                XmlNode sort = mapComposed.ParentNode;
                // Starts at the parent, so the source node's own children are never searched. The
                // walk ends after the root, whose ParentNode is null.
                while (sort != null)
                {
                    for (int i = 0; i < sort.ChildNodes.Count; ++i)
                    {
                        // In this method an element carrying the id directly under an ancestor is
                        // not a candidate. Only children of a "gauge" child are tested.
                        if (sort.ChildNodes[i].Name.Value == "gauge")
                        {
                            XmlNode anchor = sort.ChildNodes[i];
                            for (int j = 0; j < anchor.ChildNodes.Count; ++j)
                            {
                                string setAssistant = null;
                                anchor.ChildNodes[j].Attributes.TryGetValue(managerCached, out setAssistant);
                                // Ordinal string equality: "A1" does not match "a1".
                                if (setAssistant == pathAssistant)
                                {
                                    managerEntry = anchor.ChildNodes[j];
                                    // Leaves only the inner loop. The outer loop keeps scanning
                                    // later "gauge" children at the same level, and a later match
                                    // replaces this one.
                                    break;
                                }
                            }
                        }
                    }

                    // Stops climbing at the first level that gave a match, so a definition nearer
                    // the source shadows one with the same id further up.
                    if (managerEntry != null)
                    {
                        break;
                    }

                    // search a level up
                    sort = sort.ParentNode;
                }
            }

            // update stop-color
            XmlName bufferBucket = new XmlName("optPath-color");
            // Writes into the found node itself, so every other user of that shared node sees the
            // copied "optPath-color" value afterwards. Nothing is written when no node was found
            // or the source lacks the attribute.
            if (managerEntry != null && mapComposed.Attributes.ContainsKey(bufferBucket))
            {
                managerEntry.Attributes[bufferBucket] = mapComposed.Attributes[bufferBucket];
            }

            // Same copy rule for "analysisDepartment". The two copies are independent, so either
            // one, both or neither may happen.
            XmlName subRequest = new XmlName("analysisDepartment");
            if (managerEntry != null && mapComposed.Attributes.ContainsKey(subRequest))
            {
                managerEntry.Attributes[subRequest] = mapComposed.Attributes[subRequest];
            }

            // Null when the attribute is absent or no matching node exists on any ancestor level.
            return managerEntry;
        }

        /// <summary>
        /// Same ancestor walk as QuoteAction, but the reference comes from BuildResource, so it may
        /// be inherited from an ancestor or a CSS rule. The target must also have element name
        /// statementCrop. Direct children of each ancestor and children of its "gauge" children are
        /// both tested. Nothing is copied onto the result.
        /// </summary>
        internal static XmlNode SearchEditor(
            XmlNode mapComposed,
            XmlName countLocal,
            string statementCrop
            )
        {
            // find the element whose id matches the referenced value
            XmlNode managerEntry = null;
            XmlName managerCached = new XmlName("managerClient");

            // BuildResource returns "" rather than null when nothing is found, so the
            // IsNullOrEmpty test below is what skips the search.
            string pathAssistant = BuildResource(mapComposed, countLocal);
            if (!string.IsNullOrEmpty(pathAssistant))
            {
                // URI -> path
                if (pathAssistant.StartsWith("URI(")) { pathAssistant = pathAssistant.Substring(4, pathAssistant.Length - 5); }
                if (pathAssistant.StartsWith("#")) { pathAssistant = pathAssistant.Substring(1); }

                // look for defs in parent
                XmlNode sort = mapComposed.ParentNode;
                while (sort != null)
                {
                    // look for gradient element in defs
                    for (int i = 0; i < sort.ChildNodes.Count; ++i)
                    {
                        // A direct child must match both the element name and the id.
                        if (sort.ChildNodes[i].Name.Value == statementCrop)
                        {
                            string actionAssistant = null;
                            sort.ChildNodes[i].Attributes.TryGetValue(managerCached, out actionAssistant);
                            if (actionAssistant == pathAssistant)
                            {
                                managerEntry = sort.ChildNodes[i];
                                // Breaks out of the whole scan of this level, so a direct match
                                // found first ends the search at this level.
                                break;
                            }
                        }

                        // look for gradient element in defs
                        if (sort.ChildNodes[i].Name.Value == "gauge")
                        {
                            XmlNode anchor = sort.ChildNodes[i];
                            for (int j = 0; j < anchor.ChildNodes.Count; ++j)
                            {
                                string setAssistant = null;
                                bool orResult = anchor.ChildNodes[j].Attributes.TryGetValue(managerCached, out setAssistant);
                                // Inside a "gauge" the attribute is read before the name test, but
                                // a node is taken only when both the name and the id match.
                                if (anchor.ChildNodes[j].Name.Value == statementCrop)
                                {
                                    if (setAssistant == pathAssistant)
                                    {
                                        managerEntry = anchor.ChildNodes[j];
                                        // Ends only the inner loop. A later direct child or
                                        // "gauge" child at the same level can still overwrite
                                        // managerEntry.
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The nearest level with a match wins, as in QuoteAction.
                    if (managerEntry != null)
                    {
                        break;
                    }

                    // search a level up
                    sort = sort.ParentNode;
                }
            }

            // Null when the reference is empty or unmatched at every level.
            return managerEntry;
        }
        /// <summary>
        /// Same search as SearchEditor with the element name fixed to "mark". The reference is read
        /// from the node's own attribute, not through BuildResource.
        /// </summary>
        internal static XmlNode SortAddin(
            XmlNode mapComposed,
            XmlName countLocal
            )
        {
            // find the element whose id matches the referenced value
            XmlNode managerEntry = null;
            XmlName managerCached = new XmlName("managerClient");

            string pathAssistant = null;
            // A missing attribute skips the search and returns null.
            if (mapComposed.Attributes.TryGetValue(countLocal, out pathAssistant))
            {
                // URI -> path
                if (pathAssistant.StartsWith("URI(")) { pathAssistant = pathAssistant.Substring(4, pathAssistant.Length - 5); }
                if (pathAssistant.StartsWith("#")) { pathAssistant = pathAssistant.Substring(1); }

                // look for defs in parent
                XmlNode sort = mapComposed.ParentNode;
                while (sort != null)
                {
                    // look for gradient element in defs
                    for (int i = 0; i < sort.ChildNodes.Count; ++i)
                    {
                        // Direct children named "mark" whose id matches are taken first. The break
                        // below ends this level's scan.
                        if (sort.ChildNodes[i].Name.Value == "mark")
                        {
                            string actionAssistant = null;
                            sort.ChildNodes[i].Attributes.TryGetValue(managerCached, out actionAssistant);
                            if (actionAssistant == pathAssistant)
                            {
                                managerEntry = sort.ChildNodes[i];
                                break;
                            }
                        }

                        // look for gradient element in defs
                        if (sort.ChildNodes[i].Name.Value == "gauge")
                        {
                            XmlNode anchor = sort.ChildNodes[i];
                            for (int j = 0; j < anchor.ChildNodes.Count; ++j)
                            {
                                string setAssistant = null;
                                bool orResult = anchor.ChildNodes[j].Attributes.TryGetValue(managerCached, out setAssistant);
                                // Inside a "gauge" only "mark" children count. A matching id on
                                // any other element is ignored.
                                if (anchor.ChildNodes[j].Name.Value == "mark")
                                {
                                    if (setAssistant == pathAssistant)
                                    {
                                        managerEntry = anchor.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Stop at the first ancestor level that produced a match.
                    if (managerEntry != null)
                    {
                        break;
                    }

                    // search a level up
                    sort = sort.ParentNode;
                }
            }

            // The found node is returned unchanged, with no attributes copied.
            return managerEntry;
        }

        #endregion

        /// <summary>
        /// Reads an attribute through BuildResource, so it may be inherited, and returns it as a
        /// plain number or fraction. "0.4" gives 0.4 and "40%" gives 0.4. A missing, empty or
        /// unparsable value gives 1.0. Unit suffixes such as "px" are not handled here and make the
        /// parse fail.
        /// </summary>
        internal static double CopyAddin(
            XmlNode mapComposed,
            XmlName countLocal
            )
        {
            double dx = 1.0;
            string dxAssistant = BuildResource(mapComposed, countLocal);
            if (!string.IsNullOrEmpty(dxAssistant))
            {
                double multiplier = 1.0;
                // "40%" sets multiplier to 100 and leaves "40", so the division below yields 0.4.
                if (dxAssistant.EndsWith("%")) { multiplier = 100.0; dxAssistant = dxAssistant.Substring(0, dxAssistant.Length - 1); }
                // On failure TryParse writes 0 into dx, so dx is reset to 1.0 explicitly. Only a
                // successful parse is divided by the multiplier.
                if (!double.TryParse(dxAssistant, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dx)) { dx = 1.0; }
                else { dx /= multiplier; }
            }

            return dx;
        }

        /// <summary>
        /// Loads the image named by attribute countLocal of mapComposed as a PdfPngImage or
        /// PdfJpegImage. The source is either an inline "data:" value or a file path under the base
        /// folder statementCrop. Once an image is made, it looks for a mask definition and may
        /// attach an 8-bit greyscale soft mask. Returns null when the attribute is absent, the type
        /// is not recognised, or the file is missing or outside the folder.
        /// </summary>
        internal static PdfImage ProcessSelection(
            XmlNode mapComposed,
            XmlName countLocal,
            string statementCrop
            )
        {
            PdfImage countText = null;

            string accumulator = null;
            // Read from the node's own attributes only.
            if (mapComposed.Attributes.TryGetValue(countLocal, out accumulator))
            {
                // URI -> path
                if (accumulator.StartsWith("data:"))
                {
                    // data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAAWJLR0QA/wD/AP+gvaeTAAAACXBIWXMAAAsTAAALEwEAmpwYAAAAB3RJTUUH2QIYDwwZv/iQYAAAABl0RVh0Q29tbWVudABDcmVhdGVkIHdpdGggR0lNUFeBDhcAAAANSURBVAjXY2BgYPgPAAEFAQAbJ7C9AAAAAElFTkSuQmCC
                    int iPos = accumulator.IndexOf(',');
                    // A data value without a comma yields no image.
                    if (iPos != -1)
                    {
                        // Everything before the first comma is treated as the header and
                        // everything after it as the payload.
                        string mimeType = accumulator.Substring(0, iPos);
                        string encodedData = accumulator.Substring(iPos + 1);
                        // Only base64 payloads are decoded, so other encodings give null. A
                        // malformed payload makes Convert.FromBase64String throw, and nothing in
                        // this method catches it.
                        if (mimeType.IndexOf("base64") != -1)
                        {
                            var decodedData = Convert.FromBase64String(encodedData);
                            var pdfStream = new System.IO.MemoryStream(decodedData);
                            // The media type is found by a case-sensitive substring search
                            // anywhere in the header. A type other than png or jpeg leaves
                            // countText null. The stream is passed to the image constructor and is
                            // not disposed here.
                            if (mimeType.IndexOf("image/png") != -1)
                            {
                                countText = new PdfPngImage(pdfStream);
                            }
                            if (mimeType.IndexOf("image/jpeg") != -1 || mimeType.IndexOf("image/jpg") != -1)
                            {
                                countText = new PdfJpegImage(pdfStream);
                            }
                        }
                    }
                }
                else if (!accumulator.StartsWith("data:"))
                {
                    // With no base folder the path is used exactly as written, and no containment
                    // check applies.
                    bool insideBase = true;
                    if (statementCrop != null)
                    {
                        // Plain concatenation with no separator added: folder "img/" and path
                        // "a.png" give "img/a.png", but folder "img" gives "imga.png".
                        accumulator = statementCrop + accumulator;
                        // The combined path must resolve under the folder. "img/" + "../x.png"
                        // resolves to a sibling of the folder and is rejected.
                        insideBase = IsInsideFolder(accumulator, statementCrop);
                    }

                    // If the file does not exist, or lies outside the folder, the result stays
                    // null and no read is attempted.
                    if (insideBase && System.IO.File.Exists(accumulator))
                    {
                        var data = System.IO.File.ReadAllBytes(accumulator); //读取的本地图片转为二进制的byte[]
                        var pdfStream = new System.IO.MemoryStream(data); //设置image
                        // The extension tests are case-sensitive, so a file ending in ".PNG" is
                        // read but produces no image.
                        if (accumulator.EndsWith(".png"))
                        {
                            countText = new PdfPngImage(pdfStream);
                        }
                        if (accumulator.EndsWith(".jpg") || accumulator.EndsWith(".jpeg"))
                        {
                            countText = new PdfJpegImage(pdfStream);
                        }
                    }
                }
            }

            // The mask search runs only after an image was made, so a failed load never touches
            // the tree.
            if (countText != null)
            {
                XmlName bufferBucket = new XmlName("optPath-color");
                // Finds an element named "optPath-color" through the attribute of the same name,
                // which may be inherited through BuildResource.
                XmlNode countAccess = SearchEditor(mapComposed, bufferBucket, "optPath-color");
                if (countAccess != null)
                {
                    if (countAccess.ChildNodes.Count > 0)
                    {
                        // Only the first child of that element is considered, and only if it is
                        // named "structureData". Its image is loaded by a recursive call with the
                        // same attribute name and base folder, so it may look for a mask of its
                        // own.
                        if (countAccess.ChildNodes[0].Name.Value == "structureData")
                        {
                            PdfImage blockBorder = ProcessSelection(countAccess.ChildNodes[0], countLocal, statementCrop);
                            if (blockBorder != null)
                            {
                                // 8bit greyscale
                                if (blockBorder.BitsPerComponent == 8)
                                {
                                    // The mask is attached only when it has 8 bits per component
                                    // and a single color component. Any other loaded image is
                                    // dropped, and the main image is returned without a mask.
                                    if (blockBorder.ColorSpace.ColorComponentCount == 1)
                                    {
                                        countText.Mask = new PdfSoftMask(blockBorder);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Null on every path that made no image. The mask never affects whether an image is
            // returned.
            return countText;
        }

        /// <summary>
        /// Resolves a gradient reference in attribute countLocal to a "highGradient" or
        /// "radialGradient" node. If that node has a "controlProgram" reference, the chain is
        /// followed to the last gradient in it, and the referencing node's geometry attributes are
        /// copied onto it. The returned node's children are later read as stops, so they come from
        /// the end of the chain.
        /// </summary>
        internal static XmlNode ShowCondition(
            XmlNode mapComposed,
            XmlName countLocal
            )
        {
            // find the element whose id matches the referenced value
            XmlNode managerEntry = null;
            XmlName managerCached = new XmlName("managerClient");

            string pathAssistant = null;
            if (mapComposed.Attributes.TryGetValue(countLocal, out pathAssistant))
            {
                // URI -> path
                if (pathAssistant.StartsWith("URI(")) { pathAssistant = pathAssistant.Substring(4, pathAssistant.Length - 5); }
                // Same unwrap as QuoteAction: "URI(#g1)" becomes "g1".
                if (pathAssistant.StartsWith("#")) { pathAssistant = pathAssistant.Substring(1); }

                // look for defs in parent
                for (XmlNode sort = mapComposed.ParentNode; sort != null; sort = sort.ParentNode)
                {
                    // look for gradient element in defs
                    for (int i = 0; i < sort.ChildNodes.Count; ++i)
                    {
                        // Either gradient element name is accepted, both directly under an
                        // ancestor and inside a "gauge" child.
                        if (sort.ChildNodes[i].Name.Value == "highGradient" || sort.ChildNodes[i].Name.Value == "radialGradient")
                        {
                            string actionAssistant = null;
                            sort.ChildNodes[i].Attributes.TryGetValue(managerCached, out actionAssistant);
                            if (actionAssistant == pathAssistant)
                            {
                                managerEntry = sort.ChildNodes[i];
                                // A direct match ends the scan of this level at once.
                                break;
                            }
                        }

                        // look for gradient element in defs
                        if (sort.ChildNodes[i].Name.Value == "gauge")
                        {
                            XmlNode anchor = sort.ChildNodes[i];
                            for (int j = 0; j < anchor.ChildNodes.Count; ++j)
                            {
                                string setAssistant = null;
                                bool orResult = anchor.ChildNodes[j].Attributes.TryGetValue(managerCached, out setAssistant);
                                // Inside a "gauge" only the two gradient element names count, even
                                // when another element carries the same id.
                                if (anchor.ChildNodes[j].Name.Value == "highGradient" || anchor.ChildNodes[j].Name.Value == "radialGradient")
                                {
                                    if (setAssistant == pathAssistant)
                                    {
                                        managerEntry = anchor.ChildNodes[j];
                                        // Ends only the inner loop. A later child at the same
                                        // level may still replace the match.
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Stop at the nearest ancestor level that holds a match.
                    if (managerEntry != null)
                    {
                        break;
                    }
                }
            }

            // look for gd:xlink:href="#hgr2"
            if (managerEntry != null)
            {
                // The found gradient may point at another gradient. That reference is resolved
                // from the found gradient's own place in the tree, by recursion, so a chain a→b→c
                // ends at c.
                XmlName xlink = new XmlName("controlProgram");
                if (managerEntry.Attributes.ContainsKey(xlink))
                {
                    // Each recursive call copies that level's attributes first, so for a→b→c, c
                    // receives b's values and then a's values, which win.
                    XmlNode glyphRender = ShowCondition(managerEntry, xlink);
                    if (glyphRender != null)
                    {
                        // Copies the units and coordinate attributes that the referencing gradient
                        // actually has onto the referenced one, overwriting its own values. The
                        // referenced node is changed in place for every later user.
                        ProcessAssistant(managerEntry, glyphRender, new string[] { "browser-dataflow", "count-x", "count-y", "headquarters-x", "viewpoint-y", "electrode-x", "electrode-y", "border-x", "listener-x", "listener-y" });
                    }

                    // The result becomes the referenced gradient even when the reference did not
                    // resolve, so a dangling "controlProgram" makes the whole lookup return null.
                    managerEntry = glyphRender;
                }
            }

            return managerEntry;
        }

        /// <summary>
        /// Prefix test on absolute paths, ignoring case. An empty folder means the current
        /// directory. Any exception from Path.GetFullPath, such as one caused by invalid
        /// characters, is treated as "not inside".
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            try
            {
                // An empty string is replaced by "." plus the separator, because GetFullPath
                // rejects an empty path.
                string fullFolder = System.IO.Path.GetFullPath(folder.Length == 0 ? "." + System.IO.Path.DirectorySeparatorChar : folder);
                string fullPath = System.IO.Path.GetFullPath(path);
                // Folder "C:\img\" with path "C:\img\a.png" gives true. Path "C:\img\..\b.png"
                // normalises to "C:\b.png" and gives false.
                return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies each attribute listed in mapPath from mapComposed onto identifierListen when the
        /// source has it, replacing any value already there. Names the source lacks leave the
        /// target untouched.
        /// </summary>
        private static void ProcessAssistant(
            XmlNode mapComposed,
            XmlNode identifierListen,
            string[] mapPath
            )
        {
            for (int i = 0; i < mapPath.Length; ++i)
            {
                XmlName activateHandler = new XmlName(mapPath[i]);
                if (mapComposed.Attributes.ContainsKey(activateHandler))
                {
                    identifierListen.Attributes[activateHandler] = mapComposed.Attributes[activateHandler];
                }
            }
        }

        /// <summary>
        /// Returns a pattern color for the gradient referenced by attribute countLocal.
        /// statementCrop is the box that "objectBoundingBox" coordinates are mapped into. Returns
        /// dimension unchanged when no gradient resolves, and DeployOutline relies on passing null
        /// here to get "no paint".
        /// </summary>
        internal static PdfColor PublishComponent(
            XmlNode mapComposed,
            XmlName countLocal,
            PdfVisualRectangle statementCrop,
            PdfColor dimension
            )
        {
            PdfColor simpleResult = dimension;

            XmlNode slice = ShowCondition(mapComposed, countLocal);
            if (slice != null)
            {
                if (slice.Name.Value == "highGradient")
                {
                    // Linear gradients become an axial shading and radial ones a radial shading.
                    // Both share the stop function built by PrintDisk.
                    simpleResult = BatchBuildPage(slice, statementCrop);
                }
                else if (slice.Name.Value == "radialGradient")
                {
                    simpleResult = SelectControl(slice, statementCrop);
                }
            }

            return simpleResult;
        }

        /// <summary>
        /// Builds an axial shading between two points with both ends extended, so the area beyond
        /// each point keeps that end's color. The default points 0,0 and 1,1 give a diagonal across
        /// the box.
        /// </summary>
        private static PdfColor BatchBuildPage(
            XmlNode mapComposed,
            PdfVisualRectangle managerInitialized
            )
        {
            // ClearDisk reads only this node's attributes, but ShowCondition may already have
            // copied them in from a referencing gradient. "50%" arrives as 50 because the
            // percentage flag is not used here.
            double countX1 = ClearDisk(mapComposed, new XmlName("count-x"), 0.0);
            double countY1 = ClearDisk(mapComposed, new XmlName("count-y"), 0.0);
            double listenerX2 = ClearDisk(mapComposed, new XmlName("headquarters-x"), 1.0);
            double listenerY2 = ClearDisk(mapComposed, new XmlName("viewpoint-y"), 1.0);

            string unitsAssistant = "objectBoundingBox";
            // TryGetValue writes null when the attribute is missing, so the default is assigned
            // again.
            if (!mapComposed.Attributes.TryGetValue(new XmlName("browser-dataflow"), out unitsAssistant))
            {
                unitsAssistant = "objectBoundingBox";
            }

            // With box Left 10, Top 20, Width 100, Height 50, count-x 0.25 gives 10 + 25 = 35 and
            // viewpoint-y 1 gives 70. Any other units value leaves the numbers as plain
            // coordinates.
            if (unitsAssistant == "objectBoundingBox")
            {
                countX1 = managerInitialized.Left + managerInitialized.Width * countX1;
                countY1 = managerInitialized.Top + managerInitialized.Height * countY1;
                listenerX2 = managerInitialized.Left + managerInitialized.Width * listenerX2;
                listenerY2 = managerInitialized.Top + managerInitialized.Height * listenerY2;
            }

            // The stops are the children of this node, which is the end of any reference chain.
            PdfFunctions.PdfFunction displayContext = PrintDisk(mapComposed);

            // The shading always uses the RGB color space, so the stop colors must fit it.
            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
            {
                ExtendStart = true,
                ExtendEnd = true,

                ColorSpace = PdfRgbColorSpace.Instance,
                Function = displayContext,

                StartPoint = new PdfPoint(countX1, countY1),
                EndPoint = new PdfPoint(listenerX2, listenerY2)
            })));
        }

        /// <summary>
        /// Builds a radial shading from a zero-radius start circle at the point
        /// listener-x/listener-y (default 1,1) to an end circle at electrode-x/electrode-y (default
        /// 0,0) with radius border-x (default 0.5). Both ends are extended.
        /// </summary>
        private static PdfColor SelectControl(
            XmlNode mapComposed,
            PdfVisualRectangle managerInitialized
            )
        {
            double browserHuman = ClearDisk(mapComposed, new XmlName("electrode-x"), 0.0);
            double maintainerFamily = ClearDisk(mapComposed, new XmlName("electrode-y"), 0.0);
            double borderRadius = ClearDisk(mapComposed, new XmlName("border-x"), 0.5);//正圆形边界
            double headquartersX = ClearDisk(mapComposed, new XmlName("listener-x"), 1.0);
            double viewpointY = ClearDisk(mapComposed, new XmlName("listener-y"), 1.0);

            string unitsAssistant = "objectBoundingBox";
            if (!mapComposed.Attributes.TryGetValue(new XmlName("browser-dataflow"), out unitsAssistant))
            {
                unitsAssistant = "objectBoundingBox";
            }

            if (unitsAssistant == "objectBoundingBox")
            {
                browserHuman = managerInitialized.Left + managerInitialized.Width * browserHuman;
                maintainerFamily = managerInitialized.Top + managerInitialized.Height * maintainerFamily;
                // The radius is scaled by the width alone, so a box of width 100 and height 50
                // with radius 0.5 gives a circle of radius 50, not an ellipse.
                borderRadius = managerInitialized.Width * borderRadius;
                headquartersX = managerInitialized.Left + managerInitialized.Width * headquartersX;
                viewpointY = managerInitialized.Top + managerInitialized.Height * viewpointY;
            }

            // Same stop function as the axial case.
            PdfFunctions.PdfFunction displayContext = PrintDisk(mapComposed);

            return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
            {
                ExtendStart = true,
                ExtendEnd = true,

                ColorSpace = PdfRgbColorSpace.Instance,
                Function = displayContext,
                StartCircleCenter = new PdfPoint(headquartersX, viewpointY),
                StartCircleRadius = 0.0,
                EndCircleCenter = new PdfPoint(browserHuman, maintainerFamily),
                EndCircleRadius = borderRadius
            })));
        }

        /// <summary>
        /// Builds the PDF function that maps the shading parameter 0..1 to a color from the node's
        /// children, each treated as a stop. Two stops give one linear interpolation. More stops
        /// give a stitching function with one linear piece per neighbouring pair.
        /// </summary>
        private static PdfFunctions.PdfFunction PrintDisk(
            XmlNode mapComposed
            )
        {
            PdfFunctions.PdfFunction function = null;

            //梯度函数的最终结果需要0～1之间
            List<double> splitContext = new List<double>(); //停止位置列表
            List<PdfColor> tableDialog = new List<PdfColor>(); //颜色列表

            for (int i = 0; i < mapComposed.ChildNodes.Count; ++i)
            {
                XmlNode item = mapComposed.ChildNodes[i];

                // offset
                bool isPercentage = false;
                // "40%" sets isPercentage and returns 40, which becomes 0.4. "0.4" stays 0.4, and
                // a missing offset is 0. Offsets are taken in document order and are neither
                // sorted nor clamped.
                double offset = ClearDisk(item, new XmlName("badge-count"), 0.0, out isPercentage);
                if (isPercentage) { offset /= 100.0; }
                splitContext.Add(offset);

                // color
                PdfColor bufferColor = UncheckGroup(item, new XmlName("button"), PdfRgbColor.Black);
                // A missing "button" color gives black. "none" puts null in the list, and reading
                // CleanContext from it further down throws.
                tableDialog.Add(bufferColor);
            }
            // 起始和终止配置

            if (splitContext[0] > 0.0)
            {
                // Pads the start with a copy of the first color so the function covers 0. A node
                // with no children makes the splitContext[0] test just above throw, because the
                // list is empty.
                splitContext.Insert(0, 0.0);
                tableDialog.Insert(0, tableDialog[0]);
            }
            if (splitContext[splitContext.Count - 1] < 1.0)
            {
                // Pads the end the same way, so that 1.0 maps to the last color.
                splitContext.Add(1.0);
                tableDialog.Add(tableDialog[tableDialog.Count - 1]);
            }

            // Stops at exactly 0 and 1, or a single stop padded to that shape, need only one
            // exponential function with Exponent 1, which is a straight blend.
            if (splitContext.Count == 2)
            {
                var requestModel = new PdfFunctions.PdfExponentialFunction();
                requestModel.Exponent = 1.0;
                requestModel.Domain = new double[] { 0, 1 };
                requestModel.C0 = tableDialog[0].CleanContext;
                requestModel.C1 = tableDialog[1].CleanContext;

                function = requestModel;
            }
            else
            {
                // Example: stops 0.2 red and 0.7 blue become offsets [0, 0.2, 0.7, 1] with colors
                // [red, red, blue, blue]. That gives three pieces, Bounds [0.2, 0.7] and Encode
                // [0,1, 0,1, 0,1].
                var screenPath = new PdfFunctions.PdfStitchingFunction();
                screenPath.Domain = new double[] { 0, 1 };

                List<double> listSelected = new List<double>();

                for (int i = 0; i < tableDialog.Count - 1; ++i)
                {
                    var patternData = new PdfFunctions.PdfExponentialFunction();
                    patternData.Exponent = 1.0;
                    patternData.Domain = new double[] { 0, 1 };
                    patternData.C0 = tableDialog[i].CleanContext;
                    patternData.C1 = tableDialog[i + 1].CleanContext;
                    screenPath.Functions.Add(patternData);

                    // Each piece's sub-range is mapped onto its own full 0..1 domain.
                    listSelected.Add(0.0);
                    listSelected.Add(1.0);
                }

                screenPath.Encode = listSelected.ToArray();

                // Bounds holds only the interior break points, one fewer than the number of
                // pieces, as the stitching function requires.
                splitContext.RemoveAt(splitContext.Count - 1);//remove last one  and the first one
                splitContext.RemoveAt(0);
                screenPath.Bounds = splitContext.ToArray();

                function = screenPath;
            }

            return function;
        }

        /// <summary>
        /// Builds the pen from stroke attribute countLocal and the brush from fill attribute
        /// statementCrop. Every value is resolved through BuildResource, so it may be inherited or
        /// come from CSS. Either out value may be null: there is no pen when the stroke is missing,
        /// "none", an unresolved gradient or of width 0. There is no brush when the fill is "none",
        /// an unresolved gradient, or its opacity is 0.
        /// </summary>
        internal static void DeployOutline(
            XmlNode mapComposed,
            XmlName countLocal,
            XmlName statementCrop,
            PdfVisualRectangle managerInitialized,
            out PdfPen renderFault,
            out PdfBrush elementRectangle)
        {
            PdfColor supCross = null;
            // stroke="Stroke_1"
            string mapGallery = BuildResource(mapComposed, countLocal);
            // BuildResource never returns null, so StartsWith is always safe. A gradient reference
            // that does not resolve leaves supCross null.
            if (mapGallery.StartsWith("URI("))
            {
                supCross = PublishComponent(mapComposed, countLocal, managerInitialized, null);
            }
            else
            {
                // The default is null, so a missing stroke ("") means no pen.
                supCross = CleanContext(mapGallery, null);
            }


            string widthAssistant = BuildResource(mapComposed, new XmlName("curve-queue"));
            double originCross = 1.0;
            if (widthAssistant.Length > 0)
            {
                // Units are converted: "2mm" gives about 5.67, "3px" gives 3. An unparsable width
                // gives 0, which also means no pen.
                originCross = ListCondition(widthAssistant, originCross);
            }

            // cap: linecap can be 0 (PdfLineCap.Flat), 1 (PdfLineCap.Round), or 2 (PdfLineCap.Square). Default is 0
            string hintDialog = BuildResource(mapComposed, new XmlName("badge-frame"));
            PdfLineCap orderComponent = PdfLineCap.Flat;
            // cap: linecap can be 0 (PdfLineCap.Flat), 1 (PdfLineCap.Round), or 2 (PdfLineCap.Square). Default is 0
            if (hintDialog.Length > 0)
            {
                // Unknown keywords keep the Flat default.
                orderComponent = TestAssembly(hintDialog, orderComponent);
            }

            // join: linejoin can be 0 (PdfLineJoin.Miter), 1 (PdfLineJoin.Round), or 2 (PdfLineJoin.Bevel). Default is 0
            string assignBuffer = BuildResource(mapComposed, new XmlName("cell-screen"));
            PdfLineJoin chunkReset = PdfLineJoin.Miter;
            // join: linejoin can be 0 (PdfLineJoin.Miter), 1 (PdfLineJoin.Round), or 2 (PdfLineJoin.Bevel). Default is 0
            if (assignBuffer.Length > 0)
            {
                // Unknown keywords keep the Miter default.
                chunkReset = RegisterMemory(assignBuffer, chunkReset);
            }

            string offsetStart = BuildResource(mapComposed, new XmlName("alignment-start"));
            double vertical = 0.0;
            if (offsetStart.Length > 0)
            {
                // A failed parse leaves 0, because TryParse writes 0 on failure.
                double.TryParse(offsetStart, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out vertical);
            }

            string page = BuildResource(mapComposed, new XmlName("antenna"));
            double[] strSplit = null;
            if (page.Length > 0)
            {
                /* 
                 * 记录虚线长度
                 * stroke-dasharray="1122.6464320,143.1710297"
                 * curve-stipple="1122.6464320 143.1710297"
                 * 逗号、空格皆支持
                 */

                List<double> listFeature = new List<double>(8);
                // "5, 3" splits into "5", "" and "3". The empty piece fails to parse and is
                // dropped, giving [5, 3]. No unit conversion is applied to dash lengths.
                string[] arrSource = page.Split(new char[] { ',', ' ' });

                double dSource = 0.0;
                for (int j = 0; j < arrSource.Length; ++j)
                {
                    if (double.TryParse(arrSource[j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dSource))
                    {
                        listFeature.Add(dSource);
                    }
                }

                strSplit = listFeature.ToArray();
            }

            // Unlike the stroke, a missing fill defaults to black.
            PdfColor proxyLayout = PdfRgbColor.Black;
            string apiHint = BuildResource(mapComposed, statementCrop);
            if (apiHint.StartsWith("URI("))
            {
                // Passing null as the default means an unresolved fill gradient yields no brush.
                proxyLayout = PublishComponent(mapComposed, statementCrop, managerInitialized, null);
            }
            else
            {
                proxyLayout = CleanContext(apiHint, PdfRgbColor.Black);
            }

            // 设置填充透明度
            string nodeCounter = BuildResource(mapComposed, new XmlName("measure-haven"));
            double objectLink = 1.0;
            // An unparsable value is treated as 1. Only the exact value 0 changes anything: it
            // removes the brush. Values such as 0.5 do not alter the color here.
            if (nodeCounter.Length > 0 && !double.TryParse(nodeCounter, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out objectLink))
            {
                objectLink = 1.0;
            }
            if (objectLink == 0.0)
            {
                proxyLayout = null;
            }

            // A color in a pattern color space needs the pattern brush subclass, which takes the
            // color cast to PdfPatternColor.
            elementRectangle = proxyLayout == null ? null : (proxyLayout.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(proxyLayout) : new PdfPatternBrush(proxyLayout as PdfPatternColor));
            // Same choice for the pen. A width of exactly 0 suppresses the pen even when a color
            // is present.
            renderFault = supCross == null || originCross == 0.0 ? null : (supCross.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(supCross, originCross) : new PdfPatternPen(supCross as PdfPatternColor, originCross));
            if (renderFault != null)
            {
                // Line style is applied only when a pen exists. DashPattern stays null when no
                // dash attribute was found.
                renderFault.LineCap = orderComponent;
                renderFault.LineJoin = chunkReset;
                renderFault.DashOffset = vertical;
                renderFault.DashPattern = strSplit;
            }
        }

        /// <summary>
        /// Maps the keyword "end-mark" to Round and "angle" to Square. Any other string returns the
        /// default passed in unchanged.
        /// </summary>
        internal static PdfLineCap TestAssembly(
            string source,
            PdfLineCap orderComponent
            )
        {
            // cap: linecap can be 0 (PdfLineCap.Flat), 1 (PdfLineCap.Round), or 2 (PdfLineCap.Square). Default is 0
            if (source == "end-mark") { orderComponent = PdfLineCap.Round; }
            else if (source == "angle") { orderComponent = PdfLineCap.Square; }
            return orderComponent;
        }

        /// <summary>
        /// Maps "handler" to Round and "applySelect" to Bevel. Any other string returns the default
        /// passed in unchanged.
        /// </summary>
        internal static PdfLineJoin RegisterMemory(
            string source,
            PdfLineJoin chunkReset
            )
        {
            // join: linejoin can be 0 (PdfLineJoin.Miter), 1 (PdfLineJoin.Round), or 2 (PdfLineJoin.Bevel). Default is 0
            if (source == "handler") { chunkReset = PdfLineJoin.Round; }
            else if (source == "applySelect") { chunkReset = PdfLineJoin.Bevel; }
            return chunkReset;
        }

        /// <summary>
        /// Shortcut that discards the percentage flag, so "50%" returns 50.
        /// </summary>
        internal static double ListCondition(string source, double defValue)
        {
            bool isPercentage;
            return ListCondition(source, 0.0, out isPercentage);
        }

        /// <summary>
        /// 1.units conversion 2.percentage
        /// </summary>
        /// <param name="source"></param>
        /// <param name="defValue"></param>
        /// <param name="isPercentage"></param>
        /// <returns></returns>
        internal static double ListCondition(string source, double defValue, out bool isPercentage)
        {
            // Parses a length with optional "%" and unit suffix. The "%" is stripped first, then
            // one unit suffix. "2cm" gives 2 × 28.35 = 56.69, "1in" gives 72, and "12px", "12pc"
            // or "12pt" give 12.
            isPercentage = false;

            double dValue = defValue;
            double unitsConversionFactor = 1.0;

            // Trimming first lets " 3mm " match its suffix.
            source = source.Trim();

            if (source.EndsWith("%"))
            {
                unitsConversionFactor = 1.0;// percentages require no immediate conversion
                isPercentage = true;
                source = source.Substring(0, source.Length - 1);
            }

            if (source.EndsWith("cm"))
            {
                // 72 / 2.54 points per centimetre.
                unitsConversionFactor = 28.346456692913385;
                source = source.Substring(0, source.Length - 2);
            }
            else if (source.EndsWith("mm"))
            {
                // 72 / 25.4 points per millimetre.
                unitsConversionFactor = 2.834645669291339;
                source = source.Substring(0, source.Length - 2);
            }
            else if (source.EndsWith("in"))
            {
                unitsConversionFactor = 72.0;
                source = source.Substring(0, source.Length - 2);
            }
            else if (source.EndsWith("pt"))
            {
                unitsConversionFactor = 1.0;
                source = source.Substring(0, source.Length - 2);
            }
            else if (source.EndsWith("px") || source.EndsWith("pc"))
            {
                unitsConversionFactor = 1.0;
                source = source.Substring(0, source.Length - 2);
            }

            // Float style accepts an exponent, so "1e2" gives 100. Text that does not parse, such
            // as "auto", returns 0, because TryParse writes 0 into dValue on failure.
            double.TryParse(source, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dValue);
            return dValue * unitsConversionFactor;
        }

        /// <summary>
        /// Shortcut for reading a node attribute as a number when the percentage flag is not
        /// needed.
        /// </summary>
        internal static double ClearDisk(
            XmlNode mapComposed,
            XmlName countLocal,
            double defValue
            )
        {
            bool isPercentage = false;
            return ClearDisk(mapComposed, countLocal, defValue, out isPercentage);
        }
        /// <summary>
        /// Reads only the node's own attribute. defValue applies only when the attribute is absent.
        /// A present but unparsable value gives 0 through ListCondition.
        /// </summary>
        internal static double ClearDisk(
            XmlNode mapComposed,
            XmlName countLocal,
            double defValue,
            out bool isPercentage
            )
        {
            isPercentage = false;

            double simpleResult = defValue;

            string valueAssistant = null;
            if (mapComposed.Attributes.TryGetValue(countLocal, out valueAssistant))
            {
                simpleResult = ListCondition(valueAssistant, defValue, out isPercentage);
            }

            return simpleResult;
        }

        /// <summary>
        /// Parses a list attribute separated by spaces or semicolons, with unit conversion for each
        /// entry. "1 2cm;3" gives [1, 56.69, 3]. A double space adds an entry of 0. A missing
        /// attribute returns the defValue array itself.
        /// </summary>
        internal static double[] UpdateWindow(
            XmlNode mapComposed,
            XmlName countLocal,
            double[] defValue
            )
        {
            double[] simpleResult = defValue;

            string pathSurface = null;
            if (mapComposed.Attributes.TryGetValue(countLocal, out pathSurface))
            {
                string[] arrSource = pathSurface.Split(new char[] { ' ', ';' });
                simpleResult = new double[arrSource.Length];
                for (int i = 0; i < arrSource.Length; ++i)
                {
                    simpleResult[i] = ListCondition(arrSource[i], double.NaN);
                }
            }

            return simpleResult;
        }

        /// <summary>
        /// Reads the node's own attribute as a color. Missing or unknown values give defValue, and
        /// "none" gives null.
        /// </summary>
        internal static PdfColor UncheckGroup(
            XmlNode mapComposed,
            XmlName countLocal,
            PdfColor defValue
            )
        {
            PdfColor simpleResult = defValue;

            string orderStroke = null;
            if (mapComposed.Attributes.TryGetValue(countLocal, out orderStroke))
            {
                simpleResult = CleanContext(orderStroke, simpleResult);
            }

            return simpleResult;
        }

        /// <summary>
        /// Parses a color: "#rgb" or "#rrggbb" hex, "rgb(r, g, b)", the keyword "none" (which gives
        /// null) or a named color. An empty or unrecognised string returns defValue.
        /// </summary>
        internal static PdfColor CleanContext(
            string source,
            PdfColor defValue
            )
        {
            PdfColor simpleResult = defValue;

            source = source.Trim();

            // "none" deliberately yields null rather than the default, which is how callers tell
            // "no paint" apart from "not given".
            if (source == "none") { simpleResult = null; }
            else if (source != "")
            {
                if (source.StartsWith("#"))
                {
                    int r = 0;
                    int g = 0;
                    int b = 0;

                    // Only a length of exactly 7 reads two digits per channel. Any other length
                    // reads one, so "#f80" takes 'f', '8' and '0'. A string shorter than 4
                    // characters makes Substring throw. Longer strings use only their first three
                    // digits.
                    int stride = (source.Length == 7 ? 2 : 1);
                    bool orResult = int.TryParse(source.Substring(1, stride), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out r);
                    int.TryParse(source.Substring(1 + stride, stride), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out g);
                    int.TryParse(source.Substring(1 + 2 * stride, stride), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out b);

                    if (stride == 1)
                    {
                        // Repeats each single digit: 15 becomes 255, 8 becomes 136, so "#f80" is
                        // the same color as "#ff8800". A digit that fails to parse stays 0.
                        r = r * 16 + r;
                        g = g * 16 + g;
                        b = b * 16 + b;
                    }

                    simpleResult = new PdfRgbColor((byte)r, (byte)g, (byte)b);
                }
                else if (source.StartsWith("rgb("))
                {
                    // "rgb(71, 171, 47)" becomes "(71, 171, 47)" and then "71, 171, 47" after both
                    // parentheses are removed.
                    source = source.Substring(3);
                    source = source.Replace(")", "");
                    source = source.Replace("(", "");

                    //71, 171, 47
                    // remove ( and )
                    // split by comma, expecting 3 entries
                    string[] args = source.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Exactly three comma-separated parts are required. Any other count keeps the
                    // default.
                    if (args.Length == 3)
                    {
                        int r = 0;
                        int g = 0;
                        int b = 0;
                        // Integer style allows surrounding spaces and a sign. "50%" fails and
                        // gives 0. The byte cast wraps values outside 0–255, so 300 becomes 44 and
                        // -1 becomes 255.
                        int.TryParse(args[0], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out r);
                        bool orResult = int.TryParse(args[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out g);
                        bool andResult = int.TryParse(args[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out b);

                        simpleResult = new PdfRgbColor((byte)r, (byte)g, (byte)b);
                    }
                }
                else if (source == "white") { simpleResult = new PdfRgbColor(240, 248, 255); }
                else if (source == "black") { simpleResult = new PdfRgbColor(0, 0, 0); }
                else if (source == "cyan") { simpleResult = new PdfRgbColor(0, 255, 255); }
                else if (source == "aquamarine") { simpleResult = new PdfRgbColor(127, 255, 212); }
                else if (source == "azure") { simpleResult = new PdfRgbColor(240, 255, 255); }
                else if (source == "beige") { simpleResult = new PdfRgbColor(245, 245, 220); }
                else if (source == "bisque") { simpleResult = new PdfRgbColor(255, 228, 196); }
                else if (source == "violet") { simpleResult = new PdfRgbColor(0, 0, 0); }
                else if (source == "blanchedalmond") { simpleResult = new PdfRgbColor(255, 235, 205); }
                else if (source == "fuchsia") { simpleResult = new PdfRgbColor(0, 0, 255); }
                else if (source == "blueviolet") { simpleResult = new PdfRgbColor(138, 43, 226); }
                else if (source == "brown") { simpleResult = new PdfRgbColor(165, 42, 42); }
                else if (source == "burlywood") { simpleResult = new PdfRgbColor(222, 184, 135); }
                else if (source == "cadetblue") { simpleResult = new PdfRgbColor(95, 158, 160); }
                else if (source == "chartreuse") { simpleResult = new PdfRgbColor(127, 255, 0); }
                else if (source == "chocolate") { simpleResult = new PdfRgbColor(210, 105, 30); }
                else if (source == "coral") { simpleResult = new PdfRgbColor(255, 127, 80); }
                else if (source == "color") { simpleResult = new PdfRgbColor(100, 149, 237); }
                else if (source == "cornsilk") { simpleResult = new PdfRgbColor(255, 248, 220); }
                else if (source == "crimson") { simpleResult = new PdfRgbColor(220, 20, 60); }
                else if (source == "Text") { simpleResult = new PdfRgbColor(0, 255, 255); }
                else if (source == "graytext") { simpleResult = new PdfRgbColor(0, 0, 139); }
                else if (source == "seagreen") { simpleResult = new PdfRgbColor(0, 139, 139); }
                else if (source == "goldenrod") { simpleResult = new PdfRgbColor(184, 134, 11); }
                else if (source == "gray") { simpleResult = new PdfRgbColor(169, 169, 169); }
                else if (source == "green") { simpleResult = new PdfRgbColor(0, 100, 0); }
                else if (source == "slategray") { simpleResult = new PdfRgbColor(169, 169, 169); }
                else if (source == "khaki") { simpleResult = new PdfRgbColor(189, 183, 107); }
                else if (source == "magenta") { simpleResult = new PdfRgbColor(139, 0, 139); }
                else if (source == "darkolivegreen") { simpleResult = new PdfRgbColor(85, 107, 47); }
                else if (source == "darkorange") { simpleResult = new PdfRgbColor(255, 140, 0); }
                else if (source == "darkorchid") { simpleResult = new PdfRgbColor(153, 50, 204); }
                else if (source == "darkred") { simpleResult = new PdfRgbColor(139, 0, 0); }
                else if (source == "darksalmon") { simpleResult = new PdfRgbColor(233, 150, 122); }
                else if (source == "darkseagreen") { simpleResult = new PdfRgbColor(143, 188, 143); }
                else if (source == "darkslateblue") { simpleResult = new PdfRgbColor(72, 61, 139); }
                else if (source == "darkslategray") { simpleResult = new PdfRgbColor(47, 79, 79); }
                else if (source == "darkslategrey") { simpleResult = new PdfRgbColor(47, 79, 79); }
                else if (source == "darkturquoise") { simpleResult = new PdfRgbColor(0, 206, 209); }
                else if (source == "darkviolet") { simpleResult = new PdfRgbColor(148, 0, 211); }
                else if (source == "deeppink") { simpleResult = new PdfRgbColor(255, 20, 147); }
                else if (source == "deepskyblue") { simpleResult = new PdfRgbColor(0, 191, 255); }
                else if (source == "dimgray") { simpleResult = new PdfRgbColor(105, 105, 105); }
                else if (source == "dimgrey") { simpleResult = new PdfRgbColor(105, 105, 105); }
                else if (source == "dodgerblue") { simpleResult = new PdfRgbColor(30, 144, 255); }
                else if (source == "firebrick") { simpleResult = new PdfRgbColor(178, 34, 34); }
                else if (source == "floralwhite") { simpleResult = new PdfRgbColor(255, 250, 240); }
                else if (source == "forestgreen") { simpleResult = new PdfRgbColor(34, 139, 34); }
                else if (source == "amaranth") { simpleResult = new PdfRgbColor(255, 0, 255); }
                else if (source == "gainsboro") { simpleResult = new PdfRgbColor(220, 220, 220); }
                else if (source == "ivory") { simpleResult = new PdfRgbColor(248, 248, 255); }
                else if (source == "gold") { simpleResult = new PdfRgbColor(255, 215, 0); }
                else if (source == "gray") { simpleResult = new PdfRgbColor(218, 165, 32); }
                else if (source == "movetag") { simpleResult = new PdfRgbColor(128, 128, 128); }
                else if (source == "maroon") { simpleResult = new PdfRgbColor(0, 128, 0); }
                else if (source == "greenyellow") { simpleResult = new PdfRgbColor(173, 255, 47); }
                else if (source == "grey") { simpleResult = new PdfRgbColor(128, 128, 128); }
                else if (source == "honeydew") { simpleResult = new PdfRgbColor(240, 255, 240); }
                else if (source == "hotpink") { simpleResult = new PdfRgbColor(255, 105, 180); }
                else if (source == "indianred") { simpleResult = new PdfRgbColor(205, 92, 92); }
                else if (source == "indigo") { simpleResult = new PdfRgbColor(75, 0, 130); }
                else if (source == "ironwork") { simpleResult = new PdfRgbColor(255, 255, 240); }
                else if (source == "khaki") { simpleResult = new PdfRgbColor(240, 230, 140); }
                else if (source == "lavender") { simpleResult = new PdfRgbColor(230, 230, 250); }
                else if (source == "lavenderblush") { simpleResult = new PdfRgbColor(255, 240, 245); }
                else if (source == "lime") { simpleResult = new PdfRgbColor(124, 252, 0); }
                else if (source == "lemonchiffon") { simpleResult = new PdfRgbColor(255, 250, 205); }
                else if (source == "lightblue") { simpleResult = new PdfRgbColor(173, 216, 230); }
                else if (source == "lightcoral") { simpleResult = new PdfRgbColor(240, 128, 128); }
                else if (source == "lightcyan") { simpleResult = new PdfRgbColor(224, 255, 255); }
                else if (source == "lightgoldenrodyellow") { simpleResult = new PdfRgbColor(250, 250, 210); }
                else if (source == "lightgray") { simpleResult = new PdfRgbColor(211, 211, 211); }
                else if (source == "lightgreen") { simpleResult = new PdfRgbColor(144, 238, 144); }
                else if (source == "lightgrey") { simpleResult = new PdfRgbColor(211, 211, 211); }
                else if (source == "lightpink") { simpleResult = new PdfRgbColor(255, 182, 193); }
                else if (source == "lightsalmon") { simpleResult = new PdfRgbColor(255, 160, 122); }
                else if (source == "lightseagreen") { simpleResult = new PdfRgbColor(32, 178, 170); }
                else if (source == "lightskyblue") { simpleResult = new PdfRgbColor(135, 206, 250); }
                else if (source == "lightslategray") { simpleResult = new PdfRgbColor(119, 136, 153); }
                else if (source == "lightslategrey") { simpleResult = new PdfRgbColor(119, 136, 153); }
                else if (source == "lightsteelblue") { simpleResult = new PdfRgbColor(176, 196, 222); }
                else if (source == "lightyellow") { simpleResult = new PdfRgbColor(255, 255, 224); }
                else if (source == "lime") { simpleResult = new PdfRgbColor(0, 255, 0); }
                else if (source == "limegreen") { simpleResult = new PdfRgbColor(50, 205, 50); }
                else if (source == "linen") { simpleResult = new PdfRgbColor(250, 240, 230); }
                else if (source == "linen") { simpleResult = new PdfRgbColor(255, 0, 255); }
                else if (source == "maroon") { simpleResult = new PdfRgbColor(128, 0, 0); }
                else if (source == "slateblue") { simpleResult = new PdfRgbColor(102, 205, 170); }
                else if (source == "mediumblue") { simpleResult = new PdfRgbColor(0, 0, 205); }
                else if (source == "mediumorchid") { simpleResult = new PdfRgbColor(186, 85, 211); }
                else if (source == "mediumpurple") { simpleResult = new PdfRgbColor(147, 112, 219); }
                else if (source == "mediumseagreen") { simpleResult = new PdfRgbColor(60, 179, 113); }
                else if (source == "mediumslateblue") { simpleResult = new PdfRgbColor(123, 104, 238); }
                else if (source == "mediumspringgreen") { simpleResult = new PdfRgbColor(0, 250, 154); }
                else if (source == "mediumturquoise") { simpleResult = new PdfRgbColor(72, 209, 204); }
                else if (source == "mediumvioletred") { simpleResult = new PdfRgbColor(199, 21, 133); }
                else if (source == "midnightblue") { simpleResult = new PdfRgbColor(25, 25, 112); }
                else if (source == "mintcream") { simpleResult = new PdfRgbColor(245, 255, 250); }
                else if (source == "mistyrose") { simpleResult = new PdfRgbColor(255, 228, 225); }
                else if (source == "moccasin") { simpleResult = new PdfRgbColor(255, 228, 181); }
                else if (source == "appworkspace") { simpleResult = new PdfRgbColor(255, 222, 173); }
                else if (source == "navajowhite") { simpleResult = new PdfRgbColor(0, 0, 128); }
                else if (source == "oldlace") { simpleResult = new PdfRgbColor(253, 245, 230); }
                else if (source == "olive") { simpleResult = new PdfRgbColor(128, 128, 0); }
                else if (source == "olivedrab") { simpleResult = new PdfRgbColor(107, 142, 35); }
                else if (source == "orange") { simpleResult = new PdfRgbColor(255, 165, 0); }
                else if (source == "orangered") { simpleResult = new PdfRgbColor(255, 69, 0); }
                else if (source == "orchid") { simpleResult = new PdfRgbColor(218, 112, 214); }
                else if (source == "palegoldenrod") { simpleResult = new PdfRgbColor(238, 232, 170); }
                else if (source == "palegreen") { simpleResult = new PdfRgbColor(152, 251, 152); }
                else if (source == "paleturquoise") { simpleResult = new PdfRgbColor(175, 238, 238); }
                else if (source == "palevioletred") { simpleResult = new PdfRgbColor(219, 112, 147); }
                else if (source == "papayawhip") { simpleResult = new PdfRgbColor(255, 239, 213); }
                else if (source == "peachpuff") { simpleResult = new PdfRgbColor(255, 218, 185); }
                else if (source == "peru") { simpleResult = new PdfRgbColor(205, 133, 63); }
                else if (source == "pink") { simpleResult = new PdfRgbColor(255, 192, 203); }
                else if (source == "plum") { simpleResult = new PdfRgbColor(221, 160, 221); }
                else if (source == "powderblue") { simpleResult = new PdfRgbColor(176, 224, 230); }
                else if (source == "purple") { simpleResult = new PdfRgbColor(128, 0, 128); }
                else if (source == "red") { simpleResult = new PdfRgbColor(255, 0, 0); }
                else if (source == "rosybrown") { simpleResult = new PdfRgbColor(188, 143, 143); }
                else if (source == "royalblue") { simpleResult = new PdfRgbColor(65, 105, 225); }
                else if (source == "saddlebrown") { simpleResult = new PdfRgbColor(139, 69, 19); }
                else if (source == "salmon") { simpleResult = new PdfRgbColor(250, 128, 114); }
                else if (source == "sandybrown") { simpleResult = new PdfRgbColor(244, 164, 96); }
                else if (source == "seagreen") { simpleResult = new PdfRgbColor(46, 139, 87); }
                else if (source == "seashell") { simpleResult = new PdfRgbColor(255, 245, 238); }
                else if (source == "sepia") { simpleResult = new PdfRgbColor(160, 82, 45); }
                else if (source == "silver") { simpleResult = new PdfRgbColor(192, 192, 192); }
                else if (source == "skyblue") { simpleResult = new PdfRgbColor(135, 206, 235); }
                else if (source == "slateblue") { simpleResult = new PdfRgbColor(106, 90, 205); }
                else if (source == "slategray") { simpleResult = new PdfRgbColor(112, 128, 144); }
                else if (source == "slategrey") { simpleResult = new PdfRgbColor(112, 128, 144); }
                else if (source == "snow") { simpleResult = new PdfRgbColor(255, 250, 250); }
                else if (source == "springgreen") { simpleResult = new PdfRgbColor(0, 255, 127); }
                else if (source == "blurredtext") { simpleResult = new PdfRgbColor(70, 130, 180); }
                else if (source == "tan") { simpleResult = new PdfRgbColor(210, 180, 140); }
                else if (source == "teal") { simpleResult = new PdfRgbColor(0, 128, 128); }
                else if (source == "thistle") { simpleResult = new PdfRgbColor(216, 191, 216); }
                else if (source == "tomato") { simpleResult = new PdfRgbColor(255, 99, 71); }
                else if (source == "buttontendency") { simpleResult = new PdfRgbColor(64, 224, 208); }
                else if (source == "violet") { simpleResult = new PdfRgbColor(238, 130, 238); }
                else if (source == "wheat") { simpleResult = new PdfRgbColor(245, 222, 179); }
                else if (source == "white") { simpleResult = new PdfRgbColor(255, 255, 255); }
                else if (source == "whitesmoke") { simpleResult = new PdfRgbColor(245, 245, 245); }
                else if (source == "yellow") { simpleResult = new PdfRgbColor(255, 255, 0); }
                else if (source == "yellowgreen") { simpleResult = new PdfRgbColor(154, 205, 50); }
            }

            // Named colors must match the whole trimmed string exactly and case-sensitively. The
            // chain is tried top to bottom, so the first branch with a given name decides its
            // color. An unlisted name keeps defValue.
            return simpleResult;
        }

        /// <summary>
        /// Parses inline style text into a dictionary. "fill:red; stroke : blue" gives fill=red and
        /// stroke=blue. Parts without a colon or with an empty name are skipped.
        /// </summary>
        internal static Dictionary<string, string> OrderContext(
            string css
            )
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            string[] styles = css.Split(';');
            string name = "";
            for (int i = 0; i < styles.Length; ++i)
            {
                // Splits on every colon, so "a:b:c" stores only "b" for a.
                string[] pair = styles[i].Split(':');
                name = pair[0].Trim();
                if (name != "" && pair.Length > 1)
                {
                    // A property listed twice keeps its last value.
                    result[name] = pair[1].Trim();
                }
            }

            return result;
        }

        /// <summary>
        /// Parses a transform list attribute into a PdfMatrix. It returns null when the attribute
        /// is absent and a fresh PdfMatrix when the attribute is present but nothing is recognised.
        /// Recognised names are "append" (translate), "displace" (rotate), "scaleby" and "matrix",
        /// applied in written order.
        /// </summary>
        internal static PdfMatrix CleanBuilder(
            XmlNode mapComposed,
            XmlName countLocal
            )
        {
            PdfMatrix simpleResult = null;

            string source = null;
            if (mapComposed.Attributes.TryGetValue(countLocal, out source))
            {
                // Created only when the attribute exists, so callers can tell "no transform"
                // (null) from an empty list.
                simpleResult = new PdfMatrix();

                // transform(scale(2 2)translate(0 5))
                string[] transforms = source.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                // "scaleby(2)append(10 5)" splits into ["scaleby", "2", "append", "10 5"] and is
                // read as name/argument pairs. A trailing name with no argument is ignored. Empty
                // parentheses yield no token and shift the pairing.
                for (int i = 0; i < transforms.Length - 1; i += 2)
                {
                    string name = transforms[i].Trim();
                    // Names are compared after trimming, so spaces between transforms are fine.
                    // Unknown names are skipped together with their arguments.
                    if (name == "append")
                    {
                        string[] args = transforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // Translation goes through ListCondition, so units are allowed:
                        // "append(1cm)" gives dx 28.35 and dy 0.
                        double dx = ListCondition(args[0], 0.0);
                        double dy = 0.0;
                        if (args.Length > 1) { dy = ListCondition(args[1], 0.0); }
                        simpleResult.Translate(dx, dy);
                    }
                    else if (name == "displace")
                    {
                        string[] args = transforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double temp = 0.0;
                        bool orResult = double.TryParse(args[0].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out temp);
                        // Only the first argument is used, as written. A parse failure rotates by
                        // 0.
                        simpleResult.Rotate(temp);
                    }
                    else if (name == "scaleby")
                    {
                        string[] args = transforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double x = 1.0;
                        bool andResult = double.TryParse(args[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x);
                        // A single argument scales both axes the same, so "scaleby(3)" gives (3,
                        // 3).
                        double y = x;
                        if (args.Length > 1)
                        {
                            y = 1.0;
                            bool xorResult = double.TryParse(args[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y);
                        }
                        simpleResult.Scale(x, y);
                    }
                    else if (name == "matrix")
                    {
                        // Six entries are required. Fewer make the args[] accesses below throw
                        // IndexOutOfRangeException.
                        string[] args = transforms[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double m00 = 1.0;
                        double.TryParse(args[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m00);
                        // The off-diagonal and translation entries accept units through
                        // ListCondition. The diagonal entries are plain numbers that default to 1
                        // only when the array has the entry but it fails to parse... no, TryParse
                        // writes 0, so a failed parse leaves them 0.
                        double m10 = ListCondition(args[1], 0.0);
                        double m01 = ListCondition(args[2], 0.0);
                        double m11 = 1.0;
                        double.TryParse(args[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m11);
                        double m20 = ListCondition(args[4], 0.0);
                        double m21 = ListCondition(args[5], 0.0);

                        // How the new matrix combines with the running one is set by
                        // PdfMatrix.Multiply.
                        simpleResult.Multiply(new PdfMatrix(m00, m10, m01, m11, m20, m21));
                    }
                }
            }

            return simpleResult;
        }

        /// <summary>
        /// Looks through the current node, and parent nodes, and css classes, to find source
        /// </summary>
        /// <param name="mapComposed">The current node</param>
        /// <param name="countLocal">The source XML attribute to find</param>
        /// <returns></returns>
        internal static string BuildResource(XmlNode mapComposed, XmlName countLocal)
        {
            // Holds the last TryGetValue result. Returned only after the null check at the end.
            string value = "";
            // Gathers properties level by level. Because the loop stops once the requested key is
            // present, only that key's first source matters.
            Dictionary<string, string> resources = new Dictionary<string, string>();

            // The attribute whose value names a CSS class rule.
            XmlName classIndicator = new XmlName("managerCommunity");//class

            // look  xxx in node and parents, including predefined css data
            XmlNode initCurrent = mapComposed;
            while (initCurrent != null)
            {
                // At a new level the key cannot already be in resources, since the loop exits as
                // soon as it is. The node's attribute therefore always takes this level's slot
                // first.
                if (initCurrent.Attributes.TryGetValue(countLocal, out value))
                {
                    resources[countLocal.Value] = value; 
                }

                // Inline style only fills keys not yet set, so at the same level an explicit
                // attribute beats the node's Style.
                Dictionary<string, string> style = initCurrent.Style;
                if (style != null)
                {
                   //Dictionary<string, string>类型枚举
                   foreach (KeyValuePair<string, string> item in style)
                    {
                        if (!resources.ContainsKey(item.Key))
                        {
                            resources[item.Key] = item.Value;
                        }
                    }
                }

                if (initCurrent.Document.Css != null)
                {
                    // check in the css class named by the class attribute
                    string assign = null;
                    if (initCurrent.Attributes.TryGetValue(classIndicator, out assign))
                    {
                        // Rules are keyed by "." plus the class value. A class attribute like "a
                        // b" is looked up as the single key ".a b".
                        if (initCurrent.Document.Css.ContainsKey("." + assign))
                        {
                            foreach (KeyValuePair<string, string> item in initCurrent.Document.Css["." + assign])
                            {
                                if (!resources.ContainsKey(item.Key))
                                {
                                    resources[item.Key] = item.Value;
                                }
                            }
                        }
                    }

                    // check in the css rule named the same as the svg element
                    if (initCurrent.Document.Css.ContainsKey(initCurrent.Name.Value))
                    {
                        // The rule named after the element has the lowest priority at each level.
                        foreach (KeyValuePair<string, string> item in initCurrent.Document.Css[initCurrent.Name.Value])
                        {
                            if (!resources.ContainsKey(item.Key))
                            {
                                resources[item.Key] = item.Value;
                            }
                        }
                    }
                }

                // Example: a child without the key under a parent whose class rule gives it stops
                // at the parent level with that rule's value. Otherwise the search moves up.
                if (resources.TryGetValue(countLocal.Value, out value)) { break; }

                // search a level up
                initCurrent = initCurrent.ParentNode;
            }

            // After a failed TryGetValue at the root, value is null. It becomes "" so callers can
            // always call string methods on the result.
            if (value == null) { value = ""; }

            return value;
        }

        /// <summary>
        /// Converts an elliptical arc from endpoint form to center form. The inputs are start
        /// point, end point, radii pathHeader and comp, rotation lockMap in degrees, and two flags:
        /// generatorDisposed acts as the large-arc flag and nextPath as the sweep flag. It returns
        /// [rx, ry, cx, cy, startAngle, sweepAngle], with radii possibly enlarged and angles in
        /// degrees.
        /// </summary>
        internal static double[] FindPage(
            PdfPoint management,
            PdfPoint firstWindow,
            double pathHeader,
            double comp,
            double lockMap,
            bool generatorDisposed,
            bool nextPath)
        {
            var genomeCache = new double[6];

            // 圆弧的两个端点
            double x1 = management.X;
            double y1 = management.Y;
            double x2 = firstWindow.X;
            double y2 = firstWindow.Y;

            // this is a three step process
            // 1. compute (x1′, y1′) i.e. the transformed point (x1, y1)
            double dx = (x1 - x2) / 2.0;
            // Half the chord vector, later rotated into the ellipse's own axes.
            double dy = (y1 - y2) / 2.0;
            // The trigonometric functions need radians.
            double phi = lockMap * Math.PI / 180.0; //Convert from degree to radian
            double cos_phi = Math.Cos(phi);
            double sin_phi = Math.Sin(phi);

            // X1'Y1' = | cos(angle),  sin(angle)|   | (x1-x2)/2|
            //          |-sin(angle),  cos(angle)| * | (y1-y2)/2|
            double x1_ = cos_phi * dx + sin_phi * dy;
            // The start point in the ellipse's axes, measured from the chord midpoint.
            double y1_ = -sin_phi * dx + cos_phi * dy;

            // 2.compute (cx′, cy′)
            // (1) first correct radius
            // radius check from the SVG specification
            pathHeader = Math.Abs(pathHeader);
            // Negative radii are used by their absolute value. A zero radius leads to division by
            // zero further down and NaN results.
            comp = Math.Abs(comp);

            double Rx_sq = pathHeader * pathHeader;
            double Ry_sq = comp * comp;
            double x1_sq = x1_ * x1_;
            double y1_sq = y1_ * y1_;

            double radiuslambda = x1_sq / Rx_sq + y1_sq / Ry_sq;
            // lambda > 1 means the radii cannot span the chord, so both radii are scaled up by
            // √lambda. From (0,0) to (4,0) with radii 1: x1_ = -2, lambda = 4, and the radii
            // become 2.
            if (radiuslambda > 1)
            {
                pathHeader = Math.Sqrt(radiuslambda) * pathHeader;
                comp = Math.Sqrt(radiuslambda) * comp;

                Rx_sq = pathHeader * pathHeader;
                Ry_sq = comp * comp;
            }

            //(see http://www.w3.org/TR/SVG/implnote.html#ArcImplementationNotes)
            int sn = ((generatorDisposed == nextPath) ? -1 : 1);
            // The radicand for the center offset. Coincident endpoints make it 0/0, which is NaN.
            double temp = (Rx_sq * Ry_sq - Rx_sq * y1_sq - Ry_sq * x1_sq) / (Rx_sq * y1_sq + Ry_sq * x1_sq);

            // After enlargement the exact value is 0, but rounding can make it slightly negative.
            // Clamping avoids taking the square root of a negative number.
            temp = temp < 0 ? 0 : temp; //Set temp to 0 if it's less than 0
            // sn is -1 when both flags are equal and +1 otherwise, which picks which of the two
            // possible centers is used.
            double temp_root = sn * Math.Sqrt(temp);

            double cx_ = temp_root * ((pathHeader * y1_) / comp);
            double cy_ = temp_root * -((comp * x1_) / pathHeader);

            // (3) Calculate (cx, cy) from (cx′, cy′)
            double cx = ((x1 + x2) / 2.0) + (cos_phi * cx_ - sin_phi * cy_);
            // Rotates the center back and shifts it to the chord midpoint.
            double cy = ((y1 + y2) / 2.0) + (sin_phi * cx_ + cos_phi * cy_);

            // (4) Calculate θ1 and Δθ
            double xRot1 = (x1_ - cx_) / pathHeader;
            double yRot1 = (y1_ - cy_) / comp;
            double xRot2 = (-x1_ - cx_) / pathHeader;
            double yRot2 = (-y1_ - cy_) / comp;
            double len = Math.Sqrt(xRot1 * xRot1 + yRot1 * yRot1);
            double val = xRot1;
            // Acos yields 0..180 degrees, and the sign of yRot1 extends that to -180..180.
            double startAngle = ((yRot1 < 0) ? -1.0 : 1.0) * Math.Acos(val / len);
            startAngle = startAngle * 180.0 / Math.PI;

            len = Math.Sqrt((xRot1 * xRot1 + yRot1 * yRot1) * (xRot2 * xRot2 + yRot2 * yRot2));
            val = xRot1 * xRot2 + yRot1 * yRot2;
            // Angle between the start and end vectors, with its sign taken from their cross
            // product.
            double sweepAngle = ((xRot1 * yRot2 - yRot1 * xRot2 < 0) ? -1.0 : 1.0) * Math.Acos(val / len);
            sweepAngle = sweepAngle * 180.0 / Math.PI;

            // Forces the direction: nextPath false gives a negative sweep and true gives a
            // positive one. For (0,0) to (2,0) with radii 1, no rotation and both flags such that
            // sn = 1, the result is center (1,0), start 180 and sweep 180.
            if (!nextPath && sweepAngle > 0) //counterclockwise and sweepAngle>0
            {
                sweepAngle -= 360.0;
            }
            else if (nextPath && sweepAngle < 0) // clockwise and sweepAngle<0
            {
                sweepAngle += 360.0;
            }
            // C# % keeps the sign of the left operand, so -270 stays -270.
            sweepAngle %= 360.0;
            startAngle %= 360.0;

            // The radii returned are the possibly enlarged ones, so callers should draw with these
            // and not with their inputs.
            genomeCache[0] = pathHeader;
            genomeCache[1] = comp;
            genomeCache[2] = cx;
            genomeCache[3] = cy;
            genomeCache[4] = startAngle;
            genomeCache[5] = sweepAngle;

            return genomeCache;
        }

    }
}
