/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects, one node per call,
 * in the order the calls arrive. The constructor makes the given node both head and tail. Every
 * later method builds a node tagged with a command and fills it from the graphics state, including
 * a new PdfMatrix built from the current CTM. It then sets the tail's Next to that node and makes
 * it the new tail. Flags packs options as bit values: 1 for the collapse, stroking or fastStroking
 * argument, 2 for Alternate fill mode, 4 for flipped axes, 8 for a stroked pattern, 16 for an
 * image, and a radius in the top byte.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Xamarin.iOS;

namespace MivaFen.Render.Xamarin.iOS;

internal class ConditionEventArgs : DirectoryQueue
{
    /// <summary>
    /// The given node becomes both head and tail, so later calls append after it. A null argument
    /// starts a fresh list whose first node carries the None command.
    /// </summary>
    internal ConditionEventArgs(PdfRenderNode renderNode)
    {
        versionSet = renderNode ?? new PdfRenderNode(PdfRenderCommand.None);
        valuesLength = versionSet;
    }

    /// <summary>
    /// The save node takes colour space, colour, alpha and pattern from the stroke side of the
    /// state, not the fill side. The restore node below copies the same fields.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void OpenPlugin(PdfRenderingGraphicsState state)
    {
        var newState = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

        newState.DisplayItem = state.SaveTeltanex;
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.ColorSpace = state.StrokeColorSpace;
        newState.Color = state.StrokeColor;
        newState.Alpha = state.StrokeAlpha;
        newState.Pattern = state.StrokePattern;
        newState.BlendMode = state.BlendMode;
        newState.SoftMask = state.NavigateMemory;

        // Append, then advance the tail. If these two lines were swapped, the node's Next would
        // point to itself and the old tail would never link to it.
        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ReplaceToolbar(PdfRenderingGraphicsState state)
    {
        var newState = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

        newState.DisplayItem = state.SaveTeltanex;
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.ColorSpace = state.StrokeColorSpace;
        newState.Color = state.StrokeColor;
        newState.Alpha = state.StrokeAlpha;
        newState.Pattern = state.StrokePattern;
        newState.BlendMode = state.BlendMode;
        newState.SoftMask = state.NavigateMemory;

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void OpenContext(PdfRenderingGraphicsState state)
    {
        // Only the CTM and blend mode are recorded for a blend-mode change.
        var newState = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.BlendMode = state.BlendMode;

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void RemoveDirectory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool collapse)
    {
        var newState = new PdfRenderNode(PdfRenderCommand.StrokePath);

        // The path writes its bounding box, before the CTM is applied, into the node's four box
        // fields through ref parameters.
        path.ReplaceToolbar(ref newState.LLX, ref newState.LLY, ref newState.URX, ref newState.URY);

        // The box grows by half the line width on every side to cover the stroke. For example,
        // LineWidth 4 gives 2, so a box from 0,0 to 10,10 becomes -2,-2 to 12,12 before its
        // corners are transformed.
        var width = state.LineWidth / 2.0d;

        newState.LLX -= width;
        newState.LLY -= width;
        newState.URX += width;
        newState.URY += width;

        state.CTM.TransformPoint(newState.LLX, newState.LLY, out var x1, out var y1);
        state.CTM.TransformPoint(newState.URX, newState.URY, out var x2, out var y2);
        state.CTM.TransformPoint(newState.LLX, newState.URY, out var x3, out var y3);
        state.CTM.TransformPoint(newState.URX, newState.LLY, out var x4, out var y4);

        // All four corners are transformed, so min and max keep the box ordered even when
        // the CTM flips an axis, and a rotated box is covered.
        newState.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
        newState.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
        newState.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
        newState.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

        newState.DisplayItem = path.InsertOutline();
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        // Flags is set to 1 only when collapse is true. Otherwise it keeps the value the node was
        // created with.
        if (collapse)
        {
            newState.Flags = 1;
        }
        newState.ColorSpace = state.StrokeColorSpace;
        newState.Color = state.StrokeColor;
        newState.Alpha = state.StrokeAlpha;
        newState.Pattern = state.StrokePattern;
        // Each stroke node gets its own StrokeContext. Sn, Bn, Offset and Phase are set to zero
        // and IsDot and Toggle to false, so no counter carries over from another node.
        newState.StrokeCtx = new StrokeContext();
        newState.StrokeCtx.LineJoin = state.LineJoin;
        newState.StrokeCtx.LineCap = state.LineCap;
        newState.StrokeCtx.LineWidth = state.LineWidth;
        newState.StrokeCtx.MiterLimit = state.MiterLimit;
        newState.StrokeCtx.Sn = 0;
        newState.StrokeCtx.Bn = 0;
        newState.StrokeCtx.IsDot = false;
        newState.StrokeCtx.DashPattern = state.DashPattern;
        newState.StrokeCtx.DashPhase = state.DashPhase;
        newState.StrokeCtx.Toggle = false;
        newState.StrokeCtx.Offset = 0;
        newState.StrokeCtx.Phase = 0.0d;
        newState.BlendMode = state.BlendMode;
        newState.SoftMask = state.NavigateMemory;

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ShowActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool stroking)
    {
        var newState = new PdfRenderNode(PdfRenderCommand.FillPath);

        path.ReplaceToolbar(ref newState.LLX, ref newState.LLY, ref newState.URX, ref newState.URY);

        // This is the same four-corner transform as in the stroke case, but the box is not widened
        // by the line width first.
        state.CTM.TransformPoint(newState.LLX, newState.LLY, out var x1, out var y1);
        state.CTM.TransformPoint(newState.URX, newState.URY, out var x2, out var y2);
        state.CTM.TransformPoint(newState.LLX, newState.URY, out var x3, out var y3);
        state.CTM.TransformPoint(newState.URX, newState.LLY, out var x4, out var y4);

        newState.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
        newState.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
        newState.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
        newState.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

        newState.DisplayItem = path.InsertOutline();
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.ColorSpace = state.FillColorSpace;
        newState.Color = state.FillColor;
        newState.Alpha = state.FillAlpha;
        newState.Pattern = state.FillPattern;
        newState.BlendMode = state.BlendMode;
        newState.SoftMask = state.NavigateMemory;

        // Flags is rebuilt from zero: 1 when the path is also stroked, plus 2 for Alternate fill
        // mode. For example, stroking with Alternate gives 3, and Alternate alone gives 2.
        newState.Flags = 0;
        if (stroking)
        {
            newState.Flags++;
        }
        if (fillMode == Graphics.PdfFillMode.Alternate)
        {
            newState.Flags = newState.Flags + 2;
        }

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void FindXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool fastStroking)
    {
        // Each clip raises the state's ClipDepth by one before the node is built. Clip nodes carry
        // no bounding box, and this one copies paint from the fill side.
        state.ClipDepth = state.ClipDepth + 1;

        var newState = new PdfRenderNode(PdfRenderCommand.ClipPath);

        newState.DisplayItem = path.InsertOutline();
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.ColorSpace = state.FillColorSpace;
        newState.Color = state.FillColor;
        newState.Alpha = state.FillAlpha;
        newState.BlendMode = state.BlendMode;
        newState.SoftMask = state.NavigateMemory;

        newState.Flags = 0;
        if (fillMode == Graphics.PdfFillMode.Alternate)
        {
            newState.Flags = newState.Flags + 2;
        }
        if (fastStroking)
        {
            newState.Flags = newState.Flags + 1;

            // Only the low byte of GeneratePartition is kept, so the radius fills exactly bits 24
            // to 31. For example, 0x1234 keeps 0x34, and with Alternate the flags become 2 + 1 +
            // (0x34 << 24).
            var fastStrokingApproximationRadius = (uint)(state.GeneratePartition & 0xFF);
            newState.Flags = newState.Flags + (fastStrokingApproximationRadius << 24);
        }

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void ExtractImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
    {
        // A stroked clip also raises ClipDepth by one. It carries stroke paint and a fresh
        // StrokeContext instead of fill paint.
        state.ClipDepth = state.ClipDepth + 1;

        var newState = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

        newState.DisplayItem = path.InsertOutline();
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.ColorSpace = state.StrokeColorSpace;
        newState.Color = state.StrokeColor;
        newState.Alpha = state.StrokeAlpha;
        newState.StrokeCtx = new StrokeContext();
        newState.StrokeCtx.LineJoin = state.LineJoin;
        newState.StrokeCtx.LineCap = state.LineCap;
        newState.StrokeCtx.LineWidth = state.LineWidth;
        newState.StrokeCtx.MiterLimit = state.MiterLimit;
        newState.StrokeCtx.Sn = 0;
        newState.StrokeCtx.Bn = 0;
        newState.StrokeCtx.IsDot = false;
        newState.StrokeCtx.DashPattern = state.DashPattern;
        newState.StrokeCtx.DashPhase = state.DashPhase;
        newState.StrokeCtx.Toggle = false;
        newState.StrokeCtx.Offset = 0;
        newState.StrokeCtx.Phase = 0.0d;
        newState.BlendMode = state.BlendMode;
        newState.SoftMask = state.NavigateMemory;

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void JoinVector(GraphicShading pattern, PdfRenderingGraphicsState state, bool flipAxles, bool yFlip)
    {
        var newState = new PdfRenderNode(PdfRenderCommand.FillShading);

        newState.DisplayItem = pattern;
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        // yFlip chooses the stroke alpha when true and the fill alpha otherwise. flipAxles adds 4
        // to whatever Flags value the node starts with.
        newState.Alpha = (yFlip ? state.StrokeAlpha : state.FillAlpha);
        newState.BlendMode = state.BlendMode;
        newState.SoftMask = state.NavigateMemory;
        if (flipAxles)
        {
            newState.Flags = newState.Flags + 4;
        }

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void EditIcon(GraphicImage image, PdfRenderingGraphicsState state)
    {
        var newState = new PdfRenderNode(PdfRenderCommand.FillImage);

        newState.DisplayItem = image;
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.Alpha = state.FillAlpha;
        newState.BlendMode = state.BlendMode;
        newState.SoftMask = state.NavigateMemory;

        // Bit 16 is set with OR, so it stays a single bit even if it is already present.
        newState.Flags = newState.Flags | 16;

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void PublishTreeNode(GraphicImage image, PdfRenderingGraphicsState state)
    {
        // Unlike the FillImage node, the mask node also carries the fill colour space, colour and
        // pattern.
        var newState = new PdfRenderNode(PdfRenderCommand.FillImageMask);

        newState.DisplayItem = image;
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.ColorSpace = state.FillColorSpace;
        newState.Color = state.FillColor;
        newState.Alpha = state.FillAlpha;
        newState.Pattern = state.FillPattern;
        newState.BlendMode = state.BlendMode;
        newState.SoftMask = state.NavigateMemory;

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void ExtractDeployment(GraphicPattern pattern, PdfRenderingGraphicsState state)
    {
        var newState = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

        newState.DisplayItem = pattern;
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.SoftMask = state.NavigateMemory;

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void CheckTextFile(GraphicPattern pattern)
    {
        // This method takes no state, so the node gets a matrix from the parameterless PdfMatrix
        // constructor and no soft mask.
        var newState = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

        newState.DisplayItem = pattern;
        newState.CTM = new Graphics.PdfMatrix();

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void SearchActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfMatrix xFormMatrix, bool fastStroking)
    {
        var newState = new PdfRenderNode(PdfRenderCommand.RenderPattern);

        // DisplayItem is a two-element array: the outline, then the stroke pattern when
        // fastStroking is true or the fill pattern otherwise. The same flag sets Flags to 8 or 0
        // and picks stroke or fill alpha. Only line width and miter limit go into the
        // StrokeContext.
        newState.DisplayItem = new object[2] { path.InsertOutline(), fastStroking ? state.StrokePattern : state.FillPattern };
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.Flags = fastStroking ? 8u : 0;
        newState.StrokeCtx = new StrokeContext();
        newState.StrokeCtx.LineWidth = state.LineWidth;
        newState.StrokeCtx.MiterLimit = state.MiterLimit;
        newState.Alpha = fastStroking ? state.StrokeAlpha : state.FillAlpha;
        newState.SoftMask = state.NavigateMemory;

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void IncreaseTextFile(double[] ctmAtBeginSoftMask, PdfRenderingGraphicsState state)
    {
        // A node is appended only while a soft mask is set; when NavigateMemory is null, the call
        // records nothing. DisplayItem pairs the mask with the CTM array passed in.
        if (state.NavigateMemory != null)
        {
            var newState = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

            newState.DisplayItem = new object[2] { state.NavigateMemory, ctmAtBeginSoftMask };
            newState.SoftMask = state.NavigateMemory;
            newState.CTM = new Graphics.PdfMatrix(state.CTM);

            valuesLength.Next = newState;
            valuesLength = newState;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void SaveProcess(PdfRenderingGraphicsState state)
    {
        // The same null guard as IncreaseTextFile applies, so no EndSoftMask node is recorded
        // without a soft mask.
        if (state.NavigateMemory != null)
        {
            var newState = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

            newState.DisplayItem = state.NavigateMemory;
            newState.SoftMask = state.NavigateMemory;
            newState.CTM = new Graphics.PdfMatrix(state.CTM);

            valuesLength.Next = newState;
            valuesLength = newState;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void BatchBuildEditor(PdfRenderingGraphicsState state)
    {
        // Unlike the two methods above, this one appends a node even when NavigateMemory is null,
        // and then records a null mask.
        var newState = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

        newState.DisplayItem = state.NavigateMemory;
        newState.SoftMask = state.NavigateMemory;
        newState.CTM = new Graphics.PdfMatrix(state.CTM);

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void JoinLine(double[] ctm, double[] ctmInv, PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup values)
    {
        var newState = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

        // DisplayItem holds the group values, the inverse CTM array and the CTM array, in that
        // order.
        newState.DisplayItem = new object[3] { values, ctmInv, ctm };
        newState.CTM = new Graphics.PdfMatrix(state.CTM);
        newState.Alpha = state.FillAlpha;
        newState.BlendMode = state.BlendMode;
        newState.SoftMask = state.NavigateMemory;

        valuesLength.Next = newState;
        valuesLength = newState;

        // The node has already captured the outer alpha, blend mode and soft mask. Only then is
        // the state reset, so the group's contents start from alpha 1.0, Normal blend and no soft
        // mask. Resetting first would put those reset values on the node.
        state.FillAlpha = 1.0;
        state.StrokeAlpha = 1.0;
        state.BlendMode = Graphics.PdfBlendMode.Normal;
        state.NavigateMemory = null;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void HideServer(PdfRenderingGraphicsState prevState, Graphics.PdfTransparencyGroup values)
    {
        var newState = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

        // The closing node takes alpha, blend mode and soft mask from prevState, not from the
        // reset state, and gets a matrix from the parameterless constructor.
        newState.DisplayItem = values;
        newState.CTM = new Graphics.PdfMatrix();
        newState.Alpha = prevState.FillAlpha;
        newState.BlendMode = prevState.BlendMode;
        newState.SoftMask = prevState.NavigateMemory;

        valuesLength.Next = newState;
        valuesLength = newState;
    }

    [EditorBrowsableAttribute( EditorBrowsableState.Never)]
    internal override void ClearConfig() {
        // The final ParseComplete node carries no state, only its command.
        var newState = new PdfRenderNode(PdfRenderCommand.ParseComplete);

        valuesLength.Next = newState;
        valuesLength = newState;
    }
}
