/*
 * Four doubles with the shape of an axis-aligned box: an origin (Publish, ReduceAspect) and two
 * extents (SplitBookmark, Join) whose setters enforce a lower bound. ToggleResource tests another
 * box against this one edge by edge, and ReplaceConnection grows this box to the union of both.
 * DetachControl tests a point against inclusive edges.
 */
using System;
namespace MivaFen.Inspector
{
    public class PackageStack
    {
        private double firstContainer;
        private double activeAddress;
        private double userDataDisposed;
        private double currentNode;
        public PackageStack()
        {
        }
        public PackageStack(double firstContainer, double activeAddress, double userDataDisposed, double currentNode)
        {
            this.firstContainer = firstContainer;
            this.activeAddress = activeAddress;
            // The extents go through their setters so the range checks apply; the origin is stored
            // directly.
            SplitBookmark = userDataDisposed;
            Join = currentNode;
        }
        /// <summary>
        /// Copies fields directly; a null source throws ArgumentNullException.
        /// </summary>
        public PackageStack(PackageStack firstContainer)
        {
            if (firstContainer is null)
            {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(100449));
            }
            this.firstContainer = firstContainer.firstContainer;
            activeAddress = firstContainer.activeAddress;
            userDataDisposed = firstContainer.userDataDisposed;
            currentNode = firstContainer.currentNode;
        }
        public double Publish { get => firstContainer; set => firstContainer = value; }
        public double ReduceAspect { get => activeAddress; set => activeAddress = value; }
        public double SplitBookmark
        {
            get => userDataDisposed;
            set
            {
                // A value below the constant bound throws ArgumentOutOfRangeException and leaves
                // the field unchanged. The parameterless constructor leaves every field 0 without
                // this check.
                if (value < PaneScopeAspectDesigner.ReduceAspect(1399033))
                {
                    throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(99996));
                }
                userDataDisposed = value;
            }
        }
        public double Join
        {
            get => currentNode;
            set
            {
                if (value < PaneScopeAspectDesigner.ReduceAspect(1399041))
                {
                    throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(100059));
                }
                currentNode = value;
            }
        }
        /// <summary>
        /// A null argument returns the initial constant. Example: this box at (0,0) size 10 by 10
        /// against one with Publish 5 and SplitBookmark 10 passes 5 &lt;= 10 and 15 &gt;= 0. With
        /// ReduceAspect also inside, the last comparison decides the result.
        /// </summary>
        public bool ToggleResource(PackageStack firstContainer)
        {
            bool result = PaneScopeAspectDesigner.HideSolution(1399049) != 0;
            if (firstContainer != null)
            {
                if (firstContainer.Publish <= Publish + SplitBookmark && firstContainer.Publish + firstContainer.SplitBookmark >= Publish && firstContainer.ReduceAspect <= ReduceAspect + Join)
                {
                    result = (firstContainer.ReduceAspect + firstContainer.Join >= ReduceAspect ? 0 : 1) == PaneScopeAspectDesigner.HideSolution(1399053);
                }
                else
                {
                    result = PaneScopeAspectDesigner.HideSolution(1399057) != 0;
                }
            }
            return result;
        }
        public void ReplaceConnection(PackageStack firstContainer)
        {
            // Far edges are taken before the origin moves, since the extents are measured from the
            // old origin. Example: (0,0,10,10) with (5,5,10,10) keeps origin (0,0) and gets right
            // and bottom of 15, so both extents become 15.
            double right = this.firstContainer + userDataDisposed;
            double bottom = activeAddress + currentNode;
            this.firstContainer = System.Math.Min(this.firstContainer, firstContainer.Publish);
            activeAddress = System.Math.Min(activeAddress, firstContainer.ReduceAspect);
            right = System.Math.Max(right, firstContainer.Publish + firstContainer.SplitBookmark);
            bottom = System.Math.Max(bottom, firstContainer.ReduceAspect + firstContainer.Join);
            userDataDisposed = right - this.firstContainer;
            currentNode = bottom - activeAddress;
        }
        public bool DetachControl(OutlineStack firstContainer)
        {
            if (firstContainer is null)
            {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(99910));
            }
            // Uses the argument's HideSolution and OrderPackage as the point.
            return DetachControl(firstContainer.HideSolution, firstContainer.OrderPackage);
        }
        public bool DetachControl(double firstContainer, double activeAddress)
        {
            // Both ends of each range are inclusive, so a point on an edge passes the first tests.
            if (firstContainer >= this.firstContainer && firstContainer <= this.firstContainer + userDataDisposed && activeAddress >= this.activeAddress)
            {
                return (activeAddress <= this.activeAddress + currentNode ? 0 : 1) == PaneScopeAspectDesigner.HideSolution(1399061);
            }
            return PaneScopeAspectDesigner.HideSolution(1399065) != 0;
        }
        public override string ToString()
        {
            // The invariant culture keeps the decimal separator fixed whatever the machine's
            // locale.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
            string format = ImageOptionsAspectDesigner.BuildDomain(100326);
            object[] values = new object[PaneScopeAspectDesigner.HideSolution(1399069)];
            values[PaneScopeAspectDesigner.HideSolution(1399073)] = firstContainer;
            values[PaneScopeAspectDesigner.HideSolution(1399077)] = activeAddress;
            values[PaneScopeAspectDesigner.HideSolution(1399081)] = userDataDisposed;
            values[PaneScopeAspectDesigner.HideSolution(1399085)] = currentNode;
            return System.String.Format(culture, format, values);
        }
        /// <summary>
        /// Compares all four fields with exact double equality, so values that differ only by
        /// rounding are unequal, and NaN never equals itself. Objects of any other type get the
        /// initial constant.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = PaneScopeAspectDesigner.HideSolution(1399089) != 0;
            if (obj is PackageStack other)
            {
                if (firstContainer == other.Publish && activeAddress == other.ReduceAspect && userDataDisposed == other.SplitBookmark)
                {
                    result = currentNode == other.Join;
                }
                else
                {
                    result = PaneScopeAspectDesigner.HideSolution(1399093) != 0;
                }
            }
            return result;
        }
    }
}
