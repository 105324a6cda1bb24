/*
 * Composites source pixels onto a backdrop in place with the overlay blend. Each method walks
 * nodeInstance pixels and skips any pixel whose coverage byte or coverage-scaled source alpha is
 * zero. Otherwise it premultiplies the source colour and, per channel, picks one of two
 * fixed-point forms depending on whether twice the backdrop channel is below the backdrop alpha.
 * The overloads differ in pixel layout (packed ARGB ints, 4-byte RGBA, opaque 3-byte RGB, opaque
 * 1-byte grey) and in whether the source is an array or one packed int colour. No state is shared
 * between calls, and each expects its arrays to reach offset + stride · nodeInstance.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Represents the TreeNodeContext class.
	/// </summary>
	internal class TreeNodeContext : AspectService
	{
		/// <summary>
		/// Initializes a new instance of the TreeNodeContext class.
		/// </summary>
		public TreeNodeContext()
		{
		}

		/// <summary>
		/// Overlay of per-pixel packed ARGB colours onto packed backdrop colours, with coverage
		/// from lastCaption[optionsLength + n]. There is no separate path for a transparent
		/// backdrop; the formula handles it.
		/// </summary>
		internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			unsafe
			{
				byte pbAlphaB, pbGreenB, pbRedB, pbBlueB, pbAlphaS, pbRedS,
					psGreenB, psRedB, psBlueB, psAlphaS, psGreenS, psRedS, psBlueS;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (lastCaption[optionsLength + n] != 0)
					{
						// source 
						psAlphaS = (byte)((handlerID[nodeID + n] >> 24) & 0xFF);
						// Bits 16–23, 8–15 and 0–7 give red, green and blue. The & 0xFF removes
						// sign-extended bits when alpha is 128 or more.
						psRedS = (byte)((handlerID[nodeID + n] >> 16) & 0xFF);
						psGreenS = (byte)((handlerID[nodeID + n] >> 8) & 0xFF);
						psBlueS = (byte)(handlerID[nodeID + n] & 0xFF);
						// Coverage below 255 scales source alpha with (a · c + 255) >> 8; 255
						// leaves it as is.
						if (lastCaption[optionsLength + n] < 255)
						{
							psAlphaS = (byte)((psAlphaS * lastCaption[optionsLength + n] + 255) >> 8);
						}
						// A zero scaled alpha leaves the backdrop int unchanged.
						if (psAlphaS != 0)
						{
							// Premultiplies in place, so the raw source channels are not kept.
							psRedS = (byte)((psRedS * psAlphaS + 255) >> 8);
							psGreenS = (byte)((psGreenS * psAlphaS + 255) >> 8);
							psBlueS = (byte)((psBlueS * psAlphaS + 255) >> 8);
							// backdrop
							pbAlphaB = (byte)((syncObjectHandle[firstNode + n] >> 24) & 0xFF);
							pbRedB = (byte)((syncObjectHandle[firstNode + n] >> 16) & 0xFF);
							pbGreenB = (byte)((syncObjectHandle[firstNode + n] >> 8) & 0xFF);
							pbBlueB = (byte)(syncObjectHandle[firstNode + n] & 0xFF);
							// The branch test below and the blend terms both use this
							// premultiplied copy.
							psRedB = (byte)((pbAlphaB * pbRedB + 255) >> 8);
							psGreenB = (byte)((pbAlphaB * pbGreenB + 255) >> 8);
							psBlueB = (byte)((pbAlphaB * pbBlueB + 255) >> 8);
							// pbAlphaS now holds 255 − source alpha and pbRedS holds 255 −
							// backdrop alpha.
							pbAlphaS = (byte)(0xFF - psAlphaS);
							pbRedS = (byte)(0xFF - pbAlphaB);
							// When 2·Bc < Ba the doubled-multiply form runs, otherwise the
							// screen-like form. Opaque example: backdrop 100 with source 128 gives
							// 200 < 255 and (2·128·100) >> 8 = 100. Backdrop 200 gives 400 ≥ 255
							// and (128·510 + 200·510 − 51200 − 65025 + 255) >> 8 = 200.
							pbRedB =(byte) (((2 * psRedB < pbAlphaB) ? ((2 * psRedS * psRedB) + psRedS * pbRedS + (psRedB * pbAlphaS)) :
							(psRedS * ((0xFF + pbAlphaB)) + psRedB * ((0xFF + psAlphaS)) - 2 * psRedB * psRedS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							pbGreenB =(byte) (((2 * psGreenB < pbAlphaB) ? ((2 * psGreenS * psGreenB) + psGreenS * pbRedS + (psGreenB * pbAlphaS)) :
							(psGreenS * ((0xFF + pbAlphaB)) + psGreenB * ((0xFF + psAlphaS)) - 2 * psGreenB * psGreenS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							pbBlueB =(byte) (((2 * psBlueB < pbAlphaB) ? ((2 * psBlueS * psBlueB) + psBlueS * pbRedS + (psBlueB * pbAlphaS)) :
							(psBlueS * ((0xFF + pbAlphaB)) + psBlueB * ((0xFF +  psAlphaS)) - 2 * psBlueB * psBlueS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							// With backdrop alpha 0 the test 2·Bc < 0 never holds, so the second
							// form runs and reduces to (Sc·255 + 255) >> 8, about Sc. Alpha is
							// then the union.
							pbAlphaB = (byte)(psAlphaS + pbAlphaB - ((psAlphaS * pbAlphaB + 0xFF) >> 8));
							// Repacks alpha, red, green and blue into the backdrop slot.
							syncObjectHandle[firstNode + n] = (pbAlphaB << 24) + (pbRedB << 16) + (pbGreenB << 8) + pbBlueB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Overlay of one packed colour onto packed backdrop ints, with coverage from
		/// nodeID[lastCaption + n].
		/// </summary>
		internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			unsafe
			{
				byte pbAlphaB, pbGreenB, pbRedB, pbBlueB, pbAlphaS, pbRedS,
					psGreenB, psRedB, psBlueB, psAlphaS, psGreenS, psRedS, psBlueS;
				for (int n = 0; n < nodeInstance; n++)
				{
					// Coverage 0 skips the pixel.
					if (nodeID[lastCaption + n] != 0)
					{
						// source
						psAlphaS = (byte)((handlerID >> 24) & 0xFF);
						// All four source bytes are re-extracted on every covered pixel, because
						// premultiplication and coverage scaling overwrite them.
						psRedS = (byte)((handlerID >> 16) & 0xFF);
						psGreenS = (byte)((handlerID >> 8) & 0xFF);
						psBlueS = (byte)(handlerID & 0xFF);
						if (nodeID[lastCaption + n] < 255)
						{
							psAlphaS = (byte)((psAlphaS * nodeID[lastCaption + n] + 255) >> 8);
						}
						if (psAlphaS != 0)
						{
							psRedS = (byte)((psRedS * psAlphaS + 255) >> 8);
							psGreenS = (byte)((psGreenS * psAlphaS + 255) >> 8);
							psBlueS = (byte)((psBlueS * psAlphaS + 255) >> 8);
							// backdrop
							pbAlphaB = (byte)((syncObjectHandle[firstNode + n] >> 24) & 0xFF);
							pbRedB = (byte)((syncObjectHandle[firstNode + n] >> 16) & 0xFF);
							pbGreenB = (byte)((syncObjectHandle[firstNode + n] >> 8) & 0xFF);
							pbBlueB = (byte)(syncObjectHandle[firstNode + n] & 0xFF);
							// Premultiplied backdrop copies feed both the per-channel branch test
							// and the blend terms.
							psRedB = (byte)((pbAlphaB * pbRedB + 255) >> 8);
							psGreenB = (byte)((pbAlphaB * pbGreenB + 255) >> 8);
							psBlueB = (byte)((pbAlphaB * pbBlueB + 255) >> 8);
							pbAlphaS = (byte)(0xFF - psAlphaS);
							pbRedS = (byte)(0xFF - pbAlphaB);
							// Chooses between 2·Sc·Bc + Sc·(255 − Ba) + Bc·(255 − Sa) and Sc·(255
							// + Ba) + Bc·(255 + Sa) − 2·Bc·Sc − Ba·Sa + 255, then shifts right by
							// 8.
							pbRedB = (byte)(((2 * psRedB < pbAlphaB) ? ((2 * psRedS * psRedB) + psRedS * pbRedS + (psRedB * pbAlphaS)) :
							(psRedS * ((0xFF + pbAlphaB)) + psRedB * ((0xFF + psAlphaS)) - 2 * psRedB * psRedS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							pbGreenB = (byte)(((2 * psGreenB < pbAlphaB) ? ((2 * psGreenS * psGreenB) + psGreenS * pbRedS + (psGreenB * pbAlphaS)) :
							(psGreenS * ((0xFF + pbAlphaB)) + psGreenB * ((0xFF + psAlphaS)) - 2 * psGreenB * psGreenS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							pbBlueB = (byte)(((2 * psBlueB < pbAlphaB) ? ((2 * psBlueS * psBlueB) + psBlueS * pbRedS + (psBlueB * pbAlphaS)) :
							(psBlueS * ((0xFF + pbAlphaB)) + psBlueB * ((0xFF + psAlphaS)) - 2 * psBlueB * psBlueS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							// New alpha is the union of source and backdrop alpha.
							pbAlphaB = (byte)(psAlphaS + pbAlphaB - ((psAlphaS * pbAlphaB + 0xFF) >> 8));
							syncObjectHandle[firstNode + n] = (pbAlphaB << 24) + (pbRedB << 16) + (pbGreenB << 8) + pbBlueB;
						}
					}
				}
			}
		}
		/// <summary>
		/// Overlay with four-byte RGBA source and backdrop: the source is at handlerID[nodeID + 4n]
		/// and the backdrop at syncObjectHandle[firstNode + 4n], both in R, G, B, A order.
		/// </summary>
		internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			unsafe
			{
				byte pbAlphaB, pbGreenB, pbRedB, pbBlueB, pbAlphaS, pbRedS,
					psGreenB, psRedB, psBlueB, psAlphaS, psGreenS, psRedS, psBlueS;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (lastCaption[optionsLength + n] != 0)
					{
						// source
						psRedS = handlerID[nodeID + 4 * n];
						psGreenS = handlerID[nodeID + 4 * n + 1];
						psBlueS = handlerID[nodeID + 4 * n + 2];
						psAlphaS = handlerID[nodeID + 4 * n + 3];
						// Full coverage keeps the source alpha; lower coverage scales it before
						// premultiplication.
						if (lastCaption[optionsLength + n] < 255)
						{
							psAlphaS = (byte)((psAlphaS * lastCaption[optionsLength + n] + 255) >> 8);
						}
						// Zero scaled alpha leaves the four backdrop bytes as they were.
						if (psAlphaS != 0)
						{
							psRedS = (byte)((psRedS * psAlphaS + 255) >> 8);
							psGreenS = (byte)((psGreenS * psAlphaS + 255) >> 8);
							psBlueS = (byte)((psBlueS * psAlphaS + 255) >> 8);
							// backdrop
							pbRedB = syncObjectHandle[firstNode + 4 * n];
							pbGreenB = syncObjectHandle[firstNode + 4 * n + 1];
							pbBlueB = syncObjectHandle[firstNode + 4 * n + 2];
							pbAlphaB = syncObjectHandle[firstNode + 4 * n + 3];
							// Raw backdrop bytes stay in pb*B and premultiplied copies go to ps*B.
							// The branch test compares twice the premultiplied channel with the
							// raw backdrop alpha.
							psRedB = (byte)((pbRedB * pbAlphaB + 255) >> 8);
							psGreenB = (byte)((pbGreenB * pbAlphaB + 255) >> 8);
							psBlueB = (byte)((pbBlueB * pbAlphaB + 255) >> 8);
							pbAlphaS = (byte)(0xFF - psAlphaS);
							pbRedS = (byte)(0xFF - pbAlphaB);
							// Example with opaque backdrop red 60 and opaque source red 255: 120 <
							// 255, so (2·255·60) >> 8 = 119.
							pbRedB = (byte)(((2 * psRedB < pbAlphaB) ? ((2 * psRedS * psRedB) + psRedS * pbRedS + (psRedB * pbAlphaS)) :
							(psRedS * ((0xFF + pbAlphaB)) + psRedB * ((0xFF + psAlphaS)) - 2 * psRedB * psRedS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							pbGreenB = (byte)(((2 * psGreenB < pbAlphaB) ? ((2 * psGreenS * psGreenB) + psGreenS * pbRedS + (psGreenB * pbAlphaS)) :
							(psGreenS * ((0xFF + pbAlphaB)) + psGreenB * ((0xFF + psAlphaS)) - 2 * psGreenB * psGreenS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							pbBlueB = (byte)(((2 * psBlueB < pbAlphaB) ? ((2 * psBlueS * psBlueB) + psBlueS * pbRedS + (psBlueB * pbAlphaS)) :
							(psBlueS * ((0xFF + pbAlphaB)) + psBlueB * ((0xFF + psAlphaS)) - 2 * psBlueB * psBlueS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							// Alpha union, overwriting pbAlphaB only after all three channels have
							// used the old value.
							pbAlphaB = (byte)(psAlphaS + pbAlphaB - ((psAlphaS * pbAlphaB + 0xFF) >> 8));
							// store result
							syncObjectHandle[firstNode + 4 * n] = pbRedB;
							syncObjectHandle[firstNode + 4 * n + 1] = pbGreenB;
							syncObjectHandle[firstNode + 4 * n + 2] = pbBlueB;
							syncObjectHandle[firstNode + 4 * n + 3] = pbAlphaB;

						}
					}
				}
			}
		}

		/// <summary>
		/// Overlay of one packed ARGB colour onto four-byte RGBA backdrop pixels, with coverage
		/// from nodeID[lastCaption + n].
		/// </summary>
		internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			unsafe
			{
				byte pbAlphaB, pbGreenB, pbRedB, pbBlueB, pbAlphaS, pbRedS,
					psGreenB, psRedB, psBlueB, psAlphaS, psGreenS, psRedS, psBlueS;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (nodeID[lastCaption + n] != 0)
					{
						// source
						psAlphaS = (byte)((handlerID >> 24) & 0xFF);
						psRedS = (byte)((handlerID >> 16) & 0xFF);
						psGreenS = (byte)((handlerID >> 8) & 0xFF);
						psBlueS = (byte)(handlerID & 0xFF);
						if (nodeID[lastCaption + n] < 255)
						{
							psAlphaS = (byte)((psAlphaS * nodeID[lastCaption + n] + 255) >> 8);
						}
						// A zero scaled alpha skips both the read and the write of the backdrop
						// pixel.
						if (psAlphaS != 0)
						{
							psRedS = (byte)((psRedS * psAlphaS + 255) >> 8);
							psGreenS = (byte)((psGreenS * psAlphaS + 255) >> 8);
							psBlueS = (byte)((psBlueS * psAlphaS + 255) >> 8);
							// backdrop
							pbRedB = syncObjectHandle[firstNode + 4 * n];
							pbGreenB = syncObjectHandle[firstNode + 4 * n + 1];
							pbBlueB = syncObjectHandle[firstNode + 4 * n + 2];
							pbAlphaB = syncObjectHandle[firstNode + 4 * n + 3];
							psRedB = (byte)((pbRedB * pbAlphaB + 255) >> 8);
							psGreenB = (byte)((pbGreenB * pbAlphaB + 255) >> 8);
							psBlueB = (byte)((pbBlueB * pbAlphaB + 255) >> 8);
							pbAlphaS = (byte)(0xFF - psAlphaS);
							pbRedS = (byte)(0xFF - pbAlphaB);
							// The same two-branch overlay per channel, tested against the
							// backdrop's own alpha.
							pbRedB = (byte)(((2 * psRedB < pbAlphaB) ? ((2 * psRedS * psRedB) + psRedS * pbRedS + (psRedB * pbAlphaS)) :
							(psRedS * ((0xFF + pbAlphaB)) + psRedB * ((0xFF + psAlphaS)) - 2 * psRedB * psRedS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							pbGreenB = (byte)(((2 * psGreenB < pbAlphaB) ? ((2 * psGreenS * psGreenB) + psGreenS * pbRedS + (psGreenB * pbAlphaS)) :
							(psGreenS * ((0xFF + pbAlphaB)) + psGreenB * ((0xFF + psAlphaS)) - 2 * psGreenB * psGreenS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							pbBlueB = (byte)(((2 * psBlueB < pbAlphaB) ? ((2 * psBlueS * psBlueB) + psBlueS * pbRedS + (psBlueB * pbAlphaS)) :
							(psBlueS * ((0xFF + pbAlphaB)) + psBlueB * ((0xFF + psAlphaS)) - 2 * psBlueB * psBlueS - pbAlphaB * psAlphaS + 0xFF)) >> 8);
							// The alpha union must come after the channels, since they read the
							// old pbAlphaB.
							pbAlphaB = (byte)(psAlphaS + pbAlphaB - ((psAlphaS * pbAlphaB + 0xFF) >> 8));
							// store result
							syncObjectHandle[firstNode + 4 * n] = pbRedB;
							syncObjectHandle[firstNode + 4 * n + 1] = pbGreenB;
							syncObjectHandle[firstNode + 4 * n + 2] = pbBlueB;
							syncObjectHandle[firstNode + 4 * n + 3] = pbAlphaB;

						}
					}
				}
			}
		}

		/// <summary>
		/// Overlay onto an opaque RGB byte backdrop. The constant named psAlphaS is the backdrop
		/// alpha, fixed at 255. The source is premultiplied by its own alpha and then scaled by
		/// the mask.
		/// </summary>
		internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			const byte psAlphaS = 0xFF;
			unsafe
			{
				// Source is four bytes per pixel at handlerID[nodeID + 4n], and the backdrop three
				// bytes per pixel at syncObjectHandle[firstNode + 3n].
				byte pbGreenB, pbRedB, pbBlueB, pbRedS, pbGreenS, pbBlueS, pbAlphaS;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (lastCaption[optionsLength + n] != 0)
					{
						// source
						pbRedS = handlerID[nodeID + 4 * n];
						pbGreenS = handlerID[nodeID + 4 * n + 1];
						pbBlueS = handlerID[nodeID + 4 * n + 2];
						pbAlphaS = handlerID[nodeID + 4 * n + 3];
						// Premultiplies by the raw source alpha before coverage is applied.
						pbRedS = (byte)((pbRedS * pbAlphaS + 255) >> 8);
						pbGreenS = (byte)((pbGreenS * pbAlphaS + 255) >> 8);
						pbBlueS = (byte)((pbBlueS * pbAlphaS + 255) >> 8);
						// Coverage below 255 scales the premultiplied colour and the alpha
						// together, keeping them consistent. Example: colour 128 and alpha 255 at
						// coverage 128 become 64 and 128.
						if (lastCaption[optionsLength + n] < 255)
						{
							pbRedS = (byte)((pbRedS * lastCaption[optionsLength + n] + 255) >> 8);
							pbGreenS = (byte)((pbGreenS * lastCaption[optionsLength + n] + 255) >> 8);
							pbBlueS = (byte)((pbBlueS * lastCaption[optionsLength + n] + 255) >> 8);
							pbAlphaS = (byte)((pbAlphaS * lastCaption[optionsLength + n] + 255) >> 8);
						}
						// Zero alpha after coverage leaves the backdrop untouched.
						if (pbAlphaS != 0)
						{
							// backdrop
							pbRedB = syncObjectHandle[firstNode + 3 * n];
							pbGreenB = syncObjectHandle[firstNode + 3 * n + 1];
							pbBlueB = syncObjectHandle[firstNode + 3 * n + 2];
							// With backdrop alpha fixed at 255 the test is 2·Bc < 255, so channels
							// up to 127 take the doubled-multiply form, and every (0xFF −
							// psAlphaS) term is zero. Example: backdrop 200 with opaque source 128
							// gives 65025 − 2·55·127 + 255 = 51310, and 51310 >> 8 = 200.
							pbRedB =(byte) (((2 * pbRedB < psAlphaS) ? ((2 * pbRedS * pbRedB) + pbRedS * (0xFF - psAlphaS) + (pbRedB * (0xFF - pbAlphaS))) :
							(pbAlphaS * psAlphaS - 2 * (psAlphaS - pbRedB) * (pbAlphaS - pbRedS) + pbRedS * (0xFF - psAlphaS) + (pbRedB * (0xFF - pbAlphaS) + 0xFF))) >> 8);
							pbGreenB =(byte) (((2 * pbGreenB < psAlphaS) ? ((2 * pbGreenS * pbGreenB) + pbGreenS * (0xFF - psAlphaS) + (pbGreenB * (0xFF - pbAlphaS))) :
							(pbAlphaS * psAlphaS - 2 * (psAlphaS - pbGreenB) * (pbAlphaS - pbGreenS) + pbGreenS * (0xFF - psAlphaS) + (pbGreenB * (0xFF - pbAlphaS) + 0xFF))) >> 8);
							pbBlueB =(byte) (((2 * pbBlueB < psAlphaS) ? ((2 * pbBlueS * pbBlueB) + pbBlueS * (0xFF - psAlphaS) + (pbBlueB * (0xFF - pbAlphaS))) :
							(pbAlphaS * psAlphaS - 2 * (psAlphaS - pbBlueB) * (pbAlphaS - pbBlueS) + pbBlueS * (0xFF - psAlphaS) + (pbBlueB * (0xFF - pbAlphaS) + 0xFF))) >> 8);
							// store result
							syncObjectHandle[firstNode + 3 * n] = pbRedB;
							syncObjectHandle[firstNode + 3 * n + 1] = pbGreenB;
							syncObjectHandle[firstNode + 3 * n + 2] = pbBlueB;

						}
					}
				}
			}

		}

		/// <summary>
		/// Overlay of one packed ARGB colour onto opaque 3-byte RGB pixels, with coverage from
		/// nodeID[lastCaption + n]. pbAlphaS1 holds the source alpha.
		/// </summary>
		internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			const byte psAlphaS = 0xFF;
			unsafe
			{
				byte pbRedB, pbGreenB, pbBlueB, pbRedS, pbGreenS, pbBlueS, pbAlphaS1;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (nodeID[lastCaption + n] != 0)
					{
						// source
						pbAlphaS1 = (byte)((handlerID >> 24) & 0xFF);
						// All four bytes are unpacked every pixel, since premultiplication and
						// coverage overwrite them.
						pbRedS = (byte)((handlerID >> 16) & 0xFF);
						pbGreenS = (byte)((handlerID >> 8) & 0xFF);
						pbBlueS = (byte)(handlerID & 0xFF);
						// Premultiplies by the unscaled source alpha first, as in the byte-source
						// overload.
						pbRedS = (byte)((pbRedS * pbAlphaS1 + 255) >> 8);
						pbGreenS = (byte)((pbGreenS * pbAlphaS1 + 255) >> 8);
						pbBlueS = (byte)((pbBlueS * pbAlphaS1 + 255) >> 8);
						// Coverage then scales the three colour bytes and the alpha alike.
						if (nodeID[lastCaption + n] < 255)
						{
							pbRedS = (byte)((pbRedS * nodeID[lastCaption + n] + 255) >> 8);
							pbGreenS = (byte)((pbGreenS * nodeID[lastCaption + n] + 255) >> 8);
							pbBlueS = (byte)((pbBlueS * nodeID[lastCaption + n] + 255) >> 8);
							pbAlphaS1 = (byte)((pbAlphaS1 * nodeID[lastCaption + n] + 255) >> 8);
						}
						// Zero alpha skips the pixel.
						if (pbAlphaS1 != 0)
						{
							// backdrop
							pbRedB = syncObjectHandle[firstNode + 3 * n];
							pbGreenB = syncObjectHandle[firstNode + 3 * n + 1];
							pbBlueB = syncObjectHandle[firstNode + 3 * n + 2];
							// The branch depends only on the raw backdrop channel, because
							// backdrop alpha is the constant 255.
							pbRedB = (byte)(((2 * pbRedB < psAlphaS) ? ((2 * pbRedS * pbRedB) + pbRedS * (0xFF - psAlphaS) + (pbRedB * (0xFF - pbAlphaS1))) :
							(pbAlphaS1 * psAlphaS - 2 * (psAlphaS - pbRedB) * (pbAlphaS1 - pbRedS) + pbRedS * (0xFF - psAlphaS) + (pbRedB * (0xFF - pbAlphaS1) + 0xFF))) >> 8);
							pbGreenB = (byte)(((2 * pbGreenB < psAlphaS) ? ((2 * pbGreenS * pbGreenB) + pbGreenS * (0xFF - psAlphaS) + (pbGreenB * (0xFF - pbAlphaS1))) :
							(pbAlphaS1 * psAlphaS - 2 * (psAlphaS - pbGreenB) * (pbAlphaS1 - pbGreenS) + pbGreenS * (0xFF - psAlphaS) + (pbGreenB * (0xFF - pbAlphaS1) + 0xFF))) >> 8);
							pbBlueB = (byte)(((2 * pbBlueB < psAlphaS) ? ((2 * pbBlueS * pbBlueB) + pbBlueS * (0xFF - psAlphaS) + (pbBlueB * (0xFF - pbAlphaS1))) :
							(pbAlphaS1 * psAlphaS - 2 * (psAlphaS - pbBlueB) * (pbAlphaS1 - pbBlueS) + pbBlueS * (0xFF - psAlphaS) + (pbBlueB * (0xFF - pbAlphaS1) + 0xFF))) >> 8);
							// store result
							syncObjectHandle[firstNode + 3 * n] = pbRedB;
							// Result bytes replace the backdrop RGB in place.
							syncObjectHandle[firstNode + 3 * n + 1] = pbGreenB;
							syncObjectHandle[firstNode + 3 * n + 2] = pbBlueB;

						}
					}
				}
			}
		}

		/// <summary>
		/// Overlay for one-byte opaque grey backdrops. The source is two bytes per pixel at
		/// handlerID[nodeID + 2n], value then alpha, with pbGreenS as source alpha.
		/// </summary>
		internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
		{
			const byte psAlphaS = 0xFF;
			unsafe
			{
				byte pbRedB, pbRedS, pbGreenS;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (lastCaption[optionsLength + n] != 0)
					{
						// source
						pbRedS = handlerID[nodeID + 2 * n];
						pbGreenS = handlerID[nodeID + 2 * n + 1];
						// Premultiplies the grey value by its own alpha before coverage.
						pbRedS = (byte)((pbRedS * pbGreenS + 255) >> 8);
						// Below full coverage both the premultiplied value and the alpha are
						// scaled, e.g. value 200 with alpha 255 at coverage 128 becomes 100 and
						// 128.
						if (lastCaption[optionsLength + n] < 255)
						{
							pbRedS = (byte)((pbRedS * lastCaption[optionsLength + n] + 255) >> 8);
							pbGreenS = (byte)((pbGreenS * lastCaption[optionsLength + n] + 255) >> 8);
						}
						// A zero alpha leaves the grey byte unchanged.
						if (pbGreenS != 0)
						{
							// backdrop
							pbRedB = syncObjectHandle[firstNode + n];
							// Backdrop values up to 127 use 2·Sc·Bc + Bc·(255 − Sa). Higher values
							// use Sa·255 − 2·(255 − Bc)·(Sa − Sc) + Bc·(255 − Sa) + 255, all
							// shifted right by 8.
							pbRedB = (byte)(((2 * pbRedB < psAlphaS) ? ((2 * pbRedS * pbRedB) + pbRedS * (0xFF - psAlphaS) + (pbRedB * (0xFF - pbGreenS))) :
							(pbGreenS * psAlphaS - 2 * (psAlphaS - pbRedB) * (pbGreenS - pbRedS) + pbRedS * (0xFF - psAlphaS) + (pbRedB * (0xFF - pbGreenS) + 0xFF))) >> 8);
							// store result
							syncObjectHandle[firstNode + n] = pbRedB;
						}
					}
				}
			}


		}
		/// <summary>
		/// Single-colour grey overlay: the value comes from bits 0–7 and alpha from bits 8–15 of
		/// handlerID. Coverage comes from nodeID[lastCaption + n].
		/// </summary>
		internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
		{
			const byte psAlphaS = 0xFF;
			unsafe
			{
				byte pbRedB, pbRedS, pbGreenS;
				for (int n = 0; n < nodeInstance; n++)
				{
					if (nodeID[lastCaption + n] != 0)
					{
						// source
						pbGreenS = (byte)((handlerID >> 8) & 0xFF);
						// Both bytes are unpacked each pixel because the premultiply and coverage
						// steps overwrite them.
						pbRedS = (byte)(handlerID & 0xFF);
						// Premultiply happens before coverage scaling, as in the array-source
						// form.
						pbRedS = (byte)((pbRedS * pbGreenS + 255) >> 8);
						// Coverage 255 keeps the premultiplied value and alpha.
						if (nodeID[lastCaption + n] < 255)
						{
							pbRedS = (byte)((pbRedS * nodeID[lastCaption + n] + 255) >> 8);
							pbGreenS = (byte)((pbGreenS * nodeID[lastCaption + n] + 255) >> 8);
						}
						// Zero combined alpha skips the pixel.
						if (pbGreenS != 0)
						{
							// backdrop
							pbRedB = syncObjectHandle[firstNode + n];
							// Example: opaque source 255 over backdrop 60 gives 120 < 255 and
							// (2·255·60 + 0) >> 8 = 119.
							pbRedB =(byte) (((2 * pbRedB < psAlphaS) ? ((2 * pbRedS * pbRedB) + pbRedS * (0xFF - psAlphaS) + (pbRedB * (0xFF - pbGreenS))) :
							(pbGreenS * psAlphaS - 2 * (psAlphaS - pbRedB) * (pbGreenS - pbRedS) + pbRedS * (0xFF - psAlphaS) + (pbRedB * (0xFF - pbGreenS) + 0xFF))) >> 8);
							// store result
							syncObjectHandle[firstNode + n] = pbRedB;
						}
					}
				}
			}
		}

	}
}
