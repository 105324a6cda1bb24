/*
 * Loads an XML vector drawing from a file or stream and renders it, once, into this form XObject's
 * content. LoadDocument parses the document and checks its root; RenderSvgDrawing or
 * ResolveTextFile then runs RenderRoot, which sizes the bounding box from width, height and
 * viewBox and walks the tree through RenderNode. For every element RenderNode calls BeginElement,
 * DrawElement, the children, then EndElement, so state pushed on entry is popped after the
 * subtree. Path strings go through ParsePathData into ApplyPathCommand, and fonts for text come
 * from CreateFont.
 */
namespace MivaFen.Graphics.Svg {
    using MivaFen;
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Xml;
    using MivaFen.Win;
    
    /// <summary>
    /// Both constructors give the base a 1 by 1 size; RenderRoot later writes the BBox it derives
    /// when it finds a positive width and height. Every attribute name is resolved through
    /// nameCache, and the Begin and End helpers share savedStates, so one instance holds one
    /// document for its whole lifetime.
    /// </summary>
    public class PdfSvgDrawing : PdfFormXObject {
        
        /// <summary>
        /// Called only from the constructors. Resets the four default fonts to the Helvetica
        /// standard faces at size 10, clears the render flag and creates a fresh name cache and
        /// saved-state table before any rendering can run.
        /// </summary>
        private void LoadDocument(Stream stream) {
            defaultRegularFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            defaultBoldFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
            defaultItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaItalic, 10);
            defaultBoldItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBoldItalic, 10);

            rendered = false;
            svgDocument = new XmlDocument();
            svgDocument.Load(stream);
            nameCache = new XmlNameCache();
            savedStates = new Dictionary<XmlNode, bool>();
            // Root is checked for null before its name is read. A root whose local name differs
            // from ConnectActivity(83886) is rejected with an ArgumentException, so a constructed
            // instance always has a root of that name.
            if (svgDocument.Root == null || svgDocument.Root.Name.LocalName != ActivatorEditor.ConnectActivity(83886)) {
                throw new ArgumentException(ActivatorEditor.ConnectActivity(83893));
            }
        }

        public PdfSvgDrawing(string fileName)
            : base(1, 1) {
            // Opened read-only with FileShare.Read so other readers may open the file at the same
            // time; the using block closes it once LoadDocument returns.
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                // baseDirectory is the file's directory joined with ConnectActivity(72022);
                // DrawImageElement passes it to SelectSolution together with the image attribute.
                baseDirectory = Path.GetDirectoryName(fileName) + ActivatorEditor.ConnectActivity(72022);
                LoadDocument(stream);
            }
        }
        
        public PdfSvgDrawing(Stream stream)
            : base(1, 1) {
            LoadDocument(stream);
            // A stream carries no directory, so SelectSolution receives null as the base directory
            // when images are drawn.
            baseDirectory = null;
        }

        /// <summary>
        /// True from the moment ResolveTextFile starts rendering, including when RenderRoot threw,
        /// because the flag is set before RenderRoot runs.
        /// </summary>
        internal bool CloneAction {
            get { return rendered; }
        }

        private XmlDocument svgDocument;
        private XmlNameCache nameCache;
        private bool rendered;
        
        private string baseDirectory;

        /// <summary>
        /// Holds the nodes for which BeginShape pushed a graphics state; only key presence matters
        /// and the stored value is always true. EndShape pops the state and removes the entry, so
        /// an entry lives only while that node's subtree is being drawn.
        /// </summary>
        private Dictionary<XmlNode, Boolean> savedStates;

        /// <summary>
        /// The four default fonts are what CreateFont picks when no family is given. They are
        /// shared instances: DrawTextSpan changes their Size, Underline and Strikethrough for one
        /// draw, then sets Size back and both flags to false. Setting a property replaces the
        /// instance used for later text.
        /// </summary>
        private PdfFont defaultRegularFont;
        /// <summary>
        /// Gets or sets the default regular font. 
        /// </summary>
        /// <value>The default regular font.</value>
        public PdfFont DefaultRegularFont {
            get {
                return defaultRegularFont;
            }
            set {
                defaultRegularFont = value;
            }
        }

        private PdfFont defaultBoldFont;
        /// <summary>
        /// Gets or sets the default bold font. 
        /// </summary>
        /// <value>The default bold font.</value>
        public PdfFont DefaultBoldFont {
            get {
                return defaultBoldFont;
            }
            set {
                defaultBoldFont = value;
            }
        }

        private PdfFont defaultItalicFont;
        /// <summary>
        /// Gets or sets the default italic font. 
        /// </summary>
        /// <value>The default italic font.</value>
        public PdfFont DefaultItalicFont {
            get {
                return defaultItalicFont;
            }
            set {
                defaultItalicFont = value;
            }
        }

        private PdfFont defaultBoldItalicFont;
        /// <summary>
        /// Gets or sets the default bold-italic font. 
        /// </summary>
        /// <value>The default bold-italic font.</value>
        public PdfFont DefaultBoldItalicFont {
            get {
                return defaultBoldItalicFont;
            }
            set {
                defaultBoldItalicFont = value;
            }
        }

        /// <summary>
        /// Passes -1, so RenderRoot draws only when it derives a positive width and height; calls
        /// after the first do nothing.
        /// </summary>
        public void RenderSvgDrawing() {
            ResolveTextFile(-1);
        }

        /// <summary>
        /// A positive renderFlags makes RenderRoot draw the children even when no positive size is
        /// found; in that case BBox and the internal stream are left untouched. Zero or a negative
        /// value behaves like RenderSvgDrawing.
        /// </summary>
        internal void ResolveTextFile(int renderFlags) {
            if (!rendered) {
                // Set before rendering, so a second call, or one made while rendering is under
                // way, returns at once.
                rendered = true;
                RenderRoot(svgDocument.Root, renderFlags);
            }
        }

        /// <summary>
        /// Works out the drawing size, writes it as BBox and maps the viewBox onto it. Unlike
        /// RenderNode it does not run BeginElement or EndElement on the root, so only the root's
        /// width, height and viewBox are used here; its children go through RenderNode.
        /// </summary>
        private void RenderRoot(XmlNode root, int renderFlags) {
            double viewBoxLeft = 0, viewBoxRight = 0, viewBoxTop = 0, viewBoxBottom = 0;
            bool widthIsPercent, heightIsPercent;
            // Zero is passed as the third argument, and the percent flag reported back is resolved
            // against the viewBox width or height further down.
            double width = MenuItemOptions.OrderEditor(root, nameCache.GetName(ActivatorEditor.ConnectActivity(78178)), 0, out widthIsPercent);
            double height = MenuItemOptions.OrderEditor(root, nameCache.GetName(ActivatorEditor.ConnectActivity(78189)), 0, out heightIsPercent);
            string viewBox = "";
            root.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(83948)), out viewBox);

            if (viewBox != null) {
                // Splits on spaces and commas, dropping empty parts, so "0 0 100 50" and "0, 0,
                // 100, 50" both give four parts. The third and fourth values are extents turned
                // into edges: "10 20 100 50" gives left 10, top 20, right 110, bottom 70. With
                // fewer than four parts every edge stays 0.
                string[] viewBoxParts = viewBox.Split(new char[] { ' ', ',' },  StringSplitOptions.RemoveEmptyEntries);
                if (viewBoxParts.Length >= 4) {
                    viewBoxLeft = MenuItemOptions.AllocatePartition(viewBoxParts[0], 0);
                    viewBoxTop = MenuItemOptions.AllocatePartition(viewBoxParts[1], 0);
                    viewBoxRight = viewBoxLeft + MenuItemOptions.AllocatePartition(viewBoxParts[2], 0);
                    viewBoxBottom = viewBoxTop + MenuItemOptions.AllocatePartition(viewBoxParts[3], 0);
                }
            }

            // A missing or non-positive width takes the viewBox width; a percentage is taken of
            // the viewBox width, so 50% with a 200 wide viewBox gives 100. With neither attribute
            // nor viewBox the width stays 0 and the default call draws nothing.
            if (width <= 0) {
                width = viewBoxRight - viewBoxLeft;
            } else if (widthIsPercent) {
                width = width * (viewBoxRight - viewBoxLeft) / 100.0;
            }

            if (height <= 0) {
                height = viewBoxBottom - viewBoxTop;
            } else if (heightIsPercent) {
                height = height * (viewBoxBottom - viewBoxTop) / 100.0;
            }

            // Drawing happens when both sizes are positive, or when ResolveTextFile was given a
            // positive flag.
            if ((width > 0 && height > 0) || renderFlags > 0) {
                PdfCosArray boundingBox;
                if (width > 0 && height > 0) {

                    // BBox becomes [0 0 width height] in the form's dictionary, and the graphics'
                    // SelectDisk receives a fresh PdfBlockStream, which
                    // PluginFactory.AllocatePartition then receives together with the same box.
                    boundingBox = new PdfCosArray(new double[] {0, 0, width, height});
                    contentStreamContainer[PdfNames.BBox] = boundingBox;
                    this.Graphics.SelectDisk.InternalStream = new PdfBlockStream();
                    PluginFactory.AllocatePartition(this.Graphics.SelectDisk.InternalStream, 0, 0, width, height, 0);
                }

                // Children draw straight into this form unless a usable viewBox redirects them
                // into a nested form below.
                PdfGraphics targetGraphics = Graphics;
                
                PdfSize viewportSize = new PdfSize(width, height);
                // With a usable viewBox, one uniform scale fits it into the size: width 200,
                // height 100 and viewBox 0 0 400 100 give min(0.5, 1) = 0.5. A nested form the
                // size of the viewBox is placed at the origin under that scale, and the children
                // are drawn into that form's graphics after it was placed, translated so the
                // viewBox's top-left corner is the form's origin. Percent lengths in children then
                // resolve against the viewBox size.
                if (viewBoxRight - viewBoxLeft > 0 && viewBoxBottom - viewBoxTop > 0) {
                    double scale = Math.Min(width / (viewBoxRight - viewBoxLeft), height / (viewBoxBottom - viewBoxTop));
                    Graphics.ScaleTransform(scale, scale);
                    PdfFormXObject viewBoxForm = new PdfFormXObject((viewBoxRight - viewBoxLeft), (viewBoxBottom - viewBoxTop));
                    Graphics.DrawFormXObject(viewBoxForm, 0, 0, viewBoxForm.Width, viewBoxForm.Height);
                    targetGraphics = viewBoxForm.Graphics;
                    targetGraphics.TranslateTransform(-viewBoxLeft, -viewBoxTop);
                    viewportSize = new PdfSize(viewBoxForm.Width, viewBoxForm.Height);
                }

                // Each child gets the same viewport; only DrawSvgElement can replace it, and only
                // for its own subtree.
                for (int i = 0; i < root.ChildNodes.Count; i++) {
                    RenderNode(targetGraphics, root.ChildNodes[i], viewportSize);
                }
            }
        }

        /// <summary>
        /// Recursive walk. Text nodes are skipped here because DrawTextSpan reads text content
        /// directly, and elements named ConnectActivity(83963) or ConnectActivity(83972) are
        /// skipped together with their whole subtree. These checks compare Name.Value, while the
        /// three dispatch methods compare Name.LocalName.
        /// </summary>
        private void RenderNode(PdfGraphics graphics, XmlNode node, PdfSize viewportSize) {
            if (node.Type == XmlNodeType.Text) {
                return;
            }
            if (node.Name.Value == ActivatorEditor.ConnectActivity(83963) || node.Name.Value == ActivatorEditor.ConnectActivity(83972)) {
                return;
            }

            // An element named ConnectActivity(83989) is replaced by the node InsertMethod returns
            // for the attribute keyed 83996, the same key DrawImageElement reads; a null result
            // skips the element, otherwise the returned node is rendered in its place under the
            // current graphics state.
            if (node.Name.Value == ActivatorEditor.ConnectActivity(83989)) {
                node = MenuItemOptions.InsertMethod(node, nameCache.GetName(ActivatorEditor.ConnectActivity(83996)));
            }
            
            if (node != null) {
                BeginElement(graphics, node);
                // Only DrawSvgElement returns a different viewport, and it reaches only this
                // node's children; reassigning the parameter does not change the caller's value,
                // so siblings keep the parent's viewport.
                viewportSize = DrawElement(graphics, node, viewportSize);

                // Children are drawn after the element's own Begin and Draw steps and before End,
                // so they inherit any transform, clip or opacity pushed for it and lose it when
                // End pops the state.
                for (int i = 0; i < node.ChildNodes.Count; i++) {
                    RenderNode(graphics, node.ChildNodes[i], viewportSize);
                }

                EndElement(graphics, node);
            }
        }

        /// <summary>
        /// Begin step for each element type. Most shapes go through BeginShape, which pushes state
        /// only when needed, while BeginSvg and BeginGroup always push. Names matching no branch do
        /// nothing here, in DrawElement or in EndElement, yet their children are still rendered.
        /// </summary>
        private void BeginElement(PdfGraphics graphics, XmlNode node) {
            string elementName = node.Name.LocalName;
            if (elementName == ActivatorEditor.ConnectActivity(83886)) {
                BeginSvg(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84017)) {
                BeginGroup(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84020)) {
                BeginRect(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84029)) {
                BeginLine(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84038)) {
                BeginCircle(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84051)) {
                BeginEllipse(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(77595)) {
                BeginPath(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(71921)) {
                BeginText(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84066) || elementName == ActivatorEditor.ConnectActivity(84081)) {
                BeginPolyline(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(75839)) {
                BeginImage(graphics, node);
            }
        }

        /// <summary>
        /// ConnectActivity(84066) and ConnectActivity(84081) both reach DrawPolylineElement, and
        /// only 84066 closes the subpath. The returned size is the caller's viewport unless
        /// DrawSvgElement supplies a new one.
        /// </summary>
        private PdfSize DrawElement(PdfGraphics graphics, XmlNode node, PdfSize viewportSize) {
            string elementName = node.Name.LocalName;
            if (elementName == ActivatorEditor.ConnectActivity(83886)) {
                viewportSize = DrawSvgElement(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84020)) {
                DrawRectElement(graphics, node, viewportSize);
            } else if (elementName == ActivatorEditor.ConnectActivity(84038)) {
                DrawCircleElement(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84051)) {
                DrawEllipseElement(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84029)) {
                DrawLineElement(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84081)) {
                DrawPolylineElement(graphics, node, false);
            } else if (elementName == ActivatorEditor.ConnectActivity(84066)) {
                DrawPolylineElement(graphics, node, true);
            } else if (elementName == ActivatorEditor.ConnectActivity(77595)) {
                DrawPathElement(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(75839)) {
                DrawImageElement(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(71921)) {
                DrawTextElement(graphics, node, viewportSize);
            }
            return viewportSize;
        }

        /// <summary>
        /// Mirrors BeginElement branch for branch so every pushed state has a matching pop;
        /// changing a name in one dispatcher and not the other would unbalance the graphics state
        /// stack.
        /// </summary>
        private void EndElement(PdfGraphics graphics, XmlNode node) {
            string elementName = node.Name.LocalName;
            if (elementName == ActivatorEditor.ConnectActivity(83886)) {
                EndSvg(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84017)) {
                EndGroup(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84020)) {
                EndRect(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84038)) {
                EndCircle(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84051)) {
                EndEllipse(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84029)) {
                EndLine(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(84066) || elementName == ActivatorEditor.ConnectActivity(84081)) {
                EndPolyline(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(77595)) {
                EndPath(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(75839)) {
                EndImage(graphics, node);
            } else if (elementName == ActivatorEditor.ConnectActivity(71921)) {
                EndText(graphics, node);
            }
        }

        /// <summary>
        /// Always saves, and EndGroup always restores, so the pair stays balanced whatever
        /// attributes are present. The transform is multiplied in before the clip is set, so clip
        /// geometry is read in the group's own coordinates. Opacity attributes are not applied for
        /// groups.
        /// </summary>
        private void BeginGroup(PdfGraphics graphics, XmlNode node) {
            graphics.SaveGraphicsState();
            PdfMatrix transform = MenuItemOptions.DisposeSymbol(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84098)));
            if (transform != null) {
                graphics.MultiplyTransform(
                    transform.M11,
                    transform.M12,
                    transform.M21,
                    transform.M22,
                    transform.TX,
                    transform.TY
                );
            }
            // RegisterClient yields the node to build a clip from, or null when this element has
            // none.
            XmlNode clipPath = MenuItemOptions.RegisterClient(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84117)));
            if (clipPath != null) {
                ApplyClipPath(graphics, node, clipPath);
            }
        }

        private void EndGroup(PdfGraphics graphics, XmlNode node) {
            graphics.RestoreGraphicsState();
        }

        /// <summary>
        /// The state saved here also encloses the clip and the transforms DrawSvgElement adds next,
        /// so EndSvg undoes all of them together.
        /// </summary>
        private void BeginSvg(PdfGraphics graphics, XmlNode node) {
            graphics.SaveGraphicsState();

            XmlNode clipPath = MenuItemOptions.RegisterClient(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84117)));
            if (clipPath != null) {
                ApplyClipPath(graphics, node, clipPath);
            }
        }

        /// <summary>
        /// Clips to the element's width by height box at the current origin, then maps its viewBox
        /// onto that box using the alignment and mode from its aspect attribute. Width and height
        /// default to 0 here and carry no percent handling, unlike in RenderRoot. The returned size
        /// becomes the viewport for the children.
        /// </summary>
        private PdfSize DrawSvgElement(PdfGraphics graphics, XmlNode node) {
            double viewportWidth = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(78178)), 0);
            double viewportHeight = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(78189)), 0);

            PdfPath clip = new PdfPath();
            clip.AddRectangle(0, 0, viewportWidth, viewportHeight);
            graphics.SetClip(clip);

            // Parsed with the invariant culture; a part that fails to parse stays 0. As in
            // RenderRoot, the last two parts are extents added to the first two.
            string viewBox = "";
            node.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(83948)), out viewBox);
            if (viewBox != null) {
                string[] viewBoxParts = viewBox.Split(new char[] {' ', ','}, StringSplitOptions.RemoveEmptyEntries);
                if (viewBoxParts.Length >= 4) {
                    double viewBoxLeft = 0;
                    Double.TryParse(viewBoxParts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out viewBoxLeft);
                    double viewBoxTop = 0;
                    Double.TryParse(viewBoxParts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out viewBoxTop);
                    double viewBoxRight = 0;
                    Double.TryParse(viewBoxParts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out viewBoxRight);
                    double viewBoxBottom = 0;
                    Double.TryParse(viewBoxParts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out viewBoxBottom);
                    viewBoxRight += viewBoxLeft;
                    viewBoxBottom += viewBoxTop;

                    if ((viewBoxRight - viewBoxLeft) > 0 && (viewBoxBottom - viewBoxTop) > 0) {
                        double viewBoxWidth = (viewBoxRight - viewBoxLeft);
                        double viewBoxHeight = (viewBoxBottom - viewBoxTop);
                        // Stays true, meaning an independent scale on each axis, unless the aspect
                        // attribute names an alignment that is neither ConnectActivity(84175) nor
                        // empty.
                        bool stretch = true;

                        string preserveAspectRatio = "";
                        node.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(84136)), out preserveAspectRatio);
                        if (preserveAspectRatio != null) {
                            // Splits on single spaces only, so repeated spaces yield empty parts
                            // that count toward the length. Three or more parts take the second as
                            // alignment and the third as mode, ignoring the first; two parts are
                            // either ConnectActivity(84193) plus an alignment, or an alignment
                            // plus a mode; one part is the alignment. Defaults are
                            // ConnectActivity(84175) and ConnectActivity(84184).
                            string[] ratioParts = preserveAspectRatio.Split(new char[] {' '});

                            string align = ActivatorEditor.ConnectActivity(84175);
                            string meetOrSlice = ActivatorEditor.ConnectActivity(84184);

                            if (ratioParts.Length >= 3) {
                                align = ratioParts[1].Trim();
                                meetOrSlice = ratioParts[2].Trim();
                            } else if (ratioParts.Length == 2) {
                                if (ratioParts[0].Trim() == ActivatorEditor.ConnectActivity(84193)) {
                                    align = ratioParts[1].Trim();
                                } else {
                                    align = ratioParts[0].Trim();
                                    meetOrSlice = ratioParts[1].Trim();
                                }
                            } else if (ratioParts.Length == 1) {
                                align = ratioParts[0].Trim();
                            }

                            if (align != ActivatorEditor.ConnectActivity(84175)) {
                                if (align != "") {
                                    stretch = false;
                                    double viewportAspect = viewportWidth / viewportHeight;
                                    double viewBoxAspect = viewBoxWidth / viewBoxHeight;
                                    double scaleX = viewportWidth / viewBoxWidth;
                                    double scaleY = viewportHeight / viewBoxHeight;
                                    // When the viewBox is relatively wider than the viewport, mode
                                    // ConnectActivity(84184) scales by the smaller ratio and
                                    // leaves vertical free space, while any other mode scales by
                                    // the larger and overflows horizontally. Viewport 200 by 200
                                    // with viewBox 400 by 100 gives ratios 0.5 and 2: mode 84184
                                    // uses 0.5, leaving 150 free vertically, shifted 75 or 150;
                                    // otherwise 2, content 800 wide, shifted -300 or -600.
                                    if (viewBoxAspect > viewportAspect) {
                                        if (meetOrSlice == ActivatorEditor.ConnectActivity(84184)) {
                                            double scale = Math.Min(scaleX, scaleY);
                                            // On the vertical axis alignments 84255, 84272 and
                                            // 84289 take half the free space and 84306, 84323 and
                                            // 84340 all of it; any other value keeps offset 0.
                                            if (align == ActivatorEditor.ConnectActivity(84255) || align == ActivatorEditor.ConnectActivity(84272) || align == ActivatorEditor.ConnectActivity(84289)) {
                                                graphics.TranslateTransform(0, (viewportHeight - scale * viewBoxHeight) / 2.0);
                                            } else if (align == ActivatorEditor.ConnectActivity(84306) || align == ActivatorEditor.ConnectActivity(84323) || align == ActivatorEditor.ConnectActivity(84340)) {
                                                graphics.TranslateTransform(0, (viewportHeight - scale * viewBoxHeight));    
                                            }
                                            graphics.ScaleTransform(scale, scale);
                                        } else {
                                            double scale = Math.Max(scaleX, scaleY);
                                            // On the horizontal axis 84221, 84272 and 84323 take
                                            // half the free space and 84238, 84289 and 84340 all
                                            // of it. The translation comes before the scale, so it
                                            // is measured in viewport units.
                                            if (align == ActivatorEditor.ConnectActivity(84221) || align == ActivatorEditor.ConnectActivity(84272) || align == ActivatorEditor.ConnectActivity(84323)) {
                                                graphics.TranslateTransform((viewportWidth - scale * viewBoxWidth) / 2.0, 0);
                                            } else if (align == ActivatorEditor.ConnectActivity(84238) || align == ActivatorEditor.ConnectActivity(84289) || align == ActivatorEditor.ConnectActivity(84340)) {
                                                graphics.TranslateTransform((viewportWidth - scale * viewBoxWidth), 0);
                                            }
                                            graphics.ScaleTransform(scale, scale);
                                        }
                                    } else {
                                        if (meetOrSlice == ActivatorEditor.ConnectActivity(84184)) {
                                            double scale = Math.Min(scaleX, scaleY);
                                            if (align == ActivatorEditor.ConnectActivity(84221) || align == ActivatorEditor.ConnectActivity(84272) || align == ActivatorEditor.ConnectActivity(84323)) {
                                                graphics.TranslateTransform((viewportWidth - scale * viewBoxWidth) / 2.0, 0);
                                            } else if (align == ActivatorEditor.ConnectActivity(84238) || align == ActivatorEditor.ConnectActivity(84289) || align == ActivatorEditor.ConnectActivity(84340)) {
                                                graphics.TranslateTransform((viewportWidth - scale * viewBoxWidth), 0);    
                                            }
                                            graphics.ScaleTransform(scale, scale);
                                        } else {
                                            double scale = Math.Max(scaleX, scaleY);
                                            if (align == ActivatorEditor.ConnectActivity(84255) || align == ActivatorEditor.ConnectActivity(84272) || align == ActivatorEditor.ConnectActivity(84289)) {
                                                graphics.TranslateTransform(0, (viewportHeight - scale * viewBoxHeight) / 2.0);
                                            } else if (align == ActivatorEditor.ConnectActivity(84306) || align == ActivatorEditor.ConnectActivity(84323) || align == ActivatorEditor.ConnectActivity(84340)) {
                                                graphics.TranslateTransform(0, (viewportHeight - scale * viewBoxHeight));
                                            }
                                            graphics.ScaleTransform(scale, scale);
                                        }
                                    }
                                }
                            }
                        }
                        // Independent scales: viewport 200 by 100 with viewBox 0 0 50 50 gives 4
                        // horizontally and 2 vertically.
                        if (stretch) {
                            graphics.ScaleTransform(viewportWidth / (viewBoxRight - viewBoxLeft), viewportHeight / (viewBoxBottom - viewBoxTop));
                        }
                        // Applied after the scale, so it works in viewBox units and moves the
                        // viewBox's top-left corner onto the viewport origin.
                        graphics.TranslateTransform(-viewBoxLeft, -viewBoxTop);
                    }
                }
            }
            // Children resolve their percentages against these viewport values even when a viewBox
            // transform is active.
            return new PdfSize(viewportWidth, viewportHeight);
        }

        private void EndSvg(PdfGraphics graphics, XmlNode node) {
            graphics.RestoreGraphicsState();
        }

        private void BeginRect(PdfGraphics graphics, XmlNode node) {
            BeginShape(graphics, node);
        }

        /// <summary>
        /// x and width percentages resolve against the viewport width, y and height against its
        /// height: 25% of a 400 wide viewport gives 100. Corner radii are read without percent
        /// handling. The pen and brush come from BatchBuildDatabase with the rectangle as bounds,
        /// and are requested even when nothing ends up drawn.
        /// </summary>
        private void DrawRectElement(PdfGraphics graphics, XmlNode node, PdfSize viewportSize) {
            bool xIsPercent;
            double x = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84357)), 0, out xIsPercent);
            if (xIsPercent) x = x * viewportSize.Width / 100.0;
            
            bool yIsPercent;
            double y = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84360)), 0, out yIsPercent);
            if (yIsPercent) y = y * viewportSize.Height / 100.0;

            bool widthIsPercent;
            double width = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(78178)), 0, out widthIsPercent);
            if (widthIsPercent) width = width * viewportSize.Width / 100.0;

            bool heightIsPercent;
            double height = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(78189)), 0, out heightIsPercent);
            if (heightIsPercent) height = height * viewportSize.Height / 100.0;

            double radiusX = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84363)), 0);
            double radiusY = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84368)), 0);
            PdfPen pen;
            PdfBrush brush;

            MenuItemOptions.BatchBuildDatabase(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84373)), nameCache.GetName(ActivatorEditor.ConnectActivity(84386)), new PdfVisualRectangle(x, y, width, height), out pen, out brush);
            if (width > 0 && height > 0) {
                // A single given radius is used for both axes, then each is capped at half its
                // side. Width 100, height 40, rx 30 and no ry: ry becomes 30 and is capped to 20,
                // so DrawRoundRectangle receives 60 and 40, the doubled radii.
                if (radiusX > 0 || radiusY > 0) {
                    if (radiusX <= 0) radiusX = radiusY;
                    if (radiusY <= 0) radiusY = radiusX;

                    if (radiusX > width / 2.0) radiusX = width / 2.0;
                    if (radiusY > height / 2.0) radiusY = height / 2.0;
                    graphics.DrawRoundRectangle(pen, brush, x, y, width, height, radiusX * 2, radiusY * 2);
                }
                else {
                    // A width or height of zero or less skips drawing entirely.
                    graphics.DrawRectangle(pen, brush, x, y, width, height);
                }
            }
        }

        private void EndRect(PdfGraphics graphics, XmlNode node) {
            EndShape(graphics, node);
        }

        private void BeginCircle(PdfGraphics graphics, XmlNode node) {
            BeginShape(graphics, node);
        }

        /// <summary>
        /// Bounds for BatchBuildDatabase are the square around the centre: centre (50, 50) and
        /// radius 10 give (40, 40, 20, 20). A radius of zero or less draws nothing.
        /// </summary>
        private void DrawCircleElement(PdfGraphics graphics, XmlNode node) {
            double centerX = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84395)), 0);
            double centerY = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84400)), 0);
            double radius = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84405)), 0);

            PdfPen pen;
            PdfBrush brush;

            MenuItemOptions.BatchBuildDatabase(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84373)), nameCache.GetName(ActivatorEditor.ConnectActivity(84386)), new PdfVisualRectangle(centerX - radius, centerY - radius, 2 * radius, 2 * radius), out pen, out brush);

            if (radius > 0) {
                graphics.DrawEllipse(pen, brush, centerX - radius, centerY - radius, 2 * radius, 2 * radius);
            }
        }
        
        private void EndCircle(PdfGraphics graphics, XmlNode node) {
            EndShape(graphics, node);
        }

        private void BeginEllipse(PdfGraphics graphics, XmlNode node) {
            BeginShape(graphics, node);
        }

        /// <summary>
        /// Same as the circle with separate radii; whether anything is drawn depends only on
        /// radiusX being positive.
        /// </summary>
        private void DrawEllipseElement(PdfGraphics graphics, XmlNode node) {
            double centerX = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84395)), 0);
            double centerY = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84400)), 0);
            double radiusX = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84363)), 0);
            double radiusY = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84368)), 0);

            PdfPen pen;
            PdfBrush brush;

            MenuItemOptions.BatchBuildDatabase(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84373)), nameCache.GetName(ActivatorEditor.ConnectActivity(84386)), new PdfVisualRectangle(centerX - radiusX, centerY - radiusY, 2 * radiusX, 2 * radiusY), out pen, out brush);

            if (radiusX > 0) {
                graphics.DrawEllipse(pen, brush, centerX - radiusX, centerY - radiusY, 2 * radiusX, 2 * radiusY);
            }            
        }
        
        private void EndEllipse(PdfGraphics graphics, XmlNode node) {
            EndShape(graphics, node);
        }

        private void BeginLine(PdfGraphics graphics, XmlNode node) {
            BeginShape(graphics, node);
        }

        /// <summary>
        /// Endpoints are sorted per axis only for the bounds, so (10, 50) to (40, 20) yields bounds
        /// (10, 20, 30, 30) while the line keeps its original direction. Only the pen is used; the
        /// brush is obtained and left unused.
        /// </summary>
        private void DrawLineElement(PdfGraphics graphics, XmlNode node) {
            double x1 = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84408)), 0);
            double y1 = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84413)), 0);
            double x2 = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84418)), 0);
            double y2 = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84423)), 0);

            double startX = Math.Min(x1, x2);
            double stopX = Math.Max(x1, x2);
            double startY = Math.Min(y1, y2);
            double stopY = Math.Max(y1, y2);

            PdfPen pen = null;
            PdfBrush brush = null;
            MenuItemOptions.BatchBuildDatabase(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84373)), nameCache.GetName(ActivatorEditor.ConnectActivity(84386)), new PdfVisualRectangle(startX, startY, (stopX - startX), (stopY - startY)), out pen, out brush);
            graphics.DrawLine(pen, x1, y1, x2, y2);
        }
        
        private void EndLine(PdfGraphics graphics, XmlNode node) {
            EndShape(graphics, node);
        }

        private void BeginPolyline(PdfGraphics graphics, XmlNode node) {
            BeginShape(graphics, node);
        }

        /// <summary>
        /// Coordinates are split on whitespace and commas and consumed in pairs; a trailing
        /// unpaired value is ignored, so "0,0 10,0 5" gives two points. A value that fails to parse
        /// becomes 0. The first pair starts the subpath and the rest add lines; closed adds the
        /// closing segment. Bounds for BatchBuildDatabase come from the path's ReduceGroup.
        /// </summary>
        private void DrawPolylineElement(PdfGraphics graphics, XmlNode node, bool closed) {
            PdfPath path = new PdfPath();
            string points = "";
            // Without the attribute the string stays empty, so no points are added and an empty
            // path is still passed to DrawPath.
            if (node.Attributes.ContainsKey(nameCache.GetName(ActivatorEditor.ConnectActivity(76324)))) {
                points = node.Attributes[nameCache.GetName(ActivatorEditor.ConnectActivity(76324))];
            }
            string[] pointList =  points.Split(new char[] {' ', ',', '\t', '\r', '\n'},  StringSplitOptions.RemoveEmptyEntries);
            bool firstPoint = true;
            for (int i = 0; i < pointList.Length - 1; i += 2) {
                double x = 0;
                Double.TryParse(pointList[i], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                double y = 0;
                Double.TryParse(pointList[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                if (firstPoint) {
                    path.StartSubpath(x, y);
                    firstPoint = false;
                } else {
                    path.AddLineTo(x, y);                    
                }
            }

            if (closed) {
                path.CloseSubpath();
            }

            PdfPen pen = null;
            PdfBrush brush = null;
            MenuItemOptions.BatchBuildDatabase(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84373)), nameCache.GetName(ActivatorEditor.ConnectActivity(84386)), path.ReduceGroup, out pen, out brush);
            graphics.DrawPath(pen, brush, path);
        }
        
        private void EndPolyline(PdfGraphics graphics, XmlNode node) {
            EndShape(graphics, node);
        }

        private void BeginPath(PdfGraphics graphics, XmlNode node) {
            BeginShape(graphics, node);
        }

        /// <summary>
        /// Reads both opacity values, divides percentages by 100 so 40% becomes 0.4, and builds an
        /// extended graphic state only when one is below 1. This comes on top of any opacity
        /// BeginShape already pushed for the same node. An empty path attribute returns before
        /// parsing, and the state BeginShape pushed is still popped by EndShape.
        /// </summary>
        private void DrawPathElement(PdfGraphics graphics, XmlNode node) {
            string strokeOpacityValue = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84428)));
            double strokeOpacity = 1;
            bool strokeOpacityIsPercent;
            // UpdateTemplate's result is used through Length directly, so this code relies on it
            // returning a string, empty when the value is unset.
            if (strokeOpacityValue.Length > 0) {
                strokeOpacityIsPercent = false;
                strokeOpacity = MenuItemOptions.AllocatePartition(strokeOpacityValue, strokeOpacity, out strokeOpacityIsPercent);
                if (strokeOpacityIsPercent) strokeOpacity /= 100.0;
            }

            string fillOpacityValue = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84457)));
            double fillOpacity = 1;
            bool fillOpacityIsPercent;
            if (fillOpacityValue.Length > 0) {
                fillOpacityIsPercent = false;
                fillOpacity = MenuItemOptions.AllocatePartition(fillOpacityValue, fillOpacity, out fillOpacityIsPercent);
                if (fillOpacityIsPercent) fillOpacity /=  100.0;
            }

            PdfExtendedGraphicState graphicState = null;
            if (strokeOpacity < 1 || fillOpacity < 1) {
                graphicState = new PdfExtendedGraphicState();
                graphicState.StrokeAlpha = strokeOpacity;
                graphicState.FillAlpha = fillOpacity;
            }

            string pathData = "";
            if (node.Attributes.ContainsKey(nameCache.GetName(ActivatorEditor.ConnectActivity(84482)))) {
                pathData = node.Attributes[nameCache.GetName(ActivatorEditor.ConnectActivity(84482))];
            }
            if (pathData.Length == 0) {
                return;
            }
            PdfPath path = new PdfPath();
            ParsePathData(path, pathData);

            PdfPen pen = null;
            PdfBrush brush = null;
            MenuItemOptions.BatchBuildDatabase(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84373)), nameCache.GetName(ActivatorEditor.ConnectActivity(84386)), path.ReduceGroup, out pen, out brush);

            // The extra state covers only this one draw call and is popped right after it.
            if (graphicState != null) {
                graphics.SaveGraphicsState();
                graphics.SetExtendedGraphicState(graphicState);
            }
            graphics.DrawPath(pen, brush, path);
            if (graphicState != null) {
                graphics.RestoreGraphicsState();
            }
        }

        /// <summary>
        /// Scans the string one character at a time, building each number from number, divisor and
        /// sign and collecting values until the next command letter. A command is applied only when
        /// the next command letter, a closing letter or the end of the string arrives, so the first
        /// call runs with command '\0', which ApplyPathCommand ignores. The value buffer doubles
        /// once full.
        /// </summary>
        private void ParsePathData(PdfPath path, string pathData) {
            Char command = '\0';
            double[] values = new double[65536];
            int valueCount = 0;
            bool inNumber = false;
            bool inExponent = false;
            double number = 0;
            double mantissa = 0;
            int sign = 1;
            double divisor = 1;
            bool afterDecimalPoint = false;

            for (int i = 0; i < pathData.Length; i++) {
                // Checked before each character, since each character stores at most one value.
                if (valueCount >= values.Length) {
                    Array.Resize(ref values, values.Length * 2);
                }
                if (pathData[i] == 'M' || pathData[i] == 'm' ||
                    pathData[i] == 'L' || pathData[i] == 'l' ||
                    pathData[i] == 'H' || pathData[i] == 'h' ||
                    pathData[i] == 'V' || pathData[i] == 'v' ||
                    pathData[i] == 'C' || pathData[i] == 'c' ||
                    pathData[i] == 'S' || pathData[i] == 's' ||
                    pathData[i] == 'Q' || pathData[i] == 'q' ||
                    pathData[i] == 'T' || pathData[i] == 't' ||
                    pathData[i] == 'A' || pathData[i] == 'a') {
                    
                    // Completes the pending number before switching command: the digits divided by
                    // divisor with the sign applied, and for an exponent the mantissa times ten to
                    // that power.
                    if (inNumber) {
                        number = sign * number / divisor;
                        if (inExponent) {
                            number = mantissa * Math.Pow(10, number);
                        }
                        values[valueCount] = number;
                        valueCount++;
                        number = 0;
                        sign = 1;
                        divisor = 1;
                        afterDecimalPoint = false;
                    }
                    inNumber = false;
                    inExponent = false;
                    
                    ApplyPathCommand(path, command, values, valueCount);
                    command = pathData[i];
                    valueCount = 0;
                }
                
                // Flushes and applies the pending command, closes the subpath and clears the
                // command, so numbers that follow without a new letter are collected and then
                // ignored.
                if (pathData[i] == 'Z' || pathData[i] == 'z') {
                    if (inNumber) {
                        number = sign * number / divisor;
                        if (inExponent) {
                            number = mantissa * Math.Pow(10, number);
                        }
                        values[valueCount] = number;
                        valueCount++;
                        number = 0;
                        sign = 1;
                        divisor = 1;
                        afterDecimalPoint = false;
                    }
                    inNumber = false;
                    inExponent = false;

                    ApplyPathCommand(path, command, values, valueCount);
                    valueCount = 0;
                    command = '\0';
                    path.CloseSubpath();
                }

                // Separators end a number without starting a command, so "10 20" and "10,20" give
                // the same two values.
                if (pathData[i] == ' ' || pathData[i] == ',' ||
                    pathData[i] == '\t' || pathData[i] == '\n' ||
                    pathData[i] == '\r') {
                    if (inNumber) {
                        number = sign * number / divisor;
                        if (inExponent) {
                            number = mantissa * Math.Pow(10, number);
                        }
                        values[valueCount] = number;
                        valueCount++;
                        number = 0;
                        sign = 1;
                        divisor = 1;
                        afterDecimalPoint = false;
                    }
                    inNumber = false;
                    inExponent = false;
                }
                
                // Digits accumulate as a whole number, and each digit after a decimal point
                // multiplies divisor by ten: "12.5" builds 125 with divisor 10, giving 12.5.
                if (pathData[i] >= '0' && pathData[i] <= '9') {
                    inNumber = true;
                    number = number * 10 + (pathData[i] - '0');
                    if (afterDecimalPoint) {
                        divisor *= 10;
                    }
                }
                
                // A minus ends any number in progress and starts a negative one, so "10-5" gives
                // 10 and -5. Inside an exponent it only sets the sign: "1e-3" gives mantissa 1,
                // exponent -3, value 0.001.
                if (pathData[i] == '-') {
                    if (inNumber && !inExponent) {
                        values[valueCount] = sign * number / divisor;
                        valueCount++;
                        number = 0;
                        sign = 1;
                        divisor = 1;
                        afterDecimalPoint = false;
                    }
                    inNumber = false;
                    sign = -1;
                }

                // The digits so far become the mantissa and the digits that follow the exponent:
                // "1.5e2" gives 1.5 times 10 squared, 150.
                if (pathData[i] == 'e') {
                    if (inNumber) {
                        mantissa = sign * number / divisor;
                        number = 0;
                        sign = 1;
                        divisor = 1;
                        afterDecimalPoint = false;
                    }
                    inNumber = false;
                    inExponent = true;
                }

                // A second decimal point ends the current number and starts a new fraction, so
                // "0.5.25" gives 0.5 and 0.25; a first point only switches on divisor counting.
                if (pathData[i] == '.') {
                    if (inNumber && !inExponent && afterDecimalPoint) {
                        values[valueCount] = sign * number / divisor;
                        valueCount++;
                        number = 0;
                        sign = 1;
                        divisor = 1;
                    }
                    afterDecimalPoint = true;
                    inNumber = false;
                }
            }

            // The last number has no terminator, so it is completed here, with the same resize
            // check as inside the loop.
            if (inNumber) {
                number = sign * number / divisor;
                if (inExponent) {
                    number = mantissa * Math.Pow(10, number);
                }
                if (valueCount >= values.Length) {
                    Array.Resize(ref values, values.Length * 2);
                }
                values[valueCount] = number;
                valueCount++;
                number = 0;
                sign = 1;
                divisor = 1;
                afterDecimalPoint = false;
            }
            
            // Applies the final command only when it collected values; a trailing command letter
            // with no numbers adds nothing.
            if (valueCount > 0) {
                ApplyPathCommand(path, command, values, valueCount);
            }
        }

        /// <summary>
        /// Turns one command letter and its values into path operations, consuming values in
        /// fixed-size groups and ignoring an incomplete trailing group. Uppercase letters call
        /// StartSubpath, AddLineTo, AddBezierTo or their own path methods, and lowercase letters
        /// each call a separate path method. Unknown letters and '\0' do nothing.
        /// </summary>
        private void ApplyPathCommand(PdfPath path, char command, double[] values, int count) {

            switch (command) {
                // The first loop runs once when there are at least two values, starting a subpath
                // at the first pair; every further pair adds a line, so "M 0 0 10 0 10 10" moves
                // once and draws two lines.
                case 'M':
                    for (int i = 0; i < count - 1; i += count) {
                        path.StartSubpath(values[i], values[i + 1]);
                    }
                    for (int i = 2; i < count - 1; i += 2) {
                        path.AddLineTo(values[i], values[i + 1]);
                    }
                    break;
                // Same grouping as the uppercase case, with OpenRegistry for the first pair and
                // DisconnectFile for each further pair.
                case 'm':
                    for (int i = 0; i < count - 1; i += count) {
                        path.OpenRegistry(values[i], values[i + 1]);
                    }
                    for (int i = 2; i < count - 1; i += 2) {
                        path.DisconnectFile(values[i], values[i + 1]);
                    }
                    break;
                case 'L':
                    for (int i = 0; i < count - 1; i += 2) {
                        path.AddLineTo(values[i], values[i + 1]);
                    }
                    break;
                case 'l':
                    for (int i = 0; i < count - 1; i += 2) {
                        path.DisconnectFile(values[i], values[i + 1]);
                    }
                    break;
                // One value per segment, keeping the current Y from FindComponent, so each value
                // draws a horizontal line.
                case 'H':
                    for (int i = 0; i < count; i++) {
                        path.AddLineTo(values[i], path.FindComponent.Y);
                    }
                    break;
                // Each value goes to DisconnectFile with 0 as the second coordinate, the same
                // method the lowercase line case uses.
                case 'h':
                    for (int i = 0; i < count; i++) {
                        path.DisconnectFile(values[i], 0);
                    }
                    break;
                // One value per segment keeping FindComponent's X, the vertical counterpart of the
                // horizontal case.
                case 'V':
                    for (int i = 0; i < count; i++) {
                        path.AddLineTo(path.FindComponent.X, values[i]);
                    }
                    break;
                case 'v':
                    for (int i = 0; i < count; i++) {
                        path.DisconnectFile(0, values[i]);
                    }
                    break;
                // Six values per curve; eight values give one curve and two ignored values.
                case 'C':
                    for (int i = 0; i < count - 5; i += 6) {
                        path.AddBezierTo(values[i], values[i + 1], values[i + 2], values[i + 3], values[i + 4], values[i + 5]);
                    }
                    break;
                case 'c':
                    for (int i = 0; i < count - 5; i += 6) {
                        path.AllocatePartition(values[i], values[i + 1], values[i + 2], values[i + 3], values[i + 4], values[i + 5]);
                    } break;
                // This case and the next three take four values per segment and the two after them
                // take two, each group going to its own path method.
                case 'S':
                    for (int i = 0; i < count - 3; i += 4) {
                        path.OrderEditor(values[i], values[i + 1], values[i + 2], values[i + 3]);
                    } break;
                case 's':
                    for (int i = 0; i < count - 3; i += 4) {
                        path.IncreaseSelection(values[i], values[i + 1], values[i + 2], values[i + 3]);
                    }
                    break;
                case 'Q':
                    for (int i = 0; i < count - 3; i += 4) {
                        path.ConnectMemory(values[i], values[i + 1], values[i + 2], values[i + 3]);
                    }
                    break;
                case 'q':
                    for (int i = 0; i < count - 3; i += 4) {
                        path.ChangePlugin(values[i], values[i + 1], values[i + 2], values[i + 3]);
                    }
                    break;
                case 'T':
                    for (int i = 0; i < count - 1; i += 2) {
                        path.EditDatabase(values[i], values[i + 1]);
                    }
                    break;
                case 't':
                    for (int i = 0; i < count - 1; i += 2) {
                        path.DisposeSymbol(values[i], values[i + 1]);
                    }
                    break;
                // Seven values per arc: two radii, rotation, two flags and the end point; values
                // short of a full seven are dropped by the integer division. A zero radius turns
                // the arc into a straight line to x, y as given. For the lowercase letter the end
                // point is offset by the current point from FindComponent.
                case 'A':
                case 'a': {
                        double[] arcPoints = null;
                        double[] bezierPoints = null;
                        PdfPoint endPoint = null;

                        for (int segmentCount = count / 7, segment = 0; segment < segmentCount; segment++) {
                            double radiusX = values[7 * segment + 0];
                            double radiusY = values[7 * segment + 1];
                            double rotation = values[7 * segment + 2];
                            bool largeArc = (values[7 * segment + 3] != 0);
                            bool sweep = (values[7 * segment + 4] != 0);
                            double x = values[7 * segment + 5];
                            double y = values[7 * segment + 6];

                            if (radiusX == 0 || radiusY == 0) {
                                path.AddLineTo(x, y);
                            } else {
                                endPoint = new PdfPoint(x, y);

                                if (command == 'a') {
                                    endPoint.X = path.FindComponent.X + endPoint.X;
                                    endPoint.Y = path.FindComponent.Y + endPoint.Y;
                                }

                                // As the arithmetic below shows, FindSolution's first two entries
                                // serve as half the rectangle's width and height and the next two
                                // as its centre; entries four and five are negated into start and
                                // sweep angles.
                                arcPoints = MenuItemOptions.FindSolution(path.FindComponent, endPoint, radiusX, radiusY, rotation, largeArc, sweep);

                                // Entries 10, 5, 50 and 60 give a rectangle at left 40 and top 55,
                                // 20 wide and 10 tall.
                                double left = arcPoints[2] - arcPoints[0];
                                double top = arcPoints[3] - arcPoints[1];
                                double width = arcPoints[0] * 2;
                                double height = arcPoints[1] * 2;
                                double startAngle = -arcPoints[4];
                                double sweepAngle = -arcPoints[5];

                                // Points are read in groups of eight: a start point and the three
                                // further points of a cubic curve.
                                bezierPoints = PluginFactory.DisconnectFile(left, top, width, height, startAngle, sweepAngle);

                                // Translating the centre to the origin, rotating by the arc's
                                // rotation and translating back turns the curve points about the
                                // rectangle's centre; the three matrices must be applied in this
                                // order.
                                PdfMatrix toOrigin = new PdfMatrix();
                                toOrigin.Translate(-arcPoints[2], -arcPoints[3]);
                                toOrigin.TransformPoints(bezierPoints);

                                PdfMatrix rotate = new PdfMatrix();
                                rotate.Rotate(rotation);
                                rotate.TransformPoints(bezierPoints);

                                PdfMatrix toCenter = new PdfMatrix();
                                toCenter.Translate(arcPoints[2], arcPoints[3]);
                                toCenter.TransformPoints(bezierPoints);

                                // Each group adds a line to its start point and then a cubic
                                // curve, joining the arc to the current point.
                                for (int i = 0; i < bezierPoints.Length; i += 8) {
                                    path.AddLineTo(bezierPoints[i + 0], bezierPoints[i + 1]);
                                    path.AddBezierTo(bezierPoints[i + 2], bezierPoints[i + 3], bezierPoints[i + 4], bezierPoints[i + 5], bezierPoints[i + 6], bezierPoints[i + 7]);
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void EndPath(PdfGraphics graphics, XmlNode node) {
            EndShape(graphics, node);
        }

        private void BeginImage(PdfGraphics graphics, XmlNode node) {
            BeginShape(graphics, node);
        }

        /// <summary>
        /// Width and height default to 1, not 0. The element is drawn inside its own save and
        /// restore, with the origin moved to x, y and the clip set to the width by height box, so
        /// an overflowing image is cut at the box. When SelectSolution returns no image only the
        /// save and restore happen.
        /// </summary>
        private void DrawImageElement(PdfGraphics graphics, XmlNode node) {
            double width = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(78178)), 1);
            double height = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(78189)), 1);

            double drawWidth = width;
            double drawHeight = height;
            double x = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84357)), 0);
            double y = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84360)), 0);

            graphics.SaveGraphicsState();
            graphics.TranslateTransform(x, y);

            PdfPath clip = new PdfPath();
            clip.AddRectangle(0, 0, width, height);
            graphics.SetClip(clip);

            PdfImage image = MenuItemOptions.SelectSolution(node, nameCache.GetName(ActivatorEditor.ConnectActivity(83996)), baseDirectory);

            // Without an aspect attribute, or with the default alignment, the image is stretched
            // to the full box.
            if (image != null) {
                double imageWidth = image.Width;
                double imageHeight = image.Height;

                string preserveAspectRatio = null;
                node.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(84136)), out preserveAspectRatio);
                if (preserveAspectRatio != null) {
                    string[] ratioParts = preserveAspectRatio.Split(new char[] {' '});

                    string align = ActivatorEditor.ConnectActivity(84175);
                    string meetOrSlice = ActivatorEditor.ConnectActivity(84184);

                    // Same parsing rules as in DrawSvgElement.
                    if (ratioParts.Length >= 3) {
                        align = ratioParts[1].Trim();
                        meetOrSlice = ratioParts[2].Trim();
                    } else if (ratioParts.Length == 2) {
                        if (ratioParts[0].Trim() == ActivatorEditor.ConnectActivity(84193)) {
                            align = ratioParts[1].Trim();
                        }
                        else {
                            align = ratioParts[0].Trim();
                            meetOrSlice = ratioParts[1].Trim();
                        }
                    } else if (ratioParts.Length == 1) {
                        align = ratioParts[0].Trim();
                    }

                    if (align != ActivatorEditor.ConnectActivity(84175)) {
                        if (align != "") {
                            double imageAspect = imageWidth / imageHeight;
                            double viewportAspect = width / height;
                            // Mode 84184 fits the whole image: if the box is relatively wider, the
                            // height is filled and the width shrinks, leaving horizontal free
                            // space. A 200 by 100 box with a 400 by 400 image has aspects 2 and 1,
                            // so it is drawn 100 by 100 and shifted 50 or 100. Otherwise the width
                            // is filled and vertical free space remains.
                            if (meetOrSlice == ActivatorEditor.ConnectActivity(84184)) {
                                if (viewportAspect > imageAspect) {
                                    drawHeight = height;
                                    drawWidth = drawHeight * imageAspect;
                                    if (align == ActivatorEditor.ConnectActivity(84221) || align == ActivatorEditor.ConnectActivity(84272) ||
                                        align == ActivatorEditor.ConnectActivity(84323)) {
                                        graphics.TranslateTransform((width - drawWidth) / 2.0, 0);
                                    } else if (align == ActivatorEditor.ConnectActivity(84238) || align == ActivatorEditor.ConnectActivity(84289) ||
                                            align == ActivatorEditor.ConnectActivity(84340)) {
                                        graphics.TranslateTransform((width - drawWidth), 0);
                                    }
                                } else {
                                    drawWidth = width;
                                    drawHeight = drawWidth / imageAspect;
                                    if (align == ActivatorEditor.ConnectActivity(84255) || align == ActivatorEditor.ConnectActivity(84272) ||
                                        align == ActivatorEditor.ConnectActivity(84289)) {
                                        graphics.TranslateTransform(0, (height - drawHeight) / 2.0);
                                    } else if (align == ActivatorEditor.ConnectActivity(84306) || align == ActivatorEditor.ConnectActivity(84323) ||
                                            align == ActivatorEditor.ConnectActivity(84340)) {
                                        graphics.TranslateTransform(0, (height - drawHeight));
                                    }
                                }
                            } else {
                                // Other modes cover the box and let the image overflow: a 100 by
                                // 200 box with a 400 by 200 image (aspect 2 against 0.5) draws 400
                                // by 200, shifted -150 or -300 horizontally, with the clip set
                                // above cutting off the overflow.
                                if (viewportAspect < imageAspect) {
                                    drawHeight = height;
                                    drawWidth = drawHeight * imageAspect;
                                    if (align == ActivatorEditor.ConnectActivity(84221) || align == ActivatorEditor.ConnectActivity(84272) ||
                                        align == ActivatorEditor.ConnectActivity(84323)) {
                                        graphics.TranslateTransform((width - drawWidth) / 2.0, 0);
                                    } else if (align == ActivatorEditor.ConnectActivity(84238) || align == ActivatorEditor.ConnectActivity(84289) ||
                                            align == ActivatorEditor.ConnectActivity(84340)) {
                                        graphics.TranslateTransform((width - drawWidth), 0);
                                    }
                                } else {
                                    drawWidth = width;
                                    drawHeight = drawWidth / imageAspect;
                                    if (align == ActivatorEditor.ConnectActivity(84255) || align == ActivatorEditor.ConnectActivity(84272) ||
                                        align == ActivatorEditor.ConnectActivity(84289)) {
                                        graphics.TranslateTransform(0, (height - drawHeight) / 2.0);
                                    } else if (align == ActivatorEditor.ConnectActivity(84306) || align == ActivatorEditor.ConnectActivity(84323) ||
                                            align == ActivatorEditor.ConnectActivity(84340)) {
                                        graphics.TranslateTransform(0, (height - drawHeight));
                                    }
                                }
                            }
                        }
                    }
                }

                // Drawn at the translated origin with the computed size; the translations above
                // only move it within the clipped box.
                graphics.DrawImage(image, 0, 0, drawWidth, drawHeight);
            }

            graphics.RestoreGraphicsState();
        }
        
        private void EndImage(PdfGraphics graphics, XmlNode node) {
            EndShape(graphics, node);
        }

        private void BeginText(PdfGraphics graphics, XmlNode node) {
            BeginShape(graphics, node);
        }

        /// <summary>
        /// x and y may be percentages of the viewport. Each child, text node or nested element, is
        /// drawn by DrawTextSpan starting where the previous one ended: a span returning width 40
        /// moves the next from x 10 to 50, and its returned height, which is its dy, moves y.
        /// </summary>
        private void DrawTextElement(PdfGraphics graphics, XmlNode node, PdfSize viewportSize) {
            bool xIsPercent;
            double x = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84357)), 0, out xIsPercent);
            if (xIsPercent) x = x * viewportSize.Width / 100.0;

            bool yIsPercent;
            double y = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84360)), 0, out yIsPercent);
            if (yIsPercent) y = y * viewportSize.Height / 100.0;
            
            PdfSize spanSize = new PdfSize(0, 0);

            for (int i = 0; i < node.ChildNodes.Count; i++) {
                spanSize = DrawTextSpan(graphics, node.ChildNodes[i], x, y);
                x += spanSize.Width;
                y += spanSize.Height;
            }
        }

        private void EndText(PdfGraphics graphics, XmlNode node) {
            EndShape(graphics, node);
        }

        /// <summary>
        /// Draws one child of a text element and returns how far the next one should move. A span
        /// without a positive font size draws nothing and returns (0, 0).
        /// </summary>
        private PdfSize DrawTextSpan(PdfGraphics graphics, XmlNode node, double x, double y) {
            PdfMatrix transform = MenuItemOptions.DisposeSymbol(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84098)));
            if (transform != null) {
                graphics.SaveGraphicsState();
                graphics.MultiplyTransform(
                    transform.M11,
                    transform.M12,
                    transform.M21,
                    transform.M22,
                    transform.TX,
                    transform.TY
                    );
            }
            
            PdfSize spanSize = new PdfSize(0, 0);
            // An empty list is dropped and a single value replaces x; two or more values go
            // unchanged to the layout's BatchBuildDatabase while layout X keeps the start
            // position.
            double[] xPositions = MenuItemOptions.IncreaseSelection(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84357)), null);
            if (xPositions != null) {
                if (xPositions.Length == 0) {
                    xPositions = null;
                }
                else if (xPositions.Length == 1) {
                    x = xPositions[0];
                    xPositions = null;
                }
            }

            // The span's own y, when given, replaces the running y; dx and dy are added
            // afterwards.
            y = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84360)), y);

            double dx = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84485)), 0);
            double dy = MenuItemOptions.OrderEditor(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84490)), 0);

            x += dx;
            y += dy;

            double fontSize = 0;
            
            string fontSizeValue = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84495)));
            if (fontSizeValue.Length > 0) {
                fontSize = MenuItemOptions.AllocatePartition(fontSizeValue, fontSize);
            }
            
            // Text anchor ConnectActivity(84537), ConnectActivity(84548) and
            // ConnectActivity(84561) select left, centre and right; anything else stays left. The
            // baseline comes from one attribute, or from a second when the first is empty, and
            // defaults to bottom.
            if (fontSize > 0) {
                PdfStringHorizontalAlign horizontalAlign = PdfStringHorizontalAlign.Left;
                string textAnchor = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84514)));
                if (textAnchor == ActivatorEditor.ConnectActivity(84537)) {
                    horizontalAlign = PdfStringHorizontalAlign.Left;
                } else if (textAnchor == ActivatorEditor.ConnectActivity(84548)) {
                    horizontalAlign = PdfStringHorizontalAlign.Center;
                } else if (textAnchor == ActivatorEditor.ConnectActivity(84561)) {
                    horizontalAlign = PdfStringHorizontalAlign.Right;
                }

                PdfStringVerticalAlign verticalAlign = PdfStringVerticalAlign.Bottom;
                string baseline = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84568)));
                if (baseline == "") {
                    baseline = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84603)));
                }
                if (baseline == ActivatorEditor.ConnectActivity(84640)) {
                    verticalAlign = PdfStringVerticalAlign.Bottom;
                } else if (baseline == ActivatorEditor.ConnectActivity(84548) || baseline == ActivatorEditor.ConnectActivity(84657)) {
                    verticalAlign = PdfStringVerticalAlign.Middle;
                } else if (baseline == ActivatorEditor.ConnectActivity(84672)) {
                    verticalAlign = PdfStringVerticalAlign.Top;
                }

                // CreateFont may return one of the shared default fonts, so its size and
                // decoration are changed only for this draw and put back below.
                PdfFont font = CreateFont(node);
                double originalSize = font.Size;
                font.Size = fontSize;

                string decoration = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84687)));
                if (decoration == ActivatorEditor.ConnectActivity(84718)) {
                    font.Underline = true;
                } else if (decoration == ActivatorEditor.ConnectActivity(84737)) {
                    font.Strikethrough = true;
                }

                PdfPen pen;
                PdfBrush brush;
                // The bounds for BatchBuildDatabase use font.RemoveAssistant of the content as
                // width and the font size as height.
                MenuItemOptions.BatchBuildDatabase(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84373)), nameCache.GetName(ActivatorEditor.ConnectActivity(84386)), new PdfVisualRectangle(x, y, font.RemoveAssistant(node.Content), fontSize), out pen, out brush);

                PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
                layout.X = x;
                layout.BatchBuildDatabase = xPositions;
                layout.Y = y;
                layout.HorizontalAlign = horizontalAlign;
                layout.VerticalAlign = verticalAlign;
                PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions();
                appearance.Font = font;
                appearance.Brush = brush;
                appearance.Pen = pen;
                // The drawn string is the content plus ConnectActivity(18305), and the same
                // combined string gives the advance below.
                graphics.DrawString(node.Content + ActivatorEditor.ConnectActivity(18305), appearance, layout);

                double textWidth = font.RemoveAssistant(node.Content + ActivatorEditor.ConnectActivity(18305));
                // The advance is dx plus that width: dx 5 and width 30 give 35, which
                // DrawTextElement adds to its x.
                spanSize.Width = dx + textWidth;
                spanSize.Height = dy;

                // Restores the size and clears both decoration flags, leaving the shared default
                // fonts as they were for the next span.
                font.Size = originalSize;
                font.Underline = false;
                font.Strikethrough = false;
            }

            // Pops the state pushed above for the span's transform, keyed on the attribute being
            // present.
            if (node.Attributes.ContainsKey(nameCache.GetName(ActivatorEditor.ConnectActivity(84098)))) {
                graphics.RestoreGraphicsState();
            }
            return spanSize;
        }

        /// <summary>
        /// Shared Begin step for drawable elements. Stroke and fill opacity each fall back to
        /// ConnectActivity(84762) when their own value is 1, so stroke 1 with that value at 0.5
        /// gives StrokeAlpha 0.5. A state is pushed and recorded in savedStates only when a
        /// transform, a clip or an opacity other than 1 is present. Alpha state, transform and clip
        /// are applied in that order, so the clip lies in transformed coordinates.
        /// </summary>
        private void BeginShape(PdfGraphics graphics, XmlNode node) {
            PdfMatrix transform = MenuItemOptions.DisposeSymbol(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84098)));
            XmlNode clipPath = MenuItemOptions.RegisterClient(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84117)));
            double strokeOpacity = MenuItemOptions.OrderDockingPane(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84428)));

            if (strokeOpacity == 1) {
                strokeOpacity = MenuItemOptions.OrderDockingPane(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84762)));
            }

            double fillOpacity = MenuItemOptions.OrderDockingPane(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84457)));
            if (fillOpacity == 1) {
                fillOpacity = MenuItemOptions.OrderDockingPane(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84762)));
            }

            if (transform != null || clipPath != null ||
                strokeOpacity != 1 || fillOpacity != 1) {
                graphics.SaveGraphicsState();
                savedStates[node] = true;
            }
            if (strokeOpacity != 1 || fillOpacity != 1) {
                PdfExtendedGraphicState graphicState = new PdfExtendedGraphicState();
                if (strokeOpacity != 1) {
                    graphicState.StrokeAlpha = strokeOpacity;
                }
                if (fillOpacity != 1) {
                    graphicState.FillAlpha = fillOpacity;
                }
                graphics.SetExtendedGraphicState(graphicState);
            }
            if (transform != null) {
                graphics.MultiplyTransform(
                    transform.M11,
                    transform.M12,
                    transform.M21,
                    transform.M22,
                    transform.TX,
                    transform.TY
                    );
            }
            if (clipPath != null) {
                ApplyClipPath(graphics, node, clipPath);
            }
        }

        /// <summary>
        /// Restores only when BeginShape recorded this node, keeping saves and restores paired, and
        /// removes the entry once popped.
        /// </summary>
        private void EndShape(PdfGraphics graphics, XmlNode node) {
            if (savedStates.ContainsKey(node)) {
                graphics.RestoreGraphicsState();
                savedStates.Remove(node);
            }
        }

        /// <summary>
        /// Builds one clip path from every child of the clip node whose name matches the path or
        /// rectangle string; other children are ignored and all matching shapes merge. Rectangles
        /// follow DrawRectElement's radius rules without percentages. The fill rule comes from the
        /// clip node, else from the referencing element; ConnectActivity(84796) selects even-odd,
        /// anything else winding. The clip applies in the current coordinates, including transforms
        /// set just before.
        /// </summary>
        private void ApplyClipPath(PdfGraphics graphics, XmlNode node, XmlNode clipPathNode) {
            XmlNode clipChild = null;
            
            PdfPath clipPath = new PdfPath();
            for (int i = 0; i < clipPathNode.ChildNodes.Count; i++) {
                clipChild = clipPathNode.ChildNodes[i];

                if (clipChild.Name.Value == ActivatorEditor.ConnectActivity(77595)) {
                    string pathData = null;
                    clipChild.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(84482)), out pathData);
                    if (pathData != null) {
                        ParsePathData(clipPath, pathData);
                    }
                }

                if (clipChild.Name.Value == ActivatorEditor.ConnectActivity(84020)) {
                    double x = MenuItemOptions.OrderEditor(clipChild, nameCache.GetName(ActivatorEditor.ConnectActivity(84357)), 0);
                    double y = MenuItemOptions.OrderEditor(clipChild, nameCache.GetName(ActivatorEditor.ConnectActivity(84360)), 0);
                    double width = MenuItemOptions.OrderEditor(clipChild, nameCache.GetName(ActivatorEditor.ConnectActivity(78178)), 0);
                    double height = MenuItemOptions.OrderEditor(clipChild, nameCache.GetName(ActivatorEditor.ConnectActivity(78189)), 0);
                    double radiusX = MenuItemOptions.OrderEditor(clipChild, nameCache.GetName(ActivatorEditor.ConnectActivity(84363)), 0);
                    double radiusY = MenuItemOptions.OrderEditor(clipChild, nameCache.GetName(ActivatorEditor.ConnectActivity(84368)), 0);

                    if (width > 0 && height > 0) {
                        if (radiusX > 0 || radiusY > 0) {
                            if (radiusX <= 0) radiusX = radiusY;
                            if (radiusY <= 0) radiusY = radiusX;

                            if (radiusX > (width / 2.0)) radiusX = width / 2.0;
                            if (radiusY > (height / 2.0)) radiusY = height / 2.0;

                            clipPath.AddRoundRectangle(x, y, width, height, radiusX * 2, radiusY * 2);
                        }
                        else {
                            clipPath.AddRectangle(x, y, width, height);    
                        }                        
                    }
                }
            }

            string clipRule = null;
            clipPathNode.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(84777)), out clipRule);
            if (clipRule == null) {
                clipRule = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84777)));
            }
            graphics.SetClip(clipPath, clipRule == ActivatorEditor.ConnectActivity(84796) ? PdfFillMode.EvenOdd : PdfFillMode.Winding);
        }

        /// <summary>
        /// Starts from the regular default font. When the family starts with ConnectActivity(84834)
        /// its first character is dropped, and when it ends with it its last character is dropped.
        /// Two style strings mean italic and six weight strings mean bold. A non-empty family
        /// yields a new PdfUnicodeTrueTypeFont built from a size 10 System.Drawing.Font with that
        /// style, which is disposed afterwards; otherwise the matching default bold, italic or
        /// bold-italic font is returned.
        /// </summary>
        private PdfFont CreateFont(XmlNode node) {
            PdfFont font = defaultRegularFont;
            string fontFamily = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84811)));
            if (fontFamily.StartsWith(ActivatorEditor.ConnectActivity(84834))) {
                fontFamily = fontFamily.Substring(1);
            }
            if (fontFamily.EndsWith(ActivatorEditor.ConnectActivity(84834))) {
                fontFamily = fontFamily.Substring(0, fontFamily.Length - 1);
            }
            FontStyle fontStyle = FontStyle.Regular;
            string styleValue = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84837)));
            bool isItalic = (styleValue == ActivatorEditor.ConnectActivity(84858) || styleValue == ActivatorEditor.ConnectActivity(84871));
            string weightValue = MenuItemOptions.UpdateTemplate(node, nameCache.GetName(ActivatorEditor.ConnectActivity(84886)));
            bool isBold = (weightValue == ActivatorEditor.ConnectActivity(84909) || weightValue == ActivatorEditor.ConnectActivity(84918) || weightValue == ActivatorEditor.ConnectActivity(84931) || weightValue == ActivatorEditor.ConnectActivity(84938) || weightValue == ActivatorEditor.ConnectActivity(84945) || weightValue == ActivatorEditor.ConnectActivity(84952));
            if (isBold && isItalic) {
                fontStyle = FontStyle.Bold | FontStyle.Italic;
            } else if (isBold) {
                fontStyle = FontStyle.Bold;
            } else if (isItalic) {
                fontStyle = FontStyle.Italic;
            }

            if (fontFamily.Length > 0) {
                using (Font drawingFont = new Font(fontFamily, (float) 10, fontStyle)) {
                    font = new PdfUnicodeTrueTypeFont(drawingFont, true);
                }
            } else if (isBold && isItalic) {
                font = defaultBoldItalicFont;
            } else if (isBold) {
                font = defaultBoldFont;
            } else if (isItalic) {
                font = defaultItalicFont;
            }
            return font;
        }
    }
}
