/*
 * Converts parsed SVG-style XML nodes into PDF drawing objects: pens and brushes, gradient
 * shadings, colours, lengths, transform matrices, embedded images with soft masks, and
 * elliptical-arc parameters. ExtractFile resolves a presentation property by checking attributes,
 * inline style and CSS rules, climbing ancestors until one level supplies it. Several other
 * readers use that value. References such as "url(#id)" are resolved by walking up from the
 * referencing node and scanning children and "g" groups for a matching "name" attribute. Gradient
 * lookups mutate the resolved nodes, because attributes from the referencing element are copied
 * onto the target.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Holds only static helpers, so the instance constructor is never needed to use them. No state
    /// is kept between calls. Everything is passed in as XML nodes, although OrderNetwork and
    /// OrderMenuItem write attributes into the nodes they resolve.
    /// </summary>
    class TextFileStream
    {
		/// <summary>
		/// Initializes a new instance of the TextFileStream class.
		/// </summary>
        public TextFileStream()
        {
        }

        /// <summary>
        /// Resolves the reference held in attribute parentFilter to the element whose "name"
        /// attribute equals the referenced id. It accepts the forms "url(#id)", "#id" and a bare
        /// id. It searches only the children of "g" elements found among the children of each
        /// ancestor, nearest ancestor first, and matches any element name. It returns null when the
        /// attribute is absent or nothing matches. The attribute is read directly, not through
        /// ExtractFile, so styles and inherited values are not consulted.
        /// </summary>
        internal static XmlNode OrderNetwork(XmlNode activeOptions, XmlName parentFilter)
        {
            XmlNode document = null;

            XmlName clearStream = new XmlName("name");
            string moveWorkflow = null;
            // When the node lacks the attribute, the whole search is skipped and document stays
            // null. The copying steps below then do nothing.
            if (activeOptions.Attributes.TryGetValue(parentFilter, out moveWorkflow))
            {
                // For "url(#glow)", Substring(4, Length - 5) drops the leading "url(" and the
                // final character, leaving "#glow". The next check then strips "#" to give "glow".
                if (moveWorkflow.StartsWith("url("))
                {
                    moveWorkflow = moveWorkflow.Substring(4, moveWorkflow.Length - 5);
                }
                if (moveWorkflow.StartsWith("#"))
                {
                    moveWorkflow = moveWorkflow.Substring(1);
                }
                XmlNode templateContext = activeOptions.ParentNode;
                // Climbs from the referencing node's parent toward the root, whose ParentNode is
                // null, so a target is found at the closest level that has one.
                while (templateContext != null)
                {
                    for (int i = 0; i < templateContext.ChildNodes.Count; i++)
                    {
                        if (templateContext.ChildNodes[i].Name.Value == "g")
                        {
                            XmlNode modulusError = templateContext.ChildNodes[i];
                            for (int j = 0; j < modulusError.ChildNodes.Count; j++)
                            {
                                string stackArchitecture = null;
                                modulusError.ChildNodes[j].Attributes.TryGetValue(clearStream, out stackArchitecture);
                                if (stackArchitecture == moveWorkflow)
                                {
                                    document = modulusError.ChildNodes[j];
                                    // This break leaves only the inner j loop, so the i loop goes
                                    // on. A match inside a later "g" at the same level replaces
                                    // this one.
                                    break;
                                }
                            }
                        }
                    }
                    // The climb stops at the first ancestor level that produced a match, so outer
                    // levels are never scanned once a target is found.
                    if (document != null)
                    {
                        break;
                    }
                    XmlNode processTransaction = templateContext.ParentNode;
                    templateContext = processTransaction;
                }
            }

            // Copies "mask" and "patternTransform" from the referencing node onto the found node,
            // overwriting any values there. Because the node lives in the shared tree, later
            // lookups of the same target also see these copied values.
            XmlName packageSpecialization = new XmlName("mask");
            if (document != null && activeOptions.Attributes.ContainsKey(packageSpecialization))
            {
                document.Attributes[packageSpecialization] = activeOptions.Attributes[packageSpecialization];
            }
            XmlName deviceConstant = new XmlName("patternTransform");
            if (document != null && activeOptions.Attributes.ContainsKey(deviceConstant))
            {
                document.Attributes[deviceConstant] = activeOptions.Attributes[deviceConstant];
            }

            return document;
        }
        /// <summary>
        /// Works like OrderNetwork, but the reference comes from ExtractFile, so it can come from
        /// an attribute, inline style, CSS or an ancestor. Matches must also have the element name
        /// messageCount. Direct children of each ancestor are checked as well as children of "g"
        /// groups. CheckNode uses it with "mask" for both to find a mask element.
        /// </summary>
        internal static XmlNode ClearVector(XmlNode activeOptions, XmlName parentFilter, string messageCount)
        {
            XmlNode document = null;

            XmlName clearStream = new XmlName("name");
            string charterMessage = ExtractFile(activeOptions, parentFilter);
            // ExtractFile returns "" rather than null when the property is missing anywhere, so an
            // empty result skips the search and the method returns null.
            if (!string.IsNullOrEmpty(charterMessage))
            {
                if (charterMessage.StartsWith("url("))
                {
                    charterMessage = charterMessage.Substring(4, charterMessage.Length - 5);
                }
                if (charterMessage.StartsWith("#"))
                {
                    charterMessage = charterMessage.Substring(1);
                }
                XmlNode templateContext = activeOptions.ParentNode;
                while (templateContext != null)
                {
                    for (int i = 0; i < templateContext.ChildNodes.Count; i++)
                    {
                        // A direct-child match breaks out of the i loop and ends the scan of this
                        // level at once.
                        if (templateContext.ChildNodes[i].Name.Value == messageCount)
                        {
                            string embedXmp = null;
                            templateContext.ChildNodes[i].Attributes.TryGetValue(clearStream, out embedXmp);
                            if (embedXmp == charterMessage)
                            {
                                document = templateContext.ChildNodes[i];
                                break;
                            }
                        }
                        if (templateContext.ChildNodes[i].Name.Value == "g")
                        {
                            XmlNode modulusError = templateContext.ChildNodes[i];
                            for (int j = 0; j < modulusError.ChildNodes.Count; j++)
                            {
                                string stackArchitecture = null;
                                // The "name" value is fetched for every child of the group, but
                                // only children whose element name equals messageCount are
                                // compared below.
                                modulusError.ChildNodes[j].Attributes.TryGetValue(clearStream, out stackArchitecture);
                                if (modulusError.ChildNodes[j].Name.Value == messageCount)
                                {
                                    if (stackArchitecture == charterMessage)
                                    {
                                        document = modulusError.ChildNodes[j];
                                        // This break leaves only the j loop. The i loop continues,
                                        // so a later direct child or grouped child at the same
                                        // level can replace this match.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (document != null)
                    {
                        break;
                    }

                    XmlNode processTransaction = templateContext.ParentNode;
                    templateContext = processTransaction;
                }
            }

            return document;
        }


        /// <summary>
        /// Same reference search as OrderMenuItem, restricted to "linearGradient" elements, with
        /// the attribute read directly. Unlike OrderMenuItem, it does not follow "xlink:href" and
        /// copies no attributes, so the returned node is exactly the one named.
        /// </summary>
        internal static XmlNode UpdateSelection(XmlNode activeOptions, XmlName parentFilter)
        {
            XmlNode document = null;

            XmlName clearStream = new XmlName("name");
            string moveWorkflow = null;
            if (activeOptions.Attributes.TryGetValue(parentFilter, out moveWorkflow))
            {
                if (moveWorkflow.StartsWith("url("))
                {
                    moveWorkflow = moveWorkflow.Substring(4, moveWorkflow.Length - 5);
                }
                if (moveWorkflow.StartsWith("#"))
                {
                    moveWorkflow = moveWorkflow.Substring(1);
                }
                XmlNode templateContext = activeOptions.ParentNode;
                while (templateContext != null)
                {
                    for (int i = 0; i < templateContext.ChildNodes.Count; i++)
                    {
                        // Direct children of the ancestor are tested first. A match here breaks
                        // the i loop, while a match inside a "g" (at 185) only breaks the j loop.
                        if (templateContext.ChildNodes[i].Name.Value == "linearGradient")
                        {
                            string charterMessage = null;
                            templateContext.ChildNodes[i].Attributes.TryGetValue(clearStream, out charterMessage);
                            if (charterMessage == moveWorkflow)
                            {
                                document = templateContext.ChildNodes[i];
                                break;
                            }
                        }
                        if (templateContext.ChildNodes[i].Name.Value == "g")
                        {
                            XmlNode modulusError = templateContext.ChildNodes[i];
                            for (int j = 0; j < modulusError.ChildNodes.Count; j++)
                            {
                                string stackArchitecture = null;
                                modulusError.ChildNodes[j].Attributes.TryGetValue(clearStream, out stackArchitecture);
                                if (modulusError.ChildNodes[j].Name.Value == "linearGradient")
                                {
                                    if (stackArchitecture == moveWorkflow)
                                    {
                                        document = modulusError.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (document != null)
                    {
                        break;
                    }

                    XmlNode processTransaction = templateContext.ParentNode;
                    templateContext = processTransaction;
                }
            }

            return document;
        }
        /// <summary>
        /// Reads an inherited numeric property through ExtractFile and returns it as a fraction.
        /// "50%" gives 0.5 and "0.25" gives 0.25. A missing, empty or unparseable value gives 1.0.
        /// Results are not clamped, so "150%" returns 1.5.
        /// </summary>
        internal static double IncreaseDevice(XmlNode activeOptions, XmlName parentFilter)
        {
            double debugChange = 1.0d;
            string discoverMode = ExtractFile(activeOptions, parentFilter);
            if (!string.IsNullOrEmpty(discoverMode))
            {
                double cleanConnector = 1;
                // The divisor stays 1 for plain numbers. A trailing "%" is removed and the parsed
                // number is divided by 100.
                if (discoverMode.EndsWith("%"))
                {
                    cleanConnector = 100;
                    discoverMode = discoverMode.Substring(0, discoverMode.Length - 1);
                }
                // Parsing uses the invariant culture, so "0.5" reads the same in every locale. The
                // reset to 1.0 is needed because TryParse writes 0 into the out value on failure.
                if (!double.TryParse(discoverMode, NumberStyles.Float, CultureInfo.InvariantCulture, out debugChange))
                {
                    debugChange = 1.0d;
                }
                else
                {
                    debugChange /= cleanConnector;
                }
            }
            return debugChange;
        }
        /// <summary>
        /// Builds a PdfImage from a base64 data URI in attribute parentFilter. For example
        /// "data:image/png;base64,..." yields a PdfPngImage, and image/jpeg or image/jpg yields a
        /// PdfJpegImage. Any other scheme, encoding or media type returns null. If the element also
        /// has a "mask" reference to a mask whose first child is an image, that image may be
        /// attached as a soft mask.
        /// </summary>
        internal static PdfImage CheckNode(XmlNode activeOptions, XmlName parentFilter, string messageCount)
        {
            PdfImage command = null;

            XmlName clearStream = new XmlName("name");
            string charterMessage = null;
            if (activeOptions.Attributes.TryGetValue(parentFilter, out charterMessage))
            {
                if (charterMessage.StartsWith("data:"))
                {
                    // The first comma separates the header from the payload. In
                    // "data:image/png;base64,iVBOR...", the header is "data:image/png;base64" and
                    // the payload is everything after the comma. A URI with no comma produces no
                    // image.
                    int resolvePointer = charterMessage.IndexOf(',');
                    if (resolvePointer != -1)
                    {
                        string signalProtocol = charterMessage.Substring(0, resolvePointer);
                        string connectorTool = charterMessage.Substring(resolvePointer + 1);

                        // Only base64 payloads are decoded. Convert.FromBase64String throws
                        // FormatException when the payload is not valid base64, and that exception
                        // is not caught here.
                        if (signalProtocol.IndexOf("base64") != -1)
                        {
                            MemoryStream debugChange = new MemoryStream(System.Convert.FromBase64String(connectorTool));
                            if (signalProtocol.IndexOf("image/png") != -1)
                            {
                                command = new PdfPngImage(debugChange);
                            }
                            // The png and jpeg tests are independent. If a header matched both,
                            // the jpeg assignment would run last and win.
                            if (signalProtocol.IndexOf("image/jpeg") != -1 || signalProtocol.IndexOf("image/jpg") != -1)
                            {
                                command = new PdfJpegImage(debugChange);
                            }
                        }
                    }
                }
            }

            // A mask is looked up only after an image has been created, so elements with
            // unsupported data never trigger mask resolution.
            if (command != null)
            {
                // The mask element is found through the inherited "mask" property and must be
                // named "mask". Only its first child is examined, and that child must be an
                // "image" element.
                XmlNode modulusError = ClearVector(activeOptions, new XmlName("mask"), "mask");
                if (modulusError != null)
                {
                    if (modulusError.ChildNodes.Count > 0)
                    {
                        if (modulusError.ChildNodes[0].Name.Value == "image")
                        {
                            // The recursive call loads the mask's image using the same attribute
                            // name. That call also tries to resolve a mask for the mask image
                            // itself.
                            PdfImage triggerInstance = CheckNode(modulusError.ChildNodes[0], parentFilter, messageCount);
                            if (triggerInstance != null)
                            {
                                // The mask image is accepted as a soft mask only when it has 8
                                // bits per component and exactly one colour component, meaning a
                                // greyscale image. Any other mask image is dropped and the main
                                // image is returned without a mask.
                                if (triggerInstance.BitsPerComponent == 8)
                                {
                                    if (triggerInstance.ColorSpace.ColorComponentCount == 1)
                                    {
                                        command.Mask = new PdfSoftMask(triggerInstance);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return command;
        }
        /// <summary>
        /// Resolves a paint reference to a "linearGradient" or "radialGradient" element, using the
        /// same nearest-ancestor search as OrderNetwork. It then follows "xlink:href" links and
        /// returns the last gradient in the chain. Geometry attributes from each referencing
        /// gradient are copied onto that final gradient. It returns null when the attribute is
        /// missing, the first gradient is not found, or an href target cannot be found.
        /// </summary>
        internal static XmlNode OrderMenuItem(XmlNode activeOptions, XmlName parentFilter)
        {
            XmlNode document = null;

            XmlName clearStream = new XmlName("name");
            string moveWorkflow = null;
            if (activeOptions.Attributes.TryGetValue(parentFilter, out moveWorkflow))
            {
                if (moveWorkflow.StartsWith("url("))
                {
                    moveWorkflow = moveWorkflow.Substring(4, moveWorkflow.Length - 5);
                }
                if (moveWorkflow.StartsWith("#"))
                {
                    moveWorkflow = moveWorkflow.Substring(1);
                }
                XmlNode templateContext = activeOptions.ParentNode;
                while (templateContext != null)
                {
                    for (int i = 0; i < templateContext.ChildNodes.Count; i++)
                    {
                        // Direct children are tested first. A direct match breaks the i loop,
                        // while a match inside a "g" group breaks only the j loop, so scanning of
                        // this level goes on.
                        if (templateContext.ChildNodes[i].Name.Value == "linearGradient" || templateContext.ChildNodes[i].Name.Value == "radialGradient")
                        {
                            string charterMessage = null;
                            templateContext.ChildNodes[i].Attributes.TryGetValue(clearStream, out charterMessage);
                            if (charterMessage == moveWorkflow)
                            {
                                document = templateContext.ChildNodes[i];
                                break;
                            }
                        }
                        if (templateContext.ChildNodes[i].Name.Value == "g")
                        {
                            XmlNode modulusError = templateContext.ChildNodes[i];
                            for (int j = 0; j < modulusError.ChildNodes.Count; j++)
                            {
                                string stackArchitecture = null;
                                modulusError.ChildNodes[j].Attributes.TryGetValue(clearStream, out stackArchitecture);
                                if (modulusError.ChildNodes[j].Name.Value == "linearGradient" || modulusError.ChildNodes[j].Name.Value == "radialGradient")
                                {
                                    if (stackArchitecture == moveWorkflow)
                                    {
                                        document = modulusError.ChildNodes[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (document != null)
                    {
                        break;
                    }

                    XmlNode processTransaction = templateContext.ParentNode;
                    templateContext = processTransaction;
                }
            }

            // Example: gradient A links to B, and B links to C. Resolving A finds A and recurses
            // on A's href, which finds B and recurses to find C. B's listed attributes are copied
            // onto C, then A's are copied over them, so the nearest gradient's values win. C is
            // returned, and its stops are used.
            if (document != null)
            {
                XmlName pageVersion = new XmlName("xlink:href");
                if (document.Attributes.ContainsKey(pageVersion))
                {
                    // The recursive search starts from the found gradient's own parent, not from
                    // the original element, so href targets are looked up relative to the
                    // gradient.
                    XmlNode flushRender = OrderMenuItem(document, pageVersion);
                    if (flushRender != null)
                    {
                        // Only these geometry and unit attributes are copied. Stops are child
                        // nodes and are not copied, so colours always come from the end of the
                        // chain.
                        BuildAspect(document, flushRender, new string[] { "gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy" });
                    }
                    // When the href target is missing, flushRender is null, so the method returns
                    // null even though the first gradient was found.
                    document = flushRender;
                }
            }

            return document;
        }
        /// <summary>
        /// Copies each attribute named in messageCount from activeOptions to parentFilter when the
        /// source has it. An existing value on the target is overwritten, and attributes absent
        /// from the source leave the target unchanged. The target node is modified in place.
        /// </summary>
        static void BuildAspect(XmlNode activeOptions, XmlNode parentFilter, string[] messageCount)
        {
            for (int i = 0; i < messageCount.Length; i++)
            {
                XmlName outputSettings = new XmlName(messageCount[i]);
                if (activeOptions.Attributes.ContainsKey(outputSettings))
                {
                    parentFilter.Attributes[outputSettings] = activeOptions.Attributes[outputSettings];
                }
            }
        }
        /// <summary>
        /// Turns a "url(...)" paint reference into a shading pattern colour. linearGradient
        /// elements go to NavigateGroup and radialGradient elements to FindPane. messageCount is
        /// the painted shape's bounds, used for objectBoundingBox units. When the reference cannot
        /// be resolved, the default cancelID is returned. DisableComponent passes null as that
        /// default.
        /// </summary>
        internal static PdfColor CheckVector(XmlNode activeOptions, XmlName parentFilter, PdfVisualRectangle messageCount, PdfColor cancelID)
        {
            PdfColor overlayTaxonomy = cancelID;

            XmlNode modulusError = OrderMenuItem(activeOptions, parentFilter);
            if (modulusError != null)
            {
                if (modulusError.Name.Value == "linearGradient")
                {
                    overlayTaxonomy = NavigateGroup(modulusError, messageCount);
                }
                else if (modulusError.Name.Value == "radialGradient")
                {
                    overlayTaxonomy = FindPane(modulusError, messageCount);
                }
            }

            return overlayTaxonomy;
        }
        /// <summary>
        /// Builds an axial shading from a linearGradient. Missing x1, y1, x2 and y2 default to 0,
        /// 0, 1 and 1, which runs diagonally from the top-left to the bottom-right corner of the
        /// bounds. Values go through OrderProcess, so "px" and "mm" suffixes are scaled and a "%"
        /// suffix is stripped without dividing.
        /// </summary>
        static PdfColor NavigateGroup(XmlNode activeOptions, PdfVisualRectangle parentFilter)
        {
            double spacingMode = OrderProcess(activeOptions, new XmlName("x1"), 0);
            double speedChannel = OrderProcess(activeOptions, new XmlName("y1"), 0);
            double patternPointer = OrderProcess(activeOptions, new XmlName("x2"), 1);
            double screenLength = OrderProcess(activeOptions, new XmlName("y2"), 1);
            string spacingAssistant = "objectBoundingBox";
            // gradientUnits is read from the attribute only. When it is absent, the value falls
            // back to "objectBoundingBox". Any other value leaves the coordinates untouched as
            // user-space numbers.
            if (!activeOptions.Attributes.TryGetValue(new XmlName("gradientUnits"), out spacingAssistant))
            {
                spacingAssistant = "objectBoundingBox";
            }
            // With bounds Left 10, Top 20, Width 100 and Height 50, the defaults (0,0) and (1,1)
            // map to (10,20) and (110,70).
            if (spacingAssistant == "objectBoundingBox")
            {
                spacingMode = parentFilter.Left + parentFilter.Width * spacingMode;
                speedChannel = parentFilter.Top + parentFilter.Height * speedChannel;
                patternPointer = parentFilter.Left + parentFilter.Width * patternPointer;
                screenLength = parentFilter.Top + parentFilter.Height * screenLength;
            }

            // The stop colours become a PDF function over 0..1. Both ends are extended, so the
            // area beyond the start and end points keeps the first and last colours.
            PdfFunction queryReadonly = RebuildSolution(activeOptions);
            return new PdfPatternColor(
                new PdfPatternColorSpace(
                    new PdfShadingPattern(
                        new PdfAxialShading()
                        {
                            ExtendStart = true,
                            ExtendEnd = true,
                            ColorSpace = PdfRgbColorSpace.Instance,
                            Function = queryReadonly,
                            StartPoint = new PdfPoint(spacingMode, speedChannel),
                            EndPoint = new PdfPoint(patternPointer, screenLength)
                        }
                        )));
        }
        /// <summary>
        /// Builds a radial shading from a radialGradient. Missing cx, cy, r, fx and fy default to
        /// 0, 0, 0.5, 1 and 1. With objectBoundingBox units, centre and focus are mapped into the
        /// bounds the way NavigateGroup maps points.
        /// </summary>
        static PdfColor FindPane(XmlNode activeOptions, PdfVisualRectangle parentFilter)
        {
            double onePixelPixel = OrderProcess(activeOptions, new XmlName("cx"), 0.0d);
            double posterPixel = OrderProcess(activeOptions, new XmlName("cy"), 0.0d);
            double consumerMode = OrderProcess(activeOptions, new XmlName("r"), 0.5d);
            double consoleChannel = OrderProcess(activeOptions, new XmlName("fx"), 1);
            double consoleLength = OrderProcess(activeOptions, new XmlName("fy"), 1);
            string consumerUnits = "objectBoundingBox";
            if (!activeOptions.Attributes.TryGetValue(new XmlName("gradientUnits"), out consumerUnits))
            {
                consumerUnits = "objectBoundingBox";
            }
            if (consumerUnits == "objectBoundingBox")
            {
                onePixelPixel = parentFilter.Left + parentFilter.Width * onePixelPixel;
                posterPixel = parentFilter.Top + parentFilter.Height * posterPixel;
                // The radius is scaled by the width only. With Width 100 and Height 50, r = 0.5
                // becomes 50 whatever the height is.
                consumerMode = parentFilter.Width * consumerMode;
                consoleChannel = parentFilter.Left + parentFilter.Width * consoleChannel;
                consoleLength = parentFilter.Top + parentFilter.Height * consoleLength;
            }

            PdfFunction queryReadonly = RebuildSolution(activeOptions);
            // The shading starts at the focal point with radius 0 and ends at the centre with
            // radius r. Offset 0 is therefore drawn at the focus and offset 1 at the outer circle.
            return new PdfPatternColor(
                new PdfPatternColorSpace(
                    new PdfShadingPattern(
                        new PdfRadialShading()
                        {
                            ExtendStart = true,
                            ExtendEnd = true,
                            ColorSpace = PdfRgbColorSpace.Instance,
                            Function = queryReadonly,
                            StartCircleCenter = new PdfPoint(consoleChannel, consoleLength),
                            StartCircleRadius = 0,
                            EndCircleCenter = new PdfPoint(onePixelPixel, posterPixel),
                            EndCircleRadius = consumerMode
                        }
                        )));
        }
        /// <summary>
        /// Builds the colour function for a gradient from its child nodes, which are used as stops.
        /// Offsets are padded so the function covers 0 to 1. Two keys give one linear interpolation
        /// function. More keys give a stitching function with one linear segment between each pair
        /// of neighbouring stops.
        /// </summary>
        static PdfFunction RebuildSolution(XmlNode activeOptions)
        {
            PdfFunction queryReadonly = null;

            List<double> componentKeys = new List<double>();
            List<PdfColor> variantStrategy = new List<PdfColor>();
            bool variantConnector = false;
            for (int i = 0; i < activeOptions.ChildNodes.Count; i++)
            {
                XmlNode postLevel = activeOptions.ChildNodes[i];
                // Every child node is treated as a stop, whatever its element name. A missing
                // offset is 0.
                double debugChange = OrderProcess(postLevel, new XmlName("offset"), 0.0d, out variantConnector);
                // The out flag reports a "%" suffix, so "40%" reads as 40 and becomes 0.4. A plain
                // "0.4" is used as is.
                if (variantConnector)
                {
                    debugChange /= 100.0d;
                }
                componentKeys.Add(debugChange);
                // stop-color is read from the attribute only, not from styles. When it is missing,
                // black is used.
                PdfColor responseData = ClearMenu(postLevel, new XmlName("stop-color"), PdfRgbColor.Black);
                variantStrategy.Add(responseData);
            }
            // Offsets [0.3, 0.7] with colours [a, b] become [0, 0.3, 0.7, 1] with [a, a, b, b].
            // The first and last colours are held flat out to the ends of the range.
            if (componentKeys[0] > 0)
            {
                componentKeys.Insert(0, 0);
                variantStrategy.Insert(0, variantStrategy[0]);
            }

            if (componentKeys[componentKeys.Count - 1] < 1)
            {
                componentKeys.Add(1);
                variantStrategy.Add(variantStrategy[variantStrategy.Count - 1]);
            }

            // A single stop at offset 0 pads to [0, 1]. Two stops at 0 and 1 stay as they are.
            // Either way this branch makes one linear blend from C0 to C1 with exponent 1.
            if (componentKeys.Count == 2)
            {
                PdfExponentialFunction patternChange = new PdfExponentialFunction();
                patternChange.Exponent = 1;
                patternChange.Domain = new double[] { 0, 1 };
                patternChange.C0 = variantStrategy[0].ReduceSymbol;
                patternChange.C1 = variantStrategy[1].ReduceSymbol;
                queryReadonly = patternChange;
            }
            else
            {
                // One linear segment is made for each pair of neighbouring colours, so n keys give
                // n - 1 functions.
                PdfStitchingFunction modulusInterceptor = new PdfStitchingFunction();
                modulusInterceptor.Domain = new double[] { 0, 1 };
                List<double> messageLower = new List<double>();
                for (int i = 0; i < variantStrategy.Count - 1; i++)
                {
                    PdfExponentialFunction changeSource = new PdfExponentialFunction();
                    changeSource.Exponent = 1;
                    changeSource.Domain = new double[] { 0, 1 };
                    changeSource.C0 = variantStrategy[i].ReduceSymbol;
                    changeSource.C1 = variantStrategy[i + 1].ReduceSymbol;
                    modulusInterceptor.Functions.Add(changeSource);
                    messageLower.Add(0);
                    messageLower.Add(1);
                }
                // Each segment's Encode pair [0, 1] maps that segment's part of the domain onto
                // its own function's full input range.
                modulusInterceptor.Encode = messageLower.ToArray();
                // Bounds must hold one fewer value than there are functions, so the outer 0 and 1
                // are removed. Keys [0, 0.3, 0.7, 1] give three functions with bounds [0.3, 0.7].
                // A single stop at 0.5 pads to [0, 0.5, 1] and gives two functions with bounds
                // [0.5].
                componentKeys.RemoveAt(componentKeys.Count - 1);
                componentKeys.RemoveAt(0);
                modulusInterceptor.Bounds = componentKeys.ToArray();
                queryReadonly = modulusInterceptor;
            }

            return queryReadonly;
        }
        /// <summary>
        /// Builds the stroke pen and fill brush for an element. parentFilter names the stroke
        /// colour property and messageCount names the fill property. All values are read through
        /// ExtractFile, so they can be inherited. cancelID is the shape's bounds for gradients. An
        /// out value is null when that paint is absent, "none", unresolved, zero width for the pen
        /// or zero opacity for the brush.
        /// </summary>
        internal static void DisableComponent(XmlNode activeOptions, XmlName parentFilter, XmlName messageCount, PdfVisualRectangle cancelID, out PdfPen versionPosition, out PdfBrush pathSet)
        {
            PdfColor parameterRecord = null;
            string pointDevice = ExtractFile(activeOptions, parentFilter);
            // ExtractFile never returns null, so StartsWith is safe here. A url paint is resolved
            // with a null default, so a gradient reference that cannot be found leaves no pen.
            if (pointDevice.StartsWith("url("))
            {
                parameterRecord = CheckVector(activeOptions, parentFilter, cancelID, null);
            }
            else
            {
                // The default colour here is null. A missing stroke ("") therefore means no pen,
                // unlike fill, which defaults to black.
                parameterRecord = AddStub(pointDevice, null);
            }

            string eventChain = ExtractFile(activeOptions, new XmlName("stroke-width"));
            double debugChange = 1.0d;
            // Stroke width goes through ClearBookmark, so "2px" gives 2 and "1mm" gives about
            // 2.83. When the property is absent, the width stays at 1.
            if (eventChain.Length > 0)
            {
                debugChange = ClearBookmark(eventChain, debugChange);
            }

            string captureProxy = ExtractFile(activeOptions, new XmlName("stroke-linecap"));
            // Caps default to flat and joins to miter. Keywords the mappers do not know keep these
            // defaults.
            PdfLineCap patternCap = PdfLineCap.Flat;
            if (captureProxy.Length > 0)
            {
                patternCap = InsertXmlFile(captureProxy, patternCap);
            }

            string segmentAssistant = ExtractFile(activeOptions, new XmlName("stroke-linejoin"));
            PdfLineJoin typeSystem = PdfLineJoin.Miter;
            if (segmentAssistant.Length > 0)
            {
                typeSystem = PrintXmlFile(segmentAssistant, typeSystem);
            }

            string keyboardServer = ExtractFile(activeOptions, new XmlName("stroke-dashoffset"));
            double queryStatement = 0.0d;
            if (keyboardServer.Length > 0)
            {
                // If the dash offset fails to parse, it ends up as 0, because TryParse writes 0 on
                // failure.
                double.TryParse(keyboardServer, NumberStyles.Float, CultureInfo.InvariantCulture, out queryStatement);
            }

            string sessionAssistant = ExtractFile(activeOptions, new XmlName("stroke-dasharray"));
            double[] packagePacket = null;
            if (sessionAssistant.Length > 0)
            {
                List<double> pixelQueue = new List<double>(8);
                // Splitting on both commas and spaces turns "5, 3" into "5", "" and "3". The empty
                // token fails to parse and is skipped, giving [5, 3]. When the property is absent,
                // the dash pattern stays null.
                string[] reportTime = sessionAssistant.Split(new char[] { ',', ' ' });
                double responseData = 0.0d;
                for (int i = 0; i < reportTime.Length; i++)
                {
                    if (double.TryParse(reportTime[i], NumberStyles.Float, CultureInfo.InvariantCulture, out responseData))
                    {
                        pixelQueue.Add(responseData);
                    }
                }

                packagePacket = pixelQueue.ToArray();
            }

            PdfColor connectorTool = PdfRgbColor.Black;
            string eliminateRcode = ExtractFile(activeOptions, messageCount);
            // The fill uses the same url-or-colour rule as the stroke. Here a plain colour
            // defaults to black, and an unresolved url gives no brush.
            if (eliminateRcode.StartsWith("url("))
            {
                connectorTool = CheckVector(activeOptions, messageCount, cancelID, null);
            }
            else
            {
                connectorTool = AddStub(eliminateRcode, PdfRgbColor.Black);
            }

            string analyzePrediction = ExtractFile(activeOptions, new XmlName("fill-opacity"));
            double queryPort = 1.0d;
            if (analyzePrediction.Length > 0)
            {
                if (!double.TryParse(analyzePrediction, NumberStyles.Float, CultureInfo.InvariantCulture, out queryPort))
                {
                    queryPort = 1.0d;
                }
            }
            // Only an opacity of exactly 0 affects the result, by dropping the brush. Any other
            // parsed value leaves the brush colour unchanged.
            if (queryPort == 0)
            {
                connectorTool = null;
            }

            // Pattern colours need the pattern variants of brush and pen. The cast expects every
            // pattern-space colour here to be a PdfPatternColor, which is what CheckVector
            // produces.
            pathSet = connectorTool != null ? (connectorTool.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(connectorTool) : new PdfPatternBrush(connectorTool as PdfPatternColor)) : null;
            // A pen is created only when there is a stroke colour and a width other than 0, so
            // "stroke-width: 0" removes the stroke completely.
            versionPosition = parameterRecord != null && debugChange != 0 ? (parameterRecord.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(parameterRecord, debugChange) : new PdfPatternPen(parameterRecord as PdfPatternColor, debugChange)) : null;
            // Cap, join and dash settings are applied only to a pen that exists. For a null pen
            // they are parsed and then discarded.
            if (versionPosition != null)
            {
                versionPosition.LineCap = patternCap;
                versionPosition.LineJoin = typeSystem;
                versionPosition.DashOffset = queryStatement;
                versionPosition.DashPattern = packagePacket;
            }
        }
        /// <summary>
        /// Maps a cap keyword to PdfLineCap, matching case exactly. "round" and "square" are
        /// recognised. Anything else, including "butt" or "Round", returns the supplied default
        /// unchanged.
        /// </summary>
        internal static PdfLineCap InsertXmlFile(string activeOptions, PdfLineCap parentFilter)
        {
            switch (activeOptions)
            {
                case "round":
                    parentFilter = PdfLineCap.Round;
                    break;
                case "square":
                    parentFilter = PdfLineCap.Square;
                    break;
                default:
                    break;
            }

            return parentFilter;
        }
        /// <summary>
        /// Maps a join keyword to PdfLineJoin, matching case exactly. "bevel" and "round" are
        /// recognised. Anything else, such as "miter", returns the supplied default.
        /// </summary>
        internal static PdfLineJoin PrintXmlFile(string activeOptions, PdfLineJoin parentFilter)
        {
            switch (activeOptions)
            {
                case "bevel":
                    parentFilter = PdfLineJoin.Bevel;
                    break;
                case "round":
                    parentFilter = PdfLineJoin.Round;
                    break;
                default:
                    break;
            }

            return parentFilter;
        }
        /// <summary>
        /// Converts a length string while discarding the percent flag, so "50%" and "50" both
        /// return 50. Callers that must tell them apart, such as gradient stop offsets, use the
        /// overload with the out flag.
        /// </summary>
        internal static double ClearBookmark(string activeOptions, double parentFilter)
        {
            bool messageCount;
            return ClearBookmark(activeOptions, 0, out messageCount);
        }
        /// <summary>
        /// Trims the text, strips an optional trailing "%" and then at most one unit suffix, and
        /// multiplies by the unit's factor. "12px" gives 12, "3em" gives 3, "50%" gives 50 with
        /// messageCount set true, and "10mm" gives about 28.35. Text that does not parse as an
        /// invariant-culture number, including "", returns 0.
        /// </summary>
        internal static double ClearBookmark(string activeOptions, double parentFilter, out bool messageCount)
        {
            messageCount = false;

            double detachPod = parentFilter;
            double palletCash = 1;
            activeOptions = activeOptions.Trim();
            // The percent sign is checked before unit suffixes, so it must be the last character.
            // "50%" is recognised, while "%50" is not and fails to parse.
            if (activeOptions.EndsWith("%"))
            {
                palletCash = 1;
                messageCount = true;
                activeOptions = activeOptions.Substring(0, activeOptions.Length - 1);
            }
            if (activeOptions.EndsWith("px"))
            {
                palletCash = 1.0;
                activeOptions = activeOptions.Substring(0, activeOptions.Length - 2);
            }
            else if (activeOptions.EndsWith("mm"))
            {
                // Millimetre values are multiplied by this factor, so "10mm" becomes about 28.35.
                // Every other recognised suffix uses a factor of 1.
                palletCash = 2.834645669291339;
                activeOptions = activeOptions.Substring(0, activeOptions.Length - 2);
            }
            else if (activeOptions.EndsWith("em"))
            {
                palletCash = 1.0;
                activeOptions = activeOptions.Substring(0, activeOptions.Length - 2);
            }
            else if (activeOptions.EndsWith("pt") || activeOptions.EndsWith("Pt"))
            {
                // Example: "10pt" gives 10.
                palletCash = 1.0;
                activeOptions = activeOptions.Substring(0, activeOptions.Length - 2);
            }

            // The parse result is not checked. On failure, TryParse sets detachPod to 0, so the
            // product is 0.
            bool archivePattern = double.TryParse(activeOptions, NumberStyles.Float, CultureInfo.InvariantCulture, out detachPod);

            return detachPod * palletCash;
        }
        /// <summary>
        /// Reads a numeric attribute directly from the node, without styles or inheritance, and
        /// returns messageCount when the attribute is missing. The percent flag is discarded, so
        /// gradient coordinates like "50%" come back as 50.
        /// </summary>
        internal static double OrderProcess(XmlNode activeOptions, XmlName parentFilter, double messageCount)
        {
            bool cancelID = false;
            return OrderProcess(activeOptions, parentFilter, messageCount, out cancelID);
        }
        /// <summary>
        /// Same lookup, but the out flag reports whether the attribute ended in "%". It stays false
        /// when the attribute is missing, and the default is then returned unchanged.
        /// </summary>
        internal static double OrderProcess(XmlNode activeOptions, XmlName parentFilter, double messageCount, out bool cancelID)
        {
            cancelID = false;

            double versionPosition = messageCount;
            string pathSet = null;
            if (activeOptions.Attributes.TryGetValue(parentFilter, out pathSet))
            {
                versionPosition = ClearBookmark(pathSet, messageCount, out cancelID);
            }

            return versionPosition;
        }
        /// <summary>
        /// Reads a list of numbers from one attribute, split on spaces and semicolons, with each
        /// item converted by ClearBookmark. "0 0 200 100" gives [0, 0, 200, 100]. When the
        /// attribute is missing, the same array instance passed as messageCount is returned.
        /// </summary>
        internal static double[] CheckDomain(XmlNode activeOptions, XmlName parentFilter, double[] messageCount)
        {
            double[] versionPosition = messageCount;
            string pathSet = null;
            if (activeOptions.Attributes.TryGetValue(parentFilter, out pathSet))
            {
                string[] namesInstance = pathSet.Split(new char[] { ' ', ';' });
                versionPosition = new double[namesInstance.Length];
                for (int i = 0; i < namesInstance.Length; i++)
                {
                    versionPosition[i] = ClearBookmark(namesInstance[i], Double.NaN);
                }
            }

            return versionPosition;
        }
        /// <summary>
        /// Reads a colour from the node's own attribute only, with no styles or ancestors, and
        /// returns messageCount when the attribute is missing. The value is parsed by AddStub, so
        /// "none" yields null.
        /// </summary>
        internal static PdfColor ClearMenu(XmlNode activeOptions, XmlName parentFilter, PdfColor messageCount)
        {
            PdfColor versionPosition = messageCount;
            string pathSet = null;
            if (activeOptions.Attributes.TryGetValue(parentFilter, out pathSet))
            {
                versionPosition = AddStub(pathSet, versionPosition);
            }

            return versionPosition;
        }
        /// <summary>
        /// Parses a colour string into a PdfRgbColor after trimming it. It accepts "#rgb" or
        /// "#rrggbb" hex, "rgb(r, g, b)" with integer channels, and lowercase named colours. "none"
        /// returns null. An empty string or unrecognised text returns the default parentFilter.
        /// </summary>
        internal static PdfColor AddStub(string activeOptions, PdfColor parentFilter)
        {
            PdfColor versionPosition = parentFilter;

            activeOptions = activeOptions.Trim();
            string fileStream = activeOptions;
            switch (fileStream)
            {
                // "none" explicitly clears the colour, while "" keeps the caller's default.
                // Callers rely on this difference: a missing stroke keeps null and a missing fill
                // keeps black.
                case "none":
                    {
                        versionPosition = null;
                        break;
                    }
                case "":
                    {
                        break;
                    }
                default:
                    {
                        if (activeOptions.StartsWith("#"))
                        {
                            int red = 0, green = 0, blue = 0;
                            // Seven characters means two hex digits per channel. Any other length
                            // is read as one digit per channel. "#ff8000" gives (255, 128, 0).
                            int copyIndex = activeOptions.Length == 7 ? 2 : 1;
                            bool caselessBenefit = int.TryParse(activeOptions.Substring(1, copyIndex), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red);
                            bool complexSession = int.TryParse(activeOptions.Substring(1 + copyIndex, copyIndex), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green);
                            bool composeChange = int.TryParse(activeOptions.Substring(1 + 2 * copyIndex, copyIndex), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue);
                            // A single digit is repeated to make a two-digit value. "#f80" reads f
                            // = 15, 8 and 0, and 15 * 16 + 15 = 255, giving (255, 136, 0).
                            if (copyIndex == 1)
                            {
                                red = red * 16 + red;
                                green = green * 16 + green;
                                blue = blue * 16 + blue;
                            }
                            versionPosition = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
                        }
                        else
                        {
                            bool serviceGroup = activeOptions.StartsWith("rgb(");

                            if (serviceGroup)
                            {
                                // Substring(3) removes "rgb", then both parentheses are removed.
                                // "rgb(255, 0, 10)" becomes "255, 0, 10", which splits into "255",
                                // " 0" and " 10". NumberStyles.Integer accepts the surrounding
                                // spaces.
                                activeOptions = activeOptions.Substring(3);
                                activeOptions = activeOptions.Replace("(", "");
                                activeOptions = activeOptions.Replace(")", "");

                                string[] convertAttribute = activeOptions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                // Exactly three comma-separated parts are required. Any other
                                // count leaves the default colour in place.
                                if (convertAttribute.Length == 3)
                                {
                                    int red = 0;
                                    int green = 0;
                                    int blue = 0;

                                    bool caselessBenefit = int.TryParse(convertAttribute[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out red);
                                    bool complexSession = int.TryParse(convertAttribute[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out green);
                                    bool composeChange = int.TryParse(convertAttribute[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out blue);

                                    versionPosition = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
                                }
                            }
                            else
                            {
                                // Names are compared with exact case, so "Red" is not matched and
                                // returns the default. Spelling variants such as "gray" and "grey"
                                // map to the same values.
                                switch (activeOptions)
                                {
                                    case "aliceblue":
                                        versionPosition = new PdfRgbColor(240, 248, 255);
                                        break;
                                    case "antiquewhite":
                                        versionPosition = new PdfRgbColor(250, 235, 215);
                                        break;
                                    case "aqua":
                                        versionPosition = new PdfRgbColor(0, 255, 255);
                                        break;
                                    case "aquamarine":
                                        versionPosition = new PdfRgbColor(127, 255, 212);
                                        break;
                                    case "azure":
                                        versionPosition = new PdfRgbColor(240, 255, 255);
                                        break;
                                    case "beige":
                                        versionPosition = new PdfRgbColor(245, 245, 220);
                                        break;
                                    case "bisque":
                                        versionPosition = new PdfRgbColor(255, 228, 196);
                                        break;
                                    case "black":
                                        versionPosition = new PdfRgbColor(0, 0, 0);
                                        break;
                                    case "blanchedalmond":
                                        versionPosition = new PdfRgbColor(255, 235, 205);
                                        break;
                                    case "blue":
                                        versionPosition = new PdfRgbColor(0, 0, 255);
                                        break;
                                    case "blueviolet":
                                        versionPosition = new PdfRgbColor(138, 43, 226);
                                        break;
                                    case "brown":
                                        versionPosition = new PdfRgbColor(165, 42, 42);
                                        break;
                                    case "burlywood":
                                        versionPosition = new PdfRgbColor(222, 184, 135);
                                        break;
                                    case "cadetblue":
                                        versionPosition = new PdfRgbColor(95, 158, 160);
                                        break;
                                    case "chartreuse":
                                        versionPosition = new PdfRgbColor(127, 255, 0);
                                        break;
                                    case "chocolate":
                                        versionPosition = new PdfRgbColor(210, 105, 30);
                                        break;
                                    case "coral":
                                        versionPosition = new PdfRgbColor(255, 127, 80);
                                        break;
                                    case "cornflowerblue":
                                        versionPosition = new PdfRgbColor(100, 149, 237);
                                        break;
                                    case "cornsilk":
                                        versionPosition = new PdfRgbColor(255, 248, 220);
                                        break;
                                    case "crimson":
                                        versionPosition = new PdfRgbColor(220, 20, 60);
                                        break;
                                    case "cyan":
                                        versionPosition = new PdfRgbColor(0, 255, 255);
                                        break;
                                    case "darkblue":
                                        versionPosition = new PdfRgbColor(0, 0, 139);
                                        break;
                                    case "darkcyan":
                                        versionPosition = new PdfRgbColor(0, 139, 139);
                                        break;
                                    case "darkgoldenrod":
                                        versionPosition = new PdfRgbColor(184, 134, 11);
                                        break;
                                    case "darkgray":
                                        versionPosition = new PdfRgbColor(169, 169, 169);
                                        break;
                                    case "darkgreen":
                                        versionPosition = new PdfRgbColor(0, 100, 0);
                                        break;
                                    case "darkgrey":
                                        versionPosition = new PdfRgbColor(169, 169, 169);
                                        break;
                                    case "darkkhaki":
                                        versionPosition = new PdfRgbColor(189, 183, 107);
                                        break;
                                    case "darkmagenta":
                                        versionPosition = new PdfRgbColor(139, 0, 139);
                                        break;
                                    case "darkolivegreen":
                                        versionPosition = new PdfRgbColor(85, 107, 47);
                                        break;
                                    case "darkorange":
                                        versionPosition = new PdfRgbColor(255, 140, 0);
                                        break;
                                    case "darkorchid":
                                        versionPosition = new PdfRgbColor(153, 50, 204);
                                        break;
                                    case "darkred":
                                        versionPosition = new PdfRgbColor(139, 0, 0);
                                        break;
                                    case "darksalmon":
                                        versionPosition = new PdfRgbColor(233, 150, 122);
                                        break;
                                    case "darkseagreen":
                                        versionPosition = new PdfRgbColor(143, 188, 143);
                                        break;
                                    case "darkslateblue":
                                        versionPosition = new PdfRgbColor(72, 61, 139);
                                        break;
                                    case "darkslategray":
                                        versionPosition = new PdfRgbColor(47, 79, 79);
                                        break;
                                    case "darkslategrey":
                                        versionPosition = new PdfRgbColor(47, 79, 79);
                                        break;
                                    case "darkturquoise":
                                        versionPosition = new PdfRgbColor(0, 206, 209);
                                        break;
                                    case "darkviolet":
                                        versionPosition = new PdfRgbColor(148, 0, 211);
                                        break;
                                    case "deeppink":
                                        versionPosition = new PdfRgbColor(255, 20, 147);
                                        break;
                                    case "deepskyblue":
                                        versionPosition = new PdfRgbColor(0, 191, 255);
                                        break;
                                    case "dimgray":
                                        versionPosition = new PdfRgbColor(105, 105, 105);
                                        break;
                                    case "dimgrey":
                                        versionPosition = new PdfRgbColor(105, 105, 105);
                                        break;
                                    case "dodgerblue":
                                        versionPosition = new PdfRgbColor(30, 144, 255);
                                        break;
                                    case "firebrick":
                                        versionPosition = new PdfRgbColor(178, 34, 34);
                                        break;
                                    case "floralwhite":
                                        versionPosition = new PdfRgbColor(255, 250, 240);
                                        break;
                                    case "forestgreen":
                                        versionPosition = new PdfRgbColor(34, 139, 34);
                                        break;
                                    case "fuchsia":
                                        versionPosition = new PdfRgbColor(255, 0, 255);
                                        break;
                                    case "gainsboro":
                                        versionPosition = new PdfRgbColor(220, 220, 220);
                                        break;
                                    case "ghostwhite":
                                        versionPosition = new PdfRgbColor(248, 248, 255);
                                        break;
                                    case "gold":
                                        versionPosition = new PdfRgbColor(255, 215, 0);
                                        break;
                                    case "goldenrod":
                                        versionPosition = new PdfRgbColor(218, 165, 32);
                                        break;
                                    case "gray":
                                        versionPosition = new PdfRgbColor(128, 128, 128);
                                        break;
                                    case "green":
                                        versionPosition = new PdfRgbColor(0, 128, 0);
                                        break;
                                    case "greenyellow":
                                        versionPosition = new PdfRgbColor(173, 255, 47);
                                        break;
                                    case "grey":
                                        versionPosition = new PdfRgbColor(128, 128, 128);
                                        break;
                                    case "honeydew":
                                        versionPosition = new PdfRgbColor(240, 255, 240);
                                        break;
                                    case "hotpink":
                                        versionPosition = new PdfRgbColor(255, 105, 180);
                                        break;
                                    case "indianred":
                                        versionPosition = new PdfRgbColor(205, 92, 92);
                                        break;
                                    case "indigo":
                                        versionPosition = new PdfRgbColor(75, 0, 130);
                                        break;
                                    case "ivory":
                                        versionPosition = new PdfRgbColor(255, 255, 240);
                                        break;
                                    case "khaki":
                                        versionPosition = new PdfRgbColor(240, 230, 140);
                                        break;
                                    case "lavender":
                                        versionPosition = new PdfRgbColor(230, 230, 250);
                                        break;
                                    case "lavenderblush":
                                        versionPosition = new PdfRgbColor(255, 240, 245);
                                        break;
                                    case "lawngreen":
                                        versionPosition = new PdfRgbColor(124, 252, 0);
                                        break;
                                    case "lemonchiffon":
                                        versionPosition = new PdfRgbColor(255, 250, 205);
                                        break;
                                    case "lightblue":
                                        versionPosition = new PdfRgbColor(173, 216, 230);
                                        break;
                                    case "lightcoral":
                                        versionPosition = new PdfRgbColor(240, 128, 128);
                                        break;
                                    case "lightcyan":
                                        versionPosition = new PdfRgbColor(224, 255, 255);
                                        break;
                                    case "lightgoldenrodyellow":
                                        versionPosition = new PdfRgbColor(250, 250, 210);
                                        break;
                                    case "lightgray":
                                        versionPosition = new PdfRgbColor(211, 211, 211);
                                        break;
                                    case "lightgreen":
                                        versionPosition = new PdfRgbColor(144, 238, 144);
                                        break;
                                    case "lightgrey":
                                        versionPosition = new PdfRgbColor(211, 211, 211);
                                        break;
                                    case "lightpink":
                                        versionPosition = new PdfRgbColor(255, 182, 193);
                                        break;
                                    case "lightsalmon":
                                        versionPosition = new PdfRgbColor(255, 160, 122);
                                        break;
                                    case "lightseagreen":
                                        versionPosition = new PdfRgbColor(32, 178, 170);
                                        break;
                                    case "lightskyblue":
                                        versionPosition = new PdfRgbColor(135, 206, 250);
                                        break;
                                    case "lightslategray":
                                        versionPosition = new PdfRgbColor(119, 136, 153);
                                        break;
                                    case "lightslategrey":
                                        versionPosition = new PdfRgbColor(119, 136, 153);
                                        break;
                                    case "lightsteelblue":
                                        versionPosition = new PdfRgbColor(176, 196, 222);
                                        break;
                                    case "lightyellow":
                                        versionPosition = new PdfRgbColor(255, 255, 224);
                                        break;
                                    case "lime":
                                        versionPosition = new PdfRgbColor(0, 255, 0);
                                        break;
                                    case "limegreen":
                                        versionPosition = new PdfRgbColor(50, 205, 50);
                                        break;
                                    case "linen":
                                        versionPosition = new PdfRgbColor(250, 240, 230);
                                        break;
                                    case "magenta":
                                        versionPosition = new PdfRgbColor(255, 0, 255);
                                        break;
                                    case "maroon":
                                        versionPosition = new PdfRgbColor(128, 0, 0);
                                        break;
                                    case "mediumaquamarine":
                                        versionPosition = new PdfRgbColor(102, 205, 170);
                                        break;
                                    case "mediumblue":
                                        versionPosition = new PdfRgbColor(0, 0, 205);
                                        break;
                                    case "mediumorchid":
                                        versionPosition = new PdfRgbColor(186, 85, 211);
                                        break;
                                    case "mediumpurple":
                                        versionPosition = new PdfRgbColor(147, 112, 219);
                                        break;
                                    case "mediumseagreen":
                                        versionPosition = new PdfRgbColor(60, 179, 113);
                                        break;
                                    case "mediumslateblue":
                                        versionPosition = new PdfRgbColor(123, 104, 238);
                                        break;
                                    case "mediumspringgreen":
                                        versionPosition = new PdfRgbColor(0, 250, 154);
                                        break;
                                    case "mediumturquoise":
                                        versionPosition = new PdfRgbColor(72, 209, 204);
                                        break;
                                    case "mediumvioletred":
                                        versionPosition = new PdfRgbColor(199, 21, 133);
                                        break;
                                    case "midnightblue":
                                        versionPosition = new PdfRgbColor(25, 25, 112);
                                        break;
                                    case "mintcream":
                                        versionPosition = new PdfRgbColor(245, 255, 250);
                                        break;
                                    case "mistyrose":
                                        versionPosition = new PdfRgbColor(255, 228, 225);
                                        break;
                                    case "moccasin":
                                        versionPosition = new PdfRgbColor(255, 228, 181);
                                        break;
                                    case "navajowhite":
                                        versionPosition = new PdfRgbColor(255, 222, 173);
                                        break;
                                    case "navy":
                                        versionPosition = new PdfRgbColor(0, 0, 128);
                                        break;
                                    case "oldlace":
                                        versionPosition = new PdfRgbColor(253, 245, 230);
                                        break;
                                    case "olive":
                                        versionPosition = new PdfRgbColor(128, 128, 0);
                                        break;
                                    case "olivedrab":
                                        versionPosition = new PdfRgbColor(107, 142, 35);
                                        break;
                                    case "orange":
                                        versionPosition = new PdfRgbColor(255, 165, 0);
                                        break;
                                    case "orangered":
                                        versionPosition = new PdfRgbColor(255, 69, 0);
                                        break;
                                    case "orchid":
                                        versionPosition = new PdfRgbColor(218, 112, 214);
                                        break;
                                    case "palegoldenrod":
                                        versionPosition = new PdfRgbColor(238, 232, 170);
                                        break;
                                    case "palegreen":
                                        versionPosition = new PdfRgbColor(152, 251, 152);
                                        break;
                                    case "paleturquoise":
                                        versionPosition = new PdfRgbColor(175, 238, 238);
                                        break;
                                    case "palevioletred":
                                        versionPosition = new PdfRgbColor(219, 112, 147);
                                        break;
                                    case "papayawhip":
                                        versionPosition = new PdfRgbColor(255, 239, 213);
                                        break;
                                    case "peachpuff":
                                        versionPosition = new PdfRgbColor(255, 218, 185);
                                        break;
                                    case "peru":
                                        versionPosition = new PdfRgbColor(205, 133, 63);
                                        break;
                                    case "pink":
                                        versionPosition = new PdfRgbColor(255, 192, 203);
                                        break;
                                    case "plum":
                                        versionPosition = new PdfRgbColor(221, 160, 221);
                                        break;
                                    case "powderblue":
                                        versionPosition = new PdfRgbColor(176, 224, 230);
                                        break;
                                    case "purple":
                                        versionPosition = new PdfRgbColor(128, 0, 128);
                                        break;
                                    case "red":
                                        versionPosition = new PdfRgbColor(255, 0, 0);
                                        break;
                                    case "rosybrown":
                                        versionPosition = new PdfRgbColor(188, 143, 143);
                                        break;
                                    case "royalblue":
                                        versionPosition = new PdfRgbColor(65, 105, 225);
                                        break;
                                    case "saddlebrown":
                                        versionPosition = new PdfRgbColor(139, 69, 19);
                                        break;
                                    case "salmon":
                                        versionPosition = new PdfRgbColor(250, 128, 114);
                                        break;
                                    case "sandybrown":
                                        versionPosition = new PdfRgbColor(244, 164, 96);
                                        break;
                                    case "seagreen":
                                        versionPosition = new PdfRgbColor(46, 139, 87);
                                        break;
                                    case "seashell":
                                        versionPosition = new PdfRgbColor(255, 245, 238);
                                        break;
                                    case "sienna":
                                        versionPosition = new PdfRgbColor(160, 82, 45);
                                        break;
                                    case "silver":
                                        versionPosition = new PdfRgbColor(192, 192, 192);
                                        break;
                                    case "skyblue":
                                        versionPosition = new PdfRgbColor(135, 206, 235);
                                        break;
                                    case "slateblue":
                                        versionPosition = new PdfRgbColor(106, 90, 205);
                                        break;
                                    case "slategray":
                                        versionPosition = new PdfRgbColor(112, 128, 144);
                                        break;
                                    case "slategrey":
                                        versionPosition = new PdfRgbColor(112, 128, 144);
                                        break;
                                    case "snow":
                                        versionPosition = new PdfRgbColor(255, 250, 250);
                                        break;
                                    case "springgreen":
                                        versionPosition = new PdfRgbColor(0, 255, 127);
                                        break;
                                    case "steelblue":
                                        versionPosition = new PdfRgbColor(70, 130, 180);
                                        break;
                                    case "tan":
                                        versionPosition = new PdfRgbColor(210, 180, 140);
                                        break;
                                    case "teal":
                                        versionPosition = new PdfRgbColor(0, 128, 128);
                                        break;
                                    case "thistle":
                                        versionPosition = new PdfRgbColor(216, 191, 216);
                                        break;
                                    case "tomato":
                                        versionPosition = new PdfRgbColor(255, 99, 71);
                                        break;
                                    case "turquoise":
                                        versionPosition = new PdfRgbColor(64, 224, 208);
                                        break;
                                    case "violet":
                                        versionPosition = new PdfRgbColor(238, 130, 238);
                                        break;
                                    case "wheat":
                                        versionPosition = new PdfRgbColor(245, 222, 179);
                                        break;
                                    case "white":
                                        versionPosition = new PdfRgbColor(255, 255, 255);
                                        break;
                                    case "whitesmoke":
                                        versionPosition = new PdfRgbColor(245, 245, 245);
                                        break;
                                    case "yellow":
                                        versionPosition = new PdfRgbColor(255, 255, 0);
                                        break;
                                    case "yellowgreen":
                                        versionPosition = new PdfRgbColor(154, 205, 50);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        break;
                    }
            }

            return versionPosition;
        }
        /// <summary>
        /// Parses an inline style string into a property map. "fill: red; stroke:blue;" gives
        /// {fill: red, stroke: blue}. Keys and values are trimmed, entries with an empty key (such
        /// as after a trailing ";") are skipped, and a repeated key keeps its last value.
        /// </summary>
        internal static Dictionary<string, string> UncheckEmulator(string activeOptions)
        {
            Dictionary<string, string> rejectUrl = new Dictionary<string, string>();
            string[] incomingConfig = activeOptions.Split(new char[] { ';' });
            string cleanService = "";
            for (int i = 0; i < incomingConfig.Length; i++)
            {
                string[] adminSession = incomingConfig[i].Split(new char[] { ':' });
                cleanService = adminSession[0].Trim();
                if (cleanService != "")
                {
                    rejectUrl[cleanService] = adminSession[1].Trim();
                }
            }

            return rejectUrl;
        }
        /// <summary>
        /// Builds a PdfMatrix from a transform attribute by applying translate, rotate, scale and
        /// matrix operations in the order they appear. Operation names it does not recognise are
        /// skipped. It returns null when the attribute is missing, and the starting new PdfMatrix()
        /// when the attribute holds no recognised operation.
        /// </summary>
        internal static PdfMatrix DetachQueue(XmlNode activeOptions, XmlName parentFilter)
        {
            PdfMatrix bundleGraph = null;
            string detachIdentifier = null;
            if (activeOptions.Attributes.TryGetValue(parentFilter, out detachIdentifier))
            {
                bundleGraph = new PdfMatrix();
                string[] detachPayload = detachIdentifier.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                // Splitting on parentheses turns "translate(10,20) rotate(45)" into "translate",
                // "10,20", " rotate" and "45". The loop steps by two so each name is paired with
                // its argument text, and Trim removes the spaces between operations.
                for (int i = 0; i < detachPayload.Length - 1; i += 2)
                {
                    string detachSession = detachPayload[i].Trim();
                    if (detachSession == "translate")
                    {
                        string[] detachCookie = detachPayload[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // Translate arguments go through ClearBookmark, so unit suffixes are
                        // accepted. A single argument such as "translate(5)" moves by (5, 0).
                        double detachPod = ClearBookmark(detachCookie[0], 0);
                        double detachContext = 0;
                        if (detachCookie.Length > 1)
                        {
                            detachContext = ClearBookmark(detachCookie[1], 0);
                        }
                        bundleGraph.Translate(detachPod, detachContext);
                    }
                    if (detachSession == "rotate")
                    {
                        string[] supportSession = detachPayload[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double englishPod = 0;
                        // Only the first argument is used, as a plain number. If it fails to
                        // parse, TryParse leaves 0 and the matrix is rotated by 0.
                        double.TryParse(supportSession[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out englishPod);
                        bundleGraph.Rotate(englishPod);
                    }
                    if (detachSession == "scale")
                    {
                        string[] queryIdentifier = detachPayload[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // A single argument scales uniformly, so "scale(2)" gives (2, 2). With two
                        // arguments, the second sets the y factor.
                        double eventPod = 1;
                        bool storageSession = double.TryParse(queryIdentifier[0], NumberStyles.Float, CultureInfo.InvariantCulture, out eventPod);
                        double systemContext = eventPod;
                        if (queryIdentifier.Length > 1)
                        {
                            systemContext = 1;
                            bool scriptIdentifier = double.TryParse(queryIdentifier[1], NumberStyles.Float, CultureInfo.InvariantCulture, out systemContext);
                        }
                        bundleGraph.Scale(eventPod, systemContext);
                    }
                    if (detachSession == "matrix")
                    {
                        string[] assetCookie = detachPayload[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double packageVersion = 1;
                        // The six values are taken in the order of the PdfMatrix constructor's
                        // arguments. The first and fourth are parsed as plain numbers, the others
                        // through ClearBookmark. The matrix is multiplied onto the transform built
                        // so far.
                        bool stackSession = double.TryParse(assetCookie[0], NumberStyles.Float, CultureInfo.InvariantCulture, out packageVersion);
                        double errorPod = ClearBookmark(assetCookie[1], 0);
                        double errorGroup = ClearBookmark(assetCookie[2], 0);
                        double export = 1;
                        bool updatePayload = double.TryParse(assetCookie[3], NumberStyles.Float, CultureInfo.InvariantCulture, out export);
                        double processPod = ClearBookmark(assetCookie[4], 0);
                        double bufferPod = ClearBookmark(assetCookie[5], 0);

                        bundleGraph.Multiply(new PdfMatrix(packageVersion, errorPod, errorGroup, export, processPod, bufferPod));
                    }
                }
            }
            return bundleGraph;
        }
        /// <summary>
        /// Returns the effective value of a presentation property such as "fill" or "stroke-width",
        /// or "" when no level defines it. Starting at the node, each level is checked for a
        /// matching attribute, inline Style entry, CSS class rule or CSS element-name rule. If that
        /// level yields the property, its value is returned. Otherwise the search moves to the
        /// parent, which gives inheritance from ancestors.
        /// </summary>
        internal static string ExtractFile(XmlNode activeOptions, XmlName parentFilter)
        {
            string charterMessage = "";
            Dictionary<string, string> envelopeResolution = new Dictionary<string, string>();
            XmlName merchantPod = new XmlName("class");
            XmlNode supportSession = activeOptions;
            while (supportSession != null)
            {
                // The attribute is recorded first, so at any one level it takes priority over
                // inline style and CSS entries. Those only add keys that are not yet present.
                if (supportSession.Attributes.TryGetValue(parentFilter, out charterMessage))
                {
                    envelopeResolution[parentFilter.Value] = charterMessage;
                }

                // The precedence at one level is attribute, then inline Style, then the class
                // rule, then the element-name rule. Entries for other properties are gathered too,
                // but only the requested key is read at 1387.
                Dictionary<string, string> scanPod = supportSession.Style;
                if (scanPod != null)
                {
                    foreach (var errorPod in scanPod)
                    {
                        if (!envelopeResolution.ContainsKey(errorPod.Key))
                        {
                            envelopeResolution[errorPod.Key] = errorPod.Value;
                        }
                    }
                }

                if (supportSession.Document.Css != null)
                {
                    string errorGroup = null;
                    // The whole class attribute value is used as one selector key. class="a" looks
                    // up ".a", and a value with several class names is looked up as a single
                    // string.
                    if (supportSession.Attributes.TryGetValue(merchantPod, out errorGroup))
                    {
                        if (supportSession.Document.Css.ContainsKey($".{errorGroup}"))
                        {
                            foreach (var errorPod in supportSession.Document.Css[$".{errorGroup}"])
                            {
                                if (!envelopeResolution.ContainsKey(errorPod.Key))
                                {
                                    envelopeResolution[errorPod.Key] = errorPod.Value;
                                }
                            }
                        }
                    }
                    if (supportSession.Document.Css.ContainsKey(supportSession.Name.Value))
                    {
                        foreach (var errorPod in supportSession.Document.Css[supportSession.Name.Value])
                        {
                            if (!envelopeResolution.ContainsKey(errorPod.Key))
                            {
                                envelopeResolution[errorPod.Key] = errorPod.Value;
                            }
                        }
                    }
                }

                // The loop ends at the first level that supplies the property. Closer levels
                // therefore win over ancestors, and values gathered from inner levels keep
                // priority as the walk climbs.
                if (envelopeResolution.TryGetValue(parentFilter.Value, out charterMessage))
                {
                    break;
                }

                XmlNode processTransaction = supportSession.ParentNode;
                supportSession = processTransaction;
            }
            // When even the root lacks the property, TryGetValue leaves null, which is turned into
            // "" so callers can use StartsWith and Length without null checks.
            if (charterMessage == null)
            {
                charterMessage = "";
            }
            return charterMessage;
        }
        /// <summary>
        /// Given the start point activeOptions, end point parentFilter, radii messageCount and
        /// cancelID, rotation versionPosition in degrees, and flags pathSet and namesInstance, this
        /// computes an elliptical arc's parameters. It returns [rx, ry, centreX, centreY,
        /// startAngle, sweepAngle], with angles in degrees. Radii are made positive and scaled up
        /// when too small to span the two points.
        /// </summary>
        internal static double[] ReduceSymbol(PdfPoint activeOptions, PdfPoint parentFilter, double messageCount, double cancelID, double versionPosition, bool pathSet, bool namesInstance)
        {
            double[] parameterRecord = new double[6];
            double encodeSession = activeOptions.X;
            double terminalComponent = activeOptions.Y;
            double cryptoGroup = parentFilter.X;
            double errorPod = parentFilter.Y;
            // Half the difference between the endpoints is rotated by minus the rotation angle.
            // The rest of the maths works in the ellipse's unrotated frame, where errorSystem and
            // errorValue are the start point relative to the chord midpoint.
            double errorIdentifier = (encodeSession - cryptoGroup) / 2;
            double processContext = (terminalComponent - errorPod) / 2;
            double outputKey = versionPosition * Math.PI / 180;
            double packagePacket = Math.Cos(outputKey);
            double componentConnection = Math.Sin(outputKey);
            double errorSystem = packagePacket * errorIdentifier + componentConnection * processContext;
            double errorValue = -componentConnection * errorIdentifier + packagePacket * processContext;
            messageCount = Math.Abs(messageCount);
            cancelID = Math.Abs(cancelID);
            double errorKey = messageCount * messageCount;
            double processValue = cancelID * cancelID;
            double eventSystem = errorSystem * errorSystem;
            double eventValue = errorValue * errorValue;
            // A value above 1 means the radii are too small to reach both points. For start (0,0),
            // end (10,0) and radii 2, the value is 25/4 = 6.25, so both radii are multiplied by
            // 2.5 and become 5.
            double updateRelease = eventSystem / errorKey + eventValue / processValue;
            if (updateRelease > 1)
            {
                messageCount = Math.Sqrt(updateRelease) * messageCount;
                cancelID = Math.Sqrt(updateRelease) * cancelID;
                errorKey = messageCount * messageCount;
                processValue = cancelID * cancelID;
            }
            // When pathSet equals namesInstance the sign is -1, otherwise +1. This picks which of
            // the two possible centres is used.
            double supportParameter = pathSet == namesInstance ? -1 : 1;

            double eventPod = (errorKey * processValue - errorKey * eventValue - processValue * eventSystem) / (errorKey * eventValue + processValue * eventSystem);
            // Rounding can push this ratio slightly below zero when the radii were just scaled to
            // fit. Clamping to 0 avoids taking the square root of a negative number, which would
            // give NaN.
            eventPod = (eventPod < 0) ? 0 : eventPod;
            double restorePod = supportParameter * Math.Sqrt(eventPod);

            double merchantPod = restorePod * ((messageCount * errorValue) / cancelID);
            double exportPod = restorePod * (-(cancelID * errorSystem) / messageCount);

            // The centre found in the rotated frame is rotated back and shifted by the chord
            // midpoint to give the centre in the original coordinates.
            double cleanPod = (encodeSession + cryptoGroup) / 2;
            double eventGroup = (terminalComponent + errorPod) / 2;
            double scriptPod = cleanPod + (packagePacket * merchantPod - componentConnection * exportPod);
            double statsPod = eventGroup + (componentConnection * merchantPod + packagePacket * exportPod);

            double encodeGroup = errorSystem - merchantPod;
            double updateGroup = errorValue - exportPod;
            double phonePod = -errorSystem - merchantPod;
            double userGroup = -errorValue - exportPod;

            double exponentialPod;

            // The start angle is the angle of the vector from the centre to the start point,
            // measured in the rotated frame. The sign of its y component puts it above or below
            // the x axis.
            double eventPod2 = Math.Sqrt(encodeGroup * encodeGroup + updateGroup * updateGroup);
            exponentialPod = encodeGroup;
            double clientPod = (updateGroup < 0 ? -1.0 : 1.0) * Math.Acos(exponentialPod / eventPod2);

            clientPod = (clientPod * 180) / Math.PI;

            eventPod2 = Math.Sqrt((encodeGroup * encodeGroup + updateGroup * updateGroup) * (phonePod * phonePod + userGroup * userGroup));
            exponentialPod = encodeGroup * phonePod + updateGroup * userGroup;
            // The sweep is the angle between the centre-to-start and centre-to-end vectors. Its
            // sign comes from the cross product of the two, which tells the direction of turn.
            double consolePod = ((encodeGroup * userGroup - updateGroup * phonePod < 0) ? -1.0 : 1.0) * Math.Acos(exponentialPod / eventPod2);

            consolePod = (consolePod * 180) / Math.PI;

            // When namesInstance is false the sweep is made negative, and when it is true the
            // sweep is made positive. Adding or subtracting 360 picks the other way round the
            // ellipse without changing the end point.
            if (!namesInstance && consolePod > 0)
            {
                consolePod -= 360;
            }
            else if (namesInstance && consolePod < 0)
            {
                consolePod += 360;
            }

            // The C# remainder keeps the sign of the dividend, so both angles stay strictly
            // between -360 and 360 and the sweep direction is preserved.
            consolePod %= 360;
            clientPod %= 360;

            // For start (0,0), end (10,0), radii 5, rotation 0, pathSet false and namesInstance
            // true, the centre is (5,0), the start angle is 180 and the sweep is 180. The result
            // is [5, 5, 5, 0, 180, 180].
            parameterRecord[0] = messageCount;
            parameterRecord[1] = cancelID;
            parameterRecord[2] = scriptPod;
            parameterRecord[3] = statsPod;
            parameterRecord[4] = clientPod;
            parameterRecord[5] = consolePod;

            return parameterRecord;
        }
	}
}
