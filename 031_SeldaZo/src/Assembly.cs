/*
 * Turns each drawing operation passed to the ReferenceTree overrides into a render node for a
 * PdfTileRenderer. Each override asks OrderGroup for a PdfRenderNode tagged with a
 * PdfRenderCommand. It copies the relevant parts of the given PdfRenderingGraphicsState onto that
 * node: matrix, colour, alpha, blend mode, soft mask and stroke settings. It packs options into
 * Flags and hands the node to the renderer's UnregisterDirectory, together with the settings given
 * at construction. The node lives in the inherited variableLength field. Unless OrderGroup is
 * overridden, that same instance is refilled for every command, so any field a method does not
 * write keeps the value from an earlier command. Paired commands such as save/restore, pattern
 * tile begin/end, soft mask begin/end and transparency group begin/end are emitted one call at a
 * time, and this class does not check that they are matched.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace SeldaZo
{
    internal class Assembly : ReferenceTree
    {
        /// <summary>
        /// Passed unchanged to the renderer with every node this class emits.
        /// </summary>
        private PdfRendererSettings settings;
        /// <summary>
        /// Receives every node through UnregisterDirectory and is also exposed read-only through
        /// ConnectGroup.
        /// </summary>
        private PdfTileRenderer renderer;

        // constructors
        internal Assembly(PdfTileRenderer pdfRenderer, PdfRendererSettings renderingResources)
        {
            this.renderer = pdfRenderer;
            this.settings = renderingResources;
            // The StrokeContext is created once here and then reused by every stroke and
            // stroke-clip command, which clear and reset it instead of allocating a new one. This
            // line needs variableLength to be non-null already when the constructor body runs.
            this.variableLength.StrokeCtx = new StrokeContext();
        }
        
        // properties
        internal PdfTileRenderer ConnectGroup { get { return this.renderer; } }
        
        // methods
        internal virtual PdfRenderNode OrderGroup(PdfRenderCommand command) 
        {
            // Only Command changes; every other field of the returned node still holds what the
            // previous command wrote, so each caller resets Flags and overwrites the fields its
            // command needs. Each caller stores the result back into variableLength, so an
            // override of this method can hand out a different node per command.
            this.variableLength.Command = command;
            return this.variableLength;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditTemplate(PdfRenderingGraphicsState graphicsState) 
        {
            // Save records the stroke colour state, blend mode, soft mask and the EditAspect
            // object along with the matrix; the fill colour state is not written to the node.
            this.variableLength = this.OrderGroup(PdfRenderCommand.SaveGraphicsState);
            this.variableLength.Flags = 0U;
            this.variableLength.DisplayItem = graphicsState.EditAspect;
            
            // The node keeps its own matrix object and UpdateFrom fills it from the state's CTM;
            // only AttachStore and QuoteAspect replace that object with a new PdfMatrix.
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            this.variableLength.ColorSpace = graphicsState.StrokeColorSpace;
            this.variableLength.Color = graphicsState.StrokeColor;
            this.variableLength.Alpha = graphicsState.StrokeAlpha;
            this.variableLength.Pattern = graphicsState.StrokePattern;
            
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            // Every method ends this way, handing the filled node and the constructor's settings
            // to the renderer.
            this.renderer.UnregisterDirectory(this.variableLength,this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceSymbol(PdfRenderingGraphicsState graphicsState) 
        {
            // Restore fills the node exactly like save, using the state as it is at the moment
            // restore is called.
            this.variableLength = this.OrderGroup(PdfRenderCommand.RestoreGraphicsState);
            this.variableLength.Flags = 0U;
            this.variableLength.DisplayItem = graphicsState.EditAspect;
            
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            this.variableLength.ColorSpace = graphicsState.StrokeColorSpace;
            this.variableLength.Color = graphicsState.StrokeColor;
            this.variableLength.Alpha = graphicsState.StrokeAlpha;
            this.variableLength.Pattern = graphicsState.StrokePattern;
            
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            this.renderer.UnregisterDirectory(this.variableLength, this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteActivator(PdfRenderingGraphicsState graphicsState) 
        {
            // Only CTM and BlendMode are written, so colour, alpha, soft mask, pattern and
            // DisplayItem on the node keep whatever the previous command set.
            this.variableLength = this.OrderGroup(PdfRenderCommand.SetBlendMode);
            this.variableLength.Flags = 0U;
            
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            this.variableLength.BlendMode = graphicsState.BlendMode;
            
            this.renderer.UnregisterDirectory(this.variableLength, this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckEditor(GraphicPath path, PdfRenderingGraphicsState graphicsState, bool isStroke) 
        {
            this.variableLength = this.OrderGroup(PdfRenderCommand.StrokePath);
            this.variableLength.Flags = 0u;
            
            // DisableQueue writes the path's bounds into the four box fields through ref
            // parameters; these are in the path's own coordinates until the CTM is applied below.
            path.DisableQueue(ref this.variableLength.LLX, ref this.variableLength.LLY, ref this.variableLength.URX, ref this.variableLength.URY);
            const double hlfs = 0.5;
            // Half the line width is added on every side because the stroke reaches that far
            // either side of the path. For example, box (0,0)-(10,10) with LineWidth 4 gives wd 2
            // and box (-2,-2)-(12,12).
            double wd = graphicsState.LineWidth * hlfs;
            this.variableLength.LLX -= wd;
            this.variableLength.LLY -= wd;
            this.variableLength.URX += wd;
            this.variableLength.URY += wd;
            double ax, ay, bx, by;
            // All four corners are transformed, not just two, because a rotating or skewing CTM
            // can move any corner to an extreme of the device box.
            graphicsState.CTM.TransformPoint(this.variableLength.LLX, this.variableLength.URY, out ax, out ay);
            graphicsState.CTM.TransformPoint(this.variableLength.URX, this.variableLength.LLY, out bx, out by);
            
            double lx, ly, hx, hy;
            
            graphicsState.CTM.TransformPoint(this.variableLength.LLX, this.variableLength.LLY, out lx, out ly);
            graphicsState.CTM.TransformPoint(this.variableLength.URX, this.variableLength.URY, out hx, out hy);
            
            // With a CTM mapping (x,y) to (-y,x) and box (0,0)-(10,10), the corners go to (0,0),
            // (-10,10), (-10,0) and (0,10). Taking the min and max gives the device box
            // (-10,0)-(0,10).
            this.variableLength.LLX = Math.Min(Math.Min(lx, hx), Math.Min(ax, bx));
            this.variableLength.LLY = Math.Min(Math.Min(ly, hy), Math.Min(ay, by));
            this.variableLength.URX = Math.Max(Math.Max(lx, hx), Math.Max(ax, bx));
            this.variableLength.URY = Math.Max(Math.Max(ly, hy), Math.Max(ay, by));
            
            
            this.variableLength.DisplayItem = path;
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            
            
            // Bit 0 of Flags is set only when isStroke is true; otherwise it stays at the 0
            // written after OrderGroup.
            if (isStroke)
            {
                this.variableLength.Flags = 1;
            }
            
            this.variableLength.ColorSpace = graphicsState.StrokeColorSpace;
            this.variableLength.Color = graphicsState.StrokeColor;
            this.variableLength.Alpha = graphicsState.StrokeAlpha;
            this.variableLength.Pattern = graphicsState.StrokePattern;
            
            
            // StrokeCtx is shared across commands, so its Beg and Seg arrays are cleared and Sn,
            // Bn, IsDot, Toggle, Offset and Phase reset so a stroke does not start with leftovers
            // of the previous one. Array.Clear throws ArgumentNullException if either array is
            // null.
            Array.Clear(this.variableLength.StrokeCtx.Beg, 0, this.variableLength.StrokeCtx.Beg.Length);
            Array.Clear(this.variableLength.StrokeCtx.Seg, 0, this.variableLength.StrokeCtx.Seg.Length);
            
            this.variableLength.StrokeCtx.LineJoin = graphicsState.LineJoin;
            this.variableLength.StrokeCtx.LineCap = graphicsState.LineCap;
            this.variableLength.StrokeCtx.LineWidth = graphicsState.LineWidth;
            this.variableLength.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
            this.variableLength.StrokeCtx.Sn = 0;
            this.variableLength.StrokeCtx.Bn = 0;
            this.variableLength.StrokeCtx.IsDot = false;
            this.variableLength.StrokeCtx.DashPattern = graphicsState.DashPattern;
            this.variableLength.StrokeCtx.DashPhase = graphicsState.DashPhase;
            this.variableLength.StrokeCtx.Toggle = false;
            this.variableLength.StrokeCtx.Offset = 0;
            this.variableLength.StrokeCtx.Phase = 0.0;
            
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            this.renderer.UnregisterDirectory(this.variableLength, this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitStub(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode rule, bool isNonStroking) 
        {
            // Fill computes the same four-corner device box as stroke but without the
            // half-line-width margin.
            this.variableLength = this.OrderGroup(PdfRenderCommand.FillPath);
            this.variableLength.Flags = 0U;
            
            path.DisableQueue(ref this.variableLength.LLX, ref this.variableLength.LLY, ref this.variableLength.URX, ref this.variableLength.URY);
            
            double lx, ly, hx, hy;
            
            graphicsState.CTM.TransformPoint(this.variableLength.LLX, this.variableLength.LLY, out lx, out ly);
            graphicsState.CTM.TransformPoint(this.variableLength.URX, this.variableLength.URY, out hx, out hy);
            double ax, ay, bx, by;
            graphicsState.CTM.TransformPoint(this.variableLength.LLX, this.variableLength.URY, out ax, out ay);
            graphicsState.CTM.TransformPoint(this.variableLength.URX, this.variableLength.LLY, out bx, out by);
            
            this.variableLength.LLX = Math.Min(Math.Min(lx, hx), Math.Min(ax, bx));
            this.variableLength.LLY = Math.Min(Math.Min(ly, hy), Math.Min(ay, by));
            this.variableLength.URX = Math.Max(Math.Max(lx, hx), Math.Max(ax, bx));
            this.variableLength.URY = Math.Max(Math.Max(ly, hy), Math.Max(ay, by));
            
            
            this.variableLength.DisplayItem = path;
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            this.variableLength.ColorSpace = graphicsState.FillColorSpace;
            this.variableLength.Color = graphicsState.FillColor;
            this.variableLength.Alpha = graphicsState.FillAlpha;
            this.variableLength.Pattern = graphicsState.FillPattern;
            
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            // Bit 0 marks isNonStroking and bit 1 the even-odd rule. Both together give 3, only
            // even-odd gives 2, and neither gives 0.
            this.variableLength.Flags = 0;
            if (isNonStroking)
            {
                this.variableLength.Flags++;
            }
            
            if (rule == PdfFillMode.EvenOdd)
            {
                this.variableLength.Flags += 2;
            }
            
            this.renderer.UnregisterDirectory(this.variableLength,this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseMemory(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode rule, bool isNonStroking) 
        {
            // ClipDepth on the caller's state is incremented before the node is built, once per
            // clip call, whatever the renderer then does with the node.
            ++graphicsState.ClipDepth;
            
            // No bounding box is computed for clips and Pattern is not written, so the node's box
            // and pattern keep their previous values.
            this.variableLength = this.OrderGroup(PdfRenderCommand.ClipPath);
            this.variableLength.Flags = 0U;
            
            this.variableLength.DisplayItem = path;
            
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            this.variableLength.ColorSpace = graphicsState.FillColorSpace;
            this.variableLength.Color = graphicsState.FillColor;
            this.variableLength.Alpha = graphicsState.FillAlpha;
            
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            this.variableLength.Flags = 0;
            if (rule == PdfFillMode.EvenOdd)
            {
                this.variableLength.Flags += 2;
            }
            
            if (isNonStroking)
            {
                this.variableLength.Flags++;
                // For non-stroking clips the low byte of CheckReference is placed in bits 24 to 31
                // of Flags. For example, even-odd, non-stroking and CheckReference 0x1A5 give 2 +
                // 1 + (0xA5 << 24) = 0xA5000003; higher bits of CheckReference are dropped by the
                // mask.
                uint bg = (uint)((graphicsState.CheckReference) & 0xFF);
                this.variableLength.Flags += bg<<24;
            }
            
            this.renderer.UnregisterDirectory(this.variableLength, this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateSolution(GraphicPath path, PdfRenderingGraphicsState graphicsState) 
        {
            // A stroke clip also raises ClipDepth and resets the shared StrokeCtx like
            // UncheckEditor, but sets no box, no Flags bits and no pattern.
            ++graphicsState.ClipDepth;
            
            this.variableLength = this.OrderGroup(PdfRenderCommand.ClipStrokePath);
            this.variableLength.Flags = 0U;
            
            this.variableLength.DisplayItem = path;
            
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            this.variableLength.ColorSpace = graphicsState.StrokeColorSpace;
            this.variableLength.Color = graphicsState.StrokeColor;
            this.variableLength.Alpha = graphicsState.StrokeAlpha;
            
            Array.Clear(this.variableLength.StrokeCtx.Beg, 0, this.variableLength.StrokeCtx.Beg.Length);
            Array.Clear(this.variableLength.StrokeCtx.Seg, 0, this.variableLength.StrokeCtx.Seg.Length);
            
            this.variableLength.StrokeCtx.LineJoin = graphicsState.LineJoin;
            this.variableLength.StrokeCtx.LineCap = graphicsState.LineCap;
            this.variableLength.StrokeCtx.LineWidth = graphicsState.LineWidth;
            this.variableLength.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
            this.variableLength.StrokeCtx.Sn = 0;
            this.variableLength.StrokeCtx.Bn = 0;
            this.variableLength.StrokeCtx.IsDot = false;
            this.variableLength.StrokeCtx.DashPattern = graphicsState.DashPattern;
            this.variableLength.StrokeCtx.DashPhase = graphicsState.DashPhase;
            this.variableLength.StrokeCtx.Toggle = false;
            this.variableLength.StrokeCtx.Offset = 0;
            this.variableLength.StrokeCtx.Phase = 0.0;
            
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            this.renderer.UnregisterDirectory(this.variableLength, this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableImage(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool pathClip, bool paintType) 
        {
            this.variableLength = this.OrderGroup(PdfRenderCommand.FillShading);
            this.variableLength.Flags = 0U;
            
            this.variableLength.DisplayItem = shading;
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            
            // Shading takes stroke alpha when paintType is true and fill alpha otherwise; colour,
            // colour space and pattern are not written to the node.
            this.variableLength.Alpha = paintType ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
            
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            if (pathClip)
            {
                // Bit 2 (value 4) marks pathClip; with pathClip false Flags stays 0.
                this.variableLength.Flags+=4;
            }
            
            this.renderer.UnregisterDirectory(this.variableLength, this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddXmlFile(GraphicImage img, PdfRenderingGraphicsState graphicsState) 
        {
            this.variableLength = this.OrderGroup(PdfRenderCommand.FillImage);
            this.variableLength.Flags = 0U;
            
            this.variableLength.DisplayItem = img;
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            
            this.variableLength.Alpha = graphicsState.FillAlpha;
            
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            // Flags is always exactly 0x10 here because it was reset to 0 just before the OR.
            // Images carry only fill alpha, blend mode and soft mask besides the image itself.
            this.variableLength.Flags = this.variableLength.Flags | 0x10;
            
            this.renderer.UnregisterDirectory(this.variableLength, this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceActivator(GraphicImage img, PdfRenderingGraphicsState graphicsState) 
        {
            this.variableLength = this.OrderGroup(PdfRenderCommand.FillImageMask);
            this.variableLength.Flags = 0U;
            
            this.variableLength.DisplayItem = img;
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            
            // Unlike FillImage, an image mask takes the whole fill colour state including pattern,
            // since a PDF stencil mask is painted in the current fill colour; its Flags stay 0.
            this.variableLength.ColorSpace = graphicsState.FillColorSpace;
            this.variableLength.Color = graphicsState.FillColor;
            this.variableLength.Alpha = graphicsState.FillAlpha;
            this.variableLength.Pattern = graphicsState.FillPattern;
            
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            this.renderer.UnregisterDirectory(this.variableLength, this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatControl(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState) 
        {
            this.variableLength = this.OrderGroup(PdfRenderCommand.BeginPatternTile);
            this.variableLength.Flags = 0U;
            
            // A pattern tile start records only the pattern, the matrix and the soft mask; alpha,
            // colour and blend mode keep earlier values.
            this.variableLength.DisplayItem = pattern;
            
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            this.renderer.UnregisterDirectory(this.variableLength,this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachStore(GraphicPattern pattern) 
        {
            this.variableLength = this.OrderGroup(PdfRenderCommand.EndPatternTile);
            this.variableLength.Flags = 0U;
            
            this.variableLength.DisplayItem = pattern;
            // The end of a tile takes no graphics state, so the node gets a new PdfMatrix object
            // instead of a filled copy of a CTM. Later UpdateFrom calls then fill this new object.
            this.variableLength.CTM = new PdfMatrix();
            
            this.renderer.UnregisterDirectory(this.variableLength, this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddTreeNode(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix patternMatrix, bool isStroke) 
        {
            this.variableLength = this.OrderGroup(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: the path, then the stroke or fill pattern chosen
            // by isStroke. patternMatrix is not stored on the node.
            this.variableLength.DisplayItem = new Object[] { path, isStroke ? graphicsState.StrokePattern : graphicsState.FillPattern };
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            // Flags is assigned directly rather than reset first: 8 for a stroke pattern, 0 for a
            // fill.
            this.variableLength.Flags = isStroke ? 8U : 0U;
            this.variableLength.Alpha = isStroke ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            this.renderer.UnregisterDirectory(this.variableLength, this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateDrive(double[] backdrop, PdfRenderingGraphicsState graphicsState) 
        {
            // When the state has no soft mask, nothing is sent to the renderer and variableLength
            // is left unchanged. Otherwise DisplayItem holds the mask followed by the backdrop
            // array.
            if (graphicsState.SearchEditor != null)
            {
                this.variableLength = this.OrderGroup(PdfRenderCommand.BeginSoftMask);
                this.variableLength.Flags = 0U;
                
                this.variableLength.DisplayItem = new Object[] { graphicsState.SearchEditor, backdrop };
                
                this.variableLength.SoftMask = graphicsState.SearchEditor;
                this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
                
                this.renderer.UnregisterDirectory(this.variableLength,this.settings);
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterAssembly(PdfRenderingGraphicsState graphicsState) 
        {
            // This uses the same null test as the begin call, so a begin/end pair is skipped
            // together only if SearchEditor is null at both calls.
            if (graphicsState.SearchEditor != null)
            {
                this.variableLength = this.OrderGroup(PdfRenderCommand.EndSoftMask);
                this.variableLength.Flags = 0U;
                
                this.variableLength.DisplayItem = graphicsState.SearchEditor;
                
                this.variableLength.SoftMask = graphicsState.SearchEditor;
                this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
                
                this.renderer.UnregisterDirectory(this.variableLength,this.settings);
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachDockingPane(PdfRenderingGraphicsState graphicsState) 
        {
            // This is sent even when SearchEditor is null, in which case both DisplayItem and
            // SoftMask on the node are null.
            this.variableLength = this.OrderGroup(PdfRenderCommand.SetSoftMask);
            this.variableLength.Flags = 0U;
            
            this.variableLength.DisplayItem = graphicsState.SearchEditor;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            
            this.renderer.UnregisterDirectory(this.variableLength,this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeDrive(double[] backdrop, double[] blendingColorSpaceComponentRanges, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup) 
        {
            this.variableLength = this.OrderGroup(PdfRenderCommand.BeginTransparencyGroup);
            this.variableLength.Flags = 0U;
            // The DisplayItem array order is group, blending colour space component ranges,
            // backdrop.
            this.variableLength.DisplayItem = new Object[] { transparencyGroup, blendingColorSpaceComponentRanges, backdrop };
            this.variableLength.CTM.UpdateFrom(graphicsState.CTM);
            
            // Alpha, blend mode and soft mask are copied onto the node before the state is reset;
            // doing it the other way round would record 1.0, Normal and null instead.
            this.variableLength.Alpha = graphicsState.FillAlpha;
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            // After this reset, commands issued inside the group see full opacity, Normal blending
            // and no soft mask, while the group's own values travel on the begin node. Nothing in
            // this class restores the cleared values.
            graphicsState.FillAlpha = 1.0;
            graphicsState.StrokeAlpha = 1.0;
            graphicsState.BlendMode = PdfBlendMode.Normal;
            graphicsState.SearchEditor = null;
            
            this.renderer.UnregisterDirectory(this.variableLength,this.settings);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteAspect(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup) 
        {
            // Alpha, blend mode and soft mask are read from the state as it is now. After
            // ChangeDrive these are 1.0, Normal and null unless something set them in between. As
            // in AttachStore, the matrix is a new PdfMatrix.
            this.variableLength = this.OrderGroup(PdfRenderCommand.EndTransparencyGroup);
            this.variableLength.Flags = 0U;
            this.variableLength.DisplayItem = transparencyGroup;
            this.variableLength.CTM = new PdfMatrix();
            
            this.variableLength.Alpha = graphicsState.FillAlpha;
            this.variableLength.BlendMode = graphicsState.BlendMode;
            this.variableLength.SoftMask = graphicsState.SearchEditor;
            
            this.renderer.UnregisterDirectory(this.variableLength,this.settings);
        }
    }
}
