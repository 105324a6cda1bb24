/*
 * Declares the drawing, clipping, masking, pattern and transparency-group calls a rendering device
 * accepts, each as an empty virtual method so a subclass overrides only the ones it handles. It
 * also owns the render node those overrides fill in. The constructor builds one node with command
 * None and a new PdfMatrix as its CTM, and points both currentRenderNode and firstRenderNode at
 * it. Subclasses may later replace currentRenderNode, while FirstNode keeps returning the node
 * built here.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class RenderingDeviceBase
	{
		/// <summary>
		/// The node the next call fills in. It is protected so subclass overrides can reassign it,
		/// as TileRenderingDevice.ParseComplete does.
		/// </summary>
		protected MivaFen.Rendering.Core.PdfRenderNode currentRenderNode;
		/// <summary>
		/// Set once in the constructor and not reassigned by this class or TileRenderingDevice, so
		/// it stays the construction-time node even after currentRenderNode is replaced.
		/// </summary>
		protected MivaFen.Rendering.Core.PdfRenderNode firstRenderNode;

		internal RenderingDeviceBase()
		{
			currentRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);
			// The CTM must exist before any override runs, because TileRenderingDevice calls
			// CTM.UpdateFrom on it rather than assigning a new matrix.
			currentRenderNode.CTM = new MivaFen.Graphics.PdfMatrix();
			// Same object, not a copy: while the current node is reused in place, every change
			// made through it is also visible through FirstNode.
			firstRenderNode = currentRenderNode;
		}

		internal MivaFen.Rendering.Core.PdfRenderNode CurrentNode
		{
			get
			{
				return currentRenderNode;
			}

			// No null check; a null node makes the next TileRenderingDevice call throw when
			// PrepareNode writes its Command.
			set
			{
				currentRenderNode = value;
			}
		}

		internal MivaFen.Rendering.Core.PdfRenderNode FirstNode
		{
			get
			{
				return firstRenderNode;
			}
		}

		/// <summary>
		/// Every method in the base is empty, so a device that does not override a call ignores it.
		/// The attribute only hides these members from editor completion lists.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SaveGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RestoreGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SetBlendMode(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		/// <summary>
		/// The flagged argument is never interpreted here; TileRenderingDevice turns it into a bit
		/// value in the node's Flags, which is 1 for strokes and fills.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void StrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, bool flagged)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FillPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfFillMode fillMode, bool flagged)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FillStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfFillMode fillMode, bool flagged)
		{
		}

		/// <summary>
		/// The tile device's overrides of ClipPath and ClipStrokePath increment
		/// graphicsState.ClipDepth, so they change the caller's state and not just the node.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ClipPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfFillMode fillMode, bool flagged)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ClipStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		/// <summary>
		/// ResetState, PrepareSoftMask and ReleaseSoftMask are not overridden by
		/// TileRenderingDevice, so on that device they do nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ResetState()
		{
		}

		/// <summary>
		/// In the tile device, useStroke chooses between StrokeAlpha and FillAlpha, and flagged
		/// adds 4 to Flags.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FillShading(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, bool flagged, bool useStroke)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FillImage(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FillImageMask(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BeginPatternTile(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		/// <summary>
		/// EndPatternTile receives no graphics state, so the tile device gives its node a fresh
		/// matrix instead of copying a CTM.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EndPatternTile(MivaFen.Rendering.Core.GraphicPattern pattern)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RenderPattern(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfMatrix matrix, bool useStroke)
		{
		}

		/// <summary>
		/// backdrop is not read by the tile device. It is stored with ListMethod in the node's
		/// DisplayItem, and nothing is emitted when ListMethod is null.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BeginSoftMask(double[] backdrop, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EndSoftMask(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SetSoftMask(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void PrepareSoftMask(double[] backdrop, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ReleaseSoftMask(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
		}

		/// <summary>
		/// bounds and matrix are arrays whose layout this code never inspects. The tile device
		/// passes them on inside DisplayItem, then resets the state's alpha, blend mode and
		/// ListMethod.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BeginTransparencyGroup(double[] bounds, double[] matrix, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfTransparencyGroup group)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EndTransparencyGroup(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfTransparencyGroup group)
		{
		}

		/// <summary>
		/// The tile device emits a newly constructed node here rather than the reused one.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ParseComplete()
		{
		}
	}
}
