/*
 * Renders an SVG document into a PDF form XObject by walking its XML tree and issuing PdfGraphics
 * calls. A constructor parses the XML and creates default fonts; RenderSvgDrawing then runs once,
 * sizing the form from the root's width, height and viewBox and passing each child of the root to
 * Render. Render calls BeginReferrencedAction to push state for transforms, opacity and clips,
 * then BeginSvgAction to draw the element or set up a nested viewport, recurses into the children,
 * and ends with EndSvgAction, which undoes the states pushed at the start. m_resourcesLoaded
 * records which shape elements pushed a state, and path data is split into numbers by
 * ParsePathData and turned into path calls per command by RenderOptimizePathSlice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;
using System.Globalization;

namespace MivaFen.Graphics.Svg
{
    /// <summary>
    /// Is itself the outer form: SerializeXmlNode writes its BBox and draws into its Graphics,
    /// while nested forms and graphics states are created beneath it. An instance renders at most
    /// once.
    /// </summary>
    public class PdfSvgDrawing : PdfFormXObject
    {
        /// <summary>
        /// Holds the parsed document for the life of the object; Load fills it and RenderSvgDrawing
        /// reads its Root, so the source stream is not needed after construction.
        /// </summary>
        private XmlDocument m_xmlDocument = null;

        /// <summary>
        /// Supplies the attribute name objects used for every attribute lookup; it is created once
        /// in Load and shared by all rendering methods.
        /// </summary>
        private XmlNameCache m_xmlNameCache = null;

        /// <summary>
        /// Records shape elements for which BeginXmlNodeReferrenceImpl pushed a graphics state, so
        /// EndXmlNodeReferrenceImpl pops only for those; svg and g elements are not recorded
        /// because they always save and always restore. Entries are removed when popped, so the
        /// dictionary is empty again once a balanced walk ends.
        /// </summary>
        private Dictionary<XmlNode, bool> m_resourcesLoaded = null;

        /// <summary>
        /// Directory of the loaded file with a trailing backslash, passed to
        /// Serializer.ConvertToImage as the base for image references; null when the drawing was
        /// loaded from a stream.
        /// </summary>
        private string m_filePath = null;

        /// <summary>
        /// Set before the first render starts, so later calls to RenderSvgDrawing return without
        /// drawing a second time.
        /// </summary>
        private bool m_renderingFinished = false;

        /// <summary>
        /// The four default fonts are shared objects: GetFont hands them out, and XmlNodeText
        /// changes Size and the decoration flags on them for one text run, then puts Size back and
        /// clears the flags.
        /// </summary>
        private PdfFont m_defaultRegularFont;

        private PdfFont m_defaultBoldFont;

        private PdfFont m_defaultItalicFont;

        private PdfFont m_defaultBoldItalicFont;

        /// <summary>
        /// The base form starts at 1 by 1; SerializeXmlNode later writes a BBox of the drawing's
        /// computed size when that size is positive. The file is opened for shared reading and
        /// closed when the using block ends, because Load reads the whole document into memory.
        /// </summary>
        public PdfSvgDrawing(string fileName)
            : base(1, 1)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.m_filePath = Path.GetDirectoryName(fileName) + "\\";
                this.Load(fs);
            }
        }

        /// <summary>
        /// Reads the document from the caller's stream in Load without disposing it; with no file
        /// path, image references get a null base path.
        /// </summary>
        public PdfSvgDrawing(Stream stream)
            : base(1, 1)
        {
            this.Load(stream);
            this.m_filePath = null;
        }

        /// <summary>
        /// Lets other code in the assembly check whether this drawing has already been rendered.
        /// </summary>
        internal bool RenderingFinished
        {
            get { return this.m_renderingFinished; }
        }

        /// <summary>
        /// Creates the four default fonts as 10 point Helvetica faces before parsing, so the font
        /// properties hold values after construction even if the caller sets none.
        /// </summary>
        private void Load(Stream stream)
        {
            m_defaultRegularFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);

            m_defaultBoldFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);

            m_defaultItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaItalic, 10);

            m_defaultBoldItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBoldItalic, 10);

            this.m_renderingFinished = false;

            this.m_xmlDocument = new XmlDocument();

            this.m_xmlDocument.Load(stream);

            this.m_xmlNameCache = new XmlNameCache();

            this.m_resourcesLoaded = new Dictionary<XmlNode, bool>();

            // The check runs after parsing, so a document whose root is missing or whose root's
            // local name is not svg throws ArgumentException from the constructor.
            if (this.m_xmlDocument.Root == null || this.m_xmlDocument.Root.Name.LocalName != "svg")
            {
                throw new ArgumentException("Cannot load SVG drawing from stream.");
            }
        }

        /// <summary>
        /// Replacing a default font affects text rendered afterwards; the object set here is the
        /// one GetFont hands out, and its Size is changed for each text run and restored after it.
        /// </summary>
        public PdfFont DefaultRegularFont
        {
            get
            {
                return this.m_defaultRegularFont;
            }
            set
            {
                this.m_defaultRegularFont = value;
            }
        }

        /// <summary>
        /// Chosen by GetFont for text that is bold but not italic.
        /// </summary>
        public PdfFont DefaultBoldFont
        {
            get
            {
                return this.m_defaultBoldFont;
            }
            set
            {
                this.m_defaultBoldFont = value;
            }
        }

        /// <summary>
        /// Chosen by GetFont for text that is italic but not bold.
        /// </summary>
        public PdfFont DefaultItalicFont
        {
            get
            {
                return this.m_defaultItalicFont;
            }
            set
            {
                this.m_defaultItalicFont = value;
            }
        }

        /// <summary>
        /// Chosen by GetFont for text that is both bold and italic.
        /// </summary>
        public PdfFont DefaultBoldItalicFont
        {
            get
            {
                return this.m_defaultBoldItalicFont;
            }
            set
            {
                this.m_defaultBoldItalicFont = value;
            }
        }

        /// <summary>
        /// Renders with sequence -1, which draws nothing unless the root resolves to a positive
        /// width and height.
        /// </summary>
        public void RenderSvgDrawing()
        {
            RenderSvgDrawing(-1);
        }

        /// <summary>
        /// sequence is only compared with zero in SerializeXmlNode: a positive value forces
        /// rendering even when the computed size is not positive, in which case no BBox is written.
        /// </summary>
        internal void RenderSvgDrawing(int sequence)
        {
            if (!this.m_renderingFinished)
            {
                // The flag is set before rendering, so a call that throws part way still counts as
                // finished and is not retried.
                this.m_renderingFinished = true;
                this.SerializeXmlNode(this.m_xmlDocument.Root, sequence);
            }
        }

        /// <summary>
        /// Sizes the outer form from the root element and renders the root's children; the root
        /// itself never goes through Render. width and height may be absolute, percentages of the
        /// viewBox extent, or missing, and a usable viewBox gets an inner form that is scaled
        /// uniformly to fit.
        /// </summary>
        private void SerializeXmlNode(XmlNode xmlNode, int sequence)
        {
            double svgWidth = 0;


            double svgHeight = 0;


            // c_X1 and c_Y1 hold the viewBox origin, while svgWidth and svgHeight become its right
            // and bottom edges, so svgWidth - c_X1 is the viewBox width.
            double c_X1 = 0;


            double c_Y1 = 0;


            bool widthRelative = false;


            bool heightRelative = false;


            // widthRelative reports a percentage; the percentage is applied further down, once the
            // viewBox extent is known.
            double currWidth = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("width"), 0, out widthRelative);


            double currHeight = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("height"), 0, out heightRelative);


            string t_ViewBox = "";


            xmlNode.Attributes.TryGetValue(m_xmlNameCache.GetName("viewBox"), out t_ViewBox);


            if (t_ViewBox != null)
            {
                // Example: viewBox "10 20 300 150" gives c_X1 10, c_Y1 20, svgWidth 310 and
                // svgHeight 170. With fewer than four numbers the viewBox is ignored and all four
                // values stay 0.
                string[] t_ViewBoxPoints = t_ViewBox.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (t_ViewBoxPoints.Length >= 4)
                {
                    c_X1 = Serializer.ParseDoubleValue(t_ViewBoxPoints[0], 0);

                    svgWidth = c_X1 + Serializer.ParseDoubleValue(t_ViewBoxPoints[2], 0);

                    c_Y1 = Serializer.ParseDoubleValue(t_ViewBoxPoints[1], 0);

                    svgHeight = c_Y1 + Serializer.ParseDoubleValue(t_ViewBoxPoints[3], 0);
                }
            }

            // A missing or non-positive width falls back to the viewBox width, and a percentage is
            // taken of it. With the viewBox above, width "50%" gives 150 and no width gives 300.
            if (currWidth <= 0)
            {
                currWidth = svgWidth - c_X1;
            }
            else if (widthRelative)
            {
                currWidth = currWidth * (svgWidth - c_X1 ) / 100;
            }

            // Height follows the same rules against the viewBox height, so with neither a height
            // nor a viewBox it stays 0 and, with a negative sequence, nothing is rendered.
            if (currHeight <= 0)
            {
                currHeight = svgHeight - c_Y1;
            }
            else if (heightRelative)
            {
                currHeight = currHeight * (svgHeight - c_Y1) / 100;
            }

            // Rendering needs a positive size, or a positive sequence from an internal caller;
            // otherwise the drawing stays empty.
            if ((currWidth > 0 && currHeight > 0) || sequence > 0)
            {
                if (currWidth > 0 && currHeight > 0)
                {
                    // The form's BBox becomes the computed size with its origin at 0,0, so content
                    // outside that box is clipped when the form is shown.
                    PdfCosArray bBox = new PdfCosArray(new double[] { 0, 0, currWidth, currHeight });

                    this.contentStreamContainer[PdfNames.BBox] = bBox;

                    // The graphics output is pointed at a fresh PdfBlockStream, which
                    // FileManager.BuildFile prepares with the same width and height before
                    // anything is drawn.
                    this.Graphics.ReplaceFile.InternalStream = new PdfBlockStream();

                    FileManager.BuildFile(this.Graphics.ReplaceFile.InternalStream, 0, 0, currWidth, currHeight, 0);
                }

                // Without a usable viewBox, children draw straight into this form in user units,
                // at the size computed above.
                PdfGraphics currGraphics = this.Graphics;


                PdfSize currFormSize = new PdfSize(currWidth, currHeight);


                // A positive viewBox extent switches rendering to an inner form of the viewBox's
                // size, drawn into this one under a uniform scale.
                if ( svgWidth - c_X1 > 0 && svgHeight - c_Y1 > 0)
                {
                    // The smaller of the two scales fits the whole viewBox into the box. Example:
                    // a size of 600 by 600 with a 300 by 150 viewBox gives min(2, 4) = 2, so the
                    // content fills 600 by 300.
                    double scaleRatio = Math.Min(currWidth / (svgWidth - c_X1 ), currHeight / (svgHeight - c_Y1 ));

                    this.Graphics.ScaleTransform(scaleRatio, scaleRatio);

                    // The inner form is placed at 0,0 before any child is drawn; the children's
                    // output goes into currForm.Graphics afterwards.
                    PdfFormXObject currForm = new PdfFormXObject(svgWidth - c_X1 , svgHeight - c_Y1);

                    this.Graphics.DrawFormXObject(currForm, 0, 0, currForm.Width, currForm.Height);

                    currGraphics = currForm.Graphics;

                    // Shifting by the viewBox origin maps the point (c_X1, c_Y1) to the inner
                    // form's corner, so with origin 10,20 a child drawn at 10,20 lands at 0,0.
                    currGraphics.TranslateTransform(-c_X1, -c_Y1);

                    // Percentages in children are then taken of the viewBox size, not of the
                    // scaled outer size.
                    currFormSize = new PdfSize(currForm.Width, currForm.Height);
                }

                // Children render in document order, so later elements paint over earlier ones.
                for (int currChild = 0; currChild < xmlNode.ChildNodes.Count; ++currChild)
                {
                    Render(currGraphics, xmlNode.ChildNodes[currChild], currFormSize);
                }

            }
        }

        /// <summary>
        /// Renders one node and its subtree. Text nodes and elements named text or tspan return at
        /// once, skipping their children; a use element is replaced by the node its xlink:href
        /// refers to, and nothing is drawn when that lookup gives null. The Begin and End calls
        /// bracket the children, so states a parent pushes apply to every descendant.
        /// </summary>
        private void Render(PdfGraphics currContext, XmlNode xmlNode, PdfSize currMaxBox)
        {
            if (xmlNode.Type == XmlNodeType.Text)
            {
                return;
            }

            if (xmlNode.Name.Value == "text" || xmlNode.Name.Value == "tspan")
            {
                return;
            }

            if (xmlNode.Name.Value == "use")
            {
                // The referenced node is rendered in place of the use element, so the use
                // element's own attributes are not read after this point, and each reference
                // renders the target again.
                xmlNode = Serializer.GetReferencedXmlNode(xmlNode, m_xmlNameCache.GetName("xlink:href"));
            }

            if (xmlNode != null)
            {
                // The order matters: the first call pushes states for transform, opacity and
                // clipping, the second draws the element or sets up a nested viewport inside them,
                // and its returned size becomes the percentage base for the children.
                BeginReferrencedAction(currContext, xmlNode);

                currMaxBox = BeginSvgAction(currContext, xmlNode, currMaxBox);

                // iterate through all child nodes
                for (int childNodeCounter = 0; childNodeCounter < xmlNode.ChildNodes.Count; childNodeCounter++)
                {
                    Render(currContext, xmlNode.ChildNodes[childNodeCounter], currMaxBox);
                }

                // Pops what BeginReferrencedAction pushed once all children are done, which keeps
                // the save and restore counts balanced.
                EndSvgAction(currContext, xmlNode);
             }
        }

        /// <summary>
        /// Pushes graphics state ahead of drawing. svg and g elements always save; the listed
        /// shapes and three further names from SelectionResolver.NavigateProcess go through
        /// BeginXmlNodeReferrenceImpl, which saves only when needed. Any other element pushes
        /// nothing, and EndSvgAction handles exactly the same cases.
        /// </summary>
        private void BeginReferrencedAction(PdfGraphics currContext, XmlNode xmlNode)
        {
            string t_XmlNodeName = xmlNode.Name.LocalName;

            switch (t_XmlNodeName)
            {
                case "svg":
                    {
                        BeginXmlNodeSvg(currContext, xmlNode);

                        break;
                    }
                case "g":
                    {
                        XmlNodeGroup(currContext, xmlNode);

                        break;
                    }
                case "rect":
                case "circle":
                case "ellipse":
                case "line":
                case "path":
                case "image":
                    {
                        BeginXmlNodeReferrenceImpl(currContext, xmlNode);

                        break;
                    }
                default:
                    {
                        if (t_XmlNodeName == SelectionResolver.NavigateProcess(84458) ||
                            t_XmlNodeName == SelectionResolver.NavigateProcess(84475) ||
                            t_XmlNodeName == SelectionResolver.NavigateProcess(68857))
                        {
                            BeginXmlNodeReferrenceImpl(currContext, xmlNode);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Draws the element itself and returns the size that percentages in its children are taken
        /// of. Only the svg case changes that size; every other case returns currMaxBox unchanged.
        /// </summary>
        private PdfSize BeginSvgAction(PdfGraphics currContext, XmlNode xmlNode, PdfSize currMaxBox)
        {
            string t_XmlNodeName = xmlNode.Name.LocalName;

            #region Svg Routine

            {
                switch (t_XmlNodeName)
                {
                    // Nested svg elements reach this case; the root is handled by
                    // SerializeXmlNode. It clips to the viewport at the current origin and then
                    // maps the viewBox into it.
                    case "svg":
                        {
                            // A missing width or height reads as 0 here, giving a zero-size clip
                            // rectangle.
                            double svgWidth = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("width"), 0);


                            double svgHeight = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("height"), 0);

                            PdfPath currPath = new PdfPath();

                            currPath.AddRectangle(0, 0, svgWidth, svgHeight);

                            // The clip stays in force for the children because BeginXmlNodeSvg
                            // saved the state first and EndSvgAction restores it.
                            currContext.SetClip(currPath);

                            string t_ViewBox = null;


                            xmlNode.Attributes.TryGetValue(m_xmlNameCache.GetName("viewBox"), out t_ViewBox);


                            if (t_ViewBox != null)
                            {
                                // This split drops empty entries and reads indexes 0 to 3. Fewer
                                // than four numbers leave all values at 0. All four values are
                                // parsed with the invariant culture, so "1.5" parses the same
                                // under any locale.
                                string[] t_ViewBoxPoints = t_ViewBox.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                                if (t_ViewBoxPoints.Length < 4)
                                {
                                    t_ViewBoxPoints = new string[4];
                                }

                                double x1 = 0;


                                bool b_Ret = double.TryParse(t_ViewBoxPoints[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x1);


                                double y1 = 0;


                                double.TryParse(t_ViewBoxPoints[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y1);


                                double x2 = 0;


                                double.TryParse(t_ViewBoxPoints[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x2);


                                double y2 = 0;


                                bool b_Ret2 = double.TryParse(t_ViewBoxPoints[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y2);

                                // A zero or negative extent skips every viewBox transform, leaving
                                // only the clip.
                                if (x2 - x1 > 0 && y2 - y1 > 0)
                                {


                                    // Example: viewBox "0 0 50 25" in a 100 by 100 viewport gives
                                    // xsc 50 and ysc 25; with no preserveAspectRatio, vp_set stays
                                    // true and the scale applied below is 2 by 4.
                                    double xsc = x2 - x1;


                                    double ysc = y2 - y1;


                                    // vp_set stays true unless an alignment other than none is
                                    // given, and while true it selects the separate per-axis
                                    // stretch at the end.
                                    bool vp_set = true;

                                    string preserveAspectRatio = null;


                                    xmlNode.Attributes.TryGetValue(m_xmlNameCache.GetName("preserveAspectRatio"), out preserveAspectRatio);


                                    if (preserveAspectRatio != null)
                                    {
                                        // The value is split on single spaces: one word is the
                                        // alignment; two words are either defer plus the
                                        // alignment, or the alignment plus meet or slice; three or
                                        // more are read as defer, alignment, then meet or slice.
                                        // meet is assumed when no second keyword is given.
                                        string[] t_PreserveAspectRatioPoints = preserveAspectRatio.Split(' ');

                                        string t_Ratio = "none";


                                        string t_MeetOrSlice = "meet";


                                        if (t_PreserveAspectRatioPoints.Length >= 3)
                                        {
                                            t_Ratio = t_PreserveAspectRatioPoints[1].Trim();

                                            t_MeetOrSlice = t_PreserveAspectRatioPoints[2].Trim();
                                        }
                                        else if (t_PreserveAspectRatioPoints.Length == 2)
                                        {
                                            if (t_PreserveAspectRatioPoints[0].Trim() == "defer")
                                            {
                                                t_Ratio = t_PreserveAspectRatioPoints[1].Trim();
                                            }
                                            else
                                            {
                                                t_Ratio = t_PreserveAspectRatioPoints[0].Trim();

                                                t_MeetOrSlice = t_PreserveAspectRatioPoints[1].Trim();
                                            }
                                        }
                                        else if (t_PreserveAspectRatioPoints.Length == 1)
                                        {
                                            t_Ratio = t_PreserveAspectRatioPoints[0].Trim();
                                        }

                                        // none and an empty alignment keep the per-axis stretch;
                                        // any other word, even one not in the switches below,
                                        // turns it off and applies a uniform scale, with no shift
                                        // when the word matches no case.
                                        if (t_Ratio != "none")
                                        {
                                            if (t_Ratio != "")
                                            {
                                                vp_set = false;

                                                double vp_ratio = svgWidth / svgHeight;


                                                double vb_ratio = xsc / ysc;


                                                double sc_x = svgWidth / xsc;


                                                double sc_y = svgHeight / ysc;

                                                // A viewBox wider in proportion than the viewport
                                                // leaves spare height under meet and extra width
                                                // under slice; the branches below shift along the
                                                // axis with the leftover space and then scale
                                                // uniformly.
                                                if (vb_ratio > vp_ratio)
                                                {
                                                    if (t_MeetOrSlice == "meet")
                                                    {
                                                        // meet takes the smaller scale so the whole viewBox
                                                        // fits. Example: a 100 by 100 viewport with a
                                                        // viewBox extent of 200 by 100 gives sc_x 0.5 and
                                                        // sc_y 1, so the scale is 0.5 and the content is 50
                                                        // high; xMidYMid shifts it down (100 - 50) / 2 = 25.
                                                        double current_ratio_slice = Math.Min(sc_x, sc_y);

                                                        switch (t_Ratio)
                                                        {
                                                            case "xMinYMid":
                                                            case "xMidYMid":
                                                            case "xMaxYMid":
                                                                {
                                                                    currContext.TranslateTransform(0, (svgHeight - current_ratio_slice * ysc) / 2);

                                                                    break;
                                                                }
                                                            case "xMinYMax":
                                                            case "xMidYMax":
                                                            case "xMaxYMax":
                                                                {
                                                                    currContext.TranslateTransform(0, svgHeight - current_ratio_slice * ysc);

                                                                    break;
                                                                }
                                                        }

                                                        // The translate comes before the scale, so the
                                                        // offset is measured in viewport units, not viewBox
                                                        // units.
                                                        currContext.ScaleTransform(current_ratio_slice, current_ratio_slice);
                                                    }
                                                    else
                                                    {
                                                        // slice takes the larger scale so the viewBox covers
                                                        // the viewport, and the overflow is cut by the svg
                                                        // clip. With the numbers above the scale is 1, the
                                                        // content is 200 wide, and the xMid alignments shift
                                                        // it by (100 - 200) / 2 = -50.
                                                        double current_ratio_meet = Math.Max(sc_x, sc_y);

                                                        switch (t_Ratio)
                                                        {
                                                            case "xMidYMin":
                                                            case "xMidYMid":
                                                            case "xMidYMax":
                                                                {
                                                                    currContext.TranslateTransform((svgWidth - current_ratio_meet * xsc) / 2, 0);

                                                                    break;
                                                                }
                                                            case "xMaxYMin":
                                                            case "xMaxYMid":
                                                            case "xMaxYMax":
                                                                {
                                                                    currContext.TranslateTransform(svgWidth - current_ratio_meet * xsc, 0);

                                                                    break;
                                                                }
                                                        }

                                                        currContext.ScaleTransform(current_ratio_meet, current_ratio_meet);
                                                    }
                                                }
                                                else
                                                {
                                                    // Here the viewport is wider in proportion, so meet
                                                    // leaves spare width and shifts along x. Example: a
                                                    // 200 by 100 viewport with an extent of 100 by 100
                                                    // gives a scale of min(2, 1) = 1, and the xMid
                                                    // alignments shift by (200 - 100) / 2 = 50.
                                                    if (t_MeetOrSlice == "meet")
                                                    {
                                                        double current_ratio_slice = Math.Min(sc_x, sc_y);

                                                        switch (t_Ratio)
                                                        {
                                                            case "xMidYMin":
                                                            case "xMidYMid":
                                                            case "xMidYMax":
                                                                {
                                                                    currContext.TranslateTransform((svgWidth - current_ratio_slice * xsc) / 2, 0);

                                                                    break;
                                                                }
                                                            case "xMaxYMin":
                                                            case "xMaxYMid":
                                                            case "xMaxYMax":
                                                                {
                                                                    currContext.TranslateTransform(svgWidth - current_ratio_slice * xsc, 0);

                                                                    break;
                                                                }
                                                        }

                                                        currContext.ScaleTransform(current_ratio_slice, current_ratio_slice);
                                                    }
                                                    else
                                                    {
                                                        // slice in the same case scales by max(2, 1) = 2,
                                                        // making the content 200 high, and the YMid
                                                        // alignments shift it by (100 - 200) / 2 = -50.
                                                        double current_ratio_meet = Math.Max(sc_x, sc_y);

                                                        switch (t_Ratio)
                                                        {
                                                            case "xMinYMid":
                                                            case "xMidYMid":
                                                            case "xMaxYMid":
                                                                {
                                                                    currContext.TranslateTransform(0, (svgHeight - current_ratio_meet * ysc) / 2);

                                                                    break;
                                                                }
                                                            case "xMinYMax":
                                                            case "xMidYMax":
                                                            case "xMaxYMax":
                                                                {
                                                                    currContext.TranslateTransform(0, svgHeight - current_ratio_meet * ysc);

                                                                    break;
                                                                }
                                                        }

                                                        currContext.ScaleTransform(current_ratio_meet, current_ratio_meet);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Without a uniform alignment each axis is stretched on its
                                    // own, so the viewBox extent fills the viewport exactly.
                                    if (vp_set)
                                    {
                                        currContext.ScaleTransform(svgWidth / (x2 - x1), svgHeight / (y2 - y1));
                                    }
                                }
                            }

                            // Children of this svg take percentages of its width and height.
                            currMaxBox = new PdfSize(svgWidth, svgHeight);

                            break;
                        }
                    // Shapes are drawn here, inside whatever state BeginReferrencedAction pushed
                    // for them.
                    case "rect":
                        {
                            XmlNodeRect(currContext, xmlNode, currMaxBox);

                            break;
                        }
                    case "circle":
                        {
                            XmlNodeCircle(currContext, xmlNode);

                            break;
                        }
                    case "ellipse":
                        {
                            XmlNodeEllipse(currContext, xmlNode);

                            break;
                        }
                    case "line":
                        {
                            XmlNodeLine(currContext, xmlNode);

                            break;
                        }
                    case "path":
                        {
                            XmlNodePath(currContext, xmlNode);

                            break;
                        }
                    case "image":
                        {
                            XmlNodeImage(currContext, xmlNode);

                            break;
                        }
                    // Three element names come from SelectionResolver.NavigateProcess: the first
                    // two draw an open and a closed polyline, and the third lays out a text block
                    // against currMaxBox.
                    default:
                        {
                            if (t_XmlNodeName == SelectionResolver.NavigateProcess(84458))
                            {
                                XmlNodePolyline(currContext, xmlNode, false);
                            }
                            else if (t_XmlNodeName == SelectionResolver.NavigateProcess(84475))
                            {
                                XmlNodePolyline(currContext, xmlNode, true);
                            }
                            else if (t_XmlNodeName == SelectionResolver.NavigateProcess(68857))
                            {
                                XmlNodeText(currContext, xmlNode, currMaxBox);
                            }

                            break;
                        }
                }
            }
            #endregion

            return currMaxBox;
        }

        /// <summary>
        /// Undoes BeginReferrencedAction: svg and g always pushed a state, so they always pop one,
        /// while shapes pop only if they were recorded as having pushed.
        /// </summary>
        private void EndSvgAction(PdfGraphics currContext, XmlNode xmlNode)
        {
            string t_XmlNodeName = xmlNode.Name.LocalName;

            #region Svg Routine
            switch (t_XmlNodeName)
            {
                case "svg":
                    {
                        currContext.RestoreGraphicsState();

                        break;
                    }
                case "g":
                    {
                        currContext.RestoreGraphicsState();

                        break;
                    }
                case "rect":
                case "circle":
                case "ellipse":
                case "line":
                case "path":
                case "image":
                    {
                        EndXmlNodeReferrenceImpl(currContext, xmlNode);

                        break;
                    }
                default:
                    {
                        if (t_XmlNodeName == SelectionResolver.NavigateProcess(84458) ||
                            t_XmlNodeName == SelectionResolver.NavigateProcess(84475) ||
                            t_XmlNodeName == SelectionResolver.NavigateProcess(68857))
                        {
                            EndXmlNodeReferrenceImpl(currContext, xmlNode);
                        }

                        break;
                    }
            }
            #endregion
        }

        /// <summary>
        /// Saves state first, so the clip set here and the viewport clip and viewBox transform that
        /// BeginSvgAction adds are all undone by EndSvgAction.
        /// </summary>
        private void BeginXmlNodeSvg(PdfGraphics currContext, XmlNode xmlNode)
        {
            currContext.SaveGraphicsState();

            // A null result means no clip is applied for this element.
            XmlNode t_Reference = Serializer.ConvertToReferencedXmlNode(xmlNode, m_xmlNameCache.GetName("clip-path"));

            if (t_Reference != null)
            {
                RegisterXmlNodeClipPath(currContext, xmlNode, t_Reference);
            }
        }

        /// <summary>
        /// Groups always push a state, so their transform and clip cover all their children and end
        /// when EndSvgAction restores.
        /// </summary>
        private void XmlNodeGroup(PdfGraphics currContext, XmlNode xmlNode)
        {
            currContext.SaveGraphicsState();

            PdfMatrix t_Transform = Serializer.ConvertToMatrix(xmlNode, m_xmlNameCache.GetName("transform"));

            if (t_Transform != null)
            {
                // The transform is multiplied into the current one rather than replacing it, so
                // nested group transforms combine.
                currContext.MultiplyTransform(t_Transform.M11, t_Transform.M12, t_Transform.M21, t_Transform.M22, t_Transform.TX, t_Transform.TY);
            }

            XmlNode t_Reference = Serializer.ConvertToReferencedXmlNode(xmlNode, m_xmlNameCache.GetName("clip-path"));

            if (t_Reference != null)
            {
                RegisterXmlNodeClipPath(currContext, xmlNode, t_Reference);
            }
        }

        /// <summary>
        /// Draws a rectangle or a rounded rectangle. x, y, width and height may be percentages of
        /// currMaxBox, while rx and ry are read as plain numbers; pen and brush are derived from
        /// the style attributes with the rectangle as bounding box, even when nothing ends up
        /// drawn.
        /// </summary>
        private void XmlNodeRect(PdfGraphics currContext, XmlNode xmlNode, PdfSize currMaxBox)
        {
            bool xRelative = false;

            double x = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("x"), 0, out xRelative);

            if (xRelative)
            {
                // Example: x "10%" inside a 300 wide box gives 30.
                x = x * currMaxBox.Width / 100;
            }

            bool yRelative = false;

            double y = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("y"), 0, out yRelative);

            if (yRelative)
            {
                y = y * currMaxBox.Height / 100;
            }

            bool widthRelative = false;

            double width = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("width"), 0, out widthRelative);

            if (widthRelative)
            {
                width = width * currMaxBox.Width / 100;
            }

            bool heightRelative = false;

            double height = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("height"), 0, out heightRelative);

            if (heightRelative)
            {
                height = height * currMaxBox.Height / 100;
            }

            double rx = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("rx"), 0);


            double ry = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("ry"), 0);

            PdfPen t_Pen = null;

            PdfBrush t_Brush = null;

            Serializer.SetPenAndBrush(xmlNode, m_xmlNameCache.GetName("style"), m_xmlNameCache.GetName(SelectionResolver.NavigateProcess(84775)), new PdfVisualRectangle(x, y, width, height), out t_Pen, out t_Brush);

            // A zero or negative width or height draws nothing.
            if (width > 0 && height > 0)
            {
                // A single given radius is copied to the other, and each is capped at half the
                // side. Example: width 40, height 10, rx 8 and no ry gives rx 8 and ry 5, passed
                // on as 16 and 10.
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

                    // DrawRoundRectangle receives the width and height of the corner ellipse,
                    // hence the doubled radii.
                    currContext.DrawRoundRectangle(t_Pen, t_Brush, x, y, width, height, rx * 2, ry * 2);
                }
                else
                {
                    currContext.DrawRectangle(t_Pen, t_Brush, x, y, width, height);
                }
            }
        }

        /// <summary>
        /// Draws a circle as an ellipse in its bounding square; cx 50, cy 50 and r 10 give a 20 by
        /// 20 box at 40,40. A radius of 0 or less draws nothing, but pen and brush are still worked
        /// out.
        /// </summary>
        private void XmlNodeCircle(PdfGraphics currContext, XmlNode xmlNode)
        {
            double c_X = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("cx"), 0);


            double c_Y = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("cy"), 0);


            double radius = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("r"), 0);

            PdfPen t_Pen = null;

            PdfBrush t_Brush = null;

            Serializer.SetPenAndBrush(xmlNode, m_xmlNameCache.GetName("style"), m_xmlNameCache.GetName(SelectionResolver.NavigateProcess(84775)), new PdfVisualRectangle(c_X - radius, c_Y - radius, 2 * radius, 2 * radius), out t_Pen, out t_Brush);

            if (radius > 0)
            {
                currContext.DrawEllipse(t_Pen, t_Brush, c_X - radius, c_Y - radius, 2 * radius, 2 * radius);
            }
        }

        /// <summary>
        /// Only rx decides whether the ellipse is drawn; the bounding box spans 2 * rx by 2 * ry
        /// around cx, cy.
        /// </summary>
        private void XmlNodeEllipse(PdfGraphics currContext, XmlNode xmlNode)
        {
            double cx = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("cx"), 0);


            double cy = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("cy"), 0);


            double rx = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("rx"), 0);


            double ry = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("ry"), 0);

            PdfPen t_Pen = null;

            PdfBrush t_Brush = null;

            Serializer.SetPenAndBrush(xmlNode, m_xmlNameCache.GetName("style"), m_xmlNameCache.GetName(SelectionResolver.NavigateProcess(84775)), new PdfVisualRectangle(cx - rx, cy - ry, 2 * rx, 2 * ry), out t_Pen, out t_Brush);

            if (rx > 0)
            {
                currContext.DrawEllipse(t_Pen, t_Brush, cx - rx, cy - ry, 2 * rx, 2 * ry);
            }
        }

        /// <summary>
        /// Draws with the pen alone. The bounding box is built from the sorted end points, so for
        /// x1 10, x2 5 and both y values 0 it sits at 5,0 and is 5 by 0.
        /// </summary>
        private void XmlNodeLine(PdfGraphics currContext, XmlNode xmlNode)
        {
            double x1 = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("x1"), 0);


            double y1 = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("y1"), 0);


            double x2 = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("x2"), 0);


            double y2 = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("y2"), 0);


            double minX = Math.Min(x1, x2);


            double maxX = Math.Max(x1, x2);


            double minY = Math.Min(y1, y2);


            double maxY = Math.Max(y1, y2);

            PdfPen t_Pen = null;

            PdfBrush t_Brush = null;

            Serializer.SetPenAndBrush(xmlNode, m_xmlNameCache.GetName("style"), m_xmlNameCache.GetName(SelectionResolver.NavigateProcess(84775)), new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY), out t_Pen, out t_Brush);

            currContext.DrawLine(t_Pen, x1, y1, x2, y2);
        }

        /// <summary>
        /// Points are split on whitespace and commas, and numbers are read in x,y pairs. A missing
        /// y or an unparsable number becomes 0. The first point starts the subpath, and closePath
        /// shuts it for the closed variant.
        /// </summary>
        private void XmlNodePolyline(PdfGraphics currContext, XmlNode xmlNode, bool closePath)
        {
            PdfPath path = new PdfPath();

            string t_pointsStr = "";
            if (xmlNode.Attributes.ContainsKey(m_xmlNameCache.GetName("points")))
                t_pointsStr = xmlNode.Attributes[m_xmlNameCache.GetName("points")];

            // Without a points attribute there are no numbers, and an empty path is still passed
            // to DrawPath.
            string[] t_points = t_pointsStr.Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            bool b_start = true;
            // Example: "0,0 10,0 10,10" yields a start at 0,0 and lines to 10,0 and 10,10; the
            // closed variant adds the segment back to 0,0.
            for (int i = 0 ; i < t_points.Length ; i += 2)
            {
                double t_x = 0;
                bool b1 = double.TryParse(t_points[i], NumberStyles.Float, CultureInfo.InvariantCulture, out t_x);
                double t_y = 0;
                if (i + 1 < t_points.Length)
                    double.TryParse(t_points[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out t_y);

                if (b_start == true)
                {
                    path.StartSubpath(t_x, t_y);
                    b_start = false;
                }
                else
                    path.AddLineTo(t_x, t_y);
            }

            if (closePath)
            {
                path.CloseSubpath();
            }

            PdfPen t_pen = null;
            PdfBrush t_brush = null;
            // path.DisableDrive is passed where the other shapes pass their bounding rectangle.
            Serializer.SetPenAndBrush(xmlNode, m_xmlNameCache.GetName("style"), m_xmlNameCache.GetName(SelectionResolver.NavigateProcess(84775)), path.DisableDrive, out t_pen, out t_brush);
            currContext.DrawPath(t_pen, t_brush, path);
        }

        /// <summary>
        /// Draws a path element. stroke-opacity and fill-opacity, read through
        /// Serializer.ConvertToValue, may be fractions or percentages, and when either is below 1
        /// the draw is wrapped in its own state carrying those alphas.
        /// </summary>
        private void XmlNodePath(PdfGraphics currContext, XmlNode xmlNode)
        {
            string t_OpacityStr = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName("stroke-opacity"));


            double t_Opacity = 1;

            if (t_OpacityStr.Length > 0)
            {
                bool widthRelative = false;

                // A percentage is divided by 100, so "50%" becomes 0.5, while a plain 0.5 stays
                // 0.5.
                t_Opacity = Serializer.ParseDoubleValue(t_OpacityStr, t_Opacity, out widthRelative);

                if (widthRelative)
                {
                    t_Opacity /= 100;
                }
            }

            string t_OpacityFillStr = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName("fill-opacity"));

            double t_OpacityFill = 1;

            if (t_OpacityFillStr.Length > 0)
            {
                bool widthRelative = false;

                t_OpacityFill = Serializer.ParseDoubleValue(t_OpacityFillStr, t_OpacityFill, out widthRelative);

                if (widthRelative)
                {
                    t_OpacityFill /= 100;
                }
            }

            PdfExtendedGraphicState currExtendedGraphicState = null;

            // Both alphas are set together, so the one left at 1 is written as fully opaque.
            if (t_Opacity < 1 || t_OpacityFill < 1)
            {
                currExtendedGraphicState = new PdfExtendedGraphicState();

                currExtendedGraphicState.StrokeAlpha = t_Opacity;

                currExtendedGraphicState.FillAlpha = t_OpacityFill;
            }

            PdfPath currPath = new PdfPath();

            string t_Path = "";
            if (xmlNode.Attributes.ContainsKey(m_xmlNameCache.GetName("d")))
                t_Path = xmlNode.Attributes[m_xmlNameCache.GetName("d")];
            // An empty or missing d draws nothing and skips the pen and brush work.
            if (t_Path.Length == 0)
            {
                return;
            }

            currPath = new PdfPath();

            this.ParsePathData(currPath, t_Path);

            PdfPen t_Pen = null;

            PdfBrush t_Brush = null;

            Serializer.SetPenAndBrush(xmlNode, m_xmlNameCache.GetName("style"), m_xmlNameCache.GetName(SelectionResolver.NavigateProcess(84775)), currPath.DisableDrive, out t_Pen, out t_Brush);

            if (currExtendedGraphicState != null)
            {
                // Saving first keeps the alpha change to this single path.
                currContext.SaveGraphicsState();

                currContext.SetExtendedGraphicState(currExtendedGraphicState);
            }

            currContext.DrawPath(t_Pen, t_Brush, currPath);

            if (currExtendedGraphicState != null)
            {
                currContext.RestoreGraphicsState();
            }
        }

        /// <summary>
        /// Splits SVG path data into numbers in one pass. Numbers gather in t_CommandParams until
        /// the next command letter, a Z, or the end, and each finished command goes to
        /// RenderOptimizePathSlice with its numbers. A number ends at a separator, a command
        /// letter, a minus sign or a second decimal point, so "10-5" reads as 10 and -5. Characters
        /// with no branch below are skipped.
        /// </summary>
        private void ParsePathData(PdfPath currPath, string currPathValue)
        {
            // The code is '\0' before the first letter and after each Z; RenderOptimizePathSlice
            // has no case for it, so numbers gathered then are dropped.
            char t_CommandCode = '\0';

            // Starts with 65536 slots and doubles whenever the count reaches capacity; one
            // character adds at most one number, so checking at the start of each character keeps
            // the index in range.
            double[] t_CommandParams = new double[65536];

            // Command Count
            int t_CommandCount = 0;

            // g_Digit means digits have been read for a pending number. p_Temp holds them as a
            // whole number, t_Decimal is 10 to the power of the digits read after the point, and
            // t_Sign is the sign; g_Exp marks that an e was seen, with m_Exp holding the part
            // before it.
            bool g_Digit = false;

            bool g_Exp = false;

            double m_Exp = 0;

            double p_Temp = 0;

            int t_Sign = 1;

            double t_Decimal = 1;

            bool t_Point = false;

            for (int t_n = 0; t_n < currPathValue.Length; t_n++)
            {
                if (t_CommandCount >= t_CommandParams.Length)
                {
                    Array.Resize(ref t_CommandParams, t_CommandParams.Length * 2);
                }

                // A command letter first ends any pending number, then sends the previous command
                // and its numbers on, and only then starts collecting for the new letter.
                if (currPathValue[t_n] == 'M' || currPathValue[t_n] == 'm' ||
                    currPathValue[t_n] == 'L' || currPathValue[t_n] == 'l' ||
                    currPathValue[t_n] == 'H' || currPathValue[t_n] == 'h' ||
                    currPathValue[t_n] == 'V' || currPathValue[t_n] == 'v' ||
                    currPathValue[t_n] == 'C' || currPathValue[t_n] == 'c' ||
                    currPathValue[t_n] == 'S' || currPathValue[t_n] == 's' ||
                    currPathValue[t_n] == 'Q' || currPathValue[t_n] == 'q' ||
                    currPathValue[t_n] == 'T' || currPathValue[t_n] == 't' ||
                    currPathValue[t_n] == 'A' || currPathValue[t_n] == 'a')
                {
                    if (g_Digit)
                    {
                        // Example: "-2.75" leaves p_Temp 275, t_Decimal 100 and t_Sign -1, giving
                        // -2.75. After an e, p_Temp is the exponent, so "1.5e3" gives 1.5 * 10^3 =
                        // 1500.
                        p_Temp = t_Sign * p_Temp / t_Decimal;

                        if (g_Exp)
                        {
                            p_Temp = m_Exp * Math.Pow(10, p_Temp);
                        }

                        t_CommandParams[t_CommandCount] = p_Temp;

                        t_CommandCount++;

                        p_Temp = 0;

                        t_Sign = 1;

                        t_Decimal = 1;

                        t_Point = false;
                    }

                    g_Digit = false;

                    g_Exp = false;

                    // assign path data.
                    RenderOptimizePathSlice(currPath, t_CommandCode, t_CommandParams, t_CommandCount);


                    t_CommandCode = currPathValue[t_n];

                    t_CommandCount = 0;
                }

                // Z ends the pending command, closes the current subpath and clears the command
                // code, so numbers after Z with no new letter are discarded.
                if (currPathValue[t_n] == 'Z' || currPathValue[t_n] == 'z')
                {
                    if (g_Digit)
                    {
                        p_Temp = t_Sign * p_Temp / t_Decimal;

                        if (g_Exp)
                        {
                            p_Temp = m_Exp * Math.Pow(10, p_Temp);
                        }

                        t_CommandParams[t_CommandCount] = p_Temp;

                        t_CommandCount++;

                        p_Temp = 0;

                        t_Sign = 1;

                        t_Decimal = 1;

                        t_Point = false;
                    }

                    g_Digit = false;

                    g_Exp = false;

                    // assign path data.
                    RenderOptimizePathSlice(currPath, t_CommandCode, t_CommandParams, t_CommandCount);

                    t_CommandCount = 0;

                    t_CommandCode = '\0';

                    // close
                    currPath.CloseSubpath();
                }

                // Separators only end a pending number; several in a row do nothing more.
                if (currPathValue[t_n] == ' ' || currPathValue[t_n] == ',' || currPathValue[t_n] == '\t' || currPathValue[t_n] == '\n' || currPathValue[t_n] == '\r')
                {
                    if (g_Digit)
                    {
                        p_Temp = t_Sign * p_Temp / t_Decimal;

                        if (g_Exp)
                        {
                            p_Temp = m_Exp * Math.Pow(10, p_Temp);
                        }

                        t_CommandParams[t_CommandCount] = p_Temp;

                        t_CommandCount++;

                        p_Temp = 0;

                        t_Sign = 1;

                        t_Decimal = 1;

                        t_Point = false;
                    }

                    g_Digit = false;

                    g_Exp = false;
                }

                // Digits build p_Temp, and after a point each digit also multiplies t_Decimal by
                // 10, so "3.14" reaches p_Temp 314 with t_Decimal 100.
                if (currPathValue[t_n] >= '0' && currPathValue[t_n] <= '9')
                {
                    g_Digit = true;

                    p_Temp = p_Temp * 10 + (currPathValue[t_n] - '0');

                    if (t_Point)
                    {
                        t_Decimal = t_Decimal * 10;
                    }
                }

                // A minus after digits ends that number and starts a negative one; a minus right
                // after e only sets the exponent's sign, so "2e-2" gives 2 * 10^-2 = 0.02.
                if (currPathValue[t_n] == '-')
                {
                    if (g_Digit == true && g_Exp == false)
                    {
                        t_CommandParams[t_CommandCount] = t_Sign * p_Temp / t_Decimal;

                        t_CommandCount++;

                        p_Temp = 0;

                        t_Sign = 1;

                        t_Decimal = 1;

                        t_Point = false;
                    }

                    g_Digit = false;

                    t_Sign = -1;
                }

                // e stores the number read so far in m_Exp and starts the exponent from zero.
                if (currPathValue[t_n] == 'e')
                {
                    if (g_Digit)
                    {
                        m_Exp = t_Sign * p_Temp / t_Decimal;

                        p_Temp = 0;

                        t_Sign = 1;

                        t_Decimal = 1;

                        t_Point = false;
                    }

                    g_Digit = false;

                    g_Exp = true;
                }

                // A point in a number that already has one ends that number, so "0.5.25" gives 0.5
                // and 0.25.
                if (currPathValue[t_n] == '.')
                {
                    if (g_Digit == true && g_Exp == false && t_Point == true)
                    {
                        t_CommandParams[t_CommandCount] = t_Sign * p_Temp / t_Decimal;

                        t_CommandCount++;

                        p_Temp = 0;

                        t_Sign = 1;

                        t_Decimal = 1;
                    }

                    t_Point = true;

                    g_Digit = false;
                }
            }

            // The last number and command are flushed after the loop, since the data need not end
            // with a separator or a letter.
            if (t_CommandCount >= t_CommandParams.Length)
            {
                Array.Resize(ref t_CommandParams, t_CommandParams.Length * 2);
            }

            if (g_Digit)
            {
                p_Temp = t_Sign * p_Temp / t_Decimal;

                if (g_Exp)
                {
                    p_Temp = m_Exp * Math.Pow(10, p_Temp);
                }

                t_CommandParams[t_CommandCount] = p_Temp;

                t_CommandCount++;

                p_Temp = 0;

                t_Sign = 1;

                t_Decimal = 1;

                t_Point = false;
            }

            // A final command with no numbers adds nothing to the path.
            if (t_CommandCount > 0)
            {
                // assign path data.
                RenderOptimizePathSlice(currPath, t_CommandCode, t_CommandParams, t_CommandCount);
            }
        }

        /// <summary>
        /// Turns one command's numbers into PdfPath calls in fixed groups: two per call for M, L
        /// and T, four for S and Q, six for C, seven for A, and one for H and V, with the same
        /// sizes for the lowercase letters. Numbers left after the last whole group are ignored.
        /// Lowercase letters, which SVG defines as relative, pass their numbers unchanged to the
        /// methods named in their cases; a code with no case adds nothing.
        /// </summary>
        private void RenderOptimizePathSlice(PdfPath currPath, char t_CommandCode, double[] t_CommandParams, int t_CommandCount)
        {
            switch (t_CommandCode)
            {
                case 'M':
                    {
                        // This loop runs at most once, starting the subpath at the first pair, and
                        // with fewer than two numbers nothing happens. Later pairs become lines,
                        // so "M 0 0 10 0 10 10" starts at 0,0 and adds lines to 10,0 and 10,10.
                        for (int i = 0; i < (t_CommandCount - 1); i += t_CommandCount)
                        {
                            currPath.StartSubpath(t_CommandParams[i], t_CommandParams[i + 1]);
                        }

                        for (int i = 2; i < (t_CommandCount - 1); i += 2)
                        {
                            currPath.AddLineTo(t_CommandParams[i], t_CommandParams[i + 1]);
                        }

                        break;
                    }
                case 'm':
                    {
                        // Mirrors M: the first pair goes to CloseMenuItem and each later pair to
                        // BuildFile.
                        for (int i = 0; i < (t_CommandCount - 1); i += t_CommandCount)
                        {
                            currPath.CloseMenuItem(t_CommandParams[i], t_CommandParams[i + 1]);
                        }

                        for (int i = 2; i < (t_CommandCount - 1); i += 2)
                        {
                            currPath.BuildFile(t_CommandParams[i], t_CommandParams[i + 1]);
                        }

                        break;
                    }
                case 'L':
                    {
                        for (int i = 0; i < (t_CommandCount - 1); i += 2)
                        {
                            currPath.AddLineTo(t_CommandParams[i], t_CommandParams[i + 1]);
                        }

                        break;
                    }
                case 'l':
                    {
                        for (int i = 0; i < (t_CommandCount - 1); i += 2)
                        {
                            currPath.BuildFile(t_CommandParams[i], t_CommandParams[i + 1]);
                        }

                        break;
                    }
                case 'H':
                    {
                        for (int i = 0; i < t_CommandCount; i++)
                        {
                            // H keeps the Y of currPath.UpdateOptions, the point the arc case also
                            // uses as the current point.
                            currPath.AddLineTo(t_CommandParams[i], currPath.UpdateOptions.Y);
                        }

                        break;
                    }
                case 'h':
                    {
                        for (int i = 0; i < t_CommandCount; i++)
                        {
                            currPath.BuildFile(t_CommandParams[i], 0);
                        }

                        break;
                    }
                case 'V':
                    {
                        for (int i = 0; i < t_CommandCount; i++)
                        {
                            // V keeps the X of currPath.UpdateOptions.
                            currPath.AddLineTo(currPath.UpdateOptions.X, t_CommandParams[i]);
                        }

                        break;
                    }
                case 'v':
                    {
                        for (int i = 0; i < t_CommandCount; i++)
                        {
                            currPath.BuildFile(0, t_CommandParams[i]);
                        }

                        break;
                    }
                case 'c':
                    {
                        // Six numbers per curve: with 8 numbers one curve is added and the last
                        // two are ignored.
                        for (int i = 0; i < (t_CommandCount - 5); i += 6)
                        {
                            currPath.UpdateGroup(t_CommandParams[i], t_CommandParams[i + 1], t_CommandParams[i + 2], t_CommandParams[i + 3], t_CommandParams[i + 4], t_CommandParams[i + 5]);
                        }

                        break;
                    }
                case 'C':
                    {
                        for (int i = 0; i < (t_CommandCount - 5); i += 6)
                        {
                            currPath.AddBezierTo(t_CommandParams[i], t_CommandParams[i + 1], t_CommandParams[i + 2], t_CommandParams[i + 3], t_CommandParams[i + 4], t_CommandParams[i + 5]);
                        }

                        break;
                    }
                case 'S':
                    {
                        for (int i = 0; i < (t_CommandCount - 3); i += 4)
                        {
                            currPath.ExitGroup(t_CommandParams[i], t_CommandParams[i + 1], t_CommandParams[i + 2], t_CommandParams[i + 3]);
                        }

                        break;
                    }
                case 's':
                    {
                        for (int i = 0; i < (t_CommandCount - 3); i += 4)
                        {
                            currPath.PrintControl(t_CommandParams[i], t_CommandParams[i + 1], t_CommandParams[i + 2], t_CommandParams[i + 3]);
                        }

                        break;
                    }
                case 'Q':
                    {
                        for (int i = 0; i < (t_CommandCount - 3); i += 4)
                        {
                            currPath.OrderForm(t_CommandParams[i], t_CommandParams[i + 1], t_CommandParams[i + 2], t_CommandParams[i + 3]);
                        }

                        break;
                    }
                case 'q':
                    {
                        for (int i = 0; i < (t_CommandCount - 3); i += 4)
                        {
                            currPath.ChangeResource(t_CommandParams[i], t_CommandParams[i + 1], t_CommandParams[i + 2], t_CommandParams[i + 3]);
                        }

                        break;
                    }
                case 'T':
                    {
                        for (int i = 0; i < (t_CommandCount - 1); i += 2)
                        {
                            currPath.FreeAddin(t_CommandParams[i], t_CommandParams[i + 1]);
                        }

                        break;
                    }
                case 't':
                    {
                        for (int i = 0; i < (t_CommandCount - 1); i += 2)
                        {
                            currPath.ConnectDeployment(t_CommandParams[i], t_CommandParams[i + 1]);
                        }

                        break;
                    }
                case 'A':
                case 'a':
                    {
                        double[] arcParam = null;

                        PdfPoint endPoint = null;

                        double[] t_ArcPoints = null;

                        // Seven numbers per arc: radius x, radius y, axis rotation, large-arc
                        // flag, sweep flag, end x and end y. Any flag value other than 0 counts as
                        // set, and 14 numbers make two arcs.
                        int sheetCount = t_CommandCount / 7;

                        for (int i = 0; i < sheetCount; ++i)
                        {
                            double prX = t_CommandParams[(7 * i)];

                            double prY = t_CommandParams[(7 * i) + 1];

                            double rad = t_CommandParams[(7 * i) + 2];

                            bool largeArcFlag = t_CommandParams[(7 * i) + 3] != 0;

                            bool sweepFlag = t_CommandParams[(7 * i) + 4] != 0;

                            double cX = t_CommandParams[(7 * i) + 5];

                            double cY = t_CommandParams[(7 * i) + 6];

                            // A zero radius on either axis becomes a straight line to the end
                            // numbers.
                            if (prX == 0 || prY == 0)
                            {
                                currPath.AddLineTo(cX, cY);
                            }
                            else
                            {
                                endPoint = new PdfPoint(cX, cY);

                                // For a, the end point is made absolute by adding the point in
                                // currPath.UpdateOptions, which is also passed as the arc's start.
                                if (t_CommandCode == 'a')
                                {
                                    endPoint.X = currPath.UpdateOptions.X + endPoint.X;

                                    endPoint.Y = currPath.UpdateOptions.Y + endPoint.Y;
                                }

                                // The result is used as follows: elements 2 and 3 are the point
                                // the arc is rotated about, elements 0 and 1 are subtracted from
                                // it to give the corner and are doubled to give the size, and
                                // elements 4 and 5, negated, are the angles.
                                arcParam = Serializer.CalculateArcParameters(currPath.UpdateOptions, endPoint, prX, prY, rad, largeArcFlag, sweepFlag);

                                cX = arcParam[2] - arcParam[0];

                                cY = arcParam[3] - arcParam[1];

                                prX = arcParam[0] * 2;

                                prY = arcParam[1] * 2;

                                double sA = -arcParam[4];

                                double sE = -arcParam[5];

                                // The returned points are translated to put the rotation point at
                                // the origin, rotated by the axis angle, and moved back, which
                                // rotates them about (arcParam[2], arcParam[3]).
                                t_ArcPoints = FileManager.CloseMenuItem(cX, cY, prX, prY, sA, sE);

                                PdfMatrix t_CenterAlignMatrix = new PdfMatrix();

                                t_CenterAlignMatrix.Translate(-arcParam[2], -arcParam[3]);

                                t_CenterAlignMatrix.TransformPoints(t_ArcPoints);

                                PdfMatrix t_RotateMatrix = new PdfMatrix();

                                t_RotateMatrix.Rotate(rad);

                                t_RotateMatrix.TransformPoints(t_ArcPoints);

                                PdfMatrix t_CenterPositionMatrix = new PdfMatrix();

                                t_CenterPositionMatrix.Translate(arcParam[2], arcParam[3]);

                                t_CenterPositionMatrix.TransformPoints(t_ArcPoints);

                                // t_ArcPoints is read in groups of eight numbers: a line to the
                                // first point, then a Bezier through the next three.
                                for (int i6 = 0; i6 < t_ArcPoints.Length; i6 += 8)
                                {
                                    currPath.AddLineTo(t_ArcPoints[i6], t_ArcPoints[i6 + 1]);

                                    currPath.AddBezierTo(t_ArcPoints[i6 + 2], t_ArcPoints[i6 + 3], t_ArcPoints[i6 + 4], t_ArcPoints[i6 + 5], t_ArcPoints[i6 + 6], t_ArcPoints[i6 + 7]);
                                }
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// width/height default to 1, and the image is clipped to that box at (x, y). Its own
        /// save/restore keeps the clip and the alignment translate local.
        /// </summary>
        private void XmlNodeImage(PdfGraphics currContext, XmlNode xmlNode)
        {
            double width = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("width"), 1);

            double height = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("height"), 1);

            // viewImageWidth and viewImageHeight start as the full box, so without a usable
            // preserveAspectRatio the image is stretched to width by height.
            double viewImageWidth = width;

            double viewImageHeight = height;

            double imageX = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("x"), 0);

            double imageY = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("y"), 0);

            currContext.SaveGraphicsState();

            currContext.TranslateTransform(imageX, imageY);

            PdfPath currPath = new PdfPath();

            currPath.AddRectangle(0, 0, width, height);

            currContext.SetClip(currPath);

            // Image references are resolved with m_filePath as the base; a null image leaves only
            // the clipped state, which is still restored.
            PdfImage currImage = Serializer.ConvertToImage(xmlNode, m_xmlNameCache.GetName("xlink:href"), this.m_filePath);


            if (currImage != null)
            {
                double imageWidth = currImage.Width;

                double imageHeight = currImage.Height;

                string t_PreserveAspectRatio = null;

                xmlNode.Attributes.TryGetValue(m_xmlNameCache.GetName("preserveAspectRatio"), out t_PreserveAspectRatio);

                if (t_PreserveAspectRatio != null)
                {
                    string[] t_PreserveAspectRatioPoints = t_PreserveAspectRatio.Split(' ');

                    string t_Ratio = "none";


                    string t_MeetOrSlice = "meet";


                    if (t_PreserveAspectRatioPoints.Length >= 3)
                    {
                        t_Ratio = t_PreserveAspectRatioPoints[1].Trim();

                        t_MeetOrSlice = t_PreserveAspectRatioPoints[2].Trim();
                    }
                    else if (t_PreserveAspectRatioPoints.Length == 2)
                    {
                        if (t_PreserveAspectRatioPoints[0].Trim() == "defer")
                        {
                            t_Ratio = t_PreserveAspectRatioPoints[1].Trim();
                        }
                        else
                        {
                            t_Ratio = t_PreserveAspectRatioPoints[0].Trim();

                            t_MeetOrSlice = t_PreserveAspectRatioPoints[1].Trim();
                        }
                    }
                    else if (t_PreserveAspectRatioPoints.Length == 1)
                    {
                        t_Ratio = t_PreserveAspectRatioPoints[0].Trim();
                    }

                    if (t_Ratio != "none")
                    {
                        if (t_Ratio != "")
                        {
                            // meet fits the image inside the box and slice covers it. Example: a
                            // 200 by 100 box with a 50 by 50 image gives coefficient 1 and ratio
                            // 2; meet draws it 100 by 100, and the xMid alignments shift it 50 to
                            // the right.
                            double imageCoefficient = imageWidth / imageHeight;

                            double ratio = width / height;

                            if (t_MeetOrSlice == "meet")
                            {
                                if (ratio > imageCoefficient)
                                {
                                    viewImageHeight = height;

                                    viewImageWidth = viewImageHeight * imageCoefficient;

                                    switch (t_Ratio)
                                    {
                                        case "xMidYMin":
                                        case "xMidYMid":
                                        case "xMidYMax":
                                            {
                                                currContext.TranslateTransform((width - viewImageWidth) / 2, 0);

                                                break;
                                            }
                                        case "xMaxYMin":
                                        case "xMaxYMid":
                                        case "xMaxYMax":
                                            {
                                                currContext.TranslateTransform(width - viewImageWidth, 0);

                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    viewImageWidth = width;

                                    viewImageHeight = viewImageWidth / imageCoefficient;

                                    switch (t_Ratio)
                                    {
                                        case "xMinYMid":
                                        case "xMidYMid":
                                        case "xMaxYMid":
                                            {
                                                currContext.TranslateTransform(0, (height - viewImageHeight) / 2);

                                                break;
                                            }
                                        case "xMinYMax":
                                        case "xMidYMax":
                                        case "xMaxYMax":
                                            {
                                                currContext.TranslateTransform(0, height - viewImageHeight);

                                                break;
                                            }
                                    }
                                }
                            }
                            else
                            {
                                // slice with the box narrower in proportion than the image: a 100
                                // by 200 box and a 100 by 50 image give height 200 and width 400,
                                // and the xMid alignments shift by (100 - 400) / 2 = -150, with
                                // the clip trimming the rest.
                                if (ratio < imageCoefficient)
                                {
                                    viewImageHeight = height;

                                    viewImageWidth = viewImageHeight * imageCoefficient;

                                    switch (t_Ratio)
                                    {
                                        case "xMidYMin":
                                        case "xMidYMid":
                                        case "xMidYMax":
                                            {
                                                currContext.TranslateTransform((width - viewImageWidth) / 2, 0);

                                                break;
                                            }
                                        case "xMaxYMin":
                                        case "xMaxYMid":
                                        case "xMaxYMax":
                                            {
                                                currContext.TranslateTransform(width - viewImageWidth, 0);

                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    viewImageWidth = width;

                                    viewImageHeight = viewImageWidth / imageCoefficient;

                                    switch (t_Ratio)
                                    {
                                        case "xMinYMid":
                                        case "xMidYMid":
                                        case "xMaxYMid":
                                            {
                                                currContext.TranslateTransform(0, (height - viewImageHeight) / 2);

                                                break;
                                            }
                                        case "xMinYMax":
                                        case "xMidYMax":
                                        case "xMaxYMax":
                                            {
                                                currContext.TranslateTransform(0, height - viewImageHeight);

                                                break;
                                            }
                                    }
                                }
                            }
                        }
                    }
                }

                // The image is drawn at the shifted origin, inside the clip set above.
                PdfSize drawSize = currContext.DrawImage(currImage, 0, 0, viewImageWidth, viewImageHeight);
            }

            // Restores the translate, the clip and the alignment shift in one step.
            currContext.RestoreGraphicsState();
        }

        /// <summary>
        /// Lays out each child of the text element in turn. x and y move to the end of each child's
        /// run, including its own x, y, dx and dy, so runs follow one another. Percentages are
        /// taken of currMaxBox.
        /// </summary>
        private void XmlNodeText(PdfGraphics currContext, XmlNode xmlNode, PdfSize currMaxBox)
        {
            bool xRelative = false;

            double x = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("x"), 0, out xRelative);

            if (xRelative)
            {
                // Example: x "10%" with a currMaxBox 300 wide starts the text at 30.
                x = x * currMaxBox.Width / 100;
            }

            bool yRelative = false;

            double y = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("y"), 0, out yRelative);

            if (yRelative)
            {
                y = y * currMaxBox.Height / 100;
            }

            PdfSize t_TextSize = new PdfSize(0, 0);

            for (int currChild = 0; currChild < xmlNode.ChildNodes.Count; ++currChild)
            {
                // Example: starting at x 30, a first run with dx 5 and a measured length of 40
                // returns width 45, so the next run starts at 75.
                t_TextSize = XmlNodeText(currContext, xmlNode.ChildNodes[currChild], x, y);

                x += t_TextSize.Width;

                y += t_TextSize.Height;
            }
        }

        /// <summary>
        /// Draws one text run and returns its end position relative to the given x and y as its
        /// advance. A missing or non-positive font-size draws nothing and returns (0, 0).
        /// </summary>
        private PdfSize XmlNodeText(PdfGraphics currContext, XmlNode xmlNode, double x, double y)
        {
            // A transform pushes its own state, so it applies to this run only.
            PdfMatrix t_Transform = Serializer.ConvertToMatrix(xmlNode, m_xmlNameCache.GetName("transform"));

            if (t_Transform != null)
            {
                currContext.SaveGraphicsState();

                currContext.MultiplyTransform(t_Transform.M11, t_Transform.M12, t_Transform.M21, t_Transform.M22, t_Transform.TX, t_Transform.TY);
            }

            PdfSize t_TextSize = new PdfSize(0, 0);

            double t_StartX = x;

            double t_StartY = y;

            // With one x value it replaces the running x; with several, the list is passed to the
            // layout as CloseMenuItem while the running x still sets X.
            double[] xCollection = Serializer.ParseListSeperator(xmlNode, m_xmlNameCache.GetName("x"), null);


            if (xCollection != null)
            {
                if (xCollection.Length == 0)
                {
                    xCollection = null;
                }
                else if (xCollection.Length == 1)
                {
                    x = xCollection[0];

                    xCollection = null;
                }
            }

            // A y attribute replaces the running y; without one the passed y is kept.
            y = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("y"), y);

            double x_Move = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("dx"), 0);


            double y_Move = Serializer.ParseDoubleValue(xmlNode, m_xmlNameCache.GetName("dy"), 0);

            // dx and dy shift the run after x and y are chosen, so x 30 with dx 5 starts the text
            // at 35.
            x += x_Move;

            y += y_Move;

            string t_FontSizeStr = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName("font-size"));


            double t_FontSize = 0;

            if (t_FontSizeStr.Length > 0)
            {
                t_FontSize = Serializer.ParseDoubleValue(t_FontSizeStr, t_FontSize);
            }

            if (t_FontSize > 0)
            {
                PdfStringHorizontalAlign t_HorizontalAlign = PdfStringHorizontalAlign.Left;

                string t_TextAlign = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName("text-anchor"));

                // text-anchor wins over text-align, and an unmatched value leaves left alignment.
                if (t_TextAlign == "")
                {
                    t_TextAlign = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName("text-align"));
                }

                switch (t_TextAlign)
                {
                    case "left":
                    case "start":
                        {
                            t_HorizontalAlign = PdfStringHorizontalAlign.Left;

                            break;
                        }
                    case "middle":
                        {
                            t_HorizontalAlign = PdfStringHorizontalAlign.Center;

                            break;
                        }
                    case "right":
                    case "end":
                        {
                            t_HorizontalAlign = PdfStringHorizontalAlign.Right;

                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                PdfStringVerticalAlign t_VerticalAlign = PdfStringVerticalAlign.Bottom;

                string t_DominantBaseline = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName("dominant-baseline"));


                // dominant-baseline wins over alignment-baseline, and unmatched values keep
                // Bottom, the same as baseline.
                if (t_DominantBaseline == "")
                {
                    t_DominantBaseline = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName("alignment-baseline"));
                }

                switch (t_DominantBaseline)
                {
                    case "baseline":
                        {
                            t_VerticalAlign = PdfStringVerticalAlign.Bottom;

                            break;
                        }
                    case "middle":
                    case "central":
                        {
                            t_VerticalAlign = PdfStringVerticalAlign.Middle;

                            break;
                        }
                    case "hanging":
                        {
                            t_VerticalAlign = PdfStringVerticalAlign.Top;

                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                // The chosen default font is shared, so its size is set for this run and put back
                // afterwards.
                PdfFont t_Font = GetFont(xmlNode);

                double t_OriginalFontSize = t_Font.Size;

                t_Font.Size = t_FontSize;

                string t_DecorationStr = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName("text-decoration"));


                // Only one decoration is applied; a value listing several words matches neither
                // case.
                switch (t_DecorationStr)
                {
                    case "underline":
                        {
                            t_Font.Underline = true;

                            break;
                        }
                    case "line-through":
                        {
                            t_Font.Strikethrough = true;

                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                PdfPen t_Pen = null;

                PdfBrush t_Brush = null;

                // The bounding box passed to SetPenAndBrush is as wide as t_Font.CopyPartition
                // gives for the content and as tall as the font size.
                Serializer.SetPenAndBrush(xmlNode, m_xmlNameCache.GetName("style"), m_xmlNameCache.GetName(SelectionResolver.NavigateProcess(84775)), new PdfVisualRectangle(x, y, t_Font.CopyPartition(xmlNode.Content), t_FontSize), out t_Pen, out t_Brush);

                PdfStringLayoutOptions t_LayoutOptions = new PdfStringLayoutOptions();

                t_LayoutOptions.X = x;

                t_LayoutOptions.CloseMenuItem = xCollection;

                t_LayoutOptions.Y = y;

                t_LayoutOptions.HorizontalAlign = t_HorizontalAlign;

                t_LayoutOptions.VerticalAlign = t_VerticalAlign;

                PdfStringAppearanceOptions t_Test = new PdfStringAppearanceOptions();

                t_Test.Font = t_Font;

                t_Test.Brush = t_Brush;

                t_Test.Pen = t_Pen;

                // Appending an empty string turns a null Content into an empty string before
                // drawing.
                currContext.DrawString(xmlNode.Content + "", t_Test, t_LayoutOptions);

                double textLength = t_Font.CopyPartition(xmlNode.Content + "");

                // The advance is measured from the start that was passed in, so x, dx and the text
                // length all carry into the next run.
                t_TextSize.Width = x + textLength - t_StartX;

                t_TextSize.Height = y - t_StartY;

                // Undoing the size and flags keeps this run's settings out of later text that uses
                // the same font object.
                t_Font.Size = t_OriginalFontSize;

                t_Font.Underline = false;

                t_Font.Strikethrough = false;
            }

            if (xmlNode.Attributes.ContainsKey(m_xmlNameCache.GetName("transform")))
            {
                currContext.RestoreGraphicsState();
            }

            return t_TextSize;
        }

        /// <summary>
        /// Prepares state for one shape: opacity, transform and clip. A state is saved, and the
        /// node recorded in m_resourcesLoaded, only when at least one of them applies, so plain
        /// shapes need no save and restore.
        /// </summary>
        private void BeginXmlNodeReferrenceImpl(PdfGraphics currContext, XmlNode xmlNode)
        {
            PdfMatrix t_Transform = Serializer.ConvertToMatrix(xmlNode, m_xmlNameCache.GetName("transform"));

            XmlNode t_Reference = Serializer.ConvertToReferencedXmlNode(xmlNode, m_xmlNameCache.GetName("clip-path"));

            double t_SOpacity = Serializer.ParseOpacity(xmlNode, m_xmlNameCache.GetName("stroke-opacity"));

            // stroke-opacity falls back to opacity whenever it reads as exactly 1; fill-opacity
            // below does the same.
            if (t_SOpacity == 1)
            {
                t_SOpacity = Serializer.ParseOpacity(xmlNode, m_xmlNameCache.GetName("opacity"));
            }

            double t_FOpacity = Serializer.ParseOpacity(xmlNode, m_xmlNameCache.GetName("fill-opacity"));

            if (t_FOpacity == 1)
            {
                t_FOpacity = Serializer.ParseOpacity(xmlNode, m_xmlNameCache.GetName("opacity"));
            }

            if (t_Transform != null || t_Reference != null || t_SOpacity != 1 || t_FOpacity != 1)
            {
                currContext.SaveGraphicsState();

                this.m_resourcesLoaded[xmlNode] = true;
            }

            // Only alphas that differ from 1 are written into the new graphics state.
            if (t_SOpacity != 1 || t_FOpacity != 1)
            {
                PdfExtendedGraphicState t_Gs = new PdfExtendedGraphicState();

                if (t_SOpacity != 1)
                {
                    t_Gs.StrokeAlpha = t_SOpacity;
                }

                if (t_FOpacity != 1)
                {
                    t_Gs.FillAlpha = t_FOpacity;
                }

                currContext.SetExtendedGraphicState(t_Gs);
            }

            // The transform is applied before the clip, so clip coordinates are taken in the
            // shape's transformed space.
            if (t_Transform != null)
            {
                currContext.MultiplyTransform(t_Transform.M11, t_Transform.M12, t_Transform.M21, t_Transform.M22, t_Transform.TX, t_Transform.TY);
            }

            if (t_Reference != null)
            {
                RegisterXmlNodeClipPath(currContext, xmlNode, t_Reference);
            }
        }

        /// <summary>
        /// Pops only for recorded nodes and removes the entry, so the same node rendered again
        /// through another use starts with no record.
        /// </summary>
        private void EndXmlNodeReferrenceImpl(PdfGraphics currContext, XmlNode xmlNode)
        {
            if (this.m_resourcesLoaded.ContainsKey(xmlNode))
            {
                currContext.RestoreGraphicsState();

                this.m_resourcesLoaded.Remove(xmlNode);
            }
        }

        /// <summary>
        /// Builds one clip from the path and rect children of the clipPath element, ignoring other
        /// children, and applies it with the clip-rule of the clipPath, or of the referencing
        /// element when the clipPath has none. Rect children follow the same radius rules as
        /// XmlNodeRect, without percentages.
        /// </summary>
        private void RegisterXmlNodeClipPath(PdfGraphics currContext, XmlNode xmlNode, XmlNode clipPathNode)
        {
            XmlNode currXmlNode = null;

            PdfPath currClip = new PdfPath();

            for (int currChild = 0; currChild < clipPathNode.ChildNodes.Count; ++currChild)
            {
                currXmlNode = clipPathNode.ChildNodes[currChild];

                if (currXmlNode.Name.Value == "path")
                {
                    string t_XmlNodePathData = null;

                    currXmlNode.Attributes.TryGetValue(m_xmlNameCache.GetName("d"), out t_XmlNodePathData);

                    if (t_XmlNodePathData != null)
                    {
                        // Several path children add their data to the same clip path.
                        this.ParsePathData(currClip, t_XmlNodePathData);
                    }
                }

                if (currXmlNode.Name.Value == "rect")
                {
                    double x = Serializer.ParseDoubleValue(currXmlNode, m_xmlNameCache.GetName("x"), 0);


                    double y = Serializer.ParseDoubleValue(currXmlNode, m_xmlNameCache.GetName("y"), 0);


                    double width = Serializer.ParseDoubleValue(currXmlNode, m_xmlNameCache.GetName("width"), 0);


                    double height = Serializer.ParseDoubleValue(currXmlNode, m_xmlNameCache.GetName("height"), 0);


                    double rx = Serializer.ParseDoubleValue(currXmlNode, m_xmlNameCache.GetName("rx"), 0);


                    double ry = Serializer.ParseDoubleValue(currXmlNode, m_xmlNameCache.GetName("ry"), 0);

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

                            currClip.AddRoundRectangle(x, y, width, height, rx * 2, ry * 2);
                        }
                        else
                        {
                            currClip.AddRectangle(x, y, width, height);
                        }
                    }
                }
            }

            string m_ClipRule = null;

            clipPathNode.Attributes.TryGetValue(m_xmlNameCache.GetName("clip-rule"), out m_ClipRule);

            if (m_ClipRule == null)
            {
                m_ClipRule = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName("clip-rule"));
            }

            // evenodd selects the alternate fill mode; any other or missing value uses nonzero
            // winding.
            currContext.SetClip(currClip, (m_ClipRule == "evenodd" ? PdfFillMode.Alternate : PdfFillMode.Winding));
        }

        /// <summary>
        /// Chooses one of the four default fonts from the style and weight attributes, which are
        /// looked up under names from SelectionResolver.NavigateProcess. t_Italic is true when the
        /// style equals either of two values and t_Bold when the weight equals any of six; anything
        /// else gives the regular font. The returned object is the shared default itself, not a
        /// copy.
        /// </summary>
        private PdfFont GetFont(XmlNode xmlNode)
        {
            PdfFont t_Font = m_defaultRegularFont;

            string t_FontStyle = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName(SelectionResolver.NavigateProcess(85197)));

            bool t_Italic = t_FontStyle == SelectionResolver.NavigateProcess(85218) || t_FontStyle == SelectionResolver.NavigateProcess(85231);

            string t_FontWeight = Serializer.ConvertToValue(xmlNode, m_xmlNameCache.GetName(SelectionResolver.NavigateProcess(85246)));

            bool t_Bold = t_FontWeight == SelectionResolver.NavigateProcess(85269) ||
                t_FontWeight == SelectionResolver.NavigateProcess(85278) ||
                t_FontWeight == SelectionResolver.NavigateProcess(85291) ||
                t_FontWeight == SelectionResolver.NavigateProcess(85298) ||
                t_FontWeight == SelectionResolver.NavigateProcess(85305) ||
                t_FontWeight == SelectionResolver.NavigateProcess(85312);

            if (t_Bold && t_Italic)
            {
                t_Font = m_defaultBoldItalicFont;
            }
            else if (t_Bold)
            {
                t_Font = m_defaultBoldFont;
            }
            else if (t_Italic)
            {
                t_Font = m_defaultItalicFont;
            }

            return t_Font;
        }
    }
}
