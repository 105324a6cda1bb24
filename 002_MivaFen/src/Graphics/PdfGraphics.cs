/*
 * Turns drawing calls for lines, shapes, paths, clouds, images, masks, plain and formatted text,
 * shadings and form XObjects into PDF content-stream operators, all appended to one block stream.
 * Each drawing method first lets the current PdfGraphicsState write pen and brush settings, then
 * writes path or text operators through ContentOperatorWriter, then a paint operator. Fonts,
 * images, shadings and graphic states are registered as named resources on the shared container,
 * and the operators refer to them by those names. A managed stack of graphics states mirrors the
 * q/Q nesting in the stream. A running marked-content id ties tagged sequences to structure
 * elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Svg;
using MivaFen.LogicalStructure;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	public class PdfGraphics
	{
		/// <summary>
		/// mcidCount is the next marked-content id for this stream. It grows by one for each tagged
		/// sequence and is read and written through McidCount.
		/// </summary>
		protected int mcidCount;
		/// <summary>
		/// Holds the resource dictionaries that the AddXObjectResource, AddFontResource,
		/// AddShadingResource and AddGraphicsStateResource calls fill, and receives the
		/// MCID-to-element mapping. Link annotations are added only when it is a PdfPage.
		/// </summary>
		protected PdfContentStreamContainer graphicsContainer;
		/// <summary>
		/// Every operator goes to its InternalStream. The ContentStream setter can swap in another
		/// stream, and all later operators then go to that one. CompressAndClose replaces
		/// InternalStream with its encoded form.
		/// </summary>
		private PdfCosStream contentStream;
		/// <summary>
		/// Mirrors the q/Q nesting written to the stream. SaveGraphicsState and
		/// DrawFormattedContentCore push a copy of the top entry, and the matching restores pop it.
		/// RestoreGraphicsState never pops the bottom entry.
		/// </summary>
		protected Stack<PdfGraphicsState> graphicsState;
		internal PdfGraphics(PdfContentStreamContainer container)
		{
			graphicsContainer = container;
			graphicsState = new Stack<PdfGraphicsState>();

			// The first state gets these dash, cap and join values. ClearContent does not reuse
			// them: after a clear, the stack starts again from a default PdfGraphicsState.
			PdfGraphicsState state = new PdfGraphicsState();
			state.DashPhase = 99999999;
			state.DashPattern = new double[0];
			state.LineCap = (PdfLineCap)99999;
			state.LineJoin = (PdfLineJoin)99999;

			mcidCount = 0;
			graphicsState.Push(state);

			// The stream starts empty on a fresh PdfBlockStream and is flagged IsGeneratedContent.
			// No Filter entry is set until CompressAndClose.
			contentStream = new PdfCosStream();
			contentStream.InternalStream = new PdfBlockStream();
			contentStream.IsGeneratedContent = true;
		}

		/// <summary>
		/// Setting McidCount changes the id that the next BeginStructureElement call hands out.
		/// Setting it lower would hand out again ids that are already written to this stream.
		/// </summary>
		internal int McidCount { get { return mcidCount; } set { mcidCount = value; } }
		internal PdfContentStreamContainer Container { get { return graphicsContainer; } }
		internal PdfCosStream ContentStream { get { return contentStream; } set { contentStream = value; } }
		/// <summary>
		/// Peeks at the top of the stack. The stack is never empty: RestoreGraphicsState refuses to
		/// pop the last entry, and ClearContent pushes a new one right after clearing.
		/// </summary>
		internal PdfGraphicsState CurrentState { get { return graphicsState.Peek(); } }

		/// <summary>
		/// Empties the stream for a redraw. It drops any Filter set by CompressAndClose, truncates
		/// the existing buffer to zero length (or creates a new one if it was removed), and resets
		/// the state stack to one default state. McidCount is left as it is.
		/// </summary>
		internal virtual void ClearContent()
		{
			contentStream[PdfNames.Filter] = null;
			if (contentStream.InternalStream != null)
			{
				contentStream.InternalStream.SetLength(0);
			}
			else
			{
				contentStream.InternalStream = new PdfBlockStream();
			}

			graphicsState.Clear();
			graphicsState.Push(new PdfGraphicsState());
		}

		/// <summary>
		/// A null pen draws nothing. Otherwise the pen settings are written before the
		/// moveto/lineto pair, because PDF allows no state operators between path construction and
		/// painting. The path is then stroked.
		/// </summary>
		public void DrawLine(PdfPen pen, double x1, double y1, double x2, double y2)
		{
			if (pen != null)
			{
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				ContentOperatorWriter.MoveToLineTo(contentStream.InternalStream, x1, y1, x2, y2);
				ContentOperatorWriter.Stroke(contentStream.InternalStream);
			}
		}

		/// <summary>
		/// Only unpacks the two PdfPoint values into the coordinate overload.
		/// </summary>
		public void DrawLine(PdfPen pen, PdfPoint pt1, PdfPoint pt2)
		{
			DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
		}

		/// <summary>
		/// The pen-only, brush-only and pen-and-brush overloads all forward to the seven-argument
		/// form. They pass null for the missing tool and 0 for rotation.
		/// </summary>
		public void DrawRectangle(PdfPen pen, double x, double y, double width, double height)
		{
			DrawRectangle(pen, null, x, y, width, height, 0D);
		}

		public void DrawRectangle(PdfPen pen, double x, double y, double width, double height, double rotation)
		{
			DrawRectangle(pen, null, x, y, width, height, rotation);
		}

		public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height)
		{
			DrawRectangle(null, brush, x, y, width, height, 0D);
		}

		public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height, double rotation)
		{
			DrawRectangle(null, brush, x, y, width, height, rotation);
		}

		public void DrawRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height)
		{
			DrawRectangle(pen, brush, x, y, width, height, 0D);
		}

		public void DrawRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double rotation)
		{
			// Nothing is written when both pen and brush are null. ApplyPen and ApplyBrush are
			// both called even if one argument is null, and both run before the path so that no
			// state operator lands inside it.
			if (pen != null || brush != null)
			{
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				CurrentState.ApplyBrush(contentStream.InternalStream, brush, graphicsContainer);

				ContentOperatorWriter.Rectangle(contentStream.InternalStream, x, y, width, height, rotation);

				// The paint operator follows the tools given: both give fill-then-stroke, a pen
				// alone gives a stroke, a brush alone gives a fill. The round rectangle, ellipse,
				// arc, pie and chord methods repeat this same three-way choice.
				if (pen != null && brush != null)
				{
					ContentOperatorWriter.FillStroke(contentStream.InternalStream);
				}
				else if (pen != null)
				{
					ContentOperatorWriter.Stroke(contentStream.InternalStream);
				}
				else
				{
					ContentOperatorWriter.Fill(contentStream.InternalStream);
				}
			}
		}

		/// <summary>
		/// The round-rectangle overloads forward to the nine-argument form, with null for the
		/// missing pen or brush and 0 for rotation.
		/// </summary>
		public void DrawRoundRectangle(PdfPen pen, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
		{
			DrawRoundRectangle(pen, null, x, y, width, height, ellipseWidth, ellipseHeight, 0D);
		}

		public void DrawRoundRectangle(PdfPen pen, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
		{
			DrawRoundRectangle(pen, null, x, y, width, height, ellipseWidth, ellipseHeight, rotation);
		}

		public void DrawRoundRectangle(PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
		{
			DrawRoundRectangle(null, brush, x, y, width, height, ellipseWidth, ellipseHeight, 0D);
		}

		public void DrawRoundRectangle(PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
		{
			DrawRoundRectangle(null, brush, x, y, width, height, ellipseWidth, ellipseHeight, rotation);
		}

		public void DrawRoundRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
		{
			DrawRoundRectangle(pen, brush, x, y, width, height, ellipseWidth, ellipseHeight, 0D);
		}

		public void DrawRoundRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
		{
			// Same flow as DrawRectangle. The only difference is that ellipseWidth and
			// ellipseHeight are passed on to RoundedRectangle along with the box and rotation.
			if (pen != null || brush != null)
			{
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				CurrentState.ApplyBrush(contentStream.InternalStream, brush, graphicsContainer);

				ContentOperatorWriter.RoundedRectangle(contentStream.InternalStream, x, y, width, height, ellipseWidth, ellipseHeight, rotation);

				if (pen != null && brush != null)
				{
					ContentOperatorWriter.FillStroke(contentStream.InternalStream);
				}
				else if (pen != null)
				{
					ContentOperatorWriter.Stroke(contentStream.InternalStream);
				}
				else
				{
					ContentOperatorWriter.Fill(contentStream.InternalStream);
				}
			}
		}

		/// <summary>
		/// The DrawPath overloads default to NonZeroWinding when no fill mode is given, and pass
		/// null for whichever tool is missing.
		/// </summary>
		public void DrawPath(PdfPen pen, PdfPath path)
		{
			DrawPath(pen, null, path);
		}

		public void DrawPath(PdfBrush brush, PdfPath path)
		{
			DrawPath(null, brush, path);
		}

		public void DrawPath(PdfBrush brush, PdfPath path, PdfFillMode fillMode)
		{
			DrawPath(null, brush, path, fillMode);
		}

		public void DrawPath(PdfPen pen, PdfBrush brush, PdfPath path)
		{
			DrawPath(pen, brush, path, PdfFillMode.NonZeroWinding);
		}

		public void DrawPath(PdfPen pen, PdfBrush brush, PdfPath path, PdfFillMode fillMode)
		{
			// The path is checked before the pen and brush, so a null path throws even when
			// nothing would be drawn.
			if (path == null)
			{
				throw new ArgumentNullException("path", "path cannot be null.");
			}

			if (pen != null || brush != null)
			{
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				CurrentState.ApplyBrush(contentStream.InternalStream, brush, graphicsContainer);

				// The path's stored operators are copied in after the pen and brush settings and
				// before the paint operator.
				path.PathContent.WriteTo(contentStream.InternalStream);

				// Any fill mode other than NonZeroWinding selects the even-odd variant. A
				// stroke-only draw ignores fillMode.
				if (pen != null && brush != null)
				{
					if (fillMode == PdfFillMode.NonZeroWinding)
						ContentOperatorWriter.FillStroke(contentStream.InternalStream);
					else
						ContentOperatorWriter.FillStrokeEvenOdd(contentStream.InternalStream);
				}
				else if (pen != null)
				{
					ContentOperatorWriter.Stroke(contentStream.InternalStream);
				}
				else
				{
					if (fillMode == PdfFillMode.NonZeroWinding)
						ContentOperatorWriter.Fill(contentStream.InternalStream);
					else
						ContentOperatorWriter.FillEvenOdd(contentStream.InternalStream);
				}
			}
		}

		/// <summary>
		/// The ellipse overloads forward to the seven-argument form, with null for the missing tool
		/// and 0 for rotation.
		/// </summary>
		public void DrawEllipse(PdfPen pen, double x, double y, double width, double height)
		{
			DrawEllipse(pen, null, x, y, width, height, 0D);
		}

		public void DrawEllipse(PdfPen pen, double x, double y, double width, double height, double rotation)
		{
			DrawEllipse(pen, null, x, y, width, height, rotation);
		}

		public void DrawEllipse(PdfBrush brush, double x, double y, double width, double height)
		{
			DrawEllipse(null, brush, x, y, width, height, 0D);
		}

		public void DrawEllipse(PdfBrush brush, double x, double y, double width, double height, double rotation)
		{
			DrawEllipse(null, brush, x, y, width, height, rotation);
		}

		public void DrawEllipse(PdfPen pen, PdfBrush brush, double x, double y, double width, double height)
		{
			DrawEllipse(pen, brush, x, y, width, height, 0D);
		}

		public void DrawEllipse(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double rotation)
		{
			// Same pen/brush rule as DrawRectangle. x, y, width, height and rotation go unchanged
			// to ContentOperatorWriter.Ellipse.
			if (pen != null || brush != null)
			{
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				CurrentState.ApplyBrush(contentStream.InternalStream, brush, graphicsContainer);

				ContentOperatorWriter.Ellipse(contentStream.InternalStream, x, y, width, height, rotation);

				if (pen != null && brush != null)
				{
					ContentOperatorWriter.FillStroke(contentStream.InternalStream);
				}
				else if (pen != null)
				{
					ContentOperatorWriter.Stroke(contentStream.InternalStream);
				}
				else
				{
					ContentOperatorWriter.Fill(contentStream.InternalStream);
				}
			}
		}

		/// <summary>
		/// One bump of a cloud border, with X and Y as the bump's centre on the polygon outline.
		/// DrawCloud first stores in SweepAngle the end angle found from the previous circle, then
		/// later overwrites it with the real sweep, so the field means two things in turn.
		/// </summary>
		private class CloudCircle
		{
			public CloudCircle(double x, double y)
			{
				this.X = x;
				this.Y = y;
			}

			public double X;
			public double Y;
			public double SweepAngle;
			public double StartAngle;
		}

		/// <summary>
		/// Wraps an angle in degrees into [0, 360) by adding or removing whole turns. For example,
		/// -30 becomes 330 and 725 becomes 5. Each loop pass removes one turn.
		/// </summary>
		private static double NormalizeAngle(double angle)
		{
			while (angle >= 360)
				angle -= 360;

			while (angle < 0)
				angle += 360;

			return angle;
		}
		/// <summary>
		/// Finds one crossing point of two equal circles and returns its angle in radians seen from
		/// first's centre, then seen from second's centre. ratio is half the centre distance over
		/// the radius, clamped for Acos. When the centres are more than two radii apart, ratio
		/// clamps to 1 and phi becomes 0. Example: centres 10 apart along x with radius 6 give
		/// ratio 0.833 and phi about 33.56 degrees, so the angles are -33.56 and 213.56 degrees.
		/// </summary>
		private static double[] GetIntersectionAngles(CloudCircle first, CloudCircle second, double radius)
		{
			double deltaX = second.X - first.X;
			double deltaY = second.Y - first.Y;
			double distance = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
			double ratio = 0.5 * distance / radius;

			if (ratio < -1)
				ratio = -1;
			if (ratio > 1)
				ratio = 1;

			double theta = Math.Atan2(deltaY, deltaX);
			double phi = Math.Acos(ratio);
			return new double[] { theta - phi, 3.1415926535897931 + theta + phi };
		}

		/// <summary>
		/// Draws a polygon outline as a chain of overlapping circular arcs. Circle centres are
		/// spaced along each edge, and neighbouring circles are intersected to find where each arc
		/// starts and ends. The arcs are filled as one closed path. They are stroked either as that
		/// same path or, when there is an extension, as separate longer arcs.
		/// </summary>
		public void DrawCloud(PdfPen pen, PdfBrush brush, PdfPoint[] polygon, double radius, double extension, bool niceCorners)
		{
			if (pen != null || brush != null)
			{
				if (extension < 0) extension = 0;
				if (extension > 90) extension = 90;

				// Pen and brush are written here, and written again by the DrawPath and DrawArc
				// calls below.
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				CurrentState.ApplyBrush(contentStream.InternalStream, brush, graphicsContainer);

				List<CloudCircle> list = new List<CloudCircle>();
				// num is the target spacing between circle centres: five sixths of the diameter,
				// so neighbours always overlap. Radius 6 gives a spacing of 10.
				double num = 2.0 * radius * 5.0 / 6.0;
				// Starting from the last vertex makes the first edge run from the last point to
				// the first, so the closing edge of the polygon is included.
				PdfPoint vertex = polygon[polygon.Length - 1];

				for (int i = 0; i < polygon.Length; i++)
				{
					PdfPoint point = polygon[i];
					double dx = point.X - vertex.X;
					double dy = point.Y - vertex.Y;
					double dist = Math.Sqrt(dx * dx + dy * dy);
					// dx and dy become the unit direction of the edge. Later positions are vertex
					// plus j times this direction.
					dx /= dist;
					dy /= dist;
					double part = num;

					// With niceCorners, the edge is split into a whole number of equal parts,
					// rounded to nearest and at least one, so circles land exactly on each vertex.
					// Example: an edge of 35 with spacing 10 gives 4 parts of 8.75. Without it the
					// step stays 10, and the last gap on that edge is 5.
					if (niceCorners)
					{
						int segmentQty = (int)(dist / num + 0.5);

						if (segmentQty < 1)
							segmentQty = 1;

						part = dist / segmentQty;
					}

					// The loop stops once the next centre would lie within a tenth of a step of
					// the edge end. The end vertex is therefore not placed twice, because it is
					// the first centre of the next edge. With step 8.75 on length 35, the centres
					// are at 0, 8.75, 17.5 and 26.25.
					for (double j = 0; j + 0.1 * part < dist; j += part)
					{
						list.Add(new CloudCircle(vertex.X + j * dx, vertex.Y + j * dy));
					}
					vertex = point;
				}

				// Each circle is paired with the one before it, and the first with the last, so
				// the chain closes around the polygon.
				CloudCircle previous = list[list.Count - 1];

				for (int i = 0; i < list.Count; i++)
				{
					CloudCircle circle = list[i];
					// For each neighbour pair, the crossing angle seen from the earlier circle
					// becomes that circle's StartAngle. The angle seen from the later circle,
					// minus extension, is parked in the later circle's SweepAngle. For centres 10
					// apart with radius 6, this gives a StartAngle of 326.44 on the earlier circle
					// and 213.56 parked on the later one.
					double[] angles = GetIntersectionAngles(previous, circle, radius);
					previous.StartAngle = NormalizeAngle(angles[0] * 180 / Math.PI);
					circle.SweepAngle = NormalizeAngle(angles[1] * 180 / Math.PI) - extension;
					previous = circle;
				}

				for (int i = 0; i < list.Count; i++)
				{
					CloudCircle circle = list[i];
					// The parked angle is turned into the distance from it to StartAngle, wrapped
					// to a positive value. On a straight run with extension 0, that is 326.44 -
					// 213.56 = 112.88 degrees; each degree of extension adds one more.
					circle.SweepAngle = circle.StartAngle - circle.SweepAngle;

					if (circle.SweepAngle < 0)
					{
						circle.SweepAngle = 360 + circle.SweepAngle;
					}
				}

				// The fill is one closed path of consecutive arcs, each with its bounding box
				// centred on the circle and its start passed as 360 minus StartAngle. The flag i >
				// 0 joins each arc to the current point, so only the first arc starts a new
				// subpath.
				if (brush != null)
				{
					PdfPath path = new PdfPath();

					for (int i = 0; i < list.Count; i++)
					{
						path.AddArcFromCurrentPoint(list[i].X - radius, list[i].Y - radius, 2 * radius, 2 * radius, 360 - list[i].StartAngle, list[i].SweepAngle, i > 0);
					}

					path.CloseSubpath();
					DrawPath(brush, path);
				}

				if (pen != null)
				{
					// Below 0.01 degrees of extension, the outline is the same closed arc chain as
					// the fill. Otherwise each arc is stroked on its own, with its start moved
					// back by extension and its sweep already longer by extension, so neighbouring
					// arcs overlap instead of meeting at the crossings.
					if (extension < 0.01)
					{
						PdfPath path = new PdfPath();

						for (int i = 0; i < list.Count; i++)
						{
							path.AddArcFromCurrentPoint(list[i].X - radius, list[i].Y - radius, 2 * radius, 2 * radius, 360 - list[i].StartAngle, list[i].SweepAngle, i > 0);
						}

						path.CloseSubpath();
						DrawPath(pen, path);
					}
					else
					{
						for (int i = 0; i < list.Count; i++)
						{
							DrawArc(pen, list[i].X - radius, list[i].Y - radius, 2 * radius, 2 * radius, 360 - list[i].StartAngle - extension, list[i].SweepAngle);
						}
					}
				}
			}
		}

		/// <summary>
		/// The DrawArc overloads forward to the nine-argument form, with null for the missing tool
		/// and 0 for rotation.
		/// </summary>
		public void DrawArc(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawArc(pen, null, x, y, width, height, startAngle, sweepAngle, 0D);
		}

		public void DrawArc(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawArc(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawArc(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawArc(null, brush, x, y, width, height, startAngle, sweepAngle, 0D);
		}

		public void DrawArc(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawArc(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawArc(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawArc(pen, brush, x, y, width, height, startAngle, sweepAngle, 0D);
		}

		/// <summary>
		/// Arc, pie and chord all go through ContentOperatorWriter.Arc and differ only in its last
		/// argument: 0 here, 1 in DrawPie, 2 in DrawChord. The paint choice follows the same
		/// pen/brush rule as the other shapes.
		/// </summary>
		public void DrawArc(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			if (pen != null || brush != null)
			{
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				CurrentState.ApplyBrush(contentStream.InternalStream, brush, graphicsContainer);

				ContentOperatorWriter.Arc(contentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 0);

				if (pen != null && brush != null)
				{
					ContentOperatorWriter.FillStroke(contentStream.InternalStream);
				}
				else if (pen != null)
				{
					ContentOperatorWriter.Stroke(contentStream.InternalStream);
				}
				else
				{
					ContentOperatorWriter.Fill(contentStream.InternalStream);
				}
			}
		}

		/// <summary>
		/// The single-tool pie overloads first chain to the rotation overload of the same tool with
		/// 0, which then fills in null for the other tool.
		/// </summary>
		public void DrawPie(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawPie(pen, x, y, width, height, startAngle, sweepAngle, 0D);
		}

		public void DrawPie(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawPie(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawPie(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawPie(brush, x, y, width, height, startAngle, sweepAngle, 0D);
		}

		public void DrawPie(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawPie(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawPie(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawPie(pen, brush, x, y, width, height, startAngle, sweepAngle, 0D);
		}

		public void DrawPie(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			if (pen != null || brush != null)
			{
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				CurrentState.ApplyBrush(contentStream.InternalStream, brush, graphicsContainer);

				ContentOperatorWriter.Arc(contentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 1);

				if (pen != null && brush != null)
				{
					ContentOperatorWriter.FillStroke(contentStream.InternalStream);
				}
				else if (pen != null)
				{
					ContentOperatorWriter.Stroke(contentStream.InternalStream);
				}
				else
				{
					ContentOperatorWriter.Fill(contentStream.InternalStream);
				}
			}
		}

		/// <summary>
		/// The chord overloads chain like the pie overloads: a single-tool call gets rotation 0,
		/// then null for the missing tool.
		/// </summary>
		public void DrawChord(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawChord(pen, x, y, width, height, startAngle, sweepAngle, 0D);
		}

		public void DrawChord(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawChord(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawChord(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawChord(brush, x, y, width, height, startAngle, sweepAngle, 0D);
		}

		public void DrawChord(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawChord(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawChord(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawChord(pen, brush, x, y, width, height, startAngle, sweepAngle, 0D);
		}

		public void DrawChord(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			if (pen != null || brush != null)
			{
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				CurrentState.ApplyBrush(contentStream.InternalStream, brush, graphicsContainer);

				ContentOperatorWriter.Arc(contentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 2);

				if (pen != null && brush != null)
				{
					ContentOperatorWriter.FillStroke(contentStream.InternalStream);
				}
				else if (pen != null)
				{
					ContentOperatorWriter.Stroke(contentStream.InternalStream);
				}
				else
				{
					ContentOperatorWriter.Fill(contentStream.InternalStream);
				}
			}
		}

		public void DrawBezier(PdfPen pen, PdfPoint pt1, PdfPoint pt2, PdfPoint pt3, PdfPoint pt4)
		{
			DrawBezier(pen, pt1.X, pt1.Y, pt2.X, pt2.Y, pt3.X, pt3.Y, pt4.X, pt4.Y);
		}

		/// <summary>
		/// Takes only a pen. It writes one moveto plus a cubic curve from (x1, y1) through control
		/// points (x2, y2) and (x3, y3) to (x4, y4), then strokes it.
		/// </summary>
		public void DrawBezier(PdfPen pen, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			if (pen != null)
			{
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				ContentOperatorWriter.MoveToCurveTo(contentStream.InternalStream, x1, y1, x2, y2, x3, y3, x4, y4);
				ContentOperatorWriter.Stroke(contentStream.InternalStream);
			}
		}

		/// <summary>
		/// The shorter overloads default rotation to 0 and the flip to NoFlip.
		/// </summary>
		public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height)
		{
			return DrawImage(image, x, y, width, height, 0D);
		}

		public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height, double rotation)
		{
			return DrawImage(image, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
		}

		/// <summary>
		/// Returns drawSize, the width and height actually used after the aspect-ratio fitting
		/// below.
		/// </summary>
		public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
		{
			if (image == null)
			{
				throw new ArgumentNullException("image", "image cannot be null");
			}

			// Both sides zero is rejected. A single zero or negative side is derived from the
			// other side through the aspect ratio, LogicalWidth over LogicalHeight.
			if (width == 0 && height == 0)
			{
				throw new ArgumentOutOfRangeException("Image width and image height cannot be both zero");
			}

			PdfSize drawSize = new PdfSize(width, height);
			double aspectRatio = (double)image.LogicalWidth / (double)image.LogicalHeight;
			double tmpWidth;

			// Both sides negative means: fit inside a box of the absolute width and height,
			// keeping the aspect ratio. Example: an image of aspect 2 given -300 and -100 has
			// tmpWidth 150, which exceeds 100, so width becomes 200 and the result is 200 by 100.
			if (width < 0 && height < 0)
			{
				width = -width;
				height = -height;
				drawSize.Width = width;
				drawSize.Height = height;

				tmpWidth = width / aspectRatio;

				if (tmpWidth > height)
				{
					width = height * aspectRatio;
					drawSize.Width = width;
				}
				else
				{
					height = tmpWidth;
					drawSize.Height = height;
				}
			}
			else if (height <= 0)
			{
				height = width / aspectRatio;
				drawSize.Height = height;
			}
			else if (width <= 0)
			{
				width = height * aspectRatio;
				drawSize.Width = width;
			}

			bool createdStructureElement = false;
			// The image's structure element is opened here only while its Children is null, and
			// closed again after drawing. An element that already has children is left alone.
			if (image.StructureElement != null)
			{
				if (image.StructureElement.Children == null)
				{
					BeginStructureElement(image.StructureElement);
					createdStructureElement = true;
				}
			}

			// Images with TopLeft orientation are drawn directly as an image XObject, with width
			// and height passed as the scale factors. Every other orientation is wrapped in a
			// PdfFormXObject and drawn through DrawFormXObject with the same box, rotation and
			// flip.
			if (image.Orientation == PdfImageOrientation.TopLeft)
			{
				string imageName = graphicsContainer.AddXObjectResource(image.ImageStream);

				// Each flip flag becomes a factor of -1 for DrawXObject, and both flags can be set
				// at once.
				int vFlip = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
				int hFlip = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

				ContentOperatorWriter.DrawXObject(contentStream.InternalStream, imageName, x, y, width, height, rotation, width, height, vFlip, hFlip);
			}
			else
			{
				PdfFormXObject pdfFormXObject = new PdfFormXObject(image);
				DrawFormXObject(pdfFormXObject, x, y, width, height, rotation, flipDirection);
			}

			if (createdStructureElement)
			{
				EndStructureElement();
			}

			return drawSize;
		}

		public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height)
		{
			return DrawStencilMask(stencilMask, brush, x, y, width, height, 0D);
		}

		public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height, double rotation)
		{
			return DrawStencilMask(stencilMask, brush, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
		}

		/// <summary>
		/// Paints a stencil mask in the brush colour: the brush is applied as fill state just
		/// before the XObject is drawn. A brush without a Color is rejected with the same exception
		/// as a null brush.
		/// </summary>
		public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
		{
			if (stencilMask == null)
			{
				throw new ArgumentNullException("stencilMask", "stencilMask cannot be null");
			}

			if (brush == null || brush.Color == null)
			{
				throw new ArgumentNullException("brush", "brush cannot be null");
			}

			if (width == 0 && height == 0)
			{
				throw new ArgumentOutOfRangeException("Stencil mask width and stencil mask heigt cannot be both zero");
			}

			// The mask's own /Width and /Height entries, read as 0 when missing, supply the aspect
			// ratio. The sizing rules that follow are the same as in DrawImage.
			PdfCosStream stencilMaskContentStream = stencilMask.GetMaskObject() as PdfCosStream;
			string imageName = graphicsContainer.AddXObjectResource(stencilMaskContentStream);
			double imageWidth = stencilMaskContentStream.GetKeyValueAsNumber("/Width", 0);
			double imageHeight = stencilMaskContentStream.GetKeyValueAsNumber("/Height", 0);

			PdfSize drawSize = new PdfSize(width, height);
			double aspectRatio = imageWidth / imageHeight;
			double tmpWidth;

			if (width < 0 && height < 0)
			{
				width = -width;
				height = -height;
				drawSize.Width = width;
				drawSize.Height = height;

				tmpWidth = width / aspectRatio;

				if (tmpWidth > height)
				{
					width = height * aspectRatio;
					drawSize.Width = width;
				}
				else
				{
					height = tmpWidth;
					drawSize.Height = height;
				}
			}
			else if (height <= 0)
			{
				height = width / aspectRatio;
				drawSize.Height = height;
			}
			else if (width <= 0)
			{
				width = height * aspectRatio;
				drawSize.Width = width;
			}

			int vFlip = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
			int hFlip = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

			// Unlike DrawImage, no structure element is opened and there is no orientation case:
			// the mask is always drawn directly.
			CurrentState.ApplyBrush(contentStream.InternalStream, brush, graphicsContainer);
			ContentOperatorWriter.DrawXObject(contentStream.InternalStream, imageName, x, y, width, height, rotation, width, height, vFlip, hFlip);

			return drawSize;
		}

		public void DrawString(string s, PdfFont font, PdfBrush brush, double x, double y)
		{
			DrawString(s, font, brush, x, y, null);
		}

		/// <summary>
		/// Builds appearance options from the font and brush with no pen. The layout options get
		/// only X and Y, so routing then depends on the options' default Width.
		/// </summary>
		public void DrawString(string s, PdfFont font, PdfBrush brush, double x, double y, PdfStructureElement structureElement)
		{
			PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(font, null, brush);
			PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
			layoutOptions.X = x;
			layoutOptions.Y = y;
			DrawString(s, stringAppearanceOptions, layoutOptions, structureElement);
		}

		public void DrawString(string s, PdfFont font, PdfBrush brush, PdfVisualRectangle rectangle)
		{
			DrawString(s, font, brush, rectangle, null);
		}

		/// <summary>
		/// A null rectangle is rejected before any options are built. The font and brush are not
		/// checked here. The rectangle's Left, Top, Width and Height become the layout box.
		/// </summary>
		public void DrawString(string s, PdfFont font, PdfBrush brush, PdfVisualRectangle rectangle, PdfStructureElement structureElement)
		{
			if (rectangle == null)
			{
				throw new ArgumentNullException("rectangle");
			}
			PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(font, null, brush);
			PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
			layoutOptions.X = rectangle.Left;
			layoutOptions.Y = rectangle.Top;
			layoutOptions.Width = rectangle.Width;
			layoutOptions.Height = rectangle.Height;
			DrawString(s, stringAppearanceOptions, layoutOptions, structureElement);
		}

		public void DrawString(string s, PdfStringAppearanceOptions stringAppearanceOptions, PdfStringLayoutOptions stringLayoutOptions)
		{
			DrawString(s, stringAppearanceOptions, stringLayoutOptions, null);
		}

		/// <summary>
		/// The text and both option objects are required. A Width of zero or less draws the text as
		/// one line at X, Y, with the alignments applied relative to that point. A positive Width
		/// wraps the text into lines inside the layout box.
		/// </summary>
		public void DrawString(string s, PdfStringAppearanceOptions stringAppearanceOptions, PdfStringLayoutOptions stringLayoutOptions, PdfStructureElement structureElement)
		{
			if (s == null) { throw new ArgumentNullException("s"); }
			if (stringAppearanceOptions == null) { throw new ArgumentNullException("stringAppearanceOptions"); }
			if (stringLayoutOptions == null) { throw new ArgumentNullException("stringlayoutOptions"); }

			if (stringLayoutOptions.Width <= 0D)
			{
				DrawStringAtPoint(s, stringAppearanceOptions.Font, stringAppearanceOptions.Pen, stringAppearanceOptions.Brush, stringLayoutOptions.X, stringLayoutOptions.Y, stringLayoutOptions.Rotation, stringLayoutOptions.HorizontalAlign, stringLayoutOptions.VerticalAlign, structureElement);
			}
			else
			{
				DrawStringInLayout(s, stringAppearanceOptions, stringLayoutOptions, structureElement);
			}
		}

		private void DrawStringAtPoint(string text, PdfFont font, PdfPen pen, PdfBrush brush, double x, double y, double rotation, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfStructureElement structureElement)
		{
			// Nothing is written for a null font or an empty text.
			if (font == null || (text == null || text == "")) { return; }

			// Pen and brush settings are written only when at least one is given. Otherwise the
			// text uses whatever colour state the stream already has.
			if (pen != null || brush != null)
			{
				CurrentState.ApplyPen(contentStream.InternalStream, pen, graphicsContainer);
				CurrentState.ApplyBrush(contentStream.InternalStream, brush, graphicsContainer);
			}

			// The font is registered as a container resource before the text object refers to it
			// by name.
			string fontName = graphicsContainer.AddFontResource(font);

			PdfTrueTypeFont trueTypeFont = font as PdfTrueTypeFont;

			// For a TrueType font, the parsed program stored under ReservedNames.TrueTypeParser in
			// the font dictionary is attached if present. The text is passed to CollectText before
			// EncodeText runs.
			if (trueTypeFont != null)
			{
				ContextInfo trueTypeFontMetricsInfo = font.FontDictionary[ReservedNames.TrueTypeParser] as ContextInfo;

				if (trueTypeFontMetricsInfo != null)
				{
					trueTypeFont.FontProgram = trueTypeFontMetricsInfo.Context as TrueTypeFontData;
				}

				trueTypeFont.CollectText(text);
			}

			// A TextRenderingMode of -1 lets the mode follow the tools: GetTextRenderingMode picks
			// it from which of pen and brush are set.
			int renderingMode = (int)font.TextRenderingMode;
			if (renderingMode == -1)
			{
				renderingMode = TextLayoutHelper.GetTextRenderingMode(pen, brush);
			}

			byte[] tjParameter = font.EncodeText(text, font.UsesKerning);

			// x and y are moved by reference to apply the alignments and rotation. The decorations
			// below start from these adjusted values, not from the caller's point.
			TextLayoutHelper.AlignTextPosition(text, font, horizontalAlign, verticalAlign, ref x, ref y, rotation);

			if (structureElement != null)
			{
				BeginStructureElement(structureElement);
			}

			// One text object carries the encoded string, font name, size, rendering mode,
			// character spacing and the rotated position.
			ContentOperatorWriter.TextObject(contentStream.InternalStream, tjParameter, fontName, font.Size, renderingMode, font.CharacterSpacing, x, y, rotation);

			if (structureElement != null)
			{
				EndStructureElement();
			}

			// Decorations are artifact-tagged only when the text itself is tagged, which keeps the
			// structure tree free of them. They take the brush colour, or the pen's without a brush.
			if (font.Underline || font.Strikethrough)
			{
				if (structureElement != null)
				{
					BeginArtifactMarkedContent();
				}

				// Line thickness comes from the widths of "i" and "m". Equal widths, as in a
				// fixed-pitch font, give the "i" width over 10; otherwise it is the "i" width over
				// 3. With "i" at 2.5 and "m" at 8, the thickness is 0.833 and the pen here is 0.75
				// of it, or 0.625.
				double ascenderOffset = font.CalculateTextWidth("i");
				double descenderOffset = font.CalculateTextWidth("m");
				double decorationLineThickness = ascenderOffset == descenderOffset ? ascenderOffset / 10 : ascenderOffset / 3;

				PdfPen decorationPen = new PdfPen(brush != null ? brush.Color : pen.Color, decorationLineThickness * 0.75);

				if (font.Underline)
				{
					double underlineStartX = x;
					// The underline sits one thickness from the baseline and spans the width of
					// the whole text. Both ends are rotated around x, y by the text rotation, so
					// the line follows rotated text.
					double underlineStartY = y + decorationLineThickness;
					double underlineEndX = underlineStartX + font.CalculateTextWidth(text);
					double underlineEndY = y + decorationLineThickness;

					ContentOperatorWriter.RotatePoint(x, y, underlineStartX, underlineStartY, rotation, out underlineStartX, out underlineStartY);
					ContentOperatorWriter.RotatePoint(x, y, underlineEndX, underlineEndY, rotation, out underlineEndX, out underlineEndY);

					DrawLine(decorationPen, underlineStartX, underlineStartY, underlineEndX, underlineEndY);
				}

				if (font.Strikethrough)
				{
					double strikethroughStartX = x;
					double strikethroughEndX = strikethroughStartX + font.CalculateTextWidth(text);

					double strikethroughStartY = y;
					double strikethroughEndY = y;

					// A StrikethroughOffset of zero means "not set". The strike is then placed
					// half of CapHeight up, adjusted by the thickness.
					if (font.StrikethroughOffset == 0)
					{
						strikethroughStartY = strikethroughStartY - font.CapHeight / 2 + decorationLineThickness;
						strikethroughEndY = strikethroughEndY - font.CapHeight / 2 + decorationLineThickness;
					}
					else
					{
						strikethroughStartY -= font.StrikethroughOffset;
						strikethroughEndY -= font.StrikethroughOffset;
					}

					ContentOperatorWriter.RotatePoint(x, y, strikethroughStartX, strikethroughStartY, rotation, out strikethroughStartX, out strikethroughStartY);
					ContentOperatorWriter.RotatePoint(x, y, strikethroughEndX, strikethroughEndY, rotation, out strikethroughEndX, out strikethroughEndY);

					DrawLine(decorationPen, strikethroughStartX, strikethroughStartY, strikethroughEndX, strikethroughEndY);
				}
				if (structureElement != null)
				{
					EndMarkedContent();
				}
			}
		}

		/// <summary>
		/// Wraps the text to layoutOptions.Width, keeps only the lines that fit the height, and
		/// writes all lines in one text object with per-line alignment. Each line's start x,
		/// baseline y and width are recorded for the decorations drawn after the text object.
		/// </summary>
		private void DrawStringInLayout(string text, PdfStringAppearanceOptions appearanceOptions, PdfStringLayoutOptions layoutOptions, PdfStructureElement structureElement)
		{
			// Pen and brush are written only when one of them has a non-null Color, a stricter
			// test than the null check on the point path.
			if ((appearanceOptions.Pen != null && appearanceOptions.Pen.Color != null) || (appearanceOptions.Brush != null && appearanceOptions.Brush.Color != null))
			{
				CurrentState.ApplyPen(contentStream.InternalStream, appearanceOptions.Pen, graphicsContainer);
				CurrentState.ApplyBrush(contentStream.InternalStream, appearanceOptions.Brush, graphicsContainer);
			}

			string fontName = graphicsContainer.AddFontResource(appearanceOptions.Font);

			PdfTrueTypeFont trueTypeFont = appearanceOptions.Font as PdfTrueTypeFont;

			if (trueTypeFont != null)
			{
				ContextInfo trueTypeFontMetricsInfo = appearanceOptions.Font.FontDictionary[ReservedNames.TrueTypeParser] as ContextInfo;

				if (trueTypeFontMetricsInfo != null)
				{
					trueTypeFont.FontProgram = trueTypeFontMetricsInfo.Context as TrueTypeFontData;
				}

				trueTypeFont.CollectText(text);
			}

			int renderingMode = (int)appearanceOptions.Font.TextRenderingMode;
			if (renderingMode == -1)
			{
				renderingMode = TextLayoutHelper.GetTextRenderingMode(appearanceOptions.Pen, appearanceOptions.Brush);
			}

			// SplitTextIntoLines breaks the text. FitLinesToHeight trims the list to the height
			// and returns textLinesWidth, which is used below only as the vertical offset of the
			// first baseline.
			List<string> words = TextLayoutHelper.SplitTextIntoLines(text, appearanceOptions.Font, layoutOptions);
			double textLinesWidth = 0;
			words = TextLayoutHelper.FitLinesToHeight(words, appearanceOptions, layoutOptions, out textLinesWidth);


			// If no lines are left after fitting, nothing is written, not even the structure
			// element.
			if (words.Count > 0)
			{
				double xStartLocation = layoutOptions.X;
				double yStartLocation = layoutOptions.Y;

				List<double> textLineDecorationMetrics = new List<double>();

				double cursorX = layoutOptions.X;
				double cursorY = layoutOptions.Y;
				// The first baseline is offset by textLinesWidth along the rotated vertical,
				// starting from X, Y.
				TextLayoutHelper.OffsetPosition(ref cursorX, ref cursorY, 0, textLinesWidth, layoutOptions.Rotation);

				if (structureElement != null)
				{
					BeginStructureElement(structureElement);
				}

				// moveCursorXY holds the previous line's alignment offset and moveCursorY the line
				// advance; both are 0 before the first line. Each text move is relative to the
				// start of the previous line, so every line subtracts the previous offset.
				double moveCursorXY = 0D;
				double moveCursorY = 0D;
				double lineWidth = textLinesWidth;

				ContentOperatorWriter.BeginText(contentStream.InternalStream, renderingMode, appearanceOptions.Font.CharacterSpacing, cursorX, cursorY, layoutOptions.Rotation);
				ContentOperatorWriter.SetFont(contentStream.InternalStream, fontName, appearanceOptions.Font.Size);

				for (int i = 0; i < words.Count; i++)
				{
					// A trailing CR or LF is detected before the trim removes it. Such a line is
					// never justified.
					bool explicitLineFeedEncountered = words[i].EndsWith("\r") || words[i].EndsWith("\n");

					string line = words[i].TrimEnd('\r', '\n', ' ');

					double emptyTextSequenceOffset = 0;
					double tjParameter = appearanceOptions.Font.CalculateTextWidth(line);

					if (layoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Left)
					{
						emptyTextSequenceOffset = 0;
					}

					if (layoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Center)
					{
						emptyTextSequenceOffset = (layoutOptions.Width - tjParameter) / 2;
					}

					if (layoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Right)
					{
						emptyTextSequenceOffset = layoutOptions.Width - tjParameter;
					}

					// Example: a centred line with offset 40 followed by one with offset 10 moves
					// by 10 - 40 = -30 horizontally and down by one line advance.
					ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, (emptyTextSequenceOffset - moveCursorXY), moveCursorY);

					byte[] decodedBytes;
					// Justified lines are stretched to the full width. The exceptions are the last
					// line and lines ending in an explicit line feed, which are encoded as normal
					// text.
					if (layoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Justified && !explicitLineFeedEncountered)
					{
						if (i != words.Count - 1)
						{
							decodedBytes = appearanceOptions.Font.EncodeJustifiedText(line, layoutOptions.Width, appearanceOptions.Font.UsesKerning);
						}
						else
						{
							decodedBytes = appearanceOptions.Font.EncodeText(line, appearanceOptions.Font.UsesKerning);
						}
					}
					else
					{
						decodedBytes = appearanceOptions.Font.EncodeText(line, appearanceOptions.Font.UsesKerning);
					}

					ContentOperatorWriter.ShowTextArray(contentStream.InternalStream, decodedBytes);

					// Three values are stored per line: start x, baseline y, and the unstretched
					// text width. The decoration loop reads them back three at a time.
					textLineDecorationMetrics.Add(xStartLocation + emptyTextSequenceOffset);
					textLineDecorationMetrics.Add(yStartLocation + lineWidth);
					textLineDecorationMetrics.Add(tjParameter);

					// Each later line moves down by the font's LineHeight plus
					// LineSpacingAdjustment. lineWidth grows by the same amount to track the
					// baseline y for decorations.
					moveCursorY = -(appearanceOptions.Font.LineHeight + layoutOptions.LineSpacingAdjustment);
					moveCursorXY = emptyTextSequenceOffset;
					lineWidth -= moveCursorY;
				}

				ContentOperatorWriter.EndText(contentStream.InternalStream);

				if (structureElement != null)
				{
					EndStructureElement();
				}

				if (appearanceOptions.Font.Underline || appearanceOptions.Font.Strikethrough)
				{
					if (structureElement != null)
					{
						BeginArtifactMarkedContent();
					}

					// Thickness uses the same "i"/"m" width rule as the point path.
					double ascenderOffset = appearanceOptions.Font.CalculateTextWidth("i");
					double descenderOffset = appearanceOptions.Font.CalculateTextWidth("m");
					double decorationLineThickness = ascenderOffset == descenderOffset ? ascenderOffset / 10 : ascenderOffset / 3;

					// Here the pen is the full thickness and uses the brush colour, or the pen's
					// without a brush.
					PdfPen decorationPen = new PdfPen(appearanceOptions.Brush != null ? appearanceOptions.Brush.Color : appearanceOptions.Pen.Color, decorationLineThickness);

					// Walks the stored triples. Underlines sit one thickness past the baseline.
					// Strikethroughs sit half of CapHeight from it and, unlike the point path,
					// ignore StrikethroughOffset. All ends are rotated around the layout origin X,
					// Y.
					int j = 0;
					while (j < textLineDecorationMetrics.Count)
					{
						if (appearanceOptions.Font.Underline)
						{
							double underlineStartX = textLineDecorationMetrics[j];
							double underlineStartY = textLineDecorationMetrics[j + 1] + decorationLineThickness;
							double underlineEndX = underlineStartX + textLineDecorationMetrics[j + 2];
							double underlineEndY = textLineDecorationMetrics[j + 1] + decorationLineThickness;

							ContentOperatorWriter.RotatePoint(xStartLocation, yStartLocation, underlineStartX, underlineStartY, layoutOptions.Rotation, out underlineStartX, out underlineStartY);
							ContentOperatorWriter.RotatePoint(xStartLocation, yStartLocation, underlineEndX, underlineEndY, layoutOptions.Rotation, out underlineEndX, out underlineEndY);

							DrawLine(decorationPen, underlineStartX, underlineStartY, underlineEndX, underlineEndY);
						}

						if (appearanceOptions.Font.Strikethrough)
						{
							double strikethroughStartX = textLineDecorationMetrics[j];
							double strikethroughStartY = textLineDecorationMetrics[j + 1] - appearanceOptions.Font.CapHeight / 2;
							double strikethroughEndX = strikethroughStartX + textLineDecorationMetrics[j + 2];
							double strikethroughEndY = textLineDecorationMetrics[j + 1] - appearanceOptions.Font.CapHeight / 2;

							ContentOperatorWriter.RotatePoint(xStartLocation, yStartLocation, strikethroughStartX, strikethroughStartY, layoutOptions.Rotation, out strikethroughStartX, out strikethroughStartY);
							ContentOperatorWriter.RotatePoint(xStartLocation, yStartLocation, strikethroughEndX, strikethroughEndY, layoutOptions.Rotation, out strikethroughEndX, out strikethroughEndY);

							DrawLine(decorationPen, strikethroughStartX, strikethroughStartY, strikethroughEndX, strikethroughEndY);
						}

						j += 3;
					}
					if (structureElement != null)
					{
						EndMarkedContent();
					}
				}
			}
		}

		/// <summary>
		/// The overloads without a box pass width 0 and height 0 to the full overload, where the
		/// zero-height rule below applies.
		/// </summary>
		public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y)
		{
			DrawFormattedContent(formattedContent, x, y, 0D);
		}

		public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double rotation)
		{
			DrawFormattedContent(formattedContent, x, y, 0D, 0D, rotation);
		}

		public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double width, double height)
		{
			DrawFormattedContent(formattedContent, x, y, width, height, 0D);
		}

		public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double width, double height, double rotation)
		{
			if (formattedContent == null)
			{
				throw new ArgumentNullException("formattedContent");
			}
			// Negative width or height is rejected. A height of 0 is replaced by 9999999 before
			// GetLineCountByHeight counts the lines that fit.
			if (width < 0)
			{
				throw new ArgumentOutOfRangeException("width");
			}
			if (height < 0)
			{
				throw new ArgumentOutOfRangeException("height");
			}
			if (height == 0)
			{
				height = 9999999;
			}

			DrawFormattedContentCore(formattedContent, x, y, width, height, rotation);
		}

		/// <summary>
		/// Lays the content out for the given width, then writes it inside a q/Q pair. The matrix
		/// moves to x, y, rotates, and shifts to the first line's baseline. Passes over the first
		/// cnt lines follow: backgrounds as artifacts, text inside the content's structure element,
		/// decorations as artifacts, and, after the restore, link annotations on the page.
		/// </summary>
		private void DrawFormattedContentCore(PdfFormattedContent formattedContent, double x, double y, double width, double height, double rotation)
		{
			FormattedLineCollection regionProcessList = formattedContent.StringComposeInternal(width);

			// Zero lines writes nothing and leaves the state stack untouched.
			if (regionProcessList.Count <= 0) { return; }

			double offsetSumY = regionProcessList[0].Baseline;

			// The Resources dictionary and its Font sub-dictionary are created on the container if
			// they are missing.
			PdfCosDictionary resourcesDictionary = graphicsContainer.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resourcesDictionary == null)
			{
				resourcesDictionary = new PdfCosDictionary();
				graphicsContainer.ContentStreamContainer[PdfNames.Resources] = resourcesDictionary;
			}

			PdfCosDictionary fontResourcesDictionary = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;
			if (fontResourcesDictionary == null)
			{
				fontResourcesDictionary = new PdfCosDictionary();
				resourcesDictionary[PdfNames.Font] = fontResourcesDictionary;
			}

			// A copy of the current state is pushed together with q. Pen and brush changes made by
			// the passes are therefore discarded by the matching pop and Q at the end.
			PdfGraphicsState currentState = new PdfGraphicsState(CurrentState);
			graphicsState.Push(currentState);

			ContentOperatorWriter.SaveGraphicsState(contentStream.InternalStream);

			PdfMatrix matrix = new PdfMatrix(1, 0, 0, 1, x, y);

			// Both matrices are concatenated in order, so the baseline shift happens in the
			// rotated space.
			matrix.Rotate(rotation);

			ContentOperatorWriter.ConcatMatrix(contentStream.InternalStream, matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
			ContentOperatorWriter.ConcatMatrix(contentStream.InternalStream, 1, 0, 0, 1, 0, offsetSumY);

			// Only the first cnt lines, those that fit into the height, are drawn. Every pass
			// stops at cnt, but their line-advance steps still look at the following line.
			int cnt = formattedContent.GetLineCountByHeight(height);

			BeginArtifactMarkedContent();
			// Backgrounds are written before the text so that the text paints over them.
			DrawParagraphBackgrounds(regionProcessList, cnt, width);
			DrawTextBlockBackgrounds(regionProcessList, cnt);
			EndMarkedContent();

			if (formattedContent.StructureElement != null)
			{
				BeginStructureElement(formattedContent.StructureElement);
			}

			DrawTextLines(regionProcessList, cnt, formattedContent.CurrentWidth);

			if (formattedContent.StructureElement != null)
			{
				EndStructureElement();
			}

			BeginArtifactMarkedContent();
			DrawTextDecorations(regionProcessList, cnt);
			EndMarkedContent();

			ContentOperatorWriter.RestoreGraphicsState(contentStream.InternalStream);

			PdfGraphicsState restoredState = graphicsState.Pop();

			// Links are added after the restore, with y shifted by the same baseline offset. Their
			// rectangles are built from x and y directly, outside the rotation matrix.
			AddLinkAnnotations(regionProcessList, x, y + offsetSumY, cnt, formattedContent.CurrentWidth, formattedContent.StructureElement);
		}

		private void DrawParagraphBackgrounds(FormattedLineCollection lines, int lineCount, double width)
		{
			double sumAddY = 0;
			double offsetAddY = 0;
			double firstLineMaxHeight = 0;

			for (int i = 0; i < lineCount; i++)
			{
				if (lines[i].ContainsParagraphStart)
				{
					offsetAddY += lines[i].ParagraphOwner.SpacingBefore;
					firstLineMaxHeight = (i == 0) ? lines[i].Height : 0;
				}

				if (lines[i].ContainsParagraphEnd)
				{
					offsetAddY += lines[i].ParagraphOwner.SpacingAfter;

					// Example: three single-spaced lines of height 12 in one paragraph with no
					// spacing. y reaches 24 at the end line, so the rectangle from 24 has height
					// -(24 - 0 + 12) = -36, covering three lines.
					if (lines[i].ParagraphOwner.BackgroundColor != null)
					{
						if (lines[i].ParagraphOwner.BackgroundColor.Color != null)
						{
							CurrentState.ApplyBrush(contentStream.InternalStream, lines[i].ParagraphOwner.BackgroundColor, graphicsContainer);
							ContentOperatorWriter.Rectangle(contentStream.InternalStream, 0, offsetAddY - lines[i].ParagraphOwner.BackgroundBaselineOffset, width, -(offsetAddY - sumAddY + firstLineMaxHeight), 0D);
							ContentOperatorWriter.Fill(contentStream.InternalStream);
						}
					}

					sumAddY = offsetAddY;
				}

				// This pass advances by the current line's own height and spacing mode, and an end
				// line always adds its plain Height.
				if (lines[i].ContainsParagraphEnd)
				{
					offsetAddY += lines[i].Height;
				}
				else
				{
					switch (lines[i].ParagraphOwner.LineSpacingMode)
					{
						case PdfFormattedParagraphLineSpacing.Single:
							offsetAddY += lines[i].Height;
							break;
						case PdfFormattedParagraphLineSpacing.Exact:
							offsetAddY += lines[i].ParagraphOwner.LineSpacing;
							break;
						case PdfFormattedParagraphLineSpacing.Multiple:
							offsetAddY += lines[i].Height * lines[i].ParagraphOwner.LineSpacing;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Fills behind each text block and behind its superscript and subscript blocks. It walks x
		/// across each line and y down the lines along the same path that DrawTextLines moves its
		/// cursor.
		/// </summary>
		private void DrawTextBlockBackgrounds(FormattedLineCollection lines, int lineCount)
		{
			PdfFormattedTextBlock textBlock = null;
			PdfFormattedBlockCollection blocks = null;
			double offsetSumX = 0;
			double offsetSumY = 0;
			int z = 0;

			for (int i = 0; i < lineCount; i++)
			{
				blocks = lines[i].InnerBlocks;
				// x restarts at each line's HorizontalOffset, and SpacingBefore is added on a
				// paragraph's first line.
				offsetSumX = lines[i].HorizontalOffset;

				if (lines[i].ContainsParagraphStart)
				{
					offsetSumY += lines[i].ParagraphOwner.SpacingBefore;
				}

				for (z = 0; z < blocks.Count; z++)
				{
					// Each inner block is cast with as and used without a check, so every block in
					// a line is expected to be a PdfFormattedTextBlock.
					textBlock = blocks[z] as PdfFormattedTextBlock;
					// Justified lines that are neither ContainsParagraphEnd nor ContainsLineBreak use the
					// stretched width LayoutWidth. All other lines use Width. This
					// same choice is repeated in DrawTextLines, DrawTextDecorations and
					// AddLinkAnnotations.
					double tmpWidth = lines[i].ParagraphOwner.HorizontalAlign == PdfStringHorizontalAlign.Justified &&
						lines[i].ContainsParagraphEnd == false && lines[i].ContainsLineBreak == false ? textBlock.LayoutWidth : textBlock.Width;

					// The larger of the superscript and subscript widths is taken out of the block
					// width, leaving the main text width. It is added back after the scripts so
					// that x ends past both.
					double textBlockMaxHeightAdd = Math.Max(textBlock.SuperscriptWidth, textBlock.SubscriptWidth);
					tmpWidth -= textBlockMaxHeightAdd;

					if (textBlock.BackgroundColor != null)
					{
						if (textBlock.BackgroundColor.Color != null)
						{
							CurrentState.ApplyBrush(contentStream.InternalStream, textBlock.BackgroundColor, graphicsContainer);
							// The block background spans the main text width and the full line
							// height, measured from the baseline shifted by
							// BackgroundBaselineOffset.
							ContentOperatorWriter.Rectangle(contentStream.InternalStream, offsetSumX, offsetSumY - textBlock.BackgroundBaselineOffset, tmpWidth, -lines[i].Height, 0D);
							ContentOperatorWriter.Fill(contentStream.InternalStream);
						}
					}

					offsetSumX += tmpWidth;

					// Superscripts (j = 0) and subscripts (j = 1) both start at the end of the
					// main text and run through their own list, shifted by their offset. Each
					// script background is CapHeight tall.
					for (int j = 0; j < 2; j++)
					{
						double offsetY = 0d;
						List<PdfFormattedTextBlock> textBlockCollection = null;

						if (j == 0)
						{
							textBlockCollection = textBlock.Superscript;
							offsetY = textBlock.SuperscriptOffset;
						}
						else
						{
							textBlockCollection = textBlock.Subscript;
							offsetY = textBlock.SubscriptOffset;
						}

						double backgroundStartOffsetX = offsetSumX;

						for (int k = 0; k < textBlockCollection.Count; k++)
						{
							PdfFormattedTextBlock innerTextBlock = textBlockCollection[k];
							double innerTextBlockWidth = innerTextBlock.Width;

							if (innerTextBlock.BackgroundColor != null)
							{
								if (innerTextBlock.BackgroundColor.Color != null)
								{
									CurrentState.ApplyBrush(contentStream.InternalStream, innerTextBlock.BackgroundColor, graphicsContainer);
									ContentOperatorWriter.Rectangle(contentStream.InternalStream, backgroundStartOffsetX, -offsetY + offsetSumY, innerTextBlockWidth, -innerTextBlock.CapHeight, 0D);
									ContentOperatorWriter.Fill(contentStream.InternalStream);
								}
							}

							backgroundStartOffsetX += innerTextBlockWidth;
						}
					}

					offsetSumX += textBlockMaxHeightAdd;
				}

				// The advance to the next line uses the next line's spacing mode. After a
				// ContainsParagraphEnd line, the paragraph's SpacingAfter is added and then the next
				// line's full height.
				if (i < lines.Count - 1)
				{
					if (lines[i].ContainsParagraphEnd)
					{
						offsetSumY += lines[i].ParagraphOwner.SpacingAfter;
						offsetSumY += lines[i + 1].Height;
					}
					else
					{
						switch (lines[i + 1].ParagraphOwner.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								offsetSumY += lines[i + 1].Height;
								break;
							case PdfFormattedParagraphLineSpacing.Exact:
								offsetSumY += lines[i + 1].ParagraphOwner.LineSpacing;
								break;
							case PdfFormattedParagraphLineSpacing.Multiple:
								offsetSumY += lines[i + 1].Height * lines[i + 1].ParagraphOwner.LineSpacing;
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes all lines in one text object. A text move is relative to the start of the current
		/// line, not to the end of the text just shown. So each block is followed by an explicit
		/// move of its width, and each line ends by moving back by offsetSumX and down to the next
		/// baseline.
		/// </summary>
		private void DrawTextLines(FormattedLineCollection lines, int lineCount, double contentWidth)
		{
			PdfFormattedTextBlock textBlock = null;
			string textBlockText = "";
			PdfFormattedBlockCollection blocks = null;
			double offsetSumX = 0;
			int z = 0;
			int renderingMode = 2;

			// The text object begins with rendering mode 2, zero spacing and the origin. Every
			// block then sets its own mode, spacing, font and colour.
			ContentOperatorWriter.BeginText(contentStream.InternalStream, 2, 0, 0, 0, 0);
			for (int i = 0; i < lineCount; i++)
			{
				if (lines[i].ContainsParagraphStart)
				{
					// A line's structure element is opened here when ConnectTemplate is set,
					// unless its first block carries IsMarked. In that case it is opened
					// after that block instead, further down. Openings and closings must stay
					// balanced across lines.
					if (lines[i].InnerBlocks.Count <= 0 || lines[i].InnerBlocks[0].IsMarked == false)
					{
						if (lines[i].ParagraphOwner.StructureElement != null)
						{
							if (lines[i].ParagraphOwner.StructureElement.GenerateMarkedContentSequence)
							{
								BeginStructureElement(lines[i].ParagraphOwner.StructureElement);
							}
						}
					}

					// SpacingBefore moves the cursor down before the paragraph's first line is
					// shown.
					ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, 0, -lines[i].ParagraphOwner.SpacingBefore);
				}

				blocks = lines[i].InnerBlocks;
				offsetSumX = lines[i].HorizontalOffset;

				// HorizontalOffset is the line's starting indent. offsetSumX tracks it so the line-end
				// move can return the cursor by -offsetSumX.
				if (offsetSumX != 0)
				{
					ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, offsetSumX, 0);
				}

				for (z = 0; z < blocks.Count; z++)
				{
					textBlock = blocks[z] as PdfFormattedTextBlock;
					textBlockText = textBlock.Text;

					// Trailing spaces are trimmed only from the last block of a line.
					if (z == blocks.Count - 1)
					{
						textBlockText = textBlockText.TrimEnd(' ');
					}

					// TextColor is applied as fill only when it has a Color; otherwise the
					// previous fill colour stays.
					if (textBlock.TextColor != null)
					{
						if (textBlock.TextColor.Color != null)
						{
							CurrentState.ApplyBrush(contentStream.InternalStream, textBlock.TextColor, graphicsContainer);
						}
					}

					// Mode -1 is derived from TextColor alone, with no pen.
					renderingMode = (int)textBlock.Font.TextRenderingMode;
					if (renderingMode == -1)
					{
						renderingMode = TextLayoutHelper.GetTextRenderingMode(null, textBlock.TextColor);
					}

					ContentOperatorWriter.SetTextRenderingMode(contentStream.InternalStream, renderingMode);
					ContentOperatorWriter.SetCharacterSpacing(contentStream.InternalStream, textBlock.Font.CharacterSpacing);

					string fontName = graphicsContainer.AddFontResource(textBlock.Font);

					PdfTrueTypeFont trueTypeFont = textBlock.Font as PdfTrueTypeFont;

					if (trueTypeFont != null)
					{
						ContextInfo trueTypeFontMetricsInfo = textBlock.Font.FontDictionary[ReservedNames.TrueTypeParser] as ContextInfo;

						if (trueTypeFontMetricsInfo != null)
						{
							trueTypeFont.FontProgram = trueTypeFontMetricsInfo.Context as TrueTypeFontData;
						}

						trueTypeFont.CollectText(textBlockText);
					}

					ContentOperatorWriter.SetFont(contentStream.InternalStream, fontName, textBlock.Font.Size);

					byte[] tjParameter = null;
					double textBlockWidth = 0;
					double textBlockMaxHeightAdd = Math.Max(textBlock.SubscriptWidth, textBlock.SuperscriptWidth);

					// Justified lines that are not paragraph ends or explicit breaks use
					// LayoutWidth and stretched encoding. This matches the width choice made by
					// the other passes.
					if (lines[i].ParagraphOwner.HorizontalAlign == PdfStringHorizontalAlign.Justified &&
						lines[i].ContainsParagraphEnd == false && lines[i].ContainsLineBreak == false)
					{
						textBlockWidth = textBlock.LayoutWidth;
						tjParameter = textBlock.Font.EncodeJustifiedText(textBlockText, textBlockWidth, textBlock.Font.UsesKerning);
					}
					else
					{
						textBlockWidth = textBlock.Width;
						tjParameter = textBlock.Font.EncodeText(textBlockText, textBlock.Font.UsesKerning);
					}

					textBlockWidth -= textBlockMaxHeightAdd;


					CharacterTextBlock characterBlock = textBlock as CharacterTextBlock;

					// This block is pushed to the right edge of contentWidth. Before it, the gap
					// is optionally filled with repeated ExtractedChar characters. For example:
					// gap 50, fill character width 6, count 8. The cursor first moves by 2, so the
					// fill ends flush against the block.
					if (characterBlock != null)
					{
						// advanceLen is the gap from the current x to the point where the block
						// must start so that it ends at contentWidth.
						double advanceLen = contentWidth - offsetSumX - textBlockWidth;

						if (characterBlock.ExtractedChar != 0)
						{
							char fillChar = characterBlock.ExtractedChar;

							double fillCharLen = textBlock.Font.CalculateTextWidth(fillChar.ToString());

							int fillCharCount = (int)(advanceLen / fillCharLen);

							if (fillCharCount > 0)
							{
								ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, advanceLen - fillCharCount * fillCharLen, 0);

								string fillString = "".PadLeft(fillCharCount, characterBlock.ExtractedChar);

								byte[] fillStringBytes = characterBlock.Font.EncodeText(fillString, false);

								// The fill characters are tagged as an artifact, separate from any
								// structure element.
								BeginArtifactMarkedContent();
								ContentOperatorWriter.ShowTextArray(contentStream.InternalStream, fillStringBytes);
								EndMarkedContent();

								// After the fill, the remaining move skips exactly the fill width,
								// because showing the fill did not move the line start. With no
								// fill, the whole gap is moved in one step. Either way, x becomes
								// contentWidth minus the block width.
								advanceLen = fillCharCount * fillCharLen;
							}
						}

						ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, advanceLen, 0);
						offsetSumX = contentWidth - textBlockWidth;
					}

					// A block's own structure element wraps just its text show, and only when
					// GenerateMarkedContentSequence is set.
					if (textBlock.StructureElement != null)
					{
						if (textBlock.StructureElement.GenerateMarkedContentSequence)
						{
							BeginStructureElement(textBlock.StructureElement);
						}
					}

					ContentOperatorWriter.ShowTextArray(contentStream.InternalStream, tjParameter);

					if (textBlock.StructureElement != null)
					{
						if (textBlock.StructureElement.GenerateMarkedContentSequence)
						{
							EndStructureElement();
						}
					}

					// After the move past the main text, DrawScriptBlocks returns the cursor to
					// that point. A further move of the larger script width then places it after
					// both script runs.
					ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, textBlockWidth, 0);

					DrawScriptBlocks(textBlock);

					ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, textBlockMaxHeightAdd, 0);
					offsetSumX = offsetSumX + textBlockWidth + textBlockMaxHeightAdd;

					// The paragraph element that was skipped at the paragraph start is opened
					// here, after each block that has IsMarked set.
					if (textBlock.IsMarked)
					{
						if (lines[i].ParagraphOwner.StructureElement != null)
						{
							if (lines[i].ParagraphOwner.StructureElement.GenerateMarkedContentSequence)
							{
								BeginStructureElement(lines[i].ParagraphOwner.StructureElement);
							}
						}
					}
				}

				// This line advance follows the same rules as DrawTextBlockBackgrounds and
				// DrawTextDecorations, which keeps the passes aligned. The last line of the
				// collection gets no move.
				if (i < lines.Count - 1)
				{
					if (lines[i].ContainsParagraphEnd)
					{
						ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, 0, -lines[i].ParagraphOwner.SpacingAfter);
						ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, -offsetSumX, -lines[i + 1].Height);
					}
					else
					{
						switch (lines[i + 1].ParagraphOwner.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, -offsetSumX, -lines[i + 1].Height);
								break;
							case PdfFormattedParagraphLineSpacing.Exact:
								ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, -offsetSumX, -lines[i + 1].ParagraphOwner.LineSpacing);
								break;
							case PdfFormattedParagraphLineSpacing.Multiple:
								ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, -offsetSumX, -lines[i + 1].Height * lines[i + 1].ParagraphOwner.LineSpacing);
								break;
						}
					}
				}

				// The line's structure element is closed on ContainsParagraphEnd lines, which pairs it
				// with the opening at the paragraph start.
				if (lines[i].ContainsParagraphEnd)
				{
					if (lines[i].ParagraphOwner.StructureElement != null)
					{
						if (lines[i].ParagraphOwner.StructureElement.GenerateMarkedContentSequence)
						{
							EndStructureElement();
						}
					}
				}
			}

			ContentOperatorWriter.EndText(contentStream.InternalStream);
		}

		/// <summary>
		/// Shows the superscript list, then the subscript list, of one block. Each list starts with
		/// a move by its offset from the current point and shows its blocks, each followed by a
		/// move of its width. It ends by moving back by the accumulated x and the offset.
		/// </summary>
		private void DrawScriptBlocks(PdfFormattedTextBlock parentBlock)
		{
			PdfFormattedTextBlock textBlock;
			int renderingMode = 0;
			double x = 0;
			double offset = 0;
			PdfStructureElement structureElement = null;

			for (int i = 0; i < 2; i++)
			{
				List<PdfFormattedTextBlock> textBlocks = null;

				if (i == 0)
				{
					textBlocks = parentBlock.Superscript;
					offset = parentBlock.SuperscriptOffset;
				}
				else
				{
					textBlocks = parentBlock.Subscript;
					offset = parentBlock.SubscriptOffset;
				}

				x = 0;
				ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, x, offset);

				for (int j = 0; j < textBlocks.Count; j++)
				{
					textBlock = textBlocks[j];

					if (textBlock.TextColor != null)
					{
						if (textBlock.TextColor.Color != null)
						{
							CurrentState.ApplyBrush(contentStream.InternalStream, textBlock.TextColor, graphicsContainer);
						}
					}

					renderingMode = (int)textBlock.Font.TextRenderingMode;
					if (renderingMode == -1)
					{
						renderingMode = TextLayoutHelper.GetTextRenderingMode(null, textBlock.TextColor);
					}

					ContentOperatorWriter.SetTextRenderingMode(contentStream.InternalStream, renderingMode);
					ContentOperatorWriter.SetCharacterSpacing(contentStream.InternalStream, textBlock.Font.CharacterSpacing);

					string fontName = graphicsContainer.AddFontResource(textBlock.Font);

					PdfTrueTypeFont trueTypeFont = textBlock.Font as PdfTrueTypeFont;

					if (trueTypeFont != null)
					{
						ContextInfo trueTypeFontMetricsInfo = textBlock.Font.FontDictionary[ReservedNames.TrueTypeParser] as ContextInfo;

						if (trueTypeFontMetricsInfo != null)
						{
							trueTypeFont.FontProgram = trueTypeFontMetricsInfo.Context as TrueTypeFontData;
						}

						trueTypeFont.CollectText(textBlock.Text);
					}

					ContentOperatorWriter.SetFont(contentStream.InternalStream, fontName, textBlock.Font.Size);

					byte[] tjParameter = null;
					double textBlockWidth = 0;
					double textBlockMaxHeightAdd = Math.Max(textBlock.SubscriptWidth, textBlock.SuperscriptWidth);

					textBlockWidth = textBlock.Width;
					tjParameter = textBlock.Font.EncodeText(textBlock.Text, textBlock.Font.UsesKerning);

					textBlockWidth -= textBlockMaxHeightAdd;

					// A script without its own structure element is tagged with the parent block's
					// element, if the parent has one with GenerateMarkedContentSequence set.
					if (textBlock.StructureElement != null)
					{
						structureElement = textBlock.StructureElement;
					}
					else
					{
						structureElement = parentBlock.StructureElement;
					}

					if (structureElement != null)
					{
						if (structureElement.GenerateMarkedContentSequence)
						{
							BeginStructureElement(structureElement);
						}
					}

					ContentOperatorWriter.ShowTextArray(contentStream.InternalStream, tjParameter);

					if (structureElement != null)
					{
						if (structureElement.GenerateMarkedContentSequence)
						{
							EndStructureElement();
						}
					}

					ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, textBlockWidth, 0);
					x = x + textBlockWidth + textBlockMaxHeightAdd;
				}

				ContentOperatorWriter.MoveTextPosition(contentStream.InternalStream, -x, -offset);
			}
		}

		/// <summary>
		/// Strokes underlines and strikethroughs as plain path operators outside any text object.
		/// It walks x and y the same way as the backgrounds pass. Decorations are drawn only for
		/// blocks whose TextColor has a Color, and in that colour.
		/// </summary>
		private void DrawTextDecorations(FormattedLineCollection lines, int lineCount)
		{
			PdfFormattedTextBlock textBlock = null;
			PdfFormattedBlockCollection blocks = null;
			double offsetSumX = 0;
			double offsetSumY = 0;
			int z = 0;

			for (int i = 0; i < lineCount; i++)
			{
				blocks = lines[i].InnerBlocks;
				offsetSumX = lines[i].HorizontalOffset;

				if (lines[i].ContainsParagraphStart)
				{
					offsetSumY += lines[i].ParagraphOwner.SpacingBefore;
				}

				for (z = 0; z < blocks.Count; z++)
				{
					textBlock = blocks[z] as PdfFormattedTextBlock;
					double tmpWidth = lines[i].ParagraphOwner.HorizontalAlign == PdfStringHorizontalAlign.Justified &&
						lines[i].ContainsParagraphEnd == false && lines[i].ContainsLineBreak == false ? textBlock.LayoutWidth : textBlock.Width;

					double textBlockMaxHeightAdd = Math.Max(textBlock.SuperscriptWidth, textBlock.SubscriptWidth);
					tmpWidth -= textBlockMaxHeightAdd;

					if (textBlock.TextColor != null)
					{
						if (textBlock.TextColor.Color != null)
						{
							if (textBlock.Font.Underline || textBlock.Font.Strikethrough)
							{
								double ascenderOffset = textBlock.Font.CalculateTextWidth("i");
								double descenderOffset = textBlock.Font.CalculateTextWidth("m");
								// Thickness follows the "i"/"m" width rule. The pen is 0.75 of it,
								// and the underline sits 1.5 thicknesses from the baseline.
								double decorationLineThickness = ascenderOffset == descenderOffset ? ascenderOffset / 10 : ascenderOffset / 3;

								PdfPen decorationPen = new PdfPen(textBlock.TextColor.Color, decorationLineThickness * 0.75);
								CurrentState.ApplyPen(contentStream.InternalStream, decorationPen, graphicsContainer);

								if (textBlock.Font.Underline)
								{
									ContentOperatorWriter.MoveTo(contentStream.InternalStream, offsetSumX, offsetSumY + decorationLineThickness * 1.5);
									ContentOperatorWriter.LineTo(contentStream.InternalStream, offsetSumX + tmpWidth, offsetSumY + decorationLineThickness * 1.5);
								}

								if (textBlock.Font.Strikethrough)
								{
									// A StrikethroughOffset of zero means "not set", and half of
									// CapHeight above the baseline is used instead.
									double textBlockHeightHalf = textBlock.Font.StrikethroughOffset == 0 ? textBlock.Font.CapHeight / 2 : textBlock.Font.StrikethroughOffset;

									ContentOperatorWriter.MoveTo(contentStream.InternalStream, offsetSumX, offsetSumY - textBlockHeightHalf);
									ContentOperatorWriter.LineTo(contentStream.InternalStream, offsetSumX + tmpWidth, offsetSumY - textBlockHeightHalf);
								}

								// One stroke paints both the underline and the strikethrough of a
								// block, since they share the pen.
								ContentOperatorWriter.Stroke(contentStream.InternalStream);
							}
						}
					}

					offsetSumX += tmpWidth;

					for (int j = 0; j < 2; j++)
					{
						double offsetY = 0d;
						List<PdfFormattedTextBlock> textBlockCollection = null;

						if (j == 0)
						{
							textBlockCollection = textBlock.Superscript;
							offsetY = textBlock.SuperscriptOffset;
						}
						else
						{
							textBlockCollection = textBlock.Subscript;
							offsetY = textBlock.SubscriptOffset;
						}

						double decorationsStartOffsetX = offsetSumX;

						for (int k = 0; k < textBlockCollection.Count; k++)
						{
							PdfFormattedTextBlock innerTextBlock = textBlockCollection[k];
							double innerTextBlockWidth = innerTextBlock.Width;

							if (innerTextBlock.TextColor != null)
							{
								if (innerTextBlock.TextColor.Color != null)
								{
									if (innerTextBlock.Font.Underline || innerTextBlock.Font.Strikethrough)
									{
										double ascenderOffset = innerTextBlock.Font.CalculateTextWidth("i");
										double descenderOffset = innerTextBlock.Font.CalculateTextWidth("m");
										double decorationLineThickness = ascenderOffset == descenderOffset ? ascenderOffset / 10 : ascenderOffset / 3;

										PdfPen decorationPen = new PdfPen(innerTextBlock.TextColor.Color, decorationLineThickness * 0.75);
										CurrentState.ApplyPen(contentStream.InternalStream, decorationPen, graphicsContainer);

										if (innerTextBlock.Font.Underline)
										{
											ContentOperatorWriter.MoveTo(contentStream.InternalStream, decorationsStartOffsetX, -offsetY + offsetSumY + decorationLineThickness * 1.5);
											ContentOperatorWriter.LineTo(contentStream.InternalStream, decorationsStartOffsetX + innerTextBlockWidth, -offsetY + offsetSumY + decorationLineThickness * 1.5);
										}

										if (innerTextBlock.Font.Strikethrough)
										{
											// Script strikethroughs use half the script font's
											// CapHeight and ignore StrikethroughOffset.
											ContentOperatorWriter.MoveTo(contentStream.InternalStream, decorationsStartOffsetX, -offsetY + offsetSumY - innerTextBlock.Font.CapHeight / 2);
											ContentOperatorWriter.LineTo(contentStream.InternalStream, decorationsStartOffsetX + innerTextBlockWidth, -offsetY + offsetSumY - innerTextBlock.Font.CapHeight / 2);
										}

										ContentOperatorWriter.Stroke(contentStream.InternalStream);
									}
								}
							}

							decorationsStartOffsetX += innerTextBlockWidth;
						}
					}

					offsetSumX += textBlockMaxHeightAdd;
				}

				if (i < lines.Count - 1)
				{
					if (lines[i].ContainsParagraphEnd)
					{
						offsetSumY += lines[i].ParagraphOwner.SpacingAfter;
						offsetSumY += lines[i + 1].Height;
					}
					else
					{
						switch (lines[i + 1].ParagraphOwner.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								offsetSumY += lines[i + 1].Height;
								break;
							case PdfFormattedParagraphLineSpacing.Exact:
								offsetSumY += lines[i + 1].ParagraphOwner.LineSpacing;
								break;
							case PdfFormattedParagraphLineSpacing.Multiple:
								offsetSumY += lines[i + 1].Height * lines[i + 1].ParagraphOwner.LineSpacing;
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds a borderless, unhighlighted link annotation over each block or script that has an
		/// Action. It uses the same walk as the drawing passes, in coordinates taken from x and y.
		/// Nothing is added when the container is not a PdfPage.
		/// </summary>
		private void AddLinkAnnotations(FormattedLineCollection lines, double x, double y, int lineCount, double contentWidth, PdfStructureElement structureElement)
		{
			PdfFormattedTextBlock textBlock = null;
			PdfFormattedBlockCollection blocks = null;
			double offsetSumX = 0;
			double offsetSumY = 0;
			int z = 0;

			for (int i = 0; i < lineCount; i++)
			{
				blocks = lines[i].InnerBlocks;
				offsetSumX = lines[i].HorizontalOffset;

				if (lines[i].ContainsParagraphStart)
				{
					offsetSumY += lines[i].ParagraphOwner.SpacingBefore;
				}

				for (z = 0; z < blocks.Count; z++)
				{
					textBlock = blocks[z] as PdfFormattedTextBlock;
					double tmpWidth = lines[i].ParagraphOwner.HorizontalAlign == PdfStringHorizontalAlign.Justified &&
						lines[i].ContainsParagraphEnd == false && lines[i].ContainsLineBreak == false ? textBlock.LayoutWidth : textBlock.Width;

					double textBlockMaxHeightAdd = Math.Max(textBlock.SuperscriptWidth, textBlock.SubscriptWidth);
					tmpWidth -= textBlockMaxHeightAdd;

					if (textBlock.Action != null)
					{
						// For a block pushed to the right edge (CharacterTextBlock), the link covers
						// from the current x to contentWidth, including the fill characters.
						if (textBlock is CharacterTextBlock)
						{
							tmpWidth = contentWidth - offsetSumX;
						}

						PdfPage page = graphicsContainer as PdfPage;

						if (page != null)
						{
							PdfLinkAnnotation link = new PdfLinkAnnotation();
							page.Annotations.Add(link);
							link.BorderWidth = 0;
							link.BorderColor = null;
							link.Action = textBlock.Action;
							link.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;
							// The rectangle spans the line height above the baseline at y +
							// offsetSumY, from the block's x across its width. Contents holds the
							// block text.
							link.VisualRectangle = new PdfVisualRectangle(x + offsetSumX, y + offsetSumY - lines[i].Height, tmpWidth, lines[i].Height);
							link.Contents = textBlock.Text;

							// The link is attached to the nearest structure element: the block's,
							// else the paragraph's, else the one passed for the whole content.
							// That element gets an object reference to the link on this page. The
							// document's structure tree, when present, maps the link to it.
							PdfStructureElement currentStructureElement = textBlock.StructureElement;
							if (currentStructureElement == null)
							{
								currentStructureElement = lines[i].ParagraphOwner.StructureElement;
								if (currentStructureElement == null)
								{
									currentStructureElement = structureElement;
								}
							}

							if (currentStructureElement != null)
							{
								PdfObjectReference objRef = new PdfObjectReference();
								objRef.Page = page;
								objRef.Stream = link.CosDictionary as PdfCosDictionaryContainer;
								currentStructureElement.AppendChild(objRef);

								if (page.Document != null)
								{
									if (page.Document.StructureTree != null)
									{
										page.Document.StructureTree.MapObjectReference(link, currentStructureElement);
									}
								}
							}
						}
					}

					offsetSumX += tmpWidth;

					for (int j = 0; j < 2; j++)
					{
						double offsetY = 0d;
						List<PdfFormattedTextBlock> textBlockCollection = null;

						if (j == 0)
						{
							textBlockCollection = textBlock.Superscript;
							offsetY = textBlock.SuperscriptOffset;
						}
						else
						{
							textBlockCollection = textBlock.Subscript;
							offsetY = textBlock.SubscriptOffset;
						}

						double offsetX = offsetSumX;

						for (int k = 0; k < textBlockCollection.Count; k++)
						{
							PdfFormattedTextBlock script = textBlockCollection[k];
							double scriptWidth = script.Width;

							if (script.Action != null)
							{
								PdfPage page = graphicsContainer as PdfPage;

								if (page != null)
								{
									PdfLinkAnnotation link = new PdfLinkAnnotation();

									page.Annotations.Add(link);

									link.BorderWidth = 0;
									link.BorderColor = null;
									link.Action = script.Action;
									link.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;
									// Script links use the script's CapHeight as their height and
									// are shifted by the script offset. Their structure element
									// falls back through the script, the parent block, the
									// paragraph and the content.
									link.VisualRectangle = new PdfVisualRectangle(x + offsetX, -offsetY + y + offsetSumY - script.CapHeight, scriptWidth, script.CapHeight);
									link.Contents = script.Text;

									PdfStructureElement currentStructureElement = script.StructureElement;
									if (currentStructureElement == null)
									{
										currentStructureElement = textBlock.StructureElement;
										if (currentStructureElement == null)
										{
											currentStructureElement = lines[i].ParagraphOwner.StructureElement;
											if (currentStructureElement == null)
											{
												currentStructureElement = structureElement;
											}
										}
									}

									if (currentStructureElement != null)
									{
										PdfObjectReference objRef = new PdfObjectReference();
										objRef.Page = page;
										objRef.Stream = link.CosDictionary as PdfCosDictionaryContainer;
										currentStructureElement.AppendChild(objRef);

										if (page.Document != null)
										{
											if (page.Document.StructureTree != null)
											{
												page.Document.StructureTree.MapObjectReference(link, currentStructureElement);
											}
										}
									}
								}
							}

							offsetX += scriptWidth;
						}
					}


					offsetSumX += textBlockMaxHeightAdd;
				}

				if (i < lines.Count - 1)
				{
					if (lines[i].ContainsParagraphEnd)
					{
						offsetSumY += lines[i].ParagraphOwner.SpacingAfter;
						offsetSumY += lines[i + 1].Height;
					}
					else
					{
						switch (lines[i + 1].ParagraphOwner.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								offsetSumY += lines[i + 1].Height;
								break;
							case PdfFormattedParagraphLineSpacing.Exact:
								offsetSumY += lines[i + 1].ParagraphOwner.LineSpacing;
								break;
							case PdfFormattedParagraphLineSpacing.Multiple:
								offsetSumY += lines[i + 1].Height * lines[i + 1].ParagraphOwner.LineSpacing;
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers the shading as a resource and paints it by name within the current clip. No
		/// pen or brush is involved.
		/// </summary>
		public void DrawShading(PdfShading shading)
		{
			if (shading == null)
			{
				throw new ArgumentNullException("shading", "shading cannot be null.");
			}

			string shadingName = graphicsContainer.AddShadingResource(shading);

			ContentOperatorWriter.PaintShading(contentStream.InternalStream, shadingName);
		}

		public void SetClip(PdfPath path)
		{
			SetClip(path, PdfFillMode.NonZeroWinding);
		}

		/// <summary>
		/// Writes the path and then a clipping operator, even-odd for any mode other than
		/// NonZeroWinding. The clip is part of the graphics state, so a clip set between
		/// SaveGraphicsState and RestoreGraphicsState ends at the restore.
		/// </summary>
		public void SetClip(PdfPath path, PdfFillMode fillMode)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path", "path cannot be null.");
			}

			path.PathContent.WriteTo(contentStream.InternalStream);

			if (fillMode == PdfFillMode.NonZeroWinding)
				ContentOperatorWriter.Clip(contentStream.InternalStream);
			else
				ContentOperatorWriter.ClipEvenOdd(contentStream.InternalStream);
		}

		/// <summary>
		/// The pushed copy keeps CurrentState in step with the state that q saves. After the
		/// matching restore, the tracked pen and brush settings match the stream again.
		/// </summary>
		public void SaveGraphicsState()
		{
			PdfGraphicsState state = new PdfGraphicsState(CurrentState);
			graphicsState.Push(state);

			ContentOperatorWriter.SaveGraphicsState(contentStream.InternalStream);
		}

		public void RestoreGraphicsState()
		{
			// The bottom state is never popped, so the stack always holds at least one entry and
			// CurrentState's Peek never runs on an empty stack. Each save must be matched by one
			// restore.
			if (graphicsState.Count == 1)
			{
				throw new InvalidOperationException("Invalid graphics state restore.");
			}
			else
			{
				ContentOperatorWriter.RestoreGraphicsState(contentStream.InternalStream);
				graphicsState.Pop();
			}
		}

		/// <summary>
		/// Marks the stream as Flate-encoded and swaps in the encoded bytes. Later operators would
		/// be written into the already-encoded stream, so this call belongs after all drawing.
		/// ClearContent removes the filter again.
		/// </summary>
		public void CompressAndClose()
		{
			contentStream[PdfNames.Filter] = PdfNames.FlateDecode;
			contentStream.InternalStream = StreamFilters.FlateEncode(contentStream.InternalStream);
		}

		/// <summary>
		/// Registers the graphic state and selects it by name. Its settings are not copied into
		/// CurrentState.
		/// </summary>
		public void SetExtendedGraphicState(PdfExtendedGraphicState extendedGraphicState)
		{
			string externalGraphicsState = graphicsContainer.AddGraphicsStateResource(extendedGraphicState);

			ContentOperatorWriter.SetGraphicsState(contentStream.InternalStream, externalGraphicsState);
		}

		/// <summary>
		/// Concatenates the matrix with the current transformation. The effect lasts until the
		/// enclosing saved state is restored, and the tracked state stack is not changed.
		/// </summary>
		public void MultiplyTransform(double m11, double m12, double m21, double m22, double tx, double ty)
		{
			ContentOperatorWriter.ConcatMatrix(contentStream.InternalStream, m11, m12, m21, m22, tx, ty);
		}

		public void TranslateTransform(double tx, double ty)
		{
			MultiplyTransform(1, 0, 0, 1, tx, ty);
		}

		public void ScaleTransform(double sx, double sy)
		{
			MultiplyTransform(sx, 0, 0, sy, 0, 0);
		}

		/// <summary>
		/// The angle is in degrees and is negated before use, so 90 gives the matrix (0, -1, 1, 0,
		/// 0, 0). sin and cos are rounded to float first.
		/// </summary>
		public void RotateTransform(double rotate)
		{
			float sin = (float)Math.Sin(-rotate * Math.PI / 180);
			float cos = (float)Math.Cos(-rotate * Math.PI / 180);

			MultiplyTransform(cos, sin, -sin, cos, 0, 0);
		}

		/// <summary>
		/// The barcode gets its position and this object as its Graphics, then draws itself through
		/// it in Render.
		/// </summary>
		public void DrawBarcode(PdfBarcode barcode, double x, double y)
		{
			barcode.Left = x;
			barcode.Top = y;
			barcode.Graphics = this;
			barcode.Render();
		}

		public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height)
		{
			DrawFormXObject(formXObject, x, y, width, height, 0D, PdfFlipDirection.NoFlip);
		}

		public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, double rotation)
		{
			DrawFormXObject(formXObject, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
		}

		public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, PdfFlipDirection flipDirection)
		{
			DrawFormXObject(formXObject, x, y, width, height, 0D, flipDirection);
		}

		/// <summary>
		/// Zero width or height is rejected, but negative values pass through. The scale factors
		/// are the requested size over the form's own size, so a form 100 wide drawn at 50 is
		/// scaled by 0.5.
		/// </summary>
		public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
		{
			if (formXObject == null)
			{
				throw new ArgumentNullException("formXObject", "formXObject cannot be null");
			}
			if (width == 0)
			{
				throw new ArgumentOutOfRangeException("width", "Form XObject width cannot be zero");
			}
			if (height == 0)
			{
				throw new ArgumentOutOfRangeException("height", "Form XObject height cannot be zero");
			}

			PdfSvgDrawing svgFormXObject = formXObject as PdfSvgDrawing;
			if (svgFormXObject != null)
			{
				// An SVG drawing is rendered into its form content once, before its name is
				// registered, and only while IsRendered is false.
				if (svgFormXObject.IsRendered == false)
				{
					svgFormXObject.RenderSvgDrawing();
				}
			}

			// The form is registered through its content-stream container only after any SVG
			// rendering, so the rendered content is what the name refers to.
			string formXObjectName = graphicsContainer.AddXObjectResource(formXObject.ContentStreamContainer);

			int vFlip = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
			int hFlip = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

			bool createdStructureElement = false;
			// As in DrawImage, the structure element is opened only while its Children is null.
			if (formXObject.StructureElement != null)
			{
				if (formXObject.StructureElement.Children == null)
				{
					BeginStructureElement(formXObject.StructureElement);
					createdStructureElement = true;
				}
			}

			ContentOperatorWriter.DrawXObject(contentStream.InternalStream, formXObjectName, x, y, width, height, rotation, width / formXObject.Width, height / formXObject.Height, vFlip, hFlip);

			if (createdStructureElement)
			{
				EndStructureElement();
			}
		}

		public void BeginMarkedContent(string tag)
		{
			ContentOperatorWriter.BeginMarkedContent(contentStream.InternalStream, tag);
		}

		public void BeginMarkedContent(string tag, PdfCosDictionary inlineDictionary)
		{
			ContentOperatorWriter.BeginMarkedContent(contentStream.InternalStream, tag, inlineDictionary);
		}

		/// <summary>
		/// Marks the following content as a layout artifact through an inline /Type /Layout
		/// property list. It must be closed by EndMarkedContent.
		/// </summary>
		public void BeginArtifactMarkedContent()
		{
			PdfCosDictionary inlineDictionary = new PdfCosDictionary();
			inlineDictionary[PdfNames.Type] = PdfNames.Layout;
			BeginMarkedContent("/Artifact", inlineDictionary);
		}

		public void EndMarkedContent()
		{
			ContentOperatorWriter.EndMarkedContent(contentStream.InternalStream);
		}

		/// <summary>
		/// Opens a marked-content sequence with the next MCID and links it into the element, whose
		/// Type must be set. An element with no page, or with this container as its page, takes
		/// this container as its page (null if it is not a PdfPage) and gets the bare MCID.
		/// Otherwise the element gets a marked-content reference naming this page.
		/// </summary>
		public void BeginStructureElement(PdfStructureElement structureElement)
		{
			if (structureElement == null)
			{
				throw new ArgumentNullException("structureElement cannot be null.");
			}

			if (string.IsNullOrEmpty(structureElement.Type))
			{
				throw new System.ArgumentException("PdfStructureElement.Type property must be set before calling this method.");
			}

			if (structureElement.Page == null || (object)structureElement.Page == (object)graphicsContainer)
			{
				structureElement.Page = graphicsContainer as PdfPage;
				structureElement.AppendChild(new PdfMarkedContentSequenceIdentifier(mcidCount));
			}
			else
			{
				PdfMarkedContentReference markedContentReference = new PdfMarkedContentReference();
				markedContentReference.Page = graphicsContainer as PdfPage;
				markedContentReference.Identifier = mcidCount;
				structureElement.AppendChild(markedContentReference);
			}

			PdfCosDictionary inlineDictionary = new PdfCosDictionary();
			inlineDictionary[PdfNames.MCID] = new PdfCosNumber(mcidCount);
			BeginMarkedContent("/" + structureElement.Type, inlineDictionary);

			// The MCID is mapped on the container to the element before the counter advances. With
			// mcidCount at 3, the sequence gets MCID 3 and the next call gets 4.
			graphicsContainer.MapMarkedContentIdentifierToStructureElement(mcidCount, structureElement);
			mcidCount++;
		}

		/// <summary>
		/// Opens a tagged sequence without touching any structure element, so linking it is up to
		/// the caller. An MCID already present in properties is used as is and does not advance the
		/// counter. Otherwise the next id is taken and written into properties. A missing leading
		/// slash is added to the type.
		/// </summary>
		public PdfMarkedContentSequenceIdentifier BeginStructureElement(string structureElementType, PdfCosDictionary properties)
		{
			if (string.IsNullOrEmpty(structureElementType))
			{
				throw new ArgumentNullException("structureElementType cannot be null.");
			}

			if (properties == null)
			{
				properties = new PdfCosDictionary();
			}

			int mcid = properties.GetKeyValueAsInteger(PdfNames.MCID, -1);
			if (mcid == -1)
			{
				mcid = mcidCount++;
				properties[PdfNames.MCID] = new PdfCosNumber(mcid);
			}

			if (!structureElementType.StartsWith("/"))
			{
				structureElementType = "/" + structureElementType;
			}

			BeginMarkedContent(structureElementType, properties);

			return new PdfMarkedContentSequenceIdentifier(mcid);
		}

		/// <summary>
		/// Closes the innermost marked-content sequence. Each Begin call needs exactly one End, in
		/// nesting order.
		/// </summary>
		public void EndStructureElement()
		{
			EndMarkedContent();
		}
	}
}
