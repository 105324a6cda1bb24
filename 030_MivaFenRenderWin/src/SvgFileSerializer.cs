/*
 * Turns rendering callbacks into XML written through an XmlTextWriter. DisposeSymbol (which reads
 * stroke state) and UpdateTemplate (which reads fill state) each write one element holding path
 * data, an RGB color, an alpha and a transform string; non-text clips write a named definition
 * followed by a group that refers to it. Coordinates pass through initialConvertionMatrix, built
 * from the page box and rotation, combined with the current CTM. A stack of counters tracks groups
 * left open per nesting level: ConnectMemory pushes one, FindSolution and RemoveAssistant bump the
 * top, and ChangePlugin pops it and closes that many elements, so these calls must pair up.
 * AttachStream and AttachSolution replace the base transform for pattern and soft-mask content.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Overrides the TextFileSerializer callbacks. Each override that runs calls its base method
	/// before its own work, and most finish by pointing lastManager back at userDataCollection.
	/// </summary>
	internal class SvgFileSerializer : TextFileSerializer
	{
		#region Private Fields

		/// <summary>
		/// Page size after rotation: for Rotate 90 or 270 the box's width and height are swapped,
		/// so a 612 x 792 box gives pageWidth 792 and pageHeight 612.
		/// </summary>
		private double pageHeight;
		private double pageWidth;
		/// <summary>
		/// Scratch buffer that ConvertToRgb fills from offset 0. Callers read only the first three
		/// bytes, as red, green and blue, and the buffer is reused for every element.
		/// </summary>
		private byte[] color;
		/// <summary>
		/// Visible area in output coordinates, starting at the origin with the page size.
		/// RegisterGroup and ListComponent limit their work to it, and ChangePlugin resets it.
		/// </summary>
		private PdfVisualRectangle view;
		XmlTextWriter xmlWriter;
		PdfRendererSettings settings;
		/// <summary>
		/// Holds one counter per nesting level, counting elements left open at that level. Each
		/// counter is a one-element array so Peek()[0]++ changes the value held in the stack; a
		/// plain int would be changed only as a copy.
		/// </summary>
		Stack<int[]> xmlElementsCounts;
		/// <summary>
		/// Increments on each non-text clip so every clip name gets its own numeric suffix. The
		/// shown code never resets it.
		/// </summary>
		int xmlPatternIndex;
		/// <summary>
		/// Base page-to-output transform, combined with the CTM before elements are written.
		/// AttachStream and AttachSolution replace it, and the new value stays for later calls.
		/// </summary>
		PdfMatrix initialConvertionMatrix;
		/// <summary>
		/// Transform used by ListComponent. AttachSolution refreshes it from the base transform;
		/// AttachStream does not.
		/// </summary>
		PdfMatrix convertionMatrix;

		/// <summary>
		/// Indexed by (int)state.LineJoin, and lineCapNames by (int)state.LineCap, so those values
		/// must stay within 0..2 or the lookup throws IndexOutOfRangeException.
		/// </summary>
		private static string[] lineJoinNames = new string[] { ProjectEventArgs.ConnectActivity(29687), ProjectEventArgs.ConnectActivity(29698), ProjectEventArgs.ConnectActivity(29709) };
		private static string[] lineCapNames = new string[] { ProjectEventArgs.ConnectActivity(29720), ProjectEventArgs.ConnectActivity(29698), ProjectEventArgs.ConnectActivity(29729) };
		/// <summary>
		/// Indexed by bit 1 of lastManager.Flags: index 0 when the bit is clear, 1 when it is set.
		/// </summary>
		private static string[] fillRuleNames = new string[] { ProjectEventArgs.ConnectActivity(29742), ProjectEventArgs.ConnectActivity(29757) };

		/// <summary>
		/// Byte codes read from path.Operators by GetSvgPath; each code decides how many numbers it
		/// consumes from path.Points.
		/// </summary>
		private const byte MoveOperator = 0;
		private const byte LineOperator = 1;
		private const byte BezierOperator = 2;
		private const byte BezierVOperator = 3;
		private const byte BezierYOperator = 4;
		private const byte CloseOperator = 5;

		#endregion //Private Fields

		internal SvgFileSerializer(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle bbox, int Rotate)
            : base(null)
        {
            this.settings = settings;
            this.xmlWriter = writer;
            // Only 0 and ±180 keep the box orientation. Every other value swaps width and height,
            // including values that CreateConvertionMatrix does not handle.
            if ((Rotate == 0) || (Rotate == 180) || (Rotate == -180))
            {
                pageWidth = bbox.Width;
                pageHeight = bbox.Height;
            }
            else
            {
                pageWidth = bbox.Height;
                pageHeight = bbox.Width;
            }
            initialConvertionMatrix = CreateConvertionMatrix(bbox.LLX, bbox.LLY, bbox.URX, bbox.URY, Rotate);
            convertionMatrix = new PdfMatrix(initialConvertionMatrix);
            color = new byte[16384];
            xmlElementsCounts = new Stack<int[]>();
            // The base counter lets FindSolution and RemoveAssistant count groups before any
            // ConnectMemory call, and gives ChangePlugin something to pop at the outermost level.
            xmlElementsCounts.Push(new int[1] { 0 });
            xmlPatternIndex = 0;
            view = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);
        }

        /// <summary>
        /// Builds the page-to-output transform from the box corners and the rotation. Equivalent
        /// angles share a case: -270 with 90, -180 with 180, -90 with 270. scaleX and scaleY are
        /// both 1, so the Scale calls only flip the sign of one axis. Any other Rotate value
        /// reaches default and returns the matrix exactly as new PdfMatrix() made it.
        /// </summary>
        internal PdfMatrix CreateConvertionMatrix(double llx, double lly, double urx, double ury, int Rotate)
        {
            double scaleX = 1;
            double scaleY = 1;
            PdfMatrix targetMatrix = new PdfMatrix();
            switch (Rotate)
            {
                case -270:
                case 90:
                    targetMatrix.Rotate(90);
                    targetMatrix.Scale(scaleX, -scaleY);
                    targetMatrix.Translate(-llx, -lly);
                    break;
                case 0:
                    // For Rotate 0 the translation uses the left and top edges (llx, ury), while
                    // the scale negates Y.
                    targetMatrix.Translate(-llx, ury);
                    targetMatrix.Scale(scaleX, -scaleY);
                    break;
                case 180:
                case -180:
                    targetMatrix.Scale(-scaleX, scaleY);
                    targetMatrix.Translate(-urx, -lly);
                    break;
                case -90:
                case 270:
                    targetMatrix.Rotate(-90);
                    targetMatrix.Scale(scaleX, -scaleY);
                    targetMatrix.Translate(-urx, -ury);
                    break;
                default:
                    break;
            }
            return targetMatrix;
        }

        #region Protected Methods

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ConnectMemory(PdfRenderingGraphicsState state)
        {
            // Opens a fresh nesting level. Groups opened after this call are counted in the new
            // counter and closed by the matching ChangePlugin, not by an outer one.
            base.ConnectMemory(state);
            xmlElementsCounts.Push(new int[1] { 0 });
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ChangePlugin(PdfRenderingGraphicsState state)
        {
            base.ChangePlugin(state);
            // Pops the counter for the level being left and writes one end element per group
            // counted there. For example, two clips and one RemoveAssistant call at this level
            // give a count of 3 and three WriteEndElement calls. An empty stack closes nothing.
            if (xmlElementsCounts.Count > 0)
            {
                int[] xmlElementsCount = xmlElementsCounts.Pop();
                while (xmlElementsCount[0] > 0)
                {
                    xmlWriter.WriteEndElement();
                    xmlElementsCount[0]--;
                }
            }
            // The visible area goes back to the full page whenever a level closes.
            view = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EditDatabase(PdfRenderingGraphicsState state)
        {
            // Forwards to the base and resets lastManager; no XML is written.
            base.EditDatabase(state);
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisposeSymbol(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {
            // Nothing is written when graphics rendering is off, and lastManager is left untouched
            // on that path.
            if (!settings.RenderGraphics)
            {
                return;
            }
            base.DisposeSymbol(path, state, flag);
            // Converts the current color to RGB in the shared buffer; its first three bytes feed
            // the color attribute below.
            lastManager.ColorSpace.ConvertToRgb(lastManager.Color, 0, color, 0);
            // Full transform for this element: the base page transform combined with the current
            // CTM.
            PdfMatrix matrix = new PdfMatrix(initialConvertionMatrix);
            matrix.Multiply(lastManager.CTM);
            xmlWriter.WriteStartElement(ProjectEventArgs.ConnectActivity(28803));
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(28812), GetSvgPath(path));
            // Attribute 28815 gets a fixed value here, while in UpdateTemplate the same attribute
            // carries the color.
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(28815), ProjectEventArgs.ConnectActivity(28824));
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(28833), string.Format(ProjectEventArgs.ConnectActivity(28846), color[0], color[1], color[2]));
            // Decimal separators come from the invariant culture, whatever the thread's culture
            // is.
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(28891), string.Format(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(28920), state.StrokeAlpha));
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(28945), string.Format(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(28920), state.LineWidth));
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(28970), lineCapNames[(int)state.LineCap]);
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(28999), lineJoinNames[(int)state.LineJoin]);
            // Dash attributes are written only for a non-empty pattern; a null or zero-length
            // array leaves them out. For {3, 2} the first value uses the single-number format and
            // each later value is appended with the separator format, giving one string for the
            // whole array.
            if (state.DashPattern != null && state.DashPattern.Length > 0)
            {
                string dashArray = string.Format(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(28920), state.DashPattern[0]);
                for (int i = 1; i < state.DashPattern.Length; i++)
                {
                    dashArray += string.Format(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(29030), state.DashPattern[i]);
                }
                xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(29057), dashArray);
                xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(29090), string.Format(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(28920), state.DashPhase));
            }
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(29125), GetTransformMatrix(matrix));
            xmlWriter.WriteEndElement();
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateTemplate(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool textFill)
        {
            // Text fills follow RenderText and other fills follow RenderGraphics. With
            // RenderGraphics off and RenderText on, a text fill still goes through; with
            // RenderText off, a text fill returns even if RenderGraphics is on.
            if (!settings.RenderGraphics)
            {
                if (!textFill)
                {
                    return;
                }
            }
            if (!settings.RenderText && textFill)
            {
                return;
            }
            base.UpdateTemplate(path, state, mode, textFill);
            lastManager.ColorSpace.ConvertToRgb(lastManager.Color, 0, color, 0);
            PdfMatrix matrix = new PdfMatrix(initialConvertionMatrix);
            matrix.Multiply(lastManager.CTM);
            xmlWriter.WriteStartElement(ProjectEventArgs.ConnectActivity(28803));
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(28812), GetSvgPath(path));
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(28815), string.Format(ProjectEventArgs.ConnectActivity(28846), color[0], color[1], color[2]));
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(29144), string.Format(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(28920), state.FillAlpha));
            // Fill rule comes from bit 1 of Flags: Flags 6 gives (6 & 2) >> 1 = 1, and Flags 5
            // gives 0.
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(29169), fillRuleNames[(((int)lastManager.Flags) & 2) >> 1 & 1]);
            xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(29125), GetTransformMatrix(matrix));
            xmlWriter.WriteEndElement();
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FindSolution(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool textClip)
        {
            // No settings check here: clips are written even when graphics rendering is off.
            base.FindSolution(path, state, mode, textClip);
            PdfMatrix matrix = new PdfMatrix(initialConvertionMatrix);
            matrix.Multiply(lastManager.CTM);
            string pathData = GetSvgPath(path);
            // Text clips write nothing and count nothing, so ChangePlugin has nothing to close for
            // them.
            if (!textClip)
            {
                // Counts the group opened at the end of this block; that group stays open until
                // ChangePlugin pops this level.
                xmlElementsCounts.Peek()[0]++;
                // The name is the prefix text followed by the running index, so the first clip
                // ends in 0, the next in 1, and so on across everything this serializer writes.
                string clipName = (ProjectEventArgs.ConnectActivity(29188) + xmlPatternIndex.ToString());
                xmlPatternIndex++;
                // Definition element carrying the name, with one child element holding the clip
                // outline, fill rule and transform; both elements are closed straight away.
                xmlWriter.WriteStartElement(ProjectEventArgs.ConnectActivity(29188));
                xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(29205), clipName);
                xmlWriter.WriteStartElement(ProjectEventArgs.ConnectActivity(28803));
                xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(28812), pathData);
                xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(29169), fillRuleNames[(((int)lastManager.Flags) & 2) >> 1 & 1]);
                xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(29125), GetTransformMatrix(matrix));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                // Left open so later elements nest inside it; its attribute refers back to the
                // clip by name.
                xmlWriter.WriteStartElement(ProjectEventArgs.ConnectActivity(29210));
                xmlWriter.WriteAttributeString(ProjectEventArgs.ConnectActivity(29213), ProjectEventArgs.ConnectActivity(29232) + clipName + ProjectEventArgs.ConnectActivity(29243));
            }
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RemoveAssistant(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            base.RemoveAssistant(path, state);
            xmlElementsCounts.Peek()[0]++;
            // A group is opened to match that count, so each end element has a start element.
            xmlWriter.WriteStartElement(ProjectEventArgs.ConnectActivity(29210));
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RegisterGroup(GraphicShading shading, PdfRenderingGraphicsState state, bool pattern, bool dontSave)
        {
            // Shading is skipped when graphics are off, and also when the shading has no color
            // space.
            if (!settings.RenderGraphics)
            {
                return;
            }
            base.RegisterGroup(shading, state, pattern, dontSave);
            if (shading.ColorSpace == null)
            {
                return;
            }
            PdfMatrix targetMatrix = new PdfMatrix(initialConvertionMatrix);
            targetMatrix.Multiply(shading.CTM);
            // View rectangle in whole units, truncated by the int casts.
            BoundingBox renView = new BoundingBox((int)view.Left, (int)view.Top, (int)(view.Left + view.Width), (int)(view.Top + view.Height));
            byte[] backdropColor = null;
            // The background color is converted only when the shading asks for it. Otherwise
            // backdropColor stays null and the surface is not pre-filled.
            if (shading.UseBackground)
            {
                backdropColor = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, backdropColor, 0);
            }
            // The shading's own box limits the view only when it is well formed (x0 < x2 and y0 <
            // y2). A degenerate or inverted box leaves the full view.
            if (shading.Bbox[0] < shading.Bbox[2])
            {
                if (shading.Bbox[1] < shading.Bbox[3])
                {
                    double[] patternBounds = targetMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                    BoundingBox patternClipArea = new BoundingBox(patternBounds[0], patternBounds[1], patternBounds[2], patternBounds[3]);
                    renView = BoundingBox.Intersect(renView, patternClipArea);
                    // No overlap means nothing to draw, so the method returns before allocating a
                    // surface; lastManager is not reset on this path.
                    if (renView.Width == 0 || renView.Height == 0)
                    {
                        return;
                    }
                }
            }
            // Shifts the limited area so its top-left corner lands at the origin. The translated
            // rectangle runs from 0,0 to the area's width and height, which size the surface.
            PdfMatrix translateMatrix = PdfMatrix.TranslatedMatrix(-renView.X1, -renView.Y1);
            double[] roundBounds = translateMatrix.TransformRectangle(renView.X1, renView.Y1, renView.X2, renView.Y2);
            BoundingBox shadingBounds = new BoundingBox(roundBounds[0], roundBounds[1], roundBounds[2], roundBounds[3]);
            PdfArgbIntRenderingSurface targetDevice = new PdfArgbIntRenderingSurface(shadingBounds.Width, shadingBounds.Height);
            translateMatrix.Multiply(targetMatrix);
            if (backdropColor != null)
            {
                // Builds an opaque ARGB pixel from the backdrop bytes: (255, 128, 0) gives
                // 0xFF000000 + 0xFF0000 + 0x8000 = 0xFFFF8000. unchecked is needed because
                // 0xFF000000 lies outside the int range.
                int val = unchecked((int)0xFF000000 + (backdropColor[0] << 16) + (backdropColor[1] << 8) + backdropColor[2]);
                for (int i = 0; i < targetDevice.Bitmap.Length; i++)
                {
                    targetDevice.Bitmap[i] = val;
                }
            }
            // Dispatches on the shading type number. Types 1 to 5 each go to their own
            // BookmarkScope method, and any other value draws nothing onto the surface. The alpha
            // argument is the current alpha scaled by 255 and rounded: 0.5 gives (int)(127.5 +
            // 0.5) = 128.
            switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
            {
                case 1:
                    {
                        BookmarkScope.OrderDockingPane(shading, targetDevice, translateMatrix, (int)(lastManager.Alpha * 255 + 0.5), 0);
                        break;
                    }
                case 2:
                    {
                        BookmarkScope.SelectSolution(shading, targetDevice, translateMatrix, (int)(lastManager.Alpha * 255 + 0.5), 0);
                        break;
                    }
                case 3:
                    {
                        BookmarkScope.DisconnectMemory(shading, targetDevice, translateMatrix, (int)(lastManager.Alpha * 255 + 0.5), 0);
                        break;
                    }
                case 4:
                    {
                        BookmarkScope.GenerateToolbar(shading, targetDevice, translateMatrix, (int)(lastManager.Alpha * 255 + 0.5), 0);
                        break;
                    }
                case 5:
                    {
                        BookmarkScope.FindTemplate(shading, targetDevice, translateMatrix, (int)(lastManager.Alpha * 255 + 0.5), 0);
                        break;
                    }
            }
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PrintToolbar(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Images are skipped entirely when RenderImages is off.
            if (!settings.RenderImages)
            {
                return;
            }
            base.PrintToolbar(image, state);
            PdfMatrix targetMatrix = new PdfMatrix(initialConvertionMatrix);
            targetMatrix.Multiply(lastManager.CTM);
            PdfStream imageCos = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SortSolution(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Same image guard as PrintToolbar. This variant also converts the current color into
            // the RGB buffer.
            if (!settings.RenderImages)
            {
                return;
            }
            base.SortSolution(image, state);
            PdfMatrix targetMatrix = new PdfMatrix(initialConvertionMatrix);
            targetMatrix.Multiply(lastManager.CTM);
            lastManager.ColorSpace.ConvertToRgb(lastManager.Color, 0, color, 0);
            PdfStream imageCos = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachStream(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Replaces the base transform so that pattern cell content is placed relative to the
            // cell's own origin. The new matrix stays in initialConvertionMatrix after this call.
            base.AttachStream(pattern, state);
            PdfMatrix targetMatrix = new PdfMatrix(pattern.Matrix);
            targetMatrix.Multiply(initialConvertionMatrix);
            double[] originalBbox = pattern.Bbox;
            // Takes the cell box under the pattern matrix and the base transform, then moves it to
            // the origin: [10, 20, 60, 100] becomes [0, 0, 50, 80].
            double[] bbox = targetMatrix.TransformRectangle(originalBbox[0], originalBbox[1], originalBbox[2], originalBbox[3]);
            bbox[2] = bbox[2] - bbox[0];
            bbox[0] = 0;
            bbox[3] = bbox[3] - bbox[1];
            bbox[1] = 0;
            // Transforms the same cell box again in two steps, pattern matrix then base transform,
            // to get the unshifted box.
            originalBbox = pattern.Bbox;
            originalBbox = pattern.Matrix.TransformRectangle(originalBbox[0], originalBbox[1], originalBbox[2], originalBbox[3]);
            originalBbox = initialConvertionMatrix.TransformRectangle(originalBbox[0], originalBbox[1], originalBbox[2], originalBbox[3]);
            // The alignment maps that box onto the origin-based one and is combined with the old
            // base transform to form the new one.
            PdfMatrix scaleMatrix = CreateAligmentMatrix(originalBbox, bbox);
            scaleMatrix.Multiply(initialConvertionMatrix);
            initialConvertionMatrix = scaleMatrix;
            lastManager = userDataCollection;
        }

        /// <summary>
        /// Builds a matrix with only scale and translation that maps the source rectangle's corners
        /// onto the target's. Example: source [10, 20, 60, 100] and target [0, 0, 50, 80] give M11
        /// = -50 / -50 = 1, M22 = -80 / -80 = 1, TX = 0 - 10 = -10 and TY = 0 - 20 = -20. A side
        /// shorter than 0.001 keeps a scale of 1 rather than dividing by nearly zero.
        /// </summary>
        private PdfMatrix CreateAligmentMatrix(double[] source, double[] target)
        {
            PdfMatrix matrix = new PdfMatrix();
            double delta = source[0] - source[2];
            matrix.M11 = Math.Abs(delta) < 0.001f ? 1 : (target[0] - target[2]) / delta;
            delta = source[1] - source[3];
            matrix.M22 = Math.Abs(delta) < 0.001f ? 1 : (target[1] - target[3]) / delta;
            matrix.TX = target[0] - source[0] * matrix.M11;
            matrix.TY = target[1] - source[1] * matrix.M22;
            matrix.M12 = 0;
            matrix.M21 = 0;
            return matrix;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SortControl(GraphicPattern pattern)
        {
            // Forwards to the base and resets lastManager.
            base.SortControl(pattern);
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix initialConversionMatrix, bool stroke)
        {
            // Pattern tiling is skipped when graphics are off.
            if (!settings.RenderGraphics)
            {
                return;
            }
            base.ListComponent(path, state, initialConversionMatrix, stroke);
            // The stroke flag picks either the stroke pattern or the fill pattern from the state.
            GraphicPattern pattern = stroke ? state.StrokePattern : state.FillPattern;
            BoundingBox viewBounds = new BoundingBox((int)view.Left, (int)view.Top, (int)(view.Left + view.Width), (int)(view.Top + view.Height));
            // An empty visible area needs no tiles.
            if (viewBounds.Width <= 0 || viewBounds.Height <= 0)
            {
                return;
            }
            PdfMatrix pdfMatrix = new PdfMatrix(convertionMatrix);
            pdfMatrix.Multiply(pattern.Matrix);
            // Simple tiling means the cell starts at 0,0, its size equals the step on both axes,
            // and the matrix passes IsScaled or Is90Rotated. Only in that case is the tile range
            // recomputed below in whole device units.
            bool isSimple = ((pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0) && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (pdfMatrix.IsScaled() || pdfMatrix.Is90Rotated()));
            double[] bbox = pdfMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double width = bbox[2] - bbox[0];
            double height = bbox[3] - bbox[1];
            // Cell size in device units, rounded up: 49.2 becomes 50. A zero result is bumped to 1
            // so the integer divisions below never divide by zero.
            int intWidth = (int)Math.Ceiling(bbox[2] - bbox[0]);
            int intHeight = (int)Math.Ceiling(bbox[3] - bbox[1]);
            if (intWidth == 0) intWidth = 1;
            if (intHeight == 0) intHeight = 1;
            PdfMatrix invMatrix = new PdfMatrix(pdfMatrix);
            invMatrix.Invert();
            // Maps the visible area back into pattern space to find which tile indices can touch
            // it.
            double[] surfaceBounds = invMatrix.TransformRectangle(viewBounds.X1, viewBounds.Y1, viewBounds.X2, viewBounds.Y2);
            // First and last tile indices, widened by the cell box so partly visible tiles count.
            // A view of 0..612 with a 0..50 cell and XStep 50 gives xt0 = floor(-50 / 50) = -1 and
            // xt1 = ceil(612 / 50) = 13.
            int xt0 = (int)Math.Floor((surfaceBounds[0] - pattern.Bbox[2]) / pattern.XStep);
            int xt1 = (int)Math.Ceiling((surfaceBounds[2] - pattern.Bbox[0]) / pattern.XStep);
            int yt0 = (int)Math.Floor((surfaceBounds[1] - pattern.Bbox[3]) / pattern.YStep);
            int yt1 = (int)Math.Ceiling((surfaceBounds[3] - pattern.Bbox[1]) / pattern.YStep);
            if (isSimple)
            {
                int roundTX = (int)Math.Round(pdfMatrix.TX);
                int roundTY = (int)Math.Round(pdfMatrix.TY);
                // Integer division truncates toward zero, so the decrement turns it into a floor
                // when the view starts before the tile origin. With X1 = 0, TX = 10 and cell 50,
                // (-10) / 50 = 0, and since 0 < 10, xt0 becomes -1. The right and bottom ends use
                // <=, so an edge landing exactly on the origin also steps back.
                xt0 = (viewBounds.X1 - roundTX) / intWidth; if (viewBounds.X1 < roundTX) xt0--;
                xt1 = (viewBounds.X2 - roundTX) / intWidth; if (viewBounds.X2 <= roundTX) xt1--;
                yt0 = (viewBounds.Y1 - roundTY) / intHeight; if (viewBounds.Y1 < roundTY) yt0--;
                yt1 = (viewBounds.Y2 - roundTY) / intHeight; if (viewBounds.Y2 <= roundTY) yt1--;
            }
            // If the first tile, once placed and rounded, still starts past the view's left or top
            // edge, one more tile is added before it.
            if ((int)(pdfMatrix.TX + xt0 * width + 0.5) > (viewBounds.X1)) xt0--;
            if ((int)(pdfMatrix.TY + yt0 * height + 0.5) > (viewBounds.Y1)) yt0--;
            // Surface size is the tile count times the cell size: xt0 = -1 and xt1 = 12 with cell
            // 50 give 14 x 50 = 700.
            int surfaceWidth = (xt1 - xt0 + 1) * intWidth;
            int surfaceHeight = (yt1 - yt0 + 1) * intHeight;
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachSolution(double[] bbox, PdfRenderingGraphicsState state)
        {
            // Runs only when the state carries a PrintAddin. Otherwise nothing happens, not even
            // the base call.
            if (state.PrintAddin != null)
            {
                base.AttachSolution(bbox, state);
                // DisplayItem must be an object[] holding the soft mask first and its box second.
                // Any other type makes the as cast return null, and the indexing then throws
                // NullReferenceException.
                object[] displayItems = lastManager.DisplayItem as object[];
                GraphicSoftMask softMask = displayItems[0] as GraphicSoftMask;
                double[] maskBbox = displayItems[1] as double[];
                // Corners are sorted so the box is valid whichever way round it was stored.
                double lly, urx, ury, llx = Math.Min(maskBbox[0], maskBbox[2]);
                urx = Math.Max(maskBbox[0], maskBbox[2]);
                lly = Math.Min(maskBbox[1], maskBbox[3]);
                ury = Math.Max(maskBbox[1], maskBbox[3]);
                // All four corners are transformed because a rotation in the CTM or the base
                // transform can make any of them the extreme. The min and max below give the
                // axis-aligned bounds.
                PdfPoint point1 = new PdfPoint(llx, lly);
                PdfPoint point2 = new PdfPoint(urx, lly);
                PdfPoint point3 = new PdfPoint(llx, ury);
                PdfPoint point4 = new PdfPoint(urx, ury);
                point1 = lastManager.CTM.TransformPoint(point1);
                point2 = lastManager.CTM.TransformPoint(point2);
                point3 = lastManager.CTM.TransformPoint(point3);
                point4 = lastManager.CTM.TransformPoint(point4);
                point1 = initialConvertionMatrix.TransformPoint(point1);
                point2 = initialConvertionMatrix.TransformPoint(point2);
                point3 = initialConvertionMatrix.TransformPoint(point3);
                point4 = initialConvertionMatrix.TransformPoint(point4);
                llx = Math.Min(Math.Min(point1.X, point2.X), Math.Min(point3.X, point4.X));
                lly = Math.Min(Math.Min(point1.Y, point2.Y), Math.Min(point3.Y, point4.Y));
                urx = Math.Max(Math.Max(point1.X, point2.X), Math.Max(point3.X, point4.X));
                ury = Math.Max(Math.Max(point1.Y, point2.Y), Math.Max(point3.Y, point4.Y));
                BoundingBox drawBounds = new BoundingBox(llx, lly, urx, ury);
                // For a non-empty box, the mask gets those bounds and the base transform is
                // shifted by the box's top-left corner. A box starting at (100, 50), with TX 0 and
                // TY 0, gives TX -100 and TY -50. convertionMatrix is then reset to match.
                if (drawBounds.Width > 0 && drawBounds.Height > 0)
                {
                    softMask.Bounds = new int[] { drawBounds.X1, drawBounds.Y1, drawBounds.X2, drawBounds.Y2 };
                    initialConvertionMatrix = new PdfMatrix(initialConvertionMatrix);
                    initialConvertionMatrix.TX = initialConvertionMatrix.TX - drawBounds.X1;
                    initialConvertionMatrix.TY = initialConvertionMatrix.TY - drawBounds.Y1;
                    convertionMatrix = new PdfMatrix(initialConvertionMatrix);
                }
                if (softMask.Luminosity && softMask.Canvas != null)
                {
                    // Falls back to the gray color space when the transparency group has none.
                    PdfColorSpace cs = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
                    if (cs == null)
                        cs = PdfGrayColorSpace.Instance;
                    byte[] backdrop = new byte[3];
                    cs.ConvertToRgb(softMask.BackdropColor, 0, backdrop, 0);
                }
                lastManager = userDataCollection;
            }
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReplaceStream(PdfRenderingGraphicsState state)
        {
            // Same PrintAddin guard as AttachSolution: without it, the base call is skipped as
            // well.
            if (state.PrintAddin != null)
            {
                base.ReplaceStream(state);
                object softMaskCanvas = state.PrintAddin.Canvas;
                lastManager = userDataCollection;
            }
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EnableTemplate(PdfRenderingGraphicsState state)
        {
            base.EnableTemplate(state);
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisconnectPartition(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // Forwards to the base and resets lastManager; no XML is written.
            base.DisconnectPartition(bbox, matrix, state, group);
            lastManager = userDataCollection;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void LoadOptions(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.LoadOptions(state, group);
            lastManager = userDataCollection;
        }

        /// <summary>
        /// Converts path operators into a path data string. Operators are read from OperatorsStart
        /// for OperatorsCount entries, while a separate cursor walks Points from PointsStart. x and
        /// y hold the current point for the V form. Example: operators 0, 1, 5 with points 0, 0,
        /// 10, 0 emit the move text with 0, 0, then the line text with 10, 0, then the close text.
        /// An operator byte outside 0 to 5 appends nothing and moves no point.
        /// </summary>
        internal static string GetSvgPath(GraphicPath path)
        {
            double x = 0;
            double y = 0;
            double[] points = path.Points;
            byte[] operators = path.Operators;
            int count1 = path.PointsStart;
            int count2 = path.OperatorsStart;
            StringBuilder builder = new StringBuilder();
            for (int i = count2; i < (path.OperatorsStart + path.OperatorsCount); i++)
            {
                switch (operators[i])
                {
                    case MoveOperator:
                        // Formats the pair before the cursor moves; the two post-increments then
                        // consume it and store it as the current point.
                        builder.AppendFormat(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(29246), points[count1], points[count1 + 1]);
                        x = points[count1++];
                        y = points[count1++];
                        break;
                    case LineOperator:
                        builder.AppendFormat(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(29299), points[count1], points[count1 + 1]);
                        x = points[count1++];
                        y = points[count1++];
                        break;
                    // Cubic Bezier
                    case BezierOperator:
                        // All three points come from the array: two control points and the end
                        // point, six numbers in all.
                        builder.AppendFormat(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(29352), points[count1], points[count1 + 1],
														points[count1 + 2], points[count1 + 3],
														points[count1 + 4], points[count1 + 5]);
                        x = points[count1 + 4];
                        y = points[count1 + 5];
                        count1 += 6;
                        break;
                    // Cubic Bezier to v
                    case BezierVOperator:
                        // The first control point is the current point, so only four numbers are
                        // consumed.
                        builder.AppendFormat(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(29352), x, y, points[count1], points[count1 + 1],
														points[count1 + 2], points[count1 + 3]);
                        x = points[count1 + 2];
                        y = points[count1 + 3];
                        count1 += 4;
                        break;
                    // Cubic Bezier to Y
                    case BezierYOperator:
                        // The second control point repeats the end point, so the same two numbers
                        // are written twice from four consumed.
                        builder.AppendFormat(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(29352), points[count1], points[count1 + 1],
														points[count1 + 2], points[count1 + 3],
														points[count1 + 2], points[count1 + 3]);
                        x = points[count1 + 2];
                        y = points[count1 + 3];
                        count1 += 4;
                        break;
                    case CloseOperator:
                        // Close consumes no points and leaves x and y unchanged.
                        builder.Append(ProjectEventArgs.ConnectActivity(29510));
                        break;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Formats six values in the order M11, M12, M21, M22, TX, TY, using the invariant culture.
        /// </summary>
        private static string GetTransformMatrix(PdfMatrix matrix)
        {
            return string.Format(CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(29515),
                matrix.M11, matrix.M12, matrix.M21, matrix.M22,
                matrix.TX, matrix.TY);
        }
        #endregion //Protected Methods
    }
}
