/*
 * Renders an SVG document as the drawing commands of a PDF form XObject. The constructors parse
 * the XML through LoadDocument, which also installs four default Helvetica fonts and rejects any
 * document whose root element is not svg. RenderSvgDrawing, or AddConfig, then runs RenderDocument
 * once, guarded by the rendered flag. RenderDocument sizes the form from the root's width, height
 * and viewBox and passes each child to RenderNode, which calls BeginNode, DrawNode, itself on the
 * children, then EndNode, so every save of graphics state in a Begin step must be matched in the
 * End step. Across calls the class shares nameCache for attribute names, checkpointList for the
 * elements whose state must be restored, and the default fonts that text rendering resizes and
 * then resets.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;

namespace MivaFen.Graphics.Svg
{
    /// <summary>
    /// The base form is created at 1 by 1; RenderDocument later replaces its bounding box and
    /// content stream once the drawing's real size is known.
    /// </summary>
    public class PdfSvgDrawing : PdfFormXObject
    {

        /* Standard Fonts */
        PdfFont normalFont;

        /// <summary>
        /// Chosen by SelectFont for bold weights without an italic style.
        /// </summary>
        PdfFont boldFont;

        /// <summary>
        /// Chosen by SelectFont for italic or oblique styles without a bold weight.
        /// </summary>
        PdfFont italicFont;

        /// <summary>
        /// Chosen by SelectFont when the weight is bold and the style italic or oblique.
        /// </summary>
        PdfFont boldItalicFont;

        /* end of Standard Fonts */
        XmlDocument rootNode;

        /// <summary>
        /// Supplies the name objects used as keys for every attribute lookup, both through
        /// node.Attributes and through the NetworkToken helpers.
        /// </summary>
        XmlNameCache nameCache;

        /// <summary>
        /// Set before rendering starts, so the document is drawn into this form at most once,
        /// however many times RenderSvgDrawing or AddConfig is called.
        /// </summary>
        bool rendered;

        /// <summary>
        /// Handed to NetworkToken.CloseConnection together with an image's xlink:href. It ends with
        /// a backslash when the file constructor is used and is null when the stream constructor is
        /// used.
        /// </summary>
        String baseDirectory;
        /// <summary>
        /// Holds each element for which BeginElement saved graphics state. EndElement restores only
        /// for the nodes listed here and then removes them.
        /// </summary>
        Dictionary<XmlNode, bool> checkpointList;

        /// <summary>
        /// Loads the SVG from a file. The stream is closed again when the constructor returns, so
        /// the document must be fully parsed inside LoadDocument.
        /// </summary>
        public PdfSvgDrawing(String fileName): base(1, 1)
        {
            // FileShare.Read allows other readers to open the file at the same time.
            using(FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // A bare file name such as "logo.svg" has an empty directory name, which makes
                // baseDirectory a single backslash.
                this.baseDirectory = Path.GetDirectoryName(fileName) + "\\";
                LoadDocument(stream);
            }
        }

        /// <summary>
        /// Loads the SVG from a caller-supplied stream. The stream is read but not disposed here,
        /// so the caller keeps ownership; with no file path, baseDirectory is null.
        /// </summary>
        public PdfSvgDrawing(Stream stream): base(1, 1)
        {
            LoadDocument(stream);
            this.baseDirectory = null;
        }

        /// <summary>
        /// Reports whether rendering has already been started through AddConfig.
        /// </summary>
        internal bool GenerateClient
        {
            get
            {
                return this.rendered;
            }
        }

        /// <summary>
        /// Prepares every field that rendering depends on and parses the XML. The fonts are created
        /// at size 10 only as a starting value; RenderTextSpan sets each span's own size before
        /// drawing.
        /// </summary>
        void LoadDocument(Stream stream)
        {
            this.normalFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.boldFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
            this.italicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaItalic, 10);
            this.boldItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBoldItalic, 10);

            // A freshly loaded document has not been drawn yet.
            this.rendered = false;
            this.rootNode = new XmlDocument();
            this.rootNode.Load(stream);
            this.nameCache = new XmlNameCache();
            this.checkpointList = new Dictionary<XmlNode, bool>();

            // The check runs after parsing, so an empty document or one whose root has another
            // local name throws ArgumentException, and the object is never constructed.
            if((this.rootNode.Root == null) || (this.rootNode.Root.Name.LocalName != "svg"))
                throw new ArgumentException("<svg> root node is missing.");
        }

        /// <summary>
        /// Replaces the regular text font. Because drawing happens only once, a new font set after
        /// rendering has started is not used.
        /// </summary>
        public PdfFont DefaultRegularFont
        {
            get
            {
                return this.normalFont;
            }
            set
            {
                this.normalFont = value;
            }
        }

        public PdfFont DefaultBoldFont
        {
            get
            {
                return this.boldFont;
            }
            set
            {
                this.boldFont = value;
            }
        }

        public PdfFont DefaultItalicFont
        {
            get
            {
                return this.italicFont;
            }
            set
            {
                this.italicFont = value;
            }
        }

        public PdfFont DefaultBoldItalicFont
        {
            get
            {
                return this.boldItalicFont;
            }
            set
            {
                this.boldItalicFont = value;
            }
        }

        /// <summary>
        /// Draws the document into this form. The id -1 means RenderDocument draws nothing unless a
        /// positive width and height can be derived.
        /// </summary>
        public void RenderSvgDrawing()
        {
            this.AddConfig(-1);
        }

        /// <summary>
        /// Renders once. A positive id lets RenderDocument draw the children even when no positive
        /// size can be derived, though in that case no bounding box is set.
        /// </summary>
        internal void AddConfig(int id)
        {
            if(!this.rendered)
            {
                // The flag is raised before rendering, so a second call does nothing, even if the
                // first one threw part way through.
                this.rendered = true;
                this.RenderDocument(this.rootNode.Root, id);
            }
        }

        /// <summary>
        /// Works out the drawing's size from the root element, sets this form's bounding box, and
        /// maps the viewBox onto it before drawing the children. The viewBox bounds stay 0 when the
        /// attribute is missing or incomplete, so width and height then come only from the
        /// attributes.
        /// </summary>
        void RenderDocument(XmlNode node, int id)
        {
            double xMin = 0, xMax = 0, yMin = 0, yMax = 0;
            bool percentWidthUsed = false;
            bool percentHeightUsed = false;
            // Value 0 is passed as the default; the out flag reports whether the value was given
            // as a percentage, which is then taken relative to the viewBox width.
            double width = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("width"), 0, out percentWidthUsed);
            double height = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("height"), 0, out percentHeightUsed);
            String str = "";
                
            // The lookup leaves str null when there is no viewBox attribute; the null check below
            // relies on that.
            bool hasAttribute = node.Attributes.TryGetValue(this.nameCache.GetName("viewBox"), out str);
            if(str != null)
            {
                // Accepts either spaces or commas between the four numbers, as in "0 0 200 100" or
                // "0,0,200,100"; empty entries from repeated separators are dropped.
                String[] mins = str.Split(new Char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                // With fewer than four numbers the viewBox is ignored and all four bounds stay 0.
                if(mins.Length >= 4)
                {
                    // The third and fourth numbers are a width and a height, so they are added to
                    // the minimums: "10 20 200 100" gives xMin 10, xMax 210, yMin 20, yMax 120.
                    xMin = MivaFen.Uwp.NetworkToken.BatchBuildDrive(mins[0], 0);
                    yMin = MivaFen.Uwp.NetworkToken.BatchBuildDrive(mins[1], 0);
                    xMax = xMin + MivaFen.Uwp.NetworkToken.BatchBuildDrive(mins[2], 0);
                    yMax = yMin + MivaFen.Uwp.NetworkToken.BatchBuildDrive(mins[3], 0);
                }
            }

            // A missing or non-positive width falls back to the viewBox width. A percentage scales
            // the viewBox width, so width="50%" with a viewBox 200 wide gives 100.
            if(width <= 0)
                width = xMax - xMin;
            else if(percentWidthUsed)
                width = width * (xMax - xMin) / 100;

            // Height follows the same rules as width, using the viewBox height.
            if(height <= 0)
                height = yMax - yMin;
            else if(percentHeightUsed)
                height = height * (yMax - yMin) / 100;

            // Rendering proceeds when a positive size is known or when a positive id was passed
            // through AddConfig.
            if(((width > 0) && (height > 0)) || (id > 0))
            {
                // The bounding box and content stream are only replaced when both dimensions are
                // positive; otherwise the 1 by 1 setup from the constructor is kept.
                if((width > 0) && (height > 0))
                {
                    // The form's BBox becomes [0 0 width height] in PDF user units.
                    PdfCosArray bbox = new PdfCosArray(new double[] { 0, 0, width, height });
                    this.contentStreamContainer[PdfNames.BBox] = bbox;
                    // A new PdfBlockStream takes the place of the form's internal stream, and it
                    // is passed with the derived size to SolutionCollection.BatchBuildDrive.
                    this.Graphics.Allocate.InternalStream = new PdfBlockStream();
                    MivaFen.Uwp.SolutionCollection.BatchBuildDrive(this.Graphics.Allocate.InternalStream, 0, 0, width, height, 0);
                }

                // Without a usable viewBox the children are drawn straight into this form, with
                // percentages taken relative to the derived width and height.
                PdfGraphics graphics = this.Graphics;
                PdfSize size = new PdfSize(width, height);

                // With a positive viewBox, the children are drawn into a nested form the size of
                // the viewBox, and this form draws that nested form scaled.
                if(((xMax - xMin) > 0) && ((yMax - yMin) > 0))
                {
                    // The smaller of the two ratios keeps the aspect ratio and fits the whole
                    // viewBox. For width 400, height 100 and a 200 by 100 viewBox, the ratios are
                    // 2 and 1, so the scale is 1.
                    double ctm = Math.Min(width / (xMax - xMin), height / (yMax - yMin));
                    this.Graphics.ScaleTransform(ctm, ctm);
                    // The nested form is drawn at the origin before it is filled. Its graphics are
                    // then used for all children.
                    PdfFormXObject xObject = new PdfFormXObject(xMax - xMin, yMax - yMin);
                    this.Graphics.DrawFormXObject(xObject, 0, 0, xObject.Width, xObject.Height);
                    graphics = xObject.Graphics;
                    // Shifting by the viewBox minimums puts the point (xMin, yMin) at the nested
                    // form's origin.
                    graphics.TranslateTransform(-xMin, -yMin);
                    // Percentages in the children are then taken relative to the viewBox size, not
                    // the outer size.
                    size = new PdfSize(xObject.Width, xObject.Height);
                }

                for(int i = 0; i < node.ChildNodes.Count; ++i)
                {
                    this.RenderNode(graphics, node.ChildNodes[i], size);
                }
            }
        }

        /// <summary>
        /// Walks one XML node and its subtree. Text nodes are skipped because text content is drawn
        /// by RenderText through RenderTextSpan. defs and clipPath subtrees are not drawn in place;
        /// a clipPath is only read when ApplyClipPath handles an element that refers to it.
        /// </summary>
        void RenderNode(PdfGraphics graphics, XmlNode node, PdfSize size)
        {
            if(node.Type == XmlNodeType.Text)
                return;
            if(node.Name.Value == "defs")
                return;
            if(node.Name.Value == "clipPath")
                return;

            // A use element is replaced by the node that NetworkToken.ConnectDatabase returns for
            // its xlink:href. From here on only that node and its own attributes and children are
            // processed, so attributes set on the use element itself play no part.
            if(node.Name.Value == "use")
            {
                node = MivaFen.Uwp.NetworkToken.ConnectDatabase(node, nameCache.GetName("xlink:href"));
            }

            // A use whose reference comes back null draws nothing.
            if(node != null)
            {
                // Begin sets up state, transform and clip. Draw emits the shape and may return a
                // new size for a nested svg. The children are rendered with that size, and End
                // undoes whatever Begin saved.
                BeginNode(graphics, node);
                size = DrawNode(graphics, node, size);
                for(int i = 0; i < node.ChildNodes.Count; ++i)
                {
                    RenderNode(graphics, node.ChildNodes[i], size);
                }
                EndNode(graphics, node);
            }
        }

        /// <summary>
        /// Dispatches on the local name. Names not listed, such as tspan, get no setup here, but
        /// RenderNode still walks their children.
        /// </summary>
        void BeginNode(PdfGraphics graphics, XmlNode node)
        {
            switch(node.Name.LocalName)
            {
                case "svg":
                    BeginSvg(graphics, node);
                    break;
                case "g":
                    BeginGroup(graphics, node);
                    break;
                case "rect":
                    BeginRect(graphics, node);
                    break;
                case "circle":
                    BeginCircle(graphics, node);
                    break;
                case "ellipse":
                    BeginEllipse(graphics, node);
                    break;
                case "line":
                    BeginLine(graphics, node);
                    break;
                case "polyline":
                case "polygon":
                    BeginPolyline(graphics, node);
                    break;
                case "path":
                    BeginPath(graphics, node);
                    break;
                case "image":
                    BeginImage(graphics, node);
                    break;
                case "text":
                    BeginText(graphics, node);
                    break;
            }
        }

        /// <summary>
        /// Only a nested svg changes the size passed on to the children: RenderViewport returns its
        /// width and height. A g element has no drawing step of its own.
        /// </summary>
        PdfSize DrawNode(PdfGraphics graphics, XmlNode node, PdfSize size)
        {
            switch(node.Name.LocalName)
            {
                case "svg":
                    size = RenderViewport(graphics, node);
                    break;
                case "rect":
                    RenderRect(graphics, node, size);
                    break;
                case "circle":
                    RenderCircle(graphics, node);
                    break;
                case "ellipse":
                    RenderEllipse(graphics, node);
                    break;
                case "line":
                    RenderLine(graphics, node);
                    break;
                case "polyline":
                    RenderPolyline(graphics, node, false);
                    break;
                case "polygon":
                    RenderPolyline(graphics, node, true);
                    break;
                case "path":
                    RenderPath(graphics, node);
                    break;
                case "image":
                    RenderImage(graphics, node);
                    break;
                case "text":
                    RenderText(graphics, node, size);
                    break;
            }
            return size;
        }

        /// <summary>
        /// Must cover the same names as BeginNode. svg and g save graphics state unconditionally
        /// and restore it here, while the shape elements restore only when BeginElement recorded a
        /// save.
        /// </summary>
        void EndNode(PdfGraphics graphics, XmlNode node)
        {
            switch(node.Name.LocalName)
            {
                case "svg":
                    EndSvg(graphics, node);
                    break;
                case "g":
                    EndGroup(graphics, node);
                    break;
                case "rect":
                    EndRect(graphics, node);
                    break;
                case "circle":
                    EndCircle(graphics, node);
                    break;
                case "ellipse":
                    EndEllipse(graphics, node);
                    break;
                case "line":
                    EndLine(graphics, node);
                    break;
                case "polyline":
                case "polygon":
                    EndPolyline(graphics, node);
                    break;
                case "path":
                    EndPath(graphics, node);
                    break;
                case "image":
                    EndImage(graphics, node);
                    break;
                case "text":
                    EndText(graphics, node);
                    break;
            }
        }

        /// <summary>
        /// The state is always saved here and always restored in EndGroup, so the group's transform
        /// and clip cover only its subtree.
        /// </summary>
        void BeginGroup(PdfGraphics graphics, XmlNode node)
        {
            graphics.SaveGraphicsState();
            // The transform is multiplied in before the clip is applied, so the clip path's
            // coordinates are read in the group's transformed space.
            PdfMatrix transform = MivaFen.Uwp.NetworkToken.ShowPlugin(node, nameCache.GetName("transform"));
            if(transform != null)
            {
                graphics.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
            }

            // NetworkToken.EnableClient gives the clipPath node that this element refers to, or
            // null when there is none.
            XmlNode clipPathNode = MivaFen.Uwp.NetworkToken.EnableClient(node, nameCache.GetName("clip-path"));
            if(clipPathNode != null)
            {
                ApplyClipPath(graphics, node, clipPathNode);
            }
        }

        /// <summary>
        /// Undoes the save made in BeginGroup, which also drops the group's transform and clip.
        /// </summary>
        void EndGroup(PdfGraphics graphics, XmlNode node)
        {
            graphics.RestoreGraphicsState();
        }

        /// <summary>
        /// Saves state for a nested svg and applies its clip-path. The viewport's own clip and
        /// transform are added later in RenderViewport, inside the same saved state, and EndSvg
        /// removes them together.
        /// </summary>
        void BeginSvg(PdfGraphics graphics, XmlNode node)
        {
            graphics.SaveGraphicsState();

            XmlNode clipPathNode = MivaFen.Uwp.NetworkToken.EnableClient(node, nameCache.GetName("clip-path"));
            if(clipPathNode != null)
            {
                ApplyClipPath(graphics, node, clipPathNode);
            }
        }

        /// <summary>
        /// Sets up a nested svg viewport: it clips to the rectangle from 0,0 to width by height,
        /// then maps the viewBox into that rectangle following preserveAspectRatio. It returns the
        /// viewport size, which the children use for percentages.
        /// </summary>
        PdfSize RenderViewport(PdfGraphics graphics, XmlNode node)
        {

            // Both default to 0, and no percentage flag is read for a nested viewport.
            double width = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("width"), 0);
            double height = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("height"), 0);

            // The clip is set before any viewBox transform, so it is measured in the parent's
            // coordinates.
            PdfPath clipPath = new PdfPath();
            clipPath.AddRectangle(0, 0, width, height);
            graphics.SetClip(clipPath);

            String str = "";
            // A missing attribute leaves str null, and then the viewport has only its clip.
            bool hasAttribute = node.Attributes.TryGetValue(this.nameCache.GetName("viewBox"), out str);
            if(str != null)
            {
                String[] mins = str.Split(new Char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                double xMin = 0, yMin = 0, xMax = 0, yMax = 0;
                bool parsed;
                // double.TryParse sets its out value to 0 when parsing fails, so an unreadable
                // number counts as 0.
                parsed = double.TryParse(mins[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out xMin);
                parsed = double.TryParse(mins[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out yMin);
                parsed = double.TryParse(mins[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out xMax);
                parsed = double.TryParse(mins[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out yMax);
                // As in RenderDocument, the third and fourth numbers are extents and become the
                // maximum bounds.
                xMax += xMin;
                yMax += yMin;

                // A viewBox with zero or negative width or height adds no transform.
                if(((xMax - xMin) > 0) && ((yMax - yMin) > 0))
                {
                    double xDiff = xMax - xMin;
                    double yDiff = yMax - yMin;

                    // Stays true when align is "none" or empty. The viewBox is then stretched on
                    // each axis independently below.
                    bool needsTransform = true;
                    String preserveAspectRatio = "";
                    hasAttribute = node.Attributes.TryGetValue(this.nameCache.GetName("preserveAspectRatio"), out preserveAspectRatio);
                    // With no attribute the default alignment is xMidYMid, with meet.
                    if(preserveAspectRatio == null)
                        preserveAspectRatio = "xMidYMid";
                    if(preserveAspectRatio != null)
                    {
                        // Only spaces separate the tokens. Three tokens are read as "defer align
                        // meetOrSlice". Two tokens are "defer align", or "align meetOrSlice"
                        // otherwise. One token is the align value alone, with meet.
                        String[] preserveAspectRatios = preserveAspectRatio.Split(new Char[] { ' ' });
                        String align = "none";
                        String meetOrSlice = "meet";
                        if(preserveAspectRatios.Length >= 3)
                        {
                            align = preserveAspectRatios[1].Trim();
                            meetOrSlice = preserveAspectRatios[2].Trim();
                        }
                        else if(preserveAspectRatios.Length == 2)
                        {
                            if(preserveAspectRatios[0].Trim() == "defer")
                            {
                                align = preserveAspectRatios[1].Trim();
                            }
                            else
                            {
                                align = preserveAspectRatios[0].Trim();
                                meetOrSlice = preserveAspectRatios[1].Trim();
                            }
                        }
                        else if(preserveAspectRatios.Length == 1)
                        {
                            align = preserveAspectRatios[0].Trim();
                        }

                        // Any align other than "none" or empty scales both axes by the same
                        // factor; the offset is picked from the X or Y part of the align keyword.
                        if(align != "none")
                        {
                            if(align != "")
                            {
                                needsTransform = false;

                                // The two ratios decide which axis limits the scale. When the
                                // viewBox is wider than the viewport, meet is bound by the width
                                // and slice by the height.
                                double viewPortRatio = width / height;
                                double viewBoxRatio = xDiff / yDiff;

                                // Scale factors that would fit each axis exactly. meet uses the
                                // smaller one and slice the larger one.
                                double xScale = width / xDiff;
                                double yScale = height / yDiff;

                                // For a viewport of 200 by 200 and a viewBox of 400 by 100, the
                                // viewBox ratio 4 is larger than 1, xScale is 0.5 and yScale is 2.
                                if(viewBoxRatio > viewPortRatio)
                                {
                                    if(meetOrSlice == "meet")
                                    {
                                        // With the numbers above, the scale is 0.5 and the content
                                        // is 50 high. xMidYMid then shifts it down by (200 - 50) /
                                        // 2 = 75, and the Max variants shift it by 150.
                                        double minScale = Math.Min(xScale, yScale);

                                        // The translation comes before ScaleTransform, so the
                                        // offsets are in viewport units and not in viewBox units.
                                        if(align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
                                        {
                                            graphics.TranslateTransform(0, (height - minScale * yDiff) / 2);
                                        }
                                        else if(align == "xMinYMax" || align == "xMidYMax" || align == "xMaxYMax")
                                        {
                                            graphics.TranslateTransform(0, height - minScale * yDiff);
                                        }

                                        graphics.ScaleTransform(minScale, minScale);
                                    }
                                    else //slice
                                    {
                                        // With the same numbers, slice scales by 2, so the content
                                        // is 800 wide. The xMid variants shift by (200 - 800) / 2
                                        // = -300 and the clip hides the overflow. The xMin
                                        // variants add no shift.
                                        double maxScale = Math.Max(xScale, yScale);

                                        if(align == "xMinYMin" || align == "xMinYMid" || align == "xMinYMax")
                                        {

                                        }
                                        else if(align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
                                        {
                                            graphics.TranslateTransform((width - maxScale * xDiff) / 2, 0);
                                        }
                                        else if(align == "xMaxYMin" || align == "xMaxYMid" || align == "xMaxYMax")
                                        {
                                            graphics.TranslateTransform(width - maxScale * xDiff, 0);
                                        }

                                        graphics.ScaleTransform(maxScale, maxScale);
                                    }
                                }
                                else
                                {
                                    // The viewBox is as tall as or taller than the viewport in
                                    // proportion, so meet leaves horizontal slack and slice
                                    // overflows vertically.
                                    if(meetOrSlice == "meet")
                                    {
                                        // Here only the X part of the align keyword moves the
                                        // content. The xMin cases above keep it at the left edge.
                                        double minScale = Math.Min(xScale, yScale);

                                        if(align == "xMinYMin")
                                        {

                                        }
                                        else if(align == "xMinYMid")
                                        {

                                        }
                                        else if(align == "xMinYMax")
                                        {

                                        }
                                        else if(align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
                                        {
                                            // Centers the scaled viewBox width in the viewport
                                            // width.
                                            graphics.TranslateTransform((width - minScale * xDiff) / 2, 0);
                                        }
                                        else if(align == "xMaxYMin" || align == "xMaxYMid" || align == "xMaxYMax")
                                        {
                                            graphics.TranslateTransform(width - minScale * xDiff, 0);
                                        }

                                        graphics.ScaleTransform(minScale, minScale);
                                    }
                                    else//slice
                                    {
                                        // With slice, the content overflows vertically and the Y
                                        // part of the keyword picks the vertical offset. The YMin
                                        // variants add no shift.
                                        double maxScale = Math.Max(xScale, yScale);

                                        if(align == "xMinYMin" || align == "xMidYMin" || align == "xMaxYMin")
                                        {

                                        }
                                        else if(align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
                                        {
                                            // The offset is negative, which centers the
                                            // overflowing content vertically.
                                            graphics.TranslateTransform(0, (height - maxScale * yDiff) / 2);
                                        }
                                        else if(align == "xMinYMax" || align == "xMidYMax" || align == "xMaxYMax")
                                        {
                                            graphics.TranslateTransform(0, height - maxScale * yDiff);
                                        }

                                        graphics.ScaleTransform(maxScale, maxScale);
                                    }
                                }

                            }
                        }
                    }

                    // A non-uniform stretch: a viewBox of 100 by 50 in a 200 by 200 viewport
                    // scales by 2 on x and 4 on y.
                    if(needsTransform)
                    {
                        graphics.ScaleTransform(width / (xMax - xMin), height / (yMax - yMin));
                    }
                    // This comes after the scaling, so the shift is in viewBox units and moves
                    // (xMin, yMin) to the viewport origin.
                    graphics.TranslateTransform(-xMin, -yMin);
                }
            }
            // The viewport size is returned, not the viewBox size, so child percentages are taken
            // relative to the viewport's width and height.
            return new PdfSize(width, height);
        }

        void EndSvg(PdfGraphics graphics, XmlNode node)
        {
            graphics.RestoreGraphicsState();
        }

        /// <summary>
        /// Saves state and applies transform, opacity and clip only when the rect has one of them;
        /// see BeginElement.
        /// </summary>
        void BeginRect(PdfGraphics graphics, XmlNode node)
        {
            BeginElement(graphics, node);
        }

        /// <summary>
        /// Draws a rect, optionally with rounded corners. Percentages in x, y, width and height are
        /// taken relative to the size passed down from the enclosing viewport.
        /// </summary>
        void RenderRect(PdfGraphics graphics, XmlNode node, PdfSize size)
        {

            // x="10%" in a viewport 300 wide gives 30.
            bool xPercent = false;
            double x = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("x"), 0, out xPercent);
            if(xPercent)
                x = x * size.Width / 100.0;


            bool yPercent = false;
            double y = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("y"), 0, out yPercent);
            if(yPercent)
                y = y * size.Height / 100.0;

            bool widthPercent = false;
            double width = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("width"), 0, out widthPercent);
            if(widthPercent)
                width = width * size.Width / 100.0;

            bool heightPercent = false;
            double height = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("height"), 0, out heightPercent);
            if(heightPercent)
                height = height * size.Height / 100.0;

            // The corner radii are read without percentage handling.
            double rx = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("rx"), 0);
            double ry = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("ry"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;
            // NetworkToken.ClearStub is given the stroke and fill names and the rect's bounds, and
            // returns the pen and brush used below. It runs even when the rect is then skipped for
            // having no area.
            MivaFen.Uwp.NetworkToken.ClearStub(node, this.nameCache.GetName("stroke"), this.nameCache.GetName("fill"), new PdfVisualRectangle(x, y, width, height), out pen, out brush);

            // A width or height of zero or less draws nothing.
            if(width > 0 && height > 0)
            {
                if(rx > 0 || ry > 0)
                {

                    // A missing radius takes the other one's value, so rx="5" alone gives 5 by 5
                    // corners.
                    if(rx <= 0)
                        rx = ry;
                    if(ry <= 0)
                        ry = rx;
                    // Each radius is clamped to half the side: rx 10 on a rect 8 wide becomes 4.
                    if(rx > width / 2)
                        rx = width / 2;
                    if(ry > height / 2)
                        ry = height / 2;

                    // DrawRoundRectangle receives the doubled radii, so rx 4 is passed as 8.
                    graphics.DrawRoundRectangle(pen, brush, x, y, width, height, rx * 2, ry * 2);
                }
                else
                {
                    graphics.DrawRectangle(pen, brush, x, y, width, height);
                }
            }

        }

        void EndRect(PdfGraphics graphics, XmlNode node)
        {
            EndElement(graphics, node);
        }

        void BeginCircle(PdfGraphics graphics, XmlNode node)
        {
            BeginElement(graphics, node);
        }

        /// <summary>
        /// Draws a circle as an ellipse in its bounding square. A radius of zero or less draws
        /// nothing, but ClearStub is still called with the square.
        /// </summary>
        void RenderCircle(PdfGraphics graphics, XmlNode node)
        {

            double cx = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("cx"), 0);
            double cy = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("cy"), 0);
            double r = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("r"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;
            // The bounds run from (cx - r, cy - r) and are 2r wide; with cx 50, cy 40 and r 10 the
            // square starts at 40,30 and is 20 across.
            MivaFen.Uwp.NetworkToken.ClearStub(node, this.nameCache.GetName("stroke"), this.nameCache.GetName("fill"), new PdfVisualRectangle(cx - r, cy - r, 2 * r, 2 * r), out pen, out brush);

            if(r > 0)
            {
                graphics.DrawEllipse(pen, brush, cx - r, cy - r, 2 * r, 2 * r);
            }
        }

        void EndCircle(PdfGraphics graphics, XmlNode node)
        {
            EndElement(graphics, node);
        }

        void BeginEllipse(PdfGraphics graphics, XmlNode node)
        {
            BeginElement(graphics, node);
        }

        /// <summary>
        /// Draws an ellipse in the box from (cx - rx, cy - ry), 2rx wide and 2ry high, after
        /// getting the pen and brush for that box from ClearStub.
        /// </summary>
        void RenderEllipse(PdfGraphics graphics, XmlNode node)
        {

            double cx = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("cx"), 0);
            double cy = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("cy"), 0);
            double rx = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("rx"), 0);
            double ry = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("ry"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;
            MivaFen.Uwp.NetworkToken.ClearStub(node, this.nameCache.GetName("stroke"), this.nameCache.GetName("fill"), new PdfVisualRectangle(cx - rx, cy - ry, 2 * rx, 2 * ry), out pen, out brush);

            if(rx > 0)
            {
                graphics.DrawEllipse(pen, brush, cx - rx, cy - ry, 2 * rx, 2 * ry);
            }
        }

        void EndEllipse(PdfGraphics graphics, XmlNode node)
        {
            EndElement(graphics, node);
        }

        void BeginLine(PdfGraphics graphics, XmlNode node)
        {
            BeginElement(graphics, node);
        }

        /// <summary>
        /// Draws a straight line with the pen only. The brush that ClearStub returns is not passed
        /// to DrawLine.
        /// </summary>
        void RenderLine(PdfGraphics graphics, XmlNode node)
        {
            double x1 = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("x1"), 0);
            double y1 = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("y1"), 0);
            double x2 = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("x2"), 0);
            double y2 = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("y2"), 0);

            // The bounds are normalised, so x1 10 and x2 2 give left 2 and a width of 8, whichever
            // end comes first.
            double left = Math.Min(x1, x2);
            double right = Math.Max(x1, x2);
            double top = Math.Min(y1, y2);
            double bottom = Math.Max(y1, y2);

            PdfPen pen = null;
            PdfBrush brush = null;
            // For a horizontal or vertical line the box has zero height or width.
            MivaFen.Uwp.NetworkToken.ClearStub(node, this.nameCache.GetName("stroke"), this.nameCache.GetName("fill"), new PdfVisualRectangle(left, top, right - left, bottom - top), out pen, out brush);

            graphics.DrawLine(pen, x1, y1, x2, y2);

        }

        void EndLine(PdfGraphics graphics, XmlNode node)
        {
            EndElement(graphics, node);
        }

        void BeginPolyline(PdfGraphics graphics, XmlNode node)
        {
            BeginElement(graphics, node);
        }

        /// <summary>
        /// Builds one subpath from the points attribute and closes it when closed is true, which is
        /// the polygon case. The path's own ClearStub member is passed where the other shapes pass
        /// a bounding rectangle.
        /// </summary>
        void RenderPolyline(PdfGraphics graphics, XmlNode node, bool closed)
        {

            PdfPath path = new PdfPath();
            string pointsString = "";
            // Without a points attribute the string stays empty, the path has no points, and
            // DrawPath still runs on the empty path.
            if(node.Attributes.ContainsKey(nameCache.GetName("points")))
            {
                pointsString = node.Attributes[nameCache.GetName("points")];
            }

            // Tokens are separated by whitespace, and each token is one point in "x,y" form, so
            // "10,20 30,40" gives two points.
            string[] points = pointsString.Split(new Char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            bool firstPoint = true;
            for(int i = 0; i < points.Length; ++i)
            {
                // A token with no comma gives a point whose y is 0.
                string[] pointPair = points[i].Split(new Char[] { ',' });
                double x = 0;
                // A number that fails to parse counts as 0.
                bool parsed = double.TryParse(pointPair[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x);
                double y = 0;
                if(pointPair.Length > 1)
                {
                    parsed = double.TryParse(pointPair[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y);
                }

                // The first point starts the subpath and each later point adds a straight segment.
                if(firstPoint)
                {
                    path.StartSubpath(x, y);
                    firstPoint = false;
                }
                else
                {
                    path.AddLineTo(x, y);
                }
            }
            // Closing adds the segment from the last point back to the first.
            if(closed)
            {
                path.CloseSubpath();
            }

            PdfPen pen = null;
            PdfBrush brush = null;
            MivaFen.Uwp.NetworkToken.ClearStub(node, this.nameCache.GetName("stroke"), this.nameCache.GetName("fill"), path.ClearStub, out pen, out brush);
            graphics.DrawPath(pen, brush, path);
        }


        void EndPolyline(PdfGraphics graphics, XmlNode node)
        {
            EndElement(graphics, node);
        }

        void BeginPath(PdfGraphics graphics, XmlNode node)
        {
            BeginElement(graphics, node);
        }

        /// <summary>
        /// Draws a path from its d attribute. Stroke and fill opacity are wrapped in their own
        /// saved state around DrawPath, on top of anything BeginElement already applied.
        /// </summary>
        void RenderPath(PdfGraphics graphics, XmlNode node)
        {
            // NetworkToken.CleanServer gives an empty string when there is no value, so an empty
            // result keeps opacity 1.
            String sStrokeOpacity = MivaFen.Uwp.NetworkToken.CleanServer(node, this.nameCache.GetName("stroke-opacity"));
            double strokeOpacity = 1;
            if(sStrokeOpacity.Length > 0)
            {
                bool percent = false;
                strokeOpacity = MivaFen.Uwp.NetworkToken.BatchBuildDrive(sStrokeOpacity, strokeOpacity, out percent);
                // A percentage is turned into a fraction: "50%" gives 50, then 0.5.
                if(percent)
                    strokeOpacity /= 100;
            }

            String sFillOpacity = MivaFen.Uwp.NetworkToken.CleanServer(node, this.nameCache.GetName("fill-opacity"));
            double fillOpacity = 1;
            if(sFillOpacity.Length > 0)
            {
                bool percent = false;
                fillOpacity = MivaFen.Uwp.NetworkToken.BatchBuildDrive(sFillOpacity, fillOpacity, out percent);
                if(percent)
                    fillOpacity /= 100;
            }

            PdfExtendedGraphicState extendedGraphicsState = null;
            // An extended graphics state is created only when an opacity is below 1. Values above
            // 1 are passed over in the same way as 1.
            if(strokeOpacity < 1 || fillOpacity < 1)
            {
                extendedGraphicsState = new PdfExtendedGraphicState();
                extendedGraphicsState.StrokeAlpha = strokeOpacity;
                extendedGraphicsState.FillAlpha = fillOpacity;
            }

            // With no d attribute the string stays empty and the method returns before drawing.
            string pathString = "";
            if(node.Attributes.ContainsKey(nameCache.GetName("d")))
            {
                pathString = node.Attributes[nameCache.GetName("d")];
            }

            if(pathString.Length == 0)
                return;

            PdfPath renderingPath = new PdfPath();
            // Parses all of d into one path, including several M subpaths and Z closures.
            ParsePathData(renderingPath, pathString);

            PdfPen pen = null;
            PdfBrush brush = null;
            MivaFen.Uwp.NetworkToken.ClearStub(node, this.nameCache.GetName("stroke"), this.nameCache.GetName("fill"), renderingPath.ClearStub, out pen, out brush);

            // The save and restore limit the alpha values to this one DrawPath call.
            if(extendedGraphicsState != null)
            {
                graphics.SaveGraphicsState();
                graphics.SetExtendedGraphicState(extendedGraphicsState);
            }

            graphics.DrawPath(pen, brush, renderingPath);

            if(extendedGraphicsState != null)
            {
                graphics.RestoreGraphicsState();
            }
        }

        /// <summary>
        /// Parses SVG path data one character at a time and adds segments to path. Each number is
        /// built as an integer in dblv, divided by divider, which gains a factor of ten for each
        /// digit after the point, and multiplied by sign. A number ends at a separator, a command
        /// letter, Z, a '-' or a second point, and is then appended to coords. The numbers for the
        /// current command are flushed through AddPathSegments when the next command or Z starts,
        /// or at the end. For "M10 20.5": 10 is appended at the space, 205 with divider 10 gives
        /// 20.5 at the end, and M gets two numbers.
        /// </summary>
        void ParsePathData(PdfPath path, String data)
        {
            // '\0' means no command is active. Numbers collected before the first letter, or after
            // a Z, reach AddPathSegments with it and draw nothing.
            char command = '\0';
            // The buffer starts with 65536 slots, and AppendCoord doubles it when it fills up.
            double[] coords = new double[65536];
            int pos = 0;

            // number: digits are being collected. scientific: an 'e' has been seen and the digits
            // are the exponent. firstExp: the mantissa read before the 'e'. wasSeparator: a
            // decimal point has been seen in the current number.
            bool number = false;
            bool scientific = false;
            double firstExp = 0;
            double dblv = 0;
            int sign = 1;
            double divider = 1;
            bool wasSeparator = false;

            for(int i = 0; i < data.Length; ++i)
            {
                // Command letters, upper case absolute and lower case relative. 'e' is not in this
                // set, so it can act as the exponent marker further down.
                if(data[i] == 'M' || data[i] == 'm' || data[i] == 'L' || data[i] == 'l' || data[i] == 'H' || data[i] == 'h'
                    || data[i] == 'V' || data[i] == 'v' || data[i] == 'C' || data[i] == 'c' || data[i] == 'S' || data[i] == 's'
                    || data[i] == 'Q' || data[i] == 'q' || data[i] == 'T' || data[i] == 't' || data[i] == 'A' || data[i] == 'a')
                {
                    // The pending number belongs to the previous command, so it is appended before
                    // that command is flushed.
                    if(number)
                    {
                        dblv = sign * dblv / divider;
                        if(scientific)
                            dblv = firstExp * Math.Pow(10, dblv);
                        AppendCoord(ref coords, ref pos, dblv);
                        dblv = 0;
                        sign = 1;
                        divider = 1;
                        wasSeparator = false;
                    }
                    number = false;
                    scientific = false;

                    // Flushes the previous command with its numbers. The first time, command is
                    // '\0' and nothing is added.
                    AddPathSegments(path, command, coords, pos);
                    // The letter becomes the active command and pos goes back to 0, so repeated
                    // number groups after one letter all belong to it.
                    command = data[i];
                    pos = 0;
                }
                else
                {
                    // Z flushes the pending numbers, closes the current subpath and clears the
                    // command, so numbers after Z need a new letter.
                    if(data[i] == 'Z' || data[i] == 'z')
                    {
                        if(number)
                        {
                            dblv = sign * dblv / divider;
                            if(scientific)
                                dblv = firstExp * Math.Pow(10, dblv);
                            AppendCoord(ref coords, ref pos, dblv);
                            dblv = 0;
                            sign = 1;
                            divider = 1;
                            wasSeparator = false;
                        }
                        number = false;
                        scientific = false;

                        // The segments for the command before Z must be added before the subpath
                        // is closed, or the close would come too early.
                        AddPathSegments(path, command, coords, pos);
                        pos = 0;
                        command = '\0';

                        path.CloseSubpath();
                    }
                }

                // Whitespace and commas end a number and carry no further meaning.
                if(data[i] == ' ' || data[i] == ',' || data[i] == '\t' || data[i] == '\n' || data[i] == '\r')
                {
                    if(number)
                    {
                        dblv = sign * dblv / divider;
                        if(scientific)
                            dblv = firstExp * Math.Pow(10, dblv);
                        AppendCoord(ref coords, ref pos, dblv);
                        dblv = 0;
                        sign = 1;
                        divider = 1;
                        wasSeparator = false;
                    }
                    number = false;
                    scientific = false;
                }

                // Digits are accumulated whether or not they follow a point; a point only makes
                // divider grow. After "3.14", dblv is 314 and divider is 100.
                if((data[i] >= '0') && (data[i] <= '9'))
                {
                    number = true;
                    dblv = dblv * 10 + (data[i] - '0');
                    if(wasSeparator)
                        divider = divider * 10;
                }

                // A '-' outside an exponent ends the current number and starts a negative one, so
                // "10-5" gives 10 and -5.
                if(data[i] == '-')
                {
                    // Inside an exponent no number is in progress right after the 'e', so "1e-3"
                    // only sets sign: the digits then make the exponent -3 and the value is 1 *
                    // 10^-3 = 0.001.
                    if(number && !scientific)
                    {
                        AppendCoord(ref coords, ref pos, sign * dblv / divider);
                        dblv = 0;
                        sign = 1;
                        divider = 1;
                        wasSeparator = false;
                    }
                    number = false;
                    // The sign applies to the next number, or to the exponent when it follows an
                    // 'e'.
                    sign = -1;
                }

                // The mantissa collected so far is kept in firstExp, and the digits that follow
                // become the exponent.
                if(data[i] == 'e')
                {
                    if(number)
                    {
                        firstExp = sign * dblv / divider;
                        dblv = 0;
                        sign = 1;
                        divider = 1;
                        wasSeparator = false;
                    }
                    number = false;
                    scientific = true;
                }

                // A point in the middle of a number that already has one ends that number, so
                // "0.5.5" gives 0.5 and 0.5.
                if(data[i] == '.')
                {
                    if(number && !scientific)
                    {
                        // Only a second point ends the number. The first point just sets
                        // wasSeparator and the digits keep adding to dblv.
                        if(wasSeparator)
                        {
                            AppendCoord(ref coords, ref pos, sign * dblv / divider);

                            dblv = 0;
                            sign = 1;
                            divider = 1;
                        }
                    }
                    // number is cleared, but dblv and divider keep their values, so the digits
                    // after the point carry on the same number.
                    wasSeparator = true;
                    number = false;
                }
            }

            // The data can end in the middle of a number, so the final number is appended here.
            if(number)
            {
                dblv = sign * dblv / divider;
                if(scientific)
                    dblv = firstExp * Math.Pow(10, dblv);
                AppendCoord(ref coords, ref pos, dblv);
                dblv = 0;
                sign = 1;
                divider = 1;
                wasSeparator = false;
            }
            // Numbers left at the end are flushed for the last command. A final command letter
            // with no numbers adds nothing.
            if(pos > 0)
                AddPathSegments(path, command, coords, pos);
        }

        /// <summary>
        /// Appends one value to the buffer and moves pos forward. coords is passed by ref because
        /// Array.Resize replaces the array, and the caller has to keep the larger one.
        /// </summary>
        private static void AppendCoord(ref double[] coords, ref int pos, double value)
        {
            // Doubling keeps appends cheap: a full 65536-slot buffer grows to 131072.
            if(pos >= coords.Length)
                Array.Resize(ref coords, coords.Length * 2);
            coords[pos] = value;
            ++pos;
        }

        /// <summary>
        /// Adds segments for one command from its flat list of numbers, reading them in groups of
        /// that command's size. A group left incomplete at the end is ignored: L with 5 numbers
        /// gives two lines.
        /// </summary>
        void AddPathSegments(PdfPath pdfPath, char command, double[] coords, int coordsLength)
        {
            // The first pair starts a new subpath and any later pairs become straight lines, so
            // "M0 0 10 10" is a move and then a line.
            if(command == 'M')
            {
                for(int j = 0; j < coordsLength - 1; j += 2)
                {
                    if(j == 0)
                        pdfPath.StartSubpath(coords[j], coords[j + 1]);
                    else
                        pdfPath.AddLineTo(coords[j], coords[j + 1]);
                }
            }
            else if(command == 'm')
            {
                // In the relative form the first pair goes to PdfPath.SelectLine and later pairs
                // to BatchBuildDrive, the same member that l uses.
                for(int j = 0; j < coordsLength - 1; j += 2)
                {
                    if(j == 0)
                        pdfPath.SelectLine(coords[j], coords[j + 1]);
                    else
                        pdfPath.BatchBuildDrive(coords[j], coords[j + 1]);
                }
            }
            else if(command == 'L')
            {
                for(int j = 0; j < coordsLength - 1; j += 2)
                {
                    pdfPath.AddLineTo(coords[j], coords[j + 1]);
                }
            }
            else if(command == 'l')
            {
                for(int j = 0; j < coordsLength - 1; j += 2)
                {
                    pdfPath.BatchBuildDrive(coords[j], coords[j + 1]);
                }
            }
            else if(command == 'H')
            {
                // H keeps the y of the current point (RemoveProject) and replaces only x, once for
                // each number.
                for(int j = 0; j < coordsLength; ++j)
                {
                    pdfPath.AddLineTo(coords[j], pdfPath.RemoveProject.Y);
                }
            }
            else if(command == 'h')
            {
                // h reuses the member that l uses, with a y of 0.
                for(int j = 0; j < coordsLength; ++j)
                {
                    pdfPath.BatchBuildDrive(coords[j], 0);
                }
            }
            else if(command == 'V')
            {
                for(int j = 0; j < coordsLength; ++j)
                {
                    pdfPath.AddLineTo(pdfPath.RemoveProject.X, coords[j]);
                }
            }
            else if(command == 'v')
            {
                for(int j = 0; j < coordsLength; ++j)
                {
                    pdfPath.BatchBuildDrive(0, coords[j]);
                }
            }
            else if(command == 'C')
            {
                // Each cubic curve takes six numbers: two control points and the end point.
                for(int j = 0; j < coordsLength - 5; j += 6)
                {
                    pdfPath.AddBezierTo(coords[j], coords[j + 1], coords[j + 2], coords[j + 3], coords[j + 4], coords[j + 5]);
                }
            }
            else if(command == 'c')
            {
                for(int j = 0; j < coordsLength - 5; j += 6)
                {
                    pdfPath.UnregisterStub(coords[j], coords[j + 1], coords[j + 2], coords[j + 3], coords[j + 4], coords[j + 5]);
                }
            }
            else if(command == 'S')
            {
                // S, s, Q and q each take four numbers per segment, and T and t take two.
                for(int j = 0; j < coordsLength - 3; j += 4)
                {
                    pdfPath.ReduceComponent(coords[j], coords[j + 1], coords[j + 2], coords[j + 3]);
                }
            }
            else if(command == 's')
            {
                for(int j = 0; j < coordsLength - 3; j += 4)
                {
                    pdfPath.SortImage(coords[j], coords[j + 1], coords[j + 2], coords[j + 3]);
                }
            }
            else if(command == 'Q')
            {
                for(int j = 0; j < coordsLength - 3; j += 4)
                {
                    pdfPath.UncheckAssembly(coords[j], coords[j + 1], coords[j + 2], coords[j + 3]);
                }
            }
            else if(command == 'q')
            {
                for(int j = 0; j < coordsLength - 3; j += 4)
                {
                    pdfPath.RebuildAssembly(coords[j], coords[j + 1], coords[j + 2], coords[j + 3]);
                }
            }
            else if(command == 'T')
            {
                for(int j = 0; j < coordsLength - 1; j += 2)
                {
                    pdfPath.ShowPlugin(coords[j], coords[j + 1]);
                }
            }
            else if(command == 't')
            {
                for(int j = 0; j < coordsLength - 1; j += 2)
                {
                    pdfPath.CleanServer(coords[j], coords[j + 1]);
                }
            }
            else if(command == 'A' || command == 'a')
            {
                // Each arc takes seven numbers: rx, ry, x-axis rotation, large-arc flag, sweep
                // flag, and the end point.
                for(int j = 0; j < coordsLength - 6; j += 7)
                {
                    double rx = coords[j + 0], ry = coords[j + 1], xAxisRotation = coords[j + 2];
                    // Any nonzero flag counts as true.
                    bool largeArcFlag = coords[j + 3] != 0, sweepFlag = coords[j + 4] != 0;
                    double x = coords[j + 5], y = coords[j + 6];

                    // A zero radius turns the arc into a straight line to the end point.
                    if((rx == 0) || (ry == 0))
                    {
                        pdfPath.AddLineTo(x, y);
                        continue;
                    }

                    PdfPoint xy2 = new PdfPoint(x, y);
                    // For the relative form the end point is moved by the current point before
                    // NetworkToken.BuildAction is called.
                    if(command == 'a')
                    {
                        xy2.X = pdfPath.RemoveProject.X + xy2.X;
                        xy2.Y = pdfPath.RemoveProject.Y + xy2.Y;
                    }
                    // BuildAction gets the current point, the absolute end point, the radii, the
                    // rotation and the flags. Items 0 to 5 of its result feed the radii, offsets
                    // and angles below, and items 2 and 3 serve as the pivot for the rotation.
                    double[] info = MivaFen.Uwp.NetworkToken.BuildAction(pdfPath.RemoveProject, xy2, rx, ry, xAxisRotation, largeArcFlag, sweepFlag);
                    x = info[2] - info[0]; y = info[3] - info[1];
                    rx = info[0] * 2; ry = info[1] * 2;
                    double theta = -info[4]; double gamma = -info[5];

                    // The points from SolutionCollection.SelectLine are moved by -info[2],
                    // -info[3], rotated by xAxisRotation, and moved back. This turns them about
                    // that pivot.
                    double[] arcPoints = MivaFen.Uwp.SolutionCollection.SelectLine(x, y, rx, ry, theta, gamma);

                    PdfMatrix ctm2 = new PdfMatrix();
                    ctm2.Translate(-info[2], -info[3]);
                    ctm2.TransformPoints(arcPoints);

                    PdfMatrix ctm1 = new PdfMatrix();
                    ctm1.Rotate(xAxisRotation);
                    ctm1.TransformPoints(arcPoints);

                    PdfMatrix ctm4 = new PdfMatrix();
                    ctm4.Translate(info[2], info[3]);
                    ctm4.TransformPoints(arcPoints);

                    // The points come in groups of eight: a point reached with a straight segment,
                    // then two control points and an end point for a cubic curve.
                    for(int i = 0; i < arcPoints.Length; i += 8)
                    {
                        pdfPath.AddLineTo(arcPoints[i], arcPoints[i + 1]);
                        pdfPath.AddBezierTo(arcPoints[i + 2], arcPoints[i + 3], arcPoints[i + 4],
                            arcPoints[i + 5], arcPoints[i + 6], arcPoints[i + 7]);
                    }
                }
            }
        }

        void EndPath(PdfGraphics graphics, XmlNode node)
        {
            EndElement(graphics, node);
        }

        void BeginImage(PdfGraphics graphics, XmlNode node)
        {
            BeginElement(graphics, node);
        }

        /// <summary>
        /// Draws a referenced image inside the box at x, y, width by height, clipped to that box.
        /// Width and height default to 1, and x and y to 0.
        /// </summary>
        void RenderImage(PdfGraphics graphics, XmlNode node)
        {
            double width = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("width"), 1);
            double height = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("height"), 1);

            double graphWidth = width, graphHeight = height;
            double x = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("x"), 0);
            double y = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("y"), 0);

            // Saved state covers the translation, the clip and the alignment shifts. The restore
            // at the end runs whether or not an image was found.
            graphics.SaveGraphicsState();
            graphics.TranslateTransform(x, y);

            // The clip is set after the move to x, y, so the box starts at the local origin, and
            // slice overflow is cut off at its edges.
            PdfPath clipPath = new PdfPath();
            clipPath.AddRectangle(0, 0, width, height);
            graphics.SetClip(clipPath);

            // NetworkToken.CloseConnection is given the xlink:href and baseDirectory and returns
            // the image, or null. On null only the state save and restore happen.
            PdfImage bmp = MivaFen.Uwp.NetworkToken.CloseConnection(node, this.nameCache.GetName("xlink:href"), this.baseDirectory);
            if(bmp != null)
            {
                double bmpWidth = bmp.Width, bmpHeight = bmp.Height;

                String str = null;
                bool hasAttribute = node.Attributes.TryGetValue(this.nameCache.GetName("preserveAspectRatio"), out str);
                // Unlike a nested svg, a missing preserveAspectRatio gets no default here, so the
                // image is stretched to fill the whole box.
                if(str != null)
                {
                    String[] preserveAspectRatios = str.Split(new Char[] { ' ' });
                    String align = "none";
                    String meetOrSlice = "meet";
                    // Tokens are parsed in the same way as in RenderViewport: "defer align
                    // meetOrSlice", "defer align", "align meetOrSlice", or "align".
                    if(preserveAspectRatios.Length >= 3)
                    {
                        align = preserveAspectRatios[1].Trim();
                        meetOrSlice = preserveAspectRatios[2].Trim();
                    }
                    else if(preserveAspectRatios.Length == 2)
                    {
                        if(preserveAspectRatios[0].Trim() == "defer")
                        {
                            align = preserveAspectRatios[1].Trim();
                        }
                        else
                        {
                            align = preserveAspectRatios[0].Trim();
                            meetOrSlice = preserveAspectRatios[1].Trim();
                        }
                    }
                    else if(preserveAspectRatios.Length == 1)
                    {
                        align = preserveAspectRatios[0].Trim();
                    }

                    // "none" or an empty align leaves graphWidth and graphHeight at the box size,
                    // which stretches the image.
                    if(align != "none")
                    {
                        if(align != "")
                        {
                            // Aspect ratios of the bitmap and of the box. Comparing them decides
                            // whether the height or the width fills the box.
                            double imageRatio = bmpWidth / bmpHeight;
                            double viewPortRatio = width / height;

                            // meet fits the whole image inside the box.
                            if(meetOrSlice == "meet")
                            {
                                // For a 200 by 100 box and a 100 by 100 image, the box ratio 2 is
                                // above 1, so the height fills: 100 high and 100 wide. xMid
                                // centers it with a shift of (200 - 100) / 2 = 50.
                                if(viewPortRatio > imageRatio)
                                {
                                    graphHeight = height;
                                    graphWidth = graphHeight * imageRatio;

                                    if(align == "xMinYMin" || align == "xMinYMid" || align == "xMinYMax")
                                    {

                                    }
                                    else if(align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
                                    {
                                        graphics.TranslateTransform((width - graphWidth) / 2, 0);
                                    }
                                    else if(align == "xMaxYMin" || align == "xMaxYMid" || align == "xMaxYMax")
                                    {
                                        graphics.TranslateTransform(width - graphWidth, 0);
                                    }

                                }
                                else
                                {
                                    graphWidth = width;
                                    graphHeight = graphWidth / imageRatio;

                                    if(align == "xMinYMin" || align == "xMidYMin" || align == "xMaxYMin")
                                    {

                                    }
                                    else if(align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
                                    {
                                        graphics.TranslateTransform(0, (height - graphHeight) / 2);
                                    }
                                    else if(align == "xMinYMax" || align == "xMidYMax" || align == "xMaxYMax")
                                    {
                                        graphics.TranslateTransform(0, height - graphHeight);
                                    }
                                }
                            }
                            else
                            {
                                // slice fills the whole box. For a 100 by 200 box and a square
                                // image, 0.5 < 1, so the image is drawn 200 by 200 and xMid shifts
                                // it by (100 - 200) / 2 = -50; the clip cuts off the rest.
                                if(viewPortRatio < imageRatio)
                                {
                                    graphHeight = height;
                                    graphWidth = graphHeight * imageRatio;

                                    if(align == "xMinYMin" || align == "xMinYMid" || align == "xMinYMax")
                                    {

                                    }
                                    else if(align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
                                    {
                                        graphics.TranslateTransform((width - graphWidth) / 2, 0);
                                    }
                                    else if(align == "xMaxYMin" || align == "xMaxYMid" || align == "xMaxYMax")
                                    {
                                        graphics.TranslateTransform(width - graphWidth, 0);
                                    }
                                }
                                else
                                {
                                    graphWidth = width;
                                    graphHeight = graphWidth / imageRatio;

                                    if(align == "xMinYMin" || align == "xMidYMin" || align == "xMaxYMin")
                                    {

                                    }
                                    else if(align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
                                    {
                                        graphics.TranslateTransform(0, (height - graphHeight) / 2);
                                    }
                                    else if(align == "xMinYMax" || align == "xMidYMax" || align == "xMaxYMax")
                                    {
                                        graphics.TranslateTransform(0, height - graphHeight);
                                    }
                                }
                            }
                        }
                    }
                }

                // The image is drawn at the local origin, after any alignment shift, at the size
                // worked out above.
                PdfSize size = graphics.DrawImage(bmp, 0, 0, graphWidth, graphHeight);
            }

            // Matches the save made before the clip, removing the translation, the clip and the
            // shifts.
            graphics.RestoreGraphicsState();
        }

        void EndImage(PdfGraphics graphics, XmlNode node)
        {
            EndElement(graphics, node);
        }

        void BeginText(PdfGraphics graphics, XmlNode node)
        {
            BeginElement(graphics, node);
        }

        /// <summary>
        /// Draws the spans of a text element one after another, starting at x, y. Percentages are
        /// taken relative to the enclosing viewport size.
        /// </summary>
        void RenderText(PdfGraphics graphics, XmlNode node, PdfSize size)
        {
            bool xPercent = false;
            double x = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("x"), 0, out xPercent);
            if(xPercent)
                x = x * size.Width / 100.0;


            bool yPercent = false;
            double y = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("y"), 0, out yPercent);
            if(yPercent)
                y = y * size.Height / 100.0;

            PdfSize offset = new PdfSize(0, 0);
            // Each child, whether text content or an element such as tspan, is drawn by
            // RenderTextSpan, and the offset it returns moves the start of the next one.
            // RenderNode also visits these children, but text nodes return early and tspan has no
            // case in the dispatch, so each is drawn only here.
            for(int i = 0; i < node.ChildNodes.Count; ++i)
            {
                offset = RenderTextSpan(graphics, node.ChildNodes[i], x, y);
                x = x + offset.Width;
                y = y + offset.Height;
            }

        }

        void EndText(PdfGraphics graphics, XmlNode node)
        {
            EndElement(graphics, node);
        }

        /// <summary>
        /// Draws one span at lastx, lasty, unless its own attributes change the position, and
        /// returns how far the pen moved from the starting point. When there is no positive font
        /// size nothing is drawn and the zero size is returned, so the next span starts at the same
        /// place.
        /// </summary>
        PdfSize RenderTextSpan(PdfGraphics graphics, XmlNode node, double lastx, double lasty)
        {
            // A transform on the span is applied within a saved state.
            PdfMatrix transform = MivaFen.Uwp.NetworkToken.ShowPlugin(node, this.nameCache.GetName("transform"));
            if(transform != null)
            {
                graphics.SaveGraphicsState();
                graphics.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
            }

            PdfSize ret = new PdfSize(0, 0);
            double startx = lastx, starty = lasty;

            // NetworkToken.ReduceComponent is given a null default here. A single x value becomes
            // the absolute start, an empty result is ignored, and several values are kept in
            // multiX for the layout options.
            double[] multiX = MivaFen.Uwp.NetworkToken.ReduceComponent(node, this.nameCache.GetName("x"), null);
            if(multiX != null)
            {
                if(multiX.Length == 0)
                    multiX = null;
                else if(multiX.Length == 1)
                {
                    lastx = multiX[0];
                    multiX = null;
                }
            }

            // y defaults to the current lasty, so a span with no y stays on the current baseline.
            lasty = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("y"), lasty);
            double dx = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("dx"), 0);
            double dy = MivaFen.Uwp.NetworkToken.UnregisterStub(node, this.nameCache.GetName("dy"), 0);

            // dx and dy shift the position relative to any x and y given.
            lastx += dx;
            lasty += dy;

            // The size comes from the font-size value. A missing or non-numeric value leaves 0,
            // and then nothing is drawn.
            String sFontSize = MivaFen.Uwp.NetworkToken.CleanServer(node, this.nameCache.GetName("font-size"));
            double fontSize = 0;

            if(sFontSize.Length > 0)
            {
                fontSize = MivaFen.Uwp.NetworkToken.BatchBuildDrive(sFontSize, fontSize);
            }

            // Everything below draws the span and works out its advance; a span with no size skips
            // all of it.
            if(fontSize > 0)
            {

                // start and a missing value map to Left, middle to Center, and end to Right.
                PdfStringHorizontalAlign hAlign = PdfStringHorizontalAlign.Left;
                String textAlign = MivaFen.Uwp.NetworkToken.CleanServer(node, this.nameCache.GetName("text-anchor"));
                if(textAlign == "start")
                    hAlign = PdfStringHorizontalAlign.Left;
                else if(textAlign == "middle")
                    hAlign = PdfStringHorizontalAlign.Center;
                else if(textAlign == "end")
                    hAlign = PdfStringHorizontalAlign.Right;

                // The default Bottom is used for the baseline. middle and central map to Middle,
                // and hanging maps to Top.
                PdfStringVerticalAlign vAlign = PdfStringVerticalAlign.Bottom;
                String baseLine = MivaFen.Uwp.NetworkToken.CleanServer(node, this.nameCache.GetName("dominant-baseline"));
                // alignment-baseline is read only when dominant-baseline is missing or empty.
                if(baseLine == "")
                    baseLine = MivaFen.Uwp.NetworkToken.CleanServer(node, this.nameCache.GetName("alignment-baseline"));
                if(baseLine == "baseline")
                    vAlign = PdfStringVerticalAlign.Bottom;
                else if(baseLine == "middle" || baseLine == "central")
                    vAlign = PdfStringVerticalAlign.Middle;
                else if(baseLine == "hanging")
                    vAlign = PdfStringVerticalAlign.Top;

                // The shared default font is resized for this span and reset further down, so the
                // same object can serve spans of any size.
                PdfFont font = this.SelectFont(node);
                double oldFontSize = font.Size;
                // The old size is kept so that it can be put back after drawing.
                font.Size = fontSize;

                // Only the exact values underline and line-through are recognised.
                String fontDecoration = MivaFen.Uwp.NetworkToken.CleanServer(node, this.nameCache.GetName("text-decoration"));
                if(fontDecoration == "underline")
                    font.Underline = true;
                else if(fontDecoration == "line-through")
                    font.Strikethrough = true;

                PdfPen pen = null;
                PdfBrush brush = null;
                // The rectangle given to ClearStub starts at the span's position. Its width is the
                // font's DisconnectBookmark result for the text and its height is the font size.
                MivaFen.Uwp.NetworkToken.ClearStub(node, this.nameCache.GetName("stroke"), this.nameCache.GetName("fill"), new PdfVisualRectangle(lastx, lasty, font.DisconnectBookmark(node.Content), fontSize), out pen, out brush);

                PdfStringLayoutOptions stringOptions = new PdfStringLayoutOptions();
                stringOptions.X = lastx;
                stringOptions.SelectBitmap = multiX;
                stringOptions.Y = lasty;
                stringOptions.HorizontalAlign = hAlign;
                stringOptions.VerticalAlign = vAlign;

                PdfStringAppearanceOptions stringAppearance = new PdfStringAppearanceOptions();
                stringAppearance.Font = font;
                stringAppearance.Brush = brush;
                stringAppearance.Pen = pen;

                // A space is added after the text, so consecutive spans are separated by the width
                // of a space.
                graphics.DrawString(node.Content + " ", stringAppearance, stringOptions);

                // The width is measured with the added space, matching what was drawn.
                double width = font.DisconnectBookmark(node.Content + " ");
                // The advance is taken from the original start, so x, dx and the text width are
                // all included. A start at 10, with dx 5 and a width of 40, returns 45, and the
                // next span then starts at 55.
                ret.Width = lastx + width - startx;
                ret.Height = lasty - starty;

                // Size goes back to its old value, but underline and strikethrough are set to
                // false rather than to their earlier values.
                font.Size = oldFontSize;
                font.Underline = false;
                font.Strikethrough = false;
            }

            if(node.Attributes.ContainsKey(this.nameCache.GetName("transform")))
            {
                graphics.RestoreGraphicsState();
            }

            return ret;
        }

        /// <summary>
        /// Common setup for the shape, image and text elements. It saves state only when the
        /// element has a transform, a clip-path, or an opacity other than 1, and records the node
        /// in checkpointList so that EndElement restores only in that case. Opacity is applied
        /// first, then the transform, then the clip, so the clip is read in the transformed
        /// coordinates.
        /// </summary>
        void BeginElement(PdfGraphics graphics, XmlNode node)
        {
            PdfMatrix transform = MivaFen.Uwp.NetworkToken.ShowPlugin(node, this.nameCache.GetName("transform"));
            XmlNode clipPathNode = MivaFen.Uwp.NetworkToken.EnableClient(node, this.nameCache.GetName("clip-path"));


            // opacity stands in when stroke-opacity gives exactly 1, and the same holds for
            // fill-opacity below. opacity="0.5" with neither of the others set makes both alpha
            // values 0.5.
            double opacity = MivaFen.Uwp.NetworkToken.ToggleView(node, this.nameCache.GetName("stroke-opacity"));
            if(opacity == 1)
                opacity = MivaFen.Uwp.NetworkToken.ToggleView(node, this.nameCache.GetName("opacity"));
            double fillopacity = MivaFen.Uwp.NetworkToken.ToggleView(node, this.nameCache.GetName("fill-opacity"));
            if(fillopacity == 1)
                fillopacity = MivaFen.Uwp.NetworkToken.ToggleView(node, this.nameCache.GetName("opacity"));

            // Elements without any of these effects draw in the caller's state, with no extra
            // save.
            if(transform != null || clipPathNode != null || opacity != 1 || fillopacity != 1)
            {
                graphics.SaveGraphicsState();
                // Keyed by the node itself, so EndElement knows whether this node's Begin step
                // saved state.
                this.checkpointList[node] = true;
            }

            // Only the alpha values that differ from 1 are set on the extended graphics state.
            if(opacity != 1 || fillopacity != 1)
            {
                PdfExtendedGraphicState extendedGraphicsState = new PdfExtendedGraphicState();
                if(opacity != 1)
                    extendedGraphicsState.StrokeAlpha = opacity;
                if(fillopacity != 1)
                    extendedGraphicsState.FillAlpha = fillopacity;
                graphics.SetExtendedGraphicState(extendedGraphicsState);
            }

            // The element's transform is multiplied into the current matrix, so it adds to the
            // transforms of enclosing groups and viewports.
            if(transform != null)
            {
                graphics.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
            }

            // The clip is applied last, in the element's own coordinate space.
            if(clipPathNode != null)
            {
                ApplyClipPath(graphics, node, clipPathNode);
            }
        }

        /// <summary>
        /// Restores state only for nodes that BeginElement recorded, keeping saves and restores in
        /// step.
        /// </summary>
        void EndElement(PdfGraphics graphics, XmlNode node)
        {
            if(checkpointList.ContainsKey(node))
            {
                graphics.RestoreGraphicsState();

                // Removing the entry lets the same node be processed again, for example when
                // another use element refers to it, with a new record.
                bool removed = checkpointList.Remove(node);
            }
        }

        /// <summary>
        /// Builds one clipping path from the children of a clipPath element and applies it to the
        /// current graphics state. Only path and rect children add to the path; other children are
        /// skipped.
        /// </summary>
        void ApplyClipPath(PdfGraphics graphics, XmlNode node, XmlNode clipPathNode)
        {
            XmlNode clipPathChildNode = null;

            // All children are added to this one path, and it is applied once at the end.
            PdfPath clipPath = new PdfPath();

            for(int i = 0; i < clipPathNode.ChildNodes.Count; ++i)
            {
                clipPathChildNode = clipPathNode.ChildNodes[i];
                // The d data is parsed into the shared clip path, so several path children become
                // subpaths of one clip.
                if(clipPathChildNode.Name.Value == "path")
                {
                    string pathString = null;
                    clipPathChildNode.Attributes.TryGetValue(this.nameCache.GetName("d"), out pathString);
                    if(pathString != null)
                    {
                        ParsePathData(clipPath, pathString);

                    }
                }

                // A clip rect follows the same rules as RenderRect, including the radius defaults
                // and clamping, but without percentages, and with nothing added when it has no
                // area.
                if(clipPathChildNode.Name.Value == "rect")
                {

                    double x = MivaFen.Uwp.NetworkToken.UnregisterStub(clipPathChildNode, this.nameCache.GetName("x"), 0);
                    double y = MivaFen.Uwp.NetworkToken.UnregisterStub(clipPathChildNode, this.nameCache.GetName("y"), 0);
                    double width = MivaFen.Uwp.NetworkToken.UnregisterStub(clipPathChildNode, this.nameCache.GetName("width"), 0);
                    double height = MivaFen.Uwp.NetworkToken.UnregisterStub(clipPathChildNode, this.nameCache.GetName("height"), 0);
                    double rx = MivaFen.Uwp.NetworkToken.UnregisterStub(clipPathChildNode, this.nameCache.GetName("rx"), 0);
                    double ry = MivaFen.Uwp.NetworkToken.UnregisterStub(clipPathChildNode, this.nameCache.GetName("ry"), 0);

                    // A rect with zero or negative width or height adds nothing to the clip.
                    if(width > 0 && height > 0)
                    {
                        if(rx > 0 || ry > 0)
                        {
                            if(rx <= 0)
                                rx = ry;
                            if(ry <= 0)
                                ry = rx;
                            if(rx > width / 2)
                                rx = width / 2;
                            if(ry > height / 2)
                                ry = height / 2;

                            // The rounded rectangle gets doubled radii, as in RenderRect.
                            clipPath.AddRoundRectangle(x, y, width, height, rx * 2, ry * 2);
                        }
                        else
                        {
                            clipPath.AddRectangle(x, y, width, height);
                        }

                    }
                }
            }

            // clip-rule is taken first from the clipPath element itself.
            String clipRule = null;
            bool hasClipRule = clipPathNode.Attributes.TryGetValue(this.nameCache.GetName("clip-rule"), out clipRule);

            // When the clipPath has no clip-rule, the value read through CleanServer from the
            // referencing element is used instead.
            if(clipRule == null)
            {
                clipRule = MivaFen.Uwp.NetworkToken.CleanServer(node, this.nameCache.GetName("clip-rule"));
            }

            // Only "evenodd" selects even-odd; anything else, including an empty value, clips with
            // the nonzero rule.
            graphics.SetClip(clipPath, (clipRule == "evenodd" ? PdfFillMode.EvenOdd : PdfFillMode.Nonzero));

        }

        /// <summary>
        /// Picks one of the four default fonts from font-style and font-weight alone. The font
        /// family is not read.
        /// </summary>
        PdfFont SelectFont(XmlNode node)
        {
            PdfFont font = this.normalFont;

            String fontStyle = MivaFen.Uwp.NetworkToken.CleanServer(node, this.nameCache.GetName("font-style"));
            // oblique is treated in the same way as italic.
            bool italic = (fontStyle == "italic" || fontStyle == "oblique");

            String fontWeight = MivaFen.Uwp.NetworkToken.CleanServer(node, this.nameCache.GetName("font-weight"));
            // Bold means bold, bolder, or a numeric weight from 600 to 900. normal, lighter and
            // 100 to 500 keep the regular face.
            bool bold = (fontWeight == "bold" || fontWeight == "bolder" || fontWeight == "600" || fontWeight == "700" || fontWeight == "800" || fontWeight == "900");
            if(bold && italic)
            {
                font = this.boldItalicFont;
            }
            else if(bold)
            {
                font = this.boldFont;
            }
            else if(italic)
            {
                font = this.italicFont;
            }

            return font;
        }

    }
}
