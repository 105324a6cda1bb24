/*
 * Encodes an Image to a stream in four stages: it picks a J2k or Jp2 encoder, builds and checks
 * compression parameters from the options, sets up the encoder, then starts, encodes and ends the
 * compression through a buffered wrapper of the output. A failure at any stage throws a
 * J2kException naming that stage. The parameter helpers run in a fixed order, and the final
 * verification can fill in a default quality layer.
 */
namespace BitMiracle.Jpeg2k
{
	using System.IO;

	internal class OpenJpegEncoder
	{
	    private static readonly J2kLogger Log = new J2kLogger("J2kProducer");

		public void Encode(Image image, Stream output, J2kEncodingOptions options)
		{
			using (am encoder = GetEncoder(options.Codec))
			{
				encoder.amk(new au.lt(InfoHandler), null);
				encoder.aml(new au.lt(WarningHandler), null);
				encoder.amm(new au.lt(ErrorHandler), null);

				CompressionParameters encodingParams = GetEncoderParams(image, options);
				if (!encoder.anb(encodingParams, image))
				{
					throw new J2kException("Can not encode the image data. Failed to setup encoder.");
				}

				// The buffer is disposed before the encoder, and the three calls must run as
				// start, encode and then end.
				using (CodecStream buffered = new CodecStream(new WrappedStream(output), WrappedStream.BufferSize, false))
				{
					if (!encoder.anc(image, buffered))
					{
						throw new J2kException("Can not encode the image data. Failed to start compression.");
					}

					if (!encoder.anf(buffered))
					{
						throw new J2kException("Can not encode the image data. Failed to encode.");
					}

					if (!encoder.ane(buffered))
					{
						throw new J2kException("Can not encode the image data. Failed to end compression.");
					}
				}
			}
		}

		private static am GetEncoder(J2kCodec codec)
		{
			// Only the default codec value (J2k) and Jp2 are accepted.
			if (codec == default(J2kCodec))
			{
				return am.ana(CodecFormat.J2k);
			}

			if (codec == J2kCodec.Jp2)
			{
				return am.ana(CodecFormat.Jp2);
			}

			throw new J2kException("Can not encode the image data. Unsupported output codec.");
		}

		private static CompressionParameters GetEncoderParams(Image image, J2kEncodingOptions options)
		{
			CompressionParameters result = new CompressionParameters();
			// Set to 1 for images with three or more components and 0 otherwise, e.g. RGB gives 1
			// and a single gray component gives 0.
			result.aqw =  ((image.atj < 3)? ((char)0): ((char)1));
			result.apr = ((ProgressionOrder)options.ProgressionOrder);
			result.apx = options.ResolutionLevelCount;
			result.apy = options.InitialCodeBlockWidth;
			result.apz = options.InitialCodeBlockHeight;
			result.app = "Created by Jpeg2000.Net library";

			SetInitialPrecintSizes(result, options);
			SetCompressionQuality(result, options);
			SetTilingOptions(result, options);
			VerifyEncodingParams(result);

			return result;
		}

		private static void SetInitialPrecintSizes(CompressionParameters encodingParams, J2kEncodingOptions options)
		{
			if (options.InitialPrecintSizes == null)
			{
				return;
			}

			// Sizes come as width and height pairs, so an odd count is rejected.
			if ((options.InitialPrecintSizes.Length % 2) != 0)
			{
				string message = "Can not encode the image data. InitialPrecintSizes array must contain even number of items.";
				throw new J2kException(message);
			}

			int[] initialPrecintSizes = options.InitialPrecintSizes;
			int index = 0;

			// For example, {256, 256, 128, 128} fills aqf[0]=256, aqg[0]=256, aqf[1]=128 and
			// aqg[1]=128, sets aqe to 2 and sets bit 1 in apq.
			for (int i = 0; i < initialPrecintSizes.Length; )
			{
				encodingParams.aqf[index] = initialPrecintSizes[i++];
				encodingParams.aqg[index] = initialPrecintSizes[i++];
				encodingParams.apq |= 1;
				index++;
			}

			encodingParams.aqe = initialPrecintSizes.Length / 2;
		}

		private static void SetCompressionQuality(CompressionParameters encodingParams, J2kEncodingOptions options)
		{
			// The default mode restarts the count at zero, stores the values in apv and sets apl.
			// FixedQuality appends to apw from the current apu and sets apn. Any other mode
			// throws.
			if (options.QualityMode == default(J2kQualityMode))
			{
				encodingParams.apu = 0;

				foreach (float quality in options.QualityValues)
				{
					encodingParams.apv[encodingParams.apu] = quality;
					encodingParams.apu++;
				}

				encodingParams.apl = 1;
				return;
			}

			if (options.QualityMode == J2kQualityMode.FixedQuality)
			{
				foreach (float quality2 in options.QualityValues)
				{
					encodingParams.apw[encodingParams.apu] = quality2;
					encodingParams.apu++;
				}

				encodingParams.apn = 1;
				return;
			}

			string message = "Can not encode the image data. Unsupported quality mode.";
			throw new J2kException(message);
		}

		private static void SetTilingOptions(CompressionParameters encodingParams, J2kEncodingOptions options)
		{
			if (!options.ProduceTiledImage)
			{
				return;
			}

			// Tiling places the tile origin at zero, which passes the offset check in
			// VerifyEncodingParams.
			encodingParams.aph = 0;
			encodingParams.api = 0;
			encodingParams.apg = true;
			encodingParams.apj = options.TileWidth;
			encodingParams.apk = options.TileHeight;
		}

		private static void VerifyEncodingParams(CompressionParameters encodingParams)
		{
			if (encodingParams.apl != 0 || encodingParams.apm != 0 || encodingParams.apn != 0)
			{
				// When any flag is set, the XOR of the three flags must be true; e.g. apl and apn
				// both set give false and the call throws.
				bool exclusive = (encodingParams.apl != 0) ^ (encodingParams.apm != 0) ^ (encodingParams.apn != 0);

				if (!exclusive)
				{
					throw new J2kException("Can not encode the image data. Invalid parameters.");
				}
			}

			// An empty quality list becomes a single apv entry of 0 with apl set.
			if (encodingParams.apu == 0)
			{
				encodingParams.apv[0] = 0f;
				encodingParams.apu++;
				encodingParams.apl = 1;
			}

			// The tile offset may not exceed the image offset on either axis.
			if (encodingParams.aph > encodingParams.aql || encodingParams.api > encodingParams.aqm)
			{
				var args = new object[]
				{
					encodingParams.aph,
					encodingParams.api,
					encodingParams.aql,
					encodingParams.aqm
				};

				Log.Error("Wrong tile offset value. Tile offset {tileOffsetX}, {tileOffsetY}. Image offset {imageOffsetX}, {imageOffsetY}", args);
				throw new J2kException( "Can not encode the image data. Invalid parameters.");
			}

			for (uint i = 0; i < encodingParams.apt; i++)
			{
				// An unknown progression order is logged but does not stop encoding.
				if (encodingParams.aps[i].avc == ProgressionOrder.Unknown)
				{
					Log.Error("Unrecognized progression order {Order}", (int)encodingParams.aps[i].avc);
				}
			}
		}

		private void ErrorHandler(string message, object clientData)
		{
		    Log.Error(message);
		}

		private void WarningHandler(string message, object clientData)
		{
		    Log.Warning(message);
		}

		private void InfoHandler(string message, object clientData)
		{
		    Log.Info(message);
		}
	}
}
