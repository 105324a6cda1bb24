/*
 * Carries one render request to the MenuManager worker thread and back. It holds the page, an
 * optional single annotation, the render data that receives the output, and the context the
 * finished request is posted through. A null annotation makes the worker redo the whole page;
 * otherwise only that annotation is redrawn.
 */
using System;
using System.Threading;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
	internal class ActionResolver
	{
		internal ActionResolver(SynchronizationContext context, PdfPage page, PdfAnnotation annotation, ViewAttribute renderData)
		{
			this.context = context;
			this.page = page;
			this.annotation = annotation;
			this.renderData = renderData;
			this.pending = true;
		}
		private SynchronizationContext context;
		private PdfPage page;
		private PdfAnnotation annotation;
		internal SynchronizationContext ListVector
		{
			get
			{
				return this.context;
			}
		}

		internal PdfPage DetachTeltanex
		{
			get
			{
				return this.page;
			}
		}

		internal PdfAnnotation DeployCommand
		{
			get
			{
				return this.annotation;
			}
		}
		private ViewAttribute renderData;
		internal ViewAttribute InsertAction
		{
			get
			{
				return this.renderData;
			}
		}
		/// <summary>
		/// Set by the worker when page conversion throws; the request is still posted back.
		/// </summary>
		private Exception error;
		internal Exception OrderVector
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
		private bool pending;
		internal bool SplitView
		{
			get
			{
				return this.pending;
			}
			set
			{
				this.pending = value;
			}
		}
	}
}
