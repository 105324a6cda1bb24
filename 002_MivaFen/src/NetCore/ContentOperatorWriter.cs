/*
 * Static helpers that write PDF content-stream operators to a Stream and compute the geometry
 * behind them. Low-level methods each emit one operator with its operands through
 * ContentStreamWriter. The shape methods (Rectangle, RoundedRectangle, Ellipse, Arc) first compute
 * corner and Bezier control points, then pass each one through RotatePoint about the shape's own
 * (x, y) origin, and finally emit MoveTo/LineTo/CurveTo calls. ClipPolygon and its four pass
 * methods clip a polygon to an axis-aligned box. No state is kept between calls, so the order of
 * operators in the output is set entirely by the order in which callers invoke these methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Every member is static and writes straight into the Stream it is given, so callers must keep
	/// content-stream syntax valid themselves, for example by pairing SaveGraphicsState with
	/// RestoreGraphicsState and BeginText with EndText.
	/// </summary>
	internal class ContentOperatorWriter
	{
		/// <summary>
		/// Rotates the point (lockToken, timerSet) by wrapperToken degrees about the centre
		/// (syncObjectToken, optionsList). The Y differences are taken as centre minus point and
		/// the sine term is subtracted, so the angle is measured with Y growing downward. For
		/// example, centre (0,0), point (10,0) and 90 degrees give r = 10, start angle 0, and then
		/// (0, -10). A point on the centre has r = 0 and comes back as the centre.
		/// </summary>
		static internal void RotatePoint(double syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, out double windowToken, out double sessionCollection)
		{
			// The inputs are by-value copies, so writing the outs here cannot change them. Callers
			// rely on this when they pass the same variables both in and out, as in
			// RotatePoint(..., a, b, ..., out a, out b).
			windowToken = lockToken; sessionCollection = timerSet;
			double value = System.Math.Sqrt((lockToken - syncObjectToken) * (lockToken - syncObjectToken) + (timerSet - optionsList) * (timerSet - optionsList));
			// Atan2 returns radians in the range -pi to pi; the result is converted to degrees so
			// the caller's angle in degrees can be added directly.
			double num = System.Math.Atan2(optionsList - timerSet, lockToken - syncObjectToken) * 180 / System.Math.PI;
			num += wrapperToken;
			windowToken = syncObjectToken + value * System.Math.Cos(num * System.Math.PI / 180);
			sessionCollection = optionsList - value * System.Math.Sin(num * System.Math.PI / 180);
		}

		/// <summary>
		/// Wraps the six matrix values in a PdfMatrix and returns whatever angle that type reports.
		/// </summary>
		static internal double GetRotationAngle(double[] syncObjectToken)
		{
			PdfMatrix optionsList = new PdfMatrix(syncObjectToken);
			return optionsList.GetRotationAngle();
		}

		/// <summary>
		/// Builds a matrix from the box values syncObjectToken[0..3] for a rotation of exactly 0,
		/// 90, 180 or 270. Any other value, including -90, leaves the result null. In the 90 case
		/// the matrix maps (x, y) to (-y + a[3], x - a[0]). With a = {0, 0, 100, 200}, the corner
		/// (0, 200) maps to (0, 0).
		/// </summary>
		static internal double[] GetQuarterTurnMatrix(double[] syncObjectToken, int optionsList)
		{
			double[] lockToken = null;
			switch (optionsList)
			{
				case 0:
					lockToken = new double[] { 1, 0, 0, 1, -syncObjectToken[0], -syncObjectToken[1] };
					break;
				case 90:
					lockToken = new double[] { 0, 1, -1, 0, syncObjectToken[3], -syncObjectToken[0] };
					break;
				case 180:
					lockToken = new double[] { -1, 0, 0, -1, syncObjectToken[2], syncObjectToken[3] };
					break;
				case 270:
					lockToken = new double[] { 0, -1, 1, 0, -syncObjectToken[1], syncObjectToken[2] };
					break;
			}
			return lockToken;
		}

		/// <summary>
		/// Returns true for an empty array, because the accumulator starts as true and no point can
		/// clear it.
		/// </summary>
		static internal bool AllPointsInRectangle(PdfStandardRectangle syncObjectToken, PdfPoint[] optionsList)
		{
			bool lockToken = true;
			for (int timerSet = 0; timerSet < optionsList.Length; timerSet++)
			{
				// Because && short-circuits, IsPointInRectangle is no longer called once any point
				// has failed.
				lockToken = lockToken && syncObjectToken.IsPointInRectangle(optionsList[timerSet]);
			}
			return lockToken;
		}

		/// <summary>
		/// True when the rectangle's ToPointArray returns at least one point.
		/// </summary>
		static internal bool IntersectsRectangle(PdfStandardRectangle syncObjectToken, PdfPoint[] optionsList)
		{
			PdfPoint[] lockToken = syncObjectToken.ToPointArray(optionsList);
			return lockToken.Length > 0;
		}

		/// <summary>
		/// Clips the polygon optionsList to the box whose minimum corner is syncObjectToken[0] and
		/// maximum corner is syncObjectToken[1], one edge at a time (max Y, max X, min Y, min X).
		/// Each pass gets the previous pass's output. Example with box (0,0)-(10,10) and triangle
		/// (5,5),(15,5),(5,15): the max-Y pass gives (5,5),(15,5),(10,10),(5,10). The max-X pass
		/// then gives (5,5),(10,5),(10,10),(5,10), and the two minimum passes keep all four points.
		/// </summary>
		static internal PdfPoint[] ClipPolygon(PdfPoint[] syncObjectToken, PdfPoint[] optionsList)
		{
			// The input array is copied into a new list, so the caller's points are never
			// modified. An empty polygon stays empty through all four passes.
			List<PdfPoint> lockToken = ClipToMaxY(syncObjectToken[1].Y, new List<PdfPoint>(optionsList));
			lockToken = ClipToMaxX(syncObjectToken[1].X, lockToken);
			lockToken = ClipToMinY(syncObjectToken[0].Y, lockToken);
			lockToken = ClipToMinX(syncObjectToken[0].X, lockToken);
			return lockToken.ToArray();
		}

		/// <summary>
		/// One clipping pass. Each vertex is kept if it is on the inside (Y at or below the limit).
		/// When the edge to the next vertex strictly crosses the limit, the crossing point is added
		/// after that vertex. A vertex lying exactly on the limit is kept, but no crossing is added
		/// for it.
		/// </summary>
		static private List<PdfPoint> ClipToMaxY(double syncObjectToken, List<PdfPoint> optionsList)
		{
			List<PdfPoint> lockToken = new List<PdfPoint>();
			for (int timerSet = 0; timerSet < optionsList.Count; timerSet++)
			{
				PdfPoint wrapperToken = optionsList[timerSet];
				// The last vertex pairs with the first, so the closing edge of the polygon is
				// clipped too.
				PdfPoint windowToken = ((timerSet == optionsList.Count - 1) ? optionsList[0] : optionsList[timerSet + 1]);
				if (wrapperToken.Y <= syncObjectToken)
				{
					lockToken.Add(wrapperToken);
				}
				// Both directions are tested with strict comparisons, so the two endpoints always
				// have different Y values here. That is why the slope PointAtY divides by is never
				// zero.
				if ((wrapperToken.Y < syncObjectToken && windowToken.Y > syncObjectToken) || (wrapperToken.Y > syncObjectToken && windowToken.Y < syncObjectToken))
				{
					// A vertical edge would have an infinite slope in GetLineEquation, so its
					// crossing is taken directly from the shared X.
					if (wrapperToken.X == windowToken.X)
					{
						lockToken.Add(new PdfPoint(wrapperToken.X, syncObjectToken));
					}
					else
					{
						// Example: the edge (15,5) to (5,15) against Y = 10 has slope -1 and
						// intercept 20, so the crossing is X = (10 - 20) / -1 = 10, giving (10,
						// 10).
						PdfPoint edge = PointAtY(syncObjectToken, wrapperToken, windowToken);
						lockToken.Add(edge);
					}
				}
			}
			return lockToken;
		}

		/// <summary>
		/// Same pass as ClipToMaxY, but it keeps vertices with X at or left of the limit.
		/// </summary>
		static private List<PdfPoint> ClipToMaxX(double syncObjectToken, List<PdfPoint> optionsList)
		{
			List<PdfPoint> lockToken = new List<PdfPoint>();
			for (int timerSet = 0; timerSet < optionsList.Count; timerSet++)
			{
				PdfPoint wrapperToken = optionsList[timerSet];
				PdfPoint windowToken = ((timerSet == optionsList.Count - 1) ? optionsList[0] : optionsList[timerSet + 1]);
				if (wrapperToken.X <= syncObjectToken)
				{
					lockToken.Add(wrapperToken);
				}
				if ((wrapperToken.X < syncObjectToken && windowToken.X > syncObjectToken) || (wrapperToken.X > syncObjectToken && windowToken.X < syncObjectToken))
				{
					// A horizontal edge meets the vertical limit at its own Y. The shortcut
					// returns that Y exactly instead of going through the slope and intercept.
					if (wrapperToken.Y == windowToken.Y)
					{
						lockToken.Add(new PdfPoint(syncObjectToken, wrapperToken.Y));
					}
					else
					{
						PdfPoint edge = PointAtX(syncObjectToken, wrapperToken, windowToken);
						lockToken.Add(edge);
					}
				}
			}
			return lockToken;
		}

		/// <summary>
		/// Keeps vertices with Y at or above the limit. The crossing test matches ClipToMaxY, with
		/// the two directions listed in the other order.
		/// </summary>
		static private List<PdfPoint> ClipToMinY(double syncObjectToken, List<PdfPoint> optionsList)
		{
			// With an empty input the loop does not run, and an empty list goes on to the next
			// pass.
			List<PdfPoint> lockToken = new List<PdfPoint>();
			for (int timerSet = 0; timerSet < optionsList.Count; timerSet++)
			{
				PdfPoint wrapperToken = optionsList[timerSet];
				PdfPoint windowToken = ((timerSet == optionsList.Count - 1) ? optionsList[0] : optionsList[timerSet + 1]);
				if (wrapperToken.Y >= syncObjectToken)
				{
					lockToken.Add(wrapperToken);
				}
				if ((wrapperToken.Y > syncObjectToken && windowToken.Y < syncObjectToken) || (wrapperToken.Y < syncObjectToken && windowToken.Y > syncObjectToken))
				{
					if (wrapperToken.X == windowToken.X)
					{
						lockToken.Add(new PdfPoint(wrapperToken.X, syncObjectToken));
					}
					else
					{
						PdfPoint edge = PointAtY(syncObjectToken, wrapperToken, windowToken);
						lockToken.Add(edge);
					}
				}
			}
			return lockToken;
		}

		/// <summary>
		/// Keeps vertices whose X is at or right of the limit. It is the last pass that ClipPolygon
		/// applies, so its output is the final clipped polygon.
		/// </summary>
		static private List<PdfPoint> ClipToMinX(double syncObjectToken, List<PdfPoint> optionsList)
		{
			List<PdfPoint> lockToken = new List<PdfPoint>();
			for (int timerSet = 0; timerSet < optionsList.Count; timerSet++)
			{
				PdfPoint wrapperToken = optionsList[timerSet];
				PdfPoint windowToken = ((timerSet == optionsList.Count - 1) ? optionsList[0] : optionsList[timerSet + 1]);
				if (wrapperToken.X >= syncObjectToken)
				{
					lockToken.Add(wrapperToken);
				}
				// A strict crossing means the endpoints have different X values, so
				// GetLineEquation inside PointAtX never divides by zero.
				if ((wrapperToken.X < syncObjectToken && windowToken.X > syncObjectToken) || (wrapperToken.X > syncObjectToken && windowToken.X < syncObjectToken))
				{
					if (wrapperToken.Y == windowToken.Y)
					{
						lockToken.Add(new PdfPoint(syncObjectToken, wrapperToken.Y));
					}
					else
					{
						PdfPoint edge = PointAtX(syncObjectToken, wrapperToken, windowToken);
						lockToken.Add(edge);
					}
				}
			}
			return lockToken;
		}

		/// <summary>
		/// Returns the point on the line through the two given points at X = syncObjectToken,
		/// computed as y = a * x + b. Callers call it only for edges whose endpoints differ in X.
		/// </summary>
		static private PdfPoint PointAtX(double syncObjectToken, PdfPoint optionsList, PdfPoint lockToken)
		{
			double a, b;
			GetLineEquation(optionsList, lockToken, out a, out b);
			return new PdfPoint { X = syncObjectToken, Y = a * syncObjectToken + b };
		}

		/// <summary>
		/// Solves y = k * x + d for X at the given Y. Callers ensure the edge is neither vertical
		/// (guarded before the call) nor horizontal (ruled out by the strict crossing test).
		/// </summary>
		static private PdfPoint PointAtY(double syncObjectToken, PdfPoint optionsList, PdfPoint lockToken)
		{
			double k, d;
			GetLineEquation(optionsList, lockToken, out k, out d);
			return new PdfPoint { X = (syncObjectToken - d) / k, Y = syncObjectToken };
		}

		/// <summary>
		/// Gives the slope lockToken and the intercept timerSet of the line y = slope * x +
		/// intercept through the two points. The intercept formula equals y1 - slope * x1 over a
		/// common denominator. For (15,5) and (5,15): slope = 10 / -10 = -1 and intercept = (75 -
		/// 225) / -10... more exactly (5 * 5 - 15 * 15) / (5 - 15) = 20.
		/// </summary>
		static private void GetLineEquation(PdfPoint syncObjectToken, PdfPoint optionsList, out double lockToken, out double timerSet)
		{
			// Both values divide by the X difference, so equal X values would give infinity or
			// NaN. The clipping passes send vertical edges through their own branch instead.
			lockToken = (optionsList.Y - syncObjectToken.Y) / (optionsList.X - syncObjectToken.X);
			timerSet = (syncObjectToken.Y * optionsList.X - optionsList.Y * syncObjectToken.X) / (optionsList.X - syncObjectToken.X);
		}

		/// <summary>
		/// Returns cubic Bezier data for an elliptical arc inside the box (syncObjectToken,
		/// optionsList, lockToken, timerSet), starting at wrapperToken degrees and sweeping
		/// windowToken degrees. Each segment takes 8 values: start point, two control points and
		/// end point. The end of one segment is the start of the next.
		/// </summary>
		static internal double[] GetArcBezierPoints(double syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken)
		{
			double sessionCollection;
			int nodeToken;
			// Sweeps of up to 90 degrees either way, including 0, become one segment. Longer
			// sweeps are split evenly so that no segment is larger than 90 degrees.
			if (System.Math.Abs(windowToken) <= 90)
			{
				sessionCollection = windowToken;
				nodeToken = 1;
			}
			else
			{
				// Example: a sweep of 100 gives Ceiling(1.11) = 2 segments of 50 degrees each, and
				// a sweep of -270 gives 3 segments of -90 degrees each.
				nodeToken = (int)System.Math.Ceiling(System.Math.Abs(windowToken) / 90d);
				sessionCollection = windowToken / nodeToken;
			}
			double[] previousColor = new double[nodeToken * 8];
			double valuesInstance = lockToken / 2d;
			double childMessage = timerSet / 2d;
			// This is half of one segment's angle, in radians (degrees times pi / 360).
			double nodeInstance = (double)(sessionCollection * System.Math.PI / 360d);
			// The control-point distance as a fraction of the radius, 4/3 * (1 - cos h) / sin h
			// for half-angle h, which equals 4/3 * tan(h / 2). For a 90 degree segment it is about
			// 0.5523. A zero sweep is short-circuited to 0, which avoids 0 / 0.
			double favoriteValue = nodeInstance == 0 ? 0 : (double)(System.Math.Abs(1.3333333333333333 * (1 - System.Math.Cos(nodeInstance)) / System.Math.Sin(nodeInstance)));
			// Start and end angles are recomputed from the segment index rather than accumulated,
			// so rounding does not build up across segments.
			for (int connectSubset = 0; connectSubset < nodeToken; connectSubset++)
			{
				double commandDomain = syncObjectToken + lockToken / 2d;
				double commandConnection = optionsList + timerSet / 2d;
				double closeToken = (double)((wrapperToken + connectSubset * sessionCollection) * System.Math.PI / 180);
				double optionsToken = (double)((wrapperToken + (connectSubset + 1) * sessionCollection) * System.Math.PI / 180);
				double lockInstance = (double)(System.Math.Cos(closeToken));
				double queueInstance = (double)(System.Math.Cos(optionsToken));
				double allocateObject = (double)(System.Math.Sin(closeToken));
				double showSite = (double)(System.Math.Sin(optionsToken));
				// The sign of the sweep decides which side of each tangent the control points lie
				// on. Mirroring the plus and minus signs keeps the curve on the ellipse when
				// sweeping in the negative direction. Y values subtract the sine, matching
				// RotatePoint's downward Y.
				if (sessionCollection > 0)
				{
					previousColor[8 * connectSubset + 0] = commandDomain + valuesInstance * lockInstance;
					previousColor[8 * connectSubset + 1] = commandConnection - childMessage * allocateObject;
					previousColor[8 * connectSubset + 2] = commandDomain + valuesInstance * (lockInstance - favoriteValue * allocateObject);
					previousColor[8 * connectSubset + 3] = commandConnection - childMessage * (allocateObject + favoriteValue * lockInstance);
					previousColor[8 * connectSubset + 4] = commandDomain + valuesInstance * (queueInstance + favoriteValue * showSite);
					previousColor[8 * connectSubset + 5] = commandConnection - childMessage * (showSite - favoriteValue * queueInstance);
					previousColor[8 * connectSubset + 6] = commandDomain + valuesInstance * queueInstance;
					previousColor[8 * connectSubset + 7] = commandConnection - childMessage * showSite;
				}
				else
				{
					previousColor[8 * connectSubset + 0] = commandDomain + valuesInstance * lockInstance;
					previousColor[8 * connectSubset + 1] = commandConnection - childMessage * allocateObject;
					previousColor[8 * connectSubset + 2] = commandDomain + valuesInstance * (lockInstance + favoriteValue * allocateObject);
					previousColor[8 * connectSubset + 3] = commandConnection - childMessage * (allocateObject - favoriteValue * lockInstance);
					previousColor[8 * connectSubset + 4] = commandDomain + valuesInstance * (queueInstance - favoriteValue * showSite);
					previousColor[8 * connectSubset + 5] = commandConnection - childMessage * (showSite + favoriteValue * queueInstance);
					previousColor[8 * connectSubset + 6] = commandDomain + valuesInstance * queueInstance;
					previousColor[8 * connectSubset + 7] = commandConnection - childMessage * showSite;
				}
			}

			// The array always has 8 entries per segment, in the order start x, start y, control
			// 1, control 2, end.
			return previousColor;
		}

		/// <summary>
		/// Writes a translation followed by a rotation and a Y flip for page rotations of 0, 90,
		/// 180 and 270 (or -90). optionsList and timerSet are used as X offsets, and lockToken and
		/// wrapperToken as Y offsets. Any other rotation value writes nothing.
		/// </summary>
		static internal void WritePageTransform(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, int windowToken)
		{
			// The ifs are independent, but the tested values are all different, so at most one
			// block runs.
			if (windowToken == 0)
			{
				// The text ends in a space and the operator follows the numbers with no leading
				// space. These sequences depend on WriteNumbers separating its own output.
				ContentStreamWriter.WriteText(syncObjectToken, "1 0 0 1 ");
				ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList, wrapperToken });
				ContentStreamWriter.WriteText(syncObjectToken, "cm\n");
				ContentStreamWriter.WriteText(syncObjectToken, "1 0 0 -1 0 0 cm\n");
			}
			if (windowToken == 90)
			{
				ContentStreamWriter.WriteText(syncObjectToken, "1 0 0 1 ");
				ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList, lockToken });
				ContentStreamWriter.WriteText(syncObjectToken, "cm\n");
				ContentStreamWriter.WriteText(syncObjectToken, "0 1 -1 0 0 0 cm\n");
				ContentStreamWriter.WriteText(syncObjectToken, "1 0 0 -1 0 0 cm\n");
			}
			// A 180 degree turn (-1 0 0 -1) followed by the Y flip (1 0 0 -1) multiplies to -1 0 0
			// 1. That is why this case writes a single matrix and no separate flip.
			if (windowToken == 180)
			{
				ContentStreamWriter.WriteText(syncObjectToken, "1 0 0 1 ");
				ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { timerSet, lockToken });
				ContentStreamWriter.WriteText(syncObjectToken, "cm\n");
				ContentStreamWriter.WriteText(syncObjectToken, "-1 0 0 1 0 0 cm\n");
			}
			// Both 270 and -90 describe the same quarter turn, so they share the same operators.
			if (windowToken == 270 || windowToken == -90)
			{
				ContentStreamWriter.WriteText(syncObjectToken, "1 0 0 1 ");
				ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { timerSet, wrapperToken });
				ContentStreamWriter.WriteText(syncObjectToken, "cm\n");
				ContentStreamWriter.WriteText(syncObjectToken, "0 -1 1 0 0 0 cm\n");
				ContentStreamWriter.WriteText(syncObjectToken, "1 0 0 -1 0 0 cm\n");
			}
		}

		/// <summary>
		/// Each of these setters writes its operand first and its operator last, which is the
		/// postfix order content streams require.
		/// </summary>
		static internal void SetLineWidth(Stream syncObjectToken, double optionsList)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList });
			ContentStreamWriter.WriteText(syncObjectToken, "w\n");
		}

		static internal void SetMiterLimit(Stream syncObjectToken, double optionsList)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList });
			ContentStreamWriter.WriteText(syncObjectToken, "M\n");
		}

		static internal void SetLineCap(Stream syncObjectToken, int optionsList)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList });
			ContentStreamWriter.WriteText(syncObjectToken, "J\n");
		}

		static internal void SetLineJoin(Stream syncObjectToken, int optionsList)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList });
			ContentStreamWriter.WriteText(syncObjectToken, "j\n");
		}

		/// <summary>
		/// A null dash array writes the solid-line pattern "[] 0 d". An empty but non-null array
		/// still goes through the bracketed branch with the phase that was supplied.
		/// </summary>
		static internal void SetDashPattern(Stream syncObjectToken, double[] optionsList, double lockToken)
		{
			if (optionsList == null)
			{
				ContentStreamWriter.WriteText(syncObjectToken, "[] 0 d\n");
			}
			else
			{
				ContentStreamWriter.WriteText(syncObjectToken, "[");
				ContentStreamWriter.WriteNumbers(syncObjectToken, optionsList);
				ContentStreamWriter.WriteText(syncObjectToken, "] ");
				ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { lockToken });
				ContentStreamWriter.WriteText(syncObjectToken, "d\n");
			}
		}

		static internal void ConcatMatrix(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken, double sessionCollection)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList, lockToken, timerSet, wrapperToken, windowToken, sessionCollection });
			ContentStreamWriter.WriteText(syncObjectToken, "cm\n");
		}

		/// <summary>
		/// The resource name is written exactly as given, so the caller supplies it in name syntax.
		/// </summary>
		static internal void SetGraphicsState(Stream syncObjectToken, string optionsList)
		{
			ContentStreamWriter.WriteText(syncObjectToken, optionsList);
			ContentStreamWriter.WriteText(syncObjectToken, " gs\n");
		}

		static internal void SaveGraphicsState(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "q\n");
		}

		static internal void RestoreGraphicsState(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "Q\n");
		}

		/// <summary>
		/// W sets the current path as the clip using the nonzero rule. The n that follows ends the
		/// path without painting it, so the clip applies to later drawing.
		/// </summary>
		static internal void Clip(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "W\nn\n");
		}

		/// <summary>
		/// Even-odd version of Clip.
		/// </summary>
		static internal void ClipEvenOdd(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "W*\nn\n");
		}

		static internal void SetStrokeColorSpace(Stream syncObjectToken, string optionsList)
		{
			ContentStreamWriter.WriteText(syncObjectToken, optionsList);
			ContentStreamWriter.WriteText(syncObjectToken, " CS\n");
		}

		static internal void SetFillColorSpace(Stream syncObjectToken, string optionsList)
		{
			ContentStreamWriter.WriteText(syncObjectToken, optionsList);
			ContentStreamWriter.WriteText(syncObjectToken, " cs\n");
		}

		/// <summary>
		/// The two ints are passed through unchanged to WriteNumbers together with the component
		/// array. The operator text comes from the colour space object, so the same call works for
		/// any colour space.
		/// </summary>
		static internal void SetStrokeColor(Stream syncObjectToken, PdfColorSpace optionsList, double[] lockToken, int timerSet, int wrapperToken)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, lockToken, timerSet, wrapperToken);
			ContentStreamWriter.WriteText(syncObjectToken, optionsList.StrokeOperator + "\n");
		}

		/// <summary>
		/// Components are written before the optional name, matching the SCN operand order. Either
		/// part may be null. If both are null, SCN is written with no operands.
		/// </summary>
		static internal void SetStrokeColorN(Stream syncObjectToken, PdfColorSpace optionsList, string lockToken, double[] timerSet, int wrapperToken, int windowToken)
		{
			if (timerSet != null)
			{
				ContentStreamWriter.WriteNumbers(syncObjectToken, timerSet, wrapperToken, windowToken);
			}
			if (lockToken != null)
			{
				ContentStreamWriter.WriteText(syncObjectToken, lockToken + " ");
			}
			ContentStreamWriter.WriteText(syncObjectToken, "SCN\n");
		}

		/// <summary>
		/// Fill counterpart of SetStrokeColor. The operator name comes from the colour space.
		/// </summary>
		static internal void SetFillColor(Stream syncObjectToken, PdfColorSpace optionsList, double[] lockToken, int timerSet, int wrapperToken)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, lockToken, timerSet, wrapperToken);
			ContentStreamWriter.WriteText(syncObjectToken, optionsList.FillOperator + "\n");
		}

		static internal void SetFillColorN(Stream syncObjectToken, PdfColorSpace optionsList, string lockToken, double[] timerSet, int wrapperToken, int windowToken)
		{
			if (timerSet != null)
			{
				ContentStreamWriter.WriteNumbers(syncObjectToken, timerSet, wrapperToken, windowToken);
			}
			if (lockToken != null)
			{
				ContentStreamWriter.WriteText(syncObjectToken, lockToken + " ");
			}
			ContentStreamWriter.WriteText(syncObjectToken, "scn\n");
		}

		static internal void Stroke(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "S\n");
		}

		static internal void Fill(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "f\n");
		}

		static internal void FillEvenOdd(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "f*\n");
		}

		static internal void FillStroke(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "B\n");
		}

		static internal void FillStrokeEvenOdd(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "B*\n");
		}

		/// <summary>
		/// Ends the current path without stroking or filling it.
		/// </summary>
		static internal void EndPath(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "n\n");
		}

		static internal void PaintShading(Stream syncObjectToken, string optionsList)
		{
			ContentStreamWriter.WriteText(syncObjectToken, optionsList);
			ContentStreamWriter.WriteText(syncObjectToken, " sh\n");
		}

		static internal void ClosePath(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "h\n");
		}

		/// <summary>
		/// MoveTo starts a new subpath. LineTo and the CurveTo variants extend the current one, so
		/// a MoveTo must come first in each path.
		/// </summary>
		static internal void MoveTo(Stream syncObjectToken, double optionsList, double lockToken)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList, lockToken });
			ContentStreamWriter.WriteText(syncObjectToken, "m\n");
		}

		static internal void LineTo(Stream syncObjectToken, double optionsList, double lockToken)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList, lockToken });
			ContentStreamWriter.WriteText(syncObjectToken, "l\n");
		}

		static internal void CurveTo(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken, double sessionCollection)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList, lockToken, timerSet, wrapperToken, windowToken, sessionCollection });
			ContentStreamWriter.WriteText(syncObjectToken, "c\n");
		}

		/// <summary>
		/// With v the first control point is the current point, so only the second control point
		/// and the end point are written.
		/// </summary>
		static internal void CurveToV(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList, lockToken, timerSet, wrapperToken });
			ContentStreamWriter.WriteText(syncObjectToken, "v\n");
		}

		/// <summary>
		/// With y the second control point is the end point, so only the first control point and
		/// the end point are written.
		/// </summary>
		static internal void CurveToY(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList, lockToken, timerSet, wrapperToken });
			ContentStreamWriter.WriteText(syncObjectToken, "y\n");
		}

		static internal void MoveToLineTo(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken)
		{
			MoveTo(syncObjectToken, optionsList, lockToken);
			LineTo(syncObjectToken, timerSet, wrapperToken);
		}

		/// <summary>
		/// Draws a w by h rectangle whose corner (optionsList, lockToken) is the pivot for a
		/// rotation of windowToken degrees. The pivot corner itself is not rotated. At 0 degrees
		/// the path is (x,y), (x+w,y), (x+w,y+h), (x,y+h), and then it is closed.
		/// </summary>
		static internal void Rectangle(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken)
		{
			double nodeToken, previousColor;
			RotatePoint(optionsList, lockToken, optionsList + timerSet, lockToken, windowToken, out nodeToken, out previousColor);
			double valuesInstance, childMessage;
			RotatePoint(optionsList, lockToken, optionsList + timerSet, lockToken + wrapperToken, windowToken, out valuesInstance, out childMessage);
			double nodeInstance, favoriteValue;
			RotatePoint(optionsList, lockToken, optionsList, lockToken + wrapperToken, windowToken, out nodeInstance, out favoriteValue);
			MoveTo(syncObjectToken, optionsList, lockToken);
			LineTo(syncObjectToken, nodeToken, previousColor);
			LineTo(syncObjectToken, valuesInstance, childMessage);
			LineTo(syncObjectToken, nodeInstance, favoriteValue);
			ClosePath(syncObjectToken);
		}

		/// <summary>
		/// Draws a rounded rectangle using the y operator. Each corner curve uses the sharp corner
		/// as its single control point. windowToken and sessionCollection are halved to give the
		/// corner insets along X and Y. All points are rotated by nodeToken degrees about
		/// (optionsList, lockToken).
		/// </summary>
		static internal void RoundedRectangleWithYCurves(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken, double sessionCollection, double nodeToken)
		{
			// All the unrotated points are set up before any RotatePoint call, because several
			// later ones (for example stateColumn = childMessage) copy values that the rotations
			// overwrite.
			double previousColor = optionsList, valuesInstance = lockToken;
			double childMessage = optionsList + timerSet, nodeInstance = lockToken;
			double favoriteValue = optionsList + timerSet, queueInstance = lockToken + wrapperToken;
			double allocateObject = optionsList, showSite = lockToken + wrapperToken;
			double dialogSize = previousColor + windowToken / 2, domainDestination = valuesInstance;
			double requestHeader = childMessage - windowToken / 2, responseMemory = nodeInstance;
			double stateColumn = childMessage, objectDestination = nodeInstance + sessionCollection / 2;
			double commandConnection = favoriteValue, assignValue = queueInstance - sessionCollection / 2;
			double bookmarkAssembly = favoriteValue - windowToken / 2, toolbarGroup = queueInstance;
			double findValue = allocateObject + windowToken / 2, formData = showSite;
			double preferenceHandle = allocateObject, queryDateTime = showSite - sessionCollection / 2;
			double editArray = previousColor, viewTab = lockToken + sessionCollection / 2;
			// The corner (previousColor, valuesInstance) is not rotated, because it is the pivot
			// and rotating it would return the same point.
			RotatePoint(optionsList, lockToken, childMessage, nodeInstance, nodeToken, out childMessage, out nodeInstance);
			RotatePoint(optionsList, lockToken, favoriteValue, queueInstance, nodeToken, out favoriteValue, out queueInstance);
			RotatePoint(optionsList, lockToken, allocateObject, showSite, nodeToken, out allocateObject, out showSite);
			RotatePoint(optionsList, lockToken, dialogSize, domainDestination, nodeToken, out dialogSize, out domainDestination);
			RotatePoint(optionsList, lockToken, requestHeader, responseMemory, nodeToken, out requestHeader, out responseMemory);
			RotatePoint(optionsList, lockToken, stateColumn, objectDestination, nodeToken, out stateColumn, out objectDestination);
			RotatePoint(optionsList, lockToken, commandConnection, assignValue, nodeToken, out commandConnection, out assignValue);
			RotatePoint(optionsList, lockToken, bookmarkAssembly, toolbarGroup, nodeToken, out bookmarkAssembly, out toolbarGroup);
			RotatePoint(optionsList, lockToken, findValue, formData, nodeToken, out findValue, out formData);
			RotatePoint(optionsList, lockToken, preferenceHandle, queryDateTime, nodeToken, out preferenceHandle, out queryDateTime);
			RotatePoint(optionsList, lockToken, editArray, viewTab, nodeToken, out editArray, out viewTab);
			// The path starts at the middle of the first edge, then alternates straight sides and
			// corner curves in the order: +X side, far corner, +Y side, and so on.
			MoveTo(syncObjectToken, dialogSize, domainDestination);
			LineTo(syncObjectToken, requestHeader, responseMemory);
			CurveToY(syncObjectToken, childMessage, nodeInstance, stateColumn, objectDestination);
			LineTo(syncObjectToken, commandConnection, assignValue);
			CurveToY(syncObjectToken, favoriteValue, queueInstance, bookmarkAssembly, toolbarGroup);
			LineTo(syncObjectToken, findValue, formData);
			CurveToY(syncObjectToken, allocateObject, showSite, preferenceHandle, queryDateTime);
			LineTo(syncObjectToken, editArray, viewTab);

			// The last curve ends back at the starting point (dialogSize, domainDestination),
			// which completes the outline without a ClosePath.
			CurveToY(syncObjectToken, previousColor, valuesInstance, dialogSize, domainDestination);
		}

		/// <summary>
		/// Draws a rounded rectangle with full cubic corners. Each corner uses two control points
		/// placed 0.55 of the inset from the corner along each side. That is close to the 0.5523
		/// that GetArcBezierPoints' formula gives for 90 degrees. Insets are windowToken / 2 and
		/// sessionCollection / 2, and the rotation is nodeToken degrees about (optionsList,
		/// lockToken).
		/// </summary>
		static internal void RoundedRectangle(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken, double sessionCollection, double nodeToken)
		{
			// Example: with x = 0, w = 100 and inset width 20, the half-inset is 10. The first
			// side runs from (10, y) to (90, y), and the first control point is at 90 + 0.55 * 10
			// = 95.5.
			double previousColor = 0.55, valuesInstance = windowToken / 2, childMessage = sessionCollection / 2, nodeInstance = optionsList + valuesInstance, favoriteValue = lockToken, queueInstance = optionsList + timerSet - valuesInstance, allocateObject = lockToken;
			double showSite = queueInstance + previousColor * valuesInstance, dialogSize = lockToken, domainDestination = optionsList + timerSet, requestHeader = lockToken + childMessage - previousColor * childMessage, responseMemory = optionsList + timerSet, stateColumn = lockToken + childMessage, objectDestination = optionsList + timerSet, commandConnection = lockToken + wrapperToken - childMessage, assignValue = optionsList + timerSet;
			double bookmarkAssembly = commandConnection + previousColor * childMessage, toolbarGroup = optionsList + timerSet - valuesInstance + previousColor * valuesInstance, findValue = lockToken + wrapperToken, formData = optionsList + timerSet - valuesInstance, preferenceHandle = lockToken + wrapperToken, queryDateTime = optionsList + valuesInstance, editArray = lockToken + wrapperToken;
			double viewTab = queryDateTime - previousColor * valuesInstance, modelParam = lockToken + wrapperToken, paramRecord = optionsList, valueEnumerator = lockToken + wrapperToken - childMessage + previousColor * childMessage, valuesIterator = optionsList, userValues = lockToken + wrapperToken - childMessage, arrayConfig = optionsList, array = lockToken + childMessage;
			// queueMode and userId copy the start point before any rotation, so the closing curve
			// ends exactly where the rotated path began.
			double config = optionsList, namespaceArray = lockToken + childMessage - previousColor * childMessage, configMessage = optionsList + valuesInstance - previousColor * valuesInstance, domainQueue = lockToken, queueMode = nodeInstance, userId = favoriteValue;
			// Every point is rotated only after all of them have been computed, because several
			// start values are reused in later expressions.
			RotatePoint(optionsList, lockToken, nodeInstance, favoriteValue, nodeToken, out nodeInstance, out favoriteValue);
			RotatePoint(optionsList, lockToken, queueInstance, allocateObject, nodeToken, out queueInstance, out allocateObject);
			RotatePoint(optionsList, lockToken, showSite, dialogSize, nodeToken, out showSite, out dialogSize);
			RotatePoint(optionsList, lockToken, domainDestination, requestHeader, nodeToken, out domainDestination, out requestHeader);
			RotatePoint(optionsList, lockToken, responseMemory, stateColumn, nodeToken, out responseMemory, out stateColumn);
			RotatePoint(optionsList, lockToken, objectDestination, commandConnection, nodeToken, out objectDestination, out commandConnection);
			RotatePoint(optionsList, lockToken, assignValue, bookmarkAssembly, nodeToken, out assignValue, out bookmarkAssembly);
			RotatePoint(optionsList, lockToken, toolbarGroup, findValue, nodeToken, out toolbarGroup, out findValue);
			RotatePoint(optionsList, lockToken, formData, preferenceHandle, nodeToken, out formData, out preferenceHandle);
			RotatePoint(optionsList, lockToken, queryDateTime, editArray, nodeToken, out queryDateTime, out editArray);
			RotatePoint(optionsList, lockToken, viewTab, modelParam, nodeToken, out viewTab, out modelParam);
			RotatePoint(optionsList, lockToken, paramRecord, valueEnumerator, nodeToken, out paramRecord, out valueEnumerator);
			RotatePoint(optionsList, lockToken, valuesIterator, userValues, nodeToken, out valuesIterator, out userValues);
			RotatePoint(optionsList, lockToken, arrayConfig, array, nodeToken, out arrayConfig, out array);
			RotatePoint(optionsList, lockToken, config, namespaceArray, nodeToken, out config, out namespaceArray);
			RotatePoint(optionsList, lockToken, configMessage, domainQueue, nodeToken, out configMessage, out domainQueue);
			RotatePoint(optionsList, lockToken, queueMode, userId, nodeToken, out queueMode, out userId);
			MoveTo(syncObjectToken, nodeInstance, favoriteValue);
			LineTo(syncObjectToken, queueInstance, allocateObject);
			CurveTo(syncObjectToken, showSite, dialogSize, domainDestination, requestHeader, responseMemory, stateColumn);
			LineTo(syncObjectToken, objectDestination, commandConnection);
			CurveTo(syncObjectToken, assignValue, bookmarkAssembly, toolbarGroup, findValue, formData, preferenceHandle);
			LineTo(syncObjectToken, queryDateTime, editArray);
			CurveTo(syncObjectToken, viewTab, modelParam, paramRecord, valueEnumerator, valuesIterator, userValues);
			LineTo(syncObjectToken, arrayConfig, array);
			// The fourth corner curve returns to the start point, so the outline is complete
			// without a ClosePath.
			CurveTo(syncObjectToken, config, namespaceArray, configMessage, domainQueue, queueMode, userId);
		}

		/// <summary>
		/// Expects a flat array x0, y0, x1, y1, ... with an even length of at least two. Each later
		/// pair becomes a LineTo, and the subpath is closed back to the first point.
		/// </summary>
		static internal void Polygon(Stream syncObjectToken, double[] optionsList)
		{
			MoveTo(syncObjectToken, optionsList[0], optionsList[1]);
			for (int lockToken = 2; lockToken < optionsList.Length; lockToken += 2)
			{
				LineTo(syncObjectToken, optionsList[lockToken], optionsList[lockToken + 1]);
			}
			ClosePath(syncObjectToken);
		}

		/// <summary>
		/// Each inner array becomes its own closed subpath of one path. Whether overlapping
		/// subpaths leave holes depends on the fill operator (f or f*) the caller writes afterward.
		/// </summary>
		static internal void Polygons(Stream syncObjectToken, double[][] optionsList)
		{
			for (int lockToken = 0; lockToken < optionsList.Length; lockToken++)
			{
				Polygon(syncObjectToken, optionsList[lockToken]);
			}
		}

		/// <summary>
		/// Draws an ellipse filling the box at (optionsList, lockToken) with width timerSet and
		/// height wrapperToken, as four cubic quarter curves using the 0.55 control factor. The
		/// rotation pivots on the box corner (x, y), not the ellipse centre.
		/// </summary>
		static internal void Ellipse(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken)
		{
			// The start point is the middle of the right side (x + w, y + h/2). The curves then
			// pass through (x + w/2, y + h), (x, y + h/2) and (x + w/2, y), and return to the
			// start.
			double previousColor = 0.55, valuesInstance = timerSet / 2, childMessage = wrapperToken / 2, nodeInstance = optionsList + timerSet, favoriteValue = lockToken + childMessage, queueInstance = optionsList + timerSet, allocateObject = lockToken + childMessage + previousColor * childMessage;
			double showSite = optionsList + valuesInstance + previousColor * valuesInstance, dialogSize = lockToken + wrapperToken, domainDestination = optionsList + valuesInstance, requestHeader = lockToken + wrapperToken, responseMemory = optionsList + valuesInstance - previousColor * valuesInstance, stateColumn = lockToken + wrapperToken;
			double objectDestination = optionsList, commandConnection = lockToken + childMessage + previousColor * childMessage, assignValue = optionsList, bookmarkAssembly = lockToken + childMessage, toolbarGroup = optionsList, findValue = lockToken + childMessage - previousColor * childMessage;
			double formData = optionsList + valuesInstance - previousColor * valuesInstance, preferenceHandle = lockToken, queryDateTime = optionsList + valuesInstance, editArray = lockToken, viewTab = optionsList + valuesInstance + previousColor * valuesInstance, modelParam = lockToken;
			double paramRecord = optionsList + timerSet, valueEnumerator = lockToken + childMessage - previousColor * childMessage, valuesIterator = optionsList + timerSet, userValues = lockToken + childMessage;
			// All coordinates are fixed before rotation. Each RotatePoint takes by-value inputs,
			// so rotating a pair in place is safe.
			RotatePoint(optionsList, lockToken, nodeInstance, favoriteValue, windowToken, out nodeInstance, out favoriteValue);
			RotatePoint(optionsList, lockToken, queueInstance, allocateObject, windowToken, out queueInstance, out allocateObject);
			RotatePoint(optionsList, lockToken, showSite, dialogSize, windowToken, out showSite, out dialogSize);
			RotatePoint(optionsList, lockToken, domainDestination, requestHeader, windowToken, out domainDestination, out requestHeader);
			RotatePoint(optionsList, lockToken, responseMemory, stateColumn, windowToken, out responseMemory, out stateColumn);
			RotatePoint(optionsList, lockToken, objectDestination, commandConnection, windowToken, out objectDestination, out commandConnection);
			RotatePoint(optionsList, lockToken, assignValue, bookmarkAssembly, windowToken, out assignValue, out bookmarkAssembly);
			RotatePoint(optionsList, lockToken, toolbarGroup, findValue, windowToken, out toolbarGroup, out findValue);
			RotatePoint(optionsList, lockToken, formData, preferenceHandle, windowToken, out formData, out preferenceHandle);
			RotatePoint(optionsList, lockToken, queryDateTime, editArray, windowToken, out queryDateTime, out editArray);
			RotatePoint(optionsList, lockToken, viewTab, modelParam, windowToken, out viewTab, out modelParam);
			RotatePoint(optionsList, lockToken, paramRecord, valueEnumerator, windowToken, out paramRecord, out valueEnumerator);
			RotatePoint(optionsList, lockToken, valuesIterator, userValues, windowToken, out valuesIterator, out userValues);
			// Four CurveTo calls after one MoveTo end at the start point. No ClosePath is written.
			MoveTo(syncObjectToken, nodeInstance, favoriteValue);
			CurveTo(syncObjectToken, queueInstance, allocateObject, showSite, dialogSize, domainDestination, requestHeader);
			CurveTo(syncObjectToken, responseMemory, stateColumn, objectDestination, commandConnection, assignValue, bookmarkAssembly);
			CurveTo(syncObjectToken, toolbarGroup, findValue, formData, preferenceHandle, queryDateTime, editArray);
			CurveTo(syncObjectToken, viewTab, modelParam, paramRecord, valueEnumerator, valuesIterator, userValues);
		}

		/// <summary>
		/// Writes an arc as Bezier segments, using the same splitting as GetArcBezierPoints, and rotates
		/// it nodeToken degrees about (optionsList, lockToken). Mode previousColor 0 draws an open
		/// arc, 1 starts at the centre and closes into a pie, 2 closes the arc into a chord, and 3
		/// continues the current subpath with a line to the arc's start.
		/// </summary>
		static internal void Arc(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken, double sessionCollection, double nodeToken, int previousColor)
		{
			// The same splitting as GetArcBezierPoints: sweeps up to 90 degrees in magnitude
			// become one segment, and larger ones become Ceiling(|sweep| / 90) equal segments.
			double valuesInstance; int childMessage;
			if (System.Math.Abs(sessionCollection) <= 90)
			{
				valuesInstance = sessionCollection;
				childMessage = 1;
			}
			else
			{
				childMessage = (int)System.Math.Ceiling(System.Math.Abs(sessionCollection) / 90d);
				valuesInstance = sessionCollection / childMessage;
			}
			// These are the horizontal and vertical radii. The centre is at the middle of the box
			// (optionsList, lockToken, timerSet, wrapperToken).
			double nodeInstance = timerSet / 2, favoriteValue = wrapperToken / 2;
			// The absolute value keeps the control distance positive. The sign of the sweep is
			// applied separately when the two branches below are chosen.
			double queueInstance = (double)(valuesInstance * System.Math.PI / 360), allocateObject = queueInstance == 0 ? 0 : (double)(System.Math.Abs(1.3333333333333333 * (1 - System.Math.Cos(queueInstance)) / System.Math.Sin(queueInstance)));
			bool showSite = true;
			for (int dialogSize = 0; dialogSize < childMessage; dialogSize++)
			{
				// The centre is recomputed for each segment because RotatePoint below overwrites
				// these locals in place. The pie mode needs the rotated centre.
				double domainDestination = optionsList + timerSet / 2, requestHeader = lockToken + wrapperToken / 2;
				double responseMemory = (double)((windowToken + dialogSize * valuesInstance) * System.Math.PI / 180), stateColumn = (double)((windowToken + (dialogSize + 1) * valuesInstance) * System.Math.PI / 180);
				double objectDestination = (double)(System.Math.Cos(responseMemory)), commandConnection = (double)(System.Math.Cos(stateColumn));
				double assignValue = (double)(System.Math.Sin(responseMemory)), bookmarkAssembly = (double)(System.Math.Sin(stateColumn));
				double[] findValue = null;
				if (valuesInstance > 0)
				{
					findValue = new double[] {
						domainDestination + nodeInstance * objectDestination,
						requestHeader - favoriteValue * assignValue,
						domainDestination + nodeInstance * (objectDestination - allocateObject * assignValue),
						requestHeader - favoriteValue * (assignValue + allocateObject * objectDestination),
						domainDestination + nodeInstance * (commandConnection + allocateObject * bookmarkAssembly),
						requestHeader - favoriteValue * (bookmarkAssembly - allocateObject * commandConnection),
						domainDestination + nodeInstance * commandConnection,
						requestHeader - favoriteValue * bookmarkAssembly };
				}
				else
				{
					findValue = new double[] {
						domainDestination + nodeInstance * objectDestination,
						requestHeader - favoriteValue * assignValue,
						domainDestination + nodeInstance * (objectDestination + allocateObject * assignValue),
						requestHeader - favoriteValue * (assignValue - allocateObject * objectDestination),
						domainDestination + nodeInstance * (commandConnection - allocateObject * bookmarkAssembly),
						requestHeader - favoriteValue * (bookmarkAssembly + allocateObject * commandConnection),
						domainDestination + nodeInstance * commandConnection,
						requestHeader - favoriteValue * bookmarkAssembly };
				}
				// The centre and all four points of the segment are rotated by nodeToken degrees
				// about the box corner (optionsList, lockToken), not about the centre.
				RotatePoint(optionsList, lockToken, domainDestination, requestHeader, nodeToken, out domainDestination, out requestHeader);
				RotatePoint(optionsList, lockToken, findValue[0], findValue[1], nodeToken, out findValue[0], out findValue[1]);
				RotatePoint(optionsList, lockToken, findValue[2], findValue[3], nodeToken, out findValue[2], out findValue[3]);
				RotatePoint(optionsList, lockToken, findValue[4], findValue[5], nodeToken, out findValue[4], out findValue[5]);
				RotatePoint(optionsList, lockToken, findValue[6], findValue[7], nodeToken, out findValue[6], out findValue[7]);
				// Only the first segment writes a start operator. Later segments begin at the
				// previous segment's end point, so a single CurveTo each is enough.
				if (showSite)
				{
					switch (previousColor)
					{
						case 0:
						case 2:
							MoveTo(syncObjectToken, findValue[0], findValue[1]);
							break;
						case 1:
							MoveTo(syncObjectToken, domainDestination, requestHeader);
							LineTo(syncObjectToken, findValue[0], findValue[1]);
							break;
						// Mode 3 draws a LineTo from whatever current point the caller left, so a
						// subpath must already be open. A mode other than 0 to 3 writes no start
						// operator at all.
						case 3:
							LineTo(syncObjectToken, findValue[0], findValue[1]);
							break;
					}
					showSite = false;
				}
				CurveTo(syncObjectToken, findValue[2], findValue[3], findValue[4], findValue[5], findValue[6], findValue[7]);
			}
			// Pie (1) closes back to the centre it started from, and chord (2) closes straight
			// back to the arc's start. Modes 0 and 3 leave the subpath open.
			if (previousColor == 1 || previousColor == 2)
			{
				ClosePath(syncObjectToken);
			}
		}

		static internal void MoveToCurveTo(Stream syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken, double sessionCollection, double nodeToken, double previousColor)
		{
			MoveTo(syncObjectToken, optionsList, lockToken);
			CurveTo(syncObjectToken, timerSet, wrapperToken, windowToken, sessionCollection, nodeToken, previousColor);
		}

		/// <summary>
		/// Expects a start point followed by groups of six values (control 1, control 2, end) per
		/// curve, so the length should be 2 + 6n. A length of 2 writes just the move and the close.
		/// </summary>
		static internal void ClosedBezierPath(Stream syncObjectToken, double[] optionsList)
		{
			MoveTo(syncObjectToken, optionsList[0], optionsList[1]);
			for (int lockToken = 2; lockToken < optionsList.Length; lockToken += 6)
			{
				CurveTo(syncObjectToken, optionsList[lockToken], optionsList[lockToken + 1], optionsList[lockToken + 2], optionsList[lockToken + 3], optionsList[lockToken + 4], optionsList[lockToken + 5]);
			}
			ClosePath(syncObjectToken);
		}

		/// <summary>
		/// Draws the XObject named optionsList into the box (lockToken, timerSet, wrapperToken,
		/// windowToken), rotated sessionCollection degrees and scaled by nodeToken and
		/// previousColor. valuesInstance and childMessage are compared against -1 only, but their
		/// values also multiply the Y and X scale.
		/// </summary>
		static internal void DrawXObject(Stream syncObjectToken, string optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken, double sessionCollection, double nodeToken, double previousColor, int valuesInstance, int childMessage)
		{
			// The angle is negated once, and both the rotation matrix and the default origin use
			// the negated value.
			sessionCollection = -sessionCollection;
			double nodeInstance = System.Math.Sin(System.Math.PI * sessionCollection / 180); double favoriteValue = System.Math.Cos(System.Math.PI * sessionCollection / 180);
			// The default origin is the box's (x, y + h) corner rotated with the image. At angle 0
			// it is (lockToken, timerSet + windowToken), and there the negative Y scale flips the
			// image upward into the box.
			double queueInstance = lockToken - windowToken * nodeInstance, allocateObject = timerSet + windowToken * favoriteValue;
			// When both flags are -1 the origin moves to the (x + w, y) corner, rotated by the
			// original angle. At angle 0 that is (x + w, y), with the X scale negative and the Y
			// scale positive.
			if (valuesInstance == -1 && childMessage == -1)
			{
				RotatePoint(lockToken, timerSet, lockToken + wrapperToken, timerSet, -sessionCollection, out queueInstance, out allocateObject);
			}
			else if (valuesInstance == -1)
			{
				// With only the Y flag at -1, the Y scale becomes positive, so the origin stays at
				// the box's own (x, y) corner.
				queueInstance = lockToken; allocateObject = timerSet;
			}
			else if (childMessage == -1)
			{
				// With only the X flag at -1, the origin is the opposite corner (x + w, y + h),
				// rotated, because the image then extends leftward and upward from it.
				RotatePoint(lockToken, timerSet, lockToken + wrapperToken, timerSet + windowToken, -sessionCollection, out queueInstance, out allocateObject);
			}
			// The q/Q pair keeps both cm changes local to this XObject, so later drawing is
			// unaffected.
			ContentStreamWriter.WriteText(syncObjectToken, "q\n");
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { favoriteValue, nodeInstance, -nodeInstance, favoriteValue, queueInstance, allocateObject });
			ContentStreamWriter.WriteText(syncObjectToken, "cm\n");
			// The scale is applied after the rotation-and-translation matrix, so it acts in the
			// rotated image space.
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { nodeToken * childMessage, 0, 0, -previousColor * valuesInstance, 0, 0 });
			ContentStreamWriter.WriteText(syncObjectToken, "cm\n");
			ContentStreamWriter.WriteText(syncObjectToken, optionsList + " Do\nQ\n");
		}

		/// <summary>
		/// Writes one complete text object in a fixed order: BT with matrix, render mode and
		/// character spacing, then the font, then the TJ array, then ET. Arguments are passed on in
		/// a different order from the one this method receives them in.
		/// </summary>
		static internal void TextObject(Stream syncObjectToken, byte[] optionsList, string lockToken, double timerSet, int wrapperToken, double windowToken, double sessionCollection, double nodeToken, double previousColor)
		{
			BeginText(syncObjectToken, wrapperToken, windowToken, sessionCollection, nodeToken, previousColor);
			SetFont(syncObjectToken, lockToken, timerSet);
			ShowTextArray(syncObjectToken, optionsList);
			EndText(syncObjectToken);
		}

		/// <summary>
		/// optionsList is the render mode, lockToken the character spacing, (timerSet,
		/// wrapperToken) the text origin and windowToken the angle in degrees.
		/// </summary>
		static internal void BeginText(Stream syncObjectToken, int optionsList, double lockToken, double timerSet, double wrapperToken, double windowToken)
		{
			// Negating the angle and placing -cos in the fourth matrix slot mirrors the text's Y
			// axis. At angle 0 the matrix is 1 0 0 -1 x y. At 30 degrees it is about 0.866 -0.5
			// -0.5 -0.866 x y.
			windowToken = -windowToken;
			double sessionCollection = System.Math.Sin(System.Math.PI * windowToken / 180); double nodeToken = System.Math.Cos(System.Math.PI * windowToken / 180);
			ContentStreamWriter.WriteText(syncObjectToken, "BT\n");
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { nodeToken, sessionCollection, sessionCollection, -nodeToken, timerSet, wrapperToken });
			ContentStreamWriter.WriteText(syncObjectToken, "Tm\n");
			// The render mode is written with int.ToString, unlike SetTextRenderingMode, which
			// goes through WriteIntegers.
			ContentStreamWriter.WriteText(syncObjectToken, optionsList.ToString() + " Tr\n");
			SetCharacterSpacing(syncObjectToken, lockToken);
		}

		static internal void SetTextRenderingMode(Stream syncObjectToken, int optionsList)
		{
			ContentStreamWriter.WriteIntegers(syncObjectToken, new long[] { optionsList });
			ContentStreamWriter.WriteText(syncObjectToken, "Tr\n");
		}

		/// <summary>
		/// The bytes are copied into the stream unchanged, with no escaping, between the opening
		/// byte and "] TJ". The caller must supply ready-made TJ operands.
		/// </summary>
		static internal void ShowTextArray(Stream syncObjectToken, byte[] optionsList)
		{
			syncObjectToken.WriteByte(91);
			syncObjectToken.Write(optionsList, 0, optionsList.Length);
			ContentStreamWriter.WriteText(syncObjectToken, "] TJ\n");
		}

		static internal void SetWordSpacing(Stream syncObjectToken, double optionsList)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList });
			ContentStreamWriter.WriteText(syncObjectToken, "Tw\n");
		}

		static internal void MoveTextPosition(Stream syncObjectToken, double optionsList, double lockToken)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList, lockToken });
			ContentStreamWriter.WriteText(syncObjectToken, "Td\n");
		}

		/// <summary>
		/// The font resource name is written verbatim followed by a space, so it must already be in
		/// name syntax.
		/// </summary>
		static internal void SetFont(Stream syncObjectToken, string optionsList, double lockToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, optionsList + " ");
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { lockToken });
			ContentStreamWriter.WriteText(syncObjectToken, "Tf\n");
		}

		static internal void EndText(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "ET\n");
		}

		static internal void SetCharacterSpacing(Stream syncObjectToken, double optionsList)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList });
			ContentStreamWriter.WriteText(syncObjectToken, "Tc\n");
		}

		static internal void SetHorizontalScaling(Stream syncObjectToken, double optionsList)
		{
			ContentStreamWriter.WriteNumbers(syncObjectToken, new double[] { optionsList });
			ContentStreamWriter.WriteText(syncObjectToken, "Tz\n");
		}

		/// <summary>
		/// The tag is encoded as a name. The second argument tells EncodeName whether the tag
		/// already begins with "/".
		/// </summary>
		static internal void BeginMarkedContent(Stream syncObjectToken, string optionsList)
		{
			string lockToken = PdfSyntaxHelper.EncodeName(optionsList, optionsList.StartsWith("/"));
			ContentStreamWriter.WriteText(syncObjectToken, lockToken + " BMC\n");
		}

		static internal void BeginMarkedContent(Stream syncObjectToken, string optionsList, PdfCosDictionary lockToken)
		{
			string timerSet = PdfSyntaxHelper.EncodeName(optionsList, optionsList.StartsWith("/"));
			ContentStreamWriter.WriteText(syncObjectToken, timerSet + " ");
			// The SaveContext wraps the same stream, so the dictionary's Save writes its text
			// inline between the tag and the BDC operator.
			SaveContext wrapperToken = new SaveContext(0, syncObjectToken, new PassThroughSecurityHandler(), false);
			lockToken.Save(wrapperToken, 0L);
			ContentStreamWriter.WriteText(syncObjectToken, " BDC\n");
		}

		/// <summary>
		/// The properties name is written verbatim after the fixed /OC tag, so it must already be a
		/// resource name in name syntax.
		/// </summary>
		static internal void BeginOptionalContent(Stream syncObjectToken, string optionsList)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "/OC " + optionsList + " BDC\n");
		}

		/// <summary>
		/// Ends the innermost open BMC or BDC sequence. Each Begin call must be matched by one
		/// EndMarkedContent.
		/// </summary>
		static internal void EndMarkedContent(Stream syncObjectToken)
		{
			ContentStreamWriter.WriteText(syncObjectToken, "EMC\n");
		}
	}
}
