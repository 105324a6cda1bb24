using System;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace MivaFen.Render.Uwp
{
	internal class ClientAttribute
		: ContextSerializer
	{
		internal ClientAttribute(PdfRenderNode parentMessage)
		{
			firstLine = ( parentMessage != null ? parentMessage : ( new PdfRenderNode( PdfRenderCommand.None ) ) );
			namesList = firstLine;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ProcessDatabase(PdfRenderingGraphicsState parentMessage)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.SaveGraphicsState );
			renderNode.DisplayItem = parentMessage.SearchOutline;
			renderNode.CTM = new PdfMatrix( parentMessage.CTM );
			renderNode.ColorSpace = parentMessage.StrokeColorSpace;
			renderNode.Color = parentMessage.StrokeColor;
			renderNode.Alpha = parentMessage.StrokeAlpha;
			renderNode.Pattern = parentMessage.StrokePattern;
			renderNode.BlendMode = parentMessage.BlendMode;
			renderNode.SoftMask = parentMessage.DisconnectNode;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void RegisterGroup(PdfRenderingGraphicsState parentMessage)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.RestoreGraphicsState );
			renderNode.DisplayItem = parentMessage.SearchOutline;
			renderNode.CTM = new PdfMatrix( parentMessage.CTM );
			renderNode.ColorSpace = parentMessage.StrokeColorSpace;
			renderNode.Color = parentMessage.StrokeColor;
			renderNode.Alpha = parentMessage.StrokeAlpha;
			renderNode.Pattern = parentMessage.StrokePattern;
			renderNode.BlendMode = parentMessage.BlendMode;
			renderNode.SoftMask = parentMessage.DisconnectNode;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AddGroup(PdfRenderingGraphicsState parentMessage)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.SetBlendMode );
			renderNode.CTM = new PdfMatrix( parentMessage.CTM );
			renderNode.BlendMode = parentMessage.BlendMode;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertAction(ExtensibleGraphicPath parentMessage, PdfRenderingGraphicsState firstMessage, bool previousUrl)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.StrokePath );
			parentMessage.RegisterGroup( ref renderNode.LLX, ref renderNode.LLY, ref renderNode.URX, ref renderNode.URY );
			{
				double extend = firstMessage.LineWidth / 2d;
				renderNode.LLX -= extend;
				renderNode.LLY -= extend;
				renderNode.URX += extend;
				renderNode.URY += extend;
			}
			{
				double x1, y1;
				firstMessage.CTM.TransformPoint( renderNode.LLX, renderNode.LLY, out x1, out y1 );
				double
					x2, y2;
				firstMessage.CTM.TransformPoint( renderNode.URX, renderNode.URY, out x2, out y2 );
				renderNode.LLX = Math.Min( x1, x2 );
				renderNode.LLY = Math.Min( y1, y2 );
				renderNode.URX = Math.Max( x1, x2 );
				renderNode.URY = Math.Max( y1, y2 );
			}
			renderNode.DisplayItem = parentMessage.QuoteRegistry();
			renderNode.CTM = new PdfMatrix( firstMessage.CTM );
			if ( previousUrl )
				renderNode.Flags = 1;
			renderNode.ColorSpace = firstMessage.StrokeColorSpace;
			renderNode.Color = firstMessage.StrokeColor;
			renderNode.Alpha = firstMessage.StrokeAlpha;
			renderNode.Pattern = firstMessage.StrokePattern;
			renderNode.StrokeCtx = new StrokeContext();
			renderNode.StrokeCtx.LineJoin = firstMessage.LineJoin;
			renderNode.StrokeCtx.LineCap = firstMessage.LineCap;
			renderNode.StrokeCtx.LineWidth = firstMessage.LineWidth;
			renderNode.StrokeCtx.MiterLimit = firstMessage.MiterLimit;
			renderNode.StrokeCtx.Sn = 0;
			renderNode.StrokeCtx.Bn = 0;
			renderNode.StrokeCtx.IsDot = false;
			renderNode.StrokeCtx.DashPattern = firstMessage.DashPattern;
			renderNode.StrokeCtx.DashPhase = firstMessage.DashPhase;
			renderNode.StrokeCtx.Toggle = false;
			renderNode.StrokeCtx.Offset = 0;
			renderNode.StrokeCtx.Phase = 0;
			renderNode.BlendMode = firstMessage.BlendMode;
			renderNode.SoftMask = firstMessage.DisconnectNode;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ChangePath(ExtensibleGraphicPath parentMessage, PdfRenderingGraphicsState firstMessage, PdfFillMode previousUrl, bool firstLine)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.FillPath );
			parentMessage.RegisterGroup( ref renderNode.LLX, ref renderNode.LLY, ref renderNode.URX, ref renderNode.URY );
			{
				double x1, y1;
				firstMessage.CTM.TransformPoint( renderNode.LLX, renderNode.LLY, out x1, out y1 );
				double
					x2, y2;
				firstMessage.CTM.TransformPoint( renderNode.URX, renderNode.URY, out x2, out y2 );
				renderNode.LLX = Math.Min( x1, x2 );
				renderNode.LLY = Math.Min( y1, y2 );
				renderNode.URX = Math.Max( x1, x2 );
				renderNode.URY = Math.Max( y1, y2 );
			}
			renderNode.DisplayItem = parentMessage.QuoteRegistry();
			renderNode.CTM = new PdfMatrix( firstMessage.CTM );
			renderNode.ColorSpace = firstMessage.FillColorSpace;
			renderNode.Color = firstMessage.FillColor;
			renderNode.Alpha = firstMessage.FillAlpha;
			renderNode.Pattern = firstMessage.FillPattern;
			renderNode.BlendMode = firstMessage.BlendMode;
			renderNode.SoftMask = firstMessage.DisconnectNode;
			renderNode.Flags = 0;
			if ( firstLine )
				renderNode.Flags++;
			if ( previousUrl == PdfFillMode.EvenOdd )
				renderNode.Flags += 2;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EnableTeltanex(ExtensibleGraphicPath parentMessage, PdfRenderingGraphicsState firstMessage, PdfFillMode previousUrl, bool firstLine)
		{
			++firstMessage.ClipDepth;

			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.ClipPath );
			renderNode.DisplayItem = parentMessage.QuoteRegistry();
			renderNode.CTM = new PdfMatrix( firstMessage.CTM );
			renderNode.ColorSpace = firstMessage.FillColorSpace;
			renderNode.Color = firstMessage.FillColor;
			renderNode.Alpha = firstMessage.FillAlpha;
			renderNode.BlendMode = firstMessage.BlendMode;
			renderNode.SoftMask = firstMessage.DisconnectNode;
			renderNode.Flags = 0;
			if ( previousUrl == PdfFillMode.EvenOdd )
				renderNode.Flags += 2;
			if ( firstLine )
			{
				renderNode.Flags++;
				uint alpha = (uint) ( firstMessage.ReplaceBitmap & 0xff );
				renderNode.Flags += alpha << 24;
			}

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SaveDevice(ExtensibleGraphicPath parentMessage, PdfRenderingGraphicsState firstMessage)
		{
			++firstMessage.ClipDepth;

			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.ClipStrokePath );
			renderNode.DisplayItem = parentMessage.QuoteRegistry();
			renderNode.CTM = new PdfMatrix( firstMessage.CTM );
			renderNode.ColorSpace = firstMessage.StrokeColorSpace;
			renderNode.Color = firstMessage.StrokeColor;
			renderNode.Alpha = firstMessage.StrokeAlpha;
			renderNode.StrokeCtx = new StrokeContext();
			renderNode.StrokeCtx.LineJoin = firstMessage.LineJoin;
			renderNode.StrokeCtx.LineCap = firstMessage.LineCap;
			renderNode.StrokeCtx.LineWidth = firstMessage.LineWidth;
			renderNode.StrokeCtx.MiterLimit = firstMessage.MiterLimit;
			renderNode.StrokeCtx.Sn = 0;
			renderNode.StrokeCtx.Bn = 0;
			renderNode.StrokeCtx.IsDot = false;
			renderNode.StrokeCtx.DashPattern = firstMessage.DashPattern;
			renderNode.StrokeCtx.DashPhase = firstMessage.DashPhase;
			renderNode.StrokeCtx.Toggle = false;
			renderNode.StrokeCtx.Offset = 0;
			renderNode.StrokeCtx.Phase = 0;
			renderNode.BlendMode = firstMessage.BlendMode;
			renderNode.SoftMask = firstMessage.DisconnectNode;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void LoadAction(GraphicShading parentMessage, PdfRenderingGraphicsState firstMessage, bool previousUrl, bool firstLine)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.FillShading );
			renderNode.DisplayItem = parentMessage;
			renderNode.CTM = new PdfMatrix( firstMessage.CTM );
			renderNode.Alpha = firstLine ? firstMessage.StrokeAlpha : firstMessage.FillAlpha;
			renderNode.BlendMode = firstMessage.BlendMode;
			renderNode.SoftMask = firstMessage.DisconnectNode;
			if ( previousUrl )
				renderNode.Flags += 4;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CopyBitmap(GraphicImage parentMessage, PdfRenderingGraphicsState firstMessage)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.FillImage );
			renderNode.DisplayItem = parentMessage;
			renderNode.CTM = new PdfMatrix( firstMessage.CTM );
			renderNode.Alpha = firstMessage.FillAlpha;
			renderNode.BlendMode = firstMessage.BlendMode;
			renderNode.SoftMask = firstMessage.DisconnectNode;

			renderNode.Flags |= 0x10;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClearProject(GraphicImage parentMessage, PdfRenderingGraphicsState firstMessage)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.FillImageMask );
			renderNode.DisplayItem = parentMessage;
			renderNode.CTM = new PdfMatrix( firstMessage.CTM );
			renderNode.ColorSpace = firstMessage.FillColorSpace;
			renderNode.Color = firstMessage.FillColor;
			renderNode.Alpha = firstMessage.FillAlpha;
			renderNode.Pattern = firstMessage.FillPattern;
			renderNode.BlendMode = firstMessage.BlendMode;
			renderNode.SoftMask = firstMessage.DisconnectNode;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CheckDatabase(GraphicPattern parentMessage, PdfRenderingGraphicsState firstMessage)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.BeginPatternTile );
			renderNode.DisplayItem = parentMessage;
			renderNode.CTM = new PdfMatrix( firstMessage.CTM );
			renderNode.SoftMask = firstMessage.DisconnectNode;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RebuildSymbol(GraphicPattern parentMessage)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.EndPatternTile );
			renderNode.DisplayItem = parentMessage;
			renderNode.CTM = new PdfMatrix();

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void TestSymbol(ExtensibleGraphicPath parentMessage, PdfRenderingGraphicsState firstMessage, PdfMatrix previousUrl, bool firstLine)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.RenderPattern );
			renderNode.DisplayItem = new object[] { parentMessage.QuoteRegistry(), ( firstLine ? firstMessage.StrokePattern : firstMessage.FillPattern ) };
			renderNode.CTM = new PdfMatrix( firstMessage.CTM );
			renderNode.Flags = (uint) ( firstLine ? 8 : 0 );
			renderNode.StrokeCtx = new StrokeContext();
			renderNode.StrokeCtx.LineWidth = firstMessage.LineWidth;
			renderNode.StrokeCtx.MiterLimit = firstMessage.MiterLimit;
			renderNode.Alpha = firstLine ? firstMessage.StrokeAlpha : firstMessage.FillAlpha;
			renderNode.SoftMask = firstMessage.DisconnectNode;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OpenAssembly(double[] parentMessage, PdfRenderingGraphicsState firstMessage)
		{
			if ( firstMessage.DisconnectNode != null )
			{
				PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.BeginSoftMask );
				renderNode.DisplayItem = new object[] { firstMessage.DisconnectNode, parentMessage };
				renderNode.SoftMask = firstMessage.DisconnectNode;
				renderNode.CTM = new PdfMatrix( firstMessage.CTM );

				namesList.Next = renderNode;
				namesList = renderNode;
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DetachFunction(PdfRenderingGraphicsState parentMessage)
		{
			if ( parentMessage.DisconnectNode != null )
			{
				PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.EndSoftMask );
				renderNode.DisplayItem = parentMessage.DisconnectNode;
				renderNode.SoftMask = parentMessage.DisconnectNode;
				renderNode.CTM = new PdfMatrix( parentMessage.CTM );

				namesList.Next = renderNode;
				namesList = renderNode;
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ListEmulator(PdfRenderingGraphicsState parentMessage)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.SetSoftMask );
			renderNode.DisplayItem = parentMessage.DisconnectNode;
			renderNode.SoftMask = parentMessage.DisconnectNode;
			renderNode.CTM = new PdfMatrix( parentMessage.CTM );

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void LoadReference(double[] parentMessage, double[] firstMessage, PdfRenderingGraphicsState previousUrl, PdfTransparencyGroup firstLine)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.BeginTransparencyGroup );
			renderNode.DisplayItem = new object[] { firstLine, firstMessage, parentMessage };
			renderNode.CTM = new PdfMatrix( previousUrl.CTM );
			renderNode.Alpha = previousUrl.FillAlpha;
			renderNode.BlendMode = previousUrl.BlendMode;
			renderNode.SoftMask = previousUrl.DisconnectNode;

			namesList.Next = renderNode;
			namesList = renderNode;

			previousUrl.FillAlpha = 1d;
			previousUrl.StrokeAlpha = 1d;
			previousUrl.BlendMode = PdfBlendMode.Normal;
			previousUrl.DisconnectNode = null;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EditProject(PdfRenderingGraphicsState parentMessage, PdfTransparencyGroup firstMessage)
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.EndTransparencyGroup );
			renderNode.DisplayItem = firstMessage;
			renderNode.CTM = new PdfMatrix();
			renderNode.Alpha = parentMessage.FillAlpha;
			renderNode.BlendMode = parentMessage.BlendMode;
			renderNode.SoftMask = parentMessage.DisconnectNode;

			namesList.Next = renderNode;
			namesList = renderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SearchQueue()
		{
			PdfRenderNode renderNode = new PdfRenderNode( PdfRenderCommand.ParseComplete );

			namesList.Next = renderNode;
			namesList = renderNode;
		}
	}
}
