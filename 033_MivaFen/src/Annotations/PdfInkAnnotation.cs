/*
 * Models an ink markup annotation whose free-hand gestures live in the /InkList array as flat x,y
 * number lists, and keeps /Rect and a generated /AP appearance stream in step with those points.
 * Points converts between the stored numbers and PdfPoint arrays. Setting them while a page is
 * attached, or attaching a page later, runs SortToolbox, which rewrites /InkList, recomputes the
 * padded /Rect and calls CleanContext to redraw the appearance. CleanContext strokes every gesture
 * with the width, colour and dash style held in the border object. The XFDF methods write the same
 * gestures as text and read them back.
 */
using System;
using System.Xml;
using System.Globalization;
using MivaFen.Core.Xml;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Filters;
using MivaFen.Contents.Fonts;
using MivaFen.Uwp;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents an annotation consisting of one or more free-hand scribbles
    /// </summary>
    public class PdfInkAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Keeps the last point arrays assigned through Points, so OnPageUpdated can rewrite
        /// /InkList and /Rect once a page is attached.
        /// </summary>
        private PdfPoint[][] valuesCollection;//cache
        /// <summary>
        /// Border style that supplies the stroke width, colour and dash pattern used by
        /// CleanContext and written to XFDF; it keeps a back reference to this annotation through
        /// HideRegistry.
        /// </summary>
        private PdfAnnotationBorder firstFont;

        /// <summary>
        /// Initializes a new instance of the PdfInkAnnotation class.
        /// </summary>
        public PdfInkAnnotation()
        {
            //required common entries
            base.UpdateQueue[PdfNames.Subtype] = PdfNames.Ink;
            // Starts with zero gestures, so Points returns null until strokes are assigned.
            UpdateQueue[PdfNames.InkList] = new PdfCosArray();//Must be not null
            // A placeholder rectangle one unit square, replaced by SortToolbox once points are
            // set.
            base.UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            //DefaultInk
            UpdateQueue[PdfNames.C] = new PdfCosArray(new double[] {1.0, 0.0, 0.0});

            // Set after the base entries so the type matches the /Subtype written above.
            this.annotationType = PdfAnnotationType.Ink;

            // A new annotation always gets a border object, so drawing and XFDF output can read
            // its width and colour.
            firstFont = new PdfAnnotationBorder();
            firstFont.HideRegistry = this;
        }

        /// <summary>
        /// Wraps an existing /Ink dictionary; /InkList and /Rect are taken as they are.
        /// </summary>
        internal PdfInkAnnotation(PdfCosDictionary versionID)
            : base(versionID)
        {
            this.annotationType = PdfAnnotationType.Ink;

            PdfCosDictionary character = versionID[PdfNames.BS] as PdfCosDictionary;

            // A border object is created only when the dictionary has a /BS style or a /C colour;
            // otherwise firstFont stays null.
            if (character != null || versionID[PdfNames.C] != null)
            {
                // An existing /BS dictionary is wrapped; with only /C present, a default border is
                // used.
                firstFont = (character != null) ? new PdfAnnotationBorder(character) : new PdfAnnotationBorder();
                firstFont.HideRegistry = this;
            }
        }

        /// <summary>
        /// Gets or sets the list of gestures
        /// </summary>
        public PdfPoint[][] Points
        {
            get
            {
                // Stays null when /InkList is absent or empty, so callers get null rather than an
                // empty array.
                PdfPoint[][] pdfPointArr = null;

                PdfCosArray pdfCosArray = UpdateQueue[PdfNames.InkList] as PdfCosArray;

                if (pdfCosArray != null)
                {
                    if (pdfCosArray.Length > 0)
                    {
                        pdfPointArr = new PdfPoint[pdfCosArray.Length][];

                        for (int i = 0; i < pdfPointArr.Length; i++)
                        {
                            PdfCosArray ptObj = pdfCosArray[i] as PdfCosArray;

                            if (ptObj != null)
                            {
                                // Integer division drops an odd trailing number, e.g. six numbers
                                // give three points and seven numbers also give three.
                                pdfPointArr[i] = new PdfPoint[ptObj.Length / 2];

                                for (int j = 0; j < pdfPointArr[i].Length; j++)
                                {
                                    double x = ptObj.GetElementAsNumber(j * 2);
                                    double y = ptObj.GetElementAsNumber(j * 2 + 1);

                                    // With a page attached, each stored pair is passed through
                                    // IconTree.ConnectDatabase together with that page; without a
                                    // page the raw numbers are returned.
                                    if (this.Page != null)
                                    {
                                        pdfPointArr[i][j] = IconTree.ConnectDatabase(new PdfPoint(x, y), this.Page);
                                    }
                                    else
                                    {
                                        pdfPointArr[i][j] = new PdfPoint(x, y);
                                    }
                                }
                            }
                        }
                    }
                }

                // New arrays are built on every call, so changing the result alters nothing until
                // it is assigned back through the setter.
                return pdfPointArr;
            }
            set
            {
                // Cached before the page check, so a later page attachment can still apply these
                // points.
                valuesCollection = value;

                if (value == null)
                {
                    // A null value removes the gestures entirely instead of leaving an empty
                    // array.
                    UpdateQueue[PdfNames.InkList] = null;
                }
                else
                {
                    // Without a page only the cache is updated; /InkList and /Rect are written
                    // later by OnPageUpdated.
                    if (page != null)
                        SortToolbox(valuesCollection);
                }
            }
        }

        /// <summary>
        /// Gets or sets the style of the ink annotation.
        /// </summary>
        public PdfAnnotationBorder Ink
        {
            get { return firstFont; }
            set
            {
                firstFont = value;
                // Assigning a style stores its dictionary under /BS, links it back to this
                // annotation and redraws the appearance right away.
                if (firstFont != null)
                {
                    base.UpdateQueue[PdfNames.BS] = firstFont.CloseConnection;
                    firstFont.HideRegistry = this;
                    CleanContext(true);
                }
                else
                {
                    // Clearing the style hands the /BS key to SaveConfig; the appearance is not
                    // redrawn in this branch.
                    base.UpdateQueue.SaveConfig("/BS");
                }
            }
        }

        /// <summary>
        /// Gets or sets the visual rectangle of the ink annotation.
        /// </summary>
        public override PdfVisualRectangle VisualRectangle
        {
            get
            {
                return base.VisualRectangle;
            }
            // Moves the annotation by translating every point rather than writing the rectangle
            // directly; the new /Rect then comes from the moved points.
            set
            {
                if (value == null)
                    throw new ArgumentNullException("VisualRectangle");

                // The shift is measured from the current left and top edges, e.g. moving Left from
                // 100 to 130 adds 30 to every X.
                double shiftX = value.Left - base.VisualRectangle.Left;
                double shiftY = value.Top - base.VisualRectangle.Top;

                PdfPoint[][] collection = Points;

                // With no gestures there is nothing to move, so the new rectangle is ignored.
                if (collection == null)
                    return;

                for (int i = 0; i < collection.Length; i++)
                {
                    for (int j = 0; j < collection[i].Length; j++)
                    {
                        collection[i][j].X += shiftX;
                        collection[i][j].Y += shiftY;
                    }
                }

                // Writing back through Points rebuilds /InkList, /Rect and the appearance when a
                // page is attached.
                Points = collection;
            }
        }

        /// <summary>
        /// Applies cached points once the annotation is placed on a page; annotations whose points
        /// came only from the file have no cache and are left untouched.
        /// </summary>
        protected override void OnPageUpdated(PdfPage page)
        {
            //update Points and Rect using new page 
            if (valuesCollection != null)
                SortToolbox(valuesCollection);
        }

        //update Points and Rect using existing page 
        private void SortToolbox(PdfPoint[][] versionID)
        {
            // Bounds start at ±999999, so the first point inside that range replaces them; num and
            // num2 track the minimum X and Y, num3 and num4 the maximum.
            double num = 999999;
            double num2 = 999999;
            double num3 = -999999;
            double num4 = -999999;
            bool flag = false;
            PdfCosArray pdfCosArray = new PdfCosArray();
            // The old /InkList is replaced before the loop, so gestures dropped below do not
            // survive.
            UpdateQueue[PdfNames.InkList] = pdfCosArray;
            for (int i = 0; i < versionID.Length; i++)
            {
                // Null or empty gestures are left out instead of being written as empty arrays.
                if (versionID[i] != null && versionID[i].Length != 0)
                {
                    PdfCosArray pdfCosArray2 = new PdfCosArray();
                    for (int j = 0; j < versionID[i].Length; j++)
                    {
                        if (versionID[i][j] != null)
                        {
                            // Each point goes through IconTree.UnregisterClient with the page
                            // before it is stored, and the bounds come from those stored values.
                            PdfPoint pdfPoint = IconTree.UnregisterClient(versionID[i][j], page);
                            pdfCosArray2.Add(new PdfCosNumber(pdfPoint.X));
                            pdfCosArray2.Add(new PdfCosNumber(pdfPoint.Y));
                            if (pdfPoint.X < num)
                            {
                                num = pdfPoint.X;
                            }
                            if (pdfPoint.X > num3)
                            {
                                num3 = pdfPoint.X;
                            }
                            if (pdfPoint.Y < num2)
                            {
                                num2 = pdfPoint.Y;
                            }
                            if (pdfPoint.Y > num4)
                            {
                                num4 = pdfPoint.Y;
                            }
                            flag = true;
                        }
                    }
                    pdfCosArray.Add(pdfCosArray2);
                }
            }
            // The flag stays false when every point was null, so /Rect is kept rather than built
            // from the sentinels.
            if (flag)
            {
                // Pads the bounds by 25 on every side, e.g. points (10,20) and (50,80) give /Rect
                // [-15 -5 75 105].
                UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[] { num - 25, num2 - 25, num3 + 25, num4 + 25 });
            }
            // Redraws the appearance, because CleanContext reads the new /InkList and /Rect.
            CleanContext(true);
        }

        /// <summary>
        /// Grows /Rect to cover the stored gestures, working directly on the numbers in /InkList;
        /// no page conversion is applied.
        /// </summary>
        internal void SortAspect()
        {
            double num = 999999;
            double num2 = 999999;
            double num3 = -999999;
            double num4 = -999999;
            bool flag = false;

            var cosArray = UpdateQueue[PdfNames.InkList] as PdfCosArray;

            if (cosArray != null)
            {
                if (cosArray.Length > 0)
                {
                    for (int i = 0; i < cosArray.Length; i++)
                    {
                        PdfCosArray pdfCosArray = cosArray[i] as PdfCosArray;
                        if (pdfCosArray != null)
                        {
                            // Pairs are counted by integer division, so an odd trailing number is
                            // skipped.
                            int num5 = pdfCosArray.Length / 2;
                            for (int j = 0; j < num5; j++)
                            {
                                double x = pdfCosArray.GetElementAsNumber(2 * j);
                                double y = pdfCosArray.GetElementAsNumber(2 * j + 1);
                                if (x < num)
                                {
                                    num = x;
                                }
                                if (x > num3)
                                {
                                    num3 = x;
                                }
                                if (y < num2)
                                {
                                    num2 = y;
                                }
                                if (y > num4)
                                {
                                    num4 = y;
                                }
                                flag = true;
                            }
                        }
                    }
                }
            }
            // Only annotations without an /AP entry are adjusted; an existing appearance keeps its
            // rectangle.
            if (cosAnnotation[PdfNames.AP] == null)
            {
                PdfStandardRectangle rectangle = this.AllocateView;
                // The rectangle is replaced only when it misses the lower-left or upper-right
                // corner of the bounds; one that already covers both is kept even if it is larger.
                if (flag && (!rectangle.IsPointInRectangle(num, num2) || !rectangle.IsPointInRectangle(num3, num4)))
                {
                    UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[] { num - 25, num2 - 25, num3 + 25, num4 + 25 });
                }
            }
        }

        internal override void CleanContext(bool versionID)
        {
            // Does nothing while the annotation is still being initialized.
            if (isInitialization) return;

            PdfCosStream appearanceStreamObject = new PdfCosStream();

            appearanceStreamObject[PdfNames.Type] = PdfNames.XObject;
            appearanceStreamObject[PdfNames.Subtype] = PdfNames.Form;
            appearanceStreamObject[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procset = new PdfCosArray();
            procset.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procset;

            // Stays empty unless opacity is below 1, in which case the content starts by selecting
            // the /Opacity graphics state.
            string opacityContentStart = "";

            // An opacity of exactly 1 or one outside [0,1) adds no ExtGState, so the form is drawn
            // fully opaque.
            if (Opacity < 1.0 && Opacity >= 0.0)
            {
                PdfCosDictionaryContainer opacity = new PdfCosDictionaryContainer();

                opacity[PdfNames.Type] = PdfNames.ExtGState;
                // Both /CA and /ca are set, so stroking and non-stroking paint share the same
                // alpha.
                opacity[PdfNames.CA] = new PdfCosNumber(Opacity);
                opacity[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary exGStateDic = new PdfCosDictionary();
                exGStateDic["/Opacity"] = opacity;

                resources[PdfNames.ExtGState] = exGStateDic;
                opacityContentStart = "/Opacity gs\n";
            }
            appearanceStreamObject[PdfNames.Resources] = resources;

            appearanceStreamObject.InternalStream = new PdfBlockStream();

            // The opacity prefix is written first, so it applies to everything drawn after it.
            ControlFactory.UnregisterClient(appearanceStreamObject.InternalStream, opacityContentStart);//opacity

            // The form's bounding box takes its size from the annotation rectangle, and gesture
            // points are later offset by its lower-left corner.
            var rect = this.AllocateView;
            double BBoxWidth = rect.Width;
            double BBoxHeight = rect.Height;

            int formRotation = Rotation;

            // For quarter-turn rotations the box width and height are swapped.
            if (formRotation == 90 || formRotation == -90 || formRotation == 270 || formRotation == -270)
            {
                BBoxWidth = rect.Height;
                BBoxHeight = rect.Width;

                // After the swap, ratio1 is width over height and ratio2 its inverse, e.g. a
                // 200×100 rectangle gives a 100×200 box, ratio1 2 and ratio2 0.5.
                double ratio1 = rect.Width / BBoxWidth;
                double ratio2 = rect.Height / BBoxHeight;

                // These four numbers followed by "0 0 cm" form the scaling matrix, e.g. "0.5 0 0 2
                // 0 0 cm" for the 200×100 case.
                ControlFactory.EnableClient(appearanceStreamObject.InternalStream, new double[] { ratio2, 0, 0, ratio1 });

                ControlFactory.UnregisterClient(appearanceStreamObject.InternalStream, "0 0 cm\n");
            }

            double[] BBox = new double[] { 0, 0, BBoxWidth, BBoxHeight };
            appearanceStreamObject[PdfNames.BBox] = new PdfCosArray(BBox);

            // The form /Matrix is derived from the box and the rotation angle.
            double[] Matrix = SolutionCollection.EnableClient(BBox, formRotation);
            appearanceStreamObject[PdfNames.Matrix] = new PdfCosArray(Matrix);

            // Nothing is stroked without a colour or with a zero width, and the stream then holds
            // only the opacity prefix.
            double borderWidth = firstFont.Width;
            if (firstFont.Color != null && borderWidth > 0)
            {
                int num = firstFont.Color.UncheckAssembly(doubleBuffer, 0);

                ControlFactory.ConnectDatabase(appearanceStreamObject.InternalStream, doubleBuffer, 0, num, true);
                ControlFactory.EnableClient(appearanceStreamObject.InternalStream, new double[] { borderWidth });
                ControlFactory.UnregisterClient(appearanceStreamObject.InternalStream, "w\n");
                // Round line joins and caps make the freehand strokes look smooth.
                ControlFactory.UnregisterClient(appearanceStreamObject.InternalStream, "1 j 1 J\n");

                if (firstFont.Style == PdfAnnotationBorderStyle.Dashed)
                {
                    double[] array = firstFont.DashPattern;
                    if (array == null)
                    {
                        // A dashed border without its own pattern uses dashes and gaps three times
                        // the width, e.g. width 2 gives "[6 6] 0 d".
                        array = new double[] { 3 * borderWidth, 3 * borderWidth };
                    }
                    ControlFactory.UnregisterClient(appearanceStreamObject.InternalStream, "[");
                    ControlFactory.EnableClient(appearanceStreamObject.InternalStream, array);
                    ControlFactory.UnregisterClient(appearanceStreamObject.InternalStream, "] 0 d\n");
                }

                // Each gesture becomes one subpath: a moveto for the first pair, a lineto for each
                // later pair, then a stroke.
                PdfCosArray pdfCosArray = UpdateQueue[PdfNames.InkList] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    for (int i = 0; i < pdfCosArray.Length; i++)
                    {
                        PdfCosArray pdfCosArray2 = pdfCosArray[i] as PdfCosArray;
                        if (pdfCosArray2 != null && pdfCosArray2.Length > 0)
                        {
                            double[] array2 = pdfCosArray2.DisableDeployment();
                            if (array2.Length > 1)
                            {
                                // Points are offset by the rectangle's lower-left corner, so they
                                // sit relative to the box origin at 0,0.
                                double x = array2[0] - rect.LLX;
                                double y = array2[1] - rect.LLY;
                                ControlFactory.EnableClient(appearanceStreamObject.InternalStream, new double[] { x, y });
                                ControlFactory.UnregisterClient(appearanceStreamObject.InternalStream, "m\n");
                            }
                            for (int j = 2; j < array2.Length; j += 2)
                            {
                                double num2 = array2[j] - rect.LLX;
                                double num3 = array2[j + 1] - rect.LLY;
                                ControlFactory.EnableClient(appearanceStreamObject.InternalStream, new double[] { num2, num3 });
                                ControlFactory.UnregisterClient(appearanceStreamObject.InternalStream, "l\n");
                            }
                            // Only gestures with at least two points are stroked; a single point
                            // leaves an unstroked moveto.
                            if (array2.Length > 3)
                            {
                                ControlFactory.UnregisterClient(appearanceStreamObject.InternalStream, "S\n");
                            }
                        }
                    }
                }
            }
            // The finished content is compressed, and /Filter is set to FlateDecode to match.
            appearanceStreamObject.InternalStream = Filter.Allocate(appearanceStreamObject.InternalStream);
            appearanceStreamObject[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary dictionary = new PdfCosDictionary();
            dictionary[PdfNames.N] = appearanceStreamObject;
            UpdateQueue[PdfNames.AP] = dictionary;

            // The appearance object is refreshed too, so it matches the /AP /N stream just stored.
            appearance = new PdfAnnotationAppearance(appearanceStreamObject);
        }

        /// <summary>
        /// Writes gestures as an XFDF "ink" element; returning true lets the base writer go on with
        /// the attributes and child nodes.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("ink");
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            PdfColor pdfColor = firstFont.Color;

            if (pdfColor != null)
            {
                xtw.WriteAttributeString("color", pdfColor.ToRgbColor().CleanServer());
            }
            // The "######" format rounds the width to a whole number, e.g. 2.4 is written as "2".
            xtw.WriteAttributeString("width", String.Format(CultureInfo.InvariantCulture, "{0:######}", firstFont.Width)); 
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            var cosArray = UpdateQueue[PdfNames.InkList] as PdfCosArray;

            if (cosArray != null)
            {
                // The inklist element is written only when at least one gesture exists.
                if (cosArray.Length > 0)
                {
                    xtw.WriteStartElement("inklist");

                    for (int i = 0; i < cosArray.Length; i++)
                    {
                        PdfCosArray pdfCosArray = cosArray[i] as PdfCosArray;

                        if (pdfCosArray != null)
                        {
                            double[] pointArray = pdfCosArray.DisableDeployment();
                            xtw.WriteStartElement("gesture");

                            for (int j = 0; j < pointArray.Length / 2; j++)
                            {
                                // Each point becomes "x,y;" with up to six decimals, e.g.
                                // "10.5,20;".
                                xtw.WriteString(String.Format(CultureInfo.InvariantCulture, "{0:0.######},{1:0.######};", pointArray[2 * j], pointArray[2 * j + 1]));
                            }

                            xtw.WriteEndElement();
                        }
                    }

                    xtw.WriteEndElement();//inklist
                }
            }

        }

        /// <summary>
        /// Reads the XFDF ink element: the colour and width go to the border, and the gesture text
        /// replaces /InkList.
        /// </summary>
        internal override void AddConfig(XmlNode versionID, XmlNameCache lastData)
        {
            base.AddConfig(versionID, lastData);

            string rgbColorString;
            if (versionID.Attributes.TryGetValue(lastData.GetName("color"), out rgbColorString))
            {
                firstFont.Color = PdfRgbColor.EnableXmlFile(rgbColorString);
            }

            string widthString;
            if (versionID.Attributes.TryGetValue(lastData.GetName("width"), out widthString))
            {
                double width;
                // A width that fails to parse leaves TryParse's output at 0, so the border width
                // becomes 0.
                bool resulth = Double.TryParse(widthString, NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                firstFont.Width = width;
            }

            //<inklist>
            XmlNode inkList = versionID.SelectSingleNode(new string[] { "inklist" });

            // /InkList is replaced only when an inklist element exists; otherwise the current
            // gestures stay.
            if (inkList != null)
            {
                PdfCosArray cosInkList = new PdfCosArray();
                UpdateQueue[PdfNames.InkList] = cosInkList;

                var gestureList = inkList.ChildNodes;

                // Every child node becomes one gesture, whatever its element name.
                for (int i = 0; i < gestureList.Count; i++)
                {
                    // Empty entries are dropped, so the trailing ';' written for each point adds
                    // no extra point.
                    string[] points = gestureList[i].Content.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                    PdfCosArray pointArray = new PdfCosArray();

                    for (int j = 0; j < points.Length; j++)
                    {
                        string[] xy = points[j].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                        double x = 0;
                        double y = 0;

                        // A missing or unparsable coordinate stays 0, e.g. "5;" becomes the point
                        // (5,0).
                        if (xy.Length > 0) Double.TryParse(xy[0], NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                        if (xy.Length > 1) Double.TryParse(xy[1], NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture, out y);

                        pointArray.Add(new PdfCosNumber(x));
                        pointArray.Add(new PdfCosNumber(y));
                    }

                    // Gestures are appended in document order, keeping their stroke order for
                    // drawing.
                    cosInkList.Add(pointArray);
                }
            }
        }
    }
}
