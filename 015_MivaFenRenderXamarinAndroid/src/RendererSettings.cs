/*
 * Turns drawing operations into render nodes for a tile renderer. MemoryHelper handles each
 * graphics call (save, restore, stroke, fill, clip, shading, image, pattern, soft mask,
 * transparency group). It sets the command on the inherited userDataPosition node through
 * HideConnection, copies the relevant graphics state and a flags word into it, and passes it to
 * PdfTileRenderer.LoadDomain with the settings. With the base HideConnection, the same node object
 * is overwritten on every call, so each method resets Flags before filling it. AddinOptions is a
 * thread-safe pool of CommandSerializer nodes; each node counts down and returns to the pool.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Collections.Concurrent;
using System.Threading;

using MivaFen.Rendering.RenderingSurfaces;
using System.Drawing;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// A render node that can be pooled. It carries a countdown that starts at the owning pool's
    /// capacity and returns the node to that pool when the countdown runs out.
    /// </summary>
    internal class CommandSerializer : PdfRenderNode
    {
        /// <summary>
        /// Number of LoadControl calls still expected before the node goes back to the pool;
        /// AddinOptions sets it back to its capacity each time it hands the node out.
        /// </summary>
        private int clearMemory;
        private AddinOptions renderHelper;

        internal CommandSerializer(PdfRenderCommand command, AddinOptions renderHelper, int clearMemory) : base(command)
        {
            this.renderHelper = renderHelper;
            this.clearMemory = clearMemory;
        }

        

        internal int ClearMemory
        {
            get { return this.clearMemory; }
            set { this.clearMemory = value; }
        }

        
       
        /// <summary>
        /// Interlocked.Decrement makes the countdown safe across threads, so exactly one caller
        /// sees zero and requeues the node. For example, with a capacity of 3, the third call
        /// returns it to the pool.
        /// </summary>
        internal void LoadControl()
        {
            if (Interlocked.Decrement(ref clearMemory) == 0)
            {
                renderHelper.LoadControl(this);
            }

        }
        
    }

    /// <summary>
    /// A pool of CommandSerializer nodes backed by a ConcurrentQueue, so nodes can be taken and
    /// returned from different threads; capacity is the countdown each handed-out node starts with.
    /// </summary>
    internal class AddinOptions
    {
        private int capacity;
        private ConcurrentQueue<CommandSerializer> renderNodesPool;


        internal AddinOptions(int capacity)
        {
            this.renderNodesPool = new ConcurrentQueue<CommandSerializer>();
            this.capacity = capacity;
            // Puts one ready node into the pool up front, with its own CTM and StrokeCtx, so the
            // first request needs no allocation.
            CommandSerializer node = new CommandSerializer(PdfRenderCommand.None, this, capacity);
            node.CTM = new PdfMatrix();
            node.StrokeCtx = new StrokeContext();
            renderNodesPool.Enqueue(node);
        }

        

        /// <summary>
        /// Hands out a node for a command. A pooled node is reused with whatever fields it still
        /// holds from its last use; otherwise a new node is built with a fresh CTM. Either way the
        /// node's countdown starts at the pool's capacity.
        /// </summary>
        internal CommandSerializer ClearMemory(PdfRenderCommand command)
        {
            CommandSerializer node;
            if (renderNodesPool.TryDequeue(out node))
            {
                // A reused node's count may have reached zero, so it is set back here; a new node
                // gets the same value through its constructor.
                node.ClearMemory = this.capacity;
            }

            else
            {
                // New nodes get a CTM but no StrokeCtx; the switch below adds the StrokeCtx only
                // when the command needs one.
                node = new CommandSerializer(command, this, this.capacity);
                node.CTM = new PdfMatrix();
            }

            node.Command = command;
            // Only the three stroking commands get a StrokeCtx, and an existing one is kept, so a
            // reused node does not allocate again.
            switch (command)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    {
                        if (node.StrokeCtx == null)
                        {
                            node.StrokeCtx = new StrokeContext();
                        }
                        break;
                    }
            }
            return node;
        }



        /// <summary>
        /// Puts the node back into the queue as it is, with no reset; ClearMemory does the
        /// resetting when the node is handed out again.
        /// </summary>
        internal void LoadControl(CommandSerializer node)
        {
            
            renderNodesPool.Enqueue(node);
            
        }
    }

    /// <summary>
    /// Records graphics operations as render nodes for the PdfTileRenderer. Each override fills the
    /// shared userDataPosition node from the graphics state and submits it through LoadDomain along
    /// with the stored settings.
    /// </summary>
    internal class MemoryHelper : Client
    {
        private PdfRendererSettings rendererSettings;
        private PdfTileRenderer renderHelper;


        internal MemoryHelper(PdfTileRenderer renderHelper, PdfRendererSettings settings)
        {
            this.renderHelper = renderHelper;
            this.rendererSettings = settings;
            // ExitIcon and LoadDomain clear and refill StrokeCtx on every stroke, so it must exist
            // before the first call.
            userDataPosition.StrokeCtx = new StrokeContext();
        }


       

        /// <summary>
        /// The tile renderer that every recorded node is passed to.
        /// </summary>
        internal PdfTileRenderer IncreaseEmulator
        {
            get { return this.renderHelper; }
        }



       
        /// <summary>
        /// Sets the command on the shared node and returns that same node. Callers assign the
        /// result back to userDataPosition, so an override that returns another node takes over as
        /// the node that later fields are written to.
        /// </summary>
        internal virtual PdfRenderNode HideConnection(PdfRenderCommand command)
        {
            userDataPosition.Command = command;
            return userDataPosition;
        }

        


        /// <summary>
        /// Records a save of the graphics state, with a snapshot of its stroke colour data, blend
        /// mode, soft mask and CTM. UpdateFrom copies into the node's existing matrix instead of
        /// sharing the state's matrix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildQueue(PdfRenderingGraphicsState graphicsState)
        {
            userDataPosition = HideConnection(PdfRenderCommand.SaveGraphicsState);
            userDataPosition.Flags = 0x00;
            userDataPosition.DisplayItem = graphicsState.DisposeTemplate;
            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);
            userDataPosition.ColorSpace = graphicsState.StrokeColorSpace;
            userDataPosition.Color = graphicsState.StrokeColor;
            userDataPosition.Alpha = graphicsState.StrokeAlpha;
            userDataPosition.Pattern = graphicsState.StrokePattern;
            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;
            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);
        }



        /// <summary>
        /// Matches the save above field for field, with the RestoreGraphicsState command.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocatePath(PdfRenderingGraphicsState graphicsState)
        {
            userDataPosition = HideConnection(PdfRenderCommand.RestoreGraphicsState);
            userDataPosition.Flags = 0x00;
            userDataPosition.DisplayItem = graphicsState.DisposeTemplate;
            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);
            userDataPosition.ColorSpace = graphicsState.StrokeColorSpace;
            userDataPosition.Color = graphicsState.StrokeColor;
            userDataPosition.Alpha = graphicsState.StrokeAlpha;
            userDataPosition.Pattern = graphicsState.StrokePattern;
            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;
            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);
        }
        /// <summary>
        /// Records only the CTM and blend mode; the colour fields keep whatever the node last held.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteDockingPane(PdfRenderingGraphicsState graphicsState)
        {
            userDataPosition = HideConnection(PdfRenderCommand.SetBlendMode);
            userDataPosition.Flags = 0x00;
            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);
            userDataPosition.BlendMode = graphicsState.BlendMode;
            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);
        }
        /// <summary>
        /// Records a stroke. The bounds come from the path, are widened by the pen, and are then
        /// mapped to device space. Bit 0x01 of Flags is set when useDictWithLz4 is true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitIcon(GraphicPath path, PdfRenderingGraphicsState graphicsState, bool useDictWithLz4)
        {
            userDataPosition = HideConnection(PdfRenderCommand.StrokePath);
            userDataPosition.Flags = 0x00;

            // The path writes its own bounds into the node's four corner fields, which the
            // following steps change in place.
            path.AllocatePath(ref userDataPosition.LLX, ref userDataPosition.LLY, ref userDataPosition.URX, ref userDataPosition.URY);
            // Half the line width is added on every side so the box covers the stroke. For
            // example, path bounds (0,0)-(10,10) with LineWidth 2 become (-1,-1)-(11,11).
            double alpha = graphicsState.LineWidth / 2.0;
            userDataPosition.LLX -= alpha;
            userDataPosition.LLY -= alpha;
            userDataPosition.URX += alpha;
            userDataPosition.URY += alpha;

            double ctmX1;
            double ctmY1;
            graphicsState.CTM.TransformPoint(userDataPosition.LLX, userDataPosition.LLY, out ctmX1, out ctmY1);

            double ctmX2;
            double ctmY2;


            graphicsState.CTM.TransformPoint(userDataPosition.URX, userDataPosition.URY, out ctmX2, out ctmY2);

            // Only two corners are transformed. Min and max put them back in order when the CTM
            // flips an axis: with a y scale of -1, LLY 0 and URY 10 map to 0 and -10, and the
            // result is LLY -10, URY 0.
            userDataPosition.LLX = Math.Min(ctmX1, ctmX2);
            userDataPosition.LLY = Math.Min(ctmY1, ctmY2);
            userDataPosition.URX = Math.Max(ctmX1, ctmX2);
            userDataPosition.URY = Math.Max(ctmY1, ctmY2);



            userDataPosition.DisplayItem = path;

            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

            if (useDictWithLz4)
            {
                userDataPosition.Flags = 0x01;
            }

            userDataPosition.ColorSpace = graphicsState.StrokeColorSpace;
            userDataPosition.Color = graphicsState.StrokeColor;
            userDataPosition.Alpha = graphicsState.StrokeAlpha;
            userDataPosition.Pattern = graphicsState.StrokePattern;

            // The node is reused, so the segment arrays, counters, dash state and phase left over
            // from the previous stroke are cleared before this stroke's pen settings are copied
            // in.
            Array.Clear(userDataPosition.StrokeCtx.Beg, 0, userDataPosition.StrokeCtx.Beg.Length);
            Array.Clear(userDataPosition.StrokeCtx.Seg, 0, userDataPosition.StrokeCtx.Seg.Length);
            userDataPosition.StrokeCtx.LineJoin = graphicsState.LineJoin;
            userDataPosition.StrokeCtx.LineCap = graphicsState.LineCap;
            userDataPosition.StrokeCtx.LineWidth = graphicsState.LineWidth;
            userDataPosition.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
            userDataPosition.StrokeCtx.Sn = 0;
            userDataPosition.StrokeCtx.Bn = 0;
            userDataPosition.StrokeCtx.IsDot = false;
            userDataPosition.StrokeCtx.DashPattern = graphicsState.DashPattern;
            userDataPosition.StrokeCtx.DashPhase = graphicsState.DashPhase;
            userDataPosition.StrokeCtx.Toggle = false;
            userDataPosition.StrokeCtx.Offset = 0;
            userDataPosition.StrokeCtx.Phase = 0.0;



            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;

            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);

        }

        /// <summary>
        /// Records a fill with the same device-space bounding box as a stroke but without widening,
        /// using the fill colour data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisableFile(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool useDictWithLz4)
        {
            userDataPosition = HideConnection(PdfRenderCommand.FillPath);
            userDataPosition.Flags = 0x00;

            path.AllocatePath(ref userDataPosition.LLX, ref userDataPosition.LLY, ref userDataPosition.URX, ref userDataPosition.URY);
            double ctmX1;
            double ctmY1;



            graphicsState.CTM.TransformPoint(userDataPosition.LLX, userDataPosition.LLY, out ctmX1, out ctmY1);

            double ctmX2;
            double ctmY2;


            graphicsState.CTM.TransformPoint(userDataPosition.URX, userDataPosition.URY, out ctmX2, out ctmY2);

            userDataPosition.LLX = Math.Min(ctmX1, ctmX2);
            userDataPosition.LLY = Math.Min(ctmY1, ctmY2);
            userDataPosition.URX = Math.Max(ctmX1, ctmX2);
            userDataPosition.URY = Math.Max(ctmY1, ctmY2);



            userDataPosition.DisplayItem = path;

            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

            userDataPosition.ColorSpace = graphicsState.FillColorSpace;
            userDataPosition.Color = graphicsState.FillColor;
            userDataPosition.Alpha = graphicsState.FillAlpha;
            userDataPosition.Pattern = graphicsState.FillPattern;
            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;


            // Flags is cleared again just before the bits are built: 0x01 for useDictWithLz4, 0x02
            // for even-odd filling. Both give 0x03; a plain nonzero fill without useDictWithLz4
            // gives 0.
            userDataPosition.Flags = 0x00;

            if (useDictWithLz4)
            {
                userDataPosition.Flags += 0x01;
            }

            if (fillMode == PdfFillMode.EvenOdd)
            {
                userDataPosition.Flags += 0x02;
            }

            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);



        }

        /// <summary>
        /// Records a clip by the path with the fill colour data. No bounding box is computed, so
        /// the corner fields keep their earlier values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinOptions(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool useDictWithLz4)
        {
            // The clip depth of the state is raised by one for each clip recorded, before the node
            // is sent.
            graphicsState.ClipDepth += 1;

            userDataPosition = HideConnection(PdfRenderCommand.ClipPath);
            userDataPosition.Flags = 0x00;

            userDataPosition.DisplayItem = path;

            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

            userDataPosition.ColorSpace = graphicsState.FillColorSpace;
            userDataPosition.Color = graphicsState.FillColor;
            userDataPosition.Alpha = graphicsState.FillAlpha;

            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;
            userDataPosition.Flags = 0x00;

            if (fillMode == PdfFillMode.EvenOdd)
            {
                userDataPosition.Flags += 0x02;
            }

            // With useDictWithLz4, bit 0x01 is set and the low 8 bits of PrintBitmap go into the
            // top byte of Flags. For example, PrintBitmap 0x105 with even-odd gives 0x05000003.
            if (useDictWithLz4)
            {
                userDataPosition.Flags += 0x01;
                uint depth = (uint)(graphicsState.PrintBitmap & 0xFF);
                userDataPosition.Flags += depth << 24;
            }

            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);

        }

        /// <summary>
        /// Records a clip to the stroked path. Like ExitIcon, it resets the stroke context and
        /// copies the pen settings, but it also raises the clip depth and computes no bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void LoadDomain(GraphicPath path, PdfRenderingGraphicsState graphicsState)
        {
            graphicsState.ClipDepth += 1;

            userDataPosition = HideConnection(PdfRenderCommand.ClipStrokePath);
            userDataPosition.Flags = 0x00;

            userDataPosition.DisplayItem = path;

            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

            userDataPosition.ColorSpace = graphicsState.StrokeColorSpace;
            userDataPosition.Color = graphicsState.StrokeColor;
            userDataPosition.Alpha = graphicsState.StrokeAlpha;

            Array.Clear(userDataPosition.StrokeCtx.Beg, 0, userDataPosition.StrokeCtx.Beg.Length);
            Array.Clear(userDataPosition.StrokeCtx.Seg, 0, userDataPosition.StrokeCtx.Seg.Length);
            userDataPosition.StrokeCtx.LineJoin = graphicsState.LineJoin;
            userDataPosition.StrokeCtx.LineCap = graphicsState.LineCap;
            userDataPosition.StrokeCtx.LineWidth = graphicsState.LineWidth;
            userDataPosition.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
            userDataPosition.StrokeCtx.Sn = 0;
            userDataPosition.StrokeCtx.Bn = 0;
            userDataPosition.StrokeCtx.IsDot = false;
            userDataPosition.StrokeCtx.DashPattern = graphicsState.DashPattern;
            userDataPosition.StrokeCtx.DashPhase = graphicsState.DashPhase;
            userDataPosition.StrokeCtx.Toggle = false;
            userDataPosition.StrokeCtx.Offset = 0;
            userDataPosition.StrokeCtx.Phase = 0.0;



            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;

            renderHelper.LoadDomain(userDataPosition, rendererSettings);

        }

        /// <summary>
        /// Records a shading fill. isStroke chooses which alpha is used, and Flags bit 0x04 marks
        /// useAlpha.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateSymbol(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool useAlpha, bool isStroke)
        {
            userDataPosition = HideConnection(PdfRenderCommand.FillShading);
            userDataPosition.Flags = 0x00;

            userDataPosition.DisplayItem = shading;

            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

            userDataPosition.Alpha = isStroke ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;

            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;

            if (useAlpha)
            {
                userDataPosition.Flags += 0x04;
            }

            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);
        }

        /// <summary>
        /// Records an image draw with the fill alpha. Flags is 0x10, the bit that marks an image.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortBuilder(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            userDataPosition = HideConnection(PdfRenderCommand.FillImage);
            userDataPosition.Flags = 0x00;

            userDataPosition.DisplayItem = image;

            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

            userDataPosition.Alpha = graphicsState.FillAlpha;

            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;

            userDataPosition.Flags |= 0x10;

            renderHelper.LoadDomain(userDataPosition, rendererSettings);

        }

        /// <summary>
        /// Records an image mask, which carries the full fill colour data because the mask is
        /// painted in the fill colour or pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceStub(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            userDataPosition = HideConnection(PdfRenderCommand.FillImageMask);
            userDataPosition.Flags = 0x00;

            userDataPosition.DisplayItem = image;

            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

            userDataPosition.ColorSpace = graphicsState.FillColorSpace;
            userDataPosition.Color = graphicsState.FillColor;
            userDataPosition.Alpha = graphicsState.FillAlpha;
            userDataPosition.Pattern = graphicsState.FillPattern;

            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;

            renderHelper.LoadDomain(userDataPosition, rendererSettings);
        }



        /// <summary>
        /// Records the start of a pattern tile, with only the pattern, the CTM and the soft mask
        /// set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectAssembly(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
        {
            userDataPosition = HideConnection(PdfRenderCommand.BeginPatternTile);
            userDataPosition.Flags = 0x00;

            userDataPosition.DisplayItem = pattern;

            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

            userDataPosition.SoftMask = graphicsState.BuildPartition;

            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);
        }

        /// <summary>
        /// Records the end of a pattern tile. There is no graphics state here, so a new matrix
        /// object replaces the node's CTM instead of being copied into; later UpdateFrom calls then
        /// write into that new object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeletePage(GraphicPattern pattern)
        {
            userDataPosition = HideConnection(PdfRenderCommand.EndPatternTile);
            userDataPosition.Flags = 0x00;

            userDataPosition.DisplayItem = pattern;

            userDataPosition.CTM = new PdfMatrix();

            this.renderHelper.LoadDomain(userDataPosition, this.rendererSettings);

        }

        /// <summary>
        /// The display item is an array of the path and either the stroke or the fill pattern,
        /// picked by isStroke; Flags 0x08 marks the stroke case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HidePane(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix formCTM, bool isStroke)
        {
            userDataPosition = HideConnection(PdfRenderCommand.RenderPattern);

            userDataPosition.DisplayItem = new object[] { path, isStroke ? graphicsState.StrokePattern : graphicsState.FillPattern };

            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

            userDataPosition.Flags = isStroke ? (uint)0x08 : (uint)0;
            userDataPosition.Alpha = isStroke ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
            userDataPosition.SoftMask = graphicsState.BuildPartition;

            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);

        }




        /// <summary>
        /// Records the start of a soft mask over bbox. When the state has no BuildPartition,
        /// nothing is sent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenStub(double[] bbox, PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.BuildPartition != null)
            {
                userDataPosition = HideConnection(PdfRenderCommand.BeginSoftMask);
                userDataPosition.Flags = 0x00;

                userDataPosition.DisplayItem = new object[] { graphicsState.BuildPartition, bbox };
                
                userDataPosition.SoftMask = graphicsState.BuildPartition;
                userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

                this.renderHelper.LoadDomain(userDataPosition, this.rendererSettings);
            }
        }

       

        /// <summary>
        /// Records the end of the soft mask that was started above, under the same condition that
        /// BuildPartition is not null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateDatabase(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.BuildPartition != null)
            {
                userDataPosition = HideConnection(PdfRenderCommand.EndSoftMask);
                userDataPosition.Flags = 0x00;

                userDataPosition.DisplayItem = graphicsState.BuildPartition;

                userDataPosition.SoftMask = graphicsState.BuildPartition;
                userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

                this.renderHelper.LoadDomain(userDataPosition, this.rendererSettings);
            }
        }




        /// <summary>
        /// Records setting the state's BuildPartition as the current soft mask. Unlike the begin
        /// and end calls, it is sent even when that value is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneContext(PdfRenderingGraphicsState graphicsState)
        {
            userDataPosition = HideConnection(PdfRenderCommand.SetSoftMask);
            userDataPosition.Flags = 0x00;

            userDataPosition.DisplayItem = graphicsState.BuildPartition;
            userDataPosition.SoftMask = graphicsState.BuildPartition;
            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);

            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);
        }

        /// <summary>
        /// Records the start of a transparency group. The display item holds the group, the form
        /// matrix and the form bbox in that order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenForm(double[] formBbox, double[] formMatrix, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
        {
            userDataPosition = HideConnection(PdfRenderCommand.BeginTransparencyGroup);
            userDataPosition.Flags = 0x00;

            userDataPosition.DisplayItem = new object[] { group, formMatrix, formBbox };

            userDataPosition.CTM.UpdateFrom(graphicsState.CTM);
            userDataPosition.Alpha = graphicsState.FillAlpha;
            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;

            // The state's alpha, blend mode and soft mask have already been stored in the group
            // node. Resetting them to 1.0, Normal and null here means content drawn inside the
            // group does not apply them a second time.
            graphicsState.FillAlpha = 1.0;
            graphicsState.StrokeAlpha = 1.0;
            graphicsState.BlendMode = PdfBlendMode.Normal;
            graphicsState.BuildPartition = null;

            this.renderHelper.LoadDomain(userDataPosition, rendererSettings);


        }

        /// <summary>
        /// Records the end of a transparency group with the state's current alpha, blend mode and
        /// soft mask, and a new matrix object in place of the node's CTM.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisableStream(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
        {
            userDataPosition = HideConnection(PdfRenderCommand.EndTransparencyGroup);
            userDataPosition.Flags = 0x00;

            userDataPosition.DisplayItem = group;
            userDataPosition.CTM = new PdfMatrix();
            userDataPosition.Alpha = graphicsState.FillAlpha;
            userDataPosition.BlendMode = graphicsState.BlendMode;
            userDataPosition.SoftMask = graphicsState.BuildPartition;

            this.renderHelper.LoadDomain(userDataPosition, this.rendererSettings);
        }
    }
}
