/*
 * Blends a source image into a destination pixel buffer in place, using a soft-light blend formula
 * on each colour channel, weighted by one 8-bit mask value per pixel. Four JoinMemory overloads
 * cover packed-int ARGB destinations and 4-byte R,G,B,A destinations. Each takes either a
 * per-pixel source buffer or one packed source colour shared by every pixel. CheckStub handles a
 * 3-byte R,G,B destination that it treats as opaque. Every method walks valuesAvailable pixels
 * from the given start offsets and skips pixels whose mask byte or source alpha is zero. For the
 * rest it computes new channels from normalised doubles, combines alphas with an integer union and
 * writes the result over the destination pixel.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Has no fields, so each call depends only on its arguments and calls may come in any order.
    /// The overloads differ only in buffer layout and in whether the source is per-pixel or
    /// constant.
    /// </summary>
    internal class SolutionToken : DeviceSet
    {
		public SolutionToken()
		{
		}

		/// <summary>
		/// Per-pixel form over packed ARGB ints. captionSet from parentWrapper supplies the source
		/// colour, variableHeader from outputDisposed supplies one mask byte per pixel, and
		/// userDataCollection from urlDisposed is both read and overwritten. Every array must hold
		/// valuesAvailable entries past its offset.
		/// </summary>
		internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			byte a, b, c, d, an, v, m;
			// valuesAvailable counts pixels; a count of 0 or less leaves the buffer unchanged.
			for (int j = 0; j < valuesAvailable; j++)
			{
				// A zero mask byte leaves the destination pixel exactly as it was.
				if (variableHeader[outputDisposed + j] == 0)
					continue;
				an = (byte)((captionSet[parentWrapper + j] >> 24) & 0xFF);		//softmask
				v = (byte)((captionSet[parentWrapper + j] >> 16) & 0xFF);		//backdrop red
				m = (byte)((captionSet[parentWrapper + j] >> 8) & 0xFF);		//backdrop green
				byte l = (byte)(captionSet[parentWrapper + j] & 0xFF);		//backdrop blue
				// Source channels and alpha are scaled to 0..1 and multiplied by mask/255 in one
				// step. For example, red 255 with mask 128 gives 255*128/65025 ≈ 0.502.
				double prep1 = v * variableHeader[outputDisposed + j] / (255d * 255d);
				double prep2 = m * variableHeader[outputDisposed + j] / (255d * 255d);
				double prep3 = l * variableHeader[outputDisposed + j] / (255d * 255d);
				double prep4 = an * variableHeader[outputDisposed + j] / (255d * 255d);
				// The mask is non-zero here, so this skips only when the source alpha byte is 0.
				if (prep4 <= 0)
					continue;
				// The destination pixel uses the same A,R,G,B bit layout as the source.
				a = (byte)((userDataCollection[urlDisposed + j] >> 24) & 0xFF);	//alpha
				b = (byte)((userDataCollection[urlDisposed + j] >> 16) & 0xFF);	//red
				c = (byte)((userDataCollection[urlDisposed + j] >> 8) & 0xFF);	//green
				d = (byte)(userDataCollection[urlDisposed + j] & 0xFF);	//blue

                // Destination colour is normalised to 0..1 without dividing by alpha; prep8 brings
                // alpha into the formula instead.
                double prep5 = b / 255d;
                double prep6 = c / 255d;
                double prep7 = d / 255d;

                //if alpha == 0 => division by zero
                int alpha;
                if (a == 0)
                    alpha = 1;
                else
                    alpha = a;
				// With a forced to 1, prep8 becomes 1/255, so prep5/prep8 stays finite. The real
				// a, which may be 0, is still used in the alpha union below.
				double prep8 = alpha / 255d;

				// Mask-scaled alpha is used only for the output alpha. It is computed as
				// (an*mask+255)>>8, so an 200 with mask 128 gives (25600+255)>>8 = 100, and at
				// mask 255 an is kept. This runs after prep4, so the blend weight uses the
				// unrounded product. Overwriting an is harmless because it is reloaded for each
				// pixel.
				if (variableHeader[outputDisposed + j] < 255)
					an = (byte)(((an * variableHeader[outputDisposed + j]) + 255) >> 8);

				// Each channel picks one of three branches. The first applies when the weighted
				// source channel is below half its weight: Dc*(Sa+(1-Dc/Da)(2Sc-Sa)). The second
				// applies when the destination channel is at most an eighth of its alpha and adds
				// a (3-8Dc/Da) factor. Otherwise a sqrt(Dc/Da) term is used. Each branch adds
				// Sc(1-Da)+Dc(1-Sa). At full mask and alphas, source red 0 takes branch one and
				// yields Dc squared, so 128 becomes 64.
				if ((2 * prep1) < (prep4))
					prep5 = (prep5 * (prep4 + ((1 - (prep5 / prep8)) * ((2 * prep1) - prep4)))) + ((prep1) * (1 - prep8)) + ((prep5) * (1 - prep4));
				else if (((8 * prep5) <= (prep8)))
					prep5 = (prep5 * (prep4 + ((1 - (prep5 / prep8)) * ((2 * prep1) - prep4) * (3 - (8 * (prep5 / prep8)))))) + ((prep1) * (1 - prep8)) + ((prep5) * (1 - prep4));
				else
					prep5 = (prep5 * prep4) + (Math.Sqrt(prep5 / prep8) * prep8 - prep5) * ((2 * prep1) - prep4) + (prep1 * (1 - prep8)) + ((prep5) * (1 - prep4));

				// Same three-branch rule as red, applied to green with prep2 and prep6.
				if ((2 * prep2) < (prep4))
					prep6 = (prep6 * (prep4 + ((1 - (prep6 / prep8)) * ((2 * prep2) - prep4)))) + ((prep2) * (1 - prep8)) + ((prep6) * (1 - prep4));
				else if (((8 * prep6) <= (prep8)))
					prep6 = (prep6 * (prep4 + ((1 - (prep6 / prep8)) * ((2 * prep2) - prep4) * (3 - (8 * (prep6 / prep8)))))) + ((prep2) * (1 - prep8)) + ((prep6) * (1 - prep4));
				else
					prep6 = (prep6 * prep4) + (Math.Sqrt(prep6 / prep8) * prep8 - prep6) * ((2 * prep2) - prep4) + (prep2 * (1 - prep8)) + (prep6 * (1 - prep4));

				// Same three-branch rule, applied to blue with prep3 and prep7.
				if ((2 * prep3) < (prep4))
					prep7 = (prep7 * (prep4 + ((1 - (prep7 / prep8)) * ((2 * prep3) - prep4)))) + ((prep3) * (1 - prep8)) + ((prep7) * (1 - prep4));
				else if (((8 * prep7) <= (prep8)))
					prep7 = (prep7 * (prep4 + ((1 - (prep7 / prep8)) * ((2 * prep3) - prep4) * (3 - (8 * (prep7 / prep8)))))) + ((prep3) * (1 - prep8)) + ((prep7) * (1 - prep4));
				else
					prep7 = (prep7 * prep4) + (Math.Sqrt(prep7 / prep8) * prep8 - prep7) * ((2 * prep3) - prep4) + (prep3 * (1 - prep8)) + (prep7 * (1 - prep4));

				// Rounds back to bytes. For example, source red 255 with alpha 255 and full mask
				// over destination red 128 with alpha 255 takes the sqrt branch: sqrt(0.502) ≈
				// 0.7085, and 0.7085*255+0.5 ≈ 181.2 is stored as 181.
				b = (byte)((prep5 * 255d) + 0.5);
                c = (byte)((prep6 * 255d) + 0.5);
                d = (byte)((prep7 * 255d) + 0.5);

				// Integer alpha union an + a - an*a/255. An an and a of 128 give 256 -
				// ((16384+255)>>8) = 192, and an an of 255 always gives 255.
				a = (byte)(an + a - ((an * a + 255) >> 8));

				// Repacks as A,R,G,B from high to low byte. An a of 128 or more makes the int
				// negative, which is the same bit pattern the unpacking above expects.
				userDataCollection[urlDisposed + j] = (a << 24) + (b << 16) + (c << 8) + d;//alpha, red, green, blue
			}
		}

		/// <summary>
		/// Constant-source form over packed ARGB ints. captionSet is one packed colour used for
		/// every pixel, and its components are unpacked once before the loop. parentWrapper is the
		/// mask array, read from offset variableHeader.
		/// </summary>
		internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			byte a, b, c, d;
			byte an = (byte)((captionSet >> 24) & 0xFF);		//softmask
			byte v = (byte)((captionSet >> 16) & 0xFF);		//backdrop red
			byte m = (byte)((captionSet >> 8) & 0xFF);		//backdrop green
			byte l = (byte)(captionSet & 0xFF);			//backdrop blue
			for (int j = 0; j < valuesAvailable; j++)
			{
				if (parentWrapper[variableHeader + j] == 0)
					continue;
				// Same mask weighting as the per-pixel form, applied to the channels unpacked
				// before the loop.
				double prep1 = v * parentWrapper[variableHeader + j] / (255d * 255d);
				double prep2 = m * parentWrapper[variableHeader + j] / (255d * 255d);
				double prep3 = l * parentWrapper[variableHeader + j] / (255d * 255d);
				double prep4 = an * parentWrapper[variableHeader + j] / (255d * 255d);
				if (prep4 <= 0)
					continue;
				a = (byte)((userDataCollection[urlDisposed + j] >> 24) & 0xFF);	//alpha
				b = (byte)((userDataCollection[urlDisposed + j] >> 16) & 0xFF);	//red
				c = (byte)((userDataCollection[urlDisposed + j] >> 8) & 0xFF);	//green
				d = (byte)(userDataCollection[urlDisposed + j] & 0xFF);	//blue

                double prep5 = b / 255d;
                double prep6 = c / 255d;
                double prep7 = d / 255d;

                //if alpha == 0 => division by zero
                int alpha;
                if (a == 0)
                    alpha = 1;
                else
                    alpha = a;
                double prep8 = alpha / 255d;

                // The masked alpha goes into a copy because an is shared by all iterations;
                // overwriting it would compound the mask scaling from pixel to pixel.
                byte maskedAn = an;
                if (parentWrapper[variableHeader + j] < 255)
					maskedAn = (byte)(((an * parentWrapper[variableHeader + j]) + 255) >> 8);

				// Same three-branch blend per channel as the per-pixel overloads.
				if ((2 * prep1) < (prep4))
					prep5 = (prep5 * (prep4 + ((1 - (prep5 / prep8)) * ((2 * prep1) - prep4)))) + ((prep1) * (1 - prep8)) + ((prep5) * (1 - prep4));
				else if (((8 * prep5) <= (prep8)))
					prep5 = (prep5 * (prep4 + ((1 - (prep5 / prep8)) * ((2 * prep1) - prep4) * (3 - (8 * (prep5 / prep8)))))) + ((prep1) * (1 - prep8)) + ((prep5) * (1 - prep4));
				else
					prep5 = (prep5 * prep4) + (Math.Sqrt(prep5 / prep8) * prep8 - prep5) * ((2 * prep1) - prep4) + (prep1 * (1 - prep8)) + ((prep5) * (1 - prep4));

				if ((2 * prep2) < (prep4))
					prep6 = (prep6 * (prep4 + ((1 - (prep6 / prep8)) * ((2 * prep2) - prep4)))) + ((prep2) * (1 - prep8)) + ((prep6) * (1 - prep4));
				else if (((8 * prep6) <= (prep8)))
					prep6 = (prep6 * (prep4 + ((1 - (prep6 / prep8)) * ((2 * prep2) - prep4) * (3 - (8 * (prep6 / prep8)))))) + ((prep2) * (1 - prep8)) + ((prep6) * (1 - prep4));
				else
					prep6 = (prep6 * prep4) + (Math.Sqrt(prep6 / prep8) * prep8 - prep6) * ((2 * prep2) - prep4) + (prep2 * (1 - prep8)) + (prep6 * (1 - prep4));

				if ((2 * prep3) < (prep4))
					prep7 = (prep7 * (prep4 + ((1 - (prep7 / prep8)) * ((2 * prep3) - prep4)))) + ((prep3) * (1 - prep8)) + ((prep7) * (1 - prep4));
				else if (((8 * prep7) <= (prep8)))
					prep7 = (prep7 * (prep4 + ((1 - (prep7 / prep8)) * ((2 * prep3) - prep4) * (3 - (8 * (prep7 / prep8)))))) + ((prep3) * (1 - prep8)) + ((prep7) * (1 - prep4));
				else
					prep7 = (prep7 * prep4) + (Math.Sqrt(prep7 / prep8) * prep8 - prep7) * ((2 * prep3) - prep4) + (prep3 * (1 - prep8)) + (prep7 * (1 - prep4));

				b = (byte)((prep5 * 255d) + 0.5);
                c = (byte)((prep6 * 255d) + 0.5);
                d = (byte)((prep7 * 255d) + 0.5);

                // Alpha union as in the per-pixel form, using the masked copy.
                a = (byte)(maskedAn + a - ((maskedAn * a + 255) >> 8));

				userDataCollection[urlDisposed + j] = (a << 24) + (b << 16) + (c << 8) + d;//alpha, red, green, blue
			}
		}

        /// <summary>
        /// Per-pixel form over 4-byte pixels in R,G,B,A order. Pixel j starts at offset + 4*j in
        /// both the destination and the source, while the mask still advances one byte per pixel.
        /// </summary>
        internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            byte a, b, c, d, e, f, g;
            for (int j = 0; j < valuesAvailable; j++)
            {
                if (variableHeader[outputDisposed + j] == 0)
                    continue;

                // Source alpha is the fourth byte of each pixel, unlike the packed forms where it
                // is the top byte.
                e = captionSet[parentWrapper + (4 * j) + 3];		//softmask
                f = captionSet[parentWrapper + (4 * j)];		//backdrop red
                g = captionSet[parentWrapper + (4 * j) + 1];		//backdrop green
                byte h = captionSet[parentWrapper + (4 * j) + 2];		//backdrop blue
                double prep1 = f * variableHeader[outputDisposed + j] / (255d * 255d);
                double prep2 = g * variableHeader[outputDisposed + j] / (255d * 255d);
                double prep3 = h * variableHeader[outputDisposed + j] / (255d * 255d);
                double prep4 = e * variableHeader[outputDisposed + j] / (255d * 255d);
                if (prep4 <= 0)
                    continue;
                b = userDataCollection[urlDisposed + (4 * j)];	//red
                c = userDataCollection[urlDisposed + (4 * j) + 1];	//green
                d = userDataCollection[urlDisposed + (4 * j) + 2];	//blue
                a = userDataCollection[urlDisposed + (4 * j) + 3];	//alpha

                double prep5 = b / 255d;
                double prep6 = c / 255d;
                double prep7 = d / 255d;

                //if alpha == 0 => division by zero
                int alpha;
                if (a == 0)
                    alpha = 1;
                else
                    alpha = a;
                double prep8 = alpha / 255d;

                // e is reloaded for each pixel, so scaling it in place is harmless; it feeds only
                // the alpha union below.
                if (variableHeader[outputDisposed + j] < 255)
                    e = (byte)(((e * variableHeader[outputDisposed + j]) + 255) >> 8);

                if ((2 * prep1) < (prep4))
                    prep5 = (prep5 * (prep4 + ((1 - (prep5 / prep8)) * ((2 * prep1) - prep4)))) + ((prep1) * (1 - prep8)) + ((prep5) * (1 - prep4));
                else if (((8 * prep5) <= (prep8)))
                    prep5 = (prep5 * (prep4 + ((1 - (prep5 / prep8)) * ((2 * prep1) - prep4) * (3 - (8 * (prep5 / prep8)))))) + ((prep1) * (1 - prep8)) + ((prep5) * (1 - prep4));
                else
                    prep5 = (prep5 * prep4) + (Math.Sqrt(prep5 / prep8) * prep8 - prep5) * ((2 * prep1) - prep4) + (prep1 * (1 - prep8)) + ((prep5) * (1 - prep4));

                if ((2 * prep2) < (prep4))
                    prep6 = (prep6 * (prep4 + ((1 - (prep6 / prep8)) * ((2 * prep2) - prep4)))) + ((prep2) * (1 - prep8)) + ((prep6) * (1 - prep4));
                else if (((8 * prep6) <= (prep8)))
                    prep6 = (prep6 * (prep4 + ((1 - (prep6 / prep8)) * ((2 * prep2) - prep4) * (3 - (8 * (prep6 / prep8)))))) + ((prep2) * (1 - prep8)) + ((prep6) * (1 - prep4));
                else
                    prep6 = (prep6 * prep4) + (Math.Sqrt(prep6 / prep8) * prep8 - prep6) * ((2 * prep2) - prep4) + (prep2 * (1 - prep8)) + (prep6 * (1 - prep4));

                if ((2 * prep3) < (prep4))
                    prep7 = (prep7 * (prep4 + ((1 - (prep7 / prep8)) * ((2 * prep3) - prep4)))) + ((prep3) * (1 - prep8)) + ((prep7) * (1 - prep4));
                else if (((8 * prep7) <= (prep8)))
                    prep7 = (prep7 * (prep4 + ((1 - (prep7 / prep8)) * ((2 * prep3) - prep4) * (3 - (8 * (prep7 / prep8)))))) + ((prep3) * (1 - prep8)) + ((prep7) * (1 - prep4));
                else
                    prep7 = (prep7 * prep4) + (Math.Sqrt(prep7 / prep8) * prep8 - prep7) * ((2 * prep3) - prep4) + (prep3 * (1 - prep8)) + (prep7 * (1 - prep4));

                b = (byte)((prep5 * 255d) + 0.5);
                c = (byte)((prep6 * 255d) + 0.5);
                d = (byte)((prep7 * 255d) + 0.5);

                // Same integer alpha union; the result already fits a byte, so no packing is
                // needed.
                a = (byte)(e + a - ((e * a + 255) >> 8));

                // The channels are written back to the positions they were read from.
                userDataCollection[urlDisposed + (4 * j)] = b;
                userDataCollection[urlDisposed + (4 * j) + 1] = c;
                userDataCollection[urlDisposed + (4 * j) + 2] = d;
                userDataCollection[urlDisposed + (4 * j) + 3] = a;
            }
        }

		/// <summary>
		/// Constant-source form over 4-byte R,G,B,A destinations. captionSet is still a packed ARGB
		/// int, so its components are taken by shifting rather than by byte position.
		/// </summary>
		internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			byte a, b, c, d;
			byte e = (byte)((captionSet >> 24) & 0xFF);		//softmask
			byte f = (byte)((captionSet >> 16) & 0xFF);		//backdrop red
			byte g = (byte)((captionSet >> 8) & 0xFF);		//backdrop green
			byte h = (byte)(captionSet & 0xFF);			//backdrop blue
			for (int j = 0; j < valuesAvailable; j++)
			{
				if (parentWrapper[variableHeader + j] == 0)
					continue;
                // Same mask weighting as the other overloads, applied to the channels unpacked
                // before the loop.
                double prep1 = f * parentWrapper[variableHeader + j] / (255d * 255d);
                double prep2 = g * parentWrapper[variableHeader + j] / (255d * 255d);
                double prep3 = h * parentWrapper[variableHeader + j] / (255d * 255d);
                double prep4 = e * parentWrapper[variableHeader + j] / (255d * 255d);
				if (prep4 <= 0)
					continue;
				b = userDataCollection[urlDisposed + (4 * j)];	//red
				c = userDataCollection[urlDisposed + (4 * j) + 1];	//green
				d = userDataCollection[urlDisposed + (4 * j) + 2];	//blue
				a = userDataCollection[urlDisposed + (4 * j) + 3];	//alpha

                double prep5 = b / 255d;
                double prep6 = c / 255d;
                double prep7 = d / 255d;

                //if alpha == 0 => division by zero
                int alpha;
                if (a == 0)
                    alpha = 1;
                else
                    alpha = a;
                double prep8 = alpha / 255d;

                // A copy is needed for the same reason as maskedAn: e is shared by every
                // iteration.
                byte maskedE = e;
                if (parentWrapper[variableHeader + j] < 255)
					maskedE = (byte)(((e * parentWrapper[variableHeader + j]) + 255) >> 8);

                if ((2 * prep1) < (prep4))
                    prep5 = (prep5 * (prep4 + ((1 - (prep5 / prep8)) * ((2 * prep1) - prep4)))) + ((prep1) * (1 - prep8)) + ((prep5) * (1 - prep4));
                else if (((8 * prep5) <= (prep8)))
                    prep5 = (prep5 * (prep4 + ((1 - (prep5 / prep8)) * ((2 * prep1) - prep4) * (3 - (8 * (prep5 / prep8)))))) + ((prep1) * (1 - prep8)) + ((prep5) * (1 - prep4));
                else
                    prep5 = (prep5 * prep4) + (Math.Sqrt(prep5 / prep8) * prep8 - prep5) * ((2 * prep1) - prep4) + (prep1 * (1 - prep8)) + ((prep5) * (1 - prep4));

                if ((2 * prep2) < (prep4))
                    prep6 = (prep6 * (prep4 + ((1 - (prep6 / prep8)) * ((2 * prep2) - prep4)))) + ((prep2) * (1 - prep8)) + ((prep6) * (1 - prep4));
                else if (((8 * prep6) <= (prep8)))
                    prep6 = (prep6 * (prep4 + ((1 - (prep6 / prep8)) * ((2 * prep2) - prep4) * (3 - (8 * (prep6 / prep8)))))) + ((prep2) * (1 - prep8)) + ((prep6) * (1 - prep4));
                else
                    prep6 = (prep6 * prep4) + (Math.Sqrt(prep6 / prep8) * prep8 - prep6) * ((2 * prep2) - prep4) + (prep2 * (1 - prep8)) + (prep6 * (1 - prep4));

                if ((2 * prep3) < (prep4))
                    prep7 = (prep7 * (prep4 + ((1 - (prep7 / prep8)) * ((2 * prep3) - prep4)))) + ((prep3) * (1 - prep8)) + ((prep7) * (1 - prep4));
                else if (((8 * prep7) <= (prep8)))
                    prep7 = (prep7 * (prep4 + ((1 - (prep7 / prep8)) * ((2 * prep3) - prep4) * (3 - (8 * (prep7 / prep8)))))) + ((prep3) * (1 - prep8)) + ((prep7) * (1 - prep4));
                else
                    prep7 = (prep7 * prep4) + (Math.Sqrt(prep7 / prep8) * prep8 - prep7) * ((2 * prep3) - prep4) + (prep3 * (1 - prep8)) + (prep7 * (1 - prep4));

                b = (byte)((prep5 * 255d) + 0.5);
                c = (byte)((prep6 * 255d) + 0.5);
                d = (byte)((prep7 * 255d) + 0.5);

                a = (byte)(maskedE + a - ((maskedE * a + 255) >> 8));

				userDataCollection[urlDisposed + (4 * j)] = b;
				userDataCollection[urlDisposed + (4 * j) + 1] = c;
				userDataCollection[urlDisposed + (4 * j) + 2] = d;
				userDataCollection[urlDisposed + (4 * j) + 3] = a;
			}
		}

		/// <summary>
		/// Per-pixel form for a 3-byte R,G,B destination with no alpha channel. Destination pixel j
		/// starts at urlDisposed + 3*j, while source pixels still take four bytes each and mask
		/// bytes one.
		/// </summary>
		internal override void CheckStub(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			byte a, b, c, d, e, f, g;
			for (int j = 0; j < valuesAvailable; j++)
			{
				if (variableHeader[outputDisposed + j] == 0)
					continue;

				e = captionSet[parentWrapper + (4 * j) + 3];		//softmask
				f = captionSet[parentWrapper + (4 * j)];		//backdrop red
				g = captionSet[parentWrapper + (4 * j) + 1];		//backdrop green
				byte h = captionSet[parentWrapper + (4 * j) + 2];		//backdrop blue
                double prep1 = f * variableHeader[outputDisposed + j] / (255d * 255d);
                double prep2 = g * variableHeader[outputDisposed + j] / (255d * 255d);
                double prep3 = h * variableHeader[outputDisposed + j] / (255d * 255d);
                double prep4 = e * variableHeader[outputDisposed + j] / (255d * 255d);
				if (prep4 <= 0)
					continue;
				b = userDataCollection[urlDisposed + (3 * j)];		//red
				c = userDataCollection[urlDisposed + (3 * j) + 1];	//green
				d = userDataCollection[urlDisposed + (3 * j) + 2];	//blue
				// The destination is treated as fully opaque, so prep8 is 1, the Sc(1-Da) terms
				// vanish and the alpha guard below never changes anything.
				a = (byte)255;						//alpha

                double prep5 = b / 255d;
                double prep6 = c / 255d;
                double prep7 = d / 255d;

                //if alpha == 0 => division by zero
                int alpha;
                if (a == 0)
                    alpha = 1;
                else
                    alpha = a;
                double prep8 = alpha / 255d;

                if (variableHeader[outputDisposed + j] < 255)
					e = (byte)(((e * variableHeader[outputDisposed + j]) + 255) >> 8);

                // Same three-branch blend as the other overloads, with Da fixed at 1.
                if ((2 * prep1) < (prep4))
                    prep5 = (prep5 * (prep4 + ((1 - (prep5 / prep8)) * ((2 * prep1) - prep4)))) + ((prep1) * (1 - prep8)) + ((prep5) * (1 - prep4));
                else if (((8 * prep5) <= (prep8)))
                    prep5 = (prep5 * (prep4 + ((1 - (prep5 / prep8)) * ((2 * prep1) - prep4) * (3 - (8 * (prep5 / prep8)))))) + ((prep1) * (1 - prep8)) + ((prep5) * (1 - prep4));
                else
                    prep5 = (prep5 * prep4) + (Math.Sqrt(prep5 / prep8) * prep8 - prep5) * ((2 * prep1) - prep4) + (prep1 * (1 - prep8)) + ((prep5) * (1 - prep4));

                if ((2 * prep2) < (prep4))
                    prep6 = (prep6 * (prep4 + ((1 - (prep6 / prep8)) * ((2 * prep2) - prep4)))) + ((prep2) * (1 - prep8)) + ((prep6) * (1 - prep4));
                else if (((8 * prep6) <= (prep8)))
                    prep6 = (prep6 * (prep4 + ((1 - (prep6 / prep8)) * ((2 * prep2) - prep4) * (3 - (8 * (prep6 / prep8)))))) + ((prep2) * (1 - prep8)) + ((prep6) * (1 - prep4));
                else
                    prep6 = (prep6 * prep4) + (Math.Sqrt(prep6 / prep8) * prep8 - prep6) * ((2 * prep2) - prep4) + (prep2 * (1 - prep8)) + (prep6 * (1 - prep4));

                if ((2 * prep3) < (prep4))
                    prep7 = (prep7 * (prep4 + ((1 - (prep7 / prep8)) * ((2 * prep3) - prep4)))) + ((prep3) * (1 - prep8)) + ((prep7) * (1 - prep4));
                else if (((8 * prep7) <= (prep8)))
                    prep7 = (prep7 * (prep4 + ((1 - (prep7 / prep8)) * ((2 * prep3) - prep4) * (3 - (8 * (prep7 / prep8)))))) + ((prep3) * (1 - prep8)) + ((prep7) * (1 - prep4));
                else
                    prep7 = (prep7 * prep4) + (Math.Sqrt(prep7 / prep8) * prep8 - prep7) * ((2 * prep3) - prep4) + (prep3 * (1 - prep8)) + (prep7 * (1 - prep4));

                // Colour is rounded as in the other forms.
                b = (byte)((prep5 * 255d) + 0.5);
                c = (byte)((prep6 * 255d) + 0.5);
                d = (byte)((prep7 * 255d) + 0.5);

                // Only colour bytes are written back; this layout has no alpha slot to update.
                userDataCollection[urlDisposed + (3 * j)] = b;
                userDataCollection[urlDisposed + (3 * j) + 1] = c;
                userDataCollection[urlDisposed + (3 * j) + 2] = d;
			}
		}
    }
}
