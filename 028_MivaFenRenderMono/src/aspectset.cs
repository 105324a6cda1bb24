/*
 * Blends a source row of pixels into a destination row in place, one channel at a time, using the
 * premultiplied colour-dodge formula, weighted per pixel by an 8-bit coverage mask. Each override
 * handles one destination layout: packed 32-bit ints with alpha in the top byte (JoinNode on
 * int[]), four bytes per pixel in R, G, B, A order (JoinNode on byte[]), three RGB bytes whose
 * alpha is taken as 255 (PrintStream), or one byte (ReduceCondition). Each layout has two forms:
 * one reads a source array at an offset, and the other repeats a single packed colour int for
 * every pixel. All forms follow the same steps. They skip pixels where the mask is 0, scale the
 * source alpha by a partial mask, and skip again if that alpha becomes 0. Then they mix and write
 * back over the same destination slots.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Has no fields, and its constructor does nothing.
    /// </summary>
    internal class AspectSet : BookmarkEditor
    {
		public AspectSet ()
		{
		}
		
		/// <summary>
		/// pathPosition is the pixel count. fontMap from namesMap is the packed destination,
		/// filterDisposed from previousOutput is the packed source with the same A, R, G, B bit
		/// layout, and fontHeader from rootReason holds one coverage byte per pixel. All three
		/// advance by 1 per pixel.
		/// </summary>
		internal override void JoinNode (int[] fontMap, int namesMap, int pathPosition, int[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte a, r, g, b;
			byte reference, nav, mOut;
			byte separator;
			
			for (int k = 0; k < pathPosition; k++)
			{
				// Zero coverage leaves the destination pixel untouched and reads nothing from the
				// source.
				if (fontHeader[rootReason + k] == 0) continue;
				
				// reference is the source alpha from bits 24-31; nav, mOut and separator are its
				// R, G and B.
				reference = (byte)((filterDisposed[previousOutput + k] >> 24) & 0xff);
				nav = (byte)((filterDisposed[previousOutput + k] >> 16) & 0xff);
				mOut = (byte)((filterDisposed[previousOutput + k] >> 8) & 0xff);
				separator = (byte)(filterDisposed[previousOutput + k] & 0xff);

				// Only the alpha is scaled by partial coverage; the colour bytes stay as read.
				// (x*m + 255) >> 8 approximates x*m/255, so alpha 200 under mask 128 gives
				// (25600+255)>>8 = 100. A full mask of 255 skips this step.
				if (fontHeader[rootReason + k] < 255)
				{
					reference = (byte)((reference * fontHeader[rootReason + k] + 0xff) >> 8);
				}

				// A source alpha that rounds to 0 adds nothing. Skipping here also keeps the
				// divisions by reference below from dividing by zero.
				if (reference == 0) continue;

				a = (byte)((fontMap[namesMap + k] >> 24) & 0xff);
				r = (byte)((fontMap[namesMap + k] >> 16) & 0xff);
				g = (byte)((fontMap[namesMap + k] >> 8) & 0xff);
				b = (byte)(fontMap[namesMap + k] & 0xff);

				// ba and sa are the complements of destination and source alpha. They weight each
				// colour where the other layer has no coverage.
				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - reference);

				// These are int products of two bytes, at most 255*255 = 65025, so nothing
				// overflows before the final shift.
				int ari = r * reference;
				int agi = g * reference;
				int abi = b * reference;

				int ais = nav * a;
				int ags = mOut * a;
				int abs = separator * a;

				int aas = reference * a;
				
				// If s*Da + d*Sa reaches Sa*Da, the channel saturates to Sa*Da plus the two
				// uncovered terms, all shifted together because + binds tighter than >>. Otherwise
				// d*Sa is divided by 255 - 256*s/Sa. That branch needs s < Sa, so (s<<8)/Sa is at
				// most 254 and the divisor stays at least 1. With both alphas 255: s 128 and d 64
				// give 48960 < 65025, the divisor is 127, and 16320/127 = 128. s 200 and d 100
				// give 76500, which saturates to (65025+255)>>8 = 255.
				r = (byte)((ais + ari >= aas) ? aas + nav * ba + r * sa + 0xff >> 8 : (ari / (255 - ((nav << 8) / reference))) + (nav * ba + r * sa + 0xff >> 8));
				g = (byte)((ags + agi >= aas) ? aas + mOut * ba + g * sa + 0xff >> 8 : (agi / (255 - ((mOut << 8) / reference))) + (mOut * ba + g * sa + 0xff >> 8));
				b = (byte)((abs + abi >= aas) ? aas + separator * ba + b * sa + 0xff >> 8 : (abi / (255 - ((separator << 8) / reference))) + (separator * ba + b * sa + 0xff >> 8));

				// The result alpha is the union Sa + Da - Sa*Da/255; 128 and 128 give 128+128-64 =
				// 192.
				a = (byte)(reference + a - ((reference * a + 0xff) >> 8));
				// Repacks the pixel in the same A, R, G, B bit order it was read in, replacing the
				// destination pixel.
				fontMap[namesMap + k] = (int)(((int)a << 24) + ((int)r << 16) + ((int)g << 8) + (int)b);
			}
		}

		/// <summary>
		/// Same mix, but one packed colour is used for every pixel. Here previousOutput is the mask
		/// array and fontHeader is its offset.
		/// </summary>
		internal override void JoinNode (int[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte a, r, g, b;
			byte stream, route, metadata, spaces;
			
			for (int j = 0; j < pathPosition; j++)
			{
				if (previousOutput[fontHeader + j] == 0) continue;
				
				// The colour is unpacked inside the loop because the mask scaling overwrites
				// stream. Reloading it restores the full alpha for the next pixel.
				stream = (byte)(((int)filterDisposed >> 24) & 0xff);
				route = (byte)(((int)filterDisposed >> 16) & 0xff);
				metadata = (byte)(((int)filterDisposed >> 8) & 0xff);
				spaces = (byte)((int)filterDisposed & 0xff);

				if (previousOutput[fontHeader + j] < 255)
				{
					stream = (byte)((stream * previousOutput[fontHeader + j] + 0xff) >> 8);
				}

				if (stream == 0) continue;

				a = (byte)((fontMap[namesMap + j] >> 24) & 0xff);
				r = (byte)((fontMap[namesMap + j] >> 16) & 0xff);
				g = (byte)((fontMap[namesMap + j] >> 8) & 0xff);
				b = (byte)(fontMap[namesMap + j] & 0xff);

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - stream);

				int ari = r * stream;
				int agi = g * stream;
				int abi = b * stream;

				int ais = route * a;
				int ags = metadata * a;
				int abs = spaces * a;

				int aas = stream * a;
				
				r = (byte)((ais + ari >= aas) ? aas + route * ba + r * sa + 0xff >> 8 : (ari / (255 - ((route << 8) / stream))) + (route * ba + r * sa + 0xff >> 8));
				g = (byte)((ags + agi >= aas) ? aas + metadata * ba + g * sa + 0xff >> 8 : (agi / (255 - ((metadata << 8) / stream))) + (metadata * ba + g * sa + 0xff >> 8));
				b = (byte)((abs + abi >= aas) ? aas + spaces * ba + b * sa + 0xff >> 8 : (abi / (255 - ((spaces << 8) / stream))) + (spaces * ba + b * sa + 0xff >> 8));

				a = (byte)(stream + a - ((stream * a + 0xff) >> 8));
				fontMap[namesMap + j] = (int)(((int)a << 24) + ((int)r << 16) + ((int)g << 8) + (int)b);
			}
		}
		
		/// <summary>
		/// Destination and source both store bytes in R, G, B, A order at 4*k, so alpha is the
		/// fourth byte rather than the top byte of an int.
		/// </summary>
		internal override void JoinNode (byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte a, r, g, b;
			byte field, param, surface;
			byte command;
			
			for (int k = 0; k < pathPosition; k++)
			{
				if (fontHeader[rootReason + k] == 0) continue;
				
				// field is the source alpha at offset 3; param, surface and command are its R, G
				// and B.
				param = (byte)(filterDisposed[previousOutput + 4 * k]);
				surface = (byte)(filterDisposed[previousOutput + 4 * k + 1]);
				command = (byte)(filterDisposed[previousOutput + 4 * k + 2]);
				field = (byte)(filterDisposed[previousOutput + 4 * k + 3]);

				if (fontHeader[rootReason + k] < 255)
				{
					field = (byte)((field * fontHeader[rootReason + k] + 0xff) >> 8);
				}

				if (field == 0) continue;

				// The destination alpha comes from byte 3, matching the source order.
				r = fontMap[namesMap + 4 * k];
				g = fontMap[namesMap + 4 * k + 1];
				b = fontMap[namesMap + 4 * k + 2];
				a = fontMap[namesMap + 4 * k + 3];

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - field);

				int ari = r * field;
				int agi = g * field;
				int abi = b * field;

				int ais = param * a;
				int ags = surface * a;
				int abs = command * a;

				int aas = field * a;
				
				r = (byte)((ais + ari >= aas) ? aas + param * ba + r * sa + 0xff >> 8 : (ari / (255 - ((param << 8) / field))) + (param * ba + r * sa + 0xff >> 8));
				g = (byte)((ags + agi >= aas) ? aas + surface * ba + g * sa + 0xff >> 8 : (agi / (255 - ((surface << 8) / field))) + (surface * ba + g * sa + 0xff >> 8));
				b = (byte)((abs + abi >= aas) ? aas + command * ba + b * sa + 0xff >> 8 : (abi / (255 - ((command << 8) / field))) + (command * ba + b * sa + 0xff >> 8));

				a = (byte)(field + a - ((field * a + 0xff) >> 8));
				// Writes back all four bytes, including the combined alpha.
				fontMap[namesMap + 4 * k] = r;
				fontMap[namesMap + 4 * k + 1] = g;
				fontMap[namesMap + 4 * k + 2] = b;
				fontMap[namesMap + 4 * k + 3] = a;
			}
		}
		
		/// <summary>
		/// Solid colour onto R, G, B, A bytes. The int keeps alpha in its top byte even though the
		/// destination stores alpha last.
		/// </summary>
		internal override void JoinNode (byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte a, r, g, b;
			byte blocks, window, help, source;
			
			for (int measureBox = 0; measureBox < pathPosition; measureBox++)
			{
				if (previousOutput[fontHeader + measureBox] == 0) continue;

				// blocks is the alpha and is reloaded for every pixel for the same reason as in
				// the packed solid form; window, help and source are R, G and B.
				blocks = (byte)(((int)filterDisposed >> 24) & 0xff);
				window = (byte)(((int)filterDisposed >> 16) & 0xff);
				help = (byte)(((int)filterDisposed >> 8) & 0xff);
				source = (byte)((int)filterDisposed & 0xff);
				
				if (previousOutput[fontHeader + measureBox] < 255)
				{
					blocks = (byte)((blocks * previousOutput[fontHeader + measureBox] + 0xff) >> 8);
				}
				
				if (blocks == 0) continue;

				r = fontMap[namesMap + 4 * measureBox];
				g = fontMap[namesMap + 4 * measureBox + 1];
				b = fontMap[namesMap + 4 * measureBox + 2];
				a = fontMap[namesMap + 4 * measureBox + 3];

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - blocks);

				int ari = r * blocks;
				int agi = g * blocks;
				int abi = b * blocks;

				int ais = window * a;
				int ags = help * a;
				int abs = source * a;

				int aas = blocks * a;
				
				r = (byte)((ais + ari >= aas) ? aas + window * ba + r * sa + 0xff >> 8 : (ari / (255 - ((window << 8) / blocks))) + (window * ba + r * sa + 0xff >> 8));
				g = (byte)((ags + agi >= aas) ? aas + help * ba + g * sa + 0xff >> 8 : (agi / (255 - ((help << 8) / blocks))) + (help * ba + g * sa + 0xff >> 8));
				b = (byte)((abs + abi >= aas) ? aas + source * ba + b * sa + 0xff >> 8 : (abi / (255 - ((source << 8) / blocks))) + (source * ba + b * sa + 0xff >> 8));

				a = (byte)(blocks + a - ((blocks * a + 0xff) >> 8));
				fontMap[namesMap + 4 * measureBox] = r;
				fontMap[namesMap + 4 * measureBox + 1] = g;
				fontMap[namesMap + 4 * measureBox + 2] = b;
				fontMap[namesMap + 4 * measureBox + 3] = a;
			}
		}
		
		/// <summary>
		/// The destination has three bytes per pixel and no alpha, so a is fixed at 255. That makes
		/// ba 0, removes the s*ba terms and turns aas into Sa*255. The source still uses 4-byte R,
		/// G, B, A pixels.
		/// </summary>
		internal override void PrintStream (byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte a = 255;
			byte tile, data, data2, length;
			byte field, range, param;
			
			for (int position = 0; position < pathPosition; position++)
			{
				if (fontHeader[rootReason + position] == 0) continue;
				
				tile = (byte)(filterDisposed[previousOutput + 4 * position]);
				field = (byte)(filterDisposed[previousOutput + 4 * position + 1]);
				range = (byte)(filterDisposed[previousOutput + 4 * position + 2]);
				param = (byte)(filterDisposed[previousOutput + 4 * position + 3]);

				if (fontHeader[rootReason + position] < 255)
				{
					param = (byte)((param * fontHeader[rootReason + position] + 0xff) >> 8);
				}

				if (param == 0) continue;

				// The destination advances by 3 while the source advances by 4, so the two indices
				// differ from the second pixel on.
				data = fontMap[namesMap + 3 * position];
				data2 = fontMap[namesMap + 3 * position + 1];
				length = fontMap[namesMap + 3 * position + 2];

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - param);

				int ari = data * param;
				int agi = data2 * param;
				int abi = length * param;

				int ais = tile * a;
				int ags = field * a;
				int abs = range * a;

				int aas = param * a;

				// This is the dodge with Da fixed at 255, so it saturates once s*255 + d*Sa
				// reaches Sa*255.
				data = (byte)((ais + ari >= aas) ? aas + tile * ba + data * sa + 0xff >> 8 : (ari / (255 - ((tile << 8) / param))) + (tile * ba + data * sa + 0xff >> 8));
				data2 = (byte)((ags + agi >= aas) ? aas + field * ba + data2 * sa + 0xff >> 8 : (agi / (255 - ((field << 8) / param))) + (field * ba + data2 * sa + 0xff >> 8));
				length = (byte)((abs + abi >= aas) ? aas + range * ba + length * sa + 0xff >> 8 : (abi / (255 - ((range << 8) / param))) + (range * ba + length * sa + 0xff >> 8));

				// No alpha is written; every destination pixel stays at the implied 255.
				fontMap[namesMap + 3 * position] = data;
				fontMap[namesMap + 3 * position + 1] = data2;
				fontMap[namesMap + 3 * position + 2] = length;
			}
		}
		
		/// <summary>
		/// Solid-colour RGB form. action holds the colour's alpha from bits 24-31; d2, tile0 and
		/// source0 are R, G and B.
		/// </summary>
		internal override void PrintStream (byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte a = 255;
			byte action, d2, tile0, source0;
			byte data, data2, length; 
			
			for (int y0 = 0; y0 < pathPosition; y0++)
			{
				if (previousOutput[fontHeader + y0] == 0) continue;

				action = (byte)(((int)filterDisposed >> 24) & 0xff);
				d2 = (byte)(((int)filterDisposed >> 16) & 0xff);
				tile0 = (byte)(((int)filterDisposed >> 8) & 0xff);
				source0 = (byte)((int)filterDisposed & 0xff);
				
				if (previousOutput[fontHeader + y0] < 255)
				{
					action = (byte)((action * previousOutput[fontHeader + y0] + 0xff) >> 8);
				}
				
				if (action == 0) continue;

				data = fontMap[namesMap + 3 * y0];
				data2 = fontMap[namesMap + 3 * y0 + 1];
				length = fontMap[namesMap + 3 * y0 + 2];

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - action);

				int ari = data * action;
				int agi = data2 * action;
				int abi = length * action;

				int ais = d2 * a;
				int ags = tile0 * a;
				int abs = source0 * a;

				int aas = action * a;

				data = (byte)((ais + ari >= aas) ? aas + d2 * ba + data * sa + 0xff >> 8 : (ari / (255 - ((d2 << 8) / action))) + (d2 * ba + data * sa + 0xff >> 8));
				data2 = (byte)((ags + agi >= aas) ? aas + tile0 * ba + data2 * sa + 0xff >> 8 : (agi / (255 - ((tile0 << 8) / action))) + (tile0 * ba + data2 * sa + 0xff >> 8));
				length = (byte)((abs + abi >= aas) ? aas + source0 * ba + length * sa + 0xff >> 8 : (abi / (255 - ((source0 << 8) / action))) + (source0 * ba + length * sa + 0xff >> 8));

				fontMap[namesMap + 3 * y0] = data;
				fontMap[namesMap + 3 * y0 + 1] = data2;
				fontMap[namesMap + 3 * y0 + 2] = length;
			}
		}
		
		/// <summary>
		/// Single-channel destination. Each destination byte pairs with two source bytes: a value
		/// at 2*conf and its alpha at 2*conf+1.
		/// </summary>
		internal override void ReduceCondition (byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte a = 255;
			byte data;
			byte field, range;
			
			for (int conf = 0; conf < pathPosition; conf++)
			{
				if (fontHeader[rootReason + conf] == 0) continue;
				
				// range is the source value and field is its alpha.
				range = (byte)(filterDisposed[previousOutput + 2 * conf]);
				field = (byte)(filterDisposed[previousOutput + 2 * conf + 1]);

				if (fontHeader[rootReason + conf] < 255)
				{
					field = (byte)((field * fontHeader[rootReason + conf] + 0xff) >> 8);
				}

				if (field == 0) continue;

				data = fontMap[namesMap + conf];

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - field);

				int ari = data * field;
				int ais = range * a;
				int aas = field * a;

				// The same dodge applied to one channel of an opaque target. The divisor again
				// stays at least 1 because this branch needs range < field.
				data = (byte)((ais + ari >= aas) ? aas + range * ba + data * sa + 0xff >> 8 : (ari / (255 - ((range << 8) / field))) + (range * ba + data * sa + 0xff >> 8));
				
				fontMap[namesMap + conf] = data;
			}
		}
		
		/// <summary>
		/// Solid single-channel form. Only the low 16 bits of filterDisposed are used: alpha in
		/// bits 8-15 and the value in bits 0-7.
		/// </summary>
		internal override void ReduceCondition (byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte a = 255;
			byte data;
			byte action, d2;
			
			for (int conf = 0; conf < pathPosition; conf++)
			{
				if (previousOutput[fontHeader + conf] == 0) continue;

				action = (byte)(((int)filterDisposed >> 8) & 0xff);
				d2 = (byte)((int)filterDisposed & 0xff);

				if (previousOutput[fontHeader + conf] < 255)
				{
					action = (byte)((action * previousOutput[fontHeader + conf] + 0xff) >> 8);
				}

				if (action == 0) continue;

				data = fontMap[namesMap + conf];

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - action);

				int ari = data * action;
				int ais = d2 * a;
				int aas = action * a;

				data = (byte)((ais + ari >= aas) ? aas + d2 * ba + data * sa + 0xff >> 8 : (ari / (255 - ((d2 << 8) / action))) + (d2 * ba + data * sa + 0xff >> 8));
				
				fontMap[namesMap + conf] = data;
			}
		}
	}
}
