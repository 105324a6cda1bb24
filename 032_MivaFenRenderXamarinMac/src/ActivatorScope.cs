/*
 * Turns a polyline into dashed output. Vertices pushed through ExtractStore are kept in
 * sourceVertices, and ProcessImage then hands back one vertex per call, cutting each segment where
 * the alternating dash/gap pattern changes. The pattern is built with SortComponent and
 * LoadFunction, and its phase is set with AttachDevice before output starts. UpdateContext or
 * ExtractStore drops status to Initial, so the next ProcessImage call runs SearchMenu to prepare
 * the vertices. Output then moves through Polyline to Stop, where ProcessImage returns 0.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActivatorScope : ToolbarQueue
	{
		private enum DashStatus
		{
			Initial,
			Ready,
			Polyline,
			Stop
		}

		private const int MaxDashes = 32;

		/// <summary>
		/// Alternating dash and gap lengths: even indices are drawn and odd indices are skipped.
		/// numDashes counts the used entries and stays even, because LoadFunction only adds pairs.
		/// </summary>
		private double[] dashes;

		private double totalDashLength;

		private uint numDashes;

		private double dashStart;

		private double shorten;

		/// <summary>
		/// currentDash indexes dashes, and currentDashStart is how far into that entry the pattern
		/// already is. currentRest is what is left of the segment from v1 to v2.
		/// </summary>
		private double currentDashStart;

		private uint currentDash;

		private double currentRest;

		private ClientHelper v1;

		private ClientHelper v2;

		private AddinDesigner sourceVertices;

		/// <summary>
		/// Nonzero when the collected path is closed; it is set from bit 64 of the last non-vertex
		/// command.
		/// </summary>
		private int closed;

		private DashStatus status;

		private int sourceIndex;

		internal ActivatorScope()
		{
			this.dashes = new double[MaxDashes];
			this.sourceVertices = new AddinDesigner();
			this.status = DashStatus.Initial;
			this.shorten = 0.0;
		}

		internal void SortComponent()
		{
			this.totalDashLength = 0.0;
			this.numDashes = 0u;
			this.currentDashStart = 0.0;
			this.currentDash = 0u;
		}

		internal void LoadFunction(double dashLength, double gapLength)
		{
			// Pairs beyond 32 entries are ignored without notice, so the pattern holds at most 16
			// dash/gap pairs.
			if (this.numDashes < 32u)
			{
				this.totalDashLength += dashLength + gapLength;
				this.dashes[(int)this.numDashes++] = dashLength;
				this.dashes[(int)this.numDashes++] = gapLength;
			}
		}

		internal void AttachDevice(double start)
		{
			this.dashStart = start;
			// The phase is used as a magnitude here. The sign only matters in ProcessImage, where
			// a negative dashStart keeps the phase instead of resetting it for each path.
			this.CloseDevice(System.Math.Abs(start));
		}

		internal void CloseDevice(double start)
		{
			this.currentDash = 0u;
			this.currentDashStart = 0.0;
			while (start > 0.0)
			{
				// The comparison is strict, so a start equal to an entry's length stays at the end
				// of that entry. Example with dashes [5, 3] and start 7: 7 > 5 leaves 2 in entry
				// 1, and 2 < 3, so the phase ends up 2 units into the gap.
				if (start > this.dashes[(int)this.currentDash])
				{
					start -= this.dashes[(int)this.currentDash];
					this.currentDash += 1u;
					this.currentDashStart = 0.0;
					if (this.currentDash >= this.numDashes)
					{
						this.currentDash = 0u;
					}
				}
				else
				{
					this.currentDashStart = start;
					start = 0.0;
				}
			}
		}

		/// <summary>
		/// Clears the stored vertices and the closed flag; the dash pattern and its phase are kept.
		/// </summary>
		internal override void UpdateContext()
		{
			this.status = DashStatus.Initial;
			this.sourceVertices.fontHeader.Clear();
			this.closed = 0;
		}

		internal override void ExtractStore(double x, double y, int command)
		{
			this.status = DashStatus.Initial;
			// Command 1 goes to SplitAddin and the other vertex commands (2 to 14, with bit 128
			// ignored) go to ReplaceView. Anything else, such as 79, only records its bit 64 as
			// the closed flag.
			if (BitmapStream.OpenDisk(command))
			{
				this.sourceVertices.SplitAddin(new ClientHelper(x, y));
				return;
			}
			if (BitmapStream.ExitDomain(command))
			{
				this.sourceVertices.ReplaceView(new ClientHelper(x, y));
				return;
			}
			this.closed = BitmapStream.ExtractStore(command);
		}

		internal override void SearchMenu(int pathId)
		{
			// Only the first call after new input prepares the vertices; later calls just rewind
			// output to the first vertex.
			if (this.status == DashStatus.Initial)
			{
				this.sourceVertices.DisposeAssistant(this.closed != 0);
				this.SplitPath(this.sourceVertices, this.shorten, this.closed);
			}
			this.status = DashStatus.Ready;
			this.sourceIndex = 0;
		}

		/// <summary>
		/// Shortens the end of the path by distance, reading each vertex's outputHeader as the
		/// length from it to the next vertex. Whole trailing segments no longer than the remaining
		/// distance are removed, and then the new last vertex is pulled back along the previous
		/// segment. Example: previous at (0,0) with length 10, last at (10,0) and distance 4 give a
		/// ratio of 0.6, which moves last to (6,0).
		/// </summary>
		internal void SplitPath(AddinDesigner vertices, double distance, int closed = 0)
		{
			if (distance > 0.0)
			{
				if (vertices.fontHeader.Count > 1)
				{
					int i = vertices.fontHeader.Count - 2;
					// The loop stops at i = 0, so the first segment is never removed whole here.
					while (i > 0)
					{
						double segmentLength = vertices.fontHeader[i].outputHeader;
						if (segmentLength > distance)
						{
							break;
						}
						vertices.fontHeader.RemoveAt(vertices.fontHeader.Count - 1);
						distance -= segmentLength;
						i--;
					}
					if (vertices.fontHeader.Count < 2)
					{
						vertices.fontHeader.Clear();
					}
					else
					{
						i = vertices.fontHeader.Count - 1;
						ClientHelper previous = vertices.fontHeader[i - 1];
						ClientHelper last = vertices.fontHeader[i];
						double ratio = (previous.outputHeader - distance) / previous.outputHeader;
						double x = previous.reasonPosition + (last.reasonPosition - previous.reasonPosition) * ratio;
						double y = previous.messageToken + (last.messageToken - previous.messageToken) * ratio;
						last.reasonPosition = x;
						last.messageToken = y;
						// If ShowDisk between previous and the moved vertex returns false, the
						// moved vertex is dropped.
						if (!previous.ShowDisk(last))
						{
						vertices.fontHeader.RemoveAt(vertices.fontHeader.Count - 1);
						}
						vertices.DisposeAssistant(closed != 0);
					}
				}
			}
		}

		internal override int ProcessImage(ref double x, ref double y)
		{
			int command = 1;
			// Each pass either returns one vertex or sets command to 0, which ends the loop and
			// returns 0.
			while (!BitmapStream.ViewTreeNode(command))
			{
				switch (this.status)
				{
				case DashStatus.Initial:
				case DashStatus.Ready:
					if (this.status == DashStatus.Initial)
					{
						this.SearchMenu(0);
					}
					// Dashing needs at least one dash/gap pair and two vertices; otherwise output
					// ends at once.
					if (this.numDashes >= 2u && this.sourceVertices.fontHeader.Count >= 2)
					{
						this.status = DashStatus.Polyline;
						this.sourceIndex = 1;
						this.v1 = this.sourceVertices.fontHeader[0];
						this.v2 = this.sourceVertices.fontHeader[1];
						this.currentRest = this.v1.outputHeader;
						x = this.v1.reasonPosition;
						y = this.v1.messageToken;
						// A negative dashStart skips this reset, so the pattern phase carries over
						// from AttachDevice or from the previous path.
						if (this.dashStart >= 0.0)
						{
							this.CloseDevice(this.dashStart);
						}
						return 1;
					}
					command = 0;
					break;

				case DashStatus.Polyline:
				{
					double dashRest = this.dashes[(int)this.currentDash] - this.currentDashStart;
					// A point that ends a dash (an even entry) is returned as 2, and one that ends
					// a gap (an odd entry) is returned as 1.
					int lineCommand = ((this.currentDash & 1u) != 0u) ? 1 : 2;
					// Example with dashes [4, 2] and a segment of length 10 from (0,0): the calls
					// return 2 at (4,0), then 1 at (6,0), then 2 at (10,0), once the remaining 4
					// no longer exceeds the dash.
					if (this.currentRest > dashRest)
					{
						this.currentRest -= dashRest;
						this.currentDash += 1u;
						if (this.currentDash >= this.numDashes)
						{
							this.currentDash = 0u;
						}
						this.currentDashStart = 0.0;
						// The cut point lies currentRest before v2, interpolated by its share of
						// v1's segment length.
						x = this.v2.reasonPosition - (this.v2.reasonPosition - this.v1.reasonPosition) * this.currentRest / this.v1.outputHeader;
						y = this.v2.messageToken - (this.v2.messageToken - this.v1.messageToken) * this.currentRest / this.v1.outputHeader;
						return lineCommand;
					}
					this.currentDashStart += this.currentRest;
					x = this.v2.reasonPosition;
					y = this.v2.messageToken;
					this.sourceIndex++;
					this.v1 = this.v2;
					this.currentRest = this.v1.outputHeader;
					// A closed path wraps to vertex 0 for its closing segment and stops only once
					// sourceIndex passes Count.
					if (this.closed != 0)
					{
						if (this.sourceIndex > this.sourceVertices.fontHeader.Count)
						{
							this.status = DashStatus.Stop;
							return lineCommand;
						}
						this.v2 = this.sourceVertices.fontHeader[((this.sourceIndex >= this.sourceVertices.fontHeader.Count) ? 0 : this.sourceIndex)];
						return lineCommand;
					}
					if (this.sourceIndex >= this.sourceVertices.fontHeader.Count)
					{
						this.status = DashStatus.Stop;
						return lineCommand;
					}
					this.v2 = this.sourceVertices.fontHeader[this.sourceIndex];
				return lineCommand;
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
