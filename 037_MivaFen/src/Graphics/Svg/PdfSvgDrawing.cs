#if WPF
namespace MivaFen.Graphics.Svg
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Xml;
    using MivaFen.Wpf;    
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Form XObject whose content is rendered from an SVG drawing.
    /// </summary>
    public class PdfSvgDrawing : PdfFormXObject
    {        
        private const int DirectorySeparatorText = 71720;
        private const int SvgElementName = 83685;
        private const int InvalidSvgMessage = 83692;
        private const int WidthAttribute = 77977;
        private const int HeightAttribute = 77988;
        private const int ViewBoxAttribute = 83747;
        private const int IgnoredElementName1 = 83762;
        private const int IgnoredElementName2 = 83771;
        private const int UseElementName = 83788;
        private const int HrefAttribute = 83795;
        private const int GroupElementName = 83816;
        private const int RectElementName = 83819;
        private const int LineElementName = 83828;
        private const int PathElementName = 77394;
        private const int TextElementName = 71678;
        private const int CircleElementName = 83837;
        private const int EllipseElementName = 83850;
        private const int PolygonElementName = 83865;
        private const int PolylineElementName = 83880;
        private const int ImageElementName = 74953;
        private const int TransformAttribute = 83897;
        private const int ClipPathAttribute = 83916;
        private const int PreserveAspectRatioAttribute = 83935;
        private const int AspectRatioNone = 83974;
        private const int AspectRatioMeet = 83983;
        private const int AspectRatioDefer = 83992;
        private const int AlignXMinYMin = 84003;
        private const int AlignXMidYMin = 84020;
        private const int AlignXMaxYMin = 84037;
        private const int AlignXMinYMid = 84054;
        private const int AlignXMidYMid = 84071;
        private const int AlignXMaxYMid = 84088;
        private const int AlignXMinYMax = 84105;
        private const int AlignXMidYMax = 84122;
        private const int AlignXMaxYMax = 84139;
        private const int XAttribute = 84156;
        private const int YAttribute = 84159;
        private const int RxAttribute = 84162;
        private const int RyAttribute = 84167;
        private const int StrokeAttribute = 84172;
        private const int FillAttribute = 84185;
        private const int CxAttribute = 84194;
        private const int CyAttribute = 84199;
        private const int RAttribute = 84204;
        private const int X1Attribute = 84207;
        private const int Y1Attribute = 84212;
        private const int X2Attribute = 84217;
        private const int Y2Attribute = 84222;
        private const int PointsAttribute = 76123;
        private const int StrokeOpacityAttribute = 84227;
        private const int FillOpacityAttribute = 84256;
        private const int PathDataAttribute = 84281;
        private const int DxAttribute = 84284;
        private const int DyAttribute = 84289;
        private const int FontSizeAttribute = 84294;
        private const int TextAnchorAttribute = 84313;
        private const int TextAnchorStart = 84336;
        private const int MiddleValue = 84347;
        private const int TextAnchorEnd = 84360;
        private const int DominantBaselineAttribute = 84367;
        private const int AlignmentBaselineAttribute = 84402;
        private const int BaselineBottom = 84439;
        private const int BaselineCentral = 84456;
        private const int BaselineTop = 84471;
        private const int TextDecorationAttribute = 84486;
        private const int UnderlineDecoration = 84517;
        private const int LineThroughDecoration = 84536;
        private const int OpacityAttribute = 84561;
        private const int ClipRuleAttribute = 84576;
        private const int EvenOddClipRule = 84595;
        private const int FontStyleAttribute = 84610;
        private const int ItalicFontStyle1 = 84631;
        private const int ItalicFontStyle2 = 84644;
        private const int FontWeightAttribute = 84659;
        private const int BoldFontWeight1 = 84682;
        private const int BoldFontWeight2 = 84691;
        private const int BoldFontWeight3 = 84704;
        private const int BoldFontWeight4 = 84711;
        private const int BoldFontWeight5 = 84718;
        private const int BoldFontWeight6 = 84725;
        private const int TextSuffix = 18305;

        private XmlDocument xmlDocument = null;
        private XmlNameCache nameTable = null;
        private bool renderingStarted = false;
        private Dictionary<XmlNode, bool> savedNodes = null;
        private string svgDirectory = null;
        private PdfFont defaultRegularFont = null;
        private PdfFont defaultBoldFont = null;
        private PdfFont defaultItalicFont = null;
        private PdfFont defaultBoldItalicFont = null;

        /// <summary>
        /// Creates svg drawing from file.
        /// </summary>        
        public PdfSvgDrawing(string fileName) : base( 1.0, 1.0)
        {            
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.svgDirectory = Path.GetDirectoryName(fileName) + PlatformSpecifics.GetString(DirectorySeparatorText);
                this.InitSvgDrawing(stream);
            }
        }

        /// <summary>
        /// Creates svg drawing from stream.
        /// </summary> 
        public PdfSvgDrawing(Stream stream) : base(1.0, 1.0)
        {
            this.InitSvgDrawing(stream);
            this.svgDirectory = null;
        }

        internal bool RenderingStarted
        {
            get
            {
                return this.renderingStarted;
            }
        }

        private void InitSvgDrawing(Stream stream)
        {
            this.defaultRegularFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10.0);
            this.defaultBoldFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10.0);
            this.defaultItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaItalic, 10.0);
            this.defaultBoldItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBoldItalic, 10.0);

            this.renderingStarted = false;
            this.xmlDocument = new XmlDocument();
            this.xmlDocument.Load(stream);
            this.nameTable = new XmlNameCache();
            this.savedNodes = new Dictionary<XmlNode, bool>();

            if (this.xmlDocument.Root == null || this.xmlDocument.Root.Name.LocalName != PlatformSpecifics.GetString(SvgElementName))
            {
                throw new ArgumentException(PlatformSpecifics.GetString(InvalidSvgMessage));
            }
        }

        /// <summary>
        /// Gets or sets font applicable to text elements with no font attribute.
        /// </summary>
        public PdfFont DefaultRegularFont
        {
            get
            {
                return this.defaultRegularFont;
            }

            set
            {
                this.defaultRegularFont = value;
            }
        }

        /// <summary>
        /// Gets or sets font applicable to text elements with font weight bold and no font-family and no font-style.
        /// </summary>
        public PdfFont DefaultBoldFont
        {
            get
            {
                return this.defaultBoldFont;
            }

            set
            {
                this.defaultBoldFont = value;
            }
        }

        /// <summary>
        /// Gets or sets font applicable to text elements with font style italic and no font-family and no font-weight.
        /// </summary>
        public PdfFont DefaultItalicFont
        {
            get
            {
                return this.defaultItalicFont;
            }
            set
            {
                this.defaultItalicFont = value;
            }
        }

        /// <summary>
        /// Gets or sets font applicable to text elements with font weight bold and style italic and no font-family.
        /// </summary>
        public PdfFont DefaultBoldItalicFont
        {
            get
            {
                return this.defaultBoldItalicFont;
            }

            set
            {
                this.defaultBoldItalicFont = value;
            }
        }

        /// <summary>
        /// Renders Svg Drawing.
        /// </summary>
        public void RenderSvgDrawing()
        {
            this.InternalRenderSvgDrawing(-1);
        }

        internal void InternalRenderSvgDrawing(int resourcesClonningTimerId)
        {
            if (this.renderingStarted)
            {
                return;
            }

            this.renderingStarted = true;
            this.RenderSvg(this.xmlDocument.Root, resourcesClonningTimerId);
        }

        private void RenderSvg(XmlNode rootNode, int resourcesClonningTimerId)
        {
            double x = 0.0;
            double y = 0.0;
            double width = 0.0;
            double height = 0.0;
                        
            bool unitsRelative = false;
            bool elementsUnitsRelative = false;

            double desiredWidth = SvgUtility.ParseDimension(rootNode, this.nameTable.GetName(PlatformSpecifics.GetString(WidthAttribute)), 0.0, out unitsRelative);
            double desiredHeigth = SvgUtility.ParseDimension(rootNode, this.nameTable.GetName(PlatformSpecifics.GetString(HeightAttribute)), 0.0, out elementsUnitsRelative);
            string imageViewbox = string.Empty;
            if (rootNode.Attributes.TryGetValue(this.nameTable.GetName(PlatformSpecifics.GetString(ViewBoxAttribute)), out imageViewbox))
            {
                if (imageViewbox != null)
                {
                    string[] array = imageViewbox.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (array.Length >= 4)
                    {
                        x = SvgUtility.ParseDimension(array[0], 0.0);
                        width = x + SvgUtility.ParseDimension(array[2], 0.0);
                        y = SvgUtility.ParseDimension(array[1], 0.0);
                        height = y + SvgUtility.ParseDimension(array[3], 0.0);
                    }
                }
            }

            if (desiredWidth <= 0.0)
            {
                desiredWidth = width - x;
            }
            else if (unitsRelative)
            {
                desiredWidth = desiredWidth * (width - x) / 100.0;
            }

            if (desiredHeigth <= 0.0)
            {
                desiredHeigth = height - y;
            }
            else if (elementsUnitsRelative)
            {
                desiredHeigth = desiredHeigth * (height - y) / 100.0;
            }
            
            if ((desiredWidth > 0.0 && desiredHeigth > 0.0) || resourcesClonningTimerId > 0)
            {
                PdfGraphics rootGraphicsContext;
                
                if (desiredWidth > 0.0 && desiredHeigth > 0.0)
                { 
                    PdfCosArray bBox = new PdfCosArray(new double[] { 0.0, 0.0, desiredWidth, desiredHeigth });
                    this.contentStreamContainer[PdfNames.BBox] = bBox;
                    this.Graphics.FormWriter.InternalStream = new PdfBlockStream();
                    StandardFunctions.PdfStreamWriteRectangle(this.Graphics.FormWriter.InternalStream, 0.0, 0.0, desiredWidth, desiredHeigth, 0);
                }
                
                rootGraphicsContext = this.Graphics;                
                PdfSize viewportSize = new PdfSize(desiredWidth, desiredHeigth); //create initial viewport

                // handle viewbox
                if (width - x > 0.0 && height - y > 0.0)
                {
                    double sx = Math.Min(desiredWidth / (width - x), desiredHeigth / (height - y));

                    this.Graphics.ScaleTransform(sx, sx);

                    PdfFormXObject viewBoxObject = new PdfFormXObject(width - x, height - y);
                    this.Graphics.DrawFormXObject(viewBoxObject, 0, 0, viewBoxObject.Width, viewBoxObject.Height);                    
                    rootGraphicsContext = viewBoxObject.Graphics;
                    rootGraphicsContext.TranslateTransform(-x, -y);
                    viewportSize = new PdfSize(viewBoxObject.Width, viewBoxObject.Height);
                }

                for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                {
                    this.RenderNode(rootGraphicsContext, rootNode.ChildNodes[i], viewportSize);
                }
            }
        }

        private void RenderNode(PdfGraphics rootGraphicsContext, XmlNode xmlNode, PdfSize viewportSize)
        {
            if (xmlNode.Type == XmlNodeType.Text)
            {
                return;
            }

            if (xmlNode.Name.Value == PlatformSpecifics.GetString(IgnoredElementName1) || xmlNode.Name.Value == PlatformSpecifics.GetString(IgnoredElementName2))
            {
                return;
            }
            
            if (xmlNode.Name.Value == PlatformSpecifics.GetString(UseElementName))
            {
                xmlNode = SvgUtility.GetReferenceNode(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(HrefAttribute)));
            }

            if (xmlNode != null)
            {
                this.RenderNodeBeforeChildren(rootGraphicsContext, xmlNode);                
                viewportSize = this.RenderNodeAttributes(rootGraphicsContext, xmlNode, viewportSize);

                for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
                {
                    this.RenderNode(rootGraphicsContext, xmlNode.ChildNodes[i], viewportSize);
                }

                this.RenderNodeAfterChildren(rootGraphicsContext, xmlNode);
            }
        }        

        private void RenderNodeBeforeChildren(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            string localName = xmlNode.Name.LocalName;

            if (localName == PlatformSpecifics.GetString(SvgElementName))
            {
                this.BeginRenderingSvg(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(GroupElementName))
            {
                this.BeginRenderingGroup(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(RectElementName))
            {
                this.BeginRenderingRectangle(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(CircleElementName))
            {
                this.BeginRenderingCircle(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(EllipseElementName))
            {
                this.BeginRenderingEllipse(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(LineElementName))
            {
                this.BeginRenderingLine(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(PolylineElementName) || localName == PlatformSpecifics.GetString(PolygonElementName))
            {
                this.BeginRenderingPolyline(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(PathElementName))
            {
                this.BeginRenderingPath(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(ImageElementName))
            {
                this.BeginRenderingImage(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(TextElementName))
            {
                this.BeginRenderingText(graphicsContext, xmlNode);
            }
        }

        private PdfSize RenderNodeAttributes(PdfGraphics graphicsContext, XmlNode xmlNode, PdfSize viewportSize)
        {
            string localName = xmlNode.Name.LocalName;
            
            if (localName == PlatformSpecifics.GetString(SvgElementName))
            {
                viewportSize = this.RenderSvgElement(graphicsContext, xmlNode, viewportSize);
            }
            else if (localName == PlatformSpecifics.GetString(RectElementName))
            {
                this.RenderRectangle(graphicsContext, xmlNode, viewportSize);
            }
            else if (localName == PlatformSpecifics.GetString(CircleElementName))
            {
                this.RenderCircle(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(EllipseElementName))
            {
                this.RenderEllipse(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(LineElementName))
            {
                this.RenderLine(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(PolylineElementName))
            {
                this.RenderPolyline(graphicsContext, xmlNode, false);
            }
            else if (localName == PlatformSpecifics.GetString(PolygonElementName))
            {
                this.RenderPolyline(graphicsContext, xmlNode, true);
            }
            else if (localName == PlatformSpecifics.GetString(PathElementName))
            {
                this.RenderPath(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(ImageElementName))
            {
                this.RenderImage(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(TextElementName))
            {
                this.RenderText(graphicsContext, xmlNode, viewportSize);
            }

            return viewportSize;
        }

        private void RenderNodeAfterChildren(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            string localName = xmlNode.Name.LocalName;

            if (localName == PlatformSpecifics.GetString(SvgElementName))
            {
                this.EndRenderingSvg(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(GroupElementName))
            {
                this.EndRenderingGroup(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(RectElementName))
            {
                this.EndRenderingRectangle(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(CircleElementName))
            {
                this.EndRenderingCircle(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(EllipseElementName))
            {
                this.EndRenderingEllipse(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(LineElementName))
            {
                this.EndRenderingLine(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(PolylineElementName) || localName == PlatformSpecifics.GetString(PolygonElementName))
            {
                this.EndRenderingPolyline(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(PathElementName))
            {
                this.EndRenderingPath(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(ImageElementName))
            {
                this.EndRenderingImage(graphicsContext, xmlNode);
            }
            else if (localName == PlatformSpecifics.GetString(TextElementName))
            {
                this.EndRenderingText(graphicsContext, xmlNode);
            }
        }

        private void BeginRenderingGroup(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            graphicsContext.SaveGraphicsState();

            PdfMatrix transform = SvgUtility.ParseTransform(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(TransformAttribute)));

            if (transform != null)
            {
                graphicsContext.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
            }

            XmlNode clipNode = SvgUtility.GetClipNode(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(ClipPathAttribute)));

            if (clipNode != null)
            {
                this.BeginRenderingClipPath(graphicsContext, xmlNode, clipNode);
            }
        }

        private void EndRenderingGroup(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            graphicsContext.RestoreGraphicsState();
        }

        private void BeginRenderingSvg(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            graphicsContext.SaveGraphicsState();

            XmlNode clipNode = SvgUtility.GetClipNode(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(ClipPathAttribute)));

            if (clipNode != null)
            {
                this.BeginRenderingClipPath(graphicsContext, xmlNode, clipNode);
            }
        }

        private PdfSize RenderSvgElement(PdfGraphics graphicsContext, XmlNode xmlNode, PdfSize viewportSize)
        {
            double width = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(WidthAttribute)), viewportSize.Width);
            double height = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(HeightAttribute)), viewportSize.Height);

            PdfPath clipPath = new PdfPath();
            clipPath.AddRectangle(0.0, 0.0, width, height);
            graphicsContext.SetClip(clipPath);

            string viewBox = string.Empty;
            xmlNode.Attributes.TryGetValue(this.nameTable.GetName(PlatformSpecifics.GetString(ViewBoxAttribute)), out viewBox);

            if (viewBox != null)
            {
                string[] array = viewBox.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (array.Length >= 4)
                {
                    double left = 0.0;
                    double.TryParse(array[0], NumberStyles.Float, CultureInfo.InvariantCulture, out left);
                    double top = 0.0;
                    double.TryParse(array[1], NumberStyles.Float, CultureInfo.InvariantCulture, out top);
                    double right = 0.0;
                    double.TryParse(array[2], NumberStyles.Float, CultureInfo.InvariantCulture, out right);
                    double bottom = 0.0;
                    double.TryParse(array[3], NumberStyles.Float, CultureInfo.InvariantCulture, out bottom);
                    right += left;
                    bottom += top;

                    if (right - left > 0.0 && bottom - top > 0.0)
                    {
                        double viewBoxWidth = right - left;
                        double viewBoxHeight = bottom - top;
                        bool scaleNonUniform = true;

                        string preserveAspectRatio = string.Empty;
                        xmlNode.Attributes.TryGetValue(this.nameTable.GetName(PlatformSpecifics.GetString(PreserveAspectRatioAttribute)), out preserveAspectRatio);

                        if (preserveAspectRatio != null)
                        {
                            string[] parts = preserveAspectRatio.Split(new char[] { ' ' });
                            string aspectRatio = PlatformSpecifics.GetString(AspectRatioNone);
                            string aspectRatioMeetOrSlice = PlatformSpecifics.GetString(AspectRatioMeet);

                            if (parts.Length >= 3)
                            {
                                aspectRatio = parts[1].Trim();
                                aspectRatioMeetOrSlice = parts[2].Trim();
                            }
                            else if (parts.Length == 2)
                            {
                                if (parts[0].Trim() == PlatformSpecifics.GetString(AspectRatioDefer))
                                {
                                    aspectRatio = parts[1].Trim();
                                }
                                else
                                {
                                    aspectRatio = parts[0].Trim();
                                    aspectRatioMeetOrSlice = parts[1].Trim();
                                }
                            }
                            else if (parts.Length == 1)
                            {
                                aspectRatio = parts[0].Trim();
                            }

                            if (aspectRatio != PlatformSpecifics.GetString(AspectRatioNone))
                            {
                                if (!string.IsNullOrEmpty(aspectRatio))
                                {
                                    scaleNonUniform = false;

                                    double viewportRatio = width / height;
                                    double viewBoxRatio = viewBoxWidth / viewBoxHeight;

                                    double scaleX = width / viewBoxWidth;
                                    double scaleY = height / viewBoxHeight;

                                    if (viewBoxRatio > viewportRatio)
                                    {
                                        if (aspectRatioMeetOrSlice == PlatformSpecifics.GetString(AspectRatioMeet))
                                        {
                                            double minRatio = Math.Min(scaleX, scaleY);

                                            // vertical center
                                            if (aspectRatio == PlatformSpecifics.GetString(AlignXMinYMid) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMidYMid) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMid))
                                            {
                                                graphicsContext.TranslateTransform(0, (height - minRatio * viewBoxHeight) / 2);
                                            }
                                            // bottom
                                            else if (aspectRatio == PlatformSpecifics.GetString(AlignXMinYMax) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMidYMax) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMax))
                                            {
                                                graphicsContext.TranslateTransform(0, height - minRatio * viewBoxHeight);
                                            }

                                            graphicsContext.ScaleTransform(minRatio, minRatio);
                                        }
                                        else
                                        {
                                            double maxRatio = Math.Max(scaleX, scaleY);

                                            // horizontal center
                                            if (aspectRatio == PlatformSpecifics.GetString(AlignXMidYMin) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMidYMid) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMidYMax))
                                            {
                                                graphicsContext.TranslateTransform((width - maxRatio * viewBoxWidth) / 2, 0);
                                            }
                                            // right
                                            else if (aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMin) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMid) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMax))
                                            {
                                                graphicsContext.TranslateTransform(width - maxRatio * viewBoxWidth, 0);
                                            }

                                            graphicsContext.ScaleTransform(maxRatio, maxRatio);
                                        }
                                    }
                                    else
                                    {
                                        if (aspectRatioMeetOrSlice == PlatformSpecifics.GetString(AspectRatioMeet))
                                        {
                                            double minRatio = Math.Min(scaleX, scaleY);

                                            // horizontal center
                                            if (aspectRatio == PlatformSpecifics.GetString(AlignXMidYMin) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMidYMid) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMidYMax))
                                            {
                                                graphicsContext.TranslateTransform((width - minRatio * viewBoxWidth) / 2, 0);
                                            }
                                            // right
                                            else if (aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMin) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMid) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMax))
                                            {
                                                graphicsContext.TranslateTransform(width - minRatio * viewBoxWidth, 0);
                                            }

                                            graphicsContext.ScaleTransform(minRatio, minRatio);
                                        }
                                        else
                                        {
                                            double maxRatio = Math.Max(scaleX, scaleY);

                                            // vertical center
                                            if (aspectRatio == PlatformSpecifics.GetString(AlignXMinYMid) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMidYMid) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMid))
                                            {
                                                graphicsContext.TranslateTransform(0, (height - maxRatio * viewBoxHeight) / 2);
                                            }
                                            // bottom
                                            else if (aspectRatio == PlatformSpecifics.GetString(AlignXMinYMax) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMidYMax) ||
                                                aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMax))
                                            {
                                                graphicsContext.TranslateTransform(0, height - maxRatio * viewBoxHeight);
                                            }

                                            graphicsContext.ScaleTransform(maxRatio, maxRatio);
                                        }
                                    }
                                }
                            }
                        }

                        if (scaleNonUniform)
                        {
                            graphicsContext.ScaleTransform(width / (right - left), height / (bottom - top));
                        }

                        graphicsContext.TranslateTransform(-left, -top);
                    }
                }
            }

            return new PdfSize(width, height);
        }

        private void EndRenderingSvg(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            graphicsContext.RestoreGraphicsState();
        }

        private void BeginRenderingRectangle(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.BeginRenderingElement(graphicsContext, xmlNode);
        }

        private void RenderRectangle(PdfGraphics graphicsContext, XmlNode xmlNode, PdfSize viewportSize)
        {
            bool xRelative = false;
            double x = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(XAttribute)), 0.0, out xRelative);
            if (xRelative)
            {
                x = x * viewportSize.Width / 100.0;
            }

            bool yRelative = false;
            double y = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(YAttribute)), 0.0, out yRelative);
            if (yRelative)
            {
                y = y * viewportSize.Height / 100.0;
            }

            bool widthRelative = false;
            double width = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(WidthAttribute)), 0.0, out widthRelative);
            if (widthRelative)
            {
                width = width * viewportSize.Width / 100.0;
            }

            bool heightRelative = false;
            double height = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(HeightAttribute)), 0.0, out heightRelative);
            if (heightRelative)
            {
                height = height * viewportSize.Height / 100.0;
            }

            double radiusX = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(RxAttribute)), 0.0);
            double radiusY = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(RyAttribute)), 0.0);
            
            PdfPen pen = null;
            PdfBrush brush = null;
            SvgUtility.ParseStroke(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(StrokeAttribute)), this.nameTable.GetName(PlatformSpecifics.GetString(FillAttribute)), new PdfVisualRectangle(x, y, width, height), out pen, out brush);

            if (width > 0.0 && height > 0.0)
            {
                if (radiusX > 0.0 || radiusY > 0.0)
                {
                    if (radiusX <= 0.0)
                    {
                        radiusX = radiusY;
                    }
                    if (radiusY <= 0.0)
                    {
                        radiusY = radiusX;
                    }
                    if (radiusX > width / 2)
                    {
                        radiusX = width / 2;
                    }
                    if (radiusY > height / 2)
                    {
                        radiusY = height / 2;
                    }

                    graphicsContext.DrawRoundRectangle(pen, brush, x, y, width, height, radiusX * 2, radiusY * 2);
                }
                else
                {
                    graphicsContext.DrawRectangle(pen, brush, x, y, width, height);
                }
            }
        }

        private void EndRenderingRectangle(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.EndRenderingElement(graphicsContext, xmlNode);
        }

        private void BeginRenderingCircle(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.BeginRenderingElement(graphicsContext, xmlNode);
        }

        private void RenderCircle(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            double cx = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(CxAttribute)), 0.0);
            double cy = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(CyAttribute)), 0.0);
            double r = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(RAttribute)), 0.0);

            PdfPen pen = null;
            PdfBrush brush = null;

            SvgUtility.ParseStroke(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(StrokeAttribute)), this.nameTable.GetName(PlatformSpecifics.GetString(FillAttribute)), new PdfVisualRectangle(cx - r, cy - r, 2 * r, 2 * r), out pen, out brush);

            if (r > 0.0)
            {
                graphicsContext.DrawEllipse(pen, brush, cx - r, cy - r, 2 * r, 2 * r);
            }
        }

        private void EndRenderingCircle(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.EndRenderingElement(graphicsContext, xmlNode);
        }

        private void BeginRenderingEllipse(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.BeginRenderingElement(graphicsContext, xmlNode);
        }

        private void RenderEllipse(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            double cx = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(CxAttribute)), 0.0);
            double cy = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(CyAttribute)), 0.0);
            double rx = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(RxAttribute)), 0.0);
            double ry = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(RyAttribute)), 0.0);

            PdfPen pen = null;
            PdfBrush brush = null;

            SvgUtility.ParseStroke(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(StrokeAttribute)), this.nameTable.GetName(PlatformSpecifics.GetString(FillAttribute)), new PdfVisualRectangle(cx - rx, cy - ry, rx * 2, ry * 2), out pen, out brush);

            if (rx > 0.0)
            {
                graphicsContext.DrawEllipse(pen, brush, cx - rx, cy - ry, rx * 2, ry * 2);
            }
        }

        private void EndRenderingEllipse(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.EndRenderingElement(graphicsContext, xmlNode);
        }

        private void BeginRenderingLine(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.BeginRenderingElement(graphicsContext, xmlNode);
        }

        private void RenderLine(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            double x1 = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(X1Attribute)), 0.0);
            double y1 = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(Y1Attribute)), 0.0);
            double x2 = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(X2Attribute)), 0.0);
            double y2 = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(Y2Attribute)), 0.0);

            double minX = Math.Min(x1, x2);
            double maxX = Math.Max(x1, x2);
            double minY = Math.Min(y1, y2);
            double maxY = Math.Max(y1, y2);

            PdfPen pen = null;
            PdfBrush brush = null;

            SvgUtility.ParseStroke(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(StrokeAttribute)), this.nameTable.GetName(PlatformSpecifics.GetString(FillAttribute)), new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY), out pen, out brush);

            graphicsContext.DrawLine(pen, x1, y1, x2, y2);
        }

        private void EndRenderingLine(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.EndRenderingElement(graphicsContext, xmlNode);
        }

        private void BeginRenderingPolyline(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.BeginRenderingElement(graphicsContext, xmlNode);
        }

        private void RenderPolyline(PdfGraphics graphicsContext, XmlNode xmlNode, bool closed)
        {
            PdfPath polyPath = new PdfPath();
            string strPoints = string.Empty;
            if (xmlNode.Attributes.ContainsKey(this.nameTable.GetName(PlatformSpecifics.GetString(PointsAttribute))))
            {
                strPoints = xmlNode.Attributes[this.nameTable.GetName(PlatformSpecifics.GetString(PointsAttribute))];
            }

            string[] parms = strPoints.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            bool first = true;
            for (int i = 0; i < parms.Length; i++)
            {
                string[] parmsInt = parms[i].Split(new char[] { ',' });

                double x = 0.0;
                double.TryParse(parmsInt[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);

                double y = 0.0;
                if (parmsInt.Length > 1)
                {
                    double.TryParse(parmsInt[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                }

                if (first)
                {
                    polyPath.StartSubpath(x, y);
                    first = false;
                }
                else
                {
                    polyPath.AddLineTo(x, y);
                }
            }

            if (closed)
            {
                polyPath.CloseSubpath();
            }

            PdfPen pen = null;
            PdfBrush brush = null;

            SvgUtility.ParseStroke(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(StrokeAttribute)), this.nameTable.GetName(PlatformSpecifics.GetString(FillAttribute)), polyPath.VisualBounds, out pen, out brush);

            graphicsContext.DrawPath(pen, brush, polyPath);
        }

        private void EndRenderingPolyline(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.EndRenderingElement(graphicsContext, xmlNode);
        }

        private void BeginRenderingPath(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.BeginRenderingElement(graphicsContext, xmlNode);
        }

        private void RenderPath(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            string strokeOpacity = SvgUtility.GetStyleValue(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(StrokeOpacityAttribute)));
            double strokeAlpha = 1.0;
            bool percent;
            if (strokeOpacity.Length > 0)
            {
                percent = false;
                strokeAlpha = SvgUtility.ParseDimension(strokeOpacity, strokeAlpha, out percent);
                if (percent)
                {
                    strokeAlpha = strokeAlpha / 100;
                }
            }

            string fillOpacity = SvgUtility.GetStyleValue(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(FillOpacityAttribute)));
            double fillAlpha = 1.0;
            if (fillOpacity.Length > 0)
            {
                percent = false;
                fillAlpha = SvgUtility.ParseDimension(fillOpacity, fillAlpha, out percent);
                if (percent)
                {
                    fillAlpha = fillAlpha / 100;
                }
            }

            PdfExtendedGraphicState state = null;
            if (strokeAlpha < 1.0 || fillAlpha < 1.0)
            {
                state = new PdfExtendedGraphicState();
                state.StrokeAlpha = strokeAlpha;
                state.FillAlpha = fillAlpha;
            }

            string strPoints = string.Empty;
            if (xmlNode.Attributes.ContainsKey(this.nameTable.GetName(PlatformSpecifics.GetString(PathDataAttribute))))
            {
                strPoints = xmlNode.Attributes[this.nameTable.GetName(PlatformSpecifics.GetString(PathDataAttribute))];
            }

            if (strPoints.Length == 0)
            {
                return;
            }

            PdfPath polypath = new PdfPath();
            this.AddContentToPath(polypath, strPoints);

            PdfPen pen = null;
            PdfBrush brush = null;
            SvgUtility.ParseStroke(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(StrokeAttribute)), this.nameTable.GetName(PlatformSpecifics.GetString(FillAttribute)), polypath.VisualBounds, out pen, out brush);
            
            if (state != null)
            {
                graphicsContext.SaveGraphicsState();
                graphicsContext.SetExtendedGraphicState(state);
            }
            
            graphicsContext.DrawPath(pen, brush, polypath);
            
            if (state != null)
            {
                graphicsContext.RestoreGraphicsState();
            }
        }

        private void AddContentToPath(PdfPath path, string content)
        {
            char currentCommand = '\0';
           
            double[] pathData = new double[65536];
            int pathDataIndex = 0;
            bool numberStarted = false;
            bool exponentNext = false;
            double mantissa = 0.0;
            double currentNumber = 0.0;
            int sign = 1;
            double divisor = 1.0;
            bool fractionStarted = false;

            for (int i = 0; i < content.Length; i++)
            {
                if (content[i] == 'M' || content[i] == 'm' || content[i] == 'L' || content[i] == 'l' ||
                    content[i] == 'H' || content[i] == 'h' || content[i] == 'V' || content[i] == 'v' ||
                    content[i] == 'C' || content[i] == 'c' || content[i] == 'S' || content[i] == 's' ||
                    content[i] == 'Q' || content[i] == 'q' || content[i] == 'T' || content[i] == 't' ||
                    content[i] == 'A' || content[i] == 'a')
                {
                    if (numberStarted)
                    {
                        currentNumber = sign * currentNumber / divisor;

                        if (exponentNext)
                        {
                            currentNumber = mantissa * Math.Pow(10.0, currentNumber);
                        }

                        AddPathValue(ref pathData, ref pathDataIndex, currentNumber);
                        currentNumber = 0.0;
                        sign = 1;
                        divisor = 1.0;
                        fractionStarted = false;
                    }

                    numberStarted = false;
                    exponentNext = false;

                    this.ParsePathCommand(path, currentCommand, pathData, pathDataIndex);

                    currentCommand = content[i];
                    pathDataIndex = 0;
                }

                if (content[i] == 'Z' || content[i] == 'z')
                {
                    if (numberStarted)
                    {
                        currentNumber = sign * currentNumber / divisor;

                        if (exponentNext)
                        {
                            currentNumber = mantissa * Math.Pow(10.0, currentNumber);
                        }

                        AddPathValue(ref pathData, ref pathDataIndex, currentNumber);
                        currentNumber = 0.0;
                        sign = 1;
                        divisor = 1.0;
                        fractionStarted = false;
                    }

                    numberStarted = false;
                    exponentNext = false;
                    
                    this.ParsePathCommand(path, currentCommand, pathData, pathDataIndex);
                    pathDataIndex = 0;
                    currentCommand = '\0';
                    path.CloseSubpath();
                }

                // separators
                if (content[i] == ' ' || content[i] == ',' || content[i] == '\t' || content[i] == '\n' || content[i] == '\r')
                {
                    if (numberStarted)
                    {
                        currentNumber = sign * currentNumber / divisor;

                        if (exponentNext)
                        {
                            currentNumber = mantissa * Math.Pow(10.0, currentNumber);
                        }

                        AddPathValue(ref pathData, ref pathDataIndex, currentNumber);
                        currentNumber = 0.0;
                        sign = 1;
                        divisor = 1.0;
                        fractionStarted = false;
                    }

                    numberStarted = false;
                    exponentNext = false;
                }

                // digits
                if (content[i] >= '0' && content[i] <= '9')
                {
                    numberStarted = true;
                    currentNumber = currentNumber * 10.0 + (content[i] - 48);
                    
                    if (fractionStarted)
                    {
                        divisor *= 10.0;
                    }
                }

                // minus
                if (content[i] == '-')
                {
                    if (numberStarted && !exponentNext)
                    {
                        AddPathValue(ref pathData, ref pathDataIndex, sign * currentNumber / divisor);
                        currentNumber = 0.0;
                        sign = 1;
                        divisor = 1.0;
                        fractionStarted = false;
                    }

                    numberStarted = false;
                    sign = -1;
                }

                // exponent
                if (content[i] == 'e')
                {
                    if (numberStarted)
                    {
                        mantissa = sign * currentNumber / divisor;
                        currentNumber = 0.0;
                        sign = 1;
                        divisor = 1.0;
                        fractionStarted = false;
                    }

                    numberStarted = false;
                    exponentNext = true;
                }

                // decimal point
                if (content[i] == '.')
                {
                    if (numberStarted && !exponentNext && fractionStarted)
                    {
                        AddPathValue(ref pathData, ref pathDataIndex, sign * currentNumber / divisor);
                        currentNumber = 0.0;
                        sign = 1;
                        divisor = 1.0;
                    }

                    fractionStarted = true;
                    numberStarted = false;
                }
            }

            if (numberStarted)
            {
                currentNumber = sign * currentNumber / divisor;

                if (exponentNext)
                {
                    currentNumber = mantissa * Math.Pow(10.0, currentNumber);
                }

                AddPathValue(ref pathData, ref pathDataIndex, currentNumber);
                currentNumber = 0.0;
                sign = 1;
                divisor = 1.0;
                fractionStarted = false;
            }

            if (pathDataIndex > 0)
            {
                this.ParsePathCommand(path, currentCommand, pathData, pathDataIndex);
            }
        }

        private static void AddPathValue(ref double[] pathData, ref int pathDataIndex, double value)
        {
            if (pathDataIndex >= pathData.Length)
            {
                Array.Resize(ref pathData, pathData.Length * 2);
            }

            pathData[pathDataIndex] = value;
            pathDataIndex++;
        }

        private void ParsePathCommand(PdfPath path, char command, double[] pathData, int pathDataCount)
        {
            switch (command)
            {
                case 'M':
                    for (int i = 0; i < pathDataCount - 1; i += pathDataCount)
                    {
                        path.StartSubpath(pathData[i], pathData[i + 1]);
                    }
                    for (int i = 2; i < pathDataCount - 1; i += 2)
                    {
                        path.AddLineTo(pathData[i], pathData[i + 1]);
                    }
                    break;
                case 'm':
                    for (int i = 0; i < pathDataCount - 1; i += pathDataCount)
                    {
                        path.StartSubpathRelative(pathData[i], pathData[i + 1]);
                    }
                    for (int i = 2; i < pathDataCount - 1; i += 2)
                    {
                        path.AddLineToRelative(pathData[i], pathData[i + 1]);
                    }
                    break;
                case 'L':
                    for (int i = 0; i < pathDataCount - 1; i += 2)
                    {
                        path.AddLineTo(pathData[i], pathData[i + 1]);
                    }
                    break;
                case 'l':
                    for (int i = 0; i < pathDataCount - 1; i += 2)
                    {
                        path.AddLineToRelative(pathData[i], pathData[i + 1]);
                    }
                    break;
                case 'H':
                    for (int i = 0; i < pathDataCount; i++)
                    {
                        path.AddLineTo(pathData[i], path.CurrentPoint.Y);
                    }
                    break;
                case 'h':
                    for (int i = 0; i < pathDataCount; i++)
                    {
                        path.AddLineToRelative(pathData[i], 0.0);
                    }
                    break;
                case 'V':
                    for (int i = 0; i < pathDataCount; i++)
                    {
                        path.AddLineTo(path.CurrentPoint.X, pathData[i]);
                    }
                    break;
                case 'v':
                    for (int i = 0; i < pathDataCount; i++)
                    {
                        path.AddLineToRelative(0.0, pathData[i]);
                    }
                    break;
                case 'C':
                    for (int i = 0; i < pathDataCount - 5; i += 6)
                    {
                        path.AddBezierTo(pathData[i], pathData[i + 1], pathData[i + 2],
                                         pathData[i + 3], pathData[i + 4], pathData[i + 5]);
                    }
                    break;
                case 'c':
                    for (int i = 0; i < pathDataCount - 5; i += 6)
                    {
                        path.AddBezierToRelative(pathData[i], pathData[i + 1], pathData[i + 2],
                                                 pathData[i + 3], pathData[i + 4], pathData[i + 5]);
                    }
                    break;
                case 'S':
                    for (int i = 0; i < pathDataCount - 3; i += 4)
                    {
                        path.AddSmoothBezierTo(pathData[i], pathData[i + 1], pathData[i + 2], pathData[i + 3]);
                    }
                    break;
                case 's':
                    for (int i = 0; i < pathDataCount - 3; i += 4)
                    {
                        path.AddSmoothBezierToRelative(pathData[i], pathData[i + 1], pathData[i + 2], pathData[i + 3]);
                    }
                    break;
                case 'Q':
                    for (int i = 0; i < pathDataCount - 3; i += 4)
                    {
                        path.AddQuadraticBezierTo(pathData[i], pathData[i + 1], pathData[i + 2], pathData[i + 3]);
                    }
                    break;
                case 'q':
                    for (int i = 0; i < pathDataCount - 3; i += 4)
                    {
                        path.AddQuadraticBezierToRelative(pathData[i], pathData[i + 1], pathData[i + 2], pathData[i + 3]);
                    }
                    break;
                case 'T':
                    for (int i = 0; i < pathDataCount - 1; i += 2)
                    {
                        path.AddSmoothQuadraticBezierTo(pathData[i], pathData[i + 1]);
                    }
                    break;
                case 't':
                    for (int i = 0; i < pathDataCount - 1; i += 2)
                    {
                        path.AddSmoothQuadraticBezierToRelative(pathData[i], pathData[i + 1]);
                    }
                    break;
                case 'A':
                case 'a':
                    {
                        double[] arcData = null;
                        double[] arcPath = null;
                        PdfPoint endPoint = null;

                        int ellipticalCurvesCount = pathDataCount / 7;

                        for (int i = 0; i < ellipticalCurvesCount; i++)
                        {
                            double rad1 = pathData[7 * i];
                            double rad2 = pathData[7 * i + 1];

                            // angle
                            double phi = pathData[7 * i + 2];

                            // large-arc-flag
                            bool largeArcFlag = pathData[7 * i + 3] != 0;

                            // sweep-flag
                            bool sweepFlag = pathData[7 * i + 4] != 0;

                            double endPointX = pathData[7 * i + 5];
                            double endPointY = pathData[7 * i + 6];

                            if (rad1 == 0.0 || rad2 == 0.0)
                            {
                                path.AddLineTo(endPointX, endPointY);
                            }
                            else
                            {
                                endPoint = new PdfPoint(endPointX, endPointY);

                                if (command == 'a')
                                {
                                    endPoint.X = path.CurrentPoint.X + endPoint.X;
                                    endPoint.Y = path.CurrentPoint.Y + endPoint.Y;
                                }

                                arcData = SvgUtility.GetBezierCurvesFromPolyline(path.CurrentPoint, endPoint, rad1, rad2, phi, largeArcFlag, sweepFlag);

                                endPointX = arcData[2] - arcData[0];
                                endPointY = arcData[3] - arcData[1];

                                double ellipseWidth = arcData[0] * 2;
                                double ellipseHeight = arcData[1] * 2;

                                double startAngle = -arcData[4];
                                double sweepAngle = -arcData[5];

                                arcPath = StandardFunctions.GetEllipticalPath(endPointX, endPointY, ellipseWidth, ellipseHeight, startAngle, sweepAngle);

                                PdfMatrix translateTransform = new PdfMatrix();
                                translateTransform.Translate(-arcData[2], -arcData[3]);
                                translateTransform.TransformPoints(arcPath);

                                PdfMatrix rotateTransform = new PdfMatrix();
                                rotateTransform.Rotate(phi);
                                rotateTransform.TransformPoints(arcPath);

                                PdfMatrix translateBackTransform = new PdfMatrix();
                                translateBackTransform.Translate(arcData[2], arcData[3]);
                                translateBackTransform.TransformPoints(arcPath);

                                for (int j = 0; j < arcPath.Length; j += 8)
                                {
                                    path.AddLineTo(arcPath[j], arcPath[j + 1]);
                                    path.AddBezierTo(arcPath[j + 2], arcPath[j + 3], arcPath[j + 4], arcPath[j + 5], arcPath[j + 6], arcPath[j + 7]);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        private void EndRenderingPath(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.EndRenderingElement(graphicsContext, xmlNode);
        }

        private void BeginRenderingImage(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.BeginRenderingElement(graphicsContext, xmlNode);
        }

        private void RenderImage(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            double viewportWidth = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(WidthAttribute)), 1.0);
            double viewportHeight = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(HeightAttribute)), 1.0);
            double desiredWidth = viewportWidth;
            double desiredHeigth = viewportHeight;
            double x = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(XAttribute)), 0.0);
            double y = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(YAttribute)), 0.0);

            graphicsContext.SaveGraphicsState();
            graphicsContext.TranslateTransform(x, y);
            PdfPath clipPath = new PdfPath();
            clipPath.AddRectangle(0.0, 0.0, viewportWidth, viewportHeight);
            graphicsContext.SetClip(clipPath);

            PdfImage pdfImage = SvgUtility.LoadImage(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(HrefAttribute)), this.svgDirectory);

            if (pdfImage != null)
            {
                double imageWidth = pdfImage.Width;
                double imageHeigth = pdfImage.Height;

                string preserveAspectRatio = null;
                xmlNode.Attributes.TryGetValue(this.nameTable.GetName(PlatformSpecifics.GetString(PreserveAspectRatioAttribute)), out preserveAspectRatio);

                if (preserveAspectRatio != null)
                {
                    string[] parts = preserveAspectRatio.Split(new char[] { ' ' });
                    string aspectRatio = PlatformSpecifics.GetString(AspectRatioNone);
                    string aspectRatioMeetOrSlice = PlatformSpecifics.GetString(AspectRatioMeet);

                    if (parts.Length >= 3)
                    {
                        aspectRatio = parts[1].Trim();
                        aspectRatioMeetOrSlice = parts[2].Trim();
                    }
                    else if (parts.Length == 2)
                    {
                        if (parts[0].Trim() == PlatformSpecifics.GetString(AspectRatioDefer))
                        {
                            aspectRatio = parts[1].Trim();
                        }
                        else
                        {
                            aspectRatio = parts[0].Trim();
                            aspectRatioMeetOrSlice = parts[1].Trim();
                        }
                    }
                    else if (parts.Length == 1)
                    {
                        aspectRatio = parts[0].Trim();
                    }
                    
                    if (aspectRatio != PlatformSpecifics.GetString(AspectRatioNone))
                    {
                        if (!string.IsNullOrEmpty(aspectRatio))
                        {
                            // aspect ratio
                            double widthToHeigth = imageWidth / imageHeigth;
                            double viewPortRatio = viewportWidth / viewportHeight;

                            if (aspectRatioMeetOrSlice == PlatformSpecifics.GetString(AspectRatioMeet))
                            {
                                if (viewPortRatio > widthToHeigth)
                                {
                                    desiredHeigth = viewportHeight;
                                    desiredWidth = desiredHeigth * widthToHeigth;

                                    // horizontal center
                                    if (aspectRatio == PlatformSpecifics.GetString(AlignXMidYMin) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMidYMid) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMidYMax))
                                    {
                                        graphicsContext.TranslateTransform((viewportWidth - desiredWidth) / 2, 0);
                                    }
                                    // right
                                    else if (aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMin) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMid) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMax))
                                    {
                                        graphicsContext.TranslateTransform(viewportWidth - desiredWidth, 0);
                                    }
                                }
                                else
                                {
                                    desiredWidth = viewportWidth;
                                    desiredHeigth = desiredWidth / widthToHeigth;

                                    // vertical center
                                    if (aspectRatio == PlatformSpecifics.GetString(AlignXMinYMid) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMidYMid) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMid))
                                    {
                                        graphicsContext.TranslateTransform(0, (viewportHeight - desiredHeigth) / 2);
                                    }
                                    // bottom
                                    else if (aspectRatio == PlatformSpecifics.GetString(AlignXMinYMax) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMidYMax) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMax))
                                    {
                                        graphicsContext.TranslateTransform(0, viewportHeight - desiredHeigth);
                                    }
                                }
                            }
                            else
                            {
                                if (viewPortRatio < widthToHeigth)
                                {
                                    desiredHeigth = viewportHeight;
                                    desiredWidth = desiredHeigth * widthToHeigth;

                                    // horizontal center
                                    if (aspectRatio == PlatformSpecifics.GetString(AlignXMidYMin) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMidYMid) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMidYMax))
                                    {
                                        graphicsContext.TranslateTransform((viewportWidth - desiredWidth) / 2, 0);
                                    }
                                    // right
                                    else if (aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMin) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMid) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMax))
                                    {
                                        graphicsContext.TranslateTransform(viewportWidth - desiredWidth, 0);
                                    }
                                }
                                else
                                {
                                    desiredWidth = viewportWidth;
                                    desiredHeigth = desiredWidth / widthToHeigth;

                                    // vertical center
                                    if (aspectRatio == PlatformSpecifics.GetString(AlignXMinYMid) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMidYMid) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMid))
                                    {
                                        graphicsContext.TranslateTransform(0, (viewportHeight - desiredHeigth) / 2);
                                    }
                                    // bottom
                                    else if (aspectRatio == PlatformSpecifics.GetString(AlignXMinYMax) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMidYMax) ||
                                        aspectRatio == PlatformSpecifics.GetString(AlignXMaxYMax))
                                    {
                                        graphicsContext.TranslateTransform(0, viewportHeight - desiredHeigth);
                                    }
                                }
                            }
                        }
                    }
                }

                graphicsContext.DrawImage(pdfImage, 0.0, 0.0, desiredWidth, desiredHeigth);
            }

            graphicsContext.RestoreGraphicsState();
        }

        private void EndRenderingImage(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.EndRenderingElement(graphicsContext, xmlNode);
        }

        private void BeginRenderingText(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.BeginRenderingElement(graphicsContext, xmlNode);
        }

        private void RenderText(PdfGraphics graphicsContext, XmlNode xmlNode, PdfSize viewportSize)
        {
            bool xRelative = false;
            double x = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(XAttribute)), 0.0, out xRelative);
            if (xRelative)
            {
                x = x * viewportSize.Width / 100.0;
            }

            bool yRelative = false;
            double y = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(YAttribute)), 0.0, out yRelative);
            if (yRelative)
            {
                y = y * viewportSize.Height / 100.0;
            }

            PdfSize spanSize = new PdfSize(0.0, 0.0);
            for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
            {
                spanSize = this.RenderTextSpan(graphicsContext, xmlNode.ChildNodes[i], x, y);
                x += spanSize.Width;
                y += spanSize.Height;
            }
        }

        private void EndRenderingText(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            this.EndRenderingElement(graphicsContext, xmlNode);
        }

        private PdfSize RenderTextSpan(PdfGraphics graphicsContext, XmlNode xmlNode, double x, double y)
        {
            PdfMatrix transform = SvgUtility.ParseTransform(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(TransformAttribute)));
            if (transform != null)
            {
                graphicsContext.SaveGraphicsState();
                graphicsContext.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
            }

            PdfSize size = new PdfSize(0.0, 0.0);
            double[] pointValues = SvgUtility.ParsePoints(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(XAttribute)), null);

            if (pointValues != null)
            {
                if (pointValues.Length == 0)
                {
                    pointValues = null;
                }
                else if (pointValues.Length == 1)
                {
                    x = pointValues[0];
                    pointValues = null;
                }
            }
            
            y = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(YAttribute)), y);

            double dx = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(DxAttribute)), 0.0);
            double dy = SvgUtility.ParseDimension(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(DyAttribute)), 0.0);

            x = x + dx;
            y = y + dy;

            string fontSizeValue = SvgUtility.GetStyleValue(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(FontSizeAttribute)));
            double fontSize = 0.0;
            if (fontSizeValue.Length > 0)
            {
                fontSize = SvgUtility.ParseDimension(fontSizeValue, fontSize);
            }

            if (fontSize > 0.0)
            {
                PdfStringHorizontalAlign stringHorizontalAlign = PdfStringHorizontalAlign.Left;
                string textAnchor = SvgUtility.GetStyleValue(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(TextAnchorAttribute)));
                if (textAnchor == PlatformSpecifics.GetString(TextAnchorStart))
                {
                    stringHorizontalAlign = PdfStringHorizontalAlign.Left;
                }
                else if (textAnchor == PlatformSpecifics.GetString(MiddleValue))
                {
                    stringHorizontalAlign = PdfStringHorizontalAlign.Center;
                }
                else if (textAnchor == PlatformSpecifics.GetString(TextAnchorEnd))
                {
                    stringHorizontalAlign = PdfStringHorizontalAlign.Right;
                }

                PdfStringVerticalAlign stringVerticalAlign = PdfStringVerticalAlign.Bottom;
                string dominantBaseline = SvgUtility.GetStyleValue(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(DominantBaselineAttribute)));
                if (dominantBaseline == string.Empty)
                {
                    dominantBaseline = SvgUtility.GetStyleValue(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(AlignmentBaselineAttribute)));
                }
                if (dominantBaseline == PlatformSpecifics.GetString(BaselineBottom))
                {
                    stringVerticalAlign = PdfStringVerticalAlign.Bottom;
                }
                else if (dominantBaseline == PlatformSpecifics.GetString(MiddleValue) || dominantBaseline == PlatformSpecifics.GetString(BaselineCentral))
                {
                    stringVerticalAlign = PdfStringVerticalAlign.Middle;
                }
                else if (dominantBaseline == PlatformSpecifics.GetString(BaselineTop))
                {
                    stringVerticalAlign = PdfStringVerticalAlign.Top;
                }

                PdfFont font = this.GetCurrentFont(xmlNode);
                double fsize = font.Size;
                font.Size = fontSize;

                string decorationType = SvgUtility.GetStyleValue(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(TextDecorationAttribute)));

                if (decorationType == PlatformSpecifics.GetString(UnderlineDecoration))
                {
                    font.Underline = true;
                }
                else if (decorationType == PlatformSpecifics.GetString(LineThroughDecoration))
                {
                    font.Strikethrough = true;
                }

                PdfPen pen = null;
                PdfBrush brush = null;
                SvgUtility.ParseStroke(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(StrokeAttribute)), this.nameTable.GetName(PlatformSpecifics.GetString(FillAttribute)), new PdfVisualRectangle(x, y, font.GetStringWidth(xmlNode.Content), fontSize), out pen, out brush);

                PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
                layoutOptions.X = x;
                layoutOptions.CharacterPositions = pointValues;
                layoutOptions.Y = y;
                layoutOptions.HorizontalAlign = stringHorizontalAlign;
                layoutOptions.VerticalAlign = stringVerticalAlign;

                PdfStringAppearanceOptions appearanceOptions = new PdfStringAppearanceOptions();
                appearanceOptions.Font = font;
                appearanceOptions.Brush = brush;
                appearanceOptions.Pen = pen;

                graphicsContext.DrawString(xmlNode.Content + PlatformSpecifics.GetString(TextSuffix), appearanceOptions, layoutOptions);

                double strWidthCalcCorrection = font.GetStringWidth(xmlNode.Content + PlatformSpecifics.GetString(TextSuffix));

                size.Width = dx + strWidthCalcCorrection;
                size.Height = dy;

                font.Size = fsize;
                font.Underline = false;
                font.Strikethrough = false;
            }

            if (xmlNode.Attributes.ContainsKey(this.nameTable.GetName(PlatformSpecifics.GetString(TransformAttribute))))
            {
                graphicsContext.RestoreGraphicsState();
            }

            return size;
        }

        private void BeginRenderingElement(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            PdfMatrix matrix = SvgUtility.ParseTransform(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(TransformAttribute)));
            XmlNode clipNode = SvgUtility.GetClipNode(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(ClipPathAttribute)));

            double strokeOpacity = SvgUtility.ParseOpacity(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(StrokeOpacityAttribute)));
            if (strokeOpacity == 1.0)
            {
                strokeOpacity = SvgUtility.ParseOpacity(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(OpacityAttribute)));
            }

            double fillOpacity = SvgUtility.ParseOpacity(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(FillOpacityAttribute)));
            if (fillOpacity == 1.0)
            {
                fillOpacity = SvgUtility.ParseOpacity(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(OpacityAttribute)));
            }

            if (matrix != null || clipNode != null || strokeOpacity != 1.0 || fillOpacity != 1.0)
            {
                graphicsContext.SaveGraphicsState();
                this.savedNodes[xmlNode] = true;
            }

            if (strokeOpacity != 1.0 || fillOpacity != 1.0)
            {
                PdfExtendedGraphicState state = new PdfExtendedGraphicState();
                if (strokeOpacity != 1.0)
                {
                    state.StrokeAlpha = strokeOpacity;
                }
                if (fillOpacity != 1.0)
                {
                    state.FillAlpha = fillOpacity;
                }
                graphicsContext.SetExtendedGraphicState(state);
            }

            if (matrix != null)
            {
                graphicsContext.MultiplyTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            }

            if (clipNode != null)
            {
                this.BeginRenderingClipPath(graphicsContext, xmlNode, clipNode);
            }
        }

        private void EndRenderingElement(PdfGraphics graphicsContext, XmlNode xmlNode)
        {
            if (this.savedNodes.ContainsKey(xmlNode))
            {
                graphicsContext.RestoreGraphicsState();
                this.savedNodes.Remove(xmlNode);
            }
        }

        private void BeginRenderingClipPath(PdfGraphics graphicsContext, XmlNode xmlNode, XmlNode clipNode)
        {
            XmlNode childNode = null;
            PdfPath clipPath = new PdfPath();

            for (int i = 0; i < clipNode.ChildNodes.Count; i++)
            {
                childNode = clipNode.ChildNodes[i];

                if (childNode.Name.Value == PlatformSpecifics.GetString(PathElementName))
                {
                    string pathData = null;
                    childNode.Attributes.TryGetValue(this.nameTable.GetName(PlatformSpecifics.GetString(PathDataAttribute)), out pathData);
                    if (pathData != null)
                    {
                        this.AddContentToPath(clipPath, pathData);
                    }
                }

                if (childNode.Name.Value == PlatformSpecifics.GetString(RectElementName))
                {
                    double x = SvgUtility.ParseDimension(childNode, this.nameTable.GetName(PlatformSpecifics.GetString(XAttribute)), 0.0);
                    double y = SvgUtility.ParseDimension(childNode, this.nameTable.GetName(PlatformSpecifics.GetString(YAttribute)), 0.0);
                    double width = SvgUtility.ParseDimension(childNode, this.nameTable.GetName(PlatformSpecifics.GetString(WidthAttribute)), 0.0);
                    double height = SvgUtility.ParseDimension(childNode, this.nameTable.GetName(PlatformSpecifics.GetString(HeightAttribute)), 0.0);

                    double rx = SvgUtility.ParseDimension(childNode, this.nameTable.GetName(PlatformSpecifics.GetString(RxAttribute)), 0.0);
                    double ry = SvgUtility.ParseDimension(childNode, this.nameTable.GetName(PlatformSpecifics.GetString(RyAttribute)), 0.0);

                    if (width > 0.0 && height > 0.0)
                    {
                        if (rx > 0.0 || ry > 0.0)
                        {
                            if (rx <= 0.0)
                            {
                                rx = ry;
                            }
                            if (ry <= 0.0)
                            {
                                ry = rx;
                            }

                            if (rx > width / 2.0)
                            {
                                rx = width / 2.0;
                            }
                            if (ry > height / 2.0)
                            {
                                ry = height / 2.0;
                            }

                            clipPath.AddRoundRectangle(x, y, width, height, rx * 2, ry * 2);
                        }
                        else
                        {
                            clipPath.AddRectangle(x, y, width, height);
                        }
                    }
                }
            }

            string clipRule = null;
            clipNode.Attributes.TryGetValue(this.nameTable.GetName(PlatformSpecifics.GetString(ClipRuleAttribute)), out clipRule);

            if (clipRule == null)
            {
                clipRule = SvgUtility.GetStyleValue(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(ClipRuleAttribute)));
            }
           
            graphicsContext.SetClip(clipPath, clipRule == PlatformSpecifics.GetString(EvenOddClipRule) ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding);
        }

        private PdfFont GetCurrentFont(XmlNode xmlNode)
        {
            PdfFont selectedFont = this.defaultRegularFont;
            string fontStyle = SvgUtility.GetStyleValue(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(FontStyleAttribute)));
            bool isItalic = fontStyle == PlatformSpecifics.GetString(ItalicFontStyle1) || fontStyle == PlatformSpecifics.GetString(ItalicFontStyle2);
            string fontWeight = SvgUtility.GetStyleValue(xmlNode, this.nameTable.GetName(PlatformSpecifics.GetString(FontWeightAttribute)));
            bool isBold = fontWeight == PlatformSpecifics.GetString(BoldFontWeight1) ||
                fontWeight == PlatformSpecifics.GetString(BoldFontWeight2) ||
                fontWeight == PlatformSpecifics.GetString(BoldFontWeight3) ||
                fontWeight == PlatformSpecifics.GetString(BoldFontWeight4) ||
                fontWeight == PlatformSpecifics.GetString(BoldFontWeight5) ||
                fontWeight == PlatformSpecifics.GetString(BoldFontWeight6);

            if(isBold && isItalic)
            {
                selectedFont = this.defaultBoldItalicFont;
            }
            else if(isBold)
            {
                selectedFont = this.defaultBoldFont;
            }
            else if(isItalic)
            {
                selectedFont = this.defaultItalicFont;
            }

            return selectedFont;
        }
    }
}
#endif
