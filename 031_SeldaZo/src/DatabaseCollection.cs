/*
 * Turns a path of vertices into the outline of its stroke and hands out one outline vertex per
 * call to UnregisterStore. CleanPath either feeds transformed vertices into polygon or records the
 * close flag, and ListBitmap finalises the vertex list. UnregisterStore then walks a state
 * machine. An open path goes through start cap, joins forward, end cap and joins backward. A
 * closed path gets a forward contour and a separate backward contour. The static helpers build
 * caps, joins and arcs into the shared points list, which Emit drains before the walk moves on.
 */
using System;
namespace SeldaZo
{
	internal class DatabaseCollection : PathToken
	{
		/// <summary>
		/// These are the steps of the outline walk. Emit sits between the other steps to hand out
		/// buffered points, and nextState says where to continue after it.
		/// </summary>
		private enum ActionScope
		{
			Initial,
			Prepared,
			StartCap,
			EndCap,
			Forward,
			BeginBackward,
			Backward,
			Emit,
			CloseForward,
			CloseBackward,
			Done
		}

		private Selection transform;

		private DialogDictionary pointFactory;

		private DirectoryDesigner polygon = new DirectoryDesigner();

		/// <summary>
		/// Scratch list holding the points of the current cap or join; each helper refills it, and
		/// Emit returns the points one at a time.
		/// </summary>
		private System.Collections.Generic.List<FileType> points = new System.Collections.Generic.List<FileType>();

		/// <summary>
		/// Half the stroke width. SearchToolbox exposes the full width, so setting it to 3 stores
		/// 1.5.
		/// </summary>
		private double halfWidth = 0.5;

		private double miterLimit = 4.0;

		private double innerMiterLimit = 1.0099999904632568;

		private double approximationScale = 1.0;

		private MivaFen.Graphics.PdfLineCap lineCap;

		private MivaFen.Graphics.PdfLineJoin lineJoin;

		private MivaFen.Graphics.PdfLineJoin innerJoin;

		/// <summary>
		/// Non-zero for a closed path. It is set from DirectorySerializer.CleanPath and reset to 0
		/// when fewer than three vertices remain.
		/// </summary>
		private int closed;

		private DatabaseCollection.ActionScope state = DatabaseCollection.ActionScope.Initial;

		private DatabaseCollection.ActionScope nextState;

		/// <summary>
		/// The vertex whose join is built next; it counts up in Forward and down in Backward.
		/// </summary>
		private int vertexIndex;

		/// <summary>
		/// The next position in points for Emit to return.
		/// </summary>
		private int pointIndex;

		internal double SearchToolbox
		{
			get
			{
				return this.halfWidth * 2.0;
			}
			set
			{
				this.halfWidth = value / 2.0;
			}
		}

		internal double ToggleAssistant
		{
			get
			{
				return this.miterLimit;
			}
			set
			{
				this.miterLimit = value;
			}
		}

		internal double AttachBuilder
		{
			get
			{
				return this.innerMiterLimit;
			}
			set
			{
				this.innerMiterLimit = value;
			}
		}

		internal double SelectServer
		{
			get
			{
				return this.approximationScale;
			}
			set
			{
				this.approximationScale = value;
			}
		}

		internal MivaFen.Graphics.PdfLineCap SaveBuilder
		{
			get
			{
				return this.lineCap;
			}
			set
			{
				this.lineCap = value;
			}
		}

		internal MivaFen.Graphics.PdfLineJoin CloneXmlFile
		{
			get
			{
				return this.lineJoin;
			}
			set
			{
				this.lineJoin = value;
			}
		}

		internal MivaFen.Graphics.PdfLineJoin ExitDevice
		{
			get
			{
				return this.innerJoin;
			}
			set
			{
				this.innerJoin = value;
			}
		}

		internal DatabaseCollection(DialogDictionary factory, Selection transform)
		{
			this.pointFactory = factory;
			this.transform = transform;
		}

		/// <summary>
		/// Unlike EditSolution, which keeps the settings, this restores every setting to its
		/// default as well as clearing vertices and walk state.
		/// </summary>
		internal void PublishDomain()
		{
			this.polygon.generator.Clear();
			this.points.Clear();
			this.halfWidth = 0.5;
			this.miterLimit = 4.0;
			this.innerMiterLimit = 1.0099999904632568;
			this.approximationScale = 1.0;
			this.lineCap = MivaFen.Graphics.PdfLineCap.Butt;
			this.lineJoin = MivaFen.Graphics.PdfLineJoin.Miter;
			this.innerJoin = MivaFen.Graphics.PdfLineJoin.Miter;
			this.closed = 0;
			this.state = DatabaseCollection.ActionScope.Initial;
			this.vertexIndex = 0;
			this.pointIndex = 0;
		}

		internal override void EditSolution()
		{
			this.polygon.generator.Clear();
			this.closed = 0;
			this.state = DatabaseCollection.ActionScope.Initial;
		}

		internal override void CleanPath(double x, double y, int command)
		{
			// Any new command restarts the walk, so the next UnregisterStore call prepares the
			// vertex list again.
			this.state = DatabaseCollection.ActionScope.Initial;
			// DirectorySerializer classifies the command. Two kinds add a transformed vertex
			// through different polygon calls, and any other command stores its close flag.
			if (DirectorySerializer.OpenStream(command))
			{
				this.polygon.ConnectPath(this.transform.ConnectPath(x, y, command));
			}
			else if (DirectorySerializer.ResolveProject(command))
			{
				this.polygon.ShowStub(this.transform.ConnectPath(x, y, command));
			}
			else
			{
				this.closed = DirectorySerializer.CleanPath(command);
			}
		}

		internal override void ListBitmap(int flags)
		{
			// The vertex list is finalised only when coming from Initial, so a second call does
			// not pass it through SortImage again.
			if (this.state == DatabaseCollection.ActionScope.Initial)
			{
				this.polygon.SortImage(this.closed != 0);
				// A closed outline needs at least three vertices; with fewer, the path is stroked
				// as open.
				if (this.polygon.generator.Count < 3)
				{
					this.closed = 0;
				}
			}
			this.state = DatabaseCollection.ActionScope.Prepared;
			this.vertexIndex = 0;
			this.pointIndex = 0;
		}

		/// <summary>
		/// Returns a command and sets x and y to the next outline vertex, looping over internal
		/// steps until DirectorySerializer.HideSolution accepts the command. The first vertex of
		/// each contour comes with command 1 and later ones with 2. CloseForward returns 95,
		/// CloseBackward returns 111, and Done gives 0.
		/// </summary>
		internal override int UnregisterStore(ref double x, ref double y)
		{
			int count = 0;
			int command = 2;
			while (!DirectorySerializer.HideSolution(command))
			{
				MivaFen.Graphics.PdfLineJoin join;
				switch (this.state)
				{
				case DatabaseCollection.ActionScope.Initial:
				case DatabaseCollection.ActionScope.Prepared:
					if (this.state == DatabaseCollection.ActionScope.Initial)
					{
						this.ListBitmap(0);
					}
					// An open stroke needs two vertices and a closed one three; with fewer, the
					// state stays at Prepared and command becomes 0.
					if (this.polygon.generator.Count < 2 + ((this.closed != 0) ? 1 : 0))
					{
						command = 0;
					}
					else
					{
						// Closed paths have no caps and start joining at vertex 0, while open
						// paths begin with the cap at vertex 0.
						this.state = ((this.closed != 0) ? DatabaseCollection.ActionScope.Forward : DatabaseCollection.ActionScope.StartCap);
						command = 1;
						this.vertexIndex = 0;
						this.pointIndex = 0;
					}
					break;
				case DatabaseCollection.ActionScope.StartCap:
					// Each vertex's syncObjectLength serves as the length of the segment to the
					// following vertex, and here it is used to normalise the direction from vertex
					// 0 towards vertex 1.
					DatabaseCollection.ViewBookmark(this.points, this.polygon.generator[0], this.polygon.generator[1], this.polygon.generator[0].syncObjectLength, this.lineCap, this.halfWidth, this.approximationScale, this.pointFactory);
					this.vertexIndex = 1;
					this.nextState = DatabaseCollection.ActionScope.Forward;
					this.state = DatabaseCollection.ActionScope.Emit;
					this.pointIndex = 0;
					break;
				case DatabaseCollection.ActionScope.EndCap:
					count = this.polygon.generator.Count;
					DatabaseCollection.ViewBookmark(this.points, this.polygon.generator[count - 1], this.polygon.generator[count - 2], this.polygon.generator[count - 2].syncObjectLength, this.lineCap, this.halfWidth, this.approximationScale, this.pointFactory);
					this.nextState = DatabaseCollection.ActionScope.Backward;
					this.state = DatabaseCollection.ActionScope.Emit;
					this.pointIndex = 0;
					break;
				case DatabaseCollection.ActionScope.Forward:
					// A closed path gets joins at every vertex from 0 to Count-1, with neighbours
					// wrapping by modulo. An open path gets joins only at the inner vertices 1 to
					// Count-2 before its end cap.
					if (this.closed != 0 && this.vertexIndex >= this.polygon.generator.Count)
					{
						this.nextState = DatabaseCollection.ActionScope.BeginBackward;
						this.state = DatabaseCollection.ActionScope.CloseForward;
					}
					else if (this.closed == 0 && this.vertexIndex >= this.polygon.generator.Count - 1)
					{
						this.state = DatabaseCollection.ActionScope.EndCap;
					}
					else
					{
						// When bit 128 of the vertex's childName is set, a miter join is used
						// whatever lineJoin says.
						join = ((((MethodSet)(object)this.polygon.generator[this.vertexIndex]).childName & 128) != 0) ? MivaFen.Graphics.PdfLineJoin.Miter : this.lineJoin;
						count = this.polygon.generator.Count;
						DatabaseCollection.FreeToolbox(this.points, this.polygon.generator[(this.vertexIndex + count - 1) % count], this.polygon.generator[this.vertexIndex], this.polygon.generator[(this.vertexIndex + 1) % count], this.polygon.generator[(this.vertexIndex + count - 1) % count].syncObjectLength, this.polygon.generator[this.vertexIndex].syncObjectLength, this.halfWidth, join, this.innerJoin, this.miterLimit, this.innerMiterLimit, this.approximationScale, this.pointFactory);
						this.vertexIndex++;
						this.nextState = this.state;
						this.state = DatabaseCollection.ActionScope.Emit;
						this.pointIndex = 0;
					}
					break;
				case DatabaseCollection.ActionScope.BeginBackward:
				case DatabaseCollection.ActionScope.Backward:
					// Only the backward contour of a closed path passes through BeginBackward,
					// which restarts with command 1. An open path goes from EndCap straight to
					// Backward, so both sides form one contour.
					if (this.state == DatabaseCollection.ActionScope.BeginBackward)
					{
						this.state = DatabaseCollection.ActionScope.Backward;
						command = 1;
					}
					// The walk stops at vertex 0 for a closed path and at vertex 1 for an open
					// one. With 4 open vertices, forward joins are built at 1 and 2 and backward
					// joins at 2 and then 1.
					if (this.vertexIndex <= ((this.closed != 0) ? 0 : 1))
					{
						this.state = DatabaseCollection.ActionScope.CloseBackward;
						this.nextState = DatabaseCollection.ActionScope.Done;
					}
					else
					{
						this.vertexIndex--;
						join = ((((MethodSet)(object)this.polygon.generator[this.vertexIndex]).childName & 128) != 0) ? MivaFen.Graphics.PdfLineJoin.Miter : this.lineJoin;
						count = this.polygon.generator.Count;
						// Previous and next are swapped compared with Forward, so the direction
						// reverses and the offsets land on the other side of the path.
						DatabaseCollection.FreeToolbox(this.points, this.polygon.generator[(this.vertexIndex + 1) % count], this.polygon.generator[this.vertexIndex], this.polygon.generator[(this.vertexIndex + count - 1) % count], this.polygon.generator[this.vertexIndex].syncObjectLength, this.polygon.generator[(this.vertexIndex + count - 1) % count].syncObjectLength, this.halfWidth, join, this.innerJoin, this.miterLimit, this.innerMiterLimit, this.approximationScale, this.pointFactory);
						this.nextState = this.state;
						this.state = DatabaseCollection.ActionScope.Emit;
						this.pointIndex = 0;
					}
					break;
				case DatabaseCollection.ActionScope.Emit:
					// Once the buffered points are used up, the walk continues at nextState
					// without returning.
					if (this.pointIndex >= this.points.Count)
					{
						this.state = this.nextState;
					}
					else
					{
						FileType point = this.points[this.pointIndex++];
						x = point.generator;
						y = point.currentManager;
						return command;
					}
					break;
				case DatabaseCollection.ActionScope.CloseForward:
					this.state = this.nextState;
					return 95;
				case DatabaseCollection.ActionScope.CloseBackward:
					this.state = this.nextState;
					return 111;
				case DatabaseCollection.ActionScope.Done:
					command = 0;
					break;
				}
			}
			return command;
		}

		/// <summary>
		/// Writes the two points at halfWidth on either side of start, perpendicular to the segment
		/// towards end, with x taken from currentManager and y from parentAddress.
		/// </summary>
		internal static void ReduceComponent(double[] result, PartitionService start, PartitionService end, double length, double halfWidth)
		{
			double dy = (end.parentAddress - start.parentAddress) * halfWidth / length;
			double dx = (end.currentManager - start.currentManager) * halfWidth / length;
			result[0] = start.currentManager - dy;
			result[1] = start.parentAddress + dx;
			result[2] = start.currentManager + dy;
			result[3] = start.parentAddress - dx;
		}

		internal static void ViewBookmark(System.Collections.Generic.List<FileType> points, PartitionService start, PartitionService end, double length, MivaFen.Graphics.PdfLineCap lineCap, double halfWidth, double approximationScale, DialogDictionary factory)
		{
			// The list is cleared first, so a cap replaces whatever the previous step left there.
			points.Clear();
			double dy = (end.parentAddress - start.parentAddress) / length;
			double dx = (end.currentManager - start.currentManager) / length;
			double extendX = 0.0;
			double extendY = 0.0;
			dy *= halfWidth;
			dx *= halfWidth;
			// Butt and square caps emit just the two side points, and square pushes both back by
			// halfWidth along the segment.
			if (lineCap != MivaFen.Graphics.PdfLineCap.Round)
			{
				if (lineCap == MivaFen.Graphics.PdfLineCap.Square)
				{
					extendX = dx;
					extendY = dy;
				}
				points.Add(factory.ConnectPath(start.currentManager - dy - extendX, start.parentAddress + dx - extendY, 0));
				points.Add(factory.ConnectPath(start.currentManager + dy - extendX, start.parentAddress - dx - extendY, 0));
				return;
			}
			double angle = Math.Atan2(dx, -dy);
			double endAngle = angle + 3.1415926535897931;
			// This angle step keeps each chord within 0.125 / approximationScale of the circle.
			// With halfWidth 1 and scale 1 it is 2·acos(1 / 1.125) ≈ 0.95 rad, which gives three
			// inner points over the half turn plus the two side points.
			double step = Math.Acos(halfWidth / (halfWidth + 0.125 / approximationScale)) * 2.0;
			points.Add(factory.ConnectPath(start.currentManager - dy, start.parentAddress + dx, 0));
			angle += step;
			// Trimming step / 4 from the end keeps the last arc point from landing almost on top
			// of the closing side point.
			endAngle -= step / 4.0;
			while (angle < endAngle)
			{
				points.Add(factory.ConnectPath(start.currentManager + halfWidth * Math.Cos(angle), start.parentAddress + halfWidth * Math.Sin(angle), 0));
				angle += step;
			}
			points.Add(factory.ConnectPath(start.currentManager + dy, start.parentAddress - dx, 0));
		}

		internal static void FreeToolbox(System.Collections.Generic.List<FileType> points, PartitionService previous, PartitionService current, PartitionService next, double previousLength, double nextLength, double halfWidth, MivaFen.Graphics.PdfLineJoin lineJoin, MivaFen.Graphics.PdfLineJoin innerJoin, double miterLimit, double innerMiterLimit, double approximationScale, DialogDictionary factory)
		{
			points.Clear();
			// These are the offsets of both segments scaled to halfWidth; a segment's side point
			// is (x + dy, y - dx).
			double dy1 = halfWidth * (current.parentAddress - previous.parentAddress) / previousLength;
			double dx1 = halfWidth * (current.currentManager - previous.currentManager) / previousLength;
			double dy2 = halfWidth * (next.parentAddress - current.parentAddress) / nextLength;
			double dx2 = halfWidth * (next.currentManager - current.currentManager) / nextLength;
			// The sign of RebuildForm picks the side: a positive value takes the innerJoin path,
			// otherwise lineJoin and miterLimit apply.
			if (DatabaseCollection.RebuildForm(previous.currentManager, previous.parentAddress, current.currentManager, current.parentAddress, next.currentManager, next.parentAddress) > 0.0)
			{
				if (innerJoin != MivaFen.Graphics.PdfLineJoin.Miter)
				{
					if (innerJoin != MivaFen.Graphics.PdfLineJoin.Round)
					{
						points.Add(factory.ConnectPath(current.currentManager + dy1, current.parentAddress - dx1, 0));
						points.Add(factory.ConnectPath(current.currentManager + dy2, current.parentAddress - dx2, 0));
					}
					else
					{
						// Squared distance between the two offset vectors. When it reaches either
						// segment's squared length, the round inner join goes through the vertex
						// itself and an arc instead of a miter.
						double distance = (dy1 - dy2) * (dy1 - dy2) + (dx1 - dx2) * (dx1 - dx2);
						if (distance >= previousLength * previousLength || distance >= nextLength * nextLength)
						{
							points.Add(factory.ConnectPath(current.currentManager + dy1, current.parentAddress - dx1, 0));
							points.Add(factory.ConnectPath(current.currentManager, current.parentAddress, 0));
							DatabaseCollection.ShowForm(points, current.currentManager, current.parentAddress, dy2, -dx2, dy1, -dx1, halfWidth, approximationScale, factory);
							points.Add(factory.ConnectPath(current.currentManager, current.parentAddress, 0));
							points.Add(factory.ConnectPath(current.currentManager + dy2, current.parentAddress - dx2, 0));
						}
						else
						{
							DatabaseCollection.CheckMenu(points, previous, current, next, dy1, dx1, dy2, dx2, halfWidth, MivaFen.Graphics.PdfLineJoin.Miter, innerMiterLimit, 1.0, factory);
						}
					}
				}
				else
				{
					DatabaseCollection.CheckMenu(points, previous, current, next, dy1, dx1, dy2, dx2, halfWidth, MivaFen.Graphics.PdfLineJoin.Miter, innerMiterLimit, 1.0, factory);
				}
			}
			else if (lineJoin != MivaFen.Graphics.PdfLineJoin.Miter)
			{
				if (lineJoin != MivaFen.Graphics.PdfLineJoin.Round)
				{
					points.Add(factory.ConnectPath(current.currentManager + dy1, current.parentAddress - dx1, 0));
					points.Add(factory.ConnectPath(current.currentManager + dy2, current.parentAddress - dx2, 0));
				}
				else
				{
					DatabaseCollection.ShowForm(points, current.currentManager, current.parentAddress, dy1, -dx1, dy2, -dx2, halfWidth, approximationScale, factory);
				}
			}
			else
			{
				DatabaseCollection.CheckMenu(points, previous, current, next, dy1, dx1, dy2, dx2, halfWidth, lineJoin, miterLimit, approximationScale, factory);
			}
		}

		internal static void CheckMenu(System.Collections.Generic.List<FileType> points, PartitionService previous, PartitionService current, PartitionService next, double dy1, double dx1, double dy2, double dx2, double halfWidth, MivaFen.Graphics.PdfLineJoin lineJoin, double miterLimit, double approximationScale, DialogDictionary factory)
		{
			double intersectionX = current.currentManager;
			double intersectionY = current.parentAddress;
			bool needsJoin = true;
			// Intersects the offset line of the first segment with the offset line of the second.
			if (DatabaseCollection.BuildDialog(previous.currentManager + dy1, previous.parentAddress - dx1, current.currentManager + dy1, current.parentAddress - dx1, current.currentManager + dy2, current.parentAddress - dx2, next.currentManager + dy2, next.parentAddress - dx2, ref intersectionX, ref intersectionY))
			{
				double distance = Math.Sqrt((current.currentManager - intersectionX) * (current.currentManager - intersectionX) + (current.parentAddress - intersectionY) * (current.parentAddress - intersectionY));
				// The miter point is kept only within halfWidth * miterLimit of the vertex. For a
				// right angle with halfWidth 1 it lies √2 ≈ 1.41 away, so it is accepted at limit
				// 4 and rejected at limit 1.
				double maxDistance = halfWidth * miterLimit;
				if (distance <= maxDistance)
				{
					points.Add(factory.ConnectPath(intersectionX, intersectionY, 0));
					needsJoin = false;
				}
			}
			else
			{
				double offsetX = current.currentManager + dy1;
				double offsetY = current.parentAddress - dx1;
				// The offset lines are parallel here, and both dot products are taken along the
				// first segment's direction. When previous and next fall on opposite sides, the
				// path runs straight on and one offset point is enough.
				if ((offsetX - previous.currentManager) * dx1 - (previous.parentAddress - offsetY) * dy1 < 0.0 != (offsetX - next.currentManager) * dx1 - (next.parentAddress - offsetY) * dy1 < 0.0)
				{
					points.Add(factory.ConnectPath(current.currentManager + dy1, current.parentAddress - dx1, 0));
					needsJoin = false;
				}
			}
			// Fallback when no miter point was accepted. A miter join gives two side points, a
			// round join gives an arc, and any other join gives two points pushed along the
			// segments by miterLimit times the offset.
			if (needsJoin)
			{
				if (lineJoin != MivaFen.Graphics.PdfLineJoin.Miter)
				{
					if (lineJoin != MivaFen.Graphics.PdfLineJoin.Round)
					{
						points.Add(factory.ConnectPath(current.currentManager + dy1 + dx1 * miterLimit, current.parentAddress - dx1 + dy1 * miterLimit, 0));
						points.Add(factory.ConnectPath(current.currentManager + dy2 - dx2 * miterLimit, current.parentAddress - dx2 - dy2 * miterLimit, 0));
					}
					else
					{
						DatabaseCollection.ShowForm(points, current.currentManager, current.parentAddress, dy1, -dx1, dy2, -dx2, halfWidth, approximationScale, factory);
					}
				}
				else
				{
					points.Add(factory.ConnectPath(current.currentManager + dy1, current.parentAddress - dx1, 0));
					points.Add(factory.ConnectPath(current.currentManager + dy2, current.parentAddress - dx2, 0));
				}
			}
		}

		internal static void ShowForm(System.Collections.Generic.List<FileType> points, double centerX, double centerY, double startX, double startY, double endX, double endY, double radius, double approximationScale, DialogDictionary factory)
		{
			// The sweep direction comes from the angle difference: when the start angle is above
			// the end angle by between 0 and π, the arc is walked clockwise with decreasing
			// angles.
			double startAngle = Math.Atan2(startY, startX);
			double endAngle = Math.Atan2(endY, endX);
			double step = startAngle - endAngle;
			bool clockwise = step > 0.0 && step < 3.1415926535897931;
			if (radius < 0.0)
			{
				radius = -radius;
			}
			// step is reused here as the angle increment, with the same chord rule as round caps.
			step = Math.Acos(radius / (radius + 0.125 / approximationScale)) * 2.0;
			points.Add(factory.ConnectPath(centerX + startX, centerY + startY, 0));
			if (!clockwise)
			{
				if (startAngle > endAngle)
				{
					// Shifting by 2π keeps the sweep moving one way instead of wrapping past ±π.
					endAngle += 6.2831853071795862;
				}
				endAngle -= step / 4.0;
				for (startAngle += step; startAngle < endAngle; startAngle += step)
				{
					points.Add(factory.ConnectPath(centerX + radius * Math.Cos(startAngle), centerY + radius * Math.Sin(startAngle), 0));
				}
			}
			else
			{
				if (startAngle < endAngle)
				{
					endAngle -= 6.2831853071795862;
				}
				endAngle += step / 4.0;
				for (startAngle -= step; startAngle > endAngle; startAngle -= step)
				{
					points.Add(factory.ConnectPath(centerX + radius * Math.Cos(startAngle), centerY + radius * Math.Sin(startAngle), 0));
				}
			}
			points.Add(factory.ConnectPath(centerX + endX, centerY + endY, 0));
		}

		/// <summary>
		/// Gives the sign of the turn at (x2, y2). For (0,0), (1,0), (1,1) it returns -1, so a
		/// counterclockwise turn with y pointing up is negative.
		/// </summary>
		internal static double RebuildForm(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			return (x3 - x2) * (y2 - y1) - (y3 - y2) * (x2 - x1);
		}

		internal static bool BuildDialog(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, ref double x, ref double y)
		{
			double numerator = (y1 - y3) * (x4 - x3) - (x1 - x3) * (y4 - y3);
			double denominator = (x2 - x1) * (y4 - y3) - (y2 - y1) * (x4 - x3);
			if (Math.Abs(denominator) < 1E-30f)
			{
				return false;
			}
			x = x1 + (x2 - x1) * numerator / denominator;
			y = y1 + (y2 - y1) * numerator / denominator;
			return true;
		}
	}
}
