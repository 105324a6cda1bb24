namespace MivaFen.Graphics
{
	using Core.Cos;
	/// <summary>
	/// Base of all image masks; GetMaskObject gives the object written as the image's mask.
	/// </summary>
	public abstract class PdfImageMask
	{
		public PdfImageMask()
		{ }
		internal abstract PdfCosObject GetMaskObject();
	}
}
