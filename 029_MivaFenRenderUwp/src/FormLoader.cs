/*
 * Keeps a reusable chain of DatabaseToken points behind a zero sentinel head: OrderPane overwrites
 * the node after the cursor or appends one, SetPoint rewinds to reuse nodes, ResetPoint drops the
 * chain.
 */
namespace MivaFen.Render.Uwp
{
	internal class FormLoader
	{
		DatabaseToken m_FirstPoint;

		DatabaseToken m_Point;

		internal FormLoader()
		{
			ResetPoint();
		}

		internal DatabaseToken OrderPane(double pointX, double pointY, int index)
		{
			DatabaseToken point = m_Point.next;

			if (point == null)
			{
				point = new DatabaseToken(pointX, pointY, index);
				m_Point.next = point;
			}
			else
			{
				point.m_PointX = pointX;
				point.m_PointY = pointY;
				point.index = index;
			}

			m_Point = m_Point.next;
			return point;
		}

		internal void SetPoint()
		{
			m_Point = m_FirstPoint;
		}

		internal void ResetPoint()
		{
			m_FirstPoint = m_Point = new DatabaseToken(0, 0, 0);
		}
	}
}
