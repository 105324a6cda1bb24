/*
 * Bit tests for the point tags stored by the outline code: the low four bits (Type mask 0x0F) hold
 * a code, and 0x10, 0x20 and 0x40 are flags. Every method first clears 0x80, so CloseFigure never
 * affects a result.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class Stub
	{
		internal const int Line = 0;
		internal const int Bezier = 0x01;
		internal const int Close = 0x02;
		internal const int Move = 0x03;
		internal const int SmoothBezier = 0x04;
		internal const int End = 0x0F;
		internal const int Type = 0x0F;
		internal const int None = 0;
		internal const int Direction = 0x10;
		internal const int Start = 0x20;
		internal const int Closed = 0x40;
		internal const int CloseFigure = 0x80;
		internal const int PointsTypesMask = 0xF0;

		/// <summary>
		/// True for 1 through 14 after clearing 0x80; flag bits are not masked off, so 0x21 and
		/// 0x4F are false.
		/// </summary>
		internal static bool IsLine(int x)
		{
			x = (x & ~CloseFigure);
			return ((x >= Bezier) && (x < End));
		}

		internal static bool IsBezier(int x)
		{
			x = (x & ~CloseFigure);
			return ((x >= Close) && (x < End));
		}

		/// <summary>
		/// IsMove is true only for 0 and IsClose only for 1, each compared against the whole value.
		/// </summary>
		internal static bool IsMove(int x)
		{
			x = (x & ~CloseFigure);
			return (x == Line);
		}

		internal static bool IsClose(int x)
		{
			x = (x & ~CloseFigure);
			return (x == Bezier);
		}

		internal static bool IsBeginSmoothBezier(int x)
		{
			x = (x & ~CloseFigure);
			return (x == Close);
		}

		internal static bool IsCurve(int x)
		{
			x = (x & ~CloseFigure);
			return (x == Move) || (x == SmoothBezier);
		}

		internal static bool IsCurveStart(int x)
		{
			x = (x & ~CloseFigure);
			return (x == Move);
		}

		internal static bool IsEndSmoothBezier(int x)
		{
			x = (x & ~CloseFigure);
			return (x == SmoothBezier);
		}

		internal static bool IsEnd(int x)
		{
			x = (x & ~CloseFigure);
			return ((x & Type) == End);
		}

		/// <summary>
		/// Ignores 0x10 and 0x20: 0x6F clears 0x20 to give 0x4F, which equals Closed | End, so the
		/// result is true.
		/// </summary>
		internal static bool IsClosedEnd(int x)
		{
			x = (x & ~CloseFigure);
			return ((x & ~(Direction | Start)) == (Closed | End));
		}

		/// <summary>
		/// True for 0, for 1, or for any value whose low four bits are 15.
		/// </summary>
		internal static bool IsBoundary(int x)
		{
			x = (x & ~CloseFigure);
			return IsMove(x) || IsClose(x) || IsEnd(x);
		}

		internal static bool HasStart(int x)
		{
			x = (x & ~CloseFigure);
			return (x & Start) != 0;
		}

		internal static bool HasDirection(int x)
		{
			x = (x & ~CloseFigure);
			return (x & Direction) != 0;
		}

		internal static bool HasDirectionOrStart(int x)
		{
			x = (x & ~CloseFigure);
			return (x & (Direction | Start)) != 0;
		}

		internal static bool IsClosed(int x)
		{
			x = (x & ~CloseFigure);
			return (x & Closed) != 0;
		}

		internal static int GetClosed(int x)
		{
			x &= ~CloseFigure;
			return x & Closed;
		}

		internal static int GetPathPointType(int x)
		{
			x &= ~CloseFigure;
			return x & ~(Direction | Start);
		}

		internal static int GetPathDirectionAndStart(int x)
		{
			x &= ~CloseFigure;
			return x & (Direction | Start);
		}

		/// <summary>
		/// Drops the 0x10 and 0x20 bits of x, keeps the rest and ORs in y: 0x31 with y = 0x10 gives
		/// 0x11.
		/// </summary>
		internal static int ChangePathPointType(int x, int y)
		{
			x &= ~CloseFigure;
			return GetPathPointType(x) | y;
		}
	}
}
