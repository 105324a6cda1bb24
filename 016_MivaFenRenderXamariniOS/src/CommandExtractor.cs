/*
 * Turns drawing callbacks into render nodes and hands each one straight to a PdfTileRenderer,
 * along with the settings given at construction. Every handler method gets the single shared node
 * through CreateCommand, which only stamps a new command kind on it. The method then copies the
 * graphics-state fields it needs and calls ProcessCommand. Because the same node object is reused,
 * any field a method does not assign keeps the value the previous command left. Flags carries
 * per-command bit options, and some methods change the state object passed to them.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Inherits the shared node and the root node from ICommandHandler; the base constructor has
    /// already created m_nodeCommand with a fresh PdfMatrix before this class's constructor body
    /// runs.
    /// </summary>
    internal class CommandExtractor : ICommandHandler
    {
        /// <summary>
        /// Receives every node built here; it is set once in the constructor.
        /// </summary>
        private PdfTileRenderer  m_renderer;
        /// <summary>
        /// Passed unchanged with every ProcessCommand call.
        /// </summary>
        private PdfRendererSettings  m_rendererSettings;
        
        internal CommandExtractor (PdfTileRenderer renderer, PdfRendererSettings settings)
        {
            m_renderer = renderer;
            m_rendererSettings = settings;
            // This works because the base constructor has already allocated m_nodeCommand. The
            // stroke context is created once, and stroke commands clear and refill its arrays in
            // place instead of reallocating them.
            m_nodeCommand.StrokeCtx = new StrokeContext ();
        }

        internal PdfTileRenderer Renderer
        {
            get
            {
                return m_renderer;
            }
        }

        /// <summary>
        /// Returns the existing shared node with only its Command changed, so no node is allocated
        /// per callback; an override that returns a different node would receive all the
        /// assignments that follow each call.
        /// </summary>
        internal virtual PdfRenderNode CreateCommand (PdfRenderCommand command)
        {
            m_nodeCommand.Command = command;
            return m_nodeCommand;
        }

        #region ICommandHandler Members

        /// <summary>
        /// Copies clip path, transform, blend mode, clip mask and only the stroke side of the
        /// colour state (colour space, colour, alpha, pattern); fill colour is not sent.
        /// </summary>
        [EditorBrowsable (EditorBrowsableState.Never)]
        internal override void  SaveGraphicsState (PdfRenderingGraphicsState state)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.SaveGraphicsState);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = state.ClipPath;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_nodeCommand.ColorSpace = state.StrokeColorSpace;
            m_nodeCommand.Color = state.StrokeColor;
            m_nodeCommand.Alpha = state.StrokeAlpha;
            m_nodeCommand.Pattern = state.StrokePattern;
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        /// <summary>
        /// Sends the same field set as SaveGraphicsState under the restore command kind.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  RestoreGraphicsState (PdfRenderingGraphicsState state)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.RestoreGraphicsState);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = state.ClipPath;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_nodeCommand.ColorSpace = state.StrokeColorSpace;
            m_nodeCommand.Color = state.StrokeColor;
            m_nodeCommand.Alpha = state.StrokeAlpha;
            m_nodeCommand.Pattern = state.StrokePattern;
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        /// <summary>
        /// Only Command, Flags, CTM and BlendMode are set; Data, colour and mask fields still hold
        /// whatever the previous command left on the shared node.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  SetBlendMode (PdfRenderingGraphicsState state)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.SetBlendMode);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_nodeCommand.BlendMode = state.BlendMode;
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  StrokePath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool stroking)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.StrokePath);
            m_nodeCommand.Flags = 0;
            path.GetBounds (ref m_nodeCommand.LLX, ref m_nodeCommand.LLY, ref m_nodeCommand.URX, ref m_nodeCommand.URY);
            // Each side is padded by half the line width. For path bounds (10, 10)-(50, 20) and
            // LineWidth 4, the box becomes (8, 8)-(52, 22) before the corner transform.
            double lineWidth = state.LineWidth / 2;
            m_nodeCommand.LLX -= lineWidth;
            m_nodeCommand.LLY -= lineWidth;
            m_nodeCommand.URX += lineWidth;
            m_nodeCommand.URY += lineWidth;
            
            // All four corners are mapped, so under rotation or skew the box still covers the
            // whole rectangle.
            double[] bounds = { m_nodeCommand.LLX, m_nodeCommand.LLY, m_nodeCommand.URX, m_nodeCommand.URY };
            MemoryType.NavigateTemplate (state.CTM, bounds);
            m_nodeCommand.LLX = bounds[0];
            m_nodeCommand.LLY = bounds[1];
            m_nodeCommand.URX = bounds[2];
            m_nodeCommand.URY = bounds[3];
                        
            m_nodeCommand.Data = path;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            // Flags becomes 1 when stroking and otherwise stays 0 from above.
            if (stroking)
                m_nodeCommand.Flags = 1;
            
            m_nodeCommand.ColorSpace = state.StrokeColorSpace;
            m_nodeCommand.Color = state.StrokeColor;
            m_nodeCommand.Alpha = state.StrokeAlpha;
            m_nodeCommand.Pattern = state.StrokePattern;
                        
            // Beg and Seg are zeroed in place because the stroke context belongs to the shared
            // node and still holds data from the previous stroke.
            Array.Clear (m_nodeCommand.StrokeCtx.Beg, 0, m_nodeCommand.StrokeCtx.Beg.Length);
            Array.Clear (m_nodeCommand.StrokeCtx.Seg, 0, m_nodeCommand.StrokeCtx.Seg.Length);
            
            m_nodeCommand.StrokeCtx.LineJoin = state.LineJoin;
            m_nodeCommand.StrokeCtx.LineCap = state.LineCap;
            m_nodeCommand.StrokeCtx.LineWidth = state.LineWidth;
            m_nodeCommand.StrokeCtx.MiterLimit = state.MiterLimit;
            // Counters and dash progress (Sn, Bn, IsDot, Toggle, Offset, Phase) restart for every
            // path so nothing carries over from the previous stroke on the shared context.
            m_nodeCommand.StrokeCtx.Sn = 0;
            m_nodeCommand.StrokeCtx.Bn = 0;
            m_nodeCommand.StrokeCtx.IsDot = false;
            
            m_nodeCommand.StrokeCtx.DashPattern = state.DashPattern;
            m_nodeCommand.StrokeCtx.DashPhase = state.DashPhase;
            
            m_nodeCommand.StrokeCtx.Toggle = false;
            m_nodeCommand.StrokeCtx.Offset = 0;
            m_nodeCommand.StrokeCtx.Phase = 0;
            
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  FillPath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroking)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.FillPath);
            m_nodeCommand.Flags = 0;
            // Fill bounds use the path outline without line-width padding, then get the same
            // corner transform as strokes.
            path.GetBounds (ref m_nodeCommand.LLX, ref m_nodeCommand.LLY, ref m_nodeCommand.URX, ref m_nodeCommand.URY);
            
            // All four corners are mapped, so under rotation or skew the box still covers the
            // whole rectangle.
            double[] bounds = { m_nodeCommand.LLX, m_nodeCommand.LLY, m_nodeCommand.URX, m_nodeCommand.URY };
            MemoryType.NavigateTemplate (state.CTM, bounds);
            m_nodeCommand.LLX = bounds[0];
            m_nodeCommand.LLY = bounds[1];
            m_nodeCommand.URX = bounds[2];
            m_nodeCommand.URY = bounds[3];
            
            m_nodeCommand.Data = path;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_nodeCommand.ColorSpace = state.FillColorSpace;
            m_nodeCommand.Color = state.FillColor;
            m_nodeCommand.Alpha = state.FillAlpha;
            m_nodeCommand.Pattern = state.FillPattern;
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            
            // Value 1 marks stroking and value 2 marks even-odd fill; any other fill mode leaves 2
            // clear. A stroked even-odd fill gives Flags 3.
            m_nodeCommand.Flags = 0;
            if (stroking)
                m_nodeCommand.Flags += 1;
            
            if (fillMode == PdfFillMode.EvenOdd)
                m_nodeCommand.Flags += 2;

            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  ClipPath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool text)
        {
            // Clip depth is raised on the caller's state before the node is sent; nothing in this
            // class lowers it.
            state.ClipDepth ++;
            
            m_nodeCommand = CreateCommand (PdfRenderCommand.ClipPath);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = path;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_nodeCommand.ColorSpace = state.FillColorSpace;
            m_nodeCommand.Color = state.FillColor;
            m_nodeCommand.Alpha = state.FillAlpha;
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            m_nodeCommand.Flags = 0;
            
            if (fillMode == PdfFillMode.EvenOdd)
                m_nodeCommand.Flags += 2;
            
            // Text clips add 1 and put the low byte of the text rendering mode in bits 24-31. An
            // even-odd text clip with mode 7 gives 2 + 1 + (7 << 24) = 0x07000003.
            if (text)
            {
                m_nodeCommand.Flags += 1;
                uint ttype = (uint)state.Trendering & 0xFF;
                m_nodeCommand.Flags += (ttype << 24);
            }
            
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  ClipStrokePath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Unlike ClipPath, this takes the stroke colour settings, prepares a fresh stroke
            // context and sets no flag bits, so no fill mode is recorded.
            state.ClipDepth ++;
            
            m_nodeCommand = CreateCommand (PdfRenderCommand.ClipStrokePath);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = path;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_nodeCommand.ColorSpace = state.StrokeColorSpace;
            m_nodeCommand.Color = state.StrokeColor;
            m_nodeCommand.Alpha = state.StrokeAlpha;
            
            // Same reset as in StrokePath; the two blocks have to stay in step if the stroke
            // context gains fields.
            Array.Clear (m_nodeCommand.StrokeCtx.Beg, 0, m_nodeCommand.StrokeCtx.Beg.Length);
            Array.Clear (m_nodeCommand.StrokeCtx.Seg, 0, m_nodeCommand.StrokeCtx.Seg.Length);
            
            m_nodeCommand.StrokeCtx.LineJoin = state.LineJoin;
            m_nodeCommand.StrokeCtx.LineCap = state.LineCap;
            m_nodeCommand.StrokeCtx.LineWidth = state.LineWidth;
            m_nodeCommand.StrokeCtx.MiterLimit = state.MiterLimit;
            m_nodeCommand.StrokeCtx.Sn = 0;
            m_nodeCommand.StrokeCtx.Bn = 0;
            m_nodeCommand.StrokeCtx.IsDot = false;
            
            m_nodeCommand.StrokeCtx.DashPattern = state.DashPattern;
            m_nodeCommand.StrokeCtx.DashPhase = state.DashPhase;
            
            m_nodeCommand.StrokeCtx.Toggle = false;
            m_nodeCommand.StrokeCtx.Offset = 0;
            m_nodeCommand.StrokeCtx.Phase = 0;
            
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  FillShading (GraphicShading shading, PdfRenderingGraphicsState state, bool clipping, bool stroking)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.FillShading);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = shading;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            // Alpha comes from the stroke or fill side depending on stroking; no colour, colour
            // space or pattern is copied.
            m_nodeCommand.Alpha = stroking? state.StrokeAlpha : state.FillAlpha;
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            
            // Value 4 records the clipping argument.
            if (clipping)
                m_nodeCommand.Flags += 4;
            
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  FillImage (GraphicImage image, PdfRenderingGraphicsState state)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.FillImage);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = image;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_nodeCommand.Alpha = state.FillAlpha;
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            // Image nodes carry bit 0x10; FillImageMask leaves this bit clear.
            m_nodeCommand.Flags |= 0x10;
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  FillImageMask (GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Takes fill colour space, colour, alpha and pattern from the state, and leaves Flags
            // at 0.
            m_nodeCommand = CreateCommand (PdfRenderCommand.FillImageMask);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = image;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_nodeCommand.ColorSpace = state.FillColorSpace;
            m_nodeCommand.Color = state.FillColor;
            m_nodeCommand.Alpha = state.FillAlpha;
            m_nodeCommand.Pattern = state.FillPattern;
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  BeginPatternTile (GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Only Data, CTM and the clip mask are refreshed; alpha and blend mode stay as the
            // previous command left them.
            m_nodeCommand = CreateCommand (PdfRenderCommand.BeginPatternTile);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = pattern;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_nodeCommand.SoftMask = state.ClipMask;
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  EndPatternTile (GraphicPattern pattern)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.EndPatternTile);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = pattern;
            // No state is passed, so the CTM is replaced by a new PdfMatrix; later UpdateFrom
            // calls on the shared node write into this new matrix.
            m_nodeCommand.CTM = new PdfMatrix ();
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  RenderPattern (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix cbtm, bool stroking)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.RenderPattern);
            // Data bundles the path with the stroke or fill pattern as a two-element array, and
            // Flags 8 tells which side was chosen; alpha is picked the same way.
            m_nodeCommand.Data = new object[] {path, stroking? state.StrokePattern : state.FillPattern};
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_nodeCommand.Flags = stroking? (uint)8 : (uint)0;
            m_nodeCommand.Alpha = stroking? state.StrokeAlpha : state.FillAlpha;
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  BeginSoftMask (double[] backdropColor, PdfRenderingGraphicsState state)
        {
            // With no clip mask set, no node is sent at all; EndSoftMask makes the same check, so
            // begin and end nodes appear only as a pair when the mask is non-null at both calls.
            if (state.ClipMask != null)
            {
                m_nodeCommand = CreateCommand (PdfRenderCommand.BeginSoftMask);
                m_nodeCommand.Flags = 0;
                // Data pairs the mask with the backdrop colour array.
                m_nodeCommand.Data = new object[] {state.ClipMask, backdropColor};
                m_nodeCommand.SoftMask = state.ClipMask;
                m_nodeCommand.CTM.UpdateFrom (state.CTM);
                m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
            }
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  EndSoftMask (PdfRenderingGraphicsState state)
        {
            if (state.ClipMask != null)
            {
                m_nodeCommand = CreateCommand (PdfRenderCommand.EndSoftMask);
                m_nodeCommand.Flags = 0;
                m_nodeCommand.Data = state.ClipMask;
                m_nodeCommand.SoftMask = state.ClipMask;
                m_nodeCommand.CTM.UpdateFrom (state.CTM);
                m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
            }
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  SetSoftMask (PdfRenderingGraphicsState state)
        {
            // Unlike BeginSoftMask and EndSoftMask, this is sent even when ClipMask is null.
            m_nodeCommand = CreateCommand (PdfRenderCommand.SetSoftMask);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = state.ClipMask;
            m_nodeCommand.SoftMask = state.ClipMask;
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  BeginTransparencyGroup (double[] backdropColor, double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.BeginTransparencyGroup);
            m_nodeCommand.Flags = 0;
            // Data holds the group, its bounding box and the backdrop colour, in that order.
            m_nodeCommand.Data = new object[] {transparencyGroup, bbox, backdropColor};
            m_nodeCommand.CTM.UpdateFrom (state.CTM);
            // The outer alpha, blend mode and mask are read into the node before the state is
            // reset below; doing the reset first would send the defaults instead.
            m_nodeCommand.Alpha = state.FillAlpha;
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            // The caller's state is set to alpha 1, Normal blending and no mask, so commands
            // issued inside the group read these defaults from the state.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.ClipMask = null;
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  EndTransparencyGroup (PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            m_nodeCommand = CreateCommand (PdfRenderCommand.EndTransparencyGroup);
            m_nodeCommand.Flags = 0;
            m_nodeCommand.Data = transparencyGroup;
            // A new matrix replaces the CTM, while alpha, blend mode and mask come from the state
            // passed at the end of the group.
            m_nodeCommand.CTM = new PdfMatrix ();
            m_nodeCommand.Alpha = state.FillAlpha;
            m_nodeCommand.BlendMode = state.BlendMode;
            m_nodeCommand.SoftMask = state.ClipMask;
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void  ParseComplete ()
        {
            // Builds a new node instead of reusing the shared one, so m_nodeCommand no longer
            // points at the node holding the constructor's stroke context; RootCommand still
            // points at that original node.
            m_nodeCommand = new PdfRenderNode (PdfRenderCommand.ParseComplete);
            m_renderer.ProcessCommand (m_nodeCommand, m_rendererSettings);
        }

        #endregion
    }
}
