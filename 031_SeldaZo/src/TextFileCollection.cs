/*
 * Cuts a polyline into dashes. ResolvePath collects vertices in an EmulatorToken: code 1 goes to
 * CloseAssistant, codes 2 to 14 go to EnableMenuItem, and any other code stores its 64 bit as the
 * closed flag. RemoveSolution finishes the vertex list once and trims its end by shorten. Repeated
 * AttachPartition calls then walk the segments against the dash pattern. They return 1 for the
 * first point, DomainInfo.filterID or keywordsDisposed where a dash or gap entry ends or a segment
 * ends, and 0 when the walk is finished.
 */
namespace SeldaZo
{
	internal class TextFileCollection : TeltanexToken
	{
		private enum DashStatus
		{
			Initial,
			Ready,
			Polyline,
			Stop
		}

		private const int MaxDashes = 32;

		private double[] dashes;

		private double totalDashLength;

		private uint numDashes;

		private double dashStart;

		private double shorten;

		private double currDashStart;

		private uint currDash;

		private double currRest;

		private ProjectSerializer vertex1;

		private ProjectSerializer vertex2;

		private EmulatorToken sourceVertices;

		private int closed;

		private DashStatus status;

		private int sourceVertex;

		internal TextFileCollection()
		{
			dashes = new double[MaxDashes];
			sourceVertices = new EmulatorToken();
			status = DashStatus.Initial;
			shorten = 0.0;
		}

		internal void SelectMethod()
		{
			totalDashLength = 0.0;
			numDashes = 0u;
			currDashStart = 0.0;
			currDash = 0u;
		}

		/// <summary>
		/// Adds one dash and gap pair; once the 32 slots are full, further pairs are ignored.
		/// </summary>
		internal void ClonePane(double dashLength, double gapLength)
		{
			if (numDashes < MaxDashes)
			{
				totalDashLength += dashLength + gapLength;
				dashes[(int)numDashes++] = dashLength;
				dashes[(int)numDashes++] = gapLength;
			}
		}

		internal void DisconnectProject(double start)
		{
			dashStart = start;
			// Only the magnitude sets the phase now; the signed value is kept, and a negative
			// value stops AttachPartition from reapplying it.
			RebuildMemory(System.Math.Abs(start));
		}

		/// <summary>
		/// Walks the pattern to the entry and the offset at distance start. With pattern [4, 2],
		/// start 5 lands on the gap with currDashStart 1; longer starts wrap around the pattern.
		/// </summary>
		internal void RebuildMemory(double start)
		{
			currDash = 0u;
			currDashStart = 0.0;
			while (start > 0.0)
			{
				if (start > dashes[(int)currDash])
				{
					start -= dashes[(int)currDash];
					currDash++;
					currDashStart = 0.0;
					if (currDash >= numDashes)
					{
						currDash = 0u;
					}
				}
				else
				{
					currDashStart = start;
					start = 0.0;
				}
			}
		}

		internal override void DisconnectBookmark()
		{
			status = DashStatus.Initial;
			sourceVertices.activeName.Clear();
			closed = 0;
		}

		internal override void ResolvePath(double x, double y, int command)
		{
			status = DashStatus.Initial;
			if (DomainInfo.GenerateResource(command))
			{
				sourceVertices.CloseAssistant(new ProjectSerializer(x, y));
			}
			else if (DomainInfo.CleanSymbol(command))
			{
				sourceVertices.EnableMenuItem(new ProjectSerializer(x, y));
			}
			else
			{
				closed = DomainInfo.RemoveSolution(command);
			}
		}

		/// <summary>
		/// Finishing and trimming run only on the first call after new input; later calls only
		/// rewind to Ready.
		/// </summary>
		internal override void RemoveSolution(int pathId)
		{
			if (status == DashStatus.Initial)
			{
				sourceVertices.LoadImage(closed != 0);
				SortEmulator(sourceVertices, shorten, closed);
			}
			status = DashStatus.Ready;
			sourceVertex = 0;
		}

		/// <summary>
		/// Shortens the path's end by distance, treating each vertex's cancelCollection as its
		/// length to the next vertex. Whole trailing segments are dropped first, and then the last
		/// point is moved back along the final segment.
		/// </summary>
		internal void SortEmulator(EmulatorToken vertices, double distance, int closedFlag = 0)
		{
			if (!(distance > 0.0) || vertices.activeName.Count <= 1)
			{
				return;
			}
			for (int index = vertices.activeName.Count - 2; index > 0; index--)
			{
				double segmentLength = vertices.activeName[index].cancelCollection;
				if (segmentLength > distance)
				{
					break;
				}
				vertices.activeName.RemoveAt(vertices.activeName.Count - 1);
				distance -= segmentLength;
			}
			// Fewer than two points cannot form a segment, so the list is emptied.
			if (vertices.activeName.Count < 2)
			{
				vertices.activeName.Clear();
				return;
			}
			int lastIndex = vertices.activeName.Count - 1;
			ProjectSerializer previous = vertices.activeName[lastIndex - 1];
			ProjectSerializer last = vertices.activeName[lastIndex];
			// Example: a final segment of length 10 and a remaining distance of 4 give ratio 0.6,
			// so the new end lies 60% of the way from previous.
			double ratio = (previous.cancelCollection - distance) / previous.cancelCollection;
			double x = previous.keywordsDisposed + (last.keywordsDisposed - previous.keywordsDisposed) * ratio;
			double y = previous.filterID + (last.filterID - previous.filterID) * ratio;
			last.keywordsDisposed = x;
			last.filterID = y;
			if (!previous.ExtractReference(last))
			{
				vertices.activeName.RemoveAt(vertices.activeName.Count - 1);
			}
			vertices.LoadImage(closedFlag != 0);
		}

		/// <summary>
		/// Each pass either returns a point or sets command to 0, which ends the loop and returns
		/// 0.
		/// </summary>
		internal override int AttachPartition(ref double x, ref double y)
		{
			int command = 1;
			while (!DomainInfo.CloneOptions(command))
			{
				switch (status)
				{
				case DashStatus.Initial:
				case DashStatus.Ready:
					if (status == DashStatus.Initial)
					{
						RemoveSolution(0);
					}
					// The walk needs at least one dash and gap pair and at least two vertices.
					if (numDashes < 2 || sourceVertices.activeName.Count < 2)
					{
						command = 0;
						break;
					}
					status = DashStatus.Polyline;
					sourceVertex = 1;
					vertex1 = sourceVertices.activeName[0];
					vertex2 = sourceVertices.activeName[1];
					// currRest is the part of the current segment that has not yet been cut.
					currRest = vertex1.cancelCollection;
					x = vertex1.keywordsDisposed;
					y = vertex1.filterID;
					// A non-negative starting phase is reapplied on every fresh walk.
					if (dashStart >= 0.0)
					{
						RebuildMemory(dashStart);
					}
					return 1;
				case DashStatus.Polyline:
				{
					double dashRest = dashes[(int)currDash] - currDashStart;
					// Even entries (dashes) end with filterID, and odd entries (gaps) end with
					// keywordsDisposed.
					int segmentCommand = (((currDash & 1) != 0) ? DomainInfo.keywordsDisposed : DomainInfo.filterID);
					// Example: pattern [4, 2] on a segment of length 10 from phase 0 emits points
					// at 4 (returns 2), at 6 (returns 1), and at the segment end 10 (returns 2),
					// leaving currDashStart 4.
					if (currRest > dashRest)
					{
						currRest -= dashRest;
						currDash++;
						if (currDash >= numDashes)
						{
							currDash = 0u;
						}
						currDashStart = 0.0;
						// The point is measured back from vertex2 by currRest, the length still
						// ahead.
						x = vertex2.keywordsDisposed - (vertex2.keywordsDisposed - vertex1.keywordsDisposed) * currRest / vertex1.cancelCollection;
						y = vertex2.filterID - (vertex2.filterID - vertex1.filterID) * currRest / vertex1.cancelCollection;
						return segmentCommand;
					}
					currDashStart += currRest;
					x = vertex2.keywordsDisposed;
					y = vertex2.filterID;
					sourceVertex++;
					vertex1 = vertex2;
					currRest = vertex1.cancelCollection;
					// A closed path also walks the segment from the last vertex back to vertex 0
					// before stopping.
					if (closed != 0)
					{
						if (sourceVertex > sourceVertices.activeName.Count)
						{
							status = DashStatus.Stop;
							return segmentCommand;
						}
						vertex2 = sourceVertices.activeName[((sourceVertex < sourceVertices.activeName.Count) ? sourceVertex : 0)];
						return segmentCommand;
					}
					if (sourceVertex >= sourceVertices.activeName.Count)
					{
						status = DashStatus.Stop;
						return segmentCommand;
					}
					vertex2 = sourceVertices.activeName[sourceVertex];
					return segmentCommand;
				}
				case DashStatus.Stop:
					command = 0;
					break;
				}
			}
			return 0;
		}
	}
}
