/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects. childWrapper holds
 * the head and managerSet the tail. Each override builds one node for its PdfRenderCommand and
 * copies the values it needs from the PdfRenderingGraphicsState it receives. It then links the
 * node after the tail and makes it the new tail, so the list keeps the exact order of the calls. A
 * few methods also change the state they are given: clips raise ClipDepth, and a transparency
 * group resets alpha, blend mode and soft mask. RemoveStore appends a ParseComplete node after
 * everything else.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Wpf;
using MivaFen.Resources;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SeldaZo
{
    internal class TeltanexConverter : PackageCollection
    {
        /// <summary>
        /// A null argument is replaced by a fresh None node, so the head and tail are never null
        /// and every append can write managerSet.Next without a check.
        /// </summary>
        internal TeltanexConverter(PdfRenderNode previousName)
        {
            this.childWrapper = previousName ?? new PdfRenderNode(PdfRenderCommand.None);
            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateBitmap(PdfRenderingGraphicsState previousName)
        {
            // Save and restore nodes copy the stroke colour, alpha and pattern, not the fill ones,
            // together with blend mode and soft mask.
            PdfRenderNode queryMdbase = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            queryMdbase.DisplayItem = previousName.AddStream;
            // Each node gets a new PdfMatrix built from the state's CTM rather than the state's
            // own instance. This pattern repeats in every method that records a CTM.
            queryMdbase.CTM = new PdfMatrix(previousName.CTM);
            queryMdbase.ColorSpace = previousName.StrokeColorSpace;
            queryMdbase.Color = previousName.StrokeColor;
            queryMdbase.Alpha = previousName.StrokeAlpha;
            queryMdbase.Pattern = previousName.StrokePattern;
            queryMdbase.BlendMode = previousName.BlendMode;
            queryMdbase.SoftMask = previousName.InsertComponent;
            // Appending is two steps: link after the current tail, then advance the tail. Skipping
            // the second step would make the next node overwrite this link.
            this.managerSet.Next = queryMdbase;
            this.managerSet = queryMdbase;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestVector(PdfRenderingGraphicsState previousName)
        {
            PdfRenderNode cdnScape = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            cdnScape.DisplayItem = previousName.AddStream;
            cdnScape.CTM = new PdfMatrix(previousName.CTM);
            cdnScape.ColorSpace = previousName.StrokeColorSpace;
            cdnScape.Color = previousName.StrokeColor;
            cdnScape.Alpha = previousName.StrokeAlpha;
            cdnScape.Pattern = previousName.StrokePattern;
            cdnScape.BlendMode = previousName.BlendMode;
            cdnScape.SoftMask = previousName.InsertComponent;
            this.managerSet.Next = cdnScape;
            this.managerSet = cdnScape;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveTemplate(PdfRenderingGraphicsState previousName)
        {
            // Only the CTM and blend mode are recorded for a blend-mode change. Colour, alpha and
            // soft mask are left as the new node has them.
            PdfRenderNode genVStart = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            genVStart.CTM = new PdfMatrix(previousName.CTM);
            genVStart.BlendMode = previousName.BlendMode;

            this.managerSet.Next = genVStart;
            this.managerSet = genVStart;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditStore(ExtensibleGraphicPath previousName, PdfRenderingGraphicsState nextLog, bool versionList)
        {
            PdfRenderNode requestVAttrs = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // PublishConnection fills the four corner fields through ref arguments with the path's
            // box, before any transform.
            previousName.PublishConnection(ref requestVAttrs.LLX, ref requestVAttrs.LLY, ref requestVAttrs.URX, ref requestVAttrs.URY);

            // The box is widened by half the line width on every side. Example: width 4 turns
            // (10,10)-(20,20) into (8,8)-(22,22).
            double radius = nextLog.LineWidth / 2;
            requestVAttrs.LLX -= radius;
            requestVAttrs.LLY -= radius;
            requestVAttrs.URX += radius;
            requestVAttrs.URY += radius;
            double txvAx, txvAy;
            // Only the two opposite corners are transformed. Min and max then reorder them, so LLX
            // ≤ URX and LLY ≤ URY hold even when the CTM flips an axis. Example: a y scale of -1
            // maps 8 and 22 to -8 and -22, so LLY becomes -22 and URY -8.
            nextLog.CTM.TransformPoint(requestVAttrs.LLX, requestVAttrs.LLY, out txvAx, out txvAy);
            double txvBx, txvBy;
            nextLog.CTM.TransformPoint(requestVAttrs.URX, requestVAttrs.URY, out txvBx, out txvBy);
            requestVAttrs.LLX = Math.Min(txvAx, txvBx);
            requestVAttrs.LLY = Math.Min(txvAy, txvBy);
            requestVAttrs.URX = Math.Max(txvAx, txvBx);
            requestVAttrs.URY = Math.Max(txvAy, txvBy);

            requestVAttrs.DisplayItem = previousName.RemoveRegistry();
            requestVAttrs.CTM = new PdfMatrix(nextLog.CTM);

            // Flags is set to 1 only when versionList is true; otherwise it keeps the value the
            // new node has.
            if (versionList)
            {
                requestVAttrs.Flags = 1;
            }

            requestVAttrs.ColorSpace = nextLog.StrokeColorSpace;
            requestVAttrs.Color = nextLog.StrokeColor;
            requestVAttrs.Alpha = nextLog.StrokeAlpha;
            requestVAttrs.Pattern = nextLog.StrokePattern;

            requestVAttrs.StrokeCtx = new StrokeContext();
            requestVAttrs.StrokeCtx.LineJoin = nextLog.LineJoin;
            requestVAttrs.StrokeCtx.LineCap = nextLog.LineCap;
            requestVAttrs.StrokeCtx.LineWidth = nextLog.LineWidth;
            requestVAttrs.StrokeCtx.MiterLimit = nextLog.MiterLimit;

            // The stroke context is rebuilt for each node, and its remaining fields are set to
            // zero or false, so no stroke inherits values from an earlier one.
            requestVAttrs.StrokeCtx.Sn = 0;
            requestVAttrs.StrokeCtx.Bn = 0;
            requestVAttrs.StrokeCtx.IsDot = false;
            requestVAttrs.StrokeCtx.DashPattern = nextLog.DashPattern;
            requestVAttrs.StrokeCtx.DashPhase = nextLog.DashPhase;
            requestVAttrs.StrokeCtx.Toggle = false;
            requestVAttrs.StrokeCtx.Offset = 0;
            requestVAttrs.StrokeCtx.Phase = 0;

            requestVAttrs.BlendMode = nextLog.BlendMode;
            requestVAttrs.SoftMask = nextLog.InsertComponent;

            this.managerSet.Next = requestVAttrs;
            this.managerSet = requestVAttrs;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneStore(ExtensibleGraphicPath previousName, PdfRenderingGraphicsState nextLog, PdfFillMode versionList, bool lockAvailable)
        {
            PdfRenderNode pciDistance = new PdfRenderNode(PdfRenderCommand.FillPath);
            // Fills use the same box and transform as strokes but are not widened, since there is
            // no line width.
            previousName.PublishConnection(ref pciDistance.LLX, ref pciDistance.LLY, ref pciDistance.URX, ref pciDistance.URY);
            double ppdAx, ppdAy;
            nextLog.CTM.TransformPoint(pciDistance.LLX, pciDistance.LLY, out ppdAx, out ppdAy);
            double ppdBx, ppdBy;
            nextLog.CTM.TransformPoint(pciDistance.URX, pciDistance.URY, out ppdBx, out ppdBy);
            pciDistance.LLX = Math.Min(ppdAx, ppdBx);
            pciDistance.LLY = Math.Min(ppdAy, ppdBy);
            pciDistance.URX = Math.Max(ppdAx, ppdBx);
            pciDistance.URY = Math.Max(ppdAy, ppdBy);

            pciDistance.DisplayItem = previousName.RemoveRegistry();

            pciDistance.CTM = new PdfMatrix(nextLog.CTM);
            pciDistance.ColorSpace = nextLog.FillColorSpace;
            pciDistance.Color = nextLog.FillColor;
            pciDistance.Alpha = nextLog.FillAlpha;
            pciDistance.Pattern = nextLog.FillPattern;
            pciDistance.BlendMode = nextLog.BlendMode;
            pciDistance.SoftMask = nextLog.InsertComponent;

            // Flags is reset to 0 and then built as bits: 1 for lockAvailable, 2 for even-odd.
            // Example: even-odd with lockAvailable true gives 3.
            pciDistance.Flags = 0;
            if (lockAvailable)
            {
                pciDistance.Flags++;
            }

            if (versionList == PdfFillMode.EvenOdd)
            {
                pciDistance.Flags += 2;
            }

            this.managerSet.Next = pciDistance;
            this.managerSet = pciDistance;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeActivity(ExtensibleGraphicPath previousName, PdfRenderingGraphicsState nextLog, PdfFillMode versionList, bool lockAvailable)
        {
            // The caller's state is changed before the node is built. Each clip recorded through
            // this or BuildProject raises ClipDepth by one.
            nextLog.ClipDepth = nextLog.ClipDepth + 1;
            PdfRenderNode navIndicator = new PdfRenderNode(PdfRenderCommand.ClipPath);
            navIndicator.DisplayItem = previousName.RemoveRegistry();

            navIndicator.CTM = new PdfMatrix(nextLog.CTM);
            navIndicator.ColorSpace = nextLog.FillColorSpace;
            navIndicator.Color = nextLog.FillColor;
            navIndicator.Alpha = nextLog.FillAlpha;
            navIndicator.BlendMode = nextLog.BlendMode;
            navIndicator.SoftMask = nextLog.InsertComponent;

            navIndicator.Flags = 0;
            if (versionList == PdfFillMode.EvenOdd)
            {
                navIndicator.Flags += 2;
            }

            // When lockAvailable is true, bit 0 is set and the low byte of ConnectOutline goes
            // into bits 24 to 31. Example: ConnectOutline 0x1234 with even-odd gives 0x34000003.
            if (lockAvailable)
            {
                navIndicator.Flags++;
                uint ntnonFlag = (uint)(nextLog.ConnectOutline & 0xFF);
                navIndicator.Flags += (ntnonFlag << 24);
            }

            this.managerSet.Next = navIndicator;
            this.managerSet = navIndicator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildProject(ExtensibleGraphicPath previousName, PdfRenderingGraphicsState nextLog)
        {
            // No box is computed for a stroke clip; only the path, stroke settings, blend mode and
            // soft mask are recorded.
            nextLog.ClipDepth = nextLog.ClipDepth + 1;

            PdfRenderNode framAttrs = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            framAttrs.DisplayItem = previousName.RemoveRegistry();


            framAttrs.CTM = new PdfMatrix(nextLog.CTM);
            framAttrs.ColorSpace = nextLog.StrokeColorSpace;
            framAttrs.Color = nextLog.StrokeColor;
            framAttrs.Alpha = nextLog.StrokeAlpha;
            framAttrs.StrokeCtx = new StrokeContext();
            framAttrs.StrokeCtx.LineJoin = nextLog.LineJoin;
            framAttrs.StrokeCtx.LineCap = nextLog.LineCap;
            framAttrs.StrokeCtx.LineWidth = nextLog.LineWidth;
            framAttrs.StrokeCtx.MiterLimit = nextLog.MiterLimit;
            framAttrs.StrokeCtx.Sn = 0;
            framAttrs.StrokeCtx.Bn = 0;
            framAttrs.StrokeCtx.IsDot = false;
            framAttrs.StrokeCtx.DashPattern = nextLog.DashPattern;
            framAttrs.StrokeCtx.DashPhase = nextLog.DashPhase;
            framAttrs.StrokeCtx.Toggle = false;
            framAttrs.StrokeCtx.Offset = 0;
            framAttrs.StrokeCtx.Phase = 0;

            framAttrs.BlendMode = nextLog.BlendMode;
            framAttrs.SoftMask = nextLog.InsertComponent;

            this.managerSet.Next = framAttrs;
            this.managerSet = framAttrs;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveRegistry(GraphicShading previousName, PdfRenderingGraphicsState nextLog, bool versionList, bool lockAvailable)
        {
            PdfRenderNode keyAttrs = new PdfRenderNode(PdfRenderCommand.FillShading);
            keyAttrs.DisplayItem = previousName;
            keyAttrs.CTM = new PdfMatrix(nextLog.CTM);
            // lockAvailable picks stroke alpha over fill alpha. versionList adds 4 to whatever
            // Flags the new node holds.
            keyAttrs.Alpha = lockAvailable ? nextLog.StrokeAlpha : nextLog.FillAlpha;
            keyAttrs.BlendMode = nextLog.BlendMode;
            keyAttrs.SoftMask = nextLog.InsertComponent;

            if (versionList)
            {
                keyAttrs.Flags += 4;
            }

            this.managerSet.Next = keyAttrs;
            this.managerSet = keyAttrs;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishAssembly(GraphicImage previousName, PdfRenderingGraphicsState nextLog)
        {
            PdfRenderNode goodAttrs = new PdfRenderNode(PdfRenderCommand.FillImage);
            goodAttrs.DisplayItem = previousName;
            goodAttrs.CTM = new PdfMatrix(nextLog.CTM);
            goodAttrs.Alpha = nextLog.FillAlpha;
            goodAttrs.BlendMode = nextLog.BlendMode;
            goodAttrs.SoftMask = nextLog.InsertComponent;
            // Image nodes get bit 0x10 in Flags, keeping any bits the new node already has.
            goodAttrs.Flags |= 0x10;

            this.managerSet.Next = goodAttrs;
            this.managerSet = goodAttrs;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachNode(GraphicImage previousName, PdfRenderingGraphicsState nextLog)
        {
            PdfRenderNode recFeed = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            recFeed.DisplayItem = previousName;
            recFeed.CTM = new PdfMatrix(nextLog.CTM);
            // Image masks take the fill colour space, colour and pattern, since the mask is
            // painted with the fill colour.
            recFeed.ColorSpace = nextLog.FillColorSpace;
            recFeed.Color = nextLog.FillColor;
            recFeed.Alpha = nextLog.FillAlpha;
            recFeed.Pattern = nextLog.FillPattern;
            recFeed.BlendMode = nextLog.BlendMode;
            recFeed.SoftMask = nextLog.InsertComponent;
            this.managerSet.Next = recFeed;
            this.managerSet = recFeed;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenMenuItem(GraphicPattern previousName, PdfRenderingGraphicsState nextLog)
        {
            PdfRenderNode proConfig = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            proConfig.DisplayItem = previousName;
            proConfig.CTM = new PdfMatrix(nextLog.CTM);
            proConfig.SoftMask = nextLog.InsertComponent;
            this.managerSet.Next = proConfig;
            this.managerSet = proConfig;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckTeltanex(GraphicPattern previousName)
        {
            PdfRenderNode lostConfig = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            lostConfig.DisplayItem = previousName;
            // No state is passed in, so the end-of-tile node gets a freshly constructed PdfMatrix
            // instead of a copy of a CTM.
            lostConfig.CTM = new PdfMatrix();

            this.managerSet.Next = lostConfig;
            this.managerSet = lostConfig;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneNetwork(ExtensibleGraphicPath previousName, PdfRenderingGraphicsState nextLog, PdfMatrix versionList, bool lockAvailable)
        {
            PdfRenderNode sPictureCreate = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array of the path and the pattern. lockAvailable picks
            // the stroke pattern, the stroke alpha and Flags 8; otherwise the fill ones and Flags
            // 0 are used.
            sPictureCreate.DisplayItem = new object[] { previousName.RemoveRegistry(), lockAvailable ? nextLog.StrokePattern : nextLog.FillPattern };
            sPictureCreate.CTM = new PdfMatrix(nextLog.CTM);
            sPictureCreate.Flags = lockAvailable ? 8u : 0u;
            sPictureCreate.StrokeCtx = new StrokeContext();
            sPictureCreate.StrokeCtx.LineWidth = nextLog.LineWidth;
            sPictureCreate.StrokeCtx.MiterLimit = nextLog.MiterLimit;
            sPictureCreate.Alpha = lockAvailable ? nextLog.StrokeAlpha : nextLog.FillAlpha;
            sPictureCreate.SoftMask = nextLog.InsertComponent;

            this.managerSet.Next = sPictureCreate;
            this.managerSet = sPictureCreate;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintDeployment(double[] previousName, PdfRenderingGraphicsState nextLog)
        {
            // The node is appended only when the state has a soft mask; with none, the list is
            // left unchanged.
            if (nextLog.InsertComponent != null)
            {
                PdfRenderNode repContainer = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                repContainer.DisplayItem = new object[] { nextLog.InsertComponent, previousName };
                repContainer.SoftMask = nextLog.InsertComponent;
                repContainer.CTM = new PdfMatrix(nextLog.CTM);

                this.managerSet.Next = repContainer;
                this.managerSet = repContainer;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitReference(PdfRenderingGraphicsState previousName)
        {
            // This uses the same null check as PrintDeployment, so an end node is appended only
            // when the state carries a soft mask at the time of this call.
            if (previousName.InsertComponent != null)
            {
                PdfRenderNode textIf = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                textIf.DisplayItem = previousName.InsertComponent;
                textIf.SoftMask = previousName.InsertComponent;
                textIf.CTM = new PdfMatrix(previousName.CTM);

                this.managerSet.Next = textIf;
                this.managerSet = textIf;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckFile(PdfRenderingGraphicsState previousName)
        {
            // Unlike the begin and end soft-mask nodes, this node is appended even when
            // InsertComponent is null.
            PdfRenderNode openRef = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            openRef.DisplayItem = previousName.InsertComponent;
            openRef.SoftMask = previousName.InsertComponent;
            openRef.CTM = new PdfMatrix(previousName.CTM);

            this.managerSet.Next = openRef;
            this.managerSet = openRef;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertStub(double[] previousName, double[] nextLog, PdfRenderingGraphicsState versionList, PdfTransparencyGroup lockAvailable)
        {
            PdfRenderNode addFlow = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // The array holds the group, nextLog and previousName in that order, the reverse of
            // the parameters; anything reading it must index it this way.
            addFlow.DisplayItem = new object[] { lockAvailable, nextLog, previousName };
            addFlow.CTM = new PdfMatrix(versionList.CTM);
            addFlow.Alpha = versionList.FillAlpha;
            addFlow.BlendMode = versionList.BlendMode;
            addFlow.SoftMask = versionList.InsertComponent;

            // The node is linked first, with the state's current alpha, blend mode and soft mask.
            // Only then is the state reset, so those values stay on the group node.
            this.managerSet.Next = addFlow;
            this.managerSet = addFlow;

            // After the reset, nodes recorded inside the group carry alpha 1, Normal blend and no
            // soft mask.
            versionList.FillAlpha = 1;
            versionList.StrokeAlpha = 1;
            versionList.BlendMode = PdfBlendMode.Normal;
            versionList.InsertComponent = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseVector(PdfRenderingGraphicsState previousName, PdfTransparencyGroup nextLog)
        {
            PdfRenderNode wordDataActive = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            wordDataActive.DisplayItem = nextLog;
            // The end node gets a freshly constructed PdfMatrix and takes alpha, blend mode and
            // soft mask from the state as it is at this call.
            wordDataActive.CTM = new PdfMatrix();
            wordDataActive.Alpha = previousName.FillAlpha;
            wordDataActive.BlendMode = previousName.BlendMode;
            wordDataActive.SoftMask = previousName.InsertComponent;

            this.managerSet.Next = wordDataActive;
            this.managerSet = wordDataActive;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveStore()
        {
            // Appending ParseComplete leaves it as the tail, after all other recorded nodes.
            PdfRenderNode ftsLast = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            this.managerSet.Next = ftsLast;
            this.managerSet = ftsLast;
        }
    }
}
