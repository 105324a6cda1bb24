/*
 * Static helpers that compute drawing geometry and write drawing commands to a Stream. The
 * geometry half rotates points about a pivot with BatchBuildLine, builds six-number transforms for
 * page rotations, clips polygons against a box one edge at a time, and splits elliptical arcs into
 * cubic Bezier pieces of at most 90 degrees. The writing half sends numeric operands through
 * NodeEditor.DisconnectForm, then a fixed token from SelectionResolver.NavigateProcess through
 * NodeEditor.NavigateProcess, so operands reach the stream before the token that follows them.
 * Shape writers such as DeployEmulator, Deploy, FindLine and JoinQueue first rotate their points
 * with BatchBuildLine. They then chain SelectVector, GenerateAspect, BatchBuildImage, CheckToolbar
 * and JoinProject. Nothing is buffered or shared between calls, so the caller's call order is the
 * order of the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
namespace MivaFen.Xamarin.iOS
{
		/// <summary>
		/// Holds no fields; the methods share only the Stream each caller passes in.
		/// </summary>
		internal class FileManager
	{
		/// <summary>
		/// Every other member is static, so an instance carries no state.
		/// </summary>
		public FileManager ()
		{
		}
		/// <summary>
		/// Rotates (x, y) about (originX, originY) by angle degrees on a plane whose Y grows
		/// downward, so a positive angle turns counterclockwise on screen. It converts the point to
		/// a distance and a direction, adds angle to the direction, and converts back. Example:
		/// origin (0,0), point (1,0), angle 90 gives direction 0 then 90, so rotatedX = cos 90 = 0
		/// and rotatedY = 0 - sin 90 = -1. A point equal to the origin has distance 0 and comes
		/// back unchanged, so callers can skip rotating the pivot.
		/// </summary>
		internal static void BatchBuildLine(double originX, double originY, double x, double y, double angle, out double rotatedX, out double rotatedY)
		{
						double distance = System.Math.Sqrt ((x - originX) * (x - originX) + (y - originY) * (y - originY));
						// Y is taken as originY - y so the direction is measured as on a Y-up
						// plane; the matching subtraction when rotatedY is computed undoes this.
						double direction = System.Math.Atan2 (originY - y, x - originX) * 180.0 / 3.1415926535897931;
						direction += angle;
						rotatedX = originX + distance * System.Math.Cos (direction * 3.1415926535897931 / 180.0);
						rotatedY = originY - distance * System.Math.Sin (direction * 3.1415926535897931 / 180.0);
		}
		/// <summary>
		/// Builds a PdfMatrix from values and returns whatever its BatchBuildTreeNode computes; no
		/// other work is done here.
		/// </summary>
		internal static double NavigateProcess(double[] values)
		{
						PdfMatrix pdfMatrix = new PdfMatrix (values);
						return pdfMatrix.BatchBuildTreeNode ();
		}
		/// <summary>
		/// Returns six numbers, in the order FreeAddin writes as m11, m12, m21, m22, offsetX,
		/// offsetY, that move box into a frame turned by rotation. box[0], box[1] act as the low
		/// corner and box[2], box[3] as the high one. Read as x' = m11·x + m21·y + offsetX and y' =
		/// m12·x + m22·y + offsetY, rotation 90 with box 0,0,612,792 sends (0,792) to (0,0) and
		/// (612,0) to (792,612). Any rotation other than 0, 90, 180 or 270, -90 included, returns
		/// null.
		/// </summary>
		internal static double[] DisconnectForm(double[] box, int rotation)
		{
						double[] result = null;
						switch (rotation) {
						// No turn: a plain translation that puts the low corner at the origin.
						case 0:
								result = new double[] {
										1.0,
										0.0,
										0.0,
										1.0,
										-box [0],
										-box [1]
								};
								break;
						case 90:
								result = new double[] {
										0.0,
										1.0,
										-1.0,
										0.0,
										box [3],
										-box [0]
								};
								break;
						// Both axes are negated, so the high corner box[2], box[3] becomes the new
						// origin.
						case 180:
								result = new double[] {
										-1.0,
										0.0,
										0.0,
										-1.0,
										box [2],
										box [3]
								};
								break;
						case 270:
								result = new double[] {
										0.0,
										-1.0,
										1.0,
										0.0,
										-box [1],
										box [2]
								};
								break;
						}
						return result;
		}
		/// <summary>
		/// True only when every point passes PdfStandardRectangle.IsPointInRectangle; an empty
		/// array gives true. After the first failing point, &amp;&amp; skips the remaining
		/// IsPointInRectangle calls, although the loop still runs to the end.
		/// </summary>
		internal static bool ResolveServer(PdfStandardRectangle rectangle, PdfPoint[] points)
		{
						bool allInside = true;
						for (int i = 0; i < points.Length; i++) {
								allInside = (allInside && rectangle.IsPointInRectangle (points [i]));
						}
						return allInside;
		}
		/// <summary>
		/// True when rectangle.EditAspect returns at least one element for points; the elements
		/// themselves are discarded.
		/// </summary>
		internal static bool EditAspect(PdfStandardRectangle rectangle, PdfPoint[] points)
		{
						return rectangle.EditAspect (points).Length != 0;
		}
		/// <summary>
		/// Clips polygon to the box spanned by bounds[0] (lower X and Y) and bounds[1] (upper X and
		/// Y), one edge at a time. The passes keep Y at most bounds[1].Y, then X at most
		/// bounds[1].X, then Y at least bounds[0].Y, then X at least bounds[0].X. Each pass treats
		/// the previous output as a closed polygon, so an empty result at any pass stays empty. The
		/// passes build new lists, so the caller's array is not modified.
		/// </summary>
		internal static PdfPoint[] DeleteAddin(PdfPoint[] bounds, PdfPoint[] polygon)
		{
						List<PdfPoint> points = FileManager.BuildPage (bounds [1].Y, new List<PdfPoint> (polygon));
						points = FileManager.SplitBookmark (bounds [1].X, points);
						points = FileManager.ReplaceFile (bounds [0].Y, points);
						points = FileManager.BatchBuildTreeNode (bounds [0].X, points);
						return points.ToArray ();
		}
		/// <summary>
		/// Keeps the part of a closed polygon with Y at or below limit. Each vertex is paired with
		/// the next, and the last wraps to the first; a kept vertex is added, and an edge that
		/// strictly crosses limit adds its crossing point. Vertices exactly on limit are kept but
		/// never count as crossings, so no duplicate is added. Example, limit 10 with (0,0),
		/// (0,20), (20,20): keeps (0,0), adds (0,10), drops (0,20), and the closing edge back to
		/// (0,0) adds (10,10).
		/// </summary>
		private static List<PdfPoint> BuildPage(double limit, List<PdfPoint> points)
		{
						List<PdfPoint> result = new List<PdfPoint> ();
						int index = 0;
						while (index < points.Count) {
								PdfPoint current = points [index];
								PdfPoint next = (index == points.Count - 1) ? points [0] : points [index + 1];
								if (current.Y <= limit) {
										result.Add (current);
								}
								if ((current.Y < limit && next.Y > limit) || (current.Y > limit && next.Y < limit)) {
										// A vertical edge has no finite slope, so its crossing is
										// built directly instead of through DisableDrive. A
										// crossing edge always has differing Y, so DisableDrive
										// never divides by a zero slope.
										if (current.X == next.X) {
												result.Add (new PdfPoint (current.X, limit));
										}
										else {
												PdfPoint intersection = FileManager.DisableDrive (limit, current, next);
												result.Add (intersection);
										}
								}
								index++;
						}
						return result;
		}
		/// <summary>
		/// Same pass as BuildPage with the axes swapped: keeps vertices with X at or below limit
		/// and adds crossings of the line X = limit.
		/// </summary>
		private static List<PdfPoint> SplitBookmark(double limit, List<PdfPoint> points)
		{
						List<PdfPoint> result = new List<PdfPoint> ();
						for (int i = 0; i < points.Count; i++) {
								PdfPoint current = points [i];
								PdfPoint next = (i == points.Count - 1) ? points [0] : points [i + 1];
								if (current.X <= limit) {
										result.Add (current);
								}
								if ((current.X < limit && next.X > limit) || (current.X > limit && next.X < limit)) {
										// A horizontal edge crosses X = limit at its own Y. Any
										// other crossing edge has differing X, which keeps the
										// division in DisconnectPartition defined.
										if (current.Y == next.Y) {
												result.Add (new PdfPoint (limit, current.Y));
										}
										else {
												PdfPoint intersection = FileManager.UpdateOptions (limit, current, next);
												result.Add (intersection);
										}
								}
						}
						return result;
		}
		/// <summary>
		/// Mirror of BuildPage that keeps Y at or above limit; the two crossing tests are the same
		/// pair as there, listed in the other order.
		/// </summary>
		private static List<PdfPoint> ReplaceFile(double limit, List<PdfPoint> points)
		{
						List<PdfPoint> result = new List<PdfPoint> ();
						int index = 0;
						while (index < points.Count) {
								PdfPoint current = points [index];
								PdfPoint next = (index == points.Count - 1) ? points [0] : points [index + 1];
								if (current.Y >= limit) {
										result.Add (current);
								}
								if ((current.Y > limit && next.Y < limit) || (current.Y < limit && next.Y > limit)) {
										if (current.X == next.X) {
												result.Add (new PdfPoint (current.X, limit));
										}
										else {
												PdfPoint intersection = FileManager.DisableDrive (limit, current, next);
												result.Add (intersection);
										}
								}
								index++;
						}
						return result;
		}
		/// <summary>
		/// Mirror of SplitBookmark that keeps X at or above limit; it is the last of the four
		/// clipping passes.
		/// </summary>
		private static List<PdfPoint> BatchBuildTreeNode(double limit, List<PdfPoint> points)
		{
						List<PdfPoint> result = new List<PdfPoint> ();
						int index = 0;
						while (index < points.Count) {
								PdfPoint current = points [index];
								PdfPoint next = (index == points.Count - 1) ? points [0] : points [index + 1];
								if (current.X >= limit) {
										result.Add (current);
								}
								if ((current.X < limit && next.X > limit) || (current.X > limit && next.X < limit)) {
										if (current.Y == next.Y) {
												result.Add (new PdfPoint (limit, current.Y));
										}
										else {
												PdfPoint intersection = FileManager.UpdateOptions (limit, current, next);
												result.Add (intersection);
										}
								}
								index++;
						}
						return result;
		}
		/// <summary>
		/// Point on the line through start and end at the given X, from DisconnectPartition's slope
		/// and intercept; start and end must differ in X.
		/// </summary>
		private static PdfPoint UpdateOptions(double x, PdfPoint start, PdfPoint end)
		{
						double slope;
						double intercept;
						FileManager.DisconnectPartition (start, end, out slope, out intercept);
						return new PdfPoint {
								X = x,
								Y = slope * x + intercept
						};
		}
		/// <summary>
		/// Point on the line through start and end at the given Y, solving y = slope·x + intercept
		/// for x. Example: (20,20) to (0,0) at Y 10 gives slope 1, intercept 0, X 10.
		/// </summary>
		private static PdfPoint DisableDrive(double y, PdfPoint start, PdfPoint end)
		{
						double slope;
						double intercept;
						FileManager.DisconnectPartition (start, end, out slope, out intercept);
						return new PdfPoint {
								X = (y - intercept) / slope,
								Y = y
						};
		}
		/// <summary>
		/// Slope and Y intercept of the line through two points. Example: (0,0) and (20,20) give
		/// slope 20/20 = 1 and intercept (0·20 - 20·0)/20 = 0. Equal X values divide by zero, so
		/// callers handle vertical edges before calling.
		/// </summary>
		private static void DisconnectPartition(PdfPoint start, PdfPoint end, out double slope, out double intercept)
		{
						slope = (end.Y - start.Y) / (end.X - start.X);
						intercept = (start.Y * end.X - end.Y * start.X) / (end.X - start.X);
		}
		/// <summary>
		/// Approximates an elliptical arc inside the box x, y, width, height with cubic Bezier
		/// pieces. It returns 8 numbers per piece: start point, two control points, end point.
		/// Angles are in degrees and start at the positive X axis. Because Y is subtracted from the
		/// center, a positive sweep turns counterclockwise on a Y-down plane.
		/// </summary>
		internal static double[] CloseMenuItem(double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
						double segmentSweep;
						int segmentCount;
						// Sweeps up to 90 degrees either way stay whole. Larger ones split evenly
						// so no piece exceeds 90: a sweep of 200 gives ceil(200/90) = 3 pieces of
						// about 66.67 degrees.
						if (System.Math.Abs (sweepAngle) <= 90.0) {
								segmentSweep = sweepAngle;
								segmentCount = 1;
						}
						else {
								segmentCount = (int)System.Math.Ceiling (System.Math.Abs (sweepAngle) / 90.0);
								segmentSweep = sweepAngle / segmentCount;
						}
						double[] points = new double[segmentCount * 8];
						double radiusX = width / 2.0;
						double radiusY = height / 2.0;
						// Half of one piece's sweep, in radians (degrees·π/360).
						double halfSweep = segmentSweep * 3.1415926535897931 / 360.0;
						// Control-arm length as a fraction of the radius, 4/3·(1 - cos h)/sin h
						// for half-sweep h. For a 90-degree piece h is 45 degrees, giving
						// 4/3·0.2929/0.7071 ≈ 0.552. The absolute value keeps it positive for
						// negative sweeps, so the direction comes from the branch below.
						double controlFactor = System.Math.Abs (4.0 / 3.0 * (1.0 - System.Math.Cos (halfSweep)) / System.Math.Sin (halfSweep));
						for (int i = 0; i < segmentCount; i++) {
								double centerX = x + width / 2.0;
								double centerY = y + height / 2.0;
								double segmentStart = (startAngle + i * segmentSweep) * 3.1415926535897931 / 180.0;
								double segmentEnd = (startAngle + (i + 1) * segmentSweep) * 3.1415926535897931 / 180.0;
								double cosStart = System.Math.Cos (segmentStart);
								double cosEnd = System.Math.Cos (segmentEnd);
								double sinStart = System.Math.Sin (segmentStart);
								double sinEnd = System.Math.Sin (segmentEnd);
								// Control arms follow the tangent at each end of the piece. For a
								// negative sweep the tangent points the other way, so the other
								// branch flips the sign of every arm term.
								if (segmentSweep > 0.0) {
										points [8 * i] = centerX + radiusX * cosStart;
										points [8 * i + 1] = centerY - radiusY * sinStart;
										points [8 * i + 2] = centerX + radiusX * (cosStart - controlFactor * sinStart);
										points [8 * i + 3] = centerY - radiusY * (sinStart + controlFactor * cosStart);
										points [8 * i + 4] = centerX + radiusX * (cosEnd + controlFactor * sinEnd);
										points [8 * i + 5] = centerY - radiusY * (sinEnd - controlFactor * cosEnd);
										points [8 * i + 6] = centerX + radiusX * cosEnd;
										points [8 * i + 7] = centerY - radiusY * sinEnd;
								}
								else {
										points [8 * i] = centerX + radiusX * cosStart;
										points [8 * i + 1] = centerY - radiusY * sinStart;
										points [8 * i + 2] = centerX + radiusX * (cosStart + controlFactor * sinStart);
										points [8 * i + 3] = centerY - radiusY * (sinStart - controlFactor * cosStart);
										points [8 * i + 4] = centerX + radiusX * (cosEnd - controlFactor * sinEnd);
										points [8 * i + 5] = centerY - radiusY * (sinEnd + controlFactor * cosEnd);
										points [8 * i + 6] = centerX + radiusX * cosEnd;
										points [8 * i + 7] = centerY - radiusY * sinEnd;
								}
						}
						return points;
		}
		/// <summary>
		/// Writes a fixed token, then a corner chosen from x1, y1, x2, y2 by rotation, then further
		/// fixed tokens whose tail differs per rotation. Rotation 0 uses (x1, y2), 90 uses (x1,
		/// y1), 180 uses (x2, y1), and 270 or -90 uses (x2, y2). Any other rotation writes nothing.
		/// The token after the two numbers is the one FreeAddin and ExtractDirectory put after
		/// their six-number arrays.
		/// </summary>
		internal static void BuildFile(Stream stream, double x1, double y1, double x2, double y2, int rotation)
		{
						if (rotation == 0) {
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24979));
								NodeEditor.DisconnectForm (stream, new double[] {
										x1,
										y2
								});
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24996));
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25003));
						}
						if (rotation == 90) {
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24979));
								NodeEditor.DisconnectForm (stream, new double[] {
										x1,
										y1
								});
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24996));
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25036));
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25003));
						}
						if (rotation == 180) {
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24979));
								NodeEditor.DisconnectForm (stream, new double[] {
										x2,
										y1
								});
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24996));
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25069));
						}
						if (rotation == 270 || rotation == -90) {
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24979));
								NodeEditor.DisconnectForm (stream, new double[] {
										x2,
										y2
								});
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24996));
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25102));
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25003));
						}
		}
		/// <summary>
		/// Writes one number, then a fixed token. UpdateGroup, ExitGroup, PrintControl and
		/// OrderForm differ only in the token; the int versions write their value as a double.
		/// </summary>
		internal static void UpdateGroup(Stream stream, double value)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								value
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25135));
		}
		internal static void ExitGroup(Stream stream, double value)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								value
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25140));
		}
		internal static void PrintControl(Stream stream, int value)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								value
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25145));
		}
		internal static void OrderForm(Stream stream, int value)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								value
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25150));
		}
		/// <summary>
		/// A null dashPattern writes one token and returns. Otherwise it writes a token, the array,
		/// a token, the phase and a final token, in that order.
		/// </summary>
		internal static void ChangeResource(Stream stream, double[] dashPattern, double dashPhase)
		{
						if (dashPattern == null) {
								NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25155));
								return;
						}
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25170));
						NodeEditor.DisconnectForm (stream, dashPattern);
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25173));
						NodeEditor.DisconnectForm (stream, new double[] {
								dashPhase
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25178));
		}
		/// <summary>
		/// Writes the six numbers in the order given, then the same token that BuildFile and
		/// ExtractDirectory put after their six-number arrays.
		/// </summary>
		internal static void FreeAddin(Stream stream, double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								m11,
								m12,
								m21,
								m22,
								offsetX,
								offsetY
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24996));
		}
		/// <summary>
		/// Writes name as given, then a fixed token; DisposeServer, HideTextFile and DeleteEmulator
		/// follow the same pattern with other tokens.
		/// </summary>
		internal static void ConnectDeployment(Stream stream, string name)
		{
						NodeEditor.NavigateProcess (stream, name);
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25183));
		}
		/// <summary>
		/// NavigateForm and the other no-argument writers below each write one fixed token with no
		/// operands. ExtractDirectory writes this same token directly.
		/// </summary>
		internal static void NavigateForm(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25192));
		}
		internal static void InsertWindow(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24974));
		}
		internal static void ViewTreeNode(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25197));
		}
		internal static void CopyPartition(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25206));
		}
		internal static void DisposeServer(Stream stream, string name)
		{
						NodeEditor.NavigateProcess (stream, name);
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25217));
		}
		internal static void HideTextFile(Stream stream, string name)
		{
						NodeEditor.NavigateProcess (stream, name);
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25226));
		}
		/// <summary>
		/// Writes count components starting at start, then the color space's DetachActivator text
		/// joined to a fixed token. OpenPath is the same except that it uses the AttachIcon text.
		/// </summary>
		internal static void SortContext(Stream stream, PdfColorSpace colorSpace, double[] components, int start, int count)
		{
						NodeEditor.DisconnectForm (stream, components, start, count);
						NodeEditor.NavigateProcess (stream, colorSpace.DetachActivator + SelectionResolver.NavigateProcess (25235));
		}
		/// <summary>
		/// A null components or a null patternName skips that part. A pattern name is followed by
		/// the same token that CloneDatabase puts after font names. RemoveCommand has this layout
		/// with a different final token.
		/// </summary>
		internal static void ReduceOutline(Stream stream, PdfColorSpace colorSpace, string patternName, double[] components, int start, int count)
		{
						if (components != null) {
								NodeEditor.DisconnectForm (stream, components, start, count);
						}
						if (patternName != null) {
								NodeEditor.NavigateProcess (stream, patternName + SelectionResolver.NavigateProcess (18973));
						}
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25238));
		}
		internal static void OpenPath(Stream stream, PdfColorSpace colorSpace, double[] components, int start, int count)
		{
						NodeEditor.DisconnectForm (stream, components, start, count);
						NodeEditor.NavigateProcess (stream, colorSpace.AttachIcon + SelectionResolver.NavigateProcess (25235));
		}
		internal static void RemoveCommand(Stream stream, PdfColorSpace colorSpace, string patternName, double[] components, int start, int count)
		{
						if (components != null) {
								NodeEditor.DisconnectForm (stream, components, start, count);
						}
						if (patternName != null) {
								NodeEditor.NavigateProcess (stream, patternName + SelectionResolver.NavigateProcess (18973));
						}
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25247));
		}
		internal static void ReplaceStub(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25256));
		}
		internal static void DetachActivator(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25261));
		}
		internal static void AttachIcon(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25266));
		}
		internal static void EnableForm(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25273));
		}
		internal static void ProcessNetwork(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25278));
		}
		internal static void EditActivity(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25285));
		}
		internal static void DeleteEmulator(Stream stream, string name)
		{
						NodeEditor.NavigateProcess (stream, name);
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25290));
		}
		internal static void JoinProject(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25299));
		}
		/// <summary>
		/// Writes one point, then a fixed token. Most shape writers below call it first and add
		/// later points with GenerateAspect, which writes its point the same way with its own
		/// token.
		/// </summary>
		internal static void SelectVector(Stream stream, double x, double y)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								x,
								y
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25304));
		}
		internal static void GenerateAspect(Stream stream, double x, double y)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								x,
								y
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25309));
		}
		/// <summary>
		/// Writes three points (six numbers), then a fixed token. The shape writers pass two
		/// control points and an end point here.
		/// </summary>
		internal static void BatchBuildImage(Stream stream, double x1, double y1, double x2, double y2, double x3, double y3)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								x1,
								y1,
								x2,
								y2,
								x3,
								y3
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25314));
		}
		/// <summary>
		/// Writes two points, then a fixed token; ConnectStub and CheckToolbar differ only in the
		/// token. DisconnectSolution passes a corner and the next edge start to CheckToolbar.
		/// </summary>
		internal static void ConnectStub(Stream stream, double x1, double y1, double x2, double y2)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								x1,
								y1,
								x2,
								y2
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25319));
		}
		internal static void CheckToolbar(Stream stream, double x1, double y1, double x2, double y2)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								x1,
								y1,
								x2,
								y2
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25324));
		}
		/// <summary>
		/// A single two-point segment: SelectVector at the first point, then GenerateAspect at the
		/// second.
		/// </summary>
		internal static void ExtractDockingPane(Stream stream, double x1, double y1, double x2, double y2)
		{
						FileManager.SelectVector (stream, x1, y1);
						FileManager.GenerateAspect (stream, x2, y2);
		}
		/// <summary>
		/// Outlines a width by height rectangle turned by angle degrees about its corner (x, y),
		/// ending with JoinProject. The other three corners are rotated with BatchBuildLine; (x, y)
		/// is the pivot and stays put. Example: x 0, y 0, width 10, height 5, angle 90 gives
		/// corners (0,0), (0,-10), (5,-10), (5,0).
		/// </summary>
		internal static void DeployEmulator(Stream stream, double x, double y, double width, double height, double angle)
		{
						double topRightX;
						double topRightY;
						FileManager.BatchBuildLine (x, y, x + width, y, angle, out topRightX, out topRightY);
						double bottomRightX;
						double bottomRightY;
						FileManager.BatchBuildLine (x, y, x + width, y + height, angle, out bottomRightX, out bottomRightY);
						double bottomLeftX;
						double bottomLeftY;
						FileManager.BatchBuildLine (x, y, x, y + height, angle, out bottomLeftX, out bottomLeftY);
						FileManager.SelectVector (stream, x, y);
						FileManager.GenerateAspect (stream, topRightX, topRightY);
						FileManager.GenerateAspect (stream, bottomRightX, bottomRightY);
						FileManager.GenerateAspect (stream, bottomLeftX, bottomLeftY);
						FileManager.JoinProject (stream);
		}
		/// <summary>
		/// Outlines a rectangle whose corners are bridged by CheckToolbar, with the true corner
		/// passed as the middle point. Each side is shortened at both ends by half of cornerWidth
		/// or cornerHeight. All points are rotated about (x, y) first; corner1 is (x, y) itself and
		/// is not rotated. The last CheckToolbar ends back at the start point.
		/// </summary>
		internal static void DisconnectSolution(Stream stream, double x, double y, double width, double height, double cornerWidth, double cornerHeight, double angle)
		{
						double corner1X = x;
						double corner1Y = y;
						double corner2X = x + width;
						double corner2Y = y;
						double corner3X = x + width;
						double corner3Y = y + height;
						double corner4X = x;
						double corner4Y = y + height;
						double startX = corner1X + cornerWidth / 2.0;
						double startY = corner1Y;
						double edge1EndX = corner2X - cornerWidth / 2.0;
						double edge1EndY = corner2Y;
						double edge2StartX = corner2X;
						double edge2StartY = corner2Y + cornerHeight / 2.0;
						double edge2EndX = corner3X;
						double edge2EndY = corner3Y - cornerHeight / 2.0;
						double edge3StartX = corner3X - cornerWidth / 2.0;
						double edge3StartY = corner3Y;
						double edge3EndX = corner4X + cornerWidth / 2.0;
						double edge3EndY = corner4Y;
						double edge4StartX = corner4X;
						double edge4StartY = corner4Y - cornerHeight / 2.0;
						double edge4EndX = corner1X;
						double edge4EndY = corner1Y + cornerHeight / 2.0;
						// Each call writes its result into the same variables it reads. This is
						// sound because the inputs are passed by value before the out writes
						// happen.
						FileManager.BatchBuildLine (x, y, corner2X, corner2Y, angle, out corner2X, out corner2Y);
						FileManager.BatchBuildLine (x, y, corner3X, corner3Y, angle, out corner3X, out corner3Y);
						FileManager.BatchBuildLine (x, y, corner4X, corner4Y, angle, out corner4X, out corner4Y);
						FileManager.BatchBuildLine (x, y, startX, startY, angle, out startX, out startY);
						FileManager.BatchBuildLine (x, y, edge1EndX, edge1EndY, angle, out edge1EndX, out edge1EndY);
						FileManager.BatchBuildLine (x, y, edge2StartX, edge2StartY, angle, out edge2StartX, out edge2StartY);
						FileManager.BatchBuildLine (x, y, edge2EndX, edge2EndY, angle, out edge2EndX, out edge2EndY);
						FileManager.BatchBuildLine (x, y, edge3StartX, edge3StartY, angle, out edge3StartX, out edge3StartY);
						FileManager.BatchBuildLine (x, y, edge3EndX, edge3EndY, angle, out edge3EndX, out edge3EndY);
						FileManager.BatchBuildLine (x, y, edge4StartX, edge4StartY, angle, out edge4StartX, out edge4StartY);
						FileManager.BatchBuildLine (x, y, edge4EndX, edge4EndY, angle, out edge4EndX, out edge4EndY);
						FileManager.SelectVector (stream, startX, startY);
						FileManager.GenerateAspect (stream, edge1EndX, edge1EndY);
						FileManager.CheckToolbar (stream, corner2X, corner2Y, edge2StartX, edge2StartY);
						FileManager.GenerateAspect (stream, edge2EndX, edge2EndY);
						FileManager.CheckToolbar (stream, corner3X, corner3Y, edge3StartX, edge3StartY);
						FileManager.GenerateAspect (stream, edge3EndX, edge3EndY);
						FileManager.CheckToolbar (stream, corner4X, corner4Y, edge4StartX, edge4StartY);
						FileManager.GenerateAspect (stream, edge4EndX, edge4EndY);
						FileManager.CheckToolbar (stream, corner1X, corner1Y, startX, startY);
		}
		/// <summary>
		/// Outlines a rounded rectangle with four straight sides and four cubic corner curves,
		/// using corner radii cornerWidth/2 and cornerHeight/2. p17 repeats p1 so the last curve
		/// returns to the start, and no closing token is written. Every point is rotated about (x,
		/// y), the unrounded corner.
		/// </summary>
		internal static void Deploy(Stream stream, double x, double y, double width, double height, double cornerWidth, double cornerHeight, double angle)
		{
						// Control points sit kappa times the radius from each curve's ends.
						// Example: x 0 and cornerWidth 20 (radiusX 10) put p1X at 10 and p16X at
						// 10 - 5.5 = 4.5.
						double kappa = 0.55;
						double radiusX = cornerWidth / 2.0;
						double radiusY = cornerHeight / 2.0;
						double p1X = x + radiusX;
						double p1Y = y;
						double p2X = x + width - radiusX;
						double p2Y = y;
						double p3X = p2X + kappa * radiusX;
						double p3Y = y;
						double p4X = x + width;
						double p4Y = y + radiusY - kappa * radiusY;
						double p5X = x + width;
						double p5Y = y + radiusY;
						double p6X = x + width;
						double p6Y = y + height - radiusY;
						double p7X = x + width;
						double p7Y = p6Y + kappa * radiusY;
						double p8X = x + width - radiusX + kappa * radiusX;
						double p8Y = y + height;
						double p9X = x + width - radiusX;
						double p9Y = y + height;
						double p10X = x + radiusX;
						double p10Y = y + height;
						double p11X = p10X - kappa * radiusX;
						double p11Y = y + height;
						double p12X = x;
						double p12Y = y + height - radiusY + kappa * radiusY;
						double p13X = x;
						double p13Y = y + height - radiusY;
						double p14X = x;
						double p14Y = y + radiusY;
						double p15X = x;
						double p15Y = y + radiusY - kappa * radiusY;
						double p16X = x + radiusX - kappa * radiusX;
						double p16Y = y;
						double p17X = p1X;
						double p17Y = p1Y;
						FileManager.BatchBuildLine (x, y, p1X, p1Y, angle, out p1X, out p1Y);
						FileManager.BatchBuildLine (x, y, p2X, p2Y, angle, out p2X, out p2Y);
						FileManager.BatchBuildLine (x, y, p3X, p3Y, angle, out p3X, out p3Y);
						FileManager.BatchBuildLine (x, y, p4X, p4Y, angle, out p4X, out p4Y);
						FileManager.BatchBuildLine (x, y, p5X, p5Y, angle, out p5X, out p5Y);
						FileManager.BatchBuildLine (x, y, p6X, p6Y, angle, out p6X, out p6Y);
						FileManager.BatchBuildLine (x, y, p7X, p7Y, angle, out p7X, out p7Y);
						FileManager.BatchBuildLine (x, y, p8X, p8Y, angle, out p8X, out p8Y);
						FileManager.BatchBuildLine (x, y, p9X, p9Y, angle, out p9X, out p9Y);
						FileManager.BatchBuildLine (x, y, p10X, p10Y, angle, out p10X, out p10Y);
						FileManager.BatchBuildLine (x, y, p11X, p11Y, angle, out p11X, out p11Y);
						FileManager.BatchBuildLine (x, y, p12X, p12Y, angle, out p12X, out p12Y);
						FileManager.BatchBuildLine (x, y, p13X, p13Y, angle, out p13X, out p13Y);
						FileManager.BatchBuildLine (x, y, p14X, p14Y, angle, out p14X, out p14Y);
						FileManager.BatchBuildLine (x, y, p15X, p15Y, angle, out p15X, out p15Y);
						FileManager.BatchBuildLine (x, y, p16X, p16Y, angle, out p16X, out p16Y);
						FileManager.BatchBuildLine (x, y, p17X, p17Y, angle, out p17X, out p17Y);
						FileManager.SelectVector (stream, p1X, p1Y);
						FileManager.GenerateAspect (stream, p2X, p2Y);
						FileManager.BatchBuildImage (stream, p3X, p3Y, p4X, p4Y, p5X, p5Y);
						FileManager.GenerateAspect (stream, p6X, p6Y);
						FileManager.BatchBuildImage (stream, p7X, p7Y, p8X, p8Y, p9X, p9Y);
						FileManager.GenerateAspect (stream, p10X, p10Y);
						FileManager.BatchBuildImage (stream, p11X, p11Y, p12X, p12Y, p13X, p13Y);
						FileManager.GenerateAspect (stream, p14X, p14Y);
						FileManager.BatchBuildImage (stream, p15X, p15Y, p16X, p16Y, p17X, p17Y);
		}
		/// <summary>
		/// Writes a closed polygon from flat x, y pairs. The first pair goes to SelectVector, each
		/// later pair to GenerateAspect, and JoinProject ends it. points must hold an even count of
		/// at least two numbers.
		/// </summary>
		internal static void IncreaseProcess(Stream stream, double[] points)
		{
						FileManager.SelectVector (stream, points [0], points [1]);
						for (int i = 2; i < points.Length; i += 2) {
								FileManager.GenerateAspect (stream, points [i], points [i + 1]);
						}
						FileManager.JoinProject (stream);
		}
		/// <summary>
		/// Each inner array is written as its own closed polygon, in array order.
		/// </summary>
		internal static void FreeToolbar(Stream stream, double[][] polygons)
		{
						for (int i = 0; i < polygons.Length; i++) {
								FileManager.IncreaseProcess (stream, polygons [i]);
						}
		}
		/// <summary>
		/// Outlines the ellipse inscribed in the box x, y, width, height with four cubic curves,
		/// using kappa 0.55 as Deploy does. It starts at the middle of the right side (x + width, y
		/// + height/2), then runs through the middles of the bottom (y + height), the left and the
		/// top. p13 equals p1, so it ends where it started. Points are rotated about the box corner
		/// (x, y), not the ellipse center.
		/// </summary>
		internal static void FindLine(Stream stream, double x, double y, double width, double height, double angle)
		{
						double kappa = 0.55;
						double radiusX = width / 2.0;
						double radiusY = height / 2.0;
						double p1X = x + width;
						double p1Y = y + radiusY;
						double p2X = x + width;
						double p2Y = y + radiusY + kappa * radiusY;
						double p3X = x + radiusX + kappa * radiusX;
						double p3Y = y + height;
						double p4X = x + radiusX;
						double p4Y = y + height;
						double p5X = x + radiusX - kappa * radiusX;
						double p5Y = y + height;
						double p6X = x;
						double p6Y = y + radiusY + kappa * radiusY;
						double p7X = x;
						double p7Y = y + radiusY;
						double p8X = x;
						double p8Y = y + radiusY - kappa * radiusY;
						double p9X = x + radiusX - kappa * radiusX;
						double p9Y = y;
						double p10X = x + radiusX;
						double p10Y = y;
						double p11X = x + radiusX + kappa * radiusX;
						double p11Y = y;
						double p12X = x + width;
						double p12Y = y + radiusY - kappa * radiusY;
						double p13X = x + width;
						double p13Y = y + radiusY;
						FileManager.BatchBuildLine (x, y, p1X, p1Y, angle, out p1X, out p1Y);
						FileManager.BatchBuildLine (x, y, p2X, p2Y, angle, out p2X, out p2Y);
						FileManager.BatchBuildLine (x, y, p3X, p3Y, angle, out p3X, out p3Y);
						FileManager.BatchBuildLine (x, y, p4X, p4Y, angle, out p4X, out p4Y);
						FileManager.BatchBuildLine (x, y, p5X, p5Y, angle, out p5X, out p5Y);
						FileManager.BatchBuildLine (x, y, p6X, p6Y, angle, out p6X, out p6Y);
						FileManager.BatchBuildLine (x, y, p7X, p7Y, angle, out p7X, out p7Y);
						FileManager.BatchBuildLine (x, y, p8X, p8Y, angle, out p8X, out p8Y);
						FileManager.BatchBuildLine (x, y, p9X, p9Y, angle, out p9X, out p9Y);
						FileManager.BatchBuildLine (x, y, p10X, p10Y, angle, out p10X, out p10Y);
						FileManager.BatchBuildLine (x, y, p11X, p11Y, angle, out p11X, out p11Y);
						FileManager.BatchBuildLine (x, y, p12X, p12Y, angle, out p12X, out p12Y);
						FileManager.BatchBuildLine (x, y, p13X, p13Y, angle, out p13X, out p13Y);
						FileManager.SelectVector (stream, p1X, p1Y);
						FileManager.BatchBuildImage (stream, p2X, p2Y, p3X, p3Y, p4X, p4Y);
						FileManager.BatchBuildImage (stream, p5X, p5Y, p6X, p6Y, p7X, p7Y);
						FileManager.BatchBuildImage (stream, p8X, p8Y, p9X, p9Y, p10X, p10Y);
						FileManager.BatchBuildImage (stream, p11X, p11Y, p12X, p12Y, p13X, p13Y);
		}
		/// <summary>
		/// Writes an arc built like CloseMenuItem's pieces, rotated by angle about (x, y), with
		/// mode choosing how it starts and ends. Modes 0, 2 and 3 start at the arc's first point,
		/// except that mode 3 with closePath reaches it with GenerateAspect. Mode 1 starts at the
		/// ellipse center and draws a line to the arc. Modes 1, 2, and 3 with closePath end with
		/// JoinProject; mode 0 stays open. Any other mode writes only the curves.
		/// </summary>
		internal static void JoinQueue(Stream stream, double x, double y, double width, double height, double startAngle, double sweepAngle, double angle, int mode, bool closePath)
		{
						double segmentSweep;
						int segmentCount;
						if (System.Math.Abs (sweepAngle) <= 90.0) {
								segmentSweep = sweepAngle;
								segmentCount = 1;
						}
						else {
								segmentCount = (int)System.Math.Ceiling (System.Math.Abs (sweepAngle) / 90.0);
								segmentSweep = sweepAngle / segmentCount;
						}
						double radiusX = width / 2.0;
						double radiusY = height / 2.0;
						double halfSweep = segmentSweep * 3.1415926535897931 / 360.0;
						// Same piece split and control factor as CloseMenuItem.
						double controlFactor = System.Math.Abs (4.0 / 3.0 * (1.0 - System.Math.Cos (halfSweep)) / System.Math.Sin (halfSweep));
						bool isFirst = true;
						double[] segment = null;
						for (int i = 0; i < segmentCount; i++) {
								double centerX = x + width / 2.0;
								double centerY = y + height / 2.0;
								double segmentStart = (startAngle + i * segmentSweep) * 3.1415926535897931 / 180.0;
								double segmentEnd = (startAngle + (i + 1) * segmentSweep) * 3.1415926535897931 / 180.0;
								double cosStart = System.Math.Cos (segmentStart);
								double cosEnd = System.Math.Cos (segmentEnd);
								double sinStart = System.Math.Sin (segmentStart);
								double sinEnd = System.Math.Sin (segmentEnd);
								if (segmentSweep > 0.0) {
										segment = new double[] {
												centerX + radiusX * cosStart,
												centerY - radiusY * sinStart,
												centerX + radiusX * (cosStart - controlFactor * sinStart),
												centerY - radiusY * (sinStart + controlFactor * cosStart),
												centerX + radiusX * (cosEnd + controlFactor * sinEnd),
												centerY - radiusY * (sinEnd - controlFactor * cosEnd),
												centerX + radiusX * cosEnd,
												centerY - radiusY * sinEnd
										};
								}
								else {
										segment = new double[] {
												centerX + radiusX * cosStart,
												centerY - radiusY * sinStart,
												centerX + radiusX * (cosStart + controlFactor * sinStart),
												centerY - radiusY * (sinStart - controlFactor * cosStart),
												centerX + radiusX * (cosEnd - controlFactor * sinEnd),
												centerY - radiusY * (sinEnd + controlFactor * cosEnd),
												centerX + radiusX * cosEnd,
												centerY - radiusY * sinEnd
										};
								}
								// The center is recomputed at the top of every loop pass, so
								// rotating it in place here never compounds across pieces.
								FileManager.BatchBuildLine (x, y, centerX, centerY, angle, out centerX, out centerY);
								FileManager.BatchBuildLine (x, y, segment [0], segment [1], angle, out segment [0], out segment [1]);
								FileManager.BatchBuildLine (x, y, segment [2], segment [3], angle, out segment [2], out segment [3]);
								FileManager.BatchBuildLine (x, y, segment [4], segment [5], angle, out segment [4], out segment [5]);
								FileManager.BatchBuildLine (x, y, segment [6], segment [7], angle, out segment [6], out segment [7]);
								if (isFirst) {
										switch (mode) {
										case 0:
										case 2:
										case 3:
												// & on two bools gives the same result as && here,
												// because both sides are plain values.
												if (mode == 3 & closePath) {
														FileManager.GenerateAspect (stream, segment [0], segment [1]);
												}
												else {
														FileManager.SelectVector (stream, segment [0], segment [1]);
												}
												break;
										case 1:
												FileManager.SelectVector (stream, centerX, centerY);
												FileManager.GenerateAspect (stream, segment [0], segment [1]);
												break;
										}
										isFirst = false;
								}
								// Each piece starts where the previous one ended, so only the
								// first piece's start is written; after that, each piece writes
								// only its control points and end.
								FileManager.BatchBuildImage (stream, segment [2], segment [3], segment [4], segment [5], segment [6], segment [7]);
						}
						if (mode == 1 || mode == 2 || (mode == 3 & closePath)) {
								FileManager.JoinProject (stream);
						}
		}
		/// <summary>
		/// Writes the same arc as JoinQueue, but from its end back to its start. Coordinates are
		/// collected as y, x pairs and the whole list is then reversed, which yields x, y pairs in
		/// reverse path order. Example with one piece: y0 x0 y1 x1 y2 x2 y3 x3 reversed is x3 y3 x2
		/// y2 x1 y1 x0 y0. That moves to the end point and draws one curve back to the start, with
		/// the control points swapped.
		/// </summary>
		internal static void SplitCommand(Stream stream, double x, double y, double width, double height, double startAngle, double sweepAngle, double angle, bool continuePath)
		{
						double segmentSweep;
						int segmentCount;
						if (System.Math.Abs (sweepAngle) <= 90.0) {
								segmentSweep = sweepAngle;
								segmentCount = 1;
						}
						else {
								segmentCount = (int)System.Math.Ceiling (System.Math.Abs (sweepAngle) / 90.0);
								segmentSweep = sweepAngle / segmentCount;
						}
						double radiusX = width / 2.0;
						double radiusY = height / 2.0;
						double halfSweep = segmentSweep * 3.1415926535897931 / 360.0;
						// Same piece split and control factor as CloseMenuItem.
						double controlFactor = System.Math.Abs (4.0 / 3.0 * (1.0 - System.Math.Cos (halfSweep)) / System.Math.Sin (halfSweep));
						List<double> coordinates = new List<double> ();
						bool isFirst = true;
						double[] segment = null;
						for (int i = 0; i < segmentCount; i++) {
								double centerX = x + width / 2.0;
								double centerY = y + height / 2.0;
								double segmentStart = (startAngle + i * segmentSweep) * 3.1415926535897931 / 180.0;
								double segmentEnd = (startAngle + (i + 1) * segmentSweep) * 3.1415926535897931 / 180.0;
								double cosStart = System.Math.Cos (segmentStart);
								double cosEnd = System.Math.Cos (segmentEnd);
								double sinStart = System.Math.Sin (segmentStart);
								double sinEnd = System.Math.Sin (segmentEnd);
								if (segmentSweep > 0.0) {
										segment = new double[] {
												centerX + radiusX * cosStart,
												centerY - radiusY * sinStart,
												centerX + radiusX * (cosStart - controlFactor * sinStart),
												centerY - radiusY * (sinStart + controlFactor * cosStart),
												centerX + radiusX * (cosEnd + controlFactor * sinEnd),
												centerY - radiusY * (sinEnd - controlFactor * cosEnd),
												centerX + radiusX * cosEnd,
												centerY - radiusY * sinEnd
										};
								}
								else {
										segment = new double[] {
												centerX + radiusX * cosStart,
												centerY - radiusY * sinStart,
												centerX + radiusX * (cosStart + controlFactor * sinStart),
												centerY - radiusY * (sinStart - controlFactor * cosStart),
												centerX + radiusX * (cosEnd - controlFactor * sinEnd),
												centerY - radiusY * (sinEnd + controlFactor * cosEnd),
												centerX + radiusX * cosEnd,
												centerY - radiusY * sinEnd
										};
								}
								FileManager.BatchBuildLine (x, y, centerX, centerY, angle, out centerX, out centerY);
								FileManager.BatchBuildLine (x, y, segment [0], segment [1], angle, out segment [0], out segment [1]);
								FileManager.BatchBuildLine (x, y, segment [2], segment [3], angle, out segment [2], out segment [3]);
								FileManager.BatchBuildLine (x, y, segment [4], segment [5], angle, out segment [4], out segment [5]);
								FileManager.BatchBuildLine (x, y, segment [6], segment [7], angle, out segment [6], out segment [7]);
								if (isFirst) {
										// The first piece's start is stored once; later pieces
										// begin at the previous piece's end.
										coordinates.Add (segment [1]);
										coordinates.Add (segment [0]);
										isFirst = false;
								}
								coordinates.Add (segment [3]);
								coordinates.Add (segment [2]);
								coordinates.Add (segment [5]);
								coordinates.Add (segment [4]);
								coordinates.Add (segment [7]);
								coordinates.Add (segment [6]);
						}
						// With continuePath, the arc's end point is dropped. After reversal the
						// list then begins at a control point, so the curves attach to the current
						// point instead of moving to the end point.
						if (continuePath) {
								coordinates.RemoveRange (coordinates.Count - 2, 2);
						}
						coordinates.Reverse ();
						int index = 0;
						if (!continuePath) {
								// C# evaluates arguments left to right, so this passes
								// coordinates[0] then coordinates[1] and leaves index at 2. That
								// leaves exactly six numbers per piece for the loop.
								FileManager.SelectVector (stream, coordinates [index++], coordinates [index++]);
						}
						while (index < coordinates.Count) {
								FileManager.BatchBuildImage (stream, coordinates [index], coordinates [index + 1], coordinates [index + 2], coordinates [index + 3], coordinates [index + 4], coordinates [index + 5]);
								index += 6;
						}
		}
		/// <summary>
		/// One curve from a start point: SelectVector, then a single BatchBuildImage, with no
		/// closing token.
		/// </summary>
		internal static void SortCondition(Stream stream, double startX, double startY, double control1X, double control1Y, double control2X, double control2Y, double endX, double endY)
		{
						FileManager.SelectVector (stream, startX, startY);
						FileManager.BatchBuildImage (stream, control1X, control1Y, control2X, control2Y, endX, endY);
		}
		/// <summary>
		/// A flat array holding a start pair, then groups of six (two control points and an end),
		/// closed with JoinProject. Its length must be 2 + 6k; for example, 14 numbers give one
		/// start and two curves.
		/// </summary>
		internal static void OpenNetwork(Stream stream, double[] points)
		{
						FileManager.SelectVector (stream, points [0], points [1]);
						for (int i = 2; i < points.Length; i += 6) {
								FileManager.BatchBuildImage (stream, points [i], points [i + 1], points [i + 2], points [i + 3], points [i + 4], points [i + 5]);
						}
						FileManager.JoinProject (stream);
		}
		/// <summary>
		/// Writes a placement for the named item in the box x, y, width, height turned by angle.
		/// The order is a leading token, optional color resets, a rotation-and-offset matrix, a
		/// scale matrix carrying the direction signs, then name joined to a fixed token.
		/// verticalDirection and horizontalDirection act as signs, with -1 flipping that axis.
		/// </summary>
		internal static void ExtractDirectory(Stream stream, string name, double x, double y, double width, double height, double angle, double scaleX, double scaleY, int verticalDirection, int horizontalDirection, bool resetColors)
		{
						// After this negation, the originX and originY computed next equal
						// BatchBuildLine(x, y, x, y + height, caller's angle), the rotated (x, y +
						// height) corner. Example: x 10, y 20, height 30, angle 0 gives sin 0, cos
						// 1 and origin (10, 50).
						angle = -angle;
						double sin = System.Math.Sin (3.1415926535897931 * angle / 180.0);
						double cos = System.Math.Cos (3.1415926535897931 * angle / 180.0);
						double originX = x - height * sin;
						double originY = y + height * cos;
						// Flips choose another rotated box corner as origin: both flips use (x +
						// width, y), a vertical flip alone uses (x, y), and a horizontal flip
						// alone uses (x + width, y + height). -angle undoes the earlier negation,
						// so every corner uses the caller's angle.
						if (verticalDirection == -1 && horizontalDirection == -1) {
								FileManager.BatchBuildLine (x, y, x + width, y, -angle, out originX, out originY);
						}
						else if (verticalDirection == -1) {
								originX = x;
								originY = y;
						}
						else if (horizontalDirection == -1) {
								FileManager.BatchBuildLine (x, y, x + width, y + height, -angle, out originX, out originY);
						}
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25192));
						// Writes the same fixed name twice, each time with one zero component in
						// PdfGrayColorSpace: through HideTextFile with OpenPath, then through
						// DisposeServer with SortContext.
						if (resetColors) {
								FileManager.HideTextFile (stream, SelectionResolver.NavigateProcess (15574));
								FileManager.OpenPath (stream, PdfGrayColorSpace.Instance, new double[1], 0, 1);
								FileManager.DisposeServer (stream, SelectionResolver.NavigateProcess (15574));
								FileManager.SortContext (stream, PdfGrayColorSpace.Instance, new double[1], 0, 1);
						}
						NodeEditor.DisconnectForm (stream, new double[] {
								cos,
								sin,
								-sin,
								cos,
								originX,
								originY
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24996));
						// The scale factors take the direction signs, and the Y factor is also
						// negated. With no flips (both signs 1) this matrix is scaleX, 0, 0,
						// -scaleY, 0, 0, which mirrors Y.
						NodeEditor.DisconnectForm (stream, new double[] {
								scaleX * horizontalDirection,
								0.0,
								0.0,
								-scaleY * verticalDirection,
								0.0,
								0.0
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (24996));
						NodeEditor.NavigateProcess (stream, name + SelectionResolver.NavigateProcess (25329));
		}
		/// <summary>
		/// Writes one text run in a fixed order: setup through CheckFunction, the font through
		/// CloneDatabase, the bytes through TestPackage, then UpdateVector's token. None of these
		/// buffer, so reordering the calls reorders the output.
		/// </summary>
		internal static void UncheckGroup(Stream stream, byte[] text, string fontName, double fontSize, int renderingMode, double characterSpacing, double wordSpacing, double x, double y, double angle)
		{
						FileManager.CheckFunction (stream, renderingMode, characterSpacing, wordSpacing, x, y, angle);
						FileManager.CloneDatabase (stream, fontName, fontSize);
						FileManager.TestPackage (stream, text);
						FileManager.UpdateVector (stream);
		}
		/// <summary>
		/// Writes a leading token, then a six-number matrix from the negated angle with x, y as
		/// offset, and a token. Next come the rendering mode as decimal text joined to a token,
		/// then characterSpacing through ReplaceStore and wordSpacing through FindTreeNode. The
		/// matrix cos, sin, sin, -cos has determinant -cos² - sin² = -1, so it rotates and mirrors
		/// one axis; angle 0 gives 1, 0, 0, -1, x, y.
		/// </summary>
		internal static void CheckFunction(Stream stream, int renderingMode, double characterSpacing, double wordSpacing, double x, double y, double angle)
		{
						angle = -angle;
						double sin = System.Math.Sin (3.1415926535897931 * angle / 180.0);
						double cos = System.Math.Cos (3.1415926535897931 * angle / 180.0);
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25342));
						NodeEditor.DisconnectForm (stream, new double[] {
								cos,
								sin,
								sin,
								-cos,
								x,
								y
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25349));
						NodeEditor.NavigateProcess (stream, renderingMode.ToString () + SelectionResolver.NavigateProcess (25356));
						FileManager.ReplaceStore (stream, characterSpacing);
						FileManager.FindTreeNode (stream, wordSpacing);
		}
		/// <summary>
		/// Writes value as a whole number through NodeEditor.ResolveServer's long array, not as a
		/// double like the other single-value writers.
		/// </summary>
		internal static void PublishToolbox(Stream stream, int value)
		{
						NodeEditor.ResolveServer (stream, new long[] {
								value
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25365));
		}
		/// <summary>
		/// Writes the whole array; data must not be null, since its Length is read.
		/// </summary>
		internal static void TestPackage(Stream stream, byte[] data)
		{
						FileManager.TestPackage (stream, data, data.Length);
		}
		/// <summary>
		/// Writes one fixed byte, then the first length bytes of data straight to stream rather
		/// than through NodeEditor, then a fixed token. length must lie between 0 and data.Length
		/// for Stream.Write to accept it.
		/// </summary>
		internal static void TestPackage(Stream stream, byte[] data, int length)
		{
						stream.WriteByte (91);
						stream.Write (data, 0, length);
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25372));
		}
		/// <summary>
		/// One number, then a fixed token, shaped like UpdateGroup.
		/// </summary>
		internal static void PublishLine(Stream stream, double value)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								value
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25383));
		}
		/// <summary>
		/// Two numbers, then a fixed token.
		/// </summary>
		internal static void JoinView(Stream stream, double x, double y)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								x,
								y
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25390));
		}
		/// <summary>
		/// Writes fontName joined to the token that also follows pattern names, then fontSize, then
		/// a closing token.
		/// </summary>
		internal static void CloneDatabase(Stream stream, string fontName, double fontSize)
		{
						NodeEditor.NavigateProcess (stream, fontName + SelectionResolver.NavigateProcess (18973));
						NodeEditor.DisconnectForm (stream, new double[] {
								fontSize
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25397));
		}
		internal static void UpdateVector(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25404));
		}
		/// <summary>
		/// One number, then a fixed token; CheckFunction uses this for character spacing, and
		/// FindTreeNode is the same with another token for word spacing.
		/// </summary>
		internal static void ReplaceStore(Stream stream, double value)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								value
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25411));
		}
		internal static void FindTreeNode(Stream stream, double value)
		{
						NodeEditor.DisconnectForm (stream, new double[] {
								value
						});
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25418));
		}
		/// <summary>
		/// name is passed through ImageSettings.DeleteAddin, together with whether it starts with a
		/// fixed prefix, and the result is written joined to a token.
		/// </summary>
		internal static void ExitWindow(Stream stream, string name)
		{
						string text = ImageSettings.DeleteAddin (name, name.StartsWith (SelectionResolver.NavigateProcess (131)));
						NodeEditor.NavigateProcess (stream, text + SelectionResolver.NavigateProcess (25425));
		}
		/// <summary>
		/// Like the one-argument ExitWindow, but after the name it writes properties. A new
		/// NodeInvoker over the same stream, with fresh ClientOptions, is handed to
		/// PdfCosDictionary.ExtractDockingPane, so the dictionary output lands between the two
		/// tokens.
		/// </summary>
		internal static void ExitWindow(Stream stream, string name, PdfCosDictionary properties)
		{
						string text = ImageSettings.DeleteAddin (name, name.StartsWith (SelectionResolver.NavigateProcess (131)));
						NodeEditor.NavigateProcess (stream, text + SelectionResolver.NavigateProcess (18973));
						NodeInvoker parameters = new NodeInvoker (0, stream, new ClientOptions (), false);
						properties.ExtractDockingPane (parameters, 0L);
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25436));
		}
		/// <summary>
		/// One string: a fixed token, name, then the closing token that the dictionary overload of
		/// ExitWindow also uses.
		/// </summary>
		internal static void QuoteCondition(Stream stream, string name)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25447) + name + SelectionResolver.NavigateProcess (25436));
		}
		/// <summary>
		/// A single fixed token with no operands.
		/// </summary>
		internal static void ReduceWindow(Stream stream)
		{
						NodeEditor.NavigateProcess (stream, SelectionResolver.NavigateProcess (25456));
		}
	}
}
