/*
 * Wraps a PDF stream as a form XObject and keeps typed wrappers in step with the entries of its
 * dictionary. The two public constructors take different paths. The width/height constructor
 * builds a fresh Type/Subtype/BBox/Resources dictionary and an empty block stream for drawing. The
 * stream constructor adopts an existing stream and rebuilds only the Group wrapper. The internal
 * image constructor builds like the width/height path, then draws the image with the rotation and
 * flip its orientation calls for. Width and Height come from the BBox each time they are read, so
 * ListActivator, CopyEmulator and both properties follow later edits to the BBox entry.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an object that encapsulates a form x-object.
    /// </summary>
    public class PdfFormXObject : PdfContentStreamContainer
    {
        /// <summary>
        /// Bound to this object's stream through CloseConnection in every constructor, so what it
        /// draws lands in this form's content.
        /// </summary>
        private PdfGraphics m_graphics;
        private MivaFen.Spatial.PdfMeasure m_measure;
        private MivaFen.Spatial.PdfPointData m_pointData;
        /// <summary>
        /// Mirrors the Group entry: TransparencyGroup writes both, and the stream constructor fills
        /// it from an existing Group dictionary.
        /// </summary>
        private PdfGroupXObject m_group;
        /// <summary>
        /// Held only in this field; unlike Measure, PointData and TransparencyGroup, no dictionary
        /// entry is written for it.
        /// </summary>
        private MivaFen.LogicalStructure.PdfStructureElement m_structureElement;

        /// <summary>
        /// Creates a new pdf form x-object.
        /// </summary>
        /// <param name="width">The width of a form x-object.</param>
        /// <param name="height">The height of a form x-object.</param>
        public PdfFormXObject(double width, double height)
            : base(new Core.Cos.PdfCosStream())
        {
            this.contentStreamContainer[Core.PdfNames.Type] = Core.PdfNames.XObject;
            this.contentStreamContainer[Core.PdfNames.Subtype] = Core.PdfNames.Form;

            // The BBox starts at the origin, so Width and Height later return exactly the width
            // and height passed in.
            var bBox = new Core.Cos.PdfCosArray(new double[] { 0.0, 0.0, width, height });
            this.contentStreamContainer[Core.PdfNames.BBox] = bBox;

            var procSet = new Core.Cos.PdfCosArray();
            procSet.Add(new Core.Cos.PdfCosName("PDF"));
            procSet.Add(new Core.Cos.PdfCosName("Text"));
            procSet.Add(new Core.Cos.PdfCosName("ImageB"));
            procSet.Add(new Core.Cos.PdfCosName("ImageC"));

            // The new Resources dictionary holds only ProcSet; resource entries such as
            // Properties, which RebuildOptions looks up, are absent until added to it.
            var resources = new Core.Cos.PdfCosDictionary();
            resources[Core.PdfNames.ProcSet] = procSet;

            this.contentStreamContainer[Core.PdfNames.Resources] = resources;

            this.m_graphics = new PdfGraphics(this);
            // The base constructor was given a PdfCosStream, so this cast yields that same stream
            // rather than null.
            this.m_graphics.CloseConnection = this.contentStreamContainer as Core.Cos.PdfCosStream;

            // A fresh block stream is attached before DeletePath writes into it with the box 0, 0,
            // width, height.
            this.m_graphics.CloseConnection.InternalStream = new Core.PdfBlockStream();
            Wpf.PathManager.DeletePath(this.m_graphics.CloseConnection.InternalStream, 0, 0, width, height, 0);
        }

        /// <summary>
        /// Creates instance of <see cref="PdfFormXObject"/> from <see cref="Core.Cos.PdfCosStream"/>.
        /// </summary>
        /// <param name="cosFormXObject"><see cref="Core.Cos.PdfCosStream"/>.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject(Core.Cos.PdfCosStream cosFormXObject)
            : base(cosFormXObject)
        {
            // Only Subtype is forced here; Type, BBox and the stream data of the adopted object
            // are left as found, so Width and Height depend on the BBox it already has.
            this.contentStreamContainer[Core.PdfNames.Subtype] = Core.PdfNames.Form;

            this.contentStreamContainer.BatchBuildDomain = false;

            this.m_graphics = new PdfGraphics(this);
            this.m_graphics.CloseConnection = this.contentStreamContainer as Core.Cos.PdfCosStream;

            // A Group entry that is missing or not a dictionary leaves m_group null. GenerateIcon
            // returns a PdfTransparencyGroup when the S entry is "Transparency", and a plain
            // PdfGroupXObject otherwise.
            var cosGroup = this.contentStreamContainer[Core.PdfNames.Group] as Core.Cos.PdfCosDictionary;
            if (cosGroup != null)
            {
                this.m_group = PdfGroupXObject.GenerateIcon(cosGroup);
            }
        }

        /// <summary>
        /// Creates a new pdf form x-object.
        /// </summary>
        /// <param name="image">The image.</param>
        internal PdfFormXObject(PdfImage image)
            : base(new Core.Cos.PdfCosStream())
        {
            this.contentStreamContainer[Core.PdfNames.Type] = Core.PdfNames.XObject;
            this.contentStreamContainer[Core.PdfNames.Subtype] = Core.PdfNames.Form;

            // The logical size of the image becomes the BBox. For a 200×100 image the BBox is [0 0
            // 200 100] in every orientation.
            double width = image.LogicalWidth;
            double height = image.LogicalHeight;

            var bBox = new Core.Cos.PdfCosArray(new double[] { 0.0, 0.0, width, height });
            this.contentStreamContainer[Core.PdfNames.BBox] = bBox;

            var procSet = new Core.Cos.PdfCosArray();
            procSet.Add(new Core.Cos.PdfCosName("PDF"));
            procSet.Add(new Core.Cos.PdfCosName("Text"));
            procSet.Add(new Core.Cos.PdfCosName("ImageB"));
            procSet.Add(new Core.Cos.PdfCosName("ImageC"));

            var resources = new Core.Cos.PdfCosDictionary();
            resources[Core.PdfNames.ProcSet] = procSet;

            this.contentStreamContainer[Core.PdfNames.Resources] = resources;

            this.m_graphics = new PdfGraphics(this);
            this.m_graphics.CloseConnection = this.contentStreamContainer as Core.Cos.PdfCosStream;

            this.m_graphics.CloseConnection.InternalStream = new Core.PdfBlockStream();
            Wpf.PathManager.DeletePath(this.m_graphics.CloseConnection.InternalStream, 0, 0, width, height, 0);

            // The orientation is saved and the image is set to TopLeft while it is drawn. The
            // saved value is put back afterwards, so the caller's image object keeps its
            // orientation.
            PdfImageOrientation orientation = image.Orientation;
            image.Orientation = PdfImageOrientation.TopLeft;

            switch (orientation)
            {
                case PdfImageOrientation.TopLeft:
                    this.m_graphics.DrawImage(image, 0, 0, width, height);
                    break;
                case PdfImageOrientation.TopRight:
                    // TopRight uses a plain horizontal flip with no rotation.
                    this.m_graphics.DrawImage(image, 0, 0, width, height, 0, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.BottomRight:
                    // A 180° turn about the far corner (width, height) keeps the image inside the
                    // same box.
                    this.m_graphics.DrawImage(image, width, height, width, height, 180.0);
                    break;
                case PdfImageOrientation.BottomLeft:
                    this.m_graphics.DrawImage(image, 0, 0, width, height, 0, PdfFlipDirection.VerticalFlip);
                    break;
                case PdfImageOrientation.LeftTop:
                    // LeftTop and RightBottom pass width, height in their usual order, while
                    // RightTop and LeftBottom pass them swapped. For a 200×100 image, RightTop
                    // draws from (200, 0) with size 100×200 at −90°.
                    this.m_graphics.DrawImage(image, width, 0, width, height, -90.0, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.RightTop:
                    this.m_graphics.DrawImage(image, width, 0, height, width, -90.0);
                    break;
                case PdfImageOrientation.RightBottom:
                    this.m_graphics.DrawImage(image, 0, height, width, height, 90.0, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.LeftBottom:
                    this.m_graphics.DrawImage(image, 0, height, height, width, 90.0);
                    break;
                // Any orientation value not listed is drawn as TopLeft.
                default:
                    this.m_graphics.DrawImage(image, 0, 0, width, height);
                    break;
            }

            image.Orientation = orientation;
        }

        internal override void ListActivator()
        {
            // Height is virtual, so for PdfPageContent this is its stored Height entry, not the
            // BBox span. It is read when the call is made.
            Wpf.PathManager.CopyDevice(this.m_graphics.CloseConnection.InternalStream, 1, 0, 0, 1, 0, this.Height);
            Wpf.PathManager.CopyDevice(this.m_graphics.CloseConnection.InternalStream, 1, 0, 0, -1, 0, 0);
        }

        internal override void CopyEmulator()
        {
            // Uses the current BBox, not the constructor's arguments, so a BBox changed after
            // construction is what DeletePath receives.
            var bBox = this.contentStreamContainer[Core.PdfNames.BBox] as Core.Cos.PdfCosArray;

            double llX = bBox.GetElementAsNumber(0);
            double llY = bBox.GetElementAsNumber(1);
            double urX = bBox.GetElementAsNumber(2);
            double urY = bBox.GetElementAsNumber(3);

            Wpf.PathManager.DeletePath(this.m_graphics.CloseConnection.InternalStream, llX, llY, urX, urY, 0);
        }

        /// <summary>
        /// Returns null unless Resources, then its Properties dictionary, then an entry under
        /// exactly the given key all exist, and that entry is a dictionary container whose Type is
        /// "OCG". On a match the group is wrapped and its DefaultState is set to On.
        /// </summary>
        internal override Graphics.OptionalContent.PdfOptionalContentBase RebuildOptions(string optionalContentGroupLayerKey)
        {
            Graphics.OptionalContent.PdfOptionalContentGroup result = null;

            var resources = this.ContentStreamContainer[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;

            if (resources != null)
            {
                var cosOptionalContentProperties = resources[Core.PdfNames.Properties] as Core.Cos.PdfCosDictionary;

                if (cosOptionalContentProperties != null)
                {
                    // Keys are compared with ordinal string equality; since dictionary keys are
                    // unique, at most one entry can match.
                    foreach (string key in cosOptionalContentProperties.Keys)
                    {
                        if (key == optionalContentGroupLayerKey)
                        {
                            var cosOptionalContentGroup = cosOptionalContentProperties[key] as Core.Cos.PdfCosDictionaryContainer;

                            if (cosOptionalContentGroup != null)
                            {
                                if (cosOptionalContentGroup.GetKeyValueAsString(Core.PdfNames.Type, "") == "OCG")
                                {
                                    result = new Graphics.OptionalContent.PdfOptionalContentGroup(cosOptionalContentGroup);
                                    result.DefaultState = OptionalContent.PdfOptionalContentGroupDefaultState.On;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the dictionary that represents a form x-object.
        /// </summary>
        public Core.Cos.PdfCosDictionary CosDictionary
        {
            get { return this.contentStreamContainer; }
        }

        /// <summary>
        /// Gets the width of a form x-object.
        /// </summary>
        public virtual double Width
        {
            get
            {
                // BBox is read as [llX llY urX urY]. For [10 20 110 70], Width is 110 − 10 = 100
                // and Height is 70 − 20 = 50. A box stored with reversed corners gives a negative
                // value.
                var bBox = this.contentStreamContainer[Core.PdfNames.BBox] as Core.Cos.PdfCosArray;

                double llX = bBox.GetElementAsNumber(0);
                double urX = bBox.GetElementAsNumber(2);

                return urX - llX;
            }
        }

        /// <summary>
        /// Gets the height of a form x-object.
        /// </summary>
        public virtual double Height
        {
            get
            {
                var bBox = this.contentStreamContainer[Core.PdfNames.BBox] as Core.Cos.PdfCosArray;

                double llY = bBox.GetElementAsNumber(1);
                double urY = bBox.GetElementAsNumber(3);

                return urY - llY;
            }
        }

        /// <summary>
        /// Gets the instance of the graphics of a form x-object.
        /// </summary>
        public PdfGraphics Graphics
        {
            get { return this.m_graphics; }
        }

        /// <summary>
        /// Gets or sets the measurement dictionary that specifies the scale and units for this form xobject.
        /// </summary>
        public MivaFen.Spatial.PdfMeasure Measure
        {
            get { return this.m_measure; }
            // The field and the Measure entry are set together; null assigns null to the entry as
            // well as the field.
            set
            {
                this.m_measure = value;
                if (this.m_measure != null)
                {
                    this.contentStreamContainer[Core.PdfNames.Measure] = this.m_measure.CloseConnection;
                }
                else
                {
                    this.contentStreamContainer[Core.PdfNames.Measure] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the point data dictionary specifies arbitrary application data associated with this form xobject.
        /// </summary>
        public MivaFen.Spatial.PdfPointData PointData
        {
            get { return this.m_pointData; }
            // Writes the wrapper's dictionary under PtData, or null when cleared, keeping field
            // and entry in step.
            set
            {
                this.m_pointData = value;
                if (this.m_pointData != null)
                {
                    this.contentStreamContainer[Core.PdfNames.PtData] = this.m_pointData.BatchBuildMethod;
                }
                else
                {
                    this.contentStreamContainer[Core.PdfNames.PtData] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the group attributes for the form x-object.
        /// </summary>
        public PdfGroupXObject TransparencyGroup
        {
            get { return this.m_group; }
            // Writes the wrapper's dictionary under Group, or null when cleared. The stream
            // constructor builds the same field from an existing Group entry.
            set
            {
                this.m_group = value;
                if (this.m_group != null)
                {
                    this.contentStreamContainer[Core.PdfNames.Group] = this.m_group.BatchBuildMethod;
                }
                else
                {
                    this.contentStreamContainer[Core.PdfNames.Group] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the matrix that represents a transformation between the form matrix and the form’s parent transformation matrix.
        /// </summary>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix result = null;

                // Yields null when the Matrix entry is missing, is not an array, or holds any
                // count other than six.
                var componenetItems = this.contentStreamContainer[Core.PdfNames.Matrix] as Core.Cos.PdfCosArray;
                if (componenetItems != null)
                {
                    if (componenetItems.Length == 6)
                    {
                        result = new PdfMatrix(componenetItems.CloneView());
                    }
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    // Written in PDF matrix order a b c d e f as M11, M12, M21, M22, TX, TY;
                    // assigning null puts null in the entry.
                    this.contentStreamContainer[Core.PdfNames.Matrix] = new Core.Cos.PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
                }
                else
                {
                    this.contentStreamContainer[Core.PdfNames.Matrix] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets logical structure element associated with form x-object.
        /// </summary>
        public MivaFen.LogicalStructure.PdfStructureElement StructureElement
        {
            get { return this.m_structureElement; }
            set { this.m_structureElement = value; }
        }
    }
}
