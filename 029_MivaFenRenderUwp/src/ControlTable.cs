/*
 * Blends a source color into destination pixels with a three-branch soft-light formula, one pixel
 * at a time, weighted by a per-pixel coverage byte. Four ChangePage overloads cover packed ARGB
 * int frames and RGBA byte frames, each taking either a per-pixel source array or one solid source
 * color. CleanActivator handles RGB byte frames that have no alpha, treating every destination
 * pixel as opaque. For each pixel the channels are mapped to 0..1, blended in doubles, rounded
 * back to bytes and written in place, and destination alpha is combined by a union formula.
 * Nothing is kept between calls; the frame array is the only output.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// All five methods override BookmarkDesigner entry points and repeat the same per-channel
	/// math; they differ only in how pixels are unpacked and packed.
	/// </summary>
	internal class ControlTable : BookmarkDesigner
	{
		#region Methods

		/// <summary>
		/// Blends inputColors into frameColors for numPixels pixels. Both arrays are packed with
		/// alpha in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7, and position supplies
		/// one coverage byte per pixel. The index offset + i must be in range for all three arrays.
		/// </summary>
		internal override void ChangePage(int[] frameColors, int frameColorsOffset, int numPixels, int[] inputColors, int inputColorsOffset, byte[] position, int positionOffset)
		{
			byte positionAlpha, positionRed, positionGreen, positionBlue, inputAlpha, inputRed, inputGreen, inputBlue;
			// Pixels are independent, so the order of processing does not matter, and a numPixels
			// of zero or less writes nothing.
			for (int i = 0; i < numPixels; i++)
			{
				// Zero coverage leaves the destination pixel untouched, so no work is done for it.
				if (position[positionOffset + i] == 0)
					continue;

				// Unpacking is redone on every iteration because each pixel has its own source
				// color.
				inputAlpha = (byte)((inputColors[inputColorsOffset + i] >> 24) & 0xFF);
				inputRed = (byte)((inputColors[inputColorsOffset + i] >> 16) & 0xFF);
				inputGreen = (byte)((inputColors[inputColorsOffset + i] >> 8) & 0xFF);
				inputBlue = (byte)((inputColors[inputColorsOffset + i]) & 0xFF);

				// Each source channel is multiplied by coverage and divided by 255*255, so it
				// lands in 0..1. For example, red 255 at coverage 128 gives 32640/65025, about
				// 0.502. Alpha is scaled the same way, so these are coverage-weighted source
				// values.
				double inputRedDouble = inputRed * position[positionOffset + i] / (255.0d * 255.0d);
				double inputGreenDouble = inputGreen * position[positionOffset + i] / (255.0d * 255.0d);
				double inputBlueDouble = inputBlue * position[positionOffset + i] / (255.0d * 255.0d);
				double inputAlphaDouble = inputAlpha * position[positionOffset + i] / (255.0d * 255.0d);
				// A source whose alpha is zero cannot change the pixel, so the pixel is skipped
				// before the destination is even read.
				if (inputAlphaDouble <= 0)
					continue;

				// The destination is read only after the source has passed both skip checks.
				positionAlpha = (byte)((frameColors[frameColorsOffset + i] >> 24) & 0xFF);
				positionRed = (byte)((frameColors[frameColorsOffset + i] >> 16) & 0xFF);
				positionGreen = (byte)((frameColors[frameColorsOffset + i] >> 8) & 0xFF);
				positionBlue = (byte)((frameColors[frameColorsOffset + i]) & 0xFF);

				// Destination channels become fractions of 255 and are not scaled by coverage.
				double positionRedDouble = (double)positionRed / 255.0d;
				double positionGreenDouble = (double)positionGreen / 255.0d;
				double positionBlueDouble = (double)positionBlue / 255.0d;
				// A zero destination alpha is replaced by 1 before dividing, which gives 1/255
				// instead of 0. This keeps the channel/alpha ratios in the blend branches from
				// dividing by zero; with alpha 0 and red 0 the ratio is simply 0.
				double positionAlphaDouble = (positionAlpha == 0 ? 1 : (double)positionAlpha) / 255.0d;



				// Source alpha is scaled by coverage in byte arithmetic here, and the result is
				// used only for the output alpha below. (a*c + 255) >> 8 approximates a*c/255; for
				// example a = 200, c = 128 gives 25855 >> 8 = 100. At full coverage (255) the
				// alpha is left unchanged. This step runs after the doubles above, which already
				// used the unscaled byte.
				if (position[positionOffset + i] < 255)
					inputAlpha = (byte)((inputAlpha * position[positionOffset + i] + 0XFF) >> 8);

				// This is the premultiplied soft-light red channel. The first case applies when
				// the weighted source is under half its alpha, the second when the destination is
				// at most an eighth of its alpha, and the third uses the square root of the
				// destination ratio. Each case also adds the source part not covered by the
				// destination and the destination part not covered by the source.
				if (2 * inputRedDouble < inputAlphaDouble)
					positionRedDouble = positionRedDouble * (inputAlphaDouble + (1 - positionRedDouble / positionAlphaDouble) * (2 * inputRedDouble - inputAlphaDouble)) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);
				else if (8 * positionRedDouble <= positionAlphaDouble)
					positionRedDouble = positionRedDouble * (inputAlphaDouble + (1 - positionRedDouble / positionAlphaDouble) * (2 * inputRedDouble - inputAlphaDouble) * (3 - 8 * positionRedDouble / positionAlphaDouble)) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);
				else
					positionRedDouble = positionRedDouble * inputAlphaDouble + (Math.Sqrt(positionRedDouble / positionAlphaDouble) * positionAlphaDouble - positionRedDouble) * (2 * inputRedDouble - inputAlphaDouble) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);


				// Green uses the same three cases with the same alpha terms.
				if (2 * inputGreenDouble < inputAlphaDouble)
					positionGreenDouble = positionGreenDouble * (inputAlphaDouble + (1 - positionGreenDouble / positionAlphaDouble) * (2 * inputGreenDouble - inputAlphaDouble)) + inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);
				else if (8 * positionGreenDouble <= positionAlphaDouble)
					positionGreenDouble = positionGreenDouble * (inputAlphaDouble + (1 - positionGreenDouble / positionAlphaDouble) * (2 * inputGreenDouble - inputAlphaDouble) * (3 - 8 * positionGreenDouble / positionAlphaDouble)) +
						inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);
				else
					positionGreenDouble = positionGreenDouble * inputAlphaDouble + (Math.Sqrt(positionGreenDouble / positionAlphaDouble) * positionAlphaDouble - positionGreenDouble) * (2 * inputGreenDouble - inputAlphaDouble) + inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);


				// Blue works the same way; a change to one channel's formula must be made to all
				// three channels in every method.
				if (2 * inputBlueDouble < inputAlphaDouble)
					positionBlueDouble = positionBlueDouble * (inputAlphaDouble + (1 - positionBlueDouble / positionAlphaDouble) * (2 * inputBlueDouble - inputAlphaDouble)) + inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);
				else if (8 * positionBlueDouble <= positionAlphaDouble)
					positionBlueDouble = positionBlueDouble * (inputAlphaDouble + (1 - positionBlueDouble / positionAlphaDouble) * (2 * inputBlueDouble - inputAlphaDouble) * (3 - 8 * positionBlueDouble / positionAlphaDouble)) +
						inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);
				else
					positionBlueDouble = positionBlueDouble * inputAlphaDouble + (Math.Sqrt(positionBlueDouble / positionAlphaDouble) * positionAlphaDouble - positionBlueDouble) * (2 * inputBlueDouble - inputAlphaDouble) + inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);


				// Adding 0.5 before the byte cast rounds to the nearest value; for example 0.502 *
				// 255 is about 128.0, and adding 0.5 then truncating gives 128.
				positionRed = (byte)(positionRedDouble * 255.0d + 0.5d);
				positionGreen = (byte)(positionGreenDouble * 255.0d + 0.5d);
				positionBlue = (byte)(positionBlueDouble * 255.0d + 0.5d);
				// Output alpha is the union a + b - a*b/255 using the coverage-scaled source
				// alpha. For example, source 100 and destination 200 give 300 - (20255 >> 8) = 300
				// - 79 = 221. This uses the original destination byte, not the 1/255 substitute.
				positionAlpha = (byte)(inputAlpha + positionAlpha - ((inputAlpha * positionAlpha + 0XFF) >> 8));

				// The pixel is repacked in the same ARGB layout. The shifted fields do not
				// overlap, so addition gives the same bits as OR, and an alpha of 128 or more
				// produces a negative int.
				frameColors[frameColorsOffset + i] = (positionAlpha << 24) + (positionRed << 16) + (positionGreen << 8) + (positionBlue);
			}
		}

		/// <summary>
		/// Same blend as the array overload, but one solid packed ARGB source color is used for
		/// every pixel, so only coverage varies across the span.
		/// </summary>
		internal override void ChangePage(int[] frameColors, int frameColorsOffset, int numPixels, int inputColor, byte[] position, int positionOffset)
		{
			byte positionAlpha, positionRed, positionGreen, positionBlue, inputAlpha, inputRed, inputGreen, inputBlue;

			// The source color is unpacked once, before the loop, because it is constant.
			inputAlpha = (byte)((inputColor >> 24) & 0xFF);
			inputRed = (byte)((inputColor >> 16) & 0xFF);
			inputGreen = (byte)((inputColor >> 8) & 0xFF);
			inputBlue = (byte)((inputColor) & 0xFF);

			for (int i = 0; i < numPixels; i++)
			{
				if (position[positionOffset + i] == 0)
					continue;

				double inputRedDouble = inputRed * position[positionOffset + i] / (255.0d * 255.0d);
				double inputGreenDouble = inputGreen * position[positionOffset + i] / (255.0d * 255.0d);
				double inputBlueDouble = inputBlue * position[positionOffset + i] / (255.0d * 255.0d);
				double inputAlphaDouble = inputAlpha * position[positionOffset + i] / (255.0d * 255.0d);
				// With a constant source, an alpha of zero makes every pixel skip here, so the
				// whole call then changes nothing.
				if (inputAlphaDouble <= 0)
					continue;

				positionAlpha = (byte)((frameColors[frameColorsOffset + i] >> 24) & 0xFF);
				positionRed = (byte)((frameColors[frameColorsOffset + i] >> 16) & 0xFF);
				positionGreen = (byte)((frameColors[frameColorsOffset + i] >> 8) & 0xFF);
				positionBlue = (byte)((frameColors[frameColorsOffset + i]) & 0xFF);

				double positionRedDouble = (double)positionRed / 255.0d;
				double positionGreenDouble = (double)positionGreen / 255.0d;
				double positionBlueDouble = (double)positionBlue / 255.0d;
				double positionAlphaDouble = (positionAlpha == 0 ? 1 : (double)positionAlpha) / 255.0d;

				// A separate pixelAlpha leaves inputAlpha unchanged. Because inputAlpha is set
				// once outside the loop, overwriting it as the array overloads do would carry one
				// pixel's coverage scaling into every later pixel.
				byte pixelAlpha = inputAlpha;
				if (position[positionOffset + i] < 255)
					pixelAlpha = (byte)((inputAlpha * position[positionOffset + i] + 0XFF) >> 8);

				if (2 * inputRedDouble < inputAlphaDouble)
					positionRedDouble = positionRedDouble * (inputAlphaDouble + (1 - positionRedDouble / positionAlphaDouble) * (2 * inputRedDouble - inputAlphaDouble)) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);
				else if (8 * positionRedDouble <= positionAlphaDouble)
					positionRedDouble = positionRedDouble * (inputAlphaDouble + (1 - positionRedDouble / positionAlphaDouble) * (2 * inputRedDouble - inputAlphaDouble) * (3 - 8 * positionRedDouble / positionAlphaDouble)) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);
				else
					positionRedDouble = positionRedDouble * inputAlphaDouble + (Math.Sqrt(positionRedDouble / positionAlphaDouble) * positionAlphaDouble - positionRedDouble) * (2 * inputRedDouble - inputAlphaDouble) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);

				if (2 * inputGreenDouble < inputAlphaDouble)
					positionGreenDouble = positionGreenDouble * (inputAlphaDouble + (1 - positionGreenDouble / positionAlphaDouble) * (2 * inputGreenDouble - inputAlphaDouble)) + inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);
				else if (8 * positionGreenDouble <= positionAlphaDouble)
					positionGreenDouble = positionGreenDouble * (inputAlphaDouble + (1 - positionGreenDouble / positionAlphaDouble) * (2 * inputGreenDouble - inputAlphaDouble) * (3 - 8 * positionGreenDouble / positionAlphaDouble)) +
						inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);
				else
					positionGreenDouble = positionGreenDouble * inputAlphaDouble + (Math.Sqrt(positionGreenDouble / positionAlphaDouble) * positionAlphaDouble - positionGreenDouble) * (2 * inputGreenDouble - inputAlphaDouble) + inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);

				if (2 * inputBlueDouble < inputAlphaDouble)
					positionBlueDouble = positionBlueDouble * (inputAlphaDouble + (1 - positionBlueDouble / positionAlphaDouble) * (2 * inputBlueDouble - inputAlphaDouble)) + inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);
				else if (8 * positionBlueDouble <= positionAlphaDouble)
					positionBlueDouble = positionBlueDouble * (inputAlphaDouble + (1 - positionBlueDouble / positionAlphaDouble) * (2 * inputBlueDouble - inputAlphaDouble) * (3 - 8 * positionBlueDouble / positionAlphaDouble)) +
						inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);
				else
					positionBlueDouble = positionBlueDouble * inputAlphaDouble + (Math.Sqrt(positionBlueDouble / positionAlphaDouble) * positionAlphaDouble - positionBlueDouble) * (2 * inputBlueDouble - inputAlphaDouble) + inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);


				positionRed = (byte)(positionRedDouble * 255.0d + 0.5d);
				positionGreen = (byte)(positionGreenDouble * 255.0d + 0.5d);
				positionBlue = (byte)(positionBlueDouble * 255.0d + 0.5d);
				// The union uses pixelAlpha, the coverage-scaled alpha for this pixel only.
				positionAlpha = (byte)(pixelAlpha + positionAlpha - ((pixelAlpha * positionAlpha + 0XFF) >> 8));

				frameColors[frameColorsOffset + i] = (positionAlpha << 24) + (positionRed << 16) + (positionGreen << 8) + (positionBlue);
			}
		}

		/// <summary>
		/// Byte-array variant: both frame and source hold four bytes per pixel in R, G, B, A order,
		/// so pixel i starts at offset + 4*i, while position is still indexed by i alone.
		/// </summary>
		internal override void ChangePage(byte[] frameColors, int frameColorsOffset, int numPixels, byte[] inputColor, int inputColorOffset, byte[] position, int positionOffset)
		{
			byte positionAlpha, positionRed, positionGreen, positionBlue, inputAlpha, inputRed, inputGreen, inputBlue;

			for (int i = 0; i < numPixels; i++)
			{
				if (position[positionOffset + i] == 0)
					continue;

				// Source bytes are read in R, G, B, A order, unlike the ARGB bit layout of the int
				// overloads.
				inputRed = inputColor[inputColorOffset + 4 * i];
				inputGreen = inputColor[inputColorOffset + 4 * i + 1];
				inputBlue = inputColor[inputColorOffset + 4 * i + 2];
				inputAlpha = inputColor[inputColorOffset + 4 * i + 3];

				double inputRedDouble = inputRed * position[positionOffset + i] / (255.0d * 255.0d);
				double inputGreenDouble = inputGreen * position[positionOffset + i] / (255.0d * 255.0d);
				double inputBlueDouble = inputBlue * position[positionOffset + i] / (255.0d * 255.0d);
				double inputAlphaDouble = inputAlpha * position[positionOffset + i] / (255.0d * 255.0d);
				if (inputAlphaDouble <= 0)
					continue;

				// The destination is read in the same RGBA byte order.
				positionRed = frameColors[frameColorsOffset + 4 * i];
				positionGreen = frameColors[frameColorsOffset + 4 * i + 1];
				positionBlue = frameColors[frameColorsOffset + 4 * i + 2];
				positionAlpha = frameColors[frameColorsOffset + 4 * i + 3];

				double positionRedDouble = (double)positionRed / 255.0d;
				double positionGreenDouble = (double)positionGreen / 255.0d;
				double positionBlueDouble = (double)positionBlue / 255.0d;
				double positionAlphaDouble = (positionAlpha == 0 ? 1 : (double)positionAlpha) / 255.0d;

				// Reassigning inputAlpha is harmless here because it is reloaded from the array
				// for the next pixel.
				if (position[positionOffset + i] < 255)
					inputAlpha = (byte)((inputAlpha * position[positionOffset + i] + 0XFF) >> 8);

				if (2 * inputRedDouble < inputAlphaDouble)
					positionRedDouble = positionRedDouble * (inputAlphaDouble + (1 - positionRedDouble / positionAlphaDouble) * (2 * inputRedDouble - inputAlphaDouble)) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);
				else if (8 * positionRedDouble <= positionAlphaDouble)
					positionRedDouble = positionRedDouble * (inputAlphaDouble + (1 - positionRedDouble / positionAlphaDouble) * (2 * inputRedDouble - inputAlphaDouble) * (3 - 8 * positionRedDouble / positionAlphaDouble)) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);
				else
					positionRedDouble = positionRedDouble * inputAlphaDouble + (Math.Sqrt(positionRedDouble / positionAlphaDouble) * positionAlphaDouble - positionRedDouble) * (2 * inputRedDouble - inputAlphaDouble) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);

				if (2 * inputGreenDouble < inputAlphaDouble)
					positionGreenDouble = positionGreenDouble * (inputAlphaDouble + (1 - positionGreenDouble / positionAlphaDouble) * (2 * inputGreenDouble - inputAlphaDouble)) + inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);
				else if (8 * positionGreenDouble <= positionAlphaDouble)
					positionGreenDouble = positionGreenDouble * (inputAlphaDouble + (1 - positionGreenDouble / positionAlphaDouble) * (2 * inputGreenDouble - inputAlphaDouble) * (3 - 8 * positionGreenDouble / positionAlphaDouble)) +
						inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);
				else
					positionGreenDouble = positionGreenDouble * inputAlphaDouble + (Math.Sqrt(positionGreenDouble / positionAlphaDouble) * positionAlphaDouble - positionGreenDouble) * (2 * inputGreenDouble - inputAlphaDouble) + inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);

				if (2 * inputBlueDouble < inputAlphaDouble)
					positionBlueDouble = positionBlueDouble * (inputAlphaDouble + (1 - positionBlueDouble / positionAlphaDouble) * (2 * inputBlueDouble - inputAlphaDouble)) + inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);
				else if (8 * positionBlueDouble <= positionAlphaDouble)
					positionBlueDouble = positionBlueDouble * (inputAlphaDouble + (1 - positionBlueDouble / positionAlphaDouble) * (2 * inputBlueDouble - inputAlphaDouble) * (3 - 8 * positionBlueDouble / positionAlphaDouble)) +
						inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);
				else
					positionBlueDouble = positionBlueDouble * inputAlphaDouble + (Math.Sqrt(positionBlueDouble / positionAlphaDouble) * positionAlphaDouble - positionBlueDouble) * (2 * inputBlueDouble - inputAlphaDouble) + inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);


				positionRed = (byte)(positionRedDouble * 255.0d + 0.5d);
				positionGreen = (byte)(positionGreenDouble * 255.0d + 0.5d);
				positionBlue = (byte)(positionBlueDouble * 255.0d + 0.5d);
				positionAlpha = (byte)(inputAlpha + positionAlpha - ((inputAlpha * positionAlpha + 0XFF) >> 8));

				// The result is written back in place in RGBA order; bytes of skipped pixels are
				// never touched.
				frameColors[frameColorsOffset + 4 * i] = positionRed;
				frameColors[frameColorsOffset + 4 * i + 1] = positionGreen;
				frameColors[frameColorsOffset + 4 * i + 2] = positionBlue;
				frameColors[frameColorsOffset + 4 * i + 3] = positionAlpha;
			}
		}

		/// <summary>
		/// Solid-color variant for RGBA byte frames: the source is a packed ARGB int, while the
		/// destination holds four bytes per pixel.
		/// </summary>
		internal override void ChangePage(byte[] frameColors, int frameColorsOffset, int numPixels, int inputColor, byte[] position, int positionOffset)
		{
			byte positionAlpha, positionRed, positionGreen, positionBlue, inputAlpha, inputRed, inputGreen, inputBlue;

			// The source channels come from bit positions rather than byte order, so callers pass
			// the same int format as in the int-frame overloads.
			inputAlpha = (byte)((inputColor >> 24) & 0xFF);
			inputRed = (byte)((inputColor >> 16) & 0xFF);
			inputGreen = (byte)((inputColor >> 8) & 0xFF);
			inputBlue = (byte)((inputColor) & 0xFF);

			for (int i = 0; i < numPixels; i++)
			{
				if (position[positionOffset + i] == 0)
					continue;

				double inputRedDouble = inputRed * position[positionOffset + i] / (255.0d * 255.0d);
				double inputGreenDouble = inputGreen * position[positionOffset + i] / (255.0d * 255.0d);
				double inputBlueDouble = inputBlue * position[positionOffset + i] / (255.0d * 255.0d);
				double inputAlphaDouble = inputAlpha * position[positionOffset + i] / (255.0d * 255.0d);
				// With a constant source alpha of zero, every pixel is skipped here.
				if (inputAlphaDouble <= 0)
					continue;

				positionRed = frameColors[frameColorsOffset + 4 * i];
				positionGreen = frameColors[frameColorsOffset + 4 * i + 1];
				positionBlue = frameColors[frameColorsOffset + 4 * i + 2];
				positionAlpha = frameColors[frameColorsOffset + 4 * i + 3];

				double positionRedDouble = (double)positionRed / 255.0d;
				double positionGreenDouble = (double)positionGreen / 255.0d;
				double positionBlueDouble = (double)positionBlue / 255.0d;
				double positionAlphaDouble = (positionAlpha == 0 ? 1 : (double)positionAlpha) / 255.0d;

				// As in the other solid-color overload, a per-pixel copy keeps coverage scaling
				// from building up in the shared inputAlpha.
				byte pixelAlpha = inputAlpha;
				if (position[positionOffset + i] < 255)
					pixelAlpha = (byte)((inputAlpha * position[positionOffset + i] + 0XFF) >> 8);

				if (2 * inputRedDouble < inputAlphaDouble)
					positionRedDouble = positionRedDouble * (inputAlphaDouble + (1 - positionRedDouble / positionAlphaDouble) * (2 * inputRedDouble - inputAlphaDouble)) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);
				else if (8 * positionRedDouble <= positionAlphaDouble)
					positionRedDouble = positionRedDouble * (inputAlphaDouble + (1 - positionRedDouble / positionAlphaDouble) * (2 * inputRedDouble - inputAlphaDouble) * (3 - 8 * positionRedDouble / positionAlphaDouble)) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);
				else
					positionRedDouble = positionRedDouble * inputAlphaDouble + (Math.Sqrt(positionRedDouble / positionAlphaDouble) * positionAlphaDouble - positionRedDouble) * (2 * inputRedDouble - inputAlphaDouble) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);

				if (2 * inputGreenDouble < inputAlphaDouble)
					positionGreenDouble = positionGreenDouble * (inputAlphaDouble + (1 - positionGreenDouble / positionAlphaDouble) * (2 * inputGreenDouble - inputAlphaDouble)) + inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);
				else if (8 * positionGreenDouble <= positionAlphaDouble)
					positionGreenDouble = positionGreenDouble * (inputAlphaDouble + (1 - positionGreenDouble / positionAlphaDouble) * (2 * inputGreenDouble - inputAlphaDouble) * (3 - 8 * positionGreenDouble / positionAlphaDouble)) +
						inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);
				else
					positionGreenDouble = positionGreenDouble * inputAlphaDouble + (Math.Sqrt(positionGreenDouble / positionAlphaDouble) * positionAlphaDouble - positionGreenDouble) * (2 * inputGreenDouble - inputAlphaDouble) + inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);

				if (2 * inputBlueDouble < inputAlphaDouble)
					positionBlueDouble = positionBlueDouble * (inputAlphaDouble + (1 - positionBlueDouble / positionAlphaDouble) * (2 * inputBlueDouble - inputAlphaDouble)) + inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);
				else if (8 * positionBlueDouble <= positionAlphaDouble)
					positionBlueDouble = positionBlueDouble * (inputAlphaDouble + (1 - positionBlueDouble / positionAlphaDouble) * (2 * inputBlueDouble - inputAlphaDouble) * (3 - 8 * positionBlueDouble / positionAlphaDouble)) +
						inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);
				else
					positionBlueDouble = positionBlueDouble * inputAlphaDouble + (Math.Sqrt(positionBlueDouble / positionAlphaDouble) * positionAlphaDouble - positionBlueDouble) * (2 * inputBlueDouble - inputAlphaDouble) + inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);


				positionRed = (byte)(positionRedDouble * 255.0d + 0.5d);
				positionGreen = (byte)(positionGreenDouble * 255.0d + 0.5d);
				positionBlue = (byte)(positionBlueDouble * 255.0d + 0.5d);
				positionAlpha = (byte)(pixelAlpha + positionAlpha - ((pixelAlpha * positionAlpha + 0XFF) >> 8));

				// The result is stored in RGBA order at offset + 4*i.
				frameColors[frameColorsOffset + 4 * i] = positionRed;
				frameColors[frameColorsOffset + 4 * i + 1] = positionGreen;
				frameColors[frameColorsOffset + 4 * i + 2] = positionBlue;
				frameColors[frameColorsOffset + 4 * i + 3] = positionAlpha;
			}
		}

		/// <summary>
		/// Variant for an RGB destination with three bytes per pixel and an RGBA byte source; the
		/// destination has no alpha and is treated as fully opaque.
		/// </summary>
		internal override void CleanActivator(byte[] frameColors, int frameColorsOffset, int numPixels, byte[] inputColor, int inputColorOffset, byte[] position, int positionOffset)
		{
			byte positionAlpha, positionRed, positionGreen, positionBlue, inputAlpha, inputRed, inputGreen, inputBlue;

			for (int i = 0; i < numPixels; i++)
			{
				if (position[positionOffset + i] == 0)
					continue;

				inputRed = inputColor[inputColorOffset + 4 * i];
				inputGreen = inputColor[inputColorOffset + 4 * i + 1];
				inputBlue = inputColor[inputColorOffset + 4 * i + 2];
				inputAlpha = inputColor[inputColorOffset + 4 * i + 3];

				double inputRedDouble = inputRed * position[positionOffset + i] / (255.0d * 255.0d);
				double inputGreenDouble = inputGreen * position[positionOffset + i] / (255.0d * 255.0d);
				double inputBlueDouble = inputBlue * position[positionOffset + i] / (255.0d * 255.0d);
				double inputAlphaDouble = inputAlpha * position[positionOffset + i] / (255.0d * 255.0d);
				if (inputAlphaDouble <= 0)
					continue;

				// The destination stride is 3 while the source stride is 4, so the two arrays are
				// indexed differently for the same pixel.
				positionRed = frameColors[frameColorsOffset + 3 * i];
				positionGreen = frameColors[frameColorsOffset + 3 * i + 1];
				positionBlue = frameColors[frameColorsOffset + 3 * i + 2];
				// With a fixed alpha of 255, positionAlphaDouble is exactly 1. The channel/alpha
				// ratios then equal the channel values, and the terms weighted by 1 -
				// positionAlphaDouble vanish.
				positionAlpha = (byte)0XFF;

				double positionRedDouble = (double)positionRed / 255.0d;
				double positionGreenDouble = (double)positionGreen / 255.0d;
				double positionBlueDouble = (double)positionBlue / 255.0d;
				double positionAlphaDouble = (positionAlpha == 0 ? 1 : (double)positionAlpha) / 255.0d;

				if (position[positionOffset + i] < 255)
					inputAlpha = (byte)((inputAlpha * position[positionOffset + i] + 0XFF) >> 8);

				if (2 * inputRedDouble < inputAlphaDouble)
					positionRedDouble = positionRedDouble * (inputAlphaDouble + (1 - positionRedDouble / positionAlphaDouble) * (2 * inputRedDouble - inputAlphaDouble)) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);
				else if (8 * positionRedDouble <= positionAlphaDouble)
					positionRedDouble = positionRedDouble * (inputAlphaDouble + (1 - positionRedDouble / positionAlphaDouble) * (2 * inputRedDouble - inputAlphaDouble) * (3 - 8 * positionRedDouble / positionAlphaDouble)) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);
				else
					positionRedDouble = positionRedDouble * inputAlphaDouble + (Math.Sqrt(positionRedDouble / positionAlphaDouble) * positionAlphaDouble - positionRedDouble) * (2 * inputRedDouble - inputAlphaDouble) + inputRedDouble * (1 - positionAlphaDouble) + positionRedDouble * (1 - inputAlphaDouble);

				if (2 * inputGreenDouble < inputAlphaDouble)
					positionGreenDouble = positionGreenDouble * (inputAlphaDouble + (1 - positionGreenDouble / positionAlphaDouble) * (2 * inputGreenDouble - inputAlphaDouble)) + inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);
				else if (8 * positionGreenDouble <= positionAlphaDouble)
					positionGreenDouble = positionGreenDouble * (inputAlphaDouble + (1 - positionGreenDouble / positionAlphaDouble) * (2 * inputGreenDouble - inputAlphaDouble) * (3 - 8 * positionGreenDouble / positionAlphaDouble)) +
						inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);
				else
					positionGreenDouble = positionGreenDouble * inputAlphaDouble + (Math.Sqrt(positionGreenDouble / positionAlphaDouble) * positionAlphaDouble - positionGreenDouble) * (2 * inputGreenDouble - inputAlphaDouble) + inputGreenDouble * (1 - positionAlphaDouble) + positionGreenDouble * (1 - inputAlphaDouble);

				if (2 * inputBlueDouble < inputAlphaDouble)
					positionBlueDouble = positionBlueDouble * (inputAlphaDouble + (1 - positionBlueDouble / positionAlphaDouble) * (2 * inputBlueDouble - inputAlphaDouble)) + inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);
				else if (8 * positionBlueDouble <= positionAlphaDouble)
					positionBlueDouble = positionBlueDouble * (inputAlphaDouble + (1 - positionBlueDouble / positionAlphaDouble) * (2 * inputBlueDouble - inputAlphaDouble) * (3 - 8 * positionBlueDouble / positionAlphaDouble)) +
						inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);
				else
					positionBlueDouble = positionBlueDouble * inputAlphaDouble + (Math.Sqrt(positionBlueDouble / positionAlphaDouble) * positionAlphaDouble - positionBlueDouble) * (2 * inputBlueDouble - inputAlphaDouble) + inputBlueDouble * (1 - positionAlphaDouble) + positionBlueDouble * (1 - inputAlphaDouble);


				// Only color is written back, since there is no alpha byte to update.
				positionRed = (byte)(positionRedDouble * 255.0d + 0.5d);
				positionGreen = (byte)(positionGreenDouble * 255.0d + 0.5d);
				positionBlue = (byte)(positionBlueDouble * 255.0d + 0.5d);

				frameColors[frameColorsOffset + 3 * i] = positionRed;
				frameColors[frameColorsOffset + 3 * i + 1] = positionGreen;
				frameColors[frameColorsOffset + 3 * i + 2] = positionBlue;
			}
		}

		#endregion
	}
}
