/*
 * Supplies resampling kernels as lazily created shared instances, each pairing an integer support
 * with a QueueSet that wraps a kernel function of distance. The functions expect a non-negative
 * distance and return zero at or beyond their cutoff. Each instance is built on the first read of
 * its property, and that same object is returned afterward.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	class MenuService
	{
		static MenuService triangle = null;
		static MenuService box = null;
		static MenuService hermite = null;
		static MenuService lanczos2 = null;
		static MenuService lanczos3 = null;
		static MenuService mitchell = null;
		/// <summary>
		/// Equals the function's cutoff, except for Box, which keeps 1 although its function is
		/// zero from 0.5.
		/// </summary>
		int support;
		QueueSet filter;

		internal MenuService(int support, QueueSet filter)
		{
			this.support = support;
			this.filter = filter;
		}

		internal int Support
		{
			get { return support; }
			set { support = value; }
		}

		internal QueueSet Filter
		{
			get { return filter; }
			set { filter = value; }
		}

		internal static MenuService Triangle
		{
			get
			{
				if (triangle == null)
					triangle = new MenuService(1, new QueueSet(TriangleFilter));
				return triangle;
			}
		}

		internal static MenuService Box
		{
			get
			{
				if (box == null)
					box = new MenuService(1, new QueueSet(BoxFilter));
				return box;
			}
		}

		internal static MenuService Hermite
		{
			get
			{
				if (hermite == null)
					hermite = new MenuService(1, new QueueSet(HermiteFilter));
				return hermite;
			}
		}

		internal static MenuService Lanczos2
		{
			get
			{
				if (lanczos2 == null)
					lanczos2 = new MenuService(2, new QueueSet(Lanczos2Filter));
				return lanczos2;
			}
		}

		internal static MenuService Lanczos3
		{
			get
			{
				if (lanczos3 == null)
					lanczos3 = new MenuService(3, new QueueSet(Lanczos3Filter));
				return lanczos3;
			}
		}

		internal static MenuService Mitchell
		{
			get
			{
				if (mitchell == null)
					mitchell = new MenuService(2, new QueueSet(MitchellFilter));
				return mitchell;
			}
		}

		private static double TriangleFilter(double x)
		{
			if (x >= 1.0)
				return 0.0;
			return 1.0 - x;
		}

		private static double BoxFilter(double x)
		{
			if (x >= 0.5)
				return 0.0;
			return 1.0;
		}

		/// <summary>
		/// Cubic 2x³ - 3x² + 1: it is 1 at 0, 0.5 at 0.5, and 0 at 1, with zero slope at both ends.
		/// </summary>
		private static double HermiteFilter(double x)
		{
			if (x >= 1.0)
				return 0.0;
			return 1.0 + (2.0 * x - 3.0) * x * x;
		}

		/// <summary>
		/// Windowed sinc: sin(πx)/(πx) times sin(πx/2)/(πx/2), cut off at 2.
		/// </summary>
		private static double Lanczos2Filter(double x)
		{
			if (x >= 2.0)
				return 0.0;
			return Math.Sin(Math.PI * x) * Math.Sin(Math.PI * x / 2.0) / (Math.PI * x) / (Math.PI * x / 2.0);
		}

		private static double Lanczos3Filter(double x)
		{
			if (x >= 3.0)
				return 0.0;
			return Math.Sin(Math.PI * x) * Math.Sin(Math.PI * x / 3.0) / (Math.PI * x) / (Math.PI * x / 3.0);
		}

		/// <summary>
		/// Mitchell–Netravali cubic with B = C = 1/3: 16/18 at 0, 1/18 at 1 from both pieces, and 0
		/// at 2.
		/// </summary>
		private static double MitchellFilter(double x)
		{
			if (x >= 2.0)
				return 0.0;
			if (x >= 1.0)
				return (32.0 + x * (-60.0 + x * (36.0 - 7.0 * x))) / 18.0;
			return (16.0 + x * x * (-36.0 + 21.0 * x)) / 18.0;
		}
	}
}
