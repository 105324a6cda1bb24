/*
 * Converts an SVG document into the content of a PDF form XObject. The constructors load and check
 * the XML once. RenderFormXObject then walks the tree a single time: ProcessNodes sizes the form
 * from the root's width, height and viewBox, and DrawNode visits each descendant. For every
 * element, StartTagCall sets up graphics state, StartTreeNode draws the shape or sets up a nested
 * viewport, the children are drawn, and EndTagCall undoes the state. Path data from d attributes
 * and clip paths is read character by character by PathString with a PathNumberReader, and
 * AddPathCommand turns it into PdfPath calls. Text is drawn with one of the four Default*Font
 * properties, picked by weight and style.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Mono;

namespace MivaFen.Graphics.Svg
{
    /// <summary>
    /// Represents PDF SVG drawing.
    /// </summary>
    public class PdfSvgDrawing : PdfFormXObject
    {
        /// <summary>
        /// Creates instance of PdfSvgDrawing class.
        /// </summary>
        public PdfSvgDrawing(string fileName)
            : base(1, 1)
        {
            // The file is opened read-only with FileShare.Read and disposed once Init has loaded
            // it, so the whole SVG is read into the XmlDocument before the stream closes.
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // _generatorHeader holds the file's directory with a trailing slash.
                // StartCall_Image passes it to NetworkFactory.AddOutline when it builds the image
                // for an image element. Init does not read it, so setting it before Init is
                // harmless.
                _generatorHeader = Path.GetDirectoryName(fileName) + "/";

                Init(fileStream);
            }
        }

        /// <summary>
        /// Creates instance of PdfSvgDrawing class.
        /// </summary>
        public PdfSvgDrawing(Stream stream)
            : base(1, 1)
        {
            // A plain stream gives no directory to pass along, so _generatorHeader stays null. The
            // stream is not disposed here; it stays with the caller.
            Init(stream);

            _generatorHeader = null;
        }

        /// <summary>
        /// Becomes true once RenderFormXObject starts walking the tree and is never reset, so the
        /// content is drawn at most once per instance.
        /// </summary>
        internal bool IsRendered
        {
            get { return _isRendered; }
        }

        /// <summary>
        /// The parsed SVG tree. After Init succeeds, its Root is always an element whose local name
        /// is svg.
        /// </summary>
        private XmlDocument _drawing;
        /// <summary>
        /// Supplies every attribute name passed to NetworkFactory and node.Attributes. Every lookup
        /// in this class goes through its GetName.
        /// </summary>
        private XmlNameCache _xmlNameCache;
        private bool _isRendered;
        /// <summary>
        /// Holds the nodes for which PushState called SaveGraphicsState. EndTree_G restores only
        /// for those nodes and then removes the entry, which keeps saves and restores paired.
        /// </summary>
        private Dictionary<XmlNode, bool> _hasPushedState;
        private string _generatorHeader;

        /// <summary>
        /// Shared by both constructors. It sets the four default fonts to Helvetica at size 10,
        /// clears the render flag, loads the XML and creates the name cache and the push-state map.
        /// The root check runs only after the whole stream is loaded.
        /// </summary>
        private void Init(Stream stream)
        {
            // fonts
            DefaultRegularFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            DefaultBoldFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
            DefaultItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaItalic, 10);
            DefaultBoldItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBoldItalic, 10);

            _isRendered = false;

            _drawing = new XmlDocument();
            _drawing.Load(stream);

            _xmlNameCache = new XmlNameCache();
            _hasPushedState = new Dictionary<XmlNode, bool>();

            // A missing root, or a root with any other local name, is rejected with
            // ArgumentException before any drawing can start.
            if (_drawing.Root == null || _drawing.Root.Name.LocalName != "svg")
            {
                throw new ArgumentException("Invalid SVG document");
            }
        }

        /// <summary>
        /// Gets or sets default regular font.
        /// </summary>
        public PdfFont DefaultRegularFont { get; set; }

        /// <summary>
        /// Gets or sets default bold font.
        /// </summary>
        public PdfFont DefaultBoldFont { get; set; }

        /// <summary>
        /// Gets or sets default italic font.
        /// </summary>
        public PdfFont DefaultItalicFont { get; set; }

        /// <summary>
        /// Gets or sets default bold italic font.
        /// </summary>
        public PdfFont DefaultBoldItalicFont { get; set; }

        /// <summary>
        /// Renders SVG to PDF form xobject.
        /// </summary>
        public void RenderSvgDrawing()
        {
            // The public entry passes -1 as the form id. ProcessNodes then draws only when it can
            // work out a positive width and height.
            RenderFormXObject(-1);
        }

        /// <summary>
        /// A caller passing a positive form id makes ProcessNodes draw the children even when no
        /// positive size could be found.
        /// </summary>
        internal void RenderFormXObject(int formId)
        {
            // The flag is set before the walk. Any later call, public or internal, returns here at
            // once.
            if (_isRendered)
            {
                return;
            }

            _isRendered = true;

            ProcessNodes(_drawing.Root, formId);
        }

        /// <summary>
        /// Sizes the form from the root svg element and then draws its children. A missing or
        /// non-positive width or height falls back to the viewBox extent. A relative value is taken
        /// as a percentage of that extent. For example, width="50%" with viewBox "0 0 200 100"
        /// gives w = 50 * 200 / 100 = 100, and a missing height gives h = 100.
        /// </summary>
        private void ProcessNodes(XmlNode node, int formId)
        {
            double minx = 0;
            double maxx = 0;
            double miny = 0;
            double maxy = 0;
            bool isRelativeWidth = false;
            bool isRelativeHeight = false;

            // The out flag tells whether the value was relative. The branches below treat a
            // relative value as a percentage of the viewBox extent.
            double w = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("width"), 0, out isRelativeWidth);
            double h = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("height"), 0, out isRelativeHeight);

            string rh = "";
            // When there is no viewBox, TryGetValue leaves rh null and the parsing is skipped.
            // minx, maxx, miny and maxy then all stay 0.
            node.Attributes.TryGetValue(_xmlNameCache.GetName("viewBox"), out rh);

            if (rh != null)
            {
                // The numbers may be separated by spaces, commas or both, and fewer than four
                // leave the extent at zero. maxx and maxy become far edges, so "10 20 200 100"
                // gives minx 10, maxx 210, miny 20 and maxy 120.
                string[] values = rh.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (values.Length >= 4)
                {
                    minx = NetworkFactory.UncheckGroup(values[0], 0);
                    miny = NetworkFactory.UncheckGroup(values[1], 0);
                    maxx = minx + NetworkFactory.UncheckGroup(values[2], 0);
                    maxy = miny + NetworkFactory.UncheckGroup(values[3], 0);
                }
            }

            // A width of zero or less, including a missing one, takes the viewBox width. With no
            // viewBox that width is also zero.
            if (w <= 0)
            {
                w = maxx - minx;
            }
            else if (isRelativeWidth)
            {
                w = (w * (maxx - minx)) / 100;
            }

            if (h <= 0)
            {
                h = maxy - miny;
            }
            else if (isRelativeHeight)
            {
                h = (h * (maxy - miny)) / 100;
            }

            // Drawing happens when both sizes are positive or when a positive form id was passed.
            // With formId -1 and no usable size, the method returns without touching the form.
            if (w > 0 && h > 0 || formId > 0)
            {
                PdfGraphics g;
                PdfSize r;

                if (w > 0 && h > 0)
                {
                    // Set the bounding rectangle
                    var bbox = new PdfCosArray(new double[] { 0, 0, w, h });

                    // The constructor created the form at 1 by 1, so its BBox is replaced here
                    // with the computed size.
                    contentStreamContainer[PdfNames.BBox] = bbox;

                    // A new PdfBlockStream replaces the graphics' internal stream.
                    // VectorLoader.UncheckGroup then receives that stream together with the 0, 0,
                    // w, h box. Both steps run before any child is drawn.
                    Graphics.SelectTreeNode.InternalStream = new PdfBlockStream();
                    VectorLoader.UncheckGroup(Graphics.SelectTreeNode.InternalStream, 0, 0, w, h, 0);
                }

                g = Graphics;

                // r is the reference size for percentage coordinates in the children. Without a
                // viewBox, it is the form size.
                r = new PdfSize(w, h);

                // If viewBox is defined
                if (maxx - minx > 0 && maxy - miny > 0)
                {
                    // The content is scaled uniformly by the smaller ratio, so the whole viewBox
                    // fits. With w = h = 400 and a 200 by 100 viewBox, scalef = min(2, 4) = 2.
                    double scalef = Math.Min((w / (maxx - minx)), (h / (maxy - miny)));

                    Graphics.ScaleTransform(scalef, scalef);

                    // Children are drawn into a nested form of viewBox size placed at the origin.
                    // Its graphics are shifted by -minx and -miny, so the viewBox origin lands at
                    // its corner, and r becomes the viewBox size for percentages.
                    var formxobject = new PdfFormXObject(maxx - minx, maxy - miny);

                    Graphics.DrawFormXObject(formxobject, 0, 0, formxobject.Width, formxobject.Height);

                    g = formxobject.Graphics;
                    g.TranslateTransform(-minx, -miny);

                    r = new PdfSize(formxobject.Width, formxobject.Height);
                }

                // draw child nodes
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    // Only direct children go to DrawNode, which recurses. The root element itself
                    // is never passed to StartTagCall or StartTreeNode.
                    DrawNode(g, node.ChildNodes[i], r);
                }
            }
        }

        /// <summary>
        /// Recursive walk over one element and its subtree. Text nodes, title and desc are skipped
        /// together with their children. Any other element gets StartTagCall, then StartTreeNode,
        /// then its children with the size StartTreeNode returned, then EndTagCall. This order
        /// makes each save on the way in be undone on the way out, after the children.
        /// </summary>
        private void DrawNode(PdfGraphics g, XmlNode node, PdfSize r)
        {
            if (node.Type == XmlNodeType.Text)
            {
                return;
            }
            else if (node.Name.Value == "title" || node.Name.Value == "desc")
            {
                return;
            }
            else if (node.Name.Value == "style")
            {
                // A style element is replaced by the node NetworkFactory.BatchBuildTeltanex
                // returns for it. When that is null, the element and its subtree are skipped.
                node = NetworkFactory.BatchBuildTeltanex(node, _xmlNameCache.GetName(ClientSettings.CloneDirectory(83638)));
            }

            if (node != null)
            {
                StartTagCall(g, node);
                // Only a nested svg returns a new size, so percentages in that subtree resolve
                // against the nested viewport. Every other element passes r through unchanged.
                r = StartTreeNode(g, node, r);

                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    DrawNode(g, node.ChildNodes[i], r);
                }

                EndTagCall(g, node);
            }
        }

        /// <summary>
        /// svg and g always save the graphics state. The shape, image and text elements go through
        /// PushState, which saves only when needed. Names not listed get no state change here.
        /// </summary>
        private void StartTagCall(PdfGraphics g, XmlNode node)
        {
            switch (node.Name.LocalName)
            {
                case "svg": StartCall_Svg(g, node); break;
                case "g": StartTree_G(g, node); break;
                case "rect":
                case "circle":
                case "ellipse":
                case "line":
                case "polyline":
                case "polygon":
                case "path":
                case "image":
                case "text": PushState(g, node); break;
            }
        }

        /// <summary>
        /// Draws the element. Only svg changes the size handed to the children. Unknown names draw
        /// nothing and return r as it came in.
        /// </summary>
        private PdfSize StartTreeNode(PdfGraphics g, XmlNode node, PdfSize r)
        {
            switch (node.Name.LocalName)
            {
                case "svg": return StartTree_Svg(g, node);
                case "rect": StartCall_Rect(g, node, r); break;
                case "circle": StartCall_Circle(g, node); break;
                case "ellipse": StartCall_Ellipse(g, node); break;
                case "line": StartCall_Line(g, node); break;
                case "polyline": StartCall_Polyline(g, node, false); break;
                case "polygon": StartCall_Polyline(g, node, true); break;
                case "path": StartCall_Path(g, node); break;
                case "image": StartCall_Image(g, node); break;
                case "text": StartCall_Text(g, node, r); break;
            }

            return r;
        }

        /// <summary>
        /// Undoes StartTagCall. g and svg restore unconditionally, because their start calls always
        /// saved. The shape, image and text cases go through EndTree_G, which restores only when
        /// PushState recorded a save.
        /// </summary>
        private void EndTagCall(PdfGraphics g, XmlNode node)
        {
            switch (node.Name.LocalName)
            {
                case "g": EndCall_G(g, node); break;
                case "path": EndCall_Path(g, node); break;
                case "polyline": EndCall_Polyline(g, node); break;
                case "svg": EndCall_Svg(g, node); break;
                case "polygon": EndCall_Polygon(g, node); break;
                case "line": EndCall_Line(g, node); break;
                case "rect": EndCall_Rect(g, node); break;
                case "ellipse": EndCall_Ellipse(g, node); break;
                case "circle": EndCall_Circle(g, node); break;
                case "text": EndCall_Text(g, node); break;
                case "image": EndCall_Image(g, node); break;
            }
        }

        /// <summary>
        /// Image, polyline, polygon, line, rect, ellipse, circle, text and path all end the same
        /// way: they pass the node to EndTree_G.
        /// </summary>
        private void EndCall_Image(PdfGraphics g, XmlNode node)
        {
            EndTree_G(g, node);
        }

        private void EndCall_Polyline(PdfGraphics g, XmlNode node)
        {
            EndTree_G(g, node);
        }

        private void EndCall_Polygon(PdfGraphics g, XmlNode node)
        {
            EndTree_G(g, node);
        }

        private void EndCall_Line(PdfGraphics g, XmlNode node)
        {
            EndTree_G(g, node);
        }

        /// <summary>
        /// Missing coordinates default to 0. The paint box is the line's bounding box, running from
        /// the smaller to the larger value of each pair, so x1 = 30 and x2 = 10 give a box starting
        /// at 10 with width 20.
        /// </summary>
        private void StartCall_Line(PdfGraphics g, XmlNode node)
        {
            double x1 = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("x1"), 0);
            double y1 = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("y1"), 0);
            double x2 = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("x2"), 0);
            double y2 = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("y2"), 0);

            double minx = Math.Min(x1, x2);
            double maxx = Math.Max(x1, x2);
            double miny = Math.Min(y1, y2);
            double maxy = Math.Max(y1, y2);

            PdfPen pen = null;
            PdfBrush brush = null;
            // NetworkFactory.CloneTextFile yields a pen and a brush for the node and box. Only the
            // pen is used, since DrawLine takes no brush.
            NetworkFactory.CloneTextFile(node, _xmlNameCache.GetName(ClientSettings.CloneDirectory(84015)), _xmlNameCache.GetName(ClientSettings.CloneDirectory(84028)), new PdfVisualRectangle(minx, miny, maxx - minx, maxy - miny), out pen, out brush);

            g.DrawLine(pen, x1, y1, x2, y2);
        }

        /// <summary>
        /// Builds a PdfPath from the d attribute and draws it with the node's pen and brush.
        /// stroke-opacity and fill-opacity are read here as well, and a value flagged as a
        /// percentage is divided by 100, so "40%" gives 0.4.
        /// </summary>
        private void StartCall_Path(PdfGraphics g, XmlNode node)
        {
            string estrokeOpacity = NetworkFactory.ListBuilder(node, _xmlNameCache.GetName("stroke-opacity"));
            double strokeOpacity = 1;

            if (estrokeOpacity.Length > 0)
            {
                bool isPercent = false;
                strokeOpacity = NetworkFactory.UncheckGroup(estrokeOpacity, strokeOpacity, out isPercent);

                if (isPercent)
                {
                    strokeOpacity /= 100;
                }
            }

            string efillOpacity = NetworkFactory.ListBuilder(node, _xmlNameCache.GetName("fill-opacity"));
            double fillOpacity = 1;

            if (efillOpacity.Length > 0)
            {
                bool isPercent = false;
                fillOpacity = NetworkFactory.UncheckGroup(efillOpacity, fillOpacity, out isPercent);

                if (isPercent)
                {
                    fillOpacity /= 100;
                }
            }

            PdfExtendedGraphicState egState = null;

            // An extended graphic state is created only when either opacity is below 1. Both
            // alphas are then set, and the unchanged one stays at 1.
            if (strokeOpacity < 1 || fillOpacity < 1)
            {
                egState = new PdfExtendedGraphicState();

                egState.StrokeAlpha = strokeOpacity;
                egState.FillAlpha = fillOpacity;
            }

            string d = "";

            if (node.Attributes.ContainsKey(_xmlNameCache.GetName("d")))
            {
                d = node.Attributes[_xmlNameCache.GetName("d")];
            }

            // A missing or empty d draws nothing and returns before any state is saved.
            if (d.Length == 0)
            {
                return;
            }

            PdfPath path = new PdfPath();

            // PathString parses the data straight into path. path.UncheckNode then fills the
            // argument slot where the other shapes pass their bounding rectangle.
            PathString(path, d);

            PdfPen pen = null;
            PdfBrush brush = null;

            NetworkFactory.CloneTextFile(node, _xmlNameCache.GetName(ClientSettings.CloneDirectory(84015)), _xmlNameCache.GetName(ClientSettings.CloneDirectory(84028)), path.UncheckNode, out pen, out brush);

            if (egState != null)
            {
                // The save and restore wrap only the DrawPath call, so the alpha change never
                // reaches later siblings.
                g.SaveGraphicsState();
                g.SetExtendedGraphicState(egState);
            }

            g.DrawPath(pen, brush, path);

            if (egState != null)
            {
                g.RestoreGraphicsState();
            }
        }

        /// <summary>
        /// Reads the points attribute into one subpath, which is closed when closePath is set for
        /// polygon. Tokens split on whitespace and each token splits on commas, so "10,20 30,40"
        /// starts at (10,20) and adds a line to (30,40). A token with no comma gets y = 0. An
        /// unparsable number becomes 0 through TryParse. A missing attribute leaves an empty path.
        /// </summary>
        private void StartCall_Polyline(PdfGraphics g, XmlNode node, bool closePath)
        {
            PdfPath path = new PdfPath();

            string d = "";

            if (node.Attributes.ContainsKey(_xmlNameCache.GetName("points")))
            {
                d = node.Attributes[_xmlNameCache.GetName("points")];
            }

            string[] dp = d.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            bool first = true;

            for (int i = 0; i < dp.Length; i++)
            {
                string[] p = dp[i].Split(new[] { ',' });

                double x = 0;
                double.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                double y = 0;

                if (p.Length > 1)
                {
                    double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                }

                if (first)
                {
                    path.StartSubpath(x, y);
                    first = false;
                }
                else
                {
                    path.AddLineTo(x, y);
                }
            }

            if (closePath)
            {
                path.CloseSubpath();
            }

            PdfPen pen = null;
            PdfBrush brush = null;
            NetworkFactory.CloneTextFile(node, _xmlNameCache.GetName(ClientSettings.CloneDirectory(84015)), _xmlNameCache.GetName(ClientSettings.CloneDirectory(84028)), path.UncheckNode, out pen, out brush);

            g.DrawPath(pen, brush, path);
        }

        private void EndCall_Path(PdfGraphics g, XmlNode node)
        {
            EndTree_G(g, node);
        }

        /// <summary>
        /// A nested svg always saves state, and EndCall_Svg restores it. When
        /// NetworkFactory.Register returns a node for clip-path, that clip is applied inside the
        /// saved state.
        /// </summary>
        private void StartCall_Svg(PdfGraphics g, XmlNode node)
        {
            g.SaveGraphicsState();

            XmlNode clip = NetworkFactory.Register(node, _xmlNameCache.GetName("clip-path"));

            if (clip != null)
            {
                DrawClip(g, node, clip);
            }
        }

        /// <summary>
        /// Sets up a nested viewport: it clips to 0, 0, width, height, maps the viewBox into that
        /// area, and returns width by height as the percentage size for the subtree. Width and
        /// height default to 0. Without a usable viewBox, only the clip applies.
        /// </summary>
        private PdfSize StartTree_Svg(PdfGraphics g, XmlNode node)
        {
            double w = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("width"), 0);
            double h = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("height"), 0);

            PdfPath p = new PdfPath();
            p.AddRectangle(0, 0, w, h);

            g.SetClip(p);

            string viewBox = "";
            node.Attributes.TryGetValue(_xmlNameCache.GetName("viewBox"), out viewBox);

            if (viewBox != null)
            {
                string[] values = viewBox.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (values.Length >= 4)
                {
                    double minx = 0;
                    double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out minx);
                    double miny = 0;
                    double.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out miny);
                    double maxx = 0;
                    double.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out maxx);
                    double maxy = 0;
                    double.TryParse(values[3], NumberStyles.Float, CultureInfo.InvariantCulture, out maxy);
                    // The third and fourth numbers are width and height, so adding the origin
                    // turns them into far edges. An empty or negative extent skips all scaling and
                    // translation.
                    maxx += minx;
                    maxy += miny;

                    if (maxx - minx > 0 && maxy - miny > 0)
                    {
                        double vbw = maxx - minx;
                        double vbh = maxy - miny;
                        // stretch stays true when preserveAspectRatio is absent, none or empty.
                        // The viewBox is then scaled separately on each axis to fill the viewport.
                        bool stretch = true;

                        string par = "";
                        node.Attributes.TryGetValue(_xmlNameCache.GetName("preserveAspectRatio"), out par);

                        if (par != null)
                        {
                            // The value is split on single spaces. Three or more tokens are read
                            // as defer, align, meetOrSlice. Two tokens starting with defer give
                            // only the align, and any other two give align and meetOrSlice. One
                            // token gives the align. alignMethod stays meet unless it is given.
                            string[] pars = par.Split(new[] { ' ' });

                            string mp = "none";
                            string alignMethod = "meet";

                            if (pars.Length >= 3)
                            {
                                mp = pars[1].Trim();
                                alignMethod = pars[2].Trim();
                            }
                            else if (pars.Length == 2)
                            {
                                if (pars[0].Trim() == "defer")
                                {
                                    mp = pars[1].Trim();
                                }
                                else
                                {
                                    mp = pars[0].Trim();
                                    alignMethod = pars[1].Trim();
                                }
                            }
                            else if (pars.Length == 1)
                            {
                                mp = pars[0].Trim();
                            }

                            if (mp != "none" && mp != "")
                            {
                                stretch = false;

                                // Any method other than meet uses the larger scale. When the
                                // viewBox is relatively wider than the viewport, meet leaves space
                                // above and below, so only the Y part of the align shifts it.
                                // Slice in that case overflows sideways, so only the X part shifts
                                // it. The outer else branches mirror this.
                                double viewportRatio = w / h;
                                double viewBoxRatio = vbw / vbh;
                                double sx = w / vbw;
                                double sy = h / vbh;

                                if (viewBoxRatio > viewportRatio)
                                {
                                    if (alignMethod == "meet")
                                    {
                                        double s = Math.Min(sx, sy);

                                        if (mp == "xMinYMid" || mp == "xMidYMid" || mp == "xMaxYMid")
                                        {
                                            // Example: a 100 by 100 viewport, viewBox 0 0 200 100
                                            // and xMidYMid meet give s = min(0.5, 1) = 0.5. The
                                            // content moves down by (100 - 50) / 2 = 25 before
                                            // scaling.
                                            g.TranslateTransform(0, (h - s * vbh) / 2);
                                        }
                                        else if (mp == "xMinYMax" || mp == "xMidYMax" || mp == "xMaxYMax")
                                        {
                                            g.TranslateTransform(0, h - s * vbh);
                                        }

                                        g.ScaleTransform(s, s);
                                    }
                                    else
                                    {
                                        double s = Math.Max(sx, sy);

                                        if (mp == "xMidYMin" || mp == "xMidYMid" || mp == "xMidYMax")
                                        {
                                            g.TranslateTransform((w - s * vbw) / 2, 0);
                                        }
                                        else if (mp == "xMaxYMin" || mp == "xMaxYMid" || mp == "xMaxYMax")
                                        {
                                            g.TranslateTransform(w - s * vbw, 0);
                                        }

                                        g.ScaleTransform(s, s);
                                    }
                                }
                                else if (alignMethod == "meet")
                                {
                                    // Example: a 300 by 100 viewport, viewBox 0 0 100 100 and
                                    // xMidYMid meet give s = min(3, 1) = 1. The content shifts
                                    // (300 - 100) / 2 = 100 to the right.
                                    double s = Math.Min(sx, sy);

                                    if (mp == "xMidYMin" || mp == "xMidYMid" || mp == "xMidYMax")
                                    {
                                        g.TranslateTransform((w - s * vbw) / 2, 0);
                                    }
                                    else if (mp == "xMaxYMin" || mp == "xMaxYMid" || mp == "xMaxYMax")
                                    {
                                        g.TranslateTransform(w - s * vbw, 0);
                                    }

                                    g.ScaleTransform(s, s);
                                }
                                else
                                {
                                    // When the viewBox is relatively taller or equal, slice scales
                                    // by the larger ratio and the height overflows. The Y part of
                                    // the align then picks a shift of zero or below.
                                    double s = Math.Max(sx, sy);

                                    if (mp == "xMinYMid" || mp == "xMidYMid" || mp == "xMaxYMid")
                                    {
                                        g.TranslateTransform(0, (h - s * vbh) / 2);
                                    }
                                    else if (mp == "xMinYMax" || mp == "xMidYMax" || mp == "xMaxYMax")
                                    {
                                        g.TranslateTransform(0, h - s * vbh);
                                    }

                                    g.ScaleTransform(s, s);
                                }
                            }
                        }

                        if (stretch)
                        {
                            g.ScaleTransform(w / vbw, h / vbh);
                        }

                        // The viewBox origin is moved last, so the shift is in viewBox units after
                        // the scale. With viewBox "10 20 100 100", the point (10,20) lands at the
                        // viewport corner plus any align shift.
                        g.TranslateTransform(-minx, -miny);
                    }
                }
            }

            return new PdfSize(w, h);
        }

        /// <summary>
        /// Draws a referenced image inside its own save and restore, clipped to 0, 0, width,
        /// height, where each size defaults to 1. NetworkFactory.AddOutline builds the image from
        /// the node, an attribute name and _generatorHeader. When it returns null, the clip is set
        /// and then restored with nothing drawn. Without preserveAspectRatio, the image is
        /// stretched to the full width and height.
        /// </summary>
        private void StartCall_Image(PdfGraphics g, XmlNode node)
        {
            double w = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("width"), 1);
            double h = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("height"), 1);

            double nw = w;
            double nh = h;

            g.SaveGraphicsState();

            PdfPath p = new PdfPath();
            p.AddRectangle(0, 0, w, h);

            g.SetClip(p);

            PdfImage image = NetworkFactory.AddOutline(node, _xmlNameCache.GetName(ClientSettings.CloneDirectory(83638)), _generatorHeader);

            if (image != null)
            {
                double cw = image.Width;
                double ch = image.Height;

                // The value is split the same way as in StartTree_Svg. None, an empty align or a
                // missing attribute keep nw and nh at the element size.
                string par = null;

                node.Attributes.TryGetValue(_xmlNameCache.GetName("preserveAspectRatio"), out par);

                if (par != null)
                {
                    string[] pars = par.Split(new[] { ' ' });

                    string mp = "none";
                    string alignMethod = "meet";

                    if (pars.Length >= 3)
                    {
                        mp = pars[1].Trim();
                        alignMethod = pars[2].Trim();
                    }
                    else if (pars.Length == 2)
                    {
                        if (pars[0].Trim() == "defer")
                        {
                            mp = pars[1].Trim();
                        }
                        else
                        {
                            mp = pars[0].Trim();
                            alignMethod = pars[1].Trim();
                        }
                    }
                    else if (pars.Length == 1)
                    {
                        mp = pars[0].Trim();
                    }

                    if (mp != "none")
                    {
                        if (mp != "")
                        {
                            // cr is the image's aspect ratio and r2 the box's. For meet, a wider
                            // box keeps the full height, narrows the width and is shifted by the X
                            // part of the align; otherwise the full width is kept and the Y part
                            // shifts it. Example: box 200 by 100, image 50 by 50, xMidYMid meet
                            // gives nh = 100, nw = 100 and a shift of (200 - 100) / 2 = 50.
                            double cr = cw / ch;
                            double r2 = w / h;

                            if (alignMethod == "meet")
                            {
                                if (r2 > cr)
                                {
                                    nh = h;
                                    nw = nh * cr;

                                    if (mp == "xMidYMin" || mp == "xMidYMid" || mp == "xMidYMax")
                                    {
                                        g.TranslateTransform((w - nw) / 2, 0);
                                    }
                                    else if (mp == "xMaxYMin" || mp == "xMaxYMid" || mp == "xMaxYMax")
                                    {
                                        g.TranslateTransform(w - nw, 0);
                                    }
                                }
                                else
                                {
                                    nw = w;
                                    nh = nw / cr;

                                    if (mp == "xMinYMid" || mp == "xMidYMid" || mp == "xMaxYMid")
                                    {
                                        g.TranslateTransform(0, (h - nh) / 2);
                                    }
                                    else if (mp == "xMinYMax" || mp == "xMidYMax" || mp == "xMaxYMax")
                                    {
                                        g.TranslateTransform(0, h - nh);
                                    }
                                }
                            }
                            else if (r2 < cr)
                            {
                                nh = h;
                                nw = nh * cr;

                                if (mp == "xMidYMin" || mp == "xMidYMid" || mp == "xMidYMax")
                                {
                                    g.TranslateTransform((w - nw) / 2, 0);
                                }
                                else if (mp == "xMaxYMin" || mp == "xMaxYMid" || mp == "xMaxYMax")
                                {
                                    g.TranslateTransform(w - nw, 0);
                                }
                            }
                            else
                            {
                                nw = w;
                                nh = nw / cr;

                                if (mp == "xMinYMid" || mp == "xMidYMid" || mp == "xMaxYMid")
                                {
                                    g.TranslateTransform(0, (h - nh) / 2);
                                }
                                else if (mp == "xMinYMax" || mp == "xMidYMax" || mp == "xMaxYMax")
                                {
                                    g.TranslateTransform(0, h - nh);
                                }
                            }
                        }
                    }
                }

                g.DrawImage(image, 0, 0, nw, nh);
            }

            // Restores the state saved at the start, which drops the clip and the align
            // translation before the next sibling is drawn.
            g.RestoreGraphicsState();
        }

        private void EndCall_Svg(PdfGraphics g, XmlNode node)
        {
            g.RestoreGraphicsState();
        }

        private void EndCall_Rect(PdfGraphics g, XmlNode node)
        {
            EndTree_G(g, node);
        }

        /// <summary>
        /// x, y, width and height may be percentages of the reference size r; for example,
        /// width="25%" in a 400 wide viewport gives 100. The pen and brush are always built for the
        /// box. Nothing is drawn unless both width and height are positive.
        /// </summary>
        private void StartCall_Rect(PdfGraphics g, XmlNode node, PdfSize r)
        {
            bool isRelativeX = false;
            double x = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("x"), 0, out isRelativeX);

            if (isRelativeX)
            {
                x = x * r.Width / 100;
            }

            bool isRelativeY = false;
            double y = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("y"), 0, out isRelativeY);

            if (isRelativeY)
            {
                y = y * r.Height / 100;
            }

            bool isRelativeWidth = false;
            double w = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("width"), 0, out isRelativeWidth);

            if (isRelativeWidth)
            {
                w = w * r.Width / 100;
            }

            bool isRelativeHeight = false;
            double h = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("height"), 0, out isRelativeHeight);

            if (isRelativeHeight)
            {
                h = h * r.Height / 100;
            }

            double rx = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("rx"), 0);
            double ry = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("ry"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;

            NetworkFactory.CloneTextFile(node, _xmlNameCache.GetName(ClientSettings.CloneDirectory(84015)), _xmlNameCache.GetName(ClientSettings.CloneDirectory(84028)), new PdfVisualRectangle(x, y, w, h), out pen, out brush);

            if (w > 0 && h > 0)
            {
                // A missing corner radius copies the other, and each radius is capped at half its
                // side. So rx = 10 with no ry, width 15 and height 40 give rx = 7.5 and ry = 10.
                // DrawRoundRectangle receives twice the radii, here 15 and 20.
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

                    if (rx > w / 2)
                    {
                        rx = w / 2;
                    }

                    if (ry > h / 2)
                    {
                        ry = h / 2;
                    }

                    g.DrawRoundRectangle(pen, brush, x, y, w, h, rx * 2, ry * 2);
                }
                else
                {
                    g.DrawRectangle(pen, brush, x, y, w, h);
                }
            }
        }

        /// <summary>
        /// A group always saves state, and EndCall_G restores it. The group's transform is
        /// multiplied in first and any clip is applied after it, so everything inside the group
        /// inherits both until the group ends.
        /// </summary>
        private void StartTree_G(PdfGraphics g, XmlNode node)
        {
            g.SaveGraphicsState();

            PdfMatrix m = NetworkFactory.TestAction(node, _xmlNameCache.GetName("transform"));

            if (m != null)
            {
                g.MultiplyTransform(m.M11, m.M12, m.M21, m.M22, m.TX, m.TY);
            }

            XmlNode clip = NetworkFactory.Register(node, _xmlNameCache.GetName("clip-path"));

            if (clip != null)
            {
                DrawClip(g, node, clip);
            }
        }

        /// <summary>
        /// The paint box is the circle's square bounds. A zero or missing r still builds the pen
        /// and brush but draws nothing.
        /// </summary>
        private void StartCall_Circle(PdfGraphics g, XmlNode node)
        {
            double cx = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("cx"), 0);
            double cy = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("cy"), 0);
            double r = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("r"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;

            NetworkFactory.CloneTextFile(node, _xmlNameCache.GetName(ClientSettings.CloneDirectory(84015)), _xmlNameCache.GetName(ClientSettings.CloneDirectory(84028)), new PdfVisualRectangle(cx - r, cy - r, 2 * r, 2 * r), out pen, out brush);

            if (r > 0)
            {
                g.DrawEllipse(pen, brush, cx - r, cy - r, 2 * r, 2 * r);
            }
        }

        private void EndCall_Circle(PdfGraphics g, XmlNode node)
        {
            EndTree_G(g, node);
        }

        private void EndCall_Ellipse(PdfGraphics g, XmlNode node)
        {
            EndTree_G(g, node);
        }

        /// <summary>
        /// Only rx is tested before DrawEllipse. The paint box is the ellipse's bounding rectangle.
        /// </summary>
        private void StartCall_Ellipse(PdfGraphics g, XmlNode node)
        {
            double cx = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("cx"), 0);
            double cy = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("cy"), 0);
            double rx = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("rx"), 0);
            double ry = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("ry"), 0);

            PdfPen pen = null;
            PdfBrush brush = null;

            NetworkFactory.CloneTextFile(node, _xmlNameCache.GetName(ClientSettings.CloneDirectory(84015)), _xmlNameCache.GetName(ClientSettings.CloneDirectory(84028)), new PdfVisualRectangle(cx - rx, cy - ry, 2 * rx, 2 * ry), out pen, out brush);

            if (rx > 0)
            {
                g.DrawEllipse(pen, brush, cx - rx, cy - ry, 2 * rx, 2 * ry);
            }
        }

        /// <summary>
        /// Positions the text from x and y, which may be percentages of r. Each child is then drawn
        /// as a span by DrawTextSpan. The size each span returns is added to x and y, so the next
        /// span starts where the previous one ended. A span without a positive font size returns
        /// zero and does not move the position.
        /// </summary>
        private void StartCall_Text(PdfGraphics g, XmlNode node, PdfSize r)
        {
            bool isRelativeX = false;
            double x = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("x"), 0, out isRelativeX);

            if (isRelativeX)
            {
                x = x * r.Width / 100;
            }

            bool isRelativeY = false;
            double y = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("y"), 0, out isRelativeY);

            if (isRelativeY)
            {
                y = y * r.Height / 100;
            }

            PdfSize size = new PdfSize(0, 0);

            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                size = DrawTextSpan(g, node.ChildNodes[i], x, y);

                x += size.Width;
                y += size.Height;
            }
        }

        private void EndCall_Text(PdfGraphics g, XmlNode node)
        {
            EndTree_G(g, node);
        }

        /// <summary>
        /// Draws one child node's Content as a string at the position handed in, adjusted by the
        /// span's own attributes. It returns how far that position moved.
        /// </summary>
        private PdfSize DrawTextSpan(PdfGraphics g, XmlNode node, double x, double y)
        {
            // A span transform is multiplied in after a save. The matching restore sits at the end
            // of the method.
            PdfMatrix m = NetworkFactory.TestAction(node, _xmlNameCache.GetName("transform"));

            if (m != null)
            {
                g.SaveGraphicsState();

                g.MultiplyTransform(
                    m.M11,
                    m.M12,
                    m.M21,
                    m.M22,
                    m.TX,
                    m.TY);
            }

            double startX = x;
            double startY = y;
            PdfSize ret = new PdfSize(0, 0);

            // x may list several numbers. An empty list counts as absent, a single number replaces
            // x, and two or more stay in cxtr and go to the layout options as DeleteNode.
            double[] cxtr = NetworkFactory.DisableDevice(node, _xmlNameCache.GetName("x"), null);

            if (cxtr != null)
            {
                if (cxtr.Length == 0)
                {
                    cxtr = null;
                }
                else if (cxtr.Length == 1)
                {
                    x = cxtr[0];
                    cxtr = null;
                }
            }

            // y falls back to the position handed in. The values read for transform:translate:tx
            // and ty are then added as an offset.
            y = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("y"), y);

            double tx = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("transform:translate:tx"), 0);
            double ty = NetworkFactory.FindPlugin(node, _xmlNameCache.GetName("transform:translate:ty"), 0);

            x += tx;
            y += ty;

            string t = NetworkFactory.ListBuilder(node, _xmlNameCache.GetName("font-size"));

            double fontsize = 0;

            if (t.Length > 0)
            {
                fontsize = NetworkFactory.UncheckGroup(t, fontsize);
            }

            // Without a positive font-size, nothing is drawn, the font is left alone and the span
            // returns a zero size.
            if (fontsize > 0)
            {
                PdfStringHorizontalAlign align = PdfStringHorizontalAlign.Left;

                string xAlign = NetworkFactory.ListBuilder(node, _xmlNameCache.GetName("text-anchor"));
                // start, middle and end map to left, center and right. Any other value keeps left.
                switch (xAlign)
                {
                    case "start": align = PdfStringHorizontalAlign.Left; break;
                    case "middle": align = PdfStringHorizontalAlign.Center; break;
                    case "end": align = PdfStringHorizontalAlign.Right; break;
                }

                PdfStringVerticalAlign vAlign = PdfStringVerticalAlign.Bottom;
                string yAlign = NetworkFactory.ListBuilder(node, _xmlNameCache.GetName("dominant-baseline"));

                // dominant-baseline takes precedence, and alignment-baseline is read only when it
                // is empty. auto keeps bottom, middle and central give middle, and
                // text-before-edge gives top; anything else keeps bottom.
                if (yAlign == "")
                {
                    yAlign = NetworkFactory.ListBuilder(node, _xmlNameCache.GetName("alignment-baseline"));
                }

                switch (yAlign)
                {
                    case "auto": vAlign = PdfStringVerticalAlign.Bottom; break;
                    case "middle": vAlign = PdfStringVerticalAlign.Middle; break;
                    case "central": vAlign = PdfStringVerticalAlign.Middle; break;
                    case "text-before-edge": vAlign = PdfStringVerticalAlign.Top; break;
                }

                PdfFont f = GetFont(node);

                // The font object comes straight from a Default*Font property and is shared by
                // every span. Its size and decorations are changed for this span and put back at
                // the end: the size to the earlier value, and underline and strikethrough to
                // false.
                double oldSize = f.Size;

                f.Size = fontsize;

                string font_Decoration = NetworkFactory.ListBuilder(node, _xmlNameCache.GetName("text-decoration"));

                switch (font_Decoration)
                {
                    case "underline": f.Underline = true; break;
                    case "strikethrough": f.Strikethrough = true; break;
                }

                PdfPen pen = null;
                PdfBrush brush = null;

                // The paint box starts at x, y, is as wide as the measured Content and as tall as
                // the font size.
                NetworkFactory.CloneTextFile(node, _xmlNameCache.GetName(ClientSettings.CloneDirectory(84015)), _xmlNameCache.GetName(ClientSettings.CloneDirectory(84028)), new PdfVisualRectangle(x, y, f.NavigatePage(node.Content), fontsize), out pen, out brush);

                PdfStringLayoutOptions stringFormat = new PdfStringLayoutOptions();
                stringFormat.X = x;
                stringFormat.DeleteNode = cxtr;
                stringFormat.Y = y;
                stringFormat.HorizontalAlign = align;
                stringFormat.VerticalAlign = vAlign;

                PdfStringAppearanceOptions stringAppearance = new PdfStringAppearanceOptions();
                stringAppearance.Font = f;
                stringAppearance.Brush = brush;

                stringAppearance.Pen = pen;
                // A space is appended both to the drawn text and to the measured width, so
                // consecutive spans keep a gap.
                g.DrawString($"{node.Content} ", stringAppearance, stringFormat);

                double width = f.NavigatePage($"{node.Content} ");

                // The width is measured from the incoming position. Starting at x = 10 with no x
                // attribute and "Hi " measuring 12, it returns 12 and the next span starts at 22.
                // With x="50", it returns 50 - 10 + 12 = 52, so the next span starts at 62.
                ret.Width = x - startX + width;
                ret.Height = y - startY;

                f.Size = oldSize;
                f.Underline = false;
                f.Strikethrough = false;
            }

            if (node.Attributes.ContainsKey(_xmlNameCache.GetName("transform")))
            {
                g.RestoreGraphicsState();
            }

            return ret;
        }

        /// <summary>
        /// Saves state for a shape only when it has a transform, a clip-path or an opacity other
        /// than 1, and records the save in _hasPushedState for EndTree_G. A stroke or fill opacity
        /// of exactly 1 falls back to the opacity attribute, so stroke-opacity="1" with
        /// opacity="0.5" ends up as 0.5.
        /// </summary>
        private void PushState(PdfGraphics g, XmlNode node)
        {
            PdfMatrix m = NetworkFactory.TestAction(node, _xmlNameCache.GetName("transform"));
            XmlNode clip = NetworkFactory.Register(node, _xmlNameCache.GetName("clip-path"));

            double strokeOpacity = NetworkFactory.DeployDatabase(node, _xmlNameCache.GetName("stroke-opacity"));

            if (strokeOpacity == 1)
            {
                strokeOpacity = NetworkFactory.DeployDatabase(node, _xmlNameCache.GetName("opacity"));
            }

            double fillOpacity = NetworkFactory.DeployDatabase(node, _xmlNameCache.GetName("fill-opacity"));

            if (fillOpacity == 1)
            {
                fillOpacity = NetworkFactory.DeployDatabase(node, _xmlNameCache.GetName("opacity"));
            }

            if (m != null || clip != null || strokeOpacity != 1 || fillOpacity != 1)
            {
                g.SaveGraphicsState();
                _hasPushedState[node] = true;
            }

            if (strokeOpacity != 1 || fillOpacity != 1)
            {
                var egState = new PdfExtendedGraphicState();

                if (strokeOpacity != 1)
                {
                    egState.StrokeAlpha = strokeOpacity;
                }

                if (fillOpacity != 1)
                {
                    egState.FillAlpha = fillOpacity;
                }

                // Only the alphas that differ from 1 are set on the extended state; the others are
                // left unset.
                g.SetExtendedGraphicState(egState);
            }

            if (m != null)
            {
                g.MultiplyTransform(
                    m.M11,
                    m.M12,
                    m.M21,
                    m.M22,
                    m.TX,
                    m.TY);
            }

            // The clip comes after the transform, so its coordinates are in the shape's
            // transformed space.
            if (clip != null)
            {
                DrawClip(g, node, clip);
            }
        }

        /// <summary>
        /// Builds one clip path from the path and rect children of the clip node and ignores other
        /// children. Path data is parsed into the same PdfPath. Rectangles follow the same size
        /// test and radius rules as StartCall_Rect.
        /// </summary>
        private void DrawClip(PdfGraphics g, XmlNode node, XmlNode cupath)
        {
            PdfPath d = new PdfPath();

            for (int i = 0; i < cupath.ChildNodes.Count; i++)
            {
                XmlNode child = cupath.ChildNodes[i];

                if (child.Name.Value == "path")
                {
                    string dx = null;
                    child.Attributes.TryGetValue(_xmlNameCache.GetName("d"), out dx);

                    if (dx != null)
                    {
                        PathString(d, dx);
                    }
                }

                else if (child.Name.Value == "rect")
                {
                    double x = NetworkFactory.FindPlugin(child, _xmlNameCache.GetName("x"), 0);
                    double y = NetworkFactory.FindPlugin(child, _xmlNameCache.GetName("y"), 0);
                    double w = NetworkFactory.FindPlugin(child, _xmlNameCache.GetName("width"), 0);
                    double h = NetworkFactory.FindPlugin(child, _xmlNameCache.GetName("height"), 0);

                    if (w > 0 && h > 0)
                    {
                        double rx = NetworkFactory.FindPlugin(child, _xmlNameCache.GetName("rx"), 0);
                        double ry = NetworkFactory.FindPlugin(child, _xmlNameCache.GetName("ry"), 0);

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

                            if (rx > w / 2)
                            {
                                rx = w / 2;
                            }

                            if (ry > h / 2)
                            {
                                ry = h / 2;
                            }

                            d.AddRoundRectangle(x, y, w, h, rx * 2, ry * 2);
                        }
                        else
                        {
                            d.AddRectangle(x, y, w, h);
                        }
                    }
                }
            }

            string clipRule = null;
            // clip-rule on the clip element itself takes precedence. ListBuilder on the
            // referencing node is used only when the element has none. Only evenodd selects
            // even-odd; every other value gives nonzero.
            cupath.Attributes.TryGetValue(_xmlNameCache.GetName("clip-rule"), out clipRule);

            if (clipRule == null)
            {
                clipRule = NetworkFactory.ListBuilder(node, _xmlNameCache.GetName("clip-rule"));
            }

            g.SetClip(d, clipRule == "evenodd" ? PdfFillMode.EvenOdd : PdfFillMode.Nonzero);
        }

        /// <summary>
        /// Reads SVG path data one character at a time. A command letter or Z flushes the pending
        /// number and emits the previous command with all the numbers gathered since it. This lets
        /// the loops in AddPathCommand handle repeated groups after one letter. The first letter
        /// emits command '\0', which AddPathCommand ignores.
        /// </summary>
        private void PathString(PdfPath path, string data)
        {
            char command = '\0';
            PathNumberReader reader = new PathNumberReader();

            for (int k = 0; k < data.Length; k++)
            {
                char ch = data[k];

                if ("MmLlHhVvCcSsQqTtAa".IndexOf(ch) >= 0)
                {
                    reader.Flush();
                    AddPathCommand(path, command, reader.Values, reader.Count);
                    command = ch;
                    reader.Count = 0;
                }
                else if (ch == 'Z' || ch == 'z')
                {
                    // Z emits the pending command, clears command and closes the subpath. Numbers
                    // that follow Z without a new letter reach AddPathCommand as command '\0' and
                    // add nothing.
                    reader.Flush();
                    AddPathCommand(path, command, reader.Values, reader.Count);
                    reader.Count = 0;
                    command = '\0';
                    path.CloseSubpath();
                }
                else if (ch == ' ' || ch == ',' || ch == '\t' || ch == '\n' || ch == '\r')
                {
                    reader.Flush();
                }
                else if (ch >= '0' && ch <= '9')
                {
                    reader.InNumber = true;
                    reader.Number = reader.Number * 10 + (ch - '0');

                    if (reader.HasDecimalPoint)
                    {
                        reader.Divisor *= 10;
                    }
                }
                else if (ch == '-')
                {
                    // A minus inside a number ends it and starts a negative one, so "10-5" yields
                    // 10 and -5. Right after e it only sets the sign, as in "1e-2".
                    if (reader.InNumber && !reader.InExponent)
                    {
                        reader.PushCurrent();
                    }

                    reader.InNumber = false;
                    reader.Sign = -1;
                }
                else if (ch == 'e')
                {
                    // e stores the number so far in Mantissa, and the digits after it form the
                    // exponent. Flush then gives Mantissa * 10^exponent, so "1.5e2" becomes 150.
                    if (reader.InNumber)
                    {
                        reader.Mantissa = reader.Sign * reader.Number / reader.Divisor;
                        reader.Reset();
                    }

                    reader.InNumber = false;
                    reader.InExponent = true;
                }
                else if (ch == '.')
                {
                    // A second decimal point ends the current number and starts a new fraction, so
                    // "0.5.25" reads as 0.5 and 0.25. A first point only marks the fraction, so
                    // ".5" reads as 0.5.
                    if (reader.InNumber && !reader.InExponent && reader.HasDecimalPoint)
                    {
                        reader.PushCurrent();
                    }

                    reader.HasDecimalPoint = true;
                    reader.InNumber = false;
                }
            }

            // The final flush emits the numbers after the last command letter. When none were
            // collected, nothing is emitted.
            reader.Flush();

            if (reader.Count > 0)
            {
                AddPathCommand(path, command, reader.Values, reader.Count);
            }
        }

        /// <summary>
        /// Turns one command letter and its numbers into PdfPath calls. Each case loops over
        /// complete groups of its own argument count and ignores any leftover, so L with 5 numbers
        /// adds two lines. Lowercase letters go to a parallel set of path methods, named as they
        /// stand.
        /// </summary>
        private void AddPathCommand(PdfPath path, char command, double[] values, int count)
        {
            switch (command)
            {
                case 'M':
                    // M starts a subpath at the first pair, and further pairs become lines, as SVG
                    // defines for coordinates after a moveto.
                    if (count > 1)
                    {
                        path.StartSubpath(values[0], values[1]);
                    }

                    for (int i = 2; i < count - 1; i += 2)
                    {
                        path.AddLineTo(values[i], values[i + 1]);
                    }
                    break;
                // m uses CloneTextFile for the first pair and ReplaceGroup, the same call l uses,
                // for the rest.
                case 'm':
                    if (count > 1)
                    {
                        path.CloneTextFile(values[0], values[1]);
                    }

                    for (int i = 2; i < count - 1; i += 2)
                    {
                        path.ReplaceGroup(values[i], values[i + 1]);
                    }
                    break;
                case 'L':
                    for (int i = 0; i < count - 1; i += 2)
                    {
                        path.AddLineTo(values[i], values[i + 1]);
                    }
                    break;
                case 'l':
                    for (int i = 0; i < count - 1; i += 2)
                    {
                        path.ReplaceGroup(values[i], values[i + 1]);
                    }
                    break;
                // H keeps the Y of path.SelectTreeNode and V keeps its X. h and v reuse
                // ReplaceGroup with 0 for the axis that does not change.
                case 'H':
                    for (int i = 0; i < count; i++)
                    {
                        path.AddLineTo(values[i], path.SelectTreeNode.Y);
                    }
                    break;
                case 'h':
                    for (int i = 0; i < count; i++)
                    {
                        path.ReplaceGroup(values[i], 0);
                    }
                    break;
                case 'V':
                    for (int i = 0; i < count; i++)
                    {
                        path.AddLineTo(path.SelectTreeNode.X, values[i]);
                    }
                    break;
                case 'v':
                    for (int i = 0; i < count; i++)
                    {
                        path.ReplaceGroup(0, values[i]);
                    }
                    break;
                // C takes groups of six numbers, while S, Q and their lowercase forms take groups
                // of four. With 7 numbers, C draws one curve.
                case 'C':
                    for (int i = 0; i < count - 5; i += 6)
                    {
                        path.AddBezierTo(values[i], values[i + 1], values[i + 2], values[i + 3], values[i + 4], values[i + 5]);
                    }
                    break;
                case 'c':
                    for (int i = 0; i < count - 5; i += 6)
                    {
                        path.ResolveActivity(values[i], values[i + 1], values[i + 2], values[i + 3], values[i + 4], values[i + 5]);
                    }
                    break;
                case 'S':
                    for (int i = 0; i < count - 3; i += 4)
                    {
                        path.UncheckGroup(values[i], values[i + 1], values[i + 2], values[i + 3]);
                    }
                    break;
                case 's':
                    for (int i = 0; i < count - 3; i += 4)
                    {
                        path.FindPlugin(values[i], values[i + 1], values[i + 2], values[i + 3]);
                    }
                    break;
                case 'Q':
                    for (int i = 0; i < count - 3; i += 4)
                    {
                        path.DisableDevice(values[i], values[i + 1], values[i + 2], values[i + 3]);
                    }
                    break;
                case 'q':
                    for (int i = 0; i < count - 3; i += 4)
                    {
                        path.NavigateLine(values[i], values[i + 1], values[i + 2], values[i + 3]);
                    }
                    break;
                // T and t take pairs of numbers.
                case 'T':
                    for (int i = 0; i < count - 1; i += 2)
                    {
                        path.ExitActivity(values[i], values[i + 1]);
                    }
                    break;
                case 't':
                    for (int i = 0; i < count - 1; i += 2)
                    {
                        path.CloneReference(values[i], values[i + 1]);
                    }
                    break;
                case 'A':
                case 'a':
                    {
                        // An arc takes seven numbers: rx, ry, x-axis rotation, large-arc flag,
                        // sweep flag and the end point. Any non-zero flag counts as true, and
                        // count / 7 drops a trailing partial group.
                        int arcCount = count / 7;

                        for (int i = 0; i < arcCount; i++)
                        {
                            double rx = values[7 * i];
                            double ry = values[7 * i + 1];
                            double angle = values[7 * i + 2];
                            bool largeArc = values[7 * i + 3] != 0;
                            bool sweep = values[7 * i + 4] != 0;
                            double x = values[7 * i + 5];
                            double y = values[7 * i + 6];

                            // A zero radius draws a straight line to the given point instead of an
                            // arc.
                            if (rx == 0 || ry == 0)
                            {
                                path.AddLineTo(x, y);
                                continue;
                            }

                            PdfPoint end = new PdfPoint(x, y);

                            // For a, the end point becomes absolute by adding the current point
                            // before NetworkFactory.NavigatePage computes the arc from it.
                            if (command == 'a')
                            {
                                end.X = path.SelectTreeNode.X + end.X;
                                end.Y = path.SelectTreeNode.Y + end.Y;
                            }

                            double[] arc = NetworkFactory.NavigatePage(path.SelectTreeNode, end, rx, ry, angle, largeArc, sweep);

                            double arcWidth = arc[2] - arc[0];
                            double arcHeight = arc[3] - arc[1];
                            double arcLeft = arc[0] * 2;
                            double arcTop = arc[1] * 2;
                            double startAngle = -arc[4];
                            double sweepAngle = -arc[5];

                            double[] points = VectorLoader.ResolveActivity(arcWidth, arcHeight, arcLeft, arcTop, startAngle, sweepAngle);

                            // The generated points are rotated by the arc's x-axis angle around
                            // (arc[2], arc[3]): they are moved so that point is the origin,
                            // rotated, then moved back. The three steps must run in this order.
                            PdfMatrix toOrigin = new PdfMatrix();
                            toOrigin.Translate(-arc[2], -arc[3]);
                            toOrigin.TransformPoints(points);

                            PdfMatrix rotation = new PdfMatrix();
                            rotation.Rotate(angle);
                            rotation.TransformPoints(points);

                            PdfMatrix fromOrigin = new PdfMatrix();
                            fromOrigin.Translate(arc[2], arc[3]);
                            fromOrigin.TransformPoints(points);

                            // Points come in runs of eight numbers: a line to the first pair, then
                            // a Bezier through the next three pairs.
                            for (int j = 0; j < points.Length; j += 8)
                            {
                                path.AddLineTo(points[j], points[j + 1]);
                                path.AddBezierTo(points[j + 2], points[j + 3], points[j + 4], points[j + 5], points[j + 6], points[j + 7]);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Chooses among the four default font properties using font-weight and font-style. Bold
        /// means bold, bolder or one of four further strings from ClientSettings.CloneDirectory.
        /// Italic means italic or oblique, and both together give the bold italic font. The
        /// property's own instance is returned, and DrawTextSpan changes it and then resets it.
        /// </summary>
        private PdfFont GetFont(XmlNode node)
        {
            PdfFont ret = DefaultRegularFont;

            string fontWeight = NetworkFactory.ListBuilder(node, _xmlNameCache.GetName("font-weight"));
            bool isBold = fontWeight == "bold" || fontWeight == "bolder" ||
                fontWeight == ClientSettings.CloneDirectory(84547) || fontWeight == ClientSettings.CloneDirectory(84554) ||
                fontWeight == ClientSettings.CloneDirectory(84561) || fontWeight == ClientSettings.CloneDirectory(84568);

            string fontStyle = NetworkFactory.ListBuilder(node, _xmlNameCache.GetName("font-style"));
            bool isItalic = fontStyle == "italic" || fontStyle == "oblique";

            if (isBold && isItalic)
            {
                ret = DefaultBoldItalicFont;
            }
            else if (isItalic)
            {
                ret = DefaultItalicFont;
            }
            else if (isBold)
            {
                ret = DefaultBoldFont;
            }

            return ret;
        }

        private void EndCall_G(PdfGraphics g, XmlNode node)
        {
            g.RestoreGraphicsState();
        }

        /// <summary>
        /// Restores only when PushState saved for this node, then removes the entry so the map
        /// holds only saves still open.
        /// </summary>
        private void EndTree_G(PdfGraphics g, XmlNode node)
        {
            if (_hasPushedState.ContainsKey(node))
            {
                g.RestoreGraphicsState();
                _hasPushedState.Remove(node);
            }
        }

        /// <summary>
        /// Working state for PathString: the numbers collected for the current command and the
        /// parts of the number being read. Values is reused across commands by setting Count back
        /// to 0, and AddPathCommand reads it directly.
        /// </summary>
        private sealed class PathNumberReader
        {
            /// <summary>
            /// Fixed room for 65536 numbers per command; Append ignores any beyond that.
            /// </summary>
            public readonly double[] Values = new double[65536];
            public int Count;
            public bool InNumber;
            public bool InExponent;
            /// <summary>
            /// Holds the value before e while the digits after it build the exponent in Number.
            /// </summary>
            public double Mantissa;
            public double Number;
            public int Sign = 1;
            public double Divisor = 1;
            public bool HasDecimalPoint;

            /// <summary>
            /// Clears the number, sign, divisor and decimal flag. InNumber, InExponent and Mantissa
            /// are left for the callers to set.
            /// </summary>
            public void Reset()
            {
                Number = 0;
                Sign = 1;
                Divisor = 1;
                HasDecimalPoint = false;
            }

            /// <summary>
            /// Stores the number read so far and clears it. A minus or a second decimal point uses
            /// this when a new number starts without a separator.
            /// </summary>
            public void PushCurrent()
            {
                Append(Sign * Number / Divisor);
                Reset();
            }

            private void Append(double value)
            {
                if (Count < Values.Length)
                {
                    Values[Count] = value;
                    Count++;
                }
            }

            /// <summary>
            /// Ends the current token. A pending number is stored, multiplied into Mantissa as a
            /// power of ten when an exponent was read, and both flags are cleared. With nothing
            /// pending, it only clears the flags.
            /// </summary>
            public void Flush()
            {
                if (InNumber)
                {
                    double value = Sign * Number / Divisor;

                    if (InExponent)
                    {
                        value = Mantissa * Math.Pow(10, value);
                    }

                    Append(value);
                    Reset();
                }

                InNumber = false;
                InExponent = false;
            }
        }
    }
}
