/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects rather than painting
 * them. The constructor makes windowEnabled the head and activeTimer the tail. Each override
 * appends at most one node, tagged with a PdfRenderCommand and filled from the passed graphics
 * state, by linking it after activeTimer and then advancing activeTimer, so node order follows
 * call order. StrokePath and FillPath nodes also carry the path's bounding box transformed by the
 * CTM. The state is written only by the two clip methods, which raise ClipDepth, and by
 * BatchBuildProject, which resets alpha, blend mode and soft mask.
 */
using System;
using System.ComponentModel;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class TreeNodeSettings : AssistantSettings
    {
        internal TreeNodeSettings(PdfRenderNode childSession)
        {
            // A null argument gets a None node as the head, so every append has a node to link
            // after; windowEnabled keeps the head while activeTimer moves along the tail.
            windowEnabled = childSession != null ? childSession : new PdfRenderNode(PdfRenderCommand.None);

            activeTimer = windowEnabled;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteBitmap(PdfRenderingGraphicsState childSession)
        {
            // Save and restore nodes record only the stroke side of the colour state (colour
            // space, colour, alpha, pattern) plus blend mode and soft mask; the fill side is not
            // stored.
            PdfRenderNode firstId = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            firstId.DisplayItem = childSession.ReduceConfig;
            firstId.CTM = new PdfMatrix(childSession.CTM);
            firstId.ColorSpace = childSession.StrokeColorSpace;
            firstId.Color = childSession.StrokeColor;
            firstId.Alpha = childSession.StrokeAlpha;
            firstId.Pattern = childSession.StrokePattern;
            firstId.BlendMode = childSession.BlendMode;
            firstId.SoftMask = childSession.TestBitmap;

            // Appending takes two steps: link after the current tail, then make the new node the
            // tail. Every method ends this way, so skipping the second step would make the next
            // node overwrite this one's link.
            activeTimer.Next = firstId;
            activeTimer = firstId;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildReference(PdfRenderingGraphicsState childSession)
        {
            // This holds the state's values at the moment of the restore call, stroke side only,
            // just like the save node.
            PdfRenderNode firstId = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            firstId.DisplayItem = childSession.ReduceConfig;
            firstId.CTM = new PdfMatrix(childSession.CTM);
            firstId.ColorSpace = childSession.StrokeColorSpace;
            firstId.Color = childSession.StrokeColor;
            firstId.Alpha = childSession.StrokeAlpha;
            firstId.Pattern = childSession.StrokePattern;
            firstId.BlendMode = childSession.BlendMode;
            firstId.SoftMask = childSession.TestBitmap;

            activeTimer.Next = firstId;
            activeTimer = firstId;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildStream(PdfRenderingGraphicsState childSession)
        {
            // Only the CTM and blend mode are recorded; colour, alpha and mask fields keep
            // whatever the constructor gave them.
            PdfRenderNode firstId = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            firstId.CTM = new PdfMatrix(childSession.CTM);
            firstId.BlendMode = childSession.BlendMode;

            activeTimer.Next = firstId;
            activeTimer = firstId;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleToolbar(ExtensibleGraphicPath childSession, PdfRenderingGraphicsState firstId, bool query)
        {
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // The path writes its own bounding box, in path coordinates, into the node's four
            // bound fields through ref.
            childSession.BuildReference(ref activeGenerator.LLX, ref activeGenerator.LLY, ref activeGenerator.URX, ref activeGenerator.URY);

            // A stroke reaches half the line width past the path, so the box grows by that much on
            // each side: bounds (0,0)-(10,10) with LineWidth 2 become (-1,-1)-(11,11) before the
            // transform.
            double logEnabled = firstId.LineWidth / 2.0;

            activeGenerator.LLX -= logEnabled;
            activeGenerator.LLY -= logEnabled;
            activeGenerator.URX += logEnabled;
            activeGenerator.URY += logEnabled;

            double viewComponent;
            double addInstance;
            // All four corners are transformed. Min and max then reorder them, because a
            // flip or negative scale in the CTM can swap which corner is lower-left.
            firstId.CTM.TransformPoint(activeGenerator.LLX, activeGenerator.LLY, out viewComponent, out addInstance);

            double metaEvent;
            double toolbarDock;
            firstId.CTM.TransformPoint(activeGenerator.URX, activeGenerator.URY, out metaEvent, out toolbarDock);
            double x3;
            double y3;
            firstId.CTM.TransformPoint(activeGenerator.LLX, activeGenerator.URY, out x3, out y3);
            double x4;
            double y4;
            firstId.CTM.TransformPoint(activeGenerator.URX, activeGenerator.LLY, out x4, out y4);

            // For a CTM that maps x to -x, LLX 0 stays 0 and URX 10 becomes -10, so the minimum
            // makes -10 the new LLX.
            activeGenerator.LLX = Math.Min(Math.Min(viewComponent, metaEvent), Math.Min(x3, x4));
            activeGenerator.LLY = Math.Min(Math.Min(addInstance, toolbarDock), Math.Min(y3, y4));
            activeGenerator.URX = Math.Max(Math.Max(viewComponent, metaEvent), Math.Max(x3, x4));
            activeGenerator.URY = Math.Max(Math.Max(addInstance, toolbarDock), Math.Max(y3, y4));

            activeGenerator.DisplayItem = childSession.OrderConnection();
            activeGenerator.CTM = new PdfMatrix(firstId.CTM);
            activeGenerator.ColorSpace = firstId.StrokeColorSpace;
            activeGenerator.Color = firstId.StrokeColor;
            activeGenerator.Alpha = firstId.StrokeAlpha;
            activeGenerator.Pattern = firstId.StrokePattern;
            activeGenerator.StrokeCtx =new StrokeContext();
            activeGenerator.StrokeCtx.LineJoin = firstId.LineJoin;
            activeGenerator.StrokeCtx.LineCap = firstId.LineCap;
            activeGenerator.StrokeCtx.LineWidth = firstId.LineWidth;
            activeGenerator.StrokeCtx.MiterLimit = firstId.MiterLimit;
            // Counters that do not come from the state start at zero or false for each new stroke
            // node.
            activeGenerator.StrokeCtx.Sn = 0;
            activeGenerator.StrokeCtx.Bn = 0;
            activeGenerator.StrokeCtx.IsDot = false;
            activeGenerator.StrokeCtx.DashPattern = firstId.DashPattern;
            activeGenerator.StrokeCtx.DashPhase = firstId.DashPhase;
            activeGenerator.StrokeCtx.Toggle = false;
            activeGenerator.StrokeCtx.Offset = 0;
            activeGenerator.StrokeCtx.Phase = 0.0;
            activeGenerator.BlendMode = firstId.BlendMode;
            activeGenerator.SoftMask = firstId.TestBitmap;

            // query sets Flags to 1; otherwise Flags is left untouched.
            if (query)
            {
                activeGenerator.Flags = 1;
            }

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintPackage(ExtensibleGraphicPath childSession, PdfRenderingGraphicsState firstId, PdfFillMode query, bool windowEnabled)
        {
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.FillPath);

            // A fill gets no widening, so the path box is transformed as it is, with the same
            // four-corner min and max as the stroke.
            childSession.BuildReference(ref activeGenerator.LLX, ref activeGenerator.LLY, ref activeGenerator.URX, ref activeGenerator.URY);

            double logEnabled;
            double tabMenus;
            firstId.CTM.TransformPoint(activeGenerator.LLX, activeGenerator.LLY, out logEnabled, out tabMenus);

            double mutexName;
            double documentItem;
            firstId.CTM.TransformPoint(activeGenerator.URX, activeGenerator.URY, out mutexName, out documentItem);
            double x3;
            double y3;
            firstId.CTM.TransformPoint(activeGenerator.LLX, activeGenerator.URY, out x3, out y3);
            double x4;
            double y4;
            firstId.CTM.TransformPoint(activeGenerator.URX, activeGenerator.LLY, out x4, out y4);

            activeGenerator.LLX = Math.Min(Math.Min(logEnabled, mutexName), Math.Min(x3, x4));
            activeGenerator.LLY = Math.Min(Math.Min(tabMenus, documentItem), Math.Min(y3, y4));
            activeGenerator.URX = Math.Max(Math.Max(logEnabled, mutexName), Math.Max(x3, x4));
            activeGenerator.URY = Math.Max(Math.Max(tabMenus, documentItem), Math.Max(y3, y4));

            activeGenerator.DisplayItem = childSession.OrderConnection();
            activeGenerator.CTM = new PdfMatrix(firstId.CTM);
            activeGenerator.ColorSpace = firstId.FillColorSpace;
            activeGenerator.Color = firstId.FillColor;
            activeGenerator.Alpha = firstId.FillAlpha;
            activeGenerator.Pattern = firstId.FillPattern;
            activeGenerator.BlendMode = firstId.BlendMode;
            activeGenerator.SoftMask = firstId.TestBitmap;
            // Flags bits are 1 for windowEnabled and 2 for even-odd: both together give 3, and
            // nonzero winding without windowEnabled gives 0.
            activeGenerator.Flags = 0;

            if (windowEnabled)
            {
                activeGenerator.Flags++;
            }

            if (query == PdfFillMode.EvenOdd)
            {
                activeGenerator.Flags += 2;
            }

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitOutline(ExtensibleGraphicPath childSession, PdfRenderingGraphicsState firstId, PdfFillMode query, bool windowEnabled)
        {
            // The clip depth on the passed state rises before the node is built, so callers see
            // the deeper value afterwards; no bounding box is computed for clips.
            firstId.ClipDepth += 1;

            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.ClipPath);

            activeGenerator.DisplayItem = childSession.OrderConnection();
            activeGenerator.CTM = new PdfMatrix(firstId.CTM);
            activeGenerator.ColorSpace = firstId.FillColorSpace;
            activeGenerator.Color = firstId.FillColor;
            activeGenerator.Alpha = firstId.FillAlpha;
            activeGenerator.BlendMode = firstId.BlendMode;
            activeGenerator.SoftMask = firstId.TestBitmap;
            activeGenerator.Flags = 0;

            if (query == PdfFillMode.EvenOdd)
            {
                activeGenerator.Flags += 2;
            }

            // windowEnabled adds 1 and puts the low byte of FreeDisk into bits 24-31: FreeDisk
            // 0x1234 with even-odd gives 2 + 1 + 0x34000000 = 0x34000003. Flags starts at 0 here,
            // so the additions do not carry into each other.
            if (windowEnabled)
            {
                activeGenerator.Flags++;

                uint logEnabled = (uint)(firstId.FreeDisk & 0xFF);

                activeGenerator.Flags += (logEnabled) << 24;
            }

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterActivity(ExtensibleGraphicPath childSession, PdfRenderingGraphicsState firstId)
        {
            // Like ExitOutline, this raises ClipDepth on the state; the node carries the full
            // stroke context but no pattern and no bounds.
            firstId.ClipDepth += 1;

            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            activeGenerator.DisplayItem = childSession.OrderConnection();
            activeGenerator.CTM = new PdfMatrix(firstId.CTM);
            activeGenerator.ColorSpace = firstId.StrokeColorSpace;
            activeGenerator.Color = firstId.StrokeColor;
            activeGenerator.Alpha = firstId.StrokeAlpha;
            activeGenerator.StrokeCtx = new StrokeContext();
            activeGenerator.StrokeCtx.LineJoin = firstId.LineJoin;
            activeGenerator.StrokeCtx.LineCap = firstId.LineCap;
            activeGenerator.StrokeCtx.LineWidth = firstId.LineWidth;
            activeGenerator.StrokeCtx.MiterLimit = firstId.MiterLimit;
            activeGenerator.StrokeCtx.Sn = 0;
            activeGenerator.StrokeCtx.Bn = 0;
            activeGenerator.StrokeCtx.IsDot = false;
            activeGenerator.StrokeCtx.DashPattern = firstId.DashPattern;
            activeGenerator.StrokeCtx.DashPhase = firstId.DashPhase;
            activeGenerator.StrokeCtx.Toggle = false;
            activeGenerator.StrokeCtx.Offset = 0;
            activeGenerator.StrokeCtx.Phase = 0.0;
            activeGenerator.BlendMode = firstId.BlendMode;
            activeGenerator.SoftMask = firstId.TestBitmap;

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceDockingPane(GraphicShading childSession, PdfRenderingGraphicsState firstId, bool query, bool windowEnabled)
        {
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.FillShading);
            activeGenerator.DisplayItem = childSession;
            activeGenerator.CTM = new PdfMatrix(firstId.CTM);
            // windowEnabled picks the stroke alpha, otherwise the fill alpha; query adds flag 4.
            activeGenerator.Alpha = windowEnabled ? firstId.StrokeAlpha : firstId.FillAlpha;
            activeGenerator.BlendMode = firstId.BlendMode;
            activeGenerator.SoftMask = firstId.TestBitmap;

            if (query)
            {
                activeGenerator.Flags += 4;
            }

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectAddin(GraphicImage childSession, PdfRenderingGraphicsState firstId)
        {
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.FillImage);
            activeGenerator.DisplayItem = childSession;
            activeGenerator.CTM = new PdfMatrix(firstId.CTM);
            activeGenerator.Alpha = firstId.FillAlpha;
            activeGenerator.BlendMode = firstId.BlendMode;
            activeGenerator.SoftMask = firstId.TestBitmap;
            // Flag 16 is OR-ed in, so any bits already set stay set.
            activeGenerator.Flags |= 16;

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleCondition(GraphicImage childSession, PdfRenderingGraphicsState firstId)
        {
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            activeGenerator.DisplayItem = childSession;
            activeGenerator.CTM = new PdfMatrix(firstId.CTM);
            // PDF paints an image mask with the current fill colour, so the fill-side colour
            // space, colour and pattern are recorded.
            activeGenerator.ColorSpace = firstId.FillColorSpace;
            activeGenerator.Color = firstId.FillColor;

            activeGenerator.Alpha = firstId.FillAlpha;
            activeGenerator.Pattern = firstId.FillPattern;
            activeGenerator.BlendMode = firstId.BlendMode;
            activeGenerator.SoftMask = firstId.TestBitmap;

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearOutline(GraphicPattern childSession, PdfRenderingGraphicsState firstId)
        {
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            activeGenerator.DisplayItem = childSession;
            activeGenerator.CTM = new PdfMatrix(firstId.CTM);
            // Only the pattern, CTM and soft mask are recorded for the start of a tile.
            activeGenerator.SoftMask = firstId.TestBitmap;

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearDatabase(GraphicPattern childSession)
        {
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            activeGenerator.DisplayItem = childSession;
            // No state is passed here, so the end node gets a default-constructed matrix instead
            // of a CTM.
            activeGenerator.CTM = new PdfMatrix();

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewComponent(ExtensibleGraphicPath childSession, PdfRenderingGraphicsState firstId, PdfMatrix query, bool windowEnabled)
        {
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem pairs the path with the stroke pattern when windowEnabled, otherwise
            // with the fill pattern. Flags is 8 for stroke and 0 for fill, and alpha follows the
            // same choice.
            activeGenerator.DisplayItem = new object[2] { childSession.OrderConnection(), windowEnabled ? firstId.StrokePattern : firstId.FillPattern };
            activeGenerator.CTM = new PdfMatrix(firstId.CTM);
            activeGenerator.Flags = (uint)(windowEnabled ? 8 : 0);
            activeGenerator.StrokeCtx = new StrokeContext();
            activeGenerator.StrokeCtx.LineWidth = firstId.LineWidth;
            activeGenerator.StrokeCtx.MiterLimit = firstId.MiterLimit;
            activeGenerator.Alpha = windowEnabled ? firstId.StrokeAlpha : firstId.FillAlpha;
            activeGenerator.SoftMask = firstId.TestBitmap;

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterView(double[] childSession, PdfRenderingGraphicsState firstId)
        {
            // Nothing is appended without a soft mask. GeneratePackage checks the same condition,
            // so begin and end nodes pair up only if a mask is present at both calls.
            if (firstId.TestBitmap != null)
            {
                PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

                // DisplayItem holds the mask first and the double array second.
                activeGenerator.DisplayItem = new object[2] { firstId.TestBitmap, childSession };
                activeGenerator.SoftMask = firstId.TestBitmap;
                activeGenerator.CTM = new PdfMatrix(firstId.CTM);

                activeTimer.Next = activeGenerator;
                activeTimer = activeGenerator;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GeneratePackage(PdfRenderingGraphicsState childSession)
        {
            if (childSession.TestBitmap != null)
            {
                PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                activeGenerator.DisplayItem = childSession.TestBitmap;
                activeGenerator.SoftMask = childSession.TestBitmap;
                activeGenerator.CTM = new PdfMatrix(childSession.CTM);

                activeTimer.Next = activeGenerator;
                activeTimer = activeGenerator;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinReference(PdfRenderingGraphicsState childSession)
        {
            // Unlike the begin and end methods, this appends a node even when TestBitmap is null.
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            activeGenerator.DisplayItem = childSession.TestBitmap;
            activeGenerator.SoftMask = childSession.TestBitmap;
            activeGenerator.CTM = new PdfMatrix(childSession.CTM);

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildProject(double[] childSession, double[] firstId, PdfRenderingGraphicsState query, PdfTransparencyGroup windowEnabled)
        {
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem stores group, firstId and childSession, the reverse of the parameter
            // order.
            activeGenerator.DisplayItem = new object[3] { windowEnabled, firstId, childSession };
            activeGenerator.CTM = new PdfMatrix(query.CTM);
            activeGenerator.Alpha = query.FillAlpha;
            activeGenerator.BlendMode = query.BlendMode;
            activeGenerator.SoftMask = query.TestBitmap;

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;

            // The node has already captured the outer alpha, blend mode and soft mask, so
            // resetting them now means nodes recorded inside the group see alpha 1, no blend mode
            // and no mask. Doing these steps in the other order would store the reset values in
            // the node.
            query.FillAlpha = 1;
            query.StrokeAlpha = 1;
            query.BlendMode = PdfBlendMode.None;
            query.TestBitmap = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveDockingPane(PdfRenderingGraphicsState childSession, PdfTransparencyGroup firstId)
        {
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            activeGenerator.DisplayItem = firstId;
            // The end node also gets a default-constructed matrix; alpha, blend mode and soft mask
            // come from the state as it stands at this call, which this method leaves unchanged.
            activeGenerator.CTM = new PdfMatrix();
            activeGenerator.Alpha = childSession.FillAlpha;
            activeGenerator.BlendMode = childSession.BlendMode;
            activeGenerator.SoftMask = childSession.TestBitmap;

            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitTextFile()
        {
            // Appends a ParseComplete node with only its command set, after everything recorded so
            // far.
            PdfRenderNode activeGenerator = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            activeTimer.Next = activeGenerator;
            activeTimer = activeGenerator;
        }
    }
}
