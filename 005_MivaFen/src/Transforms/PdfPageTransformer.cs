using System;
using MivaFen.Core.Cos;

namespace MivaFen.Transforms
{
	/// <summary>
	/// Represents page transformer.
	/// </summary>
	public class PdfPageTransformer
	{
		#region Private Members
		private PdfPage _page;
		#endregion

		#region PdfPageTransformer
		/// <summary>
		/// Creates new <see cref="MivaFen.Transforms.PdfPageTransformer"/>.
		/// </summary>
		public PdfPageTransformer(PdfPage page)
		{
			if (page == null)
				throw new ArgumentNullException("page");

			_page = page;
		}
		#endregion

		#region ApplyTransform
		/// <summary>
		/// Transforms page conten by applying <see cref="MivaFen.Transforms.PdfPageTransform"/>.
		/// </summary>
		/// <param name="pageTransform"><see cref="MivaFen.Transforms.PdfPageTransform"/> to apply.</param>
		public void ApplyTransform(PdfPageTransform pageTransform)
		{
			// The page becomes the transform's context before the walk, so operators can read its
			// resources. A null transform throws here.
			pageTransform.Context = _page;
			// Starts with an empty visited set for this call; each application walks the page
			// afresh.
			pageTransform.BatchBuildTreeNode(new System.Collections.Generic.HashSet<PdfCosDictionary>());
		}
		#endregion
	}

}
