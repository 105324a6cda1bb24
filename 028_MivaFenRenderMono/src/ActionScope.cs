/*
 * Blends a run of source pixels, or one packed source color repeated for every pixel, into a
 * destination buffer in place, one pixel at a time, under a per-pixel byte mask. Each overload
 * handles one storage layout: packed 32-bit ints with alpha in the top byte, four-byte R, G, B, A
 * records, three-byte R, G, B records held opaque, one-byte gray held opaque, and two-byte gray,
 * alpha records. Every overload follows the same steps. It skips a pixel whose mask byte is zero,
 * scales source alpha by a partial mask byte, and skips the pixel if that alpha is zero. It then
 * applies a two-branch per-channel formula, chosen by comparing Sc*Da + Dc*Sa with Sa*Da. No state
 * is shared between calls, so the overloads may be called in any order.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// The overloads share one blend formula and keep no fields, so one instance can serve any
	/// number of calls. They differ in buffer layout, in whether the source is an array or one
	/// packed color, and in whether destination alpha is read or fixed at 255.
	/// </summary>
	internal class ActionScope : VectorInvoker
	{
		#region CTOR

		public ActionScope()
		{
		}

		#endregion CTOR

		/// <summary>
		/// Blends variableCache packed ARGB ints from dataHeader, starting at pathToken, onto
		/// previousName, starting at idInstance. One mask byte per pixel is read from reasonCount
		/// at parentAddress. A count of zero or less leaves the buffer untouched, and an index past
		/// the end of any array throws.
		/// </summary>
		internal override void CloseDevice(int[] previousName, int idInstance, int variableCache, int[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
		{
			byte alphaResult;
			byte blueResult;
			byte greenResult;
			byte redResult;
			byte alphaSource;
			byte blueSource;
			byte greenSource;
			byte redSource;

			for (int i = 0; i < variableCache; i++)
			{
				// A zero mask byte leaves this destination pixel exactly as it was.
				if (reasonCount[parentAddress + i] != 0)
				{
					// Masking with 0xFF after the shift gives the right alpha even when the int is
					// negative because its top bit is set.
					alphaSource = (byte)((dataHeader[pathToken + i] >> 24) & 0xFF);
					redSource = (byte)((dataHeader[pathToken + i] >> 16) & 0xFF);
					greenSource = (byte)((dataHeader[pathToken + i] >> 8) & 0xFF);
					blueSource = (byte)(dataHeader[pathToken + i] & 0xFF);

					// A mask byte of 255 keeps source alpha as is; a smaller one scales it with
					// round-up. For example, alpha 255 under mask 128 gives (32640 + 255) >> 8 =
					// 128.
					if (reasonCount[parentAddress + i] < 0xFF)
					{
						alphaSource = (byte)(((alphaSource * reasonCount[parentAddress + i]) + 0xFF) >> 8);
					}

					// After scaling, alpha is zero only when the source alpha was zero, because
					// a*m + 255 reaches 256 once a and m are both at least 1. Such pixels are
					// skipped.
					if (alphaSource != 0)
					{
						alphaResult = (byte)((previousName[idInstance + i] >> 24) & 0xFF);
						redResult = (byte)((previousName[idInstance + i] >> 16) & 0xFF);
						greenResult = (byte)((previousName[idInstance + i] >> 8) & 0xFF);
						blueResult = (byte)(previousName[idInstance + i] & 0xFF);

						// These complements weight the part of each layer that the other layer
						// leaves uncovered. Both stay in 0..255 because both alphas are bytes.
						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						// Each product is at most 255*255 = 65025, so none of these int terms can
						// overflow.
						int redMultAmountSourceAlpha = redResult * alphaSource;
						int greenMultAmountSourceAlpha = greenResult * alphaSource;
						int blueMultAmountSourceAlpha = blueResult * alphaSource;
						int redMultCompliment = redSource * alphaResult;
						int greenMultCompliment = greenSource * alphaResult;
						int blueMultCompliment = blueSource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						// If Sc*Da + Dc*Sa does not exceed Sa*Da, or Sc is zero so that the
						// division would fail, the channel keeps only Sc*(255 - Da) + Dc*(255 -
						// Sa). Otherwise the sum also gets Sa*(Sc*Da + Dc*Sa - Sa*Da)/Sc plus 255
						// for rounding, and Math.Min caps it at 0xFFFF so its >> 8 is at most 255.
						// Green and blue repeat this expression.
						redResult = (byte)(((redSource == 0 || redMultCompliment + redMultAmountSourceAlpha <= alphaMult) ?
							((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (redMultCompliment + redMultAmountSourceAlpha - alphaMult) / redSource + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						greenResult = (byte)(((greenSource == 0 || greenMultCompliment + greenMultAmountSourceAlpha <= alphaMult) ?
							((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (greenMultCompliment + greenMultAmountSourceAlpha - alphaMult) / greenSource + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						blueResult = (byte)(((blueSource == 0 || blueMultCompliment + blueMultAmountSourceAlpha <= alphaMult) ?
							((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (blueMultCompliment + blueMultAmountSourceAlpha - alphaMult) / blueSource + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						// Output alpha is Sa + Da - Sa*Da/255, with the product rounded. For
						// example, Sa 128 over Da 128 gives 128 + 128 - ((16384 + 255) >> 8) =
						// 192.
						alphaResult = (byte)(alphaSource + alphaResult - ((alphaSource * alphaResult + 0xFF) >> 8));

						// The shifted fields do not overlap, so adding them is the same as OR-ing
						// them. Alpha above 127 stores a negative int, which the unpacking masks
						// handle on the next read.
						previousName[idInstance + i] = ((alphaResult << 24) + (redResult << 16) + (greenResult << 8) + blueResult);
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but dataHeader is one packed ARGB color used for every pixel. Here pathToken
		/// is the mask array and reasonCount is the offset into it.
		/// </summary>
		internal override void CloseDevice(int[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
		{
			byte alphaResult;
			byte blueResult;
			byte greenResult;
			byte redResult;
			byte alphaSource;

			// The color channels are the same for every pixel, so they are unpacked once before
			// the loop.
			byte redSource = (byte)((dataHeader >> 16) & 0xFF);
			byte greenSource = (byte)((dataHeader >> 8) & 0xFF);
			byte blueSource = (byte)(dataHeader & 0xFF);

			for (int i = 0; i < variableCache; i++)
			{
				if (pathToken[reasonCount + i] != 0)
				{
					// Alpha is reloaded for each pixel because the mask scaling below overwrites
					// it. Hoisting it out of the loop would carry one pixel's scaled alpha into
					// the next.
					alphaSource = (byte)((dataHeader >> 24) & 0xFF);

					if (pathToken[reasonCount + i] < 0xFF)
					{
						alphaSource = (byte)(((alphaSource * pathToken[reasonCount + i]) + 0xFF) >> 8);
					}

					if (alphaSource != 0)
					{
						alphaResult = (byte)((previousName[idInstance + i] >> 24) & 0xFF);
						redResult = (byte)((previousName[idInstance + i] >> 16) & 0xFF);
						greenResult = (byte)((previousName[idInstance + i] >> 8) & 0xFF);
						blueResult = (byte)(previousName[idInstance + i] & 0xFF);

						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int redMultAmountSourceAlpha = redResult * alphaSource;
						int greenMultAmountSourceAlpha = greenResult * alphaSource;
						int blueMultAmountSourceAlpha = blueResult * alphaSource;
						int redMultCompliment = redSource * alphaResult;
						int greenMultCompliment = greenSource * alphaResult;
						int blueMultCompliment = blueSource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						redResult = (byte)(((redSource == 0 || redMultCompliment + redMultAmountSourceAlpha <= alphaMult) ?
							((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (redMultCompliment + redMultAmountSourceAlpha - alphaMult) / redSource + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						greenResult = (byte)(((greenSource == 0 || greenMultCompliment + greenMultAmountSourceAlpha <= alphaMult) ?
							((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (greenMultCompliment + greenMultAmountSourceAlpha - alphaMult) / greenSource + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						blueResult = (byte)(((blueSource == 0 || blueMultCompliment + blueMultAmountSourceAlpha <= alphaMult) ?
							((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (blueMultCompliment + blueMultAmountSourceAlpha - alphaMult) / blueSource + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						alphaResult = (byte)(alphaSource + alphaResult - ((alphaSource * alphaResult + 0xFF) >> 8));

						previousName[idInstance + i] = ((alphaResult << 24) + (redResult << 16) + (greenResult << 8) + blueResult);
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form: source and destination each store a pixel as four bytes R, G, B, A, so
		/// pixel i starts at offset + 4*i. The mask still has one byte per pixel, at parentAddress
		/// + i.
		/// </summary>
		internal override void CloseDevice(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
		{
			byte alphaResult;
			byte blueResult;
			byte greenResult;
			byte redResult;
			byte alphaSource;
			byte blueSource;
			byte greenSource;
			byte redSource;

			for (int i = 0; i < variableCache; i++)
			{
				if (reasonCount[parentAddress + i] != 0)
				{
					// In this layout red comes first and alpha last, unlike the packed int form,
					// where alpha is the top byte.
					redSource = dataHeader[pathToken + 4 * i];
					greenSource = dataHeader[pathToken + 4 * i + 1];
					blueSource = dataHeader[pathToken + 4 * i + 2];
					alphaSource = dataHeader[pathToken + 4 * i + 3];

					if (reasonCount[parentAddress + i] < 0xFF)
					{
						alphaSource = (byte)(((alphaSource * reasonCount[parentAddress + i]) + 0xFF) >> 8);
					}

					if (alphaSource != 0)
					{
						redResult = previousName[idInstance + 4 * i];
						greenResult = previousName[idInstance + 4 * i + 1];
						blueResult = previousName[idInstance + 4 * i + 2];
						alphaResult = previousName[idInstance + 4 * i + 3];

						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int redMultAmountSourceAlpha = redResult * alphaSource;
						int greenMultAmountSourceAlpha = greenResult * alphaSource;
						int blueMultAmountSourceAlpha = blueResult * alphaSource;
						int redMultCompliment = redSource * alphaResult;
						int greenMultCompliment = greenSource * alphaResult;
						int blueMultCompliment = blueSource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						redResult = (byte)(((redSource == 0 || redMultCompliment + redMultAmountSourceAlpha <= alphaMult) ?
							((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (redMultCompliment + redMultAmountSourceAlpha - alphaMult) / redSource + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						greenResult = (byte)(((greenSource == 0 || greenMultCompliment + greenMultAmountSourceAlpha <= alphaMult) ?
							((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (greenMultCompliment + greenMultAmountSourceAlpha - alphaMult) / greenSource + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						blueResult = (byte)(((blueSource == 0 || blueMultCompliment + blueMultAmountSourceAlpha <= alphaMult) ?
							((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (blueMultCompliment + blueMultAmountSourceAlpha - alphaMult) / blueSource + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						alphaResult = (byte)(alphaSource + alphaResult - ((alphaSource * alphaResult + 0xFF) >> 8));

						// All four bytes are written back, including the updated alpha.
						previousName[idInstance + 4 * i] = redResult;
						previousName[idInstance + 4 * i + 1] = greenResult;
						previousName[idInstance + 4 * i + 2] = blueResult;
						previousName[idInstance + 4 * i + 3] = alphaResult;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A destination blended with one packed ARGB color; pathToken is the
		/// mask array and reasonCount is its offset.
		/// </summary>
		internal override void CloseDevice(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
		{
			byte alphaResult;
			byte blueResult;
			byte greenResult;
			byte redResult;
			byte alphaSource;

			// Color is unpacked once, while alpha is reloaded inside the loop because the mask
			// scaling overwrites it for each pixel.
			byte redSource = (byte)((dataHeader >> 16) & 0xFF);
			byte greenSource = (byte)((dataHeader >> 8) & 0xFF);
			byte blueSource = (byte)(dataHeader & 0xFF);

			for (int i = 0; i < variableCache; i++)
			{
				if (pathToken[reasonCount + i] != 0)
				{
					alphaSource = (byte)((dataHeader >> 24) & 0xFF);

					if (pathToken[reasonCount + i] < 0xFF)
					{
						alphaSource = (byte)(((alphaSource * pathToken[reasonCount + i]) + 0xFF) >> 8);
					}

					if (alphaSource != 0)
					{
						redResult = previousName[idInstance + 4 * i];
						greenResult = previousName[idInstance + 4 * i + 1];
						blueResult = previousName[idInstance + 4 * i + 2];
						alphaResult = previousName[idInstance + 4 * i + 3];

						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int redMultAmountSourceAlpha = redResult * alphaSource;
						int greenMultAmountSourceAlpha = greenResult * alphaSource;
						int blueMultAmountSourceAlpha = blueResult * alphaSource;
						int redMultCompliment = redSource * alphaResult;
						int greenMultCompliment = greenSource * alphaResult;
						int blueMultCompliment = blueSource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						redResult = (byte)(((redSource == 0 || redMultCompliment + redMultAmountSourceAlpha <= alphaMult) ?
							((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (redMultCompliment + redMultAmountSourceAlpha - alphaMult) / redSource + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						greenResult = (byte)(((greenSource == 0 || greenMultCompliment + greenMultAmountSourceAlpha <= alphaMult) ?
							((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (greenMultCompliment + greenMultAmountSourceAlpha - alphaMult) / greenSource + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						blueResult = (byte)(((blueSource == 0 || blueMultCompliment + blueMultAmountSourceAlpha <= alphaMult) ?
							((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (blueMultCompliment + blueMultAmountSourceAlpha - alphaMult) / blueSource + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						alphaResult = (byte)(alphaSource + alphaResult - ((alphaSource * alphaResult + 0xFF) >> 8));

						previousName[idInstance + 4 * i] = redResult;
						previousName[idInstance + 4 * i + 1] = greenResult;
						previousName[idInstance + 4 * i + 2] = blueResult;
						previousName[idInstance + 4 * i + 3] = alphaResult;
					}
				}
			}
		}

		/// <summary>
		/// Blends four-byte R, G, B, A source records onto a three-byte R, G, B destination. No
		/// destination alpha is stored, so Da is held at 255 for every pixel and no alpha is
		/// written back.
		/// </summary>
		internal override void OpenToolbar(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
		{
			// With Da at 255, oneMinusSAlpha is always 0, so the Sc*(255 - Da) terms vanish from
			// both branches.
			byte alphaResult = 0xFF;
			byte blueResult;
			byte greenResult;
			byte redResult;

			byte alphaSource;
			byte blueSource;
			byte greenSource;
			byte redSource;

			for (int i = 0; i < variableCache; i++)
			{
				if (reasonCount[parentAddress + i] != 0)
				{
					redSource = dataHeader[pathToken + 4 * i];
					greenSource = dataHeader[pathToken + 4 * i + 1];
					blueSource = dataHeader[pathToken + 4 * i + 2];
					alphaSource = dataHeader[pathToken + 4 * i + 3];

					if (reasonCount[parentAddress + i] < 0xFF)
					{
						alphaSource = (byte)(((alphaSource * reasonCount[parentAddress + i]) + 0xFF) >> 8);
					}

					if (alphaSource != 0)
					{
						// Destination pixel i starts at idInstance + 3*i, while the source still
						// steps by 4 per pixel.
						redResult = previousName[idInstance + 3 * i];
						greenResult = previousName[idInstance + 3 * i + 1];
						blueResult = previousName[idInstance + 3 * i + 2];

						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int redMultAmountSourceAlpha = redResult * alphaSource;
						int greenMultAmountSourceAlpha = greenResult * alphaSource;
						int blueMultAmountSourceAlpha = blueResult * alphaSource;
						int redMultCompliment = redSource * alphaResult;
						int greenMultCompliment = greenSource * alphaResult;
						int blueMultCompliment = blueSource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						// No zero guard or clamp appears here. With Da at 255, a zero Sc leaves
						// Dc*Sa <= 255*Sa, so that case takes the first branch and never divides.
						// The second-branch sum is at most 255*Sa + Dc*(255 - Sa) + 255, which is
						// at most 65280, so >> 8 stays within a byte.
						redResult = (byte)(((redMultCompliment + redMultAmountSourceAlpha <= alphaMult) ?
							((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha)) :
							(alphaSource * (redMultCompliment + redMultAmountSourceAlpha - alphaMult) / redSource + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF)) >>
							8);
						greenResult = (byte)(((greenMultCompliment + greenMultAmountSourceAlpha <= alphaMult) ?
							((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha)) :
							(alphaSource * (greenMultCompliment + greenMultAmountSourceAlpha - alphaMult) / greenSource + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF)) >>
							8);
						blueResult = (byte)(((blueMultCompliment + blueMultAmountSourceAlpha <= alphaMult) ?
							((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha)) :
							(alphaSource * (blueMultCompliment + blueMultAmountSourceAlpha - alphaMult) / blueSource + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF)) >>
							8);

						previousName[idInstance + 3 * i] = redResult;
						previousName[idInstance + 3 * i + 1] = greenResult;
						previousName[idInstance + 3 * i + 2] = blueResult;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte R, G, B destination blended with one packed ARGB color; pathToken is the mask
		/// array and reasonCount is its offset.
		/// </summary>
		internal override void OpenToolbar(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
		{
			byte alphaResult = 0xFF;
			byte blueResult;
			byte greenResult;
			byte redResult;

			byte alphaSource;

			byte redSource;
			byte greenSource;
			byte blueSource;

			for (int i = 0; i < variableCache; i++)
			{
				if (pathToken[reasonCount + i] != 0)
				{
					// All four channels are reloaded for each pixel because a partial mask
					// overwrites each of them below.
					alphaSource = (byte)((dataHeader >> 24) & 0xFF);
					redSource = (byte)((dataHeader >> 16) & 0xFF);
					greenSource = (byte)((dataHeader >> 8) & 0xFF);
					blueSource = (byte)(dataHeader & 0xFF);

					// Unlike the other overloads, a partial mask here scales red, green and blue
					// as well as alpha, each with round-up. For example, red 200 under mask 64
					// gives (12800 + 255) >> 8 = 50.
					if (pathToken[reasonCount + i] < 0xFF)
					{
						redSource = (byte)(((redSource * pathToken[reasonCount + i]) + 0xFF) >> 8);
						greenSource = (byte)(((greenSource * pathToken[reasonCount + i]) + 0xFF) >> 8);
						blueSource = (byte)(((blueSource * pathToken[reasonCount + i]) + 0xFF) >> 8);
						alphaSource = (byte)(((alphaSource * pathToken[reasonCount + i]) + 0xFF) >> 8);
					}

					if (alphaSource != 0)
					{
						redResult = previousName[idInstance + 3 * i];
						greenResult = previousName[idInstance + 3 * i + 1];
						blueResult = previousName[idInstance + 3 * i + 2];

						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int redMultAmountSourceAlpha = redResult * alphaSource;
						int greenMultAmountSourceAlpha = greenResult * alphaSource;
						int blueMultAmountSourceAlpha = blueResult * alphaSource;
						int redMultCompliment = redSource * alphaResult;
						int greenMultCompliment = greenSource * alphaResult;
						int blueMultCompliment = blueSource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						// Scaled channels keep the zero-Sc reasoning intact: a Sc of 0 still
						// passes the first-branch test, so the division never sees zero.
						redResult = (byte)(((redMultCompliment + redMultAmountSourceAlpha <= alphaMult) ?
							((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha)) :
							(alphaSource * (redMultCompliment + redMultAmountSourceAlpha - alphaMult) / redSource + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF)) >>
							8);
						greenResult = (byte)(((greenMultCompliment + greenMultAmountSourceAlpha <= alphaMult) ?
							((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha)) :
							(alphaSource * (greenMultCompliment + greenMultAmountSourceAlpha - alphaMult) / greenSource + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF)) >>
							8);
						blueResult = (byte)(((blueMultCompliment + blueMultAmountSourceAlpha <= alphaMult) ?
							((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha)) :
							(alphaSource * (blueMultCompliment + blueMultAmountSourceAlpha - alphaMult) / blueSource + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF)) >>
							8);

						previousName[idInstance + 3 * i] = redResult;
						previousName[idInstance + 3 * i + 1] = greenResult;
						previousName[idInstance + 3 * i + 2] = blueResult;
					}
				}
			}
		}

		/// <summary>
		/// Blends two-byte gray, alpha source records into a one-byte gray destination held opaque.
		/// Source pixel i is at pathToken + 2*i and destination pixel i is at idInstance + i.
		/// </summary>
		internal override void OrderToolbar(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
		{
			byte alphaResult = 0xFF;
			byte grayResult;
			byte alphaSource;
			byte graySource;

			for (int i = 0; i < variableCache; i++)
			{
				if (reasonCount[parentAddress + i] != 0)
				{
					graySource = dataHeader[pathToken + 2 * i];
					alphaSource = dataHeader[pathToken + 2 * i + 1];

					if (reasonCount[parentAddress + i] < 0xFF)
					{
						alphaSource = (byte)(((alphaSource * reasonCount[parentAddress + i]) + 0xFF) >> 8);
					}

					if (alphaSource != 0)
					{
						grayResult = previousName[idInstance + i];

						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int grayMultAmountSourceAlpha = grayResult * alphaSource;
						int grayMultCompliment = graySource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						// This is the single-channel form of the same formula. With Da fixed at
						// 255, a zero gray source always takes the first branch, and the second
						// branch peaks at 65280, so neither a zero guard nor a cap is needed.
						grayResult = (byte)(((grayMultCompliment + grayMultAmountSourceAlpha <= alphaMult) ?
							((graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha)) :
							(alphaSource * (grayMultCompliment + grayMultAmountSourceAlpha - alphaMult) / graySource + (graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha) + 0xFF)) >>
							8);

						previousName[idInstance + i] = grayResult;
					}
				}
			}
		}

		/// <summary>
		/// One-byte gray destination blended with a single packed source whose low byte is gray and
		/// whose next byte is alpha; the upper 16 bits are ignored.
		/// </summary>
		internal override void OrderToolbar(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
		{
			byte alphaResult = 0xFF;
			byte grayResult;
			byte alphaSource;

			byte amount = (byte)((dataHeader >> 8) & 0xFF);
			byte graySource = (byte)(dataHeader & 0xFF);

			for (int i = 0; i < variableCache; i++)
			{
				if (pathToken[reasonCount + i] != 0)
				{
					// amount is copied in for each pixel because the mask scaling below overwrites
					// alphaSource.
					alphaSource = amount;

					if (pathToken[reasonCount + i] < 0xFF)
					{
						alphaSource = (byte)(((alphaSource * pathToken[reasonCount + i]) + 0xFF) >> 8);
					}

					if (alphaSource != 0)
					{
						grayResult = previousName[idInstance + i];

						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int grayMultAmountSourceAlpha = grayResult * alphaSource;
						int grayMultCompliment = graySource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						grayResult = (byte)(((grayMultCompliment + grayMultAmountSourceAlpha <= alphaMult) ?
							((graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha)) :
							(alphaSource * (grayMultCompliment + grayMultAmountSourceAlpha - alphaMult) / graySource + (graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha) + 0xFF)) >>
							8);

						previousName[idInstance + i] = grayResult;
					}
				}
			}
		}

		/// <summary>
		/// Blends two-byte gray, alpha source records onto a two-byte gray, alpha destination, with
		/// pixel i at offset + 2*i in both buffers. Destination alpha is read and updated.
		/// </summary>
		internal override void BatchBuildTemplate(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
		{
			byte alphaResult;
			byte grayResult;
			byte alphaSource;
			byte graySource;

			for (int i = 0; i < variableCache; i++)
			{
				if (reasonCount[parentAddress + i] != 0)
				{
					graySource = dataHeader[pathToken + 2 * i];
					alphaSource = dataHeader[pathToken + 2 * i + 1];

					if (reasonCount[parentAddress + i] < 0xFF)
					{
						alphaSource = (byte)(((alphaSource * reasonCount[parentAddress + i]) + 0xFF) >> 8);
					}

					if (alphaSource != 0)
					{
						grayResult = previousName[idInstance + 2 * i];
						alphaResult = previousName[idInstance + 2 * i + 1];

						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int grayMultAmountSourceAlpha = grayResult * alphaSource;
						int grayMultCompliment = graySource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						// Da is read from the destination here, so the zero-gray guard and the
						// 0xFFFF cap are kept, as in the four-channel overloads.
						grayResult = (byte)(((graySource == 0 || grayMultCompliment + grayMultAmountSourceAlpha <= alphaMult) ?
							((graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (grayMultCompliment + grayMultAmountSourceAlpha - alphaMult) / graySource + (graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						// A fully opaque source keeps the result opaque. Sa 255 gives 255 + Da -
						// ((255*Da + 255) >> 8), and that shifted term equals Da for any Da in
						// 0..255, so the result is 255.
						alphaResult = (byte)(alphaSource + alphaResult - ((alphaSource * alphaResult + 0xFF) >> 8));

						previousName[idInstance + 2 * i] = grayResult;
						previousName[idInstance + 2 * i + 1] = alphaResult;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte gray, alpha destination blended with one packed source: the low byte is gray,
		/// the next byte is alpha, and the upper bits are ignored. Here pathToken is the mask array
		/// and reasonCount is its offset.
		/// </summary>
		internal override void BatchBuildTemplate(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
		{
			byte alphaResult;
			byte grayResult;
			byte alphaSource;

			byte amount = (byte)((dataHeader >> 8) & 0xFF);
			byte graySource = (byte)(dataHeader & 0xFF);

			for (int i = 0; i < variableCache; i++)
			{
				if (pathToken[reasonCount + i] != 0)
				{
					alphaSource = amount;

					if (pathToken[reasonCount + i] < 0xFF)
					{
						alphaSource = (byte)(((alphaSource * pathToken[reasonCount + i]) + 0xFF) >> 8);
					}

					if (alphaSource != 0)
					{
						grayResult = previousName[idInstance + 2 * i];
						alphaResult = previousName[idInstance + 2 * i + 1];

						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int grayMultAmountSourceAlpha = grayResult * alphaSource;
						int grayMultCompliment = graySource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						grayResult = (byte)(((graySource == 0 || grayMultCompliment + grayMultAmountSourceAlpha <= alphaMult) ?
							((graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha)) :
							System.Math.Min(alphaSource * (grayMultCompliment + grayMultAmountSourceAlpha - alphaMult) / graySource + (graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha) + 0xFF, 0xffff)) >>
							8);
						alphaResult = (byte)(alphaSource + alphaResult - ((alphaSource * alphaResult + 0xFF) >> 8));

						previousName[idInstance + 2 * i] = grayResult;
						previousName[idInstance + 2 * i + 1] = alphaResult;
					}
				}
			}
		}
	}
}
