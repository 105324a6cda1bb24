/*
 * Holds the size, bit depth and pixel source of an image for a derived class to encode. Either a
 * PdfStream or an IImageDataProvider supplies the data, depending on which constructor was used,
 * and the other field stays null. No constructor sets bitsPerComponent, so it stays 0 until
 * BitsPerComponent is assigned. The base Encode writes nothing to the stream.
 */
using System.IO;
using System.ComponentModel;

using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Imaging
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageEncoder
	{
		protected int width;
		protected int height;
		protected int bitsPerComponent;
		protected PdfStream input;
		/// <summary>
		/// Set only by the provider constructor; there is no property for it, so derived classes
		/// read the field directly.
		/// </summary>
		protected IImageDataProvider imageDataProvider;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageEncoder(int width, int height, PdfStream input)
		{
			this.width = width;
			this.height = height;
			this.input = input;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageEncoder(int width, int height, IImageDataProvider imageDataProvider)
		{
			this.width = width;
			this.height = height;
			this.imageDataProvider = imageDataProvider;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Width
		{
			get { return width; }
			set { width = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int BitsPerComponent
		{
			get { return bitsPerComponent; }
			set { bitsPerComponent = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream Input
		{
			get { return input; }
			set { input = value; }
		}

		/// <summary>
		/// Virtual hook: derived classes write their encoded bytes to outputStream here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Encode(Stream outputStream)
		{
		}
	}
}
