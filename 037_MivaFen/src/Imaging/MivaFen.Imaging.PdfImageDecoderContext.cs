using System.ComponentModel;

namespace MivaFen.Imaging
{
	/// <summary>
	/// Provides helper functions for decoding images.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfImageDecoderContext
	{
		/// <summary>
		/// Initializes a new instance of a <see cref="PdfImageDecoderContext"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfImageDecoderContext()
		{
		}

		/// <summary>
		/// Gets or sets a value that indicates whether decoding operation is performed during rendering.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeForRendering { get; set; } = false;

		/// <summary>
		/// Gets or sets a value that indicates whether hardware JPEG support available.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsNativeJpegSupportAvailable { get; set; } = false;

		/// <summary>
		/// Gets or sets a value that indicates whether decoding operation is performed for the next generation engine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeForNextGenEngine { get; set; } = false;

		/// <summary>
		/// Gets or sets a value that indicates whether decoding operation is performed for the next generation native engine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeForNextGenNativeEngine { get; set; } = false;

		/// <summary>
		/// Gets or sets a value that indicates whether image should be decoded to BGRA.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeToBgra { get; set; } = false;

		/// <summary>
		/// Gets or sets a value that indicates whether image stride should be aligned to 4 bytes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AlignStrideTo4Bytes { get; set; } = false;

		/// <summary>
		/// Gets or sets a value that indicates whether palette based images should be decoded into 32bit.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Force32BitImages { get; set; } = false;
	}
}
