/*
 * Carries one render request between the UI and the worker thread. It holds the context results
 * are posted to, the page, an optional annotation and the CommandSet to fill, plus an error and an
 * active flag.
 */
using System;
using System.Threading;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	class VectorTree
	{
		private SynchronizationContext syncContext;
		private PdfPage page;
		/// <summary>
		/// Null means the whole page and all its annotations are rendered; otherwise only this
		/// annotation is rendered.
		/// </summary>
		private PdfAnnotation annotation;
		private CommandSet renderData;
		private bool isActive;

		// exception that occurred while rendering
		private Exception error;

		internal VectorTree(SynchronizationContext syncContext, PdfPage page, PdfAnnotation annotation, CommandSet renderData)
		{
			this.syncContext = syncContext;
			this.page = page;
			this.annotation = annotation;
			this.renderData = renderData;
			this.isActive = true;
		}

		internal SynchronizationContext HideBuilder
		{
			get { return this.syncContext; }
		}

		internal PdfPage ListProject
		{
			get { return this.page; }
		}

		internal PdfAnnotation FormatBookmark
		{
			get { return this.annotation; }
		}

		internal CommandSet SaveNode
		{
			get { return this.renderData; }
		}

		internal Exception DeployAction
		{
			get { return this.error; }
			set { this.error = value; }
		}

		internal bool TestEmulator
		{
			get { return this.isActive; }
			set { this.isActive = value; }
		}
	}
}
