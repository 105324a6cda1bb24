/*
 * Builds a flat list of tagged points for a path in m_edgePool, using nodes from the shared
 * FormStream. CloseContext and OperateValues walk the path operators and store plain points
 * directly. Curves go to the DiskInfo in m_scanConvertor, and InitialzeSurface drains its output
 * points into the list. Callers then read the list back in order through ReadPoint, whose cursor
 * SetReadPosition moves.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class OutlineTree : FileInvoker
	{
		private DiskInfo m_scanConvertor;
		private FormStream m_memPool;
		private double m_clipTop;
		internal List<AspectInvoker> m_edgePool;
		private int m_activeEdgesListPos;

		internal OutlineTree(double clipTop, FormStream memPool)
		{
			m_edgePool = new List<AspectInvoker>();
			m_clipTop = clipTop;
			m_memPool = memPool;
			m_scanConvertor = new DiskInfo(0, 0, 0, 0, 0, 0, 0, 0, clipTop, null);
		}

		private int GetEdgeInfoAt(int position, ref double x, ref double posY)
		{
			x = m_edgePool[position].colorHeader;
			posY = m_edgePool[position].versionSet;
			return m_edgePool[position].activeNames;
		}

		private int GetEdgeTypeAt(int position)
		{
			return m_edgePool[position].activeNames;
		}

		internal void Reset(double clipTop)
		{
			// Only the list and clip value are reset; the read cursor keeps its old value, so
			// rewind it with SetReadPosition before reading again.
			m_edgePool.Clear();
			m_clipTop = clipTop;
		}

		/// <summary>
		/// Stored tags are never 0 (1, 2, 0x4F or nonzero curve output), so a 0 return only means
		/// the cursor has passed the end.
		/// </summary>
		internal override int ReadPoint(ref double x, ref double posY)
		{
			if (m_activeEdgesListPos >= m_edgePool.Count)
			{
				return 0;
			}
			return GetEdgeInfoAt(m_activeEdgesListPos++, ref x, ref posY);
		}

		internal void CheckPathType(double x, double posY, int boundY)
		{
			m_edgePool.Add(m_memPool.RenderNode(x, posY, boundY));
		}

		/// <summary>
		/// AddLine tags a point 1 and AddCurve tags it 2; the path walks use AddLine for Move and
		/// AddCurve for Line operators.
		/// </summary>
		internal void AddLine(double x, double posY)
		{
			CheckPathType(x, posY, 1);
		}

		internal void AddCurve(double x, double posY)
		{
			CheckPathType(x, posY, 2);
		}

		internal override void SetReadPosition(int pos)
		{
			m_activeEdgesListPos = pos;
		}

		private void InitialzeSurface(DiskInfo tesselator, int posX = 0, bool posY = true)
		{
			double vx1 = 0;
			double vy1 = 0;
			int type;
			int posVertices = 0;
			tesselator.LoadConfig();
			// LoadConfig runs before draining, and points are read until ShowTeltanex returns a
			// type that is 0 once 0x80 is cleared. With the flag set and points already stored, a
			// type of 1 becomes 2 | posVertices, so posVertices 0x20 gives 0x22.
			while (!Stub.IsMove(type = tesselator.ShowTeltanex(ref vx1, ref vy1, ref posVertices)))
			{
				if (Stub.IsClose(type) && posY)
				{
					if (m_edgePool.Count > 0)
						type = Stub.Close | posVertices;
				}
				CheckPathType(vx1, vy1, type | posVertices);
			}
		}

		internal void InsertVector()
		{
			if (m_edgePool.Count > 0)
			{
				// Appends the (0, 0) marker tagged End | Closed = 0x4F only after a tag of 1 to
				// 14; 0x4F itself fails that test, so back-to-back closes add just one marker.
				if (Stub.IsLine(GetEdgeTypeAt(m_edgePool.Count - 1)))
				{
					CheckPathType(0, 0, Stub.End | Stub.Closed);
				}
			}
		}

		internal void CloseContext(GraphicPath path, PdfMatrix transform, bool PathCloseFlag, TextFile cache)
		{
			double px = 0, py = 0;
			// Points are taken as x, y pairs from PointsStart in operator order, each through
			// transform; px and py hold the current point, starting at 0, 0, and each curve starts
			// from it.
			int vert = path.PointsStart;
			for (int i = path.OperatorsStart; i < (path.OperatorsStart + path.OperatorsCount); ++i)
			{
				switch (path.Operators[i])
				{
					case PdfPathOperator.Move:
						px = path.Points[vert++];

						py = path.Points[vert++];

						transform.TransformPoint(ref px, ref py);

						AddLine(px, py);
						break;
					case PdfPathOperator.Line:
						px = path.Points[vert++];

						py = path.Points[vert++];

						transform.TransformPoint(ref px, ref py);

						AddCurve(px, py);
						break;
					case PdfPathOperator.Curve:
						var x1 = path.Points[vert++];

						var y1 = path.Points[vert++];

						var x2 = path.Points[vert++];

						var y2 = path.Points[vert++];

						var x3 = path.Points[vert++];

						var y3 = path.Points[vert++];

						transform.TransformPoint(ref x1, ref y1);
						transform.TransformPoint(ref x2, ref y2);
						transform.TransformPoint(ref x3, ref y3);

						m_scanConvertor.CheckEmulator(px, py, x1, y1, x2, y2, x3, y3, m_clipTop, cache);
						InitialzeSurface(m_scanConvertor, 0, true);

						px = x3;
						py = y3;

						break;
					// Curve2 repeats the current point as the first control point; Curve3 below
					// repeats the end point as the second.
					case PdfPathOperator.Curve2:
						x2 = path.Points[vert++];

						y2 = path.Points[vert++];

						x3 = path.Points[vert++];

						y3 = path.Points[vert++];

						transform.TransformPoint(ref x2, ref y2);
						transform.TransformPoint(ref x3, ref y3);

						m_scanConvertor.CheckEmulator(px, py, px, py, x2, y2, x3, y3, m_clipTop, cache);
						InitialzeSurface(m_scanConvertor, 0, true);

						px = x3;
						py = y3;

						break;
					case PdfPathOperator.Curve3:
						var x = path.Points[vert++];

						var y = path.Points[vert++];

						x3 = path.Points[vert++];

						y3 = path.Points[vert++];

						transform.TransformPoint(ref x, ref y);
						transform.TransformPoint(ref x3, ref y3);

						m_scanConvertor.CheckEmulator(px, py, x, y, x3, y3, x3, y3, m_clipTop, cache);
						InitialzeSurface(m_scanConvertor, 0, true);

						px = x3;
						py = y3;
						break;
					case PdfPathOperator.Close:
						InsertVector();
						break;
				}
			}
			// PathCloseFlag closes the last figure just as a Close operator would.
			if (PathCloseFlag)
			{
				InsertVector();
			}
		}

		internal void OperateValues(GraphicPath path, bool PathCloseFlag, TextFile transform)
		{
			// Walks the path just as CloseContext does, but the points are used untransformed and
			// the TextFile is passed straight to CheckEmulator.
			double px = 0, py = 0;
			int vert = path.PointsStart;
			for (int i = path.OperatorsStart; i < (path.OperatorsStart + path.OperatorsCount); ++i)
			{
				switch (path.Operators[i])
				{
					case PdfPathOperator.Move:
						px = path.Points[vert++];
						py = path.Points[vert++];
						AddLine(px, py);
						break;
					case PdfPathOperator.Line:
						px = path.Points[vert++];
						py = path.Points[vert++];
						AddCurve(px, py);
						break;
					case PdfPathOperator.Curve:

						var x1 = path.Points[vert++];

						var y1 = path.Points[vert++];

						var x2 = path.Points[vert++];

						var y2 = path.Points[vert++];

						var x3 = path.Points[vert++];

						var y3 = path.Points[vert++];


						m_scanConvertor.CheckEmulator(px, py, x1, y1, x2, y2, x3, y3, m_clipTop, transform);
						InitialzeSurface(m_scanConvertor, 0, true);
						px = x3;
						py = y3;
						break;
					case PdfPathOperator.Curve2:

						x2 = path.Points[vert++];
						y2 = path.Points[vert++];
						x3 = path.Points[vert++];
						y3 = path.Points[vert++];

						m_scanConvertor.CheckEmulator(px, py, px, py, x2, y2, x3, y3, m_clipTop, transform);
						InitialzeSurface(m_scanConvertor, 0, true);
						px = x3;
						py = y3;
						break;
					case PdfPathOperator.Curve3:

						var x0 = path.Points[vert++];

						var y0 = path.Points[vert++];

						x3 = path.Points[vert++];

						y3 = path.Points[vert++];

						m_scanConvertor.CheckEmulator(px, py, x0, y0, x3, y3, x3, y3, m_clipTop, transform);
						InitialzeSurface(m_scanConvertor, 0, true);

						px = x3;
						py = y3;
						break;
					case PdfPathOperator.Close:
						InsertVector();
						break;
				}
			}
			if (PathCloseFlag)
			{
				InsertVector();
			}
		}
	}
}
