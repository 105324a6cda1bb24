/*
 * Represents a line annotation, keeping its geometry, end symbols, colours and border in the L,
 * Rect, LE, IC and BS entries of DetachDialog, and rebuilding a Form XObject appearance through
 * UnregisterAddin after changes. Points set by callers are cached in startPoint and endPoint. Once
 * a page is attached they are converted with DiskSet.DetachQueue before they reach L; without a
 * page they wait until SetPoints or OnPageUpdated writes them. When the point setters,
 * OnPageUpdated and VisualRectangle write L, they also recompute Rect as the line's bounding box
 * padded by five border widths. The appearance draws the end symbols first and the line after
 * them, and closes everything with at most one paint operator. XFDF export writes a line element
 * with the raw L numbers and symbol names; import reads them back, routing the interior colour and
 * the symbols through their property setters.
 */
using System;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Annotations
{
    /// <summary>
    /// The markup annotation represents line (arrow, or any other).
    /// </summary>
    public class PdfLineAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Shared border object. Every member that reads Width depends on it: Rect padding, end
        /// symbol sizes and the line width in the appearance. PrintDockingPane links it back to
        /// this annotation.
        /// </summary>
        private PdfAnnotationBorder border;

        /// <summary>
        /// Points as callers passed them, before DiskSet conversion against the page. They persist
        /// while no page is set, so SetPoints and OnPageUpdated can write them into L later. Once a
        /// page exists, the getters overwrite them from L.
        /// </summary>
        private PdfPoint startPoint;
        private PdfPoint endPoint;

        /// <summary>
        /// The constructor which initializes new instance of line annotation.
        /// </summary>
        public PdfLineAnnotation()
        {
            // A new annotation starts with Subtype Line, C set to the components 1 0 0, and both
            // Rect and L set to 0 0 1 1, so the first appearance has a line to draw.
            DetachDialog[PdfNames.Subtype] = PdfNames.Line;
            DetachDialog[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
            DetachDialog[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 }); //make it not null initially
            DetachDialog[PdfNames.L] = new PdfCosArray(new double[] { 0, 0, 1, 1 }); //make it not null initially
            annotationType = PdfAnnotationType.Line;

            // The border must exist before UnregisterAddin runs, because that method and the
            // symbol drawing both read border.Width.
            border = new PdfAnnotationBorder(); //BS
            border.PrintDockingPane = this;

            // Builds the first appearance stream from the default entries set above.
            UnregisterAddin(true);
        }

        /// <summary>
        /// Wraps a dictionary read from a file. UnregisterAddin is not called here, so the stored
        /// appearance stays as it is until a property changes.
        /// </summary>
        internal PdfLineAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.Line;

            // A loaded annotation gets a border object from its BS dictionary when it has one.
            // Otherwise it gets a default border, because the members that read border.Width
            // depend on it being set.
            PdfCosDictionary borderDictionary = dictionary[PdfNames.BS] as PdfCosDictionary;
            border = borderDictionary != null ? new PdfAnnotationBorder(borderDictionary) : new PdfAnnotationBorder(); //BS
            border.PrintDockingPane = this;
        }

        /// <summary>
        /// Gets or sets the color used for filling the ending symbols.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;
                // The length of the IC array picks the colour kind: one component is gray, three
                // are RGB, four are CMYK. Any other length, or a missing IC entry, returns null.
                PdfCosArray colorArray = DetachDialog[PdfNames.IC] as PdfCosArray;
                if (colorArray != null)
                {
                    double[] components = colorArray.SelectDialog();
                    switch (components.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            // RGB components in the range 0 to 1 are scaled to bytes with
                            // rounding. For example, 0.5 gives 255 × 0.5 + 0.5 = 128.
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
                // Assigning the current colour again does nothing, so the appearance is rebuilt
                // only on a real change.
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        // Only gray, RGB and CMYK colours map back to the one-, three- and
                        // four-component arrays that the getter understands.
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("field", "The color space of field. Can be Gray, RGB, or CMYK. Value can also be null.");
                        }

                        double[] components = value.ProcessMenu;
                        DetachDialog[PdfNames.IC] = new PdfCosArray(components);
                    }
                    else
                    {
                        // A null value assigns null to the IC entry, and the getter then reports
                        // no interior colour.
                        DetachDialog[PdfNames.IC] = null;
                    }
                    // Rebuilds the appearance so closed arrows and circles are filled, or left
                    // unfilled, to match the new colour.
                    UnregisterAddin(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the style attributes of annotation border and line.
        /// </summary>
        public PdfAnnotationBorder Line
        {
            get { return border; }

            set
            {
                // The new border replaces the shared one. Its JoinPlugin value becomes the BS
                // entry, it is linked back to this annotation, and the appearance is rebuilt.
                border = value; //BS
                if (border != null)
                {
                    DetachDialog[PdfNames.BS] = border.JoinPlugin;
                    border.PrintDockingPane = this;

                    UnregisterAddin(true);
                }
                else
                {
                    // A null border only calls BuildSolution("BS"). It does not rebuild the
                    // appearance, and the field stays null.
                    DetachDialog.BuildSolution("BS");
                }
            }
        }

        /// <summary>
        /// Gets or sets starting symbol of the line.
        /// </summary>
        public PdfLineEndSymbol StartLineSymbol
        {
            get
            {
                PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
                // LE is read through CloneEmulator with a null fallback, so a missing entry
                // reports None. Index 0 holds the symbol at the start of the line.
                PdfCosArray lineEndings = DetachDialog.CloneEmulator("LE", null) as PdfCosArray;
                if (lineEndings != null)
                {
                    string symbolName = (lineEndings[0] as PdfCosName).Value;
                    // Names are compared with their leading slash, as the setter writes them. A
                    // name matching none of these also reports None.
                    if (symbolName == "/None")
                    {
                        symbol = PdfLineEndSymbol.None;
                    }
                    else if (symbolName == "/Circle")
                    {
                        symbol = PdfLineEndSymbol.Circle;
                    }
                    else if (symbolName == "/ClosedArrow")
                    {
                        symbol = PdfLineEndSymbol.ClosedArrow;
                    }
                    else if (symbolName == "/OpenArrow")
                    {
                        symbol = PdfLineEndSymbol.OpenArrow;
                    }
                }
                return symbol;
            }
            set
            {
                if (value != StartLineSymbol)
                {
                    PdfCosArray lineEndings = DetachDialog[PdfNames.LE] as PdfCosArray;
                    // A missing LE array is created with two None entries, so both ends always
                    // have a slot and the end symbol keeps index 1.
                    if (lineEndings == null)
                    {
                        lineEndings = new PdfCosArray();
                        lineEndings.Add(new PdfCosName("/None"));
                        lineEndings.Add(new PdfCosName("/None"));

                        DetachDialog[PdfNames.LE] = lineEndings;
                    }
                    // Stores the enum name with a slash in front; ClosedArrow becomes
                    // /ClosedArrow, which the getter matches back.
                    lineEndings[0] = new PdfCosName("/" + value.ToString());

                    UnregisterAddin(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets ending symbol of the line.
        /// </summary>
        public PdfLineEndSymbol EndLineSymbol
        {
            get
            {
                PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
                // Same reading as StartLineSymbol, but index 1 holds the symbol at the end of the
                // line.
                PdfCosArray lineEndings = DetachDialog.CloneEmulator("LE", null) as PdfCosArray;
                if (lineEndings != null)
                {
                    string symbolName = (lineEndings[1] as PdfCosName).Value;
                    if (symbolName == "/None")
                    {
                        symbol = PdfLineEndSymbol.None;
                    }
                    else if (symbolName == "/Circle")
                    {
                        symbol = PdfLineEndSymbol.Circle;
                    }
                    else if (symbolName == "/ClosedArrow")
                    {
                        symbol = PdfLineEndSymbol.ClosedArrow;
                    }
                    else if (symbolName == "/OpenArrow")
                    {
                        symbol = PdfLineEndSymbol.OpenArrow;
                    }
                }
                return symbol;
            }
            set
            {
                if (value != EndLineSymbol)
                {
                    PdfCosArray lineEndings = DetachDialog[PdfNames.LE] as PdfCosArray;
                    // Both entries are created here, so index 1 exists before it is written.
                    if (lineEndings == null)
                    {
                        lineEndings = new PdfCosArray();
                        lineEndings.Add(new PdfCosName("/None"));
                        lineEndings.Add(new PdfCosName("/None"));

                        DetachDialog[PdfNames.LE] = lineEndings;
                    }
                    lineEndings[1] = new PdfCosName("/" + value.ToString());

                    UnregisterAddin(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets visual rectangle of the annotation.
        /// </summary>
        public override PdfVisualRectangle VisualRectangle
        {
            get
            {
                return base.VisualRectangle;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // The move is the change in the left and top edges. For example, an old left of
                // 100 and a new left of 130 give dx = 30, so an L x value of 10 becomes 40.
                double dx = value.Left - base.VisualRectangle.Left;
                double dy = value.Top - base.VisualRectangle.Top;

                // Cached points are shifted as well, so a later OnPageUpdated does not put the
                // line back where it was.
                if (startPoint != null)
                {
                    startPoint.X += dx;
                    startPoint.Y += dy;
                }

                if (endPoint != null)
                {
                    endPoint.X += dx;
                    endPoint.Y += dy;
                }

                // When L holds four numbers, the shift is written into that array in place.
                // Otherwise a local default 0 0 1 1 array is shifted and used only to compute
                // Rect.
                PdfCosArray coordinates = DetachDialog[PdfNames.L] as PdfCosArray;
                if (coordinates == null || coordinates.Length != 4)
                {
                    coordinates = new PdfCosArray();
                    coordinates.Add(new PdfCosNumber(0));
                    coordinates.Add(new PdfCosNumber(0));
                    coordinates.Add(new PdfCosNumber(1));
                    coordinates.Add(new PdfCosNumber(1));
                }
                double x1 = coordinates.GetElementAsNumber(0) + dx;
                coordinates[0] = new PdfCosNumber(x1);
                double y1 = coordinates.GetElementAsNumber(1) + dy;
                coordinates[1] = new PdfCosNumber(y1);
                double x2 = coordinates.GetElementAsNumber(2) + dx;
                coordinates[2] = new PdfCosNumber(x2);
                double y2 = coordinates.GetElementAsNumber(3) + dy;
                coordinates[3] = new PdfCosNumber(y2);

                double borderWidth = border.Width;
                // Rect is the line's bounding box padded by five border widths on each side. For
                // example, L 10 20 110 70 with width 1 gives 5 15 115 75.
                DetachDialog[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(x2, x1) - 5 * borderWidth, Math.Min(y2, y1) - 5 * borderWidth, Math.Max(x2, x1) + 5 * borderWidth, Math.Max(y2, y1) + 5 * borderWidth });
            }
        }

        /// <summary>
        /// Gets or sets starting point of the line.
        /// </summary>
        public PdfPoint StartPoint
        {
            get
            {
                // The cache is refreshed from L only when L holds four numbers and a page is
                // attached. Otherwise the last cached point is returned, which can be null.
                PdfCosArray coordinates = DetachDialog[PdfNames.L] as PdfCosArray;
                if (coordinates != null)
                {
                    if (coordinates.Length == 4)
                    {
                        if (page != null)
                        {
                            startPoint = new PdfPoint();
                            startPoint.X = coordinates.GetElementAsNumber(0);
                            startPoint.Y = coordinates.GetElementAsNumber(1);
                            // The stored L values are passed with the page through
                            // DiskSet.GeneratePlugin before they are returned.
                            startPoint = DiskSet.GeneratePlugin(startPoint, Page);
                        }
                    }
                }

                return startPoint;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // The point is cached before the page check, so it is kept when no page is
                // attached yet and OnPageUpdated writes it later.
                startPoint = value;

                if (page != null)
                {
                    PdfCosArray coordinates = DetachDialog[PdfNames.L] as PdfCosArray;
                    if (coordinates == null || coordinates.Length != 4)
                    {
                        coordinates = new PdfCosArray();
                        coordinates.Add(new PdfCosNumber(0));
                        coordinates.Add(new PdfCosNumber(0));
                        coordinates.Add(new PdfCosNumber(1));
                        coordinates.Add(new PdfCosNumber(1));
                    }

                    // The caller's point goes through DiskSet.DetachQueue with the page and
                    // becomes the first two L numbers. The end point's numbers stay as they are.
                    PdfPoint pdfPoint = DiskSet.DetachQueue(startPoint, Page);

                    coordinates[0] = new PdfCosNumber(pdfPoint.X);
                    coordinates[1] = new PdfCosNumber(pdfPoint.Y);

                    double x2 = coordinates.GetElementAsNumber(2);
                    double y2 = coordinates.GetElementAsNumber(3);

                    double borderWidth = border.Width;
                    // Rect pads the box from the new start to the stored end by five border widths
                    // per side, then the appearance is rebuilt.
                    DetachDialog[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(pdfPoint.X, x2) - 5 * borderWidth, Math.Min(pdfPoint.Y, y2) - 5 * borderWidth, Math.Max(pdfPoint.X, x2) + 5 * borderWidth, Math.Max(pdfPoint.Y, y2) + 5 * borderWidth });

                    UnregisterAddin(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets ending point of the line.
        /// </summary>
        public PdfPoint EndPoint
        {
            get
            {
                // Reads the last two L numbers under the same conditions as StartPoint and
                // converts them through DiskSet.GeneratePlugin.
                PdfCosArray coordinates = DetachDialog[PdfNames.L] as PdfCosArray;
                if (coordinates != null)
                {
                    if (coordinates.Length == 4)
                    {
                        if (Page != null)
                        {
                            endPoint = new PdfPoint(coordinates.GetElementAsNumber(2), coordinates.GetElementAsNumber(3));
                            endPoint = DiskSet.GeneratePlugin(endPoint, Page);
                        }
                    }
                }

                return endPoint;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // As in StartPoint, the cache is set before the page check, so a point set on an
                // annotation without a page is kept.
                endPoint = value;
                if (page != null)
                {
                    PdfCosArray coordinates = DetachDialog[PdfNames.L] as PdfCosArray;
                    if (coordinates == null || coordinates.Length != 4)
                    {
                        coordinates = new PdfCosArray();
                        coordinates.Add(new PdfCosNumber(0));
                        coordinates.Add(new PdfCosNumber(0));
                        coordinates.Add(new PdfCosNumber(1));
                        coordinates.Add(new PdfCosNumber(1));
                    }
                    // Converted with DetachQueue and written to L numbers 2 and 3, leaving the
                    // start numbers as they are. Rect and the appearance are then redone.
                    PdfPoint pdfPoint = DiskSet.DetachQueue(endPoint, page);

                    coordinates[2] = new PdfCosNumber(pdfPoint.X);
                    coordinates[3] = new PdfCosNumber(pdfPoint.Y);

                    double x1 = coordinates.GetElementAsNumber(0);
                    double y1 = coordinates.GetElementAsNumber(1);

                    double borderWidth = border.Width;
                    DetachDialog[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(pdfPoint.X, x1) - 5 * borderWidth, Math.Min(pdfPoint.Y, y1) - 5 * borderWidth, Math.Max(pdfPoint.X, x1) + 5 * borderWidth, Math.Max(pdfPoint.Y, y1) + 5 * borderWidth });

                    UnregisterAddin(true);
                }
            }
        }

        /// <summary>
        /// Sets a new starting and ending points of the line.
        /// </summary>
        /// <param name="start">The starting point of the line.</param>
        /// <param name="end">The ending point of the line.</param>
        public void SetPoints(PdfPoint start, PdfPoint end)
        {
            // Both arguments are checked before either is stored, so a null argument leaves both
            // cached points untouched.
            if (start == null)
            {
                throw new ArgumentNullException("start");
            }

            if (end == null)
            {
                throw new ArgumentNullException("end");
            }
            startPoint = start;
            endPoint = end;

            // Without a page both points only wait in the cache; OnPageUpdated writes them once a
            // page is assigned.
            if (page != null)
            {
                OnPageUpdated(page);
            }
        }

        /// <summary>
        /// The method called when page associated with annotation updated.
        /// </summary>
        /// <param name="page">The page associated with annotation.</param>
        protected override void OnPageUpdated(PdfPage page)
        {
            // Nothing is written when no point has been cached, so a loaded annotation keeps its
            // own L, Rect and appearance.
            if (startPoint != null || endPoint != null)
            {
                PdfCosArray coordinates = DetachDialog[PdfNames.L] as PdfCosArray;
                // As in VisualRectangle, a missing or short L array is replaced by a local 0 0 1 1
                // array, which is not stored back.
                if (coordinates == null || coordinates.Length != 4)
                {
                    coordinates = new PdfCosArray();
                    coordinates.Add(new PdfCosNumber(0));
                    coordinates.Add(new PdfCosNumber(0));
                    coordinates.Add(new PdfCosNumber(1));
                    coordinates.Add(new PdfCosNumber(1));
                }

                // Each end is converted with the given page only if it is cached; an end that is
                // not cached keeps its current L numbers.
                if (startPoint != null)
                {
                    PdfPoint start = DiskSet.DetachQueue(startPoint, page);
                    coordinates[0] = new PdfCosNumber(start.X);
                    coordinates[1] = new PdfCosNumber(start.Y);
                }
                if (endPoint != null)
                {
                    PdfPoint end = DiskSet.DetachQueue(endPoint, page);
                    coordinates[2] = new PdfCosNumber(end.X);
                    coordinates[3] = new PdfCosNumber(end.Y);
                }

                double x1 = coordinates.GetElementAsNumber(0);
                double y1 = coordinates.GetElementAsNumber(1);
                double x2 = coordinates.GetElementAsNumber(2);
                double y2 = coordinates.GetElementAsNumber(3);

                double borderWidth = border.Width;
                // Rect covers both ends with five-width padding. For example, ends (0,0) and
                // (50,−20) with width 2 give −10 −30 60 10.
                DetachDialog[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(x2, x1) - 5 * borderWidth, Math.Min(y2, y1) - 5 * borderWidth, Math.Max(x2, x1) + 5 * borderWidth, Math.Max(y2, y1) + 5 * borderWidth });

                UnregisterAddin(true);
            }
        }

        /// <summary>
        /// Builds a new Form XObject as the normal appearance from the current L, colours, width,
        /// symbols, opacity and rotation. It returns at once while isInitialization is set, so
        /// property writes made during that phase build no stream.
        /// </summary>
        internal override void UnregisterAddin(bool forced)
        {
            if (isInitialization) return;


            //generate appearance
            PdfCosStream appearanceStream = new PdfCosStream();

            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;
            string graphicsState = "";

            // Only an opacity from 0 up to, but not including, 1 adds the gs1 state, with CA and
            // ca both set to it. The state is named at the start of the content, so it applies to
            // everything drawn after it.
            if (Opacity < 1)
            {
                if (Opacity >= 0)
                {
                    PdfCosDictionaryContainer extGState = new PdfCosDictionaryContainer();
                    extGState[PdfNames.Type] = PdfNames.ExtGState;
                    extGState[PdfNames.CA] = new PdfCosNumber(Opacity);
                    extGState[PdfNames.ca] = new PdfCosNumber(Opacity);

                    PdfCosDictionary extGStates = new PdfCosDictionary();
                    extGStates["gs1"] = extGState;
                    resources[PdfNames.ExtGState] = extGStates;
                    graphicsState = "/gs1 gs ";
                }
            }

            appearanceStream[PdfNames.Resources] = resources;
            appearanceStream.InternalStream = new PdfBlockStream();

            // Begins the content with the graphics state text, which stays empty when no opacity
            // state was added.
            Resource.DetachQueue(appearanceStream.InternalStream, graphicsState);

            PdfStandardRectangle rect = LoadDialog;

            double width = rect.Width;
            double height = rect.Height;
            int rotation = Rotation; //Get rotation of underlying page
            // For quarter-turn rotations, width and height swap. For example, a 200 × 50 Rect at
            // 90 gives width 50 and height 200, so scaleX is 4 and scaleY is 0.25. These are
            // written as the four factors followed by 0 0 cm.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rect.Height;
                height = rect.Width;

                double scaleX = rect.Width / width;
                double scaleY = rect.Height / height;

                Resource.ExtractWindow((Stream)appearanceStream.InternalStream, new double[] { scaleY, 0, 0, scaleX });
                Resource.DetachQueue(appearanceStream.InternalStream, "0 0 cm");
            }

            // BBox starts at 0,0, so the drawing coordinates below are made relative to the Rect's
            // lower-left corner.
            double[] bbox = new double[] { 0, 0, width, height };
            appearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);

            // The Matrix comes from DirectoryDictionary.ExtractWindow, given the BBox and the
            // rotation.
            double[] matrix = DirectoryDictionary.ExtractWindow(bbox, rotation);
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

            double borderWidth = border.Width;
            string[] paintOperators = new string[] { "", "f ", "S ", "B " };

            // Stroke counts 2 and fill counts 1, so their sum selects the operator. For example, a
            // border colour with width 1 plus an interior colour gives 3, which is "B ".
            int paintMode = 0;
            // The border colour is set, and stroking counts toward the operator, only when the
            // width is positive. The GeneratePlugin call passes true for the border colour and
            // false for the interior colour.
            if (border.Color != null && borderWidth > 0)
            {
                int borderColorIndex = border.Color.AllocateReference(doubleBuffer, 0);
                Resource.GeneratePlugin(appearanceStream.InternalStream, doubleBuffer, 0, borderColorIndex, true);
                paintMode = 2;
            }
            if (InteriorColor != null)
            {
                int fillColorIndex = InteriorColor.AllocateReference(doubleBuffer, 0);
                Resource.GeneratePlugin(appearanceStream.InternalStream, doubleBuffer, 0, fillColorIndex, false);
                paintMode++;
            }
            // A zero width writes no w operator.
            if (borderWidth > 0)
            {
                Resource.ExtractWindow((Stream)appearanceStream.InternalStream, new double[] { borderWidth });
                Resource.DetachQueue(appearanceStream.InternalStream, " w");
            }

            PdfCosArray coordinates = DetachDialog[PdfNames.L] as PdfCosArray;

            if (coordinates != null && coordinates.Length == 4)
            {
                // Subtracting LLX and LLY puts the points in BBox space; for example, an L x value
                // of 10 with a Rect LLX of 5 gives 5.
                PdfPoint start = new PdfPoint(coordinates.GetElementAsNumber(0) - rect.LLX, coordinates.GetElementAsNumber(1) - rect.LLY);
                PdfPoint end = new PdfPoint(coordinates.GetElementAsNumber(2) - rect.LLX, coordinates.GetElementAsNumber(3) - rect.LLY);
                // Symbols are drawn as their own subpaths before the line and are not painted
                // separately. The single operator after the line paints them too, so a closed
                // arrow or circle is filled when an interior colour is set. The returned points
                // shorten the line to meet the symbol. With paint mode 0 the path is built, but no
                // operator follows it.
                PdfPoint lineStart = DrawStartSymbol(appearanceStream.InternalStream, start, end);
                PdfPoint lineEnd = DrawEndSymbol(appearanceStream.InternalStream, start, end);
                Resource.ExtractWindow((Stream)appearanceStream.InternalStream, new double[] { lineStart.X, lineStart.Y });
                Resource.DetachQueue(appearanceStream.InternalStream, "m");
                Resource.ExtractWindow((Stream)appearanceStream.InternalStream, new double[] { lineEnd.X, lineEnd.Y });
                Resource.DetachQueue(appearanceStream.InternalStream, " l" + paintOperators[paintMode]);
            }

            // The finished content is compressed with Filter.BuildActivity and marked FlateDecode
            // to match.
            appearanceStream.InternalStream = Filter.BuildActivity(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();

            // The stream becomes N in a fresh AP dictionary, replacing any earlier appearance, and
            // the appearance field is refreshed to match.
            appearanceDictionary[PdfNames.N] = appearanceStream; //create annotation appearance

            DetachDialog[PdfNames.AP] = appearanceDictionary;

            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        /// <summary>
        /// Draws the start symbol and returns where the line should begin. None returns the start
        /// unchanged; the end point gives the direction toward the line.
        /// </summary>
        private PdfPoint DrawStartSymbol(Stream stream, PdfPoint start, PdfPoint end)
        {
            PdfLineEndSymbol symbol = StartLineSymbol;
            PdfPoint lineEnd = null;
            switch (symbol)
            {
                case PdfLineEndSymbol.None:
                    lineEnd = start;//no change
                    break;
                case PdfLineEndSymbol.Circle:
                    lineEnd = DrawCircle(stream, start, end);
                    break;
                case PdfLineEndSymbol.ClosedArrow:
                    lineEnd = DrawArrow(stream, start, end, false);
                    break;
                case PdfLineEndSymbol.OpenArrow:
                    lineEnd = DrawArrow(stream, start, end, true);
                    break;
            }
            return lineEnd;
        }

        /// <summary>
        /// Mirror of DrawStartSymbol: the end point is the tip or centre and the start point gives
        /// the direction, so symbols at both ends point outward.
        /// </summary>
        private PdfPoint DrawEndSymbol(Stream stream, PdfPoint start, PdfPoint end)
        {
            PdfLineEndSymbol symbol = EndLineSymbol;
            PdfPoint lineEnd = null;
            switch (symbol)
            {
                case PdfLineEndSymbol.None:
                    lineEnd = end;//no change
                    break;
                case PdfLineEndSymbol.Circle:
                    lineEnd = DrawCircle(stream, end, start);
                    break;
                case PdfLineEndSymbol.ClosedArrow:
                    lineEnd = DrawArrow(stream, end, start, false);
                    break;
                case PdfLineEndSymbol.OpenArrow:
                    lineEnd = DrawArrow(stream, end, start, true);
                    break;
            }
            return lineEnd;
        }

        private PdfPoint DrawArrow(Stream stream, PdfPoint tip, PdfPoint other, bool open)
        {
            double borderWidth = border.Width;

            // Arrow size is a third of the line length, capped at five border widths. For example,
            // tip (0,0), other (30,0) and width 1 give min(10, 5) = 5.
            double size = Math.Min(Math.Sqrt((tip.X - other.X) * (tip.X - other.X) + (tip.Y - other.Y) * (tip.Y - other.Y)) / 3, borderWidth * 5);

            // The angle uses other.X − tip.X with tip.Y − other.Y, and the base subtracts the
            // sine, so the base moves from the tip toward the other point. In the example the base
            // is (5,0).
            double angle = Math.Atan2(tip.Y - other.Y, other.X - tip.X);

            double baseX = tip.X + size * Math.Cos(angle);
            double baseY = tip.Y - size * Math.Sin(angle);

            // The two wing points sit half a size to either side of the base, across the line; in
            // the example they are (5,−2.5) and (5,2.5).
            double x1 = baseX - size / 2 * Math.Sin(angle);
            double y1 = baseY - size / 2 * Math.Cos(angle);
            double x2 = baseX + size / 2 * Math.Sin(angle);
            double y2 = baseY + size / 2 * Math.Cos(angle);

            Resource.ExtractWindow(stream, new double[] { x1, y1 });
            Resource.DetachQueue(stream, "m");
            Resource.ExtractWindow(stream, new double[] { tip.X, tip.Y });
            Resource.DetachQueue(stream, " l");
            Resource.ExtractWindow(stream, new double[] { x2, y2 });
            Resource.DetachQueue(stream, " l");
            // A closed arrow closes the triangle with h and returns the base, so the line starts
            // there. An open arrow leaves two strokes, and the line runs on to the tip.
            if (!open)
            {
                Resource.DetachQueue(stream, " h");
            }
            if (!open)
            {
                return new PdfPoint(baseX, baseY);
            }

            return tip;
        }

        private PdfPoint DrawCircle(Stream stream, PdfPoint center, PdfPoint other)
        {
            double borderWidth = border.Width;

            // The radius is a third of the line length, capped at three border widths. For
            // example, centre (0,0), other (0,30) and width 2 give min(10, 6) = 6.
            double radius = Math.Min(Math.Sqrt((center.X - other.X) * (center.X - other.X) + (center.Y - other.Y) * (center.Y - other.Y)) / 3, borderWidth * 3);

            double angle = Math.Atan2(center.Y - other.Y, other.X - center.X);


            // The returned edge point lies on the circle toward the other point, here (0,6), so
            // the line starts at the circle and not at its centre.
            double edgeX = center.X + radius * Math.Cos(angle);
            double edgeY = center.Y - radius * Math.Sin(angle);

            // kappa places the control points so that each of the four cubic curves below
            // approximates a quarter circle.
            double kappa = 0.552299976348877;
            // The circle starts at its rightmost point and runs counterclockwise through the top,
            // left and bottom, back to the start.
            Resource.ExtractWindow(stream, new double[] { center.X + radius, center.Y });
            Resource.DetachQueue(stream, "m");
            Resource.ExtractWindow(stream, new double[] { center.X + radius, center.Y + radius * kappa, center.X + radius * kappa, center.Y + radius, center.X, center.Y + radius });
            Resource.DetachQueue(stream, "c");
            Resource.ExtractWindow(stream, new double[] { center.X - radius * kappa, center.Y + radius, center.X - radius, center.Y + radius * kappa, center.X - radius, center.Y });
            Resource.DetachQueue(stream, "c");
            Resource.ExtractWindow(stream, new double[] { center.X - radius, center.Y - radius * kappa, center.X - radius * kappa, center.Y - radius, center.X, center.Y - radius });
            Resource.DetachQueue(stream, "c");
            Resource.ExtractWindow(stream, new double[] { center.X + radius * kappa, center.Y - radius, center.X + radius, center.Y - radius * kappa, center.X + radius, center.Y });
            Resource.DetachQueue(stream, "c");

            return new PdfPoint(edgeX, edgeY);
        }

        protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
        {
            xtw.WriteStartElement("line");
            return true; //close it
        }

        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            // Base attributes are written first. Colours go through ToRgbColor and EnableMemory,
            // so gray or CMYK colours are exported as RGB.
            base.WriteXFDFAttributes(xtw);

            PdfColor borderColor = border.Color;
            if (borderColor != null)
            {
                xtw.WriteAttributeString("color", borderColor.ToRgbColor().EnableMemory());
            }
            PdfColor interiorColor = InteriorColor;
            if (interiorColor != null)
            {
                xtw.WriteAttributeString("interior-color", interiorColor.ToRgbColor().EnableMemory());
            }
            // Width is written with the invariant culture, so the decimal separator is always a
            // period, matching the invariant parse in InsertDatabase.
            xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", border.Width));

            PdfCosArray coordinates = DetachDialog[PdfNames.L] as PdfCosArray;
            if (coordinates != null)
            {
                if (coordinates.Length == 4)
                {
                    // Start and end are the raw L numbers written as x,y pairs, without DiskSet
                    // conversion. For example, L 10 20 110 70 gives start 10,20 and end 110,70.
                    // Nothing is written unless L holds four numbers.
                    xtw.WriteAttributeString("start", string.Format(CultureInfo.InvariantCulture, "{0},{1}", coordinates.GetElementAsNumber(0), coordinates.GetElementAsNumber(1)));
                    xtw.WriteAttributeString("end", string.Format(CultureInfo.InvariantCulture, "{0},{1}", coordinates.GetElementAsNumber(2), coordinates.GetElementAsNumber(3)));
                }
            }

            // head and tail are enum names without the slash, which InsertDatabase reads back with
            // Enum.TryParse.
            xtw.WriteAttributeString("head", StartLineSymbol.ToString());
            xtw.WriteAttributeString("tail", EndLineSymbol.ToString());
        }

        internal override void InsertDatabase(XmlNode node, XmlNameCache nameCache)
        {
            // Base attributes are read first; the line values then overwrite fields and entries,
            // either directly or through properties.
            base.InsertDatabase(node, nameCache);

            string colorText;
            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out colorText))
            {
                // The border colour is set on the border object without rebuilding the appearance.
                // The interior colour goes through InteriorColor, whose setter rebuilds it unless
                // isInitialization is set.
                border.Color = PdfRgbColor.CloseResource(colorText);
            }

            string interiorColorText;
            if (node.Attributes.TryGetValue(nameCache.GetName("interior-color"), out interiorColorText))
            {
                InteriorColor = PdfRgbColor.CloseResource(interiorColorText);
            }

            string widthText;
            if (node.Attributes.TryGetValue(nameCache.GetName("width"), out widthText))
            {
                double width;
                // Text that fails to parse sets the width to 0, since TryParse sets its output to
                // 0 on failure.
                double.TryParse(widthText, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                border.Width = width;
            }

            string startText;
            if (node.Attributes.TryGetValue(nameCache.GetName("start"), out startText))
            {
                // Empty entries are dropped, so "10,,20" still gives two parts, and a part that
                // fails to parse becomes 0. The values go into the existing L array in place,
                // without DiskSet conversion, matching the raw numbers that WriteXFDFAttributes
                // writes.
                string[] parts = startText.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                double d0x;
                bool xParsed = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out d0x);
                double d0y;
                bool yParsed = double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out d0y);
                PdfCosArray coordinates = DetachDialog[PdfNames.L] as PdfCosArray;
                coordinates[0] = new PdfCosNumber(d0x);
                coordinates[1] = new PdfCosNumber(d0y);
            }

            string endText;
            if (node.Attributes.TryGetValue(nameCache.GetName("end"), out endText))
            {
                // Same parsing as start, written to L numbers 2 and 3.
                string[] parts = endText.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                double d1x;
                bool xParsed = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out d1x);
                double d1y;
                bool yParsed = double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out d1y);
                PdfCosArray coordinates = DetachDialog[PdfNames.L] as PdfCosArray;
                coordinates[2] = new PdfCosNumber(d1x);
                coordinates[3] = new PdfCosNumber(d1y);
            }

            string headStr;
            if (node.Attributes.TryGetValue(nameCache.GetName("head"), out headStr))
            {
                PdfLineEndSymbol startSymbol;
                // This Enum.TryParse overload is case-sensitive, so only names that exactly match
                // the enum are applied; any other text leaves the symbol as it was. The property
                // setter writes the slash-prefixed name to LE and rebuilds the appearance when the
                // symbol changes.
                var parsed = Enum.TryParse(headStr, out startSymbol);
                if (parsed)
                {
                    StartLineSymbol = startSymbol;
                }
            }

            string tailStr;
            if (node.Attributes.TryGetValue(nameCache.GetName("tail"), out tailStr))
            {
                PdfLineEndSymbol endSymbol;
                // Read the same way as head, and applied through EndLineSymbol.
                var parsedTail = Enum.TryParse(tailStr, out endSymbol);
                if (parsedTail)
                {
                    EndLineSymbol = endSymbol;
                }
            }
        }
    }
}
