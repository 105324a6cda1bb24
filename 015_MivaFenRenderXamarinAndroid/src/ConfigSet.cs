/*
 * Blends a source into a destination pixel buffer in place under a per-pixel byte mask, using a
 * multiply-shaped formula over premultiplied channels. Each method overrides ProcessLayout for one
 * pixel layout. The layouts are packed ARGB ints, R,G,B,A bytes, RGB bytes with an implied opaque
 * alpha, a one-byte destination, and a two-byte value-plus-alpha destination. Each layout takes
 * either a source array at an offset or one packed colour. Only the source alpha is scaled by the
 * mask; colours pick up that coverage when they are premultiplied before blending. No state is
 * kept between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class ConfigSet:ProcessLayout
	{
		public ConfigSet(): base () { }		
		
		/// <summary>
		/// Blends addressCache packed ARGB source ints, starting at previousWrapper, into
		/// destination ints starting at currentNode. Mask bytes come from uriToken starting at
		/// currentWindow.
		/// </summary>
		internal override void SortStub (int[] userDataList, int currentNode, int addressCache, int[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
			unchecked {			
				for (var i = 0; i < addressCache; i++) {
					if (uriToken [currentWindow + i] != 0) {
						var saCa = (byte)((captionEnabled [previousWrapper + i] >> 24) & 0xff);
						var saCr = (byte)((captionEnabled [previousWrapper + i] >> 16) & 0xff);
						var saCg = (byte)((captionEnabled [previousWrapper + i] >> 8) & 0xff);
						var saCb = (byte)((captionEnabled [previousWrapper + i]) & 0xff);

						// Only alpha is scaled by the mask. The colour channels receive the
						// reduced alpha through the premultiply step below.
						if (uriToken [currentWindow + i] < 255) {
							saCa = (byte)((saCa * uriToken [currentWindow + i] + 255) >> 8);
						}
						if (saCa != 0) {
							// Source channels are premultiplied by the masked alpha. For example,
							// 200 at alpha 128 becomes (25600+255)>>8 = 100, and at alpha 255 it
							// stays 200.
							var saCr2 = (byte)((saCr * saCa + 255) >> 8);
							var saCg2 = (byte)((saCg * saCa + 255) >> 8);
							var saCb2 = (byte)((saCb * saCa + 255) >> 8);

							var saSa = (byte)((userDataList [currentNode + i] >> 24) & 0xff);
							var saSr = (byte)((userDataList [currentNode + i] >> 16) & 0xff);
							var saSg = (byte)((userDataList [currentNode + i] >> 8) & 0xff);
							var saSb = (byte)((userDataList [currentNode + i]) & 0xff);
							
							// If the destination alpha is 0, the blend is skipped. The source
							// channels are copied as they were unpacked, together with the masked
							// alpha.
							if (saSa != 0) {
								var saSr2 = (byte)((saSr * saSa + 255) >> 8);
								var saSg2 = (byte)((saSg * saSa + 255) >> 8);
								var saSb2 = (byte)((saSb * saSa + 255) >> 8);

								// df is 255 minus the source alpha and da is 255 minus the
								// destination alpha.
								var df = (byte)(255 - saCa);
								var da = (byte)(255 - saSa);

								// The formula is Cs*Cd + Cs*(1-Ad) + Cd*(1-As) on premultiplied
								// values. Example with both alphas 255: source 200 and destination
								// 100 become 200 and 100, so (20000+255)>>8 = 79.
								saSr = (byte)((saCr2 * saSr2 + saCr2 * da + saSr2 * df + 255) >> 8);
								saSg = (byte)((saCg2 * saSg2 + saCg2 * da + saSg2 * df + 255) >> 8);
								saSb = (byte)((saCb2 * saSb2 + saCb2 * da + saSb2 * df + 255) >> 8);
								// Alpha union: 128 over 128 gives 128+128-64 = 192.
								saSa = (byte)(saCa + saSa - ((saCa * saSa + 255) >> 8));
							} else {
								saSr = saCr;
								saSg = saCg;
								saSb = saCb;
								saSa = saCa;
							}

							userDataList [currentNode + i] = (saSa << 24) + (saSr << 16) + (saSg << 8) + saSb;
						}
					}
				}
			}
		}

		/// <summary>
		/// The packed colour's RGB bytes are unpacked once before the loop because they never
		/// change. saCa is re-read on every pixel because the mask scaling overwrites it.
		/// </summary>
		internal override void SortStub (int[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken) {
			byte saCa;
			unchecked {
				var saCr = (byte)((captionEnabled >> 16) & 0xff);
				var saCg = (byte)((captionEnabled >> 8) & 0xff);
				var saCb = (byte)((captionEnabled) & 0xff);

				for (var i = 0; i < addressCache; i++) {
					if (previousWrapper [uriToken + i] != 0) {
						saCa = (byte)((captionEnabled >> 24) & 0xff);
						if (previousWrapper [uriToken + i] < 255) {
							saCa = (byte)((saCa * previousWrapper [uriToken + i] + 255) >> 8);
						}
						if (saCa != 0) {
							var saCr2 = (byte)((saCr * saCa + 255) >> 8);
							var saCg2 = (byte)((saCg * saCa + 255) >> 8);
							var saCb2 = (byte)((saCb * saCa + 255) >> 8);

							var saSa = (byte)((userDataList [currentNode + i] >> 24) & 0xff);
							var saSr = (byte)((userDataList [currentNode + i] >> 16) & 0xff);
							var saSg = (byte)((userDataList [currentNode + i] >> 8) & 0xff);
							var saSb = (byte)((userDataList [currentNode + i]) & 0xff);

							if (saSa != 0) {
								var saSr2 = (byte)((saSr * saSa + 255) >> 8);
								var saSg2 = (byte)((saSg * saSa + 255) >> 8);
								var saSb2 = (byte)((saSb * saSa + 255) >> 8);

								var df = (byte)(255 - saCa);
								var da = (byte)(255 - saSa);

								saSr = (byte)((saCr2 * saSr2 + saCr2 * da + saSr2 * df + 255) >> 8);
								saSg = (byte)((saCg2 * saSg2 + saCg2 * da + saSg2 * df + 255) >> 8);
								saSb = (byte)((saCb2 * saSb2 + saCb2 * da + saSb2 * df + 255) >> 8);
								saSa = (byte)(saCa + saSa - ((saCa * saSa + 255) >> 8));
							} else {
								saSr = saCr;
								saSg = saCg;
								saSb = saCb;
								saSa = saCa;
							}

							userDataList [currentNode + i] = (saSa << 24) + (saSr << 16) + (saSg << 8) + saSb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte layout with four bytes per pixel in R,G,B,A order. Pixel i sits at offset + 4*i in
		/// both arrays.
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
						}
						if (saCa != 0) {
							var saCr2 = (byte)((saCr * saCa + 255) >> 8);
							var saCg2 = (byte)((saCg * saCa + 255) >> 8);
							var saCb2 = (byte)((saCb * saCa + 255) >> 8);

							var saSr = userDataList [currentNode + 4 * i];
							var saSg = userDataList [currentNode + 4 * i + 1];
							var saSb = userDataList [currentNode + 4 * i + 2];
							var saSa = userDataList [currentNode + 4 * i + 3];

							if (saSa != 0) {
								var saSr2 = (byte)((saSr * saSa + 255) >> 8);
								var saSg2 = (byte)((saSg * saSa + 255) >> 8);
								var saSb2 = (byte)((saSb * saSa + 255) >> 8);

								var df = (byte)(255 - saCa);
								var da = (byte)(255 - saSa);

								saSr = (byte)((saCr2 * saSr2 + saCr2 * da + saSr2 * df + 255) >> 8);
								saSg = (byte)((saCg2 * saSg2 + saCg2 * da + saSg2 * df + 255) >> 8);
								saSb = (byte)((saCb2 * saSb2 + saCb2 * da + saSb2 * df + 255) >> 8);
								saSa = (byte)(saCa + saSa - ((saCa * saSa + 255) >> 8));
							} else {
								saSr = saCr;
								saSg = saCg;
								saSb = saCb;
								saSa = saCa;
							}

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
		/// The solid packed ARGB colour is written into a destination that uses the R,G,B,A byte
		/// order. The RGB channels are hoisted out of the loop as in the int overload.
		/// </summary>
		internal override void SortStub (byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken) {
			byte saCa;
			unchecked {
				var saCr = (byte)((captionEnabled >> 16) & 0xff);
				var saCg = (byte)((captionEnabled >> 8) & 0xff);
				var saCb = (byte)((captionEnabled) & 0xff);
			
				for (var i = 0; i < addressCache; i++) {
					if (previousWrapper [uriToken + i] != 0) {
						saCa = (byte)((captionEnabled >> 24) & 0xff);
						if (previousWrapper [uriToken + i] < 255) {
							saCa = (byte)((saCa * previousWrapper [uriToken + i] + 255) >> 8);
						}
						if (saCa != 0) {
							var saCr2 = (byte)((saCr * saCa + 255) >> 8);
							var saCg2 = (byte)((saCg * saCa + 255) >> 8);
							var saCb2 = (byte)((saCb * saCa + 255) >> 8);

							var saSr = userDataList [currentNode + 4 * i];
							var saSg = userDataList [currentNode + 4 * i + 1];
							var saSb = userDataList [currentNode + 4 * i + 2];
							var saSa = userDataList [currentNode + 4 * i + 3];

							if (saSa != 0) {
								var saSr2 = (byte)((saSr * saSa + 255) >> 8);
								var saSg2 = (byte)((saSg * saSa + 255) >> 8);
								var saSb2 = (byte)((saSb * saSa + 255) >> 8);

								var df = (byte)(255 - saCa);
								var da = (byte)(255 - saSa);

								saSr = (byte)((saCr2 * saSr2 + saCr2 * da + saSr2 * df + 255) >> 8);
								saSg = (byte)((saCg2 * saSg2 + saCg2 * da + saSg2 * df + 255) >> 8);
								saSb = (byte)((saCb2 * saSb2 + saCb2 * da + saSb2 * df + 255) >> 8);
								saSa = (byte)(saCa + saSa - ((saCa * saSa + 255) >> 8));
							} else {
								saSr = saCr;
								saSg = saCg;
								saSb = saCb;
								saSa = saCa;
							}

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
		/// The destination has three bytes per pixel with no alpha. saSa is fixed at 255 and only
		/// the colour bytes are written.
		/// </summary>
		internal override void TestSolution (byte[] userDataList, int currentNode, int addressCache, byte[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
			const byte saSa = 255;
			unchecked {			
				for (var i = 0; i < addressCache; i++) {
					if (uriToken [currentWindow + i] != 0) {
						var saCr = captionEnabled [previousWrapper + 4 * i];
						var saCg = captionEnabled [previousWrapper + 4 * i + 1];
						var saCb = captionEnabled [previousWrapper + 4 * i + 2];
						var saCa = captionEnabled [previousWrapper + 4 * i + 3];
						if (uriToken [currentWindow + i] < 255) {
							saCa = (byte)((saCa * uriToken [currentWindow + i] + 255) >> 8);
						}
						if (saCa != 0) {
							var saCr2 = (byte)((saCr * saCa + 255) >> 8);
							var saCg2 = (byte)((saCg * saCa + 255) >> 8);
							var saCb2 = (byte)((saCb * saCa + 255) >> 8);

							var saSr = userDataList [currentNode + 3 * i];
							var saSg = userDataList [currentNode + 3 * i + 1];
							var saSb = userDataList [currentNode + 3 * i + 2];
							// Premultiplying by alpha 255 leaves any byte unchanged, because
							// (x*255+255)>>8 = x. For example, 100 gives 25755>>8 = 100. The
							// destination bytes are therefore used directly.
							var saSr2 = saSr;
							var saSg2 = saSg;
							var saSb2 = saSb;

							var temp2 = saSa;
							var df = (byte)(255 - saCa);
							// da is 0, so the term weighting the source by the destination's
							// inverse alpha drops out.
							var da = (byte)(255 - temp2);

							saSr = (byte)((saCr2 * saSr2 + saCr2 * da + saSr2 * df + 255) >> 8);
							saSg = (byte)((saCg2 * saSg2 + saCg2 * da + saSg2 * df + 255) >> 8);
							saSb = (byte)((saCb2 * saSb2 + saCb2 * da + saSb2 * df + 255) >> 8);
							
							userDataList [currentNode + 3 * i] = saSr;
							userDataList [currentNode + 3 * i + 1] = saSg;
							userDataList [currentNode + 3 * i + 2] = saSb;
						}
					}
				}
			}
		}

		/// <summary>
		/// This is the solid-colour form of the RGB blend. The colour channels are unpacked once
		/// and only the alpha is rescaled per pixel.
		/// </summary>
		internal override void TestSolution (byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken) {
            const byte saSa = 255;
            byte saCr, saCg, saCb;
            unchecked {
                saCr = (byte)((captionEnabled >> 16) & 0xff);
                saCg = (byte)((captionEnabled >> 8) & 0xff);
				saCb = (byte)((captionEnabled) & 0xff);

				for (var i = 0; i < addressCache; i++) {
					if (previousWrapper [uriToken + i] != 0) {
						var saCa = (byte)((captionEnabled >> 24) & 0xff);
						if (previousWrapper [uriToken + i] < 255) {
							saCa = (byte)((saCa * previousWrapper [uriToken + i] + 255) >> 8);
						}
						if (saCa != 0) {
							var saCr2 = (byte)((saCr * saCa + 255) >> 8);
							var saCg2 = (byte)((saCg * saCa + 255) >> 8);
							var saCb2 = (byte)((saCb * saCa + 255) >> 8);

							var saSr = userDataList [currentNode + 3 * i];
							var saSg = userDataList [currentNode + 3 * i + 1];
							var saSb = userDataList [currentNode + 3 * i + 2];
							var saSr2 = saSr;
							var saSg2 = saSg;
							var saSb2 = saSb;

							var temp2 = saSa;
							var df = (byte)(255 - saCa);
							var da = (byte)(255 - temp2);

							saSr = (byte)((saCr2 * saSr2 + saCr2 * da + saSr2 * df + 255) >> 8);
							saSg = (byte)((saCg2 * saSg2 + saCg2 * da + saSg2 * df + 255) >> 8);
							saSb = (byte)((saCb2 * saSb2 + saCb2 * da + saSb2 * df + 255) >> 8);
							
							userDataList [currentNode + 3 * i] = saSr;
							userDataList [currentNode + 3 * i + 1] = saSg;
							userDataList [currentNode + 3 * i + 2] = saSb;
						}
					}
				}
			}
		}

		/// <summary>
		/// The source has two bytes per pixel: the value (saCa) and then the alpha (saCg). The
		/// destination has one byte per pixel, treated as fully opaque.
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
						}
						if (saCg != 0) {
							// ca1 is the source value premultiplied by the masked alpha.
							var ca1 = (byte)((saCa * saCg + 255) >> 8);

							var saSg = userDataList [currentNode + i];
							var ca2 = saSg;
													
							var df = (byte)(255 - saCg);
							var da = (byte)(255 - saSa);


							// Since da is 0, this reduces to (ca1*ca2 + ca2*df + 255)>>8. For
							// example, value 200 at alpha 255 over 100 gives 20255>>8 = 79.
							saSg = (byte)((ca1 * ca2 + ca1 * da + ca2 * df + 255) >> 8);
							
							userDataList [currentNode + i] = saSg;
						}
					}
				}
			}
		}

		/// <summary>
		/// The value byte (bits 0 to 7) is constant and read once before the loop. The alpha (bits
		/// 8 to 15) is re-read per pixel because the mask scaling overwrites it.
		/// </summary>
		internal override void UpdateDisk (byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken) {
            const byte saSa = 255;
            byte saCa;
            unchecked {
				saCa = (byte)((captionEnabled) & 0xff);

				for (var i = 0; i < addressCache; i++) {
					if (previousWrapper [uriToken + i] != 0) {
						var saCg = (byte)((captionEnabled >> 8) & 0xff);
						if (previousWrapper [uriToken + i] < 255) {
							saCg = (byte)((saCg * previousWrapper [uriToken + i] + 255) >> 8);
						}
						if (saCg != 0) {
							var ca1 = (byte)((saCa * saCg + 255) >> 8);

							var saSg = userDataList [currentNode + i];
							var ca2 = saSg;
													
							var df = (byte)(255 - saCg);
							var da = (byte)(255 - saSa);


							saSg = (byte)((ca1 * ca2 + ca1 * da + ca2 * df + 255) >> 8);
														
							userDataList [currentNode + i] = saSg;
						}
					}
				}
			}
		}
	
		/// <summary>
		/// The destination has two bytes per pixel: the value and then its alpha. The destination
		/// value is used as stored, and the destination alpha is both read and updated.
		/// </summary>
		internal override void CleanDisk (byte[] userDataList, int currentNode, int addressCache, byte[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
			unchecked {
				for (var i = 0; i < addressCache; i++) {
					if (uriToken [currentWindow + i] != 0) {
						var saCa = captionEnabled [previousWrapper + 2 * i];
						var saCg = captionEnabled [previousWrapper + 2 * i + 1];
						if (uriToken [currentWindow + i] < 255) {
							saCg = (byte)((saCg * uriToken [currentWindow + i] + 255) >> 8);
						}
						if (saCg != 0) {
							var ca1 = (byte)((saCa * saCg + 255) >> 8);

							var saSg = userDataList [currentNode + 2 * i];
							var saSa = userDataList [currentNode + 2 * i + 1];
							var ca2 = saSg;

							var df = (byte)(255 - saCg);
							// da uses the destination's own alpha, so a transparent destination
							// lets the source value through at full weight.
							var da = (byte)(255 - saSa);

							saSg = (byte)((ca1 * ca2 + ca1 * da + ca2 * df + 255) >> 8);
							// The alpha union is computed after the value because the value line
							// needs the old destination alpha. For example, 128 over 128 gives
							// 192.
							saSa = (byte)(saCg + saSa - ((saCg * saSa + 255) >> 8));

							userDataList [currentNode + 2 * i] = saSg;
							userDataList [currentNode + 2 * i + 1] = saSa;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// This is the solid-colour form of the two-byte destination blend. The value byte is
		/// hoisted, the alpha is rescaled per pixel, and the destination alpha is updated by union.
		/// </summary>
		internal override void CleanDisk (byte[] userDataList, int currentNode, int addressCache, int captionEnabled, byte[] previousWrapper, int uriToken) {
            byte saCa, saSa;
            unchecked {
				saCa = (byte)((captionEnabled) & 0xff);

				for (var i = 0; i < addressCache; i++) {
					if (previousWrapper [uriToken + i] != 0) {
						var saCg = (byte)((captionEnabled >> 8) & 0xff);
						if (previousWrapper [uriToken + i] < 255) {
							saCg = (byte)((saCg * previousWrapper [uriToken + i] + 255) >> 8);
						}
						if (saCg != 0) {
							var ca1 = (byte)((saCa * saCg + 255) >> 8);

							var saSg = userDataList [currentNode + 2 * i];
							saSa = userDataList [currentNode + 2 * i + 1];
							var ca2 = saSg;

							var df = (byte)(255 - saCg);
							var da = (byte)(255 - saSa);

							saSg = (byte)((ca1 * ca2 + ca1 * da + ca2 * df + 255) >> 8);
							saSa = (byte)(saCg + saSa - ((saCg * saSa + 255) >> 8));

							userDataList [currentNode + 2 * i] = saSg;
							userDataList [currentNode + 2 * i + 1] = saSa;
						}
					}
				}
			}
		}
	}
}
