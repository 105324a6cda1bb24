/*
 * Builds or wraps a PDF form XObject, which is a COS stream dictionary holding a type, a subtype,
 * a bounding box and resources, together with a PdfGraphics that writes into that same stream. One
 * constructor creates an empty form of a given size, one wraps an existing stream and keeps its
 * content, and one builds a form that draws an image with its orientation baked in. Width and
 * Height are read from BBox on every call, so they follow later edits to the dictionary. The
 * Measure, PointData, TransparencyGroup and Matrix setters write straight into the dictionary,
 * while StructureElement is held only in a field.
 */
using System;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Spatial;
using MivaFen.LogicalStructure;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents form x-object.
    /// </summary>
    public class PdfFormXObject : PdfContentStreamContainer
    {
        /// <summary>
        /// Set in every constructor, with its ReplaceFile pointing at the same stream as
        /// contentStreamContainer, so any drawing through Graphics lands in this form's content.
        /// </summary>
        private PdfGraphics pdfGraphics;
        private PdfMeasure measure;
        private PdfPointData ptData;
        /// <summary>
        /// Filled from a dictionary /Group entry by the wrapping constructor, or through the
        /// TransparencyGroup setter.
        /// </summary>
        private PdfGroupXObject group;
        private PdfStructureElement structureElement;

        /// <summary>
        /// Creates form x-object with specified width and height.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public PdfFormXObject(double width, double height)
            : base(new PdfCosStream())
        {
            contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

            // The box runs from the origin to the requested size; for 200 by 100 it is [0 0 200
            // 100], which Width and Height then read back as 200 and 100.
            PdfCosArray bbox = new PdfCosArray(0d, 0d, width, height);
            contentStreamContainer[PdfNames.BBox] = bbox;

            // Four ProcSet names are resolved at runtime and stored as the only entry of a new
            // Resources dictionary.
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(71934)));
            procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(16870)));
            procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(25629)));
            procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(25644)));

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;

            contentStreamContainer[PdfNames.Resources] = resources;

            // The cast yields the stream passed to the base constructor; the new empty
            // PdfBlockStream becomes the target for drawn content.
            pdfGraphics = new PdfGraphics(this);
            pdfGraphics.ReplaceFile = contentStreamContainer as PdfCosStream;
            pdfGraphics.ReplaceFile.InternalStream = new PdfBlockStream();

            // Prepares the new content stream using the same extents as BBox; ConnectStub makes
            // this same call with values read back from BBox.
            FileManager.BuildFile(pdfGraphics.ReplaceFile.InternalStream, 0, 0, width, height, FormatType.None);
        }

        /// <summary>
        /// Creates instance of PdfFormXObject class.
        /// </summary>
        /// <param name="cosFormXObject"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject(PdfCosStream cosFormXObject)
            : base(cosFormXObject)
        {
            // Only Subtype is forced here; Type, BBox and Resources are kept as they are in the
            // wrapped stream.
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            contentStreamContainer.SplitCommand = false;

            pdfGraphics = new PdfGraphics(this);
            // No new InternalStream is assigned, so the wrapped stream's existing content is kept.
            pdfGraphics.ReplaceFile = contentStreamContainer as PdfCosStream;

            // A group is created only when /Group is a dictionary; if it is missing or of another
            // type, group stays null.
            object o = contentStreamContainer[PdfNames.Group];
            PdfCosDictionary groupDictionary = o as PdfCosDictionary;
            if (groupDictionary != null)
            {
                group = PdfGroupXObject.DisconnectForm(groupDictionary);
            }
        }

        /// <summary>
        /// Creates form x-object that draws the specified image with its orientation applied.
        /// </summary>
        /// <param name="image"></param>
        internal PdfFormXObject(PdfImage image)
            : base(new PdfCosStream())
        {
            contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

            // The form is sized to the image's logical dimensions, and the switch below places the
            // image inside that box.
            double logicalWidth = image.LogicalWidth;
            double logicalHeight = image.LogicalHeight;

            PdfCosArray bbox = new PdfCosArray(0d, 0d, logicalWidth, logicalHeight);
            contentStreamContainer[PdfNames.BBox] = bbox;

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(71934)));
            procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(16870)));
            procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(25629)));
            procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(25644)));

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;

            contentStreamContainer[PdfNames.Resources] = resources;

            pdfGraphics = new PdfGraphics(this);
            pdfGraphics.ReplaceFile = contentStreamContainer as PdfCosStream;
            pdfGraphics.ReplaceFile.InternalStream = new PdfBlockStream();

            FileManager.BuildFile(pdfGraphics.ReplaceFile.InternalStream, 0, 0, logicalWidth, logicalHeight, FormatType.None);

            // The image is set to TopLeft so it is drawn without its own orientation while the
            // switch applies the matching transform; the original value is put back afterwards.
            PdfImageOrientation orientation = image.Orientation;
            image.Orientation = PdfImageOrientation.TopLeft;

            // Each orientation selects an origin, a size, a rotation in degrees and an optional
            // flip; for RightTop the image is placed at (logicalWidth, 0), given the swapped size
            // (logicalHeight, logicalWidth) and rotated by -90.
            switch (orientation)
            {
                case PdfImageOrientation.TopLeft:
                    PdfSize tmpSize = pdfGraphics.DrawImage(image, 0, 0, logicalWidth, logicalHeight);
                    break;
                case PdfImageOrientation.TopRight:
                    PdfSize tmpSize1 = pdfGraphics.DrawImage(image, 0, 0, logicalWidth, logicalHeight, 0, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.BottomRight:
                    pdfGraphics.DrawImage(image, logicalWidth, logicalHeight, logicalWidth, logicalHeight, 180);
                    break;
                case PdfImageOrientation.BottomLeft:
                    pdfGraphics.DrawImage(image, 0, 0, logicalWidth, logicalHeight, 0, PdfFlipDirection.VerticalFlip);
                    break;
                case PdfImageOrientation.LeftTop:
                    pdfGraphics.DrawImage(image, logicalWidth, 0, logicalWidth, logicalHeight, -90, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.RightTop:
                    PdfSize tmpSize2 = pdfGraphics.DrawImage(image, logicalWidth, 0, logicalHeight, logicalWidth, -90);
                    break;
                case PdfImageOrientation.RightBottom:
                    PdfSize tmpSize3 = pdfGraphics.DrawImage(image, 0, logicalHeight, logicalWidth, logicalHeight, 90, PdfFlipDirection.HorizontalFlip);
                    break;
                case PdfImageOrientation.LeftBottom:
                    PdfSize tmpSize4 = pdfGraphics.DrawImage(image, 0, logicalHeight, logicalHeight, logicalWidth, 90);
                    break;
                // Values not listed are drawn as TopLeft.
                default:
                    PdfSize tmpSize5 = pdfGraphics.DrawImage(image, 0, 0, logicalWidth, logicalHeight);
                    break;
            }

            // Restores the caller's orientation value on the image.
            image.Orientation = orientation;
        }

        /// <summary>
        /// Passes two sets of six numbers to the content stream that differ only by a Height offset
        /// in the sixth place and a -1 in the fourth, which is a vertical shift by Height followed
        /// by a flip of y.
        /// </summary>
        internal override void BatchBuildImage()
        {
            FileManager.FreeAddin(pdfGraphics.ReplaceFile.InternalStream, 1, 0, 0, 1, 0, Height);
            FileManager.FreeAddin(pdfGraphics.ReplaceFile.InternalStream, 1, 0, 0, -1, 0, 0);
        }

        /// <summary>
        /// Prepares the content stream again from the current BBox, taking elements 0 to 3 as the
        /// four extents; this needs a BBox array to be present.
        /// </summary>
        internal override void ConnectStub()
        {
            PdfCosArray bBox = (PdfCosArray)contentStreamContainer[PdfNames.BBox];
            double left, right, top, bottom;
            left = bBox.GetElementAsNumber(0);
            top = bBox.GetElementAsNumber(1);
            right = bBox.GetElementAsNumber(2);
            bottom = bBox.GetElementAsNumber(3);
            FileManager.BuildFile(pdfGraphics.ReplaceFile.InternalStream, left, top, right, bottom, FormatType.None);
        }

        /// <summary>
        /// Looks up xObjectName among the keys of Resources/Properties and returns a new optional
        /// content group, with its default state set to On, only when that entry is a dictionary
        /// whose Type matches a name resolved at runtime. In every other case it returns null.
        /// </summary>
        internal override PdfOptionalContentBase CheckToolbar(string xObjectName)
        {
            PdfOptionalContentGroup ocg = null;

            PdfCosDictionary resourcesContainer = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resourcesContainer != null)
            {
                PdfCosDictionary propertiesDictionary = resourcesContainer[PdfNames.Properties] as PdfCosDictionary;
                if (propertiesDictionary != null)
                {
                    // Dictionary keys are unique, so at most one key can match even though the
                    // loop runs over all of them.
                    foreach (string key in propertiesDictionary.Keys)
                    {
                        if (key == xObjectName)
                        {
                            PdfCosDictionaryContainer propertiesContainer = propertiesDictionary[key] as PdfCosDictionaryContainer;
                            if (propertiesContainer != null)
                            {
                                if (propertiesContainer.GetKeyValueAsString(PdfNames.Type, string.Empty) == SelectionResolver.NavigateProcess(12739))
                                {
                                    ocg = new PdfOptionalContentGroup(propertiesContainer);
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
        /// Gets base cos dictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                // Returns the live dictionary rather than a copy, so edits made through it change
                // this form directly.
                return contentStreamContainer;
            }
        }

        /// <summary>
        /// Gets logical width of form x-object.
        /// </summary>
        public virtual double Width
        {
            get
            {
                // Width is BBox[2] minus BBox[0]; for [10 0 110 50] that gives 100.
                PdfCosArray bBox = (PdfCosArray)contentStreamContainer[PdfNames.BBox];
                double left, right;
                left = bBox.GetElementAsNumber(0);
                right = bBox.GetElementAsNumber(2);
                return (right - left);
            }
        }

        /// <summary>
        /// Gets logical height of form x-object.
        /// </summary>
        public virtual double Height
        {
            get
            {
                // Height is BBox[3] minus BBox[1]; for [10 0 110 50] that gives 50.
                PdfCosArray bBox = (PdfCosArray)contentStreamContainer[PdfNames.BBox];
                double top, bottom;
                top = bBox.GetElementAsNumber(1);
                bottom = bBox.GetElementAsNumber(3);
                return (bottom - top);
            }
        }

        /// <summary>
        /// Gets form x-object graphics.
        /// </summary>
        public PdfGraphics Graphics
        {
            get
            {
                return pdfGraphics;
            }
        }

        /// <summary>
        /// Gets or sets form x-object measure.
        /// </summary>
        public PdfMeasure Measure
        {
            get { return measure; }
            set
            {
                measure = value;
                if (measure != null)
                {
                    // The dictionary stores the measure's BatchBuildTreeNode, not the PdfMeasure
                    // itself, so the field and the entry are kept in step only through this
                    // setter.
                    contentStreamContainer[PdfNames.Measure] = measure.BatchBuildTreeNode;
                }
                else
                {
                    contentStreamContainer[PdfNames.Measure] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets form x-object point data.
        /// </summary>
        public PdfPointData PointData
        {
            get { return ptData; }
            set
            {
                ptData = value;
                if (ptData != null)
                {
                    // The dictionary stores the point data's NavigateProcess object; assigning
                    // null writes a null PdfCosObject to /PtData.
                    contentStreamContainer[PdfNames.PtData] = ptData.NavigateProcess;
                }
                else
                {
                    contentStreamContainer[PdfNames.PtData] = (PdfCosObject)null;
                }
            }
        }

        /// <summary>
        /// Gets or sets transparency group for form x-object.
        /// </summary>
        public PdfGroupXObject TransparencyGroup
        {
            get { return group; }
            set
            {
                group = value;
                if (group != null)
                {
                    // The dictionary stores the group's NavigateProcess object, which is the same
                    // kind of value the wrapping constructor reads back from /Group.
                    contentStreamContainer[PdfNames.Group] = group.NavigateProcess;
                }
                else
                {
                    contentStreamContainer[PdfNames.Group] = (PdfCosObject)null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the matrix used to transform a content stream before it is interpreted by a renderer,
        /// mapping from form space into the text space of the enclosing page description.
        /// </summary>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix matrix = null;
                // Returns null when /Matrix is absent, is not an array, or does not hold exactly
                // six numbers; otherwise it builds a new PdfMatrix on each call.
                PdfCosArray cosArray = contentStreamContainer[PdfNames.Matrix] as PdfCosArray;
                if (cosArray != null)
                {
                    if (cosArray.Length == 6)
                    {
                        matrix = new PdfMatrix(cosArray.PublishToolbox());
                    }
                }

                return matrix;
            }
            set
            {
                if (value != null)
                {
                    // Writes the values in the order M11, M12, M21, M22, TX, TY, which is the
                    // six-element layout the getter reads back.
                    contentStreamContainer[PdfNames.Matrix] = new PdfCosArray(value.M11, value.M12, value.M21, value.M22, value.TX, value.TY);
                }
                else
                {
                    contentStreamContainer[PdfNames.Matrix] = null;
                }
            }
        }

        /// <summary>
        /// Specifies the role that the form xobject plays in thelogical structures.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                return structureElement;
            }
            set
            {
                // Stored only in the field and not written to the dictionary.
                structureElement = value;
            }
        }

    }
}
