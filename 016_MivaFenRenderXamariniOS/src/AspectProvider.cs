/*
 * Records drawing callbacks as a singly linked list of PdfRenderNode records instead of drawing
 * anything. Each call that records builds one node tagged with a PdfRenderCommand, copies into it
 * the parts of the graphics state that command needs, links it after the current tail
 * (propStoreHeader) and makes it the new tail, so list order is call order. The head
 * (handlerCollection) stays fixed, and the chain from it to the ParseComplete node appended by
 * AttachStub is the recorded stream. Some overrides also change the state they are given: clip
 * commands raise its ClipDepth, and a transparency group start resets its alpha, blend mode and
 * soft mask.
 */
using MivaFen.Rendering.Core;
using System;
using ComponentModel = System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class AspectProvider : BuilderInvoker
    {
        /// <summary>
        /// The node passed in becomes both head and tail, so the first append sets its Next and
        /// replaces whatever was already linked after it. A null argument falls back to a fresh
        /// None node. Either way the sentinel made by the base constructor is discarded.
        /// </summary>
        internal AspectProvider(PdfRenderNode keywordsAvailable)
        {
            this.handlerCollection = ((keywordsAvailable != null) ? keywordsAvailable : new PdfRenderNode(PdfRenderCommand.None));
            this.propStoreHeader = this.handlerCollection;
        }

        /// <summary>
        /// Appends a SaveGraphicsState node holding the state at this call: a new PdfMatrix built
        /// from the CTM, the stroke color space, color, alpha and pattern, the blend mode, the soft
        /// mask (SearchDrive), and ReduceImage as the display item. No fill-side values go on this
        /// node.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void AddIcon(PdfRenderingGraphicsState keywordsAvailable)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            pdfRenderNode.DisplayItem = keywordsAvailable.ReduceImage;
            pdfRenderNode.CTM = new PdfMatrix(keywordsAvailable.CTM);
            pdfRenderNode.ColorSpace = keywordsAvailable.StrokeColorSpace;
            pdfRenderNode.Color = keywordsAvailable.StrokeColor;
            pdfRenderNode.Alpha = keywordsAvailable.StrokeAlpha;
            pdfRenderNode.Pattern = keywordsAvailable.StrokePattern;
            pdfRenderNode.BlendMode = keywordsAvailable.BlendMode;
            pdfRenderNode.SoftMask = keywordsAvailable.SearchDrive;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a RestoreGraphicsState node with the same set of fields as AddIcon, read from
        /// the state at the moment of this call; the two node kinds differ only in their command.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void InsertMenu(PdfRenderingGraphicsState keywordsAvailable)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            pdfRenderNode.DisplayItem = keywordsAvailable.ReduceImage;
            pdfRenderNode.CTM = new PdfMatrix(keywordsAvailable.CTM);
            pdfRenderNode.ColorSpace = keywordsAvailable.StrokeColorSpace;
            pdfRenderNode.Color = keywordsAvailable.StrokeColor;
            pdfRenderNode.Alpha = keywordsAvailable.StrokeAlpha;
            pdfRenderNode.Pattern = keywordsAvailable.StrokePattern;
            pdfRenderNode.BlendMode = keywordsAvailable.BlendMode;
            pdfRenderNode.SoftMask = keywordsAvailable.SearchDrive;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a SetBlendMode node that carries only a matrix built from the CTM and the blend
        /// mode; color, alpha and soft mask are not set on it.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void ToggleToolbox(PdfRenderingGraphicsState keywordsAvailable)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            pdfRenderNode.CTM = new PdfMatrix(keywordsAvailable.CTM);
            pdfRenderNode.BlendMode = keywordsAvailable.BlendMode;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a StrokePath node with a device-space bounding box. The path's bounds are
        /// written straight into LLX/LLY/URX/URY, grown by half the line width on every side, then
        /// mapped through the CTM. Example: bounds (0,0)-(10,10) with line width 4 become
        /// (-2,-2)-(12,12), and a CTM that scales by 2 gives (-4,-4)-(24,24). namesCount true sets
        /// Flags to 1.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void DisableTemplate(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData, bool namesCount)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
            keywordsAvailable.InsertMenu(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
            // A stroke reaches half its width beyond the path, so the padding is applied in user
            // space before the transform, which also scales it along with the path.
            double num = lastUserData.LineWidth / 2.0;
            pdfRenderNode.LLX -= num;
            pdfRenderNode.LLY -= num;
            pdfRenderNode.URX += num;
            pdfRenderNode.URY += num;
            // All four corners are transformed, so under rotation or skew the result still covers
            // the device-space bounds of the stroke.
            lastUserData.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out var x, out var y);
            lastUserData.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out var x2, out var y2);
            lastUserData.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.URY, out var x3, out var y3);
            lastUserData.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.LLY, out var x4, out var y4);
            // Min and max per axis rebuild an axis-aligned box, because after rotation the mapped
            // lower-left and upper-right corners need not be the lowest and highest points.
            pdfRenderNode.LLX = Math.Min(Math.Min(x, x2), Math.Min(x3, x4));
            pdfRenderNode.LLY = Math.Min(Math.Min(y, y2), Math.Min(y3, y4));
            pdfRenderNode.URX = Math.Max(Math.Max(x, x2), Math.Max(x3, x4));
            pdfRenderNode.URY = Math.Max(Math.Max(y, y2), Math.Max(y3, y4));
            pdfRenderNode.DisplayItem = keywordsAvailable.CloneStub();
            pdfRenderNode.CTM = new PdfMatrix(lastUserData.CTM);
            if (namesCount)
            {
                pdfRenderNode.Flags = 1u;
            }
            pdfRenderNode.ColorSpace = lastUserData.StrokeColorSpace;
            pdfRenderNode.Color = lastUserData.StrokeColor;
            pdfRenderNode.Alpha = lastUserData.StrokeAlpha;
            pdfRenderNode.Pattern = lastUserData.StrokePattern;
            // The line style and dash array and phase are copied from the state, while Sn, Bn,
            // Offset and Phase start at 0 and IsDot and Toggle at false on every new node, so none
            // of those values carry over from an earlier stroke.
            pdfRenderNode.StrokeCtx = new StrokeContext
            {
                LineJoin = lastUserData.LineJoin,
                LineCap = lastUserData.LineCap,
                LineWidth = lastUserData.LineWidth,
                MiterLimit = lastUserData.MiterLimit,
                Sn = 0,
                Bn = 0,
                IsDot = false,
                DashPattern = lastUserData.DashPattern,
                DashPhase = lastUserData.DashPhase,
                Toggle = false,
                Offset = 0,
                Phase = 0.0
            };
            pdfRenderNode.BlendMode = lastUserData.BlendMode;
            pdfRenderNode.SoftMask = lastUserData.SearchDrive;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a FillPath node with fill-side color space, color, alpha and pattern. Its box is
        /// the path bounds mapped through the CTM with no padding, since a fill does not reach past
        /// the path. Flags are rebuilt from zero: +1 when handlerCollection is true, +2 for
        /// even-odd filling. Example: even-odd with the flag set gives 3; any other fill mode
        /// without it gives 0.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void FreeDomain(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData, PdfFillMode namesCount, bool handlerCollection)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillPath);
            keywordsAvailable.InsertMenu(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
            lastUserData.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out var x, out var y);
            lastUserData.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out var x2, out var y2);
            lastUserData.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.URY, out var x3, out var y3);
            lastUserData.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.LLY, out var x4, out var y4);
            pdfRenderNode.LLX = Math.Min(Math.Min(x, x2), Math.Min(x3, x4));
            pdfRenderNode.LLY = Math.Min(Math.Min(y, y2), Math.Min(y3, y4));
            pdfRenderNode.URX = Math.Max(Math.Max(x, x2), Math.Max(x3, x4));
            pdfRenderNode.URY = Math.Max(Math.Max(y, y2), Math.Max(y3, y4));
            pdfRenderNode.DisplayItem = keywordsAvailable.CloneStub();
            pdfRenderNode.CTM = new PdfMatrix(lastUserData.CTM);
            pdfRenderNode.ColorSpace = lastUserData.FillColorSpace;
            pdfRenderNode.Color = lastUserData.FillColor;
            pdfRenderNode.Alpha = lastUserData.FillAlpha;
            pdfRenderNode.Pattern = lastUserData.FillPattern;
            pdfRenderNode.BlendMode = lastUserData.BlendMode;
            pdfRenderNode.SoftMask = lastUserData.SearchDrive;
            pdfRenderNode.Flags = 0u;
            if (handlerCollection)
            {
                pdfRenderNode.Flags++;
            }
            if (namesCount == PdfFillMode.EvenOdd)
            {
                pdfRenderNode.Flags += 2u;
            }
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a ClipPath node, raising the state's ClipDepth by one first, so the state counts
        /// this clip; no bounding box is computed. Flags: +2 for even-odd, +1 when
        /// handlerCollection is true, and in that case the low byte of ChangeReference goes into
        /// bits 24-31. Example: even-odd, flag true, ChangeReference 0x1234 gives 2 + 1 + (0x34
        /// &lt;&lt; 24) = 0x34000003.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void CleanTemplate(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData, PdfFillMode namesCount, bool handlerCollection)
        {
            lastUserData.ClipDepth++;
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
            pdfRenderNode.DisplayItem = keywordsAvailable.CloneStub();
            pdfRenderNode.CTM = new PdfMatrix(lastUserData.CTM);
            pdfRenderNode.ColorSpace = lastUserData.FillColorSpace;
            pdfRenderNode.Color = lastUserData.FillColor;
            pdfRenderNode.Alpha = lastUserData.FillAlpha;
            pdfRenderNode.BlendMode = lastUserData.BlendMode;
            pdfRenderNode.SoftMask = lastUserData.SearchDrive;
            pdfRenderNode.Flags = 0u;
            if (namesCount == PdfFillMode.EvenOdd)
            {
                pdfRenderNode.Flags += 2u;
            }
            if (handlerCollection)
            {
                pdfRenderNode.Flags++;
                // Masking with 0xFF keeps the shifted value inside bits 24-31 of the uint, clear
                // of the low flag bits, so adding it acts like a bitwise OR.
                uint num = (uint)(lastUserData.ChangeReference & 0xFF);
                pdfRenderNode.Flags += num << 24;
            }
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a ClipStrokePath node, again raising ClipDepth first, with stroke color space,
        /// color and alpha and a stroke context built the same way as in DisableTemplate, so the
        /// node carries the line style of the clipping stroke. No pattern or flags are set.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void PublishBitmap(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
            lastUserData.ClipDepth++;
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            pdfRenderNode.DisplayItem = keywordsAvailable.CloneStub();
            pdfRenderNode.CTM = new PdfMatrix(lastUserData.CTM);
            pdfRenderNode.ColorSpace = lastUserData.StrokeColorSpace;
            pdfRenderNode.Color = lastUserData.StrokeColor;
            pdfRenderNode.Alpha = lastUserData.StrokeAlpha;
            pdfRenderNode.StrokeCtx = new StrokeContext
            {
                LineJoin = lastUserData.LineJoin,
                LineCap = lastUserData.LineCap,
                LineWidth = lastUserData.LineWidth,
                MiterLimit = lastUserData.MiterLimit,
                Sn = 0,
                Bn = 0,
                IsDot = false,
                DashPattern = lastUserData.DashPattern,
                DashPhase = lastUserData.DashPhase,
                Toggle = false,
                Offset = 0,
                Phase = 0.0
            };
            pdfRenderNode.BlendMode = lastUserData.BlendMode;
            pdfRenderNode.SoftMask = lastUserData.SearchDrive;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a FillShading node whose display item is the shading object as passed, not a
        /// CloneStub result. handlerCollection true picks the stroke alpha over the fill alpha;
        /// namesCount true adds 4 to Flags, a value no other node built in this class uses.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void SortDevice(GraphicShading keywordsAvailable, PdfRenderingGraphicsState lastUserData, bool namesCount, bool handlerCollection)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
            pdfRenderNode.DisplayItem = keywordsAvailable;
            pdfRenderNode.CTM = new PdfMatrix(lastUserData.CTM);
            pdfRenderNode.Alpha = (handlerCollection ? lastUserData.StrokeAlpha : lastUserData.FillAlpha);
            pdfRenderNode.BlendMode = lastUserData.BlendMode;
            pdfRenderNode.SoftMask = lastUserData.SearchDrive;
            if (namesCount)
            {
                pdfRenderNode.Flags += 4u;
            }
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a FillImage node with fill alpha, blend mode and soft mask but no color, and ORs
        /// 0x10 into Flags; that bit appears on no other node built here.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void FormatBookmark(GraphicImage keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
            pdfRenderNode.DisplayItem = keywordsAvailable;
            pdfRenderNode.CTM = new PdfMatrix(lastUserData.CTM);
            pdfRenderNode.Alpha = lastUserData.FillAlpha;
            pdfRenderNode.BlendMode = lastUserData.BlendMode;
            pdfRenderNode.SoftMask = lastUserData.SearchDrive;
            pdfRenderNode.Flags |= 0x10u;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a FillImageMask node. Unlike FillImage it carries the fill color space, color
        /// and pattern, since a PDF image mask is painted with the current fill. No flags are set.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void ClearTextFile(GraphicImage keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            pdfRenderNode.DisplayItem = keywordsAvailable;
            pdfRenderNode.CTM = new PdfMatrix(lastUserData.CTM);
            pdfRenderNode.ColorSpace = lastUserData.FillColorSpace;
            pdfRenderNode.Color = lastUserData.FillColor;
            pdfRenderNode.Alpha = lastUserData.FillAlpha;
            pdfRenderNode.Pattern = lastUserData.FillPattern;
            pdfRenderNode.BlendMode = lastUserData.BlendMode;
            pdfRenderNode.SoftMask = lastUserData.SearchDrive;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a BeginPatternTile node with the pattern as display item, a matrix from the CTM
        /// and the soft mask. EnableXmlFile appends the matching EndPatternTile, and any nodes
        /// appended between the two calls sit between them in the list.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void DeployIcon(GraphicPattern keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            pdfRenderNode.DisplayItem = keywordsAvailable;
            pdfRenderNode.CTM = new PdfMatrix(lastUserData.CTM);
            pdfRenderNode.SoftMask = lastUserData.SearchDrive;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// No graphics state is passed, so the EndPatternTile node gets a parameterless PdfMatrix
        /// instead of a matrix built from a CTM.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void EnableXmlFile(GraphicPattern keywordsAvailable)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            pdfRenderNode.DisplayItem = keywordsAvailable;
            pdfRenderNode.CTM = new PdfMatrix();
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a RenderPattern node whose display item is a two-element array: the path's
        /// CloneStub result first, then the stroke pattern when handlerCollection is true or the
        /// fill pattern otherwise. The same flag picks stroke or fill alpha and sets Flags to 8 or
        /// 0. The stroke context carries only line width and miter limit.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void FindQueue(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData, PdfMatrix namesCount, bool handlerCollection)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            pdfRenderNode.DisplayItem = new object[2]
            {
            keywordsAvailable.CloneStub(),
            handlerCollection ? lastUserData.StrokePattern : lastUserData.FillPattern
            };
            pdfRenderNode.CTM = new PdfMatrix(lastUserData.CTM);
            pdfRenderNode.Flags = (uint)(handlerCollection ? 8 : 0);
            pdfRenderNode.StrokeCtx = new StrokeContext
            {
                LineWidth = lastUserData.LineWidth,
                MiterLimit = lastUserData.MiterLimit
            };
            pdfRenderNode.Alpha = (handlerCollection ? lastUserData.StrokeAlpha : lastUserData.FillAlpha);
            pdfRenderNode.SoftMask = lastUserData.SearchDrive;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a BeginSoftMask node only when the state has a soft mask (SearchDrive); with
        /// none, the call records nothing. The display item is the two-element array [soft mask,
        /// the double array passed in].
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void DisposeTextFile(double[] keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
            if (lastUserData.SearchDrive != null)
            {
                PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                pdfRenderNode.DisplayItem = new object[2] { lastUserData.SearchDrive, keywordsAvailable };
                pdfRenderNode.SoftMask = lastUserData.SearchDrive;
                pdfRenderNode.CTM = new PdfMatrix(lastUserData.CTM);
                this.propStoreHeader.Next = pdfRenderNode;
                this.propStoreHeader = pdfRenderNode;
            }
        }

        /// <summary>
        /// Appends an EndSoftMask node under the same null check as DisposeTextFile; with no soft
        /// mask the call records nothing.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void DetachTemplate(PdfRenderingGraphicsState keywordsAvailable)
        {
            if (keywordsAvailable.SearchDrive != null)
            {
                PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                pdfRenderNode.DisplayItem = keywordsAvailable.SearchDrive;
                pdfRenderNode.SoftMask = keywordsAvailable.SearchDrive;
                pdfRenderNode.CTM = new PdfMatrix(keywordsAvailable.CTM);
                this.propStoreHeader.Next = pdfRenderNode;
                this.propStoreHeader = pdfRenderNode;
            }
        }

        /// <summary>
        /// Unlike DisposeTextFile and DetachTemplate there is no null check: a null SearchDrive
        /// still yields a SetSoftMask node whose display item and soft mask are null.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void UpdateIcon(PdfRenderingGraphicsState keywordsAvailable)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            pdfRenderNode.DisplayItem = keywordsAvailable.SearchDrive;
            pdfRenderNode.SoftMask = keywordsAvailable.SearchDrive;
            pdfRenderNode.CTM = new PdfMatrix(keywordsAvailable.CTM);
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a BeginTransparencyGroup node whose display item is the array [group,
        /// lastUserData, keywordsAvailable], the reverse of the two arrays' parameter order. It
        /// stores the state's fill alpha, blend mode and soft mask on the node, then resets them on
        /// the state.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void DeleteXmlFile(double[] keywordsAvailable, double[] lastUserData, PdfRenderingGraphicsState namesCount, PdfTransparencyGroup handlerCollection)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            pdfRenderNode.DisplayItem = new object[3] { handlerCollection, lastUserData, keywordsAvailable };
            pdfRenderNode.CTM = new PdfMatrix(namesCount.CTM);
            pdfRenderNode.Alpha = namesCount.FillAlpha;
            pdfRenderNode.BlendMode = namesCount.BlendMode;
            pdfRenderNode.SoftMask = namesCount.SearchDrive;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
            // After this reset, nodes appended for the group's contents record alpha 1.0, Normal
            // blending and no soft mask, and the outer values live only on the begin node. Nothing
            // in this class puts them back; HideReference reads whatever the state holds when it
            // runs.
            namesCount.FillAlpha = 1.0;
            namesCount.StrokeAlpha = 1.0;
            namesCount.BlendMode = PdfBlendMode.Normal;
            namesCount.SearchDrive = null;
        }

        /// <summary>
        /// Appends an EndTransparencyGroup node with a parameterless PdfMatrix and the fill alpha,
        /// blend mode and soft mask the state holds at this call.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void HideReference(PdfRenderingGraphicsState keywordsAvailable, PdfTransparencyGroup lastUserData)
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            pdfRenderNode.DisplayItem = lastUserData;
            pdfRenderNode.CTM = new PdfMatrix();
            pdfRenderNode.Alpha = keywordsAvailable.FillAlpha;
            pdfRenderNode.BlendMode = keywordsAvailable.BlendMode;
            pdfRenderNode.SoftMask = keywordsAvailable.SearchDrive;
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }

        /// <summary>
        /// Appends a ParseComplete node carrying no state; afterwards the tail is this node, and
        /// any later call appends after it.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal override void AttachStub()
        {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.propStoreHeader.Next = pdfRenderNode;
            this.propStoreHeader = pdfRenderNode;
        }
    }
}
