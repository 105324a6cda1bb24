namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Pool of bezier point records, reused by the same cursor scheme as FormLoader.
	/// </summary>
	internal class AddinQueue
	{
		//first bezier point
		FileStream m_Bezier;

		//current bezier point
		FileStream m_Point;

		internal AddinQueue()
		{
			ResetPoint();
		}

		//This method adds a bezier point to the list and returns it.
		internal FileStream OrderPane(double x1, double y1, int operatorFlag)
		{
			// Reuses the record after the cursor when one exists, else appends a new one.
			FileStream point = m_Point.nextPath;

			if (point == null)
			{
				point = new FileStream(x1, y1, operatorFlag);
				m_Point.nextPath = point;
			}
			else
			{
				point.x1 = x1;
				point.y1 = y1;
				point.operatorFlag = operatorFlag;
			}

			m_Point = m_Point.nextPath;

			return point;
		}

		/// <summary>
		/// Rewinds to the head so later calls overwrite records already handed out.
		/// </summary>
		internal void SetPoint()
		{
			m_Point = m_Bezier;
		}

		//Initialize all bezier points
		internal void ResetPoint()
		{
			// The head is a placeholder record that is never returned; the first real point is its
			// successor.
			m_Bezier = m_Point = new FileStream(0, 0, 0);
		}
	}
}
