/*
 * One path point with x, y and an integer flag, linked through next into a reusable pool.
 */
namespace MivaFen.Render.Uwp
{
	internal class DatabaseToken
	{
		//index flag.
		internal int index;

		//x-coordinate
		internal double m_PointX;

		//y-coordinate
		internal double m_PointY;

		internal DatabaseToken next;

		internal DatabaseToken(double pointX, double pointY, int indexFlag)
		{
			index = indexFlag;
			m_PointX = pointX;
			m_PointY = pointY;
		}
	}
}
