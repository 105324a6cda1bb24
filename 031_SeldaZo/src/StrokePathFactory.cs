/*
 * Turns a list of vertices into the outline of a stroke of a given width and hands it out one
 * point per ExtractToolbar call through ref x and y. QuoteVector collects vertices,
 * DeployDirectory finalises them and rewinds, and ExtractToolbar walks a state machine. An open
 * path gets a start cap, joins down one side, an end cap and joins back along the other side; a
 * closed path gets joins around each side as two contours. Each stage refills outputPoints through
 * DisconnectProject for caps or CheckDevice for joins, which uses DetachProcess for miters and
 * Attach for arcs. EmitPoints then returns those points in order.
 */
using System;
using System.Windows;
using MivaFen.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class StrokePathFactory : RegistryTable
    {
        /// <summary>
        /// ExtractToolbar's stages. EmitPoints drains outputPoints and then moves to nextState,
        /// which the stage that filled the list has set.
        /// </summary>
        private enum StrokeState
        {
            Start,
            Ready,
            StartCap,
            EndCap,
            ForwardJoins,
            BackwardStart,
            BackwardJoins,
            EmitPoints,
            CloseForward,
            CloseBackward,
            Done
        }

        internal StrokePathFactory(ImageHelper outputPointFactory, XmlFileInvoker vertexFactory)
		{
			vertices = new SelectionList();
			outputPoints = new System.Collections.Generic.List<ActionConverter>();
			// Default stroke: width 1 (stored as half), miter limit 4, butt caps, miter joins,
			// scale 1.
			halfWidth = 0.5;
			miterLimit = 4.0;
			innerMiterLimit = 1.0099999904632568;
			scale = 1.0;
			lineCap = PdfLineCap.Butt;
			lineJoin = PdfLineJoin.Miter;
			innerJoin = PdfLineJoin.Miter;
			closed = 0;
			state = StrokeState.Start;
			vertexIndex = 0;
			outputIndex = 0;

            this.outputPointFactory = outputPointFactory;
            this.vertexFactory = vertexFactory;
        }

		XmlFileInvoker vertexFactory;
		ImageHelper outputPointFactory;
		/// <summary>
		/// Each vertex's timerCount is read as the length of the segment from that vertex to the
		/// next one.
		/// </summary>
		SelectionList vertices;
		/// <summary>
		/// Points of the current cap or join. Each stage clears and refills them, and EmitPoints
		/// reads them back through outputIndex.
		/// </summary>
		System.Collections.Generic.List<ActionConverter> outputPoints;
		double halfWidth;
		double miterLimit;
		double innerMiterLimit;
		/// <summary>
		/// Used only for arc tolerance: arcs step so each chord stays within about 0.125 / scale of
		/// the circle, so a larger scale gives more points.
		/// </summary>
		double scale;
		PdfLineCap lineCap;
		PdfLineJoin lineJoin;
		PdfLineJoin innerJoin;
		/// <summary>
		/// Nonzero for a closed path. DeployDirectory clears it when fewer than three vertices
		/// remain.
		/// </summary>
		int closed;
		StrokeState state;
		StrokeState nextState;
		int vertexIndex;
		int outputIndex;

		/// <summary>
		/// Full stroke width, stored halved: setting 3 stores 1.5, the offset applied on each side
		/// of the path.
		/// </summary>
		internal double ViewTemplate
		{
			get
			{
				return halfWidth * 2;
			}
			set
			{
				halfWidth = value / 2.0;
			}
		}

		internal double SelectComponent
		{
			get
			{
				return miterLimit;
			}
			set
			{
				miterLimit = value;
			}
		}

		internal double ChangeBookmark
		{
			get
			{
				return innerMiterLimit;
			}
			set
			{
				innerMiterLimit = value;
			}
		}

		internal double CleanProcess
		{
			get
			{
				return scale;
			}
			set
			{
				scale = value;
			}
		}

		internal PdfLineCap IncreaseToolbox
		{
			get
			{
				return lineCap;
			}
			set
			{
				lineCap = value;
			}
		}

		internal PdfLineJoin PublishToolbar
		{
			get
			{
				return lineJoin;
			}
			set
			{
				lineJoin = value;
			}
		}

		internal PdfLineJoin ReduceCondition
		{
			get
			{
				return innerJoin;
			}
			set
			{
				innerJoin = value;
			}
		}

		/// <summary>
		/// Full reset that clears vertices and output and restores every style setting to the
		/// constructor defaults. ClearPath below keeps the style settings.
		/// </summary>
		internal void TestCommand()
		{
			vertices.activeColor.Clear();
			outputPoints.Clear();
			halfWidth = 0.5;
			miterLimit = 4.0;
			innerMiterLimit = 1.0099999904632568;
			scale = 1.0;
			lineCap = PdfLineCap.Butt;
			lineJoin = PdfLineJoin.Miter;
			innerJoin = PdfLineJoin.Miter;
			closed = 0;
			state = StrokeState.Start;
			vertexIndex = 0;
			outputIndex = 0;
		}

		internal override void ClearPath()
		{
			vertices.activeColor.Clear();
			closed = 0;
			state = StrokeState.Start;
		}

		/// <summary>
		/// Any added point sets state to Start, so the next ExtractToolbar call finalises the list
		/// again. How ServerInvoker classifies the flags decides which vertex-list method receives
		/// the point, or else the flags set closed.
		/// </summary>
		internal override void QuoteVector(double x, double y, int flags)
		{
			state = StrokeState.Start;
			if (ServerInvoker.InsertServer(flags))
			{
				vertices.QuoteTeltanex(vertexFactory.QuoteTeltanex(x, y, flags));
				return;
			}
			if (ServerInvoker.FreeQueue(flags))
			{
				vertices.RemoveMethod(vertexFactory.QuoteTeltanex(x, y, flags));
				return;
			}
			closed = ServerInvoker.ClearPath(flags);
		}

		internal override void DeployDirectory(int flags)
		{
			// Vertices are finalised only when coming from Start, so rewinding an already prepared
			// path does not rebuild the list.
			if (state == StrokeState.Start)
			{
				vertices.FreeBuilder(closed != 0);
				// A closed shape needs at least three vertices; with fewer, the path is stroked as
				// open.
				if (vertices.activeColor.Count < 3)
				{
					closed = 0;
				}
			}
			state = StrokeState.Ready;
			vertexIndex = 0;
			outputIndex = 0;
		}

		/// <summary>
		/// Each call yields one point: command 1 for a contour's first point and 2 for the rest.
		/// Code 95 follows a closed path's forward contour and 111 follows the last contour. The
		/// loop leaves only once ServerInvoker.DisableStore accepts the current command; command
		/// becomes 0 when there are too few vertices or in Done.
		/// </summary>
		internal override int ExtractToolbar(ref double x, ref double y)
		{
			int command = 2;
			while (!ServerInvoker.DisableStore(command))
			{
				switch (state)
				{
					case StrokeState.Start:
					case StrokeState.Ready:
						{
							if (state == StrokeState.Start)
							{
								DeployDirectory(0);
							}

							int count = vertices.activeColor.Count;
							// An open path needs two vertices and a closed one three; otherwise
							// command becomes 0.
							if (count < 2 + ((closed != 0) ? 1 : 0))
							{
								command = 0;
							}
							else
							{
								// A closed path has no caps and starts directly with the join at
								// vertex 0.
								state = ((closed != 0) ? StrokeState.ForwardJoins : StrokeState.StartCap);
								command = 1;
								vertexIndex = 0;
								outputIndex = 0;
							}
						}
						break;

					case StrokeState.StartCap:
						{
							// Vertex 0's timerCount serves as the first segment's length, and the
							// forward joins then start at vertex 1.
							StrokePathFactory.DisconnectProject(outputPoints, vertices.activeColor[0], vertices.activeColor[1], vertices.activeColor[0].timerCount, lineCap, halfWidth, scale, outputPointFactory);
							vertexIndex = 1;
							nextState = StrokeState.ForwardJoins;
							state = StrokeState.EmitPoints;
							outputIndex = 0;
						}
						break;

					case StrokeState.EndCap:
						{
							int count = vertices.activeColor.Count;
							// The end cap is built at the last vertex, looking back toward the one
							// before it, so it turns from the forward side to the return side. The
							// backward joins then start from vertexIndex, which is now count - 1.
							StrokePathFactory.DisconnectProject(outputPoints, vertices.activeColor[count - 1], vertices.activeColor[count - 2], vertices.activeColor[count - 2].timerCount, lineCap, halfWidth, scale, outputPointFactory);
							nextState = StrokeState.BackwardJoins;
							state = StrokeState.EmitPoints;
							outputIndex = 0;
						}
						break;

					case StrokeState.ForwardJoins:
						{
							int count = vertices.activeColor.Count;
							// Open paths join vertices 1 through count - 2; closed paths join
							// every vertex, with indices wrapping modulo count.
							if ((closed != 0) ? vertexIndex >= count : vertexIndex >= count - 1)
							{
								if (closed != 0)
								{
									nextState = StrokeState.BackwardStart;
									state = StrokeState.CloseForward;
								}
								else
								{
									state = StrokeState.EndCap;
								}
								break;
							}
							// A vertex whose wrapperInstance has bit 128 set is always mitered,
							// whatever lineJoin is.
							PdfLineJoin join = (((PathLoader)(object)vertices.activeColor[vertexIndex]).wrapperInstance & 128) != 0 ? PdfLineJoin.Miter : lineJoin;
							// The join at vertex i uses i - 1 and i + 1 as neighbours. The
							// incoming length is the previous vertex's timerCount and the outgoing
							// length is vertex i's own.
							StrokePathFactory.CheckDevice(outputPoints, vertices.activeColor[(vertexIndex + count - 1) % count], vertices.activeColor[vertexIndex], vertices.activeColor[(vertexIndex + 1) % count], vertices.activeColor[(vertexIndex + count - 1) % count].timerCount, vertices.activeColor[vertexIndex].timerCount, halfWidth, join, innerJoin, miterLimit, innerMiterLimit, scale, outputPointFactory);
							vertexIndex++;
							nextState = state;
							state = StrokeState.EmitPoints;
							outputIndex = 0;
						}
						break;

					case StrokeState.BackwardStart:
					case StrokeState.BackwardJoins:
						{
							if (state == StrokeState.BackwardStart)
							{
								state = StrokeState.BackwardJoins;
								command = 1;
							}

							// Open paths stop after joining vertex 1, since vertex 0 got the start
							// cap; closed paths go down to vertex 0.
							if (vertexIndex <= ((closed == 0) ? 1 : 0))
							{
								state = StrokeState.CloseBackward;
								nextState = StrokeState.Done;
							}
							else
							{
								vertexIndex--;
								PdfLineJoin join = (((PathLoader)(object)vertices.activeColor[vertexIndex]).wrapperInstance & 128) != 0 ? PdfLineJoin.Miter : lineJoin;
								int count = vertices.activeColor.Count;
								// Walking back swaps the neighbours and lengths, so CheckDevice
								// offsets toward the side the forward pass did not cover.
								StrokePathFactory.CheckDevice(outputPoints, vertices.activeColor[(vertexIndex + 1) % count], vertices.activeColor[vertexIndex], vertices.activeColor[(vertexIndex + count - 1) % count], vertices.activeColor[vertexIndex].timerCount, vertices.activeColor[(vertexIndex + count - 1) % count].timerCount, halfWidth, join, innerJoin, miterLimit, innerMiterLimit, scale, outputPointFactory);
								nextState = state;
								state = StrokeState.EmitPoints;
								outputIndex = 0;
							}
						}
						break;

					case StrokeState.EmitPoints:
						// Once the group is drained, control moves to the stage saved in nextState
						// without returning.
						if (outputIndex >= outputPoints.Count)
						{
							state = nextState;
						}
						else
						{
							ActionConverter point = outputPoints[outputIndex++];
							x = point.activeColor;
							y = point.firstCancel;
							return command;
						}
						break;

					case StrokeState.CloseForward:
						state = nextState;
						// These codes are returned as they are, with no point, and the next call
						// resumes at nextState.
						return 95;

					case StrokeState.CloseBackward:
						state = nextState;
						return 111;

					case StrokeState.Done:
						command = 0;
						break;
				}
			}
			return command;
		}

		internal static void ToggleProject(double[] result, DockingPaneDictionary start, DockingPaneDictionary end, double length, double halfWidth)
		{
			// Despite the names, normalX is the scaled y-difference and normalY the scaled
			// x-difference, so (-normalX, normalY) is the segment direction rotated by +90
			// degrees. result gets that offset point, then the opposite one.
			double normalX = (end.logLength - start.logLength) * halfWidth / length;
			double normalY = (end.firstCancel - start.firstCancel) * halfWidth / length;
			result[0] = start.firstCancel - normalX;
			result[1] = start.logLength + normalY;
			result[2] = start.firstCancel + normalX;
			result[3] = start.logLength - normalY;
		}

		/// <summary>
		/// Fills points with the cap at start for the segment toward next. Butt and square caps
		/// give two offset points; a round cap gives a half circle of points.
		/// </summary>
		internal static void DisconnectProject(System.Collections.Generic.List<ActionConverter> points, DockingPaneDictionary start, DockingPaneDictionary next, double length, PdfLineCap cap, double halfWidth, double scale, ImageHelper factory)
        {
			points.Clear();

			double normalX = (next.logLength - start.logLength) / length;
			double normalY = (next.firstCancel - start.firstCancel) / length;
			double extendX = 0.0;
			double extendY = 0.0;
			normalX *= halfWidth;
			normalY *= halfWidth;
			if (cap != PdfLineCap.Round)
			{
				if (cap == PdfLineCap.Square)
				{
					// A square cap moves both offset points back by half the width along the
					// segment, away from next.
					extendX = normalY;
					extendY = normalX;
				}
				points.Add(factory.QuoteTeltanex(start.firstCancel - normalX - extendX, start.logLength + normalY - extendY, 0));
				points.Add(factory.QuoteTeltanex(start.firstCancel + normalX - extendX, start.logLength - normalY - extendY, 0));
				return;
			}

			double angle = Math.Atan2(normalY, -normalX);
			double endAngle = (angle + 3.1415926535897931);
			// Angular step that keeps each chord within about 0.125 / scale of the circle.
			// Example: halfWidth 1 and scale 1 give 2 * acos(1 / 1.125), about 0.952 radians, so a
			// half turn gets three inner points before the end point.
			double step = Math.Acos(halfWidth / (halfWidth + 0.125 / scale)) * 2.0;
			points.Add(factory.QuoteTeltanex(start.firstCancel - normalX, start.logLength + normalY, 0));
			angle += step;
			// Stopping a quarter step short keeps the last inner point from nearly coinciding with
			// the end point.
			endAngle -= step / 4.0;
			while (angle < endAngle)
			{
				points.Add(factory.QuoteTeltanex(start.firstCancel + halfWidth * Math.Cos(angle), start.logLength + halfWidth * Math.Sin(angle), 0));
				angle += step;
			}
			points.Add(factory.QuoteTeltanex(start.firstCancel + normalX, start.logLength - normalY, 0));
		}

		/// <summary>
		/// Fills points with the join at current between the segments from previous and to next.
		/// The offsets (inX, -inY) and (outX, -outY) are the directions rotated by -90 degrees. A
		/// turn toward that side is an inner corner and uses innerJoin; any other turn uses join.
		/// </summary>
		internal static void CheckDevice(System.Collections.Generic.List<ActionConverter> points, DockingPaneDictionary previous, DockingPaneDictionary current, DockingPaneDictionary next, double previousLength, double nextLength, double halfWidth, PdfLineJoin join, PdfLineJoin innerJoin, double miterLimit, double innerMiterLimit, double scale, ImageHelper factory)
		{
			double inX = halfWidth * (current.logLength - previous.logLength) / previousLength;
			double inY = halfWidth * (current.firstCancel - previous.firstCancel) / previousLength;
			double outX = halfWidth * (next.logLength - current.logLength) / nextLength;
			double outY = halfWidth * (next.firstCancel - current.firstCancel) / nextLength;
			points.Clear();
			// DetachTreeNode is positive for a turn toward the offset side; for example, (0,0),
			// (1,0), (1,-1) gives 1.
			if (StrokePathFactory.DetachTreeNode(previous.firstCancel, previous.logLength, current.firstCancel, current.logLength, next.firstCancel, next.logLength) > 0.0)
			{
				switch (innerJoin)
				{
					case PdfLineJoin.Miter:
						DetachProcess(points, previous, current, next, inX, inY, outX, outY, halfWidth, PdfLineJoin.Miter, innerMiterLimit, 1.0, factory);
						return;

					case PdfLineJoin.Round:
					{
						// When the two offset points are closer together than both segments are
						// long, the inner corner is resolved as a miter intersection. Otherwise a
						// fan through the centre point is emitted.
						double distance = (inX - outX) * (inX - outX) + (inY - outY) * (inY - outY);
						if (distance < previousLength * previousLength && distance < nextLength * nextLength)
						{
							DetachProcess(points, previous, current, next, inX, inY, outX, outY, halfWidth, PdfLineJoin.Miter, innerMiterLimit, 1.0, factory);
							return;
						}
						points.Add(factory.QuoteTeltanex(current.firstCancel + inX, current.logLength - inY, 0));
						double centerX = current.firstCancel;
						double centerY = current.logLength;
						points.Add(factory.QuoteTeltanex(centerX, centerY, 0));
						StrokePathFactory.Attach(points, centerX, centerY, outX, -outY, inX, -inY, halfWidth, scale, factory);
						points.Add(factory.QuoteTeltanex(centerX, centerY, 0));
						points.Add(factory.QuoteTeltanex(current.firstCancel + outX, current.logLength - outY, 0));
						return;
					}
				}
				points.Add(factory.QuoteTeltanex(current.firstCancel + inX, current.logLength - inY, 0));
				points.Add(factory.QuoteTeltanex(current.firstCancel + outX, current.logLength - outY, 0));
				return;
			}

			switch (join)
			{
				case PdfLineJoin.Miter:
					DetachProcess(points, previous, current, next, inX, inY, outX, outY, halfWidth, join, miterLimit, scale, factory);
					return;

				case PdfLineJoin.Round:
					// Round outer join: an arc around current from the incoming offset to the
					// outgoing offset.
					StrokePathFactory.Attach(points, current.firstCancel, current.logLength, inX, -inY, outX, -outY, halfWidth, scale, factory);
					return;

				default:
					points.Add(factory.QuoteTeltanex(current.firstCancel + inX, current.logLength - inY, 0));
					points.Add(factory.QuoteTeltanex(current.firstCancel + outX, current.logLength - outY, 0));
					return;
			}
		}

		/// <summary>
		/// Emits one miter point where the two offset lines meet if its distance from current is at
		/// most halfWidth * miterLimit. For example, halfWidth 0.5 and limit 4 allow 2, enough for
		/// a right angle (about 0.71) but not a 10-degree turn (about 5.7). Otherwise it falls back
		/// to join.
		/// </summary>
		internal static void DetachProcess(System.Collections.Generic.List<ActionConverter> points, DockingPaneDictionary previous, DockingPaneDictionary current, DockingPaneDictionary next, double inX, double inY, double outX, double outY, double halfWidth, PdfLineJoin join, double miterLimit, double scale, ImageHelper factory)
		{
			double miterX = current.firstCancel;
			double miterY = current.logLength;
			bool useJoin = true;

			if (StrokePathFactory.ViewIcon(previous.firstCancel + inX, previous.logLength - inY, current.firstCancel + inX, current.logLength - inY, current.firstCancel + outX, current.logLength - outY, next.firstCancel + outX, next.logLength - outY, ref miterX, ref miterY))
			{
				double miterLength = Math.Sqrt((current.firstCancel - miterX) * (current.firstCancel - miterX) + (current.logLength - miterY) * (current.logLength - miterY));
				double limit = halfWidth * miterLimit;
				if (miterLength <= limit)
				{
					points.Add(factory.QuoteTeltanex(miterX, miterY, 0));
					useJoin = false;
				}
			}
			else
			{
				double cornerX = current.firstCancel + inX;
				double cornerY = current.logLength - inY;
				// For parallel offset lines, this compares the projections of previous and next
				// onto the travel direction (inY, inX) from the corner. Differing signs mean the
				// path runs straight on and one point is enough; a reversal falls through to the
				// join.
				if ((cornerX - previous.firstCancel) * inY - (previous.logLength - cornerY) * inX < 0.0 != (cornerX - next.firstCancel) * inY - (next.logLength - cornerY) * inX < 0.0)
				{
					points.Add(factory.QuoteTeltanex(current.firstCancel + inX, current.logLength - inY, 0));
					useJoin = false;
				}
			}

			if (useJoin)
			switch (join)
			{
				// A miter that is too long falls back to a bevel: the two offset points.
				case PdfLineJoin.Miter:
					points.Add(factory.QuoteTeltanex(current.firstCancel + inX, current.logLength - inY, 0));
					points.Add(factory.QuoteTeltanex(current.firstCancel + outX, current.logLength - outY, 0));
					break;

				case PdfLineJoin.Round:
					StrokePathFactory.Attach(points, current.firstCancel, current.logLength, inX, -inY, outX, -outY, halfWidth, scale, factory);
					break;

				default:
					// Other join types extend each offset point by halfWidth * miterLimit along
					// its segment: forward along the incoming one and backward along the outgoing
					// one.
					points.Add(factory.QuoteTeltanex(current.firstCancel + inX + inY * miterLimit, current.logLength - inY + inX * miterLimit, 0));
					points.Add(factory.QuoteTeltanex(current.firstCancel + outX - outY * miterLimit, current.logLength - outY - outX * miterLimit, 0));
					break;
			}
		}

		/// <summary>
		/// Emits an arc around (centerX, centerY) from offset (startX, startY) to (endX, endY),
		/// with both endpoints included. It runs clockwise when the start angle exceeds the end
		/// angle by less than pi, and counter-clockwise otherwise. The end angle is shifted by a
		/// full turn where needed so the loop runs toward it.
		/// </summary>
		internal static void Attach(System.Collections.Generic.List<ActionConverter> points, double centerX, double centerY, double startX, double startY, double endX, double endY, double radius, double scale, ImageHelper factory)
		{
			double angle = Math.Atan2(startY, startX);
			double endAngle = Math.Atan2(endY, endX);
			double delta = angle - endAngle;
			bool clockwise = delta > 0.0 && delta < 3.1415926535897931;
			// A negative radius is treated as its absolute value.
			if (radius < 0.0)
			{
                radius = -radius;
            }

			// delta is reused as the angular step, with the same 0.125 / scale tolerance as round
			// caps.
			delta = Math.Acos(radius / (radius + 0.125 / scale)) * 2.0;
			points.Add(factory.QuoteTeltanex(centerX + startX, centerY + startY, 0));
			if (!clockwise)
			{
				if (angle > endAngle)
				{
					endAngle += 6.2831853071795862;
				}
				endAngle -= delta / 4.0;
				angle += delta;
				while (angle < endAngle)
				{
					points.Add(factory.QuoteTeltanex(centerX + radius * Math.Cos(angle), centerY + radius * Math.Sin(angle), 0));
					angle += delta;
				}
			}
			else
			{
				if (angle < endAngle)
				{
					endAngle -= 6.2831853071795862;
				}
				endAngle += delta / 4.0;
				angle -= delta;
				while (angle > endAngle)
				{
					points.Add(factory.QuoteTeltanex(centerX + radius * Math.Cos(angle), centerY + radius * Math.Sin(angle), 0));
					angle -= delta;
				}
			}
			points.Add(factory.QuoteTeltanex(centerX + endX, centerY + endY, 0));
		}

		/// <summary>
		/// Negated cross product of (p2 - p1) and (p3 - p2): zero for collinear points, and its
		/// sign tells which way the path turns at p2.
		/// </summary>
		internal static double DetachTreeNode(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			return (x3 - x2) * (y2 - y1) - (y3 - y2) * (x2 - x1);
		}

		/// <summary>
		/// Intersects the infinite lines through p1, p2 and through p3, p4 and writes the point
		/// into x and y. It returns false and leaves x and y unchanged when the lines are parallel
		/// or nearly so.
		/// </summary>
		internal static bool ViewIcon(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, ref double x, ref double y)
		{
			double numerator = (y1 - y3) * (x4 - x3) - (x1 - x3) * (y4 - y3);
			double denominator = (x2 - x1) * (y4 - y3) - (y2 - y1) * (x4 - x3);
			if (Math.Abs(denominator) < 1.0000000031710769E-30)
			{
				return false;
			}
			x = x1 + (x2 - x1) * numerator / denominator;
			y = y1 + (y2 - y1) * numerator / denominator;
			return true;
		}
	}
}
