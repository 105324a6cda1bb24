using System.ComponentModel;

namespace MivaFen.Imaging
{
	/// <summary>
	/// Represents image decoder context.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfImageDecoderContext
	{
		/// <summary>
		/// Creates an instance of <see cref="PdfImageDecoderContext"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfImageDecoderContext()
		{

		}

		/// <summary>
		/// Gets or sets a value indicating that image will be decoded for rendering.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeForRendering
		{
			get { return this.decodeForRendering; }
			// Setters store the value as given, with no checks or side effects, so the order in
			// which the flags are assigned does not matter.
			set { this.decodeForRendering = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether native JPEG support is available.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsNativeJpegSupportAvailable
		{
			get { return this.isNativeJpegSupportAvailable; }
			set { this.isNativeJpegSupportAvailable = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating that image will be decoded for next gen engine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeForNextGenEngine
		{
			get { return this.decodeForNextGenEngine; }
			set { this.decodeForNextGenEngine = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating that image will be decoded for next gen native engine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeForNextGenNativeEngine
		{
			get { return this.decodeForNextGenNativeEngine; }
			set { this.decodeForNextGenNativeEngine = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating that image will be decoded to BGRA pixels.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DecodeToBgra
		{
			get { return this.decodeToBgra; }
			set { this.decodeToBgra = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating that each raster row must be aligned on 4 byte boundary.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AlignStrideTo4Bytes
		{
			get { return this.alignStrideTo4Bytes; }
			set { this.alignStrideTo4Bytes = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating that 16 bit images must be decoded as 32 bit images.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Force32BitImages
		{
			get { return this.force32BitImages; }
			set { this.force32BitImages = value; }
		}

		#region Private members

		/// <summary>
		/// Every flag starts false because the constructor assigns nothing, so a new context has
		/// all options off until a caller sets them.
		/// </summary>
		private bool decodeForRendering;
		private bool isNativeJpegSupportAvailable;
		private bool decodeForNextGenEngine;
		/// <summary>
		/// Nothing here ties this flag to decodeForNextGenEngine; both can be true or false
		/// together, and setting one never changes the other.
		/// </summary>
		private bool decodeForNextGenNativeEngine;
		private bool decodeToBgra;
		private bool alignStrideTo4Bytes;
		private bool force32BitImages;

		#endregion
	}
}
