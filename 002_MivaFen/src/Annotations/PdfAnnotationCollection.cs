/*
 * Keeps a page's annotation list and the page dictionary's /Annots array in step by index, and
 * adds a circle annotation. The collection overrides write each insert, replace, removal and move
 * into both the managed list and the COS array, and maintain the annotation's Page link and its /P
 * back-reference to the page dictionary. The circle annotation stores its interior color, border
 * color, border width and rectangle in its COS dictionary. After most changes it rebuilds its
 * normal appearance stream, drawing an ellipse from four Bézier curves inside the rectangle.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a PDF annotation collection.
    /// </summary>
    public class PdfAnnotationCollection : Collection<PdfAnnotation>
    {
        /// <summary>
        /// The page whose dictionary (ContentStreamContainer) holds the /Annots array that this
        /// collection mirrors; it is set once by the internal constructor.
        /// </summary>
        private PdfPage page;
        internal PdfAnnotationCollection(PdfPage page)
        {
            this.page = page;
        }

        /// <summary>
        /// Inserts an annotation into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The annotation to insert. The value can be null.</param>
        protected override void InsertItem(int index, PdfAnnotation newItem)
        {
            // An annotation already in the list is ignored, so adding the same object twice leaves
            // Count unchanged and writes nothing to /Annots.
            if (IndexOf(newItem) == -1)
            {
                // The /Annots array is created the first time an annotation is added to a page
                // that has none; the as-cast also yields null when the entry holds something other
                // than an array, and that entry is then replaced.
                var annotationsArray = page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
                if (annotationsArray == null)
                {
                    annotationsArray = new PdfCosArray();
                    page.ContentStreamContainer[PdfNames.Annots] = annotationsArray;
                }
                base.InsertItem(index, newItem);
                newItem.Page = page;
                // The COS insert uses the same index as the list so both sequences stay aligned:
                // inserting at 1 into [A, B] gives [A, new, B] in each.
                if (annotationsArray.IndexOf(newItem.CosAnnotation) == -1)
                {
                    annotationsArray.Insert(index, newItem.CosAnnotation);
                    // /P points the annotation dictionary back at the page dictionary that now
                    // lists it.
                    newItem.CosAnnotation[PdfNames.P] = page.ContentStreamContainer;
                }
            }
        }

        /// <summary>
        /// Replaces the annotation at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the annotation to replace.</param>
        /// <param name="newItem">The new annotation. The value can be null.</param>
        protected override void SetItem(int index, PdfAnnotation newItem)
        {
            // The outgoing annotation is detached from the page before its replacement is stored
            // at the same position.
            base[index].Page = null;
            base.SetItem(index, newItem);
            newItem.Page = page;
            PdfCosArray annotationsArray = page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
            if (annotationsArray == null)
            {
                annotationsArray = new PdfCosArray();
                page.ContentStreamContainer[PdfNames.Annots] = annotationsArray;
            }
            // Overwrites the COS entry at the same position, relying on /Annots having the same
            // order as the list.
            annotationsArray[index] = newItem.CosAnnotation;
            newItem.CosAnnotation[PdfNames.P] = page.ContentStreamContainer;
        }

        /// <summary>
        /// Removes the annotation from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the annotation to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The annotation is detached first, while it can still be reached by index, so the
            // removed object no longer reports this page.
            base[index].Page = null;
            base.RemoveItem(index);
            PdfCosArray annotationsArray = page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
            // The COS entry at the same index is removed, keeping list and /Annots the same length
            // and order.
            annotationsArray.RemoveAt(index);
        }

        /// <summary>
        /// Removes all annotations from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Clears each annotation's /P back-reference while the items are still reachable by
            // index, before the list itself is emptied.
            for (int i = Count - 1; i >= 0; i--)
            {
                this[i].CosAnnotation[PdfNames.P] = null;
            }
            // The whole /Annots entry is cleared rather than left as an empty array.
            page.ContentStreamContainer[PdfNames.Annots] = null;
            base.ClearItems();
        }

        /// <summary>
        /// Moves an existing annotation within the collection.
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        /// <param name="step">The step.</param>
        public bool MoveAnnotation(PdfAnnotation annotation, int step)
        {
            // Returns false without changes when the annotation is absent, step is zero, or the
            // target index falls outside 0..Count-1. With Count 3, index 2 and step 1 give 3 >= 3,
            // so false; index 2 and step -2 give 0, which is allowed.
            int index = IndexOf(annotation);
            if (index == -1 || step == 0 || index + step < 0 && step < 0 || index + step >= Count && step > 0)
            {
                return false;
            }
            // Base methods are called directly so the overridden RemoveItem and InsertItem neither
            // touch /Annots nor clear the Page link. The target index is applied after removal, so
            // moving index 0 by 2 in [A, B, C] gives [B, C, A].
            base.RemoveItem(index);
            base.InsertItem(index + step, annotation);
            var annotationsArray = page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
            // The same remove-then-insert is applied to the COS array so /Annots ends in the same
            // order as the list.
            var objToMove = annotationsArray[index];
            annotationsArray.RemoveAt(index);
            annotationsArray.Insert(index + step, objToMove);
            return true;
        }
    }

    /// <summary>
    /// Circle Annotation
    /// </summary>
    /// <example>
    /// <code language="C#" title="Circle Annotation Sample" source="..\..\AnnotationsSamples.cs" region="CircleAnnotation"/>
    /// <code language="VBNET" title="Circle Annotation Sample" source="..\..\AnnotationsSamples.vb" region="CircleAnnotation"/>
    /// </example>
    public class PdfCircleAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCircleAnnotation" /> class.
        /// </summary>
        public PdfCircleAnnotation() : base()
        {
            // A new circle defaults to a 1×1 rectangle at the origin and an RGB border color of
            // (1, 0, 0). It gets an appearance stream at once.
            CosAnnotation[PdfNames.Subtype] = PdfNames.Circle;
            CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[]{0, 0, 1, 1});
            CosAnnotation[PdfNames.C] = new PdfCosArray(new double[]{1, 0, 0});
            annotationType = PdfAnnotationType.Circle;
            GenerateAppearance();
        }

        /// <summary>
        /// Wraps a dictionary that already exists; unlike the public constructor, this one does not
        /// call GenerateAppearance itself.
        /// </summary>
        internal PdfCircleAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.Circle;
        }

        /// <summary>
        /// Gets or sets the color of the interior.
        /// </summary>
        /// <value>
        /// The color of the interior.
        /// </value>
        public PdfColor InteriorColor
        {
            // /IC holds components in the 0..1 range, and the array length selects the color type:
            // 1 is gray, 3 is RGB, 4 is CMYK. Any other length, or no array, gives null. RGB
            // components are scaled to bytes with rounding, so 0.5 becomes (byte)(127.5 + 0.5) =
            // 128.
            get
            {
                PdfColor pdfColor = null;
                PdfCosArray pdfCosArray = CosAnnotation[PdfNames.IC] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] components = pdfCosArray.ToDoubleArray();
                    switch (components.Length)
                    {
                        case 1:
                            pdfColor = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            pdfColor = new PdfRgbColor((byte)((255 * components[0]) + 0.5), (byte)((255 * components[1]) + 0.5), (byte)((255 * components[2]) + 0.5));
                            break;
                        case 4:
                            pdfColor = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                    }
                }
                return pdfColor;
            }
            set
            {
                // Assigning the value the getter already reports, as judged by PdfColor's !=
                // operator, skips both the write and the regeneration.
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        // Only gray, RGB and CMYK are accepted, matching the 1, 3 and 4 component
                        // cases the getter maps back.
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                        }
                        double[] colorComponents = value.Components;
                        CosAnnotation[PdfNames.IC] = new PdfCosArray(colorComponents);
                    }
                    else
                    {
                        // Clearing /IC leaves the shape unfilled in the regenerated appearance.
                        CosAnnotation[PdfNames.IC] = null;
                    }
                    GenerateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the border (/BS) of the annotation.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            // Delegates to the inherited AnnotationBorder member without regenerating the
            // appearance here.
            get { return AnnotationBorder; }
            set { AnnotationBorder = value; }
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>
        /// The color of the border.
        /// </value>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor pdfColor = null;
                PdfCosArray pdfCosArray = CosAnnotation[PdfNames.C] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] components = pdfCosArray.ToDoubleArray();
                    switch (components.Length)
                    {
                        case 1:
                            pdfColor = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            pdfColor = new PdfRgbColor((byte)((255 * components[0]) + 0.5), (byte)((255 * components[1]) + 0.5), (byte)((255 * components[2]) + 0.5));
                            break;
                        case 4:
                            pdfColor = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                    }
                }
                return pdfColor;
            }
            set
            {
                // Unlike InteriorColor, there is no equality check: every assignment rewrites /C
                // and regenerates the appearance.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                    }
                    double[] colorComponents = value.Components;
                    CosAnnotation[PdfNames.C] = new PdfCosArray(colorComponents);
                }
                else
                {
                    CosAnnotation[PdfNames.C] = null;
                }
                GenerateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the border width.
        /// </summary>
        /// <value>
        /// The border width.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">BorderWidth</exception>
        public double BorderWidth
        {
            get
            {
                // The width defaults to 1 when there is no /BS dictionary or it lacks a /W number.
                double borderWidth = 1;
                PdfCosDictionary borderStyleDict = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                if (borderStyleDict != null)
                {
                    borderWidth = borderStyleDict.GetKeyValueAsNumber("/W", 1D);
                }
                return borderWidth;
            }
            set
            {
                // Negative widths throw; assigning the current width does nothing.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }
                else if (value != BorderWidth)
                {
                    PdfCosDictionary borderStyleDict = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                    if (borderStyleDict == null)
                    {
                        // A /BS dictionary created here gets the PdfNames.S name as its /S entry
                        // before /W is written.
                        borderStyleDict = new PdfCosDictionary();
                        CosAnnotation[PdfNames.BS] = borderStyleDict;
                        borderStyleDict[PdfNames.S] = PdfNames.S;
                    }
                    borderStyleDict[PdfNames.W] = new PdfCosNumber(value);
                    GenerateAppearance();
                }
            }
        }

        /// <summary>
        /// Setting the rectangle regenerates the appearance so the drawing is rebuilt against the
        /// new size.
        /// </summary>
        internal override PdfStandardRectangle StandardRectangle
        {
            get 
            { 
                return base.StandardRectangle; 
            }
            set
            {
                base.StandardRectangle = value;
                GenerateAppearance();
            }
        }

        /// <summary>
        /// Builds a Form XObject with a PDF ProcSet, compresses it, installs it as the /AP normal
        /// (/N) appearance and caches it in the appearance field.
        /// </summary>
        internal override void GenerateAppearance()
        {
            PdfCosStream annotationStream = new PdfCosStream();
            annotationStream[PdfNames.Type] = PdfNames.XObject;
            annotationStream[PdfNames.Subtype] = PdfNames.Form;
            annotationStream[PdfNames.FormType] = new PdfCosNumber(1);
            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);
            PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
            resourcesDictionary[PdfNames.ProcSet] = procSetArray;
            // An ExtGState is added only when 0 <= Opacity < 1. It sets both stroking (CA) and
            // non-stroking (ca) alpha under the resource name /Opacity, which the content stream
            // selects with "gs".
            string annotationOpacity = string.Empty;
            if (Opacity < 1) 
            {
                if (Opacity >= 0) 
                {
                    PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer();
                    pdfCosDictionaryContainer[PdfNames.Type] = PdfNames.ExtGState;
                    pdfCosDictionaryContainer[PdfNames.CA] = new PdfCosNumber(Opacity);
                    pdfCosDictionaryContainer[PdfNames.ca] = new PdfCosNumber(Opacity);
                    PdfCosDictionary extGStateDictionary = new PdfCosDictionary();
                    extGStateDictionary["/Opacity"] = pdfCosDictionaryContainer;
                    resourcesDictionary[PdfNames.ExtGState] = extGStateDictionary; 
                    annotationOpacity = "/Opacity gs\r\n";
                }
            }
            annotationStream[PdfNames.Resources] = resourcesDictionary;
            PdfStandardRectangle annotationRect = StandardRectangle;
            double annotationWidth = annotationRect.Width;
            double annotationHeight = annotationRect.Height;
            int rotationDegrees = Rotation;
            // For quarter turns, width and height swap so the BBox describes the unrotated form: a
            // 100×50 rectangle at 90 degrees gives a BBox of [0 0 50 100]. The box and angle then
            // feed GetQuarterTurnMatrix for /Matrix.
            if (rotationDegrees == 90 || rotationDegrees == -90 || rotationDegrees == 270 || rotationDegrees == -270) 
            {
                annotationWidth = annotationRect.Height;
                annotationHeight = annotationRect.Width;
            }
            double[] annotationBoundingBox = new double[]{0, 0, annotationWidth, annotationHeight};
            annotationStream[PdfNames.BBox] = new PdfCosArray(annotationBoundingBox);
            double[] annotatioBoundingMatrix = ContentOperatorWriter.GetQuarterTurnMatrix(annotationBoundingBox, rotationDegrees);
            annotationStream[PdfNames.Matrix] = new PdfCosArray(annotatioBoundingMatrix);
            annotationStream.InternalStream = new PdfBlockStream();
            ContentStreamWriter.WriteText(annotationStream.InternalStream, annotationOpacity);
            double borderWidth = BorderWidth;
            // Painting operator table: index 0 paints nothing, 1 "f" fills, 2 "S" strokes, 3 "B"
            // fills and strokes. A border color with a positive width adds 2 and an interior color
            // adds 1, so both together select "B".
            string[] annotationDrawOperators = new string[]{string.Empty, "f", "S", "B"};
            int drawOperatorIndex = 0;
            if (BorderColor != null && borderWidth > 0)
            {
                // doubleBuffer is scratch storage shared with the base class; the returned value
                // marks where the written components end.
                int colorEnd = BorderColor.GetComponents(doubleBuffer, 0);
                ContentStreamWriter.WriteColor(annotationStream.InternalStream, doubleBuffer, 0, colorEnd, true);
                drawOperatorIndex = 2;
            }
            if (InteriorColor != null)
            {
                int colorEnd = InteriorColor.GetComponents(doubleBuffer, 0);
                ContentStreamWriter.WriteColor(annotationStream.InternalStream, doubleBuffer, 0, colorEnd, false);
                drawOperatorIndex += 1;
            }
            // The line width is written whenever it is positive, whether or not a border color was
            // set.
            if (borderWidth > 0) 
            { 
                ContentStreamWriter.WriteNumbers(annotationStream.InternalStream, new double[] { borderWidth });
                ContentStreamWriter.WriteText(annotationStream.InternalStream, "w\n");
            }
            // About 0.5523, the usual Bézier constant that makes each cubic curve approximate a
            // quarter of a circle or ellipse.
            double c = 0.552299976348877;
            double circleCenterX = annotationWidth / 2;
            double circleCenterY = annotationHeight / 2;
            // Each radius is half the box minus half the border width, less one more unit, so the
            // stroke stays inside the BBox. For width 100 and border 2: (100 - 2) / 2 - 1 = 48
            // around centre 50, so the stroke's outer edge reaches 50 + 48 + 1 = 99.
            double circleX = (annotationWidth - borderWidth) / 2 - 1;
            double circleY = (annotationHeight - borderWidth) / 2 - 1;
            // The path starts at the rightmost point, and the four curves run counter-clockwise
            // through the top, left and bottom points back to the start.
            ContentStreamWriter.WriteNumbers(annotationStream.InternalStream, new double[] { circleCenterX + circleX, circleCenterY });
            ContentStreamWriter.WriteText(annotationStream.InternalStream, "m\n");
            ContentStreamWriter.WriteNumbers(annotationStream.InternalStream, new double[] { circleCenterX + circleX, circleCenterY + circleY * c, circleCenterX + circleX * c, circleCenterY + circleY, circleCenterX, circleCenterY + circleY });
            ContentStreamWriter.WriteText(annotationStream.InternalStream, "c\n");
            ContentStreamWriter.WriteNumbers(annotationStream.InternalStream, new double[] { circleCenterX - circleX * c, circleCenterY + circleY, circleCenterX - circleX, circleCenterY + circleY * c, circleCenterX - circleX, circleCenterY });
            ContentStreamWriter.WriteText(annotationStream.InternalStream, "c\n");
            ContentStreamWriter.WriteNumbers(annotationStream.InternalStream, new double[] { circleCenterX - circleX, circleCenterY - circleY * c, circleCenterX - circleX * c, circleCenterY - circleY, circleCenterX, circleCenterY - circleY });
            ContentStreamWriter.WriteText(annotationStream.InternalStream, "c\n");
            ContentStreamWriter.WriteNumbers(annotationStream.InternalStream, new double[] { circleCenterX + circleX * c, circleCenterY - circleY, circleCenterX + circleX, circleCenterY - circleY * c, circleCenterX + circleX, circleCenterY });
            ContentStreamWriter.WriteText(annotationStream.InternalStream, "c\n");
            ContentStreamWriter.WriteText(annotationStream.InternalStream, annotationDrawOperators[drawOperatorIndex] + "\n");
            // The stream is compressed only after all content is written, and /Filter declares
            // FlateDecode so readers decode it.
            annotationStream.InternalStream = StreamFilters.FlateEncode(annotationStream.InternalStream);
            annotationStream[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[PdfNames.N] = annotationStream;
            // Any existing /AP dictionary is replaced as a whole, leaving only the /N entry built
            // here.
            CosAnnotation[PdfNames.AP] = appearanceDictionary;
            appearance = new PdfAnnotationAppearance(annotationStream);
        }
    }
}
