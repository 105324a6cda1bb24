using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Imaging
{
	/// <summary>
	/// Wrap pdf image encoder for possible future encoding directly to stream.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageEncoder
	{
		/// <summary>
		/// Image width.
		/// </summary>
		protected int width;

		/// <summary>
		/// Image height.
		/// </summary>
		protected int height;

		/// <summary>
		/// Image bits per component.
		/// </summary>
		protected int bitsPerComponent;

		/// <summary>
		/// Input image data.
		/// </summary>
		protected PdfStream input;

		/// <summary>
		/// Input data provider.
		/// </summary>
		protected IImageDataProvider imageDataProvider;

		/// <summary>
		/// Initializes new instance of ImageEncoder class.
		/// </summary>
		/// <param name="width">Image width.</param>
		/// <param name="height">Image height.</param>
		/// <param name="input">Input stream.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageEncoder(int width, int height, PdfStream input)
		{
			this.width = width;
			this.height = height;
			this.input = input;
		}

		/// <summary>
		/// Initializes new instance of ImageEncoder class.
		/// </summary>
		/// <param name="width">Image width.</param>
		/// <param name="height">Image height.</param>
		/// <param name="imageDataProvider">Input image data provider.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageEncoder(int width, int height, IImageDataProvider imageDataProvider)
		{
			this.width = width;
			this.height = height;
			this.imageDataProvider = imageDataProvider;
		}

		/// <summary>
		/// Gets or sets image width.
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
		/// Gets or sets image height.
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
		/// Gets or sets image bits per component.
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
		/// Gets or sets input stream.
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

		/// <summary>
		/// Performs encoding.
		/// </summary>
		/// <param name="outputStream">Output stream.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Encode(System.IO.Stream outputStream)
		{
		}
	}
}
