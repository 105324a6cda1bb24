namespace MivaFen.Imaging;

using System.ComponentModel;

/// <summary>
/// Represents a image decoding context.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class PdfImageDecoderContext
{
	/// <summary>
	/// Each flag is stored and returned as is. No setter checks or changes any other flag, so
	/// conflicting combinations are kept exactly as set.
	/// </summary>
	private bool decodeForRendering;
	private bool isNativeJpegSupportAvailable;
	private bool decodeForNextGenEngine;
	private bool decodeForNextGenNativeEngine;
	private bool decodeToBgra;
	private bool alignStrideTo4Bytes;
	private bool force32BitImages;

	/// <summary>
	/// Initializes a new instance of the <see cref="PdfImageDecoderContext"/> class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public PdfImageDecoderContext()
	{
		// Every flag starts false, so a new context asks for no special decoding. C# already
		// zeroes bool fields, so alignStrideTo4Bytes is false here too even though it is not
		// assigned.
		this.decodeForRendering = false;
		this.isNativeJpegSupportAvailable = false;
		this.decodeForNextGenEngine = false;
		this.decodeForNextGenNativeEngine = false;
		this.decodeToBgra = false;
		this.force32BitImages = false;
	}

	/// <summary>
	/// Gets or sets a value indicating whether the image should be decoded for rendering.
	/// </summary>
	/// <value><c>true</c> if decode for rendering; otherwise, <c>false</c>.</value>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool DecodeForRendering
	{
		get { return this.decodeForRendering; }
		set { this.decodeForRendering = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether native system jpeg support is available.
	/// </summary>
	/// <value><c>true</c> if native jpeg support is available; otherwise, <c>false</c>.</value>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsNativeJpegSupportAvailable
	{
		// Only a stored value. Nothing in this class checks what the system actually supports.
		get { return this.isNativeJpegSupportAvailable; }
		set { this.isNativeJpegSupportAvailable = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the image should be decoded using next gen engine pipeline.
	/// </summary>
	/// <value><c>true</c> if next gen engine should be used for decoding; otherwise, <c>false</c>.</value>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool DecodeForNextGenEngine
	{
		get { return this.decodeForNextGenEngine; }
		set { this.decodeForNextGenEngine = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the image should be decoded using next gen native engine pipeline.
	/// </summary>
	/// <value><c>true</c> if next gen native engine should be used for decoding; otherwise, <c>false</c>.</value>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool DecodeForNextGenNativeEngine
	{
		// This flag is kept separately from DecodeForNextGenEngine. Setting one never sets or
		// clears the other.
		get { return this.decodeForNextGenNativeEngine; }
		set { this.decodeForNextGenNativeEngine = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the image should be decoded to BGRA color space.
	/// </summary>
	/// <value><c>true</c> if image should be decoded to BGRA color space; otherwise, <c>false</c>.</value>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool DecodeToBgra
	{
		get { return this.decodeToBgra; }
		set { this.decodeToBgra = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the image should be decoded to align stride to 4 bytes.
	/// </summary>
	/// <value><c>true</c> if decoded image stride should be aligned to 4 bytes; otherwise, <c>false</c>.</value>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool AlignStrideTo4Bytes
	{
		// When true, each row's byte length is rounded up to a multiple of 4. For example, 3
		// pixels at 3 bytes each is 9 bytes, padded to 12.
		get { return this.alignStrideTo4Bytes; }
		set { this.alignStrideTo4Bytes = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the image should be decoded to 32 bit format.
	/// </summary>
	/// <value><c>true</c> if decoded image format should be 32 bits per pixel; otherwise, <c>false</c>.</value>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool Force32BitImages
	{
		// At 32 bits each pixel takes 4 bytes. A row 3 pixels wide is then 12 bytes, which is
		// already a multiple of 4.
		get { return this.force32BitImages; }
		set { this.force32BitImages = value; }
	}
}
