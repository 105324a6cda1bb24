/*
 * Models an ink annotation. Its strokes live in the dictionary's InkList as flat arrays of
 * alternating x and y numbers, and the code keeps that list, the Rect entry and a generated Form
 * XObject appearance in step. Points reads the strokes back out as point arrays. Assigning Points,
 * or moving VisualRectangle (which shifts every point and reassigns them), rebuilds InkList and a
 * padded Rect through SplitAssistant, but only once a page is known; until then the points wait in
 * _inkPoints for OnPageUpdated. SplitAssistant and the Ink setter both finish with ToggleStream,
 * which redraws the appearance from InkList and the border's colour, width and dash style, while
 * the XFDF members write and read the same strokes, colour and width as XML.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

using MivaFen.Core.Content;

using System.Globalization;
using System.Xml;
using MivaFen.Win;
using System.Collections.Generic;
using XmlNode = MivaFen.Core.Xml.XmlNode;
using XmlNameCache = MivaFen.Core.Xml.XmlNameCache;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents PDF ink annotation.
    /// </summary>
    /// <seealso cref="MivaFen.Annotations.PdfMarkupAnnotation"/>
    public class PdfInkAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Points last given to the Points setter, kept so OnPageUpdated can rebuild InkList once a
        /// page is attached; the getter never reads this field.
        /// </summary>
        private PdfPoint[][] _inkPoints;
        /// <summary>
        /// Border settings (colour, width, style, dash pattern) that ToggleStream uses to stroke
        /// the lines; when null, no stroke content is drawn and the XFDF writer emits no colour or
        /// width.
        /// </summary>
        private PdfAnnotationBorder _ink;


        /// <summary>
        /// Initializes a new instance of the <see cref="T:MivaFen.Annotations.PdfInkAnnotation"/> class.
        /// </summary>
        public PdfInkAnnotation()
        {
            // A new annotation starts with an empty InkList and a placeholder 1×1 Rect at the
            // origin, which SplitAssistant overwrites when it writes points; C [1 0 0] is a
            // three-component RGB colour entry.
            UnregisterOutline[PdfNames.Subtype] = PdfNames.Ink;
            UnregisterOutline[PdfNames.InkList] = new PdfCosArray();
            UnregisterOutline[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);

            UnregisterOutline[PdfNames.C] = new PdfCosArray(1, 0, 0);
            
            annotationType = PdfAnnotationType.Ink;
            // This path always gets a border, unlike the dictionary constructor below.
            _ink = new PdfAnnotationBorder();
            _ink.SelectSolution = this;


        }

        internal PdfInkAnnotation(PdfCosDictionary font) : base(font)
        {
            annotationType = PdfAnnotationType.Ink;

            PdfCosDictionary bs = font[PdfNames.BS] as PdfCosDictionary;

            // A border object is made only when the dictionary has a BS dictionary or a C colour;
            // otherwise _ink stays null and ToggleStream draws no strokes until Ink is assigned or
            // XFDF supplies a colour or width.
            if (bs != null || font[PdfNames.C] != null)
            {
                _ink = (bs != null) ? new PdfAnnotationBorder(bs) : new PdfAnnotationBorder();
                _ink.SelectSolution = this;
            }
        }

        /// <summary>
        /// Gets or sets the ink points.
        /// </summary>
        /// <value>
        /// The ink points.
        /// </value>
        public PdfPoint[][] Points
        {
            get
            {
                PdfPoint[][] toReturn = null;

                // A fresh array is built on each call, so changing the returned points has no
                // effect until they are assigned back to Points. Numbers are read in pairs and an
                // odd trailing one is dropped, e.g. [10 20 30 40 50] gives two points. A missing
                // or empty InkList gives null, and a stroke entry that is not an array leaves a
                // null slot.
                PdfCosArray inkList = UnregisterOutline[PdfNames.InkList] as PdfCosArray;

                if (inkList != null && inkList.Length > 0)
                {
                    toReturn = new PdfPoint[inkList.Length][];

                    for (int i = 0; i < toReturn.Length; i++)
                    {
                        PdfCosArray arr = inkList[i] as PdfCosArray;

                        if (arr != null)
                        {
                            toReturn[i] = new PdfPoint[(arr.Length / 2)];

                            for (int j = 0; j < toReturn[i].Length; j++)
                            {
                                double x = arr.GetElementAsNumber(2 * j);
                                double y = arr.GetElementAsNumber((2 * j) + 1);

                                // With a page attached, each stored pair is passed through
                                // BookmarkDictionary.InsertMethod with that page before being
                                // returned; the writing side, SplitAssistant, uses
                                // BookmarkDictionary.ConnectActivity.
                                if (Page != null)
                                {
                                    toReturn[i][j] = BookmarkDictionary.InsertMethod(new PdfPoint(x, y), Page);
                                }
                                else
                                {
                                    toReturn[i][j] = new PdfPoint(x, y);
                                }
                            }
                        }
                    }
                }

                return toReturn;
            }
            set 
            {
                _inkPoints = value;

                // Null clears InkList at once; non-null points reach the dictionary here only when
                // page is set, otherwise OnPageUpdated writes them later from _inkPoints.
                if (value == null)
                {
                    UnregisterOutline[PdfNames.InkList] = null;
                }
                else
                {
                    if (page != null)
                    {
                        SplitAssistant(_inkPoints);
                    }
                }
            }
        }

        public PdfAnnotationBorder Ink
        {
            get 
            { 
                return _ink; 
            }
            set 
            {
                _ink = value;

                if (_ink != null)
                {
                    // Stores the border's dictionary as BS, points the border back at this
                    // annotation and regenerates the appearance so the new colour or width shows.
                    UnregisterOutline[PdfNames.BS] = (PdfCosDictionary)_ink.OrderDockingPane;

                    _ink.SelectSolution = this;

                    ToggleStream(true);
                }
                else
                {
                    // Clearing the border calls UpdatePane on the dictionary with a name from
                    // ActivatorEditor; this branch does not call ToggleStream.
                    UnregisterOutline.UpdatePane(ActivatorEditor.ConnectActivity(25324));
                }
            }
        }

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
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(647529));
                }

                // The move is applied as an offset between the old and new left/top corners; e.g.
                // left going from 100 to 130 and top from 500 to 480 gives dx 30 and dy -20, added
                // to every point. The rectangle itself then comes from the Rect that
                // SplitAssistant computes around the moved points.
                double dx = value.Left - base.VisualRectangle.Left;
                double dy = value.Top - base.VisualRectangle.Top;

                PdfPoint[][] inkPoints = this.Points;

                // Points returns null when the ink list is missing or empty, and a stroke entry
                // that is not an array stays null inside the result; both cases are skipped.
                if (inkPoints == null)
                {
                    return;
                }

                for (int i = 0; i < inkPoints.Length; i++)
                {
                    for (int j = 0; inkPoints[i] != null && j < inkPoints[i].Length; j++)
                    {
                        inkPoints[i][j].X = inkPoints[i][j].X + dx;
                        inkPoints[i][j].Y = inkPoints[i][j].Y + dy;
                    }
                }

                // Reassigning runs the Points setter, which rebuilds InkList, Rect and the
                // appearance if a page is set.
                this.Points = inkPoints;
            }
        }

        protected override void OnPageUpdated(PdfPage page)
        {
            // Replays points assigned before a page was known; a null _inkPoints, never assigned
            // or cleared, leaves the dictionary alone.
            if (_inkPoints != null)
            {
                SplitAssistant(_inkPoints);
            }
        }

        /// <summary>
        /// Replaces InkList with the given points converted through
        /// BookmarkDictionary.ConnectActivity against page, skipping null or empty strokes and null
        /// points, and tracks the bounding box of the converted values. The minimums start high and
        /// the maximums low so the first point sets both.
        /// </summary>
        private void SplitAssistant(PdfPoint[][] _inkPoints)
        {
            double x_lb = 999999;
            double y_lb = 999999;
            double x_rt = -999999;
            double y_rt = -999999;
            bool minmax = false;

            PdfCosArray inkList = new PdfCosArray();
            UnregisterOutline[PdfNames.InkList] = inkList;

            for (int i = 0; i < _inkPoints.Length; i++)
            {
                if (_inkPoints[i] != null && _inkPoints[i].Length > 0)
                {
                    PdfCosArray pCos = new PdfCosArray();

                    for (int j = 0; j < _inkPoints[i].Length; j++)
                    {
                        if (_inkPoints[i][j] != null)
                        {
                            PdfPoint pointCos = BookmarkDictionary.ConnectActivity(_inkPoints[i][j],page);

                            pCos.Add(new PdfCosNumber(pointCos.X));
                            pCos.Add(new PdfCosNumber(pointCos.Y));


                            if (pointCos.X < x_lb)
                            {
                                x_lb = pointCos.X;

                            }
                            if (pointCos.X > x_rt)
                            {
                                x_rt = pointCos.X;
                            }
                            if (pointCos.Y < y_lb)
                            {
                                y_lb = pointCos.Y;
                            }
                            if (pointCos.Y > y_rt)
                            {
                                y_rt = pointCos.Y;
                            }

                            minmax = true;


                        }


                    }
                    inkList.Add(pCos);


                }


            }

            // Rect is rewritten only if at least one point was written, padded by 25 units on each
            // side; e.g. x from 100 to 200 and y from 50 to 80 give [75 25 225 105]. With no
            // points, InkList ends empty and Rect keeps its old value.
            if (minmax)
            {
                UnregisterOutline[PdfNames.Rect] = new PdfCosArray(x_lb - 25, y_lb - 25, x_rt + 25, y_rt + 25);
            }


            // The appearance is regenerated after InkList is complete because ToggleStream reads
            // the strokes from the dictionary, not from the argument.
            ToggleStream(true);


        }
        


        /// <summary>
        /// Computes the bounding box of the InkList already in the dictionary, in its stored
        /// coordinates with no page conversion, and uses it only when the annotation has no AP
        /// entry.
        /// </summary>
        internal void GenerateBuilder()
        {
            double x_lb = 999999;
            double y_lb = 999999;
            double x_rt = -999999;
            double y_rt = -999999;

            bool minmax = false;


            PdfCosArray inkList = UnregisterOutline[PdfNames.InkList] as PdfCosArray;

            if (inkList != null)
            {

                if (inkList.Length > 0)
                {
                    for (int i = 0; i < inkList.Length; i++)
                    {
                        PdfCosArray inks = inkList[i] as PdfCosArray;

                        if (inks != null)
                        {
                            int count = (inks.Length) / 2;

                            for (int j = 0; j < count; j++)
                            {
                                double x = inks.GetElementAsNumber(2 * j);
                                double y = inks.GetElementAsNumber((2 * j) + 1);

                                if (x < x_lb)
                                {
                                    x_lb = x;

                                }

                                if (x > x_rt)
                                {
                                    x_rt = x;
                                }

                                if (y < y_lb)
                                {
                                    y_lb = y;
                                }

                                if (y > y_rt)
                                {
                                    y_rt = y;
                                }

                                minmax = true;
                            }
                        }
                    }
                }
            }

            if (cosAnnotation[PdfNames.AP] == null)
            {
                PdfStandardRectangle pageRectangle = DeleteToolbox;

                


                // Rect is replaced by the padded box only when the strokes' lower-left or
                // upper-right corner lies outside DeleteToolbox; strokes wholly inside leave Rect
                // as it is. Only those two corners are tested.
                if (minmax && ((pageRectangle.IsPointInRectangle(x_lb, y_lb) == false) || pageRectangle.IsPointInRectangle(x_rt, y_rt) == false))
                {
                    UnregisterOutline[PdfNames.Rect] = new PdfCosArray(x_lb - 25, y_lb - 25, x_rt + 25, y_rt + 25);
                }

            }
        }

        internal override void ToggleStream(bool write)
        {
            // Nothing is built while isInitialization is set.
            if (isInitialization)
            {
                return;
            }

            PdfCosStream pdfStream = new PdfCosStream();

            pdfStream[PdfNames.Type] = PdfNames.XObject;
            pdfStream[PdfNames.Subtype] = PdfNames.Form;
            pdfStream[PdfNames.FormType] = new PdfCosNumber(1);


            // Creating Resource Dictionary

            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);

            PdfCosDictionary pdfResources = new PdfCosDictionary();
            pdfResources[PdfNames.ProcSet] = procSetArray;

            string extGStatePartOne = "";

            // Set opacity
            if ((Opacity < 1 && Opacity >= 0))
            {
                PdfCosDictionaryContainer g0 = new PdfCosDictionaryContainer();
                g0[PdfNames.Type] = PdfNames.ExtGState;
                g0[PdfNames.CA] = new PdfCosNumber(Opacity);
                g0[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary extGState = new PdfCosDictionary();
                extGState[ActivatorEditor.ConnectActivity(645311)] = g0;

                pdfResources[PdfNames.ExtGState] = extGState;

                extGStatePartOne = ActivatorEditor.ConnectActivity(656176);
            }


            pdfStream[PdfNames.Resources] = pdfResources;

            // Writing Stream

            pdfStream.InternalStream = new PdfBlockStream();
            // Writes that prefix, which is empty when no graphics state was added.
            DirectoryInvoker.ConnectActivity(pdfStream.InternalStream, extGStatePartOne);

            

            PdfStandardRectangle pageRectangle = DeleteToolbox;

            double iWidth = pageRectangle.Width;
            double iHeight = pageRectangle.Height;
            int rotate = Rotation;

            // For quarter-turn rotations, width and height are swapped for the BBox and the
            // numbers dh 0 0 dw are written before an operator from ActivatorEditor; e.g. a
            // 200×100 rectangle gives iWidth 100, iHeight 200, dw 2 and dh 0.5.
            if (rotate == 90 || rotate == -90 || rotate == 270 || rotate == -270)
            {
                iWidth = pageRectangle.Height;
                iHeight = pageRectangle.Width;

                double dw = pageRectangle.Width / iWidth;
                double dh = pageRectangle.Height / iHeight;
                DirectoryInvoker.RegisterClient((Stream)pdfStream.InternalStream, new double[] { dh, 0, 0, dw });
                DirectoryInvoker.ConnectActivity(pdfStream.InternalStream, ActivatorEditor.ConnectActivity(645355));
            }



            // The BBox starts at the origin, so the stroke coordinates below are shifted by
            // LLX/LLY to land in it; Matrix is derived from this box and the rotation by
            // PluginFactory.RegisterClient.
            double[] bbox = new double[] { 0, 0, iWidth, iHeight };


            pdfStream[PdfNames.BBox] = new PdfCosArray(bbox);



            double[] matrix = PluginFactory.RegisterClient(bbox, rotate);


            pdfStream[PdfNames.Matrix] = new PdfCosArray(matrix);


            double penWidth = (_ink != null) ? _ink.Width : 0;

            // Stroke content is written only with a border that has a colour and a positive width;
            // otherwise the stream holds just the opacity prefix and any rotation numbers.
            if (_ink != null && _ink.Color != null && penWidth > 0)
            {
                // ConnectMemory fills the shared doubleBuffer with the colour's components and
                // returns how many it wrote, and that count bounds what InsertMethod emits.
                int penLength = _ink.Color.ConnectMemory(doubleBuffer, 0);
                
                DirectoryInvoker.InsertMethod(pdfStream.InternalStream, doubleBuffer, 0, penLength, true);

                DirectoryInvoker.RegisterClient((Stream)pdfStream.InternalStream, new double[] { penWidth });
                DirectoryInvoker.ConnectActivity(pdfStream.InternalStream, ActivatorEditor.ConnectActivity(25937));
                DirectoryInvoker.ConnectActivity(pdfStream.InternalStream, ActivatorEditor.ConnectActivity(656201));

                if (_ink.Style == PdfAnnotationBorderStyle.Dashed)
                {
                    double[] dashPattern = _ink.DashPattern;

                    if (dashPattern == null)
                    {
                        // A dashed border with no pattern gets equal dashes and gaps of three pen
                        // widths, e.g. width 2 gives [6 6].
                        dashPattern = new double[] { 3 * penWidth, 3 * penWidth };
                    }
                    DirectoryInvoker.ConnectActivity(pdfStream.InternalStream, ActivatorEditor.ConnectActivity(25972));
                    DirectoryInvoker.RegisterClient((Stream)pdfStream.InternalStream, dashPattern);
                    DirectoryInvoker.ConnectActivity(pdfStream.InternalStream, ActivatorEditor.ConnectActivity(168671));
                }


                // Each ink list entry is [x y x_1 y_1 x_2 y_2] values.

                PdfCosArray inkList = UnregisterOutline[PdfNames.InkList] as PdfCosArray;

                if (inkList != null)
                {
                    for (int i = 0; i < inkList.Length; i++)
                    {
                        PdfCosArray ink = inkList[i] as PdfCosArray;

                        if (ink != null)
                        {
                            if (ink.Length > 0)
                            {
                                double[] cmd = ink.ExtractCommand();

                                // The first pair is written with one operator and each later pair
                                // with another, all shifted by the rectangle's lower-left corner;
                                // e.g. LLX 75 turns x 100 into 25. The closing operator is added
                                // only for strokes with at least two points, that is more than
                                // three numbers.
                                if (cmd.Length > 1)
                                {
                                    double dx = cmd[0] - pageRectangle.LLX;
                                    double dy = cmd[1] - pageRectangle.LLY;

                                    DirectoryInvoker.RegisterClient((Stream)pdfStream.InternalStream, new double[] { dx, dy });
                                    DirectoryInvoker.ConnectActivity(pdfStream.InternalStream, ActivatorEditor.ConnectActivity(26103));
                                }

                                for (int j = 2; j < cmd.Length; j += 2)
                                {
                                    double x = cmd[j] - pageRectangle.LLX;
                                    double y = cmd[j + 1] - pageRectangle.LLY;



                                    DirectoryInvoker.RegisterClient((Stream)pdfStream.InternalStream, new double[] { x, y });
                                    DirectoryInvoker.ConnectActivity(pdfStream.InternalStream, ActivatorEditor.ConnectActivity(26108));
                                }

                                if (cmd.Length > 3)
                                {
                                    DirectoryInvoker.ConnectActivity(pdfStream.InternalStream, ActivatorEditor.ConnectActivity(26055));
                                }
                            }
                        }
                    }
                }


               
                
            }

            // The stream is replaced by what Filter.FindComponent returns and labelled
            // FlateDecode; the Filter entry has to describe how that content is encoded.
            pdfStream.InternalStream = Filter.FindComponent(pdfStream.InternalStream);

            pdfStream[PdfNames.Filter] = PdfNames.FlateDecode;


            PdfCosDictionary normalAP = new PdfCosDictionary();

            normalAP[PdfNames.N] = pdfStream;

            // Only a normal (N) appearance is stored, replacing any existing AP dictionary, and
            // the appearance field is rebuilt from the same stream.
            UnregisterOutline[PdfNames.AP] = normalAP;
            

            appearance = new PdfAnnotationAppearance(pdfStream);
        }

#region XFDF

        /// <summary>
        /// Opens this annotation's element under a name from ActivatorEditor and returns true.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement(ActivatorEditor.ConnectActivity(648177));

            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);


            // A colour attribute is written only when a border with a colour exists, in the form
            // produced by ToRgbColor and DisposeSymbol.
            PdfColor strokeColor = (_ink != null) ? _ink.Color : null;

            if (strokeColor != null)
            {
                xtw.WriteAttributeString(ActivatorEditor.ConnectActivity(645686), strokeColor.ToRgbColor().DisposeSymbol());
            }


            // The width is written whenever a border exists, even when no colour is present, using
            // the invariant culture so the decimal separator does not change with locale.
            if (_ink != null)
            {
                xtw.WriteAttributeString(ActivatorEditor.ConnectActivity(78178), string.Format(CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(645697), _ink.Width));
            }
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            // A missing or empty InkList writes no list element. Each array entry becomes one
            // child element whose text is its formatted pairs; non-array entries are skipped and
            // an odd trailing number is dropped.
            PdfCosArray inkList = UnregisterOutline[PdfNames.InkList] as PdfCosArray;

            if (inkList != null)
            {
                if (inkList.Length > 0)
                {
                    xtw.WriteStartElement(ActivatorEditor.ConnectActivity(656218));

                    for (int i = 0; i < inkList.Length; i++)
                    {
                        PdfCosArray ink = inkList[i] as PdfCosArray;

                        if (ink != null)
                        {
                            double[] inkArray = ink.ExtractCommand();

                            xtw.WriteStartElement(ActivatorEditor.ConnectActivity(656233));

                            for (int j = 0; j < inkArray.Length / 2; j++)
                            {
                                xtw.WriteString(string.Format(CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(656248), inkArray[2 * j], inkArray[2 * j + 1]));
                            }

                            xtw.WriteEndElement();
                        }
                    }

                    xtw.WriteEndElement();
                }
            }
        }
#endregion XFDF

		internal override void ShowSelection(XmlNode xmlNode, XmlNameCache xmlNameCache)
        {
            base.ShowSelection(xmlNode, xmlNameCache);

            string strokeColor;
            // Reading a colour or a width creates a border when none exists, so an element
            // carrying either gives ToggleStream a border to read.
            if (xmlNode.Attributes.TryGetValue(xmlNameCache.GetName(ActivatorEditor.ConnectActivity(645686)), out strokeColor))
            {
                if (_ink == null)
                {
                    _ink = new PdfAnnotationBorder();
                    _ink.SelectSolution = this;
                }
                _ink.Color = PdfRgbColor.RemoveAssistant(strokeColor);
            }

            string width; double dWidth;
            if (xmlNode.Attributes.TryGetValue(xmlNameCache.GetName(ActivatorEditor.ConnectActivity(78178)), out width))
            {
                // The TryParse result is ignored: text that fails to parse leaves dWidth at 0,
                // giving a zero width and so no stroke content.
                double.TryParse(width, NumberStyles.Float, CultureInfo.InvariantCulture, out dWidth);
                if (_ink == null)
                {
                    _ink = new PdfAnnotationBorder();
                    _ink.SelectSolution = this;
                }
                _ink.Width = dWidth;
            }


            // When the XML has an ink list, InkList is replaced entirely. Each child's text is
            // split on ';' into points and each point on ',' into x and y, e.g. "10,20;30,40"
            // gives [10 20 30 40].
            XmlNode inkList = xmlNode.SelectSingleNode(new string[] { ActivatorEditor.ConnectActivity(656218) });
            
            if (inkList != null)
            {
                PdfCosArray _inkList = new PdfCosArray();

                UnregisterOutline[PdfNames.InkList] = _inkList;

                List<XmlNode> inks = inkList.ChildNodes;

                for (int i = 0; i < inks.Count; i++)
                {
                    string[] arrStr = inks[i].Content.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    // This local _ink is the stroke's number array and hides the _ink border field
                    // until the loop ends.
                    PdfCosArray _ink = new PdfCosArray();

                    for (int j = 0; j < arrStr.Length; j++)
                    {
                        string[] arrPoint = arrStr[j].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                        // A missing or unparseable coordinate is stored as 0, so every point still
                        // adds exactly two numbers.
                        double x = 0;
                        double y = 0;

                        if (arrPoint.Length > 0)
                        {
                            double.TryParse(arrPoint[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                        }

                        if (arrPoint.Length > 1)
                        {
                            bool result = double.TryParse(arrPoint[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                        }

                        _ink.Add(new PdfCosNumber(x));
                        _ink.Add(new PdfCosNumber(y));
                    }

                    _inkList.Add(_ink);
                }
                
            }

        }
    }

}
