/*
 * Holds a single level bound to a new DialogDictionary. The setter rejects levels outside two
 * table bounds, but the level constructor stores its argument directly without that check.
 * Equality, hashing and copying depend only on the level, and PublishReference writes it as one
 * value.
 */
namespace MivaFen.Inspector
{
    public class ReferenceFactory : MenuType
    {
        private double grayLevel;
        public ReferenceFactory() : base(new DialogDictionary())
        {
            grayLevel = PaneManagerContextEditor.AttachDrive(1300376);
        }
        public ReferenceFactory(double level) : this()
        {
            grayLevel = level;
        }
        public double ShowConnection
        {
            get
            {
                return grayLevel;
            }
            set
            {
                // The value is rejected when it falls below the lower table bound or, through the
                // table flag, above the upper one.
                if ((value < PaneManagerContextEditor.AttachDrive(1300348) ? PaneManagerContextEditor.SaveLine(1300364) : (value > PaneManagerContextEditor.AttachDrive(1300356) ? 1 : 0)) != 0)
                {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(35076), IconConverterContextEditor.NavigateXmlFile(56817));
                }
                grayLevel = value;
            }
        }
        public override bool Equals(object obj)
        {
            ReferenceFactory other = obj as ReferenceFactory;
            if (other == null)
            {
                return PaneManagerContextEditor.SaveLine(1300368) != 0;
            }
            // Levels are compared with ==, so two NaN levels never compare equal.
            return other.grayLevel == grayLevel;
        }
        public override int GetHashCode()
        {
            return grayLevel.GetHashCode();
        }
        public override MenuType DetachStore()
        {
            ReferenceFactory copy = new ReferenceFactory(grayLevel);
            return copy;
        }
        /// <summary>
        /// Writes the level at offset and returns a count from the table, so the caller can advance
        /// its offset.
        /// </summary>
        internal override int PublishReference(double[] destination, int offset)
        {
            destination[offset] = grayLevel;
            return PaneManagerContextEditor.SaveLine(1300372);
        }
    }
}
