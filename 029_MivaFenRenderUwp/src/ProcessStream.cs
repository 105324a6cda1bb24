/*
 * Records each drawing operation as a render node and hands it to the tile renderer along with the
 * renderer settings. Every method takes the shared lockList node through ClosePartition, which
 * only sets its Command and returns the same object. It then resets Flags, copies what the command
 * needs from the graphics state (CTM, colour space, colour, alpha, pattern, blend mode, soft mask)
 * and calls renderer.CloseReference. Because the one node is reused, fields a method does not set
 * keep whatever an earlier call left in them, and each call overwrites the node passed before.
 * FindVector instead sends a freshly created ParseComplete node, which then becomes lockList.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class ProcessStream : ContextProvider
	{
		private PdfRendererSettings settings;
		private PdfTileRenderer renderer;

		internal ProcessStream( PdfTileRenderer renderer, PdfRendererSettings settings )
		{
			this.renderer = renderer;
			this.settings = settings;

			// One StrokeContext is allocated here and reused; the stroke and stroke-clip methods
			// clear its Beg and Seg arrays and reset its counters instead of creating a new one.
			lockList.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer NavigateGroup => renderer;

		/// <summary>
		/// Callers assign the result back to lockList before filling it, so an override that
		/// returns a different node takes effect.
		/// </summary>
		internal virtual PdfRenderNode ClosePartition( PdfRenderCommand command )
		{
			lockList.Command = command;

			return lockList;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		internal override void DisableAction( PdfRenderingGraphicsState state )
		{
			// Save and restore nodes carry the stroke colour state plus state.OrderStream as
			// DisplayItem; fill colour is not recorded.
			lockList = ClosePartition( PdfRenderCommand.SaveGraphicsState );

			lockList.Flags = 0;
			lockList.DisplayItem = state.OrderStream;

			lockList.CTM.UpdateFrom( state.CTM );
			lockList.ColorSpace = state.StrokeColorSpace;
			lockList.Color = state.StrokeColor;
			lockList.Alpha = state.StrokeAlpha;
			lockList.Pattern = state.StrokePattern;
			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			renderer.CloseReference( lockList, settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void DisableServer( PdfRenderingGraphicsState state )
		{
			lockList = ClosePartition( PdfRenderCommand.RestoreGraphicsState );

			lockList.Flags = 0;
			lockList.DisplayItem = state.OrderStream;

			lockList.CTM.UpdateFrom( state.CTM );
			lockList.ColorSpace = state.StrokeColorSpace;
			lockList.Color = state.StrokeColor;
			lockList.Alpha = state.StrokeAlpha;
			lockList.Pattern = state.StrokePattern;
			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			renderer.CloseReference( lockList, settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void ConnectIcon( PdfRenderingGraphicsState state )
		{
			// Only Flags, CTM and BlendMode are refreshed; colour, alpha, pattern and soft mask on
			// the node remain from the previous command.
			lockList = ClosePartition( PdfRenderCommand.SetBlendMode );

			lockList.Flags = 0;
			lockList.CTM.UpdateFrom( state.CTM );
			lockList.BlendMode = state.BlendMode;

			renderer.CloseReference( lockList, settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void BatchBuildDrive( GraphicPath path, PdfRenderingGraphicsState state, bool flag )
		{
			lockList = ClosePartition( PdfRenderCommand.StrokePath );

			lockList.Flags = 0;
			// The path writes its bounding box through the refs in untransformed coordinates.
			// Padding by half the line width before the CTM is applied keeps the pad in the same
			// units as the width: a box (0,0)-(10,10) with width 4 becomes (-2,-2)-(12,12).
			path.DisableServer( ref lockList.LLX, ref lockList.LLY, ref lockList.URX, ref lockList.URY );

			var hw = state.LineWidth / 2.0;
			lockList.LLX -= hw;
			lockList.LLY -= hw;
			lockList.URX += hw;
			lockList.URY += hw;

			state.CTM.TransformPoint( lockList.LLX, lockList.LLY, out var tllx, out var tlly );
			state.CTM.TransformPoint( lockList.URX, lockList.URY, out var turx, out var tury );
			state.CTM.TransformPoint( lockList.LLX, lockList.URY, out var tulx, out var tuly );
			state.CTM.TransformPoint( lockList.URX, lockList.LLY, out var tlrx, out var tlry );

			// All four corners are transformed, so under a rotation or skew the box covers
			// the whole shape; min and max put the corners back in order after a flip.
			lockList.LLX = Math.Min( Math.Min( tllx, turx ), Math.Min( tulx, tlrx ) );
			lockList.LLY = Math.Min( Math.Min( tlly, tury ), Math.Min( tuly, tlry ) );
			lockList.URX = Math.Max( Math.Max( tllx, turx ), Math.Max( tulx, tlrx ) );
			lockList.URY = Math.Max( Math.Max( tlly, tury ), Math.Max( tuly, tlry ) );

			lockList.DisplayItem = path;
			lockList.CTM.UpdateFrom( state.CTM );

			if( flag )
			{
				// Flags value 1 records the caller's flag; stroke nodes set no other bits.
				lockList.Flags = 1;
			}

			lockList.ColorSpace = state.StrokeColorSpace;
			lockList.Color = state.StrokeColor;
			lockList.Alpha = state.StrokeAlpha;
			lockList.Pattern = state.StrokePattern;

			// Clearing the segment arrays and zeroing Sn, Bn, IsDot, Toggle, Offset and Phase
			// keeps nothing from the previous stroke on the shared context.
			Array.Clear( lockList.StrokeCtx.Beg, 0, lockList.StrokeCtx.Beg.Length );
			Array.Clear( lockList.StrokeCtx.Seg, 0, lockList.StrokeCtx.Seg.Length );

			lockList.StrokeCtx.LineJoin = state.LineJoin;
			lockList.StrokeCtx.LineCap = state.LineCap;
			lockList.StrokeCtx.LineWidth = state.LineWidth;
			lockList.StrokeCtx.MiterLimit = state.MiterLimit;
			lockList.StrokeCtx.Sn = 0;
			lockList.StrokeCtx.Bn = 0;
			lockList.StrokeCtx.IsDot = false;

			lockList.StrokeCtx.DashPattern = state.DashPattern;
			lockList.StrokeCtx.DashPhase = state.DashPhase;

			lockList.StrokeCtx.Toggle = false;
			lockList.StrokeCtx.Offset = 0;
			lockList.StrokeCtx.Phase = 0.0;

			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			this.renderer.CloseReference( lockList, this.settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void SearchVector( GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag )
		{
			lockList = ClosePartition( PdfRenderCommand.FillPath );

			lockList.Flags = 0;
			// Fill bounds get no line-width padding; the same four-corner transform as for strokes
			// follows.
			path.DisableServer( ref lockList.LLX, ref lockList.LLY, ref lockList.URX, ref lockList.URY );

			state.CTM.TransformPoint( lockList.LLX, lockList.LLY, out var tllx, out var tlly );
			state.CTM.TransformPoint( lockList.URX, lockList.URY, out var turx, out var tury );
			state.CTM.TransformPoint( lockList.LLX, lockList.URY, out var tulx, out var tuly );
			state.CTM.TransformPoint( lockList.URX, lockList.LLY, out var tlrx, out var tlry );

			lockList.LLX = Math.Min( Math.Min( tllx, turx ), Math.Min( tulx, tlrx ) );
			lockList.LLY = Math.Min( Math.Min( tlly, tury ), Math.Min( tuly, tlry ) );
			lockList.URX = Math.Max( Math.Max( tllx, turx ), Math.Max( tulx, tlrx ) );
			lockList.URY = Math.Max( Math.Max( tlly, tury ), Math.Max( tuly, tlry ) );

			lockList.DisplayItem = path;
			lockList.CTM.UpdateFrom( state.CTM );
			lockList.ColorSpace = state.FillColorSpace;
			lockList.Color = state.FillColor;
			lockList.Alpha = state.FillAlpha;
			lockList.Pattern = state.FillPattern;

			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			// Value 1 carries the flag and value 2 marks non-zero winding, so an even-odd fill
			// leaves it clear; a flagged non-zero fill ends with Flags 3.
			lockList.Flags = 0;

			if( flag )
			{
				lockList.Flags++;
			}

			if( fillMode == PdfFillMode.NonZeroWindingNumber )
			{
				lockList.Flags += 2;
			}

			this.renderer.CloseReference( lockList, this.settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void CloseReference( GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag )
		{
			// Each clip, fill or stroke, raises state.ClipDepth by one before its node is sent.
			state.ClipDepth = state.ClipDepth + 1;

			lockList = ClosePartition( PdfRenderCommand.ClipPath );

			lockList.Flags = 0;
			lockList.DisplayItem = path;
			lockList.CTM.UpdateFrom( state.CTM );
			lockList.ColorSpace = state.FillColorSpace;
			lockList.Color = state.FillColor;
			lockList.Alpha = state.FillAlpha;
			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			lockList.Flags = 0;

			if( fillMode == PdfFillMode.NonZeroWindingNumber )
			{
				lockList.Flags += 2;
			}

			if( flag )
			{
				lockList.Flags++;

				// A flagged clip also stores the low byte of state.DisableLine in bits 24 to 31.
				// Example: non-zero winding, flag set and DisableLine 3 give 2 + 1 + (3 << 24) =
				// 0x03000003.
				var intersectionRule = ( (uint)( state.DisableLine ) ) & 0xFF;
				lockList.Flags += ( intersectionRule << 24 );
			}

			this.renderer.CloseReference( lockList, this.settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void EnableToolbox( GraphicPath path, PdfRenderingGraphicsState state )
		{
			state.ClipDepth = state.ClipDepth + 1;

			// Stroke clips carry the stroke colour and the full stroke context, but no bounding
			// box and no pattern.
			lockList = ClosePartition( PdfRenderCommand.ClipStrokePath );

			lockList.Flags = 0;
			lockList.DisplayItem = path;
			lockList.CTM.UpdateFrom( state.CTM );

			lockList.ColorSpace = state.StrokeColorSpace;
			lockList.Color = state.StrokeColor;
			lockList.Alpha = state.StrokeAlpha;

			Array.Clear( lockList.StrokeCtx.Beg, 0, lockList.StrokeCtx.Beg.Length );
			Array.Clear( lockList.StrokeCtx.Seg, 0, lockList.StrokeCtx.Seg.Length );

			lockList.StrokeCtx.LineJoin = state.LineJoin;
			lockList.StrokeCtx.LineCap = state.LineCap;
			lockList.StrokeCtx.LineWidth = state.LineWidth;
			lockList.StrokeCtx.MiterLimit = state.MiterLimit;
			lockList.StrokeCtx.Sn = 0;
			lockList.StrokeCtx.Bn = 0;
			lockList.StrokeCtx.IsDot = false;

			lockList.StrokeCtx.DashPattern = state.DashPattern;
			lockList.StrokeCtx.DashPhase = state.DashPhase;

			lockList.StrokeCtx.Toggle = false;
			lockList.StrokeCtx.Offset = 0;
			lockList.StrokeCtx.Phase = 0.0;

			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			this.renderer.CloseReference( lockList, this.settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void RegisterView( GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool isStroke )
		{
			lockList = ClosePartition( PdfRenderCommand.FillShading );

			lockList.Flags = 0;
			lockList.DisplayItem = shading;
			lockList.CTM.UpdateFrom( state.CTM );

			// The isStroke argument picks stroke or fill alpha; no colour or colour space is set,
			// and a true flag adds value 4 to Flags.
			lockList.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			if( flag )
			{
				lockList.Flags += 4;
			}

			this.renderer.CloseReference( lockList, this.settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void IncreaseDatabase( GraphicImage image, PdfRenderingGraphicsState state )
		{
			lockList = ClosePartition( PdfRenderCommand.FillImage );

			lockList.Flags = 0;
			lockList.DisplayItem = image;
			lockList.CTM.UpdateFrom( state.CTM );

			lockList.Alpha = state.FillAlpha;
			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			// Image nodes are marked with Flags value 16 and take only fill alpha, blend mode and
			// soft mask from the state.
			lockList.Flags |= 16;

			this.renderer.CloseReference( lockList, this.settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void ExtractContext( GraphicImage image, PdfRenderingGraphicsState state )
		{
			// Image masks also record the fill colour space, colour and pattern, unlike FillImage.
			lockList = ClosePartition( PdfRenderCommand.FillImageMask );

			lockList.Flags = 0;
			lockList.DisplayItem = image;
			lockList.CTM.UpdateFrom( state.CTM );

			lockList.ColorSpace = state.FillColorSpace;
			lockList.Color = state.FillColor;
			lockList.Alpha = state.FillAlpha;
			lockList.Pattern = state.FillPattern;
			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			this.renderer.CloseReference( lockList, this.settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void ExtractControl( GraphicPattern pattern, PdfRenderingGraphicsState state )
		{
			lockList = ClosePartition( PdfRenderCommand.BeginPatternTile );

			lockList.Flags = 0;
			lockList.DisplayItem = pattern;
			lockList.CTM.UpdateFrom( state.CTM );
			lockList.SoftMask = state.DeployCondition;

			this.renderer.CloseReference( lockList, this.settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void BatchBuildFile( GraphicPattern pattern )
		{
			lockList = ClosePartition( PdfRenderCommand.EndPatternTile );

			lockList.Flags = 0;
			lockList.DisplayItem = pattern;
			// CTM is replaced by a new PdfMatrix object instead of being updated from the state,
			// so later UpdateFrom calls write into that new object.
			lockList.CTM = new PdfMatrix();

			renderer.CloseReference( lockList, settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void AddXmlFile( GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke )
		{
			lockList = ClosePartition( PdfRenderCommand.RenderPattern );

			// DisplayItem pairs the path with the stroke or fill pattern; Flags value 8 marks a
			// stroke and 0 a fill, with alpha chosen the same way.
			lockList.DisplayItem = new object[] { path, isStroke ? state.StrokePattern : state.FillPattern };

			lockList.CTM.UpdateFrom( state.CTM );
			lockList.Flags = (uint)( isStroke ? 8 : 0 );
			lockList.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
			lockList.SoftMask = state.DeployCondition;

			this.renderer.CloseReference( lockList, this.settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void JoinPackage( double[] values, PdfRenderingGraphicsState state )
		{
			// No node is sent when the state has no soft mask; otherwise DisplayItem pairs the
			// mask with the values array.
			if( state.DeployCondition != null )
			{
				lockList = ClosePartition( PdfRenderCommand.BeginSoftMask );

				lockList.Flags = 0;
				lockList.DisplayItem = new object[] { state.DeployCondition, values };
				lockList.SoftMask = state.DeployCondition;
				lockList.CTM.UpdateFrom( state.CTM );

				this.renderer.CloseReference( lockList, this.settings );
			}
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void DeployTemplate( PdfRenderingGraphicsState state )
		{
			// Like the begin call, this is skipped when the state has no soft mask.
			if( state.DeployCondition != null )
			{
				lockList = ClosePartition( PdfRenderCommand.EndSoftMask );

				lockList.Flags = 0;
				lockList.DisplayItem = state.DeployCondition;
				lockList.SoftMask = state.DeployCondition;
				lockList.CTM.UpdateFrom( state.CTM );

				renderer.CloseReference( lockList, settings );
			}
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void BuildStub( PdfRenderingGraphicsState state )
		{
			// Unlike begin and end, this node is sent even when the soft mask is null.
			lockList = ClosePartition( PdfRenderCommand.SetSoftMask );

			lockList.Flags = 0;
			lockList.DisplayItem = state.DeployCondition;
			lockList.SoftMask = state.DeployCondition;
			lockList.CTM.UpdateFrom( state.CTM );

			renderer.CloseReference( lockList, settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void AddSolution( double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group )
		{
			lockList = ClosePartition( PdfRenderCommand.BeginTransparencyGroup );

			lockList.Flags = 0;
			// DisplayItem holds group, secondValues and firstValues in that order, the reverse of
			// the parameter order for the two arrays.
			lockList.DisplayItem = new object[] { group, secondValues, firstValues };
			lockList.CTM.UpdateFrom( state.CTM );
			lockList.Alpha = state.FillAlpha;
			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			// The node already holds the outer alpha, blend mode and soft mask. Resetting them
			// here means operations recorded after this node, until the state changes again, carry
			// alpha 1, no blend mode and no soft mask.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.None;
			state.DeployCondition = null;

			renderer.CloseReference( lockList, settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void ShowPartition( PdfRenderingGraphicsState state, PdfTransparencyGroup group )
		{
			lockList = ClosePartition( PdfRenderCommand.EndTransparencyGroup );

			lockList.Flags = 0;
			lockList.DisplayItem = group;
			// The end node takes a new matrix and the alpha, blend mode and soft mask the state
			// holds at this point, not those saved in the begin node.
			lockList.CTM = new PdfMatrix();
			lockList.Alpha = state.FillAlpha;
			lockList.BlendMode = state.BlendMode;
			lockList.SoftMask = state.DeployCondition;

			renderer.CloseReference( lockList, settings );
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		internal override void FindVector()
		{
			// A new node replaces lockList, so later calls to ClosePartition reuse this
			// ParseComplete node; no state is copied into it.
			lockList = new PdfRenderNode( PdfRenderCommand.ParseComplete );
			renderer.CloseReference( lockList, settings );
		}
	}
}
