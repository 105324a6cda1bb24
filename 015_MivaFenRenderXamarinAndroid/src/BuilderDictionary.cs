/*
 * Blends a source into a destination pixel buffer in place, one pixel per loop step, under a
 * per-pixel byte mask, using a formula with the shape of the hard-light blend. Each method
 * overrides ProcessLayout for one layout: packed ARGB ints, four-byte R,G,B,A, three-byte RGB with
 * an implied opaque alpha, and a one-byte destination fed by a two-byte source. Each layout has
 * two overloads: one reads a source array at an offset, and one blends a single packed colour. A
 * mask byte of 0 skips the pixel. A mask byte of 255 uses the source unchanged. Any other mask
 * value scales the source before blending. No state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class BuilderDictionary :ProcessLayout
	{
		public BuilderDictionary(): base () { }

		/// <summary>
		/// Blends addressCache packed ARGB source pixels, starting at previousWrapper, into
		/// destination ints starting at currentNode. Mask bytes are read from uriToken starting at
		/// currentWindow. Each array must hold addressCache entries past its offset.
		/// </summary>
		internal override void SortStub (int[] userDataList, int currentNode, int addressCache, int[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
			unchecked {			
			    for (var i = 0; i < addressCache; i++) {
				    // A zero mask byte leaves this destination pixel exactly as it was.
				    if (uriToken [currentWindow + i] != 0) {
					    // Alpha is the top byte. The & 0xff strips the sign bits that >> brings in
					    // when the int is negative, which happens when alpha is 128 or more.
					    var saCa = (byte)((captionEnabled [previousWrapper + i] >> 24) & 0xff);
					    var saCr = (byte)((captionEnabled [previousWrapper + i] >> 16) & 0xff);
					    var saCg = (byte)((captionEnabled [previousWrapper + i] >> 8) & 0xff);
					    var saCb = (byte)((captionEnabled [previousWrapper + i]) & 0xff);

					    // Partial coverage scales alpha and all three colour channels by the same
					    // factor, so colours stay in proportion to alpha. For example, alpha 200
					    // with mask 128 gives (25600+255)>>8 = 100.
					    if (uriToken [currentWindow + i] < 255) {
						    saCa = (byte)((saCa * uriToken [currentWindow + i] + 255) >> 8);
						    saCr = (byte)((saCr * uriToken [currentWindow + i] + 255) >> 8);
						    saCg = (byte)((saCg * uriToken [currentWindow + i] + 255) >> 8);
						    saCb = (byte)((saCb * uriToken [currentWindow + i] + 255) >> 8);
					    }
					    // A source that is fully transparent after masking would change nothing,
					    // so the destination is not rewritten.
					    if (saCa != 0) {
						    var saSa = (byte)((userDataList [currentNode + i] >> 24) & 0xff);
						    var saSr = (byte)((userDataList [currentNode + i] >> 16) & 0xff);
						    var saSg = (byte)((userDataList [currentNode + i] >> 8) & 0xff);
						    var saSb = (byte)((userDataList [currentNode + i]) & 0xff);

						    // df is 255 minus the destination alpha and da is 255 minus the source
						    // alpha. Each weights the other side's channel in the terms that
						    // follow.
						    var df = (byte)(255 - saSa);
						    var da = (byte)(255 - saCa);
						    var temp = saCa * saSa;

						    // When twice the source channel is below the source alpha, the result
						    // is the doubled product of both channels. Otherwise it is As*Ad -
						    // 2(Ad-Cd)(As-Cs). Either way, each channel is added times the other
						    // side's inverse alpha. Example with both alphas 255: source 64,
						    // destination 200 gives 25600>>8 = 100; source 200, destination 100
						    // gives (65025-17050+255)>>8 = 188.
						    saSr = (byte)((2 * saCr < saCa ? 2 * saCr * saSr + saCr * df + saSr * da : temp - 2 * (saSa - saSr) * (saCa - saCr) + saCr * df + saSr * da + 255) >> 8);
						    saSg = (byte)((2 * saCg < saCa ? 2 * saCg * saSg + saCg * df + saSg * da : temp - 2 * (saSa - saSg) * (saCa - saCg) + saCg * df + saSg * da + 255) >> 8);
						    saSb = (byte)((2 * saCb < saCa ? 2 * saCb * saSb + saCb * df + saSb * da : temp - 2 * (saSa - saSb) * (saCa - saCb) + saCb * df + saSb * da + 255) >> 8);
						    // Alpha is updated last because the colour lines above still need the
						    // old destination alpha. The result is the union As+Ad-As*Ad; for
						    // example, 128 and 128 give 128+128-64 = 192.
						    saSa = (byte)(saCa + saSa - ((temp + 255) >> 8));

						    // Adding instead of OR-ing is fine here because each channel occupies
						    // its own byte.
						    userDataList [currentNode + i] = (saSa << 24) + (saSr << 16) + (saSg << 8) + saSb;
					    }
				    }
			    }
            }
		}

		/// <summary>
		/// Same blend as the array overload, but the source is the single packed colour
		/// captionEnabled. The mask is previousWrapper, read from offset uriToken. The colour is
		/// unpacked again for every pixel because mask scaling overwrites the unpacked bytes.
		/// </summary>
		internal override void SortStub (int[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken) {
			unchecked {
				for (var i = 0; i < addressCache; i++) {
					if (previousWrapper [uriToken + i] != 0) {
						var saCa = (byte)((captionEnabled >> 24) & 0xff);
						var saCr = (byte)((captionEnabled >> 16) & 0xff);
						var saCg = (byte)((captionEnabled >> 8) & 0xff);
						var saCb = (byte)((captionEnabled) & 0xff);
										
						if (previousWrapper [uriToken + i] < 255) {
							saCa = (byte)((saCa * previousWrapper [uriToken + i] + 255) >> 8);
							saCr = (byte)((saCr * previousWrapper [uriToken + i] + 255) >> 8);
							saCg = (byte)((saCg * previousWrapper [uriToken + i] + 255) >> 8);
							saCb = (byte)((saCb * previousWrapper [uriToken + i] + 255) >> 8);
						}
						if (saCa != 0) {
							var saSa = (byte)((userDataList [currentNode + i] >> 24) & 0xff);
							var saSr = (byte)((userDataList [currentNode + i] >> 16) & 0xff);
							var saSg = (byte)((userDataList [currentNode + i] >> 8) & 0xff);
							var saSb = (byte)((userDataList [currentNode + i]) & 0xff);

							var df = (byte)(255 - saSa);
							var da = (byte)(255 - saCa);
							var temp = saCa * saSa;

							saSr = (byte)((2 * saCr < saCa ? 2 * saCr * saSr + saCr * df + saSr * da : temp - 2 * (saSa - saSr) * (saCa - saCr) + saCr * df + saSr * da + 255) >> 8);
							saSg = (byte)((2 * saCg < saCa ? 2 * saCg * saSg + saCg * df + saSg * da : temp - 2 * (saSa - saSg) * (saCa - saCg) + saCg * df + saSg * da + 255) >> 8);
							saSb = (byte)((2 * saCb < saCa ? 2 * saCb * saSb + saCb * df + saSb * da : temp - 2 * (saSa - saSb) * (saCa - saCb) + saCb * df + saSb * da + 255) >> 8);
							saSa = (byte)(saCa + saSa - ((temp + 255) >> 8));

							userDataList [currentNode + i] = (saSa << 24) + (saSr << 16) + (saSg << 8) + saSb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte layout with four bytes per pixel in R,G,B,A order. Pixel i starts at offset + 4*i
		/// in both the source and the destination. The blend arithmetic matches the int overload.
		/// </summary>
		internal override void SortStub (byte[] userDataList, int currentNode, int addressCache, byte[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
			unchecked {
				for (var i = 0; i < addressCache; i++) {
					if (uriToken [currentWindow + i] != 0) {
						var saCr = captionEnabled [previousWrapper + 4 * i];
						var saCg = captionEnabled [previousWrapper + 4 * i + 1];
						var saCb = captionEnabled [previousWrapper + 4 * i + 2];
						var saCa = captionEnabled [previousWrapper + 4 * i + 3];

						if (uriToken [currentWindow + i] < 255) {
							saCa = (byte)((saCa * uriToken [currentWindow + i] + 255) >> 8);
							saCr = (byte)((saCr * uriToken [currentWindow + i] + 255) >> 8);
							saCg = (byte)((saCg * uriToken [currentWindow + i] + 255) >> 8);
							saCb = (byte)((saCb * uriToken [currentWindow + i] + 255) >> 8);
						}
						if (saCa != 0) {
							var saSr = userDataList [currentNode + 4 * i];
							var saSg = userDataList [currentNode + 4 * i + 1];
							var saSb = userDataList [currentNode + 4 * i + 2];
							var saSa = userDataList [currentNode + 4 * i + 3];

							var df = (byte)(255 - saSa);
							var da = (byte)(255 - saCa);
							var temp = saCa * saSa;

							saSr = (byte)((2 * saCr < saCa ? 2 * saCr * saSr + saCr * df + saSr * da : temp - 2 * (saSa - saSr) * (saCa - saCr) + saCr * df + saSr * da + 255) >> 8);
							saSg = (byte)((2 * saCg < saCa ? 2 * saCg * saSg + saCg * df + saSg * da : temp - 2 * (saSa - saSg) * (saCa - saCg) + saCg * df + saSg * da + 255) >> 8);
							saSb = (byte)((2 * saCb < saCa ? 2 * saCb * saSb + saCb * df + saSb * da : temp - 2 * (saSa - saSb) * (saCa - saCb) + saCb * df + saSb * da + 255) >> 8);
							saSa = (byte)(saCa + saSa - ((temp + 255) >> 8));

							userDataList [currentNode + 4 * i] = saSr;
							userDataList [currentNode + 4 * i + 1] = saSg;
							userDataList [currentNode + 4 * i + 2] = saSb;
							userDataList [currentNode + 4 * i + 3] = saSa;
						}
					}
				}
			}
		}

		/// <summary>
		/// The solid colour is still a packed ARGB int, while the destination uses the R,G,B,A byte
		/// order. Channels are therefore unpacked by shifting but stored by byte position.
		/// </summary>
		internal override void SortStub (byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken) {
			unchecked {
				for (var i = 0; i < addressCache; i++) {
					if (previousWrapper [uriToken + i] != 0) {
						var saCa = (byte)((captionEnabled >> 24) & 0xff);
						var saCr = (byte)((captionEnabled >> 16) & 0xff);
						var saCg = (byte)((captionEnabled >> 8) & 0xff);
						var saCb = (byte)((captionEnabled) & 0xff);

						if (previousWrapper [uriToken + i] < 255) {
							saCa = (byte)((saCa * previousWrapper [uriToken + i] + 255) >> 8);
							saCr = (byte)((saCr * previousWrapper [uriToken + i] + 255) >> 8);
							saCg = (byte)((saCg * previousWrapper [uriToken + i] + 255) >> 8);
							saCb = (byte)((saCb * previousWrapper [uriToken + i] + 255) >> 8);
						}
						if (saCa != 0) {
							var saSr = userDataList [currentNode + 4 * i];
							var saSg = userDataList [currentNode + 4 * i + 1];
							var saSb = userDataList [currentNode + 4 * i + 2];
							var saSa = userDataList [currentNode + 4 * i + 3];

							var df = (byte)(255 - saSa);
							var da = (byte)(255 - saCa);
							var temp = saCa * saSa;

							saSr = (byte)((2 * saCr < saCa ? 2 * saCr * saSr + saCr * df + saSr * da : temp - 2 * (saSa - saSr) * (saCa - saCr) + saCr * df + saSr * da + 255) >> 8);
							saSg = (byte)((2 * saCg < saCa ? 2 * saCg * saSg + saCg * df + saSg * da : temp - 2 * (saSa - saSg) * (saCa - saCg) + saCg * df + saSg * da + 255) >> 8);
							saSb = (byte)((2 * saCb < saCa ? 2 * saCb * saSb + saCb * df + saSb * da : temp - 2 * (saSa - saSb) * (saCa - saCb) + saCb * df + saSb * da + 255) >> 8);
							saSa = (byte)(saCa + saSa - ((temp + 255) >> 8));

							userDataList [currentNode + 4 * i] = saSr;
							userDataList [currentNode + 4 * i + 1] = saSg;
							userDataList [currentNode + 4 * i + 2] = saSb;
							userDataList [currentNode + 4 * i + 3] = saSa;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel and no alpha. saSa is fixed at 255, so df is
		/// 0, temp equals saCa*255, and no alpha byte is written back.
		/// </summary>
		internal override void TestSolution (byte[] userDataList, int currentNode, int addressCache, byte[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
			const byte saSa = 255;
			unchecked {
				for (var i = 0; i < addressCache; i++) {
					// A zero mask skips the pixel. A mask of 255 leaves the four source bytes
					// unscaled.
					if (uriToken [currentWindow + i] != 0) {
						var saCr = captionEnabled [previousWrapper + 4 * i];
						var saCg = captionEnabled [previousWrapper + 4 * i + 1];
						var saCb = captionEnabled [previousWrapper + 4 * i + 2];
						var saCa = captionEnabled [previousWrapper + 4 * i + 3];
						if (uriToken [currentWindow + i] < 255) {
							saCa = (byte)((saCa * uriToken [currentWindow + i] + 255) >> 8);
							saCr = (byte)((saCr * uriToken [currentWindow + i] + 255) >> 8);
							saCg = (byte)((saCg * uriToken [currentWindow + i] + 255) >> 8);
							saCb = (byte)((saCb * uriToken [currentWindow + i] + 255) >> 8);
						}
						if (saCa != 0) {
							var saSr = userDataList [currentNode + 3 * i];
							var saSg = userDataList [currentNode + 3 * i + 1];
							var saSb = userDataList [currentNode + 3 * i + 2];

							// Because the destination is treated as opaque, df is 0 and the term
							// that adds the source over an empty destination drops out.
							var df = (byte)(255 - saSa);
							var da = (byte)(255 - saCa);
							var temp = saCa * saSa;

							saSr = (byte)((2 * saCr < saCa ? 2 * saCr * saSr + saCr * df + saSr * da : temp - 2 * (saSa - saSr) * (saCa - saCr) + saCr * df + saSr * da + 255) >> 8);
							saSg = (byte)((2 * saCg < saCa ? 2 * saCg * saSg + saCg * df + saSg * da : temp - 2 * (saSa - saSg) * (saCa - saCg) + saCg * df + saSg * da + 255) >> 8);
							saSb = (byte)((2 * saCb < saCa ? 2 * saCb * saSb + saCb * df + saSb * da : temp - 2 * (saSa - saSb) * (saCa - saCb) + saCb * df + saSb * da + 255) >> 8);
							
							userDataList [currentNode + 3 * i] = saSr;
							userDataList [currentNode + 3 * i + 1] = saSg;
							userDataList [currentNode + 3 * i + 2] = saSb;
						}
					}
				}
			}
		}

		/// <summary>
		/// This is the solid-colour form of the three-byte RGB blend. The packed colour's alpha and
		/// channels are rescaled per pixel by the mask byte previousWrapper[uriToken + i].
		/// </summary>
		internal override void TestSolution (byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken) {
            const byte saSa = 255;
            unchecked {
				for (var i = 0; i < addressCache; i++) {
					if (previousWrapper [uriToken + i] != 0) {
						var saCa = (byte)((captionEnabled >> 24) & 0xff);
						var saCr = (byte)((captionEnabled >> 16) & 0xff);
						var saCg = (byte)((captionEnabled >> 8) & 0xff);
						var saCb = (byte)((captionEnabled) & 0xff);
						if (previousWrapper [uriToken + i] < 255) {
							saCa = (byte)((saCa * previousWrapper [uriToken + i] + 255) >> 8);
							saCr = (byte)((saCr * previousWrapper [uriToken + i] + 255) >> 8);
							saCg = (byte)((saCg * previousWrapper [uriToken + i] + 255) >> 8);
							saCb = (byte)((saCb * previousWrapper [uriToken + i] + 255) >> 8);
						}
						if (saCa != 0) {
							var saSr = userDataList [currentNode + 3 * i];
							var saSg = userDataList [currentNode + 3 * i + 1];
							var saSb = userDataList [currentNode + 3 * i + 2];

							var df = (byte)(255 - saSa);
							var da = (byte)(255 - saCa);
							var temp = saCa * saSa;

							saSr = (byte)((2 * saCr < saCa ? 2 * saCr * saSr + saCr * df + saSr * da : temp - 2 * (saSa - saSr) * (saCa - saCr) + saCr * df + saSr * da + 255) >> 8);
							saSg = (byte)((2 * saCg < saCa ? 2 * saCg * saSg + saCg * df + saSg * da : temp - 2 * (saSa - saSg) * (saCa - saCg) + saCg * df + saSg * da + 255) >> 8);
							saSb = (byte)((2 * saCb < saCa ? 2 * saCb * saSb + saCb * df + saSb * da : temp - 2 * (saSa - saSb) * (saCa - saCb) + saCb * df + saSb * da + 255) >> 8);
							
							userDataList [currentNode + 3 * i] = saSr;
							userDataList [currentNode + 3 * i + 1] = saSg;
							userDataList [currentNode + 3 * i + 2] = saSb;
						}
					}
				}
			}
		}

		/// <summary>
		/// The source has two bytes per pixel. The first byte (saCa) is used as the channel value
		/// and the second (saCg) as the alpha. The destination has one byte per pixel with an
		/// implied alpha of 255.
		/// </summary>
		internal override void UpdateDisk (byte[] userDataList, int currentNode, int addressCache, byte[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
			const byte saSa = 255;
			unchecked {
				for (var i = 0; i < addressCache; i++) {
					if (uriToken [currentWindow + i] != 0) {
						var saCa = captionEnabled [previousWrapper + 2 * i];
						var saCg = captionEnabled [previousWrapper + 2 * i + 1];
						if (uriToken [currentWindow + i] < 255) {
							saCg = (byte)((saCg * uriToken [currentWindow + i] + 255) >> 8);
							saCa = (byte)((saCa * uriToken [currentWindow + i] + 255) >> 8);
						}
						// saCg holds the alpha here, so a fully masked or transparent source pixel
						// is skipped.
						if (saCg != 0) {
							var saSg = userDataList [currentNode + i];

							var df = (byte)(255 - saSa);
							var da = (byte)(255 - saCg);
							var temp = saCg * saSa;

							// This is the same two-branch formula with saCa as the source channel
							// and saCg as the source alpha. The test compares twice the value
							// against that alpha.
							saSg = (byte)((2 * saCa < saCg ? 2 * saCa * saSg + saCa * df + saSg * da : temp - 2 * (saSa - saSg) * (saCg - saCa) + saCa * df + saSg * da + 255) >> 8);
							
							userDataList [currentNode + i] = saSg;
						}
					}
				}
			}
		}

		/// <summary>
		/// Bits 8 to 15 of the packed colour give the alpha (saCg) and bits 0 to 7 give the value
		/// (saCa). The upper two bytes are not read.
		/// </summary>
		internal override void UpdateDisk (byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken) {
			const byte saSa = 255;
			unchecked {
				for (var i = 0; i < addressCache; i++) {
					if (previousWrapper [uriToken + i] != 0) {
						var saCg = (byte)((captionEnabled >> 8) & 0xff);
						var saCa = (byte)((captionEnabled) & 0xff);
						if (previousWrapper [uriToken + i] < 255) {
							saCg = (byte)((saCg * previousWrapper [uriToken + i] + 255) >> 8);
							saCa = (byte)((saCa * previousWrapper [uriToken + i] + 255) >> 8);
						}
						if (saCg != 0) {
							var saSg = userDataList [currentNode + i];

							var df = (byte)(255 - saSa);
							var da = (byte)(255 - saCg);
							var temp = saCg * saSa;

							saSg = (byte)((2 * saCa < saCg ? 2 * saCa * saSg + saCa * df + saSg * da : temp - 2 * (saSa - saSg) * (saCg - saCa) + saCa * df + saSg * da + 255) >> 8);
														
							userDataList [currentNode + i] = saSg;
						}
					}
				}
			}
		}	
	}
}
