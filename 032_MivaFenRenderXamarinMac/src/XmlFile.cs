/*
 * Blends source pixels into a destination buffer in place using the darken formula written for
 * alpha-weighted components, under a per-pixel byte mask. It supports the same pixel layouts as
 * the other LineStack subclasses: packed 32-bit ints, four-byte BGRA or RGBA, three-byte opaque,
 * and one-byte grey with a two-byte or int grey-plus-alpha source. Each pixel with a non-zero mask
 * byte has its color and alpha scaled by that mask. It is skipped if the alpha falls to zero, and
 * otherwise each channel becomes the smaller of the two cross products plus both show-through
 * terms.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds no state, so its overrides depend only on their arguments.
    /// </summary>
    internal class XmlFile : LineStack
    {
        #region Constructors

        
		public XmlFile() {
		}
        #endregion

        #region Overrides

        
		/// <summary>
		/// Darkens managerAvailable packed source ints, read from namesAvailable at offset
		/// messageToken, into the packed ints of nextData at offset pathCache. Masks are read from
		/// parentFilter at nextMessage. Both buffers keep alpha in bits 24–31 and the channels in
		/// bits 16, 8 and 0.
		/// </summary>
		internal override void AddContext(
			int[] nextData, 
			int pathCache, 
			int managerAvailable, 
			int[] namesAvailable, 
			int messageToken, 
			byte[] parentFilter, 
			int nextMessage
		) {
			byte ra;
			byte ga;
			byte ba;
			byte aa;
			byte rb;
			byte gb;
			byte bb;
			byte ab;
			
			for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++) {
				if (parentFilter[nextMessage + wordCounter] != 0) {
					ab = (byte)((namesAvailable[messageToken + wordCounter] >> 24) & 0xff);
					rb = (byte)((namesAvailable[messageToken + wordCounter] >> 16) & 0xff);
					gb = (byte)((namesAvailable[messageToken + wordCounter] >> 8) & 0xff);
					bb = (byte)(namesAvailable[messageToken + wordCounter] & 0xff);

					// All four source components are scaled by the mask with round-up division by
					// 256. Example: mask 128 turns 200 into (25600 + 255) >> 8 = 100.
					if (parentFilter[nextMessage + wordCounter] < 255) {
						rb = (byte)((rb * parentFilter[nextMessage + wordCounter] + 255) >> 8);
						gb = (byte)((gb * parentFilter[nextMessage + wordCounter] + 255) >> 8);
						bb = (byte)((bb * parentFilter[nextMessage + wordCounter] + 255) >> 8);
						ab = (byte)((ab * parentFilter[nextMessage + wordCounter] + 255) >> 8);
					}

					// A scaled alpha of zero leaves the destination unchanged.
					if (ab != 0) {
						aa = (byte)((nextData[pathCache + wordCounter] >> 24) & 0xff);
						ra = (byte)((nextData[pathCache + wordCounter] >> 16) & 0xff);
						ga = (byte)((nextData[pathCache + wordCounter] >> 8) & 0xff);
						ba = (byte)(nextData[pathCache + wordCounter] & 0xff);
						
						byte bx = (byte)(255 - aa);
						byte cx = (byte)(255 - ab);

						// The darken term takes the smaller of source×destAlpha and dest×srcAlpha,
						// then adds the two show-through terms. Because + binds tighter than >>,
						// the shift applies to the whole sum plus 255. Example with both alphas
						// 255: rb = 100 and ra = 200 give min(25500, 51000) + 0 + 0 + 255 = 25755,
						// and 25755 >> 8 = 100. No division occurs, so no zero guard is needed.
						ra = (byte)(Math.Min((int)(rb * aa), (int)(ra * ab)) + rb * bx + ra * cx + 255 >> 8);
						ga = (byte)(Math.Min((int)(gb * aa), (int)(ga * ab)) + gb * bx + ga * cx + 255 >> 8);
						ba = (byte)(Math.Min((int)(bb * aa), (int)(ba * ab)) + bb * bx + ba * cx + 255 >> 8);

						// The combined alpha is a + b − a·b/255, rounded up. For example, 128 over
						// 0 stays 128.
						aa = (byte)(ab + aa - ((ab * aa + 255) >> 8));

						// Repacks alpha, red, green and blue into the same bit positions they were
						// read from.
						nextData[pathCache + wordCounter] = (aa << 24) + (ra << 16) + (ga << 8) + ba;
					}
				}
			}
		}


		/// <summary>
		/// Darkens one packed color namesAvailable over packed destination ints. messageToken is
		/// the mask array and parentFilter its offset.
		/// </summary>
		internal override void AddContext(
			int[] nextData, 
			int pathCache, 
			int managerAvailable, 
			int namesAvailable, 
			byte[] messageToken, 
			int parentFilter
		) {
			byte ra;
			byte ga;
			byte ba;
			byte aa;
			byte rb;
			byte gb;
			byte bb;
			byte ab;

			for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++) {
				if (messageToken[parentFilter + wordCounter] != 0) {
					// The color is unpacked inside the loop because the mask scaling that follows
					// changes the components for each pixel.
					ab = (byte)((namesAvailable >> 24) & 0xff);
					rb = (byte)((namesAvailable >> 16) & 0xff);
					gb = (byte)((namesAvailable >> 8) & 0xff);
					bb = (byte)(namesAvailable & 0xff);
					if (messageToken[parentFilter + wordCounter] < 255) {
						rb = (byte)((rb * messageToken[parentFilter + wordCounter] + 255) >> 8);
						gb = (byte)((gb * messageToken[parentFilter + wordCounter] + 255) >> 8);
						bb = (byte)((bb * messageToken[parentFilter + wordCounter] + 255) >> 8);
						ab = (byte)((ab * messageToken[parentFilter + wordCounter] + 255) >> 8);
					}

					if (ab != 0) {
						aa = (byte)((nextData[pathCache + wordCounter] >> 24) & 0xff);
						ra = (byte)((nextData[pathCache + wordCounter] >> 16) & 0xff);
						ga = (byte)((nextData[pathCache + wordCounter] >> 8) & 0xff);
						ba = (byte)(nextData[pathCache + wordCounter] & 0xff);
						
						byte bx = (byte)(255 - aa);
						byte cx = (byte)(255 - ab);

						ra = (byte)(Math.Min((int)(rb * aa), (int)(ra * ab)) + rb * bx + ra * cx + 255 >> 8);
						ga = (byte)(Math.Min((int)(gb * aa), (int)(ga * ab)) + gb * bx + ga * cx + 255 >> 8);
						ba = (byte)(Math.Min((int)(bb * aa), (int)(ba * ab)) + bb * bx + ba * cx + 255 >> 8);

						aa = (byte)(ab + aa - ((ab * aa + 255) >> 8));

						nextData[pathCache + wordCounter] = (aa << 24) + (ra << 16) + (ga << 8) + ba;
					}
				}
			}
		}


		/// <summary>
		/// Darkens four-byte BGRA source pixels into four-byte BGRA destination pixels, with pixel
		/// i starting at 4 × i in each buffer.
		/// </summary>
		internal override void AddContext(
			byte[] nextData, 
			int pathCache, 
			int managerAvailable, 
			byte[] namesAvailable, 
			int messageToken, 
			byte[] parentFilter, 
			int nextMessage
		) {
			byte ra;
			byte ga;
			byte ba;
			byte aa;
			byte rb;
			byte gb;
			byte bb;
			byte ab;
			
			for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++) {
				if (parentFilter[nextMessage + wordCounter] != 0) {
					// Byte order is blue at +0, green at +1, red at +2 and alpha at +3.
					rb = namesAvailable[messageToken + 4 * wordCounter + 2];
					gb = namesAvailable[messageToken + 4 * wordCounter + 1];
					bb = namesAvailable[messageToken + 4 * wordCounter + 0];
					ab = namesAvailable[messageToken + 4 * wordCounter + 3];

					if (parentFilter[nextMessage + wordCounter] < 255) {
						rb = (byte)((rb * parentFilter[nextMessage + wordCounter] + 255) >> 8);
						gb = (byte)((gb * parentFilter[nextMessage + wordCounter] + 255) >> 8);
						bb = (byte)((bb * parentFilter[nextMessage + wordCounter] + 255) >> 8);
						ab = (byte)((ab * parentFilter[nextMessage + wordCounter] + 255) >> 8);
					}

					if (ab != 0) {
						// The destination uses the same BGRA positions as the source.
						ra = nextData[pathCache + 4 * wordCounter + 2];
						ga = nextData[pathCache + 4 * wordCounter + 1];
						ba = nextData[pathCache + 4 * wordCounter + 0];
						aa = nextData[pathCache + 4 * wordCounter + 3];
						
						byte bx = (byte)(255 - aa);
						byte cx = (byte)(255 - ab);

						ra = (byte)(Math.Min((int)(rb * aa), (int)(ra * ab)) + rb * bx + ra * cx + 255 >> 8);
						ga = (byte)(Math.Min((int)(gb * aa), (int)(ga * ab)) + gb * bx + ga * cx + 255 >> 8);
						ba = (byte)(Math.Min((int)(bb * aa), (int)(ba * ab)) + bb * bx + ba * cx + 255 >> 8);

						// Rounded union of the two alphas, the same as in the packed overloads.
						aa = (byte)(ab + aa - ((ab * aa + 255) >> 8));

						nextData[pathCache + 4 * wordCounter + 2] = ra;
						nextData[pathCache + 4 * wordCounter + 1] = ga;
						nextData[pathCache + 4 * wordCounter + 0] = ba;
						// Stores go back to the BGRA positions they were read from.
						nextData[pathCache + 4 * wordCounter + 3] = aa;
					}
				}
			}
		}

		/// <summary>
		/// Darkens one packed color over four-byte destination pixels stored red, green, blue,
		/// alpha.
		/// </summary>
		internal override void AddContext(
			byte[] nextData, 
			int pathCache, 
			int managerAvailable, 
			int namesAvailable, 
			byte[] messageToken, 
			int parentFilter
		) {
			byte ra;
			byte ga;
			byte ba;
			byte aa;
			byte rb;
			byte gb;
			byte bb;
			byte ab;

			for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++) {
				if (messageToken[parentFilter + wordCounter] != 0) {
					ab = (byte)((namesAvailable >> 24) & 0xff);
					rb = (byte)((namesAvailable >> 16) & 0xff);
					gb = (byte)((namesAvailable >> 8) & 0xff);
					bb = (byte)(namesAvailable & 0xff);
					if (messageToken[parentFilter + wordCounter] < 255) {
						rb = (byte)((rb * messageToken[parentFilter + wordCounter] + 255) >> 8);
						gb = (byte)((gb * messageToken[parentFilter + wordCounter] + 255) >> 8);
						bb = (byte)((bb * messageToken[parentFilter + wordCounter] + 255) >> 8);
						ab = (byte)((ab * messageToken[parentFilter + wordCounter] + 255) >> 8);
					}

					if (ab != 0) {
						// Red is read from +0 and blue from +2, the reverse of the BGRA overload
						// above.
						ra = nextData[pathCache + 4 * wordCounter + 0];
						ga = nextData[pathCache + 4 * wordCounter + 1];
						ba = nextData[pathCache + 4 * wordCounter + 2];
						aa = nextData[pathCache + 4 * wordCounter + 3];
						
						byte bx = (byte)(255 - aa);
						byte cx = (byte)(255 - ab);

						ra = (byte)(Math.Min((int)(rb * aa), (int)(ra * ab)) + rb * bx + ra * cx + 255 >> 8);
						ga = (byte)(Math.Min((int)(gb * aa), (int)(ga * ab)) + gb * bx + ga * cx + 255 >> 8);
						ba = (byte)(Math.Min((int)(bb * aa), (int)(ba * ab)) + bb * bx + ba * cx + 255 >> 8);

						aa = (byte)(ab + aa - ((ab * aa + 255) >> 8));

						nextData[pathCache + 4 * wordCounter + 0] = ra;
						nextData[pathCache + 4 * wordCounter + 1] = ga;
						nextData[pathCache + 4 * wordCounter + 2] = ba;
						nextData[pathCache + 4 * wordCounter + 3] = aa;
					}
				}
			}
		}

		/// <summary>
		/// Darkens four-byte BGRA source pixels into three-byte destination pixels stored blue,
		/// green, red, with no alpha.
		/// </summary>
		internal override void OpenDialog(
			byte[] nextData, 
			int pathCache, 
			int managerAvailable, 
			byte[] namesAvailable, 
			int messageToken, 
			byte[] parentFilter, 
			int nextMessage
		) {
			byte ra;
			byte ga;
			byte ba;
			byte aa;
			byte rb;
			byte gb;
			byte bb;
			byte ab;
			
			for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++) {
				if (parentFilter[nextMessage + wordCounter] != 0) {
					rb = namesAvailable[messageToken + 4 * wordCounter + 2];
					gb = namesAvailable[messageToken + 4 * wordCounter + 1];
					bb = namesAvailable[messageToken + 4 * wordCounter + 0];
					ab = namesAvailable[messageToken + 4 * wordCounter + 3];

					if (parentFilter[nextMessage + wordCounter] < 255) {
						rb = (byte)((rb * parentFilter[nextMessage + wordCounter] + 255) >> 8);
						gb = (byte)((gb * parentFilter[nextMessage + wordCounter] + 255) >> 8);
						bb = (byte)((bb * parentFilter[nextMessage + wordCounter] + 255) >> 8);
						ab = (byte)((ab * parentFilter[nextMessage + wordCounter] + 255) >> 8);
					}

					if (ab != 0) {
						ra = nextData[pathCache + 3 * wordCounter + 2];
						ga = nextData[pathCache + 3 * wordCounter + 1];
						ba = nextData[pathCache + 3 * wordCounter + 0];
						// The destination has no alpha byte, so it is treated as opaque at 255.
						aa = 255;
						
						// bx is zero because aa is 255, so the source's show-through term drops
						// out.
						byte bx = (byte)(255 - aa);
						byte cx = (byte)(255 - ab);

						// With aa at 255 the min compares rb × 255 with ra × ab, so a fully opaque
						// source yields the darker of the two channels.
						ra = (byte)(Math.Min((int)(rb * aa), (int)(ra * ab)) + rb * bx + ra * cx + 255 >> 8);
						ga = (byte)(Math.Min((int)(gb * aa), (int)(ga * ab)) + gb * bx + ga * cx + 255 >> 8);
						ba = (byte)(Math.Min((int)(bb * aa), (int)(ba * ab)) + bb * bx + ba * cx + 255 >> 8);

						// Only the three color bytes are written, since there is no alpha slot to
						// update.
						nextData[pathCache + 3 * wordCounter + 2] = ra;
						nextData[pathCache + 3 * wordCounter + 1] = ga;
						nextData[pathCache + 3 * wordCounter + 0] = ba;
					}
				}
			}
		}

		/// <summary>
		/// Darkens one packed color over three-byte destination pixels stored red, green, blue and
		/// treated as opaque.
		/// </summary>
		internal override void OpenDialog(
			byte[] nextData, 
			int pathCache, 
			int managerAvailable, 
			int namesAvailable, 
			byte[] messageToken, 
			int parentFilter
		) {
			byte ra;
			byte ga;
			byte ba;
			byte aa;
			byte rb;
			byte gb;
			byte bb;
			byte ab;

			for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++) {
				if (messageToken[parentFilter + wordCounter] != 0) {
					ab = (byte)((namesAvailable >> 24) & 0xff);
					rb = (byte)((namesAvailable >> 16) & 0xff);
					gb = (byte)((namesAvailable >> 8) & 0xff);
					bb = (byte)(namesAvailable & 0xff);
					if (messageToken[parentFilter + wordCounter] < 255) {
						rb = (byte)((rb * messageToken[parentFilter + wordCounter] + 255) >> 8);
						gb = (byte)((gb * messageToken[parentFilter + wordCounter] + 255) >> 8);
						bb = (byte)((bb * messageToken[parentFilter + wordCounter] + 255) >> 8);
						ab = (byte)((ab * messageToken[parentFilter + wordCounter] + 255) >> 8);
					}

					if (ab != 0) {
						// Red is read from +0, the reverse of the buffer-source OpenDialog.
						ra = nextData[pathCache + 3 * wordCounter + 0];
						ga = nextData[pathCache + 3 * wordCounter + 1];
						ba = nextData[pathCache + 3 * wordCounter + 2];
						aa = 255;
						
						byte bx = (byte)(255 - aa);
						byte cx = (byte)(255 - ab);

						ra = (byte)(Math.Min((int)(rb * aa), (int)(ra * ab)) + rb * bx + ra * cx + 255 >> 8);
						ga = (byte)(Math.Min((int)(gb * aa), (int)(ga * ab)) + gb * bx + ga * cx + 255 >> 8);
						ba = (byte)(Math.Min((int)(bb * aa), (int)(ba * ab)) + bb * bx + ba * cx + 255 >> 8);

						nextData[pathCache + 3 * wordCounter + 0] = ra;
						nextData[pathCache + 3 * wordCounter + 1] = ga;
						nextData[pathCache + 3 * wordCounter + 2] = ba;
					}
				}
			}
		}

		/// <summary>
		/// Darkens two-byte grey-plus-alpha source pixels into one-byte grey destination pixels,
		/// with the destination alpha fixed at 255.
		/// </summary>
		internal override void OpenPath(
			byte[] nextData, 
			int pathCache, 
			int managerAvailable, 
			byte[] namesAvailable, 
			int messageToken, 
			byte[] parentFilter, 
			int nextMessage
		) {
			byte ra;
			// This alpha is set once and never changes, so bx below is always zero.
			byte aa = 255;
			byte rb;
			byte ab;
			
			for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++) {
				if (parentFilter[nextMessage + wordCounter] != 0) {
					// Grey sits at the even byte and its alpha at the odd byte of each two-byte
					// source pixel.
					rb = namesAvailable[messageToken + 2 * wordCounter];
					ab = namesAvailable[messageToken + 2 * wordCounter + 1];

					// The grey value and the source alpha are both scaled here.
					if (parentFilter[nextMessage + wordCounter] < 255) {
						rb = (byte)((rb * parentFilter[nextMessage + wordCounter] + 255) >> 8);
						ab = (byte)((ab * parentFilter[nextMessage + wordCounter] + 255) >> 8);
					}

					if (ab != 0) {
						ra = nextData[pathCache + wordCounter];
						
						byte bx = (byte)(255 - aa);
						byte cx = (byte)(255 - ab);

						// The single-channel darken: min(grey × 255, dest × srcAlpha) plus dest ×
						// (255 − srcAlpha), rounded up and shifted down to a byte.
						ra = (byte)(Math.Min((int)(rb * aa), (int)(ra * ab)) + rb * bx + ra * cx + 255 >> 8);

						nextData[pathCache + wordCounter] = ra;
					}
				}
			}
		}

		/// <summary>
		/// Darkens one grey-plus-alpha color packed in an int over one-byte grey pixels, with the
		/// destination alpha taken as 255.
		/// </summary>
		internal override void OpenPath(
			byte[] nextData, 
			int pathCache, 
			int managerAvailable, 
			int namesAvailable, 
			byte[] messageToken, 
			int parentFilter
		) {
			byte ra;
			byte aa = 255;
			byte rb;
			byte ab;

			for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++) {
				if (messageToken[parentFilter + wordCounter] != 0) {
					// Alpha is read from bits 8–15 and grey from bits 0–7, and both are reloaded
					// each pixel before the mask scales them.
					ab = (byte)((namesAvailable >> 8) & 0xff);
					rb = (byte)(namesAvailable & 0xff);
					// The mask scales grey and alpha alike.
					if (messageToken[parentFilter + wordCounter] < 255) {
						rb = (byte)((rb * messageToken[parentFilter + wordCounter] + 255) >> 8);
						ab = (byte)((ab * messageToken[parentFilter + wordCounter] + 255) >> 8);
					}

					if (ab != 0) {
						ra = nextData[pathCache + wordCounter];
						
						byte bx = (byte)(255 - aa);
						byte cx = (byte)(255 - ab);

						// Uses the same darken step as the buffer version; when the source alpha
						// is 255 the pixel becomes the lower of the two grey levels.
						ra = (byte)(Math.Min((int)(rb * aa), (int)(ra * ab)) + rb * bx + ra * cx + 255 >> 8);

						nextData[pathCache + wordCounter] = ra;
					}
				}
			}
		}

		#endregion
    }
}
