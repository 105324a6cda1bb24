/*
 * Keeps a PDF ink annotation's strokes in the annotation dictionary's InkList, a list of flat x,y
 * number arrays, and turns them to and from point arrays, appearance streams and XFDF. Points
 * assigned through the Points property are held in pointsNew and written to InkList by OnPageSet
 * only once a page is known, either at once or later from OnPageUpdated. OnPageSet also widens
 * Rect around the strokes and calls ShowNode, which rebuilds the /AP normal appearance from
 * InkList, the Ink border settings, Opacity and Rotation. The XFDF writers and SplitPartition read
 * and replace the same InkList entry.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Wpf;
using System.Xml;
using System.Globalization;
using MivaFen.Core.Filters;
namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents ink annotation (PDF 1.3).
    /// </summary>
    public class PdfInkAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Creates a new instance of ink annotation.
        /// </summary>
        public PdfInkAnnotation()
        {
            // Sets a fresh annotation's dictionary entries: an empty stroke list, a placeholder
            // 1x1 Rect that OnPageSet replaces once points are set, and a three-number /C colour
            // of 1,0,0.
            this.cosAnnotation[PdfNames.Subtype] = PdfNames.Ink;
            this.cosAnnotation[PdfNames.InkList] = new PdfCosArray();
            this.cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            this.cosAnnotation[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });

            this.annotationType = PdfAnnotationType.Ink;
            this.ink = new PdfAnnotationBorder();
            // Gives the border object a reference to this annotation.
            ink.LoadDisk = this;
        }

        /// <summary>
        /// Wraps an existing dictionary. Ink is built only when a /BS dictionary or a /C entry
        /// exists, so with neither it stays null and ShowNode draws no strokes.
        /// </summary>
        internal PdfInkAnnotation(PdfCosDictionary cosAnnotation) : base(cosAnnotation)
        {
            this.annotationType = PdfAnnotationType.Ink;
            PdfCosDictionary bs = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
            if (bs != null || cosAnnotation[PdfNames.C] != null)
            {
                ink = bs != null ? new PdfAnnotationBorder(bs) : new PdfAnnotationBorder();
                ink.LoadDisk = this;
            }
        }

        /// <summary>
        /// Last value given to the Points setter, kept so OnPageUpdated can write it to InkList
        /// once the annotation gets a page.
        /// </summary>
        MivaFen.Graphics.PdfPoint[][] pointsNew;

        /// <summary>
        /// Gets or sets an array of points that
        /// specify the ink annotation line or lines corresponding to local strokes made by the user with a write instrument.
        /// </summary>
        /// <remarks>
        /// This data structure does not store the width of the line drawn 
        /// when the annotation itself is drawn on a page or form.
        /// </remarks>
        public PdfPoint[][] Points
        {
            // Reads InkList afresh on each call, so changes to the returned arrays do not reach
            // the dictionary until they are assigned back. It returns null when InkList is missing
            // or empty, and a stroke entry that is not an array leaves a null slot.
            get
            {
                PdfPoint[][] pl = null;
                PdfCosArray inkList = this.cosAnnotation[PdfNames.InkList] as PdfCosArray;
                if (inkList != null)
                {
                    if (inkList.Length > 0)
                    {
                        pl = new PdfPoint[inkList.Length][];
                        for (int k = 0; k < pl.Length; k++)
                        {
                            PdfCosArray l1 = inkList[k] as PdfCosArray;
                            if (l1 != null)
                            {
                                // Integer division drops a trailing unpaired number, so a stroke
                                // of 5 numbers gives 2 points.
                                pl[k] = new PdfPoint[l1.Length / 2];
                                for (int i = 0; i < pl[k].Length; i++)
                                {
                                    double x = l1.GetElementAsNumber(2 * i);
                                    double y = l1.GetElementAsNumber(2 * i + 1);
                                    // With a page, each stored pair is passed through
                                    // ControlStack.ConnectTemplate together with the page; without
                                    // one, the raw stored numbers are returned.
                                    if (this.Page != null)
                                    {
                                        pl[k][i] = ControlStack.ConnectTemplate(new PdfPoint(x, y), this.Page);
                                    }
                                    else
                                    {
                                        pl[k][i] = new PdfPoint(x, y);
                                    }
                                }
                            }
                        }
                    }
                }
                return pl;
            }
            set
            {
                // Stored even when no page is attached, so OnPageUpdated can write the points
                // later.
                pointsNew = value;
                if (value == null)
                {
                    // Null removes the strokes from the dictionary at once.
                    this.cosAnnotation[PdfNames.InkList] = null;
                    return;
                }
                // Without a page nothing is written yet; OnPageUpdated calls OnPageSet with
                // pointsNew after a page is set.
                if (this.page != null)
                {
                    this.OnPageSet(pointsNew);
                }
            }
        }

        PdfAnnotationBorder ink;
        /// <summary>
        /// Gets or sets ink properties (style, line width, color).
        /// </summary>
        public PdfAnnotationBorder Ink
        {
            get { return this.ink; }
            set
            {
                ink = value;
                if (ink != null)
                {
                    // The border's AttachEmulator value becomes the /BS entry, and the appearance
                    // is rebuilt so the new width, colour and style show.
                    this.cosAnnotation[PdfNames.BS] = ink.AttachEmulator;
                    ink.LoadDisk = this;
                    ShowNode(true);
                }
                else
                {
                    // A null border passes an encoded name to BuildActivator on the dictionary;
                    // the appearance is not rebuilt in this branch.
                    this.cosAnnotation.BuildActivator(MemoryInfo.BatchBuildMethod(23860));
                }
            }
        }

        /// <summary>
        /// Gets or sets coordinates of annotation rectangle in visual (coordinate system with top left zero point)
        /// form.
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
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(613808));
                }
                // Moves the strokes by the change in the left and top edges. For example, a Left
                // of 10 and Top of 20 changed to 40 and 25 gives an offset of 30,5, so a point at
                // 100,200 becomes 130,205.
                double offsetX = value.Left - base.VisualRectangle.Left;
                double offsetY = value.Top - base.VisualRectangle.Top;
                PdfPoint[][] points = this.Points;
                if (points == null)
                {
                    // With no strokes the base rectangle is set directly.
                    base.VisualRectangle = value;
                    return;
                }
                for (int i = 0; i < points.Length; i++)
                {
                    for (int k = 0; k < points[i].Length; k++)
                    {
                        points[i][k].X = points[i][k].X + offsetX;
                        points[i][k].Y = points[i][k].Y + offsetY;
                    }                    
                }
                // With strokes, base.VisualRectangle is not set here; assigning Points sends the
                // moved points to OnPageSet, which derives Rect again from their bounds.
                this.Points = points;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override void OnPageUpdated(PdfPage page)
        {
            // Writes points that were assigned before the page was known.
            if (this.pointsNew != null)
            {
                this.OnPageSet(pointsNew);
            }
        }

        /// <summary>
        /// Replaces InkList with the given strokes after passing each point through
        /// ControlStack.BatchBuildMethod with the page, and tracks the bounds of the stored values.
        /// </summary>
        private void OnPageSet(PdfPoint[][] points)
        {
            double minX = 999999;
            double minY = 999999;
            double maxX = -999999;
            double maxY = -999999;

            // Set once any point is written; if none is, the old Rect is kept.
            bool aux = false;
            PdfCosArray inkList = new PdfCosArray();

            cosAnnotation[PdfNames.InkList] = inkList;
            for (int i = 0; i < points.Length; i++)
            {
                // Null or empty strokes add no entry, so InkList positions can differ from the
                // input array's.
                if (points[i] != null)
                {
                    if (points[i].Length > 0)
                    {
                        PdfCosArray line = new PdfCosArray();
                        for (int k = 0; k < points[i].Length; k++)
                        {
                            if (points[i][k] != null)
                            {
                                PdfPoint p = ControlStack.BatchBuildMethod(points[i][k], page);
                                line.Add(new PdfCosNumber(p.X));
                                line.Add(new PdfCosNumber(p.Y));
                                if (p.X < minX)
                                {
                                    minX = p.X;
                                }
                                if (p.X > maxX)
                                {
                                    maxX = p.X;
                                }
                                if (p.Y < minY)
                                {
                                    minY = p.Y;
                                }
                                if (p.Y > maxY)
                                {
                                    maxY = p.Y;
                                }
                                aux = true;
                            }
                        }
                        inkList.Add(line);
                    }
                }
            }
            
            // The new Rect is the bounds padded by 25 on each side. For example, points 10,20 and
            // 50,80 give Rect -15,-5,75,105.
            if (aux)
            {
                //Add some space for better separation.
                cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { minX - 25, minY - 25, maxX + 25, maxY + 25 });
            }

            // The appearance is rebuilt from the InkList just written.
            ShowNode(true);
        }

        /// <summary>
        /// Computes the bounds of the stored InkList values and replaces Rect with those bounds
        /// padded by 25. It does so only when the annotation has no /AP entry and the lowest or
        /// highest corner falls outside the current rectangle.
        /// </summary>
        internal void DisconnectMemory()
        {
            double minX = 999999;
            double minY = 999999;
            double maxX = -999999;
            double maxY = -999999;
            bool aux = false;

            PdfCosArray inkList = this.cosAnnotation[PdfNames.InkList] as PdfCosArray;
            if (inkList != null)
            {
                if (inkList.Length > 0)
                {
                    for (int i = 0; i < inkList.Length; i++)
                    {
                        PdfCosArray l1 = inkList[i] as PdfCosArray;
                        if (l1 != null)
                        {
                            // A trailing unpaired number is ignored.
                            int l1count = l1.Length / 2;
                            for (int k = 0; k < l1count; k++)
                            {
                                double x = l1.GetElementAsNumber(2 * k);
                                double y = l1.GetElementAsNumber(2 * k + 1);
                                if (x < minX)
                                {
                                    minX = x;
                                }
                                if (x > maxX)
                                {
                                    maxX = x;
                                }
                                if (y < minY)
                                {
                                    minY = y;
                                }
                                if (y > maxY)
                                {
                                    maxY = y;
                                }
                                aux = true;
                            }
                        }
                    }
                }
            }
            if (cosAnnotation[PdfNames.AP] == null)
            {
                //Get valid rectangle.
                PdfStandardRectangle r = this.RemoveContext;
                // Rect is left alone when there are no points or both corners already lie inside
                // it.
                if (aux == true && (r.IsPointInRectangle(minX, minY) == false || r.IsPointInRectangle(maxX, maxY) == false))
                {
                    cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { minX - 25, minY - 25, maxX + 25, maxY + 25 });
                }
            }
        }

        /// <summary>
        /// Builds a form XObject from InkList and makes it the /AP normal appearance. Returns early
        /// while isInitialization is set.
        /// </summary>
        internal override void ShowNode(bool checkVisibility)
        {
            if (isInitialization)
            {
                return;
            }
			
            PdfCosStream apStream = new PdfCosStream();
            apStream[PdfNames.Type] = PdfNames.XObject;
            apStream[PdfNames.Subtype] = PdfNames.Form;
            apStream[PdfNames.FormType] = new PdfCosNumber(1);
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;
            string extGStateName="";
            // Only an opacity in the range 0 up to but not including 1 adds an ExtGState, setting
            // both /CA and /ca to it. At full opacity the resources carry only /ProcSet.
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer extGState = new PdfCosDictionaryContainer();
                extGState[PdfNames.Type] = PdfNames.ExtGState;
                extGState[PdfNames.CA] = new PdfCosNumber(Opacity);
                extGState[PdfNames.ca] = new PdfCosNumber(Opacity);
                PdfCosDictionary gs = new PdfCosDictionary();
                gs[MemoryInfo.BatchBuildMethod(614721)] = extGState;
                resources[PdfNames.ExtGState] = gs;
                extGStateName = MemoryInfo.BatchBuildMethod(623105);
            }

            apStream[PdfNames.Resources] = resources;
            apStream.InternalStream = new PdfBlockStream();
            // The ExtGState name is passed here even when it is the empty string left by full
            // opacity.
            PackageInvoker.BatchBuildMethod(apStream.InternalStream, extGStateName);

            PdfStandardRectangle r = this.RemoveContext;
            double width = r.Width; 
            double height = r.Height;
            int rotation = this.Rotation;

            // For quarter-turn rotations the box's width and height swap, and two scale factors
            // are written first. For example, a 200 by 100 rectangle gives a width of 100, a
            // height of 200, a wcoef of 2 and an hcoef of 0.5.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = r.Height;
                height = r.Width;
                double wcoef = r.Width / width;
                double hcoef = r.Height / height;
                PackageInvoker.GenerateIcon(apStream.InternalStream, new double[] { hcoef, 0, 0, wcoef });
                PackageInvoker.BatchBuildMethod(apStream.InternalStream, MemoryInfo.BatchBuildMethod(614937));
            }

            double[] bBox = new double[] { 0, 0, width, height };
            apStream[PdfNames.BBox] = new PdfCosArray(bBox);
            
            // The /Matrix is derived by PathManager.GenerateIcon from the box and the rotation.
            double[] matrix = PathManager.GenerateIcon(bBox, rotation);
            apStream[PdfNames.Matrix] = new PdfCosArray(matrix);

            double borderWidth = ink != null ? ink.Width : 0;            
            // Strokes are written only with a border, a colour and a positive width; otherwise the
            // appearance holds only the setup above.
            if (ink != null && ink.Color != null && borderWidth > 0)
            {
                // The colour's components are written into doubleBuffer, and the returned count
                // tells ConnectTemplate how many of them to use.
                int c = ink.Color.ToggleAspect(doubleBuffer, 0);
                PackageInvoker.ConnectTemplate(apStream.InternalStream, doubleBuffer, 0, c, true);
               
                PackageInvoker.GenerateIcon(apStream.InternalStream, new double[] { borderWidth });
                PackageInvoker.BatchBuildMethod(apStream.InternalStream, MemoryInfo.BatchBuildMethod(24482));
                PackageInvoker.BatchBuildMethod(apStream.InternalStream, MemoryInfo.BatchBuildMethod(623130));
                
                
                if (ink.Style == PdfAnnotationBorderStyle.Dashed)
                {
                    double[] dashPattern = ink.DashPattern;
                    if (dashPattern == null)
                    {
                        // With no dash pattern of its own, a dashed border uses dash and gap
                        // lengths of 3 times the width; a width of 2 gives 6,6.
                        dashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
                    }
                    PackageInvoker.BatchBuildMethod(apStream.InternalStream, MemoryInfo.BatchBuildMethod(24517));
                    PackageInvoker.GenerateIcon(apStream.InternalStream, dashPattern);
                    PackageInvoker.BatchBuildMethod(apStream.InternalStream, MemoryInfo.BatchBuildMethod(136041));
                }

                PdfCosArray inkList = this.cosAnnotation[PdfNames.InkList] as PdfCosArray;
                if (inkList != null)
                {
                    for (int i = 0; i < inkList.Length; i++)
                    {
                        PdfCosArray it = inkList[i] as PdfCosArray;
                        if (it != null)
                        {
                            if (it.Length > 0)
                            {
                                double[] line = it.CloneView();

                                if (line.Length > 1)
                                {
                                    // Points are made relative to the rectangle's lower-left
                                    // corner to match the box origin at 0,0. For example, LLX 100,
                                    // LLY 50 and a point at 130,80 give 30,30.
                                    double x = line[0] - r.LLX;
                                    double y = line[1] - r.LLY;
                                    PackageInvoker.GenerateIcon(apStream.InternalStream, new double[] { x, y });
                                    PackageInvoker.BatchBuildMethod(apStream.InternalStream, MemoryInfo.BatchBuildMethod(24651));
                                }

                                // Each later x,y pair continues the path from the first. A
                                // trailing odd number is skipped.
                                for (int k = 2; k + 1 < line.Length; k += 2)
                                {
                                    double x = line[k] - r.LLX;
                                    double y = line[k + 1] - r.LLY;
                                    PackageInvoker.GenerateIcon(apStream.InternalStream, new double[] { x, y });
                                    PackageInvoker.BatchBuildMethod(apStream.InternalStream, MemoryInfo.BatchBuildMethod(24656));
                                }

                                // The closing operator is written only when the stroke has at
                                // least two full points.
                                if (line.Length > 3)
                                {
                                    PackageInvoker.BatchBuildMethod(apStream.InternalStream, MemoryInfo.BatchBuildMethod(24603));
                                }
                            }
                        }
                    }
                }
            }
            // The stream is replaced by the result of Filter.SelectAssistant and marked
            // /FlateDecode.
            apStream.InternalStream = Filter.SelectAssistant(apStream.InternalStream);
            apStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary ap = new PdfCosDictionary();
            ap[PdfNames.N] = apStream;
            cosAnnotation[PdfNames.AP] = ap;
            // Replaces the whole /AP dictionary with one holding only /N, and updates the cached
            // appearance object to match.
            this.appearance = new PdfAnnotationAppearance(apStream);
        }

        /// <summary>
        /// Saves annotation in XFDF format
        /// </summary>
        /// <param name="xtw">XmlTextWriter for writing annotation</param>
        /// <returns>Is XFDF in tag annotation i.e celement.</returns>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // Returns true after opening this annotation's element.
            xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(614497));
            return true;
        }

        /// <summary>
        /// Saves annotation attributes in XFDF format
        /// </summary>
        /// <param name="xtw">XmlTextWriter for writing annotation attributes</param>        
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // The colour attribute is written only when a colour is set, but the width attribute
            // is always written, in invariant culture.
            PdfColor strokeColor = ink.Color;
            if (strokeColor != null)
            {
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(614794), strokeColor.ToRgbColor().ToggleQueue());
            }
            xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(77977), string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(614805), ink.Width));
        }

        /// <summary>
        /// Saves annotation child elements in XFDF format
        /// </summary>
        /// <param name="xtw">XmlTextWriter for writing annotation child elements</param>
        /// <param name="pageNumber">Page where annotation is located.</param>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            // The stroke container element is written only when InkList has entries; entries that
            // are not arrays are skipped.
            PdfCosArray inkList = this.cosAnnotation[PdfNames.InkList] as PdfCosArray;
            if (inkList != null)
            {
                if (inkList.Length > 0)
                {
                    xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(623147));
                    for (int i = 0; i < inkList.Length; i++)
                    {
                        PdfCosArray it = inkList[i] as PdfCosArray;
                        if (it != null)
                        {
                            double[] l1 = it.CloneView();
                            xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(623162));
                            // Each x,y pair is formatted with invariant culture, and a trailing
                            // unpaired number is dropped.
                            for (int k = 0; k < l1.Length / 2; k++)
                            {
                                xtw.WriteString(string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623177), l1[2 * k], l1[2 * k + 1]));
                            }
                            xtw.WriteEndElement();
                        }
                    }
                    xtw.WriteEndElement();
                }
            }
        }

        internal override void SplitPartition(MivaFen.Core.Xml.XmlNode xmlNode, XmlNameCache xmlNames)
        {
            // Reads the colour and width attributes into Ink, then rebuilds InkList from the
            // stroke container's child elements. This method does not update Rect or the
            // appearance.
            base.SplitPartition(xmlNode, xmlNames);
            //attributes
            string attrVal;
            //color attribute
            if (xmlNode.Attributes.TryGetValue(xmlNames.GetName(MemoryInfo.BatchBuildMethod(614794)), out attrVal))
            {
                this.ink.Color = PdfRgbColor.EnableContext(attrVal);
            }
            //width attribute
            if (xmlNode.Attributes.TryGetValue(xmlNames.GetName(MemoryInfo.BatchBuildMethod(77977)), out attrVal))
            {
                double width;
                // An unparsable width leaves the out value at 0, which is then assigned.
                double.TryParse(attrVal, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                this.ink.Width = width;
            }


            // Without the container element the existing InkList is kept; with it, InkList is
            // replaced even if the container has no children.
            MivaFen.Core.Xml.XmlNode chsh = xmlNode.SelectSingleNode(new string[] { MemoryInfo.BatchBuildMethod(623147) });
            if (chsh != null)
            {
                PdfCosArray inkList = new PdfCosArray();
                this.cosAnnotation[PdfNames.InkList] = inkList;
                List<MivaFen.Core.Xml.XmlNode> lChNodes = chsh.ChildNodes;
                for (int i = 0; i < lChNodes.Count; i++)
                {
                    // Each child's text splits into points on ';' and each point into coordinates
                    // on ','. A missing or unparsable coordinate is stored as 0, so "10,20;30"
                    // gives 10,20,30,0.
                    string[] pnts = lChNodes[i].Content.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    PdfCosArray points = new PdfCosArray();
                    for (int k = 0; k < pnts.Length; k++)
                    {
                        string[] inPnt = pnts[k].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        double x = 0;
                        double y = 0;
                        if (inPnt.Length > 0)
                        {
                            bool parsed = double.TryParse(inPnt[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                        }
                        if (inPnt.Length > 1)
                        {
                            double.TryParse(inPnt[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                        }
                        points.Add(new PdfCosNumber(x));
                        points.Add(new PdfCosNumber(y));
                    }
                    inkList.Add(points);
                }
            }           
        }
    }
}
