/*
 * Blends a source into a run of target pixels with a difference rule. Each colour becomes Sc + Dc
 * - 2 * min(Sc * Da, Dc * Sa) / 255, and alpha becomes Sa + Da - Sa * Da / 255. The target is a
 * packed ARGB int buffer or a 4-byte RGBA byte buffer. It is fed by a source buffer of the same
 * layout or by one packed colour, with one mask byte per pixel. A mask byte of 0 or a source alpha
 * of 0 leaves the target pixel untouched, and a partial mask scales all four source channels
 * before the blend.
 */
using MivaFen;
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Graphics;


namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Declares no fields, so each call depends only on its arguments.
	/// </summary>
	internal class ViewList : AspectService
	{
		public ViewList()
		{


		}

		/// <summary>
		/// handlerID[nodeID + ta] is blended over syncObjectHandle[firstNode + ta], with coverage
		/// from lastCaption[optionsLength + ta], for nodeInstance pixels.
		/// </summary>
		internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			{
				 byte ba, r1, g1, b1, a1, b2, g2, r2;
				int ta = 0;
								for (; ta < nodeInstance; ta++)
				{
					if (lastCaption[optionsLength + ta] != 0)
				{

						// The & 255 after the arithmetic shift keeps alpha in 0-255 even when the
						// packed int is negative.
						a1 = (byte)((handlerID[nodeID + ta] >> (24)) & 255);
										r1 = (byte)((handlerID[nodeID + ta] >> (16)) & 255);
										g1 = (byte)((handlerID[nodeID + ta] >> (8)) & 255);
										b1 = (byte)((handlerID[nodeID + ta]) & 255);
									
										
					// Scaling by (x * m + 255) >> 8 keeps a nonzero channel nonzero, so the a1
					// test below only skips fully transparent source pixels.
					if (lastCaption[optionsLength + ta] < 255)
					{
						r1 = (byte)(((r1 * lastCaption[optionsLength + ta] + 255) >> 8));
						g1 = (byte)(((g1 * lastCaption[optionsLength + ta] + 255) >> 8));
						b1 = (byte)(((b1 * lastCaption[optionsLength + ta] + 255) >> 8));
						a1 = (byte)(((a1 * lastCaption[optionsLength + ta] + 255) >> 8));
					}



					if (a1 != 0)
					{
						ba = (byte)((syncObjectHandle[firstNode + ta] >> 24) & 255);
						r2 = (byte)((syncObjectHandle[firstNode + ta] >> 16) & 255);
						g2 = (byte)((syncObjectHandle[firstNode + ta] >> 8) & 255);
						b2 = (byte)((syncObjectHandle[firstNode + ta]) & 255);

						// min takes the smaller of the source colour weighted by target alpha and
						// the target colour weighted by source alpha. Subtracting it twice leaves
						// their distance. Example with both alphas at 255, r1 = 200 and r2 = 50:
						// min(51000, 12750) = 12750, (25500 + 255) >> 8 = 100, and 200 + 50 - 100
						// = 150.
						r2 = (byte)(r1 + r2 - ((2 * Math.Min((r1 * ba), (r2 * a1)) + 255) >> 8));
						g2 = (byte)(g1 + g2 - ((2 * Math.Min((g1 * ba), (g2 * a1)) + 255) >> 8));
						b2 = (byte)(b1 + b2 - ((2 * Math.Min((b1 * ba), (b2 * a1)) + 255) >> 8));
						// The merged alpha rounds the a1 * ba product the same way. For a1 = ba =
						// 128 it gives 256 - 64 = 192.
						ba = (byte)(a1 + ba - ((a1 * ba + 255) >> 8));
											
						// Repacks in the ARGB order it was read.
						syncObjectHandle[firstNode + ta] = (ba << 24) + (r2 << 16) + (g2 << 8) + b2;
						}
					}
				}


			}
		}

		/// <summary>
		/// A solid packed ARGB colour, with nodeID as the mask array and lastCaption as its offset.
		/// </summary>
		internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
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
						r1 = (byte)(((r1 * nodeID[lastCaption + ta] + 255) >> 8));
						g1 = (byte)(((g1 * nodeID[lastCaption + ta] + 255) >> 8));
						b1 = (byte)(((b1 * nodeID[lastCaption + ta] + 255) >> 8));
						a1 = (byte)(((a1 * nodeID[lastCaption + ta] + 255) >> 8));
					}



					if (a1 != 0)
					{
						ba = (byte)((syncObjectHandle[firstNode + ta] >> 24) & 255);
						r2 = (byte)((syncObjectHandle[firstNode + ta] >> 16) & 255);
						g2 = (byte)((syncObjectHandle[firstNode + ta] >> 8) & 255);
						b2 = (byte)((syncObjectHandle[firstNode + ta]) & 255);

						r2 = (byte)(r1 + r2 - ((2 * Math.Min((r1 * ba), (r2 * a1)) + 255) >> 8));
						g2 = (byte)(g1 + g2 - ((2 * Math.Min((g1 * ba), (g2 * a1)) + 255) >> 8));
						b2 = (byte)(b1 + b2 - ((2 * Math.Min((b1 * ba), (b2 * a1)) + 255) >> 8));
						ba = (byte)(a1 + ba - ((a1 * ba + 255) >> 8));
						syncObjectHandle[firstNode + ta] = (ba << 24) + (r2 << 16) + (g2 << 8) + b2;
						}
					}
				}


			}
		}

		/// <summary>
		/// Both buffers hold R, G, B, A bytes per pixel, at nodeID + 4 * ta and firstNode + 4 * ta.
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
						r1 = (byte)(((r1 * lastCaption[optionsLength + ta] + 255) >> 8));
						g1 = (byte)(((g1 * lastCaption[optionsLength + ta] + 255) >> 8));
						b1 = (byte)(((b1 * lastCaption[optionsLength + ta] + 255) >> 8));
						a1 = (byte)(((a1 * lastCaption[optionsLength + ta] + 255) >> 8));
					}



					if (a1 != 0)
					{
						r2 = syncObjectHandle[firstNode + 4 * ta + 0];
						g2 = syncObjectHandle[firstNode + 4 * ta + 1];
						b2 = syncObjectHandle[firstNode + 4 * ta + 2];
						ba = syncObjectHandle[firstNode + 4 * ta + 3];

						r2 = (byte)(r1 + r2 - ((2 * Math.Min((r1 * ba), (r2 * a1)) + 255) >> 8));
						g2 = (byte)(g1 + g2 - ((2 * Math.Min((g1 * ba), (g2 * a1)) + 255) >> 8));
						b2 = (byte)(b1 + b2 - ((2 * Math.Min((b1 * ba), (b2 * a1)) + 255) >> 8));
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
		/// A solid packed ARGB colour over the 4-byte RGBA target, with its channels taken by
		/// shifting.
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
						r1 = (byte)(((r1 * nodeID[lastCaption + ta] + 255) >> 8));
						g1 = (byte)(((g1 * nodeID[lastCaption + ta] + 255) >> 8));
						b1 = (byte)(((b1 * nodeID[lastCaption + ta] + 255) >> 8));
						a1 = (byte)(((a1 * nodeID[lastCaption + ta] + 255) >> 8));
					}



					if (a1 != 0)
					{
						r2 = syncObjectHandle[firstNode + 4 * ta + 0];
						g2 = syncObjectHandle[firstNode + 4 * ta + 1];
						b2 = syncObjectHandle[firstNode + 4 * ta + 2];
						ba = syncObjectHandle[firstNode + 4 * ta + 3];

						r2 = (byte)(r1 + r2 - ((2 * Math.Min((r1 * ba), (r2 * a1)) + 255) >> 8));
						g2 = (byte)(g1 + g2 - ((2 * Math.Min((g1 * ba), (g2 * a1)) + 255) >> 8));
						b2 = (byte)(b1 + b2 - ((2 * Math.Min((b1 * ba), (b2 * a1)) + 255) >> 8));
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

	}
}
