/*
 * Wraps a PDF Stamp annotation, keeping its name, color and rotation in the annotation dictionary
 * and regenerating its appearance stream from them. Setting the name, color, opacity or rectangle
 * leads to ShowNode, which builds a form XObject for the stamp's display name in the stamp color,
 * sizes its BBox and Matrix for the rotation and stores it as the AP normal appearance. Name,
 * opacity and rectangle changes rebuild the appearance only for standard stamp names, while color
 * changes always do. The same properties are written to and read back from XFDF, where a base64
 * appearance child replaces the generated normal appearance.
 */
using System;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a stamp annotation.
    /// </summary>
    public class PdfRubberStampAnnotation : PdfMarkupAnnotation
    {

        /// <summary>
        /// Initializes a new instance of the PdfRubberStampAnnotation class.
        /// </summary>
        public PdfRubberStampAnnotation()
            : base()
        {
            // A new stamp defaults to the Draft name, a 1 by 1 rectangle at the origin and RGB red
            // (1, 0, 0).
            SearchConnection[PdfNames.Subtype] = PdfNames.Stamp;
            SearchConnection[PdfNames.Name] = PdfNames.Draft;
            SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { 0d, 0d, 1d, 1d });
            SearchConnection[PdfNames.C] = new PdfCosArray(new double[] { 1d, 0d, 0d });
            annotationType = PdfAnnotationType.RubberStamp;
        }

        internal PdfRubberStampAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.RubberStamp;
        }

        /// <summary>
        /// Gets or sets the stamp name.
        /// </summary>
        public string StampName
        {
            get
            {
                // Reads the Name entry through DetachIcon with "/" as the second argument, drops
                // its first character (the "/" that the setter prepends) and passes the rest to
                // PathSite.SelectActivator.
                return PathSite.SelectActivator(base.SearchConnection.DetachIcon(PdfNames.Name, "/").Substring(1));
            }

            set
            {
                // Empty names throw ArgumentNullException just as null does.
                if (value == null || value == "")
                {
                    throw new ArgumentNullException("value");
                }

                // Stored with a "/" prefix, matching the one character the getter strips.
                base.SearchConnection[PdfNames.Name] = PdfNames.GetMatchingName("/" + value);

                // Only standard names drive color, size and appearance; any other name is stored
                // and nothing else changes.
                if (PdfRubberStampAnnotationName.IsStandardName(value))
                {
                    Color = PdfRubberStampAnnotationName.GetDisplayColorForStandardName(value);

                    // The rectangle keeps its Left and Top but takes the width and height that
                    // MenuItemScope.LoadDisk returns for the display name.
                    PdfSize standardNameSize = MenuItemScope.LoadDisk(PdfRubberStampAnnotationName.GetDisplayNameForStandardName(value));


                    if (visualRectangle != null)
                    {
                        visualRectangle = new PdfVisualRectangle(visualRectangle.Left, visualRectangle.Top, standardNameSize.Width, standardNameSize.Height);

                        if (page != null)
                        {
                            // Assigning through base skips this class's RemoveContext override, so
                            // the appearance is rebuilt once, by the ShowNode call below, rather
                            // than twice.
                            base.RemoveContext = ControlStack.AttachEmulator(visualRectangle, page);
                        }
                    }

                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the annotation opacity.
        /// </summary>
        public override double Opacity
        {
            get
            {
                return base.Opacity;
            }

            set
            {
                // Equal values return early; a new value rebuilds the appearance only for standard
                // stamp names.
                if (Opacity != value)
                {
                    base.Opacity = value;

                    if (PdfRubberStampAnnotationName.IsStandardName(StampName))
                    {
                        ShowNode(true);
                    }
                }
            }
        }

        /// <summary>
        /// Represents stamp color. 
        /// </summary>
        public PdfColor Color
        {
            get
            {
                PdfColor pdfColor = null;

                // Maps the C array by its component count: 1 gives gray, 3 gives RGB and 4 gives
                // CMYK, while any other count, or no array, gives null. RGB components are scaled
                // to bytes with rounding; for example, 0.5 becomes 255 * 0.5 + 0.5 = 128.
                PdfCosArray c = base.SearchConnection[PdfNames.C] as PdfCosArray;
                if (c != null)
                {
                    double[] cValues = c.CloneView();
                    switch (cValues.Length)
                    {
                        case 1:
                            pdfColor = new PdfGrayColor(cValues[0]);
                            break;
                        case 3:
                            pdfColor = new PdfRgbColor((byte)(255 * cValues[0] + 0.5), (byte)(255 * cValues[1] + 0.5), (byte)(255 * cValues[2] + 0.5));
                            break;
                        case 4:
                            pdfColor = new PdfCmykColor(cValues[0], cValues[1], cValues[2], cValues[3]);
                            break;
                    }
                }

                return pdfColor;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK are accepted, matching the component counts the
                    // getter understands; null removes the C entry. In every case the appearance
                    // is rebuilt afterwards.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "Supported color spaces are DeviceRGB, DeviceCMYK and DeviceGray.");
                    }

                    double[] val = value.HideDialog;

                    SearchConnection[PdfNames.C] = new PdfCosArray(val);
                }
                else
                {
                    SearchConnection[PdfNames.C] = null;
                }

                ShowNode(true);
            }
        }

        internal override PdfStandardRectangle RemoveContext
        {
            get
            {
                return base.RemoveContext;
            }
            set
            {
                base.RemoveContext = value;

                if (PdfRubberStampAnnotationName.IsStandardName(StampName))
                {
                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// Unless initializing, marks the appearance as generated and replaces AP with a new
        /// dictionary that holds only the N stream, so earlier appearance states are dropped. A
        /// null StampName falls back to the default template name.
        /// </summary>
        internal override void ShowNode(bool forceUpdate)
        {
            if (isInitialization) { return; }

            hasStandardAppearance = true;

            string displayName = PdfRubberStampAnnotationName.GetDisplayNameForStandardName(StampName ?? PdfDefaultValues.StampAnnotationTemplateDefaultName);
            PdfFormXObject pdfFormXObject;

            if (Color != null)
            {
                pdfFormXObject = MenuItemScope.AttachEmulator(displayName, Color.ToRgbColor(), Opacity);
            }
            else
            {
                // Without a color, the appearance is an empty 10 by 10 form.
                pdfFormXObject = new PdfFormXObject(10, 10);
            }

            double[] visualBox = RemoveContext.GenerateIcon();
            double[] bBox = new double[] { 0.0, 0.0, pdfFormXObject.Width, pdfFormXObject.Height };
            double w;
            // For quarter turns the BBox width and height swap; for example, a 120 by 40 form at
            // Rotation 90 gets BBox [0 0 40 120]. PathManager.GenerateIcon then builds the Matrix
            // from that box and the rotation.
            if (Rotation == 90 || Rotation == -90 || Rotation == 270 || Rotation == -270)
            {
                w = bBox[2];
                bBox[2] = bBox[3];
                bBox[3] = w;
            }
            pdfFormXObject.CosDictionary[PdfNames.BBox] = new PdfCosArray(bBox);

            double[] matrix = PathManager.GenerateIcon(bBox, Rotation);
            pdfFormXObject.CosDictionary[PdfNames.Matrix] = new PdfCosArray(matrix);

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[PdfNames.N] = pdfFormXObject.CosDictionary;

            SearchConnection[PdfNames.AP] = appearanceDictionary;

            appearance = new PdfAnnotationAppearance(pdfFormXObject.ContentStreamContainer as PdfCosStream);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement(PdfDefaultValues.StampAnnotationXfdfElementName);

            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            // The color is written in RGB form even when it is stored as gray or CMYK, and it is
            // omitted when there is no C entry.
            if (Color != null)
            {
                xtw.WriteAttributeString(PdfDefaultValues.ColorAttributeName, Color.ToRgbColor().ToggleQueue());
            }

            xtw.WriteAttributeString(PdfDefaultValues.RubberStampAnnotationNameAttributeName, StampName);

            xtw.WriteAttributeString(PdfDefaultValues.RotationAttributeName, Rotation.ToString());
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
        }

        /// <summary>
        /// Applies the XFDF attributes in the order color, name, rotation. A standard stamp name
        /// sets its own display color, so it replaces a color read just before it.
        /// </summary>
        internal override void SplitPartition(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlNameCache nameCache)
        {
            base.SplitPartition(node, nameCache);

            string colorString;

            if (node.Attributes.TryGetValue(nameCache.GetName(PdfDefaultValues.ColorAttributeName), out colorString))
            {
                Color = PdfRgbColor.EnableContext(colorString);
            }

            string nameString;

            if (node.Attributes.TryGetValue(nameCache.GetName(PdfDefaultValues.RubberStampAnnotationNameAttributeName), out nameString))
            {
                StampName = nameString;
            }

            string rotationString;
            int rotation;

            if (node.Attributes.TryGetValue(nameCache.GetName(PdfDefaultValues.RotationAttributeName), out rotationString))
            {
                // An unparsable value leaves rotation at 0, and that value is still assigned.
                bool parsed = Int32.TryParse(rotationString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out rotation);

                Rotation = rotation;
            }

            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                // Each appearance child is base64-decoded and written from position 0 into a new
                // stream sized to RemoveContext, which becomes the normal appearance; with several
                // such children, the last one wins.
                if (node.ChildNodes[i].Name.Value == PdfDefaultValues.ApearanceStreamXfdfElementName)
                {
                    byte[] image = Convert.FromBase64String(node.ChildNodes[i].Content);

                    PdfAnnotationAppearance xfdfAppearance = new PdfAnnotationAppearance(RemoveContext.Width, RemoveContext.Height);

                    (xfdfAppearance.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0;
                    (xfdfAppearance.ContentStreamContainer as PdfCosStream).InternalStream.Write(image, 0, image.Length);

                    NormalAppearance = xfdfAppearance;
                }
            }
        }
    }
}
