/*
 * Composites source pixels onto a destination buffer through an 8-bit coverage mask using the
 * hard-light blend on premultiplied channels. Each overload pairs one destination layout (packed
 * 32-bit ARGB ints, 4-byte r,g,b,a, 3-byte opaque r,g,b, or 1-byte opaque gray) with either a
 * per-pixel source array or a single packed colour repeated for every pixel. Every method walks
 * captionPosition pixels from the given offsets, handles each pixel on its own, and writes results
 * in place. No state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds no fields; each override reads only its arguments and writes only into lastNode.
	/// </summary>
	internal class LineQueue : ComponentQueue
	{
		public LineQueue() { }

		/// <summary>
		/// Per-pixel source into packed ARGB ints: lastNode/nextReason is the destination,
		/// lineInstance/variableCollection the source, previousReason/childReason the mask, and
		/// captionPosition the pixel count.
		/// </summary>
		internal override void ListPath ( int[] lastNode, int nextReason, int captionPosition, int[] lineInstance, int variableCollection, byte[] previousReason, int childReason )
		{
			for ( int i = 0; i < captionPosition; i++ )
			{
				// A zero mask byte leaves the destination pixel untouched.
				if ( previousReason [ childReason + i ] != 0 )
				{
					// Unpacks alpha from bits 24–31, then red, green and blue from the lower
					// bytes.
					byte sa = (byte)(lineInstance [ variableCollection + i ] >> 24 & 0xff);
					byte sr = (byte)(lineInstance [ variableCollection + i ] >> 16 & 0xff);
					byte sg = (byte)(lineInstance [ variableCollection + i ] >> 8 & 0xff);
					byte sb = (byte)(lineInstance [ variableCollection + i ] & 0xff);

					// Partial coverage scales every source channel, alpha included, so the colour
					// stays premultiplied; (x*m+255)>>8 stands in for x*m/255, e.g. sa=200,
					// mask=128 gives (25600+255)>>8 = 100. A mask of 255 skips scaling, since
					// 255*255+255 >> 8 would give back 255 anyway.
					if ( previousReason [ childReason + i ] < 255 )
					{
						sa = (byte)((sa * previousReason [ childReason + i ] + 0xff) >> 8);
						sr = (byte)((sr * previousReason [ childReason + i ] + 0xff) >> 8);
						sg = (byte)((sg * previousReason [ childReason + i ] + 0xff) >> 8);
						sb = (byte)((sb * previousReason [ childReason + i ] + 0xff) >> 8);
					}

					// A fully transparent source would change nothing, so the destination read and
					// write are skipped.
					if ( sa != 0 )
					{
						byte a = (byte)((lastNode [ nextReason + i ] >> 24) & 0xff);
						byte b = (byte)((lastNode [ nextReason + i ] >> 16) & 0xff);
						byte c = (byte)((lastNode [ nextReason + i ] >> 8) & 0xff);
						byte d = (byte)(lastNode [ nextReason + i ] & 0xff);
						// da and ra are the uncovered fractions of destination and source (255
						// minus alpha), used for the source-over terms sr*da and b*ra.
						byte da = (byte)(0xff - a);
						byte ra = (byte)(0xff - sa);
						int t = sa * a;
						// Hard light picks its branch by the source: when 2*sr < sa it multiplies,
						// otherwise it screens. With sa=a=255, sr=64, b=200, the multiply branch
						// gives (25600+255)>>8 = 100. With sr=200, b=100, the screen branch gives
						// (65025-17050+255)>>8 = 188.
						b = (byte)(((2 * sr < sa ? 2 * sr * b + sr * da + b * ra : t - 2 * (a - b) * (sa - sr) + sr * da + b * ra) + 0xff) >> 8);
						c = (byte)(((2 * sg < sa ? 2 * sg * c + sg * da + c * ra : t - 2 * (a - c) * (sa - sg) + sg * da + c * ra) + 0xff) >> 8);
						d = (byte)(((2 * sb < sa ? 2 * sb * d + sb * da + d * ra : t - 2 * (a - d) * (sa - sb) + sb * da + d * ra) + 0xff) >> 8);
						// Result alpha is sa + a - sa*a/255, e.g. sa=a=128 gives 256-64 = 192.
						a = (byte)(sa + a - ( (sa * a + 0xff) >> 8));

						// Repacks in the same ARGB bit layout it was read from.
						lastNode [ nextReason + i ] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}
		/// <summary>
		/// Same blend, but lineInstance is one packed ARGB colour used for every pixel, and
		/// variableCollection/previousReason are the mask array and its offset.
		/// </summary>
		internal override void ListPath ( int[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason )
		{
			for ( int i = 0; i < captionPosition; i++ )
			{
				if ( variableCollection [ previousReason + i ] != 0 )
				{
					byte sa = (byte)(lineInstance >> 24 & 0xff);
					byte sr = (byte)(lineInstance >> 16 & 0xff);
					byte sg = (byte)(lineInstance >> 8 & 0xff);
					byte sb = (byte)(lineInstance & 0xff);

					if ( variableCollection [ previousReason + i ] < 255 )
					{
						sa = (byte)((sa * variableCollection [ previousReason + i ] + 0xff) >> 8);
						sr = (byte)((sr * variableCollection [ previousReason + i ] + 0xff) >> 8);
						sg = (byte)((sg * variableCollection [ previousReason + i ] + 0xff) >> 8);
						sb = (byte)((sb * variableCollection [ previousReason + i ] + 0xff) >> 8);
					}

					if ( sa != 0 )
					{
						byte a = (byte)((lastNode [ nextReason + i ] >> 24) & 0xff);
						byte b = (byte)((lastNode [ nextReason + i ] >> 16) & 0xff);
						byte c = (byte)((lastNode [ nextReason + i ] >> 8) & 0xff);
						byte d = (byte)(lastNode [ nextReason + i ] & 0xff);
						byte da = (byte)(0xff - a);
						byte ra = (byte)(0xff - sa);
						int t = sa * a;
						b = (byte)(((2 * sr < sa ? 2 * sr * b + sr * da + b * ra : t - 2 * (a - b) * (sa - sr) + sr * da + b * ra) + 0xff) >> 8);
						c = (byte)(((2 * sg < sa ? 2 * sg * c + sg * da + c * ra : t - 2 * (a - c) * (sa - sg) + sg * da + c * ra) + 0xff) >> 8);
						d = (byte)(((2 * sb < sa ? 2 * sb * d + sb * da + d * ra : t - 2 * (a - d) * (sa - sb) + sb * da + d * ra) + 0xff) >> 8);
						a = (byte)(sa + a - ( (sa * a + 0xff) >> 8));

						lastNode [ nextReason + i ] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}
		/// <summary>
		/// Byte-array variant: source and destination are 4 bytes per pixel in r,g,b,a order, so
		/// pixel i starts at offset + 4*i, while the mask stays one byte per pixel.
		/// </summary>
		internal override void ListPath ( byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, int variableCollection, byte[] previousReason, int childReason )
		{
			var len = captionPosition;

			for ( int i = 0; i < len; i++ )
			{
				if ( previousReason [ childReason + i ] != 0 )
				{
					// Alpha is the fourth byte here, not the top byte as in the int layout.
					byte sr = lineInstance [ variableCollection + 4 * i ];
					byte sg = lineInstance [ variableCollection + 4 * i + 1 ];
					byte sb = lineInstance [ variableCollection + 4 * i + 2 ];
					byte sa = lineInstance [ variableCollection + 4 * i + 3 ];

					if ( previousReason [ childReason + i ] < 255 )
					{
						sa = (byte)((sa * previousReason [ childReason + i ] + 0xff) >> 8);
						sr = (byte)((sr * previousReason [ childReason + i ] + 0xff) >> 8);
						sg = (byte)((sg * previousReason [ childReason + i ] + 0xff) >> 8);
						sb = (byte)((sb * previousReason [ childReason + i ] + 0xff) >> 8);
					}

					if ( sa != 0 )
					{
						// b, c and d hold destination red, green and blue, matching sr, sg and sb
						// in the formulas below.
						byte b = lastNode [ nextReason + 4 * i ];
						byte c = lastNode [ nextReason + 4 * i + 1 ];
						byte d = lastNode [ nextReason + 4 * i + 2 ];
						byte a = lastNode [ nextReason + 4 * i + 3 ];
						byte da = (byte)(0xff - a);
						byte ra = (byte)(0xff - sa);
						int t = sa * a;
						b = (byte)(((2 * sr < sa ? 2 * sr * b + sr * da + b * ra : t - 2 * (a - b) * (sa - sr) + sr * da + b * ra) + 0xff) >> 8);
						c = (byte)(((2 * sg < sa ? 2 * sg * c + sg * da + c * ra : t - 2 * (a - c) * (sa - sg) + sg * da + c * ra) + 0xff) >> 8);
						d = (byte)(((2 * sb < sa ? 2 * sb * d + sb * da + d * ra : t - 2 * (a - d) * (sa - sb) + sb * da + d * ra) + 0xff) >> 8);
						a = (byte)(sa + a - ( (sa * a + 0xff) >> 8));

						lastNode [ nextReason + 4 * i ] = b;
						lastNode [ nextReason + 4 * i + 1 ] = c;
						lastNode [ nextReason + 4 * i + 2 ] = d;
						lastNode [ nextReason + 4 * i + 3 ] = a;
					}
				}
			}
		}
		/// <summary>
		/// Solid packed ARGB colour composited into a 4-byte r,g,b,a destination; the mask is
		/// variableCollection at offset previousReason.
		/// </summary>
		internal override void ListPath ( byte[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason )
		{
			var len = captionPosition;

			for ( int i = 0; i < len; i++ )
			{
				if ( variableCollection [ previousReason + i ] != 0 )
				{
					byte sa = (byte)(lineInstance >> 24 & 0xff);
					byte sr = (byte)(lineInstance >> 16 & 0xff);
					byte sg = (byte)(lineInstance >> 8 & 0xff);
					byte sb = (byte)(lineInstance & 0xff);

					if ( variableCollection [ previousReason + i ] < 255 )
					{
						sa = (byte)((sa * variableCollection [ previousReason + i ] + 0xff) >> 8);
						sr = (byte)((sr * variableCollection [ previousReason + i ] + 0xff) >> 8);
						sg = (byte)((sg * variableCollection [ previousReason + i ] + 0xff) >> 8);
						sb = (byte)((sb * variableCollection [ previousReason + i ] + 0xff) >> 8);
					}

					if ( sa != 0 )
					{
						byte b = lastNode [ nextReason + 4 * i ];
						byte c = lastNode [ nextReason + 4 * i + 1 ];
						byte d = lastNode [ nextReason + 4 * i + 2 ];
						byte a = lastNode [ nextReason + 4 * i + 3 ];
						byte da = (byte)(0xff - a);
						byte ra = (byte)(0xff - sa);
						int t = sa * a;
						b = (byte)(((2 * sr < sa ? 2 * sr * b + sr * da + b * ra : t - 2 * (a - b) * (sa - sr) + sr * da + b * ra) + 0xff) >> 8);
						c = (byte)(((2 * sg < sa ? 2 * sg * c + sg * da + c * ra : t - 2 * (a - c) * (sa - sg) + sg * da + c * ra) + 0xff) >> 8);
						d = (byte)(((2 * sb < sa ? 2 * sb * d + sb * da + d * ra : t - 2 * (a - d) * (sa - sb) + sb * da + d * ra) + 0xff) >> 8);
						a = (byte)(sa + a - ( (sa * a + 0xff) >> 8));

						lastNode [ nextReason + 4 * i ] = b;
						lastNode [ nextReason + 4 * i + 1 ] = c;
						lastNode [ nextReason + 4 * i + 2 ] = d;
						lastNode [ nextReason + 4 * i + 3 ] = a;
					}
				}
			}
		}
		/// <summary>
		/// Destination has 3 bytes per pixel with no alpha channel and is treated as fully opaque;
		/// the source is still 4 bytes r,g,b,a per pixel.
		/// </summary>
		internal override void PublishWindow ( byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, int variableCollection, byte[] previousReason, int childReason )
		{
			// Fixing destination alpha at 255 makes da zero, so the sr*da terms drop out and t
			// becomes sa*255; no alpha is written back.
			const byte a = 0xff;
			var len = captionPosition;

			for ( int i = 0; i < len; i++ )
			{
				if ( previousReason [ childReason + i ] != 0 )
				{
					byte sr = lineInstance [ variableCollection + 4 * i ];
					byte sg = lineInstance [ variableCollection + 4 * i + 1 ];
					byte sb = lineInstance [ variableCollection + 4 * i + 2 ];
					byte sa = lineInstance [ variableCollection + 4 * i + 3 ];

					if ( previousReason [ childReason + i ] < 255 )
					{
						sa = (byte)((sa * previousReason [ childReason + i ] + 0xff) >> 8);
						sr = (byte)((sr * previousReason [ childReason + i ] + 0xff) >> 8);
						sg = (byte)((sg * previousReason [ childReason + i ] + 0xff) >> 8);
						sb = (byte)((sb * previousReason [ childReason + i ] + 0xff) >> 8);
					}

					if ( sa != 0 )
					{
						// Destination pixel i starts at nextReason + 3*i.
						byte b = lastNode [ nextReason + 3 * i ];
						byte c = lastNode [ nextReason + 3 * i + 1 ];
						byte d = lastNode [ nextReason + 3 * i + 2 ];
						byte da = (byte)(0xff - a);
						byte ra = (byte)(0xff - sa);
						int t = sa * a;
						b = (byte)(((2 * sr < sa ? 2 * sr * b + sr * da + b * ra : t - 2 * (a - b) * (sa - sr) + sr * da + b * ra) + 0xff) >> 8);
						c = (byte)(((2 * sg < sa ? 2 * sg * c + sg * da + c * ra : t - 2 * (a - c) * (sa - sg) + sg * da + c * ra) + 0xff) >> 8);
						d = (byte)(((2 * sb < sa ? 2 * sb * d + sb * da + d * ra : t - 2 * (a - d) * (sa - sb) + sb * da + d * ra) + 0xff) >> 8);

						lastNode [ nextReason + 3 * i ] = b;
						lastNode [ nextReason + 3 * i + 1 ] = c;
						lastNode [ nextReason + 3 * i + 2 ] = d;
					}
				}
			}
		}
		/// <summary>
		/// Solid packed ARGB colour composited into the opaque 3-byte destination.
		/// </summary>
		internal override void PublishWindow ( byte[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason )
		{
			const byte a = 0xff;
			var len = captionPosition;

			for ( int i = 0; i < len; i++ )
			{
				if ( variableCollection [ previousReason + i ] != 0 )
				{
					byte sa = (byte)(lineInstance >> 24 & 0xff);
					byte sr = (byte)(lineInstance >> 16 & 0xff);
					byte sg = (byte)(lineInstance >> 8 & 0xff);
					byte sb = (byte)(lineInstance & 0xff);

					if ( variableCollection [ previousReason + i ] < 255 )
					{
						sa = (byte)((sa * variableCollection [ previousReason + i ] + 0xff) >> 8);
						sr = (byte)((sr * variableCollection [ previousReason + i ] + 0xff) >> 8);
						sg = (byte)((sg * variableCollection [ previousReason + i ] + 0xff) >> 8);
						sb = (byte)((sb * variableCollection [ previousReason + i ] + 0xff) >> 8);
					}

					if ( sa != 0 )
					{
						byte b = lastNode [ nextReason + 3 * i ];
						byte c = lastNode [ nextReason + 3 * i + 1 ];
						byte d = lastNode [ nextReason + 3 * i + 2 ];
						byte da = (byte)(0xff - a);
						byte ra = (byte)(0xff - sa);
						int t = sa * a;
						b = (byte)(((2 * sr < sa ? 2 * sr * b + sr * da + b * ra : t - 2 * (a - b) * (sa - sr) + sr * da + b * ra) + 0xff) >> 8);
						c = (byte)(((2 * sg < sa ? 2 * sg * c + sg * da + c * ra : t - 2 * (a - c) * (sa - sg) + sg * da + c * ra) + 0xff) >> 8);
						d = (byte)(((2 * sb < sa ? 2 * sb * d + sb * da + d * ra : t - 2 * (a - d) * (sa - sb) + sb * da + d * ra) + 0xff) >> 8);

						lastNode [ nextReason + 3 * i ] = b;
						lastNode [ nextReason + 3 * i + 1 ] = c;
						lastNode [ nextReason + 3 * i + 2 ] = d;
					}
				}
			}
		}
		/// <summary>
		/// Single-channel variant: source has 2 bytes per pixel (value, then alpha), and the
		/// destination has one opaque byte per pixel.
		/// </summary>
		internal override void DetachAction ( byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, int variableCollection, byte[] previousReason, int childReason )
		{
			const byte a = 0xff;
			var len = captionPosition;

			for ( int i = 0; i < len; i++ )
			{
				if ( previousReason [ childReason + i ] != 0 )
				{
					// sv is blended into the lone destination byte with the same hard-light
					// formula used for each colour channel above.
					byte sv = lineInstance [ variableCollection + 2 * i ];
					byte sa = lineInstance [ variableCollection + 2 * i + 1 ];

					if ( previousReason [ childReason + i ] < 255 )
					{
						sa = (byte)((sa * previousReason [ childReason + i ] + 0xff) >> 8);
						sv = (byte)((sv * previousReason [ childReason + i ] + 0xff) >> 8);
					}

					if ( sa != 0 )
					{
						byte b = lastNode [ nextReason + i ];
						byte da = (byte)(0xff - a);
						byte ra = (byte)(0xff - sa);
						int t = sa * a;
						b = (byte)(((2 * sv < sa ? 2 * sv * b + sv * da + b * ra : t - 2 * (a - b) * (sa - sv) + sv * da + b * ra) + 0xff) >> 8);

						lastNode [ nextReason + i ] = b;
					}
				}
			}
		}
		/// <summary>
		/// Solid single-channel colour into the 1-byte destination: alpha comes from bits 8–15 of
		/// lineInstance and the value from the low byte.
		/// </summary>
		internal override void DetachAction ( byte[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason )
		{
			const byte a = 0xff;
			var len = captionPosition;

			for ( int i = 0; i < len; i++ )
			{
				if ( variableCollection [ previousReason + i ] != 0 )
				{
					// Bits above 15 of lineInstance are ignored.
					byte sa = (byte)(lineInstance >> 8 & 0xff);
					byte sv = (byte)(lineInstance & 0xff);

					if ( variableCollection [ previousReason + i ] < 255 )
					{
						sa = (byte)((sa * variableCollection [ previousReason + i ] + 0xff) >> 8);
						sv = (byte)((sv * variableCollection [ previousReason + i ] + 0xff) >> 8);
					}

					if ( sa != 0 )
					{
						byte b = lastNode [ nextReason + i ];
						byte da = (byte)(0xff - a);
						byte ra = (byte)(0xff - sa);
						int t = sa * a;
						b = (byte)(((2 * sv < sa ? 2 * sv * b + sv * da + b * ra : t - 2 * (a - b) * (sa - sv) + sv * da + b * ra) + 0xff) >> 8);

						lastNode [ nextReason + i ] = b;
					}
				}
			}
		}
	}
}
