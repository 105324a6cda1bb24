/*
 * Models a PDF redaction annotation and builds its appearance streams from the annotation
 * dictionary. Color and width properties read and write the IC, C and BS entries, and each change
 * to a drawn property calls ShowNode to rebuild the appearance. ShowNode builds the normal
 * appearance (an optional opacity state, a border and a rectangle) and gets the R and D
 * appearances from AllocateBuilder. AllocateBuilder draws the overlay form scaled to the
 * rectangle, or else a rectangle filled with the interior color. The XFDF methods write and read
 * the colors, width, DA text and the overlay stream bytes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Wpf;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents an annotation that mark region to be redacte
    /// </summary>
    public class PdfRedactionAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Form XObject for the RO overlay; it is kept in step with the RO entry by the
        /// OverlayAppearance setter and the dictionary constructor.
        /// </summary>
        private PdfFormXObject overlayAppearance;

        /// <summary>
        /// Create an new instance of redaction annotation.
        /// </summary>
        public PdfRedactionAnnotation()
            : base()
        {
            // A new annotation starts as a 1x1 rectangle with black border (C) and black interior
            // (IC), then builds its first appearance.
            SearchConnection[PdfNames.Subtype] = PdfNames.Redact;
            SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            SearchConnection[PdfNames.C] = new PdfCosArray(new double[] { 0, 0, 0 });
            SearchConnection[PdfNames.IC] = new PdfCosArray(new double[] { 0, 0, 0 });
            annotationType = PdfAnnotationType.Redaction;
            ShowNode(true);
        }

        /// <summary>
        /// Loads an existing annotation; unlike the public constructor it does not rebuild the
        /// appearance, so the stored AP stays as read.
        /// </summary>
        internal PdfRedactionAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.Redaction;
            // The overlay is taken only when RO is a stream; any other value leaves
            // overlayAppearance null.
            PdfCosStream roe = dictionary[PdfNames.RO] as PdfCosStream;
            if (roe != null)
            {
                overlayAppearance = new PdfFormXObject(roe);
                roe.BatchBuildDomain = false;
            }
        }

        /// <summary>
        /// Gets or sets the color to use to create an interior overlay.
        /// </summary>
        public PdfRgbColor OverlayInteriorColor
        {
            get
            {
                PdfRgbColor pdfColor = null;
                PdfCosArray dictionaryArray = SearchConnection[PdfNames.IC] as PdfCosArray;
                if (dictionaryArray != null)
                {
                    // The number of components decides the color: one entry is gray spread to all
                    // three channels, three or four entries take the first three as red, green and
                    // blue, and any other count returns null.
                    double[] dictionary = dictionaryArray.CloneView();
                    switch (dictionary.Length)
                    {
                        case 1:
                            // Adding 0.5 before the byte cast rounds to the nearest value, e.g.
                            // 0.5 gives 255*0.5+0.5 = 128.
                            pdfColor = new PdfRgbColor((byte)((255 * dictionary[0]) + 0.5), (byte)((255 * dictionary[0]) + 0.5), (byte)((255 * dictionary[0]) + 0.5));
                            break;
                        case 3:
                        case 4:
                            pdfColor = new PdfRgbColor((byte)((255 * dictionary[0]) + 0.5), (byte)((255 * dictionary[1]) + 0.5), (byte)((255 * dictionary[2]) + 0.5));
                            break;
                        default:
                            break;
                    }
                }
                return pdfColor;
            }
            set
            {
                // Nothing is written and no appearance is rebuilt when the new value equals the
                // current one.
                if (this.OverlayInteriorColor != value)
                {
                    if (value != null)
                    {
                        double[] apply = value.HideDialog;
                        SearchConnection[PdfNames.IC] = new PdfCosArray(apply);
                    }
                    else
                    {
                        // A null value clears IC; AllocateBuilder then draws the overlay rectangle
                        // with no fill color set.
                        SearchConnection[PdfNames.IC] = null;
                    }
                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color used for the annotation's border.
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor pdfColor = null;
                PdfCosArray dictionaryArray = SearchConnection[PdfNames.C] as PdfCosArray;
                if (dictionaryArray != null)
                {
                    double[] dictionary = dictionaryArray.CloneView();

                    // One entry maps to gray, three to RGB and four to CMYK; other counts give
                    // null.
                    switch (dictionary.Length)
                    {
                        case 1:
                            pdfColor = new PdfGrayColor(dictionary[0]);
                            break;
                        case 3:
                            pdfColor = new PdfRgbColor((byte)((255 * dictionary[0]) + 0.5), (byte)((255 * dictionary[1]) + 0.5), (byte)((255 * dictionary[2]) + 0.5));
                            break;
                        case 4:
                            pdfColor = new PdfCmykColor(dictionary[0], dictionary[1], dictionary[2], dictionary[3]);
                            break;
                        default:
                            break;
                    }
                }
                return pdfColor;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK colors can be stored, since the getter can rebuild
                    // only those from the component count.
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(135423), MemoryInfo.BatchBuildMethod(135446));
                    }
                    double[] apply = value.HideDialog;
                    SearchConnection[PdfNames.C] = new PdfCosArray(apply);
                }
                else
                {
                    SearchConnection[PdfNames.C] = null;
                }
                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets the border width in points.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                // With no BS dictionary the width defaults to 1, and a BS dictionary without the
                // width key also yields 1.
                double value = 1;
                PdfCosDictionary dictionary = SearchConnection[PdfNames.BS] as PdfCosDictionary;
                if (dictionary != null)
                {
                    value = dictionary.OrderView(MemoryInfo.BatchBuildMethod(13692), 1);
                }
                return value;
            }
            set
            {
                // Negative widths throw; zero is allowed and makes ShowNode skip the border.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(135523));
                }
                if (value != this.BorderWidth)
                {
                    PdfCosDictionary dictionary = SearchConnection[PdfNames.BS] as PdfCosDictionary;
                    // A missing BS dictionary is created with its S key set to the name S before
                    // the width is stored.
                    if (dictionary == null)
                    {
                        dictionary = new PdfCosDictionary();
                        SearchConnection[PdfNames.BS] = dictionary;
                        dictionary[PdfNames.S] = PdfNames.S;
                    }
                    dictionary[PdfNames.W] = new PdfCosNumber(value);
                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the PdfFormXObject that represents the appearance to use when displaying the annotation. 
        /// </summary>
        public PdfFormXObject OverlayAppearance
        {
            get { return overlayAppearance; }
            // Only the field and the RO entry change here; ShowNode is not called, so the R and D
            // appearances show the new overlay only after the next rebuild.
            set
            {
                overlayAppearance = value;
                if (overlayAppearance != null)
                {
                    SearchConnection[PdfNames.RO] = overlayAppearance.ContentStreamContainer;
                }
                else
                {
                    SearchConnection[PdfNames.RO] = null;
                }
            }
        }

        /// <summary>
        /// Setting the rectangle rebuilds the appearance, because the bounding box and every drawn
        /// size come from it.
        /// </summary>
        internal override PdfStandardRectangle RemoveContext
        {
            get
            {
                return base.RemoveContext;
            }
            set
            {
                base.RemoveContext = value;
                ShowNode(true);
            }
        }
        internal override void ShowNode(bool forceUpdate)
        {
            // Skipped while the annotation is initializing.
            if (this.isInitialization)
            {
                return;
            }

            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);
            PdfCosArray pdfArray = new PdfCosArray();
            pdfArray.Add(PdfNames.PDF);
            PdfCosDictionary pdfProcSet = new PdfCosDictionary();
            pdfProcSet[PdfNames.ProcSet] = pdfArray;

            string drawGraphics = "";
            // An ExtGState with both stroke and fill alpha is added only for opacities from 0 up
            // to but not including 1; at 1 no state or state operator is written.
            if ((Opacity < 1) && (Opacity >= 0))
            {
                PdfCosDictionaryContainer dictionary = new PdfCosDictionaryContainer();
                dictionary[PdfNames.Type] = PdfNames.ExtGState;
                dictionary[PdfNames.CA] = new PdfCosNumber(Opacity);
                dictionary[PdfNames.ca] = new PdfCosNumber(Opacity);
                PdfCosDictionary extGState = new PdfCosDictionary();
                extGState[MemoryInfo.BatchBuildMethod(614721)] = (PdfCosObject)dictionary;
                pdfProcSet[PdfNames.ExtGState] = extGState;
                drawGraphics = MemoryInfo.BatchBuildMethod(614738);
            }

            appearanceStream[PdfNames.Resources] = pdfProcSet;
            PdfStandardRectangle rectangle = this.RemoveContext;
            double width = rectangle.Width;
            double height = rectangle.Height;
            int rotate = base.Rotation;
            // For quarter turns the width and height swap, e.g. a 100x50 rectangle at rotation 90
            // gets the bounding box 0 0 50 100.
            if ((((rotate == 90) || (rotate == -90)) || (rotate == 270)) || (rotate == -270))
            {
                width = rectangle.Height;
                height = rectangle.Width;
            }
            double[] pointsH = new double[] { 0, 0, width, height };
            appearanceStream[PdfNames.BBox] = new PdfCosArray(pointsH);
            // The matrix comes from PathManager.GenerateIcon with the box and rotation, so the
            // drawing lines up with the rotated page.
            double[] matrixPoiont = PathManager.GenerateIcon(pointsH, rotate);
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrixPoiont);
            appearanceStream.InternalStream = new PdfBlockStream();
            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, drawGraphics);

            double borderWidth = this.BorderWidth;
            // The painting operator is the suffix after res[length]; length is 0 with no border
            // color and 2 with one.
            string[] res = new string[4] { "", MemoryInfo.BatchBuildMethod(14903), MemoryInfo.BatchBuildMethod(82718), MemoryInfo.BatchBuildMethod(12418) };
            int length = 0;
            // The border color is set only when it exists and the width is positive, with the last
            // argument true to ConnectTemplate.
            if ((this.BorderColor != null) && (borderWidth > 0))
            {
                int index = this.BorderColor.ToggleAspect(this.doubleBuffer, 0);
                PackageInvoker.ConnectTemplate(appearanceStream.InternalStream, this.doubleBuffer, 0, index, true);
                length = 2;
            }
            if (borderWidth > 0)
            {
                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { borderWidth });
                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(24482));
            }

            // The rectangle is inset by half the border width so the stroke stays inside the box,
            // e.g. width 100, height 50, border 2 gives 1 1 98 48.
            PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { borderWidth / 2, borderWidth / 2, width - borderWidth, height - borderWidth });
            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(624017));
            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, res[length] + MemoryInfo.BatchBuildMethod(24582));
            // The content is compressed through Filter.SelectAssistant, and the Filter entry is
            // set to match.
            appearanceStream.InternalStream = Filter.SelectAssistant(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary cosObject = new PdfCosDictionary();
            cosObject[PdfNames.N] = appearanceStream;

            // R and D both refer to the same stream object from AllocateBuilder; only N uses the
            // border drawing.
            PdfCosStream formInstance = this.AllocateBuilder();
            cosObject[PdfNames.R] = formInstance;
            cosObject[PdfNames.D] = formInstance;
            base.SearchConnection[PdfNames.AP] = cosObject;
            this.appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        /// <summary>
        /// Builds the overlay appearance with the same dictionary setup, rotation swap, bounding
        /// box and matrix as ShowNode, but without the opacity state or border.
        /// </summary>
        internal PdfCosStream AllocateBuilder()
        {
            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray pdfArray = new PdfCosArray();
            pdfArray.Add(PdfNames.PDF);
            PdfCosDictionary pdfProcSet = new PdfCosDictionary();
            pdfProcSet[PdfNames.ProcSet] = pdfArray;
            appearanceStream[PdfNames.Resources] = pdfProcSet;
            PdfStandardRectangle rectangle = this.RemoveContext;
            double width = rectangle.Width;
            double height = rectangle.Height;
            int angle = this.Rotation;
            if ((((angle == 90) || (angle == -90)) || (angle == 270)) || (angle == -270))
            {
                width = rectangle.Height;
                height = rectangle.Width;
            }
            double[] pointsH = new double[] { 0, 0, width, height };
            appearanceStream[PdfNames.BBox] = new PdfCosArray(pointsH);
            double[] matrixPoiont = PathManager.GenerateIcon(pointsH, angle);
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrixPoiont);
            appearanceStream.InternalStream = new PdfBlockStream();
            // With an overlay form, it is added to the XObject resources and scaled to the box,
            // e.g. a 200x100 box and a 50x25 overlay give the matrix 4 0 0 4 0 0.
            if (this.overlayAppearance != null)
            {
                PdfCosDictionary container = new PdfCosDictionary();
                pdfProcSet[PdfNames.XObject] = container;
                container[MemoryInfo.BatchBuildMethod(624024)] = this.overlayAppearance.ContentStreamContainer;
                // A zero overlay width or height makes these factors infinite or NaN.
                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { width / this.overlayAppearance.Width, 0, 0, height / this.overlayAppearance.Height, 0, 0 });
                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(624061));
            }
            else
            {
                // The border width is fixed at 0 here, so the fill covers the whole box.
                double borderWidth = 0;
                string[] res = new string[4] { "", MemoryInfo.BatchBuildMethod(14903), MemoryInfo.BatchBuildMethod(82718), MemoryInfo.BatchBuildMethod(12418) };
                int length = 0;
                if (this.OverlayInteriorColor != null)
                {
                    // The interior color is set with the last argument false to ConnectTemplate,
                    // and length becomes 1 to pick res[1] for the paint operator; with no color it
                    // stays 0.
                    int index = this.OverlayInteriorColor.ToggleAspect(this.doubleBuffer, 0);
                    PackageInvoker.ConnectTemplate(appearanceStream.InternalStream, this.doubleBuffer, 0, index, false);
                    length++;
                }
                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { (borderWidth / 2), (borderWidth / 2), width - borderWidth, height - borderWidth });
                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(624017));
                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, res[length] + MemoryInfo.BatchBuildMethod(24582));
            }
            appearanceStream.InternalStream = Filter.SelectAssistant(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;
            return appearanceStream;
        }

        /// <summary>
        /// Write XFDF start element for this annotation.
        /// </summary>
        /// <param name="xtw">XmlTextWriter for annotation stream.</param>
        /// <returns>Return true if element was written otherwise return false.</returns>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // Returns true to report that an element was started.
            xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(614424));
            return true;
        }

        ///<summary>
        /// Write XFDF attributes for this annotation.
        /// </summary>
        ///<param name="xtw">XTW for annotation stream.</param>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            // The base attributes are written first, then the border color and interior color,
            // each only when present and converted to RGB.
            base.WriteXFDFAttributes(xtw);
            PdfColor borderColor = this.BorderColor;
            if (borderColor != null)
            {
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(614794), borderColor.ToRgbColor().ToggleQueue());
            }
            PdfColor InteriorColor = this.OverlayInteriorColor;
            if (InteriorColor != null)
            {
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(614765), InteriorColor.ToRgbColor().ToggleQueue());
            }
            // The width is always written, even when it is the default of 1, and uses the
            // invariant culture so the decimal sign does not depend on the machine.
            xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(77977), string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(614805), this.BorderWidth));
        }

        ///<summary>
        /// Write XFDF child nodes for this annotation.
        /// </summary>
        ///<param name="xtw">XTW for annotation stream.</param>
        ///<param name="pageNumber">Page number where annotation is.</param>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
            xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(622998));
            // The DA element is always written, with empty text when the dictionary has no DA.
            string daData = SearchConnection.GetKeyValueAsString(PdfNames.DA, "");
            xtw.WriteString(daData);
            xtw.WriteEndElement();

            if (this.OverlayAppearance != null)
            {
                // The raw stream bytes are written as stored, so they stay encoded by the stream's
                // own filters, which are listed in an attribute.
                byte[] buffer = (this.OverlayAppearance.ContentStreamContainer as PdfCosStream).InternalStream.ToArray();
                xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(84758));
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615281), MemoryInfo.BatchBuildMethod(487367));
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615290), MemoryInfo.BatchBuildMethod(615307));
                // The length attribute is the byte count of the raw buffer, not of the encoded
                // text.
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615314), buffer.Length.ToString());

                string filters = "";
                PdfCosName filter = (this.OverlayAppearance.ContentStreamContainer[PdfNames.Filter] as PdfCosName);
                if (filter != null)
                {
                    // Substring(1) drops the first character of the name value; for a filter array
                    // each name is followed by a separator string.
                    filters = filter.Value.Substring(1);
                }
                else
                {
                    PdfCosArray grid = (this.OverlayAppearance.ContentStreamContainer[PdfNames.Filter] as PdfCosArray);
                    if (grid != null)
                    {
                        for (int column = 0; column < grid.Length; column++)
                        {
                            filter = (grid[column] as PdfCosName);
                            if (filter != null)
                            {
                                filters = filters + filter.Value.Substring(1) + MemoryInfo.BatchBuildMethod(73244);
                            }
                        }
                    }
                }
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615327), filters);

                StringBuilder stringBuilder = new StringBuilder();
                // TextFileCollection.SelectActivator turns the bytes into the element's text.
                TextFileCollection.SelectActivator(buffer, 0, buffer.Length, stringBuilder);

                xtw.WriteString(stringBuilder.ToString());
                xtw.WriteEndElement();
            }
        }

        ///<summary>
        /// Read XFDF attributes for this annotation.
        /// <param name="node">Annotation node.</param>
        /// <param name="nameCache">Name cache.</param>
        /// </summary>
        internal override void SplitPartition(XmlNode node, XmlNameCache nameCache)
        {
            // Each of border color, interior color and width goes through its property setter, so
            // each present attribute also rebuilds the appearance.
            base.SplitPartition(node, nameCache);
            string value;
            if (node.Attributes.TryGetValue(nameCache.GetName(MemoryInfo.BatchBuildMethod(614794)), out value))
            {
                this.BorderColor = PdfRgbColor.EnableContext(value);
            }

            if (node.Attributes.TryGetValue(nameCache.GetName(MemoryInfo.BatchBuildMethod(614765)), out value))
            {
                this.OverlayInteriorColor = PdfRgbColor.EnableContext(value);
            }

            if (node.Attributes.TryGetValue(nameCache.GetName(MemoryInfo.BatchBuildMethod(77977)), out value))
            {
                double borderWidth;
                // If parsing fails borderWidth stays 0, so a bad width attribute sets the width to
                // 0 and no border is drawn.
                double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out borderWidth);
                this.BorderWidth = borderWidth;
            }

            for (int index = 0; index < node.ChildNodes.Count; index++)
            {
                // The DA element's text is stored as a PdfCosString, replacing any DA entry.
                if (node.ChildNodes[index].Name.Value == MemoryInfo.BatchBuildMethod(622998))
                {
                    this.SearchConnection[PdfNames.DA] = new PdfCosString(node.ChildNodes[index].Content);
                }
                // Elements with either of two names are read as overlay streams; a later match
                // replaces an earlier overlay.
                if (node.ChildNodes[index].Name.Value == MemoryInfo.BatchBuildMethod(84758) || node.ChildNodes[index].Name.Value == MemoryInfo.BatchBuildMethod(624112))
                {
                    XmlNode stream = node.ChildNodes[index];
                    string encoding;
                    stream.Attributes.TryGetValue(nameCache.GetName(MemoryInfo.BatchBuildMethod(615281)), out value);
                    stream.Attributes.TryGetValue(nameCache.GetName(MemoryInfo.BatchBuildMethod(615290)), out encoding);

                    string content = stream.Content;
                    byte[] buffer = null;
                    // One encoding is read as pairs of hex digits after three strings are removed
                    // from the content; another goes through TextFileCollection.AttachEmulator;
                    // any other leaves buffer null and the element is skipped.
                    if (encoding == MemoryInfo.BatchBuildMethod(615307))
                    {
                        content = content.Replace(MemoryInfo.BatchBuildMethod(24582), "");
                        content = content.Replace(MemoryInfo.BatchBuildMethod(71733), "");
                        content = content.Replace(MemoryInfo.BatchBuildMethod(18305), "");
                        // Integer division drops a trailing odd digit, e.g. content 4A0 gives one
                        // byte 0x4A; a pair that fails to parse leaves its byte at 0.
                        buffer = new byte[content.Length / 2];
                        for (int bufferIndex = 0; bufferIndex < buffer.Length; bufferIndex++)
                        {
                            byte.TryParse(content.Substring(2 * bufferIndex, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out buffer[bufferIndex]);
                        }
                    }
                    else if (encoding == MemoryInfo.BatchBuildMethod(615349))
                    {
                        buffer = TextFileCollection.AttachEmulator(content);
                    }
                    if (buffer != null)
                    {
                        // The new appearance is sized to the current rectangle and the bytes are
                        // written from position 0 into its stream.
                        PdfAnnotationAppearance appearance = new PdfAnnotationAppearance(this.RemoveContext.Width, this.RemoveContext.Height);
                        (appearance.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0;
                        (appearance.ContentStreamContainer as PdfCosStream).InternalStream.Write(buffer, 0, buffer.Length);

                        // Assigning through the property also stores the stream under RO.
                        this.OverlayAppearance = appearance;

                        // The Filter entry is set on the same container after the assignment and
                        // still applies, since RO refers to that object; entries split on commas
                        // map only one recognized value to FlateDecode, others are dropped, and an
                        // empty array is stored when none match.
                        if (stream.Attributes.TryGetValue(nameCache.GetName(MemoryInfo.BatchBuildMethod(615327)), out value))
                        {
                            PdfCosArray pdfArray = new PdfCosArray();
                            string[] functions = value.Split(new char[] { ',' });
                            for (int i = 0; i < functions.Length; i++)
                            {
                                if (functions[i] == MemoryInfo.BatchBuildMethod(615360))
                                {
                                    pdfArray.Add(PdfNames.FlateDecode);
                                }
                            }
                            appearance.ContentStreamContainer[PdfNames.Filter] = pdfArray;
                        }
                    }
                }
            }
        }
    }
}
