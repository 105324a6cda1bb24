/*
 * Composites source pixels onto a backdrop in place, one pixel per loop step, using the
 * premultiplied multiply blend Sc·Bc + Sc·(255 − Ba) + Bc·(255 − Sa) in 0–255 fixed point, with
 * alpha combined as Sa + Ba − Sa·Ba/255. Each method reads a per-pixel coverage byte from a mask
 * array at an offset and skips the pixel when the coverage or the coverage-scaled source alpha is
 * zero. The skipped pixel is left exactly as it was. The overloads differ only in pixel layout:
 * packed 32-bit ARGB ints, 4-byte RGBA, 3-byte opaque RGB, 1-byte opaque grey, or 2-byte grey plus
 * alpha. They also differ in whether the source is a per-pixel array or one packed int colour for
 * every pixel. The methods share no state, and each expects its arrays to reach offset + stride ·
 * nodeInstance.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Represents the AddinHelper class.
	/// </summary>
	internal class AddinHelper : AspectService
	{
		/// <summary>
		/// Initializes a new instance of the AddinHelper class.
		/// </summary>
		public AddinHelper()
		{
		}

		/// <summary>
		/// Blends per-pixel packed colours into packed backdrop colours: pixel n uses source
		/// handlerID[nodeID + n], backdrop syncObjectHandle[firstNode + n] and coverage
		/// lastCaption[optionsLength + n]. Each int holds alpha in bits 24–31, then red, green and
		/// blue down to bits 0–7. A nodeInstance of zero or less writes nothing.
		/// </summary>
		internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			unsafe
			{
				// The S1 variables keep the source channels before premultiplication, because the
				// transparent-backdrop branch stores those raw values.
				byte pbAlphaB, pbGreenB, pbRedB, pbBlueB, pbAlphaS, pbRedS,
					psGreenB, psRedB, psBlueB, psAlphaS, psGreenS, psRedS, psBlueS,
					psRedS1, psGreenS1, psBlueS1;
				for (int n = 0; n < nodeInstance; n++)
				{
					// Coverage 0 leaves the backdrop pixel untouched without reading the source or
					// backdrop.
					if (lastCaption[optionsLength + n] != 0)
					{
						// source 
						psAlphaS = (byte)((handlerID[nodeID + n] >> 24) & 0xFF);
						// Shifting a negative int right copies the sign bit, so the & 0xFF is what
						// keeps each extracted byte in 0–255 when alpha is 128 or more.
						psRedS1 = (byte)((handlerID[nodeID + n] >> 16) & 0xFF);
						psGreenS1 = (byte)((handlerID[nodeID + n] >> 8) & 0xFF);
						psBlueS1 = (byte)(handlerID[nodeID + n] & 0xFF);
						// Coverage 255 counts as full and skips the scaling. Below that, alpha
						// becomes (alpha · coverage + 255) >> 8, an approximation of alpha ·
						// coverage / 255. For example, alpha 200 with coverage 128 gives (25600 +
						// 255) >> 8 = 100.
						if (lastCaption[optionsLength + n] < 255)
						{
							psAlphaS = (byte)((psAlphaS * lastCaption[optionsLength + n] + 255) >> 8);
						}
						// A scaled alpha of 0 means the source adds nothing, so the backdrop pixel
						// is not rewritten.
						if (psAlphaS != 0)
						{
							// Premultiplies each source channel by the scaled alpha with the same
							// rounding. At alpha 255 a channel keeps its value, since (255 · 255 +
							// 255) >> 8 = 255.
							psRedS = (byte)((psRedS1 * psAlphaS + 255) >> 8);
							psGreenS = (byte)((psGreenS1 * psAlphaS + 255) >> 8);
							psBlueS = (byte)((psBlueS1 * psAlphaS + 255) >> 8);
							// backdrop
							pbAlphaB = (byte)((syncObjectHandle[firstNode + n] >> 24) & 0xFF);
							pbRedB = (byte)((syncObjectHandle[firstNode + n] >> 16) & 0xFF);
							pbGreenB = (byte)((syncObjectHandle[firstNode + n] >> 8) & 0xFF);
							pbBlueB = (byte)(syncObjectHandle[firstNode + n] & 0xFF);
							// With backdrop alpha 0 every backdrop term would be zero. This branch
							// instead copies the unpremultiplied source channels together with the
							// scaled source alpha.
							if (pbAlphaB != 0)
							{
								// Premultiplies the backdrop channels by backdrop alpha so they
								// combine with the premultiplied source terms below.
								psRedB = (byte)((pbAlphaB * pbRedB + 255) >> 8);
								psGreenB = (byte)((pbAlphaB * pbGreenB + 255) >> 8);
								psBlueB = (byte)((pbAlphaB * pbBlueB + 255) >> 8);
								// pbAlphaS is reused here for 255 − source alpha, and pbRedS for
								// 255 − backdrop alpha.
								pbAlphaS = (byte)(0xFF - psAlphaS);
								pbRedS = (byte)(0xFF - pbAlphaB);
								// Example with both alphas 255, source red 128 and backdrop red
								// 200: the two (255 − alpha) terms vanish, and (128 · 200 + 255)
								// >> 8 = 100, close to 128 · 200 / 255.
								pbRedB = (byte)((((psRedS * psRedB) + (psRedS * pbRedS) + (psRedB * pbAlphaS) + 0xFF) >> 8));
								pbGreenB = (byte)((((psGreenS * psGreenB) + (psGreenS * pbRedS) + (psGreenB * pbAlphaS) + 0xFF) >> 8));
								pbBlueB = (byte)((((psBlueS * psBlueB) + (psBlueS * pbRedS) + (psBlueB * pbAlphaS) + 0xFF) >> 8));
								// Alpha union: source alpha 128 over backdrop alpha 200 gives 128
								// + 200 − ((25600 + 255) >> 8) = 228. The colour channels are
								// stored as computed, without dividing by this new alpha.
								pbAlphaB = (byte)(psAlphaS + pbAlphaB - ((psAlphaS * pbAlphaB + 0xFF) >> 8));
							}
							else
							{
								pbRedB = psRedS1;
								pbGreenB = psGreenS1;
								pbBlueB = psBlueS1;
								pbAlphaB = psAlphaS;
							}
							// Repacks as ARGB. The four fields occupy separate bits, so + acts
							// like |. An alpha of 128 or more makes the stored int negative, which
							// the masked reads handle.
							syncObjectHandle[firstNode + n] = (pbAlphaB << 24) + (pbRedB << 16) + (pbGreenB << 8) + pbBlueB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same multiply blend, but one packed colour handlerID is used for every pixel and the
		/// coverage comes from nodeID[lastCaption + n].
		/// </summary>
		internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			unsafe
			{
				byte pbAlphaB, pbGreenB, pbRedB, pbBlueB, pbAlphaS, pbRedS,
					psGreenB, psRedB, psBlueB, psAlphaS, psGreenS, psRedS, psBlueS;
				// The source colour channels do not depend on n, so they are split out once before
				// the loop. Alpha is re-read on each pixel because the coverage scaling overwrites
				// psAlphaS.
				byte psRedS1 = (byte)((handlerID >> 16) & 0xFF);
				byte psGreenS1 = (byte)((handlerID >> 8) & 0xFF);
				byte psBlueS1 = (byte)(handlerID & 0xFF);
				for (int n = 0; n < nodeInstance; n++)
				{
					// Coverage 0 skips the pixel entirely.
					if (nodeID[lastCaption + n] != 0)
					{
						// source
						psAlphaS = (byte)((handlerID >> 24) & 0xFF);
						if (nodeID[lastCaption + n] < 255)
						{
							// Example: source alpha 255 with coverage 64 gives (16320 + 255) >> 8
							// = 64.
							psAlphaS = (byte)((psAlphaS * nodeID[lastCaption + n] + 255) >> 8);
						}
						if (psAlphaS != 0)
						{
							psRedS = (byte)((psRedS1 * psAlphaS + 255) >> 8);
							psGreenS = (byte)((psGreenS1 * psAlphaS + 255) >> 8);
							psBlueS = (byte)((psBlueS1 * psAlphaS + 255) >> 8);
							// backdrop
							pbAlphaB = (byte)((syncObjectHandle[firstNode + n] >> 24) & 0xFF);
							pbRedB = (byte)((syncObjectHandle[firstNode + n] >> 16) & 0xFF);
							pbGreenB = (byte)((syncObjectHandle[firstNode + n] >> 8) & 0xFF);
							pbBlueB = (byte)(syncObjectHandle[firstNode + n] & 0xFF);
							// A transparent backdrop takes the unpremultiplied source colour and
							// the scaled alpha directly.
							if (pbAlphaB != 0)
							{
								psRedB = (byte)((pbAlphaB * pbRedB + 255) >> 8);
								psGreenB = (byte)((pbAlphaB * pbGreenB + 255) >> 8);
								psBlueB = (byte)((pbAlphaB * pbBlueB + 255) >> 8);
								pbAlphaS = (byte)(0xFF - psAlphaS);
								pbRedS = (byte)(0xFF - pbAlphaB);
								pbRedB = (byte)((((psRedS * psRedB) + (psRedS * pbRedS) + (psRedB * pbAlphaS) + 0xFF) >> 8));
								pbGreenB = (byte)((((psGreenS * psGreenB) + (psGreenS * pbRedS) + (psGreenB * pbAlphaS) + 0xFF) >> 8));
								pbBlueB = (byte)((((psBlueS * psBlueB) + (psBlueS * pbRedS) + (psBlueB * pbAlphaS) + 0xFF) >> 8));
								pbAlphaB = (byte)(psAlphaS + pbAlphaB - ((psAlphaS * pbAlphaB + 0xFF) >> 8));
							}
							else
							{
								pbRedB = psRedS1;
								pbGreenB = psGreenS1;
								pbBlueB = psBlueS1;
								pbAlphaB = psAlphaS;
							}
							// Stores alpha, red, green and blue back into the same int slot the
							// backdrop was read from.
							syncObjectHandle[firstNode + n] = (pbAlphaB << 24) + (pbRedB << 16) + (pbGreenB << 8) + pbBlueB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte RGBA layout, four bytes per pixel in the order R, G, B, A. The source starts at
		/// handlerID[nodeID + 4n], the backdrop at syncObjectHandle[firstNode + 4n], and the
		/// coverage is at lastCaption[optionsLength + n]. In this overload the ps*B variables hold
		/// the raw backdrop and the pb* variables hold the premultiplied backdrop and the (255 −
		/// alpha) factors.
		/// </summary>
		internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			unsafe
			{
				byte psAlphaB, psGreenB, psRedB, psBlueB, psAlphaS, psGreenS, psRedS, psBlueS,
					psRedS1, psGreenS1, psBlueS1, pbRedB, pbGreenB, pbBlueB, pbAlphaS, pbRedS;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (lastCaption[optionsLength + n] != 0)
					{
						// source
						psRedS1 = handlerID[nodeID + 4 * n];
						psGreenS1 = handlerID[nodeID + 4 * n + 1];
						psBlueS1 = handlerID[nodeID + 4 * n + 2];
						psAlphaS = handlerID[nodeID + 4 * n + 3];
						if (lastCaption[optionsLength + n] < 255)
						{
							psAlphaS = (byte)((psAlphaS * lastCaption[optionsLength + n] + 255) >> 8);
						}
						// Zero alpha after coverage scaling leaves all four backdrop bytes
						// unchanged.
						if (psAlphaS != 0)
						{
							psRedS = (byte)((psRedS1 * psAlphaS + 255) >> 8);
							psGreenS = (byte)((psGreenS1 * psAlphaS + 255) >> 8);
							psBlueS = (byte)((psBlueS1 * psAlphaS + 255) >> 8);
							// backdrop
							psRedB = syncObjectHandle[firstNode + 4 * n];
							psGreenB = syncObjectHandle[firstNode + 4 * n + 1];
							psBlueB = syncObjectHandle[firstNode + 4 * n + 2];
							psAlphaB = syncObjectHandle[firstNode + 4 * n + 3];
							// A backdrop alpha of 0 skips the blend and copies the raw source
							// bytes and the scaled alpha.
							if (psAlphaB != 0)
							{
								pbRedB = (byte)((psRedB * psAlphaB + 255) >> 8);
								pbGreenB = (byte)((psGreenB * psAlphaB + 255) >> 8);
								pbBlueB = (byte)((psBlueB * psAlphaB + 255) >> 8);
								pbAlphaS = (byte)(0xFF - psAlphaS);
								pbRedS = (byte)(0xFF - psAlphaB);
								// pbRedS is 255 − backdrop alpha and pbAlphaS is 255 − source
								// alpha. Each channel is Sc·Bc + Sc·(255 − Ba) + Bc·(255 − Sa),
								// rounded by + 0xFF and >> 8.
								psRedB = (byte)((((psRedS * pbRedB) + (psRedS * pbRedS) + (pbRedB * pbAlphaS) + 0xFF) >> 8));
								psGreenB = (byte)((((psGreenS * pbGreenB) + (psGreenS * pbRedS) + (pbGreenB * pbAlphaS) + 0xFF) >> 8));
								psBlueB = (byte)((((psBlueS * pbBlueB) + (psBlueS * pbRedS) + (pbBlueB * pbAlphaS) + 0xFF) >> 8));
								// Alpha union, e.g. 255 over any backdrop alpha gives 255 + Ba −
								// Ba = 255.
								psAlphaB = (byte)(psAlphaS + psAlphaB - ((psAlphaS * psAlphaB + 0xFF) >> 8));
							}
							else
							{
								psRedB = psRedS1;
								psGreenB = psGreenS1;
								psBlueB = psBlueS1;
								psAlphaB = psAlphaS;
							}
							// store result
							syncObjectHandle[firstNode + 4 * n] = psRedB;
							syncObjectHandle[firstNode + 4 * n + 1] = psGreenB;
							syncObjectHandle[firstNode + 4 * n + 2] = psBlueB;
							syncObjectHandle[firstNode + 4 * n + 3] = psAlphaB;

						}
					}
				}
			}

		}

		/// <summary>
		/// Blends one packed ARGB int colour onto a byte RGBA backdrop, four bytes per pixel from
		/// firstNode, with coverage taken from nodeID[lastCaption + n].
		/// </summary>
		internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			unsafe
			{
				byte psAlphaB, psGreenB, psRedB, psBlueB, psAlphaS, psGreenS, psRedS, psBlueS,
					pbRedB, pbGreenB, pbBlueB, pbAlphaS, pbRedS;
				// Red, green and blue of the single colour are fixed for the whole run. Only alpha
				// is recomputed per pixel, from bits 24–31 and the coverage.
				byte psRedS1 = (byte)((handlerID >> 16) & 0xFF);
				byte psGreenS1 = (byte)((handlerID >> 8) & 0xFF);
				byte psBlueS1 = (byte)(handlerID & 0xFF);
				for (int n = 0; n < nodeInstance; n++)
				{
					if (nodeID[lastCaption + n] != 0)
					{
						// source
						psAlphaS = (byte)((handlerID >> 24) & 0xFF);
						if (nodeID[lastCaption + n] < 255)
						{
							psAlphaS = (byte)((psAlphaS * nodeID[lastCaption + n] + 255) >> 8);
						}
						if (psAlphaS != 0)
						{
							psRedS = (byte)((psRedS1 * psAlphaS + 255) >> 8);
							psGreenS = (byte)((psGreenS1 * psAlphaS + 255) >> 8);
							psBlueS = (byte)((psBlueS1 * psAlphaS + 255) >> 8);
							// backdrop
							psRedB = syncObjectHandle[firstNode + 4 * n];
							psGreenB = syncObjectHandle[firstNode + 4 * n + 1];
							psBlueB = syncObjectHandle[firstNode + 4 * n + 2];
							psAlphaB = syncObjectHandle[firstNode + 4 * n + 3];
							// A transparent backdrop pixel receives the raw source colour and the
							// scaled alpha. Otherwise the premultiplied multiply blend runs.
							if (psAlphaB != 0)
							{
								pbRedB = (byte)((psRedB * psAlphaB + 255) >> 8);
								pbGreenB = (byte)((psGreenB * psAlphaB + 255) >> 8);
								pbBlueB = (byte)((psBlueB * psAlphaB + 255) >> 8);
								pbAlphaS = (byte)(0xFF - psAlphaS);
								pbRedS = (byte)(0xFF - psAlphaB);
								psRedB = (byte)((((psRedS * pbRedB) + (psRedS * pbRedS) + (pbRedB * pbAlphaS) + 0xFF) >> 8));
								psGreenB = (byte)((((psGreenS * pbGreenB) + (psGreenS * pbRedS) + (pbGreenB * pbAlphaS) + 0xFF) >> 8));
								psBlueB = (byte)((((psBlueS * pbBlueB) + (psBlueS * pbRedS) + (pbBlueB * pbAlphaS) + 0xFF) >> 8));
								psAlphaB = (byte)(psAlphaS + psAlphaB - ((psAlphaS * psAlphaB + 0xFF) >> 8));
							}
							else
							{
								psRedB = psRedS1;
								psGreenB = psGreenS1;
								psBlueB = psBlueS1;
								psAlphaB = psAlphaS;
							}
							// store result
							syncObjectHandle[firstNode + 4 * n] = psRedB;
							syncObjectHandle[firstNode + 4 * n + 1] = psGreenB;
							syncObjectHandle[firstNode + 4 * n + 2] = psBlueB;
							syncObjectHandle[firstNode + 4 * n + 3] = psAlphaB;

						}
					}
				}
			}
		}

		/// <summary>
		/// Multiply onto an opaque 3-byte RGB backdrop from a 4-byte RGBA source, so the backdrop
		/// index advances by 3n while the source index advances by 4n. Because pbAlphaB is the
		/// constant 255, the Sc·(255 − Ba) term is always zero. The backdrop is used without
		/// premultiplication, and no alpha byte is read or written.
		/// </summary>
		internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			const byte pbAlphaB = 0xFF;
			unsafe
			{
				byte pbGreenB, pbRedB, pbBlueB, pbRedS, pbGreenS, pbBlueS, pbAlphaS;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (lastCaption[optionsLength + n] != 0)
					{
						// source
						pbRedS = handlerID[nodeID + 4 * n];
						pbGreenS = handlerID[nodeID + 4 * n + 1];
						pbBlueS = handlerID[nodeID + 4 * n + 2];
						pbAlphaS = handlerID[nodeID + 4 * n + 3];
						if (lastCaption[optionsLength + n] < 255)
						{
							pbAlphaS = (byte)((pbAlphaS * lastCaption[optionsLength + n] + 255) >> 8);
						}
						// Zero coverage-scaled alpha skips the pixel.
						if (pbAlphaS != 0)
						{
							// Overwrites the source channels with their premultiplied values; the
							// raw values are not needed again in this overload.
							pbRedS = (byte)((pbRedS * pbAlphaS + 255) >> 8);
							pbGreenS = (byte)((pbGreenS * pbAlphaS + 255) >> 8);
							pbBlueS = (byte)((pbBlueS * pbAlphaS + 255) >> 8);
							// backdrop
							pbRedB = syncObjectHandle[firstNode + 3 * n];
							pbGreenB = syncObjectHandle[firstNode + 3 * n + 1];
							pbBlueB = syncObjectHandle[firstNode + 3 * n + 2];
							// Reduces to (Sc·Bc + Bc·(255 − Sa) + 255) >> 8. Example: white at
							// alpha 128 premultiplies to 128, and over backdrop 200 gives (25600 +
							// 25400 + 255) >> 8 = 200, so multiplying by white keeps the backdrop.
							pbRedB = (byte)((((pbRedS * pbRedB) + (pbRedS * (0xFF - pbAlphaB)) + (pbRedB * (0xFF - pbAlphaS)) + 0xFF) >> 8));
							pbGreenB = (byte)((((pbGreenS * pbGreenB) + (pbGreenS * (0xFF - pbAlphaB)) + (pbGreenB * (0xFF - pbAlphaS)) + 0xFF) >> 8));
							pbBlueB = (byte)((((pbBlueS * pbBlueB) + (pbBlueS * (0xFF - pbAlphaB)) + (pbBlueB * (0xFF - pbAlphaS)) + 0xFF) >> 8));

							// store result
							syncObjectHandle[firstNode + 3 * n] = pbRedB;
							syncObjectHandle[firstNode + 3 * n + 1] = pbGreenB;
							syncObjectHandle[firstNode + 3 * n + 2] = pbBlueB;

						}
					}
				}
			}

		}

		/// <summary>
		/// Same opaque-RGB multiply, with one packed ARGB colour used for every pixel and coverage
		/// from nodeID[lastCaption + n].
		/// </summary>
		internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			const byte pbAlphaB = 0xFF;
			unsafe
			{
				byte pbBlueB, pbGreenB, pbRedB, pbRedS, pbGreenS, pbBlueS, pbAlphaS;
				// Colour bytes come from bits 16–23, 8–15 and 0–7 once. pbAlphaS is rebuilt from
				// bits 24–31 per pixel, because coverage scaling changes it.
				byte pbRedS1 = (byte)((handlerID >> 16) & 0xFF);
				byte pbGreenS1 = (byte)((handlerID >> 8) & 0xFF);
				byte pbBlueS1 = (byte)(handlerID & 0xFF);
				for (int n = 0; n < nodeInstance; n++)
				{
					if (nodeID[lastCaption + n] != 0)
					{
						// source
						pbAlphaS = (byte)((handlerID >> 24) & 0xFF);
						if (nodeID[lastCaption + n] < 255)
						{
							pbAlphaS = (byte)((pbAlphaS * nodeID[lastCaption + n] + 255) >> 8);
						}
						if (pbAlphaS != 0)
						{
							pbRedS = (byte)((pbRedS1 * pbAlphaS + 255) >> 8);
							pbGreenS = (byte)((pbGreenS1 * pbAlphaS + 255) >> 8);
							pbBlueS = (byte)((pbBlueS1 * pbAlphaS + 255) >> 8);
							// backdrop
							pbRedB = syncObjectHandle[firstNode + 3 * n];
							pbGreenB = syncObjectHandle[firstNode + 3 * n + 1];
							pbBlueB = syncObjectHandle[firstNode + 3 * n + 2];
							// With backdrop alpha fixed at 255, only Sc·Bc and Bc·(255 − Sa)
							// contribute.
							pbRedB = (byte)((((pbRedS * pbRedB) + (pbRedS * (0xFF - pbAlphaB)) + (pbRedB * (0xFF - pbAlphaS)) + 0xFF) >> 8));
							pbGreenB = (byte)((((pbGreenS * pbGreenB) + (pbGreenS * (0xFF - pbAlphaB)) + (pbGreenB * (0xFF - pbAlphaS)) + 0xFF) >> 8));
							pbBlueB = (byte)((((pbBlueS * pbBlueB) + (pbBlueS * (0xFF - pbAlphaB)) + (pbBlueB * (0xFF - pbAlphaS)) + 0xFF) >> 8));

							// store result
							syncObjectHandle[firstNode + 3 * n] = pbRedB;
							syncObjectHandle[firstNode + 3 * n + 1] = pbGreenB;
							syncObjectHandle[firstNode + 3 * n + 2] = pbBlueB;

						}
					}
				}
			}
		}

		/// <summary>
		/// Grey multiply onto an opaque one-byte backdrop at syncObjectHandle[firstNode + n]. The
		/// source is two bytes per pixel at handlerID[nodeID + 2n], value then alpha. pbRedS holds
		/// the source value and pbGreenS holds the source alpha.
		/// </summary>
		internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			const byte pbAlphaB = 0xFF;
			unsafe
			{
				byte pbRedB, pbRedS, pbGreenS;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (lastCaption[optionsLength + n] != 0)
					{
						// source
						pbRedS = handlerID[nodeID + 2 * n];
						pbGreenS = handlerID[nodeID + 2 * n + 1];
						if (lastCaption[optionsLength + n] < 255)
						{
							// Coverage below 255 scales the source alpha held in pbGreenS, not the
							// grey value.
							pbGreenS = (byte)((pbGreenS * lastCaption[optionsLength + n] + 255) >> 8);
						}
						if (pbGreenS != 0)
						{
							// Premultiplies the grey value by the scaled alpha, e.g. value 200 at
							// alpha 128 gives (25600 + 255) >> 8 = 100.
							pbRedS = (byte)((pbRedS * pbGreenS+ 255) >> 8);
							// backdrop
							pbRedB = syncObjectHandle[firstNode + n];
							// With backdrop alpha fixed at 255 this is (Sc·Bc + Bc·(255 − Sa) +
							// 255) >> 8. For value 100 at alpha 128 over backdrop 200, that is
							// (20000 + 25400 + 255) >> 8 = 178.
							pbRedB = (byte)((((pbRedS * pbRedB) + (pbRedS * (0xFF - pbAlphaB)) + (pbRedB * (0xFF - pbGreenS)) + 0xFF) >> 8));
							// One byte per pixel is written, so the backdrop stride stays 1.
							syncObjectHandle[firstNode + n] = pbRedB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form of the grey multiply: the grey value comes from bits 0–7 and alpha
		/// from bits 8–15 of handlerID. Higher bits are not read.
		/// </summary>
		internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			const byte pbAlphaB = 0xFF;
			unsafe
			{
				byte pbRedB, pbRedS, pbGreenS;
				byte pbRedS1 = (byte)(handlerID & 0xFF);
				for (int n = 0; n < nodeInstance; n++)
				{
					if (nodeID[lastCaption + n] != 0)
					{
						// source
						pbGreenS = (byte)((handlerID >> 8) & 0xFF);
						// Full coverage (255) leaves the alpha from bits 8–15 unchanged; lower
						// coverage scales it with rounding.
						if (nodeID[lastCaption + n] < 255)
						{
							pbGreenS = (byte)((pbGreenS * nodeID[lastCaption + n] + 255) >> 8);
						}
						if (pbGreenS != 0)
						{
							// The value is taken from the constant pbRedS1 each pixel, so the
							// per-pixel alpha does not accumulate across iterations.
							pbRedS = (byte)((pbRedS1 * pbGreenS + 255) >> 8);
							// backdrop
							pbRedB = syncObjectHandle[firstNode + n];
							// The term pbRedS · (0xFF − pbAlphaB) is always zero because pbAlphaB
							// is the constant 255.
							pbRedB = (byte)((((pbRedS * pbRedB) + (pbRedS * (0xFF - pbAlphaB)) + (pbRedB * (0xFF - pbGreenS)) + 0xFF) >> 8));
							syncObjectHandle[firstNode + n] = pbRedB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Multiply onto a two-byte grey-plus-alpha backdrop. The backdrop grey is premultiplied
		/// by its alpha before blending. Alpha is combined as the union as+ab-as*ab.
		/// </summary>
		internal override void Register(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			unsafe
			{
				// pbGreenS holds the source alpha and pbRedS the source grey value, as in the
				// one-byte grey overloads.
				byte pbAlphaB, pbRedB, pbRedS, pbGreenS;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (lastCaption[optionsLength + n] != 0)
					{
						// source
						pbRedS = handlerID[nodeID + 2 * n];
						pbGreenS = handlerID[nodeID + 2 * n + 1];
						if (lastCaption[optionsLength + n] < 255)
						{
							// Coverage scales only the source alpha, which then premultiplies the
							// grey value on the following lines.
							pbGreenS = (byte)((pbGreenS * lastCaption[optionsLength + n] + 255) >> 8);
						}
						if (pbGreenS != 0)
						{
							pbRedS = (byte)((pbRedS * pbGreenS + 255) >> 8);
							// backdrop
							pbRedB = syncObjectHandle[firstNode + 2 * n];
							// The backdrop is two bytes per pixel, with grey at firstNode + 2n and
							// alpha at the next byte.
							pbAlphaB = syncObjectHandle[firstNode + 2 * n + 1];
							pbRedB = (byte)((pbRedB * pbAlphaB + 255) >> 8);
							// There is no separate branch for a transparent backdrop. With
							// backdrop alpha 0 the premultiplied grey is 0, and the result is
							// (Sc·255 + 255) >> 8, about Sc.
							pbRedB = (byte)((((pbRedS * pbRedB) + (pbRedS * (0xFF - pbAlphaB)) + (pbRedB * (0xFF - pbGreenS)) + 0xFF) >> 8));
							// Uses the alpha union, e.g. source 128 over backdrop 200 gives 228.
							pbAlphaB = (byte)(pbGreenS + pbAlphaB - ((pbGreenS * pbAlphaB + 0xFF) >> 8));
							// Grey and the new alpha are written back to the same two-byte slot.
							syncObjectHandle[firstNode + 2 * n] = pbRedB;
							syncObjectHandle[firstNode + 2 * n + 1] = pbAlphaB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed colour onto the two-byte grey-plus-alpha backdrop: grey comes from
		/// bits 0–7, alpha from bits 8–15, and coverage from nodeID[lastCaption + n].
		/// </summary>
		internal override void Register(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			unsafe
			{
				byte pbAlphaB, pbRedB, pbRedS, pbGreenS;
				// The grey value is extracted once; alpha is re-read per pixel because coverage
				// scaling overwrites pbGreenS.
				byte pbRedS1 = (byte)(handlerID & 0xFF);
				for (int n = 0; n < nodeInstance; n++)
				{
					if (nodeID[lastCaption + n] != 0)
					{
						// source
						pbGreenS = (byte)((handlerID >> 8) & 0xFF);
						if (nodeID[lastCaption + n] < 255)
						{
							// Example: source alpha 255 with coverage 128 gives (32640 + 255) >> 8
							// = 128.
							pbGreenS = (byte)((pbGreenS * nodeID[lastCaption + n] + 255) >> 8);
						}
						if (pbGreenS != 0)
						{
							// Premultiplies the constant grey by this pixel's alpha.
							pbRedS = (byte)((pbRedS1 * pbGreenS + 255) >> 8);
							// backdrop
							pbRedB = syncObjectHandle[firstNode + 2 * n];
							// The backdrop alpha byte sits right after the grey byte.
							pbAlphaB = syncObjectHandle[firstNode + 2 * n + 1];
							// In this overload the backdrop grey enters the blend as read, without
							// first being multiplied by its alpha.
							pbRedB = (byte)((((pbRedS * pbRedB) + (pbRedS * (0xFF - pbAlphaB)) + (pbRedB * (0xFF - pbGreenS)) + 0xFF) >> 8));
							// Alpha union Sa + Ba − Sa·Ba/255, rounded with + 0xFF.
							pbAlphaB = (byte)(pbGreenS + pbAlphaB - ((pbGreenS * pbAlphaB + 0xFF) >> 8));
							syncObjectHandle[firstNode + 2 * n] = pbRedB;
							syncObjectHandle[firstNode + 2 * n + 1] = pbAlphaB;
						}
					}
				}
			}
		}
	}
}
