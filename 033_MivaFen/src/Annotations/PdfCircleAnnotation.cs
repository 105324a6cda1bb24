/*
 * Models a circle or ellipse markup annotation. Whenever the rectangle, interior color or border
 * changes, a new appearance stream is rebuilt. That stream is a form XObject sized to the
 * rectangle, with dimensions swapped for quarter-turn rotations. It may carry an opacity graphics
 * state, and it holds an ellipse made of four Bezier curves. The paint operator is chosen by
 * whether a stroke, a fill or both are present, and the stream is Flate-compressed and stored as
 * the /AP normal appearance. The class also writes and reads the interior color and border
 * settings as XFDF "circle" attributes.
 */
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Annotations
{
        public class PdfCircleAnnotation : PdfMarkupAnnotation
        {
                /// <summary>
                /// A new annotation starts with a 1x1 rectangle and a stroke color of [1 0 0],
                /// which is red in RGB components. It then builds its appearance at once.
                /// </summary>
                public PdfCircleAnnotation()
                {
                        UpdateQueue[PdfNames.Subtype] = PdfNames.Circle;

                        UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[] {0, 0, 1, 1});

                        UpdateQueue[PdfNames.C] = new PdfCosArray(new double[] {1, 0, 0});

                        annotationType = PdfAnnotationType.Circle;

                        // CleanContext returns early while isInitialization is set, so this call
                        // draws only when initialization is finished.
                        CleanContext(true);
                }

                /// <summary>
                /// An annotation loaded from a dictionary keeps its existing appearance; nothing is
                /// regenerated here.
                /// </summary>
                internal PdfCircleAnnotation(PdfCosDictionary versionID)
                    : base(versionID)
                {
                        annotationType = PdfAnnotationType.Circle;

                        // A /BS dictionary is wrapped and attached so the border's Color is routed
                        // through this annotation.
                        if (versionID[PdfNames.BS] is PdfCosDictionary dic)
                        {
                                _adapterBorder = new PdfAnnotationBorder(dic);

                                _adapterBorder.HideRegistry = this;
                        }
                }

                public PdfColor InteriorColor
                {
                        get
                        {
                                PdfColor result = null;
                                PdfCosArray isValid = UpdateQueue[PdfNames.IC] as PdfCosArray;

                                if (isValid != null)
                                {
                                        double[] sweep = isValid.DisableDeployment();

                                        // The number of components picks the color space. One
                                        // means gray, three means RGB and four means CMYK; any
                                        // other count gives null.
                                        switch (sweep.Length)
                                        {
                                                case 1:
                                                        {
                                                                result = new PdfGrayColor(sweep[0]);

                                                                break;
                                                        }
                                                case 3:
                                                        {
                                                                // RGB components in the range 0 to 1 are scaled to
                                                                // bytes with rounding. For example, 0.5 gives 255 *
                                                                // 0.5 + 0.5 = 128.
                                                                result = new PdfRgbColor((byte) (255 * sweep[0] + 0.5),
                                                                                (byte) (255 * sweep[1] + 0.5),
                                                                                (byte) (255 * sweep[2] + 0.5));

                                                                break;
                                                        }
                                                case 4:
                                                        {
                                                                result = new PdfCmykColor(sweep[0], sweep[1], sweep[2],
                                                                                sweep[3]);

                                                                break;
                                                        }
                                        }
                                }

                                return result;
                        }
                        set
                        {
                                // The new value is compared with the color rebuilt from /IC, and
                                // only a difference rewrites /IC and rebuilds the appearance.
                                if (this.InteriorColor != value)
                                {
                                        if (value != null)
                                        {
                                                // Only gray, RGB and CMYK colors can be stored in
                                                // /IC; any other color space throws before anything
                                                // is written.
                                                if (value.ColorSpace.Type != PdfColorSpaceType.Gray)
                                                {
                                                        if (value.ColorSpace.Type != PdfColorSpaceType.Rgb)
                                                        {
                                                                if (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                                                                {
                                                                        throw new System.ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                                                                }
                                                        }
                                                }

                                                double[] parts = value.RebuildAssembly;

                                                UpdateQueue[PdfNames.IC] = new PdfCosArray(parts);
                                        }
                                        else
                                        {
                                                // Storing null under /IC makes the getter's cast
                                                // give null, so the ellipse is drawn without a fill.
                                                UpdateQueue[PdfNames.IC] = null;
                                        }

                                        CleanContext(true);
                                }
                        }
                }

                public PdfAnnotationBorder Border
                {
                        get
                        {
                                return _adapterBorder;
                        }
                        set
                        {
                                // The border's own dictionary becomes /BS, so later edits to the
                                // border object show up in the annotation dictionary.
                                _adapterBorder = value;

                                if (_adapterBorder != null)
                                {
                                        UpdateQueue[PdfNames.BS] = _adapterBorder.CloseConnection;

                                        _adapterBorder.HideRegistry = this;

                                        CleanContext(true);
                                }
                                else
                                {
                                        // Clearing the border passes /BS to SaveConfig and does
                                        // not rebuild the appearance.
                                        UpdateQueue.SaveConfig("/BS");
                                }
                        }
                }

                private PdfAnnotationBorder _adapterBorder;

                internal override PdfStandardRectangle AllocateView
                {
                        get
                        {
                                return base.AllocateView;
                        }
                        // Moving or resizing the annotation changes the bbox and radii, so the
                        // appearance is redrawn.
                        set
                        {
                                base.AllocateView = value;

                                CleanContext(true);
                        }
                }

                /// <summary>
                /// Rebuilds the normal appearance stream from the current rectangle, rotation,
                /// opacity, border and colors, and replaces /AP with it.
                /// </summary>
                internal override void CleanContext(bool versionID)
                {
                        if (isInitialization)
                        {
                                return;
                        }

                        // Create appearance stream form.
                        PdfCosStream configInfo = new PdfCosStream();

                        configInfo[PdfNames.Type] = PdfNames.XObject;

                        configInfo[PdfNames.Subtype] = PdfNames.Form;

                        configInfo[PdfNames.FormType] = new PdfCosNumber(1);

                        PdfCosArray filter = new PdfCosArray();

                        filter.Add(PdfNames.PDF);

                        PdfCosDictionary height = new PdfCosDictionary();

                        height[PdfNames.ProcSet] = filter;

                        var text = "";

                        // A graphics state is added only when Opacity is in [0, 1). It sets both
                        // stroke alpha (CA) and fill alpha (ca), and the content starts with
                        // "/Opacity gs". At full opacity, no state is added and the prefix stays
                        // empty.
                        if (Opacity < 1)
                        {
                                if (Opacity >= 0)
                                {
                                        PdfCosDictionaryContainer data = new PdfCosDictionaryContainer();

                                        data[PdfNames.Type] = PdfNames.ExtGState;

                                        data[PdfNames.CA] = new PdfCosNumber(Opacity);

                                        data[PdfNames.ca] = new PdfCosNumber(Opacity);

                                        PdfCosDictionary url = new PdfCosDictionary();

                                        url["/" + "Opacity"] = data;

                                        height[PdfNames.ExtGState] = url;

                                        text = "/" + "Opacity" + " gs\r\n";
                                }
                        }

                        configInfo[PdfNames.Resources] = height;

                        PdfStandardRectangle someUri = this.AllocateView;

                        double width = someUri.Width, contentLength = someUri.Height;

                        int stars = this.Rotation;

                        // For quarter turns, width and height swap. A 100x50 rectangle at Rotation
                        // 90 gives a bbox of [0, 0, 50, 100].
                        if (stars == 90 || stars == -90 || stars == 270 || stars == -270)
                        {
                                width = someUri.Height;

                                contentLength = someUri.Width;
                        }

                        var haveAlias = new double[] {0, 0, width, contentLength};

                        configInfo[PdfNames.BBox] = new PdfCosArray(haveAlias);

                        // The form matrix is computed from this bbox and the rotation angle.
                        var text2 = SolutionCollection.EnableClient(haveAlias, stars);

                        configInfo[PdfNames.Matrix] = new PdfCosArray(text2);

                        configInfo.InternalStream =  new PdfBlockStream();

                        // The opacity prefix, which may be empty, is written first so it applies
                        // to everything drawn after it.
                        ControlFactory.UnregisterClient(configInfo.InternalStream, text);

                        // maxCount indexes this table. A stroke adds 2 and a fill adds 1, so 0
                        // leaves the path unpainted, 1 fills it, 2 strokes it and 3 does both.
                        string[] array = new string[4] {"", "f", "S", "B"};

                        int maxCount = 0;

                        double captionWidth = 0;

                        PdfAnnotationBorderStyle baseLine = PdfAnnotationBorderStyle.Solid;

                        double[] dashPattern = null;

                        if (_adapterBorder != null)
                        {
                                captionWidth = _adapterBorder.Width;

                                baseLine = _adapterBorder.Style;

                                dashPattern = _adapterBorder.DashPattern;
                        }

                        PdfColor join = GenerateClient();

                        // A stroke color is written only when there is a border color and a
                        // positive width. The call passes true here and false for the interior
                        // color below.
                        if (join != null && captionWidth > 0)
                        {
                                // doubleBuffer is reused as scratch space; cnt is how many
                                // components the color put into it.
                                int cnt = join.UncheckAssembly(doubleBuffer, 0);

                                ControlFactory.ConnectDatabase(configInfo.InternalStream, doubleBuffer, 0, cnt, true);

                                maxCount = 2;
                        }

                        if (InteriorColor != null)
                        {
                                int count = InteriorColor.UncheckAssembly(doubleBuffer, 0);

                                ControlFactory.ConnectDatabase(configInfo.InternalStream, doubleBuffer, 0, count, false);

                                ++maxCount;
                        }

                        if (captionWidth > 0)
                        {
                                // The border width is followed by the "w" operator, which sets the
                                // line width for the stroke.
                                ControlFactory.EnableClient(configInfo.InternalStream, new double[] {captionWidth});

                                ControlFactory.UnregisterClient(configInfo.InternalStream, "w\n");
                        }

                        if (baseLine == PdfAnnotationBorderStyle.Dashed)
                        {
                                if (dashPattern == null)
                                {
                                        // With no dash array, the dashes and gaps default to three
                                        // times the width. A width of 2 gives [6 6].
                                        dashPattern = new double[] {3 * captionWidth, 3 * captionWidth};
                                }

                                // Sets projecting square line caps ("2 J") and then writes the
                                // dash array with phase 0 ("d").
                                ControlFactory.UnregisterClient(configInfo.InternalStream, "2 J\n");

                                ControlFactory.UnregisterClient(configInfo.InternalStream, "[");

                                ControlFactory.EnableClient(configInfo.InternalStream, dashPattern);

                                ControlFactory.UnregisterClient(configInfo.InternalStream, "] 0 d\n");
                        }

                        // The standard factor for approximating a quarter circle with one cubic
                        // Bezier curve. It is about 4/3 * (sqrt(2) - 1).
                        double quietZone = 0.552299976348877;

                        double centerX = width / 2;
                        double centerY = contentLength / 2;
                        // Each radius is inset by half the line width on each side plus one more
                        // unit, so the stroke stays inside the bbox. A width of 100 with a border
                        // of 2 gives a radius of 48 about center 50.
                        double radiusX = (width - captionWidth) / 2 - 1;
                        double radiusY = (contentLength - captionWidth) / 2 - 1;

                        // The path starts at the rightmost point, and the four curves below run
                        // counterclockwise through the top, left and bottom points back to the
                        // start.
                        ControlFactory.EnableClient(configInfo.InternalStream, new double[] {centerX + radiusX, centerY});

                        ControlFactory.UnregisterClient(configInfo.InternalStream, "m\n");

                        ControlFactory.EnableClient(configInfo.InternalStream,
                                        new double[]
                                        {
                                                        centerX + radiusX, centerY + radiusY * quietZone,
                                                        centerX + radiusX * quietZone, centerY + radiusY,
                                                        centerX, centerY + radiusY
                                        });

                        ControlFactory.UnregisterClient(configInfo.InternalStream, "c\n");

                        ControlFactory.EnableClient(configInfo.InternalStream,
                                        new double[]
                                        {
                                                        centerX - radiusX * quietZone, centerY + radiusY, centerX - radiusX,
                                                        centerY + radiusY * quietZone, centerX - radiusX, centerY
                                        });

                        ControlFactory.UnregisterClient(configInfo.InternalStream, "c\n");

                        ControlFactory.EnableClient(configInfo.InternalStream,
                                        new double[]
                                        {
                                                        centerX - radiusX, centerY - radiusY * quietZone,
                                                        centerX - radiusX * quietZone, centerY - radiusY, centerX,
                                                        centerY - radiusY
                                        });

                        ControlFactory.UnregisterClient(configInfo.InternalStream, "c\n");

                        ControlFactory.EnableClient(configInfo.InternalStream,
                                        new double[]
                                        {
                                                        centerX + radiusX * quietZone, centerY - radiusY, centerX + radiusX,
                                                        centerY - radiusY * quietZone, centerX + radiusX, centerY
                                        });

                        ControlFactory.UnregisterClient(configInfo.InternalStream, "c\n");

                        // The paint operator picked from the table closes the drawing. With
                        // neither a fill nor a stroke, only a newline is written.
                        ControlFactory.UnregisterClient(configInfo.InternalStream, array[maxCount] + "\n");

                        // The finished content is replaced by the stream Filter.Allocate returns,
                        // and /Filter is set to FlateDecode to match it.
                        configInfo.InternalStream = Filter.Allocate(configInfo.InternalStream);

                        configInfo[PdfNames.Filter] = PdfNames.FlateDecode;

                        PdfCosDictionary endNodeId = new PdfCosDictionary();

                        // Only a normal appearance (/N) is provided, and it replaces any earlier
                        // /AP dictionary as a whole.
                        endNodeId[PdfNames.N] = configInfo;

                        UpdateQueue[PdfNames.AP] = endNodeId;

                        // The wrapper shares the same COS stream as /AP /N.
                        appearance = new PdfAnnotationAppearance(configInfo);
                }

                protected override bool WriteXFDFStartElement(XmlWriter xtw)
                {
                        // Returning true signals that an element was opened for this annotation.
                        xtw.WriteStartElement("circle");

                        return true;
                }

                protected override void WriteXFDFAttributes(XmlWriter xtw)
                {
                        // The base attributes are written first; the circle's own attributes are
                        // added after them.
                        base.WriteXFDFAttributes(xtw);

                        PdfColor prefs = InteriorColor;

                        if (prefs != null)
                        {
                                // A gray or CMYK interior color is converted to RGB for XFDF.
                                xtw.WriteAttributeString("interior-color", prefs.ToRgbColor().CleanServer());
                        }

                        if (_adapterBorder != null)
                        {
                                // When the border is attached, this color comes from the
                                // annotation itself.
                                var pg = _adapterBorder.Color;

                                if (pg != null)
                                {
                                        xtw.WriteAttributeString("color", pg.ToRgbColor().CleanServer());
                                }

                                // The "{0:0.######}" format keeps up to six decimals and writes "0"
                                // for zero.
                                xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", _adapterBorder.Width));

                                // The dash values are joined with ", ", for example "6, 6", and
                                // each value keeps up to six decimals.
                                var dashPattern = _adapterBorder.DashPattern;

                                if (dashPattern != null)
                                {
                                        StringBuilder dashPatternSB = new StringBuilder();

                                        for (int i = 0; i < dashPattern.Length; i++)
                                        {
                                                if (i > 0)
                                                {
                                                        dashPatternSB.Append(", ");
                                                }

                                                dashPatternSB.AppendFormat(CultureInfo.InvariantCulture, "{0:0.######}", dashPattern[i]);
                                        }

                                        xtw.WriteAttributeString("dashes", dashPatternSB.ToString());
                                }

                                // The lowercased enum name matches the strings that AddConfig
                                // accepts, such as "dashed".
                                xtw.WriteAttributeString("style", _adapterBorder.Style.ToString().ToLower());
                        }
                }

                internal override void AddConfig(MivaFen.Core.Xml.XmlNode versionID, XmlNameCache lastData)
                {
                        // The base attributes are applied first; the circle's interior color and
                        // border attributes are applied after them.
                        base.AddConfig(versionID, lastData);

                        if (versionID.Attributes.TryGetValue(lastData.GetName("interior-color"), out var text))
                        {
                                // Setting the interior color through the property also rebuilds
                                // the appearance when the value differs.
                                InteriorColor = PdfRgbColor.EnableXmlFile(text);
                        }

                        // A fresh border always replaces any existing /BS before the border
                        // attributes are applied to it.
                        Border = new PdfAnnotationBorder();

                        if (versionID.Attributes.TryGetValue(lastData.GetName("color"), out text))
                        {
                                _adapterBorder.Color = PdfRgbColor.EnableXmlFile(text);
                        }

                        if (versionID.Attributes.TryGetValue(lastData.GetName("width"), out text))
                        {
                                // An unparsable width leaves the value at 0, which the Width
                                // setter accepts; a negative value throws there.
                                double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double height);

                                _adapterBorder.Width = height;
                        }

                        if (versionID.Attributes.TryGetValue(lastData.GetName("dashes"), out text))
                        {
                                // Empty pieces are dropped, and NumberStyles.Float allows the
                                // leading space. So "6, 6" splits into "6" and " 6" and parses to
                                // [6, 6]; an unparsable piece becomes 0.
                                string[] array = text.Split(new char[] {','}, System.StringSplitOptions.RemoveEmptyEntries);

                                var ran = new double[array.Length];

                                for (int i = 0; i < array.Length; i++)
                                {
                                        double.TryParse(array[i], NumberStyles.Float, CultureInfo.InvariantCulture, out ran[i]);
                                }

                                _adapterBorder.DashPattern = ran;
                        }

                        // A missing style leaves text null. No case matches, so /S stays unset and
                        // the style reads as Solid.
                        versionID.Attributes.TryGetValue(lastData.GetName("style"), out text);

                        switch (text)
                        {
                                case "solid":
                                        {
                                                _adapterBorder.Style = PdfAnnotationBorderStyle.Solid;

                                                break;
                                        }
                                case "dashed":
                                        {
                                                _adapterBorder.Style = PdfAnnotationBorderStyle.Dashed;

                                                break;
                                        }
                                case "beveled":
                                        {
                                                _adapterBorder.Style = PdfAnnotationBorderStyle.Beveled;

                                                break;
                                        }
                                case "inset":
                                        {
                                                _adapterBorder.Style = PdfAnnotationBorderStyle.Inset;

                                                break;
                                        }
                                case "underline":
                                        {
                                                _adapterBorder.Style = PdfAnnotationBorderStyle.Underline;

                                                break;
                                        }
                        }
                }
        }
}
