/*
 * Describes one unit of work for the render worker: the page, the annotation to draw (null for the
 * whole page) and the PageRenderData whose lists the worker fills. Completion and skip callbacks
 * are posted to Context.
 */
namespace MivaFen.View.Wpf
{
	#region Using Directives
	using System;
	using System.Threading;
	using MivaFen.Annotations;
	#endregion

	internal class RenderRequest
	{
		#region Construcotors

		internal RenderRequest(SynchronizationContext context, PdfPage page, PdfAnnotation annotation, PageRenderData renderData)
		{
			this.context = context;
			this.page = page;
			this.annotation = annotation;
			this.renderData = renderData;
			this.isActive = true;
		}

		#endregion

		#region Properties

		internal SynchronizationContext Context
		{
			get
			{
				return this.context;
			}
		}

		internal PdfPage Page
		{
			get
			{
				return this.page;
			}
		}

		internal PdfAnnotation Annotation
		{
			get
			{
				return this.annotation;
			}
		}

		internal PageRenderData RenderData
		{
			get
			{
				return this.renderData;
			}
		}

		internal Exception Error
		{
			get
			{
				return this.error;
			}
			set
			{
				this.error = value;
			}
		}

		internal bool IsActive
		{
			get
			{
				return this.isActive;
			}
			set
			{
				this.isActive = value;
			}
		}

		#endregion

		#region Private fields

		private SynchronizationContext context;
		private PdfPage page;
		private PdfAnnotation annotation;
		private PageRenderData renderData;
		/// <summary>
		/// Set by the worker when a conversion fails or reports errors; the request is still posted
		/// as completed.
		/// </summary>
		private Exception error;
		private bool isActive;

		#endregion
	}
}
