/*
 * Converts vector path data into writes on an integer pixel surface. GroupType pulls vertices from
 * an ImageSite, collects each subpath into a BuilderStack such as ComponentStream, which splits
 * the polyline into dashes, and then passes the generated vertices back to its caller.
 * BuilderLayout decodes the integer command flags that these classes pass around. BitmapLayout
 * flattens one cubic Bézier into a point list by recursive midpoint subdivision. PackageHelper
 * steps an integer quotient and remainder to spread a range over a count. BookmarkType turns
 * spans, cell rows and whole surfaces into activeCancel.FreeDialog calls with offsets into the
 * target bitmap.
 */
using System.Collections.Generic;
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Converts row and span coordinates into a linear index into surface.Bitmap, measured from the
	/// surface's Bounds origin, and passes each write to activeCancel.FreeDialog.
	/// </summary>
	internal class BookmarkType : StubSerializer
	{
		readonly PdfIntRenderingSurface surface;

		internal BookmarkType(PdfIntRenderingSurface surface)
		{
			this.surface = surface;
		}
		/// <summary>
		/// Writes the spans of one scanline. The index is (row0Y - Bounds.Y1) * Width + (x -
		/// Bounds.X1). For example, with Bounds at (10, 20), Width 100, row 25 and span x 12, the
		/// index is 5 * 100 + 2 = 502.
		/// </summary>
		internal override void EnableMenu(ViewStack lastDepth)
		{
			int row0Y = lastDepth.AttachAspect;
			int count = lastDepth.SplitTeltanex();

			// Spans are read from index 1 through count inclusive, so parentValues[0] is not read
			// here.
			for (int i = 1; i <= count; ++i)
			{
				AspectLayout edge = lastDepth.parentValues[i];
				activeCancel.FreeDialog(surface.Bitmap, (row0Y - surface.Bounds.Y1) * surface.Width + (edge.versionCache - surface.Bounds.X1), edge.rootContainer, lastDepth.nextOptions, lastDepth.lastName, edge.containerCache);
			}
		}
		/// <summary>
		/// Single-row variant: the same bounds-relative index comes from row0X and row0Y, and the
		/// cells, covers and coverOffset are passed through unchanged.
		/// </summary>
		internal override void RebuildToolbar(int row0X, int row0Y, int rowNo, int[] cells, int cellCount, byte[] covers, int coverOffset)
		{
			activeCancel.FreeDialog(surface.Bitmap, (row0Y - surface.Bounds.Y1) * surface.Width + (row0X - surface.Bounds.X1), rowNo, cells, cellCount, covers, coverOffset);
		}
		/// <summary>
		/// Composites rows of another int surface onto this one with one FreeDialog call per row.
		/// The parameter named surface is the source and hides the field, so the destination is
		/// always written as this.surface.
		/// </summary>
		internal override void NavigateRegistry(PdfRenderingSurface surface, int surfaceMinimumX, int surfaceMinimumY, int surfaceWidth, int surfaceHeight, int destinationX, int destinationY, IMaskRenderingSurface mask, int transparencyGroupCount)
		{
			int[] srcPixels = (surface as PdfIntRenderingSurface).Bitmap;

			int st = surfaceMinimumX;
			int smw = surface.Width;

			byte[] mk;

			// With no mask, one row of surface.Width bytes set to 255 is built. Zeroing st and smw
			// makes the mask offset i * smw + st zero, so every row reuses that same array.
			if (mask == null)
			{
				transparencyGroupCount = 0;
				st = 0;
				smw = 0;
				mk = new byte[surface.Width];

				for (int i = 0; i < surface.Width; ++i)
				{
					mk[i] = 255;
				}
			}
			else
			{
				// With a mask, the mask offset for row i is i * surface.Width + surfaceMinimumX,
				// advancing one source row width per scanline.
				mk = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int i = 0; i < surfaceHeight; ++i)
			{
				// Row i is read from source row surfaceMinimumY + i and written to destination row
				// destinationY + i, each relative to its own Bounds. For example, with
				// destinationY 5, destination Y1 0, Width 200 and destinationX 3, row 2 starts at
				// 7 * 200 + 3 = 1403.
				activeCancel.FreeDialog(this.surface.Bitmap, (i + destinationY - this.surface.Bounds.Y1) * this.surface.Width + (destinationX - this.surface.Bounds.X1), surfaceWidth, srcPixels, (i + surfaceMinimumY - surface.Bounds.Y1) * surface.Width + (surfaceMinimumX - surface.Bounds.X1), mk, i * smw + st);
			}
		}
	}

	/// <summary>
	/// Pairs a mask surface with the origin and width of the region it covers, and forwards pixel
	/// and line lookups to the mask with those values. ExtractDisk and EnableMenu need mask to be
	/// set by RebuildToolbar or the five-argument constructor.
	/// </summary>
	internal class StreamOptions
	{
		private int surfaceMinimumX;
		private int surfaceMinimumY;
		private int surfaceWidth;
		private int surfaceHeight;
		internal IMaskRenderingSurface mask;

		internal StreamOptions()
		{
			surfaceMinimumX = 0;
			surfaceMinimumY = 0;
			surfaceWidth = 0;
			surfaceHeight = 0;
			mask = null;
		}

		internal StreamOptions(IMaskRenderingSurface mask, int surfaceMinimumX, int surfaceMinimumY, int surfaceWidth, int surfaceHeight)
		{
			RebuildToolbar(mask, surfaceMinimumX, surfaceMinimumY, surfaceWidth, surfaceHeight);
		}
		internal int ExtractDisk(int x, int y)
		{
			return mask.GetIndexForPixel(x, y, surfaceMinimumX, surfaceMinimumY, surfaceWidth);
		}
		internal byte[] EnableMenu(int y)
		{
			return mask.GetMaskLine(y, surfaceMinimumY);
		}
		/// <summary>
		/// Resets all five fields, so one instance can be reused for another mask or region.
		/// </summary>
		internal void RebuildToolbar(IMaskRenderingSurface mask, int surfaceMinimumX, int surfaceMinimumY, int surfaceWidth, int surfaceHeight)
		{
			this.mask = mask;
			this.surfaceMinimumX = surfaceMinimumX;
			this.surfaceMinimumY = surfaceMinimumY;
			this.surfaceWidth = surfaceWidth;
			this.surfaceHeight = surfaceHeight;
		}
	}

	/// <summary>
	/// Integer stepper that spreads end - start over count steps. rowNo is the quotient and rem the
	/// remainder. Each ++ adds rowNo to toAdd, plus one more whenever the error term mod rises
	/// above zero, so the leftover units are spread evenly.
	/// </summary>
	internal class PackageHelper
	{
		private int rowLength;
		private int rowNo;
		private int rem;
		private int mod;
		private int toAdd;

		internal PackageHelper() { }

		/// <summary>
		/// Example with start 0, end 10, count 4: rowNo 2, rem 2, mod ends at -2. The first ++
		/// gives mod 0 and toAdd 2. The second gives mod 2, which carries, so mod becomes -2 and
		/// toAdd 5. Four steps reach exactly 10.
		/// </summary>
		internal PackageHelper(int start, int end, int count)
		{
			// A count of zero or less falls back to a row length of 1 for the division and modulo.
			rowLength = count <= 0 ? 1 : count;
			rowNo = (end - start) / rowLength;
			rem = (end - start) % rowLength;
			mod = rem;
			toAdd = start;

			// A remainder of zero or less moves one quotient unit into the remainder. For example,
			// a span of 8 over 4 becomes rowNo 1 and rem 4, and every step still adds 2 through
			// the carry.
			if (mod <= 0)
			{
				mod += count;
				rem += count;
				rowNo--;
			}

			mod -= count;
		}

		/// <summary>
		/// Same set-up for a range starting at zero, except mod is not lowered by count, so the
		/// first ++ starts from mod = rem.
		/// </summary>
		internal PackageHelper(int end, int count)
		{
			rowLength = count > 0 ? count : 1;
			rowNo = end / rowLength;
			rem = end % rowLength;
			mod = rem;
			toAdd = 0;

			if (mod <= 0)
			{
				mod += count;
				rem += count;
				rowNo--;
			}
		}

		internal int ExtractDisk { get { return rowNo; } }
		internal int EnableMenu { get { return rem; } }
		internal int RebuildToolbar { get { return mod; } }
		internal int NavigateRegistry { get { return toAdd; } }

		public static PackageHelper operator ++(PackageHelper packageHelper)
		{
			packageHelper.mod += packageHelper.rem;
			packageHelper.toAdd += packageHelper.rowNo;

			if (packageHelper.mod > 0)
			{
				packageHelper.mod -= packageHelper.rowLength;
				packageHelper.toAdd++;
			}

			return packageHelper;
		}
		/// <summary>
		/// Steps backwards: when the error term is at most rem, it borrows one rowLength and one
		/// unit of the value, then removes rem and rowNo.
		/// </summary>
		public static PackageHelper operator --(PackageHelper packageHelper)
		{
			if (packageHelper.mod <= packageHelper.rem)
			{
				packageHelper.mod += packageHelper.rowLength;
				packageHelper.toAdd--;
			}

			packageHelper.mod -= packageHelper.rem;
			packageHelper.toAdd -= packageHelper.rowNo;

			return packageHelper;

		}
		/// <summary>
		/// Shifts only the error term, down here and up in ExtractMethod, by one row length; the
		/// value is unchanged.
		/// </summary>
		internal void AttachDatabase()
		{
			mod -= rowLength;
		}
		internal void ExtractMethod()
		{
			mod += rowLength;
		}
	}

	/// <summary>
	/// Flattens one cubic Bézier into EditorStack points from pointsQueue and lets callers read
	/// them back in order through the positionEditor cursor.
	/// </summary>
	internal class BitmapLayout
	{
		/// <summary>
		/// A cross product at or below this magnitude means that control point lies on the chord.
		/// </summary>
		private const double epsilonForZero = 1e-30f;
		private double tolerance;
		private double convergenceSnap;
		private int positionEditor;
		private List<EditorStack> points;
		private QueueQueue pointsQueue;

		/// <summary>
		/// Only allocates the point list. RebuildToolbar sets pointsQueue and fills the points, and
		/// must run before ExtractMethod.
		/// </summary>
		internal BitmapLayout(
			double startX,
			double startY,
			double control1X,
			double control1Y,
			double control2X,
			double control2Y,
			double endX,
			double endY,
			double transform,
			QueueQueue pointsQueue)
		{

			points = new List<EditorStack>();
		}

		internal void EnableMenu()
		{
			points.Clear();
			positionEditor = 0;
		}
		/// <summary>
		/// Coordinates are multiplied by transform before subdividing, so the fixed tolerance 0.25
		/// and convergenceSnap 4 apply in scaled units and a larger transform gives more points.
		/// The stored points are then divided back in place, except when transform is 0.
		/// </summary>
		internal void RebuildToolbar(
			double startX,
			double startY,
			double control1X,
			double control1Y,
			double control2X,
			double control2Y,
			double endX,
			double endY,
			double transform,
			QueueQueue pointsQueue
		)
		{
			this.pointsQueue = pointsQueue;
			points.Clear();

			this.tolerance = 0.25;
			this.convergenceSnap = 4;

			ExtractMethod(
				startX * transform, startY * transform,
				control1X * transform, control1Y * transform,
				control2X * transform, control2Y * transform,
				endX * transform, endY * transform
			);

			if (transform != 0)
			{
				var k = 0;

				while (k < points.Count)
				{
					points[k].versionCache = points[k].versionCache / transform;
					points[k].rootContainer = points[k].rootContainer / transform;
					k++;
				}
			}

			positionEditor = 0;
		}
		internal void NavigateRegistry()
		{
			positionEditor = 0;
		}
		/// <summary>
		/// Returns 0 once every point is read, 1 for the first point and 2 for each later point,
		/// matching the IsFlat, IsMove and IsLine codes in BuilderLayout.
		/// </summary>
		internal int RemoveStream(ref double x, ref double y)
		{
			if (positionEditor >= points.Count)
			{
				return 0;
			}

			EditorStack p = points[positionEditor++];

			x = p.versionCache;
			y = p.rootContainer;

			return positionEditor == 1 ? 1 : 2;
		}
		/// <summary>
		/// Same as RemoveStream, and also returns the point's containerCache as flag.
		/// </summary>
		internal int SplitTextFile(ref double x, ref double y, ref int flag)
		{
			if (positionEditor >= points.Count)
			{
				return 0;
			}

			EditorStack p = points[positionEditor++];

			x = p.versionCache;
			y = p.rootContainer;
			flag = p.containerCache;

			return positionEditor == 1 ? 1 : 2;
		}
		internal int AttachDatabase()
		{
			return points.Count;
		}
		/// <summary>
		/// The list starts with the start point, then holds the subdivision points in curve order,
		/// then the end point.
		/// </summary>
		internal void ExtractMethod(
			double startX,
			double startY,
			double control1X,
			double control1Y,
			double control2X,
			double control2Y,
			double endX,
			double endY
		)
		{

			points.Add(pointsQueue.NavigateMenuItem(startX, startY, 0));
			OpenTreeNode(startX, startY, control1X, control1Y, control2X, control2Y, endX, endY, 0);
			points.Add(pointsQueue.NavigateMenuItem(endX, endY, 0));
		}
		/// <summary>
		/// De Casteljau split at t = 0.5: m1 to m3 are midpoints of the control polygon, m4 and m5
		/// are midpoints of those, and m6 is the curve point at t = 0.5. Past level 12 a call adds
		/// nothing, so at most 4096 interior points are emitted.
		/// </summary>
		internal void OpenTreeNode(
			double startX,
			double startY,
			double control1X,
			double control1Y,
			double control2X,
			double control2Y,
			double endX,
			double endY,
			int level
		)
		{

			if (level > 12)
			{
				return;
			}

			double m1x = (startX + control1X) * 0.5;
			double m1y = (startY + control1Y) * 0.5;
			double m2x = (control1X + control2X) * 0.5;
			double m2y = (control1Y + control2Y) * 0.5;
			double m3x = (control2X + endX) * 0.5;
			double m3y = (control2Y + endY) * 0.5;
			double m4x = (m1x + m2x) * 0.5;
			double m4y = (m1y + m2y) * 0.5;
			double m5x = (m2x + m3x) * 0.5;
			double m5y = (m2y + m3y) * 0.5;
			double m6x = (m4x + m5x) * 0.5;
			double m6y = (m4y + m5y) * 0.5;

			double dx = (endX - startX);
			double dy = (endY - startY);
			// d1 and d2 are each control point's distance from the chord multiplied by the chord
			// length, taken from a cross product with the end point.
			double d1 = Math.Abs((control1X - endX) * dy - (control1Y - endY) * dx);
			double d2 = Math.Abs((control2X - endX) * dy - (control2Y - endY) * dx);

			// Bit 2 is set when control1 is off the chord and bit 1 when control2 is. When start
			// equals end, dx and dy are 0, so d1 and d2 are 0 and case 0 is chosen.
			switch ((d1 > epsilonForZero ? 2 : 0) | (d2 > epsilonForZero ? 1 : 0))
			{
				case 0:
					// Both controls lie on the chord, so flatness is judged by the summed second
					// differences of the control polygon, and m6 is emitted once they are at most
					// 4.
					if (Math.Abs(startX + control2X - control1X - control1X) + Math.Abs(startY + control2Y - control1Y - control1Y) +
						Math.Abs(control1X + endX - control2X - control2X) + Math.Abs(control1Y + endY - control2Y - control2Y) <= convergenceSnap)
					{
						points.Add(pointsQueue.NavigateMenuItem(m6x, m6y, 128));
						return;
					}
					break;
				case 1:
					// d² ≤ 0.25 · chord² means the deviation is at most 0.5 units. For example,
					// chord (0,0)-(10,0) with a control at (3, 0.4) gives d 4, and 16 ≤ 25 counts
					// as flat. m2, the midpoint of the two controls, is then emitted.
					if (d2 * d2 <= tolerance * (dx * dx + dy * dy))
					{
						points.Add(pointsQueue.NavigateMenuItem(m2x, m2y, 128));
						return;
					}
					break;
				case 2:
					if (d1 * d1 <= tolerance * (dx * dx + dy * dy))
					{
						points.Add(pointsQueue.NavigateMenuItem(m2x, m2y, 128));
						return;
					}
					break;
				case 3:
					if ((d1 + d2) * (d1 + d2) <= tolerance * (dx * dx + dy * dy))
					{
						points.Add(pointsQueue.NavigateMenuItem(m2x, m2y, 128));
						return;
					}
					break;
			}

			// The left half is processed first so the points stay in curve order.
			OpenTreeNode(startX, startY, m1x, m1y, m4x, m4y, m6x, m6y, level + 1);
			OpenTreeNode(m6x, m6y, m5x, m5y, m3x, m3y, endX, endY, level + 1);
		}
	}

	/// <summary>
	/// Dash generator: collects one subpath into results, then walks it and emits the ends of the
	/// dash and gap intervals from the pattern lengths stored in points.
	/// </summary>
	internal class ComponentStream : BuilderStack
	{
		/// <summary>
		/// Holds up to 16 dash and gap pairs; SearchConnection ignores further pairs.
		/// </summary>
		const int MaxBz = 32;
		double[] points;
		double max;
		uint count;

		double total;
		double point;

		double min;

		uint arc;
		double angle;

		TemplateService p0;
		TemplateService p1;

		ConditionSet results;
		int isMinmax;
		DashState state;
		int id;

		internal ComponentStream()
		{
			points = new double[MaxBz];
			results = new ConditionSet();
			state = DashState.Collecting;
			point = 0;
		}

		internal void AttachPartition()
		{
			max = 0;
			count = 0;
			min = 0;
			arc = 0;
		}

		internal void SearchConnection(double x, double y)
		{
			if (count < MaxBz)
			{
				max += x + y;
				points[(int)count++] = x;
				points[(int)count++] = y;
			}
		}
		internal void BatchBuildTreeNode(double d)
		{
			total = d;
			IncreaseDeployment(Math.Abs(d));
		}
		/// <summary>
		/// Moves arc and min forward through the pattern by d, wrapping to element 0. For example,
		/// with pattern 5, 3 and d 7, the 5-long dash is skipped and min becomes 2 inside the gap.
		/// </summary>
		internal void IncreaseDeployment(double d)
		{
			arc = 0;
			min = 0;
			while (d > 0)
			{
				if (d > points[(int)arc])
				{
					d -= points[(int)arc];
					arc++;
					min = 0;

					if (arc >= count)
					{
						arc = 0;
					}
				}
				else
				{
					min = d;
					d = 0;
				}
			}
		}
		internal override void SplitXmlFile()
		{
			state = DashState.Collecting;
			results.versionCache.Clear();
			isMinmax = 0;
		}
		/// <summary>
		/// A move vertex goes to results.NavigateMenuItem and any other vertex command to OpenNode.
		/// An end flag stores its CoordClose bit, 64 or 0, in isMinmax to mark the path as closed.
		/// </summary>
		internal override void TestOptions(double x, double y, int flag)
		{
			state = DashState.Collecting;
			if (BuilderLayout.SearchView(flag))
			{
				results.NavigateMenuItem(new TemplateService(x, y));
			}
			else if (BuilderLayout.OpenTreeNode(flag))
			{
				results.OpenNode(new TemplateService(x, y));
			}
			else
			{
				isMinmax = BuilderLayout.TestOptions(flag);
			}
		}
		/// <summary>
		/// Finalizes only while still collecting; point is 0 from the constructor, so SearchAction
		/// leaves the path untouched here.
		/// </summary>
		internal override void DisconnectNetwork(int reverse)
		{
			if (state == DashState.Collecting)
			{
				results.OrderMenuItem(isMinmax != 0);
				SearchAction(results, point, isMinmax);
			}
			state = DashState.Ready;
			id = 0;
		}
		/// <summary>
		/// Shortens the path end by angle. Trailing segments that fit inside it are dropped, then
		/// the last vertex is pulled back by the leftover. For example, a last segment of length 10
		/// with 4 left gives ratio 0.6. Fewer than two vertices clears the path.
		/// </summary>
		internal void SearchAction(ConditionSet results, double angle, int isMinmax = 0)
		{
			if (angle > 0)
			{
				if (results.versionCache.Count > 1)
				{
					var i = results.versionCache.Count - 2;
					for (; i > 0; i--)
					{
						var s = results.versionCache[i].cancelEnabled;
						if (s > angle)
						{
							break;
						}

						results.versionCache.RemoveAt(results.versionCache.Count - 1);
						angle -= s;
					}

					if (results.versionCache.Count < 2)
					{
						results.versionCache.Clear();
						return;
					}

					var n = results.versionCache.Count - 1;
					var p0 = results.versionCache[n - 1];
					var p1 = results.versionCache[n];

					var ratio = (p0.cancelEnabled - angle) / p0.cancelEnabled;

					var x = p0.rootContainer + (p1.rootContainer - p0.rootContainer) * ratio;
					var y = p0.containerCache + (p1.containerCache - p0.containerCache) * ratio;

					p1.rootContainer = x;
					p1.containerCache = y;

					if (p0.EnableMenu(p1) == false)
					{
						results.versionCache.RemoveAt(results.versionCache.Count - 1);
					}

					results.OrderMenuItem(isMinmax != 0);
				}
			}
		}
		/// <summary>
		/// Yields one vertex per call: 1 is a move into a gap, 2 is a line along a dash, and 0
		/// means the path is finished or too short.
		/// </summary>
		internal override int DisposeIcon(ref double x, ref double y)
		{
			var result = 1;

			while (!BuilderLayout.SortContext(result))
			{
				switch (state)
				{
					case DashState.Collecting:
					case DashState.Ready:
					{
						if (state == DashState.Collecting)
						{
							DisconnectNetwork(0);
						}

						// Needs at least one dash and gap pair and two vertices; otherwise result
						// 0 leaves the loop and 0 is returned.
						if (count < 2 || results.versionCache.Count < 2)
						{
							result = 0;
							break;
						}

						state = 
							DashState.Dashing;
						id = 1;

						p0 = results.versionCache[0];
						p1 = results.versionCache[1];
						angle = p0.cancelEnabled;
						x = p0.rootContainer;
						y = p0.containerCache;

						// A non-negative offset restarts the pattern from that offset for this
						// subpath.
						if (total >= 0)
						{
							IncreaseDeployment(total);
						}
							
						return 1;
					}
					case DashState.Dashing:
					{
						// cancelEnabled is used as the length from a vertex to the next one.
						// dashRemaining is what is left of the current pattern element, and odd
						// elements are gaps.
						var dashRemaining = points[(int)arc] - min;
						var flag = (arc & 1) != 0 ? 1 : 2;

						// The pattern boundary falls inside the segment, so a point is emitted
						// that far back from p1. For example, on a segment from (0,0) to (10,0)
						// with element 4, x = 10 - 10 * 6 / 10 = 4.
						if (angle > dashRemaining)
						{
							angle -= dashRemaining;
							arc++;

							if (arc >= count)
							{
								arc = 0;
							}

							min = 0;
							x = p1.rootContainer - (p1.rootContainer - p0.rootContainer) * angle / p0.cancelEnabled;
							y = p1.containerCache - (p1.containerCache - p0.containerCache) * angle / p0.cancelEnabled;
						}
						else
						{
							min += angle;
							x = p1.rootContainer;
							y = p1.containerCache;
							id++;
							p0 = p1;
							angle = p0.cancelEnabled;
							// A closed path lets id reach Count, so p1 wraps to vertex 0 for the
							// closing segment; an open path stops at the last vertex.
							if (isMinmax != 0)
							{
								if (id > results.versionCache.Count)
								{
									state = DashState.Done;
								}
								else
								{
									p1 = results.versionCache[
										id >= results.versionCache.Count ? 0 : id];
								}
							}
							else
							{
								if (id >= results.versionCache.Count)
								{
									state = DashState.Done;
								}
								else
								{
									p1 = results.versionCache[id];
								}
							}
						}

						return flag;
					}
					case DashState.Done:
					{
						result = 0;
						break;
					}
				}
			}

			return 0;
		}

		enum DashState
		{
			Collecting,
			Ready,
			Dashing,
			Done
		}
	}

	internal class ConditionInvoker
	{
		internal void FreeDialog()
		{ }

		internal void OpenNode(double x, double y, int stroke)
		{ }

		void NavigateMenuItem() { }
		void OrderMenuItem(int stroke) { }

		/// <summary>
		/// Returns 0, the IsFlat code that BuilderLayout.SortContext reads as end of data.
		/// </summary>
		internal int QuoteSolution(ref double x, ref double y)
		{
			return 0;
		}
	}

	/// <summary>
	/// Reads vertices from vectorsource, feeds each subpath into rasterizer, and relays what
	/// rasterizer generates. The move that starts the next subpath is held in x, y and flags.
	/// OpenTreeNode must be called before AttachDatabase.
	/// </summary>
	internal class GroupType : ImageSite
	{
		ImageSite vectorsource;
		BuilderStack rasterizer;

		GeneratorState state;
		int flags;

		double x;
		double y;

		internal GroupType() { }
		internal void OpenTreeNode(ImageSite vectorsource, BuilderStack rasterizer)
		{
			this.vectorsource = vectorsource;
			this.rasterizer = rasterizer;
		}
		/// <summary>
		/// Rewinds the source to path n and restarts the state machine.
		/// </summary>
		internal override void AttachDatabase(int n)
		{
			vectorsource.AttachDatabase(n);
			state = GeneratorState.Start;
		}
		internal override int ExtractMethod(ref double curX, ref double curY)
		{
			int result = 0;
			bool run = false;
			while (!run)
			{
				switch (state)
				{
					case GeneratorState.Start:
						{
							flags = vectorsource.ExtractMethod(ref x, ref y);
							state = GeneratorState.Accumulate;
							break;
						}
					case GeneratorState.Accumulate:
						{
							// A buffered end command means no subpaths remain.
							if (BuilderLayout.SortContext(flags))
							{
								return 0;
							}

							rasterizer.SplitXmlFile();
							rasterizer.TestOptions(x, y, 1);

							// Vertex commands are added until the next move, which is buffered and
							// ends the subpath. End of data sets flags to 0, and an end-poly flag
							// is passed on so the close bit is recorded.
							while (true)
							{
								result = vectorsource.ExtractMethod(ref curX, ref curY);

								if (BuilderLayout.OpenTreeNode(result))
								{
									flags = result;

									if (BuilderLayout.SearchView(result))
									{
										x = curX;
										y = curY;

										break;
									}
									else
									{
										rasterizer.TestOptions(curX, curY, result);
									}
								}
								else if (BuilderLayout.SortContext(result))
								{
									flags = 0;
									break;
								}
								else if (BuilderLayout.EditFunction(result))
								{
									rasterizer.TestOptions(curX, curY, result);
									break;
								}
							}

							rasterizer.DisconnectNetwork(0);
							state = GeneratorState.Generate;
							break;
						}
					case GeneratorState.Generate:
						{
							result = rasterizer.DisposeIcon(ref curX, ref curY);

							// A 0 from rasterizer ends only this subpath; the loop goes on to
							// collect the next one, so callers never receive a 0 between subpaths.
							if (BuilderLayout.SortContext(result))
							{
								state = GeneratorState.Accumulate;
							}
							else
							{
								run = true;
							}
							break;
						}
				}
			}

			return result;
		}

		enum GeneratorState
		{
			Start, 
			Accumulate, 
			Generate
		}
	}
	/// <summary>
	/// Each predicate first clears CoordNormal (128), so points tagged 128 during subdivision read
	/// like plain ones. The low four bits hold the command: 0 end, 1 move, 2 line, 3 and 4 curves,
	/// 15 end-poly.
	/// </summary>
	internal class BuilderLayout
	{
		internal const int IsFlat = 0;
		internal const int IsMove = 1;
		internal const int IsLine = 2;
		internal const int IsCurve = 3;
		internal const int IsCurveSmooth = 4;

		/// <summary>
		/// EndClosed and EndOpen are both 15, so OpenTreeNode's upper bound and EditFunction's mask
		/// use the same bits.
		/// </summary>
		internal const int EndClosed = 15;
		internal const int EndOpen = 15;
		internal const int EndFlat = 0;
		internal const int EndNormal = 16;
		internal const int CoordOpen = 32;
		internal const int CoordClose = 64;
		internal const int CoordNormal = 128;
		internal const int CoordMask = 240;

		/// <summary>
		/// True for codes 1 to 14: move, line and curves.
		/// </summary>
		internal static bool OpenTreeNode(int flag)
		{
			flag &= ~CoordNormal;
			return flag >= IsMove && flag < EndClosed;
		}

		internal static bool OpenReference(int flag)
		{
			flag &= ~CoordNormal;
			return flag >= IsLine && flag < EndClosed;
		}

		internal static bool SortContext(int flag)
		{
			flag &= ~CoordNormal;
			return flag == IsFlat;
		}

		internal static bool SearchView(int flag)
		{
			flag &= ~CoordNormal;
			return flag == IsMove;
		}

		internal static bool AttachAspect(int flag)
		{
			flag &= ~CoordNormal;
			return flag == IsLine;
		}

		internal static bool SplitTeltanex(int flag)
		{
			flag &= ~CoordNormal;
			return flag == IsCurve || flag == IsCurveSmooth;
		}

		internal static bool PrintCommand(int flag)
		{
			flag &= ~CoordNormal;
			return flag == IsCurve;
		}

		internal static bool SortCommand(int flag)
		{
			flag &= ~CoordNormal;
			return flag == IsCurveSmooth;
		}

		/// <summary>
		/// True when all four low bits are set; for example, 15 | 64 = 79 passes.
		/// </summary>
		internal static bool EditFunction(int flag)
		{
			flag &= ~CoordNormal;
			return (flag & EndOpen) == EndOpen;
		}
		/// <summary>
		/// After ignoring bits 16 and 32, the flag must be exactly 79, an end-poly with CoordClose.
		/// </summary>
		internal static bool RegisterTreeNode(int flag)
		{
			flag &= ~CoordNormal;
			return (flag & ~(EndNormal | CoordOpen)) == (EndClosed + CoordClose);
		}

		/// <summary>
		/// True for end, move or end-poly, the commands that bound a subpath.
		/// </summary>
		internal static bool NavigateDrive(int flag)
		{
			flag &= ~CoordNormal;
			return SortContext(flag) || SearchView(flag) || EditFunction(flag);
		}

		internal static bool FreeConfig(int flag)
		{
			flag &= ~CoordNormal;
			return (flag & CoordOpen) != 0;
		}
		internal static bool AllocateDevice(int flag)
		{
			flag &= ~CoordNormal;
			return (flag & EndNormal) != 0;
		}

		internal static bool DisableOptions(int flag)
		{
			flag &= ~CoordNormal;
			return (flag & (EndNormal | CoordOpen)) != 0;
		}

		internal static bool SplitXmlFile(int flag)
		{
			flag &= ~CoordNormal;
			return (flag & CoordClose) != 0;
		}

		internal static int TestOptions(int flag)
		{
			flag &= ~CoordNormal;
			return flag & CoordClose;
		}

		internal static int DisconnectNetwork(int flag)
		{
			flag &= ~CoordNormal;
			return flag & ~(EndNormal | CoordOpen);
		}
		internal static int DisposeIcon(int flag)
		{
			flag &= ~CoordNormal;
			return flag & (EndNormal | CoordOpen);
		}
		/// <summary>
		/// For example, flag 95 (15 | 16 | 64) with move 32 loses bit 16 and gains 32, giving 111.
		/// </summary>
		internal static int AttachPartition(int flag, int move)
		{
			flag = flag & ~CoordNormal;
			return DisconnectNetwork(flag) | move;
		}
	}
}
