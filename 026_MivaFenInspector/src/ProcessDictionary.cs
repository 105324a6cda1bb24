namespace MivaFen.Inspector
{
	/// <summary>
	/// Tag of a node in the property tree: a group node carries the whole array of entries, an entry
	/// node the single entry it shows, so code reading node tags can tell the two apart. Selecting
	/// the row shows the points over the page (a marker each, the array joined as an outline).
	/// </summary>
	internal class ProcessDictionary : ConditionStream
	{
		private readonly object lineAvailable;

		internal ProcessDictionary(ActionList lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}

		internal ProcessDictionary(ActionList[] lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}

		private ActionList[] Points
		{
			get
			{
				// A close-subpath item has no points: its row draws nothing.
				ActionList one = lineAvailable as ActionList;
				return one != null ? new ActionList[] { one } : (lineAvailable as ActionList[] ?? new ActionList[0]);
			}
		}

		internal override void SaveLine(System.Drawing.Graphics lineAvailable, System.Drawing.Point managerInitialized, int activeMessage)
		{
			ActionList[] points = Points;
			System.Drawing.PointF[] placed = new System.Drawing.PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				placed[i] = Place(points[i].SaveLine, points[i].RebuildAddin, managerInitialized, activeMessage);
				lineAvailable.DrawRectangle(System.Drawing.Pens.Red, placed[i].X - 2, placed[i].Y - 2, 4, 4);
			}

			if (placed.Length > 1)
			{
				lineAvailable.DrawPolygon(System.Drawing.Pens.Red, placed);
			}
		}

		/// <summary>
		/// The point under the pointer (within its marker), or null.
		/// </summary>
		internal override string RebuildAddin(System.Drawing.Point lineAvailable, System.Drawing.Point managerInitialized, PaneInvoker activeMessage, int lastPropStore)
		{
			ActionList[] points = Points;
			for (int i = 0; i < points.Length; i++)
			{
				System.Drawing.PointF placed = Place(points[i].SaveLine, points[i].RebuildAddin, managerInitialized, lastPropStore);
				if (System.Math.Abs(placed.X - lineAvailable.X) <= 2 && System.Math.Abs(placed.Y - lineAvailable.Y) <= 2)
				{
					return points[i].ToString();
				}
			}

			return null;
		}
	}
}
