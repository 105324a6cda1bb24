/*
 * Wraps a PDF form XObject stream. It can build a new one from a width and height or from an
 * image, or adopt an existing Cos stream, and its properties read and write the stream
 * dictionary's BBox, Matrix, Measure, PtData and Group entries. New forms get a bounding box at
 * the origin, a ProcSet resource array and a fresh block stream started over that box. The
 * PdfGraphics object shares this same Cos stream, so everything drawn through Graphics lands in
 * the form's content. SynchronizeContent prepends two transforms that flip the drawn content
 * vertically within the box, and WriteHintContentStream restarts block writing from the stored
 * BBox.
 */
namespace MivaFen.Graphics
{
    using System;
    using System.ComponentModel;

    using Core;
    using Core.Cos;

    using LogicalStructure;
    using Graphics.OptionalContent;
    using Spatial;
    using Uwp;

    /// <summary>
    /// Represents form XObject.
    /// </summary>
    public class PdfFormXObject : PdfContentStreamContainer
    {
        /// <summary>
        /// Drawing surface bound to this form; its ContentStream is the same object as
        /// contentStreamContainer.
        /// </summary>
        private PdfGraphics graphics;
        /// <summary>
        /// Cached wrapper kept in step with the /Measure entry; the Cos-stream constructor does not
        /// fill it, so it starts null even when the stream already has that entry.
        /// </summary>
        private PdfMeasure measure;
        /// <summary>
        /// Cached wrapper kept in step with the /PtData entry; like measure, it is only set through
        /// the property.
        /// </summary>
        private PdfPointData pointData;

        /// <summary>
        /// Filled from an existing /Group entry by the Cos-stream constructor, or through
        /// TransparencyGroup.
        /// </summary>
        private PdfGroupXObject transparencyGroup;
        /// <summary>
        /// Held only in this object; setting StructureElement writes nothing into the stream
        /// dictionary.
        /// </summary>
        private PdfStructureElement structureParent;

        /// <summary>
        /// Initializes a new instance of the PdfFormXObject class with the specified width and height.
        /// </summary>
        /// <param name="width">Width of the form XObject.</param>
        /// <param name="height">Height of the form XObject.</param>
        public PdfFormXObject(double width, double height)
            : base(new PdfCosStream())
        {
            this.contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            this.contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

            // The origin is zero, so Width and Height read back exactly the width and height
            // passed in.
            var bbox = new PdfCosArray(new double[] { 0, 0, width, height });
            this.contentStreamContainer[PdfNames.BBox] = bbox;

            var procsets = new PdfCosArray();
            procsets.Add(new PdfCosName("/PDF"));
            procsets.Add(new PdfCosName("/Text"));
            procsets.Add(new PdfCosName("/ImageB"));
            procsets.Add(new PdfCosName("/ImageC"));

            var resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procsets;

            this.contentStreamContainer[PdfNames.Resources] = resources;

            // The block stream is started over the whole box before any drawing, so Graphics can
            // append content at once.
            this.graphics = new PdfGraphics(this);
            this.graphics.ContentStream = this.contentStreamContainer as PdfCosStream;
            this.graphics.ContentStream.InternalStream = new PdfBlockStream();
            ContentStreamWriter.StartBlockWriting(this.graphics.ContentStream.InternalStream, 0, 0, width, height, 0);
        }

        /// <summary>
        /// Initializes a new instance of the PdfFormXObject class with the Cos stream parameter.
        /// </summary>
        /// <param name="cosFormXObject">The Cos stream.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject(PdfCosStream cosFormXObject)
            : base(cosFormXObject)
        {
            // Only Subtype is forced and the existing internal stream is kept. IsModified is then
            // cleared, so wrapping the stream alone does not count as an edit.
            this.contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            this.contentStreamContainer.IsModified = false;

            this.graphics = new PdfGraphics(this);
            this.graphics.ContentStream = this.contentStreamContainer as PdfCosStream;

            // FromCos returns a PdfTransparencyGroup when the group's /S is /Transparency, and a
            // plain PdfGroupXObject otherwise.
            PdfCosDictionary groupDictionary = this.contentStreamContainer[PdfNames.Group] as PdfCosDictionary;

            if (groupDictionary != null)
            {
                this.transparencyGroup = PdfGroupXObject.FromCos(groupDictionary);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PdfFormXObject class with image parameter.
        /// </summary>
        /// <param name="image">The image.</param>
        internal PdfFormXObject(PdfImage image)
            : base(new PdfCosStream())
        {
            this.contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            this.contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

            // The image's logical size, not its pixel Width and Height, sets both the BBox and the
            // drawing block.
            double logicalWidth = image.LogicalWidth;
            double logicalHeight = image.LogicalHeight;

            var bbox = new PdfCosArray(new double[] { 0, 0, logicalWidth, logicalHeight });
            this.contentStreamContainer[PdfNames.BBox] = bbox;

            var procsets = new PdfCosArray();
            procsets.Add(new PdfCosName("/PDF"));
            procsets.Add(new PdfCosName("/Text"));
            procsets.Add(new PdfCosName("/ImageB"));
            procsets.Add(new PdfCosName("/ImageC"));

            var resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procsets;

            this.contentStreamContainer[PdfNames.Resources] = resources;

            this.graphics = new PdfGraphics(this);
            this.graphics.ContentStream = this.contentStreamContainer as PdfCosStream;
            this.graphics.ContentStream.InternalStream = new PdfBlockStream();
            ContentStreamWriter.StartBlockWriting(this.graphics.ContentStream.InternalStream, 0, 0, logicalWidth, logicalHeight, 0);

            PdfImageOrientation orientation = image.Orientation;
            image.Orientation = PdfImageOrientation.TopLeft;

            // Each tag picks an origin, a rotation angle and a flip. Only RightTop and LeftBottom
            // swap the width and height arguments; the other cases pass width then height.
            switch (orientation)
            {
                case PdfImageOrientation.TopLeft:
                    // normal orientation

                    graphics.DrawImage(image, 0, 0, logicalWidth, logicalHeight);
                    break;
                case PdfImageOrientation.TopRight:

                    graphics.DrawImage(image, 0, 0, logicalWidth, logicalHeight, 0, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.BottomRight:

                    PdfSize size1 = graphics.DrawImage(image, logicalWidth, logicalHeight, logicalWidth, logicalHeight, 180);
                    break;
                case PdfImageOrientation.BottomLeft:

                    graphics.DrawImage(image, 0, 0, logicalWidth, logicalHeight, 0, PdfFlipDirection.VerticalFlip);
                    break;
                case PdfImageOrientation.LeftTop:

                    graphics.DrawImage(image, logicalWidth, 0, logicalWidth, logicalHeight, -90, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.RightTop:

                    PdfSize size2 = graphics.DrawImage(image, logicalWidth, 0, logicalHeight, logicalWidth, -90);
                    break;
                case PdfImageOrientation.RightBottom:

                    PdfSize size3 = graphics.DrawImage(image, 0, logicalHeight, logicalWidth, logicalHeight, 90, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.LeftBottom:

                    PdfSize size4 = graphics.DrawImage(image, 0, logicalHeight, logicalHeight, logicalWidth, 90);
                    break;
                // Any value not listed is drawn as TopLeft, with no rotation or flip.
                default:

                    PdfSize size5 = graphics.DrawImage(image, 0, 0, logicalWidth, logicalHeight);
                    break;
            }

            image.Orientation = orientation;
        }

        /// <summary>
        /// The second prepend puts its matrix ahead of the first, and together they map y to Height
        /// minus y. For example, with Height 100, content drawn at y 30 ends at y 70, so top-down
        /// drawing coordinates fit PDF's bottom-up space.
        /// </summary>
        internal override void SynchronizeContent()
        {
            ContentStreamWriter.PrependContent(graphics.ContentStream.InternalStream, 1, 0, 0, 1, 0, -Height);
            ContentStreamWriter.PrependContent(graphics.ContentStream.InternalStream, 1, 0, 0, -1, 0, 0);
        }

        internal override void WriteHintContentStream()
        {
            // All four BBox numbers are read again from the dictionary, so the restarted block
            // follows any change made to the box after construction.
            PdfCosArray bbox = this.contentStreamContainer[PdfNames.BBox] as PdfCosArray;
            double x = bbox.GetElementAsNumber(0);
            double y = bbox.GetElementAsNumber(1);
            double w = bbox.GetElementAsNumber(2);
            double h = bbox.GetElementAsNumber(3);

            ContentStreamWriter.StartBlockWriting(graphics.ContentStream.InternalStream, x, y, w, h, 0);
        }

        /// <summary>
        /// Scans /Resources then /Properties for a key that equals name exactly, and wraps the
        /// match only when its /Type is /OCG; the group's DefaultState is set to On. Returns null
        /// when there are no resources, no Properties dictionary, no matching key, or the match is
        /// not an OCG dictionary.
        /// </summary>
        internal override PdfOptionalContentBase GetOptionalContentByName(string name)
        {
            PdfOptionalContentGroup oc = null;
            PdfCosDictionary resources = this.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resources != null)
            {
                PdfCosDictionary ocproperties = resources[PdfNames.Properties] as PdfCosDictionary;

                if (ocproperties != null)
                {
                    foreach (string key in ocproperties.Keys)
                    {
                        if (key == name)
                        {
                            PdfCosDictionaryContainer ocdsdetails = ocproperties[key] as PdfCosDictionaryContainer;

                            if (ocdsdetails != null)
                            {
                                if (ocdsdetails.GetKeyValueAsString(PdfNames.Type, "") == "/OCG")
                                {
                                    oc = new PdfOptionalContentGroup(ocdsdetails);
                                    oc.DefaultState = PdfOptionalContentGroupDefaultState.On;
                                }
                            }
                        }
                    }
                }
            }

            return oc;
        }

        /// <summary>
        /// Gets the Cos dictionary.
        /// </summary>
        /// <value>
        /// The Cos dictionary.
        /// </value>
        public PdfCosDictionary CosDictionary
        {
            // This is the live stream dictionary, not a copy, so edits made through it change the
            // form directly.
            get { return this.contentStreamContainer; }
        }

        /// <summary>
        /// Gets the width of the form XObject.
        /// </summary>
        /// <value>
        /// The width of the form XObject.
        /// </value>
        public virtual double Width
        {
            get
            {
                // Width is the upper x minus the lower x, so a BBox of [10 20 110 70] gives 100.
                PdfCosArray bbox = this.contentStreamContainer[PdfNames.BBox] as PdfCosArray;
                double x = bbox.GetElementAsNumber(0);
                double w = bbox.GetElementAsNumber(2);

                return w - x;
            }
        }

        /// <summary>
        /// Gets the height of the form XObject.
        /// </summary>
        /// <value>
        /// The height of the form XObject.
        /// </value>
        public virtual double Height
        {
            get
            {
                // Height is the upper y minus the lower y, so the same [10 20 110 70] gives 50.
                PdfCosArray bbox = this.contentStreamContainer[PdfNames.BBox] as PdfCosArray;
                double y = bbox.GetElementAsNumber(1);
                double h = bbox.GetElementAsNumber(3);

                return h - y;
            }
        }

        /// <summary>
        /// Gets the PDF graphics.
        /// </summary>
        /// <value>
        /// The PDF graphics.
        /// </value>
        public PdfGraphics Graphics
        {
            get { return this.graphics; }
        }

        /// <summary>
        /// Gets or sets the PdfMeasure object.
        /// </summary>
        /// <value>
        /// The PdfMeasure object.
        /// </value>
        public PdfMeasure Measure
        {
            get
            {
                return this.measure;
            }

            set
            {
                // The wrapper and its dictionary entry are always set together; null is also
                // written to the key.
                this.measure = value;

                if (this.measure != null)
                {
                    this.contentStreamContainer[PdfNames.Measure] = this.measure.CosDictionary;
                }
                else
                {
                    this.contentStreamContainer[PdfNames.Measure] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the PdfPointData object.
        /// </summary>
        /// <value>
        /// The PdfPointData object.
        /// </value>
        public PdfPointData PointData
        {
            get
            {
                return this.pointData;
            }

            set
            {
                this.pointData = value;

                if (this.pointData != null)
                {
                    // Stores the wrapper's own dictionary, so later changes to that PointData
                    // object show up in the form.
                    this.contentStreamContainer[PdfNames.PtData] = this.pointData.CosDictionary;
                }
                else
                {
                    this.contentStreamContainer[PdfNames.PtData] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the transparency group.
        /// </summary>
        /// <value>
        /// The transparency group.
        /// </value>
        public PdfGroupXObject TransparencyGroup  
        {
            get
            { 
                return this.transparencyGroup; 
            }

            set
            {
                this.transparencyGroup = value;

                if (this.transparencyGroup != null)
                {
                    // Stores the group's own dictionary, so later changes to that group object
                    // show up in the form.
                    this.contentStreamContainer[PdfNames.Group] = this.transparencyGroup.CosDictionary;
                }
                else
                {
                    this.contentStreamContainer[PdfNames.Group] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the form XObject matrix.
        /// </summary>
        /// <value>
        /// The form XObject matrix.
        /// </value>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix m = null;
                // Returns null unless /Matrix is an array of exactly six numbers. Each call builds
                // a new PdfMatrix, so changing the returned object changes nothing until it is
                // assigned back.
                PdfCosArray matrixArray = this.contentStreamContainer[PdfNames.Matrix] as PdfCosArray;

                if (matrixArray != null)
                {
                    if (matrixArray.Length == 6)
                    {
                        m = new PdfMatrix(matrixArray.ToDoubleArray());
                    }
                }

                return m;
            }

            set
            {
                if (value != null)
                {
                    // Written in PDF matrix order a b c d e f, which is M11, M12, M21, M22, TX,
                    // TY.
                    this.contentStreamContainer[PdfNames.Matrix] = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
                }
                else
                {
                    this.contentStreamContainer[PdfNames.Matrix] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the structure parent.
        /// </summary>
        /// <value>
        /// The structure parent.
        /// </value>
        public PdfStructureElement StructureElement
        {
            get
            {
                return this.structureParent;
            }

            set
            {
                this.structureParent = value;
            }
        }
    }
}
