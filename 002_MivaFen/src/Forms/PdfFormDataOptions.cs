using System;

namespace MivaFen.Forms
{
	/// <summary>
	/// Form data formatting options to control which data to include in submitted form.
	/// </summary>
	[Flags]
	public enum PdfFormDataOptions
	{
		/// <summary>
		/// Include form fields data.
		/// </summary>
		FormData = 1,
		/// <summary>
		/// Inlude annotations.
		/// </summary>
		Annotations = 2
	}
}
