/*
 * Steps the matrix-transformed positions of a horizontal run of N device pixels in fixed point
 * with 8 fractional bits. It keeps one ActivatorProvider per axis, built from a start value, an
 * end value and N.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AddinFactory
	{
		private const int signShift = 8;
		private const int unitLength = 256;
		private ActivatorProvider baseXI;
		private ActivatorProvider baseYI;
		private PdfMatrix ocIh;

		internal AddinFactory(PdfMatrix g_G)
		{
			ocIh = g_G;
		}

		private AddinFactory(PdfMatrix g_G, double BX, double BY, int N) : this(g_G)
		{
			TestPage(BX, BY, N);
		}

		internal PdfMatrix OrderPage
		{
			get { return ocIh; }
		}

		/// <summary>
		/// Maps (x, y) and (x + N, y) through the matrix and scales by 256 with rounding, so 1.5
		/// becomes 384. These values are the start and end of the run on each axis.
		/// </summary>
		internal void TestPage(double x, double y, int N)
		{
			double x1 = x;
			double y1 = y;
			ocIh.TransformPoint(ref x1, ref y1);
			int x0I = (int) (x1*unitLength + 0.5);
			int y0I = (int) (y1*unitLength + 0.5);
			x1 = x + N;
			y1 = y;
			ocIh.TransformPoint(ref x1, ref y1);
			int xdI = (int) (x1*unitLength + 0.5);
			int ydI = (int) (y1*unitLength + 0.5);
			baseXI = new ActivatorProvider(x0I, xdI, N);
			baseYI = new ActivatorProvider(y0I, ydI, N);
		}

		/// <summary>
		/// Restarts each axis from its current value toward the newly mapped point over N steps.
		/// </summary>
		internal void JoinMenu(double x, double y, int N)
		{
			ocIh.TransformPoint(ref x, ref y);
			baseXI = new ActivatorProvider(baseXI.AddMemory, (int) (x*unitLength + 0.5), N);
			baseYI = new ActivatorProvider(baseYI.AddMemory, (int) (y*unitLength + 0.5), N);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public static AddinFactory AddMemory(AddinFactory s0)
		{
			s0.baseXI = ActivatorProvider.ClearDockingPane(s0.baseXI);
			s0.baseYI = ActivatorProvider.ClearDockingPane(s0.baseYI);
			return s0;
		}

		/// <summary>
		/// Reads the current fixed-point x and y without advancing.
		/// </summary>
		internal void ClearDockingPane(ref int i, ref int j)
		{
			i = baseXI.AddMemory;
			j = baseYI.AddMemory;
		}
	}
}
