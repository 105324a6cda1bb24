/*
 * Blends either a second image or a single colour onto a destination buffer in place, with one
 * overload for each pixel layout: packed 32-bit ints, byte buffers with four values per pixel,
 * byte buffers with three colour values per pixel, and gray byte buffers. Every overload follows
 * the same path. It steps a pixel counter and skips pixels whose mask byte fails a gate. It scales
 * the incoming alpha by the mask when the mask is below a second threshold, and skips again if the
 * scaled alpha fails a third check. It then mixes each colour channel with a two-arm formula and
 * writes the result back. The class keeps no state, so calls can come in any order, and each call
 * writes only inside the destination range it is given.
 */
namespace MivaFen.Inspector
{
	/// <summary>
	/// Blend routines that write onto a pixel buffer in place. Each overload walks count
	/// pixels from a start offset. Each pixel is gated by a per-pixel mask byte, and the source
	/// alpha is scaled by that mask. The colour channels are then mixed with the destination by
	/// that weight. Nothing here checks bounds, so the caller must size every array to cover the
	/// last pixel at its offset.
	/// </summary>
	internal class ColorDodgeBlendCompositor : BlendCompositor
	{
		/// <summary>
		/// Holds no fields, so every overload works only on its arguments and one instance can
		/// serve any number of calls.
		/// </summary>
		public ColorDodgeBlendCompositor()
		{
		}



		/// <summary>
		/// Source-image blend onto packed 32-bit pixels. Destination pixels start at
		/// dstOffset, source pixels at srcOffset and mask bytes at maskOffset, all
		/// indexed by the same pixel counter. If count is zero or negative, no pixel is
		/// touched.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			// The one counter indexes dst, src and mask together, so the three arrays advance in
			// step. Its start and step come from SaveLine, as does every numeric constant in these
			// methods.
			for (int adioStreamState = PaneManagerContextEditor.SaveLine(57006); adioStreamState < count; adioStreamState += PaneManagerContextEditor.SaveLine(57186))
			{
				// Mask gate: when the mask byte does not exceed this value, the pixel is skipped
				// before any source or destination word is read.
				if (mask[maskOffset + adioStreamState] > PaneManagerContextEditor.SaveLine(57010))
				{
					// Unpack the source word field by field with shift and mask. The mask scales
					// this first field, and the formulas below use it as the alpha: it multiplies
					// the destination channels, it divides the source channels and it feeds the
					// output alpha. The other three fields are colour channels.
					byte timerLogRecord = (byte)((src[srcOffset + adioStreamState] >> PaneManagerContextEditor.SaveLine(57014)) & PaneManagerContextEditor.SaveLine(57018));
					byte layoutTwo = (byte)((src[srcOffset + adioStreamState] >> PaneManagerContextEditor.SaveLine(57022)) & PaneManagerContextEditor.SaveLine(57026));
					byte managerProgressDlg = (byte)((src[srcOffset + adioStreamState] >> PaneManagerContextEditor.SaveLine(57030)) & PaneManagerContextEditor.SaveLine(57034));
					byte processBuilderParts = (byte)(src[srcOffset + adioStreamState] & PaneManagerContextEditor.SaveLine(57038));
					// Scaling happens only when the mask byte is below this threshold. At or above
					// it, the unpacked alpha is used as it is.
					if (mask[maskOffset + adioStreamState] < PaneManagerContextEditor.SaveLine(57042))
					{
						// Multiply by the mask byte, add a rounding term and shift back down. The
						// product of two bytes is at most 65025.
						timerLogRecord = (byte)((timerLogRecord * mask[maskOffset + adioStreamState] + PaneManagerContextEditor.SaveLine(57046)) >> PaneManagerContextEditor.SaveLine(57050));
					}
					// Second gate, on the scaled alpha: a weak mask can push it below this value,
					// and then the destination word keeps its old value. The divisions by this
					// alpha further down run only inside this branch.
					if (timerLogRecord > PaneManagerContextEditor.SaveLine(57054))
					{
						// Unpack the destination word. Its first field plays the destination-alpha
						// role below and weights the source channels, and the other three pair in
						// order with the source colour channels.
						byte asynchondDescriptionView = (byte)((dst[dstOffset + adioStreamState] >> PaneManagerContextEditor.SaveLine(57058)) & PaneManagerContextEditor.SaveLine(57062));
						byte preferencesPass = (byte)((dst[dstOffset + adioStreamState] >> PaneManagerContextEditor.SaveLine(57066)) & PaneManagerContextEditor.SaveLine(57070));
						byte isVisibleDisconnectTextbox = (byte)((dst[dstOffset + adioStreamState] >> PaneManagerContextEditor.SaveLine(57074)) & PaneManagerContextEditor.SaveLine(57078));
						byte reverseTabStore = (byte)(dst[dstOffset + adioStreamState] & PaneManagerContextEditor.SaveLine(57082));
						// Complements of the two alphas against a constant. The first weights the
						// source channels and the second weights the destination channels in both
						// arms of the channel formulas.
						byte layoutCapacity = (byte)(PaneManagerContextEditor.SaveLine(57086) - asynchondDescriptionView);
						byte processesTurned = (byte)(PaneManagerContextEditor.SaveLine(57090) - timerLogRecord);
						// Cross products of two bytes each: destination channel times source
						// alpha, source channel times destination alpha, then the two alphas
						// together. They are computed before any channel variable is reassigned,
						// so every formula reads old destination values. Example: a source alpha
						// of 200 and a destination alpha of 100 give an alpha product of 20000.
						int dampingRunningSim = preferencesPass * timerLogRecord;
						int verticalParseHeaders = isVisibleDisconnectTextbox * timerLogRecord;
						int orbsFacesCollider = reverseTabStore * timerLogRecord;
						int loaderBitsIamtotf = layoutTwo * asynchondDescriptionView;
						int remoteTaskNext = managerProgressDlg * asynchondDescriptionView;
						int addonConditionButton = processBuilderParts * asynchondDescriptionView;
						int cancelTimer = timerLogRecord * asynchondDescriptionView;
						// The arm is chosen per channel. If source channel times destination alpha
						// plus destination channel times source alpha reaches the alpha product,
						// the first arm adds the alpha product to the two complement-weighted
						// terms and shifts down. Otherwise the second arm divides the
						// destination-times-alpha product by a term built from the source channel
						// shifted and divided by the alpha, and then adds the same weighted terms.
						// Example: source 50 with destination alpha 100 gives 5000, and
						// destination 80 with source alpha 200 gives 16000. 21000 reaches 20000,
						// so the first arm runs.
						preferencesPass = (byte)((loaderBitsIamtotf + dampingRunningSim >= cancelTimer) ? ((cancelTimer + layoutTwo * layoutCapacity + preferencesPass * processesTurned + PaneManagerContextEditor.SaveLine(57110)) >> PaneManagerContextEditor.SaveLine(57114))
							: (dampingRunningSim / (PaneManagerContextEditor.SaveLine(57094) - (layoutTwo << PaneManagerContextEditor.SaveLine(57098)) / timerLogRecord) + ((layoutTwo * layoutCapacity + preferencesPass * processesTurned + PaneManagerContextEditor.SaveLine(57102)) >> PaneManagerContextEditor.SaveLine(57106))));
						// Same two-arm formula for the next channel. It reads only this channel's
						// old source and destination values plus the shared alpha terms, so the
						// three channel lines do not depend on one another.
						isVisibleDisconnectTextbox = (byte)((remoteTaskNext + verticalParseHeaders >= cancelTimer) ? ((cancelTimer + managerProgressDlg * layoutCapacity + isVisibleDisconnectTextbox * processesTurned + PaneManagerContextEditor.SaveLine(57134)) >> PaneManagerContextEditor.SaveLine(57138))
							: (verticalParseHeaders / (PaneManagerContextEditor.SaveLine(57118) - (managerProgressDlg << PaneManagerContextEditor.SaveLine(57122)) / timerLogRecord) + ((managerProgressDlg * layoutCapacity + isVisibleDisconnectTextbox * processesTurned + PaneManagerContextEditor.SaveLine(57126)) >> PaneManagerContextEditor.SaveLine(57130))));
						// Last colour channel. In the second arm the inner division by the alpha
						// runs before the outer one, and both are integer divisions, so fractions
						// are dropped at each step.
						reverseTabStore = (byte)((addonConditionButton + orbsFacesCollider >= cancelTimer) ? ((cancelTimer + processBuilderParts * layoutCapacity + reverseTabStore * processesTurned + PaneManagerContextEditor.SaveLine(57158)) >> PaneManagerContextEditor.SaveLine(57162))
							: (orbsFacesCollider / (PaneManagerContextEditor.SaveLine(57142) - (processBuilderParts << PaneManagerContextEditor.SaveLine(57146)) / timerLogRecord) + ((processBuilderParts * layoutCapacity + reverseTabStore * processesTurned + PaneManagerContextEditor.SaveLine(57150)) >> PaneManagerContextEditor.SaveLine(57154))));
						// Output alpha: the two alphas summed, minus their rounded, shifted
						// product. It comes after the channels because it reassigns the
						// destination-alpha variable, and the channel lines read that alpha only
						// through the products and complement computed earlier.
						asynchondDescriptionView = (byte)((timerLogRecord + asynchondDescriptionView) - ((timerLogRecord * asynchondDescriptionView + PaneManagerContextEditor.SaveLine(57166)) >> PaneManagerContextEditor.SaveLine(57170)));
						// Repack in the destination's field order, joining the shifted fields by
						// addition. The word is written only on this path, so a pixel turned away
						// by either gate keeps its old value.
						dst[dstOffset + adioStreamState] = (asynchondDescriptionView << PaneManagerContextEditor.SaveLine(57174)) + (preferencesPass << PaneManagerContextEditor.SaveLine(57178)) +
											  (isVisibleDisconnectTextbox << PaneManagerContextEditor.SaveLine(57182)) + reverseTabStore;
					}
				}
			}
		}



		/// <summary>
		/// Solid-colour blend onto packed 32-bit pixels. The colour comes as one packed int,
		/// color, and the mask bytes start at maskOffset in mask.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			// Same loop shape as the source-image overload, but the source fields come from the
			// one color argument rather than from a word for each pixel.
			for (int ratioTolerance = PaneManagerContextEditor.SaveLine(57190); ratioTolerance < count; ratioTolerance += PaneManagerContextEditor.SaveLine(57370))
			{
				if (mask[maskOffset + ratioTolerance] > PaneManagerContextEditor.SaveLine(57194))
				{
					// The colour is unpacked inside the loop because the mask scaling below
					// reassigns the alpha variable. Unpacking it again for each pixel restores the
					// unscaled alpha before the next mask byte is applied.
					byte clampDatum = (byte)((color >> PaneManagerContextEditor.SaveLine(57198)) & PaneManagerContextEditor.SaveLine(57202));
					byte ditherStyles = (byte)((color >> PaneManagerContextEditor.SaveLine(57206)) & PaneManagerContextEditor.SaveLine(57210));
					byte robotNearLayout = (byte)((color >> PaneManagerContextEditor.SaveLine(57214)) & PaneManagerContextEditor.SaveLine(57218));
					byte thirdsOptimization = (byte)(color & PaneManagerContextEditor.SaveLine(57222));
					// Below this threshold the colour's alpha is scaled by this pixel's mask byte;
					// otherwise the colour's own alpha is used.
					if (mask[maskOffset + ratioTolerance] < PaneManagerContextEditor.SaveLine(57226))
					{
						clampDatum = (byte)((clampDatum * mask[maskOffset + ratioTolerance] + PaneManagerContextEditor.SaveLine(57230)) >> PaneManagerContextEditor.SaveLine(57234));
					}
					// If the scaled alpha fails this check, the destination word keeps its old
					// value. The divisions by this alpha below run only in this branch.
					if (clampDatum > PaneManagerContextEditor.SaveLine(57238))
					{
						// Unpack the destination word. The first field is the destination alpha,
						// and the other three pair in order with the colour channels.
						byte githubReleasesContentparser = (byte)((dst[dstOffset + ratioTolerance] >> PaneManagerContextEditor.SaveLine(57242)) & PaneManagerContextEditor.SaveLine(57246));
						byte keyValue = (byte)((dst[dstOffset + ratioTolerance] >> PaneManagerContextEditor.SaveLine(57250)) & PaneManagerContextEditor.SaveLine(57254));
						byte drawings = (byte)((dst[dstOffset + ratioTolerance] >> PaneManagerContextEditor.SaveLine(57258)) & PaneManagerContextEditor.SaveLine(57262));
						byte subsetblockblue = (byte)(dst[dstOffset + ratioTolerance] & PaneManagerContextEditor.SaveLine(57266));
						byte renderingContext = (byte)(PaneManagerContextEditor.SaveLine(57270) - githubReleasesContentparser);
						byte alertLine = (byte)(PaneManagerContextEditor.SaveLine(57274) - clampDatum);
						// Same cross products as the source-image overload. The colour channels
						// stay the same for the whole call, and only the alpha and the destination
						// values change from pixel to pixel.
						int abstractView = keyValue * clampDatum;
						int referencesOther = drawings * clampDatum;
						int chooses = subsetblockblue * clampDatum;
						int propertyLoaded = ditherStyles * githubReleasesContentparser;
						int rebuildImage = robotNearLayout * githubReleasesContentparser;
						int requiresSave = thirdsOptimization * githubReleasesContentparser;
						int cancelNext = clampDatum * githubReleasesContentparser;
						// Two-arm channel formula as in the source-image overload. The arm is
						// still chosen for each pixel, because the test depends on the destination
						// channel and the destination alpha.
						keyValue = (byte)((propertyLoaded + abstractView >= cancelNext) ? ((cancelNext + ditherStyles * renderingContext + keyValue * alertLine + PaneManagerContextEditor.SaveLine(57294)) >> PaneManagerContextEditor.SaveLine(57298))
							: (abstractView / (PaneManagerContextEditor.SaveLine(57278) - (ditherStyles << PaneManagerContextEditor.SaveLine(57282)) / clampDatum) + ((ditherStyles * renderingContext + keyValue * alertLine + PaneManagerContextEditor.SaveLine(57286)) >> PaneManagerContextEditor.SaveLine(57290))));
						drawings = (byte)((rebuildImage + referencesOther >= cancelNext) ? ((cancelNext + robotNearLayout * renderingContext + drawings * alertLine + PaneManagerContextEditor.SaveLine(57318)) >> PaneManagerContextEditor.SaveLine(57322))
							: (referencesOther / (PaneManagerContextEditor.SaveLine(57302) - (robotNearLayout << PaneManagerContextEditor.SaveLine(57306)) / clampDatum) + ((robotNearLayout * renderingContext + drawings * alertLine + PaneManagerContextEditor.SaveLine(57310)) >> PaneManagerContextEditor.SaveLine(57314))));
						subsetblockblue = (byte)((requiresSave + chooses >= cancelNext) ? ((cancelNext + thirdsOptimization * renderingContext + subsetblockblue * alertLine + PaneManagerContextEditor.SaveLine(57342)) >> PaneManagerContextEditor.SaveLine(57346))
							: (chooses / (PaneManagerContextEditor.SaveLine(57326) - (thirdsOptimization << PaneManagerContextEditor.SaveLine(57330)) / clampDatum) + ((thirdsOptimization * renderingContext + subsetblockblue * alertLine + PaneManagerContextEditor.SaveLine(57334)) >> PaneManagerContextEditor.SaveLine(57338))));
						// Output alpha from the colour's scaled alpha and the old destination
						// alpha. It is placed after the channel lines because it reassigns the
						// destination-alpha variable.
						githubReleasesContentparser = (byte)((clampDatum + githubReleasesContentparser) - ((clampDatum * githubReleasesContentparser + PaneManagerContextEditor.SaveLine(57350)) >> PaneManagerContextEditor.SaveLine(57354)));
						// Repack and store. Only pixels that passed both gates reach this write.
						dst[dstOffset + ratioTolerance] = (githubReleasesContentparser << PaneManagerContextEditor.SaveLine(57358)) + (keyValue << PaneManagerContextEditor.SaveLine(57362)) +
											  (drawings << PaneManagerContextEditor.SaveLine(57366)) + subsetblockblue;
					}
				}
			}
		}



		/// <summary>
		/// Source-image blend between byte buffers. Four values are read from each buffer for each
		/// pixel, at the counter times a stride plus a byte offset, while the mask moves one byte
		/// per pixel. Here the fourth value is the alpha on both sides, not the first as in the
		/// packed overloads.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			// Loop start and step come from SaveLine, and the same counter drives the source,
			// destination and mask positions.
			for (int ratioTolerance = PaneManagerContextEditor.SaveLine(57374); ratioTolerance < count; ratioTolerance += PaneManagerContextEditor.SaveLine(57570))
			{
				// Mask gate: when the mask byte does not pass, the pixel's bytes are not read or
				// written.
				if (mask[maskOffset + ratioTolerance] > PaneManagerContextEditor.SaveLine(57378))
				{
					// Read the four source values. The first three are colour channels, and the
					// fourth, required, is the alpha that the mask scales.
					byte dvwaWindow = src[srcOffset + PaneManagerContextEditor.SaveLine(57382) * ratioTolerance];
					byte stringtest = src[srcOffset + PaneManagerContextEditor.SaveLine(57386) * ratioTolerance + PaneManagerContextEditor.SaveLine(57390)];
					byte mileSeconds = src[srcOffset + PaneManagerContextEditor.SaveLine(57394) * ratioTolerance + PaneManagerContextEditor.SaveLine(57398)];
					byte required = src[srcOffset + PaneManagerContextEditor.SaveLine(57402) * ratioTolerance + PaneManagerContextEditor.SaveLine(57406)];
					// Only the source alpha is scaled, and only below this threshold; the three
					// colour values stay as they were read.
					if (mask[maskOffset + ratioTolerance] < PaneManagerContextEditor.SaveLine(57410))
					{
						required = (byte)((required * mask[maskOffset + ratioTolerance] + PaneManagerContextEditor.SaveLine(57414)) >> PaneManagerContextEditor.SaveLine(57418));
					}
					// Second gate on the scaled alpha. The divisions by required below run only
					// inside this branch.
					if (required > PaneManagerContextEditor.SaveLine(57422))
					{
						// Read the destination pixel's four values. The fourth, filesLine, is the
						// destination alpha, and the first three pair in order with the source
						// colours.
						byte requestsJournalTable = dst[dstOffset + PaneManagerContextEditor.SaveLine(57426) * ratioTolerance];
						byte eliminateSpacesRemoveTool = dst[dstOffset + PaneManagerContextEditor.SaveLine(57430) * ratioTolerance + PaneManagerContextEditor.SaveLine(57434)];
						byte fileQuery = dst[dstOffset + PaneManagerContextEditor.SaveLine(57438) * ratioTolerance + PaneManagerContextEditor.SaveLine(57442)];
						byte filesLine = dst[dstOffset + PaneManagerContextEditor.SaveLine(57446) * ratioTolerance + PaneManagerContextEditor.SaveLine(57450)];
						// Complements of the destination and source alphas against a constant,
						// used as weights in both arms of each channel formula.
						byte renderingContext = (byte)(PaneManagerContextEditor.SaveLine(57454) - filesLine);
						byte fetchCommonName = (byte)(PaneManagerContextEditor.SaveLine(57458) - required);
						// Cross products, each of two bytes and so at most 65025: destination
						// channels times source alpha, source channels times destination alpha,
						// and the alpha product that every channel test compares against.
						int tupleSpaceBabyTime = requestsJournalTable * required;
						int extractSelect = eliminateSpacesRemoveTool * required;
						int loopbackUserReport = fileQuery * required;
						int webCamImage = dvwaWindow * filesLine;
						int applicationCenter = stringtest * filesLine;
						int lapBeta = mileSeconds * filesLine;
						int notCource = required * filesLine;
						// Two-arm formula for each channel, with the arm picked by comparing the
						// summed cross products against the alpha product. Each line reads only
						// its own channel's old values, so their order does not matter.
						requestsJournalTable = (byte)((webCamImage + tupleSpaceBabyTime >= notCource) ? ((notCource + dvwaWindow * renderingContext + requestsJournalTable * fetchCommonName + PaneManagerContextEditor.SaveLine(57478)) >> PaneManagerContextEditor.SaveLine(57482))
							: (tupleSpaceBabyTime / (PaneManagerContextEditor.SaveLine(57462) - (dvwaWindow << PaneManagerContextEditor.SaveLine(57466)) / required) + ((dvwaWindow * renderingContext + requestsJournalTable * fetchCommonName + PaneManagerContextEditor.SaveLine(57470)) >> PaneManagerContextEditor.SaveLine(57474))));
						eliminateSpacesRemoveTool = (byte)((applicationCenter + extractSelect >= notCource) ? ((notCource + stringtest * renderingContext + eliminateSpacesRemoveTool * fetchCommonName + PaneManagerContextEditor.SaveLine(57502)) >> PaneManagerContextEditor.SaveLine(57506))
							: (extractSelect / (PaneManagerContextEditor.SaveLine(57486) - (stringtest << PaneManagerContextEditor.SaveLine(57490)) / required) + ((stringtest * renderingContext + eliminateSpacesRemoveTool * fetchCommonName + PaneManagerContextEditor.SaveLine(57494)) >> PaneManagerContextEditor.SaveLine(57498))));
						fileQuery = (byte)((lapBeta + loopbackUserReport >= notCource) ? ((notCource + mileSeconds * renderingContext + fileQuery * fetchCommonName + PaneManagerContextEditor.SaveLine(57526)) >> PaneManagerContextEditor.SaveLine(57530))
							: (loopbackUserReport / (PaneManagerContextEditor.SaveLine(57510) - (mileSeconds << PaneManagerContextEditor.SaveLine(57514)) / required) + ((mileSeconds * renderingContext + fileQuery * fetchCommonName + PaneManagerContextEditor.SaveLine(57518)) >> PaneManagerContextEditor.SaveLine(57522))));
						// Output alpha: the two alphas summed, minus their rounded, shifted
						// product. It comes last because it reassigns the destination alpha that
						// the complement was built from.
						filesLine = (byte)((required + filesLine) - ((required * filesLine + PaneManagerContextEditor.SaveLine(57534)) >> PaneManagerContextEditor.SaveLine(57538)));
						// Write the four values back to the same destination positions they were
						// read from; pixels that failed either gate are never written.
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57542) * ratioTolerance] = requestsJournalTable;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57546) * ratioTolerance + PaneManagerContextEditor.SaveLine(57550)] = eliminateSpacesRemoveTool;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57554) * ratioTolerance + PaneManagerContextEditor.SaveLine(57558)] = fileQuery;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57562) * ratioTolerance + PaneManagerContextEditor.SaveLine(57566)] = filesLine;
					}
				}
			}
		}



		/// <summary>
		/// Solid-colour blend onto a multi-byte-per-pixel byte buffer. The colour is one packed
		/// int, and the mask bytes start at maskOffset in mask.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			// Same loop shape as the source-image byte overload, with one packed colour in place
			// of source bytes.
			for (int ratioTolerance = PaneManagerContextEditor.SaveLine(57574); ratioTolerance < count; ratioTolerance += PaneManagerContextEditor.SaveLine(57770))
			{
				if (mask[maskOffset + ratioTolerance] > PaneManagerContextEditor.SaveLine(57578))
				{
					// Unpack the colour for each pixel, because the mask scaling reassigns the
					// alpha variable. The colour's alpha is its first field, while the destination
					// keeps its alpha in the fourth byte.
					byte clampDatum = (byte)((color >> PaneManagerContextEditor.SaveLine(57582)) & PaneManagerContextEditor.SaveLine(57586));
					byte ditherStyles = (byte)((color >> PaneManagerContextEditor.SaveLine(57590)) & PaneManagerContextEditor.SaveLine(57594));
					byte robotNearLayout = (byte)((color >> PaneManagerContextEditor.SaveLine(57598)) & PaneManagerContextEditor.SaveLine(57602));
					byte thirdsOptimization = (byte)(color & PaneManagerContextEditor.SaveLine(57606));
					// The colour's alpha is scaled by this pixel's mask byte only below this
					// threshold.
					if (mask[maskOffset + ratioTolerance] < PaneManagerContextEditor.SaveLine(57610))
					{
						clampDatum = (byte)((clampDatum * mask[maskOffset + ratioTolerance] + PaneManagerContextEditor.SaveLine(57614)) >> PaneManagerContextEditor.SaveLine(57618));
					}
					// If the scaled alpha fails this check, the destination pixel is left alone.
					// The divisions by this alpha happen only here.
					if (clampDatum > PaneManagerContextEditor.SaveLine(57622))
					{
						// Read the destination's four values. The fourth, subsetblockblue, is the
						// destination alpha, so the first destination value pairs with the
						// colour's first field after its alpha.
						byte githubReleasesContentparser = dst[dstOffset + PaneManagerContextEditor.SaveLine(57626) * ratioTolerance];
						byte keyValue = dst[dstOffset + PaneManagerContextEditor.SaveLine(57630) * ratioTolerance + PaneManagerContextEditor.SaveLine(57634)];
						byte drawings = dst[dstOffset + PaneManagerContextEditor.SaveLine(57638) * ratioTolerance + PaneManagerContextEditor.SaveLine(57642)];
						byte subsetblockblue = dst[dstOffset + PaneManagerContextEditor.SaveLine(57646) * ratioTolerance + PaneManagerContextEditor.SaveLine(57650)];
						// Complements of the destination alpha and the scaled colour alpha, used
						// as the weights in both formula arms.
						byte renderingContext = (byte)(PaneManagerContextEditor.SaveLine(57654) - subsetblockblue);
						byte alertLine = (byte)(PaneManagerContextEditor.SaveLine(57658) - clampDatum);
						// Cross products between destination values and the colour alpha, and
						// between colour channels and the destination alpha, plus the alpha
						// product used in every channel test.
						int abstractView = githubReleasesContentparser * clampDatum;
						int referencesOther = keyValue * clampDatum;
						int chooses = drawings * clampDatum;
						int propertyLoaded = ditherStyles * subsetblockblue;
						int rebuildImage = robotNearLayout * subsetblockblue;
						int requiresSave = thirdsOptimization * subsetblockblue;
						int cancelNext = clampDatum * subsetblockblue;
						// Two-arm channel formula. The test reads destination values, so the arm
						// can differ from pixel to pixel even though the colour is fixed.
						githubReleasesContentparser = (byte)((propertyLoaded + abstractView >= cancelNext) ? ((cancelNext + ditherStyles * renderingContext + githubReleasesContentparser * alertLine + PaneManagerContextEditor.SaveLine(57678)) >> PaneManagerContextEditor.SaveLine(57682))
							: (abstractView / (PaneManagerContextEditor.SaveLine(57662) - (ditherStyles << PaneManagerContextEditor.SaveLine(57666)) / clampDatum) + ((ditherStyles * renderingContext + githubReleasesContentparser * alertLine + PaneManagerContextEditor.SaveLine(57670)) >> PaneManagerContextEditor.SaveLine(57674))));
						keyValue = (byte)((rebuildImage + referencesOther >= cancelNext) ? ((cancelNext + robotNearLayout * renderingContext + keyValue * alertLine + PaneManagerContextEditor.SaveLine(57702)) >> PaneManagerContextEditor.SaveLine(57706))
							: (referencesOther / (PaneManagerContextEditor.SaveLine(57686) - (robotNearLayout << PaneManagerContextEditor.SaveLine(57690)) / clampDatum) + ((robotNearLayout * renderingContext + keyValue * alertLine + PaneManagerContextEditor.SaveLine(57694)) >> PaneManagerContextEditor.SaveLine(57698))));
						drawings = (byte)((requiresSave + chooses >= cancelNext) ? ((cancelNext + thirdsOptimization * renderingContext + drawings * alertLine + PaneManagerContextEditor.SaveLine(57726)) >> PaneManagerContextEditor.SaveLine(57730))
							: (chooses / (PaneManagerContextEditor.SaveLine(57710) - (thirdsOptimization << PaneManagerContextEditor.SaveLine(57714)) / clampDatum) + ((thirdsOptimization * renderingContext + drawings * alertLine + PaneManagerContextEditor.SaveLine(57718)) >> PaneManagerContextEditor.SaveLine(57722))));
						// Output alpha computed from the scaled colour alpha and the old
						// destination alpha, after the channel lines have used the old value
						// through the complement and products.
						subsetblockblue = (byte)((clampDatum + subsetblockblue) - ((clampDatum * subsetblockblue + PaneManagerContextEditor.SaveLine(57734)) >> PaneManagerContextEditor.SaveLine(57738)));
						// Store the three channels and the new alpha back at the positions they
						// were read from.
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57742) * ratioTolerance] = githubReleasesContentparser;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57746) * ratioTolerance + PaneManagerContextEditor.SaveLine(57750)] = keyValue;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57754) * ratioTolerance + PaneManagerContextEditor.SaveLine(57758)] = drawings;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57762) * ratioTolerance + PaneManagerContextEditor.SaveLine(57766)] = subsetblockblue;
					}
				}
			}
		}



		/// <summary>
		/// Source-image blend from a buffer with four values per pixel onto a destination of which
		/// three colour values are read and written for each pixel. No destination alpha is read or
		/// written.
		/// </summary>
		internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			// The destination stores no alpha, so this fixed value is set once before the loop and
			// used as the destination alpha for every pixel in the call.
			byte purchaseActionsDescription = (byte)PaneManagerContextEditor.SaveLine(57774);
			// Loop start and step from SaveLine. The counter positions the source and destination
			// bytes through strides and steps the mask one byte at a time.
			for (int ratioTolerance = PaneManagerContextEditor.SaveLine(57778); ratioTolerance < count; ratioTolerance += PaneManagerContextEditor.SaveLine(57950))
			{
				// Mask gate: pixels whose mask byte does not pass are skipped without reading
				// source or destination.
				if (mask[maskOffset + ratioTolerance] > PaneManagerContextEditor.SaveLine(57782))
				{
					// Read four source values. The first three are colour channels, and the
					// fourth, indentStack, is the alpha that the mask scales.
					byte ffmpegBinotf = src[srcOffset + PaneManagerContextEditor.SaveLine(57786) * ratioTolerance];
					byte moduleDependenciesCounts = src[srcOffset + PaneManagerContextEditor.SaveLine(57790) * ratioTolerance + PaneManagerContextEditor.SaveLine(57794)];
					byte venice_miracle = src[srcOffset + PaneManagerContextEditor.SaveLine(57798) * ratioTolerance + PaneManagerContextEditor.SaveLine(57802)];
					byte indentStack = src[srcOffset + PaneManagerContextEditor.SaveLine(57806) * ratioTolerance + PaneManagerContextEditor.SaveLine(57810)];
					// The source alpha is scaled by the mask only below this threshold.
					if (mask[maskOffset + ratioTolerance] < PaneManagerContextEditor.SaveLine(57814))
					{
						indentStack = (byte)((indentStack * mask[maskOffset + ratioTolerance] + PaneManagerContextEditor.SaveLine(57818)) >> PaneManagerContextEditor.SaveLine(57822));
					}
					// Second gate on the scaled alpha. The divisions by indentStack below run only
					// inside this branch.
					if (indentStack > PaneManagerContextEditor.SaveLine(57826))
					{
						// Read the three destination colour values for this pixel.
						byte liftingPuzzlesSediment = dst[dstOffset + PaneManagerContextEditor.SaveLine(57830) * ratioTolerance];
						byte hossSquareFlamesId = dst[dstOffset + PaneManagerContextEditor.SaveLine(57834) * ratioTolerance + PaneManagerContextEditor.SaveLine(57838)];
						byte shakebabyshakeTheDigital = dst[dstOffset + PaneManagerContextEditor.SaveLine(57842) * ratioTolerance + PaneManagerContextEditor.SaveLine(57846)];
						// Complement of the fixed destination alpha. It is recomputed for each
						// pixel, but its value stays the same within a call.
						byte shippingCategoriesProportions = (byte)(PaneManagerContextEditor.SaveLine(57850) - purchaseActionsDescription);
						byte fileBossname = (byte)(PaneManagerContextEditor.SaveLine(57854) - indentStack);
						// Cross products: destination colours times source alpha, source colours
						// times the fixed destination alpha, and the two alphas together.
						int lossyCommand = liftingPuzzlesSediment * indentStack;
						int postsReplies = hossSquareFlamesId * indentStack;
						int streamJson = shakebabyshakeTheDigital * indentStack;
						int rangedOvalsCentury = ffmpegBinotf * purchaseActionsDescription;
						int juicedThemeAdds = moduleDependenciesCounts * purchaseActionsDescription;
						int newHorArFa = venice_miracle * purchaseActionsDescription;
						int roughLoggingInputs = indentStack * purchaseActionsDescription;
						// Two-arm formula for each channel, the same as in the four-value
						// overloads but with the fixed destination alpha.
						liftingPuzzlesSediment = (byte)((rangedOvalsCentury + lossyCommand >= roughLoggingInputs) ? ((roughLoggingInputs + ffmpegBinotf * shippingCategoriesProportions + liftingPuzzlesSediment * fileBossname + PaneManagerContextEditor.SaveLine(57874)) >> PaneManagerContextEditor.SaveLine(57878))
							: (lossyCommand / (PaneManagerContextEditor.SaveLine(57858) - (ffmpegBinotf << PaneManagerContextEditor.SaveLine(57862)) / indentStack) + ((ffmpegBinotf * shippingCategoriesProportions + liftingPuzzlesSediment * fileBossname + PaneManagerContextEditor.SaveLine(57866)) >> PaneManagerContextEditor.SaveLine(57870))));
						hossSquareFlamesId = (byte)((juicedThemeAdds + postsReplies >= roughLoggingInputs) ? ((roughLoggingInputs + moduleDependenciesCounts * shippingCategoriesProportions + hossSquareFlamesId * fileBossname + PaneManagerContextEditor.SaveLine(57898)) >> PaneManagerContextEditor.SaveLine(57902))
							: (postsReplies / (PaneManagerContextEditor.SaveLine(57882) - (moduleDependenciesCounts << PaneManagerContextEditor.SaveLine(57886)) / indentStack) + ((moduleDependenciesCounts * shippingCategoriesProportions + hossSquareFlamesId * fileBossname + PaneManagerContextEditor.SaveLine(57890)) >> PaneManagerContextEditor.SaveLine(57894))));
						shakebabyshakeTheDigital = (byte)((newHorArFa + streamJson >= roughLoggingInputs) ? ((roughLoggingInputs + venice_miracle * shippingCategoriesProportions + shakebabyshakeTheDigital * fileBossname + PaneManagerContextEditor.SaveLine(57922)) >> PaneManagerContextEditor.SaveLine(57926))
							: (streamJson / (PaneManagerContextEditor.SaveLine(57906) - (venice_miracle << PaneManagerContextEditor.SaveLine(57910)) / indentStack) + ((venice_miracle * shippingCategoriesProportions + shakebabyshakeTheDigital * fileBossname + PaneManagerContextEditor.SaveLine(57914)) >> PaneManagerContextEditor.SaveLine(57918))));
						// Only the three colour values are written back. No output alpha is
						// computed.
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57930) * ratioTolerance] = liftingPuzzlesSediment;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57934) * ratioTolerance + PaneManagerContextEditor.SaveLine(57938)] = hossSquareFlamesId;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(57942) * ratioTolerance + PaneManagerContextEditor.SaveLine(57946)] = shakebabyshakeTheDigital;
					}
				}
			}
		}



		/// <summary>
		/// Solid-colour blend onto a destination of which three colour values are read and written
		/// for each pixel. The colour is one packed int, and the destination alpha is a fixed
		/// value.
		/// </summary>
		internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			// Fixed destination alpha, set once for the call because no alpha is read from the
			// destination.
			byte purchaseActionsDescription = (byte)PaneManagerContextEditor.SaveLine(57954);
			for (int ratioTolerance = PaneManagerContextEditor.SaveLine(57958); ratioTolerance < count; ratioTolerance += PaneManagerContextEditor.SaveLine(58130))
			{
				if (mask[maskOffset + ratioTolerance] > PaneManagerContextEditor.SaveLine(57962))
				{
					// Unpack the colour for each pixel, after the mask gate, because the mask
					// scaling below reassigns clampDatum.
					byte clampDatum = (byte)((color >> PaneManagerContextEditor.SaveLine(57966)) & PaneManagerContextEditor.SaveLine(57970));
					byte ditherStyles = (byte)((color >> PaneManagerContextEditor.SaveLine(57974)) & PaneManagerContextEditor.SaveLine(57978));
					byte robotNearLayout = (byte)((color >> PaneManagerContextEditor.SaveLine(57982)) & PaneManagerContextEditor.SaveLine(57986));
					byte thirdsOptimization = (byte)(color & PaneManagerContextEditor.SaveLine(57990));
					// The colour's alpha is scaled by this pixel's mask byte only below this
					// threshold.
					if (mask[maskOffset + ratioTolerance] < PaneManagerContextEditor.SaveLine(57994))
					{
						clampDatum = (byte)((clampDatum * mask[maskOffset + ratioTolerance] + PaneManagerContextEditor.SaveLine(57998)) >> PaneManagerContextEditor.SaveLine(58002));
					}
					// If the scaled alpha fails this check, the pixel is skipped. The divisions by
					// clampDatum below run only inside this branch.
					if (clampDatum > PaneManagerContextEditor.SaveLine(58006))
					{
						// Read the three destination colour values; they pair in order with the
						// colour's three channels after its alpha.
						byte liftingPuzzlesSediment = dst[dstOffset + PaneManagerContextEditor.SaveLine(58010) * ratioTolerance];
						byte hossSquareFlamesId = dst[dstOffset + PaneManagerContextEditor.SaveLine(58014) * ratioTolerance + PaneManagerContextEditor.SaveLine(58018)];
						byte shakebabyshakeTheDigital = dst[dstOffset + PaneManagerContextEditor.SaveLine(58022) * ratioTolerance + PaneManagerContextEditor.SaveLine(58026)];
						byte shippingCategoriesProportions = (byte)(PaneManagerContextEditor.SaveLine(58030) - purchaseActionsDescription);
						byte fileBossname = (byte)(PaneManagerContextEditor.SaveLine(58034) - clampDatum);
						// Cross products: destination colours times the scaled colour alpha,
						// colour channels times the fixed destination alpha, and the alpha
						// product.
						int lossyCommand = liftingPuzzlesSediment * clampDatum;
						int postsReplies = hossSquareFlamesId * clampDatum;
						int streamJson = shakebabyshakeTheDigital * clampDatum;
						int rangedOvalsCentury = ditherStyles * purchaseActionsDescription;
						int juicedThemeAdds = robotNearLayout * purchaseActionsDescription;
						int newHorArFa = thirdsOptimization * purchaseActionsDescription;
						int roughLoggingInputs = clampDatum * purchaseActionsDescription;
						// Two-arm formula for each channel. Because the destination alpha is
						// fixed, the arm depends only on the destination channel and the scaled
						// colour alpha.
						liftingPuzzlesSediment = (byte)((rangedOvalsCentury + lossyCommand >= roughLoggingInputs) ? ((roughLoggingInputs + ditherStyles * shippingCategoriesProportions + liftingPuzzlesSediment * fileBossname + PaneManagerContextEditor.SaveLine(58054)) >> PaneManagerContextEditor.SaveLine(58058))
							: (lossyCommand / (PaneManagerContextEditor.SaveLine(58038) - (ditherStyles << PaneManagerContextEditor.SaveLine(58042)) / clampDatum) + ((ditherStyles * shippingCategoriesProportions + liftingPuzzlesSediment * fileBossname + PaneManagerContextEditor.SaveLine(58046)) >> PaneManagerContextEditor.SaveLine(58050))));
						hossSquareFlamesId = (byte)((juicedThemeAdds + postsReplies >= roughLoggingInputs) ? ((roughLoggingInputs + robotNearLayout * shippingCategoriesProportions + hossSquareFlamesId * fileBossname + PaneManagerContextEditor.SaveLine(58078)) >> PaneManagerContextEditor.SaveLine(58082))
							: (postsReplies / (PaneManagerContextEditor.SaveLine(58062) - (robotNearLayout << PaneManagerContextEditor.SaveLine(58066)) / clampDatum) + ((robotNearLayout * shippingCategoriesProportions + hossSquareFlamesId * fileBossname + PaneManagerContextEditor.SaveLine(58070)) >> PaneManagerContextEditor.SaveLine(58074))));
						shakebabyshakeTheDigital = (byte)((newHorArFa + streamJson >= roughLoggingInputs) ? ((roughLoggingInputs + thirdsOptimization * shippingCategoriesProportions + shakebabyshakeTheDigital * fileBossname + PaneManagerContextEditor.SaveLine(58102)) >> PaneManagerContextEditor.SaveLine(58106))
							: (streamJson / (PaneManagerContextEditor.SaveLine(58086) - (thirdsOptimization << PaneManagerContextEditor.SaveLine(58090)) / clampDatum) + ((thirdsOptimization * shippingCategoriesProportions + shakebabyshakeTheDigital * fileBossname + PaneManagerContextEditor.SaveLine(58094)) >> PaneManagerContextEditor.SaveLine(58098))));
						// Write the three colours back; no alpha value is produced for the
						// destination.
						dst[dstOffset + PaneManagerContextEditor.SaveLine(58110) * ratioTolerance] = liftingPuzzlesSediment;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(58114) * ratioTolerance + PaneManagerContextEditor.SaveLine(58118)] = hossSquareFlamesId;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(58122) * ratioTolerance + PaneManagerContextEditor.SaveLine(58126)] = shakebabyshakeTheDigital;
					}
				}
			}
		}



		/// <summary>
		/// Gray source-image blend. Each source pixel gives two values, a gray value and then an
		/// alpha, found by stride and offset. The destination has one byte per pixel, indexed
		/// directly by the counter.
		/// </summary>
		internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			// Fixed destination alpha for the whole call, because the destination gray buffer
			// holds no alpha.
			byte injectToPartialOffset = (byte)PaneManagerContextEditor.SaveLine(58134);
			for (int ratioTolerance = PaneManagerContextEditor.SaveLine(58138); ratioTolerance < count; ratioTolerance += PaneManagerContextEditor.SaveLine(58206))
			{
				// Mask gate: pixels whose mask byte does not pass are not read or written.
				if (mask[maskOffset + ratioTolerance] > PaneManagerContextEditor.SaveLine(58142))
				{
					// The first source value is the gray value and the second,
					// moduleDependenciesCounts, is the alpha that the mask scales.
					byte ffmpegBinotf = src[srcOffset + PaneManagerContextEditor.SaveLine(58146) * ratioTolerance];
					byte moduleDependenciesCounts = src[srcOffset + PaneManagerContextEditor.SaveLine(58150) * ratioTolerance + PaneManagerContextEditor.SaveLine(58154)];
					// The alpha is scaled by the mask only below this threshold.
					if (mask[maskOffset + ratioTolerance] < PaneManagerContextEditor.SaveLine(58158))
					{
						moduleDependenciesCounts = (byte)((moduleDependenciesCounts * mask[maskOffset + ratioTolerance] + PaneManagerContextEditor.SaveLine(58162)) >> PaneManagerContextEditor.SaveLine(58166));
					}
					// Second gate on the scaled alpha. The division by moduleDependenciesCounts
					// below runs only inside this branch.
					if (moduleDependenciesCounts > PaneManagerContextEditor.SaveLine(58170))
					{
						// The destination offset here has no stride multiplier, so each
						// destination pixel is exactly one byte.
						byte mediaBytes = dst[dstOffset + ratioTolerance];
						byte offsetCap = (byte)(PaneManagerContextEditor.SaveLine(58174) - injectToPartialOffset);
						byte gitlabApiCre = (byte)(PaneManagerContextEditor.SaveLine(58178) - moduleDependenciesCounts);
						// With one channel, the cross products come down to three: destination
						// times source alpha, source times the fixed destination alpha, and the
						// alpha product.
						int truckRocketShips = mediaBytes * moduleDependenciesCounts;
						int nonogramViewer = ffmpegBinotf * injectToPartialOffset;
						int moreComponents = moduleDependenciesCounts * injectToPartialOffset;
						// The same two-arm formula as the colour overloads, applied to the single
						// gray value.
						mediaBytes = (byte)((nonogramViewer + truckRocketShips >= moreComponents) ? ((moreComponents + ffmpegBinotf * offsetCap + mediaBytes * gitlabApiCre + PaneManagerContextEditor.SaveLine(58198)) >> PaneManagerContextEditor.SaveLine(58202))
							: (truckRocketShips / (PaneManagerContextEditor.SaveLine(58182) - (ffmpegBinotf << PaneManagerContextEditor.SaveLine(58186)) / moduleDependenciesCounts) + ((ffmpegBinotf * offsetCap + mediaBytes * gitlabApiCre + PaneManagerContextEditor.SaveLine(58190)) >> PaneManagerContextEditor.SaveLine(58194))));
						// Only the gray byte is written; the destination gets no alpha.
						dst[dstOffset + ratioTolerance] = mediaBytes;
					}
				}
			}
		}



		/// <summary>
		/// Gray solid-colour blend: two fields of the packed colour are used, and the destination
		/// is one byte per pixel, indexed directly by the counter.
		/// </summary>
		internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			// Fixed destination alpha, set once for every pixel of the call.
			byte purchaseActionsDescription = (byte)PaneManagerContextEditor.SaveLine(58210);
			for (int ratioTolerance = PaneManagerContextEditor.SaveLine(58214); ratioTolerance < count; ratioTolerance += PaneManagerContextEditor.SaveLine(58282))
			{
				if (mask[maskOffset + ratioTolerance] > PaneManagerContextEditor.SaveLine(58218))
				{
					// Unpack the colour for each pixel because the mask scaling reassigns
					// clampDatum. The shifted field is the alpha and the low field, ditherStyles,
					// is the gray value.
					byte clampDatum = (byte)((color >> PaneManagerContextEditor.SaveLine(58222)) & PaneManagerContextEditor.SaveLine(58226));
					byte ditherStyles = (byte)(color & PaneManagerContextEditor.SaveLine(58230));
					// The colour's alpha is scaled by this pixel's mask byte only below this
					// threshold.
					if (mask[maskOffset + ratioTolerance] < PaneManagerContextEditor.SaveLine(58234))
					{
						clampDatum = (byte)((clampDatum * mask[maskOffset + ratioTolerance] + PaneManagerContextEditor.SaveLine(58238)) >> PaneManagerContextEditor.SaveLine(58242));
					}
					// If the scaled alpha fails this check, the destination byte keeps its value.
					// The division by clampDatum runs only in this branch.
					if (clampDatum > PaneManagerContextEditor.SaveLine(58246))
					{
						// Read the destination gray byte at the counter's position, with no
						// stride.
						byte mediaBytes = dst[dstOffset + ratioTolerance];
						byte offsetCap = (byte)(PaneManagerContextEditor.SaveLine(58250) - purchaseActionsDescription);
						byte gitlabApiCre = (byte)(PaneManagerContextEditor.SaveLine(58254) - clampDatum);
						// Three products: destination times scaled colour alpha, gray value times
						// the fixed destination alpha, and the two alphas together.
						int truckRocketShips = mediaBytes * clampDatum;
						int nonogramViewer = ditherStyles * purchaseActionsDescription;
						int moreComponents = clampDatum * purchaseActionsDescription;
						// Two-arm formula on the single gray channel. The arm depends on the
						// destination byte, so it can change from pixel to pixel.
						mediaBytes = (byte)((nonogramViewer + truckRocketShips >= moreComponents) ? ((moreComponents + ditherStyles * offsetCap + mediaBytes * gitlabApiCre + PaneManagerContextEditor.SaveLine(58274)) >> PaneManagerContextEditor.SaveLine(58278))
							: (truckRocketShips / (PaneManagerContextEditor.SaveLine(58258) - (ditherStyles << PaneManagerContextEditor.SaveLine(58262)) / clampDatum) + ((ditherStyles * offsetCap + mediaBytes * gitlabApiCre + PaneManagerContextEditor.SaveLine(58266)) >> PaneManagerContextEditor.SaveLine(58270))));
						// Store the blended gray byte back at the same position; nothing else in
						// the destination is touched.
						dst[dstOffset + ratioTolerance] = mediaBytes;
					}
				}
			}
		}
	}
}
