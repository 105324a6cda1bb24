/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. wrapperList holds the head and address the tail; every method builds one node, fills it
 * from the current PdfRenderingGraphicsState and links it after address, then moves address to it,
 * so nodes stay in call order. Each node gets its own new PdfMatrix built from state.CTM, and path
 * commands store the path's SearchComponent result rather than the path. Opening and closing
 * commands such as save and restore, pattern tile, soft mask and transparency group are separate
 * nodes, so their pairing follows the caller's order.
 */
namespace MivaFen.Render.Mono {
    using System;
    using System.ComponentModel;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

	internal class ServerHelper : SymbolSerializer {

		/// <summary>
		/// If firstNode is null, a None-command node becomes the head, so the list never starts
		/// empty and address is never null when a node is appended.
		/// </summary>
		internal ServerHelper(PdfRenderNode firstNode) {
            wrapperList = (firstNode != null ? firstNode : new PdfRenderNode(PdfRenderCommand.None));
            address = wrapperList;
        }

        /// <summary>
        /// Records a SaveGraphicsState node with the stroke colour space, colour, alpha and pattern
        /// plus blend mode and soft mask; no fill values are recorded.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyNetwork(PdfRenderingGraphicsState state) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            command.DisplayItem = state.UpdateView;
            command.CTM = new PdfMatrix(state.CTM);
            command.ColorSpace = state.StrokeColorSpace;
            command.Color = state.StrokeColor;
            command.Alpha = state.StrokeAlpha;
            command.Pattern = state.StrokePattern;
            command.BlendMode = state.BlendMode;
            command.SoftMask = state.CopyFunction;
            
            address.Next = command;
            address = command;
        }

        /// <summary>
        /// Mirrors the save node with a RestoreGraphicsState command, taking its values from the
        /// state passed in at restore time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterTemplate(PdfRenderingGraphicsState state) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            command.DisplayItem = state.UpdateView;
            command.CTM = new PdfMatrix(state.CTM);
            command.ColorSpace = state.StrokeColorSpace;
            command.Color = state.StrokeColor;
            command.Alpha = state.StrokeAlpha;
            command.Pattern = state.StrokePattern;
            command.BlendMode = state.BlendMode;
            command.SoftMask = state.CopyFunction;

            address.Next = command;
            address = command;
        }

        /// <summary>
        /// Only the CTM and blend mode go on this node; colour, alpha and soft mask keep the node's
        /// initial values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListRegistry(PdfRenderingGraphicsState state) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            command.CTM = new PdfMatrix(state.CTM);
            command.BlendMode = state.BlendMode;

            address.Next = command;
            address = command;
        }

        /// <summary>
        /// Records a stroke with a device-space bounding box: the user-space path bounds are
        /// widened by half the line width on every side, then mapped through the CTM. For path
        /// bounds (0,0)-(10,10), line width 2 and a CTM that scales by 2, the box becomes
        /// (-1,-1)-(11,11) and then (-2,-2)-(22,22).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Boolean flag) {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // path.RegisterTemplate fills the four corner fields by reference before they are
            // widened.
            path.RegisterTemplate(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
            Double lw = state.LineWidth / 2.0;
            pdfRenderNode.LLX -= lw;
            pdfRenderNode.LLY -= lw;
            pdfRenderNode.URX += lw;
            pdfRenderNode.URY += lw;
            Double x, y;
            // All four corners are transformed, so under rotation or skew the box still spans
            // the whole transformed area.
            state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out x, out y);
            Double llx = x, lly = y;
            state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out x, out y);
            Double urx = x, ury = y;
            state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.URY, out x, out y);
            Double ulx = x, uly = y;
            state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.LLY, out x, out y);
            Double lrx = x, lry = y;
            // Taking min and max over all four mapped corners keeps LLX and LLY below URX and URY
            // even when the CTM flips an axis.
            pdfRenderNode.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            pdfRenderNode.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            pdfRenderNode.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            pdfRenderNode.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));
            pdfRenderNode.DisplayItem = path.SearchComponent();
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            // Bit value 1 records the flag argument; no other bits are set on stroke nodes here.
            if (flag) {
                pdfRenderNode.Flags = 1u;
            }
            pdfRenderNode.ColorSpace = state.StrokeColorSpace;
            pdfRenderNode.Color = state.StrokeColor;
            pdfRenderNode.Alpha = state.StrokeAlpha;
            pdfRenderNode.Pattern = state.StrokePattern;
            pdfRenderNode.StrokeCtx = new StrokeContext();
            pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
            pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
            pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
            pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            // Sn, Bn, IsDot, Toggle, Offset and Phase are reset on every new StrokeContext; only
            // join, cap, width, miter limit and dash settings come from the state.
            pdfRenderNode.StrokeCtx.Sn = 0;
            pdfRenderNode.StrokeCtx.Bn = 0;
            pdfRenderNode.StrokeCtx.IsDot = false;
            pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
            pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
            pdfRenderNode.StrokeCtx.Toggle = false;
            pdfRenderNode.StrokeCtx.Offset = 0;
            pdfRenderNode.StrokeCtx.Phase = 0.0;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CopyFunction;

            address.Next = pdfRenderNode;
            address = pdfRenderNode;
        }

        /// <summary>
        /// Records a fill with the same corner-mapped device bounding box as a stroke, but without
        /// line-width padding, and with the fill colour space, colour, alpha and pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.FillPath);
            path.RegisterTemplate(ref command.LLX, ref command.LLY, ref command.URX, ref command.URY);
            Double x, y;
            state.CTM.TransformPoint(command.LLX, command.LLY, out x, out y);
            Double llx = x, lly = y;
            state.CTM.TransformPoint(command.URX, command.URY, out x, out y);
            Double urx = x, ury = y;
            state.CTM.TransformPoint(command.LLX, command.URY, out x, out y);
            Double ulx = x, uly = y;
            state.CTM.TransformPoint(command.URX, command.LLY, out x, out y);
            Double lrx = x, lry = y;
            command.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            command.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            command.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            command.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));
            command.DisplayItem = path.SearchComponent();
            command.CTM = new PdfMatrix(state.CTM);
            command.ColorSpace = state.FillColorSpace;
            command.Color = state.FillColor;
            command.Alpha = state.FillAlpha;
            command.Pattern = state.FillPattern;
            command.BlendMode = state.BlendMode;
            command.SoftMask = state.CopyFunction;
            // Flags is cleared and bits are added: 1 for the flag argument and 2 for even-odd
            // filling, so flag true with EvenOdd gives 3 and any other fill mode with flag false
            // gives 0.
            command.Flags = 0;
            if (flag) {
                command.Flags += 1;
            }
            if (fillMode == PdfFillMode.EvenOdd) {
                command.Flags += 2;
            }

            address.Next = command;
            address = command;
        }

        /// <summary>
        /// Records a clip path; no bounding box is computed, so LLX through URY keep the node's
        /// initial values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) {
            // ClipDepth is raised on the state itself before the node is built, so the caller's
            // state carries the new depth after this call.
            state.ClipDepth = (state.ClipDepth) + 1;
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
            pdfRenderNode.DisplayItem = path.SearchComponent();
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.ColorSpace = state.FillColorSpace;
            pdfRenderNode.Color = state.FillColor;
            pdfRenderNode.Alpha = state.FillAlpha;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CopyFunction;
            pdfRenderNode.Flags = 0;
            if (fillMode == PdfFillMode.EvenOdd) {
                pdfRenderNode.Flags += 2;
            }
            // With the flag set, the low byte of state.InsertActivator goes into bits 24 to 31:
            // InsertActivator 0x1234 with flag and EvenOdd gives 0x34000003.
            if (flag) {
                pdfRenderNode.Flags += 1;
                UInt32 clipDepth = (UInt32)(state.InsertActivator & 0xff);
                pdfRenderNode.Flags += (clipDepth << 24);
            }

            address.Next = pdfRenderNode;
            address = pdfRenderNode;
        }

        /// <summary>
        /// Records a stroked clip: like HideNode it raises ClipDepth on the state, but it carries
        /// the stroke colour and a full stroke context instead of fill-mode flags.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateDialog(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) {
            state.ClipDepth = (state.ClipDepth) + 1;
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            pdfRenderNode.DisplayItem = path.SearchComponent();
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.ColorSpace = state.StrokeColorSpace;
            pdfRenderNode.Color = state.StrokeColor;
            pdfRenderNode.Alpha = state.StrokeAlpha;
            pdfRenderNode.StrokeCtx = new StrokeContext();
            pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
            pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
            pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
            pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            pdfRenderNode.StrokeCtx.Sn = 0;
            pdfRenderNode.StrokeCtx.Bn = 0;
            pdfRenderNode.StrokeCtx.IsDot = false;
            pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
            pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
            pdfRenderNode.StrokeCtx.Toggle = false;
            pdfRenderNode.StrokeCtx.Offset = 0;
            pdfRenderNode.StrokeCtx.Phase = 0.0;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CopyFunction;

            address.Next = pdfRenderNode;
            address = pdfRenderNode;
        }

        /// <summary>
        /// useStroke chooses which alpha goes on the node, and the flag adds 4 to whatever Flags
        /// held after construction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceClient(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool useStroke) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.FillShading);
            command.DisplayItem = shading;
            command.CTM = new PdfMatrix(state.CTM);
            command.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            command.BlendMode = state.BlendMode;
            command.SoftMask = state.CopyFunction;
            if (flag) {
                command.Flags += 4;   
            }

            address.Next = command;
            address = command;
        }

        /// <summary>
        /// Records an image draw with fill alpha and sets bit 0x10 with a bitwise OR, keeping any
        /// bits already present.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildNetwork(GraphicImage image, PdfRenderingGraphicsState state) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.FillImage);
            command.DisplayItem = image;
            command.CTM = new PdfMatrix(state.CTM);
            command.Alpha = state.FillAlpha;
            command.BlendMode = state.BlendMode;
            command.SoftMask = state.CopyFunction;
            command.Flags |= 0x0010;

            address.Next = command;
            address = command;
        }

        /// <summary>
        /// Unlike FillImage, the image-mask node also carries the fill colour space, colour and
        /// pattern, which a PDF image mask is painted with.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestCommand(GraphicImage image, PdfRenderingGraphicsState state) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            command.DisplayItem = image;
            command.CTM = new PdfMatrix(state.CTM);
            command.ColorSpace = state.FillColorSpace;
            command.Color = state.FillColor;
            command.Alpha = state.FillAlpha;
            command.Pattern = state.FillPattern;
            command.BlendMode = state.BlendMode;
            command.SoftMask = state.CopyFunction;

            address.Next = command;
            address = command;
        }

        /// <summary>
        /// Opens a pattern tile; only the pattern, CTM and soft mask are recorded.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveDisk(GraphicPattern pattern, PdfRenderingGraphicsState state) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            command.DisplayItem = pattern;
            command.CTM = new PdfMatrix(state.CTM);
            command.SoftMask = state.CopyFunction;
            
            address.Next = command;
            address = command;
        }

        /// <summary>
        /// The closing node takes no state, so its CTM is a default-constructed PdfMatrix rather
        /// than one built from the current state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployControl(GraphicPattern pattern) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            command.DisplayItem = pattern;
            command.CTM = new PdfMatrix();

            address.Next = command;
            address = command;
        }

        /// <summary>
        /// DisplayItem is a two-element array of the path's SearchComponent result and the stroke
        /// or fill pattern picked by useStroke; Flags is 8 for stroke and 0 for fill, and only line
        /// width and miter limit go into the stroke context.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            command.DisplayItem = new object[2] { path.SearchComponent(), useStroke ? state.StrokePattern : state.FillPattern };
            command.CTM = new PdfMatrix(state.CTM);
            command.Flags = (UInt32)(useStroke ? 8 : 0);
            command.StrokeCtx = new StrokeContext();
            command.StrokeCtx.LineWidth = state.LineWidth;
            command.StrokeCtx.MiterLimit = state.MiterLimit;
            command.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            command.SoftMask = state.CopyFunction;

            address.Next = command;
            address = command;
        }

        /// <summary>
        /// Appends nothing when state.CopyFunction is null; otherwise DisplayItem pairs the
        /// CopyFunction value with the given values array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectMenu(Double[] values, PdfRenderingGraphicsState state) {
            if (state.CopyFunction != null) {
                PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                command.DisplayItem = new object[2] { state.CopyFunction, values };
                command.SoftMask = state.CopyFunction;
                command.CTM = new PdfMatrix(state.CTM);

                address.Next = command;
                address = command;
            }
        }

        /// <summary>
        /// Like SelectMenu, this appends only when state.CopyFunction is set, so a begin and end
        /// recorded while it stays null leave no soft-mask nodes at all.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GenerateXmlFile(PdfRenderingGraphicsState state) {
            if (state.CopyFunction != null) {
                PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                command.DisplayItem = state.CopyFunction;
                command.SoftMask = state.CopyFunction;
                command.CTM = new PdfMatrix(state.CTM);

                address.Next = command;
                address = command;
            }
        }

        /// <summary>
        /// Unlike the begin and end soft-mask calls, this node is appended even when
        /// state.CopyFunction is null, and the null is recorded on the node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortEditor(PdfRenderingGraphicsState state) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            command.DisplayItem = state.CopyFunction;
            command.SoftMask = state.CopyFunction;
            command.CTM = new PdfMatrix(state.CTM);

            address.Next = command;
            address = command;
        }

        /// <summary>
        /// DisplayItem stores the group first and then the two arrays in reverse argument order,
        /// secondValues before firstValues.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinToolbox(Double[] firstValues, Double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            command.DisplayItem = new object[3] { group, secondValues, firstValues };
            command.CTM = new PdfMatrix(state.CTM);
            command.Alpha = state.FillAlpha;
            command.BlendMode = state.BlendMode;
            command.SoftMask = state.CopyFunction;

            address.Next = command;
            address = command;

            // The state is reset only after the node has captured the group's alpha, blend mode
            // and soft mask; doing it first would record the defaults on the node. After the
            // reset, nodes recorded for the group's contents read alpha 1, Normal blending and no
            // CopyFunction.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.CopyFunction = null;
        }

        /// <summary>
        /// The end node reads alpha, blend mode and soft mask from the state as it stands when the
        /// group closes, and takes a default-constructed PdfMatrix instead of state.CTM.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableMenu(PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
            PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            pdfRenderNode.DisplayItem = group;
            pdfRenderNode.CTM = new PdfMatrix();
            pdfRenderNode.Alpha = state.FillAlpha;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CopyFunction;

            address.Next = pdfRenderNode;
            address = pdfRenderNode;
        }

        /// <summary>
        /// Appends a ParseComplete marker; this method sets no state values, data or flags on it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleAction() {
            PdfRenderNode command = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            address.Next = command;
            address = command;
        }
    }
}
