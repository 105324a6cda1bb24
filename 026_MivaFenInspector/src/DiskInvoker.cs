/*
 * Wraps one double as a PluginResolver item. The value is clamped into a range on every write
 * through FormatDevice. Equality and hashing depend on that value, and EnablePage copies it into a
 * new item. Because the copy goes through the setter, a clone always holds a clamped value.
 */
using MivaFen.Inspector;

namespace MivaFen.Inspector
{
    public class DiskInvoker : PluginResolver
    {
        public DiskInvoker(IconTable firstContainer)
            : base(firstContainer)
        {
        }

        /// <summary>
        /// Backing store for FormatDevice. Its starting value comes straight from a lookup, so it
        /// never passes through the setter's clamp.
        /// </summary>
        double valuesPosition = PaneScopeAspectDesigner.ReduceAspect(1345545);
        public double FormatDevice
        {
            get
            {
                return valuesPosition;
            }
            set
            {
                valuesPosition = value;
                // The low check runs first and the high check second. A value replaced for being
                // too low is then still tested against the upper bound.
                if (valuesPosition < PaneScopeAspectDesigner.ReduceAspect(1345497))
                {
                    valuesPosition = PaneScopeAspectDesigner.ReduceAspect(1345505);
                }

                if (valuesPosition > PaneScopeAspectDesigner.ReduceAspect(1345513))
                {
                    valuesPosition = PaneScopeAspectDesigner.ReduceAspect(1345521);
                }
            }
        }

        public override bool Equals(object obj)
        {
            DiskInvoker ditem = obj as DiskInvoker;
            if (ditem == null)
            {
                return PaneScopeAspectDesigner.HideSolution(1345529) != 0;
            }

            // If ChangeNetwork differs by ==, the result is a lookup-derived flag. The stored
            // values are compared only after that test passes.
            if ((ChangeNetwork == ditem.ChangeNetwork ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1345533))
            {
                return PaneScopeAspectDesigner.HideSolution(1345537) != 0;
            }

            return ditem.FormatDevice == FormatDevice;
        }
        public override int GetHashCode()
        {
            // Only the stored value is hashed, so two items whose FormatDevice values are equal
            // always get the same hash.
            return valuesPosition.GetHashCode();
        }

        internal override int PrintNetwork(double[] firstContainer, int activeAddress)
        {
            // Writes only the slot at activeAddress, so the caller must pass a buffer long enough
            // for that index.
            firstContainer[activeAddress] = valuesPosition;
            return PaneScopeAspectDesigner.HideSolution(1345541);
        }

        public override PluginResolver EnablePage()
        {
            // The `as` cast yields null when ChangeNetwork is not an IconTable. Assigning through
            // the setter re-applies the clamp.
            DiskInvoker newItem = new DiskInvoker(ChangeNetwork as IconTable);
            newItem.FormatDevice = FormatDevice;
            return newItem;
        }
    }
}
