/*
 * Blends source pixels, or one repeated packed source color, into a destination buffer in place
 * under a per-pixel byte mask. It uses a two-branch per-channel formula different from the one in
 * ActionScope. The overloads cover packed ARGB ints, four-byte R, G, B, A records, opaque
 * three-byte R, G, B destinations and opaque one-byte gray destinations. A pixel is skipped when
 * its mask byte is zero; otherwise its source alpha is scaled when the mask byte is below 255, and
 * the pixel is skipped if that alpha is zero. No state is kept between calls.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// If Sc*Da + Dc*Sa is at least Sa*Da, a channel becomes (Sa*Da + Sc*(255 - Da) + Dc*(255 - Sa)
	/// + 255) &gt;&gt; 8. Otherwise it becomes Dc*Sa divided by 255 - (Sc &lt;&lt; 8)/Sa, plus the
	/// same complement terms rounded and shifted on their own.
	/// </summary>
	internal class ConditionOptions : VectorInvoker
	{
		#region CTOR

		public ConditionOptions()
		{
		}

		#endregion CTOR

		/// <summary>
		/// Blends variableCache packed ARGB ints from dataHeader at pathToken onto previousName at
		/// idInstance, with one mask byte per pixel from reasonCount at parentAddress. A count of
		/// zero or less changes nothing.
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
				if (reasonCount[parentAddress + i] != 0)
				{
					alphaSource = (byte)((dataHeader[pathToken + i] >> 24) & 0xFF);
					redSource = (byte)((dataHeader[pathToken + i] >> 16) & 0xFF);
					greenSource = (byte)((dataHeader[pathToken + i] >> 8) & 0xFF);
					blueSource = (byte)(dataHeader[pathToken + i] & 0xFF);

					// A partial mask scales alpha with round-up. For example, alpha 200 under mask
					// 100 gives (20000 + 255) >> 8 = 79.
					if (reasonCount[parentAddress + i] < 0xFF)
					{
						alphaSource = (byte)(((alphaSource * reasonCount[parentAddress + i]) + 0xFF) >> 8);
					}

					// Besides skipping invisible pixels, this check keeps the second branch below
					// from dividing by a zero alphaSource.
					if (alphaSource != 0)
					{
						alphaResult = (byte)((previousName[idInstance + i] >> 24) & 0xFF);
						redResult = (byte)((previousName[idInstance + i] >> 16) & 0xFF);
						greenResult = (byte)((previousName[idInstance + i] >> 8) & 0xFF);
						blueResult = (byte)(previousName[idInstance + i] & 0xFF);

						// Complement weights for the uncovered part of each layer, each in 0..255.
						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int redMultAmountSourceAlpha = redResult * alphaSource;
						int greenMultAmountSourceAlpha = greenResult * alphaSource;
						int blueMultAmountSourceAlpha = blueResult * alphaSource;
						int redMultCompliment = redSource * alphaResult;
						int greenMultCompliment = greenSource * alphaResult;
						int blueMultCompliment = blueSource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						// The second branch runs only when Sc*Da + Dc*Sa < Sa*Da, which forces Sc
						// < Sa. Then (Sc << 8)/Sa is at most 254 and the divisor is at least 1.
						// For example, Sa 255 and Sc 254 give 65024/255 = 254, so the divisor is
						// 1.
						redResult = (byte)((redMultCompliment + redMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(redMultAmountSourceAlpha / (0xFF - (redSource << 8) / alphaSource) + (((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						// With both alphas at 255, Sc 128 and Dc 128 give 65280 >= 65025, so the
						// channel is (65025 + 255) >> 8 = 255. Sc 64 and Dc 100 give 41820 <
						// 65025, a divisor of 255 - 64 = 191, and 25500 / 191 = 133.
						greenResult = (byte)((greenMultCompliment + greenMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(greenMultAmountSourceAlpha / (0xFF - (greenSource << 8) / alphaSource) + (((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						blueResult = (byte)((blueMultCompliment + blueMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(blueMultAmountSourceAlpha / (0xFF - (blueSource << 8) / alphaSource) + (((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						// Rounded alpha union: Sa 64 over Da 255 gives 64 + 255 - ((16320 + 255)
						// >> 8) = 255.
						alphaResult = (byte)(alphaSource + alphaResult - ((alphaSource * alphaResult + 0xFF) >> 8));

						// Non-overlapping fields, so the sum packs A, R, G, B like an OR; alpha
						// above 127 yields a negative int.
						previousName[idInstance + i] = ((alphaResult << 24) + (redResult << 16) + (greenResult << 8) + blueResult);
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB color, dataHeader, for every pixel; pathToken is the
		/// mask array and reasonCount is its offset.
		/// </summary>
		internal override void CloseDevice(int[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
		{
			byte alphaResult;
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
					// All four channels are unpacked again for each pixel. Only alpha must be,
					// since the mask scaling overwrites it.
					alphaSource = (byte)((dataHeader >> 24) & 0xFF);

					redSource = (byte)((dataHeader >> 16) & 0xFF);
					greenSource = (byte)((dataHeader >> 8) & 0xFF);
					blueSource = (byte)(dataHeader & 0xFF);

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

						redResult = (byte)((redMultCompliment + redMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(redMultAmountSourceAlpha / (0xFF - (redSource << 8) / alphaSource) + (((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						greenResult = (byte)((greenMultCompliment + greenMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(greenMultAmountSourceAlpha / (0xFF - (greenSource << 8) / alphaSource) + (((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						blueResult = (byte)((blueMultCompliment + blueMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(blueMultAmountSourceAlpha / (0xFF - (blueSource << 8) / alphaSource) + (((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						alphaResult = (byte)(alphaSource + alphaResult - ((alphaSource * alphaResult + 0xFF) >> 8));

						previousName[idInstance + i] = ((alphaResult << 24) + (redResult << 16) + (greenResult << 8) + blueResult);
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A records in both buffers, with pixel i at offset + 4*i and one mask
		/// byte per pixel at parentAddress + i.
		/// </summary>
		internal override void CloseDevice(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
		{
			byte alphaResult;
			byte blueResult;
			byte greenResult;
			byte redResult;
			byte alphaSource;

			byte redSource;
			byte greenSource;
			byte blueSource;

			for (int i = 0; i < variableCache; i++)
			{
				if (reasonCount[parentAddress + i] != 0)
				{
					// Red is at the lowest address and alpha at the highest in this layout.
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

						redResult = (byte)((redMultCompliment + redMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(redMultAmountSourceAlpha / (0xFF - (redSource << 8) / alphaSource) + (((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						greenResult = (byte)((greenMultCompliment + greenMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(greenMultAmountSourceAlpha / (0xFF - (greenSource << 8) / alphaSource) + (((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						blueResult = (byte)((blueMultCompliment + blueMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(blueMultAmountSourceAlpha / (0xFF - (blueSource << 8) / alphaSource) + (((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						alphaResult = (byte)(alphaSource + alphaResult - ((alphaSource * alphaResult + 0xFF) >> 8));

						// All four bytes are stored back, alpha included.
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

			byte redSource;
			byte greenSource;
			byte blueSource;

			for (int i = 0; i < variableCache; i++)
			{
				if (pathToken[reasonCount + i] != 0)
				{
					alphaSource = (byte)((dataHeader >> 24) & 0xFF);

					redSource = (byte)((dataHeader >> 16) & 0xFF);
					greenSource = (byte)((dataHeader >> 8) & 0xFF);
					blueSource = (byte)(dataHeader & 0xFF);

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

						redResult = (byte)((redMultCompliment + redMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(redMultAmountSourceAlpha / (0xFF - (redSource << 8) / alphaSource) + (((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						greenResult = (byte)((greenMultCompliment + greenMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(greenMultAmountSourceAlpha / (0xFF - (greenSource << 8) / alphaSource) + (((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						blueResult = (byte)((blueMultCompliment + blueMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(blueMultAmountSourceAlpha / (0xFF - (blueSource << 8) / alphaSource) + (((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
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
		/// Four-byte R, G, B, A source onto a three-byte R, G, B destination at idInstance + 3*i.
		/// Destination alpha is held at 255 and never stored.
		/// </summary>
		internal override void OpenToolbar(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
		{
			byte alphaResult = 255;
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
						redResult = previousName[idInstance + 3 * i];
						greenResult = previousName[idInstance + 3 * i + 1];
						blueResult = previousName[idInstance + 3 * i + 2];

						// With Da at 255 this is 0, so the first branch reduces to (255*Sa +
						// Dc*(255 - Sa) + 255) >> 8, which peaks at 65280 >> 8 = 255 and so fits a
						// byte.
						byte oneMinusSAlpha = (byte)(0xFF - alphaResult);
						byte oneMinusAmountDivideByAlpha = (byte)(0xFF - alphaSource);

						int redMultAmountSourceAlpha = redResult * alphaSource;
						int greenMultAmountSourceAlpha = greenResult * alphaSource;
						int blueMultAmountSourceAlpha = blueResult * alphaSource;
						int redMultCompliment = redSource * alphaResult;
						int greenMultCompliment = greenSource * alphaResult;
						int blueMultCompliment = blueSource * alphaResult;
						int alphaMult = alphaSource * alphaResult;

						// Red's first branch carries an extra pair of parentheses, but the value
						// is the same, since the conditional operator binds more loosely than >>
						// in the green and blue forms.
						redResult = (byte)((redMultCompliment + redMultAmountSourceAlpha >= alphaMult) ?
							((alphaMult + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8) :
							(redMultAmountSourceAlpha / (0xFF - (redSource << 8) / alphaSource) + (((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						greenResult = (byte)((greenMultCompliment + greenMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(greenMultAmountSourceAlpha / (0xFF - (greenSource << 8) / alphaSource) + (((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						blueResult = (byte)((blueMultCompliment + blueMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(blueMultAmountSourceAlpha / (0xFF - (blueSource << 8) / alphaSource) + (((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));

						previousName[idInstance + 3 * i] = redResult;
						previousName[idInstance + 3 * i + 1] = greenResult;
						previousName[idInstance + 3 * i + 2] = blueResult;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte R, G, B destination with one packed ARGB color. A partial mask here scales
		/// only alpha, unlike the matching ActionScope overload, which scales every channel.
		/// </summary>
		internal override void OpenToolbar(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
		{
			byte alphaResult = 255;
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
					alphaSource = (byte)((dataHeader >> 24) & 0xFF);

					redSource = (byte)((dataHeader >> 16) & 0xFF);
					greenSource = (byte)((dataHeader >> 8) & 0xFF);
					blueSource = (byte)(dataHeader & 0xFF);

					if (pathToken[reasonCount + i] < 0xFF)
					{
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

						redResult = (byte)((redMultCompliment + redMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(redMultAmountSourceAlpha / (0xFF - (redSource << 8) / alphaSource) + (((redSource * oneMinusSAlpha) + (redResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						greenResult = (byte)((greenMultCompliment + greenMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(greenMultAmountSourceAlpha / (0xFF - (greenSource << 8) / alphaSource) + (((greenSource * oneMinusSAlpha) + (greenResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));
						blueResult = (byte)((blueMultCompliment + blueMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(blueMultAmountSourceAlpha / (0xFF - (blueSource << 8) / alphaSource) + (((blueSource * oneMinusSAlpha) + (blueResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));

						previousName[idInstance + 3 * i] = redResult;
						previousName[idInstance + 3 * i + 1] = greenResult;
						previousName[idInstance + 3 * i + 2] = blueResult;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte gray, alpha source at pathToken + 2*i onto a one-byte gray destination at
		/// idInstance + i, with destination alpha held at 255.
		/// </summary>
		internal override void OrderToolbar(byte[] previousName, int idInstance, int variableCache, byte[] dataHeader, int pathToken, byte[] reasonCount, int parentAddress)
		{
			byte alphaResult = 255;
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

						// Since Da is 255, the first branch is at most 255*Sa + 255*(255 - Sa) +
						// 255 = 65280, so its shift stays within a byte.
						grayResult = (byte)((grayMultCompliment + grayMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(grayMultAmountSourceAlpha / (0xFF - (graySource << 8) / alphaSource) + (((graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));

						previousName[idInstance + i] = grayResult;
					}
				}
			}
		}

		/// <summary>
		/// One-byte gray destination with one packed source: the low byte is gray, the next byte is
		/// alpha, and the upper bits are ignored.
		/// </summary>
		internal override void OrderToolbar(byte[] previousName, int idInstance, int variableCache, int dataHeader, byte[] pathToken, int reasonCount)
		{
			byte alphaResult = 255;
			byte grayResult;
			byte alphaSource;

			for (int i = 0; i < variableCache; i++)
			{
				if (pathToken[reasonCount + i] != 0)
				{
					// Alpha is reloaded for each pixel because a partial mask overwrites it below.
					alphaSource = (byte)((dataHeader >> 8) & 0xFF);
					byte graySource = (byte)(dataHeader & 0xFF);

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

						grayResult = (byte)((grayMultCompliment + grayMultAmountSourceAlpha >= alphaMult) ?
							(alphaMult + (graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8 :
							(grayMultAmountSourceAlpha / (0xFF - (graySource << 8) / alphaSource) + (((graySource * oneMinusSAlpha) + (grayResult * oneMinusAmountDivideByAlpha) + 0xFF) >> 8)));

						previousName[idInstance + i] = grayResult;
					}
				}
			}
		}
	}
}
