/*
 * Models a rubber stamp annotation whose Name entry selects the stamp and whose C entry holds its
 * color components. Setting a standard stamp name also applies that stamp's color and resizes the
 * visual rectangle to fit the display text. Changes to the color, the opacity or AllocateView
 * rebuild the appearance as well. CleanContext builds the form from the display name, color and
 * opacity, sets its BBox and a rotation Matrix, and stores the form as the only AP entry. The XFDF
 * writers emit color, icon and rotation, and AddConfig reads these back along with base64
 * appearance content.
 */
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Annotations
{
    public class PdfRubberStampAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// New stamps start as Draft, with a 1 by 1 rectangle at the origin and color components 1,
        /// 0, 0.
        /// </summary>
        public PdfRubberStampAnnotation()
        {
            this.UpdateQueue[Core.PdfNames.Subtype] = (Core.Cos.PdfCosObject)Core.PdfNames.Stamp;
            this.UpdateQueue[Core.PdfNames.Name] = (Core.Cos.PdfCosObject)Core.PdfNames.Draft;
            this.UpdateQueue[Core.PdfNames.Rect] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosArray(new double[4]
            {
        0.0,
        0.0,
        1.0,
        1.0
            });
            this.UpdateQueue[Core.PdfNames.C] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosArray(new double[3]
            {
        1.0,
        0.0,
        0.0
            });
            this.annotationType = PdfAnnotationType.RubberStamp;
        }

        /// <summary>
        /// Loaded stamps keep the dictionary's entries; no defaults are added.
        /// </summary>
        internal PdfRubberStampAnnotation(Core.Cos.PdfCosDictionary dictionary)
          : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.RubberStamp;
        }

        public string StampName
        {
            get
            {
                // Substring(1) drops the first character of the text JoinForm returns for /Name,
                // and the rest is passed to RebuildActivity.
                return TeltanexQueue.RebuildActivity(this.UpdateQueue.JoinForm("/Name", "/").Substring(1));
            }
            set
            {
                if (value == null || (value == ""))
                {
                    throw new System.ArgumentNullException("StampName cannot be null or empty.");
                }
                // The name is stored with a leading slash. A non-standard name is accepted but
                // leaves the color, size and appearance unchanged.
                this.UpdateQueue[Core.PdfNames.Name] = (Core.Cos.PdfCosObject)Core.PdfNames.GetMatchingName("/" + value);
                if (PdfRubberStampAnnotationName.IsStandardName(value))
                {
                    this.Color = PdfRubberStampAnnotationName.GetDisplayColorForStandardName(value);
                    // The size comes from the display text, for example "Draft" gives "DRAFT". The
                    // rectangle keeps its left and top edges and takes the new width and height.
                    // AllocateView is recomputed from it only when the stamp has a page.
                    PdfSize size = FunctionDictionary.HideRegistry(PdfRubberStampAnnotationName.GetDisplayNameForStandardName(value));
                    if (this.visualRectangle != null)
                    {
                        this.visualRectangle = new PdfVisualRectangle(this.visualRectangle.Left, this.visualRectangle.Top,
                          size.Width, size.Height);
                        if (this.page != null)
                        {
                            base.AllocateView = IconTree.ToggleView(this.visualRectangle, this.page);
                        }
                    }
                    this.CleanContext(true);
                }
            }
        }

        public override double Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                // Equal values skip all work. Only standard stamps are redrawn, because
                // CleanContext passes Opacity into the form it builds.
                if (this.Opacity != value)
                {
                    base.Opacity = value;
                    if (PdfRubberStampAnnotationName.IsStandardName(this.StampName))
                    {
                        CleanContext(true);
                    }
                }
            }
        }

        public PdfColor Color
        {
            get
            {
                PdfColor color = null;
                // The array length picks the color type: 1 is gray, 3 is RGB and 4 is CMYK. Any
                // other length, or a missing C, gives null. RGB components are rounded to bytes,
                // so 0.5 becomes 255*0.5+0.5 = 128.
                Core.Cos.PdfCosArray colorArray = this.UpdateQueue[Core.PdfNames.C] as Core.Cos.PdfCosArray;
                if (colorArray != null)
                {
                    double[] components = colorArray.DisableDeployment();
                    switch (components.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            color = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                    }
                }
                return color;
            }
            set
            {
                // Only gray, RGB and CMYK colors are accepted, and null removes C. Every
                // assignment rebuilds the appearance; with C removed, CleanContext falls back to a
                // blank 10 by 10 form.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (value.ColorSpace.Type != PdfColorSpaceType.Rgb)
                        {
                            if (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                            {
                                throw new System.ArgumentOutOfRangeException("Color", "Color must be Gray, RGB or CMYK.");
                            }
                        }
                    }
                    double[] components = value.RebuildAssembly;
                    this.UpdateQueue[Core.PdfNames.C] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosArray(components);
                }
                else
                {
                    this.UpdateQueue[Core.PdfNames.C] = null;
                }
                this.CleanContext(true);
            }
        }

        internal override PdfStandardRectangle AllocateView
        {
            get
            {
                return base.AllocateView;
            }
            // Standard stamps rebuild their appearance whenever AllocateView is assigned,
            // including the assignment made by the StampName setter.
            set
            {
                base.AllocateView = value;
                if (PdfRubberStampAnnotationName.IsStandardName(this.StampName))
                {
                    CleanContext(true);
                }
            }
        }

        /// <summary>
        /// Does nothing while isInitialization is set. Otherwise the appearance is marked standard
        /// even for non-standard names, whose display name is empty. A null StampName is looked up
        /// as a single space, which also gives an empty display name.
        /// </summary>
        internal override void CleanContext(bool update)
        {
            if (this.isInitialization)
            {
                return;
            }
            this.hasStandardAppearance = true;
            string displayNameForStandardName = PdfRubberStampAnnotationName.GetDisplayNameForStandardName(this.StampName ?? " ");
            PdfFormXObject form;
            if (this.Color != null)
            {
                // The color is converted to RGB before the form is built; without a color the form
                // is a blank 10 by 10.
                form = FunctionDictionary.CloseConnection(displayNameForStandardName, this.Color.ToRgbColor(), this.Opacity);
            }
            else
            {
                form = new PdfFormXObject(10, 10);
            }
            double[] rectangle = this.AllocateView.EnableClient();
            double[] boundingBox = new double[]
            {
                0,
                0,
                form.Width,
                form.Height
            };
            // On quarter turns the BBox width and height swap, so a 120 by 40 form gets BBox 0 0
            // 40 120 at rotation 90 or -270. The Matrix is computed from that swapped box and the
            // rotation.
            if (this.Rotation == 90 || this.Rotation == -90 || this.Rotation == 270 || this.Rotation == -270)
            {
                double swap = boundingBox[2];
                boundingBox[2] = boundingBox[3];
                boundingBox[3] = swap;
            }
            form.CosDictionary[Core.PdfNames.BBox] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosArray(boundingBox);
            double[] matrix = SolutionCollection.EnableClient(boundingBox, this.Rotation);
            form.CosDictionary[Core.PdfNames.Matrix] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosArray(matrix);
            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[Core.PdfNames.N] = (Core.Cos.PdfCosObject)form.CosDictionary;
            // AP is replaced by a new dictionary holding only N, so any other appearance entries
            // are dropped.
            this.UpdateQueue[Core.PdfNames.AP] = (Core.Cos.PdfCosObject)appearanceDictionary;
            this.appearance = new PdfAnnotationAppearance(form.ContentStreamContainer as PdfCosStream);
        }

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
                // The color is always written in RGB form through CleanServer, whatever its color
                // space.
                xtw.WriteAttributeString("color", this.Color.ToRgbColor().CleanServer());
            }
            xtw.WriteAttributeString("icon", this.StampName);
            xtw.WriteAttributeString("rotation", this.Rotation.ToString());
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
        }

        /// <summary>
        /// Attributes are applied in the order color, icon, rotation. Because icon goes through
        /// StampName, a standard icon overrides the color just read with that stamp's standard
        /// color.
        /// </summary>
        internal override void AddConfig(Core.Xml.XmlNode node, XmlNameCache nameCache)
        {
            base.AddConfig(node, nameCache);
            string color;
            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out color))
            {
                this.Color = PdfRgbColor.EnableXmlFile(color);
            }
            string icon;
            if (node.Attributes.TryGetValue(nameCache.GetName("icon"), out icon))
            {
                this.StampName = icon;
            }
            string rotation;
            if(node.Attributes.TryGetValue(nameCache.GetName("rotation"), out rotation))
            {
                int rotationValue;
                // Float style with the invariant culture accepts "90.0" as 90. "90.5" fails to
                // parse, which leaves 0.
                int.TryParse(rotation, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out rotationValue);
                this.Rotation = rotationValue;
            }
            // Each appearance child's base64 bytes are written from position 0 into a new
            // appearance sized from AllocateView and become the normal appearance; if there are
            // several such children, the last one wins.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes[i].Name.Value == "appearance")
                {
                    byte[] bytes = System.Convert.FromBase64String(node.ChildNodes[i].Content);
                    PdfAnnotationAppearance nodeAppearance = new PdfAnnotationAppearance(this.AllocateView.Width, this.AllocateView.Height);
                    (nodeAppearance.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0L;
                    (nodeAppearance.ContentStreamContainer as PdfCosStream).InternalStream.Write(bytes, 0, bytes.Length);
                    this.NormalAppearance = nodeAppearance;
                }
            }
        }
    }
}
