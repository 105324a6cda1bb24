/*
 * Models a PDF redaction annotation whose state lives in its annotation dictionary: interior color
 * (IC), border color (C), border style width (BS/W) and an optional overlay form XObject (RO).
 * Most property setters write their entry and then call PublishPartition, which rebuilds the
 * normal appearance (a bordered rectangle, optionally semi-transparent). It also calls
 * ListCommand, which builds one shared stream for the rollover and down appearances, drawing
 * either the overlay or an interior-color fill. Separate XFDF methods write the annotation as a
 * "redact" element and read one back through the same setters, so loading XFDF also regenerates
 * appearances.
 */
namespace MivaFen.Annotations
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Xml;
    using MivaFen.Graphics;
    using MivaFen.Xamarin.Android;
    using XmlNode = MivaFen.Core.Xml.XmlNode;

    /// <summary>
    /// Represents an annotation to redact content.
    /// </summary>
    /// <remarks>
    /// Redaction annotations behave similarly to square or polygon annotations, in addition to 
    /// denoting areas that have been marked for redaction with PdfRedactAnnot, they may optionally 
    /// contain properties for planned redaction behavior.
    /// </remarks>
    public class PdfRedactionAnnotation : PdfMarkupAnnotation
    {
        #region Private members

        /// <summary>
        /// Wrapper for the RO overlay. It is filled by the loading constructor or by
        /// OverlayAppearance. ListCommand draws it, and the XFDF writer exports its stream bytes.
        /// </summary>
        private PdfFormXObject appearanceStream;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PdfRedactionAnnotation class.
        /// </summary>
        public PdfRedactionAnnotation()
        {
            // Defaults are a 1x1 rectangle and black border and interior colors, so
            // PublishPartition at the end of the constructor has a size and colors to draw with.
            this.GenerateTreeNode[PdfNames.Subtype] = PdfNames.Redact;
            this.GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(0.0, 0.0, 1.0, 1.0);
            this.GenerateTreeNode[PdfNames.C] = new PdfCosArray(0.0, 0.0, 0.0);
            this.GenerateTreeNode[PdfNames.IC] = new PdfCosArray(0.0, 0.0, 0.0);
            this.annotationType = PdfAnnotationType.Redaction;
            // Runs last, after annotationType is set, so the new annotation gets its appearance
            // streams at once.
            this.PublishPartition(true);
        }

        /// <summary>
        /// Used when an existing dictionary is loaded. It regenerates nothing and keeps whatever AP
        /// entry the dictionary already has.
        /// </summary>
        internal PdfRedactionAnnotation(PdfCosDictionary versionCache)
            : base(versionCache)
        {
            this.annotationType = PdfAnnotationType.Redaction;
            // A missing or non-stream RO entry leaves appearanceStream null, so ListCommand falls
            // back to the interior-color rectangle.
            PdfCosStream str = versionCache[PdfNames.RO] as PdfCosStream;

            if (str != null)
            {
                this.appearanceStream = new PdfFormXObject(str);
                str.DeleteLine = false;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets or sets an PdfRgbColor which specifies the color for the fill color for the redaction annotation.
        /// </summary>
        public PdfRgbColor OverlayInteriorColor
        {
            get
            {
                PdfRgbColor tmpColor = null;
                PdfCosArray array = this.GenerateTreeNode[PdfNames.IC] as PdfCosArray;
                if (array != null)
                {
                    // The array's numbers are read as color components, and the switch picks a
                    // conversion by how many there are.
                    double[] values = array.DeleteBuilder();
                    switch (values.Length)
                    {
                        case 1:
                            // A single component is gray and is copied into all three channels.
                            // Each channel is 255*v+0.5 truncated to a byte, so 0.5 gives 128.
                            tmpColor = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[0] + 0.5), (byte)(255 * values[0] + 0.5));
                            break;

                        case 3:
                        // Four components are read as if RGB: the first three become the channels
                        // and the fourth is ignored. Arrays of any other length make the getter
                        // return null.
                        case 4:
                            tmpColor = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
                            break;
                    }
                }
                return tmpColor;
            }

            set
            {
                // The getter builds a new object on every call, so this check skips the update
                // only when both the stored color and value are null.
                if (!object.ReferenceEquals(this.OverlayInteriorColor, value))
                {
                    if (value != null)
                    {
                        // Storing null removes IC. Either way the appearance is rebuilt so that
                        // the rollover fill follows the new color.
                        this.GenerateTreeNode[PdfNames.IC] = new PdfCosArray(value.RegisterTreeNode);
                    }
                    else
                    {
                        this.GenerateTreeNode[PdfNames.IC] = null;
                    }
                    this.PublishPartition(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets an PdfRgbColor which specifies the color for the border and text for the redaction annotation.
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor tmpColor = null;
                PdfCosArray array = this.GenerateTreeNode[PdfNames.C] as PdfCosArray;
                if (array != null)
                {
                    // Unlike OverlayInteriorColor, each component count keeps its own color space:
                    // 1 is gray, 3 is RGB bytes and 4 is CMYK.
                    double[] values = array.DeleteBuilder();
                    switch (values.Length)
                    {
                        case 1:
                            tmpColor = new PdfGrayColor(values[0]);
                            break;

                        case 3:
                            tmpColor = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
                            break;

                        case 4:
                            tmpColor = new PdfCmykColor(values[0], values[1], values[2], values[3]);
                            break;
                    }
                }
                return tmpColor;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK are accepted, because the getter can only rebuild
                    // those three from a 1-, 3- or 4-element array.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "Border color should be of type PdfRgbColor, PdfGrayColor or PdfCmykColor.");
                    }
                    double[] values = value.RegisterTreeNode;
                    this.GenerateTreeNode[PdfNames.C] = new PdfCosArray(values);
                }
                else
                {
                    this.GenerateTreeNode[PdfNames.C] = null;
                }
                // Unlike the other setters, this one regenerates even when the color is unchanged.
                this.PublishPartition(true);
            }
        }

        /// <summary>
		/// Gets or sets the width to use for the border of the redaction annotation.
		/// </summary>
		public double BorderWidth
		{
            get
            {
                // With no BS dictionary the width is 1. The same 1 is passed as the fallback when
                // W is absent.
                double updateBlock = 1;
                PdfCosDictionary dictionary = this.GenerateTreeNode[PdfNames.BS] as PdfCosDictionary;
                if (dictionary != null)
                {
                    updateBlock = dictionary.ListRegistry(PdfNames.W, 1);
                }
                return updateBlock;
            }
			set
			{
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                // An unchanged width returns early, so no appearance is rebuilt.
                if (value != this.BorderWidth)
                {
                    PdfCosDictionary dictionary = this.GenerateTreeNode[PdfNames.BS] as PdfCosDictionary;
                    if (dictionary == null)
                    {
                        dictionary = new PdfCosDictionary();
                        this.GenerateTreeNode[PdfNames.BS] = dictionary;
                        // The BS dictionary is created only on first use and gets an S entry;
                        // later widths replace only W.
                        dictionary[PdfNames.S] = PdfNames.S;
                    }
                    dictionary[PdfNames.W] = new PdfCosNumber(value);
                    this.PublishPartition(true);
                }
			}
		}

		/// <summary>
		/// Gets or sets the actual appearance of the redaction annotation.
		/// </summary>
		public PdfFormXObject OverlayAppearance
		{
			get
            {
                return this.appearanceStream;
            }
			set
			{
                // This setter does not call PublishPartition. The rollover and down streams keep
                // drawing the previous overlay until another property change rebuilds them.
                this.appearanceStream = value;
                if (this.appearanceStream != null)
                {
                    // The RO entry gets the overlay's container, the same stream that ListCommand
                    // later registers as the AP XObject.
                    this.GenerateTreeNode[PdfNames.RO] = this.appearanceStream.ContentStreamContainer;
                }
                else
                {
                    this.GenerateTreeNode[PdfNames.RO] = null;
                }
			}
		}

        internal override PdfStandardRectangle NavigateControl
        {
            get
            {
                return base.NavigateControl;
            }
            set
            {
                // The bounding box and the inset rectangle come from this rectangle, so a resize
                // has to rebuild the appearances.
                base.NavigateControl = value;
                this.PublishPartition(true);
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Generates the appearance stream.
        /// </summary>
        internal override void PublishPartition(bool versionCache)
        {
            // Regeneration is skipped while isInitialization is set, so setters can run then
            // without rebuilding streams each time.
            if (this.isInitialization)
            {
                return;
            }

            PdfCosStream appearance = new PdfCosStream();

            appearance[PdfNames.Type] = PdfNames.XObject;
            appearance[PdfNames.Subtype] = PdfNames.Form;
            appearance[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray teast = new PdfCosArray();
            teast.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = teast;

            string TransparencyName = "";
            // An ExtGState is added only for opacity in the range 0 to under 1. It sets both
            // stroking (CA) and non-stroking (ca) alpha and is registered under the name "T". At
            // opacity 1 the name stays empty.
            if (this.Opacity < 1 && this.Opacity >= 0)
            {
                PdfCosDictionaryContainer extGState = new PdfCosDictionaryContainer();
                extGState[PdfNames.Type] = PdfNames.ExtGState;
                extGState[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                extGState[PdfNames.ca] = new PdfCosNumber(this.Opacity);
                PdfCosDictionary extGStateHolder = new PdfCosDictionary();
                extGStateHolder["T"] = extGState;
                resources[PdfNames.ExtGState] = extGStateHolder;
                TransparencyName = "T";
            }

            appearance[PdfNames.Resources] = resources;

            PdfStandardRectangle lookupContainer = this.NavigateControl;
            double width = lookupContainer.Width;
            double height = lookupContainer.Height;

            int rotation = this.Rotation;
            // For quarter-turn rotations, width and height swap. A 200x100 rectangle with rotation
            // 90 gets BBox 0 0 100 200, and the Matrix computed from that box and the rotation
            // maps it back onto the page rectangle.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = lookupContainer.Height;
                height = lookupContainer.Width;
            }

            double[] boundingBox = { 0, 0, width, height };
            appearance[PdfNames.BBox] = new PdfCosArray(boundingBox);

            double[] matrixArray = ActivityContext.NavigateMenuItem(boundingBox, rotation);

            appearance[PdfNames.Matrix] = new PdfCosArray(matrixArray);
            appearance.InternalStream = new PdfBlockStream();

            ActionDictionary.OpenNode(appearance.InternalStream, TransparencyName);


            double borderWidth = this.BorderWidth;
            // Indexes into the PDF painting operators: 0 adds none, 1 fills (f), 2 strokes (S) and
            // 3 fills and strokes (B).
            string[] strOps = { "", " f\n", " S\n", " B\n" };
            int strIndx = 0;

            // The border is stroked only when a border color exists and the width is positive.
            // Otherwise the index stays 0 and the rectangle path is written without a painting
            // operator.
            if (this.BorderColor != null && borderWidth > 0)
            {
                int colorLength = this.BorderColor.AttachAspect(this.doubleBuffer, 0);
                ActionDictionary.FreeDialog(appearance.InternalStream, this.doubleBuffer, 0, colorLength, true);
                strIndx = 2;
            }

            // The line width operator (w) is emitted only for a positive width, so a zero width
            // leaves the viewer's default line width.
            if (borderWidth > 0 )
            {
                ActionDictionary.NavigateMenuItem(appearance.InternalStream, borderWidth);
                ActionDictionary.OpenNode(appearance.InternalStream, " w\n");
            }

            // The rectangle is inset by half the border width so that the stroke stays inside the
            // BBox. For 200x100 with width 2, this gives "1 1 198 98 re".
            ActionDictionary.NavigateMenuItem(appearance.InternalStream, borderWidth/2,borderWidth/2, width - borderWidth, height - borderWidth);
            ActionDictionary.OpenNode(appearance.InternalStream, " re");
            ActionDictionary.OpenNode(appearance.InternalStream,  strOps[strIndx] + "\n");

            // compress the appearance stream
            appearance.InternalStream = MivaFen.Core.Filters.Filter.RemoveStream(appearance.InternalStream);
            // The Filter entry is set right after compression so the stream is declared as
            // FlateDecode data.
            appearance[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary normal = new PdfCosDictionary();
            // N gets the bordered rectangle.
            normal[PdfNames.N] = appearance;

            PdfCosStream repeats = this.ListCommand();

            // R and D point to the same stream object, so rollover and pressed states look
            // identical.
            normal[PdfNames.R] = repeats;
            normal[PdfNames.D] = repeats;
            this.GenerateTreeNode[PdfNames.AP] = normal;
            // Keeps a wrapper of the new normal appearance in the inherited appearance field.
            this.appearance = new PdfAnnotationAppearance(appearance);
        }

        /// <summary>
        /// Builds the stream used for the rollover and down states. It has the same form
        /// dictionary, BBox and rotation matrix as the normal appearance but no transparency state.
        /// </summary>
        internal PdfCosStream ListCommand()
        {
            PdfCosStream appearance = new PdfCosStream();
            appearance[PdfNames.Type] = PdfNames.XObject;
            appearance[PdfNames.Subtype] = PdfNames.Form;
            appearance[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray teast = new PdfCosArray();
            teast.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = teast;

            appearance[PdfNames.Resources] = resources;

            PdfStandardRectangle lookupContainer = this.NavigateControl;
            double width = lookupContainer.Width;
            double height = lookupContainer.Height;

            int rotation = this.Rotation;
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = lookupContainer.Height;
                height = lookupContainer.Width;
            }

            double[] boundingBox = { 0, 0, width, height };
            appearance[PdfNames.BBox] = new PdfCosArray(boundingBox);

            double[] matrixArray = ActivityContext.NavigateMenuItem(boundingBox, rotation);

            appearance[PdfNames.Matrix] = new PdfCosArray(matrixArray);
            appearance.InternalStream = new PdfBlockStream();

            // When an overlay exists, it is drawn instead of any fill. The overlay is registered
            // as XObject "AP" and scaled into the box: a 200x100 box with a 100x50 overlay emits
            // "2 0 0 2 0 0 cm" and then "/AP Do".
            if (this.appearanceStream != null)
            {
                PdfCosDictionary XObject = new PdfCosDictionary();
                resources[PdfNames.XObject] = XObject;
                XObject["AP"] = this.appearanceStream.ContentStreamContainer;
                ActionDictionary.NavigateMenuItem(appearance.InternalStream, width / this.appearanceStream.Width, 0, 0, height / this.appearanceStream.Height, 0, 0);
                ActionDictionary.OpenNode(appearance.InternalStream, " cm\n/AP Do\n");
            }
            else
            {
                string[] strOps = { "", " f\n", " S\n", " B\n" };
                int strIndx = 0;
                // No border is drawn here, so the rectangle covers the whole BBox: "0 0 width
                // height re".
                double borderWidth = 0;

                // With an interior color, index 1 fills the rectangle (f). Without one, the path
                // is left unpainted.
                if (this.OverlayInteriorColor != null)
                {
                    int colorLength = this.OverlayInteriorColor.AttachAspect(this.doubleBuffer, 0);
                    ActionDictionary.FreeDialog(appearance.InternalStream, this.doubleBuffer, 0, colorLength, false);
                    strIndx = 1;
                }

                ActionDictionary.NavigateMenuItem(appearance.InternalStream, borderWidth/2, borderWidth/2, width - borderWidth, height - borderWidth);
                ActionDictionary.OpenNode(appearance.InternalStream,  " re");
                ActionDictionary.OpenNode(appearance.InternalStream,  strOps[strIndx] + "\n");
            }
            // compress the appearance stream
            appearance.InternalStream = MivaFen.Core.Filters.Filter.RemoveStream(appearance.InternalStream);
            // Compressed and flagged FlateDecode, the same as the normal appearance.
            appearance[PdfNames.Filter] = PdfNames.FlateDecode;
            return appearance;
        }

        /// <summary>
        /// Writes XFDF start element i.e. Line / Caret etc depending of the subtype of annotation.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // Returning true lets the caller go on to write attributes and children for this
            // element.
            xtw.WriteStartElement("redact");
            return true;
        }

        /// <summary>
        /// Writes XFDF Attributes.
        /// </summary>
        /// <param name="xtw">The XMLTextWriter object.</param>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            PdfColor tmpColor = this.BorderColor;
            if (tmpColor != null)
            {
                // The border color is exported as RGB under "end", whatever color space it was
                // stored in. ShowAspect reads "end" back into BorderColor.
                xtw.WriteAttributeString("end", tmpColor.ToRgbColor().SplitTeltanex());
            }

            tmpColor = this.OverlayInteriorColor;
            if (tmpColor != null)
            {
                xtw.WriteAttributeString("fill", tmpColor.ToRgbColor().SplitTeltanex());
            }
            // The weight is always written, with up to two decimals in invariant culture: 2
            // becomes "2", 1.5 becomes "1.5" and 0.333 becomes "0.33".
            xtw.WriteAttributeString("weight", String.Format(CultureInfo.InvariantCulture, "{0:0.##}", this.BorderWidth));
        }

        /// <summary>
        /// Write XFDF content of start element.
        /// </summary>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            //Appearance string
            xtw.WriteStartElement("defaultappearance");
            // The defaultappearance element is always written and is empty when the dictionary has
            // no DA entry.
            string value = this.GenerateTreeNode.GetKeyValueAsString(PdfNames.DA, "");
            xtw.WriteString(value);
            xtw.WriteEndElement();

            if (this.appearanceStream != null)
            {
                // These are the overlay stream's raw stored bytes, possibly still compressed. The
                // filter attribute below names the compression so a reader can restore the Filter
                // entry.
                byte[] bytes = (this.appearanceStream.ContentStreamContainer as PdfCosStream).InternalStream.ToArray();
                xtw.WriteStartElement("contents-richtext");
                xtw.WriteAttributeString("xmlns", "http://www.w3.org/1999/xhtml");
                // ShowAspect reads this "rotation" attribute back to choose how to decode the
                // content: "0" selects hex pairs and "1" selects DirectoryInvoker.OrderMenuItem.
                xtw.WriteAttributeString("rotation", "0");
                xtw.WriteAttributeString("length", bytes.Length.ToString());
                string filter = "";

                PdfCosName name = this.appearanceStream.ContentStreamContainer[PdfNames.Filter] as PdfCosName;
                if (name != null)
                {
                    // The name's first character is cut off, so the filter is written without its
                    // leading prefix, for example "FlateDecode".
                    filter = name.Value.Substring(1);
                }
                else
                {
                    PdfCosArray arr = this.appearanceStream.ContentStreamContainer[PdfNames.Filter] as PdfCosArray;
                    if (arr != null)
                    {
                        for (int i = 0; i < arr.Length; i++)
                        {
                            name = arr[i] as PdfCosName;
                            if (name != null)
                            {
                                // A filter array becomes a comma-joined list with a trailing
                                // comma, such as "FlateDecode,". The reader splits on commas, so
                                // the empty last item gets no match and is not added.
                                filter = filter + name.Value.Substring(1) + ",";
                            }
                        }
                    }
                }

                xtw.WriteAttributeString("filter", filter);
                StringBuilder sb = new StringBuilder();
                DirectoryInvoker.EnableMenu(bytes, 0, bytes.Length, sb);
                xtw.WriteString(sb.ToString());
                xtw.WriteEndElement();
            }
        }

        internal override void ShowAspect(XmlNode versionCache, XmlNameCache rootContainer)
        {
            // The base attributes are applied first. The setters called next then rebuild the
            // appearance from the rectangle and opacity already loaded.
            base.ShowAspect(versionCache, rootContainer);
            string value;
            if (versionCache.Attributes.TryGetValue(rootContainer.GetName("end"), out value))
            {
                // Assigning through the properties stores the dictionary entries and regenerates
                // the appearance, just as a caller's assignment would.
                this.BorderColor = PdfRgbColor.EditFunction(value);
            }

            if (versionCache.Attributes.TryGetValue(rootContainer.GetName("fill"), out value))
            {
                this.OverlayInteriorColor = PdfRgbColor.EditFunction(value);
            }

            if (versionCache.Attributes.TryGetValue(rootContainer.GetName("weight"), out value))
            {
                double width;
                // The parse result is not checked. Unparsable text leaves width at 0, so the
                // border width becomes 0. A negative weight throws from the BorderWidth setter.
                bool  success = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                this.BorderWidth = width;
            }

            for (int i = 0; i < versionCache.ChildNodes.Count; i++)
            {
                if (versionCache.ChildNodes[i].Name.Value == "defaultappearance")
                {
                    // The last defaultappearance child wins if more than one is present.
                    this.GenerateTreeNode[PdfNames.DA] = new PdfCosString(versionCache.ChildNodes[i].Content);
                }
                if (versionCache.ChildNodes[i].Name.Value == "contents-richtext" || versionCache.ChildNodes[i].Name.Value == "contents")
                {
                    XmlNode node = versionCache.ChildNodes[i];
                    node.Attributes.TryGetValue(rootContainer.GetName("xmlns"), out value);
                    string filter;
                    // The "rotation" attribute selects the encoding of the content. If it is
                    // absent or has another value, bytes stays null and the node is ignored.
                    bool found = node.Attributes.TryGetValue(rootContainer.GetName("rotation"), out filter);

                    string content = node.Content;
                    byte[] bytes = null;
                    if (filter == "0")
                    {
                        // Newlines and a literal wrapper tag are removed so that only hex digits
                        // are left to pair up.
                        content = content.Replace("\n", "");
                        content = content.Replace("<contents-richtext xmlns=\"http://www.w3.org/1999/xhtml\">", "");
                        content = content.Replace("</contents-richtext>", "");
                        // Each pair of characters becomes one byte, for example "0A1F" gives 0x0A
                        // and 0x1F. An odd trailing character is dropped, and a pair that fails to
                        // parse leaves that byte 0.
                        bytes = new byte[content.Length / 2];
                        for (int i1 = 0; i1 < bytes.Length; i1++)
                        {
                            bool flag = byte.TryParse(content.Substring(2 * i1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i1]);
                        }
                    }
                    else if (filter == "1")
                    {
                        bytes = DirectoryInvoker.OrderMenuItem(content);
                    }

                    if (bytes != null)
                    {
                        // The new overlay is sized to the current rectangle, and the decoded bytes
                        // are written from the start of its stream.
                        PdfAnnotationAppearance appearance = new PdfAnnotationAppearance(this.NavigateControl.Width, this.NavigateControl.Height);
                        (appearance.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0;
                        (appearance.ContentStreamContainer as PdfCosStream).InternalStream.Write(bytes, 0, bytes.Length);
                        // Going through the property also stores the RO entry.
                        this.OverlayAppearance = appearance;

                        string source;
                        // Only FlateDecode survives from the filter list, so other filter names in
                        // the attribute do not appear in the rebuilt Filter array.
                        if (node.Attributes.TryGetValue(rootContainer.GetName("filter"), out source))
                        {
                            PdfCosArray filterArray = new PdfCosArray();
                            foreach (string item in source.Split(','))
                            {
                                if (item == "FlateDecode")
                                {
                                    filterArray.Add(PdfNames.FlateDecode);
                                }
                            }
                            appearance.ContentStreamContainer[PdfNames.Filter] = filterArray;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
