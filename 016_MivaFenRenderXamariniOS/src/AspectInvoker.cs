/*
 * Render node with a countdown of pending completions. Each NavigateTemplate call decrements it
 * atomically, and the call that brings it to zero hands the node back to its StubSite pool for
 * reuse.
 */
using System.Threading;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Documents;
using MivaFen.Graphics;
using MivaFen.Operations;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Shape;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AspectInvoker : PdfRenderNode
	{
		#region Members

		private StubSite renderThreadPool;
		private int initCount;

		#endregion

		#region Constructors

		internal AspectInvoker(PdfRenderCommand previousOutput, StubSite activeLock, int lastNames) : base(previousOutput)
		{
			this.renderThreadPool = activeLock;
			this.initCount = lastNames;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The pool resets this counter to its thread count each time it hands the node out again.
		/// </summary>
		internal int OrderImage
		{
			get
			{
				return initCount;
			}
			set
			{
				initCount = value;
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Must be called once processing is completed.
		/// </summary>
		internal void NavigateTemplate()
		{
			// Interlocked keeps concurrent callers from losing decrements. Only the call that
			// reaches exactly zero re-enqueues the node, so calls beyond the count push it
			// negative and never enqueue it again.
			if (Interlocked.Decrement(ref initCount) == 0)
			{
				renderThreadPool.NavigateTemplate(this);
			}
		}

		#endregion
	}
}
