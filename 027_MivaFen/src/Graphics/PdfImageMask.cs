using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Base class for providing image masking.
	/// </summary>
	public abstract class PdfImageMask
	{
		/// <summary>
		/// Image mask constructor.
		/// </summary>
		public PdfImageMask()
		{

		}

		/// <summary>
		/// The base mask writes nothing; subclasses return the object placed in the image
		/// dictionary.
		/// </summary>
		internal virtual PdfCosObject Register()
		{
			return null;
		}
	} 
}
