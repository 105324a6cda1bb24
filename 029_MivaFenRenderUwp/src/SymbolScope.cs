/*
 * Flattens one cubic Bézier curve into a list of points by recursive subdivision, then hands the
 * points back one by one. InsertAssembly scales the four control points, stores the start point,
 * the subdivision points and the end point in curve order, and then scales them back.
 * ReduceCommand and SearchMenuItem walk the list with a cursor, reporting the first point as a
 * move and the rest as lines; FreePane rewinds the cursor. Points are built by the ConfigLayout
 * passed to InsertAssembly, which must be called before reading.
 */
namespace MivaFen.Render.Uwp
{
	using System;
    using System.Collections.Generic;
	using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Rendering.Core;

    internal class SymbolScope
    {
        /// <summary>
        /// Only creates the empty list; the curve and the converter are supplied by InsertAssembly.
        /// </summary>
        internal SymbolScope(double dx, double dy, 
                                      double dx2, double dy2, 
                                      double dx3, double dy3, 
                                      double dx4, double dy4, 
                                      double maxScale, ConfigLayout conv)
        {
			m_statesList = new List<SymbolContext>();
        }

        //------------------------------------------------------------------------
        internal void AllocateTreeNode()
        {
            m_statesList.Clear();
            m_lastID = 0;
        }

        //------------------------------------------------------------------------
        internal void InsertAssembly(double dx, double dy, 
                                      double dx2, double dy2, 
                                      double dx3, double dy3, 
                                      double dx4, double dy4, 
                                      double approximationScale, ConfigLayout conv)
        {
            m_converter = conv;
			m_statesList.Clear();

            // Both tolerances are fixed, so approximationScale alone sets how fine the result is:
            // scale 2 roughly halves the allowed deviation in original units.
            m_factor1 = 0.25;
            m_factor3 = 4.0;

			ShowDockingPane(dx * approximationScale, dy * approximationScale,
					   dx2 * approximationScale, dy2 * approximationScale,
					   dx3 * approximationScale, dy3 * approximationScale,
					   dx4 * approximationScale, dy4 * approximationScale);


			// Subdivision works in scaled coordinates so the flatness tolerances track output
			// resolution; the points are scaled back afterwards for any non-zero scale other
			// than 1.
			if (approximationScale != 1.0 && approximationScale != 0.0)
			{
				for (int i = 0; i < m_statesList.Count; ++i)
				{
					m_statesList[i].timer = (m_statesList[i].timer / approximationScale);
					m_statesList[i].nextContainer = (m_statesList[i].nextContainer / approximationScale);
				}
			}

			m_lastID = 0;
        }

        //------------------------------------------------------------------------
        internal void FreePane()
        {
            m_lastID = 0;
        }

        //------------------------------------------------------------------------
        internal int ReduceCommand(ref double x, ref double y)
        {
            if(m_lastID >= m_statesList.Count) return 0;
            SymbolContext pt = m_statesList[m_lastID++];
            x = pt.timer;
            y = pt.nextContainer;
            return (m_lastID == 1) ?
                (int)MoveToO.MoveTo :
                (int)MoveToO.MoveLineTo;
        }

        //------------------------------------------------------------------------
        internal int SearchMenuItem(ref double x, ref double y, ref int flags)
        {
            if (m_lastID >= m_statesList.Count) return 0;
            SymbolContext pt = m_statesList[m_lastID++];
            x = pt.timer;
            y = pt.nextContainer;
            flags = pt.valuesMap;
            return (m_lastID == 1) ?
                (int)MoveToO.MoveTo :
                (int)MoveToO.MoveLineTo;
        }

        //------------------------------------------------------------------------
        internal int QuoteIcon()
        {
            return m_statesList.Count;
        }

        //------------------------------------------------------------------------
        internal void ShowDockingPane(double x1, double y1, 
                                  double x2, double y2, 
                                  double x3, double y3, 
                                  double x4, double y4)
        {
            m_statesList.Add(m_converter.CheckToolbox(x1, y1, 0));
            SaveConnection(x1, y1, x2, y2, x3, y3, x4, y4, 0);
            m_statesList.Add(m_converter.CheckToolbox(x4, y4, 0));
        }

        //------------------------------------------------------------------------
        internal void SaveConnection(double x1, double y1, 
                                   double x2, double y2,
                                   double x3, double y3, 
                                   double x4, double y4, int level)
        {
            // A call at level 13 adds nothing, so a piece that never meets a tolerance leaves no
            // point instead of recursing further.
            if (level > 12) return;

            // Calculate all the mid-points of the line segments
            //----------------------
            double x12   = (x1 + x2) / 2.0;
            double y12   = (y1 + y2) / 2.0;
            double x23   = (x2 + x3) / 2.0;
            double y23   = (y2 + y3) / 2.0;
            double x34   = (x3 + x4) / 2.0;
            double y34   = (y3 + y4) / 2.0;
            double x123  = (x12 + x23) / 2.0;
            double y123  = (y12 + y23) / 2.0;
            double x234  = (x23 + x34) / 2.0;
            double y234  = (y23 + y34) / 2.0;
            double x1234 = (x123 + x234) / 2.0;
            double y1234 = (y123 + y234) / 2.0;

            // Try to approximate the full cubic curve by a single straight line
            //------------------
            double dx = x4 - x1;
            double dy = y4 - y1;

            // Each cross product equals that control point's distance from the chord p1–p4 times
            // the chord's length.
            double d2 = Math.Abs(((x2 - x4) * dy - (y2 - y4) * dx));
            double d3 = Math.Abs(((x3 - x4) * dy - (y3 - y4) * dx));

            // The switch value gets 2 when p2 lies off the chord and 1 when p3 does.
            switch((d2 > CollinearityEpsilon ? 2 : 0) + 
                    (d3 > CollinearityEpsilon ? 1 : 0))
            {
            // In the collinear case the test sums the absolute second differences of the control
            // polygon. Only when that sum is at most 4 is the single midpoint of the curve taken.
            case 0:
                // All collinear OR p1==p4
                //----------------------
                if (Math.Abs(x1 + x3 - x2 - x2) +
                    Math.Abs(y1 + y3 - y2 - y2) +
                    Math.Abs(x2 + x4 - x3 - x3) +
                    Math.Abs(y2 + y4 - y3 - y3) <= m_factor3)
                {
                    m_statesList.Add(m_converter.CheckToolbox(x1234, y1234, 128));
                    return;
                }
                break;

            case 1:
                // p1,p2,p4 are collinear, p3 is significant
                //----------------------
                if (d3 * d3 <= m_factor1 * (dx * dx + dy * dy))
                {
                    m_statesList.Add(m_converter.CheckToolbox(x23, y23, 128));
                    return;
                }
                break;

            case 2:
                // p1,p3,p4 are collinear, p2 is significant
                //----------------------
                if (d2 * d2 <= m_factor1 * (dx * dx + dy * dy))
                {
                    m_statesList.Add(m_converter.CheckToolbox(x23, y23, 128));
                    return;
                }
                break;

            // Accepts when (d2+d3)² ≤ 0.25·chord², meaning the combined distance of both control
            // points from the chord is at most 0.5. For example, a chord of length 10 allows d2+d3
            // up to 5. The point added is the midpoint of p2–p3, not the curve's midpoint.
            case 3:
                // Regular case
                //-----------------
                if ((d2 + d3) * (d2 + d3) <= m_factor1 * (dx * dx + dy * dy))
                {
                    m_statesList.Add(m_converter.CheckToolbox(x23, y23, 128));
                    return;
                }
                break;
            }

            // Continue subdivision
            //----------------------
            SaveConnection(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
            SaveConnection(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
        }

        //------------------------------------------------------------------------
        private const double CollinearityEpsilon = 1.0000000031710769E-30;
        private double m_factor1;
        private double m_factor3;
        /// <summary>
        /// Cursor into m_statesList that both readers advance and FreePane resets.
        /// </summary>
        private int m_lastID;
        private List<SymbolContext> m_statesList;
        private ConfigLayout m_converter;
    }

}
