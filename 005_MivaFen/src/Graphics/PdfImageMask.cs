using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents object that provides image masking.
	/// </summary>
	public abstract class PdfImageMask
	{
		/// <summary>
		/// Initialiyzes a new instance of the PdfImageMask class.
		/// </summary>
		public PdfImageMask()
		{
		}

		/// <summary>
		/// The base mask writes nothing and returns null.
		/// </summary>
		internal virtual PdfCosObject DisconnectForm()
		{
			return null;
		}
	}
}
