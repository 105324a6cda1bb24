using System.ComponentModel;

namespace MivaFen.Imaging
{
	/// <summary>
	/// Allow to specify decode context for PdfImage objects.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfImageDecoderContext
	{
		private bool decodeForRendering;

		private bool isNativeJpegSupportAvailable;

		private bool decodeForNextGenEngine;

		private bool decodeForNextGenNativeEngine;

		private bool decodeToBgra;

		private bool alignStrideTo4Bytes;

		private bool force32BitImages;

		/// <summary>
		/// Initializes new instance of PdfImageDecoderContext class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfImageDecoderContext()
		{
			// alignStrideTo4Bytes is not set here and starts false by default like the others.
			decodeForRendering = false;
			decodeForNextGenEngine = false;
			decodeForNextGenNativeEngine = false;
			decodeToBgra = false;
			force32BitImages = false;
			isNativeJpegSupportAvailable = false;
		}

		/// <summary>
		/// Gets or sets is image for rendering. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeForRendering
		{
			get
			{
				return decodeForRendering;
			}
			set
			{
				decodeForRendering = value;
			}
		}

		/// <summary>
		/// Gets or sets is native jpeg support abailable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsNativeJpegSupportAvailable
		{
			get
			{
				return isNativeJpegSupportAvailable;
			}
			set
			{
				isNativeJpegSupportAvailable = value;
			}
		}

		/// <summary>
		/// Gets or sets is decode for next generation engine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeForNextGenEngine
		{
			get
			{
				return decodeForNextGenEngine;
			}
			set
			{
				decodeForNextGenEngine = value;
			}
		}

		/// <summary>
		/// Gets or sets is decode for next generation native engine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeForNextGenNativeEngine
		{
			get
			{
				return decodeForNextGenNativeEngine;
			}
			set
			{
				decodeForNextGenNativeEngine = value;
			}
		}

		/// <summary>
		/// Gets or sets is decoding is for next gen native engine to BGRA format.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeToBgra
		{
			get
			{
				return decodeToBgra;
			}
			set
			{
				decodeToBgra = value;
			}
		}

		/// <summary>
		/// Gets or sets is needed to align stride to 4 bytes (32 bits).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AlignStrideTo4Bytes
		{
			get
			{
				return alignStrideTo4Bytes;
			}
			set
			{
				alignStrideTo4Bytes = value;
			}
		}

		/// <summary>
		/// Gets or sets is all images need to be decoded to 32 bit format.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Force32BitImages
		{
			get
			{
				return force32BitImages;
			}
			set
			{
				force32BitImages = value;
			}
		}
	}
}
