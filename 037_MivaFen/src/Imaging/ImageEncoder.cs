using System;
using System.ComponentModel;
using System.IO;

using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Imaging
{
	/// <summary>
	/// Provides support for custom encoding when writing image data into the pdf stream.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageEncoder
	{
		#region GLOBAL VARS

		/// <summary>
		/// The width of the image.
		/// </summary>
		protected int width;

		/// <summary>
		/// The height of the image.
		/// </summary>
		protected int height;

		/// <summary>
		/// The bits per component of the image.
		/// </summary>
		protected int bitsPerComponent;

		/// <summary>
		/// Input stream.
		/// </summary>
		protected PdfStream input;

		/// <summary>
		/// Provides image data.
		/// </summary>
		protected IImageDataProvider imageDataProvider;

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// Creates instance of the ImageEncoder class.
		/// </summary>
		/// <param name="width">The width of the image.</param>
		/// <param name="height">The height of the image.</param>
		/// <param name="input">Input stream.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageEncoder(int width, int height, PdfStream input)
		{
			// BitsPerComponent is not set by either constructor and stays 0 until it is assigned.
			this.width = width;
			this.height = height;
			this.input = input;
		}

		/// <summary>
		/// Creates instance of the ImageEncoder class.
		/// </summary>
		/// <param name="width">The width of the image.</param>
		/// <param name="height">The height of the image.</param>
		/// <param name="imageDataProvider">Object that will provide image data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageEncoder(int width, int height, IImageDataProvider imageDataProvider)
		{
			this.width = width;
			this.height = height;
			this.imageDataProvider = imageDataProvider;
		}

		#endregion

		#region PUBLIC PROPERTIES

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
		/// Gets or sets the bits per component of the image.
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

		#endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Starts image encoding.
		/// </summary>
		/// <param name="outputStream">The stream to write encoded image data into.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Encode(Stream outputStream)
		{
			//custom encoding logic goes here
		}

		#endregion
	}
}
