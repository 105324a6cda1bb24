/*
 * Collects path vertices in the list cache and replays them through a cursor. DisablePath and
 * RegisterProject walk a GraphicPath's operator codes, read the matching number of coordinates,
 * and append vertices; DisablePath first maps each point through a matrix. Curve operators are
 * expanded by running a ServerHelper and copying every vertex it yields. RebuildView then returns
 * the stored vertices in order, NavigatePlugin moves its cursor, and START is returned once the
 * list is exhausted. The last two vertices can also be read back directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	class DatabaseAttribute : OptionsStack
	{
		/// <summary>
		/// Builds each stored PaneLoader from a coordinate pair and a command, inside
		/// TestDirectory.
		/// </summary>
		private FunctionSerializer functionSerializer;
		/// <summary>
		/// Passed to every ServerHelper created for curves; LoadProject replaces it when it clears
		/// the list.
		/// </summary>
		private double totalLength;
		internal List<PaneLoader> cache;

		/// <summary>
		/// Read position for RebuildView; set by NavigatePlugin and advanced by one on each
		/// RebuildView call that returns a vertex.
		/// </summary>
		private int currentVertex;

		internal DatabaseAttribute(double totalLength, FunctionSerializer functionSerializer)
			: base()
		{
			this.cache = new List<PaneLoader>();
			this.totalLength = totalLength;
			this.functionSerializer = functionSerializer;
		}

		/// <summary>
		/// Copies the vertex coordinates into x and y and returns its command bits.
		/// </summary>
		private int GetVertex(int index, ref double x, ref double y)
		{
			x = this.cache[index].x;
			y = this.cache[index].y;
			return this.cache[index].i;
		}

		private int ViewAssembly(int index)
		{
			return this.cache[index].i;
		}

		/// <summary>
		/// Returns only the RESETSTART bit of the vertex's command, so the result is 0 or 128.
		/// </summary>
		private int HideDomain(int index)
		{
			return (this.cache[index].i & NetworkInvoker.PATH_FLAGS_RESETSTART);
		}

		/// <summary>
		/// Empties the vertex list and stores the length used by curves created afterwards.
		/// </summary>
		internal void LoadProject(double totalLength)
		{

			this.cache.Clear();
			this.totalLength = totalLength;
		}

		internal override int RebuildView(ref double x, ref double y)
		{

			// Reaching the end reports START instead of failing, so callers loop until they see
			// START.
			if (this.currentVertex >= cache.Count)
			{
				return NetworkInvoker.START;
			}

			return GetVertex(this.currentVertex++, ref x, ref y);
		}

		/// <summary>
		/// Reads the second-to-last vertex; with fewer than two vertices it returns START and
		/// leaves x and y as passed.
		/// </summary>
		internal int SaveMenu(ref double x, ref double y)
		{

			if (this.cache.Count > 1)
			{
				return GetVertex(this.cache.Count - 2, ref x, ref y);
			}

			else
				return NetworkInvoker.START;
		}

		internal int UnregisterPane(ref double x, ref double y)
		{

			if (cache.Count > 0)
			{
				return GetVertex(this.cache.Count - 1, ref x, ref y);
			}

			else
				return NetworkInvoker.START;
		}

		/// <summary>
		/// Every vertex is appended here, built by functionSerializer from the coordinates and the
		/// full command, flags included.
		/// </summary>
		internal void TestDirectory(double x, double y, int cmd)
		{

			cache.Add(functionSerializer.RemoveNode(x, y, cmd));
		}

		internal void EditOutline(double x, double y)
		{
			TestDirectory(x, y, NetworkInvoker.JOIN);
		}

		internal void RebuildOutline(double x, double y)
		{
			TestDirectory(x, y, NetworkInvoker.CLOSE);
		}

		internal override void NavigatePlugin(int index)
		{
			currentVertex = index;
		}

        /// <summary>
        /// Pulls vertices from the curve helper until it returns START (the RESETSTART bit is
        /// ignored) and appends each one with the helper's flags ORed in. When connect is true and
        /// vertices already exist, a JOIN from the helper is stored as CLOSE, the same code
        /// operator 1 points get.
        /// </summary>
        private void SortOutline(ServerHelper cu, int strokeWidth = 0, bool connect = true)
        {
            double x = 0;
            double y = 0;
            int cmd;
            int flags = 0;

            // Has to run before the first RebuildView call on the helper.
            cu.TestServer();

            while (!NetworkInvoker.SaveMenu(cmd = cu.RebuildView(ref x, ref y, ref flags)))
            {
                if (NetworkInvoker.UnregisterPane(cmd) && connect)
                {
                    if (cache.Count > 0)
                    {
                        cmd = NetworkInvoker.CLOSE | flags;
                    }
                }

                TestDirectory(x, y, cmd | flags);
            }
        }

        /// <summary>
        /// Appends an end marker at (0, 0) with COMMAND_END | PATH_FLAGS_CLOSE = 79 when the last
        /// vertex has a command in 1..14. The value 79 fails that test itself, so a second call
        /// straight after adds nothing, and an empty list adds nothing.
        /// </summary>
        internal void DetachPage()
        {
            if (cache.Count > 0) {
                if (NetworkInvoker.HideDomain(ViewAssembly(cache.Count - 1))) {
                    TestDirectory(0, 0, NetworkInvoker.COMMAND_END | NetworkInvoker.PATH_FLAGS_CLOSE);
                }
            }
        }

		/// <summary>
		/// Each point is passed through matrix before use. Operators 0 and 1 take two numbers, 2
		/// takes six, 3 and 4 take four, and 5 takes none; other values are skipped without
		/// consuming points. startX and startY hold the current point after transformation, so
		/// curves start from it as is.
		/// </summary>
		internal void DisablePath(GraphicPath path, PdfMatrix matrix, bool closeContour, FileType filler)
		{
			double x1, y1, x2, y2, x3, y3, startX = 0, startY = 0;

			int index = path.PointsStart;
			int opIndex = path.OperatorsStart;

			while (opIndex < (path.OperatorsStart + path.OperatorsCount))
			{

				switch (path.Operators[opIndex])
				{

					// Operator 0 stores the point with command JOIN and makes it the current
					// point.
					case 0:

						startX = path.Points[index++];
						startY = path.Points[index++];
						matrix.TransformPoint(ref startX, ref startY);


						EditOutline(startX, startY);
						break;

					// Operator 1 stores the point with command CLOSE and makes it the current
					// point.
					case 1:

						startX = path.Points[index++];
						startY = path.Points[index++];
						matrix.TransformPoint(ref startX, ref startY);


						RebuildOutline(startX, startY);
						break;

					case 2:

						x1 = path.Points[index++];
						y1 = path.Points[index++];
						x2 = path.Points[index++];
						y2 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];

						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);

						// The current point is the first of four control points, followed by the
						// three read here.
						ServerHelper cu = new ServerHelper(startX, startY, x1, y1, x2, y2, x3, y3, totalLength, filler);

						SortOutline(cu, 0, true);

						startX = x3;
						startY = y3;

						break;

					case 3:

						x2 = path.Points[index++];
						y2 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];

						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);

						// Only two points are read; the current point is passed as both the first
						// and the second control point.
						ServerHelper cu1 = new ServerHelper(startX, startY, startX, startY, x2, y2, x3, y3, totalLength, filler);

						SortOutline(cu1, 0, true);

						startX = x3;
						startY = y3;
						break;

					case 4:

						x1 = path.Points[index++];
						y1 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];

						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x3, ref y3);

						// Only two points are read; the end point is passed as both the third and
						// the fourth control point.
						ServerHelper cu2 = new ServerHelper(startX, startY, x1, y1, x3, y3, x3, y3, totalLength, filler);

						SortOutline(cu2, 0, true);

						startX = x3;
						startY = y3;
						break;

					// Operator 5 ends the contour through DetachPage.
					case 5:
						DetachPage();
						break;
				}

				opIndex++;
			}

			// When the path already ended with operator 5, this adds no second marker, because
			// DetachPage finds its own marker last.
			if (closeContour)
			{
				DetachPage();
			}
		}

		/// <summary>
		/// Same operator walk as DisablePath, but coordinates are used as stored, without a
		/// transform.
		/// </summary>
		internal void RegisterProject(GraphicPath path, bool closeContour, FileType clipBox2DFiller)
		{
			double x1, y1, x2, y2, x3, y3, startX = 0, startY = 0;
		
			int index = path.PointsStart;
			int opIndex = path.OperatorsStart;

			while (opIndex < (path.OperatorsStart + path.OperatorsCount))
			{
				switch (path.Operators[opIndex])
				{

					case 0:
                        startX = path.Points[index++];
                        startY = path.Points[index++];

						EditOutline(startX, startY);
						break;

					case 1:

						startX = path.Points[index++];
						startY = path.Points[index++];
						RebuildOutline(startX, startY);
						break;

					case 2:

						x1 = path.Points[index++];
						y1 = path.Points[index++];
						x2 = path.Points[index++];
						y2 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];
						ServerHelper cu = new ServerHelper(startX, startY, x1, y1, x2, y2, x3, y3, totalLength, clipBox2DFiller);

						SortOutline(cu, 0, true);

						startX = x3;
						startY = y3;

						break;

					case 3:

						x2 = path.Points[index++];
						y2 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];
						ServerHelper cu1 = new ServerHelper(startX, startY, startX, startY, x2, y2, x3, y3, totalLength, clipBox2DFiller);

						SortOutline(cu1, 0, true);

						startX = x3;
						startY = y3;
						break;

					case 4:

						x1 = path.Points[index++];
						y1 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];
						ServerHelper cu2 = new ServerHelper(startX, startY, x1, y1, x3, y3, x3, y3, totalLength, clipBox2DFiller);

						SortOutline(cu2, 0, true);

						startX = x3;
						startY = y3;
						break;

					case 5:
						DetachPage();
						break;
				}

				opIndex++;
			}

			if (closeContour)
			{
				DetachPage();
			}
		}
	
	}
}
