using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Gif;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an image created from GIF file.
	/// </summary>
	public class PdfGifImage : PdfImage
	{
        private GifDecoder decoder;
		private int frameCount;
		private int activeFrame;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfGifImage" /> class.
        /// </summary>
        /// <param name="fileName">Name of GIF image file.</param>
        public PdfGifImage(string fileName)
			: this(fileName, 0)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfGifImage" /> class.
        /// </summary>
        /// <param name="fileName">Name of GIF image file.</param>
        /// <param name="frameIndex">Index of initial animated frame.</param>
        public PdfGifImage(string fileName, int frameIndex)
		{
			using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				this.SplitTextFile(fileStream, frameIndex);
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfGifImage" /> class.
        /// </summary>
        /// <param name="stream">Stream which contains GIF image data.</param>
        public PdfGifImage(Stream stream)
			: this(stream, 0)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfGifImage" /> class.
        /// </summary>
        /// <param name="stream">Stream which contains GIF image data.</param>
        /// <param name="frameIndex">Index of initial animated frame.</param>
        public PdfGifImage(Stream stream, int frameIndex)
		{
			this.SplitTextFile(stream, frameIndex);
		}

		/// <summary>
		/// All frames are decoded once here. Changing ActiveFrame later only rebuilds the image
		/// dictionary from a decoded frame and never reads the stream again.
		/// </summary>
		internal void SplitTextFile(Stream stream, int frameIndex)
		{
			this.decoder = new GifDecoder();
			this.decoder.Decode(stream);

		    this.frameCount = this.decoder.RebuildToolbar.Count;

			// Starting from -1 makes the next assignment always differ from the current value.
			// Without it, frame index 0 would match the default field value and no frame would be
			// loaded.
			this.activeFrame = -1;
			this.ActiveFrame = frameIndex;
		}

		/// <summary>
		/// Gets the number of animated frames in image.
		/// </summary>
		public int FrameCount
		{
			get
			{
				return this.frameCount;
			}
		}

		/// <summary>
		/// Gets or sets active animated frame in image.
		/// </summary>
		public int ActiveFrame
		{
			get
			{
				return this.activeFrame;
			}

			set
			{
				// Assigning the current index again does nothing, so the dictionary is not
				// rebuilt.
				if (value != this.activeFrame)
				{
                    this.activeFrame = value;

                    // Out-of-range indexes are clamped rather than rejected. With 3 frames, 7
                    // becomes 2 and -5 becomes 0.
                    if (this.activeFrame > (this.decoder.RebuildToolbar.Count - 1))
                    {
                        this.activeFrame = (this.decoder.RebuildToolbar.Count - 1);
                    }

                    if (this.activeFrame < 0)
                    {
                        this.activeFrame = 0;
                    }

                    MenuItemStream frame = this.decoder.RebuildToolbar[this.activeFrame];

                    int width = frame.SplitTextFile;
                    int height = frame.AttachDatabase;

                    // A frame whose width or height is zero is rejected.
                    if ((width * height) == 0)
                    {
                        throw new GifDecodeException(FunctionResolver.OpenNode(71030));
                    }

                    // The dictionary and colour space are replaced together, so both always
                    // describe the same frame.
                    this.PrintCommand = frame.OpenTreeNode(false);
                    this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(this.PrintCommand[PdfNames.ColorSpace]);
				}
			}
		}

		/// <summary>
		/// Gets or sets image width.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Width can not be negative or 0.
		/// </exception>
		public override int Width
		{
			get
			{
				return this.PrintCommand.PublishPartition(FunctionResolver.OpenNode(25026), 0);
			}

			set
			{
				if (value <= 0)
				{
					throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(13075), FunctionResolver.OpenNode(70854));
				}

				this.PrintCommand[PdfNames.Width] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets image height.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Height can not be negative or 0.
		/// </exception>
		public override int Height
		{
			get
			{
				return this.PrintCommand.PublishPartition(FunctionResolver.OpenNode(25039), 0);
			}

			set
			{
				if (value <= 0)
				{
					throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(13086), FunctionResolver.OpenNode(70941));
				}

				this.PrintCommand[PdfNames.Height] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// The position is saved and restored, so detection leaves the stream where it was however
		/// much the decoder read.
		/// </summary>
		internal static bool ExtractMethod(Stream stream)
		{
			long position = stream.Position;

			bool result = GifDecoder.NavigateRegistry(stream);

		    stream.Position = position;

			return result;
		}
	}
}
