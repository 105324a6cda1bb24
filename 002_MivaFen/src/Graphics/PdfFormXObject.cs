/*
 * Builds and wraps a PDF form XObject: one COS stream whose dictionary holds /Type /XObject,
 * /Subtype /Form, /BBox and /Resources, plus optional /Matrix, /Measure, /PtData and /Group
 * entries. The size and image constructors start from a box of the given size and a default
 * ProcSet list. They bind a PdfGraphics to that same stream and write an initial page transform
 * into an empty block stream. The image constructor then draws the image into it, turned and
 * flipped to match its orientation. Width and Height are read from /BBox here, and the
 * coordinate-system hooks use them when writing transforms. Most setters write straight into the
 * stream dictionary, so the wrapper and its COS data stay in step.
 */
using System;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Spatial;
using MivaFen.LogicalStructure;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Each instance owns one COS stream from the base class, which serves both as the form's
    /// dictionary and, through graphics, as the target of drawing operators.
    /// </summary>
    public class PdfFormXObject : PdfContentStreamContainer
    {
        #region private fields

        /// <summary>
        /// Its ContentStream is this form's own stream, so anything drawn through it becomes the
        /// form's content.
        /// </summary>
        PdfGraphics graphics;

        //Measure dictionary to be assigned to /Measure entry of the xobject
        PdfMeasure measure;

        PdfPointData pointData;

        /// <summary>
        /// Filled from an existing /Group dictionary by the COS constructor, or set through
        /// TransparencyGroup, whose setter mirrors it into /Group.
        /// </summary>
        PdfGroupXObject transparencyGroup;

        PdfStructureElement structureElement;

        #endregion

        /// <summary>
        /// The bounding box runs from (0, 0) to (width, height); for example, 200 by 100 gives
        /// /BBox [0 0 200 100].
        /// </summary>
        public PdfFormXObject(double width, double height)
            :base(new PdfCosStream())
        {
            contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

            PdfCosArray BBox = new PdfCosArray(0, 0, width, height);

            contentStreamContainer[PdfNames.BBox] = BBox;

            PdfCosArray ProcSet= new PdfCosArray();
            ProcSet.Add(new PdfCosName("/PDF"));
            ProcSet.Add(new PdfCosName("/Text"));
            ProcSet.Add(new PdfCosName("/ImageB"));
            ProcSet.Add(new PdfCosName("/ImageC"));

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = ProcSet;
                
            contentStreamContainer[PdfNames.Resources] = resources;

            // Graphics is bound to the same stream object, so drawing calls write into this form.
            graphics = new PdfGraphics(this);

            graphics.ContentStream = contentStreamContainer as PdfCosStream;
            // A fresh block stream gives the new form empty content before the first operator is
            // written.
            graphics.ContentStream.InternalStream = new PdfBlockStream();

            // Uses the same corners as /BBox; RestoreVisualCoordinateSystem later writes the same
            // kind of transform from whatever /BBox holds at that time.
            ContentOperatorWriter.WritePageTransform(graphics.ContentStream.InternalStream, 0, 0, width, height, 0);
        }

        /// <summary>
        /// Wraps an existing form stream. It forces /Subtype /Form, leaves /Type, /BBox and the
        /// stream's current content as they are, and does not start a new block stream.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject(PdfCosStream cosFormXObject)
            :base(cosFormXObject)
        {
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

            graphics = new PdfGraphics(this);
            graphics.ContentStream = contentStreamContainer as PdfCosStream;

            // If /Group is missing or is not a dictionary, transparencyGroup stays null; otherwise
            // FromCosGroup picks the wrapper type from the group's /S value.
            PdfCosDictionary group = contentStreamContainer[PdfNames.Group] as PdfCosDictionary;

            if(group != null)
            {
                transparencyGroup = PdfGroupXObject.FromCosGroup(group);
            }
        }

        /// <summary>
        /// Builds a form sized to the image's logical width and height and draws the image into it.
        /// </summary>
        internal PdfFormXObject(PdfImage image)
            :base(new PdfCosStream())
        {
            contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

            double width = image.LogicalWidth;
            double height = image.LogicalHeight;

            PdfCosArray BBox = new PdfCosArray(0, 0, width, height);

            contentStreamContainer[PdfNames.BBox] = BBox;

            PdfCosArray ProcSet= new PdfCosArray();
            ProcSet.Add(new PdfCosName("/PDF"));
            ProcSet.Add(new PdfCosName("/Text"));
            ProcSet.Add(new PdfCosName("/ImageB"));
            ProcSet.Add(new PdfCosName("/ImageC"));

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = ProcSet;
                
            contentStreamContainer[PdfNames.Resources] = resources;

            graphics = new PdfGraphics(this);

            graphics.ContentStream = contentStreamContainer as PdfCosStream;
            graphics.ContentStream.InternalStream = new PdfBlockStream();

            ContentOperatorWriter.WritePageTransform(graphics.ContentStream.InternalStream, 0, 0, width, height, 0);

            // The stored orientation is read first, and the image is drawn with TopLeft set. The
            // switch supplies the turn and flip for the stored value, and the original orientation
            // is put back after drawing, so the caller's image keeps its setting.
            PdfImageOrientation orientation = image.Orientation;

            image.Orientation = PdfImageOrientation.TopLeft;

            switch(orientation)
            {
                case PdfImageOrientation.TopLeft:
                    PdfSize result1 = graphics.DrawImage(image,
                                                      0,
                                                      0,
                                                      width,
                                                      height);
                    break;

                // The mirror cases draw at the origin with a flip only: TopRight flips
                // horizontally and BottomLeft flips vertically.
                case PdfImageOrientation.TopRight:
                    PdfSize result2 = graphics.DrawImage(image,
                                                      0,
                                                      0,
                                                      width,
                                                      height,
                                                      0,
                                                      PdfFlipDirection.HorizontalFlip);
                    break;

                // The 180-degree turn is anchored at the far corner (width, height) rather than at
                // the origin.
                case PdfImageOrientation.BottomRight:
                    graphics.DrawImage(image,
                                           width,
                                           height,
                                           width,
                                           height,
                                           180);
                    break;

                case PdfImageOrientation.BottomLeft:
                    PdfSize result3 = graphics.DrawImage(image,
                                                      0,
                                                      0,
                                                      width,
                                                      height,
                                                      0,
                                                      PdfFlipDirection.VerticalFlip);
                    break;

                // For the side-on cases, a -90 turn is anchored at (width, 0) and a 90 turn at (0,
                // height); LeftTop adds a vertical flip and RightBottom a horizontal flip.
                case PdfImageOrientation.LeftTop:
                    PdfSize result4 = graphics.DrawImage(image,
                                                      width,
                                                      0,
                                                      height,
                                                      width,
                                                      -90,
                                                      PdfFlipDirection.VerticalFlip);
                    break;

                case PdfImageOrientation.RightTop:
                    graphics.DrawImage(image,
                                          width,
                                          0,
                                          height,
                                          width,
                                          -90);
                    break;

                case PdfImageOrientation.RightBottom:
                    PdfSize result5 = graphics.DrawImage(image,
                                                      0,
                                                      height,
                                                      width,
                                                      height,
                                                      90,
                                                      PdfFlipDirection.HorizontalFlip);
                    break;

                case PdfImageOrientation.LeftBottom:
                    PdfSize result6 = graphics.DrawImage(image,
                                                      0,
                                                      height,
                                                      height,
                                                      width,
                                                      90);
                    break;

                default:
                    PdfSize result7 = graphics.DrawImage(image,
                                                      0,
                                                      0,
                                                      width,
                                                      height);
                    break;
            }

            image.Orientation = orientation;
        }

        /// <summary>
        /// Writes a shift up by Height and then a Y flip. Their order matters because matrix
        /// concatenation is not commutative. Height is the virtual property, so a subclass's
        /// override decides the shift.
        /// </summary>
        internal override void ResetPdfCoordinateSystem()
        {
            //move origin point to bottom left
            ContentOperatorWriter.ConcatMatrix(graphics.ContentStream.InternalStream, 1, 0, 0, 1, 0, Height);

            //Flip Y axis
            ContentOperatorWriter.ConcatMatrix(graphics.ContentStream.InternalStream, 1, 0, 0, -1, 0, 0);
        }

        /// <summary>
        /// Writes a page transform from the four /BBox numbers (left, bottom, right, top), the same
        /// call the size constructors make, so /BBox must be an array with at least four numbers.
        /// </summary>
        internal override void RestoreVisualCoordinateSystem()
        {
            /////////////////////////////////////////
            //write a drawing operation which sets the size of the form
            PdfCosArray BBox = contentStreamContainer[PdfNames.BBox] as PdfCosArray;

            double left = BBox.GetElementAsNumber(0);
            double bottom = BBox.GetElementAsNumber(1);
            double right = BBox.GetElementAsNumber(2);
            double top = BBox.GetElementAsNumber(3);

            ContentOperatorWriter.WritePageTransform(graphics.ContentStream.InternalStream, left, bottom, right, top, 0);
        }

        /// <summary>
        /// Returns the form's own stream, so writing to it changes the form directly.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return contentStreamContainer;
            }
        }

        /// <summary>
        /// Width is right minus left from /BBox; for example, [10 20 110 70] gives 100, and Height
        /// below gives 50 from the same box. PdfPageContent overrides both.
        /// </summary>
        public virtual double Width
        {
            get
            {
                PdfCosArray BBox = contentStreamContainer[PdfNames.BBox] as PdfCosArray;

                double left = BBox.GetElementAsNumber(0);

                return (BBox.GetElementAsNumber(2) - left);
            }
        }

        public virtual double Height
        {
            get
            {
                PdfCosArray BBox = contentStreamContainer[PdfNames.BBox] as PdfCosArray;

                double bottom = BBox.GetElementAsNumber(1);

                return (BBox.GetElementAsNumber(3) - bottom);
            }
        }

        public PdfGraphics Graphics
        {
            get
            {
                return graphics;
            }
        }

        /// <summary>
        /// Setting a measure also stores its dictionary under /Measure, and null assigns null to
        /// that entry; PointData and TransparencyGroup follow the same pattern.
        /// </summary>
        public PdfMeasure Measure
        {
            get
            {
                return measure;
            }
            set
            {
                measure = value;

                if(measure != null)
                {
                    contentStreamContainer[PdfNames.Measure] = measure.CosDictionary;
                }
                else
                {
                    contentStreamContainer[PdfNames.Measure] = null;
                }
            }
        }

        public PdfPointData PointData
        {
            get
            {
                return pointData;
            }
            set
            {
                pointData = value;

                if(pointData != null)
                {
                    contentStreamContainer[PdfNames.PtData] = pointData.CosDictionary;
                }
                else
                {
                    contentStreamContainer[PdfNames.PtData] = null;
                }
            }
        }

        public PdfGroupXObject TransparencyGroup
        {
            get
            {
                return transparencyGroup;
            }
            set
            {
                transparencyGroup = value;

                if(transparencyGroup != null)
                {
                    contentStreamContainer[PdfNames.Group] = transparencyGroup.CosDictionary;
                }
                else
                {
                    contentStreamContainer[PdfNames.Group] = null;
                }
            }
        }

        /// <summary>
        /// The getter returns a matrix only when /Matrix is an array of exactly six entries and
        /// null in every other case. The setter writes M11, M12, M21, M22, TX, TY in that order.
        /// </summary>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix matrix = null;

                PdfCosArray matrixArray = contentStreamContainer[PdfNames.Matrix] as PdfCosArray;

                if(matrixArray != null)
                {
                    if(matrixArray.Length == 6)
                    {
                        matrix = new PdfMatrix(matrixArray.ToDoubleArray());
                    }
                }

                return matrix;
            }
            set
            {
                if(value != null)
                {
                    contentStreamContainer[PdfNames.Matrix] = new PdfCosArray(value.M11, value.M12, value.M21, value.M22, value.TX, value.TY);
                }
                else
                {
                    contentStreamContainer[PdfNames.Matrix] = null;
                }
            }
        }

        /// <summary>
        /// Kept only on the object; neither accessor writes anything into the stream dictionary.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                return structureElement;
            }
            set
            {
                structureElement = value;
            }
        }
    }
}
