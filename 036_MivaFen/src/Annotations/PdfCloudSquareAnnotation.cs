/*
 * Draws a cloud-bordered rectangle annotation. The BE dictionary holds the cloud style and
 * intensity. ToggleStream turns the rectangle, rotation, opacity, border and interior color into a
 * compressed Form XObject and places it under AP as the normal appearance. The cloud follows four
 * corners inset from the box edges, so no vertex data is read. Changing Intensity, including
 * through XFDF import, rebuilds the appearance. Unlike the polygon variant, neither constructor
 * here builds an appearance or sets padding.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Win;
using System.Xml;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents cloud square annotation.
    /// </summary>
    public class PdfCloudSquareAnnotation : PdfSquareAnnotation
    {
        /// <summary>
        /// Initializes new instance of the PdfCloudSquareAnnotation class.
        /// </summary>
        public PdfCloudSquareAnnotation()
        {
            this.annotationType = PdfAnnotationType.CloudSquare;
            PdfCosDictionary dict = new PdfCosDictionary();
            // Style C with intensity 2 marks the border as a full-strength cloud. No appearance is
            // generated here, so one exists only after a later ToggleStream call.
            dict[PdfNames.S] = PdfNames.C;
            dict[PdfNames.I] = new PdfCosNumber(2);
            this.UnregisterOutline[PdfNames.BE] = dict;
        }

        /// <summary>
        /// Initializes new instance of the PdfCloudSquareAnnotation class. This constructor is used when parsing the document.
        /// </summary>
        /// <param name="dictionary">Annotation dictionary.</param>
        internal PdfCloudSquareAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            // A parsed annotation keeps its stored appearance until setting Intensity regenerates
            // it.
            this.annotationType = PdfAnnotationType.CloudSquare;
        }

        /// <summary>
        /// Intensity value of the cloud annotation. Possible values are 1 or 2.
        /// </summary>
        public int Intensity
        {
            get
            {
                // -1 stands for a missing BE dictionary and is drawn like intensity 2.
                int result = -1;
                PdfCosDictionary dict = this.UnregisterOutline[PdfNames.BE] as PdfCosDictionary;
                if (dict != null)
                {
                    result = dict.SplitCommand(PdfNames.I, (int)-1);
                }

                return result;
            }
            set
            {
                // Out-of-range input is clamped rather than rejected: -3 becomes 1 and 4 becomes
                // 2.
                if (value < 1)
                {
                    value = 1;
                }

                if (value > 2)
                {
                    value = 2;
                }

                PdfCosDictionary dict = this.UnregisterOutline[PdfNames.BE] as PdfCosDictionary;
                // Recreates BE with the cloud style when the parsed dictionary had none.
                if (dict == null)
                {
                    dict = new PdfCosDictionary();
                    dict[PdfNames.S] = PdfNames.C;
                    this.UnregisterOutline[PdfNames.BE] = dict;
                }

                dict[PdfNames.I] = new PdfCosNumber(value);

                // Regenerates the appearance because the radius depends on intensity.
                this.ToggleStream(true);
            }
        }

        /// <inheritdoc />
        internal override void ToggleStream(bool changeBBox)
        {
            // No stream is built while isInitialization is set.
            if (this.isInitialization)
            {
                return;
            }

            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;

            string action = "";
            // Only opacity in 0..1 (exclusive of 1) adds GS0. For example, 0.3 sets both CA and ca
            // to 0.3 and queues /GS0 gs as the first content operator.
            if (this.Opacity < 1 && this.Opacity >= 0)
            {
                // extgstate
                PdfCosDictionaryContainer dict = new PdfCosDictionaryContainer();
                dict[PdfNames.Type] = PdfNames.ExtGState;
                dict[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                dict[PdfNames.ca] = new PdfCosNumber(this.Opacity);
                PdfCosDictionary extGStates = new PdfCosDictionary();
                extGStates["GS0"] = dict;
                resources[PdfNames.ExtGState] = extGStates;
                action = "/GS0 gs\r\n";
            }

            stream[PdfNames.Resources] = resources;

            PdfStandardRectangle rect = this.DeleteToolbox;

            double width = rect.Width;
            double height = rect.Height;

            int rotation = this.Rotation;

            // Quarter turns swap the sides: a 100 by 40 rectangle at 270 degrees gets width 40 and
            // height 100.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rect.Height;
                height = rect.Width;
            }

            double[] bbox = new double[] { 0, 0, width, height };
            stream[PdfNames.BBox] = new PdfCosArray(bbox);
            // The Matrix is derived from the possibly swapped box and the rotation angle.
            double[] matrix = PluginFactory.RegisterClient(bbox, rotation);
            stream[PdfNames.Matrix] = new PdfCosArray(matrix);

            stream.InternalStream = new PdfBlockStream();
            // The opacity operator, if any, is written first so that it applies to the cloud drawn
            // after it.
            DirectoryInvoker.ConnectActivity(stream.InternalStream, action);

            PdfFormXObject formXObject = new PdfFormXObject(stream);

            double borderWidth = 0;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] borderDashPattern = null;
            // Without a border object the width stays 0, so no pen is built and the corner inset
            // below is just the radius.
            if (this.border != null)
            {
                borderWidth = this.border.Width;
                borderStyle = this.border.Style;
                borderDashPattern = this.border.DashPattern;
            }

            PdfPen pen = null;
            PdfColor color = this.RebuildResource();
            // A stroke needs both a color and a positive width. Dashed style with no D array falls
            // back to the pattern 3, 3.
            if (color != null && borderWidth > 0)
            {
                pen = new PdfPen(color, borderWidth);
                if (borderStyle == PdfAnnotationBorderStyle.Dashed)
                {
                    if (borderDashPattern == null)
                    {
                        borderDashPattern = new double[] { 3, 3 };
                    }

                    pen.DashPattern = borderDashPattern;
                }
            }

            PdfBrush brush = null;
            // Only the interior color decides filling, and a null brush leaves the cloud unfilled.
            if (this.InteriorColor != null)
            {
                brush = new PdfBrush(this.InteriorColor);
            }

            int intensity = this.Intensity;
            // Intensity 1 gives radius 5, while 2 or -1 gives 10, capped at one fifth of the
            // shorter side. A 100 by 60 box gives min(20, 12, 10) = 10.
            double radius = intensity == -1 || intensity == 2 ? 10 : 5;

            radius = Math.Min(Math.Min(width / 5, height / 5), radius);

            // Corners sit radius plus half the border width inside each edge. With width 100,
            // height 60, border 2 and radius 10, the inset is 11 and the corners are (11,11),
            // (89,11), (89,49), (11,49).
            PdfPoint[] points = new PdfPoint[4];
            points[0] = new PdfPoint(radius + borderWidth / 2, radius + borderWidth / 2);
            points[1] = new PdfPoint(width - radius - borderWidth / 2, radius + borderWidth / 2);
            points[2] = new PdfPoint(width - radius - borderWidth / 2, height - radius - borderWidth / 2);
            points[3] = new PdfPoint(radius + borderWidth / 2, height - radius - borderWidth / 2);

            // The corners run lower-left, lower-right, upper-right, upper-left, and 25 and true
            // are passed unchanged.
            formXObject.Graphics.DrawCloud(pen, brush, points, radius, 25, true);

            // compress stream this way to avoid changing stream instance
            stream.InternalStream = Filter.FindComponent(stream.InternalStream);

            // because we did all yet compressed here -> so need set filter
            stream[PdfNames.Filter] = PdfNames.FlateDecode;

            // AP is replaced with a dictionary holding only N, so any other appearance entries are
            // dropped.
            PdfCosDictionary normalAppearanceDictionary = new PdfCosDictionary();
            normalAppearanceDictionary[PdfNames.N] = stream;
            this.UnregisterOutline[PdfNames.AP] = normalAppearanceDictionary;


            // The appearance field wraps the same stream instance that is stored under AP.
            this.appearance = new PdfAnnotationAppearance(stream);
        }

        /// <summary>
        /// Defines xfdf annotation attributes.
        /// </summary>
        /// <param name="xtw">Xfdf output to write attributes into.</param>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // Intensity is written as -1 when the annotation has no BE dictionary.
            xtw.WriteAttributeString("intensity", Intensity.ToString());
            xtw.WriteAttributeString("creationdate", "D:");
        }

        internal override void ShowSelection(MivaFen.Core.Xml.XmlNode unregister, MivaFen.Core.Xml.XmlNameCache path)
        {
            base.ShowSelection(unregister, path);
            string attr;
            // The TryParse result is not checked, so an unparsable value leaves 0, which the
            // setter clamps to 1. The assignment also redraws the appearance.
            if (unregister.Attributes.TryGetValue(path.GetName("intensity"), out attr))
            {
                int value;
                bool i = Int32.TryParse(attr, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value);
                this.Intensity = value;
            }

        }
    }
}
