/*
 * Wraps a PDF stream dictionary as a form XObject that other content streams can draw, and gives
 * it a PdfGraphics bound to that same stream. The stream can come from an existing dictionary,
 * from a width and height, or from an image that is drawn into the form with its orientation
 * applied. Size is always read from the /BBox array. The Measure, PointData, TransparencyGroup and
 * Matrix setters keep a field or value and the matching dictionary entry in step. The internal
 * overrides re-apply the bounding box, flip the Y axis to a top-left origin, and look up optional
 * content groups in /Resources.
 */
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;
using MivaFen.Mono;
using MivaFen.Spatial;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents form XObject. That is an object that contains content stream that can be drawn by other content stream.
    /// </summary>
    public class PdfFormXObject : PdfContentStreamContainer
    {
        /// <summary>
        /// Constructor for internal use only.
        /// </summary>
        /// <param name="cosFormXObject">Form XObject represented as PDF form XObject dictionary.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject(PdfCosStream cosFormXObject)
            : base(cosFormXObject)
        {
            // An existing stream keeps its other entries; only /Subtype is forced, and /Type and
            // /BBox are used as they are.
            this.contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            // IncreasePackage is turned off for wrapped streams. The constructors that build new
            // streams leave it unchanged.
            this.contentStreamContainer.IncreasePackage = false;

            // The graphics context is created after the base constructor has set
            // contentStreamContainer, so SelectTreeNode can point at this same stream.
            this.graphics = new PdfGraphics(this);
            this.graphics.SelectTreeNode = this.contentStreamContainer as PdfCosStream;

            // Only /Group is loaded into a field from an existing stream. The measure, pointData
            // and structureElement fields start null even when the dictionary has matching
            // entries.
            object cosGroup = this.contentStreamContainer[PdfNames.Group];
            PdfCosDictionary cosGroupDictionary = cosGroup as PdfCosDictionary;
            if (cosGroupDictionary != null)
            {
                this.transparencyGroup = PdfGroupXObject.Register(cosGroupDictionary);
            }
        }

        /// <summary>
        /// These fields cache the wrapper objects. Each setter also writes the object's COS form
        /// into the dictionary, but the getters return the field without rereading the dictionary.
        /// </summary>
        private PdfGraphics graphics;
        private PdfMeasure measure;
        private PdfPointData pointData;
        private PdfGroupXObject transparencyGroup;
        private PdfStructureElement structureElement;

        /// <summary>
        /// Constructs form xobject.
        /// </summary>
        /// <param name="width">width in PDF coordinates.</param>
        /// <param name="height">height in PDF coordinates.</param>
        public PdfFormXObject(double width, double height)
            : base(new PdfCosStream())
        {
            this.contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            this.contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            // The bounding box always starts at the origin, so Width and Height later give back
            // exactly width and height.
            PdfCosArray boundingBox = new PdfCosArray(new double[] { 0, 0, width, height });
            this.contentStreamContainer[PdfNames.BBox] = boundingBox;
            // New forms get a /Resources dictionary that holds only /ProcSet with the four
            // procedure set names.
            PdfCosArray procsetArray = new PdfCosArray();
            procsetArray.Add(new PdfCosName("PDF"));
            procsetArray.Add(new PdfCosName("Text"));
            procsetArray.Add(new PdfCosName("ImageC"));
            procsetArray.Add(new PdfCosName("ImageI"));
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procsetArray;
            this.contentStreamContainer[PdfNames.Resources] = resources;

            this.graphics = new PdfGraphics(this);
            this.graphics.SelectTreeNode = this.contentStreamContainer as PdfCosStream;
            // The empty block stream must exist before UncheckGroup writes into it and before any
            // drawing through Graphics.
            this.graphics.SelectTreeNode.InternalStream = new PdfBlockStream();
            // The bounding box 0, 0, width, height is passed to UncheckGroup on the fresh stream,
            // the same call that ConnectSymbol makes.
            VectorLoader.UncheckGroup(this.graphics.SelectTreeNode.InternalStream, 0, 0, width, height, 0);
        }

        internal PdfFormXObject(PdfImage rawImage)
            : base(new PdfCosStream())
        {
            this.contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            this.contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            // The form's size is the image's logical size, not its pixel Width and Height.
            double width = rawImage.LogicalWidth;
            double height = rawImage.LogicalHeight;
            PdfCosArray boundingBox = new PdfCosArray(new double[] { 0, 0, width, height });
            this.contentStreamContainer[PdfNames.BBox] = boundingBox;
            PdfCosArray procsetArray = new PdfCosArray();
            procsetArray.Add(new PdfCosName("PDF"));
            procsetArray.Add(new PdfCosName("Text"));
            procsetArray.Add(new PdfCosName("ImageC"));
            procsetArray.Add(new PdfCosName("ImageI"));
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procsetArray;
            this.contentStreamContainer[PdfNames.Resources] = resources;

            this.graphics = new PdfGraphics(this);
            this.graphics.SelectTreeNode = this.contentStreamContainer as PdfCosStream;
            this.graphics.SelectTreeNode.InternalStream = new PdfBlockStream();
            VectorLoader.UncheckGroup(this.graphics.SelectTreeNode.InternalStream, 0, 0, width, height, 0);
            // The orientation is saved, then forced to TopLeft while drawing. The switch below
            // applies the original orientation itself through position, rotation and flip.
            PdfImageOrientation imageOrientation = rawImage.Orientation;
            rawImage.Orientation = PdfImageOrientation.TopLeft;
            switch (imageOrientation)
            {
                case PdfImageOrientation.TopLeft:
                    this.graphics.DrawImage(rawImage, 0, 0, width, height);
                    break;
                case PdfImageOrientation.TopRight:
                    this.graphics.DrawImage(rawImage, 0, 0, width, height, 0, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.BottomRight:
                    // For BottomRight the image is anchored at the far corner (width, height) and
                    // rotated 180, so it still covers the 0..width by 0..height box.
                    this.graphics.DrawImage(rawImage, width, height, width, height, 180);
                    break;
                case PdfImageOrientation.BottomLeft:
                    this.graphics.DrawImage(rawImage, 0, 0, width, height, 0, PdfFlipDirection.VerticalFlip);
                    break;
                case PdfImageOrientation.LeftTop:
                    this.graphics.DrawImage(rawImage, width, 0, width, height, -90, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.RightTop:
                    // For RightTop and LeftBottom the drawn width and height are swapped, so a
                    // 200x100 form gets a 100x200 image after the ±90 rotation. LeftTop and
                    // RightBottom pass them unswapped and add a horizontal flip.
                    this.graphics.DrawImage(rawImage, width, 0, height, width, -90);
                    break;
                case PdfImageOrientation.RightBottom:
                    this.graphics.DrawImage(rawImage, 0, height, width, height, 90, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.LeftBottom:
                    this.graphics.DrawImage(rawImage, 0, height, height, width, 90);
                    break;
                // Any other orientation value is drawn upright and unflipped, the same as TopLeft.
                default:
                    this.graphics.DrawImage(rawImage, 0, 0, width, height);
                    break;
            }
            // The caller's image gets its original Orientation back after drawing, so the change
            // above is not visible outside.
            rawImage.Orientation = imageOrientation;
        }

        /// <summary>
        /// The two six-number transforms passed to TestAction are a translation by (0, Height) and
        /// a mirror of Y. Height is virtual, so PdfPageContent supplies its own rotated height
        /// here.
        /// </summary>
        internal override void SortTemplate()
        {
            // take into account that Y origin of the page changed to top-left
            VectorLoader.TestAction(this.graphics.SelectTreeNode.InternalStream, 1, 0, 0, 1, 0, this.Height);
            VectorLoader.TestAction(this.graphics.SelectTreeNode.InternalStream, 1, 0, 0, -1, 0, 0);
        }

        /// <summary>
        /// Re-applies the current /BBox to the stream, so the call reflects the dictionary's box at
        /// that moment rather than the size given at construction.
        /// </summary>
        internal override void ConnectSymbol()
        {
            PdfCosArray boundingBox = this.contentStreamContainer[PdfNames.BBox] as PdfCosArray;
            double x1 = boundingBox.GetElementAsNumber(0);
            double y1 = boundingBox.GetElementAsNumber(1);
            double x2 = boundingBox.GetElementAsNumber(2);
            double y2 = boundingBox.GetElementAsNumber(3);
            // The box corners are passed as stored, so a box of [10 20 110 220] goes through as
            // 10, 20, 110, 220.
            VectorLoader.UncheckGroup(this.graphics.SelectTreeNode.InternalStream, x1, y1, x2, y2, 0);
        }

        /// <summary>
        /// Looks up propertyName in /Resources /Properties. The result is an optional content group
        /// only when that entry is a dictionary whose /Type is OCG; otherwise it is null.
        /// </summary>
        internal override PdfOptionalContentBase ConnectIcon(string propertyName)
        {
            PdfOptionalContentGroup ocg = null;
            PdfCosDictionary cosResources = this.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (cosResources != null)
            {
                object cosProperties = cosResources[PdfNames.Properties];
                PdfCosDictionary cosPropertiesCollection = cosProperties as PdfCosDictionary;
                if (cosPropertiesCollection != null)
                {
                    foreach (string oiKey in cosPropertiesCollection.Keys)
                    {
                        // The match is an exact, case-sensitive string comparison. Dictionary keys
                        // are unique, so at most one entry is turned into a group.
                        if (oiKey == propertyName)
                        {
                            object cosOCG = cosPropertiesCollection[oiKey];
                            PdfCosDictionaryContainer cosOCGDictionary = cosOCG as PdfCosDictionaryContainer;
                            if (cosOCGDictionary != null)
                            {
                                // A missing /Type reads as an empty string and so is rejected.
                                string cosType = cosOCGDictionary.GetKeyValueAsString(PdfNames.Type, "");
                                if (cosType == "OCG")
                                {
                                    // A found group is forced to default state On here, whatever
                                    // the document itself says.
                                    ocg = new PdfOptionalContentGroup((PdfCosDictionary)cosOCGDictionary);
                                    ocg.DefaultState = PdfOptionalContentGroupDefaultState.On;
                                }
                            }
                        }
                    }
                }
            }
            return ocg;
        }

        /// <summary>
        /// Native representation on the form XObject. 
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return contentStreamContainer;
            }
        }

        /// <summary>
        /// Represents width of form xobject.
        /// </summary>
        public virtual double Width
        {
            get
            {
                PdfCosArray boundingBox = this.contentStreamContainer[PdfNames.BBox] as PdfCosArray;
                double x1 = boundingBox.GetElementAsNumber(0);
                double x2 = boundingBox.GetElementAsNumber(2);
                // The width is x2 minus x1, so [10 20 110 220] gives 100. A box stored with x2 <
                // x1 gives a negative width.
                return x2 - x1;
            }
        }

        /// <summary>
        /// Represents height of form xobject.
        /// </summary>
        public virtual double Height
        {
            get
            {
                PdfCosArray boundingBox = this.contentStreamContainer[PdfNames.BBox] as PdfCosArray;
                double y1 = boundingBox.GetElementAsNumber(1);
                double y2 = boundingBox.GetElementAsNumber(3);
                // The height is y2 minus y1, so [10 20 110 220] gives 200.
                return y2 - y1;
            }
        }

        /// <summary>
        /// Represents context for drawing. Do not need to call PdfGraphics.Save and PdfGraphics.Restore methods inside.
        /// Use PdfFormXObject.Height to reference height of the xobject.
        /// </summary>
        public PdfGraphics Graphics
        {
            get
            {
                return this.graphics;
            }
        }

        /// <summary>
        /// Represents xobject measure.
        /// </summary>
        public PdfMeasure Measure
        {
            get
            {
                return this.measure;
            }
            set
            {
                this.measure = value;
                if (this.measure != null)
                {
                    // The dictionary stores the measure's DisposeMethod value, not the PdfMeasure
                    // object.
                    this.contentStreamContainer[PdfNames.Measure] = this.measure.DisposeMethod;
                }
                else
                {
                    // Clearing the property writes null into /Measure, so the field and the
                    // dictionary both end up empty.
                    this.contentStreamContainer[PdfNames.Measure] = null;
                }
            }
        }

        /// <summary>
        /// Represents xobject point data.
        /// </summary>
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
                    // As with Measure, the dictionary gets the point data's CloneDirectory value,
                    // while the getter returns the object that was assigned.
                    this.contentStreamContainer[PdfNames.PtData] = this.pointData.CloneDirectory;
                }
                else
                {
                    this.contentStreamContainer[PdfNames.PtData] = null;
                }
            }
        }

        /// <summary>
        /// Represents xobject transparency group.
        /// </summary>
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
                    // Replacing the group overwrites the /Group entry loaded at construction. Null
                    // clears the entry.
                    this.contentStreamContainer[PdfNames.Group] = this.transparencyGroup.CloneDirectory;
                }
                else
                {
                    this.contentStreamContainer[PdfNames.Group] = null;
                }
            }
        }

        /// <summary>
        /// Represents matrix of the form XObject. Used mostly by free text annotation when drawn as default appearance.
        /// </summary>
        public PdfMatrix Matrix
        {
            get
            {
                // A /Matrix entry that is missing, not an array, or not exactly six numbers reads
                // as null, not as an identity matrix.
                PdfMatrix m = null;
                PdfCosArray cosMatrix = this.contentStreamContainer[PdfNames.Matrix] as PdfCosArray;
                if (cosMatrix != null)
                {
                    if (cosMatrix.Length == 6)
                    {
                        // A new PdfMatrix is built on each get, so changing the returned object
                        // does not update /Matrix. Assign the property again to store it.
                        m = new PdfMatrix(cosMatrix.UnregisterSymbol());
                    }
                }
                return m;
            }
            set
            {
                if (value != null)
                {
                    // The matrix is stored in PDF order [a b c d e f], taken from M11 M12 M21 M22
                    // TX TY.
                    this.contentStreamContainer[PdfNames.Matrix] = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
                }
                else
                {
                    this.contentStreamContainer[PdfNames.Matrix] = null;
                }
            }
        }

        /// <summary>
        /// Represents structure element of form xobject. Supported only if catalog level MCR dictionary preset and has /Page element.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                return this.structureElement;
            }
            set
            {
                // The structure element is kept only in this field; nothing here writes it into
                // the stream dictionary.
                this.structureElement = value;
            }
        }
    }
}
