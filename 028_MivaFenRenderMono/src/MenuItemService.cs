using System;
using System.ComponentModel;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class MenuItemService : PartitionScope
	{
		internal MenuItemService(PdfRenderNode syncObjectHandle)
		{
			if (syncObjectHandle != null)
			{
				handlerID = syncObjectHandle; 
			}
			else
			{
				handlerID = new PdfRenderNode(PdfRenderCommand.None);
			}

			this.nodeID = this.handlerID;
		}

		/// <summary>
		/// Saves the graphic state.
		/// </summary>
		/// <param name="state">The state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectFile(PdfRenderingGraphicsState syncObjectHandle)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			node.DisplayItem = syncObjectHandle.SplitSymbol;
			node.CTM  = new PdfMatrix(syncObjectHandle.CTM);
			node.ColorSpace = syncObjectHandle.StrokeColorSpace;
			node.Color = syncObjectHandle.StrokeColor;
			node.Alpha = syncObjectHandle.StrokeAlpha;
			node.Pattern = syncObjectHandle.StrokePattern;
			node.BlendMode = syncObjectHandle.BlendMode;
			node.SoftMask = syncObjectHandle.DisconnectToolbar;
			 
			nodeID.Next = node;
			nodeID = node;
		}

		/// <summary>
		/// Restores the graphic state.
		/// </summary>
		/// <param name="state">The state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeMethod(PdfRenderingGraphicsState syncObjectHandle)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			node.DisplayItem = syncObjectHandle.SplitSymbol;
			node.CTM = new PdfMatrix(syncObjectHandle.CTM);
			node.ColorSpace = syncObjectHandle.StrokeColorSpace;
			node.Color = syncObjectHandle.StrokeColor;
			node.Alpha = syncObjectHandle.StrokeAlpha;
			node.Pattern = syncObjectHandle.StrokePattern;
			node.BlendMode = syncObjectHandle.BlendMode;
			node.SoftMask = syncObjectHandle.DisconnectToolbar;
			
			nodeID.Next = node;
			nodeID = node;
		}

		/// <summary>
		/// Sets the blend mode.
		/// </summary>
		/// <param name="state">The state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectTreeNode(PdfRenderingGraphicsState syncObjectHandle)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			node.CTM = new PdfMatrix(syncObjectHandle.CTM);
			node.BlendMode = syncObjectHandle.BlendMode;
	
			nodeID.Next = node;
			nodeID = node;
		}

		/// <summary>
		/// Strokes the path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckNode(ExtensibleGraphicPath syncObjectHandle, PdfRenderingGraphicsState firstNode, bool nodeInstance)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// set bbox
			syncObjectHandle.DisposeMethod(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			//modify bbox
			double addition = firstNode.LineWidth / 2;
			node.LLX -= addition;
			node.LLY -= addition;
			node.URX += addition;
			node.URY += addition;
			// transform bbox
			double x;
			double y;
			firstNode.CTM.TransformPoint(node.LLX, node.LLY, out x, out y);
			double x1;
			double y1;
			firstNode.CTM.TransformPoint(node.URX, node.URY, out x1, out y1);
			node.LLX = Math.Min(x, x1);
			node.LLY = Math.Min(y, y1);
			node.URX = Math.Max(x, x1);
			node.URY = Math.Max(y, y1);
			// set path
			node.DisplayItem = syncObjectHandle.Enable();
			// set params
			node.CTM = new PdfMatrix(firstNode.CTM);
			if (nodeInstance)
			{
				node.Flags = 1;
			}
			node.ColorSpace = firstNode.StrokeColorSpace;
			node.Color = firstNode.StrokeColor;
			node.Alpha = firstNode.StrokeAlpha;
			node.Pattern = firstNode.StrokePattern;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin  = firstNode.LineJoin;
			node.StrokeCtx.LineCap  = firstNode.LineCap;
			node.StrokeCtx.LineWidth  = firstNode.LineWidth;
			node.StrokeCtx.MiterLimit  = firstNode.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = firstNode.DashPattern;
			node.StrokeCtx.DashPhase = firstNode.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;
			node.BlendMode = firstNode.BlendMode;
			node.SoftMask = firstNode.DisconnectToolbar;

			nodeID.Next = node;
			nodeID = node; 
		}

		/// <summary>
		/// Fills the path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteNode(ExtensibleGraphicPath syncObjectHandle, PdfRenderingGraphicsState firstNode, PdfFillMode nodeInstance, bool handlerID)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
			// set bbox
			syncObjectHandle.DisposeMethod(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			// transform bbox
			double x;
			double y;
			firstNode.CTM.TransformPoint(node.LLX, node.LLY, out x, out y);
			double x1;
			double y1;
			firstNode.CTM.TransformPoint(node.URX, node.URY, out x1, out y1);
			node.LLX = Math.Min(x, x1);
			node.LLY = Math.Min(y, y1);
			node.URX = Math.Max(x, x1);
			node.URY = Math.Max(y, y1);
			// set path
			node.DisplayItem = syncObjectHandle.Enable();
			// set paramess
			node.CTM = new PdfMatrix(firstNode.CTM);
			node.ColorSpace = firstNode.FillColorSpace;
			node.Color = firstNode.FillColor;
			node.Alpha = firstNode.FillAlpha;
			node.Pattern = firstNode.FillPattern;
			node.BlendMode = firstNode.BlendMode;
			node.SoftMask = firstNode.DisconnectToolbar;
			node.Flags = 0;
			if (handlerID)
			{
				node.Flags++;
			} 
			if (nodeInstance ==  PdfFillMode.EvenOddNonzero)
			{
				node.Flags += 2;
			}
			nodeID.Next = node;
			nodeID = node;
		}

		/// <summary>
		/// Sets the clip.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="fillRule">The fill rule.</param>
		/// <param name="state">The state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneTextFile(ExtensibleGraphicPath syncObjectHandle, PdfRenderingGraphicsState firstNode, PdfFillMode nodeInstance, bool handlerID)
		{
			firstNode.ClipDepth++;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
			// set path
			node.DisplayItem = syncObjectHandle.Enable();
			// set params
			node.CTM = new PdfMatrix(firstNode.CTM);
			node.ColorSpace = firstNode.FillColorSpace;
			node.Color = firstNode.FillColor;
			node.Alpha = firstNode.FillAlpha;
			node.BlendMode = firstNode.BlendMode;
			node.SoftMask = firstNode.DisconnectToolbar;
			node.Flags = 0;
			if (nodeInstance == PdfFillMode.EvenOddNonzero)
			{
				node.Flags += 2;
			}
			if (handlerID)
			{
				// set bit 1
				node.Flags++;
				uint ClearControl = (uint)(firstNode.ClearControl & 0xFF);
				node.Flags += ClearControl << 24; // shift for ClearControl
			}
			 
			nodeID.Next = node;
			nodeID = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplaceGroup(ExtensibleGraphicPath syncObjectHandle, PdfRenderingGraphicsState firstNode)
		{
			firstNode.ClipDepth++;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			// set path
			node.DisplayItem = syncObjectHandle.Enable();
			// set params
			node.CTM = new PdfMatrix(firstNode.CTM);
			node.ColorSpace = firstNode.StrokeColorSpace;
			node.Color = firstNode.StrokeColor;
			node.Alpha = firstNode.StrokeAlpha;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = firstNode.LineJoin;
			node.StrokeCtx.LineCap = firstNode.LineCap;
			node.StrokeCtx.LineWidth = firstNode.LineWidth;
			node.StrokeCtx.MiterLimit = firstNode.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = firstNode.DashPattern;
			node.StrokeCtx.DashPhase = firstNode.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;
			node.BlendMode = firstNode.BlendMode;
			node.SoftMask = firstNode.DisconnectToolbar;

			nodeID.Next = node;
			nodeID = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveActivity(GraphicShading syncObjectHandle, PdfRenderingGraphicsState firstNode, bool nodeInstance, bool handlerID)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
			node.DisplayItem = syncObjectHandle;
			node.CTM = new PdfMatrix(firstNode.CTM);
			node.Alpha = handlerID ? firstNode.StrokeAlpha : firstNode.FillAlpha; 
			node.BlendMode = firstNode.BlendMode;
			node.SoftMask = firstNode.DisconnectToolbar;
			if (nodeInstance)
			{
				// set 3 bit to 1
				node.Flags += 4;
			} 
			nodeID.Next = node;
			nodeID = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckGroup(GraphicImage syncObjectHandle, PdfRenderingGraphicsState firstNode)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
			node.DisplayItem = syncObjectHandle;
			node.CTM = new PdfMatrix(firstNode.CTM);
			node.Alpha = firstNode.FillAlpha;
			node.BlendMode = firstNode.BlendMode;
			node.SoftMask = firstNode.DisconnectToolbar;
			node.Flags = node.Flags | 0x10;

			nodeID.Next = node;
			nodeID = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindPlugin(GraphicImage syncObjectHandle, PdfRenderingGraphicsState firstNode)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			node.DisplayItem = syncObjectHandle;
			node.CTM = new PdfMatrix(firstNode.CTM);
			node.ColorSpace = firstNode.FillColorSpace;
			node.Color = firstNode.FillColor;
			node.Alpha = firstNode.FillAlpha;
			node.Pattern = firstNode.FillPattern;
			node.BlendMode = firstNode.BlendMode;
			node.SoftMask = firstNode.DisconnectToolbar;

			nodeID.Next = node;
			nodeID = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisableDevice(GraphicPattern syncObjectHandle, PdfRenderingGraphicsState firstNode)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			node.DisplayItem = syncObjectHandle;
			node.CTM = new PdfMatrix(firstNode.CTM);
			node.SoftMask = firstNode.DisconnectToolbar;

			nodeID.Next = node;
			nodeID = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void NavigateLine(GraphicPattern syncObjectHandle)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			node.DisplayItem = syncObjectHandle;
			node.CTM = new PdfMatrix();

			nodeID.Next = node;
			nodeID = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExitActivity(ExtensibleGraphicPath syncObjectHandle, PdfRenderingGraphicsState firstNode, PdfMatrix nodeInstance, bool handlerID)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			node.DisplayItem = new object[] { syncObjectHandle.Enable(), handlerID ? firstNode.StrokePattern : firstNode.FillPattern };
			node.CTM = new PdfMatrix(firstNode.CTM);		
			node.Flags = (uint)(handlerID ? 8 : 0);
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = firstNode.LineWidth;
			node.StrokeCtx.MiterLimit = firstNode.MiterLimit;
			node.Alpha = handlerID ? firstNode.StrokeAlpha : firstNode.FillAlpha;
			node.SoftMask = firstNode.DisconnectToolbar;

			nodeID.Next = node;
			nodeID = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneReference(double[] syncObjectHandle, PdfRenderingGraphicsState firstNode)
		{
			if (firstNode.DisconnectToolbar != null)
			{ 
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				node.DisplayItem = new object[] { firstNode.DisconnectToolbar, syncObjectHandle };
				node.SoftMask = firstNode.DisconnectToolbar;
				node.CTM = new PdfMatrix(firstNode.CTM);

				nodeID.Next = node;
				nodeID = node;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestAction(PdfRenderingGraphicsState syncObjectHandle)
		{
			if (syncObjectHandle.DisconnectToolbar != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				node.DisplayItem = syncObjectHandle.DisconnectToolbar;
				node.SoftMask = syncObjectHandle.DisconnectToolbar;
				node.CTM = new PdfMatrix(syncObjectHandle.CTM);
			 
				nodeID.Next = node;
				nodeID = node;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListBuilder(PdfRenderingGraphicsState syncObjectHandle)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			node.DisplayItem = syncObjectHandle.DisconnectToolbar;
			node.SoftMask = syncObjectHandle.DisconnectToolbar;
			node.CTM = new PdfMatrix(syncObjectHandle.CTM);

			nodeID.Next = node;
			nodeID = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void NavigatePage(double[] syncObjectHandle, double[] firstNode, PdfRenderingGraphicsState nodeInstance, PdfTransparencyGroup handlerID)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			node.DisplayItem = new object[] { handlerID, firstNode, syncObjectHandle };
			node.CTM = new PdfMatrix(nodeInstance.CTM);
			node.Alpha = nodeInstance.FillAlpha;
			node.BlendMode = nodeInstance.BlendMode;
			node.SoftMask = nodeInstance.DisconnectToolbar;

			nodeID.Next = node;
			nodeID = node;

			nodeInstance.FillAlpha = 1;
			nodeInstance.StrokeAlpha = 1;
			nodeInstance.BlendMode = PdfBlendMode.Normal;
			nodeInstance.DisconnectToolbar = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanSolution(PdfRenderingGraphicsState syncObjectHandle, PdfTransparencyGroup firstNode)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			node.DisplayItem = firstNode;
			node.CTM = new PdfMatrix();
			node.Alpha = syncObjectHandle.FillAlpha;
			node.BlendMode = syncObjectHandle.BlendMode;
			node.SoftMask = syncObjectHandle.DisconnectToolbar;

			nodeID.Next = node;
			nodeID = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortBuilder()
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			nodeID.Next = node;
			nodeID = node;
		}
	}
}
