/*
 * Turns a polyline into a stroke outline. SavePath collects input vertices, and
 * DisconnectDockingPane finalizes them once. NavigateServer runs a state machine whose steps fill
 * the shared coordinates list with a cap or join (UpdateSymbol, RebuildAssembly, UncheckActivity,
 * ShowStub) and then hand those points out one per call. Open paths go start cap, forward side,
 * end cap, backward side; closed paths trace the forward and backward sides as two contours.
 * ListServer restores every style default, while HideCondition only drops the vertices.
 */
using System;

using MivaFen.Graphics;


namespace MivaFen.Render.Mono
{
	internal class TextFileType : DirectoryLoader
	{
		private MenuInfo vertexFactory; 
		private OutlineStack pointFactory;

		/// <summary>
		/// Scratch output of the current cap or join; each builder clears and refills it, and the
		/// OutVertices state drains it.
		/// </summary>
		private  System.Collections.Generic.List<PaneSet> coordinates = new System.Collections.Generic.List<PaneSet>();
		private double halfWidth = 0.5;
		private double miterLimit = 4;
		private double innerMiterLimit = 1.01f;
		private double approximationScale = 1;
		private PdfLineCap lineCap = PdfLineCap.Flat;
		private PdfLineJoin lineJoin = PdfLineJoin.Miter;
		private PdfLineJoin innerJoin = PdfLineJoin.Miter;
		private int closed = 0;
		private StrokeStatus status = StrokeStatus.Initial;
		/// <summary>
		/// State to resume once OutVertices has emitted all of coordinates, or after an EndPoly
		/// state.
		/// </summary>
		private StrokeStatus nextStatus;
		/// <summary>
		/// sourceVertex indexes the input vertex being joined; outputVertex indexes the next point
		/// of coordinates to return.
		/// </summary>
		private int sourceVertex = 0;
		private int outputVertex = 0;

		private BuilderConverter sourceVertices = new BuilderConverter();

		internal TextFileType(OutlineStack pointFactory, MenuInfo vertexFactory)
		{
			this.pointFactory = pointFactory;
			this.vertexFactory = vertexFactory;
		}

		/// <summary>
		/// Exposes the full stroke width but stores half of it, since every offset is measured from
		/// the centre line; setting 3 stores 1.5.
		/// </summary>
		internal double BatchBuildComponent
		{
			get
			{
				return halfWidth * 2;
			}
			set
			{
				halfWidth = value / 2;
			}
		}

		internal double TestWindow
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

		internal double EditWindow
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

		internal double ProcessDirectory
		{
			get
			{
				return approximationScale;
			}
			set
			{
				approximationScale = value;
			}
		}

		internal PdfLineCap InsertAssembly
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

		internal PdfLineJoin ChangeDockingPane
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

		internal PdfLineJoin UpdateContext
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
		/// Resets vertices, output and every style setting to the field-initializer defaults,
		/// unlike HideCondition, which keeps the style.
		/// </summary>
		internal void ListServer()
		{
			sourceVertices.namesAvailable.Clear();
			coordinates.Clear();
			halfWidth = 0.5;
			miterLimit = 4;
			innerMiterLimit = 1.01f;
			approximationScale = 1;
			lineCap = PdfLineCap.Flat;
			lineJoin = PdfLineJoin.Miter;
			innerJoin = PdfLineJoin.Miter;
			closed = 0;
			status = StrokeStatus.Initial;
			sourceVertex = 0;
			outputVertex = 0;
		}

		internal override void HideCondition()
		{
			sourceVertices.namesAvailable.Clear();
			closed = 0;
			status = StrokeStatus.Initial;
		}

		internal override void SavePath(double x, double y, int command)
		{
			// New input invalidates a built outline, so the next NavigateServer call finalizes the
			// vertex list again.
			status = StrokeStatus.Initial;

			if (SymbolEventArgs.ResolveStore(command))
			{
				sourceVertices.ListLine(vertexFactory.ListLine(x, y, command));
				return;
			}

			if (SymbolEventArgs.PublishFunction(command))
			{
				sourceVertices.ShowConfig(vertexFactory.ListLine(x, y, command));
				return;
			}

			// Commands accepted by neither test only update the closed flag.
			closed = SymbolEventArgs.SavePath(command);
		}

		internal override void DisconnectDockingPane(int command)
		{
			// Finalizing runs only once per new input; a repeated call from a later state just
			// rewinds the walk.
			if (status == StrokeStatus.Initial)
			{
				sourceVertices.UpdateXmlFile(closed != 0);

				// Fewer than three vertices cannot enclose an area, so the path is stroked as
				// open.
				if (sourceVertices.namesAvailable.Count < 3)
					closed = 0;
			}

			status = StrokeStatus.Ready;
			sourceVertex = 0;
			outputVertex = 0;
		}

		internal override int NavigateServer(ref double x, ref double y)
		{
			// Each call starts with command 2. States that begin a contour set 1, so that
			// contour's first returned point carries 1 and later points the default 2. The loop
			// keeps stepping through states until SortServer accepts the command or an output
			// state returns.
			var command = 2;

			while (!SymbolEventArgs.SortServer(command))
			{
				switch (status)
				{
					case StrokeStatus.Initial:
					case StrokeStatus.Ready:
						if (status == StrokeStatus.Initial)
							DisconnectDockingPane(0);

						// An open path needs two vertices and a closed one three; with fewer,
						// command becomes 0, the value Stop also uses.
						if (sourceVertices.namesAvailable.Count < 2 + (closed == 0 ? 0 : 1))
						{
							command = 0;
							break;
						}

						// Open paths begin with the start cap; closed paths have no caps and go
						// straight to the forward side.
						status = closed == 0 ? StrokeStatus.Cap1 : StrokeStatus.Outline1;
						command = 1;
						sourceVertex = 0;
						outputVertex = 0;
						break;

					case StrokeStatus.Cap1:
						{
							// The start cap sits at vertex 0 facing vertex 1, with vertex 0's
							// stored segment length; vertex 0 then needs no join, so sourceVertex
							// moves to 1.
							UpdateSymbol(coordinates, sourceVertices.namesAvailable[0], sourceVertices.namesAvailable[1], sourceVertices.namesAvailable[0].outputMap, lineCap, halfWidth, approximationScale, pointFactory);

							sourceVertex = 1;
							nextStatus = StrokeStatus.Outline1;
							status = StrokeStatus.OutVertices;
							outputVertex = 0;
							break;
						}
					case StrokeStatus.Cap2:
						{
							var count = sourceVertices.namesAvailable.Count;

							// The end cap sits on the last vertex facing the one before it, so the
							// length comes from the second-to-last vertex, which stores the last
							// segment.
							UpdateSymbol(coordinates, sourceVertices.namesAvailable[count - 1], sourceVertices.namesAvailable[count - 2], sourceVertices.namesAvailable[count - 2].outputMap, lineCap, halfWidth, approximationScale, pointFactory);

							
							nextStatus = StrokeStatus.Outline2;
							status = StrokeStatus.OutVertices;
							outputVertex = 0;
							break;
						}

					case StrokeStatus.Outline1:
						{
							// Closed paths join every vertex, wrapping with modulo count; open
							// paths stop before the last vertex, which the end cap covers.
							if (closed != 0)
							{
								if (sourceVertex >= sourceVertices.namesAvailable.Count)
								{
									nextStatus = StrokeStatus.CloseFirst;
									status = StrokeStatus.EndPoly1;
									break;
								}
							}
							else
							{
								if (sourceVertex >= sourceVertices.namesAvailable.Count - 1)
								{
									status = StrokeStatus.Cap2;
									break;
								}
							}

							// A vertex whose activeKeywords has bit 128 set always gets a miter
							// join, whatever lineJoin is.
							var join = (((ProcessResolver)(object)sourceVertices.namesAvailable[sourceVertex]).activeKeywords & 128) != 0 ? PdfLineJoin.Miter : lineJoin;

							var count = sourceVertices.namesAvailable.Count;

							// Joins the previous, current and next vertex with the incoming and
							// outgoing segment lengths; on a closed path of 4 vertices, vertex 0
							// uses vertex 3 as its previous.
							RebuildAssembly(coordinates, sourceVertices.namesAvailable[(sourceVertex + count - 1) % count], sourceVertices.namesAvailable[sourceVertex], sourceVertices.namesAvailable[(sourceVertex + 1) % count], sourceVertices.namesAvailable[(sourceVertex + count - 1) % count].outputMap, sourceVertices.namesAvailable[sourceVertex].outputMap, halfWidth, join, innerJoin, miterLimit, innerMiterLimit, approximationScale, pointFactory);
							
							sourceVertex++;
							nextStatus = status;
							status = StrokeStatus.OutVertices;
							outputVertex = 0;
							break;
						}

					case StrokeStatus.CloseFirst:
					case StrokeStatus.Outline2:
						{
							if (status == StrokeStatus.CloseFirst)
							{
								status = StrokeStatus.Outline2;
								command = 1;
							}

							// The backward walk stops at vertex 1 for open paths, since vertex 0
							// got the start cap, and at vertex 0 for closed ones. CloseFirst
							// enters with command 1 so the second contour starts its own run.
							if(sourceVertex <= (closed == 0 ? 1 : 0))
							{
								status = StrokeStatus.EndPoly2;
								nextStatus = StrokeStatus.Stop;
								break;
							}

							sourceVertex--;

							var join = (((ProcessResolver)(object)sourceVertices.namesAvailable[sourceVertex]).activeKeywords & 128) != 0 ? PdfLineJoin.Miter : lineJoin;

							var count = sourceVertices.namesAvailable.Count;

							// Neighbours are swapped relative to the forward walk, so the offsets
							// land on the other side of the centre line.
							RebuildAssembly(coordinates, sourceVertices.namesAvailable[(sourceVertex + 1) % count], sourceVertices.namesAvailable[sourceVertex], sourceVertices.namesAvailable[(sourceVertex + count - 1) % count], sourceVertices.namesAvailable[sourceVertex].outputMap, sourceVertices.namesAvailable[(sourceVertex + count - 1) % count].outputMap, halfWidth, join, innerJoin, miterLimit, innerMiterLimit, approximationScale, pointFactory);
							
							nextStatus = status;
							status = StrokeStatus.OutVertices;
							outputVertex = 0;
							break;
						}

					case StrokeStatus.OutVertices:
						{
							// Once every built point is sent, control passes to nextStatus within
							// the same call.
							if (outputVertex >= coordinates.Count)
							{
								status = nextStatus;
							}
							else
							{
								var output = coordinates[outputVertex];
								outputVertex++;

								// Returns one point per call and leaves status at OutVertices, so
								// the next call continues from outputVertex.
								x = output.namesAvailable;
								y = output.captionCache;
								return command;
							}
							
							break;
						}

					case StrokeStatus.EndPoly1:
						{
							// Returns a fixed command value ending the contour and moves on to the
							// saved state.
							status = nextStatus;

							return 95;
						}

					case StrokeStatus.EndPoly2:
						{
							status = nextStatus;
							
							return 111;
						}

					case StrokeStatus.Stop:
						{
							command = 0;
							break;
						}
				}
			}

			return command;
		}

		/// <summary>
		/// Writes the two points lying width/length of the segment vector from point on either
		/// side, rotated a quarter turn: the namesID difference shifts captionCache and the
		/// captionCache difference shifts namesID.
		/// </summary>
		internal static void OpenPage(double[] vertices, FileAttribute point, FileAttribute next, double length, double width)
		{
			var dx = (next.namesID - point.namesID) * width / length;
			var dy = (next.captionCache - point.captionCache) * width / length;
			vertices[0] = point.captionCache - dx;
			vertices[1] = point.namesID + dy;
			vertices[2] = point.captionCache + dx;
			vertices[3] = point.namesID - dy;
		}

		internal static void UpdateSymbol(System.Collections.Generic.List<PaneSet> coordinates, FileAttribute point, FileAttribute next, double length, PdfLineCap lineCap, double halfWidth, double approximationScale, OutlineStack pointFactory)
		{
			coordinates.Clear();
			// dx and dy become the segment direction scaled to halfWidth; because dx comes from
			// the namesID difference, subtracting dx from captionCache and adding dy to namesID
			// gives the perpendicular offset.
			var dx = (next.namesID - point.namesID) / length;
			var dy = (next.captionCache - point.captionCache) / length;
			var offsetX = 0.0;
			var offsetY = 0.0;
			dx *= halfWidth;
			dy *= halfWidth;

			switch(lineCap)
			{
				case PdfLineCap.Square:
					// Both corner points move half a width back, away from next, so the square cap
					// reaches past the end vertex.
					offsetX = dy;
					offsetY = dx;
					coordinates.Add(pointFactory.ListLine(point.captionCache - dx - offsetX, point.namesID + dy - offsetY, 0));
					coordinates.Add(pointFactory.ListLine(point.captionCache + dx - offsetX, point.namesID - dy - offsetY, 0));
					break;

				case PdfLineCap.Round:
					var startOffset = Math.Atan2(dy, -dx);
					var endOffset = startOffset + Math.PI;
					// The angle step keeps each chord within 0.125/approximationScale of the
					// circle. halfWidth 0.5 and scale 1 give 2·acos(0.8) ≈ 1.287 rad, so the half
					// turn gets two interior points between the ends.
					var delta = Math.Acos(halfWidth / (halfWidth + 0.125 / approximationScale)) * 2;

					coordinates.Add(pointFactory.ListLine(point.captionCache - dx, point.namesID + dy, 0));

					startOffset += delta;
					// Cutting a quarter step from the end keeps the last arc point from landing
					// almost on the closing endpoint.
					endOffset -= delta / 4;
					while (startOffset < endOffset)
					{
						coordinates.Add(pointFactory.ListLine(
							point.captionCache + halfWidth * Math.Cos(startOffset),
							point.namesID + halfWidth * Math.Sin(startOffset), 0));

						startOffset += delta;
					}

					coordinates.Add(pointFactory.ListLine(point.captionCache + dx, point.namesID - dy, 0));
					break;

				default:
					// Flat cap: only the two offset points across the end vertex, with the offsets
					// still zero.
					coordinates.Add(pointFactory.ListLine(point.captionCache - dx - offsetX, point.namesID + dy - offsetY, 0));
					coordinates.Add(pointFactory.ListLine(point.captionCache + dx - offsetX, point.namesID - dy - offsetY, 0));
					break;
			}
		}

		/// <summary>
		/// dx1, dy1 and dx2, dy2 are the width-scaled offsets of the incoming and outgoing
		/// segments. The sign from AllocateContext picks the side of the turn: positive uses
		/// innerJoin, otherwise lineJoin.
		/// </summary>
		internal static void RebuildAssembly(System.Collections.Generic.List<PaneSet> coordinates, FileAttribute previous, FileAttribute point, FileAttribute next, double length1, double length2, double width, PdfLineJoin lineJoin, PdfLineJoin innerJoin, double miterLimit, double innerMiterLimit, double approximationScale, OutlineStack pointFactory)
		{
			double dx1, dy1, dx2, dy2;
			dx1 = width * (point.namesID - previous.namesID) / length1;
			dy1 = width * (point.captionCache - previous.captionCache) / length1;
			dx2 = width * (next.namesID - point.namesID) / length2;
			dy2 = width * (next.captionCache - point.captionCache) / length2;
			coordinates.Clear();

			var cross = AllocateContext(previous.captionCache, previous.namesID, point.captionCache, point.namesID, next.captionCache, next.namesID);

			if (cross > 0.0)
			{
				switch (innerJoin)
				{
					case PdfLineJoin.Miter:
						UncheckActivity(coordinates, previous, point, next, dx1, dy1, dx2, dy2, width, PdfLineJoin.Miter, innerMiterLimit, 1, pointFactory);
						break;

					case PdfLineJoin.Round:
						var sq = (dx1 - dx2) * (dx1 - dx2) + (dy1 - dy2) * (dy1 - dy2);

						// If the gap between the two offset points is shorter than both segments,
						// a plain inner miter is used. Otherwise the points run through the
						// vertex, around an arc from the outgoing to the incoming offset, and back
						// through the vertex.
						if (sq < length1 * length1 && sq < length2 * length2)
						{
							UncheckActivity(coordinates, previous, point, next, dx1, dy1, dx2, dy2, width, PdfLineJoin.Miter, innerMiterLimit, 1, pointFactory);
							break;
						}
						coordinates.Add(pointFactory.ListLine(point.captionCache + dx1, point.namesID - dy1, 0));
						coordinates.Add(pointFactory.ListLine(point.captionCache, point.namesID, 0));

						ShowStub(coordinates, point.captionCache, point.namesID, dx2, -dy2, dx1, -dy1, width, approximationScale, pointFactory);

						coordinates.Add(pointFactory.ListLine(point.captionCache, point.namesID, 0));
						coordinates.Add(pointFactory.ListLine(point.captionCache + dx2, point.namesID - dy2, 0));
						break;

					// Bevel: the two offset points only.
					default:
						coordinates.Add(pointFactory.ListLine(point.captionCache + dx1, point.namesID - dy1, 0));
						coordinates.Add(pointFactory.ListLine(point.captionCache + dx2, point.namesID - dy2, 0));
						break;
				}
			}
			else
			{
				switch (lineJoin)
				{
					case PdfLineJoin.Miter:
						UncheckActivity(coordinates, previous, point, next, dx1, dy1, dx2, dy2, width, lineJoin, miterLimit, approximationScale, pointFactory);
						break;

					case PdfLineJoin.Round:
						ShowStub(coordinates, point.captionCache, point.namesID, dx1, -dy1, dx2, -dy2, width, approximationScale, pointFactory);
						break;

					default:
						coordinates.Add(pointFactory.ListLine(point.captionCache + dx1, point.namesID - dy1, 0));
						coordinates.Add(pointFactory.ListLine(point.captionCache + dx2, point.namesID - dy2, 0));
						break;
				}
			}
		}

		/// <summary>
		/// Intersects the incoming offset line with the outgoing one. A right angle with width 1
		/// puts the intersection √2 ≈ 1.41 from the vertex, inside width·miterLimit = 4 for a limit
		/// of 4, so one point is emitted.
		/// </summary>
		internal static void UncheckActivity(System.Collections.Generic.List<PaneSet> coordinates, FileAttribute previous, FileAttribute point, FileAttribute next, double dx1, double dy1, double dx2, double dy2, double width, PdfLineJoin lineJoin, double miterLimit, double approximationScale, OutlineStack pointFactory)
		{
			var ocx1 = point.captionCache;
			var ocy1 = point.namesID;
			var write = true;

			var success = SelectDrive(previous.captionCache + dx1, previous.namesID - dy1, point.captionCache + dx1, point.namesID - dy1, point.captionCache + dx2, point.namesID - dy2, next.captionCache + dx2, next.namesID - dy2,
				ref ocx1, ref ocy1
			);

			if (success)
			{
				var distance = Math.Sqrt((point.captionCache - ocx1) * (point.captionCache - ocx1) + (point.namesID - ocy1) * (point.namesID - ocy1));
				var miter = width * miterLimit;

				if (distance <= miter)
				{
					coordinates.Add(pointFactory.ListLine(ocx1, ocy1, 0));
					write = false;
				}
			}
			else
			{
				var vecx = point.captionCache + dx1;
				var vecy = point.namesID - dy1;

				// For parallel offset lines, the single offset point is used when previous and
				// next lie on opposite sides of a line through the incoming offset point.
				if (((vecx - previous.captionCache) * dy1 - (previous.namesID - vecy) * dx1 < 0) != ((vecx - next.captionCache) * dy1 - (next.namesID - vecy) * dx1 < 0))
				{
					coordinates.Add(pointFactory.ListLine(point.captionCache + dx1, point.namesID - dy1, 0));
					write = false;
				}
			}

			if (write)
			{
				// Fallback when the miter is too long or missing. Miter gives a bevel and Round
				// gives an arc; any other join gives two points pushed out along each segment by
				// miterLimit times the offset.
				switch (lineJoin)
				{
					case PdfLineJoin.Miter:
						coordinates.Add(pointFactory.ListLine(point.captionCache + dx1, point.namesID - dy1, 0));
						coordinates.Add(pointFactory.ListLine(point.captionCache + dx2, point.namesID - dy2, 0));
						break;

					case PdfLineJoin.Round:
						ShowStub(coordinates, point.captionCache, point.namesID, dx1, -dy1, dx2, -dy2, width, approximationScale, pointFactory);
						break;

					default:
						coordinates.Add(pointFactory.ListLine(point.captionCache + dx1 + dy1 * miterLimit, point.namesID - dy1 + dx1 * miterLimit, 0));
						coordinates.Add(pointFactory.ListLine(point.captionCache + dx2 - dy2 * miterLimit, point.namesID - dy2 - dx2 * miterLimit, 0));
						break;
				}
			}
		}

		/// <summary>
		/// Appends an arc of radius width around (cx, cy) from offset (dx1, dy1) to (dx2, dy2),
		/// both ends included. A difference angle1 − angle2 between 0 and π walks with falling
		/// angle, otherwise with rising angle, after angle2 is shifted by 2π to lie ahead. Callers
		/// pass negated dy values because their offsets are subtracted from namesID.
		/// </summary>
		internal static void ShowStub(System.Collections.Generic.List<PaneSet> coordinates, double cx, double cy, double dx1, double dy1, double dx2, double dy2, double width, double approximationScale, OutlineStack pointFactory)
		{
			var angle1 = Math.Atan2(dy1, dx1);
			var angle2 = Math.Atan2(dy2, dx2);
			var delta = angle1 - angle2;
			var ccw = (delta > 0) && (delta < Math.PI);

			if (width < 0)
				width = -width;

			// Same chord tolerance as round caps; delta now holds the step size instead of the
			// angle difference.
			delta = Math.Acos(width / (width + 0.125 / approximationScale)) * 2;
			coordinates.Add(pointFactory.ListLine(cx + dx1, cy + dy1, 0));

			if (!ccw)
			{
				if (angle1 > angle2)
					angle2 += 2 * Math.PI;

				angle2 -= delta / 4;
				angle1 += delta;

				while (angle1 < angle2)
				{
					coordinates.Add(pointFactory.ListLine(
						cx + width * Math.Cos(angle1),
						cy + width * Math.Sin(angle1), 0));

					angle1 += delta;
				}
			}
			else
			{
				if (angle1 < angle2)
					angle2 -= 2 * Math.PI;

				angle2 += delta / 4;
				angle1 -= delta;

				while (angle1 > angle2)
				{
					coordinates.Add(pointFactory.ListLine(
						cx + width * Math.Cos(angle1),
						cy + width * Math.Sin(angle1), 0));

					angle1 -= delta;
				}
			}

			coordinates.Add(pointFactory.ListLine(cx + dx2, cy + dy2, 0));
		}

		/// <summary>
		/// Returns −1 for (0,0), (1,0), (1,1): (1−1)(0−0) − (1−0)(1−0), so a turn toward positive y
		/// gives a negative value.
		/// </summary>
		internal static double AllocateContext(
			double x1, double y1,
			double x2, double y2,
			double x, double y)
		{
			return (x - x2) * (y2 - y1) - (y - y2) * (x2 - x1);
		}

		/// <summary>
		/// Writes the intersection of line AB with line CD into x and y, placed along AB at
		/// numerator/denominator. A(0,0), B(2,0), C(1,−1), D(1,1) give 2/4 = 0.5, hence (1, 0). A
		/// denominator below 1e-30 in magnitude returns false and leaves x and y unchanged.
		/// </summary>
		internal static bool SelectDrive(
			double ax, double ay,
			double bx, double by,
			double cx, double cy,
			double dx, double dy,
			ref double x, ref double y)
		{
			var numerator = (ay - cy) * (dx - cx) - (ax - cx) * (dy - cy);
			var denominator = (bx - ax) * (dy - cy) - (by - ay) * (dx - cx);

			if (Math.Abs(denominator) < 1.0E-30f)
				return false;

			x = ax + (bx - ax) * numerator / denominator;
			y = ay + (by - ay) * numerator / denominator;

			return true;
		}

		/// <summary>
		/// States of the stroke walk in NavigateServer; OutVertices is entered after each cap or
		/// join to drain coordinates.
		/// </summary>
		private enum StrokeStatus
		{
			Initial,
			Ready,
			Cap1,
			Cap2,
			Outline1,
			CloseFirst,
			Outline2,
			OutVertices,
			EndPoly1,
			EndPoly2,
			Stop
		}
	}
}
