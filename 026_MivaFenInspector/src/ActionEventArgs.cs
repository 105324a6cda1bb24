/*
 * Holds a 2D affine transform as six doubles and uses them to map points to (a*x + c*y + e, b*x +
 * d*y + f). Point, vector and rectangle methods apply that map, and ExitToolbar and HidePartition
 * undo it. DetachStore is the one place two transforms are combined. PublishReference, ProcessMenu
 * and SelectMenuItem each build a helper transform and append it through DetachStore. The derived
 * properties read scale, rotation and determinant from the coefficients. All state is in the six
 * fields, and the mutating methods change the instance in place.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace MivaFen.Inspector
{
    public class ActionEventArgs
    {
        /// <summary>
        /// _a to _d are the linear part and _e, _f the translation; every point method applies x' =
        /// _a*x + _c*y + _e and y' = _b*x + _d*y + _f.
        /// </summary>
        private double _a;
        private double _b;
        private double _c;
        private double _d;
        private double _e;
        private double _f;
        /// <summary>
        /// Starts as the identity (1, 0, 0, 1, 0, 0), so any point maps to itself until the
        /// transform is changed.
        /// </summary>
        public ActionEventArgs()
        {
            _a = 1;
            _b = 0;
            _c = 0;
            _d = 1;
            _e = 0;
            _f = 0;
        }
        public ActionEventArgs(double a, double b, double c, double d, double e, double f)
        {
            this._a = a;
            this._b = b;
            this._c = c;
            this._d = d;
            this._e = e;
            this._f = f;
        }
        /// <summary>
        /// Reads only indices 0 to 5, so a shorter array throws IndexOutOfRangeException and extra
        /// entries are ignored.
        /// </summary>
        internal ActionEventArgs(double[] values)
        {
            this._a = values[0];
            _b = values[1];
            _c = values[2];
            _d = values[3];
            _e = values[4];
            _f = values[5];
        }
        /// <summary>
        /// Chaining to this() first means a null argument leaves the identity.
        /// </summary>
        public ActionEventArgs(ActionEventArgs value) : this() 
        {
            if (value != null)
            {
                _a = value.ToggleDatabase;
                _b = value.EditConfig;
                _c = value.RemoveProcess;
                _d = value.DisposeMethod;
                _e = value.ExitAssistant;
                _f = value.EditSymbol;
            }
        }
        public double ToggleDatabase { get { return _a; } set { _a = value; } }
        public double EditConfig { get { return _b; } set { _b = value; } }
        public double RemoveProcess { get { return _c; } set { _c = value; } }
        public double DisposeMethod { get { return _d; } set { _d = value; } }
        public double ExitAssistant { get { return _e; } set { _e = value; } }
        public double EditSymbol { get { return _f; } set { _f = value; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double AttachNetwork
        {
            // Length of the (a, b) column, the factor by which the x axis is stretched; the
            // branches return the absolute value directly when one component is zero, avoiding
            // Sqrt.
            get
            {
                if (_b == 0)
                {
                    return _a > 0 ? _a : -_a;
                }

                else if (_a == 0)
                {
                    return _b > 0 ? _b : -_b;
                }

                return Math.Sqrt(_a * _a + _b * _b);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double ReduceDialog
        {
            // Same measure for the (c, d) column, the y-axis stretch.
            get
            {
                if (_c == 0)
                {
                    return _d > 0 ? _d : -_d;
                }

                else if (_d == 0)
                {
                    return _c > 0 ? _c : -_c;
                }

                return Math.Sqrt(_c * _c + _d * _d);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double JoinEmulator
        {
            get
            {
                // Square root of the absolute determinant, the geometric-mean scale; for (2, 0, 0,
                // 8) it gives sqrt(16) = 4.
                return Math.Sqrt(Math.Abs(_a * _d - _b * _c));
            }
        }
        internal bool CopyLine
        {
            get
            {
                // True when b and c are both below 0.01 in magnitude, or a and d both are, so the
                // axes map onto axes.
                return (Math.Abs(_b) < 0.01f && Math.Abs(_c) < 0.01f) ? true : (Math.Abs(_a) < 0.01f ? Math.Abs(_d) < 0.01f : false);
            }
        }
        internal bool ReplaceTextFile
        {
            get
            {
                // Exact comparison, so only an untouched identity passes, not one rebuilt through
                // rounding.
                return _a == 1 && _b == 0 && _c == 0 && _d == 1 && _e == 0 && this._f == 0;
            }
        }

        /// <summary>
        /// Replaces the transform with its inverse: the linear part is the adjugate over the
        /// determinant and the translation is -(e, f) pushed through that inverse. For translation
        /// (1, 0, 0, 1, 3, 4), det = 1 and the result is (1, 0, 0, 1, -3, -4).
        /// </summary>
        public void HidePartition()
        {
            double det = 1 / (_a * _d - _b * _c);

            double here = _d * det;
            double here1 = -_b * det;
            double here2 = -_c * det;
            double here3 = _a * det;

            // Uses the inverted linear values computed just above, so the fields may only be
            // overwritten after both lines.
            double here4 = -_e * here - this._f * here2;
            double here5 = -_e * here1 - this._f * here3;

            _a = here;
            _b = here1;
            _c = here2;
            _d = here3;
            _e = here4;
            this._f = here5;
        }

        public void DetachStore(ActionEventArgs action)
        {
            DetachStore(action, false);
        }
        /// <summary>
        /// Composes this transform with action in place. With pre false the result applies this
        /// first and then action; with pre true action is applied first and then this. All six
        /// results go into locals before any field changes, because each formula reads the old
        /// fields.
        /// </summary>
        public void DetachStore(ActionEventArgs action, bool pre)
        {
            double here, here1, here2, here3, here4, here5;
            if (pre == true)
            {
                here = _a * action._a + _c * action._b;
                here1 = _b * action._a + _d * action._b;
                here4 = _a * action._e + _c * action._f + _e;
                here2 = _a * action._c + _c * action._d;
                here3 = _b * action._c + _d * action._d;
                here5 = _b * action._e + _d * action._f + _f;
            }

            else
            {
                here = _a * action._a + _b * action._c;
                here1 = _a * action._b + _b * action._d;
                here2 = _c * action._a + _d * action._c;
                here3 = _c * action._b + _d * action._d;
                here4 = _e * action._a + this._f * action._c + action._e;
                here5 = _e * action._b + this._f * action._d + action._f;
            }

            _a = here;
            _b = here1;
            _c = here2;
            _d = here3;
            _e = here4;
            this._f = here5;
        }

        /// <summary>
        /// Appends a translation, so (x, y) is added after the existing mapping.
        /// </summary>
        public void PublishReference(double x, double y)
        {
            ActionEventArgs here = new ActionEventArgs(1, 0, 0, 1, x, y);
            DetachStore(here, false);
        }

        /// <summary>
        /// Appends a rotation by part degrees; with 90, cos is about 0 and sin is 1, so (1, 0) ends
        /// at about (0, 1).
        /// </summary>
        public void ProcessMenu(double part)
        {
            double cos = Math.Cos(Math.PI * part / 180);
            double sin = Math.Sin(Math.PI * part / 180);
            ActionEventArgs here = new ActionEventArgs(cos, sin, -sin, cos, 0, 0);
            DetachStore(here, false);
        }

        /// <summary>
        /// Appends independent x and y scale factors.
        /// </summary>
        public void SelectMenuItem(double sourceMap1, double sourceMap2)
        {
            ActionEventArgs here = new ActionEventArgs(sourceMap1, 0, 0, sourceMap2, 0, 0);
            DetachStore(here, false);
        }

        public void DisableAssistant(ActionList[] grid)
        {
            for (int i = 0; i < grid.Length; i++)
            {
                ResolveNetwork(grid[i]);
            }
        }

        public void DisableAssistant(double[] createPattern)
        {
            DisableAssistant(createPattern, 0, createPattern.Length);
        }

        /// <summary>
        /// Transforms interleaved x, y pairs in place, starting at declareVariable and covering
        /// activity entries. The loop stops before a lone trailing value, so with start 0 and count
        /// 5 only indices 0 to 3 change.
        /// </summary>
        public void DisableAssistant(double[] articleData, int declareVariable, int activity)
        {
            for (int i = declareVariable; i < (declareVariable + activity) - 1; i = i + 2)
            {
                double there = _a * articleData[i] + _c * articleData[i + 1] + _e;
                double there1 = _b * articleData[i] + _d * articleData[i + 1] + _f;
                articleData[i] = there;
                articleData[i + 1] = there1;
            }
        }

        public void AddAssembly(ActionList[] bulkCells)
        {
            for (int i = 0; i < bulkCells.Length; i++)
            {
                bulkCells[i] = OrderComponent(bulkCells[i]);
            }
        }

        /// <summary>
        /// Returns a new ActionList built from the coordinates and mapped through ResolveNetwork,
        /// including translation.
        /// </summary>
        public ActionList CopyMethod(double xcoord, double ycoord)
        {
            ActionList point = new ActionList(xcoord, ycoord);
            ResolveNetwork(point);
            return point;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyMethod(ref double xcoord, ref double ycoord)
        {
            double x = _a * xcoord + _c * ycoord + _e;
            double y = _b * xcoord + _d * ycoord + _f;
            xcoord = x;
            ycoord = y;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyMethod(double xcoord, double ycoord, out double x, out double y)
        {
            x = _a * xcoord + _c * ycoord + _e;
            y = _b * xcoord + _d * ycoord + _f;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DisposeGroup()
        {
            // True when |a| is more than a hundredth of |b| and |d| more than a hundredth of |c|.
            return Math.Abs(EditConfig * 0.01f) < Math.Abs(ToggleDatabase) ? Math.Abs(RemoveProcess * 0.01f) < Math.Abs(DisposeMethod) : false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SaveAspect()
        {
            // Mirror of DisposeGroup with the roles swapped, testing whether b and c dominate a
            // and d.
            return Math.Abs(ToggleDatabase * 0.01f) < Math.Abs(EditConfig) ? Math.Abs(DisposeMethod * 0.01f) < Math.Abs(RemoveProcess) : false;
        }

        public ActionList CopyMethod(ActionList articleData)
        {
            return CopyMethod(articleData.lineAvailable, articleData.managerInitialized);
        }

        /// <summary>
        /// Applies only the linear part, leaving out e and f, so it suits direction or size values
        /// rather than positions.
        /// </summary>
        public ActionList OrderComponent(double xcoord, double ycoord)
        {
            ActionList here = new ActionList();
            here.SaveLine = this._a * xcoord + _c * ycoord;
            here.RebuildAddin = this._b * xcoord + _d * ycoord;
            return here;
        }

        public ActionList OrderComponent(ActionList articleData)
        {
            return OrderComponent(articleData.SaveLine, articleData.RebuildAddin);
        }

        public ActionList ExitToolbar(ActionList articleData)
        {
            return ExitToolbar(articleData.SaveLine, articleData.RebuildAddin);
        }
        /// <summary>
        /// Maps a transformed point back to its source by solving the two equations. x comes from
        /// Cramer's rule, and y is back-substituted from the first equation, or from the second
        /// when c is zero to avoid dividing by it. For (1, 0, 0, 1, 3, 4) and point (5, 6): x = (5
        /// - 3) / 1 = 2, and since c is 0, y = (6 - 4) / 1 = 2.
        /// </summary>
        public ActionList ExitToolbar(double actionpoint1, double actionpoint2)
        {
            ActionList here = new ActionList();
            here.SaveLine = ((_d * (actionpoint1 - _e) - _c * (actionpoint2 - _f)) / (_d * _a - _c * _b));
            if (_c != 0)
            {
                here.RebuildAddin = (actionpoint1 - _e - _a * here.SaveLine) / _c;
            }

            else
            {
                here.RebuildAddin = (actionpoint2 - _f - _b * here.SaveLine) / _d;
            }

            return here;
        }

        public void EditBuilder(ActionList[] articleData)
        {
            for (int i = 0; i < articleData.Length; i++)
            {
                articleData[i] = ExitToolbar(articleData[i]);
            }
        }

        /// <summary>
        /// Factory for a pure translation by (h, k).
        /// </summary>
        public static ActionEventArgs FreeView(double h, double k)
        {
            return new ActionEventArgs(1, 0, 0, 1, h, k);
        }

        /// <summary>
        /// Factory for a rotation by part degrees, with the same coefficients ProcessMenu appends.
        /// </summary>
        public static ActionEventArgs RemoveGroup(double part)
        {
            double here = Math.Cos(Math.PI * part / 180);
            double here1 = Math.Sin(Math.PI * part / 180);
            return new ActionEventArgs(here, here1, -here1, here, 0, 0);
        }

        public static ActionEventArgs ShowConnection(double xcoord, double ycoord)
        {
            return new ActionEventArgs(xcoord, 0, 0, ycoord, 0, 0);
        }

        /// <summary>
        /// Maps all four corners of the rectangle and returns their axis-aligned bounding box as
        /// [minX, minY, maxX, maxY], since under rotation any corner can become an extreme.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] SelectProcess(double x1, double y1, double x2, double y2)
        {
            double[] here = new double[] {
            x1, y1, x2, y2
        };
            // With x1 greater than x2 the input comes back unchanged, without transforming it.
            if (x1 > x2)
            {
                return here;
            }

            double xpoint1, ypoint1;
            CopyMethod(x1, y1, out xpoint1, out ypoint1);
            double xpoint2, ypoint2;
            CopyMethod(x1, y2, out xpoint2, out ypoint2);
            double xpoint3, ypoint3;
            CopyMethod(x2, y2, out xpoint3, out ypoint3);
            double xpoint4, ypoint4;
            CopyMethod(x2, y1, out xpoint4, out ypoint4);
            here[0] = Math.Min(Math.Min(xpoint1, xpoint2), Math.Min(xpoint3, xpoint4));
            here[1] = Math.Min(Math.Min(ypoint1, ypoint2), Math.Min(ypoint3, ypoint4));
            here[2] = Math.Max(Math.Max(xpoint1, xpoint2), Math.Max(xpoint3, xpoint4));
            here[3] = Math.Max(Math.Max(ypoint1, ypoint2), Math.Max(ypoint3, ypoint4));
            return here;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DetachVector(ActionEventArgs value)
        {
            // Copies every coefficient from value, or resets to the identity when value is null.
            if (value != null)
            {
                _a = value._a;
                _b = value._b;
                _c = value._c;
                _d = value._d;
                _e = value._e;
                _f = value._f;
            }

            else
            {
                _a = 1;
                _b = 0;
                _c = 0;
                _d = 1;
                _e = 0;
                _f = 0;
            }
        }

        internal double BuildBitmap()
        {
            // Angle of the transformed x axis in radians, taken from the (a, b) column.
            double here = Math.Atan2(_b, _a);
            return here;
        }

        /// <summary>
        /// Divides this transform's linear result for the (1, 0) entry by that of a pure rotation
        /// through the same angle, per component and as absolute values. A zero component in either
        /// result falls back to the other ratio. The angle is narrowed to float before ProcessMenu,
        /// so the rotation carries float precision.
        /// </summary>
        internal ActionList CloneMenuItem()
        {
            ActionList[] key = new ActionList[] {
            new ActionList(1, 0)
        };
            ActionList[] slot = new ActionList[] {
            new ActionList(1, 0)
        };
            double angle = BuildBitmap() * 180 / Math.PI;
            ActionEventArgs rotation = new ActionEventArgs();
            rotation.ProcessMenu((float)angle);
            rotation.AddAssembly(key);
            AddAssembly(slot);
            ActionList here1 = new ActionList(0, 0);
            here1.SaveLine = key[0].SaveLine == 0 ? 0 : Math.Abs(slot[0].SaveLine / key[0].SaveLine);
            here1.RebuildAddin = key[0].RebuildAddin != 0 ? Math.Abs(slot[0].RebuildAddin / key[0].RebuildAddin) : 0;
            if (here1.RebuildAddin == 0)
            {
                here1.RebuildAddin = here1.SaveLine;
            }

            if (here1.SaveLine == 0)
            {
                here1.SaveLine = here1.RebuildAddin;
            }

            return here1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ActionList DetachRegistry()
        {
            ActionList[] key = new ActionList[] {
            new ActionList(1, 0)
        };
            AddAssembly(key);
            double scaleX = Math.Sqrt(key[0].SaveLine * key[0].SaveLine + key[0].RebuildAddin * key[0].RebuildAddin);
            // Lengths within 0.0001 of 1 snap to exactly 1, so rounding noise from rotation does
            // not show as a tiny scale.
            if (Math.Abs(1f - scaleX) < 0.0001f)
            {
                scaleX = 1f;
            }

            ActionList[] slot = new ActionList[] {
            new ActionList(0, 1)
        };
            AddAssembly(slot);
            double scaleY = Math.Sqrt(slot[0].SaveLine * slot[0].SaveLine + slot[0].RebuildAddin * slot[0].RebuildAddin);
            if (Math.Abs(1f - scaleY) < 0.0001f)
            {
                scaleY = 1f;
            }

            ActionList here1 = new ActionList(scaleX, scaleY);
            return here1;
        }

        internal void ResolveNetwork(ActionList point)
        {
            // Both results are computed before either field is written, since y needs the original
            // x.
            double x = this._a * point.lineAvailable + _c * point.managerInitialized + _e;
            double y = _b * point.lineAvailable + _d * point.managerInitialized + _f;
            point.lineAvailable = x;
            point.managerInitialized = y;
        }
    }
}
