/*
 * Blends a source row into a destination row in place using the premultiplied overlay formula,
 * weighted per pixel by an 8-bit coverage mask. It covers the same four destination layouts as
 * AspectSet, each with an array form and a single-colour form. Before mixing, colour channels are
 * premultiplied by their alpha with (x*y + 255) >> 8 rounding. The JoinNode forms premultiply both
 * source and destination. The RGB and one-channel forms premultiply only the source and take the
 * destination alpha as 255. Pixels with zero coverage, or whose source alpha falls to 0, are left
 * untouched. Only the JoinNode forms write back a combined alpha.
 */
namespace MivaFen.Render.Mono
{
    internal class ViewConverter : BookmarkEditor
    {
		public ViewConverter ()
		{
		}
		
		/// <summary>
		/// Packed int form: the source (filterDisposed from previousOutput) and destination
		/// (fontMap from namesMap) hold alpha in bits 24-31 and R, G, B below. fontHeader from
		/// rootReason holds one coverage byte per pixel.
		/// </summary>
		internal override void JoinNode (int[] fontMap, int namesMap, int pathPosition, int[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte a, r, g, b, l1, l2, l3, l4, l5, l6;
			byte reference, nav, mOut, separator;
			
			for (int k = 0; k < pathPosition; k++)
			{
				if (fontHeader[rootReason + k] == 0) continue;
				
				reference = (byte)((filterDisposed[previousOutput + k] >> 24) & 0xff);
				nav = (byte)((filterDisposed[previousOutput + k] >> 16) & 0xff);
				mOut = (byte)((filterDisposed[previousOutput + k] >> 8) & 0xff);
				separator = (byte)(filterDisposed[previousOutput + k] & 0xff);

				// A partial mask scales only the source alpha, but l1 to l3 are derived from that
				// scaled alpha afterwards, so the premultiplied colours pick up the mask too.
				if (fontHeader[rootReason + k] < 255)
				{
					reference = (byte)((reference * fontHeader[rootReason + k] + 0xff) >> 8);
				}

				if (reference == 0) continue;

				// l1 to l3 are the premultiplied source colours; 255 at alpha 255 gives
				// (65025+255)>>8 = 255.
				l1 = (byte)((nav * reference + 0xff) >> 8);
				l2 = (byte)((mOut * reference + 0xff) >> 8);
				l3 = (byte)((separator * reference + 0xff) >> 8);

				a = (byte)((fontMap[namesMap + k] >> 24) & 0xff);
				r = (byte)((fontMap[namesMap + k] >> 16) & 0xff);
				g = (byte)((fontMap[namesMap + k] >> 8) & 0xff);
				b = (byte)(fontMap[namesMap + k] & 0xff);

				// l4 to l6 premultiply the destination the same way. The branch test below still
				// compares the raw channel with a.
				l4 = (byte)((r * a + 0xff) >> 8);
				l5 = (byte)((g * a + 0xff) >> 8);
				l6 = (byte)((b * a + 0xff) >> 8);

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - reference);

				// When twice the destination channel is below its alpha, the multiply side 2*Sc*Dc
				// + Sc*(255-Da) + Dc*(255-Sa) is used. Otherwise the screen side Sc*(255+Da) +
				// Dc*(255+Sa) - 2*Dc*Sc - Da*Sa is used. Either sum is scaled back by >> 8. With
				// both alphas 255, source 255 over destination 100 gives 200 < 255, so 2*255*100 =
				// 51000 >> 8 = 199.
				r = (byte)((2 * r < a ? 2 * l1 * l4 + l1 * ba + l4 * sa :
				                        l1 * (255 + a) + l4 * (255 + reference) - 2 * l4 * l1 - a * reference + 255) >> 8);
				g = (byte)((2 * g < a ? 2 * l2 * l5 + l2 * ba + l5 * sa :
				                        l2 * (255 + a) + l5 * (255 + reference) - 2 * l5 * l2 - a * reference + 255) >> 8);
				b = (byte)((2 * b < a ? 2 * l3 * l6 + l3 * ba + l6 * sa :
				                        l3 * (255 + a) + l6 * (255 + reference) - 2 * l6 * l3 - a * reference + 255) >> 8);

				// The combined alpha is the union Sa + Da - Sa*Da/255, stored with the mixed
				// colours.
				a = (byte)(reference + a - ((reference * a + 0xff) >> 8));
				fontMap[namesMap + k] = (int)(((int)a << 24) + ((int)r << 16) + ((int)g << 8) + (int)b);
			}
		}

		/// <summary>
		/// One packed colour for every pixel. previousOutput is the mask array and fontHeader is
		/// its offset.
		/// </summary>
		internal override void JoinNode (int[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte a, r, g, b, l1, l2, l3, l4, l5, l6;
			byte stream, route, metadata, spaces;
			
			for (int j = 0; j < pathPosition; j++)
			{
				if (previousOutput[fontHeader + j] == 0) continue;
				
				// The colour is unpacked inside the loop because the mask scaling overwrites
				// stream, so each pixel starts again from the full alpha.
				stream = (byte)(((int)filterDisposed >> 24) & 0xff);
				route = (byte)(((int)filterDisposed >> 16) & 0xff);
				metadata = (byte)(((int)filterDisposed >> 8) & 0xff);
				spaces = (byte)((int)filterDisposed & 0xff);

				if (previousOutput[fontHeader + j] < 255)
				{
					stream = (byte)((stream * previousOutput[fontHeader + j] + 0xff) >> 8);
				}

				if (stream == 0) continue;

				l1 = (byte)((route * stream + 0xff) >> 8);
				l2 = (byte)((metadata * stream + 0xff) >> 8);
				l3 = (byte)((spaces * stream + 0xff) >> 8);

				a = (byte)((fontMap[namesMap + j] >> 24) & 0xff);
				r = (byte)((fontMap[namesMap + j] >> 16) & 0xff);
				g = (byte)((fontMap[namesMap + j] >> 8) & 0xff);
				b = (byte)(fontMap[namesMap + j] & 0xff);

				l4 = (byte)((r * a + 0xff) >> 8);
				l5 = (byte)((g * a + 0xff) >> 8);
				l6 = (byte)((b * a + 0xff) >> 8);

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - stream);

				r = (byte)((2 * r < a ? 2 * l1 * l4 + l1 * ba + l4 * sa :
				                        l1 * (255 + a) + l4 * (255 + stream) - 2 * l4 * l1 - a * stream + 255) >> 8);
				g = (byte)((2 * g < a ? 2 * l2 * l5 + l2 * ba + l5 * sa :
				                        l2 * (255 + a) + l5 * (255 + stream) - 2 * l5 * l2 - a * stream + 255) >> 8);
				b = (byte)((2 * b < a ? 2 * l3 * l6 + l3 * ba + l6 * sa :
				                        l3 * (255 + a) + l6 * (255 + stream) - 2 * l6 * l3 - a * stream + 255) >> 8);

				a = (byte)(stream + a - ((stream * a + 0xff) >> 8));
				fontMap[namesMap + j] = (int)(((int)a << 24) + ((int)r << 16) + ((int)g << 8) + (int)b);
			}
		}
		
		/// <summary>
		/// Both rows store R, G, B, A bytes in 4-byte pixels, with alpha at byte 3.
		/// </summary>
		internal override void JoinNode (byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte a, r, g, b, l1, l2, l3, l4, l5, l6;
			byte param, surface, command, field;
			
			for (int k = 0; k < pathPosition; k++)
			{
				if (fontHeader[rootReason + k] == 0) continue;
				
				param = (byte)(filterDisposed[previousOutput + 4 * k]);
				surface = (byte)(filterDisposed[previousOutput + 4 * k + 1]);
				command = (byte)(filterDisposed[previousOutput + 4 * k + 2]);
				// field is the source alpha; param, surface and command are its R, G and B.
				field = (byte)(filterDisposed[previousOutput + 4 * k + 3]);

				if (fontHeader[rootReason + k] < 255)
				{
					field = (byte)((field * fontHeader[rootReason + k] + 0xff) >> 8);
				}

				if (field == 0) continue;

				l1 = (byte)((param * field + 0xff) >> 8);
				l2 = (byte)((surface * field + 0xff) >> 8);
				l3 = (byte)((command * field + 0xff) >> 8);

				r = fontMap[namesMap + 4 * k];
				g = fontMap[namesMap + 4 * k + 1];
				b = fontMap[namesMap + 4 * k + 2];
				a = fontMap[namesMap + 4 * k + 3];

				l4 = (byte)((r * a + 0xff) >> 8);
				l5 = (byte)((g * a + 0xff) >> 8);
				l6 = (byte)((b * a + 0xff) >> 8);

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - field);

				r = (byte)((2 * r < a ? 2 * l1 * l4 + l1 * ba + l4 * sa :
				                        l1 * (255 + a) + l4 * (255 + field) - 2 * l4 * l1 - a * field + 255) >> 8);
				g = (byte)((2 * g < a ? 2 * l2 * l5 + l2 * ba + l5 * sa :
				                        l2 * (255 + a) + l5 * (255 + field) - 2 * l5 * l2 - a * field + 255) >> 8);
				b = (byte)((2 * b < a ? 2 * l3 * l6 + l3 * ba + l6 * sa :
				                        l3 * (255 + a) + l6 * (255 + field) - 2 * l6 * l3 - a * field + 255) >> 8);

				a = (byte)(field + a - ((field * a + 0xff) >> 8));
				fontMap[namesMap + 4 * k] = r;
				fontMap[namesMap + 4 * k + 1] = g;
				fontMap[namesMap + 4 * k + 2] = b;
				fontMap[namesMap + 4 * k + 3] = a;
			}
		}
		
		/// <summary>
		/// Solid colour onto R, G, B, A bytes. start is the colour's alpha from bits 24-31 and is
		/// reloaded for every pixel for the same reason as in the packed form.
		/// </summary>
		internal override void JoinNode (byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte a, r, g, b, l1, l2, l3, l4, l5, l6;
			byte start, mapping, record, value;
			
			for (int g1 = 0; g1 < pathPosition; g1++)
			{
				if (previousOutput[fontHeader + g1] == 0) continue;

				start = (byte)(((int)filterDisposed >> 24) & 0xff);
				mapping = (byte)(((int)filterDisposed >> 16) & 0xff);
				record = (byte)(((int)filterDisposed >> 8) & 0xff);
				value = (byte)((int)filterDisposed & 0xff);
				
				if (previousOutput[fontHeader + g1] < 255)
				{
					start = (byte)((start * previousOutput[fontHeader + g1] + 0xff) >> 8);
				}
				
				if (start == 0) continue;

				l1 = (byte)((mapping * start + 0xff) >> 8);
				l2 = (byte)((record * start + 0xff) >> 8);
				l3 = (byte)((value * start + 0xff) >> 8);

				r = fontMap[namesMap + 4 * g1];
				g = fontMap[namesMap + 4 * g1 + 1];
				b = fontMap[namesMap + 4 * g1 + 2];
				a = fontMap[namesMap + 4 * g1 + 3];

				l4 = (byte)((r * a + 0xff) >> 8);
				l5 = (byte)((g * a + 0xff) >> 8);
				l6 = (byte)((b * a + 0xff) >> 8);

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - start);

				r = (byte)((2 * r < a ? 2 * l1 * l4 + l1 * ba + l4 * sa :
				                        l1 * (255 + a) + l4 * (255 + start) - 2 * l4 * l1 - a * start + 255) >> 8);
				g = (byte)((2 * g < a ? 2 * l2 * l5 + l2 * ba + l5 * sa :
				                        l2 * (255 + a) + l5 * (255 + start) - 2 * l5 * l2 - a * start + 255) >> 8);
				b = (byte)((2 * b < a ? 2 * l3 * l6 + l3 * ba + l6 * sa :
				                        l3 * (255 + a) + l6 * (255 + start) - 2 * l6 * l3 - a * start + 255) >> 8);

				a = (byte)(start + a - ((start * a + 0xff) >> 8));
				fontMap[namesMap + 4 * g1] = r;
				fontMap[namesMap + 4 * g1 + 1] = g;
				fontMap[namesMap + 4 * g1 + 2] = b;
				fontMap[namesMap + 4 * g1 + 3] = a;
			}
		}
		
		/// <summary>
		/// Source row in RGBA bytes onto an RGB destination with alpha fixed at 255. The colour
		/// bytes are premultiplied by their alpha, and under a partial mask all four source bytes
		/// are scaled, so the formula below gets premultiplied values.
		/// </summary>
		internal override void PrintStream (byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			// a is the fixed alpha of the RGB destination. With it, ba is 0 and c2 equals Sa*255.
			byte a = 255;
			byte r, g, b;
			byte item;
			byte field, range, param;
			
			for (int position = 0; position < pathPosition; position++)
			{
				if (fontHeader[rootReason + position] == 0) continue;
				
				item = (byte)(filterDisposed[previousOutput + 4 * position]);
				field = (byte)(filterDisposed[previousOutput + 4 * position + 1]);
				range = (byte)(filterDisposed[previousOutput + 4 * position + 2]);
				param = (byte)(filterDisposed[previousOutput + 4 * position + 3]);
				// Premultiplies before the mask, so a partial mask then scales colours and alpha
				// alike. Colour 200 at alpha 128 becomes (25600+255)>>8 = 100.
				item = (byte)((item * param + 0xff) >> 8);
				field = (byte)((field * param + 0xff) >> 8);
				range = (byte)((range * param + 0xff) >> 8);

				if (fontHeader[rootReason + position] < 255)
				{
					item = (byte)((item * fontHeader[rootReason + position] + 0xff) >> 8);
					field = (byte)((field * fontHeader[rootReason + position] + 0xff) >> 8);
					range = (byte)((range * fontHeader[rootReason + position] + 0xff) >> 8);
					param = (byte)((param * fontHeader[rootReason + position] + 0xff) >> 8);
				}

				// Checked after the mask, so a partial mask that rounds alpha to 0 also skips the
				// pixel.
				if (param == 0) continue;

				r = fontMap[namesMap + 3 * position];
				g = fontMap[namesMap + 3 * position + 1];
				b = fontMap[namesMap + 3 * position + 2];

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - param);

				int c2 = param * a;

				// Overlay on an opaque target. The multiply side is 2*Sc*Dc + Dc*(255-Sa); the
				// screen side is Sa*255 - 2*(255-Dc)*(Sa-Sc) + Dc*(255-Sa). With full source
				// alpha, Sc 255 over Dc 100 gives 51000 >> 8 = 199. Sc 255 over Dc 200 takes the
				// screen side: (65025 + 255) >> 8 = 255.
				r = (byte)((2 * r < a ? 2 * item * r + item * ba + r * sa :
				                        c2 - 2 * (a - r) * (param - item) + item * ba + r * sa + 0xff) >> 8);
				g = (byte)((2 * g < a ? 2 * field * g + field * ba + g * sa :
				                        c2 - 2 * (a - g) * (param - field) + field * ba + g * sa + 0xff) >> 8);
				b = (byte)((2 * b < a ? 2 * range * b + range * ba + b * sa :
				                        c2 - 2 * (a - b) * (param - range) + range * ba + b * sa + 0xff) >> 8);

				// Only colour is written; the RGB row keeps no alpha.
				fontMap[namesMap + 3 * position] = r;
				fontMap[namesMap + 3 * position + 1] = g;
				fontMap[namesMap + 3 * position + 2] = b;
			}
		}
		
		/// <summary>
		/// Solid-colour RGB form. item holds the alpha from bits 24-31 and premultiplies object0,
		/// body and l4 before the mask scales all four.
		/// </summary>
		internal override void PrintStream (byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte a = 255;
			byte r, g, b, item, object0, body, l4;
			
			for (int y0 = 0; y0 < pathPosition; y0++)
			{
				if (previousOutput[fontHeader + y0] == 0) continue;

				item = (byte)(((int)filterDisposed >> 24) & 0xff);
				object0 = (byte)(((int)filterDisposed >> 16) & 0xff);
				body = (byte)(((int)filterDisposed >> 8) & 0xff);
				l4 = (byte)((int)filterDisposed & 0xff);
				object0 = (byte)((object0 * item + 0xff) >> 8);
				body = (byte)((body * item + 0xff) >> 8);
				l4 = (byte)((l4 * item + 0xff) >> 8);
				
				if (previousOutput[fontHeader + y0] < 255)
				{
					object0 = (byte)((object0 * previousOutput[fontHeader + y0] + 0xff) >> 8);
					body = (byte)((body * previousOutput[fontHeader + y0] + 0xff) >> 8);
					l4 = (byte)((l4 * previousOutput[fontHeader + y0] + 0xff) >> 8);
					item = (byte)((item * previousOutput[fontHeader + y0] + 0xff) >> 8);
				}
				
				if (item == 0) continue;

				r = fontMap[namesMap + 3 * y0];
				g = fontMap[namesMap + 3 * y0 + 1];
				b = fontMap[namesMap + 3 * y0 + 2];

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - item);

				int c2 = item * a;

				r = (byte)((2 * r < a ? 2 * object0 * r + object0 * ba + r * sa :
				                        c2 - 2 * (a - r) * (item- object0) + object0 * ba + r * sa + 0xff) >> 8);
				g = (byte)((2 * g < a ? 2 * body * g + body * ba + g * sa :
				                        c2 - 2 * (a - g) * (item- body) + body * ba + g * sa + 0xff) >> 8);
				b = (byte)((2 * b < a ? 2 * l4 * b + l4 * ba + b * sa :
				                        c2 - 2 * (a- b) * (item- l4) + l4 * ba + b * sa + 0xff) >> 8);

				fontMap[namesMap + 3 * y0] = r;
				fontMap[namesMap + 3 * y0 + 1] = g;
				fontMap[namesMap + 3 * y0 + 2] = b;
			}
		}
		
		/// <summary>
		/// One-channel form with 2-byte source pixels, value first and alpha second. It mixes as
		/// one colour channel of an opaque target.
		/// </summary>
		internal override void ReduceCondition (byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte a = 255;
			byte r, field, range;
			
			for (int txt = 0; txt < pathPosition; txt++)
			{
				if (fontHeader[rootReason + txt] == 0) continue;
				
				range = (byte)(filterDisposed[previousOutput + 2 * txt]);
				field = (byte)(filterDisposed[previousOutput + 2 * txt + 1]);
				// The value is premultiplied by its alpha before the mask, so the mask then scales
				// value and alpha together.
				range = (byte)((range * field + 0xff) >> 8);

				if (fontHeader[rootReason + txt] < 255)
				{
					range = (byte)((range * fontHeader[rootReason + txt] + 0xff) >> 8);
					field = (byte)((field * fontHeader[rootReason + txt] + 0xff) >> 8);
				}

				if (field == 0) continue;

				r = fontMap[namesMap + txt];

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - field);

				int c2 = field * a;

				// c2 is Sa*255, the full-coverage term on the screen side of the overlay.
				r = (byte)((2 * r < a ? 2 * range * r + range * ba + r * sa :
				                        c2 - 2 * (a - r) * (field - range) + range * ba + r * sa + 0xff) >> 8);
				
				fontMap[namesMap + txt] = r;
			}
		}
		
		/// <summary>
		/// Solid one-channel form that reads only bits 0-15: alpha from bits 8-15 and the value
		/// from bits 0-7.
		/// </summary>
		internal override void ReduceCondition (byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte a = 255;
			byte r, item, object0;
			
			for (int conf = 0; conf < pathPosition; conf++)
			{
				if (previousOutput[fontHeader + conf] == 0) continue;

				item = (byte)(((int)filterDisposed >> 8) & 0xff);
				object0 = (byte)((int)filterDisposed & 0xff);
				object0 = (byte)((object0 * item + 0xff) >> 8);

				if (previousOutput[fontHeader + conf] < 255)
				{
					object0 = (byte)((object0 * previousOutput[fontHeader + conf] + 0xff) >> 8);
					item = (byte)((item * previousOutput[fontHeader + conf] + 0xff) >> 8);
				}

				// A partial mask can round item to 0, and that pixel is then left untouched.
				if (item == 0) continue;

				r = fontMap[namesMap + conf];

				byte ba = (byte)(255 - a);
				byte sa = (byte)(255 - item);

				int c2 = item * a;

				r = (byte)((2 * r < a ? 2 * object0 * r + object0 * ba + r * sa :
				                        c2 - 2 * (a - r) * (item- object0) + object0 * ba + r * sa + 0xff) >> 8);
				
				fontMap[namesMap + conf] = r;
			}
		}
	}
}
