/*
 * Maps a horizontal span of destination pixels through a matrix into source positions in
 * 1/256-pixel fixed point. ResolveDialog sets up both ends of the span. A renderer then reads the
 * current position with ShowForm and advances it with TestToolbar once per pixel.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	class DiskStream
	{
		const int _norm = 8;
		const int _imul = 256;

		PdfMatrix _mat;

		ConditionSettings _x;
		ConditionSettings _y;

		internal DiskStream(PdfMatrix matrix)
		{
			_mat = matrix;
		}

		private DiskStream(PdfMatrix matrix, double x, double y, int count):
			this(matrix)
		{
			ResolveDialog(x, y, count);
		}

		internal PdfMatrix OpenMenuItem
		{
			get
			{
				return _mat;
			}
		}

		internal void ResolveDialog(double x, double y, int count)
		{
			double x0 = x;
			double y0 = y;

			_mat.TransformPoint(ref x0, ref y0);

			// Scales by 256 and adds 0.5 before truncating, so 10.25 becomes 2624.
			int posx0 = (int) (x0*_imul + 0.5);
			int posy0 = (int) (y0*_imul + 0.5);
			
			double x1 = x + count;
			double y1 = y;
			
			_mat.TransformPoint(ref x1, ref y1);

			int posx1 = (int) (x1*_imul + 0.5);
			int posy1 = (int) (y1*_imul + 0.5);

			_x = new ConditionSettings(posx0, posx1, count);
			_y = new ConditionSettings(posy0, posy1, count);		
		}

		internal void SelectImage(double x, double y, int count)
		{
			_mat.TransformPoint(ref x, ref y);

			// Keeps the current positions as the new starting values and re-aims the span end at
			// the newly transformed point.
			_x = new ConditionSettings(_x.TestToolbar, (int) (x*_imul + 0.5), count);
			_y = new ConditionSettings(_y.TestToolbar, (int) (y*_imul + 0.5), count);
		}

		static public DiskStream TestToolbar(DiskStream stream)
		{
			stream._x = ConditionSettings.ShowForm(stream._x);
			stream._y = ConditionSettings.ShowForm(stream._y);

			return stream;
		}

		internal void ShowForm(ref int x, ref int y)
		{
			x = _x.TestToolbar;
			y = _y.TestToolbar;
		}
	}
}
