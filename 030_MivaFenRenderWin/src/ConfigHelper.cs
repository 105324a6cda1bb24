/*
 * Composites a paint source through an 8-bit coverage mask into destination pixel rows. There is
 * one overload pair per destination layout: packed 32-bit ints, 4-byte B, G, R, A bytes, single
 * bytes, 2-byte value-plus-alpha pairs and 3-byte B, G, R bytes. In each pair the paint is either
 * a per-pixel buffer read from paintOffset or one packed paintValue used for every pixel. Each
 * routine walks maskOffset pixels and skips those whose coverage or halved source alpha is zero.
 * It blends the rest with weight coverage times alpha; where the destination has its own alpha,
 * the result alpha is dA + sA − dA·sA and the colour weight is divided by it.
 */
using System.Drawing.Drawing2D;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class ConfigHelper	: StreamTree
	{
		public ConfigHelper() : base() {}

		/// <summary>
		/// Blends a row of packed ARGB ints into a row of packed ARGB ints: alpha is in bits 24–31,
		/// red in 16–23, green in 8–15 and blue in 0–7. maskOffset is the pixel count, and
		/// mBuf[offset + i] is the coverage of pixel i.
		/// </summary>
		internal override void DetachFunction(int[] destBuffer, int destOffset, int maskOffset, int[] paintBuffer, int paintOffset, byte[] mBuf, int offset)
		{
			byte _dA, _dR, _dG, _dB, _sR, _sG, _sB, _maskValue;			
	
			double _srcAlpha, _dstAlpha, _modifier;
	
			// The three rows advance together, one int or byte per pixel, so each row must hold at
			// least maskOffset entries past its offset.
			for(int i = 0; i < maskOffset; i++)
			{		
				// Coverage times paint alpha is brought back to 0–255 by adding 255 and shifting
				// right 8 instead of dividing by 255. For alpha 255 and coverage 255, (65025 +
				// 255) >> 8 = 255, which the halving below turns into 127.
				_maskValue = (byte)((((paintBuffer[paintOffset + i] >> 24) & 0xFF) * mBuf[offset + i] + 0xFF) >> 8);
				_maskValue /= 2;
				if (_maskValue == 0)
				{
					continue;
				}
				else if(_maskValue == 0xFF)				
			    {
					destBuffer[destOffset + i] = paintBuffer[paintOffset+i];
				}
				else
				
				{
					// The paint's own alpha has already been folded into the mask value, so only
					// its colour channels are needed here.
					_sR = (byte)((paintBuffer[paintOffset+i] >> 16) & 0xFF);
					_sG = (byte)((paintBuffer[paintOffset+i] >> 8) & 0xFF);
					_sB = (byte)((paintBuffer[paintOffset+i]) & 0xFF);

					_dA = (byte)((destBuffer[destOffset+i] >> 24) & 0xFF);				
					_dR = (byte)((destBuffer[destOffset+i] >> 16) & 0xFF);
					_dG = (byte)((destBuffer[destOffset+i] >> 8) & 0xFF);
					_dB = (byte)((destBuffer[destOffset+i]) & 0xFF);

					_srcAlpha = _maskValue / 255D;
	
					// A destination that is not opaque gets the source-over alpha, and the source
					// weight becomes its share of that result alpha. With dA = 0 the result alpha
					// is sA and the weight is 1, so the source colour replaces the destination.
					// The divisor is never zero because sA is positive on this path.
					if (_dA != 0xFF)
					{
						_dstAlpha = _dA / 255D; 
						_dstAlpha = (_dstAlpha + _srcAlpha) - (_dstAlpha * _srcAlpha);
						_dA = (byte)(_dstAlpha * 255D);
						_srcAlpha = _srcAlpha / _dstAlpha; 
					}

					// The new weight never exceeds 1, so each channel is a weighted mean of two
					// bytes and stays in 0–255; the casts truncate.
					_modifier = (1D - _srcAlpha);

					_dB = (byte)((_dB * _modifier) + (_sB * _srcAlpha));
					_dG = (byte)((_dG * _modifier) + (_sG * _srcAlpha));
					_dR = (byte)((_dR * _modifier) + (_sR * _srcAlpha));

					// With an alpha of 128 or more the packed int is negative, which is the same
					// bit pattern as the unsigned ARGB value.
					destBuffer[destOffset+i] = (_dA << 24) + (_dR << 16) + (_dG << 8) + _dB;
				}
			}
		}

		/// <summary>
		/// Same blend as the buffer overload, except that paintBuffer is a single packed ARGB
		/// colour reused for every pixel, so its channels are unpacked once before the loop.
		/// </summary>
		internal override void DetachFunction(int[] destBuffer, int destOffset, int maskOffset, int paintBuffer, byte[] mBuf, int offset) 
		{
			byte _dA, _dR, _dG, _dB;
			byte _srcA = (byte)((paintBuffer >> 24) & 0xFF);
			byte _srcR = (byte)((paintBuffer >> 16) & 0xFF);
			byte _srcG = (byte)((paintBuffer >> 8) & 0xFF);
			byte _srcB = (byte)((paintBuffer) & 0xFF);

			byte _maskValue;
			double _srcAlpha, _dstAlpha, _modifier;

			for(int i = 0; i < maskOffset; i++)
			{								
				_maskValue = (byte)((_srcA * mBuf[offset + i] + 0xFF) >> 8);
				_maskValue /= 2;

				if (_maskValue == 0)
				{
					continue;
				}
				else if(_maskValue == 0xFF)
				{
					destBuffer[destOffset + i] = paintBuffer;
				}
				else
				{						
			    	_dA = (byte)((destBuffer[destOffset+i] >> 24) & 0xFF);
					_dR = (byte)((destBuffer[destOffset+i] >> 16) & 0xFF);							
					_dG = (byte)((destBuffer[destOffset+i] >> 8) & 0xFF);
					_dB = (byte)((destBuffer[destOffset+i]) & 0xFF);

					_srcAlpha = _maskValue / 255D;

					if (_dA != 0xFF)
					{
						_dstAlpha = _dA / 255D;
						_dstAlpha = (_dstAlpha + _srcAlpha) - (_dstAlpha * _srcAlpha);
						_dA = (byte)(_dstAlpha * 255D);
						_srcAlpha = _srcAlpha / _dstAlpha; 
					}

					_modifier = (1D - _srcAlpha);
					
					_dB = (byte)((_dB * _modifier) + (_srcB * _srcAlpha));
					_dG = (byte)((_dG * _modifier) + (_srcG * _srcAlpha));
					_dR = (byte)((_dR * _modifier) + (_srcR * _srcAlpha));
	
					destBuffer[destOffset+i] = (_dA << 24) + (_dR << 16) + (_dG << 8) + _dB;
				}
			}
		}

		/// <summary>
		/// Byte-array form of the per-pixel blend. Both rows hold 4 bytes per pixel in B, G, R, A
		/// order, so pixel i starts at offset + i * 4, while mBuf still holds one coverage byte per
		/// pixel.
		/// </summary>
		internal override void DetachFunction(byte[] destBuffer, int destOffset, int maskOffset, byte[] paintBuffer, int paintOffset, byte[] mBuf, int offset)
		{
			byte _dA, _dR, _dG, _dB, _sA, _sR, _sG, _sB;					
	
			double _srcAlpha, _dstAlpha, _modifier;
	
			for(int i = 0; i < maskOffset; i++)
			{		
				if (mBuf[offset + i] == 0)
				{
					continue;
				}

				// Halving the paint alpha turns an alpha of 1 into 0, so that pixel is skipped
				// like an uncovered one.
				_sA = paintBuffer[paintOffset + (i * 4) + 3];

				_sA /= 2;

				if (_sA == 0)
				{
					continue;
				}
			    				
				else
				
				{
					_sB = paintBuffer[paintOffset + (i * 4)];
					_sG = paintBuffer[paintOffset + (i * 4) + 1];
					_sR = paintBuffer[paintOffset + (i * 4) + 2];

					_dB = destBuffer[destOffset + (i * 4)];	
					_dG = destBuffer[destOffset + (i * 4) + 1];
					_dR = destBuffer[destOffset + (i * 4) + 2];
					_dA = destBuffer[destOffset + (i * 4) + 3];

					// The weight is coverage times halved alpha over 255². Coverage 255 with paint
					// alpha 255 (halved to 127) gives 32385 / 65025 ≈ 0.498.
					_srcAlpha = mBuf[offset + i] * _sA / 255D / 255D;					
	
					if (_dA != 0xFF)
					{
						_dstAlpha = _dA / 255D; 
						_dstAlpha = (_dstAlpha + _srcAlpha) - (_dstAlpha * _srcAlpha);
						_dA = (byte)(_dstAlpha * 255D);
						_srcAlpha = _srcAlpha / _dstAlpha; 
					}

					_modifier = (1D - _srcAlpha);

					_dB = (byte)((_dB * _modifier) + (_sB * _srcAlpha));
					_dG = (byte)((_dG * _modifier) + (_sG * _srcAlpha));
					_dR = (byte)((_dR * _modifier) + (_sR * _srcAlpha));

					destBuffer[destOffset+(i * 4)] = _dB;
					destBuffer[destOffset+(i * 4) + 1] = _dG;
					destBuffer[destOffset+(i * 4) + 2] = _dR;
					destBuffer[destOffset+(i * 4) + 3] = _dA;									
				}
			}
		}

		/// <summary>
		/// Solid-colour form for 4-byte B, G, R, A rows. Unlike the buffer overload, coverage is
		/// folded into the alpha byte with the (x + 255) &gt;&gt; 8 rescale, and that byte divided
		/// by 255 becomes the weight.
		/// </summary>
		internal override void DetachFunction(byte[] destBuffer, int destOffset, int maskOffset, int paintValue, byte[] mBuf, int offset)
		{
			byte _dA, _dR, _dG, _dB, _sA;					
	
			double _srcAlpha, _dstAlpha, _modifier;

			// Bits 16–23 of paintValue are written to byte 0 of each pixel, bits 8–15 to byte 1
			// and bits 0–7 to byte 2.
			byte _sB = (byte)((paintValue >> 16) & 0xFF);
			byte _sG = (byte)((paintValue >> 8) & 0xFF);
			byte _sR = (byte)((paintValue) & 0xFF);
	
			for(int i = 0; i < maskOffset; i++)
			{		
				if (mBuf[offset + i] == 0)
				{
					continue;
				}
				// Alpha comes from bits 24–31 and is halved for each covered pixel; an alpha below
				// 2 becomes 0 and the pixel is skipped.
				_sA = (byte)((paintValue >> 24) & 0xFF);

				_sA /= 2;

				if (_sA == 0)
				{
					continue;
				}

				// Alpha 255 halves to 127, and with coverage 255, (127·255 + 255) >> 8 = 127, so
				// the weight below is 127/255.
				_sA = (byte)((_sA * mBuf[offset + i] + 0xFF) >> 8);
			    				
				if(_sA == 0xFF)				
			    {
					destBuffer[destOffset+(i * 4)] = _sB;
					destBuffer[destOffset+(i * 4) + 1] = _sG;
					destBuffer[destOffset+(i * 4) + 2] = _sR;
					destBuffer[destOffset+(i * 4) + 3] = _sA;
				}
				else
				
				{				
					_dB = destBuffer[destOffset + (i * 4)];
					_dG = destBuffer[destOffset + (i * 4) + 1];
					_dR = destBuffer[destOffset + (i * 4) + 2];
					_dA = destBuffer[destOffset + (i * 4) + 3];

					_srcAlpha = _sA / 255D;					
	
					if (_dA != 0xFF)
					{
						_dstAlpha = _dA / 255D; 
						_dstAlpha = (_dstAlpha + _srcAlpha) - (_dstAlpha * _srcAlpha);
						_dA = (byte)(_dstAlpha * 255D);
						_srcAlpha = _srcAlpha / _dstAlpha; 
					}

					_modifier = (1D - _srcAlpha);

					_dB = (byte)((_dB * _modifier) + (_sB * _srcAlpha));
					_dG = (byte)((_dG * _modifier) + (_sG * _srcAlpha));
					_dR = (byte)((_dR * _modifier) + (_sR * _srcAlpha));

					destBuffer[destOffset+(i * 4)] = _dB;
					destBuffer[destOffset+(i * 4) + 1] = _dG;
					destBuffer[destOffset+(i * 4) + 2] = _dR;
					destBuffer[destOffset+(i * 4) + 3] = _dA;									
				}
			}
		}

		/// <summary>
		/// Blends into a destination of one byte per pixel from a paint row of 2 bytes per pixel,
		/// value then alpha, so paint pixel i starts at paintOffset + i * 2. The destination byte
		/// carries no alpha, so it is a plain weighted mix.
		/// </summary>
		internal override void RebuildFunction(byte[] destBuffer, int destOffset, int maskOffset, byte[] paintBuffer, int paintOffset, byte[] mBuf, int offset)
		{
			byte _dA, _sA, _dbg;			
	
			double _srcAlpha;			
	

			for(int i = 0; i < maskOffset; i++)
			{								
				if (mBuf[offset + i] == 0)
				{
					continue;
				}
				
				_sA = paintBuffer[paintOffset + (i * 2) + 1];				

				_sA /= 2;

				if (_sA == 0)
				{
					continue;
				}

				_dbg = paintBuffer[paintOffset + (i * 2)];				
				_dA = destBuffer[destOffset + i];	

				// Coverage 255 and paint alpha 200 (halved to 100) give a weight of 25500 / 65025
				// ≈ 0.39 toward the paint value.
				_srcAlpha = mBuf[offset + i] * _sA / 255D / 255D;					
				
				double _modifier = (1D - _srcAlpha);
	
				_dA = (byte)((_dA * _modifier) + (_dbg * _srcAlpha));

				destBuffer[destOffset + i] = _dA;			
			}
		}

		/// <summary>
		/// Solid form of the one-byte blend: bits 8–15 of paintValue are the alpha and bits 0–7 are
		/// the value mixed into each covered destination byte.
		/// </summary>
		internal override void RebuildFunction(byte[] destBuffer, int destOffset, int maskOffset, int paintValue, byte[] mBuf, int offset)
		{
			byte _dA, _dbg;			
	
			double _srcAlpha;			
			
			_dbg = (byte)((paintValue >> 8) & 0xFF);	
	
			for(int i = 0; i < maskOffset; i++)
			{		
				if (mBuf[offset + i] == 0)
				{
					continue;
				}
				
				// The alpha is read and halved afresh for each covered pixel.
				_dbg = (byte)(((paintValue >> 8) & 0xFF) / 2);

				if (_dbg == 0)
				{
					continue;
				}

				_dA = destBuffer[destOffset + i]; 

				_srcAlpha = mBuf[offset + i] * _dbg / 255D / 255D;
				
				double _modifier = (1D - _srcAlpha);
	
				_dA = (byte)((_dA * _modifier) + ((byte)(paintValue & 0xFF) * _srcAlpha));
			
				destBuffer[destOffset + i] = _dA;			
			}
		}

		/// <summary>
		/// Blends 2-byte pixels into 2-byte pixels, with byte 0 the value and byte 1 the alpha at
		/// both ends. Destination alpha accumulates with the same source-over rule as the colour
		/// routines.
		/// </summary>
		internal override void DisposePackage(byte[] destBuffer, int destOffset, int maskOffset, byte[] paintBuffer, int paintOffset, byte[] mBuf, int offset)
		{
			byte _dA, _dbg, _sA, _sbg;			
	
			double _srcAlpha, _dstAlpha, _modifier;			

			for(int i = 0; i < maskOffset; i++)
			{										
				if (mBuf[offset + i] == 0)
				{
					continue;
				}
				
				_sA = paintBuffer[paintOffset + (i * 2) + 1];				

				_sA /= 2;

				if (_sA == 0)
				{
					continue;
				}

				_sbg = paintBuffer[paintOffset + (i * 2)];
				_dbg = destBuffer[destOffset + (i * 2)] ;
				_dA = destBuffer[destOffset + (i * 2) + 1];

				_srcAlpha = mBuf[offset + i] * _sA / 255D / 255D;					
	
				// dA = 128 (≈ 0.502) with weight 0.498 gives result alpha ≈ 0.75, stored as 191,
				// and a value weight of 0.498 / 0.75 ≈ 0.66.
				if (_dA != 0xFF)
				{
					_dstAlpha = _dA / 255D; 
					_dstAlpha = (_dstAlpha + _srcAlpha) - (_dstAlpha * _srcAlpha);
					_dA = (byte)(_dstAlpha * 255D);
					_srcAlpha = _srcAlpha / _dstAlpha; 
				}

				_modifier = (1D - _srcAlpha);
	
				_dbg = (byte)((_dbg * _modifier) + (_sbg * _srcAlpha));

				destBuffer[destOffset + (i * 2)] = _dbg;
				destBuffer[destOffset + (i * 2) + 1] = _dA;			
			}
		}

		/// <summary>
		/// Solid form of the 2-byte blend: the alpha comes from bits 8–15 of paintValue and the
		/// value from bits 0–7, and the destination layout matches the buffer overload.
		/// </summary>
		internal override void DisposePackage(byte[] destBuffer, int destOffset, int maskOffset, int paintValue, byte[] mBuf, int offset)
		{
			byte _dA, _dbg, _sA; 							
	
			double _srcAlpha, _dstAlpha, _modifier;
			
			_sA = (byte)((paintValue >> 8) & 0xFF);						
		
			for(int i = 0; i < maskOffset; i++)
			{								
				if (mBuf[offset + i] == 0)
				{
					continue;
				}
				
				// Read and halved afresh for each covered pixel.
				_sA = (byte)(((paintValue >> 8) & 0xFF) / 2);

				if (_sA == 0)
				{
					continue;
				}

				_dbg = destBuffer[destOffset + (i * 2)];			
				_dA = destBuffer[destOffset + (i * 2) + 1];

				_srcAlpha = mBuf[offset + i] * _sA / 255D / 255D;					
	
				if (_dA != 0xFF)
				{
					_dstAlpha = _dA / 255D; 
					_dstAlpha = (_dstAlpha + _srcAlpha) - (_dstAlpha * _srcAlpha);
					_dA = (byte)(_dstAlpha * 255D);
					_srcAlpha = _srcAlpha / _dstAlpha; 
				}

				_modifier = (1D - _srcAlpha);
	
				_dbg = (byte)((_dbg * _modifier) + ((byte)(paintValue & 0xFF) * _srcAlpha));

				destBuffer[destOffset + (i * 2)] = _dbg;
				destBuffer[destOffset + (i * 2) + 1] = _dA;			
			}
		}

		/// <summary>
		/// Blends 4-byte B, G, R, A paint pixels into a 3-byte B, G, R destination. Paint pixel i
		/// starts at paintOffset + i * 4 but destination pixel i at destOffset + i * 3. With no
		/// destination alpha the weights are just 1 − w and w.
		/// </summary>
		internal override void ClearPath(byte[] destBuffer, int destOffset, int maskOffset, byte[] paintBuffer, int paintOffset, byte[] mBuf, int offset)
		{
			byte _dR, _dG, _dB,  _sA, _sR, _sG, _sB;					
	
			double _srcAlpha, _modifier;
	
			for(int i = 0; i < maskOffset; i++)
			{								
				if (mBuf[offset + i] == 0)
				{
					continue;
				}
				_sA = paintBuffer[paintOffset + (i * 4) + 3];

				_sA /= 2;

				if (_sA == 0)
				{
					continue;
				}
			    
				_sB = paintBuffer[paintOffset + (i * 4)];
				_sG = paintBuffer[paintOffset + (i * 4) + 1];
				_sR = paintBuffer[paintOffset + (i * 4) + 2];

				_dB = destBuffer[destOffset + (i * 3)] ;
				_dG = destBuffer[destOffset + (i * 3) + 1];
				_dR = destBuffer[destOffset + (i * 3) + 2];
				
				_srcAlpha = mBuf[offset + i] * _sA / 255D / 255D;				
				
				_modifier = (1D - _srcAlpha);

				_dR = (byte)((_dR * _modifier) + (_sR * _srcAlpha));
				_dG = (byte)((_dG * _modifier) + (_sG * _srcAlpha));
				_dB = (byte)((_dB * _modifier) + (_sB * _srcAlpha));

				destBuffer[destOffset + (i * 3)] = _dB;
				destBuffer[destOffset + (i * 3) + 1] = _dG;
				destBuffer[destOffset + (i * 3) + 2] = _dR;				
			}
		}

		/// <summary>
		/// Solid colour onto 24-bit BGR; the alpha byte is read and halved afresh for each
		/// covered pixel.
		/// </summary>
		internal override void ClearPath(byte[] destBuffer, int destOffset, int maskOffset, int paintValue, byte[] mBuf, int offset)
		{
			byte _dR, _dG, _dB;						
	
			double _srcAlpha, _modifier;

			// As in the 4-byte solid overload, bits 16–23 go to byte 0 of each destination pixel
			// and bits 0–7 to byte 2.
			byte _sB = (byte)((paintValue >> 16) & 0xFF);
			byte _sG = (byte)((paintValue >> 8) & 0xFF);
			byte _sR = (byte)((paintValue) & 0xFF);
			byte _sA = (byte)((paintValue >> 24) & 0xFF);
	
			for(int i = 0; i < maskOffset; i++)
			{		
				if (mBuf[offset + i] == 0)
				{
					continue;
				}
				_sA = (byte)(((paintValue >> 24) & 0xFF) / 2);

				if (_sA == 0)
				{
					continue;
				}

				_dB = destBuffer[destOffset + (i * 3)];
				_dG = destBuffer[destOffset + (i * 3) + 1];
				_dR = destBuffer[destOffset + (i * 3) + 2];
				
				// Here coverage and halved alpha combine as coverage·alpha / 255², as in the
				// buffer overloads, not through the shift rescale used for 4-byte solid paint.
				_srcAlpha = mBuf[offset + i] * _sA / 255D / 255D;
	
				_modifier = (1D - _srcAlpha);

				_dR = (byte)((_dR * _modifier) + (_sR * _srcAlpha));
				_dG = (byte)((_dG * _modifier) + (_sG * _srcAlpha));
				_dB = (byte)((_dB * _modifier) + (_sB * _srcAlpha));

				destBuffer[destOffset + (i * 3)] = _dB;
				destBuffer[destOffset + (i * 3) + 1] = _dG;
				destBuffer[destOffset + (i * 3) + 2] = _dR;				
			}
		}
	}
}
