/*
 * Blends a source into a run of target pixels with a hard-light rule in 8-bit arithmetic, under a
 * mask that holds one coverage byte per pixel. The arithmetic treats colour channels as already
 * multiplied by their alpha. Each overload walks nodeInstance pixels from offset firstNode in
 * syncObjectHandle. The source comes either from a second buffer or from one packed colour. A
 * pixel whose mask byte is 0 is skipped, and a partial mask scales the source before blending. The
 * overloads differ in pixel layout: packed ARGB ints, 4-byte RGBA, 3-byte RGB with an opaque
 * target, and a single byte per pixel fed by a value-plus-alpha source.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Declares no fields, so each call works only on the arrays, offsets and colour passed to it.
	/// </summary>
	internal class ActivatorSite : AspectService
	{
		public ActivatorSite()
		{


		}

		/// <summary>
		/// Packed-int source and target. handlerID[nodeID + ta] is blended into
		/// syncObjectHandle[firstNode + ta] under the mask byte lastCaption[optionsLength + ta],
		/// for ta from 0 to nodeInstance - 1. Both buffers keep alpha in bits 24-31, then red,
		/// green and blue. A nodeInstance of 0 or less writes nothing.
		/// </summary>
		internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			{
				 // These locals are refilled for every pixel, so nothing carries over from one
				 // pixel to the next.
				 byte ba, r1, g1, b1, a1, b2, g2, r2;
				int ta = 0;
								for (; ta < nodeInstance; ta++)
				{
					// A mask byte of 0 leaves the target pixel as it was, and its source pixel is
					// not read.
					if (lastCaption[optionsLength + ta] != 0)
				{

						// The int shift is arithmetic, so a packed value with the top bit set
						// comes out negative after shifting. The & 255 still yields alpha in
						// 0-255.
						a1 = (byte)((handlerID[nodeID + ta] >> (24)) & 255);
										r1 = (byte)((handlerID[nodeID + ta] >> (16)) & 255);
										g1 = (byte)((handlerID[nodeID + ta] >> (8)) & 255);
										b1 = (byte)((handlerID[nodeID + ta]) & 255);
									
										
					// A partial mask scales the source colour channels together with the source
					// alpha, so the colour stays within a1 both in the branch test and in the weights.
					if (lastCaption[optionsLength + ta] < 255)
					{
						// (x * m + 255) >> 8 stands in for x * m / 255. For example, x = 200 and m
						// = 128 gives 25855 >> 8 = 100.
						r1 = (byte)(((r1 * lastCaption[optionsLength + ta] + 255) >> 8));
						g1 = (byte)(((g1 * lastCaption[optionsLength + ta] + 255) >> 8));
						b1 = (byte)(((b1 * lastCaption[optionsLength + ta] + 255) >> 8));
						a1 = (byte)(((a1 * lastCaption[optionsLength + ta] + 255) >> 8));
					}



					// The scaled alpha cannot drop to 0 from a nonzero source alpha, because a1 *
					// m + 255 is at least 256 when both are at least 1. Only a source alpha of 0
					// skips the pixel here.
					if (a1 != 0)
					{
						ba = (byte)((syncObjectHandle[firstNode + ta] >> 24) & 255);
						r2 = (byte)((syncObjectHandle[firstNode + ta] >> 16) & 255);
						g2 = (byte)((syncObjectHandle[firstNode + ta] >> 8) & 255);
						b2 = (byte)((syncObjectHandle[firstNode + ta]) & 255);

						// bc and dc are the complements of the target and source alphas. They
						// weight the part of each colour that the other side does not cover.
						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						int ac = a1 * ba;
						// The branch depends on the source. Where 2 * r1 < a1 the channel is
						// multiplied (2 * Sc * Dc); otherwise it is screened (Sa * Da - 2 * (Da -
						// Dc) * (Sa - Sc)). Both add r1 * bc + r2 * dc, and only the second branch
						// adds 255 before the shift. Example with ba = 255, a1 = 200 and r2 = 100:
						// r1 = 50 gives (10000 + 5500) >> 8 = 60, and r1 = 150 gives (51000 -
						// 15500 + 5500 + 255) >> 8 = 161.
						r2 = (byte)((2 * r1 < a1 ? 2 * r1 * r2 + r1 * bc + r2 * dc : ac - 2 * (ba - r2) * (a1 - r1) + r1 * bc + r2 * dc + 255) >> 8);
						g2 = (byte)((2 * g1 < a1 ? 2 * g1 * g2 + g1 * bc + g2 * dc : ac - 2 * (ba - g2) * (a1 - g1) + g1 * bc + g2 * dc + 255) >> 8);
						b2 = (byte)((2 * b1 < a1 ? 2 * b1 * b2 + b1 * bc + b2 * dc : ac - 2 * (ba - b2) * (a1 - b1) + b1 * bc + b2 * dc + 255) >> 8);
						// The merged alpha is a1 + ba - a1 * ba / 255. For a1 = ba = 128 that is
						// 128 + 128 - (16639 >> 8) = 192.
						ba = (byte)(a1 + ba - ((a1 * ba + 255) >> 8));
											
						// Repacks in the order the pixel was read. ba << 24 sets the sign bit
						// whenever alpha is above 127, which is how such alphas are stored in the
						// int.
						syncObjectHandle[firstNode + ta] = (ba << 24) + (r2 << 16) + (g2 << 8) + b2;
						}
					}
				}


			}
		}

		/// <summary>
		/// Solid packed colour source over a packed-int target, with the mask taken from nodeID at
		/// lastCaption. The colour is masked, so it is unpacked again for each pixel.
		/// </summary>
		internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			{
				 byte ba, r1, g1, b1, a1, b2, g2, r2;
				int ta = 0;
								for (; ta < nodeInstance; ta++)
				{
					// In this overload nodeID is the mask array and lastCaption is its start
					// offset.
					if (nodeID[lastCaption + ta] != 0)
				{
						// The colour uses the target's bit layout: alpha in bits 24-31, red in
						// 16-23, green in 8-15 and blue in 0-7.
						a1 = (byte)((handlerID >> (24)) & 255);
										r1 = (byte)((handlerID >> (16)) & 255);
										g1 = (byte)((handlerID >> (8)) & 255);
										b1 = (byte)((handlerID) & 255);
									
					if (nodeID[lastCaption + ta] < 255)
					{
						a1 = (byte)(((a1 * nodeID[lastCaption + ta] + 255) >> 8));
						r1 = (byte)(((r1 * nodeID[lastCaption + ta] + 255) >> 8));
						g1 = (byte)(((g1 * nodeID[lastCaption + ta] + 255) >> 8));
						b1 = (byte)(((b1 * nodeID[lastCaption + ta] + 255) >> 8));
					}



					if (a1 != 0)
					{
						ba = (byte)((syncObjectHandle[firstNode + ta] >> 24) & 255);
						r2 = (byte)((syncObjectHandle[firstNode + ta] >> 16) & 255);
						g2 = (byte)((syncObjectHandle[firstNode + ta] >> 8) & 255);
						b2 = (byte)((syncObjectHandle[firstNode + ta]) & 255);

						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						int ac = a1 * ba;
						r2 = (byte)((2 * r1 < a1 ? 2 * r1 * r2 + r1 * bc + r2 * dc : ac - 2 * (ba - r2) * (a1 - r1) + r1 * bc + r2 * dc + 255) >> 8);
						g2 = (byte)((2 * g1 < a1 ? 2 * g1 * g2 + g1 * bc + g2 * dc : ac - 2 * (ba - g2) * (a1 - g1) + g1 * bc + g2 * dc + 255) >> 8);
						b2 = (byte)((2 * b1 < a1 ? 2 * b1 * b2 + b1 * bc + b2 * dc : ac - 2 * (ba - b2) * (a1 - b1) + b1 * bc + b2 * dc + 255) >> 8);
						ba = (byte)(a1 + ba - ((a1 * ba + 255) >> 8));
						syncObjectHandle[firstNode + ta] = (ba << 24) + (r2 << 16) + (g2 << 8) + b2;
						}
					}
				}


			}
		}

		/// <summary>
		/// Byte pixels in R, G, B, A order. Source pixel ta starts at nodeID + 4 * ta and target
		/// pixel ta at firstNode + 4 * ta, while the mask advances one byte per pixel from
		/// optionsLength.
		/// </summary>
		internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			{
				 byte ba, r1, g1, b1, a1, b2, g2, r2;
				int ta = 0;
								for (; ta < nodeInstance; ta++)
				{
					if (lastCaption[optionsLength + ta] != 0)
				{

						r1 = handlerID[nodeID + 4 * ta + 0];
										g1 = handlerID[nodeID + 4 * ta + 1];
										b1 = handlerID[nodeID + 4 * ta + 2];
										a1 = handlerID[nodeID + 4 * ta + 3];
									
										
					if (lastCaption[optionsLength + ta] < 255)
					{
						a1 = (byte)(((a1 * lastCaption[optionsLength + ta] + 255) >> 8));
						r1 = (byte)(((r1 * lastCaption[optionsLength + ta] + 255) >> 8));
						g1 = (byte)(((g1 * lastCaption[optionsLength + ta] + 255) >> 8));
						b1 = (byte)(((b1 * lastCaption[optionsLength + ta] + 255) >> 8));
					}



					if (a1 != 0)
					{
						r2 = syncObjectHandle[firstNode + 4 * ta + 0];
						g2 = syncObjectHandle[firstNode + 4 * ta + 1];
						b2 = syncObjectHandle[firstNode + 4 * ta + 2];
						ba = syncObjectHandle[firstNode + 4 * ta + 3];

						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						int ac = a1 * ba;
						r2 = (byte)((2 * r1 < a1 ? 2 * r1 * r2 + r1 * bc + r2 * dc : ac - 2 * (ba - r2) * (a1 - r1) + r1 * bc + r2 * dc + 255) >> 8);
						g2 = (byte)((2 * g1 < a1 ? 2 * g1 * g2 + g1 * bc + g2 * dc : ac - 2 * (ba - g2) * (a1 - g1) + g1 * bc + g2 * dc + 255) >> 8);
						b2 = (byte)((2 * b1 < a1 ? 2 * b1 * b2 + b1 * bc + b2 * dc : ac - 2 * (ba - b2) * (a1 - b1) + b1 * bc + b2 * dc + 255) >> 8);
						ba = (byte)(a1 + ba - ((a1 * ba + 255) >> 8));
											
						syncObjectHandle[firstNode + 4 * ta + 0] = r2;
										syncObjectHandle[firstNode + 4 * ta + 1] = g2;
										syncObjectHandle[firstNode + 4 * ta + 2] = b2;
										// The merged alpha goes back into the fourth byte of the
										// pixel.
										syncObjectHandle[firstNode + 4 * ta + 3] = ba;
									
						}
					}
				}


			}
		}

		/// <summary>
		/// A packed ARGB colour over the 4-byte RGBA target. The colour's channels are taken by
		/// shifting, so its A, R, G, B order in the int differs from the byte order it is written
		/// in.
		/// </summary>
		internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			{
				 byte ba, r1, g1, b1, a1, b2, g2, r2;
				int ta = 0;
								for (; ta < nodeInstance; ta++)
				{
					if (nodeID[lastCaption + ta] != 0)
				{
						a1 = (byte)((handlerID >> (24)) & 255);
										r1 = (byte)((handlerID >> (16)) & 255);
										g1 = (byte)((handlerID >> (8)) & 255);
										b1 = (byte)((handlerID) & 255);
									
					if (nodeID[lastCaption + ta] < 255)
					{
						a1 = (byte)(((a1 * nodeID[lastCaption + ta] + 255) >> 8));
						r1 = (byte)(((r1 * nodeID[lastCaption + ta] + 255) >> 8));
						g1 = (byte)(((g1 * nodeID[lastCaption + ta] + 255) >> 8));
						b1 = (byte)(((b1 * nodeID[lastCaption + ta] + 255) >> 8));
					}



					if (a1 != 0)
					{
						r2 = syncObjectHandle[firstNode + 4 * ta + 0];
						g2 = syncObjectHandle[firstNode + 4 * ta + 1];
						b2 = syncObjectHandle[firstNode + 4 * ta + 2];
						ba = syncObjectHandle[firstNode + 4 * ta + 3];

						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						int ac = a1 * ba;
						r2 = (byte)((2 * r1 < a1 ? 2 * r1 * r2 + r1 * bc + r2 * dc : ac - 2 * (ba - r2) * (a1 - r1) + r1 * bc + r2 * dc + 255) >> 8);
						g2 = (byte)((2 * g1 < a1 ? 2 * g1 * g2 + g1 * bc + g2 * dc : ac - 2 * (ba - g2) * (a1 - g1) + g1 * bc + g2 * dc + 255) >> 8);
						b2 = (byte)((2 * b1 < a1 ? 2 * b1 * b2 + b1 * bc + b2 * dc : ac - 2 * (ba - b2) * (a1 - b1) + b1 * bc + b2 * dc + 255) >> 8);
						ba = (byte)(a1 + ba - ((a1 * ba + 255) >> 8));
						syncObjectHandle[firstNode + 4 * ta + 0] = r2;
										syncObjectHandle[firstNode + 4 * ta + 1] = g2;
										syncObjectHandle[firstNode + 4 * ta + 2] = b2;
										syncObjectHandle[firstNode + 4 * ta + 3] = ba;
									
						}
					}
				}


			}
		}

		
		/// <summary>
		/// A 3-byte target with no alpha byte, stepped by 3 per pixel, while the RGBA source still
		/// steps by 4. ba is fixed at 255, so the target is treated as opaque and no alpha is
		/// merged or written.
		/// </summary>
		internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			byte ba = 255;
			{
				 byte r1, g1, b1, a1, b2, g2, r2;
				int ta = 0;
								for (; ta < nodeInstance; ta++)
				{
					if (lastCaption[optionsLength + ta] != 0)
				{

						r1 = handlerID[nodeID + 4 * ta + 0];
										g1 = handlerID[nodeID + 4 * ta + 1];
										b1 = handlerID[nodeID + 4 * ta + 2];
										a1 = handlerID[nodeID + 4 * ta + 3];
									
										
					if (lastCaption[optionsLength + ta] < 255)
					{
						a1 = (byte)(((a1 * lastCaption[optionsLength + ta] + 255) >> 8));
						r1 = (byte)(((r1 * lastCaption[optionsLength + ta] + 255) >> 8));
						g1 = (byte)(((g1 * lastCaption[optionsLength + ta] + 255) >> 8));
						b1 = (byte)(((b1 * lastCaption[optionsLength + ta] + 255) >> 8));
					}
					
					if (a1 != 0)
					{
						r2 = syncObjectHandle[firstNode + 3 * ta + 0];
						g2 = syncObjectHandle[firstNode + 3 * ta + 1];
						b2 = syncObjectHandle[firstNode + 3 * ta + 2];

						// With ba = 255, bc is 0, so the r1 * bc terms vanish and ac reduces to a1
						// * 255.
						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						int ac = a1 * ba;
						r2 = (byte)((2 * r1 < a1 ? 2 * r1 * r2 + r1 * bc + r2 * dc : ac - 2 * (ba - r2) * (a1 - r1) + r1 * bc + r2 * dc + 255) >> 8);
						g2 = (byte)((2 * g1 < a1 ? 2 * g1 * g2 + g1 * bc + g2 * dc : ac - 2 * (ba - g2) * (a1 - g1) + g1 * bc + g2 * dc + 255) >> 8);
						b2 = (byte)((2 * b1 < a1 ? 2 * b1 * b2 + b1 * bc + b2 * dc : ac - 2 * (ba - b2) * (a1 - b1) + b1 * bc + b2 * dc + 255) >> 8);
						
											
						syncObjectHandle[firstNode + 3 * ta + 0] = r2;
										syncObjectHandle[firstNode + 3 * ta + 1] = g2;
										syncObjectHandle[firstNode + 3 * ta + 2] = b2;
										
					}
					}
				}


			}
		}

		/// <summary>
		/// A packed ARGB colour over the 3-byte opaque target. The arithmetic matches the overload
		/// above.
		/// </summary>
		internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			byte ba = 255;
			{
				 byte r1, g1, b1, a1, b2, g2, r2;
				int ta = 0;
								for (; ta < nodeInstance; ta++)
				{
					if (nodeID[lastCaption + ta] != 0)
				{
						a1 = (byte)((handlerID >> (24)) & 255);
										r1 = (byte)((handlerID >> (16)) & 255);
										g1 = (byte)((handlerID >> (8)) & 255);
										b1 = (byte)((handlerID) & 255);
									
					if (nodeID[lastCaption + ta] < 255)
					{
						a1 = (byte)(((a1 * nodeID[lastCaption + ta] + 255) >> 8));
						r1 = (byte)(((r1 * nodeID[lastCaption + ta] + 255) >> 8));
						g1 = (byte)(((g1 * nodeID[lastCaption + ta] + 255) >> 8));
						b1 = (byte)(((b1 * nodeID[lastCaption + ta] + 255) >> 8));
					}



					if (a1 != 0)
					{
						r2 = syncObjectHandle[firstNode + 3 * ta + 0];
						g2 = syncObjectHandle[firstNode + 3 * ta + 1];
						b2 = syncObjectHandle[firstNode + 3 * ta + 2];

						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						int ac = a1 * ba;
						r2 = (byte)((2 * r1 < a1 ? 2 * r1 * r2 + r1 * bc + r2 * dc : ac - 2 * (ba - r2) * (a1 - r1) + r1 * bc + r2 * dc + 255) >> 8);
						g2 = (byte)((2 * g1 < a1 ? 2 * g1 * g2 + g1 * bc + g2 * dc : ac - 2 * (ba - g2) * (a1 - g1) + g1 * bc + g2 * dc + 255) >> 8);
						b2 = (byte)((2 * b1 < a1 ? 2 * b1 * b2 + b1 * bc + b2 * dc : ac - 2 * (ba - b2) * (a1 - b1) + b1 * bc + b2 * dc + 255) >> 8);
						
						syncObjectHandle[firstNode + 3 * ta + 0] = r2;
										syncObjectHandle[firstNode + 3 * ta + 1] = g2;
										syncObjectHandle[firstNode + 3 * ta + 2] = b2;
										
					
					}
					}
				}


			}
		}

		/// <summary>
		/// A single-channel target with one byte per pixel and ba fixed at 255. The source has two
		/// bytes per pixel: the value at nodeID + 2 * ta, then its alpha. That one channel goes
		/// through the same multiply-or-screen split.
		/// </summary>
		internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			byte ba = 255;
			{
				 byte r1, a1, b2;
				int ta = 0;
								for (; ta < nodeInstance; ta++)
				{
					if (lastCaption[optionsLength + ta] != 0)
				{

						r1 = handlerID[nodeID + 2 * ta + 0];
										a1 = handlerID[nodeID + 2 * ta + 1];
									
									
					if (lastCaption[optionsLength + ta] < 255)
					{
						a1 = (byte)(((a1 * lastCaption[optionsLength + ta] + 255) >> 8));
						r1 = (byte)(((r1 * lastCaption[optionsLength + ta] + 255) >> 8));
					}
					
					if (a1 != 0)
					{
						b2 = syncObjectHandle[firstNode + 1 * ta + 0];

						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						int ac = a1 * ba;

						b2 = (byte)((2 * r1 < a1 ? 2 * r1 * b2 + r1 * bc + b2 * dc : ac - 2 * (ba - b2) * (a1 - r1) + r1 * bc + b2 * dc + 255) >> 8);
						
						syncObjectHandle[firstNode + 1 * ta + 0] = b2;
										
					}
					}
				}


			}
		}

		/// <summary>
		/// The solid source sits in the low 16 bits of handlerID, with alpha in bits 8-15 and the
		/// value in bits 0-7. The higher bits are not read.
		/// </summary>
		internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			byte ba = 255;
			{
				 byte g1, a1, b2;
				int ta = 0;
								for (; ta < nodeInstance; ta++)
				{
					if (nodeID[lastCaption + ta] != 0)
				{
						a1 = (byte)((handlerID >> (8)) & 255);
										g1 = (byte)((handlerID) & 255);
									
					if (nodeID[lastCaption + ta] < 255)
					{
						a1 = (byte)(((a1 * nodeID[lastCaption + ta] + 255) >> 8));
						g1 = (byte)(((g1 * nodeID[lastCaption + ta] + 255) >> 8));
					}



					if (a1 != 0)
					{
						b2 = syncObjectHandle[firstNode + 1 * ta + 0];

						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						int ac = a1 * ba;

						b2 = (byte)((2 * g1 < a1 ? 2 * g1 * b2 + g1 * bc + b2 * dc : ac - 2 * (ba - b2) * (a1 - g1) + g1 * bc + b2 * dc + 255) >> 8);
						syncObjectHandle[firstNode + 1 * ta + 0] = b2;
										
					
					}
					}
				}


			}
		}

	}
}
