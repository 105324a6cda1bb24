/*
 * Turns a parsed SVG document into PDF drawing operations on this form XObject's graphics. Init
 * loads the XML and checks the root, and RenderDrawingsInternal runs only once. RenderElement
 * sizes the form from the root's width, height and viewBox, then walks the tree. Each child goes
 * through RenderElementInternal, which brackets the element between BeginElement and EndElement,
 * so a saved graphics state, transform, clip or opacity covers the element and all its
 * descendants. Between those two calls RenderElementContent draws the shape, and path data is
 * turned into PdfPath segments by ParsePathData and BuildPath. The default fonts, the XmlNameCache
 * and groupStateMap are shared by all of these calls during one render.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Svg
{
    /// <summary>
    /// Represents an SVG graphics. Could be used similar to PdfGraphics.
    /// </summary>
    public class PdfSvgDrawing : PdfFormXObject
    {
        /// <summary>
        /// Parsed SVG tree; Init loads it and RenderElement starts from its Root.
        /// </summary>
        private XmlDocument xmlDocument;
        /// <summary>
        /// Supplies the attribute name keys passed to every attribute lookup; one cache serves the
        /// whole render.
        /// </summary>
        private XmlNameCache xmlNameCache;
        /// <summary>
        /// Set on the first render request so the tree is drawn into the graphics at most once per
        /// instance.
        /// </summary>
        private bool renderCompleted;
        /// <summary>
        /// Holds the shape nodes whose BeginShapeElement saved a graphics state. EndElement
        /// restores only for nodes found here and then removes them, which keeps saves and restores
        /// paired. Only the presence of a key matters.
        /// </summary>
        private Dictionary<XmlNode, bool> groupStateMap;
        /// <summary>
        /// Directory of the SVG file with a trailing slash, or null for the stream constructor; it
        /// is handed to SvgUtils.LoadImage when an image element is drawn.
        /// </summary>
        private string folder;
        /// <summary>
        /// Fonts picked by GetMergedFont by weight and style. Text rendering changes the picked
        /// object's Size, Underline and Strikethrough while drawing and then resets them.
        /// </summary>
        private PdfFont defaultRegularFont;
        private PdfFont defaultBoldFont;
        private PdfFont defaultItalicFont;
        private PdfFont defaultBoldItalicFont;

        /// <summary>
        /// Create an svg drawing.
        /// </summary>
        /// <param name="fileName">The path of the SVG file.</param>
        public PdfSvgDrawing(string fileName)
            : base(1, 1)
        {
            // The file is opened read-only with shared read access. It is closed when Init returns
            // or throws, since Init loads the whole document into memory.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // A slash is appended to the directory. For a bare file name GetDirectoryName
                // gives an empty string, so folder becomes just the slash.
                folder = System.IO.Path.GetDirectoryName(fileName) + "/";
                this.Init(fs);
            }
        }

        /// <summary>
        /// Create an svg drawing.
        /// </summary>
        /// <param name="stream">The stream that contains the SVG document.</param>
        public PdfSvgDrawing(Stream stream)
            : base(1, 1)
        {
            // The caller keeps ownership of the stream: Init reads it, but it is not closed here.
            // Images get a null folder.
            this.Init(stream);
            this.folder = null;
        }

        #region //  internal properties
        
        internal bool RenderFinished
        {
            // True once rendering has started, even if it then threw, because the flag is set
            // before the tree is walked.
            get { return renderCompleted; }
        }

        #endregion
        /// <summary>
        /// Init the members
        /// </summary>
        /// <param name="stream">The stream that contains the SVG document.</param>
        private void Init(Stream stream)
        {
            // Each drawing creates its own four Helvetica fonts at size 10, so changing one
            // instance's fonts does not touch another instance's.
            defaultRegularFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.defaultBoldFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
            this.defaultItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaItalic, 10);
            this.defaultBoldItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBoldItalic, 10);
            this.renderCompleted = false;
            this.xmlDocument = new XmlDocument();
            this.xmlDocument.Load(stream);
            this.xmlNameCache = new XmlNameCache();
            this.groupStateMap = new Dictionary<XmlNode, bool>();

            // Only a document whose root element has the local name svg is accepted. A missing
            // root or any other root throws ArgumentException, so later steps can assume Root is
            // an svg element.
            if (xmlDocument.Root == null || xmlDocument.Root.Name.LocalName != "svg")
            {
                throw new ArgumentException("Invalid SVG file.");
            }
        }

        /// <summary>
        /// The default regular font, the default is Helvetica, size 10.
        /// </summary>
        public PdfFont DefaultRegularFont
        {
            // Setting a default font replaces the object that GetMergedFont hands to text
            // rendering. That object is changed during each text span and ends with its original
            // Size, but with Underline and Strikethrough set to false.
            set
            {
                defaultRegularFont = value;
            }
            get
            {
                return defaultRegularFont;
            }
        }

        /// <summary>
        /// The default bold font, the default is Helvetica-Bold, size 10.
        /// </summary>
        public PdfFont DefaultBoldFont
        {
            set
            {
                defaultBoldFont = value;
            }
            get
            {
                return defaultBoldFont;
            }
        }

        /// <summary>
        /// The default italic font, the default is Helvetica-Italic, size 10.
        /// </summary>
        public PdfFont DefaultItalicFont
        {
            set
            {
                defaultItalicFont = value;
            }
            get
            {
                return defaultItalicFont;
            }
        }


        /// <summary>
        /// The default bold italic font, the default is Helvetica-BoldItalic, size 10.
        /// </summary>
        public PdfFont DefaultBoldItalicFont
        {
            set
            {
                defaultBoldItalicFont = value;
            }
            get
            {
                return defaultBoldItalicFont;
            }
        }

        #region //  public methods

        /// <summary>
        /// Render the drawing on the internal PdfGraphics.
        /// </summary>
        public void RenderSvgDrawing()
        {
            // Passes level -1, so RenderElement draws only when the root yields a positive width
            // and height. A root with neither a size nor a viewBox produces nothing.
            this.RenderDrawingsInternal(-1);
        }

        #endregion

        #region //  base
        /// <summary>
        /// render the drawing at the level.
        /// </summary>
        /// <param name="level">The nesting level of the drawing.</param>
        internal void RenderDrawingsInternal(int level)
        {
            // Guarded so repeated calls do nothing. The flag is raised before RenderElement, so a
            // failure part way through also blocks a second attempt.
            if (!this.renderCompleted)
            {
                this.renderCompleted = true;
                RenderElement(this.xmlDocument.Root, level);
            }
        }

        #endregion

        #region //  first pass
        /// <summary>
        /// Lays out the root svg element. It resolves the output size, sets the form's bounding box
        /// and clip, installs the viewBox scaling, and then renders each child with
        /// RenderElementInternal. The root itself never goes through BeginElement or EndElement, so
        /// no state is saved around it.
        /// </summary>
        private void RenderElement(XmlNode node, int level)
        {
            double width = 0;
            double height = 0;
            double x = 0;
            double y = 0;
            double x1 = 0;
            double y1 = 0;
            bool hpercentage = false;
            bool vpercentage = false;

            // Width and height may be percentages. Those flags are resolved below against the
            // viewBox extent, not against any outer container.
            width = SvgUtils.GetLength(node, this.xmlNameCache.GetName("width"), 0, out hpercentage);
            height = SvgUtils.GetLength(node, this.xmlNameCache.GetName("height"), 0, out vpercentage);
            string viewbox = "";
            // A missing viewBox leaves viewbox null and x, y, x1 and y1 all at 0, so the viewBox
            // extent is zero.
            bool got_box = node.Attributes.TryGetValue(this.xmlNameCache.GetName("viewBox"), out viewbox);
            if (viewbox != null)
            {
                // viewBox numbers may be separated by spaces, commas or both, and fewer than four
                // numbers are ignored. Example: "10 20 300 150" gives x=10, y=20, x1=310, y1=170.
                var parts = viewbox.Split(new char[]{' ', ','}, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 4)
                {
                    x = SvgUtils.ParseLength(parts[0], 0);
                    y = SvgUtils.ParseLength(parts[1], 0);
                    x1 = x + SvgUtils.ParseLength(parts[2], 0);
                    y1 = y + SvgUtils.ParseLength(parts[3], 0);
                }
            }

            // A non-positive width falls back to the viewBox width, and a percentage scales it.
            // Example: width="50%" with viewBox "0 0 200 100" gives 50*200/100 = 100. Height
            // follows the same rule below.
            if (width <= 0)
            {
                width = x1 - x;
            }
            else if (hpercentage)
            {
                width = width * (x1 - x) / 100;
            }

            if (height <= 0)
            {
                height = y1 - y;
            }
            else if (vpercentage)
            {
                height = height * (y1 - y) / 100;
            }

            // With level -1 from RenderSvgDrawing the second test never holds, so both sizes must
            // be positive. A positive level lets a drawing without a size still render its
            // children.
            if ((width > 0 && height > 0) || level > 0)
            {
                PdfGraphics pageGraphics;
                PdfSize size;
                if (width > 0 && height > 0)
                {
                    // BBox is written into the form's dictionary, and the content stream is
                    // replaced by a new block stream so the clip rectangle is its first operator.
                    // Anything drawn outside 0..width by 0..height is cut off.
                    var bbox = new PdfCosArray(new double[] { 0, 0, width, height });
                    this.contentStreamContainer[PdfNames.BBox] = bbox;
                    this.Graphics.ContentWriter.InternalStream = new PdfBlockStream();
                    ContentStreamUtils.AppendClipRectangle(this.Graphics.ContentWriter.InternalStream, 0, 0, width, height, 0);
                }
                pageGraphics = this.Graphics;
                size = new PdfSize(width, height);
                // With a usable viewBox the content is scaled uniformly by the smaller ratio, so
                // the whole viewBox fits and keeps its aspect. Example: width 100, height 100 and
                // viewBox 0 0 200 50 give min(0.5, 2) = 0.5.
                if (x1 - x > 0 && y1 - y > 0)
                {
                    double ratio = Math.Min(width / (x1 - x), height / (y1 - y));
                    this.Graphics.ScaleTransform(ratio, ratio);
                    // An inner form the size of the viewBox is placed at the origin under that
                    // scale. Its graphics are translated by -x, -y so viewBox coordinates start at
                    // its origin, and the children are drawn into it afterwards.
                    var formXObject = new PdfFormXObject(x1 - x, y1 - y);
                    this.Graphics.DrawFormXObject(formXObject, 0, 0, formXObject.Width, formXObject.Height);
                    pageGraphics = formXObject.Graphics;
                    pageGraphics.TranslateTransform(-x, -y);
                    // Percentages in children resolve against the viewBox size when there is one,
                    // otherwise against the output size.
                    size = new PdfSize(formXObject.Width, formXObject.Height);
                }

                for (int i = 0; i < node.ChildNodes.Count; ++i)
                    RenderElementInternal(pageGraphics, node.ChildNodes[i], size);
            }
        }

        /// <summary>
        /// Renders one node and its subtree. The order Begin, content, children, End means a
        /// transform or clip set in BeginElement applies to the element and all its descendants and
        /// is undone only after them.
        /// </summary>
        private void RenderElementInternal(PdfGraphics pdfGraphics, XmlNode svgElement, PdfSize rootSize)
        {
            // Text nodes draw nothing in the tree walk; text content is read by RenderTextSpanG
            // through its parent.
            if (svgElement.Type == XmlNodeType.Text)
                return;

            // Definition containers are skipped in the walk, and clip paths are reached only
            // through ApplyClipPath when an element references one. These checks use Name.Value,
            // while the switches below use LocalName.
            if (svgElement.Name.Value == "defs" || svgElement.Name.Value == "clipPath")
                return;

            // A use element is replaced by the node its xlink:href points at, which is then
            // rendered with that node's own attributes and children. A reference that resolves to
            // null draws nothing.
            if (svgElement.Name.Value == "use")
            {
                svgElement = SvgUtils.GetHrefNode(svgElement, this.xmlNameCache.GetName("xlink:href"));
            }

            if (svgElement != null)
            {
                BeginElement(pdfGraphics, svgElement);
                // A nested svg returns its own width and height, which become the base for
                // percentages in its descendants. Other elements pass rootSize through unchanged.
                rootSize = RenderElementContent(pdfGraphics, svgElement, rootSize);
                // Children of every element are walked, including those of text. Text nodes and
                // element names with no case in the switches produce nothing, so spans already
                // drawn by RenderTextElementG are not drawn a second time.
                for (int i = 0; i < svgElement.ChildNodes.Count; ++i)
                    RenderElementInternal(pdfGraphics, svgElement.ChildNodes[i], rootSize);
                EndElement(pdfGraphics, svgElement);
            }
        }

        /// <summary>
        /// Opens the state for an element before its content is drawn. svg and g always save the
        /// graphics state, which EndElement always restores. Shapes save only when needed and
        /// record that in groupStateMap.
        /// </summary>
        private void BeginElement(PdfGraphics pdfGraphics, XmlNode svgElement)
        {
            string elementName = svgElement.Name.LocalName;

            switch (elementName)
            {
                case "svg":
                    BeginSvgElement(pdfGraphics, svgElement);
                    break;

                case "g":
                    BeginGroupElement(pdfGraphics, svgElement);
                    break;

                case "rect":
                case "circle":
                case "ellipse":
                case "line":
                case "polyline":
                case "polygon":
                case "path":
                case "image":
                case "text":
                    BeginShapeElement(pdfGraphics, svgElement);
                    break;

            }
        }

        /// <summary>
        /// Dispatches to the drawing routine for the element's local name. It returns the size that
        /// descendants should use for percentages, and only svg changes that size.
        /// </summary>
        private PdfSize RenderElementContent(PdfGraphics pdfGraphics, XmlNode svgElement, PdfSize rootSize)
        {
            string elementName = svgElement.Name.LocalName;

            switch (elementName)
            {
                case "svg":
                    rootSize = RenderSvgElementG(pdfGraphics, svgElement);
                    break;

                case "rect":
                    RenderRectElementG(pdfGraphics, svgElement, rootSize);
                    break;

                case "circle":
                    RenderCircleElementG(pdfGraphics, svgElement);
                    break;

                case "ellipse":
                    RenderEllipseElementG(pdfGraphics, svgElement);
                    break;

                case "line":
                    RenderLineElementG(pdfGraphics, svgElement);
                    break;

                case "polyline":
                    RenderPolyElementG(pdfGraphics, svgElement, false);
                    break;

                case "polygon":
                    RenderPolyElementG(pdfGraphics, svgElement, true);
                    break;

                case "path":
                    RenderPathElementG(pdfGraphics, svgElement);
                    break;

                case "image":
                    RenderImageElementG(pdfGraphics, svgElement);
                    break;

                case "text":
                    RenderTextElementG(pdfGraphics, svgElement, rootSize);
                    break;

            }

            return rootSize;
        }

        /// <summary>
        /// Closes what BeginElement opened. The two name lists must stay the same as those in
        /// BeginElement; otherwise a save would be left open, or a restore would pop a state it did
        /// not push.
        /// </summary>
        private void EndElement(PdfGraphics pdfGraphics, XmlNode svgElement)
        {
            string elementName = svgElement.Name.LocalName;

            switch (elementName)
            {
                case "svg":
                case "g":
                    pdfGraphics.RestoreGraphicsState();
                    break;

                case "rect":
                case "circle":
                case "ellipse":
                case "line":
                case "polyline":
                case "polygon":
                case "path":
                case "image":
                case "text":
                    RestoreElementState(pdfGraphics, svgElement);
                    break;

            }
        }

        /// <summary>
        /// Saves state, then applies the transform and then any clip, in that order, so the clip
        /// path is read in the group's transformed coordinates.
        /// </summary>
        private void BeginGroupElement(PdfGraphics pdfGraphics, XmlNode node)
        {
            pdfGraphics.SaveGraphicsState();
            PdfMatrix matrix = SvgUtils.GetTransformMatrix(node, this.xmlNameCache.GetName("transform"));
            if (matrix != null)
            {
                pdfGraphics.MultiplyTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            }

            XmlNode clipPathNode = SvgUtils.GetUrlNode(node, this.xmlNameCache.GetName("clip-path"));
            if (clipPathNode != null)
            {
                ApplyClipPath(pdfGraphics, node, clipPathNode);
            }
        }

        /// <summary>
        /// A nested svg saves state and applies its own clip-path here. Its size clip and viewBox
        /// mapping are added later in RenderSvgElementG, still inside this saved state.
        /// </summary>
        private void BeginSvgElement(PdfGraphics pdfGraphics, XmlNode node)
        {
            pdfGraphics.SaveGraphicsState();

            XmlNode clipPathNode = SvgUtils.GetUrlNode(node, this.xmlNameCache.GetName("clip-path"));
            if (clipPathNode != null)
            {
                ApplyClipPath(pdfGraphics, node, clipPathNode);
            }
        }

        /// <summary>
        /// Clips a nested svg to its width and height, maps its viewBox into that box following
        /// preserveAspectRatio, and returns the box size for descendants. Transforms are issued in
        /// this order: translate for alignment, scale, then translate by the negated viewBox
        /// origin.
        /// </summary>
        private PdfSize RenderSvgElementG(PdfGraphics pdfGraphics, XmlNode node)
        {
            // No percentage handling here. The default passed to GetLength is 0, and a zero size
            // gives a zero-area clip.
            double width = SvgUtils.GetLength(node, this.xmlNameCache.GetName("width"), 0);
            double height = SvgUtils.GetLength(node, this.xmlNameCache.GetName("height"), 0);
            PdfPath path = new PdfPath();
            path.AddRectangle(0, 0, width, height);
            pdfGraphics.SetClip(path);

            string viewBox = "";
            bool got_box = node.Attributes.TryGetValue(this.xmlNameCache.GetName("viewBox"), out viewBox);
            // An unparsable viewBox number stays 0 because TryParse writes 0 on failure. The
            // invariant culture makes a dot the decimal separator.
            if (viewBox != null)
            {
                string[] viewInfo = viewBox.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (viewInfo.Length >= 4)
                {
                    double x3 = 0;
                    double.TryParse(viewInfo[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x3);
                    double y3 = 0;
                    double.TryParse(viewInfo[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y3);
                    double x1 = 0;
                    double.TryParse(viewInfo[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x1);
                    double y1 = 0;
                    double.TryParse(viewInfo[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y1);
                    // x1 and y1 become the far corner, so x1 - x3 and y1 - y3 are the viewBox
                    // width and height. A non-positive extent skips all scaling and translation.
                    x1 += x3;
                    y1 += y3;
                    if (x1 - x3 > 0 && y1 - y3 > 0)
                    {
                        var backgroundWidth = x1 - x3;
                        var backgroundHeight = y1 - y3;
                        // Stays true, meaning stretch with separate x and y factors, when
                        // preserveAspectRatio is absent, is none, or has an empty align.
                        bool preserveScale = true;
                        //preserveAspectRatio
                        string preserveSize = "";
                        bool got_preserve = node.Attributes.TryGetValue(this.xmlNameCache.GetName("preserveAspectRatio"), out preserveSize);
                        if (preserveSize != null)
                        {
                            // The value is split on single spaces only. Three tokens are read as
                            // defer, align, scale. Two tokens are read either as defer plus align
                            // or as align plus scale. One token is align alone. Scale defaults to
                            // meet.
                            var temp = preserveSize.Split(new char[] { ' ' });
                            string align = "none";
                            string scale = "meet";
                            if (temp.Length >= 3)
                            {
                                align = temp[1].Trim();
                                scale = temp[2].Trim();
                            }
                            else if (temp.Length == 2)
                            {
                                if (temp[0].Trim() == "defer")
                                {
                                    align = temp[1].Trim();
                                }
                                else
                                {
                                    align = temp[0].Trim();
                                    scale = temp[1].Trim();
                                }
                            }
                            else if (temp.Length == 1)
                            {
                                align = temp[0].Trim();
                            }
                            if (align != "none")
                            {
                                if (align != "")
                                {
                                    preserveScale = false;
                                    // viewBoxRatio holds the element's width/height ratio and
                                    // backgrounRatio holds the viewBox's. Comparing them decides
                                    // whether leftover space falls vertically or horizontally.
                                    double viewBoxRatio = width / height;
                                    double backgrounRatio = backgroundWidth / backgroundHeight;
                                    double ratioX = width / backgroundWidth;
                                    double ratioY = height / backgroundHeight;

                                    // Here the viewBox is relatively wider than the box. Meet
                                    // picks ratioX, leaving vertical slack that the YMid or YMax
                                    // alignments place. Slice picks ratioY and overflows
                                    // horizontally, and the xMid or xMax alignments shift by a
                                    // negative amount.
                                    if (backgrounRatio > viewBoxRatio)
                                    {
                                        if (scale == "meet")
                                        {
                                            //shrink, smaller
                                            double ratio = Math.Min(ratioX, ratioY);
                                            if (align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
                                            {
                                                // Example: width 100, height 100, a 200 by 100
                                                // viewBox and xMidYMid meet give ratio min(0.5, 1) =
                                                // 0.5 and a shift of (100 - 0.5*100)/2 = 25.
                                                pdfGraphics.TranslateTransform(0, (height - ratio * backgroundHeight) / 2);
                                            }
                                            else if (align == "xMinYMax" || align == "xMidYMax" || align == "xMaxYMax")
                                            {
                                                pdfGraphics.TranslateTransform(0, height - ratio * backgroundHeight);
                                            }
                                            pdfGraphics.ScaleTransform(ratio, ratio);
                                        }
                                        else
                                        {
                                            //enlarge, larger
                                            double ratio = Math.Max(ratioX, ratioY);

                                            if (align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
                                            {
                                                pdfGraphics.TranslateTransform((width - ratio * backgroundWidth) / 2, 0);
                                            }
                                            else if (align == "xMaxYMin" || align == "xMaxYMid" || align == "xMaxYMax")
                                            {
                                                pdfGraphics.TranslateTransform(width - ratio * backgroundWidth, 0);
                                            }

                                            pdfGraphics.ScaleTransform(ratio, ratio);
                                        }
                                    }
                                    else
                                    {
                                        // Here the viewBox is relatively taller than the box, or
                                        // has the same ratio. Meet leaves horizontal slack placed
                                        // by the xMid or xMax alignments, and slice overflows
                                        // vertically.
                                        if (scale == "meet")
                                        {
                                            //shrink, smaller
                                            double ratio = Math.Min(ratioX, ratioY);
                                            if (align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
                                            {
                                                // Example: width 200, height 100, a 100 by 100
                                                // viewBox and xMidYMid meet give ratio min(2, 1) = 1
                                                // and a shift of (200 - 100)/2 = 50.
                                                pdfGraphics.TranslateTransform((width - ratio * backgroundWidth) / 2, 0);
                                            }
                                            else if (align == "xMaxYMin" || align == "xMaxYMid" || align == "xMaxYMax")
                                            {
                                                pdfGraphics.TranslateTransform(width - ratio * backgroundWidth, 0);
                                            }
                                            pdfGraphics.ScaleTransform(ratio, ratio);
                                        }
                                        else
                                        {
                                            //enlarge, larger
                                            double ratio = Math.Max(ratioX, ratioY);

                                            if (align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
                                            {
                                                pdfGraphics.TranslateTransform(0, (height - ratio * backgroundHeight) / 2);
                                            }
                                            else if (align == "xMinYMax" || align == "xMidYMax" || align == "xMaxYMax")
                                            {
                                                pdfGraphics.TranslateTransform(0, height - ratio * backgroundHeight);
                                            }
                                            pdfGraphics.ScaleTransform(ratio, ratio);
                                        }
                                    }
                                }
                            }
                        }
                        // Non-uniform stretch: x and y are scaled independently so the viewBox
                        // exactly fills width by height.
                        if (preserveScale == true)
                        {
                            //stretch
                            pdfGraphics.ScaleTransform(width / (x1 - x3), height / (y1 - y3));
                        }
                        // Applied after scaling, so the viewBox origin (x3, y3) is moved to the
                        // current origin in viewBox units.
                        pdfGraphics.TranslateTransform(-x3, -y3);
                    }
                }
            }
            // Returned even when there is no viewBox, so percentages in children resolve against
            // this svg's width and height.
            return new PdfSize(width, height);
        }

        /// <summary>
        /// Draws a rect. Percentage x and width resolve against the parent width, and percentage y
        /// and height against the parent height.
        /// </summary>
        private void RenderRectElementG(PdfGraphics pdfGraphics, XmlNode node, PdfSize parentSize)
        {
            bool xpercentage = false;
            double x = SvgUtils.GetLength(node, this.xmlNameCache.GetName("x"), 0, out xpercentage);
            if (xpercentage == true)
            {
                // Example: x="25%" inside a parent 400 wide gives 25*400/100 = 100.
                x = x * parentSize.Width / 100;
            }
            bool ypercentage = false;
            double y = SvgUtils.GetLength(node, this.xmlNameCache.GetName("y"), 0, out ypercentage);
            if (ypercentage == true)
            {
                y = y * parentSize.Height / 100;
            }
            bool hpercentage = false;
            double width = SvgUtils.GetLength(node, this.xmlNameCache.GetName("width"), 0, out hpercentage);
            if (hpercentage == true)
            {
                width = width * parentSize.Width / 100;
            }
            bool vpercentage = false;
            double height = SvgUtils.GetLength(node, this.xmlNameCache.GetName("height"), 0, out vpercentage);
            if (vpercentage == true)
            {
                height = height * parentSize.Height / 100;
            }
            double rx = SvgUtils.GetLength(node, this.xmlNameCache.GetName("rx"), 0);
            double ry = SvgUtils.GetLength(node, this.xmlNameCache.GetName("ry"), 0);
            PdfPen pen = null;
            PdfBrush brush = null;
            // Pen and brush are looked up with the rectangle's bounds as the reference box, even
            // when the rectangle is later skipped for a non-positive size.
            SvgUtils.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), new PdfVisualRectangle(x, y, width, height), out pen, out brush);
            if (width > 0 && height > 0)
            {
                // A missing corner radius copies the other, and each radius is capped at half its
                // side. Example: width 40, height 20, rx 15 and no ry give ry 15; ry is then
                // capped to 10, so diameters 30 and 20 are passed.
                if (rx > 0 || ry > 0)
                {
                    if (rx <= 0)
                    {
                        rx = ry;
                    }
                    if (ry <= 0)
                    {
                        ry = rx;
                    }
                    if (rx > width / 2)
                    {
                        rx = width / 2;
                    }
                    if (ry > height / 2)
                    {
                        ry = height / 2;
                    }
                    // DrawRoundRectangle receives corner diameters, hence the doubling.
                    pdfGraphics.DrawRoundRectangle(pen, brush, x, y, width, height, rx * 2, ry * 2);
                }
                else
                {
                    pdfGraphics.DrawRectangle(pen, brush, x, y, width, height);
                }
            }
        }

        /// <summary>
        /// Draws a circle as an ellipse inscribed in the square from (cx - r, cy - r) with side 2r.
        /// A radius of zero or less draws nothing.
        /// </summary>
        private void RenderCircleElementG(PdfGraphics pdfGraphics, XmlNode node)
        {
            double cx = SvgUtils.GetLength(node, this.xmlNameCache.GetName("cx"), 0);
            double cy = SvgUtils.GetLength(node, this.xmlNameCache.GetName("cy"), 0);
            double r = SvgUtils.GetLength(node, this.xmlNameCache.GetName("r"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;
            SvgUtils.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), new PdfVisualRectangle(cx - r, cy - r, 2 * r, 2 * r), out pen, out brush);

            if (r > 0)
            {
                pdfGraphics.DrawEllipse(pen, brush, cx - r, cy - r, 2 * r, 2 * r);
            }
        }

        /// <summary>
        /// Works like the circle but with separate radii; only rx is tested before drawing.
        /// </summary>
        private void RenderEllipseElementG(PdfGraphics pdfGraphics, XmlNode node)
        {
            double cx = SvgUtils.GetLength(node, this.xmlNameCache.GetName("cx"), 0);
            double cy = SvgUtils.GetLength(node, this.xmlNameCache.GetName("cy"), 0);
            double rx = SvgUtils.GetLength(node, this.xmlNameCache.GetName("rx"), 0);
            double ry = SvgUtils.GetLength(node, this.xmlNameCache.GetName("ry"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;
            SvgUtils.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), new PdfVisualRectangle(cx - rx, cy - ry, 2 * rx, 2 * ry), out pen, out brush);

            if (rx > 0)
            {
                pdfGraphics.DrawEllipse(pen, brush, cx - rx, cy - ry, 2 * rx, 2 * ry);
            }
        }

        /// <summary>
        /// Draws a line from (x1, y1) to (x2, y2). The paint reference box spans both ends, so it
        /// has zero width or height for a horizontal or vertical line.
        /// </summary>
        private void RenderLineElementG(PdfGraphics pdfGraphics, XmlNode node)
        {
            double x1 = SvgUtils.GetLength(node, this.xmlNameCache.GetName("x1"), 0);
            double y1 = SvgUtils.GetLength(node, this.xmlNameCache.GetName("y1"), 0);
            double x2 = SvgUtils.GetLength(node, this.xmlNameCache.GetName("x2"), 0);
            double y2 = SvgUtils.GetLength(node, this.xmlNameCache.GetName("y2"), 0);
            double x_min = Math.Min(x1, x2);
            double x_max = Math.Max(x1, x2);
            double y_min = Math.Min(y1, y2);
            double y_max = Math.Max(y1, y2);

            PdfPen pen = null;
            PdfBrush brush = null;
            SvgUtils.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), new PdfVisualRectangle(x_min, y_min, x_max - x_min, y_max - y_min), out pen, out brush);

            pdfGraphics.DrawLine(pen, x1, y1, x2, y2);
        }

        /// <summary>
        /// Builds a polyline, or a closed polygon when closed is true, from the points attribute.
        /// It draws the path with the stroke and fill found for the path's bounds.
        /// </summary>
        private void RenderPolyElementG(PdfGraphics pdfGraphics, XmlNode node, bool closed)
        {
            PdfPath path = new PdfPath();

            //points
            string points = "";
            if (node.Attributes.ContainsKey(this.xmlNameCache.GetName("points")))
            {
                points = node.Attributes[this.xmlNameCache.GetName("points")];
            }
            // Numbers may be separated by any mix of whitespace and commas, and they are read in
            // x, y pairs.
            string[] pointArray = points.Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            bool firstPoint = true;
            for (int i = 0; i < pointArray.Length; i += 2)
            {
                double x = 0;
                bool b1 = double.TryParse(pointArray[i], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                double y = 0;
                // An odd count leaves the last x paired with y = 0, and any unparsable number
                // reads as 0. Example: "10,20 30,40 50" gives (10,20), (30,40), (50,0).
                if (i + 1 < pointArray.Length)
                {
                    bool b2 = double.TryParse(pointArray[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                }
                if (firstPoint)
                {
                    // The first pair starts the subpath and every later pair adds a line. With no
                    // points the path stays empty and DrawPath still runs.
                    path.StartSubpath(x, y);
                    firstPoint = false;
                }
                else
                {
                    path.AddLineTo(x, y);
                }
            }
            if (closed)
            {
                path.CloseSubpath();
            }

            PdfPen pen = null;
            PdfBrush brush = null;
            SvgUtils.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), path.VisualBounds, out pen, out brush);

            pdfGraphics.DrawPath(pen, brush, path);
        }

        /// <summary>
        /// Draws a path element. It parses the d attribute and applies stroke and fill opacity,
        /// which may be inherited from ancestors.
        /// </summary>
        private void RenderPathElementG(PdfGraphics pdfGraphics, XmlNode node)
        {
            string strokeOpacityValue = SvgUtils.GetInheritedAttribute(node, this.xmlNameCache.GetName("stroke-opacity"));
            double strokeOpacity = 1;
            // An empty string means no value is set anywhere up the tree, so the opacity stays 1.
            // A percentage is divided by 100, so "50%" gives 0.5.
            if (strokeOpacityValue.Length > 0)
            {
                bool percentage = false;
                strokeOpacity = SvgUtils.ParseLength(strokeOpacityValue, strokeOpacity, out percentage);
                if (percentage)
                {
                    strokeOpacity /= 100;
                }
            }
            string fillOpacityValue = SvgUtils.GetInheritedAttribute(node, this.xmlNameCache.GetName("fill-opacity"));
            double fillOpacity = 1;
            if (fillOpacityValue.Length > 0)
            {
                bool percentage = false;
                fillOpacity = SvgUtils.ParseLength(fillOpacityValue, fillOpacity, out percentage);
                if (percentage)
                {
                    fillOpacity /= 100;
                }
            }
            PdfExtendedGraphicState extendedGraphicState = null;
            // A temporary extended graphic state is made only when an opacity is below 1. It is
            // wrapped in its own save and restore, so it affects only this path.
            if (strokeOpacity < 1 || fillOpacity < 1)
            {
                extendedGraphicState = new PdfExtendedGraphicState();
                extendedGraphicState.StrokeAlpha = strokeOpacity;
                extendedGraphicState.FillAlpha = fillOpacity;
            }

            //d
            string d = "";
            if (node.Attributes.ContainsKey(this.xmlNameCache.GetName("d")))
            {
                d = node.Attributes[this.xmlNameCache.GetName("d")];
            }
            // A path without data is dropped before any pen or brush lookup.
            if (d.Length == 0)
            {
                return;
            }

            PdfPath path = new PdfPath();
            this.ParsePathData(path, d);

            PdfPen pen = null;
            PdfBrush brush = null;
            SvgUtils.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), path.VisualBounds, out pen, out brush);

            if (extendedGraphicState != null)
            {
                pdfGraphics.SaveGraphicsState();
                pdfGraphics.SetExtendedGraphicState(extendedGraphicState);
            }
            pdfGraphics.DrawPath(pen, brush, path);
            if (extendedGraphicState != null)
            {
                pdfGraphics.RestoreGraphicsState();
            }
        }

        /// <summary>
        /// Lays out the children of a text element one after another, starting at x and y.
        /// Percentages resolve against the parent size.
        /// </summary>
        private void RenderTextElementG(PdfGraphics pdfGraphics, XmlNode node, PdfSize parentSize)
        {
            bool hpercentage = false;
            double x = SvgUtils.GetLength(node, this.xmlNameCache.GetName("x"), 0, out hpercentage);
            if (hpercentage == true)
            {
                x = x * parentSize.Width / 100;
            }
            bool vpercentage = false;
            double y = SvgUtils.GetLength(node, this.xmlNameCache.GetName("y"), 0, out vpercentage);
            if (vpercentage == true)
            {
                y = y * parentSize.Height / 100;
            }

            PdfSize spanSize = new PdfSize(0, 0);
            // Each child node, text or element, is drawn by RenderTextSpanG, and its returned
            // width and height advance the start point. Example: a span returning width 35 and
            // height 0 moves the next start 35 units right.
            for (int i = 0; i < node.ChildNodes.Count; ++i)
            {
                spanSize = RenderTextSpanG(pdfGraphics, node.ChildNodes[i], x, y);
                x += spanSize.Width;
                y += spanSize.Height;
            }
        }

        /// <summary>
        /// Draws one text span and returns how far the next span should move. The width is dx plus
        /// the drawn text's width, including one trailing space, and the height is dy. A span with
        /// a font size of zero or less draws nothing and returns (0, 0).
        /// </summary>
        private PdfSize RenderTextSpanG(PdfGraphics pdfGraphics, XmlNode node, double x, double y)
        {
            PdfMatrix matrix = SvgUtils.GetTransformMatrix(node, this.xmlNameCache.GetName("transform"));
            if (matrix != null)
            {
                pdfGraphics.SaveGraphicsState();
                pdfGraphics.MultiplyTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            }

            var bounds = new PdfSize(0, 0);
            // The x attribute may list several numbers. An empty list is treated as absent, one
            // number sets an absolute x, and two or more are passed on as tab stops while x keeps
            // its incoming value.
            double[] tabStops = SvgUtils.GetDoubleList(node, this.xmlNameCache.GetName("x"), null);
            if (tabStops != null)
            {
                if (tabStops.Length == 0)
                {
                    tabStops = null;
                }
                else if (tabStops.Length == 1)
                {
                    x = tabStops[0];
                    tabStops = null;
                }
            }
            // y is replaced by the span's own y when present; otherwise the incoming y is kept. dx
            // and dy then shift both.
            y = SvgUtils.GetLength(node, this.xmlNameCache.GetName("y"), y);
            double dx = SvgUtils.GetLength(node, this.xmlNameCache.GetName("dx"), 0);
            double dy = SvgUtils.GetLength(node, this.xmlNameCache.GetName("dy"), 0);
            x = x + dx;
            y = y + dy;
            string fontSizeValue = SvgUtils.GetInheritedAttribute(node, this.xmlNameCache.GetName("font-size"));
            // The size starts from the merged font and is overridden by an inherited font-size,
            // parsed as a length.
            double fontSize = this.GetMergedFont(node).Size;
            if (fontSizeValue.Length > 0)
            {
                fontSize = SvgUtils.ParseLength(fontSizeValue, fontSize);
            }

            if (fontSize > 0)
            {
                //text-anchor
                PdfStringHorizontalAlign hAlign = PdfStringHorizontalAlign.Left;
                string textAnchor = SvgUtils.GetInheritedAttribute(node, this.xmlNameCache.GetName("text-anchor"));
                // An empty or unrecognised text-anchor value keeps left alignment.
                switch (textAnchor)
                {
                    case "start":
                        hAlign = PdfStringHorizontalAlign.Left;
                        break;

                    case "middle":
                        hAlign = PdfStringHorizontalAlign.Center;
                        break;

                    case "end":
                        hAlign = PdfStringHorizontalAlign.Right;
                        break;

                }

                PdfStringVerticalAlign vAlign = PdfStringVerticalAlign.Bottom;
                string dominantBaseline = SvgUtils.GetInheritedAttribute(node, this.xmlNameCache.GetName("dominant-baseline"));
                // dominant-baseline is used when set; otherwise alignment-baseline is read. Any
                // value other than middle, central or hanging leaves the text aligned at the
                // bottom.
                if (dominantBaseline == "")
                {
                    dominantBaseline = SvgUtils.GetInheritedAttribute(node, this.xmlNameCache.GetName("alignment-baseline"));
                }
                switch (dominantBaseline)
                {
                    case "auto":
                        vAlign = PdfStringVerticalAlign.Bottom;
                        break;

                    case "middle":
                    case "central":
                        vAlign = PdfStringVerticalAlign.Middle;
                        break;

                    case "hanging":
                        vAlign = PdfStringVerticalAlign.Top;
                        break;

                }

                //font
                PdfFont font = this.GetMergedFont(node);
                // The shared default font object is changed in place, so its size is saved here
                // and put back after drawing.
                double size = font.Size;
                font.Size = fontSize;

                string textDecoration = SvgUtils.GetInheritedAttribute(node, this.xmlNameCache.GetName("text-decoration"));
                // The value is compared as a whole string, so only one decoration is applied.
                switch (textDecoration)
                {
                    case "underline":
                        {
                            font.Underline = true;
                            break;
                        }
                    case "line-through":
                        {
                            font.Strikethrough = true;
                            break;
                        }
                }

                PdfPen pen = null;
                PdfBrush brush = null;
                // The paint reference box starts at the text origin and spans the measured text
                // width and the font size.
                SvgUtils.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), new PdfVisualRectangle(x, y, font.GetTextWidth(node.Content), fontSize), out pen, out brush);

                PdfStringLayoutOptions pdfStringLayoutOptions = new PdfStringLayoutOptions();
                pdfStringLayoutOptions.X = x;
                pdfStringLayoutOptions.TabStops = tabStops;
                pdfStringLayoutOptions.Y = y;
                pdfStringLayoutOptions.HorizontalAlign = hAlign;
                pdfStringLayoutOptions.VerticalAlign = vAlign;

                PdfStringAppearanceOptions pdfStringAppearanceOptions = new PdfStringAppearanceOptions();
                pdfStringAppearanceOptions.Font = font;
                pdfStringAppearanceOptions.Brush = brush;
                pdfStringAppearanceOptions.Pen = pen;

                // A trailing space is drawn and counted in the measured width, and that space
                // separates consecutive spans.
                pdfGraphics.DrawString(node.Content + " ", pdfStringAppearanceOptions, pdfStringLayoutOptions);
                double textWidth = font.GetTextWidth(node.Content + " ");

                bounds.Width = dx + textWidth;
                bounds.Height = dy;

                // Restoring the size and clearing both decorations leaves the default font ready
                // for the next span. Any Underline or Strikethrough set on it beforehand is
                // cleared too.
                font.Size = size;
                font.Underline = false;
                font.Strikethrough = false;
            }

            // Undoes the state saved above when the span has a transform.
            if (node.Attributes.ContainsKey(this.xmlNameCache.GetName("transform")))
            {
                pdfGraphics.RestoreGraphicsState();
            }
            return bounds;
        }

        /// <summary>
        /// Opens the state for a drawable shape. A save is made only when the node has a transform,
        /// a clip-path, or an opacity other than 1. The node is then recorded so
        /// RestoreElementState pops exactly that save.
        /// </summary>
        private void BeginShapeElement(PdfGraphics pdfGraphics, XmlNode node)
        {
            PdfMatrix matrix = SvgUtils.GetTransformMatrix(node, this.xmlNameCache.GetName("transform"));
            XmlNode clipPathNode = SvgUtils.GetUrlNode(node, this.xmlNameCache.GetName("clip-path"));
            // A specific stroke-opacity or fill-opacity takes precedence; only when it comes back
            // as 1 is the general opacity used instead.
            double strokeOpacity = SvgUtils.GetOpacity(node, this.xmlNameCache.GetName("stroke-opacity"));
            if (strokeOpacity == 1)
            {
                strokeOpacity = SvgUtils.GetOpacity(node, this.xmlNameCache.GetName("opacity"));
            }
            double fillOpacity = SvgUtils.GetOpacity(node, this.xmlNameCache.GetName("fill-opacity"));
            if (fillOpacity == 1)
            {
                fillOpacity = SvgUtils.GetOpacity(node, this.xmlNameCache.GetName("opacity"));
            }

            if (matrix != null || clipPathNode != null || strokeOpacity != 1 || fillOpacity != 1)
            {
                pdfGraphics.SaveGraphicsState();
                this.groupStateMap[node] = true;
            }

            // Only the alpha values that differ from 1 are set on the new extended state.
            if (strokeOpacity != 1 || fillOpacity != 1)
            {
                PdfExtendedGraphicState extendedGraphicState = new PdfExtendedGraphicState();
                if (strokeOpacity != 1)
                {
                    extendedGraphicState.StrokeAlpha = strokeOpacity;
                }
                if (fillOpacity != 1)
                {
                    extendedGraphicState.FillAlpha = fillOpacity;
                }
                pdfGraphics.SetExtendedGraphicState(extendedGraphicState);
            }

            // The transform comes after the alpha state and before the clip, so a clip-path is
            // read in the shape's transformed coordinates.
            if (matrix != null)
            {
                pdfGraphics.MultiplyTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            }

            if (clipPathNode != null)
            {
                ApplyClipPath(pdfGraphics, node, clipPathNode);
            }
        }

        /// <summary>
        /// Restores only for nodes that BeginShapeElement recorded and removes the entry. This lets
        /// the same node be begun and ended again later, as happens when several use elements point
        /// at it.
        /// </summary>
        private void RestoreElementState(PdfGraphics pdfGraphics, XmlNode node)
        {
            if (this.groupStateMap.ContainsKey(node))
            {
                pdfGraphics.RestoreGraphicsState();
                bool removed = this.groupStateMap.Remove(node);
            }
        }

        /// <summary>
        /// Merges the path and rect children of the referenced clipPath into one PdfPath and sets
        /// it as the clip. Other child kinds and deeper descendants add nothing.
        /// </summary>
        private void ApplyClipPath(PdfGraphics pdfGraphics, XmlNode node, XmlNode clipPathNode)
        {
            XmlNode clipNode;
            PdfPath path = new PdfPath();

            for (int j = 0; j < clipPathNode.ChildNodes.Count; ++j)
            {
                clipNode = clipPathNode.ChildNodes[j];
                if (clipNode.Name.Value == "path")
                {
                    string d = null;
                    clipNode.Attributes.TryGetValue(this.xmlNameCache.GetName("d"), out d);
                    if (d != null)
                    {
                        this.ParsePathData(path, d);
                    }
                }

                if (clipNode.Name.Value == "rect")
                {
                    double x = SvgUtils.GetLength(clipNode, this.xmlNameCache.GetName("x"), 0);
                    double y = SvgUtils.GetLength(clipNode, this.xmlNameCache.GetName("y"), 0);
                    double width = SvgUtils.GetLength(clipNode, this.xmlNameCache.GetName("width"), 0);
                    double height = SvgUtils.GetLength(clipNode, this.xmlNameCache.GetName("height"), 0);
                    double rx = SvgUtils.GetLength(clipNode, this.xmlNameCache.GetName("rx"), 0);
                    double ry = SvgUtils.GetLength(clipNode, this.xmlNameCache.GetName("ry"), 0);

                    // Rects use the same radius rules as RenderRectElementG, without percentage
                    // handling. A non-positive size adds nothing to the clip.
                    if (width > 0 && height > 0)
                    {
                        if (rx > 0 || ry > 0)
                        {
                            if (rx <= 0)
                            {
                                rx = ry;
                            }
                            if (ry <= 0)
                            {
                                ry = rx;
                            }
                            if (rx > width / 2)
                            {
                                rx = width / 2;
                            }
                            if (ry > height / 2)
                            {
                                ry = height / 2;
                            }
                            path.AddRoundRectangle(x, y, width, height, rx * 2, ry * 2);
                        }
                        else
                        {
                            path.AddRectangle(x, y, width, height);
                        }
                    }
                }
            }

            //clip-rule
            string clipRule = null;
            // clip-rule on the clipPath element itself wins; otherwise the value inherited by the
            // clipped element is used. Only evenodd selects even-odd filling, and every other
            // value gives non-zero winding.
            bool get_it = clipPathNode.Attributes.TryGetValue(this.xmlNameCache.GetName("clip-rule"), out clipRule);

            if (clipRule == null)
            {
                clipRule = SvgUtils.GetInheritedAttribute(node, this.xmlNameCache.GetName("clip-rule"));
            }

            pdfGraphics.SetClip(path, (clipRule == "evenodd" ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding));
        }

        /// <summary>
        /// Tokenises SVG path data by hand. Numbers are collected into data until the next command
        /// letter, a Z, or the end of the string. They are then handed, with the command they
        /// follow, to BuildPath, which appends the segments.
        /// </summary>
        private void ParsePathData(PdfPath path, string d)
        {
            //https://www.w3.org/TR/SVG/paths.html#PathData
            char currentCommand = (char)0;
            // Starting capacity for the numbers of one command, doubled when full. Each character
            // stores at most one number, so checking capacity once per character keeps every write
            // in range.
            double[] data = new double[65536];
            int dataCount = 0;
            bool readingValue = false;
            bool readingExponent = false;
            double exponent = 0.0;
            double value = 0.0;
            int sign = 1;
            double dnominator = 1.0;
            bool readingFraction = false;

            for (int i = 0; i < d.Length; ++i)
            {
                if (dataCount >= data.Length)
                {
                    Array.Resize(ref data, data.Length * 2);
                }

                //command start
                if (d[i] == 'M' || d[i] == 'm' || d[i] == 'L' || d[i] == 'l' || d[i] == 'H' || d[i] == 'h' || d[i] == 'V' || d[i] == 'v' || d[i] == 'C' || d[i] == 'c' || d[i] == 'S' || d[i] == 's' || d[i] == 'Q' || d[i] == 'q' || d[i] == 'T' || d[i] == 't' || d[i] == 'A' || d[i] == 'a')
                {
                    // A command letter first finishes any number being read and flushes the
                    // previous command's numbers. On the first letter currentCommand is still 0,
                    // which BuildPath ignores.
                    if (readingValue)
                    {
                        value = sign * value / dnominator;
                        if (readingExponent)
                        {
                            value = exponent * Math.Pow(10, value);
                        }
                        data[dataCount++] = value;
                        value = 0.0;
                        sign = 1;
                        dnominator = 1.0;
                        readingFraction = false;
                    }
                    readingValue = false;
                    readingExponent = false;
                    BuildPath(path, currentCommand, data, dataCount);
                    currentCommand = d[i];
                    dataCount = 0;
                }

                //command end
                if (d[i] == 'Z' || d[i] == 'z')
                {
                    // Z flushes pending numbers, closes the subpath and clears the command, so
                    // bare numbers after Z are dropped until the next letter.
                    if (readingValue)
                    {
                        value = sign * value / dnominator;
                        if (readingExponent)
                        {
                            value = exponent * Math.Pow(10, value);
                        }
                        data[dataCount++] = value;
                        value = 0.0;
                        sign = 1;
                        dnominator = 1.0;
                        readingFraction = false;
                    }
                    readingValue = false;
                    readingExponent = false;
                    BuildPath(path, currentCommand, data, dataCount);
                    dataCount = 0;
                    currentCommand = (char)0;
                    path.CloseSubpath();

                }

                //value end
                if (d[i] == ' ' || d[i] == ',' || d[i] == '\t' || d[i] == '\n' || d[i] == '\r')
                {
                    // A separator ends the number in progress. Repeated separators store nothing
                    // because readingValue is already false.
                    if (readingValue)
                    {
                        value = sign * value / dnominator;
                        if (readingExponent)
                        {
                            value = exponent * Math.Pow(10, value);
                        }
                        data[dataCount++] = value;
                        value = 0.0;
                        sign = 1;
                        dnominator = 1.0;
                        readingFraction = false;
                    }
                    readingValue = false;
                    readingExponent = false;
                }
                // Digits build the value as an integer, and after a decimal point each digit
                // multiplies the denominator by 10. Example: "12.5" gives value 125 and
                // denominator 10, so 12.5 is stored.
                if (d[i] >= '0' && d[i] <= '9')
                {
                    readingValue = true;
                    value = value * 10 + (d[i] - 48);
                    if (readingFraction)
                    {
                        dnominator *= 10;
                    }
                }

                //negative
                if (d[i] == '-')
                {
                    // A minus sign both ends a preceding number and starts a negative one, so
                    // "10-5" yields 10 and -5. After an e it only sets the sign, giving a negative
                    // power.
                    if (readingValue && readingExponent == false)
                    {
                        data[dataCount++] = sign * value / dnominator;
                        value = 0.0;
                        sign = 1;
                        dnominator = 1.0;
                        readingFraction = false;
                    }
                    readingValue = false;
                    sign = -1;
                }

                //exponent
                if (d[i] == 'e')
                {
                    // The number read so far moves into exponent, and the digits that follow
                    // become the power of ten; when stored, the result is exponent * 10^value.
                    // Example: "1.5e3" gives 1.5 * 1000 = 1500, and "1e-2" gives 0.01.
                    if (readingValue)
                    {
                        exponent = sign * value / dnominator;
                        value = 0.0;
                        sign = 1;
                        dnominator = 1.0;
                        readingFraction = false;
                    }
                    readingValue = false;
                    readingExponent = true;
                }

                //fraction
                if (d[i] == '.')
                {
                    // A second decimal point in the same number starts a new number, so "0.5.5"
                    // yields 0.5 and 0.5. A first point only switches to fraction mode, which also
                    // makes ".5" read as 0.5.
                    if (readingValue && readingExponent == false && readingFraction)
                    {
                        data[dataCount++] = sign * value / dnominator;
                        value = 0.0;
                        sign = 1;
                        dnominator = 1.0;
                    }
                    readingFraction = true;
                    readingValue = false;
                }
            }
            // One more capacity check covers the final number stored after the loop.
            if (dataCount >= data.Length)
            {
                Array.Resize(ref data, data.Length * 2);
            }
            // The final number and the last command are flushed here, since no trailing letter
            // forces it.
            if (readingValue)
            {
                value = sign * value / dnominator;
                if (readingExponent)
                {
                    value = exponent * Math.Pow(10, value);
                }
                data[dataCount++] = value;
                value = 0.0;
                sign = 1;
                dnominator = 1.0;
                readingFraction = false;
            }
            if (dataCount > 0)
            {
                BuildPath(path, currentCommand, data, dataCount);
            }
        }

        //https://www.w3.org/TR/SVG/paths.html#Commands
        private void BuildPath(PdfPath path, char command, double[] data, int dataCount)
        {
            // Applies one command to the numbers collected for it. Upper-case letters use absolute
            // coordinates and lower-case letters relative ones. Leftover numbers that do not fill
            // a whole group are ignored, and a command of 0 does nothing.
            switch (command)
            {
                case 'M':
                    if (dataCount > 1)
                    {
                        path.StartSubpath(data[0], data[1]);
                    }
                    // Pairs after the first in a moveto are drawn as straight lines from the new
                    // start point.
                    for (int i = 2; i < dataCount - 1; i += 2)
                    {
                        path.AddLineTo(data[i], data[i + 1]);
                    }
                    break;

                case 'm':
                    if (dataCount > 1)
                    {
                        path.StartSubpathRelative(data[0], data[1]);
                    }
                    for (int i = 2; i < dataCount - 1; i += 2)
                    {
                        path.AddLineToRelative(data[i], data[i + 1]);
                    }
                    break;

                case 'L':
                    for (int i = 0; i < dataCount - 1; i += 2)
                    {
                        path.AddLineTo(data[i], data[i + 1]);
                    }
                    break;

                case 'l':
                    for (int i = 0; i < dataCount - 1; i += 2)
                    {
                        path.AddLineToRelative(data[i], data[i + 1]);
                    }
                    break;

                case 'H':
                    for (int i = 0; i < dataCount; ++i)
                    {
                        // H and V keep the other coordinate of the current point, and each number
                        // draws its own segment.
                        path.AddLineTo(data[i], path.CurrentPoint.Y);
                    }
                    break;

                case 'h':
                    for (int i = 0; i < dataCount; ++i)
                    {
                        path.AddLineToRelative(data[i], 0);
                    }
                    break;

                case 'V':
                    for (int i = 0; i < dataCount; ++i)
                    {
                        path.AddLineTo(path.CurrentPoint.X, data[i]);
                    }
                    break;

                case 'v':
                    for (int i = 0; i < dataCount; ++i)
                    {
                        path.AddLineToRelative(0, data[i]);
                    }
                    break;

                case 'C':
                    // C needs six numbers per curve, while S and Q below need four and T needs
                    // two; the loop bounds stop before an incomplete group.
                    for (int i = 0; i < dataCount - 5; i += 6)
                    {
                        path.AddBezierTo(data[i], data[i + 1], data[i + 2], data[i + 3], data[i + 4], data[i + 5]);
                    }
                    break;

                case 'c':
                    for (int i = 0; i < dataCount - 5; i += 6)
                    {
                        path.AddBezierToRelative(data[i], data[i + 1], data[i + 2], data[i + 3], data[i + 4], data[i + 5]);
                    }
                    break;

                case 'S':
                    for (int i = 0; i < dataCount - 3; i += 4)
                    {
                        // Smooth curves depend on the segment appended before them, so the order
                        // in which BuildPath receives commands matters.
                        path.AddSmoothBezierTo(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;

                case 's':
                    for (int i = 0; i < dataCount - 3; i += 4)
                    {
                        path.AddSmoothBezierToRelative(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;

                case 'Q':
                    for (int i = 0; i < dataCount - 3; i += 4)
                    {
                        path.AddQuadraticBezierTo(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;

                case 'q':
                    for (int i = 0; i < dataCount - 3; i += 4)
                    {
                        path.AddQuadraticBezierToRelative(data[i], data[i + 1], data[i + 2], data[i + 3]);
                    }
                    break;

                case 'T':
                    for (int i = 0; i < dataCount - 1; i += 2)
                    {
                        path.AddSmoothQuadraticBezierTo(data[i], data[i + 1]);
                    }
                    break;

                case 't':
                    for (int i = 0; i < dataCount - 1; i += 2)
                    {
                        path.AddSmoothQuadraticBezierToRelative(data[i], data[i + 1]);
                    }
                    break;

                case 'A':
                case 'a':
                    {
                        // Each arc uses seven numbers: rx, ry, rotation, large-arc flag, sweep
                        // flag, and the end x and y. A count that is not a multiple of seven drops
                        // the remainder. A flag is true for any non-zero value.
                        int arcCount = dataCount / 7;
                        for (int i = 0; i < arcCount; i++)
                        {
                            double rx = data[7 * i];
                            double ry = data[7 * i + 1];
                            double axisRotationAngle = data[7 * i + 2];
                            bool fa = data[7 * i + 3] != 0.0;
                            bool fs = data[7 * i + 4] != 0.0;
                            double curPointX = data[7 * i + 5];
                            double curPointY = data[7 * i + 6];

                            // A zero radius falls back to a straight AddLineTo with the sixth and
                            // seventh numbers.
                            if (rx == 0 || ry == 0)
                            {
                                path.AddLineTo(curPointX, curPointY);
                            }
                            else
                            {
                                PdfPoint endPoint = new PdfPoint(curPointX, curPointY);
                                // For the relative form, the end point is made absolute by adding
                                // the current point before GetArcParameters runs.
                                if (command == 'a')
                                {
                                    endPoint.X = path.CurrentPoint.X + endPoint.X;
                                    endPoint.Y = path.CurrentPoint.Y + endPoint.Y;
                                }
                                double[] arc = SvgUtils.GetArcParameters(path.CurrentPoint, endPoint, rx, ry, axisRotationAngle, fa, fs);
                                // The first four values from GetArcParameters give the extent
                                // passed to ArcToBezierPoints; the left and top values are doubled
                                // and both angles are negated.
                                double arcWidth = arc[2] - arc[0];
                                double arcHeight = arc[3] - arc[1];
                                double arcLeft = arc[0] * 2;
                                double arcTop = arc[1] * 2;
                                double startAngle = -arc[4];
                                double sweepAngle = -arc[5];
                                double[] points = ContentStreamUtils.ArcToBezierPoints(arcWidth, arcHeight, arcLeft, arcTop, startAngle, sweepAngle);

                                // The Bezier points are rotated by the axis rotation about the
                                // point (arc[2], arc[3]): translate it to the origin, rotate, then
                                // translate back.
                                PdfMatrix matrix = new PdfMatrix();
                                matrix.Translate(-arc[2], -arc[3]);
                                matrix.TransformPoints(points);
                                matrix = new PdfMatrix();
                                matrix.Rotate(axisRotationAngle);
                                matrix.TransformPoints(points);
                                matrix = new PdfMatrix();
                                matrix.Translate(arc[2], arc[3]);
                                matrix.TransformPoints(points);

                                // The points are read eight numbers at a time: a line to the first
                                // pair, then a cubic Bezier through the next three pairs.
                                for (int j = 0; j < points.Length; j += 8)
                                {
                                    path.AddLineTo(points[j], points[j + 1]);
                                    path.AddBezierTo(points[j + 2], points[j + 3], points[j + 4], points[j + 5], points[j + 6], points[j + 7]);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws an image inside its viewport at (x, y). width and height fall back to 1, the
        /// viewport is clipped so nothing spills out, and the state is restored whether or not the
        /// image loads.
        /// </summary>
        private void RenderImageElementG(PdfGraphics pdfGraphics, XmlNode imageElement)
        {
            double x = SvgUtils.GetLength(imageElement, this.xmlNameCache.GetName("x"), 0);
            double y = SvgUtils.GetLength(imageElement, this.xmlNameCache.GetName("y"), 0);
            double width = SvgUtils.GetLength(imageElement, this.xmlNameCache.GetName("width"), 1);
            double height = SvgUtils.GetLength(imageElement, this.xmlNameCache.GetName("height"), 1);
            double viewportWidth = width;
            double viewportHeight = height;

            pdfGraphics.SaveGraphicsState();
            // Translating first lets the clip and the image use coordinates relative to the
            // viewport's corner.
            pdfGraphics.TranslateTransform(x, y);

            var clip = new PdfPath();
            //clip to root size
            clip.AddRectangle(0, 0, width, height);
            pdfGraphics.SetClip(clip);

            // The image is resolved from xlink:href together with the SVG file's folder, which is
            // null for a drawing loaded from a stream.
            PdfImage pdfImage = SvgUtils.LoadImage(imageElement, this.xmlNameCache.GetName("xlink:href"), this.folder);
            if (pdfImage != null)
            {
                double imageWidth = pdfImage.Width;
                double imageHeight = pdfImage.Height;

                string preserveAspectRatio = null;
                bool get_preserveAspectRatio = imageElement.Attributes.TryGetValue(this.xmlNameCache.GetName("preserveAspectRatio"), out preserveAspectRatio);
                // With no preserveAspectRatio, or with align none or empty, the image is stretched
                // to the viewport's width and height.
                if (preserveAspectRatio != null)
                {
                    string[] splittedValue = preserveAspectRatio.Split(new char[] { ' ' });
                    string align = "none";
                    string scale = "meet";
                    if (splittedValue.Length >= 3)
                    {
                        align = splittedValue[1].Trim();
                        scale = splittedValue[2].Trim();
                    }
                    else if (splittedValue.Length == 2)
                    {
                        if (splittedValue[0].Trim() == "defer")
                        {
                            align = splittedValue[1].Trim();
                        }
                        else
                        {
                            align = splittedValue[0].Trim();
                            scale = splittedValue[1].Trim();
                        }
                    }
                    else if (splittedValue.Length == 1)
                    {
                        align = splittedValue[0].Trim();
                    }
                    if (align != "none")
                    {
                        if (align != "")
                        {
                            double backgroundRatio = imageWidth / imageHeight;
                            double viewBoxRatio = viewportWidth / viewportHeight;
                            // For meet, a viewport wider than the image fits the height and leaves
                            // horizontal space; for slice the test flips, so the image covers the
                            // viewport and overflows. Example: a 200x100 viewport, a 50x50 image
                            // and meet give ratios 2 and 1, so the height is fitted, the image is
                            // 100x100, and xMid shifts it by 50.
                            bool fitHeight = scale == "meet" ? viewBoxRatio > backgroundRatio : viewBoxRatio < backgroundRatio;
                            if (fitHeight)
                            {
                                height = viewportHeight;
                                width = height * backgroundRatio;

                                if (align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
                                {
                                    pdfGraphics.TranslateTransform((viewportWidth - width) / 2, 0);
                                }
                                else if (align == "xMaxYMin" || align == "xMaxYMid" || align == "xMaxYMax")
                                {
                                    pdfGraphics.TranslateTransform(viewportWidth - width, 0);
                                }
                            }
                            else
                            {
                                // Otherwise the width fills the viewport and the height follows
                                // the image ratio. The YMid and YMax alignments place the leftover
                                // vertical space.
                                width = viewportWidth;
                                height = width / backgroundRatio;

                                if (align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
                                {
                                    pdfGraphics.TranslateTransform(0, (viewportHeight - height) / 2);
                                }
                                else if (align == "xMinYMax" || align == "xMidYMax" || align == "xMaxYMax")
                                {
                                    pdfGraphics.TranslateTransform(0, viewportHeight - height);
                                }
                            }
                        }
                    }
                }
                // Drawn at the origin because the viewport offset and the alignment shift are
                // already in the transform.
                pdfGraphics.DrawImage(pdfImage, 0, 0, width, height);
            }
            pdfGraphics.RestoreGraphicsState();
        }

        #endregion

        #region //  utils

        /// <summary>
        /// It will select a regular font, bold font, italic font, or bold-italic font from
        /// the SVG node. Then will return it to the caller.
        /// </summary>
        /// <param name="node">the SVG node</param>
        /// <returns>The font that matches the weight and style of the node.</returns>
        private PdfFont GetMergedFont(XmlNode node)
        {
            // Starts from the regular font and switches by the inherited font-style and
            // font-weight. Numeric weights 600 to 900 and the keywords bold and bolder count as
            // bold; all other values count as normal. The returned object is the stored default
            // itself, which RenderTextSpanG changes while drawing.
            PdfFont font = this.defaultRegularFont;

            string fontStyle = SvgUtils.GetInheritedAttribute(node, this.xmlNameCache.GetName("font-style"));
            bool italic = fontStyle == "italic" || fontStyle == "oblique";

            string fontWeight = SvgUtils.GetInheritedAttribute(node, this.xmlNameCache.GetName("font-weight"));
            bool bold = fontWeight == "bold" ||
                        fontWeight == "bolder" ||
                        fontWeight == "600" ||
                        fontWeight == "700" ||
                        fontWeight == "800" ||
                        fontWeight == "900";

            if (bold && italic)
            {
                font = this.defaultBoldItalicFont;
            }
            else if (bold)
            {
                font = defaultBoldFont;
            }
            else if (italic)
            {
                font = defaultItalicFont;
            }

            return font;
        }

        #endregion

    }
}
