using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Transforms
{
	/// <summary>
	/// The PdfPageTransformer allows to apply the transformation to the existing PDF file.
	/// </summary>
	public class PdfPageTransformer
	{
		#region Fields

		private PdfPage pageValue;

		#endregion //Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfPageTransformer class.
		/// </summary>
		/// <param name="page">The PdfPage to work with.</param>
		public PdfPageTransformer(PdfPage page)
		{
			if (page == null)
			{
				throw new ArgumentNullException (FileCollection.DetachQueue(15658));
			}

            pageValue = page;
		}

		#endregion //Constructors

		#region Instance methods

		/// <summary>
		/// Applies the transformation to the underlying PDF file.
		/// </summary>
		/// <param name="pageTransform">The PdfPageTransform to apply.</param>
		public void ApplyTransform(PdfPageTransform pageTransform)
		{
			// The transform reads the page through Context, so it must be set before processing
			// starts; a shared transform object is rebound to this page on every call.
			pageTransform.Context = pageValue;
			// A fresh ancestor set per call keeps visited form dictionaries from one run out of
			// the next.
			pageTransform.ProcessLine(new HashSet<PdfCosDictionary>());
		}

		#endregion //Instance methods
	}
}
