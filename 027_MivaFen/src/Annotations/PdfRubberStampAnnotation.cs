/*
 * Models a PDF rubber stamp annotation whose visible appearance is generated from its stamp name,
 * color, opacity, rotation and rectangle. A new stamp starts as a red "Draft" stamp with a 1x1
 * rectangle. Setting StampName, Color, Opacity or StandardRectangle calls InternalUpdate. For
 * Opacity and StandardRectangle this happens only when the name is a standard one. InternalUpdate
 * renders the name's display text into a form, sets the form's BBox and rotation matrix, and
 * stores it as the only normal appearance. The class also writes and reads the XFDF "stamp"
 * element, with color, icon and rotation attributes and base64 "appdata" children used as the
 * normal appearance.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Standards.Annotations;
using MivaFen.Core.Xml;
using System.Xml;
using System.Globalization;


namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the PDF Rubber Stamp annotation object.
    /// </summary>
    public class PdfRubberStampAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRubberStampAnnotation"/> class.
        /// </summary>
        public PdfRubberStampAnnotation()
            : base()
        {
            // Defaults: the Draft icon, a 1x1 rectangle at the origin, and color [1 0 0], which is
            // red in RGB.
            CosObject[PdfNames.Subtype] = PdfNames.Stamp;
            CosObject[PdfNames.Name] = PdfNames.Draft;
            CosObject[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            CosObject[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 0, 0 });
            annotationType = PdfAnnotationType.RubberStamp;
        }

        /// <summary>
        /// A loaded stamp keeps its existing Name, Rect, C and appearance entries.
        /// </summary>
        internal PdfRubberStampAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.RubberStamp;
        }

        /// <summary>
        /// Gets or sets the name of the standard icon or the icon in the PDF form object stream.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Value cannot be null.</exception>
        public string StampName
        {
            get
            {
                // "/" is the default, so a missing Name entry yields an empty string after the
                // leading slash is stripped.
                string value = this.CosObject.GetNameValue(PdfName.Names.Name, "/");
                return PdfNameHelper.DecodeName(value.Substring(1));
            }
            set
            {
                if (value == null || value == "")
                {
                    throw new ArgumentNullException("StampName");
                }

                // A leading slash is added to form the PDF name, e.g. "Approved" is stored as
                // /Approved.
                this.CosObject[PdfNames.Name] = PdfNames.GetMatchingName("/" + value);

                // Only standard names recolor, resize and regenerate; a custom name changes just
                // the Name entry.
                if (PdfRubberStampAnnotationName.IsStandardName(value))
                {
                    this.Color = PdfRubberStampAnnotationName.GetDisplayColorForStandardName(value);

                    //adjust size
                    PdfSize ds = MivaFen.Graphics.Standards.Annotations.AnnotationResources.GetTextSize(PdfRubberStampAnnotationName.GetDisplayNameForStandardName(value));

                    if (visualRectangle != null)
                    {
                        this.visualRectangle = new PdfVisualRectangle(visualRectangle.Left, visualRectangle.Top, ds.Width, ds.Height);
                        // The standard rectangle is recomputed only when the stamp is attached to
                        // a page.
                        if (page != null)
                        {
                            base.StandardRectangle = RectangleHelper.CreateRect(visualRectangle, page);
                        }
                    }

                    this.InternalUpdate(true);
                }
            }
        }


        /// <summary>
        /// Gets or sets the opacity of the annotation.
        /// </summary>
        public override double Opacity
        {
            get { return base.Opacity; }
            set
            {
                // An unchanged value is ignored, and the appearance is redrawn only for standard
                // names.
                if (Opacity != value)
                {
                    base.Opacity = value;
                    if (PdfRubberStampAnnotationName.IsStandardName(this.StampName))
                    {
                        this.InternalUpdate(true);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the stamp color.
        /// </summary>
        public PdfColor Color
        {
            get
            {
                PdfColor result = null;
                PdfCosArray array = this.CosObject[PdfNames.C] as PdfCosArray;
                if (array != null)
                {
                    // The component count picks the color space: 1 is gray, 3 is RGB and 4 is
                    // CMYK; any other count yields null.
                    double[] data = array.ToArray();
                    switch (data.Length)
                    {
                        case 1:
                            {
                                result = new PdfGrayColor(data[0]);
                                break;
                            }

                        case 3:
                            {
                                // Components from 0 to 1 are scaled to bytes with rounding, e.g.
                                // 0.5 gives 127.5 + 0.5 = 128, and 1.0 gives 255.5, which
                                // truncates to 255.
                                result = new PdfRgbColor((byte)((255d * data[0]) + 0.5), (byte)((255d * data[1]) + 0.5), (byte)((255d * data[2]) + 0.5));
                                break;
                            }

                        case 4:
                            {
                                result = new PdfCmykColor(data[0], data[1], data[2], data[3]);
                                break;
                            }
                    }
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray
                        && value.ColorSpace.Type != PdfColorSpaceType.Rgb
                        && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "Only DeviceGray, DeviceRGB and DeviceCMY color spaces are supported.");
                    }

                    double[] data = value.Components;
                    this.CosObject[PdfNames.C] = new PdfCosArray(data);
                }
                else
                {
                    // With C removed, InternalUpdate draws an empty 10x10 form instead of text.
                    this.CosObject[PdfNames.C] = null;
                }

                this.InternalUpdate(true);
            }
        }

        internal override PdfStandardRectangle StandardRectangle
        {
            get
            {
                return base.StandardRectangle;
            }

            set
            {
                base.StandardRectangle = value;
                if (PdfRubberStampAnnotationName.IsStandardName(this.StampName))
                {
                    this.InternalUpdate(true);
                }
            }
        }

        /// <summary>
        /// Creates and set annotation appearnace stream from the provided appearance streams or from default parameters.
        /// </summary>
        internal override void InternalUpdate(bool removeFontResources)
        {
            // No appearance is generated while the object is still being initialized.
            if (isInitialization)
            {
                return;
            }

            this.hasStandardAppearance = true;

            // A null name is replaced by "?" before the display text is looked up.
            string text = PdfRubberStampAnnotationName.GetDisplayNameForStandardName(this.StampName == null ? "?" : this.StampName);

            PdfFormXObject form;
            if (this.Color != null)
            {
                form = AnnotationResources.AnnotateText(text, this.Color.ToRgbColor(), this.Opacity);
            }
            else
            {
                form = new PdfFormXObject(10, 10);
            }

            double[] rect = this.StandardRectangle.ToArray();
            double[] rect2 = new double[] { 0, 0, form.Width, form.Height };

            // Quarter turns swap the BBox width and height, e.g. a 100x30 form rotated by 90 gets
            // BBox [0 0 30 100].
            if (Rotation == 90 || Rotation == -90 || Rotation == 270 || Rotation == -270)
            {
                double t = rect2[2];
                rect2[2] = rect2[3];
                rect2[3] = t;
            }
            form.CosDictionary[PdfNames.BBox] = new PdfCosArray(rect2);

            double[] matrix = PdfGraphics.CalculateTransformationMatrix(rect2, this.Rotation);
            form.CosDictionary[PdfNames.Matrix] = new PdfCosArray(matrix);

            // A new appearance dictionary holding only N replaces any existing AP, so down and
            // rollover appearances are dropped.
            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[PdfNames.N] = form.CosDictionary;
            this.CosObject[PdfNames.AP] = appearanceDictionary;

            this.appearance = new PdfAnnotationAppearance(form.ContentStreamContainer as PdfCosStream);
        }

        /// <summary>
        /// Writes the "stamp" element and returns true.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("stamp");
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            if (this.Color != null)
            {
                // Any color is converted to RGB and written in HTML form, so gray and CMYK are
                // stored as RGB.
                xtw.WriteAttributeString("color", this.Color.ToRgbColor().ToHtml());
            }

            xtw.WriteAttributeString("icon", this.StampName);
            xtw.WriteAttributeString("rotation", this.Rotation.ToString());
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
        }

        internal override void ReadXFDFNode(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
        {
            base.ReadXFDFNode(node, nameCache);

            string attrValue;
            // Color is read before icon, so a standard icon name then overrides it with that
            // stamp's standard color.
            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out attrValue))
            { 
                Color = PdfRgbColor.FromHtml(attrValue);
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("icon"), out attrValue))
            { 
                StampName = attrValue;
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("rotation"), out attrValue))
            {
                int intVal;
                // A value that fails to parse leaves intVal at 0, so the rotation becomes 0.
                int.TryParse(attrValue, NumberStyles.Float, CultureInfo.InvariantCulture, out intVal);
                Rotation = intVal;
            }

            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes[i].Name.Value == "appdata")
                {
                    // Each appdata child is base64-decoded and written at position 0 into a new
                    // appearance sized to StandardRectangle; a later appdata child replaces an
                    // earlier one.
                    byte[] data = Convert.FromBase64String(node.ChildNodes[i].Content);

                    PdfAnnotationAppearance appearance = new PdfAnnotationAppearance(StandardRectangle.Width, StandardRectangle.Height);
                    (appearance.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0;
                    (appearance.ContentStreamContainer as PdfCosStream).InternalStream.Write(data, 0, data.Length);

                    NormalAppearance = appearance;
                }
            }
        }
    }
}
