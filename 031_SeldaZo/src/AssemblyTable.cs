/*
 * Turns drawing callbacks from ContextTree into XML elements written through an XmlTextWriter, one
 * element per stroked or filled path, carrying its style values and a transform attribute. Each
 * drawing override combines pageTransform, the page-box mapping built by AttachRegistry, with the
 * current CTM. Path geometry is formatted by AttachMenuItem and matrices by FormatMatrix. Groups
 * and clips share groupElementCounts: DisconnectIcon opens a counter, DeleteWindow and
 * DisposeResource count elements they leave open, and ClearDirectory closes them, so these calls
 * must nest. ViewAssistant and AllocateLine must also pair, because they swap pageTransform
 * through a stack, while DeployAssistant shifts pageTransform onto a soft mask's bounds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class AssemblyTable : ContextTree
    {
        /// <summary>
        /// Supplies the numeric suffix for the clip ids written in DeleteWindow. It only grows, so
        /// ids stay distinct within one instance, and the first id ends in 0.
        /// </summary>
        private int clipCounter;
        /// <summary>
        /// Target of every ConvertToRgb call on the current color; only its first three bytes are
        /// read here, as red, green and blue.
        /// </summary>
        private byte[] rgbBuffer;
        /// <summary>
        /// Base for pattern tile placement in DeleteNetwork. It starts from the page transform and
        /// is replaced only when DeployAssistant shifts the page transform onto a soft mask's
        /// bounds.
        /// </summary>
        private PdfMatrix patternBaseMatrix;
        
        /// <summary>
        /// Maps PDF user space to output coordinates; each drawing call combines it with the
        /// current CTM to build its transform attribute. Patterns and soft masks replace it while
        /// they are active.
        /// </summary>
        private PdfMatrix pageTransform;
        
        /// <summary>
        /// Holds the page transforms replaced by ViewAssistant, so that AllocateLine can put each
        /// one back in reverse order.
        /// </summary>
        private Stack<PdfMatrix> patternTransforms = new Stack<PdfMatrix>();
        
        /// <summary>
        /// One counter per open group, each a one-element array so that Peek()[0]++ changes the
        /// count in place; it says how many elements ClearDirectory must close when that group
        /// ends.
        /// </summary>
        private Stack<int[]> groupElementCounts;
        private double pageWidth;
        private double pageHeight;
        /// <summary>
        /// Rectangle in output coordinates that shadings and patterns are limited to; in this class
        /// it is only ever set to the full page, here and in ClearDirectory.
        /// </summary>
        private PdfVisualRectangle visibleArea;
        private System.Xml.XmlTextWriter writer;
        /// <summary>
        /// Its RenderGraphics, RenderText and RenderImages flags decide which drawing calls produce
        /// any output.
        /// </summary>
        private PdfRendererSettings settings;
        /// <summary>
        /// Page dimensions follow the rotation: any rotation other than 0 or ±180 swaps them, so a
        /// 612 by 792 box rotated 90 gives pageWidth 792 and pageHeight 612.
        /// </summary>
        internal AssemblyTable(System.Xml.XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation) : 
                base(null)
        {
            this.settings = settings;
            this.writer = writer;
            if (rotation == 0 || (rotation == 180 || rotation == -180))
            {
                pageWidth = pageBox.Width;
                pageHeight = pageBox.Height;
            }
            else
            {
                pageWidth = pageBox.Height;
                pageHeight = pageBox.Width;
            }
            pageTransform = AttachRegistry(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            patternBaseMatrix = new PdfMatrix(pageTransform);
            rgbBuffer = new byte[16384];
            groupElementCounts = new Stack<int[]>();
            // The bottom counter stands for the page itself, so elements opened outside any group
            // are still counted.
            groupElementCounts.Push(new int[1]);
            clipCounter = 0;
            visibleArea = new PdfVisualRectangle(0.0, 0.0, pageWidth, pageHeight);
        }
        
        /// <summary>
        /// These tables are indexed by the integer value of the line join, line cap and fill rule,
        /// so those values must lie within each table's length: three, three and two.
        /// </summary>
        private static string[] LineJoinNames = new string[] {Activity.ExtractEditor(31509), Activity.ExtractEditor(31520), Activity.ExtractEditor(31531)};
        
        private static string[] LineCapNames = new string[] {Activity.ExtractEditor(31542), Activity.ExtractEditor(31520), Activity.ExtractEditor(31551)};
        
        private static string[] FillRuleNames = new string[] {Activity.ExtractEditor(31564), Activity.ExtractEditor(31579)};
        
        /// <summary>
        /// Both scale factors are 1, so one output unit equals one PDF unit. Only 0, 90, 180, 270
        /// and their negative equivalents have a branch; any other rotation falls through the
        /// switch and returns the new matrix with no operations applied. Each branch combines a
        /// rotation or mirror with a translation by the box corners chosen for that rotation.
        /// </summary>
        internal PdfMatrix AttachRegistry(double llx, double lly, double urx, double ury, int rotation)
        {
            double scaleX = 1.0;
            double scaleY = 1.0;
            PdfMatrix matrix = new PdfMatrix();
            switch (rotation)
            {
                case 0:
                    matrix.Translate(-llx, ury);
                    matrix.Scale(scaleX, -scaleY);
                    break;
                case 90:
                case -270:
                    matrix.Rotate(90.0);
                    matrix.Scale(scaleX, -scaleY);
                    matrix.Translate(-llx, -lly);
                    break;
                case 180:
                case -180:
                    matrix.Scale(-scaleX, scaleY);
                    matrix.Translate(-urx, -lly);
                    break;
                case 270:
                case -90:
                    matrix.Rotate(-90.0);
                    matrix.Scale(scaleX, -scaleY);
                    matrix.Translate(-urx, -ury);
                    break;
            }
            return matrix;
        }

        /// <summary>
        /// Starts a group by pushing a fresh zero counter, so elements opened inside it are closed
        /// by the matching ClearDirectory rather than by an outer group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectIcon(PdfRenderingGraphicsState state)
        {
            base.DisconnectIcon(state);
            groupElementCounts.Push(new int[1]);
            // Each override in this class ends with this same assignment after its own work.
            parentOptions = urlID;
        }

        /// <summary>
        /// Ends a group: pops its counter and writes one end element per counted open element, so a
        /// count of 2 from two clips writes two end elements. With an empty stack nothing is
        /// closed. It then resets visibleArea to the whole page.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearDirectory(PdfRenderingGraphicsState state)
        {
            base.ClearDirectory(state);
            if (groupElementCounts.Count > 0)
            {
                int[] openElements = groupElementCounts.Pop();
                while (openElements[0] > 0)
                {
                    writer.WriteEndElement();
                    openElements[0]--;
                }
            }
            visibleArea = new PdfVisualRectangle(0.0, 0.0, pageWidth, pageHeight);
            parentOptions = urlID;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableComponent(PdfRenderingGraphicsState state)
        {
            base.EnableComponent(state);
            parentOptions = urlID;
        }

        /// <summary>
        /// Writes one element for a stroked path, holding the path data, the RGB color, stroke
        /// alpha, line width, cap, join, optional dash settings and the combined transform. It is
        /// gated only by RenderGraphics, so text strokes are also dropped when graphics are off.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            if (!settings.RenderGraphics)
            {
                return;
            }
            base.DeleteCommand(path, state, isText);
            parentOptions.ColorSpace.ConvertToRgb(parentOptions.Color, 0, rgbBuffer, 0);
            // Multiply is applied to a new matrix built from pageTransform rather than to the
            // shared field itself.
            PdfMatrix transform = new PdfMatrix(pageTransform);
            transform.Multiply(parentOptions.CTM);
            writer.WriteStartElement(Activity.ExtractEditor(30625));
            writer.WriteAttributeString(Activity.ExtractEditor(30634), AttachMenuItem(path));
            writer.WriteAttributeString(Activity.ExtractEditor(30637), Activity.ExtractEditor(30646));
            writer.WriteAttributeString(Activity.ExtractEditor(30655), string.Format(Activity.ExtractEditor(30668), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
            writer.WriteAttributeString(Activity.ExtractEditor(30713), string.Format(System.Globalization.CultureInfo.InvariantCulture, Activity.ExtractEditor(30742), new object[]{state.StrokeAlpha}));
            writer.WriteAttributeString(Activity.ExtractEditor(30767), string.Format(System.Globalization.CultureInfo.InvariantCulture, Activity.ExtractEditor(30742), new object[]{state.LineWidth}));
            writer.WriteAttributeString(Activity.ExtractEditor(30792), AssemblyTable.LineCapNames[(int)state.LineCap]);
            writer.WriteAttributeString(Activity.ExtractEditor(30821), AssemblyTable.LineJoinNames[(int)state.LineJoin]);
            // Dash attributes are written only for a non-null, non-empty pattern. The first entry
            // uses one format and each later entry is appended with a second format, so [3, 2]
            // gives 3 in the first format followed by 2 in the second, and DashPhase is written
            // after.
            if (state.DashPattern != null)
            {
                if (state.DashPattern.Length != 0)
                {
                    string dashArray = string.Format(System.Globalization.CultureInfo.InvariantCulture, Activity.ExtractEditor(30742), new object[]{state.DashPattern[0]});
                    int index = 1;
                    while (index < state.DashPattern.Length)
                    {
                        dashArray += string.Format(System.Globalization.CultureInfo.InvariantCulture, Activity.ExtractEditor(30852), new object[]{state.DashPattern[index]});
                        index++;
                    }
                    writer.WriteAttributeString(Activity.ExtractEditor(30879), dashArray);
                    writer.WriteAttributeString(Activity.ExtractEditor(30912), string.Format(System.Globalization.CultureInfo.InvariantCulture, Activity.ExtractEditor(30742), new object[]{state.DashPhase}));
                }
            }
            writer.WriteAttributeString(Activity.ExtractEditor(30947), FormatMatrix(transform));
            writer.WriteEndElement();
            parentOptions = urlID;
        }

        /// <summary>
        /// Fills are gated by kind: non-text fills need RenderGraphics and text fills need
        /// RenderText. Text with RenderGraphics false and RenderText true passes both checks and is
        /// drawn, while a non-text path with RenderGraphics false returns at the first check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseBitmap(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            if (!settings.RenderGraphics && !isText)
            {
                return;
            }
            // The non-short-circuit & on two bools gives the same result as && here.
            if (!settings.RenderText & isText)
            {
                return;
            }
            base.CloseBitmap(path, state, fillMode, isText);
            parentOptions.ColorSpace.ConvertToRgb(parentOptions.Color, 0, rgbBuffer, 0);
            PdfMatrix transform = new PdfMatrix(pageTransform);
            transform.Multiply(parentOptions.CTM);
            writer.WriteStartElement(Activity.ExtractEditor(30625));
            writer.WriteAttributeString(Activity.ExtractEditor(30634), AttachMenuItem(path));
            writer.WriteAttributeString(Activity.ExtractEditor(30637), string.Format(Activity.ExtractEditor(30668), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
            writer.WriteAttributeString(Activity.ExtractEditor(30966), string.Format(System.Globalization.CultureInfo.InvariantCulture, Activity.ExtractEditor(30742), new object[]{state.FillAlpha}));
            // The fill rule comes from the bit of value 2 in parentOptions.Flags, not from the
            // fillMode argument. Flags 6 gives (6 & 2) >> 1 = 1, the second name, and Flags 5
            // gives 0, the first.
            writer.WriteAttributeString(Activity.ExtractEditor(30991), AssemblyTable.FillRuleNames[((int)parentOptions.Flags & 2) >> 1 & 1]);
            writer.WriteAttributeString(Activity.ExtractEditor(30947), FormatMatrix(transform));
            writer.WriteEndElement();
            parentOptions = urlID;
        }

        /// <summary>
        /// For non-text clips, writes a definition element with a new id that contains the clip
        /// path, closes it, then opens a further element that refers to that id and leaves it open.
        /// The open element is counted on the current group so that ClearDirectory closes it, which
        /// keeps later drawing nested inside the clip. Text clips write nothing here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            base.DeleteWindow(path, state, fillMode, isText);
            PdfMatrix transform = new PdfMatrix(pageTransform);
            transform.Multiply(parentOptions.CTM);
            string pathData = AttachMenuItem(path);
            if (!isText)
            {
                groupElementCounts.Peek()[0]++;
                // The id prefix comes from the same lookup as the definition element's name. The
                // counter is incremented after use, so ids run from suffix 0 upward.
                string clipPrefix = Activity.ExtractEditor(31010);
                string clipId = clipPrefix + (clipCounter++).ToString();
                writer.WriteStartElement(Activity.ExtractEditor(31010));
                writer.WriteAttributeString(Activity.ExtractEditor(31027), clipId);
                writer.WriteStartElement(Activity.ExtractEditor(30625));
                writer.WriteAttributeString(Activity.ExtractEditor(30634), pathData);
                writer.WriteAttributeString(Activity.ExtractEditor(30991), AssemblyTable.FillRuleNames[((int)parentOptions.Flags & 2) >> 1 & 1]);
                writer.WriteAttributeString(Activity.ExtractEditor(30947), FormatMatrix(transform));
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement(Activity.ExtractEditor(31032));
                writer.WriteAttributeString(Activity.ExtractEditor(31035), Activity.ExtractEditor(31054) + clipId + Activity.ExtractEditor(31065));
            }
            parentOptions = urlID;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeResource(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            base.DisposeResource(path, state);
            // Opens one more element and counts it against the current group, so that closing the
            // group writes its end element.
            writer.WriteStartElement(Activity.ExtractEditor(31032));
            groupElementCounts.Peek()[0]++;
            parentOptions = urlID;
        }

        /// <summary>
        /// Renders a shading into an ARGB surface sized to the part of the visible area that it
        /// covers. Returns early when graphics are off or the shading has no color space.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitNode(GraphicShading shading, PdfRenderingGraphicsState state, bool fillFlag, bool textFlag)
        {
            if (!settings.RenderGraphics)
            {
                return;
            }
            base.SplitNode(shading, state, fillFlag, textFlag);
            if (shading.ColorSpace == null)
            {
                return;
            }
            PdfMatrix transform = new PdfMatrix(pageTransform);
            transform.Multiply(shading.CTM);
            // Starts from the whole visible area, truncated to whole units.
            BoundingBox area = new BoundingBox((int)visibleArea.Left, (int)visibleArea.Top, (int)(visibleArea.Left + visibleArea.Width), (int)(visibleArea.Top + visibleArea.Height));
            byte[] background = null;
            if (shading.UseBackground)
            {
                background = new byte[]{0, 0, 0};
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
            }
            // Only a well-ordered bbox, with x0 < x2 and y0 < y2, narrows the area; otherwise the
            // whole visible area is used. A narrowing that leaves zero width or height ends the
            // call with nothing drawn.
            if (shading.Bbox[0] < shading.Bbox[2])
            {
                if (shading.Bbox[1] < shading.Bbox[3])
                {
                    double[] shadingRect = transform.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                    BoundingBox shadingBox = new BoundingBox(shadingRect[0], shadingRect[1], shadingRect[2], shadingRect[3]);
                    area = BoundingBox.Intersect(area, shadingBox);
                    if (area.Width == 0 || area.Height == 0)
                    {
                        return;
                    }
                }
            }
            // offset moves the area's corner to 0,0, so the surface is exactly area-sized: an area
            // from (100, 50) to (300, 150) gives a 200 by 100 surface. offset is then multiplied
            // with the shading's transform so that the renderers draw in surface coordinates.
            PdfMatrix offset = PdfMatrix.TranslatedMatrix(-area.X1, -area.Y1);
            double[] surfaceRect = offset.TransformRectangle(area.X1, area.Y1, area.X2, area.Y2);
            BoundingBox surfaceBox = new BoundingBox(surfaceRect[0], surfaceRect[1], surfaceRect[2], surfaceRect[3]);
            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(surfaceBox.Width, surfaceBox.Height);
            offset.Multiply(transform);
            if (background != null)
            {
                // Packs the background as opaque ARGB, where -16777216 is alpha 255 with zero
                // color; RGB (255, 0, 0) gives -16777216 + 16711680 = -65536.
                int color = -16777216 + (background[0] << 16) + (background[1] << 8) + background[2];
                int index = 0;
                while (index < surface.Bitmap.Length)
                {
                    surface.Bitmap[index] = color;
                    index++;
                }
            }
            // ShadingType is read from the dictionary with a default of 0, and types 1 to 5 each
            // go to their own renderer. Alpha is scaled to 0-255 with rounding, so 0.5 gives
            // (int)(127.5 + 0.5) = 128.
            switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0))
            {
                case 1:
                    AssemblyToken.CleanFunction(shading, surface, offset, (int)(parentOptions.Alpha * 255.0 + 0.5), 0);
                    break;
                case 2:
                    AssemblyToken.ChangeOutline(shading, surface, offset, (int)(parentOptions.Alpha * 255.0 + 0.5), 0);
                    break;
                case 3:
                    AssemblyToken.QuoteXmlFile(shading, surface, offset, (int)(parentOptions.Alpha * 255.0 + 0.5), 0);
                    break;
                case 4:
                    AssemblyToken.SelectOptions(shading, surface, offset, (int)(parentOptions.Alpha * 255.0 + 0.5), 0);
                    break;
                case 5:
                    AssemblyToken.BuildToolbar(shading, surface, offset, (int)(parentOptions.Alpha * 255.0 + 0.5), 0);
                    break;
                case 6:
                    break;
                case 7:
                    break;
            }
            parentOptions = urlID;
        }

        /// <summary>
        /// Image calls are skipped entirely when RenderImages is off. image.Image is expected to be
        /// an ImageRenderingSurface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckDisk(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!settings.RenderImages)
            {
                return;
            }
            base.UncheckDisk(image, state);
            new PdfMatrix(pageTransform).Multiply(parentOptions.CTM);
            PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
            parentOptions = urlID;
        }

        /// <summary>
        /// Has the same gate as UncheckDisk, and also refreshes rgbBuffer from the current color.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintTemplate(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!settings.RenderImages)
            {
                return;
            }
            base.PrintTemplate(image, state);
            new PdfMatrix(pageTransform).Multiply(parentOptions.CTM);
            parentOptions.ColorSpace.ConvertToRgb(parentOptions.Color, 0, rgbBuffer, 0);
            PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
            parentOptions = urlID;
        }

        /// <summary>
        /// Starts a pattern. It builds a matrix that moves the pattern's transformed bbox onto a
        /// rectangle of the same size at the origin, and that matrix, combined with the old page
        /// transform, serves as pageTransform until AllocateLine.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewAssistant(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            base.ViewAssistant(pattern, state);
            PdfMatrix patternMatrix = new PdfMatrix(pageTransform);
            patternMatrix.Multiply(pattern.Matrix);
            double[] bbox = pattern.Bbox;
            double[] tileRect = patternMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // tileRect keeps the width and height of the transformed bbox but moves its corner to
            // 0,0, so corners (40, 10) and (90, 30) become (0, 0) and (50, 20).
            tileRect[2] -= tileRect[0];
            tileRect[0] = 0.0;
            tileRect[3] -= tileRect[1];
            tileRect[1] = 0.0;
            bbox = pattern.Bbox;
            // The bbox is mapped a second time in two steps, first by the pattern matrix and then
            // by the page transform, to give the source rectangle for CreateFitMatrix.
            bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            bbox = pageTransform.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            PdfMatrix fitMatrix = CreateFitMatrix(bbox, tileRect);
            fitMatrix.Multiply(pageTransform);
            // This replaces pageTransform for everything that follows. The previous value is saved
            // and restored when the pattern ends.
            patternTransforms.Push(pageTransform);
            pageTransform = fitMatrix;
            parentOptions = urlID;
        }

        /// <summary>
        /// Builds a scale-and-translate matrix, with no rotation or shear, that maps the source
        /// rectangle's corners onto the target's on each axis; both arrays are ordered x1, y1, x2,
        /// y2. A source x range of 100 to 300 and a target of 0 to 50 give M11 = (0 - 50) / (100 -
        /// 300) = 0.25 and TX = 0 - 100 × 0.25 = -25, so 100 maps to 0 and 300 to 50. An axis whose
        /// source span is under 0.001 keeps a scale of 1, which avoids dividing by almost zero.
        /// </summary>
        private PdfMatrix CreateFitMatrix(double[] source, double[] target)
        {
            int x1 = 0;
            int y1 = 1;
            int x2 = 2;
            int y2 = 3;
            PdfMatrix matrix = new PdfMatrix();
            matrix.M11 = System.Math.Abs(source[x1] - source[x2]) < 0.001f ? 1.0 : (target[x1] - target[x2]) / (source[x1] - source[x2]);
            matrix.M22 = System.Math.Abs(source[y1] - source[y2]) < 0.001f ? 1.0 : (target[y1] - target[y2]) / (source[y1] - source[y2]);
            matrix.TX = target[x1] - source[x1] * matrix.M11;
            matrix.TY = target[y1] - source[y1] * matrix.M22;
            matrix.M12 = 0.0;
            matrix.M21 = 0.0;
            return matrix;
        }

        /// <summary>
        /// Ends a pattern by restoring the page transform saved by ViewAssistant. With nothing
        /// saved it leaves pageTransform as it is, so calls must pair with ViewAssistant.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateLine(GraphicPattern pattern)
        {
            base.AllocateLine(pattern);
            if (patternTransforms.Count > 0)
            {
                pageTransform = patternTransforms.Pop();
            }
            parentOptions = urlID;
        }

        /// <summary>
        /// Works out the grid of pattern tiles covering the visible area, using the stroke or fill
        /// pattern as isStroke selects. Returns early when graphics are off or the area is empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteNetwork(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
            if (!settings.RenderGraphics)
            {
                return;
            }
            base.DeleteNetwork(path, state, matrix, isStroke);
            GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;
            BoundingBox area = new BoundingBox((int)visibleArea.Left, (int)visibleArea.Top, (int)(visibleArea.Left + visibleArea.Width), (int)(visibleArea.Top + visibleArea.Height));
            if (area.Width <= 0 || area.Height <= 0)
            {
                return;
            }
            // Tile placement starts from patternBaseMatrix rather than pageTransform, so a soft
            // mask's shift applies but a pattern's temporary transform does not.
            PdfMatrix tileMatrix = new PdfMatrix(patternBaseMatrix);
            tileMatrix.Multiply(pattern.Matrix);
            bool aligned;
            // aligned holds only when the tile bbox starts at 0,0 and spans exactly XStep by
            // YStep, and then IsScaled or Is90Rotated is true for the tile matrix.
            if (pattern.Bbox[0] == 0.0)
            {
                if (pattern.Bbox[1] == 0.0 && pattern.Bbox[2] == pattern.XStep)
                {
                    if (pattern.Bbox[3] == pattern.YStep)
                    {
                        if (!tileMatrix.IsScaled())
                        {
                            aligned = tileMatrix.Is90Rotated();
                        }
                        else
                        {
                            aligned = true;
                        }
                    }
                    else
                    {
                        aligned = false;
                    }
                }
                else
                {
                    aligned = false;
                }
            }
            else
            {
                aligned = false;
            }
            double[] tileRect = tileMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];
            // Cell sizes are rounded up and are at least 1, so a tile 0.3 units wide still gets a
            // 1-unit cell.
            int cellWidth = (int)System.Math.Ceiling(tileRect[2] - tileRect[0]);
            int cellHeight = (int)System.Math.Ceiling(tileRect[3] - tileRect[1]);
            if (cellWidth == 0) cellWidth = 1;
            if (cellHeight == 0) cellHeight = 1;
            PdfMatrix inverse = new PdfMatrix(tileMatrix);
            inverse.Invert();
            // The visible area is mapped back into pattern space, and the column range is widened
            // by one bbox on each side: area x 0 to 100, bbox x 0 to 10 and XStep 10 give columns
            // floor(-10 / 10) = -1 to ceil(100 / 10) = 10.
            double[] areaInPattern = inverse.TransformRectangle(area.X1, area.Y1, area.X2, area.Y2);
            int firstColumn = (int)System.Math.Floor((areaInPattern[0] - pattern.Bbox[2]) / pattern.XStep);
            int lastColumn = (int)System.Math.Ceiling((areaInPattern[2] - pattern.Bbox[0]) / pattern.XStep);
            int firstRow = (int)System.Math.Floor((areaInPattern[1] - pattern.Bbox[3]) / pattern.YStep);
            int lastRow = (int)System.Math.Ceiling((areaInPattern[3] - pattern.Bbox[1]) / pattern.YStep);
            int totalHeight;
            // For aligned tiles the range comes instead from whole-unit division relative to the
            // rounded origin. Integer division truncates toward zero, so a start left of the
            // origin steps back one: X1 = -5, origin 0 and cell 10 give -5 / 10 = 0, then -1.
            if (aligned)
            {
                int originX = (int)(System.Math.Round(tileMatrix.TX));
                int originY = (int)(System.Math.Round(tileMatrix.TY));
                firstColumn = (area.X1 - originX) / cellWidth;
                if (area.X1 < originX)
                {
                    firstColumn--;
                }
                lastColumn = (area.X2 - originX) / cellWidth;
                if (area.X2 <= originX)
                {
                    lastColumn--;
                }
                firstRow = (area.Y1 - originY) / cellHeight;
                if (area.Y1 < originY)
                {
                    firstRow--;
                }
                lastRow = (area.Y2 - originY) / cellHeight;
                if (area.Y2 <= originY)
                {
                    lastRow--;
                }
            }
            // If the rounded start of the first column or row lies past the area's start, one more
            // column or row is added before it, so the area's edge is covered.
            if ((int)(tileMatrix.TX + firstColumn * tileWidth + 0.5) > area.X1)
            {
                firstColumn--;
            }
            if ((int)(tileMatrix.TY + firstRow * tileHeight + 0.5) > area.Y1)
            {
                firstRow--;
            }
            int totalWidth = (lastColumn - firstColumn + 1) * cellWidth;
            totalHeight = (lastRow - firstRow + 1) * cellHeight;
            parentOptions = urlID;
        }

        /// <summary>
        /// Applies a soft mask when the state has a ClearQueue. parentOptions.DisplayItem must be
        /// an object array holding the GraphicSoftMask at index 0 and its box, as a double array,
        /// at index 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployAssistant(double[] bbox, PdfRenderingGraphicsState state)
        {
            if (state.ClearQueue != null)
            {
                base.DeployAssistant(bbox, state);
                object[] maskData = parentOptions.DisplayItem as object[];
                GraphicSoftMask softMask = maskData[0] as GraphicSoftMask;
                double[] maskBox = maskData[1] as double[];
                // All four corners of the normalized box go through the CTM and then the page
                // transform, and their extremes give an axis-aligned box, so a rotated mask is
                // still fully covered.
                double minX = System.Math.Min(maskBox[0], maskBox[2]);
                double maxX = System.Math.Max(maskBox[0], maskBox[2]);
                double minY = System.Math.Min(maskBox[1], maskBox[3]);
                double maxY = System.Math.Max(maskBox[1], maskBox[3]);
                PdfPoint lowerLeft = new PdfPoint(minX, minY);
                PdfPoint lowerRight = new PdfPoint(maxX, minY);
                PdfPoint upperLeft = new PdfPoint(minX, maxY);
                PdfPoint upperRight = new PdfPoint(maxX, maxY);
                lowerLeft = parentOptions.CTM.TransformPoint(lowerLeft);
                lowerRight = parentOptions.CTM.TransformPoint(lowerRight);
                upperLeft = parentOptions.CTM.TransformPoint(upperLeft);
                upperRight = parentOptions.CTM.TransformPoint(upperRight);
                lowerLeft = pageTransform.TransformPoint(lowerLeft);
                lowerRight = pageTransform.TransformPoint(lowerRight);
                upperLeft = pageTransform.TransformPoint(upperLeft);
                upperRight = pageTransform.TransformPoint(upperRight);
                double left = System.Math.Min(System.Math.Min(lowerLeft.X, lowerRight.X), System.Math.Min(upperLeft.X, upperRight.X));
                double top = System.Math.Min(System.Math.Min(lowerLeft.Y, lowerRight.Y), System.Math.Min(upperLeft.Y, upperRight.Y));
                double right = System.Math.Max(System.Math.Max(lowerLeft.X, lowerRight.X), System.Math.Max(upperLeft.X, upperRight.X));
                double bottom = System.Math.Max(System.Math.Max(lowerLeft.Y, lowerRight.Y), System.Math.Max(upperLeft.Y, upperRight.Y));
                BoundingBox bounds = new BoundingBox(left, top, right, bottom);
                // For a non-empty box, the mask records its integer bounds and pageTransform is
                // shifted by the box's corner, so output is placed relative to the mask. Bounds
                // starting at (50, 20) reduce TX by 50 and TY by 20, sending that corner to 0,0,
                // and patternBaseMatrix takes the same shift.
                if (bounds.Width > 0)
                {
                    if (bounds.Height > 0)
                    {
                        softMask.Bounds = new int[]{bounds.X1, bounds.Y1, bounds.X2, bounds.Y2};
                        pageTransform = new PdfMatrix(pageTransform);
                        pageTransform.TX -= bounds.X1;
                        pageTransform.TY -= bounds.Y1;
                        patternBaseMatrix = new PdfMatrix(pageTransform);
                    }
                }
                if (softMask.Luminosity)
                {
                    if (softMask.Canvas != null)
                    {
                        PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
                        if (colorSpace == null)
                        {
                            colorSpace = new PdfGrayColorSpace();
                        }
                        byte[] backdropRgb = new byte[3];
                        colorSpace.ConvertToRgb(softMask.BackdropColor, 0, backdropRgb, 0);
                    }
                }
                parentOptions = urlID;
            }
        }

        /// <summary>
        /// Like DeployAssistant, this acts only when state.ClearQueue is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildSymbol(PdfRenderingGraphicsState state)
        {
            if (state.ClearQueue != null)
            {
                base.RebuildSymbol(state);
                parentOptions = urlID;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildCondition(PdfRenderingGraphicsState state)
        {
            base.BuildCondition(state);
            parentOptions = urlID;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceTeltanex(double[] bbox, double[] matrixValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.ReplaceTeltanex(bbox, matrixValues, state, group);
            parentOptions = urlID;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeDatabase(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.ChangeDatabase(state, group);
            parentOptions = urlID;
        }

        /// <summary>
        /// Turns a path into text by walking OperatorsCount operators from OperatorsStart while
        /// consuming points from PointsStart. Codes 0 and 1 each take one x,y pair, 2 takes three
        /// pairs, 3 and 4 take two pairs, and 5 takes none and appends a fixed token. Codes 2, 3
        /// and 4 share one six-number format, so the shorter forms are expanded to full curves. An
        /// empty operator range gives an empty string.
        /// </summary>
        internal static string AttachMenuItem(GraphicPath path)
        {
            double currentX = 0.0;
            double currentY = 0.0;
            StringBuilder builder = new StringBuilder();
            double[] points = path.Points;
            int pointIndex = path.PointsStart;
            byte[] operators = path.Operators;
            int start = path.OperatorsStart;
            int count = path.OperatorsCount;
            for (int i = start; i < start + count; i++)
            {
                switch (operators[i])
                {
                    // Operators [0, 1, 5] with points [10, 20, 30, 40] write two formatted pairs
                    // and then the closing token, leaving pointIndex at 4 and the current point at
                    // (30, 40).
                    case 0:
                        builder.AppendFormat(CultureInfo.InvariantCulture, Activity.ExtractEditor(31068), points[pointIndex], points[pointIndex + 1]);
                        currentX = points[pointIndex++];
                        currentY = points[pointIndex++];
                        break;
                    case 1:
                        builder.AppendFormat(CultureInfo.InvariantCulture, Activity.ExtractEditor(31121), points[pointIndex], points[pointIndex + 1]);
                        currentX = points[pointIndex++];
                        currentY = points[pointIndex++];
                        break;
                    case 2:
                        builder.AppendFormat(CultureInfo.InvariantCulture, Activity.ExtractEditor(31174), new object[]{points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3], points[pointIndex + 4], points[pointIndex + 5]});
                        currentX = points[pointIndex + 4];
                        currentY = points[pointIndex + 5];
                        pointIndex += 6;
                        break;
                    case 3:
                        // Code 3 uses the current point as its first control point; before any
                        // move that point is (0, 0).
                        builder.AppendFormat(CultureInfo.InvariantCulture, Activity.ExtractEditor(31174), new object[]{currentX, currentY, points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3]});
                        currentX = points[pointIndex + 2];
                        currentY = points[pointIndex + 3];
                        pointIndex += 4;
                        break;
                    case 4:
                        // Code 4 repeats its end point as the second control point.
                        builder.AppendFormat(CultureInfo.InvariantCulture, Activity.ExtractEditor(31174), new object[]{points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3], points[pointIndex + 2], points[pointIndex + 3]});
                        currentX = points[pointIndex + 2];
                        currentY = points[pointIndex + 3];
                        pointIndex += 4;
                        break;
                    case 5:
                        builder.Append(Activity.ExtractEditor(31332));
                        break;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Writes the six matrix values in the order M11, M12, M21, M22, TX, TY using the invariant
        /// culture, so the decimal separator does not depend on the locale.
        /// </summary>
        private static string FormatMatrix(PdfMatrix matrix)
        {
            return string.Format(CultureInfo.InvariantCulture, Activity.ExtractEditor(31337), matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
        }
    }
}
