namespace MivaFen.Inspector
{
    using System;

    /// <summary>
    /// Base for a set of values tied to one color space; the space is fixed at construction and
    /// cannot be null.
    /// </summary>
    public abstract class MenuType
    {
        SolutionOptions lockMap;

        /// <summary>
        /// Creates new instance of the <see cref="MenuType"/> class.
        /// </summary>
        /// <param name="lineAvailable">The associated <see cref="SolutionOptions"/>.</param>
        public MenuType(SolutionOptions lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(56027), IconConverterContextEditor.NavigateXmlFile(56048));
            }

            lockMap = lineAvailable;
        }

        /// <summary>
        /// Gets the associated options.
        /// </summary>
        public SolutionOptions EditBuilder
        {
            get { return lockMap; }
        }

        /// <summary>
        /// Gets the current values as a collection of double numbers.
        /// </summary>
        public double[] FreeView
        {
            get
            {
                // The array size comes from the space's value count, and subclasses fill it
                // through PublishReference.
                double[] values = new double[lockMap.SelectMenuItem];
                int count = PublishReference(values, PaneManagerContextEditor.SaveLine(1299017));

                return values;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><b>true</b> if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Returns a fixed result for any argument, so subclasses needing value equality
            // override it.
            return (PaneManagerContextEditor.SaveLine(1299021) != 0 ? true : false);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="GetHashCode()"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal virtual int PublishReference(double[] lineAvailable, int managerInitialized)
        {
            return PaneManagerContextEditor.SaveLine(1299025);
        }

        internal bool RemoveGroup(double[] lineAvailable)
        {
            bool result = (PaneManagerContextEditor.SaveLine(1299029) != 0) ? true : false;

            return result;
        }

        /// <summary>
        /// Converts the current values through the owning color space.
        /// </summary>
        public virtual PackageSerializer ProcessMenu()
        {
            return lockMap.AddAssembly(FreeView);
        }

        public virtual MenuType DetachStore()
        {
            return null;
        }
    }
}
