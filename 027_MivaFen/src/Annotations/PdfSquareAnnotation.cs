/*
 * Models a PDF square (rectangle) annotation: it reads and writes its interior color and border
 * style in the annotation dictionary (DetachIcon) and rebuilds a Form XObject appearance stream
 * whenever geometry, color or border change. Each setter that alters what is drawn ends by calling
 * ToggleAssembly, which regenerates the content from the current Opacity, ResolveQueue bounds,
 * Rotation, border and colors. ToggleAssembly stores the result as the /AP /N entry and in the
 * appearance field. WriteXFDFAttributes and UnregisterActivator carry the same data to and from
 * XFDF "square" elements, using matching lowercase style names.
 */
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Actions;
using MivaFen.Mono;
using System;
using System.Text;
using System.Globalization;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a square (or rectangle) annotation.
    /// </summary>
    public class PdfSquareAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Border style of the annotation.
        /// </summary>
        protected PdfAnnotationBorder border;

        /// <summary>
        /// Creates new instance of square (rectangle) annotation.
        /// </summary>
        public PdfSquareAnnotation()
        {
            // Default values for a new annotation: a 1×1 rectangle at the origin and a
            // three-component /C array (1 0 0), which PDF reads as red in DeviceRGB.
            DetachIcon[PdfNames.Subtype] = PdfNames.Square;
            DetachIcon[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
            DetachIcon[PdfNames.C] = new PdfCosArray(1, 0, 0);       
            this.annotationType = PdfAnnotationType.Square;
            // Builds the initial appearance so a new annotation is drawable before any property is
            // set.
            this.ToggleAssembly(true);
        }

        /// <summary>
        /// Wraps an existing annotation dictionary; no appearance is rebuilt here, so an existing
        /// /AP stays until a setter changes something.
        /// </summary>
        internal PdfSquareAnnotation(PdfCosDictionary syncObjectHandle)
            : base(syncObjectHandle)
        {
            this.annotationType = PdfAnnotationType.Square;
            PdfCosDictionary borderDictionary = syncObjectHandle[PdfNames.BS] as PdfCosDictionary;

            if (borderDictionary != null)
            {
                this.border = new PdfAnnotationBorder(borderDictionary);
                // Links the border back to this annotation through AddOutline, as the Border
                // setter also does.
                this.border.AddOutline = this;
            }
        }

        /// <summary>
        /// Interior color of the annotation.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor result = null;
                PdfCosArray array = DetachIcon[PdfNames.IC] as PdfCosArray;

                if (array != null)
                {
                    double[] doubles = array.UnregisterSymbol();

                    // The component count selects the color type; any count other than 1, 3 or 4
                    // leaves the result null.
                    switch (doubles.Length)
                    {
                        case 1:

                            result = new PdfGrayColor(doubles[0]);
                            break;

                        case 3:

                            // Components are scaled from 0–1 to 0–255 and rounded by adding 0.5
                            // before truncation, e.g. 0.5 gives 127.5 + 0.5 = 128.
                            result = new PdfRgbColor((byte)((255 * doubles[0]) + 0.5), (byte)((255 * doubles[1]) + 0.5), (byte)((255 * doubles[2]) + 0.5));
                            break;

                        case 4:

                            result = new PdfCmykColor(doubles[0], doubles[1], doubles[2], doubles[3]);
                            break;
                    }
                }

                return result;
            }
            set
            {
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        // Only Gray, RGB and CMYK have component layouts the getter can read back,
                        // so other color spaces are rejected.
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("value", "Only \"Gray\", \"RGB\", \"CMYK\" Color types are allowed.");
                        }

                        // The color's ListBuilder components become the /IC array, so the getter
                        // picks the color type from their count.
                        double[] doubles = value.ListBuilder;
                        this.DetachIcon[PdfNames.IC] = new PdfCosArray(doubles);
                    }
                    else
                    {
                        // Assigning null clears the /IC entry, so the getter returns null and the
                        // appearance gets no fill.
                        this.DetachIcon[PdfNames.IC] = null;
                    }

                    // Rebuilds the appearance so the new fill shows; this runs only when the value
                    // differed from the current one.
                    this.ToggleAssembly(true);
                }
            }
        }

        /// <summary>
        /// Border style of the annotation.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get { return this.border; }
            set
            {
                this.border = value;

                // A non-null border is written to /BS and the appearance is regenerated.
                if (this.border != null)
                {
                    this.DetachIcon[PdfNames.BS] = this.border.DeployDatabase;
                    this.border.AddOutline = this;
                    this.ToggleAssembly(true);
                }
                else
                {
                   // Unlike the branch above, this path does not call ToggleAssembly.
                   this.DetachIcon.FindDeployment("BS");
                }
            }
        }

        internal override PdfStandardRectangle ResolveQueue
        {
            get
            {
                return base.ResolveQueue;
            }
            set
            {
                // The bounds give the appearance its width and height, so changing them requires a
                // rebuild.
                base.ResolveQueue = value;
                this.ToggleAssembly(true);
            }
        }

        internal override void ToggleAssembly(bool syncObjectHandle)
        {
            // While isInitialization is set, no appearance is generated, which avoids repeated
            // rebuilds as properties are filled in.
            if (this.isInitialization)
            {
                return;
            }

            PdfCosStream appearanceStream = new PdfCosStream();

            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[PdfNames.ProcSet] = procSet;
            string softMaskBinary = "";

#region Set Opacity

            // Only opacities in [0, 1) add a graphics state; 1 or out-of-range values draw fully
            // opaque with no gs operator.
            if (this.Opacity < 1 && this.Opacity >= 0)
            {
                var extGState = new PdfCosDictionaryContainer();
                extGState[PdfNames.Type] = PdfNames.ExtGState;
                // CA and ca set the stroking and non-stroking alpha, so border and fill share one
                // opacity.
                extGState[PdfNames.CA] = new PdfCosNumber(Opacity);
                extGState[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary gsDictionary = new PdfCosDictionary();
                gsDictionary["GS1"] = extGState;

                appearanceDictionary[PdfNames.ExtGState] = gsDictionary;
                // The gs operator is written first in the content, so it applies to everything
                // drawn after it.
                softMaskBinary = "/GS1 gs\n";
            }

#endregion

#region Set Width and Height

            appearanceStream[PdfNames.Resources] = appearanceDictionary;
            PdfStandardRectangle bound = ResolveQueue;
            double width = bound.Width;
            double height = bound.Height;
            int rotation = Rotation;

            // For quarter-turn rotations the box is drawn unrotated with swapped sides, e.g. a
            // 100×50 rect at 90° gives a 50×100 BBox.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = bound.Height;
                height = bound.Width;
            }

            double[] bbox = {0d, 0d, width, height};
            appearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);
            // The Matrix comes from VectorLoader.Register, which takes both the BBox and the
            // rotation.
            double[] vecProp = VectorLoader.Register(bbox, rotation);
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(vecProp);

#endregion

            appearanceStream.InternalStream = new PdfBlockStream();
            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, softMaskBinary);

            // PDF painting operators indexed by operatorSelector: 0 nothing, 1 fill, 2 stroke, 3
            // fill and stroke. Stroking adds 2 and filling adds 1, so both give 3, "B".
            string[] operators = { "", "f", "S", "B" };

            int operatorSelector = 0;
            double borderWidth = 0d;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] dashPattern = null;

            if (this.border != null)
            {
                borderWidth = this.border.Width;
                borderStyle = this.border.Style;
                dashPattern = this.border.DashPattern;
            }

            // A border color alone does not stroke; the width must also be positive.
            PdfColor borderColor = PublishActivator();

            if (borderColor != null && borderWidth > 0)
            {
                var opPart = borderColor.DisableDevice(doubleBuffer, 0);
                // This call passes true and the interior call passes false; that flag is the only
                // difference between the two color writes.
                BookmarkInvoker.BatchBuildTeltanex(appearanceStream.InternalStream, doubleBuffer, 0, opPart, true);
                operatorSelector = 2;
            }

            if (this.InteriorColor != null)
            {
                var opPart = this.InteriorColor.DisableDevice(doubleBuffer, 0);
                BookmarkInvoker.BatchBuildTeltanex(appearanceStream.InternalStream, doubleBuffer, 0, opPart, false);
                operatorSelector += 1;
            }

            // The line width is written only when positive; with zero width no w operator appears.
            if (borderWidth > 0)
            {
                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { borderWidth });
                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, " w ");
            }

            if (borderStyle == PdfAnnotationBorderStyle.Dashed)
            {
                if (dashPattern == null)
                {
                    // With no explicit pattern, dashes and gaps are three times the width, e.g.
                    // width 2 gives [6 6].
                    dashPattern = new double[]{borderWidth * 3, borderWidth * 3};
                }

                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "[");
                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, " ");
                BookmarkInvoker.Register(appearanceStream.InternalStream, dashPattern);
                // Closes the dash array and sets a dash phase of 0.
                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "] 0 d ");
            }
            
            // The rectangle is inset by half the border width so the stroke stays inside the BBox;
            // e.g. 100×50 with width 2 gives "1 1 98 48 re".
            BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { borderWidth/2, borderWidth/2, width-borderWidth, height-borderWidth });
            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, " re ");
            // With neither stroke nor fill the selector is 0 and an empty operator follows re,
            // leaving the rectangle unpainted.
            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, operators[operatorSelector] + "\n");

            appearanceStream.InternalStream = Filter.UncheckNode(appearanceStream.InternalStream);
            // The /Filter entry declares FlateDecode for the content returned by
            // Filter.UncheckNode.
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary apDictionary = new PdfCosDictionary();
            apDictionary[PdfNames.N] = appearanceStream;

            // The new stream becomes the normal (/N) appearance, replacing any earlier /AP.
            this.DetachIcon[PdfNames.AP] = apDictionary;
            this.appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("square");
            // Returning true signals that a start element was written.
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            PdfColor iColor = this.InteriorColor;

            if (iColor != null)
            {
                // Every interior color type is converted to RGB before being written as text.
                xtw.WriteAttributeString("interior-color", iColor.ToRgbColor().NavigateLine());
            }

            if (this.border != null)
            {
                PdfColor cColor = this.border.Color;

                if (cColor != null)
                {
                    xtw.WriteAttributeString("color", cColor.ToRgbColor().NavigateLine());
                }

                // Width is written whenever a border exists, including 0, using the invariant
                // culture.
                xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", this.border.Width));
                double[] borderDash = this.border.DashPattern;

                if (borderDash != null)
                {
                    var builder = new StringBuilder();

                    for (int i = 0, count = borderDash.Length; i < count; i ++)
                    {
                        // Values are separated by ", ", with no trailing separator. The invariant
                        // culture keeps the decimal point fixed regardless of the machine locale.
                        builder.AppendFormat(CultureInfo.InvariantCulture, i > 0 ? ", {0}" : "{0}", borderDash[i]);
                    }

                    xtw.WriteAttributeString("dashes", builder.ToString());
                }

                bool borderEffect = false;
                PdfCosDictionary borderBEValue = DetachIcon[PdfNames.BE] as PdfCosDictionary;

                if (borderBEValue != null)
                {
                    // ChangeConnection is called with -1; only a result above zero counts as a
                    // border effect.
                    borderEffect = borderBEValue.ChangeConnection(PdfNames.I, -1) > 0;
                }

                // The style attribute is left out when a border effect is present.
                if (!borderEffect)
                {
                    xtw.WriteAttributeString("style", this.border.Style.ToString().ToLower());
                }
            }
        }

        internal override void UnregisterActivator(MivaFen.Core.Xml.XmlNode syncObjectHandle, XmlNameCache firstNode)
        {
            base.UnregisterActivator(syncObjectHandle, firstNode);
            string interior = null;

            if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName("interior-color"), out interior))
            {
                // Assigning through the property validates the color and rebuilds the appearance.
                this.InteriorColor = PdfRgbColor.TestAction(interior);
            }

            // A fresh border is always assigned, so a border from the base class or earlier state
            // is replaced even when the element has no border attributes.
            this.Border = new PdfAnnotationBorder();

            #region Border Color

            string border = null;

            if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName("color"), out border))
            {
                this.Border.Color = PdfRgbColor.TestAction(border);
            }

            #endregion Border Color

            #region Border Width

            string borderWidth = null;

            if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName("width"), out borderWidth))
            {
                double width;
                // A value that fails to parse leaves width at 0, giving a border that is not
                // stroked.
                double.TryParse(borderWidth, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                this.Border.Width = width;
            }

            #endregion Border Width

            #region Border Dash

            string borderDashes = null;

            if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName("dashes"), out borderDashes))
            {
                // Splitting "3, 3" gives "3" and " 3"; NumberStyles.Float allows the leading
                // space, giving [3, 3], and unparsable entries become 0.
                string[] dashes = borderDashes.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
                double[] result = new double[dashes.Length];

                for (int i=0; i < dashes.Length; i++)
                {
                    double.TryParse(dashes[i], NumberStyles.Float, CultureInfo.InvariantCulture, out result[i]);
                }

                this.Border.DashPattern = result;
            }

            #endregion Border Dash

            #region Border Style

            string borderStyle = null;

            if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName("style"), out borderStyle))
            {
                // Matching is case-sensitive and fits the lowercase names written by
                // WriteXFDFAttributes; unknown names keep the new border's default style.
                switch (borderStyle)
                {
                    case "solid":
                        this.Border.Style = PdfAnnotationBorderStyle.Solid;
                        break;

                    case "dashed":
                        this.Border.Style = PdfAnnotationBorderStyle.Dashed;
                        break;

                    case "beveled":
                        this.Border.Style = PdfAnnotationBorderStyle.Beveled;
                        break;

                    case "inset":
                        this.Border.Style = PdfAnnotationBorderStyle.Inset;
                        break;

                    case "underline":
                        this.Border.Style = PdfAnnotationBorderStyle.Underline;
                        break;
                }
            }

            #endregion Border Style
        }
    }
}
