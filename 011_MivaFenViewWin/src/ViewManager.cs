/*
 * Holds one render request for ComponentManager: the context to post results to, the image
 * contexts, the zoom rectangle, two scaling factors, and session objects. Everything except
 * CheckWindow, UncheckTextFile and JoinActivator is fixed at construction. The render thread reads
 * ListAssembly[0] for scale and rotation, and it renders into RegisterOutline.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    internal class ViewManager
    {
		private SynchronizationContext synchronizationContext;

		private List<ImageContext> imageContextCheckStates;

		private uint callbackId;

		private int[] zoomSettings;

		private OptionsQueue renderSessionIdGenerator;

		private PdfRenderList renderSessionCancellationWrapper;

		private int[] renderingProgress;

		private int renderSessionInstanceNumber;

		private bool isRendering;

		private double pixelsPerPointForOutputScaling;

		private double pixelsPerPointForRenderingScaling;

		/// <summary>
		/// ComponentManager posts completion callbacks here without a null check, so a null context
		/// fails on the render thread.
		/// </summary>
		internal SynchronizationContext PrintFile => synchronizationContext;

		internal List<ImageContext> ListAssembly => imageContextCheckStates;

		internal uint CheckWindow
		{
			get
			{
				return callbackId;
			}
			set
			{
				callbackId = value;
			}
		}

		/// <summary>
		/// Four values read as x0, y0, x1, y1: the origin is [0],[1], the width is [2] minus [0],
		/// and the height is [3] minus [1].
		/// </summary>
		internal int[] IncreaseXmlFile => zoomSettings;

		internal OptionsQueue RebuildPackage => renderSessionIdGenerator;

		internal PdfRenderList TestToolbar => renderSessionCancellationWrapper;

		/// <summary>
		/// Output pixel buffer that the tile renderer fills and RectifyResource copies into the
		/// image contexts.
		/// </summary>
		internal int[] RegisterOutline => renderingProgress;

		internal int UncheckTextFile
		{
			get
			{
				return renderSessionInstanceNumber;
			}
			set
			{
				renderSessionInstanceNumber = value;
			}
		}

		internal bool JoinActivator
		{
			get
			{
				return isRendering;
			}
			set
			{
				isRendering = value;
			}
		}

		internal double AddFunction => pixelsPerPointForOutputScaling;

		internal double OrderReference => pixelsPerPointForRenderingScaling;

		/// <summary>
		/// The list and arrays are stored as references, not copied, so later changes by the caller
		/// are seen by the render thread.
		/// </summary>
		internal ViewManager(SynchronizationContext synchronizationContext, List<ImageContext> imageContextCheckStates, int[] zoomSettings, double pixelsPerPointForOutputScaling, double pixelsPerPointForRenderingScaling, OptionsQueue renderSessionIdGenerator, PdfRenderList renderSessionCancellationWrapper, int[] renderingProgress)
		{
			this.synchronizationContext = synchronizationContext;
			this.imageContextCheckStates = imageContextCheckStates;
			this.zoomSettings = zoomSettings;
			this.pixelsPerPointForOutputScaling = pixelsPerPointForOutputScaling;
			this.pixelsPerPointForRenderingScaling = pixelsPerPointForRenderingScaling;
			this.renderSessionIdGenerator = renderSessionIdGenerator;
			this.renderSessionCancellationWrapper = renderSessionCancellationWrapper;
			this.renderingProgress = renderingProgress;
		}
	}
}
