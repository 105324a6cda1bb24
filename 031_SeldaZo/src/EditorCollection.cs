/*
 * Turns drawing and graphics-state events into render commands and sends each one to a tile
 * renderer. Every override fills the one shared node that InitNode returns: it sets the command,
 * copies the parts of the graphics state that command needs, and sets the bit flags. It then
 * passes the node to the renderer's AllocateAssistant along with the settings given at
 * construction. The node object is reused, so any field a method does not set keeps the value left
 * by the previous command. Clip commands raise the state's ClipDepth, and beginning a transparency
 * group resets the state's alpha, blend mode and soft mask. CleanProcess ends the sequence with a
 * new ParseComplete node.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.ComponentModel;

namespace SeldaZo
{   
	/// <summary>
	/// Every override follows the same order: InitNode, then field assignments, then
	/// AllocateAssistant. The node is handed over only at that last call, so new commands should
	/// keep this order.
	/// </summary>
	internal class EditorCollection : TreeNodeTable
    {
        /// <summary>
        /// Receives every filled node and is exposed through Renderer.
        /// </summary>
        private PdfTileRenderer _renderer;
        /// <summary>
        /// Passed unchanged with every node given to the renderer.
        /// </summary>
        private PdfRendererSettings _settings;

        internal EditorCollection(PdfTileRenderer renderer, PdfRendererSettings settings)
        {
            _renderer = renderer;
            _settings = settings;
            // The shared node gets its stroke context once, here. Stroke commands later clear and
            // refill its arrays in place instead of creating a new context for each path.
            categoryMap.StrokeCtx = new StrokeContext();
     
        }

        internal PdfTileRenderer Renderer
        {
            get { return _renderer; }
        }

        /// <summary>
        /// Only sets Command and returns the same shared node, so every other field still holds
        /// what the last command wrote. For example, a SetBlendMode node sent right after a
        /// StrokePath still carries that stroke's color. It is virtual, so a subclass can return a
        /// different node.
        /// </summary>
        internal virtual PdfRenderNode InitNode(PdfRenderCommand command)
        {
            categoryMap.Command = command;
            return categoryMap;
        }

        /// <summary>
        /// SaveGraphicsState carries a snapshot of the stroke color space, color, alpha and
        /// pattern, plus the blend mode, soft mask and CTM. It uses the state's CheckDevice as its
        /// display item.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectContext(PdfRenderingGraphicsState state)
        {
            categoryMap = InitNode(PdfRenderCommand.SaveGraphicsState);
            categoryMap.Flags = 0;
            categoryMap.DisplayItem = state.CheckDevice;
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.ColorSpace = state.StrokeColorSpace;
            categoryMap.Color = state.StrokeColor;
            categoryMap.Alpha = state.StrokeAlpha;
            categoryMap.Pattern = state.StrokePattern;
            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;
            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// RestoreGraphicsState copies exactly the same fields as the save command, so the renderer
        /// gets matching state on both ends of a save/restore pair.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleDrive(PdfRenderingGraphicsState state)
        {
            categoryMap = InitNode(PdfRenderCommand.RestoreGraphicsState);
            categoryMap.Flags = 0;
            categoryMap.DisplayItem = state.CheckDevice;
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.ColorSpace = state.StrokeColorSpace;
            categoryMap.Color = state.StrokeColor;
            categoryMap.Alpha = state.StrokeAlpha;
            categoryMap.Pattern = state.StrokePattern;
            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;
            _renderer.AllocateAssistant(categoryMap, _settings);
        }
		
        /// <summary>
        /// Refreshes only the CTM and blend mode. Colors, alpha, soft mask and display item stay as
        /// the previous command left them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishFunction(PdfRenderingGraphicsState state)
        {
            categoryMap = InitNode(PdfRenderCommand.SetBlendMode);
            categoryMap.Flags = 0;
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.BlendMode = state.BlendMode;
            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// StrokePath bounds come from the path's box, padded by half the line width in user space
        /// and then mapped to device space. Flags bit 1 is set when adjustBounds is true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildFunction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool adjustBounds)
        {
            categoryMap = InitNode(PdfRenderCommand.StrokePath);
            categoryMap.Flags = 0;
            // The path writes its box straight into the node's four corner fields, which the next
            // lines then adjust in place.
            path.CloneCondition(ref categoryMap.LLX, ref categoryMap.LLY, ref categoryMap.URX, ref categoryMap.URY);
            // apply stroke width to bounds
            double lw2 = state.LineWidth/2.0;
            categoryMap.LLX -= lw2;
            categoryMap.LLY -= lw2;
            categoryMap.URX += lw2;
            categoryMap.URY += lw2;
            
            double x1, x2, y1, y2;
            
            // Only the lower-left and upper-right corners are transformed, and min/max reorders
            // them. Example: box (0,0)-(10,5) with line width 2 becomes (-1,-1)-(11,6). Under a
            // CTM that flips y, the corners map to y=1 and y=-6, giving LLY=-6 and URY=1.
            state.CTM.TransformPoint(categoryMap.LLX, categoryMap.LLY, out x1, out y1);
            state.CTM.TransformPoint(categoryMap.URX, categoryMap.URY, out x2, out y2);
            categoryMap.LLX = Math.Min(x1, x2); categoryMap.LLY = Math.Min(y1, y2);
            categoryMap.URX = Math.Max(x1, x2); categoryMap.URY = Math.Max(y1, y2);

            categoryMap.DisplayItem = path;
            categoryMap.CTM.UpdateFrom(state.CTM);
            if (adjustBounds)
            {
                categoryMap.Flags = 1;
            }

            categoryMap.ColorSpace = state.StrokeColorSpace;
            categoryMap.Color = state.StrokeColor;
            categoryMap.Alpha = state.StrokeAlpha;
            categoryMap.Pattern = state.StrokePattern;

            // clear currentnode structures
            Array.Clear(categoryMap.StrokeCtx.Beg, 0, categoryMap.StrokeCtx.Beg.Length);
            Array.Clear(categoryMap.StrokeCtx.Seg, 0 , categoryMap.StrokeCtx.Seg.Length);

            // Line style and dash settings are copied from the state, while Sn, Bn, IsDot, Toggle,
            // Offset and Phase are zeroed. This way no values from the previous stroked path carry
            // over.
            categoryMap.StrokeCtx.LineJoin = state.LineJoin;
            categoryMap.StrokeCtx.LineCap = state.LineCap;
            categoryMap.StrokeCtx.LineWidth = state.LineWidth;
            categoryMap.StrokeCtx.MiterLimit = state.MiterLimit;
            categoryMap.StrokeCtx.Sn = 0;
            categoryMap.StrokeCtx.Bn = 0;
            categoryMap.StrokeCtx.IsDot = false;
            categoryMap.StrokeCtx.DashPattern = state.DashPattern;
            categoryMap.StrokeCtx.DashPhase = state.DashPhase;
            categoryMap.StrokeCtx.Toggle = false;
            categoryMap.StrokeCtx.Offset = 0;
            categoryMap.StrokeCtx.Phase = 0;

            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;
                   
            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// FillPath bounds are computed like StrokePath's but without line-width padding. Flags
        /// adds 1 for adjustBounds and 2 for the even-odd rule, so both together give 3. The
        /// pattern comes from the fill side of the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool adjustBounds)
        {
            categoryMap = InitNode(PdfRenderCommand.FillPath);
            categoryMap.Flags = 0;
            path.CloneCondition(ref categoryMap.LLX, ref categoryMap.LLY, ref categoryMap.URX, ref categoryMap.URY);
            double x1, x2, y1, y2;
            state.CTM.TransformPoint(categoryMap.LLX, categoryMap.LLY, out  x1, out  y1);
            state.CTM.TransformPoint(categoryMap.URX, categoryMap.URY, out  x2, out y2);
            categoryMap.LLX = Math.Min(x1, x2); categoryMap.LLY = Math.Min(y1, y2);
            categoryMap.URX = Math.Max(x1, x2); categoryMap.URY = Math.Max(y1, y2);

            categoryMap.DisplayItem = path;
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.ColorSpace = state.FillColorSpace;
            categoryMap.Color = state.FillColor;
            categoryMap.Alpha = state.FillAlpha;
            categoryMap.Pattern = state.FillPattern;
            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;
            categoryMap.Flags = 0;
            if (adjustBounds)
            {
                categoryMap.Flags++;
            }
            if (fillMode == PdfFillMode.EvenOdd)
            {
                categoryMap.Flags+=2;
            }
            
            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// Raises state.ClipDepth before emitting, so the caller's state changes even though no
        /// bounds are computed. Bit 2 marks even-odd and bit 1 marks adjustBounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool adjustBounds)
        {
            state.ClipDepth++;
            categoryMap = InitNode(PdfRenderCommand.ClipPath);
            categoryMap.Flags = 0;
            categoryMap.DisplayItem = path;
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.ColorSpace = state.FillColorSpace;
            categoryMap.Color = state.FillColor;
            categoryMap.Alpha = state.FillAlpha;
            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;
            categoryMap.Flags = 0;
            if (fillMode == PdfFillMode.EvenOdd)
            {
                categoryMap.Flags += 2;
            }

            if (adjustBounds)
            {
                categoryMap.Flags += 1;

                // With adjustBounds, the low byte of DetachTreeNode goes into the top byte of
                // Flags. For example, 0x1A3 with even-odd gives 0xA3000003.
                uint cd = (uint)(state.DetachTreeNode & 0xFF);
                categoryMap.Flags += (cd << 24);
            }

            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// ClipStrokePath also raises ClipDepth. It prepares the stroke context the same way
        /// StrokePath does but leaves Flags at 0 and does not set a pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            state.ClipDepth++;
            categoryMap = InitNode(PdfRenderCommand.ClipStrokePath);
            categoryMap.Flags = 0; 
            categoryMap.DisplayItem = path;
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.ColorSpace = state.StrokeColorSpace;
            categoryMap.Color = state.StrokeColor;
            categoryMap.Alpha = state.StrokeAlpha;

            // clear currentnode structures
            Array.Clear(categoryMap.StrokeCtx.Beg, 0, categoryMap.StrokeCtx.Beg.Length);
            Array.Clear(categoryMap.StrokeCtx.Seg, 0, categoryMap.StrokeCtx.Seg.Length);

            categoryMap.StrokeCtx.LineJoin = state.LineJoin;
            categoryMap.StrokeCtx.LineCap = state.LineCap;
            categoryMap.StrokeCtx.LineWidth = state.LineWidth;
            categoryMap.StrokeCtx.MiterLimit = state.MiterLimit;
            categoryMap.StrokeCtx.Sn = 0;
            categoryMap.StrokeCtx.Bn = 0;
            categoryMap.StrokeCtx.IsDot = false;
            categoryMap.StrokeCtx.DashPattern = state.DashPattern;
            categoryMap.StrokeCtx.DashPhase = state.DashPhase;
            categoryMap.StrokeCtx.Toggle = false;
            categoryMap.StrokeCtx.Offset = 0;
            categoryMap.StrokeCtx.Phase = 0;

            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;

            _renderer.AllocateAssistant(categoryMap, _settings);
        }

       /// <summary>
       /// FillShading takes stroke alpha when isMask is true and fill alpha otherwise. adjustBounds
       /// sets bit 4, and no color or color space is written.
       /// </summary>
       [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearPath(GraphicShading shading, PdfRenderingGraphicsState state, bool adjustBounds, bool isMask)
        {
            categoryMap = InitNode(PdfRenderCommand.FillShading);
            categoryMap.Flags = 0;

            categoryMap.DisplayItem = shading;
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.Alpha = isMask? state.StrokeAlpha: state.FillAlpha;
            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;
            
            if (adjustBounds)
            {
                categoryMap.Flags += 4;
            }

            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// FillImage always ends with Flags equal to 16. Color space, color and pattern are not
        /// written, so they keep earlier values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteVector(GraphicImage image, PdfRenderingGraphicsState state)
        {
            categoryMap = InitNode(PdfRenderCommand.FillImage);
            categoryMap.Flags = 0;

           
            categoryMap.DisplayItem = image;
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.Alpha = state.FillAlpha;
            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;

            categoryMap.Flags = categoryMap.Flags | 16;

            _renderer.AllocateAssistant(categoryMap, _settings);
        } 

        /// <summary>
        /// FillImageMask copies the fill color space, color, alpha and pattern, and its Flags stay
        /// 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployDirectory(GraphicImage image, PdfRenderingGraphicsState state)
        {
            categoryMap = InitNode(PdfRenderCommand.FillImageMask);
            categoryMap.Flags = 0; 

            categoryMap.DisplayItem = image;
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.ColorSpace = state.FillColorSpace;
            categoryMap.Color = state.FillColor;
            categoryMap.Alpha = state.FillAlpha;
            categoryMap.Pattern = state.FillPattern;
            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;

            _renderer.AllocateAssistant(categoryMap, _settings);
        } 

        /// <summary>
        /// BeginPatternTile refreshes only the pattern, CTM and soft mask, with Flags 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractToolbar(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            categoryMap = InitNode(PdfRenderCommand.BeginPatternTile);
            categoryMap.Flags = 0;
            categoryMap.DisplayItem = pattern;
            categoryMap.CTM.UpdateFrom(state.CTM);
            
            categoryMap.SoftMask = state.DetachProcess;
            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// Replaces the node's CTM object with a new matrix instead of copying into it. Later
        /// UpdateFrom calls then write into this new object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableComponent(GraphicPattern pattern)
        {
            categoryMap = InitNode(PdfRenderCommand.EndPatternTile);
            categoryMap.Flags = 0;
            categoryMap.DisplayItem = pattern;
            categoryMap.CTM = new PdfMatrix();
            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// The display item is a two-element array: the path, then the stroke or fill pattern.
        /// Flags is 8 for stroke and 0 for fill, and alpha follows the same choice.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseEditor(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix patternMatrix, bool isStroke)
        {
            categoryMap = InitNode(PdfRenderCommand.RenderPattern);
            categoryMap.DisplayItem = new object[] { path, isStroke? state.StrokePattern : state.FillPattern };
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.Flags = isStroke? 8U:0U;
            categoryMap.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
            categoryMap.SoftMask = state.DetachProcess;
            _renderer.AllocateAssistant(categoryMap, _settings);
        }
              
        /// <summary>
        /// Emits BeginSoftMask only when the state has a soft mask; with null, no node is sent. The
        /// display item pairs the mask with backdropColor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveTreeNode(double[] backdropColor, PdfRenderingGraphicsState state)
        {
            if (state.DetachProcess != null)
            {
                categoryMap = InitNode(PdfRenderCommand.BeginSoftMask);
                categoryMap.Flags = 0;
                categoryMap.DisplayItem = new object[] { state.DetachProcess, backdropColor };
                categoryMap.SoftMask = state.DetachProcess;
                categoryMap.CTM.UpdateFrom(state.CTM);
                _renderer.AllocateAssistant(categoryMap, _settings);
            }
        }

        /// <summary>
        /// Uses the same null test as SaveTreeNode, so a begin/end pair is skipped together when
        /// the mask is null at both calls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchIcon(PdfRenderingGraphicsState state)
        {
            if (state.DetachProcess != null)
            {
                categoryMap = InitNode(PdfRenderCommand.EndSoftMask);
                categoryMap.Flags = 0;
                categoryMap.DisplayItem = state.DetachProcess;
                categoryMap.SoftMask = state.DetachProcess;
                categoryMap.CTM.UpdateFrom(state.CTM);
                _renderer.AllocateAssistant(categoryMap, _settings);
            }
        }
      
        /// <summary>
        /// Unlike the begin and end mask commands, SetSoftMask is sent even when the state's soft
        /// mask is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseTemplate(PdfRenderingGraphicsState state)
        {
            categoryMap = InitNode(PdfRenderCommand.SetSoftMask);
            categoryMap.Flags = 0;
            categoryMap.DisplayItem = state.DetachProcess;
            categoryMap.SoftMask = state.DetachProcess;
            categoryMap.CTM.UpdateFrom(state.CTM);
            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// The node takes the fill alpha, blend mode and soft mask meant for the group as a whole.
        /// Its display item is the array {group, backdropColor, groupColor}.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewTemplate(double[] groupColor, double[] backdropColor, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            categoryMap = InitNode(PdfRenderCommand.BeginTransparencyGroup);
            categoryMap.Flags = 0;
            categoryMap.DisplayItem = new object[] { group, backdropColor, groupColor };
            categoryMap.CTM.UpdateFrom(state.CTM);
            categoryMap.Alpha = state.FillAlpha;
            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;

            // The state is reset only after its values have been copied into the node. Content
            // drawn inside the group then starts at opacity 1 with Normal blending and no soft
            // mask, instead of applying the group's settings a second time.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.DetachProcess = null;
            
            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// EndTransparencyGroup reads whatever alpha, blend mode and soft mask the state holds at
        /// this point, and installs a new matrix as the CTM.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectComponent(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            categoryMap = InitNode(PdfRenderCommand.EndTransparencyGroup);
            categoryMap.Flags = 0;
            categoryMap.DisplayItem = group;
            categoryMap.CTM = new PdfMatrix();
            categoryMap.Alpha = state.FillAlpha;
            categoryMap.BlendMode = state.BlendMode;
            categoryMap.SoftMask = state.DetachProcess;
            _renderer.AllocateAssistant(categoryMap, _settings);
        }

        /// <summary>
        /// A new node replaces the shared one, so later InitNode calls reuse this ParseComplete
        /// node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanProcess()
        {
            categoryMap = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            _renderer.AllocateAssistant(categoryMap, _settings);
        }

    }
}
