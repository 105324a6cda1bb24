using System.ComponentModel;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Imaging
{
	/// <summary>
	/// Base class for image encoders.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageEncoder
	{
		#region Fields

		/// <summary>
		/// Set only by the constructors and properties. Nothing here validates them, so zero or
		/// negative sizes pass through.
		/// </summary>
		protected int width;
		protected int height;
		/// <summary>
		/// No constructor sets this, so it stays 0 until BitsPerComponent is assigned.
		/// </summary>
		protected int bitsPerComponent;
		protected PdfStream input;
		protected IImageDataProvider imageDataProvider;
		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of ImageEncoder class.
		/// </summary>
		/// <param name="width">The width of the image.</param>
		/// <param name="height">The height of the image.</param>
		/// <param name="input">The input stream containing image.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageEncoder(int width, int height, PdfStream input)
		{
			this.width = width;
			this.height = height;
			// This constructor leaves imageDataProvider null, and the other one leaves input null.
			// A subclass must handle whichever source is absent.
			this.input = input;
		}

		/// <summary>
		/// Initializes a new instance of ImageEncoder class.
		/// </summary>
		/// <param name="width">The width of the image.</param>
		/// <param name="height">The height of the image.</param>
		/// <param name="imageDataProvider">An interface to image data provider.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageEncoder(int width, int height, IImageDataProvider imageDataProvider)
		{
			this.width = width;
			this.height = height;
			this.imageDataProvider = imageDataProvider;
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the width of the image.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the image.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of bits per color component.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int BitsPerComponent
		{
			get
			{
				return bitsPerComponent;
			}
			set
			{
				bitsPerComponent = value;
			}
		}

		/// <summary>
		/// Gets or sets the input stream containing image.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream Input
		{
			get
			{
				return input;
			}
			set
			{
				input = value;
			}
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Encodes the image to the output stream.
		/// </summary>
		/// <param name="outputStream">The output stream.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Encode(Stream outputStream)
		{
		}
		#endregion Methods
	}
}
