/*
 * Records PDF drawing operations as a singly linked list of PdfRenderNode objects instead of
 * drawing them. The constructor makes keywordsInstance the list head, using a
 * PdfRenderCommand.None node when none is given, and makes queryHeader the tail. Every other
 * method builds one node from the passed PdfRenderingGraphicsState and appends it by linking it
 * after queryHeader and then advancing queryHeader, so the list keeps the exact order of the
 * calls. ConnectPath closes the list with a ParseComplete node. Some calls also change the passed
 * state: the clip methods raise ClipDepth, and CheckCommand resets alpha, blend mode and soft
 * mask.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Uwp {
    internal class TeltanexStream: ClientOptions {
        internal TeltanexStream(PdfRenderNode currentCaption)
        {
            keywordsInstance = 
            (currentCaption == null) ? new PdfRenderNode
            (PdfRenderCommand.None) : currentCaption;
            // Head and tail start as the same node, so the first append links directly after the
            // seed node; if a node passed in already has a Next chain, that first append
            // overwrites its Next.
            queryHeader = keywordsInstance;
        }
        /// <summary>
        /// EditorBrowsable(Never) hides these overrides from IDE completion and has no effect at
        /// run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinIcon
        (PdfRenderingGraphicsState currentCaption) {
            // The save marker carries the stroke-side color space, color, alpha and pattern, but
            // no fill values, together with the blend mode and soft mask in effect.
            PdfRenderNode saveState = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            saveState.DisplayItem = currentCaption.HideDomain;
            saveState.CTM = new PdfMatrix(currentCaption.CTM);
            saveState.ColorSpace = currentCaption.StrokeColorSpace;
            saveState.Color = currentCaption.StrokeColor;
            saveState.Alpha = currentCaption.StrokeAlpha;
            saveState.Pattern = currentCaption.StrokePattern;
            saveState.BlendMode = currentCaption.BlendMode;
            saveState.SoftMask = currentCaption.NavigatePage;
            queryHeader.Next = saveState;
            queryHeader = saveState;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddEmulator
        (PdfRenderingGraphicsState currentCaption) {
            // This node copies the same fields as the save node, read from the state at the time
            // of this call; nothing here checks that saves and restores balance.
            PdfRenderNode restoreState = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            restoreState.DisplayItem = currentCaption.HideDomain;
            restoreState.CTM = new PdfMatrix(currentCaption.CTM);
            restoreState.ColorSpace = currentCaption.StrokeColorSpace;
            restoreState.Color = currentCaption.StrokeColor;
            restoreState.Alpha = currentCaption.StrokeAlpha;
            restoreState.Pattern = currentCaption.StrokePattern;
            restoreState.BlendMode = currentCaption.BlendMode;
            restoreState.SoftMask = currentCaption.NavigatePage;
            queryHeader.Next = restoreState;
            queryHeader = restoreState;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ToggleControl
        (PdfRenderingGraphicsState currentCaption) {
            // Only the matrix and blend mode are recorded; color, alpha and soft mask stay as the
            // node constructor leaves them.
            PdfRenderNode bm = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            bm.CTM = new PdfMatrix(currentCaption.CTM);
            bm.BlendMode = currentCaption.BlendMode;
            queryHeader.Next = bm;
            queryHeader = bm;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void PrintProject
        (ExtensibleGraphicPath currentCaption, PdfRenderingGraphicsState filterCount, bool filterInitialized) {
            PdfRenderNode sp = new PdfRenderNode
            (PdfRenderCommand.StrokePath);
            // AddEmulator fills the four bounds with the path's box before the CTM is applied; the
            // box is then widened and mapped through the CTM below.
            currentCaption.AddEmulator(ref sp.LLX, ref sp.LLY, ref sp.URX, ref sp.URY);
            // Half the line width is added on each side because a stroke reaches that far past the
            // path: a box from 10 to 20 with LineWidth 4 becomes 8 to 22 before the transform.
            double c = filterCount.LineWidth / 2;
            sp.LLX -= c; sp.LLY -= c;
            sp.URX += c; sp.URY += c;
            double xT, yT;
            // All four corners are transformed, and Min/Max reorder them, so a flipping
            // CTM such as a negative y scale still gives LLX <= URX and LLY <= URY.
            filterCount.CTM.TransformPoint(sp.LLX, sp.LLY, out xT, out yT);
            double xT1, yT1;
            filterCount.CTM.TransformPoint(sp.URX, sp.URY, out xT1, out yT1);
            double xT2, yT2;
            filterCount.CTM.TransformPoint(sp.LLX, sp.URY, out xT2, out yT2);
            double xT3, yT3;
            filterCount.CTM.TransformPoint(sp.URX, sp.LLY, out xT3, out yT3);
            sp.LLX = Math.Min(Math.Min(xT, xT1), Math.Min(xT2, xT3));
            sp.LLY = Math.Min(Math.Min(yT, yT1), Math.Min(yT2, yT3));
            sp.URX = Math.Max(Math.Max(xT, xT1), Math.Max(xT2, xT3));
            sp.URY = Math.Max(Math.Max(yT, yT1), Math.Max(yT2, yT3));
            sp.DisplayItem = currentCaption.DisableComponent();
            sp.CTM = new PdfMatrix(filterCount.CTM);
            // Flags keeps its constructor value unless the bool is true, in which case it is
            // replaced by 1 rather than combined with it.
            if (filterInitialized)
            { sp.Flags = 1u; }
            sp.ColorSpace = filterCount.StrokeColorSpace;
            sp.Color = filterCount.StrokeColor;
            sp.Alpha = filterCount.StrokeAlpha;
            sp.Pattern = filterCount.StrokePattern;
            // The stroke context copies join, cap, width, miter limit and dash settings from the
            // state and starts the remaining dash counters at zero and false.
            sp.StrokeCtx = new StrokeContext();
            sp.StrokeCtx.LineJoin = filterCount.LineJoin;
            sp.StrokeCtx.LineCap = filterCount.LineCap;
            sp.StrokeCtx.LineWidth = filterCount.LineWidth;
            sp.StrokeCtx.MiterLimit = filterCount.MiterLimit;
            sp.StrokeCtx.Sn = 0;
            sp.StrokeCtx.Bn = 0;
            sp.StrokeCtx.IsDot = false;
            sp.StrokeCtx.DashPattern = filterCount.DashPattern;
            sp.StrokeCtx.DashPhase = filterCount.DashPhase;
            sp.StrokeCtx.Toggle = false;
            sp.StrokeCtx.Offset = 0;
            sp.StrokeCtx.Phase = 0d;
            sp.BlendMode = filterCount.BlendMode;
            sp.SoftMask = filterCount.NavigatePage;
            queryHeader.Next = sp;
            queryHeader = sp;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectImage
        (ExtensibleGraphicPath currentCaption, PdfRenderingGraphicsState filterCount, PdfFillMode filterInitialized, bool keywordsInstance) {
            PdfRenderNode fp = new PdfRenderNode
            (PdfRenderCommand.FillPath);
            // This is the same four-corner box as the stroke case, but without the line-width
            // padding.
            currentCaption.AddEmulator(ref fp.LLX, ref fp.LLY, ref fp.URX, ref fp.URY);
            double xT, yT;
            filterCount.CTM.TransformPoint(fp.LLX, fp.LLY, out xT, out yT);
            double xT1, yT1;
            filterCount.CTM.TransformPoint(fp.URX, fp.URY, out xT1, out yT1);
            double xT2, yT2;
            filterCount.CTM.TransformPoint(fp.LLX, fp.URY, out xT2, out yT2);
            double xT3, yT3;
            filterCount.CTM.TransformPoint(fp.URX, fp.LLY, out xT3, out yT3);
            fp.LLX = Math.Min(Math.Min(xT, xT1), Math.Min(xT2, xT3));
            fp.LLY = Math.Min(Math.Min(yT, yT1), Math.Min(yT2, yT3));
            fp.URX = Math.Max(Math.Max(xT, xT1), Math.Max(xT2, xT3));
            fp.URY = Math.Max(Math.Max(yT, yT1), Math.Max(yT2, yT3));
            fp.DisplayItem = currentCaption.DisableComponent();
            fp.CTM = new PdfMatrix(filterCount.CTM);
            fp.ColorSpace = filterCount.FillColorSpace;
            fp.Color = filterCount.FillColor;
            fp.Alpha = filterCount.FillAlpha;
            fp.Pattern = filterCount.FillPattern;
            fp.BlendMode = filterCount.BlendMode;
            fp.SoftMask = filterCount.NavigatePage;
            // Flags are built up from 0: add 1 when the bool is set and 2 for even-odd filling, so
            // an even-odd fill with the bool set gives 3, and any other fill mode without it gives
            // 0.
            fp.Flags = 0u;
            if (keywordsInstance)
            { fp.Flags ++; }
            if (filterInitialized == PdfFillMode.FillEvenOdd)
            { fp.Flags += 2; }
            queryHeader.Next = fp;
            queryHeader = fp;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EnableConfig(ExtensibleGraphicPath currentCaption,
        PdfRenderingGraphicsState filterCount, PdfFillMode filterInitialized, bool keywordsInstance) {
            // ClipDepth on the passed state goes up by one for each clip node, before the node is
            // built; no bounding box is computed for clip nodes.
            filterCount.ClipDepth++;
            PdfRenderNode cp = new PdfRenderNode
            (PdfRenderCommand.ClipPath);
            cp.DisplayItem = currentCaption.DisableComponent();
            cp.CTM = new PdfMatrix(filterCount.CTM);
            cp.ColorSpace = filterCount.FillColorSpace;
            cp.Color = filterCount.FillColor;
            cp.Alpha = filterCount.FillAlpha;
            cp.BlendMode = filterCount.BlendMode;
            cp.SoftMask = filterCount.NavigatePage;
            cp.Flags = 0u;
            if (filterInitialized == PdfFillMode.FillEvenOdd)
            { cp.Flags += 2; }
            if (keywordsInstance)
            { 
                cp.Flags ++;
                // Only when the bool is set does the low byte of ExtractAddin go into bits 24-31:
                // ExtractAddin 0x1234 with even-odd filling gives 2 + 1 + 0x34000000 = 0x34000003.
                uint anti_aliasing = (uint)(filterCount.ExtractAddin & 0xff);
                cp.Flags += anti_aliasing << 24;
            }
            queryHeader.Next = cp;
            queryHeader = cp;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UnregisterMenu(ExtensibleGraphicPath currentCaption,
        PdfRenderingGraphicsState filterCount) {
            // Like EnableConfig, this raises ClipDepth; the node takes stroke-side color and the
            // same stroke context fields as PrintProject.
            filterCount.ClipDepth++;
            PdfRenderNode csp = new PdfRenderNode
            (PdfRenderCommand.ClipStrokePath);
            csp.DisplayItem = currentCaption.DisableComponent();
            csp.CTM = new PdfMatrix(filterCount.CTM);
            csp.ColorSpace = filterCount.StrokeColorSpace;
            csp.Color = filterCount.StrokeColor;
            csp.Alpha = filterCount.StrokeAlpha;
            csp.StrokeCtx = new StrokeContext();
            csp.StrokeCtx.LineJoin = filterCount.LineJoin;
            csp.StrokeCtx.LineCap = filterCount.LineCap;
            csp.StrokeCtx.LineWidth = filterCount.LineWidth;
            csp.StrokeCtx.MiterLimit = filterCount.MiterLimit;
            csp.StrokeCtx.Sn = 0;
            csp.StrokeCtx.Bn = 0;
            csp.StrokeCtx.IsDot = false;
            csp.StrokeCtx.DashPattern = filterCount.DashPattern;
            csp.StrokeCtx.DashPhase = filterCount.DashPhase;
            csp.StrokeCtx.Toggle = false;
            csp.StrokeCtx.Offset = 0;
            csp.StrokeCtx.Phase = 0d;
            csp.BlendMode = filterCount.BlendMode;
            csp.SoftMask = filterCount.NavigatePage;
            queryHeader.Next = csp;
            queryHeader = csp;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AttachDeployment
        (GraphicShading currentCaption, PdfRenderingGraphicsState filterCount, bool filterInitialized, bool keywordsInstance) {
            PdfRenderNode sh = new PdfRenderNode
            (PdfRenderCommand.FillShading);
            sh.DisplayItem = currentCaption;
            sh.CTM = new PdfMatrix(filterCount.CTM);
            // The first bool adds 4 to Flags, on top of the constructor's value. The second bool
            // picks stroke alpha over fill alpha.
            sh.Alpha = (keywordsInstance ? filterCount.StrokeAlpha : filterCount.FillAlpha);
            sh.BlendMode = filterCount.BlendMode;
            sh.SoftMask = filterCount.NavigatePage;
            if (filterInitialized)
            { sh.Flags += 4; }
            queryHeader.Next = sh;
            queryHeader = sh;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectBitmap
        (GraphicImage currentCaption, PdfRenderingGraphicsState filterCount) {
            PdfRenderNode fmi = new PdfRenderNode
            (PdfRenderCommand.FillImage);
            fmi.DisplayItem = currentCaption;
            fmi.CTM = new PdfMatrix(filterCount.CTM);
            fmi.Alpha = filterCount.FillAlpha;
            fmi.BlendMode = filterCount.BlendMode;
            fmi.SoftMask = filterCount.NavigatePage;
            // 0x10 is ORed in, which keeps it apart from the values 1, 2, 4 and 8 that the other
            // commands use.
            fmi.Flags |= 0x10;
            queryHeader.Next = fmi;
            queryHeader = fmi;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SplitTemplate
        (GraphicImage currentCaption, PdfRenderingGraphicsState filterCount) {
            // Unlike FillImage, the mask node carries the fill color space, color and pattern, and
            // sets no flags.
            PdfRenderNode fmi = new PdfRenderNode
            (PdfRenderCommand.FillImageMask);
            fmi.DisplayItem = currentCaption;
            fmi.CTM = new PdfMatrix(filterCount.CTM);
            fmi.ColorSpace = filterCount.FillColorSpace;
            fmi.Color = filterCount.FillColor;
            fmi.Alpha = filterCount.FillAlpha;
            fmi.Pattern = filterCount.FillPattern;
            fmi.BlendMode = filterCount.BlendMode;
            fmi.SoftMask = filterCount.NavigatePage;
            queryHeader.Next = fmi;
            queryHeader = fmi;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void LoadDeployment
        (GraphicPattern currentCaption, PdfRenderingGraphicsState filterCount) {
            // Only the pattern, matrix and soft mask are recorded at the start of a tile; the
            // matching EndPatternTile in SelectConfig uses a default PdfMatrix instead of the
            // state's CTM.
            PdfRenderNode tb = new PdfRenderNode
            (PdfRenderCommand.BeginPatternTile);
            tb.DisplayItem = currentCaption;
            tb.CTM = new PdfMatrix(filterCount.CTM);
            tb.SoftMask = filterCount.NavigatePage;
            queryHeader.Next = tb;
            queryHeader = tb;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectConfig
        (GraphicPattern currentCaption) {
            PdfRenderNode te = new PdfRenderNode
            (PdfRenderCommand.EndPatternTile);
            te.DisplayItem = currentCaption;
            te.CTM = new PdfMatrix();
            queryHeader.Next = te;
            queryHeader = te;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AddEditor
        (ExtensibleGraphicPath currentCaption, PdfRenderingGraphicsState filterCount, PdfMatrix filterInitialized, bool keywordsInstance) {
            PdfRenderNode rp = new PdfRenderNode
            (PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: the path's item first, then the stroke or fill
            // pattern. The bool picks that pattern, sets Flags to 8 for stroking or 0 for filling,
            // and picks the matching alpha.
            rp.DisplayItem = new object[]
            { currentCaption.DisableComponent(), 
                keywordsInstance ? filterCount.StrokePattern : filterCount.FillPattern 
            };
            rp.CTM = new PdfMatrix(filterCount.CTM);
            rp.Flags = (uint)(keywordsInstance ? 8 : 0);
            // Only width and miter limit are copied into this stroke context; join, cap and dash
            // are left unset.
            rp.StrokeCtx = new StrokeContext();
            rp.StrokeCtx.LineWidth = filterCount.LineWidth;
            rp.StrokeCtx.MiterLimit = filterCount.MiterLimit;
            rp.Alpha = (keywordsInstance ? filterCount.StrokeAlpha : filterCount.FillAlpha);
            rp.SoftMask = filterCount.NavigatePage;
            queryHeader.Next = rp;
            queryHeader = rp;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OrderToolbox
        (double[] currentCaption, PdfRenderingGraphicsState filterCount) {
            // Begin and end soft-mask nodes are emitted only while the state has a soft mask, so
            // with none set both calls add nothing.
            if (filterCount.NavigatePage != null)
            {
                PdfRenderNode bg = new PdfRenderNode
                (PdfRenderCommand.BeginSoftMask);
                // DisplayItem holds the mask followed by the double array passed in.
                bg.DisplayItem = new object[]
                {
                    filterCount.NavigatePage,
                    currentCaption
                };
                bg.SoftMask = filterCount.NavigatePage;
                bg.CTM = new PdfMatrix(filterCount.CTM);
                queryHeader.Next = bg;
                queryHeader = bg;
            }
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void HideDisk
        (PdfRenderingGraphicsState currentCaption) {
            if (currentCaption.NavigatePage != null)
            {
                PdfRenderNode bg = new PdfRenderNode
                (PdfRenderCommand.EndSoftMask);
                bg.DisplayItem = currentCaption.NavigatePage;
                bg.SoftMask = currentCaption.NavigatePage;
                bg.CTM = new PdfMatrix(currentCaption.CTM);
                queryHeader.Next = bg;
                queryHeader = bg;
            }
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void HideQueue
        (PdfRenderingGraphicsState currentCaption) {
            // Unlike the begin and end pair, this node is appended even when NavigatePage is null,
            // and then it records a null mask.
            PdfRenderNode bg = new PdfRenderNode
            (PdfRenderCommand.SetSoftMask);
            bg.DisplayItem = currentCaption.NavigatePage;
            bg.SoftMask = currentCaption.NavigatePage;
            bg.CTM = new PdfMatrix(currentCaption.CTM);
            queryHeader.Next = bg;
            queryHeader = bg;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CheckCommand
        (double[] currentCaption, double[] filterCount, PdfRenderingGraphicsState filterInitialized, PdfTransparencyGroup keywordsInstance) {
            PdfRenderNode btg = new PdfRenderNode
            (PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem orders the group first, then the second array, then the first.
            btg.DisplayItem = new object[]{ keywordsInstance, filterCount, currentCaption};
            btg.CTM = new PdfMatrix(filterInitialized.CTM);
            btg.Alpha = filterInitialized.FillAlpha;
            btg.BlendMode = filterInitialized.BlendMode;
            btg.SoftMask = filterInitialized.NavigatePage;
            queryHeader.Next = btg;
            queryHeader = btg;
            // The group node has already captured the current alpha, blend mode and soft mask; the
            // state is now reset to alpha 1.0, Normal and no mask. Nodes recorded after this carry
            // those neutral values, and the group's settings are held only by the group node.
            filterInitialized.FillAlpha = 1.0; 
            filterInitialized.StrokeAlpha = 1.0;
            filterInitialized.BlendMode = PdfBlendMode.Normal;
            filterInitialized.NavigatePage = null;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ClearCommand
        (PdfRenderingGraphicsState currentCaption, PdfTransparencyGroup filterCount) {
            PdfRenderNode etg = new PdfRenderNode
            (PdfRenderCommand.EndTransparencyGroup);
            // The end node takes alpha, blend mode and soft mask from the state as it stands at
            // this call, not from the begin node, and it uses a default PdfMatrix.
            etg.DisplayItem = filterCount;
            etg.CTM = new PdfMatrix();
            etg.Alpha = currentCaption.FillAlpha;
            etg.BlendMode = currentCaption.BlendMode;
            etg.SoftMask = currentCaption.NavigatePage;
            queryHeader.Next = etg;
            queryHeader = etg;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ConnectPath() {
            // This node marks the end of the recorded list; it carries no state, and nothing
            // prevents appending after it.
            PdfRenderNode pc = new PdfRenderNode
            (PdfRenderCommand.ParseComplete);
            queryHeader.Next = pc;
            queryHeader = pc;
        }
    }
}
