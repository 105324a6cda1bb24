/*
 * Builds the outline of a stroked polyline. AddVector gathers source vertices from vertexPool into
 * vertices, and RegisterMethod then runs a state machine that hands back one outline vertex per
 * call. An open path gets a start cap, forward joins, an end cap and backward joins, then returns
 * 111. A closed path gets a forward ring ending with 95 and a backward ring ending with 111. The
 * static helpers fill outputVertices with cap or join points taken from outputPool, and these are
 * drained one at a time before the machine moves on.
 */
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using System;

namespace MivaFen.Render.Win
{
	class BookmarkToken : OutlineSerializer
	{
		private FileScope vertexPool;

		/// <summary>
		/// Pool that every cap and join helper takes its points from.
		/// </summary>
		private ControlStream outputPool;

		private PaneToken vertices;

		/// <summary>
		/// Points of the cap or join just built, handed out one by one in the OutVertices state;
		/// each helper clears it before filling it.
		/// </summary>
		private List<XmlFileSerializer> outputVertices;

		/// <summary>
		/// Half the stroke width, used as the offset distance on each side of the path.
		/// </summary>
		private double halfWidth;

		/// <summary>
		/// Multiplied by halfWidth in InsertConnection to bound how far a miter point may lie from
		/// its vertex.
		/// </summary>
		private double miterLimit;

		private double innerMiterLimit;

		private double approximationScale;

		private PdfLineCap lineCap;

		private PdfLineJoin lineJoin;

		private PdfLineJoin innerJoin;

		/// <summary>
		/// Nonzero when the path is closed; FormatOutline clears it when there are fewer than three
		/// vertices.
		/// </summary>
		private int closed;

		private StrokeStatus status;

		/// <summary>
		/// State to return to once OutVertices has drained outputVertices, or after an EndPoly
		/// return.
		/// </summary>
		private StrokeStatus previousStatus;

		/// <summary>
		/// Index of the source vertex whose cap or join is built next; it counts up in Outline1 and
		/// down in Outline2.
		/// </summary>
		private int sourceVertex;

		private int outVertex;

		internal BookmarkToken (ControlStream outputPool, FileScope vertexPool)
		{
			this.vertices = new PaneToken ();
			this.outputVertices = new List<XmlFileSerializer> ();

			this.halfWidth = 0.5f;
			this.miterLimit = 4;
			this.innerMiterLimit = 1.01f;
			this.approximationScale = 1;
			this.lineCap = PdfLineCap.Butt;
			this.lineJoin = PdfLineJoin.Miter;
			this.innerJoin = PdfLineJoin.Miter;

			this.closed = 0;
			this.status = StrokeStatus.Initial;
			this.sourceVertex = 0;
			this.outVertex = 0;

			this.outputPool = outputPool;
			this.vertexPool = vertexPool;
		}

		/// <summary>
		/// Full stroke width: setting 3 stores 1.5 in halfWidth, and reading doubles it back.
		/// </summary>
		internal double CloneClient {
			get{ return this.halfWidth * 2; }
			set{ this.halfWidth = value / 2; }
		}

		internal double LoadPartition {
			get{ return this.miterLimit; }
			set{ this.miterLimit = value; }
		}

		internal double ShowDockingPane {
			get{ return this.innerMiterLimit; }
			set{ this.innerMiterLimit = value; }
		}

		internal double DisposeFile {
			get{ return this.approximationScale; }
			set{ this.approximationScale = value; }
		}

		internal PdfLineCap ExtractOptions {
			get{ return this.lineCap; }
			set{ this.lineCap = value; }
		}

		internal PdfLineJoin QuoteWindow {
			get{ return this.lineJoin; }
			set{ this.lineJoin = value; }
		}

		internal PdfLineJoin FreeDatabase {
			get{ return this.innerJoin; }
			set{ this.innerJoin = value; }
		}

		/// <summary>
		/// Resets every setting to its constructor default and drops both the source vertices and
		/// any pending output points, unlike GeneratePackage, which keeps width, joins and caps.
		/// </summary>
		internal void DetachCondition ()
		{
			this.vertices.reasonSet.Clear ();
			this.outputVertices.Clear ();
			this.halfWidth = 0.5f;
			this.miterLimit = 4;
			this.innerMiterLimit = 1.01f;
			this.approximationScale = 1;
			this.lineCap = PdfLineCap.Butt;
			this.lineJoin = PdfLineJoin.Miter;
			this.innerJoin = PdfLineJoin.Miter;
			this.closed = 0;
			this.status = StrokeStatus.Initial;
			this.sourceVertex = 0;
			this.outVertex = 0;
		}

		/// <summary>
		/// Starts a new path: clears the source vertices, the closed flag and the state, but keeps
		/// every stroke setting.
		/// </summary>
		internal override void GeneratePackage ()
		{
			this.vertices.reasonSet.Clear ();
			this.closed = 0;
			this.status = StrokeStatus.Initial;
		}

		internal override void AddVector (double x, double y, int command)
		{
			// Any new input puts the machine back to Initial, so the next RegisterMethod reruns
			// FormatOutline.
			this.status = StrokeStatus.Initial;
			// Commands accepted by ToolboxInfo.NavigateMemory add a vertex and those accepted by
			// DisconnectView go through JoinLine; any other command only sets closed from
			// ToolboxInfo.AddVector.
			if (ToolboxInfo.NavigateMemory (command)) {
				this.vertices.SortTeltanex (this.vertexPool.SortTeltanex (x, y, command));
			} else if (ToolboxInfo.DisconnectView (command)) {
				this.vertices.JoinLine (this.vertexPool.SortTeltanex (x, y, command));
			} else {
				this.closed = ToolboxInfo.AddVector (command);
			}
		}

		/// <summary>
		/// Prepares the source vertices once per path (only while Initial) and restarts both read
		/// indices; pathId is not read.
		/// </summary>
		internal override void FormatOutline (int pathId)
		{
			if (this.status == StrokeStatus.Initial) {
				this.vertices.CloneStore (this.closed != 0);
				// Fewer than three vertices cannot form a ring, so the path is stroked as open.
				if (this.vertices.reasonSet.Count < 3)
					this.closed = 0;
			}

			this.status = StrokeStatus.Ready;
			this.sourceVertex = 0;
			this.outVertex = 0;
		}

		/// <summary>
		/// Returns the next outline vertex in x and y together with its command. command is a local
		/// that starts at 2 on every call, so only the first point after Ready or CloseFirst sets
		/// it carries 1. The loop runs states until ToolboxInfo.ExtractConfig accepts command. For
		/// an open three-vertex path the sequence is: Cap1 at vertex 0, a join at 1, Cap2 at vertex
		/// 2, the join at 1 again on the way back, then 111 and Stop.
		/// </summary>
		internal override int RegisterMethod (ref double x, ref double y)
		{
			int count = 0;
			int command = 2;
			while ( !ToolboxInfo.ExtractConfig (command)) {
				switch (this.status) {
				case (StrokeStatus.Initial):
				case (StrokeStatus.Ready):
					if (this.status == StrokeStatus.Initial)
						this.FormatOutline (0);
					// An open path needs two vertices and a closed one three. With fewer, command
					// 0 is what the loop tests and returns.
					if (this.vertices.reasonSet.Count < 2 + (this.closed != 0 ? 1 : 0)) {
						command = 0;
					} else {
						this.status = (this.closed != 0 ? StrokeStatus.Outline1 : StrokeStatus.Cap1);
						command = 1;
						this.sourceVertex = 0;
						this.outVertex = 0;
					}
					break;
				case (StrokeStatus.Cap1):
					// Start cap at vertex 0, facing away from vertex 1, with vertex 0's
					// containerHeader passed as the segment length.
					FindFunction (this.outputVertices, this.vertices.reasonSet [0], this.vertices.reasonSet [1], 
						this.vertices.reasonSet [0].containerHeader, this.lineCap, this.halfWidth, this.approximationScale, 
						this.outputPool);
					// Joins start at vertex 1, since vertex 0 already has its cap.
					this.sourceVertex = 1;
					this.previousStatus = StrokeStatus.Outline1;
					this.status = StrokeStatus.OutVertices;
					this.outVertex = 0;
					break;
				case (StrokeStatus.Cap2):
					count = this.vertices.reasonSet.Count;
					// End cap at the last vertex, using the second-to-last vertex as direction
					// reference and its containerHeader as the length.
					FindFunction (this.outputVertices, this.vertices.reasonSet [count - 1], this.vertices.reasonSet [count - 2],
						this.vertices.reasonSet [count - 2].containerHeader, this.lineCap, this.halfWidth, this.approximationScale,
						this.outputPool);
					// After the end cap, Outline2 walks back along the other side, starting from
					// sourceVertex count - 1.
					this.previousStatus = StrokeStatus.Outline2;
					this.status = StrokeStatus.OutVertices;
					this.outVertex = 0;
					break;
				case (StrokeStatus.Outline1):
					// A closed path gets a join at every vertex; an open one stops before the last
					// vertex, which gets Cap2 instead.
					if (this.closed != 0) {
						if (this.sourceVertex >= this.vertices.reasonSet.Count) {
							this.previousStatus = StrokeStatus.CloseFirst;
							this.status = StrokeStatus.EndPoly1;
							break;
						}
					} else if (this.sourceVertex >= this.vertices.reasonSet.Count - 1) {
						this.status = StrokeStatus.Cap2;
						break;
					}
					// When bit 0x80 of valuesSet is set on this vertex (read as DirectoryQueue), a
					// miter join replaces the configured lineJoin.
					PdfLineJoin join = (((DirectoryQueue)this.vertices.reasonSet [this.sourceVertex]).valuesSet & 
						0x80) != 0 ? PdfLineJoin.Miter : this.lineJoin;
					count = this.vertices.reasonSet.Count;
					// Join at sourceVertex between its predecessor and its successor. The modulo
					// wraps the neighbours of a closed ring; with 4 vertices, vertex 0 uses
					// vertices 3 and 1. The incoming length comes from the predecessor and the
					// outgoing length from this vertex.
					GenerateResource(this.outputVertices, this.vertices.reasonSet [(this.sourceVertex + count - 1) % count], 
						this.vertices.reasonSet [this.sourceVertex],
						this.vertices.reasonSet [(this.sourceVertex + 1) % count], 
						this.vertices.reasonSet [(this.sourceVertex + count - 1) % count].containerHeader,
						this.vertices.reasonSet [this.sourceVertex].containerHeader, this.halfWidth, join, this.innerJoin, 
						this.miterLimit, this.innerMiterLimit, this.approximationScale, this.outputPool);
					this.sourceVertex++;
					this.previousStatus = this.status;
					this.status = StrokeStatus.OutVertices;
					this.outVertex = 0;
					break;
				case (StrokeStatus.CloseFirst):
				case (StrokeStatus.Outline2):
					// CloseFirst begins the second ring of a closed path, so the ring's first
					// point carries command 1.
					if (this.status == StrokeStatus.CloseFirst) {
						this.status = StrokeStatus.Outline2;
						command = 1;
					}
					// The backward walk ends after vertex 1 on an open path, since vertex 0 had
					// the start cap, and after vertex 0 on a closed one. It then returns 111 and
					// the machine stops.
					if (this.sourceVertex <= (this.closed == 0 ? 1 : 0)) {
						this.status = StrokeStatus.EndPoly2;
						this.previousStatus = StrokeStatus.Stop;
					} else {
						this.sourceVertex--;
						join = 
							(((DirectoryQueue)this.vertices.reasonSet [this.sourceVertex]).valuesSet & 0x80) != 0 ? 
							PdfLineJoin.Miter : this.lineJoin;
						count = this.vertices.reasonSet.Count;
						// Same join with the neighbours swapped, so the points fall on the
						// opposite side of the path.
						GenerateResource (this.outputVertices, this.vertices.reasonSet [(this.sourceVertex + 1) % count], 
							this.vertices.reasonSet [this.sourceVertex],
							this.vertices.reasonSet [(this.sourceVertex + count - 1) % count], 
							this.vertices.reasonSet [this.sourceVertex].containerHeader,
							this.vertices.reasonSet [(this.sourceVertex + count - 1) % count].containerHeader, this.halfWidth, join, 
							this.innerJoin,
							this.miterLimit, this.innerMiterLimit, this.approximationScale, this.outputPool);

						this.previousStatus = this.status;
						this.status = StrokeStatus.OutVertices;
						this.outVertex = 0;
					}
					break;
				case (StrokeStatus.OutVertices):
					// Once every built point is out, control returns to the state that built them.
					if (this.outVertex >= this.outputVertices.Count) {
						this.status = this.previousStatus;
					} else {
						XmlFileSerializer vertex = this.outputVertices [this.outVertex++];
						x = vertex.reasonSet; y = vertex.wrapperSet;
						return command;
					}
					break;
				case (StrokeStatus.EndPoly1):
					this.status = this.previousStatus;
					// Ends the forward ring of a closed path; previousStatus CloseFirst then
					// starts the backward ring.
					return 95;
				case (StrokeStatus.EndPoly2):
					this.status = this.previousStatus;
					return 111;
				case (StrokeStatus.Stop):
					// Stop hands command 0 to the loop test and to the return; the status stays
					// Stop until something resets it.
					command = 0;
					break;
				}
			}
			return command;
		}

		/// <summary>
		/// Writes the two points offset by width on either side of v0, across the segment toward
		/// v1, into result as x, y, x, y. For example, v0 (0,0), v1 (10,0), length 10 and width 2
		/// give (0,2) and (0,-2).
		/// </summary>
		internal static void DeployBuilder (double[] result, DatabaseSerializer v0, DatabaseSerializer v1, 
			double length, double width)
		{
			double dx = (v1.queryID - v0.queryID) * width / length;
			double dy = (v1.wrapperSet - v0.wrapperSet) * width / length;
			result [0] = v0.wrapperSet - dx;
			result [1] = v0.queryID + dy;
			result [2] = v0.wrapperSet + dx;
			result [3] = v0.queryID - dy;
		}

		/// <summary>
		/// Fills output with the cap points at v0 for the segment toward v1. dx1 and dy1 form the
		/// perpendicular offset of size width, with the x part taken from the y delta, so v0 plus
		/// or minus the offset gives the two stroke corners.
		/// </summary>
		internal static void FindFunction (List<XmlFileSerializer> output, DatabaseSerializer v0, DatabaseSerializer v1, 
			double length, PdfLineCap lineCap, double width, double approximationScale, ControlStream pool)
		{
			output.Clear ();
			double dx1 = (v1.queryID - v0.queryID) / length;
			double dy1 = (v1.wrapperSet - v0.wrapperSet) / length;
			double dx2 = 0, dy2 = 0;
			dx1 *= width;
			dy1 *= width;
			// Round cap: a half circle from one corner to the other. step shrinks as width or
			// approximationScale grows. For width 1 and scale 1, step is 2·acos(1/1.125), about
			// 0.95 rad, which puts three arc points between the corners.
			if (lineCap == PdfLineCap.Round) {
				double angle = Math.Atan2 (dy1, -dx1);
				double endAngle = angle + Math.PI;
				double step = Math.Acos (width / (width + 0.125f / approximationScale)) * 2;

				output.Add (pool.SortTeltanex (v0.wrapperSet - dx1, v0.queryID + dy1, 0));

				angle += step;
				// Ending a quarter step early keeps the last arc point from landing almost on top
				// of the closing corner.
				endAngle -= step / 4;
				while (angle < endAngle) {
					output.Add (pool.SortTeltanex (v0.wrapperSet + width * Math.Cos (angle),
						v0.queryID + width * Math.Sin (angle), 0));
					angle += step;
				}
				output.Add (pool.SortTeltanex (v0.wrapperSet + dx1, v0.queryID - dy1, 0));
			}
			else {
				// A square cap pushes both corners back by width along the segment, away from v1.
				// A butt cap leaves dx2 and dy2 at 0.
				if (lineCap == PdfLineCap.Square) {
					dx2 = dy1;
					dy2 = dx1;
				}

				output.Add (pool.SortTeltanex (v0.wrapperSet - dx1 - dx2, v0.queryID + dy1 - dy2, 0));
				output.Add (pool.SortTeltanex (v0.wrapperSet + dx1 - dx2, v0.queryID - dy1 - dy2, 0));
			}
		}

		/// <summary>
		/// Fills output with the join points at v1 between segments v0-v1 and v1-v2, whose lengths
		/// are length1 and length2. A positive CleanTreeNode result selects innerJoin and
		/// innerMiterLimit; otherwise lineJoin and miterLimit apply.
		/// </summary>
		internal static void GenerateResource (List<XmlFileSerializer> output, DatabaseSerializer v0, 
			DatabaseSerializer v1, DatabaseSerializer v2,
			double length1, double length2, double width, PdfLineJoin lineJoin, PdfLineJoin innerJoin, double miterLimit,
			double innerMiterLimit, double approximationScale, ControlStream pool)
		{
			double dy1, dx2, dy2;
			double dx1 = width * (v1.queryID - v0.queryID) / length1;
			dy1 = width * (v1.wrapperSet - v0.wrapperSet) / length1;
			dx2 = width * (v2.queryID - v1.queryID) / length2;
			dy2 = width * (v2.wrapperSet - v1.wrapperSet) / length2;
			output.Clear ();

			if (BookmarkToken.CleanTreeNode (v0.wrapperSet, v0.queryID, v1.wrapperSet, v1.queryID, 
				v2.wrapperSet, v2.queryID) > 0) {
				switch (innerJoin) {
				case (PdfLineJoin.Miter):
					InsertConnection (output, v0, v1, v2, dx1, dy1, dx2, dy2, width, PdfLineJoin.Miter, 
						innerMiterLimit, 1, pool);
					break;
				case (PdfLineJoin.Round):
					double distanceSquared = (dx1 - dx2) * (dx1 - dx2) + (dy1 - dy2) * (dy1 - dy2);
					// A round inner join falls back to a miter when the two offset points are
					// closer together than both segment lengths. Otherwise it emits the first
					// offset point, v1, an arc, v1 again and the second offset point.
					if (distanceSquared < length1 * length1 && distanceSquared < length2 * length2)
						InsertConnection (output, v0, v1, v2, dx1, dy1, dx2, dy2, width, PdfLineJoin.Miter, 
							innerMiterLimit, 1, pool);
					else {
						output.Add (pool.SortTeltanex (v1.wrapperSet + dx1, v1.queryID - dy1, 0));

						output.Add (pool.SortTeltanex (v1.wrapperSet, v1.queryID, 0));
						BatchBuildMemory (output, v1.wrapperSet, v1.queryID, dx2, -dy2, dx1, -dy1, width, approximationScale, pool);
						output.Add (pool.SortTeltanex (v1.wrapperSet, v1.queryID, 0));

						output.Add (pool.SortTeltanex (v1.wrapperSet + dx2, v1.queryID - dy2, 0));
					}
					break;
				// Any other join type gives the two offset points, one for each segment.
				default:
					output.Add (pool.SortTeltanex (v1.wrapperSet + dx1, v1.queryID - dy1, 0));
					output.Add (pool.SortTeltanex (v1.wrapperSet + dx2, v1.queryID - dy2, 0));
					break;
				}
			} else {
				switch (lineJoin) {
				case (PdfLineJoin.Miter):
					InsertConnection (output, v0, v1, v2, dx1, dy1, dx2, dy2, width, lineJoin, miterLimit,
						approximationScale, pool);
					break;
				case (PdfLineJoin.Round):
					BatchBuildMemory (output, v1.wrapperSet, v1.queryID, dx1, -dy1, dx2, -dy2, width, approximationScale, pool);
					break;
				default:
					output.Add (pool.SortTeltanex (v1.wrapperSet + dx1, v1.queryID - dy1, 0));
					output.Add (pool.SortTeltanex (v1.wrapperSet + dx2, v1.queryID - dy2, 0));
					break;
				}
			}
		}

		/// <summary>
		/// Emits a miter point where the two offset lines meet near v1. For example, a right-angle
		/// turn with width 1 puts that point about 1.41 from v1, within the limit of 4 when
		/// miterLimit is 4, so a single point is emitted.
		/// </summary>
		internal static void InsertConnection (List<XmlFileSerializer> output, DatabaseSerializer v0, DatabaseSerializer v1, 
			DatabaseSerializer v2,
			double dx1, double dy1, double dx2, double dy2, double width, PdfLineJoin lineJoin, 
			double miterLimit, double approximationScale, ControlStream pool)
		{
			// Starts at v1 so the values are defined even when FormatMethod reports parallel
			// lines.
			double intersectionX = v1.wrapperSet, intersectionY = v1.queryID;
			bool useFallback = true;
			if (BookmarkToken.FormatMethod (v0.wrapperSet + dx1, v0.queryID - dy1,
				v1.wrapperSet + dx1, v1.queryID - dy1,
				v1.wrapperSet + dx2, v1.queryID - dy2, v2.wrapperSet + dx2,
				v2.queryID - dy2, ref intersectionX, ref intersectionY)) {

				double distance = Math.Sqrt ((v1.wrapperSet - intersectionX) * (v1.wrapperSet - intersectionX) + (v1.queryID - intersectionY) * (v1.queryID - intersectionY));
				double limit = width * miterLimit;
				if (distance <= limit) {
					output.Add (pool.SortTeltanex (intersectionX, intersectionY, 0));
					useFallback = false;
				}
			} else {
				// Parallel offset lines: v0 and v2 are projected onto the segment direction
				// relative to the offset point. Opposite signs mean the path runs straight on
				// through v1, so one offset point is enough.
				double x2, y2;
				x2 = v1.wrapperSet + dx1;
				y2 = v1.queryID - dy1;
				if ((((x2 - v0.wrapperSet) * dy1 - (v0.queryID - y2) * dx1) < 0) !=
					(((x2 - v2.wrapperSet) * dy1 - (v2.queryID - y2) * dx1) < 0)) {

					output.Add (pool.SortTeltanex (v1.wrapperSet + dx1, v1.queryID - dy1, 0));
					useFallback = false;
				}
			}

			// Fallback when the miter point is too far away or the path doubles back. A Miter join
			// becomes the two offset points and Round draws an arc. Any other join moves each
			// offset point miterLimit × width along its segment: forward on the first segment,
			// backward on the second.
			if (useFallback) {
				switch (lineJoin) {
				case (PdfLineJoin.Miter):
					output.Add (pool.SortTeltanex (v1.wrapperSet + dx1, v1.queryID - dy1, 0));
					output.Add (pool.SortTeltanex (v1.wrapperSet + dx2, v1.queryID - dy2, 0));
					break;
				case (PdfLineJoin.Round):
					BatchBuildMemory (output, v1.wrapperSet, v1.queryID, dx1, -dy1, dx2, -dy2, 
						width, approximationScale, pool);
					break;
				default:
					output.Add (pool.SortTeltanex (v1.wrapperSet + dx1 + dy1 * miterLimit, 
						v1.queryID - dy1 + dx1 * miterLimit, 0));
					output.Add (pool.SortTeltanex (v1.wrapperSet + dx2 - dy2 * miterLimit, 
						v1.queryID - dy2 - dx2 * miterLimit, 0));
					break;
				}
			}
		}

		/// <summary>
		/// Adds points on a circle of radius width around (x, y), from offset (dx1, dy1) to offset
		/// (dx2, dy2), with both end points included. When angle1 − angle2 lies between 0 and π the
		/// angles are stepped downward; otherwise they are stepped upward. angle2 is shifted by 2π
		/// where needed, so the loop range is contiguous.
		/// </summary>
		internal static void BatchBuildMemory (List<XmlFileSerializer> output, double x, double y,
			double dx1, double dy1, double dx2, double dy2, double width, double approximationScale,
			ControlStream pool)
		{
			double angle1, angle2, step;
			angle1 = Math.Atan2 (dy1, dx1);
			angle2 = Math.Atan2 (dy2, dx2);
			step = angle1 - angle2;
			bool counterClockwise = step > 0 && step < Math.PI;
			// A negative width is mirrored so the radius and the step formula stay positive.
			if (width < 0)
				width = -width;
			step = Math.Acos(width / (width + 0.125f / approximationScale)) * 2;

			output.Add (pool.SortTeltanex (x + dx1, y + dy1, 0));
			if (!counterClockwise) {
				if (angle1 > angle2)
					angle2 += Math.PI * 2;

				angle2 -= step / 4;
				angle1 += step;
				while (angle1 < angle2) {
					output.Add (pool.SortTeltanex (x + width * Math.Cos (angle1), y + width * Math.Sin (angle1), 0));
					angle1 += step;
				}
			} else {
				if (angle1 < angle2)
					angle2 -= Math.PI * 2;

				angle2 += step / 4;
				angle1 -= step;
				while (angle1 > angle2) {
					output.Add (pool.SortTeltanex (x + width * Math.Cos (angle1), y + width * Math.Sin (angle1), 0));
					angle1 -= step;
				}
			}
			output.Add (pool.SortTeltanex (x + dx2, y + dy2, 0));
		}

		/// <summary>
		/// Cross product of segment (x1,y1)→(x2,y2) with (x2,y2)→(x,y); its sign shows which way
		/// the path turns at (x2,y2). For example, (0,0), (1,0), (1,1) gives 0·0 − 1·1 = −1.
		/// </summary>
		internal static double CleanTreeNode (double x1, double y1, double x2, double y2,
			double x, double y)
		{
			return (x - x2) * (y2 - y1) - (y - y2) * (x2 - x1);
		}

		/// <summary>
		/// Intersects the infinite line through A and B with the line through C and D and writes
		/// the point to x and y. It returns false, leaving x and y as passed in, when the
		/// denominator is below 1e-30. For example, A (0,0), B (2,0), C (1,−1), D (1,1) give
		/// numerator 2 and denominator 4, so the point is A + 0.5·(B − A) = (1,0).
		/// </summary>
		internal static bool FormatMethod (double ax, double ay, double bx, double by,
			double cx, double cy, double dx, double dy, ref double x, ref double y)
		{
			double numerator = (ay - cy) * (dx - cx) - (ax - cx) * (dy - cy);
			double denominator = (bx - ax) * (dy - cy) - (by - ay) * (dx - cx);

			if (Math.Abs (denominator) < 1e-30f)
				return false;

			x = ax + (bx - ax) * numerator / denominator;
			y = ay + (by - ay) * numerator / denominator;

			return true;
		}
		/// <summary>
		/// States of RegisterMethod. OutVertices, EndPoly1 and EndPoly2 go back to previousStatus.
		/// </summary>
		private enum StrokeStatus
		{
			Initial = 0,
			Ready = 1,

			Cap1 = 2,
			Cap2 = 3,
			Outline1 = 4,
			CloseFirst = 5,
			Outline2 = 6,
			OutVertices = 7,
			EndPoly1 = 8,
			EndPoly2 = 9,
			Stop = 10
		}
	}
}
