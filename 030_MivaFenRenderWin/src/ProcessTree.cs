/*
 * Resamples a four-byte-per-pixel image for a run of output pixels. For each pixel it maps the
 * position through lastCaption, then sums a neighbourhood of source pixels, weighting each by
 * entries of colorTable. It divides the sums by the total weight, clamps each channel to 0..255
 * and packs the four channels into one int. An optional maskSampler is sampled for the same run,
 * and its values replace the top byte of each result.
 */
namespace MivaFen.Render.Win {
internal class ProcessTree : PathLoader {
	private AssemblyConverter maskSampler;
	protected byte[] containerSet;
	protected int activeVariable;
	protected int currentQuery;
	/// <summary>
	/// Shift that turns the product of two colorTable weights back into a weight; it pairs with the
	/// rounding term 8192, which is half of 1 &lt;&lt; 14.
	/// </summary>
	protected int colorMap = 14;

	internal ProcessTree(MivaFen.Content.PdfVisualImage image,
		DriveTree iterator,
		ContextLayout layout,
		byte mode,
		AssemblyConverter maskSampler)
		: base ( image, iterator, layout, mode ) {
		// Four bytes per source pixel; the sample index is multiplied by this.
		nextQuery = 4;
		activeVariable = image.Width;
		currentQuery = image.Height;
		this.maskSampler = maskSampler;

		// Only the first strip is read, so it must hold every image row.
		containerSet = (image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
	}

	internal override void SaveEmulator(int[] pixels, int pixelOffset, int pointX, int pointY, int count) {
		lastCaption.SearchContext(pointX + queryHeader,
		pointY + containerHeader,
		count );

		var byteVectors = new int[4];
		int vectorIndex = 0;
		int outputIndex = pixelOffset;

		uint uniAssured = reasonLength.UncheckConnection;
		// Coordinates carry 8 fraction bits; assuranceTotal is uniAssured shifted into that scale,
		// and the weight indices stop once they reach it.
		int assuranceTotal = ( int )uniAssured << AssemblyStack.pathInitialized;
		int xAssurerValue = ( int )uniAssured * fontList >> 1;
		int yAssurerValue = ( int )uniAssured * outputAvailable >> 1;

		short[] colorTable = reasonLength.DeployDirectory;

		// The mask values for the run are fetched before the loop changes pointX and pointY, so
		// they use the starting position.
		int[] tagAllocation = new int[count];

		if ( maskSampler != null ) {
			maskSampler.SaveEmulator ( tagAllocation,
				0,
				pointX,
				pointY,
				count );
		}

		do {
			// Calculate.
			lastCaption.CloseTextFile( ref pointX,
			ref pointY );

			// Offset x & y.
			pointX += messageDisposed - xAssurerValue;
			pointY += cancelID - yAssurerValue;

			// Combine pixels.
			byteVectors[0] = byteVectors[1] = byteVectors[2] = byteVectors[3] = 0x2000;
			// Integer part of the sample position; the low 8 bits pick the starting weight index.
			int yAssurer = pointY >> AssemblyStack.pathInitialized;

			int yShift = ( ( 255 - ( pointY & 255 )) * idCount ) >> AssemblyStack.pathInitialized;
			int assureTotal = 0;

			int xAssurer = pointX >> AssemblyStack.pathInitialized;
			int xShift = ( ( 255 - ( pointX & 255 )) * activeId ) >> AssemblyStack.pathInitialized;
			int xYShift = xShift;

			int xAssurerBase = xAssurer;
			int yAssurerBase = yAssurer;

			int y = yAssurerBase;
			int x = xAssurerBase;

			while ( true ) {
				y = yAssurerBase;

				// Rows and columns outside the image reuse the nearest edge pixel.
				if ( y < 0 ) {
					y = 0;
				} else if ( y >= currentQuery ) {
					y = currentQuery - 1;
				}

				int xYAssurer = colorTable[yShift];

				xShift = xYShift;

				while ( true ) {
					x = xAssurerBase;

					if ( x < 0 ) {
						x = 0;
					} else if ( x >= activeVariable ) {
						x = activeVariable - 1;
					}

					// Calculate.
					vectorIndex = ( ( currentQuery - y - 1 ) * activeVariable + x ) * nextQuery;

					// Assure pixel.
					int assurer = ( xYAssurer * colorTable[xShift] + 8192 ) >> colorMap;

					byteVectors[0] += containerSet[vectorIndex] * assurer;
					byteVectors[1] += containerSet[vectorIndex + 1] * assurer;
					byteVectors[2] += containerSet[vectorIndex + 2] * assurer;
					byteVectors[3] += containerSet[vectorIndex + 3] * assurer;

					assureTotal += assurer;

					xShift += activeId;

					// A row ends once the column weight index reaches assuranceTotal, so the step
					// activeId sets how many columns each row covers.
					if ( xShift >= assuranceTotal ) {
						break;
					}

					++xAssurerBase;
				}

				yShift += idCount;

				if ( yShift >= assuranceTotal ) {
					break;
				}

				xAssurerBase = xAssurer;
				++yAssurerBase;
			}

			// Normalize.
			byteVectors[0] /= assureTotal;
			byteVectors[1] /= assureTotal;
			byteVectors[2] /= assureTotal;
			byteVectors[3] /= assureTotal;

			if ( byteVectors[0] < 0 ) {
				byteVectors[0] = 0;
			}

			if ( byteVectors[1] < 0 ) {
				byteVectors[1] = 0;
			}

			if ( byteVectors[2] < 0 ) {
				byteVectors[2] = 0;
			}

			if ( byteVectors[3] < 0 ) {
				byteVectors[3] = 0;
			}

			if ( byteVectors[3] > AssemblyStack.reasonLength ) {
				byteVectors[3] = AssemblyStack.reasonLength;
			}

			if ( byteVectors[0] > AssemblyStack.reasonLength ) {
				byteVectors[0] = AssemblyStack.reasonLength;
			}

			if ( byteVectors[1] > AssemblyStack.reasonLength ) {
				byteVectors[1] = AssemblyStack.reasonLength;
			}

			if ( byteVectors[2] > AssemblyStack.reasonLength ) {
				byteVectors[2] = AssemblyStack.reasonLength;
			}

			// Channel 3 is scaled by reason and moved to the top byte, while channels 0, 1 and 2
			// fill bits 16, 8 and 0. With reason 256, a channel value of 200 gives (200 * 256 +
			// 255) >> 8 = 200.
			pixels[pixelOffset] = ( ( byteVectors[3] * reason + 255 ) >> AssemblyStack.pathInitialized << 24 ) +
				( byteVectors[0] << 16 ) +
				( byteVectors[1] << 8 ) +
				byteVectors[2];

			++pixelOffset;

			// The iterator is replaced after each pixel, so the next pixel's position comes from
			// the advanced state.
			lastCaption = DriveTree.EnableEmulator(lastCaption);

			--count;
		} while ( count > 0 );

		if ( maskSampler != null ) {
			for ( int itemIndex = 0; itemIndex < tagAllocation.Length; ++itemIndex ) {
				// Keeps the low 24 bits of each pixel and puts the mask's low byte, scaled by
				// reason, in the top byte.
				pixels[outputIndex + itemIndex] = ( pixels[outputIndex + itemIndex] & 16777215 ) +
					( ( ( tagAllocation[itemIndex] & AssemblyStack.reasonLength ) * reason + 255 ) >> AssemblyStack.pathInitialized << 24 );
			}
		}
	}
}
}
