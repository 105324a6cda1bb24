/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. containerCount is the head of the list and lastValues its tail. Each override builds one
 * node tagged with a PdfRenderCommand, copies into it the parts of the graphics state that the
 * command needs, and appends it at the tail. Because nodes are appended in call order, the list
 * replays the operations in the order they were issued, ending with ParseComplete. A few calls
 * also change the passed state, such as clip depth or the values reset when a transparency group
 * starts.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
namespace MivaFen.Render.Win {
    internal class ResourceLayout: ConnectionSet {
        internal ResourceLayout(PdfRenderNode firstNode) {
            // A null first node is replaced by a node with command None, so the head is never null
            // and appends never need a special case. The tail starts at the head.
            containerCount = (firstNode != null)? firstNode: new PdfRenderNode(PdfRenderCommand.None);
            lastValues = containerCount;
        }
        /// <summary>
        /// Records a SaveGraphicsState node holding the stroke color values, blend mode and soft
        /// mask in effect. The CTM is copied into a new PdfMatrix, so later changes to the state's
        /// CTM do not change the recorded one.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CopyComponent(PdfRenderingGraphicsState state) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.RegisterCondition;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// Records RestoreGraphicsState with the same set of values as a save, taken from the state
        /// as it is when this is called.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReduceAssistant(PdfRenderingGraphicsState state) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.RegisterCondition;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// A blend-mode change records only the CTM and the new blend mode; no color or mask is
        /// stored.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RebuildNetwork(PdfRenderingGraphicsState state) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// Records a stroke whose box in device space is found from the path's bounds. The bounds
        /// are first widened by half the line width, then both corners are transformed and
        /// reordered with Min and Max. For example, bounds of (0,0)–(10,10) at width 2 become
        /// (−1,−1)–(11,11) before transforming. If the CTM flips y, the lower corner maps above the
        /// upper one, and Min and Max swap them back.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SearchVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
            path.Register(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            double halfWidth = state.LineWidth / 2.0;
            node.LLX -= halfWidth;
            node.LLY -= halfWidth;
            node.URX += halfWidth;
            node.URY += halfWidth;
            double x1;
            double y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = Math.Min(x1, x2);
            node.LLY = Math.Min(y1, y2);
            node.URX = Math.Max(x1, x2);
            node.URY = Math.Max(y1, y2);
            node.DisplayItem = path.OrderGroup();
            node.CTM = new PdfMatrix(state.CTM);
            // Bit 0 marks a flagged stroke. The stroke context copies the state's join, cap,
            // width, miter limit and dash values, and its remaining fields start at zero or false.
            if (flagged) {
                node.Flags = 1;
            }
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = state.LineJoin;
            node.StrokeCtx.LineCap = state.LineCap;
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = state.DashPattern;
            node.StrokeCtx.DashPhase = state.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0.0;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// Records a fill whose box is the path's bounds transformed through the CTM, without the
        /// widening used for strokes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FindRegistry(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            path.Register(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            double x1;
            double y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = Math.Min(x1, x2);
            node.LLY = Math.Min(y1, y2);
            node.URX = Math.Max(x1, x2);
            node.URY = Math.Max(y1, y2);
            node.DisplayItem = path.OrderGroup();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            // In Flags, bit 0 means flagged and bit 1 means nonzero winding, so a flagged winding
            // fill gives 3 and an unflagged even-odd fill gives 0.
            node.Flags = 0;
            if (flagged) {
                node.Flags++;
            }
            if (fillMode == PdfFillMode.Winding) {
                node.Flags += 2;
            }
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// Records a clip and raises state.ClipDepth by one on the state that the caller passed in.
        /// Bit 1 of Flags means winding and bit 0 means flagged. When flagged, the low 8 bits of
        /// DisposeConnection go into bits 24–31; for example, a value of 5 with even-odd fill gives
        /// 0x05000001.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ToggleMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged) {
            state.ClipDepth = state.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.OrderGroup();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            node.Flags = 0;
            if (fillMode == PdfFillMode.Winding) {
                node.Flags += 2;
            }
            if (flagged) {
                node.Flags++;
                uint highBits = (uint)(state.DisposeConnection & 255);
                node.Flags += highBits << 24;
            }
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// Records a clip by the stroke outline, also raising ClipDepth. It takes stroke colors and
        /// a fresh stroke context built from the same state fields that a stroke uses.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UnregisterWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) {
            state.ClipDepth = state.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.OrderGroup();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = state.LineJoin;
            node.StrokeCtx.LineCap = state.LineCap;
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = state.DashPattern;
            node.StrokeCtx.DashPhase = state.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0.0;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// Records a shading fill. Its alpha comes from the stroke or the fill side according to
        /// useStroke, and a flagged call adds 4 to Flags.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateAddin(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStroke) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = (useStroke)? state.StrokeAlpha: state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            if (flagged) {
                node.Flags += 4;
            }
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// Records an image draw with fill alpha and bit 4 (value 16) set in Flags; no color or
        /// pattern is stored.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FindMenu(GraphicImage image, PdfRenderingGraphicsState state) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            node.Flags |= 16;
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// Records an image mask, which stores the fill color space, color and pattern because the
        /// mask is painted with them.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void IncreaseDockingPane(GraphicImage image, PdfRenderingGraphicsState state) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// Pattern tiles are bracketed by a begin node, holding the state's CTM and soft mask, and
        /// an end node.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CloneToolbar(GraphicPattern pattern, PdfRenderingGraphicsState state) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.ShowDisk;
            lastValues.Next = node;
            lastValues = node;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void OrderGroup(GraphicPattern pattern) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix();
            lastValues.Next = node;
            lastValues = node;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildProcess(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            node.DisplayItem = new object[] {
                path.OrderGroup(),
                (useStroke)? state.StrokePattern: state.FillPattern
            };
            node.CTM = new PdfMatrix(state.CTM);
            node.Flags = (useStroke)? (uint) 8: (uint) 0;
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = (useStroke)? state.StrokeAlpha: state.FillAlpha;
            node.SoftMask = state.ShowDisk;
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// A begin node is appended only while the state has a soft mask, in which case the mask
        /// and values are stored together. With no soft mask nothing is recorded.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FormatDialog(double[] values, PdfRenderingGraphicsState state) {
            if (state.ShowDisk != null) {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                node.DisplayItem = new object[] {
                    state.ShowDisk,
                    values
                };
                node.SoftMask = state.ShowDisk;
                node.CTM = new PdfMatrix(state.CTM);
                lastValues.Next = node;
                lastValues = node;
            }
        }
        /// <summary>
        /// Like the begin call, this appends an end node only when a soft mask is set, so begin and
        /// end nodes appear only when one is present.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BatchBuildFile(PdfRenderingGraphicsState state) {
            if (state.ShowDisk != null) {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.ShowDisk;
                node.SoftMask = state.ShowDisk;
                node.CTM = new PdfMatrix(state.CTM);
                lastValues.Next = node;
                lastValues = node;
            }
        }
        /// <summary>
        /// Unlike the begin and end calls, this always appends a node, even when state.ShowDisk is
        /// null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildFunction(PdfRenderingGraphicsState state) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.ShowDisk;
            node.SoftMask = state.ShowDisk;
            node.CTM = new PdfMatrix(state.CTM);
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// The group node stores the display array in the order group, secondValues, firstValues,
        /// the reverse of the parameter order for the two arrays.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ViewAddin(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            node.DisplayItem = new object[] {
                group,
                secondValues,
                firstValues
            };
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            lastValues.Next = node;
            lastValues = node;
            // The reset comes after the node captures the outer alpha, blend mode and soft mask.
            // Nodes recorded afterwards see alpha 1, Normal blending and no soft mask.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.ShowDisk = null;
        }
        /// <summary>
        /// Records the end of a group with a default PdfMatrix and the state's alpha, blend and
        /// soft mask as they are at this call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CleanDatabase(PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ShowDisk;
            lastValues.Next = node;
            lastValues = node;
        }
        /// <summary>
        /// Appends the ParseComplete node that ends the recorded list.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FormatRegistry() {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            lastValues.Next = node;
            lastValues = node;
        }
    }
}
