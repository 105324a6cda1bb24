/*
 * Wraps one decoded image for callers: Import sniffs the stream's first four bytes to pick a
 * decoder and wraps its result, and the instance then either encodes that image once or saves it.
 * The two uses share the encoded flag. After Encode has run, both Encode and Save refuse, so a
 * given instance supports one encode and no later save. The position, size, color space and
 * component list are read straight from the wrapped Image, and the component list is built on
 * first access.
 */
namespace BitMiracle.Jpeg2k
{
	using System;
	using System.Collections.ObjectModel;
	using System.IO;

	internal class J2kImageDataPrivate
	{
		private readonly Image image;
		private bool encoded;
		private ReadOnlyCollection<J2kImageComponent> imageComponents;

		/// <summary>
		/// Fails with a J2kException before storing anything if the license check rejects.
		/// </summary>
		public J2kImageDataPrivate(Image image)
		{
			J2kUtils.CheckLicense();
			this.image = image;
		}

		public int X
		{
			get
			{
				return (int)image.atf;
			}
		}

		public int Y
		{
			get
			{
				return (int)image.atg;
			}
		}

		public int Width
		{
			get
			{
				// Width is the difference of the two fields, e.g. ath 640 and atf 40 give 600.
				return (int)(image.ath - image.atf);
			}
		}

		public int Height
		{
			get
			{
				return (int)(image.ati - image.atg);
			}
		}

		public J2kColorSpace ColorSpace
		{
			get
			{
				return (J2kColorSpace)image.atk;
			}
		}

		public ReadOnlyCollection<J2kImageComponent> Components
		{
			get
			{
				// Built on first access and cached, so later calls return the same collection.
				if (imageComponents == null)
				{
					InitializeComponents();
				}

				return imageComponents;
			}
		}

		public static J2kImageData Import(string path, J2kImportOptions importOptions)
		{
			// The file stream is closed when the import returns, so the decoder must have read
			// everything it needs by then.
			using (FileStream input = File.OpenRead(path))
			{
				return Import(input, importOptions);
			}
		}

		public static J2kImageData Import(Stream input, J2kImportOptions importOptions)
		{
			// GetDecoder rewinds after peeking, so the chosen decoder reads the stream from where
			// the caller left it.
			Image decoded = GetDecoder(input).Invoke(input, importOptions);
			return new J2kImageData(new J2kImageDataPrivate(decoded));
		}

		public void Encode(string path, J2kEncodingOptions options)
		{
			using (FileStream output = File.Create(path))
			{
				Encode(output, options);
			}
		}

		public void Encode(Stream output, J2kEncodingOptions options)
		{
			if (encoded)
			{
				throw new J2kException("Can not encode this image data second time.");
			}

			// The flag is set before encoding, so an encode that throws still blocks any later
			// Encode or Save on this instance.
			encoded = true;
			new OpenJpegEncoder().Encode(image, output, options);
		}

		public void Save(string path, J2kOutputFormat format)
		{
			using (FileStream output = File.Create(path))
			{
				Save(output, format);
			}
		}

		public void Save(Stream output, J2kOutputFormat format)
		{
			if (encoded)
			{
				string message = "Can not save this image data because it was already used for encoding.";
				throw new J2kException(message);
			}

			// Only the default format value and Tiff are handled, by lo.hmv and an la saver
			// respectively; any other value throws.
			if (format == default(J2kOutputFormat))
			{
				lo.hmv(this, output);
			}
			else if (format == J2kOutputFormat.Tiff)
			{
				la saver = new la(this);
				saver.his(output);
			}
			else
			{
				string message = "Can not save the image data. Unexpected output image format.";
				throw new J2kException(message);
			}
		}

		private static Func<Stream, J2kImportOptions, Image> GetDecoder(Stream stream)
		{
			// Reads up to four bytes and seeks back by four, so the stream must support seeking.
			byte[] header = new byte[4];
			stream.Read(header, 0, header.Length);
			stream.Seek(-header.Length, SeekOrigin.Current);

			// The checks run in this order and the first one that accepts the header chooses the
			// import function; if none accepts, the import fails.
			if (ln.hmg(header))
			{
				return (input, options) => ln.hmh(input, options);
			}

			if (lk.hma(header))
			{
				return (input, options) => lk.hmb(input, options);
			}

			if (kz.hho(header))
			{
				return (input, options) => kz.hhp(input, options);
			}

			if (lc.hkj(header))
			{
				return (input, options) => lc.hkk(input, options);
			}

			throw new J2kException("Can not import the image. Unsupported image type.");
		}

		private void InitializeComponents()
		{
			// Makes one public component for each entry of image.atl, in the same order.
			J2kImageComponent[] components = new J2kImageComponent[image.atl.Length];

			for (int i = 0; i < components.Length; i++)
			{
				ko component = new ko(image.atl[i]);
				components[i] = new J2kImageComponent(component);
			}

			imageComponents = new ReadOnlyCollection<J2kImageComponent>(components);
		}
	}
}
