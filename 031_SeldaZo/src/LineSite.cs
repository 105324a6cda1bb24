/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. Each override builds one node for its command, copies into it the fields of the current
 * graphics state that the command needs, links it after the current tail and makes it the new
 * tail, so the list order is the call order. The head is the node given to the constructor, and
 * walking Next from it reaches a ParseComplete node once OrderEmulator has been called. The clip
 * and transparency-group methods also write back into the graphics state they are given.
 */
namespace SeldaZo
{
    using System;
    using System.ComponentModel;
    using MivaFen;
    using MivaFen.Rendering;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using MivaFen.Rendering.Core;
    using MivaFen.Graphics;

    /// <summary>
    /// Keeps two references into one list: outputToken, the head, which no method here reassigns
    /// after construction, and previousVersion, the tail, which every append moves forward.
    /// </summary>
    internal class LineSite : PathDesigner
    {
        #region Constructor

        internal LineSite(PdfRenderNode outputToken)
        {
            // A null head is replaced by a node with command None, so the tail is never null and
            // the append step needs no special case for an empty list.
            this.outputToken = outputToken ?? new PdfRenderNode(PdfRenderCommand.None);
            // Head and tail start as the same node, so the first append sets the head's Next.
            this.previousVersion = this.outputToken;
        }

        #endregion

        #region LineSite Default Methods

        /// <summary>
        /// Each override is marked EditorBrowsable Never, which hides it from IntelliSense listings
        /// without changing how it runs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortAction(PdfRenderingGraphicsState userData)
        {
            // Unlike the fill commands, the save node takes its colour space, colour, alpha and
            // pattern from the stroke side of the state, together with the blend mode and soft
            // mask.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = userData.TestMemory;
            // Every node gets its own PdfMatrix built from the current CTM rather than a reference
            // to the state's instance.
            node.CTM = new PdfMatrix(userData.CTM);
            node.ColorSpace = userData.StrokeColorSpace;
            node.Color = userData.StrokeColor;
            node.Alpha = userData.StrokeAlpha;
            node.Pattern = userData.StrokePattern;
            node.BlendMode = userData.BlendMode;
            node.SoftMask = userData.GenerateRegistry;

            // Append step shared by every method: link after the tail, then advance the tail;
            // swapping these two lines would make the new node point to itself and leave it out of
            // the list.
            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceBuilder(PdfRenderingGraphicsState userData)
        {
            // The restore node is built the same way as the save node, from the state as it stands
            // when the restore is reported.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = userData.TestMemory;
            node.CTM = new PdfMatrix(userData.CTM);
            node.ColorSpace = userData.StrokeColorSpace;
            node.Color = userData.StrokeColor;
            node.Alpha = userData.StrokeAlpha;
            node.Pattern = userData.StrokePattern;
            node.BlendMode = userData.BlendMode;
            node.SoftMask = userData.GenerateRegistry;

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatQueue(PdfRenderingGraphicsState userData)
        {
            // A blend mode change carries only the matrix and the new mode; its colour and mask
            // fields are left as the node constructor sets them.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(userData.CTM);
            node.BlendMode = userData.BlendMode;

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortPackage(ExtensibleGraphicPath extensibleGraphicPath, PdfRenderingGraphicsState userData, bool isStroking)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // LoadDomain fills the node's four bound fields directly through ref, giving the
            // path's box before any transform.
            extensibleGraphicPath.LoadDomain(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // Half the line width is added on each side because a stroke reaches that far past the
            // path's centre line. Example: box (0,0)-(10,20) with width 2 becomes (-1,-1)-(11,21).
            double margin = userData.LineWidth / 2.0;
            node.LLX -= margin;
            node.LLY -= margin;
            node.URX += margin;
            node.URY += margin;

            double x1, y1, x2, y2;
            // Both corners go through the CTM and Min/Max reorder them, because a flipping
            // transform can swap the corners. Example: with x scaled by -1 the box above gives x1
            // = 1 and x2 = -11, so LLX becomes -11 and URX becomes 1.
            userData.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            userData.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = Math.Min(x1, x2);
            node.LLY = Math.Min(y1, y2);
            node.URX = Math.Max(x1, x2);
            node.URY = Math.Max(y1, y2);

            node.DisplayItem = extensibleGraphicPath.InsertAction();

            node.CTM = new PdfMatrix(userData.CTM);
            // Bit 1 of Flags records isStroking and is the only flag this method sets.
            if (isStroking)
            {
                node.Flags = 1;
            }
            node.ColorSpace = userData.StrokeColorSpace;
            node.Color = userData.StrokeColor;
            node.Alpha = userData.StrokeAlpha;
            node.Pattern = userData.StrokePattern;
            // A fresh StrokeContext takes join, cap, width, miter limit and dash settings from the
            // state, while Sn, Bn, IsDot, Toggle, Offset and Phase are set to zero or false for
            // every stroke node.
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = userData.LineJoin;
            node.StrokeCtx.LineCap = userData.LineCap;
            node.StrokeCtx.LineWidth = userData.LineWidth;
            node.StrokeCtx.MiterLimit = userData.MiterLimit;
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = userData.DashPattern;
            node.StrokeCtx.DashPhase = userData.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0;
            node.BlendMode = userData.BlendMode;
            node.SoftMask = userData.GenerateRegistry;

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseFunction(ExtensibleGraphicPath extensibleGraphicPath, PdfRenderingGraphicsState userData, PdfFillMode fillMode, bool isStroking)
        {
            // The fill node uses the path box without the half-line-width margin that the stroke
            // node adds.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            extensibleGraphicPath.LoadDomain(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double x1, y1, x2, y2;
            userData.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            userData.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = Math.Min(x1, x2);
            node.LLY = Math.Min(y1, y2);
            node.URX = Math.Max(x1, x2);
            node.URY = Math.Max(y1, y2);

            node.DisplayItem = extensibleGraphicPath.InsertAction();
            node.CTM = new PdfMatrix(userData.CTM);
            // Colour space, colour, alpha and pattern come from the fill side of the state, unlike
            // the stroke node.
            node.ColorSpace = userData.FillColorSpace;
            node.Color = userData.FillColor;
            node.Alpha = userData.FillAlpha;
            node.Pattern = userData.FillPattern;
            node.BlendMode = userData.BlendMode;
            node.SoftMask = userData.GenerateRegistry;

            // Flags bits: 1 when isStroking, 2 when the fill mode is Winding; any other fill mode
            // leaves bit 2 clear. Example: stroking with Winding gives 3.
            node.Flags = 0;
            if (isStroking == true)
            {
                node.Flags |= 1;
            }

            if (fillMode == PdfFillMode.Winding)
            {
                node.Flags |= 2;
            }

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildBuilder(ExtensibleGraphicPath extensibleGraphicPath, PdfRenderingGraphicsState userData, PdfFillMode fillMode, bool isStroking)
        {
            // ClipDepth on the state is raised before the node is built, so each clip call adds
            // one level; nothing in this class lowers it. Clip nodes carry no bounding box.
            userData.ClipDepth = userData.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = extensibleGraphicPath.InsertAction();
            node.CTM = new PdfMatrix(userData.CTM);
            node.ColorSpace = userData.FillColorSpace;
            node.Color = userData.FillColor;
            node.Alpha = userData.FillAlpha;
            node.BlendMode = userData.BlendMode;
            node.SoftMask = userData.GenerateRegistry;
            node.Flags = 0;
            if (fillMode == PdfFillMode.Winding)
            {
                node.Flags |= 2;
            }
            if (isStroking == true)
            {
                node.Flags |= 1;
                // For stroking clips the low byte of PublishForm is placed in bits 24 to 31 of
                // Flags, clear of bits 1 and 2. Example: PublishForm 0x1234 gives 0x34000000, and
                // with Winding the Flags become 0x34000003.
                UInt32 clipDepth = (UInt32)(userData.PublishForm & 0xFF);
                node.Flags |= (clipDepth << 24);
            }

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertAction(ExtensibleGraphicPath extensibleGraphicPath, PdfRenderingGraphicsState userData)
        {
            // The stroke clip raises ClipDepth like BuildBuilder and takes colour and line
            // settings from the stroke side of the state, but it has no fill mode and sets no
            // Flags.
            userData.ClipDepth = userData.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = extensibleGraphicPath.InsertAction();
            node.CTM = new PdfMatrix(userData.CTM);
            node.ColorSpace = userData.StrokeColorSpace;
            node.Color = userData.StrokeColor;
            node.Alpha = userData.StrokeAlpha;
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = userData.LineJoin;
            node.StrokeCtx.LineCap = userData.LineCap;
            node.StrokeCtx.LineWidth = userData.LineWidth;
            node.StrokeCtx.MiterLimit = userData.MiterLimit;
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = userData.DashPattern;
            node.StrokeCtx.DashPhase = userData.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0;
            node.BlendMode = userData.BlendMode;
            node.SoftMask = userData.GenerateRegistry;

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneNetwork(GraphicShading graphicShading, PdfRenderingGraphicsState userData, bool strokingAlpha, bool isStroking)
        {
            // The shading node has no colour fields; alpha comes from the stroke side when
            // isStroking is true, otherwise from the fill side.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = graphicShading;
            node.CTM = new PdfMatrix(userData.CTM);
            node.Alpha = isStroking == false ? userData.FillAlpha : userData.StrokeAlpha;
            node.BlendMode = userData.BlendMode;
            node.SoftMask = userData.GenerateRegistry;

            // Bit 4 records strokingAlpha independently of which alpha was chosen above.
            if (strokingAlpha)
            {
                node.Flags += 4;
            }

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortTextFile(GraphicImage urlHelper, PdfRenderingGraphicsState userData)
        {
            // The image node sets bit 16 of Flags and takes only fill alpha, blend mode and soft
            // mask from the state, with no colour space or colour.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = urlHelper;
            node.CTM = new PdfMatrix(userData.CTM);
            node.Alpha = userData.FillAlpha;
            node.BlendMode = userData.BlendMode;
            node.SoftMask = userData.GenerateRegistry;
            node.Flags |= 16;

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestPackage(GraphicImage graphicImageMask, PdfRenderingGraphicsState userData)
        {
            // The image mask node takes fill colour space, colour and pattern, since under the PDF
            // model a stencil mask is painted with the current fill.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = graphicImageMask;
            node.CTM = new PdfMatrix(userData.CTM);
            node.ColorSpace = userData.FillColorSpace;
            node.Color = userData.FillColor;
            node.Alpha = userData.FillAlpha;
            node.Pattern = userData.FillPattern;
            node.BlendMode = userData.BlendMode;
            node.SoftMask = userData.GenerateRegistry;

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployTreeNode(GraphicPattern value, PdfRenderingGraphicsState userData)
        {
            // The begin and end tile nodes carry the same GraphicPattern object in DisplayItem.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = value;
            node.CTM = new PdfMatrix(userData.CTM);
            node.SoftMask = userData.GenerateRegistry;

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildPartition(GraphicPattern value)
        {
            // The end tile node gets a PdfMatrix from the parameterless constructor and no state
            // fields, since no graphics state is passed in.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = value;
            node.CTM = new PdfMatrix();

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckAddin(ExtensibleGraphicPath extensibleGraphicPath, PdfRenderingGraphicsState userData, PdfMatrix pattern, bool isStroking)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem packs two objects in order: the object from the path's InsertAction,
            // then the stroke pattern when isStroking or the fill pattern otherwise.
            node.DisplayItem = new object[] { extensibleGraphicPath.InsertAction(), (isStroking ? userData.StrokePattern : userData.FillPattern) };
            node.CTM = new PdfMatrix(userData.CTM);
            // Flags is 8 for stroking and 0 for filling; only line width and miter limit go into
            // this StrokeContext.
            node.Flags = (uint)(isStroking ? 8 : 0);
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = userData.LineWidth;
            node.StrokeCtx.MiterLimit = userData.MiterLimit;
            node.Alpha = isStroking ? userData.StrokeAlpha : userData.FillAlpha;
            node.SoftMask = userData.GenerateRegistry;

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenMenu(double[] backdrop, PdfRenderingGraphicsState userData)
        {
            // Begin and end soft mask nodes are appended only when the state has a soft mask,
            // while ChangeFunction below appends its node even when the mask is null.
            if (userData.GenerateRegistry != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // DisplayItem holds the mask, then the backdrop array.
                node.DisplayItem = new object[] { userData.GenerateRegistry, backdrop };
                node.SoftMask = userData.GenerateRegistry;
                node.CTM = new PdfMatrix(userData.CTM);

                this.previousVersion.Next = node;
                this.previousVersion = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideServer(PdfRenderingGraphicsState userData)
        {
            if (userData.GenerateRegistry != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = userData.GenerateRegistry;
                node.SoftMask = userData.GenerateRegistry;
                node.CTM = new PdfMatrix(userData.CTM);

                this.previousVersion.Next = node;
                this.previousVersion = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeFunction(PdfRenderingGraphicsState userData)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = userData.GenerateRegistry;
            node.SoftMask = userData.GenerateRegistry;
            node.CTM = new PdfMatrix(userData.CTM);

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckSymbol(double[] iccProfileData, double[] currentColor, PdfRenderingGraphicsState backupState, PdfTransparencyGroup userData)
        {
            // The begin group node captures alpha, blend mode and soft mask from backupState
            // before they are reset below.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem is a three-element array: the group, the colour array, then the ICC data
            // array.
            node.DisplayItem = new Object[3] { userData, currentColor, iccProfileData };
            node.CTM = new PdfMatrix(backupState.CTM);
            node.Alpha = backupState.FillAlpha;
            node.BlendMode = backupState.BlendMode;
            node.SoftMask = backupState.GenerateRegistry;

            this.previousVersion.Next = node;
            this.previousVersion = node;

            // After recording, the state is set to full alpha, Normal blend and no soft mask, so
            // nodes recorded from it inside the group carry those values; moving these lines above
            // the node code would record the reset values in the begin node instead.
            backupState.FillAlpha = 1;
            backupState.StrokeAlpha = 1;
            backupState.BlendMode = PdfBlendMode.Normal;
            backupState.GenerateRegistry = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GenerateComponent(PdfRenderingGraphicsState userData, PdfTransparencyGroup transparencyGroup)
        {
            // The end group node uses a default-constructed matrix but the alpha, blend mode and
            // soft mask of the state passed in.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = transparencyGroup;
            node.CTM = new PdfMatrix();
            node.Alpha = userData.FillAlpha;
            node.BlendMode = userData.BlendMode;
            node.SoftMask = userData.GenerateRegistry;

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderEmulator()
        {
            // The ParseComplete node carries no state; nothing here blocks further appends after
            // it.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            this.previousVersion.Next = node;
            this.previousVersion = node;
        }
        #endregion
    }
}
