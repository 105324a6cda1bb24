/*
 * Keeps a map from visual annotations to ints alongside the PackageResolver state, and exposes it
 * through SaveNetwork.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win
{
	internal class ViewAttribute : PackageResolver
	{
		protected Dictionary<Annotations.PdfVisualAnnotation, int> nodeDisposed;


		/// <param name="converter"></param>
		/// <param name="annotations"></param>
		/// <param name="page"></param>
		/// <param name="index"></param>
		internal ViewAttribute(LineConverter converter, Dictionary<Annotations.PdfVisualAnnotation, int> annotations, PdfVisualPage page, int index)
			: base(converter, page, index)
		{
			// Stores the caller's dictionary reference, so changes made through either side are
			// seen by both.
			this.nodeDisposed = annotations;
		}


		internal Dictionary<Annotations.PdfVisualAnnotation, int> SaveNetwork
		{
			get { return this.nodeDisposed; }
		}
	}
}
