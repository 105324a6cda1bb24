/*
 * Composites a source onto a destination pixel buffer in place, using the lighten blend. For each
 * channel, the result keeps the larger of the two premultiplied contributions, max(Sc·Da, Dc·Sa),
 * and adds each side's share where the other is transparent. Every method walks a run of pixels,
 * each skipped or attenuated by a per-pixel coverage byte. The source is either a second buffer at
 * an offset or one packed colour repeated across the run. Overloads differ only by pixel layout:
 * packed ARGB ints, 4-byte RGBA, 3-byte RGB with an opaque destination, and one- or two-byte
 * value/alpha formats. Where the destination carries alpha, the blended colour is divided back by
 * the combined alpha before it is stored; no state is shared, so calls need no particular order.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds no fields and its constructor does nothing, so an instance only carries these blend
	/// overrides of the base class.
	/// </summary>
	internal class VectorScope : ViewTable
	{

		public VectorScope ()
		{
		}

		/// <summary>
		/// Blends source ARGB ints from parentQuery (from optionsCollection) into destination ARGB
		/// ints in sessionCount (from activePath) for filterInitialized pixels, with one coverage
		/// byte per pixel in parentFilter from logToken. Each pixel is one int: alpha in bits
		/// 24–31, red 16–23, green 8–15, blue 0–7. A count of zero or less leaves the destination
		/// untouched.
		/// </summary>
		internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte maskAlpha;
			byte destinationAlpha;
			byte destinationRed;
			byte destinationGreen;
			byte destinationBlue;
			byte pathRed, pathGreen, pathBlue;
			byte totalRed, totalGreen, totalBlue;


			// The same index i addresses the i-th pixel in every array, each at its own starting
			// offset.
			for (int i = 0; i < filterInitialized; i++)
			{
				// A coverage byte of 0 skips the pixel entirely, so its destination value stays
				// bit-for-bit unchanged.
				if (parentFilter[logToken + i] != 0)
				{
					maskAlpha = (byte)((parentQuery[optionsCollection + i] >> 24) & 0xFF);
					pathRed = (byte)((parentQuery[optionsCollection + i] >> 16) & 0xFF);
					pathGreen = (byte)((parentQuery[optionsCollection + i] >> 8) & 0xFF);
					pathBlue = (byte)((parentQuery[optionsCollection + i]) & 0xFF);

					// Full coverage (255) bypasses scaling so source alpha passes through exactly.
					// (x*c + 255) >> 8 approximates x*c/255: alpha 200 at coverage 128 gives
					// (25600 + 255) >> 8 = 100.
					if (parentFilter[logToken + i] < 0xFF)
					{
						maskAlpha = (byte)((maskAlpha * parentFilter[logToken + i] + 255) >> 8);
					}

					// A pixel whose effective alpha rounds to 0 adds nothing and is skipped. This
					// test also keeps the combined alpha computed below at 1 or more, so the later
					// divisions never divide by zero.
					if (maskAlpha != 0)
					{
						// Premultiplies the source colour by its effective alpha with the same
						// /255 approximation. For example, 200 at alpha 128 gives 25855 >> 8 =
						// 100, and 0 stays 0.
						totalRed = (byte)((pathRed * maskAlpha + 255) >> 8);
						totalGreen = (byte)((pathGreen * maskAlpha + 255) >> 8);
						totalBlue = (byte)((pathBlue * maskAlpha + 255) >> 8);

						// Destination channels are read only once the source is known to
						// contribute.
						destinationAlpha = (byte)((sessionCount[activePath + i] >> 24) & 0xFF);
						destinationRed = (byte)((sessionCount[activePath + i] >> 16) & 0xFF);
						destinationGreen = (byte)((sessionCount[activePath + i] >> 8) & 0xFF);
						destinationBlue = (byte)((sessionCount[activePath + i]) & 0xFF);

						// Premultiplies the destination colour by the destination's own alpha, so
						// a fully transparent destination contributes 0 here; at alpha 255 a
						// channel d comes back as d.
						byte translucentRed = (byte)((destinationRed * destinationAlpha + 255) >> 8);
						byte translucentGreen = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
						byte translucentBlue = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

						// Complements weight the terms where only one side is present: source
						// colour where the destination is transparent, destination colour where
						// the source is.
						byte srcInverseAlpha = (byte) (255 - destinationAlpha);
						byte maskInverseAlpha = (byte)(255 - maskAlpha);

						// Shift binds looser than addition, so the +255 is added to the whole sum
						// before >> 8. Example: opaque destination red 100 under source red 200 at
						// alpha 128 gives total 100 and translucent 100. That yields max(25500,
						// 12800) + 100*0 + 100*127 + 255 = 38455, and >> 8 gives 150.
						destinationRed = (byte)(Math.Max(totalRed * destinationAlpha, translucentRed * maskAlpha) + (totalRed * srcInverseAlpha) + (translucentRed * maskInverseAlpha) + 255 >> 8);

						destinationGreen = (byte)(Math.Max(totalGreen * destinationAlpha, translucentGreen * maskAlpha) + (totalGreen * srcInverseAlpha) + (translucentGreen * maskInverseAlpha) + 255 >> 8);

						destinationBlue = (byte)(Math.Max(totalBlue * destinationAlpha, translucentBlue * maskAlpha) + (totalBlue * srcInverseAlpha) + (translucentBlue * maskInverseAlpha) + 255 >> 8);

						// Combined alpha is Sa + Da − Sa·Da/255. With Da 0 the subtracted term is
						// (0 + 255) >> 8 = 0, so the result equals the source alpha; with either
						// side at 255 it comes out 255. In the example above it is 383 − 128 =
						// 255.
						destinationAlpha = (byte)(maskAlpha + destinationAlpha - ((maskAlpha * destinationAlpha + 255) >> 8));
						// Converts the premultiplied channel back to straight colour by dividing
						// by the combined alpha, with +a/2 for rounding, and caps the quotient at
						// 255 before the byte cast. In the example, (150*255 + 127) / 255 = 150.
						destinationRed = (byte)System.Math.Min(255, (destinationRed * 255 + destinationAlpha / 2) / destinationAlpha);
						destinationGreen = (byte)System.Math.Min(255, (destinationGreen * 255 + destinationAlpha / 2) / destinationAlpha);
						destinationBlue = (byte)System.Math.Min(255, (destinationBlue * 255 + destinationAlpha / 2) / destinationAlpha);

						// Repacks using the same bit layout it was read from; for alpha 128 or
						// above the resulting int is negative, which is just that top byte's bit
						// pattern.
						sessionCount[activePath + i] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + (destinationBlue);
					}
				}
			}
		}
		/// <summary>
		/// Applies the same blend with one packed ARGB colour (parentQuery) over the whole run.
		/// Here optionsCollection is the coverage array and parentFilter its start offset, so the
		/// trailing parameters play different roles than in the buffer overload.
		/// </summary>
		internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte maskAlpha;
			byte destinationAlpha;
			byte destinationRed;
			byte destinationGreen;
			byte destinationBlue;

			// The colour channels are the same for every pixel, so they are unpacked once before
			// the loop.
			byte pathRed = (byte)((parentQuery >> 16) & 0xFF);
			byte pathGreen = (byte)((parentQuery >> 8) & 0xFF);
			byte pathBlue = (byte)((parentQuery) & 0xFF);

			byte totalRed, totalGreen, totalBlue;

			for (int i = 0; i < filterInitialized; i++)
			{
				if (optionsCollection[parentFilter + i] != 0)
				{
					// Reloaded on every pixel because the coverage scaling below overwrites
					// maskAlpha; reading it once outside the loop would compound the scaling from
					// pixel to pixel.
					maskAlpha = (byte)((parentQuery >> 24) & 0xFF);

					if (optionsCollection[parentFilter + i] < 0xFF)
					{
						maskAlpha = (byte)((maskAlpha * optionsCollection[parentFilter + i] + 255) >> 8);
					}

					if (maskAlpha != 0)
					{
						totalRed = (byte)((pathRed * maskAlpha + 255) >> 8);
						totalGreen = (byte)((pathGreen * maskAlpha + 255) >> 8);
						totalBlue = (byte)((pathBlue * maskAlpha + 255) >> 8);

						destinationAlpha = (byte)((sessionCount[activePath + i] >> 24) & 0xFF);
						destinationRed = (byte)((sessionCount[activePath + i] >> 16) & 0xFF);
						destinationGreen = (byte)((sessionCount[activePath + i] >> 8) & 0xFF);
						destinationBlue = (byte)((sessionCount[activePath + i]) & 0xFF);

						byte translucentRed = (byte)((destinationRed * destinationAlpha + 255) >> 8);
						byte translucentGreen = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
						byte translucentBlue = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

						byte srcInverseAlpha = (byte)(255 - destinationAlpha);
						byte maskInverseAlpha = (byte)(255 - maskAlpha);

						destinationRed = (byte)(Math.Max(totalRed * destinationAlpha, translucentRed * maskAlpha) + (totalRed * srcInverseAlpha) + (translucentRed * maskInverseAlpha) + 255 >> 8);

						destinationGreen = (byte)(Math.Max(totalGreen * destinationAlpha, translucentGreen * maskAlpha) + (totalGreen * srcInverseAlpha) + (translucentGreen * maskInverseAlpha) + 255 >> 8);

						destinationBlue = (byte)(Math.Max(totalBlue * destinationAlpha, translucentBlue * maskAlpha) + (totalBlue * srcInverseAlpha) + (translucentBlue * maskInverseAlpha) + 255 >> 8);

						destinationAlpha = (byte)(maskAlpha + destinationAlpha - ((maskAlpha * destinationAlpha + 255) >> 8));
						destinationRed = (byte)System.Math.Min(255, (destinationRed * 255 + destinationAlpha / 2) / destinationAlpha);
						destinationGreen = (byte)System.Math.Min(255, (destinationGreen * 255 + destinationAlpha / 2) / destinationAlpha);
						destinationBlue = (byte)System.Math.Min(255, (destinationBlue * 255 + destinationAlpha / 2) / destinationAlpha);

						sessionCount[activePath + i] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + (destinationBlue);
					}
				}
			}
		}
		/// <summary>
		/// Byte-buffer form of the per-pixel blend. Source and destination are both 4 bytes per
		/// pixel in R, G, B, A order, so pixel i starts at offset + 4*i, while coverage stays one
		/// byte per pixel.
		/// </summary>
		internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte maskAlpha;
			byte destinationAlpha;
			byte destinationRed;
			byte destinationGreen;
			byte destinationBlue;
			byte pathRed, pathGreen, pathBlue;
			byte totalRed, totalGreen, totalBlue;


			for (int i = 0; i < filterInitialized; i++)
			{
				if (parentFilter[logToken + i] != 0)
				{
					// The source's own alpha comes from its fourth byte and is the starting
					// effective alpha before coverage scaling.
					pathRed = parentQuery[optionsCollection + 4 * i];
					pathGreen = parentQuery[optionsCollection + 4 * i + 1];
					pathBlue = parentQuery[optionsCollection + 4 * i + 2];
					maskAlpha = parentQuery[optionsCollection + 4 * i + 3];

					if (parentFilter[logToken + i] < 0xFF)
					{
						maskAlpha = (byte)((maskAlpha * parentFilter[logToken + i] + 255) >> 8);
					}

					if (maskAlpha != 0)
					{
						totalRed = (byte)((pathRed * maskAlpha + 255) >> 8);
						totalGreen = (byte)((pathGreen * maskAlpha + 255) >> 8);
						totalBlue = (byte)((pathBlue * maskAlpha + 255) >> 8);

						// The destination uses the same R, G, B, A byte order as the source.
						destinationRed = sessionCount[activePath + 4 * i];
						destinationGreen = sessionCount[activePath + 4 * i + 1];
						destinationBlue = sessionCount[activePath + 4 * i + 2];
						destinationAlpha = sessionCount[activePath + 4 * i + 3];

						byte translucentRed = (byte)((destinationRed * destinationAlpha + 255) >> 8);
						byte translucentGreen = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
						byte translucentBlue = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

						byte srcInverseAlpha = (byte)(255 - destinationAlpha);
						byte maskInverseAlpha = (byte)(255 - maskAlpha);

						destinationRed = (byte)(Math.Max(totalRed * destinationAlpha, translucentRed * maskAlpha) + (totalRed * srcInverseAlpha) + (translucentRed * maskInverseAlpha) + 255 >> 8);

						destinationGreen = (byte)(Math.Max(totalGreen * destinationAlpha, translucentGreen * maskAlpha) + (totalGreen * srcInverseAlpha) + (translucentGreen * maskInverseAlpha) + 255 >> 8);

						destinationBlue = (byte)(Math.Max(totalBlue * destinationAlpha, translucentBlue * maskAlpha) + (totalBlue * srcInverseAlpha) + (translucentBlue * maskInverseAlpha) + 255 >> 8);

						destinationAlpha = (byte)(maskAlpha + destinationAlpha - ((maskAlpha * destinationAlpha + 255) >> 8));
						destinationRed = (byte)System.Math.Min(255, (destinationRed * 255 + destinationAlpha / 2) / destinationAlpha);
						destinationGreen = (byte)System.Math.Min(255, (destinationGreen * 255 + destinationAlpha / 2) / destinationAlpha);
						destinationBlue = (byte)System.Math.Min(255, (destinationBlue * 255 + destinationAlpha / 2) / destinationAlpha);

						// Writes back straight (not premultiplied) colour plus the combined alpha,
						// in the order it was read.
						sessionCount[activePath + 4 * i] = destinationRed;
						sessionCount[activePath + 4 * i + 1] = destinationGreen;
						sessionCount[activePath + 4 * i + 2] = destinationBlue;
						sessionCount[activePath + 4 * i + 3] = destinationAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Single-colour form over a 4-byte R, G, B, A destination. The colour's alpha comes from
		/// bits 24–31 of parentQuery and is reloaded each pixel for the same reason as in the
		/// packed-int overload.
		/// </summary>
		internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte maskAlpha;
			byte destinationAlpha;
			byte destinationRed;
			byte destinationGreen;
			byte destinationBlue;

			byte pathRed = (byte)((parentQuery >> 16) & 0xFF);
			byte pathGreen = (byte)((parentQuery >> 8) & 0xFF);
			byte pathBlue = (byte)((parentQuery) & 0xFF);

			byte totalRed, totalGreen, totalBlue;

			for (int i = 0; i < filterInitialized; i++)
			{
				if (optionsCollection[parentFilter + i] != 0)
				{
					maskAlpha = (byte)((parentQuery >> 24) & 0xFF);

					if (optionsCollection[parentFilter + i] < 0xFF)
					{
						maskAlpha = (byte)((maskAlpha * optionsCollection[parentFilter + i] + 255) >> 8);
					}

					if (maskAlpha != 0)
					{
						totalRed = (byte)((pathRed * maskAlpha + 255) >> 8);
						totalGreen = (byte)((pathGreen * maskAlpha + 255) >> 8);
						totalBlue = (byte)((pathBlue * maskAlpha + 255) >> 8);

						destinationRed = sessionCount[activePath + 4 * i];
						destinationGreen = sessionCount[activePath + 4 * i + 1];
						destinationBlue = sessionCount[activePath + 4 * i + 2];
						destinationAlpha = sessionCount[activePath + 4 * i + 3];

						byte translucentRed = (byte)((destinationRed * destinationAlpha + 255) >> 8);
						byte translucentGreen = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
						byte translucentBlue = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

						byte srcInverseAlpha = (byte)(255 - destinationAlpha);
						byte maskInverseAlpha = (byte)(255 - maskAlpha);

						destinationRed = (byte)(Math.Max(totalRed * destinationAlpha, translucentRed * maskAlpha) + (totalRed * srcInverseAlpha) + (translucentRed * maskInverseAlpha) + 255 >> 8);

						destinationGreen = (byte)(Math.Max(totalGreen * destinationAlpha, translucentGreen * maskAlpha) + (totalGreen * srcInverseAlpha) + (translucentGreen * maskInverseAlpha) + 255 >> 8);

						destinationBlue = (byte)(Math.Max(totalBlue * destinationAlpha, translucentBlue * maskAlpha) + (totalBlue * srcInverseAlpha) + (translucentBlue * maskInverseAlpha) + 255 >> 8);

						destinationAlpha = (byte)(maskAlpha + destinationAlpha - ((maskAlpha * destinationAlpha + 255) >> 8));
						destinationRed = (byte)System.Math.Min(255, (destinationRed * 255 + destinationAlpha / 2) / destinationAlpha);
						destinationGreen = (byte)System.Math.Min(255, (destinationGreen * 255 + destinationAlpha / 2) / destinationAlpha);
						destinationBlue = (byte)System.Math.Min(255, (destinationBlue * 255 + destinationAlpha / 2) / destinationAlpha);

						sessionCount[activePath + 4 * i] = destinationRed;
						sessionCount[activePath + 4 * i + 1] = destinationGreen;
						sessionCount[activePath + 4 * i + 2] = destinationBlue;
						sessionCount[activePath + 4 * i + 3] = destinationAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Blends a 4-byte R, G, B, A source into a 3-byte R, G, B destination that has no alpha
		/// channel, treating the destination as opaque through the fixed srcAlpha of 255.
		/// Destination pixel i starts at activePath + 3*i.
		/// </summary>
		internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			// With this value each translucent colour equals its destination colour, since (d*255
			// + 255) >> 8 = d, and srcInverseAlpha is 0. Each channel therefore reduces to
			// max(total*255, dst*mask) + dst*(255 − mask).
			byte srcAlpha = 0xFF;
			byte maskAlpha, srcRed, srcGreen, srcBlue;
			byte dstRed, dstGreen, dstBlue;
			byte totalRed, totalGreen, totalBlue;

			for (int i = 0; i < filterInitialized; i++)
			{
				if (parentFilter[logToken + i] != 0)
				{
					srcRed = parentQuery[optionsCollection + 4 * i];
					srcGreen = parentQuery[optionsCollection + 4 * i + 1];
					srcBlue = parentQuery[optionsCollection + 4 * i + 2];
					maskAlpha = parentQuery[optionsCollection + 4 * i + 3];

					if (parentFilter[logToken + i] < 0xFF)
					{
						maskAlpha = (byte)((maskAlpha * parentFilter[logToken + i] + 255) >> 8);
					}

					if (maskAlpha != 0)
					{
						totalRed = (byte)((srcRed * maskAlpha + 255) >> 8);
						totalGreen = (byte)((srcGreen * maskAlpha + 255) >> 8);
						totalBlue = (byte)((srcBlue * maskAlpha + 255) >> 8);

						dstRed = sessionCount[activePath + 3 * i];
						dstGreen = sessionCount[activePath + 3 * i + 1];
						dstBlue = sessionCount[activePath + 3 * i + 2];

						byte translucentRed = (byte)((dstRed * srcAlpha + 255) >> 8);
						byte translucentGreen = (byte)((dstGreen * srcAlpha + 255) >> 8);
						byte translucentBlue = (byte)((dstBlue * srcAlpha + 255) >> 8);

						byte srcInverseAlpha = (byte)(255 - srcAlpha);
						byte maskInverseAlpha = (byte)(255 - maskAlpha);

						// Example: destination 100 and source 200 at effective alpha 128 give
						// total 100. The sum is 25500 + 100*127 + 255 = 38455, and >> 8 gives 150.
						// No un-premultiply follows because the result is already opaque.
						dstRed = (byte)(Math.Max(totalRed * srcAlpha, translucentRed * maskAlpha) + (totalRed * srcInverseAlpha) + (translucentRed * maskInverseAlpha) + 255 >> 8);

						dstGreen = (byte)(Math.Max(totalGreen * srcAlpha, translucentGreen * maskAlpha) + (totalGreen * srcInverseAlpha) + (translucentGreen * maskInverseAlpha) + 255 >> 8);

						dstBlue = (byte)(Math.Max(totalBlue * srcAlpha, translucentBlue * maskAlpha) + (totalBlue * srcInverseAlpha) + (translucentBlue * maskInverseAlpha) + 255 >> 8);

						// Only the three colour bytes are written, since the destination has no
						// alpha to update.
						sessionCount[activePath + 3 * i] = dstRed;
						sessionCount[activePath + 3 * i + 1] = dstGreen;
						sessionCount[activePath + 3 * i + 2] = dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Single packed-colour version of the opaque RGB blend. Colour and alpha come from
		/// parentQuery in the ARGB layout, coverage from optionsCollection starting at
		/// parentFilter, and the destination stays 3 bytes per pixel.
		/// </summary>
		internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte srcAlpha = 0xFF;
			byte maskAlpha, srcRed, srcGreen, srcBlue;
			byte dstRed, dstGreen, dstBlue;
			byte totalRed, totalGreen, totalBlue;

			srcRed = (byte)((parentQuery >> 16) & 0xFF);
			srcGreen = (byte)((parentQuery >> 8) & 0xFF);
			srcBlue = (byte)((parentQuery) & 0xFF);

			for (int i = 0; i < filterInitialized; i++)
			{
				if (optionsCollection[parentFilter + i] != 0)
				{
					maskAlpha = (byte)((parentQuery >> 24) & 0xFF);

					if (optionsCollection[parentFilter + i] < 0xFF)
					{
						maskAlpha = (byte)((maskAlpha * optionsCollection[parentFilter + i] + 255) >> 8);
					}

					if (maskAlpha != 0)
					{
						totalRed = (byte)((srcRed * maskAlpha + 255) >> 8);
						totalGreen = (byte)((srcGreen * maskAlpha + 255) >> 8);
						totalBlue = (byte)((srcBlue * maskAlpha + 255) >> 8);

						dstRed = sessionCount[activePath + 3 * i];
						dstGreen = sessionCount[activePath + 3 * i + 1];
						dstBlue = sessionCount[activePath + 3 * i + 2];

						byte translucentRed = (byte)((dstRed * srcAlpha + 255) >> 8);
						byte translucentGreen = (byte)((dstGreen * srcAlpha + 255) >> 8);
						byte translucentBlue = (byte)((dstBlue * srcAlpha + 255) >> 8);

						byte srcInverseAlpha = (byte)(255 - srcAlpha);
						byte maskInverseAlpha = (byte)(255 - maskAlpha);

						dstRed = (byte)(Math.Max(totalRed * srcAlpha, translucentRed * maskAlpha) + (totalRed * srcInverseAlpha) + (translucentRed * maskInverseAlpha) + 255 >> 8);

						dstGreen = (byte)(Math.Max(totalGreen * srcAlpha, translucentGreen * maskAlpha) + (totalGreen * srcInverseAlpha) + (translucentGreen * maskInverseAlpha) + 255 >> 8);

						dstBlue = (byte)(Math.Max(totalBlue * srcAlpha, translucentBlue * maskAlpha) + (totalBlue * srcInverseAlpha) + (translucentBlue * maskInverseAlpha) + 255 >> 8);

						sessionCount[activePath + 3 * i] = dstRed;
						sessionCount[activePath + 3 * i + 1] = dstGreen;
						sessionCount[activePath + 3 * i + 2] = dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Blends a two-byte source (value, then alpha) into a one-byte-per-pixel destination
		/// treated as opaque, combining a single channel with the same max rule. Source pixel i
		/// starts at optionsCollection + 2*i, destination pixel i at activePath + i.
		/// </summary>
		internal override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte srcAlpha = 0xFF;
			byte maskAlpha, srcValue, dstValue;
			byte dstAlpha;
			byte totalAlpha;

			for (int i = 0; i < filterInitialized; i++)
			{
				if (parentFilter[logToken + i] != 0)
				{
					srcValue = parentQuery[optionsCollection + 2 * i];
					maskAlpha = parentQuery[optionsCollection + 2 * i + 1];

					if (parentFilter[logToken + i] < 255)
					{
						maskAlpha = (byte)((maskAlpha * parentFilter[logToken + i] + 255) >> 8);
					}

					if (maskAlpha != 0)
					{
						totalAlpha = (byte)((srcValue * maskAlpha + 255) >> 8);

						dstValue = sessionCount[activePath + i];

						byte translucentAlpha = (byte)((dstValue * srcAlpha + 255) >> 8);

						byte srcInverseAlpha = (byte)(255 - srcAlpha);
						byte maskInverseAlpha = (byte)(255 - maskAlpha);

						// With srcAlpha fixed at 255, the srcInverseAlpha term is 0 and
						// translucentAlpha equals the destination byte. The stored channel is
						// therefore max(total*255, dst*mask) + dst*(255 − mask), rounded by the
						// +255 before the shift.
						dstAlpha = (byte)(Math.Max (totalAlpha * srcAlpha, translucentAlpha * maskAlpha) +
						                               (totalAlpha * srcInverseAlpha) +
						                               (translucentAlpha * maskInverseAlpha) +
						                               255 >> 8);

						sessionCount[activePath + i] = dstAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Single-value form: parentQuery packs the value in its low byte and the alpha in bits
		/// 8–15, not in the ARGB positions. Here optionsCollection and parentFilter are the
		/// coverage array and its offset.
		/// </summary>
		internal override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte srcAlpha = 0xFF;
			byte maskAlpha, dstValue;
			byte dstAlpha;
			byte totalAlpha;
			byte srcValue = (byte)((parentQuery) & 0xFF);
			
			for (int i = 0; i < filterInitialized; i++)
			{
				if (optionsCollection[parentFilter + i] != 0)
				{
					// Alpha sits in bits 8–15 in this two-byte packing; it is reread each pixel
					// because the coverage step replaces it.
					maskAlpha = (byte)((parentQuery >> 8) & 0xFF);

					if (optionsCollection[parentFilter + i] < 255)
					{
						maskAlpha = (byte)((maskAlpha * optionsCollection[parentFilter + i] + 255) >> 8);
					}

					if (maskAlpha != 0)
					{
						totalAlpha = (byte)((srcValue * maskAlpha + 255) >> 8);

						dstValue = sessionCount[activePath + i];

						byte translucentAlpha = (byte)((dstValue * srcAlpha + 255) >> 8);

						byte srcInverseAlpha = (byte)(255 - srcAlpha);
						byte maskInverseAlpha = (byte)(255 - maskAlpha);

						dstAlpha = (byte)(Math.Max (totalAlpha * srcAlpha, translucentAlpha * maskAlpha) +
						                  (totalAlpha * srcInverseAlpha) +
						                  (translucentAlpha * maskInverseAlpha) +
						                  255 >> 8);

						sessionCount[activePath + i] = dstAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Blends a two-byte value/alpha source into a two-byte value/alpha destination, the
		/// single-channel counterpart of the RGBA overloads: premultiply, apply the max rule,
		/// combine alphas, then divide back. Pixel i occupies offset + 2*i and offset + 2*i + 1 in
		/// both buffers.
		/// </summary>
		internal override void UncheckTemplate(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte maskAlpha, srcValue, dstValue;
			byte srcAlpha;
			byte totalAlpha;

			for (int i = 0; i < filterInitialized; i++)
			{
				if (parentFilter[logToken + i] != 0)
				{
					srcValue = parentQuery[optionsCollection + 2 * i];
					maskAlpha = parentQuery[optionsCollection + 2 * i + 1];

					if (parentFilter[logToken + i] < 255)
					{
						maskAlpha = (byte)((maskAlpha * parentFilter[logToken + i] + 255) >> 8);
					}

					if (maskAlpha != 0)
					{
						totalAlpha = (byte)((srcValue * maskAlpha + 255) >> 8);

						dstValue = sessionCount[activePath + 2 * i];
						// Here srcAlpha is loaded from the destination's second byte, so the
						// formulas below use the destination alpha where the RGBA versions use
						// destinationAlpha.
						srcAlpha = sessionCount[activePath + 2 * i + 1];

						byte translucentAlpha = (byte)((dstValue * srcAlpha + 255) >> 8);

						byte srcInverseAlpha = (byte)(255 - srcAlpha);
						byte maskInverseAlpha = (byte)(255 - maskAlpha);

						dstValue = (byte)(Math.Max(totalAlpha * srcAlpha, translucentAlpha * maskAlpha) +
						                  (totalAlpha * srcInverseAlpha) +
						                  (translucentAlpha * maskInverseAlpha) +
						                  255 >> 8);

						// Union of the coverage-scaled source alpha and the destination alpha. It
						// equals maskAlpha when the destination alpha is 0 and is never 0 here, so
						// the next division has a nonzero divisor.
						srcAlpha = (byte)(maskAlpha + srcAlpha - ((maskAlpha * srcAlpha + 255) >> 8));
						dstValue = (byte)System.Math.Min(255, (dstValue * 255 + srcAlpha / 2) / srcAlpha);

						// Stores value then alpha, matching the order they were read.
						sessionCount[activePath + 2 * i] = dstValue;
						sessionCount[activePath + 2 * i + 1] = srcAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Single-value version of the two-byte blend, with the value in the low byte of
		/// parentQuery, the alpha in bits 8–15, and coverage from optionsCollection at
		/// parentFilter.
		/// </summary>
		internal override void UncheckTemplate(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte maskAlpha, dstValue;
			byte srcAlpha;
			byte totalAlpha;
			byte srcValue = (byte)((parentQuery) & 0xFF);

			for (int i = 0; i < filterInitialized; i++)
			{
				if (optionsCollection[parentFilter + i] != 0)
				{
					// Reset on each pixel because the coverage scaling below replaces maskAlpha in
					// place.
					maskAlpha = (byte)((parentQuery >> 8) & 0xFF);

					if (optionsCollection[parentFilter + i] < 255)
					{
						maskAlpha = (byte)((maskAlpha * optionsCollection[parentFilter + i] + 255) >> 8);
					}

					if (maskAlpha != 0)
					{
						totalAlpha = (byte)((srcValue * maskAlpha + 255) >> 8);

						dstValue = sessionCount[activePath + 2 * i];
						srcAlpha = sessionCount[activePath + 2 * i + 1];

						byte translucentAlpha = (byte)((dstValue * srcAlpha + 255) >> 8);

						byte srcInverseAlpha = (byte)(255 - srcAlpha);
						byte maskInverseAlpha = (byte)(255 - maskAlpha);

						dstValue = (byte)(Math.Max(totalAlpha * srcAlpha, translucentAlpha * maskAlpha) +
						                  (totalAlpha * srcInverseAlpha) +
						                  (translucentAlpha * maskInverseAlpha) +
						                  255 >> 8);

						srcAlpha = (byte)(maskAlpha + srcAlpha - ((maskAlpha * srcAlpha + 255) >> 8));
						dstValue = (byte)System.Math.Min(255, (dstValue * 255 + srcAlpha / 2) / srcAlpha);

						sessionCount[activePath + 2 * i] = dstValue;
						sessionCount[activePath + 2 * i + 1] = srcAlpha;
					}
				}
			}
		}
	}
}
