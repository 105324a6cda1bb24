/*
 * Blends a source into a run of target pixels with an exclusion rule. Each colour becomes Sc * Da
 * + Dc * Sa - 2 * Sc * Dc plus the uncovered terms Sc * (1 - Da) and Dc * (1 - Sa), with each sum
 * shifted right by 8 after adding 255. The target is either a packed ARGB int buffer or a 4-byte
 * RGBA byte buffer. It is fed by a source buffer of the same layout or by one packed colour, with
 * one mask byte per pixel. A mask of 0 or a source alpha of 0 leaves a pixel unchanged, and a
 * partial mask scales all four source channels first.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Filters;
using System.Security;
using MivaFen.Encoding;


namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Declares no fields, so all inputs come through the arguments of each call.
	/// </summary>
	internal class VectorStream : AspectService
	{
		public VectorStream()
		{


		}

		/// <summary>
		/// handlerID[nodeID + ta] is blended over syncObjectHandle[firstNode + ta], masked by
		/// lastCaption[optionsLength + ta], for nodeInstance pixels. Both ints hold alpha in the
		/// top byte.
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

						// The arithmetic shift can leave a negative value for alphas above 127, so
						// the & 255 is what keeps alpha in 0-255.
						a1 = (byte)((handlerID[nodeID + ta] >> (24)) & 255);
										r1 = (byte)((handlerID[nodeID + ta] >> (16)) & 255);
										g1 = (byte)((handlerID[nodeID + ta] >> (8)) & 255);
										b1 = (byte)((handlerID[nodeID + ta]) & 255);
									
										
					// The mask scales colour and alpha together. For example, 255 at m = 128
					// becomes (32640 + 255) >> 8 = 128.
					if (lastCaption[optionsLength + ta] < 255)
					{
						r1 = (byte)(((r1 * lastCaption[optionsLength + ta] + 255) >> 8));
						g1 = (byte)(((g1 * lastCaption[optionsLength + ta] + 255) >> 8));
						b1 = (byte)(((b1 * lastCaption[optionsLength + ta] + 255) >> 8));
						a1 = (byte)(((a1 * lastCaption[optionsLength + ta] + 255) >> 8));
					}



					// Scaling cannot turn a nonzero alpha into 0, so only a fully transparent
					// source pixel is skipped here.
					if (a1 != 0)
					{
						ba = (byte)((syncObjectHandle[firstNode + ta] >> 24) & 255);
						r2 = (byte)((syncObjectHandle[firstNode + ta] >> 16) & 255);
						g2 = (byte)((syncObjectHandle[firstNode + ta] >> 8) & 255);
						b2 = (byte)((syncObjectHandle[firstNode + ta]) & 255);

						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						// Example with both alphas at 255, so that bc = dc = 0. With r2 = 100, a
						// black source (r1 = 0) gives 25755 >> 8 = 100 and leaves the target as it
						// was. A white source (r1 = 255) gives (65025 + 25500 - 51000 + 255) >> 8
						// = 155. Equal values of 100 give (25500 + 25500 - 20000 + 255) >> 8 =
						// 122.
						r2 = (byte)((r1 * ba + r2 * a1 - 2 * r1 * r2 + r1 * bc + r2 * dc + 255) >> 8);
						g2 = (byte)((g1 * ba + g2 * a1 - 2 * g1 * g2 + g1 * bc + g2 * dc + 255) >> 8);
						b2 = (byte)((b1 * ba + b2 * a1 - 2 * b1 * b2 + b1 * bc + b2 * dc + 255) >> 8);
						// The merged alpha is a1 + ba - a1 * ba / 255. If either side is 255, the
						// result stays 255.
						ba = (byte)(a1 + ba - ((a1 * ba + 255) >> 8));
											
						// Repacks as ARGB. An alpha above 127 makes the stored int negative.
						syncObjectHandle[firstNode + ta] = (ba << 24) + (r2 << 16) + (g2 << 8) + b2;
						}
					}
				}


			}
		}

		/// <summary>
		/// A solid packed ARGB colour, with nodeID as the mask array and lastCaption as its offset.
		/// The colour is unpacked and scaled again for each pixel.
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

						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						r2 = (byte)((r1 * ba + r2 * a1 - 2 * r1 * r2 + r1 * bc + r2 * dc + 255) >> 8);
						g2 = (byte)((g1 * ba + g2 * a1 - 2 * g1 * g2 + g1 * bc + g2 * dc + 255) >> 8);
						b2 = (byte)((b1 * ba + b2 * a1 - 2 * b1 * b2 + b1 * bc + b2 * dc + 255) >> 8);
						ba = (byte)(a1 + ba - ((a1 * ba + 255) >> 8));
						syncObjectHandle[firstNode + ta] = (ba << 24) + (r2 << 16) + (g2 << 8) + b2;
						}
					}
				}


			}
		}

		/// <summary>
		/// Both buffers hold R, G, B, A bytes and step 4 bytes per pixel, while the mask steps 1.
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

						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						r2 = (byte)((r1 * ba + r2 * a1 - 2 * r1 * r2 + r1 * bc + r2 * dc + 255) >> 8);
						g2 = (byte)((g1 * ba + g2 * a1 - 2 * g1 * g2 + g1 * bc + g2 * dc + 255) >> 8);
						b2 = (byte)((b1 * ba + b2 * a1 - 2 * b1 * b2 + b1 * bc + b2 * dc + 255) >> 8);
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
		/// A solid packed ARGB colour over the 4-byte RGBA target. Its int order (A, R, G, B from
		/// high to low) differs from the order the bytes are written in.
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

						byte bc = (byte)(255 - ba), dc = (byte)(255 - a1);
						r2 = (byte)((r1 * ba + r2 * a1 - 2 * r1 * r2 + r1 * bc + r2 * dc + 255) >> 8);
						g2 = (byte)((g1 * ba + g2 * a1 - 2 * g1 * g2 + g1 * bc + g2 * dc + 255) >> 8);
						b2 = (byte)((b1 * ba + b2 * a1 - 2 * b1 * b2 + b1 * bc + b2 * dc + 255) >> 8);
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
