/*
 * Holds a vector of double components tied to a PackageResolver that serves as its space. The
 * constructor sizes the array from a table constant. The FreeView setter swaps in a new array only
 * after checking its length against the resolver's ChangeDomain name count. Equals compares the
 * space, then the lengths, then the elements in order, while GetHashCode folds the elements with a
 * running multiplier. PublishReference copies the values into a caller's buffer, and DetachStore
 * builds a copy with its own array.
 */
namespace MivaFen.Inspector
{
    public class AssistantSet : MenuType
    {
        /// <summary>
        /// Current component values; the FreeView setter replaces this array as a whole rather than
        /// resizing it in place.
        /// </summary>
        private double[] components;
        public AssistantSet(PackageResolver colorSpace) : base(colorSpace)
        {
            if (colorSpace == null)
            {
                throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(56027), IconConverterContextEditor.NavigateXmlFile(56477));
            }
            // The starting length comes from a constant lookup, not from the space's name count,
            // so it is not matched against the colorants until FreeView is assigned.
            components = new double[PaneManagerContextEditor.SaveLine(1300017)];
        }
        public double[] FreeView
        {
            get
            {
                return components;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(56227), IconConverterContextEditor.NavigateXmlFile(56258));
                }
                // The length rule comes from the owning resolver's ChangeDomain collection,
                // reached by casting EditBuilder back to PackageResolver.
                PackageResolver colorSpace = EditBuilder as PackageResolver;
                // The length comparison is turned into 1 or 0 and matched against a table
                // constant; a match throws ArgumentOutOfRangeException and leaves components
                // untouched.
                if ((value.Length == colorSpace.ChangeDomain.Count ? 1 : 0) == PaneManagerContextEditor.SaveLine(1299945))
                {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(56227), IconConverterContextEditor.NavigateXmlFile(56321));
                }
                // The caller's array is stored by reference, not copied, so later writes to that
                // array show through this object.
                components = value;
            }
        }
        public override bool Equals(object obj)
        {
            AssistantSet other = obj as AssistantSet;
            // A null argument or an object of another type is answered at once with a flag taken
            // from the constant table.
            if (other == null)
            {
                return PaneManagerContextEditor.SaveLine(1299949) != 0;
            }
            else if ((EditBuilder.Equals(other.EditBuilder) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1299953))
            {
                return PaneManagerContextEditor.SaveLine(1299957) != 0;
            }
            else if ((FreeView.Length == other.FreeView.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1299961))
            {
                return PaneManagerContextEditor.SaveLine(1299965) != 0;
            }
            else
            {
                // The result starts from one table flag and is replaced by another at the first
                // index where the element comparison matches a table constant, which ends the
                // scan.
                bool result = PaneManagerContextEditor.SaveLine(1299969) != 0;
                for (int i = PaneManagerContextEditor.SaveLine(1299973); i < FreeView.Length; i += PaneManagerContextEditor.SaveLine(1299985))
                {
                    if ((FreeView[i] == other.FreeView[i] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1299977))
                    {
                        result = PaneManagerContextEditor.SaveLine(1299981) != 0;
                        break;
                    }
                }
                return result;
            }
        }

        public override int GetHashCode()
        {
            // The hash is built in a double: each component times the current int factor is added,
            // then the factor is multiplied by a table constant, so the element order matters. For
            // seed s, start factor f and multiplier m, components a and b give s + a·f + b·f·m.
            int factor = PaneManagerContextEditor.SaveLine(1299989);
            double hash = PaneManagerContextEditor.AttachDrive(1299993);
            for (int i = PaneManagerContextEditor.SaveLine(1300001); i < components.Length; i += PaneManagerContextEditor.SaveLine(1300009))
            {
                hash += components[i] * factor;
                // The factor is an int, so for long arrays the multiplication can wrap in an
                // unchecked context.
                factor *= PaneManagerContextEditor.SaveLine(1300005);
            }
            return hash.GetHashCode();
        }
        /// <summary>
        /// Writes every component into destination starting at offset and returns how many were
        /// written, so the caller can advance its offset. Array.Copy throws if destination lacks
        /// room for that many values past offset.
        /// </summary>
        internal override int PublishReference(double[] destination, int offset)
        {
            int count = components.Length;
            System.Array.Copy(components, PaneManagerContextEditor.SaveLine(1300013), destination, offset, count);
            return count;
        }

        public override MenuType DetachStore()
        {
            // The copy shares the same space object but gets a fresh array, and assigning through
            // FreeView runs the length check against that space again.
            AssistantSet copy = new AssistantSet(EditBuilder as PackageResolver);
            copy.FreeView = new double[components.Length];
            System.Array.Copy(components, copy.FreeView, components.Length);
            return copy;
        }
    }
}
