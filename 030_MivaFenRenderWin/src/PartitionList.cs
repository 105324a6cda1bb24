/*
 * Turns a page renderer's drawing callbacks into XML written through an XmlTextWriter. Stroked and
 * filled paths become elements that carry path data, RGB color, alpha and a transform. Clipping
 * paths become numbered definitions followed by an opened element that refers to them. Every
 * output transform is the page matrix, built in the constructor by QuoteWindow from the page
 * rectangle and rotation, combined with the current transformation matrix. Clip elements stay open
 * until the matching graphics-state restore closes as many elements as were opened since the
 * paired save, so save and restore calls must pair up. Pattern and soft-mask callbacks swap the
 * page matrix for a local one and later take it back from the stored copy in session.
 */
using System.Globalization;
using System.ComponentModel;
using System.Xml;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Implements page rendering to Xml.
    /// </summary>
    internal class PartitionList : FunctionSettings
    {
        /// <summary>
        /// Output page width in device units, already swapped with the height for rotations of 90
        /// or 270 degrees.
        /// </summary>
        private double containerHeader;
        /// <summary>
        /// Output page height in device units, swapped the same way as the width.
        /// </summary>
        private double valuesSet;
        /// <summary>
        /// Scratch buffer reused by each ConvertToRgb call in this class; only its first three
        /// bytes are read back, as red, green and blue.
        /// </summary>
        private byte[] dataPosition;
        /// <summary>
        /// Visible area in device units; shading and pattern tiling are limited to it, and each
        /// restore resets it to the whole page.
        /// </summary>
        private PdfVisualRectangle messageMap;
        /// <summary>
        /// Writer supplied by the caller; every element and attribute produced here goes through
        /// it.
        /// </summary>
        private XmlTextWriter            colorToken;
        /// <summary>
        /// Renderer settings whose RenderGraphics, RenderText and RenderImages flags decide which
        /// callbacks produce anything.
        /// </summary>
        private MivaFen.Rendering.PdfRendererSettings nodeSet;

        /// <summary>
        /// One single-element counter per saved graphics state, holding how many elements
        /// ListClient has left open at that level.
        /// </summary>
        private Stack<int[]> variableLength;
        /// <summary>
        /// Running counter that numbers clip definitions for this instance.
        /// </summary>
        private int keywordsSet;
        private PdfMatrix containerToken; // ctm for content on the page
        /// <summary>
        /// Stored copy of the page matrix that AddVector restores containerToken from;
        /// RegisterMethod replaces it with a mask-local matrix.
        /// </summary>
        private PdfMatrix session;

        /// <summary>
        /// Takes the caller's XML writer and settings, the page rectangle and a rotation in
        /// degrees. The rotation parameter shadows the field of the same name until the explicit
        /// this. assignments below.
        /// </summary>
        internal PartitionList(XmlTextWriter reasonSet, MivaFen.Rendering.PdfRendererSettings wrapperSet, PdfStandardRectangle queryID, int containerHeader) : base(null)
        {
            nodeSet = wrapperSet;
            colorToken = reasonSet;            
            
            // Any rotation other than 0, 180 or -180 swaps width and height; e.g. a 612 by 792
            // rectangle rotated 90 gives a width of 792 and a height of 612.
            if ((containerHeader == 0) || (containerHeader == 180) || (containerHeader == -180))
            {
                this.containerHeader = queryID.Width;
                this.valuesSet = queryID.Height;
            }
            else
            {
                this.containerHeader = queryID.Height;
                this.valuesSet = queryID.Width;
            }

            // The matrix is built once here; session gets its own PdfMatrix built from it, so a
            // later change to containerToken by a pattern can be undone from session.
            containerToken = QuoteWindow(queryID.LLX, queryID.LLY, queryID.URX, queryID.URY, containerHeader);            
            session = new PdfMatrix(containerToken);

            dataPosition = new byte[16384];
            variableLength = new Stack<int[]>();        
            // The bottom counter belongs to the page level itself, so clips drawn before any save
            // still have a slot; if a restore pops it, a later clip's Peek on the empty Stack
            // throws InvalidOperationException.
            variableLength.Push(new int[1]);
            keywordsSet = 0;
            // The visible area starts as the whole output page.
            messageMap = new PdfVisualRectangle(0, 0, this.containerHeader, valuesSet);

        }

        /// <summary>
        /// Three strings indexed by the integer value of LineJoin in ResolveConfig; a value outside
        /// 0 to 2 throws IndexOutOfRangeException.
        /// </summary>
        private static string[] reasonSet = new string[3] {ViewResolver.JoinLine(29687),ViewResolver.JoinLine(29698),ViewResolver.JoinLine(29709)};
        /// <summary>
        /// Three strings indexed by the integer value of LineCap in ResolveConfig, with the same 0
        /// to 2 range.
        /// </summary>
        private static string[] wrapperSet = new string[3] {ViewResolver.JoinLine(29720),ViewResolver.JoinLine(29698),ViewResolver.JoinLine(29729)};
        /// <summary>
        /// Two strings picked by bit 1 of rootLine.Flags when fill and clip elements write their
        /// fill rule.
        /// </summary>
        private static string[] queryID = new string[2] {ViewResolver.JoinLine(29742),ViewResolver.JoinLine(29757)};

        /// <summary>
        /// Builds the page matrix from the lower-left corner (reasonSet, wrapperSet), the
        /// upper-right corner (queryID, containerHeader) and a rotation in degrees; the parameters
        /// shadow the fields with the same names. A rotation matching no case returns the newly
        /// created matrix with nothing applied.
        /// </summary>
        internal PdfMatrix QuoteWindow(double reasonSet, double wrapperSet, double queryID, double containerHeader, int valuesSet)
        {
            // Both factors stay 1, so each Scale call below only flips the sign of one axis.
            double boardSet = 1;
            double scrapSet = 1;
            PdfMatrix subjectItem = new PdfMatrix();
            
            switch (valuesSet)
            {
                // Rotations 90 and -270 rotate by 90, flip y and shift by the lower-left corner.
                case -270:
                case 90:
                    subjectItem.Rotate(90);
                    subjectItem.Scale(boardSet, -scrapSet);
                    subjectItem.Translate(-reasonSet, -wrapperSet);
                    break;

                // An unrotated page uses the left edge and the top edge, containerHeader, together
                // with a vertical flip.
                case 0:
                    subjectItem.Translate(-reasonSet, containerHeader);
                    subjectItem.Scale(boardSet, -scrapSet);
                    break;

                // Rotations of 180 and -180 flip x instead and shift by the right and bottom
                // edges.
                case 180:
                case -180:
                    subjectItem.Scale(-boardSet, scrapSet);
                    subjectItem.Translate(-queryID, -wrapperSet);
                    break;

                // Rotations of -90 and 270 rotate by -90, flip y and shift by the upper-right
                // corner.
                case -90:
                case 270:
                    subjectItem.Rotate(-90);
                    subjectItem.Scale(boardSet, -scrapSet);
                    subjectItem.Translate(-queryID, -containerHeader);
                    break;
            }
            
            return subjectItem;
        }

        /// <summary>
        /// Save graphics state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseControl(PdfRenderingGraphicsState configList)
        {
            base.IncreaseControl(configList);

            // Each save opens a fresh counter, so the matching restore closes only the clip
            // elements opened at this level.
            variableLength.Push(new int[] { 0});
            
            // Like every handler here that runs to its end, this one finishes by assigning
            // parentCaption to rootLine after the base call.
            rootLine = parentCaption;
        }

        /// <summary>
        /// Restore graphics state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderOptions(PdfRenderingGraphicsState configList)
        {
            base.OrderOptions(configList);

            // The Count guard lets a restore with an empty stack pass without closing anything.
            if (variableLength.Count > 0)
            {
                int[] attributeList = variableLength.Pop();

                // Closes every element ListClient left open since the matching save; e.g. two
                // clips at this level give a count of 2 and two WriteEndElement calls.
                while (attributeList[0] > 0)
                {
                    colorToken.WriteEndElement();
                    attributeList[0]--;
                }
            }

            // Clips applied at the popped level no longer limit the visible area, so it goes back
            // to the full page.
            messageMap = new PdfVisualRectangle(0, 0, containerHeader, valuesSet);
            
            
            rootLine = parentCaption;
        }

        /// <summary>
        /// Set line width.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListFile(PdfRenderingGraphicsState configList)
        {
            base.ListFile(configList);

            
            rootLine = parentCaption;
        }

        /// <summary>
        /// Set line dash pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveConfig(ExtensibleGraphicPath subjectItem, PdfRenderingGraphicsState configList, bool strokePattern)
        {
            // Strokes are skipped entirely, base call included, when graphics rendering is off.
            if (!nodeSet.RenderGraphics)
            {
                return;
            }

            base.ResolveConfig(subjectItem, configList, strokePattern);
           // The current color is converted into dataPosition, whose first three bytes become the
           // color attribute below.
           rootLine.ColorSpace.ConvertToRgb(rootLine.Color, 0, dataPosition, 0);
            
            // The page matrix combined with the current transformation; the path points are
            // written as they are, and this matrix goes into its own attribute.
            PdfMatrix monthList = new PdfMatrix(containerToken);
            monthList.Multiply(rootLine.CTM);
            
            colorToken.WriteStartElement(ViewResolver.JoinLine(28803));
            colorToken.WriteAttributeString(ViewResolver.JoinLine(28812), PartitionList.DetachCondition(subjectItem));
            colorToken.WriteAttributeString(ViewResolver.JoinLine(28815), ViewResolver.JoinLine(28824));
            colorToken.WriteAttributeString(ViewResolver.JoinLine(28833), String.Format(ViewResolver.JoinLine(28846), dataPosition[0], dataPosition[1], dataPosition[2]));
            // InvariantCulture keeps a period as the decimal separator whatever the machine
            // locale, so an alpha of 0.5 never comes out with a comma.
            colorToken.WriteAttributeString(ViewResolver.JoinLine(28891), String.Format(CultureInfo.InvariantCulture, ViewResolver.JoinLine(28920), configList.StrokeAlpha));
            colorToken.WriteAttributeString(ViewResolver.JoinLine(28945), String.Format(CultureInfo.InvariantCulture, ViewResolver.JoinLine(28920), configList.LineWidth));            
            colorToken.WriteAttributeString(ViewResolver.JoinLine(28970), PartitionList.wrapperSet[(int)configList.LineCap]);
            colorToken.WriteAttributeString(ViewResolver.JoinLine(28999), PartitionList.reasonSet[(int)configList.LineJoin]);
            
            // Dash attributes are written only for a non-null, non-empty pattern; otherwise the
            // element carries no dash information.
            if (configList.DashPattern != null)
            {
                if (configList.DashPattern.Length > 0)
                {
                    // The first value uses one format and each later value a second one appended
                    // to it; e.g. a pattern [3, 2] gives 3 through the first format followed by 2
                    // through the second.
                    string itemElement = String.Format(CultureInfo.InvariantCulture, ViewResolver.JoinLine(28920), configList.DashPattern[0]);
                    
                    for (int i = 1; i < configList.DashPattern.Length; i++)
                    {
                        itemElement += String.Format(CultureInfo.InvariantCulture, ViewResolver.JoinLine(29030), configList.DashPattern[i]);
                    }
                    
                    colorToken.WriteAttributeString(ViewResolver.JoinLine(29057), itemElement);
                    colorToken.WriteAttributeString(ViewResolver.JoinLine(29090), String.Format(CultureInfo.InvariantCulture, ViewResolver.JoinLine(28920), configList.DashPhase));
                }                        
            }
            
            // The transform attribute holds the six matrix entries from DeployBuilder.
            colorToken.WriteAttributeString(ViewResolver.JoinLine(29125), DeployBuilder(monthList));
            colorToken.WriteEndElement();
            
            rootLine = parentCaption;
        }

        /// <summary>
        /// Fill path.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatDisk(ExtensibleGraphicPath subjectItem, PdfRenderingGraphicsState configList, PdfFillMode keyList, bool strokePattern)
        {
            // The flag picks which setting gates the fill: false checks RenderGraphics and true
            // checks RenderText, so either kind can be turned off on its own.
            if ((!nodeSet.RenderGraphics) && (!strokePattern))
            {
                return;
            }

            if ((!nodeSet.RenderText) && (strokePattern))
            {
                return;
            }

            base.FormatDisk(subjectItem, configList, keyList, strokePattern);
            rootLine.ColorSpace.ConvertToRgb(rootLine.Color, 0, dataPosition, 0);
            PdfMatrix monthList = new PdfMatrix(containerToken);
            monthList.Multiply(rootLine.CTM);
            
            colorToken.WriteStartElement(ViewResolver.JoinLine(28803));
            colorToken.WriteAttributeString(ViewResolver.JoinLine(28812), PartitionList.DetachCondition(subjectItem));
            // The RGB color goes into the attribute that strokes set to a fixed value, and no
            // stroke attributes are written.
            colorToken.WriteAttributeString(ViewResolver.JoinLine(28815), String.Format(ViewResolver.JoinLine(28846), dataPosition[0], dataPosition[1], dataPosition[2]));
            colorToken.WriteAttributeString(ViewResolver.JoinLine(29144), String.Format(CultureInfo.InvariantCulture, ViewResolver.JoinLine(28920), configList.FillAlpha));
            // Bit 1 of Flags picks the fill rule string; e.g. Flags 6 gives (6 & 2) >> 1 = 1, and
            // Flags 5 gives 0.
            colorToken.WriteAttributeString(ViewResolver.JoinLine(29169), PartitionList.queryID[(((int)rootLine.Flags & 2) >> 1) & 1]);
            colorToken.WriteAttributeString(ViewResolver.JoinLine(29125), DeployBuilder(monthList));
            colorToken.WriteEndElement();
            
            rootLine = parentCaption;
        }

        /// <summary>
        /// Modify clipping path.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListClient(ExtensibleGraphicPath subjectItem, PdfRenderingGraphicsState configList, PdfFillMode keyList, bool strokePattern)
        {
            // The matrix and path text are computed whatever the flag, but they are written only
            // in the branch below.
            base.ListClient(subjectItem, configList, keyList, strokePattern);
            PdfMatrix monthList = new PdfMatrix(containerToken);
            monthList.Multiply(rootLine.CTM);
            string attributeElement = PartitionList.DetachCondition(subjectItem);
            
            if (!strokePattern) // else see stroke/fill
            {
                // Counts the element left open at the end of this branch so the matching restore
                // closes it.
                variableLength.Peek()[0]++;

                // Ids combine a prefix with a counter that is never reset, so the first clip gets
                // the prefix plus 0 and the next the prefix plus 1, and ids do not repeat within
                // one instance.
                string attributeList = ViewResolver.JoinLine(29188) + (keywordsSet++).ToString();
                // The definition element holds exactly one path child and is closed right after
                // it.
                colorToken.WriteStartElement(ViewResolver.JoinLine(29188));
                colorToken.WriteAttributeString(ViewResolver.JoinLine(29205), attributeList);

                colorToken.WriteStartElement(ViewResolver.JoinLine(28803));
                colorToken.WriteAttributeString(ViewResolver.JoinLine(28812), attributeElement);
                colorToken.WriteAttributeString(ViewResolver.JoinLine(29169), PartitionList.queryID[(((int)rootLine.Flags & 2) >> 1) & 1]);
                colorToken.WriteAttributeString(ViewResolver.JoinLine(29125), DeployBuilder(monthList));
                colorToken.WriteEndElement();

                colorToken.WriteEndElement();
                // This element stays open, so later output nests inside it and is clipped until
                // OrderOptions closes it.
                colorToken.WriteStartElement(ViewResolver.JoinLine(29210));
                // The reference is built as a fixed prefix, then the id, then a fixed suffix.
                colorToken.WriteAttributeString(ViewResolver.JoinLine(29213), ViewResolver.JoinLine(29232) + attributeList + ViewResolver.JoinLine(29243));
            }


            rootLine = parentCaption;
        }                

        /// <summary>
        /// Fill clip.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveTeltanex(ExtensibleGraphicPath subjectItem, PdfRenderingGraphicsState configList)
        {
            base.ResolveTeltanex(subjectItem, configList);
            // Opens no element, so nothing is counted for the restore's closing loop.
            
            rootLine = parentCaption;
        }

        /// <summary>
        /// Paint shading.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanDialog(GraphicShading shading, PdfRenderingGraphicsState configList, bool oldColors, bool isValue)
        {
            // Shadings are skipped, base call included, when graphics rendering is off.
            if (!nodeSet.RenderGraphics)
            {
                return;
            }
                        
            base.CleanDialog(shading, configList, oldColors, isValue);
            // Without a color space, the shading goes no further than the base call.
            if (shading.ColorSpace == null)
            {
                return;
            }
            
            PdfMatrix monthList = new PdfMatrix(containerToken);
            monthList.Multiply(shading.CTM);
            // The drawing area starts as the visible area cast to whole device units.
            BoundingBox targetField = new BoundingBox((int)messageMap.Left, (int)messageMap.Top, (int)(messageMap.Left + messageMap.Width), (int)(messageMap.Top + messageMap.Height));

            
            byte[] data = null;

            // A background color, if the shading uses one, is converted into a new 3-byte array;
            // otherwise data stays null and the surface is not pre-filled.
            if (shading.UseBackground)
            {
                data = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, data, 0);
            }

            // Only a bbox whose minimum lies below its maximum on both axes limits the area; any
            // other bbox leaves the full visible area.
            if (shading.Bbox[0] < shading.Bbox[2])
            {
                if (shading.Bbox[1] < shading.Bbox[3])
                {
                    // The bbox is mapped to device space and intersected with the visible area; an
                    // empty intersection means none of the shading shows, so the method returns.
                    double[] coordMap = monthList.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                    BoundingBox shaddingBounds = new MivaFen.Rendering.Core.BoundingBox(coordMap[0], coordMap[1], coordMap[2], coordMap[3]);
                    targetField = MivaFen.Rendering.Core.BoundingBox.Intersect(targetField, shaddingBounds);                    
                    if ((targetField.Width == 0) || (targetField.Height == 0))
                    {
                        return;
                    }
                }
            }
            
             // update left/top
            PdfMatrix tofMap = PdfMatrix.TranslatedMatrix(-targetField.X1, -targetField.Y1);
            // Shifting by the area's top-left corner puts it at 0,0; e.g. an area from (40,30) to
            // (140,90) becomes (0,0) to (100,60), giving a 100 by 60 surface.
            double[] tofRect1 = tofMap.TransformRectangle(targetField.X1, targetField.Y1, targetField.X2, targetField.Y2);
            BoundingBox tofBounds = new MivaFen.Rendering.Core.BoundingBox(tofRect1[0], tofRect1[1], tofRect1[2], tofRect1[3]);                    
            PdfArgbIntRenderingSurface shadingSurface = new PdfArgbIntRenderingSurface(tofBounds.Width, tofBounds.Height);
            // Combining the shift with the device matrix lets shading coordinates land directly on
            // surface pixels.
            tofMap.Multiply(monthList);
            
            if (data != null)
            {
                // Packs the background as opaque ARGB; e.g. red 255, green 128, blue 0 gives the
                // bit pattern 0xFFFF8000 in every pixel.
                int color = (255 << 24) + (data[0] << 16) + (data[1] << 8) + (data[2]);

                for (int i = 0; i < shadingSurface.Bitmap.Length; i++)
                {
                    shadingSurface.Bitmap[i] = color;
                }
            }

            // The type is read from the shading dictionary, with 0 when it is absent. Types 1 to 5
            // draw onto the surface with alpha scaled to 0-255 and rounded (0.5 gives 127.5 + 0.5,
            // cast to 128); types 6, 7 and any other value draw nothing.
            switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
            {
                case 1:
                    Directory.CloneStore(shading, shadingSurface, tofMap, (int)(rootLine.Alpha * 255 + .5), 0);
                    break;
                case 2:
                    Directory.SearchQueue(shading, shadingSurface, tofMap, (int)(rootLine.Alpha * 255 + .5), 0);
                    break;
                case 3:
                    Directory.InsertOutline(shading, shadingSurface, tofMap, (int)(rootLine.Alpha * 255 + .5), 0);
                    break;
                case 4:
                    Directory.IncreaseStream(shading, shadingSurface, tofMap, (int)(rootLine.Alpha * 255 + .5), 0);
                    break;
                case 5:
                    Directory.ProcessResource(shading, shadingSurface, tofMap, (int)(rootLine.Alpha * 255 + .5), 0);
                    break;
                case 6:
                    break;
                case 7:
                    break;
            }
            
             
            rootLine = parentCaption;
        }

        /// <summary>
        /// Draw image.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ProcessDockingPane(GraphicImage image, PdfRenderingGraphicsState configList)
        {
            // Images are skipped, base call included, when image rendering is off.
            if (!nodeSet.RenderImages)
            {
                return;
            }

            base.ProcessDockingPane(image, configList);
            
            PdfMatrix monthList = new PdfMatrix(containerToken);
            monthList.Multiply(rootLine.CTM);

            // The as cast yields null for any other surface type, and reading VisualImage from it
            // then throws NullReferenceException.
            PdfStream subjectList = ((image.Image as ImageRenderingSurface).VisualImage).ImageStream;

            rootLine = parentCaption;
        }

        /// <summary>
        /// Draw mask image.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteMenu(GraphicImage image, PdfRenderingGraphicsState configList)
        {
            if (!nodeSet.RenderImages)
            {
                return;
            }

            base.DeleteMenu(image, configList);
            
            PdfMatrix monthList = new PdfMatrix(containerToken);
            monthList.Multiply(rootLine.CTM);
            // Unlike a plain image, a mask image also converts the current color into
            // dataPosition.
            rootLine.ColorSpace.ConvertToRgb(rootLine.Color, 0, dataPosition, 0);

            PdfStream subjectList = ((image.Image as ImageRenderingSurface).VisualImage).ImageStream;          

            rootLine = parentCaption;
        }

        /// <summary>
        /// Begin pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GeneratePackage(GraphicPattern pattern, PdfRenderingGraphicsState configList)
        {
            base.GeneratePackage(pattern, configList);
            
            
            // Pattern space to device space: the pattern matrix combined with the page matrix,
            // used here only to find the tile's device size.
            PdfMatrix monthList = new PdfMatrix(pattern.Matrix);
            monthList.Multiply(containerToken);
            double[] patternRect1 = pattern.Bbox;
            double[] patternRect = monthList.TransformRectangle(patternRect1[0], patternRect1[1], patternRect1[2], patternRect1[3]);
            
            // Moves the device rectangle to the origin and keeps its size; e.g. [100,200,150,260]
            // becomes [0,0,50,60].
            patternRect[2] = patternRect[2] - patternRect[0];
            patternRect[0] = 0;
            patternRect[3] = patternRect[3] - patternRect[1];
            patternRect[1] = 0;

            patternRect1 = pattern.Bbox;
            // The same bbox goes through the pattern matrix and then the page matrix to find its
            // device position.
            patternRect1 = pattern.Matrix.TransformRectangle(patternRect1[0], patternRect1[1], patternRect1[2], patternRect1[3]);            
            patternRect1 = containerToken.TransformRectangle(patternRect1[0], patternRect1[1], patternRect1[2], patternRect1[3]);
            // The map sends the tile's device rectangle onto the origin-based one. Combined with
            // the page matrix, it becomes containerToken, so pattern content is drawn relative to
            // the tile's own corner until AddVector.
            PdfMatrix offsetMap = CreateMap(patternRect1, patternRect);
            offsetMap.Multiply(this.containerToken);

            containerToken = offsetMap;
            
            rootLine = parentCaption;
        }

        /// <summary>
        /// Builds a matrix that maps rectangle src onto rectangle dst, both given as [x1,y1,x2,y2].
        /// It has only scale and offset terms. A source extent under 0.001 uses a scale of 1, so a
        /// degenerate rectangle never divides by zero.
        /// </summary>
        private PdfMatrix CreateMap(double[] src, double[] dst)
        {
            int X1 = 0, Y1 = 1, X2 = 2, Y2 = 3;

            PdfMatrix offsetMap = new PdfMatrix();
            double imageWidth = src[X2] - src[X1];
            offsetMap.M11 = Math.Abs(imageWidth) < 0.001f ? 1 : (dst[X2] - dst[X1]) / imageWidth;

            double imageHeight = src[Y2] - src[Y1];
            offsetMap.M22 = Math.Abs(imageHeight) < 0.001f ? 1 : (dst[Y2] - dst[Y1]) / imageHeight;

            // Example: src [100,200,150,260] onto dst [0,0,50,60] gives scales 1 and offsets -100
            // and -200; a src 25 wide onto a dst 50 wide gives M11 = 2.
            offsetMap.TX = dst[X1] - src[X1] * offsetMap.M11;
            offsetMap.TY = dst[Y1] - src[Y1] * (offsetMap.M22);

            offsetMap.M12 = 0;
            offsetMap.M21 = 0;
            return offsetMap;
        }

        /// <summary>
        /// End pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddVector(GraphicPattern pattern)
        {
            base.AddVector(pattern);
            // Takes containerToken back from session, dropping the tile offset that
            // GeneratePackage set.
            containerToken = new PdfMatrix(session);
                       
            rootLine = parentCaption;
        }

        /// <summary>
        /// Show mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatOutline(ExtensibleGraphicPath subjectItem, PdfRenderingGraphicsState configList, PdfMatrix figure, bool strokePattern)
        {
            // Pattern fills are skipped, base call included, when graphics rendering is off.
            if (!nodeSet.RenderGraphics)
            {
                return;
            }
            
            base.FormatOutline(subjectItem, configList, figure, strokePattern);
            // The flag picks the stroke pattern or the fill pattern.
            GraphicPattern pattern = strokePattern ? configList.StrokePattern : configList.FillPattern;                        

            BoundingBox targetField = new BoundingBox((int)messageMap.Left, (int)messageMap.Top, (int)(messageMap.Left + messageMap.Width), (int)(messageMap.Top + messageMap.Height));

            // Tiling only covers the visible area, so an empty area stops here.
            if ((targetField.Width <= 0) || (targetField.Height <= 0))
            {
                return;
            }

            // The pattern-to-device matrix is built on session, the stored base matrix, not on
            // containerToken.
            PdfMatrix monthList = new PdfMatrix(session);
            monthList.Multiply(pattern.Matrix);

            // axisSet marks a tile whose bbox starts at 0,0 and spans exactly one step, under a
            // matrix for which IsScaled() or Is90Rotated() is true; for such tiles the ranges are
            // recomputed below in whole device pixels.
            bool axisSet = pattern.Bbox[0] == 0 &&
                pattern.Bbox[1] == 0 &&
                pattern.Bbox[2] == pattern.XStep &&
                pattern.Bbox[3] == pattern.YStep &&
                (!monthList.IsScaled() && monthList.Is90Rotated() || (monthList.IsScaled()) );

            
            double[] patternRect1 = monthList.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);            
            
            // Device width and height of one tile; the ceiled integer steps are raised to at least
            // 1 so the integer divisions below never divide by zero.
            double pwidth = patternRect1[2] - patternRect1[0];
            double pheight = patternRect1[3] - patternRect1[1];
            int xstep = (int)Math.Ceiling(patternRect1[2] - patternRect1[0]);
            int ystep = (int)Math.Ceiling(patternRect1[3] - patternRect1[1]);
            
            if (xstep == 0)
            {
                xstep = 1;
            }

            if (ystep == 0)
            {
                ystep = 1;
            }
            
            PdfMatrix widthMap = new PdfMatrix(monthList);
            widthMap.Invert();

            // The visible area is mapped back into pattern space to count tiles, with xmin =
            // floor((left - bbox right) / XStep) and xmax = ceil((right - bbox left) / XStep); for
            // a range from 0 to 100 with a bbox from 0 to 10 and a step of 10 this gives -1 and
            // 10.
            double[] minmaxRect1 = widthMap.TransformRectangle(targetField.X1, targetField.Y1, targetField.X2, targetField.Y2);
            int xmin = (int)Math.Floor((minmaxRect1[0] - pattern.Bbox[2]) / pattern.XStep);
            int xmax = (int)Math.Ceiling((minmaxRect1[2] - pattern.Bbox[0]) / pattern.XStep);

            int ymin = (int)Math.Floor((minmaxRect1[1] - pattern.Bbox[3]) / pattern.YStep);
            int ymax = (int)Math.Ceiling((minmaxRect1[3] - pattern.Bbox[1]) / pattern.YStep);

            if (axisSet)
            {
                // Integer division truncates toward zero, so an edge left of the origin bx is
                // lowered by one to reach the tile that covers it; e.g. X1 = 0, bx = 5 and xstep =
                // 10 give 0, then -1.
                int bx = (int)Math.Round(monthList.TX);
                int by = (int)Math.Round(monthList.TY);

                xmin = (targetField.X1 - bx) / xstep;
                if (targetField.X1 < bx)
                {
                    xmin--;
                }

                xmax = (targetField.X2 - bx) / xstep;                
                // The far edges test with <=, so an edge lying exactly on the origin also steps
                // back one tile.
                if (targetField.X2 <= bx)
                {
                    xmax--;
                }

                ymin = (targetField.Y1 - by) / ystep;
                if (targetField.Y1 < by)
                {
                    ymin--;
                }

                ymax = (targetField.Y2 - by) / ystep;                
                if (targetField.Y2 <= by)
                {
                    ymax--;
                }                
            }

            // If the first tile's rounded edge still lies past the visible edge, one more tile is
            // added before it; e.g. TX 5, xmin 0 and pwidth 10 give 5 > 0, so xmin becomes -1.
            if ((int)(monthList.TX + xmin * pwidth + 0.5) > targetField.X1)
            {
                xmin--;
            }

            if ((int)(monthList.TY + ymin * pheight + 0.5) > targetField.Y1)
            {
                ymin--;
            }
            
            rootLine = parentCaption;
        }        
        
        /// <summary>
        /// Show soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterMethod(double[] shapeRect, PdfRenderingGraphicsState configList)
        {
            // Nothing happens, base call included, when no soft mask is set.
            if (configList.FormatMethod == null)
            {
                return;
            }

            base.RegisterMethod(shapeRect, configList);
            // DisplayItem must hold an object array with the soft mask first and its bbox second;
            // any other value leaves contextMap null, and the next line then throws.
            object[] contextMap = rootLine.DisplayItem as object[];
            GraphicSoftMask softMask = contextMap[0] as GraphicSoftMask;
            double[] bbox = contextMap[1] as double[];

            // The bbox values are reordered so that x1,y1 is the minimum whatever order the bbox
            // gives.
            double x1 = Math.Min(bbox[0], bbox[2]);
            double x2 = Math.Max(bbox[0], bbox[2]);
            double y1 = Math.Min(bbox[1], bbox[3]);
            double y2 = Math.Max(bbox[1], bbox[3]);
            PdfPoint pt1 = new PdfPoint(x1, y1);
            PdfPoint pt2 = new PdfPoint(x2, y1);
            PdfPoint pt3 = new PdfPoint(x1, y2);
            PdfPoint pt4 = new PdfPoint(x2, y2);

            // All four corners go through the current matrix and then the page matrix, since a
            // rotation can move any corner to the minimum; the device box is the minimum and
            // maximum of the results.
            pt1 = rootLine.CTM.TransformPoint(pt1);
            pt2 = rootLine.CTM.TransformPoint(pt2);
            pt3 = rootLine.CTM.TransformPoint(pt3);
            pt4 = rootLine.CTM.TransformPoint(pt4);

            pt1 = this.containerToken.TransformPoint(pt1);
            pt2 = this.containerToken.TransformPoint(pt2);
            pt3 = this.containerToken.TransformPoint(pt3);
            pt4 = this.containerToken.TransformPoint(pt4);

            double minx = Math.Min(Math.Min(pt1.X, pt2.X), Math.Min(pt3.X, pt4.X));
            double miny = Math.Min(Math.Min(pt1.Y, pt2.Y), Math.Min(pt3.Y, pt4.Y));
            double maxx = Math.Max(Math.Max(pt1.X, pt2.X), Math.Max(pt3.X, pt4.X));
            double maxy = Math.Max(Math.Max(pt1.Y, pt2.Y), Math.Max(pt3.Y, pt4.Y));

            BoundingBox maskBounds = new BoundingBox(minx, miny, maxx, maxy);

            // Only a box with positive size sets the mask bounds; e.g. corners landing on x 40 to
            // 140 and y 20 to 70 give Bounds [40,20,140,70] and shift later output by -40 and -20,
            // so the mask area starts at 0,0.
            if (maskBounds.Width > 0 && maskBounds.Height > 0)
            {
                softMask.Bounds = new int[] { maskBounds.X1, maskBounds.Y1, maskBounds.X2, maskBounds.Y2 };
                this.containerToken = new PdfMatrix(this.containerToken);
                this.containerToken.TX -= maskBounds.X1;
                this.containerToken.TY -= maskBounds.Y1;
                // session takes the shifted matrix as well, so a later AddVector returns to the
                // mask-local origin rather than to the page origin.
                this.session = new PdfMatrix(this.containerToken);
            }

            // For a luminosity mask with a canvas, the backdrop color is converted to RGB through
            // the group's color space, with gray used when the group has none.
            if (softMask.Luminosity && softMask.Canvas != null)
            {
                PdfColorSpace groupcolorspace = ((softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace);
                if (groupcolorspace == null)
                {
                    groupcolorspace = PdfGrayColorSpace.Instance;
                }

                byte[] background = new byte[3];
                groupcolorspace.ConvertToRgb(softMask.BackdropColor, 0, background, 0);
            }
            
            rootLine = parentCaption;
        }

        /// <summary>
        /// Reset soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateView(PdfRenderingGraphicsState configList)
        {
            // Skipped, base call included, when no soft mask is set.
            if (configList.FormatMethod == null)
            {
                return;
            }

            base.NavigateView(configList);
            object softMask = configList.FormatMethod.Canvas;

            
            rootLine = parentCaption;
        }

        /// <summary>
        /// Restore soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintMenu(PdfRenderingGraphicsState configList)
        {
            // Restoring the soft mask is left entirely to the base class, and no XML is written.
            base.PrintMenu(configList);
                        
            rootLine = parentCaption;
        }

        /// <summary>
        /// Paint on canvas.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertBookmark(double[] pathRect, double[] clipRect, PdfRenderingGraphicsState configList, PdfTransparencyGroup transparencyGroup)
        {
            // Painting a transparency group on a canvas writes no XML here; only the base class
            // acts.
            base.InsertBookmark(pathRect, clipRect, configList, transparencyGroup);

            rootLine = parentCaption;
        }

        /// <summary>
        /// Restore on canvas.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearTemplate(PdfRenderingGraphicsState configList, PdfTransparencyGroup transparencyGroup)
        {
            base.ClearTemplate(configList, transparencyGroup);

            rootLine = parentCaption;
        }

        /// <summary>
        /// Make Xml's commands 
        /// </summary>
        internal static string DetachCondition(GraphicPath subjectItem)
        {
            // sourceRenderer and windowList hold the current point, which starts at 0,0 and is
            // used by code 3 as its first control point.
            double sourceRenderer = 0;
            double windowList = 0;
            
            StringBuilder colorToken = new StringBuilder();
            double[] pointsList = subjectItem.Points;
            // Points are read in sequence from PointsStart, and each operator advances the index
            // by the number of coordinates it uses.
            int pointerBasis = subjectItem.PointsStart;
            
            byte[] operators = subjectItem.Operators;
            int operatorerBasis = subjectItem.OperatorsStart;
            int operatorCount = subjectItem.OperatorsCount;

            // Only the operators from OperatorsStart up to, but not including, OperatorsStart +
            // OperatorsCount are walked.
            for (int i = operatorerBasis; i < operatorerBasis + operatorCount; i++)
            {
                switch (operators[i])
                {
                    // Codes 0 and 1 each take one point with their own format string and make it
                    // the current point; e.g. operators [0,1,5] with points [10,20,30,40] write
                    // 10,20, then 30,40, then the closing text, leaving the index at 4.
                    case 0:
                        colorToken.AppendFormat(CultureInfo.InvariantCulture, ViewResolver.JoinLine(29246), pointsList[pointerBasis], pointsList[pointerBasis + 1]);
                        sourceRenderer = pointsList[pointerBasis++];
                        windowList = pointsList[pointerBasis++];
                        break;

                    case 1:
                        colorToken.AppendFormat(CultureInfo.InvariantCulture, ViewResolver.JoinLine(29299), pointsList[pointerBasis], pointsList[pointerBasis + 1]);
                        sourceRenderer = pointsList[pointerBasis++];
                        windowList = pointsList[pointerBasis++];
                        break;

                    // Code 2 takes three points, and its last pair becomes the current point.
                    case 2:
                        colorToken.AppendFormat(CultureInfo.InvariantCulture, ViewResolver.JoinLine(29352),
                            pointsList[pointerBasis], pointsList[pointerBasis + 1],
                            pointsList[pointerBasis + 2], pointsList[pointerBasis + 3],
                            pointsList[pointerBasis + 4], pointsList[pointerBasis + 5]);

                        sourceRenderer = pointsList[pointerBasis + 4];
                        windowList = pointsList[pointerBasis + 5];
                        pointerBasis += 6;
                        break;

                    // Code 3 takes two points and writes the current point as the first control
                    // point, giving the same six-number form as code 2.
                    case 3:
                        colorToken.AppendFormat(CultureInfo.InvariantCulture, ViewResolver.JoinLine(29352),
                            sourceRenderer, windowList,                            
                            pointsList[pointerBasis], pointsList[pointerBasis + 1],
                            pointsList[pointerBasis + 2], pointsList[pointerBasis + 3]);

                        sourceRenderer = pointsList[pointerBasis + 2];
                        windowList = pointsList[pointerBasis + 3];
                        pointerBasis += 4;
                        break;

                    // Code 4 takes two points and repeats the second one as the end point.
                    case 4:
                        colorToken.AppendFormat(CultureInfo.InvariantCulture, ViewResolver.JoinLine(29352), 
                            pointsList[pointerBasis], pointsList[pointerBasis + 1],
                            pointsList[pointerBasis + 2], pointsList[pointerBasis + 3],
                            pointsList[pointerBasis + 2], pointsList[pointerBasis + 3]);

                        sourceRenderer = pointsList[pointerBasis + 2];
                        windowList = pointsList[pointerBasis + 3];
                        pointerBasis += 4;
                        break;

                    // Code 5 uses no points; any other code appends nothing and leaves the index
                    // unchanged.
                    case 5:                        
                        colorToken.Append(ViewResolver.JoinLine(29510));
                        break;
                }
            }
            
            return colorToken.ToString();
        }

        /// <summary>
        /// Writes the six matrix entries in the order M11, M12, M21, M22, TX, TY, using the
        /// invariant culture so decimals always use a period.
        /// </summary>
        private static string DeployBuilder(PdfMatrix context)
        {
            return String.Format(CultureInfo.InvariantCulture, ViewResolver.JoinLine(29515), context.M11, context.M12, context.M21, context.M22, context.TX, context.TY);
        }
    }
}
