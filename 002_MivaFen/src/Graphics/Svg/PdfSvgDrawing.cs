/*
 * Loads an SVG document from a stream into an XML tree and, when asked, replays it as PDF drawing
 * operations into this form XObject. RenderSvgDrawing runs only once: RenderRoot sizes the
 * bounding box from the root's width, height and viewBox, then RenderNode walks the tree
 * recursively. For each element it calls BeginElement, RenderElement and EndElement in that order,
 * so every graphics-state save made in the begin step is undone by a restore in the end step after
 * the children are drawn. Path data, for both path elements and clip paths, is tokenized by
 * ProcessDString into a number buffer and flushed one command at a time through ProcessCommand
 * onto a PdfPath. The four default fonts are shared by all text spans; each span resizes and
 * decorates one of them while it is drawn and resets it afterwards.
 */
namespace MivaFen.Graphics.Svg
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Xml;
    using System;
    using MivaFen.NetCore;

    /// <summary>
    /// Represents SVG stream.
    /// </summary>
    public class PdfSvgDrawing : PdfFormXObject
    {
        /// <summary>
        /// Parsed SVG tree; LoadSvg guarantees that its Root exists and is an svg element before
        /// any rendering can start.
        /// </summary>
        private XmlDocument m_document;
        /// <summary>
        /// Supplies the attribute name keys used for every attribute and style lookup in this
        /// class.
        /// </summary>
        private XmlNameCache m_nameCache;
        /// <summary>
        /// One-shot flag, set before rendering starts, so a second RenderSvgDrawing call adds
        /// nothing to the content stream.
        /// </summary>
        private bool m_isRendered;
        /// <summary>
        /// Elements for which SaveElementState pushed a graphics state; RestoreElementState pops
        /// only for these and removes the key, so the map only holds elements that are still open
        /// during the traversal.
        /// </summary>
        private Dictionary<XmlNode, bool> m_savedStates;
        /// <summary>
        /// Base path handed to SvgHelper.LoadImage when an image element is resolved; the
        /// constructor leaves it null and nothing in this class assigns it again.
        /// </summary>
        private string m_basePath;
        /// <summary>
        /// Default fonts chosen per text span by font-weight and font-style; RenderTextSpan changes
        /// their Size, Underline and Strikethrough while drawing and sets them back afterwards.
        /// </summary>
        private PdfFont m_regularFont;
        private PdfFont m_boldFont;
        private PdfFont m_italicFont;
        private PdfFont m_boldItalicFont;

        /// <summary>
        /// Creates instance.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        public PdfSvgDrawing(Stream stream) : base(1, 1)
        {
            // LoadSvg throws ArgumentException when the root is not svg, so a constructed instance
            // always holds a usable document; the 1 by 1 base size is later replaced by the BBox
            // that RenderRoot writes.
            LoadSvg(stream);
            // Assigned after LoadSvg, so images in the drawing are always resolved with a null
            // base path.
            m_basePath = null;
        }
        /// <summary>
        /// Becomes true as soon as RenderSvgDrawing is first called, before RenderRoot runs, so it
        /// also reads true if that rendering throws partway.
        /// </summary>
        internal bool IsRendered => m_isRendered;

        private void LoadSvg(Stream data)
        {
            // Helvetica variants at size 10; the regular font's Size also serves as the fallback
            // font size for text spans that have no font-size.
            this.m_regularFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.m_boldFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
            this.m_italicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaItalic, 10);
            this.m_boldItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBoldItalic, 10);

            // Every load starts out unrendered with an empty saved-state map.
            this.m_isRendered = false;
            this.m_document = new XmlDocument();
            // Reads the whole stream; a parse error from Load propagates out of the constructor.
            this.m_document.Load(data);
            this.m_nameCache = new XmlNameCache();
            this.m_savedStates = new Dictionary<XmlNode, bool>();

            // Only the local name of the root is compared; an empty document gives a null Root and
            // is rejected as well.
            if ((this.m_document.Root == null) || (this.m_document.Root.Name.LocalName != "svg"))
            {
                // The message is passed through string.Format with the invariant culture; the text
                // itself is the only argument.
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0}", new object[] { "<svg> root node is missing." }));
            }
        }

        /// <summary>
        /// Gets or sets default regular font.
        /// </summary>
        public PdfFont DefaultRegularFont
        {
            get { return this.m_regularFont; }
            // Replacing a font takes effect for later renders only; the assigned object is changed
            // in place by RenderTextSpan (Size is restored, Underline and Strikethrough are left
            // false), so sharing it with other drawing code shares those changes.
            set { this.m_regularFont = value; }
        }

        /// <summary>
        /// Gets or sets default bold font.
        /// </summary>
        public PdfFont DefaultBoldFont
        {
            get { return this.m_boldFont; }
            // Used for spans whose font-weight is bold, bolder or 600 to 900 and that are not
            // italic.
            set { this.m_boldFont = value; }
        }

        /// <summary>
        /// Gets or sets default italic font.
        /// </summary>
        public PdfFont DefaultItalicFont
        {
            get { return this.m_italicFont; }
            // Used for spans whose font-style is italic or oblique and that are not bold.
            set { this.m_italicFont = value; }
        }

        /// <summary>
        /// Gets or sets default bold italic font.
        /// </summary>
        public PdfFont DefaultBoldItalicFont
        {
            get { return this.m_boldItalicFont; }
            // Used when a span is both bold and italic by the rules above.
            set { this.m_boldItalicFont = value; }
        }

        /// <summary>
        /// Renders SVG.
        /// </summary>
        public void RenderSvgDrawing()
        {
            // Rendering writes into the content stream, so repeating it would draw the whole
            // drawing a second time; later calls return at once.
            if(this.m_isRendered == true)
            {
                return;
            }

            // The flag is set before RenderRoot, so a failure during rendering still blocks any
            // retry.
            this.m_isRendered = true;
            // Root is non-null here because LoadSvg rejected documents without an svg root.
            RenderRoot(this.m_document.Root);
        }

        private void RenderRoot(XmlNode node)
        {
            // The viewBox is held as two corners: (x1, y1) is its min-x and min-y, (x2, y2) is min
            // plus width and height; all four stay 0 when there is no usable viewBox.
            double x1 = 0;
            double y1 = 0;

            double x2 = 0;
            double y2 = 0;

            double width = 0;
            bool hasunitWidth = false;
            // When the out flag is set the value is treated below as a percentage of the viewBox
            // width instead of an absolute width.
            width = SvgHelper.GetLength(node, this.m_nameCache.GetName("width"), 0, out hasunitWidth);

            double height = 0;
            bool hasunitHeight = false;

            // Same rule for height, against the viewBox height.
            height = SvgHelper.GetLength(node, this.m_nameCache.GetName("height"), 0, out hasunitHeight);

            string viewBox = "";
            // A missing viewBox attribute leaves the variable null, and the null check below then
            // skips viewBox parsing.
            bool x = node.Attributes.TryGetValue(this.m_nameCache.GetName("viewBox"), out viewBox);

            if(viewBox != null)
            {
                // Splitting on spaces and commas with empty entries removed lets "0 0 100 50",
                // "0,0,100,50" and "0, 0, 100, 50" all produce four parts.
                string[] parts = viewBox.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries); ;

                // With fewer than four numbers the viewBox is ignored and the corners stay at 0;
                // extra parts beyond four are not read.
                if(parts.Length >= 4)
                {
                    // The parse results are not checked; a failed TryParse leaves 0 in its target,
                    // and the invariant culture means only '.' is accepted as the decimal
                    // separator.
                    bool y2_IsValid = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x1);
                    bool x1_IsValid = double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y1);

                    bool y1_IsValid = double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x2);
                    bool x2_IsValid = double.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y2);
                    // Turns width and height into the far corner: viewBox "10 20 100 50" gives x1
                    // 10, y1 20, x2 110, y2 70.
                    x2 += x1;
                    y2 += y1;
                }

            }

            // A missing or non-positive width falls back to the viewBox width; with no viewBox
            // that is 0 and nothing is rendered.
            if(width <= 0)
            {
                width = x2 - x1;
            }
            else if(hasunitWidth)
            {
                // Percentage of the viewBox width: "50%" with a viewBox 200 wide gives 100.
                width = (width * (x2 - x1)) / 100;
            }

            if(height <= 0)
            {
                height = y2 - y1;
            }
            else if(hasunitHeight)
            {
                height = (height * (y2 - y1)) / 100;
            }

            // Both sides must be positive; otherwise no BBox is written and no child is rendered.
            if((width > 0) && (height > 0))
            {
                // The form's bounding box runs from the origin to the computed width and height.
                PdfCosArray bBoxCoordinates = new PdfCosArray(new double[] { 0, 0, width, height });
                this.contentStreamContainer[PdfNames.BBox] = bBoxCoordinates;

                // A fresh block stream replaces the existing content before the initial transform
                // for a width by height area is written, so earlier content in this form is
                // dropped.
                this.Graphics.ContentStream.InternalStream = new PdfBlockStream();
                ContentOperatorWriter.WritePageTransform(this.Graphics.ContentStream.InternalStream, 0, 0, width, height, 0);

                // Without a usable viewBox the children draw straight into this form and
                // percentages resolve against the form size.
                PdfGraphics graphics = this.Graphics;
                PdfSize currentSize = new PdfSize(width, height);

                // scale to fit drawing in the viewBox
                if (((x2 - x1) > 0) && ((y2 - y1) > 0))
                { 
                    // One uniform factor keeps the aspect ratio: a 300 by 100 form with viewBox "0
                    // 0 100 100" gets min(3, 1) = 1, so the drawing fits the height and leaves
                    // space on the right.
                    double scale = Math.Min(width / (x2 - x1), height / (y2 - y1));

                    this.Graphics.ScaleTransform(scale, scale);

                    // The children are drawn into a nested form the size of the viewBox, placed at
                    // the origin under the scale above.
                    PdfFormXObject svgDrawing = new PdfFormXObject(x2 - x1, y2 - y1);
                    this.Graphics.DrawFormXObject(svgDrawing, 0, 0, svgDrawing.Width, svgDrawing.Height);

                    graphics = svgDrawing.Graphics;
                    // Shifts the viewBox origin onto the nested form's origin: with viewBox "10 20
                    // 100 50" the SVG point (10, 20) lands at (0, 0).
                    graphics.TranslateTransform(-x1, -y1);
                    currentSize = new PdfSize(svgDrawing.Width, svgDrawing.Height);
                }


                // Every child of the root, including text nodes that RenderNode skips, is rendered
                // with the chosen graphics and size.
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    RenderNode(graphics, node.ChildNodes[i], currentSize);
                }
            }
        }

        private void RenderNode(PdfGraphics graphics, XmlNode node, PdfSize size)
        {
            // Character data is drawn only by RenderTextSpan through node.Content, so text nodes
            // are never rendered on their own.
            if (node.Type == XmlNodeType.Text)
            {
                return;
            }

            // These subtrees are reached only by reference, through FindReferencedNode or
            // FindClipPath, so they are not drawn where they appear.
            if(node.Name.Value == "defs" ||
               node.Name.Value == "clipPath")
            {
                return;
            }

            // A use element is replaced by the node its xlink:href points at, which is then
            // rendered with its own attributes; the use element's own attributes are not read
            // here, and a reference that resolves to null draws nothing.
            if (node.Name.Value == "use")
            {
                node = SvgHelper.FindReferencedNode(node, m_nameCache.GetName("xlink:href"));
            }

            if (node != null)
            {
                // Begin, render, children, end: a state pushed in the begin step stays in effect
                // for the element and all its descendants and is popped only after the last child.
                BeginElement(graphics, node);

                // Only an svg element returns a different size; its descendants then resolve
                // percentages against that nested viewport.
                size = RenderElement(graphics, node, size);

                // Recursion depth follows the nesting depth of the document.
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    RenderNode(graphics, node.ChildNodes[i], size);
                }

                EndElement(graphics, node);
            }
        }

        private void BeginElement(PdfGraphics graphics, XmlNode node)
        {
            // Dispatch on the local name; names without a case (tspan, for example) get no begin,
            // render or end step, but RenderNode still walks their children.
            string name = node.Name.LocalName;
            switch (name)
            {
                case "svg":
                    BeginSvg(graphics, node);
                    // root element
                    break;
                case "g":
                    BeginGroup(graphics, node);
                    // group element
                    break;
                case "rect":
                    BeginRect(graphics, node);
                    // rectangle element
                    break;
                case "circle":
                    BeginCircle(graphics, node);
                    // circle element
                    break;
                case "ellipse":
                    BeginEllipse(graphics, node);
                    // ellipse element
                    break;
                case "line":
                    BeginLine(graphics, node);
                    // line element
                    break;
                case "polyline":
                case "polygon":
                    // Polyline and polygon share their state handling; only RenderElement tells
                    // them apart.
                    BeginPolyline(graphics, node);
                    // polyline and polygon element
                    break;
                case "path":
                    BeginPath(graphics, node);
                    // path element
                    break;
                case "image":
                    BeginImage(graphics, node);
                    // image element
                    break;
                case "text":
                    BeginText(graphics, node);
                    // text element
                    break;
            }
        }

        private PdfSize RenderElement(PdfGraphics graphics, XmlNode node, PdfSize size)
        {
            // Returns the incoming size unchanged for every element except svg.
            string name = node.Name.LocalName;
            switch (name)
            {
                case "svg":
                    // root element
                    size = RenderSvg(graphics, node, size);
                    break;
                // A group only carries state (transform and clip, set in BeginGroup); it has
                // nothing of its own to draw.
                case "g":
                    // group element
                    break;
                case "rect":
                    // rectangle element
                    RenderRect(graphics, node, size);
                    break;
                case "circle":
                    // circle element
                    RenderCircle(graphics, node);
                    break;
                case "ellipse":
                    // ellipse element
                    RenderEllipse(graphics, node);
                    break;
                case "line":
                    // line element
                    RenderLine(graphics, node);
                    break;
                // The close flag is false, so the last point is not joined back to the first.
                case "polyline":
                    // polyline element
                    RenderPolyline(graphics, node, false);
                    break;
                // The close flag makes the outline return to the first point.
                case "polygon":
                    // polygon element
                    RenderPolyline(graphics, node, true);
                    break;
                case "path":
                    // path element
                    RenderPath(graphics, node);
                    break;
                case "image":
                    // image element
                    RenderImage(graphics, node);
                    break;
                case "text":
                    // text element
                    RenderText(graphics, node, size);
                    break;
            }

            return size;
        }

        private void EndElement(PdfGraphics graphics, XmlNode node)
        {
            // Each case mirrors BeginElement so saves and restores balance: svg and g always
            // restore, the shape cases restore only when SaveElementState pushed a state.
            string name = node.Name.LocalName;
            switch (name)
            {
                case "svg":
                    // root element
                    EndSvg(graphics, node);
                    break;
                case "g":
                    // group element
                    EndGroup(graphics, node);
                    break;
                case "rect":
                    // rectangle element
                    EndRect(graphics, node);
                    break;
                case "circle":
                    // circle element
                    EndCircle(graphics, node);
                    break;
                case "ellipse":
                    // ellipse element
                    EndEllipse(graphics, node);
                    break;
                case "line":
                    // line element
                    EndLine(graphics, node);
                    break;
                case "polyline":
                case "polygon":
                    // polyline and polygon element
                    EndPolyline(graphics, node);
                    break;
                case "path":
                    // path element
                    EndPath(graphics, node);
                    break;
                case "image":
                    // image element
                    EndImage(graphics, node);
                    break;
                case "text":
                    // text element
                    EndText(graphics, node);
                    break;
            }
        }

        private void BeginGroup(PdfGraphics graphics, XmlNode node)
        {
            // A group always pushes a state, even with no transform or clip, and EndGroup always
            // pops it, so the pair stays balanced without consulting m_savedStates.
            graphics.SaveGraphicsState();

            // The transform is multiplied into the current matrix, so it applies to the group's
            // contents on top of every enclosing transform.
            PdfMatrix transformation = SvgHelper.GetTransform(node, m_nameCache.GetName("transform"));

            if (transformation != null)
            {
                graphics.MultiplyTransform(transformation.M11,
                                            transformation.M12,
                                            transformation.M21,
                                            transformation.M22,
                                            transformation.TX,
                                            transformation.TY);
            }

            // The clip is applied after the transform, so clip path coordinates are read in the
            // group's transformed space.
            XmlNode clipPath = SvgHelper.FindClipPath(node, m_nameCache.GetName("clip-path"));
            if (clipPath != null)
            {
                ApplyClipPath(graphics, node, clipPath);
            }
        }

        private void EndGroup(PdfGraphics graphics, XmlNode node)
        {
            graphics.RestoreGraphicsState();
        }

        private void BeginSvg(PdfGraphics graphics, XmlNode node)
        {
            // Pushes the state that EndSvg pops; the clip and the viewBox mapping from RenderSvg
            // are set inside it and undone with it.
            graphics.SaveGraphicsState();

            XmlNode clipPath = SvgHelper.FindClipPath(node, m_nameCache.GetName("clip-path"));
            if (clipPath != null)
            {
                ApplyClipPath(graphics, node, clipPath);
            }
        }

        private PdfSize RenderSvg(PdfGraphics graphics, XmlNode node, PdfSize size)
        {
            // Without width or height attributes the nested viewport takes the parent size passed
            // in.
            double width = SvgHelper.GetLength(node, m_nameCache.GetName("width"), size.Width);
            double height = SvgHelper.GetLength(node, m_nameCache.GetName("height"), size.Height);

            // Clips to the viewport rectangle in the current coordinates, before any viewBox
            // scaling is applied.
            PdfPath clipPath = new PdfPath();
            clipPath.AddRectangle(0, 0, width, height);
            graphics.SetClip(clipPath);


            string viewBox = "";
            bool x = node.Attributes.TryGetValue(m_nameCache.GetName("viewBox"), out viewBox);


            if (viewBox != null)
            {
                string[] parts = viewBox.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Fewer than four viewBox numbers: only the clip applies and the viewport size is
                // returned with no mapping.
                if (parts.Length < 4)
                {
                    return new PdfSize(width, height);
                }

                double x1 = 0;
                bool y = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x1);

                double y1 = 0;
                bool p = double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y1);

                double x2 = 0;
                bool parsedX2 = double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x2);

                double y2 = 0;
                bool parsedY2 = double.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y2);
                x2 += x1;
                y2 += y1;


                // An empty or inverted viewBox leaves the coordinate system unscaled apart from
                // the clip.
                if ((x2 - x1 > 0) && (y2 - y1 > 0))
                {
                    double vbWidth = x2 - x1;
                    double vbHeight = y2 - y1;

                    // True means a non-uniform stretch of the viewBox onto the viewport; it is
                    // cleared as soon as an alignment other than none is found.
                    bool viewPortScaleExternal = true;

                    string preserveAspectRatio = "";
                    bool t = node.Attributes.TryGetValue(m_nameCache.GetName("preserveAspectRatio"), out preserveAspectRatio);
                    // An absent attribute is treated as "xMidYMid", so uniform, centered scaling
                    // is the default here.
                    if (preserveAspectRatio == null)
                    {
                        preserveAspectRatio = "xMidYMid";
                    }

                    // Always true after the default above, so every viewBox goes through alignment
                    // parsing.
                    if (preserveAspectRatio != null)
                    {
                        // Accepted forms are "align", "align meetOrSlice", "defer align" and
                        // "defer align meetOrSlice"; with three or more parts the first is taken
                        // to be defer. "xMinYMin slice" gives align xMinYMin with slice.
                        string[] aspectParts = preserveAspectRatio.Split(' ');

                        string align = "none";
                        string meetOrSlice = "meet";
                        if (aspectParts.Length >= 3)
                        {
                            align = aspectParts[1].Trim();
                            meetOrSlice = aspectParts[2].Trim();
                        }
                        else if (aspectParts.Length == 2)
                        {
                            if (aspectParts[0].Trim() == "defer")
                            {
                                align = aspectParts[1].Trim();
                            }
                            else
                            {
                                align = aspectParts[0].Trim();
                                meetOrSlice = aspectParts[1].Trim();
                            }
                        }
                        else if (aspectParts.Length == 1)
                        {
                            align = aspectParts[0].Trim();
                        }

                        // "none" or an empty alignment leaves the stretch below in place.
                        if ((align != "none") && (align != ""))
                        {
                            viewPortScaleExternal = false;

                            // ratio0 is the viewport aspect, ratio1 the viewBox aspect; modX and
                            // modY are the per-axis scale factors from viewBox to viewport.
                            double ratio0 = width / height;
                            double ratio1 = vbWidth / vbHeight;

                            double modX = width / vbWidth;
                            double modY = height / vbHeight;

                            // A viewBox relatively wider than the viewport means modX < modY: meet
                            // scales by modX and leaves vertical slack, while slice scales by modY
                            // and overflows horizontally.
                            if (ratio1 > ratio0)
                            {
                                if (meetOrSlice == "meet")
                                {
                                    double min = Math.Min(modX, modY);

                                    switch (align)
                                    {
                                        case "xMinYMid":
                                        case "xMidYMid":
                                        case "xMaxYMid":
                                            // Example: viewport 200 by 200, viewBox 100 by 50
                                            // gives modX 2 and modY 4; min is 2, the drawing is
                                            // 100 high, and YMid shifts it down (200 - 100) / 2 =
                                            // 50. The translation comes before the scale, so it is
                                            // in viewport units.
                                            graphics.TranslateTransform(0, ((height - min * vbHeight) / 2));
                                            break;
                                        case "xMinYMax":
                                        case "xMidYMax":
                                        case "xMaxYMax":
                                            graphics.TranslateTransform(0, (height - min * vbHeight));
                                            break;
                                    }

                                    graphics.ScaleTransform(min, min);
                                }
                                else
                                {
                                    // Slice takes the larger factor so the viewport is fully
                                    // covered; the horizontal offset below is negative. With the
                                    // numbers above, max is 4, the drawing is 400 wide, and xMid
                                    // shifts it (200 - 400) / 2 = -100.
                                    double max = Math.Max(modX, modY);

                                    switch (align)
                                    {
                                        case "xMinYMid":
                                        case "xMinYMax":
                                            break;
                                        case "xMinYMin":
                                            break;
                                        case "xMidYMin":
                                        case "xMidYMid":
                                        case "xMidYMax":
                                            graphics.TranslateTransform(((width - max * vbWidth) / 2), 0);
                                            break;
                                        case "xMaxYMin":
                                        case "xMaxYMid":
                                        case "xMaxYMax":
                                            graphics.TranslateTransform((width - max * vbWidth), 0);
                                            break;
                                    }

                                    graphics.ScaleTransform(max, max);
                                }
                            }
                            else
                            {
                                // A viewBox relatively taller than (or as tall as) the viewport:
                                // meet scales by modY with horizontal slack, and slice scales by
                                // modX with vertical overflow.
                                if (meetOrSlice == "meet")
                                {
                                    double min = Math.Min(modX, modY);

                                    switch (align)
                                    {
                                        case "xMinYMin":
                                        case "xMinYMid":
                                        case "xMinYMax":
                                            break;
                                        case "xMidYMin":
                                        case "xMidYMid":
                                        case "xMidYMax":
                                            // Centers the horizontal slack, in viewport units
                                            // because the scale is applied afterwards.
                                            graphics.TranslateTransform(((width - min * vbWidth) / 2), 0);
                                            break;
                                        case "xMaxYMin":
                                        case "xMaxYMid":
                                        case "xMaxYMax":
                                            graphics.TranslateTransform((width - min * vbWidth), 0);
                                            break;
                                    }

                                    graphics.ScaleTransform(min, min);
                                }
                                else
                                {
                                    // Slice covers the viewport with the larger factor, and the
                                    // drawing overflows vertically.
                                    double max = Math.Max(modX, modY);

                                    switch (align)
                                    {
                                        case "xMinYMin":
                                            break;
                                        case "xMidYMin":
                                        case "xMaxYMin":
                                            break;
                                        case "xMinYMid":
                                        case "xMidYMid":
                                        case "xMaxYMid":
                                            // Negative or zero offset that centers the vertical
                                            // overflow.
                                            graphics.TranslateTransform(0, ((height - max * vbHeight) / 2));
                                            break;
                                        case "xMinYMax":
                                        case "xMidYMax":
                                        case "xMaxYMax":
                                            graphics.TranslateTransform(0, ((height - max * vbHeight)));
                                            break;
                                    }

                                    graphics.ScaleTransform(max, max);
                                }
                            }
                        }
                    }

                    // Stretch scales each axis on its own: a 200 by 100 viewport with a 50 by 50
                    // viewBox gets factors 4 and 2.
                    if (viewPortScaleExternal)
                    {
                        graphics.ScaleTransform(width / (x2 - x1), height / (y2 - y1));
                    }
                    // Applied after the scale, so the shift is in viewBox units and maps (min-x,
                    // min-y) onto the viewport origin.
                    graphics.TranslateTransform(-x1, -y1);

                }
            }

            // The viewport size, in the parent's units, is what descendants use for percentage
            // lengths.
            return new PdfSize(width, height);
        }

        private void EndSvg(PdfGraphics graphics, XmlNode node)
        {
            // Pops the state from BeginSvg, undoing the clip and the viewBox mapping together.
            graphics.RestoreGraphicsState();
        }

        private void BeginRect(PdfGraphics graphics, XmlNode node)
        {
            // Pushes a state only when the rect has a transform or a clip-path.
            SaveElementState(graphics, node);
        }

        private void RenderRect(PdfGraphics graphics, XmlNode node, PdfSize size)
        {
            bool hasUnitWidth = false;
            // A percentage flag scales width and x by the viewport width, and height and y by the
            // viewport height: width "25%" with a 400-wide viewport gives 100.
            double width = SvgHelper.GetLength(node, m_nameCache.GetName("width"), 0, out hasUnitWidth);
            if (hasUnitWidth == true)
            {
                width = width * size.Width / 100;
            }

            bool hasUnitHeight = false;
            double height = SvgHelper.GetLength(node, m_nameCache.GetName("height"), 0, out hasUnitHeight);
            if (hasUnitHeight == true)
            {
                height = height * size.Height / 100;
            }

            bool hasUnitX = false;
            double x = SvgHelper.GetLength(node, m_nameCache.GetName("x"), 0, out hasUnitX);
            if (hasUnitX == true)
            {
                x = x * size.Width / 100;
            }

            bool hasUnitY = false;
            double y = SvgHelper.GetLength(node, m_nameCache.GetName("y"), 0, out hasUnitY);
            if (hasUnitY == true)
            {
                y = y * size.Height / 100;
            }

            // Corner radii are read without the percentage handling used for the other four
            // values.
            double rx = SvgHelper.GetLength(node, m_nameCache.GetName("rx"), 0);
            double ry = SvgHelper.GetLength(node, m_nameCache.GetName("ry"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;
            // Stroke and fill are resolved with the rectangle's bounds passed in, even when
            // nothing ends up being drawn.
            SvgHelper.GetStrokeAndFill(node, m_nameCache.GetName("stroke"), m_nameCache.GetName("fill"), new PdfVisualRectangle(x, y, width, height), out pen, out brush);

            // A zero or negative width or height draws nothing.
            if ((width > 0) && (height > 0))
            {
                // A single given radius is copied to the other axis, then each is clamped to half
                // its side: width 40, height 10 and rx 8 give ry 8, then ry is clamped to 5 while
                // rx stays 8.
                if ((rx > 0) || (ry > 0))
                {
                    if (rx <= 0)
                    {
                        rx = ry;
                    }
                    if (ry <= 0)
                    {
                        ry = rx;
                    }

                    if (rx > (width / 2))
                    {
                        rx = width / 2;
                    }

                    if (ry > (height / 2))
                    {
                        ry = height / 2;
                    }

                    // The rounded rectangle call receives corner diameters, hence the doubling.
                    graphics.DrawRoundRectangle(pen, brush, x, y, width, height, rx * 2, ry * 2);
                }
                else
                {
                    graphics.DrawRectangle(pen, brush, x, y, width, height);
                }
            }
        }

        private void EndRect(PdfGraphics graphics, XmlNode node)
        {
            // Pops only if BeginRect pushed.
            RestoreElementState(graphics, node);
        }

        private void BeginCircle(PdfGraphics graphics, XmlNode node)
        {
            SaveElementState(graphics, node);
        }

        private void RenderCircle(PdfGraphics graphics, XmlNode node)
        {
            // No percentage handling; r serves as both half-sizes of the bounding box.
            double x = SvgHelper.GetLength(node, m_nameCache.GetName("cx"), 0);
            double y = SvgHelper.GetLength(node, m_nameCache.GetName("cy"), 0);
            double width = SvgHelper.GetLength(node, m_nameCache.GetName("r"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;
            // The bounding box is the center minus r with side 2r: cx 50, cy 50, r 10 give the box
            // (40, 40, 20, 20).
            SvgHelper.GetStrokeAndFill(node, m_nameCache.GetName("stroke"), m_nameCache.GetName("fill"), new PdfVisualRectangle(x - width, y - width, 2 * width, 2 * width), out pen, out brush);

            // A zero or negative radius draws nothing.
            if (width > 0)
            {
                graphics.DrawEllipse(pen, brush, x - width, y - width, 2 * width, 2 * width);
            }
        }

        private void EndCircle(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private void BeginEllipse(PdfGraphics graphics, XmlNode node)
        {
            SaveElementState(graphics, node);
        }

        private void RenderEllipse(PdfGraphics graphics, XmlNode node)
        {
            double x = SvgHelper.GetLength(node, m_nameCache.GetName("cx"), 0);
            double y = SvgHelper.GetLength(node, m_nameCache.GetName("cy"), 0);
            // rx and ry are the horizontal and vertical half-sizes: cx 0, cy 0, rx 30, ry 10 give
            // the box (-30, -10, 60, 20).
            double width = SvgHelper.GetLength(node, m_nameCache.GetName("rx"), 0);
            double height = SvgHelper.GetLength(node, m_nameCache.GetName("ry"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;
            SvgHelper.GetStrokeAndFill(node, m_nameCache.GetName("stroke"), m_nameCache.GetName("fill"), new PdfVisualRectangle(x - width, y - height, 2 * width, 2 * height), out pen, out brush);

            if (width > 0)
            {
                graphics.DrawEllipse(pen, brush, x - width, y - height, 2 * width, 2 * height);
            }
        }

        private void EndEllipse(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private void BeginLine(PdfGraphics graphics, XmlNode node)
        {
            SaveElementState(graphics, node);
        }

        private void RenderLine(PdfGraphics graphics, XmlNode node)
        {
            double x1 = SvgHelper.GetLength(node, m_nameCache.GetName("x1"), 0);
            double y1 = SvgHelper.GetLength(node, m_nameCache.GetName("y1"), 0);
            double x2 = SvgHelper.GetLength(node, m_nameCache.GetName("x2"), 0);
            double y2 = SvgHelper.GetLength(node, m_nameCache.GetName("y2"), 0);

            // x and y hold the smaller coordinates, while width and height hold the larger ones,
            // so the box size below is larger minus smaller: x1 10 and x2 4 give x 4 and a box
            // width of 6.
            double x = Math.Min(x1, x2);
            double width = Math.Max(x1, x2);

            double y = Math.Min(y1, y2);
            double height = Math.Max(y1, y2);

            PdfPen pen = null;
            PdfBrush brush = null;
            SvgHelper.GetStrokeAndFill(node, m_nameCache.GetName("stroke"), m_nameCache.GetName("fill"), new PdfVisualRectangle(x, y, width - x, height - y), out pen, out brush);

            // Only the pen is used; a line has no fill, and the endpoints keep their order from
            // the document.
            graphics.DrawLine(pen, x1, y1, x2, y2);
        }

        private void EndLine(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private void BeginPolyline(PdfGraphics graphics, XmlNode node)
        {
            SaveElementState(graphics, node);
        }

        private void RenderPolyline(PdfGraphics graphics, XmlNode node, bool close)
        {
            PdfPath path = new PdfPath();

            // A missing points attribute leaves the string empty, so the path has no points.
            string points = "";
            if(node.Attributes.ContainsKey(m_nameCache.GetName("points")) == true)
            {
                points = node.Attributes[m_nameCache.GetName("points")];
            }
            // Commas and any whitespace separate numbers: "0,0 10,0 10,10" becomes six tokens,
            // read as three points.
            string[] allPoints = points.Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            bool start = true;
            // Tokens are taken in pairs; an odd trailing x gets y 0, and a token that fails to
            // parse becomes 0.
            for (int i = 0; i < allPoints.Length; i += 2)
            {
                double x = 0;
                bool x0IsValid = double.TryParse(allPoints[i], NumberStyles.Float, CultureInfo.InvariantCulture, out x);

                double y = 0;
                if (i + 1 < allPoints.Length)
                {
                    bool y0IsValid = double.TryParse(allPoints[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                }
                // The first pair starts the subpath and each later pair adds a straight segment to
                // it.
                if (start)
                {
                    path.StartSubpath(x, y);
                    start = false;
                }
                else
                {
                    path.AddLineTo(x, y);
                }
            }

            if (close == true)
            {
                path.CloseSubpath();
            }


            PdfPen pen = null;
            PdfBrush brush = null;
            // Stroke and fill are resolved against the bounds of the finished path.
            SvgHelper.GetStrokeAndFill(node, m_nameCache.GetName("stroke"), m_nameCache.GetName("fill"), path.Bounds, out pen, out brush);

            graphics.DrawPath(pen, brush, path);
        }

        private void EndPolyline(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private void BeginPath(PdfGraphics graphics, XmlNode node)
        {
            SaveElementState(graphics, node);
        }

        private void RenderPath(PdfGraphics graphics, XmlNode node)
        {
            string strokeOpacity = SvgHelper.GetStyleProperty(node, m_nameCache.GetName("stroke-opacity"));
            double strokeAlpha = 1;
            // GetStyleProperty gives an empty string when the property is absent, which keeps the
            // default alpha of 1.
            if (strokeOpacity.Length > 0)
            {
                bool isPercent = false;
                strokeAlpha = SvgHelper.ParseLength(strokeOpacity, strokeAlpha, out isPercent);

                // Percent values are turned into fractions: "50%" gives 0.5, while a plain "0.5"
                // is used as is.
                if (isPercent == true)
                {
                    strokeAlpha = strokeAlpha / 100;
                }
            }

            string fillOpacity = SvgHelper.GetStyleProperty(node, m_nameCache.GetName("fill-opacity"));
            double fillAlpha = 1;
            if (fillOpacity.Length > 0)
            {
                bool isPercent = false;
                fillAlpha = SvgHelper.ParseLength(fillOpacity, fillAlpha, out isPercent);

                if (isPercent == true)
                {
                    fillAlpha = fillAlpha / 100;
                }
            }

            PdfExtendedGraphicState transparencyState = null;
            // An extended graphics state is built only when some alpha is below 1, so opaque paths
            // add no extra state.
            if ((strokeAlpha < 1) || (fillAlpha < 1))
            {
                transparencyState = new PdfExtendedGraphicState();
                transparencyState.StrokeAlpha = strokeAlpha;
                transparencyState.FillAlpha = fillAlpha;
            }

            PdfPath path = new PdfPath();

            string dString = "";
            if(node.Attributes.ContainsKey(m_nameCache.GetName("d")) == true)
            {
                dString = node.Attributes[m_nameCache.GetName("d")];
            }
            // An empty or missing d returns before anything is drawn; BeginPath and EndPath still
            // run, so the state stays balanced.
            if (dString.Length == 0)
            {
                return;
            }

            PdfPath pathConv = new PdfPath();
            // The d string is parsed into segments of this path.
            ProcessDString(pathConv, dString);

            PdfPen pen = null;
            PdfBrush brush = null;
            SvgHelper.GetStrokeAndFill(node, m_nameCache.GetName("stroke"), m_nameCache.GetName("fill"), pathConv.Bounds, out pen, out brush);

            // The alpha state is wrapped in its own save and restore so it does not reach siblings
            // or later elements.
            if (transparencyState != null)
            {
                graphics.SaveGraphicsState();
                graphics.SetExtendedGraphicState(transparencyState);
            }

            graphics.DrawPath(pen, brush, pathConv);

            if (transparencyState != null)
            {
                graphics.RestoreGraphicsState();
            }
        }

        private void ProcessDString(PdfPath path, string dString)
        {
            // data and comand data containers
            const int InitialDataSize = 256 * 256;
            // Numbers for the current command are collected here; the buffer starts at 65536
            // entries and AppendNumber doubles it when full.
            double[] data = new double[InitialDataSize];
            int posData = 0;

            // '\0' means no command yet; ProcessCommand has no case for it, so numbers collected
            // under it produce nothing.
            char comId = '\0';

            // True while digits of a number are being read; a number is only stored when some
            // delimiter flushes it.
            bool collectNumber = false;

            bool useExponent = false;
            double exponent = 0;

            // A number is built as an integer decValue, with decDiv multiplied by 10 for each
            // fractional digit and then sign applied: "-3.25" gives sign -1, decValue 325, decDiv
            // 100, so -3.25.
            double decValue = 0;
            int sign = 1;

            double decDiv = 1;

            bool decimalPoint = false;

            for (int i = 0; i < dString.Length; i++)
            {
                // A command letter flushes any pending number, runs the previous command with all
                // its buffered numbers, and starts the new command with an empty buffer; so each
                // command is carried out only once the next letter or the end of the string is
                // reached.
                if ((dString[i] == 'M') || (dString[i] == 'm') ||
                    (dString[i] == 'L') || (dString[i] == 'l') ||
                    (dString[i] == 'H') || (dString[i] == 'h') ||
                    (dString[i] == 'V') || (dString[i] == 'v') ||
                    (dString[i] == 'C') || (dString[i] == 'c') ||
                    (dString[i] == 'S') || (dString[i] == 's') ||
                    (dString[i] == 'Q') || (dString[i] == 'q') ||
                    (dString[i] == 'T') || (dString[i] == 't') ||
                    (dString[i] == 'A') || (dString[i] == 'a'))
                {
                    if (collectNumber == true)
                    {
                        decValue = sign * decValue / decDiv;
                        if (useExponent == true)
                        {
                            decValue = exponent * Math.Pow(10, decValue);
                        }
                        AppendNumber(ref data, ref posData, decValue);
                        decValue = 0;
                        sign = 1;
                        decDiv = 1;
                        decimalPoint = false;
                    }
                    collectNumber = false;
                    useExponent = false;

                    ProcessCommand(path, comId, data, posData);

                    comId = dString[i];
                    posData = 0;
                }

                // Z flushes and runs the pending command, closes the subpath, and resets the
                // command to '\0'; numbers after it without a new letter then produce nothing.
                if ((dString[i] == 'Z') || (dString[i] == 'z'))
                {
                    if (collectNumber == true)
                    {
                        decValue = sign * decValue / decDiv;
                        if (useExponent == true)
                        {
                            decValue = exponent * Math.Pow(10, decValue);
                        }
                        AppendNumber(ref data, ref posData, decValue);
                        decValue = 0;
                        sign = 1;
                        decDiv = 1;
                        decimalPoint = false;
                    }
                    collectNumber = false;
                    useExponent = false;

                    ProcessCommand(path, comId, data, posData);

                    posData = 0;
                    comId = '\0';

                    path.CloseSubpath();
                }

                // Whitespace and commas only end a number; they never start a command.
                if ((dString[i] == ' ') || (dString[i] == ',') || (dString[i] == '\t') || (dString[i] == '\r') || (dString[i] == '\n'))
                {
                    if (collectNumber == true)
                    {
                        decValue = sign * decValue / decDiv;
                        if (useExponent == true)
                        {
                            decValue = exponent * Math.Pow(10, decValue);
                        }
                        AppendNumber(ref data, ref posData, decValue);
                        decValue = 0;
                        sign = 1;
                        decDiv = 1;
                        decimalPoint = false;
                    }
                    collectNumber = false;
                    useExponent = false;
                }

                if ((dString[i] >= '0') && (dString[i] <= '9'))
                {
                    // In arcs, slots 3 and 4 of every group of seven are the large-arc and sweep
                    // flags, which may be written without separators. A digit that starts a number
                    // in those slots is stored on its own: "A5 5 0 1010 10" yields 5, 5, 0, 1, 0,
                    // 10, 10.
                    if (((comId == 'A') || (comId == 'a')) && (collectNumber == false) && (decimalPoint == false) && (useExponent == false) && ((posData % 7 == 3) || (posData % 7 == 4)))
                    {
                        AppendNumber(ref data, ref posData, dString[i] - 48);
                        sign = 1;
                    }
                    else
                    {
                        collectNumber = true;
                        // Digits accumulate in decimal; after a decimal point each digit also
                        // increases the divisor.
                        decValue = decValue * 10 + (dString[i] - 48);

                        if (decimalPoint == true)
                        {
                            decDiv = decDiv * 10;
                        }
                    }
                }

                // A minus ends the running number and gives the next one a negative sign, so
                // "10-5" yields 10 and -5; inside an exponent it only sets the exponent's sign.
                if (dString[i] == '-')
                {
                    if ((collectNumber == true) && (useExponent == false))
                    {
                        AppendNumber(ref data, ref posData, sign * decValue / decDiv);
                        decValue = 0;
                        sign = 1;
                        decDiv = 1;
                        decimalPoint = false;
                    }
                    collectNumber = false;
                    sign = -1;
                }

                // 'e' moves the value read so far into exponent as the mantissa; the digits that
                // follow are the power of ten: "1.5e-3" stores 1.5, then reads -3, and the flush
                // computes 1.5 × 10^-3 = 0.0015.
                if (dString[i] == 'e')
                {
                    if (collectNumber == true)
                    {
                        exponent = sign * decValue / decDiv;
                        decValue = 0;
                        sign = 1;
                        decDiv = 1;
                        decimalPoint = false;
                    }
                    collectNumber = false;
                    useExponent = true;
                }

                if (dString[i] == '.')
                {
                    // A second decimal point inside one number starts a new number, so "0.5.5"
                    // yields 0.5 and 0.5; decimalPoint stays true because the new number begins
                    // after a point.
                    if ((collectNumber == true) && (useExponent == false) && (decimalPoint == true))
                    {
                        AppendNumber(ref data, ref posData, sign * decValue / decDiv);
                        decValue = 0;
                        sign = 1;
                        decDiv = 1;
                    }
                    decimalPoint = true;
                    collectNumber = false;
                }
            }

            // The last number in the string has no delimiter after it, so it is flushed here.
            if (collectNumber == true)
            {
                decValue = sign * decValue / decDiv;
                if (useExponent == true)
                {
                    decValue = exponent * Math.Pow(10, decValue);
                }
                AppendNumber(ref data, ref posData, decValue);
                decValue = 0;
                sign = 1;
                decDiv = 1;
                decimalPoint = false;
            }

            // Runs the final command, unless a trailing Z already ran it and emptied the buffer.
            if (posData > 0)
            {
                ProcessCommand(path, comId, data, posData);
            }
        }

        private static void AppendNumber(ref double[] data, ref int posData, double value)
        {
            // data is passed by reference so that the resized array replaces the caller's buffer.
            if (posData >= data.Length)
            {
                Array.Resize(ref data, data.Length * 2);
            }
            data[posData] = value;
            posData++;
        }

        private void ProcessCommand(PdfPath path, char command, double[] data, int param_num)
        {
            switch (command)
            {
                case 'M':
                    // This loop's step equals the count, so it runs only once, for the first pair;
                    // the pairs after it become line segments, so "M 0 0 10 0 10 10" starts at (0,
                    // 0) and draws lines to (10, 0) and (10, 10).
                    for (int i = 0; i < param_num - 1; i = i + param_num)
                    {
                        path.StartSubpath(data[i], data[i + 1]);
                    }
                    for (int i = 2; i < param_num - 1; i = i + 2)
                    {
                        path.AddLineTo(data[i], data[i + 1]);
                    }
                    break;
                case 'm':
                    // Relative form: the first pair moves relative to the current point, and the
                    // pairs after it are relative lines.
                    for (int i = 0; i < param_num - 1; i = i + param_num)
                    {
                        path.RelativeStartSubpath(data[i], data[i + 1]);
                    }
                    for (int i = 2; i < param_num - 1; i = i + 2)
                    {
                        path.RelativeLineTo(data[i], data[i + 1]);
                    }
                    break;
                case 'L':
                    // Pairs are read while a full pair remains; a trailing odd number is ignored.
                    for (int i = 0; i < param_num - 1; i = i + 2)
                    {
                        path.AddLineTo(data[i], data[i + 1]);
                    }
                    break;
                case 'l':
                    for (int i = 0; i < param_num - 1; i = i + 2)
                    {
                        path.RelativeLineTo(data[i], data[i + 1]);
                    }
                    break;
                case 'H':
                    // Each number is an absolute x, and y is read from the current point each
                    // time, so several values draw successive horizontal segments.
                    for (int i = 0; i < param_num; i++)
                    {
                        path.AddLineTo(data[i], path.CurrentPoint.Y);
                    }
                    break;
                case 'h':
                    for (int i = 0; i < param_num; i++)
                    {
                        path.RelativeLineTo(data[i], 0);
                    }
                    break;
                case 'V':
                    // Each number is an absolute y, and x is read from the current point.
                    for (int i = 0; i < param_num; i++)
                    {
                        path.AddLineTo(path.CurrentPoint.X, data[i]);
                    }
                    break;
                case 'v':
                    for (int i = 0; i < param_num; i++)
                    {
                        path.RelativeLineTo(0, data[i]);
                    }
                    break;
                case 'C':
                    // Groups of six (two control points and an end point); an incomplete group at
                    // the end is dropped.
                    for (int i = 0; i < param_num - 5; i = i + 6)
                    {
                        path.AddBezierTo(data[i], data[i + 1], data[i + 2], data[i + 3], data[i + 4], data[i + 5]);
                    }
                    break;
                case 'c':
                    for (int i = 0; i < param_num - 5; i = i + 6)
                    {
                        path.RelativeBezierTo(data[i], data[i + 1], data[i + 2], data[i + 3], data[i + 4], data[i + 5]);
                    }
                    break;
                case 'S':
                    // Groups of four: the second control point and the end point.
                    for (int i = 0; i < param_num - 3; i = i + 4)
                    {
                        path.SmoothBezierTo(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;
                case 's':
                    for (int i = 0; i < param_num - 3; i = i + 4)
                    {
                        path.RelativeSmoothBezierTo(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;
                case 'Q':
                    // Groups of four: one control point and the end point.
                    for (int i = 0; i < param_num - 3; i = i + 4)
                    {
                        path.QuadraticBezierTo(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;
                case 'q':
                    for (int i = 0; i < param_num - 3; i = i + 4)
                    {
                        path.RelativeQuadraticBezierTo(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;
                case 'T':
                    // Groups of two: only the end point.
                    for (int i = 0; i < param_num - 1; i = i + 2)
                    {
                        path.SmoothQuadraticBezierTo(data[i], data[i + 1]);
                    }
                    break;
                case 't':
                    for (int i = 0; i < param_num - 1; i = i + 2)
                    {
                        path.RelativeSmoothQuadraticBezierTo(data[i], data[i + 1]);
                    }
                    break;
                case 'A':
                case 'a':
                    int arcParamNumber = 7;
                    // Integer division drops an incomplete trailing group: 15 numbers give 2 arcs.
                    int arcNumber = param_num / arcParamNumber;

                    double[] p = null;
                    double[] currents = null;
                    PdfPoint e = null;

                    for (int id = 0; id < arcNumber; id++)
                    {
                        double RadiusX = data[arcParamNumber * id];
                        double RadiusY = data[arcParamNumber * id + 1];
                        double Angle = data[arcParamNumber * id + 2];
                        // Any non-zero flag value counts as set.
                        bool Large = (data[arcParamNumber * id + 3] != 0);
                        bool Sweep = (data[arcParamNumber * id + 4] != 0);
                        double EndX = data[arcParamNumber * id + 5];
                        double EndY = data[arcParamNumber * id + 6];


                        // A zero radius on either axis makes the arc a straight line to the given
                        // end point.
                        if ((RadiusX == 0) || (RadiusY == 0))
                        {
                            path.AddLineTo(EndX, EndY);
                        }
                        else
                        {
                            e = new PdfPoint(EndX, EndY);

                            // For the relative form the end point is an offset from the current
                            // point.
                            if (command == 'a')
                            {
                                e.X = path.CurrentPoint.X + e.X;
                                e.Y = path.CurrentPoint.Y + e.Y;
                            }


                            // Of the returned values, the code uses p[0] and p[1] doubled as the
                            // ellipse width and height, p[2] and p[3] as the point it rotates
                            // about, and p[4] and p[5], negated, as start and sweep angles.
                            p = SvgHelper.ArcToCenter(path.CurrentPoint, e, RadiusX, RadiusY, Angle, Large, Sweep);

                            // Reused as the top-left corner of the unrotated ellipse box: p[2] 50,
                            // p[3] 40 with p[0] 10, p[1] 5 give (40, 35) and a 20 by 10 box.
                            EndX = p[2] - p[0];
                            EndY = p[3] - p[1];

                            double width = p[0] * 2;
                            double height = p[1] * 2;

                            double startAngle = -p[4];
                            double sweepAngle = -p[5];

                            // The curves come back as one flat array that the loop below reads in
                            // groups of eight numbers.
                            currents = ContentOperatorWriter.GetArcBezierPoints(EndX, EndY, width, height, startAngle, sweepAngle);

                            // The three matrices rotate the curve points about (p[2], p[3]): move
                            // that point to the origin, rotate by the arc's x-axis angle, move it
                            // back. They are applied one after another to the same array.
                            PdfMatrix transform1 = new PdfMatrix();
                            transform1.Translate(-p[2], -p[3]);
                            transform1.TransformPoints(currents);

                            PdfMatrix transform2 = new PdfMatrix();

                            transform2.Rotate(Angle);

                            transform2.TransformPoints(currents);


                            PdfMatrix transform3 = new PdfMatrix();
                            transform3.Translate(p[2], p[3]);
                            transform3.TransformPoints(currents);

                            // Each group of eight is a start point followed by the three points of
                            // a cubic; the line joins the current point to the arc's start before
                            // the curve is drawn.
                            for (int i = 0; i < currents.Length; i = i + 8)
                            {
                                path.AddLineTo(currents[i], currents[i + 1]);
                                path.AddBezierTo(currents[i + 2], currents[i + 3], currents[i + 4], currents[i + 5], currents[i + 6], currents[i + 7]);
                            }
                        }
                    }
                    break;

            }
        }

        private void EndPath(PdfGraphics graphics, XmlNode node)
        {
            // Pops only if BeginPath pushed.
            RestoreElementState(graphics, node);
        }

        private void BeginImage(PdfGraphics graphics, XmlNode node)
        {
            SaveElementState(graphics, node);
        }

        private void RenderImage(PdfGraphics graphics, XmlNode node)
        {
            double x = SvgHelper.GetLength(node, m_nameCache.GetName("x"), 0);
            double y = SvgHelper.GetLength(node, m_nameCache.GetName("y"), 0);
            // Width and height default to 1 when absent, and no percentage handling is applied.
            double width = SvgHelper.GetLength(node, m_nameCache.GetName("width"), 1);
            double height = SvgHelper.GetLength(node, m_nameCache.GetName("height"), 1);

            // The image is drawn to fill the box unless an alignment below resizes it.
            double currImageWidth = width;
            double currImageHeight = height;

            // This save and restore wrap only the image, separate from the state that BeginImage
            // may have pushed.
            graphics.SaveGraphicsState();
            // Translating to (x, y) lets the clip and the image be placed at the local origin.
            graphics.TranslateTransform(x, y);

            // Clipping to the box cuts off whatever a slice fit makes overflow.
            PdfPath clipPath = new PdfPath();
            clipPath.AddRectangle(0, 0, width, height);
            graphics.SetClip(clipPath);

            // When no image loads, only the translate and clip are applied and nothing is drawn.
            PdfImage image = SvgHelper.LoadImage(node, m_nameCache.GetName("xlink:href"), this.m_basePath);
            if(image != null)
            {
                double decImageWidth = image.Width;
                double decImageHeight = image.Height;

                // Unlike RenderSvg, an absent attribute gets no xMidYMid default here, so the
                // image is stretched to the box.
                string preserveAspectRatio = null;
                bool t = node.Attributes.TryGetValue(m_nameCache.GetName("preserveAspectRatio"), out preserveAspectRatio);

                if (preserveAspectRatio != null)
                {
                    // Same four accepted forms as in RenderSvg, with the first of three parts
                    // taken to be defer.
                    string[] parts = preserveAspectRatio.Split(' ');

                    string align = "none";
                    string meetOrSlice = "meet";
                    if (parts.Length >= 3)
                    {
                        align = parts[1].Trim();
                        meetOrSlice = parts[2].Trim();
                    }
                    else if (parts.Length == 2)
                    {
                        if (parts[0].Trim() == "defer")
                        {
                            align = parts[1].Trim();
                        }
                        else
                        {
                            align = parts[0].Trim();
                            meetOrSlice = parts[1].Trim();
                        }
                    }
                    else if (parts.Length == 1)
                    {
                        align = parts[0].Trim();
                    }

                    if (align != "none")
                    {
                        if (align != "")
                        {
                            // ratio is the image aspect and ratio0 the box aspect.
                            double ratio = decImageWidth / decImageHeight;
                            double ratio0 = width / height;

                            if (meetOrSlice == "meet")
                            {
                                // Meet in a relatively wider box fits the height and leaves
                                // horizontal slack: box 200 by 100, image 100 by 100 gives a 100
                                // by 100 image, and xMid shifts it 50.
                                if (ratio0 > ratio)
                                {
                                    currImageHeight = height;
                                    currImageWidth = currImageHeight * ratio;

                                    switch (align)
                                    {
                                        case "xMinYMin":

                                        case "xMinYMid":

                                        case "xMinYMax":
                                            break;
                                        case "xMidYMin":
                                        case "xMidYMid":
                                        case "xMidYMax":
                                            graphics.TranslateTransform(((width - currImageWidth) / 2), 0);
                                            break;
                                        case "xMaxYMin":
                                        case "xMaxYMid":
                                        case "xMaxYMax":
                                            graphics.TranslateTransform((width - currImageWidth), 0);
                                            break;
                                    }
                                }
                                else
                                {
                                    // Otherwise meet fits the width and leaves vertical slack to
                                    // distribute.
                                    currImageWidth = width;
                                    currImageHeight = currImageWidth / ratio;
                                    switch (align)
                                    {
                                        case "xMinYMin":
                                        case "xMidYMin":
                                        case "xMaxYMin":
                                            break;
                                        case "xMinYMid":
                                        case "xMidYMid":
                                        case "xMaxYMid":
                                            graphics.TranslateTransform(0, ((height - currImageHeight) / 2));
                                            break;
                                        case "xMinYMax":
                                        case "xMidYMax":
                                        case "xMaxYMax":
                                            graphics.TranslateTransform(0, (height - currImageHeight));
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // Slice in a relatively narrower box fits the height, so the width
                                // overflows: box 100 by 200, image 200 by 100 gives 400 by 200,
                                // and xMid shifts it (100 - 400) / 2 = -150.
                                if (ratio0 < ratio)
                                {
                                    currImageHeight = height;
                                    currImageWidth = currImageHeight * ratio;

                                    switch (align)
                                    {
                                        case "xMinYMin":
                                        case "xMinYMid":
                                        case "xMinYMax":
                                            break;
                                        case "xMidYMin":
                                        case "xMidYMid":
                                        case "xMidYMax":
                                            graphics.TranslateTransform(((width - currImageWidth) / 2), 0);
                                            break;
                                        case "xMaxYMin":
                                        case "xMaxYMid":
                                        case "xMaxYMax":
                                            graphics.TranslateTransform((width - currImageWidth), 0);
                                            break;
                                    }
                                }
                                else
                                {
                                    // Otherwise slice fits the width and the height overflows,
                                    // giving negative vertical offsets.
                                    currImageWidth = width;
                                    currImageHeight = currImageWidth / ratio;
                                    switch (align)
                                    {
                                        case "xMinYMin":
                                        case "xMidYMin":
                                        case "xMaxYMin":
                                            break;
                                        case "xMinYMid":
                                        case "xMidYMid":
                                        case "xMaxYMid":
                                            graphics.TranslateTransform(0, ((height - currImageHeight) / 2));
                                            break;
                                        case "xMinYMax":
                                        case "xMidYMax":
                                        case "xMaxYMax":
                                            graphics.TranslateTransform(0, (height - currImageHeight));
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Drawn at the local origin; any alignment offset was already applied through a
                // translation.
                PdfSize size = graphics.DrawImage(image, 0, 0, currImageWidth, currImageHeight);
            }

            // Undoes the translate and clip that this method pushed.
            graphics.RestoreGraphicsState();
        }

        private void EndImage(PdfGraphics graphics, XmlNode node)
        {
            // Pops only if BeginImage pushed.
            RestoreElementState(graphics, node);
        }

        private void BeginText(PdfGraphics graphics, XmlNode node)
        {
            SaveElementState(graphics, node);
        }

        private void RenderText(PdfGraphics graphics, XmlNode node, PdfSize size)
        {
            bool hasUnitX = false;
            // Percent x and y resolve against the viewport passed down the tree.
            double x = SvgHelper.GetLength(node, m_nameCache.GetName("x"), 0, out hasUnitX);
            if (hasUnitX == true)
            {
                x = x * size.Width / 100;
            }

            bool hasUnitY = false;
            double y = SvgHelper.GetLength(node, m_nameCache.GetName("y"), 0, out hasUnitY);
            if (hasUnitY == true)
            {
                y = y * size.Height / 100;
            }

            PdfSize currentSize = new PdfSize(0, 0);
            int i = 0;

            // Each child (text node or span element) is drawn starting where the previous one
            // ended. RenderNode still walks these children afterwards, but text nodes are skipped
            // there and span elements have no case in the dispatchers, so they are drawn only
            // here.
            while (i < node.ChildNodes.Count)
            {
                currentSize = RenderTextSpan(graphics, node.ChildNodes[i], x, y);

                // The returned width covers the span's own x shift plus its text: start x 10, dx 5
                // and 40 of text return 45, so the next span starts at 55; y moves to the previous
                // span's baseline.
                x = x + currentSize.Width;
                y = y + currentSize.Height;

                i++;
            }
        }

        private void EndText(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private PdfSize RenderTextSpan(PdfGraphics graphics, XmlNode node, double x, double y)
        {
            // A span's transform is pushed and popped around that span alone.
            PdfMatrix transformation = SvgHelper.GetTransform(node, m_nameCache.GetName("transform"));
            if (transformation != null)
            {
                graphics.SaveGraphicsState();
                graphics.MultiplyTransform(transformation.M11,
                                            transformation.M12,
                                            transformation.M21,
                                            transformation.M22,
                                            transformation.TX,
                                            transformation.TY);
            }

            PdfSize currentSize = new PdfSize(0, 0);

            double startX = x;
            double startY = y;
            // An explicit x or y on the span replaces the running position, and dx and dy are then
            // added on top.
            x = SvgHelper.GetLength(node, m_nameCache.GetName("x"), x);
            y = SvgHelper.GetLength(node, m_nameCache.GetName("y"), y);

            double dx = SvgHelper.GetLength(node, m_nameCache.GetName("dx"), 0);
            double dy = SvgHelper.GetLength(node, m_nameCache.GetName("dy"), 0);

            x = x + dx;
            y = y + dy;

            string fontSizeString = SvgHelper.GetStyleProperty(node, m_nameCache.GetName("font-size"));
            // Without a font-size the regular font's current Size is used, 10 unless that font was
            // replaced.
            double fontSize = this.m_regularFont.Size;
            if (fontSizeString.Length > 0)
            {
                fontSize = SvgHelper.ParseLength(fontSizeString, fontSize);
            }


            // A zero or negative size draws nothing and returns a zero size, so the running
            // position does not move.
            if (fontSize > 0)
            {
                // Left is kept for a missing or unknown text-anchor.
                PdfStringHorizontalAlign shx = PdfStringHorizontalAlign.Left;

                string p = SvgHelper.GetStyleProperty(node, m_nameCache.GetName("text-anchor"));
                switch (p)
                {
                    case "start":
                        shx = PdfStringHorizontalAlign.Left;
                        break;
                    case "middle":
                        shx = PdfStringHorizontalAlign.Center;
                        break;
                    case "end":
                        shx = PdfStringHorizontalAlign.Right;
                        break;
                }

                PdfStringVerticalAlign shy = PdfStringVerticalAlign.Bottom;

                string p1 = SvgHelper.GetStyleProperty(node, m_nameCache.GetName("dominant-baseline"));
                // dominant-baseline wins; alignment-baseline is consulted only when the former is
                // empty.
                if (p1 == "")
                {
                    p1 = SvgHelper.GetStyleProperty(node, m_nameCache.GetName("alignment-baseline"));
                }
                switch (p1)
                {
                    case "baseline":
                        shy = PdfStringVerticalAlign.Bottom;
                        break;
                    case "middle":
                    case "central":
                        shy = PdfStringVerticalAlign.Middle;
                        break;
                    case "hanging":
                        shy = PdfStringVerticalAlign.Top;
                        break;
                }


                PdfFont font = this.m_regularFont;

                // set the font
                string fontStyle = SvgHelper.GetStyleProperty(node, m_nameCache.GetName("font-style"));
                bool sem_isItalic = ((fontStyle == "italic") || (fontStyle == "oblique"));

                string fontWeight = SvgHelper.GetStyleProperty(node, m_nameCache.GetName("font-weight"));
                // Bold covers the keywords bold and bolder and the numbers 600 to 900; values such
                // as "500" or "normal" stay regular.
                bool sem_isBold = ((fontWeight == "bold") || (fontWeight == "bolder") || (fontWeight == "600") || (fontWeight == "700") || (fontWeight == "800") || (fontWeight == "900"));

                if ((sem_isBold == true) && (sem_isItalic == true))
                {
                    font = this.m_boldItalicFont;
                }
                else if (sem_isBold == true)
                {
                    font = this.m_boldFont;
                }
                else if (sem_isItalic == true)
                {
                    font = this.m_italicFont;
                }

                // The font object is shared, so its size is changed in place for this span and
                // restored afterwards.
                double initFontSize = font.Size;

                font.Size = fontSize;

                string textDecoration = SvgHelper.GetStyleProperty(node, m_nameCache.GetName("text-decoration"));
                // Decorations are set on the shared font and always cleared to false after
                // drawing, whatever they were before.
                switch (textDecoration)
                {
                    case "underline":
                        font.Underline = true;
                        break;
                    case "line-through":
                        font.Strikethrough = true;
                        break;
                }

                PdfPen pen = null;
                PdfBrush brush = null;
                // The bounds passed for stroke and fill use the text width measured at the span's
                // font size and a height equal to the font size.
                SvgHelper.GetStrokeAndFill(node,
                                                  m_nameCache.GetName("stroke"),
                                                  m_nameCache.GetName("fill"),
                                                  new PdfVisualRectangle(x, y, font.CalculateTextWidth(node.Content), fontSize), out pen, out brush);

                PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
                layoutOptions.X = x;
                layoutOptions.Y = y;
                layoutOptions.HorizontalAlign = shx;
                layoutOptions.VerticalAlign = shy;
                PdfStringAppearanceOptions appearanceOptions = new PdfStringAppearanceOptions();

                appearanceOptions.Font = font;
                appearanceOptions.Brush = brush;
                appearanceOptions.Pen = pen;

                // A trailing space is drawn and included in the measured width, so consecutive
                // spans are separated by one space width.
                graphics.DrawString(node.Content + " ", appearanceOptions, layoutOptions);

                double textWitdh = font.CalculateTextWidth(node.Content + " ");
                // Width is how far x moved from the incoming position plus the text width; height
                // is how far y moved.
                currentSize.Width = x - startX + textWitdh;
                currentSize.Height = y - startY;

                font.Size = initFontSize;
                font.Underline = false;
                font.Strikethrough = false;

            }

            // Pops only when this span pushed a state for its transform.
            if (transformation != null)
            {
                graphics.RestoreGraphicsState();
            }


            return currentSize;
        }

        private void SaveElementState(PdfGraphics graphics, XmlNode node)
        {
            PdfMatrix transformation = SvgHelper.GetTransform(node, m_nameCache.GetName("transform"));

            XmlNode clipPath = SvgHelper.FindClipPath(node, m_nameCache.GetName("clip-path"));

            // A state is pushed only when a transform or clip exists, and the node is recorded so
            // the matching end step knows to pop.
            if (transformation != null || clipPath != null)
            {
                graphics.SaveGraphicsState();

                this.m_savedStates[node] = true;
            }

            if (transformation != null)
            {
                // Transform first, then clip, so the clip geometry is read in the element's
                // transformed space.
                graphics.MultiplyTransform(transformation.M11,
                                            transformation.M12,
                                            transformation.M21,
                                            transformation.M22,
                                            transformation.TX,
                                            transformation.TY);

            }

            if (clipPath != null)
            {
                ApplyClipPath(graphics, node, clipPath);
            }
        }

        private void RestoreElementState(PdfGraphics graphics, XmlNode node)
        {
            // Nodes without a recorded save pop nothing. Removing the key lets the same node,
            // reached again through another use element, save and restore again.
            if(this.m_savedStates.ContainsKey(node))
            {
                graphics.RestoreGraphicsState();
                bool x = this.m_savedStates.Remove(node);
            }
        }

        private void ApplyClipPath(PdfGraphics graphics, XmlNode node, XmlNode clipPath)
        {
            XmlNode clipObject = null;

            // Every path and rect child of the clip element is added into this one path; other
            // child kinds are ignored.
            PdfPath path = new PdfPath();



            for (int i = 0; i < clipPath.ChildNodes.Count; i++)
            {
                clipObject = clipPath.ChildNodes[i];
                if (clipObject.Name.Value == "path")
                {
                    string dValue = null;
                    bool x = clipObject.Attributes.TryGetValue(this.m_nameCache.GetName("d"), out dValue);

                    if (dValue != null)
                    {
                        // Each clip child's path data goes into the shared path, and each move
                        // command in it starts a new subpath.
                        ProcessDString(path, dValue);
                    }
                }

                if (clipObject.Name.Value == "rect")
                {
                    double x = SvgHelper.GetLength(clipObject, this.m_nameCache.GetName("x"), 0);
                    double y = SvgHelper.GetLength(clipObject, this.m_nameCache.GetName("y"), 0);
                    double width = SvgHelper.GetLength(clipObject, this.m_nameCache.GetName("width"), 0);
                    double height = SvgHelper.GetLength(clipObject, this.m_nameCache.GetName("height"), 0);
                    double rx = SvgHelper.GetLength(clipObject, this.m_nameCache.GetName("rx"), 0);
                    double ry = SvgHelper.GetLength(clipObject, this.m_nameCache.GetName("ry"), 0);

                    // Same radius rules as RenderRect (copy a missing radius, clamp to half the
                    // side), but with no percentage handling.
                    if ((width > 0) && (height > 0))
                    {
                        if ((rx > 0) || (ry > 0))
                        {
                            if (rx <= 0)
                            {
                                rx = ry;
                            }
                            if (ry <= 0)
                            {
                                ry = rx;
                            }

                            if (rx > (width / 2))
                            {
                                rx = width / 2;
                            }

                            if (ry > (height / 2))
                            {
                                ry = height / 2;
                            }



                            // Corner diameters, as in RenderRect.
                            path.AddRoundRectangle(x, y, width, height, rx * 2, ry * 2);
                        }
                        else
                        {
                            path.AddRectangle(x, y, width, height);
                        }
                    }
                }
            }

            string clipRule = null;
            // clip-rule is taken from the clip element first and otherwise from the clipped
            // element's style.
            bool z = clipPath.Attributes.TryGetValue(this.m_nameCache.GetName("clip-rule"), out clipRule);

            if(clipRule == null)
            {
                clipRule = SvgHelper.GetStyleProperty(node, m_nameCache.GetName("clip-rule"));
            }

            // Only "evenodd" selects even-odd; anything else, including an empty value, uses
            // nonzero winding.
            graphics.SetClip(path, (clipRule == "evenodd") ? (PdfFillMode.EvenOdd) : (PdfFillMode.NonZeroWinding));
        }
    }
}
