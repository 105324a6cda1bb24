/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. Each override builds one node of a fixed command type and copies in the parts of the
 * graphics state that command needs: a new matrix built from the CTM, colour, alpha, blend mode,
 * soft mask or stroke settings. It then appends the node at the tail, so list order is call order.
 * The list starts at the constructor's node and is closed by the ParseComplete node from
 * PublishDatabase. Clip and group-start calls also change the state passed in: clips raise
 * ClipDepth, and a group start resets alpha, blend mode and soft mask.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class VectorStack : DomainLayout
	{
		/// <summary>
		/// Fill mode that FillPath and ClipPath recording compare against to set Flags bit 0x2.
		/// </summary>
		private const MivaFen.Graphics.PdfFillMode EvenOddFillMode = (MivaFen.Graphics.PdfFillMode)2;
		
		internal VectorStack (MivaFen.Rendering.Core.PdfRenderNode firstNode)
		{
            propStoreHeader = firstNode ?? new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);
            childSyncObject = propStoreHeader;
		}
		
		/// <summary>
		/// Records a SaveGraphicsState node with the stroke-side colour space, colour, alpha and
		/// pattern plus blend mode and soft mask. Fill values are not captured.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ViewImage(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);
			commandNode.DisplayItem = state.CopyDirectory;
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.ColorSpace = state.StrokeColorSpace;
			commandNode.Color = state.StrokeColor;
			commandNode.Alpha = state.StrokeAlpha;
			commandNode.Pattern = state.StrokePattern;
			commandNode.BlendMode = state.BlendMode;
			commandNode.SoftMask = state.CloneImage;
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Same fields as the save node, for RestoreGraphicsState, taken from the state as it is
		/// when the restore is recorded.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CloneDirectory(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);
			commandNode.DisplayItem = state.CopyDirectory;
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.ColorSpace = state.StrokeColorSpace;
			commandNode.Color = state.StrokeColor;
			commandNode.Alpha = state.StrokeAlpha;
			commandNode.Pattern = state.StrokePattern;
			commandNode.BlendMode = state.BlendMode;
			commandNode.SoftMask = state.CloneImage;
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// A SetBlendMode node carries only the CTM and the blend mode.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ToggleGroup(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.BlendMode = state.BlendMode;
			
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Records a StrokePath node whose box is in device space and is grown by half the line
		/// width so the stroke's edges fall inside it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisableAddin(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool hasFlag)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);
			path.CloneDirectory(ref commandNode.LLX, ref commandNode.LLY, ref commandNode.URX, ref commandNode.URY);
			
			// Widening happens before the transform, in path units. Bounds (0,0)-(10,10) with line
			// width 2 become (-1,-1)-(11,11), and a CTM that doubles both axes then gives
			// (-2,-2)-(22,22).
			double q = state.LineWidth / 2.0;
			commandNode.LLX -= q;
			commandNode.LLY -= q;
			commandNode.URX += q;
			commandNode.URY += q;
			
			double LLXX;
            double LLYX;
            state.CTM.TransformPoint(commandNode.LLX, commandNode.LLY, out LLXX, out LLYX);

            double URXX;
            double URYX;
            state.CTM.TransformPoint(commandNode.URX, commandNode.URY, out URXX, out URYX);

			// Only two opposite corners are transformed. Min and max put them back in order when
			// the CTM flips an axis; a y-flip, for example, makes the transformed LLY larger than
			// URY.
			commandNode.LLX = System.Math.Min(LLXX, URXX);
			commandNode.LLY = System.Math.Min(LLYX, URYX);
			
			commandNode.URX = System.Math.Max(LLXX, URXX);
			commandNode.URY = System.Math.Max(LLYX, URYX);
			
			commandNode.DisplayItem = path.BuildCondition();
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			// Bit 0x1 marks hasFlag. Strokes set no fill-rule bit.
			if(hasFlag)
			{
                commandNode.Flags = 0x1u;
			}
			commandNode.ColorSpace = state.StrokeColorSpace;
			commandNode.Color = state.StrokeColor;
			commandNode.Alpha = state.StrokeAlpha;
			commandNode.Pattern = state.StrokePattern;
			// Each stroke node gets its own StrokeContext. Sn, Bn, IsDot, Toggle, Offset and Phase
			// start at zero or false, and only the line style and dash fields come from the state.
			commandNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
			commandNode.StrokeCtx.LineJoin = state.LineJoin;
			commandNode.StrokeCtx.LineCap = state.LineCap;
			commandNode.StrokeCtx.LineWidth = state.LineWidth;
			commandNode.StrokeCtx.MiterLimit = state.MiterLimit;
			commandNode.StrokeCtx.Sn = 0;
			commandNode.StrokeCtx.Bn = 0;
			commandNode.StrokeCtx.IsDot = false;
			commandNode.StrokeCtx.DashPattern = state.DashPattern;
			commandNode.StrokeCtx.DashPhase = state.DashPhase;
			commandNode.StrokeCtx.Toggle = false;
			commandNode.StrokeCtx.Offset = 0;
			commandNode.StrokeCtx.Phase = 0.0;
			commandNode.BlendMode = state.BlendMode;
			commandNode.SoftMask = state.CloneImage;
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Records a FillPath node with fill-side colour, alpha and pattern. Its device-space box
		/// is built like the stroke box but without widening by line width.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AttachPage(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool hasFlag)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);
			path.CloneDirectory(ref commandNode.LLX, ref commandNode.LLY, ref commandNode.URX, ref commandNode.URY);
			
			double LLXX;
            double LLYX;
            state.CTM.TransformPoint(commandNode.LLX, commandNode.LLY, out LLXX, out LLYX);

            double URXX;
            double URYX;
            state.CTM.TransformPoint(commandNode.URX, commandNode.URY, out URXX, out URYX);

			commandNode.LLX = System.Math.Min(LLXX, URXX);
			commandNode.LLY = System.Math.Min(LLYX, URYX);
			
			commandNode.URX = System.Math.Max(LLXX, URXX);
			commandNode.URY = System.Math.Max(LLYX, URYX);
			
			commandNode.DisplayItem = path.BuildCondition();
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.ColorSpace = state.FillColorSpace;
			commandNode.Color = state.FillColor;
			commandNode.Alpha = state.FillAlpha;
			commandNode.Pattern = state.FillPattern;
			commandNode.BlendMode = state.BlendMode;
			commandNode.SoftMask = state.CloneImage;
            // Flags is reset and then built by addition: hasFlag adds 0x1 and even-odd adds 0x2,
            // so both together give 0x3.
            commandNode.Flags = 0;
            if (hasFlag)
            {
              commandNode.Flags += 0x1;
            }

            if (fillMode == EvenOddFillMode)
            {
              commandNode.Flags += 0x2;
            }
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Records a ClipPath node without any bounding box. ClipDepth on the caller's state rises
		/// by one for each recorded clip.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void LoadActivity(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool hasFlag)
		{
			state.ClipDepth = state.ClipDepth + 1;
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);
			commandNode.DisplayItem = path.BuildCondition();
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.ColorSpace = state.FillColorSpace;
			commandNode.Color = state.FillColor;
			commandNode.Alpha = state.FillAlpha;
			commandNode.BlendMode = state.BlendMode;
			commandNode.SoftMask = state.CloneImage;
			
			commandNode.Flags = 0;
            if (fillMode == EvenOddFillMode)
            {
              commandNode.Flags += 0x2;
            }
            // With hasFlag, the low byte of FreeConfig moves into bits 24–31. FreeConfig 0x1234
            // gives 0x34 << 24, so an even-odd clip ends with Flags 0x34000003.
            if (hasFlag)
            {
              commandNode.Flags += 0x1;
              uint sourceBox= (uint)(state.FreeConfig & 0xFF);
              commandNode.Flags += sourceBox << 24;
            }
            
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Records a ClipStrokePath node with stroke-side colour and a full StrokeContext, and
		/// raises ClipDepth as a fill clip does. Unlike StrokePath, no box is computed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BatchBuildDrive(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
            state.ClipDepth = state.ClipDepth + 1;
            MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);
            commandNode.DisplayItem = path.BuildCondition();
            commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            commandNode.ColorSpace = state.StrokeColorSpace;
            commandNode.Color = state.StrokeColor;
            commandNode.Alpha = state.StrokeAlpha;
            commandNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
            commandNode.StrokeCtx.LineJoin = state.LineJoin;
            commandNode.StrokeCtx.LineCap = state.LineCap;
            commandNode.StrokeCtx.LineWidth = state.LineWidth;
            commandNode.StrokeCtx.MiterLimit = state.MiterLimit;
            commandNode.StrokeCtx.Sn = 0;
            commandNode.StrokeCtx.Bn = 0;
            commandNode.StrokeCtx.IsDot = false;
            commandNode.StrokeCtx.DashPattern = state.DashPattern;
            commandNode.StrokeCtx.DashPhase = state.DashPhase;
            commandNode.StrokeCtx.Toggle = false;
            commandNode.StrokeCtx.Offset = 0;
            commandNode.StrokeCtx.Phase = 0.0;
            commandNode.BlendMode = state.BlendMode;
            commandNode.SoftMask = state.CloneImage;

            childSyncObject.Next = commandNode;
            childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Records a FillShading node, with useStroke choosing the stroke or fill alpha.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BatchBuildClient(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool hasFlag, bool useStroke)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);
			commandNode.DisplayItem = shading;
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			commandNode.BlendMode = state.BlendMode;
			commandNode.SoftMask = state.CloneImage;
			if (hasFlag)
			{
				// Flags is not reset here, unlike FillPath; hasFlag adds 0x4 to whatever value the
				// new node holds.
				commandNode.Flags += 4;
			}
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Records a FillImage node with fill alpha and no colour. Bit 0x10 is ORed in, so it is
		/// set whatever Flags held.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void PrintClient(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);
			commandNode.DisplayItem = image;
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.Alpha = state.FillAlpha;
			commandNode.BlendMode = state.BlendMode;
			commandNode.SoftMask = state.CloneImage;
			commandNode.Flags |= 0x10u;
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Records a FillImageMask node. Unlike FillImage, it also carries the fill colour space,
		/// colour and pattern.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RebuildDeployment(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);
			commandNode.DisplayItem = image;
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.ColorSpace = state.FillColorSpace;
			commandNode.Color = state.FillColor;
			commandNode.Alpha = state.FillAlpha;
			commandNode.Pattern = state.FillPattern;
			commandNode.BlendMode = state.BlendMode;
			commandNode.SoftMask = state.CloneImage;
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Opens a pattern tile with the current CTM and soft mask. HideStub records the matching
		/// end node.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExtractPackage(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);
			commandNode.DisplayItem = pattern;
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.SoftMask = state.CloneImage;
			
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Closes a pattern tile. No state is passed, so the node gets a default-constructed matrix
		/// instead of a CTM.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void HideStub(MivaFen.Rendering.Core.GraphicPattern pattern)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);
			commandNode.DisplayItem =  pattern;
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix();
			
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Records a RenderPattern node whose DisplayItem pairs the path with the stroke or fill
		/// pattern. useStroke also sets Flags to 0x8 and picks the alpha, and only line width and
		/// miter limit go into the StrokeContext.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UncheckImage(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool useStroke)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);
			commandNode.DisplayItem = new object[] {path.BuildCondition(), useStroke ? state.StrokePattern : state.FillPattern};
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.Flags = useStroke ? (uint)0x0008u : 0;
			commandNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
			commandNode.StrokeCtx.LineWidth = state.LineWidth;
			commandNode.StrokeCtx.MiterLimit = state.MiterLimit;
			commandNode.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			commandNode.SoftMask = state.CloneImage;
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// BeginSoftMask is recorded only when the state holds a soft mask; otherwise nothing is
		/// appended and values is dropped.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void GenerateVector(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if(state.CloneImage != null)
			{
				MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);
				commandNode.DisplayItem = new object[] {state.CloneImage, values};
				commandNode.SoftMask = state.CloneImage;
				commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
				childSyncObject.Next = commandNode;
				childSyncObject = commandNode;
			}
		}
		
		/// <summary>
		/// Follows the same rule as the begin call: EndSoftMask appears only if a soft mask is set
		/// when this call is made.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ConnectImage(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if(state.CloneImage != null)
			{
				MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);
				commandNode.DisplayItem = state.CloneImage;
				commandNode.SoftMask = state.CloneImage;
				commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
				childSyncObject.Next = commandNode;
				childSyncObject = commandNode;
			}
		}
		
		/// <summary>
		/// SetSoftMask is always recorded, even when the state's soft mask is null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ReduceMethod(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);
			commandNode.DisplayItem = state.CloneImage;
			commandNode.SoftMask = state.CloneImage;
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// DisplayItem holds the group, then secondValues, then firstValues, the reverse of the
		/// argument order, so readers must index it that way.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FindSymbol(double[] firstValues, double[] secondValues, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
			commandNode.DisplayItem = new object[] {group, secondValues, firstValues};
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			commandNode.Alpha = state.FillAlpha;
			commandNode.BlendMode = state.BlendMode;
			commandNode.SoftMask = state.CloneImage;
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
			
			// The node keeps the outer alpha, blend mode and soft mask. The state is then reset,
			// so nodes recorded inside the group see opacity 1, Normal blending and no soft mask.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
			state.CloneImage = null;
		}
		
		/// <summary>
		/// Closes the group with a default-constructed matrix and the alpha, blend mode and soft
		/// mask the state holds at this call.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SelectMemory(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
			commandNode.DisplayItem = group;
			commandNode.CTM = new MivaFen.Graphics.PdfMatrix();
			commandNode.Alpha = state.FillAlpha;
			commandNode.BlendMode = state.BlendMode;
			commandNode.SoftMask = state.CloneImage;
			childSyncObject.Next = commandNode;
			childSyncObject = commandNode;
		}
		
		/// <summary>
		/// Appends the ParseComplete node that ends the list. It carries no state.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void PublishDatabase()
		{
			MivaFen.Rendering.Core.PdfRenderNode commandNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);
            childSyncObject.Next = commandNode;
            childSyncObject = commandNode;
		}
	}
}
