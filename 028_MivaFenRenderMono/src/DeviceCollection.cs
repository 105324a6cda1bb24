/*
 * Turns a polyline into a dashed one. It uses a repeating list of dash and gap lengths.
 * RegisterNode collects vertices into srcVertices. RegisterEmulator closes off the vertex list and
 * passes it to AddPlugin for end shortening. FindSymbol then walks the vertices one call at a
 * time, returning points that alternate between dash and gap ends. The pattern position
 * (currentDash, currentDashStart) carries over across segment boundaries, so a dash can bend
 * around a corner. Callers set up the pattern with RebuildView, ExtractAssembly and JoinTemplate
 * before the first FindSymbol call.
 */
#region References

using System;

#endregion

namespace MivaFen.Render.Mono
{
    internal class DeviceCollection : ActivatorToken
	{
		#region Fields

		/// <summary>
		/// Capacity of the dashes array in entries, so at most 16 dash/gap pairs.
		/// </summary>
		private const int MaxDashes = 32; 
		private enum DashStatus
		{
			Initial,
			Ready,
			Polyline,
			Stop
		}

		/// <summary>
		/// Pattern entries: even indices hold dash lengths and odd indices hold gap lengths.
		/// </summary>
		private double[] dashes;
		private double totalDashLength;
		private uint dashCount;
		private double dashStart;
		/// <summary>
		/// Set to zero in the constructor and not changed in the code shown, so AddPlugin gets 0
		/// from RegisterEmulator.
		/// </summary>
		private double shorten;
		private double currentDashStart;
		private uint currentDash;
		/// <summary>
		/// Length still left on the current source segment before reaching vertex2.
		/// </summary>
		private double currentRest;

		private ServerTable vertex1;
		private ServerTable vertex2;

		private BitmapConverter srcVertices;
		private int closed;

		private DashStatus status;
		private int srcVertex;

        #endregion

		#region Constructors

		internal DeviceCollection()
		{
			dashes = new double[MaxDashes];
			srcVertices = new BitmapConverter();
			status = DashStatus.Initial;
			shorten = 0;
		}

        #endregion

		#region Methods

		/// <summary>
		/// Empties the pattern; the dash start offset in dashStart is kept.
		/// </summary>
		internal void RebuildView()
		{
			totalDashLength = 0;
			dashCount = 0;
			currentDashStart = 0;
			currentDash = 0;
		}

		/// <summary>
		/// Always adds a dash and its gap together. Once 32 entries are stored, further pairs are
		/// dropped without notice.
		/// </summary>
		internal void ExtractAssembly(double dashLength, double gapLength)
		{
			if (dashCount < MaxDashes)
			{
				totalDashLength += dashLength + gapLength;
				this.dashes[dashCount++] = dashLength;
				this.dashes[dashCount++] = gapLength;
			}
		}

		/// <summary>
		/// Keeps the signed offset for later. FindSymbol re-seeks with it only when it is
		/// non-negative, so a negative start takes effect just from this call.
		/// </summary>
		internal void JoinTemplate(double start)
		{
			dashStart = start;
			DisconnectSymbol(Math.Abs(start));
		}

		/// <summary>
		/// Moves to the pattern position that lies start units in, wrapping past the last entry.
		/// Example: with dashes [5,3] and start 7, it skips the 5 (leaving 2), moves to entry 1,
		/// and sets currentDashStart to 2.
		/// </summary>
		internal void DisconnectSymbol(double start)
		{
			currentDash = 0;
			currentDashStart = 0;
			while (start > 0)
			{
				if (start > dashes[currentDash])
				{
					start -= dashes[currentDash];
					currentDash++;
					currentDashStart = 0;
					if (currentDash >= dashCount)
					{
						currentDash = 0;
					}

				}
				else
				{
					currentDashStart = start;
					start = 0;
				}
			}
		}

		/// <summary>
		/// Drops all collected vertices and the closed flag, so a new subpath can be accumulated.
		/// </summary>
		internal override void DetachSymbol()
		{
			status = DashStatus.Initial;
			srcVertices.lastKeywords.Clear();
			closed = 0;
		}

		/// <summary>
		/// Resetting status to Initial means the next FindSymbol call runs RegisterEmulator again
		/// on the grown vertex list.
		/// </summary>
		internal override void RegisterNode(double x, double y, int command)
		{
			status = DashStatus.Initial;
			
			if (VectorInfo.ResolveTextFile(command))
			{
				srcVertices.ProcessComponent(new ServerTable(x, y));
			}
			else if (VectorInfo.SaveAssistant(command))
			{
				srcVertices.TestAddin(new ServerTable(x, y));
			}
			else
			{
				// Commands that are not vertex commands only update the closed flag.
				closed = VectorInfo.RegisterNode(command);
			}
		}

		/// <summary>
		/// The vertex list is only closed and shortened while still Initial, so calling this twice
		/// does not shorten the path twice.
		/// </summary>
		internal override void RegisterEmulator(int pathId)
		{
			if (status == DashStatus.Initial)
			{
				srcVertices.DisconnectConfig(closed != 0);
				AddPlugin(srcVertices, shorten, closed);
			}
			status = DashStatus.Ready;
			srcVertex = 0;
		}

		/// <summary>
		/// Cuts shortenBy length off the end of the polyline. A vertex's propStoreMap is used as
		/// the length of the segment that starts at it. First, whole trailing segments no longer
		/// than the remaining amount are removed. Then the last point is moved back along its
		/// segment. Example: last segment length 10 and shortenBy 4 give d = 0.6, so the end moves
		/// to 60% of the way along. If fewer than two vertices remain, the list is cleared.
		/// </summary>
		internal void AddPlugin(BitmapConverter vertices, double shortenBy, int isClosed = 0)
		{
			if (shortenBy > 0)
			{
				if (vertices.lastKeywords.Count > 1)
				{
					double d;
					for (int i = vertices.lastKeywords.Count - 2; i > 0; i--)
					{
						d = vertices.lastKeywords[i].propStoreMap;
						if (d > shortenBy)
						{
							break;
						}
						vertices.lastKeywords.RemoveAt(vertices.lastKeywords.Count - 1);
						shortenBy -= d;
					}

					if (vertices.lastKeywords.Count < 2)
					{
						vertices.lastKeywords.Clear();
						return;
					}

					var i2 = vertices.lastKeywords.Count - 1;
					var pointInfo1 = vertices.lastKeywords[i2 - 1];
					var pointInfo2 = vertices.lastKeywords[i2];

					d = (pointInfo1.propStoreMap - shortenBy) / pointInfo1.propStoreMap; //calculate new length of last segment in characters
					var newX = pointInfo1.fontLength + ((pointInfo2.fontLength - pointInfo1.fontLength) * d);
					var newY = pointInfo1.variableID + ((pointInfo2.variableID - pointInfo1.variableID) * d);
					//init point
					pointInfo2.fontLength = newX;
					pointInfo2.variableID = newY;

					// If UpdateControl reports false for the moved end point, that point is
					// dropped.
					if (!pointInfo1.UpdateControl(pointInfo2))
					{
						vertices.lastKeywords.RemoveAt(vertices.lastKeywords.Count - 1);
					}
					vertices.DisconnectConfig(isClosed != 0);
				}
			}
		}

		/// <summary>
		/// Returns one output point per call through x and y, and 0 once the path is done. The
		/// first call returns 1 at the first vertex. After that it returns 2 while inside a dash
		/// (even pattern index) and 1 while inside a gap (odd pattern index). It also returns 0
		/// straight away if there are fewer than two pattern entries or fewer than two vertices.
		/// </summary>
		internal override int FindSymbol(ref double x, ref double y)
		{
			int  r = 1;
			while (!VectorInfo.DeployAspect(r))
			{
				switch (status)
				{
					case DashStatus.Initial:
					case DashStatus.Ready:
						if (status == DashStatus.Initial)
						{
							RegisterEmulator(0);
						}
						// A pattern without at least one dash/gap pair, or a path with fewer than
						// two points, gives no output.
						if (dashCount < 2 || srcVertices.lastKeywords.Count < 2)
						{
							r = 0;
						}
						else
						{
							status = DashStatus.Polyline;
							srcVertex = 1;
							vertex1 = srcVertices.lastKeywords[0];
							vertex2 = srcVertices.lastKeywords[1];
							currentRest = vertex1.propStoreMap;
							x = vertex1.fontLength;
							y = vertex1.variableID;
							if (dashStart >= 0)
							{
								DisconnectSymbol(dashStart);
							}

							return 1;
						}

						break;

					case DashStatus.Polyline:
						double segLen = this.dashes[currentDash] - currentDashStart; //segment length in chars

						int returnInfo = (currentDash & 1) != 0 ? 1 : 2; //return line segment type

						// The current pattern entry ends before this segment does. It emits the
						// interpolated point and moves to the next entry. Example: with segment
						// length 12, rest 12 and pattern [5,3], the points fall at 5 (code 2) and
						// 8 (code 1). At that point rest is 4 and the dash in progress continues
						// onto the next segment.
						if (currentRest > segLen)
						{
							//return part of line segment
							currentRest -= segLen;

							currentDash++;
							if (currentDash >= dashCount)
							{
								currentDash = 0;
							}

							currentDashStart = 0;

							x = vertex2.fontLength - ((vertex2.fontLength - vertex1.fontLength) * currentRest / vertex1.propStoreMap);
							y = vertex2.variableID - ((vertex2.variableID - vertex1.variableID) * currentRest / vertex1.propStoreMap);

							return returnInfo;
						}
						
						//return line segment
						currentDashStart += currentRest;
						x = vertex2.fontLength;
						y = vertex2.variableID;

						srcVertex++;

						vertex1 = vertex2;
						currentRest = vertex1.propStoreMap;

						// A closed path wraps vertex2 back to index 0 and stops one step later
						// than an open path, so the closing segment is also dashed.
						if (closed != 0)
						{
							if (srcVertex > srcVertices.lastKeywords.Count)
							{
								status = DashStatus.Stop;
								return returnInfo;
							}

							vertex2 = srcVertices.lastKeywords[srcVertex >= srcVertices.lastKeywords.Count ? 0 : srcVertex];
							return returnInfo;
						}

						if (srcVertex >= srcVertices.lastKeywords.Count)
						{
							status = DashStatus.Stop;
							return returnInfo;
						}

						vertex2 = srcVertices.lastKeywords[srcVertex];
						return returnInfo;
					case DashStatus.Stop:
						r = 0;	//end of flattening
                        break;
                }
			}
			return 0;
		}

        #endregion
	}
}
