/*
 * Records drawing commands as a singly linked list of PdfRenderNode objects, one node per call, in
 * call order. The list starts at a head node whose command is None; each method builds a node,
 * copies the parts of the graphics state that command needs, links it after the current tail and
 * makes it the new tail. EditNetwork exposes the head and CloseControl the tail, so a consumer
 * walks from EditNetwork through Next. Several methods come in begin/end pairs (save/restore, soft
 * mask, group, transparency group, pattern tile, clip/EndClip) that the caller must issue in
 * matching order. Some methods also change the graphics state passed in: the two path clips raise
 * ClipDepth, and UpdateOutline resets alpha, blend mode and ClearEmulator.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.ComponentModel;

    using MivaFen.Graphics;

    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Represents a on scope caller.
    /// </summary>
    internal class FunctionScope
    {
        #region Fields

        /// <summary>
        /// A <see cref="PdfRenderNode"/> node field.
        /// </summary>
        protected PdfRenderNode nameInitialized;

        /// <summary>
        /// A <see cref="PdfRenderNode"/> current node field.
        /// </summary>
        protected PdfRenderNode dataEnabled;

        /// <summary>
        /// A bool flag indicating fill/stroke order.
        /// </summary>
        protected bool urlPosition;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of <see cref="FunctionScope"/> cass.
        /// </summary>
        internal FunctionScope()
        {
            // The head node carries the None command and no drawing data, so every append can
            // write to dataEnabled.Next without first checking whether the list is empty.
            nameInitialized = new PdfRenderNode(PdfRenderCommand.None);
            nameInitialized.RenderingMatrix = new PdfMatrix();

            // Head and tail start as the same node. Each method below links its node after the
            // tail and then advances the tail, so the list order matches the call order.
            dataEnabled = nameInitialized;

            // Nothing in this class assigns this field again, so UnregisterPane reports false
            // unless a derived class sets the protected field.
            urlPosition = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a start call.
        /// </summary>
        internal PdfRenderNode EditNetwork
        {
            // Nothing in this class reassigns nameInitialized, so this stays the None head node
            // for the life of the object. Walking from here through Next visits every appended
            // node.
            get { return nameInitialized; }
        }

        /// <summary>
        /// Gets a current call.
        /// </summary>
        internal PdfRenderNode CloseControl
        {
            // This is the last node appended, or the head itself while nothing has been appended
            // yet.
            get { return dataEnabled; }
        }

        /// <summary>
        /// Gets a state if draw fill after stroke.
        /// </summary>
        internal bool UnregisterPane
        {
            get { return urlPosition; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="previousUserData"><see cref="PdfMatrix"/>.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachCondition(PdfRenderingGraphicsState uriList, PdfMatrix previousUserData)
        {
            // The SaveGraphicsState node takes the stroke-side colour space, colour, alpha and
            // pattern from the state and none of the fill-side values. UpdateDomain writes the
            // matching RestoreGraphicsState node.
            var newNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

            newNode.DisplayItem = uriList.SplitDevice;
            // A new PdfMatrix is built from the state's CTM, but the rendering matrix argument is
            // assigned exactly as passed.
            newNode.CTM = new PdfMatrix(uriList.CTM);
            newNode.RenderingMatrix = previousUserData;

            newNode.ColorSpace = uriList.StrokeColorSpace;
            newNode.Color = uriList.StrokeColor;
            newNode.Alpha = uriList.StrokeAlpha;

            newNode.Pattern = uriList.StrokePattern;

            newNode.BlendMode = uriList.BlendMode;
            newNode.SoftMask = uriList.ClearEmulator;

            // Link first, then advance. In the reverse order the new node would point at itself,
            // and the old tail would never be linked to it.
            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="previousUserData"><see cref="PdfMatrix"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void UpdateDomain(PdfRenderingGraphicsState uriList, PdfMatrix previousUserData)
        {
            // The fields copied here are the same as in AttachCondition; only the command differs.
            // The node therefore describes the state as it stands when the restore is recorded.
            var newNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

            newNode.DisplayItem = uriList.SplitDevice;
            newNode.CTM = new PdfMatrix(uriList.CTM);
            newNode.RenderingMatrix = previousUserData;

            newNode.ColorSpace = uriList.StrokeColorSpace;
            newNode.Color = uriList.StrokeColor;
            newNode.Alpha = uriList.StrokeAlpha;

            newNode.Pattern = uriList.StrokePattern;

            newNode.BlendMode = uriList.BlendMode;
            newNode.SoftMask = uriList.ClearEmulator;
            
            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="PdfRenderingGraphicsState"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void PrintComponent(PdfRenderingGraphicsState uriList)
        {
            // This node holds only the CTM and the blend mode. It has no colour, alpha, soft mask
            // or rendering matrix assigned here.
            var newNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

            newNode.CTM = new PdfMatrix(uriList.CTM);
            newNode.BlendMode = uriList.BlendMode;
       
            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicPath"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        /// <param name="dataEnabled">Bool flag indicating curve adaptive resolution.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void RebuildAddin(GraphicPath uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized, bool dataEnabled)
        {
            // Builds a StrokePath node with a bounding box in the space reached through the
            // state's CTM. The parameters named nameInitialized and dataEnabled hide the fields of
            // the same name, so the append at the end must use this.dataEnabled.
            var newNode = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // The four box fields are passed to the path by reference. The values left in them are
            // then treated as the path's lower-left and upper-right corners before any transform.
            uriList.PrintComponent(ref newNode.LLX, ref newNode.LLY, ref newNode.URX, ref newNode.URY);

            // A stroke reaches half its width past the path on each side, so the box grows by that
            // much in all four directions. With a box of 10..50 and a line width of 4, the result
            // is 8..52.
            double halfLinewidth = previousUserData.LineWidth / 2;

            newNode.LLX -= halfLinewidth;
            newNode.LLY -= halfLinewidth;
            newNode.URX += halfLinewidth;
            newNode.URY += halfLinewidth;

            // All four corners are transformed. The resulting box is built from these four
            // points.
            PdfPoint ll = previousUserData.CTM.TransformPoint(newNode.LLX, newNode.LLY);
            PdfPoint ur = previousUserData.CTM.TransformPoint(newNode.URX, newNode.URY);
            PdfPoint lr = previousUserData.CTM.TransformPoint(newNode.URX, newNode.LLY);
            PdfPoint ul = previousUserData.CTM.TransformPoint(newNode.LLX, newNode.URY);

            // Under rotation, opposite corners do not stay opposite. For a 2-by-1 box turned 90
            // degrees by (x,y)→(-y,x), the corners map to (0,0), (-1,2), (0,2) and (-1,0). Using
            // ll and ur alone would give LLX 0 and URX -1. Taking the min and max over all four
            // points gives X -1..0 and Y 0..2.
            newNode.LLX = System.Math.Min(System.Math.Min(ll.X, ur.X), System.Math.Min(lr.X, ul.X));
            newNode.LLY = System.Math.Min(System.Math.Min(ll.Y, ur.Y), System.Math.Min(lr.Y, ul.Y));
            newNode.URX = System.Math.Max(System.Math.Max(ll.X, ur.X), System.Math.Max(lr.X, ul.X));
            newNode.URY = System.Math.Max(System.Math.Max(ll.Y, ur.Y), System.Math.Max(lr.Y, ul.Y));

            newNode.DisplayItem = uriList;
            newNode.CTM = new PdfMatrix(previousUserData.CTM);
            newNode.RenderingMatrix = nameInitialized;
            
            // Flags is assigned only when the bool argument is true, giving bit 0x1. Otherwise the
            // node keeps whatever value its constructor gave.
            if (dataEnabled)
            {
                newNode.Flags = 1;
            }

            newNode.ColorSpace = previousUserData.StrokeColorSpace;
            newNode.Color = previousUserData.StrokeColor;
            newNode.Alpha = previousUserData.StrokeAlpha;

            newNode.Pattern = previousUserData.StrokePattern;

            // Each stroke node gets its own StrokeContext. Its Ctm is the rendering-matrix
            // argument, not the state's CTM, which is stored separately on the node.
            newNode.StrokeCtx = new StrokeContext();

            newNode.StrokeCtx.Ctm = nameInitialized;

            newNode.StrokeCtx.LineJoin = previousUserData.LineJoin;
            newNode.StrokeCtx.LineCap = previousUserData.LineCap;
            newNode.StrokeCtx.LineWidth = previousUserData.LineWidth;
            newNode.StrokeCtx.MiterLimit = previousUserData.MiterLimit;

            // Apart from the dash pattern and dash phase copied below, the remaining stroke
            // context fields start at zero or false for every node.
            newNode.StrokeCtx.Sn = 0;
            newNode.StrokeCtx.Bn = 0;
            newNode.StrokeCtx.IsDot = false;

            newNode.StrokeCtx.DashPattern = previousUserData.DashPattern;
            newNode.StrokeCtx.DashPhase = previousUserData.DashPhase;
            newNode.StrokeCtx.Toggle = false;

            newNode.StrokeCtx.Offset = 0;
            newNode.StrokeCtx.Phase = 0;

            newNode.BlendMode = previousUserData.BlendMode;
            newNode.SoftMask = previousUserData.ClearEmulator;

            // The this prefix is required here. Without it, the name resolves to the bool
            // parameter and neither statement compiles.
            this.dataEnabled.Next = newNode;
            this.dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicPath"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        /// <param name="dataEnabled">
        /// <see cref="PdfFillMode"/> indicate inner/outer filled path.
        /// </param>
        /// <param name="urlPosition">Bool flag indicating rule filled path.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ReduceActivator(GraphicPath uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized, PdfFillMode dataEnabled, bool urlPosition)
        {
            // Builds a FillPath node. The box is handled as in the stroke case but without the
            // half-line-width padding, because a fill does not depend on line width.
            var newNode = new PdfRenderNode(PdfRenderCommand.FillPath);

            uriList.PrintComponent(ref newNode.LLX, ref newNode.LLY, ref newNode.URX, ref newNode.URY);

            // Corner transform and min/max follow the same four-point method as the stroke node,
            // so rotated or skewed CTMs still produce an ordered box.
            PdfPoint ll = previousUserData.CTM.TransformPoint(newNode.LLX, newNode.LLY);
            PdfPoint ur = previousUserData.CTM.TransformPoint(newNode.URX, newNode.URY);
            PdfPoint lr = previousUserData.CTM.TransformPoint(newNode.URX, newNode.LLY);
            PdfPoint ul = previousUserData.CTM.TransformPoint(newNode.LLX, newNode.URY);

            newNode.LLX = System.Math.Min(System.Math.Min(ll.X, ur.X), System.Math.Min(lr.X, ul.X));
            newNode.LLY = System.Math.Min(System.Math.Min(ll.Y, ur.Y), System.Math.Min(lr.Y, ul.Y));
            newNode.URX = System.Math.Max(System.Math.Max(ll.X, ur.X), System.Math.Max(lr.X, ul.X));
            newNode.URY = System.Math.Max(System.Math.Max(ll.Y, ur.Y), System.Math.Max(lr.Y, ul.Y));

            newNode.DisplayItem = uriList;
            newNode.CTM = new PdfMatrix(previousUserData.CTM);
            newNode.RenderingMatrix = nameInitialized;
            
            // A fill node takes the fill-side colour space, colour, alpha and pattern, where the
            // stroke and save/restore nodes take the stroke-side ones.
            newNode.ColorSpace = previousUserData.FillColorSpace;
            newNode.Color = previousUserData.FillColor;
            newNode.Alpha = previousUserData.FillAlpha;
            newNode.Pattern = previousUserData.FillPattern;
        
            newNode.BlendMode = previousUserData.BlendMode;
            newNode.SoftMask = previousUserData.ClearEmulator;

            // Flags is cleared first, so the additions below act as bit ORs. Each bit is added at
            // most once, starting from zero. The bool argument sets 0x1 and the Winding fill mode
            // sets 0x2; with both, Flags is 3.
            newNode.Flags = 0;
            
            if (urlPosition)
            {
                newNode.Flags += 0x0001;
            }

            if (dataEnabled == PdfFillMode.Winding)
            {
                newNode.Flags += 0x0002;
            }

            // The parameter dataEnabled is a PdfFillMode that hides the field, so the tail must be
            // reached through this.
            this.dataEnabled.Next = newNode;
            this.dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicPath"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        /// <param name="dataEnabled">
        /// <see cref="PdfFillMode"/> indicate inner/outer filled path.
        /// </param>
        /// <param name="urlPosition">Bool flag indicating rule filled path.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void TestPage(GraphicPath uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized, PdfFillMode dataEnabled, bool urlPosition)
        {
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicPath"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        /// <param name="dataEnabled">
        /// <see cref="PdfFillMode"/> indicate inner/outer filled path.
        /// </param>
        /// <param name="urlPosition">Bool flag indicating rule filled path.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ViewPartition(GraphicPath uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized, PdfFillMode dataEnabled, bool urlPosition)
        {
            // The caller's state is changed before the node is built: ClipDepth rises by one for
            // each clip recorded here or in RegisterOptions. CheckDisk does not lower it.
            previousUserData.ClipDepth = previousUserData.ClipDepth + 1;

            // Unlike fill and stroke nodes, a ClipPath node gets no bounding box computed here.
            var newNode = new PdfRenderNode(PdfRenderCommand.ClipPath);

            newNode.DisplayItem = uriList;
            newNode.CTM = new PdfMatrix(previousUserData.CTM);
            newNode.RenderingMatrix = nameInitialized;

            newNode.ColorSpace = previousUserData.FillColorSpace;
            newNode.Color = previousUserData.FillColor;
            newNode.Alpha = previousUserData.FillAlpha;

            newNode.BlendMode = previousUserData.BlendMode;
            newNode.SoftMask = previousUserData.ClearEmulator;

            // Bit 0x2 marks the Winding fill mode and bit 0x1 marks the bool argument. When the
            // bool is true, the low byte of SortControl is also placed in bits 24–31. For example,
            // Winding, true and SortControl 5 give 2 + 1 + (5 << 24) = 0x05000003.
            newNode.Flags = 0;

            if (dataEnabled == PdfFillMode.Winding)
            {
                newNode.Flags += 0x0002;
            }

            if (urlPosition)
            {
                newNode.Flags += 0x0001;

                // The byte conversion keeps only the low eight bits. After the shift by 24 they
                // cannot overlap the two low flag bits.
                uint depth = (uint)((byte)previousUserData.SortControl & (byte)0xff);

                newNode.Flags += (uint)(depth << 24);
            }

            // The this prefix is needed because the parameter dataEnabled is a PdfFillMode.
            this.dataEnabled.Next = newNode;
            this.dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicPath"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void RegisterOptions(GraphicPath uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized)
        {
            // Like ViewPartition, this raises the caller's ClipDepth by one before recording the
            // node. The node takes stroke-side colour values and no pattern, bounding box or
            // flags.
            previousUserData.ClipDepth = previousUserData.ClipDepth + 1;

            var newNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            newNode.DisplayItem = uriList;
            newNode.CTM = new PdfMatrix(previousUserData.CTM);
            newNode.RenderingMatrix = nameInitialized;

            newNode.ColorSpace = previousUserData.StrokeColorSpace;
            newNode.Color = previousUserData.StrokeColor;
            newNode.Alpha = previousUserData.StrokeAlpha;

            // The stroke context is filled the same way as in RebuildAddin: line geometry and dash
            // values come from the state, the rest start at zero or false, and Ctm is the
            // rendering-matrix argument.
            newNode.StrokeCtx = new StrokeContext();

            newNode.StrokeCtx.Ctm = nameInitialized;

            newNode.StrokeCtx.LineJoin = previousUserData.LineJoin;
            newNode.StrokeCtx.LineCap = previousUserData.LineCap;
            newNode.StrokeCtx.LineWidth = previousUserData.LineWidth;
            newNode.StrokeCtx.MiterLimit = previousUserData.MiterLimit;

            newNode.StrokeCtx.Sn = 0;
            newNode.StrokeCtx.Bn = 0;
            newNode.StrokeCtx.IsDot = false;

            newNode.StrokeCtx.DashPattern = previousUserData.DashPattern;
            newNode.StrokeCtx.DashPhase = previousUserData.DashPhase;
            newNode.StrokeCtx.Toggle = false;

            newNode.StrokeCtx.Offset = 0;
            newNode.StrokeCtx.Phase = 0;

            newNode.BlendMode = previousUserData.BlendMode;
            newNode.SoftMask = previousUserData.ClearEmulator;

            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void CheckDisk()
        {
            // EndClip holds only a fresh rendering matrix and no graphics-state values. It marks a
            // point in the sequence, and ClipDepth is left unchanged.
            var newNode = new PdfRenderNode(PdfRenderCommand.EndClip);

            newNode.RenderingMatrix = new PdfMatrix();

            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicShading"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        /// <param name="dataEnabled">Bool flag setting the 0x0004 node flag.</param>
        /// <param name="urlPosition">Bool flag selecting the stroke alpha instead of the fill alpha.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SortPane(GraphicShading uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized, bool dataEnabled, bool urlPosition)
        {
            // A FillShading node records no colour space or colour, only alpha, blend mode and
            // soft mask. The second bool chooses the alpha: true takes StrokeAlpha and false takes
            // FillAlpha.
            var newNode = new PdfRenderNode(PdfRenderCommand.FillShading);

            newNode.DisplayItem = uriList;
            newNode.CTM = new PdfMatrix(previousUserData.CTM);
            newNode.RenderingMatrix = nameInitialized;

            newNode.Alpha = urlPosition
                ? previousUserData.StrokeAlpha
                : previousUserData.FillAlpha;

            newNode.BlendMode = previousUserData.BlendMode;
            newNode.SoftMask = previousUserData.ClearEmulator;

            // Bit 0x4 is added to whatever Flags the node constructor set, rather than to a
            // cleared value as in ReduceActivator.
            if (dataEnabled)
            {
                newNode.Flags += 0x0004;
            }

            // The this prefix is needed because the bool parameter dataEnabled hides the field.
            this.dataEnabled.Next = newNode;
            this.dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicImage"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void AddAssembly(GraphicImage uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized)
        {
            // For image nodes the roles of the matrices are swapped compared with path nodes. The
            // matrix argument becomes the node's CTM, and the state's CTM becomes the
            // RenderingMatrix.
            var newNode = new PdfRenderNode(PdfRenderCommand.FillImage);

            newNode.DisplayItem = uriList;
            newNode.CTM = new PdfMatrix(nameInitialized);

            // The array holds the unit square's corners as x,y pairs: (0,0), (1,0), (1,1), (0,1).
            // After TransformPoints the array is read back as the transformed corners.
            double[] coords = new double[8] { 0, 0, 1, 0, 1, 1, 0, 1 };
            nameInitialized.TransformPoints(coords);

            // Min and max over the four mapped corners give the image's box. For a matrix that
            // scales by 100 and 50 and moves to (10,20), the corners become (10,20), (110,20),
            // (110,70) and (10,70), so the box is 10,20 to 110,70.
            newNode.LLX = System.Math.Min(System.Math.Min(coords[0], coords[2]), System.Math.Min(coords[4], coords[6]));
            newNode.LLY = System.Math.Min(System.Math.Min(coords[1], coords[3]), System.Math.Min(coords[5], coords[7]));
            newNode.URX = System.Math.Max(System.Math.Max(coords[0], coords[2]), System.Math.Max(coords[4], coords[6]));
            newNode.URY = System.Math.Max(System.Math.Max(coords[1], coords[3]), System.Math.Max(coords[5], coords[7]));

            newNode.RenderingMatrix = new PdfMatrix(previousUserData.CTM);
            newNode.Alpha = previousUserData.FillAlpha;

            newNode.BlendMode = previousUserData.BlendMode;
            newNode.SoftMask = previousUserData.ClearEmulator;
            // Among the methods here, only FillImage sets bit 0x10. The other bits used are 0x1,
            // 0x2, 0x4, 0x8 and 24–31.
            newNode.Flags |= 0x0010;

            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicImage"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void CopyActivity(GraphicImage uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized)
        {
            // ClipImageMask uses the same matrix swap as FillImage but gets no bounding box and no
            // colour. Unlike the path clips, it does not change ClipDepth.
            var newNode = new PdfRenderNode(PdfRenderCommand.ClipImageMask);

            newNode.DisplayItem = uriList;
            newNode.CTM = new PdfMatrix(nameInitialized);
            newNode.RenderingMatrix = new PdfMatrix(previousUserData.CTM);

            newNode.Alpha = previousUserData.FillAlpha;

            newNode.BlendMode = previousUserData.BlendMode;

            newNode.SoftMask = previousUserData.ClearEmulator;

            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicImage"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void PrintDevice(GraphicImage uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized)
        {
            // If the image's Image is not an ImageRenderingSurface, the as-cast returns null and
            // the next line throws NullReferenceException.
            ImageRenderingSurface image = uriList.Image as ImageRenderingSurface;

            GraphicImage maskImage = new GraphicImage(new ImageRenderingSurface(image.PixelProvider.Image.Mask, true));

            var newNode = new PdfRenderNode(PdfRenderCommand.FillImageWithMask);

            // DisplayItem is a two-element array with the image first and the mask image second,
            // and it must be unpacked in that order.
            newNode.DisplayItem = new object[] { uriList, maskImage };
            newNode.CTM = new PdfMatrix(nameInitialized);
            newNode.RenderingMatrix = new PdfMatrix(previousUserData.CTM);

            newNode.Alpha = previousUserData.FillAlpha;

            newNode.BlendMode = previousUserData.BlendMode;
            newNode.SoftMask = previousUserData.ClearEmulator;

            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicImage"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void OrderWindow(GraphicImage uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized)
        {
            // Of the image nodes, only FillImageMask also records the fill colour space, colour
            // and pattern along with alpha.
            var newNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            newNode.DisplayItem = uriList;
            newNode.CTM = new PdfMatrix(nameInitialized);
            newNode.RenderingMatrix = new PdfMatrix(previousUserData.CTM);

            newNode.ColorSpace = previousUserData.FillColorSpace;
            newNode.Color = previousUserData.FillColor;
            newNode.Alpha = previousUserData.FillAlpha;

            newNode.Pattern = previousUserData.FillPattern;

            newNode.BlendMode = previousUserData.BlendMode;
            newNode.SoftMask = previousUserData.ClearEmulator;

            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicPattern"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void IncreasePlugin(GraphicPattern uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized)
        {
            // BeginPatternTile records the pattern, both matrices and the soft mask, but no alpha
            // or blend mode. PrintEditor writes the closing EndPatternTile node.
            var newNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            newNode.DisplayItem = uriList;
            newNode.CTM = new PdfMatrix(previousUserData.CTM);
            newNode.RenderingMatrix = nameInitialized;
            newNode.SoftMask = previousUserData.ClearEmulator;

            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicPattern"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void PrintEditor(GraphicPattern uriList)
        {
            // The closing tile node takes no graphics state. Both its matrices are fresh, and it
            // refers again to the pattern the tile began with.
            var newNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            newNode.RenderingMatrix = new PdfMatrix();
            newNode.DisplayItem = uriList;

            newNode.CTM = new PdfMatrix();

            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="GraphicPath"/>.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="nameInitialized"><see cref="PdfMatrix"/>.</param>
        /// <param name="dataEnabled">Bool flag indicating fill/stroke operation.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BuildSolution(GraphicPath uriList, PdfRenderingGraphicsState previousUserData, PdfMatrix nameInitialized, bool dataEnabled)
        {
            // The bool argument selects the stroke side throughout: when it is true, the pattern
            // is StrokePattern, the alpha is StrokeAlpha and Flags is 8; when false, the fill-side
            // pattern and alpha are used and Flags is 0.
            var newNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);

            // DisplayItem holds the path first and the chosen pattern second.
            newNode.DisplayItem = new object[]
				{
					uriList,
					dataEnabled ? previousUserData.StrokePattern : previousUserData.FillPattern
				};

            newNode.RenderingMatrix = nameInitialized;
            newNode.CTM = new PdfMatrix(previousUserData.CTM);
            newNode.Flags = (uint)(dataEnabled ? 8 : 0);

            // Only line width and miter limit are copied into this stroke context. The other
            // fields keep the values a new StrokeContext starts with.
            newNode.StrokeCtx = new StrokeContext();
            newNode.StrokeCtx.LineWidth = previousUserData.LineWidth;
            newNode.StrokeCtx.MiterLimit = previousUserData.MiterLimit;

            newNode.Alpha = dataEnabled
                ? previousUserData.StrokeAlpha
                : previousUserData.FillAlpha;

            newNode.SoftMask = previousUserData.ClearEmulator;

            // The this prefix is needed because the bool parameter dataEnabled hides the field.
            this.dataEnabled.Next = newNode;
            this.dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList">A <see cref="T:double"/> array field.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void OrderClient(double[] uriList, PdfRenderingGraphicsState previousUserData)
        {
            // BeginSoftMask is appended only when the state has a non-null ClearEmulator;
            // otherwise this call adds nothing. Its DisplayItem holds that value first and the
            // double array second.
            if (previousUserData.ClearEmulator != null)
            {
                PdfRenderNode softMaskNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

                softMaskNode.RenderingMatrix = new PdfMatrix();
                softMaskNode.DisplayItem = new object[]
				{ 
					previousUserData.ClearEmulator, uriList
				};

                softMaskNode.SoftMask = previousUserData.ClearEmulator;
                softMaskNode.CTM = new PdfMatrix(previousUserData.CTM);

                dataEnabled.Next = softMaskNode;
                dataEnabled = softMaskNode;
            }
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="PdfRenderingGraphicsState"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SearchMethod(PdfRenderingGraphicsState uriList)
        {
            // This uses the same null test as OrderClient. Begin and end soft-mask nodes therefore
            // stay balanced only if ClearEmulator is the same, null or not, at both calls.
            if (uriList.ClearEmulator != null)
            {
                var newNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

                newNode.RenderingMatrix = new PdfMatrix();
                newNode.DisplayItem = uriList.ClearEmulator;

                newNode.SoftMask = uriList.ClearEmulator;
                newNode.CTM = new PdfMatrix(uriList.CTM);

                dataEnabled.Next = newNode;
                dataEnabled = newNode;
            }
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="PdfRenderingGraphicsState"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ResolveDockingPane(PdfRenderingGraphicsState uriList)
        {
            // Unlike the begin/end soft-mask pair, SetSoftMask is appended even when ClearEmulator
            // is null. In that case its DisplayItem and SoftMask are both null.
            var newNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

            newNode.RenderingMatrix = new PdfMatrix();
            newNode.DisplayItem = uriList.ClearEmulator;

            newNode.SoftMask = uriList.ClearEmulator;
            newNode.CTM = new PdfMatrix(uriList.CTM);

            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList">A <see cref="T:double"/> array field.</param>
        /// <param name="previousUserData"><see cref="PdfRenderingGraphicsState"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FindWindow(double[] uriList, PdfRenderingGraphicsState previousUserData)
        {
            // The BeginGroup node is built every time but appended only if the state has a soft
            // mask or a blend mode other than Unknown and Uninitialized. With a null ClearEmulator
            // and blend mode Unknown, nothing is added and the node is dropped.
            bool end = false;

            var newNode = new PdfRenderNode(PdfRenderCommand.BeginGroup);

            newNode.RenderingMatrix = new PdfMatrix();
            newNode.CTM = new PdfMatrix(previousUserData.CTM);
            newNode.SoftMask = previousUserData.ClearEmulator;
            newNode.DisplayItem = uriList;

            if (previousUserData.ClearEmulator != null)
            {
                newNode.SoftMask = previousUserData.ClearEmulator;
                end = true;
            }

            // The blend mode is copied only when it holds one of the other values. Otherwise the
            // node keeps the BlendMode its constructor set.
            if (previousUserData.BlendMode != PdfBlendMode.Unknown && previousUserData.BlendMode != PdfBlendMode.Uninitialized)
            {
                newNode.BlendMode = previousUserData.BlendMode;
                end = true;
            }

            if (end)
            {
                dataEnabled.Next = newNode;
                dataEnabled = newNode;
            }
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="PdfRenderingGraphicsState"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SelectDeployment(PdfRenderingGraphicsState uriList)
        {
            // The same two tests decide whether EndGroup is appended. If the state's soft mask or
            // blend mode changes between FindWindow and this call, one group node can be recorded
            // without its partner.
            bool end = false;

            var newNode = new PdfRenderNode(PdfRenderCommand.EndGroup);

            newNode.RenderingMatrix = new PdfMatrix();
            newNode.SoftMask = uriList.ClearEmulator;
            newNode.CTM = new PdfMatrix(uriList.CTM);

            if (uriList.ClearEmulator != null)
            {
                newNode.SoftMask = uriList.ClearEmulator;
                end = true;
            }

            if (uriList.BlendMode != PdfBlendMode.Unknown && uriList.BlendMode != PdfBlendMode.Uninitialized)
            {
                newNode.BlendMode = uriList.BlendMode;
                end = true;
            }

            if (end)
            {
                dataEnabled.Next = newNode;
                dataEnabled = newNode;
            }
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList">A <see cref="T:double"/> array field.</param>
        /// <param name="previousUserData">A <see cref="T:double"/> array field.</param>
        /// <param name="nameInitialized"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="dataEnabled"><see cref="PdfMatrix"/>.</param>
        /// <param name="urlPosition"><see cref="PdfTransparencyGroup"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void UpdateOutline(double[] uriList, double[] previousUserData, PdfRenderingGraphicsState nameInitialized, PdfMatrix dataEnabled, PdfTransparencyGroup urlPosition)
        {
            // DisplayItem holds the group, then the second array, then the first, which is the
            // reverse of the parameter order.
            var newNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

            newNode.DisplayItem = new object[] { urlPosition, previousUserData, uriList };
            newNode.RenderingMatrix = dataEnabled;

            newNode.CTM = new PdfMatrix(nameInitialized.CTM);
            
            newNode.Alpha = nameInitialized.FillAlpha;

            newNode.BlendMode = nameInitialized.BlendMode;

            newNode.SoftMask = nameInitialized.ClearEmulator;

            // The this prefix is needed because the parameter dataEnabled is a PdfMatrix that
            // hides the field.
            this.dataEnabled.Next = newNode;
            this.dataEnabled = newNode;

            // These resets come after the node has captured fill alpha, blend mode and
            // ClearEmulator. Nodes appended afterwards for the group's contents, from this same
            // state, therefore read alpha 1.0, blend mode Unknown and no ClearEmulator. Resetting
            // first would record those defaults in the group node itself.
            nameInitialized.FillAlpha = 1.0;
            nameInitialized.StrokeAlpha = 1.0;
            nameInitialized.BlendMode = PdfBlendMode.Unknown;
            nameInitialized.ClearEmulator = null;
        }

        /// <summary>
        /// Write function call node.
        /// </summary>
        /// <param name="uriList"><see cref="PdfRenderingGraphicsState"/>.</param>
        /// <param name="previousUserData"><see cref="PdfTransparencyGroup"/>.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ChangeGroup(PdfRenderingGraphicsState uriList, PdfTransparencyGroup previousUserData)
        {
            // EndTransparencyGroup takes alpha, blend mode and soft mask from the state passed at
            // this call, not from the begin node. It does not undo the resets UpdateOutline made.
            var newNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

            // DisplayItem is the group alone, not the three-element array used by the begin node.
            newNode.DisplayItem = previousUserData;
            newNode.RenderingMatrix = new PdfMatrix();

            newNode.CTM = new PdfMatrix();
            
            newNode.Alpha = uriList.FillAlpha;

            newNode.BlendMode = uriList.BlendMode;
            
            newNode.SoftMask = uriList.ClearEmulator;

            dataEnabled.Next = newNode;
            dataEnabled = newNode;
        }
        #endregion
    }
}
