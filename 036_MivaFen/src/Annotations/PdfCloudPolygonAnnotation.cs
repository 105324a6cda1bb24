/*
 * Draws a cloud-edged polygon annotation. The BE dictionary holds the cloud style and intensity,
 * and every intensity change rebuilds the appearance. ToggleStream builds a fresh Form XObject
 * from the annotation rectangle, rotation, opacity, border and interior color. It draws the vertex
 * list as a cloud through DrawCloud, compresses the content and installs it as the normal
 * appearance under AP. The creating constructor sets up BE and builds a first appearance, while
 * the parsing constructor leaves the stored appearance alone.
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
    /// Represents cloud polygon annotation.
    /// </summary>
    public class PdfCloudPolygonAnnotation : PdfPolygonAnnotation
    {
        /// <summary>
        /// Initializes new instance of the PdfCloudPolygonAnnotation class.
        /// </summary>
        public PdfCloudPolygonAnnotation()
        {
            this.annotationType = PdfAnnotationType.CloudPolygon;
            PdfCosDictionary dict = new PdfCosDictionary();
            // BE with style C and intensity 2 selects the stronger cloud, which ToggleStream turns
            // into a radius of 10.
            dict[PdfNames.S] = PdfNames.C;
            dict[PdfNames.I] = new PdfCosNumber(2);
            this.UnregisterOutline[PdfNames.BE] = dict;
            this.UnregisterOutline[PdfNames.IT] = new PdfCosName("PolygonCloud");

            // Both constructors set padding to 15, so new and parsed instances agree.
            this.padding = 15;

            // Builds the appearance immediately, so a new annotation has an AP entry before any
            // property is set.
            this.ToggleStream(true);
        }

        /// <summary>
        /// Initializes new instance of the PdfCloudPolygonAnnotation class. This constructor is used when parsing the document.
        /// </summary>
        /// <param name="dictionary">Annotation dictionary.</param>
        internal PdfCloudPolygonAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            // There is no ToggleStream call here. A parsed annotation keeps its stored appearance
            // until setting Intensity regenerates it.
            this.annotationType = PdfAnnotationType.CloudPolygon;
            this.padding = 15;
        }

        /// <summary>
        /// Intensity value of the cloud annotation. Possible values are 1 or 2.
        /// </summary>
        public int Intensity
        {
            get
            {
                // -1 signals that there is no BE dictionary, and ToggleStream draws it like
                // intensity 2.
                int result = -1;
                PdfCosDictionary dict = this.UnregisterOutline[PdfNames.BE] as PdfCosDictionary;
                if (dict != null)
                {
                    result = dict.SplitCommand(PdfNames.I, (int) -1);
                }

                return result;
            }
            set
            {
                // Clamps to the 1–2 range instead of rejecting input: 0 becomes 1 and 7 becomes 2.
                if (value < 1)
                {
                    value = 1;
                }

                if (value > 2)
                {
                    value = 2;
                }

                PdfCosDictionary dict = this.UnregisterOutline[PdfNames.BE] as PdfCosDictionary;
                // A parsed annotation may lack BE. It is created here with the cloud style so the
                // intensity has a place to be stored.
                if (dict == null)
                {
                    dict = new PdfCosDictionary();
                    dict[PdfNames.S] = PdfNames.C;
                    this.UnregisterOutline[PdfNames.BE] = dict;
                }

                dict[PdfNames.I] = new PdfCosNumber(value);

                // Redraws on every change because the cloud radius depends on intensity.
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
            // Only a partial opacity gets a graphics state. For example, 0.5 writes CA and ca of
            // 0.5 under GS0 and prefixes the content with /GS0 gs, while 1 or a value outside 0..1
            // adds nothing.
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
            // The content stream is created before the rotation check because that branch appends
            // to it.
            stream.InternalStream = new PdfBlockStream();
            DirectoryInvoker.ConnectActivity(stream.InternalStream, action);

            PdfStandardRectangle rect = this.DeleteToolbox;

            double width = rect.Width;
            double height = rect.Height;

            int rotation = this.Rotation;

            // Quarter turns swap the box sides, so a 100 by 40 rectangle at 90 degrees gets width
            // 40 and height 100.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rect.Height;
                height = rect.Width;

                // After the swap, x is rect.Width / rect.Height and y is its inverse. For 100 by
                // 40 that gives x = 2.5 and y = 0.4, passed as {0.4, 0, 0, 2.5}.
                double x = rect.Width / width;
                double y = rect.Height / height;
                DirectoryInvoker.RegisterClient(stream.InternalStream, new double[] { y, 0, 0, x });
                DirectoryInvoker.ConnectActivity(stream.InternalStream, "q /GS0 gs Q\r\n");
            }

            // The BBox starts at the origin, so drawing coordinates are relative to the
            // rectangle's lower-left corner. The Matrix is derived from this box and the rotation.
            double[] bbox = new double[] { 0, 0, width, height };
            stream[PdfNames.BBox] = new PdfCosArray(bbox);
            double[] matrix = PluginFactory.RegisterClient(bbox, rotation);
            stream[PdfNames.Matrix] = new PdfCosArray(matrix);

            PdfFormXObject formXObject = new PdfFormXObject(stream);
            formXObject.AllocateAssistant();

            double borderWidth = 0;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] borderDashPattern = null;
            // Without a border object the width stays 0, so no pen is built and the cloud is not
            // stroked.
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

            // Missing or empty Vertices leave the form holding only the state operators, so no
            // cloud is drawn.
            PdfCosArray vertices = this.UnregisterOutline[PdfNames.Vertices] as PdfCosArray;
            if (vertices != null)
            {
                if (vertices.Length > 0)
                {
                    double[] values = vertices.ExtractCommand();

                    int intensity = this.Intensity;
                    // Intensity 1 gives radius 5, while 2 or the -1 from a missing BE gives 10.
                    // The cap of one fifth of the shorter side then applies, so a 30 by 200 box
                    // gives min(6, 40, 10) = 6.
                    double radius = intensity == -1 || intensity == 2 ? 10 : 5;

                    radius = Math.Min(Math.Min(width / 5, height / 5), radius);

                    // Vertices are flat x,y pairs, and an odd count drops the last value. Each
                    // point is shifted by the lower-left corner and flipped vertically: with LLX
                    // 100, LLY 200 and height 50, (120, 210) becomes (20, 40).
                    PdfPoint[] points = new PdfPoint[values.Length / 2];
                    for (int i = 0; i < points.Length; i++)
                    {
                        points[i] = new PdfPoint(values[2 * i] - rect.LLX, height - (values[2 * i + 1] - rect.LLY));
                    }

                    // Draws the converted points as a cloud with the capped radius. 25 and true
                    // are passed unchanged on every call.
                    formXObject.Graphics.DrawCloud(pen, brush, points, radius, 25, true);
                }
            }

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
            xtw.WriteAttributeString("date", "D:");
        }

        internal override void ShowSelection(MivaFen.Core.Xml.XmlNode unregister, MivaFen.Core.Xml.XmlNameCache path)
        {
            base.ShowSelection(unregister, path);
            string attr;
            // A value that fails to parse leaves 0, which the setter clamps to 1. Assigning
            // through Intensity also redraws the appearance.
            if (unregister.Attributes.TryGetValue(path.GetName("intensity"), out attr))
            {
                int value;
                Int32.TryParse(attr, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value);
                this.Intensity = value;
            }

        }
    }
}
