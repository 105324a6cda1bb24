/*
 * Flattens one cubic Bezier curve into an ordered point list by recursive halving, then hands the
 * points out one per call. The constructor does all the flattening, including the scaling by sina.
 * ChangePath or EnableTeltanex then walk the list until they return 0, InsertAction rewinds it and
 * RegisterGroup empties it.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal class DiskSet
    {
        /// <summary>
        /// Cross products at or below this count as zero, meaning the control point lies on the
        /// chord line.
        /// </summary>
        const double _capEps = 1e-30f;

        double _cosmd;
        double _cosms;
        int _idx;
        List<DriveFactory> _valueList;
        AssemblyLayout _motion;

        internal DiskSet(double x, double y, double x1, double y1, double x2, double y2, double x3, double y3, double sina, AssemblyLayout motion)
        {

            _valueList = new List<DriveFactory>();
            _motion = motion;

            AddGroup(x, y, x1, y1, x2, y2, x3, y3, sina);
        }

        internal void RegisterGroup()
        {
            _valueList.Clear();
            _idx = 0;
        }

        void AddGroup(double x, double y, double x1, double y1, double x2, double y2, double x3, double y3, double sina)
        {
            _valueList.Clear();
            // A cross product equals the chord length times the control point's distance from the
            // chord, so comparing its square against 0.25 times the squared chord length accepts a
            // piece whose distance (the summed distances when both points are off the line) is at
            // most 0.5 units.
            _cosms = 0.25f;
            _cosmd = 4.0f;
            // Points are scaled by sina before flattening, so the tolerances apply in scaled
            // units. They are scaled back for any non-zero sina other than 1.
            LoadAction(x * sina, y * sina, x1 * sina, y1 * sina, x2 * sina, y2 * sina, x3 * sina, y3 * sina);
            if (sina != 1 && sina != 0)
            {
                for (int i = 0; i < _valueList.Count; i++)
                {
                    _valueList[i].parentMessage = _valueList[i].parentMessage / sina;
                    _valueList[i].firstMessage = _valueList[i].firstMessage / sina;
                }
            }
            _idx = 0;
        }

        internal void InsertAction()
        {
            _idx = 0;
        }

        /// <summary>
        /// Returns 0 once the list is exhausted, 1 for the first point and 2 for every later point,
        /// advancing the cursor on each call.
        /// </summary>
        internal int ChangePath(ref double x, ref double y)
        {
            if (_idx >= _valueList.Count)
                return 0;

            DriveFactory p = _valueList[_idx++];
            x = p.parentMessage;
            y = p.firstMessage;

            if (_idx == 1)
                return 1;

            return 2;
        }

        internal int EnableTeltanex(ref double x, ref double y, ref int bw)
        {
            if (_idx >= _valueList.Count)
                return 0;

            DriveFactory p = _valueList[_idx++];
            x = p.parentMessage;
            y = p.firstMessage;
            bw = p.previousUrl;

            if (_idx == 1)
                return 1;

            return 2;
        }

        internal int SaveDevice()
        {
            return _valueList.Count;
        }

        internal void LoadAction(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // The curve's end points bracket the subdivision points, which Seg appends in curve
            // order.
            _valueList.Add(_motion.AllocateControl(x0, y0, 0));
            Seg(x0, y0, x1, y1, x2, y2, x3, y3, 0);
            _valueList.Add(_motion.AllocateControl(x3, y3, 0));
        }

        internal void Seg(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3, int depth = 0)
        {
            const int max_depth = 12;

            if (depth > max_depth)
                return;

            double xmid0 = (x0 + x1) * 0.5f;
            double ymid0 = (y0 + y1) * 0.5f;
            double xmid1 = (x1 + x2) * 0.5f;
            double ymid1 = (y1 + y2) * 0.5f;
            double xmid2 = (x2 + x3) * 0.5f;
            double ymid2 = (y2 + y3) * 0.5f;
            double xmidl = (xmid0 + xmid1) * 0.5f;
            double ymidl = (ymid0 + ymid1) * 0.5f;
            double xmidr = (xmid1 + xmid2) * 0.5f;
            double ymidr = (ymid1 + ymid2) * 0.5f;
            double xmid = (xmidl + xmidr) * 0.5f;
            double ymid = (ymidl + ymidr) * 0.5f;
            double x30 = (x3 - x0);
            double y30 = (y3 - y0);

            // Each value is twice the area of the triangle a control point forms with the chord,
            // and is zero when that control point sits on the chord line.
            var area0 = Math.Abs((x1 - x3) * y30 - (y1 - y3) * x30);
            var area1 = Math.Abs((x2 - x3) * y30 - (y2 - y3) * x30);

            // The case adds 2 when the first control point is off the chord and 1 when the second
            // is, and so picks which distances the flatness test uses.
            switch ((area0 > _capEps ? 2 : 0) + (area1 > _capEps ? 1 : 0))
            {
                case 0:
                    {
                        var cosmd2 = Math.Abs(x0 + x2 - x1 - x1) + Math.Abs(y0 + y2 - y1 - y1) + Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2);
                        // Both control points are on the chord line, so only their overshoot along
                        // it matters. Example: controls (0,0),(1,0),(2,0),(3,0) give a sum of 0
                        // and the single point (1.5,0).
                        if (cosmd2 <= _cosmd)
                        {
                            _valueList.Add(_motion.AllocateControl(xmid, ymid, 128));
                            return;
                        }
                    }
                    break;
                case 1:
                    {
                        if (area1 * area1 <= _cosms * (x30 * x30 + y30 * y30))
                        {
                            _valueList.Add(_motion.AllocateControl(xmid1, ymid1, 128));
                            return;
                        }
                    }
                    break;
                case 2:
                    {
                        if (area0 * area0 <= _cosms * (x30 * x30 + y30 * y30))
                        {
                            _valueList.Add(_motion.AllocateControl(xmid1, ymid1, 128));
                            return;
                        }
                    }
                    break;
                case 3:
                    {
                        // Example: chord (0,0) to (10,0) with controls (3,1) and (7,1) gives area0
                        // = area1 = 10, so 400 exceeds 0.25 * 100 = 25 and the piece is split.
                        if ((area0 + area1) * (area0 + area1) <= _cosms * (x30 * x30 + y30 * y30))
                        {
                            _valueList.Add(_motion.AllocateControl(xmid1, ymid1, 128));
                            return;
                        }
                    }
                    break;
            }
            // Splits at t = 0.5 by de Casteljau's construction, left half first; depth caps the
            // recursion.
            Seg(x0, y0, xmid0, ymid0, xmidl, ymidl, xmid, ymid, depth + 1);
            Seg(xmid, ymid, xmidr, ymidr, xmid2, ymid2, x3, y3, depth + 1);
        }
    }
}
