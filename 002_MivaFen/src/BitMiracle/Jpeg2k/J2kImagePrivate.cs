/*
 * Opens a JPEG 2000 source once to read its header, serving the size, color space, components and
 * tiling from that first decoder. Each Decode, DecodeArea or DecodeTile call builds a fresh
 * decoder on the same stream with the requested thread count, decodes and then post-processes the
 * image through GetImageData. Because every new decoder rewinds to position zero, the stream must
 * stay open and seekable for the object's whole life. Dispose releases the header decoder and the
 * stream, and after that every public member throws ObjectDisposedException.
 */
namespace BitMiracle.Jpeg2k
{
	using System;
	using System.Collections.ObjectModel;
	using System.IO;

	internal class J2kImagePrivate : IDisposable
	{
		private const string ObjectName = "J2kImage";
		private bool disposed;
		private Stream stream;
		private J2kOpenOptions openOptions;
		private OpenJpegCodecWrapper wrapper;
		private ap codingStreamInfo;
		private ReadOnlyCollection<J2kImageComponentInfo> componentInfos;
		private J2kTileInfo tileInfo;

		public J2kImagePrivate(Stream stream, J2kOpenOptions openOptions)
		{
			J2kUtils.CheckLicense();

			// The caller's stream is wrapped in a kn before use, and Dispose later disposes that
			// wrapper.
			kn wrappedStream = new kn(stream);
			Initialize(wrappedStream, openOptions);
		}

		public J2kImagePrivate(string path, J2kOpenOptions openOptions)
		{
			J2kUtils.CheckLicense();
			// The stream opened here belongs to this object and is closed by Dispose.
			FileStream fileStream = File.OpenRead(path);
			Initialize(fileStream, openOptions);
		}

		public CodecFormat Codec
		{
			get
			{
				CheckObjectState();
				return wrapper.Codec;
			}
		}

		public int Width
		{
			get
			{
				CheckObjectState();
				return (int)(wrapper.Image.ath - wrapper.Image.atf);
			}
		}

		public int Height
		{
			get
			{
				CheckObjectState();
				return (int)(wrapper.Image.ati - wrapper.Image.atg);
			}
		}

		public J2kColorSpace ColorSpace
		{
			get
			{
				CheckObjectState();
				return (J2kColorSpace)wrapper.Image.atk;
			}
		}

		public ReadOnlyCollection<J2kImageComponentInfo> Components
		{
			get
			{
				CheckObjectState();

				if (componentInfos == null)
				{
					InitializeComponentInfos();
				}

				return componentInfos;
			}
		}

		public int TileWidth
		{
			get
			{
				CheckObjectState();
				return (int)CodingStreamInfo.aos;
			}
		}

		public int TileHeight
		{
			get
			{
				CheckObjectState();
				return (int)CodingStreamInfo.aot;
			}
		}

		public int TileCount
		{
			get
			{
				CheckObjectState();
				// The tile count is the product of the two grid counts, e.g. 4 × 3 = 12 tiles.
				return (int)(CodingStreamInfo.aou * CodingStreamInfo.aov);
			}
		}

		public J2kTileInfo TileInfo
		{
			get
			{
				CheckObjectState();

				if (tileInfo == null)
				{
					// Built once from the coding info's aox entry and cached.
					J2kTileInfoPrivate info = new J2kTileInfoPrivate(CodingStreamInfo.aox);
					tileInfo = new J2kTileInfo(info);
				}

				return tileInfo;
			}
		}

		private ap CodingStreamInfo
		{
			get
			{
				// Fetched lazily from the header decoder; public callers run CheckObjectState
				// before reaching this.
				if (codingStreamInfo == null)
				{
					codingStreamInfo = wrapper.Decoder.anh();
				}

				return codingStreamInfo;
			}
		}

		public void Dispose()
		{
			// A second call returns at once. The header decoder is released before the stream it
			// reads from.
			if (disposed)
			{
				return;
			}

			if (wrapper != null)
			{
				wrapper.Dispose();
				wrapper = null;
			}

			if (stream != null)
			{
				stream.Dispose();
				stream = null;
			}

			disposed = true;
			GC.SuppressFinalize(this);
		}

		public J2kImageData DecodeTile(int tileIndex, J2kDecodingOptions decodingOptions)
		{
			CheckObjectState();

			// A separate decoder per call keeps the header decoder untouched; it is disposed on
			// return, but the Image it produced lives on inside the returned data.
			using (OpenJpegCodecWrapper decoder = new OpenJpegCodecWrapper(stream, openOptions, decodingOptions.ThreadCount))
			{
				bool decoded = decoder.DecodeTile(tileIndex);
				return GetImageData(decoder.Image, decoded, decodingOptions);
			}
		}

		public J2kImageData Decode(J2kDecodingOptions decodingOptions)
		{
			CheckObjectState();

			using (OpenJpegCodecWrapper decoder = new OpenJpegCodecWrapper(stream, openOptions, decodingOptions.ThreadCount))
			{
				bool decoded = decoder.Decode();
				return GetImageData(decoder.Image, decoded, decodingOptions);
			}
		}

		public J2kImageData DecodeArea(int x, int y, int width, int height, J2kDecodingOptions decodingOptions)
		{
			CheckObjectState();

			using (OpenJpegCodecWrapper decoder = new OpenJpegCodecWrapper(stream, openOptions, decodingOptions.ThreadCount))
			{
				bool decoded = decoder.DecodeArea(x, y, width, height);
				return GetImageData(decoder.Image, decoded, decodingOptions);
			}
		}

		/// <summary>
		/// Applies the steps in a fixed order: fail on an unsuccessful decode, normalize the color
		/// space, adjust precision, upsample and then convert to RGB. The last two steps can return
		/// a new Image that replaces the reference.
		/// </summary>
		private static J2kImageData GetImageData(Image image, bool result, J2kDecodingOptions decodingOptions)
		{
			if (!result)
			{
				throw new J2kException("Failed to decode JPEG 2000 image.");
			}

			NormalizeColorSpace(image, decodingOptions.ForceRgbColorSpace);

			if (decodingOptions.ComponentPrecision != null)
			{
				SetComponentPrecision(image, decodingOptions.ComponentPrecision);
			}

			if (decodingOptions.UpsampleComponents)
			{
				image = kl.hcn(image);
			}

			if (decodingOptions.ForceRgbColorSpace)
			{
				image = kl.hcm(image);
			}

			return new J2kImageData(new J2kImageDataPrivate(image));
		}

		private static void NormalizeColorSpace(Image image, bool forceRgbColorSpace)
		{
			// A three-component image that is not already Sycc is relabelled Sycc when component
			// 0's asr equals its ass and component 1's asr is not 1. Images with one or two
			// components become Gray, and other three-component images keep their label.
			if (image.atk != Jpeg2k.ColorSpace.Sycc && image.atj == 3 && image.atl[0].asr == image.atl[0].ass &&
				image.atl[1].asr != 1)
			{
				image.atk = Jpeg2k.ColorSpace.Sycc;
			}
			else if (image.atj <= 2)
			{
				image.atk = Jpeg2k.ColorSpace.Gray;
			}

			if (image.atk == Jpeg2k.ColorSpace.Sycc)
			{
				// Only Sycc and Eycc are always converted; Cmyk is converted only when RGB output
				// is requested.
				kk.hce(image);
			}
			else if (image.atk == Jpeg2k.ColorSpace.Cmyk && forceRgbColorSpace)
			{
				kk.hcf(image);
			}
			else if (image.atk == Jpeg2k.ColorSpace.Eycc)
			{
				kk.hcg(image);
			}

			if (image.atm != null)
			{
				// Drops the atm data and zeroes its companion count atn so the two stay
				// consistent.
				image.atm = null;
				image.atn = 0;
			}
		}

		private static void SetComponentPrecision(Image image, J2kImageComponentPrecision[] precisions)
		{
			for (int i = 0; i < image.atj; i++)
			{
				int index;

				// Components beyond the array reuse its last entry, e.g. with two entries and four
				// components, components 2 and 3 take entry 1.
				if (i < precisions.Length)
				{
					index = i;
				}
				else
				{
					index = precisions.Length - 1;
				}

				uint precision = (uint)precisions[index].Precision;

				// A precision of 0 keeps the component's own asx value. Modes other than Clip and
				// Scale leave the component unchanged.
				if (precision == 0)
				{
					precision = image.atl[i].asx;
				}

				switch (precisions[index].Mode)
				{
				case J2kPrecisionMode.Clip:
					kl.hco(image.atl[i], precision);
					break;

				case J2kPrecisionMode.Scale:
					kl.hcp(image.atl[i], precision);
					break;
				}
			}
		}

		private void CheckObjectState()
		{
			if (disposed)
			{
				throw new ObjectDisposedException("J2kImage");
			}
		}

		private void Initialize(Stream stream, J2kOpenOptions openOptions)
		{
			this.stream = stream;
			this.openOptions = openOptions;
			// The header decoder always uses one thread; the thread count from the decoding
			// options applies only to the per-call decoders.
			wrapper = new OpenJpegCodecWrapper(stream, openOptions, 1);
		}

		private void InitializeComponentInfos()
		{
			J2kImageComponentInfo[] infos = new J2kImageComponentInfo[wrapper.Image.atl.Length];

			for (int i = 0; i < infos.Length; i++)
			{
				ko info = new ko(wrapper.Image.atl[i]);
				infos[i] = new J2kImageComponentInfo(info);
			}

			componentInfos = new ReadOnlyCollection<J2kImageComponentInfo>(infos);
		}
	}
}
