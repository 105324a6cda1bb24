using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.Collections.Generic;

#region TConvert

namespace SeldaZo
{
	/// <summary>
	/// Converts path in path
	/// </summary>
	internal class StubQueue : IconService
	{
		#region private members
		/// <summary>
		/// Parent session
		/// </summary>
		private MenuStack queryCount;

		/// <summary>
		/// Window available
		/// </summary>
		private double windowAvailable;

		/// <summary>
		/// Wrapper collection
		/// </summary>
		internal List<MemoryEventArgs> wrapperCollection;

		/// <summary>
		/// Coordinate list index
		/// </summary>
		private int dataInstance;

		#endregion

		#region internal constructors

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="addressDisposed">Content flatness</param>
		/// <param name="parentSession">Point factory</param>
		internal StubQueue(double addressDisposed, MenuStack parentSession)
			: base()
		{
			// Points are appended in path order and read back by the cursor in dataInstance, so
			// list order is the flattened path order.
			this.wrapperCollection = new List<MemoryEventArgs>();
			this.windowAvailable = addressDisposed;
			this.queryCount = parentSession;
		}
		#endregion

		#region private methods

		/// <summary>
		/// Converts the specified coordinate into path piece
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="parTypoff">The typoff.</param>
		/// <param name="parPageOffset">The page offset.</param>
		/// <returns></returns>
		private int ListPartition(int addressDisposed, ref double parentSession, ref double urlDisposed)
		{
			// Unpacks one stored point: its two coordinates go out through the ref parameters and
			// the stored operator code is returned.
			parentSession = wrapperCollection[addressDisposed].parentSession;
			urlDisposed = wrapperCollection[addressDisposed].urlDisposed;
			return wrapperCollection[addressDisposed].addressDisposed;
		}

		/// <summary>
		/// Returns the type of the point at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>Type of path piece</returns>
		private int DisconnectBookmark(int addressDisposed)
		{
			return wrapperCollection[addressDisposed].addressDisposed;
		}

		/// <summary>
		/// Returns operation type of specified coordinate.
		/// </summary>
		/// <param name="index">The index.</param>
		private int LoadXmlFile(int addressDisposed)
		{
			// Masks bit 128 of the stored operator code; the remaining bits keep the base
			// operator, so a flag can be tested without disturbing the type.
			return wrapperCollection[addressDisposed].addressDisposed & 128;
		}

		/// <summary>
		/// Clears the points and sets the flatness.
		/// </summary>
		internal void CloseActivity(double addressDisposed)
		{
			// The read cursor in dataInstance is not reset here, so callers rewind it through
			// ResolveClient before reading again.
			this.wrapperCollection.Clear();
			this.windowAvailable = addressDisposed;
		}
		#endregion

		#region internal methods

		/// <summary>
		/// Reads the next point.
		/// </summary>
		internal override int ListPartition(ref double addressDisposed, ref double parentSession)
		{
			// Returns 0 once past the end, so a caller can loop until 0 without checking Count
			// itself.
			if (dataInstance >= wrapperCollection.Count)
			{
				return 0;
			}
			return ListPartition(dataInstance++, ref addressDisposed, ref parentSession);
		}

		/// <summary>
		/// Reads the point before the last one.
		/// </summary>
		internal int IncreaseProcess(ref double addressDisposed, ref double parentSession)
		{
			// Needs at least two points; with fewer it returns 0 and leaves both ref arguments
			// unchanged.
			if (wrapperCollection.Count > 1)
				return ListPartition(wrapperCollection.Count - 2, ref addressDisposed, ref parentSession);
			return 0;
		}

		/// <summary>
		/// Reads the last point.
		/// </summary>
		internal int SelectConnection(ref double addressDisposed, ref double parentSession)
		{
			if (wrapperCollection.Count > 0)
				return ListPartition(wrapperCollection.Count - 1, ref addressDisposed, ref parentSession);
			return 0;
		}

		/// <summary>
		/// Adds point with operator equal to specified type.
		/// </summary>
		/// <param name="parX">Parameter destination x</param>
		/// <param name="parY">Parameter destination y</param>
		/// <param name="type">The type.</param>
		internal void DeleteFile(double addressDisposed, double parentSession, int urlDisposed)
		{
			// Points are made by the factory passed to the constructor, not created here.
			this.wrapperCollection.Add(this.queryCount.SaveStub(addressDisposed, parentSession, urlDisposed));
		}


		/// <summary>
		/// Adds the operator start point.
		/// </summary>
		/// <param name="x">The parameter destination x.</param>
		/// <param name="y">The parameter destination y.</param>
		internal void InsertConfig(double addressDisposed, double parentSession)
		{
			// Code 1 marks a start point; ProcessTemplate uses 2 for a line point.
			this.DeleteFile(addressDisposed, parentSession, 1);
		}

		/// <summary>
		/// Adds the point with operator line to.
		/// </summary>
		/// <param name="x">The parameter destination x.</param>
		/// <param name="y">The parameter destination y.</param>
		internal void ProcessTemplate(double addressDisposed, double parentSession)
		{
			this.DeleteFile(addressDisposed, parentSession, 2);
		}

		internal override void ResolveClient(int addressDisposed)
		{
			// Sets the cursor used by the reading override, so the next read starts from this
			// index.
			dataInstance = addressDisposed;
		}

		private void ListPane(DialogEditor addressDisposed, int parentSession = 0, bool urlDisposed = true)
		{
			double searchPath = 0, queryPath = 0;
			int displayMode;
			int defaultResult = 0;

			// The curve must be initialised before the loop, because each ResolveClient call
			// returns the next flattened point.
			addressDisposed.ReduceBuilder(); //init

			// Loops until the operator returned by the curve tells ToolbarScope.CloseActivity to
			// stop; coordinates and the extra flag bits come back through the refs.
			while (!ToolbarScope.CloseActivity(displayMode = addressDisposed.ResolveClient(
							ref searchPath, ref queryPath, 
							ref defaultResult)))
			{
				if (ToolbarScope.IncreaseProcess(displayMode) && urlDisposed)
				{
					// When the list already holds points, a point the curve reports as a start is
					// stored as a line point (2 plus the flags), so the curve continues the
					// current subpath instead of opening a new one.
					if (wrapperCollection.Count > 0)
						displayMode = 2 | defaultResult;
				}
				this.DeleteFile(searchPath, queryPath,
					displayMode | defaultResult);
			}
		}

		internal void BatchBuildStore()
		{
			if (wrapperCollection.Count > 0)
			{
				// Closes only when the last stored point's type passes the ToolbarScope test, so a
				// repeated close or a close on an empty list adds nothing.
				if (ToolbarScope.DisconnectBookmark(DisconnectBookmark(wrapperCollection.Count - 1)))
				{
					// Code 79 with zero coordinates is the close marker; its coordinates are
					// placeholders.
					DeleteFile(0, 0, 79);
				}
			}
		}

		internal void QuoteBookmark(GraphicPath addressDisposed, PdfMatrix parentSession, bool urlDisposed, IconScope categoryPosition)
		{
			double x1 = 0, y1 = 0;
			double x2, y2, x3, y3, x4, y4;
			// Points and Operators are shared arrays, so reading starts at this path's own
			// offsets; j advances two doubles per point.
			int j = addressDisposed.PointsStart;
			int i = addressDisposed.OperatorsStart;

			while (i < addressDisposed.OperatorsStart + addressDisposed.OperatorsCount)
			{
				switch (addressDisposed.Operators[i])
				{
					case 0: //move to
						x1 = addressDisposed.Points[j++];
						y1 = addressDisposed.Points[j++];
						// Points are transformed as they are read, so the stored list is already
						// in device space.
						parentSession.TransformPoint(ref x1, ref y1);
						InsertConfig(x1, y1);
						break;

					case 1: //line to
						x1 = addressDisposed.Points[j++];
						y1 = addressDisposed.Points[j++];
						parentSession.TransformPoint(ref x1, ref y1);
						ProcessTemplate(x1, y1);
						break;

					case 2: //curve to
						x2 = addressDisposed.Points[j++];
						y2 = addressDisposed.Points[j++];
						x3 = addressDisposed.Points[j++];
						y3 = addressDisposed.Points[j++];
						x4 = addressDisposed.Points[j++];
						y4 = addressDisposed.Points[j++];
						parentSession.TransformPoint(ref x2, ref y2);
						parentSession.TransformPoint(ref x3, ref y3);
						parentSession.TransformPoint(ref x4, ref y4);
						// x1,y1 is the current point, already transformed, so it serves as the
						// curve's first control point.
						DialogEditor activeQueue =
							new DialogEditor(x1, y1, x2, y2, x3, y3, x4, y4, windowAvailable, categoryPosition);

						ListPane(activeQueue);
						// The curve end becomes the current point for the next segment.
						x1 = x4;
						y1 = y4;
						break;

					case 3://curve to v
						x3 = addressDisposed.Points[j++];
						y3 = addressDisposed.Points[j++];
						x4 = addressDisposed.Points[j++];
						y4 = addressDisposed.Points[j++];
						parentSession.TransformPoint(ref x3, ref y3);
						parentSession.TransformPoint(ref x4, ref y4);
						// For "v" the first control point repeats the current point.
						DialogEditor textPane =
							new DialogEditor(x1, y1, x1, y1, x3, y3, x4, y4, windowAvailable, categoryPosition);
						ListPane(textPane);
						x1 = x4;
						y1 = y4;
						break;

					case 4://curve to y
						x2 = addressDisposed.Points[j++];
						y2 = addressDisposed.Points[j++];
						x4 = addressDisposed.Points[j++];
						y4 = addressDisposed.Points[j++];
						parentSession.TransformPoint(ref x2, ref y2);
						parentSession.TransformPoint(ref x4, ref y4);
						// For "y" the second control point repeats the end point.
						DialogEditor messageFlat =
							new DialogEditor(x1, y1, x2, y2, x4, y4, x4, y4, windowAvailable, categoryPosition);
						ListPane(messageFlat);
						x1 = x4;
						y1 = y4;
						break;

					case 5: //close
						BatchBuildStore();
						break;
				}
				i++;
			}

			// Optionally closes an open last subpath even without an explicit close operator.
			if (urlDisposed)
			{
				BatchBuildStore();
			}
		}


		/// <summary>
		/// Same walk as QuoteBookmark but with no matrix: coordinates are stored as given.
		/// </summary>
		internal void FindTextFile(GraphicPath addressDisposed, bool parentSession, IconScope urlDisposed)
		{
			double x1 = 0, y1 = 0;
			double x2, y2, x3, y3, x4, y4;
			int j = addressDisposed.PointsStart;
			int i = addressDisposed.OperatorsStart;

			while (i < addressDisposed.OperatorsStart + addressDisposed.OperatorsCount)
			{
				switch (addressDisposed.Operators[i])
				{
					case 0: //move to
						x1 = addressDisposed.Points[j++];
						y1 = addressDisposed.Points[j++];
						InsertConfig(x1, y1);
						break;

					case 1: //line to
						x1 = addressDisposed.Points[j++];
						y1 = addressDisposed.Points[j++];
						ProcessTemplate(x1, y1);
						break;

					case 2: //curve to
						x2 = addressDisposed.Points[j++];
						y2 = addressDisposed.Points[j++];
						x3 = addressDisposed.Points[j++];
						y3 = addressDisposed.Points[j++];
						x4 = addressDisposed.Points[j++];
						y4 = addressDisposed.Points[j++];
						DialogEditor activeQueue =
							new DialogEditor(x1, y1, x2, y2, x3, y3, x4, y4, windowAvailable, urlDisposed);
						ListPane(activeQueue);
						x1 = x4;
						y1 = y4;
						break;

					case 3://curve to v
						x3 = addressDisposed.Points[j++];
						y3 = addressDisposed.Points[j++];
						x4 = addressDisposed.Points[j++];
						y4 = addressDisposed.Points[j++];

						DialogEditor textPane =
							new DialogEditor(x1, y1, x1, y1, x3, y3, x4, y4, windowAvailable, urlDisposed);
						ListPane(textPane);
						x1 = x4;
						y1 = y4;
						break;

					case 4://curve to y
						x2 = addressDisposed.Points[j++];
						y2 = addressDisposed.Points[j++];
						x4 = addressDisposed.Points[j++];
						y4 = addressDisposed.Points[j++];
						DialogEditor messageFlat =
							new DialogEditor(x1, y1, x2, y2, x4, y4, x4, y4, windowAvailable, urlDisposed);
						ListPane(messageFlat);
						x1 = x4;
						y1 = y4;
						break;

					case 5: //close
						BatchBuildStore();
						break;
				}
				i++;
			}

			if (parentSession)
			{
				BatchBuildStore();
			}
		}
		#endregion
	}
}
#endregion
