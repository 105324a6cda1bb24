/*
 * Colour arithmetic for blend modes that move hue, saturation or luminosity between two colours.
 * Protected double helpers, with channels in 0–1, convert RGB to HSL and back, compute luminosity
 * as 0.30 R + 0.59 G + 0.11 B, shift a colour to a target luminosity and pull out-of-range results
 * back, and measure saturation as max − min. The static byte routines transfer luminosity or
 * saturation in 16.16 fixed point, using weights 77, 151 and 28, which sum to 256.
 */
using System;
using System.Drawing.Drawing2D;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class EmulatorToken : StreamTree
	{					
		public EmulatorToken() : base() {}

		protected void CloseProject(double r, double g, double b, out double h, out double s, out double l)
		{
			// Here _min holds the largest component and _max the smallest; lightness is their
			// mean, and a grey input returns hue and saturation 0.
			double _max = Math.Min(r, Math.Min(g, b));
			double _min = Math.Max(r, Math.Max(g, b));

			h = 0;
			l = (_min + _max) / 2D;

			if(_min == _max)
			{
				h = 0;
				s = 0;
				return;
			}

			double _dx = _min - _max;

			if (l <= 0.5)
			{
				s = _dx / (_min + _max);
			}
			else
			{
				s = _dx / (2D - _min - _max);
			}

			// The hue tests are separate ifs, so when two components tie for largest the later
			// test wins. Pure blue (0, 0, 1) gives 60·(0 + 4) = 240°, returned as 240/360 ≈ 0.667.
			if (_min == r)
			{
				h = (60 * (((g - b) / _dx) % 6));
			}
			if (_min == g)
			{
				h = (60 * (((b - r) / _dx) + 2D));
			}
			if (_min == b)
			{
				h = (60 * (((r - g) / _dx) + 4D));
			}

			if (h < 0)
			{
				h = h + 360D;
			}
			
			h = h / 360D;
		}

		/// <summary>
		/// HSL to RGB with rounding to bytes. For example, h 0, s 1, l 0.5 gives q = 1 and p = 0,
		/// and so red 255, green 0, blue 0.
		/// </summary>
		protected void FormatNetwork(double h, double s, double l, out byte r, out byte g, out byte b)
		{            
			if (s == 0)
			{
				r = g = b = (byte)(l * 255.0 + 0.5);
			}
			else
			{

				double _q = l < 0.5 ? l * (1.0 + s) : l + s - l * s; 
				double _p = 2.0 * l - _q;

				r = (byte)(AttachStream(_p, _q,  h + (1.0 / 3.0)) * 255.0 + 0.5); 
				g = (byte)(AttachStream(_p, _q, h) * 255.0 + 0.5); 
				b = (byte)(AttachStream(_p, _q, h - (1.0 / 3.0)) * 255.0 + 0.5); 
			}
		}

		/// <summary>
		/// t is wrapped once into 0–1; the channel then ramps from p to q, holds q, and ramps back
		/// to p over the sixths of the hue circle.
		/// </summary>
		private double AttachStream(double p, double q, double t)
		{

			if (t < 0) 
				t += 1.0;
			if (t > 1) 
				t -= 1.0;
			if (t < 1.0 / 6.0) 
				return p + (q - p) * 6.0 * t;
			if (t < 1.0 / 2.0) 
				return q; 
			if (t < 2.0 / 3.0) 
				return p + ((q - p) * (2.0 / 3.0 - t) * 6.0); 
			return p;
		}

		protected double EditOptions(double r, double g, double b)
		{
			return 0.30 * r + 0.59 * g + 0.11 * b;			
		}

		/// <summary>
		/// Scales each component's distance from the luminosity so the colour fits in 0–1; if both
		/// ends are out, only the below-zero branch runs. For example, (1.2, 0.6, 0.6) has
		/// luminosity 0.78 and becomes (1.0, ≈ 0.686, ≈ 0.686).
		/// </summary>
		protected void JoinPage(double r, double g, double b, out double cr, out double cg, out double cb)
		{
			double _lum = EditOptions(r, g, b);
			double _min = Math.Min(r, Math.Min(g, b));
			double _max = Math.Max(r, Math.Max(g, b));

			cr = r;
			cg = g;
			cb = b;

			if (_min < 0.0)
			{
				cr = _lum + ((r - _lum) * _lum) / (_lum - _min);
				cg = _lum + ((g - _lum) * _lum) / (_lum - _min);
				cb = _lum + ((b - _lum) * _lum) / (_lum - _min);
			}
			else if (_max > 1.0)
			{
				cr = _lum + ((r - _lum) * (1.0 - _lum)) / (_max - _lum);
				cg = _lum + ((g - _lum) * (1.0 - _lum)) / (_max - _lum);
				cb = _lum + ((b - _lum) * (1.0 - _lum)) / (_max - _lum);
			}
		}

		protected void QuotePage(double r, double g, double b, double lum, out double cr, out double cg, out double cb)
		{			
			double _d = lum - EditOptions(r, g, b);

			r += _d;
			g += _d;
			b += _d;

			JoinPage(r, g, b, out cr, out cg, out cb);
		}

		protected double TestStream(double cr, double cg, double cb)
		{
			double _min = Math.Min(cr, Math.Min(cg, cb));
			double _max = Math.Max(cr, Math.Max(cg, cb));

			return _max - _min;				
		}

		/// <summary>
		/// Hue comes from the second colour, and saturation and lightness from the first.
		/// </summary>
		protected void RegisterDialog(byte r1, byte g1, byte b1, byte r2, byte g2, byte b2, out byte r3, out byte g3, out byte b3)
		{
			double _h1, _s1, _l1;
			CloseProject(r1 / 255D, g1 / 255D, b1 / 255D, out _h1, out _s1, out _l1);

			double _h2, _s2, _l2;
			CloseProject(r2 / 255D, g2 / 255D, b2 / 255D, out _h2, out _s2, out _l2);			

			FormatNetwork(_h2, _s1, _l1, out r3, out g3, out b3);			
		}

		/// <summary>
		/// The colours are swapped, so the second colour keeps its chroma and takes the first
		/// colour's luminosity.
		/// </summary>
		internal static void ClearDirectory(byte r1, byte g1, byte b1, byte r2, byte g2, byte b2, out byte r3, out byte g3, out byte b3)
        {
			DisconnectImage(r2, g2, b2, r1, g1, b1, out r3, out g3, out b3);            
        }

		internal static void DisconnectImage(byte r1, byte g1, byte b1, byte r2, byte g2, byte b2, out byte r3, out byte g3, out byte b3)
        {
            int _delta, _lum, _min, _max, _scale, _r, _g, _b;
            
            // Adding 128 before the shift rounds the luminosity difference. Adding that difference
            // to the first colour gives it the second colour's luminosity.
            _delta = ((r2 - r1) * 77 + (g2 - g1) * 151 + (b2 - b1) * 28 + 128) >> 8;
            
            _r = r1 + _delta;
            _g = g1 + _delta;
            _b = b1 + _delta;

            // Each sum lies in −255..510, where bit 8 is set exactly when the value is outside
            // 0–255. The rescale pins the extreme component to 255 or 0; its divisor is positive
            // because that component lies beyond the luminosity. For example, red with white gives
            // delta 178, sums (433, 178, 178), scale 0, and white out.
            if (((_r | _g | _b) & 0x100) != 0)
            {
                _lum = ((r2 * 77) + (g2 * 151) + (b2 * 28) + 128) >> 8;
                                
                if (_delta > 0)
                {
                    _max = Math.Max(_r, Math.Max(_g, _b));
                    _scale = ((255 - _lum) << 16) / (_max - _lum);
                }
                else
                {
                    _min = Math.Min(_r, Math.Min(_g, _b));
                    _scale = (_lum << 16) / (_lum - _min);
                }

                // + binds tighter than >>, so 0x8000 is added before the shift and the 16.16
                // product rounds to nearest.
                _r = _lum + (((_r - _lum) * _scale) + 0x8000 >> 16);
                _g = _lum + (((_g - _lum) * _scale) + 0x8000 >> 16);
                _b = _lum + (((_b - _lum) * _scale) + 0x8000 >> 16);                
            }            

            if (_r > 255)
            {
                _r = 255;
            }

            r3 = (byte)_r;

            if (_g > 255)
            {
                _g = 255;
            }

            g3 = (byte)_g;

            if (_b > 255)
            {
                _b = 255;
            }            

            b3 = (byte)_b;
        }

        /// <summary>
        /// Gives the first colour the saturation of the second while keeping its luminosity. A grey
        /// first colour returns its green value in all three channels, which also avoids a zero
        /// divisor.
        /// </summary>
        internal static void AttachBuilder(byte r1, byte g1, byte b1, byte r2, byte g2, byte b2, out byte r3, out byte g3, out byte b3)
        {
            int _min, _max, _dmax, _scale, _scaleMin, _scaleMax, _r, _g, _b;

            _min = Math.Min(r1, Math.Min(g1, b1));
            _max = Math.Max(r1, Math.Max(g1, b1));

            if (_min == _max)
            {
                r3 = g3 = b3 = g1;
            }
            else
            {
                int _minBgr = Math.Min(r2, Math.Min(g2, b2));
                int _maxBgr = Math.Max(r2, Math.Max(g2, b2));
                // Saturation ratio in 16.16 fixed point; for example, saturations 255 and 100 give
                // (255 << 16) / 100 = 167116, about 2.55.
                _scale = ((_maxBgr - _minBgr) << 16) / (_max - _min);

                _dmax = r1 * 77 + g1 * 151 + b1 * 28 + 128  >> 8;
                
                _r = _dmax + (((r1 - _dmax) * _scale) + 0x8000 >> 16);
                _g = _dmax + (((g1 - _dmax) * _scale) + 0x8000 >> 16);
                _b = _dmax + (((b1 - _dmax) * _scale) + 0x8000 >> 16);

                // If a component leaves range, the scale is cut so the lowest lands at 0 or the
                // highest at 255, whichever limit is smaller. Both divisors are positive because
                // the offending component lies beyond the luminosity.
                if (((_r | _g | _b) & 0x100) != 0)
                {
                    int _dminR = Math.Min(_r, Math.Min(_g, _b));
                    int _dmaxR = Math.Max(_r, Math.Max(_g, _b));

                    if (_dminR < 0)
                    {
                        _scaleMin = (_dmax << 16) / (_dmax - _dminR);
                    }
                    else
                    {
                        _scaleMin = 0x10000;
                    }

                    if (_dmaxR > 255)
                    {
                        _scaleMax = ((0xFF - _dmax) << 16) / (_dmaxR - _dmax);
                    }
                    else
                    {
                        _scaleMax = 0x10000;
                    }

                    _scale = Math.Min(_scaleMin, _scaleMax);

                    _r = _dmax + (((_r - _dmax) * _scale) + 0x8000 >> 16);
                    _g = _dmax + (((_g - _dmax) * _scale) + 0x8000 >> 16);
                    _b = _dmax + (((_b - _dmax) * _scale) + 0x8000 >> 16);
                }

                if (_r > 0xFF)
                {
                    _r = 0xFF;                    
                }

                r3 = (byte)_r;

                if (_g > 0xFF)
                {
                    _g = 0xFF;                    
                }

                g3 = (byte)_g;

                if (_b > 0xFF)
                {
                    _b = 0xFF;
                }

                b3 = (byte)_b;
            }
        }
	}
}
