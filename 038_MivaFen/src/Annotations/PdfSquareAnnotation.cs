/*
 * Models a PDF square (rectangle) annotation. It keeps the interior color and border settings in
 * the annotation's COS dictionary and turns them into a Form XObject appearance stream that draws
 * the rectangle. It also writes and reads the XFDF "square" element. The InteriorColor, Border and
 * Rect setters each call OnDataChanged(true). That method reads Rect, Rotation, Opacity, the
 * border color from GetBorderColor, the border width, style and dash, and InteriorColor, then
 * stores the new stream under AP/N and in the appearance field. It does nothing while
 * isInitialization is set, and Load assigns InteriorColor and Border through their setters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.Mac;
using System.Xml;
using System.Globalization;
namespace MivaFen.Annotations
{
    /// <summary>
    /// Contains the properties of an PDF rectangle annotation.
    /// </summary>
    public class PdfSquareAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Wraps the BS dictionary: the Border setter stores border.cosDictionary as the BS entry,
        /// so both refer to the same object. The field stays null when no BS entry exists, and the
        /// drawing code then treats the line width as 0.
        /// </summary>
        protected PdfAnnotationBorder border;
        /// <summary>
        /// Constructs PdfSquareAnnotation object.
        /// </summary>
        public PdfSquareAnnotation()
        {
            // A new annotation starts as a unit rectangle (0,0,1,1) with C set to RGB [1 0 0].
            dictionary[PdfNames.Subtype] = PdfNames.Square;
            dictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            dictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 }); //create red border by default
            annotationType = PdfAnnotationType.Square;
            // Builds an initial appearance so the annotation can be drawn before any property is
            // set.
            OnDataChanged(true);
        }

        /// <summary>
        /// Wraps an existing dictionary without rebuilding its appearance. A Border object is
        /// created only when a BS dictionary is present.
        /// </summary>
        internal PdfSquareAnnotation(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            annotationType = PdfAnnotationType.Square;
            PdfCosDictionary bsDictionary = cosDictionary[PdfNames.BS] as PdfCosDictionary;
            if (bsDictionary != null)
            {
                border = new PdfAnnotationBorder(bsDictionary);
                border.parent = this;
            }
        }

        /// <summary>
        /// Gets or sets the color with which the interior of the square is filled.
        /// Value null indicates that no filling should be done. Supported color spaces are: Gray, RGB and CMYK.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor pdfColor = null;
                // The length of the IC array picks the color space: 1 gives gray, 3 gives RGB and
                // 4 gives CMYK. Any other length returns null, the same as a missing IC entry.
                PdfCosArray icColorArray = dictionary[PdfNames.IC] as PdfCosArray;
                if (icColorArray != null)
                {
                    double[] colorComponents = icColorArray.ToDoubleArray();
                    switch (colorComponents.Length)
                    {
                        case 1:
                            pdfColor = new PdfGrayColor(colorComponents[0]);
                            break;
                        case 3:
                            // RGB components in the 0..1 range are scaled to bytes with rounding.
                            // For example, 0.5 gives 255*0.5+0.5 = 128.
                            pdfColor = new PdfRgbColor(
                                (byte)(255 * colorComponents[0] + 0.5),
                                (byte)(255 * colorComponents[1] + 0.5),
                                (byte)(255 * colorComponents[2] + 0.5));
                            break;
                        case 4:
                            pdfColor = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
                            break;
                    }
                }
                return pdfColor;
            }
            set
            {
                // The new value is compared with the color read back from IC, so assigning an
                // equal color does not rebuild the appearance.
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        // Other color spaces throw before the dictionary is touched, so IC keeps
                        // its previous value.
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("value", "Unsupported color space.");
                        }
                        double[] colorComponents = value.ColorComponents;
                        dictionary[PdfNames.IC] = new PdfCosArray(colorComponents);
                    }
                    else
                    {
                        // With IC set to null, the getter's "as" cast yields null and
                        // OnDataChanged paints no interior.
                        dictionary[PdfNames.IC] = null;
                    }
                    OnDataChanged(true);
                }
            }
        }

        /// <summary>
        /// Gets border and border effect of annotation.
        /// If set to null then border will be absent.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get
            {
                return border;
            }
            set
            {
                // Setting the border to null removes BS and rebuilds the appearance without a
                // border.
                border = value;
                if (border != null)
                {
                    dictionary[PdfNames.BS] = border.cosDictionary;
                    border.parent = this;
                    OnDataChanged(true);
                }
                else
                {
                    dictionary.Remove(PdfNames.BS);
                    OnDataChanged(true);
                }
            }
        }

        /// <summary>
        /// Overridden so that moving or resizing the annotation rebuilds the appearance, because
        /// BBox and the drawn rectangle depend on the rectangle's width and height.
        /// </summary>
        internal override PdfStandardRectangle Rect
        {
            get
            {
                return base.Rect;
            }
            set
            {
                base.Rect = value;
                OnDataChanged(true);
            }
        }

        internal override void OnDataChanged(bool regenerateAppearance)
        {
            // While the annotation is being initialized, changes only update the dictionary and no
            // appearance stream is built.
            if (isInitialization)
                return;

            PdfCosStream stream = new PdfCosStream();

            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1);
            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);
            PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
            resourcesDictionary[PdfNames.ProcSet] = procSetArray;
            string opacityOperand = "";
            // Only an opacity in [0,1) adds an ExtGState resource named pdfObject, with CA for
            // stroking and ca for nonstroking. For any other value the operand stays empty and the
            // stream starts with an empty write.
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer extGStateObject = new PdfCosDictionaryContainer();
                extGStateObject[PdfNames.Type] = PdfNames.ExtGState;
                extGStateObject[PdfNames.CA] = new PdfCosNumber(Opacity);
                extGStateObject[PdfNames.ca] = new PdfCosNumber(Opacity);
                PdfCosDictionary extGStateDictionary = new PdfCosDictionary();
                extGStateDictionary["pdfObject"] = extGStateObject;
                resourcesDictionary[PdfNames.ExtGState] = extGStateDictionary;
                opacityOperand = "/pdfObject gs";
            }
            stream[PdfNames.Resources] = resourcesDictionary;

            PdfStandardRectangle rect = Rect;
            double width = rect.Width;
            double height = rect.Height;
            int rotation = Rotation;
            // For quarter-turn rotations the box is built in the rotated frame. A 200x100
            // rectangle at 90 degrees gets BBox 0 0 100 200, and GetTransformationMatrix receives
            // that box together with the rotation.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rect.Height;
                height = rect.Width;
            }
            double[] bBox = new double[] { 0, 0, width, height };
            stream[PdfNames.BBox] = new PdfCosArray(bBox);
            double[] matrix = AppearanceStreamHelpers.GetTransformationMatrix(bBox, rotation);
            stream[PdfNames.Matrix] = new PdfCosArray(matrix);

            stream.InternalStream = new PdfBlockStream();
            stream.InternalStream.WriteOperator(opacityOperand);

            // Index 0 draws nothing, 1 "B" fills and strokes, 2 "s" closes and strokes, 3 "b"
            // closes, fills and strokes. The two blocks below build the index: a stroke adds 2 and a
            // fill adds 1, so the shape is painted only when a border is stroked.
            string[] operatorArray = new string[] { "", "B", "s", "b" };
            int lineTypeIndex = 0;
            double lineWidth = 0;
            PdfAnnotationBorderStyle lineStyle = PdfAnnotationBorderStyle.Solid;
            double[] dashPattern = null;

            if (border != null)
            {
                // Without a border, lineWidth stays 0, so no stroke color, no "w" operator and no
                // stroke index are written.
                lineWidth = border.Width;
                lineStyle = border.Style;
                dashPattern = border.DashPattern;
            }

            // For example, a border of width 2 with a color plus an interior color gives an index
            // of 2+1 = 3, so the path ends with "b".
            PdfColor strokePatternColor = GetBorderColor();
            if (strokePatternColor != null && lineWidth > 0)
            {
                // The stroke and interior color writes differ only in the final argument: true
                // here, false for the interior color.
                int nameId = strokePatternColor.AllocateReference(appearanceResources, 0);
                stream.InternalStream.WriteResourceOperator(appearanceResources, 0, nameId, true);
                lineTypeIndex = 2;
            }

            PdfColor interiorPatternColor = InteriorColor;
            if (interiorPatternColor != null)
            {
                int nameId = interiorPatternColor.AllocateReference(appearanceResources, 0);
                stream.InternalStream.WriteResourceOperator(appearanceResources, 0, nameId, false);
                lineTypeIndex += 1;
            }

            // A zero line width writes no "w", so the stream keeps the default line width.
            if (lineWidth > 0)
            {
                stream.InternalStream.WriteStreamOperator(new double[] { lineWidth });
                stream.InternalStream.WriteOperator("w");
            }

            if (lineStyle == PdfAnnotationBorderStyle.Dashed)
            {
                // Dashed borders without a pattern get dashes and gaps three times the line width.
                // Width 2 gives a [6 6] pattern with phase 0 before "d".
                if (dashPattern == null)
                {
                    dashPattern = new double[] { lineWidth * 3, lineWidth * 3 };
                }
                stream.InternalStream.WriteOperator("[");
                stream.InternalStream.WriteOperator(" ");
                stream.InternalStream.WriteStreamOperator(dashPattern);
                stream.InternalStream.WriteOperator("]");
                stream.InternalStream.WriteStreamOperator(new double[] { 0 });
                stream.InternalStream.WriteOperator("d");
            }

            // The rectangle is inset by half the line width so the stroke stays inside BBox. A
            // 100x50 box with width 4 gives "2 2 96 46 re", and the stroke reaches from 0 to 100
            // horizontally.
            stream.InternalStream.WriteStreamOperator(new double[] { lineWidth / 2, lineWidth / 2, width - lineWidth, height - lineWidth });
            stream.InternalStream.WriteOperator("re");

            // The painting operator is chosen by lineTypeIndex. Index 0 appends only a space, so
            // the path is built but not painted.
            stream.InternalStream.WriteOperator(operatorArray[lineTypeIndex] + " ");

            // Compresses the content through Filter.ApplyFilters, and FlateDecode is declared as
            // the stream's Filter.
            stream.InternalStream = Filter.ApplyFilters(stream.InternalStream);
            stream[PdfNames.Filter] = PdfNames.FlateDecode;
            // A new AP dictionary holding only N replaces any previous AP entry, so earlier
            // appearance states are not kept.
            PdfCosDictionary streamAPDictionary = new PdfCosDictionary();
            streamAPDictionary[PdfNames.N] = stream;
            dictionary[PdfNames.AP] = streamAPDictionary;

            // The appearance field wraps the same stream object that was stored under AP/N.
            appearance = new PdfAnnotationAppearance(stream);
        }

        // Write annotation in proper format
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("square");
            return true;
        }

        //Write square attributes for XFDF format
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            // Common markup attributes are written first, then the attributes specific to the
            // square.
            base.WriteXFDFAttributes(xtw);

            PdfColor interiorColor = this.InteriorColor;
            if (interiorColor != null)
            {
                // Interior colors in any supported space are converted to RGB before being written
                // as hex.
                xtw.WriteAttributeString("interior-color", interiorColor.ToRgbColor().ToHexString());
            }

            // Border attributes are written only when a Border object exists. The width uses the
            // invariant culture, so 1.5 is written as "1.5" and not "1,5".
            if (border != null)
            {
                PdfColor color = border.Color;
                if (color != null)
                {
                    xtw.WriteAttributeString("color", color.ToRgbColor().ToHexString());
                }

                xtw.WriteAttributeString("width",
                    string.Format(CultureInfo.InvariantCulture, "{0}", border.Width));

                double[] dashPattern = border.DashPattern;
                if (dashPattern != null)
                {
                    // Each dash value is followed by a comma, so [3, 2] becomes "3,2,". Load
                    // splits with RemoveEmptyEntries, so the trailing empty item is dropped.
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < dashPattern.Length; i++)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0},", dashPattern[i]);
                    }
                    xtw.WriteAttributeString("dashes", sb.ToString());
                }

                bool effectDefinedFlag = false;

                PdfCosDictionary cosDictionary = dictionary[PdfNames.BE] as PdfCosDictionary;
                if (cosDictionary != null)
                {
                    effectDefinedFlag = cosDictionary.GetIntValue(PdfNames.I, -1) > 0;
                }

                if (!effectDefinedFlag)
                {
                    xtw.WriteAttributeString("style", border.Style.ToString().ToLower());
                }
            }
        }

        internal override void Load(XmlNode xmlNode, XmlNameCache xmlNameCache)
        {
            // The base class loads the common markup attributes before the square-specific ones
            // are read.
            base.Load(xmlNode, xmlNameCache);

            string interiorColorString;
            if (xmlNode.Attributes.TryGetValue(xmlNameCache.GetName("interior-color"), out interiorColorString))
            {
                // Assigning through the setter stores IC and rebuilds the appearance, unless the
                // annotation is still initializing.
                InteriorColor = PdfRgbColor.Parse(interiorColorString);
            }

            // A fresh border is always installed, even when no border attribute is present, so
            // after Load the BS entry exists. The later Border.X assignments modify this same
            // object.
            Border = new PdfAnnotationBorder();

            string colorString;
            if (xmlNode.Attributes.TryGetValue(xmlNameCache.GetName("color"), out colorString))
            {
                Border.Color = PdfRgbColor.Parse(colorString);
            }

            string widthString;
            if (xmlNode.Attributes.TryGetValue(xmlNameCache.GetName("width"), out widthString))
            {
                double width;
                // A width that fails to parse leaves width at 0. OnDataChanged then draws no
                // stroke.
                bool temp = double.TryParse(widthString, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                Border.Width = width;
            }

            string dashesString;
            if (xmlNode.Attributes.TryGetValue(xmlNameCache.GetName("dashes"), out dashesString))
            {
                // For "3,2," the split gives ["3","2"], and entries that fail to parse become 0 in
                // dashesArray.
                string[] dashesTextArray = dashesString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                double[] dashesArray = new double[dashesTextArray.Length];
                for (int i = 0; i < dashesTextArray.Length; i++)
                {
                    bool temp = double.TryParse(dashesTextArray[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashesArray[i]);
                }
                Border.DashPattern = dashesArray;
            }

            string styleString;
            bool temp2 = xmlNode.Attributes.TryGetValue(xmlNameCache.GetName("style"), out styleString);
            // A missing style attribute leaves styleString null. Null and unrecognized values
            // match no case, so Border.Style is not assigned here.
            switch (styleString)
            {
                case "solid":
                    Border.Style = PdfAnnotationBorderStyle.Solid;
                    break;
                case "dashed":
                    Border.Style = PdfAnnotationBorderStyle.Dashed;
                    break;
                case "bevelled":
                    Border.Style = PdfAnnotationBorderStyle.Beveled;
                    break;
                case "inset":
                    Border.Style = PdfAnnotationBorderStyle.Inset;
                    break;
                case "underline":
                    Border.Style = PdfAnnotationBorderStyle.Underline;
                    break;
            }
        }
    }
}
