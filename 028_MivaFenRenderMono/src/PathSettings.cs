/*
 * Turns a path, fed in one vertex at a time, into a dashed version of itself. Dash and gap lengths
 * are stored in pairs, and the vertices of one path are collected in a FunctionTree. ConnectAddin
 * and LoadConnection fill the vertex list, and DisableStream finishes it and on its first run may
 * trim its end by shorten. FormatAssembly, called repeatedly, then walks the segments and emits a
 * point wherever a dash or gap ends and at every vertex: 2 for points inside a dash, 1 for points
 * inside a gap and for the first point, then 0. A pattern must be set with ReplaceTextFile
 * beforehand, because fewer than two entries ends output at once.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Mono
{
    internal class PathSettings : OutlineDictionary
    {
        /// <summary>
        /// Caps the dashes array; since entries are added in pairs, at most 16 dash–gap pairs fit.
        /// </summary>
        const int MaxDashes = 32;

        /// <summary>
        /// Alternating lengths: even indexes are dashes, odd indexes are the gaps after them.
        /// </summary>
        double[] dashes;
        double totalDashLength;
        uint dashCount;
        /// <summary>
        /// Signed start offset from BatchBuildEditor; its sign decides whether FormatAssembly
        /// places the pattern again at each new path.
        /// </summary>
        double dashStart;
        double shorten;
        /// <summary>
        /// Distance already consumed inside dashes[currentDash].
        /// </summary>
        double currentDashStart;
        uint currentDash;
        /// <summary>
        /// Length still left on the segment from firstVertex to secondVertex.
        /// </summary>
        double currentRest;

        RegistryDictionary firstVertex;
        RegistryDictionary secondVertex;
        FunctionTree vertices;

        enum Status
        {
            Initial,
            Ready,
            Polyline,
            Stop
        }

        /// <summary>
        /// Holds command &amp; 64 from LoadConnection, so non-zero means the path is closed.
        /// </summary>
        int closed;
        Status status;
        /// <summary>
        /// Index into the vertex list of secondVertex; for a closed path it may equal the count,
        /// which stands for the wrap back to vertex 0.
        /// </summary>
        int sourceVertex;

        internal PathSettings()
        {
            this.dashes = new double[MaxDashes];
            this.vertices = new FunctionTree();
            this.status = Status.Initial;
            this.shorten = 0;
        }	//Constructor

        /// <summary>
        /// Restarts the pattern so ReplaceTextFile fills from index 0 again; old lengths stay in
        /// the array but are no longer read.
        /// </summary>
        internal void ClearAssistant()
        {
            this.totalDashLength = 0;
            this.dashCount = 0;
            this.currentDashStart = 0;
            this.currentDash = 0;
        }	//end method

		/// <summary>
		/// Appends one dash and the gap after it; calls beyond the 32-entry capacity are dropped
		/// without notice, so dashCount stays even.
		/// </summary>
		internal void ReplaceTextFile(double dashLength, double gapLength)
        {
            if (this.dashCount < MaxDashes)
            {
                this.totalDashLength += dashLength + gapLength;

                this.dashes[this.dashCount++] = dashLength;
                this.dashes[this.dashCount++] = gapLength;
            }//end if
		}//end method

        /// <summary>
        /// The absolute value places the pattern now, while the sign is kept for FormatAssembly,
        /// which repeats this placement per path only when start is not negative.
        /// </summary>
        internal void BatchBuildEditor(double start)
        {
            this.dashStart = start;
            InsertDrive(Math.Abs(start));
        }//end method

		/// <summary>
		/// Steps through the pattern, wrapping at dashCount, until start falls inside an entry.
		/// Example with dashes {4, 2} and start 5: 5 &gt; 4 leaves 1 and moves to the gap, then 1
		/// fits, so currentDash is 1 and currentDashStart is 1. A start equal to an entry's length
		/// stays in that entry at its end, because the test is strictly greater.
		/// </summary>
		internal void InsertDrive(double start)
        {
			this.currentDash = 0;
			this.currentDashStart = 0;
            while (start > 0)
            {
                if (start > this.dashes[this.currentDash])
                {
                    start -= this.dashes[this.currentDash];
                    this.currentDash++;
                    this.currentDashStart = 0;
                    if (this.currentDash >= this.dashCount)
                    {
                        this.currentDash = 0;
                    }//end if
                }
                else
                {
                    this.currentDashStart = start;
                    start = 0;
                }//end if
            }//end while
		}//end method

        /// <summary>
        /// Begins a new path: the vertex list is emptied and the closed flag and state reset, so
        /// the next FormatAssembly call rebuilds from what LoadConnection adds.
        /// </summary>
        internal override void ConnectAddin()
        {
            this.status = Status.Initial;
            this.vertices.activeUserData.Clear();
            this.closed = 0;
        }//end method

        /// <summary>
        /// Bit 128 is ignored by the RegistryInfo tests. A command of 1 goes to ClearPlugin, other
        /// values 2–14 go to EditComponent, and anything else only updates the closed flag. Status
        /// returns to Initial so the next FormatAssembly finishes the list again.
        /// </summary>
        internal override void LoadConnection(double x, double y, int command)
        {
            this.status = Status.Initial;
            if (RegistryInfo.ReduceAssistant(command))
            {
                this.vertices.ClearPlugin(new RegistryDictionary(x, y));
            }
            else if (RegistryInfo.ExtractTemplate(command))
            {
                this.vertices.EditComponent(new RegistryDictionary(x, y));
            }
            else
            {
                this.closed = RegistryInfo.DisableStream(command);
            }//end if
        }//end method

		/// <summary>
		/// Finishing runs only on the Initial state, once per batch of vertices; later calls just
		/// rewind output to the first vertex. pathId is not read.
		/// </summary>
		internal override void DisableStream(int pathId)
        {
            if (this.status == Status.Initial)
            {
                this.vertices.OpenPackage(this.closed != 0);
                SelectProject(this.vertices, this.shorten, this.closed);
            }//end if
            this.status = Status.Ready;
            this.sourceVertex = 0;
        }//end method

        /// <summary>
        /// Cuts distance off the end of the path. Whole final segments are dropped while they fit
        /// into what is left of distance, though the loop never drops the segment starting at
        /// vertex 0; the last vertex is then moved back along its segment. Nothing happens for a
        /// non-positive distance or fewer than two vertices.
        /// </summary>
        internal void SelectProject(FunctionTree path, double distance, int closedFlag = 0)
        {
			int index = 0;
			double segment = 0;
			double ratio = 0;
			RegistryDictionary previous;
			RegistryDictionary last;
            
            if (distance <= 0)
            {
                return;
            }//end if
            if (path.activeUserData.Count <= 1)
            {
                return;
            }//end if
            // optionsToken of the vertex before last is read as the length of the last segment.
            index = path.activeUserData.Count - 2;
            while (index > 0)
            {
                segment = path.activeUserData[index].optionsToken;
                if (segment > distance)
                {
                    break;
                }//end if
                path.activeUserData.RemoveAt(path.activeUserData.Count - 1);
                distance = distance - segment;
                index--;
            }//end while
            if (path.activeUserData.Count < 2)
            {
                path.activeUserData.Clear();
			}
			else
			{
                index = path.activeUserData.Count - 1;
                previous = path.activeUserData[index - 1];
                last = path.activeUserData[index];
				// Fraction of the previous segment to keep. Example: that segment is 5 long and 1
				// is still to cut, so ratio is 0.8 and the last vertex moves to 80% of the way
				// from previous.
				ratio = (previous.optionsToken - distance) / previous.optionsToken;
				double x = previous.generatorHandle + (last.generatorHandle - previous.generatorHandle) * ratio;
				double y = previous.filterList + (last.filterList - previous.filterList) * ratio;
				last.generatorHandle = x;
				last.filterList = y;
				// If ClearBitmap against the moved vertex returns false, that vertex is removed.
				if (previous.ClearBitmap(last) == false)
				{
                    path.activeUserData.RemoveAt(path.activeUserData.Count - 1);
				}//end if
				path.OpenPackage(closedFlag != 0);
			}//end else
        }//end method
        
        /// <summary>
        /// Loops only to move between states; each pass either returns a point or sets count to 0,
        /// which ends the loop and returns 0.
        /// </summary>
        internal override int FormatAssembly(ref double x, ref double y)
        {
            int count = 1;
            while (!RegistryInfo.ToggleAspect(count))
            {
                switch (this.status)
                {
                    case Status.Initial:
                    case Status.Ready:
                        if (this.status == Status.Initial)
                        {
                            DisableStream(0);
                        }//end if
                        // With no pattern or fewer than two vertices nothing is dashed and 0 is
                        // returned.
                        if ((this.dashCount < 2) || (this.vertices.activeUserData.Count < 2))
                        {
                            count = 0;
                        }
                        else
                        {
                            this.status = Status.Polyline;
                            this.sourceVertex = 1;
                            this.firstVertex = this.vertices.activeUserData[0];
                            this.secondVertex = this.vertices.activeUserData[1];
                            this.currentRest = this.firstVertex.optionsToken;
                            x = this.firstVertex.generatorHandle;
                            y = this.firstVertex.filterList;
                            // A negative dashStart keeps the phase left by the previous path.
                            if (this.dashStart >= 0)
                            {
                                InsertDrive(this.dashStart);
                            }//end if
                            return 1;
                        }//end else
                        break;
                    case Status.Polyline:
                        // Command follows the parity of the current entry. Example with a segment
                        // of length 10 and dashes {4, 2} from the start: remaining 4 < 10 gives
                        // the point 4 from the first vertex with 2; remaining 2 < 6 gives the
                        // point at 6 with 1; then 4 is not more than 4, so the second vertex is
                        // returned with 2 and currentDashStart becomes 4.
                        double remaining = this.dashes[this.currentDash] - this.currentDashStart;
                        int command = (this.currentDash & 1) != 0 ? (1) : (2);
                        if (this.currentRest > remaining)
                        {
                            this.currentRest -= remaining;
                            this.currentDash++;
                            if (this.currentDash >= this.dashCount)
                            {
                                this.currentDash = 0;
                            }//end if
                            this.currentDashStart = 0;
                            // The point lies currentRest back from secondVertex, scaled by the
                            // segment length held in firstVertex.optionsToken.
                            x = this.secondVertex.generatorHandle - (this.secondVertex.generatorHandle - this.firstVertex.generatorHandle) * this.currentRest / this.firstVertex.optionsToken;
                            y = this.secondVertex.filterList - (this.secondVertex.filterList - this.firstVertex.filterList) * this.currentRest / this.firstVertex.optionsToken;
                            return command;
                        }//end if
                        // The segment runs out before the entry does, so the used length is
                        // carried into the entry and the vertex itself is emitted.
                        this.currentDashStart += this.currentRest;
                        x = this.secondVertex.generatorHandle;
                        y = this.secondVertex.filterList;
                        this.sourceVertex++;
                        firstVertex = this.secondVertex;
                        this.currentRest = this.firstVertex.optionsToken;
                        // A closed path takes one extra segment, using index Count as a wrap to
                        // vertex 0, and stops only past Count; an open path stops at Count.
                        if (this.closed != 0)
                        {
                            if (this.sourceVertex > this.vertices.activeUserData.Count)
                            {
                                this.status = Status.Stop;
                            }
                            else
                            {
                                this.secondVertex = this.vertices.activeUserData[(this.sourceVertex >= this.vertices.activeUserData.Count) ? (0) : (this.sourceVertex)];
                            }//end else
                        }
                        else if (this.sourceVertex >= this.vertices.activeUserData.Count)
                        {
                            this.status = Status.Stop;
                        }
                        else
                        {
                            this.secondVertex = this.vertices.activeUserData[this.sourceVertex];
						}//end else
                        return command;
                    case Status.Stop:
                        count = 0;
                        break;
                    default:
                        break;
                }//end switch
            }//end while
            return 0;
        }//end method
    }//Class
}
