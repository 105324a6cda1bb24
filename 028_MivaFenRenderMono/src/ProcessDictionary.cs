/*
 * Turns drawing operations into render nodes and passes each one to a PdfTileRenderer. Each
 * override picks a PdfRenderCommand through BuildComponent, which stamps it onto the single shared
 * node colorDisposed. The override then copies the parts of PdfRenderingGraphicsState that the
 * command needs, packs command-specific bits into Flags, and hands the node and the settings to
 * the renderer's OrderConnection. The same node object is refilled on every call, so any field a
 * method does not assign keeps whatever the previous command left in it. Some methods also change
 * the state they receive: clip commands raise ClipDepth, and beginning a transparency group resets
 * alpha, blend mode and soft mask.
 */
using System;
using System.Linq;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class ProcessDictionary : ResourceStream
    {
        /// <summary>
        /// Kept unchanged and passed along with every node sent to the renderer.
        /// </summary>
        private PdfRendererSettings settings;
        /// <summary>
        /// Receives every node this class builds; the DeleteCommand property also exposes it to
        /// callers.
        /// </summary>
        private PdfTileRenderer renderer;

        internal ProcessDictionary(PdfTileRenderer renderer, PdfRendererSettings settings)
        {
            this.renderer = renderer;
            this.settings = settings;

            // The constructor writes into colorDisposed, so the inherited node must already exist
            // at this point. The stroke context created here is later reset in place by each
            // stroke or stroke-clip command rather than replaced.
            colorDisposed.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
        }

        internal PdfTileRenderer DeleteCommand
        {
            get
            {
                return renderer;
            }
        }

        /// <summary>
        /// Allocates nothing: it sets Command on the current shared node and returns that same
        /// object, so assigning the result back to colorDisposed keeps the same instance. Because
        /// the method is virtual, a subclass can supply a different node.
        /// </summary>
        internal virtual PdfRenderNode BuildComponent(PdfRenderCommand command)
        {
            this.colorDisposed.Command = command;

            return this.colorDisposed;
        }

        /// <summary>
        /// EditorBrowsable Never hides these members from IntelliSense listings; it does not change
        /// their accessibility.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployIcon(PdfRenderingGraphicsState state)
        {
            // Save and restore send the same payload and differ only in the command. They carry
            // the stroke-side colour space, colour, alpha and pattern, the blend mode, soft mask
            // and CTM, with state.RebuildAspect as the display item; fill-side values are not
            // carried.
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.SaveGraphicsState);

            // Flags is cleared because the shared node may still hold bits set by the previous
            // command.
            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = state.RebuildAspect;
            this.colorDisposed.CTM.UpdateFrom(state.CTM);
            this.colorDisposed.ColorSpace = state.StrokeColorSpace;
            this.colorDisposed.Color = state.StrokeColor;
            this.colorDisposed.Alpha = state.StrokeAlpha;
            this.colorDisposed.Pattern = state.StrokePattern;
            this.colorDisposed.BlendMode = state.BlendMode;
            this.colorDisposed.SoftMask = state.DeleteClient;

            this.renderer.OrderConnection(this.colorDisposed, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertStore(PdfRenderingGraphicsState state)
        {
            // Mirrors DeployIcon field for field, so a field added to one should be added to the
            // other.
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.RestoreGraphicsState);

            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = state.RebuildAspect;
            this.colorDisposed.CTM.UpdateFrom(state.CTM);
            this.colorDisposed.ColorSpace = state.StrokeColorSpace;
            this.colorDisposed.Color = state.StrokeColor;
            this.colorDisposed.Alpha = state.StrokeAlpha;
            this.colorDisposed.Pattern = state.StrokePattern;
            this.colorDisposed.BlendMode = state.BlendMode;
            this.colorDisposed.SoftMask = state.DeleteClient;

            this.renderer.OrderConnection(this.colorDisposed, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveAddin(PdfRenderingGraphicsState state)
        {
            // Only the CTM and BlendMode are refreshed, so colour, alpha, soft mask and display
            // item stay as the previous command left them.
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.SetBlendMode);

            this.colorDisposed.Flags = 0;

            this.colorDisposed.CTM.UpdateFrom(state.CTM);
            this.colorDisposed.BlendMode = state.BlendMode;

            this.renderer.OrderConnection(this.colorDisposed, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.StrokePath);

            this.colorDisposed.Flags = 0;

            // The path writes its bounds straight into the node's four box fields through ref
            // parameters; at this point they are in the path's own coordinate space.
            path.InsertStore(ref this.colorDisposed.LLX, ref this.colorDisposed.LLY, ref this.colorDisposed.URX, ref this.colorDisposed.URY);

            // Widening by half the line width before the CTM is applied makes the box cover the
            // stroke's thickness in user space. For bounds 0,0 to 10,5 with LineWidth 2, halfWidth
            // is 1 and the box becomes -1,-1 to 11,6, and only then is it transformed.
            double halfWidth = state.LineWidth / 2.0;

            this.colorDisposed.LLX -= halfWidth;
            this.colorDisposed.LLY -= halfWidth;
            this.colorDisposed.URX += halfWidth;
            this.colorDisposed.URY += halfWidth;

            double x1;
            double x2;

            double y1;
            double y2;

            double x3;
            double x4;

            double y3;
            double y4;

            state.CTM.TransformPoint(this.colorDisposed.LLX, this.colorDisposed.LLY, out x1, out y1);
            state.CTM.TransformPoint(this.colorDisposed.URX, this.colorDisposed.URY, out x2, out y2);
            state.CTM.TransformPoint(this.colorDisposed.LLX, this.colorDisposed.URY, out x3, out y3);
            state.CTM.TransformPoint(this.colorDisposed.URX, this.colorDisposed.LLY, out x4, out y4);

            // All four corners are transformed. Min and max put them back in order when
            // the CTM flips an axis, so LL stays below and left of UR.
            this.colorDisposed.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.colorDisposed.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));

            this.colorDisposed.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.colorDisposed.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            this.colorDisposed.DisplayItem = path;
            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            // For a stroke only bit 0 (value 1) of Flags is used, and it records the caller's
            // flag.
            if (flag)
            {
                this.colorDisposed.Flags = 1;
            }

            this.colorDisposed.ColorSpace = state.StrokeColorSpace;
            this.colorDisposed.Color = state.StrokeColor;
            this.colorDisposed.Alpha = state.StrokeAlpha;
            this.colorDisposed.Pattern = state.StrokePattern;

            // StrokeCtx lives on across strokes, so its Beg and Seg arrays are zeroed in place and
            // the counters Sn and Bn, the dash toggle, Offset and Phase are reset. The dash
            // pattern and phase come fresh from the state, and without the reset one stroke's
            // leftover entries would carry into the next.
            Array.Clear(this.colorDisposed.StrokeCtx.Beg, 0, this.colorDisposed.StrokeCtx.Beg.Length);
            Array.Clear(this.colorDisposed.StrokeCtx.Seg, 0, this.colorDisposed.StrokeCtx.Seg.Length);

            this.colorDisposed.StrokeCtx.LineJoin = state.LineJoin;
            this.colorDisposed.StrokeCtx.LineCap = state.LineCap;

            this.colorDisposed.StrokeCtx.LineWidth = state.LineWidth;

            this.colorDisposed.StrokeCtx.MiterLimit = state.MiterLimit;

            this.colorDisposed.StrokeCtx.Sn = 0;
            this.colorDisposed.StrokeCtx.Bn = 0;

            this.colorDisposed.StrokeCtx.IsDot = false;
            this.colorDisposed.StrokeCtx.DashPattern = state.DashPattern;
            this.colorDisposed.StrokeCtx.DashPhase = state.DashPhase;

            this.colorDisposed.StrokeCtx.Toggle = false;

            this.colorDisposed.StrokeCtx.Offset = 0;

            this.colorDisposed.StrokeCtx.Phase = 0.0;

            this.colorDisposed.BlendMode = state.BlendMode;
            this.colorDisposed.SoftMask = state.DeleteClient;

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.FillPath);
            this.colorDisposed.Flags = 0;

            // Same bounding steps as StrokePath but without the half-width widening, since a fill
            // covers only the path's own area.
            path.InsertStore(ref this.colorDisposed.LLX, ref this.colorDisposed.LLY, ref this.colorDisposed.URX, ref this.colorDisposed.URY);

            double x1;
            double x2;

            double y1;
            double y2;

            double x3;
            double x4;

            double y3;
            double y4;

            state.CTM.TransformPoint(this.colorDisposed.LLX, this.colorDisposed.LLY, out x1, out y1);
            state.CTM.TransformPoint(this.colorDisposed.URX, this.colorDisposed.URY, out x2, out y2);
            state.CTM.TransformPoint(this.colorDisposed.LLX, this.colorDisposed.URY, out x3, out y3);
            state.CTM.TransformPoint(this.colorDisposed.URX, this.colorDisposed.LLY, out x4, out y4);

            this.colorDisposed.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.colorDisposed.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));

            this.colorDisposed.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.colorDisposed.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            this.colorDisposed.DisplayItem = path;
            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            this.colorDisposed.ColorSpace = state.FillColorSpace;
            this.colorDisposed.Color = state.FillColor;
            this.colorDisposed.Alpha = state.FillAlpha;
            this.colorDisposed.Pattern = state.FillPattern;

            this.colorDisposed.BlendMode = state.BlendMode;
            this.colorDisposed.SoftMask = state.DeleteClient;

            // Flags is rebuilt from zero: value 1 for flag and value 2 for the even-odd rule,
            // while nonzero winding leaves bit 1 clear. With flag true and even-odd the result is
            // 3.
            this.colorDisposed.Flags = 0;

            if (flag)
            {
                this.colorDisposed.Flags++;
            }

            if (fillMode == MivaFen.Graphics.PdfFillMode.EvenOddRule)
            {
                this.colorDisposed.Flags += 2;
            }

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            // Each clip path raises ClipDepth on the caller's state before the node is sent;
            // nothing in this class lowers it again.
            state.ClipDepth = state.ClipDepth + 1;

            this.colorDisposed = this.BuildComponent(PdfRenderCommand.ClipPath);

            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = path;
            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            this.colorDisposed.ColorSpace = state.FillColorSpace;
            this.colorDisposed.Color = state.FillColor;
            this.colorDisposed.Alpha = state.FillAlpha;

            this.colorDisposed.BlendMode = state.BlendMode;
            this.colorDisposed.SoftMask = state.DeleteClient;

            this.colorDisposed.Flags = 0;

            // Clip flags use the same 2 for even-odd and 1 for flag as fills. Only when flag is
            // set does the low byte of PrintView go into the top byte. For example, PrintView
            // 0x1A3 with even-odd gives (0xA3 << 24) + 1 + 2 = 0xA3000003.
            if (fillMode == PdfFillMode.EvenOddRule)
            {
                this.colorDisposed.Flags += 2;
            }

            if (flag)
            {
                this.colorDisposed.Flags++;

                // The mask keeps only eight bits, so after the shift they occupy exactly bits 24
                // to 31 and cannot disturb the low bits used for 1 and 2.
                var printView = (uint)(state.PrintView & 0xFF);

                this.colorDisposed.Flags += (printView << 24);
            }

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintAction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // The stroke-based clip also raises ClipDepth. It carries the stroke colour and a
            // freshly reset StrokeCtx, as StrokePath does, but computes no bounds and sets no flag
            // bits.
            state.ClipDepth = state.ClipDepth + 1;

            this.colorDisposed = this.BuildComponent(PdfRenderCommand.ClipStrokePath);

            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = path;
            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            this.colorDisposed.ColorSpace = state.StrokeColorSpace;
            this.colorDisposed.Color = state.StrokeColor;
            this.colorDisposed.Alpha = state.StrokeAlpha;

            // Same in-place reset as in PublishMenuItem; keep the two sequences in step.
            Array.Clear(this.colorDisposed.StrokeCtx.Beg, 0, this.colorDisposed.StrokeCtx.Beg.Length);
            Array.Clear(this.colorDisposed.StrokeCtx.Seg, 0, this.colorDisposed.StrokeCtx.Seg.Length);

            this.colorDisposed.StrokeCtx.LineJoin = state.LineJoin;
            this.colorDisposed.StrokeCtx.LineCap = state.LineCap;

            this.colorDisposed.StrokeCtx.LineWidth = state.LineWidth;

            this.colorDisposed.StrokeCtx.MiterLimit = state.MiterLimit;

            this.colorDisposed.StrokeCtx.Sn = 0;
            this.colorDisposed.StrokeCtx.Bn = 0;

            this.colorDisposed.StrokeCtx.IsDot = false;
            this.colorDisposed.StrokeCtx.DashPattern = state.DashPattern;
            this.colorDisposed.StrokeCtx.DashPhase = state.DashPhase;

            this.colorDisposed.StrokeCtx.Toggle = false;

            this.colorDisposed.StrokeCtx.Offset = 0;

            this.colorDisposed.StrokeCtx.Phase = 0.0;

            this.colorDisposed.BlendMode = state.BlendMode;
            this.colorDisposed.SoftMask = state.DeleteClient;

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveAssembly(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool isStroke)
        {
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.FillShading);
            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = shading;
            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            // isStroke decides whether stroke or fill alpha applies. No colour or colour space is
            // set because the shading object itself is the display item.
            this.colorDisposed.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;

            this.colorDisposed.BlendMode = state.BlendMode;
            this.colorDisposed.SoftMask = state.DeleteClient;

            // A set flag adds value 4 (bit 2) to Flags, which was cleared just before.
            if (flag)
            {
                this.colorDisposed.Flags += 4;
            }

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindControl(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.FillImage);
            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = image;
            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            this.colorDisposed.Alpha = state.FillAlpha;

            this.colorDisposed.BlendMode = state.BlendMode;
            this.colorDisposed.SoftMask = state.DeleteClient;

            // ORed onto the zero set above, so FillImage nodes always carry exactly 0x10.
            this.colorDisposed.Flags |= 0x10;

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterSolution(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Unlike FillImage, the mask node carries the fill colour space, colour and pattern,
            // and it sets no flag bits.
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.FillImageMask);
            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = image;
            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            this.colorDisposed.ColorSpace = state.FillColorSpace;
            this.colorDisposed.Color = state.FillColor;
            this.colorDisposed.Alpha = state.FillAlpha;
            this.colorDisposed.Pattern = state.FillPattern;

            this.colorDisposed.BlendMode = state.BlendMode;
            this.colorDisposed.SoftMask = state.DeleteClient;

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void LoadAspect(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Opening a pattern tile records only the pattern, CTM and soft mask; no alpha, colour
            // or blend mode is assigned.
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.BeginPatternTile);
            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = pattern;

            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            this.colorDisposed.SoftMask = state.DeleteClient;

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitBookmark(GraphicPattern pattern)
        {
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.EndPatternTile);
            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = pattern;

            // EndPatternTile receives no state, so the node's CTM is replaced with a new PdfMatrix
            // object instead of being refreshed from a state CTM.
            this.colorDisposed.CTM = new PdfMatrix();

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanPartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.RenderPattern);

            // A two-element display item: index 0 is the path and index 1 is the stroke or fill
            // pattern chosen by isStroke. Consumers must read it in this order.
            this.colorDisposed.DisplayItem = new object[]
            {
                path,
                isStroke ? state.StrokePattern : state.FillPattern
            };

            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            // Flags is assigned outright here, 8 for stroke and 0 for fill, so no earlier reset is
            // needed.
            this.colorDisposed.Flags = (uint)(isStroke ? 8 : 0);
            this.colorDisposed.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
            this.colorDisposed.SoftMask = state.DeleteClient;

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckDrive(double[] values, PdfRenderingGraphicsState state)
        {
            // With no soft mask on the state nothing reaches the renderer. Otherwise the display
            // item holds the mask at index 0 and values at index 1.
            if (state.DeleteClient != null)
            {
                this.colorDisposed = this.BuildComponent(PdfRenderCommand.BeginSoftMask);

                this.colorDisposed.Flags = 0;

                this.colorDisposed.DisplayItem = new object[]
                {
                    state.DeleteClient,
                    values
                };

                this.colorDisposed.SoftMask = state.DeleteClient;

                this.colorDisposed.CTM.UpdateFrom(state.CTM);

                this.renderer.OrderConnection(this.colorDisposed, this.settings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectPane(PdfRenderingGraphicsState state)
        {
            // Uses the same null check as UncheckDrive, so an end node is emitted only while a
            // mask is set.
            if (state.DeleteClient != null)
            {
                this.colorDisposed = this.BuildComponent(PdfRenderCommand.EndSoftMask);

                this.colorDisposed.Flags = 0;

                this.colorDisposed.DisplayItem = state.DeleteClient;

                this.colorDisposed.SoftMask = state.DeleteClient;

                this.colorDisposed.CTM.UpdateFrom(state.CTM);

                this.renderer.OrderConnection(this.colorDisposed, this.settings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteNetwork(PdfRenderingGraphicsState state)
        {
            // No null check here: a null mask is sent as both the display item and SoftMask.
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.SetSoftMask);

            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = state.DeleteClient;

            this.colorDisposed.SoftMask = state.DeleteClient;

            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Uncheck(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.BeginTransparencyGroup);

            this.colorDisposed.Flags = 0;

            // The array holds group, secondValues, firstValues, which is the reverse of the
            // parameter order for the two value arrays. Index 1 is secondValues.
            this.colorDisposed.DisplayItem = new object[]
            {
                group,
                secondValues,
                firstValues
            };

            this.colorDisposed.CTM.UpdateFrom(state.CTM);

            this.colorDisposed.Alpha = state.FillAlpha;

            this.colorDisposed.BlendMode = state.BlendMode;

            this.colorDisposed.SoftMask = state.DeleteClient;

            // The node has already captured the group's alpha, blend mode and mask. Resetting the
            // state afterwards to opaque, Normal and no mask means content inside the group is
            // emitted without them, and reversing the two steps would put the neutral values on
            // the node.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;

            state.BlendMode = PdfBlendMode.Normal;

            state.DeleteClient = null;

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisableMenu(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.colorDisposed = this.BuildComponent(PdfRenderCommand.EndTransparencyGroup);

            this.colorDisposed.Flags = 0;

            this.colorDisposed.DisplayItem = group;

            // As in ExitBookmark, the CTM is replaced by a new PdfMatrix object rather than taken
            // from the state.
            this.colorDisposed.CTM = new PdfMatrix();

            // Alpha, blend mode and mask are read from the state as it stands now. If nothing
            // between begin and end changed them, these are the values Uncheck set: 1.0, Normal
            // and null.
            this.colorDisposed.Alpha = state.FillAlpha;

            this.colorDisposed.BlendMode = state.BlendMode;

            this.colorDisposed.SoftMask = state.DeleteClient;

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveSymbol()
        {
            // Skips BuildComponent and replaces the shared node with a new ParseComplete node, so
            // later BuildComponent calls act on this new instance.
            this.colorDisposed = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            this.renderer.OrderConnection(this.colorDisposed, this.settings);
        }
    }
}
