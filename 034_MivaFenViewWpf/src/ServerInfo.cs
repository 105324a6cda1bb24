/*
 * Carries one render request to the worker thread: the context to post results to, the page, an
 * optional annotation and the render-list container to fill. It also holds an error slot, which
 * the worker sets on failure, and an active flag.
 */
using System;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
	class ServerInfo
	{
		SynchronizationContext syncContext;
		PdfPage page;
		PdfAnnotation annotation;
		TextFileContext context;
		Exception error;
		bool active;
		internal ServerInfo (SynchronizationContext syncContext, PdfPage page, PdfAnnotation annotation, TextFileContext context)
		{
			this.syncContext = syncContext;
			this.page = page;
			this.annotation = annotation;
			this.context = context;
			this.active = true;
		}

		internal SynchronizationContext SearchAspect {
			get { return syncContext; }
		}

		internal PdfPage DisconnectPage {
			get { return page; }
		}

		/// <summary>
		/// When null, the worker renders the whole page, all its annotations and text fragments.
		/// Otherwise it renders only that annotation.
		/// </summary>
		internal PdfAnnotation AllocateStub {
			get { return annotation; }
		}

		internal TextFileContext UncheckPlugin {
			get { return context; }
		}

		internal Exception QuoteMethod {
			get { return error; }
			set { error = value; }
		}

		internal bool AllocateProject {
			get { return active; }
			set { active = value; }
		}
	}
}
