/*
 * Static helpers that do 2D geometry for drawing and write drawing instructions into a Stream. The
 * geometry helpers rotate a point about a pivot, build a page-box matrix for each right-angle
 * rotation, test points against a rectangle, clip a polygon to an axis-aligned box in four passes,
 * and split elliptical arcs into cubic Bézier pieces. Most writers pass their numbers to
 * ConfigEditor.SavePartition first and then a token from ComponentService.CheckConnection to
 * ConfigEditor.CheckConnection, so operands always come before the token. Shape builders compute
 * their points, rotate them with UpdateFile about the shape's (x, y) corner, and then chain the
 * point writers. No state is kept, so the caller sets the call order; for text, DeleteDisk shows
 * the order IncreaseClient, PrintLine, ExtractBitmap, PrintQueue.
 */
namespace MivaFen.Xamarin.iOS
{
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using System;
	using System.Collections.Generic;
	using System.IO;
	
	/// <summary>
	/// Has no fields and an empty constructor, so every helper is static and independent of any
	/// instance.
	/// </summary>
	internal class DockingPaneCollection
	{
		public DockingPaneCollection()
		{
		}
		
		/// <summary>
		/// Rotates (x, y) about (centerX, centerY) by angle degrees. It converts the point to a
		/// distance and a polar angle, adds the rotation, and converts back. A point equal to the
		/// centre has distance 0 and comes back unchanged.
		/// </summary>
		internal static void UpdateFile(double centerX, double centerY, double x, double y, double angle, out double rotatedX, out double rotatedY)
		{
			rotatedX = x;
			rotatedY = y;
			double distance = Math.Sqrt((x - centerX) * (x - centerX) + (y - centerY) * (y - centerY));
			double pointAngle = Math.Atan2(centerY - y, x - centerX) * 180D / Math.PI;
			pointAngle += angle;
			// Example: centre (0,0), point (10,0), angle 90. The distance is 10 and the polar
			// angle 0 becomes 90, so the result is about (0, -10).
			rotatedX = centerX + distance * Math.Cos(pointAngle * Math.PI / 180.0);
			rotatedY = centerY - distance * Math.Sin(pointAngle * Math.PI / 180.0);
		}
		
		/// <summary>
		/// Wraps the six values in a PdfMatrix and returns whatever its SearchTreeNode yields;
		/// nothing else is computed here.
		/// </summary>
		internal static double CheckConnection(double[] matrixValues)
		{
			PdfMatrix matrix = new PdfMatrix(matrixValues);
			return matrix.SearchTreeNode();
		}
		
		/// <summary>
		/// Returns six matrix values for a box given as four numbers, chosen by rotation. Example:
		/// rotation 0 with box {10, 20, …} gives {1, 0, 0, 1, -10, -20}, a pure shift by the box's
		/// first corner.
		/// </summary>
		internal static double[] SavePartition(double[] box, int rotation)
		{
			double[] matrix = null;
			switch (rotation)
			{
				case 0:
				{
					matrix = new double[] { 1, 0, 0, 1, -box[0], -box[1] };
					break;
				}
				
				case 90:
				{
					matrix = new double[] { 0, 1, -1, 0, box[3], -box[0] };
					break;
				}
				
				case 180:
				{
					matrix = new double[] { -1, 0, 0, -1, box[2], box[3] };
					break;
				}
				
				case 270:
				{
					matrix = new double[] { 0, -1, 1, 0, -box[1], box[2] };
					break;
				}
			
			}
			// A rotation other than exactly 0, 90, 180 or 270 (such as -90 or 360) matches no case
			// and returns null.
			return matrix;
		}
		
		/// <summary>
		/// True only when every point passes rectangle.IsPointInRectangle; an empty array yields
		/// true.
		/// </summary>
		internal static bool DeployResource(PdfStandardRectangle rectangle, PdfPoint[] points)
		{
			bool allInside = true;
			for (int i = 0; i < points.Length; i++)
			{
				// Once one point fails, the && stops further IsPointInRectangle calls, although
				// the loop itself still runs to the end.
				allInside = allInside && rectangle.IsPointInRectangle(points[i]);
			}
			return allInside;
		}
		
		/// <summary>
		/// True when rectangle.ClearClient returns at least one point; an empty result gives false.
		/// </summary>
		internal static bool ClearClient(PdfStandardRectangle rectangle, PdfPoint[] points)
		{
			return rectangle.ClearClient(points).Length != 0;
		}
		
		/// <summary>
		/// Clips a polygon to an axis-aligned box in the Sutherland–Hodgman manner, one boundary
		/// per pass. clipCorners[0] supplies the lower X and Y limits and clipCorners[1] the upper
		/// ones, so the array needs at least two points. An empty polygon, or one wholly outside a
		/// boundary, yields an empty array.
		/// </summary>
		internal static PdfPoint[] QuoteTemplate(PdfPoint[] clipCorners, PdfPoint[] polygon)
		{
			// Order of passes: at most upper Y, then at most upper X, then at least lower Y, then
			// at least lower X. Each pass feeds its output list to the next.
			List<PdfPoint> clipped = OpenStream(clipCorners[1].Y, new List<PdfPoint>(polygon));
			clipped = CloneActivator(clipCorners[1].X, clipped);
			clipped = NavigateAssembly(clipCorners[0].Y, clipped);
			clipped = SearchTreeNode(clipCorners[0].X, clipped);
			return clipped.ToArray();
		}
		
		/// <summary>
		/// Keeps the part of the closed polygon with Y &lt;= limit. A vertex inside is kept, and a
		/// crossing point is added wherever an edge strictly crosses the line. Example: limit 5 and
		/// edge (0,0)→(4,10) keeps (0,0) and adds (2,5).
		/// </summary>
		private static List<PdfPoint> OpenStream(double limit, List<PdfPoint> polygon)
		{
			List<PdfPoint> result = new List<PdfPoint>();
			for (int i = 0; i < polygon.Count; i++)
			{
				PdfPoint current = polygon[i];
				// The last vertex pairs with the first, so the closing edge is also clipped.
				PdfPoint next = (i == polygon.Count - 1) ? polygon[0] : polygon[i + 1];
				// A vertex lying exactly on the line counts as inside and is kept.
				if (current.Y <= limit)
				{
					result.Add(current);
				}
				// Only a strict crossing adds a point; an edge that merely touches the line adds
				// nothing extra, which avoids duplicating the touching vertex.
				if ((current.Y < limit && next.Y > limit) || (current.Y > limit && next.Y < limit))
				{
					// A vertical edge has no finite slope, so its crossing is built directly
					// instead of going through ConnectPage.
					if (current.X == next.X)
					{
						result.Add(new PdfPoint(current.X, limit));
					}
					else
					{
						PdfPoint intersection = ConnectPage(limit, current, next);
						result.Add(intersection);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Same pass for X &lt;= limit. The crossing with the vertical line x = limit comes from
		/// FreePane.
		/// </summary>
		private static List<PdfPoint> CloneActivator(double limit, List<PdfPoint> polygon)
		{
			List<PdfPoint> result = new List<PdfPoint>();
			for (int i = 0; i < polygon.Count; i++)
			{
				PdfPoint current = polygon[i];
				PdfPoint next = (i == polygon.Count - 1) ? polygon[0] : polygon[i + 1];
				if (current.X <= limit)
				{
					result.Add(current);
				}
				if ((current.X < limit && next.X > limit) || (current.X > limit && next.X < limit))
				{
					// A horizontal edge crossing x = limit keeps its Y, which also avoids a zero
					// slope in FreePane's line.
					if (current.Y == next.Y)
					{
						result.Add(new PdfPoint(limit, current.Y));
					}
					else
					{
						PdfPoint intersection = FreePane(limit, current, next);
						result.Add(intersection);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Mirror of OpenStream that keeps Y &gt;= limit; the crossing test is the same strict
		/// either-direction check.
		/// </summary>
		private static List<PdfPoint> NavigateAssembly(double limit, List<PdfPoint> polygon)
		{
			List<PdfPoint> result = new List<PdfPoint>();
			for (int i = 0; i < polygon.Count; i++)
			{
				PdfPoint current = polygon[i];
				PdfPoint next = (i == polygon.Count - 1) ? polygon[0] : polygon[i + 1];
				if (current.Y >= limit)
				{
					result.Add(current);
				}
				if ((current.Y > limit && next.Y < limit) || (current.Y < limit && next.Y > limit))
				{
					if (current.X == next.X)
					{
						result.Add(new PdfPoint(current.X, limit));
					}
					else
					{
						PdfPoint intersection = ConnectPage(limit, current, next);
						result.Add(intersection);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Mirror of CloneActivator that keeps X &gt;= limit.
		/// </summary>
		private static List<PdfPoint> SearchTreeNode(double limit, List<PdfPoint> polygon)
		{
			List<PdfPoint> result = new List<PdfPoint>();
			for (int i = 0; i < polygon.Count; i++)
			{
				PdfPoint current = polygon[i];
				PdfPoint next = (i == polygon.Count - 1) ? polygon[0] : polygon[i + 1];
				if (current.X >= limit)
				{
					result.Add(current);
				}
				if ((current.X < limit && next.X > limit) || (current.X > limit && next.X < limit))
				{
					if (current.Y == next.Y)
					{
						result.Add(new PdfPoint(limit, current.Y));
					}
					else
					{
						PdfPoint intersection = FreePane(limit, current, next);
						result.Add(intersection);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Point on the line through start and end at the given x. It is only reached when the
		/// edge's X values differ, so the slope is finite.
		/// </summary>
		private static PdfPoint FreePane(double x, PdfPoint start, PdfPoint end)
		{
			double slope, offset;
			RemovePlugin(start, end, out slope, out offset);
			return new PdfPoint(x, slope * x + offset);
		}
		
		/// <summary>
		/// Point on the line through start and end at the given y, found by solving y = slope·x +
		/// offset for x. Callers only reach it for a strict crossing with differing X, so the slope
		/// is finite and nonzero.
		/// </summary>
		private static PdfPoint ConnectPage(double y, PdfPoint start, PdfPoint end)
		{
			double slope, offset;
			RemovePlugin(start, end, out slope, out offset);
			return new PdfPoint((y - offset) / slope, y);
		}
		
		/// <summary>
		/// Slope and intercept of the line through two points. Example: (0,1) and (2,5) give slope
		/// (5-1)/2 = 2 and offset (1·2 - 5·0)/2 = 1, so y = 2x + 1. Equal X values would divide by
		/// zero.
		/// </summary>
		private static void RemovePlugin(PdfPoint start, PdfPoint end, out double slope, out double offset)
		{
			slope = (end.Y - start.Y) / (end.X - start.X);
			offset = (start.Y * end.X - end.Y * start.X) / (end.X - start.X);
		}
		
		/// <summary>
		/// Approximates an elliptical arc inside the box (x, y, width, height) with cubic Bézier
		/// pieces. Angles are in degrees and a negative sweep runs the other way. It returns 8
		/// numbers per piece: start point, first control, second control, end point.
		/// </summary>
		internal static double[] NavigateCommand(double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			double segmentAngle;
			int segmentCount;
			// The sweep is split into equal pieces of at most 90 degrees. Examples: a sweep of 60
			// gives 1 piece of 60, 100 gives 2 of 50, 270 gives 3 of 90, and -180 gives 2 of -90.
			if (Math.Abs(sweepAngle) <= 90)
			{
				segmentAngle = sweepAngle;
				segmentCount = 1;
			}
			else
			{
				segmentCount = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90.0);
				segmentAngle = sweepAngle / segmentCount;
			}
			double[] points = new double[segmentCount * 8];
			double radiusX = width / 2;
			double radiusY = height / 2;
			double halfSegment = segmentAngle * Math.PI / 360;
			// (1 - cos h) / sin h equals tan(h/2), and h is half the piece angle, so kappa is
			// 4/3·tan(piece/4), the usual cubic control length for a circular arc. For 90 degrees
			// that is 4/3·tan(22.5°) ≈ 0.5523. Abs keeps it positive and the branch below applies
			// the direction.
			double kappa = Math.Abs(4.0 / 3.0 * (1 - Math.Cos(halfSegment)) / Math.Sin(halfSegment));
			for (int i = 0; i < segmentCount; i++)
			{
				double centerX = x + width / 2;
				double centerY = y + height / 2;
				double angle1 = (startAngle + i * segmentAngle) * Math.PI / 180;
				double angle2 = (startAngle + (i + 1) * segmentAngle) * Math.PI / 180;
				double cos1 = Math.Cos(angle1);
				double cos2 = Math.Cos(angle2);
				double sin1 = Math.Sin(angle1);
				double sin2 = Math.Sin(angle2);
				// Kappa is always positive, so the sign of the control offsets decides which way
				// the tangents point. A negative sweep flips them so the controls follow the arc
				// clockwise.
				if (segmentAngle > 0)
				{
					// Each piece's end angle equals the next piece's start angle, so consecutive
					// pieces share an endpoint and the start pair repeats in the array.
					points[8 * i] = centerX + radiusX * cos1;
					points[8 * i + 1] = centerY - radiusY * sin1;
					points[8 * i + 2] = centerX + radiusX * (cos1 - kappa * sin1);
					points[8 * i + 3] = centerY - radiusY * (sin1 + kappa * cos1);
					points[8 * i + 4] = centerX + radiusX * (cos2 + kappa * sin2);
					points[8 * i + 5] = centerY - radiusY * (sin2 - kappa * cos2);
					points[8 * i + 6] = centerX + radiusX * cos2;
					points[8 * i + 7] = centerY - radiusY * sin2;
				}
				else
				{
					points[8 * i] = centerX + radiusX * cos1;
					points[8 * i + 1] = centerY - radiusY * sin1;
					points[8 * i + 2] = centerX + radiusX * (cos1 + kappa * sin1);
					points[8 * i + 3] = centerY - radiusY * (sin1 - kappa * cos1);
					points[8 * i + 4] = centerX + radiusX * (cos2 - kappa * sin2);
					points[8 * i + 5] = centerY - radiusY * (sin2 + kappa * cos2);
					points[8 * i + 6] = centerX + radiusX * cos2;
					points[8 * i + 7] = centerY - radiusY * sin2;
				}
			}
			return points;
		}
		
		/// <summary>
		/// Writes the same leading key, a corner pair, and key 24680 for each handled rotation. The
		/// corners are (left, top) for 0, (left, bottom) for 90, (right, bottom) for 180 and
		/// (right, top) for 270. Rotations 90 and 270 add a trailing key, and any other value
		/// writes nothing.
		/// </summary>
		internal static void RemoveReference(Stream stream, double left, double bottom, double right, double top, int rotation)
		{
			if (rotation == 0)
			{
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24663));
				ConfigEditor.SavePartition(stream, new double[] { left, top });
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24680));
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24687));
			}
			if (rotation == 90)
			{
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24663));
				ConfigEditor.SavePartition(stream, new double[] { left, bottom });
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24680));
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24720));
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24687));
			}
			if (rotation == 180)
			{
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24663));
				ConfigEditor.SavePartition(stream, new double[] { right, bottom });
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24680));
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24753));
			}
			// Unlike SavePartition, -90 is accepted here as the same case as 270.
			if (rotation == 270 || rotation == -90)
			{
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24663));
				ConfigEditor.SavePartition(stream, new double[] { right, top });
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24680));
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24786));
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24687));
			}
		}
		
		/// <summary>
		/// This helper and the next ones each write one number followed by their own key; int
		/// values are widened to double before being passed.
		/// </summary>
		internal static void DisconnectFunction(Stream stream, double value)
		{
			ConfigEditor.SavePartition(stream, new double[] { value });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24819));
		}
		
		internal static void UpdatePartition(Stream stream, double value)
		{
			ConfigEditor.SavePartition(stream, new double[] { value });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24824));
		}
		
		internal static void InsertToolbox(Stream stream, int value)
		{
			ConfigEditor.SavePartition(stream, new double[] { value });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24829));
		}
		
		internal static void AttachMenu(Stream stream, int value)
		{
			ConfigEditor.SavePartition(stream, new double[] { value });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24834));
		}
		
		/// <summary>
		/// A null pattern writes only a single key and returns. An empty array is not null, so it
		/// takes the long path with no pattern values.
		/// </summary>
		internal static void DisposeStub(Stream stream, double[] dashPattern, double dashPhase)
		{
			if (dashPattern == null)
			{
				ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24839));
				return;
			}
			// Order on the long path: opening key, pattern values, key, phase value, closing key.
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24854));
			ConfigEditor.SavePartition(stream, dashPattern);
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24857));
			ConfigEditor.SavePartition(stream, new double[] { dashPhase });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24862));
		}
		
		/// <summary>
		/// Writes six values in the order given, then key 24680. CopyBookmark and RemoveReference
		/// also use key 24680 after their numbers.
		/// </summary>
		internal static void ListAssistant(Stream stream, double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
			ConfigEditor.SavePartition(stream, new double[] { m11, m12, m21, m22, offsetX, offsetY });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24680));
		}
		
		/// <summary>
		/// The name is written exactly as passed, with no escaping, and comes before the key.
		/// JoinTemplate, IncreaseFunction and FreeMenuItem follow the same pattern.
		/// </summary>
		internal static void JoinCommand(Stream stream, string name)
		{
			ConfigEditor.CheckConnection(stream, name);
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24867));
		}
		
		/// <summary>
		/// This and the similar one-line helpers below write only a single key each, with no
		/// operands.
		/// </summary>
		internal static void OpenContext(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24876));
		}
		
		internal static void IncreaseDockingPane(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24658));
		}
		
		internal static void RebuildMemory(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24881));
		}
		
		internal static void DisconnectMenuItem(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24890));
		}
		
		internal static void JoinTemplate(Stream stream, string name)
		{
			ConfigEditor.CheckConnection(stream, name);
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24901));
		}
		
		internal static void IncreaseFunction(Stream stream, string name)
		{
			ConfigEditor.CheckConnection(stream, name);
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24910));
		}
		
		/// <summary>
		/// Writes the components with offset and count, then the colour space's ExitNetwork text
		/// joined to key 24919. ExitNetwork below differs only in using NavigateNode.
		/// </summary>
		internal static void SaveProject(Stream stream, PdfColorSpace colorSpace, double[] components, int offset, int count)
		{
			ConfigEditor.SavePartition(stream, components, offset, count);
			ConfigEditor.CheckConnection(stream, colorSpace.ExitNetwork + ComponentService.CheckConnection(24919));
		}
		
		/// <summary>
		/// Components and the pattern name are both optional, and either or both may be skipped;
		/// the closing key is always written. colorSpace is never read.
		/// </summary>
		internal static void Connect(Stream stream, PdfColorSpace colorSpace, string patternName, double[] components, int offset, int count)
		{
			if (components != null)
			{
				ConfigEditor.SavePartition(stream, components, offset, count);
			}
			if (patternName != null)
			{
				// Key 18657 is the same suffix PrintLine and the properties overload of
				// CloseDockingPane append to a name.
				ConfigEditor.CheckConnection(stream, patternName + ComponentService.CheckConnection(18657));
			}
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24922));
		}
		
		/// <summary>
		/// Same as SaveProject except it appends the colour space's NavigateNode text.
		/// </summary>
		internal static void ExitNetwork(Stream stream, PdfColorSpace colorSpace, double[] components, int offset, int count)
		{
			ConfigEditor.SavePartition(stream, components, offset, count);
			ConfigEditor.CheckConnection(stream, colorSpace.NavigateNode + ComponentService.CheckConnection(24919));
		}
		
		/// <summary>
		/// Same shape as Connect but closes with key 24931.
		/// </summary>
		internal static void NavigateNode(Stream stream, PdfColorSpace colorSpace, string patternName, double[] components, int offset, int count)
		{
			if (components != null)
			{
				ConfigEditor.SavePartition(stream, components, offset, count);
			}
			if (patternName != null)
			{
				ConfigEditor.CheckConnection(stream, patternName + ComponentService.CheckConnection(18657));
			}
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24931));
		}
		
		internal static void UncheckDrive(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24940));
		}
		
		internal static void AttachTemplate(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24945));
		}
		
		internal static void DisableActivator(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24950));
		}
		
		internal static void UnregisterEmulator(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24957));
		}
		
		internal static void UpdateMemory(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24962));
		}
		
		internal static void ChangeNode(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24969));
		}
		
		internal static void FreeMenuItem(Stream stream, string name)
		{
			ConfigEditor.CheckConnection(stream, name);
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24974));
		}
		
		internal static void ReduceDirectory(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24983));
		}
		
		/// <summary>
		/// Starts a new shape at (x, y). Every path builder below calls it first, unless it is
		/// continuing an existing shape.
		/// </summary>
		internal static void SaveReference(Stream stream, double x, double y)
		{
			ConfigEditor.SavePartition(stream, new double[] { x, y });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24988));
		}
		
		/// <summary>
		/// Adds one point to the current shape.
		/// </summary>
		internal static void ExtractAssistant(Stream stream, double x, double y)
		{
			ConfigEditor.SavePartition(stream, new double[] { x, y });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24993));
		}
		
		/// <summary>
		/// Adds three points at once. The builders pass two Bézier control points and then the end
		/// point.
		/// </summary>
		internal static void BuildConfig(Stream stream, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			ConfigEditor.SavePartition(stream, new double[] { x1, y1, x2, y2, x3, y3 });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24998));
		}
		
		/// <summary>
		/// Writes four numbers (x, y, width, height) and its key, with no rotation applied.
		/// </summary>
		internal static void FormatDialog(Stream stream, double x, double y, double width, double height)
		{
			ConfigEditor.SavePartition(stream, new double[] { x, y, width, height });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25003));
		}
		
		/// <summary>
		/// Adds two points. DisconnectAssistant passes the original corner followed by the next
		/// point.
		/// </summary>
		internal static void ShowProject(Stream stream, double x1, double y1, double x2, double y2)
		{
			ConfigEditor.SavePartition(stream, new double[] { x1, y1, x2, y2 });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25008));
		}
		
		/// <summary>
		/// Open two-point shape; nothing closes it.
		/// </summary>
		internal static void EditLine(Stream stream, double x1, double y1, double x2, double y2)
		{
			SaveReference(stream, x1, y1);
			ExtractAssistant(stream, x2, y2);
		}
		
		/// <summary>
		/// Rectangle turned by angle about its (x, y) corner. That corner needs no rotation because
		/// it is the pivot. The four points are written in order and then closed with
		/// ReduceDirectory.
		/// </summary>
		internal static void SortOptions(Stream stream, double x, double y, double width, double height, double angle)
		{
			double x2, y2;
			UpdateFile(x, y, x + width, y, angle, out x2, out y2);
			double x3, y3;
			UpdateFile(x, y, x + width, y + height, angle, out x3, out y3);
			double x4, y4;
			UpdateFile(x, y, x, y + height, angle, out x4, out y4);
			SaveReference(stream, x, y);
			ExtractAssistant(stream, x2, y2);
			ExtractAssistant(stream, x3, y3);
			ExtractAssistant(stream, x4, y4);
			ReduceDirectory(stream);
		}
		
		internal static void DisconnectAssistant(Stream stream, double x, double y, double width, double height, double cornerWidth, double cornerHeight, double angle)
		{
			double corner1X = x, corner1Y = y;
			double corner2X = x + width, corner2Y = y;
			double corner3X = x + width, corner3Y = y + height;
			double corner4X = x, corner4Y = y + height;
			// Each side is shortened by half the corner size at both ends. Example: width 100 and
			// cornerWidth 20 give p1X = x + 10 and p2X = x + 90.
			double p1X = corner1X + cornerWidth / 2, p1Y = corner1Y;
			double p2X = corner2X - cornerWidth / 2, p2Y = corner2Y;
			double p3X = corner2X, p3Y = corner2Y + cornerHeight / 2;
			double p4X = corner3X, p4Y = corner3Y - cornerHeight / 2;
			double p5X = corner3X - cornerWidth / 2, p5Y = corner3Y;
			double p6X = corner4X + cornerWidth / 2, p6Y = corner4Y;
			double p7X = corner4X, p7Y = corner4Y - cornerHeight / 2;
			double p8X = corner1X, p8Y = corner1Y + cornerHeight / 2;
			// Corner 1 is the pivot, so it is not rotated.
			UpdateFile(x, y, corner2X, corner2Y, angle, out corner2X, out corner2Y);
			UpdateFile(x, y, corner3X, corner3Y, angle, out corner3X, out corner3Y);
			UpdateFile(x, y, corner4X, corner4Y, angle, out corner4X, out corner4Y);
			UpdateFile(x, y, p1X, p1Y, angle, out p1X, out p1Y);
			UpdateFile(x, y, p2X, p2Y, angle, out p2X, out p2Y);
			UpdateFile(x, y, p3X, p3Y, angle, out p3X, out p3Y);
			UpdateFile(x, y, p4X, p4Y, angle, out p4X, out p4Y);
			UpdateFile(x, y, p5X, p5Y, angle, out p5X, out p5Y);
			UpdateFile(x, y, p6X, p6Y, angle, out p6X, out p6Y);
			UpdateFile(x, y, p7X, p7Y, angle, out p7X, out p7Y);
			UpdateFile(x, y, p8X, p8Y, angle, out p8X, out p8Y);
			// Straight runs alternate with ShowProject calls that take a corner and the next
			// point. The last call returns to p1, so the outline ends where it began without a
			// closing call.
			SaveReference(stream, p1X, p1Y);
			ExtractAssistant(stream, p2X, p2Y);
			ShowProject(stream, corner2X, corner2Y, p3X, p3Y);
			ExtractAssistant(stream, p4X, p4Y);
			ShowProject(stream, corner3X, corner3Y, p5X, p5Y);
			ExtractAssistant(stream, p6X, p6Y);
			ShowProject(stream, corner4X, corner4Y, p7X, p7Y);
			ExtractAssistant(stream, p8X, p8Y);
			ShowProject(stream, corner1X, corner1Y, p1X, p1Y);
		}
		
		/// <summary>
		/// Rounded rectangle built from four straight edges and four BuildConfig corners, all
		/// rotated about (x, y).
		/// </summary>
		internal static void GenerateGroup(Stream stream, double x, double y, double width, double height, double cornerWidth, double cornerHeight, double angle)
		{
			// The fixed 0.55 approximates the 0.5523 quarter-circle constant. Example: cornerWidth
			// 20 gives halfCornerWidth 10 and a first control at p2X + 5.5.
			const double kappa = 0.55;
			double halfCornerWidth = cornerWidth / 2, halfCornerHeight = cornerHeight / 2;
			double p1X = x + halfCornerWidth, p1Y = y;
			double p2X = x + width - halfCornerWidth, p2Y = y;
			double p3X = p2X + kappa * halfCornerWidth, p3Y = y;
			double p4X = x + width, p4Y = y + halfCornerHeight - kappa * halfCornerHeight;
			double p5X = x + width, p5Y = y + halfCornerHeight;
			double p6X = x + width, p6Y = y + height - halfCornerHeight;
			double p7X = x + width, p7Y = p6Y + kappa * halfCornerHeight;
			double p8X = x + width - halfCornerWidth + kappa * halfCornerWidth, p8Y = y + height;
			double p9X = x + width - halfCornerWidth, p9Y = y + height;
			double p10X = x + halfCornerWidth, p10Y = y + height;
			double p11X = p10X - kappa * halfCornerWidth, p11Y = y + height;
			double p12X = x, p12Y = y + height - halfCornerHeight + kappa * halfCornerHeight;
			double p13X = x, p13Y = y + height - halfCornerHeight;
			double p14X = x, p14Y = y + halfCornerHeight;
			double p15X = x, p15Y = y + halfCornerHeight - kappa * halfCornerHeight;
			double p16X = x + halfCornerWidth - kappa * halfCornerWidth, p16Y = y;
			// p17 copies p1 so the last curve ends at the starting point.
			double p17X = p1X, p17Y = p1Y;
			UpdateFile(x, y, p1X, p1Y, angle, out p1X, out p1Y);
			UpdateFile(x, y, p2X, p2Y, angle, out p2X, out p2Y);
			UpdateFile(x, y, p3X, p3Y, angle, out p3X, out p3Y);
			UpdateFile(x, y, p4X, p4Y, angle, out p4X, out p4Y);
			UpdateFile(x, y, p5X, p5Y, angle, out p5X, out p5Y);
			UpdateFile(x, y, p6X, p6Y, angle, out p6X, out p6Y);
			UpdateFile(x, y, p7X, p7Y, angle, out p7X, out p7Y);
			UpdateFile(x, y, p8X, p8Y, angle, out p8X, out p8Y);
			UpdateFile(x, y, p9X, p9Y, angle, out p9X, out p9Y);
			UpdateFile(x, y, p10X, p10Y, angle, out p10X, out p10Y);
			UpdateFile(x, y, p11X, p11Y, angle, out p11X, out p11Y);
			UpdateFile(x, y, p12X, p12Y, angle, out p12X, out p12Y);
			UpdateFile(x, y, p13X, p13Y, angle, out p13X, out p13Y);
			UpdateFile(x, y, p14X, p14Y, angle, out p14X, out p14Y);
			UpdateFile(x, y, p15X, p15Y, angle, out p15X, out p15Y);
			UpdateFile(x, y, p16X, p16Y, angle, out p16X, out p16Y);
			UpdateFile(x, y, p17X, p17Y, angle, out p17X, out p17Y);
			// Pattern: edge, corner curve, edge, corner curve and so on, with each BuildConfig
			// taking control, control, end.
			SaveReference(stream, p1X, p1Y);
			ExtractAssistant(stream, p2X, p2Y);
			BuildConfig(stream, p3X, p3Y, p4X, p4Y, p5X, p5Y);
			ExtractAssistant(stream, p6X, p6Y);
			BuildConfig(stream, p7X, p7Y, p8X, p8Y, p9X, p9Y);
			ExtractAssistant(stream, p10X, p10Y);
			BuildConfig(stream, p11X, p11Y, p12X, p12Y, p13X, p13Y);
			ExtractAssistant(stream, p14X, p14Y);
			BuildConfig(stream, p15X, p15Y, p16X, p16Y, p17X, p17Y);
		}
		
		/// <summary>
		/// Flat x,y pairs: the first pair starts the shape, each later pair extends it, and the
		/// shape is then closed. The length must be even and at least 2.
		/// </summary>
		internal static void SortDirectory(Stream stream, double[] points)
		{
			SaveReference(stream, points[0], points[1]);
			for (int i = 2; i < points.Length; i += 2)
			{
				ExtractAssistant(stream, points[i], points[i + 1]);
			}
			ReduceDirectory(stream);
		}
		
		/// <summary>
		/// Each array becomes its own closed shape through SortDirectory.
		/// </summary>
		internal static void CloneQueue(Stream stream, double[][] polygons)
		{
			for (int i = 0; i < polygons.Length; i++)
			{
				SortDirectory(stream, polygons[i]);
			}
		}
		
		/// <summary>
		/// Ellipse in the box, drawn as four quarter curves using the 0.55 constant. It is rotated
		/// about the box corner (x, y), not about its centre.
		/// </summary>
		internal static void Increase(Stream stream, double x, double y, double width, double height, double angle)
		{
			const double kappa = 0.55;
			double radiusX = width / 2, radiusY = height / 2;
			// Starts at the right-hand midpoint, goes through y + height, the left side and y,
			// then ends at p13, which equals p1.
			double p1X = x + width, p1Y = y + radiusY;
			double p2X = x + width, p2Y = y + radiusY + kappa * radiusY;
			double p3X = x + radiusX + kappa * radiusX, p3Y = y + height;
			double p4X = x + radiusX, p4Y = y + height;
			double p5X = x + radiusX - kappa * radiusX, p5Y = y + height;
			double p6X = x, p6Y = y + radiusY + kappa * radiusY;
			double p7X = x, p7Y = y + radiusY;
			double p8X = x, p8Y = y + radiusY - kappa * radiusY;
			double p9X = x + radiusX - kappa * radiusX, p9Y = y;
			double p10X = x + radiusX, p10Y = y;
			double p11X = x + radiusX + kappa * radiusX, p11Y = y;
			double p12X = x + width, p12Y = y + radiusY - kappa * radiusY;
			double p13X = x + width, p13Y = y + radiusY;
			UpdateFile(x, y, p1X, p1Y, angle, out p1X, out p1Y);
			UpdateFile(x, y, p2X, p2Y, angle, out p2X, out p2Y);
			UpdateFile(x, y, p3X, p3Y, angle, out p3X, out p3Y);
			UpdateFile(x, y, p4X, p4Y, angle, out p4X, out p4Y);
			UpdateFile(x, y, p5X, p5Y, angle, out p5X, out p5Y);
			UpdateFile(x, y, p6X, p6Y, angle, out p6X, out p6Y);
			UpdateFile(x, y, p7X, p7Y, angle, out p7X, out p7Y);
			UpdateFile(x, y, p8X, p8Y, angle, out p8X, out p8Y);
			UpdateFile(x, y, p9X, p9Y, angle, out p9X, out p9Y);
			UpdateFile(x, y, p10X, p10Y, angle, out p10X, out p10Y);
			UpdateFile(x, y, p11X, p11Y, angle, out p11X, out p11Y);
			UpdateFile(x, y, p12X, p12Y, angle, out p12X, out p12Y);
			UpdateFile(x, y, p13X, p13Y, angle, out p13X, out p13Y);
			// No ReduceDirectory call; the last curve ends on the start point.
			SaveReference(stream, p1X, p1Y);
			BuildConfig(stream, p2X, p2Y, p3X, p3Y, p4X, p4Y);
			BuildConfig(stream, p5X, p5Y, p6X, p6Y, p7X, p7Y);
			BuildConfig(stream, p8X, p8Y, p9X, p9Y, p10X, p10Y);
			BuildConfig(stream, p11X, p11Y, p12X, p12Y, p13X, p13Y);
		}
		
		/// <summary>
		/// Writes an arc split into pieces exactly as in NavigateCommand, rotating every point
		/// about (x, y) and writing each piece's curve as soon as it is computed. mode chooses how
		/// the shape starts and whether it is closed.
		/// </summary>
		internal static void ReplaceCommand(Stream stream, double x, double y, double width, double height, double startAngle, double sweepAngle, double angle, int mode, bool connect)
		{
			double segmentAngle;
			int segmentCount;
			if (Math.Abs(sweepAngle) <= 90)
			{
				segmentAngle = sweepAngle;
				segmentCount = 1;
			}
			else
			{
				segmentCount = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90.0);
				segmentAngle = sweepAngle / segmentCount;
			}
			double radiusX = width / 2, radiusY = height / 2;
			double halfSegment = segmentAngle * Math.PI / 360;
			double kappa = Math.Abs(4.0 / 3.0 * (1 - Math.Cos(halfSegment)) / Math.Sin(halfSegment));
			bool first = true;
			double[] points = null;
			for (int i = 0; i < segmentCount; i++)
			{
				double centerX = x + width / 2, centerY = y + height / 2;
				double angle1 = (startAngle + i * segmentAngle) * Math.PI / 180;
				double angle2 = (startAngle + (i + 1) * segmentAngle) * Math.PI / 180;
				double cos1 = Math.Cos(angle1);
				double cos2 = Math.Cos(angle2);
				double sin1 = Math.Sin(angle1);
				double sin2 = Math.Sin(angle2);
				if (segmentAngle > 0)
				{
					points = new double[] { centerX + radiusX * cos1, centerY - radiusY * sin1, centerX + radiusX * (cos1 - kappa * sin1), centerY - radiusY * (sin1 + kappa * cos1), centerX + radiusX * (cos2 + kappa * sin2), centerY - radiusY * (sin2 - kappa * cos2), centerX + radiusX * cos2, centerY - radiusY * sin2 };
				}
				else
				{
					points = new double[] { centerX + radiusX * cos1, centerY - radiusY * sin1, centerX + radiusX * (cos1 + kappa * sin1), centerY - radiusY * (sin1 - kappa * cos1), centerX + radiusX * (cos2 - kappa * sin2), centerY - radiusY * (sin2 + kappa * cos2), centerX + radiusX * cos2, centerY - radiusY * sin2 };
				}
				// The centre is also rotated because mode 1 starts from it.
				UpdateFile(x, y, centerX, centerY, angle, out centerX, out centerY);
				UpdateFile(x, y, points[0], points[1], angle, out points[0], out points[1]);
				UpdateFile(x, y, points[2], points[3], angle, out points[2], out points[3]);
				UpdateFile(x, y, points[4], points[5], angle, out points[4], out points[5]);
				UpdateFile(x, y, points[6], points[7], angle, out points[6], out points[7]);
				// Only the first piece writes a starting point; later pieces continue from the
				// previous end.
				if (first)
				{
					switch (mode)
					{
						// Modes 0, 2 and 3 start at the arc's first point. Mode 3 with connect
						// extends the current shape to that point instead of starting a new one.
						case 0:
						case 2:
						case 3:
						{
							if (mode == 3 && connect)
							{
								ExtractAssistant(stream, points[0], points[1]);
							}
							else
							{
								SaveReference(stream, points[0], points[1]);
							}
							break;
						}
						
						// Mode 1 starts at the centre and runs a straight edge to the arc start,
						// giving a wedge.
						case 1:
						{
							SaveReference(stream, centerX, centerY);
							ExtractAssistant(stream, points[0], points[1]);
							break;
						}
					
					}
					first = false;
				}
				BuildConfig(stream, points[2], points[3], points[4], points[5], points[6], points[7]);
			}
			// Modes 1, 2, and 3 with connect are closed. Mode 0 stays open, and any other mode
			// writes the curves with no start point or close.
			if (mode == 1 || mode == 2 || (mode == 3 && connect))
			{
				ReduceDirectory(stream);
			}
		}
		
		/// <summary>
		/// Same arc geometry as ReplaceCommand, but the curves are written from the arc's end back
		/// to its start. connect assumes the current point already sits at the arc's end.
		/// </summary>
		internal static void OrderGroup(Stream stream, double x, double y, double width, double height, double startAngle, double sweepAngle, double angle, bool connect)
		{
			double segmentAngle;
			int segmentCount;
			if (Math.Abs(sweepAngle) <= 90)
			{
				segmentAngle = sweepAngle;
				segmentCount = 1;
			}
			else
			{
				segmentCount = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90.0);
				segmentAngle = sweepAngle / segmentCount;
			}
			double radiusX = width / 2, radiusY = height / 2;
			double halfSegment = segmentAngle * Math.PI / 360;
			double kappa = Math.Abs(4.0 / 3.0 * (1 - Math.Cos(halfSegment)) / Math.Sin(halfSegment));
			List<double> coordinates = new List<double>();
			bool first = true;
			double[] points = null;
			for (int i = 0; i < segmentCount; i++)
			{
				double centerX = x + width / 2, centerY = y + height / 2;
				double angle1 = (startAngle + i * segmentAngle) * Math.PI / 180;
				double angle2 = (startAngle + (i + 1) * segmentAngle) * Math.PI / 180;
				double cos1 = Math.Cos(angle1);
				double cos2 = Math.Cos(angle2);
				double sin1 = Math.Sin(angle1);
				double sin2 = Math.Sin(angle2);
				if (segmentAngle > 0)
				{
					points = new double[] { centerX + radiusX * cos1, centerY - radiusY * sin1, centerX + radiusX * (cos1 - kappa * sin1), centerY - radiusY * (sin1 + kappa * cos1), centerX + radiusX * (cos2 + kappa * sin2), centerY - radiusY * (sin2 - kappa * cos2), centerX + radiusX * cos2, centerY - radiusY * sin2 };
				}
				else
				{
					points = new double[] { centerX + radiusX * cos1, centerY - radiusY * sin1, centerX + radiusX * (cos1 + kappa * sin1), centerY - radiusY * (sin1 - kappa * cos1), centerX + radiusX * (cos2 - kappa * sin2), centerY - radiusY * (sin2 + kappa * cos2), centerX + radiusX * cos2, centerY - radiusY * sin2 };
				}
				UpdateFile(x, y, centerX, centerY, angle, out centerX, out centerY);
				UpdateFile(x, y, points[0], points[1], angle, out points[0], out points[1]);
				UpdateFile(x, y, points[2], points[3], angle, out points[2], out points[3]);
				UpdateFile(x, y, points[4], points[5], angle, out points[4], out points[5]);
				UpdateFile(x, y, points[6], points[7], angle, out points[6], out points[7]);
				if (first)
				{
					// Each point is stored y first, so that reversing the whole list later gives
					// x-then-y pairs in reverse point order.
					coordinates.Add(points[1]);
					coordinates.Add(points[0]);
					first = false;
				}
				coordinates.Add(points[3]);
				coordinates.Add(points[2]);
				coordinates.Add(points[5]);
				coordinates.Add(points[4]);
				coordinates.Add(points[7]);
				coordinates.Add(points[6]);
			}
			// Dropping the last two entries removes the arc's end point, which is the point
			// connect expects to be current already.
			if (connect)
			{
				coordinates.RemoveRange(coordinates.Count - 2, 2);
			}
			// Example with one piece and no connect: [y0,x0,c1y,c1x,c2y,c2x,ey,ex] becomes
			// [ex,ey,c2x,c2y,c1x,c1y,x0,y0]. That is a start at the end, then control c2, control
			// c1, and end at the original start.
			coordinates.Reverse();
			int index = 0;
			if (!connect)
			{
				// C# evaluates the arguments left to right, so this reads entries 0 and 1 and
				// leaves index at 2.
				SaveReference(stream, coordinates[index++], coordinates[index++]);
			}
			// What remains is always 6 per piece, so each step takes two controls and an end
			// point.
			while (index < coordinates.Count)
			{
				BuildConfig(stream, coordinates[index], coordinates[index + 1], coordinates[index + 2], coordinates[index + 3], coordinates[index + 4], coordinates[index + 5]);
				index += 6;
			}
		}
		
		/// <summary>
		/// Start at one point, then add one three-point curve; the shape is not closed.
		/// </summary>
		internal static void DisconnectServer(Stream stream, double x, double y, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			SaveReference(stream, x, y);
			BuildConfig(stream, x1, y1, x2, y2, x3, y3);
		}
		
		/// <summary>
		/// After the first pair, the array must hold whole groups of six (length 2 + 6k); the shape
		/// is then closed.
		/// </summary>
		internal static void ListImage(Stream stream, double[] points)
		{
			SaveReference(stream, points[0], points[1]);
			for (int i = 2; i < points.Length; i += 6)
			{
				BuildConfig(stream, points[i], points[i + 1], points[i + 2], points[i + 3], points[i + 4], points[i + 5]);
			}
			ReduceDirectory(stream);
		}
		
		/// <summary>
		/// Writes the named item under a rotation matrix and then a scale-and-flip matrix. The
		/// origin is moved so that flips keep the item within the same rotated box.
		/// </summary>
		internal static void CopyBookmark(Stream stream, string name, double x, double y, double width, double height, double angle, double scaleX, double scaleY, int verticalDirection, int horizontalDirection, bool resetColors)
		{
			// The angle is negated before the sine and cosine, so the matrix turns the same way
			// UpdateFile does for the original angle.
			angle = -angle;
			double sin = Math.Sin(Math.PI * angle / 180);
			double cos = Math.Cos(Math.PI * angle / 180);
			// Default origin is the rotated (x, y + height). Example: angle 0 gives (x, y +
			// height), and the first matrix becomes {1, 0, 0, 1, x, y + height}.
			double originX = x - height * sin, originY = y + height * cos;
			// Flipping both ways moves the origin to the rotated (x + width, y). Flipping only
			// vertically uses (x, y), and flipping only horizontally uses the rotated (x + width,
			// y + height).
			if (verticalDirection == -1 && horizontalDirection == -1)
			{
				UpdateFile(x, y, x + width, y, -angle, out originX, out originY);
			}
			else if (verticalDirection == -1)
			{
				originX = x;
				originY = y;
			}
			else if (horizontalDirection == -1)
			{
				UpdateFile(x, y, x + width, y + height, -angle, out originX, out originY);
			}
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24876));
			// Writes the fixed name under both name helpers, and a single zero gray component with
			// both colour writers, before the matrices.
			if (resetColors)
			{
				IncreaseFunction(stream, ComponentService.CheckConnection(15258));
				ExitNetwork(stream, new PdfGrayColorSpace(), new double[1], 0, 1);
				JoinTemplate(stream, ComponentService.CheckConnection(15258));
				SaveProject(stream, new PdfGrayColorSpace(), new double[1], 0, 1);
			}
			ConfigEditor.SavePartition(stream, new double[] { cos, sin, -sin, cos, originX, originY });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24680));
			// A direction of -1 flips that axis. Y is always negated once more, so with both
			// directions at 1 the matrix is {scaleX, 0, 0, -scaleY, 0, 0}.
			ConfigEditor.SavePartition(stream, new double[] { scaleX * horizontalDirection, 0, 0, -scaleY * verticalDirection, 0, 0 });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(24680));
			ConfigEditor.CheckConnection(stream, name + ComponentService.CheckConnection(25013));
		}
		
		/// <summary>
		/// Writes a piece of text in order: setup with position and spacing, font name and size,
		/// the raw text bytes, and then the closing key.
		/// </summary>
		internal static void DeleteDisk(Stream stream, byte[] text, string fontName, double fontSize, int textMode, double characterSpacing, double wordSpacing, double x, double y, double angle)
		{
			IncreaseClient(stream, textMode, characterSpacing, wordSpacing, x, y, angle);
			PrintLine(stream, fontName, fontSize);
			ExtractBitmap(stream, text);
			PrintQueue(stream);
		}
		
		/// <summary>
		/// Opens the text with a key, writes a matrix, then writes the text mode and both spacings.
		/// </summary>
		internal static void IncreaseClient(Stream stream, int textMode, double characterSpacing, double wordSpacing, double x, double y, double angle)
		{
			angle = -angle;
			double sin = Math.Sin(Math.PI * angle / 180);
			double cos = Math.Cos(Math.PI * angle / 180);
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25026));
			// The determinant is -cos² - sin² = -1, a mirror matching the downward y used
			// elsewhere. Example: angle 0 gives {1, 0, 0, -1, x, y}.
			ConfigEditor.SavePartition(stream, new double[] { cos, sin, sin, -cos, x, y });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25033));
			// The mode is written as its decimal text with the key appended.
			ConfigEditor.CheckConnection(stream, textMode.ToString() + ComponentService.CheckConnection(25040));
			RegisterXmlFile(stream, characterSpacing);
			LoadDirectory(stream, wordSpacing);
		}
		
		/// <summary>
		/// Passes the value as a long through ConfigEditor.DeployResource rather than as a double.
		/// </summary>
		internal static void OrderStub(Stream stream, int value)
		{
			ConfigEditor.DeployResource(stream, new long[] { value });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25049));
		}
		
		/// <summary>
		/// Writes the whole array; a null array throws at data.Length.
		/// </summary>
		internal static void ExtractBitmap(Stream stream, byte[] data)
		{
			ExtractBitmap(stream, data, data.Length);
		}
		
		/// <summary>
		/// Writes one fixed byte, then the first length bytes of data unchanged, then the key.
		/// length must not exceed data.Length.
		/// </summary>
		internal static void ExtractBitmap(Stream stream, byte[] data, int length)
		{
			stream.WriteByte((byte)(91));
			stream.Write(data, 0, length);
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25056));
		}
		
		internal static void DisconnectPlugin(Stream stream, double value)
		{
			ConfigEditor.SavePartition(stream, new double[] { value });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25067));
		}
		
		internal static void JoinOptions(Stream stream, double x, double y)
		{
			ConfigEditor.SavePartition(stream, new double[] { x, y });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25074));
		}
		
		/// <summary>
		/// The font name with the shared 18657 suffix comes first, then the size and its key.
		/// </summary>
		internal static void PrintLine(Stream stream, string fontName, double fontSize)
		{
			ConfigEditor.CheckConnection(stream, fontName + ComponentService.CheckConnection(18657));
			ConfigEditor.SavePartition(stream, new double[] { fontSize });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25081));
		}
		
		internal static void PrintQueue(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25088));
		}
		
		/// <summary>
		/// RegisterXmlFile and LoadDirectory carry the two spacing values that IncreaseClient
		/// writes, each followed by its own key.
		/// </summary>
		internal static void RegisterXmlFile(Stream stream, double value)
		{
			ConfigEditor.SavePartition(stream, new double[] { value });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25095));
		}
		
		internal static void LoadDirectory(Stream stream, double value)
		{
			ConfigEditor.SavePartition(stream, new double[] { value });
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25102));
		}
		
		/// <summary>
		/// Escapes the name with StubDictionary.QuoteTemplate. The flag passed depends on whether
		/// the name already begins with the key-131 text.
		/// </summary>
		internal static void CloseDockingPane(Stream stream, string name)
		{
			string escapedName = StubDictionary.QuoteTemplate(name, name.StartsWith(ComponentService.CheckConnection(131)));
			ConfigEditor.CheckConnection(stream, escapedName + ComponentService.CheckConnection(25109));
		}
		
		/// <summary>
		/// The escaped name and the shared suffix are written first. The properties dictionary is
		/// then written through a new ProjectDictionary over the same stream, and the closing key
		/// follows.
		/// </summary>
		internal static void CloseDockingPane(Stream stream, string name, PdfCosDictionary properties)
		{
			string escapedName = StubDictionary.QuoteTemplate(name, name.StartsWith(ComponentService.CheckConnection(131)));
			ConfigEditor.CheckConnection(stream, escapedName + ComponentService.CheckConnection(18657));
			ProjectDictionary writer = new ProjectDictionary(0, stream, new FunctionEditor(), false);
			properties.BuildConfig(writer, 0L);
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25120));
		}
		
		/// <summary>
		/// Built as one string: prefix key, tag, and the same closing key 25120 as the properties
		/// overload.
		/// </summary>
		internal static void Test(Stream stream, string tag)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25131) + tag + ComponentService.CheckConnection(25120));
		}
		
		internal static void QuotePartition(Stream stream)
		{
			ConfigEditor.CheckConnection(stream, ComponentService.CheckConnection(25140));
		}
	}
}
