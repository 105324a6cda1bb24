using System;

namespace MivaFen.Redaction
{
	/// <summary>
	/// Specifies types of content that can be redacted.
	/// </summary>
	[Flags]
	public enum PdfContentRedactType
	{
		/// <summary>
		/// Content includes text.
		/// </summary>
		Text = 1,

		/// <summary>
		/// Content includes graphics/images.
		/// </summary>
		Image = 2
	}
}
