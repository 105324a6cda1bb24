/*
 * Builds and wraps PDF form XObjects: a stream whose dictionary carries Type, Subtype, BBox and
 * Resources, plus a content stream that a PdfGraphics instance writes into. A form is either
 * created fresh at a given size, wrapped around an existing stream, or created to draw an image
 * with its stored orientation applied. Width and Height are recomputed from the BBox on every
 * read. The Measure, PointData, TransparencyGroup and Matrix setters write straight into the same
 * dictionary, so the wrapper fields and the COS entries stay in step only through those setters.
 */
using System;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Primitives;
using MivaFen.LogicalStructure;
using MivaFen.Graphics.Shading;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Spatial;

namespace MivaFen.Graphics
{

    /// <summary>
    /// Represents a PDF form XObject. 
    /// </summary>
	public class PdfFormXObject : PdfContentStreamContainer
	{
        /// <summary>
        /// Contains an associated PDF graphics to perform drawing operations.
        /// </summary>
        private PdfGraphics m_graphics;

        /// <summary>
        /// Each of these caches the wrapper whose COS object its property setter stores in the
        /// dictionary; m_group is also filled by the stream-wrapping constructor from an existing
        /// Group entry.
        /// </summary>
        private PdfMeasure m_data;
        private PdfPointData m_pointData;
        private PdfGroupXObject m_group;
        /// <summary>
        /// Kept only in memory: unlike the other fields, its setter writes nothing into the
        /// dictionary.
        /// </summary>
        private PdfStructureElement m_structureElement;

        /// <summary>
        /// Initializes a new instance of the <c>PdfFormXObject</c> class.
		/// </summary>
		/// <param name="width">Specifies the width of the form XObject.</param>
		/// <param name="height">Specifies the height of the form XObject.</param>
		public PdfFormXObject(double width, double height)
			: base(new PdfCosStream())
		{
            contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;


            // The box starts at the origin, so Width and Height read back exactly the values
            // passed in; a 200 by 100 form gets [0 0 200 100].
            PdfCosArray initialPoint = new PdfCosArray(
                new double[] { 0d, 0d, width, height }); // 0 0 width height
            contentStreamContainer[PdfNames.BBox] = initialPoint;
            // A fresh Resources dictionary is created holding only this ProcSet array of four
            // names.
            PdfCosArray resourceProcSet = new PdfCosArray();
            resourceProcSet.Add(new PdfCosName("PDF"));
            resourceProcSet.Add(new PdfCosName("Text"));
            resourceProcSet.Add(new PdfCosName("ImageB"));
            resourceProcSet.Add(new PdfCosName("ImageC"));
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = resourceProcSet;
            contentStreamContainer[PdfNames.Resources] = resources;
            // The graphics gets this form as owner and the form's own stream as its COS object, so
            // everything drawn through Graphics lands in this form's content.
            m_graphics = new PdfGraphics(this);
            m_graphics.m_cosObject = contentStreamContainer as PdfCosStream;
            // The block stream must be attached before BeginDrawContentStream writes into it.
            m_graphics.m_cosObject.InternalStream = new PdfBlockStream();

            // Opens the content stream over the whole box from (0,0) to (width,height), with 0 as
            // the last argument.
            PdfGraphics.BeginDrawContentStream(m_graphics.m_cosObject.InternalStream, 0, 0, width, height, 0);
		}

        /// <summary>
        /// Obsolete constructor for internal use.
        /// </summary>
        /// <param name="cosFormXObject">Cos form Xobject.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject(PdfCosStream cosFormXObject)
            : base(cosFormXObject)
        {
            // Only Subtype is forced here; an existing BBox, Resources and stream data are kept,
            // and no drawing prefix is written into the stream.
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            contentStreamContainer.DeleteLine = false;
            m_graphics = new PdfGraphics(this);
            m_graphics.m_cosObject = contentStreamContainer as PdfCosStream;
            // An existing Group dictionary is wrapped so TransparencyGroup returns it; without
            // one, m_group stays null.
            PdfCosDictionary cosGroup = contentStreamContainer[PdfNames.Group] as PdfCosDictionary;
            if (cosGroup != null)
            {
                m_group = PdfGroupXObject.DrawPdfGroupXObject(cosGroup);
            }
        }

        /// <summary>
        /// Creates a form the size of the image's logical dimensions and draws the image into it so
        /// that the image's Orientation value is applied through position, rotation and flip.
        /// </summary>
        internal PdfFormXObject(PdfImage image)
            : base(new PdfCosStream())
		{
            contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            double width = image.LogicalWidth;
            double height = image.LogicalHeight;
 
            PdfCosArray initialPoint = new PdfCosArray(
                new double[] { 0, 0, width, height }); // 0 0 width height
            contentStreamContainer[PdfNames.BBox] = initialPoint;
            PdfCosArray resourceProcSet = new PdfCosArray();
            resourceProcSet.Add(new PdfCosName("PDF"));
            resourceProcSet.Add(new PdfCosName("Text"));
            resourceProcSet.Add(new PdfCosName("ImageB"));
            resourceProcSet.Add(new PdfCosName("ImageC"));
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = resourceProcSet;
            contentStreamContainer[PdfNames.Resources] = resources;
            m_graphics = new PdfGraphics(this);
            m_graphics.m_cosObject = contentStreamContainer as PdfCosStream;
            m_graphics.m_cosObject.InternalStream = new PdfBlockStream();
            
            PdfGraphics.BeginDrawContentStream(m_graphics.m_cosObject.InternalStream, 0, 0, width, height, 0);

            // The orientation is saved and the image set to TopLeft so DrawImage does not apply it
            // a second time; it is restored after the switch, though if DrawImage throws the image
            // is left at TopLeft.
            PdfImageOrientation orientation = image.Orientation;
            image.Orientation = PdfImageOrientation.TopLeft;
            // Each case picks an origin, a drawn size, a rotation angle and a flip; e.g.
            // BottomRight draws at (width,height) rotated 180 so the turned image still covers the
            // box, and for a 300 by 200 image RightTop draws at (300,0) with size 200 by 300
            // rotated -90, because a quarter turn swaps the dimensions.
            switch (orientation)
            {
                case (PdfImageOrientation.TopLeft):
                    PdfSize size = m_graphics.DrawImage(image, 0, 0, width, height);
                    break;
                case (PdfImageOrientation.TopRight):
                    size = m_graphics.DrawImage(image, 0, 0, width, height, 0, PdfFlipDirection.HorizontalFlip);
                    break;
                case (PdfImageOrientation.BottomRight):
                    size = m_graphics.DrawImage(image, width, height, width, height, 180);
                    break;
                case (PdfImageOrientation.BottomLeft):
                    size = m_graphics.DrawImage(image, 0, 0, width, height, 0, PdfFlipDirection.VerticalFlip);
                    break;
                case (PdfImageOrientation.LeftTop):
                    size = m_graphics.DrawImage(image, width, 0, height, width, -90, PdfFlipDirection.VerticalFlip);
                    break;
                case (PdfImageOrientation.RightTop):
                    size = m_graphics.DrawImage(image, width, 0, height, width, -90);
                    break;
                case (PdfImageOrientation.RightBottom):
                    size = m_graphics.DrawImage(image, 0, height, width, height, 90, PdfFlipDirection.HorizontalFlip);
                    break;
                case (PdfImageOrientation.LeftBottom):
                    m_graphics.DrawImage(image, 0, height, height, width, 90);
                    break;
                // Any other orientation value is drawn like TopLeft, unrotated and unflipped.
                default:
                    size = m_graphics.DrawImage(image, 0, 0, width, height);
                    break;
            }
            image.Orientation = orientation;
		}

        /// <summary>
        /// Appends a translation up by Height and then a y flip; combined, a point (x,y) maps to
        /// (x, Height - y), so with Height 100, y=0 lands at 100 and y=100 at 0, putting the origin
        /// at the top left with y growing downward.
        /// </summary>
        internal override void SetOriginMatrix()
        {
            PdfGraphics.Transform(m_graphics.m_cosObject.InternalStream, 1, 0, 0, 1, 0, Height);
            PdfGraphics.Transform(m_graphics.m_cosObject.InternalStream, 1, 0, 0, -1, 0, 0);
        }

        /// <summary>
        /// Restarts the drawing setup from the stored BBox; x2 and y2 are passed where the
        /// constructors pass width and height, which match for a box at the origin.
        /// </summary>
        internal override void SetContentBox()
        {
            PdfCosArray c = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
            double x1 = c.GetElementAsNumber(0);
            double y1 = c.GetElementAsNumber(1);
            double x2 = c.GetElementAsNumber(2);
            double y2 = c.GetElementAsNumber(3);
            PdfGraphics.BeginDrawContentStream(m_graphics.m_cosObject.InternalStream, x1, y1, x2, y2, 0);
        }

        /// <summary>
        /// Looks groupName up among the keys of Resources/Properties and returns a new
        /// PdfOptionalContentGroup, with DefaultState set to On, only when that entry is a
        /// dictionary container whose Type equals the Ocg value; otherwise it returns null. Each
        /// call creates a new wrapper.
        /// </summary>
        internal override PdfOptionalContentBase GetOptionalGroup(string groupName)
        {
            PdfOptionalContentGroup group = null;
            PdfCosDictionary resources = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;
                if (properties != null)
                {
                    string[] keys = properties.Keys;
                    foreach (string key in keys)
                    {
                        if (key == groupName)
                        {
                            PdfCosDictionaryContainer propertyGroupContainer = properties[key] as PdfCosDictionaryContainer;
                            if (propertyGroupContainer != null)
                            {
                                string type = propertyGroupContainer.GetKeyValueAsString(PdfNames.Type, "");
                                if (type == PdfResources.Properties.Ocg)
                                {
                                    group = new PdfOptionalContentGroup((PdfCosDictionary)propertyGroupContainer);
                                    group.DefaultState = PdfOptionalContentGroupDefaultState.On;
                                }
                            }
                        }
                    }
                }
            }
            return group;
        }

        /// <summary>
        /// Gets the dictionary of the form XObject.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return contentStreamContainer;
            }
        }

        /// <summary>
        /// Gets the width of the form XObject.
        /// </summary>
        public virtual double Width
        {
            // Recomputed from BBox on each read as x2 - x1; [10 20 110 70] gives 100. Virtual so
            // PdfPageContent can read its own stored value.
            get
            {
                PdfCosArray box = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
                double xBottom = box.GetElementAsNumber(0);
                double xTop = box.GetElementAsNumber(2);
                return xTop - xBottom;
            }
        }

        /// <summary>
        /// Gets the height of the form XObject.
        /// </summary>
        public virtual double Height
        {
            // Recomputed as y2 - y1; [10 20 110 70] gives 50.
            get
            {
                PdfCosArray box = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
                double yBottom = box.GetElementAsNumber(1);
                double yTop = box.GetElementAsNumber(3);
                return yTop - yBottom;
            }
        }

        /// <summary>
		/// Gets the graphics of the form XObject.
		/// </summary>
		public PdfGraphics Graphics
		{
            get
            {
                return m_graphics;
            }
		}

        /// <summary>
        /// Gets or sets the form's scale factors.
        /// </summary>
        public PdfMeasure Measure
        {
            get
            {
                return m_data;
            }
            // Stores the wrapper and puts its COS object under the Measure key; a null value
            // assigns null to that key.
            set
            {
                m_data = value;
                if (m_data != null)
                {
                    contentStreamContainer[PdfNames.Measure] = m_data.m_cosObject;
                }
                else
                {
                    contentStreamContainer[PdfNames.Measure] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the additional data dictionary for points in the graphic content of the form.
        /// </summary>
        public PdfPointData PointData
        {
            get
            {
                return m_pointData;
            }
            // Same pattern as Measure, using the PtData key and the wrapper's CosObject.
            set
            {
                m_pointData = value;
                if (m_pointData != null)
                {
                    contentStreamContainer[PdfNames.PtData] = m_pointData.CosObject;
                }
                else
                {
                    contentStreamContainer[PdfNames.PtData] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the transparency group.
        /// </summary>
        public PdfGroupXObject TransparencyGroup
        {
            get
            {
                return m_group;
            }
            // Same pattern as Measure for the Group key.
            set
            {
                m_group = value;
                if (m_group != null)
                {
                    contentStreamContainer[PdfNames.Group] = m_group.CosObject;
                }
                else
                {
                    contentStreamContainer[PdfNames.Group] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the transformation matrix.
        /// </summary>
        public PdfMatrix Matrix
        {
            // Returns a new PdfMatrix only when the Matrix entry exists with exactly six elements,
            // otherwise null; because each read builds a new instance, changing it has no effect
            // on the dictionary until it is assigned back.
            get
            {
                PdfMatrix m = null;
                PdfCosArray matrix = contentStreamContainer[PdfNames.Matrix] as PdfCosArray;
                if (matrix != null)
                {
                    if (matrix.Length == 6)
                    {
                        m = new PdfMatrix(matrix.DeleteBuilder());
                    }
                }
                return m;
            }
            set
            {
                if (value != null)
                {
                    // Elements are written in the order M11 M12 M21 M22 TX TY, the a b c d e f
                    // order of a PDF matrix.
                    contentStreamContainer[PdfNames.Matrix] = new PdfCosArray(new double[] { 
                        value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
                }
                else
                {
                    contentStreamContainer[PdfNames.Matrix] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the structure element that gets the marked content operators in the form's content stream.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                return m_structureElement;
            }
            set
            {
                m_structureElement = value;
            }
        }
	}
}
