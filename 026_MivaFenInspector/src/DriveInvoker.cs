/*
 * Blends source pixels into a destination buffer, pixel by pixel, under a per-pixel byte mask.
 * Every method uses the same blend, which keeps the smaller of the source colour weighted by
 * destination alpha and the destination colour weighted by source alpha, then adds what each side
 * leaves uncovered. The overloads differ in storage: packed int pixels, byte arrays with one byte
 * per channel, or a single packed int colour applied across the run. Each method is a standalone
 * loop with no shared state, so calls may come in any order and work only on the index range they
 * are given.
 */
using System;
using System.Linq;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Supplies the concrete blending loops for the members declared in AssistantSettings; every
	/// method here is an override, so callers reach them through the base type.
	/// </summary>
	class DriveInvoker : AssistantSettings
	{
		/// <summary>
		/// Blends a run of packed int source pixels from previousId, starting at outputMap, into
		/// packed int destination pixels in reasonMap, starting at childGenerator, under the mask
		/// bytes in optionsMap from lastUri. propStoreAvailable bounds the loop index, so the same
		/// index i addresses all three arrays and they must each hold enough entries past their
		/// offsets. A mask at or below the first threshold, or a scaled source alpha at or below
		/// the second, leaves that destination pixel unchanged.
		/// </summary>
		internal override void FormatPackage(int[] reasonMap, int childGenerator, int propStoreAvailable, int[] previousId, int outputMap, byte[] optionsMap, int lastUri)
		{
			// Start value and step both come from ToggleSolution rather than literals; if
			// propStoreAvailable is not above the start value, nothing in reasonMap is touched.
			for (int i = AssemblyTypePageScope.ToggleSolution(44009); i < propStoreAvailable; i += AssemblyTypePageScope.ToggleSolution(44165))
			{
				// Pixels whose mask byte does not exceed this threshold are skipped before any
				// channel is unpacked, so fully masked pixels cost only one read.
				if (optionsMap[lastUri + i] > (uint)AssemblyTypePageScope.ToggleSolution(44013))
				{
					// The four source channels are pulled out of one int by shift-and-mask pairs;
					// changing any shift here without changing the matching shift on the repack
					// line would swap channels in the output.
					byte srcAlpha = (byte)((previousId[outputMap + i] >> AssemblyTypePageScope.ToggleSolution(44017)) & AssemblyTypePageScope.ToggleSolution(44021));
					byte srcRed = (byte)((previousId[outputMap + i] >> AssemblyTypePageScope.ToggleSolution(44025)) & AssemblyTypePageScope.ToggleSolution(44029));
					byte srcGreen = (byte)((previousId[outputMap + i] >> AssemblyTypePageScope.ToggleSolution(44033)) & AssemblyTypePageScope.ToggleSolution(44037));
					byte srcBlue = (byte)(previousId[outputMap + i] & AssemblyTypePageScope.ToggleSolution(44041));
					// Only masks below this bound rescale the source; masks at or above it use the
					// source channels as read, which avoids a multiply and a rounding step per
					// channel.
					if (optionsMap[lastUri + i] < AssemblyTypePageScope.ToggleSolution(44045))
					{
						// Each channel is multiplied by the mask byte, a rounding constant is
						// added, and the total is shifted down, so the product stays within a
						// byte; colour and alpha are scaled alike, which keeps the source
						// premultiplied.
						srcRed = (byte)(((srcRed * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44049)) >> AssemblyTypePageScope.ToggleSolution(44053));
						srcGreen = (byte)(((srcGreen * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44057)) >> AssemblyTypePageScope.ToggleSolution(44061));
						srcBlue = (byte)(((srcBlue * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44065)) >> AssemblyTypePageScope.ToggleSolution(44069));
						srcAlpha = (byte)(((srcAlpha * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44073)) >> AssemblyTypePageScope.ToggleSolution(44077));
					}
					// Checked after mask scaling, so a pixel whose mask drives its alpha to or
					// below this threshold is also left alone and the destination is never
					// rewritten with an unchanged value.
					if (srcAlpha > (uint)AssemblyTypePageScope.ToggleSolution(44081))
					{
						// The destination is unpacked with the same shift-and-mask layout as the
						// source, so both buffers must share one channel order.
						byte dstAlpha = (byte)((reasonMap[childGenerator + i] >> AssemblyTypePageScope.ToggleSolution(44085)) & AssemblyTypePageScope.ToggleSolution(44089));
						byte dstRed = (byte)((reasonMap[childGenerator + i] >> AssemblyTypePageScope.ToggleSolution(44093)) & AssemblyTypePageScope.ToggleSolution(44097));
						byte dstGreen = (byte)((reasonMap[childGenerator + i] >> AssemblyTypePageScope.ToggleSolution(44101)) & AssemblyTypePageScope.ToggleSolution(44105));
						byte dstBlue = (byte)(reasonMap[childGenerator + i] & AssemblyTypePageScope.ToggleSolution(44109));
						// These complements weight the parts of each side the other does not
						// cover; because they are cast to byte, an alpha above the constant would
						// wrap rather than go negative.
						byte invDstAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44113) - dstAlpha);
						byte invSrcAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44117) - srcAlpha);
						// Example for one channel: srcRed 100, dstAlpha 200, dstRed 50, srcAlpha
						// 180 gives Min(20000, 9000) = 9000, so the destination's weighted value
						// is kept. The two uncovered terms and a rounding constant are added
						// before the shift brings the sum back into byte range.
						dstRed = (byte)((System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + (srcRed * invDstAlpha) + (dstRed * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44121)) >> AssemblyTypePageScope.ToggleSolution(44125));
						dstGreen = (byte)((System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + (srcGreen * invDstAlpha) + (dstGreen * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44129)) >> AssemblyTypePageScope.ToggleSolution(44133));
						dstBlue = (byte)((System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + (srcBlue * invDstAlpha) + (dstBlue * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44137)) >> AssemblyTypePageScope.ToggleSolution(44141));
						// The new alpha adds both alphas and subtracts their rounded, scaled
						// product, so overlapping coverage is counted once; it is computed after
						// the colour channels because those still need the old dstAlpha.
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + AssemblyTypePageScope.ToggleSolution(44145)) >> AssemblyTypePageScope.ToggleSolution(44149)));
						// Repacks with shifts and addition rather than OR; this gives the same
						// result only while each shifted channel occupies its own bits, which the
						// byte-typed channels ensure.
						reasonMap[childGenerator + i] = (dstAlpha << AssemblyTypePageScope.ToggleSolution(44153)) + (dstRed << AssemblyTypePageScope.ToggleSolution(44157)) + (dstGreen << AssemblyTypePageScope.ToggleSolution(44161)) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the packed-array overload, but the source is the single packed colour
		/// previousId applied to every pixel, and outputMap is the mask array read from optionsMap.
		/// The colour is unpacked again on each pass because the mask rescaling overwrites the
		/// local channels.
		/// </summary>
		internal override void FormatPackage(int[] reasonMap, int childGenerator, int propStoreAvailable, int previousId, byte[] outputMap, int optionsMap)
		{
			// propStoreAvailable again bounds i; reasonMap from childGenerator and outputMap from
			// optionsMap must both cover that range.
			for (int i = AssemblyTypePageScope.ToggleSolution(44169); i < propStoreAvailable; i += AssemblyTypePageScope.ToggleSolution(44325))
			{
				if (outputMap[optionsMap + i] > (uint)AssemblyTypePageScope.ToggleSolution(44173))
				{
					// Unpacking happens inside the loop rather than once before it, since a pixel
					// scaled by a partial mask must not change the colour used for the next pixel.
					byte srcAlpha = (byte)((previousId >> AssemblyTypePageScope.ToggleSolution(44177)) & AssemblyTypePageScope.ToggleSolution(44181));
					byte srcRed = (byte)((previousId >> AssemblyTypePageScope.ToggleSolution(44185)) & AssemblyTypePageScope.ToggleSolution(44189));
					byte srcGreen = (byte)((previousId >> AssemblyTypePageScope.ToggleSolution(44193)) & AssemblyTypePageScope.ToggleSolution(44197));
					byte srcBlue = (byte)(previousId & AssemblyTypePageScope.ToggleSolution(44201));
					// A mask below this bound scales all four channels of the shared colour for
					// this pixel only.
					if (outputMap[optionsMap + i] < AssemblyTypePageScope.ToggleSolution(44205))
					{
						srcRed = (byte)(((srcRed * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44209)) >> AssemblyTypePageScope.ToggleSolution(44213));
						srcGreen = (byte)(((srcGreen * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44217)) >> AssemblyTypePageScope.ToggleSolution(44221));
						srcBlue = (byte)(((srcBlue * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44225)) >> AssemblyTypePageScope.ToggleSolution(44229));
						srcAlpha = (byte)(((srcAlpha * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44233)) >> AssemblyTypePageScope.ToggleSolution(44237));
					}
					// Pixels whose scaled alpha is not above this threshold are skipped, so low
					// mask values can leave a pixel untouched even when previousId is opaque.
					if (srcAlpha > (uint)AssemblyTypePageScope.ToggleSolution(44241))
					{
						byte dstAlpha = (byte)((reasonMap[childGenerator + i] >> AssemblyTypePageScope.ToggleSolution(44245)) & AssemblyTypePageScope.ToggleSolution(44249));
						byte dstRed = (byte)((reasonMap[childGenerator + i] >> AssemblyTypePageScope.ToggleSolution(44253)) & AssemblyTypePageScope.ToggleSolution(44257));
						byte dstGreen = (byte)((reasonMap[childGenerator + i] >> AssemblyTypePageScope.ToggleSolution(44261)) & AssemblyTypePageScope.ToggleSolution(44265));
						byte dstBlue = (byte)(reasonMap[childGenerator + i] & AssemblyTypePageScope.ToggleSolution(44269));
						byte invDstAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44273) - dstAlpha);
						byte invSrcAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44277) - srcAlpha);
						dstRed = (byte)((System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + (srcRed * invDstAlpha) + (dstRed * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44281)) >> AssemblyTypePageScope.ToggleSolution(44285));
						dstGreen = (byte)((System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + (srcGreen * invDstAlpha) + (dstGreen * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44289)) >> AssemblyTypePageScope.ToggleSolution(44293));
						dstBlue = (byte)((System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + (srcBlue * invDstAlpha) + (dstBlue * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44297)) >> AssemblyTypePageScope.ToggleSolution(44301));
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + AssemblyTypePageScope.ToggleSolution(44305)) >> AssemblyTypePageScope.ToggleSolution(44309)));
						// The result is written back into the same int slot it was read from, so
						// each destination pixel is read and written once per call.
						reasonMap[childGenerator + i] = (dstAlpha << AssemblyTypePageScope.ToggleSolution(44313)) + (dstRed << AssemblyTypePageScope.ToggleSolution(44317)) + (dstGreen << AssemblyTypePageScope.ToggleSolution(44321)) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form of the per-pixel blend: source channels sit in previousId and
		/// destination channels in reasonMap as consecutive bytes, addressed by base offset plus a
		/// per-pixel stride times i plus a channel offset. The mask is read from optionsMap at
		/// lastUri + i, one byte per pixel rather than per channel. Byte order here is red, green,
		/// blue, alpha as read.
		/// </summary>
		internal override void FormatPackage(byte[] reasonMap, int childGenerator, int propStoreAvailable, byte[] previousId, int outputMap, byte[] optionsMap, int lastUri)
		{
			for (int i = AssemblyTypePageScope.ToggleSolution(44329); i < propStoreAvailable; i += AssemblyTypePageScope.ToggleSolution(44501))
			{
				if (optionsMap[lastUri + i] > (uint)AssemblyTypePageScope.ToggleSolution(44333))
				{
					// The stride multiplier and channel offsets come from ToggleSolution; source
					// and destination must use the same layout, because the destination reads and
					// writes mirror these expressions.
					byte srcRed = previousId[outputMap + AssemblyTypePageScope.ToggleSolution(44337) * i];
					byte srcGreen = previousId[outputMap + AssemblyTypePageScope.ToggleSolution(44341) * i + AssemblyTypePageScope.ToggleSolution(44345)];
					byte srcBlue = previousId[outputMap + AssemblyTypePageScope.ToggleSolution(44349) * i + AssemblyTypePageScope.ToggleSolution(44353)];
					byte srcAlpha = previousId[outputMap + AssemblyTypePageScope.ToggleSolution(44357) * i + AssemblyTypePageScope.ToggleSolution(44361)];
					// Mask scaling matches the int overloads, so byte and int buffers give
					// matching results for the same channel values.
					if (optionsMap[lastUri + i] < AssemblyTypePageScope.ToggleSolution(44365))
					{
						srcRed = (byte)(((srcRed * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44369)) >> AssemblyTypePageScope.ToggleSolution(44373));
						srcGreen = (byte)(((srcGreen * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44377)) >> AssemblyTypePageScope.ToggleSolution(44381));
						srcBlue = (byte)(((srcBlue * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44385)) >> AssemblyTypePageScope.ToggleSolution(44389));
						srcAlpha = (byte)(((srcAlpha * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44393)) >> AssemblyTypePageScope.ToggleSolution(44397));
					}
					// Destination bytes are read only once the source passes this alpha check, so
					// skipped pixels never touch reasonMap.
					if (srcAlpha > (uint)AssemblyTypePageScope.ToggleSolution(44401))
					{
						// Destination alpha is read from the buffer here, unlike OpenResource,
						// which uses a constant; this method therefore depends on the stored alpha
						// being meaningful.
						byte dstRed = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44405) * i];
						byte dstGreen = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44409) * i + AssemblyTypePageScope.ToggleSolution(44413)];
						byte dstBlue = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44417) * i + AssemblyTypePageScope.ToggleSolution(44421)];
						byte dstAlpha = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44425) * i + AssemblyTypePageScope.ToggleSolution(44429)];
						byte invDstAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44433) - dstAlpha);
						byte invSrcAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44437) - srcAlpha);
						// Each channel uses the same Min-plus-uncovered-terms formula as the
						// packed-int form; only the loads and stores differ.
						dstRed = (byte)((System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + (srcRed * invDstAlpha) + (dstRed * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44441)) >> AssemblyTypePageScope.ToggleSolution(44445));
						dstGreen = (byte)((System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + (srcGreen * invDstAlpha) + (dstGreen * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44449)) >> AssemblyTypePageScope.ToggleSolution(44453));
						dstBlue = (byte)((System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + (srcBlue * invDstAlpha) + (dstBlue * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44457)) >> AssemblyTypePageScope.ToggleSolution(44461));
						// Updated last because the three colour lines above still need the old
						// dstAlpha value.
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + AssemblyTypePageScope.ToggleSolution(44465)) >> AssemblyTypePageScope.ToggleSolution(44469)));
						// All four channels are stored back to the positions they were read from,
						// including the updated alpha.
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44473) * i] = dstRed;
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44477) * i + AssemblyTypePageScope.ToggleSolution(44481)] = dstGreen;
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44485) * i + AssemblyTypePageScope.ToggleSolution(44489)] = dstBlue;
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44493) * i + AssemblyTypePageScope.ToggleSolution(44497)] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Applies one packed colour previousId to a byte-per-channel destination, with outputMap
		/// as the mask array indexed from optionsMap. It combines the single-colour unpacking of
		/// the second overload with the byte-buffer stores of the third.
		/// </summary>
		internal override void FormatPackage(byte[] reasonMap, int childGenerator, int propStoreAvailable, int previousId, byte[] outputMap, int optionsMap)
		{
			for (int i = AssemblyTypePageScope.ToggleSolution(44505); i < propStoreAvailable; i += AssemblyTypePageScope.ToggleSolution(44677))
			{
				if (outputMap[optionsMap + i] > (uint)AssemblyTypePageScope.ToggleSolution(44509))
				{
					// The packed colour uses the same shift-and-mask layout as the int buffers,
					// while the destination uses separate bytes, so this method bridges the two
					// formats.
					byte srcAlpha = (byte)((previousId >> AssemblyTypePageScope.ToggleSolution(44513)) & AssemblyTypePageScope.ToggleSolution(44517));
					byte srcRed = (byte)((previousId >> AssemblyTypePageScope.ToggleSolution(44521)) & AssemblyTypePageScope.ToggleSolution(44525));
					byte srcGreen = (byte)((previousId >> AssemblyTypePageScope.ToggleSolution(44529)) & AssemblyTypePageScope.ToggleSolution(44533));
					byte srcBlue = (byte)(previousId & AssemblyTypePageScope.ToggleSolution(44537));
					if (outputMap[optionsMap + i] < AssemblyTypePageScope.ToggleSolution(44541))
					{
						srcRed = (byte)(((srcRed * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44545)) >> AssemblyTypePageScope.ToggleSolution(44549));
						srcGreen = (byte)(((srcGreen * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44553)) >> AssemblyTypePageScope.ToggleSolution(44557));
						srcBlue = (byte)(((srcBlue * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44561)) >> AssemblyTypePageScope.ToggleSolution(44565));
						srcAlpha = (byte)(((srcAlpha * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44569)) >> AssemblyTypePageScope.ToggleSolution(44573));
					}
					if (srcAlpha > (uint)AssemblyTypePageScope.ToggleSolution(44577))
					{
						// Destination reads use the stride-and-offset layout of the byte-array
						// overload, in red, green, blue, alpha order.
						byte dstRed = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44581) * i];
						byte dstGreen = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44585) * i + AssemblyTypePageScope.ToggleSolution(44589)];
						byte dstBlue = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44593) * i + AssemblyTypePageScope.ToggleSolution(44597)];
						byte dstAlpha = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44601) * i + AssemblyTypePageScope.ToggleSolution(44605)];
						byte invDstAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44609) - dstAlpha);
						byte invSrcAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44613) - srcAlpha);
						dstRed = (byte)((System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + (srcRed * invDstAlpha) + (dstRed * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44617)) >> AssemblyTypePageScope.ToggleSolution(44621));
						dstGreen = (byte)((System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + (srcGreen * invDstAlpha) + (dstGreen * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44625)) >> AssemblyTypePageScope.ToggleSolution(44629));
						dstBlue = (byte)((System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + (srcBlue * invDstAlpha) + (dstBlue * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44633)) >> AssemblyTypePageScope.ToggleSolution(44637));
						// As in the other overloads, alpha is updated only after the colour
						// channels have used its previous value.
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + AssemblyTypePageScope.ToggleSolution(44641)) >> AssemblyTypePageScope.ToggleSolution(44645)));
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44649) * i] = dstRed;
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44653) * i + AssemblyTypePageScope.ToggleSolution(44657)] = dstGreen;
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44661) * i + AssemblyTypePageScope.ToggleSolution(44665)] = dstBlue;
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44669) * i + AssemblyTypePageScope.ToggleSolution(44673)] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends byte-per-channel source pixels into a destination whose alpha is never read or
		/// written: only three destination bytes per pixel are loaded and stored. The destination
		/// is treated as having a fixed alpha from ToggleSolution, so the blend formula stays the
		/// same as in the four-channel overloads.
		/// </summary>
		internal override void OpenResource(byte[] reasonMap, int childGenerator, int propStoreAvailable, byte[] previousId, int outputMap, byte[] optionsMap, int lastUri)
		{
			for (int i = AssemblyTypePageScope.ToggleSolution(44681); i < propStoreAvailable; i += AssemblyTypePageScope.ToggleSolution(44833))
			{
				if (optionsMap[lastUri + i] > (uint)AssemblyTypePageScope.ToggleSolution(44685))
				{
					// The source still carries four channels, and its alpha drives both the
					// threshold test and the uncovered weighting of the destination.
					byte srcRed = previousId[outputMap + AssemblyTypePageScope.ToggleSolution(44689) * i];
					byte srcGreen = previousId[outputMap + AssemblyTypePageScope.ToggleSolution(44693) * i + AssemblyTypePageScope.ToggleSolution(44697)];
					byte srcBlue = previousId[outputMap + AssemblyTypePageScope.ToggleSolution(44701) * i + AssemblyTypePageScope.ToggleSolution(44705)];
					byte srcAlpha = previousId[outputMap + AssemblyTypePageScope.ToggleSolution(44709) * i + AssemblyTypePageScope.ToggleSolution(44713)];
					if (optionsMap[lastUri + i] < AssemblyTypePageScope.ToggleSolution(44717))
					{
						srcRed = (byte)(((srcRed * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44721)) >> AssemblyTypePageScope.ToggleSolution(44725));
						srcGreen = (byte)(((srcGreen * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44729)) >> AssemblyTypePageScope.ToggleSolution(44733));
						srcBlue = (byte)(((srcBlue * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44737)) >> AssemblyTypePageScope.ToggleSolution(44741));
						srcAlpha = (byte)(((srcAlpha * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(44745)) >> AssemblyTypePageScope.ToggleSolution(44749));
					}
					// A source whose scaled alpha does not clear this threshold leaves all three
					// destination bytes untouched.
					if (srcAlpha > (uint)AssemblyTypePageScope.ToggleSolution(44753))
					{
						byte dstRed = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44757) * i];
						byte dstGreen = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44761) * i + AssemblyTypePageScope.ToggleSolution(44765)];
						byte dstBlue = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44769) * i + AssemblyTypePageScope.ToggleSolution(44773)];
						// A fixed value replaces a per-pixel read, and nothing is written back for
						// alpha, so any fourth byte in reasonMap is preserved as it was.
						byte dstAlpha = (byte)AssemblyTypePageScope.ToggleSolution(44777);
						byte invDstAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44781) - dstAlpha);
						byte invSrcAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44785) - srcAlpha);
						// With dstAlpha fixed, the Min and invDstAlpha terms weigh every pixel the
						// same way, so the result depends only on the source colour, the source
						// alpha and the old destination channel.
						dstRed = (byte)((System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + (srcRed * invDstAlpha) + (dstRed * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44789)) >> AssemblyTypePageScope.ToggleSolution(44793));
						dstGreen = (byte)((System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + (srcGreen * invDstAlpha) + (dstGreen * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44797)) >> AssemblyTypePageScope.ToggleSolution(44801));
						dstBlue = (byte)((System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + (srcBlue * invDstAlpha) + (dstBlue * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44805)) >> AssemblyTypePageScope.ToggleSolution(44809));
						// Only the three colour bytes are stored; the stride and offsets must
						// match the reads above or a channel would land in the wrong byte.
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44813) * i] = dstRed;
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44817) * i + AssemblyTypePageScope.ToggleSolution(44821)] = dstGreen;
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44825) * i + AssemblyTypePageScope.ToggleSolution(44829)] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form of the fixed-alpha blend: the packed colour previousId is unpacked
		/// per pixel, scaled by the mask in outputMap at optionsMap + i, and blended into three
		/// destination bytes in reasonMap.
		/// </summary>
		internal override void OpenResource(byte[] reasonMap, int childGenerator, int propStoreAvailable, int previousId, byte[] outputMap, int optionsMap)
		{
			for (int i = AssemblyTypePageScope.ToggleSolution(44837); i < propStoreAvailable; i += AssemblyTypePageScope.ToggleSolution(44989))
			{
				if (outputMap[optionsMap + i] > (uint)AssemblyTypePageScope.ToggleSolution(44841))
				{
					// The source alpha is still unpacked from previousId even though the
					// destination alpha is fixed, because it weights the old destination channels
					// and gates the write.
					byte srcAlpha = (byte)((previousId >> AssemblyTypePageScope.ToggleSolution(44845)) & AssemblyTypePageScope.ToggleSolution(44849));
					byte srcRed = (byte)((previousId >> AssemblyTypePageScope.ToggleSolution(44853)) & AssemblyTypePageScope.ToggleSolution(44857));
					byte srcGreen = (byte)((previousId >> AssemblyTypePageScope.ToggleSolution(44861)) & AssemblyTypePageScope.ToggleSolution(44865));
					byte srcBlue = (byte)(previousId & AssemblyTypePageScope.ToggleSolution(44869));
					if (outputMap[optionsMap + i] < AssemblyTypePageScope.ToggleSolution(44873))
					{
						srcRed = (byte)(((srcRed * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44877)) >> AssemblyTypePageScope.ToggleSolution(44881));
						srcGreen = (byte)(((srcGreen * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44885)) >> AssemblyTypePageScope.ToggleSolution(44889));
						srcBlue = (byte)(((srcBlue * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44893)) >> AssemblyTypePageScope.ToggleSolution(44897));
						srcAlpha = (byte)(((srcAlpha * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(44901)) >> AssemblyTypePageScope.ToggleSolution(44905));
					}
					if (srcAlpha > (uint)AssemblyTypePageScope.ToggleSolution(44909))
					{
						byte dstRed = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44913) * i];
						byte dstGreen = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44917) * i + AssemblyTypePageScope.ToggleSolution(44921)];
						byte dstBlue = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44925) * i + AssemblyTypePageScope.ToggleSolution(44929)];
						// A constant is used here just as in the byte-array OpenResource overload,
						// so both overloads treat the destination the same way.
						byte dstAlpha = (byte)AssemblyTypePageScope.ToggleSolution(44933);
						byte invDstAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44937) - dstAlpha);
						byte invSrcAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(44941) - srcAlpha);
						dstRed = (byte)((System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + (srcRed * invDstAlpha) + (dstRed * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44945)) >> AssemblyTypePageScope.ToggleSolution(44949));
						dstGreen = (byte)((System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + (srcGreen * invDstAlpha) + (dstGreen * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44953)) >> AssemblyTypePageScope.ToggleSolution(44957));
						dstBlue = (byte)((System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + (srcBlue * invDstAlpha) + (dstBlue * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(44961)) >> AssemblyTypePageScope.ToggleSolution(44965));
						// No alpha byte is written, which keeps reasonMap's per-pixel layout
						// limited to the three colour channels addressed here.
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44969) * i] = dstRed;
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44973) * i + AssemblyTypePageScope.ToggleSolution(44977)] = dstGreen;
						reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(44981) * i + AssemblyTypePageScope.ToggleSolution(44985)] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends grey-plus-alpha source pixels into a single-byte grey destination with a fixed
		/// alpha. The source uses a stride and offset per pixel, while the destination and mask
		/// advance by one byte per i.
		/// </summary>
		internal override void PrintDrive(byte[] reasonMap, int childGenerator, int propStoreAvailable, byte[] previousId, int outputMap, byte[] optionsMap, int lastUri)
		{
			// Declared once before the loop because it never changes; every pixel shares the same
			// destination alpha and its complement.
			byte dstAlpha = (byte)AssemblyTypePageScope.ToggleSolution(44993);
			for (int i = AssemblyTypePageScope.ToggleSolution(44997); i < propStoreAvailable; i += AssemblyTypePageScope.ToggleSolution(45049))
			{
				if (optionsMap[lastUri + i] > (uint)AssemblyTypePageScope.ToggleSolution(45001))
				{
					// The grey byte is at the stride position and alpha at that position plus an
					// offset, so previousId must hold both for every i up to propStoreAvailable.
					byte srcGray = previousId[outputMap + AssemblyTypePageScope.ToggleSolution(45005) * i];
					byte srcAlpha = previousId[outputMap + AssemblyTypePageScope.ToggleSolution(45009) * i + AssemblyTypePageScope.ToggleSolution(45013)];
					// Grey and alpha are both scaled by the mask here, so the source stays
					// premultiplied the way the colour overloads premultiply their channels.
					if (optionsMap[lastUri + i] < AssemblyTypePageScope.ToggleSolution(45017))
					{
						srcGray = (byte)(((srcGray * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(45021)) >> AssemblyTypePageScope.ToggleSolution(45025));
						srcAlpha = (byte)(((srcAlpha * optionsMap[lastUri + i]) + AssemblyTypePageScope.ToggleSolution(45021)) >> AssemblyTypePageScope.ToggleSolution(45025));
					}
					// Pixels whose scaled alpha does not clear the threshold leave reasonMap
					// unchanged.
					if (srcAlpha > (uint)AssemblyTypePageScope.ToggleSolution(45029))
					{
						// The destination holds one byte per pixel at childGenerator + i, with no
						// stride, unlike the source.
						byte dstGray = reasonMap[childGenerator + i];
						byte invDstAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(45033) - dstAlpha);
						byte invSrcAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(45037) - srcAlpha);
						// The same Min-plus-uncovered-terms formula as the colour overloads,
						// applied to one channel; example: srcGray 100, dstAlpha 200, dstGray 50,
						// srcAlpha 180 gives Min(20000, 9000) = 9000 before the other terms are
						// added.
						dstGray = (byte)((System.Math.Min(srcGray * dstAlpha, dstGray * srcAlpha) + (srcGray * invDstAlpha) + (dstGray * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(45041)) >> AssemblyTypePageScope.ToggleSolution(45045));
						reasonMap[childGenerator + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Applies one packed grey-and-alpha value previousId to a grey destination, with outputMap
		/// as the mask array read from optionsMap. It uses the same fixed destination alpha as the
		/// other PrintDrive overload.
		/// </summary>
		internal override void PrintDrive(byte[] reasonMap, int childGenerator, int propStoreAvailable, int previousId, byte[] outputMap, int optionsMap)
		{
			// Hoisted out of the loop, so invDstAlpha is the same for every pixel in the run.
			byte dstAlpha = (byte)AssemblyTypePageScope.ToggleSolution(45053);
			for (int i = AssemblyTypePageScope.ToggleSolution(45057); i < propStoreAvailable; i += AssemblyTypePageScope.ToggleSolution(45109))
			{
				if (outputMap[optionsMap + i] > (uint)AssemblyTypePageScope.ToggleSolution(45061))
				{
					// Only two fields are unpacked from previousId: alpha by shift and mask, and
					// grey from the masked low bits.
					byte srcAlpha = (byte)((previousId >> AssemblyTypePageScope.ToggleSolution(45065)) & AssemblyTypePageScope.ToggleSolution(45069));
					byte srcGray = (byte)(previousId & AssemblyTypePageScope.ToggleSolution(45073));
					if (outputMap[optionsMap + i] < AssemblyTypePageScope.ToggleSolution(45077))
					{
						srcGray = (byte)(((srcGray * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(45081)) >> AssemblyTypePageScope.ToggleSolution(45085));
						srcAlpha = (byte)(((srcAlpha * outputMap[optionsMap + i]) + AssemblyTypePageScope.ToggleSolution(45081)) >> AssemblyTypePageScope.ToggleSolution(45085));
					}
					if (srcAlpha > (uint)AssemblyTypePageScope.ToggleSolution(45089))
					{
						// Read only after the alpha gate passes, so masked-out pixels never load
						// or store the destination.
						byte dstGray = reasonMap[childGenerator + i];
						byte invDstAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(45093) - dstAlpha);
						byte invSrcAlpha = (byte)(AssemblyTypePageScope.ToggleSolution(45097) - srcAlpha);
						// The result is cast to byte and stored in place, so each grey destination
						// byte is updated at most once per call.
						dstGray = (byte)((System.Math.Min(srcGray * dstAlpha, dstGray * srcAlpha) + (srcGray * invDstAlpha) + (dstGray * invSrcAlpha) + AssemblyTypePageScope.ToggleSolution(45101)) >> AssemblyTypePageScope.ToggleSolution(45105));
						reasonMap[childGenerator + i] = dstGray;
					}
				}
			}
		}
	}
}
