/*
 * Turns the collected polyline into dashes. RemoveOptions builds an array of alternating dash and
 * gap lengths, CloseDialog sets the starting phase, and ExtractToolbox adds vertices to
 * sourceVertices. Each vertex call resets status to Initial, so the next EditForm finalizes the
 * vertex list and trims it by shorten. EditForm then returns one point per call: 1 for a move, 2
 * for a line, and 0 at the end.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TreeNodeQueue : DatabaseTree
	{
		/// <summary>
		/// Holds at most 16 dash and gap pairs; any pair beyond that is ignored.
		/// </summary>
		private const int MaxDashes = 32;
		private double[] dashes;
		private double totalDashLength;
		private uint dashCount;
		private double dashStart;
		private double shorten;
		private double currentDashStart;
		private uint currentDash;
		private double currentRest;
		private MenuAttribute vertex1;
		private MenuAttribute vertex2;
		private DockingPaneEventArgs sourceVertices;
		private int closed;
		private Status status;
		private int sourceVertex;
		internal TreeNodeQueue()
			: base()
		{
			dashes = new double[MaxDashes];
			sourceVertices = new DockingPaneEventArgs();
			status = Status.Initial;
			shorten = 0.0;
		}
		internal void AttachServer()
		{
			totalDashLength = 0.0;
			dashCount = 0u;
			currentDashStart = 0.0;
			currentDash = 0u;
		}
		internal void RemoveOptions(double dashLength, double gapLength)
		{
			if (dashCount < TreeNodeQueue.MaxDashes)
			{
				totalDashLength += dashLength + gapLength;
				dashes[dashCount++] = dashLength;
				dashes[dashCount++] = gapLength;
			}
		}
		internal void CloseDialog(double start)
		{
			dashStart = start;
			ExtractMenuItem(System.Math.Abs(start));
		}
		/// <summary>
		/// Walks the dash array to find where a phase offset falls, wrapping at the end. Example:
		/// with dashes 4 and 2 and a start of 5, currentDash becomes 1 and currentDashStart becomes
		/// 1, one unit into the gap.
		/// </summary>
		internal void ExtractMenuItem(double start)
		{
			currentDash = 0u;
			currentDashStart = 0.0;
			while (start > 0.0)
			{
				if (start > dashes[currentDash])
				{
					start -= dashes[currentDash];
					currentDash++;
					currentDashStart = 0.0;
					if (currentDash >= dashCount)
					{
						currentDash = 0u;
					}
					continue;
				}
				currentDashStart = start;
				start = 0.0;
			}
		}

		internal override void SplitBookmark()
		{
			status = Status.Initial;
			sourceVertices.handlerDisposed.Clear();
			closed = 0;
		}
		internal override void ExtractToolbox(double x, double y, Int32 command)
		{
			status = Status.Initial;
			if (NetworkScope.Find(command))
			{
				sourceVertices.EditActivator(new MenuAttribute(x, y));
				return;
			}
			if (NetworkScope.ShowDialog(command))
			{
				sourceVertices.FormatMethod(new MenuAttribute(x, y));
				return;
			}
			closed = NetworkScope.ExtractToolbox(command);
		}
		internal override void TestPane(Int32 pathId)
		{
			if (status == Status.Initial)
			{
				sourceVertices.ExitConfig(closed != 0);
				NavigateTemplate(sourceVertices, shorten, closed);
			}
			status = Status.Ready;
			sourceVertex = 0;
		}
		/// <summary>
		/// Cuts length off the end of the polyline, treating each vertex's nextGenerator as the
		/// length of its outgoing segment. Whole last segments are dropped while they fit, then the
		/// new last vertex is pulled back. Example: a last segment of 10 with 3 left to cut places
		/// the vertex 0.7 of the way along.
		/// </summary>
		internal void NavigateTemplate(DockingPaneEventArgs vertices, double length, int isClosed = 0)
		{
			if (length > 0.0)
			{
				if (vertices.handlerDisposed.Count > 1)
				{
					double distance;
					int index = (vertices.handlerDisposed.Count - 2);
					for (; index > 0; index--)
					{
						distance = vertices.handlerDisposed[index].nextGenerator;
						if (distance > length)
						{
							break;
						}
						vertices.handlerDisposed.RemoveAt(vertices.handlerDisposed.Count - 1);
						length -= distance;
					}
					if (vertices.handlerDisposed.Count < 2)
					{
						vertices.handlerDisposed.Clear();
						return;
					}
					index = vertices.handlerDisposed.Count - 1;
					MenuAttribute previous = vertices.handlerDisposed[index - 1], last = vertices.handlerDisposed[index];
					distance = (previous.nextGenerator - length) / previous.nextGenerator;
					double x = previous.logID + (last.logID - previous.logID) * distance, y = previous.variable + (last.variable - previous.variable) * distance;
					last.logID = x; last.variable = y;
					if (!previous.ExtractRegistry(last))
					{
						vertices.handlerDisposed.RemoveAt(vertices.handlerDisposed.Count - 1);
					}
					vertices.ExitConfig(isClosed != 0);
				}
			}
		}
		internal override Int32 EditForm(ref double x, ref double y)
		{
			int command = 1;
			while (!NetworkScope.EditSymbol(command))
			{
				switch (status)
				{
				case Status.Initial:
				case Status.Ready:
					if (status == Status.Initial)
					{
						TestPane(0);
					}
					// Nothing is drawn without at least one dash pair and two vertices.
					if (dashCount < 2u || sourceVertices.handlerDisposed.Count < 2)
					{
						command = 0;
						continue;
					}
					status = Status.Polyline;
					sourceVertex = 1;
					vertex1 = sourceVertices.handlerDisposed[0];
					vertex2 = sourceVertices.handlerDisposed[1];
					currentRest = vertex1.nextGenerator;
					x = vertex1.logID;
					y = vertex1.variable;
					// A negative dashStart does not restart the phase here, so the phase carries
					// over from earlier output.
					if (dashStart >= 0.0)
					{
						ExtractMenuItem(dashStart);
					}
					return 1;
				case Status.Polyline:
					double dashRest = dashes[currentDash] - currentDashStart;
					// Even entries in the dash array are dashes and odd entries are gaps. A point
					// that ends a gap is therefore a move, and a point that ends a dash is a line.
					int result = (currentDash & 1u) != 0u ? 1 : 2;
					// Example with segment (0,0) to (10,0), dashes 4 and 2, and phase 0: the first
					// call ends the dash at x 4 and returns 2. The next ends the gap at x 6 and
					// returns 1. The third reaches the vertex at x 10 with 4 of the next dash
					// used.
					if (currentRest > dashRest)
					{
						currentRest -= dashRest;
						currentDash++;
						if (currentDash >= dashCount)
						{
							currentDash = 0u;
						}
						currentDashStart = 0.0;
						x = vertex2.logID - (vertex2.logID - vertex1.logID) * currentRest / vertex1.nextGenerator;
						y = vertex2.variable - (vertex2.variable - vertex1.variable) * currentRest / vertex1.nextGenerator;
					}
					else
					{
						currentDashStart += currentRest;
						x = vertex2.logID;
						y = vertex2.variable;
						sourceVertex++;
						vertex1 = vertex2;
						currentRest = vertex1.nextGenerator;
						// A closed path also visits index Count, which wraps to vertex 0 to draw
						// the closing segment.
						if (closed != 0)
						{
							if (sourceVertex > sourceVertices.handlerDisposed.Count)
							{
								status = Status.Stop;
							}
							else
							{
								vertex2 = sourceVertices.handlerDisposed[sourceVertex >= sourceVertices.handlerDisposed.Count ? 0 : sourceVertex];
							}
						}
						else
						{
							if (sourceVertex >= sourceVertices.handlerDisposed.Count)
							{
								status = Status.Stop;
							}
							else
							{
								vertex2 = sourceVertices.handlerDisposed[sourceVertex];
							}
						}
					}
					return result;
				case Status.Stop:
					command = 0;
					continue;
				}
			}
			return 0;
		}
		enum Status
		{
			Initial,
			Ready,
			Polyline,
			Stop
		}
	}
}
