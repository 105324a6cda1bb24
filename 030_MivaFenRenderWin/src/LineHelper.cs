/*
 * Turns each overridden drawing operation of ContextConverter (graphics-state save and restore,
 * blend mode, stroke, fill, clip, shading, images, pattern tiles, soft masks and transparency
 * groups) into a PdfRenderNode. It sends that node to the tile renderer's ReplaceEmulator along
 * with the stored settings. One node, parentCaption, is reused: AttachPage only swaps its Command,
 * so each method overwrites just the fields it sets, and any field it leaves alone still holds the
 * value from the previous call. Stroke and fill also compute a device-space bounding box, and both
 * clip methods raise the graphics state's ClipDepth. ExtractOptions sends a freshly constructed
 * ParseComplete node.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win {
    internal class LineHelper : ContextConverter {
        /// <summary>
        /// Settings object passed unchanged as the second argument of every ReplaceEmulator call.
        /// </summary>
        private PdfRendererSettings nodeSet;
        /// <summary>
        /// Renderer that receives every emitted node; InsertConnection exposes it.
        /// </summary>
        private PdfTileRenderer currentCaption;

        internal LineHelper(PdfTileRenderer reasonSet, PdfRendererSettings wrapperSet) {
            currentCaption = reasonSet;
            nodeSet = wrapperSet;
            // This writes into parentCaption, so that node must already exist when the constructor
            // body runs. The StrokeContext attached here is the one the stroke and clip-stroke
            // methods later clear and refill.
            parentCaption.StrokeCtx = new StrokeContext();
        }

        internal PdfTileRenderer InsertConnection => currentCaption;

        /// <summary>
        /// Reuses the shared node instead of allocating: it sets only Command and returns the same
        /// parentCaption. Callers assigning the result back to parentCaption therefore change
        /// nothing but the command.
        /// </summary>
        internal virtual PdfRenderNode AttachPage(PdfRenderCommand reasonSet) {
            parentCaption.Command = reasonSet;
            return parentCaption;
        }

        /// <summary>
        /// Emits SaveGraphicsState with the state's stroke color space, color, alpha and pattern,
        /// plus blend mode, soft mask and CTM. OrderOptions below copies the same fields under
        /// RestoreGraphicsState.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseControl(PdfRenderingGraphicsState reasonSet) {
            parentCaption = AttachPage(PdfRenderCommand.SaveGraphicsState);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = reasonSet.CleanTreeNode;
            parentCaption.CTM.UpdateFrom(reasonSet.CTM);
            parentCaption.ColorSpace = reasonSet.StrokeColorSpace;
            parentCaption.Color = reasonSet.StrokeColor;
            parentCaption.Alpha = reasonSet.StrokeAlpha;
            parentCaption.Pattern = reasonSet.StrokePattern;
            parentCaption.BlendMode = reasonSet.BlendMode;
            parentCaption.SoftMask = reasonSet.FormatMethod;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Same field copy as IncreaseControl, sent as RestoreGraphicsState.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderOptions(PdfRenderingGraphicsState reasonSet) {
            parentCaption = AttachPage(PdfRenderCommand.RestoreGraphicsState);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = reasonSet.CleanTreeNode;
            parentCaption.CTM.UpdateFrom(reasonSet.CTM);
            parentCaption.ColorSpace = reasonSet.StrokeColorSpace;
            parentCaption.Color = reasonSet.StrokeColor;
            parentCaption.Alpha = reasonSet.StrokeAlpha;
            parentCaption.Pattern = reasonSet.StrokePattern;
            parentCaption.BlendMode = reasonSet.BlendMode;
            parentCaption.SoftMask = reasonSet.FormatMethod;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Only CTM and BlendMode are refreshed. Color, Alpha, DisplayItem and the rest keep
        /// whatever the last emitted node held.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListFile(PdfRenderingGraphicsState reasonSet) {
            parentCaption = AttachPage(PdfRenderCommand.SetBlendMode);
            parentCaption.Flags = 0u;
            parentCaption.CTM.UpdateFrom(reasonSet.CTM);
            parentCaption.BlendMode = reasonSet.BlendMode;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits StrokePath with a device-space box enlarged by half the line width, stroke paint,
        /// and a reset StrokeContext. queryID sets flag 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveConfig(ExtensibleGraphicPath reasonSet, PdfRenderingGraphicsState wrapperSet, bool queryID) {
            parentCaption = AttachPage(PdfRenderCommand.StrokePath);
            parentCaption.Flags = 0u;
            // Fills the node's four bounds by reference from the path, in coordinates not yet
            // mapped by the CTM.
            reasonSet.ProcessResource(ref parentCaption.LLX, ref parentCaption.LLY, ref parentCaption.URX, ref parentCaption.URY);
            // A stroke reaches half its width to either side of the path, so each side is padded
            // by that much: a box 0..10 with LineWidth 4 becomes -2..12.
            double num = wrapperSet.LineWidth / 2.0;
            parentCaption.LLX -= num;
            parentCaption.LLY -= num;
            parentCaption.URX += num;
            parentCaption.URY += num;
            // Maps the padded corners to device space. The Min/Max step then reorders them: with a
            // y scale of -1, LLY 0 and URY 10 map to 0 and -10, giving LLY -10 and URY 0.
            wrapperSet.CTM.TransformPoint(parentCaption.LLX, parentCaption.LLY, out var num2, out var num3);
            wrapperSet.CTM.TransformPoint(parentCaption.URX, parentCaption.URY, out var num4, out var num5);
            parentCaption.LLX = Math.Min(num2, num4);
            parentCaption.LLY = Math.Min(num3, num5);
            parentCaption.URX = Math.Max(num2, num4);
            parentCaption.URY = Math.Max(num3, num5);
            parentCaption.DisplayItem = reasonSet;
            parentCaption.CTM.UpdateFrom(wrapperSet.CTM);
            // Flags is 0 here, so it ends as 0 or 1 depending on queryID.
            if (queryID) {
                parentCaption.Flags = 1u;
            }
            parentCaption.ColorSpace = wrapperSet.StrokeColorSpace;
            parentCaption.Color = wrapperSet.StrokeColor;
            parentCaption.Alpha = wrapperSet.StrokeAlpha;
            parentCaption.Pattern = wrapperSet.StrokePattern;
            // The StrokeContext is shared across strokes. Its Beg and Seg arrays, the Sn and Bn
            // counters, the dot marker and the dash progress (Toggle, Offset, Phase) are reset so
            // nothing carries over from the previous path. Dash pattern and phase are copied fresh
            // from the graphics state.
            Array.Clear(parentCaption.StrokeCtx.Beg, 0, parentCaption.StrokeCtx.Beg.Length);
            Array.Clear(parentCaption.StrokeCtx.Seg, 0, parentCaption.StrokeCtx.Seg.Length);
            parentCaption.StrokeCtx.LineJoin = wrapperSet.LineJoin;
            parentCaption.StrokeCtx.LineCap = wrapperSet.LineCap;
            parentCaption.StrokeCtx.LineWidth = wrapperSet.LineWidth;
            parentCaption.StrokeCtx.MiterLimit = wrapperSet.MiterLimit;
            parentCaption.StrokeCtx.Sn = 0;
            parentCaption.StrokeCtx.Bn = 0;
            parentCaption.StrokeCtx.IsDot = false;
            parentCaption.StrokeCtx.DashPattern = wrapperSet.DashPattern;
            parentCaption.StrokeCtx.DashPhase = wrapperSet.DashPhase;
            parentCaption.StrokeCtx.Toggle = false;
            parentCaption.StrokeCtx.Offset = 0;
            parentCaption.StrokeCtx.Phase = 0.0;
            parentCaption.BlendMode = wrapperSet.BlendMode;
            parentCaption.SoftMask = wrapperSet.FormatMethod;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits FillPath with the same CTM-mapped bounding box as stroking but without padding. It
        /// uses the fill-side color space, color, alpha and pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatDisk(ExtensibleGraphicPath reasonSet, PdfRenderingGraphicsState wrapperSet, PdfFillMode queryID, bool containerHeader) {
            parentCaption = AttachPage(PdfRenderCommand.FillPath);
            parentCaption.Flags = 0u;
            reasonSet.ProcessResource(ref parentCaption.LLX, ref parentCaption.LLY, ref parentCaption.URX, ref parentCaption.URY);
            wrapperSet.CTM.TransformPoint(parentCaption.LLX, parentCaption.LLY, out var num, out var num2);
            wrapperSet.CTM.TransformPoint(parentCaption.URX, parentCaption.URY, out var num3, out var num4);
            parentCaption.LLX = Math.Min(num, num3);
            parentCaption.LLY = Math.Min(num2, num4);
            parentCaption.URX = Math.Max(num, num3);
            parentCaption.URY = Math.Max(num2, num4);
            parentCaption.DisplayItem = reasonSet;
            parentCaption.CTM.UpdateFrom(wrapperSet.CTM);
            parentCaption.ColorSpace = wrapperSet.FillColorSpace;
            parentCaption.Color = wrapperSet.FillColor;
            parentCaption.Alpha = wrapperSet.FillAlpha;
            parentCaption.Pattern = wrapperSet.FillPattern;
            parentCaption.BlendMode = wrapperSet.BlendMode;
            parentCaption.SoftMask = wrapperSet.FormatMethod;
            // Flags is composed from scratch: +1 when containerHeader is true and +2 for the
            // nonzero winding rule. Both together give 3; any other fill mode without
            // containerHeader gives 0.
            parentCaption.Flags = 0u;
            if (containerHeader) {
                parentCaption.Flags++;
            }
            if (queryID == PdfFillMode.NonZeroWindingRule) {
                parentCaption.Flags += 2u;
            }
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits ClipPath after raising ClipDepth on the caller's graphics state itself. No
        /// bounding box is computed, so LLX through URY keep the values of the last node that set
        /// them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListClient(ExtensibleGraphicPath reasonSet, PdfRenderingGraphicsState wrapperSet, PdfFillMode queryID, bool containerHeader) {
            wrapperSet.ClipDepth++;
            parentCaption = AttachPage(PdfRenderCommand.ClipPath);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = reasonSet;
            parentCaption.CTM.UpdateFrom(wrapperSet.CTM);
            parentCaption.ColorSpace = wrapperSet.FillColorSpace;
            parentCaption.Color = wrapperSet.FillColor;
            parentCaption.Alpha = wrapperSet.FillAlpha;
            parentCaption.BlendMode = wrapperSet.BlendMode;
            parentCaption.SoftMask = wrapperSet.FormatMethod;
            parentCaption.Flags = 0u;
            if (queryID == PdfFillMode.NonZeroWindingRule) {
                parentCaption.Flags += 2u;
            }
            if (containerHeader) {
                parentCaption.Flags++;
                // When containerHeader is true, the low byte of DeleteAddin goes into the top
                // eight bits. DeleteAddin 0x105 gives 0x05, shifted to 0x05000000; with the
                // nonzero rule the final Flags is 0x05000003.
                uint num = (uint)(wrapperSet.DeleteAddin & 0xFF);
                parentCaption.Flags += num << 24;
            }
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits ClipStrokePath. Like ResolveConfig it resets the shared StrokeContext, and like
        /// ListClient it raises ClipDepth, but it sets no bounds and no pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveTeltanex(ExtensibleGraphicPath reasonSet, PdfRenderingGraphicsState wrapperSet) {
            wrapperSet.ClipDepth++;
            parentCaption = AttachPage(PdfRenderCommand.ClipStrokePath);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = reasonSet;
            parentCaption.CTM.UpdateFrom(wrapperSet.CTM);
            parentCaption.ColorSpace = wrapperSet.StrokeColorSpace;
            parentCaption.Color = wrapperSet.StrokeColor;
            parentCaption.Alpha = wrapperSet.StrokeAlpha;
            Array.Clear(parentCaption.StrokeCtx.Beg, 0, parentCaption.StrokeCtx.Beg.Length);
            Array.Clear(parentCaption.StrokeCtx.Seg, 0, parentCaption.StrokeCtx.Seg.Length);
            parentCaption.StrokeCtx.LineJoin = wrapperSet.LineJoin;
            parentCaption.StrokeCtx.LineCap = wrapperSet.LineCap;
            parentCaption.StrokeCtx.LineWidth = wrapperSet.LineWidth;
            parentCaption.StrokeCtx.MiterLimit = wrapperSet.MiterLimit;
            parentCaption.StrokeCtx.Sn = 0;
            parentCaption.StrokeCtx.Bn = 0;
            parentCaption.StrokeCtx.IsDot = false;
            parentCaption.StrokeCtx.DashPattern = wrapperSet.DashPattern;
            parentCaption.StrokeCtx.DashPhase = wrapperSet.DashPhase;
            parentCaption.StrokeCtx.Toggle = false;
            parentCaption.StrokeCtx.Offset = 0;
            parentCaption.StrokeCtx.Phase = 0.0;
            parentCaption.BlendMode = wrapperSet.BlendMode;
            parentCaption.SoftMask = wrapperSet.FormatMethod;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits FillShading: containerHeader picks StrokeAlpha over FillAlpha, and queryID adds
        /// flag 4. Color and pattern are not set, so earlier values remain on the node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanDialog(GraphicShading reasonSet, PdfRenderingGraphicsState wrapperSet, bool queryID, bool containerHeader) {
            parentCaption = AttachPage(PdfRenderCommand.FillShading);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = reasonSet;
            parentCaption.CTM.UpdateFrom(wrapperSet.CTM);
            parentCaption.Alpha = (containerHeader ? wrapperSet.StrokeAlpha : wrapperSet.FillAlpha);
            parentCaption.BlendMode = wrapperSet.BlendMode;
            parentCaption.SoftMask = wrapperSet.FormatMethod;
            if (queryID) {
                parentCaption.Flags += 4u;
            }
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits FillImage with Flags fixed at 16 and the fill alpha; no color or pattern is
        /// copied.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ProcessDockingPane(GraphicImage reasonSet, PdfRenderingGraphicsState wrapperSet) {
            parentCaption = AttachPage(PdfRenderCommand.FillImage);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = reasonSet;
            parentCaption.CTM.UpdateFrom(wrapperSet.CTM);
            parentCaption.Alpha = wrapperSet.FillAlpha;
            parentCaption.BlendMode = wrapperSet.BlendMode;
            parentCaption.SoftMask = wrapperSet.FormatMethod;
            parentCaption.Flags |= 16u;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits FillImageMask, which unlike FillImage carries the fill color space, color and
        /// pattern, and leaves Flags at 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteMenu(GraphicImage reasonSet, PdfRenderingGraphicsState wrapperSet) {
            parentCaption = AttachPage(PdfRenderCommand.FillImageMask);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = reasonSet;
            parentCaption.CTM.UpdateFrom(wrapperSet.CTM);
            parentCaption.ColorSpace = wrapperSet.FillColorSpace;
            parentCaption.Color = wrapperSet.FillColor;
            parentCaption.Alpha = wrapperSet.FillAlpha;
            parentCaption.Pattern = wrapperSet.FillPattern;
            parentCaption.BlendMode = wrapperSet.BlendMode;
            parentCaption.SoftMask = wrapperSet.FormatMethod;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits BeginPatternTile carrying only the pattern, CTM and soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GeneratePackage(GraphicPattern reasonSet, PdfRenderingGraphicsState wrapperSet) {
            parentCaption = AttachPage(PdfRenderCommand.BeginPatternTile);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = reasonSet;
            parentCaption.CTM.UpdateFrom(wrapperSet.CTM);
            parentCaption.SoftMask = wrapperSet.FormatMethod;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits EndPatternTile with a newly constructed PdfMatrix replacing the node's CTM object,
        /// since no graphics state is passed in. Later UpdateFrom calls then write into that new
        /// matrix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddVector(GraphicPattern reasonSet) {
            parentCaption = AttachPage(PdfRenderCommand.EndPatternTile);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = reasonSet;
            parentCaption.CTM = new PdfMatrix();
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits RenderPattern whose DisplayItem is a two-element array: the path, then the stroke
        /// pattern when containerHeader is true or the fill pattern otherwise. The same switch sets
        /// Flags to 8 or 0 and chooses stroke or fill alpha.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatOutline(ExtensibleGraphicPath reasonSet, PdfRenderingGraphicsState wrapperSet, PdfMatrix queryID, bool containerHeader) {
            parentCaption = AttachPage(PdfRenderCommand.RenderPattern);
            parentCaption.DisplayItem = new object[2] {
                reasonSet,
                (!containerHeader) ? wrapperSet.FillPattern : wrapperSet.StrokePattern
            };
            parentCaption.CTM.UpdateFrom(wrapperSet.CTM);
            parentCaption.Flags = (uint)(containerHeader ? 8 : 0);
            parentCaption.Alpha = (containerHeader ? wrapperSet.StrokeAlpha : wrapperSet.FillAlpha);
            parentCaption.SoftMask = wrapperSet.FormatMethod;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits BeginSoftMask only when the state's FormatMethod is non-null; otherwise nothing is
        /// sent. DisplayItem pairs the mask with the double array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterMethod(double[] reasonSet, PdfRenderingGraphicsState wrapperSet) {
            if (wrapperSet.FormatMethod != null) {
                parentCaption = AttachPage(PdfRenderCommand.BeginSoftMask);
                parentCaption.Flags = 0u;
                parentCaption.DisplayItem = new object[2] {
                    wrapperSet.FormatMethod,
                    reasonSet
                };
                parentCaption.SoftMask = wrapperSet.FormatMethod;
                parentCaption.CTM.UpdateFrom(wrapperSet.CTM);
                currentCaption.ReplaceEmulator(parentCaption, nodeSet);
            }
        }

        /// <summary>
        /// Uses the same non-null check as RegisterMethod. A begin and end for one state are
        /// therefore both sent or both skipped, as long as FormatMethod does not change between
        /// them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateView(PdfRenderingGraphicsState reasonSet) {
            if (reasonSet.FormatMethod != null) {
                parentCaption = AttachPage(PdfRenderCommand.EndSoftMask);
                parentCaption.Flags = 0u;
                parentCaption.DisplayItem = reasonSet.FormatMethod;
                parentCaption.SoftMask = reasonSet.FormatMethod;
                parentCaption.CTM.UpdateFrom(reasonSet.CTM);
                currentCaption.ReplaceEmulator(parentCaption, nodeSet);
            }
        }

        /// <summary>
        /// Unlike the begin and end pair, SetSoftMask is sent even when FormatMethod is null,
        /// carrying null as both DisplayItem and SoftMask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintMenu(PdfRenderingGraphicsState reasonSet) {
            parentCaption = AttachPage(PdfRenderCommand.SetSoftMask);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = reasonSet.FormatMethod;
            parentCaption.SoftMask = reasonSet.FormatMethod;
            parentCaption.CTM.UpdateFrom(reasonSet.CTM);
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits BeginTransparencyGroup. DisplayItem holds the group, then wrapperSet, then
        /// reasonSet: the reverse of the parameter order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertBookmark(double[] reasonSet, double[] wrapperSet, PdfRenderingGraphicsState queryID, PdfTransparencyGroup containerHeader) {
            parentCaption = AttachPage(PdfRenderCommand.BeginTransparencyGroup);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = new object[3] {
                containerHeader,
                wrapperSet,
                reasonSet
            };
            parentCaption.CTM.UpdateFrom(queryID.CTM);
            parentCaption.Alpha = queryID.FillAlpha;
            parentCaption.BlendMode = queryID.BlendMode;
            parentCaption.SoftMask = queryID.FormatMethod;
            // The node has already captured the state's fill alpha, blend mode and soft mask. The
            // state itself is now reset to alpha 1, Normal blending and no soft mask, so later
            // nodes built from this state see the reset values while this node keeps the
            // originals.
            queryID.FillAlpha = 1.0;
            queryID.StrokeAlpha = 1.0;
            queryID.BlendMode = PdfBlendMode.Normal;
            queryID.FormatMethod = null;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Emits EndTransparencyGroup with a newly constructed matrix as CTM, plus the alpha, blend
        /// mode and soft mask read from the state given here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearTemplate(PdfRenderingGraphicsState reasonSet, PdfTransparencyGroup wrapperSet) {
            parentCaption = AttachPage(PdfRenderCommand.EndTransparencyGroup);
            parentCaption.Flags = 0u;
            parentCaption.DisplayItem = wrapperSet;
            parentCaption.CTM = new PdfMatrix();
            parentCaption.Alpha = reasonSet.FillAlpha;
            parentCaption.BlendMode = reasonSet.BlendMode;
            parentCaption.SoftMask = reasonSet.FormatMethod;
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }

        /// <summary>
        /// Replaces the shared node with a new ParseComplete node before sending it, so none of the
        /// fields set by earlier calls travel with it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractOptions() {
            parentCaption = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            currentCaption.ReplaceEmulator(parentCaption, nodeSet);
        }
    }
}
